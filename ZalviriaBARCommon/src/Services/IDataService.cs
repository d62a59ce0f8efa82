/*
 * Declares the WCF service contract that clients use to reach the data layer: companies in a data
 * store, SMTP configurations and test mail, application settings, the queue, run history, and
 * backup and restore sets. Each member is an OperationContract, so only these signatures cross the
 * service boundary, and every parameter and return type must serialize under data contract rules.
 * That is why enumerations it takes, such as ActionType, QueueStatus and DataSourceType, carry
 * DataContract and EnumMember. Backup and restore sets expose matching operations side by side,
 * while queue and history calls take an ActionType to pick between the two.
 */
namespace Zalviria.BAR.Common.Services
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;

    /// <summary>
    /// Specify the set of interface that should be implemented by this DataService
    /// </summary>
    [ServiceContract]
    public interface IDataService
    {
        [OperationContract]
        IList<ECompany> ListDataStoreCompanies(DataSourceType dbType, string dbStore);

        [OperationContract]
        IDictionary<string, string> ListSMTPConfigurationFields();

        [OperationContract]
        long SaveSMTPConfiguration(ESmtpConfiguration configuration);

        [OperationContract]
        List<ESmtpConfiguration> ListSMTPConfiguration(string filter);

        [OperationContract]
        ESmtpConfiguration GetSMTPConfiguration(long id);

        [OperationContract]
        void DeleteSMTPConfiguration(long id);

        [OperationContract]
        bool IsSMTPConfigurationBeingUsed(long id);

        [OperationContract]
        bool IsMailExist(string email);

        [OperationContract]
        void SendTestEmail(ESmtpConfiguration configuration);

        [OperationContract]
        ESettings LoadSettings();

        [OperationContract]
        void SaveSettings(ESettings settings);

        #region Queue
        [OperationContract]
        List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate);
        
        /// <summary>
        /// ActionType has only Backup and Restore, so this one operation serves both kinds of queue
        /// entry, chosen by type together with the detail id.
        /// </summary>
        [OperationContract]
        void CancelQueue(ActionType type, long queueDetailID);
        #endregion

        #region History

        /// <summary>
        /// The wrapped body style lets a web endpoint take several parameters in one request body,
        /// each under its own name; a WebInvoke operation without it may carry only one body
        /// parameter, and each history listing here takes two or more.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistoryByQueueStatus(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistoryByID(long id, bool backupSet, ActionType action, DateTime startDate, DateTime endDate);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistory(DateTime startDate, DateTime endDate);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistoryByAction(ActionType action, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Takes only an ActionType, so clearing is scoped to Backup or Restore and has no date
        /// range, unlike the listings above.
        /// </summary>
        [OperationContract]
        void ClearHistory(ActionType action);

        #endregion

        #region Backup
        [OperationContract]
        string GetNewBackupSetDescription(string description);

        [OperationContract]
        bool IsBackupSetDescriptionExist(string desc);

        [OperationContract]
        long SaveBackupSet(EBackupSet backupSet);

        [OperationContract]
        void UpdateBackupSetStatus(long id, bool enabled);

        [OperationContract]
        bool DeleteBackupSet(long ID);

        [OperationContract]
        EBackupSet LoadBackupSet(long Id);

        [OperationContract]
        List<EBackupSet> ListBackupSet();

        [OperationContract]
        bool TriggerBackupSet(long backupID);
        #endregion

        #region Restoration
        [OperationContract]
        string GetNewRestoreSetDescription(string description);

        [OperationContract]
        bool IsRestoreSetDescriptionExist(string desc);

        [OperationContract]
        long SaveRestoreSet(ERestoreSet restoreDetails);

        [OperationContract]
        void UpdateRestoreSetStatus(long id, bool enabled);

        [OperationContract]
        bool DeleteRestoreSet(long ID);

        [OperationContract]
        ERestoreSet LoadRestoreSet(long Id);

        [OperationContract]
        List<ERestoreSet> ListRestoreSet();

        [OperationContract]
        bool TriggerRestoreSet(long backupID);
        #endregion
    }
}
