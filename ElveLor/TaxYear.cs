/*
 * Holds yearly tax results for one taxpayer and monthly totals for one tax item; only TaxYear
 * builds a nested object.
 */
namespace ElveLor
{
 using System;
	public class TaxYear
	{
		public  TaxpayerInfo taxpayerInfo;	
		public  string	   taxItems;
		//年应纳税所得额
		public  decimal	totalIncome;
		public  decimal	totalTaxIncome;
		public  decimal	freeIncome;
		//其他扣除项目
		public  decimal	Derate;
		public  decimal	otherDerate;
		public  decimal	taxIncome;
		public  decimal	taxRate;
		public  decimal	Deduct;
		
		public  decimal	totalTax;
		public  decimal	totalPayTax;
		public  decimal	Drawback;
		public  Int32	 Months;
		public TaxYear()
		{
			// Creating the taxpayer here means taxpayerInfo is non-null right after construction.
			this.taxpayerInfo = new TaxpayerInfo();
		}
	}
	public class TaxMonthGather
	{
		public	string	taxItem;
		public	Int32 taxPayers;
		//收入额
		public  decimal	totalIncome;
		public decimal totalFreeIncome;
		//计算后的税基额
		public  decimal	totaltaxIncome;
		//本期应纳
		public  decimal	totalTax;
		//已缴额
		public  decimal	totalPaied;
		//免税额度
		public decimal freeTax;
		//应补税额
		public	decimal	totalpayTax;
		/// <summary>
		/// Leaves every field at its default: null strings, and zero counts and sums.
		/// </summary>
		public TaxMonthGather()
		{
		}
	}
}
