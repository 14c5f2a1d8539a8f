/*
 * Typed CollectionBase list of PutDetail objects; it has an indexer and Add, and reports its size
 * only through Length.
 */
using System.Collections;

namespace ElveLor
{
	public class PutDetailCollection:CollectionBase
	{
		public PutDetail  this[int index] 
		{
			get{return (PutDetail)List[index];}
			set {List[index]=value;}
		}

		public void Add(PutDetail putDetail)
		{
			List.Add(putDetail);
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
