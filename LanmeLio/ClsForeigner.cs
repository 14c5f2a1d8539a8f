/*
 * Stores and retrieves foreigner_Info rows, keyed by taxpayer ID and personal ID number, through
 * OleDb. Save writes through a DataAdapter whose insert and update commands come from an
 * OleDbCommandBuilder, while Delete runs a direct delete command. Each database call makes and
 * closes its own connection from the string kept since construction. GetForeignerInfo maps reader
 * columns inline, while LoadForeigners fills a DataTable and maps each row through SetValue.
 * Failures surface differently: Save and Delete return false with the message, GetForeignerInfo
 * rethrows, and LoadForeigners returns null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ElveLor; // 系统变量和函数类库

namespace LanmeLio
{
	/// <summary>
	/// 外籍人员信息
	/// </summary>
	public class ClsForeigner
	{ 
		/// <summary>
		/// The only state kept between calls; connections are local to each method.
		/// </summary>
		private string ConnString;
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="ConnectionString">连接字符串</param>
		public ClsForeigner(string ConnectionString)
		{
			ConnString=ConnectionString;
		}

		/// <summary>
		/// 保存外籍人员信息
		/// </summary>
		/// <param name="Info">外籍人员信息</param>
		/// <param name="msg">返回的消息</param>
		/// <returns>保存结果</returns>
		public bool Save(string ID, ForeignerInfo Info,  out string msg)
		{
			string strSql;
			//创建一个DataTable实例，并用OleDbDataAdapter将信息填入DataTable内 
			DataTable DT=new DataTable();
			OleDbDataAdapter MyAdp;
			OleDbConnection Cn=new OleDbConnection(ConnString);

			DataRow row;
			bool bResult;
			try 
			{
				// Matches on the passed ID, not Info.FIDNum, so an edit can change the stored
				// FIDNum of the row found by its old ID.
				strSql="select * from foreigner_Info where TAXPAYERID=? and FIDNUM=?"; 
				MyAdp=new OleDbDataAdapter(strSql,Cn);
				MyAdp.SelectCommand.Parameters.AddWithValue("?",Info.TaxpayerID ?? "");
				MyAdp.SelectCommand.Parameters.AddWithValue("?",ID ?? "");
				// The builder derives insert and update commands from this select, and
				// MyAdp.Update uses them later; it must exist before Update runs.
				OleDbCommandBuilder Builder=new OleDbCommandBuilder(MyAdp);
				MyAdp.Fill(DT);
				// An empty ID means a new record, and a blank row is appended. A null ID does not
				// take this branch: it is searched as "" and falls through to Rows[0].
				if(ID=="")
				{
					//追加新行
					row=DT.NewRow();
					// Adding the row to the table marks it as Added, so Update sends it as an
					// insert once its fields are filled.
					DT.Rows.Add(row);
				}
				else
				{
					// If no existing row matches, indexing row 0 throws, and the catch returns
					// false with that exception's message.
					row=DT.Rows[0];
				}
				row["TaxpayerID"]=Info.TaxpayerID;
				row["FIDNum"]=Info.FIDNum;
				row["FName"]=Info.FName;
				row["FFName"]=Info.FFName;
				row["FNationality"]=Info.FNationality;
				row["FSexy"]=Info.FSexy;
				row["FBPlace"]=Info.FBPlace;
				row["FFBPlace"]=Info.FFBPlace;
				row["FBirthday"]=Info.FBirthday;
				row["FAddress"]=Info.FAddress;
				row["FFAddress"]=Info.FFAddress;
				row["FComName"]=Info.FComName;
				row["FComAds"]=Info.FComAds;
				row["FFComAds"]=Info.FFComAds;
				row["FDuty"]=Info.FDuty;
				row["Duration"]=Info.Duration;
				row["DArrived"]=Info.DArrived;
				row["DDeparture"]=Info.DDeparture;
				row["PStaying"]=Info.PStaying;
				row["Address"]=Info.Address;
				row["Post2"]=Info.Post2;
				row["Tel2"]=Info.Tel2;
				row["Mobile"]=Info.Mobile;
				row["MSalarysIn"]=Info.MSalarysIn;
				row["MSalarysOut"]=Info.MSalarysOut;
				row["AllowancesIn"]=Info.AllowancesIn;
				row["AllowancesOut"]=Info.AllowancesOut;
				row["BonusIn"]=Info.BonusIn;
				row["BonusOut"]=Info.BonusOut;
				row["OIncomeIn"]=Info.OIncomeIn;
				row["OIncomeOut"]=Info.OIncomeOut;
				row["TaxBeared"]=Info.TaxBeared;
				row["Hwjzqk"]=Info.Hwjzqk;
				row["Syxd"]=Info.Syxd;
				row["FAnnotation"]=Info.FAnnotation;
				// Every save, new or edited, resets Status to 0, which is the value the filtered
				// LoadForeigners query selects.
				row["Status"] = 0;
				// Sends an insert for an added row or an update for a modified one; the adapter
				// opens and closes the connection itself because it is closed on entry.
				MyAdp.Update(DT);
				msg="数据保存成功！";
				bResult=true;
			}
			catch (Exception Err)
			{
				msg=Err.Message;
				bResult=false;
			}
			finally 
			{
				Cn.Close();
				MyAdp=null;
				DT=null;
				row=null;
				Cn=null;
			}
			return bResult;
		}
		/// <summary>
		/// 删除外籍人员信息
		/// </summary>
		/// <param name="Company">公司号</param>
		/// <param name="ID">外籍人员身份证号</param>
		/// <param name="msg">返回的消息</param>
		/// <returns>返回结果</returns>
		public bool Delete(string Company, string ID, out string msg)
		{
			string strSql;
			OleDbConnection Cn=new OleDbConnection(ConnString);
			OleDbCommand Cm=new OleDbCommand();
			Cm.Connection=Cn;
			bool bFlag;
			try 
			{
				strSql="delete from foreigner_Info where TAXPAYERID=? and FIDNUM=?";
				Cm.CommandText=strSql;
				// The value passed as Company is matched against TAXPAYERID. The deleted-row count
				// is not checked, so true is returned even when nothing matched.
				Cm.Parameters.AddWithValue("?",Company ?? "");
				Cm.Parameters.AddWithValue("?",ID ?? "");
				Cn.Open();
				Cm.ExecuteNonQuery();
				msg="外籍人员信息删除成功！";
				bFlag=true;
			}
			catch (Exception Err)
			{
				msg=Err.Message;
				bFlag=false;
			}
			finally
			{
				Cn.Close();
				Cm=null;
				Cn=null;
			}
			return bFlag;
		}

		/// <summary>
		/// 将数据行的内容赋值给外籍人员信息
		/// </summary>
		/// <param name="row">数据行</param>
		/// <returns>返回外籍人员信息</returns>
		public ForeignerInfo SetValue(DataRow row)
		{
			// A DBNull date or amount reads as its default; any other cast failure makes this
			// return null instead of throwing.
			if (row == null)
				return null;
			try
			{
				ForeignerInfo Info = new ForeignerInfo();
				Info.TaxpayerID = row["TaxpayerID"].ToString();
				Info.FIDNum = row["FIDNum"].ToString();
				Info.FName = row["FName"].ToString();
				Info.FFName = row["FFName"].ToString();
				// An as cast also yields the default when the value's runtime type is not exactly
				// int, DateTime or decimal, such as a short or double column, rather than
				// converting it. Status is not read into the result.
				Info.FNationality = (row["FNationality"] as int?).GetValueOrDefault();
				Info.FSexy = row["FSexy"].ToString();
				Info.FBPlace = row["FBPlace"].ToString();
				Info.FFBPlace = row["FFBPlace"].ToString();
				Info.FBirthday = (row["FBirthday"] as DateTime?).GetValueOrDefault();
				Info.FAddress = row["FAddress"].ToString();
				Info.FFAddress = row["FFAddress"].ToString();
				Info.FComName = row["FComName"].ToString();
				Info.FComAds = row["FComAds"].ToString();
				Info.FFComAds = row["FFComAds"].ToString();
				Info.FDuty = row["FDuty"].ToString();
				Info.Duration = (row["Duration"] as DateTime?).GetValueOrDefault();
				Info.DArrived = (row["DArrived"] as DateTime?).GetValueOrDefault();
				Info.DDeparture = (row["DDeparture"] as DateTime?).GetValueOrDefault();
				Info.PStaying = row["PStaying"].ToString();
				Info.Address = row["Address"].ToString();
				Info.Post2 = row["Post2"].ToString();
				Info.Tel2 = row["Tel2"].ToString();
				Info.Mobile = row["Mobile"].ToString();
				Info.MSalarysIn = (row["MSalarysIn"] as decimal?).GetValueOrDefault();
				Info.MSalarysOut = (row["MSalarysOut"] as decimal?).GetValueOrDefault();
				Info.AllowancesIn = (row["AllowancesIn"] as decimal?).GetValueOrDefault();
				Info.AllowancesOut = (row["AllowancesOut"] as decimal?).GetValueOrDefault();
				Info.BonusIn = (row["BonusIn"] as decimal?).GetValueOrDefault();
				Info.BonusOut = (row["BonusOut"] as decimal?).GetValueOrDefault();
				Info.OIncomeIn = (row["OIncomeIn"] as decimal?).GetValueOrDefault();
				Info.OIncomeOut = (row["OIncomeOut"] as decimal?).GetValueOrDefault();
				Info.TaxBeared = (row["TaxBeared"] as decimal?).GetValueOrDefault();
				Info.Hwjzqk = row["Hwjzqk"].ToString();
				Info.Syxd = row["Syxd"].ToString();
				Info.FAnnotation = row["FAnnotation"].ToString();
				return Info;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// 提取外籍人员信息
		/// </summary>
		/// <param name="Company">所属公司类</param>
		/// <param name="ID">外籍人员身份证号</param>
		/// <returns>外籍人员信息类，若无信息则为空</returns>
		public ForeignerInfo GetForeignerInfo(string Company,string ID)
		{
			string sSql;
			OleDbDataReader dr;

			ForeignerInfo Info=new ForeignerInfo();
			OleDbConnection Cn=new OleDbConnection(ConnString);
			OleDbCommand Cm=new OleDbCommand();
			Cm.Connection=Cn;
			try 
			{
				sSql="select * from Foreigner_Info where TaxpayerID=? and FIDNum=?";
				Cm.CommandText=sSql;
				Cm.Parameters.AddWithValue("?",Company ?? "");
				Cm.Parameters.AddWithValue("?",ID ?? "");
				Cn.Open();

				dr=Cm.ExecuteReader();
				// With several matching rows the last one read overwrites earlier ones; with none,
				// the fresh ForeignerInfo is returned with default fields rather than null.
				while(dr.Read())
				{
					Info.TaxpayerID = dr["TaxpayerID"].ToString();
					Info.FIDNum = dr["FIDNum"].ToString();
					Info.FName = dr["FName"].ToString();
					Info.FFName = dr["FFName"].ToString();
					// A null date, amount or nationality reads as its default; other failures are
					// rethrown with only their message.
					Info.FNationality =(dr["FNationality"] as int?).GetValueOrDefault();
					Info.FSexy = dr["FSexy"].ToString();
					Info.FBPlace = dr["FBPlace"].ToString();
					Info.FFBPlace = dr["FFBPlace"].ToString();
					Info.FBirthday =  (dr["FBirthday"] as DateTime?).GetValueOrDefault();
					Info.FAddress = dr["FAddress"].ToString();
					Info.FFAddress = dr["FFAddress"].ToString();
					Info.FComName = dr["FComName"].ToString();
					Info.FComAds = dr["FComAds"].ToString();
					Info.FFComAds = dr["FFComAds"].ToString();
					Info.FDuty = dr["FDuty"].ToString();
					Info.Duration =  (dr["Duration"] as DateTime?).GetValueOrDefault();
					Info.DArrived =  (dr["DArrived"] as DateTime?).GetValueOrDefault();
					Info.DDeparture =  (dr["DDeparture"] as DateTime?).GetValueOrDefault();
					Info.PStaying = dr["PStaying"].ToString();
					Info.Address = dr["Address"].ToString();
					Info.Post2 = dr["Post2"].ToString();
					Info.Tel2 = dr["Tel2"].ToString();
					Info.Mobile = dr["Mobile"].ToString();
					Info.MSalarysIn = (dr["MSalarysIn"] as decimal?).GetValueOrDefault();
					Info.MSalarysOut = (dr["MSalarysOut"] as decimal?).GetValueOrDefault();
					Info.AllowancesIn = (dr["AllowancesIn"] as decimal?).GetValueOrDefault();
					Info.AllowancesOut = (dr["AllowancesOut"] as decimal?).GetValueOrDefault();
					Info.BonusIn = (dr["BonusIn"] as decimal?).GetValueOrDefault();
					Info.BonusOut = (dr["BonusOut"] as decimal?).GetValueOrDefault();
					Info.OIncomeIn = (dr["OIncomeIn"] as decimal?).GetValueOrDefault();
					Info.OIncomeOut = (dr["OIncomeOut"] as decimal?).GetValueOrDefault();
					Info.TaxBeared = (dr["TaxBeared"] as decimal?).GetValueOrDefault();
					Info.Hwjzqk = dr["Hwjzqk"].ToString();
					Info.Syxd = dr["Syxd"].ToString();
					Info.FAnnotation = dr["FAnnotation"].ToString();
				}
				return Info;
			}
			catch (Exception Err)
			{
				// Only the message survives; the original exception type and stack trace are lost.
				throw new Exception(Err.Message);
			}
			finally 
			{
				Cn.Close();
				dr=null;
				Cm=null;
				Cn=null;
			}
		}

		/// <summary>
		/// 提取外籍人员信息
		/// </summary>
		/// <param name="Company">所属公司类</param>
		/// <returns>外籍人员信息类集合</returns>
		public ForeignerInfoCollection LoadForeigners(string Company)
		{
			// Status 0 applies no status filter, so this overload returns every record of the
			// company.
			return LoadForeigners(Company,0);
		}
		/// <summary>
		/// 提取外籍人员信息
		/// </summary>
		/// <param name="Company">所属公司类</param>
		/// <returns>外籍人员信息类集合</returns>
		public ForeignerInfoCollection LoadForeigners(string Company,int Status)
		{
			string strSql;
			//创建一个DataTable实例，并用OleDbDataAdapter将信息填入DataTable内 
			DataTable DT=new DataTable();
			OleDbDataAdapter MyAdp;
			OleDbConnection Cn=new OleDbConnection(ConnString);
			ForeignerInfoCollection col=new ForeignerInfoCollection();
			try 
			{
				strSql="select * from foreigner_Info where TAXPAYERID=?" ;
				// Any nonzero Status restricts the result to rows with status 0, while Status 0
				// returns all rows. For example, Status=1 and Status=-5 both give "...where
				// TAXPAYERID=? and status=0".
				if(Status !=0)
					strSql = strSql + " and status=0";

				MyAdp=new OleDbDataAdapter(strSql,Cn);
				MyAdp.SelectCommand.Parameters.AddWithValue("?",Company ?? "");
				MyAdp.Fill(DT);
				for(int i=0;i<DT.Rows.Count;i++)
				{
					// SetValue returns null for a row it cannot map, and that null is added to the
					// collection as is.
					col.Add(SetValue(DT.Rows[i]));
				}
				return col;
			}
			catch (Exception)
			{
				// Any failure, including a failed connection, yields null rather than an empty
				// collection, so callers must check for null.
				return null;
			}
			finally 
			{
				Cn.Close();
				MyAdp=null;
				DT=null;
				Cn=null;
			}
		}
	}
}
