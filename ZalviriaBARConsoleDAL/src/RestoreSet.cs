/*
 * Gives the console a data access layer for restore sets that works through the data service
 * rather than a local database. Each service-backed method formats the service address from the
 * cached URL template and the local machine name, runs one IDataServices call through
 * ServiceHelper, and returns whatever the callback stored in a captured local. Failures are logged
 * and rethrown in three tiers: service faults keep their message as a CommunicationException,
 * other system-level exceptions become a fixed connection error with code 105, and anything else
 * becomes a DatabaseException with an operation-specific code. Two read-only properties supply
 * enum-to-label lists, and disposal only marks the object before deferring to DALBase.
 */
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Services;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
using System.Xml.Serialization;

namespace Zalviria.BAR.Console.DAL
{
    /// <summary>
    /// Represents a restore set.
    /// </summary>
    public class RestoreSet : DALBase, IDisposable
    {
        #region Variables
        /// <summary>
        /// Object disposed
        /// </summary>
        private bool disposed = false;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the object
        /// </summary>
        public RestoreSet()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Unmanaged object disposal
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose skip the local cleanup block, but base.Dispose
            // below still runs on every call, so DALBase must guard its own repeats.
            if (!disposed)
            {
                if (disposing)
                {
                    //Nothing to disposed for this class.
                }
                // Set whether disposing is true or false, so the local block runs at most once per
                // instance.
                disposed = true;
            }
            // Called outside the guard so the base class always gets the disposing value passed
            // in.
            base.Dispose(disposing);
        }

        #endregion

        #region Email Subject Type property

        /// <summary>
        /// Gets a list of kay value pair class.
        /// </summary>
        /// <remarks>Returns the list made out of email subject enumeration.</remarks>
        [XmlIgnore]
        public List<KeyValuePair<SubjectFormat, string>> EmailSubjectType
        {
            // Builds a fresh list on every read, so a caller that edits the returned list does not
            // change what later reads return.
            get { return ListEmailSubjectType(); }
        }

