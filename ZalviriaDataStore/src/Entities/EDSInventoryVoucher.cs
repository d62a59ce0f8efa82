/*
 * Parallels EDSAccountingVoucher by adding a long SeriesCode to EDSVoucher. EDSSaleReturnVoucher
 * derives from this class.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSInventoryVoucher : EDSVoucher
    {
        #region Member Variables

        private long _SeriesCode;

        #endregion

        #region Constructor

        public EDSInventoryVoucher()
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
