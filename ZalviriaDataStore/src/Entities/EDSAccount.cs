/*
 * Carries one account entry of a voucher on top of EDSBaseCode: its serial number, amount, party
 * flag, short narration and the voucher it belongs to.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSAccount
	public class EDSAccount : EDSBaseCode
	{
		#region PROPERTIES
		private int serialNo;
		private double amount;
		private bool isPartyAccount;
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
		public bool IsPartyAccount
		{
			get { return isPartyAccount; }
			set { isPartyAccount = value; }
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
		/// <summary>
		/// Unlike the members above, these two names are auto-properties with no backing field, and
		/// both stay null until a caller sets them.
		/// </summary>
		public string AccountName { get; set; }
		public string AccountPrintName { get; set; }
	}
	#endregion CLASS: EDSAccount
}
