/*
 * Describes an issue voucher as an EDSInventoryVoucher subtype. The constructor stamps the
 * inherited Type with 11. Everything else is settable data: party code, godown code, a short
 * transaction type, an amount, transport details (Transport, GrNo, VechileNo, Station) and an item
 * list. Nothing here checks or derives values, so Amount holds whatever it was given and is not
 * summed from Items.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    public class EDSMaterialIssueVoucher : EDSInventoryVoucher
    {
        public EDSMaterialIssueVoucher()
        {
            // A constructor body runs before any object initializer, so Type is already 11 when
            // initializer assignments run.
            Type = 11;
        }

        private long partyCode;
        public long PartyCode
        {
            get { return partyCode; }
            set { partyCode = value; }
        }

        private short tranType;
        public short TranType
        {
            get { return tranType; }
            set { tranType = value; }
        }

        private long godownCode;
        public long GodownCode
        {
            get { return godownCode; }
            set { godownCode = value; }
        }

        private double amount;
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// Stays null until assigned, because the constructor creates no empty list; code that
        /// reads Items has to handle null.
        /// </summary>
        private IList<EDSItem> items;
        public IList<EDSItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        private string transport;
        public string Transport
        {
            get { return transport; }
            set { transport = value; }
        }

        private string grNo;
        public string GrNo
        {
            get { return grNo; }
            set { grNo = value; }
        }

        private string vechileNo;
        public string VechileNo
        {
            get { return vechileNo; }
            set { vechileNo = value; }
        }

        private string station;
        public string Station
        {
            get { return station; }
            set { station = value; }
        }
    }
}
