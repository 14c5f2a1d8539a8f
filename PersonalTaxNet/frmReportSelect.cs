/*
 * The dialog is built from combo boxes chosen by the report action and filled from the database
 * for the current company. Each combo's items are added in the same order as the rows or objects
 * they came from, so Apply can map a SelectedIndex back to its data. Open and OpenCollection are
 * the static entry points from the menus. Layout positions come from how many controls have been
 * added so far.
 */
namespace PersonalTaxNet
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Drawing;
	using System.Windows.Forms;
	using ElveLor;
	using LanmeLio;

	/// <summary>
	/// 报表条件：主窗口打开 frmReport 前，只列出所选报表要的条件——工资发放（1、3、4、8）、
	/// 工资结构和年度（2、9）、部门或全部（1-4）；6、7 没有条件。也打开 frmCollection 的各种表。
	/// </summary>
	public class frmReportSelect : Form
	{
		/// <summary>
		/// A combo that this action does not need stays null. Apply tests for null to decide what
		/// to copy.
		/// </summary>
		private ComboBox cbPut, cbStruct, cbYear, cbDept;
		private DataTable Puts;
		private SalStructCollection Structs;
		private DepartmentInfoCollection Depts;
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public frmReportSelect(int action)
		{
			if (action == 1 || action == 3 || action == 4 || action == 8)
			{
				// The left join keeps a payment whose structure row is missing; it is listed with
				// an empty structure name.
				Puts = Query("select l.putno,l.salstruct,l.taxyear,l.taxmonth,l.putdate,s.dname from salary_put_list l left join salarystruct_info s on s.dcompany=l.company and s.did=l.salstruct where l.company=? order by l.putdate desc,l.putno");
				cbPut = AddCombo("工资发放");
				foreach (DataRow r in Puts.Rows)
					cbPut.Items.Add(Convert.ToDateTime(r["putdate"]).ToString("yyyy-MM-dd") + " " + r["taxyear"] + "年" + r["taxmonth"] + "月 " + r["dname"] + "（" + r["putno"] + "）");
			}
			if (action == 2 || action == 9)
			{
				Structs = new ClsSalaryStruct(Common.ConnString).LoadSalaryStructs(Common.companyInfo.ID, false);
				cbStruct = AddCombo("工资结构");
				for (int i = 0; i < Structs.Length; i++)
					cbStruct.Items.Add("[" + Structs[i].Code + "]" + Structs[i].Name);
				cbYear = AddCombo("年度");
				foreach (DataRow r in Query("select distinct taxyear from salary_put_list where company=? order by taxyear desc").Rows)
					cbYear.Items.Add(r[0].ToString());
			}
			if (action <= 4)
			{
				Depts = new ClsDepartment(Common.ConnString).LoadDepartment(Common.companyInfo.ID, true, false);
				cbDept = AddCombo("部门");
				cbDept.Items.Add("全部");
				for (int i = 0; i < Depts.Length; i++)
					cbDept.Items.Add("[" + Depts[i].Code + "]" + Depts[i].Name);
			}
			// 没有可选的发放、结构或年度时不能确定
			int y = 18 + Controls.Count / 2 * 30;
			foreach (Control c in Controls)
			{
				ComboBox cb = c as ComboBox;
				if (cb == null) continue;
				// The department list always holds "全部", so only the payment, structure or year
				// list can be empty.
				if (cb.Items.Count > 0) cb.SelectedIndex = 0;
				else btnOK.Enabled = false;
			}
			btnOK.Text = "确定(&O)";
			btnOK.Location = new Point(200, y);
			// Because DialogResult is set, a click closes the modal dialog with OK.
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.Text = "取消(&C)";
			btnCancel.Location = new Point(290, y);
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(380, y + 36);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "报表条件";
		}

		private static DataTable Query(string sql)
		{
			DataTable Table = new DataTable();
			// Fill opens and closes the connection by itself. Every query passed in has exactly
			// one ?, which is bound to the company id.
			OleDbDataAdapter da = new OleDbDataAdapter(sql, new OleDbConnection(Common.ConnString));
			da.SelectCommand.Parameters.AddWithValue("?", Common.companyInfo.ID);
			da.Fill(Table);
			return Table;
		}

		private ComboBox AddCombo(string caption)
		{
			// The second combo finds two controls already added, so it goes to y = 12 + 30 = 42.
			int y = 12 + Controls.Count / 2 * 30;
			Label lb = new Label();
			lb.Text = caption;
			lb.AutoSize = true;
			lb.Location = new Point(12, y + 4);
			ComboBox cb = new ComboBox();
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Location = new Point(80, y);
			cb.Width = 288;
			Controls.Add(lb);
			Controls.Add(cb);
			return cb;
		}

		/// <summary>
		/// 所选条件交给报表：一次发放带出批号、结构、所属年月和发放日期；部门“全部”为 ""。
		/// </summary>
		private void Apply(frmReport f)
		{
			// Item 0 is "全部", so the Depts index is shifted by one: item 3 gives Depts[2].
			f.Department = cbDept == null || cbDept.SelectedIndex < 1 ? "" : Depts[cbDept.SelectedIndex - 1].Code;
			if (cbPut != null)
			{
				DataRow r = Puts.Rows[cbPut.SelectedIndex];
				f.putNo = r["putno"].ToString();
				f.salStructID = r["salstruct"].ToString();
				f.taxYear = r["taxyear"].ToString();
				f.taxMonth = r["taxmonth"].ToString();
				f.putDate = Convert.ToDateTime(r["putdate"]);
			}
			if (cbStruct != null)
			{
				// Actions 2 and 9 never build cbPut, so these values do not compete with the
				// payment values.
				f.salStructID = Structs[cbStruct.SelectedIndex].Code;
				f.taxYear = cbYear.Text;
			}
		}

		/// <summary>
		/// 主窗口菜单（纳税人资料窗口为 7）：选条件（6、7 没有条件），以子窗口显示报表，然后生成。
		/// </summary>
		public static void Open(Form mdiParent, int action)
		{
			// The dialog is disposed only after Apply has read its combo boxes.
			using (frmReportSelect dlg = new frmReportSelect(action))
			{
				// Actions 6 and 7 build no combo boxes and skip the dialog, so Apply leaves
				// Department as "" and sets nothing else.
				if (action != 6 && action != 7 && dlg.ShowDialog() != DialogResult.OK) return;
				frmReport f = new frmReport();
				f.o_Action = action;
				dlg.Apply(f);
				f.MdiParent = mdiParent;
				// The report is shown before DrawReport, so it draws into a visible child window.
				f.Show();
				f.DrawReport();
			}
		}

		/// <summary>
		/// 主窗口菜单：以子窗口显示 frmCollection 的一种表（ReportType 0-4）。它的 Load 按
		/// ReportType 画表，已打开的窗口要重画。
		/// </summary>
		public static void OpenCollection(Form mdiParent, int reportType)
		{
			// Visibility is read before Show. A window not yet shown draws itself in Load, but one
			// already open must be redrawn for the new type.
			bool shown = frmCollection.Instance.Visible;
			frmCollection.Instance.ReportType = reportType;
			frmCollection.Instance.MdiParent = mdiParent;
			frmCollection.Instance.Show();
			frmCollection.Instance.Activate();
			if (shown) frmCollection.Instance.DrawReport();
		}
	}
}
