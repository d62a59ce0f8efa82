/*
 * Saves, lists, reads, deletes and checks templates by name, each method making one call on the
 * data service and returning what the callback stored. Every method repeats the same sequence:
 * fill this machine's name into the cached service URL, invoke ServiceHelper with a callback that
 * writes into a local, then translate failures. Fault messages from the service pass through
 * unchanged, other system exceptions become code 105, and the rest become a DatabaseException
 * whose code depends on the operation. Nothing is kept between calls, so every method call goes to
 * the service again.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Reads and writes message templates through the data service, with the same error mapping as
    /// the other data-access classes.
    /// </summary>
    public class Template : DALBase, IDisposable
    {
        /// <summary>
        /// Message carried by the code-105 exception, the same text the queue access uses.
        /// </summary>
        private const string CommunicationError = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";

        public long Save(ETemplate template)
        {
            // Stays 0 when the callback does not assign it, so a result of 0 means no id came back
            // from the service.
            long id = 0;
            try
            {
                // The {0} in the cached URL pattern is replaced by Environment.MachineName.
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service => { id = service.SaveTemplate(template); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                // This catch must precede the SystemException one: FaultException is a
                // SystemException, and the compiler rejects the reverse order.
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                // Other system-level errors lose their own message here; only the log keeps it.
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Failures that are neither faults nor system exceptions are reported with code
                // 1501.
                throw new DatabaseException(1501, "Error while saving template through service.");
            }
            return id;
        }

        public List<ETemplate> List(byte alerttype, byte alertSubtype)
        {
            List<ETemplate> templates = null;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // Both byte filters are passed through as given; which templates they select is
                // decided by the service.
                ServiceHelper<IDataService>.Call(service => { templates = service.ListTemplate(alerttype, alertSubtype); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1502, "Error while loading template through service.");
            }
            // Null when the callback did not assign the list.
            return templates;
        }

        public ETemplate Get(long id)
        {
            ETemplate template = null;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The service's answer is returned as is; the template stays null if the callback
                // never runs.
                ServiceHelper<IDataService>.Call(service => { template = service.GetTemplate(id); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Shares code 1502 and its message with List.
                throw new DatabaseException(1502, "Error while loading template through service.");
            }
            return template;
        }

        public void Delete(long id)
        {
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The id goes straight to the service; nothing here checks that the template
                // exists first.
                ServiceHelper<IDataService>.Call(service => { service.DeleteTemplate(id); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Delete failures use code 1503.
                throw new DatabaseException(1503, "Error while deleting template through service.");
            }
        }

        public bool IsTemplateExist(string name)
        {
            // Starts false, so the method reports no template unless the service answers true.
            bool exist = false;
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The name is sent unchanged; any trimming or case rules belong to the service.
                ServiceHelper<IDataService>.Call(service => { exist = service.IsTemplateExist(name); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1501, "Error while saving template through service.");
            }
            return exist;
        }
    }
}
