/*
 * Holds one call report row: voucher number, call number, trantype and voucher code, call status,
 * open and closed sub-status codes with their name strings, and action-taken and closure remarks,
 * with Date and Time kept as separate DateTime values. It derives from EDSBase, so instances also
 * carry that base type's state. Each property is a plain read and write of its field, with no
 * checks and no link between a code and its name.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSCallReports : EDSBase
    {
        private System.DateTime m_Date;
        private System.DateTime m_Time;
        private string m_VoucherNumber;
        private string m_CallNo;
        private int m_Trantype;
        /// <summary>
        /// VoucherCode is int, matching EDSCallReceipts, while EDSCallReportVoucher identifies its
        /// record with a long Code.
        /// </summary>
        private int m_VoucherCode;
        /// <summary>
        /// The class does not tie the sub-status fields to CallStatus. The open and closed
        /// sub-status can both hold values at once, whatever the status is.
        /// </summary>
        private Enumerations.DSCallStatus m_CallStatus;
        private string m_ClosedCallSubStatusName;
        private long m_ClosedCallSubStatus;
        private long m_OpenCallSubStatus;
        private string m_OpenCallSubStatusName;
        /// <summary>
        /// ActionTakenRemark is singular here, whereas EDSCallReceiptVoucher and
        /// EDSCallReportVoucher name it ActionTakenRemarks, so copies between them must map the
        /// name explicitly.
        /// </summary>
        private string m_ActionTakenRemark;
        private string m_ClosureRemark;

        /// <summary>
        /// The empty constructor leaves Date and Time at DateTime.MinValue, the numeric codes at 0,
        /// CallStatus at its zero value and all strings null.
        /// </summary>
        public EDSCallReports()
        {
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

        public string ActionTakenRemark
        {
            get
            {
                return this.m_ActionTakenRemark;
            }
            set
            {
                this.m_ActionTakenRemark = value;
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
