/*
 * Holds YearSubentry objects in a CollectionBase list with positional get and set, Add at the end,
 * and two equal size readers, Count() and Length.
 */
using System.Collections;

namespace ElveLor
{
	public class YearSubentryCollection:CollectionBase
	{
		public YearSubentry  this[int index] 
		{
			get{return (YearSubentry)List[index];}
			set {List[index]=value;}
		}

		public void Add(YearSubentry yearSubentry)
		{
			List.Add(yearSubentry);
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
