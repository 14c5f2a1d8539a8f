using System.Collections;

namespace ElveLor
{
	/// <summary>
	/// Typed list of StructItem; Count() and Length report the same number.
	/// </summary>
	public class StructItemCollection:CollectionBase
	{
		public StructItem  this[int index] 
		{
			get{return (StructItem)List[index];}
			set {List[index]=value;}
		}

		public void Add(StructItem structItem)
		{
			List.Add(structItem);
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
		/// ItemCode must already carry the "Sal" prefix; the match is case-sensitive and the first
		/// hit wins. A code that matches no item gives 0.
		/// </summary>
		public int Order(string ItemCode)
		{
			int i;
			for(i=0;i<List.Count;i++)
			{
				if(("Sal"+((StructItem)List[i]).Code)==ItemCode)
				{
					break;
				}
			}
			return i<List.Count ? ((StructItem)List[i]).Order : 0;
		}


	}
}
