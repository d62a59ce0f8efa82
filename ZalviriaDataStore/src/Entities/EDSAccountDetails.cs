/*
 * Groups one company's summary figures as doubles: cash, bank, receivables, payables, income and
 * expense. No arithmetic links any of them.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountDetails
	public class EDSAccountDetails
	{
		#region PROPERTIES
		/// <summary>
		/// Nothing here totals or checks these values. Each starts at zero, or at null for the
		/// name, and keeps only what its setter last got, so any balance built from them is
		/// computed outside this class.
		/// </summary>
		private string companyName;
		private double cashAmount;
		private double bankAmount;
		private double amountReceivables;
		private double amountPayables;
		private double income;
		private double expense;

		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}
		public double CashAmount
		{
			get { return cashAmount; }
			set { cashAmount = value; }
		}
		public double BankAmount
		{
			get { return bankAmount; }
			set { bankAmount = value; }
		}
		public double AmountReceivables
		{
			get { return amountReceivables; }
			set { amountReceivables = value; }
		}
		public double AmountPayables
		{
			get { return amountPayables; }
			set { amountPayables = value; }
		}
		public double Income
		{
			get { return income; }
			set { income = value; }
		}
		public double Expense
		{
			get { return expense; }
			set { expense = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAccountDetails
}
