/*
 * Program-wide state is kept here in static fields: the connection string, the current company and
 * its configuration, the main window's progress bar, and the option lists. Helpers that the forms
 * share are kept here too. PrepareDatabase must run first, because it sets ConnString, which every
 * data call reads. Program then fills companyInfo and sysConfig after login, and frmMain assigns
 * PB. Until then the PB helpers do nothing. The remaining helpers are pure conversions: a password
 * to MD5 hex, rounding money, a column number to letters, and checking ID numbers.
 */
namespace PersonalTaxNet
{
	using ElveLor;
	using System;
	using System.Drawing;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// 系统公用变量和函数：当前单位、数据库联接、消息框、进度条和常用换算。
	/// </summary>
	public class Common
	{
		/// <summary>
		/// Created on first use by Instance. The only per-instance state is the wait window fWait.
		/// </summary>
		private static Common m_oInstance;
		//启动等待窗口
		public Form fWait = new frmWait();

		/// <summary>
		/// After login, Program looks up the current company record by this name.
		/// </summary>
		public static string CompanyName = "示例单位";
		public static string ConnString;
		public static CompanyInfo companyInfo;
		public static SysConfig sysConfig;
		//通讯费可抵扣额度
		public static decimal TXF = 0;
		public static SaveFileDialog SaveDlg = new SaveFileDialog();
		public static OpenFileDialog OpenDlg = new OpenFileDialog();
		//主窗口状态栏上的进度条
		public static ProgressBar PB;

		public static string[] p_Nationality = new string[] { "中国", "香港", "澳门", "台湾", "外国" };
		public static string[] p_Ways = new string[] { "全额承担", "定额承担", "比例承担", "不承担" };
		/// <summary>
		/// p_Grade and p_Duty begin with an empty entry, so index 0 means no value.
		/// </summary>
		public static string[] p_Grade = new string[] { "", "研究生", "大学本科", "大学专科", "中专", "高中", "初中及以下" };
		public static string[] p_Duty = new string[] { "", "高层", "中层", "普通" };

		public static Common Instance
		{
			get
			{
				if (m_oInstance == null)
				{
					m_oInstance = new Common();
				}
				return m_oInstance;
			}
		}

