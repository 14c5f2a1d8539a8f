/*
 * Builds printable salary and tax reports in a Cell spreadsheet control. A caller sets o_Action
 * and the query fields, then calls DrawReport. DrawReport has LoadTemplate title the form, load
 * departments, open the matching .cll template and load salStruct. It then runs one fill method,
 * which copies template rows or columns, writes the data rows and adds SUM formulas. The fill
 * methods read from the salary database, from Grid, or from the taxpayer form's grid. ColWidth
 * keeps each column's best width so the column chooser can hide columns at width 0 and restore
 * them, and the toolbar buttons preview, print, choose columns and export to Excel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ElveLor;
using LanmeLio;
using STSalary;
using C1.Win.C1FlexGrid;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace PersonalTaxNet
{
	/// <summary>
	/// 报表显示
	/// </summary>
	public class frmReport:ModelForm 
	{
		/// <summary>
		/// Spreadsheet control that holds the opened template and the filled report; every call
		/// here addresses cells as column first, then row.
		/// </summary>
		private AxCELLLib.AxCell Cell;
        /// <summary>
        /// Best width of each column after this report window's last draw. A column is hidden for
        /// printing by setting its width to 0 and shown again from this array.
        /// </summary>
        private int[] ColWidth;

		/// <summary>
		/// Report selector read by LoadTemplate, DrawReport and the column chooser. The values are
		/// 1 month item detail, 2 year item detail, 3 payout list, 4 pay slips, 5 monthly
		/// declaration from Grid, 6 year declaration, 7 taxpayer list, and 8 and 9 department month
		/// and year totals.
		/// </summary>
		public int o_Action;
        public string taxYear;
        public string taxMonth;
        public string Department;
        public string salStructID;
        /// <summary>
        /// Payout number passed to LoadDetail; putDate picks the payout day for the month item and
        /// department month loads and is printed in their headers.
        /// </summary>
        public string putNo;
        public System.DateTime putDate;
        /// <summary>
        /// Replaced by GetSalStruct from salStructID each time a template opens; its StructItems
        /// set how many item columns the fill methods insert.
        /// </summary>
        public SalStruct salStruct;
        /// <summary>
        /// Filled by LoadDepartments; the fill methods use DepartmentName on it to turn department
        /// codes into names.
        /// </summary>
        private DepartmentInfoCollection departments;
        /// <summary>
        /// Source grid for MonthExport only; its row 0 is skipped, so data starts at grid row 1.
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid Grid;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmReport()
		{
			// Windows 窗体设计器支持所必需的
			InitializeComponent();
		}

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReport));
            this.Cell = new AxCELLLib.AxCell();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Cell)).BeginInit();
            // 
            // panel2
            // 
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Cell);
            this.panel1.Name = "panel1";
            // 
            // btnDel
            // 
            this.btnDel.Name = "btnDel";
            this.btnDel.Visible = false;
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = true;
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Text = "打印";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "预览";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnImport
            // 
            this.btnImport.Name = "btnImport";
            this.btnImport.Visible = false;
            // 
            // btnExport
            // 
            this.btnExport.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.Image")));
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnSet
            // 
            this.btnSet.Name = "btnSet";
            this.btnSet.Visible = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Visible = false;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Visible = false;
            // 
            // Cell
            // 
            this.Cell.ContainingControl = this;
            this.Cell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Cell.Enabled = true;
            this.Cell.Location = new System.Drawing.Point(0, 0);
            this.Cell.Name = "Cell";
            this.Cell.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Cell.OcxState")));
            this.Cell.Size = new System.Drawing.Size(682, 366);
            this.Cell.TabIndex = 4;
            // 
            // frmReport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(680, 389);
            this.DockPadding.All = -1;
            this.Name = "frmReport";
            this.Load += new System.EventHandler(this.frmReport_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Cell)).EndInit();

		}
		#endregion

        private void frmReport_Load(object sender, EventArgs e)
        {
            // Logs the Cell control in as the form loads, using the values passed here as they
            // stand.
            Cell.DoLogin("示例授权单位", 296, "YOUR_CELL_LICENSE_KEY");
        }

        public void DrawReport()
        {
            // LoadTemplate must run first: it opens the template that the fill methods edit, and
            // it loads the departments and salStruct that they read.
            LoadTemplate();

            // Action 6 has no branch here, so its template is shown as opened; any value outside 1
            // to 9 fills nothing.
            switch (o_Action)
            {
                case 1:
                    MonthSubentry();
                    break;
                case 2:
                    YearSubentry();
                    break;
                case 3:
                    SalaryPut();
                    break;
                case 4:
                    SalaryTable();
                    break;
                case 5:
                    MonthExport();
                    break;
                case 7:
                    Taxpayer();
                    break;
                case 8:
                    StatDepartment();
                    break;
                case 9:
                    StatDepartmentYear();
                    break;
            }

            // This runs after every fill, so it replaces any ColWidth a fill method built. Each
            // column is set to its best width, and that width is kept so the column chooser can
            // restore a hidden column.
            ColWidth = new int[Cell.Cols];
            for (int i = 0; i < ColWidth.Length; i++)
            {
                Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                ColWidth[i] = Cell.DoGetColBestWidth(i);
            }
        }

        /// <summary>
        /// 装载报表模板
        /// </summary>
        private void LoadTemplate()
        {
            // Stays empty for an o_Action outside 1 to 9, so the existence check below fails and
            // the error message is shown.
            string path = "";

            // Departments are loaded before the template check, so they are refreshed even when
            // the template file is missing.
            LoadDepartments();

            switch (o_Action)
            {
                case 1:
                    this.Text = "工资数据明细表";
                    path = Application.StartupPath + "\\工资数据明细表.cll";
                    break;
                case 2:
                    this.Text = "工资数据年度汇总";
                    path = Application.StartupPath + "\\年度分项汇总表.cll";
                    break;
                case 3:
                    this.Text = "工资发放表";
                    path = Application.StartupPath + "\\工资发放表.cll";
                    break;
                case 4:
                    this.Text = "工资条打印";
                    path = Application.StartupPath + "\\工资条.cll";
                    break;
                case 5:
                    this.Text = "月度纳税申报表";
                    path = Application.StartupPath + "\\月度申报表.cll";
                    break;
                case 6:
                    this.Text = "年度申报表";
                    path = Application.StartupPath + "\\年度申报表.cll";
                    break;
                case 7:
                    this.Text = "纳税人资料打印";
                    path = Application.StartupPath + "\\纳税人信息表.cll";
                    break;
                case 8:
                    this.Text = "部门工资明细表";
                    path = Application.StartupPath + "\\部门月度汇总表.cll";
                    break;
                case 9:
                    this.Text = "部门工资年度汇总表";
                    path = Application.StartupPath + "\\部门年度汇总表.cll";
                    break;
            }

            // On a missing template the method returns before GetSalStruct, so salStruct keeps its
            // earlier value and the current template stays in Cell.
            if (!System.IO.File.Exists(path))
            {
                Common.ShowError("打印模板未找到！");
                return;
            }
            Cell.DoOpenFile(path);
            // salStruct is reloaded after each template opens, so the column counts in the fill
            // methods follow salStructID as it stands at that moment.
            GetSalStruct();
        }

        /// <summary>
        /// 工资数据分项明细表
        /// </summary>
        private void MonthSubentry()
        {
            int i, j;
            MonthSubentryCollection monthSubentry;
            PutDetailCollection putDetail;
            
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // Both lists are read with the same index i below, so they must come back in the
                // same employee order; RecordNum is taken from monthSubentry, so putDetail needs
                // at least that many entries.
                putDetail = clsSalary.LoadDetail(putNo, Department, Common.companyInfo.ID);
                monthSubentry = clsSalary.LoadMonthSubentry(Common.companyInfo.ID, salStruct, Department, putDate);
                int RecordNum = monthSubentry.Length;
                // Adds one column per salary item. Column 5, rows 0 to 7, is the item column
                // template, and it is pasted into columns 5 onward with each item name in header
                // row 4; with 3 items the names land in columns 5, 6 and 7.
                Cell.DoInsertCol(6, salStruct.StructItems.Length);
                Cell.DoCopyArea(5, 0, 5, 7);
                for (i = 0; i < salStruct.StructItems.Length; i++)
                {
                    Cell.DoPaste(i + 5, 0, true);
                    Cell.DoSetCellData(i + 5, 4, salStruct.StructItems[i].Name);
                }
                // The same column template is pasted into the net pay column, second from the
                // right.
                Cell.DoPaste(Cell.Cols - 2, 0, true);
                //<-- 插行
                Cell.DoInsertRow(6, RecordNum - 1);
                // Row 5 is the template's single data row, and RecordNum - 1 rows were inserted
                // after it; row 5 is copied and pasted into each data row, so with 3 records the
                // data fills rows 5, 6 and 7.
                Cell.DoCopyArea(0, 5, Cell.Cols - 1, 5);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, 5 + i, true);
                    Cell.DoSetCellData(0, 5 + i, i + 1);
                    Cell.DoSetCellData(1, 5 + i, putDetail[i].Name);
                    Cell.DoSetCellData(2, 5 + i, putDetail[i].Idnum);
                    Cell.DoSetCellData(3, 5 + i, putDetail[i].Income);
                    Cell.DoSetCellData(4, 5 + i, putDetail[i].Tax);
                    for (j = 0; j < salStruct.StructItems.Length; j++)
                    {
                        // Each item value goes to column 4 + Order of its item code, which matches
                        // the header columns i + 5 when Order returns a one-based position.
                        Cell.DoSetCellData(4 + salStruct.StructItems.Order(monthSubentry[i].salItems[j].SalItem),
                            5 + i, monthSubentry[i].salItems[j].Quantity);
                    }
                    Cell.DoSetCellData(Cell.Cols - 2, 5 + i, putDetail[i].realIncome1);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                //<-- 合计
                int irows = Cell.Rows - 2;
                // Columns 3 through Cols - 2 (income, tax, items and net pay) get a SUM in the
                // totals row Rows - 2. For example, with 10 rows irows is 8, and column 3 gets a
                // SUM from label 5 to label 8 in row 8.
                for (i = 3; i < Cell.Cols - 1; i++)
                {
                    Cell.DoSetFormula(i, Cell.Rows - 2, "SUM(" + Common.ColName(i) + "5:" + Common.ColName(i) + irows.ToString() + ")");
                    
                }
                Cell.DoCalculateAll();
                //<-- 公司名称
                Cell.DoJoinCells(0, 0, Cell.Cols - 1, 0);
                //<-- 表头
                Cell.DoJoinCells(0, 1, Cell.Cols - 1, 1);
                //<-- 纳税申报表编号
                Cell.DoJoinCells(5, 2, Cell.Cols - 1, 2);
                //<-- 发放日期
                Cell.DoJoinCells(5, 3, Cell.Cols - 1, 3);
                // Row 2 shows the company name when Department is empty and the department's name
                // otherwise, with the tax number from column 5. Row 3 shows the period with the
                // structure name and the payout date.
                Cell.DoSetCellData(1, 2, Department == "" ? Common.companyInfo.Name : departments.DepartmentName(Department));
                Cell.DoSetCellData(5, 2, Common.companyInfo.TaxNum);
                Cell.DoSetCellData(1, 3, taxYear + "年" + taxMonth + "月" + salStruct.Name);
                Cell.DoSetCellData(5, 3, putDate.ToString("yyyy年MM月dd日"));
                // The last row carries the preparer label beside the net pay column.
                Cell.DoSetCellData(Cell.Cols - 2, Cell.Rows - 1, "制表：");

                // DrawReport overwrites these widths with the same best widths once this method
                // returns.
                ColWidth = new int[Cell.Cols];
                for (i = 0; i < ColWidth.Length; i++)
                {
                    Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                    ColWidth[i] = Cell.DoGetColBestWidth(i);
                }
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                // A load or cell error is only shown; the report may stay partly filled.
                Common.ShowError(ex.Message);
            }
            finally
            {
                putDetail = null;
                monthSubentry = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// 工资条
        /// </summary>
        private void SalaryTable()
        {
            int i, j;
            MonthSubentryCollection monthSubentry;
            PutDetailCollection putDetail;

            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                putDetail = clsSalary.LoadDetail(putNo, Department, Common.companyInfo.ID);
                monthSubentry = clsSalary.LoadMonthSubentry(Common.companyInfo.ID, salStruct, Department, putDate);
                int RecordNum = monthSubentry.Length;
                // Each slip has three leading columns (period, Taxpayer, Name), then one column
                // per item, then tax and net pay, so Cols = items + 5. With 4 items that gives 9
                // columns: items in 3 to 6, tax in 7 and net pay in 8.
                Cell.Cols = salStruct.StructItems.Length + 5;
                // Column 3, rows 0 to 2, is the template column, pasted into the tax and net pay
                // columns and into each item column.
                Cell.DoCopyArea(3, 0, 3, 2);
                Cell.DoPaste(Cell.Cols - 2, 0, true);
                Cell.DoPaste(Cell.Cols - 1, 0, true);
                for (i = 0; i < salStruct.StructItems.Length; i++)
                {
                    Cell.DoPaste(i + 3, 0, true);
                    Cell.DoSetCellData(i + 3, 0, salStruct.StructItems[i].Name);
                }
                Cell.DoSetCellData(Cell.Cols - 2, 0, "扣税额");
                Cell.DoSetCellData(Cell.Cols - 1, 0, "实发金额");    
                // Each employee gets a 3-row block: rows i*3 to i*3+2 are pasted from template
                // rows 0 to 2, and the values go in row i*3+1. For example, i = 2 uses rows 6 to 8
                // with its values in row 7. No totals row is added.
                Cell.Rows = RecordNum * 3;
                Cell.DoCopyArea(0, 0, Cell.Cols - 1, 2);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, i * 3, true);
                    Cell.DoSetCellData(0, i * 3 + 1, taxYear + "-" + taxMonth);
                    Cell.DoSetCellData(1, i * 3 + 1, putDetail[i].Taxpayer);
                    Cell.DoSetCellData(2, i * 3 + 1, putDetail[i].Name);
                    for (j = 0; j < salStruct.StructItems.Length; j++)
                    {
                        // Order + 2 lands on the header column i + 3 when Order is one-based, the
                        // same rule as the month item report.
                        int col = salStruct.StructItems.Order(monthSubentry[i].salItems[j].SalItem) + 2;
                        Cell.DoSetCellData(col, i * 3 + 1, monthSubentry[i].salItems[j].Quantity);
                    }
                    Cell.DoSetCellData(Cell.Cols - 2, i * 3 + 1, putDetail[i].Tax);
                    Cell.DoSetCellData(Cell.Cols - 1, i * 3 + 1, putDetail[i].realIncome1);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                ColWidth = new int[Cell.Cols];
                for (i = 0; i < ColWidth.Length; i++)
                {
                    Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                    ColWidth[i] = Cell.DoGetColBestWidth(i);
                }
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                Common.ShowError(ex.Message);
            }
            finally
            {
                putDetail = null;
                monthSubentry = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// 工资发放表
        /// </summary>
        private void SalaryPut()
        {
            int i;
            PutDetailCollection putDetail;
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                putDetail = clsSalary.LoadDetail(putNo, Department, Common.companyInfo.ID);
                int RecordNum = putDetail.Length;
                // The template has one data row at row 3 (columns 0 to 4), and RecordNum - 1 rows
                // are inserted below it. That row is pasted into every data row, so with 5 records
                // the rows are 3 to 7.
                Cell.DoInsertRow(4, RecordNum - 1);
                Cell.DoCopyArea(0, 3, 4, 3);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, i + 3, true);
                    Cell.DoSetCellData(0, i + 3, i + 1);
                    Cell.DoSetCellData(1, i + 3, putDetail[i].Name);
                    Cell.DoSetCellData(2, i + 3, putDetail[i].Idnum);
                    Cell.DoSetCellData(3, i + 3, putDetail[i].CardNum);
                    Cell.DoSetCellData(4, i + 3, putDetail[i].realIncome1);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                int irows = Cell.Rows - 2;
                // Only the net pay column E is totalled, in row Rows - 2. For example, with 8 rows
                // the formula SUM(E4:E6) sits in row 6.
                Cell.DoSetFormula(4, Cell.Rows - 2, "SUM(E4:E" + irows.ToString() + ")");
                Cell.DoCalculateAll();
                // The payout date line is written into row 1, column 0, of the template heading.
                Cell.DoSetCellData(0, 1, "发放日期：" + putDate.ToString("yyyy年MM月dd日"));
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                Common.ShowError(ex.Message);
            }
            finally
            {
                putDetail = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// 工资数据年度分项汇总表
        /// </summary>
        private void YearSubentry()
        {
            int i, j;
            YearSubentryCollection yearSubentry;
      
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // Rows come from the year item query for taxYear; no payout detail is read, so
                // names, ID cards and totals all come from each yearSubentry entry.
                yearSubentry = clsSalary.LoadYearSubentry(Common.companyInfo.ID, salStruct, Department, taxYear);
                int RecordNum = yearSubentry.Length;
                Cell.DoInsertCol(6, salStruct.StructItems.Length);
                Cell.DoCopyArea(5, 0, 5, 7);
                for (i = 0; i < salStruct.StructItems.Length; i++)
                {
                    Cell.DoPaste(i + 5, 0, true);
                    Cell.DoSetCellData(i + 5, 4, salStruct.StructItems[i].Name);
                }
                // After the loop i equals the item count, so the column template is pasted once
                // more into column items + 5, right after the last item column.
                Cell.DoPaste(i + 5, 0, true);
                //<-- 插行
                Cell.Rows = RecordNum + 7;
                // Rows becomes RecordNum + 7. Template rows 6 and 7 (totals and footer) are copied
                // to the last two rows first, because pasting data rows later overwrites rows 6
                // and 7. With 4 records there are 11 rows: data in 5 to 8, totals in 9 and the
                // footer in 10.
                Cell.DoCopyArea(0,6, Cell.Cols - 1, 7);
                Cell.DoPaste(0, Cell.Rows - 2, true);
                Cell.DoCopyArea(0,5, Cell.Cols - 1, 5);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, 5 + i, true);
                    Cell.DoSetCellData(0, 5 + i, i + 1);
                    Cell.DoSetCellData(1, 5 + i, yearSubentry[i].taxpayerInfo.Name);
                    Cell.DoSetCellData(2, 5 + i, yearSubentry[i].taxpayerInfo.IDCard);
                    Cell.DoSetCellData(3, 5 + i, yearSubentry[i].totalIncome);
                    Cell.DoSetCellData(4, 5 + i, yearSubentry[i].totalTax);
                    for (j = 0; j < salStruct.StructItems.Length; j++)
                    {
                        // Year entries have "Sal" put in front of SalItem before the Order lookup,
                        // while the month loads pass SalItem as it is.
                        Cell.DoSetCellData(4 + salStruct.StructItems.Order("Sal" + yearSubentry[i].salItems[j].SalItem),
                            5 + i, yearSubentry[i].salItems[j].Quantity);
                    }
                    Cell.DoSetCellData(Cell.Cols - 2, 5 + i, yearSubentry[i].realIncome);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                //<-- 合计
                int irows = Cell.Rows - 2;
                for (i = 3; i < Cell.Cols - 1; i++)
                {
                    Cell.DoSetFormula(i, Cell.Rows - 2, "SUM(" + Common.ColName(i) + "5:" + Common.ColName(i) + irows.ToString() + ")");
                    
                }
                Cell.DoCalculateAll();
                //<-- 公司名称
                Cell.DoJoinCells(0, 0, Cell.Cols - 1, 0);
                //<-- 表头
				Cell.DoJoinCells(0, 1, Cell.Cols - 1, 1);
				// Row 2 is joined from column 1 to the right edge so the company or department
				// name has room.
				Cell.DoJoinCells(1, 2, Cell.Cols - 1, 2);
				//<-- 纳税申报表编号
                Cell.DoJoinCells(5, 3, Cell.Cols - 1, 3);
                // Row 2 gets the company or department name, row 3 gets the year and structure
                // name, and the tax number goes in column 5 of row 3.
                Cell.DoSetCellData(1, 2, Department == "" ? Common.companyInfo.Name : departments.DepartmentName(Department));
                Cell.DoSetCellData(5, 3, Common.companyInfo.TaxNum);
                Cell.DoSetCellData(1, 3, taxYear + "年" + salStruct.Name);
                Cell.DoSetCellData(Cell.Cols - 2, Cell.Rows - 1, "制表：");
                ColWidth = new int[Cell.Cols];
                for (i = 0; i < ColWidth.Length; i++)
                {
                    Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                    ColWidth[i] = Cell.DoGetColBestWidth(i);
                }
                // Redraws so the joined cells and new widths show at once.
                Cell.DoRedrawAll();
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                Common.ShowError(ex.Message);
            }
            finally
            {
                yearSubentry = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// Loads the salary structure for salStructID in the current company; the fill methods rely
        /// on its StructItems, Name and Code.
        /// </summary>
        private void GetSalStruct()
        {
            LanmeLio.ClsSalaryStruct salaryStruct = new LanmeLio.ClsSalaryStruct(Common.ConnString);
            salStruct = salaryStruct.GetSalaryStructInfo(Common.companyInfo.ID, salStructID, false);
            salaryStruct = null;
        }

        /// <summary>
        /// Fills the monthly declaration from Grid, not from the database. RowCount skips Grid's
        /// row 0, and template row 4 (columns 0 to 11) is pasted into every report row from row 4
        /// onward.
        /// </summary>
        private void MonthExport()
        {
			int RowCount = Grid.Rows.Count - 1;
            Cell.DoInsertRow(5, RowCount - 1);
            Cell.DoCopyArea(0, 4, 11, 4);
            Common.PBStart(RowCount);
            for (int i = 0; i < RowCount; i++)
            {
                Cell.DoPaste(0, i + 4, true);
                // Rows without UserData keep only the pasted template row and do not advance the
                // progress bar.
                if (Grid.Rows[i + 1].UserData != null)
                {
					// Grid column 0 holds text with the ID card in brackets. Everything after the
					// first "[" is kept and the last character is dropped, so "A[123]" becomes
					// "123".
					string idCard = Grid.Rows[i + 1][0].ToString();
					idCard = idCard.Substring(idCard.IndexOf("[") + 1);
					Cell.DoSetCellData(0, i + 4, idCard.Substring(0, idCard.Length - 1));
                    Cell.DoSetCellData(1, i + 4, Grid.Rows[i + 1][1].ToString());
                    // Grid columns 3 to 12 go to report columns 2 to 11; Grid column 2 is not
                    // copied.
                    for (int j = 2; j < 12; j++)
                    {
						this.Cell.DoSetCellData(j, i + 4, Grid.Rows[i + 1][j + 1]);
                    }
                    Common.PBStep(i+1);
                }
            }
            Common.PBEnd();
            int irows = Cell.Rows - 2;
            // Columns 3 to 11 get totals in row Rows - 2, each summing from label 4 up to irows.
            for (int i = 3; i < 12; i++)
            {
                Cell.DoSetFormula(i, Cell.Rows - 2, "SUM("+ Common.ColName(i) +"4:" + Common.ColName(i) + irows.ToString()  +")");
            }
            Cell.DoCalculateAll();
            Cell.DoSetCellData(1, 2, Common.companyInfo.Num);
            Cell.DoSetCellData(2, 2, "企业名称：" + Common.companyInfo.Name);
            // The declaration date and the fill date both use today's date, not putDate.
            Cell.DoSetCellData(7, 2, "申报日期：" + DateTime.Now.Date.ToString("yyyy-MM-dd"));
            Cell.DoSetCellData(10, 2, "所属月份：" + taxYear + "-" + taxMonth);
            Cell.DoSetCellData(6, Cell.Rows - 1, "填表日期：" + DateTime.Now.Date.ToString("yyyy年MM月dd日"));
            Cell.DoClearSelection();
        }

        private void Taxpayer()
        {
            // Reads the taxpayer form's grid and skips its row 0. Template row 2 (16 columns) is
            // copied before rows are inserted, then pasted into rows 2 onward and filled cell by
            // cell from grid columns 0 to 15.
            int RecordCount = frmTaxPayerInfo.Instance.clInfo.Rows.Count - 1;
            Cell.DoCopyArea(0, 2, 15, 2);
            Cell.DoInsertRow(3, RecordCount - 1);
            Common.PBStart(RecordCount);
            for (int i = 0; i < RecordCount; i++)
            {
                Cell.DoPaste(0, i + 2, true);
                for (int j = 0; j < 16; j++)
                {
					Cell.DoSetCellData(j, i + 2, frmTaxPayerInfo.Instance.clInfo.Rows[i + 1][j]);
                }
                Common.PBStep(i + 1);
            }
            Common.PBEnd();
            Cell.DoClearSelection();
        }
        private void StatDepartment()
        {
            int i, j;
            System.Data.DataTable table;

            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // The table has one row per department for the payout date. A null table returns
                // with the template unfilled and no message, and the finally block still runs.
                table = clsSalary.StatDepartment(Common.companyInfo.ID, salStruct, putDate);
                if (table == null)
                    return;
                int RecordNum = table.Rows.Count;
                // Item columns start at 5. Template column 4, rows 0 to 6, is copied again on each
                // pass before being pasted into item column i + 5, with the item name in header
                // row 3.
                Cell.DoInsertCol(5, salStruct.StructItems.Length);
                for (i = 0; i < salStruct.StructItems.Length; i++)
                {
                    Cell.DoCopyArea(4, 0, 4, 6);
                    Cell.DoPaste(i + 5, 0, true);
                    Cell.DoSetCellData(i + 5, 3, salStruct.StructItems[i].Name);
                }
                // Rows becomes RecordNum + 6. Footer rows 5 and 6 are moved to the last two rows
                // before row 4 is copied as the data template, so 3 departments use rows 4 to 6,
                // totals in 7 and the footer in 8.
                Cell.Rows = RecordNum + 6;
                Cell.DoCopyArea(0, 5, Cell.Cols - 1, 6);
                Cell.DoPaste(0, Cell.Rows - 2, true);
                Cell.DoCopyArea(0, 4, Cell.Cols - 1, 4);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, 4 + i, true);
                    Cell.DoSetCellData(0, 4 + i, i + 1);
                    // Department codes are turned into names through departments, which
                    // LoadTemplate fills.
                    Cell.DoSetCellData(1, 4 + i, departments.DepartmentName(table.Rows[i]["ddept"].ToString()));
                    Cell.DoSetCellData(2, 4 + i, table.Rows[i]["payers"]);
                    Cell.DoSetCellData(3, 4 + i, table.Rows[i]["totalincome"]);
                    Cell.DoSetCellData(4, 4 + i, table.Rows[i]["totaltax"]);
                    for (j = 0; j < salStruct.StructItems.Length; j++)
                    {
                        // Item values are read from the table column named by each item's Code, in
                        // structure order, so item j lands in column 5 + j.
                        Cell.DoSetCellData(5 + j, 4 + i, table.Rows[i][salStruct.StructItems[j].Code]);
                    }
                    Cell.DoSetCellData(Cell.Cols - 2, 4 + i, table.Rows[i]["realincome1"]);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                //<-- 合计
                int irows = Cell.Rows - 2;
                // Totals start at column 2, the payer count, so head counts are summed along with
                // the money columns.
                for (i = 2; i < Cell.Cols - 1; i++)
                {
                    Cell.DoSetFormula(i, Cell.Rows - 2, "SUM(" + Common.ColName(i) + "4:" + Common.ColName(i) + irows.ToString() + ")");
                    
                }
                Cell.DoCalculateAll();
                //<-- 合并单元格
                //<-- 公司名称
                Cell.DoJoinCells(0, 0, Cell.Cols - 1, 0);
                //<-- 表头
                Cell.DoJoinCells(0, 1, Cell.Cols - 1, 1);
                //<-- 纳税申报表编号
                Cell.DoJoinCells(4, 2, Cell.Cols - 1, 2);

                // The title line gives the year and month, row 2 the structure name, and the
                // payout date starts at column 4.
                Cell.DoSetCellData(0, 1, taxYear + "年" + taxMonth + "月 工资薪金");
                Cell.DoSetCellData(1, 2, salStruct.Name);
                Cell.DoSetCellData(4, 2, putDate.ToString("yyyy年MM月dd日"));
                Cell.DoSetCellData(5, Cell.Rows - 1, "复核：");
                Cell.DoSetCellData(Cell.Cols - 2, Cell.Rows - 1, "制表：");
                ColWidth = new int[Cell.Cols];
                for (i = 0; i < ColWidth.Length; i++)
                {
                    Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                    ColWidth[i] = Cell.DoGetColBestWidth(i);
                }
                Cell.DoRedrawAll();
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                Common.ShowError(ex.Message);
            }
            finally
            {
                table = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// 年度部门汇总表
        /// </summary>
        private void StatDepartmentYear()
        {
            int i, j;
            System.Data.DataTable table;

            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // Calls the same StatDepartment name with taxYear in place of putDate, giving one
                // row per department for the year.
                table = clsSalary.StatDepartment(Common.companyInfo.ID, salStruct, taxYear);
                if (table == null)
                    return;
                int RecordNum = table.Rows.Count;
                Cell.DoInsertCol(5, salStruct.StructItems.Length);
                Cell.DoCopyArea(4, 0, 4, 6);
                for (i = 0; i < salStruct.StructItems.Length; i++)
                {
                    Cell.DoPaste(i + 5, 0, true);
                    Cell.DoSetCellData(i + 5, 3, salStruct.StructItems[i].Name);
                }
                //<-- 插行
                Cell.Rows = RecordNum + 6;
                Cell.DoCopyArea(0, 5, Cell.Cols - 1, 6);
                Cell.DoPaste(0, Cell.Rows - 2, true);
                Cell.DoCopyArea(0, 4, Cell.Cols - 1, 4);
                Common.PBStart(RecordNum);
                for (i = 0; i < RecordNum; i++)
                {
                    Cell.DoPaste(0, 4 + i, true);
                    Cell.DoSetCellData(0, 4 + i, i + 1);
                    Cell.DoSetCellData(1, 4 + i, departments.DepartmentName(table.Rows[i]["ddept"].ToString()));
                    // The payer count is not read from the table; CalcPayer runs a separate query
                    // for each department row, using the structure code and year.
                    Cell.DoSetCellData(2, 4 + i, clsSalary.CalcPayer(Common.companyInfo.ID, table.Rows[i]["ddept"].ToString(), salStruct.Code, taxYear));
                    Cell.DoSetCellData(3, 4 + i, table.Rows[i]["totalincome"]);
                    Cell.DoSetCellData(4, 4 + i, table.Rows[i]["totaltax"]);
                    for (j = 0; j < salStruct.StructItems.Length; j++)
                    {
                        Cell.DoSetCellData(5 + j, 4 + i, table.Rows[i][salStruct.StructItems[j].Code]);
                    }
                    Cell.DoSetCellData(Cell.Cols - 2, 4 + i, table.Rows[i]["realincome1"]);
                    Common.PBStep(i + 1);
                }
                Common.PBEnd();
                //<-- 合计
                int irows = Cell.Rows - 2;
                for (i = 2; i < Cell.Cols - 1; i++)
                {
                    Cell.DoSetFormula(i, Cell.Rows - 2, "SUM(" + Common.ColName(i) + "4:" + Common.ColName(i) + irows.ToString() + ")");

                }
                Cell.DoCalculateAll();
                //<-- 合并单元格
                //<-- 公司名称
                Cell.DoJoinCells(0, 0, Cell.Cols - 1, 0);
                //<-- 表头
                Cell.DoJoinCells(0, 1, Cell.Cols - 1, 1);
                //<-- 纳税申报表编号
                Cell.DoJoinCells(1, 2, Cell.Cols - 1, 2);
                // There is no payout date line here; row 2 shows only the structure name, joined
                // from column 1.
                Cell.DoSetCellData(0, 1, taxYear + "年  工资薪金");
                Cell.DoSetCellData(1, 2, salStruct.Name);

                Cell.DoSetCellData(5, Cell.Rows - 1, "复核：");
                Cell.DoSetCellData(Cell.Cols - 2, Cell.Rows - 1, "制表：");
                ColWidth = new int[Cell.Cols];
                for (i = 0; i < ColWidth.Length; i++)
                {
                    Cell.DoSetColWidth(i, Cell.DoGetColBestWidth(i));
                    ColWidth[i] = Cell.DoGetColBestWidth(i);
                }
                Cell.DoRedrawAll();
                Cell.DoClearSelection();
            }
            catch (Exception ex)
            {
                Common.ShowError(ex.Message);
            }
            finally
            {
                table = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// Replaces departments with the current company's list, read fresh on every LoadTemplate
        /// call.
        /// </summary>
        private void LoadDepartments()
        {
            LanmeLio.ClsDepartment department = new LanmeLio.ClsDepartment(Common.ConnString);
            this.departments = department.LoadDepartment(Common.companyInfo.ID, true, false);
            department = null;
        }

        /// <summary>
        /// Does the same steps as btnSet_Click without the final redraw. defaultRow is the template
        /// row whose text names each column in the chooser dialog.
        /// </summary>
        private void PrintSet()
        {
            int i;
            int defaultRow = 0;
            int width = 0;
            string[] colsName = new string[Cell.Cols];
            bool[] print = new bool[Cell.Cols];
            switch (o_Action)
            {
                case 1:
                    defaultRow = 4;
                    break;
                case 2:
                    defaultRow = 4;
                    break;
                case 3:
                    defaultRow = 2;
                    break;
                case 4:
                    defaultRow = 0;
                    break;
                case 5:
                    defaultRow = 3;
                    break;
                case 6:
                    defaultRow = 3;
                    break;
                case 7:
                    defaultRow = 1;
                    break;
                case 8:
                    defaultRow = 3;
                    break;//部门月度汇总表
                case 9:
                    defaultRow = 3;
                    break;//部门年度汇总表
            }
            // A column counts as printed when its current width is above 0, so columns hidden
            // earlier show as unticked.
            for (i = 0; i < Cell.Cols; i++)
            {
                colsName[i] = Cell.DoGetPageCellString(i, defaultRow, 0);
                Cell.DoGetColWidth(i, ref width);
                print[i] = width > 0;
            }
            frmPrintSet frmPrintSet = new frmPrintSet();
            frmPrintSet.ColsName = colsName;
            frmPrintSet.Print = print;
            frmPrintSet.ShowDialog();
            print = frmPrintSet.Print;
            frmPrintSet.Dispose();
            frmPrintSet = null;
            // A null Print from the dialog leaves widths unchanged. Otherwise chosen columns get
            // their ColWidth width back and the rest go to 0, which needs ColWidth to be as long
            // as Cell.Cols, as DrawReport leaves it.
            if (print != null)
            {
                for (i = 0; i < Cell.Cols; i++)
                {
                    Cell.DoSetColWidth(i, print[i] ? ColWidth[i] : 0);
                }
            }
        }

        /// <summary>
        /// The "预览" button opens the Cell print preview of the report as it is now shown, including
        /// any hidden columns.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            Cell.DoPrintPreview(true);
            
        }

        /// <summary>
        /// The "打印" button prints the report through Cell; columns set to width 0 by the chooser
        /// are printed at that width.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            Cell.DoPrint(true);
        }

        /// <summary>
        /// Column chooser: each column is named from the report's header row, the columns wider
        /// than 0 are ticked, and the dialog's choices are applied by width.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            int i;
            int defaultRow = 0;
            int width = 0;
            string[] colsName = new string[Cell.Cols];
            bool[] print = new bool[Cell.Cols];
            // The row that names the columns depends on the report; for example the pay slips (4)
            // use row 0 and the payout list (3) uses row 2.
            switch (o_Action)
            {
                case 1:
                    defaultRow = 4;
                    break;
                case 2:
                    defaultRow = 4;
                    break;
                case 3:
                    defaultRow = 2;
                    break;
                case 4:
                    defaultRow = 0;
                    break;
                case 5:
                    defaultRow = 3;
                    break;
                case 6:
                    defaultRow = 3;
                    break;
                case 7:
                    defaultRow = 1;
                    break;
                case 8:
                    defaultRow = 3;
                    break;
                case 9:
                    defaultRow = 3;
                    break;
            }
            for (i = 0; i < Cell.Cols; i++)
            {
                colsName[i] = Cell.DoGetPageCellString(i, defaultRow, 0);
                Cell.DoGetColWidth(i, ref width);
                print[i] = width > 0;
            }
            frmPrintSet frmPrintSet = new frmPrintSet();
            frmPrintSet.ColsName = colsName;
            frmPrintSet.Print = print;
            frmPrintSet.ShowDialog();
            print = frmPrintSet.Print;
            frmPrintSet.Dispose();
            frmPrintSet = null;
            if (print != null)
            {
                for (i = 0; i < Cell.Cols; i++)
                {
                    Cell.DoSetColWidth(i, print[i] ? ColWidth[i] : 0);
                }
            }
            // Redraws so the changed widths appear on screen and not only in the next preview or
            // print.
            Cell.DoRedrawAll();
        }

        /// <summary>
        /// Exports the shown report through the shared save dialog, starting in the program folder;
        /// a cancel or an empty file name exports nothing.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            Common.SaveDlg.Title = "数据导出";
            Common.SaveDlg.Filter = "Excel文件(*.xls)|*.xls";
            Common.SaveDlg.InitialDirectory = Application.StartupPath;
            if (Common.SaveDlg.ShowDialog() == DialogResult.OK && Common.SaveDlg.FileName != "")
            {
                Cell.DoExportExcelFile(Common.SaveDlg.FileName);
                Common.MessageBox("报表数据导出完毕！");
            }
        }
	}
}
