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
			mnuBase.MenuItems.Add("部门信息设置(&D)", delegate { this.ShowChild(frmDepartmentInfo.Instance); });
			mnuBase.MenuItems.Add("税目税率设置(&T)", delegate { this.ShowChild(frmTaxitemInfo.Instance); });
			mnuBase.MenuItems.Add("工资结构设置(&S)", delegate { this.ShowChild(frmSalaryStructInfo.Instance); });
			mnuBase.MenuItems.Add("纳税人信息设置(&P)", delegate { this.ShowChild(frmTaxPayerInfo.Instance); });
			MenuItem mnuIncome = this.mainMenu.MenuItems.Add("其他所得(&O)");
			mnuIncome.MenuItems.Add("全年一次性奖金发放(&A)", delegate { this.ShowSalaryOther(1); });
			mnuIncome.MenuItems.Add("发放内退一次性补偿金(&R)", delegate { this.ShowSalaryOther(2); });
			mnuIncome.MenuItems.Add("发放解聘一次性补偿金(&D)", delegate { this.ShowSalaryOther(3); });
			mnuIncome.MenuItems.Add("非工薪性质个人收入管理(&N)", delegate { this.ShowChild(frmOtherTax.Instance); });
			mnuIncome.MenuItems.Add("申报数据导入(&I)", delegate { new frmLoadDeclare().ShowDialog(); });
			MenuItem mnuReport = this.mainMenu.MenuItems.Add("报表(&R)");
			mnuReport.MenuItems.Add("全年一次性奖金发放表(&A)", delegate { frmReportSelect.OpenCollection(this, 0); });
			mnuReport.MenuItems.Add("内退一次性补偿金发放表(&R)", delegate { frmReportSelect.OpenCollection(this, 1); });
			mnuReport.MenuItems.Add("解聘一次性补偿金发放表(&D)", delegate { frmReportSelect.OpenCollection(this, 2); });
			mnuReport.MenuItems.Add("非工薪性质收入发放表(&N)", delegate { frmReportSelect.OpenCollection(this, 3); });
			mnuReport.MenuItems.Add("个人所得税月度申报汇总表(&M)", delegate { frmReportSelect.OpenCollection(this, 4); });
			mnuReport.MenuItems.Add("-");
			mnuReport.MenuItems.Add("工资数据明细表(&1)", delegate { frmReportSelect.Open(this, 1); });
			mnuReport.MenuItems.Add("工资数据年度汇总(&2)", delegate { frmReportSelect.Open(this, 2); });
			mnuReport.MenuItems.Add("工资发放表(&3)", delegate { frmReportSelect.Open(this, 3); });
			mnuReport.MenuItems.Add("工资条打印(&4)", delegate { frmReportSelect.Open(this, 4); });
			mnuReport.MenuItems.Add("年度申报表(&6)", delegate { frmReportSelect.Open(this, 6); });
			mnuReport.MenuItems.Add("部门工资明细表(&8)", delegate { frmReportSelect.Open(this, 8); });
			mnuReport.MenuItems.Add("部门工资年度汇总表(&9)", delegate { frmReportSelect.Open(this, 9); });
			this.statusBar.Text = Common.companyInfo == null ? "" : Common.companyInfo.Name;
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
			if (f.taxType != taxType && f.Visible)
			{
				// Close asks before discarding changes.
				f.Close();
				if (!f.IsDisposed)
				{
					f.Activate();
					return;
				}
				f = frmSalaryOther.Instance;
			}
			f.taxType = taxType;
			this.ShowChild(f);
		}

		private void mnuExit_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
}
