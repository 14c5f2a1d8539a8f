/*
 * Borderless, centred splash form that shows one full-size message label and stays out of the
 * taskbar. Showing and hiding it are left entirely to the caller.
 */
namespace PersonalTaxNet
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// 启动时的等待窗口，登录窗口加载后隐藏。
	/// </summary>
	public class frmWait : Form
	{
		public frmWait()
		{
			Label label1 = new Label();
			label1.Dock = DockStyle.Fill;
			label1.TextAlign = ContentAlignment.MiddleCenter;
			label1.Text = "系统正在启动，请稍候……";
			base.Controls.Add(label1);
			base.ClientSize = new Size(300, 80);
			base.FormBorderStyle = FormBorderStyle.None;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.ShowInTaskbar = false;
		}
	}
}
