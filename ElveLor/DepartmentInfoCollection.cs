/*
 * Typed CollectionBase list of DepartmentInfo objects that can also turn a department code into
 * its name.
 */
using System.Collections;
namespace ElveLor
{
	public class DepartmentInfoCollection:CollectionBase
	{
		public DepartmentInfo  this[int index] 
		{
			get{return (DepartmentInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(DepartmentInfo departmentInfo)
		{
			List.Add(departmentInfo);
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
		/// Scans in list order and returns the Name of the first item whose Code equals did
		/// exactly, so an unmatched code or an empty list gives an empty string.
		/// </summary>
		public string DepartmentName(string did)
		{
			string rtn="";
			for(int i=0;i<this.Length;i++)
			{
				if(((DepartmentInfo)List[i]).Code==did)
				{
					rtn=((DepartmentInfo)List[i]).Name;
					break;
				}
			}
			return rtn;
		}
	}
}
