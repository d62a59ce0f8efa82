using Zalviria.Data.Store.Enumerations;
using System;
namespace Zalviria.Data.Store.Entities
{
    /// <summary>
    /// Read-only summary of one voucher as shown in lists: identifiers plus display text.
    /// Properties do no checking, and strings stay null until set.
    /// </summary>
    public class EDSVoucherEx
    {
        #region Constructors
        #endregion
        #region Fields
        private long _VoucherCode;
        private long _SeriesCode;
        private string _SeriesName;
        /// <summary>
        /// Raw byte, not an enum, so any value 0 to 255 can be stored.
        /// </summary>
        private byte _Type;
        /// <summary>
        /// DateTime defaults to DateTime.MinValue when never assigned; treat that as "no date".
        /// </summary>
        private DateTime _Date;
        /// <summary>
        /// A string, not a number, so sorting compares characters: "10" sorts before "9".
        /// </summary>
        private string _Number;
        private string _Narration;
        private string _UserName;
        #endregion
        #region Properties
        public long VoucherCode
        {
            get { return _VoucherCode; }
            set { _VoucherCode = value; }
        }

        public long SeriesCode
        {
            get { return _SeriesCode; }
            set { _SeriesCode = value; }
        }

        public string SeriesName
        {
            get { return _SeriesName; }
            set { _SeriesName = value; }
        }

        public byte Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        public string Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        public string Narration
        {
            get { return _Narration; }
            set { _Narration = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        #endregion
    }
}
