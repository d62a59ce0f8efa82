#region

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

#endregion

namespace Zalviria.BAR.Common.Services
{
    /// <summary>
    /// WCF contract shared by client and service; renaming or reordering members changes the wire
    /// contract, so both sides must be updated together.
    /// </summary>
    [ServiceContract]
    public interface IDataServices
    {
        #region SMTP Configuration
        /// <summary>
        /// Gets the smtp field names to populate the filter combobox field items.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        IDictionary<string, string> ListSMTPConfigurationFields();

        /// <summary>
        /// Saves the smtp configuration.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        [OperationContract]
        long SaveSMTPConfiguration(ESmtpConfiguration configuration);

        /// <summary>
        /// Lists the smtp configuration.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [OperationContract]
        List<ESmtpConfiguration> ListSMTPConfiguration(string filter);

        /// <summary>
        /// Gets the smtp configuration.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperationContract]
        ESmtpConfiguration GetSMTPConfiguration(long id);

        /// <summary>
        /// Deletes the smtp configuration.
        /// </summary>
        /// <param name="id"></param>
        [OperationContract]
        void DeleteSMTPConfiguration(long id);

        /// <summary>
        /// Determines whether [is smtp configuration being used] [the specified id].
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        ///   <c>true</c> if [is smtp configuration being used] [the specified id]; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        bool IsSMTPConfigurationBeingUsed(long id);

        /// <summary>
        /// Determines whether [is mail exist] [the specified email].
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns>
        ///   <c>true</c> if [is mail exist] [the specified email]; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        bool IsMailExist(string email);

        /// <summary>
        /// Sends the test email.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        [OperationContract]
        void SendTestEmail(ESmtpConfiguration configuration);
        #endregion

        #region Application Setting

        /// <summary>
        /// Application settings, including the FTP chunk size read by FTPHelper.Upload.
        /// </summary>
        [OperationContract]
        bool SaveSetting(ESettings setting);

        [OperationContract]
        ESettings LoadSetting();

        #endregion

        #region Backup Set

        /// <summary>
        /// Returns a description for a new backup set based on the given id.
        /// </summary>
        [OperationContract]
        string GetNewBackupSetDescription(long id);

        /// <summary>
        /// Lets callers check a description before saving a backup set.
        /// </summary>
        [OperationContract]
        bool IsBackupSetDescriptionExist(string desc);

        /// <summary>
        /// Saves a backup set and returns a long, presumably its id.
        /// </summary>
        [OperationContract]
        long SaveBackupSet(EBackupSet backupSet);

        /// <summary>
        /// Enables or disables a backup set without changing its other fields.
        /// </summary>
        [OperationContract]
        void UpdateBackupSetStatus(long id, bool enabled);
        /// <summary>
        /// Deletes the backup set.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns>Status of deletetion</returns>
        [OperationContract]
        bool DeleteBackupSet(long ID);

        /// <summary>
        /// Loads a single backup set by its id.
        /// </summary>
        [OperationContract]
        EBackupSet LoadBackupSet(long Id);

        /// <summary>
        /// Returns all backup sets.
        /// </summary>
        [OperationContract]
        List<EBackupSet> ListBackupSet();

        /// <summary>
        /// Starts the given backup set and reports the result as a bool.
        /// </summary>
        [OperationContract]
        bool TriggerBackupSet(long backupID);

        #endregion

        #region Queue Set

        /// <summary>
        /// Queue entries are filtered by a start and end date.
        /// </summary>
        [OperationContract]
        List<EQueueDetail> ListQueueDetail(DateTime startDate, DateTime endDate);

        /// <summary>
        /// The action type tells the service which kind of queue entry the id refers to.
        /// </summary>
        [OperationContract]
        void CancelQueue(ActionType type, long queueDetailID);
        #endregion

        #region History

        /// <summary>
        /// The wrapped body style is needed because the operation takes more than one parameter and
        /// an HTTP request body has a single root element.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistoryByQueueStatus(long backupId, ActionType action, QueueStatus queueStatus, DateTime startDate, DateTime endDate);

        /// <summary>
        /// The backupSet flag selects whether id refers to a backup set or a restore set.
        /// </summary>
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
        List<EHistory> ListHistoryByID(long id, bool backupSet, ActionType action, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Lists all history between the two dates.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistory(DateTime startDate, DateTime endDate);

        /// <summary>
        /// Lists history of one action type between the two dates.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<EHistory> ListHistoryByAction(ActionType action, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Clears the history for one action type.
        /// </summary>
        [OperationContract]
        void ClearHistory(ActionType action);
        #endregion

        #region Restore Set

        /// <summary>
        /// Returns a description for a new restore set based on the given id.
        /// </summary>
        [OperationContract]
        string GetNewRestoreSetDescription(long id);

        /// <summary>
        /// Lets callers check a description before saving a restore set.
        /// </summary>
        [OperationContract]
        bool IsRestoreSetDescriptionExist(string desc);

        /// <summary>
        /// Saves a restore set and returns a long, presumably its id.
        /// </summary>
        [OperationContract]
        long SaveRestoreSet(ERestoreSet restoreDetails);

        /// <summary>
        /// Enables or disables a restore set without changing its other fields.
        /// </summary>
        [OperationContract]
        void UpdateRestoreSetStatus(long id, bool enabled);

        /// <summary>
        /// Deletes the restore set.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns>Status of deletetion</returns>
        [OperationContract]
        bool DeleteRestoreSet(long ID);

        /// <summary>
        /// Loads a single restore set by its id.
        /// </summary>
        [OperationContract]
        ERestoreSet LoadRestoreSet(long Id);

        /// <summary>
        /// Returns all restore sets.
        /// </summary>
        [OperationContract]
        List<ERestoreSet> ListRestoreSet();

        /// <summary>
        /// The parameter is named backupID, but the operation starts a restore set.
        /// </summary>
        [OperationContract]
        bool TriggerRestoreSet(long backupID);

        #endregion

        #region SqlScript Operations        

        /// <summary>
        /// Lists the companies found in the given data store, based on the database type and store
        /// name.
        /// </summary>
        [OperationContract]
        IList<ECompany> ListDataStoreCompanies(DataSourceType dbType, string dbStore);

        #endregion
    }
}
