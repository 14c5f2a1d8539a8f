/*
 * Typed CollectionBase list of SalItemData records that can also look up a salary item's quantity
 * by its code.
 */
using System;
using System.Collections;
namespace ElveLor
{
	public class SalItemDataCollection:CollectionBase
	{
		public SalItemData  this[int index] 
		{
			get{return (SalItemData)List[index];}
			set {List[index]=value;}
		}

		public void Add(SalItemData salItemData)
		{
			List.Add(salItemData);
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
		/// Prefixes item with "SAL" and compares upper-cased on both sides, so "base" matches a
		/// SalItem of "SalBase"; the first match's Quantity is returned, otherwise 0.
		/// </summary>
		public decimal Find(string item)
		{
			decimal rtn=0;
			for(int i=0;i<List.Count;i++)
			{
				if(("SAL"+item.ToUpper())==((SalItemData)List[i]).SalItem.ToUpper())
				{
					rtn=((SalItemData)List[i]).Quantity;
					break;
				}
			}
			return rtn;
		}

	}
}
