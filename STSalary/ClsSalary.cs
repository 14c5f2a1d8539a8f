using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using ElveLor;

namespace STSalary
{
	/// <summary>
	/// 工资、一次性工资所得、非工薪所得及申报记录的数据操作
	/// Tables: other_salary_put_list (one-off salary income), other_tax_put_list (non-wage income),
	/// salary_put_list (payout headers), salary_tax_list (monthly wage tax), the per-structure
	/// salary&lt;company&gt;&lt;code&gt; tables, WebSend_List and WebDeclare_Detail (declaration log).
	/// </summary>
	public class ClsSalary
	{
		private OleDbConnection DbConn;
		private OleDbCommand sCmd;
		private OleDbTransaction Tran;
		private string ConnString;

		// Names of the one-off kinds (taxType 1..3) in the monthly summary.
		private static readonly string[] OtherSalaryNames = { "", "全年一次性奖金", "内退一次性补偿金", "解聘一次性补偿金" };

		public ClsSalary(string ConnectionString)
		{
			ConnString = ConnectionString;
		}

		#region 连接、批处理与事务
		/// <summary>
		/// Calls between BeginBatch and EndBatch share one open connection; without a batch each
		/// call opens its own.
		/// </summary>
		public void BeginBatch()
		{
			try
			{
				if (DbConn == null)
				{
					DbConn = new OleDbConnection(ConnString);
					DbConn.Open();
				}
			}
			catch
			{
				DbConn = null;
			}
		}

		public void EndBatch()
		{
			if (DbConn != null)
				DbConn.Close();
			DbConn = null;
		}

		/// <summary>
		/// Writes until Commit or RollBack run in one transaction on the shared connection.
		/// </summary>
		public void BeginTrans()
		{
			try
			{
				BeginBatch();
				Tran = DbConn.BeginTransaction();
			}
			catch
			{
				Tran = null;
			}
		}

		public void Commit()
		{
			try
			{
				if (Tran != null)
					Tran.Commit();
			}
			catch
			{
			}
			finally
			{
				Tran = null;
				EndBatch();
			}
		}

		// Does nothing when no transaction is active (callers may roll back twice).
		public void RollBack()
		{
			try
			{
				if (Tran != null)
					Tran.Rollback();
			}
			catch
			{
			}
			finally
			{
				Tran = null;
				EndBatch();
			}
		}

		// Runs one statement with positional values on the shared connection when there is one.
		private int Execute(string sql, params object[] values)
		{
			OleDbConnection conn = DbConn ?? new OleDbConnection(ConnString);
			sCmd = new OleDbCommand();
			sCmd.Connection = conn;
			sCmd.Transaction = Tran;
			sCmd.CommandText = sql;
			foreach (object value in values)
				sCmd.Parameters.AddWithValue("?", value ?? "");
			try
			{
				if (conn != DbConn)
					conn.Open();
				return sCmd.ExecuteNonQuery();
			}
			finally
			{
				if (conn != DbConn)
					conn.Close();
				sCmd = null;
			}
		}

		private DataTable Query(string sql, params object[] values)
		{
			DataTable Table = new DataTable();
			OleDbConnection conn = DbConn ?? new OleDbConnection(ConnString);
			OleDbDataAdapter MyCommand = new OleDbDataAdapter(sql, conn);
			MyCommand.SelectCommand.Transaction = Tran;
			foreach (object value in values)
				MyCommand.SelectCommand.Parameters.AddWithValue("?", value ?? "");
			try
			{
				MyCommand.Fill(Table);
				return Table;
			}
			finally
			{
				if (conn != DbConn)
					conn.Close();
			}
		}

		// Sums over no rows come back as NULL; imported amounts may be blank.
		private static decimal Dec(object value)
		{
			return value == null || value == DBNull.Value || value.ToString() == "" ? 0 : Convert.ToDecimal(value);
		}
		#endregion

