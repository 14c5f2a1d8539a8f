using System;
using System.Data.OleDb;
using ElveLor;

namespace LanmeLio
{
	/// <summary>
	/// 工资结构管理类 (salarystruct_info, salarystruct_item and the per-structure salary tables)
	/// </summary>
	public class ClsSalaryStruct
	{
		private OleDbConnection DbConn;
		private OleDbCommand sCmd;
		private string ConnString;
		// The three per-structure tables, each named prefix + company + structure code.
		private static readonly string[] Tables={"salary","fixsalary","tempsalary"};

		public ClsSalaryStruct(string ConnectionString)
		{
			ConnString=ConnectionString;
		}

		// Runs one statement on sCmd (inside the open transaction), binding Values by position.
		private object Exec(string sSql,bool Scalar,params object[] Values)
		{
			sCmd.CommandText=sSql;
			sCmd.Parameters.Clear();
			foreach(object v in Values)
				sCmd.Parameters.AddWithValue("?",v ?? "");
			return Scalar?sCmd.ExecuteScalar():sCmd.ExecuteNonQuery();
		}

		private void AddItem(string Company,string Code,StructItem item)
		{
			Exec("insert into salarystruct_item values (?,?,?,?,?,?,?,?,?)",false,Company,Code,item.Code,item.Name,item.IsTax,item.Modulus,item.Derate,item.Order,item.Formula);
		}

		/// <summary>
		/// Saves the header and its items, and creates the structure's three data tables
		/// (T = company + structure code, e.g. "01"+"00"; C = item code, e.g. N01, TXF):
		///   salaryT     (taxpayer varchar(20), putno varchar(20), income money, tax money, realincome money,
		///                SalC money DEFAULT 0 ...)  one row per taxpayer per payout: putno = salary_put_list.putno,
		///                income, tax and realincome (net pay) as ClsSalary's payout reports read them.
		///   fixsalaryT  (taxpayer varchar(20), SalC money DEFAULT 0 ...)  standing amounts per taxpayer
		///   tempsalaryT (taxpayer varchar(20), SalC money DEFAULT 0 ...)  amounts being entered
		/// One SalC column per structure item, in item order; Edit appends columns for new items
		/// (DEFAULT 0, so existing rows read 0). taxpayer holds person_info.dcode.
		/// </summary>
		public bool Add(SalStruct Info,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			DbConn.Open();
			OleDbTransaction Tran=DbConn.BeginTransaction();
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.Transaction=Tran;
			try
			{
				Exec("insert into salarystruct_info (did,dcompany,dname,taxitem,createdate,dlocked,dannotation) values (?,?,?,?,?,?,?)",false,Info.Code,Info.Company,Info.Name,Info.TaxItem,Info.CreateDate,Info.Locked,Info.Annotation);
				string cols="";
				for(int i=0;i<Info.StructItems.Length;i++)
				{
					AddItem(Info.Company,Info.Code,Info.StructItems[i]);
					cols+=",Sal"+Info.StructItems[i].Code+" money DEFAULT 0";
				}
				foreach(string t in Tables)
					Exec("create table "+t+Info.Company+Info.Code+" (taxpayer varchar(20)"+(t=="salary"?",putno varchar(20),income money,tax money,realincome money":"")+cols+")",false);
				Tran.Commit();
				msg="工资结构信息添加成功！";
				return true;
			}
			catch(Exception Err)
			{
				Tran.Rollback();
				msg=Err.Message;
				return false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				Tran=null;
				DbConn=null;
			}
		}

		/// <summary>
		/// Updates the header (not the lock) and the items; IsNew items are inserted and get a
		/// column in the three data tables. Stored items are never removed.
		/// </summary>
		public bool Edit(SalStruct Info,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			DbConn.Open();
			OleDbTransaction Tran=DbConn.BeginTransaction();
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.Transaction=Tran;
			try
			{
				Exec("update salarystruct_info set dname=?,taxitem=?,createdate=?,dannotation=? where dcompany=? and did=?",false,Info.Name,Info.TaxItem,Info.CreateDate,Info.Annotation,Info.Company,Info.Code);
				for(int i=0;i<Info.StructItems.Length;i++)
				{
					StructItem item=Info.StructItems[i];
					if(item.IsNew)
					{
						AddItem(Info.Company,Info.Code,item);
						foreach(string t in Tables)
							Exec("alter table "+t+Info.Company+Info.Code+" add Sal"+item.Code+" money DEFAULT 0",false);
					}
					else
						Exec("update salarystruct_item set dname=?,distax=?,dmodulus=?,dderate=?,dorder=?,dformula=? where dcompany=? and dstruct=? and did=?",false,item.Name,item.IsTax,item.Modulus,item.Derate,item.Order,item.Formula,Info.Company,Info.Code,item.Code);
				}
				Tran.Commit();
				msg="工资结构信息修改成功！";
				return true;
			}
			catch(Exception Err)
			{
				Tran.Rollback();
				msg=Err.Message;
				return false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				Tran=null;
				DbConn=null;
			}
		}

