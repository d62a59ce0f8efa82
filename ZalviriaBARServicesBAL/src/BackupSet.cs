/*
 * Wraps each backup set operation in its own short-lived data-layer object. Every public method
 * creates a DAL.BackupSet inside a using block, forwards the call, and disposes the object when
 * the call returns or throws. Any exception is logged with LogHelper.WriteLog and replaced by a
 * BusinessException whose code and message name the operation. This includes one raised while
 * disposing the data-layer object. Nothing is kept between calls, so the methods can be called in
 * any order on one instance.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Business wrapper over the backup set data layer; data-layer failures come back as
    /// BusinessException with the backup set codes.
    /// </summary>
    public class BackupSet : BALBase
    {
        public BackupSet()
            : base()
        {
        }

        public string GetNewDescription(long id)
        {
            try
            {
                // A new data-layer object per call means no data-layer object or state carries
                // over from one method to the next.
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    return dalObject.GetNewDescription(id);
                }
            }
            catch (Exception ex)
            {
                // The original exception only goes to the log. The thrown BusinessException
                // carries just the code and message, so the cause has to be found in the log.
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_GERERATE_DESC_EXCEPTION_CODE, ExceptionCodes.BAL_GERERATE_DESC_EXCEPTION_MSG);
            }
        }

        public bool IsBackupSetDescriptionExist(string desc)
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    return dalObject.IsBackupSetDescriptionExist(desc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // A failure here reports the save codes, the same as Save. A caller cannot tell a
                // failed duplicate check from a failed save by the code alone.
                throw new BusinessException(ExceptionCodes.BAL_SAVE_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_BACKUP_SET_EXCEPTION_MSG);
            }
        }

        public long Save(EBackupSet backupSet)
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    // The ID returned by the data layer is written onto the caller's entity before
                    // it is returned, so the passed object and the result agree. If the data-layer
                    // Save throws, the entity's ID is left unchanged.
                    backupSet.ID = dalObject.Save(backupSet);
                    return backupSet.ID;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SAVE_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_SAVE_BACKUP_SET_EXCEPTION_MSG);
            }
        }

        public void UpdateStatus(long id, bool enabled)
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    // Nothing is returned, so success is shown only by the absence of an
                    // exception.
                    dalObject.UpdateStatus(id, enabled);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_UPDATE_STATUS_EXCEPTION_CODE, ExceptionCodes.BAL_UPDATE_STATUS_EXCEPTION_MSG);
            }
        }

        public bool Delete(long id)
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    // The data layer's true or false is passed back unchanged. This method throws
                    // only when the call itself fails, not when the result is false.
                    return dalObject.DeleteBackupSet(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_DEL_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_DEL_BACKUP_SET_EXCEPTION_MSG);
            }
        }

        public EBackupSet GetBackupSet(long id)
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    // What comes back for an unknown id is whatever the data layer returns, since
                    // this method adds no null check.
                    return dalObject.GetBackupSet(id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_GET_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_GET_BACKUP_SET_EXCEPTION_MSG);
            }
        }

        /// <summary>
        /// The enabled automatic sets whose schedule matches the current minute.
        /// </summary>
        public List<EBackupSet> ListScheduledBackupSet()
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    // Both listing methods use the same SEL codes, so the code alone does not say
                    // which listing failed.
                    return dalObject.ListScheduledBackupSet();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_BACKUP_SET_EXCEPTION_MSG);
            }
        }

        public List<EBackupSet> ListBackupSet()
        {
            try
            {
                using (DAL.BackupSet dalObject = new DAL.BackupSet())
                {
                    return dalObject.ListBackupSet();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_BACKUP_SET_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_BACKUP_SET_EXCEPTION_MSG);
            }
        }
    }
}
