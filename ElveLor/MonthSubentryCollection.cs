/*
 * Keeps MonthSubentry objects in a CollectionBase list; items are read back by position through a
 * casting indexer, and Count() and Length agree.
 */
using System.Collections;

namespace ElveLor
{
	public class MonthSubentryCollection:CollectionBase
	{
		public MonthSubentry  this[int index] 
		{
			get{return (MonthSubentry)List[index];}
			set {List[index]=value;}
		}

		public void Add(MonthSubentry monthSubentry)
		{
			List.Add(monthSubentry);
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
