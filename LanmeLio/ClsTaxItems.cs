/*
 * Reads and writes rows of the taxitem_info table through OleDb, opening a new connection for
 * every call. Add and Edit both go through Save, which binds eight positional parameters to one of
 * two statements. LoadTaxItems turns every row into a TaxItems object in a TaxItemsCollection, and
 * GetDerate reads one column for one item. Each method creates its connection and command in the
 * shared fields and sets them back to null in finally, so the fields hold nothing between calls.
 */
using System;
using System.Data.OleDb;
using ElveLor;

namespace LanmeLio
{
	/// <summary>
	/// 税目信息管理类
	/// </summary>
	public class ClsTaxItems
	{
		private OleDbConnection DbConn;
		private OleDbCommand sCmd;
		private string ConnString;

		/// <summary>
		/// Only the connection string is kept here. No connection is made until a method runs.
		/// </summary>
		public ClsTaxItems(string ConnectionString)
		{
			ConnString=ConnectionString;
		}

		public bool Add(TaxItems Info,out string msg)
		{
			return Save("insert into taxitem_info (dname,dderate,drate,dfree,dannotation,dlocked,dcanstat,did) values (?,?,?,?,?,?,?,?)",Info,"税目信息添加成功！",out msg);
		}

		/// <summary>
		/// did is the WHERE key, so the code of an item cannot be changed.
		/// </summary>
		public bool Edit(TaxItems Info,out string msg)
		{
			return Save("update taxitem_info set dname=?,dderate=?,drate=?,dfree=?,dannotation=?,dlocked=?,dcanstat=? where did=?",Info,"税目信息修改成功！",out msg);
		}

		// Add and Edit bind the same eight values in the same order, did last.
		private bool Save(string sSql,TaxItems Info,string okMsg,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.CommandText=sSql;
			try
			{
				// OleDb parameters are matched by position, not by name, so the order of these
				// calls must match the order of the ? marks in both statements. Null text is bound
				// as an empty string.
				sCmd.Parameters.AddWithValue("?",Info.Name ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Derate);
				sCmd.Parameters.AddWithValue("?",Info.Rate);
				sCmd.Parameters.AddWithValue("?",Info.Free);
				sCmd.Parameters.AddWithValue("?",Info.Annotation ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Locked);
				sCmd.Parameters.AddWithValue("?",Info.CanStat);
				sCmd.Parameters.AddWithValue("?",Info.ID ?? "");
				// The connection is opened inside try, so a failed open is also reported through
				// msg instead of being thrown.
				DbConn.Open();
				sCmd.ExecuteNonQuery();
				msg=okMsg;
				return true;
			}
			catch(Exception Err)
			{
				// Every failure gives false and the exception's message. The caller gets a message
				// on both paths.
				msg=Err.Message;
				return false;
			}
			finally
			{
				// This runs on both success and failure, so the connection is never left open.
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
		}

		/// <summary>
		/// 提取税目集合; OnlyUnLocked leaves out locked items. Ordered by code.
		/// </summary>
		public TaxItemsCollection LoadTaxItems(bool OnlyUnLocked)
		{
			TaxItemsCollection col=new TaxItemsCollection();
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			// With OnlyUnLocked true the statement becomes "select * from taxitem_info where
			// dlocked=0 order by did".
			sCmd.CommandText="select * from taxitem_info"+(OnlyUnLocked?" where dlocked=0":"")+" order by did";
			// There is no catch here, unlike Save: errors reach the caller, and finally still
			// closes the connection.
			try
			{
				DbConn.Open();
				OleDbDataReader dr=sCmd.ExecuteReader();
				while(dr.Read())
				{
					TaxItems Info=new TaxItems();
					Info.ID=dr["did"].ToString();
					Info.Name=dr["dname"].ToString();
					// Convert.ToDecimal and Convert.ToBoolean throw on a database null, so a null
					// in these columns ends the whole load.
					Info.Derate=Convert.ToDecimal(dr["dderate"]);
					Info.Rate=Convert.ToDecimal(dr["drate"]);
					Info.Free=Convert.ToDecimal(dr["dfree"]);
					Info.Annotation=dr["dannotation"].ToString();
					Info.Locked=Convert.ToBoolean(dr["dlocked"]);
					Info.CanStat=Convert.ToBoolean(dr["dcanstat"]);
					col.Add(Info);
				}
				return col;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
		}

		/// <summary>
		/// 费用扣除标准; an unknown item gives 0.
		/// </summary>
		public decimal GetDerate(string dID)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.CommandText="select dderate from taxitem_info where did=?";
			try
			{
				sCmd.Parameters.AddWithValue("?",dID ?? "");
				DbConn.Open();
				// ExecuteScalar gives null when no row matches, and Convert.ToDecimal turns null
				// into 0.
				return Convert.ToDecimal(sCmd.ExecuteScalar());
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
		}
	}
}
