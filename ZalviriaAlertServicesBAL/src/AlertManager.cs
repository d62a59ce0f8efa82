/*
 * Forwards each alert operation from the business layer to a new data-layer AlertManager and
 * returns its result unchanged. The class holds no fields, so calls share no state and can be made
 * in any order. Each method opens the data object in a using block, which disposes it before the
 * method returns. Any exception, whatever its type, is logged and replaced by a BusinessException
 * that carries only a code and a message, so callers never see the original exception.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Business wrapper for alerts and drafts. Failures are logged and rethrown as
    /// BusinessException codes 100 to 107.
    /// </summary>
    public class AlertManager : IDisposable
    {
        public AlertManager()
        {
        }

        /// <summary>
        /// There is nothing to release because no data object outlives a single call. The method
        /// exists so callers can wrap the manager in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Inserts or updates the alert or draft with its schedules; returns the new ID on insert.
        /// </summary>
        public long Save(EEmailAlert alert)
        {
            try
            {
                // Returning inside the using still disposes the data object first. An exception
                // thrown while disposing is caught below and reported with the same save code.
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.Save(alert);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept only in the log. The thrown BusinessException has
                // no inner exception.
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SAVE_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_ALERT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// Gets a description for the given id from the data layer. Failures get their own
        /// description code, not the load code.
        /// </summary>
        public string GetNewDescription(long id)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.GetNewDescription(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_GERERATE_DESC_EXCEPTION_CODE, ExceptionCodes.BAL_GERERATE_DESC_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The short list of one kind of alert (see the data layer's filter values).
        /// </summary>
        public List<EEmailAlert> List(int filterValue)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.List(filterValue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Both List overloads, Get and IsAlertDescriptionExist all throw this same load
                // code, so the code alone does not tell a caller which one failed.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The alerts the scheduler works on, whole and with their schedules.
        /// </summary>
        public List<EEmailAlert> List()
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.List();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// isDraft is passed on unchanged, and the data layer decides how it selects the record.
        /// </summary>
        public EEmailAlert Get(long id, bool isDraft)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.Get(id, isDraft);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_MSG);
            }
        }

        public void Delete(long id, bool isDraft)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    dal.Delete(id, isDraft);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DELETE_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_DELETE_ALERT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// id, isDraft and enabled are passed on as they are. This layer does not check that the
        /// record exists.
        /// </summary>
        public void UpdateStatus(long id, bool isDraft, bool enabled)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    dal.UpdateStatus(id, isDraft, enabled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_UPDATE_STATUS_EXCEPTION_CODE, ExceptionCodes.BAL_UPDATE_STATUS_EXCEPTION_MSG);
            }
        }

        public bool IsAlertDescriptionExist(string desc)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    return dal.IsAlertDescriptionExist(desc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // A failed existence check is reported as a load error, never as false.
                throw new BusinessException(ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_CODE, ExceptionCodes.BAL_LOAD_ALERT_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// documentFile is passed on with no null or empty check here. Failures get the
        /// document-file code.
        /// </summary>
        public void UpdateDocumentFile(long id, bool isDraft, string documentFile)
        {
            try
            {
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    dal.UpdateDocumentFile(id, isDraft, documentFile);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_CODE, ExceptionCodes.BAL_UPDATE_DOCUMENT_FILE_EXCEPTION_MSG);
            }
        }
    }
}
