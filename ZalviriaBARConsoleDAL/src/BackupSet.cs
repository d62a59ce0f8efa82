/*
 * Gives the console a client-side front end for backup sets. Each public operation formats the
 * data service URL with the local machine name, makes one IDataServices call through
 * ServiceHelper, and copies the reply out of the lambda into a local that it returns. Failures are
 * logged and rethrown in three tiers: service faults become a CommunicationException carrying the
 * fault text, other SystemExceptions become a "service not running" CommunicationException, and
 * anything else becomes a DatabaseException with an operation-specific code. The two list
 * properties need no service and build fixed lookup lists for display. The only state is the
 * dispose flag, so operations can be called in any order.
 */
namespace Zalviria.BAR.Console.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Common.Services;
    using Zalviria.BAR.Console.Common.Caching;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Services;
    using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
    using ExceptionCode = Zalviria.Win.Core.Exceptions.ExceptionCode;

    /// <summary>
    /// Class for managing database backup set.
    /// </summary>
    public class BackupSet : DALBase, IDisposable
    {
        #region [ FIELDS ]

        /// <summary>
        /// Indicates whether resources are released.
        /// </summary>
        private bool disposed = false;

        #endregion

        #region [ CONSTRUCTOR ]

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupSet" /> class.
        /// </summary>
        public BackupSet()
        {
        }

        #endregion

        #region [ PROPERTIES ]

        /// <summary>
        /// Gets the email subject types.
        /// </summary>
        /// <value>The email subject types.</value>
        [XmlIgnore]
        public List<KeyValuePair<SubjectFormat, string>> EmailSubjectType
        {
            // Builds a fresh list on every read, so a caller may change the returned list without
            // affecting later reads. XmlIgnore keeps this computed value out of XML serialization.
            get { return this.ListEmailSubjectType(); }
        }

        /// <summary>
        /// Gets the non database extension file types.
        /// </summary>
        /// <value>The non database extension file types.</value>
        [XmlIgnore]
        public List<KeyValuePair<FileExtension, string>> BackupExtensionType
        {
            // Like EmailSubjectType, this builds a new four-entry list on every read and is left
            // out of XML serialization.
            get { return this.ListBackupExtensionType(); }
        }
        #endregion

        #region [ METHODS ]
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag lets the guarded block run only once, even if Dispose is called repeatedly.
            if (!this.disposed)
            {
                // No managed resources are held here yet; release any new managed fields inside
                // this block.
                if (disposing)
                {
                }

                this.disposed = true;
            }

            // This call sits outside the guard, so the DALBase cleanup is reached on every Dispose
            // call, repeats included.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines whether description is exist or not.
        /// </summary>
        /// <param name="desc">The description.</param>
        /// <returns><c>true</c> if exist, <c>false</c> otherwise.</returns>
        public bool IsDescriptionExist(string desc)
        {
            // Stays false unless the service lambda runs and assigns its answer.
            var isDescExists = false;
            try
            {
                // Any {0} placeholder in the cached URL template is replaced by this machine's
                // name. A malformed template throws FormatException, which is a SystemException
                // and so lands in the second catch as "service not running".
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The lambda writes into the captured local, which is how the reply leaves
                // ServiceHelper.Call. Any return value of Call itself is not used.
                ServiceHelper<IDataServices>.Call(service => isDescExists = service.IsBackupSetDescriptionExist(desc), url);
            }
            catch (FaultException ex)
            {
                // FaultException derives from SystemException through
                // System.ServiceModel.CommunicationException. It must therefore be caught first;
                // if the order were reversed, the compiler would reject this catch as unreachable.
                LogHelper.WriteLog(ex);
                // CommunicationException resolves through the file's alias to the
                // Zalviria.Win.Core type, not the System.ServiceModel one that the imported
                // namespace also offers. The fault's message is passed on unchanged.
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                // Reached for every other SystemException, such as TimeoutException,
                // EndpointNotFoundException, NullReferenceException or FormatException. All of
                // them are reported with the ServiceNotRunning code and the same fixed text.
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                // Only exceptions that do not derive from SystemException get here, for example
                // ApplicationException or types deriving directly from Exception.
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.GeneralSaveFailure, "Error adding backup set through service.");
            }

            // Returns true only when the service replied true.
            return isDescExists;
        }

        /// <summary>
        /// Gets the new description.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>New description.</returns>
        public string GetNewDescription(long id)
        {
            // Returned as an empty string if the lambda never assigns.
            var newDescription = string.Empty;
            try
            {
                // The URL is read from the cache on every call rather than kept in a field, so
                // each operation uses whatever template the cache holds at that moment.
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call(service => newDescription = service.GetNewBackupSetDescription(id), url);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.GeneralSaveFailure, "Error adding backup set through service.");
            }

            return newDescription;
        }

        /// <summary>
        /// Saves the specified backup set.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <returns>Application set ID.</returns>
        public long Save(EBackupSet backupSet)
        {
            // Returns 0 if the lambda does not assign; otherwise it returns the id that the
            // service reports for the saved set.
            long id = 0;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // The whole entity object is passed to the service call as one argument.
                ServiceHelper<IDataServices>.Call(service => id = service.SaveBackupSet(backupSet), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.GeneralSaveFailure, "Error adding backup set through service.");
            }
            return id;
        }

        /// <summary>
        /// Updates the state of the backup set.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void UpdateStatus(long id, bool enabled)
        {
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // Nothing is read back, so the only sign of success is that no exception is
                // thrown.
                ServiceHelper<IDataServices>.Call(service => service.UpdateBackupSetStatus(id, enabled), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Written fully qualified, although the file's alias already names this same
                // Win.Core enum.
                throw new DatabaseException((int)Zalviria.Win.Core.Exceptions.ExceptionCode.DatabaseUpdateFailure, "Error while updating status through service.");
            }
        }

        /// <summary>
        /// Deletes the specified backup set .
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns><c>true</c> if deleted, <c>false</c> otherwise.</returns>
        public bool Delete(long ID)
        {
            // Stays false unless the service's reply is assigned; a false reply is returned to the
            // caller, not thrown.
            bool delete = false;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call(service => delete = service.DeleteBackupSet(ID), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DatabaseDeleteFailure, "Error deleting backup set through service.");
            }

            return delete;
        }

        /// <summary>
        /// Lists the backup set.
        /// </summary>
        /// <returns>List of backup set.</returns>
        public List<EBackupSet> ListBackupSet()
        {
            List<EBackupSet> listBackupSets = null;
            try
            {
                // This empty list is returned only if the lambda never runs. Once the lambda runs,
                // whatever the service returns replaces it.
                listBackupSets = new List<EBackupSet>();
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call(service => listBackupSets = service.ListBackupSet(), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DatabaseListFailure, "Error listing backup set through service.");
            }

            return listBackupSets;
        }

        /// <summary>
        /// Loads the specified backup identifier.
        /// </summary>
        /// <param name="backupID">The backup identifier.</param>
        /// <returns>An EBackupSet instance.</returns>
        public EBackupSet Load(long backupID)
        {
            // Stays null unless the service's reply is assigned.
            EBackupSet backupSet = null;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataServices>.Call(service => backupSet = service.LoadBackupSet(backupID), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DatabaseFetchFailure, "Error fetching backup set through service.");
            }

            return backupSet;
        }

        /// <summary>
        /// Triggers the backup set.
        /// </summary>
        /// <param name="backupID">The backup identifier.</param>
        /// <returns>A bool value.</returns>
        public bool TriggerBackupSet(long backupID)
        {
            bool success = false;
            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // A false reply from the service is passed back as the return value; only failed
                // calls raise exceptions.
                ServiceHelper<IDataServices>.Call(service => success = service.TriggerBackupSet(backupID), url);
            }
            catch (FaultException fe)
            {
                LogHelper.WriteLog(fe);
                throw new CommunicationException(fe.Message);
            }
            catch (SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Fully qualified so that ExceptionCode comes from
                // Zalviria.BAR.Common.Enumerations. Without the qualifier, the file's alias would
                // resolve ExceptionCode to the Win.Core enum, which this code does not use here.
                throw new DatabaseException((int)Zalviria.BAR.Common.Enumerations.ExceptionCode.QueueDetailAdditionFailed, "Error adding queue detail through service..");
            }

            return success;
        }

        /// <summary>
        /// List email subject types.
        /// </summary>
        /// <returns>List of email subject types.</returns>
        private List<KeyValuePair<SubjectFormat, string>> ListEmailSubjectType()
        {
            // Holds five fixed pairs in this order. SubjectFormat.None is paired with an empty
            // string, giving a blank first choice.
            List<KeyValuePair<SubjectFormat, string>> subjectFormats = new List<KeyValuePair<SubjectFormat, string>>
            {
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.None, string.Empty),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.SetName, "Set Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.MachineName, "Machine Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.SetNameMachineName, "Set Name - Machine Name"),
                new KeyValuePair<SubjectFormat, string>(SubjectFormat.MachineNameSetName, "Machine Name - Set Name")
            };

            return subjectFormats;
        }

        /// <summary>
        /// Builds four entries in the order Bar, Zip, Rar, Gzip. A FileExtension member not listed
        /// here is never offered.
        /// </summary>
        private List<KeyValuePair<FileExtension, string>> ListBackupExtensionType()
        {
            // The display text is the enum member name, so FileExtension.Zip shows as "Zip".
            List<KeyValuePair<FileExtension, string>> listFileExtension = new List<KeyValuePair<FileExtension, string>>
            {
                new KeyValuePair<FileExtension, string>(FileExtension.Bar, FileExtension.Bar.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Zip, FileExtension.Zip.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Rar, FileExtension.Rar.ToString()),
                new KeyValuePair<FileExtension, string>(FileExtension.Gzip, FileExtension.Gzip.ToString())
            };
            return listFileExtension;
        }
        #endregion
    }
}
