/*
 * Shared list window of the company's taxpayers, with import from a spreadsheet. Load and Refresh
 * refill clInfo through LoadTaxPayers, one grid row per TaxpayerInfo. Import lets frmImportData
 * pick a file and map its columns to Items. It then turns each non-blank row into a TaxpayerInfo
 * and passes the batch to frmImportTaxpayer. The grid is reloaded only when that form reports a
 * save. Instance and the Closed handler share m_oInstance, so at most one window exists through
 * Instance.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using LanmeLio;
using ElveLor;

namespace PersonalTaxNet
{
	/// <summary>
	/// 纳税人信息：本单位纳税人列表，及从 Excel 文件导入纳税人资料
	/// </summary>
	public class frmTaxPayerInfo : ModelForm
	{
		public C1.Win.C1FlexGrid.C1FlexGrid clInfo;

		/// <summary>
		/// Cleared in frmTaxPayerInfo_Closed, so the next read of Instance builds a fresh form
		/// instead of returning a disposed one.
		/// </summary>
		private static frmTaxPayerInfo m_oInstance;

		/// <summary>
		/// 导入项目；frmImportData 返回的 ImportItem 是它们从 1 开始的位置
		/// </summary>
		private string[] Items = new string[] { "工号", "姓名", "身份证号", "部门代码", "银行卡号", "住址", "联系电话", "备注" };

		public frmTaxPayerInfo()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.clInfo = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).BeginInit();
			this.panel1.Controls.Add(this.clInfo);
			this.btnAdd.Visible = false;
			this.btnEdit.Visible = false;
			this.btnDel.Visible = false;
			this.btnExport.Visible = false;
			this.btnSet.Visible = false;
			this.btnSearch.Visible = false;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			this.btnPrint.Visible = true;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// clInfo: the same 16 columns as frmImportTaxpayer's columns 1-16
			// 
			this.clInfo.AllowEditing = false;
			this.clInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(241)), ((System.Byte)(245)));
			this.clInfo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			this.clInfo.ColumnInfo = "16,0,0,0,0,75,Columns:0{Width:50;Caption:\"工号\";DataType:System.String;}\t1{Width:49;Caption:\"姓名\";DataType:System.String;}\t" +
				"2{Width:150;Caption:\"身份证号\";DataType:System.String;}\t3{Width:54;Caption:\"国籍\";DataType:System.String;}\t4{Caption:\"所属部门\";DataType:System.String;}\t" +
				"5{Width:52;Caption:\"年薪制\";DataType:System.String;}\t6{Width:54;Caption:\"单位承担\";DataType:System.String;}\t7{Caption:\"承担方式\";}\t8{Caption:\"承担额度\";}\t" +
				"9{Width:56;Caption:\"减免额\";DataType:System.Decimal;}\t10{Width:49;Caption:\"学历\";}\t11{Caption:\"职务\";}\t12{Width:112;Caption:\"银行卡号\";DataType:System.String;}\t" +
				"13{Width:146;Caption:\"住址\";DataType:System.String;}\t14{Width:94;Caption:\"联系电话\";DataType:System.String;}\t15{Width:117;Caption:\"备注\";DataType:System.String;}\t";
			this.clInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clInfo.Name = "clInfo";
			this.clInfo.Rows.Count = 1;
			this.clInfo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.clInfo.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:230, 241, 245;}\tAlternate{BackColor:White;}\tFixed{BackColor:216, 223, 229;ForeColor:ControlText;}\t");
			this.clInfo.TabIndex = 4;
			// 
			// frmTaxPayerInfo
			// 
			this.ClientSize = new System.Drawing.Size(672, 389);
			this.Name = "frmTaxPayerInfo";
			this.Text = "纳税人信息";
			this.Load += new System.EventHandler(this.frmTaxPayerInfo_Load);
			this.Closed += new System.EventHandler(this.frmTaxPayerInfo_Closed);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.clInfo)).EndInit();
		}

		/// <summary>
		/// One shared instance, created hidden on first use; closing the form clears it.
		/// </summary>
		public static frmTaxPayerInfo Instance
		{
			get
			{
				if(m_oInstance == null)
				{
					m_oInstance = new frmTaxPayerInfo();
					// The new form is not shown here; showing it is up to the caller.
					m_oInstance.Hide();
				}
				return m_oInstance;
			}
			set
			{
				m_oInstance = value;
			}
		}

		private void frmTaxPayerInfo_Load(object sender, System.EventArgs e)
		{
			LoadTaxPayers();
		}

		private void frmTaxPayerInfo_Closed(object sender, System.EventArgs e)
		{
			m_oInstance = null;
		}

		/// <summary>
		/// 未删除的纳税人，按工号排列；锁定的显示为红色。没有填充行，frmReport 逐行复制它们。
		/// </summary>
		private void LoadTaxPayers()
		{
			TaxpayerInfoCollection infos = new ClsTaxpayer(Common.ConnString).LoadTaxPayer(Common.companyInfo.ID, false);
			// Keeping only the fixed header row drops the previous rows before the refill. A null
			// result therefore leaves an empty grid rather than stale data.
			this.clInfo.Rows.Count = 1;
			if(infos == null)
				return;
			for(int i=0;i<infos.Length;i++)
			{
				TaxpayerInfo p = infos[i];
				C1.Win.C1FlexGrid.Row nRow = this.clInfo.Rows.Add();
				nRow[0] = p.Code;
				nRow[1] = p.Name;
				nRow[2] = p.IDCard;
				// Nationality, Ways, Grade and Duty are stored as numbers and shown through the
				// Common lookup arrays indexed by those numbers.
				nRow[3] = Common.p_Nationality[p.Nationality];
				nRow[4] = p.DepartmentName;
				nRow[5] = (p.IsYear?"是":"否");
				nRow[6] = (p.IsDo?"是":"否");
				nRow[7] = Common.p_Ways[p.Ways];
				// Shown as in frmImportTaxpayer: 0 "100%", 1 the amount, 2 a percentage, 3 blank.
				nRow[8] = p.Ways == 0 ? "100%" : p.Ways == 1 ? p.Rate.ToString() : p.Ways == 2 ? p.Rate.ToString() + "%" : "";
				nRow[9] = p.Derate;
				nRow[10] = Common.p_Grade[p.Grade];
				nRow[11] = Common.p_Duty[p.Duty];
				nRow[12] = p.Account;
				nRow[13] = p.Address;
				nRow[14] = p.Tel;
				nRow[15] = p.Annotation;
				if(p.Status == 1)
				{
					nRow.StyleNew.ForeColor = Color.Red;
				}
				// UserData keeps the loaded object with its row, so a row can be traced back to
				// its taxpayer.
				nRow.UserData = p;
			}
		}

		/// <summary>
		/// 导入：frmImportData 选文件并对应列，每行成为一个纳税人（居民身份证；部门列为部门代码），
		/// 交 frmImportTaxpayer 校对保存。
		/// </summary>
		private void Import()
		{
			frmImportData frm = new frmImportData(Items, true);
			frm.ShowDialog();
			// ConfirmImport is false when the import dialog was cancelled, and nothing is read
			// from frm.dt.
			if(!frm.ConfirmImport)
				return;

			ClsDepartment oDepartment = new ClsDepartment(Common.ConnString);
			TaxpayerInfoCollection infos = new TaxpayerInfoCollection();
			foreach(DataRow dr in frm.dt.Rows)
			{
				// Blank lines (an exported list of rejected rows has them) are not people.
				if(string.Join("", dr.ItemArray).Trim() == "")
					continue;
				TaxpayerInfo info = new TaxpayerInfo();
				info.CompanyID = Common.companyInfo.ID;
				info.IDType = 1;
				// Ways 3 is the case LoadTaxPayers shows with a blank amount column.
				info.Ways = 3;
				for(int i=0;i<frm.ImportItem.Length;i++)
				{
					// ImportField[i] names the source column in frm.dt that was mapped to item
					// number ImportItem[i]. Items left unmapped keep their defaults.
					string v = dr[frm.ImportField[i]].ToString().Trim();
					switch(frm.ImportItem[i])
					{
						case 1: info.Code = v; break;
						case 2: info.Name = v; break;
						case 3: info.IDCard = v; break;
						case 4: info.Department = v; break;
						case 5: info.Account = v; break;
						case 6: info.Address = v; break;
						case 7: info.Tel = v; break;
						case 8: info.Annotation = v; break;
					}
				}
				// An unknown code shows as itself; saving that row then fails with "部门代码不合法".
				info.DepartmentName = oDepartment.GetDepartment(info.CompanyID, info.Department).Name ?? info.Department;
				// Birth date and sex are set only when CheckPersonID accepts the number. Otherwise
				// they keep their defaults.
				if(Common.CheckPersonID(info.IDCard))
				{
					// Birth date and sex come from the ID number (a 15-digit one gets "19" before its year).
					string id = info.IDCard.Length == 18 ? info.IDCard : info.IDCard.Insert(6, "19");
					// Example: 15-digit "123456800503121" becomes "12345619800503121".
					// Substring(6,8) gives "19800503", so the birthday is 1980-05-03. id[16] is
					// '1', which is odd, so the sex is 男.
					info.Birthday = DateTime.ParseExact(id.Substring(6, 8), "yyyyMMdd", null);
					info.Sexy = (id[16] - '0') % 2 == 1 ? "男" : "女";
				}
				infos.Add(info);
			}

			// The whole batch, including rows with problems, goes to frmImportTaxpayer to be
			// checked and saved.
			frmImportTaxpayer frmImport = new frmImportTaxpayer(infos);
			frmImport.ShowDialog();
			if(frmImport.InfoSaved)
			{
				LoadTaxPayers();
			}
		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			this.Import();
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			frmReportSelect.Open(this.MdiParent, 7);
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.LoadTaxPayers();
		}
	}
}
