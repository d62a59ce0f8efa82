/*
 * Manages SMTP configurations through the data service for the console. It lists the configuration
 * fields and the configurations, loads, saves, deletes and tests one configuration, and checks
 * whether a configuration is in use or an email address exists. Every method formats the cached
 * DataServiceUrl template with the local machine name and runs one IDataServices operation in a
 * ServiceHelper.Call lambda that writes the result into a local. Errors are logged and rethrown as
 * a CommunicationException with the fault message, a "service not running" CommunicationException
 * for other system exceptions, or a DatabaseException with an SMTP-specific code. The class keeps
 * one ENotification in its emailAccount property, and none of these service methods read or write
 * it.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.Win.Core.Services;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Services;
using System.ServiceModel;
namespace Zalviria.BAR.Console.DAL
{
    public class SmtpConfiguration : DALBase, IDisposable
    {
        /// <summary>
        /// Backing field for emailAccount; the constructor replaces its null start value.
        /// </summary>
        ENotification emailAccountValue = null;
        public ENotification emailAccount
        {
            get { return this.emailAccountValue; }
            set { this.emailAccountValue = value; }
        }
        bool disposed = false;

        public SmtpConfiguration()
        {
            // Creating the ENotification here means emailAccount is non-null after construction
            // unless a caller later assigns null.
            this.emailAccount = new ENotification();
        }

        /// <summary>
        /// The flag guards only the empty local block; base.Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                { }
                disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the field dictionary exactly as the service sends it; there is no pre-filled
        /// default, so it stays null if the lambda never assigns it.
        /// </summary>
        public IDictionary<string, string> Fields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { fields = service.ListSMTPConfigurationFields(); }, url, 10);
            
            }
             catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            // Because FaultException derives from SystemException, the fault catch above must come
            // first; this branch then covers timeouts and channel errors as an unreachable
            // service.
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Only exceptions outside the SystemException hierarchy get here and become a
                // DatabaseException with the fields-listing code.
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPeConfigurationFieldsListing, "Error while loading SMTP configuration fields through service.");
            }
            return fields;
        }

        /// <summary>
        /// The filter string goes to ListSMTPConfiguration unchanged, and any meaning it has is
        /// applied by the service; the result may be null if the lambda does not assign it.
        /// </summary>
        public List<ESmtpConfiguration> List(string filter)
        {
            List<ESmtpConfiguration> configurations = null;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { configurations = service.ListSMTPConfiguration(filter); }, url, 10);
            }
            catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationListing, "Error while loading SMTP Configuration through service.");
            }
            return configurations;
        }
        /// <summary>
        /// Returns the id that SaveSMTPConfiguration reports for the stored configuration; it
        /// starts at 0, so 0 comes back only if the lambda never assigns a value.
        /// </summary>
        public long Save(ESmtpConfiguration configuration)
        {
            long ID = 0;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { ID = service.SaveSMTPConfiguration(configuration); }, url, 10);
            }
           catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationSave, "Error while saving SMTP configuration through service.");
            }
            // The id is returned after the try block, so any service failure throws instead of
            // returning the default 0.
            return ID;
        }
        /// <summary>
        /// Sends a test email using the given configuration through the service, which may not have
        /// been saved yet; success is shown only by no exception being thrown.
        /// </summary>
        public void Test(ESmtpConfiguration configuration)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { service.SendTestEmail(configuration); }, url, 10);
            }
             catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSendTestMail, "Error while sending test mail through service.");
            }
        }
        /// <summary>
        /// Loads one configuration by id; null is returned when the lambda does not run or the
        /// service itself returns null.
        /// </summary>
        public ESmtpConfiguration Get(long ID)
        {
            ESmtpConfiguration configuration = null;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { configuration = service.GetSMTPConfiguration(ID); }, url, 10);
            }
            catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationListing, "Error while loading SMTP Configuration through service.");
            }
            return configuration;
        }
        /// <summary>
        /// Deletes by id without first checking IsSMTPConfigurationBeingUsed, so a caller that
        /// needs that guard must call it first.
        /// </summary>
        public void Delete(long ID)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { service.DeleteSMTPConfiguration(ID); }, url, 10);
            }
             catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationDelete, "Error while deleting SMTP Configuration through service.");
            }
        }

        /// <summary>
        /// Asks the service whether the configuration with this id is referenced elsewhere; the
        /// result defaults to false only until the lambda assigns it.
        /// </summary>
        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            bool exist = false;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { exist = service.IsSMTPConfigurationBeingUsed(id); }, url, 10);
            }
             catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures here reuse the SMTP listing code and message instead of a code of their
                // own.
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationListing, "Error while loading SMTP Configuration through service.");
            }
            return exist;
        }


        /// <summary>
        /// Passes the address unchanged to IsMailExist and returns the service's answer; errors are
        /// reported with the save code and message, not a lookup-specific one.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool exist = false;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { exist = service.IsMailExist(email); }, url, 10);
            }
             catch (FaultException faultException)
        {
            LogHelper.WriteLog(faultException);
            throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
        }
        catch (SystemException systemException)
        {
            LogHelper.WriteLog(systemException);
            throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            
        }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorSMTPConfigurationSave, "Error while saving SMTP configuration through service.");
            }
            return exist;
        }
    }
}
