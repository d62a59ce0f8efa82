/*
 * Holds a day book result for one company: a date range, the transactions in it, and totals for
 * count, debits and credits. The totals are set separately from the list and are not recalculated
 * when it changes.
 */
#region NameSpaces

using System;
using System.Collections.Generic;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSDayBook
    {
        public EDSDayBook()
        {
        }
        string m_CompanyName;

        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

        DateTime m_FromDate;

        public DateTime FromDate { get { return m_FromDate; } set { m_FromDate = value; } }

        DateTime m_ToDate;

        public DateTime ToDate { get { return m_ToDate; } set { m_ToDate = value; } }

        IList<EDSTransaction> m_Transactions;
        public IList<EDSTransaction> Transactions { get { return m_Transactions; } set { m_Transactions = value; } }

        /// <summary>
        /// Stored as a double and set independently, so it need not equal Transactions.Count.
        /// </summary>
        double m_TransactionCount;

        public double TransactionCount { get { return m_TransactionCount; } set { m_TransactionCount = value; } }

        double m_TotalDebit;

        public double TotalDebit { get { return m_TotalDebit; } set { m_TotalDebit = value; } }

        double m_TotalCredit;

        public double TotalCredit { get { return m_TotalCredit; } set { m_TotalCredit = value; } }
    }
}
