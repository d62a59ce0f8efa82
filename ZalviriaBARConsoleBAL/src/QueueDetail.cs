/*
 * Business-layer wrapper over the data-access queue-detail class, giving a date-range listing and
 * a cancel operation. Each call opens its own DAL.QueueDetail in a using block. Any failure is
 * logged; CommunicationException is rethrown unchanged, while database or other errors become a
 * new exception with a fixed code: a DatabaseException with 601 for listing, a BusinessException
 * with 607 for cancelling.
 */
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Console.BAL
{
    public class QueueDetail : BALBase
    {
        /// <summary>
        /// Makes the body of Dispose run only once; base.Dispose is still called every time.
        /// </summary>
        bool disposed = false;

        public QueueDetail()
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // free managed resources
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the DAL list as it comes; how the start and end bounds are applied is decided in
        /// the DAL.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(System.DateTime startDate, System.DateTime endDate)
        {
            List<EQueueDetail> queueDetails = null;

            try
            {
                using (DAL.QueueDetail dalqueueDetail = new DAL.QueueDetail())
                {
                    queueDetails = dalqueueDetail.ListQueueDetail(startDate, endDate);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(601, "Error  listing queue detail.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(601, "Error  listing queue detail.");
            }

            return queueDetails;
        }

        /// <summary>
        /// Forwards the action type and queue detail id unchanged; any non-communication failure is
        /// reported to callers as BusinessException 607.
        /// </summary>
        public void Cancel(ActionType action, long queueDetailID)
        {
            try
            {
                using (DAL.QueueDetail dalQueueDetail = new DAL.QueueDetail())
                {
                    dalQueueDetail.Cancel(action, queueDetailID);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(607, "Error while deleting queue.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(607, "Error while deleting queue.");
            }
        }
    }
}
