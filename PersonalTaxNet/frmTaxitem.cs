/*
 * Dialog to add or edit one tax item. The constructor lays out six labelled boxes and two check
 * boxes, then fills them when an item is passed in. OK parses the three amounts, requires a
 * 6-character code and a name, and builds a fresh TaxItems. It calls ClsTaxItems.Add when the
 * dialog was opened with null, and Edit otherwise. InfoChanged turns true only after a successful
 * save, for the caller to read once the dialog closes.
 */
namespace PersonalTaxNet
{
	using ElveLor;
	using LanmeLio;
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 税目信息新增/编辑对话框：传入 null 为新增，传入税目为编辑（编码不可改）。
	/// </summary>
	public class frmTaxitem : Form
	{
		private TextBox txtID = new TextBox();
		private TextBox txtName = new TextBox();
		private TextBox txtDerate = new TextBox();
		private TextBox txtRate = new TextBox();
		private TextBox txtFree = new TextBox();
		private TextBox txtAnno = new TextBox();
		private CheckBox chkLocked = new CheckBox();
		private CheckBox chkCanStat = new CheckBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();
		/// <summary>
		/// Used only to pick Add or Edit. The values actually saved always come from the form's
		/// controls.
		/// </summary>
		private TaxItems Info;
		public bool InfoChanged = false;

		public frmTaxitem(TaxItems info)
		{
			this.Info = info;
			string[] captions = new string[] { "税目编码：", "税目名称：", "费用扣除额：", "扣除比例：", "减免比例：", "备    注：" };
			TextBox[] boxes = new TextBox[] { this.txtID, this.txtName, this.txtDerate, this.txtRate, this.txtFree, this.txtAnno };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new Point(16, 19 + i * 30);
				label.Size = new Size(80, 17);
				boxes[i].Location = new Point(98, 16 + i * 30);
				boxes[i].Size = new Size(200, 21);
				base.Controls.Add(label);
				base.Controls.Add(boxes[i]);
			}
			this.txtID.MaxLength = 6;
			// Starting at "0" lets the three amounts parse when the user leaves them untouched.
			this.txtDerate.Text = this.txtRate.Text = this.txtFree.Text = "0";
			this.chkLocked.Text = "锁定";
			this.chkLocked.Location = new Point(98, 196);
			this.chkCanStat.Text = "参与统计";
			this.chkCanStat.Location = new Point(200, 196);
			this.chkCanStat.Checked = true;
			this.btnOK.Text = "确定(&S)";
			this.btnOK.Location = new Point(118, 232);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Location = new Point(208, 232);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			base.Controls.AddRange(new Control[] { this.chkLocked, this.chkCanStat, this.btnOK, this.btnCancel });
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(318, 270);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = (info == null) ? "税目信息-新增" : "税目信息-编辑";
			if (info != null)
			{
				this.txtID.Text = info.ID;
				// In edit mode the code box is filled from the item and disabled, so OK sends the
				// same code to Edit.
				this.txtID.Enabled = false;
				this.txtName.Text = info.Name;
				this.txtDerate.Text = info.Derate.ToString();
				this.txtRate.Text = info.Rate.ToString();
				this.txtFree.Text = info.Free.ToString();
				this.txtAnno.Text = info.Annotation;
				this.chkLocked.Checked = info.Locked;
				this.chkCanStat.Checked = info.CanStat;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A new object is built, so any TaxItems field that this form does not set keeps its
			// default rather than the edited item's value.
			TaxItems info = new TaxItems();
			try
			{
				// decimal.Parse follows the current culture. A failure in any one of the three
				// boxes shows the same message and saves nothing.
				info.Derate = decimal.Parse(this.txtDerate.Text);
				info.Rate = decimal.Parse(this.txtRate.Text);
				info.Free = decimal.Parse(this.txtFree.Text);
			}
			catch
			{
				Common.MessageBox("请输入正确的数值！", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The length is checked after trimming. For example, "10010 " trims to 5 characters
			// and is rejected.
			if (this.txtID.Text.Trim().Length != 6 || this.txtName.Text.Trim() == "")
			{
				Common.MessageBox("请输入6位税目编码和税目名称！", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			info.ID = this.txtID.Text.Trim();
			info.Name = this.txtName.Text.Trim();
			// Unlike the code and name, the note is stored untrimmed.
			info.Annotation = this.txtAnno.Text;
			info.Locked = this.chkLocked.Checked;
			info.CanStat = this.chkCanStat.Checked;
			string msg;
			ClsTaxItems items = new ClsTaxItems(Common.ConnString);
			bool ok = (this.Info == null) ? items.Add(info, out msg) : items.Edit(info, out msg);
			// The result message is shown in both cases. On failure the dialog stays open with the
			// input kept, so the user can correct it.
			Common.MessageBox(msg, MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
			if (ok)
			{
				this.InfoChanged = true;
				base.Close();
			}
		}
	}
}
