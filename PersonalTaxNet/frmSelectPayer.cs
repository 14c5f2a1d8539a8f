/*
 * Dialog that lists the current company's taxpayers from ClsTaxpayer.LoadTaxPayer with check boxes
 * and hands the checked ones back. Each row keeps its TaxpayerInfo in Tag. OK copies the checked
 * tags into ReturnVal, sets Selected and closes. Callers read Selected and ReturnVal after
 * ShowDialog returns.
 */
namespace PersonalTaxNet
{
	using ElveLor;
	using LanmeLio;
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 选择纳税人：列出本单位未锁定的纳税人，勾选后确定。
	/// </summary>
	public class frmSelectPayer : Form
	{
		/// <summary>
		/// Only btnOK sets this, so Cancel, Escape or closing the window leave it false.
		/// </summary>
		public bool Selected = false;
		/// <summary>
		/// Stays null until OK is pressed. It is an empty collection when OK is pressed with
		/// nothing checked.
		/// </summary>
		public TaxpayerInfoCollection ReturnVal;
		private ListView lvPayer = new ListView();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public frmSelectPayer()
		{
			this.lvPayer.Location = new Point(12, 12);
			this.lvPayer.Size = new Size(420, 300);
			this.lvPayer.View = View.Details;
			this.lvPayer.CheckBoxes = true;
			this.lvPayer.FullRowSelect = true;
			this.lvPayer.Columns.Add("工号", 80, HorizontalAlignment.Left);
			this.lvPayer.Columns.Add("姓名", 90, HorizontalAlignment.Left);
			this.lvPayer.Columns.Add("部门", 110, HorizontalAlignment.Left);
			this.lvPayer.Columns.Add("证照号码", 135, HorizontalAlignment.Left);
			this.btnOK.Text = "确定(&S)";
			this.btnOK.Location = new Point(260, 322);
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Location = new Point(350, 322);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			base.Controls.Add(this.lvPayer);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(444, 358);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.Load += new EventHandler(this.frmSelectPayer_Load);
			this.Text = "选择纳税人";
		}

		private void frmSelectPayer_Load(object sender, EventArgs e)
		{
			// A null result is allowed; the loop guard then leaves the list empty.
			TaxpayerInfoCollection payers = new ClsTaxpayer(Common.ConnString).LoadTaxPayer(Common.companyInfo.ID, false, true, "");
			for (int i = 0; payers != null && i < payers.Length; i++)
			{
				ListViewItem item = new ListViewItem(new string[] { payers[i].Code, payers[i].Name, payers[i].DepartmentName, payers[i].IDCard });
				// Tag holds the whole object, so btnOK_Click returns the loaded objects without
				// any further lookup.
				item.Tag = payers[i];
				this.lvPayer.Items.Add(item);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.ReturnVal = new TaxpayerInfoCollection();
			foreach (ListViewItem item in this.lvPayer.CheckedItems)
			{
				this.ReturnVal.Add((TaxpayerInfo)item.Tag);
			}
			// btnOK has no DialogResult, so callers must test Selected rather than the dialog
			// result.
			this.Selected = true;
			base.Close();
		}
	}
}
