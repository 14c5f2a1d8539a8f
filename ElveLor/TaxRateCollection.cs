/*
 * Holds TaxRate brackets in list order and selects the bracket that applies to a given income.
 */
using System;
using System.Collections;
namespace ElveLor
{
	public class TaxRateCollection:CollectionBase
	{
		public TaxRate this[int index] 
		{
			get{return (TaxRate)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxRate taxRate)
		{
			List.Add(taxRate);
		}
		public void Insert(int Index,TaxRate taxRate)
		{
			List.Insert ( Index, taxRate );
		}
		/// <summary>
		/// Numberof Collection
		/// </summary>
		public int Count()
		{
			return List.Count;
		}
		public int Length
		{
			get { return List.Count;}
		}

		/// <summary>
		/// Nonpositive income returns a new all-zero TaxRate. Otherwise the first bracket with
		/// MinIncome &lt; income &lt;= MaxIncome wins, and the last entry is returned unchecked
		/// when no earlier one matches, for example for income above every range.
		/// </summary>
		public TaxRate taxRate(decimal inCome)
		{
			int i;
			TaxRate oTaxRate;
			if(inCome<=0) 
			{
				inCome=0;
				oTaxRate=new TaxRate();
				oTaxRate.Cess=0;
				oTaxRate.Deduct=0;
				oTaxRate.MaxIncome=0;
				oTaxRate.MinIncome=0;
			}
			else
			{
				for(i=0;i<List.Count-1;i++)
				{
					if(((TaxRate)List[i]).MinIncome<inCome && ((TaxRate)List[i]).MaxIncome>=inCome)
					{
						break;
					}
				}
				oTaxRate=(TaxRate)List[i];
			}
			return oTaxRate;
		}
	}
}
