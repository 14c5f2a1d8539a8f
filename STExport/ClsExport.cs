using System;
using System.Data;
using System.Data.OleDb;

namespace STExport
{
	/// <summary>
	/// Excel 数据交换类：读取 .xls 工作表
	/// </summary>
	public class ClsExport
	{
		//数据库联接定义
		private OleDbConnection DbConn;

		/// <summary>
		/// The three strings are passed empty by the import screens and not used for reading.
		/// </summary>
		public ClsExport(ElveLor.CompanyInfo Company, string s1, string s2, string s3)
		{
		}

		/// <summary>
		/// 读取工作表：第一行为列名。文件打不开或没有该表时返回 null。
		/// </summary>
		public DataTable ImportData(string fileName, string sheetName)
		{
			DbConn = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=Excel 8.0;");
			DataTable tbl = new DataTable();
			try
			{
				DbConn.Open();
				OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [" + sheetName + "$]", DbConn);
				adapter.Fill(tbl);
				return tbl;
			}
			catch
			{
				return null;
			}
			finally
			{
				DbConn.Close();
				DbConn = null;
			}
		}
	}
}
