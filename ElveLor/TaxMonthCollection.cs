/*
 * Keeps TaxMonth objects in a CollectionBase list, read by position through a casting indexer,
 * with Count() and Length giving one size.
 */
using System.Collections;
namespace ElveLor
{
	public class TaxMonthCollection:CollectionBase
	{
		public TaxMonth  this[int index] 
		{
			get{return (TaxMonth)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxMonth taxMonth)
		{
			List.Add(taxMonth);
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
