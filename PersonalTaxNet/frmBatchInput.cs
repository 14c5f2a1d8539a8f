/*
 * This dialog asks for a row range, a column range and a number to fill in. The caller reads Input
 * and the public fields after it closes. The four range boxes are built in one loop from parallel
 * arrays. OK parses the number and orders each range so that begin is not greater than end. Cancel
 * closes without setting Input, so it stays false.
 */
namespace PersonalTaxNet
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 批量输入：把一个数值填入起止行、起止列（含）围成的区域。
	/// </summary>
	public class frmBatchInput : Form
	{
		/// <summary>
		/// This is true only after OK has accepted a valid number.
		/// </summary>
		public bool Input = false;
		public int BeginRow;
		public int EndRow;
		public int BeginCol;
		public int EndCol;
		public decimal InputData;
		private NumericUpDown[] boxes = new NumericUpDown[4];
		private TextBox txtData = new TextBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		/// <summary>
		/// Note the argument order: column count first. By default the rows run from 1 to maxRow,
		/// and both column boxes start at currentCol.
		/// </summary>
		public frmBatchInput(int maxCol, int maxRow, int currentCol)
		{
			string[] captions = new string[] { "起始行：", "结束行：", "起始列：", "结束列：" };
			int[] max = new int[] { maxRow, maxRow, maxCol, maxCol };
			int[] values = new int[] { 1, maxRow, currentCol, currentCol };
			for (int i = 0; i < 4; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new Point(16, 19 + i * 30);
				label.Size = new Size(72, 17);
				this.boxes[i] = new NumericUpDown();
				this.boxes[i].Minimum = 1;
				// Maximum is kept at least 1 so that a zero count still gives a usable box. Value
				// is clamped into 1..Maximum: with maxRow 0 the box runs 1..1, and a currentCol of
				// 0 shows 1.
				this.boxes[i].Maximum = Math.Max(max[i], 1);
				this.boxes[i].Value = Math.Max(1, Math.Min(values[i], Math.Max(max[i], 1)));
				this.boxes[i].Location = new Point(90, 16 + i * 30);
				this.boxes[i].Size = new Size(120, 21);
				base.Controls.Add(label);
				base.Controls.Add(this.boxes[i]);
			}
			Label lbData = new Label();
			lbData.Text = "输入数值：";
			lbData.Location = new Point(16, 139);
			lbData.Size = new Size(72, 17);
			this.txtData.Location = new Point(90, 136);
			this.txtData.Size = new Size(120, 21);
			this.txtData.Text = "0";
			this.btnOK.Text = "确定(&S)";
			this.btnOK.Location = new Point(30, 172);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Location = new Point(120, 172);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			base.Controls.Add(lbData);
			base.Controls.Add(this.txtData);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(230, 210);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "批量输入";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// The number is parsed with the current culture. On failure the dialog stays open
				// and no field is changed.
				this.InputData = decimal.Parse(this.txtData.Text);
			}
			catch
			{
				Common.MessageBox("请输入正确的数值！", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The boxes may be reversed: start 5 and end 2 give BeginRow 2 and EndRow 5. All
			// values are 1-based.
			this.BeginRow = (int)Math.Min(this.boxes[0].Value, this.boxes[1].Value);
			this.EndRow = (int)Math.Max(this.boxes[0].Value, this.boxes[1].Value);
			this.BeginCol = (int)Math.Min(this.boxes[2].Value, this.boxes[3].Value);
			this.EndCol = (int)Math.Max(this.boxes[2].Value, this.boxes[3].Value);
			this.Input = true;
			base.Close();
		}
	}
}
