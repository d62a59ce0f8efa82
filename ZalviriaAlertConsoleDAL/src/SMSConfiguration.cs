/*
 * Forwards each SMS configuration operation to the remote IDataService: field names, filtered
 * lists, fetch by ID, save, delete, an existence check by mobile number, a test send and usage by
 * date range. Every method formats Cache.Instance.DataServiceUrl with this machine's name, passes
 * a lambda to ServiceHelper<IDataService>.Call along with the argument 10, and copies the result
 * out through a captured local. Failures are logged and mapped in three tiers, from a service
 * fault, through any other system error, to everything else. The class keeps no state of its own.
 * Its Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Win.Core.Services;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Alert.Common.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Provide access to ZALVIRIA_ALERT.SMS_Configuration table to maintain the configurations.
    /// </summary>
    public class SmsConfiguration : DALBase, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Create data access layer for ZALVIRIA_ALERT.SMS_Configuration table.
        /// </summary>
        public SmsConfiguration()
        {
            //NOP
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose the current object.
        /// </summary>
        public new void Dispose()
        {
            //NOP
        }

        #endregion

        #region Fields

        /// <summary>
        /// List all fields name and value of SMS_Configuration table.
        /// </summary>
        /// <returns>Return collection of field of SMS_Configuration table.</returns>
        public IDictionary<string, string> Fields()
        {
            // This stays null if the call throws before assigning; on success it holds whatever
            // the service returned, null included.
            IDictionary<string, string> fields = null;

            try
            {
                // Any {0} placeholder in the cached URL is filled with this machine's name,
                // pointing the call at the service on the local host.
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The result can leave the lambda only through the captured local, so the
                    // assignment must happen inside the callback.
                    fields = service.ListSMSConfigurationFields();
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                // FaultException derives from SystemException through the WCF
                // CommunicationException, so this catch must come before the SystemException one,
                // or service faults would lose their message. The exception thrown is the aliased
                // Zalviria CommunicationException, not the WCF type.
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                // Any other SystemException, such as an unreachable endpoint or a timeout, gets
                // the same code 105 and connection message in every method of this class.
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                // Only exceptions outside SystemException reach this block, so code 1400 marks
                // errors that are neither faults nor system errors.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1400, "Error while loading SMS configuration fields through service.");
            }

            return fields;
        }

        #endregion

        #region List

        /// <summary>
        /// List all SMS configuration by another field to configuration.
        /// </summary>
        /// <param name="fieldName">Name of field to list the configuration by.</param>
        /// <param name="fieldValue">Value of field to list the configuration by.</param>
        /// <returns>Return list of configuration.</returns>
        public List<ESmsConfiguration> List(string fieldName, string fieldValue)
        {
            List<ESmsConfiguration> configurations = null;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // fieldName and fieldValue are forwarded unchanged; nothing here validates
                    // them, so null or empty filters reach the service as given.
                    configurations = service.ListSMSConfiguration(fieldName, fieldValue);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // List and Get share code 1402, so the code alone does not tell which lookup
                // failed.
                throw new DatabaseException(1402, "Error while loading SMS Configuration through service.");
            }

            return configurations;
        }

        #endregion

        #region Save

        /// <summary>
        /// Save SMS configuration; Insert/Update (Identify the action automatically). 
        /// </summary>
        /// <param name="configuration">SMS configuration object to save.</param>
        /// <returns>Return the ID field of table.</returns>
        public Int64 Save(ESmsConfiguration configuration)
        {
            // The initial 0 is overwritten by the ID the service reports when the call succeeds; a
            // failed call throws instead of returning it.
            Int64 ID = 0;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The service decides between insert and update. This method only forwards the
                    // object and returns the ID it reports.
                    ID = service.SaveSMSConfiguration(configuration);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Save failures outside the fault and system tiers surface as code 1401.
                throw new DatabaseException(1401, "Error while saving SMS configuration through service.");
            }

            return ID;
        }

        #endregion

        #region Test

        /// <summary>
        /// Send test SMS.
        /// </summary>
        /// <param name="configuration">SMS configuration.</param>
        /// <param name="mobile">Mobile number to send test message.</param>
        public string Test(ESmsConfiguration configuration, string mobile)
        {
            // The reply replaces this empty default once the call succeeds; if the service returns
            // null, null is what the caller gets.
            string response = string.Empty;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The configuration is passed whole along with the mobile number, and the
                    // reply text is returned to the caller without being interpreted here.
                    response = service.SendTestSms(configuration, mobile);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Test-send failures outside the fault and system tiers use code 1406.
                throw new DatabaseException(1406, "Error while sending test message through service.");
            }

            return response;
        }

        #endregion

        #region Get

        /// <summary>
        /// Get configuration from database by passing ID.
        /// </summary>
        /// <param name="ID">ESmsConfiguration ID to search in database.</param>
        /// <returns>Return single configuration matching the criteria.</returns>
        public ESmsConfiguration Get(Int64 ID)
        {
            ESmsConfiguration configuration = null;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // Not-found handling belongs to the service; whatever it returns, null
                    // included, goes straight to the caller.
                    configuration = service.GetSMSConfiguration(ID);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1402, "Error while loading SMS Configuration through service.");
            }

            return configuration;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Delete SMS configuration object provided.
        /// </summary>
        /// <param name="ID">ID of the SMS Configuration to delete.</param>
        public void Delete(Int64 ID)
        {
            // Nothing is returned, so the only sign of success is that no exception is thrown.
            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The ID is sent as given; an ID with no matching row is left to the service
                    // to handle.
                    service.DeleteSMSConfiguration(ID);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Delete failures outside the fault and system tiers use code 1403.
                throw new DatabaseException(1403, "Error while deleting SMS Configuration through service.");
            }
        }

        #endregion

        #region Is Configuration Exist

        /// <summary>
        /// Check weather the configuration for SMS dispatch exits or not.
        /// </summary>
        /// <param name="mobile">Mobile number to be check whether configuration exits or not.</param>
        /// <returns>Return weather the configuration for SMS dispatch exits or not.</returns>
        public bool IsConfigurationExist(string mobile)
        {
            // false is returned only when the service answers false; a failed call throws rather
            // than falling back to this default.
            bool exist = false;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The mobile number goes to the service untouched, so any normalisation of its
                    // format has to happen before this call.
                    exist = service.IsSmsConfigurationExist(mobile);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1401, "Error while saving SMS configuration through service.");
            }

            return exist;
        }

        #endregion

        #region List SMS Usage

        /// <summary>
        /// List sms usage on data range provided.
        /// </summary>
        /// <param name="smtpID">ID of SMTP to be filtered with.</param>
        /// <param name="fromDate">List the usages from date.</param>
        /// <param name="toDate">List the usages to date.</param>
        /// <returns>Return list of sms usages.</returns>
        public List<ESmsUsages> ListSmsUsage(Int64 smtpID, DateTime fromDate, DateTime toDate)
        {
            // This stays null if the service call throws before assigning, and in that case an
            // exception is rethrown instead.
            List<ESmsUsages> listUsages = null;

            try
            {
                string serviceUrl = string.Format(Cache.Instance.DataServiceUrl,
                                                  System.Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // smtpID, fromDate and toDate are forwarded as received; whether the range
                    // bounds are inclusive is decided by the service.
                    listUsages = service.ListSMSUsage(smtpID, fromDate, toDate);
                }, serviceUrl, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Usage-listing failures outside the fault and system tiers use code 1405.
                throw new DatabaseException(1405, "Error while loading SMS usage through service.");
            }

            // The list is returned exactly as the service built it; no sorting or filtering is
            // applied here.
            return listUsages;
        }

        #endregion
    }
}
