/*
 * Fetches the message queue and cancels single queue entries by calling the data service at a URL
 * built from the cached address and this machine's name. Both methods follow the same steps: build
 * the URL, run one service call through ServiceHelper, then map any failure to one of the
 * application's own exceptions. A fault sent back by the service keeps its message. Any other
 * system-level error becomes code 105 with a fixed text, and anything else becomes a
 * DatabaseException with a method-specific code.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Lists and cancels queued messages through the data service.
    /// </summary>
    public class Queue : DALBase, IDisposable
    {
        /// <summary>
        /// Message carried by every code-105 CommunicationException raised in this class.
        /// </summary>
        private const string CommunicationError = "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.";

        public List<EQueueEmailTo> List()
        {
            List<EQueueEmailTo> queues = null;
            try
            {
                // DataServiceUrl is used as a format pattern whose {0} placeholder receives
                // Environment.MachineName.
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // queues is assigned only inside the callback, so the method returns null if the
                // callback never runs.
                ServiceHelper<IDataService>.Call(service => { queues = service.ListQueue(); }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                // FaultException derives from SystemException through the ServiceModel
                // CommunicationException, so this catch must come first or the compiler rejects
                // the order. The exception thrown is the aliased Win.Core type.
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                // Any other SystemException ends here, and its own message reaches only the log.
                throw new CommunicationException(105, CommunicationError);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1450, "Error while loading queue through service.");
            }
            return queues;
        }

        public void Cancel(AlertType type, long queueDetailID)
        {
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The alert type and the detail id go to the service unchanged; what gets
                // cancelled is decided there.
                ServiceHelper<IDataService>.Call(service => { service.CancelQueue(type, queueDetailID); }, url, 10);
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
                throw new DatabaseException(1451, "Error while deleteing queue through service.");
            }
        }
    }
}
