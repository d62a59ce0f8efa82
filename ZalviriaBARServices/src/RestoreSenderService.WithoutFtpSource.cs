/*
 * Restores one queued restore set at a time: it copies the set's archive file into a temporary
 * folder, extracts it, and places each extracted file at the destination, which is a local folder,
 * a shared drive path, an Access data folder or a SQL Server restore.
 * SendRestoreSetFromQueueProcess reads the pending restore queue and starts SendRestoreSet for
 * each entry through an asynchronous delegate, with RestoreCompleting as the callback.
 * SendRestoreSet loads the restore set and picks a dispatcher by the queue entry's source type
 * (local, shared or Google). That dispatcher picks a worker by destination type, and the worker
 * rebuilds queueDetail.Files, sets queueDetail.Status and returns whether the restore succeeded.
 * Afterwards a notification email may be sent, and MoveRestoreSetQueueToHistory writes a history
 * record and removes the queue row. One ERestoreFileInfo per run carries the sizes, the file count
 * and the last error from the worker to the email and history steps.
 */
using Zalviria.BAR.Cloud;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// Holds no fields, so each asynchronous SendRestoreSet call works only on its own queue entry,
    /// restore set and ERestoreFileInfo. Several restores can run at once on one instance without
    /// sharing state through this class.
    /// </summary>
    public class RestoreSenderService : IDisposable
    {
        #region declaration
        /// <summary>
        /// Has the same signature as SendRestoreSet, so SendRestoreSetFromQueueProcess can start
        /// that method with BeginInvoke and RestoreCompleting can collect its bool result with
        /// EndInvoke.
        /// </summary>
        delegate bool DSendRestoreSet(EQueueDetail queueDetail);
        /// <summary>
        /// Wraps RestoreSetFailed so a failure, whether from listing the queue or from finishing an
        /// asynchronous restore, reaches the logger through one path.
        /// </summary>
        private delegate void DRestoreFailed(Exception ex);
        /// <summary>
        /// Wraps RestoresetSucceeded, which RestoreCompleting calls after EndInvoke returns without
        /// throwing.
        /// </summary>
        private delegate void DRestoreSucceeded(string restoreName);
        #endregion
        /// <summary>
        /// Has nothing to release because the class keeps no resources, so callers can wrap the
        /// service in a using block at no cost.
        /// </summary>
        public void Dispose()
        {
        }
        /// <summary>
        /// Turns a finished queue entry into a history record and then deletes the queue row. It
        /// copies the entry's set, source and destination fields, its final Status and every
        /// per-file entry, and takes the run's last error from restoreFileInfo. SendRestoreSet
        /// calls it from a finally block, so it runs after every restore attempt, including ones
        /// whose dispatcher did nothing.
        /// </summary>
        void MoveRestoreSetQueueToHistory(EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            EHistory history = null;
            History historyBAL = new BAL.History();

            history = new EHistory();
            history.SetName = queueDetail.SetName;
            history.SetID = queueDetail.SetID;
            history.Status = queueDetail.Status;
            history.SourceType = queueDetail.SourceType;
            history.SourceLocation = queueDetail.SourceLocation;
            history.DestinationType = queueDetail.DestinationType;
            history.DestinationLocation = queueDetail.DestinationLocation;
            // Stamps the history with the local time at which the record is written. That is after
            // CompletedOn is set and after any email is sent, not the time the restore started.
            history.Date = DateTime.Now;
            // History rows are shared with other action types, so the enum is stored as a byte
            // that marks this row as a restore.
            history.ActionType = (byte)ActionType.Restore;
            // Takes the run-level error, which is the message of the last exception caught by the
            // worker, or whatever the extraction step left there. It stays at its initial value
            // when the run raised nothing.
            history.Error = restoreFileInfo.Error;
            history.TriggerType = queueDetail.TriggerType;

            // Copies each per-file entry the worker built into queueDetail.Files, keeping its own
            // error text. The temporary paths in TempDestRestoreFiles and RestoreFilePath are not
            // carried into history.
            foreach (var item in queueDetail.Files)
            {
                EHistoryFiles hisFile = new EHistoryFiles();
                hisFile.RestoreFileName = item.RestoreFileName;
                hisFile.FileName = item.FileName;
                hisFile.Deleted = item.Deleted;
                hisFile.Error = item.Error;
                history.Files.Add(hisFile);
            }

            // The history is saved before the queue row is deleted. If Save throws, the exception
            // leaves this method before DeleteQueue runs, so the entry stays in the queue rather
            // than being lost with no history record.
            history.ID = historyBAL.Save(history);

            // QueueDetail is disposable, so the using block releases it as soon as the delete is
            // done.
            using (QueueDetail bal = new QueueDetail())
            {
                bal.DeleteQueue(queueDetail.ID);
            }
        }
        /// <summary>
        /// Dispatcher for archives read straight from a local path. It sends the restore to the
        /// worker for the set's destination type and reduces any escaping exception to a logged
        /// false. A destination type outside the four cases matches no branch, so the method
        /// returns false without touching queueDetail.
        /// </summary>
        bool LocalRestore(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            try
            {
                switch (restoreSet.Destination.DestinationType)
                {
                    case RestoreDestination.LocalDirectory:
                        isSucceeded = LocalRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SharedDrive:
                        isSucceeded = LocalRestoreOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SQLServer:
                        isSucceeded = LocalRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    // The Access destination type goes to LocalRestoreOnBusy, which splits again
                    // on Destination.DataSourceType into a plain file copy or a SQL restore.
                    case RestoreDestination.Access:
                        isSucceeded = LocalRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The workers catch their own exceptions, so this catch mostly covers failures in
                // reading restoreSet.Destination. It logs and keeps isSucceeded false, and
                // SendRestoreSet then takes the failure email path.
                LogHelper.WriteLog(ex);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a locally stored archive into a local folder. The archive is copied into a
        /// time-stamped temporary folder and extracted into the temp root. Each extracted file
        /// becomes one queueDetail.Files entry and is then copied into Destination.DestinationPath,
        /// replacing any file of the same name. The counters of copied and failed files decide
        /// queueDetail.Status and the return value. Every temporary folder this run created is
        /// removed in the finally block.
        /// </summary>
        bool LocalRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            // Declared outside the try so the finally block can see it. It stays empty until
            // extraction reports a folder, and Directory.Exists on an empty string returns false,
            // so cleanup is skipped when extraction never ran.
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            // Remembers the time-stamped folder holding the archive copy so the finally block can
            // delete it. Of the workers in this class, only this one removes that folder.
            string tempArchiveDirectory = string.Empty;
            try
            {
                // Extraction target root. ZipHelper.ExtractFile reports the actual subfolder it
                // extracted into through its out parameter.
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                // Replaces whatever file list the queue entry was loaded with. After this, Files
                // holds only entries for this run, and those are what history records.
                queueDetail.Files = new List<EQueueDetailFiles>();
                restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                EQueueDetailFiles queueDetailFile = null;
                // The destination folder is created before anything else, so even a run whose
                // archive turns out to be missing leaves the folder in place.
                if (!Directory.Exists(restoreDirectoryPath))
                {
                    Directory.CreateDirectory(restoreDirectoryPath);
                }

                string tempRestoreDirectoryForFiles = string.Empty;
                // A second temp lookup that serves as the base for the archive copy. It gets a
                // per-run subfolder further down.
                tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // A missing archive is recorded as a single file entry carrying a "not found"
                // error. In this method the counting loop and the status decision sit inside the
                // else branch, so this path neither counts nor sets Status, and the method returns
                // false.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    // The empty key marks an entry with no extracted file behind it. The copy
                    // loops in this class count such a pair as a failure instead of trying to copy
                    // it.
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    // Builds a per-run subfolder named after the set plus a timestamp down to
                    // milliseconds. For a set named "Payroll" that is "Payroll-" followed by year,
                    // month, day, hour, minute, second and millisecond joined by hyphens. Two runs
                    // of the same set therefore land in different folders unless they start within
                    // the same millisecond.
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    tempArchiveDirectory = tempRestoreDirectoryForFiles;

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    // The path is joined with a literal backslash instead of Path.Combine, so this
                    // only forms a valid path on Windows.
                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    // File.Copy without the overwrite flag throws if the target already exists.
                    // The fresh timestamped folder above is what keeps the target name unused.
                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    // One archive per restore set, so the total is always 1 here, however many
                    // files the archive holds.
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    // Records the archive's size on disk before extraction. It is measured on the
                    // source path, not on the temporary copy, although both have the same length.
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extracts the temporary copy into the temp root and reports the folder it
                    // wrote to. restoreFileInfo is passed in, and the failure entry below copies
                    // restoreFileInfo.Error, so a failed extraction's reason is expected to arrive
                    // there.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        // Directory.GetFiles with only a path returns the top-level files, so
                        // anything the archive placed in subfolders is neither measured nor
                        // restored.
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        // Sums the extracted file sizes. Files of 5,000 and 3,000 bytes extracted
                        // from a 2,048-byte archive give ActualDataSize 8,000 next to
                        // CompressedDataSize 2,048.
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        // Each extracted file gets its own entry with exactly one pair: the key is
                        // the extracted file's full path and the value is the archive's file name.
                        // Every entry's FileName is the archive name, not the extracted file's
                        // name.
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        // Extraction failed, so a single entry is recorded with an empty key and
                        // the extraction error. Its RestoreFileName is the last segment of
                        // whatever folder path extraction reported, which is empty if it reported
                        // none.
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Walks the entries built above, one pair per entry. With 3 extracted files
                    // this makes 3 copy attempts; after an extraction failure it makes a single
                    // pass that only counts a failure.
                    foreach (var file in queueDetail.Files)
                    {
                        // Points queueDetailFile at the entry being processed, so the status
                        // fields written below land on that entry and not on the last one created.
                        queueDetailFile = file;
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            // Only a pair with a real extracted path is copied. An empty key, as
                            // left by an extraction failure, drops to the else branch and counts
                            // as one failure.
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    // The extracted file disappeared between listing and copying.
                                    // The entry is marked "not found", counted as failed and
                                    // skipped, and the outer finally still runs but finds no file
                                    // to delete.
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // The target keeps the extracted file's name, directly
                                        // under the destination folder.
                                        string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                        // An older copy is deleted first because File.Copy without
                                        // overwrite throws when the target exists. If the delete
                                        // itself fails, for example on a locked file, the catch
                                        // below records it as a copy failure.
                                        if (File.Exists(restoreFileName))
                                        {
                                            File.Delete(restoreFileName);
                                        }
                                        File.Copy(file.RestoreFilePath, restoreFileName);
                                        // On success the entry's RestoreFileName becomes the
                                        // extracted file's name. FileName keeps the archive name
                                        // set when the entry was built.
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Records the copy error on the entry, logs it and
                                        // rethrows. The outer catch then overwrites FileName with
                                        // the full extracted path, counts the failure a second
                                        // time and throws again to the method's catch, which sets
                                        // Status to Failed. The first failing file therefore ends
                                        // the loop, and later files are not copied.
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Runs after both success and failure: the extracted file
                                        // is removed through SharedNetworkHelper and then through
                                        // File.Delete, so no restored data stays in the temp
                                        // folder.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Sets the run-level error reported by history and email to
                                    // this file's exception message before it is rethrown, and the
                                    // method's catch sets it again from the same exception.
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // The key and RestoreFilePath hold the same path for every
                                    // entry built from an extracted file, so the file is usually
                                    // gone by now. This check only acts if the inner finally was
                                    // skipped, as on the "not found" path.
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                // A pair with an empty key counts as one failure. After an
                                // extraction failure that makes countFailed 1 and countSucceeded
                                // 0, so the checks below mark the run Failed.
                                countFailed++;
                            }
                        }
                    }

                    // Two separate checks decide the outcome. If 3 files are copied (3 succeeded,
                    // 0 failed), the second check sets Succeeded and returns true. If extraction
                    // fails (0 succeeded, 1 failed), the first sets Failed. If 2 files are copied
                    // and 1 was not found (2 and 1), neither check fires, so the method returns
                    // false and Status keeps the value the queue entry arrived with.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                // Reached by any exception in the body, including a copy failure rethrown from the
                // loop. It marks the run Failed and stores the message as the run-level error.
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // The extraction folder is emptied through SharedNetworkHelper and then deleted
                // recursively. This runs whether the method succeeded, failed or threw, as long as
                // extraction produced a folder.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
                // Removes the folder holding the archive copy. It is still empty if the run
                // stopped before that folder was chosen, so Directory.Exists skips the delete
                // then.
                if (Directory.Exists(tempArchiveDirectory))
                {
                    Directory.Delete(tempArchiveDirectory, true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a locally stored archive onto a shared drive path. Preparation and extraction
        /// match LocalRestoreOnLocal, but before any copy the destination's server credentials are
        /// checked with SharedNetworkHelper.IsUserLoggedOn. A failed check marks every entry and
        /// throws. The status checks here sit after the if/else, so a missing archive also reaches
        /// them.
        /// </summary>
        bool LocalRestoreOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFile = null;
                // These are the destination's shared drive credentials. They are read up front but
                // only used once extraction has produced the file list.
                string sharedServer = restoreSet.Destination.SharedDriveServer;
                string sharedUser = restoreSet.Destination.SharedDriveUsername;
                string sharedPassword = restoreSet.Destination.SharedDrivePassword;
                restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                // Base for the per-run archive copy folder. Unlike LocalRestoreOnLocal, this
                // method does not delete that folder in its finally block.
                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // A missing archive counts as one failure here. With countSucceeded 0 and
                // countFailed 1, the checks after the if/else mark the run Failed and the method
                // returns false.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    countFailed++;
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    // Same timestamped subfolder scheme as LocalRestoreOnLocal, so repeated runs
                    // of a set do not collide on the archive copy's name.
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extracts into the temp root. The folder it reports is stored so the finally
                    // block can clear it even if the credential check below fails.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // The destination credentials are checked after extraction, so a failed check
                    // still leaves extracted files behind. Those are removed by the finally block,
                    // which clears the whole extraction folder.
                    if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                    {
                        // The per-file loop matches the local variant: replace, copy, delete the
                        // extracted file, and stop on the first copy exception. The destination
                        // folder is not created here, so File.Copy throws
                        // DirectoryNotFoundException if DestinationPath does not already exist.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileNames.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileNames.Key))
                                        {
                                            queueDetailFile.FileName = fileNames.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // Joins the shared destination path and the extracted
                                            // file's name with a backslash, so DestinationPath is
                                            // expected without a trailing separator to avoid a
                                            // doubled one.
                                            string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                            if (File.Exists(restoreFileName))
                                            {
                                                File.Delete(restoreFileName);
                                            }
                                            File.Copy(file.RestoreFilePath, restoreFileName);
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Always removes the extracted file after the attempt,
                                            // so a retry needs a new extraction.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileNames.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Removes the extracted file by its key path if the inner
                                        // finally did not get to it.
                                        if (File.Exists(fileNames.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileNames.Key);
                                            File.Delete(fileNames.Key);
                                        }
                                    }
                                }
                                else
                                {
                                    countFailed++;
                                }
                            }

                        }
                    }
                    else
                    {
                        // The destination credentials failed. Every pair is counted as failed and
                        // its entry gets the "not logged in" error, with FileName set to the
                        // pair's key, so history lists each file against that message.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                var temp = fileNames;
                                file.FileName = temp.Key;
                                file.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.",restoreSet.Destination.SharedDriveUsername);
                                file.Deleted = false;
                                File.Delete(temp.Value);
                                countFailed++;
                            }
                        }

                        // Throws so the method's catch marks the run Failed and copies this
                        // message into restoreFileInfo.Error, which history and the failure email
                        // then show.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                    }
                }

                // Placed after the if/else, so the missing-archive path's count reaches it too. A
                // full copy (n, 0) returns true, and any run with no copied file returns false.
                if (countSucceeded == 0)
                {
                    queueDetail.Status = (byte)DataStatus.Failed;
                    isSucceeded = false;
                }
                if (countFailed == 0)
                {
                    queueDetail.Status = (byte)DataStatus.Succeeded;
                    isSucceeded = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Only the extraction folder is cleaned here. The archive copy folder stays in the
                // temp location.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted, true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a locally stored archive into SQL Server. Each extracted file is handed to
        /// SqlBackupAndRestore, which first calls DeleteExistingDatabase and then RestoreSQLBackup
        /// for it, and no file is copied to a folder. Preparation, counting and cleanup follow
        /// LocalRestoreOnLocal, except that the archive copy folder is not deleted.
        /// </summary>
        bool LocalRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Creates the extraction root if GetTempDirectory returned a path that does not
                // exist yet, so extraction has a place to write.
                if (!Directory.Exists(tempRestoreDirectory))
                {
                    DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // A missing archive is recorded as one "not found" entry. The counting and status
                // logic sit inside the else branch, so this path returns false without setting
                // Status.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // The extracted files are database backup input for the SQL step below, so
                    // their count decides how many restores run.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Each extracted file is restored in turn. The first restore that throws ends
                    // the loop through the rethrow chain, so later backups in the archive are not
                    // attempted.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // A new SqlBackupAndRestore is created for each file, so
                                        // nothing carries over between restores of different
                                        // backup files from the same archive.
                                        SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                        // DeleteExistingDatabase is called before RestoreSQLBackup
                                        // with the same restore set and file. If the delete step
                                        // throws, the restore is not attempted and the file is
                                        // counted as failed.
                                        sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                        sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The extracted backup file is removed after its restore
                                        // attempt, whether the restore succeeded or not.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }
                    // Same two-check outcome as the file-copy workers: every backup restored gives
                    // Succeeded, none restored gives Failed, and a mix leaves Status unchanged and
                    // returns false.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Clears and deletes the extraction folder, which removes any backup files left
                // after the loop stopped early.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Splits Access-type destinations by Destination.DataSourceType: an Access data source is
        /// a file copy into the Access data folder, and anything else goes through the SQL restore
        /// path that filters extracted files by extension.
        /// </summary>
        bool LocalRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
            {
                isSucceeded = LocalRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                isSucceeded = LocalRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a locally stored archive into Destination.AccessDataDirectory. It has the same
        /// structure as LocalRestoreOnLocal: extract to temp, then copy each file into the Access
        /// folder, replacing same-named files, and count the results. The Access folder is created
        /// up front. The archive copy folder is not deleted at the end.
        /// </summary>
        bool LocalRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // restoreDirectoryPath holds the Access data folder. The copy step below reads
                // Destination.AccessDataDirectory again directly, which gives the same value.
                restoreDirectoryPath = restoreSet.Destination.AccessDataDirectory;
                if (!Directory.Exists(restoreDirectoryPath))
                {
                    Directory.CreateDirectory(restoreDirectoryPath);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // A missing archive is recorded but not counted, because the status checks live
                // inside the else branch.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extraction result and reported folder drive everything below. On failure a
                    // single empty-key entry is recorded and counted as failed.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Copies each extracted file into the Access data folder. Any copy exception
                    // stops the loop and marks the run Failed through the method's catch.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // A file already in the Access folder with the same name
                                        // is deleted and then replaced. If another process holds
                                        // it open, the delete throws and the run fails on that
                                        // file.
                                        string restoreFileName = restoreSet.Destination.AccessDataDirectory + @"\" + Path.GetFileName(file.RestoreFilePath);
                                        if (File.Exists(restoreFileName))
                                        {
                                            File.Delete(restoreFileName);
                                        }
                                        File.Copy(file.RestoreFilePath, restoreFileName);
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The extracted copy is removed after each attempt through
                                        // both the shared-network helper and File.Delete.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }
                    // All copies done and none failed gives Succeeded; no copies gives Failed.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Removes the extraction folder and anything left in it.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// SQL restore path for Access-type destinations whose data source is not Access. It
        /// matches LocalRestoreOnSql except that extracted files whose extension ends in "CS" are
        /// deleted before the restore loop and never passed to SqlBackupAndRestore.
        /// </summary>
        bool LocalRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Makes sure the extraction root exists before ZipHelper writes into it.
                if (!Directory.Exists(tempRestoreDirectory))
                {
                    DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // Missing archive: one "not found" entry, no counting, false returned.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extraction into the temp root, as in the other workers.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        // The size is summed before the extension filter below, so ActualDataSize
                        // includes the bytes of files that are then deleted and not restored.
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            // Path.GetExtension keeps the leading dot and EndsWith is
                            // case-sensitive here. An extension of ".BCS" ends with "CS" and is
                            // dropped, while ".cs" does not match. Dropped files get no entry, so
                            // they count neither as success nor as failure.
                            if (Path.GetExtension(item).EndsWith("CS"))
                            {
                                File.Delete(item);
                                continue;
                            }
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Restores the remaining files one by one through the delete-then-restore
                    // pair. The first exception ends the loop.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // A fresh helper per file, as in LocalRestoreOnSql.
                                        SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                        sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                        sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The backup file is deleted whether or not its restore
                                        // worked.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }
                    // If every extracted file was filtered out, no entry exists and both counters
                    // stay 0. Both checks then run, the second one last, so the run ends
                    // Succeeded.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Cleans up the extraction folder, including any files left behind by an early
                // stop.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }

        /// <summary>
        /// Dispatcher for archives whose source is a shared drive. It mirrors LocalRestore, but
        /// every worker it reaches first checks the source server's credentials and throws when
        /// that check fails. An unmatched destination type returns false.
        /// </summary>
        bool SharedRestore(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            try
            {
                switch (restoreSet.Destination.DestinationType)
                {
                    case RestoreDestination.LocalDirectory:
                        isSucceeded = SharedRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SharedDrive:
                        // SharedRestoreeOnShared is used under its name as it stands.
                        isSucceeded = SharedRestoreeOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SQLServer:
                        isSucceeded = SharedRestoreRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.Access:
                        // Access-type destinations go to SharedRestoreOnBusy, which splits on
                        // DataSourceType.
                        isSucceeded = SharedRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores an archive on a shared source into a local folder. The whole restore runs only
        /// when SharedNetworkHelper.IsUserLoggedOn accepts the source server credentials, and
        /// otherwise an exception marks the run Failed. Inside, the steps are those of
        /// LocalRestoreOnLocal: copy the archive, extract it, copy each file into DestinationPath,
        /// count, and clean up the extraction folder.
        /// </summary>
        bool SharedRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                // These are the source credentials, because here the archive itself sits on the
                // shared drive.
                string sharedServer = restoreSet.Source.SharedDriveServer;
                string sharedUser = restoreSet.Source.SharedDriveUsername;
                string sharedPassword = restoreSet.Source.SharedDrivePassword;
                // Gates every file system step, including creating the local destination folder. A
                // failed check therefore leaves no new folders behind.
                if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                {
                    if (!Directory.Exists(restoreDirectoryPath))
                    {
                        Directory.CreateDirectory(restoreDirectoryPath);
                    }

                    string tempRestoreDirectoryForFiles = string.Empty;
                    // The archive copy folder is placed inside the extraction temp root, not under
                    // a second GetTempDirectory call as the local workers do.
                    tempRestoreDirectoryForFiles = tempRestoreDirectory;
                    // Checked only after the credential check, so a "not found" here means the
                    // path was missing even with the source reachable. This path is not counted
                    // and the method returns false.
                    if (!File.Exists(restoreSet.Source.SourcePath))
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = string.Empty;
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }
                    else
                    {
                        bool extarctedSucceeded = false;
                        tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                        if (!Directory.Exists(tempRestoreDirectoryForFiles))
                        {
                            Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                        }

                        string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                        File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                        restoreFileInfo.TotalFiles = 1;
                        FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                        restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                        fInfoTemp = null;
                        // Extracts from the local temporary copy, so the shared source is read
                        // only once, by the File.Copy above.
                        extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                        if (extarctedSucceeded)
                        {
                            string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                            restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                            foreach (var item in files)
                            {
                                queueDetailFile = new EQueueDetailFiles();
                                queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFile.RestoreFilePath = item;
                                queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                                queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                                queueDetailFile.Error = string.Empty;
                                queueDetailFile.Deleted = false;
                                queueDetail.Files.Add(queueDetailFile);
                            }
                        }
                        else
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = restoreFileInfo.Error;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }

                        // Copy loop into the local destination. The first copy exception ends it
                        // through the rethrow chain.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileNames.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileNames.Key))
                                        {
                                            queueDetailFile.FileName = fileNames.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // The target is the extracted file's name under the
                                            // local destination folder.
                                            string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                            if (File.Exists(restoreFileName))
                                            {
                                                File.Delete(restoreFileName);
                                            }
                                            File.Copy(file.RestoreFilePath, restoreFileName);
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Removes the extracted file after each attempt.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileNames.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;

                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(fileNames.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileNames.Key);
                                            File.Delete(fileNames.Key);
                                        }
                                    }

                                }
                                else
                                {
                                    countFailed++;
                                }
                            }

                        }
                        // These checks sit inside the else branch, so only runs that reached
                        // extraction set Status here.
                        if (countSucceeded == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Failed;
                            isSucceeded = false;
                        }
                        if (countFailed == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Succeeded;
                            isSucceeded = true;
                        }
                    }
                }
                else
                {
                    // The source credentials failed. The exception goes to the method's catch,
                    // which sets Status to Failed and stores this message as the run error.
                    // queueDetail.Files stays empty, so history records no file entries.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup. On the credential-failure path the folder variable is
                // still empty and nothing is deleted.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores an archive from one shared drive onto another. Two credential checks are
        /// involved: the source server's before any work and the destination server's after
        /// extraction. Either failure ends in an exception that the method's catch turns into a
        /// Failed status.
        /// </summary>
        bool SharedRestoreeOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // The source share's credentials gate the whole method.
                string sharedServer = restoreSet.Source.SharedDriveServer;
                string sharedUser = restoreSet.Source.SharedDriveUsername;
                string sharedPassword = restoreSet.Source.SharedDrivePassword;
                if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                {
                    // The destination share's credentials are read only once the source check has
                    // passed.
                    string sharedServer1 = restoreSet.Destination.SharedDriveServer;
                    string sharedUser1 = restoreSet.Destination.SharedDriveUsername;
                    string sharedPassword1 = restoreSet.Destination.SharedDrivePassword;
                    restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                    // The archive copy folder is built inside the extraction temp root, as in
                    // SharedRestoreOnLocal.
                    string tempRestoreDirectoryForFiles = tempRestoreDirectory;
                    // A missing archive counts as one failure. The status checks below sit after
                    // the if/else, so the run ends Failed.
                    if (!File.Exists(restoreSet.Source.SourcePath))
                    {
                        countFailed++;
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = string.Empty;
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }
                    else
                    {
                        bool extarctedSucceeded = false;
                        tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                        if (!Directory.Exists(tempRestoreDirectoryForFiles))
                        {
                            Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                        }

                        string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                        File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                        restoreFileInfo.TotalFiles = 1;
                        FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                        restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                        fInfoTemp = null;
                        // Extracts into the temp root. Only a successful extraction yields entries
                        // that the copy loop can act on.
                        extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                        if (extarctedSucceeded)
                        {
                            string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                            restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                            foreach (var item in files)
                            {
                                queueDetailFile = new EQueueDetailFiles();
                                queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFile.RestoreFilePath = item;
                                queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                                queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                                queueDetailFile.Error = string.Empty;
                                queueDetailFile.Deleted = false;
                                queueDetail.Files.Add(queueDetailFile);
                            }
                        }
                        else
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = restoreFileInfo.Error;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }

                        // The destination share is checked after extraction. On failure every
                        // entry is marked with the not-logged-in error before the method throws.
                        if (SharedNetworkHelper.IsUserLoggedOn(sharedServer1, sharedUser1, sharedPassword1))
                        {
                            foreach (var file in queueDetail.Files)
                            {
                                foreach (var fileNames in file.TempDestRestoreFiles)
                                {
                                    // Takes a local copy of the pair, so the rest of the loop body
                                    // reads from that copy.
                                    var fileName = fileNames;
                                    if (!string.IsNullOrWhiteSpace(fileName.Key))
                                    {
                                        try
                                        {
                                            if (!File.Exists(fileName.Key))
                                            {
                                                queueDetailFile.FileName = fileName.Value;
                                                queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileName.Value));
                                                queueDetailFile.Deleted = false;
                                                countFailed++;
                                                continue;
                                            }
                                            try
                                            {
                                                // Targets the destination share's path plus the
                                                // extracted file's name. An existing file of that
                                                // name is removed first, as elsewhere.
                                                string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                                if (File.Exists(restoreFileName))
                                                {
                                                    File.Delete(restoreFileName);
                                                }
                                                File.Copy(file.RestoreFilePath, restoreFileName);
                                                queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                                queueDetailFile.Error = string.Empty;
                                                queueDetailFile.Deleted = false;
                                                countSucceeded++;
                                            }
                                            catch (Exception ex)
                                            {
                                                countFailed++;
                                                queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                                queueDetailFile.Error = ex.Message;
                                                queueDetailFile.Deleted = false;
                                                LogHelper.WriteLog(ex);
                                                throw ex;
                                            }
                                            finally
                                            {
                                                // The extracted file is deleted after each copy
                                                // attempt, successful or not.
                                                SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                                File.Delete(file.RestoreFilePath);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            restoreFileInfo.Error = ex.Message;
                                            queueDetailFile.FileName = fileName.Key;
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            if (File.Exists(fileName.Key))
                                            {
                                                SharedNetworkHelper.DeleteFile(fileName.Key);
                                                File.Delete(fileName.Key);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        countFailed++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Every pair is marked failed with the destination user's name in the
                            // message, so history shows why nothing reached the share.
                            foreach (var file in queueDetail.Files)
                            {
                                foreach (var fileNames in file.TempDestRestoreFiles)
                                {
                                    var temp = fileNames;
                                    file.FileName = temp.Key;
                                    file.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                    file.Deleted = false;
                                    File.Delete(temp.Value);
                                    countFailed++;
                                }
                            }

                            // Throws after the entries are marked, so the method's catch records
                            // the same message as the run error and sets Status to Failed.
                            throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                        }
                    }
                    // Reached both on the missing-archive path and after the copy loop. Any
                    // failure count with no successes gives Failed, and a clean run gives
                    // Succeeded.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }
                }
                else
                {
                    // The source credentials failed. This message names the source user, while the
                    // one thrown above names the destination user.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Clears and deletes the extraction folder whichever check or step failed.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores an archive from a shared source into SQL Server. After the source credential
        /// check it follows LocalRestoreOnSql: copy and extract the archive, then for each
        /// extracted file call DeleteExistingDatabase and RestoreSQLBackup, count, and clean up the
        /// extraction folder.
        /// </summary>
        bool SharedRestoreRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                string sharedServer = restoreSet.Source.SharedDriveServer;
                string sharedUser = restoreSet.Source.SharedDriveUsername;
                string sharedPassword = restoreSet.Source.SharedDrivePassword;
                // Nothing is touched unless the source share accepts the credentials.
                if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                {
                    // Creates the extraction root if needed, as the other SQL workers do.
                    if (!Directory.Exists(tempRestoreDirectory))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                    }

                    // Unlike the other shared-source workers, this one takes the archive copy base
                    // from a second GetTempDirectory call instead of reusing the extraction root.
                    string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();
                    // Missing archive: recorded, not counted, false returned.
                    if (!File.Exists(restoreSet.Source.SourcePath))
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = string.Empty;
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }
                    else
                    {
                        bool extarctedSucceeded = false;
                        tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                        if (!Directory.Exists(tempRestoreDirectoryForFiles))
                        {
                            Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                        }

                        string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                        File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                        restoreFileInfo.TotalFiles = 1;
                        FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                        restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                        fInfoTemp = null;
                        // Extracts the local copy of the archive.
                        extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                        if (extarctedSucceeded)
                        {
                            string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                            restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                            foreach (var item in files)
                            {
                                queueDetailFile = new EQueueDetailFiles();
                                queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFile.RestoreFilePath = item;
                                queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                                queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                                queueDetailFile.Error = string.Empty;
                                queueDetailFile.Deleted = false;
                                queueDetail.Files.Add(queueDetailFile);
                            }
                        }
                        else
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = restoreFileInfo.Error;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }

                        // Restores each extracted backup file. An exception in either SQL call
                        // stops the loop and fails the run.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileNames.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileNames.Key))
                                        {
                                            queueDetailFile.FileName = fileNames.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // Delete first, then restore, with a new helper for
                                            // each file.
                                            SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                            sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                            sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Deletes the backup file after its attempt.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileNames.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(fileNames.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileNames.Key);
                                            File.Delete(fileNames.Key);
                                        }
                                    }

                                }
                                else
                                {
                                    countFailed++;
                                }
                            }
                        }
                        // All restored gives Succeeded, none restored gives Failed, and a mix
                        // leaves Status as it was and returns false.
                        if (countSucceeded == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Failed;
                            isSucceeded = false;
                        }
                        if (countFailed == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Succeeded;
                            isSucceeded = true;
                        }
                    }
                }
                else
                {
                    // Source credentials failed, so no extraction happened and Files stays empty.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Removes whatever extraction produced.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Splits the shared-source Access-type case: an Access data source is a file copy, and
        /// other data sources take the SQL path with the "CS" extension filter.
        /// </summary>
        bool SharedRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
            {
                isSucceeded = SharedRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                isSucceeded = SharedRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores an archive from a shared source into the Access data folder. It checks the
        /// source credentials, creates AccessDataDirectory if missing, extracts the archive and
        /// copies each file into that folder, replacing same-named files. Outcome and cleanup rules
        /// match the other file-copy workers.
        /// </summary>
        bool SharedRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Source share credentials for the archive's location.
                string sharedServer = restoreSet.Source.SharedDriveServer;
                string sharedUser = restoreSet.Source.SharedDriveUsername;
                string sharedPassword = restoreSet.Source.SharedDrivePassword;
                if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                {
                    // The Access data folder is the copy target and is created only after the
                    // credential check passes.
                    restoreDirectoryPath = restoreSet.Destination.AccessDataDirectory;
                    if (!Directory.Exists(restoreDirectoryPath))
                    {
                        Directory.CreateDirectory(restoreDirectoryPath);
                    }
                    // The archive copy goes into a subfolder of the extraction root, as in
                    // SharedRestoreOnLocal.
                    string tempRestoreDirectoryForFiles = tempRestoreDirectory;

                    // A missing archive is recorded without counting, and the method returns
                    // false.
                    if (!File.Exists(restoreSet.Source.SourcePath))
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = string.Empty;
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }
                    else
                    {
                        bool extarctedSucceeded = false;
                        tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                        if (!Directory.Exists(tempRestoreDirectoryForFiles))
                        {
                            Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                        }

                        string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                        File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                        restoreFileInfo.TotalFiles = 1;
                        FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                        restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                        fInfoTemp = null;
                        // Extraction from the local copy of the shared archive.
                        extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                        if (extarctedSucceeded)
                        {
                            string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                            restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                            foreach (var item in files)
                            {
                                queueDetailFile = new EQueueDetailFiles();
                                queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFile.RestoreFilePath = item;
                                queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                                queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                                queueDetailFile.Error = string.Empty;
                                queueDetailFile.Deleted = false;
                                queueDetail.Files.Add(queueDetailFile);
                            }
                        }
                        else
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = restoreFileInfo.Error;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }

                        // Copy loop into the Access data folder. The first exception stops it.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileNames.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileNames.Key))
                                        {
                                            queueDetailFile.FileName = fileNames.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // Builds the target from
                                            // Destination.AccessDataDirectory, the same folder
                                            // created above.
                                            string restoreFileName = restoreSet.Destination.AccessDataDirectory + @"\" + Path.GetFileName(file.RestoreFilePath);
                                            if (File.Exists(restoreFileName))
                                            {
                                                File.Delete(restoreFileName);
                                            }
                                            File.Copy(file.RestoreFilePath, restoreFileName);
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Deletes the extracted file after each attempt.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileNames.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;

                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(fileNames.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileNames.Key);
                                            File.Delete(fileNames.Key);
                                        }
                                    }

                                }
                                else
                                {
                                    countFailed++;
                                }
                            }

                        }
                        // Outcome rule: all copied gives Succeeded, none copied gives Failed.
                        if (countSucceeded == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Failed;
                            isSucceeded = false;
                        }
                        if (countFailed == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Succeeded;
                            isSucceeded = true;
                        }
                    }
                }
                else
                {
                    // Source credentials failed. The method's catch marks the run Failed and keeps
                    // the message.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Clears the extraction folder if one was produced.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// SQL path for shared-source Access-type destinations whose data source is not Access.
        /// After the source credential check it extracts the archive, deletes extracted files whose
        /// extension ends in "CS", and restores each remaining file with DeleteExistingDatabase
        /// followed by RestoreSQLBackup.
        /// </summary>
        bool SharedRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Source share credentials. No work starts unless they pass.
                string sharedServer = restoreSet.Source.SharedDriveServer;
                string sharedUser = restoreSet.Source.SharedDriveUsername;
                string sharedPassword = restoreSet.Source.SharedDrivePassword;

                // Gate for the whole method. On failure the else branch throws.
                if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                {
                    // Makes sure the extraction root exists.
                    if (!Directory.Exists(tempRestoreDirectory))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                    }

                    // Separate temp base for the archive copy, as in SharedRestoreRestoreOnSql.
                    string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();
                    if (!File.Exists(restoreSet.Source.SourcePath))
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = string.Empty;
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }
                    else
                    {
                        bool extarctedSucceeded = false;
                        tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                        if (!Directory.Exists(tempRestoreDirectoryForFiles))
                        {
                            Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                        }

                        string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                        File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                        restoreFileInfo.TotalFiles = 1;
                        FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                        restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                        fInfoTemp = null;
                        // Extracts the local archive copy into the temp root.
                        extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                        if (extarctedSucceeded)
                        {
                            string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                            // Sized before filtering, so the reported actual size still counts the
                            // files dropped below.
                            restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                            foreach (var item in files)
                            {
                                // The same case-sensitive "CS" extension filter as
                                // LocalRestoreOnBusySql. Dropped files are deleted at once and get
                                // no entry.
                                if (Path.GetExtension(item).EndsWith("CS"))
                                {
                                    File.Delete(item);
                                    continue;
                                }
                                queueDetailFile = new EQueueDetailFiles();
                                queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFile.RestoreFilePath = item;
                                queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                                queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                                queueDetailFile.Error = string.Empty;
                                queueDetailFile.Deleted = false;
                                queueDetail.Files.Add(queueDetailFile);
                            }
                        }
                        else
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = restoreFileInfo.Error;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }

                        // Restores each remaining file. The first failure stops the loop and fails
                        // the run.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(fileNames.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileNames.Key))
                                        {
                                            queueDetailFile.FileName = fileNames.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // Fresh helper, then delete followed by restore, per
                                            // file.
                                            SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                            sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                            sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // The backup file is removed after its attempt.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileNames.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;

                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(fileNames.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileNames.Key);
                                            File.Delete(fileNames.Key);
                                        }
                                    }

                                }
                                else
                                {
                                    countFailed++;
                                }
                            }

                        }
                        // If the filter removed every file, neither counter moves, so both checks
                        // run and the later one sets Succeeded.
                        if (countSucceeded == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Failed;
                            isSucceeded = false;
                        }
                        if (countFailed == 0)
                        {
                            queueDetail.Status = (byte)DataStatus.Succeeded;
                            isSucceeded = true;
                        }
                    }
                }
                else
                {
                    // Source credentials failed. The run is marked Failed with this message.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }

        /// <summary>
        /// Dispatcher for queue entries of the Google source type. The workers it reaches read the
        /// archive with File.Exists and File.Copy on restoreSet.Source.SourcePath, so that path
        /// must already be reachable on the local file system. An unmatched destination type
        /// returns false.
        /// </summary>
        bool GoogleRestore(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            try
            {
                switch (restoreSet.Destination.DestinationType)
                {
                    case RestoreDestination.LocalDirectory:
                        isSucceeded = GoogleRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SharedDrive:
                        isSucceeded = GoogleRestoreOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.SQLServer:
                        isSucceeded = GoogleRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case RestoreDestination.Access:
                        // Access-type destinations go to GoogleRestoreOnBusy, which calls the
                        // LocalRestoreOnBusy workers.
                        isSucceeded = GoogleRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a Google-source archive into a local folder. The steps are
        /// LocalRestoreOnLocal's: create the destination, copy and extract the archive, then copy
        /// each extracted file in and count results. The finally block removes only the extraction
        /// folder.
        /// </summary>
        bool GoogleRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFile = null;
                // The local destination folder is created before the archive is looked for, so it
                // exists even if the archive is missing.
                restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                if (!Directory.Exists(restoreDirectoryPath))
                {
                    Directory.CreateDirectory(restoreDirectoryPath);
                }

                string tempRestoreDirectoryForFiles = string.Empty;
                tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();
                GoogleHelper googleHelper = new Cloud.GoogleHelper();
                // The archive is looked up at Source.SourcePath on disk. A missing file gives one
                // "not found" entry and no counting, and the method returns false.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    // Per-run archive copy folder named after the set and a millisecond timestamp.
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extraction into the temp root. On failure a single empty-key entry carries
                    // restoreFileInfo.Error.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        // Total size of the top-level extracted files.
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Copies each extracted file into the destination. The first copy exception
                    // ends the loop and fails the run.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // Target is the destination folder plus the extracted
                                        // file's name. Any existing file there is deleted first so
                                        // File.Copy can create it.
                                        string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                        if (File.Exists(restoreFileName))
                                        {
                                            File.Delete(restoreFileName);
                                        }
                                        File.Copy(file.RestoreFilePath, restoreFileName);
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Removes the extracted file after each attempt.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Deletes the key path if it is still there, which only
                                    // happens when the inner finally did not run.
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }

                    // The two-counter rule decides Status and the return value, as in
                    // LocalRestoreOnLocal.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a Google-source archive onto a shared drive path. The flow matches
        /// LocalRestoreOnShared: extract first, then check the destination credentials with
        /// SharedNetworkHelper.IsUserLoggedOn, copy each file when the check passes, and otherwise
        /// mark every entry and throw.
        /// </summary>
        bool GoogleRestoreOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFile = null;
                // Destination share credentials, used only after extraction.
                string sharedServer = restoreSet.Destination.SharedDriveServer;
                string sharedUser = restoreSet.Destination.SharedDriveUsername;
                string sharedPassword = restoreSet.Destination.SharedDrivePassword;
                restoreDirectoryPath = restoreSet.Destination.DestinationPath;
                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // A missing archive is recorded as a "not found" entry.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extracts the local copy of the archive into the temp root.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);

                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // The destination check happens after extraction, so a refusal still leaves
                    // extracted files, which the finally block then clears.
                    if (SharedNetworkHelper.IsUserLoggedOn(sharedServer, sharedUser, sharedPassword))
                    {
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                // Copies the pair into a local before use.
                                var fileName = fileNames;
                                if (!string.IsNullOrWhiteSpace(fileName.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(fileName.Key))
                                        {
                                            queueDetailFile.FileName = fileName.Value;
                                            queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileName.Value));
                                            queueDetailFile.Deleted = false;
                                            countFailed++;
                                            continue;
                                        }
                                        try
                                        {
                                            // Target path on the destination share.
                                            string restoreFileName = restoreDirectoryPath + @"\" + Path.GetFileName(file.RestoreFilePath);
                                            if (File.Exists(restoreFileName))
                                            {
                                                File.Delete(restoreFileName);
                                            }
                                            File.Copy(file.RestoreFilePath, restoreFileName);
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                            queueDetailFile.Error = string.Empty;
                                            queueDetailFile.Deleted = false;
                                            countSucceeded++;
                                        }
                                        catch (Exception ex)
                                        {
                                            countFailed++;
                                            queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                            queueDetailFile.Error = ex.Message;
                                            queueDetailFile.Deleted = false;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // The extracted file is deleted after each copy
                                            // attempt.
                                            SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                            File.Delete(file.RestoreFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFile.FileName = fileName.Key;
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(fileName.Key))
                                        {
                                            SharedNetworkHelper.DeleteFile(fileName.Key);
                                            File.Delete(fileName.Key);
                                        }
                                    }
                                }
                                else
                                {
                                    countFailed++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Destination credentials failed. Every entry gets the not-logged-in error
                        // and counts as failed.
                        foreach (var file in queueDetail.Files)
                        {
                            foreach (var fileNames in file.TempDestRestoreFiles)
                            {
                                var temp = fileNames;
                                file.FileName = temp.Key;
                                file.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                file.Deleted = false;
                                File.Delete(temp.Value);
                                countFailed++;
                            }
                        }

                        // Throws so the method's catch records the failure and sets Status to
                        // Failed.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                    }
                }

                // Placed after the if/else, so both the missing-archive path and the copy path
                // reach it.
                if (countSucceeded == 0)
                {
                    queueDetail.Status = (byte)DataStatus.Failed;
                    isSucceeded = false;
                }
                if (countFailed == 0)
                {
                    queueDetail.Status = (byte)DataStatus.Succeeded;
                    isSucceeded = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Restores a Google-source archive into SQL Server. After extraction it calls
        /// DeleteExistingDatabase and then RestoreSQLBackup for each extracted file, as
        /// LocalRestoreOnSql does, and no extension filter is applied here.
        /// </summary>
        bool GoogleRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Makes sure the extraction root exists.
                if (!Directory.Exists(tempRestoreDirectory))
                {
                    DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // Missing archive: recorded, not counted, false returned.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extraction of the local archive copy.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // One delete-and-restore pair per extracted file. The first exception stops
                    // the loop.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // New helper per file. Delete first, then restore.
                                        SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                        sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                        sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Backup file removed after its attempt.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }
                    // Outcome from the two counters, as in the other workers.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// Google-source Access-type destinations are handed to LocalRestoreOnBusyAccess or
        /// LocalRestoreOnBusySql, so they run exactly the code used for a local source, including
        /// its Source.SourcePath lookup.
        /// </summary>
        bool GoogleRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
            {
                isSucceeded = LocalRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                isSucceeded = LocalRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Copies an extracted archive into the Access data folder. Its body matches
        /// LocalRestoreOnBusyAccess: create AccessDataDirectory, copy and extract the archive, copy
        /// each file in with replacement, count results, and clear the extraction folder.
        /// </summary>
        bool GoogleRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // The Access data folder is the target and is created before the archive is looked
                // for.
                restoreDirectoryPath = restoreSet.Destination.AccessDataDirectory;
                if (!Directory.Exists(restoreDirectoryPath))
                {
                    Directory.CreateDirectory(restoreDirectoryPath);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // Missing archive: one "not found" entry, no counting, false returned.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extraction into the temp root. The reported folder is kept for cleanup.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Copies each extracted file into the Access folder. The first exception stops
                    // the loop and fails the run.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // Target path inside AccessDataDirectory. An existing
                                        // same-named file is deleted so the copy can proceed.
                                        string restoreFileName = restoreSet.Destination.AccessDataDirectory + @"\" + Path.GetFileName(file.RestoreFilePath);
                                        if (File.Exists(restoreFileName))
                                        {
                                            File.Delete(restoreFileName);
                                        }
                                        File.Copy(file.RestoreFilePath, restoreFileName);
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);

                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Removes the extracted file after each attempt.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }

                    }
                    // Two-counter outcome: all copied gives Succeeded, none copied gives Failed.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }
        /// <summary>
        /// SQL path for Access-type destinations with a non-Access data source. Its body matches
        /// LocalRestoreOnBusySql, including deleting extracted files whose extension ends in "CS"
        /// before restoring the rest with DeleteExistingDatabase followed by RestoreSQLBackup.
        /// </summary>
        bool GoogleRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool isSucceeded = false;
            int countSucceeded = 0;
            int countFailed = 0;
            string tempRestoreDirectoryExtracted = string.Empty;
            string restoreDirectoryPath = string.Empty;
            try
            {
                string tempRestoreDirectory = CommonBAL.GetTempDirectory();
                queueDetail.Files = new List<EQueueDetailFiles>();

                EQueueDetailFiles queueDetailFile = null;
                // Makes sure the extraction root exists.
                if (!Directory.Exists(tempRestoreDirectory))
                {
                    DirectoryInfo di = Directory.CreateDirectory(tempRestoreDirectory);
                }

                string tempRestoreDirectoryForFiles = CommonBAL.GetTempDirectory();

                // Missing archive: recorded, not counted, false returned.
                if (!File.Exists(restoreSet.Source.SourcePath))
                {
                    queueDetailFile = new EQueueDetailFiles();
                    queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFile.RestoreFileName = string.Empty;
                    queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                    queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                    queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(restoreSet.Source.SourcePath));
                    queueDetailFile.Deleted = false;
                    queueDetail.Files.Add(queueDetailFile);
                }
                else
                {
                    bool extarctedSucceeded = false;
                    tempRestoreDirectoryForFiles = Path.Combine(tempRestoreDirectoryForFiles, restoreSet.Name + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));

                    if (!Directory.Exists(tempRestoreDirectoryForFiles))
                    {
                        Directory.CreateDirectory(tempRestoreDirectoryForFiles);
                    }

                    string tempDestPath = tempRestoreDirectoryForFiles + @"\" + Path.GetFileName(restoreSet.Source.SourcePath);

                    File.Copy(restoreSet.Source.SourcePath, tempDestPath);
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo fInfoTemp = new FileInfo(restoreSet.Source.SourcePath);
                    restoreFileInfo.CompressedDataSize = fInfoTemp.Length;
                    fInfoTemp = null;
                    // Extracts the archive copy into the temp root.
                    extarctedSucceeded = ZipHelper.ExtractFile(tempDestPath, tempRestoreDirectory, out tempRestoreDirectoryExtracted, restoreFileInfo);


                    if (extarctedSucceeded)
                    {
                        string[] files = Directory.GetFiles(tempRestoreDirectoryExtracted);
                        // Summed before the filter, so it includes files that are then discarded.
                        restoreFileInfo.ActualDataSize = files.Sum(f => new FileInfo(f).Length);
                        foreach (var item in files)
                        {
                            // Case-sensitive "CS" check on the extension, dot included. Matching
                            // files are deleted and get no entry.
                            if (Path.GetExtension(item).EndsWith("CS"))
                            {
                                File.Delete(item);
                                continue;
                            }
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.RestoreFilePath = item;
                            queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                            queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(restoreSet.Source.SourcePath)));
                            queueDetailFile.Error = string.Empty;
                            queueDetailFile.Deleted = false;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.RestoreFileName = Path.GetFileName(tempRestoreDirectoryExtracted);
                        queueDetailFile.FileName = Path.GetFileName(restoreSet.Source.SourcePath);
                        queueDetailFile.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(restoreSet.Source.SourcePath)));
                        queueDetailFile.Error = restoreFileInfo.Error;
                        queueDetailFile.Deleted = false;
                        queueDetail.Files.Add(queueDetailFile);
                    }

                    // Restores each remaining file. The first failure ends the loop through the
                    // rethrow chain.
                    foreach (var file in queueDetail.Files)
                    {
                        foreach (var fileNames in file.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(fileNames.Key))
                            {
                                try
                                {
                                    if (!File.Exists(fileNames.Key))
                                    {
                                        queueDetailFile.FileName = fileNames.Value;
                                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(fileNames.Value));
                                        queueDetailFile.Deleted = false;
                                        countFailed++;
                                        continue;
                                    }
                                    try
                                    {
                                        // Fresh helper per file. Delete first, then restore.
                                        SqlBackupAndRestore sqlBokcup = new SqlBackupAndRestore();
                                        sqlBokcup.DeleteExistingDatabase(restoreSet, file.RestoreFilePath);
                                        sqlBokcup.RestoreSQLBackup(restoreSet, file.RestoreFilePath);

                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = string.Empty;
                                        queueDetailFile.Deleted = false;
                                        countSucceeded++;
                                    }
                                    catch (Exception ex)
                                    {
                                        countFailed++;
                                        queueDetailFile.RestoreFileName = Path.GetFileName(file.RestoreFilePath);
                                        queueDetailFile.Error = ex.Message;
                                        queueDetailFile.Deleted = false;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The backup file is removed after its attempt.
                                        SharedNetworkHelper.DeleteFile(file.RestoreFilePath);
                                        File.Delete(file.RestoreFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFile.FileName = fileNames.Key;
                                    queueDetailFile.Error = ex.Message;
                                    queueDetailFile.Deleted = false;
                                    countFailed++;

                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    if (File.Exists(fileNames.Key))
                                    {
                                        SharedNetworkHelper.DeleteFile(fileNames.Key);
                                        File.Delete(fileNames.Key);
                                    }
                                }

                            }
                            else
                            {
                                countFailed++;
                            }
                        }
                    }
                    // Outcome from the two counters. If every file was filtered out, both are 0
                    // and the run ends Succeeded.
                    if (countSucceeded == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Failed;
                        isSucceeded = false;
                    }
                    if (countFailed == 0)
                    {
                        queueDetail.Status = (byte)DataStatus.Succeeded;
                        isSucceeded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)DataStatus.Failed;
                isSucceeded = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Extraction folder cleanup.
                if (Directory.Exists(tempRestoreDirectoryExtracted))
                {
                    SharedNetworkHelper.ClearDirectory(tempRestoreDirectoryExtracted, true);
                    Directory.Delete(tempRestoreDirectoryExtracted,true);
                }
            }
            return isSucceeded;
        }

        /// <summary>
        /// Entry point for a processing pass. It reads every queued restore entry and starts
        /// SendRestoreSet for each on its own asynchronous delegate call, then returns without
        /// waiting. Results arrive later in RestoreCompleting. Delegate BeginInvoke is supported
        /// only on .NET Framework, not on .NET Core or later.
        /// </summary>
        public void SendRestoreSetFromQueueProcess()
        {
            List<EQueueDetail> queueDetailList = null;
            try
            {
                // The queue BAL is disposed before any restore starts, so the restores do not
                // share its connection. Each SendRestoreSet opens its own QueueDetail when it
                // deletes its row.
                using (QueueDetail bal = new QueueDetail())
                {
                    queueDetailList = bal.ListQueueDetail(ActionType.Restore);
                }
                // All entries start together with no limit on how many run at once. Two entries
                // for the same set run their workers at the same time, and their archive copies
                // get separate folders only because the timestamped folder names differ by
                // millisecond.
                foreach (var queueDetail in queueDetailList)
                {
                    DSendRestoreSet dSendRestoreSet = new DSendRestoreSet(SendRestoreSet);
                    // The callback receives the IAsyncResult, from which RestoreCompleting
                    // recovers this delegate to call EndInvoke. No state object is passed.
                    dSendRestoreSet.BeginInvoke(queueDetail, new AsyncCallback(RestoreCompleting), null);
                }
            }
            catch (Exception ex)
            {
                // A failure while listing the queue is passed to RestoreSetFailed, which logs it,
                // and is then logged again on the next line. Entries already started keep running.
                DRestoreFailed dRestore = new DRestoreFailed(RestoreSetFailed);
                dRestore.Invoke(ex);
                LogHelper.WriteLog(ex);
            }
        }
        /// <summary>
        /// Runs one queued restore from start to finish. It stamps StartedOn, loads the restore set
        /// by SetID, picks a dispatcher by the queue entry's SourceType, stamps CompletedOn,
        /// optionally emails the result, and always moves the entry to history in the finally
        /// block. It returns the dispatcher's result, or false if anything threw.
        /// </summary>
        public bool SendRestoreSet(EQueueDetail queueDetail)
        {
            bool isSuccess = false;
            ERestoreSet restoreSet = null;
            ERestoreFileInfo restoreFileInfo = null;
            try
            {
                // StartedOn is set on the queue entry in memory. It reaches storage only through
                // whatever the history or email steps read from it.
                queueDetail.StartedOn = DateTime.Now;
                restoreFileInfo = new ERestoreFileInfo();
                RestoreSet bal = new RestoreSet();
                // The restore set is loaded fresh for every run, so changes to the set's source,
                // destination or notification settings apply to the next run of a queued entry.
                restoreSet = bal.GetRestoreSet(queueDetail.SetID);
                // The branch is chosen by the queue entry's own SourceType byte, not by the loaded
                // restore set's source, so the two must agree for the right worker to run.
                switch (queueDetail.SourceType)
                {
                    case (byte)RestoreSource.Local:
                        isSuccess = LocalRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case (byte)RestoreSource.Shared:
                        isSuccess = SharedRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case (byte)RestoreSource.Google:
                        isSuccess = GoogleRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    // Local_Encrypted and any unknown source type do no work. isSuccess stays
                    // false, so such an entry goes through the failure email check and into
                    // history unchanged.
                    case (byte)RestoreSource.Local_Encrypted:
                        break;
                    default:
                        break;
                }
                // Set after the worker returns, so the span from StartedOn to CompletedOn covers
                // the copy, extraction and restore steps but not the email.
                queueDetail.CompletedOn = DateTime.Now;
                // The machine name is put on the restore set before it is handed to the email
                // helpers.
                restoreSet.MachineName = System.Environment.MachineName;
                if (isSuccess)
                {
                    // A success email is sent only when both the recipient and the sender address
                    // are non-blank and SendOnSuccess is on. Missing either address silently skips
                    // it.
                    if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To) && !string.IsNullOrWhiteSpace(restoreSet.Notification.SenderAddress) && restoreSet.Notification.SendOnSuccess)
                    {
                        EmailHelper.SendSuccessEmail(restoreSet, queueDetail, restoreFileInfo);
                    }
                }
                else
                {
                    // The failure email follows the same rule with SendOnFailure. It also covers
                    // source types that did no work at all.
                    if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To) && !string.IsNullOrWhiteSpace(restoreSet.Notification.SenderAddress) && restoreSet.Notification.SendOnFailure)
                    {
                        EmailHelper.SendFailureEmail(restoreSet, queueDetail, restoreFileInfo);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs even when loading the set or sending email threw, so every attempted entry
                // leaves the queue and gets a history record. If this call throws, the exception
                // reaches the caller, which for queued runs is EndInvoke in RestoreCompleting.
                MoveRestoreSetQueueToHistory(queueDetail, restoreFileInfo);
            }
            return isSuccess;
        }
        /// <summary>
        /// Callback for each asynchronous SendRestoreSet. It casts the IAsyncResult to the remoting
        /// AsyncResult to get back the delegate that was invoked, then calls EndInvoke on it, which
        /// returns SendRestoreSet's bool or rethrows anything that escaped it. Calling EndInvoke is
        /// what collects the result and releases the asynchronous call's resources.
        /// </summary>
        private void RestoreCompleting(IAsyncResult result)
        {
            bool returnValue = false;
            try
            {
                System.Runtime.Remoting.Messaging.AsyncResult res = (System.Runtime.Remoting.Messaging.AsyncResult)result;
                DSendRestoreSet ds = (DSendRestoreSet)res.AsyncDelegate;
                returnValue = ds.EndInvoke(result);

                // After EndInvoke returns, the success logger is called with an empty set name, so
                // the logged message reads "Data Restored successfully for  ." with no name in it.
                DRestoreSucceeded DRestoreSucceeded = new DRestoreSucceeded(RestoresetSucceeded);
                DRestoreSucceeded.Invoke("");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                DRestoreFailed DRestoreFailed = new DRestoreFailed(RestoreSetFailed);
                DRestoreFailed.Invoke(ex);
                returnValue = false;
            }
        }
        /// <summary>
        /// Writes an informational log line naming the restore. The only caller in this class
        /// passes an empty string.
        /// </summary>
        private void RestoresetSucceeded(string restoreName)
        {
            string message = string.Format("Data Restored successfully for {0} .", restoreName);
            LogHelper.WriteLog(message, LogType.Info);
        }
        /// <summary>
        /// Logs the exception. Both the queue-listing failure path and the asynchronous completion
        /// failure path end here.
        /// </summary>
        private void RestoreSetFailed(Exception ex)
        {
            LogHelper.WriteLog(ex);
        }
    }
}
