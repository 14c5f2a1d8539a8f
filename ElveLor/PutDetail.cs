/*
 * Holds one taxpayer row of a registration form, with income and tax figures and seven deduction
 * amounts that TotalFree adds up.
 */
namespace ElveLor
{
 using System;

	/// <summary>
	/// PutDetail 的摘要说明。
	/// 登记表信息
	/// </summary>
	public class PutDetail
	{
		public	string	Taxpayer;
		public	string	Name;
		public	string	Idnum;
		public	string	CardNum;
		public	bool	Dwdj;
		public	decimal	Income;
		public decimal	taxIncome;
		public decimal	RealtaxIncome;
		public	decimal	Tax;
		public	Int32	taxWays=1;  //0--按收入 1--按税基
		public decimal	realIncome;
		public decimal	realIncome1;
		public	decimal	Ylj=0;
		public	decimal	Ylbx=0;
		public	decimal	Syj=0;
		public	decimal	Gjj=0;
		public	decimal	Txf=0;
		public	decimal	Gwf=0;
		public	decimal	Jzdk=0;
		public decimal TotalFree
		{
			get
			{
				// Adds all seven amounts, each defaulting to zero; for example, Ylj 100 and Gjj 50
				// give 150.
				return	this.Ylj + this.Ylbx + this.Syj + this.Gjj + this.Txf + this.Gwf + this.Jzdk;
			}
		}
		public PutDetail()
		{
		}
	}
}
