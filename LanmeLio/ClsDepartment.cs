/*
 * Reads and writes rows of the department_info table through OleDb, using the connection string
 * given at construction. Each database method builds its own connection and command and binds
 * positional "?" parameters in the order the SQL names them. It opens the connection only just
 * before executing and closes it in finally. Update methods report success as a bool plus an out
 * message. Reads rethrow any failure as a plain Exception carrying only the message. Company plus
 * department code pick out a single row for edit, delete, status change and lookup.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ElveLor; // 系统变量和函数类库

namespace LanmeLio
{
	/// <summary>
	/// 部门信息管理类
	/// </summary>
	public class ClsDepartment
	{
		//数据库联接定义
		private OleDbConnection DbConn;		
		/// <summary>
		/// Set afresh at the start of each method and reset to null in its finally block, so no
		/// connection or command outlives a call.
		/// </summary>
		private OleDbCommand sCmd;
		private string ConnString;
		
		public ClsDepartment(string ConnectionString)
		{
			ConnString=ConnectionString;
		}
		
		#region  更新类方法
		public bool Add(DepartmentInfo Info,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
		
			string sSql;
			bool bFlag;
			try
			{
				// There is no column list, so the seven values must follow the table's column
				// order with the locked flag sixth. The readers rely on that order when they read
				// ordinal 5.
				sSql="insert into department_info values (?,?,?,?,?,?,?)";
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Info.Company ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Code ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Name ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Level);
				sCmd.Parameters.AddWithValue("?",Info.Superior ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Locked);
				sCmd.Parameters.AddWithValue("?",Info.Annotation ?? "");
				DbConn.Open();
				sCmd.ExecuteNonQuery();
				msg="部门信息添加成功！";
				bFlag=true;
			}
			catch(Exception Err)
			{	
				msg=Err.Message;
				bFlag=false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
			return bFlag;
		}

		public bool Edit(DepartmentInfo Info,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
		
			string sSql;
			bool bFlag;
			try
			{
				// OleDb binds by position, so the seven Add calls must stay in placeholder order:
				// five set values, then code and company for the where clause. dlocked is not
				// touched here; only ChangeStatus alters it.
				sSql="update department_info set dcompany=?,dname=?,dlevel=?,dsuperiorid=?,dannotation=? where did=? and dcompany=?";
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Info.Company ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Name ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Level);
				sCmd.Parameters.AddWithValue("?",Info.Superior ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Annotation ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Code ?? "");
				sCmd.Parameters.AddWithValue("?",Info.Company ?? "");
				DbConn.Open();
				// The affected-row count is not checked, so a code and company that match no row
				// still return true with the success message.
				sCmd.ExecuteNonQuery();
				msg="部门信息修改成功！";
				bFlag=true;
			}
			catch(Exception Err)
			{	
				msg=Err.Message;
				bFlag=false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
			return bFlag;
		}

		public bool Delete(string Company,string dID, out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
		
			string sSql;
			bool bFlag;
			try
			{
				sSql="delete from department_info where dcompany=? and did=?";
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				sCmd.Parameters.AddWithValue("?",dID ?? "");
				DbConn.Open();
				sCmd.ExecuteNonQuery();
				msg="部门信息删除成功！";
				bFlag=true;
			}
			catch(Exception Err)
			{	
				msg=Err.Message;
				bFlag=false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
			return bFlag;
		}
		
		public bool ChangeStatus(string Company,string dID, out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
		
			string sSql;
			bool bFlag;
			try
			{
				// Flips the stored flag rather than setting a value, so two calls restore the
				// original state; the message is the same either way.
				sSql="update department_info set dlocked=not dlocked where dcompany=? and did=?";
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				sCmd.Parameters.AddWithValue("?",dID ?? "");
				DbConn.Open();
				sCmd.ExecuteNonQuery();
				msg="部门信息锁定成功！";
				bFlag=true;
			}
			catch(Exception Err)
			{	
				msg=Err.Message;
				bFlag=false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
			return bFlag;
		}
		#endregion
		
		#region  单据类方法
		/// <summary>
		/// 提取部门信息
		/// </summary>
		/// <param name="Company">公司编码</param>
		/// <param name="dID">部门编码</param>
		public DepartmentInfo GetDepartment(string Company,string dID)
		{
			string sSql;
			OleDbDataReader dr;
			
			DepartmentInfo Info=new DepartmentInfo();
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			
			try 
			{
				sSql="select * from department_info where dcompany=? and did=?";
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				sCmd.Parameters.AddWithValue("?",dID ?? "");
				DbConn.Open();

				dr=sCmd.ExecuteReader();
				// If several rows match, the last one read wins; if none match, the object
				// returned keeps its default field values instead of being null.
				while(dr.Read())
				{
					Info.Company=dr["dcompany"].ToString();
					Info.Code = dr["did"].ToString();
					Info.Name = dr["dname"].ToString();
					// int.Parse throws on a null or non-numeric level, and the catch turns that
					// into an Exception carrying only the message.
					Info.Level =int.Parse( dr["dlevel"].ToString());
					Info.Superior =  dr["dsuperiorid"].ToString();
					Info.Locked = dr.GetBoolean(5);
					Info.Annotation = dr["dannotation"].ToString();
				}
				return Info;
			}
			catch (Exception Err)
			{
				// Rethrowing as a new Exception drops the original exception type and stack trace.
				throw new Exception(Err.Message);
			}
			finally 
			{
				DbConn.Close();
				dr=null;
				sCmd=null;
				DbConn=null;
			}
		}
		
		/// <summary>
		/// 提取部门集合
		/// </summary>
		public DepartmentInfoCollection LoadDepartment(string Company, bool All ,bool OnlyUnLocked)
		{
			string sSql;
			OleDbDataReader dr;
			DepartmentInfoCollection col = new DepartmentInfoCollection();

			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			try 
			{
				// Filters are appended as literal text and need no extra parameter. With All=false
				// and OnlyUnLocked=true the query becomes "...where dcompany=? and dlevel=1 and
				// dlocked=0". With All=true and OnlyUnLocked=false it returns every department of
				// the company.
				sSql="select * from department_info where dcompany=?";
				if(All==false)
				{
					sSql = sSql + " and dlevel=1";
				}
				if(OnlyUnLocked == true)
				{
					sSql = sSql + " and dlocked=0";
				}
				sCmd.CommandText=sSql;
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				DbConn.Open();

				dr=sCmd.ExecuteReader();
				while(dr.Read())
				{
					DepartmentInfo Info=new DepartmentInfo();

					Info.Company=dr["dcompany"].ToString();
					Info.Code = dr["did"].ToString();
					Info.Name = dr["dname"].ToString();
					Info.Level =int.Parse( dr["dlevel"].ToString());
					Info.Superior =  dr["dsuperiorid"].ToString();
					Info.Locked = dr.GetBoolean(5);
					Info.Annotation = dr["dannotation"].ToString();
					col.Add(Info);
				}
				return col;
			}
			catch (Exception Err)
			{
				throw new Exception(Err.Message);
			}
			finally 
			{
				DbConn.Close();
				dr=null;
				sCmd=null;
				DbConn=null;
			}
		}

		#endregion
	}
}
