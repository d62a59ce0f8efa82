/*
 * Holds one stock ledger's values as plain settable properties, with no logic: callers fill in
 * names, the date range, the transaction list and the totals, and nothing here checks that these
 * agree.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStockLedger
    {
        /// <summary>
        /// After construction, the strings and Transactions are null, the doubles are zero and both
        /// dates are DateTime.MinValue until a caller sets them.
        /// </summary>
        public EDSStockLedger() { }

        private string companyName;
        public string CompanyName { get { return companyName; } set { companyName = value; } }

        private string godownName;
        public string GodownName { get { return godownName; } set { godownName = value; } }

        private string itemName;
        public string ItemName { get { return itemName; } set { itemName = value; } }

        private string unitName;
        public string UnitName { get { return unitName; } set { unitName = value; } }

        private DSUnitType unitType;
        public DSUnitType UnitType { get { return unitType; } set { unitType = value; } }

        private DateTime fromDate;
        public DateTime FromDate { get { return fromDate; } set { fromDate = value; } }

        private DateTime toDate;
        public DateTime ToDate { get { return toDate; } set { toDate = value; } }

        /// <summary>
        /// The setter keeps the caller's list reference, so later changes to that list show through
        /// this property.
        /// </summary>
        private IList<EDSTransaction> transactions;
        public IList<EDSTransaction> Transactions { get { return transactions; } set { transactions = value; } }

        /// <summary>
        /// Held as a double and set on its own, so it need not match Transactions.Count.
        /// </summary>
        private double transactionCount;
        public double TransactionCount { get { return transactionCount; } set { transactionCount = value; } }

        private double openingStock;
        public double OpeningStock { get { return openingStock; } set { openingStock = value; } }

        private double totalStockIn;
        public double TotalStockIn { get { return totalStockIn; } set { totalStockIn = value; } }

        private double totalStockOut;
        public double TotalStockOut { get { return totalStockOut; } set { totalStockOut = value; } }

        /// <summary>
        /// Never derived from OpeningStock, TotalStockIn or TotalStockOut here; the caller must
        /// supply it.
        /// </summary>
        private double closingStock;
        public double ClosingStock { get { return closingStock; } set { closingStock = value; } }
    }
}
