/*
 * The caller sets ColsName and Print, with matching lengths, before showing this dialog. Load
 * lists each column, checked as in Print, and then sets Print to null. That way Cancel or the
 * window's close box leaves Print null. OK rebuilds Print from the current check marks.
 */
namespace PersonalTaxNet
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 打印列设置：勾选要打印的列。确定时 Print 为各列的勾选状态，取消时为 null。
	/// </summary>
	public class frmPrintSet : Form
	{
		public string[] ColsName;
		public bool[] Print;
		private CheckedListBox lbCols = new CheckedListBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public frmPrintSet()
		{
			this.lbCols.Location = new Point(12, 12);
			this.lbCols.Size = new Size(220, 260);
			this.lbCols.CheckOnClick = true;
			this.btnOK.Text = "确定(&S)";
			this.btnOK.Location = new Point(40, 282);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Location = new Point(130, 282);
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			base.Controls.Add(this.lbCols);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.ClientSize = new Size(244, 318);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.Load += new EventHandler(this.frmPrintSet_Load);
			this.Text = "打印设置";
		}

		private void frmPrintSet_Load(object sender, EventArgs e)
		{
			// Print must be at least as long as ColsName, since it is indexed by the same i.
			for (int i = 0; i < this.ColsName.Length; i++)
			{
				// An unnamed column is shown by its 1-based position: index 2 becomes "第3列".
				this.lbCols.Items.Add(this.ColsName[i] == null || this.ColsName[i] == "" ? "第" + (i + 1) + "列" : this.ColsName[i], this.Print[i]);
			}
			this.Print = null;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The length comes from the list, which holds one item per entry of ColsName.
			this.Print = new bool[this.lbCols.Items.Count];
			for (int i = 0; i < this.Print.Length; i++)
			{
				this.Print[i] = this.lbCols.GetItemChecked(i);
			}
			base.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
}
