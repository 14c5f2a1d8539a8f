/*
 * Shows the tax items in a grid and lets the user add or edit an item and open a rate dialog for
 * the selected one. The static Instance property builds one hidden form on first use, and the
 * Closed handler clears it. Context-menu items and toolbar buttons all call the shared Add, Edit,
 * SetTaxRatio and LoadTaxitems methods. Add and Edit open a modal dialog and reload the grid only
 * when that dialog reports a change. LoadTaxitems rebuilds the grid from the database, keeps each
 * item object on its row, and pads short lists with blank rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PersonalTaxNet;
using ElveLor;
using LanmeLio;

namespace PersonalTaxNet
{
	/// <summary>
	/// frmTaxitemInfo 的摘要说明。
	/// </summary>
	public class frmTaxitemInfo : PersonalTaxNet.ModelForm
	{
		/// <summary>
		/// Context menu whose entries call Add, Edit, Delete, ChangeStatus, SetTaxRatio and
		/// LoadTaxitems; menuItem5 and menuItem8 are separators, and menuItem4 and menuItem7 start
		/// disabled.
		/// </summary>
		private System.Windows.Forms.ContextMenu pMenu;
			private System.Windows.Forms.MenuItem menuItem1;
			private System.Windows.Forms.MenuItem menuItem2;
			private System.Windows.Forms.MenuItem menuItem3;
			private System.Windows.Forms.MenuItem menuItem4;
			private System.Windows.Forms.MenuItem menuItem5;
			private System.Windows.Forms.MenuItem menuItem7;
			private System.Windows.Forms.MenuItem menuItem8;
			private System.Windows.Forms.MenuItem menuItem6;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Read-only grid with row selection: column 0 holds the item code, 1 the name, 2 the
		/// deduction standard as a decimal shown as "0.00", and 3 the remark.
		/// </summary>
		public C1.Win.C1FlexGrid.C1FlexGrid clInfo;
		/// <summary>
		/// Cached form behind Instance; it is set back to null when the form closes.
		/// </summary>
		private static frmTaxitemInfo m_oInstance;

		public frmTaxitemInfo()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 获取或设置 frmTaxitemInfo 的实例。
		/// </summary>
		/// <value> 如果未生成 frmTaxitemInfo 的实例，则返回的值可以为 null。</value>
		public static frmTaxitemInfo Instance
		{
			// Creates and hides the form only when none is cached, so every caller gets the same
			// form until it closes; the setter replaces the cache without any check.
			get 
			{
				if (m_oInstance == null)
				{
					m_oInstance = new frmTaxitemInfo();
					m_oInstance.Hide();
				}
				return frmTaxitemInfo.m_oInstance; 
			}
			set {frmTaxitemInfo.m_oInstance= value; }
		}


		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTaxitemInfo));
			pMenu = new System.Windows.Forms.ContextMenu();
			menuItem1 = new System.Windows.Forms.MenuItem();
			menuItem2 = new System.Windows.Forms.MenuItem();
			menuItem3 = new System.Windows.Forms.MenuItem();
			menuItem4 = new System.Windows.Forms.MenuItem();
			menuItem5 = new System.Windows.Forms.MenuItem();
			menuItem7 = new System.Windows.Forms.MenuItem();
			menuItem8 = new System.Windows.Forms.MenuItem();
			menuItem6 = new System.Windows.Forms.MenuItem();
			this.clInfo = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).BeginInit();
			// 
			// pMenu
			// 
			pMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																		 menuItem1,
																		 menuItem2,
																		 menuItem3,
																		 menuItem4,
																		 menuItem5,
																		 menuItem7,
																		 menuItem8,
																		 menuItem6});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "新增税目";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "编辑税目属性";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "删除税目";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = false;
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "锁定税目";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Enabled = false;
			this.menuItem7.Index = 5;
			this.menuItem7.Text = "设置税率";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 6;
			this.menuItem8.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 7;
			this.menuItem6.Text = "刷新......";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.clInfo);
			this.panel1.Name = "panel1";
			// 
			// btnDel
			// 
			this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
			this.btnDel.Name = "btnDel";
			this.btnDel.Visible = false;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Visible = false;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Visible = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnImport
			// 
			this.btnImport.Name = "btnImport";
			this.btnImport.Visible = false;
			// 
			// btnExport
			// 
			this.btnExport.Name = "btnExport";
			this.btnExport.Visible = false;
			// 
			// btnSet
			// 
			this.btnSet.Image = ((System.Drawing.Image)(resources.GetObject("btnSet.Image")));
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(88, 25);
			this.btnSet.Text = "税率设置";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
			this.btnSearch.Location = new System.Drawing.Point(448, 0);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(88, 25);
			this.btnSearch.Visible = false;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
			this.btnRefresh.Location = new System.Drawing.Point(536, 0);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Visible = false;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(608, 0);
			this.btnPrint.Name = "btnPrint";
			// 
			// panel2
			// 
			this.panel2.Name = "panel2";
			// 
			// clInfo
			// 
			this.clInfo.AllowEditing = false;
			this.clInfo.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.clInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(241)), ((System.Byte)(245)));
			this.clInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
			this.clInfo.ColumnInfo = "4,0,0,0,0,75,Columns:0{Width:60;Name:\"clID\";Caption:\"税目编码\";DataType:System.String;TextAli" +
				"gn:LeftCenter;TextAlignFixed:LeftCenter;}\t1{Width:220;Name:\"clName\";Caption:\"税目名称" +
				"\";DataType:System.String;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t2{Width" +
				":80;Caption:\"费用扣除标准\";DataType:System.Decimal;Format:\"0.00\";}\t3{Width:117;Name:\"clAnno" +
				"\";Caption:\"备注\";DataType:System.String;TextAlign:LeftCenter;}\t";
			this.clInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clInfo.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.clInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.clInfo.Location = new System.Drawing.Point(0, 0);
			this.clInfo.Name = "clInfo";
			this.clInfo.Rows.Count = 1;
			this.clInfo.Rows.MaxSize = 25;
			this.clInfo.Rows.MinSize = 21;
			this.clInfo.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.clInfo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.clInfo.ShowSort = false;
			this.clInfo.Size = new System.Drawing.Size(682, 366);
			this.clInfo.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;Border:Flat,1,137, 194, 213,Both;}\tAlternate{Bac" +
				"kColor:White;}\tFixed{BackColor:216, 223, 229;ForeColor:ControlText;Border:Flat,1" +
				",ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearc" +
				"h{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyAre" +
				"a{Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White" +
				";}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:Cont" +
				"rolDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White" +
				";}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:Cont" +
				"rolDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White" +
				";}\t");
			this.clInfo.TabIndex = 5;
			this.clInfo.DoubleClick += new System.EventHandler(this.clInfo_DoubleClick);
			// 
			// frmTaxitemInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 389);
			this.DockPadding.All = -1;
			this.Name = "frmTaxitemInfo";
			this.Text = "税目税率设置";
			this.Load += new System.EventHandler(this.frmTaxitemInfo_Load);
			this.Closed += new System.EventHandler(this.frmTaxitemInfo_Closed);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).EndInit();

		}
		#endregion
		
		private void Add()
		{
			// A null argument opens the dialog for a new item. The list reloads only if the dialog
			// reports a change.
			frmTaxitem frm = new frmTaxitem(null);
			// ShowDialog is modal, so InfoChanged is read only after the user has closed the
			// dialog.
			frm.ShowDialog();
			if(frm.InfoChanged)
			{
				LoadTaxitems();
			}
			frm=null;		
		}

		private void Edit()
		{
			// Like SetTaxRatio, this needs a selected row that carries a TaxItems object.
			if(this.clInfo.Rows.Selected.Count==0)
				return;
			if(this.clInfo.Rows.Selected[0].UserData==null)
				return;
			// The cast relies on LoadTaxitems storing a TaxItems object as UserData on every
			// filled row.
			frmTaxitem frm = new frmTaxitem((TaxItems)this.clInfo.Rows.Selected[0].UserData);
			frm.ShowDialog();
			if(frm.InfoChanged)
			{
				LoadTaxitems();
			}
			frm=null;
		}
		private void Delete()
		{
		}
		private void ChangeStatus()
		{

		}
		private void LV_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}


		private void frmTaxitemInfo_Closed(object sender, System.EventArgs e)
		{
			// Clearing the cached instance makes the next Instance call build a new form, because
			// a closed form cannot be shown again.
			m_oInstance=null;
		}

		#region 装入税目
		private void LoadTaxitems()
		{
			// The grid's row minimum height is 21, so this counts how many rows fit in the visible
			// area; the header row is included.
			int nlen = clInfo.Height/21;
			// Loads the items through Common.ConnString; the grid is cleared only after this call
			// returns.
			ClsTaxItems myClass = new ClsTaxItems (Common.ConnString);
			TaxItemsCollection myTaxitems = myClass.LoadTaxItems(false);
			// Resetting to 1 keeps only the header row, so each reload replaces the list instead
			// of appending to it.
			clInfo.Rows.Count = 1;
			for(int i=0;i<myTaxitems.Length;i++)
			{
				C1.Win.C1FlexGrid.Row row = clInfo.Rows.Add();
				row[0] =myTaxitems[i].ID;
				row[1] =myTaxitems[i].Name;
				row[2] =myTaxitems[i].Derate;
				row[3] =myTaxitems[i].Annotation;
				// The TaxItems object is kept on the row so Edit and SetTaxRatio can read it back.
				// Padding rows carry no UserData, which is why SetTaxRatio checks for null.
				row.UserData=myTaxitems[i];
			}
			// When items do not fill the grid, blank rows pad it out and the last one is stretched
			// to the bottom edge, so no scroll bar is needed. Example: Height 366 gives nlen 17,
			// and the last row becomes 366 - 357 + 19 = 28 pixels high.
			if( clInfo.Rows.Count < nlen)
			{
				clInfo.Rows.Count = nlen;
				clInfo.Rows[nlen-1].Height = clInfo.Height -nlen*21 +19;
				clInfo.ScrollBars = ScrollBars.None;
			}
			else
			{
				// When the items fill the visible rows or more, a vertical scroll bar replaces the
				// padding.
				clInfo.ScrollBars = ScrollBars.Vertical ;
			}
			myClass=null;
			myTaxitems=null;
		}
		#endregion

		#region Menu
		/// <summary>
		/// Each menu handler only forwards to the shared method, so menu and toolbar actions behave
		/// the same way.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Add();	
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Edit();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			ChangeStatus();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			LoadTaxitems();	
		}
		#endregion

		private void LV_DoubleClick(object sender, System.EventArgs e)
		{
		}

		private void frmTaxitemInfo_Load(object sender, System.EventArgs e)
		{
				// The last column takes whatever width the first three columns (60 + 220 + 80)
				// leave free.
				this.clInfo.Cols[3].Width =this.clInfo.Width-362;
			// The remark column is resized before loading; with the designer width of 682 it
			// becomes 320 pixels wide.
			LoadTaxitems();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			SetTaxRatio();
		}

		private void SetTaxRatio()
		{
			if(this.clInfo.Rows.Selected.Count==0)
				return;
			if(this.clInfo.Rows.Selected[0].UserData==null)
				return;
			// Passes the selected item's ID and name to the rate dialog; the grid is not reloaded
			// afterwards, because none of its columns shows a rate.
			frmTaxRatio frm=new frmTaxRatio((this.clInfo.Rows.Selected[0].UserData as TaxItems).ID,(this.clInfo.Rows.Selected[0].UserData as TaxItems).Name);
			frm.ShowDialog();
			frm=null;
		}

		/// <summary>
		/// These handlers mirror the menu ones; btnAdd, btnEdit and btnDel start hidden in
		/// InitializeComponent.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			Add();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			Edit();
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			Delete();	
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			SetTaxRatio();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			LoadTaxitems();	
		}
		/// <summary>
		/// Double-clicking a row opens the rate dialog, the same as btnSet.
		/// </summary>
		private void clInfo_DoubleClick(object sender, System.EventArgs e)
		{
			SetTaxRatio();
		}

		/// <summary>
		/// btnSearch starts hidden; its handler resets the deduction standard of one item to 1600.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// The adjustment cannot be undone, so it only runs after the user presses OK.
			if (Common.MessageBox("费用扣除标准调整之后发放的收入将按照1600元的标准进行算税！\n\n并且该操作不可恢复，请您确认2005年的收入已经发放完毕之后再进行调整！",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning)==DialogResult.Cancel)
				return;
			ClsSystem cls=new ClsSystem(Common.ConnString);
			// The list reloads only when the adjustment succeeds. On failure the grid keeps the
			// old figures.
			if(cls.AdjustDerate("100203",1600))
			{
				Common.MessageBox("个人所得税工资薪金税目费用扣除标准已被调整为1600元\n\n此后发放的收入将按照1600元的标准进行算税！");
				this.LoadTaxitems();
			}
			else
				Common.ShowError("费用扣除标准调整失败！") ;
			cls=null;
		}
	}
}
