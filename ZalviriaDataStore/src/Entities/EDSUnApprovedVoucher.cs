/*
 * Defines two parallel containers for unapproved items. One holds a list of EDSMasterEx records
 * and the other a list of EDSVoucherEx records, each alongside a company name and a
 * FromDate/ToDate range. Both are plain get/set property bags. Neither checks that FromDate is on
 * or before ToDate, or that the listed items fall inside that range.
 */
using System.Collections.Generic;
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSUnapprovedMaster
    {
        #region Constructor
        /// <summary>
        /// Sets nothing, so Masters is null rather than an empty list until a caller assigns one;
        /// code that adds to it or iterates over it must assign or check it first.
        /// </summary>
        public EDSUnapprovedMaster()
        {

        }
        #endregion

        #region Properties

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        /// <summary>
        /// FromDate and ToDate default to DateTime.MinValue and are stored independently of each
        /// other.
        /// </summary>
        private DateTime fromDate;
        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }

        private DateTime toDate;
        public DateTime ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }

        /// <summary>
        /// The setter keeps the caller's list reference itself, so changes made later through
        /// either reference are seen by both.
        /// </summary>
        private IList<EDSMasterEx> masters;
        public IList<EDSMasterEx> Masters
        {
            get { return masters; }
            set { masters = value; }
        }
        #endregion
    }

    /// <summary>
    /// Container to contain unapproved vouchers
    /// </summary>
    public class EDSUnapprovedVoucher
    {
        #region Constructor
        /// <summary>
        /// Like EDSUnapprovedMaster, this leaves Vouchers null and both dates at DateTime.MinValue
        /// until they are assigned.
        /// </summary>
        public EDSUnapprovedVoucher()
        {

        }
        #endregion

        #region Properties

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        private DateTime fromDate;
        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }

        private DateTime toDate;
        public DateTime ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }

        /// <summary>
        /// Stores the assigned list reference as is; a null list is accepted, and later changes
        /// through the caller's reference show up here.
        /// </summary>
        private IList<EDSVoucherEx> vouchers;
        public IList<EDSVoucherEx> Vouchers
        {
            get { return vouchers; }
            set { vouchers = value; }
        }

        #endregion
    }
}
