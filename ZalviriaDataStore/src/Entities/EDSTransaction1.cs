/*
 * Extends EDSTransaction with a sale amount and the code and name of a godown. The code and name
 * are stored separately, so nothing keeps them matching.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSTransaction1 : EDSTransaction
    {
        private Double _SaleAmount;
        private Int64 _GodownCode;
        private String _GodownName;

        public EDSTransaction1()
        {
        }

        public Double SaleAmount { get { return _SaleAmount; } set { _SaleAmount = value; } }
        public Int64 GodownCode { get { return _GodownCode; } set { _GodownCode = value; } }
        public String GodownName { get { return _GodownName; } set { _GodownName = value; } }
    }
}
