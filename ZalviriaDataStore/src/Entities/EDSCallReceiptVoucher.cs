/*
 * Holds one call receipt voucher as plain settable state on top of the EDSVoucher base. It carries
 * party, series and executive codes, a call status with its sub-status and next action, several
 * remark strings, action and current dates, a list of EDSItem entries and a call number. Every
 * property reads and writes its own private field directly, with no checks, conversion or side
 * effects, so a value comes back exactly as it was set. Nothing here fixes an order of calls:
 * properties can be set in any sequence, and one never set keeps its type default.
 */
namespace Zalviria.Data.Store.Entities
{
    /// <summary>
    /// Inherits from EDSVoucher, so an instance also carries whatever state that base type defines
    /// alongside the fields below.
    /// </summary>
    public class EDSCallReceiptVoucher : EDSVoucher
    {
        private long m_PartyCode;
        private long m_SeriesCode;
        private long m_ExecutiveCode;
        private string m_ShortNaration;
        private long m_CallNextAction;
        private long m_CallSubStatus;
        /// <summary>
        /// The empty constructor does not assign this field, so it starts as the DSCallStatus value
        /// whose underlying number is 0.
        /// </summary>
        private Zalviria.Data.Store.Enumerations.DSCallStatus m_CallStatus;
        /// <summary>
        /// Held as int, while the other code fields here are long, so it cannot hold values beyond
        /// the Int32 range.
        /// </summary>
        private int m_Trantype;
        private long m_SourceType;
        private long m_CategoryType;
        private string m_CallReciptRemark;
        private string m_SuggestReciptRemark;
        private string m_ClosureRemark;
        private string m_CallAllocation;
        /// <summary>
        /// ActionDate and CurrentDate start as DateTime.MinValue, so the class cannot tell an unset
        /// date from one deliberately set to that value.
        /// </summary>
        private System.DateTime m_ActionDate;
        private System.DateTime m_CurrentDate;
        /// <summary>
        /// Starts null, so Items returns null until a list is assigned, and readers must check for
        /// null before enumerating.
        /// </summary>
        private System.Collections.Generic.IList<EDSItem> m_Items;
        private string m_CallNo;
        private string m_ActionTakenRemarks;

        /// <summary>
        /// Leaves every field at its default: 0 for the long and int codes, null for the strings
        /// and the item list, and DateTime.MinValue for both dates.
        /// </summary>
        public EDSCallReceiptVoucher()
        {
        }

        public long PartyCode
        {
            get
            {
                return this.m_PartyCode;
            }
            set
            {
                this.m_PartyCode = value;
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

        /// <summary>
        /// Stores the string as given, including null or empty, with no trimming or length check;
        /// the remark properties below behave the same way.
        /// </summary>
        public string ShortNaration
        {
            get
            {
                return this.m_ShortNaration;
            }
            set
            {
                this.m_ShortNaration = value;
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

        /// <summary>
        /// The setter accepts any value cast to DSCallStatus, including numbers that match no named
        /// member, because it stores the value without checking it.
        /// </summary>
        public Zalviria.Data.Store.Enumerations.DSCallStatus CallStatus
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

        public long SourceType
        {
            get
            {
                return this.m_SourceType;
            }
            set
            {
                this.m_SourceType = value;
            }
        }

        public long CategoryType
        {
            get
            {
                return this.m_CategoryType;
            }
            set
            {
                this.m_CategoryType = value;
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

        public string CallAllocation
        {
            get
            {
                return this.m_CallAllocation;
            }
            set
            {
                this.m_CallAllocation = value;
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

        public System.DateTime CurrentDate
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

        /// <summary>
        /// The setter keeps the caller's list reference, not a copy. Adding or removing EDSItem
        /// entries through either the original list or this property therefore changes the same
        /// collection.
        /// </summary>
        public System.Collections.Generic.IList<EDSItem> Items
        {
            get
            {
                return this.m_Items;
            }
            set
            {
                this.m_Items = value;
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
    }
}
