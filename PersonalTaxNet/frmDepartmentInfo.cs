/*
 * Lists a company's departments in a C1FlexGrid and lets the user add, edit, delete and lock or
 * unlock them from toolbar buttons, a context menu or a double-click, all routed to shared Add,
 * Edit, Delete and ChangeStatus methods. Each action works through a ClsDepartment built from
 * Common.ConnString and scoped by Common.companyInfo.ID, then calls LoadDepartments to rebuild the
 * grid: Add and Edit do so only when the dialog reports InfoChanged, Delete only on success, and
 * ChangeStatus every time. LoadDepartments stores each DepartmentInfo in its row's UserData and
 * paints locked rows red. clInfo_SelChange reads both of these to enable and relabel the menu
 * items.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Web;

using LanmeLio;
using ElveLor;

namespace PersonalTaxNet
{
	/// <summary>
	/// Panels and toolbar buttons such as panel1, btnAdd and btnRefresh come from ModelForm;
	/// InitializeComponent only configures and wires them.
	/// </summary>
	public class frmDepartmentInfo : ModelForm
	{
		/// <summary>
		/// Its items are reached by position in clInfo_SelChange, so reordering them in
		/// InitializeComponent breaks the enabling logic.
		/// </summary>
		private ContextMenu pMenu;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private MenuItem menuItem6;
		public C1.Win.C1FlexGrid.C1FlexGrid clInfo;

		private static frmDepartmentInfo m_oInstance;

		private System.ComponentModel.IContainer components = null;
        private string[] Levels = new string[] { "一级部门", "二级部门" };

		public frmDepartmentInfo()
		{
			InitializeComponent();
		}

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

		/// <summary>
		/// The edit, delete and lock menu items start disabled until a department row is selected;
		/// the import, export, set and search buttons are hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDepartmentInfo));
			this.pMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.clInfo = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).BeginInit();
			// 
			// panel2
			// 
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(674, 25);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.clInfo);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(674, 366);
			// 
			// btnDel
			// 
			this.btnDel.Enabled = true;
			this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
			this.btnDel.Name = "btnDel";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = true;
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.Name = "btnAdd";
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
			this.btnSet.Name = "btnSet";
			this.btnSet.Visible = false;
			// 
			// btnSearch
			// 
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Visible = false;
			// 
			// btnRefresh
			// 
			this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// pMenu
			// 
			this.pMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5,
            this.menuItem6});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "新增部门";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Enabled = false;
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "编辑部门属性";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = false;
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "删除部门";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Enabled = false;
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "锁定部门";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			this.menuItem6.Text = "刷新......";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// clInfo
			// 
			this.clInfo.AllowEditing = false;
			this.clInfo.AllowSorting = ((C1.Win.C1FlexGrid.AllowSortingEnum)(C1.Win.C1FlexGrid.AllowSortingEnum.None));
			this.clInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(241)), ((System.Byte)(245)));
			this.clInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.clInfo.ColumnInfo = "3,0,0,0,0,75,Columns:0{Width:60;Name:\"clID\";Caption:\"部门编号\";DataType:System.Stri" +
				"ng;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t1{Width:220;Name:\"clName\";Capt" +
				"ion:\"部门名称\";DataType:System.String;TextAlign:LeftCenter;TextAlignFixed:LeftCenter" +
				";}\t2{Width:117;Name:\"clAnno\";Caption:\"备注\";DataType:System.String;TextAlign:Lef" +
				"tCenter;}\t";
			this.clInfo.ContextMenu = this.pMenu;
			this.clInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clInfo.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.clInfo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.clInfo.Location = new System.Drawing.Point(0, 0);
			this.clInfo.Name = "clInfo";
			this.clInfo.Rows.Count = 1;
			this.clInfo.Rows.MaxSize = 25;
			this.clInfo.Rows.MinSize = 21;
			this.clInfo.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.clInfo.SelectionMode = ((C1.Win.C1FlexGrid.SelectionModeEnum)(C1.Win.C1FlexGrid.SelectionModeEnum.Row));
			this.clInfo.ShowSort = false;
			this.clInfo.Size = new System.Drawing.Size(674, 366);
			this.clInfo.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;Border:Flat,1,137, 194, 213,Both;}\tAlternate{B" +
				"ackColor:White;}\tFixed{BackColor:216, 223, 229;ForeColor:ControlText;Border:Fla" +
				"t,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSe" +
				"arch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmpty" +
				"Area{Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:W" +
				"hite;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor" +
				":ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor" +
				":White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackCol" +
				"or:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeCol" +
				"or:White;}\t");
			this.clInfo.TabIndex = 4;
			this.clInfo.SelChange += new System.EventHandler(this.clInfo_SelChange);
			this.clInfo.DoubleClick += new System.EventHandler(this.clInfo_DoubleClick);
			// 
			// frmDepartmentInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(672, 389);
			this.DockPadding.All = -1;
			this.Name = "frmDepartmentInfo";
			this.Text = "部门信息设置";
			this.Load += new System.EventHandler(this.frmDepartmentInfo_Load);
			this.Closed += new System.EventHandler(this.frmDepartmentInfo_Closed);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).EndInit();

		}

		/// <summary>
		/// One shared instance; the getter creates it hidden on first use, and closing the form
		/// clears it so the next access builds a new one.
		/// </summary>
		public static frmDepartmentInfo Instance
		{
			get
			{
				if(m_oInstance == null)
				{
					m_oInstance = new frmDepartmentInfo();
					// A new instance is created hidden, so the caller must show it.
					m_oInstance.Hide();
				}

				return m_oInstance;
			}
			set
			{
				m_oInstance = value;
			}
		}

		
		private void frmDepartmentInfo_Load(object sender, System.EventArgs e)
		{
			// The note column takes the width left after the code and name columns (60 + 220 =
			// 280) and two more pixels.
			this.clInfo.Cols["clAnno"].Width = this.clInfo.Width -282;
			LoadDepartments();
		}
		
		
		private void Add()
		{
			// Add passes null here, while Edit passes the selected row's DepartmentInfo.
			frmDepartment setting = new frmDepartment(null);
			// ShowDialog blocks until the dialog closes, so InfoChanged is read only after the
			// user has finished.
			setting.ShowDialog();

			if(setting.InfoChanged)
			{
				LoadDepartments();
			}
			setting = null;
		}

		private void Edit()
		{
			// Does nothing when no row is selected or when the selection is a filler row with null
			// UserData.
			if(this.clInfo.Rows.Selected.Count == 0)
				return;
			if(this.clInfo.Rows.Selected[0].UserData == null)
				return;

            frmDepartment setting = new frmDepartment((DepartmentInfo)this.clInfo.Rows.Selected[0].UserData);
			setting.ShowDialog();
			if(setting.InfoChanged)
			{
				LoadDepartments();
			}
			setting = null;
		
		}

		private void frmDepartmentInfo_Closed(object sender, System.EventArgs e)
		{
			m_oInstance = null;
		}

		private void LoadDepartments()
		{
			int i;

			int rows;

			// Rows are treated as 21 px tall, the grid's Rows.MinSize; this count is how many rows
			// fit the visible height without scrolling.
			rows = this.clInfo.Height / 21;

			LanmeLio.ClsDepartment oDepartmentSetting = new LanmeLio.ClsDepartment(Common.ConnString);
            // Departments are shown in the order the collection returns them.
            ElveLor.DepartmentInfoCollection infos = oDepartmentSetting.LoadDepartment(Common.companyInfo.ID, true, false);

			// Keeps only the fixed header row, so a reload never appends to stale rows.
			this.clInfo.Rows.Count = 1;

			// Columns 0 to 2 match clID, clName and clAnno as laid out in ColumnInfo.
			for(i=0;i < infos.Length;i++)
			{
				C1.Win.C1FlexGrid.Row rwNew;

				rwNew = this.clInfo.Rows.Add();
				rwNew[0] = infos[i].Code;
				rwNew[1] = infos[i].Name;
				rwNew[2] = infos[i].Annotation;
				
				if(infos[i].Locked)
				{
					rwNew.StyleNew.ForeColor = System.Drawing.Color.Red;
				}

				// Each data row carries its DepartmentInfo; filler rows have null UserData, which
				// Edit, Delete and the selection handler use to tell them apart.
				rwNew.UserData = infos[i];
			}

			// Rows.Count includes the header row. Example at height 366 (17 rows): 5 departments
			// give a count of 6, so the grid is padded to 17; 16 departments give 17, which is not
			// less, so the vertical scroll bar is turned on.
			if(this.clInfo.Rows.Count < rows)
			{
				this.clInfo.Rows.Count = rows;
				// Blank filler rows pad the grid to its height so there is no empty area; the last
				// one absorbs the remainder. Example: height 366 gives 17 rows and a last row of
				// 366 - 357 + 19 = 28 px.
				this.clInfo.Rows[rows-1].Height = this.clInfo.Height - rows * 21 + 19;

				this.clInfo.ScrollBars = ScrollBars.None;
			}
			else
			{
				this.clInfo.ScrollBars = ScrollBars.Vertical;
			}
			
			oDepartmentSetting = null;
            infos = null;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.Add();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.Edit();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			this.Delete();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			this.LoadDepartments();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			this.ChangeStatus();
		}
        
		private void Delete()
		{
			if(this.clInfo.Rows.Selected.Count == 0)
				return;
			if(this.clInfo.Rows.Selected[0].UserData == null)
				return;

            // Only an explicit No cancels; any other result proceeds with the delete.
            if (Common.MessageBox("您确定要删除选中的部门吗？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

			LanmeLio.ClsDepartment oDepartmentSetting = new LanmeLio.ClsDepartment(Common.ConnString);

            string sErrMsg;
            // The department is identified by its Code; on failure, sErrMsg carries the text shown
            // below.
            bool bResult = oDepartmentSetting.Delete(Common.companyInfo.ID, ((DepartmentInfo)this.clInfo.Rows.Selected[0].UserData).Code, out sErrMsg);
			oDepartmentSetting = null;	

			if(bResult)
			{
				this.LoadDepartments();
			}
			else
			{
				Common.MessageBox(sErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
		}

		private void ChangeStatus()
		{
            string sErrMsg;
			LanmeLio.ClsDepartment oDepartmentSetting = new LanmeLio.ClsDepartment(Common.ConnString);
            // Unlike Edit and Delete, this checks neither selection nor UserData; it relies on the
            // lock item being enabled only when clInfo_SelChange saw a department row.
            if (!oDepartmentSetting.ChangeStatus(Common.companyInfo.ID, ((DepartmentInfo)this.clInfo.Rows.Selected[0].UserData).Code, out sErrMsg))
            {
                Common.MessageBox(sErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
			oDepartmentSetting = null;

			// Reloads even after a failure, so the red colour and the lock label follow the stored
			// state.
			this.LoadDepartments();
		}

		private void LV_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			this.Add();
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			this.Edit();
		}

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			this.Delete();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.LoadDepartments();
		}

		private void clInfo_SelChange(object sender, System.EventArgs e)
		{
			// Filler rows and an empty selection fall to the else branch, which disables all three
			// department actions.
			if(this.clInfo.Rows.Selected.Count > 0 && this.clInfo.Rows.Selected[0].UserData != null)
			{
				// Context menu items are addressed by index: 1 edit, 2 delete, 3 lock/unlock,
				// matching the order added in InitializeComponent.
				this.pMenu.MenuItems[1].Enabled = true;
				this.pMenu.MenuItems[2].Enabled = true;
				this.pMenu.MenuItems[3].Enabled = true;

				// Lock state is read back from the red fore colour set in LoadDepartments, so the
				// two must stay in step.
				if(this.clInfo.Rows.Selected[0].StyleDisplay.ForeColor == System.Drawing.Color.Red)
				{
					this.pMenu.MenuItems[3].Text = "解除部门锁定";
				}
				else
				{
					this.pMenu.MenuItems[3].Text = "锁定部门";
				}
			}
			else
			{
				this.pMenu.MenuItems[1].Enabled = false;
				this.pMenu.MenuItems[2].Enabled = false;
				this.pMenu.MenuItems[3].Enabled = false;
			}
		}

		/// <summary>
		/// A double-click behaves exactly like the edit button, including the filler-row guard.
		/// </summary>
		private void clInfo_DoubleClick(object sender, System.EventArgs e)
		{
			this.Edit();
		}
	}
}
