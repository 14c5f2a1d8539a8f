/*
 * Asks for a password and reports through the public Canceled field whether the check passed, for
 * the caller to read after the dialog closes. Canceled starts true, and DoLogin sets it false only
 * when ClsSystem.CheckLogin accepts the encoded password; the cancel button sets it true again.
 */
namespace PersonalTaxNet
{
    using ElveLor;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class frmLogin : Form
    {
        private Label label1;
        private Button button1;
        private TextBox txtLogin;
        private Button button2;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        public bool Canceled = true;
        private Container components = null;

        public frmLogin()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(frmLogin));
            this.txtLogin = new TextBox();
            this.label1 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            base.SuspendLayout();
            this.txtLogin.Location = new Point(0x58, 80);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.PasswordChar = '*';
            this.txtLogin.Size = new Size(0xc0, 0x15);
            this.txtLogin.TabIndex = 0;
            this.txtLogin.Text = "";
            this.txtLogin.KeyPress += new KeyPressEventHandler(this.txtLogin_KeyPress);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x58, 0x3a);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x4f, 0x11);
            this.label1.TabIndex = 1;
            this.label1.Text = "请输入密码：";
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Location = new Point(0x58, 0x70);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 0x1c);
            this.button1.TabIndex = 2;
            this.button1.Text = "确定(&S)";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Location = new Point(0xc7, 0x70);
            this.button2.Name = "button2";
            this.button2.Size = new Size(80, 0x1c);
            this.button2.TabIndex = 3;
            this.button2.Text = "取消(&C)";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.pictureBox1.Image = (Image)manager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(0x20, 0x48);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x20, 40);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox2.Dock = DockStyle.Top;
            this.pictureBox2.Image = (Image)manager.GetObject("pictureBox2.Image");
            this.pictureBox2.Location = new Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(0x14b, 0x33);
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            base.AutoScaleBaseSize = new Size(6, 14);
            base.ClientSize = new Size(0x14b, 0x97);
            base.Controls.Add(this.pictureBox2);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.txtLogin);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmLogin";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "系统登陆";
            base.Load += new EventHandler(this.frmLogin_Load);
            base.ResumeLayout(false);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Canceled = true;
            base.Close();
        }

        /// <summary>
        /// A wrong password keeps the dialog open and returns focus to the box so the user can
        /// retry.
        /// </summary>
        private void DoLogin()
        {
            ClsSystem system = new ClsSystem(Common.ConnString);
            if (!system.CheckLogin(Common.EncodePassword(this.txtLogin.Text)))
            {
                Common.MessageBox("您输入的密码错误！", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.txtLogin.Focus();
            }
            else
            {
                this.Canceled = false;
                system = null;
                base.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DoLogin();
        }

        /// <summary>
        /// Hides the shared wait form once this dialog is loading.
        /// </summary>
        private void frmLogin_Load(object sender, EventArgs e)
        {
            Common.Instance.fWait.Hide();
        }

        private void txtLogin_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the password box logs in the same way as the OK button.
            if (e.KeyChar == '\r')
            {
                this.DoLogin();
            }
        }
    }
}
