/*
 * Holds four public boolean flags, all false until a caller sets them.
 */
namespace ElveLor
{
/// <summary>
/// ClearDataInfo 的摘要说明。
/// </summary>
	public class ClearDataInfo
	{
		public	bool	DelDepartment;
		public	bool	DelTaxpayer;
		public	bool	DelSalStruct;
		public	bool	DelSalaryTax;
		public ClearDataInfo()
		{
		}
	}
}
