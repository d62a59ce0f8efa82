/*
 * Forwards queue operations to a fresh DAL.QueueDetail per call and disposes it before returning.
 * Any failure becomes a logged BusinessException with a queue detail code. The two ListQueueDetail
 * overloads differ: one selects by action type, and the other joins the backup and restore queries
 * over a date range.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Business wrapper over the queue data layer; data-layer failures come back as
    /// BusinessException with the queue detail codes.
    /// </summary>
    public class QueueDetail : BALBase
    {
        /// <summary>
        /// Holds no state of its own; each method builds and disposes its own data-layer object.
        /// </summary>
        public QueueDetail()
            : base()
        {
        }

        public long Save(EQueueDetail queueDetail)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // Unlike BackupSet.Save, the new ID is only returned and is not written onto
                    // the passed entity.
                    return dalObject.Save(queueDetail);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_INS_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_INS_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The entries of one action waiting to run; the data layer marks each listed entry as
        /// running.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(ActionType actionType)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    return dalObject.ListQueueDetail(actionType);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The backup entries, then the restore entries, within the dates.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // Both date-range queries run on the same data-layer object before it is
                    // disposed. If either query fails, the whole call throws and no partial list
                    // is returned. The backup list comes first with the restore entries appended
                    // after it, so a caller needing date order must sort the result.
                    List<EQueueDetail> queueDetails = dalObject.ListQueueDetail(ActionType.Backup, startDate, endDate);
                    queueDetails.AddRange(dalObject.ListQueueDetail(ActionType.Restore, startDate, endDate));
                    return queueDetails;
                }
            }
            catch (Exception ex)
            {
                // A failure in either the backup query or the restore query lands here with the
                // same code, so the code does not show which one failed.
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        public void Cancel(ActionType actionType, long queueDetailId)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // The action type is passed along with the id, so the data layer is told which
                    // kind of entry to cancel. Cancel and DeleteQueue share the delete codes on
                    // failure.
                    dalObject.Cancel(actionType, queueDetailId);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        public void DeleteQueue(long id)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // Takes only an id and no action type, unlike Cancel.
                    dalObject.DeleteQueue(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// True once the entry has been cancelled (removed from the queue).
        /// </summary>
        public bool IsBackupCancelled(EQueueDetail queueDetail)
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // The whole entity is passed, not just its id, so which of its fields the
                    // check reads is decided by the data layer.
                    return dalObject.IsBackupCancelled(queueDetail);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_CODE, ExceptionCodes.BAL_IS_SET_CANCELLED_QUEUEDETAIL_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Puts the entries left running back to pending.
        /// </summary>
        public void UpdateQueueDetailStatus()
        {
            try
            {
                using (DAL.QueueDetail dalObject = new DAL.QueueDetail())
                {
                    // It takes no arguments, so the reset is not limited to one action type or one
                    // entry.
                    dalObject.UpdateQueueDetailStatus();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_CODE, ExceptionCodes.BAL_UPD_QUEUEDETAIL_STATUS_EXCEPTION_MSG);
            }
        }
    }
}
