/*
 * Defines plain records for tax items, payment ways and rate-table rows, each with only public
 * fields and an empty constructor.
 */
namespace ElveLor
{
using System;
/// <summary>
/// 定义税目
/// </summary>
	public class TaxItems
	{
		public string ID;
		public string Name;
		public string Annotation;
		public bool Locked;
		public bool CanStat;
		public decimal Derate;
		public decimal Rate;
		public decimal Free;
		public TaxItems()
		{
		}
	}
	//定义纳税方式
	public class TaxPutways
	{
		public string ID;
		public string Name;
		public decimal Derate;
		public string Annotation;
		public bool Locked;
		public TaxPutways()
		{
		}
	}
	//定义税率计算表
	public class TaxRate
	{
		/// <summary>
		/// Every numeric field starts at zero, so an unfilled row has MinIncome and MaxIncome both
		/// 0.
		/// </summary>
		public Int32 Order = 0;
		public decimal	MinIncome =0;
		public decimal	MaxIncome =0;
		public decimal	Cess	  =0;
		public decimal	Deduct	  =0;
		public TaxRate()
		{
		}
	}
}
