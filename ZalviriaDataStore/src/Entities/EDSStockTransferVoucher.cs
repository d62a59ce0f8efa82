/*
 * Models a transfer voucher between two godowns identified by numeric codes, with an amount and
 * its EDSItem lines, built on EDSInventoryVoucher.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    public class EDSStockTransferVoucher : EDSInventoryVoucher
    {
        private long _FromGodownCode;
        private long _ToGodownCode;
        private Double _Amount;
        private IList<EDSItem> _Items;

        public EDSStockTransferVoucher()
        {
            // Gives every new instance the inherited Type value 5 before a caller sets any other
            // field.
            Type = 5;
        }

        public Int64 FromGodownCode { get { return _FromGodownCode; } set { _FromGodownCode = value; } }
        public Int64 ToGodownCode { get { return _ToGodownCode; } set { _ToGodownCode = value; } }
        public Double Amount { get { return _Amount; } set { _Amount = value; } }
        public IList<EDSItem> Items { get { return _Items; } set { _Items = value; } }
    }
}
