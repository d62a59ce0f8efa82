/*
 * Creates pending restore entries in the queue table from restore sets. It does this either for
 * one set by ID (manual) or for every set that the schedule lookup returns (automatic). Both
 * public entry points first check the license and throw a LicenseException with code 107 when the
 * check fails. They then hand the real work to a delegate started with BeginInvoke, so they return
 * before any queue row is written. The worker loads or receives an ERestoreSet, maps its source
 * and destination to one location string each, and saves an EQueueDetail through QueueDetail.
 * Every method logs an exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Exceptions;
using Zalviria.BAR.Services.BAL;

namespace Zalviria.BAR.Services
{
    public class RestoreMakerService
    {
        /// <summary>
        /// Delegate shapes that let the manual and scheduled workers be started asynchronously with
        /// BeginInvoke; no callback or state object is passed.
        /// </summary>
        private delegate void DAddInQueueInstantly(long id);
        private delegate void DAddInQueueScheduleWise(ERestoreSet restoreSet);

        public RestoreMakerService()
        {
        }

        /// <summary>
        /// Worker run on a delegate thread by AddToQueue(long): it loads the set for the ID and
        /// queues it as a manual trigger. Exceptions rethrown here do not reach the code that
        /// started it.
        /// </summary>
        public void AddToQueueInstantly(long id)
        {
            ERestoreSet restoreset = null;
            try
            {
                using (RestoreSet rs = new RestoreSet())
                {
                    restoreset = rs.GetRestoreSet(id);

                    AddToQueue(restoreset, TriggerType.Manual);
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Scheduled counterpart, started once per set by AddToQueueProcess with the Automatic
        /// trigger.
        /// </summary>
        private void AddToQueueScheduleWise(ERestoreSet restoreSet)
        {
            try
            {
                AddToQueue(restoreSet, TriggerType.Automatic);
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds one pending Restore queue row. Source and destination types not matched below
        /// leave their location unset, as does a Busy destination whose data source is neither
        /// Access nor SQL Server.
        /// </summary>
        private void AddToQueue(ERestoreSet restoreSet, TriggerType triggerType)
        {
            EQueueDetail queue = null;
            try
            {
                queue = new EQueueDetail();

                long recentQueueID = 0;

                queue.SourceType = (byte)restoreSet.Source.SourceType;
                if (restoreSet.Source.SourceType == RestoreSource.Local ||
                    restoreSet.Source.SourceType == RestoreSource.Shared)
                {
                    queue.SourceLocation = restoreSet.Source.SourcePath;
                }
                else if (restoreSet.Source.SourceType == RestoreSource.FTP)
                {
                    // Server and folder are joined with no separator added, so FTPServer "srv" and
                    // FTPFolder "/data" give "srv/data".
                    queue.SourceLocation = restoreSet.Source.FTPServer + restoreSet.Source.FTPFolder;
                }
                else if (restoreSet.Source.SourceType == RestoreSource.Google)
                {
                    // Google Drive sources store a fixed label instead of a path.
                    queue.SourceLocation = "Google Drive";
                }

                queue.DestinationType = (byte)restoreSet.Destination.DestinationType;
                if (restoreSet.Destination.DestinationType == RestoreDestination.LocalDrive ||
                    restoreSet.Destination.DestinationType == RestoreDestination.SharedDrive)
                {
                    queue.DestinationLocation = restoreSet.Destination.DestinationPath;
                }
                else if (restoreSet.Destination.DestinationType == RestoreDestination.Busy)
                {
                    // A Busy destination records where its data lives: the Access data directory
                    // or the SQL Server connection string.
                    if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
                    {
                        queue.DestinationLocation = restoreSet.Destination.AccessDataDirectory;
                    }
                    else if (restoreSet.Destination.DataSourceType == DataSourceType.SqlServer)
                    {
                        queue.DestinationLocation = restoreSet.Destination.ConnectionString;
                    }
                }
                else if(restoreSet.Destination.DestinationType == RestoreDestination.SqlServer)
                {
                    queue.DestinationLocation = restoreSet.Destination.ConnectionString;
                }

                queue.SetID = restoreSet.ID;
                queue.ActionType = (byte)ActionType.Restore;
                queue.Status = (byte)QueueStatus.Pending;
                queue.TriggerType = (byte)triggerType;
                // Local clock time at the moment of queueing.
                queue.StartedOn = DateTime.Now;

                using (QueueDetail qd = new QueueDetail())
                {
                    recentQueueID = qd.Save(queue);
                }
            }
            catch (BusinessException ex1)
            {
                LogHelper.WriteLog(ex1);
                throw ex1;
            }
            catch (Exception ex2)
            {
                LogHelper.WriteLog(ex2);
                throw ex2;
            }
        }

        /// <summary>
        /// Scheduled pass: returns as soon as each scheduled set has been handed to its own worker,
        /// without waiting for any save; an empty list queues nothing.
        /// </summary>
        public void AddToQueueProcess()
        {
            try
            {
                // Key is the pass/fail flag, and Value is the message carried into the exception.
                KeyValuePair<bool, string> practicalValidation = LicenseManager.Instance.Validate(true);

                if (!practicalValidation.Key)
                {
                    throw new LicenseException(107, practicalValidation.Value);
                }

                RestoreSet rs = new RestoreSet();

                IList<ERestoreSet> lstScheduledRestoreSet = rs.ListScheduledRestoreSet();

                foreach (ERestoreSet restoreSet in lstScheduledRestoreSet)
                {
                    DAddInQueueScheduleWise restorer = new DAddInQueueScheduleWise(this.AddToQueueScheduleWise);
                    restorer.BeginInvoke(restoreSet, null, null);
                }
            }
            catch (LicenseException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns true once the license passes and the worker is dispatched, which says nothing
        /// about whether the set was found or saved.
        /// </summary>
        public bool AddToQueue(long id)
        {
            bool success = false;

            try
            {
                KeyValuePair<bool, string> practicalValidation = LicenseManager.Instance.Validate(true);

                if (!practicalValidation.Key)
                {
                    throw new LicenseException(107, practicalValidation.Value);
                }

                DAddInQueueInstantly restorer = new DAddInQueueInstantly(this.AddToQueueInstantly);
                restorer.BeginInvoke(id, null, null);

                success = true;
            }
            catch (LicenseException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }

            return success;
        }
    }
}
