/*
 * Holds one call report voucher as settable state. This covers dates, a call number and a long
 * code, a byte type, remarks, a call status with sub-status and next action, latitude, longitude
 * and location text, and a voucher status with a sync error string, plus MID, company, user name
 * and series fields. All properties simply store and return their private fields, with no
 * validation, derived values or links between fields. The class declares no base type, so
 * everything an instance carries is declared here.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSCallReportVoucher
    {
        private DateTime m_Date;
        private DateTime m_CurrentDate;
        private DateTime m_ActionDate;
        private int m_Trantype;
        private long m_Code;
        private string m_CallNo;
        /// <summary>
        /// Type is a byte, so only 0 through 255 fit. Assigning a larger int needs an explicit
        /// cast, which wraps in an unchecked context: for example, 300 becomes 44 (300 minus 256).
        /// </summary>
        private byte m_Type;
        /// <summary>
        /// ClosureRemarks is plural here, while EDSCallReceiptVoucher and EDSCallReports use
        /// ClosureRemark. Mapping between these types therefore cannot rely on matching property
        /// names.
        /// </summary>
        private string m_ClosureRemarks;
        private string m_ActionTakenRemarks;
        /// <summary>
        /// Both CallStatus and Status are enums stored without checks. Each starts at its value
        /// numbered 0, and neither setter affects the other.
        /// </summary>
        private DSCallStatus m_CallStatus;
        private long m_CallSubStatus;
        private long m_CallNextAction;
        /// <summary>
        /// Latitude and Longitude accept any double, including NaN and values outside -90..90 and
        /// -180..180, since the setters do no range check. Both start at 0.
        /// </summary>
        private double m_Latitude;
        private double m_Longitude;
        /// <summary>
        /// Location is a free string kept apart from the coordinates, so setting one never changes
        /// the other.
        /// </summary>
        private string m_Location;
        private DSVoucherStatus m_Status;
        /// <summary>
        /// SyncError starts null and is independent of Status. Clearing the error string leaves
        /// Status unchanged, and changing Status leaves the string in place.
        /// </summary>
        private string m_SyncError;
        private long m_MID;
        private long m_CompanyID;
        private string m_Username;
        private long m_SeriesCode;

        /// <summary>
        /// The empty constructor leaves the three DateTime fields at DateTime.MinValue, Code and
        /// SeriesCode at 0, and every string null.
        /// </summary>
        public EDSCallReportVoucher()
        {
        }

        public DateTime Date
        {
            get
            {
                return this.m_Date;
            }
            set
            {
                this.m_Date = value;
            }
        }

        public DateTime CurrentDate
        {
            get
            {
                return this.m_CurrentDate;
            }
            set
            {
                this.m_CurrentDate = value;
            }
        }

        public DateTime ActionDate
        {
            get
            {
                return this.m_ActionDate;
            }
            set
            {
                this.m_ActionDate = value;
            }
        }

        public int Trantype
        {
            get
            {
                return this.m_Trantype;
            }
            set
            {
                this.m_Trantype = value;
            }
        }

        public long Code
        {
            get
            {
                return this.m_Code;
            }
            set
            {
                this.m_Code = value;
            }
        }

        public string CallNo
        {
            get
            {
                return this.m_CallNo;
            }
            set
            {
                this.m_CallNo = value;
            }
        }

        public byte Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_Type = value;
            }
        }

        public string ClosureRemarks
        {
            get
            {
                return this.m_ClosureRemarks;
            }
            set
            {
                this.m_ClosureRemarks = value;
            }
        }

        public string ActionTakenRemarks
        {
            get
            {
                return this.m_ActionTakenRemarks;
            }
            set
            {
                this.m_ActionTakenRemarks = value;
            }
        }

        public DSCallStatus CallStatus
        {
            get
            {
                return this.m_CallStatus;
            }
            set
            {
                this.m_CallStatus = value;
            }
        }

        public long CallSubStatus
        {
            get
            {
                return this.m_CallSubStatus;
            }
            set
            {
                this.m_CallSubStatus = value;
            }
        }

        public long CallNextAction
        {
            get
            {
                return this.m_CallNextAction;
            }
            set
            {
                this.m_CallNextAction = value;
            }
        }

        public double Latitude
        {
            get
            {
                return this.m_Latitude;
            }
            set
            {
                this.m_Latitude = value;
            }
        }

        public double Longitude
        {
            get
            {
                return this.m_Longitude;
            }
            set
            {
                this.m_Longitude = value;
            }
        }

        public string Location
        {
            get
            {
                return this.m_Location;
            }
            set
            {
                this.m_Location = value;
            }
        }

        public DSVoucherStatus Status
        {
            get
            {
                return this.m_Status;
            }
            set
            {
                this.m_Status = value;
            }
        }

        public string SyncError
        {
            get
            {
                return this.m_SyncError;
            }
            set
            {
                this.m_SyncError = value;
            }
        }

        public long MID
        {
            get
            {
                return this.m_MID;
            }
            set
            {
                this.m_MID = value;
            }
        }

        public long CompanyID
        {
            get
            {
                return this.m_CompanyID;
            }
            set
            {
                this.m_CompanyID = value;
            }
        }

        public string Username
        {
            get
            {
                return this.m_Username;
            }
            set
            {
                this.m_Username = value;
            }
        }

        public long SeriesCode
        {
            get
            {
                return this.m_SeriesCode;
            }
            set
            {
                this.m_SeriesCode = value;
            }
        }
    }
}
