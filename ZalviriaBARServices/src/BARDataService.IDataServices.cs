/*
 * Exposes the IDataServices operations by forwarding each call to one business-layer object:
 * DataStoreExplorer for company listing, SmtpConfiguration for mail settings, Settings for the
 * stored settings, QueueDetail and History for queue and history records, BackupSet and RestoreSet
 * for set definitions, and BackupMakerService or RestoreMakerService for queuing a run. Each
 * method builds a fresh business object for that call only, and the class keeps no fields, so no
 * state is shared between calls. Most of those objects sit in a using block and are disposed
 * before the method returns or throws. Every exception is passed to LogHelper.WriteLog and then
 * thrown again, so callers still receive it.
 */
using System;
using System.Collections.Generic;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Services;
using Zalviria.Logging;
using Zalviria.BAR.Services.BAL;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// Holds no fields, and the parameterless constructor does nothing, so each operation works
    /// only with locals created inside that method.
    /// </summary>
    public class BARDataService : IDataServices
    {
        public BARDataService()
        {

        }

        /// <summary>
        /// Lists companies for the data store named by dbStore and the given source type. Both
        /// arguments go to DataStoreExplorer.ListCompanies unchanged, and its list is returned as
        /// is.
        /// </summary>
        public IList<ECompany> ListDataStoreCompanies(DataSourceType dbType, string dbStore)
        {
            // This null is never returned on its own: either the explorer's result replaces it or
            // a catch clause throws.
            IList<ECompany> companies = null;
            try
            {
                // The explorer is a local created per call, with no using block around it.
                DataStoreExplorer storeExplorer = new DataStoreExplorer();
                companies = storeExplorer.ListCompanies(dbType, dbStore);
            }
            catch (ValidationException vex)
            {
                // Catch clauses are tried in the order written, ending with Exception. Each one
                // passes the exception to LogHelper.WriteLog and throws that same object again, so
                // the caller sees the original type and message and only the logging happens here.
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
            return companies;
        }

        /// <summary>
        /// Returns the string-to-string map produced by SmtpConfiguration.Fields. The map is read
        /// inside the using block, so the SmtpConfiguration object is disposed after the dictionary
        /// is obtained and before it is returned.
        /// </summary>
        public IDictionary<string, string> ListSMTPConfigurationFields()
        {
            IDictionary<string, string> dictionary = null;
            try
            {
                // The using block disposes smtpConfig when it exits, whether Fields returns or
                // throws, and this happens before any of the catch clauses below run.
                using(SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    dictionary = smtpConfig.Fields();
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
            return dictionary;
        }

        /// <summary>
        /// Hands the entity to SmtpConfiguration.Save and returns the long it produces, so id stays
        /// 0 only if Save itself returns 0. There is no ValidationException clause here, so such an
        /// exception is handled by whichever of the two remaining clauses matches its type.
        /// </summary>
        public long SaveSMTPConfiguration(ESmtpConfiguration smtpConfiguration)
        {
            long id = 0;
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    id = smtpConfig.Save(smtpConfiguration);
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
            return id;
        }

        /// <summary>
        /// Passes filter to SmtpConfiguration.List without checking it, so how a null or empty
        /// filter behaves is decided by List. The list it returns is passed back unchanged.
        /// </summary>
        public List<ESmtpConfiguration> ListSMTPConfiguration(string filter)
        {
            List<ESmtpConfiguration> smtpConfigurations = null;
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    smtpConfigurations = smtpConfig.List(filter);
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
            return smtpConfigurations;
        }

        /// <summary>
        /// Looks up one configuration by id through SmtpConfiguration.Get. A null from Get is
        /// returned as null, so callers should check the result.
        /// </summary>
        public ESmtpConfiguration GetSMTPConfiguration(long id)
        {
            ESmtpConfiguration smtpConfiguration = null;
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    smtpConfiguration = smtpConfig.Get(id);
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
            return smtpConfiguration;
        }

        /// <summary>
        /// Deletes by id and returns nothing, so a caller learns of a failure only through an
        /// exception. This method does not call IsSMTPConfigurationBeingUsed itself, so any in-use
        /// check happens in the caller or inside SmtpConfiguration.Delete.
        /// </summary>
        public void DeleteSMTPConfiguration(long id)
        {
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    smtpConfig.Delete(id);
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
        /// Opens its own SmtpConfiguration, separate from the one DeleteSMTPConfiguration creates.
        /// A check followed by a delete therefore runs on two different business objects, and no
        /// lock is held between the two calls.
        /// </summary>
        public bool IsSMTPConfigurationBeingUsed(long id)
        {
            bool returnValue = false;
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    returnValue = smtpConfig.IsSMTPConfigurationBeingUsed(id);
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
            return returnValue;
        }

        /// <summary>
        /// Returns the bool from SmtpConfiguration.IsMailExist for the given address. False comes
        /// back only when that call returns false, because any exception is thrown again rather
        /// than turned into false.
        /// </summary>
        public bool IsMailExist(string email)
        {
            bool returnValue = false;
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    returnValue = smtpConfig.IsMailExist(email);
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
            return returnValue;
        }

        /// <summary>
        /// Takes a whole ESmtpConfiguration entity rather than an id, so the settings passed in are
        /// the ones handed to SmtpConfiguration.SendTestEmail. A failed send reaches the caller as
        /// the rethrown exception.
        /// </summary>
        public void SendTestEmail(ESmtpConfiguration smtpConfiguration)
        {
            try
            {
                using (SmtpConfiguration smtpConfig = new SmtpConfiguration())
                {
                    smtpConfig.SendTestEmail(smtpConfiguration);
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
        /// Forwards the entity to Settings.Save and returns its bool. Unlike the SMTP methods, this
        /// one also has a ValidationException clause, which does the same log-and-rethrow as the
        /// others.
        /// </summary>
        public bool SaveSetting(ESettings setting)
        {
            bool returnValue = false;
            try
            {
                // The parameter already uses the name setting, and C# does not let a local in the
                // same method reuse it.
                using(Settings setting1 = new Settings())
                {
                    returnValue = setting1.Save(setting);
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
            return returnValue;
        }

        /// <summary>
        /// Takes no key and returns the single ESettings object from Settings.Load. Null comes back
        /// only if Load returns null.
        /// </summary>
        public ESettings LoadSetting()
        {
            ESettings setting = null;
            try
            {
                using (Settings tempSetting = new Settings())
                {
                    setting = tempSetting.Load();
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

        /// <summary>
        /// Returns queue entries for the range startDate to endDate, both passed to
        /// QueueDetail.ListQueueDetail unchanged. Whether the ends are inclusive, and what happens
        /// when startDate is after endDate, is decided there.
        /// </summary>
        public List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate)
        {
            List<EQueueDetail> queueDetails = null;
            try
            {
                // This empty list is overwritten by the call below, so it is not what the caller
                // gets; if ListQueueDetail returns null, null is returned.
                queueDetails = new List<EQueueDetail>();
                using (QueueDetail queue = new QueueDetail())
                {
                    queueDetails = queue.ListQueueDetail(startDate, endDate);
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
            return queueDetails;
        }

        /// <summary>
        /// Takes no arguments and returns nothing. QueueDetail.UpdateQueueDetailStatus decides
        /// which entries change, and this wrapper only adds logging around it.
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
        /// Cancels one queue entry by passing both the action type and the entry id to
        /// QueueDetail.Cancel. Unlike the other QueueDetail methods above, it has no
        /// ValidationException clause.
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
        /// Clears history for one ActionType through History.ClearHistory, with no date range,
        /// unlike the listing methods below.
        /// </summary>
        public void ClearHistory(ActionType action)
        {
            try
            {
                using (History history = new History())
                {
                    history.ClearHistory(action);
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
        /// All four history listings call an overload named ListHistory on History, and C# picks
        /// the overload from the argument types. Here that is the two-date form, with no action
        /// filter.
        /// </summary>
        public List<EHistory> ListHistory(DateTime startDate, DateTime endDate)
        {
            List<EHistory> histories = null;
            try
            {
                // As in ListQueueDetail, the empty list is replaced by the call's result,
                // including a null one.
                histories = new List<EHistory>();
                using (History history = new History())
                {
                    histories = history.ListHistory(startDate, endDate);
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
            return histories;
        }

        /// <summary>
        /// Adding an ActionType before the dates selects the three-argument ListHistory overload.
        /// </summary>
        public List<EHistory> ListHistoryByAction(ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> histories = null;
            try
            {
                histories = new List<EHistory>();
                using (History history = new History())
                {
                    histories = history.ListHistory(action, startDate, endDate);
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
            return histories;
        }

        /// <summary>
        /// Passes id, backupSet, action and both dates in that order, which binds to the overload
        /// taking long, bool, ActionType and two DateTime values. The backupSet flag is forwarded
        /// exactly as given.
        /// </summary>
        public List<EHistory> ListHistoryByID(long id, bool backupSet, ActionType action, DateTime startDate, DateTime endDate)
        {
            List<EHistory> histories = null;
            try
            {
                histories = new List<EHistory>();
                using (History history = new History())
                {
                    histories = history.ListHistory(id, backupSet, action, startDate, endDate);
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
            return histories;
        }

        /// <summary>
        /// Also takes five arguments, but typed long, ActionType, QueueStatus and two DateTime
        /// values. It therefore binds to a different overload from ListHistoryByID, even though
        /// both call ListHistory on History.
        /// </summary>
        public List<EHistory> ListHistoryByQueueStatus(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate)
        {
            List<EHistory> histories = null;
            try
            {
                histories = new List<EHistory>();
                using (History history = new History())
                {
                    histories = history.ListHistory(backupId, action, queueStatus, startDate, endDate);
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
            return histories;
        }

        /// <summary>
        /// Returns whatever text BackupSet.GetNewDescription produces for id, without trimming or
        /// checking it.
        /// </summary>
        public string GetNewBackupSetDescription(long id)
        {
            string description = string.Empty;
            try
            {
                using (BackupSet backupSet = new BackupSet())
                {
                    description = backupSet.GetNewDescription(id);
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
            return description;
        }

        /// <summary>
        /// Checks desc through BackupSet.IsBackupSetDescriptionExist. Each call builds its own
        /// BackupSet, so nothing ties this result to a later GetNewBackupSetDescription or
        /// SaveBackupSet call.
        /// </summary>
        public bool IsBackupSetDescriptionExist(string desc)
        {
            bool returnValue = false;
            try
            {
                using (BackupSet backupSet = new BackupSet())
                {
                    returnValue = backupSet.IsBackupSetDescriptionExist(desc);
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
            return returnValue;
        }

        /// <summary>
        /// Returns the long produced by BackupSet.Save. The value is 0 only when Save returns 0,
        /// because an exception skips the return.
        /// </summary>
        public long SaveBackupSet(EBackupSet backupSet)
        {
            long returnValue = 0;
            try
            {
                using (BackupSet backup = new BackupSet())
                {
                    returnValue = backup.Save(backupSet);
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
            return returnValue;
        }

        /// <summary>
        /// Sets the enabled flag for one set, by id, through BackupSet.UpdateStatus. It returns
        /// nothing, so success is signalled only by the absence of an exception.
        /// </summary>
        public void UpdateBackupSetStatus(long id, bool enabled)
        {
            try
            {
                using (BackupSet backup = new BackupSet())
                {
                    backup.UpdateStatus(id, enabled);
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
        /// Unlike DeleteSMTPConfiguration, this returns the bool from BackupSet.Delete, so a delete
        /// can report false without throwing.
        /// </summary>
        public bool DeleteBackupSet(long ID)
        {
            bool returnValue = false;
            try
            {
                using (BackupSet backup = new BackupSet())
                {
                    returnValue = backup.Delete(ID);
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
            return returnValue;
        }

        /// <summary>
        /// Fetches one EBackupSet by Id through BackupSet.GetBackupSet and returns it unchanged,
        /// including a null result.
        /// </summary>
        public EBackupSet LoadBackupSet(long Id)
        {
            EBackupSet backupSet = null;
            try
            {
                using (BackupSet backup = new BackupSet())
                {
                    backupSet = backup.GetBackupSet(Id);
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
        /// Returns the list from BackupSet.ListBackupSet; this method takes no filter or paging
        /// parameter.
        /// </summary>
        public List<EBackupSet> ListBackupSet()
        {
            List<EBackupSet> backupSets = null;
            try
            {
                using (BackupSet backup = new BackupSet())
                {
                    backupSets = backup.ListBackupSet();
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
        /// Queues a run of the backup set backupID by calling BackupMakerService.AddToQueue and
        /// returns its bool. This path does not go through BackupSet.
        /// </summary>
        public bool TriggerBackupSet(long backupID)
        {
            bool returnValue = false;
            try
            {
                // The maker service is a local created per call, with no using block, and only
                // AddToQueue is called on it.
                BackupMakerService backupMakerSvc = new BackupMakerService();
                returnValue = backupMakerSvc.AddToQueue(backupID);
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
            return returnValue;
        }

        /// <summary>
        /// From here on, the restore-set methods mirror the backup-set ones above, using RestoreSet
        /// and RestoreMakerService in place of BackupSet and BackupMakerService, with the same
        /// catch clauses for each pair.
        /// </summary>
        public string GetNewRestoreSetDescription(long id)
        {
            string description = string.Empty;
            try
            {
                using (RestoreSet restoreSet = new RestoreSet())
                {
                    description = restoreSet.GetNewDescription(id);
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
            return description;
        }

        /// <summary>
        /// Calls RestoreSet.IsRestoreSetDescriptionExist, not the BackupSet check above, so the two
        /// description checks go through separate business objects.
        /// </summary>
        public bool IsRestoreSetDescriptionExist(string desc)
        {
            bool returnValue = false;
            try
            {
                using (RestoreSet restoreSet = new RestoreSet())
                {
                    returnValue = restoreSet.IsRestoreSetDescriptionExist(desc);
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
            return returnValue;
        }

        /// <summary>
        /// Returns the long from RestoreSet.Save, passed back unchanged.
        /// </summary>
        public long SaveRestoreSet(ERestoreSet restoreSet)
        {
            long returnValue = 0;
            try
            {
                using (RestoreSet rstrSet = new RestoreSet())
                {
                    returnValue = rstrSet.Save(restoreSet);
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
            return returnValue;
        }

        /// <summary>
        /// Passes the enabled flag to RestoreSet.UpdateStatus as given, so enabling and disabling
        /// go through the same call.
        /// </summary>
        public void UpdateRestoreSetStatus(long id, bool enabled)
        {
            try
            {
                using (RestoreSet rstrSet = new RestoreSet())
                {
                    rstrSet.UpdateStatus(id, enabled);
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
        /// Returns the bool from RestoreSet.Delete, so a false result reaches the caller without an
        /// exception.
        /// </summary>
        public bool DeleteRestoreSet(long ID)
        {
            bool returnValue = false;
            try
            {
                using (RestoreSet rstrSet = new RestoreSet())
                {
                    returnValue = rstrSet.Delete(ID);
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
            return returnValue;
        }

        /// <summary>
        /// Looks up one ERestoreSet by Id through RestoreSet.GetRestoreSet and returns it as is.
        /// </summary>
        public ERestoreSet LoadRestoreSet(long Id)
        {
            ERestoreSet restoreSet = null;
            try
            {
                using (RestoreSet  rstrSet = new RestoreSet())
                {
                    restoreSet = rstrSet.GetRestoreSet(Id);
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
        /// Returns the list from RestoreSet.ListRestoreSet, with no filter applied here.
        /// </summary>
        public List<ERestoreSet> ListRestoreSet()
        {
            List<ERestoreSet> restoreSets = null;
            try
            {
                using (RestoreSet rstrSet = new RestoreSet())
                {
                    restoreSets = rstrSet.ListRestoreSet();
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
        /// Queues the restore set restoreID through RestoreMakerService.AddToQueue, which is
        /// created per call with no using block, and returns the bool it gives.
        /// </summary>
        public bool TriggerRestoreSet(long restoreID)
        {
            bool returnValue = false;
            try
            {
                RestoreMakerService restoreMakerSvc = new RestoreMakerService();
                returnValue = restoreMakerSvc.AddToQueue(restoreID);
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
            return returnValue;
        }
    }
}