		/// <summary>
		/// 数据库在可执行文件旁；首次启动时按 PersonalTax.sql 建库，然后执行系统的检查与升级。
		/// </summary>
		public static void PrepareDatabase(string dbFile)
		{
			// Every OleDbConnection in the program is built from this string.
			ConnString = "Data Source=" + dbFile;
			if (!File.Exists(dbFile))
			{
				// The script must sit beside the assembly and is run as a single command. If it is
				// missing, the read throws and startup stops.
				string sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Common).Assembly.Location), "PersonalTax.sql"));
				System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnString);
				System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
				cmd.Connection = conn;
				cmd.CommandText = sql;
				try
				{
					conn.Open();
					cmd.ExecuteNonQuery();
				}
				finally
				{
					conn.Close();
				}
			}
			ClsSystem system = new ClsSystem(ConnString);
			// These checks run at every start, including on a database just created from the
			// script. AlterWebSendList runs only together with the creation of WebDeclare_Detail.
			if (system.NeedCreateTable("WebDeclare_Detail"))
			{
				system.CreateDeclareTable();
				system.AlterWebSendList();
			}
			if (system.NeedCreateTable("Foreigner_Info"))
			{
				system.CreateForeignerTable();
			}
			system.AdjustTable();
		}

		public static string EncodePassword(string plain)
		{
			// The MD5 hash is taken over the UTF-8 bytes. A null password hashes the same as an
			// empty one.
			byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(plain ?? ""));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				// "x2" writes two lower-case hex digits per byte, so the result is always 32
				// characters long.
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		public static decimal Round(decimal value, int decimals)
		{
			// Midpoints round away from zero: 2.345 becomes 2.35 and -2.345 becomes -2.35. The
			// default rounding would give 2.34.
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// The one-argument form shows OK with the information icon. The two-argument form uses the
		/// question icon. All three use the same caption.
		/// </summary>
		public static DialogResult MessageBox(string text)
		{
			return MessageBox(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult MessageBox(string text, MessageBoxButtons buttons)
		{
			return MessageBox(text, buttons, MessageBoxIcon.Question);
		}

		public static DialogResult MessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return System.Windows.Forms.MessageBox.Show(text, "个人所得税代扣代缴", buttons, icon);
		}

		public static void ShowError(string msg)
		{
			MessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Asks whether unsaved changes are kept (No) rather than dropped. A picker's spin button still
		/// held is let go first, or the picker would go on stepping behind the message box.
		/// </summary>
		public static bool KeepChanges()
		{
			// DoEvents lets the window handle the button release before the box is shown.
			while (Control.MouseButtons != MouseButtons.None)
				Application.DoEvents();
			return MessageBox("数据已被修改，您是否要放弃修改的内容？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
		}

		public static void PBStart(int max)
		{
			if (PB == null) return;
			PB.Value = 0;
			// A negative max becomes 0. Value is reset first, so a new run always starts empty.
			PB.Maximum = Math.Max(max, 0);
			PB.Visible = true;
		}

		public static void PBStep(int pos)
		{
			if (PB == null) return;
			// Setting Value outside Minimum..Maximum throws, so pos is clamped: with Maximum 100,
			// pos 150 shows 100. Update repaints at once, because the work loop keeps the UI
			// thread busy.
			PB.Value = Math.Max(PB.Minimum, Math.Min(pos, PB.Maximum));
			PB.Update();
		}

		public static void PBEnd()
		{
			if (PB == null) return;
			PB.Value = 0;
			PB.Visible = false;
		}

		/// <summary>
		/// 报表列号（从0开始）换成列字母：0→A，25→Z，26→AA。
		/// </summary>
		public static string ColName(int col)
		{
			string name = "";
			// The column number is turned into a 1-based value and taken apart base 26, building
			// the letters from the right. Trace for 27: col 28 gives (27%26)=1 → "B", then
			// col=27/26=1 gives 0 → "A", so the result is "AB".
			for (col = col + 1; col > 0; col = (col - 1) / 26)
			{
				name = (char)('A' + (col - 1) % 26) + name;
			}
			return name;
		}

		public static DateTime GetDefaultMonth()
		{
			// This is the first day of the current month.
			return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
		}

		/// <summary>
		/// 按年度调整工资薪金税目的费用扣除标准。
		/// </summary>
		public static void UpdateDerate(int year)
		{
			// The amount depends on the year: 2005 gives 800, 2007 gives 1600, and 2010 gives
			// 2000.
			new ClsSystem(ConnString).AdjustDerate("100203", year < 2006 ? 800 : (year < 2008 ? 1600 : 2000));
		}

		public static int GetIndex(string code, ComboBox cb)
		{
			for (int i = 0; i < cb.Items.Count; i++)
			{
				if (cb.Items[i].ToString().StartsWith("[" + code + "]"))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 居民身份证号码校验：18位（GB11643校验码）或15位，出生日期须有效。
		/// </summary>
		public static bool CheckPersonID(string id)
		{
			if (id == null || (id.Length != 18 && id.Length != 15)) return false;
			// A 15-character number has a six-digit date, and "19" is put in front: "800101"
			// becomes "19800101".
			string birth = id.Length == 18 ? id.Substring(6, 8) : "19" + id.Substring(6, 6);
			DateTime d;
			// The date must exist in the calendar, so 19800230 fails.
			if (!DateTime.TryParseExact(birth, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d)) return false;
			// Only the first 17 characters must be digits. The 18th is the check character, and
			// the loop stops at the end of a shorter string.
			for (int i = 0; i < 17 && i < id.Length; i++)
			{
				if (!char.IsDigit(id[i])) return false;
			}
			if (id.Length == 15) return char.IsDigit(id[14]);
			int[] w = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
			int sum = 0;
			for (int i = 0; i < 17; i++)
			{
				sum += (id[i] - '0') * w[i];
			}
			// The weighted sum modulo 11 picks the expected check character: a remainder of 2
			// needs 'X'. The last character is upper-cased, so 'x' is accepted too.
			return "10X98765432"[sum % 11] == char.ToUpper(id[17]);
		}
	}
}
