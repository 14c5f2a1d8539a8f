/*
 * Keeps UserInfo objects in a CollectionBase list, cast back on indexed get, with Count() and
 * Length both returning the element count.
 */
using System.Collections;
namespace ElveLor
{
	public class UserInfoCollection:CollectionBase
	{
		public UserInfo  this[int index] 
		{
			get{return (UserInfo)List[index];}
			set {List[index]=value;}
		}

		public void Add(UserInfo userInfo)
		{
			List.Add(userInfo);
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
