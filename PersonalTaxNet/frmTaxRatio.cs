/*
 * Editor for a tax item's two bracket tables. payWays[i], grids[i] and the captions share index i.
 * Load fills each grid from ClsTaxRatio.LoadTaxRatios. grid_Enter records the grid last entered,
 * so the add and delete buttons act on that grid. Save rebuilds each table from its grid rows and
 * calls ClsTaxRatio.Save once per table, stopping at the first failure.
 */
namespace PersonalTaxNet
{
	using C1.Win.C1FlexGrid;
	using ElveLor;
	using LanmeLio;
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 税率设置：一个税目的 "01" 标准税率表和 "02" 单位承担税款时的换算税率表。
	/// </summary>
	public class frmTaxRatio : Form
	{
		private string itemID;
		private string[] payWays = new string[] { "01", "02" };
		private C1FlexGrid[] grids = new C1FlexGrid[2];
		private Button btnAddRow = new Button();
		private Button btnDelRow = new Button();
		private Button btnSave = new Button();
		private Button btnClose = new Button();
		/// <summary>
		/// Starts on the first grid, so the buttons work before either grid has been entered.
		/// </summary>
		private C1FlexGrid current;

		public frmTaxRatio(string itemID, string itemName)
		{
			this.itemID = itemID;
			string[] captions = new string[] { "标准税率表", "单位承担税款换算税率表" };
			for (int i = 0; i < 2; i++)
			{
				Label label = new Label();
				label.Text = captions[i];
				label.Location = new Point(8, 8 + i * 200);
				label.Size = new Size(300, 17);
				this.grids[i] = new C1FlexGrid();
				this.grids[i].ColumnInfo = "5,0,0,0,0,75,Columns:0{Width:50;Name:\"clNo\";Caption:\"级次\";DataType:System.Int32;}\t1{Width:110;Name:\"clMin\";Caption:\"下限(不含)\";DataType:System.Decimal;}\t2{Width:110;Name:\"clMax\";Caption:\"上限(含)\";DataType:System.Decimal;}\t3{Width:80;Name:\"clCess\";Caption:\"税率(%)\";DataType:System.Decimal;}\t4{Width:100;Name:\"clDeduct\";Caption:\"速算扣除数\";DataType:System.Decimal;}\t";
				this.grids[i].Location = new Point(8, 28 + i * 200);
				this.grids[i].Size = new Size(470, 170);
				this.grids[i].Enter += new EventHandler(this.grid_Enter);
				base.Controls.Add(label);
				base.Controls.Add(this.grids[i]);
			}
			this.current = this.grids[0];
			Button[] buttons = new Button[] { this.btnAddRow, this.btnDelRow, this.btnSave, this.btnClose };
			string[] texts = new string[] { "增加级次(&A)", "删除级次(&D)", "保存(&S)", "关闭(&C)" };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Text = texts[i];
				buttons[i].Location = new Point(30 + i * 110, 412);
				buttons[i].Size = new Size(90, 25);
				base.Controls.Add(buttons[i]);
			}
			this.btnAddRow.Click += new EventHandler(this.btnAddRow_Click);
			this.btnDelRow.Click += new EventHandler(this.btnDelRow_Click);
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			base.ClientSize = new Size(486, 448);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.Load += new EventHandler(this.frmTaxRatio_Load);
			this.Text = "税率设置-[" + itemID + "]" + itemName;
		}

		private void frmTaxRatio_Load(object sender, EventArgs e)
		{
			ClsTaxRatio ratio = new ClsTaxRatio(Common.ConnString);
			for (int i = 0; i < 2; i++)
			{
				TaxRateCollection rates = ratio.LoadTaxRatios(this.itemID, this.payWays[i]);
				// Resetting to the header row discards any earlier rows; a null result leaves the
				// table with no brackets.
				this.grids[i].Rows.Count = 1;
				for (int j = 0; rates != null && j < rates.Length; j++)
				{
					Row row = this.grids[i].Rows.Add();
					row[0] = rates[j].Order;
					row[1] = rates[j].MinIncome;
					row[2] = rates[j].MaxIncome;
					row[3] = rates[j].Cess;
					row[4] = rates[j].Deduct;
				}
			}
		}

		private void grid_Enter(object sender, EventArgs e)
		{
			this.current = (C1FlexGrid)sender;
		}

		private void btnAddRow_Click(object sender, EventArgs e)
		{
			// last is the index of the final row; it is 0 when only the header exists.
			int last = this.current.Rows.Count - 1;
			Row row = this.current.Rows.Add();
			row[0] = last + 1;
			// The new lower bound chains on from the previous upper bound. Example: with brackets
			// 1 and 2 present, last is 2, so the new row gets level 3 and its lower bound copies
			// row 2's upper bound. On an empty grid it starts at 0.
			row[1] = (last > 0) ? this.current.Rows[last][2] : 0m;
			row[2] = row[3] = row[4] = 0m;
		}

		private void btnDelRow_Click(object sender, EventArgs e)
		{
			// The header row is never removed. Only the last bracket goes, so the remaining levels
			// stay numbered 1..n.
			if (this.current.Rows.Count > 1)
			{
				this.current.Rows.Remove(this.current.Rows.Count - 1);
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			ClsTaxRatio ratio = new ClsTaxRatio(Common.ConnString);
			string msg = "";
			for (int i = 0; i < 2; i++)
			{
				TaxRateCollection rates = new TaxRateCollection();
				for (int j = 1; j < this.grids[i].Rows.Count; j++)
				{
					TaxRate rate = new TaxRate();
					// Level is renumbered from the row position, so any value typed in column 0 is
					// ignored.
					rate.Order = j;
					// Convert.ToDecimal turns an empty (null) cell into 0. Text that is not a
					// number throws.
					rate.MinIncome = Convert.ToDecimal(this.grids[i].Rows[j][1]);
					rate.MaxIncome = Convert.ToDecimal(this.grids[i].Rows[j][2]);
					rate.Cess = Convert.ToDecimal(this.grids[i].Rows[j][3]);
					rate.Deduct = Convert.ToDecimal(this.grids[i].Rows[j][4]);
					rates.Add(rate);
				}
				// Each table is saved by its own call, so "01" may already be stored when "02"
				// fails.
				if (!ratio.Save(this.itemID, this.payWays[i], rates, out msg))
				{
					Common.MessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			// Only the message from the last successful save is shown.
			Common.MessageBox(msg);
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
}
