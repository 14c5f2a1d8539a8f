/*
 * Typed CollectionBase list of TaxMonthGather objects with positional get and set, Add at the end,
 * and matching Count() and Length readers.
 */
using System.Collections;

namespace ElveLor
{
	public class TaxMonthGatherCollection:CollectionBase
	{
		public TaxMonthGather  this[int index] 
		{
			get{return (TaxMonthGather)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxMonthGather taxMonthGather)
		{
			List.Add(taxMonthGather);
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
	}
}
