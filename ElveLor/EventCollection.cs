/*
 * Stores Event objects in a CollectionBase list; the indexer casts on get, and Count() and Length
 * report the same element count.
 */
using System.Collections;
namespace ElveLor
{
	public class EventCollection:CollectionBase
	{
		public Event  this[int index] 
		{
			get{return (Event)List[index];}
			set {List[index]=value;}
		}

		public void Add(Event oEvent)
		{
			List.Add(oEvent);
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
