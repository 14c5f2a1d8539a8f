using System.Windows.Forms;
using ElveLor;
using LanmeLio;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class SalaryStructTests
	{
		[Fact]
		public void J8_J9_J10_StructureCreatedThenExtendedThroughTheScreen()
		{
			Db.Fresh();
			frmSalaryStruct f = new frmSalaryStruct(null);
			f.Show();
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
			Ui.Get<Button>(e, "btnAdd").PerformClick();
			Assert.Equal(new[] { "工资结构信息修改成功！" }, Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(e, "btnSave").PerformClick()));

			s = cs.GetSalaryStructInfo(Common.companyInfo.ID, "01", false);
			Assert.Equal(7, s.StructItems.Length);
			Assert.Equal("N06", s.StructItems[6].Code);
			Assert.Equal(6, s.StructItems.Order("SalYLJ"));
			Assert.False(s.StructItems[6].IsNew);
			Assert.Equal(0L, Db.Scalar("select count(SalN06) from fixsalary0101"));
			Assert.Empty(cs.GetSalaryStructInfo(Common.companyInfo.ID, "", false).StructItems);
		}

		[Fact]
		public void J11_J12_DeleteRefusedWhileSalaryDataExists_TaxpayerChangesFollow()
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
			Assert.False(cs.Add(s, out msg));

			Assert.True(cs.ChangeStatus(s.Company, "00", out msg));
			Assert.Equal(0, cs.LoadSalaryStructs(s.Company, true).Length);
			Assert.True(cs.LoadSalaryStructs(s.Company, false)[0].Locked);

			Db.Scalar("insert into salary0100 (taxpayer, putno, SalN01) values ('0001', '1', 100)");
			p.Code = "0002";
			Assert.True(tp.Edit("0001", p, out msg), msg);
			Assert.Equal("0002", Db.Scalar("select taxpayer from salary0100"));
			Assert.False(cs.Delete(s.Company, "00", out msg));
			Assert.Equal("该工资结构已经存在工资数据，不能删除！", msg);
			Assert.True(tp.Delete(s.Company, "0002", out msg), msg);
			Assert.True(cs.Delete(s.Company, "00", out msg), msg);
			Assert.Equal(0L, Db.Scalar("select count(*) from sqlite_master where name like '%salary0100'"));
		}

		[Fact]
		public void J13_J15_TaxItemsAddedEditedAndLockedOnesLeftOut()
		{
			Db.Fresh();
			ClsTaxItems ci = new ClsTaxItems(Common.ConnString);
			TaxItems t = new TaxItems();
			t.ID = "100299"; t.Name = "其他所得"; t.Derate = 800; t.Rate = 0.2m; t.Locked = true;
			string msg;
			Assert.True(ci.Add(t, out msg), msg);
			Assert.Null(ci.LoadTaxItems(true).Find("100299"));
			t.Locked = false; t.Free = 0.5m;
			Assert.True(ci.Edit(t, out msg), msg);
			TaxItems back = ci.LoadTaxItems(true).Find("100299");
			Assert.Equal(0.2m, back.Rate);
			Assert.Equal(0.5m, back.Free);
			Assert.Equal(800m, ci.GetDerate("100299"));
			Assert.Equal(0m, ci.GetDerate("999999"));
		}
	}
}
