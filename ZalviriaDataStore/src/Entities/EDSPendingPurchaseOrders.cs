/*
 * Groups company and account names, a FromDate/ToDate pair, a StatusDate, a DSOrderStatus and a
 * DSUnitType, a list of EDSOrder objects and three summary figures. Every member is set
 * independently. Nothing checks that FromDate comes before ToDate or that the orders fall within
 * that range.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPendingPurchaseOrders
    {
        public EDSPendingPurchaseOrders()
        {
        }

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        private string accountName;
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        private DateTime fromDate;
        public DateTime FromDate
        {
            get { return fromDate; }
            set { fromDate = value; }
        }

        private DateTime toDate;
        public DateTime ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }

        private DateTime statusDate;
        public DateTime StatusDate
        {
            get { return statusDate; }
            set { statusDate = value; }
        }

        private DSOrderStatus orderStatus;
        public DSOrderStatus OrderStatus
        {
            get { return orderStatus; }
            set { orderStatus = value; }
        }

        private DSUnitType unitType;
        public DSUnitType UnitType
        {
            get { return unitType; }
            set { unitType = value; }
        }

        /// <summary>
        /// Null until assigned, because the constructor creates no list.
        /// </summary>
        private IList<EDSOrder> orders;
        public IList<EDSOrder> Orders
        {
            get { return orders; }
            set { orders = value; }
        }

        /// <summary>
        /// OrderCount and the two totals below are plain fields and are not computed from Orders,
        /// so they can disagree with it unless they are set together. For example, orders with
        /// PendingQuantity 5 and 3 leave TotalPendingQuantity at 0 until something assigns 8.
        /// </summary>
        private int orderCount;
        public int OrderCount
        {
            get { return orderCount; }
            set { orderCount = value; }
        }

        private double totalPendingQuantity;
        public double TotalPendingQuantity
        {
            get { return totalPendingQuantity; }
            set { totalPendingQuantity = value; }
        }

        private double totalPendingAmount;
        public double TotalPendingAmount
        {
            get { return totalPendingAmount; }
            set { totalPendingAmount = value; }
        }
    }
}
