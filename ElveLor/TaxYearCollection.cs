/*
 * Stores TaxYear objects in a CollectionBase list with a casting indexer, Add at the end, and
 * Count() and Length giving the same size.
 */
using System.Collections;

namespace ElveLor
{
	public class TaxYearCollection:CollectionBase
	{
		public TaxYear  this[int index] 
		{
			get{return (TaxYear)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxYear taxYear)
		{
			List.Add(taxYear);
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
