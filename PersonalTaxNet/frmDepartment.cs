/*
 * This dialog adds or edits one department of the current company through ClsDepartment. Load
 * fills the superior list with first-level departments, then copies the passed department into the
 * boxes. OK rebuilds a new DepartmentInfo from the boxes and calls Add when no department was
 * passed, or Edit when one was. InfoChanged tells the caller that a save succeeded and the list
 * needs reloading.
 */
namespace PersonalTaxNet
{
	using ElveLor;
	using LanmeLio;
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 部门信息新增/编辑对话框：传入 null 为新增，传入部门为编辑（编号不可改）。
	/// </summary>
	public class frmDepartment : Form
	{
		private TextBox txtCode = new TextBox();
		private TextBox txtName = new TextBox();
		private ComboBox cbLevel = new ComboBox();
		private ComboBox cbSuperior = new ComboBox();
		private TextBox txtAnno = new TextBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();
		/// <summary>
		/// Null means a new department. It is only read: to pick Add or Edit and for the starting
		/// values.
		/// </summary>
		private DepartmentInfo Info;
		/// <summary>
		/// This is set only after a successful Add or Edit.
		/// </summary>
		public bool InfoChanged = false;

		public frmDepartment(DepartmentInfo info)
		{
			this.Info = info;
			string[] captions = new string[] { "部门编号：", "部门名称：", "部门级次：", "上级部门：", "备    注：" };
			Control[] boxes = new Control[] { this.txtCode, this.txtName, this.cbLevel, this.cbSuperior, this.txtAnno };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new Point(16, 19 + i * 30);
				label.Size = new Size(72, 17);
				boxes[i].Location = new Point(90, 16 + i * 30);
				boxes[i].Size = new Size(200, 21);
				base.Controls.Add(label);
				base.Controls.Add(boxes[i]);
			}
			// The length limits stop over-long input at the keyboard.
			this.txtCode.MaxLength = 3;
			this.txtName.MaxLength = 50;
			this.txtAnno.MaxLength = 100;
			this.cbLevel.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLevel.Items.AddRange(new object[] { "一级部门", "二级部门" });
			// This handler also fires when Load sets the first level, so the superior box starts
			// disabled and empty.
			this.cbLevel.SelectedIndexChanged += new EventHandler(this.cbLevel_SelectedIndexChanged);
			this.cbSuperior.DropDownStyle = ComboBoxStyle.DropDownList;
			this.btnOK.Text = "确定(&S)";
			this.btnOK.Location = new Point(110, 170);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Location = new Point(200, 170);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(310, 210);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.Load += new EventHandler(this.frmDepartment_Load);
			this.Text = (info == null) ? "部门信息-新增" : "部门信息-编辑";
		}

		private void frmDepartment_Load(object sender, EventArgs e)
		{
			// 上级部门只能是一级部门
			foreach (DepartmentInfo dept in new ClsDepartment(Common.ConnString).LoadDepartment(Common.companyInfo.ID, false, false))
			{
				// Entries use the "[code]name" form, which GetIndex and btnOK_Click both rely on.
				this.cbSuperior.Items.Add("[" + dept.Code + "]" + dept.Name);
			}
			// The level is set before the superior box is filled in, because moving to the first
			// level clears the superior selection. A second-level department then switches to
			// index 1, which enables the box before its superior is selected.
			this.cbLevel.SelectedIndex = 0;
			if (this.Info != null)
			{
				this.txtCode.Text = this.Info.Code;
				this.txtCode.Enabled = false;
				this.txtName.Text = this.Info.Name;
				// Any level other than 2 is shown as first level.
				this.cbLevel.SelectedIndex = (this.Info.Level == 2) ? 1 : 0;
				// A superior that is not in the list gives -1, so nothing is selected.
				this.cbSuperior.SelectedIndex = Common.GetIndex(this.Info.Superior, this.cbSuperior);
				this.txtAnno.Text = this.Info.Annotation;
			}
		}

		private void cbLevel_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cbSuperior.Enabled = this.cbLevel.SelectedIndex == 1;
			if (!this.cbSuperior.Enabled)
			{
				this.cbSuperior.SelectedIndex = -1;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Only the code and the name are required. A second-level department with no superior
			// is accepted here.
			if (this.txtCode.Text.Trim() == "" || this.txtName.Text.Trim() == "")
			{
				Common.MessageBox("请输入部门编号和名称！", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DepartmentInfo info = new DepartmentInfo();
			info.Company = Common.companyInfo.ID;
			info.Code = this.txtCode.Text.Trim();
			info.Name = this.txtName.Text.Trim();
			info.Level = this.cbLevel.SelectedIndex + 1;
			// The code is taken from between the brackets: for "[01]财务", IndexOf(']') is 3, so
			// Substring(1, 2) gives "01".
			info.Superior = (this.cbSuperior.SelectedIndex < 0) ? "" : this.cbSuperior.Text.Substring(1, this.cbSuperior.Text.IndexOf(']') - 1);
			info.Annotation = this.txtAnno.Text;
			string msg;
			ClsDepartment department = new ClsDepartment(Common.ConnString);
			bool ok = (this.Info == null) ? department.Add(info, out msg) : department.Edit(info, out msg);
			// The service's message is shown either way. On failure the dialog stays open so the
			// input can be corrected.
			Common.MessageBox(msg, MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
			if (ok)
			{
				this.InfoChanged = true;
				base.Close();
			}
		}
	}
}
