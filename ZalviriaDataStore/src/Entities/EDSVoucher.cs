/*
 * Holds the fields shared by every voucher class: a byte Type code, a currency name and a type
 * name, the date, number and narration, the user and device that recorded the voucher, a latitude,
 * longitude and location string, a signature, MID and UID values, a DSVoucherStatus and an error
 * text. It inherits Code and Tag from EDSBaseCode and EDSBase. The credit note, debit note,
 * journal and sale return classes set Type in their constructors.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public abstract class EDSVoucher : EDSBaseCode
    {
        #region Member Variables

        /// <summary>
        /// Because Type is a byte, codes range from 0 to 255. An EDSAccountingVoucher or
        /// EDSInventoryVoucher created directly leaves Type at 0.
        /// </summary>
        private byte _Type;
        private string _CurrencyName;
        private string _TypeName;
        /// <summary>
        /// Date is a value type, so an unset voucher reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _Date;
        private string _Number;
        private string _Narration;
        private string _Username;
        private string _Device;
        /// <summary>
        /// Latitude and Longitude are plain doubles with no range check. An unset pair reads as 0
        /// and 0, which cannot be told apart from a real point at those coordinates.
        /// </summary>
        private double _Latitude;
        private double _Longitude;
        private string _Location;
        private string _Signature;
        private long _MID;
        private string _UID;
        /// <summary>
        /// Status and Error are set separately. Nothing here clears Error or ties it to any
        /// particular Status value.
        /// </summary>
        private DSVoucherStatus _Status;
        private string _Error;

        #endregion

        #region Constructor

        public EDSVoucher()
        {
        }

        #endregion

        #region Public Properties

        public byte Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string CurrencyName
        {
            get { return _CurrencyName; }
            set { _CurrencyName = value; }
        }

        public string TypeName
        {
            get { return _TypeName; }
            set { _TypeName = value; }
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

        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        public string Device
        {
            get { return _Device; }
            set { _Device = value; }
        }

        public double Latitude
        {
            get { return _Latitude; }
            set { _Latitude = value; }
        }

        public double Longitude
        {
            get { return _Longitude; }
            set { _Longitude = value; }
        }

        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        public string Signature
        {
            get { return _Signature; }
            set { _Signature = value; }
        }

        public long MID
        {
            get { return _MID; }
            set { _MID = value; }
        }

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public DSVoucherStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        #endregion
    }
}
