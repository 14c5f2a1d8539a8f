/*
 * Defines salary holders: one item-and-amount pair, plus per-taxpayer rows whose item collections
 * start empty.
 */
namespace ElveLor
{
	//单项工资收入
	public class SalItemData
	{
		public string		SalItem;
		public decimal		Quantity;
		//无参构造函数
		public SalItemData()
		{
		}
	}
	//月度工资收入录入子表
	public class MonthSubentry
	{
		public string		Taxpayer;
		public SalItemDataCollection salItems;
		public MonthSubentry()
		{
			salItems = new SalItemDataCollection();
		}
	}
	//年度月度工资收入录入子表
	public class YearSubentry
	{
		public TaxpayerInfo   taxpayerInfo;
		public decimal	totalIncome;
		public decimal	totalTax;
		public decimal	realIncome;
		public SalItemDataCollection salItems;
		public YearSubentry()
		{
			// Preallocates a blank TaxpayerInfo, so callers can set its fields without a null
			// check; its IsYear starts true.
			this.taxpayerInfo	= new TaxpayerInfo();
			salItems = new SalItemDataCollection();
		}
	}
}
