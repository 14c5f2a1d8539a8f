namespace ElveLor
{
 using System;
/// <summary>
/// TaxpayerInfo 的摘要说明。
/// </summary>
	public class TaxpayerInfo
	{
		//人力资源编码
		public string Code;
		//人员姓名
		public string Name;
		//公司ID
		public string CompanyID;	
		//身份证号
		public string IDCard;
		//所在部门编号
		public string Department;
		//所在部门名称
		public string DepartmentName;
		//联系地址
		public string Address;
		//联系电话
		public string Tel;
		//银行帐号
		public string Account;
		//税务卡号
		public string TaxCardID;
		//是否进行年度扣除
		public bool IsYear;
		//是否有需要特别扣除的
		public bool IsDo;
		//特别扣除的额度
		public decimal Derate;
		//国籍
		public int Nationality;
		//证件类型
		public int IDType;
		//出生日期
		public DateTime Birthday;
		//性别
		public string Sexy;
		//职务等级
		public int Grade;
		//职务
		public int Duty;
		//行业
		public int Business;
		//纳税方式
		public int Ways;
		//税率
		public decimal Rate;
		//状态
		public int Status;
		//内部使用数据
		public int UpStatus;
		//备注
		public string Annotation;
		//构造函数
		public TaxpayerInfo()
		{
			// New taxpayers default to taking part in the annual deduction; IsDo stays false and
			// Derate stays zero until set.
			IsYear = true;
		}
	}
}
