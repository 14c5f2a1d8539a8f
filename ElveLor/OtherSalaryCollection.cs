/*
 * Typed CollectionBase list of OtherSalaryInfo objects; unlike most sibling collections it defines
 * Length but no Count() method for its size.
 */
using System.Collections;
namespace ElveLor
{
	public class OtherSalaryCollection:CollectionBase
	{
		public OtherSalaryInfo  this[int index] 
		{
			get{return (OtherSalaryInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(OtherSalaryInfo otherSalaryInfo)
		{
			List.Add(otherSalaryInfo);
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
