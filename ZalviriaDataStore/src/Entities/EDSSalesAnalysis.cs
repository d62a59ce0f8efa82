/*
 * Holds the result of a sales analysis as plain settable values: company, godown, master and item
 * names, a date range, totals, a list of EDSSale rows and a count. Nothing here computes the
 * totals or the count from the list, so whoever fills the object must keep them consistent.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    public class EDSSalesAnalysis
    {
        private string _CompanyName;
        private string _GodownName;
        private string _MasterName;
        private string _ItemName;
        private DateTime _FromDate;
        private DateTime _ToDate;
        private Double _TotalQuantity;
        private Double _TotalAmount;
        /// <summary>
        /// Stays null until assigned, because the empty constructor creates no list.
        /// </summary>
        private IList<EDSSale> _Sales;
        /// <summary>
        /// Kept apart from Sales, so its value need not match the list's size.
        /// </summary>
        private Int64 _SalesCount;

        public EDSSalesAnalysis()
        {
        }

        public string CompanyName { get { return _CompanyName; } set { _CompanyName = value; } }
        public string GodownName { get { return _GodownName; } set { _GodownName = value; } }
        public string MasterName { get { return _MasterName; } set { _MasterName = value; } }
        public string ItemName { get { return _ItemName; } set { _ItemName = value; } }
        public DateTime FromDate { get { return _FromDate; } set { _FromDate = value; } }
        public DateTime ToDate { get { return _ToDate; } set { _ToDate = value; } }
        public Double TotalQuantity { get { return _TotalQuantity; } set { _TotalQuantity = value; } }
        public Double TotalAmount { get { return _TotalAmount; } set { _TotalAmount = value; } }
        public IList<EDSSale> Sales { get { return _Sales; } set { _Sales = value; } }
        public Int64 SalesCount { get { return _SalesCount; } set { _SalesCount = value; } }
    }
}