		#region 一次性工资所得（全年一次性奖金、内退、解聘补偿金）
		/// <summary>
		/// One-off salary income of a month and kind (taxType 1..3); Taxpayer "" means everybody.
		/// </summary>
		public OtherSalaryCollection LoadOtherSalary(string Company, string Year, string Month, string Taxpayer, int taxType)
		{
			OtherSalaryCollection Collection = new OtherSalaryCollection();
			try
			{
				DataTable Table = Query("select * from other_salary_put_list where company=? and taxyear=? and taxmonth=? and taxtype=? and (?='' or taxpayer=?) order by taxpayer",
					Company, Year, Month, taxType, Taxpayer, Taxpayer);
				foreach (DataRow r in Table.Rows)
				{
					OtherSalaryInfo Info = new OtherSalaryInfo();
					Info.Company = r["company"].ToString();
					Info.Taxpayer = r["taxpayer"].ToString();
					Info.taxYear = r["taxyear"].ToString();
					Info.taxMonth = r["taxmonth"].ToString();
					Info.taxType = Convert.ToInt32(r["taxtype"]);
					Info.Income = Dec(r["income"]);
					Info.Endow = Dec(r["endow"]);
					Info.Month = Dec(r["months"]);
					Info.Derate = Dec(r["derate"]);
					Info.taxIncome = Dec(r["taxincome"]);
					Info.taxRate = Dec(r["taxrate"]);
					Info.Deduct = Dec(r["deduct"]);
					Info.totalTax = Dec(r["totaltax"]);
					Info.freeTax = Dec(r["freetax"]);
					Info.payTax = Dec(r["paytax"]);
					Collection.Add(Info);
				}
				return Collection;
			}
			catch
			{
				return new OtherSalaryCollection();
			}
		}

