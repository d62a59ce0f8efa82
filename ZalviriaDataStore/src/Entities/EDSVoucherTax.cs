/*
 * Describes one voucher tax line as plain settable values. It extends EDSBaseCode with a serial
 * number, an optional rate, an amount, a bill sundry name and print name, and a short TaxNature
 * code.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSVoucherTax : EDSBaseCode
    {
        private int _SerialNo;
        /// <summary>
        /// Nullable, so a line may carry no rate at all; nothing here computes Amount from Rate.
        /// </summary>
        private Double? _Rate;
        private Double _Amount;

        public EDSVoucherTax()
        {
        }

        public int SerialNo { get { return _SerialNo; } set { _SerialNo = value; } }
        public Double? Rate { get { return _Rate; } set { _Rate = value; } }
        public Double Amount { get { return _Amount; } set { _Amount = value; } }

        private string _BillSundryName;

        public string BillSundryName
        {
            get { return _BillSundryName; }
            set { _BillSundryName = value; }
        }

        private string _BillSundryPrintName;

        public string BillSundryPrintName
        {
            get { return _BillSundryPrintName; }
            set { _BillSundryPrintName = value; }
        }

        private short _TaxNature;

        public short TaxNature
        {
            get { return _TaxNature; }
            set { _TaxNature = value; }
        }
    }
}
