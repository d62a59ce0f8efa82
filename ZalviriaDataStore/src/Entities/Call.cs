/*
 * Plain data holders for call records, with no behaviour beyond storing what callers assign.
 * EDSCall groups a list of EDSCallReceipts and a list of EDSCallReports. EDSCallAllocations
 * carries one allocation row and can nest a full EDSCallInfo in CallDetail. Several values, such
 * as call number, executive and contact, exist on both levels, and nothing links the two copies,
 * so whoever fills them must keep them consistent. Every constructor is empty, so reference fields
 * start null and numeric, date and boolean fields start at their type defaults.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    /// <summary>
    /// A container with only two list properties. A new instance has both lists null, so readers
    /// must check before enumerating or adding to them.
    /// </summary>
    public class EDSCall
    {

        #region "Constructor"
        public EDSCall()
        {
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Backing store for ReceiptsList. The setter keeps the caller's list reference, so later
        /// changes made through that list show through this property.
        /// </summary>
        private IList<EDSCallReceipts> _ReceiptsList;

        public IList<EDSCallReceipts> ReceiptsList
        {
            get { return _ReceiptsList; }
            set { _ReceiptsList = value; }
        }

        /// <summary>
        /// Like the receipts list, this is null until assigned and is stored by reference.
        /// </summary>
        private IList<EDSCallReports> _ReportsList;

        public IList<EDSCallReports> ReportsList
        {
            get { return _ReportsList; }
            set { _ReportsList = value; }
        }

        #endregion


    }

    /// <summary>
    /// One allocation row for a call. Its flat fields describe the allocation and its voucher,
    /// while CallDetail can hold the full call record alongside them.
    /// </summary>
    public class EDSCallAllocations
    { 
        #region "Constructor"

        public EDSCallAllocations()
        {
        }

        #endregion

       
        #region "Properties"

        private string _CompanyName;

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        private string _VoucherNumber;

        public string VoucherNumber
        {
            get { return _VoucherNumber; }
            set { _VoucherNumber = value; }
        }

        /// <summary>
        /// Trantype and VoucherCode are int, while the other codes in this class are long, so
        /// values beyond int range cannot be stored here.
        /// </summary>
        private int _Trantype;

        public int Trantype
        {
            get { return _Trantype; }
            set { _Trantype = value; }
        }

        private int _VoucherCode;

        public int VoucherCode
        {
            get { return _VoucherCode; }
            set { _VoucherCode = value; }
        }

        private string _CallSubStatusName;

        public string CallSubStatusName
        {
            get { return _CallSubStatusName; }
            set { _CallSubStatusName = value; }
        }

        /// <summary>
        /// The sub status code and name are stored independently. Setting one neither looks up nor
        /// changes the other.
        /// </summary>
        private long _CallSubStatusCode;

        public long CallSubStatusCode
        {
            get { return _CallSubStatusCode; }
            set { _CallSubStatusCode = value; }
        }

        /// <summary>
        /// Date and Time are two separate DateTime values that nothing here combines. Both read
        /// DateTime.MinValue until set.
        /// </summary>
        private DateTime _Date;

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        private DateTime _Time;

        public DateTime Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
        
        /// <summary>
        /// EDSCallInfo also has a CallNo. These are separate fields and are not synchronised.
        /// </summary>
        private string _CallNo;

        public string CallNo
        {
            get { return _CallNo; }
            set { _CallNo = value; }
        }

        /// <summary>
        /// The next action is held here and again as NextActionCode and NextActionName inside
        /// CallDetail. The class copies neither into the other.
        /// </summary>
        private long _CallNextActionCode;
        public long CallNextActionCode
        {
            get { return _CallNextActionCode; }
            set { _CallNextActionCode = value; }
        }

        private string _CallNextActionName;
        public string CallNextActionName
        {
            get { return _CallNextActionName; }
            set { _CallNextActionName = value; }
        }

        private long _ContactOrPartyCode;

        public long ContactOrPartyCode
        {
            get { return _ContactOrPartyCode; }
            set { _ContactOrPartyCode = value; }
        }

        private string _ContactOrPartyName;

        public string ContactOrPartyName
        {
            get { return _ContactOrPartyName; }
            set { _ContactOrPartyName = value; }
        }
        
        /// <summary>
        /// The executive code and name also exist on EDSCallInfo, so the two levels must be filled
        /// separately.
        /// </summary>
        private long _ExecutiveCode;

        public long ExecutiveCode
        {
            get { return _ExecutiveCode; }
            set { _ExecutiveCode = value; }
        }


        private string _ExecutiveName;

        public string ExecutiveName
        {
            get { return _ExecutiveName; }
            set { _ExecutiveName = value; }
        }

        private DateTime _ActionDate;

        public DateTime ActionDate
        {
            get { return _ActionDate; }
            set { _ActionDate = value; }
        }

        private DateTime _ActionTime;

        public DateTime ActionTime
        {
            get { return _ActionTime; }
            set { _ActionTime = value; }
        }

        /// <summary>
        /// The nested call record is null until a caller assigns one, so code reaching through
        /// CallDetail needs a null check.
        /// </summary>
        private EDSCallInfo _CallDetail;

        public EDSCallInfo CallDetail
        {
            get { return _CallDetail; }
            set { _CallDetail = value; }
        }

        #endregion

    }

    /// <summary>
    /// The full record of one call: number, next action, allocation, executive, creation, remarks,
    /// series and contact. It stands alone or serves as the CallDetail of an allocation.
    /// </summary>
    public class EDSCallInfo
    {
        #region "Constructor"

        public EDSCallInfo()
        {
        }

        #endregion

        #region "Properties"
        
        private string _CallNo;

        public string CallNo
        {
            get { return _CallNo; }
            set { _CallNo = value; }
        }

        /// <summary>
        /// NextActionCode and NextActionName are independent fields. The code reads 0 and the name
        /// null until set.
        /// </summary>
        private long _NextActionCode;
        public long NextActionCode
        {
            get { return _NextActionCode; }
            set { _NextActionCode = value; }
        }

        private string _NextActionName;
        public string NextActionName
        {
            get { return _NextActionName; }
            set { _NextActionName = value; }
        }

        /// <summary>
        /// The next action, the allocation and the creation moment are each split into a date
        /// property and a time property. Nothing here joins or checks the pairs.
        /// </summary>
        private DateTime _NextActionDate;

        public DateTime NextActionDate
        {
            get { return _NextActionDate; }
            set { _NextActionDate = value; }
        }

        private DateTime _NextActionTime;

        public DateTime NextActionTime
        {
            get { return _NextActionTime; }
            set { _NextActionTime = value; }
        }

        private DateTime _Allocationdate;

        public DateTime Allocationdate
        {
            get { return _Allocationdate; }
            set { _Allocationdate = value; }
        }

        private DateTime _AllocationTime;
        public DateTime AllocationTime
        {
            get { return _AllocationTime; }
            set { _AllocationTime = value; }
        }

        private long _ExecutiveCode;

        public long ExecutiveCode
        {
            get { return _ExecutiveCode; }
            set { _ExecutiveCode = value; }
        }

        private string _ExecutiveName;

        public string ExecutiveName
        {
            get { return _ExecutiveName; }
            set { _ExecutiveName = value; }
        }

        private DateTime _CreationDate;

        public DateTime CreationDate
        {
            get { return _CreationDate; }
            set { _CreationDate = value; }
        }
        
        private DateTime _CreationTime;

        public DateTime CreationTime
        {
            get { return _CreationTime; }
            set { _CreationTime = value; }
        }

        /// <summary>
        /// Two free-text remarks are kept apart, one for the receipt and one for the action. Both
        /// are null until set.
        /// </summary>
        private string _ReceiptRemark;

        public string ReceiptRemark
        {
            get { return _ReceiptRemark; }
            set { _ReceiptRemark = value; }
        }

        private string _ActionRemark;

        public string ActionRemark
        {
            get { return _ActionRemark; }
            set { _ActionRemark = value; }
        }

        /// <summary>
        /// The series is stored as a code plus a name, like the other lookups, with no check that
        /// the two match.
        /// </summary>
        private long _SeriesCode;

        public long SeriesCode
        {
            get { return _SeriesCode; }
            set { _SeriesCode = value; }
        }

        private string _SeriesName;

        public string SeriesName
        {
            get { return _SeriesName; }
            set { _SeriesName = value; }
        }

        private long _ContactOrPartyCode;

        public long ContactOrPartyCode
        {
            get { return _ContactOrPartyCode; }
            set { _ContactOrPartyCode = value; }
        }

        private string _ContactOrPartyName;

        public string ContactOrPartyName
        {
            get { return _ContactOrPartyName; }
            set { _ContactOrPartyName = value; }
        }
        
        #endregion

    }
}
