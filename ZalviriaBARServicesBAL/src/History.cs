/*
 * Forwards each history request to a new DAL.History. A using block disposes it when the call
 * returns or throws, so no data-layer object outlives one method. Every method logs the exception
 * it caught and throws a BusinessException with the code and message of its kind of operation:
 * save, delete, select history, select files or update files. The caught exception is not passed
 * into the BusinessException, so callers get only the code and message.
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
    /// Business wrapper over the history data layer; data-layer failures come back as
    /// BusinessException with the history codes.
    /// </summary>
    public class History : BALBase
    {
        public History()
            : base()
        {
        }

        /// <summary>
        /// Returns whatever DAL.History.Save returns, unchanged.
        /// </summary>
        public long Save(EHistory history)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    return dalObject.Save(history);
                }
            }
            catch (Exception ex)
            {
                // Logged here because the BusinessException thrown next does not carry the
                // original exception.
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SAVE_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_HISTORY_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Any failure, including one in the DAL.History constructor, comes out as
        /// BAL_DELETE_HISTORY_EXCEPTION_CODE.
        /// </summary>
        public void ClearHistory(ActionType action)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    dalObject.ClearHistory(action);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_HISTORY_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The backup runs, then the restore runs, within the dates.
        /// </summary>
        public List<EHistory> ListHistory(DateTime startDate, DateTime endDate)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    // Both lists are read through the same DAL object. The results are
                    // concatenated, backups first and then restores, and are not re-sorted by
                    // date.
                    List<EHistory> histories = dalObject.ListHistory(ActionType.Backup, startDate, endDate);
                    // If the restore query throws, the backup rows already read are discarded and
                    // the whole call fails with the select code.
                    histories.AddRange(dalObject.ListHistory(ActionType.Restore, startDate, endDate));
                    return histories;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_MSG);
            }
        }

        public List<EHistory> ListHistory(ActionType action, DateTime startDate, DateTime endDate)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    return dalObject.ListHistory(action, startDate, endDate);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// id and set are passed to the data layer unchanged; what they are matched against is
        /// decided there.
        /// </summary>
        public List<EHistory> ListHistory(long id, bool set, ActionType action, DateTime startDate, DateTime endDate)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    return dalObject.ListHistory(id, set, action, startDate, endDate);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Filters on set, action and queue status within the dates, all passed through to the data
        /// layer.
        /// </summary>
        public List<EHistory> ListHistory(long setID, ActionType action, QueueStatus status, DateTime startDate, DateTime endDate)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    return dalObject.ListHistory(setID, action, status, startDate, endDate);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_HISTORY_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The files of the set's runs that are at least deletionPeriod days old.
        /// </summary>
        public List<EHistoryFiles> ListHistoryFiles(long setID, ActionType action, int deletionPeriod)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    // deletionPeriod is passed through unchanged, and the data layer applies the
                    // age test.
                    return dalObject.ListHistoryFiles(setID, action, deletionPeriod);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_HISTORY_FILES_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_HISTORY_FILES_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Marks the files as deleted.
        /// </summary>
        public bool UpdatehistoryFileStatus(List<EHistoryFiles> historyFiles)
        {
            try
            {
                using (DAL.History dalObject = new DAL.History())
                {
                    // A throw becomes BAL_UPD_HISTORY_FILES_EXCEPTION_CODE rather than a false
                    // return.
                    return dalObject.UpdatehistoryFileStatus(historyFiles);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_UPD_HISTORY_FILES_EXCEPTION_CODE, ExceptionCodes.BAL_UPD_HISTORY_FILES_EXCEPTION_MSG);
            }
        }
    }
}
