/*
 * Supplies one string-to-string dictionary per property, covering regular, stock status, payment
 * reminder, account ledger, pending order, PDC, sales analysis, service reminder and receivable
 * fields. Each getter opens a new DAL.DataField, reads one property, disposes the object and
 * returns the dictionary unchanged, so every read is a separate DAL call and nothing is cached.
 * Unlike most classes here, it neither derives from BALBase nor implements IDisposable. No getter
 * catches exceptions, so DAL failures reach the caller unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zalviria.Alert.Console.BAL
{
    public class DataField
    {
        #region Constructors

        public DataField()
        { }
        #endregion

        #region Properties

        /// <summary>
        /// XmlIgnore on each property keeps XmlSerializer from running these DAL-backed getters
        /// when a DataField is serialized.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> RegularFields
        {
            // The getters return a concrete Dictionary, not IDictionary as the other classes do.
            // The value is null only when the DAL returns null.
            get
            {
                Dictionary<string, string> regularFields = null;
                // The DAL object is disposed before the dictionary is returned, so the returned
                // dictionary must not depend on that object staying open.
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    regularFields = dataField.RegularFields;
                }
                return regularFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> StockStatusFields
        {
            get
            {
                Dictionary<string, string> stockStatusFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    stockStatusFields = dataField.StockStatusFields;
                }
                return stockStatusFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> PaymentReminderFields
        {
            get
            {
                Dictionary<string, string> paymentReminderFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    paymentReminderFields = dataField.PaymentReminderFields;
                }
                return paymentReminderFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> AccountLedgerFields
        {
            get
            {
                Dictionary<string, string> accountLedgerFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    accountLedgerFields = dataField.AccountLedgerFields;
                }
                return accountLedgerFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> PendingSaleOrderFields
        {
            get
            {
                Dictionary<string, string> pendingSaleOrderFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    pendingSaleOrderFields = dataField.PendingSaleOrderFields;
                }
                return pendingSaleOrderFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> PendingPurchaseOrderFields
        {
            get
            {
                Dictionary<string, string> pendingPurchaseOrderFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    pendingPurchaseOrderFields = dataField.PendingPurchaseOrderFields;
                }
                return pendingPurchaseOrderFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> PDCFields
        {
            get
            {
                Dictionary<string, string> pdcFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    pdcFields = dataField.PDCFields;
                }
                return pdcFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> SalesAnalysisFields
        {
            get
            {
                Dictionary<string, string> salesAnalysisFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    salesAnalysisFields = dataField.SalesAnalysisFields;
                }
                return salesAnalysisFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> ServiceReminderFields
        {
            get
            {
                Dictionary<string, string> serviceReminderFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    serviceReminderFields = dataField.ServiceReminderFields;
                }
                return serviceReminderFields;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> AmountReceivableFields
        {
            get
            {
                Dictionary<string, string> amountReceivableFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    amountReceivableFields = dataField.AmountReceivableFields;
                }
                return amountReceivableFields;
            }
        }

        /// <summary>
        /// The local variable reuses the name from PaymentReminderFields, but its value comes from
        /// the DAL's PaymentReminderGroupWiseFields member.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> PaymentReminderGroupWiseFields
        {
            get
            {
                Dictionary<string, string> paymentReminderFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    paymentReminderFields = dataField.PaymentReminderGroupWiseFields;
                }
                return paymentReminderFields;
            }
        }

        /// <summary>
        /// The local variable reuses the name from PDCFields, but its value comes from the DAL's
        /// PDCReminderGroupWiseFields member.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> PDCReminderGroupWiseFields
        {
            get
            {
                Dictionary<string, string> pdcFields = null;
                using (DAL.DataField dataField = new DAL.DataField())
                {
                    pdcFields = dataField.PDCReminderGroupWiseFields;
                }
                return pdcFields;
            }
        }

        #endregion
    }
}
