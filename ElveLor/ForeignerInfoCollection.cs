/*
 * Typed CollectionBase list of ForeignerInfo objects with an index accessor, Add, and two equal
 * size readers, Count() and Length, over one list.
 */
using System.Collections;
namespace ElveLor
{
	public class ForeignerInfoCollection:CollectionBase
	{
		public ForeignerInfo  this[int index] 
		{
			get{return (ForeignerInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(ForeignerInfo foreignerInfo)
		{
			List.Add(foreignerInfo);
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
