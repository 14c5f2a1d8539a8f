/*
 * Manages one month of a company's non-salary personal income records in a grid. Rows are loaded
 * from the database for the month chosen in dtSalary, added by picking taxpayers or importing a
 * file, taxed by Calc and written back by Save. Row 0 of clSalary is the header, and realCount
 * counts it plus the data rows; rows from realCount up to InitRows are non-editable filler rows
 * that keep the grid visually full. DataChanged and HaveError gate the path from editing through
 * Calc to Save. OnAdd suppresses grid and month-picker handlers while code itself changes rows or
 * the date.
 */
namespace PersonalTaxNet
{
    using C1.Win.C1FlexGrid;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// A single-instance form reached through Instance. Data rows carry their taxpayer in
    /// Row.UserData, which Calc and Save cast back to TaxpayerInfo.
    /// </summary>
    public class frmOtherTax : ModelForm
    {
        private Panel panel3;
        private DateTimePicker dtSalary;
        private Label label3;
        /// <summary>
        /// A thin coloured bar across the top panel, stretched to the form width on every resize.
        /// </summary>
        private GroupBox Line;
        private C1FlexGrid clSalary;
        private IContainer components = null;
        /// <summary>
        /// 0 means the grid matches the database, 1 means a cell was edited or a row added since the
        /// last Calc, 2 means Calc ran or rows were deleted but the results are not saved. Save
        /// refuses state 1, and closing or changing the month asks for confirmation whenever it is
        /// above 0.
        /// </summary>
        private int DataChanged = 0;
        /// <summary>
        /// Set by Calc when any row's tax item code is not found in taxItems, and cleared at the
        /// start of each Calc. While set, Save refuses to run.
        /// </summary>
        private bool HaveError = false;
        /// <summary>
        /// The number of grid rows, header included, that fill the visible grid height. It is
        /// recomputed in Load; LoadData pads with filler rows up to this count, and deleting rows
        /// re-inserts a filler row when the count drops below it.
        /// </summary>
        private int InitRows = 1;
        /// <summary>
        /// Backing field for Instance, cleared when the form closes so the next access builds a
        /// fresh form.
        /// </summary>
        private static frmOtherTax m_oInstance;
        /// <summary>
        /// True while code is adding, importing or deleting rows, or changing the month itself. It
        /// starts true so that setting the default month during Load does not reload through
        /// dtSalary_ValueChanged before Load calls LoadData itself.
        /// </summary>
        private bool OnAdd = true;
        /// <summary>
        /// The header row plus all data rows, so the first data row is 1 and the last is realCount
        /// - 1. A value of 1 means the grid holds no data.
        /// </summary>
        private int realCount = 0;
        /// <summary>
        /// The month whose rows the grid holds, set by LoadData.
        /// </summary>
        private DateTime LoadedMonth;
        /// <summary>
        /// All tax items loaded at startup, searched by code in Calc, ImportData and LoadData.
        /// </summary>
        private ElveLor.TaxItemsCollection taxItems;

        public frmOtherTax()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick taxpayers and appends one row per selection. Each row gets today's
        /// date, a blank item and zero in every column from 3 on, which includes the hidden
        /// clDeclared flag.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.OnAdd = true;
            frmSelectPayer payer = new frmSelectPayer();
            payer.ShowDialog();
            if (payer.Selected)
            {
                ElveLor.TaxpayerInfoCollection returnVal = payer.ReturnVal;
                if (returnVal != null)
                {
                    for (int i = 0; i < returnVal.Length; i++)
                    {
                        Row row;
                        // When every existing row is a data row a new one is appended; otherwise
                        // the first filler row is reused, made editable and given the normal
                        // 20-pixel height, because LoadData may have stretched the last filler
                        // row.
                        if (this.realCount == this.clSalary.Rows.Count)
                        {
                            row = this.clSalary.Rows.Add();
                        }
                        else
                        {
                            row = this.clSalary.Rows[this.realCount];
                            row.AllowEditing = true;
                            row.Height = 20;
                        }
                        this.realCount++;
                        // Marks the grid as needing Calc before Save will accept it.
                        this.DataChanged = 1;
                        row[0] = returnVal[i].Name;
                        row.UserData = returnVal[i];
                        row[2] = DateTime.Today;
                        for (int j = 3; j < this.clSalary.Cols.Count; j++)
                        {
                            row[j] = 0;
                        }
                        row[1] = "";
                    }
                }
            }
            payer.Dispose();
            this.OnAdd = false;
        }

