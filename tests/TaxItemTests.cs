/*
 * Checks tax items and their rate brackets through the item list window and ClsTaxItems. The first
 * test edits a bracket in the rate dialog and reads the brackets back with ClsTaxRatio, the second
 * adds an item through the add dialog, and the third edits and locks an item, shows the list opens
 * no editor without a selected row, and checks that the structure screen's item box leaves the
 * locked item out.
 */
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ElveLor;
using LanmeLio;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class TaxItemTests
	{
		[Fact]
		public void ItemsListedWithDeduction_BracketChangeKept()
		{
			Db.Fresh();
			frmTaxitemInfo.Instance = null;
			frmTaxitemInfo f = frmTaxitemInfo.Instance;
			f.Show();
			C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "clInfo");
			// Row 1 is the first item, 100203, with deduction 2000.
			Assert.Equal("100203", grid.Rows[1][0]);
			Assert.Equal(2000m, grid.Rows[1][2]);
			Ui.Select(grid, 1);
			var texts = Ui.Answering(DialogResult.OK, () => Ui.Call(f, "SetTaxRatio"), d =>
			{
				C1FlexGrid[] grids = Ui.Get<C1FlexGrid[]>(d, "grids");
				// Nine brackets: Rows.Count minus the header row.
				Assert.Equal(9, grids[0].Rows.Count - 1);
				Assert.Equal(475m, grids[1].Rows[1][2]);
				// The first bracket's column 3 is set to 3 and saved; it comes back as that
				// bracket's Cess.
				grids[0].Rows[1][3] = 3m;
				Ui.Get<Button>(d, "btnSave").PerformClick();
				d.Close();
			});
			Assert.Equal(new[] { "税率信息保存成功！" }, texts);
			TaxRateCollection rates = new ClsTaxRatio(Common.ConnString).LoadTaxRatios("100203", "01");
			Assert.Equal(3m, rates[0].Cess);
			Assert.Equal(9, rates.Length);
			Assert.Equal(15375m, rates.taxRate(200000m).Deduct);
		}

		[Fact]
		public void TaxItemAddedThroughTheDialogIsListed()
		{
			Db.Fresh();
			frmTaxitemInfo.Instance = null;
			frmTaxitemInfo f = frmTaxitemInfo.Instance;
			f.Show();
			var texts = Ui.Answering(DialogResult.OK, () => Ui.Call(f, "Add"), d =>
			{
				Ui.Get<TextBox>(d, "txtID").Text = "100209";
				Ui.Get<TextBox>(d, "txtName").Text = "特许权使用费所得";
				Ui.Get<TextBox>(d, "txtDerate").Text = "800";
				Ui.Get<Button>(d, "btnOK").PerformClick();
			});
			Assert.Equal(new[] { "税目信息添加成功！" }, texts);
			Assert.Equal("特许权使用费所得", new ClsTaxItems(Common.ConnString).LoadTaxItems(false).Find("100209").Name);
		}

		[Fact]
		public void EditedItemKept_LockedOneLeftOutOfTheStructuresTaxItems()
		{
			Db.Fresh();
			ClsTaxItems ci = new ClsTaxItems(Common.ConnString);
			// 100211 is locked with new rate and free values, then read back; the active-only list
			// omits it.
			TaxItems t = ci.LoadTaxItems(false).Find("100211");
			t.Locked = true; t.Rate = 0.2m; t.Free = 0.5m;
			string msg;
			Assert.True(ci.Edit(t, out msg), msg);
			TaxItems back = ci.LoadTaxItems(false).Find("100211");
			Assert.Equal(new object[] { true, 0.5m, 0.2m }, new object[] { back.Locked, back.Free, back.Rate });
			Assert.Null(ci.LoadTaxItems(true).Find("100211"));

			// Editing from the list needs a selected item: no row, or a padding row, opens nothing.
			frmTaxitemInfo.Instance = null;
			frmTaxitemInfo list = frmTaxitemInfo.Instance;
			list.Show();
			DataGridView grid = Ui.Get<C1FlexGrid>(list, "clInfo");
			Form opened = null;
			// No current cell, then a row index past the end: neither Edit opens a dialog, so
			// opened stays null.
			grid.CurrentCell = null;
			Ui.Answering(DialogResult.OK, () => Ui.Call(list, "Edit"), d => { opened = d; d.Close(); });
			Ui.Select(grid, grid.Rows.Count);
			Ui.Answering(DialogResult.OK, () => Ui.Call(list, "Edit"), d => { opened = d; d.Close(); });
			Assert.Null(opened);
			list.Close();

			frmSalaryStruct f = new frmSalaryStruct(null);
			f.Show();
			ComboBox items = Ui.Get<ComboBox>(f, "cbItem");
			// The item box lists entries as [code]name and leaves out the locked 100211.
			Assert.Contains("[100203]工资薪金所得", items.Items.Cast<string>());
			Assert.DoesNotContain(items.Items.Cast<string>(), i => i.StartsWith("[100211]"));
			f.Close();
		}
	}
}
