/*
 * Describes an account ledger for one date range: the account's names, the period, the list of
 * transactions in it, and the opening, debit, credit and closing figures.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountLedger
	public class EDSAccountLedger
	{
		#region PROPERTIES
		private string companyName;
		private string accountName;
		private string accountPrintName;
		private DateTime fromDate;
		private DateTime toDate;
		/// <summary>
		/// Starts as null, not as an empty list, so readers must check it before enumerating.
		/// </summary>
		private IList<EDSTransaction> transactions;
		/// <summary>
		/// A double kept apart from Transactions. Nothing ties it to the list's Count, so the two
		/// can disagree if only one is updated.
		/// </summary>
		private double transactionCount;
		private double openingBalance;
		private double totalDebit;
		private double totalCredit;
		/// <summary>
		/// Stored, not derived: the class never computes it from OpeningBalance, TotalDebit and
		/// TotalCredit, so it holds only what a caller assigns.
		/// </summary>
		private double closingBalance;
		public string CompanyName
		{
			get { return companyName; }
			set { companyName = value; }
		}
		public string AccountName
		{
			get { return accountName; }
			set { accountName = value; }
		}
		public string AccountPrintName
		{
			get { return accountPrintName; }
			set { accountPrintName = value; }
		}
		public DateTime FromDate
		{
			get { return fromDate; }
			set { fromDate = value; }
		}
		public DateTime ToDate
		{
			get { return toDate; }
			set { toDate = value; }
		}
		public IList<EDSTransaction> Transactions
		{
			get { return transactions; }
			set { transactions = value; }
		}
		public double TransactionCount
		{
			get { return transactionCount; }
			set { transactionCount = value; }
		}
		public double OpeningBalance
		{
			get { return openingBalance; }
			set { openingBalance = value; }
		}
		public double TotalDebit
		{
			get { return totalDebit; }
			set { totalDebit = value; }
		}
		public double TotalCredit
		{
			get { return totalCredit; }
			set { totalCredit = value; }
		}
		public double ClosingBalance
		{
			get { return closingBalance; }
			set { closingBalance = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAccountLedger
}
