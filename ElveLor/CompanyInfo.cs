namespace ElveLor
{
/// <summary>
/// CompanyInfo 的摘要说明。
/// </summary>
	public class CompanyInfo
	{
		//内部编码
		public string ID;
		//编号
		public string	 Num;
		//单位名称
		public string Name;
		//税务登记号
		public string TaxNum;
		//主管税务机关
		public string Organ;
		//开户银行
		public string Bank;
		//银行账号
		public string BankCode;
		//联系地址
		public string Address;
		//联系电话
		public string Tel;
		//税务登记密码
		public string PassWord;
		//构造函数
		public CompanyInfo()
		{
		}
	}
}
