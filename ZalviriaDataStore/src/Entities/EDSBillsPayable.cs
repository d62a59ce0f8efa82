/*
 * Holds one payables report for a company and account as plain settable properties: a date range,
 * a status with its date, the bill list and summary figures. No member computes, validates or
 * links any other, so whatever fills an instance must keep the count and totals in step with
 * Bills.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSBillsPayable
    {
        public EDSBillsPayable()
        {
        }

        string m_CompanyName;

        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

        string m_AccountName;

        public string AccountName { get { return m_AccountName; } set { m_AccountName = value; } }

        /// <summary>
        /// FromDate and ToDate are not checked against each other, so a range that ends before it
        /// starts is kept as given.
        /// </summary>
        DateTime m_FromDate;

        public DateTime FromDate { get { return m_FromDate; } set { m_FromDate = value; } }

        DateTime m_ToDate;

        public DateTime ToDate { get { return m_ToDate; } set { m_ToDate = value; } }

        DateTime m_StatusDate;

        public DateTime StatusDate { get { return m_StatusDate; } set { m_StatusDate = value; } }

        DSBillStatus m_BillStatus;

        public DSBillStatus BillStatus { get { return m_BillStatus; } set { m_BillStatus = value; } }

        /// <summary>
        /// Left null by the constructor, so callers reading Bills must allow for null.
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
}
