/*
 * Imports a tax declaration spreadsheet into a read-only grid and then replaces the company's
 * stored declaration log with it. The browse button fills the path box, and the import button runs
 * LoadData, which reads the sheet through ImportData and tags the last grid row of each year-month
 * period with that period's header values. After a confirmation, the save button runs SaveData,
 * which walks the grid in order and writes one log entry per tagged period inside a single
 * transaction. Saving relies on the grid holding only what LoadData produced, because each
 * period's rows end at the next tagged row.
 */
namespace PersonalTaxNet
{
    using C1.Win.C1FlexGrid;
    using LanmeLio;
    using STSalary;
    using ElveLor;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmLoadDeclare : Form
    {
        private Label label2;
        private Button button3;
        public C1FlexGrid clCollection;
        private Button button2;
        private Button button1;
        private Button button4;
        private Container components = null;
        private TextBox txtPath;

        public frmLoadDeclare()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtPath = new TextBox();
            this.label2 = new Label();
            this.button3 = new Button();
            this.clCollection = new C1FlexGrid();
            this.button2 = new Button();
            this.button1 = new Button();
            this.button4 = new Button();
            this.clCollection.BeginInit();
            base.SuspendLayout();
            this.txtPath.Location = new Point(0x40, 5);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new Size(0x150, 0x15);
            this.txtPath.TabIndex = 12;
            this.txtPath.Text = "";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x36, 0x11);
            this.label2.TabIndex = 11;
            this.label2.Text = "选择文件";
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.Location = new Point(400, 5);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x16, 0x16);
            this.button3.TabIndex = 13;
            this.button3.Text = "…";
            this.button3.Click += new EventHandler(this.button3_Click);

            this.clCollection.AllowDragging = AllowDraggingEnum.None;
            this.clCollection.AllowEditing = false;
            this.clCollection.AllowSorting = AllowSortingEnum.None;
            this.clCollection.BackColor = Color.FromArgb(230, 0xf1, 0xf5);
            this.clCollection.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.clCollection.ColumnInfo = "13,2,0,0,0,75,Columns:0{Width:0;Name:\"clItem\";Caption:\"项目编码\";Visible:False;AllowEditing:False;DataType:System.String;TextAlign:LeftCenter;}\t1{Width:96;Name:\"clItemName\";Caption:\"收入项目\";DataType:System.String;TextAlign:LeftCenter;}\t2{Width:53;Name:\"clMonth\";Caption:\"纳税月份\";AllowEditing:False;DataType:System.String;TextAlign:LeftCenter;}\t3{Width:52;Name:\"clPayers\";Caption:\"纳税人次\";DataType:System.Int32;TextAlign:RightCenter;}\t4{Width:65;Name:\"clIncome\";Caption:\"应纳税所得\";DataType:System.Decimal;Format:\"0.00\";}\t5{Width:65;Name:\"clDerate\";Caption:\"费用扣除额\";DataType:System.Decimal;Format:\"0.00\";}\t6{Width:57;Name:\"clTaxIncome\";Caption:\"计税金额\";DataType:System.Decimal;Format:\"0.00\";}\t7{Width:56;Name:\"clRate\";Caption:\"税率（%）\";DataType:System.Decimal;}\t8{Width:66;Name:\"clDeduct\";Caption:\"速算扣除数\";DataType:System.Decimal;Format:\"0.00\";}\t9{Width:56;Name:\"clTax\";Caption:\"应纳税额\";DataType:System.Decimal;Format:\"0.00\";}\t10{Width:53;Name:\"clPaied\";Caption:\"已纳税额\";DataType:System.Decimal;Format:\"0.00\";}\t11{Width:52;Name:\"clFree\";Caption:\"减免税额\";DataType:System.Decimal;Format:\"0.00\";}\t12{Width:53;Name:\"clPayTax\";Caption:\"实纳税额\";DataType:System.Decimal;Format:\"0.00\";}\t";
            this.clCollection.ForeColor = SystemColors.WindowText;
            this.clCollection.Location = new Point(8, 0x20);
            this.clCollection.Name = "clCollection";
            this.clCollection.Rows.Count = 1;
            this.clCollection.Rows.MinSize = 20;
            this.clCollection.Size = new Size(0x270, 280);
            this.clCollection.Styles = new CellStyleCollection("Normal{BackColor:230, 241, 245;Border:Flat,1,137, 194, 213,Both;}\tAlternate{BackColor:White;}\tFixed{BackColor:216, 223, 229;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;TextAlign:GeneralCenter;TextEffect:Flat;ImageAlign:LeftCenter;ImageSpacing:2;Trimming:None;WordWrap:False;Border:Flat,1,137, 194, 213,Both;Display:Stack;Format:\"0.00\";}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.clCollection.TabIndex = 0x15;
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Location = new Point(0x228, 0x13f);
            this.button2.Name = "button2";
            this.button2.Size = new Size(80, 0x1a);
            this.button2.TabIndex = 0x17;
            this.button2.Text = "取消(&C)";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Location = new Point(0x1c8, 0x13f);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 0x1a);
            this.button1.TabIndex = 0x16;
            this.button1.Text = "保存(&S)";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button4.FlatStyle = FlatStyle.System;
            this.button4.Location = new Point(0x1b0, 2);
            this.button4.Name = "button4";
            this.button4.Size = new Size(80, 0x1a);
            this.button4.TabIndex = 0x18;
            this.button4.Text = "导入(&I)";
            this.button4.Click += new EventHandler(this.button4_Click);
            base.AutoScaleBaseSize = new Size(6, 14);
            base.ClientSize = new Size(0x282, 0x15d);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.clCollection);
            base.Controls.Add(this.txtPath);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.button3);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmLoadDeclare";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "申报数据导入";
            this.clCollection.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Copies the chosen file into the path box only when the dialog was not cancelled and
        /// returned a non-empty name; the shared dialog's filter and title are set again on every
        /// click.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            Common.OpenDlg.Filter = "申报数据导入文件(*.XLS)|*.xls";
            Common.OpenDlg.Title = "申报数据导入";
            if (Common.OpenDlg.ShowDialog() != DialogResult.Cancel)
            {
                if (Common.OpenDlg.FileName != "")
                {
                    this.txtPath.Text = Common.OpenDlg.FileName;
                }
            }
        }

        /// <summary>
        /// Fills the grid with one row per spreadsheet line and groups the lines by year and month.
        /// Because ImportData sorts by dyear, dmonth and fcontaxitem, each period's lines arrive
        /// together, so a change of key closes the previous group. Any error, including a
        /// non-numeric fpaytax, is shown as a message and leaves the rows added so far in the grid.
        /// </summary>
        private void LoadData(string fileName)
        {
            DataTable tbl = null;
            string[] item = null;
            string sPkey = "";
            decimal total = 0;
            int i = 0;
            try
            {
                // Keeps only the header row, so a second import replaces the previous one rather
                // than appending to it.
                this.clCollection.Rows.Count = 1;
                tbl = this.ImportData(fileName, "Sheet1");
                if (tbl != null)
                {
                    TaxItemsCollection taxItems = new ClsTaxItems(Common.ConnString).LoadTaxItems(false);
                    for (i = 0; i < tbl.Rows.Count; i++)
                    {
                        Row row;
                        // For lines in periods A, A, B, the key changes on the third line before
                        // its grid row is added, so the header array goes onto grid row 2, the
                        // last row of A, and a new array starts for B.
                        if (sPkey != (tbl.Rows[i]["dyear"].ToString() + "-" + tbl.Rows[i]["dmonth"].ToString()))
                        {
                            if (sPkey != "")
                            {
                                item[3] = total.ToString();
                                this.clCollection.Rows[this.clCollection.Rows.Count - 1].UserData = item;
                            }
                            item = new string[4];
                            item[0] = tbl.Rows[i]["dyear"].ToString();
                            item[1] = tbl.Rows[i]["dmonth"].ToString();
                            item[2] = tbl.Rows[i]["declaredate"].ToString();
                            sPkey = tbl.Rows[i]["dyear"].ToString() + "-" + tbl.Rows[i]["dmonth"].ToString();
                        }
                        
                        row = this.clCollection.Rows.Add();
                        row["clItem"] = tbl.Rows[i]["fcontaxitem"].ToString();
                        row["clItemName"] = taxItems.Find(tbl.Rows[i]["fcontaxitem"].ToString()).Name;
                        row["clMonth"] = tbl.Rows[i]["dyear"].ToString() + "-" + tbl.Rows[i]["dmonth"].ToString();
                        row["clPayers"] = tbl.Rows[i]["dpayercount"].ToString();
                        row["clIncome"] = tbl.Rows[i]["dfincom"].ToString();
                        row["clDerate"] = tbl.Rows[i]["fderate"].ToString();
                        row["clTaxIncome"] = tbl.Rows[i]["daccounttax"].ToString();
                        row["clRate"] = tbl.Rows[i]["dtaxrate"].ToString();
                        row["clDeduct"] = tbl.Rows[i]["fdeduct"].ToString();
                        row["clTax"] = tbl.Rows[i]["dtax"].ToString();
                        row["clPaied"] = tbl.Rows[i]["fpaied"].ToString();
                        row["clFree"] = tbl.Rows[i]["dfreetax"].ToString();
                        row["clPayTax"] = tbl.Rows[i]["fpaytax"].ToString();
                        total += decimal.Parse(tbl.Rows[i]["fpaytax"].ToString());
                    }
                    // i equals the number of table rows here, so zero means the query matched
                    // nothing; otherwise the last open period still needs its header array
                    // attached to the final row.
                    if (i > 0)
                    {
                        item[3] = total.ToString();
                        this.clCollection.Rows[this.clCollection.Rows.Count - 1].UserData = item;
                    }
                    else
                    {
                        Common.ShowError("没有符合条件的数据！");
                    }
                }
                else
                {
                    Common.ShowError("导入数据失败！");
                }
            }
            catch (Exception exception)
            {
                Common.ShowError(exception.Message);
            }
            finally
            {
                tbl = null;
            }
        }

        /// <summary>
        /// Rebuilds the company's declaration log from the grid and returns true only after the
        /// commit. Detail rows are gathered until a row carrying header data from LoadData is
        /// reached; that row closes the period, and its gathered rows plus their summed clPayTax go
        /// out in one WebDeclareLog call. On any exception the transaction is rolled back, the
        /// message is shown and false is returned.
        /// </summary>
        private bool SaveData()
        {
            ClsSalary salary = new ClsSalary(Common.ConnString);
            try
            {
                string companyNum = Common.companyInfo.Num;
                ArrayList list = new ArrayList();
                string[][] details = new string[1][];
                decimal total = 0;
                // The company's existing log is deleted before anything is written, in the same
                // transaction, so a later exception rolls the deletion back.
                salary.BeginTrans();
                salary.DeleteDeclareLog(companyNum, 0);
                for (int i = 1; i < this.clCollection.Rows.Count; i++)
                {
                    string[] detail = new string[] {
                        this.clCollection.Rows[i]["clItem"].ToString(), this.clCollection.Rows[i]["clIncome"].ToString(), this.clCollection.Rows[i]["clDerate"].ToString(), this.clCollection.Rows[i]["clTaxIncome"].ToString(), this.clCollection.Rows[i]["clRate"].ToString(), this.clCollection.Rows[i]["clDeduct"].ToString(), this.clCollection.Rows[i]["clTax"].ToString(), this.clCollection.Rows[i]["clPaied"].ToString(), this.clCollection.Rows[i]["clFree"].ToString(), this.clCollection.Rows[i]["clPayTax"].ToString()
                     };

                    // Index 9 is clPayTax, the last field in detail.
                    total += decimal.Parse(detail[9]);
                    list.Add(detail);

                    if (this.clCollection.Rows[i].UserData != null)
                    {
                        string[] tag = (string[])this.clCollection.Rows[i].UserData;
                        // Copies the gathered rows into a jagged array sized to this period alone.
                        details = new string[list.Count][];
                        for (int j = 0; j < list.Count; j++)
                        {
                            details[j] = (string[])list[j];
                        }

                        // tag[2] goes through DateTime.Parse with the current culture; a value it
                        // cannot read throws, the log is restored and the method returns false.
                        salary.WebDeclareLog(Common.companyInfo.ID, companyNum, tag[0], tag[1], 1, total, DateTime.Parse(tag[2]), details, 0, 0);

                        // Resets the running sum and batch so the next period starts empty; rows
                        // after the last tagged row would not be written, but LoadData tags the
                        // final row whenever it adds any.
                        total = 0;
                        list.Clear();
                    }
                }
                // Reached only after every period was written, so the deletion and all inserts
                // take effect together.
                salary.Commit();
                return true;
            }
            catch (Exception exception)
            {
                salary.RollBack();
                Common.ShowError(exception.Message);
                return false;
            }

        }

        /// <summary>
        /// Reads the named worksheet of an Excel 97-2003 workbook through the Jet OLE DB provider
        /// and returns the lines whose taxpayerid matches the current company number, sorted by
        /// period and item. Errors are passed on to the caller.
        /// </summary>
        public DataTable ImportData(string fileName,string tblName)
        {
            OleDbConnection conn = new OleDbConnection();
            conn.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=Excel 8.0;";
            DataTable tbl = new DataTable();
            try
            {
                // Jet addresses a worksheet as its name followed by $ in brackets; OLE DB
                // parameters bind by position, so the ? takes the single value added below
                // whatever name it is given.
                string strSql = "select * from [" + tblName + "$] where taxpayerid=? order by dyear,dmonth,fcontaxitem";
                conn.Open();
                OleDbDataAdapter adapter = new OleDbDataAdapter(strSql, conn);
                adapter.SelectCommand.Parameters.AddWithValue("taxpayerid", Common.companyInfo.Num ?? "");
                adapter.Fill(tbl);
                return tbl;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                conn.Close();
                // Clearing the local after the return value has been taken does not affect the
                // table the caller receives.
                tbl = null;
                conn = null;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            this.LoadData(this.txtPath.Text);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Cancel in the confirmation stops before anything is touched; the form closes only
            // when SaveData reports success, so after a failure the grid stays loaded for another
            // attempt.
            if (Common.MessageBox("执行保存操作将会清空原有的申报记录！！！\n您确定要导入纳税申报数据吗？", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.Cancel)
            {
                if (this.SaveData())
                {
                    Common.MessageBox("数据保存成功！");
                    base.Close();
                }
                else
                {
                    Common.ShowError("数据保存失败！");
                }
            }
        }
    }
}
