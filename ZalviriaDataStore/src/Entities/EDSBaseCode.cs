/*
 * Extends EDSBase with a long Code, which EDSVoucher and therefore every voucher class shown here
 * inherits. Code is zero until a caller assigns it.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public abstract class EDSBaseCode : EDSBase
    {
        #region Member Variables

        private long _Code;

        #endregion

        #region Constructor

        public EDSBaseCode()
        {
        }

        #endregion

        #region Public Properties

        public long Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        #endregion
    }
}
