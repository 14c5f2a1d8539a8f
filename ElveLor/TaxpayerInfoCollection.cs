/*
 * Typed CollectionBase list of TaxpayerInfo objects; entries are read and replaced by position,
 * appended with Add, and counted by Count() or Length.
 */
using System.Collections;

namespace ElveLor
{
	public class TaxpayerInfoCollection:CollectionBase
	{
		public TaxpayerInfo  this[int index] 
		{
			get{return (TaxpayerInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(TaxpayerInfo taxpayerInfo)
		{
			List.Add(taxpayerInfo);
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
