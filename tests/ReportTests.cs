/*
 * Drives the report and collection windows of the main window against one seeded company and
 * checks the cells they draw. Seed writes departments, taxpayers, a three-item salary structure,
 * two payouts and March tax rows, partly through the library classes and partly by raw SQL, and
 * every test calls it first so each expected figure below traces back to it. Report and Collection
 * open a window the way a user would, through the chooser or the collection entry, and keep the
 * chooser form and the returned texts in static fields that Offered and the assertions read
 * afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCELLLib;
using ElveLor;
using LanmeLio;
using Mono.Data.Sqlite;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace PersonalTaxNet.Tests
{
	/// <summary>
	/// Chooser and Said are static and overwritten by every Report call, so they always describe
	/// the most recent report opened.
	/// </summary>
	public class ReportTests
	{
		// The screens open their templates from Application.StartupPath, which under the test runner is
		// the runner's folder: the templates built beside the program are put there too.
		static ReportTests()
		{
			// The copy overwrites any template already in the runner's folder, so each run uses
			// the templates built with the current assembly.
			foreach (string t in Directory.GetFiles(Path.GetDirectoryName(typeof(Common).Assembly.Location), "*.cll"))
				File.Copy(t, Path.Combine(Application.StartupPath, Path.GetFileName(t)), true);
		}

		/// <summary>
		/// Runs one statement on its own connection; each value becomes an unnamed parameter, bound
		/// to the ? placeholders strictly in the order given.
		/// </summary>
		static void Exec(string sql, params object[] values)
		{
			using (SqliteConnection c = new SqliteConnection(Common.ConnString))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, c))
				{
					foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v });
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>Two departments, three taxpayers, structure 00 (基本工资, 岗位津贴, 奖金) with payouts
		/// P03 (2024-03, all three) and P04 (2024-04, 0001 only), March wage tax, one-off income of each
		/// kind and one non-wage income in March.</summary>
		internal static void Seed()
		{
			Db.Fresh();
			// co is the company ID every inserted row carries; msg receives the failure text that
			// each Assert.True shows if an Add fails.
			string co = Common.companyInfo.ID, msg;
			foreach (string[] d in new[] { new[] { "001", "财务部" }, new[] { "002", "销售部" } })
				Db.Dept(d[0], d[1]);
			string[][] people = { new[] { "0001", "张三", "110101198001020011", "001" }, new[] { "0002", "李四", "110101198102030022", "002" }, new[] { "0003", "王五", "110101198203040033", "001" } };
			foreach (string[] p in people)
				Assert.True(new ClsTaxpayer(Common.ConnString).Add(new TaxpayerInfo { CompanyID = co, Code = p[0], Name = p[1], IDCard = p[2], Department = p[3], Account = "6222" + p[0] }, out msg), msg);
			SalStruct s = new SalStruct { Company = co, Code = "00", Name = "月工资", TaxItem = "100203", CreateDate = DateTime.Today };
			string[] items = { "基本工资", "岗位津贴", "奖金" };
			for (int i = 0; i < 3; i++) s.StructItems.Add(new StructItem { Code = "N0" + (i + 1), Name = items[i], Modulus = 1, Order = i + 1 });
			Assert.True(new ClsSalaryStruct(Common.ConnString).Add(s, out msg), msg);
			// Payout rows go in by raw SQL in column order: P03 for March 2024 and P04 for April
			// 2024, each with its payout date.
			Exec("insert into salary_put_list values ('P03',?,'00','2024','03',?)", co, new DateTime(2024, 3, 5));
			Exec("insert into salary_put_list values ('P04',?,'00','2024','04',?)", co, new DateTime(2024, 4, 5));
			// Each row holds the three item amounts in structure order, then the tax, for 0001,
			// 0002 and 0003 in turn.
			decimal[][] pay = { new decimal[] { 3000, 500, 1000, 225 }, new decimal[] { 2500, 300, 0, 55 }, new decimal[] { 4000, 800, 1200, 425 } };
			for (int i = 0; i < 3; i++)
			{
				// Income is the item sum and net pay is income less tax: 0001 gets 3000 + 500 +
				// 1000 = 4500, tax 225, net 4275, as the detail report shows.
				decimal income = pay[i][0] + pay[i][1] + pay[i][2];
				Exec("insert into salary0100 values (?,'P03',?,?,?,?,?,?)", people[i][0], income, pay[i][3], income - pay[i][3], pay[i][0], pay[i][1], pay[i][2]);
				// The tax row repeats the income, a fixed 2000, income − 2000 (2500 for 0001) and
				// the same tax twice.
				Exec("insert into salary_tax_list values (?,?,'2024','03',?,2000,?,10,25,?,0,0,?,0)", co, people[i][0], income, income - 2000, pay[i][3], pay[i][3]);
			}
			// April payout for 0001 only: income 3600, tax 50, net 3550, items 3000, 600, 0; the
			// payment list and the yearly totals pick it up.
			Exec("insert into salary0100 values ('0001','P04',3600,50,3550,3000,600,0)");
			STSalary.ClsSalary cs = new STSalary.ClsSalary(Common.ConnString);
			for (int t = 1; t <= 3; t++)
				Assert.True(cs.SaveSalaryOther(new OtherSalaryInfo { Company = co, Taxpayer = people[t - 1][0], taxYear = "2024", taxMonth = "03", Income = 10000 * t, Month = t == 1 ? 0 : 6, payTax = 500 * t }, t));
			// The one non-wage income belongs to 0002: 5000 received, fee 1000 plus cost 100, tax
			// 780.
			Assert.True(cs.SavePersonalOther(co, "2024", "03", new TaxOther { Taxpayer = new TaxpayerInfo { Code = "0002" }, taxItem = "100207", putDate = new DateTime(2024, 3, 20), inCome = 5000, Fee = 1000, Cost = 100, payTax = 780 }));
		}

		[Fact]
		public void ListsAndMonthlySummaryFromTheMainWindow()
		{
			Seed();
			// Cleared so Collection reads the window opened in this test rather than one kept from
			// an earlier test.
			frmCollection.Instance = null;
			frmMain main = new frmMain();
			main.Show();
			frmCollection f = Collection(main, 1, 3);
			AxCell cell = Ui.Get<AxCell>(f, "Cell");
			Ui.Get<Button>(f, "btnAdd").PerformClick();
			// Collection type 1 shows the kind-2 record: 20000 income, 6 months, 1000 tax and
			// 20000 − 1000 = 19000; the total row sits two rows above the last.
			Assert.Equal(new[] { "1", "李四", "110101198102030022", "20000", "6", "1000", "19000" }, Line(cell, 3));
			Assert.Equal(new[] { "合计", "", "", "20000", "", "1000", "19000" }, Line(cell, cell.Rows - 2));

			// the open window takes the new type, and reports 0 and 3 have no month column
			f = Collection(main, 3, 3);
			Assert.Equal("非工薪性质收入发放表", f.Text);
			Ui.Get<Button>(f, "btnAdd").PerformClick();
			// Deductions of 1100 are fee 1000 plus cost 100, and 5000 − 1100 − 780 = 3120 remains;
			// row 4 repeats the amounts as totals.
			Assert.Equal(new[] { "1", "李四", "110101198102030022", "劳务报酬所得", "2024-03-20", "5000", "1100", "780", "3120" }, Line(cell, 3));
			Assert.Equal(new[] { "5000", "1100", "780", "3120" }, Line(cell, 4).Skip(5));
			Collection(main, 0, 3);
			Ui.Get<Button>(f, "btnAdd").PerformClick();
			// Type 0 shows the kind-1 record, 10000 − 500 = 9500; cell is the same control, so the
			// same window redrew.
			Assert.Equal(new[] { "10000", "500", "9500" }, Line(cell, 4).Skip(3));

			f = Collection(main, 4, 3);
			Ui.Get<Button>(f, "btnAdd").PerformClick();
			// March wage tax: 3 people, income 4500 + 2800 + 6000 = 13300.
			Assert.Equal(new[] { "工资薪金", "3", "13300" }, Line(cell, 5).Take(3));
			Assert.Equal(new[] { "全年一次性奖金", "内退一次性补偿金", "解聘一次性补偿金", "劳务报酬所得", "" }, new[] { 6, 7, 8, 9, 10 }.Select(r => Text(cell, 0, r)));
			// Grand total: 7 records (3 wage, 3 one-off, 1 non-wage) and 13300 + 60000 + 5000 =
			// 78300.
			Assert.Equal(new[] { "7", "78300" }, Line(cell, 16).Skip(1).Take(2));
			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2024, 5, 1);
			// May has no tax data, so the expected message appears and row 5 is left empty rather
			// than keeping March's figures.
			Assert.Equal(new[] { "没有本月度的个人收入纳税数据！" }, Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(f, "btnAdd").PerformClick()));
			Assert.Equal("", Text(cell, 0, 5));
		}

		[Fact]
		public void ReportsDrawnFromWhatTheChooserOffers()
		{
			Seed();
			frmMain main = new frmMain();
			main.Show();
			// the detail of payout P03 for 财务部: item columns inserted, net pay at Cols-2, totals from income on
			AxCell cell = Ui.Get<AxCell>(Report(main, 1, 1, 1), "Cell");
			Assert.Equal(new[] { "cbPut", "cbDept" }, Offered());
			Assert.Equal(new[] { "序号", "姓名", "身份证号码", "收入额", "扣税额", "基本工资", "岗位津贴", "奖金", "实发金额", "签名" }, Line(cell, 4));
			Assert.Equal(new[] { "1", "张三", "110101198001020011", "4500", "225", "3000", "500", "1000", "4275", "" }, Line(cell, 5));
			// Totals for 财务部 add 0001 and 0003: 4500 + 6000 = 10500 income, 225 + 425 = 650 tax,
			// 4275 + 5575 = 9850 net.
			Assert.Equal(new[] { "合计", "", "", "10500", "650", "7000", "1300", "2200", "9850", "" }, Line(cell, 7));
			Assert.Equal(new[] { "财务部", "2024年03月月工资", "2024年03月05日", "制表：" }, new[] { Text(cell, 1, 2), Text(cell, 1, 3), Text(cell, 5, 3), Text(cell, 8, 8) });

			cell = Ui.Get<AxCell>(Report(main, 4, 1), "Cell");
			// Payslips for payout choice 1: nine rows, row 7 holding 0003's March slip with net
			// 6000 − 425 = 5575, and row 6 column 7 its heading.
			Assert.Equal(9, cell.Rows);
			Assert.Equal(new[] { "2024-03", "0003", "王五", "4000", "800", "1200", "425", "5575" }, Line(cell, 7));
			Assert.Equal("实发金额", Text(cell, 7, 6));

			cell = Ui.Get<AxCell>(Report(main, 3), "Cell");
			// Left at its first entry, the payout box of two payouts gives April's P04, whose only
			// row is 0001's net 3550 and whose date heads the list.
			Assert.Equal(2, Ui.Get<ComboBox>(Chooser, "cbPut").Items.Count);
			Assert.Equal(new[] { "1", "张三", "110101198001020011", "62220001", "3550" }, Line(cell, 3));
			Assert.Equal("发放日期：2024年04月05日", Text(cell, 0, 1));

			cell = Ui.Get<AxCell>(Report(main, 9), "Cell");
			Assert.Equal(new[] { "cbStruct", "cbYear" }, Offered());
			// Yearly totals over both payouts: 财务部 has 2 people, income 10500 + 3600 = 14100, tax
			// 650 + 50 = 700, net 9850 + 3550 = 13400.
			Assert.Equal(new[] { "1", "财务部", "2", "14100", "700", "10000", "1900", "2200", "13400", "" }, Line(cell, 4));
			// Grand total row: 3 people and 14100 + 2800 = 16900.
			Assert.Equal(new[] { "3", "16900" }, Line(cell, 6).Skip(2).Take(2));
			Assert.Equal("2024年  工资薪金", Text(cell, 0, 1));

			// the taxpayer list prints the taxpayer screen's grid
			frmTaxPayerInfo.Instance = null;
			// The taxpayer window must be shown inside main before action 7 is opened, because the
			// list report reads that open window.
			frmTaxPayerInfo.Instance.MdiParent = main;
			frmTaxPayerInfo.Instance.Show();
			frmReportSelect.Open(main, 7);
			cell = Ui.Get<AxCell>(main.MdiChildren.OfType<frmReport>().Single(r => r.o_Action == 7), "Cell");
			Assert.Equal(new[] { "0003", "王五", "110101198203040033" }, Line(cell, 4).Take(3));
			frmTaxPayerInfo.Instance.Close();
		}

		[Fact]
		public void AReportWhoseSalaryTableCannotBeReadSaysWhy()
		{
			Seed();
			frmMain main = new frmMain();
			main.Show();
			// With the salary table gone, every report below must fail to read it.
			Db.Scalar("drop table salary0100");
			// detail, yearly detail, payment list, payslips and the department totals of a payout and of a year
			foreach (int action in new[] { 1, 2, 3, 4, 8, 9 })
			{
				// Actions 1 and 4 need payout choice 1; the others open with the chooser's
				// defaults, and the returned texts must include the SQLite error.
				Report(main, action, action == 1 || action == 4 ? 1 : 0);
				Assert.Contains(Said, t => t.Contains("no such table: salary0100"));
			}
		}

		[Fact]
		public void PrintSetupHidesColumnsAndGivesBackEachWindowsBestWidths()
		{
			Seed();
			frmMain main = new frmMain();
			main.Show();
			// the detail (10 columns) is drawn before the payment list (5 columns): each window keeps its own widths
			frmReport detail = Report(main, 1, 1, 1);
			frmReport f = Report(main, 3);
			object[] captions = null;
			// set opens print setup on window r, ticks or clears one item, then closes with OK or
			// Cancel; captions keeps the item list of the last setup opened.
			Action<frmReport, int, bool, bool> set = (r, item, tick, ok) => Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(r, "btnSet").PerformClick(), d =>
			{
				CheckedListBox lb = Ui.Get<CheckedListBox>(d, "lbCols");
				captions = lb.Items.Cast<object>().ToArray();
				lb.SetItemChecked(item, tick);
				Ui.Get<Button>(d, ok ? "btnOK" : "btnCancel").PerformClick();
			});
			foreach (frmReport r in new[] { detail, f })
			{
				AxCell cell = Ui.Get<AxCell>(r, "Cell");
				// best holds each column's best width; the drawn widths must equal these before
				// any change.
				int[] best = Enumerable.Range(0, cell.Cols).Select(c => cell.DoGetColBestWidth(c)).ToArray();
				Func<int[]> widths = () => Enumerable.Range(0, cell.Cols).Select(c => { int w = 0; cell.DoGetColWidth(c, ref w); return w; }).ToArray();
				Assert.Equal(best, widths());
				set(r, 2, false, true);
				set(r, 3, false, true);
				// Clearing items 2 and 3 sets exactly those widths to 0 and leaves the others.
				Assert.Equal(best.Select((w, c) => c == 2 || c == 3 ? 0 : w), widths());
				set(r, 2, true, false);
				// Cancel discards the tick, so column 2 stays hidden.
				Assert.Equal(0, widths()[2]);
				set(r, 2, true, true);
				set(r, 3, true, true);
				// Ticking both again restores the best widths of this window, not those of the
				// other one.
				Assert.Equal(best, widths());
			}
			// The captions come from the payment list, the last window set up.
			Assert.Equal(new object[] { "序号", "姓名", "身份证号码", "银行卡号", "实发金额" }, captions);
		}

		[Fact]
		public void PreviewPrintAndExportTheShownReport()
		{
			Seed();
			frmCollection.Instance = null;
			frmMain main = new frmMain();
			main.Show();
			// The collection is drawn for March, type 0, before the report opens, so both windows
			// have content to print and export.
			frmCollection c = Collection(main, 0, 3);
			Ui.Get<Button>(c, "btnAdd").PerformClick();
			frmReport r = Report(main, 3);
			foreach (Form f in new Form[] { c, r })
			{
				// These clicks are not asserted; the test fails only if one throws.
				foreach (string b in f == c ? new[] { "btnSet", "btnSearch" } : new[] { "btnAdd", "btnEdit" })
					Ui.Get<Button>(f, b).PerformClick();
				// A fresh temporary name keeps a run from meeting an earlier file.
				string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
				Assert.Equal(new[] { "报表数据导出完毕！" }, Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(f, "btnExport").PerformClick(), d => Ui.Pick(Common.SaveDlg, file)));
				ISheet sheet;
				using (FileStream fs = File.OpenRead(file)) sheet = new HSSFWorkbook(fs).GetSheetAt(0);
				// Row 4, column 4 is the total under the single data row: SUM(E4:E4) covers only
				// that row, giving 500 tax for the collection and 3550 net for the payment list.
				ICell total = sheet.GetRow(4).GetCell(4);
				Assert.Equal("SUM(E4:E4)", total.CellFormula);
				Assert.Equal(f == c ? 500 : 3550, total.NumericCellValue);
				Assert.Equal("张三", sheet.GetRow(3).GetCell(1).StringCellValue);
			}
		}

		/// <summary>
		/// Takes column before row, the reverse of the usual row-column order.
		/// </summary>
		static string Text(AxCell cell, int col, int row)
		{
			return cell.DoGetPageCellString(col, row, 0);
		}

		/// <summary>
		/// Returns every column of one row, so assertions compare whole report lines.
		/// </summary>
		static string[] Line(AxCell cell, int row)
		{
			return Enumerable.Range(0, cell.Cols).Select(c => Text(cell, c, row)).ToArray();
		}

		/// <summary>
		/// The window is read back from frmCollection.Instance, so repeated calls reuse one window
		/// and only change its type and month.
		/// </summary>
		static frmCollection Collection(frmMain main, int type, int month)
		{
			frmReportSelect.OpenCollection(main, type);
			frmCollection f = frmCollection.Instance;
			Ui.Get<DateTimePicker>(f, "dtSalary").Value = new DateTime(2024, month, 1);
			return f;
		}

		static Form Chooser;
		static System.Collections.Generic.List<string> Said;

		/// <summary>Opens report action from the main window, choosing the put-th payout and the dept-th department.</summary>
		static frmReport Report(frmMain main, int action, int put = 0, int dept = 0)
		{
			// Said keeps the texts returned while the chooser was open, and Chooser keeps that
			// form for Offered.
			Said = Ui.Answering(DialogResult.OK, () => frmReportSelect.Open(main, action), d =>
			{
				Chooser = d;
				// Indices are set only when positive, so 0 leaves the chooser's default.
				if (put > 0) Ui.Get<ComboBox>(d, "cbPut").SelectedIndex = put;
				if (dept > 0) Ui.Get<ComboBox>(d, "cbDept").SelectedIndex = dept;
				Ui.Get<Button>(d, "btnOK").PerformClick();
			});
			// Exactly one report window per action may be open, or Single throws.
			return main.MdiChildren.OfType<frmReport>().Single(r => r.o_Action == action);
		}

		static string[] Offered()
		{
			// A box counts as offered when the chooser has a control of that name; the result
			// keeps this fixed order.
			return new[] { "cbPut", "cbStruct", "cbYear", "cbDept" }.Where(n => Ui.Get<ComboBox>(Chooser, n) != null).ToArray();
		}
	}
}
