/*
 * Wraps each SMTP configuration operation (list fields, list, get, save, delete, send test mail,
 * check an address, list usage) in one remote call to IDataService. Every method follows the same
 * path: it builds the service address from the cached URL template and the local machine name,
 * runs a single lambda through ServiceHelper, captures the result in a local variable and returns
 * it. Failures are logged and then rethrown as one of two application exception types. The class
 * keeps no instance state, so methods can be called in any order.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Alert.Console.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Services;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using DBException = Zalviria.Win.Core.Exceptions.DatabaseException;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Disposal exists for callers that use the class in a using block; the class owns no
    /// connection or other resource of its own.
    /// </summary>
    public class SmtpConfiguration : DALBase, IDisposable
    {
        #region CTor

        public SmtpConfiguration() { }

        /// <summary>
        /// Empty because every channel is opened and closed inside ServiceHelper.Call within a
        /// single method.
        /// </summary>
        public void Dispose() { }

        #endregion

        #region Members
        public IDictionary<string, string> Fields()
        {
            // Stays null unless the lambda assigns it, so a null from the service is returned to
            // the caller unchanged.
            IDictionary<string, string> fields = null;

            try
            {
                // The machine name fills the {0} placeholder, so a template 'a{0}b' on machine M
                // gives 'aMb'. A null template or a bad placeholder throws a SystemException,
                // which the second catch reports as a connection failure.
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                // The lambda runs inside Call and writes to the captured local, so the result is
                // only read after Call returns.
                ServiceHelper<IDataService>.Call(service =>
                {
                    fields = service.ListSMTPConfigurationFields();
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                // The service's fault text becomes the message shown to the user, with no
                // exception code attached.
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                // The fixed text and SERVICE_CONNECTION code are the same in every method, so
                // callers can detect an unreachable service by the code alone.
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception is logged but not attached, so callers receive only this
                // code and message.
                throw new DBException((int)ExceptionCodes.DAL_LOAD_SMTP_CONFIGURATION_FIELD_EXCEPTION_CODE, "Error while loading SMTP configuration fields through service.");
            }

            return fields;
        }

        /// <summary>
        /// Both arguments are passed through unchanged, and any filtering by field name and value
        /// happens in the service.
        /// </summary>
        public List<ESmtpConfiguration> List(string fieldName, string fieldValue)
        {
            List<ESmtpConfiguration> configurations = null;

            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    // The value assigned here is returned as is, whether it is null or an empty
                    // list.
                    configurations = service.ListSMTPConfiguration(fieldName, fieldValue);
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE, "Error while loading SMTP Configuration through service.");
            }

            return configurations;
        }

        public long Save(ESmtpConfiguration configuration)
        {
            // Returns 0 only if the lambda never assigns a value; otherwise it returns whatever
            // identifier the service sends back.
            long ID = 0;

            try
            {
                string dataUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    ID = service.SaveSMTPConfiguration(configuration);
                }, dataUrl, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE, "Error while saving SMTP configuration through service.");
            }

            return ID;
        }

        /// <summary>
        /// Nothing is returned, so a successful test shows only as the absence of an exception.
        /// </summary>
        public void Test(ESmtpConfiguration configuration)
        {
            try
            {
                string dataUrl = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    // The configuration is sent unsaved, so a test can run before Save is called.
                    service.SendTestEmail(configuration);
                }, dataUrl, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_SEND_TEST_EMAIL_EXCEPTION_CODE, "Error while sending test mail through service.");
            }
        }

        /// <summary>
        /// Returns null when the service returns null for an unknown ID; this method does not throw
        /// in that case.
        /// </summary>
        public ESmtpConfiguration Get(long ID)
        {
            ESmtpConfiguration configuration = null;

            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    configuration = service.GetSMTPConfiguration(ID);
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_LOAD_SMTP_CONFIGURATION_EXCEPTION_CODE, "Error while loading SMTP Configuration through service.");
            }

            return configuration;
        }

        /// <summary>
        /// The ID is forwarded unchanged, and what happens for an unknown ID depends on the
        /// service.
        /// </summary>
        public void Delete(long ID)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    service.DeleteSMTPConfiguration(ID);
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_DELETE_SMTP_CONFIGURATION_EXCEPTION_CODE, "Error while deleting SMTP Configuration through service.");
            }
        }

        /// <summary>
        /// Returns the default false if the lambda does not run to completion without throwing.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool exist = false;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    // The address is sent exactly as given, with no trimming or case change here.
                    exist = service.IsMailExist(email);
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DBException((int)ExceptionCodes.DAL_SAVE_SMTP_CONFIGURATION_EXCEPTION_CODE, "Error while saving SMTP configuration through service.");
            }
            return exist;
        }

        /// <summary>
        /// Both dates are forwarded without any check that fromDate precedes toDate, and the
        /// service decides whether the range is inclusive.
        /// </summary>
        public List<ESmtpUsages> ListSmtpUsage(long smtpID, DateTime fromDate, DateTime toDate)
        {
            List<ESmtpUsages> listUsages = null;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

                ServiceHelper<IDataService>.Call(service =>
                {
                    // The list is returned without any sorting or filtering on this side.
                    listUsages = service.ListSmtpUsage(smtpID,fromDate,toDate);
                }, url, 10);
            }
            catch (FaultException fex)
            {
                LogHelper.WriteLog(fex);
                throw new CommunicationException(fex.Message);
            }
            catch (SystemException sex)
            {
                LogHelper.WriteLog(sex);
                throw new CommunicationException((int)ExceptionCodes.SERVICE_CONNECTION_EXCEPTION_CODE, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // As in the other methods, the error detail goes only to the log, and the caller
                // sees this code and fixed message.
                throw new DBException((int)ExceptionCodes.DAL_LOAD_SMTP_USAGE_EXCEPTION_CODE, "Error while updating SMTP usage through service.");
            }
            return listUsages;
        }
        #endregion
    }
}
