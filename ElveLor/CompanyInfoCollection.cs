/*
 * Holds CompanyInfo objects in a CollectionBase list; the indexer casts each stored item back on
 * get, and Count() and Length return the same count.
 */
using System.Collections;
namespace ElveLor
{
	public class CompanyInfoCollection:CollectionBase
	{
		public CompanyInfo  this[int index] 
		{
			get{return (CompanyInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(CompanyInfo companyInfo)
		{
			List.Add(companyInfo);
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
