/*
 * Holds one voucher's list-view data as a mutable bag of get/set properties with no logic: codes,
 * series and type details, dates, display text, an amount, rejection details and three collections
 * of related entities. Nothing links one field to another, so whoever fills the object must keep
 * pairs such as SeriesCode and SeriesName, or Type and TypeName, consistent. Value-type fields
 * start at their defaults, and reference-type fields start null.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// VoucherCode and SeriesCode are both long and start at zero, so swapping one for the
        /// other compiles without complaint.
        /// </summary>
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

        /// <summary>
        /// The raw Type byte and the TypeName text are set separately, so a caller can update one
        /// and leave the other stale.
        /// </summary>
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

        private string _TypeName;

        public string TypeName
        {
            get { return _TypeName; }
            set { _TypeName = value; }
        }

        private string _Party;

        public string Party
        {
            get { return _Party; }
            set { _Party = value; }
        }

        private string _Godown;

        public string Godown
        {
            get { return _Godown; }
            set { _Godown = value; }
        }

        /// <summary>
        /// Amount is a double, so summing amounts can carry binary rounding error; for example, 0.1
        /// + 0.2 gives 0.30000000000000004 rather than 0.3.
        /// </summary>
        private double _Amount;

        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        private DateTime _CreationTime;

        public DateTime CreationTime
        {
            get { return _CreationTime; }
            set { _CreationTime = value; }
        }

        private string _CreatedBy;

        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }

        private string _RejectedBy;

        public string RejectedBy
        {
            get { return _RejectedBy; }
            set { _RejectedBy = value; }
        }

        /// <summary>
        /// Like Date, this reads DateTime.MinValue until it is assigned. Nothing here ties it to
        /// RejectionStatus, so a false status can still carry a date.
        /// </summary>
        private DateTime _RejectionDate;

        public DateTime RejectionDate
        {
            get { return _RejectionDate; }
            set { _RejectionDate = value; }
        }

        private string _RejectionReason;

        public string RejectionReason
        {
            get { return _RejectionReason; }
            set { _RejectionReason = value; }
        }

        private bool _RejectionStatus;

        public bool RejectionStatus
        {
            get { return _RejectionStatus; }
            set { _RejectionStatus = value; }
        }

        /// <summary>
        /// All three lists stay null until assigned, not empty, so callers must check for null
        /// before iterating. The getter returns the stored reference itself, so adding to it
        /// changes the list this object holds.
        /// </summary>
        private IList<EDSItem> _Items;

        public IList<EDSItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        private IList<EDSVoucherTax> _VoucherTaxes;

        public IList<EDSVoucherTax> VoucherTaxes
        {
            get { return _VoucherTaxes; }
            set { _VoucherTaxes = value; }
        }

        private IList<EDSAccount> _Transactions;

        public IList<EDSAccount> Transactions
        {
            get { return _Transactions; }
            set { _Transactions = value; }
        }
    }
}
