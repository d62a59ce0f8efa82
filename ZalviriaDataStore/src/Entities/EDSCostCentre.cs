/*
 * Holds one cost-centre row: an account code, a cost-centre code, a serial number, an amount and a
 * short narration. It derives from no entity base class, so it has no Tag or Code of its own. The
 * credit note, debit note, journal and sale return vouchers each keep a list of these rows.
 * Nothing here checks SerialNo for order or uniqueness, and nothing checks Amount against any
 * voucher total.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSCostCentre
    {
        #region Member Variables

        private long _AccountCode;
        private long _CostCentreCode;
        private int _SerialNo;
        private double _Amount;
        private string _ShortNarration;

        #endregion

        #region Constructor

        public EDSCostCentre()
        {
        }

        #endregion

        #region Public Properties

        public long AccountCode
        {
            get { return _AccountCode; }
            set { _AccountCode = value; }
        }

        public long CostCentreCode
        {
            get { return _CostCentreCode; }
            set { _CostCentreCode = value; }
        }

        public int SerialNo
        {
            get { return _SerialNo; }
            set { _SerialNo = value; }
        }

        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        public string ShortNarration
        {
            get { return _ShortNarration; }
            set { _ShortNarration = value; }
        }

        #endregion
    }
}
