/*
 * Counterpart of EDSTransaction1 with a purchase amount. It extends EDSTransaction with a godown
 * code and name, which are set independently and never checked against each other.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSTransaction2 : EDSTransaction
    {
        private Double _PurchaseAmount;
        private Int64 _GodownCode;
        private String _GodownName;

        public EDSTransaction2()
        {
        }

        public Double PurchaseAmount { get { return _PurchaseAmount; } set { _PurchaseAmount = value; } }
        public Int64 GodownCode { get { return _GodownCode; } set { _GodownCode = value; } }
        public String GodownName { get { return _GodownName; } set { _GodownName = value; } }
    }
}
