/*
 * Typed CollectionBase list of TaxPutways objects; items are reached by index, appended with Add,
 * and counted by either Count() or Length.
 */
using System.Collections;

namespace ElveLor
{
	public class TaxPutwaysCollection:CollectionBase
	{
		public TaxPutways  this[int index] 
		{
			get{return (TaxPutways)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxPutways taxPutways)
		{
			List.Add(taxPutways);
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