        /// <summary>
        /// Pairs each SubjectFormat with the label shown to users, in the order given here; None
        /// maps to an empty label, and SetNameMachineName, for example, maps to "Set Name - Machine
        /// Name".
        /// </summary>
        private List<KeyValuePair<SubjectFormat, string>> ListEmailSubjectType()
        {
            return new List<KeyValuePair<SubjectFormat, string>>
            {
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.None, String.Empty),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.SetName, "Set Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.MachineName, "Machine Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.SetNameMachineName, "Set Name - Machine Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.MachineNameSetName, "Machine Name - Set Name")
            };
        }
        #endregion


        #region Backup Extension Type property

        /// <summary>
        /// Gets a list of kay value pair class.
        /// </summary>
        /// <remarks>Returns the list made out of file extension enumeration.</remarks>
        [XmlIgnore]
        public List<KeyValuePair<FileExtension, string>> BackupExtensionType
        {
            // Like EmailSubjectType, returns a new list on each read; XmlIgnore keeps both derived
            // lists out of XML serialization of this object.
            get { return ListBackupExtensionType(); }
        }

        /// <summary>
        /// Labels come from the enum's ToString, so each label is the member name itself, e.g.
        /// FileExtension.Zip gives "Zip"; renaming an enum member changes the visible text.
        /// </summary>
        private List<KeyValuePair<FileExtension, string>> ListBackupExtensionType()
        {
            return new List<KeyValuePair<FileExtension, string>>
            {
                new KeyValuePair<FileExtension, string>(FileExtension.Bar, FileExtension.Bar.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Zip, FileExtension.Zip.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Rar, FileExtension.Rar.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Gzip, FileExtension.Gzip.ToString())
            };
        }
        #endregion

        #region IsDescriptionExist method.

        /// <summary>
        /// Checks description exist or not.
        /// </summary>
        /// <param name="desc">Restore set description.</param>
        /// <returns>Returns true if description exists.</returns>
        public bool IsDescriptionExist(String desc)
        {
            // Stays false unless the service callback assigns it, so false is also what returns if
            // the callback never runs.
            Boolean isDescExists = false;

            try
            {
                // DataServiceUrl is used as a composite format string whose {0} placeholder
                // receives the local machine name, so the address is resolved on each call rather
                // than stored.
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                // The result reaches this method only through the captured local that the lambda
                // assigns.
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    isDescExists = service.IsRestoreSetDescriptionExist(desc);
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                // FaultException derives from System.ServiceModel.CommunicationException, which is
                // a SystemException, so this clause must stay ahead of the next one or service
                // faults would be reported as connection failures.
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                // Catches remaining system-level exceptions such as channel, endpoint and timeout
                // errors; the original details survive only in the log, while the caller sees code
                // 105 and a fixed message.
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Reached only by exceptions that do not derive from SystemException; the original
                // exception is logged but not attached to the one thrown.
                throw new DatabaseException(2000, "Error adding restore set through service.");
            }

            return isDescExists;

        }
        #endregion
        #region GetNewDescription method.

        /// <summary>
        /// Gets new description.
        /// </summary>
        /// <param name="id">Restore set id.</param>
        /// <returns>Returns new description.</returns>
        public String GetNewDescription(Int64 id)
        {
            // Stays empty unless the callback assigns the service's reply for the given id.
            string newDescription = String.Empty;

            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    newDescription = service.GetNewRestoreSetDescription(id);
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(2000, "Error adding restore set through service.");
            }

            return newDescription;

        }
        #endregion
        #region Save method
        /// <summary>
        /// Saves restore set into the database.
        /// </summary>
        /// <param name="restoreSet">Entity object with restore set fields</param>
        /// <returns>Returns the new created restore set ID.</returns>
        public Int64 Save(ERestoreSet restoreSet)
        {
            // Holds 0 unless the callback stores the ID the service reports for the saved set.
            Int64 id = 0;

            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    // The entity goes to the service as passed; any ID assignment happens on the
                    // service side.
                    id = service.SaveRestoreSet(restoreSet);
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(2000, "Error adding restore set through service.");
            }

            return id;
        }
        #endregion

        #region UpdateStatus method
        /// <summary>
        /// Update restore set status
        /// </summary>
        /// <param name="id">Restore set id.</param>
        /// <param name="enabled">Restore set status.</param>
        public void UpdateStatus(Int64 id, Boolean enabled)
        {
            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    // Nothing is returned, so success is signalled only by the call completing
                    // without an exception.
                    service.UpdateRestoreSetStatus(id, enabled);
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Uses code 1002 for non-system failures, separate from the 2000-series codes of
                // the other restore set operations.
                throw new DatabaseException(1002, "Error while updating status through service.");
            }

        }
        #endregion

        #region Delete method
        /// <summary>
        /// Deletes restore Set with the specified restore set ID.
        /// </summary>
        /// <param name="ID">Restore Set ID.</param>
        /// <returns>True if it is deleted successfully.</returns>
        public bool Delete(Int64 ID)
        {
            // false is both the default and a possible service reply, so a false result does not
            // by itself show whether the callback ran.
            bool delete = false;

            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    delete = service.DeleteRestoreSet(ID);
                }, DataService, 10);

            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 2003 marks delete failures that are not system exceptions.
                throw new DatabaseException(2003, "Error deleting restore set through service.");
            }

            return delete;
        }
        #endregion

        #region ListRestoreSet method
        /// <summary>
        /// List restore set entities.
        /// </summary>
        /// <returns>List of Restore set entities.</returns>
        public List<ERestoreSet> ListRestoreSet()
        {
            List<ERestoreSet> listRestore = null;

            try
            {
                // The empty list is replaced outright by the service's reply, so a null reply is
                // returned as null rather than as this empty list.
                listRestore = new List<ERestoreSet>();
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    listRestore = service.ListRestoreSet();
                }, DataService, 10);

            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 2001 marks listing failures that are not system exceptions.
                throw new DatabaseException(2001, "Error listing restore set through service.");
            }

            return listRestore;
        }
        #endregion

        #region Load method
        /// <summary>
        /// Fetches the restore set detail with the specified restore ID.
        /// </summary>
        /// <param name="restoreID">Restore set Id</param>
        /// <returns>ERestoreSet class instance</returns>
        public ERestoreSet Load(Int64 restoreID)
        {
            // This placeholder instance is discarded once the callback assigns the service's
            // result, so callers receive exactly what LoadRestoreSet returned for restoreID,
            // including null.
            ERestoreSet restoreSet = new ERestoreSet();

            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    restoreSet = service.LoadRestoreSet(restoreID);
                }, DataService, 10);

            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 2002 marks fetch failures that are not system exceptions.
                throw new DatabaseException(2002, "Error fetching restore set through service.");
            }

            return restoreSet;
        }
        #endregion

        #region RestoreQueue

        #region TriggerRestoreSet method

        /// <summary>
        /// Triggers the restore set now using the immediate restore set.
        /// </summary>
        /// <param name="restoreID">restoreId to be triggered.</param>
        /// <returns>Returns true on success.</returns>
        public bool TriggerRestoreSet(Int64 restoreID)
        {
            // Remains false unless the service reports success for the trigger request.
            bool success = false;
            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    success = service.TriggerRestoreSet(restoreID);
                }, DataService, 10);

            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 1453 marks non-system failures while queuing the restore.
                throw new DatabaseException(1453, "Error adding queue detail through service..");
            }
            return success;
        }
        #endregion
        #endregion


    }
}
