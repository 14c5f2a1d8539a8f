/*
 * Tests the department screen from start to finish. Each test resets the data, opens the screen,
 * and calls its Add, Edit, ChangeStatus and Delete methods by name through Ui.Call. It then checks
 * the grid clInfo, the message texts that Ui.Answering returns, and the department_info table.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

namespace PersonalTaxNet.Tests
{
	public class DepartmentTests
	{
		static frmDepartmentInfo Screen()
		{
			Db.Fresh();
			// Instance is cleared before it is read back, so each test uses the form the getter
			// hands out after the reset.
			frmDepartmentInfo.Instance = null;
			frmDepartmentInfo f = frmDepartmentInfo.Instance;
			f.Show();
			return f;
		}

		/// <summary>Opens the add or edit dialog through the screen and saves it with the given code and name.</summary>
		static System.Collections.Generic.List<string> Save(frmDepartmentInfo f, string method, string code, string name)
		{
			return Ui.Answering(DialogResult.OK, () => Ui.Call(f, method), d =>
			{
				if (code != null) Ui.Get<TextBox>(d, "txtCode").Text = code;
				// The code box must be enabled only when a code is passed in, so the Edit path
				// (code null) keeps the existing code.
				Assert.Equal(code != null, Ui.Get<TextBox>(d, "txtCode").Enabled);
				Ui.Get<TextBox>(d, "txtName").Text = name;
				Ui.Get<Button>(d, "btnOK").PerformClick();
				d.Close();
			});
		}

		[Fact]
		public void AddedDepartmentsAreListed_DuplicateCodeShowsTheRefusal()
		{
			frmDepartmentInfo f = Screen();
			C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "clInfo");
			Assert.Equal(new[] { "部门信息添加成功！" }, Save(f, "Add", "001", "财务部"));
			Save(f, "Add", "002", "销售部");
			Assert.Equal("财务部", grid.Rows[1][1]);
			Assert.Equal("002", grid.Rows[2][0]);
			// Rows with no UserData hold no record, so two adds leave no third data row.
			Assert.Null(grid.Rows[3].UserData);
			var texts = Save(f, "Add", "001", "重复部门");
			Assert.NotEqual("部门信息添加成功！", texts[0]);
			// The refused duplicate leaves the table at the two departments already saved.
			Assert.Equal(2L, Db.Scalar("select count(*) from department_info"));
		}

		[Fact]
		public void EditKeepsTheCodeAndSavesTheName()
		{
			frmDepartmentInfo f = Screen();
			C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "clInfo");
			Save(f, "Add", "001", "财务部");
			Ui.Select(grid, 1);
			Assert.Equal(new[] { "部门信息修改成功！" }, Save(f, "Edit", null, "财务处"));
			Assert.Equal("财务处", grid.Rows[1][1]);
		}

		[Fact]
		public void LockTurnsRedAndOffersUnlock_DeleteAsksFirst()
		{
			frmDepartmentInfo f = Screen();
			C1FlexGrid grid = Ui.Get<C1FlexGrid>(f, "clInfo");
			Save(f, "Add", "001", "财务部");
			Ui.Select(grid, 1);
			Ui.Call(f, "ChangeStatus");
			Assert.Equal(Color.Red, grid.Rows[1].StyleNew.ForeColor);
			Ui.Select(grid, 2);
			// The selection moves away and back so the context menu is refreshed for the
			// now-locked row, and item 3 then offers unlock.
			Ui.Select(grid, 1);
			Assert.Equal("解除部门锁定", grid.ContextMenu.MenuItems[3].Text);
			Ui.Call(f, "ChangeStatus");
			Assert.Equal(0L, Db.Scalar("select count(*) from department_info where dlocked"));

			Ui.Select(grid, 1);
			// Answering No to the confirmation leaves both the row and the record in place.
			Assert.Equal(new[] { "您确定要删除选中的部门吗？" }, Ui.Answering(DialogResult.No, () => Ui.Call(f, "Delete")));
			Assert.Equal("001", grid.Rows[1][0]);
			Ui.Answering(DialogResult.Yes, () => Ui.Call(f, "Delete"));
			Assert.Null(grid.Rows[1].UserData);
			Assert.Equal(0L, Db.Scalar("select count(*) from department_info"));
		}
	}
}
