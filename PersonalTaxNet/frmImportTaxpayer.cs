/*
 * Loads a caller-supplied taxpayer collection into a grid, one row per record, and lets the user
 * save those records to the database, correct a few text fields, and export or filter the rows
 * that did not save. Each grid row keeps its record object in UserData, so load, cell edits and
 * save all act on the same record. Row text colour is the shared state: red marks a record that
 * failed the ID check or the save, and blue marks a record already saved. Save and export only
 * handle non-blue rows, and the filter checkbox hides the blue ones. Save must run before export
 * or filtering are offered, because their controls stay hidden until a save reports errors.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LanmeLio;
using ElveLor;
using STSalary;

namespace PersonalTaxNet
{
	/// <summary>
	/// 导入纳税人资料窗体
	/// </summary>
	public class frmImportTaxpayer : System.Windows.Forms.Form
	{
		#region 常量定义
		/// <summary>
		/// Grid column indexes, matching the column order set in ColumnInfo; column 0 is the fixed
		/// column.
		/// </summary>
		const int	CCID		= 1;
		const int	CCName		= 2;
		const int	CCIDCard	= 3;
		const int	CCNationality = 4;
		const int	CCDept		= 5;
		const int	CCIsYear	= 6;
		const int	CCIsDo		= 7;
		const int	CCWays		= 8;
		const int	CCRate		= 9;
		const int	CCDerate	= 10;
		const int	CCGrade		= 11;
		const int	CCDuty		= 12;
		const int	CCAccount	= 13;
		const int	CCAddress	= 14;
		const int	CCTel		= 15;
		const int	CCAnno		= 16;
		/// <summary>
		/// Column 0 is the fixed column; it holds the reason a row failed.
		/// </summary>
		const int	CC			= 0;
		#endregion
		#region 窗体变量定义
		/// <summary>
		/// Row 0 is the header; each later row's UserData holds the TaxpayerInfo it displays.
		/// </summary>
		C1.Win.C1FlexGrid.C1FlexGrid clInfo;
		System.Windows.Forms.Button btnCancel;
		System.Windows.Forms.Button btnSave;
		/// <summary>
		/// 各个人员数
		/// </summary>
		ElveLor.TaxpayerInfoCollection Taxpayers;
		private System.Windows.Forms.Label lbTotal;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Hidden spreadsheet control, used only as a buffer when exporting rows to an Excel file.
		/// </summary>
		private AxCELLLib.AxCell Cell;
		private System.Windows.Forms.CheckBox checkBox1;
		/// <summary>
		/// checkBox2's state is passed straight to BatchAdd for every row; checkBox1 stays hidden
		/// until a save has failures.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBox2;
		
		#endregion

		/// <summary>
		/// 保存内容是否被保存
		/// </summary>
		public bool InfoSaved;

		private System.ComponentModel.Container components = null;

		#region 初始化/析构窗体
		/// <summary>
		/// 构造函数
		/// </summary>
		public frmImportTaxpayer(TaxpayerInfoCollection Info)
		{
			// Only the reference is kept here; Load reads the records from it and may set their
			// Status.
			Taxpayers = Info;
			InitializeComponent();

			// Stays false until a save stores at least one row.
			InfoSaved = false;
	
		}

		/// <summary>
		/// 释放所有正在使用的资源。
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

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmImportTaxpayer));
			this.clInfo = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.lbTotal = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.Cell = new AxCELLLib.AxCell();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Cell)).BeginInit();
			this.SuspendLayout();
			// 
			// clInfo
			// 
			this.clInfo.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.clInfo.BackColor = System.Drawing.SystemColors.Window;
			this.clInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.clInfo.ColumnInfo = "17,0,0,0,0,75,Columns:0{Width:113;AllowEditing:False;DataType:System.String;TextAl" +
				"ign:LeftCenter;}\t1{Width:50;Caption:\"工号\";DataType:System.String;TextAlign:LeftCen" +
				"ter;TextAlignFixed:LeftCenter;}\t2{Width:49;Caption:\"姓名\";DataType:System.String;T" +
				"extAlign:LeftCenter;}\t3{Width:128;Caption:\"身份证号\";DataType:System.String;TextAlig" +
				"n:LeftCenter;TextAlignFixed:LeftCenter;}\t4{Width:54;Caption:\"国籍\";AllowEditing:F" +
				"alse;DataType:System.String;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t5" +
				"{Caption:\"所属部门\";AllowEditing:False;DataType:System.String;TextAlign:LeftCenter;}" +
				"\t6{Width:52;Caption:\"年薪制\";AllowEditing:False;DataType:System.String;TextAlign:" +
				"LeftCenter;}\t7{Width:54;Caption:\"单位承担\";AllowEditing:False;DataType:System.Str" +
				"ing;TextAlign:LeftCenter;}\t8{Caption:\"承担方式\";AllowEditing:False;}\t9{Caption:\"承担额" +
				"度\";AllowEditing:False;}\t10{Width:56;Caption:\"减免额\";AllowEditing:False;DataType" +
				":System.Decimal;}\t11{Width:49;Caption:\"学历\";AllowEditing:False;}\t12{Caption:\"职" +
				"务\";AllowEditing:False;}\t13{Width:112;Caption:\"银行卡号\";DataType:System.String;Te" +
				"xtAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t14{Width:146;Caption:\"住址\";DataTy" +
				"pe:System.String;TextAlign:LeftCenter;}\t15{Width:94;Caption:\"联系电话\";DataType:Sy" +
				"stem.String;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t16{Width:117;Captio" +
				"n:\"备注\";DataType:System.String;TextAlign:LeftCenter;}\t";
			this.clInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clInfo.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.clInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.clInfo.Location = new System.Drawing.Point(0, 0);
			this.clInfo.Name = "clInfo";
			this.clInfo.Rows.Count = 1;
			this.clInfo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
			this.clInfo.ShowSort = false;
			this.clInfo.Size = new System.Drawing.Size(770, 408);
			this.clInfo.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;" +
				"}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:High" +
				"light;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:A" +
				"ppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;For" +
				"eColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtota" +
				"l1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkD" +
				"ark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSu" +
				"btotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:Control" +
				"DarkDark;ForeColor:White;}\t");
			this.clInfo.TabIndex = 1;
			this.clInfo.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.clInfo_CellChanged);
			this.clInfo.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.clInfo_AfterEdit);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(688, 416);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 23;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(600, 416);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 25);
			this.btnSave.TabIndex = 22;
			this.btnSave.Text = "保存(&S)";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// lbTotal
			// 
			this.lbTotal.AutoSize = true;
			this.lbTotal.ForeColor = System.Drawing.Color.Blue;
			this.lbTotal.Location = new System.Drawing.Point(16, 424);
			this.lbTotal.Name = "lbTotal";
			this.lbTotal.Size = new System.Drawing.Size(0, 17);
			this.lbTotal.TabIndex = 24;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(488, 416);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(96, 25);
			this.button1.TabIndex = 25;
			this.button1.Text = "导出不符合项";
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// Cell
			// 
			this.Cell.Enabled = true;
			this.Cell.Location = new System.Drawing.Point(120, 144);
			this.Cell.Name = "Cell";
			this.Cell.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Cell.OcxState")));
			this.Cell.Size = new System.Drawing.Size(144, 64);
			this.Cell.TabIndex = 26;
			this.Cell.Visible = false;
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(248, 416);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(112, 24);
			this.checkBox1.TabIndex = 27;
			this.checkBox1.Text = "仅显示不符合项";
			this.checkBox1.Visible = false;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// checkBox2
			// 
			this.checkBox2.Location = new System.Drawing.Point(360, 416);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(128, 24);
			this.checkBox2.TabIndex = 29;
			this.checkBox2.Text = "自动恢复被删人员";
			// 
			// frmImportTaxpayer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(770, 447);
			this.Controls.Add(this.checkBox2);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.Cell);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lbTotal);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.clInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportTaxpayer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "纳税人资料导入";
			this.Load += new System.EventHandler(this.frmImportTaxpayer_Load);
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Cell)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		#region 窗体及控件事件处理
		/// <summary>
		/// 窗体加载事件处理函数
		/// </summary>
		private void frmImportTaxpayer_Load(object sender, System.EventArgs e)
		{
			// Row 0 is the header row, so data rows start at index 1.
			this.clInfo.Rows.Count = 1;

			this.clInfo.BeginInit();
			// The shared progress bar is sized to the record count, stepped once per record, and
			// closed after the loop.
			Common.PBStart(Taxpayers.Length);
			for(int i=0;i<Taxpayers.Length;i++)
			{	
				// Rows.Add appends after the header, so record i ends up in grid row i+1.
				C1.Win.C1FlexGrid.Row nRow = this.clInfo.Rows.Add();
				nRow[CCID]	=	Taxpayers[i].Code;
				nRow[CCName]=  Taxpayers[i].Name;
				nRow[CCIDCard] = Taxpayers[i].IDCard;
				nRow[CCDept] = Taxpayers[i].DepartmentName;
				// The Common lookup arrays are indexed by the record's code values, so a code
				// outside an array's range throws here.
				nRow[CCNationality] = Common.p_Nationality[Taxpayers[i].Nationality];
				nRow[CCIsYear] = (Taxpayers[i].IsYear?"是":"否");
				nRow[CCIsDo] = (Taxpayers[i].IsDo?"是":"否");

				nRow[CCDerate] = Taxpayers[i].Derate;
				nRow[CCAccount] = Taxpayers[i].Account;
				nRow[CCAddress] = Taxpayers[i].Address;
				nRow[CCTel] = Taxpayers[i].Tel;
				nRow[CCAnno] = Taxpayers[i].Annotation;
				nRow[CCWays] = Common.p_Ways[Taxpayers[i].Ways];
				// Ways decides how Rate is shown: 0 always shows "100%", 1 shows the raw Rate, 2
				// appends a percent sign (Rate 30 shows "30%"), and 3 leaves it blank.
				switch(Taxpayers[i].Ways)
				{
				case 0:
					nRow[CCRate] = "100%";
					break;
				case 1:
					nRow[CCRate] = Taxpayers[i].Rate;
					break;
				case 2:
					nRow[CCRate] = Taxpayers[i].Rate.ToString()+"%";
					break;
				case 3:
					nRow[CCRate] = "";
					break;
				}
				
				nRow[CCGrade] = Common.p_Grade[Taxpayers[i].Grade];
				nRow[CCDuty] = Common.p_Duty[Taxpayers[i].Duty];
				// A record that arrives with Status 1 is shown red before any check runs.
				if(Taxpayers[i].Status==1)
				{
					nRow.StyleNew.ForeColor = Color.Red;
				}
				// Only ID type 1 is checked here; a failed check marks the record with Status 1,
				// which makes Save skip it and count it as an error.
				if(1==Taxpayers[i].IDType &&!Common.CheckPersonID(Taxpayers[i].IDCard))
				{
					Taxpayers[i].Status = 1;
					nRow.StyleNew.ForeColor = Color.Red;
					nRow[CC] = "证照号码不正确";
				}
				// The grid keeps the record object itself, so later edits and the save work on it
				// rather than on cell text.
				nRow.UserData =	Taxpayers[i];
				Common.PBStep(i+1);
			}
			this.lbTotal.Text = "共有 "+Taxpayers.Length+" 条人员信息"; 
			this.clInfo.EndInit();
			Common.PBEnd();
		}
		
		/// <summary>
		/// 退出按钮事件处理函数
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 保存按钮事件处理函数
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = false;
			this.Cursor = Cursors.WaitCursor;
			// Lets the disabled button and wait cursor repaint before the long loop blocks the UI
			// thread.
			Application.DoEvents();

			// Counted per pass; rows already blue are skipped and add to neither count.
			int	ErrCount=0,SucCount=0;
			ClsTaxpayer nClsTaxpayer = new ClsTaxpayer(Common.ConnString);
			System.Data.OleDb.OleDbConnection conn=nClsTaxpayer.BeginBatchAdd();
			// The header row is left out, so the bar runs over the data rows only.
			Common.PBStart(this.clInfo.Rows.Count-1);
			for(int i=1;i<this.clInfo.Rows.Count;i++)
			{
				// Row colour doubles as save state: blue means the row is already in the database,
				// so pressing Save again sends only the rows that are not blue.
				if(Color.Blue != this.clInfo.Rows[i].StyleNew.ForeColor)
				{
					TaxpayerInfo info = (TaxpayerInfo)this.clInfo.Rows[i].UserData;
					//对信息进行校验
					//不通过校验则文本显示成红色
					if(info.Status==1)
					{
						// A record flagged invalid is counted as an error without any database
						// call.
						this.clInfo.Rows[i].StyleNew.ForeColor = Color.Red;
						ErrCount ++;				
						continue;
					}

					//通过校验则进行保存
					try
					{
						// All rows share the one connection opened by BeginBatchAdd, which
						// EndBatchAdd closes after the loop.
						nClsTaxpayer.BatchAdd(info, checkBox2.Checked, conn);
						this.clInfo.Rows[i].StyleNew.ForeColor = Color.Blue;
						SucCount ++;		
					}
					catch(Exception err)
					{
						this.clInfo.Rows[i].StyleNew.ForeColor	=	Color.Red;
						// The exception text goes into column 0, where it is shown next to the row
						// and is carried into the exported file.
						this.clInfo.Rows[i][CC]	=	err.Message;
						ErrCount	++;
					}
				}
				Common.PBStep(i);
			}
			Common.PBEnd();

			nClsTaxpayer.EndBatchAdd();
			//更改自动编号
			if (Common.sysConfig.AutoID)
			{
				// The counter advances by the rows saved in this pass, so saving again after
				// fixing failed rows does not count the earlier ones twice.
				Common.sysConfig.CurrentId += SucCount;
			}
			if (SucCount > 0)
			{
				// InfoSaved is set when at least one row was saved, even if others failed.
				InfoSaved = true;
			}
			// When there are failures, the export button and the failed-rows filter are revealed.
			if(ErrCount==0)
			{
				Common.MessageBox("导入的纳税人资料保存完毕！");
			}
			else
			{
				Common.MessageBox("导入的纳税人资料保存完毕，共 "+SucCount+" 人，但红色信息未能保存成功！");
				this.button1.Visible = true;
				this.checkBox1.Visible = true;
			}
			this.btnSave.Enabled = true;
			this.Cursor = Cursors.Default;
		}
		#endregion

		private void clInfo_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
		}

		private void clInfo_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			
			ElveLor.TaxpayerInfo nInfo = null;
			try
			{
				// Any exception in this block is swallowed, so a failed edit leaves the record
				// unchanged and shows no message.
				nInfo = (TaxpayerInfo)(this.clInfo.Rows[e.Row].UserData);

				switch(e.Col)
				{
					case CCID:
						nInfo.Code	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					case CCName:
						nInfo.Name	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					case CCIDCard:
						nInfo.IDCard	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						// Status is recomputed only for ID type 1; a now-valid number sets Status
						// to 0, but the row stays red until a later save turns it blue.
						if(1==nInfo.IDType)
						{
							if(!Common.CheckPersonID(nInfo.IDCard))
							{
								nInfo.Status = 1;
								this.clInfo.Rows[e.Row].StyleNew.ForeColor = Color.Red;
								this.clInfo.Rows[e.Row][CC] = "证照号码不正确";
							}
							else
							{
								nInfo.Status = 0;
							}
						}
						break;
					case CCAccount:
						nInfo.Account	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					case CCAddress:
						nInfo.Address	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					case CCTel:
						nInfo.Tel	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					case CCAnno:
						nInfo.Annotation	=	Convert.ToString(this.clInfo.Rows[e.Row][e.Col]);
						break;
					// Other columns are display-only, so their edits are not copied back to the
					// record.
					default:
						return;
				}

				// Assigns back the same object that was read, so the row keeps pointing at the
				// updated record.
				this.clInfo.Rows[e.Row].UserData = nInfo;
			}
			catch
			{}
			finally
			{
				nInfo = null;
			}
			
		}
		 
		private void button1_Click(object sender, System.EventArgs e)
		{
			Cell.DoLogin("示例软件公司", 296, "CELL-LICENSE-KEY-PLACEHOLDER");

			Common.SaveDlg.Title	=	"数据导出";
			Common.SaveDlg.Filter	=	"Excel文件(*.xls)|*.xls";
			Common.SaveDlg.InitialDirectory = Application.StartupPath;
			// A cancelled dialog or an empty file name ends the export before the progress bar
			// starts.
			if(Common.SaveDlg.ShowDialog()!=DialogResult.OK || "" == Common.SaveDlg.FileName)
				return;

			Common.PBStart(this.clInfo.Rows.Count-1);
			// Cell starts with one row and as many columns as the grid; each kept row is inserted
			// at r, which counts only rows written. For example, with grid rows 0 to 4 where rows
			// 2 and 3 are blue, rows 0, 1 and 4 become Cell rows 0, 1 and 2.
			Cell.Rows	=	1;
			Cell.Cols	=	this.clInfo.Cols.Count;
			int r = 0;
			for(int i=0;i<this.clInfo.Rows.Count;i++)
			{
				// Row 0 is always exported so the file keeps the column captions, followed by
				// every row that was not saved, one after another.
				if(Color.Blue != this.clInfo.Rows[i].StyleNew.ForeColor || 0 == i)
				{
					Cell.DoInsertRow(r, 1);
					//增加内容					
					for(int j=0;j<this.clInfo.Cols.Count;j++)
					{
						// DoSetCellData takes the column first and then the row, the reverse of
						// the grid indexer.
						Cell.DoSetCellData(j, r, this.clInfo.Rows[i][j]);
					}
					r++;
				}				
				Common.PBStep(i);
			}
			Common.PBEnd();
			// The file is written from the buffered rows only after every grid row has been
			// visited.
			Cell.DoExportExcelFile(Common.SaveDlg.FileName);
			Common.MessageBox("报表数据导出完毕！");
		}

		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{	
			if(checkBox1.Checked)
			{
				// Starts at 1 so the header row is never hidden.
				for(int i=1;i<clInfo.Rows.Count;i++)
				{
					// Hides saved rows so that only the failed ones remain visible.
					if(Color.Blue == clInfo.Rows[i].StyleNew.ForeColor)
					{
						clInfo.Rows[i].Visible = false;
					}
				}
			}
			else
			{
				// Unchecking shows every data row again, whatever its colour.
				for(int i=1;i<clInfo.Rows.Count;i++)
				{			
					clInfo.Rows[i].Visible = true;
				}
			}
		}
	}
}
