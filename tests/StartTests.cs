/*
 * Exercises start-up and master data: login and password, schema creation, company and option
 * storage, taxpayers and foreigners. Most tests call ClsSystem, ClsTaxpayer and ClsForeigner
 * directly; the login test clicks through frmLogin instead. Payer builds the taxpayer most tests
 * add, varying only code, ID number and department.
 */
using System.Data;
using System.Windows.Forms;
using ElveLor;
using LanmeLio;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class StartTests
	{
		static TaxpayerInfo Payer(string code, string idnum, string dept)
		{
			TaxpayerInfo p = new TaxpayerInfo();
			p.CompanyID = Common.companyInfo.ID; p.Code = code; p.Name = "张" + code; p.IDCard = idnum; p.Department = dept;
			// Fixed birthday, derate 100, rate 30 and ways 2 let tests compare what is read back.
			p.Birthday = new System.DateTime(1980, 1, 2); p.Sexy = "男"; p.Derate = 100; p.Rate = 30; p.Ways = 2;
			return p;
		}

		[Fact]
		public void Login_EmptyPasswordOpens_WrongOneRefusedAndStays()
		{
			Db.Fresh();
			frmLogin login = new frmLogin();
			login.Show();
			// A non-empty password is refused with a message; the form stays visible and reports
			// Canceled.
			Ui.Get<TextBox>(login, "txtLogin").Text = "x";
			var texts = Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(login, "button1").PerformClick());
			Assert.Equal(new[] { "您输入的密码错误！" }, texts);
			Assert.True(login.Canceled);
			Assert.True(login.Visible);
			// An empty password then logs in and hides the form.
			Ui.Get<TextBox>(login, "txtLogin").Text = "";
			Ui.Get<Button>(login, "button1").PerformClick();
			Assert.False(login.Canceled);
			Assert.False(login.Visible);
		}

		[Fact]
		public void ChangedPasswordIsTheOneThatLogsIn()
		{
			Db.Fresh();
			ClsSystem sys = new ClsSystem(Common.ConnString);
			// After saving, the encoding of the new password passes and the empty one no longer
			// does.
			Assert.True(sys.SaveLoginInfo(Common.EncodePassword("秘密1")));
			Assert.True(sys.CheckLogin(Common.EncodePassword("秘密1")));
			Assert.False(sys.CheckLogin(Common.EncodePassword("")));
		}

		[Fact]
		public void StartCreatesAndUpgradesTheSchema()
		{
			Db.Fresh();
			ClsSystem sys = new ClsSystem(Common.ConnString);
			// Existing tables need no creation; a missing table, or a database file in a folder
			// that does not exist, does.
			Assert.False(sys.NeedCreateTable("WebDeclare_Detail"));
			Assert.False(sys.NeedCreateTable("foreigner_info"));
			Assert.True(sys.NeedCreateTable("no_such_table"));
			Assert.True(new ClsSystem("Data Source=" + System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no_such_dir", "x.db")).NeedCreateTable("WebDeclare_Detail"));
			// The two count queries pass only if the paiedtax and type columns exist, and both
			// columns hold no values.
			Assert.Equal(2000m, System.Convert.ToDecimal(Db.Scalar("select dderate from taxitem_info where did='100203'")));
			Assert.Equal(0L, Db.Scalar("select count(*) from other_tax_put_list where paiedtax is not null"));
			Assert.Equal(0L, Db.Scalar("select count(*) from websend_list where type is not null"));
		}

		[Fact]
		public void CompanyAndOptionsAreKept()
		{
			Db.Fresh();
			ClsSystem sys = new ClsSystem(Common.ConnString);
			CompanyInfo co = sys.GetCompanyInfo(Common.CompanyName);
			co.Tel = "0571-1234567";
			Assert.True(sys.SaveCompanyInfo(co));
			Assert.Equal("0571-1234567", sys.GetCompanyInfo(Common.CompanyName).Tel);
			CompanyInfo other = new CompanyInfo();
			other.Name = "新单位";
			Assert.True(sys.SaveCompanyInfo(other));
			// A new company takes the code after the highest one: 01 gives 02, and once 02 is
			// renamed 03 the next is 04, not 03.
			Assert.Equal("02", sys.GetCompanyInfo("新单位").ID);
			Db.Scalar("update company_info set co_code='03' where co_code='02'");
			CompanyInfo third = new CompanyInfo();
			third.Name = "第三单位";
			Assert.True(sys.SaveCompanyInfo(third));
			Assert.Equal("04", sys.GetCompanyInfo("第三单位").ID);
			// An unknown name gives null.
			Assert.Null(sys.GetCompanyInfo("无此单位"));

			SysConfig cfg = sys.GetSysConfig(co.ID);
			cfg.CurrentId = 42; cfg.AutoID = false;
			// Options round-trip per company.
			Assert.True(sys.SaveSysConfig(co.ID, cfg));
			SysConfig back = sys.GetSysConfig(co.ID);
			Assert.Equal(42, back.CurrentId);
			Assert.False(back.AutoID);
		}

		[Fact]
		public void AddedTaxpayerIsListedAndFound()
		{
			Db.Fresh();
			Db.Dept("001");
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			string msg;
			Assert.True(tp.Add(Payer("0001", "110101198001020011", "001"), out msg), msg);
			TaxpayerInfoCollection all = tp.LoadTaxPayer(Common.companyInfo.ID, false);
			Assert.Equal(1, all.Length);
			Assert.Equal("部门001", all[0].DepartmentName);
			TaxpayerInfo p = tp.GetTaxPayer(Common.companyInfo.ID, "0001");
			Assert.Equal(100m, p.Derate);
			Assert.Equal(new System.DateTime(1980, 1, 2), p.Birthday);
			Assert.Equal("0001", tp.Search(Common.companyInfo.ID, "", "", "", "110101198001020011")[0].Code);
			// An unknown code gives a TaxpayerInfo with a null Code rather than null.
			Assert.Null(tp.GetTaxPayer(Common.companyInfo.ID, "9999").Code);
		}

		[Fact]
		public void EditLockDeleteTaxpayer()
		{
			Db.Fresh();
			Db.Dept("001");
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			string msg;
			tp.Add(Payer("0001", "110101198001020011", "001"), out msg);
			TaxpayerInfo p = Payer("0005", "110101198001020011", "001");
			p.IsDo = true;
			// Edit under the old code 0001 moves the taxpayer to 0005, keeping the same ID number.
			Assert.True(tp.Edit("0001", p, out msg), msg);
			Assert.True(tp.GetTaxPayer(Common.companyInfo.ID, "0005").IsDo);
			// Status 1 locks the taxpayer: the list with true as the third argument leaves it out,
			// false keeps it.
			Assert.True(tp.ChangeStatus(Common.companyInfo.ID, "0005", 1, out msg));
			Assert.Equal(0, tp.LoadTaxPayer(Common.companyInfo.ID, false, true, "").Length);
			Assert.Equal(1, tp.LoadTaxPayer(Common.companyInfo.ID, false, false, "").Length);
			Assert.True(tp.Delete(Common.companyInfo.ID, "0005", out msg), msg);
			Assert.Null(tp.GetTaxPayer(Common.companyInfo.ID, "0005").Code);
		}

		[Fact]
		public void EditRolledBackWhenTheNewIdNumberIsTaken()
		{
			Db.Fresh();
			Db.Dept("001");
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			string msg;
			tp.Add(Payer("0001", "110101198001020011", "001"), out msg);
			tp.Add(Payer("0002", "110101198001020038", "001"), out msg);
			TaxpayerInfo p = Payer("0002", "110101198001020011", "001");
			// The edit fails because 0001 already holds that ID number, and 0002 keeps its old
			// one.
			Assert.False(tp.Edit("0002", p, out msg));
			Assert.Equal("110101198001020038", tp.GetTaxPayer(Common.companyInfo.ID, "0002").IDCard);
		}

		[Fact]
		public void BatchSettingsIdChangesAndReset()
		{
			Db.Fresh();
			Db.Dept("001");
			ClsTaxpayer tp = new ClsTaxpayer(Common.ConnString);
			string msg;
			tp.Add(Payer("0001", "110101198001020011", "001"), out msg);
			// Settings come as strings: True, True, ways 1 and rate 500 apply to department 001's
			// taxpayers.
			Assert.True(tp.BatchEdit(Common.companyInfo.ID, "001", "True", "True", "1", "500"));
			TaxpayerInfo p = tp.GetTaxPayer(Common.companyInfo.ID, "0001");
			Assert.True(p.IsYear && p.IsDo);
			Assert.Equal(1, p.Ways);
			Assert.Equal(500m, p.Rate);

			// The change record carries the company's Num, not its ID, with the new number.
			Assert.True(tp.IdnumChanged(Common.companyInfo.ID, "110101198001020011", "110101198001020038"));
			DataTable changes = tp.GetIdChangeData(Common.companyInfo.ID);
			Assert.Equal(Common.companyInfo.Num, changes.Rows[0]["company"].ToString());
			Assert.Equal("110101198001020038", changes.Rows[0]["newnum"].ToString());

			// Locking sets UpStatus to 1; ResetTaxPayerChange puts it back to 0.
			tp.ChangeStatus(Common.companyInfo.ID, "0001", 1, out msg);
			Assert.Equal(1, tp.LoadTaxPayerEx(Common.companyInfo.ID)[0].UpStatus);
			tp.ResetTaxPayerChange(Common.companyInfo.ID);
			Assert.Equal(0, tp.LoadTaxPayerEx(Common.companyInfo.ID)[0].UpStatus);
		}

		[Fact]
		public void ForeignerSavedRenamedAndDeleted()
		{
			Db.Fresh();
			ClsForeigner fr = new ClsForeigner(Common.ConnString);
			ForeignerInfo f = new ForeignerInfo();
			f.TaxpayerID = Common.companyInfo.ID; f.FIDNum = "P1234"; f.FName = "史密斯"; f.FNationality = 3;
			f.FBirthday = new System.DateTime(1970, 5, 6); f.MSalarysIn = 12000m;
			string msg;
			// An empty old key adds; passing the old number P1234 then renames the record to
			// P5678.
			Assert.True(fr.Save("", f, out msg), msg);
			f.FIDNum = "P5678";
			Assert.True(fr.Save("P1234", f, out msg), msg);
			ForeignerInfo back = fr.GetForeignerInfo(Common.companyInfo.ID, "P5678");
			Assert.Equal(12000m, back.MSalarysIn);
			Assert.Equal(new System.DateTime(1970, 5, 6), back.FBirthday);
			Assert.Equal(3, fr.LoadForeigners(Common.companyInfo.ID)[0].FNationality);
			Assert.Equal(new System.DateTime(1970, 5, 6), fr.LoadForeigners(Common.companyInfo.ID)[0].FBirthday);
			Assert.Equal(12000m, fr.LoadForeigners(Common.companyInfo.ID)[0].MSalarysIn);
			// A row inserted without salary or birthday still loads, its salary read as 0.
			Db.Scalar("insert into foreigner_info (taxpayerid, fidnum, fname) values ('" + Common.companyInfo.ID + "', 'P9', '琼斯')");
			Assert.Equal("琼斯", fr.LoadForeigners(Common.companyInfo.ID)[1].FName);
			Assert.Equal(0m, fr.GetForeignerInfo(Common.companyInfo.ID, "P9").MSalarysIn);
			Db.Scalar("delete from foreigner_info where fidnum='P9'");
			Assert.Equal(1, fr.LoadForeigners(Common.companyInfo.ID).Length);
			Assert.True(fr.Delete(Common.companyInfo.ID, "P5678", out msg), msg);
			Assert.Equal(0, fr.LoadForeigners(Common.companyInfo.ID).Length);
		}
	}
}
