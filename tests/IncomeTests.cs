/*
 * Tests the lump-sum income screen (frmSalaryOther), the non-wage income screen (frmOtherTax) and
 * the declaration loader (frmLoadDeclare). Each test seeds taxpayers with People and, where the
 * screen needs it, a month of wage tax with Wages. It then invokes form handlers by name through
 * Click and checks the grid cells, the message texts that Ui.Answering collects and the tables.
 * Handler names do not match the actions. Going by the asserted messages, on frmSalaryOther
 * btnDel_Click calculates, btnImport_Click saves and btnEdit_Click deletes. On frmOtherTax,
 * btnEdit_Click imports, btnExport_Click calculates and btnSet_Click saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ElveLor;
using LanmeLio;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class IncomeTests
	{
		/// <summary>
		/// The tail of the question asked when the month's wage tax is missing. The first test
		/// prefixes it with the required month as yyyyMM.
		/// </summary>
		static readonly string Ask = "的工资所得税才可以发放其他所得，是否继续？";

		// Department 001 with 张三 (0001) and 李四 (0002, the employer bears the tax, extra deduction 3200).
		static void People()
		{
			Db.Fresh();
			Db.Dept("001", "财务部");
			string msg;
			for (int i = 1; i <= 2; i++)
			{
				TaxpayerInfo p = new TaxpayerInfo();
				p.CompanyID = Common.companyInfo.ID; p.Code = "000" + i; p.Name = i == 1 ? "张三" : "李四";
				p.IDCard = i == 1 ? "110101198001020011" : "110101198001020038"; p.Department = "001";
				p.Birthday = new DateTime(1980, 1, 2); p.Sexy = "男"; p.IsDo = i == 2; p.Derate = i == 2 ? 3200 : 0;
				// msg carries the add's failure reason into the assertion message.
				Assert.True(new ClsTaxpayer(Common.ConnString).Add(p, out msg), msg);
			}
		}

		// The month's wages: paid out on put, taxed with the given wage income and deduction per person.
		static void Wages(DateTime month, DateTime put, decimal income1, decimal income2, decimal derate)
		{
			// Quoted year and two-digit month for the SQL values; March 2008 gives '2008','03'.
			string ym = "'" + month.ToString("yyyy") + "','" + month.ToString("MM") + "'";
			// The put list id is P plus yyyyMM, for example P200803, and the put date is written
			// as yyyy-MM-dd.
			Db.Scalar("insert into salary_put_list values ('P" + month.ToString("yyyyMM") + "','01','01'," + ym + ",'" + put.ToString("yyyy-MM-dd") + "')");
			Db.Scalar("insert into salary_tax_list (company,taxpayer,taxyear,taxmonth,totalincome,derate,realderate) values ('01','0001'," + ym + "," + income1 + "," + derate + ",0)");
			// Taxpayer 0002 is stored with 2800 more deduction than 0001; with derate 2000 that is
			// 4800.
			Db.Scalar("insert into salary_tax_list (company,taxpayer,taxyear,taxmonth,totalincome,derate,realderate) values ('01','0002'," + ym + "," + income2 + "," + (derate + 2800) + ",0)");
		}

		static void Pick(frmSelectPayer d, params string[] codes)
		{
			// Only the listed codes end up checked; every other payer is unchecked before OK.
			foreach (ListViewItem i in Ui.Get<ListView>(d, "lvPayer").Items) i.Checked = Array.IndexOf(codes, i.Text) >= 0;
			Ui.Get<Button>(d, "btnOK").PerformClick();
		}

		// The mapping dialog as a user fills it: the sheet columns fields go, in order, to the checked targets; rows match on key.
		static void Map(frmImportData d, string xls, string key, bool[] targets, params string[] fields)
		{
			// The sheet is read into the dialog's dt first, so the import handler works on it.
			d.dt = new STExport.ClsExport(Common.companyInfo, "", "", "").ImportData(xls, "Sheet1");
			ListView items = Ui.Get<ListView>(d, "LvItems");
			// Targets are checked in list order from the first item; items beyond the array keep
			// their state.
			for (int i = 0; i < targets.Length; i++) items.Items[i].Checked = targets[i];
			foreach (string f in fields) Ui.Get<ListView>(d, "LvSel").Items.Add(f);
			ComboBox cb = Ui.Get<ComboBox>(d, "cbCompare");
			cb.Items.Clear();
			// The combo is emptied so the key becomes its only item, and that item is selected.
			cb.SelectedIndex = cb.Items.Add(key);
			Ui.Call(d, "btnImport_Click", null, EventArgs.Empty);
		}

		static frmSalaryOther Open(int taxType, DialogResult answer, out List<string> texts)
		{
			frmSalaryOther.Instance = null;
			frmSalaryOther f = frmSalaryOther.Instance;
			// taxType is set before Show, so the screen loads as that income kind. answer replies
			// to any question Show raises, and those texts come back in texts.
			f.taxType = taxType;
			texts = Ui.Answering(answer, () => f.Show());
			return f;
		}

		static List<string> Click(Form f, string handler, DialogResult answer = DialogResult.Yes, Action<Form> onDialog = null)
		{
			// Handlers are called with a null sender and EventArgs.Empty. onDialog, when given,
			// fills the modal dialog the handler opens.
			return Ui.Answering(answer, () => Ui.Call(f, handler, null, EventArgs.Empty), onDialog);
		}

		/// <summary>
		/// Cells may hold double or decimal, so values are converted before being compared as
		/// decimals.
		/// </summary>
		static decimal Dec(object o) { return Convert.ToDecimal(o); }

		[Fact]
		public void BonusNeedsWageTaxFirst_ThenCalculatedSavedReloadedDeleted()
		{
			People();
			List<string> texts;
			DateTime now = Common.GetDefaultMonth();
			// No wages exist yet, so the screen asks; answering No leaves the form disposed.
			frmSalaryOther f = Open(1, DialogResult.No, out texts);
			Assert.Equal(new[] { "必须先计算" + now.ToString("yyyyMM") + Ask }, texts);
			Assert.True(f.IsDisposed);

			Wages(now, now, 1500, 5000, 2000);
			f = Open(1, DialogResult.No, out texts);
			// With the month's wage tax in place, opening asks nothing.
			Assert.Empty(texts);
			Ui.Get<DevExpress.XtraEditors.ComboBoxEdit>(f, "cbDept").SelectedIndex = 1;
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			// A bonus row defaults to 12 in clYear, the divisor used in the bracket lookup.
			Assert.Equal(new object[] { "0001[张三]", "0002[李四]", 12 }, new[] { g.Rows[1][0], g.Rows[2][0], g.Rows[1]["clYear"] });
			g.Rows[1]["clIncome"] = 24000m; g.Rows[2]["clIncome"] = 24000m;
			Click(f, "btnDel_Click");
			// 张三: 24000 - (2000 - 1500) = 23500, 23500/12 in the 10% bracket: 2350 - 25.
			// 李四 (tax borne): (24000 - 125)/0.85 = 28088.24, 15% bracket: 4213.24 - 125.
			Assert.Equal(new[] { 500m, 23500m, 2325m, 0m, 28088.24m, 4088.24m }, new[] { Dec(g.Rows[1]["clDerate"]), Dec(g.Rows[1]["clTaxIncome"]), Dec(g.Rows[1]["clPayTax"]),
				Dec(g.Rows[2]["clDerate"]), Dec(g.Rows[2]["clTaxIncome"]), Dec(g.Rows[2]["clPayTax"]) });
			Assert.Equal(new[] { "全年一次性奖金发放（包括年终奖、年薪、绩效工资等）数据成功！" }, Click(f, "btnImport_Click"));
			f.Close();

			f = Open(1, DialogResult.No, out texts);
			Ui.Get<DevExpress.XtraEditors.ComboBoxEdit>(f, "cbDept").SelectedIndex = 0;
			g = Ui.Get<C1FlexGrid>(f, "clSalary");
			Assert.Equal(new[] { 2325m, 4088.24m }, new[] { Dec(g.Rows[1]["clPayTax"]), Dec(g.Rows[2]["clPayTax"]) });
			// The saved tax is 2325 + 4088.24 = 6413.24.
			Assert.Equal(6413.24m, Dec(Db.Scalar("select sum(paytax) from other_salary_put_list where taxtype=1")));
			Assert.Equal(new[] { "删除的数据将无法恢复！您确定要删除以下人员的年终奖数据吗？", "以下人员的年终奖数据已被删除！" }, Click(f, "btnEdit_Click"));
			Assert.Equal(0L, Db.Scalar("select count(*) from other_salary_put_list"));
			f.Close();
		}

		[Fact]
		public void EachLumpSumKindFromTheMenuAsksOnce_NotAgainOnClose()
		{
			People();
			frmMain main = new frmMain();
			main.Show();
			// The first three items of the third top-level menu each open the lump-sum screen.
			// Without wages, each asks once.
			Menu.MenuItemCollection kinds = Ui.Get<MainMenu>(main, "mainMenu").MenuItems[2].MenuItems;
			for (int t = 0; t < 3; t++)
			{
				Assert.Single(Ui.Answering(DialogResult.Yes, () => kinds[t].PerformClick()));
				frmSalaryOther f = frmSalaryOther.Instance;
				Assert.Same(main, f.MdiParent);
				// Closing after a Yes answer raises no further question.
				Assert.Empty(Ui.Answering(DialogResult.No, () => f.Close()));
				Assert.True(f.IsDisposed);
				// Answering No on reopening leaves no MDI child behind.
				Assert.Single(Ui.Answering(DialogResult.No, () => kinds[t].PerformClick()));
				Assert.Empty(main.MdiChildren);
			}
		}

		[Fact]
		public void SeveranceForAnAddedPayee()
		{
			People();
			Wages(Common.GetDefaultMonth(), Common.GetDefaultMonth(), 5000, 5000, 2000);
			List<string> texts;
			frmSalaryOther f = Open(3, DialogResult.No, out texts);
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			// The added payee's row comes from the selection dialog with only 0001 checked.
			Click(f, "btnAdd_Click", DialogResult.Yes, d => Pick((frmSelectPayer)d, "0001"));
			Assert.Equal("0001[张三]", g.Rows[1][0]);
			g.Rows[1]["clIncome"] = 100000m; g.Rows[1]["clYear"] = 5;
			Click(f, "btnDel_Click");
			// (100000 - 75000)/5 = 5000 a year, 15% bracket: (750 - 125) × 5.
			Assert.Equal(new[] { 25000m, 3125m }, new[] { Dec(g.Rows[1]["clTaxIncome"]), Dec(g.Rows[1]["clPayTax"]) });
			Assert.Equal(new[] { "发放解聘一次性补偿金数据成功！" }, Click(f, "btnImport_Click"));
			f.Close();

			f = Open(3, DialogResult.No, out texts);
			g = Ui.Get<C1FlexGrid>(f, "clSalary");
			// Reloading shows the saved spread of 5 years and the saved tax.
			Assert.Equal(new object[] { "0001[张三]", 5, 3125m }, new[] { g.Rows[1][0], g.Rows[1]["clYear"], g.Rows[1]["clPayTax"] });
			// A single-row deletion asks with its own wording and needs no second message.
			Assert.Equal(new[] { "删除的数据将无法恢复！您确定要删除该行数据吗？" }, Click(f, "btnEdit_Click"));
			Assert.Null(g.Rows[1].UserData);
			Assert.Equal(0L, Db.Scalar("select count(*) from other_salary_put_list"));
			f.Close();
		}

		[Fact]
		public void BonusesImportedByEmployeeNumber_ThenARangeFilled()
		{
			People();
			Wages(Common.GetDefaultMonth(), Common.GetDefaultMonth(), 5000, 5000, 2000);
			// 0002 comes before 0001 in the sheet, so the rows must match on 工号 and not on order.
			string xls = Ui.Xls(new object[] { "工号", "奖金" }, new object[] { "0002", 6000.005 }, new object[] { "0001", 12000 });
			List<string> texts;
			frmSalaryOther f = Open(1, DialogResult.No, out texts);
			Ui.Get<DevExpress.XtraEditors.ComboBoxEdit>(f, "cbDept").SelectedIndex = 0;
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			Assert.Equal(new[] { "数据导入完毕！" }, Click(f, "btnExport_Click", DialogResult.Yes, d => Map((frmImportData)d, xls, "工号", new[] { true, false }, "奖金")));
			// The imported 6000.005 shows as 6000.01, at two decimals.
			Assert.Equal(new[] { 12000m, 6000.01m }, new[] { Dec(g.Rows[1]["clIncome"]), Dec(g.Rows[2]["clIncome"]) });
			// Imported values mark the grid as changed, so saving is refused until btnDel_Click
			// recalculates.
			Assert.Equal(new[] { "数据已被修改，请先进行运算再保存！" }, Click(f, "btnImport_Click"));
			Click(f, "btnDel_Click");

			// A range filled after the calculation needs another one before saving.
			g.CurrentCell = ((DataGridView)g).Rows[0].Cells[3];
			Click(f, "btnSet_Click", DialogResult.Yes, d =>
			{
				Ui.Get<TextBox>(d, "txtData").Text = "6";
				Ui.Get<Button>(d, "btnOK").PerformClick();
			});
			// The fill dialog's value 6 lands in clYear of both rows.
			Assert.Equal(new object[] { 6, 6 }, new[] { g.Rows[1]["clYear"], g.Rows[2]["clYear"] });
			Assert.Equal(new[] { "数据已被修改，请先进行运算再保存！" }, Click(f, "btnImport_Click"));
			// Closing asks about the unsaved change; Yes lets the form close.
			Ui.Answering(DialogResult.Yes, f.Close);
		}

		[Fact]
		public void NonWageIncomeAddedImportedCalculatedSavedReloadedRemoved()
		{
			People();
			string xls = Ui.Xls(new object[] { "工号", "项目", "日期", "收入", "捐赠" },
				new object[] { "0001", "100207", "2008-03-05", 800, "" }, new object[] { "9999", "100207", "2008-03-05", 900, "" });
			frmOtherTax.Instance = null;
			frmOtherTax f = frmOtherTax.Instance;
			f.Show();
			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 3, 1);
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			Assert.Equal(new[] { "数据导入完毕，共导入了1条数据！" }, Click(f, "btnEdit_Click", DialogResult.Yes, d => Map((frmImportData)d, xls, "工号", new[] { true, true, true, true }, "项目", "日期", "收入", "捐赠")));
			Assert.Equal(new object[] { "张三", "[100207]劳务报酬所得", new DateTime(2008, 3, 5) }, new[] { g.Rows[1][0], g.Rows[1][1], g.Rows[1][2] });
			// Imported rows need a calculation before they can be saved.
			Assert.Equal(new[] { "数据已被修改，请先进行运算再保存！" }, Click(f, "btnSet_Click"));
			Click(f, "btnAdd_Click", DialogResult.Yes, d => Pick((frmSelectPayer)d, "0002"));
			g.Rows[2]["clItem"] = "[100207]劳务报酬所得"; g.Rows[2]["clIncome"] = 800m;
			Assert.Equal(new[] { "个人收入所得税运算完毕，请保存运算结果！" }, Click(f, "btnExport_Click"));
			// 800 under 100207: 3% = 24.00.
			Assert.Equal(24m, Dec(g.Rows[1]["clPayTax"]));
			Assert.Equal(new[] { "个人非工薪性质收入数据发放成功！" }, Click(f, "btnSet_Click"));

			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 4, 1);
			// April has no saved rows; realCount is 1 there.
			Assert.Equal(1, Ui.Get<int>(f, "realCount"));
			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 3, 1);
			// Reloading March shows the two saved rows and 李四 undeclared, with realCount 3.
			Assert.Equal(new object[] { "李四", 3, 0 }, new[] { g.Rows[2][0], Ui.Get<int>(f, "realCount"), g.Rows[2]["clDeclared"] });
			// 张三 and a filler row selected: only 张三 goes, and closing warns of the unsaved deletion.
			((DataGridView)g).Rows[0].Selected = ((DataGridView)g).Rows[2].Selected = true;
			Assert.Equal(new[] { "您确定要删除该行数据吗？" }, Click(f, "btnDel_Click"));
			Assert.Equal(new object[] { "李四", 2 }, new object[] { g.Rows[1][0], Ui.Get<int>(f, "realCount") });
			// Answering No keeps the form open and nothing is deleted in the table yet.
			Assert.Equal(new[] { "数据已被修改，您是否要放弃修改的内容？" }, Ui.Answering(DialogResult.No, f.Close));
			Assert.Equal(2L, Db.Scalar("select count(*) from other_tax_put_list"));
			Click(f, "btnSet_Click");
			// After saving, only 李四's row is left.
			Assert.Equal("0002", Db.Scalar("select group_concat(taxpayer) from other_tax_put_list"));

			// A second import counts only its own rows; a month change then asks first, and No keeps the month.
			Assert.Equal(new[] { "数据导入完毕，共导入了1条数据！" }, Click(f, "btnEdit_Click", DialogResult.Yes, d => Map((frmImportData)d, xls, "工号", new[] { true, true, true, true }, "项目", "日期", "收入", "捐赠")));
			Assert.Equal(new[] { "数据已被修改，您是否要放弃修改的内容？" }, Ui.Answering(DialogResult.No, () => Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 4, 1)));
			// The month stays March. realCount was 2 after the deletion, and the one imported row
			// makes 3.
			Assert.Equal(new object[] { new DateTime(2008, 3, 1), 3 }, new object[] { Ui.Get<DateTimePicker>(f, "dtSalary").Value, Ui.Get<int>(f, "realCount") });
			// An import that fails on an unknown item still lets the month change reload the grid.
			string bad = Ui.Xls(new object[] { "工号", "项目", "日期", "收入", "捐赠" }, new object[] { "0001", "999999", "2008-03-05", 800, "" });
			Assert.Equal(new[] { "导入数据出错！" }, Click(f, "btnEdit_Click", DialogResult.Yes, d => Map((frmImportData)d, bad, "工号", new[] { true, true, true, true }, "项目", "日期", "收入", "捐赠")));
			// Yes to the discard question lets the month change reload the grid, whatever the
			// failed import left behind.
			Ui.Answering(DialogResult.Yes, () => Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 4, 1));
			Assert.Equal(1, Ui.Get<int>(f, "realCount"));
			f.Close();
		}

		[Fact]
		public void DeclarationsOfTheCompanyReplaceTheLog()
		{
			People();
			// An existing log row (2007-12, total 99) that a successful load must replace.
			Db.Scalar("insert into WebSend_List (did,company,taxyear,taxmonth,success,totaltax,type) values (7,'0000000001','2007','12',1,99,0)");
			object[] head = { "taxpayerid", "dyear", "dmonth", "declaredate", "fcontaxitem", "dpayercount", "dfincom", "fderate", "daccounttax", "dtaxrate", "fdeduct", "dtax", "fpaied", "dfreetax", "fpaytax" };
			// Three rows belong to 0000000001 and one to 0000000002. Only the first three show up
			// later, in the grid and in WebDeclare_Detail.
			string xls = Ui.Xls(head,
				new object[] { "0000000001", "2008", "4", "2008-05-10", "100203", 2, 9000, 4000, 5000, 15, 125, 625, 0, 0, 625 },
				new object[] { "0000000001", "2008", "3", "2008-04-10", "100207", 1, 800, 0, 800, 3, 0, 24, 0, 0, 24 },
				new object[] { "0000000002", "2008", "3", "2008-04-10", "100207", 1, 900, 0, 900, 3, 0, 27, 0, 0, 27 },
				new object[] { "0000000001", "2008", "3", "2008-04-10", "100203", 2, 9000, 4000, 5000, 15, 125, 625, 0, 0, 625 });
			frmLoadDeclare f = new frmLoadDeclare();
			f.Show();
			// A declare date that cannot be read in the second month leaves the old log as it was.
			Ui.Get<TextBox>(f, "txtPath").Text = Ui.Xls(head,
				new object[] { "0000000001", "2008", "3", "2008-04-10", "100207", 1, 800, 0, 800, 3, 0, 24, 0, 0, 24 },
				new object[] { "0000000001", "2008", "4", "不是日期", "100207", 1, 800, 0, 800, 3, 0, 24, 0, 0, 24 });
			// button4_Click reads the file named in txtPath, and button1_Click saves it.
			Click(f, "button4_Click");
			Assert.Contains("数据保存失败！", Click(f, "button1_Click", DialogResult.OK));
			Assert.Equal("2007-12:99", Db.Scalar("select group_concat(taxyear||'-'||taxmonth||':'||totaltax) from WebSend_List"));
			Ui.Get<TextBox>(f, "txtPath").Text = xls;
			Assert.Empty(Click(f, "button4_Click"));
			// The grid rows are ordered by month and then item code: 100203 and 100207 in March,
			// then April.
			Assert.Equal(new object[] { "工资薪金所得", "2008-3", "劳务报酬所得", "2008-4" }, new[] { f.clCollection.Rows[1]["clItemName"], f.clCollection.Rows[1]["clMonth"], f.clCollection.Rows[2]["clItemName"], f.clCollection.Rows[3]["clMonth"] });
			// The save warns that it clears the old log. Answering OK lets it go ahead, and the
			// form then closes.
			Assert.Equal(new[] { "执行保存操作将会清空原有的申报记录！！！\n您确定要导入纳税申报数据吗？", "数据保存成功！" }, Click(f, "button1_Click", DialogResult.OK));
			Assert.True(f.IsDisposed);
			// March sums 24 + 625 = 649, and April 625; the 2007-12 row is gone.
			Assert.Equal("2008-03:649,2008-04:625", Db.Scalar("select group_concat(taxyear||'-'||taxmonth||':'||totaltax) from (select * from WebSend_List order by taxmonth)"));
			Assert.Equal(3L, Db.Scalar("select count(*) from WebDeclare_Detail"));
		}

		[Fact]
		public void EarlyRetirementSpread_DeductionSwitchAt2008_03_EmployerBorneGrossUp()
		{
			People();
			List<string> texts;
			// There are no wages for the default month, so the screen asks; Yes keeps it open.
			frmSalaryOther f = Open(2, DialogResult.Yes, out texts);
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			foreach (int month in new[] { 2, 3 })
			{
				DateTime m = new DateTime(2008, month, 1);
				// February's put date is February 1 plus 28 days, which is February 29, 2008.
				// March pays on the 1st.
				Wages(m, m.AddDays(month == 2 ? 28 : 0), 1000, 3000, month == 2 ? 1600 : 2000);
				// February's calculation is not saved, so moving on to March asks first.
				Assert.Equal(month == 2 ? 0 : 1, Ui.Answering(DialogResult.Yes, () => Ui.Get<DateTimePicker>(f, "dtSalary").Value = m).Count);
				Click(f, "btnAdd_Click", DialogResult.Yes, d => Pick((frmSelectPayer)d, "0001", "0002"));
				g.Rows[1]["clIncome"] = g.Rows[2]["clIncome"] = 30000m;
				g.Rows[1]["clYear"] = 7;
				// A spread of 7 months is rejected; it must be from 1 to 6.
				Assert.Equal(new[] { "分摊月份必须大于0小等于6" }, Click(f, "btnDel_Click"));
				g.Rows[1]["clYear"] = g.Rows[2]["clYear"] = 6;
				// Trace for 张三: in February, 5000 - 600 = 4400, at 15% less 125 gives 535, times 6
				// gives 3210. In March, 4000 gives 475, times 6 gives 2850.
				Click(f, "btnDel_Click");
				// Deduction left by the wages: February 1600 - 1000, March 2000 - 1000; 李四's own 3200 counts
				// as 2800 from March: 1600 - 3000 + 3200 = 2000 - 3000 + 2800 = 1800.
				Assert.Equal(new[] { month == 2 ? 600m : 1000m, 1800m }, new[] { Dec(g.Rows[1]["clDerate"]), Dec(g.Rows[2]["clDerate"]) });
				// 张三: 30000/6 less the deduction, 15% bracket, times 6.
				Assert.Equal(month == 2 ? 3210m : 2850m, Dec(g.Rows[1]["clPayTax"]));
			}
			// 李四: 5000 - 1800 = 3200 grossed up to (3200 - 125)/0.85 = 3617.65 a month.
			Assert.Equal(new[] { 21705.88m, 2505.88m }, new[] { Dec(g.Rows[2]["clTaxIncome"]), Dec(g.Rows[2]["clPayTax"]) });
			Ui.Answering(DialogResult.Yes, f.Close);
		}

		[Fact]
		public void Business100205_AnnualisedLessTaxPaidEarlierInTheYear()
		{
			People();
			frmOtherTax.Instance = null;
			frmOtherTax f = frmOtherTax.Instance;
			f.Show();
			C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clSalary");
			foreach (int month in new[] { 1, 3 })
			{
				Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, month, 1);
				Click(f, "btnAdd_Click", DialogResult.Yes, d => Pick((frmSelectPayer)d, "0002"));
				// January's income is 10000 and March's is 30000, each calculated and saved before
				// the next month.
				g.Rows[1]["clItem"] = "[100205]个体工商户的生产、经营所得"; g.Rows[1]["clIncome"] = month * 10000m;
				Click(f, "btnExport_Click");
				Click(f, "btnSet_Click");
			}
			// January: 120000 a year at 35% less 6750, one month = 2937.50; March: three months = 8812.50 less 2937.50.
			Assert.Equal(new[] { 8812.5m, 2937.5m, 5875m }, new[] { Dec(g.Rows[1]["clTax"]), Dec(g.Rows[1]["clPaied"]), Dec(g.Rows[1]["clPayTax"]) });
			// Changing the tax paid and raising the after-edit handler for row 1 recomputes the
			// tax due: 8812.5 - 1000 = 7812.5.
			g.Rows[1]["clPaied"] = 1000m;
			Ui.Call(f, "clSalary_AfterEdit", g, new RowColEventArgs(1, 13));
			Assert.Equal(7812.5m, Dec(g.Rows[1]["clPayTax"]));
			Ui.Answering(DialogResult.Yes, f.Close);
		}

		[Fact]
		public void AFailedRowRollsTheWholeSaveBack()
		{
			People();
			Wages(Common.GetDefaultMonth(), Common.GetDefaultMonth(), 5000, 5000, 2000);
			// 张三 already has a saved March row of 800 under 100207, which the second half edits.
			Db.Scalar("insert into other_tax_put_list values ('01','0001','2008','03','100207','2008-03-05',800,0,0,0,0,0,800,3,0,24,0,24,0,0)");
			// SQLite triggers abort any insert for taxpayer 0002 in both tables, so the second row
			// of each save fails.
			Db.Scalar("create trigger no0002 before insert on other_salary_put_list when new.taxpayer='0002' begin select raise(abort,'x'); end");
			Db.Scalar("create trigger no0002b before insert on other_tax_put_list when new.taxpayer='0002' begin select raise(abort,'x'); end");
			List<string> texts;
			frmSalaryOther s = Open(1, DialogResult.No, out texts);
			Ui.Get<DevExpress.XtraEditors.ComboBoxEdit>(s, "cbDept").SelectedIndex = 0;
			C1FlexGrid g = Ui.Get<C1FlexGrid>(s, "clSalary");
			g.Rows[1]["clIncome"] = g.Rows[2]["clIncome"] = 24000m;
			Click(s, "btnDel_Click");
			Assert.Equal(new[] { "全年一次性奖金发放（包括年终奖、年薪、绩效工资等）数据失败，请重试！" }, Click(s, "btnImport_Click"));
			// 张三's row, inserted before the failure, is rolled back as well.
			Assert.Equal(0L, Db.Scalar("select count(*) from other_salary_put_list"));
			Ui.Answering(DialogResult.Yes, s.Close);

			frmOtherTax.Instance = null;
			frmOtherTax f = frmOtherTax.Instance;
			f.Show();
			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2008, 3, 1);
			g = Ui.Get<C1FlexGrid>(f, "clSalary");
			Click(f, "btnAdd_Click", DialogResult.Yes, d => Pick((frmSelectPayer)d, "0002"));
			// Row 1 is 张三's saved 800 row, edited to 900. Row 2 is the added 0002 row.
			g.Rows[1]["clIncome"] = 900m;
			g.Rows[2]["clItem"] = "[100207]劳务报酬所得"; g.Rows[2]["clIncome"] = 500m;
			Click(f, "btnExport_Click");
			Assert.Equal(new[] { "个人非工薪性质收入数据发放失败，请重试！" }, Click(f, "btnSet_Click"));
			// The table still holds 800 for 0001, so the edit to 900 is undone along with the
			// failed insert.
			Assert.Equal("0001:800", Db.Scalar("select group_concat(taxpayer||':'||income) from other_tax_put_list"));
			Ui.Answering(DialogResult.Yes, f.Close);
		}
	}
}
