/*
 * Holds TaxOther objects in a CollectionBase list; it offers an indexer and Add, and reports its
 * size only through Length.
 */
using System.Collections;

namespace ElveLor
{
	public class TaxOtherCollection:CollectionBase
	{
		public TaxOther  this[int index] 
		{
			get{return (TaxOther)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxOther taxOther)
		{
			List.Add(taxOther);
		}
		/// <summary>
		/// Numberof Collection
		/// </summary>
		public int Length
		{
			get { return List.Count;}
		}
	}
}
