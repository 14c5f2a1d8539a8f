/*
 * Typed CollectionBase list of TaxItems objects that also supports finding one entry by its ID.
 */
using System.Collections;
namespace ElveLor
{
	public class TaxItemsCollection:CollectionBase
	{
		public TaxItems  this[int index] 
		{
			get{return (TaxItems)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxItems taxItems)
		{
			List.Add(taxItems);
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
		/// Walks the list in order and returns the first entry whose ID equals dID exactly; an
		/// unmatched ID or an empty list gives null.
		/// </summary>
		public TaxItems Find(string dID)
		{
			TaxItems rtn=null;
			for(int i=0;i<List.Count;i++)
			{
				if(((TaxItems)List[i]).ID==dID)
				{
					rtn=(TaxItems)List[i];
					break;
				}
			}
			return rtn;
		}
	}
}
