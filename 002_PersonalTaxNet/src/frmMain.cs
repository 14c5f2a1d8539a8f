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

		private void mnuExit_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
}
