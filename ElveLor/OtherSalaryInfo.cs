namespace ElveLor
{
/// <summary>
/// OtherSalaryInfo 的摘要说明。
/// </summary>
	//第一次计算其他所得税
	public class OtherSalaryInfo
	{
		//公司编码
		public string Company;
		//纳税人编码
		public string Taxpayer;
		//计入年度
		public string taxYear;
		//计入月份
		public string taxMonth;
		//收入额
		public decimal Income;
		public decimal Endow;
		public decimal Month;
		public decimal Derate;
		//计税
		public decimal taxIncome;
		public decimal taxRate;
		public decimal Deduct;
		//本期应纳
		public decimal totalTax;
		//免税额度
		public decimal freeTax;
		//应补税额
		public decimal payTax;
		//计税方式
		public int taxType=0;  //0:其他所得税,1:高级管理人员股权激励，2：其他股权激励
		/// <summary>
		/// taxType selects the calculation: 0 other income, 1 senior-manager equity incentive, 2
		/// other equity incentive. The period is kept as strings in taxYear and taxMonth.
		/// </summary>
		public OtherSalaryInfo()
		{
		}
	}
}
