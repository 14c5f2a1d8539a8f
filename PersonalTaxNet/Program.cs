/*
 * Startup runs in this order: show the wait window, create or upgrade the database, log in, then
 * load the company and its configuration. All of this happens before the main window, because
 * frmMain and the forms read Common.companyInfo. A cancelled login ends the program.
 */
namespace PersonalTaxNet
{
	using ElveLor;
	using System;
	using System.IO;
	using System.Windows.Forms;

	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Common.Instance.fWait.Show();
			// DoEvents lets the wait window paint before the database work blocks the thread.
			Application.DoEvents();
			Common.PrepareDatabase(Path.Combine(Application.StartupPath, "PersonalTax.db"));
			frmLogin login = new frmLogin();
			login.ShowDialog();
			if (login.Canceled)
			{
				return;
			}
			ClsSystem system = new ClsSystem(Common.ConnString);
			Common.companyInfo = system.GetCompanyInfo(Common.CompanyName);
			Common.sysConfig = system.GetSysConfig(Common.companyInfo.ID);
			Application.Run(new frmMain());
		}
	}
}
