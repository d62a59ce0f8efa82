/*
 * Wraps the data service's history operations for the console, so callers get entity lists or
 * exceptions and never deal with the service channel themselves. Every method follows the same
 * path: it fills the {0} placeholder in the cached DataServiceUrl with the local machine name,
 * runs one IDataServices operation through ServiceHelper.Call with the same argument 10, and
 * copies the result out of the lambda into a local. Failures are logged with LogHelper and
 * rethrown in one of three shapes. A service fault keeps its own message. Any other
 * SystemException becomes a "service not running" CommunicationException, and anything else
 * becomes a DatabaseException with an operation-specific code.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Common.Services;
using Zalviria.Win.Core.Services;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System.ServiceModel;
namespace Zalviria.BAR.Console.DAL
{
    /// <summary>
    /// Holds no connection or query state of its own, so each call builds a fresh URL and service
    /// call and the instance can be reused for any number of requests.
    /// </summary>
    public class History : DALBase, IDisposable
    {
        /// <summary>
        /// Tracks whether this level's dispose block has already run, so that block runs only once
        /// per instance.
        /// </summary>
        bool disposed = false;

        public History()
        {

        }

        /// <summary>
        /// The disposing branch is empty, so the flag is the only local effect; base.Dispose is
        /// still called on every call, whether or not this level was already disposed.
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
        public List<EHistory> ListHistory(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate)
        {
            // Starts as null so the variable is definitely assigned before the try block; it is
            // replaced by an empty list before the call.
            List<EHistory> listHistory = null;
            try
            {
                // The empty list is what gets returned unless the lambda runs; once it runs, the
                // service result replaces it, and a null from the service is returned as null.
                listHistory = new List<EHistory>();
                // Building the URL inside the try block means a null or malformed template also
                // raises a SystemException and reaches the "could not connect" branch below.
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // Filters by backup id, action and queue status within the date range through
                // ListHistoryByQueueStatus; the lambda assigns the captured local because Call
                // returns nothing here.
                ServiceHelper<IDataServices>.Call((service) => { listHistory = service.ListHistoryByQueueStatus(backupId, action, queueStatus, startDate, endDate); }, url, 10);
            }
            catch (FaultException faultException)
            {
                LogHelper.WriteLog(faultException);
                // The namespace is qualified because System.ServiceModel also declares
                // CommunicationException; this catch must precede the SystemException one, since
                // FaultException derives from it and would never be reached otherwise.
                throw new Win.Core.Exceptions.CommunicationException(faultException.Message);
            }
            catch (SystemException systemException)
            {
                LogHelper.WriteLog(systemException);
                // Catches timeouts, channel errors and the other system exceptions that are not
                // faults, and reports them all to the user as the service not running, with the
                // PendingError code.
                throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
                
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Reached only by exceptions that do not derive from SystemException; the original
                // exception is logged but not chained into the DatabaseException.
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorhistoryListing, "Error listing history through service.");
            }
           
            return listHistory;
        }

        /// <summary>
        /// Date range only, with no action or status filter, through the service's ListHistory
        /// operation.
        /// </summary>
        public List<EHistory> ListHistory(DateTime startDate, DateTime endDate)
        {
            List<EHistory> listHistory = null;
            try
            {
                listHistory = new List<EHistory>();
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { listHistory = service.ListHistory(startDate, endDate); }, url, 10);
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
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorhistoryListing, "Error listing history through service.");
            }
            return listHistory;
        }

        /// <summary>
        /// Narrows the date range to one action type through ListHistoryByAction.
        /// </summary>
        public List<EHistory> ListHistory(ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> listHistory = null;
            try
            {
                listHistory = new List<EHistory>();
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { listHistory = service.ListHistoryByAction(action, startDate, endDate); }, url, 10);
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
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorhistoryListing, "Error listing history through service.");
            }
            return listHistory;
        }

        /// <summary>
        /// Passes Id and backupSet straight to ListHistoryByID along with the action and dates;
        /// this code does not interpret the meaning of backupSet.
        /// </summary>
        public List<EHistory> ListHistory(long Id, bool backupSet, ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> listHistory = null;
            try
            {
                listHistory = new List<EHistory>();
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { listHistory = service.ListHistoryByID(Id, backupSet, action, startDate, endDate); }, url, 10);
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
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorhistoryListing, "Error listing history through service.");
            }
            return listHistory;
        }

        /// <summary>
        /// Asks the service to clear history for one action type and returns nothing, so success is
        /// signalled only by the absence of an exception.
        /// </summary>
        public void Clear(ActionType action)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { service.ClearHistory(action); }, url, 10);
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
                // This branch uses the clear-specific code ErrorhistoryClear instead of the
                // listing code used by the other methods.
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorhistoryClear, "Error while deleting history through service.");
            }
        }
    }
}
