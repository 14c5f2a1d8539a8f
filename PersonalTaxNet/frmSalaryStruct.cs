/*
 * Implements a modal dialog that creates a new salary structure or edits an existing one: header
 * fields (code, name, applicable tax item, creation date, note) plus an ordered list of structure
 * items shown in the clItem grid, where each data row's UserData holds its ElveLor.StructItem. The
 * constructor chooses the mode, and the Load handler fills the tax item list and, when editing,
 * reloads the stored structure and its items into the grid. The add, edit and delete buttons, the
 * up/down buttons and the special-item checkboxes change grid rows in place. Save validates the
 * header, gathers the row items in grid order and passes them to LanmeLio.ClsSalaryStruct.Add or
 * Edit. After a successful save, InfoChanged is set to true so the caller can see it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PersonalTaxNet
{
	/// <summary>
	/// frmSalaryStruct 的摘要说明。
	/// </summary>
	public class frmSalaryStruct : System.Windows.Forms.Form
	{
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtAnno;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbItem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DateTimePicker dtCreate;
        private System.Windows.Forms.CheckBox chbTax;
        private C1.Win.C1FlexGrid.C1FlexGrid clItem;
        private System.Windows.Forms.ComboBox cbModulus;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtItemName;
        private System.Windows.Forms.TextBox txtItemID;
        /// <summary>
        /// Fixed by the constructor: true when an existing structure was passed in. It selects
        /// Edit() over Add() on save and stops DeleteItem from renumbering codes.
        /// </summary>
        private bool IsEdit = false; // 是否为编辑状态
        /// <summary>
        /// In edit mode it starts as the caller's structure, whose Company and Code are used to
        /// reload it. Add and Edit rebuild it from the form and set it back to null after the
        /// database call.
        /// </summary>
        private ElveLor.SalStruct Info = null; // 结构实例
        /// <summary>
        /// Public so the opener can read it after the dialog closes. It is set to true only after a
        /// successful Add or Edit.
        /// </summary>
        public bool InfoChanged = false; // 资料发生了更改
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtDerate;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        /// <summary>
        /// Next number for custom "N" item codes; 1 gives "N01". It is advanced by adds, InitStruct
        /// and loading, reset by non-edit deletes and after a successful Add.
        /// </summary>
        private int ItemCount = 1; // 自定义项目的计数器
        private System.Windows.Forms.Button btnInit;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox ckTxf;
        private System.Windows.Forms.CheckBox ckGwf;
        private System.Windows.Forms.CheckBox ckYlj;
        private System.Windows.Forms.CheckBox ckYlbx;
        private System.Windows.Forms.CheckBox ckSybx;
        private System.Windows.Forms.CheckBox ckGjj;
        /// <summary>
        /// True only while GetSalStructInfo runs, so the special checkboxes' CheckedChanged
        /// handlers do not add a second row for items that are already loaded.
        /// </summary>
        private bool IsLoadForm=false;
        private System.Windows.Forms.CheckBox ckJz;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Pass null to create a new structure. When editing, structInfo must carry at least
		/// Company and Code, because GetSalStructInfo fetches the full record by those two keys.
		/// </summary>
		public frmSalaryStruct(ElveLor.SalStruct structInfo)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
            Info = structInfo;
            IsEdit = (structInfo == null) ? false : true;
            InfoChanged = false;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container only on an explicit Dispose, not during
			// finalization.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dtCreate = new System.Windows.Forms.DateTimePicker();
			this.cbItem = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtAnno = new System.Windows.Forms.TextBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnInit = new System.Windows.Forms.Button();
			this.txtDerate = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.chbTax = new System.Windows.Forms.CheckBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.cbModulus = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtItemName = new System.Windows.Forms.TextBox();
			this.txtItemID = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.clItem = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.ckJz = new System.Windows.Forms.CheckBox();
			this.ckGjj = new System.Windows.Forms.CheckBox();
			this.ckSybx = new System.Windows.Forms.CheckBox();
			this.ckYlbx = new System.Windows.Forms.CheckBox();
			this.ckYlj = new System.Windows.Forms.CheckBox();
			this.ckGwf = new System.Windows.Forms.CheckBox();
			this.ckTxf = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.clItem)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dtCreate);
			this.groupBox1.Controls.Add(this.cbItem);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.txtAnno);
			this.groupBox1.Controls.Add(this.txtName);
			this.groupBox1.Controls.Add(this.txtCode);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(200, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 104);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "结构资料";
			// 
			// dtCreate
			// 
			this.dtCreate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtCreate.Location = new System.Drawing.Point(256, 47);
			this.dtCreate.Name = "dtCreate";
			this.dtCreate.Size = new System.Drawing.Size(96, 21);
			this.dtCreate.TabIndex = 24;
			// 
			// cbItem
			// 
			this.cbItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbItem.Enabled = false;
			this.cbItem.Items.AddRange(new object[] {
														"[100203]工资薪金"});
			this.cbItem.Location = new System.Drawing.Point(60, 47);
			this.cbItem.Name = "cbItem";
			this.cbItem.Size = new System.Drawing.Size(140, 20);
			this.cbItem.TabIndex = 23;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 51);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 17);
			this.label3.TabIndex = 22;
			this.label3.Text = "适用税目";
			// 
			// txtAnno
			// 
			this.txtAnno.AutoSize = false;
			this.txtAnno.Location = new System.Drawing.Point(60, 73);
			this.txtAnno.MaxLength = 50;
			this.txtAnno.Name = "txtAnno";
			this.txtAnno.Size = new System.Drawing.Size(292, 20);
			this.txtAnno.TabIndex = 19;
			this.txtAnno.Text = "";
			// 
			// txtName
			// 
			this.txtName.AutoSize = false;
			this.txtName.Location = new System.Drawing.Point(256, 21);
			this.txtName.MaxLength = 20;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(96, 20);
			this.txtName.TabIndex = 13;
			this.txtName.Text = "";
			// 
			// txtCode
			// 
			this.txtCode.AutoSize = false;
			this.txtCode.Location = new System.Drawing.Point(60, 21);
			this.txtCode.MaxLength = 2;
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(139, 20);
			this.txtCode.TabIndex = 12;
			this.txtCode.Text = "";
			this.txtCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCode_KeyPress);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(9, 76);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 17);
			this.label9.TabIndex = 11;
			this.label9.Text = "备   注";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(204, 51);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 17);
			this.label5.TabIndex = 7;
			this.label5.Text = "建立时间";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(204, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "结构名称";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "结构编号";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnInit);
			this.groupBox2.Controls.Add(this.txtDerate);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.btnDelete);
			this.groupBox2.Controls.Add(this.btnEdit);
			this.groupBox2.Controls.Add(this.chbTax);
			this.groupBox2.Controls.Add(this.btnAdd);
			this.groupBox2.Controls.Add(this.cbModulus);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.txtItemName);
			this.groupBox2.Controls.Add(this.txtItemID);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Location = new System.Drawing.Point(200, 120);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(360, 112);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "结构项目维护";
			// 
			// btnInit
			// 
			this.btnInit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnInit.Location = new System.Drawing.Point(13, 78);
			this.btnInit.Name = "btnInit";
			this.btnInit.Size = new System.Drawing.Size(75, 24);
			this.btnInit.TabIndex = 30;
			this.btnInit.Text = "初始化(&I)";
			this.btnInit.Click += new System.EventHandler(this.button1_Click);
			// 
			// txtDerate
			// 
			this.txtDerate.AutoSize = false;
			this.txtDerate.Location = new System.Drawing.Point(288, 48);
			this.txtDerate.Name = "txtDerate";
			this.txtDerate.Size = new System.Drawing.Size(64, 20);
			this.txtDerate.TabIndex = 29;
			this.txtDerate.Text = "0";
			this.txtDerate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDerate_KeyPress);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(219, 51);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(66, 17);
			this.label6.TabIndex = 28;
			this.label6.Text = "可抵扣额度";
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(277, 78);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 24);
			this.btnDelete.TabIndex = 27;
			this.btnDelete.Text = "删除(&D)";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = false;
			this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEdit.Location = new System.Drawing.Point(189, 78);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(75, 24);
			this.btnEdit.TabIndex = 26;
			this.btnEdit.Text = "修改(&E)";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// chbTax
			// 
			this.chbTax.Checked = true;
			this.chbTax.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbTax.Location = new System.Drawing.Point(136, 48);
			this.chbTax.Name = "chbTax";
			this.chbTax.Size = new System.Drawing.Size(80, 24);
			this.chbTax.TabIndex = 25;
			this.chbTax.Text = "计税项目";
			this.chbTax.CheckedChanged += new System.EventHandler(this.chbTax_CheckedChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAdd.Location = new System.Drawing.Point(101, 78);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 24);
			this.btnAdd.TabIndex = 24;
			this.btnAdd.Text = "添加(&A)";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// cbModulus
			// 
			this.cbModulus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbModulus.Items.AddRange(new object[] {
														   "应扣",
														   "应发"});
			this.cbModulus.Location = new System.Drawing.Point(64, 48);
			this.cbModulus.Name = "cbModulus";
			this.cbModulus.Size = new System.Drawing.Size(60, 20);
			this.cbModulus.TabIndex = 23;
			this.cbModulus.SelectedIndexChanged += new System.EventHandler(this.cbModulus_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 51);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 17);
			this.label4.TabIndex = 22;
			this.label4.Text = "应发应扣";
			// 
			// txtItemName
			// 
			this.txtItemName.AutoSize = false;
			this.txtItemName.Location = new System.Drawing.Point(192, 21);
			this.txtItemName.MaxLength = 16;
			this.txtItemName.Name = "txtItemName";
			this.txtItemName.Size = new System.Drawing.Size(160, 20);
			this.txtItemName.TabIndex = 13;
			this.txtItemName.Text = "";
			// 
			// txtItemID
			// 
			this.txtItemID.AutoSize = false;
			this.txtItemID.Location = new System.Drawing.Point(64, 21);
			this.txtItemID.Name = "txtItemID";
			this.txtItemID.ReadOnly = true;
			this.txtItemID.Size = new System.Drawing.Size(60, 20);
			this.txtItemID.TabIndex = 12;
			this.txtItemID.Text = "N01";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(136, 24);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(54, 17);
			this.label8.TabIndex = 3;
			this.label8.Text = "项目名称";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(8, 24);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(54, 17);
			this.label10.TabIndex = 2;
			this.label10.Text = "项目编号";
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(396, 328);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 27);
			this.btnSave.TabIndex = 25;
			this.btnSave.Text = "保存(&S)";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(484, 328);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 27);
			this.btnCancel.TabIndex = 26;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// clItem
			// 
			this.clItem.AllowEditing = false;
			this.clItem.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.clItem.BackColor = System.Drawing.SystemColors.Window;
			this.clItem.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.clItem.ColumnInfo = "2,1,0,0,0,75,Columns:0{Width:47;Caption:\"编号\";AllowResizing:False;AllowEditing:False;" +
				"DataType:System.String;TextAlign:LeftCenter;}\t1{Width:114;Caption:\"项目名称\";DataType:System" +
				".String;TextAlign:LeftCenter;}\t";
			this.clItem.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.clItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.clItem.Location = new System.Drawing.Point(8, 13);
			this.clItem.Name = "clItem";
			this.clItem.Size = new System.Drawing.Size(184, 315);
			this.clItem.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;" +
				"}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:High" +
				"light;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:A" +
				"ppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;For" +
				"eColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1" +
				"{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDar" +
				"k;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
				"tal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDar" +
				"kDark;ForeColor:White;}\t");
			this.clItem.TabIndex = 27;
			this.clItem.Rows.Count = 1;
			this.clItem.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.clItem.SelChange += new System.EventHandler(this.clItem_SelChange);
			this.clItem.Click += new System.EventHandler(this.clItem_Click);
			// 
			// btnDown
			// 
			this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDown.Location = new System.Drawing.Point(117, 331);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(75, 24);
			this.btnDown.TabIndex = 29;
			this.btnDown.Text = "下移(&N)";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUp.Location = new System.Drawing.Point(8, 331);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(75, 24);
			this.btnUp.TabIndex = 28;
			this.btnUp.Text = "上移(&B)";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.ckJz);
			this.groupBox3.Controls.Add(this.ckGjj);
			this.groupBox3.Controls.Add(this.ckSybx);
			this.groupBox3.Controls.Add(this.ckYlbx);
			this.groupBox3.Controls.Add(this.ckYlj);
			this.groupBox3.Controls.Add(this.ckGwf);
			this.groupBox3.Controls.Add(this.ckTxf);
			this.groupBox3.Location = new System.Drawing.Point(200, 240);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(360, 84);
			this.groupBox3.TabIndex = 30;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "特殊项目";
			// 
			// ckJz
			// 
			this.ckJz.Location = new System.Drawing.Point(24, 57);
			this.ckJz.Name = "ckJz";
			this.ckJz.Size = new System.Drawing.Size(112, 23);
			this.ckJz.TabIndex = 6;
			this.ckJz.Text = "捐赠可抵扣金额";
			this.ckJz.CheckedChanged += new System.EventHandler(this.ckJz_CheckedChanged);
			// 
			// ckGjj
			// 
			this.ckGjj.Location = new System.Drawing.Point(264, 37);
			this.ckGjj.Name = "ckGjj";
			this.ckGjj.Size = new System.Drawing.Size(88, 23);
			this.ckGjj.TabIndex = 5;
			this.ckGjj.Text = "住房公积金";
			this.ckGjj.CheckedChanged += new System.EventHandler(this.ckGjj_CheckedChanged);
			// 
			// ckSybx
			// 
			this.ckSybx.Location = new System.Drawing.Point(136, 37);
			this.ckSybx.Name = "ckSybx";
			this.ckSybx.Size = new System.Drawing.Size(88, 23);
			this.ckSybx.TabIndex = 4;
			this.ckSybx.Text = "失业保险";
			this.ckSybx.CheckedChanged += new System.EventHandler(this.ckSybx_CheckedChanged);
			// 
			// ckYlbx
			// 
			this.ckYlbx.Location = new System.Drawing.Point(24, 37);
			this.ckYlbx.Name = "ckYlbx";
			this.ckYlbx.Size = new System.Drawing.Size(80, 23);
			this.ckYlbx.TabIndex = 3;
			this.ckYlbx.Text = "医疗保险";
			this.ckYlbx.CheckedChanged += new System.EventHandler(this.ckYlbx_CheckedChanged);
			// 
			// ckYlj
			// 
			this.ckYlj.Location = new System.Drawing.Point(264, 16);
			this.ckYlj.Name = "ckYlj";
			this.ckYlj.Size = new System.Drawing.Size(88, 23);
			this.ckYlj.TabIndex = 2;
			this.ckYlj.Text = "基本养老金";
			this.ckYlj.CheckedChanged += new System.EventHandler(this.ckYlj_CheckedChanged);
			// 
			// ckGwf
			// 
			this.ckGwf.Location = new System.Drawing.Point(136, 16);
			this.ckGwf.Name = "ckGwf";
			this.ckGwf.Size = new System.Drawing.Size(124, 23);
			this.ckGwf.TabIndex = 1;
			this.ckGwf.Text = "高温费可抵扣金额";
			this.ckGwf.CheckedChanged += new System.EventHandler(this.ckGwf_CheckedChanged);
			// 
			// ckTxf
			// 
			this.ckTxf.Location = new System.Drawing.Point(24, 17);
			this.ckTxf.Name = "ckTxf";
			this.ckTxf.Size = new System.Drawing.Size(64, 23);
			this.ckTxf.TabIndex = 0;
			this.ckTxf.Text = "通讯费";
			this.ckTxf.CheckedChanged += new System.EventHandler(this.ckTxf_CheckedChanged);
			// 
			// frmSalaryStruct
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(568, 359);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.clItem);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSalaryStruct";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "工资结构信息";
			this.Load += new System.EventHandler(this.frmSalaryStruct_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.clItem)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region 窗体加载
		/// <summary>
		/// Order matters: GetTaxItems must fill cbItem before the first entry is selected, and the
		/// item editor defaults must be set before any stored items are loaded.
		/// </summary>
		private void frmSalaryStruct_Load(object sender, System.EventArgs e)
		{
            GetTaxItems(); // 初始化适用个税
            if (cbItem.Items.Count > 0)
                cbItem.SelectedIndex = 0;

            // Setting index 1 raises cbModulus_SelectedIndexChanged, which labels chbTax "计税项目"
            // and enables txtDerate, because chbTax starts checked.
            cbModulus.SelectedIndex = 1; // 应发
            if (IsEdit)
            {
                this.Text += "-编辑属性";
                GetSalStructInfo();
                // Presetting the five default items is offered only for new structures.
                btnInit.Enabled = false;
            }
            else
            {
                this.Text += "-新增";
            }
		}
		#endregion

		#region 用户事件
        #region 新增项目（工具栏上的添加项目）
        /// <summary>
        /// 新增项目（工具栏上的添加项目）
        /// </summary>
        private bool AddItem(ElveLor.StructItem sItem)
        {
            // Row 0 is the fixed header, so the scan starts at 1. Names must be unique across the
            // grid; a duplicate is reported and rejected, and the caller sees false.
            for (int i = 1; i < clItem.Rows.Count; i++)
            {
                if (clItem.Rows[i][1].ToString() == sItem.Name)
                {
                    Common.MessageBox("请不要使用相同的项目名称！");
                    return false;
                }
            }

            // The insert position is just below the selected row, or after the last row when
            // nothing is selected. For example, with a header plus 3 rows and row 2 selected, the
            // new row goes in at index 3; with no selection it goes in at index 4.
            int sel = 0;
            if (clItem.Rows.Selected.Count == 0)
                sel = clItem.Rows.Count; // 最后一行
            else
                sel = clItem.Rows.Selected[0].Index + 1;

            // 插入后的下一行
            C1.Win.C1FlexGrid.Row r = clItem.Rows.Insert(sel);
            r[0] = sItem.Code;
            r[1] = sItem.Name;
            // The row keeps the item object itself. EditItem, DeleteItem and Save later read and
            // change this same object, so the grid is the only store of the items being edited.
            r.UserData = sItem;

            return true;
        }
        #endregion

        #region 编辑项目（系统项目不能编辑）
        /// <summary>
        /// 编辑项目（系统项目不能编辑）
        /// </summary>
        private void EditItem(ElveLor.StructItem sItem)
        {
            // Assumes a row is selected, which btnEdit_Click checks first. The selected row is
            // left out so that saving an item under its own name is not treated as a duplicate.
            for (int i = 1; i < clItem.Rows.Count; i++)
            {
                if (clItem.Rows[i][1].ToString() == sItem.Name && i != clItem.Rows.Selected[0].Index)
                {
                    Common.MessageBox("请不要使用相同的项目名称！");
                    return; // name已存在且不是当前被选中的项目
                }
            }

            // Only Name, IsTax, Modulus and Derate are copied into the stored item. Its Code,
            // Order and IsNew stay as they were, and only the grid cells show sItem.Code.
            C1.Win.C1FlexGrid.Row r = clItem.Rows.Selected[0];
            r[0] = sItem.Code;
            r[1] = sItem.Name;

            ((ElveLor.StructItem)r.UserData).Name = sItem.Name;
            ((ElveLor.StructItem)r.UserData).IsTax = sItem.IsTax;
            ((ElveLor.StructItem)r.UserData).Modulus = sItem.Modulus;
            ((ElveLor.StructItem)r.UserData).Derate = sItem.Derate;
            return;
        }
        #endregion

        #region 删除项目（工具栏上的删除项目）
        /// <summary>
        /// 删除项目（工具栏上的删除项目）
        /// </summary>
        private void DeleteItem(int sel)
        {
            // sel is a grid row index, so it is never 0 when it comes from a selection.
            clItem.Rows.Remove(sel);

            // Editing an existing structure keeps codes stable; only new structures have their N
            // codes closed up.
            if (IsEdit)
                return;

            // 自定义项目的计数重新开始
            ItemCount = 1;
            // Renumbers only rows whose code starts with "N", leaving special codes such as TXF as
            // they are. For example, N01, N02, N03 with N02 deleted become N01, N02, and ItemCount
            // ends at 3. The item's Code is updated too, so the saved code matches the grid.
            for (int i = 1; i < clItem.Rows.Count; i++)
            {
                if (clItem.Rows[i][0].ToString().Substring(0, 1) == "N")
                {
                    clItem.Rows[i][0] = "N" + ItemCount.ToString("00");
                    ((ElveLor.StructItem)clItem.Rows[i].UserData).Code = clItem.Rows[i][0].ToString();
                    ItemCount++; // 计数器递增                        
                }
            }
        }
        #endregion

        #region 添加项目
        /// <summary>
        /// The code always comes from ItemCount, not from whatever a selected row last put into the
        /// read-only txtItemID.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            txtItemID.Text = "N" + ItemCount.ToString("00");
            if (txtItemName.Text == "")
            {
                Common.MessageBox("请输入项目名称！");
                return;
            }

            ElveLor.StructItem item = new ElveLor.StructItem();
            item.Code = txtItemID.Text;
            item.Name = txtItemName.Text;
            // Maps the combo index to the stored sign: index 0 (应扣) gives 0*2-1 = -1 and index 1
            // (应发) gives 1*2-1 = 1.
            item.Modulus = (cbModulus.SelectedIndex)*2-1; // -1表示应扣 1表示应发
            item.IsTax = chbTax.Checked;
            // Provisional value only; Add and Edit replace Order with the row's grid index at save
            // time.
            item.Order = clItem.Rows.Count;
            item.IsNew = true;
            // txtDerate is filtered to digits and a decimal point while typing. It is reset to "0"
            // whenever chbTax changes; a cleared box counts as 0.
            item.Derate = decimal.Parse("0" + txtDerate.Text);

            // The counter moves on only when the row is accepted, so a rejected duplicate name
            // keeps its code for the next attempt.
            if (AddItem(item))
            {
                // 为下次自动添加项目预先准备
                ItemCount++;
                txtItemID.Text = "N" + ItemCount.ToString("00");
                txtItemName.Text = "";
            }
        }
        #endregion

        /// <summary>
        /// Forwards selection changes, including keyboard moves, so the editor fields always
        /// reflect the current row.
        /// </summary>
        private void clItem_SelChange(object sender, System.EventArgs e)
        {
            clItem_Click(this, e);
        }


        #region 选择项目
        /// <summary>
        /// Loads the selected row's item into the editor fields and enables Edit and Delete to
        /// match. With no selection it prepares a blank entry whose code comes from the row count:
        /// a header plus 3 rows gives "N04".
        /// </summary>
        private void clItem_Click(object sender, System.EventArgs e)
        {
            // 当删除项目后，自动选择下一项
            if (clItem.Rows.Selected.Count == 0)
            {
                // 自动添加编码
                txtItemID.Text = "N" + clItem.Rows.Count.ToString("00");
                txtItemName.Text = "";
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
                return;
            }

            txtItemID.Text = ((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).Code;
            txtItemName.Text = ((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).Name;
            // The inverse of the add mapping: (-1+1)/2 = 0 (应扣) and (1+1)/2 = 1 (应发). Changing the
            // index raises cbModulus_SelectedIndexChanged.
            cbModulus.SelectedIndex = (((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).Modulus+1)/2; // 0 应扣 1 应发
            chbTax.Checked = ((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).IsTax;
            // Must come after chbTax is set, because a change to chbTax raises
            // chbTax_CheckedChanged, which resets txtDerate to "0" and would wipe the item's
            // value.
            txtDerate.Text = ((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).Derate.ToString();
            
            // 自定义项目
            if (txtItemID.Text.Substring(0, 1) == "N") 
            {
                // 只有新添加的项目才允许删除
                btnDelete.Enabled = ((ElveLor.StructItem)clItem.Rows.Selected[0].UserData).IsNew;
                // Custom N items can always be edited, but they can be deleted only when IsNew is
                // set, which items created in this dialog carry.
                btnEdit.Enabled = true;
            }
            else
            {
                // Special items are added and removed only through their checkboxes, so their rows
                // cannot be edited or deleted here.
                btnDelete.Enabled = false;
                btnEdit.Enabled = false;
            }
        }
        #endregion

        #region 编辑项目（工具栏上的添加项目名称）
        /// <summary>
        /// 编辑项目（工具栏上的添加项目名称）
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            // Needs a selected row because EditItem writes into Rows.Selected[0].
            if (clItem.Rows.Selected.Count == 0)
                return;
            if (txtItemName.Text == "")
            {
                Common.MessageBox("请输入项目名称！");
                return;
            }

            ElveLor.StructItem item = new ElveLor.StructItem();
            item.Code = txtItemID.Text;
            item.Name = txtItemName.Text;
            item.Modulus = (cbModulus.SelectedIndex) * 2 - 1; // -1表示应扣 1表示应发
            item.IsTax = chbTax.Checked;
            // Prefixing "0" turns an empty box into "0". txtDerate_KeyPress keeps the text to
            // digits and at most one dot.
            item.Derate = decimal.Parse("0" + txtDerate.Text);

            EditItem(item);

            // 为下次自动添加项目预先准备
            txtItemID.Text = "N" + clItem.Rows.Count.ToString("00");
            txtItemName.Text = "";
            btnEdit.Enabled = false;
            btnDelete.Enabled = false;
        }
        #endregion

        /// <summary>
        /// 删除项目
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (clItem.Rows.Selected.Count == 0)
                return;

            // Passes the row index; DeleteItem also renumbers codes when the structure is new.
            DeleteItem(clItem.Rows.Selected[0].Index);

            // 为添加项目预先准备
            txtItemID.Text = "N" + clItem.Rows.Count.ToString("00");
            txtItemName.Text = "";
            btnEdit.Enabled = false; // 恢复往日清静
            btnDelete.Enabled = false; // 恢复往日清静
        }

        #endregion
		
        #region 取消
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 新增
        /// <summary>
        /// Builds a new structure from the form and grid and inserts it. Expects btnSave_Click to
        /// have checked txtCode and the other inputs first.
        /// </summary>
        private void Add()
        {
            Info = new ElveLor.SalStruct();
            Info.Company = Common.companyInfo.ID;
            // Normalizes the code to two digits: "5" becomes "05".
            Info.Code = int.Parse(txtCode.Text).ToString("00");
            Info.Name = txtName.Text;
            // cbItem entries are built as "[ID]Name", so Substring(1, 6) takes six characters
            // after "[". "[100203]工资薪金" gives "100203", which assumes six-character IDs.
            Info.TaxItem = cbItem.SelectedItem.ToString().Substring(1, 6);
            Info.CreateDate = dtCreate.Value;
            Info.Annotation = txtAnno.Text;
            Info.Locked = false;

            #region 保存工资详细结构
            ElveLor.StructItem item = null;
            ElveLor.StructItemCollection structItems = new ElveLor.StructItemCollection();
            // 行0是固定行，从行1开始
            for (int i = 1; i < clItem.Rows.Count; i++)
            {
                item = (ElveLor.StructItem)clItem.Rows[i].UserData;
                // Overwrites each item's Order with its grid row index, so moves made with the
                // up/down buttons decide the saved order.
                item.Order = i; // 按工资工资信息显示在Grid中的次序记顺序
                structItems.Add(item);
            }
            Info.StructItems = structItems;
            #endregion

            // 保存进数据库
            LanmeLio.ClsSalaryStruct clsSalaryStruct = new LanmeLio.ClsSalaryStruct(Common.ConnString);
            string MsgText = "";
            bool ReturnValue = clsSalaryStruct.Add(Info, out MsgText);
            // The returned message is shown whether the insert succeeded or failed.
            Common.MessageBox(MsgText);
            Info = null; // 用来在编辑时重新读取结构信息
            clsSalaryStruct = null;
            item = null;

            // 操作成功后
            if (ReturnValue)
            {
                // On success the dialog stays open and clears itself for another structure.
                InfoChanged = true;

                txtCode.Text = "";
                txtName.Text = "";
                dtCreate.Value = System.DateTime.Now.Date;
                txtAnno.Text = "";
                clItem.Rows.Count = 1;
                // The grid is emptied first, so when these handlers run (IsLoadForm is false)
                // their remove loops find no rows to delete.
                ckTxf.Checked = ckGwf.Checked = ckYlj.Checked = ckYlbx.Checked = ckSybx.Checked = ckGjj.Checked = ckJz.Checked = false;

                // 初始化项目输入
                ItemCount = 1;
                txtItemID.Text = "N" + ItemCount.ToString("00");
                txtItemName.Text = "";
            }
        }
        #endregion

        #region 编辑
        /// <summary>
        /// Same gathering as Add, but it sends an update and keeps the code as loaded, since
        /// txtCode is disabled in edit mode.
        /// </summary>
        private void Edit()
        {
            Info = new ElveLor.SalStruct();
            Info.Company = Common.companyInfo.ID;
            Info.Code = txtCode.Text;
            Info.Name = txtName.Text;
            Info.TaxItem = cbItem.SelectedItem.ToString().Substring(1, 6);
            Info.CreateDate = dtCreate.Value;
            Info.Annotation = txtAnno.Text;
            Info.Locked = false;

            #region 保存工资详细结构
            ElveLor.StructItem item = null;
            ElveLor.StructItemCollection structItems = new ElveLor.StructItemCollection();
            // 行0是固定行，从行1开始
            for (int i = 1; i < clItem.Rows.Count; i++)
            {
                item = (ElveLor.StructItem)clItem.Rows[i].UserData;
                item.Order = i; // 按工资工资信息显示在Grid中的次序记顺序
                structItems.Add(item);
            }
            Info.StructItems = structItems;
            #endregion

            // 保存进数据库
            LanmeLio.ClsSalaryStruct clsSalaryStruct = new LanmeLio.ClsSalaryStruct(Common.ConnString);
            string MsgText = "";
            // On failure the dialog stays open with the user's changes so the save can be retried.
            bool ReturnValue = clsSalaryStruct.Edit(Info, out MsgText);

            Common.MessageBox(MsgText);
            Info = null; // 用来在编辑时重新读取结构信息
            clsSalaryStruct = null;
            item = null;

            // 操作成功后
            if (ReturnValue)
            {
                InfoChanged = true;
                // Closing only on success lets the caller reload its list when InfoChanged is
                // true.
                this.Close();
            }
        }
        #endregion

        #region 保存
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The checks run in order, header fields first, and the first failure stops the save.
            if (txtCode.Text == "" || txtName.Text == "")
            {
                Common.ShowError("请输入结构编号和名称！");
                return;
            }

            if (cbItem.SelectedIndex < 0)
            {
                Common.ShowError("请选择一种适用税目！");
                return;
            }

            // A row count of 1 means only the header row is present, so there are no items.
            if (clItem.Rows.Count == 1)
            {
                Common.ShowError("请添加至少一种结构项目！");
                return;
            }

            try
            {
                // Only the exception matters here. Empty or non-digit text, such as pasted text,
                // lands in the FormatException catch below; other failures show their own message.
                int.Parse(txtCode.Text);

                // IsEdit, fixed in the constructor, chooses an update or an insert.
                if (IsEdit)
                {
                    Edit();
                }
                else
                {
                    Add();
                }
            }
            catch (FormatException)
            {
                Common.ShowError("结构编号必须为数字！");
                return;
            }
            catch (Exception ex)
            {
                // Any other failure from Add, Edit or the data layer is shown as its message, and
                // the dialog stays open.
                Common.ShowError(ex.Message);
            }
        }
        #endregion

        #region 获取工资结构信息
        /// <summary>
        /// Reloads the full structure from the database, fills the header fields and appends every
        /// stored item to the grid. It must run after GetTaxItems so the tax item can be matched in
        /// cbItem.
        /// </summary>
        private void GetSalStructInfo()
        {
            IsLoadForm = true;
            LanmeLio.ClsSalaryStruct clsSalaryStruct = new LanmeLio.ClsSalaryStruct(Common.ConnString);
            // Replaces the structure passed to the constructor with the freshly read record.
            Info = clsSalaryStruct.GetSalaryStructInfo(Info.Company, Info.Code);

            txtCode.Enabled = false; // 信息的主键编辑时不允许修改
            txtCode.Text = Info.Code;
            txtName.Text = Info.Name;
            // Selects the cbItem entry at the index that Common.GetIndex returns for the stored
            // TaxItem.
            cbItem.SelectedIndex = Common.GetIndex(Info.TaxItem, cbItem);
            dtCreate.Value = Info.CreateDate;
            txtAnno.Text = Info.Annotation;

            #region 结构细节
            // Each stored item is appended in stored order. A special code checks and disables its
            // checkbox, so the row can be neither removed nor added twice; any other code advances
            // ItemCount. For example, three ordinary items plus TXF leave ItemCount at 4, so the
            // next code is "N04".
            for (int i = 0; i < Info.StructItems.Length; i++)
            {
                AddItem(Info.StructItems[i]);
                // 特殊项目确定用户只新加一次
                if (Info.StructItems[i].Code == "TXF")
                {
                    ckTxf.Checked = true;
                    ckTxf.Enabled = false;
                }
                else if (Info.StructItems[i].Code == "GWFDK")
                {
                    ckGwf.Checked = true;
                    ckGwf.Enabled = false;
                }
                else if (Info.StructItems[i].Code == "YLJ")
                {
                    ckYlj.Checked = true;
                    ckYlj.Enabled = false;

                }
                else if (Info.StructItems[i].Code == "YLBX")
                {
                    ckYlbx.Checked = true;
                    ckYlbx.Enabled = false;

                }
                else if (Info.StructItems[i].Code == "SYJ")
                {
                    ckSybx.Checked = true;
                    ckSybx.Enabled = false;

                }
                else if (Info.StructItems[i].Code == "GJJ")
                {
                    ckGjj.Checked = true;
                    ckGjj.Enabled = false;

                }
                else if (Info.StructItems[i].Code == "JZDK")
                {
                    ckJz.Checked = true;
                    ckJz.Enabled = false;

                }
                
                else
                    ItemCount++;
            }
            #endregion
            // Cleared only after the loop, so the checkbox changes made above never reached their
            // handlers.
            IsLoadForm = false;
            clsSalaryStruct = null;
        }
        #endregion

        #region -- 添加个税税目
        /// <summary>
        /// Replaces the designer's default entry with the tax items from the database, each shown
        /// as "[ID]Name", which Add and Edit parse back.
        /// </summary>
        private void GetTaxItems()
        {
            LanmeLio.ClsTaxItems clsTaxItems = new LanmeLio.ClsTaxItems(Common.ConnString);
            ElveLor.TaxItemsCollection taxItems = clsTaxItems.LoadTaxItems(true);

            cbItem.Items.Clear();
            for (int i = 0; i < taxItems.Length; i++)
            {
                cbItem.Items.Add("[" + taxItems[i].ID + "]" + taxItems[i].Name);
            }
            clsTaxItems = null;
            taxItems = null;
        }
        #endregion

        #region -- 只能输入数字
        /// <summary>
        /// Accepts only digits and backspace (code 8); the box's MaxLength limits the code to two
        /// characters.
        /// </summary>
        private void txtCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == 8))
                    e.Handled = false;
            else
                    e.Handled = true;
        }
        #endregion

        #region 应发扣除项计税时的金额
        /// <summary>
        /// A new tax flag clears the deductible amount, which is enabled only for taxable items in
        /// the 应发 direction.
        /// </summary>
        private void chbTax_CheckedChanged(object sender, System.EventArgs e)
        {
            txtDerate.Text = "0";
            txtDerate.Enabled = (chbTax.Checked && cbModulus.SelectedIndex == 1);
        }
        #endregion

        #region -- 可输入数字和小数点
        /// <summary>
        /// Accepts digits, backspace and at most one decimal point, so decimal.Parse("0" + text) at
        /// add time receives a number.
        /// </summary>
        private void txtDerate_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == 8) || (e.KeyChar=='.'))
            {
                // A second dot is refused once the text already holds one.
                if(txtDerate.Text.IndexOf(".")>=0 && e.KeyChar=='.')
                    e.Handled=true;
                else
                    e.Handled = false;
            }
            else
                e.Handled = true;
        }
        #endregion

        #region 工资结构中各项目进行上移、下移
        private void btnUp_Click(object sender, System.EventArgs e)
        {
            if (clItem.Rows.Selected.Count == 0)
                return;

            // Row 1 is the first data row; moving it up would put it into the fixed header.
            if (clItem.Rows.Selected[0].Index == 1)
                return; // 无法上移

            int sel = clItem.Rows.Selected[0].Index;
            clItem.Rows.Move(sel, sel - 1);
        }

        private void btnDown_Click(object sender, System.EventArgs e)
        {
            if (clItem.Rows.Selected.Count == 0)
                return;

            // The last data row cannot move down.
            if (clItem.Rows.Selected[0].Index == clItem.Rows.Count - 1)
                return; // 无法下移

            int sel = clItem.Rows.Selected[0].Index;
            clItem.Rows.Move(sel, sel + 1);
        }
        #endregion
        #region 应发扣除项判断

        /// <summary>
        /// For deductions (index 0) the checkbox reads "税后扣除"; the amount box stays enabled only
        /// for taxable items in the 应发 direction.
        /// </summary>
        private void cbModulus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            chbTax.Text = (cbModulus.SelectedIndex == 0 ? "税后扣除" : "计税项目");
            txtDerate.Enabled = (chbTax.Checked && cbModulus.SelectedIndex == 1);
        }
        #endregion
        #region 设置工资结构时，添加初始化数据
        /// <summary>
        /// Appends five preset taxable earning items with modulus 1, no deductible amount, and N
        /// codes taken from ItemCount in turn. Starting from 1 they get N01 to N05, placed after
        /// the selected row or at the end.
        /// </summary>
        private void InitStruct()
        {
            string[] items = { "基本工资", "岗位工资", "工龄工资", "津贴", "高温费" };
            int[] Modulus = { 1, 1, 1, 1, 1 };
            bool[] IsTax = { true, true, true, true, true };
            decimal[] Derate = { 0, 0, 0, 0, 0 };
            for (int i = 1; i <= 5; i++)
            {
                ElveLor.StructItem item = new ElveLor.StructItem();

                item.Code = "N" + ItemCount.ToString("00");
                item.Name = items[i-1];
                item.Modulus = Modulus[i-1];
                item.IsTax = IsTax[i-1];
                item.Derate = Derate[i-1];
                item.IsNew = true;
                // Provisional; replaced with the grid index at save.
                item.Order = i;

                this.AddItem(item);

                // 为下次自动添加项目预先准备
                ItemCount++;
            }
        }
        #endregion

        /// <summary>
        /// The click handler for btnInit, which is disabled in edit mode.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            InitStruct();
        }
        #region 创建特殊项目
        /// <summary>
        /// Builds a fixed-code special item with Order 0, which Save later replaces with the grid
        /// index. Only GWFDK and JZDK get a Formula of "0".
        /// </summary>
        private ElveLor.StructItem CreateSpecialItem(string ItemCode, string ItemName, 
            int modulus,bool isTax, decimal Derate,bool isNew)
        {
            ElveLor.StructItem item = new ElveLor.StructItem();
            item.Code = ItemCode;
            item.Name = ItemName;
            item.Modulus = modulus;
            item.IsTax = isTax;
            item.Derate = Derate;
            item.IsNew = isNew;
            item.Order =0;
            if (ItemCode == "GWFDK" || ItemCode=="JZDK")
            {
                item.Formula = "0";
            }
            return item;
        }
        /// <summary>
        /// Ignored while loading. Checking adds TXF as a taxable earning (modulus 1) whose
        /// deductible amount is Common.TXF; unchecking removes the first row with code TXF.
        /// </summary>
        private void ckTxf_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckTxf.Checked == true)
            {
                AddItem(this.CreateSpecialItem("TXF", "通讯费", 1,true, Common.TXF, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "TXF")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checking adds GWFDK as a non-taxable deduction (modulus -1) with a zero amount;
        /// unchecking removes the first row with that code.
        /// </summary>
        private void ckGwf_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckGwf.Checked == true)
            {
                AddItem(this.CreateSpecialItem("GWFDK", "高温费可抵扣金额", -1,false,0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "GWFDK")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the other special items, for code YLJ as a non-taxable deduction.
        /// </summary>
        private void ckYlj_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckYlj.Checked == true)
            {
                AddItem(this.CreateSpecialItem("YLJ", "基本养老金", -1, false, 0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "YLJ")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the other special items, for code YLBX.
        /// </summary>
        private void ckYlbx_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckYlbx.Checked == true)
            {
                AddItem(this.CreateSpecialItem("YLBX", "医疗保险", -1, false, 0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "YLBX")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern; this checkbox's item uses the code SYJ, which GetSalStructInfo matches
        /// when reloading.
        /// </summary>
        private void ckSybx_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckSybx.Checked == true)
            {
                AddItem(this.CreateSpecialItem("SYJ", "失业保险", -1, false, 0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "SYJ")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as the other special items, for code GJJ.
        /// </summary>
        private void ckGjj_CheckedChanged(object sender, System.EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckGjj.Checked == true)
            {
                AddItem(this.CreateSpecialItem("GJJ", "住房公积金", -1, false, 0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "GJJ")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Same pattern as the other special items, for code JZDK, which also gets Formula "0" from
        /// CreateSpecialItem.
        /// </summary>
        private void ckJz_CheckedChanged(object sender, EventArgs e)
        {
            if (IsLoadForm == true)
                return;
            if (ckJz.Checked == true)
            {
                AddItem(this.CreateSpecialItem("JZDK", "捐赠可抵扣金额", -1, false, 0, true));
            }
            else
            {
                for (int i = 1; i < clItem.Rows.Count; i++)
                {
                    if (clItem.Rows[i][0].ToString() == "JZDK")
                    {
                        clItem.Rows.Remove(i);
                        break;
                    }
                }
            }
        }
	}
}
