/*
 * Each call opens a new data-layer BackupSet in a using block and disposes it before returning, so
 * no data-layer object outlives one method or property read, and the only state this class keeps
 * is its disposal flag. Failures are logged first. Communication failures are then rethrown as
 * they are, and any other failure is replaced with a coded exception: BusinessException for the
 * description, status, import and export calls, and DatabaseException for save, delete, list, load
 * and trigger. Import and export never reach the data layer; they use WinUtility's
 * Read/Deserialize and Serialize/Write pairs on one entity type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Console.BAL
{
    /// <summary>
    /// Business-layer wrapper over backup sets. Import and export read and write a backup set file
    /// (.bkp, the set as XML) on this machine; everything else goes through the data layer.
    /// </summary>
    public class BackupSet : BALBase
    {
        /// <summary>
        /// This flag is separate from the private flag in BALBase; it guards only this override's
        /// own body.
        /// </summary>
        bool disposed = false;

        public BackupSet()
        {

        }

        /// <summary>
        /// Reached through BALBase.Dispose(). Nothing is freed here because every data-layer object
        /// is disposed inside the call that created it.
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

            // The base call runs on every Dispose, even a repeated one, so that BALBase sets its
            // own flag; the base class guards its own body.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Excluded from XML serialisation because every read opens a data-access object and
        /// queries the list again.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<SubjectFormat, string>> EmailSubjectType
        {
            get
            {
                // Returning from inside the using block still disposes the data-layer object, but
                // only after the list has been read from it.
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    return dalBackupSet.EmailSubjectType;
                }
            }
        }

        /// <summary>
        /// Same pattern as EmailSubjectType: a new query on every read, and skipped when the entity
        /// is serialised.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<FileExtension, string>> BackupExtensionType
        {
            get
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    return dalBackupSet.BackupExtensionType;
                }
            }
        }

        /// <summary>
        /// The file structures a destination can use, built afresh on every read; the text is the
        /// member name with spaces, e.g. "Date Wise File".
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<FileStructure, string>> ListBackupFileStructureType
        {
            get
            {
                List<KeyValuePair<FileStructure, string>> fileStructures = new List<KeyValuePair<FileStructure, string>>();
                // Enum.GetValues returns members ordered by their underlying values, so a member
                // added to FileStructure appears in this list with no change here.
                foreach (FileStructure fileStructure in Enum.GetValues(typeof(FileStructure)))
                {
                    // Every underscore becomes a space; a member name without underscores is shown
                    // as it is.
                    fileStructures.Add(new KeyValuePair<FileStructure, string>(fileStructure, fileStructure.ToString().Replace('_', ' ')));
                }
                return fileStructures;
            }
        }

        /// <summary>
        /// Asks the data layer whether a backup set already uses this description. Failures share
        /// code 550 and its message with adding a set.
        /// </summary>
        public bool IsDescriptionExist(string desc)
        {
            bool exists = false;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    exists = dalBackupSet.IsDescriptionExist(desc);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // After logging, the same exception object is rethrown, so the caller sees the
                // communication failure itself rather than a coded error.
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception reaches only the log; the caller gets code 550 with no
                // inner exception.
                throw new BusinessException(550, "Error adding backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(550, "Error adding backup set.");
            }

            return exists;
        }

        /// <summary>
        /// A free name for a copy of the set with this ID: its name with the lowest free " (n)".
        /// </summary>
        public string GetNewDescription(long id)
        {
            // The result is whatever the data layer returns for this id, because any failure
            // throws instead of returning this empty value.
            string desc = string.Empty;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    desc = dalBackupSet.GetNewDescription(id);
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
                throw new BusinessException(556, "Error while generating description.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(556, "Error while generating description.");
            }

            return desc;
        }

        /// <summary>
        /// Returns the identity the data layer reports for the saved set. Failures arrive as
        /// DatabaseException 550, not BusinessException, so a caller that catches only
        /// BusinessException will not handle them.
        /// </summary>
        public long Save(EBackupSet backupSet)
        {
            long identity = 0;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    identity = dalBackupSet.Save(backupSet);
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
        /// Sets the enabled flag of set id. Failures become BusinessException 551, the same code
        /// and text that RestoreSet.UpdateStatus uses.
        /// </summary>
        public void UpdateStatus(long id, bool enabled)
        {
            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    dalBackupSet.UpdateStatus(id, enabled);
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

        public bool Delete(long ID)
        {
            // False is returned only when the data layer reports false; any error throws
            // DatabaseException 554 instead.
            bool isDeleted = false;
            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    isDeleted = dalBackupSet.Delete(ID);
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
                throw new DatabaseException(554, "Error deleting backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(554, "Error deleting backup set.");
            }

            return isDeleted;
        }

        public List<EBackupSet> ListBackupSet()
        {
            // Only a value from the data layer is ever returned, since every failure throws before
            // this null could be returned.
            List<EBackupSet> backupSets = null;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    backupSets = dalBackupSet.ListBackupSet();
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
                throw new DatabaseException(552, "Error listing backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(552, "Error listing backup set.");
            }

            return backupSets;
        }

        public EBackupSet Load(long backupID)
        {
            // Whether an unknown backupID gives null is decided by the data layer; this method
            // only passes the result on.
            EBackupSet backupSet = null;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    backupSet = dalBackupSet.Load(backupID);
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
                throw new DatabaseException(553, "Error fetching backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(553, "Error fetching backup set.");
            }

            return backupSet;
        }

        /// <summary>
        /// Queues a run of the set now.
        /// </summary>
        public bool TriggerBackupSet(long backupID)
        {
            // The flag comes from the data layer. Failures carry queue-detail code 603 rather than
            // a backup set code.
            bool isTriggered = false;

            try
            {
                using (DAL.BackupSet dalBackupSet = new DAL.BackupSet())
                {
                    isTriggered = dalBackupSet.TriggerBackupSet(backupID);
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
        /// Reads a backup set file written by ExportBackupSet.
        /// </summary>
        public EBackupSet ImportBackupSet(string filePath)
        {
            EBackupSet backupSet = null;

            try
            {
                // Read returns the file's contents and Deserialize rebuilds the entity from them;
                // a null result counts as a failed import.
                backupSet = WinUtility.Deserialize<EBackupSet>(WinUtility.Read(filePath));
                // The BusinessException thrown here is caught by the handler below, logged, and
                // replaced with an equal new one, so every import failure reaches the caller as
                // code 557.
                if (backupSet == null)
                    throw new BusinessException(557, "Error importing backup set.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(557, "Error importing backup set.");
            }

            return backupSet;
        }

        /// <summary>
        /// Writes the set to a backup set file, replacing the file if it exists.
        /// </summary>
        public void ExportBackupSet(EBackupSet backupSet, string filePath)
        {
            try
            {
                // Serialize runs before Write is called, so if serialisation throws, the file is
                // never written and any existing file stays as it was.
                WinUtility.Write(filePath, WinUtility.Serialize<EBackupSet>(backupSet));
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Serialisation and write errors both end as code 558, and the original error
                // reaches only the log.
                throw new BusinessException(558, "Error exporting backup set.");
            }
        }
    }
}