        /// <summary>
        /// Removes the selected data rows after confirmation. Selected filler rows are ignored and
        /// do not count.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            this.OnAdd = true;
            if (Common.MessageBox("您确定要删除该行数据吗？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
            {
                if (this.clSalary.Rows.Selected.Count != 0)
                {
                    if (this.clSalary.Rows.Selected.Count != 0)
                    {
                        // Walks the selection backwards so that removing a row does not shift the
                        // indices of selected rows still to be removed. Filler rows are left alone.
                        for (int i = this.clSalary.Rows.Selected.Count - 1; i >= 0; i--)
                        {
                            if (this.clSalary.Rows.Selected[i].Index >= this.realCount)
                            {
                                continue;
                            }
                            this.clSalary.Rows.Remove(this.clSalary.Rows.Selected[i].Index);
                            this.realCount--;
                            // The remaining rows keep their results, so Save may run without a
                            // new Calc, but closing warns until it does.
                            if (this.DataChanged == 0)
                            {
                                this.DataChanged = 2;
                            }
                            // Keeps the grid padded: for example, with InitRows 15 and 15 rows
                            // before a delete, removing one leaves 14 and a filler row is inserted
                            // at realCount.
                            if (this.InitRows > this.clSalary.Rows.Count)
                            {
                                this.clSalary.Rows.Insert(this.realCount);
                            }
                        }
                    }
                }
            }
            this.OnAdd = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            this.ImportData();
        }

        /// <summary>
        /// Runs Calc, but only when at least one data row exists. realCount 1 means only the header
        /// is present.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (this.realCount == 1)
            {
                Common.ShowError("没有个人收入数据！");
                return;
            }
            this.Calc();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        /// <summary>
        /// Computes the derate, taxable amount, rate, quick deduction, tax, paid, relief and
        /// payable columns for every data row of the selected month. It picks one of three formulas
        /// by tax item code, reading rates from the ratio tables: table "01" gives the rate and
        /// deduction, and table "02" is used only for the gross-up. Errors from parsing or the
        /// database are not caught here and propagate to the caller.
        /// </summary>
        private void Calc()
        {
            string taxItemCode;
            decimal baseAmount = new decimal(0);
            decimal derate = new decimal(0);
            decimal taxIncome = new decimal(0);
            decimal tax = new decimal(0);
            string year = this.dtSalary.Value.Year.ToString("0000");
            string month = this.dtSalary.Value.Month.ToString("00");
            LanmeLio.ClsTaxRatio ratio = new LanmeLio.ClsTaxRatio(Common.ConnString);
            try
            {
                this.HaveError = false;
                STSalary.ClsSalary salary = new STSalary.ClsSalary(Common.ConnString);
                for (int i = 1; i < this.realCount; i++)
                {
                    // The item cell holds "[code]name"; an empty or unknown item leaves taxItem
                    // null and the row is coloured red instead of calculated.
                    taxItemCode = this.TaxItemCode(this.clSalary.Rows[i][1].ToString());
                    ElveLor.TaxItems taxItem = this.taxItems.Find(taxItemCode);
                    if (taxItem == null)
                    {
                        this.clSalary.Rows[i].StyleNew.ForeColor = Color.Red;
                        this.HaveError = true;
                    }
                    else
                    {
                        this.clSalary.Rows[i].StyleNew.ForeColor = Color.Black;
                        // The base is income less the deductible donation in clEndow; every branch
                        // starts from it.
                        baseAmount = decimal.Parse(this.clSalary.Rows[i]["clIncome"].ToString()) - decimal.Parse(this.clSalary.Rows[i]["clEndow"].ToString());
                        // Item 100207 with a base of at most 1000 is taxed at a flat 3% with no
                        // derate, so a base of 800 gives 24.00 payable. The same item above 1000
                        // falls through to the general branch.
                        if ((taxItemCode == "100207") && (baseAmount <= 1000M))
                        {
                            tax = Common.Round(baseAmount * 0.03M, 2);
                            this.clSalary.Rows[i]["clDerate"] = 0;
                            this.clSalary.Rows[i]["clTaxIncome"] = baseAmount;
                            this.clSalary.Rows[i]["clRate"] = 3;
                            this.clSalary.Rows[i]["clDeduct"] = 0;
                            this.clSalary.Rows[i]["clTax"] = tax;
                            this.clSalary.Rows[i]["clFree"] = 0;
                            this.clSalary.Rows[i]["clPaied"] = 0;
                            this.clSalary.Rows[i]["clPayTax"] = tax;
                        }
                        else if (taxItemCode == "100205")
                        {
                            ElveLor.TaxpayerInfo taxpayer = (ElveLor.TaxpayerInfo) this.clSalary.Rows[i].UserData;
                            decimal monthTaxIncome = new decimal(0);
                            // The derate is the larger of the proportional amount and the fixed
                            // one. With Rate 0.2 and Derate 800, a base of 5000 gives 1000 but a
                            // base of 3000 gives 800.
                            if ((baseAmount * taxItem.Rate) > taxItem.Derate)
                            {
                                derate = Common.Round(baseAmount * taxItem.Rate, 2);
                            }
                            else
                            {
                                derate = taxItem.Derate;
                            }
                            taxIncome = baseAmount - derate;
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clFee"].ToString());
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clCost"].ToString());
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clLoss"].ToString());
                            // The monthly taxable amount is kept in monthTaxIncome for display,
                            // because taxIncome is annualized next.
                            monthTaxIncome = taxIncome;
                            // With March selected, a taxable 30000 becomes 30000 * 12 / 3 = 120000
                            // for the rate lookup.
                            taxIncome = (taxIncome * 12M) / int.Parse(month);
                            if (taxIncome < new decimal(0))
                            {
                                taxIncome = 0M;
                            }
                            ElveLor.TaxRate rate = ratio.LoadTaxRatios(taxItemCode, "01").taxRate(taxIncome);
                            tax = ((taxIncome * rate.Cess) / 100M) - rate.Deduct;
                            // With the 120000 above and, say, rate 20 and deduction 3750, the
                            // annual tax is 20250, so 20250 / 12 * 3 = 5062.50 for the three
                            // months.
                            tax = Common.Round((tax / 12M) * int.Parse(month), 2);
                            this.clSalary.Rows[i]["clDerate"] = derate;
                            this.clSalary.Rows[i]["clTaxIncome"] = monthTaxIncome;
                            this.clSalary.Rows[i]["clRate"] = rate.Cess;
                            this.clSalary.Rows[i]["clDeduct"] = rate.Deduct;
                            this.clSalary.Rows[i]["clTax"] = tax;
                            this.clSalary.Rows[i]["clPaied"] = salary.CalcPaied(Common.companyInfo.ID, taxpayer.Code, year, month);
                            this.clSalary.Rows[i]["clFree"] = Common.Round(tax * taxItem.Free, 2);
                            // Payable is tax minus relief minus tax already paid, floored at zero
                            // on the next line.
                            tax = (tax - decimal.Parse(this.clSalary.Rows[i]["clFree"].ToString())) - decimal.Parse(this.clSalary.Rows[i]["clPaied"].ToString());
                            this.clSalary.Rows[i]["clPayTax"] = (tax > new decimal(0)) ? Common.Round(tax, 2) : new decimal(0);
                        }
                        else
                        {
                            if ((baseAmount * taxItem.Rate) > taxItem.Derate)
                            {
                                derate = Common.Round(baseAmount * taxItem.Rate, 2);
                            }
                            else
                            {
                                derate = taxItem.Derate;
                            }
                            taxIncome = baseAmount - derate;
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clFee"].ToString());
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clCost"].ToString());
                            taxIncome -= decimal.Parse(this.clSalary.Rows[i]["clLoss"].ToString());
                            // For taxpayers flagged IsDo the taxable amount is grossed up from the
                            // net figure: the "02" row found for the net amount gives (amount -
                            // deduction) / (1 - rate/100), so 16000 at rate 20 with no deduction
                            // becomes 20000. The "01" table is then applied to the grossed-up
                            // value.
                            if (((ElveLor.TaxpayerInfo) this.clSalary.Rows[i].UserData).IsDo)
                            {
                                ElveLor.TaxRate rate2 = ratio.LoadTaxRatios(taxItemCode, "02").taxRate(taxIncome);
                                taxIncome = (taxIncome - rate2.Deduct) / (1M - (rate2.Cess / 100M));
                            }
                            if (taxIncome < new decimal(0))
                            {
                                taxIncome = 0M;
                            }
                            ElveLor.TaxRate taxRate = ratio.LoadTaxRatios(taxItemCode, "01").taxRate(taxIncome);
                            tax = Common.Round(((taxIncome * taxRate.Cess) / 100M) - taxRate.Deduct, 2);
                            this.clSalary.Rows[i]["clDerate"] = derate;
                            this.clSalary.Rows[i]["clTaxIncome"] = taxIncome;
                            this.clSalary.Rows[i]["clRate"] = taxRate.Cess;
                            this.clSalary.Rows[i]["clDeduct"] = taxRate.Deduct;
                            this.clSalary.Rows[i]["clTax"] = tax;
                            this.clSalary.Rows[i]["clPaied"] = 0;
                            this.clSalary.Rows[i]["clFree"] = Common.Round(tax * taxItem.Free, 2);
                            tax -= decimal.Parse(this.clSalary.Rows[i]["clFree"].ToString());
                            this.clSalary.Rows[i]["clPayTax"] = (tax > new decimal(0)) ? Common.Round(tax, 2) : new decimal(0);
                        }
                    }
                }
                // Set even when some rows were marked red, since HaveError blocks Save separately.
                this.DataChanged = 2;
                Common.MessageBox("个人收入所得税运算完毕，请保存运算结果！");
            }
            finally
            {
                ratio = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clears the single instance so Instance creates a new form after this one is closed.
        /// </summary>
        private void frmOtherTax_Closed(object sender, EventArgs e)
        {
            m_oInstance = null;
        }

        /// <summary>
        /// Cancels the close when unsaved grid changes exist and the user chooses not to discard
        /// them.
        /// </summary>
        private void frmOtherTax_Closing(object sender, CancelEventArgs e)
        {
            if ((this.DataChanged > 0) && (Common.MessageBox("数据已被修改，您是否要放弃修改的内容？", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// InitRows comes from the grid height at 20 pixels per row, minus one for the header; a
        /// height of 326 gives 16 - 1 = 15. Tax items must load before LoadData, which looks up
        /// item names.
        /// </summary>
        private void frmOtherTax_Load(object sender, EventArgs e)
        {
            this.InitRows = (this.clSalary.Height / 20) - 1;
            this.dtSalary.Value = Common.GetDefaultMonth();
            this.GetTaxItems();
            this.LoadData();
            this.OnAdd = false;
        }

        private void frmOtherTax_Resize(object sender, EventArgs e)
        {
            this.Line.Width = base.Width;
        }

        /// <summary>
        /// Fills the item column's drop-down with "[code]name" entries for every tax item except
        /// 100203. This is the format TaxItemCode expects when it reads the code back.
        /// </summary>
        private void GetTaxItems()
        {
            this.taxItems = new LanmeLio.ClsTaxItems(Common.ConnString).LoadTaxItems(true);
            string comboList = "";
            for (int i = 0; i < this.taxItems.Length; i++)
            {
                if (this.taxItems[i].ID != "100203")
                {
                    comboList = comboList + "|[" + this.taxItems[i].ID + "]" + this.taxItems[i].Name;
                }
            }
            this.clSalary.Cols["clItem"].ComboList = comboList;
        }

        /// <summary>
        /// Builds the grid, with 17 columns whose indices the rest of the form uses directly: 12
        /// tax, 13 paid, 14 hidden relief, 15 payable and 16 hidden declared flag. It also sets up
        /// the month picker and the toolbar buttons and wires their events.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(frmOtherTax));
            this.panel3 = new System.Windows.Forms.Panel();
            this.dtSalary = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.Line = new System.Windows.Forms.GroupBox();
            this.clSalary = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clSalary)).BeginInit();

            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);

            this.ClientSize = new System.Drawing.Size(680, 389);

		    this.DockPadding.All = -1;

		    this.Name = "frmOtherTax";

		    this.Text = "非工薪性质个人收入管理";

		    this.Closing += new CancelEventHandler(this.frmOtherTax_Closing);

		    this.Resize += new EventHandler(this.frmOtherTax_Resize);

		    this.Load += new EventHandler(this.frmOtherTax_Load);

		    this.Closed += new EventHandler(this.frmOtherTax_Closed);

            this.panel2.Name = "panel2";

            this.panel1.Controls.Add(this.clSalary);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Name = "panel1";

            this.btnDel.Enabled = true;
            this.btnDel.Image = (System.Drawing.Image)resources.GetObject("btnDel.Image");
            this.btnDel.Name = "btnDel";
            this.btnDel.Click += new EventHandler(this.btnDel_Click);

            this.btnEdit.Enabled = true;
            this.btnEdit.Image = (System.Drawing.Image)resources.GetObject("btnEdit.Image");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);

            this.btnAdd.Image = (System.Drawing.Image)resources.GetObject("btnAdd.Image");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);

            this.btnImport.Name = "btnImport";
            this.btnImport.Visible = false;

            this.btnExport.Image = (System.Drawing.Image)resources.GetObject("btnExport.Image");
            this.btnExport.Name = "btnExport";
            this.btnExport.Text = "运算";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);

            this.btnSet.Image = (System.Drawing.Image)resources.GetObject("btnSet.Image");
            this.btnSet.Name = "btnSet";
            this.btnSet.Text = "保存";
            this.btnSet.Click += new EventHandler(this.btnSet_Click);

            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Visible = false;

            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Visible = false;

            this.btnPrint.Name = "btnPrint";

            //
            // panel3
            //
            this.panel3.BackColor = System.Drawing.Color.FromArgb(193, 205, 215);
            this.panel3.Controls.Add(this.dtSalary);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.Line);
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(682, 40);
            this.panel3.TabIndex = 2;
            //
            // dtSalary
            //
            this.dtSalary.CustomFormat = "yyyy年MM月";
            this.dtSalary.Format = DateTimePickerFormat.Custom;
            this.dtSalary.Location = new System.Drawing.Point(88, 8);
            this.dtSalary.Name = "dtSalary";
            this.dtSalary.ShowUpDown = true;
            this.dtSalary.Size = new System.Drawing.Size(96, 21);
            this.dtSalary.TabIndex = 22;
            this.dtSalary.ValueChanged += new EventHandler(this.dtSalary_ValueChanged);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.ForeColor = SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(8, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 17);
            this.label3.TabIndex = 15;
            this.label3.Text = "税款所属月份";
            //
            // Line
            //
            this.Line.BackColor = System.Drawing.Color.FromArgb(9, 136, 240);
            this.Line.Location = new System.Drawing.Point(1, -6);
            this.Line.Name = "Line";
            this.Line.Size = new System.Drawing.Size(712, 7);
            this.Line.TabIndex = 1;
            this.Line.TabStop = false;
            //
            // clSalary
            //
            this.clSalary.AllowDragging = AllowDraggingEnum.None;
            this.clSalary.AllowSorting = AllowSortingEnum.None;
            this.clSalary.BackColor = System.Drawing.Color.FromArgb(230, 241, 245);
            this.clSalary.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.clSalary.ColumnInfo = "17,1,0,0,0,75,Columns:0{Width:57;Name:\"dname\";Caption:\"工号姓名\";}\t1{Width:136;Name:\"clItem\";Caption:\"收入项目\";ComboList:\"|股息红利|劳务报酬|个体经营所得|租赁经营所得|偶然所得\";}\t2{Width:80;Name:\"clDate\";Caption:\"收入日期\";DataType:System.DateTime;Format:\"yyyy-MM-dd\";TextAlign:LeftCenter;}\t3{Width:58;Name:\"clIncome\";Caption:\"收入额\";DataType:System.Decimal;Format:\"0.00\";}\t4{Width:78;Name:\"clDerate\";Caption:\"费用扣除标准\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t5{Width:60;Name:\"clFee\";Caption:\"费用\";DataType:System.Decimal;Format:\"0.00\";}\t6{Width:71;Name:\"clCost\";Caption:\"成本或原值\";DataType:System.Decimal;Format:\"0.00\";}\t7{Width:38;Name:\"clLoss\";Caption:\"损失\";DataType:System.Decimal;Format:\"0.00\";}\t8{Width:93;Name:\"clEndow\";Caption:\"捐赠可抵扣金额\";DataType:System.Decimal;Format:\"0.00\";}\t9{Width:55;Name:\"clTaxIncome\";Caption:\"计税金额\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t10{Width:47;Name:\"clRate\";Caption:\"税率(%)\";AllowEditing:False;DataType:System.Decimal;}\t11{Width:66;Name:\"clDeduct\";Caption:\"速算扣除数\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t12{Width:54;Name:\"clTax\";Caption:\"应纳税额\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t13{Width:55;Name:\"clPaied\";Caption:\"已纳税额\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t14{Width:54;Name:\"clFree\";Caption:\"减免税额\";Visible:False;AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";}\t15{Width:55;Name:\"clPayTax\";Caption:\"实纳税额\";AllowEditing:False;DataType:System.Decimal;Format:\"0.00\";ComboList:\"工资薪金|股息红利|劳务报酬\";}\t16{Name:\"clDeclared\";Visible:False;DataType:System.Int32;TextAlign:RightCenter;}\t";
            this.clSalary.Dock = DockStyle.Fill;
            this.clSalary.ForeColor = System.Drawing.SystemColors.ControlText;
            this.clSalary.Location = new System.Drawing.Point(0, 40);
            this.clSalary.Name = "clSalary";
            this.clSalary.Rows.Count = 1;
            this.clSalary.Rows.MinSize = 20;
            this.clSalary.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.clSalary.Size = new System.Drawing.Size(682, 326);
            this.clSalary.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;ForeColor:ControlText;Border:Flat,1,137, 194, 213,Both;}\tAlternate{BackColor:White;}\tFixed{BackColor:216, 223, 229;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Moccasin;ForeColor:Blue;TextAlign:GeneralCenter;TextEffect:Flat;ImageAlign:LeftCenter;ImageSpacing:2;Trimming:None;WordWrap:False;Border:Flat,1,137, 194, 213,Both;Display:Stack;Format:\"0.00\";}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.clSalary.TabIndex = 10;
            this.clSalary.AfterRowColChange += new RangeEventHandler(this.clSalary_AfterRowColChange);
            this.clSalary.AfterEdit += new RowColEventHandler(this.clSalary_AfterEdit);

            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clSalary)).EndInit();
        }

        /// <summary>
        /// Imports rows from a file chosen in frmImportData, matching each record to a taxpayer by
        /// the field and method the dialog returns. Records with no matching taxpayer are skipped
        /// and only matches are counted in the final message.
        /// </summary>
        private void ImportData()
        {
            // A grid with only its header row is rejected before the dialog opens.
            if (this.clSalary.Rows.Count == 1)
            {
                Common.ShowError("请先选择工资结构和部门！");
            }
            else
            {
                string[] arrField = new string[] { "收入项目", "收入日期", "收入额", "捐赠可抵扣金额" };
                frmImportData frm = new frmImportData(arrField, false);
                LanmeLio.ClsTaxpayer taxpayer = new LanmeLio.ClsTaxpayer(Common.ConnString);
                ElveLor.TaxpayerInfoCollection infos = new ElveLor.TaxpayerInfoCollection();
                try
                {
                    frm.ShowDialog();
                    if (frm.ConfirmImport)
                    {
                        int count = frm.dt.Rows.Count;
                        int first = this.realCount;
                        Common.PBStart(count);
                        this.OnAdd = true;
                        for (int i = 0; i < count; i++)
                        {
                            // CompWays selects which Search argument receives the match value: 0
                            // the second, 1 the third and 2 the fifth. Any other value reuses the
                            // previous record's result.
                            switch(frm.CompWays)
                            {
                                case 0:
                                    infos = taxpayer.Search(Common.companyInfo.ID, frm.dt.Rows[i][frm.CompField].ToString(), "", "", "");
                                    break;
                                case 1:
                                    infos = taxpayer.Search(Common.companyInfo.ID, "", frm.dt.Rows[i][frm.CompField].ToString(), "", "");
                                    break;
                                case 2:
                                    infos = taxpayer.Search(Common.companyInfo.ID, "", "", "", frm.dt.Rows[i][frm.CompField].ToString());
                                    break;
                            }
                            // A null result aborts the whole import through the catch below; rows
                            // already added in this run stay in the grid.
                            if (infos == null)
                            {
                                throw new Exception("");
                            }
                            if (infos.Length > 0)
                            {
                                Row row;
                                if (this.realCount == this.clSalary.Rows.Count)
                                {
                                    row = this.clSalary.Rows.Add();
                                }
                                else
                                {
                                    row = this.clSalary.Rows[this.realCount];
                                    row.AllowEditing = true;
                                    row.Height = 20;
                                }
                                this.realCount++;
                                this.DataChanged = 1;
                                row[0] = infos[0].Name;
                                row.UserData = infos[0];
                                for (int j = 3; j < this.clSalary.Cols.Count; j++)
                                {
                                    row[j] = 0;
                                }
                                // The file supplies the item code, and the display text is rebuilt
                                // as "[code]name". A code missing from taxItems throws and ends
                                // the import with the error message.
                                row[1] = "[" + frm.dt.Rows[i][frm.ImportField[0]].ToString() + "]" + this.taxItems.Find(frm.dt.Rows[i][frm.ImportField[0]].ToString()).Name;
                                row[2] = DateTime.Parse(frm.dt.Rows[i][frm.ImportField[1]].ToString());
                                // Blank amounts become 0; others are rounded to two decimals
                                // through a "0.00" format before being stored as double.
                                row[3] = (frm.dt.Rows[i][frm.ImportField[2]].ToString() == "") ? 0.0 : double.Parse(decimal.Parse(frm.dt.Rows[i][frm.ImportField[2]].ToString()).ToString("0.00"));
                                row[8] = (frm.dt.Rows[i][frm.ImportField[3]].ToString() == "") ? 0.0 : double.Parse(decimal.Parse(frm.dt.Rows[i][frm.ImportField[3]].ToString()).ToString("0.00"));
                            }
                            Common.PBStep(i);
                        }
                        Common.PBEnd();
                        int imported = this.realCount - first;
                        Common.MessageBox("数据导入完毕，共导入了" + imported.ToString() + "条数据！");
                    }
                    // Returning from inside try still runs the finally block, which clears OnAdd,
                    // disposes the dialog and ends the progress bar.
                    return;
                }
                catch
                {
                    Common.ShowError("导入数据出错！");
                }
                finally
                {
                    this.OnAdd = false;
                    frm.Dispose();
                    Common.PBEnd();
                }
            }
        }

        /// <summary>
        /// Replaces the grid contents with the saved rows of the month shown in dtSalary. It
        /// records that month in LoadedMonth, pads the grid with filler rows and leaves DataChanged
        /// at 0.
        /// </summary>
        private void LoadData()
        {
            string year = this.dtSalary.Value.Year.ToString("0000");
            string month = this.dtSalary.Value.Month.ToString("00");
            this.LoadedMonth = this.dtSalary.Value;
            // Setting the count to 1 drops every data and filler row and keeps only the header.
            this.clSalary.Rows.Count = 1;
            STSalary.ClsSalary salary = new STSalary.ClsSalary(Common.ConnString);
            ElveLor.TaxOtherCollection otherTaxs = salary.LoadOtherTax(Common.companyInfo.ID, year, month);
            try
            {
                Common.PBStart(otherTaxs.Length);
                for (int i = 0; i < otherTaxs.Length; i++)
                {
                    Row row = this.clSalary.Rows.Add();
                    row[0] = otherTaxs[i].Taxpayer.Name;
                    row.UserData = otherTaxs[i].Taxpayer;
                    row["clItem"] = "[" + otherTaxs[i].taxItem + "]" + this.taxItems.Find(otherTaxs[i].taxItem).Name;
                    row["clDate"] = otherTaxs[i].putDate;
                    row["clIncome"] = otherTaxs[i].inCome;
                    row["clDerate"] = otherTaxs[i].Derate;
                    row["clFee"] = otherTaxs[i].Fee;
                    row["clCost"] = otherTaxs[i].Cost;
                    row["clLoss"] = otherTaxs[i].Loss;
                    row["clEndow"] = otherTaxs[i].Endow;
                    row["clTaxIncome"] = otherTaxs[i].taxIncome;
                    row["clRate"] = otherTaxs[i].taxRate;
                    row["clDeduct"] = otherTaxs[i].Deduct;
                    row["clTax"] = otherTaxs[i].totalTax;
                    row["clFree"] = otherTaxs[i].freeTax;
                    row["clPayTax"] = otherTaxs[i].payTax;
                    row["clPaied"] = otherTaxs[i].paiedTax;
                    row["clDeclared"] = otherTaxs[i].Declared;
                    Common.PBStep(i + 1);
                }
                // realCount is taken before padding, so it covers only the header and loaded rows.
                this.realCount = this.clSalary.Rows.Count;
                if (this.clSalary.Rows.Count < this.InitRows)
                {
                    this.clSalary.Rows.Count = this.InitRows;
                    // The last filler row absorbs the leftover height. With a grid 326 pixels high
                    // and InitRows 15, it gets 326 - 300 = 26 pixels.
                    this.clSalary.Rows[this.InitRows - 1].Height = this.clSalary.Height - (this.InitRows * 20);
                    for (int j = this.realCount; j < this.InitRows; j++)
                    {
                        this.clSalary.Rows[j].AllowEditing = false;
                    }
                }
            }
            finally
            {
                Common.PBEnd();
                this.DataChanged = 0;
            }
        }

        /// <summary>
        /// Sets which of the fee, cost, loss and paid columns may be edited for the given row's tax
        /// item, and zeros the fields that do not apply. The column settings apply to the whole
        /// grid, so they follow whichever row the cursor last entered. Any exception is swallowed.
        /// </summary>
        private void CanEdit(string taxItem, int row)
        {
            try
            {
                this.clSalary.Rows[row].AllowEditing = true;
                if (taxItem == "100205")
                {
                    this.clSalary.Cols["clFee"].AllowEditing = true;
                    this.clSalary.Cols["clCost"].AllowEditing = true;
                    this.clSalary.Cols["clLoss"].AllowEditing = true;
                    this.clSalary.Cols["clPaied"].AllowEditing = true;
                }
                else if (taxItem == "100206")
                {
                    this.clSalary.Cols["clFee"].AllowEditing = true;
                    this.clSalary.Cols["clCost"].AllowEditing = false;
                    this.clSalary.Cols["clLoss"].AllowEditing = false;
                    this.clSalary.Cols["clPaied"].AllowEditing = false;
                    this.clSalary.Rows[row]["clCost"] = 0;
                    this.clSalary.Rows[row]["clLoss"] = 0;
                }
                else if (taxItem == "100211")
                {
                    this.clSalary.Cols["clFee"].AllowEditing = true;
                    this.clSalary.Cols["clCost"].AllowEditing = true;
                    this.clSalary.Cols["clLoss"].AllowEditing = false;
                    this.clSalary.Cols["clPaied"].AllowEditing = false;
                    this.clSalary.Rows[row]["clLoss"] = 0;
                }
                else
                {
                    this.clSalary.Cols["clFee"].AllowEditing = false;
                    this.clSalary.Cols["clCost"].AllowEditing = false;
                    this.clSalary.Cols["clLoss"].AllowEditing = false;
                    this.clSalary.Cols["clPaied"].AllowEditing = false;
                    this.clSalary.Rows[row]["clFee"] = 0;
                    this.clSalary.Rows[row]["clCost"] = 0;
                    this.clSalary.Rows[row]["clLoss"] = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces all of the month's stored rows with the grid's data rows inside one
        /// transaction, after checking that Calc has run cleanly since the last edit.
        /// </summary>
        private void Save()
        {
            int index;
            string taxYear = this.dtSalary.Value.Year.ToString("0000");
            string taxMonth = this.dtSalary.Value.Month.ToString("00");
            // HaveError is set only by Calc; DataChanged also by edits and by adding, importing or
            // deleting rows. Save always requires a clean Calc after the last edit or added row.
            if (this.HaveError)
            {
                Common.ShowError("您输入的收入项目信息存在错误，请更正！");
            }
            else if (this.DataChanged == 1)
            {
                Common.ShowError("数据已被修改，请先进行运算再保存！");
            }
            else
            {
                STSalary.ClsSalary salary = new STSalary.ClsSalary(Common.ConnString);
                ElveLor.TaxOther taxOther;
                try
                {
                    Common.PBStart(this.realCount - 1);
                    salary.BeginTrans();
                    // All of the month's rows are deleted first, so with no data rows the loop is
                    // skipped and the commit simply empties the month.
                    salary.DeleteOtherTax(Common.companyInfo.ID, taxYear, taxMonth);
                    for (index = 1; index < this.realCount; index++)
                    {
                        taxOther = new ElveLor.TaxOther();
                        taxOther.Taxpayer = (ElveLor.TaxpayerInfo) this.clSalary.Rows[index].UserData;
                        taxOther.taxItem = this.TaxItemCode(this.clSalary.Rows[index][1].ToString());
                        taxOther.putDate = DateTime.Parse(this.clSalary.Rows[index]["clDate"].ToString());
                        taxOther.inCome = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clIncome"].ToString()), 2);
                        taxOther.Derate = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clDerate"].ToString()), 2);
                        taxOther.Fee = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clFee"].ToString()), 2);
                        taxOther.Cost = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clCost"].ToString()), 2);
                        taxOther.Loss = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clLoss"].ToString()), 2);
                        taxOther.Endow = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clEndow"].ToString()), 2);
                        taxOther.taxIncome = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clTaxIncome"].ToString()), 2);
                        taxOther.taxRate = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clRate"].ToString()), 2);
                        taxOther.Deduct = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clDeduct"].ToString()), 2);
                        taxOther.totalTax = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clTax"].ToString()), 2);
                        taxOther.freeTax = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clFree"].ToString()), 2);
                        taxOther.payTax = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clPayTax"].ToString()), 2);
                        taxOther.paiedTax = Common.Round(decimal.Parse(this.clSalary.Rows[index]["clPaied"].ToString()), 2);
                        taxOther.Declared = int.Parse(this.clSalary.Rows[index]["clDeclared"].ToString());
                        // A failed insert rolls back and breaks out of the loop, which leaves
                        // index below realCount and so skips the commit below.
                        if (!salary.SavePersonalOther(Common.companyInfo.ID, taxYear, taxMonth, taxOther))
                        {
                            salary.RollBack();
                            Common.PBEnd();
                            Common.ShowError("个人非工薪性质收入数据发放失败，请重试！");
                            break;
                        }
                        Common.PBStep(index);
                    }
                    // Reached with index equal to realCount only when every row was saved.
                    if (index == this.realCount)
                    {
                        salary.Commit();
                        Common.PBEnd();
                        this.DataChanged = 0;
                        Common.MessageBox("个人非工薪性质收入数据发放成功！");
                    }
                }
                catch
                {
                    salary.RollBack();
                    Common.PBEnd();
                    Common.ShowError("个人非工薪性质收入数据发放失败，请重试！");
                }
                finally
                {
                    salary = null;
                }
            }
        }

        /// <summary>
        /// Extracts the six-character code from "[code]name" text. Strings of six characters or
        /// fewer, including an empty item, are returned unchanged, so "[100205]x" gives "100205"
        /// and "" gives "".
        /// </summary>
        private string TaxItemCode(string taxItem)
        {
            if (taxItem.Length <= 6)
            {
                return taxItem;
            }
            return taxItem.Substring(1, 6);
        }

        /// <summary>
        /// Editing the paid column (13) directly recomputes payable as tax - paid - relief, floored
        /// at zero, without requiring a new Calc. Any other edit marks the grid as needing Calc.
        /// </summary>
        private void clSalary_AfterEdit(object sender, RowColEventArgs e)
        {
            if (!this.OnAdd)
            {
                if (e.Col == 13)
                {
                    decimal payTax = (((decimal) this.clSalary.Rows[e.Row][12]) - ((decimal) this.clSalary.Rows[e.Row][13])) - ((decimal) this.clSalary.Rows[e.Row][14]);
                    if (payTax < new decimal(0))
                    {
                        payTax = 0M;
                    }
                    this.clSalary.Rows[e.Row][15] = payTax;
                }
                else
                {
                    this.DataChanged = 1;
                }
            }
        }
         /// <summary>
         /// Locks rows without a taxpayer, such as filler rows, and calls CanEdit when the cursor
         /// enters fee, cost, loss or derate columns (4 to 7) or the paid column (13). Entering the
         /// paid column triggers it even while OnAdd is set.
         /// </summary>
         private void clSalary_AfterRowColChange(object sender, RangeEventArgs e)
        {
            try
            {
                if (this.clSalary.Rows[e.NewRange.r1].UserData == null)
                {
                    this.clSalary.Rows[e.NewRange.r1].AllowEditing = false;
                }
                else
                {
                    if ((((e.NewRange.c1 > 3) && (e.NewRange.c1 < 8)) && !this.OnAdd) || (e.NewRange.c1 == 13))
                    {
                        string taxItemCode = this.TaxItemCode(this.clSalary.Rows[e.NewRange.r1][1].ToString());
                        this.CanEdit(taxItemCode, e.NewRange.r1);
                    }

                }
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// OnAdd is raised while handling the change, so that assigning dtSalary.Value back to
        /// LoadedMonth does not re-enter this handler.
        /// </summary>
        private void dtSalary_ValueChanged(object sender, EventArgs e)
        {
            if (!this.OnAdd)
            {
                this.OnAdd = true;
                // Declining keeps the unsaved rows and puts the month they belong to back.
                if ((this.DataChanged > 0) && Common.KeepChanges())
                {
                    this.dtSalary.Value = this.LoadedMonth;
                }
                else
                {
                    this.LoadData();
                }
                this.OnAdd = false;
            }
        }

        /// <summary>
        /// Returns the single form instance, creating it hidden on first use or after the previous
        /// one has closed.
        /// </summary>
        public static frmOtherTax Instance
        {
            get
            {
                if (m_oInstance == null)
                {
                    m_oInstance = new frmOtherTax();
                    m_oInstance.Hide();
                }
                return m_oInstance;
            }
            set
            {
                m_oInstance = value;
            }
        }
    }
}
