using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using PersonalTaxNet;

namespace PersonalTaxNet.Tests
{
	/// <summary>A fresh database made from PersonalTax.sql by the program's own start code.</summary>
	public static class Db
	{
		public static string Fresh()
		{
			string file = Path.Combine(Path.GetTempPath(), "pt_" + Guid.NewGuid().ToString("N") + ".db");
			Common.PrepareDatabase(file);
			Common.companyInfo = new ElveLor.ClsSystem(Common.ConnString).GetCompanyInfo(Common.CompanyName);
			Common.sysConfig = new ElveLor.ClsSystem(Common.ConnString).GetSysConfig(Common.companyInfo.ID);
			return file;
		}

		/// <summary>A top-level department of the current company, added through ClsDepartment.</summary>
		public static void Dept(string code, string name = null)
		{
			ElveLor.DepartmentInfo d = new ElveLor.DepartmentInfo();
			d.Company = Common.companyInfo.ID; d.Code = code; d.Name = name ?? "部门" + code; d.Level = 1;
			string msg;
			Xunit.Assert.True(new LanmeLio.ClsDepartment(Common.ConnString).Add(d, out msg), msg);
		}

		public static object Scalar(string sql)
		{
			using (SqliteConnection c = new SqliteConnection(Common.ConnString))
			{
				c.Open();
				using (SqliteCommand cmd = new SqliteCommand(sql, c)) return cmd.ExecuteScalar();
			}
		}
	}

	/// <summary>Private members of the screens, and modal message boxes answered as a user would.</summary>
	public static class Ui
	{
		public static T Get<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
		}

		/// <summary>Runs action; every message box it opens is answered with answer, every other
		/// new dialog is handed once to onDialog (posted, as Mono fires no timer inside its own
		/// Tick); returns the message boxes' texts.</summary>
		public static List<string> Answering(DialogResult answer, Action action, Action<Form> onDialog = null)
		{
			List<string> texts = new List<string>();
			HashSet<Form> seen = new HashSet<Form>(OpenForms());
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in new List<Form>(OpenForms()))
				{
					if (!f.Visible || seen.Contains(f)) continue;
					seen.Add(f);
					if (f.GetType().Name != "MessageBoxForm") { Form d = f; if (onDialog != null) d.BeginInvoke((MethodInvoker)delegate { onDialog(d); }); continue; }
					foreach (FieldInfo fi in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
						if (fi.Name == "msgbox_text") texts.Add((string)fi.GetValue(f));
					f.DialogResult = answer;
				}
			};
			timer.Start();
			try { action(); } finally { timer.Stop(); }
			return texts;
		}

		/// <summary>Types a name into an open file dialog and presses its Open/Save button.</summary>
		public static void Pick(FileDialog dlg, string file)
		{
			Get<ComboBox>(dlg, "fileNameComboBox").Text = file;
			typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, EventArgs.Empty });
		}

		/// <summary>An .xls file whose Sheet1 holds rows (strings as text, other values as numbers).</summary>
		public static string Xls(params object[][] rows)
		{
			NPOI.HSSF.UserModel.HSSFWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook();
			NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("Sheet1");
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < rows[r].Length; c++)
				{
					NPOI.SS.UserModel.ICell cell = (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c);
					if (rows[r][c] is string) cell.SetCellValue((string)rows[r][c]); else cell.SetCellValue(Convert.ToDouble(rows[r][c]));
				}
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
			using (FileStream fs = File.Create(file)) book.Write(fs);
			return file;
		}

		/// <summary>Makes row (1-based, as the grid counts) the current row of a grid.</summary>
		public static void Select(DataGridView grid, int row)
		{
			grid.CurrentCell = grid.Rows[row - 1].Cells[0];
		}

		static IEnumerable<Form> OpenForms()
		{
			foreach (Form f in Application.OpenForms) yield return f;
		}
	}
}
