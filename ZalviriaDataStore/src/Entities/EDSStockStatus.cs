/*
 * Describes stock on a single status date for a company and godown. It holds the unit type, a
 * DSStockQuantity value, a list of EDSStock rows with closing quantities, an item count and a
 * total. The class stores these values as given and derives none of them from the list.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStockStatus
    {
        private string _CompanyName;
        private string _GodownName;
        private DSUnitType _UnitType;
        private DSStockQuantity _StockQuantity;
        /// <summary>
        /// Defaults to DateTime.MinValue if never set.
        /// </summary>
        private DateTime _StatusDate;
        /// <summary>
        /// Null until assigned; the constructor creates no list.
        /// </summary>
        private IList<EDSStock> _Stocks;
        private Double _ItemCount;
        private Double _TotalQuantity;

        public EDSStockStatus()
        {
        }

        public string CompanyName { get { return _CompanyName; } set { _CompanyName = value; } }
        public string GodownName { get { return _GodownName; } set { _GodownName = value; } }
        public DSUnitType UnitType { get { return _UnitType; } set { _UnitType = value; } }
        public DSStockQuantity StockQuantity { get { return _StockQuantity; } set { _StockQuantity = value; } }
        public DateTime StatusDate { get { return _StatusDate; } set { _StatusDate = value; } }
        public IList<EDSStock> Stocks { get { return _Stocks; } set { _Stocks = value; } }
        public Double ItemCount { get { return _ItemCount; } set { _ItemCount = value; } }
        public Double TotalQuantity { get { return _TotalQuantity; } set { _TotalQuantity = value; } }
    }
}
