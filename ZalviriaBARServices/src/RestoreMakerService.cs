/*
 * Turns restore sets into pending queue entries, either on demand for one set ID or in a batch for
 * every set in the scheduled listing. Both public entry points check the license first, then start
 * the work through delegates with BeginInvoke, so they return before any entry is saved. The
 * queuing path loads or receives an ERestoreSet, derives source and destination location strings
 * from its types, and saves an EQueueDetail through QueueDetail. Each method logs an exception
 * through LogHelper and then rethrows it.
 */
#region Using Directives


using System;
using Zalviria.BAR.Services.BAL;
using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System.Collections.Generic;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Exceptions;
using Zalviria.BAR.Common.Enumerations;
#endregion
namespace Zalviria.BAR.Services
{
    public class RestoreMakerService
    {
        public RestoreMakerService()
        {

        }


        /// <summary>
        /// Signature used by AddToQueue(long) to start AddToQueueInstantly without waiting.
        /// </summary>
        private delegate void DAddInQueueInstantly(long id);

        /// <summary>
        /// Loads the set for id inside a using block, so the RestoreSet object is disposed after
        /// the entry is saved, then queues it with the Instant trigger. When this runs through
        /// BeginInvoke, no EndInvoke is called, so a rethrown exception is seen only in the log.
        /// </summary>
        public void AddToQueueInstantly(long id)
        {
            ERestoreSet restoreSet = null;

            try
            {
                using (RestoreSet restoreSetBAL = new RestoreSet())
                {
                    restoreSet = restoreSetBAL.GetRestoreSet(id);
                    AddToQueue(restoreSet, TriggerType.Instant);
                }
            }
            catch (BusinessException bx)
            {
                LogHelper.WriteLog(bx);
                throw bx;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Signature used by AddToQueueProcess to queue each scheduled set without waiting.
        /// </summary>
        private delegate void DAddInQueueScheduleWise(ERestoreSet restoreSet);

        /// <summary>
        /// Queues an already loaded set with the Schedule trigger and does no lookup of its own.
        /// </summary>
        private void AddToQueueScheduleWise(ERestoreSet restoreSet)
        {
            try
            {
                AddToQueue(restoreSet, TriggerType.Schedule);
            }
            catch (BusinessException bx)
            {
                LogHelper.WriteLog(bx);
                throw bx;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Maps the set to a queue row and saves it. The row always starts as Pending, with
        /// StartedOn set to the local time.
        /// </summary>
        private void AddToQueue(ERestoreSet restoreSet, TriggerType triggerType)
        {
            EQueueDetail queueDetail = null;

            try
            {
                queueDetail = new EQueueDetail();
                long ID = 0;
                //Source
                queueDetail.SourceType = (byte)restoreSet.Source.SourceType;
                // Folder and Database sources use the stored path. Source types not matched here
                // leave SourceLocation unassigned.
                if (restoreSet.Source.SourceType == RestoreSource.Folder || restoreSet.Source.SourceType == RestoreSource.Database)
                {
                    queueDetail.SourceLocation = restoreSet.Source.SourcePath;
                }
                else if (restoreSet.Source.SourceType == RestoreSource.FTPServer)
                {
                    // The two parts are joined with no separator, so a server of "srv/" and folder
                    // "data" give "srv/data", while "srv" and "data" give "srvdata".
                    queueDetail.SourceLocation = restoreSet.Source.FTPServer + restoreSet.Source.FTPFolder;
                }
                else if (restoreSet.Source.SourceType == RestoreSource.GoogleDrive)
                {
                    queueDetail.SourceLocation = "Google Drive";
                }

                //Destination
                queueDetail.DestinationType = (byte)restoreSet.Destination.DestinationType;
                if (restoreSet.Destination.DestinationType == RestoreDestination.Folder || restoreSet.Destination.DestinationType == RestoreDestination.SQL)
                {
                    queueDetail.DestinationLocation = restoreSet.Destination.DestinationPath;
                }
                else if (restoreSet.Destination.DestinationType == RestoreDestination.Database)
                {
                    // The location depends on the data source: the Access data directory or the
                    // SQL Server connection string. Any other data source leaves it unassigned.
                    if (restoreSet.Destination.DataSourceType == DataSourceType.MSAccess)
                    {
                        queueDetail.DestinationLocation = restoreSet.Destination.AccessDataDirectory;
                    }
                    else if (restoreSet.Destination.DataSourceType == DataSourceType.MSSQL)
                    {
                        queueDetail.DestinationLocation = restoreSet.Destination.ConnectionString;
                    }
                }
                else if (restoreSet.Destination.DestinationType == RestoreDestination.FTPServer)
                {
                    // FTP destinations reuse the ConnectionString field as their location.
                    queueDetail.DestinationLocation = restoreSet.Destination.ConnectionString;
                }


                queueDetail.SetID = restoreSet.ID;
                queueDetail.ActionType = (byte)ActionType.RestoreSet;
                queueDetail.Status = (byte)ProcessStatus.Pending;
                queueDetail.TriggerType = (byte)triggerType;
                queueDetail.StartedOn = DateTime.Now;
                using (QueueDetail queueBAL = new QueueDetail())
                {
                    ID = queueBAL.Save(queueDetail);
                }

            }
            catch (BusinessException bx)
            {
                LogHelper.WriteLog(bx);
                throw bx;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        //Timer wise

        public void AddToQueueProcess()
        {
            try
            {
                // Validate(true) returns a flag and a message. A false flag becomes a
                // LicenseException carrying that message, so nothing is listed or queued without a
                // valid license.
                KeyValuePair<bool, string> validate = LicenseManager.Instance.Validate(true);

                if (validate.Key == false)
                {
                    throw new LicenseException((int)LicenseValidStatus.InvalidLicense, validate.Value);
                }

                RestoreSet restoreSetBAL = new RestoreSet();
                IList<ERestoreSet> restoreSetList = restoreSetBAL.ListScheduledRestoreSet();

                // Each set gets its own delegate started with BeginInvoke, so this method returns
                // before the saves finish. An empty list queues nothing.
                foreach (ERestoreSet info in restoreSetList)
                {
                    DAddInQueueScheduleWise d = new DAddInQueueScheduleWise(AddToQueueScheduleWise);
                    d.BeginInvoke(info, null, null);
                }
            }
            catch (LicenseException lx)
            {
                LogHelper.WriteLog(lx);
                throw lx;
            }
            catch (BusinessException bx)
            {
                LogHelper.WriteLog(bx);
                throw bx;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }



        /// <summary>
        /// Returns true once the license check passes and the queuing call has started. It never
        /// returns false, because every failure throws, and true does not mean the entry was saved.
        /// </summary>
        public bool AddToQueue(long id)
        {
            bool response = false;
            try
            {
                KeyValuePair<bool, string> validate = LicenseManager.Instance.Validate(true);
                if (validate.Key == false)
                {
                    throw new LicenseException((int)LicenseValidStatus.InvalidLicense, validate.Value);
                }

                DAddInQueueInstantly d = new DAddInQueueInstantly(AddToQueueInstantly);
                d.BeginInvoke(id, null, null);

                response = true;
            }
            catch (LicenseException lx)
            {
                LogHelper.WriteLog(lx);
                throw lx;
            }
            catch (BusinessException bx)
            {
                LogHelper.WriteLog(bx);
                throw bx;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }

            return response;
        }

    }
}
