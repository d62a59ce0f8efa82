/*
 * Describes a stock analysis over a date range for a company and godown. It carries the unit type,
 * a list of EDSStock1 rows with period movements, an item count and a total quantity. All values
 * are only stored: nothing here sums the rows or checks that FromDate comes before ToDate.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStockAnalysis
    {
        private string _CompanyName;
        private string _GodownName;
        private DSUnitType _UnitType;
        private DateTime _FromDate;
        private DateTime _ToDate;
        /// <summary>
        /// Null until a caller assigns a list.
        /// </summary>
        private IList<EDSStock1> _Stocks;
        private Double _ItemCount;
        private Double _TotalQuantity;

        public EDSStockAnalysis()
        {
        }

        public string CompanyName { get { return _CompanyName; } set { _CompanyName = value; } }
        public string GodownName { get { return _GodownName; } set { _GodownName = value; } }
        public DSUnitType UnitType { get { return _UnitType; } set { _UnitType = value; } }
        public DateTime FromDate { get { return _FromDate; } set { _FromDate = value; } }
        public DateTime ToDate { get { return _ToDate; } set { _ToDate = value; } }
        public IList<EDSStock1> Stocks { get { return _Stocks; } set { _Stocks = value; } }
        public Double ItemCount { get { return _ItemCount; } set { _ItemCount = value; } }
        public Double TotalQuantity { get { return _TotalQuantity; } set { _TotalQuantity = value; } }
    }
}
