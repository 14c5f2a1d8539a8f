namespace ElveLor
{
 using System;
	//工资表基础架构
	//工资表基础结构子项
	public class StructItem
	{
		public string	Code;
		public string	Name;
		public bool	IsTax;
		
		//作用次数 1:长期 2:一次性 3:只在计算个人所得税时作用
		public Int32	Modulus;
		
		//免税额度 需要扣除的额度
		public decimal	Derate;
		//计算顺序
		public Int32	Order;
		//计算公式预留接口 默认为 1
		public string	Formula="1";
		//是否新加项目 1 是 0 否
		public bool	IsNew =true;  
		/// <summary>
		/// Formula defaults to "1" and IsNew to true, so a new item counts as unsaved until it is
		/// stored.
		/// </summary>
		public StructItem()
		{
		}
	}
	//工资表基础结构
	public class SalStruct
	{
		//公司编码
		public string Company;
		//统一编码
		public string Code;
		//结构名称
		public string	Name;
		//对应的税目
		public string	TaxItem;
		//建立日期
		public System.DateTime CreateDate;
		//锁定标志 1 锁定 0 未锁定
		public bool 	Locked;
		//备注
		public string   Annotation;
		//结构子项
		public StructItemCollection StructItems;
		//无参构造函数
		public SalStruct()
		{
			// StructItems always starts as an empty collection rather than null.
			StructItems = new StructItemCollection();
		}
	}
}
