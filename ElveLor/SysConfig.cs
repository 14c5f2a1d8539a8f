namespace ElveLor
{
 using System;

	//系统配置信息
	public class SysConfig
	{
		//人员编码:自动编号 长度
		public bool AutoID = true;
		/// <summary>
		/// IdLength only has a meaning while AutoID is true; it sets the digit count of generated
		/// taxpayer codes.
		/// </summary>
		public Int32 IdLength = 6;
		//自动备份数据
		public bool AutoBak = false;
		//备份路径
		public string BakPath = @"C:\";
		//导出路径
		public string ExportPath = @"A:\";
		//文档计数器
		public int CurrentId = 0;
		//网址配置
		public string Url = "www.taxsite.example";
		//无参构造函数
		public SysConfig()
		{
		}
	}
	//用户信息
	public class UserInfo
	{
		//用户编码
		public string UserID;
		//用户名
		public string UserName;
		//密码
		public string Password;
		//状态
		public bool Enabled;
		//无参构造函数
		public UserInfo()
		{
		}
	}
}
