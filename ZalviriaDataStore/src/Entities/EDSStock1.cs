/*
 * Extends EDSStockBase with opening, incoming, outgoing and closing quantities, each an
 * independent settable double.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStock1 : EDSStockBase
    {
        private double _OpeningStock;
        private double _IncomingStock;
        private double _OutgoingStock;
        /// <summary>
        /// Stored, not derived: no code here relates it to the other three quantities, and all four
        /// default to zero.
        /// </summary>
        private double _ClosingStock;

        public EDSStock1()
        {
        }

        public Double OpeningStock { get { return _OpeningStock; } set { _OpeningStock = value; } }
        public Double IncomingStock { get { return _IncomingStock; } set { _IncomingStock = value; } }
        public Double OutgoingStock { get { return _OutgoingStock; } set { _OutgoingStock = value; } }
        public Double ClosingStock { get { return _ClosingStock; } set { _ClosingStock = value; } }
    }
}
