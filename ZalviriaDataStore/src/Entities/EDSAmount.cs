/*
 * Records one amount line of a voucher on top of EDSBaseCode: serial number, amount, short
 * narration, VoucherID and MID. It is EDSAccount without the party flag and names.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAmount
	public class EDSAmount : EDSBaseCode
	{
		#region PROPERTIES
		/// <summary>
		/// All fields are plain storage with no checks, so nothing rejects a zero or negative
		/// amount.
		/// </summary>
		private int serialNo;
		private double amount;
		private string shortNarration;
		private long voucherID;
		private long mID;
		public int SerialNo
		{
			get { return serialNo; }
			set { serialNo = value; }
		}
		public double Amount
		{
			get { return amount; }
			set { amount = value; }
		}
		public string ShortNarration
		{
			get { return shortNarration; }
			set { shortNarration = value; }
		}
		public long VoucherID
		{
			get { return voucherID; }
			set { voucherID = value; }
		}
		public long MID
		{
			get { return mID; }
			set { mID = value; }
		}
		#endregion
	}
	#endregion CLASS: EDSAmount
}