		/// <summary>
		/// Refused while any of the three data tables holds rows; otherwise the header and items
		/// are deleted and the tables dropped.
		/// </summary>
		public bool Delete(string Company,string dID,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			DbConn.Open();
			OleDbTransaction Tran=DbConn.BeginTransaction();
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.Transaction=Tran;
			try
			{
				foreach(string t in Tables)
					if(Convert.ToInt32(Exec("select count(*) from "+t+Company+dID,true))>0)
						throw new Exception("该工资结构已经存在工资数据，不能删除！");
				Exec("delete from salarystruct_item where dcompany=? and dstruct=?",false,Company,dID);
				Exec("delete from salarystruct_info where dcompany=? and did=?",false,Company,dID);
				foreach(string t in Tables)
					Exec("drop table "+t+Company+dID,false);
				Tran.Commit();
				msg="工资结构信息删除成功！";
				return true;
			}
			catch(Exception Err)
			{
				Tran.Rollback();
				msg=Err.Message;
				return false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				Tran=null;
				DbConn=null;
			}
		}

		/// <summary>
		/// Flips the lock, so the same call locks and unlocks.
		/// </summary>
		public bool ChangeStatus(string Company,string dID,out string msg)
		{
			DbConn=new OleDbConnection(ConnString);
			DbConn.Open();
			OleDbTransaction Tran=DbConn.BeginTransaction();
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			sCmd.Transaction=Tran;
			try
			{
				Exec("update salarystruct_info set dlocked=not dlocked where dcompany=? and did=?",false,Company,dID);
				Tran.Commit();
				msg="工资结构信息锁定成功！";
				return true;
			}
			catch(Exception Err)
			{
				Tran.Rollback();
				msg=Err.Message;
				return false;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				Tran=null;
				DbConn=null;
			}
		}

		private static SalStruct ReadStruct(OleDbDataReader dr)
		{
			SalStruct Info=new SalStruct();
			Info.Code=dr["did"].ToString();
			Info.Company=dr["dcompany"].ToString();
			Info.Name=dr["dname"].ToString();
			Info.TaxItem=dr["taxitem"].ToString();
			Info.CreateDate=Convert.ToDateTime(dr["createdate"]);
			Info.Locked=Convert.ToBoolean(dr["dlocked"]);
			Info.Annotation=dr["dannotation"].ToString();
			return Info;
		}

		/// <summary>
		/// 提取工资结构集合 (headers only, without items); OnlyUnLocked leaves out locked ones.
		/// </summary>
		public SalStructCollection LoadSalaryStructs(string Company,bool OnlyUnLocked)
		{
			SalStructCollection col=new SalStructCollection();
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			try
			{
				sCmd.CommandText="select * from salarystruct_info where dcompany=?"+(OnlyUnLocked?" and dlocked=0":"")+" order by did";
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				DbConn.Open();
				OleDbDataReader dr=sCmd.ExecuteReader();
				while(dr.Read())
					col.Add(ReadStruct(dr));
				return col;
			}
			finally
			{
				DbConn.Close();
				sCmd=null;
				DbConn=null;
			}
		}

		public SalStruct GetSalaryStructInfo(string Company,string dID)
		{
			return GetSalaryStructInfo(Company,dID,false);
		}

		/// <summary>
		/// 提取工资结构 with its items sorted by Order, numbered 1..n and marked stored (IsNew
		/// false). An unknown code gives an empty SalStruct. The bool is not used.
		/// </summary>
		public SalStruct GetSalaryStructInfo(string Company,string dID,bool Flag)
		{
			SalStruct Info=new SalStruct();
			DbConn=new OleDbConnection(ConnString);
			sCmd=new OleDbCommand();
			sCmd.Connection=DbConn;
			try
			{
				sCmd.CommandText="select * from salarystruct_info where dcompany=? and did=?";
				sCmd.Parameters.AddWithValue("?",Company ?? "");
				sCmd.Parameters.AddWithValue("?",dID ?? "");
				DbConn.Open();
				OleDbDataReader dr=sCmd.ExecuteReader();
				while(dr.Read())
					Info=ReadStruct(dr);
				sCmd.CommandText="select * from salarystruct_item where dcompany=? and dstruct=? order by dorder";
				dr=sCmd.ExecuteReader();
				while(dr.Read())
				{
					StructItem item=new StructItem();
					item.Code=dr["did"].ToString();
					item.Name=dr["dname"].ToString();
					item.IsTax=Convert.ToBoolean(dr["distax"]);
					item.Modulus=Convert.ToInt32(dr["dmodulus"]);
					item.Derate=Convert.ToDecimal(dr["dderate"]);
					item.Order=Info.StructItems.Length+1;
					item.Formula=dr["dformula"].ToString();
					item.IsNew=false;
					Info.StructItems.Add(item);
				}
				return Info;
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
