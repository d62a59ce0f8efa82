/*
 * Adds a long SeriesCode to the voucher fields inherited from EDSVoucher. The credit note, debit
 * note and journal voucher classes shown here all derive from this class.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	public class EDSAccountingVoucher : EDSVoucher
	{
		#region Member Variables

        private long _SeriesCode;

		#endregion

		#region Constructor

        public EDSAccountingVoucher()
		{
        }

		#endregion

		#region Public Properties

        public long SeriesCode
        {
            get { return _SeriesCode; }
            set { _SeriesCode = value; }
        }

		#endregion
	}
}
