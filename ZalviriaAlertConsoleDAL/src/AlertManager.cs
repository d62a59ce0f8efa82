/*
 * Forwards alert operations from the console to a remote data service and supplies the fixed
 * enum-and-label lists that the console's pickers bind to. Each service method reads the cached
 * data-service URL, puts this machine's name into it, and runs one IDataService call through
 * ServiceHelper. A lambda writes the result into a local variable that the method returns. Every
 * failure is logged and then rethrown as one of three console exceptions: the service's own fault
 * message, a fixed "could not connect" message with code 105, or a DatabaseException carrying a
 * code for that operation. The class holds no fields, so calls need no set order.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using Zalviria.Win.Core.Utilities;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Exceptions;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;


namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Instances hold no state. Any number can be created, and calls may run in any order, because
    /// each method builds its URL and service call from scratch.
    /// </summary>
    public class AlertManager : DALBase, IDisposable
    {
        #region Constructors
        /// <summary>
        /// Create an instance of AlertManager.
        /// </summary>
        public AlertManager()
            : base()
        {
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// The body is empty because the class owns nothing to release. Using-blocks around an
        /// AlertManager therefore have no effect.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// XmlIgnore keeps these lookup properties out of any XML serialization of the manager.
        /// Each one returns only display data.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<AlertSubType, string>> AlertSubTypes
        {
            get
            {
                // Every read builds a new list, so changes a caller makes to one result never show
                // up in the next read.
                return ListAlertSubType();
            }
        }

        [XmlIgnore]
        public List<KeyValuePair<AlertType, string>> AlertTypes
        {
            get
            {
                // Both labels are the plain enum names, so no underscore replacement is needed
                // here.
                return ListAlertype();
            }
        }

        [XmlIgnore]
        public List<KeyValuePair<bool, string>> TimePeriodStatus
        {
            get
            {
                // A caller binding by index gets true ("Yes") at position 0 and false ("No") at
                // position 1.
                return ListTimePeriodStatus();
            }
        }

        [XmlIgnore]
        public List<KeyValuePair<StockQuantity, string>> StockQuantities
        {
            get
            {
                // The list holds four entries, and All comes last after the three comparison
                // options.
                return ListStockQuantity();
            }
        }

        [XmlIgnore]
        public List<KeyValuePair<SalesAnalysis, string>> SaleAnalysis
        {
            get
            {
                // The entries are Itemwise, then Partywise, with each enum name used unchanged as
                // its label.
                return ListSalesAnalysis();
            }
        }

        [XmlIgnore]
        public List<KeyValuePair<AnalysisRange, string>> AnalysisRanges
        {
            get
            {
                // The entries are Days, MTD and YTD in that order, each labelled with its enum
                // name.
                return ListAnalysisRange();
            }
        }
        /// <summary>
        /// List all the alert sub types
        /// </summary>
        private List<KeyValuePair<AlertSubType, string>> ListAlertSubType()
        {
            // The list order is the order shown to the user. Underscores become spaces for display
            // only, while the key stays the enum value; for example Payment_Reminder is shown as
            // "Payment Reminder".
            return new List<KeyValuePair<AlertSubType, string>>()
            {
                new KeyValuePair<AlertSubType, string>(AlertSubType.Regular, AlertSubType.Regular.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Payment_Reminder, AlertSubType.Payment_Reminder.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Payment_Reminder_Group_Wise, AlertSubType.Payment_Reminder_Group_Wise.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.PDC_Reminder, AlertSubType.PDC_Reminder.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.PDC_Reminder_Group_Wise, AlertSubType.PDC_Reminder_Group_Wise.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Stock_Status, AlertSubType.Stock_Status.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Pending_Sale_Order, AlertSubType.Pending_Sale_Order.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Pending_Purchase_Order, AlertSubType.Pending_Purchase_Order.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Account_Ledger, AlertSubType.Account_Ledger.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Sales_Analysis, AlertSubType.Sales_Analysis.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Service_Reminder, AlertSubType.Service_Reminder.ToString().Replace("_"," ")),
                new KeyValuePair<AlertSubType, string>(AlertSubType.Amount_Receivable, AlertSubType.Amount_Receivable.ToString().Replace("_"," "))
            };
        }
        /// <summary>
        /// List all the alert types
        /// </summary>
        private List<KeyValuePair<AlertType, string>> ListAlertype()
        {
            // The key carries the enum value back to the caller, and the string is only for
            // display.
            return new List<KeyValuePair<AlertType, string>>()
            {
                new KeyValuePair<AlertType, string>(AlertType.Email,AlertType.Email.ToString()),
                new KeyValuePair<AlertType, string>(AlertType.SMS,AlertType.SMS.ToString()),
            };
        }
        /// <summary>
        /// List the time period of status.
        /// </summary>
        private List<KeyValuePair<bool, string>> ListTimePeriodStatus()
        {
            // The keys are booleans rather than an enum, so a bound control yields true or false
            // directly.
            return new List<KeyValuePair<bool, string>>()
            {
                new KeyValuePair<bool, string>(true,"Yes"),
                new KeyValuePair<bool, string>(false,"No")
            };
        }
        /// <summary>
        /// List the stock quantities.
        /// </summary>
        private List<KeyValuePair<StockQuantity, string>> ListStockQuantity()
        {
            // The three comparison entries lose their underscores, so Greater_Than is shown as
            // "Greater Than".
            return new List<KeyValuePair<StockQuantity, string>>()
            {
                new KeyValuePair<StockQuantity, string>(StockQuantity.Greater_Than, StockQuantity.Greater_Than.ToString().Replace('_', ' ')),
                new KeyValuePair<StockQuantity, string>(StockQuantity.Equals_To, StockQuantity.Equals_To.ToString().Replace('_', ' ')),
                new KeyValuePair<StockQuantity, string>(StockQuantity.Less_Than, StockQuantity.Less_Than.ToString().Replace('_', ' ')),
                new KeyValuePair<StockQuantity, string>(StockQuantity.All,StockQuantity.All.ToString())
            };
        }
        /// <summary>
        /// List the sales analysis options.
        /// </summary>
        private List<KeyValuePair<SalesAnalysis, string>> ListSalesAnalysis()
        {
            return new List<KeyValuePair<SalesAnalysis, string>>()
            {
                new KeyValuePair<SalesAnalysis, string>(SalesAnalysis.Itemwise,SalesAnalysis.Itemwise.ToString()),
                new KeyValuePair<SalesAnalysis, string>(SalesAnalysis.Partywise,SalesAnalysis.Partywise.ToString())
            };
        }
        /// <summary>
        /// List the analysis range lists
        /// </summary>
        private List<KeyValuePair<AnalysisRange, string>> ListAnalysisRange()
        {
            // The labels stay as written in the enum, so MTD and YTD keep their upper-case form.
            return new List<KeyValuePair<AnalysisRange, string>>()
            {
                new KeyValuePair<AnalysisRange, string>(AnalysisRange.Days,AnalysisRange.Days.ToString()),
                new KeyValuePair<AnalysisRange, string>(AnalysisRange.MTD,AnalysisRange.MTD.ToString()),
                new KeyValuePair<AnalysisRange, string>(AnalysisRange.YTD,AnalysisRange.YTD.ToString())
            };
        }
        #endregion

        #region Methods
        /// <summary>
        /// Save new alert by sending new to alert service.
        /// </summary>
        /// <returns>Saved item id.</returns>
        public Int64 Save(EEmailAlert alert)
        {
            // The ID stays 0 unless the service delegate runs and assigns the id that the service
            // returns.
            Int64 ID = 0;
            try
            {
                // The cached URL is used as a format string. Any {0} in it becomes this machine's
                // name. A URL with a stray brace makes string.Format throw a FormatException, and
                // a null URL makes it throw an ArgumentNullException. Both are SystemExceptions,
                // so they come out as the code 105 connection message below.
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The lambda captures ID by closure, so the value assigned inside it is what the
                // method returns after Call completes.
                ServiceHelper<IDataService>.Call(service =>
                {
                    ID = service.Save(alert);

                }, url);
            }
            catch (FaultException fex)
            {
                // This catch must stay ahead of the SystemException catch. FaultException derives
                // from System.ServiceModel.CommunicationException, which is a SystemException, so
                // it would otherwise get the generic connection message. The exception thrown here
                // is the console's CommunicationException alias, and only the fault's message text
                // is kept.
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                // Any SystemException lands here, not just a network failure; a timeout, a format
                // error or a null reference all count. The caller gets code 105 and a fixed
                // message, and the original details survive only in the log.
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                // Only exceptions outside the SystemException hierarchy reach this catch. They are
                // reported with the operation's own ExceptionCodes value.
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_SAVE_ALERT_EXCEPTION_CODE, "Error while saving alert through service.");
            }
            return ID;
        }
        /// <summary>
        /// Get a new description
        /// </summary>
        public String GetNewDescription(Int64 id)
        {
            // The result starts as an empty string rather than null, so a caller gets "" if the
            // delegate never assigns it.
            string newDescription = string.Empty;
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The id is passed to the service unchanged. The new description text comes
                    // entirely from the service.
                    newDescription = service.GetNewDescription(id);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // A non-communication failure here is reported with the save-alert code and
                // message, the same as in Save.
                throw new DatabaseException((int)ExceptionCodes.DAL_SAVE_ALERT_EXCEPTION_CODE, "Error while saving alert through service.");
            }
            return newDescription;
        }
        /// <summary>
        /// Get an Alert info
        /// </summary>
        /// <param name="id">Id of the alert</param>
        /// <returns>EEmailAlert</returns>
        public EEmailAlert Get(Int64 id, bool isDraft)
        {
            // The result stays null unless the delegate assigns it, so callers must handle a null
            // alert.
            EEmailAlert data = null;
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The isDraft flag is passed to the service unchanged along with the id. Which
                    // record the service reads for each value is decided there.
                    data = service.Get(id, isDraft);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105,"Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Get and List share the load-alert code, so a caller cannot tell from the code
                // alone which of them failed.
                throw new DatabaseException((int)ExceptionCodes.DAL_LOAD_ALERT_EXCEPTION_CODE, "Error while loading alert through service.");
            }
            return data;
        }
        /// <summary>
        /// List the alerts
        /// </summary>
        /// <param name="filerValue">Filter value</param>
        /// <returns>List of alerts</returns>
        public List<EEmailAlert> List(Int32 filerValue)
        {
            // The result starts as null rather than an empty list. A caller sees null if the
            // delegate never assigns it, or if the service itself returns null.
            List<EEmailAlert> alerts = null;
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The filter integer goes to the service as is. Its meaning is defined by the
                    // service, not by this method.
                    alerts = service.List(filerValue);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_LOAD_ALERT_EXCEPTION_CODE, "Error while loading alert through service.");
            }
            return alerts;
        }
        /// <summary>
        /// Delete existing Alert
        /// </summary>
        /// <param name="id">Id of the Alert</param>
        public void Delete(Int64 id, bool isDraft)
        {
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Nothing is returned, so a successful return only means the call raised no
                    // exception. The id and isDraft pair is forwarded unchanged.
                    service.Delete(id, isDraft);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The delete-specific code lets the console tell a failed delete apart from a
                // failed save or load.
                throw new DatabaseException((int)ExceptionCodes.DAL_DELETE_ALERT_EXCEPTION_CODE, "Error while deleting alert through service.");
            }
        }

        /// <summary>
        /// Send the alert mail instantly.
        /// </summary>
        /// <param name="id">Id of the Alert</param>
        public void SendAlert(Int64 id)
        {
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // SendInstantMail takes only the id, with no draft flag, unlike Delete and
                    // UpdateStatus.
                    service.SendInstantMail(id);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures outside communication get the sending code, separate from the save and
                // load codes.
                throw new DatabaseException((int)ExceptionCodes.DAL_SENDING_ALERT_EXCEPTION_CODE, "Error while sending mail through service.");
            }
        }
        /// <summary>
        /// Updates Status of existing Alert
        /// </summary>
        /// <param name="id">Id of the Alert</param>
        public void UpdateStatus(Int64 id, bool isDraft, bool enabled)
        {
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The enabled flag is the new status the service is asked to store for the
                    // record that id and isDraft select.
                    service.UpdateStatus(id, isDraft, enabled);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_UPDATE_STATUS_EXCEPTION_CODE, "Error while updating status through service.");
            }
        }
        /// <summary>
        /// Serialize alert object.
        /// </summary>
        public string Serialize(EEmailAlert alert)
        {
            // Serialization runs locally without the data service, so a failure can only reach the
            // general catch below.
            string serializedString = string.Empty;
            try
            {
                // Whatever WinUtility.Serialize throws, including SystemExceptions, is logged and
                // rethrown as a DatabaseException with the serialize code, not as a connection
                // error.
                serializedString = WinUtility.Serialize<EEmailAlert>(alert);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_SERIALIZE_DATA_EXCEPTION_CODE, "Error while serialize data.");
            }
            return serializedString;
        }

        /// <summary>
        /// This is the list counterpart of Serialize. It follows the same rule: any exception
        /// becomes a DatabaseException with the serialize code.
        /// </summary>
        public string Serialize<T>(List<T> data)
        {
            string serializedString = string.Empty;
            try
            {
                // The type argument T is passed straight to WinUtility.SerializeList, and this
                // method adds no constraint on T.
                serializedString = WinUtility.SerializeList<T>(data);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCodes.DAL_SERIALIZE_DATA_EXCEPTION_CODE, "Error while serialize data.");
            }
            return serializedString;
        }

        /// <summary>
        /// Check if the desc already exists in the database.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            // The flag defaults to false, so the method reports "does not exist" unless the
            // delegate assigns a result.
            bool isDescExists=false;
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The description is passed to the service unchanged. The check is done by the
                    // service, not locally.
                    isDescExists = service.IsAlertDescriptionExist(desc);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // As in GetNewDescription, non-communication failures here carry the save-alert
                // code and message.
                throw new DatabaseException((int)ExceptionCodes.DAL_SAVE_ALERT_EXCEPTION_CODE, "Error while saving alert through service.");
            }
            return isDescExists;
        }

        /// <summary>
        /// Updates document file of existing Alert
        /// </summary>
        /// <param name="id">Id of the Alert</param>
        public void UpdateDocumentFile(Int64 id, bool isDraft,string documentFile)
        {
            try
            {
                string url = string.Format(Zalviria.Alert.Console.Common.Caching.Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The documentFile string is forwarded as given, together with the id and
                    // isDraft that select the record to update.
                    service.UpdateDocumentFile(id, isDraft, documentFile);

                }, url);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException SEx)
            {
                LogHelper.WriteLog(SEx);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The document-file code keeps this failure apart from the status-update and save
                // codes used elsewhere.
                throw new DatabaseException((int)ExceptionCodes.DAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE, "Error while updating document file through service.");
            }

        }
        #endregion

    }
}
