/*
 * Describes a bill as a transaction: account, due date, reference number and code, days exceeded,
 * contact number, and total and pending amounts.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSBill
	public class EDSBill : EDSTransactionBase
	{
		#region PROPERTIES
		private string account;
		private DateTime dueDate;
		private string referenceNumber;
		private long referenceCode;
		/// <summary>
		/// ExceededDays is stored, not worked out from DueDate. It holds only what a caller
		/// assigned and does not change as time passes.
		/// </summary>
		private int exceededDays;
		private string contactNumber;
		private double totalAmount;
		/// <summary>
		/// PendingAmount and TotalAmount are independent, and nothing keeps pending at or below
		/// total.
		/// </summary>
		private double pendingAmount;
		public string Account
		{
			get { return account; }
			set { account = value; }
		}
		public DateTime DueDate
		{
			get { return dueDate; }
			set { dueDate = value; }
		}
		public string ReferenceNumber
		{
			get { return referenceNumber; }
			set { referenceNumber = value; }
		}
		public long ReferenceCode
		{
			get { return referenceCode; }
			set { referenceCode = value; }
		}
		public int ExceededDays
		{
			get { return exceededDays; }
			set { exceededDays = value; }
		}
		public string ContactNumber
		{
			get { return contactNumber; }
			set { contactNumber = value; }
		}
		public double TotalAmount
		{
			get { return totalAmount; }
			set { totalAmount = value; }
		}
		public double PendingAmount
		{
			get { return pendingAmount; }
			set { pendingAmount = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSBill
}
