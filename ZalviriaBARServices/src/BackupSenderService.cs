/*
 * Runs queued backup jobs from start to finish. PickBackupSetFromQueue reads the pending backup
 * entries and starts TriggerBackupSet for each one through an asynchronous delegate call, with
 * BackupSetCompleting as the callback. TriggerBackupSet loads the backup set and routes it first
 * by source type (single file, folder, SQL Server, or the Busy source) and then by destination
 * type (local folder, shared network folder, FTP, email or Google) to a handler. The handler
 * archives the data into the temp folder, delivers each archive part, deletes the temp copy, and
 * records per-part results on queueDetail.Files, a status on queueDetail.Status and a run-level
 * error on backupFileInfo. Afterwards TriggerBackupSet may send a notification email, always
 * writes the run into history and removes the queue entry, and can shut the machine down. The
 * class has no fields, so concurrent runs share only the queue store, history, settings and the
 * file system.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using Zalviria.BAR.Cloud;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// Provide Backup sending details service
    /// </summary>
    public class BackupSenderService : IDisposable
    {
        #region Private Members
        /// <summary>
        /// Its signature matches TriggerBackupSet so BeginInvoke can run a backup on a thread-pool
        /// thread and EndInvoke in the callback can collect the bool it returns. Asynchronous
        /// delegate invocation of this kind works only on .NET Framework; on .NET Core and later
        /// BeginInvoke throws PlatformNotSupportedException.
        /// </summary>
        delegate bool DSendBackupSet(EQueueDetail queueDetail);
        /// <summary>
        /// Wraps BackupSetSucceeded. It is only ever called with Invoke, so the logging runs
        /// synchronously on whichever thread raised it, here the completion callback's thread.
        /// </summary>
        delegate void DBackupSucceeded(string backupName);
        /// <summary>
        /// Wraps BackupSetFailed. It is raised both from the queue-reading catch in
        /// PickBackupSetFromQueue and from the catch in BackupSetCompleting, in each case
        /// synchronously.
        /// </summary>
        delegate void DBackupFailed(Exception ex);
        #endregion

        #region Public Methods

        /// <summary>
        /// Picks the backup set from queue.
        /// </summary>
        public void PickBackupSetFromQueue()
        {
            // Returns as soon as every entry has been started, not when the backups finish.
            // Entries run concurrently on thread-pool threads, so two entries can archive into the
            // same temp folder and write to the same destination at the same time. Nothing here
            // limits how many start at once.
            List<EQueueDetail> queue = null;
            try
            {
                // The QueueDetail store object is disposed straight after the list is read, before
                // any backup starts; each run later opens its own QueueDetail in IsBackupCancelled
                // and MoveBackupSetQueueToHistory.
                using (QueueDetail qd = new QueueDetail())
                {
                    // Only entries of ActionType.Backup are returned here; the list is then walked
                    // in the order the store gives it.
                    queue = qd.ListQueueDetail(ActionType.Backup);
                }

                // A fresh delegate instance is made for each entry. No state object is passed to
                // BeginInvoke, so the callback cannot tell which entry finished; it only recovers
                // the delegate to call EndInvoke.
                foreach (EQueueDetail queueDetail in queue)
                {
                    DSendBackupSet dlgtSendbackupSet = TriggerBackupSet;
                    // BeginInvoke queues TriggerBackupSet(queueDetail) and later calls
                    // BackupSetCompleting with the IAsyncResult on a pool thread.
                    dlgtSendbackupSet.BeginInvoke(queueDetail, BackupSetCompleting, null);
                }
            }
            catch (Exception exc)
            {
                // A failure while reading the queue or while starting runs is logged twice, once
                // through BackupSetFailed and once by the direct WriteLog below. Entries already
                // started before the failure keep running.
                DBackupFailed dlgtbackupFailed = new DBackupFailed(BackupSetFailed);
                dlgtbackupFailed.Invoke(exc);
                LogHelper.WriteLog(exc);
            }
        }

        /// <summary>
        /// Triggers the backup set.
        /// </summary>
        /// <param name="queueDetail">The queue detail.</param>
        public bool TriggerBackupSet(EQueueDetail queueDetail)
        {
            // Runs one queue entry to completion on the current thread. Exceptions from the body
            // are logged and swallowed, so the returned bool is false whenever a step throws.
            // Whatever the outcome, the finally block writes the history record and deletes the
            // queue entry, so an entry is taken off the queue after one attempt.
            bool isSucceeded = false;
            // backupSet and backupFileInfo are declared outside the try because the finally block
            // reads both after the body has finished or failed.
            EBackupSet backupSet = null;
            EBackupFileInfo backupFileInfo = null;

            try
            {
                // StartedOn and CompletedOn live on the entry itself; queueDetail is handed to the
                // email helpers below, but MoveBackupSetQueueToHistory does not copy these two
                // times into the history record.
                queueDetail.StartedOn = DateTime.Now;
                // Created before anything else can fail, so the finally block always has an object
                // whose Error it can copy into history.
                backupFileInfo = new EBackupFileInfo();

                BackupSet bs = new BackupSet();
                // The backup set is loaded fresh by SetID on every run, so edits to a set made
                // while it sat in the queue are picked up here.
                backupSet = bs.GetBackupSet(queueDetail.SetID);

                // SourceType is stored as a byte and compared with BackupSource values cast to
                // byte. A value that matches no case runs no handler, leaves isSucceeded false and
                // leaves Status as it came from the queue; the failure email and history move
                // still happen.
                switch (queueDetail.SourceType)
                {
                    case (byte)BackupSource.File:
                        {
                            isSucceeded = FileBackup(backupSet, queueDetail, backupFileInfo);
                            break;
                        }
                    case (byte)BackupSource.Folder:
                        {
                            isSucceeded = FolderBackup(backupSet, queueDetail, backupFileInfo);
                            break;
                        }
                    case (byte)BackupSource.SqlServer:
                        {
                            isSucceeded = SQLBackup(backupSet, queueDetail, backupFileInfo);
                            break;
                        }
                    case (byte)BackupSource.Busy:
                        {
                            isSucceeded = BusyBackup(backupSet, queueDetail, backupFileInfo);
                            break;
                        }
                }

                // CompletedOn is stamped after the handler returns and before the notification
                // email, so email sending time is not counted in the run.
                queueDetail.CompletedOn = DateTime.Now;
                // MachineName is set only on the in-memory backup set object that is passed to the
                // email helpers; nothing here saves it.
                backupSet.MachineName = Environment.MachineName;

                if (isSucceeded)
                {
                    // A success email needs a non-blank recipient, a non-blank sender address and
                    // SendOnSuccess set; if any is missing the email is skipped without a log
                    // entry. An exception from the email helper lands in the catches below and is
                    // only logged; isSucceeded keeps the handler's result.
                    if (!string.IsNullOrWhiteSpace(backupSet.Notification.To) && !string.IsNullOrWhiteSpace(backupSet.Notification.SenderAddress) && backupSet.Notification.SendOnSuccess)
                    {
                        EmailHelper.SendSuccessEmail(backupSet, queueDetail, backupFileInfo);
                    }
                }
                else
                {
                    // Same three-part rule with SendOnFailure. This branch also runs when no
                    // handler matched the source type, because isSucceeded is then still false.
                    if (!string.IsNullOrWhiteSpace(backupSet.Notification.To) && !string.IsNullOrWhiteSpace(backupSet.Notification.SenderAddress) && backupSet.Notification.SendOnFailure)
                    {
                        EmailHelper.SendFailureEmail(backupSet, queueDetail, backupFileInfo);
                    }
                }
            }
            catch (BusinessException bex)
            {
                // BusinessException is caught on its own but handled exactly like any other
                // exception: logged, with isSucceeded left at whatever value it had reached.
                LogHelper.WriteLog(bex);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
            }
            finally
            {
                // Running in finally means history is written and the queue entry deleted even
                // when the body threw. If this move itself throws, that exception leaves
                // TriggerBackupSet and resurfaces from EndInvoke in BackupSetCompleting.
                MoveBackupSetQueueToHistory(queueDetail, backupFileInfo);
                // The flag is read after the history move. shutdown /s powers the machine off, /d
                // p:0:0 records the shutdown as planned, and /c sets the message shown to users.
                // It fires once per finished entry with the flag, regardless of success, and does
                // not wait for other entries still running on other threads.
                if (backupSet.AutoShutdown)
                    System.Diagnostics.Process.Start("shutdown", "/s /d p:0:0 /c \"Planned shutdown by Zalviria BAR\"");
            }

            // The result is the handler's bool, or false if anything in the body threw; email
            // failures do not change it.
            return isSucceeded;
        }
        #endregion

        #region Private Methods
        #region General
        /// <summary>
        /// Determines whether [is backup cancelled] [the specified queue detail].
        /// </summary>
        /// <param name="queueDetail">The queue detail.</param>
        /// <returns>
        /// 	<c>true</c> if [is backup cancelled] [the specified queue detail]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsBackupCancelled(EQueueDetail queueDetail)
        {
            // Asks the queue store whether this entry was cancelled, opening and disposing its own
            // QueueDetail per call. The file and folder handlers ask once, after archiving and
            // before auto-delete and delivery; the database handlers ask at their start. A
            // cancellation made after that single check is not seen by the run.
            bool isCancelled = false;

            using (QueueDetail qd = new QueueDetail())
            {
                // The entry object itself is passed, so the store decides which of its fields
                // identifies the entry.
                isCancelled = qd.IsBackupCancelled(queueDetail);
            }
            return isCancelled;
        }

        /// <summary>
        /// Backups the set completing.
        /// </summary>
        /// <param name="result">The result.</param>
        private void BackupSetCompleting(IAsyncResult result)
        {
            // Runs on a thread-pool thread once TriggerBackupSet returns or throws. EndInvoke has
            // to be called once for each BeginInvoke, both to release the call's resources and to
            // rethrow any exception that escaped the delegate.
            try
            {
                // Delegate BeginInvoke hands out a System.Runtime.Remoting.Messaging.AsyncResult,
                // which is why this cast works; its AsyncDelegate is the instance started in
                // PickBackupSetFromQueue.
                AsyncResult asyncResult = (AsyncResult)result;
                DSendBackupSet dlgtSendBackupSet = (DSendBackupSet)asyncResult.AsyncDelegate;

                // EndInvoke returns TriggerBackupSet's bool, but the value is not kept. Because
                // TriggerBackupSet catches its body's exceptions, an exception reaches this point
                // only from its finally block, for example a failed history save.
                dlgtSendBackupSet.EndInvoke(result);

                // The success message is logged for every run whose EndInvoke returned, whether
                // TriggerBackupSet returned true or false. The empty string argument is ignored by
                // BackupSetSucceeded.
                DBackupSucceeded dlgtbackupSucceeded = new DBackupSucceeded(BackupSetSucceeded);
                dlgtbackupSucceeded.Invoke("");

            }
            catch (Exception exc)
            {
                // An exception rethrown by EndInvoke is logged twice: here directly and again
                // inside BackupSetFailed.
                LogHelper.WriteLog(exc);
                DBackupFailed dlgtbackupFailed = new DBackupFailed(BackupSetFailed);
                dlgtbackupFailed.Invoke(exc);
            }
        }

        /// <summary>
        /// Backups the set succeeded.
        /// </summary>
        /// <param name="name">The name.</param>
        private void BackupSetSucceeded(string name)
        {
            // Fixed text at Information level; the name parameter is not used, so every completed
            // run writes the same line.
            string sMessage = "Backup completed successfully.";
            LogHelper.WriteLog(sMessage, LogType.Information);
        }

        /// <summary>
        /// Backups the set failed.
        /// </summary>
        /// <param name="ex">The ex.</param>
        private void BackupSetFailed(Exception ex)
        {
            // Only logs; no queue or history state is changed from here.
            LogHelper.WriteLog(ex);
        }

        /// <summary>
        /// Moves the backup set queue to history.
        /// </summary>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private void MoveBackupSetQueueToHistory(EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Turns the finished queue entry into one history record plus one file row per entry
            // in queueDetail.Files, saves it and then deletes the queue row. Status comes from
            // whatever the handler left in queueDetail.Status, and Error is the run-level message
            // from backupFileInfo, not any per-file error.
            EHistory history = null;
            History historyBAL = new History();

            history = new EHistory();
            history.SetName = queueDetail.SetName;
            history.SetID = queueDetail.SetID;
            history.Status = queueDetail.Status;
            history.SourceType = queueDetail.SourceType;
            history.SourceLocation = queueDetail.SourceLocation;
            history.DestinationType = queueDetail.DestinationType;
            history.DestinationLocation = queueDetail.DestinationLocation;
            // Date is the moment of the move, not StartedOn or CompletedOn from the entry.
            history.Date = DateTime.Now;
            // ActionType is always Backup here, matching the filter used when the queue was read.
            history.ActionType = (byte)ActionType.Backup;
            history.Error = backupFileInfo.Error;
            history.TriggerType = queueDetail.TriggerType;

            EHistoryFiles historyFiles;

            // Each queue file keeps its name, delivered archive name, deleted flag and error; temp
            // paths such as BARFilePath and TempDestBarFiles are not copied. For a run split into
            // three archive parts this produces three file rows under one history record.
            foreach (var queueFile in queueDetail.Files)
            {
                historyFiles = new EHistoryFiles();
                historyFiles.BARFileName = queueFile.BARFileName;
                historyFiles.FileName = queueFile.FileName;
                historyFiles.Deleted = queueFile.Deleted;
                historyFiles.Error = queueFile.Error;

                history.Files.Add(historyFiles);
            }

            // The ID returned by Save is the new history record's key.
            history.ID = historyBAL.Save(history);

            // The queue row is deleted only after Save returns, so an exception from Save leaves
            // the entry in the queue.
            using (QueueDetail qd = new QueueDetail())
            {
                qd.DeleteQueue(queueDetail.ID);
            }
        }
        #endregion
        #region File Backup
        /// <summary>
        /// Files the backup.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Picks the file handler for the destination type. A type with no case returns false
            // and leaves queueDetail.Status unchanged. The handlers catch their own errors, so
            // this catch only sees what escapes them.
            bool success = false;

            try
            {
                // Five destinations are handled: Local, Shared, FTP, Email and Google.
                switch (backupSet.Destination.DestinationType)
                {
                    case BackupDestination.Local:
                        success = FileBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.Shared:
                        success = FileBackupOnShared(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.FTP:
                        success = FileBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.Email:
                        success = FileBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                        break;
                    case BackupDestination.Google:
                        success = FileBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                        break;
                }
            }

            catch (Exception exc)
            {
                // Only logs; it does not set Status or backupFileInfo.Error, so history gets
                // whatever the handler had recorded before the exception.
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Files the backup on local.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up one file to a local folder. The file is copied into a fresh timestamped
            // temp subfolder, that subfolder is archived, every temp-root file named like the
            // archive becomes one delivery entry, cancellation is checked, old backups are
            // optionally cleared, and each archive is copied to the destination and then deleted
            // from temp. successCount and failureCount decide the final status.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;
            // Captured once at the start so the temp subfolder name and the date-wise destination
            // folder name come from the same moment.
            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                CurrentDateTime = DateTime.Now;

                // TempFolderPath is read from the shared Settings.Instance, so every concurrent
                // run archives into the same temp root.
                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;

                // The list is replaced on each run, so this handler owns its contents;
                // MoveBackupSetQueueToHistory later reads it to build the history file rows.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                // The destination folder is created before the source is checked, so a missing
                // source still leaves the folder behind.
                destinationPath = backupSet.Destination.DestinationPath;

                if (!Directory.Exists(destinationPath))
                {
                    // CreateDirectory also creates any missing parent folders; an invalid or
                    // unreachable path throws into the outer catch, which marks the run Failed.
                    Directory.CreateDirectory(destinationPath);
                }

                string softwareTempLocation = string.Empty;
                // sourceLocation starts at the temp root and becomes the per-run subfolder only in
                // the else branch below.
                string sourceLocation = tempFolderLocation;

                softwareTempLocation = Path.GetFullPath(backupSet.Source.SourcePath);

                //checking the file
                if (!File.Exists(backupSet.Source.SourcePath))
                {
                    // A missing source yields one entry with an empty archive path and a not-found
                    // error. With failureCount 1 and successCount 0 the final checks give Failed
                    // and false. Only the entry's Error is set; backupFileInfo.Error is left as it
                    // was.
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    // For a set named Payroll started at 14:05:09.123 the folder name is Payroll-,
                    // then the yyyy-MM-dd date, then -14-05-09-123. The milliseconds make clashes
                    // between runs of the same set unlikely.
                    sourceLocation = Path.Combine(sourceLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(sourceLocation))
                    {
                        Directory.CreateDirectory(sourceLocation);
                    }

                    // The separator is hard-coded as a backslash. File.Copy without overwrite
                    // throws IOException if the target already exists, which the outer catch turns
                    // into a Failed run.
                    File.Copy(backupSet.Source.SourcePath, sourceLocation + "\\" + Path.GetFileName(backupSet.Source.SourcePath));

                    // TotalFiles is 1 and ActualDataSize is the original file's length in bytes,
                    // read from the source rather than from the temp copy.
                    backupFileInfo.TotalFiles = 1;
                    var fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // The whole temp subfolder is archived. The bool and size arguments are false
                    // and 0 here, where the Google, FTP and email handlers pass true and a size
                    // from settings. outputZipFile receives the archive path, and AddToArchive can
                    // set backupFileInfo.Error, which the else branch copies.
                    isCreated = ZipHelper.AddToArchive(sourceLocation, string.Empty, false, 0, backupSet.Extension, out outputZipFile, backupFileInfo);

                    // A true result builds one entry per matching archive file; a false result
                    // builds a single entry with nothing to deliver.
                    if (isCreated)
                    {
                        // The search is in the temp root, not the subfolder, for names that begin
                        // with the archive's base name. If the base name is Payroll-x, both
                        // Payroll-x.zip and any other temp-root file starting with Payroll-x
                        // match, and each becomes a separate entry.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        // CompressedDataSize is the sum of all matched files' lengths in bytes, so
                        // split parts are added together.
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                        // Each entry maps the source file name to one archive path. BARFileName
                        // stays unset until that archive has been delivered.
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;

                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        // The entry's pair has an empty path, so the delivery loop below counts it
                        // as a failure through its empty-value branch. BARFileName holds
                        // outputZipFile's file name and Error holds whatever AddToArchive put in
                        // backupFileInfo.Error.
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // On cancellation each temp archive is deleted, every entry is marked, and the
                    // method returns false at once. That skips auto-delete, delivery and the final
                    // status checks, and the outer catch is not involved.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        // Set here because the early return bypasses the status logic at the end
                        // of the method.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // Runs before any new archive is copied, so if a copy then fails, the clearing
                    // of older backups has already happened.
                    if (backupSet.AutoDelete)
                    {
                        History versioning = new History();
                        // Returns this set's earlier backup file rows selected by DeletionPeriod;
                        // a null or empty list skips the clearing.
                        List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                        if (historyFiles != null && historyFiles.Count > 0)
                        {
                            // A date-wise destination is cleared through ClearDirectories, a flat
                            // one through ClearDirectoryFiles, both given the destination folder
                            // and the selected history rows.
                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                            {
                                DirectoryHelper.ClearDirectories(destinationPath, historyFiles);
                            }

                            else
                            {
                                DirectoryHelper.ClearDirectoryFiles(destinationPath, historyFiles);
                            }

                            // Records in history the outcome of the clearing for the files just
                            // handled.
                            versioning.UpdatehistoryFileStatus(historyFiles);
                        }
                    }

                    // Every entry is walked, and within each entry every source-to-archive pair,
                    // so the counters end up with one increment per pair plus any extra counts
                    // from the catches below.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;

                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            // An empty archive path means archiving produced nothing for this
                            // pair, so it only counts a failure; the entry keeps the error it was
                            // given when it was built.
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    // The archive vanished from temp after the search found it.
                                    // The continue still runs the finally below, so DeleteFile is
                                    // called on the missing path.
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        // In date-wise mode every part of one run goes into a
                                        // single timestamped subfolder; otherwise parts go
                                        // directly into the destination folder.
                                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                        {
                                            // subDestinationPath starts empty and Directory.Exists
                                            // returns false for an empty string, so the first part
                                            // builds and creates the folder; later parts of the
                                            // same run find it and reuse it.
                                            if (!Directory.Exists(subDestinationPath))
                                            {
                                                // Second precision only, so two runs of one set that
                                                // begin within the same second share this folder
                                                // name.
                                                subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                                Directory.CreateDirectory(subDestinationPath);
                                            }


                                            var newFile = Path.GetFileName(detailFile.BARFilePath);
                                            // Keeps the text before the first hyphen and adds the
                                            // archive's extension: Payroll-x.zip becomes
                                            // Payroll.zip and Payroll-x.z01 becomes Payroll.z01. A
                                            // name with no hyphen makes IndexOf return -1, Remove
                                            // throws ArgumentOutOfRangeException, and the catch
                                            // below handles it.
                                            newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                            // If two parts shorten to the same name, or the folder
                                            // already has that name, File.Copy throws IOException
                                            // because it does not overwrite.
                                            File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                            // BARFileName records the temp archive's full file
                                            // name, not the shortened name written into the
                                            // date-wise folder.
                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;

                                            successCount++;
                                        }

                                        else
                                        {
                                            // In flat mode the archive keeps its own temp name at
                                            // the destination.
                                            File.Copy(detailFile.BARFilePath, destinationPath + "\\" + Path.GetFileName(detailFile.BARFilePath));

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;

                                            successCount++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // The inner catch counts the failure and rethrows; its
                                        // finally deletes the temp archive. The outer catch then
                                        // counts again, so one failed copy raises failureCount by
                                        // two, but the rethrow ends both loops and the method's
                                        // outer catch sets Failed regardless.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        // Logged here and again by the outer catch and the method
                                        // catch, so one failed copy appears three times in the
                                        // log.
                                        LogHelper.WriteLog(exc);

                                        // Rethrowing stops the delivery loop; parts not yet
                                        // reached are neither copied nor deleted from temp.
                                        throw exc;
                                    }
                                    finally
                                    {
                                        // Runs after success as well as failure, so each temp
                                        // archive is removed once it has been copied or has failed
                                        // to copy.
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Also catches exceptions from the existence check.
                                    // backupFileInfo.Error gets the message here, so it reaches
                                    // the history record.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;

                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    // The method's outer catch receives this and marks the whole
                                    // run Failed.
                                    throw exc;
                                }
                                finally
                                {
                                    // fileset.Value is the same path as BARFilePath for these
                                    // entries, so this is a second delete of a file the inner
                                    // finally already removed.
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }
                            else
                            {
                                // Reached for pairs whose archive path is empty, which here means
                                // archiving failed.
                                failureCount++;
                            }
                        }
                    }
                }

                // Worked traces: two parts copied gives 2 and 0, so this check is skipped and the
                // next sets Passed. A missing source gives 0 and 1, so Failed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                // When both counts are zero, for example when the archive search matched no file,
                // the previous check sets Failed and this one then sets Passed and true. When both
                // are non-zero, as with one part copied and one missing, neither check runs:
                // Status keeps its earlier value and the result stays false.
                if (failureCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches the rethrown copy errors and anything else, marks the run Failed and
                // stores the message for history.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Files the backup on shared.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up one file to a shared network folder. The flow matches the local handler up
            // to the cancellation check; then NetworkHelper.Authenticate is called with the
            // destination's server, user and password. On success, auto-delete uses the network
            // clear helpers and the parts are copied; on failure every temp archive is deleted and
            // an exception ends the run. Unlike the local handler, any single failure makes the
            // run Failed.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;
            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // Used only for the date-wise destination folder; the temp subfolder below takes
                // its own DateTime.Now.
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;

                var queueFile = default(EQueueDetailFiles);
                queueDetail.Files = new List<EQueueDetailFiles>();

                // Read once and passed both to Authenticate and to the network clear helpers.
                var serverName = backupSet.Destination.SharedDriveServer;
                var sharedDriveUsername = backupSet.Destination.SharedDriveUsername;
                var sharedDrivePassword = backupSet.Destination.SharedDrivePassword;

                // The destination path is expected to be reachable as a normal path; it is created
                // below before any login.
                destinationPath = backupSet.Destination.DestinationPath;

                //// Create destination location if not exist
                if (!Directory.Exists(destinationPath))
                {
                    // Runs before Authenticate, so it uses the service's own identity; a path it
                    // cannot reach throws into the outer catch.
                    Directory.CreateDirectory(destinationPath);
                }

                string sourceLocation = tempFolderLocation;

                //// Checking the file
                if (!File.Exists(backupSet.Source.SourcePath))
                {
                    // A missing source gives one entry with an empty archive path and a not-found
                    // error, and failureCount 1, so the final check gives Failed.
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    // Unlike the local file handler, the run-level error is also set here, so the
                    // not-found message reaches the history record.
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }

                else
                {
                    bool isCreated = false;

                    // This stamp comes from a second DateTime.Now, so it can differ slightly from
                    // CurrentDateTime used for the date-wise destination folder.
                    sourceLocation = Path.Combine(sourceLocation, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(sourceLocation))
                    {
                        Directory.CreateDirectory(sourceLocation);
                    }

                    // Copies without overwrite into the fresh subfolder; a clash throws into the
                    // outer catch.
                    File.Copy(backupSet.Source.SourcePath, sourceLocation + "\\" + Path.GetFileName(backupSet.Source.SourcePath));

                    backupFileInfo.TotalFiles = 1;
                    var fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // Same archive settings as the local handler: false and 0.
                    isCreated = ZipHelper.AddToArchive(sourceLocation, string.Empty, false, 0, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // Same temp-root prefix search; all matches become entries and their
                        // lengths add up to CompressedDataSize.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;

                            queueDetail.Files.Add(queueFile);
                        }
                    }
                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // The cancellation check comes before the network login, so a cancelled run
                    // never contacts the server.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // Login happens after archiving, so a wrong password still costs a full
                    // archive pass before it is noticed.
                    if (NetworkHelper.Authenticate(serverName, sharedDriveUsername, sharedDrivePassword))
                    {
                        #region AutoDelete
                        // Auto-delete runs only after a successful login and before any new part
                        // is copied.
                        if (backupSet.AutoDelete)
                        {
                            History versioning = new History();
                            // A null or empty list from ListHistoryFiles skips the clearing and
                            // the history update.
                            List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                            if (historyFiles != null && historyFiles.Count > 0)
                            {
                                if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                {
                                    // The network clear helpers receive the credentials
                                    // themselves, separately from the Authenticate call above.
                                    DirectoryHelper.ClearNetworkDirectories(destinationPath, historyFiles, serverName, sharedDriveUsername, sharedDrivePassword);
                                }
                                else
                                {
                                    DirectoryHelper.ClearNetworkDirectoryFiles(destinationPath, historyFiles, serverName, sharedDriveUsername, sharedDrivePassword);
                                }

                                versioning.UpdatehistoryFileStatus(historyFiles);
                            }
                        }
                        #endregion

                        // The delivery loop has the same shape as the local handler's, with the
                        // same double counting on a failed copy.
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles detailFile = queueDetailFile;

                            foreach (var fileset in detailFile.TempDestBarFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileset.Value))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileset.Value))
                                        {
                                            detailFile.FileName = fileset.Key;
                                            detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                            detailFile.Deleted = false;
                                            failureCount++;

                                            continue;
                                        }

                                        try
                                        {
                                            // Date-wise mode writes all parts of this run into one
                                            // folder named by CurrentDateTime.
                                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                            {
                                                if (!Directory.Exists(subDestinationPath))
                                                {
                                                    // The empty starting path makes the first existence
                                                    // check false, so the folder is created once and
                                                    // then reused for later parts.
                                                    subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                                    Directory.CreateDirectory(subDestinationPath);
                                                }

                                                var newFile = Path.GetFileName(detailFile.BARFilePath);
                                                // Cuts at the first hyphen and reattaches the
                                                // extension, for example Payroll-x.z02 to
                                                // Payroll.z02. A name without a hyphen throws and is
                                                // handled as a failed copy.
                                                newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                                File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;

                                                successCount++;
                                            }
                                            else
                                            {
                                                // Flat mode uses Path.Combine rather than a
                                                // hard-coded separator, and the archive keeps its
                                                // temp name.
                                                File.Copy(detailFile.BARFilePath, Path.Combine(destinationPath, Path.GetFileName(detailFile.BARFilePath)));

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;

                                                successCount++;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // Counted here and again in the outer catch; the
                                            // rethrow ends the loop and the method's catch sets
                                            // Failed.
                                            failureCount++;

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = exc.Message;
                                            detailFile.Deleted = false;

                                            LogHelper.WriteLog(exc);

                                            throw exc;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // Stores the message in backupFileInfo.Error so history
                                        // shows why the copy failed.
                                        failureCount++;
                                        backupFileInfo.Error = exc.Message;

                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        // Deletes the same archive path a second time after the
                                        // inner finally.
                                        DirectoryHelper.DeleteFile(fileset.Value);
                                    }
                                }
                                else
                                {
                                    failureCount++;
                                }
                            }
                        }
                    }

                    else
                    {
                        // On a failed login every pair, including ones with an empty path, gets
                        // the not-logged-in error, its temp archive is deleted and a failure is
                        // counted. The throw below then sends control to the outer catch, which
                        // sets Failed without using these counts.
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            foreach (var fileset in queueDetailFile.TempDestBarFiles)
                            {
                                queueDetailFile.FileName = fileset.Key;
                                // The message names only the user, never the server or the
                                // password.
                                queueDetailFile.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", sharedDriveUsername);
                                queueDetailFile.Deleted = false;
                                DirectoryHelper.DeleteFile(fileset.Value);
                                failureCount++;
                            }
                        }

                        // This exception's message becomes backupFileInfo.Error through the outer
                        // catch.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", sharedDriveUsername));
                    }
                }
                // Only failureCount decides here. Three parts copied gives 3 and 0, so Passed; one
                // missing temp part among three gives Failed even though two were copied. A run
                // whose archive search matched no file gives 0 and 0, so Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Reached by login failure, any rethrown copy error or a temp setup error; the run
                // is Failed and the message goes to history.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Files the backup on google.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up one file to Google storage through GoogleHelper. There is no local
            // destination folder and no login step; the archive is made with a size taken from
            // settings, old backups are optionally deleted through GoogleHelper with the
            // destination's security key, and each part is uploaded and then deleted from temp.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // The stamp names the temp subfolder; it is not passed to Upload in this handler.
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                // Starts at the temp root and becomes the per-run subfolder only once the source
                // file is found.
                string softwareTempLocation = tempFolderLocation;

                //// Checking the file
                if (!File.Exists(backupSet.Source.SourcePath))
                {
                    // A missing source gives one entry with an empty archive path and a not-found
                    // error, so the final check gives Failed.
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    // The same not-found text is stored as the run-level error, so history shows
                    // it.
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    // Same Name-plus-timestamp folder naming as the other file handlers, using
                    // CurrentDateTime to the millisecond.
                    softwareTempLocation = Path.Combine(softwareTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(softwareTempLocation))
                    {
                        Directory.CreateDirectory(softwareTempLocation);
                    }

                    File.Copy(backupSet.Source.SourcePath, softwareTempLocation + "\\" + Path.GetFileName(backupSet.Source.SourcePath));

                    backupFileInfo.TotalFiles = 1;
                    var fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // A fresh Settings object is loaded here; it supplies the size argument and is
                    // passed on to every Upload call, while the temp path above came from
                    // Settings.Instance.
                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();
                    // Passes true with settings.GoogleFileSize where the local and shared handlers
                    // pass false and 0, so the archive can come out as several part files; the
                    // prefix search below collects all of them.
                    isCreated = ZipHelper.AddToArchive(softwareTempLocation, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // Every temp-root file whose name begins with the archive's base name
                        // becomes one upload entry, and their lengths are summed into
                        // CompressedDataSize.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;

                            queueDetail.Files.Add(queueFile);
                        }
                    }
                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked after archiving, before any remote deletion or upload.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // One helper instance serves both the auto-delete calls and every upload of
                    // this run.
                    GoogleHelper googleBAL = new GoogleHelper();

                    // Remote clearing runs before uploading, so if an upload then fails the older
                    // copies have already been passed to the delete call.
                    if (backupSet.AutoDelete)
                    {
                        History versioning = new History();
                        List<EHistoryFiles> hFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                        if (hFiles != null && hFiles.Count > 0)
                        {
                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                            {
                                // Date-wise layouts go to DeleteDateWiseDirectories and flat ones
                                // to DeleteFiles, both authorised by the destination's
                                // GoogleDriveSecurityKey.
                                googleBAL.DeleteDateWiseDirectories(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                            }

                            else
                            {
                                googleBAL.DeleteFiles(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                            }

                            versioning.UpdatehistoryFileStatus(hFiles);
                        }
                    }

                    // Each part is uploaded in turn; the first failure rethrows and stops the
                    // loop, leaving later parts in temp.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;

                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    // A temp archive missing at this point counts as a failure;
                                    // the finally below still runs for it.
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        // The destination comes from backupSet inside
                                        // GoogleHelper; unlike the database handlers, no timestamp
                                        // is passed.
                                        googleBAL.Upload(backupSet, detailFile.BARFilePath, settings);

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;
                                        successCount++;
                                    }
                                    catch (Exception exc)
                                    {
                                        // The inner and outer catches each count this failure
                                        // before the rethrow reaches the method catch.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        // Runs whether the upload succeeded or failed, so each
                                        // temp part is removed after its attempt.
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The outer catch records the upload error as the run-level
                                    // error for history.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    // Second delete of the same temp path after the inner finally.
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }
                            else
                            {
                                // Counts pairs whose archive path is empty, meaning archiving
                                // failed.
                                failureCount++;
                            }
                        }
                    }
                }

                // Any failure makes the run Failed; all parts uploaded gives Passed. Example: four
                // parts all uploaded gives 4 and 0, so Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches rethrown upload errors and setup errors; the message goes to
                // backupFileInfo.Error and then to history.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Files the backup on FTP.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up one file to an FTP server. After archiving and the cancellation check, the
            // connection is tested; if it passes, old backups are optionally deleted and each part
            // is uploaded. A finally block deletes every temp archive still on disk and counts it
            // as a failure, so an unreachable server leaves no temp parts behind and ends Failed.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                // userName holds FTPServer, password holds FTPUsername and folderName holds
                // FTPPassword, with folderUrl holding FTPFolder; the four are passed in this order
                // to every FtpHelper call below, so that order has to be kept when editing.
                var userName = backupSet.Destination.FTPServer;
                var password = backupSet.Destination.FTPUsername;
                var folderName = backupSet.Destination.FTPPassword;
                var folderUrl = backupSet.Destination.FTPFolder;

                string softwareTempLocation = tempFolderLocation;

                //// Checking the file
                if (!File.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    // Same Name-plus-timestamp temp subfolder as the other file handlers.
                    softwareTempLocation = Path.Combine(softwareTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(softwareTempLocation))
                    {
                        Directory.CreateDirectory(softwareTempLocation);
                    }

                    File.Copy(backupSet.Source.SourcePath, softwareTempLocation + "\\" + Path.GetFileName(backupSet.Source.SourcePath));

                    backupFileInfo.TotalFiles = 1;
                    var fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    // A freshly loaded Settings supplies the FTP size and is handed to every
                    // Upload call.
                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();

                    // true with settings.FtpFileSize lets the archive be produced as parts; each
                    // matching file becomes its own upload.
                    isCreated = ZipHelper.AddToArchive(softwareTempLocation, string.Empty, true, settings.FtpFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // Prefix search in the temp root; CompressedDataSize is the total length
                        // of all matched parts.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;

                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked before the connection test, so a cancelled run never contacts the
                    // server.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // Wraps the connection test, auto-delete and upload loop. Any exception
                    // inside, including a rethrown upload error, is logged and replaced by a new
                    // exception whose message says the remote name could not be resolved, so the
                    // original message reaches only the log and not history.
                    try
                    {
                        // When the test returns false nothing in this block runs. The finally then
                        // finds every temp archive still on disk, marks and deletes each and
                        // counts it: two parts and a failed test give failureCount 2, so Failed.
                        if (FtpHelper.TestFtpConnection(userName, password, folderName, folderUrl))
                        {
                            #region AutoDelete
                            // Old backups are cleared only after the connection test has passed,
                            // and before the new parts are uploaded.
                            if (backupSet.AutoDelete)
                            {
                                History versioning = new History();
                                List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                                if (historyFiles != null && historyFiles.Count > 0)
                                {
                                    if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                    {
                                        // Date-wise layouts are cleared with
                                        // DeleteDateWiseDirectories, flat ones with DeleteFiles,
                                        // each receiving the same four connection values.
                                        FtpHelper.DeleteDateWiseDirectories(userName, password, folderName, folderUrl, historyFiles);
                                    }

                                    else
                                    {
                                        FtpHelper.DeleteFiles(userName, password, folderName, folderUrl, historyFiles);
                                    }

                                    // Updates the status of the cleared history rows once the FTP
                                    // deletion call returns.
                                    versioning.UpdatehistoryFileStatus(historyFiles);
                                }
                            }
                            #endregion

                            foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                            {
                                EQueueDetailFiles detailFile = queueDetailFile;

                                foreach (var fileset in detailFile.TempDestBarFiles)
                                {
                                    if (!string.IsNullOrWhiteSpace(fileset.Value))
                                    {
                                        try
                                        {
                                            if (!File.Exists(fileset.Value))
                                            {
                                                detailFile.FileName = fileset.Key;
                                                detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                                detailFile.Deleted = false;
                                                failureCount++;

                                                continue;
                                            }

                                            try
                                            {
                                                // Upload's bool is stored in success but overwritten
                                                // by the final failureCount check; only an exception
                                                // marks a part as failed.
                                                success = FtpHelper.Upload(backupSet, detailFile.BARFilePath, settings);

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;

                                                successCount++;
                                            }
                                            catch (Exception exc)
                                            {
                                                // Counted here and in the outer catch; the rethrow
                                                // then passes through the replacement catch below.
                                                failureCount++;
                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = exc.Message;
                                                detailFile.Deleted = false;

                                                LogHelper.WriteLog(exc);

                                                // The rethrow leaves the loop; parts not yet
                                                // uploaded stay in temp until the finally below
                                                // deletes them.
                                                throw exc;
                                            }
                                            finally
                                            {
                                                DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // This message is stored in backupFileInfo.Error, but
                                            // the replacement exception below later overwrites it
                                            // in the method catch.
                                            failureCount++;
                                            backupFileInfo.Error = exc.Message;
                                            detailFile.FileName = fileset.Key;
                                            detailFile.Error = exc.Message;
                                            detailFile.Deleted = false;

                                            LogHelper.WriteLog(exc);

                                            throw exc;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(fileset.Value);
                                        }
                                    }

                                    else
                                    {
                                        failureCount++;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // The only place the original FTP error is kept is this log entry.
                        LogHelper.WriteLog(exc);
                        // The message names FTPUsername as the remote name; this text becomes
                        // backupFileInfo.Error in the method catch.
                        throw new Exception(string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername));
                    }
                    finally
                    {
                        // Must delete for next time generation
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            foreach (var fileset in queueDetailFile.TempDestBarFiles)
                            {
                                // Parts already uploaded were deleted by the inner finally, and
                                // File.Exists is false for empty paths, so only leftover archives
                                // are counted and deleted here.
                                if (File.Exists(fileset.Value))
                                {
                                    queueDetailFile.FileName = fileset.Key;
                                    queueDetailFile.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                                    queueDetailFile.Deleted = false;
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                    // These counts matter only when no exception is in flight;
                                    // after a thrown error the method catch sets Failed anyway.
                                    failureCount++;
                                }
                            }
                        }
                    }
                }
                // Example: three parts uploaded with nothing left in temp gives failureCount 0 and
                // Passed; any leftover part from a failed test gives Failed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }
                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Receives the replacement FTP exception or any earlier setup error and marks the
                // run Failed.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Files the backup on email.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FileBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up one file by email. It archives with the email size setting, checks for
            // cancellation, loads the SMTP configuration for the sender named on the destination
            // and sends each archive part in its own message to the destination address. There is
            // no auto-delete for this destination.
            bool success = false;
            int successCount = 0, failureCount = 0;
            string outputZipFile = string.Empty;

            try
            {
                // Temp root shared with every other concurrent run.
                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                string softwareTempLocation = tempFolderLocation;

                //// Checking the file
                if (!File.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                    queueFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    backupFileInfo.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(backupSet.Source.SourcePath));
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    // The temp subfolder stamp comes straight from DateTime.Now; this handler
                    // keeps no run timestamp of its own.
                    softwareTempLocation = Path.Combine(softwareTempLocation, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(softwareTempLocation))
                    {
                        Directory.CreateDirectory(softwareTempLocation);
                    }

                    File.Copy(backupSet.Source.SourcePath, softwareTempLocation + "\\" + Path.GetFileName(backupSet.Source.SourcePath));

                    backupFileInfo.TotalFiles = 1;
                    var fileInfo = new FileInfo(backupSet.Source.SourcePath);
                    backupFileInfo.ActualDataSize = fileInfo.Length;
                    fileInfo = null;

                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();

                    // true with settings.EmailFileSize, so a large archive can be produced as
                    // several parts, each mailed separately.
                    isCreated = ZipHelper.AddToArchive(softwareTempLocation, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // Every temp-root file starting with the archive's base name becomes one
                        // message to send.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked after archiving and before the SMTP configuration is even loaded.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    //SMTP Configuration
                    SmtpConfiguration smtpBAL = new SmtpConfiguration();
                    // The SMTP settings are looked up by the destination's EmailFrom value.
                    var smtpConfiguration = smtpBAL.Get(backupSet.Destination.EmailFrom);

                    // Only the recipient is filled in; the same notification object is reused for
                    // every part.
                    ENotification notification = new ENotification();
                    // EmailID is the destination address; every part goes to this one recipient.
                    notification.To = backupSet.Destination.EmailID;

                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;

                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        // One SendBackup call per part. The returned bool lands in
                                        // success but is overwritten by the final check; only an
                                        // exception counts as a failure.
                                        success = EmailHelper.SendBackup(detailFile.BARFilePath, smtpConfiguration, notification);

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;

                                        successCount++;
                                    }
                                    catch (Exception exc)
                                    {
                                        // Counted here and in the outer catch before the rethrow
                                        // ends the loop and the method catch sets Failed.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        // The temp part is deleted after each send attempt,
                                        // successful or not.
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The send error becomes the run-level error shown in history.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }

                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }

                // Example: three parts sent gives 3 and 0, so Passed; a part missing from temp
                // gives Failed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Any send, archive or setup exception ends here with the run marked Failed.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }
        #endregion

        #region Folder Backup

        /// <summary>
        /// Folders the backup.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Picks the folder handler for the destination type. Unlike FileBackup there is no try
            // here, so anything a handler lets escape reaches TriggerBackupSet's catch.
            bool success = false;

            // A destination type with no case leaves success false and queueDetail.Status
            // unchanged.
            switch (backupSet.Destination.DestinationType)
            {
                case BackupDestination.Local:
                    success = FolderBackupOnLocal(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.Shared:
                    success = FolderBackupOnShared(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.FTP:
                    success = FolderBackupOnFTP(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.Email:
                    success = FolderBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                    break;
                case BackupDestination.Google:
                    success = FolderBackupOnGoogle(backupSet, queueDetail, backupFileInfo);
                    break;
            }

            // The handler's bool is passed straight back to TriggerBackupSet.
            return success;
        }

        /// <summary>
        /// Folders the backup on local.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up a whole folder to a local folder. The folder is copied into a timestamped
            // temp subfolder, counted, archived as one archive, checked for cancellation, and each
            // archive part is copied to the destination and deleted from temp. Any failure makes
            // the run Failed.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;
            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // One timestamp names both the temp subfolder and the date-wise destination
                // folder.
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;

                // The entry list is rebuilt on every run and later read by the history move.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                destinationPath = backupSet.Destination.DestinationPath;

                // The destination is created before the source folder is checked, so a missing
                // source still creates it.
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                string contentTempLocation = tempFolderLocation;

                // A missing folder gives one entry whose TempDestBarFiles list is empty, so the
                // delivery loops skip it and failureCount 1 gives Failed.
                if (!Directory.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.BARFileName = string.Empty;
                    // Folder messages carry the full source path, whereas the file handlers report
                    // only the file name.
                    queueFile.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }

                else
                {
                    bool isCreated = false;

                    // Same naming rule as the file handlers: set Name, a hyphen and the start time
                    // to the millisecond.
                    contentTempLocation = Path.Combine(contentTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(contentTempLocation))
                    {
                        Directory.CreateDirectory(contentTempLocation);
                    }

                    // The whole source tree is copied into the temp subfolder first, so the
                    // archive is built from this snapshot and not from the live folder.
                    DirectoryHelper.CopyDirectory(backupSet.Source.SourcePath, contentTempLocation);

                    // The counts describe the temp copy, so they reflect what CopyDirectory
                    // actually copied.
                    var d = new DirectoryInfo(contentTempLocation);
                    // Files in every subfolder are counted. Example: a root file of 10 bytes and
                    // two nested files of 20 and 30 bytes give TotalFiles 3.
                    backupFileInfo.TotalFiles = d.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    // The same three files give ActualDataSize 60. The tree is enumerated a second
                    // time for this sum.
                    backupFileInfo.ActualDataSize = d.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    d = null;

                    // Local folder backups pass false and 0, the same archive settings as local
                    // file backups.
                    isCreated = ZipHelper.AddToArchive(contentTempLocation, string.Empty, false, 0, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // Prefix search in the temp root; each match becomes one entry to copy and
                        // the lengths add up to CompressedDataSize.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        // Archiving failed: one entry with an empty archive path and
                        // AddToArchive's error, counted as a failure by the empty-value branch
                        // below.
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }


                    // Checked once after archiving; on cancel the temp parts are deleted and the
                    // method returns before auto-delete.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // Old backups are cleared before the new parts are copied.
                    if (backupSet.AutoDelete)
                    {
                        History versioning = new History();
                        List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                        // Only a non-empty list is passed to the clear helpers.
                        if (historyFiles != null && historyFiles.Count > 0)
                        {
                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                            {
                                DirectoryHelper.ClearDirectories(destinationPath, historyFiles);
                            }

                            else
                            {
                                DirectoryHelper.ClearDirectoryFiles(destinationPath, historyFiles);
                            }
                        }
                        // This update sits outside the count check above, so it runs with whatever
                        // ListHistoryFiles returned, including an empty list or null.
                        versioning.UpdatehistoryFileStatus(historyFiles);
                    }

                    // Delivery works as in the file handlers: one copy per pair, the first failure
                    // rethrows and ends the loop.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;

                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    // A part missing from temp counts as a failure and the finally
                                    // below still deletes its path.
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                        {
                                            // The first part creates the shared run folder; later
                                            // parts find it and reuse it.
                                            if (!Directory.Exists(subDestinationPath))
                                            {
                                                subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                                Directory.CreateDirectory(subDestinationPath);
                                            }
                                            var newFile = Path.GetFileName(detailFile.BARFilePath);
                                            // Keeps the text before the first hyphen and adds the
                                            // extension, so Docs-x.zip becomes Docs.zip; a name
                                            // with no hyphen throws and is handled as a failed
                                            // copy.
                                            newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                            // No overwrite: a name already present in the run
                                            // folder throws IOException.
                                            File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;
                                            successCount++;
                                        }

                                        else
                                        {
                                            // Flat mode keeps the archive's temp name and uses a
                                            // hard-coded backslash.
                                            File.Copy(detailFile.BARFilePath, destinationPath + "\\" + Path.GetFileName(detailFile.BARFilePath));

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;
                                            successCount++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // Counted again by the outer catch; the rethrow then ends
                                        // the loop.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The copy error becomes the run-level error for history.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    // Second delete of the same temp archive path.
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }
                            else
                            {
                                // Only pairs with an empty archive path land here.
                                failureCount++;
                            }
                        }
                    }
                }

                // Any failure means Failed, including a single missing temp part among many copied
                // ones; no failures means Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches rethrown copy errors, CopyDirectory failures and setup errors, and marks
                // the run Failed.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Folders the backup on shared.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up a whole folder to a shared network folder. It follows the local folder flow
            // up to the cancellation check, then logs in with NetworkHelper.Authenticate; a failed
            // login deletes every temp archive and throws. Any single failure makes the run
            // Failed.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;
            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                // The server, user and password are read once and reused for the login and for the
                // network clear helpers.
                var serverName = backupSet.Destination.SharedDriveServer;
                var sharedDriveUsername = backupSet.Destination.SharedDriveUsername;
                var sharedDrivePassword = backupSet.Destination.SharedDrivePassword;

                destinationPath = backupSet.Destination.DestinationPath;

                // Created with the service's own identity before the login below takes place.
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                string contentTempLocation = tempFolderLocation;

                // A missing source folder gives one entry with no pairs and failureCount 1, so
                // Failed.
                if (!Directory.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    // Both the entry and the run carry the full missing path as their error.
                    queueFile.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }

                else
                {
                    bool isCreated = false;

                    // The temp subfolder uses CurrentDateTime, so it shares its stamp with the
                    // date-wise destination folder.
                    contentTempLocation = Path.Combine(contentTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(contentTempLocation))
                    {
                        Directory.CreateDirectory(contentTempLocation);
                    }

                    // The source tree is snapshotted into temp before counting and archiving.
                    DirectoryHelper.CopyDirectory(backupSet.Source.SourcePath, contentTempLocation);

                    // TotalFiles and ActualDataSize are taken from the temp copy, across all
                    // subfolders.
                    var d = new DirectoryInfo(contentTempLocation);
                    backupFileInfo.TotalFiles = d.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    backupFileInfo.ActualDataSize = d.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    d = null;

                    // Shared folder backups archive with false and 0, like local ones.
                    isCreated = ZipHelper.AddToArchive(contentTempLocation, string.Empty, false, 0, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // All temp-root files starting with the archive's base name become copy
                        // entries.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Cancellation is checked before the login, so a cancelled run never touches
                    // the share.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // The login happens after archiving; a rejected login still costs a full
                    // archive pass.
                    if (NetworkHelper.Authenticate(serverName, sharedDriveUsername, sharedDrivePassword))
                    {
                        #region AutoDelete
                        // Remote clearing happens only after a successful login.
                        if (backupSet.AutoDelete)
                        {
                            History versioning = new History();
                            List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                            if (historyFiles != null && historyFiles.Count > 0)
                            {
                                if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                {
                                    // Date-wise clearing through the network helper, given the
                                    // same credentials as the login.
                                    DirectoryHelper.ClearNetworkDirectories(destinationPath, historyFiles, serverName, sharedDriveUsername, sharedDrivePassword);
                                }
                                else
                                {
                                    // Flat clearing through the network helper.
                                    DirectoryHelper.ClearNetworkDirectoryFiles(destinationPath, historyFiles, serverName, sharedDriveUsername, sharedDrivePassword);
                                }

                                versioning.UpdatehistoryFileStatus(historyFiles);
                            }
                        }
                        #endregion

                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles detailFile = queueDetailFile;

                            foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileset.Value))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileset.Value))
                                        {
                                            detailFile.FileName = fileset.Key;
                                            detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                            detailFile.Deleted = false;
                                            failureCount++;

                                            continue;
                                        }

                                        try
                                        {
                                            // Date-wise mode puts every part of this run into one
                                            // folder named by CurrentDateTime.
                                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                            {
                                                if (!Directory.Exists(subDestinationPath))
                                                {
                                                    // Created on the first part because the empty
                                                    // starting path fails the existence check.
                                                    subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                                    Directory.CreateDirectory(subDestinationPath);
                                                }

                                                var newFile = Path.GetFileName(detailFile.BARFilePath);
                                                // Text before the first hyphen plus the extension; a
                                                // name without a hyphen throws and ends the run as
                                                // Failed.
                                                newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                                File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;
                                                successCount++;
                                            }
                                            else
                                            {
                                                // Flat mode copies under the archive's temp name
                                                // using Path.Combine.
                                                File.Copy(detailFile.BARFilePath, Path.Combine(destinationPath, Path.GetFileName(detailFile.BARFilePath)));

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;
                                                successCount++;
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // Counted again in the outer catch before the method
                                            // catch marks the run Failed.
                                            failureCount++;
                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = exc.Message;
                                            detailFile.Deleted = false;

                                            LogHelper.WriteLog(exc);

                                            throw exc;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // The copy error is stored as the run-level error.
                                        failureCount++;
                                        backupFileInfo.Error = exc.Message;
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(fileset.Value);
                                    }
                                }
                                else
                                {
                                    failureCount++;
                                }
                            }
                        }
                    }

                    else
                    {
                        // Failed login: each pair is marked with the not-logged-in error, its temp
                        // archive deleted and a failure counted, then the throw below ends the
                        // run.
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            foreach (var fileset in queueDetailFile.TempDestBarFiles)
                            {
                                queueDetailFile.FileName = fileset.Key;
                                queueDetailFile.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", sharedDriveUsername);
                                queueDetailFile.Deleted = false;
                                DirectoryHelper.DeleteFile(fileset.Value);
                                failureCount++;
                            }
                        }

                        // Its message becomes backupFileInfo.Error in the method catch and so
                        // reaches history.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", sharedDriveUsername));
                    }
                }
                // Any failure gives Failed; all parts copied gives Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches the login exception, rethrown copy errors and setup errors.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Folders the backup on google.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up a whole folder to Google storage. The folder is snapshotted into temp,
            // counted, archived with the Google size setting, checked for cancellation, old
            // backups are optionally deleted through GoogleHelper, and each part is uploaded and
            // deleted from temp.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                CurrentDateTime = DateTime.Now;

                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                // Starts at the temp root and becomes the per-run subfolder once the source is
                // found.
                string contentTempLocation = tempFolderLocation;

                // A missing source gives an entry with no pairs and failureCount 1, so the run
                // ends Failed.
                if (!Directory.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);
                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    // Temp subfolder named by set Name and CurrentDateTime to the millisecond.
                    contentTempLocation = Path.Combine(contentTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(contentTempLocation))
                    {
                        Directory.CreateDirectory(contentTempLocation);
                    }

                    // The archive is built from this temp copy, not from the live source folder.
                    DirectoryHelper.CopyDirectory(backupSet.Source.SourcePath, contentTempLocation);

                    // Counts come from the temp copy across all subfolders; the tree is enumerated
                    // twice.
                    var d = new DirectoryInfo(contentTempLocation);
                    backupFileInfo.TotalFiles = d.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    backupFileInfo.ActualDataSize = d.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    d = null;

                    // Freshly loaded settings supply the size and are passed to every Upload call.
                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();
                    // true with settings.GoogleFileSize lets the archive come out as parts, each
                    // uploaded separately.
                    isCreated = ZipHelper.AddToArchive(contentTempLocation, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        // All temp-root matches on the archive's base name become upload entries.
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }
                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked before any remote deletion or upload.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // One helper instance for both the remote deletions and the uploads of this
                    // run.
                    GoogleHelper googleBAL = new GoogleHelper();

                    // Remote clearing, with the destination's security key, happens before the new
                    // parts are uploaded.
                    if (backupSet.AutoDelete)
                    {
                        History versioning = new History();
                        List<EHistoryFiles> hFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                        if (hFiles != null && hFiles.Count > 0)
                        {
                            if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                            {
                                googleBAL.DeleteDateWiseDirectories(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                            }

                            else
                            {
                                googleBAL.DeleteFiles(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                            }

                            versioning.UpdatehistoryFileStatus(hFiles);
                        }
                    }

                    // The first upload failure rethrows and ends the loop, leaving later parts in
                    // temp.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;
                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        // No timestamp is passed here; the database handlers use
                                        // an overload that takes one.
                                        googleBAL.Upload(backupSet, detailFile.BARFilePath, settings);

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;
                                        successCount++;
                                    }
                                    catch (Exception exc)
                                    {
                                        // Counted again by the outer catch; the method catch then
                                        // sets Failed.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The upload error becomes the run-level error for history.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }
                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }

                // Any failure gives Failed; every part uploaded gives Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }
                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches rethrown upload errors and setup errors such as a failed tree copy.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Folders the backup on FTP.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up a whole folder to an FTP server. The flow is the same as for a single file
            // to FTP: archive, cancellation check, connection test, optional remote clearing,
            // uploads, and a finally that deletes and counts any temp parts left over.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // Names the temp subfolder; no timestamp is passed to the FTP upload in this
                // handler.
                CurrentDateTime = DateTime.Now;

                // userName holds FTPServer, password holds FTPUsername and folderName holds
                // FTPPassword, with folderUrl holding FTPFolder; every FtpHelper call below takes
                // them in this order.
                var userName = backupSet.Destination.FTPServer;
                var password = backupSet.Destination.FTPUsername;
                var folderName = backupSet.Destination.FTPPassword;
                var folderUrl = backupSet.Destination.FTPFolder;

                // Temp root shared by all concurrent runs.
                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                string contentTempLocation = tempFolderLocation;

                // A missing source gives an entry with no pairs, so the leftover sweep has nothing
                // to delete and the run ends Failed.
                if (!Directory.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }
                else
                {
                    bool isCreated = false;

                    contentTempLocation = Path.Combine(contentTempLocation, backupSet.Name + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(contentTempLocation))
                    {
                        Directory.CreateDirectory(contentTempLocation);
                    }

                    // The archive is built from this temp copy of the whole tree.
                    DirectoryHelper.CopyDirectory(backupSet.Source.SourcePath, contentTempLocation);

                    var d = new DirectoryInfo(contentTempLocation);
                    backupFileInfo.TotalFiles = d.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    backupFileInfo.ActualDataSize = d.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    d = null;

                    // The freshly loaded settings give the FTP size and are passed to each Upload.
                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();
                    // true with settings.FtpFileSize; each resulting part becomes its own upload.
                    isCreated = ZipHelper.AddToArchive(contentTempLocation, string.Empty, true, settings.FtpFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked before the connection test.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    // Any exception inside, including a rethrown upload error, is logged and
                    // replaced by a remote-name message; the original text reaches only the log.
                    try
                    {
                        // When the test returns false the block body is skipped; the finally then
                        // deletes and counts every temp part, so the run ends Failed.
                        if (FtpHelper.TestFtpConnection(userName, password, folderName, folderUrl))
                        {
                            #region AutoDelete
                            // Remote clearing only after the connection test passes and before
                            // uploads.
                            if (backupSet.AutoDelete)
                            {
                                History versioning = new History();
                                List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                                if (historyFiles != null && historyFiles.Count > 0)
                                {
                                    if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                    {
                                        FtpHelper.DeleteDateWiseDirectories(userName, password, folderName, folderUrl, historyFiles);
                                    }

                                    else
                                    {
                                        FtpHelper.DeleteFiles(userName, password, folderName, folderUrl, historyFiles);
                                    }

                                    versioning.UpdatehistoryFileStatus(historyFiles);
                                }
                            }
                            #endregion

                            foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                            {
                                EQueueDetailFiles detailFile = queueDetailFile;

                                foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                                {
                                    if (!string.IsNullOrWhiteSpace(fileset.Value))
                                    {
                                        try
                                        {
                                            if (!File.Exists(fileset.Value))
                                            {
                                                detailFile.FileName = fileset.Key;
                                                detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                                detailFile.Deleted = false;
                                                failureCount++;

                                                continue;
                                            }

                                            try
                                            {
                                                // The bool in success is overwritten by the final
                                                // check; only an exception marks a part as failed.
                                                success = FtpHelper.Upload(backupSet, detailFile.BARFilePath, settings);

                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = string.Empty;
                                                detailFile.Deleted = false;

                                                successCount++;
                                            }
                                            catch (Exception exc)
                                            {
                                                // Counted here and in the outer catch; the rethrow
                                                // then meets the replacement catch below.
                                                failureCount++;
                                                detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                                detailFile.Error = exc.Message;
                                                detailFile.Deleted = false;

                                                LogHelper.WriteLog(exc);

                                                throw exc;
                                            }
                                            finally
                                            {
                                                DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            // Stored as the run-level error, then overwritten in
                                            // the method catch by the replacement exception's
                                            // message.
                                            failureCount++;
                                            backupFileInfo.Error = exc.Message;
                                            detailFile.FileName = fileset.Key;
                                            detailFile.Error = exc.Message;
                                            detailFile.Deleted = false;

                                            LogHelper.WriteLog(exc);

                                            throw exc;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(fileset.Value);
                                        }
                                    }
                                    else
                                        failureCount++;
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // The original FTP error survives only in this log entry.
                        LogHelper.WriteLog(exc);
                        // The message names FTPUsername as the remote name.
                        throw new Exception(string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername));
                    }
                    finally
                    {
                        // Must delete for next time generation
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            foreach (var fileset in queueDetailFile.TempDestBarFiles)
                            {
                                // Parts already uploaded were deleted by the inner finally, so
                                // only leftovers are marked and counted here.
                                if (File.Exists(fileset.Value))
                                {
                                    queueDetailFile.FileName = fileset.Key;
                                    queueDetailFile.Error = string.Format("The remote name could not be resolved: \"{0}\".", backupSet.Destination.FTPUsername);
                                    queueDetailFile.Deleted = false;
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                    failureCount++;
                                }
                            }
                        }
                    }
                }

                // No leftovers and no failures gives Passed; anything counted gives Failed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }
                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Catches the replacement FTP exception and setup errors.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// Folders the backup on email.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool FolderBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Backs up a whole folder by email. The folder is snapshotted into temp, counted,
            // archived with the email size setting, checked for cancellation, and each part is
            // sent as its own message to the destination address. There is no auto-delete for
            // email.
            bool success = false;
            int successCount = 0;
            int failureCount = 0;

            string outputZipFile = string.Empty;

            try
            {
                // Temp root shared by all concurrent runs.
                string tempFolderLocation = Settings.Instance.Data.TempFolderPath;
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueFile = null;

                string contentTempLocation = tempFolderLocation;

                // A missing source gives an entry with no pairs and failureCount 1, so Failed.
                if (!Directory.Exists(backupSet.Source.SourcePath))
                {
                    queueFile = new EQueueDetailFiles();
                    queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                    queueFile.BARFileName = string.Empty;
                    queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                    queueFile.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    backupFileInfo.Error = string.Format("Folder \"{0}\" not found.", backupSet.Source.SourcePath);
                    queueFile.Deleted = false;

                    queueDetail.Files.Add(queueFile);

                    failureCount++;
                }

                else
                {
                    bool isCreated = false;

                    // The stamp is taken from DateTime.Now directly, since this handler keeps no
                    // run timestamp.
                    contentTempLocation = Path.Combine(contentTempLocation, backupSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(contentTempLocation))
                    {
                        Directory.CreateDirectory(contentTempLocation);
                    }

                    // The source tree is copied into temp before it is counted and archived.
                    DirectoryHelper.CopyDirectory(backupSet.Source.SourcePath, contentTempLocation);

                    var d = new DirectoryInfo(contentTempLocation);
                    backupFileInfo.TotalFiles = d.EnumerateFiles("*", SearchOption.AllDirectories).Count();
                    backupFileInfo.ActualDataSize = d.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
                    d = null;

                    Settings settingsBAL = new Settings();
                    var settings = settingsBAL.Load();
                    // true with settings.EmailFileSize, so a large archive can arrive as several
                    // messages.
                    isCreated = ZipHelper.AddToArchive(contentTempLocation, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out outputZipFile, backupFileInfo);

                    if (isCreated)
                    {
                        string[] files = Directory.GetFiles(tempFolderLocation, Path.GetFileNameWithoutExtension(outputZipFile) + "*");
                        backupFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var zipFile in files)
                        {
                            queueFile = new EQueueDetailFiles();
                            queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueFile.BARFilePath = zipFile;
                            queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                            queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), zipFile));
                            queueFile.Error = string.Empty;
                            queueFile.Deleted = false;
                            queueDetail.Files.Add(queueFile);
                        }
                    }

                    else
                    {
                        queueFile = new EQueueDetailFiles();
                        queueFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueFile.BARFileName = Path.GetFileName(outputZipFile);
                        queueFile.FileName = Path.GetFileName(backupSet.Source.SourcePath);
                        queueFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(Path.GetFileName(backupSet.Source.SourcePath), string.Empty));
                        queueFile.Error = backupFileInfo.Error;
                        queueFile.Deleted = false;

                        queueDetail.Files.Add(queueFile);
                    }

                    // Checked before the SMTP configuration is loaded.
                    if (IsBackupCancelled(queueDetail))
                    {
                        foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                        {
                            EQueueDetailFiles qdFile = queueDetailFile;
                            qdFile.Error = "cancelled by user.";
                            DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                        }

                        queueDetail.Status = (byte)QueueStatus.Failed;
                        backupFileInfo.Error = "BackupSet is cancelled by user.";
                        return false;
                    }

                    //SMTP Configuration
                    SmtpConfiguration smtpConfiguration = new SmtpConfiguration();
                    // The SMTP settings are looked up by the destination's EmailFrom value.
                    var config = smtpConfiguration.Get(backupSet.Destination.EmailFrom);

                    // Only the recipient is set; the same object is reused for every part.
                    ENotification notification = new ENotification();
                    notification.To = backupSet.Destination.EmailID;

                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;
                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        // One message per part; the returned bool is overwritten
                                        // by the final check.
                                        success = EmailHelper.SendBackup(detailFile.BARFilePath, config, notification);

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;

                                        successCount++;
                                    }
                                    catch (Exception exc)
                                    {
                                        // Counted again by the outer catch before the method catch
                                        // sets Failed.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // The send error becomes the run-level error for history.
                                    failureCount++;
                                    backupFileInfo.Error = exc.Message;
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }

                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }

                // Any failure gives Failed; every part sent gives Passed.
                if (failureCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Catches send, copy and setup errors and marks the run Failed.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }
        #endregion

        #region SQL Backup

        /// <summary>
        /// SQLs the backup.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool SQLBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Creates the SQL Server backup first, then hands the result to the handler for the
            // destination. The destination handlers read queueDetail.Files without creating it, so
            // they depend on the backup call having filled that list.
            bool success = false;

            // Filled by the out parameter of the backup call and passed to every destination
            // handler except email.
            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // A result above zero means the backup step succeeded. The call receives the queue
                // entry and backupFileInfo, so the archive list and the size figures come from it.
                int isSuccessful = SqlBackupAndRestore.SqlBackup(backupSet, queueDetail, backupFileInfo, out CurrentDateTime);

                // A result of zero or less skips delivery: the method returns false and
                // queueDetail.Status keeps whatever value it had.
                if (isSuccessful > 0)
                {
                    // All five destination types are handled; any other value leaves success
                    // false.
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            success = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Shared:
                            success = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Google:
                            success = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.FTP:
                            success = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Email:
                            // Email delivery takes no timestamp.
                            success = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the run-level error is set here; queueDetail.Status is left to the
                // handlers.
                backupFileInfo.Error = exc.Message;
                success = false;
                LogHelper.WriteLog(exc);
            }

            // The destination handler's result, or false if the backup step failed or threw.
            return success;
        }

        /// <summary>
        /// SQLs the backup on local.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        /// <param name="CurrentDateTime">The current date time.</param>
        private bool SQLBackupOnLocal(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, DateTime CurrentDateTime)
        {
            // Delivers archive parts already produced by a database backup step to a local folder.
            // It checks cancellation first, creates the destination, optionally clears old backups
            // and copies each part. Unlike the file and folder handlers it can end Partial: some
            // parts delivered, some not.
            bool success = false;
            int successCount = 0, failureCount = 0;
            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;

            try
            {
                // Cancellation is checked before anything is delivered; the archives already made
                // by the backup step are deleted.
                if (IsBackupCancelled(queueDetail))
                {
                    // Each entry's BARFilePath, set by the backup step, is deleted from temp.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles qdFile = queueDetailFile;
                        qdFile.Error = "cancelled by user.";
                        DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                    }

                    queueDetail.Status = (byte)QueueStatus.Failed;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }

                // Created here if it is missing, along with any missing parent folders.
                destinationPath = backupSet.Destination.DestinationPath;

                // Create destination location if not exits
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                // Old backups are cleared before the new parts are copied.
                if (backupSet.AutoDelete)
                {
                    History versioning = new History();
                    List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                    if (historyFiles != null && historyFiles.Count > 0)
                    {
                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                        {
                            DirectoryHelper.ClearDirectories(destinationPath, historyFiles);
                        }

                        else
                        {
                            DirectoryHelper.ClearDirectoryFiles(destinationPath, historyFiles);
                        }

                        versioning.UpdatehistoryFileStatus(historyFiles);
                    }
                }

                // Each entry's pairs come from the backup step; an empty path counts as a failure.
                foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                {
                    EQueueDetailFiles detailFile = queueDetailFile;
                    foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                    {
                        // Pairs with an empty archive path skip straight to the failure count.
                        if (!string.IsNullOrWhiteSpace(fileset.Value))
                        {
                            try
                            {
                                // A part missing from temp is counted as a failure without ending
                                // the loop, which is what lets a run end Partial.
                                if (!File.Exists(fileset.Value))
                                {
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                    detailFile.Deleted = false;
                                    failureCount++;

                                    continue;
                                }

                                try
                                {
                                    if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                    {
                                        // Created on the first part; later parts reuse it.
                                        if (!Directory.Exists(subDestinationPath))
                                        {
                                            // Named from the timestamp the backup step returned,
                                            // to the second.
                                            subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                            Directory.CreateDirectory(subDestinationPath);
                                        }

                                        var newFile = Path.GetFileName(detailFile.BARFilePath);
                                        // Text before the first hyphen plus the extension; for a
                                        // name with no hyphen, Remove(-1) throws and the run ends
                                        // Failed.
                                        newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                        File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;
                                        successCount++;
                                    }

                                    else
                                    {
                                        // Flat mode keeps the temp name, joined with Path.Combine.
                                        File.Copy(detailFile.BARFilePath, Path.Combine(destinationPath, Path.GetFileName(detailFile.BARFilePath)));

                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = string.Empty;
                                        detailFile.Deleted = false;
                                        successCount++;
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // A failed copy is counted, rethrown and then counted again
                                    // below; the method catch ends the run Failed rather than
                                    // Partial.
                                    failureCount++;
                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                }
                            }
                            catch (Exception exc)
                            {
                                // The copy error becomes the run-level error shown in history.
                                backupFileInfo.Error = exc.Message;

                                detailFile.FileName = fileset.Key;
                                detailFile.Error = exc.Message;
                                detailFile.Deleted = false;
                                failureCount++;

                                LogHelper.WriteLog(exc);

                                throw exc;
                            }
                            finally
                            {
                                // Second delete of the same path after the inner finally.
                                DirectoryHelper.DeleteFile(fileset.Value);
                            }
                        }
                        else
                        {
                            // Counts pairs for which the backup step produced no archive.
                            failureCount++;
                        }
                    }
                }

                // Worked traces: 3 parts with 1 missing from temp gives 2 and 1, so Partial and
                // true; 0 delivered gives Failed; 3 of 3 gives Passed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else if (failureCount != 0)
                {
                    // Warning means some parts were delivered and some were missing or
                    // empty. The call still reports true.
                    queueDetail.Status = (byte)QueueStatus.Partial;
                    success = true;
                }
                else if (successCount > failureCount && failureCount == 0)
                {
                    // By the time this check is reached successCount is above zero and
                    // failureCount is zero, so it always holds.
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches rethrown copy errors and setup errors; the run is Failed.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// SQLs the backup on shared.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        /// <param name="CurrentDateTime">The current date time.</param>
        private bool SQLBackupOnShared(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, DateTime CurrentDateTime)
        {
            // Delivers database backup parts to a shared network folder, logging in before
            // copying. It uses the same three-way status as the local handler.
            bool success = false;
            int successCount = 0, failureCount = 0;

            string destinationPath = string.Empty;
            string subDestinationPath = string.Empty;
            try
            {
                // Cancellation is checked before any network work.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles qdFile = queueDetailFile;
                        qdFile.Error = "cancelled by user.";
                        DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                    }

                    queueDetail.Status = (byte)QueueStatus.Failed;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }

                // Read once; used by the clear helpers and by Authenticate.
                string serverName = backupSet.Destination.SharedDriveServer;
                var userName = backupSet.Destination.SharedDriveUsername;
                var password = backupSet.Destination.SharedDrivePassword;

                // Unlike the local handler, this one does not create the destination folder.
                destinationPath = backupSet.Destination.DestinationPath;

                // Here clearing runs before the login, relying on the network clear helpers' own
                // credentials; the file and folder shared handlers clear only after logging in.
                if (backupSet.AutoDelete)
                {
                    History versioning = new History();
                    List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                    if (historyFiles != null && historyFiles.Count > 0)
                    {
                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                        {
                            // Date-wise remote clearing.
                            DirectoryHelper.ClearNetworkDirectories(destinationPath, historyFiles, serverName, userName, password);
                        }

                        else
                        {
                            DirectoryHelper.ClearNetworkDirectoryFiles(destinationPath, historyFiles, serverName, userName, password);
                        }

                        versioning.UpdatehistoryFileStatus(historyFiles);
                    }
                }

                // A failed login marks every pair, deletes its temp part and throws, ending the
                // run Failed.
                if (NetworkHelper.Authenticate(serverName, userName, password))
                {
                    // Delivery loop with the same counting as the local database handler.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles detailFile = queueDetailFile;

                        foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileset.Value))
                            {
                                try
                                {
                                    if (!File.Exists(fileset.Value))
                                    {
                                        detailFile.FileName = fileset.Key;
                                        detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                        detailFile.Deleted = false;
                                        failureCount++;

                                        continue;
                                    }

                                    try
                                    {
                                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                                        {
                                            if (!Directory.Exists(subDestinationPath))
                                            {
                                                // One folder per run, named by the backup step's
                                                // timestamp to the second.
                                                subDestinationPath = destinationPath + "\\" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                                                Directory.CreateDirectory(subDestinationPath);
                                            }

                                            var newFile = Path.GetFileName(detailFile.BARFilePath);
                                            // Text before the first hyphen plus the extension.
                                            newFile = newFile.Remove(newFile.IndexOf('-')) + Path.GetExtension(detailFile.BARFilePath);
                                            File.Copy(detailFile.BARFilePath, subDestinationPath + "\\" + newFile);

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;
                                            successCount++;
                                        }

                                        else
                                        {
                                            // Flat mode keeps the temp archive name.
                                            File.Copy(detailFile.BARFilePath, Path.Combine(destinationPath, Path.GetFileName(detailFile.BARFilePath)));

                                            detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                            detailFile.Error = string.Empty;
                                            detailFile.Deleted = false;
                                            successCount++;
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        // Counted again in the outer catch; the rethrow ends the
                                        // run Failed.
                                        failureCount++;
                                        detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                        detailFile.Error = exc.Message;
                                        detailFile.Deleted = false;

                                        LogHelper.WriteLog(exc);

                                        throw exc;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Stored as the run-level error for history.
                                    backupFileInfo.Error = exc.Message;

                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;
                                    failureCount++;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(fileset.Value);
                                }
                            }
                            else
                            {
                                failureCount++;
                            }
                        }
                    }
                }
                else
                {
                    // Each pair, whether or not it has a path, is marked with the login error and
                    // counted before the throw.
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        foreach (var fileset in queueDetailFile.TempDestBarFiles)
                        {
                            queueDetailFile.FileName = fileset.Key;
                            queueDetailFile.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", userName);
                            queueDetailFile.Deleted = false;
                            DirectoryHelper.DeleteFile(fileset.Value);
                            failureCount++;
                        }
                    }

                    // Its message reaches history through the method catch.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", userName));
                }

                // Failure with nothing copied. Warning when some copied and some
                // failed. Success when none failed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else if (failureCount != 0)
                {
                    // Example: 4 parts with 1 missing from temp gives 3 and 1, so Partial.
                    queueDetail.Status = (byte)QueueStatus.Partial;
                    success = true;
                }
                else if (successCount > failureCount && failureCount == 0)
                {
                    // Always true at this point, since successCount is above zero and failureCount
                    // is zero.
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Catches the login exception and rethrown copy errors.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// SQLs the backup on google.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        /// <param name="CurrentDateTime">The current date time.</param>
        private bool SQLBackupOnGoogle(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, DateTime CurrentDateTime)
        {
            // Uploads database backup parts to Google storage, passing the backup step's timestamp
            // to each upload. It uses the same three-way status as the other database handlers.
            bool success = false;
            int successCount = 0, failureCount = 0;

            try
            {
                // Cancellation is checked before any remote deletion or upload.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles qdFile = queueDetailFile;
                        qdFile.Error = "cancelled by user.";
                        DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                    }

                    queueDetail.Status = (byte)QueueStatus.Failed;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }

                // One helper instance for the deletions and the uploads.
                GoogleHelper googleBAL = new GoogleHelper();

                // Old backups are cleared before the new parts are uploaded.
                if (backupSet.AutoDelete)
                {
                    History versioning = new History();
                    List<EHistoryFiles> hFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                    if (hFiles != null && hFiles.Count > 0)
                    {
                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                        {
                            // Date-wise clearing with the destination's security key.
                            googleBAL.DeleteDateWiseDirectories(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                        }

                        else
                        {
                            // Flat layouts are cleared with DeleteDirectories here, where the file
                            // and folder Google handlers call DeleteFiles.
                            googleBAL.DeleteDirectories(backupSet.Destination.GoogleDriveSecurityKey, hFiles);
                        }

                        versioning.UpdatehistoryFileStatus(hFiles);
                    }
                }

                // Loaded once and passed to every upload.
                Settings settingsBAL = new Settings();
                var settings = settingsBAL.Load();
                // A part missing from temp counts as a failure without stopping the loop.
                foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                {
                    EQueueDetailFiles detailFile = queueDetailFile;

                    foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                    {
                        if (!string.IsNullOrWhiteSpace(fileset.Value))
                        {
                            try
                            {
                                if (!File.Exists(fileset.Value))
                                {
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                    detailFile.Deleted = false;
                                    failureCount++;

                                    continue;
                                }

                                try
                                {
                                    // This overload also takes the backup step's timestamp, so
                                    // every part of a run is uploaded with the same time.
                                    googleBAL.Upload(backupSet, detailFile.BARFilePath, settings, CurrentDateTime);

                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = string.Empty;
                                    detailFile.Deleted = false;
                                    successCount++;
                                }
                                catch (Exception exc)
                                {
                                    // Counted again in the outer catch; the rethrow ends the run
                                    // Failed.
                                    failureCount++;
                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                }
                            }
                            catch (Exception exc)
                            {
                                // The upload error becomes the run-level error.
                                failureCount++;
                                backupFileInfo.Error = exc.Message;

                                detailFile.FileName = fileset.Key;
                                detailFile.Error = exc.Message;
                                detailFile.Deleted = false;

                                LogHelper.WriteLog(exc);

                                throw exc;
                            }
                            finally
                            {
                                DirectoryHelper.DeleteFile(fileset.Value);
                            }
                        }
                        else
                        {
                            // Counts pairs with no archive path.
                            failureCount++;
                        }
                    }
                }

                // Failure with nothing uploaded. Warning when some uploaded and some
                // failed. Success when none failed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else if (failureCount != 0)
                {
                    // Reached with some parts uploaded and some missing or empty.
                    queueDetail.Status = (byte)QueueStatus.Partial;
                    success = true;
                }
                else if (successCount > failureCount && failureCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Catches rethrown upload errors and setup errors.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// SQLs the backup on FTP.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        /// <param name="CurrentDateTime">The current date time.</param>
        private bool SQLBackupOnFTP(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, DateTime CurrentDateTime)
        {
            // Uploads database backup parts to an FTP server. Unlike the file and folder FTP
            // handlers, there is no connection test and no wrapper that renames errors, so an
            // upload exception keeps its own message.
            bool success = false;
            int successCount = 0, failureCount = 0;

            try
            {
                // userName holds FTPServer, password holds FTPUsername and folderName holds
                // FTPPassword, with folderUrl holding FTPFolder; the two delete calls below take
                // them in this order.
                var userName = backupSet.Destination.FTPServer;
                var password = backupSet.Destination.FTPUsername;
                var folderName = backupSet.Destination.FTPPassword;
                var folderUrl = backupSet.Destination.FTPFolder;

                // Checked before any FTP call.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles qdFile = queueDetailFile;
                        qdFile.Error = "cancelled by user.";
                        DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                    }

                    queueDetail.Status = (byte)QueueStatus.Failed;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }
                // Old backups are cleared before uploading; there is no prior connection test, so
                // an unreachable server fails here and the method catch takes over.
                if (backupSet.AutoDelete)
                {
                    History versioning = new History();
                    List<EHistoryFiles> historyFiles = versioning.ListHistoryFiles(backupSet.ID, ActionType.Backup, backupSet.DeletionPeriod);

                    if (historyFiles != null && historyFiles.Count > 0)
                    {
                        if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                        {
                            // The date-wise case uses the dedicated SQL variant
                            // DeleteSqlDateWiseDirectories.
                            FtpHelper.DeleteSqlDateWiseDirectories(userName, password, folderName, folderUrl, historyFiles);
                        }

                        else
                        {
                            // The flat case deletes directories rather than single files.
                            FtpHelper.DeleteDirectories(userName, password, folderName, folderUrl, historyFiles);
                        }

                        versioning.UpdatehistoryFileStatus(historyFiles);
                    }
                }

                // Loaded once and handed to every upload.
                Settings settingsBAL = new Settings();
                var settings = settingsBAL.Load();
                foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                {
                    EQueueDetailFiles detailFile = queueDetailFile;

                    foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                    {
                        if (!string.IsNullOrWhiteSpace(fileset.Value))
                        {
                            try
                            {
                                if (!File.Exists(fileset.Value))
                                {
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                    detailFile.Deleted = false;
                                    failureCount++;

                                    continue;
                                }

                                try
                                {
                                    // Passes the run timestamp. The bool stored in success is
                                    // overwritten by the final status checks.
                                    success = FtpHelper.Upload(backupSet, detailFile.BARFilePath, settings, CurrentDateTime);

                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = string.Empty;
                                    detailFile.Deleted = false;
                                    successCount++;
                                }
                                catch (Exception exc)
                                {
                                    // Counted again in the outer catch; the rethrow ends the run
                                    // Failed.
                                    failureCount++;
                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                }
                            }
                            catch (Exception exc)
                            {
                                // The FTP error text reaches history unchanged.
                                failureCount++;
                                backupFileInfo.Error = exc.Message;

                                detailFile.FileName = fileset.Key;
                                detailFile.Error = exc.Message;
                                detailFile.Deleted = false;

                                LogHelper.WriteLog(exc);

                                throw exc;
                            }
                            finally
                            {
                                // Second delete of the same temp path.
                                DirectoryHelper.DeleteFile(fileset.Value);
                            }
                        }
                        else
                            failureCount++;
                    }
                }

                // Failure with nothing uploaded. Warning when some uploaded and some
                // failed. Success when none failed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else if (failureCount != 0)
                {
                    // Some parts uploaded and some missing or empty, for example 2 and 1.
                    queueDetail.Status = (byte)QueueStatus.Partial;
                    success = true;
                }
                else if (successCount > failureCount && failureCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches rethrown upload errors and clearing failures.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }

        /// <summary>
        /// SQLs the backup on email.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool SQLBackupOnEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Mails database backup parts, one message each, using the SMTP configuration of the
            // destination's sender. There is no auto-delete and no timestamp; the status rules
            // match the other database handlers.
            bool success = false;
            int successCount = 0, failureCount = 0;

            try
            {
                // Checked before the SMTP configuration is loaded.
                if (IsBackupCancelled(queueDetail))
                {
                    foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                    {
                        EQueueDetailFiles qdFile = queueDetailFile;
                        qdFile.Error = "cancelled by user.";
                        DirectoryHelper.DeleteFile(qdFile.BARFilePath);
                    }

                    queueDetail.Status = (byte)QueueStatus.Failed;
                    backupFileInfo.Error = "BackupSet is cancelled by user.";
                    return false;
                }

                //SMTP Configuration
                SmtpConfiguration smtpConfiguration = new SmtpConfiguration();
                // The SMTP settings are looked up by EmailFrom.
                var config = smtpConfiguration.Get(backupSet.Destination.EmailFrom);

                // Only the recipient is set; the object is reused for every part.
                ENotification notification = new ENotification();
                notification.To = backupSet.Destination.EmailID;

                foreach (EQueueDetailFiles queueDetailFile in queueDetail.Files)
                {
                    EQueueDetailFiles detailFile = queueDetailFile;
                    foreach (KeyValuePair<string, string> fileset in detailFile.TempDestBarFiles)
                    {
                        if (!string.IsNullOrWhiteSpace(fileset.Value))
                        {
                            try
                            {
                                if (!File.Exists(fileset.Value))
                                {
                                    detailFile.FileName = fileset.Key;
                                    detailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileset.Key));
                                    detailFile.Deleted = false;
                                    failureCount++;

                                    continue;
                                }

                                try
                                {
                                    // The bool stored in success is overwritten by the final
                                    // checks; only an exception marks a part as failed.
                                    success = EmailHelper.SendBackup(detailFile.BARFilePath, config, notification);

                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = string.Empty;
                                    detailFile.Deleted = false;
                                    successCount++;
                                }
                                catch (Exception exc)
                                {
                                    // Counted again in the outer catch; the rethrow ends the run
                                    // Failed.
                                    failureCount++;
                                    detailFile.BARFileName = Path.GetFileName(detailFile.BARFilePath);
                                    detailFile.Error = exc.Message;
                                    detailFile.Deleted = false;

                                    LogHelper.WriteLog(exc);

                                    throw exc;
                                }
                                finally
                                {
                                    DirectoryHelper.DeleteFile(detailFile.BARFilePath);
                                }
                            }
                            catch (Exception exc)
                            {
                                // The send error becomes the run-level error for history.
                                failureCount++;
                                backupFileInfo.Error = exc.Message;

                                detailFile.FileName = fileset.Key;
                                detailFile.Error = exc.Message;
                                detailFile.Deleted = false;

                                LogHelper.WriteLog(exc);

                                throw exc;
                            }
                            finally
                            {
                                DirectoryHelper.DeleteFile(fileset.Value);
                            }
                        }
                        else
                        {
                            failureCount++;
                        }
                    }
                }

                // Failure with nothing sent. Warning when some sent and some failed.
                // Success when none failed.
                if (successCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    success = false;
                }

                else if (failureCount != 0)
                {
                    // Some parts sent and some missing or empty.
                    queueDetail.Status = (byte)QueueStatus.Partial;
                    success = true;
                }
                else if (successCount > failureCount && failureCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    success = true;
                }
            }

            catch (Exception exc)
            {
                // Catches send errors and setup errors.
                queueDetail.Status = (byte)QueueStatus.Failed;
                success = false;
                backupFileInfo.Error = exc.Message;
                LogHelper.WriteLog(exc);
            }

            return success;
        }
        #endregion

        #region Busy Backup
        /// <summary>
        /// Busies the backup.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        /// <returns></returns>
        private bool BusyBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Picks the backup step by DataSourceType: Access uses the Access path, and every
            // other value uses the SQL path.
            bool isSuccess = false;
            // Only DataSourceType.Access is tested; every other value, including any added later,
            // takes the SQL path.
            if (backupSet.Source.DataSourceType == DataSourceType.Access)
            {
                isSuccess = BusyBackupAccess(backupSet, queueDetail, backupFileInfo);
            }

            else
            {
                isSuccess = BusyBackupSQL(backupSet, queueDetail, backupFileInfo);
            }
            // Returns the chosen path's result unchanged.
            return isSuccess;
        }

        /// <summary>
        /// Busies the backup access.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool BusyBackupAccess(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Runs the Access variant of the Busy backup and delivers its output through the same
            // destination handlers as SQL Server backups, so it gets the same Partial rules.
            bool success = false;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // A result above zero means the backup step succeeded; it also returns the run
                // timestamp and fills the queue entry for the handlers.
                int isSuccessful = AccessBackupAndRestore.BusyBackup(backupSet, queueDetail, backupFileInfo, out CurrentDateTime);

                // Zero or less skips delivery and leaves Status unchanged.
                if (isSuccessful > 0)
                {
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            success = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Shared:
                            success = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Google:
                            success = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.FTP:
                            success = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Email:
                            // Email delivery takes no timestamp.
                            success = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Logs first, then records the message for history; Status is not changed here.
                LogHelper.WriteLog(exc);
                backupFileInfo.Error = exc.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Busies the backup SQL.
        /// </summary>
        /// <param name="backupSet">The backup set.</param>
        /// <param name="queueDetail">The queue detail.</param>
        /// <param name="backupFileInfo">The backup file info.</param>
        private bool BusyBackupSQL(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            // Runs the SQL Server variant of the Busy backup and routes its output through the
            // shared database destination handlers.
            bool success = false;

            DateTime CurrentDateTime = DateTime.MinValue;

            try
            {
                // Same contract as the Access variant: a positive result, an out timestamp and a
                // filled queue entry.
                int isSuccessful = SqlBackupAndRestore.BusyBackup(backupSet, queueDetail, backupFileInfo, out CurrentDateTime);

                // A non-positive result returns false without delivery.
                if (isSuccessful > 0)
                {
                    switch (backupSet.Destination.DestinationType)
                    {
                        case BackupDestination.Local:
                            success = SQLBackupOnLocal(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Shared:
                            success = SQLBackupOnShared(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Google:
                            success = SQLBackupOnGoogle(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.FTP:
                            success = SQLBackupOnFTP(backupSet, queueDetail, backupFileInfo, CurrentDateTime);
                            break;
                        case BackupDestination.Email:
                            success = SQLBackupOnEmail(backupSet, queueDetail, backupFileInfo);
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the run-level error and the result are set; Status is left to the handlers.
                backupFileInfo.Error = exc.Message;
                success = false;
                LogHelper.WriteLog(exc);
            }

            return success;
        }
        #endregion
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
