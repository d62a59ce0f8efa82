/*
 * Extends EDSTransaction with order-tracking fields: a due date, a reference number and a
 * reference code, item and unit names, and the quantity and amount still pending. The pending
 * values are stored as set, and the class does not derive them from the inherited Quantity or
 * Amount. EDSPendingPurchaseOrders collects these objects in its Orders list.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSOrder : EDSTransaction
    {
        public EDSOrder()
        {
        }

        /// <summary>
        /// DateTime is a value type, so an unset DueDate is DateTime.MinValue, not null.
        /// </summary>
        private DateTime dueDate;
        public DateTime DueDate
        {
            get { return dueDate; }
            set { dueDate = value; }
        }

        private string referenceNumber;
        public string ReferenceNumber
        {
            get { return referenceNumber; }
            set { referenceNumber = value; }
        }

        private long referenceCode;
        public long ReferenceCode
        {
            get { return referenceCode; }
            set { referenceCode = value; }
        }

        private string itemName;
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        private string unitName;
        public string UnitName
        {
            get { return unitName; }
            set { unitName = value; }
        }

        private double pendingQuantity;
        public double PendingQuantity
        {
            get { return pendingQuantity; }
            set { pendingQuantity = value; }
        }

        private double pendingAmount;
        public double PendingAmount
        {
            get { return pendingAmount; }
            set { pendingAmount = value; }
        }
    }
}
