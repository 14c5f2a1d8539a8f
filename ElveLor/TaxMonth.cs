namespace ElveLor
{
 using System;
 /// <summary>
 /// PersonalTaxInfo 的摘要说明。
 /// </summary>
	//这个摘要是用于月度个税计算统计
	public class PersonalTaxInfo
	{
		//公司编码
		public string Company;
		//纳税人编码
		public string Taxpayer;
		//月份
		public string taxYear;
		public string taxMonth;
		//收入额
		public decimal totalIncome;
		//月扣除额
		public decimal Derate;
		//计税=收入-扣除额
		public decimal totalTaxIncome;
		//税率
		public decimal taxRate;
		//速算扣除数
		public decimal Deduct;
		//本期应纳
		public decimal totalTax;
		//已缴额
		public decimal Paied;
		//免税额度
		public decimal freeTax;
		//应补税额
		public decimal payTax;
		//专项扣校正数
		public decimal realDerate;
		public PersonalTaxInfo()
		{
		}
	}
	/// <summary>
	/// TaxMonth is one taxpayer's monthly result; totalTax is totalTaxIncome times taxRate minus
	/// Deduct, and totalPayTax is what is left after Paied and freeTax.
	/// </summary>
	public class TaxMonth
	{
		//纳税人
		public TaxpayerInfo taxpayerInfo;
		//本期申报包含的信息
		public string taxItems;
		//收入额
		public decimal totalIncome;
		//计税=收入-扣除额
		public decimal totalTaxIncome;
		//减除费用
		public decimal Derate;
		//税率
		public decimal taxRate;
		//速算扣除数
		public decimal Deduct;
		//本期应纳
		public decimal totalTax;
		//已缴额
		public decimal Paied;
		//免税额度
		public decimal freeTax;
		//应补税额
		public decimal totalPayTax;
		public TaxMonth()
		{
			// taxpayerInfo is created here so callers can fill its fields without a null check.
			this.taxpayerInfo = new TaxpayerInfo();
		}
	}
	/// <summary>
	/// TaxOther records one other-income entry; Declared is 0 until the entry is declared and 1
	/// afterwards.
	/// </summary>
	public class TaxOther
	{
		//纳税人
		public TaxpayerInfo Taxpayer;
		//税目
		public string	taxItem;
		//录入时间
		public System.DateTime putDate;
		//收入额
		public decimal inCome;
		//费用扣除
		public decimal Derate;
		//费用
		public decimal Fee;
		//成本
		public decimal Cost;
		//损失
		public decimal Loss;
		//记税捐赠额
		public decimal Endow;
		//计税收入额
		public decimal taxIncome;
		//税率
		public decimal taxRate;
		//速算扣除数
		public decimal Deduct;
		//本期应纳
		public decimal totalTax;
		//免税额度
		public decimal freeTax;
		//应缴税额
		public decimal payTax;
		//已缴纳税额
		public decimal paiedTax;
		//是否已申报 1 已申报 0 未申报
		public Int32	Declared = 0;
		
		/// <summary>
		/// Taxpayer is not created here, unlike TaxMonth, so it is null until assigned.
		/// </summary>
		public TaxOther()
		{
		}
	}
}
