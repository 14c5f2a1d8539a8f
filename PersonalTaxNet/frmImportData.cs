/*
 * Dialog that reads the sheet named Sheet1 of a chosen Excel file into a DataTable and lets the
 * user pair checked items with columns of that table. The constructor stores the item names, Load
 * lists them all checked, and the path button loads the table and fills both the column list and
 * the match combo. Double-clicking a column appends it to the selected list, and double-clicking a
 * selected entry removes it. The import button checks the choices, fills the public result fields
 * and ConfirmImport, then closes, so a caller reads those fields after the dialog returns.
 */
namespace PersonalTaxNet
{
	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Windows.Forms;
	using System.Data;
	using System.Drawing;

	public class frmImportData : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.ListView LvItems;
		private System.Windows.Forms.ColumnHeader clm;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPath;
		private System.Windows.Forms.ListView LvField;
		/// <summary>
		/// Item names given to the constructor; Load turns them into checkbox rows of LvItems in
		/// the same order.
		/// </summary>
		private string[] itemNames;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbWays;
		private System.Windows.Forms.ComboBox cbCompare;
		private System.Windows.Forms.ListView LvSel;
		/// <summary>
		/// Table read by the path button; it stays null until a file loads and is replaced each
		/// time a new file is opened.
		/// </summary>
		public System.Data.DataTable dt;
		public int[] ImportItem;
		public string[] ImportField;
		public string CompField;
		public int CompWays;
		private System.Windows.Forms.Label label4;
		public bool ConfirmImport;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmImportData(string[] itemNames)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			ConfirmImport = false;
			this.itemNames = itemNames;
		}

		public frmImportData(string[] itemNames, bool SetItem)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			ConfirmImport = false;
			this.itemNames = itemNames;
			// When false, every item stays checked from Load and cannot be unchecked.
			this.LvItems.Enabled = SetItem;
		}


		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmImportData));
			this.label1 = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.LvItems = new System.Windows.Forms.ListView();
			this.clm = new System.Windows.Forms.ColumnHeader();
			this.LvField = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.LvSel = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPath = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cbWays = new System.Windows.Forms.ComboBox();
			this.cbCompare = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "导入文件";
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(64, 8);
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.Size = new System.Drawing.Size(304, 21);
			this.txtPath.TabIndex = 1;
			this.txtPath.Text = "";
			// 
			// LvItems
			// 
			this.LvItems.CheckBoxes = true;
			this.LvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.clm});
			this.LvItems.Location = new System.Drawing.Point(16, 40);
			this.LvItems.Name = "LvItems";
			this.LvItems.Size = new System.Drawing.Size(136, 184);
			this.LvItems.TabIndex = 2;
			this.LvItems.View = System.Windows.Forms.View.Details;
			// 
			// clm
			// 
			this.clm.Text = "需导入的项目";
			this.clm.Width = 115;
			// 
			// LvField
			// 
			this.LvField.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1});
			this.LvField.FullRowSelect = true;
			this.LvField.Location = new System.Drawing.Point(160, 40);
			this.LvField.Name = "LvField";
			this.LvField.Size = new System.Drawing.Size(112, 184);
			this.LvField.TabIndex = 3;
			this.LvField.View = System.Windows.Forms.View.Details;
			this.LvField.DoubleClick += new System.EventHandler(this.LvField_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "可导入的项目";
			this.columnHeader1.Width = 90;
			// 
			// LvSel
			// 
			this.LvSel.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					this.columnHeader2});
			this.LvSel.FullRowSelect = true;
			this.LvSel.Location = new System.Drawing.Point(280, 40);
			this.LvSel.Name = "LvSel";
			this.LvSel.Size = new System.Drawing.Size(112, 184);
			this.LvSel.TabIndex = 4;
			this.LvSel.View = System.Windows.Forms.View.Details;
			this.LvSel.DoubleClick += new System.EventHandler(this.LvSel_DoubleClick);
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "导入的项目";
			this.columnHeader2.Width = 90;
			// 
			// btnImport
			// 
			this.btnImport.Enabled = false;
			this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnImport.Location = new System.Drawing.Point(224, 304);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(80, 24);
			this.btnImport.TabIndex = 5;
			this.btnImport.Text = "确定(&S)";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 304);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnPath
			// 
			this.btnPath.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnPath.Location = new System.Drawing.Point(368, 7);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(24, 24);
			this.btnPath.TabIndex = 11;
			this.btnPath.Text = "…";
			this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 238);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 17);
			this.label2.TabIndex = 12;
			this.label2.Text = "导入方式";
			// 
			// cbWays
			// 
			this.cbWays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWays.Items.AddRange(new object[] {
														"按工号",
														"按姓名",
														"按证件号"});
			this.cbWays.Location = new System.Drawing.Point(65, 235);
			this.cbWays.Name = "cbWays";
			this.cbWays.Size = new System.Drawing.Size(88, 20);
			this.cbWays.TabIndex = 13;
			// 
			// cbCompare
			// 
			this.cbCompare.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompare.Items.AddRange(new object[] {
														   "按工号",
														   "按姓名",
														   "按证件号"});
			this.cbCompare.Location = new System.Drawing.Point(240, 235);
			this.cbCompare.Name = "cbCompare";
			this.cbCompare.Size = new System.Drawing.Size(152, 20);
			this.cbCompare.TabIndex = 15;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(184, 239);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 17);
			this.label3.TabIndex = 14;
			this.label3.Text = "对应项目";
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.Red;
			this.label4.Location = new System.Drawing.Point(11, 265);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(391, 32);
			this.label4.TabIndex = 16;
			this.label4.Text = "说明：选中的需导入的项目数量必须与导入的项目数量一致，并且由上至下排列的顺序应该相" +
				"同";
			// 
			// frmImportData
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(410, 335);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbCompare);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbWays);
			this.Controls.Add(this.btnPath);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.LvSel);
			this.Controls.Add(this.LvField);
			this.Controls.Add(this.LvItems);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportData";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "个人所得数据导入";
			this.Load += new System.EventHandler(this.frmImportData_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// itemNames must be set before the form loads, since Load indexes it directly.
		/// </summary>
		private void frmImportData_Load(object sender, System.EventArgs e)
		{
			for(int i=0;i<itemNames.Length;i++)
			{
				System.Windows.Forms.ListViewItem li;
				li = LvItems.Items.Add(itemNames[i]);
				li.Checked = true;
			}
			// CompWays is this index, in the order the list items are added.
			cbWays.SelectedIndex = 0;
		}

		private void btnPath_Click(object sender, System.EventArgs e)
		{
			Common.OpenDlg.Title = "数据导入";
			Common.OpenDlg.Filter = "Excel文件(*.xls)|*.xls";
			Common.OpenDlg.InitialDirectory = Application.StartupPath;
			string filename;
			// Cancelling the dialog or getting an empty name returns early, leaving the path box,
			// table and lists as they were.
			if(Common.OpenDlg.ShowDialog() == DialogResult.OK)
			{			
				if(Common.OpenDlg.FileName!="")
				{
					filename = Common.OpenDlg.FileName;
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}

			txtPath.Text = filename;
			STExport.ClsExport export = new STExport.ClsExport(Common.companyInfo,"","","");
			// Reads only the sheet named "Sheet1"; a null table disables import.
			dt = export.ImportData(filename,"Sheet1");
			// Cleared first so column names from a previously opened file do not linger.
			cbCompare.Items.Clear();
			LvField.Items.Clear();
			LvSel.Items.Clear();
			if(dt != null)
			{
				for(int ifield=0;ifield<dt.Columns.Count;ifield++)
				{
					this.LvField.Items.Add(dt.Columns[ifield].ColumnName);
					this.cbCompare.Items.Add(dt.Columns[ifield].ColumnName);
				}
				btnImport.Enabled = true;
			}
			else
			{
				btnImport.Enabled = false;
				Common.ShowError("打开文件出错！");
			}
		}

		/// <summary>
		/// Removes the first selected entry, so that column can be added again from LvField.
		/// </summary>
		private void LvSel_DoubleClick(object sender, System.EventArgs e)
		{
			if(LvSel.SelectedItems.Count>0)
			{
				LvSel.SelectedItems[0].Remove();
			}
		}

		/// <summary>
		/// Appends the first selected column to the end of LvSel, so the order of double-clicks
		/// sets the pairing order the import button uses.
		/// </summary>
		private void LvField_DoubleClick(object sender, System.EventArgs e)
		{
			bool bExists = false;
			if(LvField.SelectedItems.Count>0)
			{
				for(int i=0;i<LvSel.Items.Count;i++)
				{
					// Matched by text, so each column can be mapped only once.
					if(LvSel.Items[i].Text == LvField.SelectedItems[0].Text)
					{
						bExists = true;
						break; 
					}
				}

				if(bExists==false)
				{
					LvSel.Items.Add(LvField.SelectedItems[0].Text);
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			if(LvItems.CheckedItems.Count==0)
			{
				Common.ShowError("没有需要导入数据的项目！");
				return;
			}

			// ImportItem[k] is paired with ImportField[k] by position, so the counts must match
			// and both lists must run in the same top-to-bottom order.
			if(LvItems.CheckedItems.Count!=LvSel.Items.Count)
			{
				Common.ShowError("需导入的项目与导入的项目数目不一致！");
				return;
			}

			// cbWays always has a selection from Load, but cbCompare starts with none.
			if(cbCompare.SelectedIndex==-1)
			{
				Common.ShowError("请选择一个与导入方式相对应的项目！");
				return;
			}

			// Index of the chosen entry in cbWays, 0 for the first; CompField holds the text of
			// the column name chosen in cbCompare.
			CompWays = cbWays.SelectedIndex;
			CompField = cbCompare.SelectedItem.ToString();

			// Both arrays get the same length here, as the count check above requires.
			ImportItem = new int[LvItems.CheckedItems.Count];
			ImportField = new string[LvSel.Items.Count];
			int i;
			int j=0;

			for(i=0;i<LvItems.Items.Count;i++)
			{	
				if(LvItems.Items[i].Checked == true)
				{
					// 1-based positions of the checked rows in the order itemNames was given; with
					// rows 0 and 2 checked this gives {1, 3}.
					ImportItem[j] = i+1;
					j++;
				}
			}

			// ImportField copies LvSel in display order, which is the order the entries were
			// added.
			for(i=0;i<LvSel.Items.Count;i++)
			{
				ImportField[i] = LvSel.Items[i].Text;
			}
			// Set only on this path, so closing by Cancel or the window box leaves it false and
			// the public fields unfilled.
			ConfirmImport = true;
			this.Close();
		}
	}
}
