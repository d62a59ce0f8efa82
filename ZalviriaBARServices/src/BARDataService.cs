/*
 * Exposes the data operations behind IDataService as thin methods. Each service method builds one
 * business-layer object (DataStoreExplorer, SmtpConfiguration, Settings, QueueDetail, History,
 * BackupSet, RestoreSet, or a backup or restore maker service), makes one call on it and returns
 * that call's result unchanged. The class holds no fields, so calls share no state here and can be
 * made in any order; any ordering rules live in the objects called. Controllers used in a using
 * block are disposed before the method returns, and before its catch clause runs. Every failure is
 * written through LogHelper.WriteLog and then rethrown, so callers still receive the exception and
 * the log gets an entry from this layer.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Services;
using Zalviria.BAR.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services
{
    public class BARDataService : IDataService
    {
        public BARDataService()
        {

        }
        /// <summary>
        /// Lists the companies in the data store named by dbStore for the given DataSourceType by
        /// handing both values, unchanged, to a new DataStoreExplorer. How the store is opened, and
        /// what an empty or unknown store yields, are decided there.
        /// </summary>
        public IList<ECompany> ListDataStoreCompanies(DataSourceType dbType, string dbStore)
        {
            IList<ECompany> companies = null;
            try
            {
                // Unlike the controllers in the methods below, the explorer is not wrapped in a
                // using block, so nothing in this method disposes it.
                DataStoreExplorer explorer = new DataStoreExplorer();
                companies = explorer.ListCompanies(dbType, dbStore);
            }
            catch (ValidationException vex)
            {
                // The three catch clauses all do the same thing: log, then rethrow the same
                // object. They run from most specific to least, because C# does not allow a catch
                // for a type to follow a catch for one of its base types. Exception comes last and
                // takes anything the first two do not.
                LogHelper.WriteLog(vex);
                // Rethrowing the caught object gives the caller the same exception type and
                // message it would have seen without this wrapper, so callers can still tell
                // validation failures from business failures.
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            // Reached only when ListCompanies returned normally. Whatever it returned is passed
            // through untouched, with no null or empty check here.
            return companies;
        }

        #region SMTP Configuration Services
        /// <summary>
        /// Returns the string-keyed dictionary built by SmtpConfiguration.Fields. The reference is
        /// taken inside the using block and handed back after that controller has been disposed.
        /// </summary>
        public IDictionary<String, String> ListSMTPConfigurationFields()
        {
            IDictionary<string, string> fields = null;
            try
            {
                using (SmtpConfiguration smtp = new SmtpConfiguration())
                {
                    fields = smtp.Fields();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return fields;
        }

        /// <summary>
        /// Saves the given configuration through SmtpConfiguration.Save and returns the long ID it
        /// reports. This method has no ValidationException clause, so such an exception is logged
        /// and rethrown by the BusinessException or Exception clause instead. Callers still receive
        /// the original object.
        /// </summary>
        public long SaveSMTPConfiguration(ESmtpConfiguration smtpConfiguration)
        {
            // The 0 here is only a starting value. A normal return always carries what Save
            // reported, and a failure leaves by the rethrow, so this 0 is never returned on its
            // own.
            long ID = 0;
            try
            {
                using (SmtpConfiguration smtp = new SmtpConfiguration())
                {
                    ID = smtp.Save(smtpConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return ID;
        }

        /// <summary>
        /// Passes filter straight to SmtpConfiguration.List. What a null or empty filter matches is
        /// decided there, and the list comes back exactly as returned.
        /// </summary>
        public List<ESmtpConfiguration> ListSMTPConfiguration(string filter)
        {
            List<ESmtpConfiguration> smtp = null;
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    smtp = configuration.List(filter);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtp;
        }

        /// <summary>
        /// Looks up one configuration by id. No null check is made before returning, so an unknown
        /// id yields whatever Get gives for it.
        /// </summary>
        public ESmtpConfiguration GetSMTPConfiguration(long id)
        {
            ESmtpConfiguration smtp = null;
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    smtp = configuration.Get(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return smtp;
        }

        /// <summary>
        /// Deletes by id and returns nothing. Success is signalled only by the absence of an
        /// exception, and any failure is logged and rethrown.
        /// </summary>
        public void DeleteSMTPConfiguration(long id)
        {
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    configuration.Delete(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Asks a fresh controller whether the configuration with this id is in use.
        /// DeleteSMTPConfiguration creates its own separate instance, so nothing here ties this
        /// check to a later delete.
        /// </summary>
        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            bool result = false;
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    result =  configuration.IsSMTPConfigurationBeingUsed(id);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Reports whether the given email is already known, according to
        /// SmtpConfiguration.IsMailExist. The string is passed as is, with no trimming or case
        /// folding at this layer.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool result = false;
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    result = configuration.IsMailExist(email);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// The caller's configuration object itself is handed to the controller, not an ID. The
        /// method returns nothing, so any exception from the send is the only failure signal, and
        /// it is logged and rethrown.
        /// </summary>
        public void SendTestEmail(ESmtpConfiguration smtpConfiguration)
        {
            try
            {
                using (SmtpConfiguration configuration = new SmtpConfiguration())
                {
                    configuration.SendTestEmail(smtpConfiguration);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }
        #endregion

        #region Settings Services
        /// <summary>
        /// Writes the settings through a Settings controller. With no return value, a failed save
        /// shows up only as the rethrown exception.
        /// </summary>
        public void SaveSettings(ESettings settings)
        {
            try
            {
                using (Settings appSettings = new Settings())
                {
                    appSettings.Save(settings);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the ESettings produced by Settings.Load. Each call builds a new controller and
        /// nothing is cached here, so every call goes back to Load.
        /// </summary>
        public ESettings LoadSettings()
        {
            ESettings setting = null;
            try
            {
                using (Settings appSettings = new Settings())
                {
                    setting = appSettings.Load();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return setting;
        }
        #endregion

        #region Queue Services
        /// <summary>
        /// Forwards the date range to QueueDetail.ListQueueDetail unchanged. Whether the bounds are
        /// inclusive, and what happens when startDate is after endDate, are decided there.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate)
        {
            List<EQueueDetail> queues = null;
            try
            {
                queues = new List<EQueueDetail>();
                using (QueueDetail queue = new QueueDetail())
                {
                    queues = queue.ListQueueDetail(startDate, endDate);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return queues;
        }

        /// <summary>
        /// Takes no arguments, so which queue entries change, and to what status, is decided
        /// entirely inside QueueDetail.UpdateQueueDetailStatus.
        /// </summary>
        public void UpdateQueueDetailStatus()
        {
            try
            {
                using (QueueDetail queue = new QueueDetail())
                {
                    queue.UpdateQueueDetailStatus();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Cancels the queue entry queueDetailID for the given action through QueueDetail.Cancel.
        /// Any ValidationException is handled by the BusinessException or general clause, since
        /// there is no clause for it here.
        /// </summary>
        public void CancelQueue(ActionType action, long queueDetailID)
        {
            try
            {
                using (QueueDetail queue = new QueueDetail())
                {
                    queue.Cancel(action, queueDetailID);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Clears history for one ActionType through a History controller. The scope of the clear,
        /// and whether other actions are touched, are decided inside History.ClearHistory.
        /// </summary>
        public void ClearHistory(ActionType action)
        {
            try
            {
                using (History hist = new History())
                {
                    hist.ClearHistory(action);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Lists history within the date range using the two-argument History.ListHistory overload.
        /// The next three methods call other overloads of the same method, each adding filters.
        /// </summary>
        public List<EHistory> ListHistory(DateTime startDate, DateTime endDate)
        {
            List<EHistory> hists = null;
            try
            {
                hists = new List<EHistory>();
                using (History hist = new History())
                {
                    hists = hist.ListHistory(startDate, endDate);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return hists;
        }

        /// <summary>
        /// Same as ListHistory, but narrowed to one ActionType by calling the three-argument
        /// overload.
        /// </summary>
        public List<EHistory> ListHistoryByAction(ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> hists = null;
            try
            {
                hists = new List<EHistory>();
                using (History hist = new History())
                {
                    hists = hist.ListHistory(action, startDate, endDate);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return hists;
        }

        /// <summary>
        /// Passes id and the backupSet flag, unchanged, to the ListHistory overload whose second
        /// parameter is a Boolean, together with the action and date filters. That overload decides
        /// how they narrow the result.
        /// </summary>
        public List<EHistory> ListHistoryByID(long id, Boolean backupSet, ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> hists = null;
            try
            {
                hists = new List<EHistory>();
                using (History hist = new History())
                {
                    hists = hist.ListHistory(id, backupSet, action, startDate, endDate);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return hists;
        }

        /// <summary>
        /// Filters by backupId, action and queueStatus within the date range. It calls the
        /// ListHistory overload whose third parameter is a QueueStatus; with an ActionType in that
        /// position, a different overload would be chosen.
        /// </summary>
        public List<EHistory> ListHistoryByQueueStatus(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate)
        {
            List<EHistory> hists = null;
            try
            {
                hists = new List<EHistory>();
                using (History hist = new History())
                {
                    hists = hist.ListHistory(backupId, action, queueStatus, startDate, endDate);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return hists;
        }
        #endregion

        #region BackupSet Services

        /// <summary>
        /// Returns the description that BackupSet.GetNewDescription derives from the one passed in.
        /// String.Empty is only a starting value and is replaced by the call's result on every
        /// normal return.
        /// </summary>
        public String GetNewBackupSetDescription(String description)
        {
            String desc = String.Empty;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    desc = backupSetController.GetNewDescription(description);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return desc;
        }

        /// <summary>
        /// Asks BackupSet whether a set with this description already exists. Any later save in
        /// SaveBackupSet runs on a separate controller instance.
        /// </summary>
        public Boolean IsBackupSetDescriptionExist(string desc)
        {
            Boolean exist = false;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    exist = backupSetController.IsBackupSetDescriptionExist(desc);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }
        /// <summary>
        /// Save backup set detail.
        /// </summary>
        public Int64 SaveBackupSet(EBackupSet backupSet)
        {
            // The 0 is only a starting value. A normal return carries the ID that Save reported
            // for the set, and a failure leaves by the rethrow.
            Int64 backupID = 0;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    backupID = backupSetController.Save(backupSet);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return backupID;
        }

        /// <summary>
        /// Sets the enabled flag of backup set id. Nothing is returned, so an unknown id can only
        /// show up as an exception from UpdateStatus.
        /// </summary>
        public void UpdateBackupSetStatus(Int64 id, Boolean enabled)
        {
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    backupSetController.UpdateStatus(id, enabled);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Delete backup set by backup ID.
        /// </summary>
        public Boolean DeleteBackupSet(Int64 ID)
        {
            // The Boolean from BackupSet.Delete is returned unchanged. Callers therefore have two
            // results to handle: Delete's own false, and any rethrown failure.
            Boolean deleted = false;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    deleted = backupSetController.Delete(ID);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return deleted;
        }

        /// <summary>
        /// Load backup set detail.
        /// </summary>
        public EBackupSet LoadBackupSet(Int64 Id)
        {
            // Whatever GetBackupSet returns is passed back as is. Nothing at this layer turns a
            // missing Id into an error.
            EBackupSet backupSet = null;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    backupSet = backupSetController.GetBackupSet(Id);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return backupSet;
        }

        /// <summary>
        /// Takes no filter. The list from BackupSet.ListBackupSet is returned unchanged.
        /// </summary>
        public List<EBackupSet> ListBackupSet()
        {
            List<EBackupSet> backupSets = null;
            try
            {
                using (BackupSet backupSetController = new BackupSet())
                {
                    backupSets = backupSetController.ListBackupSet();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return backupSets;
        }

        /// <summary>
        /// Adds backupID to the queue through BackupMakerService.AddToQueue and returns its
        /// Boolean. The service is created per call and is not in a using block.
        /// </summary>
        public Boolean TriggerBackupSet(long backupID)
        {
            Boolean triggerred = false;
            try
            {
                BackupMakerService backupMaker = new BackupMakerService();
                triggerred = backupMaker.AddToQueue(backupID);
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return triggerred;
        }
        #endregion

        #region RestoreSet Services

        /// <summary>
        /// Same as GetNewBackupSetDescription, but for restore sets, through
        /// RestoreSet.GetNewDescription.
        /// </summary>
        public String GetNewRestoreSetDescription(String description)
        {
            String desc = String.Empty;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    desc = restoreSetController.GetNewDescription(description);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return desc;
        }

        /// <summary>
        /// Asks RestoreSet whether this description is already used. Any later SaveRestoreSet call
        /// works on a separate controller instance.
        /// </summary>
        public Boolean IsRestoreSetDescriptionExist(string desc)
        {
            Boolean exist = false;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    exist = restoreSetController.IsRestoreSetDescriptionExist(desc);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return exist;
        }

        /// <summary>
        /// Save restore set detail.
        /// </summary>
        public Int64 SaveRestoreSet(ERestoreSet restoreSet)
        {
            // As in SaveBackupSet, 0 is only a starting value; a normal return carries the ID
            // reported by RestoreSet.Save.
            Int64 restoreID = 0;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    restoreID = restoreSetController.Save(restoreSet);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return restoreID;
        }

        /// <summary>
        /// Sets the enabled flag of restore set id. There is no return value, so failures show up
        /// only as exceptions.
        /// </summary>
        public void UpdateRestoreSetStatus(Int64 id, Boolean enabled)
        {
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    restoreSetController.UpdateStatus(id, enabled);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Delete restore set by restore ID.
        /// </summary>
        public Boolean DeleteRestoreSet(Int64 ID)
        {
            // Returns RestoreSet.Delete's Boolean unchanged, so a false result and an exception
            // are separate outcomes for the caller.
            Boolean deleted = false;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    deleted = restoreSetController.Delete(ID);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return deleted;
        }

        /// <summary>
        /// Load restore set detail.
        /// </summary>
        public ERestoreSet LoadRestoreSet(Int64 Id)
        {
            // The restore set from GetRestoreSet is returned without a null check.
            ERestoreSet restoreSet = null;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    restoreSet = restoreSetController.GetRestoreSet(Id);
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return restoreSet;
        }

        /// <summary>
        /// Takes no filter and passes back the list from RestoreSet.ListRestoreSet unchanged.
        /// </summary>
        public List<ERestoreSet> ListRestoreSet()
        {
            List<ERestoreSet> restoreSets = null;
            try
            {
                using (RestoreSet restoreSetController = new RestoreSet())
                {
                    restoreSets = restoreSetController.ListRestoreSet();
                }
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return restoreSets;
        }

        /// <summary>
        /// Adds restoreID to the queue through RestoreMakerService.AddToQueue and returns its
        /// Boolean. The service is built per call, outside any using block.
        /// </summary>
        public Boolean TriggerRestoreSet(long restoreID)
        {
            Boolean triggerred = false;
            try
            {
                RestoreMakerService restoreMaker = new RestoreMakerService();
                triggerred = restoreMaker.AddToQueue(restoreID);
            }
            catch (ValidationException vex)
            {
                LogHelper.WriteLog(vex);
                throw vex;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                throw bex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return triggerred;
        }
        #endregion
    }
}
