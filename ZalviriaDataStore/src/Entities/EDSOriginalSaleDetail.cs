/*
 * Holds the figures of an earlier sale: its voucher number and date, a taxable amount, TaxAmount
 * and TaxAmount1, and SchgAmount. EDSSaleReturnVoucher keeps one of these records in its
 * OriginalSale property.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSOriginalSaleDetail
    {
        #region Member Variables

        private string _VchNumber;
        /// <summary>
        /// VchDate is a value type, so an unset instance reads as DateTime.MinValue rather than
        /// null. Check for that value before treating VchDate as a real date.
        /// </summary>
        private DateTime _VchDate;
        /// <summary>
        /// All amounts are stored as given. Nothing here checks that they are non-negative or that
        /// they agree with one another.
        /// </summary>
        private double _TaxableAmount;
        private double _TaxAmount;
        private double _TaxAmount1;
        private double _SchgAmount;

        #endregion

        #region Constructor

        public EDSOriginalSaleDetail()
        {
        }

        #endregion

        #region Public Properties

        public string VchNumber
        {
            get { return _VchNumber; }
            set { _VchNumber = value; }
        }

        public DateTime VchDate
        {
            get { return _VchDate; }
            set { _VchDate = value; }
        }

        public double TaxableAmount
        {
            get { return _TaxableAmount; }
            set { _TaxableAmount = value; }
        }

        public double TaxAmount
        {
            get { return _TaxAmount; }
            set { _TaxAmount = value; }
        }

        public double TaxAmount1
        {
            get { return _TaxAmount1; }
            set { _TaxAmount1 = value; }
        }

        public double SchgAmount
        {
            get { return _SchgAmount; }
            set { _SchgAmount = value; }
        }

        #endregion
    }
}
