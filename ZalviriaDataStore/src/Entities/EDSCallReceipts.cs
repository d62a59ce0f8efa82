/*
 * Describes one call receipt row as a flat set of independent properties. These are voucher
 * identifiers, open and closed sub-status codes each paired with a name string, a call status,
 * separate date and time values, a contact or party code and name, executive and item codes with
 * their names, a next action code and name, and three remark strings. Each property is a direct
 * read and write of its private field. The class does no lookup between a code and its name, so
 * keeping both sides consistent is up to whoever fills the object. It has no base class and no
 * item list, and it holds a single ItemCode and ItemName.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSCallReceipts
    {
        /// <summary>
        /// VchType, Trantype and VoucherCode are int, so they cannot hold values beyond Int32,
        /// while the party, executive and item codes use long.
        /// </summary>
        private int m_VchType;
        private string m_VoucherNumber;
        private int m_Trantype;
        private int m_VoucherCode;
        /// <summary>
        /// The name and the code for the open sub-status are separate fields. Setting
        /// OpenCallSubStatus does not update OpenCallSubStatusName, so the two can disagree if only
        /// one is assigned.
        /// </summary>
        private string m_OpenCallSubStatusName;
        private long m_OpenCallSubStatus;
        /// <summary>
        /// An enum-typed field with no validation: any value cast to DSCallStatus is kept, and it
        /// starts as the value numbered 0.
        /// </summary>
        private Enumerations.DSCallStatus m_CallStatus;
        /// <summary>
        /// Like the open pair, the closed sub-status code and its name are stored separately and
        /// are never synchronised by this class.
        /// </summary>
        private long m_ClosedCallSubStatus;
        private string m_ClosedCallSubStatusName;
        /// <summary>
        /// Date and Time are kept as two full DateTime values. Nothing here merges them, and each
        /// may carry both a date part and a time part of its own.
        /// </summary>
        private System.DateTime m_Date;
        private System.DateTime m_Time;
        private long m_ContactOrPartyCode;
        private string m_ContactOrPartyName;
        private long m_ExecutiveCode;
        private long m_ItemCode;
        private string m_ItemName;
        private string m_ExecutiveName;
        /// <summary>
        /// ActionDate and ActionTime follow the same split as Date and Time and start at
        /// DateTime.MinValue until assigned.
        /// </summary>
        private System.DateTime m_ActionDate;
        private System.DateTime m_ActionTime;
        /// <summary>
        /// CallNextActionCode holds the long code and the string CallNextAction holds the matching
        /// text. In EDSCallReceiptVoucher and EDSCallReportVoucher, the property named
        /// CallNextAction is the long code instead, so copying between these types must map the
        /// names by hand.
        /// </summary>
        private long m_CallNextActionCode;
        private string m_CallNextAction;
        /// <summary>
        /// The three remark strings match the names used by EDSCallReceiptVoucher for
        /// CallReciptRemark, SuggestReciptRemark and ClosureRemark, so those values carry across by
        /// identical property name.
        /// </summary>
        private string m_CallReciptRemark;
        private string m_SuggestReciptRemark;
        private string m_ClosureRemark;

        /// <summary>
        /// The empty constructor leaves codes at 0, names and remarks null, CallStatus at its zero
        /// value and all four DateTime fields at DateTime.MinValue.
        /// </summary>
        public EDSCallReceipts()
        {
        }

        public int VchType
        {
            get
            {
                return this.m_VchType;
            }
            set
            {
                this.m_VchType = value;
            }
        }

        public string VoucherNumber
        {
            get
            {
                return this.m_VoucherNumber;
            }
            set
            {
                this.m_VoucherNumber = value;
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

        public int VoucherCode
        {
            get
            {
                return this.m_VoucherCode;
            }
            set
            {
                this.m_VoucherCode = value;
            }
        }

        public string OpenCallSubStatusName
        {
            get
            {
                return this.m_OpenCallSubStatusName;
            }
            set
            {
                this.m_OpenCallSubStatusName = value;
            }
        }

        public long OpenCallSubStatus
        {
            get
            {
                return this.m_OpenCallSubStatus;
            }
            set
            {
                this.m_OpenCallSubStatus = value;
            }
        }

        public Enumerations.DSCallStatus CallStatus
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

        public long ClosedCallSubStatus
        {
            get
            {
                return this.m_ClosedCallSubStatus;
            }
            set
            {
                this.m_ClosedCallSubStatus = value;
            }
        }

        public string ClosedCallSubStatusName
        {
            get
            {
                return this.m_ClosedCallSubStatusName;
            }
            set
            {
                this.m_ClosedCallSubStatusName = value;
            }
        }

        public System.DateTime Date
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

        public System.DateTime Time
        {
            get
            {
                return this.m_Time;
            }
            set
            {
                this.m_Time = value;
            }
        }

        public long ContactOrPartyCode
        {
            get
            {
                return this.m_ContactOrPartyCode;
            }
            set
            {
                this.m_ContactOrPartyCode = value;
            }
        }

        public string ContactOrPartyName
        {
            get
            {
                return this.m_ContactOrPartyName;
            }
            set
            {
                this.m_ContactOrPartyName = value;
            }
        }

        public long ExecutiveCode
        {
            get
            {
                return this.m_ExecutiveCode;
            }
            set
            {
                this.m_ExecutiveCode = value;
            }
        }

        public long ItemCode
        {
            get
            {
                return this.m_ItemCode;
            }
            set
            {
                this.m_ItemCode = value;
            }
        }

        public string ItemName
        {
            get
            {
                return this.m_ItemName;
            }
            set
            {
                this.m_ItemName = value;
            }
        }

        public string ExecutiveName
        {
            get
            {
                return this.m_ExecutiveName;
            }
            set
            {
                this.m_ExecutiveName = value;
            }
        }

        public System.DateTime ActionDate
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

        public System.DateTime ActionTime
        {
            get
            {
                return this.m_ActionTime;
            }
            set
            {
                this.m_ActionTime = value;
            }
        }

        public long CallNextActionCode
        {
            get
            {
                return this.m_CallNextActionCode;
            }
            set
            {
                this.m_CallNextActionCode = value;
            }
        }

        public string CallNextAction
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

        public string CallReciptRemark
        {
            get
            {
                return this.m_CallReciptRemark;
            }
            set
            {
                this.m_CallReciptRemark = value;
            }
        }

        public string SuggestReciptRemark
        {
            get
            {
                return this.m_SuggestReciptRemark;
            }
            set
            {
                this.m_SuggestReciptRemark = value;
            }
        }

        public string ClosureRemark
        {
            get
            {
                return this.m_ClosureRemark;
            }
            set
            {
                this.m_ClosureRemark = value;
            }
        }
    }
}
