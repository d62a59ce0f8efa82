/*
 * Processes queued backup-set items from start to finish. SendBackupSetFromQueueProcess lists the
 * items and starts SendBackupSet for each on a thread-pool worker, and BackupCompleting receives
 * each worker's end. SendBackupSet loads the set by SetID and dispatches on SourceType. File and
 * folder sources are copied to a staging folder, archived and sent inside one destination-specific
 * method. SQL and Busy sources are archived first and then handed to the shared SQLBackupOn*
 * senders. Every step writes into the same queueDetail and backupFileInfo: queueDetail.Files gets
 * one entry per archive part with its temp path and error, queueDetail.Status gets the outcome,
 * and after any notice e-mail the item is copied to history and removed from the queue.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Common.CustomExceptions;
using Zalviria.BAR.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Enumerations;
using System.Threading;
using Zalviria.BAR.Cloud;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// Processes queued backup-set items. It builds archives by source type, sends them by
    /// destination type, removes old copies when AutoDelete is set, and moves each item to history.
    /// The class has no fields, so one instance can run SendBackupSet for several items at once.
    /// </summary>
    public class BackupSenderService : IDisposable
    {
        /// <summary>
        /// Holds no resources of its own; the BAL objects it uses are created per call.
        /// </summary>
        public void Dispose()
        {
        }

        #region Methods

        /// <summary>
        /// Asks the queue store whether the item was cancelled. Each destination method asks once:
        /// after compression, and before old copies are removed or anything reaches the
        /// destination. A cancellation that arrives after that check is not seen by this run.
        /// </summary>
        private bool IsBackupCancelled(EQueueDetail queueDetail)
        {
            bool result = false;
            // The BAL object lives only for this one question and is disposed as soon as the
            // answer is read. Each check from each worker therefore uses its own instance.
            using (QueueDetail queueDetailBAL = new QueueDetail())
            {
                result = queueDetailBAL.IsBackupCancelled(queueDetail);
            }
            // False means the store reported no cancellation at the moment of asking, and the
            // caller goes on to the destination step.
            return result;
        }

        /// <summary>
        /// Copies the finished item and one history row per queue file row into history, then
        /// deletes the queue row. Save runs first, so if it throws, the queue row remains and
        /// nothing is lost. queueDetail.Files and backupFileInfo must not be null.
        /// </summary>
        private void MoveBackupSetQueueToHistory(EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            EHistory history = null;
            // Both the History BAL and the entity are built on each call, so concurrent workers
            // each write their own record and share no state here.
            Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
            history = new EHistory();
            // The set's name, ID, source and destination come from the queue item as it stands,
            // not from a fresh read of the backup set. History therefore shows what was queued.
            history.SetName = queueDetail.SetName;
            history.SetID = queueDetail.SetID;
            // Status is whatever the backup method last wrote: Success, Failure or
            // SomeFilesCouldNotBeCopied. It is the value the item was loaded with when no method
            // set one, as with an unknown SourceType or an exception thrown before dispatch.
            history.Status = queueDetail.Status;
            history.SourceType = queueDetail.SourceType;
            history.SourceLocation = queueDetail.SourceLocation;
            history.DestinationType = queueDetail.DestinationType;
            history.DestinationLocation = queueDetail.DestinationLocation;
            // History is stamped with the moment of archiving, which comes after CompletedOn.
            history.Date = DateTime.Now;
            // Always recorded as a backup-set action. This is the same ActionType the AutoDelete
            // lookups in this class filter on, so these rows are what later runs of the set select
            // for removal.
            history.ActionType = (byte)ActionType.BackupSet;
            // The run-level message goes on the history row itself, for example 'BackupSet is
            // cancelled by user.' or the text of the exception that ended a copy. Per-part
            // messages go on the file rows built below.
            history.Error = backupFileInfo.Error;
            history.TriggerType = queueDetail.TriggerType;

            EHistoryFiles historyFiles;
            // One history file row per queue entry, in list order. A split archive of three parts
            // gives three rows, while a missing source or a failed archive gives a single row
            // carrying its error.
            foreach (EQueueDetailFiles queueDetailFiles in queueDetail.Files)
            {
                historyFiles = new EHistoryFiles();
                // BARFileName is filled once a part has been copied, uploaded or mailed, and also
                // when that attempt threw. For a missing source it is the empty string set when
                // the entry was made.
                historyFiles.BARFileName = queueDetailFiles.BARFileName;
                historyFiles.FileName = queueDetailFiles.FileName;
                // Copied as is. Every path in this class leaves Deleted false on queue entries.
                historyFiles.Deleted = queueDetailFiles.Deleted;
                historyFiles.Error = queueDetailFiles.Error;

                history.Files.Add(historyFiles);
            }
            // Save persists the history row together with its file rows and returns the new ID,
            // which is kept on the entity.
            history.ID = historyBAL.Save(history);

            // The queue BAL sits in a using block, so it is disposed even if DeleteQueue throws.
            // That exception is not caught in this method and travels up to SendBackupSet's
            // caller.
            using (Zalviria.BAR.Services.BAL.QueueDetail queueDetailBAL = new Zalviria.BAR.Services.BAL.QueueDetail())
            {
                // The queue row goes only after Save has returned an ID.
                queueDetailBAL.DeleteQueue(queueDetail.ID);
            }
        }

        #region ZIP Methods

        /// <summary>
        /// The catch here only logs. Status and backupFileInfo.Error are left as the destination
        /// method set them. An unmatched DestinationType returns false with Status unchanged.
        /// </summary>
        private bool FileBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Stays false when DestinationType matches none of the five cases below, because the
            // switch has no default branch.
            bool isBackup = false;

            try
            {
                // Local, Shared, FTP, Email and GoogleDrive each go to their own method. Each of
                // those methods builds queueDetail.Files afresh and sets Status before returning.
                switch (backupSet.Destination.DestinationType)
                {
                    case BackupDestination.Local:
                        isBackup = FileBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.Shared:
                        isBackup = FileBackupOnShared(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.FTP:
                        isBackup = FileBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.Email:
                        isBackup = FileBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                        break;

                    case BackupDestination.GoogleDrive:
                        isBackup = FileBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // For example, a null backupSet.Destination throws while the switch reads
                // DestinationType and lands here. No destination method then runs, and
                // queueDetail.Files keeps whatever list the item was loaded with.
                LogHelper.WriteLog(ex);
            }

            // True only when the chosen destination method reported success.
            return isBackup;
        }

        /// <summary>
        /// Copies the single source file into a fresh staging folder and makes one unsplit archive
        /// in the temp directory. Every part found for it is then copied to the destination folder.
        /// </summary>
        private bool FileBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Starts false. Only the final status block or a catch changes it, so a path that
            // throws early still returns false.
            bool isBackup = false;
            // success counts parts delivered to the destination, and failure counts entries or
            // parts that were not. These two counts alone decide Status at the end.
            int success = 0, failure = 0;
            // temponlyZipBarFile receives the archive path from AddToArchive. tempDestPath holds
            // the destination folder taken from the set.
            string temponlyZipBarFile = string.Empty, tempDestPath = string.Empty;
            try
            {
                // The folder searched below for the finished archive parts. A second
                // GetTempDirectory call further down gives the root under which the staging folder
                // is made.
                string tempDir = CommonBAL.GetTempDirectory();

                // Replaces any earlier file list. History later records exactly the entries built
                // in this method.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                // The destination folder is used as stored on the set. Parts land directly in it
                // under their temp file names.
                tempDestPath = backupSet.Destination.DestinationPath;
                // The destination is created before the source is checked, so it exists even when
                // the source file is missing.
                if (!Directory.Exists(tempDestPath)) //if directory not exist
                {
                    // CreateDirectory also creates any missing parent folders, so a nested
                    // destination such as D:\Backups\Payroll is ready on first use.
                    Directory.CreateDirectory(tempDestPath);
                }

                string path = string.Empty;
                string tempDestZipBarFile = string.Empty;
                // Root for the staging folder. It is replaced below by a timestamped subfolder
                // before anything is copied into it.
                string zipTempDir = CommonBAL.GetTempDirectory();

                path = Path.GetFullPath(backupSet.Source.SourcePath);

                // A missing source becomes a single failed entry with an empty archive path. No
                // staging folder or archive is made.
                if (!File.Exists(backupSet.Source.SourcePath)) //if file not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    // Only the file name appears in the message. Example: a source of
                    // C:\Data\a.txt gives File "a.txt" not found.
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // With success still zero, this one failure makes the end result Failure and
                    // false. The send loop is never reached on this branch.
                    failure++;
                }
                else
                {
                    // Holds AddToArchive's result, which decides which kind of entry is built
                    // next.
                    bool IsZip = false;
                    // The millisecond timestamp keeps the staging folders of successive runs of
                    // the same set apart. Example: a set "Payroll" gives "Payroll-" followed by
                    // the yyyy-MM-dd-HH-mm-ss-fff time.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        // Creates the staging folder. The copied source file is the only thing
                        // placed in it before archiving.
                        Directory.CreateDirectory(zipTempDir);
                    }
                    // File.Copy does not overwrite. A file of that name already in the staging
                    // folder throws, and the outer catch records Failure.
                    File.Copy(backupSet.Source.SourcePath, zipTempDir + @"\" + Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.TotalFiles = 1;
                    // The size is read from the source file. TotalFiles is always 1 on this path.
                    FileInfo fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    // The original file's length in bytes, reported as ActualDataSize alongside
                    // the CompressedDataSize worked out below.
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // false and 0 ask for one unsplit archive, whose name comes back in
                    // temponlyZipBarFile. On failure, the entry below takes its message from
                    // backupFileInfo.Error.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, false, 0, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every file in the temp directory whose name starts with the
                        // archive's base name, so all parts of a split archive are found. Example:
                        // base name "Payroll-x" matches "Payroll-x" followed by any suffix. This
                        // relies on AddToArchive writing into the directory that GetTempDirectory
                        // returns.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // The compressed size is the sum of all parts. Example: parts of 4 MB and
                        // 1 MB give 5 MB.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        // Each matching file becomes its own entry. queueDetail.Files therefore
                        // holds one entry per part found, and history later gets one file row per
                        // part.
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            // FileName is the source name and BARFilePath the temp archive.
                            // TempDestBarFiles holds one pair of source name and temp path.
                            // BARFileName is filled once the part has been sent.
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            // The full temp path of the part. The send loop copies from it and
                            // deletes it afterward, whatever the copy's outcome.
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            // An empty Error marks the entry as clean until the send step writes a
                            // result on it.
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        // Failed compression still yields one entry, carrying the archive name and
                        // the compression error but no temp path to send.
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        // Takes the name AddToArchive handed back even though no archive was made,
                        // so history can show which archive was attempted.
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        // Copies onto the entry the message AddToArchive left in
                        // backupFileInfo.Error.
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked after compression and before old copies are removed or the archive
                    // reaches the destination. On cancel, the temp archives are deleted and the
                    // run fails.
                    if (IsBackupCancelled(queueDetail))
                    {
                        // Every entry is marked and its temp archive removed, so a cancelled run
                        // leaves no parts in temp and nothing queued to send.
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;

                            varqueueDetailFiles.Error = "cancelled by user.";
                            // The path is removed through SharedNetworkHelper.DeleteFile and then
                            // through File.Delete. Every temp-archive cleanup in this class uses
                            // this same pair of calls.
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        // A cancelled run is recorded as Failure, since there is no separate
                        // cancelled status. The message set next tells the two apart in the notice
                        // and in history.
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        // Returns before the final status block, so the Failure set just above is
                        // the status that is kept.
                        return false;
                    }

                    // Old copies are removed only after the cancellation check and before the new
                    // archive is copied, so a cancelled run removes nothing.
                    if (backupSet.AutoDelete)
                    {
                        Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                        // Asks history for this set's earlier backup files, filtered by
                        // ActionType.BackupSet and the set's DeletionPeriod.
                        List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                        // Removes the listed files from the destination folder.
                        SharedNetworkHelper.ClearDirectory(tempDestPath, valueDeletedFiles);
                        // History is updated with the same list ClearDirectory was given, after
                        // that call returns. If ClearDirectory throws, the update is skipped and
                        // the outer catch ends the run as Failure.
                        historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                    }

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;

                        foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                        {
                            // An empty value marks an entry with no archive, such as one left by a
                            // failed compression. It skips the copy and adds one failure.
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // to the next pair. The finally blocks still run on the way
                                    // out.
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        queueDetailFiles.FileName = tempDestBarFile.Key;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Same no-overwrite rule as the staging copy: a name
                                            // clash at the destination ends the run through the
                                            // outer catch.
                                            File.Copy(varqueueDetailFiles.BARFilePath, tempDestPath + @"\" + Path.GetFileName(varqueueDetailFiles.BARFilePath));
                                            // Records the part's file name, which is also its name
                                            // at the destination.
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // One success per part copied.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed copy increments failure here and again in
                                            // the outer handler it is rethrown to, before the
                                            // method's catch turns the run into Failure.
                                            failure++;
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // The temp archive is deleted whether or not the copy
                                            // succeeded.
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The message goes into backupFileInfo.Error before the
                                    // rethrow, and the method's outer catch then sets the same
                                    // message again.
                                    backupFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = tempDestBarFile.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Runs after the inner finally. File.Exists stops it from
                                    // acting when that block has already removed the file.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                // Counts an entry with no temp path as one failure.
                                failure++;
                            }
                        }
                    }
                }

                // success is tested first and failure second. When neither count moved, the second
                // test decides and the run is Success.
                if (success == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }

                if (failure == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Every rethrown copy error ends here. Status becomes Failure, and the message
                // goes into backupFileInfo.Error for the notice and history.
                queueDetail.Status = (byte)BackupStatus.Failure;
                // Reached on every exception in this method. That includes the staging copy and
                // the size read, as well as a rethrown copy error.
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            // True only when the final status block reached Success.
            return isBackup;
        }

        /// <summary>
        /// Same as FileBackupOnLocal, but the destination is a share. The stored credentials are
        /// used for the login check and for removing old copies.
        /// </summary>
        private bool FileBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Same counters and result as the local file method. Only the final status rule
            // differs, with any failure meaning Failure.
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty, tempDestPath = string.Empty;
            try
            {
                string tempDir = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                // Server, user name and password are read once here. The same three values go to
                // the login check and to clearing old copies.
                string serverName = backupSet.Destination.SharedDriveServer;
                string userName = backupSet.Destination.SharedDriveUsername;
                string password = backupSet.Destination.SharedDrivePassword;
                // Unlike the local method, the destination folder is not created here. It is used
                // exactly as stored on the set.
                tempDestPath = backupSet.Destination.DestinationPath;
                string zipTempDir = CommonBAL.GetTempDirectory();

                // A missing source becomes one failed entry. Here its message is also copied to
                // backupFileInfo.Error for the notice.
                if (!File.Exists(backupSet.Source.SourcePath)) //if file not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // One failure and no success: the end result is Failure and false.
                    failure++;
                }
                else
                {
                    bool IsZip = false;
                    // The same timestamped staging folder as the local method, for example
                    // "Payroll-" followed by the yyyy-MM-dd-HH-mm-ss-fff time.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }
                    // File.Copy does not overwrite. A file of that name already in the staging
                    // folder throws, and the outer catch records Failure.
                    File.Copy(backupSet.Source.SourcePath, zipTempDir + @"\" + Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.TotalFiles = 1;
                    FileInfo fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    // ActualDataSize is the source file's length in bytes. TotalFiles is fixed at
                    // 1 because the source is a single file.
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;


                    // One unsplit archive, as for a local destination.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, false, 0, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every temp file whose name starts with the archive's base name,
                        // so all parts of the archive are found.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // The compressed size is the sum of every part found. Example: parts of 3
                        // MB and 2 MB give 5 MB.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Cancellation is checked before the login, so a cancelled run makes no
                    // network calls.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;

                            // Each entry is marked cancelled and its temp archive removed before
                            // Failure is recorded.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        // This message, rather than the per-entry text, is what the failure notice
                        // and the history row carry.
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // The login is checked after the cancellation check and before old copies are
                    // removed. A failed login therefore leaves the share untouched.
                    bool isUserLoggedOn = SharedNetworkHelper.IsUserLoggedOn(serverName, userName, password);

                    // Only a positive login check leads on to AutoDelete and the copy loop.
                    // Anything else goes to the branch that throws.
                    if (isUserLoggedOn)
                    {
                        if (backupSet.AutoDelete)
                        {
                            Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                            // Earlier files of this set, selected by ActionType.BackupSet and
                            // DeletionPeriod.
                            List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                            // Clears those files from the share with the same credentials used for
                            // the login check.
                            SharedNetworkHelper.ClearNetworkDirectory(tempDestPath, valueDeletedFiles, serverName, userName, password);
                            // History is updated for the same list once the share has been
                            // cleared.
                            historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                        }

                        foreach (EQueueDetailFiles details in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = details;

                            foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                            {
                                KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;

                                // An entry with no temp path adds one failure and is not copied.
                                if (!string.IsNullOrWhiteSpace(varTempDestBarFile.Value))
                                {
                                    try
                                    {
                                        // A part gone from temp adds a failure. continue moves on,
                                        // and the finally blocks still run.
                                        if (!File.Exists(varTempDestBarFile.Value))
                                        {
                                            queueDetailFiles.FileName = varTempDestBarFile.Key;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(varTempDestBarFile.Key));
                                            queueDetailFiles.Deleted = false;
                                            failure++;
                                            continue;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // File.Copy does not overwrite; a name clash on the
                                                // share ends the run through the outer catch.
                                                File.Copy(varqueueDetailFiles.BARFilePath, Path.Combine(tempDestPath, Path.GetFileName(varqueueDetailFiles.BARFilePath)));
                                                // The part's name as it now stands in the
                                                // destination folder on the share.
                                                queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                queueDetailFiles.Error = string.Empty;
                                                queueDetailFiles.Deleted = false;
                                                // One success per part copied to the share.
                                                success++;
                                            }
                                            catch (Exception ex)
                                            {
                                                // Counted here and again in the outer handler before
                                                // the rethrow ends the run.
                                                failure++;
                                                queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                queueDetailFiles.Error = ex.Message;
                                                queueDetailFiles.Deleted = false;
                                                LogHelper.WriteLog(ex);
                                                throw ex;
                                            }
                                            finally
                                            {
                                                SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                                File.Delete(varqueueDetailFiles.BARFilePath);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Puts the copy error into backupFileInfo.Error, so both
                                        // the notice and history carry it.
                                        backupFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = varTempDestBarFile.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Removes the temp path if the inner finally has not
                                        // already done so.
                                        if (File.Exists(varTempDestBarFile.Value))
                                        {
                                            SharedNetworkHelper.DeleteFile(varTempDestBarFile.Value);
                                            File.Delete(varTempDestBarFile.Value);
                                        }
                                    }
                                }
                                else
                                {
                                    // An entry with no temp path counts as one failure.
                                    failure++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the login fails, every entry gets the login error and its temp
                        // archive is deleted. The exception thrown next records Failure with that
                        // message.
                        foreach (EQueueDetailFiles details in queueDetail.Files)
                        {
                            // Every pair of every entry is marked with the login error, including
                            // pairs whose value is empty.
                            foreach (KeyValuePair<string, string> tempDestBarFile in details.TempDestBarFiles)
                            {
                                KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;

                                details.FileName = varTempDestBarFile.Key;
                                details.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername);
                                details.Deleted = false;
                                File.Delete(varTempDestBarFile.Value);
                                failure++;
                            }
                        }

                        // Sends control to the method's catch, which sets Failure and copies this
                        // message into backupFileInfo.Error.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername));
                    }
                }

                // Any single failure makes the whole run Failure. Shared file backups never report
                // partial success.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Every exception ends here with Failure. That includes the login exception thrown
                // above and any rethrown copy error.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Archives the single source file split into parts, then uploads each part to Google Drive
        /// with the set's GoogleDriveSecurityKey.
        /// </summary>
        private bool FileBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;
            try
            {
                // The folder where the archive parts are searched for after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                // Root for the timestamped staging folder built below.
                string zipTempDir = CommonBAL.GetTempDirectory();

                if (!File.Exists(backupSet.Source.SourcePath)) //if file not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // One failure and no success make the result Failure and false.
                    failure++;
                }
                else
                {
                    bool IsZip = false;
                    // A new staging folder for each run, named by the set name and the time to the
                    // millisecond.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }
                    // File.Copy does not overwrite. A name clash in staging throws into the outer
                    // catch.
                    File.Copy(backupSet.Source.SourcePath, zipTempDir + @"\" + Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.TotalFiles = 1;
                    FileInfo fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    // ActualDataSize is the source file's length in bytes.
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // Settings supply the split size here and are passed again to every upload.
                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Reads the stored application settings. GoogleFileSize comes from here, and
                    // the same object later goes to each upload.
                    ESettings settings = settingsBAL.Load();

                    // true asks for the archive to be split by the size given in the next
                    // argument.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // All parts share the archive's base name, so this prefix match collects
                        // every one of them.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // CompressedDataSize is the total of every part. Example: parts of 10, 10
                        // and 3 MB give 23 MB.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            // One entry per part, each carrying its temp path both in BARFilePath
                            // and as the value of its single pair.
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked before the Drive helper is created, so a cancelled run makes no
                    // Drive calls.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            // Marks each entry cancelled and removes its temp part before any
                            // Drive call is made.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // A single helper instance serves both the deletion of old Drive copies and
                    // every upload in this run.
                    GoogleHelper googleHelper = new GoogleHelper();
                    if (backupSet.AutoDelete)
                    {
                        Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                        // Earlier files of this set, selected by ActionType.BackupSet and
                        // DeletionPeriod.
                        List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                        // Old Drive copies selected from this set's history are removed before the
                        // new parts are uploaded.
                        googleHelper.Delete(backupSet.Destination.GoogleDriveSecurityKey, valueDeletedFiles);
                        // History is updated for the same list after the Drive deletion returns.
                        historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                    }

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        // Points the shared variable at the entry being sent, so the results
                        // written below land on that entry.
                        queueDetailFiles = varqueueDetailFiles;
                        foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                        {
                            // A part with no temp path adds a failure and is not uploaded.
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp counts as a failure, and continue
                                    // moves to the next pair.
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        queueDetailFiles.FileName = tempDestBarFile.Key;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // An exception from Upload is recorded and rethrown,
                                            // ending the run with Failure. The temp part is
                                            // deleted by the finally block.
                                            googleHelper.Upload(backupSet.Destination.GoogleDriveSecurityKey, varqueueDetailFiles.BARFilePath, settings);
                                            // Records the uploaded part's file name for history.
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Counted once per uploaded part.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Incremented here and again in the outer handler
                                            // before the run ends.
                                            failure++;
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The upload error becomes the run's message for the notice
                                    // and history.
                                    backupFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = tempDestBarFile.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // A second cleanup of the same temp path, skipped when the
                                    // file is already gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                failure++;
                            }
                        }
                    }
                }

                // Any single failure makes the whole run Failure.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }


            }
            catch (Exception ex)
            {
                // Any exception here ends the run as Failure with its message, whether it came
                // from staging, archiving, settings or an upload.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Archives the single source file split into parts, then uploads each part to the set's
        /// FTP folder once the connection test passes.
        /// </summary>
        private bool FileBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;
            try
            {
                // The folder searched for archive parts after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;


                string zipTempDir = CommonBAL.GetTempDirectory();

                if (!File.Exists(backupSet.Source.SourcePath)) //if file not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // One failure and no success make the result Failure.
                    failure++;
                }
                else
                {
                    bool IsZip = false;
                    // The same timestamped staging folder as the other file methods.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }
                    // A no-overwrite copy into staging. A name clash throws into the outer catch.
                    File.Copy(backupSet.Source.SourcePath, zipTempDir + @"\" + Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.TotalFiles = 1;
                    FileInfo fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Settings give FTPFileSize for the split, and the same object is passed again
                    // to every upload.
                    ESettings settings = settingsBAL.Load();

                    // Splits the archive by FTPFileSize, so a large source gives several parts,
                    // each uploaded separately.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.FTPFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Cancellation is checked before connecting, so a cancelled run makes no FTP
                    // calls.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            // Each entry is marked cancelled and its temp part removed before any
                            // FTP call.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    try
                    {
                        // Tests the server, credentials and folder together. Old copies are
                        // removed and parts sent only when this returns true.
                        bool isConnected = FTPHelper.TestFtpConnection(backupSet.Destination.FTPServer,
                                                                         backupSet.Destination.FTPUsername,
                                                                         backupSet.Destination.FTPPassword,
                                                                         backupSet.Destination.FTPFolder);

                        // When the test returns false, nothing is thrown and nothing inside runs.
                        // The finally below then marks the entries and makes failure nonzero.
                        if (isConnected)
                        {
                            if (backupSet.AutoDelete)
                            {
                                Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                                // Earlier files of this set, selected by ActionType.BackupSet and
                                // DeletionPeriod.
                                List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                                // Old copies selected from this set's history are removed from the
                                // FTP folder before the new parts go up.
                                FTPHelper.DeleteFTP(backupSet.Destination.FTPServer,
                                                    backupSet.Destination.FTPUsername,
                                                    backupSet.Destination.FTPPassword,
                                                    backupSet.Destination.FTPFolder, valueDeletedFiles);
                                // History is updated for the same list once the FTP deletion
                                // returns.
                                historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                            }

                            foreach (EQueueDetailFiles details in queueDetail.Files)
                            {
                                EQueueDetailFiles varqueueDetailFiles = details;
                                // Points the shared variable at the entry being sent, so results
                                // are written onto that entry.
                                queueDetailFiles = varqueueDetailFiles;
                                foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                                {
                                    // A part with no temp path adds a failure and is not uploaded.
                                    if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                                    {
                                        try
                                        {
                                            // A part missing from temp adds a failure, and
                                            // continue moves on to the next pair.
                                            if (!File.Exists(tempDestBarFile.Value))
                                            {
                                                queueDetailFiles.FileName = tempDestBarFile.Key;
                                                queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                                queueDetailFiles.Deleted = false;
                                                failure++;
                                                continue;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Each part is uploaded separately. An exception is
                                                    // recorded on the entry and rethrown.
                                                    isBackup = FTPHelper.Upload(backupSet.Destination.FTPServer,
                                                                            varqueueDetailFiles.BARFilePath,
                                                                            backupSet.Destination.FTPUsername,
                                                                            backupSet.Destination.FTPPassword,
                                                                            settings,
                                                                            backupSet.Destination.FTPFolder);
                                                    // The value Upload returned stays in isBackup only
                                                    // until the final status block overwrites it. A part
                                                    // counts as sent whenever Upload returns without
                                                    // throwing.
                                                    queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                    queueDetailFiles.Error = string.Empty;
                                                    queueDetailFiles.Deleted = false;
                                                    // One success per uploaded part.
                                                    success++;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Counted here and again in the outer handler before
                                                    // the rethrow.
                                                    failure++;
                                                    queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                    queueDetailFiles.Error = ex.Message;
                                                    queueDetailFiles.Deleted = false;
                                                    LogHelper.WriteLog(ex);
                                                    throw ex;
                                                }
                                                finally
                                                {
                                                    SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                                    File.Delete(varqueueDetailFiles.BARFilePath);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The upload error becomes the run's message before it
                                            // is rethrown.
                                            backupFileInfo.Error = ex.Message;
                                            queueDetailFiles.FileName = tempDestBarFile.Key;
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            failure++;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Second cleanup of the temp path, skipped when it is
                                            // already gone.
                                            if (File.Exists(tempDestBarFile.Value))
                                            {
                                                SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                                File.Delete(tempDestBarFile.Value);
                                            }
                                        }
                                    }
                                    else failure++;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The original exception is logged here before being replaced by the
                        // message thrown next.
                        LogHelper.WriteLog(ex);
                        // Any exception in this block, whether from the connection test, removing
                        // old copies or uploading, reaches the outer catch as this message. The
                        // original exception is only in the log.
                        throw new Exception(string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername));
                    }
                    finally
                    {
                        // Runs on every exit from the block above. With no part sent, whether
                        // because the test failed, an exception was thrown or no entry had a temp
                        // part, every pair gets the message and failure rises, so the result is
                        // Failure.
                        if (success == 0)
                        {
                            foreach (EQueueDetailFiles details in queueDetail.Files)
                            {
                                foreach (KeyValuePair<string, string> tempDestBarFile in details.TempDestBarFiles)
                                {
                                    details.FileName = tempDestBarFile.Key;
                                    details.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                                    details.Deleted = false;
                                    File.Delete(tempDestBarFile.Value);
                                    failure++;
                                }
                            }
                        }
                    }
                }

                // Any failure, including those added by the finally above, makes the run Failure.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }


            }
            catch (Exception ex)
            {
                // Reached by the replacement exception thrown above as well as by staging or
                // archiving errors. The message goes into backupFileInfo.Error.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Archives the single source file split into parts, then mails each part as its own
        /// message. No old copies are removed for e-mail.
        /// </summary>
        private bool FileBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;
            try
            {
                // The folder searched for archive parts.
                string tempDir = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;


                string zipTempDir = CommonBAL.GetTempDirectory();

                if (!File.Exists(backupSet.Source.SourcePath)) //if file not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // One failure and no success make the result Failure.
                    failure++;
                }
                else
                {
                    bool IsZip = false;
                    // The same timestamped staging folder as the other file methods.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }
                    // A no-overwrite copy into staging. A clash throws into the outer catch.
                    File.Copy(backupSet.Source.SourcePath, zipTempDir + @"\" + Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.TotalFiles = 1;
                    FileInfo fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Settings supply EmailFileSize for the split.
                    ESettings settings = settingsBAL.Load();

                    // Splits by EmailFileSize, so a message never carries more than one part of
                    // that size.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part sharing the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // CompressedDataSize is the total across all parts to be mailed.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked before the SMTP account is looked up, so a cancelled run sends
                    // nothing.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            // Each entry is marked cancelled and its temp part removed before any
                            // mail is sent.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // The SMTP BAL is built only once the run is known not to be cancelled.
                    Zalviria.BAR.Services.BAL.SmtpConfiguration smtpConfigurationBal = new SmtpConfiguration();
                    // The SMTP account is chosen by the set's EmailFrom address. The same account
                    // and recipient serve every part.
                    ESmtpConfiguration smtpConfiguration = smtpConfigurationBal.Get(backupSet.Destination.EmailFrom);

                    ENotification notify = new ENotification();
                    // Every part goes to the set's EmailID. Of notify's fields, only this
                    // recipient is set here.
                    notify.To = backupSet.Destination.EmailID;

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        // Points the shared variable at the entry being mailed, so the results
                        // below land on that entry.
                        queueDetailFiles = varqueueDetailFiles;
                        foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                        {
                            // A part with no temp path adds a failure and is not mailed.
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // on.
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        queueDetailFiles.FileName = tempDestBarFile.Key;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Each part goes out as a separate message. An
                                            // exception is recorded and rethrown, ending the run
                                            // with Failure.
                                            isBackup = EmailHelper.SendBackup(varqueueDetailFiles.BARFilePath, smtpConfiguration, notify);
                                            // Records the mailed part's name for history.
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // One success per message sent.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the run ends.
                                            failure++;
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The send error becomes the run's message for the notice and
                                    // history.
                                    backupFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = tempDestBarFile.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp part, skipped when it is already
                                    // gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                failure++;
                            }
                        }
                    }
                }

                // Any failure makes the run Failure. An e-mail run reports success only when every
                // part was sent.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Staging, archiving, SMTP lookup and send errors all end here as Failure with
                // their message.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// There is no try here; each folder method catches its own exceptions. An unmatched
        /// DestinationType returns false with Status unchanged.
        /// </summary>
        private bool FolderBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Stays false when DestinationType matches none of the cases below.
            bool isBackup = false;

            // The same five destinations as FileBackup. Each folder method sets Status itself.
            switch (backupSet.Destination.DestinationType)
            {
                case BackupDestination.Local:
                    isBackup = FolderBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.Shared:
                    isBackup = FolderBackupOnShared(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.FTP:
                    isBackup = FolderBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.Email:
                    isBackup = FolderBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.GoogleDrive:
                    isBackup = FolderBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                    break;
            }

            return isBackup;
        }

        /// <summary>
        /// Copies the source folder tree into a fresh staging folder and makes one unsplit archive
        /// of it in temp. Each part is then copied to the destination folder.
        /// </summary>
        private bool FolderBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // success counts parts delivered and failure counts entries or parts not delivered.
            // Their values decide Status at the end.
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;


            string tempDestPath = string.Empty;
            try
            {
                // The folder searched for archive parts after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();

                // Replaces any earlier list, so history records only the entries built here.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                // The destination folder as stored on the set.
                tempDestPath = backupSet.Destination.DestinationPath;
                // The destination is created before the source is checked, so it exists even when
                // the source folder is missing.
                if (!Directory.Exists(tempDestPath)) //if directory not exist
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(tempDestPath);
                }


                // Root for the timestamped staging folder built below.
                string zipTempDir = CommonBAL.GetTempDirectory();


                // A missing folder gives one failed entry with no TempDestBarFiles pair. The send
                // loop adds nothing for it; the single failure counted here is enough to make the
                // run Failure.
                if (!Directory.Exists(backupSet.Source.SourcePath)) //if folder not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.BARFileName = string.Empty;
                    // The message shows the full folder path. Example: a source of D:\Reports
                    // gives Folder "D:\Reports" not found.
                    queueDetailFiles.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    failure++;
                }
                else //if folder exist
                {
                    bool IsZip = false;

                    // A new staging folder per run, named by the set name and the time to the
                    // millisecond.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }

                    // The tree is copied into staging first, so the archive and the counts below
                    // describe the same set of files.
                    SharedNetworkHelper.CopyDirectory(backupSet.Source.SourcePath, zipTempDir);
                    // Counting the staging copy rather than the source means a file added to the
                    // source after the copy is left out of both the archive and the counts.
                    DirectoryInfo source = new DirectoryInfo(zipTempDir);
                    // Counts and sizes come from the staging copy, all subfolders included.
                    // Example: three files of 10, 20 and 30 bytes give TotalFiles 3 and
                    // ActualDataSize 60.
                    backupFileInfo.TotalFiles = source.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    backupFileInfo.ActualDataSize = source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    source = null;
                    // One unsplit archive of the whole staging tree.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, false, 0, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // The compressed size is the sum of the parts. Example: one part of 7 MB
                        // gives 7 MB.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        // One entry per part, with the folder's name as FileName and the part's
                        // temp path as the pair's value.
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        // A failed archive gives one entry with the attempted archive name and no
                        // temp path to send.
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked after compression and before old copies are removed or anything is
                    // copied out.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {

                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            // Each entry is marked cancelled and its temp part removed.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        // Returns before the final status block, so Failure is kept.
                        return false;
                    }

                    if (backupSet.AutoDelete)
                    {
                        Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                        // Earlier files of this set, selected by ActionType.BackupSet and
                        // DeletionPeriod.
                        List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                        // Old copies selected from this set's history are removed before the new
                        // archive is copied.
                        SharedNetworkHelper.ClearDirectory(backupSet.Destination.DestinationPath, valueDeletedFiles);
                        // History is updated for the same list once the folder has been cleared.
                        historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                    }

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                        {
                            // An entry with no temp path adds a failure and is skipped.
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // on. The finally blocks still run.
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        queueDetailFiles.FileName = tempDestBarFile.Key;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // File.Copy does not overwrite. A name clash at the
                                            // destination ends the run through the outer catch.
                                            File.Copy(varqueueDetailFiles.BARFilePath, Path.Combine(backupSet.Destination.DestinationPath, Path.GetFileName(varqueueDetailFiles.BARFilePath)));
                                            // Records the part's name as it now stands at the
                                            // destination.
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // One success per part copied.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the rethrow.
                                            failure++;
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The copy error becomes the run's message for the notice and
                                    // history.
                                    backupFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = tempDestBarFile.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp path, skipped when it is already
                                    // gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                // An entry with no temp path counts as one failure.
                                failure++;
                            }
                        }
                    }
                }

                // Any single failure makes the whole run Failure. Folder backups never report
                // partial success.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Staging, archiving, AutoDelete and copy errors all end here as Failure with
                // their message.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }

            return isBackup;
        }

        /// <summary>
        /// Same as FolderBackupOnLocal, but the destination is a share. The stored credentials are
        /// used for the login check and for removing old copies.
        /// </summary>
        private bool FolderBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;
            string tempDestPath = string.Empty;
            try
            {
                string tempDir = CommonBAL.GetTempDirectory();
                EQueueDetailFiles queueDetailFiles = null;
                queueDetail.Files = new List<EQueueDetailFiles>();


                // Server, user name and password are read once and reused for the login check and
                // for clearing old copies.
                string serverName = backupSet.Destination.SharedDriveServer;
                string userName = backupSet.Destination.SharedDriveUsername;
                string password = backupSet.Destination.SharedDrivePassword;
                // The destination folder is not created here. It is used as stored on the set.
                tempDestPath = backupSet.Destination.DestinationPath;
                string zipTempDir = CommonBAL.GetTempDirectory();

                if (!Directory.Exists(backupSet.Source.SourcePath)) //if folder not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    // The message shows the full folder path, as in the local folder method.
                    queueDetailFiles.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    // One failure and no success make the result Failure.
                    failure++;
                }
                else //if folder exist
                {
                    bool IsZip = false;

                    // The same timestamped staging folder as the local folder method.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }

                    // The staging copy is made before the share is contacted, so a failed login is
                    // found only after compression.
                    SharedNetworkHelper.CopyDirectory(backupSet.Source.SourcePath, zipTempDir);

                    // Counts and sizes come from the staging copy, all subfolders included.
                    DirectoryInfo source = new DirectoryInfo(zipTempDir);
                    backupFileInfo.TotalFiles = source.EnumerateFiles("*", SearchOption.AllDirectories).Count();

                    backupFileInfo.ActualDataSize = source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    source = null;
                    // One unsplit archive of the whole staging tree, as for a local destination.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, false, 0, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked after compression and before the login, so a cancelled run does not
                    // contact the share.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;

                            // Marks each entry cancelled and removes its temp part.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // The login is checked after the cancellation check and before old copies are
                    // removed. A failed login leaves the share untouched.
                    bool isUserLoggedOn = SharedNetworkHelper.IsUserLoggedOn(serverName, userName, password);

                    if (isUserLoggedOn)
                    {
                        if (backupSet.AutoDelete)
                        {
                            Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                            // Earlier files of this set, selected by ActionType.BackupSet and
                            // DeletionPeriod.
                            List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                            // Clears those files from the share with the same credentials as the
                            // login check.
                            SharedNetworkHelper.ClearNetworkDirectory(tempDestPath, valueDeletedFiles, serverName, userName, password);
                            // History is updated for the same list once the share has been
                            // cleared.
                            historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                        }

                        foreach (EQueueDetailFiles details in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = details;
                            foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                            {
                                KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;
                                // An entry with no temp path adds a failure and is not copied.
                                if (!string.IsNullOrWhiteSpace(varTempDestBarFile.Value))
                                {
                                    try
                                    {
                                        // A part missing from temp adds a failure, and continue
                                        // moves on.
                                        if (!File.Exists(varTempDestBarFile.Value))
                                        {
                                            queueDetailFiles.FileName = varTempDestBarFile.Key;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(varTempDestBarFile.Key));
                                            queueDetailFiles.Deleted = false;
                                            failure++;
                                            continue;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // File.Copy does not overwrite. An archive of the
                                                // same name already on the share throws, and the run
                                                // ends through the outer catch.
                                                File.Copy(varqueueDetailFiles.BARFilePath, Path.Combine(tempDestPath, Path.GetFileName(varqueueDetailFiles.BARFilePath)));
                                                // Records the part's name as it now stands on the
                                                // share.
                                                queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                queueDetailFiles.Error = string.Empty;
                                                queueDetailFiles.Deleted = false;
                                                // One success per part copied.
                                                success++;
                                            }
                                            catch (Exception ex)
                                            {
                                                // Counted here and again in the outer handler before
                                                // the rethrow.
                                                failure++;
                                                queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                queueDetailFiles.Error = ex.Message;
                                                queueDetailFiles.Deleted = false;
                                                LogHelper.WriteLog(ex);
                                                throw ex;
                                            }
                                            finally
                                            {
                                                SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                                File.Delete(varqueueDetailFiles.BARFilePath);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The copy error becomes the run's message for the notice
                                        // and history.
                                        backupFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = varTempDestBarFile.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Second cleanup of the temp path, skipped when it is
                                        // already gone.
                                        if (File.Exists(varTempDestBarFile.Value))
                                        {
                                            SharedNetworkHelper.DeleteFile(varTempDestBarFile.Value);
                                            File.Delete(varTempDestBarFile.Value);
                                        }
                                    }
                                }
                                else
                                {
                                    // An entry with no temp path counts as one failure.
                                    failure++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the login fails, every entry gets the login error and its temp
                        // archive is deleted. The exception thrown next records Failure with that
                        // message.
                        foreach (EQueueDetailFiles details in queueDetail.Files)
                        {
                            // Every pair of every entry is marked with the login error before the
                            // exception below is thrown.
                            foreach (KeyValuePair<string, string> tempDestBarFile in details.TempDestBarFiles)
                            {
                                KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;
                                details.FileName = varTempDestBarFile.Key;
                                details.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername);
                                details.Deleted = false;
                                File.Delete(varTempDestBarFile.Value);
                                failure++;
                            }
                        }

                        // Sends control to the method's catch, which records Failure with this
                        // message in backupFileInfo.Error.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername));
                    }
                }

                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Every exception ends here as Failure, including the login exception thrown
                // above.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Copies the source tree into staging, archives it split into parts, and uploads each part
        /// to Google Drive.
        /// </summary>
        private bool FolderBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;

            try
            {
                // The folder searched for archive parts after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();

                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                string zipTempDir = CommonBAL.GetTempDirectory();
                // A missing folder gives one failed entry with no pair, and the run ends as
                // Failure.
                if (!Directory.Exists(backupSet.Source.SourcePath)) //if folder not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    failure++;
                }
                else //if folder exist
                {
                    bool IsZip = false;

                    // A new staging folder per run, named by the set name and the time to the
                    // millisecond.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }

                    // Copies the whole source tree into staging. The archive is built from this
                    // copy.
                    SharedNetworkHelper.CopyDirectory(backupSet.Source.SourcePath, zipTempDir);

                    DirectoryInfo source = new DirectoryInfo(zipTempDir);
                    // The file count covers every subfolder of the staging copy.
                    backupFileInfo.TotalFiles = source.EnumerateFiles("*", SearchOption.AllDirectories).Count();

                    backupFileInfo.ActualDataSize = source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    source = null;
                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Loads the stored settings. GoogleFileSize sets the split size, and the same
                    // object is passed to each upload.
                    ESettings settings = settingsBAL.Load();
                    // Split by the Google Drive size limit from settings. The same settings object
                    // goes to every upload.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        // CompressedDataSize is the total across all parts.
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked before the Drive helper is created, so a cancelled run makes no
                    // Drive calls.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            // Marks each entry cancelled and removes its temp part.
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // One helper instance serves both the removal of old copies and every upload.
                    GoogleHelper googleHelper = new GoogleHelper();
                    if (backupSet.AutoDelete)
                    {
                        Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                        // Earlier files of this set, selected by ActionType.BackupSet and
                        // DeletionPeriod.
                        List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                        // Old Drive copies selected from this set's history are removed before the
                        // new parts are uploaded.
                        googleHelper.Delete(backupSet.Destination.GoogleDriveSecurityKey, valueDeletedFiles);
                        // History is updated for the same list after the Drive deletion returns.
                        historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                    }

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        // Walks each entry's own pairs and writes results onto that same entry.
                        foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // on.
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                        varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        varqueueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // An exception from Upload is recorded and rethrown,
                                            // ending the run with Failure. The temp part is
                                            // deleted by the finally block.
                                            googleHelper.Upload(backupSet.Destination.GoogleDriveSecurityKey, varqueueDetailFiles.BARFilePath, settings);
                                            // Records the uploaded part's name for history.
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = string.Empty;
                                            varqueueDetailFiles.Deleted = false;
                                            // One success per uploaded part.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the rethrow.
                                            failure++;
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = ex.Message;
                                            varqueueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The upload error becomes the run's message for the notice
                                    // and history.
                                    backupFileInfo.Error = ex.Message;
                                    varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                    varqueueDetailFiles.Error = ex.Message;
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp path, skipped when it is already
                                    // gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                // An entry with no temp path counts as one failure.
                                failure++;
                            }
                        }
                    }
                }

                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Staging, settings, archiving and upload errors all end here as Failure.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }

            return isBackup;
        }

        /// <summary>
        /// Copies the source tree into staging, archives it split into parts, and uploads each part
        /// to the set's FTP folder once the connection test passes.
        /// </summary>
        private bool FolderBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;

            try
            {
                // The folder searched for archive parts after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();

                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                string zipTempDir = CommonBAL.GetTempDirectory();
                // A missing folder gives one failed entry, and the run ends as Failure.
                if (!Directory.Exists(backupSet.Source.SourcePath)) //if folder not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    failure++;
                }
                else //if folder exist
                {
                    bool IsZip = false;

                    // A new staging folder per run, named by the set name and the time to the
                    // millisecond.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }

                    // Copies the whole source tree into staging before counting and archiving.
                    SharedNetworkHelper.CopyDirectory(backupSet.Source.SourcePath, zipTempDir);

                    DirectoryInfo source = new DirectoryInfo(zipTempDir);
                    // The file count covers every subfolder of the staging copy.
                    backupFileInfo.TotalFiles = source.EnumerateFiles("*", SearchOption.AllDirectories).Count();

                    backupFileInfo.ActualDataSize = source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    source = null;
                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Loads the stored settings for FTPFileSize and for the uploads.
                    ESettings settings = settingsBAL.Load();
                    // Split by the FTP size limit from settings.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.FTPFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);
                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked before connecting, so a cancelled run makes no FTP calls.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    try
                    {
                        // Tests the server, credentials and folder together. Old copies are
                        // removed and parts sent only when this returns true.
                        bool isConnected = FTPHelper.TestFtpConnection(backupSet.Destination.FTPServer,
                                                                       backupSet.Destination.FTPUsername,
                                                                       backupSet.Destination.FTPPassword,
                                                                       backupSet.Destination.FTPFolder);

                        // A false result skips AutoDelete and the uploads without throwing. The
                        // finally below then marks every entry.
                        if (isConnected)
                        {

                            if (backupSet.AutoDelete)
                            {
                                Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                                // Earlier files of this set, selected by ActionType.BackupSet and
                                // DeletionPeriod.
                                List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                                // Removes those files from the FTP folder before the new parts go
                                // up.
                                FTPHelper.DeleteFTP(backupSet.Destination.FTPServer,
                                                    backupSet.Destination.FTPUsername,
                                                    backupSet.Destination.FTPPassword,
                                                    backupSet.Destination.FTPFolder, valueDeletedFiles);
                                // History is updated for the same list once the FTP deletion
                                // returns.
                                historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                            }
                            foreach (EQueueDetailFiles details in queueDetail.Files)
                            {
                                EQueueDetailFiles varqueueDetailFiles = details;
                                // Points the shared variable at the entry being sent, so results
                                // land on that entry.
                                queueDetailFiles = varqueueDetailFiles;
                                foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                                {
                                    if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                                    {
                                        try
                                        {
                                            if (!File.Exists(tempDestBarFile.Value))
                                            {
                                                queueDetailFiles.FileName = tempDestBarFile.Key;
                                                queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                                queueDetailFiles.Deleted = false;
                                                failure++;
                                                continue;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Each part is uploaded separately. The returned
                                                    // value stays in isBackup only until the final
                                                    // status block overwrites it.
                                                    isBackup = FTPHelper.Upload(backupSet.Destination.FTPServer,
                                                                        varqueueDetailFiles.BARFilePath,
                                                                        backupSet.Destination.FTPUsername,
                                                                        backupSet.Destination.FTPPassword,
                                                                        settings,
                                                                        backupSet.Destination.FTPFolder);
                                                    queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                    queueDetailFiles.Error = string.Empty;
                                                    queueDetailFiles.Deleted = false;
                                                    // One success per uploaded part.
                                                    success++;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Counted here and again in the outer handler before
                                                    // the rethrow.
                                                    failure++;
                                                    queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                                    queueDetailFiles.Error = ex.Message;
                                                    queueDetailFiles.Deleted = false;
                                                    LogHelper.WriteLog(ex);
                                                    throw ex;
                                                }
                                                finally
                                                {
                                                    SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                                    File.Delete(varqueueDetailFiles.BARFilePath);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The upload error is recorded on the entry and the
                                            // run before the rethrow.
                                            backupFileInfo.Error = ex.Message;
                                            queueDetailFiles.FileName = tempDestBarFile.Key;
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            failure++;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Second cleanup of the temp path, skipped when it is
                                            // already gone.
                                            if (File.Exists(tempDestBarFile.Value))
                                            {
                                                SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                                File.Delete(tempDestBarFile.Value);
                                            }
                                        }
                                    }
                                    else failure++;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The original exception is logged here before being replaced by the
                        // message thrown next.
                        LogHelper.WriteLog(ex);
                        // Any exception in this block reaches the outer catch as this message. The
                        // original exception is only in the log.
                        throw new Exception(string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername));
                    }
                    finally
                    {
                        // With no part sent, because the test failed, something threw, or no entry
                        // had a temp part, every pair gets the message and failure rises, so the
                        // result is Failure.
                        if (success == 0)
                        {
                            foreach (EQueueDetailFiles details in queueDetail.Files)
                            {
                                foreach (KeyValuePair<string, string> tempDestBarFile in details.TempDestBarFiles)
                                {
                                    details.FileName = tempDestBarFile.Key;
                                    details.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                                    details.Deleted = false;
                                    File.Delete(tempDestBarFile.Value);
                                    failure++;
                                }
                            }
                        }
                    }
                }

                // Any failure, including those added by the finally above, makes the run Failure.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // The replacement exception thrown above ends here too, as Failure with its
                // message.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }

            return isBackup;
        }

        /// <summary>
        /// Copies the source tree into staging, archives it split into parts, and mails each part
        /// as its own message. No old copies are removed for e-mail.
        /// </summary>
        private bool FolderBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string temponlyZipBarFile = string.Empty;

            try
            {
                // The folder searched for archive parts after AddToArchive.
                string tempDir = CommonBAL.GetTempDirectory();

                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                string zipTempDir = CommonBAL.GetTempDirectory();
                // A missing folder gives one failed entry, and the run ends as Failure.
                if (!Directory.Exists(backupSet.Source.SourcePath)) //if folder not exist
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.BARFileName = string.Empty;
                    queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueDetailFiles.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                    failure++;
                }
                else //if folder exist
                {
                    bool IsZip = false;

                    // A new staging folder per run, named by the set name and the time to the
                    // millisecond.
                    zipTempDir = Path.Combine(zipTempDir, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(zipTempDir)) //if directory not exist
                    {
                        Directory.CreateDirectory(zipTempDir);
                    }

                    // Copies the whole source tree into staging before counting and archiving.
                    SharedNetworkHelper.CopyDirectory(backupSet.Source.SourcePath, zipTempDir);

                    DirectoryInfo source = new DirectoryInfo(zipTempDir);
                    // The file count covers every subfolder of the staging copy.
                    backupFileInfo.TotalFiles = source.EnumerateFiles("*", SearchOption.AllDirectories).Count();

                    backupFileInfo.ActualDataSize = source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    source = null;
                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Loads the stored settings. EmailFileSize sets the split size.
                    ESettings settings = settingsBAL.Load();
                    // Split by the e-mail size limit from settings, so each message carries one
                    // part.
                    IsZip = ZipHelper.AddToArchive(zipTempDir, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out temponlyZipBarFile, backupFileInfo);
                    if (IsZip)
                    {
                        // Collects every part whose name starts with the archive's base name.
                        string[] barTempOutputFiles = Directory.GetFiles(tempDir, Path.GetFileNameWithoutExtension(temponlyZipBarFile) + "*");
                        backupFileInfo.CompressedDataSize = barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                        foreach (string newZipFile in barTempOutputFiles)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.BARFilePath = newZipFile;
                            queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), newZipFile));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.BARFileName = Path.GetFileName(temponlyZipBarFile);
                        queueDetailFiles.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueDetailFiles.Error = backupFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // Checked before the SMTP account is looked up, so a cancelled run sends
                    // nothing.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles deleteTempFile in queueDetail.Files)
                        {
                            EQueueDetailFiles varqueueDetailFiles = deleteTempFile;
                            varqueueDetailFiles.Error = "cancelled by user.";
                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                            File.Delete(varqueueDetailFiles.BARFilePath);
                        }
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // The SMTP BAL is built only once the run is known not to be cancelled.
                    Zalviria.BAR.Services.BAL.SmtpConfiguration smtpConfigurationBal = new SmtpConfiguration();
                    // The SMTP account is chosen by the set's EmailFrom address and serves every
                    // part.
                    ESmtpConfiguration smtpConfiguration = smtpConfigurationBal.Get(backupSet.Destination.EmailFrom);

                    ENotification notify = new ENotification();
                    // Every part goes to the set's EmailID.
                    notify.To = backupSet.Destination.EmailID;

                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        // Points the shared variable at the entry being mailed, so results land on
                        // that entry.
                        queueDetailFiles = varqueueDetailFiles;
                        foreach (KeyValuePair<string, string> tempDestBarFile in queueDetailFiles.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                            {
                                try
                                {
                                    if (!File.Exists(tempDestBarFile.Value))
                                    {
                                        queueDetailFiles.FileName = tempDestBarFile.Key;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                        queueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Each part goes out as a separate message. An
                                            // exception is recorded and rethrown, ending the run
                                            // with Failure.
                                            isBackup = EmailHelper.SendBackup(varqueueDetailFiles.BARFilePath, smtpConfiguration, notify);
                                            // Records the mailed part's name for history.
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // One success per message sent.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the rethrow.
                                            failure++;
                                            queueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The send error becomes the run's message for the notice and
                                    // history.
                                    backupFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = tempDestBarFile.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp part, skipped when it is already
                                    // gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                failure++;
                            }
                        }
                    }
                }

                // Any failure makes the run Failure. Success requires every part to be mailed.
                if (failure > 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Staging, archiving, SMTP lookup and send errors all end here as Failure.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // On every exit, including the cancellation return, this removes the file named by
                // AddToArchive if it still exists.
                if (File.Exists(temponlyZipBarFile))
                {
                    File.Delete(temponlyZipBarFile);
                }
            }

            return isBackup;
        }

        #endregion

        #region SQL Methods
        /// <summary>
        /// Backs up the database first, then sends the resulting archives by destination type.
        /// Unlike the file and folder paths, compression happens before dispatch, so every send
        /// method below starts from ready temp files.
        /// </summary>
        private bool SqlBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Stays false when nothing was backed up or the destination type is unmatched.
            bool isBackup = false;
            try
            {
                // The send methods that follow read queueDetail.Files, so they depend on what this
                // call leaves there.
                int tempFilesCount = SqlBackupAndRestore.SQLDataBaseBackup(backupSet, queueDetail, backupFileInfo);
                // Zero temp files means nothing is sent and false is returned. Status stays as the
                // backup call left it.
                if (tempFilesCount > 0)
                {
                    // The same five send methods also serve both Busy paths. Each sets Status
                    // itself.
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            isBackup = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Shared:
                            isBackup = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.GoogleDrive:
                            isBackup = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.FTP:
                            isBackup = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Email:
                            isBackup = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is recorded here. Status is left as set by the step that threw.
                backupFileInfo.Error = ex.Message;
                // Status is not touched here. It is left as whatever step ran last set it, if any.
                isBackup = false;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Sends archives that already exist in temp; this method does no compression. It works
        /// from queueDetail.Files as left by the backup step. Also used for Access company backups.
        /// </summary>
        private bool SQLBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // success counts archives copied and failure counts archives or entries not copied.
            // Together they choose between Failure, SomeFilesCouldNotBeCopied and Success.
            bool isBackup = false;
            int success = 0, failure = 0;
            string tempDestPath = string.Empty;
            try
            {
                // Checked before the destination is touched. On cancel, every temp archive is
                // deleted, Status becomes Failure, and old copies at the destination are kept.
                if (IsBackupCancelled(queueDetail))
                {
                    // Every entry is marked cancelled and its temp archive removed before Failure
                    // is recorded.
                    foreach (EQueueDetailFiles deleteTempFiles in queueDetail.Files)
                    {

                        EQueueDetailFiles varqueueDetailFiles = deleteTempFiles;
                        varqueueDetailFiles.Error = "cancelled by user.";
                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                        File.Delete(varqueueDetailFiles.BARFilePath);
                    }
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }
                // The destination folder as stored on the set. It is also the folder
                // ClearDirectory works in.
                tempDestPath = backupSet.Destination.DestinationPath;
                // The destination folder is created on demand, before old copies are removed.
                if (!Directory.Exists(tempDestPath)) //if directory not exist
                {
                    Directory.CreateDirectory(tempDestPath);
                }

                // Old copies are removed after the cancellation check and before the new archives
                // are copied. A cancelled run never removes anything, and the new archives, not
                // yet in history, are never selected.
                if (backupSet.AutoDelete)
                {
                    Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                    // Earlier files of this set, selected by ActionType.BackupSet and
                    // DeletionPeriod.
                    List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                    // Removes those files from the destination folder.
                    SharedNetworkHelper.ClearDirectory(backupSet.Destination.DestinationPath, valueDeletedFiles);
                    // History is updated for the same list once the folder has been cleared.
                    historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                }
                // Each entry left by the backup step is sent in list order. An exception on one
                // entry stops the loop, and later entries are not sent.
                foreach (EQueueDetailFiles details in queueDetail.Files)
                {
                    EQueueDetailFiles varqueueDetailFiles = details;
                    // In entries built by BusyAccessDataBackup, the pair's value and BARFilePath
                    // hold the same temp path. The copy reads BARFilePath.
                    foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                    {
                        if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                        {
                            try
                            {
                                // A listed archive that has disappeared from temp counts as one
                                // failure. The loop moves on; this does not end the run.
                                if (!File.Exists(tempDestBarFile.Value))
                                {
                                    varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                    varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    continue;
                                }
                                else
                                {
                                    try
                                    {
                                        // File.Copy does not overwrite. An archive of the same
                                        // name already at the destination throws, and the
                                        // exception is rethrown out to the outer catch, ending the
                                        // run with Failure.
                                        File.Copy(varqueueDetailFiles.BARFilePath, Path.Combine(tempDestPath, Path.GetFileName(varqueueDetailFiles.BARFilePath)));
                                        // Records the archive's name, which is also its name at
                                        // the destination.
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = string.Empty;
                                        varqueueDetailFiles.Deleted = false;
                                        // One success per archive copied.
                                        success++;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Counted here and again in the outer handler before the
                                        // run ends.
                                        failure++;
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = ex.Message;
                                        varqueueDetailFiles.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The temp archive is deleted whether or not the copy
                                        // succeeded, so a failed copy does not leave it in temp.
                                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                        File.Delete(varqueueDetailFiles.BARFilePath);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The copy error becomes the run's message before the rethrow.
                                backupFileInfo.Error = ex.Message;
                                varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                varqueueDetailFiles.Error = ex.Message;
                                varqueueDetailFiles.Deleted = false;
                                failure++;
                                LogHelper.WriteLog(ex);
                                throw ex;
                            }
                            finally
                            {
                                // A second cleanup of the same temp path. File.Exists keeps it
                                // from acting when the inner finally has already removed the file.
                                if (File.Exists(tempDestBarFile.Value))
                                {
                                    SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                    File.Delete(tempDestBarFile.Value);
                                }
                            }
                        }
                        else
                        {
                            // An entry with no temp path, such as a company or database that was
                            // not found, counts as one failure here.
                            failure++;
                        }
                    }
                }

                // Example: 3 copied and 0 failed give Success and true. 1 copied and 2 failed give
                // SomeFilesCouldNotBeCopied, yet still return true, so the success notice is sent.
                // 0 copied gives Failure.
                if (success == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else if (failure != 0)
                {
                    queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                    isBackup = true;
                }
                else if (success > failure && failure == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Every rethrown copy error ends here. The message goes into backupFileInfo.Error,
                // which feeds both the notice and the history row.
                queueDetail.Status = (byte)BackupStatus.Failure;
                // Any exception, including one from AutoDelete or creating the folder, ends the
                // run as Failure and returns false.
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Same as SQLBackupOnLocal, but the destination is a share reached with the set's stored
        /// server, user name and password.
        /// </summary>
        private bool SQLBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            string tempDestPath = string.Empty;
            try
            {
                // Checked before the destination is touched. On cancel, every temp archive is
                // deleted and Failure is recorded.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles deleteTempFiles in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = deleteTempFiles;
                        varqueueDetailFiles.Error = "cancelled by user.";
                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                        File.Delete(varqueueDetailFiles.BARFilePath);
                    }
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }
                // The destination path as stored on the set, used for both clearing and copying.
                tempDestPath = backupSet.Destination.DestinationPath;
                // The destination folder is created before the login is checked.
                if (!Directory.Exists(tempDestPath)) //if directory not exist
                {
                    Directory.CreateDirectory(tempDestPath);
                }
                // Here old copies are removed before the login check. The file and folder shared
                // methods check the login first.
                if (backupSet.AutoDelete)
                {
                    Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                    // Earlier files of this set, selected by ActionType.BackupSet and
                    // DeletionPeriod.
                    List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                    // Clears those files from the share with the set's server, user name and
                    // password.
                    SharedNetworkHelper.ClearNetworkDirectory(backupSet.Destination.DestinationPath, valueDeletedFiles, backupSet.Destination.SharedDriveServer, backupSet.Destination.SharedDriveUsername, backupSet.Destination.SharedDrivePassword);
                    // History is updated for the same list once the share has been cleared.
                    historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                }

                // Copies below go ahead only when this reports the user as logged on.
                bool isUserLoggedOn = SharedNetworkHelper.IsUserLoggedOn(backupSet.Destination.SharedDriveServer, backupSet.Destination.SharedDriveUsername, backupSet.Destination.SharedDrivePassword);

                // Only a positive login check leads to the copy loop. Otherwise every entry is
                // marked and the run throws.
                if (isUserLoggedOn)
                {
                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                        {
                            // A local copy of the pair. Its value is the temp archive path, or
                            // empty for an entry with nothing to send.
                            KeyValuePair<string, string> newTempDestBarFile = tempDestBarFile;
                            if (!string.IsNullOrWhiteSpace(newTempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // on.
                                    if (!File.Exists(newTempDestBarFile.Value))
                                    {
                                        varqueueDetailFiles.FileName = newTempDestBarFile.Key;
                                        varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(newTempDestBarFile.Key));
                                        varqueueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Same no-overwrite rule as the local copy: a name
                                            // clash at the destination ends the run through the
                                            // outer catch.
                                            File.Copy(varqueueDetailFiles.BARFilePath, Path.Combine(backupSet.Destination.DestinationPath, Path.GetFileName(varqueueDetailFiles.BARFilePath)));
                                            // Records the archive's name as it now stands on the
                                            // share.
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = string.Empty;
                                            varqueueDetailFiles.Deleted = false;
                                            // One success per archive copied.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the run ends.
                                            failure++;
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = ex.Message;
                                            varqueueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The copy error becomes the run's message before the rethrow.
                                    backupFileInfo.Error = ex.Message;
                                    varqueueDetailFiles.FileName = newTempDestBarFile.Key;
                                    varqueueDetailFiles.Error = ex.Message;
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp path, skipped when it is already
                                    // gone.
                                    if (File.Exists(newTempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(newTempDestBarFile.Value);
                                        File.Delete(newTempDestBarFile.Value);
                                    }
                                }
                            }
                            else
                            {
                                // An entry with no temp path counts as one failure.
                                failure++;
                            }
                        }
                    }
                }
                else
                {
                    // When the login check fails, every entry gets the login error and its temp
                    // archive is deleted. The exception thrown next sends the run to Failure with
                    // that message in backupFileInfo.Error.
                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        // Every pair of every entry gets the login error before the exception
                        // below is thrown.
                        EQueueDetailFiles varqueueDetailFiles = details;
                        foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                        {
                            KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;
                            varqueueDetailFiles.FileName = varTempDestBarFile.Key;
                            varqueueDetailFiles.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername);
                            varqueueDetailFiles.Deleted = false;
                            File.Delete(varTempDestBarFile.Value);
                            failure++;
                        }
                    }

                    // Sends control to the method's catch, which records Failure with this message
                    // in backupFileInfo.Error.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", backupSet.Destination.SharedDriveUsername));
                }

                // Example: 0 copied gives Failure and false. 1 copied and 1 failed gives
                // SomeFilesCouldNotBeCopied and true. 2 copied and 0 failed gives Success and
                // true.
                if (success == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else if (success <= failure && success != 0)
                {
                    queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                    isBackup = true;
                }
                else if (success > failure && failure == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // The login exception and every rethrown copy error end here as Failure.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Uploads temp archives from the backup step to Google Drive, authenticated with the set's
        /// GoogleDriveSecurityKey.
        /// </summary>
        private bool SQLBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // success counts uploaded archives and failure counts archives or entries not
            // uploaded.
            bool isBackup = false;
            int success = 0, failure = 0;
            try
            {
                // The cancellation check comes first, so a cancelled run neither removes old Drive
                // copies nor uploads.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles deleteTempFiles in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = deleteTempFiles;
                        varqueueDetailFiles.Error = "cancelled by user.";
                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                        File.Delete(varqueueDetailFiles.BARFilePath);
                    }
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }
                // One helper serves both the removal of old copies and the uploads.
                GoogleHelper googleHelper = new GoogleHelper();
                if (backupSet.AutoDelete)
                {
                    Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                    // Earlier files of this set, selected by ActionType.BackupSet and
                    // DeletionPeriod.
                    List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                    // Old Drive copies selected from this set's history are removed before
                    // uploading. History is then updated for the same list.
                    googleHelper.Delete(backupSet.Destination.GoogleDriveSecurityKey, valueDeletedFiles);
                    historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                }

                // Settings are loaded once and passed to every upload.
                Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                ESettings settings = settingsBAL.Load();

                // Each entry from the backup step is uploaded in list order. An exception stops
                // the loop.
                foreach (EQueueDetailFiles details in queueDetail.Files)
                {
                    EQueueDetailFiles varqueueDetailFiles = details;
                    // Walks each entry's own pairs and writes results onto that entry.
                    foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                    {
                        // An entry with no temp path adds one failure and is not uploaded.
                        if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                        {
                            try
                            {
                                // A part missing from temp adds a failure, and continue moves on.
                                if (!File.Exists(tempDestBarFile.Value))
                                {
                                    varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                    varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    continue;
                                }
                                else
                                {
                                    try
                                    {
                                        // An exception from Upload is recorded on the entry and
                                        // rethrown, ending the run with Failure. The temp archive
                                        // is still deleted by the finally blocks.
                                        googleHelper.Upload(backupSet.Destination.GoogleDriveSecurityKey, varqueueDetailFiles.BARFilePath, settings);
                                        // Records the uploaded archive's name for history.
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = string.Empty;
                                        varqueueDetailFiles.Deleted = false;
                                        // One success per archive uploaded.
                                        success++;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Counted here and again in the outer handler before the
                                        // run ends.
                                        failure++;
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = ex.Message;
                                        varqueueDetailFiles.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                        File.Delete(varqueueDetailFiles.BARFilePath);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The upload error becomes the run's message before the rethrow.
                                backupFileInfo.Error = ex.Message;
                                varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                varqueueDetailFiles.Error = ex.Message;
                                varqueueDetailFiles.Deleted = false;
                                failure++;
                                LogHelper.WriteLog(ex);
                                throw ex;
                            }
                            finally
                            {
                                // Second cleanup of the temp path, skipped when it is already
                                // gone.
                                if (File.Exists(tempDestBarFile.Value))
                                {
                                    SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                    File.Delete(tempDestBarFile.Value);
                                }
                            }
                        }
                        else
                        {

                            // An entry with no temp path, such as a missing company, counts as one
                            // failure.
                            failure++;

                        }
                    }
                }

                // Same three-way outcome as SQLBackupOnLocal. One uploaded and one failed still
                // returns true with SomeFilesCouldNotBeCopied.
                if (success == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else if (success <= failure && success != 0)
                {
                    queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                    isBackup = true;
                }
                else if (success > failure && failure == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Success; isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, from AutoDelete, settings or an upload, ends the run as Failure.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }

        /// <summary>
        /// Uploads temp archives from the backup step to the set's FTP folder. Both uploading and
        /// the removal of old copies happen only when TestFtpConnection reports success.
        /// </summary>
        private bool SQLBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            bool isConnected = false;
            int success = 0, failure = 0;
            try
            {
                // Checked before connecting, so a cancelled run makes no FTP calls.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles deleteTempFiles in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = deleteTempFiles;
                        varqueueDetailFiles.Error = "cancelled by user.";
                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                        File.Delete(varqueueDetailFiles.BARFilePath);
                    }
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }

                // Tests the server, credentials and folder together before anything is removed or
                // sent.
                isConnected = FTPHelper.TestFtpConnection(backupSet.Destination.FTPServer,
                                                               backupSet.Destination.FTPUsername,
                                                               backupSet.Destination.FTPPassword,
                                                               backupSet.Destination.FTPFolder);

                // Only a passing test leads to AutoDelete, settings and uploads. Otherwise the
                // else branch records Failure.
                if (isConnected)
                {
                    if (backupSet.AutoDelete)
                    {
                        Zalviria.BAR.Services.BAL.History historyBAL = new Zalviria.BAR.Services.BAL.History();
                        // Earlier files of this set, selected by ActionType.BackupSet and
                        // DeletionPeriod.
                        List<EHistoryFiles> valueDeletedFiles = historyBAL.ListHistoryFiles(backupSet.ID, ActionType.BackupSet, backupSet.DeletionPeriod);
                        // Old copies selected from this set's history are removed from the FTP
                        // folder before the new parts go up.
                        FTPHelper.DeleteFTP(backupSet.Destination.FTPServer,
                                            backupSet.Destination.FTPUsername,
                                            backupSet.Destination.FTPPassword,
                                            backupSet.Destination.FTPFolder, valueDeletedFiles);
                        historyBAL.UpdatehistoryFileStatus(valueDeletedFiles);
                    }

                    // Settings are loaded once and passed to every upload.
                    Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                    // Settings are read only after the connection test has passed.
                    ESettings settings = settingsBAL.Load();


                    // Each entry from the backup step is uploaded in list order. An exception
                    // stops the loop.
                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = details;
                        foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                        {
                            KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;
                            // An entry with no temp path adds a failure and is not uploaded.
                            if (!string.IsNullOrWhiteSpace(varTempDestBarFile.Value))
                            {
                                try
                                {
                                    // A part missing from temp adds a failure, and continue moves
                                    // on.
                                    if (!File.Exists(varTempDestBarFile.Value))
                                    {
                                        varqueueDetailFiles.FileName = varTempDestBarFile.Key;
                                        varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(varTempDestBarFile.Key));
                                        varqueueDetailFiles.Deleted = false;
                                        failure++;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Each part is uploaded separately. An exception is
                                            // recorded on the entry, rethrown to the outer catch,
                                            // and ends the run with Failure.
                                            isBackup = FTPHelper.Upload(backupSet.Destination.FTPServer,
                                                                        varqueueDetailFiles.BARFilePath,
                                                                        backupSet.Destination.FTPUsername,
                                                                        backupSet.Destination.FTPPassword,
                                                                        settings,
                                                                         backupSet.Destination.FTPFolder);
                                            // The value Upload returned stays in isBackup only
                                            // until the status block below overwrites it. An
                                            // archive counts as sent whenever Upload returns
                                            // without throwing.
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = string.Empty;
                                            varqueueDetailFiles.Deleted = false;
                                            // One success per archive uploaded.
                                            success++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // Counted here and again in the outer handler before
                                            // the run ends.
                                            failure++;
                                            varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                            varqueueDetailFiles.Error = ex.Message;
                                            varqueueDetailFiles.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                            File.Delete(varqueueDetailFiles.BARFilePath);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The upload error becomes the run's message before the
                                    // rethrow.
                                    backupFileInfo.Error = ex.Message;
                                    varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                    varqueueDetailFiles.Error = ex.Message;
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Second cleanup of the temp path, skipped when it is already
                                    // gone.
                                    if (File.Exists(tempDestBarFile.Value))
                                    {
                                        SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                        File.Delete(tempDestBarFile.Value);
                                    }
                                }
                            }
                            else failure++;

                        }
                    }
                    // Same three-way outcome as SQLBackupOnLocal, evaluated only when the
                    // connection test passed.
                    if (success == 0)
                    {
                        queueDetail.Status = (byte)BackupStatus.Failure;
                        isBackup = false;
                    }
                    else if (success <= failure && success != 0)
                    {
                        queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                        isBackup = true;
                    }
                    else if (success > failure && failure == 0)
                    {
                        queueDetail.Status = (byte)BackupStatus.Success; isBackup = true;
                    }


                }
                else
                {
                    // A failed connection test records Failure with the message below and skips
                    // both AutoDelete and the uploads.
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                    // The quoted name in this message is the set's FTPUsername.
                    backupFileInfo.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the test, AutoDelete, settings or an upload all end here as
                // Failure.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs on every exit while isConnected is false, including the cancellation return
                // and any exception thrown before or by the test. Each pair then carries the
                // remote-name message, and non-empty temp paths are deleted.
                if (!isConnected)
                {
                    foreach (EQueueDetailFiles details in queueDetail.Files)
                    {
                        foreach (KeyValuePair<string, string> tempDestBarFile in details.TempDestBarFiles)
                        {
                            KeyValuePair<string, string> varTempDestBarFile = tempDestBarFile;
                            details.FileName = varTempDestBarFile.Key;
                            details.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                            details.Deleted = false;
                            if (!string.IsNullOrWhiteSpace(varTempDestBarFile.Value))
                            {
                                File.Delete(varTempDestBarFile.Value);
                            }
                            failure++;
                        }
                    }
                }
            }
            return isBackup;
        }

        /// <summary>
        /// Mails temp archives from the backup step, one message per part. No e-mail method in this
        /// class removes old copies, since there is nothing to clear at a mailbox.
        /// </summary>
        private bool SQLBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            int success = 0, failure = 0;
            try
            {
                // Checked before the SMTP account is looked up, so a cancelled run sends nothing.
                if (IsBackupCancelled(queueDetail))
                {
                    // Every entry is marked cancelled and its temp archive removed before Failure
                    // is recorded.
                    foreach (EQueueDetailFiles deleteTempFiles in queueDetail.Files)
                    {
                        EQueueDetailFiles varqueueDetailFiles = deleteTempFiles;
                        varqueueDetailFiles.Error = "cancelled by user.";
                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                        File.Delete(varqueueDetailFiles.BARFilePath);
                    }
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }
                // The SMTP BAL is built only once the run is known not to be cancelled.
                Zalviria.BAR.Services.BAL.SmtpConfiguration smtpConfigurationBal = new SmtpConfiguration();
                // The SMTP account is looked up by the set's EmailFrom address. The same account
                // and recipient are used for every part.
                ESmtpConfiguration smtpConfiguration = smtpConfigurationBal.Get(backupSet.Destination.EmailFrom);

                ENotification notify = new ENotification();
                // Every part goes to the set's EmailID.
                notify.To = backupSet.Destination.EmailID;

                // Each entry from the backup step is mailed in list order. An exception stops the
                // loop.
                foreach (EQueueDetailFiles details in queueDetail.Files)
                {
                    EQueueDetailFiles varqueueDetailFiles = details;
                    foreach (KeyValuePair<string, string> tempDestBarFile in varqueueDetailFiles.TempDestBarFiles)
                    {
                        // An entry with no temp path adds one failure and is not mailed.
                        if (!string.IsNullOrWhiteSpace(tempDestBarFile.Value))
                        {
                            try
                            {
                                // A part missing from temp adds a failure, and continue moves on.
                                if (!File.Exists(tempDestBarFile.Value))
                                {
                                    varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                    varqueueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(tempDestBarFile.Key));
                                    varqueueDetailFiles.Deleted = false;
                                    failure++;
                                    continue;
                                }
                                else
                                {
                                    try
                                    {
                                        // Each part goes out as its own message to EmailID. An
                                        // exception ends the run with Failure after the temp file
                                        // is deleted.
                                        isBackup = EmailHelper.SendBackup(varqueueDetailFiles.BARFilePath, smtpConfiguration, notify);
                                        // Records the mailed archive's name for history.
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = string.Empty;
                                        varqueueDetailFiles.Deleted = false;
                                        // One success per message sent.
                                        success++;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Counted here and again in the outer handler before the
                                        // run ends.
                                        failure++;
                                        varqueueDetailFiles.BARFileName = Path.GetFileName(varqueueDetailFiles.BARFilePath);
                                        varqueueDetailFiles.Error = ex.Message;
                                        varqueueDetailFiles.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        SharedNetworkHelper.DeleteFile(varqueueDetailFiles.BARFilePath);
                                        File.Delete(varqueueDetailFiles.BARFilePath);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The send error becomes the run's message before the rethrow.
                                backupFileInfo.Error = ex.Message;
                                varqueueDetailFiles.FileName = tempDestBarFile.Key;
                                varqueueDetailFiles.Error = ex.Message;
                                varqueueDetailFiles.Deleted = false;
                                failure++;
                                LogHelper.WriteLog(ex);
                                throw ex;
                            }
                            finally
                            {
                                // Second cleanup of the temp path, skipped when it is already
                                // gone.
                                if (File.Exists(tempDestBarFile.Value))
                                {
                                    SharedNetworkHelper.DeleteFile(tempDestBarFile.Value);
                                    File.Delete(tempDestBarFile.Value);
                                }
                            }
                        }
                        else
                        {
                            // An entry with no temp path counts as one failure.
                            failure++;
                        }
                    }
                }
                // Same three-way outcome as SQLBackupOnLocal.
                if (success == 0)
                {
                    // Example: 0 sent gives Failure and false. 1 sent and 1 failed gives
                    // SomeFilesCouldNotBeCopied and true.
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    isBackup = false;
                }
                else if (success <= failure && success != 0)
                {
                    queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                    isBackup = true;
                }
                else if (success > failure && failure == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Success;
                    isBackup = true;
                }
            }
            catch (Exception ex)
            {
                // SMTP lookup and send errors end here as Failure with their message.
                queueDetail.Status = (byte)BackupStatus.Failure;
                isBackup = false;
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }
        #endregion

        #region Busy Methods
        /// <summary>
        /// Access data sources go through the company-by-company archiving in this class. Every
        /// other data source type goes to the SQL path.
        /// </summary>
        private bool BusyBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Returns whatever the chosen Busy path returns.
            bool isBackup = false;

            // Only DataSourceType.Access takes the company-folder path.
            if (backupSet.Source.DataSourceType == DataSourceType.Access)
            {
                isBackup = BusyAccessBackup(backupSet, queueDetail, backupFileInfo);
            }
            else
            {
                // Any other data source type, SQL included, goes through the SQL backup helper.
                isBackup = BusySQLBackup(backupSet, queueDetail, backupFileInfo);
            }

            return isBackup;
        }

        /// <summary>
        /// Reuses the SQL send methods because BusyAccessDataBackup leaves queueDetail.Files in the
        /// same shape: one entry per temp archive part.
        /// </summary>
        private bool BusyAccessBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            bool isBackup = false;
            try
            {
                // The number of companies archived. Their parts are already listed in
                // queueDetail.Files.
                int tempFilesCount = BusyAccessDataBackup(backupSet, queueDetail, backupFileInfo);
                // When no company was archived, nothing is sent and false is returned. The Failure
                // status set while archiving stays in place.
                if (tempFilesCount > 0)
                {
                    // The SQL send methods are reused for every destination type.
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            isBackup = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Shared:
                            isBackup = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.GoogleDrive:
                            isBackup = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.FTP:
                            isBackup = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Email:
                            isBackup = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures of the send step as well. Those methods catch their own
                // exceptions, so this catch mostly sees errors from the archiving pass or the
                // dispatch itself.
                LogHelper.WriteLog(ex);
                backupFileInfo.Error = ex.Message;
                isBackup = false;
            }
            return isBackup;
        }

        /// <summary>
        /// Builds the archives for each listed company, one company at a time, under a shared temp
        /// root. It records them in queueDetail.Files for the SQLBackupOn* methods to send. Returns
        /// the number of companies archived, not the number of part files. The caller sends only
        /// when this is above zero.
        /// </summary>
        private int BusyAccessDataBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // success counts companies archived, and failure counts companies missing or failed.
            // The method returns success.
            int success = 0, failure = 0;
            // Running byte totals across companies, written to backupFileInfo only after the loop.
            Int64 sourceDataSize = 0, destinationDataSize = 0;

            try
            {

                // Replaces any file list already on the item. Only entries built in this pass are
                // sent and recorded.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFiles = null;

                string tempTempClone = string.Empty;
                // One temp root for the whole pass. Each company gets its own staging folder under
                // it, and the finished archives are written directly into it.
                tempTempClone = CommonBAL.GetTempDirectory();

                // Creates the temp root if it is not there yet, before any company staging folder
                // is made under it.
                if (!Directory.Exists(tempTempClone)) //if directory not exist
                {
                    DirectoryInfo info = Directory.CreateDirectory(tempTempClone);
                }

                string[] backupSetCompanyCodes;
                string[] delimiters = { ",", "!", "?", ";", ":" };
                // Codes may be separated by any of , ! ? ; and :. Blank pieces are dropped.
                // Example: "A01,B02;;C03" gives A01, B02 and C03. A null CompanyCodes throws here,
                // and the catch records Failure with nothing archived.
                backupSetCompanyCodes = backupSet.Source.CompanyCodes.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
                string[] backupSetCompanyNames = backupSet.Source.CompanyNames.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);

                // Companies are handled one at a time. A missing or failed company is counted and
                // the loop moves on to the next.
                foreach (String backupSetCompanyCode in backupSetCompanyCodes)
                {
                    // Check if file not exist

                    if (!File.Exists(GetDatabase(backupSet.Source.AccessDataDirectory, backupSetCompanyCode, null)))
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        // FileName is the company code, which is what history shows for this
                        // company.
                        queueDetailFiles.FileName = backupSetCompanyCode;
                        // Messages accumulate across companies, each followed by a semicolon.
                        // Example: two missing codes give 'File "A01" not found.;File "B02" not
                        // found.;'.
                        backupFileInfo.Error += string.Format("File \"{0}\" not found.", backupSetCompanyCode) + ";";
                        queueDetailFiles.BARFileName = string.Empty;
                        // An empty value marks an entry with no archive. The send methods count it
                        // as a failure and never open a file for it.
                        queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(backupSetCompanyCode, string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", backupSetCompanyCode);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                        // A missing company adds a failure, and no staging folder is made for it.
                        failure++;
                        // Moves on to the next code. The remaining companies are still processed.
                        continue;
                    }
                    else
                    {
                        // Holds the result of writing the company backup into staging.
                        bool IsZip = false;

                        // A separate staging folder per company, named by code and millisecond
                        // timestamp, so two companies never share one.
                        string tempDir = tempTempClone + @"\" + backupSetCompanyCode + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                        if (!Directory.Exists(tempDir)) //if directory not exist
                        {
                            DirectoryInfo info = Directory.CreateDirectory(tempDir);
                        }

                        // Writes the company backup into the staging folder. The sizes read next
                        // come from what this call wrote, not from the data directory itself.
                        IsZip = ZipHelper.CreateBusyBackupFile(backupSet.Source.AccessDataDirectory + @"\" + backupSetCompanyCode, tempDir, string.Empty);

                        // Sizes are read from what the backup call wrote into this company's
                        // staging folder.
                        DirectoryInfo source = new DirectoryInfo(tempDir);
                        // A running total across companies. ActualDataSize is assigned once, after
                        // the loop.
                        sourceDataSize += source.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);

                        // When this step fails, the staging folder is removed and no queue entry
                        // is added. The company then appears only in the counts, not in the file
                        // list or history.
                        if (!IsZip)
                        {
                            //delete directory
                            SharedNetworkHelper.ClearDirectory(tempDir, true);
                            // ClearDirectory empties the staging folder, then Directory.Delete
                            // with true removes it and any subfolders.
                            Directory.Delete(tempDir, true);

                            failure++;
                        }
                        else
                        {
                            // Pauses this worker for one second. With the pause at the end of this
                            // branch, each company that gets this far adds about two seconds to
                            // the run.
                            System.Threading.Thread.Sleep(1000);


                            Zalviria.BAR.Services.BAL.Settings settingsBAL = new Settings();
                            // Settings are read again for each company, so the split sizes are
                            // those stored when that company is reached.
                            ESettings settings = settingsBAL.Load();
                            string path1 = string.Empty;

                            // Stays false for a Shared destination whose login check fails, which
                            // sends the company to the failed-entry branch.
                            bool ZIP = false;

                            // The split size depends on the destination. FTP, Email and
                            // GoogleDrive each use their own limit from settings; Local and Shared
                            // get one unsplit archive.
                            if (backupSet.Destination.DestinationType == BackupDestination.FTP)
                            {
                                // Split by FTPFileSize, as the FTP send method uploads each part
                                // separately.
                                ZIP = ZipHelper.AddToArchive(tempDir, string.Empty, true, settings.FTPFileSize, backupSet.Extension, out path1, backupFileInfo);
                            }
                            else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                            {
                                // Split by EmailFileSize, so each mailed part stays within that
                                // size.
                                ZIP = ZipHelper.AddToArchive(tempDir, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out path1, backupFileInfo);
                            }
                            else if (backupSet.Destination.DestinationType == BackupDestination.GoogleDrive)
                            {
                                // Split by GoogleFileSize for the Drive uploads.
                                ZIP = ZipHelper.AddToArchive(tempDir, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out path1, backupFileInfo);
                            }
                            else if (backupSet.Destination.DestinationType == BackupDestination.Shared)
                            {
                                // For a Shared destination the login is checked before archiving.
                                // When it fails, ZIP stays false and the company is recorded as
                                // failed with whatever error backupFileInfo already holds.
                                bool isUserLoggedOn = SharedNetworkHelper.IsUserLoggedOn(backupSet.Destination.SharedDriveServer, backupSet.Destination.SharedDriveUsername, backupSet.Destination.SharedDrivePassword);
                                if (isUserLoggedOn)
                                {
                                    ZIP = ZipHelper.AddToArchive(tempDir, string.Empty, false, 0, backupSet.Extension, out path1, backupFileInfo);
                                }
                            }
                            else
                            {
                                // Local, and any destination type not listed above, gets one
                                // unsplit archive.
                                ZIP = ZipHelper.AddToArchive(tempDir, string.Empty, false, 0, backupSet.Extension, out path1, backupFileInfo);
                            }

                            if (ZIP)
                            {
                                // Archives are written to the temp root, not the company folder.
                                // Every file there whose name starts with the archive's base name
                                // is taken as one of its parts. Example: base name "A01-x" matches
                                // "A01-x" followed by any suffix.
                                string[] barTempOutputFiles = Directory.GetFiles(tempTempClone, Path.GetFileNameWithoutExtension(path1) + "*");
                                // Adds every part of this company to the compressed total.
                                // Example: parts of 4 MB and 1 MB add 5 MB.
                                destinationDataSize += barTempOutputFiles.Sum(f => new FileInfo(f).Length);

                                // One entry per part. A split company archive of three parts gives
                                // three entries and three history rows.
                                foreach (string newZipFile in barTempOutputFiles)
                                {
                                    queueDetailFiles = new EQueueDetailFiles();
                                    queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                                    // BARFilePath and the pair's value hold the same temp path.
                                    // The send methods copy or upload BARFilePath and delete both.
                                    queueDetailFiles.BARFilePath = newZipFile;
                                    // FileName is the company code for every part of that company.
                                    queueDetailFiles.FileName = backupSetCompanyCode;
                                    queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(backupSetCompanyCode, newZipFile));
                                    queueDetailFiles.Error = string.Empty;
                                    queueDetailFiles.Deleted = false;
                                    queueDetail.Files.Add(queueDetailFiles);
                                }

                                // Counted once per company, however many parts it produced.
                                success++;
                            }
                            else
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                                // Carries the archive name returned by the call, even though
                                // archiving did not succeed.
                                queueDetailFiles.BARFileName = Path.GetFileName(path1);
                                queueDetailFiles.FileName = backupSetCompanyCode;
                                queueDetailFiles.TempDestBarFiles.Add(new KeyValuePair<string, string>(backupSetCompanyCode, string.Empty));
                                // The entry carries the error left in backupFileInfo by the
                                // archiving call, and has no temp path to send.
                                queueDetailFiles.Error = backupFileInfo.Error;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                                // The company counts as failed. Its entry has no temp path, so the
                                // send step counts it as a failure too.
                                failure++;
                            }

                            // The second one-second pause for this company.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }

                }
                // Assigned only after the loop completes. An exception part way through leaves
                // both sizes as they were.
                backupFileInfo.CompressedDataSize = destinationDataSize;
                backupFileInfo.ActualDataSize = sourceDataSize;

                // Example: two codes, one archived and one missing, give success 1 and failure 1.
                // Status becomes SomeFilesCouldNotBeCopied and 1 is returned. If both are missing,
                // the result is Failure and 0. The SQLBackupOn* method that sends the files
                // overwrites this status.
                if (success == 0)
                {
                    queueDetail.Status = (byte)BackupStatus.Failure;
                    tempTempClone = string.Empty;
                }
                else if (success <= failure && success != 0)
                {
                    // Example: one archived and one missing gives success 1 and failure 1, so this
                    // status applies.
                    queueDetail.Status = (byte)BackupStatus.SomeFilesCouldNotBeCopied;
                }
                else if (success > failure && failure == 0)
                {
                    // Example: two codes, both archived, give success 2, failure 0, Success, and a
                    // return value of 2.
                    queueDetail.Status = (byte)BackupStatus.Success;
                }
            }
            catch (Exception ex)
            {
                // An exception returns the number of companies archived so far. Their entries stay
                // in queueDetail.Files and are still sent if that number is above zero.
                queueDetail.Status = (byte)BackupStatus.Failure;
                // This message replaces any not-found messages gathered above.
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            return success;
        }

        private bool AddToArchive(string source,
            FileExtension extension,
            out string tempZipDestBarFile,
            EBackupFileInfo backupFileInfo)
        {
            bool IsZip = false;
            tempZipDestBarFile = string.Empty;

            try
            {
                string baseFolder = Path.GetDirectoryName(source);
                string baseFileName = Path.GetFileName(source);
                string simpleFileName = string.Empty;
                simpleFileName = Enum.GetName(typeof(FileExtension), extension);

                baseFileName = baseFileName + "." + simpleFileName;

                string simpleOutput = source + @"\" + baseFileName;
                tempZipDestBarFile = simpleOutput.Remove(simpleOutput.IndexOf(@"\" + baseFileName), baseFileName.Length - 3);

                if (!Directory.Exists(simpleOutput))
                {
                    ZipFile.CreateFromDirectory(source, tempZipDestBarFile);
                }

                IsZip = true;
            }
            catch (Exception ex)
            {
                backupFileInfo.Error = ex.Message;
                IsZip = false;

                SharedNetworkHelper.ClearDirectory(source, true);
                Directory.Delete(source, true);

                File.Delete(tempZipDestBarFile);
                LogHelper.WriteLog(ex);
            }
            finally
            {
                SharedNetworkHelper.ClearDirectory(source, true);
                Directory.Delete(source, true);
            }

            return IsZip;
        }

        private static void WriteBackupInfo(string destPath, string compCode, string compName)
        {
            try
            {
                string disk1Path = string.Empty;
                disk1Path = destPath + @"\DISK1.DB";

                string textToBeWritten = string.Empty;
                textToBeWritten = compName + 'ÿ' + "0" + 'ÿ' + "0" + 'ÿ' + DateTime.Now.Date.ToString("dd-MM-yyyy") + 'ÿ' + compCode + 'ÿ' + "BUSY" + 'ÿ' + 'ÿ';

                File.WriteAllText(disk1Path, textToBeWritten, Encoding.Default);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Builds the path of a company's data file: dataDirectory\companyCode\db.mdb, or
        /// db1&lt;year&gt;.mdb when financialYear is given. If that file is missing, the .bds name
        /// is returned whether or not it exists. Callers must therefore still test the result, as
        /// BusyAccessDataBackup does.
        /// </summary>
        private string GetDatabase(string dataDirectory, string companyCode, short? financialYear)
        {
            // Empty until the path is built below.
            string fileName = string.Empty;

            // A trailing separator is added so the formats below can join the parts directly.
            // Example: "C:\Data" becomes "C:\Data\".
            if (!dataDirectory.EndsWith("\\"))
                dataDirectory += "\\";

            // Example: "C:\Data\" and "A01" with no year give "C:\Data\A01\db.mdb". Year 5 gives
            // "C:\Data\A01\db15.mdb".
            if (financialYear == null)
                fileName = string.Format("{0}{1}\\db.mdb", dataDirectory, companyCode);
            else
                fileName = string.Format("{0}{1}\\db1{2}.mdb", dataDirectory, companyCode, financialYear);

            if (!File.Exists(fileName))
            {
                // Example: when C:\Data\A01\db.mdb is missing, the result is C:\Data\A01\db.bds.
                fileName = fileName.Replace(".mdb", ".bds");
            }

            // The caller checks this path with File.Exists before using it.
            return fileName;
        }

        /// <summary>
        /// Same dispatch as BusyAccessBackup, but the archives come from the SQL backup helper.
        /// </summary>
        private bool BusySQLBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Stays false when no file was produced or the destination type is unmatched.
            bool isBackup = false;
            try
            {
                // The send methods read queueDetail.Files, so they depend on the entries this call
                // leaves there. A count of zero skips sending and returns false.
                int tempFilesCount = SqlBackupAndRestore.BusySQLDataBackup(backupSet, queueDetail, backupFileInfo);
                if (tempFilesCount > 0)
                {
                    // Same five destinations as SqlBackup and BusyAccessBackup.
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            isBackup = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Shared:
                            isBackup = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.GoogleDrive:
                            isBackup = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.FTP:
                            isBackup = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                            break;
                        case BackupDestination.Email:
                            isBackup = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is recorded. Status stays as the step that threw left it.
                backupFileInfo.Error = ex.Message;
                isBackup = false;
                LogHelper.WriteLog(ex);
            }
            return isBackup;
        }
        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Entry point for one pass over the queue. It lists the backup-set items and starts each
        /// on its own worker. Results are not awaited here; each worker records its own item in
        /// history.
        /// </summary>
        public void SendBackupSetFromQueueProcess()
        {
            // Stays null if ListQueueDetail throws. The catch then reports that exception.
            List<EQueueDetail> queueDetails = null;
            try
            {
                using (Zalviria.BAR.Services.BAL.QueueDetail queueDetailBAL = new Zalviria.BAR.Services.BAL.QueueDetail())
                {
                    // Only items of ActionType.BackupSet are listed.
                    queueDetails = queueDetailBAL.ListQueueDetail(ActionType.BackupSet);
                }
                DSendBackupSet sendBackupHandler;
                // Each item gets its own delegate and worker. Nothing here limits how many run at
                // once.
                foreach (EQueueDetail queueDetail in queueDetails)
                {
                    // A new delegate instance per item, so BackupCompleting can recover the exact
                    // instance it must call EndInvoke on.
                    sendBackupHandler = new DSendBackupSet(SendBackupSet);
                    // BeginInvoke runs SendBackupSet on a thread-pool thread. Every queued item is
                    // therefore processed at the same time as the others, and this method returns
                    // before any of them finish. BackupCompleting is the callback, and it must
                    // call EndInvoke once for each call started here. Delegate BeginInvoke is only
                    // supported on .NET Framework.
                    sendBackupHandler.BeginInvoke(queueDetail, BackupCompleting, null);
                }

            }
            catch (Exception ex)
            {
                // Reached only when listing the queue or starting a worker throws. Errors inside a
                // running backup arrive through BackupCompleting instead.
                DBackupFailed backupFailed = new DBackupFailed(BackupSetFailed);
                // Invoked synchronously on this thread. The handler only logs.
                backupFailed.Invoke(ex);
                // BackupSetFailed has already logged ex, so this writes it a second time.
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Runs one queued item from start to finish: loads its set, builds and sends the archives
        /// by source type, sends a notice, then moves the item to history. The returned value
        /// reaches only EndInvoke. The outcome kept for later is the Status and file rows written
        /// to history.
        /// </summary>
        public bool SendBackupSet(EQueueDetail queueDetail)
        {
            // Stays false unless a source method returns true. The choice of notice below depends
            // on it.
            var isBackup = false;
            // Declared outside the try. It stays null if GetBackupSet throws, and then no notice
            // is attempted.
            EBackupSet backupSet = null;
            // Starts null. It is assigned as the first step inside the try.
            EBackupFileInfo backupFileInfo = null;

            try
            {
                // Stamped on the queue item as soon as this worker picks it up.
                queueDetail.StartedOn = DateTime.Now;
                // Created before anything that can throw, so the finally block always has a
                // backupFileInfo to pass to history.
                backupFileInfo = new EBackupFileInfo();
                // A new BackupSet BAL per run, so concurrent workers do not share one.
                Zalviria.BAR.Services.BAL.BackupSet backupSetBAL = new Zalviria.BAR.Services.BAL.BackupSet();
                // The set's configuration is read now, by SetID. The destination, credentials and
                // AutoDelete settings are those stored at run time. The queue item supplies only
                // SourceType and the fields copied to history.
                backupSet = backupSetBAL.GetBackupSet(queueDetail.SetID);

                // A SourceType outside these four leaves isBackup false and Status as loaded. The
                // item still goes to history through the finally block.
                switch (queueDetail.SourceType)
                {
                    // File sources are archived and sent inside the destination method.
                    case (byte)SourceType.File:
                        isBackup = FileBackup(backupSet, queueDetail, backupFileInfo);
                        break;
                    // Folder sources copy the whole tree into staging before archiving.
                    case (byte)SourceType.Folder:
                        isBackup = FolderBackup(backupSet, queueDetail, backupFileInfo);
                        break;
                    // The database is backed up first, then the SQL send methods deliver the
                    // archives.
                    case (byte)SourceType.SQLDatabase:
                        isBackup = SqlBackup(backupSet, queueDetail, backupFileInfo);
                        break;
                    // Busy sources split again by data source type.
                    case (byte)SourceType.BusyDatabase:
                        isBackup = BusyBackup(backupSet, queueDetail, backupFileInfo);
                        break;
                }

                // StartedOn and CompletedOn bracket only the archive-and-send work. The history
                // Date is stamped later, when the record is saved.
                queueDetail.CompletedOn = DateTime.Now;

                // Set on the in-memory set only; nothing here saves backupSet back. The notice
                // helpers receive the whole set.
                backupSet.MachineName = System.Environment.MachineName;

                if (isBackup)
                {
                    // A success notice needs a recipient and a sender address that are both
                    // non-blank, plus SendOnSuccess. If any of these is missing, the run sends
                    // nothing.
                    if (!string.IsNullOrWhiteSpace(backupSet.Notification.To)
                        && !string.IsNullOrWhiteSpace(backupSet.Notification.SenderAddress)
                        && backupSet.Notification.SendOnSuccess)
                    {
                        // Receives the set, the finished queue item and backupFileInfo with its
                        // sizes and error.
                        EmailHelper.SendSuccessEmail(backupSet, queueDetail, backupFileInfo);
                    }
                }
                else
                {
                    // The same rule with SendOnFailure. Cancelled runs and unknown source types
                    // also land here, because both leave isBackup false.
                    if (!string.IsNullOrWhiteSpace(backupSet.Notification.To)
                        && !string.IsNullOrWhiteSpace(backupSet.Notification.SenderAddress)
                        && backupSet.Notification.SendOnFailure)
                    {
                        // Receives the same three objects. backupFileInfo.Error holds the message
                        // that ended the run, such as the cancellation text.
                        EmailHelper.SendFailureEmail(backupSet, queueDetail, backupFileInfo);
                    }
                }
            }
            catch (BusinessException ex)
            {
                // BusinessException gets the same treatment as any other exception: logged only,
                // with the item still moved to history by the finally block.
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                // Errors from GetBackupSet, from reading backupSet.Notification or from a notice
                // helper land here. The item still goes to history.
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs on every exit, including after an exception. Each processed item is
                // therefore written to history and removed from the queue whatever the outcome. An
                // exception thrown from here is not caught in this method; it reaches EndInvoke in
                // BackupCompleting.
                MoveBackupSetQueueToHistory(queueDetail, backupFileInfo);
            }

            // Handed to EndInvoke in BackupCompleting, which does not read it.
            return isBackup;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Thread-pool callback for each SendBackupSet worker. It runs once that worker has
        /// returned or thrown.
        /// </summary>
        private void BackupCompleting(IAsyncResult result)
        {
            try
            {
                // For a delegate started with BeginInvoke, the IAsyncResult is a
                // System.Runtime.Remoting.Messaging.AsyncResult. Its AsyncDelegate is the instance
                // that was started, and this callback has no other way to reach it.
                System.Runtime.Remoting.Messaging.AsyncResult asyncObj = (System.Runtime.Remoting.Messaging.AsyncResult)result;
                // Casting back to DSendBackupSet recovers the very instance started for this item,
                // which EndInvoke must be called on.
                DSendBackupSet sendBackupHandler = (DSendBackupSet)asyncObj.AsyncDelegate;

                // EndInvoke rethrows any exception that escaped SendBackupSet, such as one from
                // moving the item to history. That is why the failure handler sits in this catch.
                // The bool result is not read here.
                sendBackupHandler.EndInvoke(result);

                // Reached whenever SendBackupSet returned without throwing. The outcome of the set
                // itself is in its history record and notice, not in this message.
                DBackupSucceeded backupSucceeded = new DBackupSucceeded(BackupsetSucceeded);
                // Logs the fixed success line for every worker that returned without throwing,
                // including runs whose Status is Failure.
                backupSucceeded.Invoke(string.Empty);
            }
            catch (Exception ex)
            {
                // Logged here and again inside BackupSetFailed, so an escaped exception appears
                // twice in the log.
                LogHelper.WriteLog(ex);
                DBackupFailed backupFailed = new DBackupFailed(BackupSetFailed);
                backupFailed.Invoke(ex);
            }
        }

        /// <summary>
        /// Writes one fixed line as LogType.Message. Nothing from backupName goes into it.
        /// </summary>
        private void BackupsetSucceeded(string backupName)
        {
            // The same text for every completed worker, whatever the set's outcome.
            string message = "Backup completed successfully.";
            LogHelper.WriteLog(message, LogType.Message);
        }

        /// <summary>
        /// Both the queue-listing catch and BackupCompleting route failures here.
        /// </summary>
        private void BackupSetFailed(Exception ex)
        {
            LogHelper.WriteLog(ex);
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Signature matches BackupSetFailed, which is wrapped and invoked through it.
        /// </summary>
        private delegate void DBackupFailed(Exception ex);

        /// <summary>
        /// Signature matches BackupsetSucceeded, which is invoked through it from BackupCompleting.
        /// </summary>
        private delegate void DBackupSucceeded(string backupName);

        /// <summary>
        /// Must keep the same signature as SendBackupSet. BeginInvoke and EndInvoke are generated
        /// from it.
        /// </summary>
        private delegate bool DSendBackupSet(EQueueDetail queueDetail);
        #endregion
    }
}