		// Replaces the taxpayer's record of that month and kind; taxType is the caller's, not os.taxType.
		public bool SaveSalaryOther(OtherSalaryInfo os, int taxType)
		{
			try
			{
				Execute("delete from other_salary_put_list where company=? and taxpayer=? and taxyear=? and taxmonth=? and taxtype=?",
					os.Company, os.Taxpayer, os.taxYear, os.taxMonth, taxType);
				Execute("insert into other_salary_put_list (company,taxpayer,taxyear,taxmonth,taxtype,income,endow,months,derate,taxincome,taxrate,deduct,totaltax,freetax,paytax) values (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
					os.Company, os.Taxpayer, os.taxYear, os.taxMonth, taxType, os.Income, os.Endow, (int)os.Month, os.Derate,
					os.taxIncome, os.taxRate, os.Deduct, os.totalTax, os.freeTax, os.payTax);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool DeleteOtherSalary(string Company, string Taxpayer, string Year, string Month, int taxType)
		{
			try
			{
				Execute("delete from other_salary_put_list where company=? and taxpayer=? and taxyear=? and taxmonth=? and taxtype=?",
					Company, Taxpayer, Year, Month, taxType);
				return true;
			}
			catch
			{
				return false;
			}
		}

		// Called outside any transaction; DeleteOtherSalary then uses a connection of its own.
		public bool DeleteOtherSalaryEx(string Company, string Taxpayer, string Year, string Month, int taxType)
		{
			return DeleteOtherSalary(Company, Taxpayer, Year, Month, taxType);
		}
		#endregion

		#region 月度工资所得税
		/// <summary>
		/// True when the month's wage tax has been calculated and stored.
		/// </summary>
		public bool HaveDerate(string Company, string Year, string Month)
		{
			try
			{
				return Convert.ToInt32(Query("select count(*) from salary_tax_list where company=? and taxyear=? and taxmonth=?",
					Company, Year, Month).Rows[0][0]) > 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The part of the monthly deduction used by the taxpayer's wages that month: the wage
		/// income after the special deductions, up to the deduction; 0 without a record.
		/// </summary>
		public decimal CalcDerate(string Company, string Taxpayer, string Year, string Month)
		{
			decimal Used = 0;
			try
			{
				foreach (DataRow r in Query("select totalincome-realderate,derate from salary_tax_list where company=? and taxpayer=? and taxyear=? and taxmonth=?",
					Company, Taxpayer, Year, Month).Rows)
					Used += Math.Max(0, Math.Min(Dec(r[0]), Dec(r[1])));
				return Used;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Dates ("yyyy-MM-dd") on which the wages of that tax month were paid out.
		/// </summary>
		public StringCollection GetPutSalary(int Year, int Month)
		{
			StringCollection Dates = new StringCollection();
			try
			{
				foreach (DataRow r in Query("select putdate from salary_put_list where taxyear=? and taxmonth=? order by putdate",
					Year.ToString("0000"), Month.ToString("00")).Rows)
					Dates.Add(Convert.ToDateTime(r[0]).ToString("yyyy-MM-dd"));
			}
			catch
			{
				Dates.Clear();
			}
			return Dates;
		}
		#endregion

		#region 非工薪性质收入
		/// <summary>
		/// The month's non-wage income, each with its taxpayer fully loaded.
		/// </summary>
		public TaxOtherCollection LoadOtherTax(string Company, string Year, string Month)
		{
			TaxOtherCollection Collection = new TaxOtherCollection();
			try
			{
				LanmeLio.ClsTaxpayer Taxpayers = new LanmeLio.ClsTaxpayer(ConnString);
				DataTable Table = Query("select * from other_tax_put_list where company=? and taxyear=? and taxmonth=? order by taxpayer,putdate",
					Company, Year, Month);
				foreach (DataRow r in Table.Rows)
				{
					TaxOther Info = new TaxOther();
					Info.Taxpayer = Taxpayers.GetTaxPayer(Company, r["taxpayer"].ToString());
					Info.taxItem = r["taxitem"].ToString();
					Info.putDate = Convert.ToDateTime(r["putdate"]);
					Info.inCome = Dec(r["income"]);
					Info.Derate = Dec(r["derate"]);
					Info.Fee = Dec(r["fee"]);
					Info.Cost = Dec(r["cost"]);
					Info.Loss = Dec(r["loss"]);
					Info.Endow = Dec(r["endow"]);
					Info.taxIncome = Dec(r["taxincome"]);
					Info.taxRate = Dec(r["taxrate"]);
					Info.Deduct = Dec(r["deduct"]);
					Info.totalTax = Dec(r["totaltax"]);
					Info.freeTax = Dec(r["freetax"]);
					Info.payTax = Dec(r["paytax"]);
					Info.paiedTax = Dec(r["paiedtax"]);
					Info.Declared = Convert.ToInt32(r["declared"]);
					Collection.Add(Info);
				}
				return Collection;
			}
			catch
			{
				return new TaxOtherCollection();
			}
		}

		public bool DeleteOtherTax(string Company, string Year, string Month)
		{
			try
			{
				Execute("delete from other_tax_put_list where company=? and taxyear=? and taxmonth=?", Company, Year, Month);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool SavePersonalOther(string Company, string Year, string Month, TaxOther t)
		{
			try
			{
				Execute("insert into other_tax_put_list (company,taxpayer,taxyear,taxmonth,taxitem,putdate,income,derate,fee,cost,loss,endow,taxincome,taxrate,deduct,totaltax,freetax,paytax,paiedtax,declared) values (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
					Company, t.Taxpayer.Code, Year, Month, t.taxItem, t.putDate, t.inCome, t.Derate, t.Fee, t.Cost, t.Loss, t.Endow,
					t.taxIncome, t.taxRate, t.Deduct, t.totalTax, t.freeTax, t.payTax, t.paiedTax, t.Declared);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Tax paid this year before this month by the taxpayer on item 100205.
		/// </summary>
		public decimal CalcPaied(string Company, string Taxpayer, string Year, string Month)
		{
			try
			{
				return Dec(Query("select sum(paytax) from other_tax_put_list where company=? and taxpayer=? and taxyear=? and taxmonth<? and taxitem='100205'",
					Company, Taxpayer, Year, Month).Rows[0][0]);
			}
			catch
			{
				return 0;
			}
		}
		#endregion

		#region 月度申报汇总
		// Each row of sql gives: item, payers, income, deductions, taxable income, tax, paid,
		// relief, payable.
		private TaxMonthGatherCollection Gather(string sql, params object[] values)
		{
			TaxMonthGatherCollection Collection = new TaxMonthGatherCollection();
			foreach (DataRow r in Query(sql, values).Rows)
			{
				TaxMonthGather Info = new TaxMonthGather();
				Info.taxItem = r[0].ToString();
				Info.taxPayers = Convert.ToInt32(r[1]);
				Info.totalIncome = Dec(r[2]);
				Info.totalFreeIncome = Dec(r[3]);
				Info.totaltaxIncome = Dec(r[4]);
				Info.totalTax = Dec(r[5]);
				Info.totalPaied = Dec(r[6]);
				Info.freeTax = Dec(r[7]);
				Info.totalpayTax = Dec(r[8]);
				if (Info.taxPayers > 0)
					Collection.Add(Info);
			}
			return Collection;
		}

		/// <summary>
		/// type 0: the month's regular wages (one row); type 1: one row per one-off kind.
		/// </summary>
		public TaxMonthGatherCollection GatherMonthSalaryTax(string Company, string Year, string Month, int type)
		{
			if (type == 0)
				return Gather("select '工资薪金',count(*),sum(totalincome),sum(derate+realderate),sum(taxincome),sum(totaltax),sum(paied),sum(freetax),sum(paytax) from salary_tax_list where company=? and taxyear=? and taxmonth=?",
					Company, Year, Month);
			TaxMonthGatherCollection Collection = Gather("select taxtype,count(*),sum(income),sum(derate+endow),sum(taxincome),sum(totaltax),0,sum(freetax),sum(paytax) from other_salary_put_list where company=? and taxyear=? and taxmonth=? group by taxtype order by taxtype",
				Company, Year, Month);
			for (int i = 0; i < Collection.Length; i++)
				Collection[i].taxItem = OtherSalaryNames[int.Parse(Collection[i].taxItem)];
			return Collection;
		}

		/// <summary>
		/// The month's non-wage income, one row per tax item.
		/// </summary>
		public TaxMonthGatherCollection GatherMonthTax(string Company, string Year, string Month)
		{
			return Gather("select t.dname,count(*),sum(o.income),sum(o.derate+o.fee+o.cost+o.loss+o.endow),sum(o.taxincome),sum(o.totaltax),sum(o.paiedtax),sum(o.freetax),sum(o.paytax) from other_tax_put_list o,taxitem_info t where o.company=? and o.taxyear=? and o.taxmonth=? and t.did=o.taxitem group by o.taxitem,t.dname order by o.taxitem",
				Company, Year, Month);
		}
		#endregion

		#region 申报记录
		/// <summary>
		/// Deletes the company's declaration log of that type (company = tax-bureau number).
		/// </summary>
		public void DeleteDeclareLog(string CompanyNum, int type)
		{
			Execute("delete from WebDeclare_Detail where linkid in (select did from WebSend_List where company=? and type=?)", CompanyNum, type);
			Execute("delete from WebSend_List where company=? and type=?", CompanyNum, type);
		}

		/// <summary>
		/// Logs one month's declaration: a WebSend_List row and one WebDeclare_Detail row per
		/// details[k] (taxitem, income, derate, taxincome, taxrate, deduct, tax, taxpaied,
		/// taxfree, paytax). CompanyID and the last argument are not used by the log. Inside the
		/// caller's transaction it writes there and leaves Commit and RollBack to the caller.
		/// </summary>
		public void WebDeclareLog(string CompanyID, string CompanyNum, string Year, string Month, int Success, decimal TotalTax, DateTime SendDate, string[][] details, int type, int flag)
		{
			int did = (int)Dec(Query("select max(did) from WebSend_List").Rows[0][0]) + 1;
			bool own = Tran == null;
			if (own)
				BeginTrans();
			try
			{
				Execute("insert into WebSend_List (did,company,taxyear,taxmonth,senddate,success,totaltax,type) values (?,?,?,?,?,?,?,?)",
					did, CompanyNum, Year, Month.PadLeft(2, '0'), SendDate, Success == 1, TotalTax, type);
				foreach (string[] d in details)
					Execute("insert into WebDeclare_Detail (linkid,taxitem,income,derate,taxincome,taxrate,deduct,tax,taxpaied,taxfree,paytax) values (?,?,?,?,?,?,?,?,?,?,?)",
						did, d[0], Dec(d[1]), Dec(d[2]), Dec(d[3]), Dec(d[4]), Dec(d[5]), Dec(d[6]), Dec(d[7]), Dec(d[8]), Dec(d[9]));
				if (own)
					Commit();
			}
			catch
			{
				if (own)
					RollBack();
				throw;
			}
		}
		#endregion

		#region 工资发放报表
		// Rows of one structure's salary table with their payout and taxpayer; where picks the payouts.
		private string SalaryFrom(string Company, SalStruct salStruct, string where)
		{
			return " from salary" + Company + salStruct.Code + " s,salary_put_list l,person_info p where l.company=? and l.salstruct=? and "
				+ where + " and s.putno=l.putno and p.dcompany=l.company and p.dcode=s.taxpayer and (?='' or p.ddept=?)";
		}

		// Sums of income, tax, net pay and every item, the item sums named by item code.
		private static string SalarySums(SalStruct salStruct)
		{
			string sql = "sum(s.income) as totalincome,sum(s.tax) as totaltax,sum(s.realincome) as realincome1";
			for (int j = 0; j < salStruct.StructItems.Length; j++)
				sql += ",sum(s.Sal" + salStruct.StructItems[j].Code + ") as [" + salStruct.StructItems[j].Code + "]";
			return sql;
		}

		/// <summary>
		/// One payout's people (Department "" = all), in the order LoadMonthSubentry gives.
		/// </summary>
		public PutDetailCollection LoadDetail(string putNo, string Department, string Company)
		{
			PutDetailCollection Collection = new PutDetailCollection();
			DataTable Put = Query("select salstruct from salary_put_list where putno=? and company=?", putNo, Company);
			if (Put.Rows.Count == 0)
				return Collection;
			SalStruct salStruct = new SalStruct();
			salStruct.Code = Put.Rows[0][0].ToString();
			foreach (DataRow r in Query("select s.taxpayer,p.dname,p.didnum,p.daccount,s.income,s.tax,s.realincome" + SalaryFrom(Company, salStruct, "l.putno=?") + " order by s.taxpayer",
				Company, salStruct.Code, putNo, Department, Department).Rows)
			{
				PutDetail Info = new PutDetail();
				Info.Taxpayer = r["taxpayer"].ToString();
				Info.Name = r["dname"].ToString();
				Info.Idnum = r["didnum"].ToString();
				Info.CardNum = r["daccount"].ToString();
				Info.Income = Dec(r["income"]);
				Info.Tax = Dec(r["tax"]);
				Info.realIncome1 = Dec(r["realincome"]);
				Collection.Add(Info);
			}
			return Collection;
		}

		/// <summary>
		/// The items of the structure's payout on putDate, one SalItemData ("Sal"+code) per item.
		/// </summary>
		public MonthSubentryCollection LoadMonthSubentry(string Company, SalStruct salStruct, string Department, DateTime putDate)
		{
			MonthSubentryCollection Collection = new MonthSubentryCollection();
			foreach (DataRow r in Query("select s.*" + SalaryFrom(Company, salStruct, "l.putdate=?") + " order by s.taxpayer",
				Company, salStruct.Code, putDate, Department, Department).Rows)
			{
				MonthSubentry Info = new MonthSubentry();
				Info.Taxpayer = r["taxpayer"].ToString();
				for (int j = 0; j < salStruct.StructItems.Length; j++)
				{
					SalItemData Item = new SalItemData();
					Item.SalItem = "Sal" + salStruct.StructItems[j].Code;
					Item.Quantity = Dec(r[Item.SalItem]);
					Info.salItems.Add(Item);
				}
				Collection.Add(Info);
			}
			return Collection;
		}

		/// <summary>
		/// Year totals per taxpayer of the structure's payouts; SalItem is the bare item code.
		/// </summary>
		public YearSubentryCollection LoadYearSubentry(string Company, SalStruct salStruct, string Department, string taxYear)
		{
			YearSubentryCollection Collection = new YearSubentryCollection();
			foreach (DataRow r in Query("select p.dcode,p.dname,p.didnum," + SalarySums(salStruct) + SalaryFrom(Company, salStruct, "l.taxyear=?") + " group by p.dcode,p.dname,p.didnum order by p.dcode",
				Company, salStruct.Code, taxYear, Department, Department).Rows)
			{
				YearSubentry Info = new YearSubentry();
				Info.taxpayerInfo.Code = r["dcode"].ToString();
				Info.taxpayerInfo.Name = r["dname"].ToString();
				Info.taxpayerInfo.IDCard = r["didnum"].ToString();
				Info.totalIncome = Dec(r["totalincome"]);
				Info.totalTax = Dec(r["totaltax"]);
				Info.realIncome = Dec(r["realincome1"]);
				for (int j = 0; j < salStruct.StructItems.Length; j++)
				{
					SalItemData Item = new SalItemData();
					Item.SalItem = salStruct.StructItems[j].Code;
					Item.Quantity = Dec(r[Item.SalItem]);
					Info.salItems.Add(Item);
				}
				Collection.Add(Info);
			}
			return Collection;
		}

		/// <summary>
		/// Per department (ddept): payers, totalincome, totaltax, one column per item code and
		/// realincome1, for the payout on putDate; a failed query throws.
		/// </summary>
		public DataTable StatDepartment(string Company, SalStruct salStruct, DateTime putDate)
		{
			return StatDepartment(Company, salStruct, "l.putdate=?", putDate);
		}

		// The same for the whole tax year.
		public DataTable StatDepartment(string Company, SalStruct salStruct, string taxYear)
		{
			return StatDepartment(Company, salStruct, "l.taxyear=?", taxYear);
		}

		private DataTable StatDepartment(string Company, SalStruct salStruct, string where, object value)
		{
			return Query("select p.ddept,count(*) as payers," + SalarySums(salStruct) + SalaryFrom(Company, salStruct, where) + " group by p.ddept order by p.ddept",
				Company, salStruct.Code, value, "", "");
		}

		/// <summary>
		/// Number of different taxpayers of the department paid under the structure in the year.
		/// </summary>
		public int CalcPayer(string Company, string Department, string structCode, string taxYear)
		{
			SalStruct salStruct = new SalStruct();
			salStruct.Code = structCode;
			return Query("select distinct s.taxpayer" + SalaryFrom(Company, salStruct, "l.taxyear=?"),
				Company, structCode, taxYear, Department, Department).Rows.Count;
		}
		#endregion
	}
}
