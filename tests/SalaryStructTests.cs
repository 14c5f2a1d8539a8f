/*
 * Checks salary structures end to end, through the structure screen, ClsSalaryStruct and the
 * structure list. One test builds a structure on screen and extends it, one ties structure
 * deletion to existing salary rows and taxpayer changes, and one locks and deletes from the list
 * grid. Each test calls Db.Fresh first and builds its own data.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ElveLor;
using LanmeLio;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class SalaryStructTests
	{
		[Fact]
		public void StructureCreatedThenExtendedThroughTheScreen()
		{
			Db.Fresh();
			frmSalaryStruct f = new frmSalaryStruct(null);
			f.Show();
			// Code 1 is stored as 01, as the later assertion on s.Code shows.
			Ui.Get<TextBox>(f, "txtCode").Text = "1";
			Ui.Get<TextBox>(f, "txtName").Text = "月工资";
			Ui.Get<Button>(f, "btnInit").PerformClick();
			Ui.Get<CheckBox>(f, "ckYlj").Checked = true;
			Assert.Equal(new[] { "工资结构信息添加成功！" }, Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(f, "btnSave").PerformClick()));
			f.Close();

			ClsSalaryStruct cs = new ClsSalaryStruct(Common.ConnString);
			SalStruct s = cs.LoadSalaryStructs(Common.companyInfo.ID, false)[0];
			Assert.Equal("01", s.Code);
			frmSalaryStruct e = new frmSalaryStruct(s);
			e.Show();
			Ui.Get<TextBox>(e, "txtItemName").Text = "奖金";
			// An empty derate is accepted when the item is added.
			Ui.Get<TextBox>(e, "txtDerate").Text = "";
			Ui.Get<Button>(e, "btnAdd").PerformClick();
			Assert.Equal(new[] { "工资结构信息修改成功！" }, Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(e, "btnSave").PerformClick()));

			s = cs.GetSalaryStructInfo(Common.companyInfo.ID, "01", false);
			// Seven items after the edit, the added one last as N06.
			Assert.Equal(7, s.StructItems.Length);
			Assert.Equal("N06", s.StructItems[6].Code);
			// Order looks an item up by column name: SalYLJ is at 6 and an unknown column gives 0.
			Assert.Equal(6, s.StructItems.Order("SalYLJ"));
			Assert.Equal(0, s.StructItems.Order("SalN99"));
			// Items read back from the store are no longer flagged new.
			Assert.False(s.StructItems[6].IsNew);
			// The query succeeds only if the new column exists in fixsalary0101, and it holds no
			// values yet.
			Assert.Equal(0L, Db.Scalar("select count(SalN06) from fixsalary0101"));
			// An empty code yields a structure with no items, not null.
			Assert.Empty(cs.GetSalaryStructInfo(Common.companyInfo.ID, "", false).StructItems);
		}

		[Fact]
		public void DeleteRefusedWhileSalaryDataExists_TaxpayerChangesFollow()
		{
			Db.Fresh();
			Db.Dept("001");
			string msg;
			TaxpayerInfo p = new TaxpayerInfo();
			p.CompanyID = Common.companyInfo.ID; p.Code = "0001"; p.Name = "张三"; p.IDCard = "110101198001020011"; p.Department = "001";
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			tp.Add(p, out msg);
			SalStruct s = new SalStruct();
			s.Company = Common.companyInfo.ID; s.Code = "00"; s.Name = "工资"; s.TaxItem = "100203";
			s.StructItems.Add(new StructItem { Code = "N01", Name = "基本工资", Modulus = 1, Order = 1 });
			ClsSalaryStruct cs = new ClsSalaryStruct(Common.ConnString);
			Assert.True(cs.Add(s, out msg), msg);
			// A second Add with the same code is refused.
			Assert.False(cs.Add(s, out msg));

			// After ChangeStatus the structure drops out of the active list but is still listed,
			// locked, in the full one.
			Assert.True(cs.ChangeStatus(s.Company, "00", out msg));
			Assert.Equal(0, cs.LoadSalaryStructs(s.Company, true).Length);
			Assert.True(cs.LoadSalaryStructs(s.Company, false)[0].Locked);

			// One salary row for taxpayer 0001 is enough to make the structure undeletable.
			Db.Scalar("insert into salary0100 (taxpayer, putno, SalN01) values ('0001', '1', 100)");
			p.Code = "0002";
			// Changing the taxpayer's code carries through to the salary rows.
			Assert.True(tp.Edit("0001", p, out msg), msg);
			Assert.Equal("0002", Db.Scalar("select taxpayer from salary0100"));
			Assert.False(cs.Delete(s.Company, "00", out msg));
			Assert.Equal("该工资结构已经存在工资数据，不能删除！", msg);
			// Once the taxpayer is deleted the structure delete succeeds and its salary table is
			// dropped.
			Assert.True(tp.Delete(s.Company, "0002", out msg), msg);
			Assert.True(cs.Delete(s.Company, "00", out msg), msg);
			Assert.Equal(0L, Db.Scalar("select count(*) from sqlite_master where name like '%salary0100'"));
		}

		[Fact]
		public void StructuresListedLockedAndDeletedFromTheList()
		{
			Db.Fresh();
			SalStruct s = new SalStruct();
			s.Company = Common.companyInfo.ID; s.Code = "01"; s.Name = "月工资"; s.TaxItem = "100203";
			s.StructItems.Add(new StructItem { Code = "N01", Name = "基本工资", Modulus = 1, Order = 1 });
			string msg;
			Assert.True(new ClsSalaryStruct(Common.ConnString).Add(s, out msg), msg);
			frmSalaryStructInfo.Instance = null;
			frmSalaryStructInfo f = frmSalaryStructInfo.Instance;
			f.Show();
			C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "clInfo");
			// Row 0 is the header, so the first structure is row 1.
			Assert.Equal("月工资", grid.Rows[1][1]);
			Ui.Select(grid, 1);
			Ui.Call(f, "ChangeStatus");
			// A locked structure is drawn in red.
			Assert.Equal(System.Drawing.Color.Red, grid.Rows[1].StyleNew.ForeColor);
			Ui.Select(grid, 1);
			// Delete asks for confirmation and goes ahead on Yes; the row loses its UserData and
			// the table is left empty.
			Assert.Equal(new[] { "您确定要删除选中的工资结构吗？" }, Ui.Answering(DialogResult.Yes, () => Ui.Call(f, "Delete")));
			Assert.Null(grid.Rows[1].UserData);
			Assert.Equal(0L, Db.Scalar("select count(*) from salarystruct_info"));
		}
	}
}
