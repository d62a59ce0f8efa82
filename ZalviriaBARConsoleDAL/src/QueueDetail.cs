/*
 * Gives the console access to queue details held by the data service: it lists them for a date
 * range and cancels a single entry. Each call fills the cached service URL template with the local
 * machine name and runs one IDataServices operation through ServiceHelper.Call. Errors are logged
 * and mapped to a fault-message CommunicationException, a "service not running"
 * CommunicationException for other system exceptions, or a DatabaseException carrying a
 * queue-detail error code.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Common.Services;
using Zalviria.Win.Core.Services;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System.ServiceModel;
namespace Zalviria.BAR.Console.DAL
{
    public class QueueDetail : DALBase, IDisposable
    {
        bool disposed = false;

        public QueueDetail()
        {

        }

        /// <summary>
        /// The disposed flag only guards the empty local block; base.Dispose runs on every call.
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
        /// Returns the service's list for the range; the empty list assigned first survives only if
        /// the lambda never runs, and a null service result is returned as is.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate)
        {
            List<EQueueDetail> listQueueDetail = null;
            try
            {
                listQueueDetail = new List<EQueueDetail>();
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The third argument 10 matches every other call in these classes.
                ServiceHelper<IDataServices>.Call((service) => { listQueueDetail = service.ListQueueDetail(startDate, endDate); }, url, 10);
            }
            catch (FaultException faultException)
            {
                LogHelper.WriteLog(faultException);
                throw new Win.Core.Exceptions.CommunicationException( faultException.Message);
            }
            catch (SystemException systemException)
            {
                LogHelper.WriteLog(systemException);
                throw new Win.Core.Exceptions.CommunicationException((int)Common.Exceptions.ExceptionMessageCode.PendingError, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
                
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorQueueDetailListing, "Error  listing queue detail through service.");
            }
           
            return listQueueDetail;
        }

        /// <summary>
        /// Both the action and the queue detail id go to CancelQueue; the method returns nothing,
        /// so a caller learns of failure only through the exceptions below.
        /// </summary>
        public void Cancel(ActionType action,long queueDetailID)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) => { service.CancelQueue(action, queueDetailID); }, url, 10);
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
                // Uses the ErrorQueueDetailDelete code, keeping cancel failures apart from listing
                // failures, which use ErrorQueueDetailListing.
                throw new DatabaseException((int)Common.Exceptions.ExceptionMessageCode.ErrorQueueDetailDelete, "Error while deleteing queue through service.");
            }
        }
    }
}
