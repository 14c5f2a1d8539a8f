/*
 * Holds SalStruct objects in a CollectionBase list with a casting indexer, Add at the end, and two
 * equal size readers, Count() and Length.
 */
using System.Collections;

namespace ElveLor
{
	public class SalStructCollection:CollectionBase
	{
		public SalStruct  this[int index] 
		{
			get{return (SalStruct)List[index];}
			set {List[index]=value;}
		}

		public void Add(SalStruct salStruct)
		{
			List.Add(salStruct);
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
