/*
 * Shows the current company's salary structures in a read-only grid and lets the user add, edit,
 * delete and lock or unlock them from the toolbar buttons, the grid's context menu or a
 * double-click. Add, Edit, Delete and ChangeStatus each open the frmSalaryStruct dialog or call
 * ClsSalaryStruct, then call LoadStructs to rebuild the grid. LoadStructs stores each SalStruct in
 * its row's UserData, and the other methods use that to tell data rows from empty filler rows. One
 * shared form is reached through Instance and released when it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElveLor;
using LanmeLio;
using C1.Win.C1FlexGrid;

namespace PersonalTaxNet
{
	public class frmSalaryStructInfo : PersonalTaxNet.ModelForm
	{
		private System.Windows.Forms.ContextMenu pMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		public C1.Win.C1FlexGrid.C1FlexGrid clInfo;
		private static frmSalaryStructInfo m_oInstance = null; //本类的实例;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only builds the controls; the grid is first filled by the Load handler, not here.
		/// </summary>
		public frmSalaryStructInfo()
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
		
		public static frmSalaryStructInfo Instance
		{
			get
			{
				// Lazily creates one shared form; Closed resets it so the next access builds a new
				// one.
				if (m_oInstance == null) //如果实例为空转到创建实例函数;
				{
					m_oInstance = new frmSalaryStructInfo();
					// The new form starts hidden, so the caller decides when to show it.
					m_oInstance.Hide();
				}
				return m_oInstance;
			}
			
			// Lets callers replace or clear the shared form directly; the Closed handler clears it
			// the same way.
			set
			{
				m_oInstance = value;
			}
			
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSalaryStructInfo));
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
			this.panel2.Name = "panel2";
			this.panel1.Controls.Add(this.clInfo);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(682, 422);
			this.btnDel.Enabled = true;
			this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
			this.btnDel.Name = "btnDel";
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			this.btnEdit.Enabled = true;
			this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnImport.Name = "btnImport";
			this.btnImport.Visible = false;
			this.btnExport.Name = "btnExport";
			this.btnExport.Visible = false;
			this.btnSet.Name = "btnSet";
			this.btnSet.Visible = false;
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Visible = false;
			this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.pMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				  this.menuItem1,
																				  this.menuItem2,
																				  this.menuItem3,
																				  this.menuItem4,
																				  this.menuItem5,
																				  this.menuItem6});
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "新建工资结构";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			this.menuItem2.Enabled = false;
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "编辑工资结构属性";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			this.menuItem3.Enabled = false;
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "删除工资结构";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem4.Enabled = false;
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "锁定工资结构";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			this.menuItem6.Index = 5;
			this.menuItem6.Text = "刷新......";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			this.clInfo.AllowEditing = false;
			this.clInfo.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.clInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(241)), ((System.Byte)(245)));
			this.clInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat3D;
			this.clInfo.ColumnInfo = "4,0,0,0,0,75,Columns:0{Width:60;Name:\"clID\";Caption:\"结构编号\";DataType:System.String;" +
				"TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t1{Width:180;Name:\"clName\";Caption:\"结构名称\";DataType:System.String;TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t2{Width:90;Caption:\"建立时间\";DataType:System.DateTime;Format:\"yyyy-MM-dd\";TextAlign:LeftCenter;}\t3{Width:117;Name:\"clAnno\";Caption:\"备注\";DataType:System.String;TextAlign:LeftCenter;}\t";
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
			this.clInfo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.clInfo.ShowSort = false;
			this.clInfo.Size = new System.Drawing.Size(682, 422);
			this.clInfo.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;Border:Flat,1,137, 194, 213,Both;}\tAlternate{BackColor:White;}\tFixed{BackColor:216, 223, 229;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.clInfo.TabIndex = 5;
			this.clInfo.SelChange += new System.EventHandler(this.clInfo_SelChange);
			this.clInfo.DoubleClick += new System.EventHandler(this.clInfo_DoubleClick);
			//
			// frmSalaryStructInfo
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(680, 445);
			this.DockPadding.All = -1;
			this.Name = "frmSalaryStructInfo";
			this.Text = "工资结构设置";
			this.Load += new System.EventHandler(this.frmSalaryStructInfo_Load);
			this.Closed += new System.EventHandler(this.frmSalaryStructInfo_Closed);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).EndInit();

		}
		#endregion

		private void Add()
		{
			// Passes null where Edit passes the selected SalStruct; the dialog then works without
			// an existing structure.
			frmSalaryStruct frmNew = new frmSalaryStruct(null);
			frmNew.ShowDialog();
			// Reloads only when the dialog reports a change.
			if (frmNew.InfoChanged)
				LoadStructs();
			// The dialog is modal, so by this point it has closed and its InfoChanged flag can be
			// read before it is disposed.
			frmNew.Dispose();
			frmNew = null;
		}

		private void Edit()
		{
			// Returns silently when nothing is selected or the row is a filler row, so a
			// double-click on empty space does nothing.
			if (clInfo.Rows.Selected.Count == 0)
				return;
			if (clInfo.Rows.Selected[0].UserData == null)
				return;
			frmSalaryStruct frmUpdate = new frmSalaryStruct((SalStruct)clInfo.Rows.Selected[0].UserData);
			frmUpdate.ShowDialog();
			if (frmUpdate.InfoChanged)
				LoadStructs();
			frmUpdate.Dispose();
			frmUpdate = null;
		}

		private void frmSalaryStructInfo_Closed(object sender, System.EventArgs e)
		{
			m_oInstance = null;
		}

		private void LoadStructs()
		{
			// Number of 21-pixel rows that fit in the grid, matching Rows.MinSize.
			int rows = clInfo.Height / 21;
			// A new ClsSalaryStruct is made on each reload from the shared connection string and
			// the current company ID.
			LanmeLio.ClsSalaryStruct I = new ClsSalaryStruct(Common.ConnString);
			SalStructCollection infos = I.LoadSalaryStructs(Common.companyInfo.ID,false);
			// Keeps only the header row, so every reload rebuilds the list and drops filler rows.
			clInfo.Rows.Count = 1;
			for (int i=0;i<infos.Length ;i++)
			{
				Row rowData = clInfo.Rows.Add();
				rowData[0] = infos[i].Code;
				rowData[1] = infos[i].Name;
				rowData[2] = infos[i].CreateDate;
				rowData[3] = infos[i].Annotation;
				if (infos[i].Locked)
					rowData.StyleNew.ForeColor = System.Drawing.Color.Red;
				// The SalStruct object is kept on the row; filler rows have no UserData, which
				// Edit, Delete and the menu checks rely on.
				rowData.UserData = infos[i];
			}
			// Padding with empty rows keeps the grid looking full with no scrollbar; once the data
			// rows reach the visible count, a vertical scrollbar is shown instead.
			if (clInfo.Rows.Count < rows)
			{
				clInfo.Rows.Count = rows;
				// The last filler row absorbs the leftover height so the grid fills the panel.
				// Example: Height 422 gives rows = 20 and 422 - 420 + 19 = 21.
				clInfo.Rows[rows - 1].Height = clInfo.Height - rows * 21 + 19;
				clInfo.ScrollBars = ScrollBars.None;
			}
			else
			{
				clInfo.ScrollBars = ScrollBars.Vertical;
			}
			I = null;
			infos = null;
		}


		/// <summary>
		/// Runs once when the form loads, so the column width and the first list reflect the grid
		/// size at that moment.
		/// </summary>
		private void frmSalaryStructInfo_Load(object sender, System.EventArgs e)
		{
			// Note column takes the width left after the first three columns (60 + 180 + 90 = 330)
			// plus two pixels.
			clInfo.Cols[3].Width = clInfo.Width - 332;
			LoadStructs();
		}

		private void Delete()
		{
			if (clInfo.Rows.Selected.Count == 0)
				return;
			if (clInfo.Rows.Selected[0].UserData == null)
				return;
			// Nothing is deleted unless the user confirms.
			if (Common.MessageBox("您确定要删除选中的工资结构吗？",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
				return;
			string sInfo;
			bool deleted;
			ClsSalaryStruct C = new ClsSalaryStruct(Common.ConnString);
			// The structure is found by its Code, read from the SalStruct stored on the selected
			// row.
			deleted = C.Delete(Common.companyInfo.ID,((SalStruct)clInfo.Rows.Selected[0].UserData).Code,out sInfo);
			C = null;
			if (deleted)
			{
				// The grid is rebuilt only after a successful delete; on failure the rows stay as
				// they were.
				LoadStructs();
			}
			else
			{
				// sInfo carries the reason the delete was refused.
				Common.MessageBox (sInfo,MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
		} 

		private void ChangeStatus()
		{
			string Info;
			LanmeLio.ClsSalaryStruct C = new ClsSalaryStruct(Common.ConnString);
			// Assumes a selected row holding a SalStruct; it is reached only from the menu item
			// that SelChange enables for such rows.
			if (!C.ChangeStatus(Common.companyInfo.ID, ((SalStruct)clInfo.Rows.Selected[0].UserData).Code ,out Info))
				Common.MessageBox (Info,MessageBoxButtons.OK,MessageBoxIcon.Stop);
			C = null;
			// Reloads even when the change fails, so the grid always shows the stored lock state.
			LoadStructs();
		}


		/// <summary>
		/// The menu handlers and the toolbar buttons call the same Add, Edit, Delete, ChangeStatus
		/// and LoadStructs methods, so both paths behave alike.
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
			LoadStructs();
		}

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

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			LoadStructs();
		}

		private void clInfo_SelChange(object sender, System.EventArgs e)
		{
			// Menu items 1 to 3 (edit, delete, lock) are reached by their index in pMenu, so
			// adding or reordering menu items would shift them. They are enabled only for a row
			// that holds a SalStruct.
			if (clInfo.Rows.Selected.Count > 0 && clInfo.Rows.Selected[0].UserData != null)
			{
				pMenu.MenuItems[1].Enabled = true;
				pMenu.MenuItems[2].Enabled = true;
				pMenu.MenuItems[3].Enabled = true;
				// Red text is the only lock marker on the row, so the menu caption toggles between
				// lock and unlock from LoadStructs' colouring.
				if (clInfo.Rows.Selected[0].StyleDisplay.ForeColor == System.Drawing.Color.Red)
					pMenu.MenuItems[3].Text= "解除工资结构锁定";
				else
					pMenu.MenuItems[3].Text= "锁定工资结构";

			}
			else
			{
				pMenu.MenuItems[1].Enabled = false;
				pMenu.MenuItems[2].Enabled = false;
				pMenu.MenuItems[3].Enabled = false;
			}
		}

		private void clInfo_DoubleClick(object sender, System.EventArgs e)
		{
			// Goes through the same selection checks as the Edit button.
			Edit();
		}

	}
}
