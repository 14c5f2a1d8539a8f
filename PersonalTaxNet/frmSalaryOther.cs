/*
 * Lists a company's taxpayers for one tax month in a grid where the user enters a one-off income,
 * a deductible donation and a month count per row. The form computes the tax with one of three
 * formulas chosen by taxType and saves every row in one transaction. Load configures the form for
 * taxType, then fills the grid through LoadPayer (type 1, one department at a time) or LoadPayerEx
 * (types 2 and 3, saved records plus payers added by hand). realCount, DataChanged and Init are
 * shared by all handlers. Edits and imports set DataChanged to 1, and Save refuses to write until
 * Calc has moved it to 2.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using STSalary;
using ElveLor;

namespace PersonalTaxNet
{
	/// <summary>
	/// Summary description for frmSalaryOther.
	/// </summary>
	public class frmSalaryOther : ModelForm
	{
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// Selects the form's layout and tax formula: 1, 2 or 3. It must be set before Load runs,
		/// because Load switches on it.
		/// </summary>
		public int taxType = 1;
		/// <summary>
		/// 0 means nothing is unsaved, 1 means edited or imported but not recalculated, and 2 means
		/// calculated but not saved. Save writes only at 2; closing and month changes prompt
		/// whenever it is above 0.
		/// </summary>
		public int DataChanged = 0;
		/// <summary>
		/// Count of grid rows that hold taxpayers, counting header row 0. Rows from realCount up to
		/// InitRows - 1 are blank, locked filler rows.
		/// </summary>
		public int realCount = 1;
		/// <summary>
		/// Number of 20-pixel rows that fill the grid's height, so the grid never looks short of
		/// rows.
		/// </summary>
		public int InitRows = 1;
		/// <summary>
		/// Total width of the visible columns, measured once in Load and used later to size the
		/// extra filler column 11.
		/// </summary>
		public int width = 0;
		private DevExpress.XtraEditors.ComboBoxEdit cbDept;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox Line;
		private C1.Win.C1FlexGrid.C1FlexGrid clSalary;
		private System.Windows.Forms.DateTimePicker dtSalary;
		/// <summary>
		/// True while the form changes its own controls. The department, month and after-edit
		/// handlers do nothing while it is set; Load clears it at its end.
		/// </summary>
		private bool Init = true;
		/// <summary>
		/// The month whose rows the grid holds.
		/// </summary>
		private DateTime LoadedMonth;
		/// <summary>
		/// One flag per loaded record, reset to false on each load. Its size is the taxpayer count
		/// in LoadPayer and the record count in LoadPayerEx.
		/// </summary>
		private bool[] Changed;
		/// <summary>
		/// Shared single form; Closed clears it so the next Instance access builds a fresh form.
		/// </summary>
		private static frmSalaryOther m_oInstance;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmSalaryOther()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Instance
		/// <summary>
		/// Creates the form on first access and keeps it hidden until the caller shows it.
		/// </summary>
		public static frmSalaryOther Instance
		{ 
			get
			{
				if (m_oInstance == null)
				{
					m_oInstance = new frmSalaryOther();
					m_oInstance.Hide();
				}
				return m_oInstance;
			}
			set
			{	
				m_oInstance = value;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Grid columns are later addressed by name. Columns 4 to 8 and 10 are computed and
		/// read-only, column 9 is hidden, and columns 1 to 3 take input.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSalaryOther));
			this.panel3 = new System.Windows.Forms.Panel();
			this.dtSalary = new System.Windows.Forms.DateTimePicker();
			this.cbDept = new DevExpress.XtraEditors.ComboBoxEdit();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Line = new System.Windows.Forms.GroupBox();
			this.clSalary = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbDept.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clSalary)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Name = "panel2";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.clSalary);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Name = "panel1";
			// 
			// btnDel
			// 
			this.btnDel.Enabled = true;
			this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
			this.btnDel.Name = "btnDel";
			this.btnDel.Text = "运算";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = true;
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Text = "删除";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Text = "添加";
			this.btnAdd.Visible = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnImport
			// 
			this.btnImport.Image = ((System.Drawing.Image)(resources.GetObject("btnImport.Image")));
			this.btnImport.Name = "btnImport";
			this.btnImport.Text = "保存";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
			this.btnExport.Name = "btnExport";
			this.btnExport.Text = "导入";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnSet
			// 
			this.btnSet.Image = ((System.Drawing.Image)(resources.GetObject("btnSet.Image")));
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(88, 25);
			this.btnSet.Text = "批量输入";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(448, 0);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Visible = false;
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(520, 0);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Visible = false;
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(592, 0);
			this.btnPrint.Name = "btnPrint";
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(193)), ((System.Byte)(205)), ((System.Byte)(215)));
			this.panel3.Controls.Add(this.dtSalary);
			this.panel3.Controls.Add(this.cbDept);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Controls.Add(this.Line);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(682, 40);
			this.panel3.TabIndex = 1;
			// 
			// dtSalary
			// 
			this.dtSalary.CustomFormat = "yyyy年MM月";
			this.dtSalary.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtSalary.Location = new System.Drawing.Point(88, 8);
			this.dtSalary.Name = "dtSalary";
			this.dtSalary.ShowUpDown = true;
			this.dtSalary.Size = new System.Drawing.Size(96, 21);
			this.dtSalary.TabIndex = 22;
			this.dtSalary.Validating += new System.ComponentModel.CancelEventHandler(this.dtSalary_Validating);
			this.dtSalary.ValueChanged += new System.EventHandler(this.dtSalary_ValueChanged);
			// 
			// cbDept
			// 
			this.cbDept.EditValue = "";
			this.cbDept.Location = new System.Drawing.Point(240, 8);
			this.cbDept.Name = "cbDept";
			this.cbDept.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbDept.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cbDept.Size = new System.Drawing.Size(200, 20);
			this.cbDept.TabIndex = 21;
			this.cbDept.SelectedIndexChanged += new System.EventHandler(this.cbDept_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(8, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 17);
			this.label3.TabIndex = 15;
			this.label3.Text = "税款所属月份";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(195, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 17);
			this.label2.TabIndex = 14;
			this.label2.Text = "部  门";
			// 
			// Line
			// 
			this.Line.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(9)), ((System.Byte)(136)), ((System.Byte)(240)));
			this.Line.Location = new System.Drawing.Point(1, -6);
			this.Line.Name = "Line";
			this.Line.Size = new System.Drawing.Size(712, 7);
			this.Line.TabIndex = 1;
			this.Line.TabStop = false;
			// 
			// clSalary
			// 
			this.clSalary.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.clSalary.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.clSalary.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(241)), ((System.Byte)(245)));
			this.clSalary.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
			this.clSalary.ColumnInfo = "11,1,0,0,0,75,Columns:0{Width:90;Name:\"dname\";Caption:\"工号姓名\";}\t1{Width:7" +
				"6;Name:\"clIncome\";Caption:\"收入额\";DataType:System.Decimal;}\t2{Width:95;Name:\"clEndo" +
				"w\";Caption:\"捐赠可抵扣金额\";DataType:System.Decimal;Format:\"0.00\";}\t3{Width:55;Na" +
				"me:\"clYear\";Caption:\"工作年限\";DataType:System.Int32;TextAlign:RightCenter;}\t4{Wi" +
				"dth:56;Name:\"clDerate\";Caption:\"费用额\";AllowEditing:False;DataType:System.Decima" +
				"l;Format:\"0.00\";}\t5{Width:70;Name:\"clTaxIncome\";Caption:\"计税金额\";AllowEditing:" +
				"False;DataType:System.Decimal;Format:\"0.00\";}\t6{Width:47;Name:\"clRate\";Capt" +
				"ion:\"税率(%)\";AllowEditing:False;DataType:System.Decimal;}\t7{Width:66;Name:\"clD" +
				"educt\";Caption:\"速算扣除数\";AllowEditing:False;DataType:System.Decimal;}\t8{Width:5" +
				"5;Name:\"clTax\";Caption:\"应纳税额\";AllowEditing:False;DataType:System.Decimal;Form" +
				"at:\"0.00\";}\t9{Width:56;Name:\"clFree\";Caption:\"减免税额\";Visible:False;DataType:" +
				"System.Decimal;Format:\"0.00\";}\t10{Width:55;Name:\"clPayTax\";Caption:\"实" +
				"纳税额\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t";
			this.clSalary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clSalary.ForeColor = System.Drawing.SystemColors.ControlText;
			this.clSalary.Location = new System.Drawing.Point(0, 40);
			this.clSalary.Name = "clSalary";
			this.clSalary.Rows.Count = 1;
			this.clSalary.Rows.MinSize = 20;
			this.clSalary.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.clSalary.Size = new System.Drawing.Size(682, 326);
			this.clSalary.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;ForeColor:ControlText;Border:Flat,1,137, 194, 2" +
				"13,Both;}\tAlternate{BackColor:White;}\tFixed{BackColor:216, 223, 229;Border:Flat" +
				",1,ControlDark,Both;}\tHighlight{BackColor:Moccasin;ForeColor:Blue;}\tSearch{Back" +
				"Color:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{Bo" +
				"rder:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}" +
				"\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:Contr" +
				"olDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White" +
				";}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:Co" +
				"ntrolDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:Wh" +
				"ite;}\t");
			this.clSalary.TabIndex = 9;
			this.clSalary.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.clSalary_AfterEdit);
			this.clSalary.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.clSalary_ValidateEdit);
			// 
			// frmSalaryOther
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 389);
			this.DockPadding.All = -1;
			this.Name = "frmSalaryOther";
			this.Text = "全年一次性奖金发放（包括年终奖、年薪、绩效工资等）";
			this.Resize += new System.EventHandler(this.frmSalaryOther_Resize);
			this.Closed += new System.EventHandler(this.frmSalaryOther_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSalaryOther_Closing);
			this.Load += new System.EventHandler(this.frmSalaryOther_Load);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbDept.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clSalary)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void frmSalaryOther_Closed(object sender, System.EventArgs e)
		{
			// Without this, Instance would keep returning the closed, disposed form.
			m_oInstance = null;
		}

		private void frmSalaryOther_Resize(object sender, System.EventArgs e)
		{
			// Stretches the coloured strip across the top to the form's new width.
			Line.Width = this.Width;
		}

		/// <summary>
		/// Fills the department picker with "[code]name" entries and puts a catch-all entry at
		/// index 0.
		/// </summary>
		private void GetDepartment()
		{
			LanmeLio.ClsDepartment cs = new LanmeLio.ClsDepartment(Common.ConnString);
			DepartmentInfoCollection Depts = cs.LoadDepartment(Common.companyInfo.ID, true, true);

			cbDept.Properties.Items.Clear();
			for (int i = 0; i < Depts.Length; i ++)
			{
				cbDept.Properties.Items.Add("[" + Depts[i].Code + "]" + Depts[i].Name);
			}
			cbDept.Properties.Items.Insert(0, "所有部门");
			cs = null;
			Depts = null;
			// With no selection, LoadPayer returns at once, so nothing loads until the user picks
			// a department.
			cbDept.SelectedIndex = -1;
		}

		/// <summary>
		/// Sums only visible columns, so the hidden column 9 is left out of the layout maths.
		/// </summary>
		private int ColWidth()
		{
			int i = 0;
			for (int c = 0; c < clSalary.Cols.Count; c ++)
			{
				if (clSalary.Cols[c].Visible)
					i = i + clSalary.Cols[c].Width;
			}
			return i;
		}

		private void frmSalaryOther_Load(object sender, System.EventArgs e)
		{
			// Init is still true here, so this assignment does not trigger a reload through
			// ValueChanged.
			dtSalary.Value = Common.GetDefaultMonth();
			LoadedMonth = dtSalary.Value;
			// Type 1 filters by department and loads nothing yet. Types 2 and 3 hide the
			// department picker, show the add button, hide import and batch input, and load saved
			// records at once.
			switch (taxType)
			{
				case 1:
					this.Text = "全年一次性奖金发放（包括年终奖、年薪、绩效工资等）";
					clSalary.Cols["clYear"].Caption = "工作月份";
					GetDepartment();
					break;
				case 2:
					this.Text = "发放内退一次性补偿金";
					clSalary.Cols["clYear"].Caption = "分摊月份";
					label2.Visible = false;
					cbDept.Visible = false;
					btnAdd.Visible = true;
					btnExport.Visible = false;
					btnSet.Visible = false;
					LoadPayerEx();
					break;
				case 3:	
					this.Text = "发放解聘一次性补偿金";
					clSalary.Cols["clYear"].Caption = "工作年限";
					label2.Visible = false;
					cbDept.Visible = false;
					btnAdd.Visible = true;
					btnExport.Visible = false;
					btnSet.Visible = false;
					
					LoadPayerEx();
					break;
			}
			clSalary.Cols[0].Width = 90;

			// Example: a 326-pixel grid gives 326 / 20 = 16 rows.
			InitRows = clSalary.Height / 20;
			width = ColWidth();
			// If the columns leave a gap of more than 30 pixels, a 12th read-only filler column
			// takes the gap less 2. A smaller gap widens column 0 instead. If the columns
			// overflow, one row fewer is planned.
			if (width < clSalary.Width)
			{
				if (width < clSalary.Width - 30)
				{
					clSalary.Cols.Count = 12;
					clSalary.Cols[11].Width = clSalary.Width - width - 2;
					clSalary.Cols[11].AllowEditing = false;
				}
				else
				{
					clSalary.Cols[0].Width = clSalary.Width - width - 2 + clSalary.Cols[0].Width;
				}
			}
			else
			{
				InitRows = clSalary.Height / 20 - 1;
			}

			if (clSalary.Rows.Count < InitRows)
			{
				clSalary.Rows.Count = InitRows;
			}
			if (clSalary.Cols.Count == 12)
			{
				// The last filler row takes the leftover height. With height 326 and 16 rows and a
				// 12th column, it becomes 326 - 320 + 18 = 24 pixels.
				clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 + 18;
			}
			else
			{
				clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 - 2;
			}
			// Filler rows are locked so only real taxpayer rows accept input.
			for (int i = realCount; i < InitRows; i ++)
			{
				clSalary.Rows[i].AllowEditing = false;
			}
			Init = false;
			// If the tax month has no prior calculation and the user declines to continue, the
			// form closes itself when its visibility next changes, that is, once it is shown.
			if (!CheckDeclare
				(
				Common.GetDefaultMonth().Year.ToString("0000"),
				Common.GetDefaultMonth().Month.ToString("00")
				)
				)
			{
				this.VisibleChanged += new EventHandler(frmSalaryOther_VisibleChanged);
			}
		}

		private void ImportSalaryData()
		{
			// A realCount of 1 means only the header row: no payers are loaded yet.
			if (realCount == 1)
			{
				Common.ShowError("请先选择工资结构和部门！");
				return;
			}
			// Offers the captions of columns 1 and 2, income and donation, as the fields the
			// import may fill.
			string Where = "", sData = "";
			string[] Fields = new string[2];
			for (int i = 0; i < 2; i ++)
			{
				Fields[i] = clSalary.Cols[i + 1].Caption;
			}
			frmImportData frm = new frmImportData(Fields);
			try
			{
				frm.ShowDialog();
				if (frm.ConfirmImport)
				{
					Common.PBStart(realCount - 1);
					for (int r = 1; r < realCount; r ++)
					{
						// CompWays picks the key used to match grid rows to imported rows:
						// taxpayer code, name or ID card.
						switch (frm.CompWays)
						{
							case 0:
								Where = ((TaxpayerInfo)clSalary.Rows[r].UserData).Code;
								break;
							case 1:
								Where = ((TaxpayerInfo)clSalary.Rows[r].UserData).Name;
								break;
							case 2:
								Where = ((TaxpayerInfo)clSalary.Rows[r].UserData).IDCard;
								break;
						}

						// Single quotes are doubled so a value such as O'Neil stays a valid filter
						// literal. A null key matches the empty string, and only the first
						// matching imported row is used.
						DataRow[] drs = frm.dt.Select(frm.CompField + "='" + (Where == null ? "" : Where.Replace("'", "''")) + "'");
						if (drs.Length > 0) 
						{
							DataChanged = 1;
							for (int i = 0; i < frm.ImportItem.Length; i ++)
							{
								sData = frm.ImportField[i];
								// An empty cell becomes 0. Other values are rounded to two places
								// through the "0.00" format, so "1234.567" is stored as 1234.57.
								clSalary.Rows[r][frm.ImportItem[i]] = drs[0][sData].ToString() == "" ? 0 : double.Parse(decimal.Parse(drs[0][sData].ToString()).ToString("0.00"));
							}
						}
						Common.PBStep(r);
					}
					Common.PBEnd();
					Common.MessageBox("数据导入完毕！");
				}
			}
			catch
			{
				// Any failure, including text that does not parse as a number, lands here with one
				// generic message.
				Common.ShowError("导入数据出错！");
			}
			finally
			{
				frm = null;
			}
		}

		private void InputData() //批量数据输入
		{
			// Runs only when the current column is editable, so computed columns cannot be
			// batch-filled.
			if (!clSalary.Cols[clSalary.Col].AllowEditing) return;
			frmBatchInput frm = new frmBatchInput(3, realCount - 1, clSalary.Col);
			frm.ShowDialog();
			if (frm.Input)
			{
				DataChanged = 1;
				// The same value goes into every cell of the chosen rectangle, with both the row
				// and column bounds inclusive.
				for (int i = frm.BeginRow; i <= frm.EndRow; i ++)
				{
					for (int j = frm.BeginCol; j <= frm.EndCol; j ++)
					{
						clSalary.Rows[i][j] = frm.InputData;
					}
				}
			}
			frm = null;
		}

		/// <summary>
		/// Rebuilds the grid for the chosen department and month. Each taxpayer's saved record for
		/// taxType is shown, or a zeroed row if none exists.
		/// </summary>
		private void LoadPayer()
		{
			if (cbDept.SelectedIndex < 0)
				return;
			string sYear = dtSalary.Value.Year.ToString("0000");
			string sMonth = dtSalary.Value.Month.ToString("00");
			LanmeLio.ClsTaxpayer cs = new LanmeLio.ClsTaxpayer(Common.ConnString);
			TaxpayerInfoCollection Taxpayers;

			string DeptCode = "";
			// The code is taken as the three characters after the opening bracket, so "[001]Admin"
			// gives "001". The catch-all entry has no bracket and passes an empty code.
			if (cbDept.SelectedItem.ToString().IndexOf("]") > 0)
				DeptCode = cbDept.SelectedItem.ToString().Substring(1, 3);
			Taxpayers = cs.LoadTaxPayerEx(Common.companyInfo.ID, DeptCode, "");

			// Drops every row but the header, filler rows included; they are added back below.
			clSalary.Rows.Count = 1;
			// Grid updates are batched between BeginInit and EndInit.
			clSalary.BeginInit();
			Changed = new bool[Taxpayers.Length];

			STSalary.ClsSalary CS = new ClsSalary(Common.ConnString);
			// BeginBatch and EndBatch bracket the per-taxpayer queries below.
			CS.BeginBatch();
			Common.PBStart(Taxpayers.Length);
			for (int i = 0; i < Taxpayers.Length; i ++)
			{
				OtherSalaryCollection OSs = CS.LoadOtherSalary(Common.companyInfo.ID, sYear, sMonth, Taxpayers[i].Code, taxType);
				if (OSs == null)
				{
					Common.PBStep(i + 1);
					continue;
				}
				// Taxpayers with no saved record get a blank row only when their Status is 0.
				// Others appear only if they already have data for this month.
				if (OSs.Length == 0 && Taxpayers[i].Status != 0)
				{
					Common.PBStep(i + 1);
					continue;
				}
				Row r = clSalary.Rows.Add();
				r[0] = Taxpayers[i].Code + "[" + Taxpayers[i].Name + "]";
				// The row carries its TaxpayerInfo. Calc, Save, import and delete all read the
				// code and deduction data from it.
				r.UserData = Taxpayers[i];
				if (OSs.Length > 0)
				{
					// Only the first saved record per taxpayer is shown.
					r["clIncome"] = OSs[0].Income;
					r["clEndow"] = OSs[0].Endow;
					r["clYear"] = OSs[0].Month;
					r["clDerate"] = OSs[0].Derate;
					r["clTaxIncome"] = OSs[0].taxIncome;
					r["clRate"] = OSs[0].taxRate;
					r["clDeduct"] = OSs[0].Deduct;
					r["clTax"] = OSs[0].totalTax;
					r["clFree"] = OSs[0].freeTax;
					r["clPayTax"] = OSs[0].payTax;
				}
				else
				{
					r["clIncome"] = 0;
					r["clEndow"] = 0;
					r["clDerate"] = 0;
					r["clTaxIncome"] = 0;
					r["clRate"] = 0;
					r["clDeduct"] = 0;
					r["clTax"] = 0;
					r["clFree"] = 0;
					r["clPayTax"] = 0;
					// A new row starts with 12 months for type 1 and 1 for the other types, both
					// inside the MaxMonth range.
					r["clYear"] = taxType == 1 ? 12 : 1;
				}
				r.AllowEditing = true;
				OSs = null;
				Changed[i] = false;
				Common.PBStep(i + 1);
			}
			realCount = clSalary.Rows.Count;
			// Pads the grid back to InitRows with locked filler rows when few payers are shown.
			// When the rows overflow, the filler column is made 18 pixels narrower than in the
			// padded case.
			if (clSalary.Rows.Count < InitRows)
			{
				clSalary.Rows.Count = InitRows;
				if (clSalary.Cols.Count == 12)
				{
					clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 + 18;
				}
				else
				{
					clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 - 2;
				}
				if (clSalary.Cols.Count == 12)
				{
					clSalary.Cols[11].Width = clSalary.Width - width - 2;
				}
				for (int i = realCount; i < InitRows; i ++)
				{
					clSalary.Rows[i].AllowEditing = false;
				}
			}
			else
			{
				if (clSalary.Cols.Count == 12)
				{
					clSalary.Cols[11].Width = clSalary.Width - width - 20;
				}
			}
			clSalary.EndInit();
			Common.PBEnd();
			Taxpayers = null;
			CS.EndBatch();
			CS = null;
			// A freshly loaded grid matches the database, so nothing counts as unsaved.
			DataChanged = 0;
		}

		/// <summary>
		/// Loads every saved record of taxType for the month by passing an empty taxpayer code,
		/// then looks up each record's taxpayer to label the row.
		/// </summary>
		private void LoadPayerEx()
		{
			string sYear = dtSalary.Value.Year.ToString("0000");
			string sMonth = dtSalary.Value.Month.ToString("00");

			LanmeLio.ClsTaxpayer cs = new LanmeLio.ClsTaxpayer(Common.ConnString);
			clSalary.Rows.Count = 1;

			STSalary.ClsSalary CS = new ClsSalary(Common.ConnString);
			CS.BeginBatch();
			OtherSalaryCollection OSs = CS.LoadOtherSalary(Common.companyInfo.ID, sYear, sMonth, "", taxType);
			Common.PBStart(OSs.Length);

			Changed = new bool[OSs.Length];
			for (int i = 0; i < OSs.Length; i ++)
			{
				TaxpayerInfo cc = cs.GetTaxPayer(Common.companyInfo.ID, OSs[i].Taxpayer);
				Row r = clSalary.Rows.Add();
				r[0] = cc.Code + "[" + cc.Name + "]";
				r.UserData = cc;
				r["clIncome"] = OSs[i].Income;
				r["clEndow"] = OSs[i].Endow;
				r["clYear"] = OSs[i].Month;
				r["clDerate"] = OSs[i].Derate;
				r["clTaxIncome"] = OSs[i].taxIncome;
				r["clRate"] = OSs[i].taxRate;
				r["clDeduct"] = OSs[i].Deduct;
				r["clTax"] = OSs[i].totalTax;
				r["clFree"] = OSs[i].freeTax;
				r["clPayTax"] = OSs[i].payTax;
				Changed[i] = false;
				r.AllowEditing = true;
				Common.PBStep(i + 1);
				cc = null;
			}

			realCount = clSalary.Rows.Count;
			if (clSalary.Rows.Count < InitRows)
			{
				clSalary.Rows.Count = InitRows;
				if (clSalary.Cols.Count == 12)
				{
					clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 + 18;
				}
				else
				{
					clSalary.Rows[InitRows - 1].Height = clSalary.Height - InitRows * 20 - 2;
				}

				if (clSalary.Cols.Count > 11)
				{
					clSalary.Cols[11].Width = clSalary.Width - width - 2;
				}
				else
				{
					// With no filler column, column 0 absorbs the spare width instead.
					clSalary.Cols[0].Width = clSalary.Width - width + 88;
				}
				for (int i = realCount; i < InitRows; i ++)
				{
					clSalary.Rows[i].AllowEditing = false;
				}
			}
			else
			{
				if (clSalary.Cols.Count > 11)
					clSalary.Cols[11].Width = clSalary.Width - width - 20;
				else
				{
					clSalary.Cols[0].Width = clSalary.Width - width + 68;
				}
			}
			Common.PBEnd();
			cs = null;
			CS.EndBatch();
			CS = null;
			OSs = null;
			DataChanged = 0;
		}

		private void cbDept_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!Init)
			{
				LoadPayer();
			}
		}

		/// <summary>
		/// Recomputes the derived columns of every taxpayer row from income, donation, month count
		/// and the free-tax amount. Rows whose taxable amount is not positive get zeros.
		/// </summary>
		private void Calc()
		{
			Common.UpdateDerate(dtSalary.Value.Year);

			decimal Income = 0;
			decimal Derate = 0;
			decimal Tax = 0;
			decimal Month = 12;

			string sYear = dtSalary.Value.Year.ToString("0000");
			string sMonth = dtSalary.Value.Month.ToString("00");

			ClsSalary cs = new ClsSalary(Common.ConnString);
			cs.BeginBatch();
			LanmeLio.ClsTaxRatio CR = new LanmeLio.ClsTaxRatio(Common.ConnString);
			// TRs sets the rate and quick deduction on the taxable amount. TRHs is consulted only
			// for taxpayers with IsDo set, to gross their income up first.
			ElveLor.TaxRateCollection TRs = CR.LoadTaxRatios("100203", "01");
			ElveLor.TaxRateCollection TRHs = CR.LoadTaxRatios("100203", "02");
			LanmeLio.ClsTaxItems CI = new LanmeLio.ClsTaxItems(Common.ConnString);
			decimal DE = CI.GetDerate("100203");
			System.Collections.Specialized.StringCollection ScPutin = cs.GetPutSalary(dtSalary.Value.Year, dtSalary.Value.Month);
			DE = 1600;
			// If any date returned by GetPutSalary falls on or after the fixed cutoff, the base
			// deduction is 2000 instead of 1600.
			for (int j = 0; j < ScPutin.Count; j ++)
			{
				if ((Convert.ToDateTime(ScPutin[j])).Date >= (Convert.ToDateTime("2008-3-1")).Date)
				{
					DE = 2000;
					break;
				}
			}
			Common.PBStart(realCount - 1);
			for (int i = 1; i < realCount; i ++)
			{
				if (i >= clSalary.Rows.Count)
				{
					continue;
				}
				else
				{
					// The deduction left for this row is the base less what CalcDerate reports for
					// the taxpayer's month, plus the taxpayer's own Derate. Example: base 2000,
					// CalcDerate 1500 and own Derate 0 leave 500.
					Derate = DE - cs.CalcDerate(Common.companyInfo.ID, ((TaxpayerInfo)clSalary.Rows[i].UserData).Code, sYear, sMonth);
					// With a 2000 base, an own Derate of 3200 or more is cut to 2800 on the
					// in-memory taxpayer object.
					if (DE == 2000 && ((TaxpayerInfo)clSalary.Rows[i].UserData).Derate >= 3200)
					{
						((TaxpayerInfo)clSalary.Rows[i].UserData).Derate = 2800;
					}
					Derate += ((TaxpayerInfo)clSalary.Rows[i].UserData).Derate;
				}
				// A negative remainder is floored at 0, so the deduction never raises income.
				Derate = Derate > 0 ? Derate : 0;
				switch (taxType)
				{
					case 1:				//全年一次性奖金发放（包括年终奖、年薪、绩效工资等）
						// Months are clamped to 1..12. The bracket is found on the monthly
						// average, but the tax applies to the whole amount. Example: 24500 income,
						// 0 donation, 500 deduction and 12 months give 24000 with a lookup on
						// 2000; a 10% rate with a 25 deduction would give 2375.
						Month = int.Parse(clSalary.Rows[i]["clYear"].ToString());
						Month = Month > 12 ? 12 : Month;
						Month = Month <= 0 ? 1 : Month;

						Income = decimal.Parse(clSalary.Rows[i]["clIncome"].ToString()) - 
							decimal.Parse(clSalary.Rows[i]["clEndow"].ToString()) - Derate;

						if (Income <= 0)
						{
							clSalary.Rows[i]["clTaxIncome"] = 0;
							clSalary.Rows[i]["clDerate"] = Derate;
							clSalary.Rows[i]["clRate"] = 0;
							clSalary.Rows[i]["clDeduct"] = 0;
							clSalary.Rows[i]["clTax"] = 0;
							clSalary.Rows[i]["clPayTax"] = 0;
							Common.PBStep(i);
							continue;
						}

						if (((TaxpayerInfo)clSalary.Rows[i].UserData).IsDo == true)
						{
							// Grosses up the income for IsDo payers as (Income - Deduct) / (1 -
							// Cess / 100). Example: 24000 at 10% with 25 becomes 23975 / 0.9 =
							// 26638.89.
							ElveLor.TaxRate tt = TRHs.taxRate(Income / Month);
							Income = (Income - tt.Deduct) / (1 - tt.Cess / 100);
						}
						ElveLor.TaxRate t = TRs.taxRate(Income / Month);
						clSalary.Rows[i]["clDerate"] = Derate;
						clSalary.Rows[i]["clTaxIncome"] = Common.Round(Income, 2);
						clSalary.Rows[i]["clRate"] = t.Cess;
						clSalary.Rows[i]["clDeduct"] = t.Deduct;
						clSalary.Rows[i]["clTax"] = Common.Round(Income * t.Cess / 100 - t.Deduct, 2);
						// The payable tax is the computed tax less the free-tax column, floored at
						// 0.
						Tax = Common.Round(decimal.Parse(clSalary.Rows[i]["clTax"].ToString()) - decimal.Parse(clSalary.Rows[i]["clFree"].ToString()), 2);
						clSalary.Rows[i]["clPayTax"] = Tax > 0 ? Tax : 0;
						break;
					case 2:				//发放内退一次性补偿金
						// Months are clamped to 1..6. The amount is spread per month, the
						// deduction is taken from each month's share, and the tax is scaled back
						// up by Month. Example: 30000 over 6 months with no deduction is taxed as
						// 5000 a month, times 6.
						Month = int.Parse(clSalary.Rows[i]["clYear"].ToString());
						Month = Month > 6 ? 6 : Month;
						Month = Month <= 0 ? 1 : Month;

						Income = (decimal.Parse(clSalary.Rows[i]["clIncome"].ToString()) - 
							decimal.Parse(clSalary.Rows[i]["clEndow"].ToString())) / Month - Derate;

						if (Income <= 0)
						{
							clSalary.Rows[i]["clTaxIncome"] = 0;
							clSalary.Rows[i]["clDerate"] = Derate;
							clSalary.Rows[i]["clRate"] = 0;
							clSalary.Rows[i]["clDeduct"] = 0;
							clSalary.Rows[i]["clTax"] = 0;
							clSalary.Rows[i]["clPayTax"] = 0;
							Common.PBStep(i);
							continue;
						}

						if (((TaxpayerInfo)clSalary.Rows[i].UserData).IsDo == true)
						{
							ElveLor.TaxRate tt = TRHs.taxRate(Income);
							Income = (Income - tt.Deduct) / (1 - tt.Cess / 100);
						}
						t = TRs.taxRate(Income);
						clSalary.Rows[i]["clDerate"] = Derate;
						clSalary.Rows[i]["clTaxIncome"] = Common.Round(Income * Month, 2);
						clSalary.Rows[i]["clRate"] = t.Cess;
						clSalary.Rows[i]["clDeduct"] = t.Deduct;
						clSalary.Rows[i]["clTax"] = Common.Round((Income * t.Cess / 100 - t.Deduct) * Month, 2);
						Tax = Common.Round(decimal.Parse(clSalary.Rows[i]["clTax"].ToString()) - decimal.Parse(clSalary.Rows[i]["clFree"].ToString()), 2);
						clSalary.Rows[i]["clPayTax"] = Tax > 0 ? Tax : 0;
						break;
					case 3:				//发放解聘一次性补偿金
						// Works like type 2, but a fixed 75000 comes off first and months are
						// clamped to 1..12. Example: 105000 over 10 months with no deduction is
						// taxed as 3000 a month.
						Month = int.Parse(clSalary.Rows[i]["clYear"].ToString());
						Month = Month > 12 ? 12 : Month;
						Month = Month <= 0 ? 1 : Month;

						Income = (decimal.Parse(clSalary.Rows[i]["clIncome"].ToString()) - 
							decimal.Parse(clSalary.Rows[i]["clEndow"].ToString()) - 75000) / Month - Derate;

						if (Income <= 0)
						{
							clSalary.Rows[i]["clTaxIncome"] = 0;
							clSalary.Rows[i]["clDerate"] = Derate;
							clSalary.Rows[i]["clRate"] = 0;
							clSalary.Rows[i]["clDeduct"] = 0;
							clSalary.Rows[i]["clTax"] = 0;
							clSalary.Rows[i]["clPayTax"] = 0;
							Common.PBStep(i);
							continue;
						}

						if (((TaxpayerInfo)clSalary.Rows[i].UserData).IsDo == true)
						{
							ElveLor.TaxRate tt = TRHs.taxRate(Income);
							Income = (Income - tt.Deduct) / (1 - tt.Cess / 100);
						}
						t = TRs.taxRate(Income);
						clSalary.Rows[i]["clDerate"] = Derate;
						clSalary.Rows[i]["clTaxIncome"] = Common.Round(Income * Month, 2);
						clSalary.Rows[i]["clRate"] = t.Cess;
						clSalary.Rows[i]["clDeduct"] = t.Deduct;
						clSalary.Rows[i]["clTax"] = Common.Round((Income * t.Cess / 100 - t.Deduct) * Month, 2);
						Tax = Common.Round(decimal.Parse(clSalary.Rows[i]["clTax"].ToString()) - decimal.Parse(clSalary.Rows[i]["clFree"].ToString()), 2);
						clSalary.Rows[i]["clPayTax"] = Tax > 0 ? Tax : 0;
						break;
				}
				Common.PBStep(i);
			}
			Common.PBEnd();
			// Calculated values may now be saved; Save requires DataChanged to be 2.
			btnImport.Enabled = true;
			DataChanged = 2;
			cs.EndBatch();
			cs = null;
			TRs = null;
			TRHs = null;
			CR = null;
			CI = null;
		}

		/// <summary>
		/// Writes every taxpayer row for the month in one transaction and rolls back everything on
		/// the first failed save.
		/// </summary>
		private void Save()
		{
			if (DataChanged == 0)
			{
				return;
			}
			if (DataChanged == 1)
			{
				Common.ShowError("数据已被修改，请先进行运算再保存！");
				return;
			}
			decimal Income = 0;
			string sYear = dtSalary.Value.Year.ToString("0000");
			string sMonth = dtSalary.Value.Month.ToString("00");
			ClsSalary cs = new ClsSalary(Common.ConnString);
			Common.PBStart(realCount - 1);
			cs.BeginTrans();
			//允许空行
			for (int i = 1; i < realCount; i ++)
			{
				if (i >= clSalary.Rows.Count)
					continue;
				Income = decimal.Parse(clSalary.Rows[i]["clIncome"].ToString());
				// A row with income of 0 or less has its stored record deleted instead of saved.
				if (Income <= 0)
				{
					cs.DeleteOtherSalary(Common.companyInfo.ID, ((TaxpayerInfo)clSalary.Rows[i].UserData).Code, sYear, sMonth, taxType);
					Common.PBStep(i);
					continue;
				}

				OtherSalaryInfo OS = new OtherSalaryInfo();
				OS.Company = Common.companyInfo.ID;
				OS.Taxpayer = ((TaxpayerInfo)clSalary.Rows[i].UserData).Code;
				OS.taxYear = sYear;
				OS.taxMonth = sMonth;
				OS.Income = Common.Round(decimal.Parse(clSalary.Rows[i]["clIncome"].ToString()), 2);
				OS.Endow = Common.Round(decimal.Parse(clSalary.Rows[i]["clEndow"].ToString()), 2);
				OS.Derate = Common.Round(decimal.Parse(clSalary.Rows[i]["clDerate"].ToString()), 2);
				OS.Month = decimal.Parse(clSalary.Rows[i]["clYear"].ToString());
				OS.taxIncome = Common.Round(decimal.Parse(clSalary.Rows[i]["clTaxIncome"].ToString()), 2);
				OS.taxRate = Common.Round(decimal.Parse(clSalary.Rows[i]["clRate"].ToString()), 2);
				OS.Deduct = Common.Round(decimal.Parse(clSalary.Rows[i]["clDeduct"].ToString()), 2);
				OS.totalTax = Common.Round(decimal.Parse(clSalary.Rows[i]["clTax"].ToString()), 2);
				OS.freeTax = Common.Round(decimal.Parse(clSalary.Rows[i]["clFree"].ToString()), 2);
				OS.payTax = Common.Round(decimal.Parse(clSalary.Rows[i]["clPayTax"].ToString()), 2);

				bool Success = cs.SaveSalaryOther(OS, taxType);
				if (!Success)
				{
					// On failure DataChanged stays at 2, so the user can retry the save.
					cs.RollBack();
					Common.PBEnd();
					Common.ShowError(this.Text + "数据失败，请重试！");
					cs = null;
					return;
				}
				Common.PBStep(i);
			}
			cs.Commit();
			Common.PBEnd();
			cs = null;
			Common.MessageBox(this.Text + "数据成功！");
			DataChanged = 0;
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			// Month counts are validated before calculating, because Calc clamps them silently.
			if (!Check())
			{
				Common.ShowError(clSalary.Cols["clYear"].Caption + "必须大于0小等于" + MaxMonth().ToString());
				return;
			}
			Calc();
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			InputData();
		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		private void dtSalary_ValueChanged(object sender, System.EventArgs e)
		{
			if (!Init)
			{
				// Declining keeps the unsaved rows and puts the month they belong to back.
				Init = true;
				// Init is raised first so that putting the old month back does not re-enter the
				// loading path of this handler.
				if (DataChanged > 0 && Common.KeepChanges())
				{
					dtSalary.Value = LoadedMonth;
					Init = false;
					return;
				}
				Init = false;
				// Reloads with the same loader that Load used for this taxType.
				if (taxType == 1)
				{
					LoadPayer();
				}
				else
				{
					LoadPayerEx();
				}
				LoadedMonth = dtSalary.Value;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Init suppresses the after-edit handler while the new rows are filled.
			Init = true;
			frmSelectPayer Frm = new frmSelectPayer();

			Frm.ShowDialog();
			if (Frm.Selected)
			{
				TaxpayerInfoCollection TIS = Frm.ReturnVal;
				if (TIS != null)
				{
					for (int i = 0; i < TIS.Length; i ++)
					{
						Row r;
						// The first filler row is reused when one exists; otherwise a new row is
						// appended.
						if (realCount == clSalary.Rows.Count)
							r = clSalary.Rows.Add();
						else
						{
							r = clSalary.Rows[realCount];
							r.AllowEditing = true;
						}
						realCount ++;

						r[0] = TIS[i].Code + "[" + TIS[i].Name + "]";
						r.UserData = TIS[i];
						// Columns 1 to 10 start at 0 so Calc and Save can parse every cell.
						for (int j = 1; j < 11; j ++)
						{
							r[j] = 0;
						}
						r["clYear"] = taxType == 1 ? 12 : 1;
					}
				}
				TIS = null;
			}
			Frm = null;
			Init = false;
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			string sYear = dtSalary.Value.Year.ToString("0000");
			string sMonth = dtSalary.Value.Month.ToString("00");
			ClsSalary cs = new ClsSalary(Common.ConnString);
			try
			{
				// For type 1, every loaded taxpayer's record for the month is deleted in one
				// transaction and the grid is reloaded. The other types delete only the selected
				// row's record.
				if (taxType == 1)
				{
					if (Common.MessageBox("删除的数据将无法恢复！您确定要删除以下人员的年终奖数据吗？",MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						return;
					// The check comes after the confirmation, so with no payers loaded the user is
					// still asked before nothing happens.
					if (realCount == 1)
						return;
					cs.BeginTrans();
					Common.PBStart(realCount - 1);
					for (int i = 1; i < realCount; i ++)
					{
						if (!cs.DeleteOtherSalary(Common.companyInfo.ID, ((TaxpayerInfo)clSalary.Rows[i].UserData).Code, sYear, sMonth, taxType))
						{
							cs.RollBack();
							Common.PBEnd();
							Common.ShowError("删除以下人员的年终奖数据失败！");
							return;
						}
						Common.PBStep(i);
					}
					cs.Commit();
					LoadPayer();
					Common.MessageBox("以下人员的年终奖数据已被删除！");
					Common.PBEnd();
				}
				else
				{
					if (Common.MessageBox("删除的数据将无法恢复！您确定要删除该行数据吗？",MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						return;
					if (clSalary.Rows.Selected.Count == 0)
						return;
					if (clSalary.Rows.Selected[0].UserData == null)
						return;

					if (cs.DeleteOtherSalaryEx(Common.companyInfo.ID, ((TaxpayerInfo)clSalary.Rows.Selected[0].UserData).Code, sYear, sMonth, taxType))
					{
						// On success the row leaves the grid. A blank row is inserted at realCount
						// when the grid drops below InitRows, keeping it full.
						clSalary.Rows.Remove(clSalary.Rows.Selected[0].Index);
						realCount = realCount - 1;
						if (InitRows > clSalary.Rows.Count)
						{
							clSalary.Rows.Insert(realCount);
						}
					}
				}
			}
			finally
			{
				cs = null;
			}
		}

		/// <summary>
		/// True only when each taxpayer row's month count is between 1 and MaxMonth.
		/// </summary>
		private bool Check()
		{
			bool Success = true;
			int S = 0;
			for (int i = 1; i < realCount; i ++)
			{
				if (i >= clSalary.Rows.Count)
					continue;
				S = int.Parse(clSalary.Rows[i]["clYear"].ToString());
				if (S < 1 || S > MaxMonth())
				{
					Success = false;
					break;
				}
			}
			return Success;
		}

		/// <summary>
		/// Gives the upper bound for the month count: 6 for type 2 and 12 for every other value,
		/// matching the clamps in Calc.
		/// </summary>
		private int MaxMonth()
		{
			if (taxType == 1 || taxType == 3)
			{
				return 12;
			}
			else if (taxType == 2)
			{
				return 6; 
			}
			return 12;
		}

		private void clSalary_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (!Init)
			{
				// Any user edit means the shown results are stale until Calc runs again.
				DataChanged = 1;
			}
		}

		private void frmSalaryOther_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Answering No to discarding the changes keeps the form open.
			if (DataChanged > 0 && Common.MessageBox("数据已被修改，您是否要放弃修改的内容？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				e.Cancel = true;
			}
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			ImportSalaryData();
		}

		private void clSalary_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			// Column 9 is the free-tax amount. Negative or unparsable input is refused and the
			// editor stays open.
			if (e.Col == 9)
			{
				try
				{
					decimal ss = decimal.Parse(clSalary.Editor.Text);
					if (ss < 0)
					{
						Common.ShowError("减免税额不能小于0");
						e.Cancel = true;
					}
				}
				catch
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Returns true when the month already has a calculation recorded by HaveDerate, or when
		/// the user chooses to continue without one.
		/// </summary>
		private bool CheckDeclare(string sYear, string sMonth)
		{
			ClsSalary cs = new ClsSalary(Common.ConnString);
			cs.BeginBatch();
			if (!cs.HaveDerate(Common.companyInfo.ID, sYear, sMonth))
			{
				if (Common.MessageBox("必须先计算" + sYear + sMonth + "的工资所得税才可以发放其他所得，是否继续？", MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					cs.EndBatch();
					return false;
				}
			}
			cs.EndBatch();
			return true;
		}

		private void dtSalary_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Keeps focus on the month picker until the check passes or the user accepts.
			e.Cancel = !CheckDeclare(
				dtSalary.Value.Year.ToString("0000"),
				dtSalary.Value.Month.ToString("00")
				);
		}

		private void frmSalaryOther_VisibleChanged(object sender, EventArgs e)
		{
			// Load hooks this handler only when the user declined to continue, so the form closes
			// as soon as it is shown.
			this.Close();
		}
	}
}
