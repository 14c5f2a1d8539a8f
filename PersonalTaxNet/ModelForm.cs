namespace PersonalTaxNet
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 数据维护窗口的基类：上方工具按钮条 panel2，下方内容区 panel1。
	/// </summary>
	public class ModelForm : Form
	{
		protected Panel panel1;
		protected Panel panel2;
		protected Button btnAdd;
		protected Button btnEdit;
		protected Button btnDel;
		protected Button btnImport;
		protected Button btnExport;
		protected Button btnSet;
		protected Button btnSearch;
		protected Button btnRefresh;
		protected Button btnPrint;

		public ModelForm()
		{
			this.panel1 = new Panel();
			this.panel2 = new Panel();
			this.btnAdd = this.NewButton("新增", 0);
			this.btnEdit = this.NewButton("修改", 1);
			this.btnDel = this.NewButton("删除", 2);
			this.btnImport = this.NewButton("导入", 3);
			this.btnExport = this.NewButton("导出", 4);
			this.btnSet = this.NewButton("设置", 5);
			this.btnSearch = this.NewButton("查询", 6);
			this.btnRefresh = this.NewButton("刷新", 7);
			this.btnPrint = this.NewButton("打印", 8);
			this.btnEdit.Enabled = false;
			this.btnDel.Enabled = false;
			this.btnPrint.Visible = false;
			this.panel1.Dock = DockStyle.Fill;
			this.panel2.Dock = DockStyle.Top;
			this.panel2.Height = 25;
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.panel2);
			base.ClientSize = new Size(680, 389);
		}

		// Closing asks nothing again: Mono would validate every child, and the focused one was asked
		// when the window opened or when the focus left it.
		public override bool ValidateChildren()
		{
			return true;
		}

		// A child window that holds the focus counts as focused. Mono otherwise validates the focused
		// control each time the window is activated, though the focus stays where it is.
		public override bool Focused
		{
			get { return base.Focused || (base.IsMdiChild && base.ContainsFocus); }
		}

		// A child window that closes itself while it is being shown has left its MDI parent: Mono's
		// MDI handler would then fail on the parent.
		protected override void OnLocationChanged(System.EventArgs e)
		{
			if (!base.IsDisposed)
				base.OnLocationChanged(e);
		}

		private Button NewButton(string text, int index)
		{
			Button button = new Button();
			button.FlatStyle = FlatStyle.Flat;
			button.ImageAlign = ContentAlignment.MiddleLeft;
			button.TextAlign = ContentAlignment.MiddleRight;
			button.Location = new Point(index * 72, 0);
			button.Size = new Size(72, 25);
			button.Text = text;
			this.panel2.Controls.Add(button);
			return button;
		}
	}
}
