/*
 * Shows one of five personal income tax report sheets in a Cell spreadsheet control. The public
 * ReportType value (0 to 4) picks the template, the title and the fill routine. On load, the month
 * picker is set to the first day of the current month, and DrawReport opens the template through
 * LoadTemplate and writes the period heading. The 生成 button reopens the template and fills it from
 * the salary data layer: SalaryOther for types below 3, TaxOther for type 3, and CalcCollectData
 * for the rest. Export, preview and print act on whatever the sheet holds, and one shared form is
 * handed out through Instance and dropped when it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AxCELLLib;
using System.IO;

namespace PersonalTaxNet
{
	/// <summary>
	/// frmCollection 的摘要说明。
	/// </summary>
	public class frmCollection : PersonalTaxNet.ModelForm
	{
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox Line;
        private AxCELLLib.AxCell Cell;
        /// <summary>
        /// The shared form returned by Instance. frmCollection_Closed sets it back to null, so the
        /// next Instance read builds a new form instead of returning a closed one.
        /// </summary>
        private static frmCollection m_oInstance = null;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DateTimePicker dtSalary;
        /// <summary>
        /// Chooses the template file, window title, header layout and fill routine. It must be set
        /// before the form loads, or before DrawReport is called again, for the change to show.
        /// </summary>
        public int ReportType = 0;
        /// <summary>
        /// Filled only by GetTaxItems, and GetTaxItems runs only from DrawReport when ReportType is
        /// 3. TaxOther looks up each record's tax item name in it, so DrawReport must run for type
        /// 3 before generating.
        /// </summary>
        private ElveLor.TaxItemsCollection taxItems = null;

        public frmCollection()
        {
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
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        //单件模式
        public static frmCollection Instance
		{
			get
			{
				// The form is built lazily on the first read and hidden, so the caller decides
				// when to show it.
				if (m_oInstance == null)
				{
					m_oInstance = new frmCollection();
					m_oInstance.Hide();
				}
				return m_oInstance;
			}
			set
			{
				// Replaces the shared form with any value, including null, which makes the next
				// read build a new one.
				m_oInstance = value;
			}
		}
		/// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCollection));
            this.panel3 = new System.Windows.Forms.Panel();
            this.dtSalary = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.Line = new System.Windows.Forms.GroupBox();
            this.Cell = new AxCELLLib.AxCell();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Cell)).BeginInit();
            // 
            // panel2
            // 
            this.panel2.Name = "panel2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Cell);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Name = "panel1";
            // 
            // btnDel
            // 
            this.btnDel.Name = "btnDel";
            this.btnDel.Visible = false;
            // 
            // btnEdit
            // 
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "生成";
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
            this.btnSet.Image = ((System.Drawing.Image)(resources.GetObject("btnSet.Image")));
            this.btnSet.Name = "btnSet";
            this.btnSet.Text = "预览";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "打印";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Visible = false;
            // 
            // btnPrint
            // 
            this.btnPrint.Name = "btnPrint";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(193)), ((System.Byte)(205)), ((System.Byte)(215)));
            this.panel3.Controls.Add(this.dtSalary);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.Line);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(682, 40);
            this.panel3.TabIndex = 2;
            // 
            // dtSalary
            // 
            this.dtSalary.CustomFormat = "yyyy年MM月";
            this.dtSalary.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtSalary.Location = new System.Drawing.Point(96, 8);
            this.dtSalary.Name = "dtSalary";
            this.dtSalary.ShowUpDown = true;
            this.dtSalary.Size = new System.Drawing.Size(96, 21);
            this.dtSalary.TabIndex = 22;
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
            // Line
            // 
            this.Line.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(9)), ((System.Byte)(136)), ((System.Byte)(240)));
            this.Line.Location = new System.Drawing.Point(1, -6);
            this.Line.Name = "Line";
            this.Line.Size = new System.Drawing.Size(712, 7);
            this.Line.TabIndex = 1;
            this.Line.TabStop = false;            
            // 
            // Cell
            // 
            this.Cell.ContainingControl = this;
            this.Cell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Cell.Enabled = true;
            this.Cell.Location = new System.Drawing.Point(0, 40);
            this.Cell.Name = "Cell";
            this.Cell.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Cell.OcxState")));
            this.Cell.Size = new System.Drawing.Size(682, 326);
            this.Cell.TabIndex = 3;
            // 
            // frmCollection
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(680, 389);
            this.DockPadding.All = -1;
            this.Name = "frmCollection";
            this.Text = "个人所得税月度申报汇总表";
            this.Resize += new System.EventHandler(this.frmCollection_Resize);
            this.Load += new System.EventHandler(this.frmCollection_Load);
            this.Closed += new System.EventHandler(this.frmCollection_Closed);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Cell)).EndInit();

        }
        #endregion

        #region 界面方法
        private void frmCollection_Load(object sender, System.EventArgs e)
		{
            Cell.DoLogin("示例软件园", 296, "CELL-LICENSE-KEY-PLACEHOLDER");
            // Formats today as "yyyy-MM-" and appends "01", so the picker always starts on day one
            // of the current month whatever today's day is.
            dtSalary.Value = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-") + "01");
            //调用主显示界面
            DrawReport();
		}

        /// <summary>
        /// 得到税目
        /// </summary>
        private void GetTaxItems()
        {
            LanmeLio.ClsTaxItems clsTaxItems = new LanmeLio.ClsTaxItems(Common.ConnString);
            //得到税目
            taxItems = clsTaxItems.LoadTaxItems(true);
            clsTaxItems = null;
        }
        /// <summary>
        /// 界面初始化
        /// </summary>
        public void DrawReport()
        {
            //导入模板文件
            LoadTemplate();
            // Types 0 to 3 write the period as a four-digit year and two-digit month into cell
            // (1,1), so month 3 becomes "03". Type 4 instead writes the tax number, company name
            // and period into row 3 at columns 0, 2 and 5. Any other value leaves the opened sheet
            // untouched.
            switch (ReportType)
            {
                case 0://全年一次性奖金
                    Cell.DoSetCellData(1, 1,dtSalary.Value.Year.ToString("0000") + "年" + dtSalary.Value.Month.ToString("00") + "月");
                    break;
                case 1://内部退养一次性补偿金
                    Cell.DoSetCellData(1, 1,dtSalary.Value.Year.ToString("0000") + "年" + dtSalary.Value.Month.ToString("00") + "月");
                    break;
                case 2:		//解除劳动一次性补偿金
                    Cell.DoSetCellData(1, 1,dtSalary.Value.Year.ToString("0000") + "年" + dtSalary.Value.Month.ToString("00") + "月");
                    break;
                case 3://非工资收入
                    // Loads the tax item list that TaxOther needs to turn each record's item code
                    // into a name.
                    GetTaxItems();
                    Cell.DoSetCellData(1, 1,dtSalary.Value.Year.ToString("0000") + "年" + dtSalary.Value.Month.ToString("00") + "月");
                    break;
                case 4://月度汇总
                    Cell.DoSetCellData(0, 3,"税码：" + Common.companyInfo.TaxNum);
                    Cell.DoSetCellData(2, 3,"单位：" + Common.companyInfo.Name);
                    Cell.DoSetCellData(5, 3,"所属时期：" + dtSalary.Value.Year.ToString("0000") + "年" + dtSalary.Value.Month.ToString("00") + "月");
                    break;				
            }
        }
        /// <summary>
        /// 布局打谱区
        /// </summary>
        private void LoadTemplate()
        {
            // For a ReportType outside 0 to 4, fileName stays empty and the title is unchanged, so
            // the File.Exists check below fails and only the error is shown.
            string fileName = "";
            switch (ReportType)
            {
                case 0://全年一次性奖金
                    this.Text = "全年一次性奖金发放表";
                    fileName = Application.StartupPath + "\\全年一次性奖金发放表.cll";
                    break;
                case 1://内部退养一次性补偿金
                    this.Text = "内退一次性补偿金发放表";
                    fileName = Application.StartupPath + "\\内退一次性补偿金发放表.cll";
                    break;
                case 2:		//解除劳动一次性补偿金
                    this.Text = "解聘一次性补偿金发放表";
                    fileName = Application.StartupPath + "\\解聘一次性补偿金发放表.cll";
                    break;
                case 3://非工资收入
                    this.Text = "非工薪性质收入发放表";
                    fileName = Application.StartupPath + "\\非工薪性质收入发放表.cll";
                    break;
                case 4://月度汇总
                    this.Text = "个人所得税月度申报汇总表";
                    fileName = Application.StartupPath + "\\月度申报汇总表.cll";
                    break;				
            }
            // On a missing template the method returns without opening anything, so callers still
            // go on to write into whatever sheet the control already holds.
            if (!File.Exists(fileName))
            {
                Common.ShowError("打印模板未找到！");
                return;
            }
            // btnAdd_Click calls LoadTemplate before every fill, so each generate run starts from
            // the template layout rather than from the previous run's rows.
            Cell.DoOpenFile(fileName);
        }

        private void frmCollection_Closed(object sender, System.EventArgs e)
		{
            taxItems = null;
            // Clears the shared reference so Instance creates a fresh form after this one closes.
            m_oInstance = null;
		}

        private void frmCollection_Resize(object sender, System.EventArgs e)
        {
            // Keeps the coloured strip as wide as the form whenever it is resized.
            Line.Width = Width;
        }
        #endregion

        #region 控制方法
        /// <summary>
        /// 计算汇总数据
        /// </summary>
        private void CalcCollectData()
        {
            // Fills the monthly summary in three blocks from row 5 down, in columns 0 to 8. The
            // first entry of the type-0 salary gather comes first, then every type-1 salary gather
            // entry, then every GatherMonthTax entry, with rowsWritten offsetting each block. For
            // example, with one type-0 entry and two type-1 entries, the type-1 rows land on 6 and
            // 7, rowsWritten becomes 3, and the first GatherMonthTax row lands on 8.
            int i = 0;
            int rowsWritten=0;
            string year = dtSalary.Value.Year.ToString("0000");
            string month = dtSalary.Value.Month.ToString("00");
            ElveLor.TaxMonthGatherCollection coll;
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // The row 3 header cells are rewritten from the company info before any data is
                // written.
                Cell.DoSetCellData(0, 3,"税务号：" + Common.companyInfo.TaxNum);
                Cell.DoSetCellData(2, 3,"单位：" + Common.companyInfo.Name);
                Cell.DoSetCellData(6, 3,"所属："+year+"年"+month+"月");
                // Empties the data area first, so rows left over from a previous month with more
                // entries do not stay on the sheet.
                ClearCell();
                coll = clsSalary.GatherMonthSalaryTax(Common.companyInfo.ID, year, month, 0);
                if (coll.Length>0)
                {
                    Cell.DoSetCellData(0, 5, coll[0].taxItem);
                    Cell.DoSetCellData(1, 5, coll[0].taxPayers);
                    Cell.DoSetCellData(2, 5, coll[0].totalIncome);
                    Cell.DoSetCellData(3, 5, coll[0].totalFreeIncome);
                    Cell.DoSetCellData(4, 5, coll[0].totaltaxIncome);
                    Cell.DoSetCellData(5, 5, coll[0].totalTax);

                    Cell.DoSetCellData(6, 5, coll[0].totalPaied);
                    Cell.DoSetCellData(7, 5, coll[0].freeTax);
                    Cell.DoSetCellData(8, 5, coll[0].totalpayTax);
                    // rowsWritten counts the rows already written, so the next block starts below
                    // them. Only the first entry of the type-0 gather is written, so it adds at
                    // most 1.
                    rowsWritten = 1;
                }
                coll = clsSalary.GatherMonthSalaryTax(Common.companyInfo.ID, year, month, 1);
                for (i = 0; i < coll.Length; i++)
                {
                    Cell.DoSetCellData(0, 5 + i + rowsWritten, coll[i].taxItem);
                    Cell.DoSetCellData(1, 5 + i + rowsWritten, coll[i].taxPayers);
                    Cell.DoSetCellData(2, 5 + i + rowsWritten, coll[i].totalIncome);
                    Cell.DoSetCellData(3, 5 + i + rowsWritten, coll[i].totalFreeIncome);
                    Cell.DoSetCellData(4, 5 + i + rowsWritten, coll[i].totaltaxIncome);
                    Cell.DoSetCellData(5, 5 + i + rowsWritten, coll[i].totalTax);

                    Cell.DoSetCellData(6, 5+i+rowsWritten, coll[i].totalPaied);
                    Cell.DoSetCellData(7, 5 + i + rowsWritten, coll[i].freeTax);
                    Cell.DoSetCellData(8, 5 + i + rowsWritten, coll[i].totalpayTax);
                }
                // Advances the offset by the number of type-1 rows, so the GatherMonthTax block
                // starts directly below them.
                rowsWritten += coll.Length;

                coll = clsSalary.GatherMonthTax(Common.companyInfo.ID, year, month);
                for (i = 0; i < coll.Length; i++)
                {
                    Cell.DoSetCellData(0, 5 + i + rowsWritten, coll[i].taxItem);
                    Cell.DoSetCellData(1, 5 + i + rowsWritten, coll[i].taxPayers);
                    Cell.DoSetCellData(2, 5 + i + rowsWritten, coll[i].totalIncome);
                    Cell.DoSetCellData(3, 5 + i + rowsWritten, coll[i].totalFreeIncome);
                    Cell.DoSetCellData(4, 5 + i + rowsWritten, coll[i].totaltaxIncome);
                    Cell.DoSetCellData(5, 5 + i + rowsWritten, coll[i].totalTax);

                    Cell.DoSetCellData(6, 5 + i + rowsWritten, coll[i].totalPaied);
                    Cell.DoSetCellData(7, 5 + i + rowsWritten, coll[i].freeTax);
                    Cell.DoSetCellData(8, 5 + i + rowsWritten, coll[i].totalpayTax);
                }
                rowsWritten += coll.Length;
                // rowsWritten is 0 only when all three sources returned nothing.
                if (rowsWritten == 0)
                {
                    Common.ShowError("没有本月度的个人收入纳税数据！");
                }
                // Recalculates the template's formulas and redraws only after every data cell is
                // written, so the totals reflect all three blocks.
                Cell.DoCalculateAll();
                Cell.DoRedrawAll();
                Cell.DoClearSelection();
            }
            catch
            {
                // An exception from any gather call or cell write leaves the data area blank, with
                // the header rows already written, and shows the error.
                ClearCell();
                Common.ShowError("生成月度汇总表出错！");  
            }
            finally
            {
                coll = null;
                clsSalary = null;
            }
        }

        /// <summary>
        /// 生成报表数据
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // ReportType 0, 1 and 2 are passed to SalaryOther as taxType 1, 2 and 3. Type 3 goes
            // to TaxOther, and everything else to the monthly summary.
            LoadTemplate();
            if (ReportType < 3)
                SalaryOther(ReportType+1);
            else if (ReportType == 3)
                TaxOther();
            else
                CalcCollectData();
        }
        private void ClearCell()
        {
            // Clears 11 rows, rows 5 to 15, in columns 0 to 8, the area that the summary rows are
            // written into.
            for (int i = 0; i < 11; i++)
            {
                Cell.DoSetCellData(0, 5 + i, null);
                Cell.DoSetCellData(1, 5 + i, null);
                Cell.DoSetCellData(2, 5 + i, null);
                Cell.DoSetCellData(3, 5 + i, null);
                Cell.DoSetCellData(4, 5 + i, null);
                Cell.DoSetCellData(5, 5 + i, null);
                Cell.DoSetCellData(6, 5 + i, null);
                Cell.DoSetCellData(7, 5 + i, null);
                Cell.DoSetCellData(8, 5 + i, null);
            }
        }

        /// <summary>
        /// 导出报表
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e)
		{
			Common.SaveDlg.Title="数据导出";
			Common.SaveDlg.Filter="Excel文件(*.xls)|*.xls";
			Common.SaveDlg.InitialDirectory = Application.StartupPath;
			// Exports only when the dialog returns OK with a non-empty name. Common.SaveDlg is
			// shared, so its title, filter and start folder are set again on every export.
			if (Common.SaveDlg.ShowDialog()==DialogResult.OK)
			{
				if (Common.SaveDlg.FileName!="")
				{
                    // Writes the sheet as it currently stands, so the user has to generate first
                    // to export data rather than the bare template.
                    Cell.DoExportExcelFile(Common.SaveDlg.FileName);
					Common.MessageBox("报表数据导出完毕！");
				}
			}
		}
        /// <summary>
        /// 报表预览
        /// </summary>
        private void btnSet_Click(object sender, System.EventArgs e)
		{
            // Both preview and print work on the sheet's current contents, with whatever layout
            // the opened template defines.
            Cell.DoPrintPreview(true);
        }

        /// <summary>
        /// 打印报表
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            Cell.DoPrint(true);
        }

        /// <summary>
        /// 工薪性质报表生成
        /// </summary>
        /// <param name="taxType"></param>
        private void SalaryOther(int taxType)
        {
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            // Paired with EndBatch in the finally block, so the batch is ended even when loading
            // or filling throws.
            clsSalary.BeginBatch();
            ElveLor.OtherSalaryCollection otherColl;
            ElveLor.TaxpayerInfo tpayer;
            LanmeLio.ClsTaxpayer clsTaxpayer = new LanmeLio.ClsTaxpayer(Common.ConnString);
            int i;
            int count = 0;
            int monthShift=0;

            string year = dtSalary.Value.Year.ToString("0000");
            string month = dtSalary.Value.Month.ToString("00");
            try
            {
                Cell.DoSetCellData(1, 1, year + "年" + month + "月");
                otherColl = clsSalary.LoadOtherSalary(Common.companyInfo.ID, year, month,"",taxType);
                count = otherColl.Length;
                // Row 3 serves as the pattern for a data row. Inserting count - 1 rows at row 4
                // gives count data rows, and row 3 is then copied and pasted onto each of them so
                // they share its format. For example, 4 records insert 3 rows, giving data rows 3
                // to 6.
                Cell.DoInsertRow(4, count - 1);
                Cell.DoCopyArea(0, 3, Cell.Cols - 1, 3);
                for (i = 0; i < otherColl.Length; i++)
                {
                    Cell.DoPaste(0, i + 3, true);
                    // Looks up one taxpayer per record, by company ID and the record's Taxpayer
                    // key, to get the name and ID card number for the row.
                    tpayer = clsTaxpayer.GetTaxPayer(Common.companyInfo.ID, otherColl[i].Taxpayer);
                    // Column 0 holds a 1-based serial number.
                    Cell.DoSetCellData(0, 3 + i, (i + 1));
                    Cell.DoSetCellData(1, 3 + i, tpayer.Name);
                    Cell.DoSetCellData(2, 3 + i, tpayer.IDCard);
                    Cell.DoSetCellData(3, 3 + i, otherColl[i].Income);
                    if (taxType > 1)
                    {
                        // Only taxType 2 and 3 have a month column. It shifts the tax and net
                        // columns one place right. monthShift is set inside the loop, so when there
                        // are no records it stays 0 and the totals formulas below use the
                        // unshifted columns.
                        monthShift = 1;
                        Cell.DoSetCellData(4, 3 + i, otherColl[i].Month);
                    }
                    Cell.DoSetCellData(4+monthShift, 3 + i, otherColl[i].payTax);
                    // The net column is income minus tax withheld; for example, income 5000 and
                    // tax 500 write 4500.
                    Cell.DoSetCellData(5+monthShift, 3 + i, otherColl[i].Income - otherColl[i].payTax);
                }
                // Turns the record count into the last data row's 1-based row number for the
                // formulas. The data rows are 0-based from 3, so 4 records fill 1-based rows 4 to
                // 7, count becomes 7, and the income total is SUM(D4:D7).
                count = count + 3;
                // Totals go into the second-to-last sheet row. Column index 3 (D) is income, and
                // the next two are tax and net, shifted one place right when a month column is
                // present.
                Cell.DoSetFormula(3, Cell.Rows - 2, "SUM(D4:D" + count.ToString() + ")");
                Cell.DoSetFormula(4+monthShift, Cell.Rows - 2, "SUM("+Common.ColName(4+monthShift)+"4:"+Common.ColName(4+monthShift) + count.ToString() + ")");
                Cell.DoSetFormula(5+monthShift, Cell.Rows - 2, "SUM(" + Common.ColName(5+monthShift) + "4:" + Common.ColName(5+monthShift) + count.ToString() + ")");
                Cell.DoCalculateAll();
                Cell.DoClearSelection();
            }
            catch
            {
                Common.ShowError("生成报表出错！");
            }
            finally
            {
                otherColl = null;
                // Ends the batch begun at the top, whether or not the fill succeeded.
                clsSalary.EndBatch();
                clsSalary = null;
                tpayer = null;
                clsTaxpayer = null;
            }
        }

        /// <summary>
        /// 非工薪性质报表生成
        /// </summary>
        private void TaxOther()
        {
            int i;
            int count = 0;
            string year = dtSalary.Value.Year.ToString("0000");
            string month = dtSalary.Value.Month.ToString("00");
            ElveLor.TaxOtherCollection otherColl;
            STSalary.ClsSalary clsSalary = new STSalary.ClsSalary(Common.ConnString);
            try
            {
                // The period heading carries a "所属：" prefix here, unlike the one DrawReport
                // writes.
                Cell.DoSetCellData(1, 1,"所属：" + year + "年" + month + "月");
                otherColl = clsSalary.LoadOtherTax(Common.companyInfo.ID, year, month);
                count = otherColl.Length;
                // Uses the same row 3 pattern as SalaryOther: count - 1 rows are inserted at row
                // 4, then row 3 is copied and pasted onto every data row.
                Cell.DoInsertRow(4, count - 1);
                Cell.DoCopyArea(0, 3, Cell.Cols - 1, 3);
                for (i = 0; i < otherColl.Length; i++)
                {
                    Cell.DoPaste(0, i + 3, true);
                    Cell.DoSetCellData(0, 3 + i, (i + 1));
                    Cell.DoSetCellData(1, 3 + i, otherColl[i].Taxpayer.Name);
                    Cell.DoSetCellData(2, 3 + i, otherColl[i].Taxpayer.IDCard);
                    // Resolves the record's tax item code to a name through the list loaded by
                    // GetTaxItems.
                    Cell.DoSetCellData(3, 3 + i, taxItems.Find(otherColl[i].taxItem).Name);
                    Cell.DoSetCellData(4, 3 + i, otherColl[i].putDate.ToString("yyyy-MM-dd"));
                    Cell.DoSetCellData(5, 3 + i, otherColl[i].inCome);
                    // Column 6 holds the combined deductions Fee + Cost + Loss, and column 8 is
                    // income minus those deductions and the tax. For example, income 1000, fee
                    // 100, cost 0, loss 0 and tax 180 write 100 in column 6 and 720 in column 8.
                    Cell.DoSetCellData(6, 3 + i, otherColl[i].Fee + otherColl[i].Cost + otherColl[i].Loss);
                    Cell.DoSetCellData(7, 3 + i, otherColl[i].payTax);
                    Cell.DoSetCellData(8, 3 + i, otherColl[i].inCome - (otherColl[i].Fee + otherColl[i].Cost + otherColl[i].Loss+otherColl[i].payTax));
                }
                // Converts the record count to the last 1-based data row, as in SalaryOther.
                count = count + 3;
                // Writes SUM formulas for columns 5 to 8 (income, deductions, tax and net) into
                // the second-to-last row, each covering rows 4 through count.
                for (i = 5; i < 9; i++)
                {
                    Cell.DoSetFormula(i, Cell.Rows - 2, "SUM(" + Common.ColName(i) + "4:" + Common.ColName(i)+count.ToString() + ")");
                }
                Cell.DoCalculateAll();
                Cell.DoClearSelection();
            }
            catch
            {
                // Any exception during loading, lookup or writing shows one generic error and
                // leaves whatever rows were already filled.
                Common.ShowError("生成报表出错！");
            }
            finally
            {
                otherColl = null;
                clsSalary = null;
            }
        }
        #endregion
    }
}
