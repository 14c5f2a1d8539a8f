/*
 * Stores and reads the tax-rate brackets in table taxratio_info, keyed by a tax item and a payment
 * way. Save replaces every bracket row for that pair inside one transaction. LoadTaxRatios reads
 * the rows back in bracket order. Each call builds its own connection and command in the instance
 * fields and closes the connection in its finally block.
 */
using System;
using System.Data.OleDb;
using ElveLor;
namespace LanmeLio
{
	/// <summary>
	/// 系统税率操作
	/// </summary>
	public class ClsTaxRatio
	{
		/// <summary>
		/// These are set at the start of Save or LoadTaxRatios and reset to null in its finally
		/// block, so they hold nothing between calls.
		/// </summary>
		private OleDbConnection DbConn;
		private OleDbCommand sCmd;
		private string ConnString;

		public ClsTaxRatio(string ConnectionString)
		{
			ConnString = ConnectionString;
		}

		/// <summary>
		/// 保存默认税率
		/// </summary>
		/// <param name="taxItem">税种</param>
		/// <param name="payWays">缴纳方式</param>
		/// <param name="taxRatios">税率体系</param>
		/// <param name="msg">错误信息</param>
		/// <returns></returns>
		public bool Save(string taxItem, string payWays, TaxRateCollection taxRatios, out string msg)
		{
			DbConn = new OleDbConnection(ConnString);
			sCmd = new OleDbCommand();
			sCmd.Connection = DbConn;
			DbConn.Open();
			string strsql;
			OleDbTransaction t = DbConn.BeginTransaction();
			sCmd.Transaction = t;
			try
			{
				// The delete and the inserts share one transaction, so if any insert fails the
				// rollback restores the old brackets.
				strsql = "delete from taxratio_info where taxitem=? and payways=?";
				sCmd.CommandText = strsql;
				sCmd.Parameters.Clear();
				sCmd.Parameters.AddWithValue("@taxitem", (object)taxItem ?? DBNull.Value);
				sCmd.Parameters.AddWithValue("@payways", (object)payWays ?? DBNull.Value);
				sCmd.ExecuteNonQuery();
				// An empty collection runs no inserts, leaving no rows for the pair.
				for (int i = 0; i < taxRatios.Length; i++)
				{
					// OLE DB binds ? placeholders by position and ignores the names, so the Add
					// order must match the table's column order.
					strsql = "insert into taxratio_info values (?,?,?,?,?,?,?)";
					sCmd.CommandText = strsql;
					sCmd.Parameters.Clear();
					sCmd.Parameters.AddWithValue("@taxitem", (object)taxItem ?? DBNull.Value);
					sCmd.Parameters.AddWithValue("@payways", (object)payWays ?? DBNull.Value);
					sCmd.Parameters.AddWithValue("@order", taxRatios[i].Order);
					sCmd.Parameters.AddWithValue("@min", taxRatios[i].MinIncome);
					sCmd.Parameters.AddWithValue("@max", taxRatios[i].MaxIncome);
					sCmd.Parameters.AddWithValue("@rate", taxRatios[i].Cess);
					sCmd.Parameters.AddWithValue("@deduct", taxRatios[i].Deduct);
					sCmd.ExecuteNonQuery();
				}
				t.Commit();
				msg = "税率信息保存成功！";
				return true;
			}
			catch (Exception ex)
			{
				// The caller gets false plus the exception text in msg.
				t.Rollback();
				msg = ex.Message;
				return false;
			}
			finally
			{
				DbConn.Close();
				sCmd = null;
				t = null;
				DbConn = null;
			}
		}

		public TaxRateCollection LoadTaxRatios(string taxItem, string payWays)
		{
			TaxRateCollection items = new TaxRateCollection();
			DbConn = new OleDbConnection(ConnString);
			sCmd = new OleDbCommand();
			sCmd.Connection = DbConn;
			try
			{
				string sql = "select * from taxratio_info where taxitem=? and payways=? order by dno";
				sCmd.CommandText = sql;
				sCmd.Parameters.AddWithValue("@taxitem", (object)taxItem ?? DBNull.Value);
				sCmd.Parameters.AddWithValue("@payways", (object)payWays ?? DBNull.Value);
				DbConn.Open();
				OleDbDataReader reader = sCmd.ExecuteReader();
				while (reader.Read())
				{
					TaxRate item = new TaxRate();
					item.Order = int.Parse(reader["dno"].ToString());
					// Ordinals 3 to 6 must be the min, max, rate and deduction columns, in the
					// order Save inserts them.
					item.MinIncome = reader.GetDecimal(3);
					item.MaxIncome = reader.GetDecimal(4);
					item.Cess = reader.GetDecimal(5);
					item.Deduct = reader.GetDecimal(6);
					items.Add(item);
				}
				return items;
			}
			catch
			{
				// Any failure returns null rather than an empty collection, so callers can tell an
				// error from a pair with no brackets.
				return null;
			}
			finally
			{
				DbConn.Close();
				sCmd = null;
				DbConn = null;
			}
		}
	}
}
