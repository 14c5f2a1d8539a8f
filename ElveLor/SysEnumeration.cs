/*
 * Defines the kinds of operations, from login and user changes to company, taxpayer, tax item,
 * month and year edits and imports, plus the kinds of data import. Unnumbered EventType members
 * continue counting after 5, so AddCompany is 6.
 */
namespace ElveLor
{
	/// <summary>
	/// 操作类型
	/// </summary>
	public enum EventType
	{
		//系统登陆
		Login=0,
		//系统退出
		Logout=1,
		//添加用户
		AddUser=2,
		//删除用户
		DeleteUser=3,
		//更新用户
		UpdateUser=4,
		//用户修改密码
		UpdatePass=5,
		//添加单位信息
		AddCompany,
		//修改单位信息
		UpdateCompany,
		//删除单位信息
		DeleteCompany
		,
		//添加纳税人信息
		AddTaxpayer,
		//修改纳税人信息
		UpdateTaxpayer,
		//删除纳税人信息
		DeleteTaxpayer,
		//批量导入纳税人
		ImportTaxpayer
		,
		//增加征收项目
		AddTaxItems,
		//修改征收项目
		UpdateTaxItems,
		//删除征收项目
		DeleteTaxItems
		,
		//增加月份
		AddTaxMonth,
		//修改月份
		UpdateTaxMonth,
		//删除月份
		DeleteTaxMonth,
		//批量导入月份
		ImportTaxMonth
		,
		//增加年份
		AddTaxYear,
		//修改年份
		UpdateTaxYear,
		//删除年份
		DeleteTaxYear,
		//批量导入年份
		ImportTaxYear
		,
		//删除日志
		DeleteLog,
		//空事件
		Null
	}

	/// <summary>
	///  导入数据类型
	/// </summary>
	public enum ImportType
	{
		/// <summary>
		/// With no explicit values these members are 0, 1 and 2.
		/// </summary>
		ImportYearData,
		ImportMonthData,
		ImportTaxpayer
	}
}
