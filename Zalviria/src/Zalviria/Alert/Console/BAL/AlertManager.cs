/*
 * Business-layer wrapper over the data-layer AlertManager for email alerts. Each public member
 * opens a new DAL.AlertManager in a using block, makes one call on it, disposes it and returns the
 * result unchanged, so no state is carried between calls and members can be called in any order.
 * The lookup-list properties let DAL exceptions through untouched. The methods log every exception
 * with LogHelper, then either rethrow it (communication and license errors) or replace it with a
 * BusinessException whose numeric code names the failed operation. Save and SendAlert check the
 * license edition before touching the data layer.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.License;
using Zalviria.Alert.License.Exceptions;
using Zalviria.Logging;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Holds no fields. The DAL objects it uses are created and disposed inside each member, so
    /// disposing an instance of this class releases nothing.
    /// </summary>
    public class AlertManager : BALBase, IDisposable
    {
        #region constructors
        public AlertManager()
        {

        }
        #endregion

        #region Public Properties
        /// <summary>
        /// XmlSerializer reads public list properties even when they have no setter. This attribute
        /// keeps serializing an AlertManager from triggering a DAL lookup for this list.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<AlertSubType, string>> AlertSubType
        {
            // There is no try/catch here. A DAL failure reaches the caller as the original
            // exception, without being logged or wrapped in a BusinessException.
            get
            {
                List<KeyValuePair<AlertSubType, string>> alertSubTypes = null;
                // Every read of the property builds and disposes a new DAL object, so reading it
                // twice queries twice. Callers needing the list repeatedly should keep the
                // returned reference.
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alertSubTypes = alertManager.AlertSubTypes;
                }
                return alertSubTypes;
            }
        }

        /// <summary>
        /// Same pattern as AlertSubType: one DAL round trip per read and unwrapped exceptions. The
        /// list pairs each AlertType with its display string.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<AlertType, string>> Alertype
        {

            get
            {
                List<KeyValuePair<AlertType, string>> alerttypes = null;
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alerttypes = alertManager.AlertTypes;
                }
                return alerttypes;
            }
        }

        /// <summary>
        /// Pairs true and false with their display text, as the DAL supplies them. It is read fresh
        /// on every access.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<bool, string>> TimePeriodStatus
        {
            get
            {
                List<KeyValuePair<bool, string>> timeperiodsStatu = null;
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    timeperiodsStatu = alertManager.TimePeriodStatus;
                }
                return timeperiodsStatu;
            }
        }


        /// <summary>
        /// Lookup of StockQuantity values and labels. Each get opens and disposes its own DAL
        /// object.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<StockQuantity, string>> StockQuantities
        {
            get
            {
                List<KeyValuePair<StockQuantity, string>> stockquantities = null;
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    stockquantities = alertManager.StockQuantities;
                }
                return stockquantities;
            }
        }

        /// <summary>
        /// Lookup of SalesAnalysis values and labels, fetched on each read with no caching.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<SalesAnalysis, string>> SaleAnalysis
        {
            get
            {
                List<KeyValuePair<SalesAnalysis, string>> saleAnalysis = null;
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    saleAnalysis = alertManager.SaleAnalysis;
                }
                return saleAnalysis;
            }
        }

        /// <summary>
        /// Lookup of AnalysisRange values and labels. Like the other properties, DAL errors are not
        /// logged or wrapped here.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<AnalysisRange, string>> AnalysisRanges
        {
            get
            {
                List<KeyValuePair<AnalysisRange, string>> analysisRanges = null;
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    analysisRanges = alertManager.AnalysisRanges;
                }
                return analysisRanges;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the id that DAL.Save returns for the stored alert. It never returns the initial
        /// 0 after a failure, because every failure path throws.
        /// </summary>
        public long Save(EEmailAlert alert)
        {
            long id = 0;
            try
            {
                // The license check runs before the data layer is opened, so on the Trial edition
                // nothing is written.
                if (LicenseManager.Instance.Edition.Equals(License.Enumerations.Edition.Trial))
                {
                    string message = "Zalviria Alert is not licensed.\r\n\r\nPlease activate the product before you start using it.";
                    LicenseException base_ex = new LicenseException(108, message);
                    // This throw is inside the try, so the LicenseException handler below catches
                    // it, logs it and rethrows it unchanged. The caller receives code 108 and this
                    // message.
                    throw base_ex;
                }
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    id = alertManager.Save(alert);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                // Communication failures are logged and rethrown as the same exception type rather
                // than converted. The caller can therefore tell them apart from BusinessException.
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Alert.License.Exceptions.LicenseException lexc)
            {
                // License errors keep their own type and code (108 for the Trial check above)
                // after being logged.
                LogHelper.WriteLog(lexc);
                throw lexc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                // A database failure is replaced by BusinessException 350. The original details
                // survive only in the log.
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Any other exception also becomes code 350, so callers cannot tell a database
                // error from an unexpected one by the code alone.
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            return id;
        }



        /// <summary>
        /// Asks the DAL for a description for the given id and returns it unchanged.
        /// </summary>
        public string GetNewDescription(long id)
        {
            string desc = string.Empty;
            try
            {
                // Unlike most methods here, this one has no CommunicationException handler. Such
                // an exception falls to the general catch and surfaces as BusinessException 350
                // with the saving-alert message.
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    desc = alertManager.GetNewDescription(id);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            return desc;
        }



        /// <summary>
        /// filerValue is passed to the DAL unchanged. How the number filters the alerts is decided
        /// there.
        /// </summary>
        public List<EEmailAlert> List(int filerValue)
        {
            List<EEmailAlert> alerts = null;
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    // Whatever the DAL returns, including a null or empty list, is returned as is.
                    alerts = alertManager.List(filerValue);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(351, "Error while loading alerts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(351, "Error while loading alerts.");
            }
            return alerts;
        }

        /// <summary>
        /// id together with isDraft is handed to the DAL to pick the record. Load failures use code
        /// 351, the same as List.
        /// </summary>
        public EEmailAlert Get(long id, bool isDraft)
        {
            EEmailAlert alert = null;
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alert = alertManager.Get(id, isDraft);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(351, "Error while loading alerts.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(351, "Error while loading alerts.");
            }
            return alert;
        }





        /// <summary>
        /// Deletion is keyed by id plus isDraft, matching Get. Failures other than communication
        /// errors become code 352.
        /// </summary>
        public void Delete(long id, bool isDraft)
        {
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alertManager.Delete(id, isDraft);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(352, "Error while deleting alert.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(352, "Error while deleting alert.");
            }
        }


        /// <summary>
        /// Same Trial-edition gate as Save. On Trial the DAL send is never reached and
        /// LicenseException 108 propagates after logging.
        /// </summary>
        public void SendAlert(long id)
        {
            try
            {
                if (LicenseManager.Instance.Edition.Equals(License.Enumerations.Edition.Trial))
                {
                    string message = "Zalviria Alert is not licensed.\r\n\r\nPlease activate the product before you start using it.";
                    LicenseException base_ex = new LicenseException(108, message);
                    throw base_ex;
                }
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alertManager.SendAlert(id);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Alert.License.Exceptions.LicenseException lexc)
            {
                LogHelper.WriteLog(lexc);
                throw lexc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                // Both database and unexpected failures during sending map to code 360.
                throw new Zalviria.Win.Core.Exceptions.BusinessException(360, "Error while sending alert.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(360, "Error while sending alert.");
            }
        }


        /// <summary>
        /// Sets the enabled flag for the alert chosen by id and isDraft. Errors map to code 356.
        /// </summary>
        public void UpdateStatus(long id, bool isDraft, bool enabled)
        {
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alertManager.UpdateStatus(id, isDraft, enabled);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(356, "Error while updating status.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(356, "Error while updating status.");
            }
        }

        /// <summary>
        /// Returns the DAL's answer on whether the description is already in use. Failures are
        /// reported with the saving-alert code 350 and message.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            bool exist = false;
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    exist = alertManager.IsDescriptionExist(desc);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(350, "Error while saving alert.");
            }
            return exist;
        }



        /// <summary>
        /// Stores documentFile against the alert chosen by id and isDraft. Errors map to code 361.
        /// </summary>
        public void UpdateDocumentFile(long id, bool isDraft, string documentFile)
        {
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    alertManager.UpdateDocumentFile(id, isDraft, documentFile);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(361, "Error while updating document file.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(361, "Error while updating document file.");
            }
        }

        /// <summary>
        /// Serialization is delegated to a DAL object as well, so a DAL object is opened even for
        /// this call. Any non-communication failure becomes code 276.
        /// </summary>
        public string Serialize(EEmailAlert alert)
        {
            string xml = string.Empty;
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    xml = alertManager.Serialize(alert);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(276, "Error while serialize data.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(276, "Error while serialize data.");
            }
            return xml;
        }

        /// <summary>
        /// Generic overload. T is passed through explicitly to the DAL's Serialize&lt;T&gt;. It
        /// shares the 276 error mapping with the single-alert overload.
        /// </summary>
        public string Serialize<T>(List<T> alert)
        {
            string xml = string.Empty;
            try
            {
                using (Zalviria.Alert.Console.DAL.AlertManager alertManager = new DAL.AlertManager())
                {
                    xml = alertManager.Serialize<T>(alert);
                }
            }
            catch (Zalviria.Win.Core.Exceptions.CommunicationException exc)
            {
                LogHelper.WriteLog(exc);
                throw exc;
            }
            catch (Zalviria.Win.Core.Exceptions.DatabaseException dexc)
            {
                LogHelper.WriteLog(dexc);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(276, "Error while serialize data.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.BusinessException(276, "Error while serialize data.");
            }
            return xml;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Empty because the class owns nothing disposable.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
