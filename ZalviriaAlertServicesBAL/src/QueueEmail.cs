/*
 * Each public call creates its own DAL.QueueEmail inside a using block, forwards its arguments
 * unchanged and returns the result. Any exception is written to the log, then replaced by a
 * BusinessException. Listing has its own load code; every removal shares one delete code. No state
 * is kept between calls, so the methods can be called in any order on one instance.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Business wrapper for the queued e-mail recipients. Failures are logged and rethrown as
    /// BusinessException codes 450 and 452.
    /// </summary>
    public class QueueEmail : IDisposable
    {
        /// <summary>
        /// Neither the constructor nor Dispose does any work, so disposing an instance releases
        /// nothing; each data-layer object is released by its own using block.
        /// </summary>
        public QueueEmail()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Every queued recipient, newest detail first.
        /// </summary>
        public List<EQueueEmailTo> ListQueue()
        {
            try
            {
                // The using block disposes the data-layer object before the catch runs, whether
                // the call returns or throws.
                using (DAL.QueueEmail dal = new DAL.QueueEmail())
                {
                    return dal.ListQueue();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception reaches only the log. Callers see just this code and
                // message, with no inner exception.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_QUEUE_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_QUEUE_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Removes a queued alert with all its recipients.
        /// </summary>
        public void Cancel(AlertType type, long queueDetailID)
        {
            try
            {
                using (DAL.QueueEmail dal = new DAL.QueueEmail())
                {
                    dal.Cancel(type, queueDetailID);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Cancel, DeleteQueue and DeleteEmailCcFromQueue raise the same code and message,
                // so a caller cannot tell from the exception which removal failed.
                throw new BusinessException(ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Removes the To (or, when isCc, the Cc) rows with the given ids.
        /// </summary>
        public void DeleteQueue(List<long> ids, bool isCc)
        {
            try
            {
                using (DAL.QueueEmail dal = new DAL.QueueEmail())
                {
                    dal.DeleteQueue(ids, isCc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_MSG);
            }
        }

        public void DeleteEmailCcFromQueue(long queueDetailID)
        {
            try
            {
                using (DAL.QueueEmail dal = new DAL.QueueEmail())
                {
                    // The detail id is passed straight through; the data layer decides which Cc
                    // rows are removed.
                    dal.DeleteEmailCCFromQueue(queueDetailID);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_QUEUE_EXCEPTION_MSG);
            }
        }
    }
}
