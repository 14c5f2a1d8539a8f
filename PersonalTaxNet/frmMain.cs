/*
 * The MDI main window builds its menu in code, and each item opens a child window. Settings
 * windows are single instances taken from their Instance property and shown through ShowChild. The
 * three one-off payment kinds share frmSalaryOther and are told apart by taxType. Report items go
 * through frmReportSelect with a numeric action or report type. The status bar holds the progress
 * bar, and it is published in Common.PB for the Common PB helpers.
 */
namespace PersonalTaxNet
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 主窗口：多文档父窗口，菜单打开各功能窗口，状态栏上是进度条。
	/// </summary>
	public class frmMain : Form
	{
		private MainMenu mainMenu = new MainMenu();
		private StatusBar statusBar = new StatusBar();

		public frmMain()
		{
			MenuItem mnuSystem = this.mainMenu.MenuItems.Add("系统(&S)");
			mnuSystem.MenuItems.Add("退出(&X)", new EventHandler(this.mnuExit_Click));
			MenuItem mnuBase = this.mainMenu.MenuItems.Add("基础设置(&B)");
			mnuBase.MenuItems.Add("部门信息设置(&D)", new EventHandler(this.mnuDepartment_Click));
			mnuBase.MenuItems.Add("税目税率设置(&T)", new EventHandler(this.mnuTaxitem_Click));
			mnuBase.MenuItems.Add("工资结构设置(&S)", new EventHandler(this.mnuSalaryStruct_Click));
			mnuBase.MenuItems.Add("纳税人信息设置(&P)", new EventHandler(this.mnuTaxPayer_Click));
			MenuItem mnuIncome = this.mainMenu.MenuItems.Add("其他所得(&O)");
			mnuIncome.MenuItems.Add("全年一次性奖金发放(&A)", new EventHandler(this.mnuBonus_Click));
			mnuIncome.MenuItems.Add("发放内退一次性补偿金(&R)", new EventHandler(this.mnuRetire_Click));
			mnuIncome.MenuItems.Add("发放解聘一次性补偿金(&D)", new EventHandler(this.mnuDismiss_Click));
			mnuIncome.MenuItems.Add("非工薪性质个人收入管理(&N)", new EventHandler(this.mnuOtherTax_Click));
			mnuIncome.MenuItems.Add("申报数据导入(&I)", new EventHandler(this.mnuLoadDeclare_Click));
			MenuItem mnuReport = this.mainMenu.MenuItems.Add("报表(&R)");
			mnuReport.MenuItems.Add("全年一次性奖金发放表(&A)", new EventHandler(this.mnuBonusList_Click));
			mnuReport.MenuItems.Add("内退一次性补偿金发放表(&R)", new EventHandler(this.mnuRetireList_Click));
			mnuReport.MenuItems.Add("解聘一次性补偿金发放表(&D)", new EventHandler(this.mnuDismissList_Click));
			mnuReport.MenuItems.Add("非工薪性质收入发放表(&N)", new EventHandler(this.mnuOtherTaxList_Click));
			mnuReport.MenuItems.Add("个人所得税月度申报汇总表(&M)", new EventHandler(this.mnuMonthSummary_Click));
			mnuReport.MenuItems.Add("-");
			mnuReport.MenuItems.Add("工资数据明细表(&1)", new EventHandler(this.mnuReport1_Click));
			mnuReport.MenuItems.Add("工资数据年度汇总(&2)", new EventHandler(this.mnuReport2_Click));
			mnuReport.MenuItems.Add("工资发放表(&3)", new EventHandler(this.mnuReport3_Click));
			mnuReport.MenuItems.Add("工资条打印(&4)", new EventHandler(this.mnuReport4_Click));
			mnuReport.MenuItems.Add("年度申报表(&6)", new EventHandler(this.mnuReport6_Click));
			mnuReport.MenuItems.Add("部门工资明细表(&8)", new EventHandler(this.mnuReport8_Click));
			mnuReport.MenuItems.Add("部门工资年度汇总表(&9)", new EventHandler(this.mnuReport9_Click));
			// Program sets companyInfo before this window is created. When it is null, the status
			// bar stays blank.
			this.statusBar.Text = Common.companyInfo == null ? "" : Common.companyInfo.Name;
			// The Common PB helpers do nothing until this assignment.
			Common.PB = new ProgressBar();
			Common.PB.Dock = DockStyle.Right;
			Common.PB.Width = 200;
			Common.PB.Visible = false;
			this.statusBar.Controls.Add(Common.PB);
			base.Controls.Add(this.statusBar);
			base.Menu = this.mainMenu;
			base.IsMdiContainer = true;
			base.ClientSize = new Size(800, 560);
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "个人所得税代扣代缴系统";
		}

		/// <summary>
		/// 以子窗口方式显示单实例窗口。
		/// </summary>
		private void ShowChild(Form child)
		{
			// Show does nothing on a window that is already visible, so Activate is what brings an
			// open instance to the front.
			child.MdiParent = this;
			child.Show();
			child.Activate();
		}

		/// <summary>
		/// taxType is read only when the window loads: another kind needs a new window.
		/// </summary>
		private void ShowSalaryOther(int taxType)
		{
			frmSalaryOther f = frmSalaryOther.Instance;
			// The window is only closed when it is visible and showing another kind. A hidden
			// instance simply gets the new taxType before it is shown.
			if (f.taxType != taxType && f.Visible)
			{
				// Close asks before discarding changes.
				f.Close();
				// The window is not disposed when the user chose to keep the changes. It then
				// stays open with its old kind, and this menu choice is dropped.
				if (!f.IsDisposed)
				{
					f.Activate();
					return;
				}
				// Instance is read again so the window shown is the one Instance now returns, not
				// the closed one.
				f = frmSalaryOther.Instance;
			}
			f.taxType = taxType;
			this.ShowChild(f);
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			// Closing the main window ends Application.Run and so the program.
			base.Close();
		}

		private void mnuDepartment_Click(object sender, EventArgs e)
		{
			this.ShowChild(frmDepartmentInfo.Instance);
		}

		private void mnuTaxitem_Click(object sender, EventArgs e)
		{
			this.ShowChild(frmTaxitemInfo.Instance);
		}

		private void mnuSalaryStruct_Click(object sender, EventArgs e)
		{
			this.ShowChild(frmSalaryStructInfo.Instance);
		}

		private void mnuTaxPayer_Click(object sender, EventArgs e)
		{
			this.ShowChild(frmTaxPayerInfo.Instance);
		}

		private void mnuBonus_Click(object sender, EventArgs e)
		{
			// 1, 2 and 3 follow the order of the 其他所得 menu: the bonus, the internal retirement
			// payment and the dismissal payment.
			this.ShowSalaryOther(1);
		}

		private void mnuRetire_Click(object sender, EventArgs e)
		{
			this.ShowSalaryOther(2);
		}

		private void mnuDismiss_Click(object sender, EventArgs e)
		{
			this.ShowSalaryOther(3);
		}

		private void mnuOtherTax_Click(object sender, EventArgs e)
		{
			this.ShowChild(frmOtherTax.Instance);
		}

		private void mnuLoadDeclare_Click(object sender, EventArgs e)
		{
			// This one is modal and is not an MDI child.
			new frmLoadDeclare().ShowDialog();
		}

		private void mnuBonusList_Click(object sender, EventArgs e)
		{
			// Report types 0 to 4 follow the order of the first five report menu items.
			frmReportSelect.OpenCollection(this, 0);
		}

		private void mnuRetireList_Click(object sender, EventArgs e)
		{
			frmReportSelect.OpenCollection(this, 1);
		}

		private void mnuDismissList_Click(object sender, EventArgs e)
		{
			frmReportSelect.OpenCollection(this, 2);
		}

		private void mnuOtherTaxList_Click(object sender, EventArgs e)
		{
			frmReportSelect.OpenCollection(this, 3);
		}

		private void mnuMonthSummary_Click(object sender, EventArgs e)
		{
			frmReportSelect.OpenCollection(this, 4);
		}

		private void mnuReport1_Click(object sender, EventArgs e)
		{
			// The action numbers match the access keys of the report items. frmReportSelect
			// decides which conditions to ask for from the number.
			frmReportSelect.Open(this, 1);
		}

		private void mnuReport2_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 2);
		}

		private void mnuReport3_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 3);
		}

		private void mnuReport4_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 4);
		}

		private void mnuReport6_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 6);
		}

		private void mnuReport8_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 8);
		}

		private void mnuReport9_Click(object sender, EventArgs e)
		{
			frmReportSelect.Open(this, 9);
		}
	}
}
