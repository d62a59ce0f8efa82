/*
 * Turns backup sets into pending queue records: each entry point finds a backup set, and
 * AddToQueue(EBackupSet, TriggerType) maps its source and destination into an EQueueDetail that is
 * saved through QueueDetail. The two public entry points first validate the license, then start
 * the enqueue on a delegate through BeginInvoke, so they can return before any record is saved.
 * AddToQueueProcess enqueues each scheduled set as an automatic trigger, and AddToQueue(id)
 * enqueues one set as a manual trigger. Each method logs a caught exception through LogHelper
 * before rethrowing it.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Services.BAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System.Timers;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Exceptions;

namespace Zalviria.BAR.Services
{
    public class BackupMakerService
    {
        /// <summary>
        /// These delegate types let the queueing methods be started asynchronously with
        /// BeginInvoke.
        /// </summary>
        private delegate void DAddInQueueScheduleWise(EBackupSet backupSet);
        private delegate void DAddInQueueInstantly(long id);

        public BackupMakerService()
        { }

        /// <summary>
        /// Loads the set by id and enqueues it as a manual trigger; AddToQueue(long) runs it on a
        /// delegate, so exceptions rethrown here do not reach that caller.
        /// </summary>
        public void AddToQueueInstantly(Int64 id)
        {
            EBackupSet backupSet = null;
            try
            {
                using (BackupSet biBackupSet = new BackupSet())
                {
                    backupSet = biBackupSet.GetBackupSet(id);
                    AddToQueue(backupSet, TriggerType.Manual);
                }
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (System.Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        private void AddToQueueScheduleWise(EBackupSet backupSet)
        {
            try
            {
                AddToQueue(backupSet, TriggerType.Automatic);
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (System.Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Builds and saves one Pending queue record for the set.
        /// </summary>
        private void AddToQueue(EBackupSet backupSet, TriggerType triggerType)
        {
            EQueueDetail queueDetail = null;
            try
            {
                queueDetail = new EQueueDetail();
                Int64 queueID = 0;
                queueDetail.SourceType = (byte)backupSet.Source.SourceType;
                // Picks the source location by source type; a type not matched here leaves
                // SourceLocation unset.
                if (backupSet.Source.SourceType == BackupSource.File || backupSet.Source.SourceType == BackupSource.Folder)
                {
                    queueDetail.SourceLocation = backupSet.Source.SourcePath;
                }
                else if (backupSet.Source.SourceType == BackupSource.Busy)
                {
                    queueDetail.SourceLocation = backupSet.Source.CompanyCodes;
                }
                else if (backupSet.Source.SourceType == BackupSource.SqlServer)
                {
                    queueDetail.SourceLocation = backupSet.Source.SQLDataBases;
                }
                queueDetail.DestinationType = (byte)backupSet.Destination.DestinationType;
                if (backupSet.Destination.DestinationType == BackupDestination.Local || backupSet.Destination.DestinationType == BackupDestination.Shared)
                {
                    queueDetail.DestinationLocation = backupSet.Destination.DestinationPath;
                }
                else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                {
                    queueDetail.DestinationLocation = backupSet.Destination.EmailID;
                }
                else if (backupSet.Destination.DestinationType == BackupDestination.FTP)
                {
                    // The server and folder are joined with no separator, so a server "srv/" and a
                    // folder "bak" give "srv/bak".
                    queueDetail.DestinationLocation = string.Concat(backupSet.Destination.FTPServer, backupSet.Destination.FTPFolder);
                }
                else if (backupSet.Destination.DestinationType == BackupDestination.Google)
                {
                    // Google Drive destinations store a fixed label instead of a path.
                    queueDetail.DestinationLocation = "Google Drive";
                }
                queueDetail.SetID = backupSet.ID;
                queueDetail.ActionType = (byte)ActionType.Backup;
                queueDetail.Status = (byte)QueueStatus.Pending;
                queueDetail.TriggerType = (byte)triggerType;
                // StartedOn is local time, taken when the record is built.
                queueDetail.StartedOn = DateTime.Now;
                using (QueueDetail biQueueDetail = new QueueDetail())
                {
                    queueID = biQueueDetail.Save(queueDetail);
                }
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (System.Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        public void AddToQueueProcess()
        {
            try
            {
                // If validation fails, a LicenseException with code 107 carries the validator's
                // message, and no set is queued.
                KeyValuePair<bool, string> oValidationStatus = LicenseManager.Instance.Validate(true);
                if (oValidationStatus.Key == false)
                {
                    throw new LicenseException(107, oValidationStatus.Value);
                }

                BackupSet biBackupSet = new BackupSet();
                IList<EBackupSet> lstBackupSet = biBackupSet.ListScheduledBackupSet();
                // Each scheduled set gets its own asynchronous call, so the sets may be saved in
                // any order, and a failure in one call does not stop the others.
                foreach (EBackupSet eBackupSet in lstBackupSet)
                {
                    DAddInQueueScheduleWise oDAddInQueueScheduleWise = new DAddInQueueScheduleWise(this.AddToQueueScheduleWise);
                    oDAddInQueueScheduleWise.BeginInvoke(eBackupSet, null, null);

                }
            }
            catch (LicenseException le)
            {
                LogHelper.WriteLog(le);
                throw le;
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (System.Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Returns true once the enqueue has been started, not once it has been saved; a license
        /// failure throws instead of returning false.
        /// </summary>
        public bool AddToQueue(Int64 id)
        {
            bool result = false;
            try
            {
                KeyValuePair<bool, string> oValidationStatus = LicenseManager.Instance.Validate(true);
                if (oValidationStatus.Key == false)
                {
                    throw new LicenseException(107, oValidationStatus.Value);
                }

                DAddInQueueInstantly delegateAddTiQueue = new DAddInQueueInstantly(this.AddToQueueInstantly);
                delegateAddTiQueue.BeginInvoke(id, null, null);
                result = true;
            }
            catch (LicenseException le)
            {
                LogHelper.WriteLog(le);
                throw le;
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (System.Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }

            return result;
        }
    }
}
