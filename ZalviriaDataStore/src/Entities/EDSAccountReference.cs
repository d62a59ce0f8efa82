/*
 * Holds one reference against an account: serial number, adjustment method, reference and account
 * codes, reference number, due date and amount.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccountReference
	public class EDSAccountReference
	{
		#region PROPERTIES
		private int serialNo;
		/// <summary>
		/// A raw short rather than an enum, so any short value is accepted here.
		/// </summary>
		private short adjustmentMethodType;
		private long referenceCode;
		private long accountCode;
		private string refNumber;
		/// <summary>
		/// A DateTime field defaults to DateTime.MinValue, so an unset due date reads as that value
		/// rather than as null.
		/// </summary>
		private DateTime dueDate;
		private double amount;

		public int SerialNo
		{
			get { return serialNo; }
			set { serialNo = value; }
		}
		public short AdjustmentMethodType
		{
			get { return adjustmentMethodType; }
			set { adjustmentMethodType = value; }
		}
		public long ReferenceCode
		{
			get { return referenceCode; }
			set { referenceCode = value; }
		}
		public long AccountCode
		{
			get { return accountCode; }
			set { accountCode = value; }
		}
		public string RefNumber
		{
			get { return refNumber; }
			set { refNumber = value; }
		}
		public DateTime DueDate
		{
			get { return dueDate; }
			set { dueDate = value; }
		}
		public double Amount
		{
			get { return amount; }
			set { amount = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAccountReference
}
