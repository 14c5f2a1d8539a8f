// Stand-in for System.Data.OleDb (the Jet OLE DB provider the program was written for): only the types and
// members the program calls. The database is SQLite through Mono.Data.Sqlite; a connection string with
// "Extended Properties=Excel 8.0" loads each sheet of the .xls (through NPOI) into an in-memory SQLite table
// named "<sheet>$", row 1 giving the column names.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Inner;
		internal List<SqliteDataReader> Readers = new List<SqliteDataReader>();
		public string ConnectionString;

		public OleDbConnection() { }
		public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

		// Jet-style strings are accepted; only Data Source and Extended Properties are looked at.
		public void Open()
		{
			DbConnectionStringBuilder cs = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
			string file = cs["Data Source"].ToString();
			object ext;
			bool excel = cs.TryGetValue("Extended Properties", out ext) && ext.ToString().IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0;
			SqliteConnection c = new SqliteConnection("Data Source=" + (excel ? ":memory:" : file));
			c.Open();
			Inner = c;
			if (excel) LoadWorkbook(file);
		}

		// Closing a connection that is not open does nothing; readers left open on it are released.
		public void Close()
		{
			if (Inner == null) return;
			foreach (SqliteDataReader r in Readers) r.Close();
			Readers.Clear();
			Inner.Dispose();
			Inner = null;
		}

		public OleDbTransaction BeginTransaction() { return new OleDbTransaction(Inner.BeginTransaction()); }

		void LoadWorkbook(string file)
		{
			IWorkbook book;
			using (FileStream fs = File.OpenRead(file)) book = new HSSFWorkbook(fs);
			for (int s = 0; s < book.NumberOfSheets; s++)
			{
				ISheet sheet = book.GetSheetAt(s);
				IRow head = sheet.GetRow(sheet.FirstRowNum);
				if (head == null) continue;
				List<string> cols = new List<string>();
				for (int i = 0; i < head.LastCellNum; i++)
				{
					object name = Text(head.GetCell(i));
					cols.Add("[" + (name is string && name.ToString() != "" ? name : "F" + (i + 1)) + "] TEXT");
				}
				Exec("create table [" + sheet.SheetName + "$] (" + string.Join(",", cols) + ")");
				string ins = "insert into [" + sheet.SheetName + "$] values (" + string.Join(",", cols.ConvertAll(c => "?")) + ")";
				for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
				{
					IRow row = sheet.GetRow(r);
					if (row == null) continue;
					object[] vals = new object[cols.Count];
					for (int i = 0; i < vals.Length; i++) vals[i] = Text(row.GetCell(i));
					Exec(ins, vals);
				}
			}
		}

		void Exec(string sql, params object[] vals)
		{
			using (SqliteCommand c = new SqliteCommand(sql, Inner))
			{
				foreach (object v in vals) c.Parameters.Add(new SqliteParameter { Value = v });
				c.ExecuteNonQuery();
			}
		}

		// A cell as text (numbers without exponent, dates in the current culture); empty cells are NULL.
		static object Text(ICell c)
		{
			if (c == null) return DBNull.Value;
			CellType t = c.CellType == CellType.Formula ? c.CachedFormulaResultType : c.CellType;
			if (t == CellType.Numeric)
				return DateUtil.IsCellDateFormatted(c) ? c.DateCellValue.ToString() : ((decimal)c.NumericCellValue).ToString(CultureInfo.CurrentCulture);
			if (t == CellType.String) return c.StringCellValue;
			if (t == CellType.Boolean) return c.BooleanCellValue.ToString();
			return DBNull.Value;
		}
	}

	public class OleDbTransaction
	{
		internal SqliteTransaction Inner;
		internal OleDbTransaction(SqliteTransaction t) { Inner = t; }
		public void Commit() { Inner.Commit(); }
		public void Rollback() { Inner.Rollback(); }
	}

	// "?" parameters bind by position; the names are only labels.
	public class OleDbParameterCollection : List<object>
	{
		public void AddWithValue(string name, object value) { Add(value); }
	}

	public class OleDbCommand
	{
		public string CommandText;
		public OleDbConnection Connection;
		public OleDbTransaction Transaction;
		public OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public int ExecuteNonQuery() { using (SqliteCommand c = Build()) return c.ExecuteNonQuery(); }
		public object ExecuteScalar() { using (SqliteCommand c = Build()) return c.ExecuteScalar(); }

		public OleDbDataReader ExecuteReader()
		{
			SqliteDataReader r = Build().ExecuteReader();
			Connection.Readers.Add(r);
			return new OleDbDataReader(r);
		}

		internal SqliteCommand Build()
		{
			SqliteCommand c = new SqliteCommand(Translate(CommandText), Connection.Inner);
			if (Transaction != null) c.Transaction = Transaction.Inner;
			foreach (object v in Parameters)
			{
				// Jet converts "True"/"False" text bound to Yes/No columns; SQLite would keep the text.
				string s = v as string;
				bool yes = string.Equals(s, "True", StringComparison.OrdinalIgnoreCase);
				c.Parameters.Add(new SqliteParameter { Value = yes || string.Equals(s, "False", StringComparison.OrdinalIgnoreCase) ? (yes ? 1 : 0) : v });
			}
			return c;
		}

		// Jet SQL SQLite lacks: "[col] AUTOINCREMENT" with a separate PRIMARY KEY([col]), and the msysobjects
		// catalog (table names, compared without case as Jet does).
		static string Translate(string sql)
		{
			Match m = Regex.Match(sql, @"(\[\w+\])\s+AUTOINCREMENT\b", RegexOptions.IgnoreCase);
			if (m.Success)
			{
				sql = sql.Replace(m.Value, m.Groups[1].Value + " INTEGER PRIMARY KEY AUTOINCREMENT");
				sql = Regex.Replace(sql, @",\s*PRIMARY\s+KEY\s*\(\s*" + Regex.Escape(m.Groups[1].Value) + @"\s*\)", "", RegexOptions.IgnoreCase);
			}
			return Regex.Replace(sql, @"\bmsysobjects\b", "(select name collate nocase as name from sqlite_master where type='table')", RegexOptions.IgnoreCase);
		}
	}

	public class OleDbDataReader
	{
		SqliteDataReader r;
		internal OleDbDataReader(SqliteDataReader reader) { r = reader; }
		public bool Read() { return r.Read(); }
		public object this[string name] { get { return r[name]; } }
		public bool GetBoolean(int i) { return r.GetBoolean(i); }
		public decimal GetDecimal(int i) { return r.GetDecimal(i); }
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;
		internal bool Built;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand { CommandText = selectCommandText, Connection = selectConnection };
		}

		public int Fill(DataTable table) { return Run(a => a.Fill(table)); }

		// Writes the added and changed rows through the commands of the OleDbCommandBuilder attached to this adapter.
		public int Update(DataTable table)
		{
			if (!Built) throw new InvalidOperationException("Update requires an OleDbCommandBuilder.");
			return Run(a =>
			{
				new SqliteCommandBuilder(a) { ConflictOption = ConflictOption.OverwriteChanges };
				return a.Update(table);
			});
		}

		// Opens the connection if it is closed, and then closes it again; an open connection stays open.
		int Run(Func<SqliteDataAdapter, int> work)
		{
			OleDbConnection conn = SelectCommand.Connection;
			bool wasOpen = conn.Inner != null;
			if (!wasOpen) conn.Open();
			try
			{
				using (SqliteDataAdapter a = new SqliteDataAdapter(SelectCommand.Build())) return work(a);
			}
			finally
			{
				if (!wasOpen) conn.Close();
			}
		}
	}

	// Generates the INSERT and UPDATE of OleDbDataAdapter.Update, keyed on the primary key only (last write wins).
	public class OleDbCommandBuilder
	{
		public OleDbCommandBuilder(OleDbDataAdapter adapter) { adapter.Built = true; }
	}
}
