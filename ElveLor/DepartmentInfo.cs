namespace ElveLor
{
 using System;
	//这个摘要是用于记录部门信息
	public class DepartmentInfo
	{
		//公司编码
		public string Company;
		//部门编码
		public string Code;
		//部门名称
		public string Name;
		//部门级次
		public Int32 Level;
		//当前部门上级
		public string Superior;
		//是否锁定 不允许修改
		public bool  Locked;
		//备注
		public string Annotation;
		public DepartmentInfo()
		{
			// Level 0 and unlocked are the defaults for a new department; Superior stays null
			// until set.
			Level = 0;
			Locked = false;
		}
	}
}
