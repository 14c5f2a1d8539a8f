/*
 * Reads and writes program settings, company records and a stored login string in an OLE DB
 * database, and runs one-off schema changes on it. Every database method builds its own connection
 * from the stored connection string. Each works either through a data adapter that fills a
 * DataTable or through a command that runs statements, then closes and clears the connection in
 * its finally block, so no call depends on another having run first. Most methods swallow
 * exceptions and report failure as false, null or a default object. A separate eight-int code
 * array is stepped by Isee and turned into a string by F2.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace ElveLor
{
	public  class ClsSystem
	{

		/// <summary>
		/// Replaced by a fresh connection at the start of most methods and set to null in their
		/// finally blocks, so no connection stays open between calls.
		/// </summary>
		private OleDbConnection DbConn;
		private string ConnString;
		/// <summary>
		/// Eight values starting at zero; only Isee changes them and only F2 reads them.
		/// </summary>
		private int[] keyCodes;

		public ClsSystem(string ConnectionString)
		{
			ConnString = ConnectionString;
			keyCodes  = new int[] {0, 0, 0, 0, 0, 0, 0, 0};
		}

		public void Isee()
		{
			// Arrays are reference types, so a is the same array as keyCodes and every element is
			// updated in place.
			int[] a=keyCodes;
			for (int i=0;i<keyCodes.Length;i++)
			{
				// Adds i+1 to element i, so each call raises element 0 by 1, element 1 by 2, and
				// so on up to element 7 by 8.
				a[i]=keyCodes[i]+i+1; 
			}
			keyCodes=a;
		}

		public SysConfig GetSysConfig(string Company)
		{
			string SQL;
			SysConfig objSysConfig = new SysConfig();
			DataTable tbSysConfig = new DataTable();
			DbConn = new OleDbConnection(ConnString);

			try
			{
				SQL = "select * from sysconfig_info where company=?";
				OleDbDataAdapter DBAdapter=new OleDbDataAdapter(SQL ,DbConn);
				// OLE DB binds parameters by position to each ?, so the name is only a label; a
				// null company is sent as an empty string.
				DBAdapter.SelectCommand.Parameters.AddWithValue("@company", Company ?? "");
				// Fill opens and closes the connection itself when it is closed, which is why no
				// Open call appears here.
				DBAdapter.Fill(tbSysConfig);

				// With no matching row the caller gets a SysConfig with default field values, not
				// null.
				if (tbSysConfig.Rows.Count>0)
				{
					// The direct casts throw if a column is DBNull or of another type; the catch
					// then returns the object with only the fields assigned before the failure,
					// e.g. AutoID set but IdLength and later fields at defaults.
					objSysConfig.AutoID  		=(bool)tbSysConfig.Rows[0]["autoid"];
					objSysConfig.IdLength		=(int)tbSysConfig.Rows[0]["idlength"];
					objSysConfig.AutoBak 		=(bool)tbSysConfig.Rows[0]["autoback"];
					objSysConfig.BakPath 		=tbSysConfig.Rows[0]["backpath"].ToString();
					objSysConfig.ExportPath 	=tbSysConfig.Rows[0]["exportpath"].ToString();
					objSysConfig.CurrentId 		=(int)tbSysConfig.Rows[0]["currentid"];
					objSysConfig.Url			=tbSysConfig.Rows[0]["weburl"].ToString();
				}
				return objSysConfig;
			}
			catch
			{
				return objSysConfig;
			}
			finally
			{
				DbConn.Close();
				DbConn = null;
				tbSysConfig = null;
				DbConn = null;
				// Clearing the local here does not change the reference already chosen as the
				// return value.
				objSysConfig=null;
			}
		}

		public bool SaveSysConfig(string Company,SysConfig Info)
		{
			string SQL;
			DataTable tbSysConfig = new DataTable();
			DbConn = new OleDbConnection(ConnString);
			OleDbDataAdapter DBAdapter;
			DataRow PMRow;

			try
			{
				SQL = "select * from sysconfig_info where Company=?";
				DBAdapter=new OleDbDataAdapter(SQL ,DbConn);
				DBAdapter.SelectCommand.Parameters.AddWithValue("@company", Company ?? "");
				// The command builder derives INSERT and UPDATE commands from the SELECT so that
				// Update can write the row back; this needs the table to have a primary key.
				new OleDbCommandBuilder(DBAdapter);
				DBAdapter.Fill(tbSysConfig);

				// Only the first matching row is edited; otherwise a detached new row is filled
				// and added afterwards.
				if (tbSysConfig.Rows.Count==0)
				{
					PMRow=tbSysConfig.NewRow();
				}
				else
				{
					PMRow=tbSysConfig.Rows[0];
				}

				PMRow["company"]	    =Company;
				PMRow["autoid"]			=Info.AutoID;
				PMRow["idlength"]		=Info.IdLength;
				PMRow["autoback"]		=Info.AutoBak;
				PMRow["backpath"]		=Info.BakPath;
				PMRow["exportpath"]		=Info.ExportPath;
				PMRow["currentid"]		=Info.CurrentId;
				PMRow["weburl"]			=Info.Url;

				// Rows.Count is still zero for a new row, because NewRow does not attach it to the
				// table.
				if (tbSysConfig.Rows.Count==0)
				{
					tbSysConfig.Rows.Add(PMRow);
				}
				DBAdapter.Update(tbSysConfig);
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBAdapter = null;
				tbSysConfig = null;
				PMRow = null;
				DbConn = null;
			}
		}
		
		public bool SaveCompanyInfo(CompanyInfo Info)
		{
			string SQL;
			DataTable tbCompanyInfo = new DataTable();
			DbConn = new OleDbConnection(ConnString);
			OleDbDataAdapter DBAdapter;
			DataRow PMRow;

			try
			{
				SQL = "select * from company_info";
				DBAdapter=new OleDbDataAdapter(SQL ,DbConn);
				new OleDbCommandBuilder(DBAdapter);
				DBAdapter.Fill(tbCompanyInfo);

				if (tbCompanyInfo.Select("co_code='"+Info.ID+"'").Length==0)
				{
					PMRow=tbCompanyInfo.NewRow();
					// Generates a new two-digit code by starting from the row count and stepping
					// up until no row uses it. Example: rows coded 01, 02 and 04 give n=3, so 04
					// is tried and found taken, then 05 is used. From 100 on the code has three
					// digits.
					int n=tbCompanyInfo.Rows.Count;
					do
					{
						Info.ID=(++n).ToString("00");
					}
					while (tbCompanyInfo.Select("co_code='"+Info.ID+"'").Length>0);
				}
				else
				{
					PMRow=tbCompanyInfo.Select("co_code='"+Info.ID+"'")[0];
				}

				PMRow["co_code"]		=Info.ID;
				PMRow["co_num"]			=Info.Num;
				PMRow["co_name"]		=Info.Name;
				PMRow["co_taxnum"]		=Info.TaxNum;
				PMRow["co_organ"]		=Info.Organ;
				PMRow["co_bank"]		=Info.Bank;
				PMRow["co_account"]		=Info.BankCode;
				PMRow["co_address"]		=Info.Address;
				PMRow["co_tel"]			=Info.Tel;
				PMRow["co_password"]	=Info.PassWord;

				// The row from NewRow is not yet in the table, so for a new code this filter finds
				// nothing and the row is added; for an existing code it finds the row and Add is
				// skipped.
				if (tbCompanyInfo.Select("co_code='"+Info.ID+"'").Length==0)
				{
					tbCompanyInfo.Rows.Add(PMRow);
				}
				DBAdapter.Update(tbCompanyInfo);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBAdapter = null;
				tbCompanyInfo = null;
				PMRow = null;
				DbConn = null;
			}
		}

		public CompanyInfo GetCompanyInfo(string compName)
		{
			string SQL;
			CompanyInfo Info=new CompanyInfo();
			DataTable tbCompanyInfo = new DataTable();
			DbConn = new OleDbConnection(ConnString);
			OleDbDataAdapter DBAdapter;

			try
			{
				// Looks the company up by name, not by co_code, and uses only the first match.
				SQL = "select * from company_info where co_name=?";
				DBAdapter=new OleDbDataAdapter(SQL ,DbConn);
				DBAdapter.SelectCommand.Parameters.AddWithValue("@co_name", compName ?? "");
				DBAdapter.Fill(tbCompanyInfo);
				if (tbCompanyInfo.Rows.Count>0)
				{
					Info.ID=tbCompanyInfo.Rows[0]["co_code"].ToString();
					Info.Num=tbCompanyInfo.Rows[0]["co_num"].ToString();
					Info.Name=tbCompanyInfo.Rows[0]["co_name"].ToString();
					Info.TaxNum=tbCompanyInfo.Rows[0]["co_taxnum"].ToString();
					Info.Organ=tbCompanyInfo.Rows[0]["co_organ"].ToString();
					Info.Bank=tbCompanyInfo.Rows[0]["co_bank"].ToString();
					Info.BankCode=tbCompanyInfo.Rows[0]["co_account"].ToString();
					Info.Address=tbCompanyInfo.Rows[0]["co_address"].ToString();
					Info.Tel=tbCompanyInfo.Rows[0]["co_tel"].ToString();
					Info.PassWord=tbCompanyInfo.Rows[0]["co_password"].ToString();
					return Info;
				}
				else
				{
					// No match returns null, and so does any exception, so callers cannot tell the
					// two apart.
					return null;
				}
			}
			catch
			{
				return null;
			}
			finally
			{
				DbConn.Close();
				DBAdapter = null;
				tbCompanyInfo = null;
				DbConn = null;
			}
		}
		
		public bool SaveLoginInfo(string Password)
		{
			string SQL;
			OleDbCommand DBCommand=new OleDbCommand();

			DbConn = new OleDbConnection(ConnString);
			// The connection is opened outside the try and there is no catch, so open or execute
			// failures reach the caller instead of returning false.
			DbConn.Open();

			DBCommand.Connection = DbConn;
														
			try
			{
				// With no WHERE clause every row of upstr gets the new value; on an empty table
				// nothing is stored, yet true is returned.
				SQL = "update upstr set pstr=?";
				DBCommand.CommandText = SQL;
				DBCommand.Parameters.AddWithValue("@pstr", Password ?? "");
				DBCommand.ExecuteNonQuery();
				return true;
			}
			finally
			{
				DbConn.Close();
				DBCommand = null;
				DbConn = null;
			}
		}
		
		public bool CheckLogin(string Password)
		{
			string SQL;			
			DataTable tbSysLog = new DataTable();
			DbConn = new OleDbConnection(ConnString);
			OleDbDataAdapter DBAdapter;

			try
			{
				SQL = "select * from upstr";
				DBAdapter=new OleDbDataAdapter(SQL ,DbConn);
				DBAdapter.Fill(tbSysLog);
				if (tbSysLog.Rows.Count>0)
				{
					// Exact, case-sensitive comparison with the first row only; a null Password
					// never matches, since the column value is converted to a string.
					return (Password==tbSysLog.Rows[0]["pstr"].ToString());
				}
				else
				{
					// An empty upstr table accepts any password, while a read failure rejects it.
					return true;
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBAdapter = null;
				tbSysLog = null;
				DbConn = null;
			}
		}


		/// <summary>
		/// Casts each int to the UTF-16 char with that code and concatenates them in order; values
		/// above 65535 wrap in the cast.
		/// </summary>
		public string F3(int[] codes)
		{
			string S="";
			for (int i=0;i<codes.Length;i++)
			{
				S=S+((char)codes[i]).ToString();
			}
			return S;
		}

		/// <summary>
		/// Same conversion as F3 on the current keyCodes, so the result depends on how many times
		/// Isee has run.
		/// </summary>
		public string F2()
		{
			string S="";
			for (int i=0;i<keyCodes.Length;i++)
			{
				S=S+((char)keyCodes[i]).ToString();
			}
			return S;
		}
		
		public bool AdjustDerate(string dID,decimal Derate)
		{
			DbConn = new OleDbConnection(ConnString);
			string SQL;
			OleDbCommand DBCommand=new OleDbCommand();
			DBCommand.Connection = DbConn;

			try
			{
				SQL = "update taxitem_info set dderate=? where did=?";
				DBCommand.CommandText = SQL;
				DBCommand.Parameters.AddWithValue("@dderate", Derate);
				DBCommand.Parameters.AddWithValue("@did", dID ?? "");
				// Open is inside the try here, so a failed open also returns false.
				DbConn.Open();
				DBCommand.ExecuteNonQuery();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBCommand = null;
				DbConn = null;
			}
		}

		public bool AdjustTable()
		{
			DbConn = new OleDbConnection(ConnString);
			string SQL;
			OleDbCommand DBCommand=new OleDbCommand();
			DBCommand.Connection = DbConn;

			try
			{
				// The three statements run in this order without a transaction; the ALTER must
				// come before the UPDATE of the new column. If the column already exists the ALTER
				// throws, the last update is skipped and false is returned, while the first update
				// has already been applied.
				DbConn.Open();

				// The condition on the old value leaves the row alone on reruns once it has been
				// changed.
				SQL = "update taxitem_info set dderate = 2000 where did = '100203' and dderate = 1600";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				SQL = "alter table other_tax_put_list add paiedtax money";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				SQL = "update other_tax_put_list set paiedtax =0";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBCommand = null;
				DbConn = null;
			}
		}


		public bool NeedCreateTable(string tblName)
		{
			string SQL;			
			DataTable tbSysLog = new DataTable();
			OleDbDataAdapter DBAdapter;
			OleDbConnection Conn  = new OleDbConnection(ConnString);

			try
			{
				// msysobjects is the Access system catalogue; no row with this name means the
				// table is absent.
				SQL = "select * from msysobjects where name=?";
				DBAdapter=new OleDbDataAdapter(SQL ,Conn);
				DBAdapter.SelectCommand.Parameters.AddWithValue("@name", tblName ?? "");
				DBAdapter.Fill(tbSysLog);
				return tbSysLog.Rows.Count==0;
			}
			catch
			{
				// Any failure, including lack of read access to msysobjects, is reported as the
				// table being needed.
				return true;
			}
			finally
			{
				Conn.Close();
				DBAdapter = null;
				tbSysLog = null;
				Conn = null;
			}
		}


		public bool CreateDeclareTable()
		{
			OleDbConnection objConn  = new OleDbConnection(ConnString);
			OleDbCommand DBCommand = new OleDbCommand();
			DBCommand.Connection = objConn;

			try
			{
				objConn.Open();

				string SQL;
				// Steps run in order without a transaction: if WebDeclare_Detail already exists
				// the first CREATE fails and nothing else runs; if WebSend_List is absent the DROP
				// fails after the detail table was created, leaving WebSend_List missing.
				SQL = "CREATE TABLE [WebDeclare_Detail] (";
				SQL+= "[did] AUTOINCREMENT,";
				SQL+= "[linkid] int NOT NULL,";
				SQL+= "[taxitem] varchar (6) NOT NULL,";
				SQL+= "[income] money,";
				SQL+= "[derate] money,";
				SQL+= "[taxincome] money,";
				SQL+= "[taxrate] money,";
				SQL+= "[deduct] money,";
				SQL+= "[tax] money,";
				SQL+= "[taxpaied] money,";
				SQL+= "[taxfree] money,";
				SQL+= "[paytax] money,";
				SQL+= "PRIMARY KEY([did]))";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				SQL = "drop table [WebSend_List]";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				SQL = "CREATE TABLE [WebSend_List] (";
				SQL+= "[did] int NOT NULL,";
				SQL+= "[company] varchar (10) NOT NULL,";
				SQL+= "[taxyear] varchar(4),";
				SQL+= "[taxmonth] varchar(2),";
				SQL+= "[senddate] datetime,";
				SQL+= "[success] bit,";
				SQL+= "[totaltax] money,";
				SQL+= "PRIMARY KEY([did]))";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				objConn.Close();
				DBCommand = null;
				objConn = null;
			}
		}


		public bool CreateForeignerTable()
		{
			OleDbConnection objConn  = new OleDbConnection(ConnString);
			OleDbCommand DBCommand = new OleDbCommand();
			DBCommand.Connection = objConn;

			try
			{
				objConn.Open();

				string SQL;
				SQL = "CREATE TABLE [Foreigner_Info] (";
				SQL+= "[TAXPAYERID] varchar(10) not null,";
				SQL+= "[FIDNUM] varchar(20) NOT NULL,";
				SQL+= "[FNAME] varchar (15),";
				SQL+= "[FFNAME] varchar (30),";
				SQL+= "[FSEXY] varchar (2),";
				SQL+= "[FNATIONALITY] int,";
				SQL+= "[FBPLACE] varchar (100),";
				SQL+= "[FFBPLACE] varchar (100),";
				SQL+= "[FBIRTHDAY] datetime,";
				SQL+= "[FADDRESS] varchar (100),";
				SQL+= "[FFADDRESS] varchar (100),";
				SQL+= "[FCOMNAME] varchar (100),";
				SQL+= "[FCOMADS] varchar (100),";
				SQL+= "[FFCOMADS] varchar (100),";
				SQL+= "[FDUTY] varchar (50),";
				SQL+= "[DURATION] datetime,";
				SQL+= "[DARRIVED] datetime,";
				SQL+= "[DDEPARTURE] datetime,";
				SQL+= "[PSTAYING] varchar (50),";
				SQL+= "[ADDRESS] varchar (100),";
				SQL+= "[POST2] varchar (10),";
				SQL+= "[TEL2] varchar (20),";
				SQL+= "[MOBILE] varchar (20),";
				SQL+= "[MSALARYSIN] money,";
				SQL+= "[MSALARYSOUT] money,";
				SQL+= "[ALLOWANCESIN] money,";
				SQL+= "[ALLOWANCESOUT] money,";
				SQL+= "[BONUSIN] money,";
				SQL+= "[BONUSOUT] money,";
				SQL+= "[OINCOMEIN] money,";
				SQL+= "[OINCOMEOUT] money,";
				SQL+= "[TAXBEARED] money,";
				SQL+= "[HWJZQK] varchar (100),";
				SQL+= "[SYXD] varchar (100),";
				SQL+= "[FANNOTATION] varchar (100),";
				SQL+= "[STATUS] int not null default 0,";
				// The key is the pair of taxpayer id and FIDNUM, so one taxpayer id may hold
				// several rows with different FIDNUM values but not the same one twice.
				SQL+= "PRIMARY KEY([TAXPAYERID],[FIDNUM]))";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				objConn.Close();
				DBCommand = null;
				objConn = null;
			}
		}

		public bool AlterWebSendList()
		{
			DbConn = new OleDbConnection(ConnString);
			string SQL;
			OleDbCommand DBCommand=new OleDbCommand();
			DBCommand.Connection = DbConn;

			try
			{
				DbConn.Open();

				// Same pattern as AdjustTable: an existing type column makes the ALTER throw, the
				// reset of type to 0 is skipped and false is returned.
				SQL = "alter table websend_list add type int";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				SQL = "update websend_list set type = 0";
				DBCommand.CommandText = SQL;
				DBCommand.ExecuteNonQuery();

				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				DbConn.Close();
				DBCommand = null;
				DbConn = null;
			}
		}

	}
}
