namespace ElveLor
{
/// <summary>
/// ImportData 的摘要说明。
/// </summary>
	public class ImportData
	{
		//公司编码
		public	string CompanyID;
		//期间
		public	string Date;
		//类型
		public	string IsMonthOrYear;
		/// <summary>
		/// IsMonthOrYear tells whether Date is a monthly or a yearly period.
		/// </summary>
		public ImportData()
		{
		}
	}
}
