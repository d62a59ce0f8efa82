/*
 * Holds one receivables report per company and account, with the same shape as the payables report
 * plus a print name; EDSBillsReceivable1 extends it with two balance figures. Every member is a
 * plain stored value, and counts, totals and balances are not derived from the bill list, so the
 * code that fills an instance decides them.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSBillsReceivable
    {
        public EDSBillsReceivable()
        {
        }

        string m_CompanyName;

        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

        string m_AccountName;

        public string AccountName { get { return m_AccountName; } set { m_AccountName = value; } }

        string m_AccountPrintName;

        public string AccountPrintName { get { return m_AccountPrintName; } set { m_AccountPrintName = value; } }

        DateTime m_FromDate;

        public DateTime FromDate { get { return m_FromDate; } set { m_FromDate = value; } }

        DateTime m_ToDate;

        public DateTime ToDate { get { return m_ToDate; } set { m_ToDate = value; } }

        DateTime m_StatusDate;

        public DateTime StatusDate { get { return m_StatusDate; } set { m_StatusDate = value; } }

        DSBillStatus m_BillStatus;

        public DSBillStatus BillStatus { get { return m_BillStatus; } set { m_BillStatus = value; } }

        /// <summary>
        /// Left null by the constructor; BillCount is a separate field, so it does not change when
        /// this list changes.
        /// </summary>
        IList<EDSBill> m_Bills;

        public IList<EDSBill> Bills { get { return m_Bills; } set { m_Bills = value; } }

        int m_BillCount;

        public int BillCount { get { return m_BillCount; } set { m_BillCount = value; } }

        double m_TotalAmount;

        public double TotalAmount { get { return m_TotalAmount; } set { m_TotalAmount = value; } }

        double m_PendingAmount;

        public double PendingAmount { get { return m_PendingAmount; } set { m_PendingAmount = value; } }
    }

    /// <summary>
    /// Adds LedgerBalance and AccountBalance to the base report; both start at 0, and nothing here
    /// compares or combines them.
    /// </summary>
    public class EDSBillsReceivable1 : EDSBillsReceivable
    {
        public EDSBillsReceivable1()
        {
        }

        double m_LedgerBalance;

        public double LedgerBalance { get { return m_LedgerBalance; } set { m_LedgerBalance = value; } }

        double m_AccountBalance;

        public double AccountBalance { get { return m_AccountBalance; } set { m_AccountBalance = value; } }
    }
}
