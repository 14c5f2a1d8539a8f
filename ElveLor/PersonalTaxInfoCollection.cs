/*
 * Holds PersonalTaxInfo objects in a CollectionBase list with positional get and set, Add at the
 * end, and matching Count() and Length readers.
 */
using System.Collections;
namespace ElveLor
{
	public class PersonalTaxInfoCollection:CollectionBase
	{
		public PersonalTaxInfo  this[int index] 
		{
			get{return (PersonalTaxInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(PersonalTaxInfo personalTaxInfo)
		{
			List.Add(personalTaxInfo);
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
