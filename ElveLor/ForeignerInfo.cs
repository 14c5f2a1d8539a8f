namespace ElveLor
{
using System;

	/// <summary>
	/// 外籍人员
	/// </summary>
	public class ForeignerInfo
	{
		//纳税人编码
		public	string	TaxpayerID;
		//护照号
		public	string	FIDNum;
		//中文名称
		public	string	FName;
		//外文名称
		public	string	FFName;
		//国籍
		public int FNationality;
		//性别
		public	string	FSexy;
		//出生地
		public	string	FBPlace;
		//外文出生地
		public	string	FFBPlace;
		//出生日期
		public System.DateTime	FBirthday;
		//住址
		public	string	FAddress;
		//外文住址
		public	string	FFAddress;
		//单位名称
		public	string	FComName;
		//单位地址
		public	string	FComAds;
		//外文单位地址
		public	string	FFComAds;
		//职务
		public	string	FDuty;
		//有效期限
		public System.DateTime Duration;
		//抵达我国日期
		public System.DateTime	DArrived;
		//预计离开我国日期
		public System.DateTime	DDeparture;
		//预计停留时间
		public	string	PStaying;
		//现在我国居住地址
		public	string	Address;
		//邮编
		public	string	Post2;
		//联系电话
		public	string	Tel2;
		//移动电话
		public	string	Mobile;
		//收入月份相加
		public	decimal	MSalarysIn;
		/// <summary>
		/// Each In/Out pair splits one kind of income into two parts: monthly salary, allowances,
		/// bonus, and other income.
		/// </summary>
		public	decimal	MSalarysOut;
		public	decimal	AllowancesIn;
		public	decimal	AllowancesOut;
		public	decimal	BonusIn;
		public	decimal	BonusOut;
		public	decimal	OIncomeIn;
		public	decimal	OIncomeOut;
		//雇主代为扣除的税额
		public	decimal	TaxBeared;
		public	string	Hwjzqk;
		public	string	Syxd;
		//备注
		public	string	FAnnotation;
		/// <summary>
		/// All DateTime fields default to DateTime.MinValue until set.
		/// </summary>
		public ForeignerInfo()
		{
		}
	}
}
