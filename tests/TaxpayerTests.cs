/*
 * Drives the taxpayer import and list screens end to end on a fresh database and checks what the
 * user sees. Each test builds its input as an .xls file or as records, opens a form, and plays
 * user actions on it. Play runs these actions on a timer while a click blocks on a modal form, so
 * nested dialogs such as file pickers are answered in order. The checks cover reasons and colours
 * in the grid, the message boxes shown, exported files read back, and what is stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ElveLor;
using LanmeLio;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class TaxpayerTests
	{
		const string Id1 = "110101198001020016", Id2 = "110101198001020024", Id3 = "110101198001020032", BadCheck = "110101198001020017";

		/// <summary>Runs action while a timer plays the user: steps are pairs of a form type name and what to do
		/// once a visible form of that type appears, in order. Mono's file dialogs are forms named "DialogForm".</summary>
		static void Play(Action action, params object[] steps)
		{
			// next indexes the step pairs, so it always moves by two. ticks counts 50 ms
			// intervals, so 200 ticks is 10 s.
			int next = 0, ticks = 0;
			// A Windows Forms timer ticks on the UI thread, including inside the nested message
			// loop of a modal form. This lets it act while action is blocked.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// After 10 s an unexpected screen is closed, so a broken step fails instead of hanging.
				if (++ticks > 200)
					foreach (Form f in new List<Form>(Forms())) if (f.Modal) f.Close();
				if (next >= steps.Length) return;
				foreach (Form f in Forms())
				{
					// Only a visible form whose type name matches the pending step counts. A form
					// that is created but not yet shown is left for a later tick.
					if (!f.Visible || f.GetType().Name != (string)steps[next]) continue;
					// The step is posted rather than run here, and next advances first. If the
					// step opens another modal form, ticks in that form's loop already look for
					// the following step.
					f.BeginInvoke((Action<Form>)steps[next + 1], f);
					next += 2;
					// At most one step runs per tick, even if several matching forms are open.
					return;
				}
			};
			timer.Start();
			try { action(); } finally { timer.Stop(); }
			// Fails the test when some step's form never appeared, for example after the 10 s
			// timeout closed the screens.
			Assert.Equal(steps.Length, next);
		}

		static IEnumerable<Form> Forms()
		{
			foreach (Form f in Application.OpenForms) yield return f;
		}

		static void Click(Form f, string button)
		{
			Ui.Get<Button>(f, button).PerformClick();
		}

		[Fact]
		public void MappingPairsCheckedItemsWithChosenColumns()
		{
			Db.Fresh();
			// The first column of the sheet is 编号, which cbCompare index 0 selects later as the
			// match column.
			string file = Ui.Xls(new[] { "编号", "收入", "捐赠" }, new[] { "1", "100", "5" });
			frmImportData frm = new frmImportData(new[] { "收入额", "其他", "捐赠可抵扣金额" }, true);
			frm.Show();
			string bad = Path.GetTempFileName();
			// The first pick is an empty temp file, so opening it must fail with a single error
			// message and leave no fields.
			List<string> texts = Ui.Answering(DialogResult.OK, () =>
				Play(() => Click(frm, "btnPath"), "DialogForm", (Action<Form>)(f => Ui.Pick(Common.OpenDlg, bad))));
			Assert.Equal(new[] { "打开文件出错！" }, texts);
			Play(() => Click(frm, "btnPath"), "DialogForm", (Action<Form>)(f => Ui.Pick(Common.OpenDlg, file)));
			ListView field = Ui.Get<ListView>(frm, "LvField");
			Assert.Equal(3, field.Items.Count);
			foreach (int i in new[] { 1, 2 })
			{
				field.SelectedItems.Clear();
				field.Items[i].Selected = true;
				// Double-clicking sheet fields 1 and 2 maps 收入 and 捐赠, in that order, against the
				// checked items.
				Ui.Call(frm, "LvField_DoubleClick", null, EventArgs.Empty);
			}
			Ui.Get<ComboBox>(frm, "cbCompare").SelectedIndex = 0;
			texts = Ui.Answering(DialogResult.OK, () => Click(frm, "btnImport"));
			// All three items are still checked but only two fields are mapped, so the import is
			// refused.
			Assert.Equal(new[] { "需导入的项目与导入的项目数目不一致！" }, texts);
			// Unchecking 其他 leaves two items for two fields. ImportItem then reports the 1-based
			// positions 1 and 3.
			Ui.Get<ListView>(frm, "LvItems").Items[1].Checked = false;
			Click(frm, "btnImport");
			Assert.True(frm.ConfirmImport);
			Assert.Equal(new[] { 1, 3 }, frm.ImportItem);
			Assert.Equal(new[] { "收入", "捐赠" }, frm.ImportField);
			Assert.Equal("编号", frm.CompField);
			Assert.Equal("100", frm.dt.Select("编号='1'")[0]["收入"]);
		}

		[Fact]
		public void ImportedFromTheList_GoodRowsSavedBadOnesRedWithTheReason()
		{
			Db.Fresh();
			Db.Dept("001");
			string file = Ui.Xls(new[] { "工号", "姓名", "身份证", "部门" }, new[] { "0001", "甲", Id1, "001" },
				new[] { "0002", "乙", BadCheck, "001" }, new[] { "0003", "丙", Id2, "009" }, new[] { "0004", "丁", Id3, "001" });
			frmTaxPayerInfo list = frmTaxPayerInfo.Instance;
			list.Show();
			object[] before = null, after = null;
			Color[] colors = new Color[4];
			List<string> texts = Ui.Answering(DialogResult.OK, () => Play(() => Click(list, "btnImport"),
				"frmImportData", (Action<Form>)(f =>
				{
					// btnPath opens the file dialog while this step is still running. The
					// DialogForm step below answers it from the nested loop.
					Click(f, "btnPath");
					ListView items = Ui.Get<ListView>(f, "LvItems"), field = Ui.Get<ListView>(f, "LvField");
					// Checks the first four of the eight items so that they pair one-for-one with
					// the four sheet columns mapped below.
					for (int i = 0; i < 8; i++) items.Items[i].Checked = i < 4;
					for (int i = 0; i < 4; i++)
					{
						field.SelectedItems.Clear();
						field.Items[i].Selected = true;
						Ui.Call(f, "LvField_DoubleClick", null, EventArgs.Empty);
					}
					Ui.Get<ComboBox>(f, "cbCompare").SelectedIndex = 0;
					Click(f, "btnImport");
				}),
				"DialogForm", (Action<Form>)(f => Ui.Pick(Common.OpenDlg, file)),
				"frmImportTaxpayer", (Action<Form>)(f =>
				{
					C1FlexGrid g = Ui.Get<C1FlexGrid>(f, "clInfo");
					// Grid row 0 is the header, so row 2 is 0002 and row 3 is 0003. Column 0 holds
					// the reason, and column 5 the department.
					before = new object[] { g.Rows[2][0], g.Rows[2].StyleNew.ForeColor, g.Rows[3][5] };
					Click(f, "btnSave");
					// Saved rows turn blue and refused rows stay or turn red. 0003 only fails on
					// saving, with the department reason.
					for (int i = 0; i < 4; i++) colors[i] = g.Rows[i + 1].StyleNew.ForeColor;
					after = new object[] { g.Rows[3][0] };
					f.Close();
				})));
			Assert.Equal(new object[] { "证照号码不正确", Color.Red, "009" }, before);
			Assert.Equal(new[] { Color.Blue, Color.Red, Color.Red, Color.Blue }, colors);
			Assert.Equal(new object[] { "部门代码不合法" }, after);
			Assert.Equal(new[] { "导入的纳税人资料保存完毕，共 2 人，但红色信息未能保存成功！" }, texts);
			// A header plus the two saved taxpayers, with 0004 on row 2.
			Assert.Equal(3, list.clInfo.Rows.Count);
			Assert.Equal(new object[] { "0004", "丁", Id3, "部门001", "备注" }, new[] { list.clInfo.Rows[2][0], list.clInfo.Rows[2][1], list.clInfo.Rows[2][2], list.clInfo.Rows[2][4], list.clInfo.Rows[0][15] });
			TaxpayerInfo saved = new ClsTaxpayer(Common.ConnString).GetTaxPayer(Common.companyInfo.ID, "0001");
			Assert.Equal(new object[] { new DateTime(1980, 1, 2), "男", 1 }, new object[] { saved.Birthday, saved.Sexy, saved.IDType });
			list.Close();
		}

		/// <summary>
		/// Builds a record in department 001 with fixed ID type, way and birthday. Only the code,
		/// the derived name and the ID number vary.
		/// </summary>
		static TaxpayerInfo Payer(string code, string idnum)
		{
			TaxpayerInfo p = new TaxpayerInfo();
			p.CompanyID = Common.companyInfo.ID; p.Code = code; p.Name = "张" + code; p.IDCard = idnum; p.Department = "001";
			p.IDType = 1; p.Ways = 3; p.Birthday = new DateTime(1980, 1, 2);
			return p;
		}

		[Fact]
		public void DuplicatesRefused_RejectedRowsExportedAndShownAlone()
		{
			Db.Fresh();
			Db.Dept("001");
			string msg;
			new ClsTaxpayer(Common.ConnString).Add(Payer("0001", Id1), out msg);
			TaxpayerInfoCollection infos = new TaxpayerInfoCollection();
			// 0002 is new. 0003 reuses Id1 and 0001 reuses the stored code, so each of the last
			// two hits a different duplicate rule.
			infos.Add(Payer("0002", Id2));
			infos.Add(Payer("0003", Id1));
			infos.Add(Payer("0001", Id3));
			frmImportTaxpayer frm = new frmImportTaxpayer(infos);
			frm.Show();
			Ui.Answering(DialogResult.OK, () => Click(frm, "btnSave"));
			C1FlexGrid g = Ui.Get<C1FlexGrid>(frm, "clInfo");
			Assert.Equal(new object[] { Color.Blue, "证照号码重复", "工号重复" }, new[] { g.Rows[1].StyleNew.ForeColor, g.Rows[2][0], g.Rows[3][0] });
			Assert.True(frm.InfoSaved);

			// A unique name keeps repeated runs from reading an older export.
			string file = Path.Combine(Path.GetTempPath(), "tp_" + Guid.NewGuid().ToString("N") + ".xls");
			List<string> texts = Ui.Answering(DialogResult.OK, () =>
				Play(() => Click(frm, "button1"), "DialogForm", (Action<Form>)(f => Ui.Pick(Common.SaveDlg, file))));
			Assert.Equal(new[] { "报表数据导出完毕！" }, texts);
			DataTable dt = new STExport.ClsExport(Common.companyInfo, "", "", "").ImportData(file, "Sheet1");
			Assert.Equal("备注", dt.Columns[16].ColumnName);
			// The rejected rows follow one another; the blank row the export starts from stays last.
			Assert.Equal(3, dt.Rows.Count);
			Assert.Equal(new object[] { "0003", "证照号码重复", Id1, "0001", "工号重复", DBNull.Value },
				new[] { dt.Rows[0]["工号"], dt.Rows[0][0], dt.Rows[0]["身份证号"], dt.Rows[1]["工号"], dt.Rows[1][0], dt.Rows[2]["工号"] });

			// With checkBox1 set, only the rejected rows remain visible and the saved first entry
			// is hidden.
			Ui.Get<CheckBox>(frm, "checkBox1").Checked = true;
			DataGridView v = g;
			Assert.Equal(new[] { false, true, true }, new[] { v.Rows[0].Visible, v.Rows[1].Visible, v.Rows[2].Visible });
			frm.Close();
		}

		[Fact]
		public void ListShowsTheCompanysTaxpayersAndRefreshes()
		{
			Db.Fresh();
			Db.Dept("001");
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			string msg;
			TaxpayerInfo p = Payer("0002", Id2);
			// Ways 2 is expected to show as 比例承担, with the rate shown as 30%.
			p.IsDo = true; p.Ways = 2; p.Rate = 30; p.Derate = 100;
			tp.Add(p, out msg);
			tp.Add(Payer("0001", Id1), out msg);
			tp.Add(Payer("0003", Id3), out msg);
			// Of three stored taxpayers, only a header plus two rows are listed after these status
			// changes. The first listed row is red.
			tp.ChangeStatus(Common.companyInfo.ID, "0001", 1, out msg);
			tp.ChangeStatus(Common.companyInfo.ID, "0003", 2, out msg);
			frmTaxPayerInfo list = frmTaxPayerInfo.Instance;
			list.Show();
			C1FlexGrid g = list.clInfo;
			C1FlexGrid import = Ui.Get<C1FlexGrid>(new frmImportTaxpayer(new TaxpayerInfoCollection()), "clInfo");
			// The list's headers equal the import grid's headers shifted by one, because the
			// import grid has the extra reason column at 0.
			for (int j = 0; j < 16; j++) Assert.Equal(import.Rows[0][j + 1], g.Rows[0][j]);
			Assert.Equal(3, g.Rows.Count);
			Assert.Equal(Color.Red, g.Rows[1].StyleNew.ForeColor);
			Assert.Equal(new object[] { "0002", "中国", "部门001", "是", "是", "比例承担", "30%", 100m },
				new[] { g.Rows[2][0], g.Rows[2][3], g.Rows[2][4], g.Rows[2][5], g.Rows[2][6], g.Rows[2][7], g.Rows[2][8], g.Rows[2][9] });
			tp.Add(Payer("0004", "110101198001020040"), out msg);
			// A taxpayer added after the list opened only appears once the list is refreshed.
			Click(list, "btnRefresh");
			Assert.Equal("0004", g.Rows[3][0]);
			list.Close();
			// Closing the list makes Instance hand out a new form.
			Assert.NotSame(list, frmTaxPayerInfo.Instance);
		}
	}
}
