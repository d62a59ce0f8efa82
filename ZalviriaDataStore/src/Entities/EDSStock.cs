/*
 * Adds a closing stock quantity to the members inherited from EDSStockBase; it defaults to zero.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStock : EDSStockBase
    {
        private double _ClosingStock;

        public EDSStock()
        {
        }

        public Double ClosingStock { get { return _ClosingStock; } set { _ClosingStock = value; } }
    }
}
