/*
 * Each call opens a new data-layer RestoreSet in a using block, in the same shape as the business
 * BackupSet class. The email subject and extension lookups are read from the backup set data
 * layer, and the file structure list from the business BackupSet, so restore and backup sets offer
 * the same choices. Save checks LicenseManager's edition before any database call. Most methods
 * log a failure and then rethrow communication and licence errors as they are, or replace other
 * errors with a coded BusinessException or DatabaseException. Import and export use WinUtility
 * only and never reach the data layer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Enumerations;

namespace Zalviria.BAR.Console.BAL
{
    /// <summary>
    /// Business-layer wrapper over restore sets. Saving is refused under the Community edition.
    /// </summary>
    public class RestoreSet : BALBase
    {
        /// <summary>
        /// This flag is separate from BALBase's private flag; it guards only this override's body.
        /// </summary>
        bool disposed = false;

        public RestoreSet()
        {

        }

        /// <summary>
        /// Reached through BALBase.Dispose(). Nothing needs freeing because each data-layer object
        /// is disposed within its own call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // free managed resources
                }

                disposed = true;
            }

            // The base call always runs, so BALBase's own flag gets set even on a repeated
            // Dispose.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Excluded from XML serialisation because each read opens a data-access object and queries
        /// the list again.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<SubjectFormat, string>> EmailSubjectType
        {
            get
            {
                // The list is copied to a local so that the using block closes before the return;
                // the result is the same as returning from inside the block.
                List<KeyValuePair<SubjectFormat, string>> emailSubjectType = null;
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    emailSubjectType = dalBackupSet.EmailSubjectType;
                }
                return emailSubjectType;
            }
        }


        /// <summary>
        /// The lookup list is borrowed from the backup set data layer, so restore and backup sets
        /// share the same extension choices.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<FileExtension, string>> BackupExtensionType
        {
            get
            {
                // Null only until the data layer answers; a failure here throws, because this
                // getter has no handler.
                List<KeyValuePair<FileExtension, string>> backupExtensionType = null;
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    backupExtensionType = dalBackupSet.BackupExtensionType;
                }
                return backupExtensionType;
            }
        }

        /// <summary>
        /// The same file structure choices as backup sets.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<FileStructure, string>> ListBackupFileStructureType
        {
            get
            {
                // A business BackupSet is created only to reuse its getter. That getter builds a
                // new list, so disposing the wrapper afterwards leaves the returned list intact.
                using (BackupSet backupSet = new BackupSet())
                {
                    return backupSet.ListBackupFileStructureType;
                }
            }
        }

        /// <summary>
        /// Description uniqueness check; its failures share message 700 with adding a restore set.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            // Holds the data layer's answer about whether the description is already used by a
            // restore set.
            bool exists = false;

            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    exists = dalRestoreSet.IsDescriptionExist(desc);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // The same exception object is rethrown after logging, so the caller sees the
                // communication failure rather than code 700.
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(700, "Error adding restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(700, "Error adding restore set.");
            }

            return exists;
        }

        /// <summary>
        /// Unlike the other calls, communication failures are not caught separately here, so they
        /// are logged and rewrapped as 700.
        /// </summary>
        public string GetNewDescription(long id)
        {
            // The data layer's name for a copy of set id; any failure throws instead of returning
            // this empty value.
            string desc = string.Empty;

            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    desc = dalRestoreSet.GetNewDescription(id);
                }
            }
            catch (DatabaseException ex)
            {
                // Both handlers map to BusinessException 700, so a database error and a lost
                // connection look the same to the caller.
                LogHelper.WriteLog(ex);
                throw new BusinessException(700, "Error adding restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(700, "Error adding restore set.");
            }

            return desc;
        }

        /// <summary>
        /// The licence is checked first, so nothing reaches the database while running as the
        /// Community edition.
        /// </summary>
        public long Save(ERestoreSet restoreSet)
        {
            // Identity returned by the data layer for the saved set; it stays 0 only when no save
            // is reached before a throw, and a throw never returns.
            long identity = 0;

            try
            {
                // Checked on every save; any edition other than Community continues on to the data
                // layer.
                if (LicenseManager.Instance.Edition.Equals(Edition.Community))
                {
                    // This text becomes the exception message that the caller receives with code
                    // 110.
                    string message = "Zalviria BAR is not licensed.\r\n\r\nPlease activate the product before you start using it.";
                    // Thrown inside the try block, it is caught and logged by the licence handler
                    // below and rethrown unchanged as code 110.
                    throw new License.Exceptions.LicenseException(110, message);
                }

                // Reached only after the licence check has passed.
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    identity = dalRestoreSet.Save(restoreSet);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (License.Exceptions.LicenseException ex)
            {
                // Without this handler, the general handler below would turn the licence error
                // into DatabaseException 550 and its message would be lost.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // Code 550 and this text are the same as in BackupSet.Save, so callers cannot tell
                // from the code alone which kind of set failed.
                throw new DatabaseException(550, "Error adding backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(550, "Error adding backup set.");
            }

            return identity;
        }

        /// <summary>
        /// Sets the enabled flag of restore set id. Failures use status code 551, which is shared
        /// with BackupSet.UpdateStatus.
        /// </summary>
        public void UpdateStatus(long id, bool enabled)
        {
            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    dalRestoreSet.UpdateStatus(id, enabled);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error  updating status.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error  updating status.");
            }
            
        }

        /// <summary>
        /// The result comes from the data layer; false means no deletion was reported, and errors
        /// throw 703 instead.
        /// </summary>
        public bool Delete(long ID)
        {
            // False stays only if the data layer returns false; any error throws DatabaseException
            // 703.
            bool isDeleted = false;
            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    isDeleted = dalRestoreSet.Delete(ID);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(703, "Error deleting restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(703, "Error deleting restore set.");
            }

            return isDeleted;
        }

        public List<ERestoreSet> ListRestoreSet()
        {
            // Only a value from the data layer is returned; every failure throws DatabaseException
            // 701 instead.
            List<ERestoreSet> restoreSet = null;

            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    restoreSet = dalRestoreSet.ListRestoreSet();
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(701, "Error listing restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(701, "Error listing restore set.");
            }

            return restoreSet;
        }

        public ERestoreSet Load(long restoreID)
        {
            // Whether an unknown restoreID yields null is decided by the data layer; this method
            // only passes the result on.
            ERestoreSet restoreSet = null;

            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    restoreSet = dalRestoreSet.Load(restoreID);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(702, "Error fetching restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(702, "Error fetching restore set.");
            }

            return restoreSet;
        }

        /// <summary>
        /// Queues a run of the set now. Its failures use queue-detail code 603 rather than a
        /// restore set code.
        /// </summary>
        public bool TriggerRestoreSet(long restoreID)
        {
            // The flag comes from the data layer's trigger call; failures throw instead.
            bool isTriggered = false;

            try
            {
                using (DAL.RestoreSet dalRestoreSet = new DAL.RestoreSet())
                {
                    isTriggered = dalRestoreSet.TriggerRestoreSet(restoreID);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(603, "Error adding queue detail..");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(603, "Error adding queue detail..");
            }

            return isTriggered;
        }

        /// <summary>
        /// Reads a restore set file written by ExportRestoreSet.
        /// </summary>
        public ERestoreSet ImportRestoreSet(string filePath)
        {
            ERestoreSet restoreSet = null;

            try
            {
                // Read returns the file's contents and Deserialize rebuilds the ERestoreSet; a
                // null result counts as a failed import.
                restoreSet = WinUtility.Deserialize<ERestoreSet>(WinUtility.Read(filePath));
                // The BusinessException thrown here is caught by the handler below, logged, and
                // replaced with an equal new one, so every import failure reaches the caller as
                // code 705.
                if (restoreSet == null)
                    throw new BusinessException(705, "Error importing restore set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(705, "Error importing restore set.");
            }

            return restoreSet;
        }

        /// <summary>
        /// Writes the set to a restore set file, replacing the file if it exists.
        /// </summary>
        public void ExportRestoreSet(ERestoreSet restoreSet, string filePath)
        {
            try
            {
                // Serialize is evaluated before Write is called, so a serialisation error leaves
                // any existing file at filePath untouched.
                WinUtility.Write(filePath, WinUtility.Serialize<ERestoreSet>(restoreSet));
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Serialisation and write errors both become code 706; the original error reaches
                // only the log.
                throw new BusinessException(706, "Error exporting restore set.");
            }
        }
    }
}
