/*
 * Holds the reference details of a purchase voucher as a mutable object: its number and date, a
 * taxable amount, two tax amounts and a Schg amount. Each property reads and writes its own
 * private field with no checks. No value is derived from the others, so nothing keeps the amounts
 * consistent with one another.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSOriginalPurchaseDetail
    {
        #region Constructor
        public EDSOriginalPurchaseDetail()
        {

        }
        #endregion

        #region Properties

        private string vchNumber;
        public string VchNumber
        {
            get
            {
                return vchNumber;
            }
            set
            {
                vchNumber = value;
            }
        }

        /// <summary>
        /// Reads DateTime.MinValue if never set, because the empty constructor assigns nothing.
        /// </summary>
        private DateTime vchDate;
        public DateTime VchDate
        {
            get
            {
                return vchDate;
            }
            set
            {
                vchDate = value;
            }
        }

        private double taxableAmount;
        public double TaxableAmount
        {
            get
            {
                return taxableAmount;
            }
            set
            {
                taxableAmount = value;
            }
        }

        /// <summary>
        /// TaxAmount and TaxAmount1 are independent fields; setting one changes neither the other
        /// nor TaxableAmount, and all amounts start at 0.0.
        /// </summary>
        private double taxAmount;
        public double TaxAmount
        {
            get
            {
                return taxAmount;
            }
            set
            {
                taxAmount = value;
            }
        }

        private double taxAmount1;
        public double TaxAmount1
        {
            get
            {
                return taxAmount1;
            }
            set
            {
                taxAmount1 = value;
            }
        }

        private double schgAmount;
        public double SchgAmount
        {
            get
            {
                return schgAmount;
            }
            set
            {
                schgAmount = value;
            }
        }
        #endregion
    }
}
