/*
 * Runs every queued restore job from start to finish and records how it went.
 * SendRestoreSetFromQueueProcess reads the pending restore entries and starts SendRestoreSet for
 * each one on the thread pool, and RestoreCompleting ends each call and writes a log entry.
 * SendRestoreSet loads the job's restore set and picks one of four dispatchers by the queue
 * entry's source type. Each dispatcher picks a restore method by the set's destination type, and
 * the BUSY case splits again on the data source type. The chosen method fills queueDetail.Files,
 * queueDetail.Status and the ERestoreFileInfo object, which SendRestoreSet passes to the e-mail
 * helpers and then to MoveRestoreSetQueueToHistory. Those two objects, passed by reference from
 * SendRestoreSet down to the method that does the work, are the only state a job carries.
 */
namespace Zalviria.BAR.Services
{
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
    using System.Net.Mail;
    using System.IO.Compression;
    using System.Security;
    using System.Timers;
    using System.Security.Authentication;

    /// <summary>
    /// Runs queued restore jobs. Each source kind (local folder, network share, Google Drive, FTP)
    /// has one dispatcher and one method per destination (folder, share, SQL, or BUSY with Access
    /// or SQL). Every restore method follows the same shape. It resets queueDetail.Files, finds the
    /// newest archive and extracts it into a temp folder. It then restores each extracted file,
    /// sets queueDetail.Status and returns true on success. Each restore method catches its own
    /// exceptions and reports failure through Status, restoreFileInfo.Error and the return value,
    /// not by throwing. The class declares no fields, so parallel jobs started by
    /// SendRestoreSetFromQueueProcess share no state through the instance.
    /// </summary>
    public class RestoreSenderService : IDisposable
    {
        /// <summary>
        /// No setup is needed before SendRestoreSetFromQueueProcess or SendRestoreSet is called.
        /// Each restore method reads the temp root from the settings singleton and creates its own
        /// helper and BAL objects when it runs, so nothing is prepared here.
        /// </summary>
        public RestoreSenderService()
        {
        }

        /// <summary>
        /// Nothing is held that needs releasing. Implementing IDisposable only lets callers wrap
        /// the service in a using block.
        /// </summary>
        public void Dispose()
        { }
        /// <summary>
        /// DSendRestoreSet exists so SendRestoreSet can be started with BeginInvoke. The other two
        /// delegates are only invoked synchronously, on the thread that creates them.
        /// </summary>
        private delegate bool DSendRestoreSet(EQueueDetail queueDetail);
        /// <summary>
        /// Its signature matches RestoreSetFailed, the only method this class wraps in it. A call
        /// through it therefore only writes the exception to the log and changes no queue or
        /// history data.
        /// </summary>
        private delegate void DRestoreFailed(Exception ex);
        /// <summary>
        /// Its signature matches RestoresetSucceeded, which turns the given name into an
        /// information log message. RestoreCompleting is the only place that builds one.
        /// </summary>
        private delegate void DRestoreSucceeded(string restoreName);

        /// <summary>
        /// Parses a backup folder name into its timestamp. The name must split on '-' into at least
        /// six fields: the first ends in a four-digit year, then month, day, hour, minute and
        /// second. Example: "2023-05-17-14-30-05" gives 17 May 2023 14:30:05. Fewer than six
        /// fields, a non-numeric field or an impossible value such as month 13 or hour 25 give
        /// DateTime.MinValue, so such a folder is skipped. Extra fields after the
        /// sixth are ignored, so "2023-05-17-14-30-05-full" parses the same as the example.
        /// </summary>
        private static DateTime GetDateTimePart(string foldername)
        {
            // Split keeps empty fields, so a doubled dash such as "2023--05" leaves an empty
            // string in the second field. Convert.ToInt32 then throws FormatException on it, and
            // the name gives the minimum date, like any other name that is not in the expected
            // form.
            string[] values = foldername.Split('-');
            // Only the last four characters of the first field are kept, so any text before the
            // year is dropped: "Set2023" and "2023" both give 2023. A first field shorter than
            // four characters makes the Remove count negative, which gives the minimum date.
            try
            {
                // Worked trace: a first field of 10 characters gives Remove(0, 6), which drops six
                // leading characters and keeps the last four. A field of exactly four characters
                // gives Remove(0, 0) and is kept whole.
                int iyear = Convert.ToInt32(values[0].Remove(0, (values[0].Length - 4)));
                // Convert.ToInt32 accepts surrounding whitespace and a leading plus sign, so a
                // field such as " 05" or "+05" reads as 5. A minus sign cannot reach these fields,
                // because the name has already been split on every dash.
                int imonth = Convert.ToInt32(values[1]);
                int iDay = Convert.ToInt32(values[2]);
                int ihour = Convert.ToInt32(values[3]);
                int imin = Convert.ToInt32(values[4]);
                int iSec = Convert.ToInt32(values[5]);
                // The constructor checks the day against the month and year, so day 30 in month 2
                // throws ArgumentOutOfRangeException, which the filter below turns into the
                // minimum date. The result has DateTimeKind.Unspecified and is only ever compared
                // with other results of this same method.
                return new DateTime(iyear, imonth, iDay, ihour, imin, iSec);
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException || ex is FormatException || ex is OverflowException)
            {
                // A name not in the date form gets the minimum date, so it is never the newest.
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Returns the folder whose name parses to the latest timestamp. An empty list returns
        /// null, and callers then fail on their next GetFiles call. The comparison is strictly
        /// greater, so among folders with equal timestamps the first one in the list is kept. A
        /// folder whose name does not parse is skipped.
        /// </summary>
        private static DirectoryInfo GetLastUpdatedFolder(List<DirectoryInfo> updatedFolders)
        {
            // Stays null unless some name parses to a time later than DateTime.MinValue. An empty
            // list and a list in which no name parses therefore end the same way.
            DirectoryInfo directory = null;
            // Starting at DateTime.MinValue lets the first parsed timestamp always win the first
            // comparison.
            DateTime cur = DateTime.MinValue;

            // Folders are ranked by their own Name alone, not by their full path, so a dated
            // folder deep under the source competes directly with one at the top level. The caller
            // has already collected folders at every depth.
            foreach (var item in updatedFolders)
            {
                // Each name is parsed again on every call. Nothing is cached between the several
                // restore methods that use this, so each job pays for its own parse of every
                // candidate folder.
                var fiTime = GetDateTimePart(item.Name);
                // Trace: three folders in list order parse to times ranked 10, 30 and 20. cur
                // becomes 10 and then 30, and 20 is not greater than 30, so the second folder is
                // returned.
                if (fiTime > cur)
                {
                    cur = fiTime;
                    // directory and cur change together, so the folder returned is always the one
                    // whose parsed time is held in cur when the loop ends.
                    directory = item;
                }
            }
            return directory;
        }
        /// <summary>
        /// Copies a finished queue entry into a history record, then deletes the queue entry. Save
        /// comes first: if it throws, DeleteQueue is never reached and the entry stays in the
        /// queue. queueDetail.Files must be non-null here; each restore method sets it to a new
        /// list at its start. Error holds the job-level message from restoreFileInfo, while
        /// per-file messages travel in the file entries.
        /// </summary>
        private void MoveRestoreSetQueueToHistory(EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            EHistory history = null;

            // A new History BAL object is made for each move, so jobs that finish at the same
            // moment on different pool threads never share one through this method.
            History objHistBal = new History();

            // Every field comes from the queue entry or from restoreFileInfo. Nothing is read back
            // from the restore set, so history reflects the queue row plus the outcome the restore
            // method recorded.
            history = new EHistory();
            // SetName is carried over exactly as it was loaded with the queue entry. None of the
            // restore methods assign it, so whatever the queue BAL supplied ends up in history.
            history.SetName = queueDetail.SetName;
            history.SetID = queueDetail.SetID;
            // Status is whatever the restore method left: FAILED, PASSED, or the value loaded from
            // the queue when no counter check changed it. A source type with no case in
            // SendRestoreSet also leaves the loaded value here.
            history.Status = queueDetail.Status;
            // Source and destination come from the queue row written at queuing time, while the
            // restore itself read its paths from the restore set loaded in SendRestoreSet. The two
            // can therefore differ if the set was edited between queuing and running.
            history.SourceType = queueDetail.SourceType;
            history.SourceLocation = queueDetail.SourceLocation;
            history.DestinationType = queueDetail.DestinationType;
            history.DestinationLocation = queueDetail.DestinationLocation;
            // Date is the local time at which the entry is moved, not StartedOn or CompletedOn,
            // which stay on the queue entry.
            history.Date = System.DateTime.Now;
            history.ActionType = (byte)ActionType.Restore;
            // The job-level message comes from a restore method's catch, from a placeholder branch
            // or from any helper that received restoreFileInfo. When nothing wrote it, history
            // gets whatever value ERestoreFileInfo starts with.
            history.Error = restoreFileInfo.Error;
            // TriggerType keeps the byte set when the entry was queued, manual or automatic, so
            // history can show how the job was started.
            history.TriggerType = queueDetail.TriggerType;

            // One history file row per queue file entry, including placeholder entries with a
            // blank name that record a missing archive or failed extraction.
            foreach (EQueueDetailFiles queueDetailFiles in queueDetail.Files)
            {
                EHistoryFiles historyFiles = new EHistoryFiles();
                historyFiles.RestoreFileName = queueDetailFiles.RestoreFileName;
                historyFiles.FileName = queueDetailFiles.FileName;
                historyFiles.Deleted = queueDetailFiles.Deleted;
                historyFiles.Error = queueDetailFiles.Error;
                // history.Files is not created here, so a new EHistory must already supply a
                // usable list. Each queue file entry becomes exactly one history file row, in the
                // same order.
                history.Files.Add(historyFiles);
            }
            
            // The ID assigned by Save is kept on the history object before the queue entry is
            // removed.
            history.ID = objHistBal.Save(history);

            // The using block disposes the BAL object even if DeleteQueue throws. Because this
            // method is called from SendRestoreSet's finally block, such an exception leaves
            // SendRestoreSet and reaches EndInvoke in RestoreCompleting.
            using (Zalviria.BAR.Services.BAL.QueueDetail objQueueDetailBal = new Zalviria.BAR.Services.BAL.QueueDetail())
            {
                // Deletion goes by the queue entry's ID. The restore methods never change that ID,
                // so it still points at the row that was listed when the job started.
                objQueueDetailBal.DeleteQueue(queueDetail.ID);
            }
        }
        /// <summary>
        /// Routes a local-source job by destination type. A destination type with no case returns
        /// false and leaves queueDetail.Status as it was loaded. The callees catch their own
        /// exceptions, so this catch only sees failures outside them.
        /// </summary>
        private bool LocalRestore(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            // Stays false when DestinationType matches none of the four cases, and that leads
            // SendRestoreSet to the failure e-mail branch.
            bool restoreStatus = false;
            try
            {
                // DestinationType is read from the restore set loaded for this job, not from the
                // destination byte stored on the queue entry, so an edit to the set after queuing
                // changes the route taken.
                switch (restoreSet.Destination.DestinationType)
                {
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.LocalDrive:
                        // Each callee returns true only when its own counter checks marked the job
                        // SUCCESS. Any other result, including a caught exception inside it, comes
                        // back as false.
                        restoreStatus = LocalRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SharedDrive:
                        restoreStatus = LocalRestoreOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SqlServer:
                        restoreStatus = LocalRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.Busy:
                        restoreStatus = LocalRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A throw that reaches this catch is only logged. restoreStatus is still false, so
                // SendRestoreSet takes its failure e-mail branch, and the history record keeps the
                // Status as it stood.
                LogHelper.WriteLog(ex);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest local archive into a local folder. It finds the archive, copies it
        /// to a per-run temp folder and extracts it there, then copies every top-level extracted
        /// file into DestinationPath, replacing same-named files. No file is skipped by extension
        /// on this path.
        /// </summary>
        private bool LocalRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Only the SUCCESS check near the end sets this to true. Every other path, including
            // the catch, leaves it false or resets it to false.
            bool restoreStatus = false;

            // fileCount counts files copied into destPath. notfileCount counts placeholders, files
            // that vanished before copying and failed copies. The two together decide Status after
            // the copy loop.
            int fileCount = 0;
            int notfileCount = 0;
            // Stays empty until ExtractFile fills it, so a failure before extraction hands an
            // empty path to DeleteDirectory in the finally block.
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            // Starts as the configured temp root and is replaced by the per-run subfolder once an
            // archive has been found.
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;
            try
            {

                // Read from the settings singleton at the start of each job, so a changed temp
                // root applies to jobs started after the change.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                // Files is replaced on every run, so entries left from an earlier attempt are
                // dropped. History later copies this exact list.
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // Used exactly as configured. The copy target is later formed by adding a
                // backslash and the extracted file's name, so every restored file lands directly
                // in this folder.
                destPath = restoreSet.Destination.DestinationPath;
                // The destination folder, including missing parents, is created before the archive
                // is located. A job that then finds no archive still leaves this folder behind.
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }


                // DirectoryInfo does not check that SourcePath exists. A missing folder throws
                // DirectoryNotFoundException from GetDirectories or GetFiles, and the method's
                // catch marks the job FAILED with that message.
                sourcePath = restoreSet.Source.SourcePath;
                FileInfo latestFile = null;

                // With GROUP_FOLDER the archive is looked for only inside the newest dated folder.
                // Otherwise the newest matching file anywhere under SourcePath is taken.
                if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // Every folder whose name starts with "20", at any depth below the source, is
                    // a candidate; one that does not follow the GetDateTimePart format is skipped.
                    List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                    DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                    // When no "20" folder exists, lastUpdatedFolder is null and this call throws;
                    // the catch at the end then marks the job FAILED. Inside the newest folder the
                    // file is again chosen by LastWriteTime, and subfolders are searched too.
                    latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // The pattern is SourceFilePattern, then anything, then a dot and the
                    // extension, searched in all subfolders. Example: pattern "Payroll" matches
                    // "Payroll_0317" and "Payroll" with that extension. The newest by
                    // LastWriteTime wins, and FirstOrDefault gives null when nothing matches. When
                    // the extension is exactly three characters, Windows also matches longer
                    // extensions that begin with it.
                    latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }

                // No matching archive records a single placeholder entry with a blank key. In this
                // method the counters and status checks sit inside the else branch, so this path
                // sets queueDetail.Status to Failed itself and returns false.
                if (latestFile == null)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    // Formatting an empty string gives the text File "" not found., which is the
                    // per-file message history stores for a missing archive.
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    // Joining the folder and the name with a backslash gives the same full path as
                    // latestFile.FullName. That path is both the copy source and the file whose
                    // size is read below.
                    string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                    bool extractStatus = false;

                    // Each run extracts under its own folder inside TempFolderPath, named after
                    // the set and the current time to the millisecond. Example:
                    // "Payroll-2024-03-09-17-05-42-318". Jobs for different sets therefore never
                    // share a folder.
                    tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    // CreateDirectory also creates the configured temp root when it is missing, so
                    // TempFolderPath need not exist beforehand.
                    if (!Directory.Exists(tempDestPath))
                    {
                        Directory.CreateDirectory(tempDestPath);
                    }

                    // The temp copy keeps the archive's own name, so the name recorded as FileName
                    // matches the file that is actually extracted.
                    string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                    // Extraction works on this copy, so the archive at the source path is only
                    // read. File.Copy here does not overwrite, and the fresh folder name normally
                    // leaves no same-named file in the way.
                    File.Copy(fileName, tempCopyName);

                    // TotalFiles counts archives and is always 1 on this path. CompressedDataSize
                    // is the size of the source archive, not of any extracted file. Both travel in
                    // restoreFileInfo to the e-mail helpers.
                    restoreFileInfo.TotalFiles = 1;
                    FileInfo zipFile = new FileInfo(fileName);
                    // CompressedDataSize is read from the source archive rather than the temp
                    // copy. Both have the same length once File.Copy has returned, so the choice
                    // does not change the figure.
                    restoreFileInfo.CompressedDataSize = zipFile.Length;
                    zipFile = null;

                    // ExtractFile reports the folder it extracted into through tempFilePath. That
                    // folder, not tempDestPath, is what the finally block removes. tempFilePath
                    // stays empty until this call returns.
                    extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                    // When this is false, the placeholder below copies whatever
                    // restoreFileInfo.Error holds at this point into its own Error, and nothing is
                    // copied to destPath.
                    if (extractStatus)
                    {
                        // Only top-level files of the extraction folder are listed. Files in
                        // nested folders are neither counted in ActualDataSize nor restored.
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // ActualDataSize is the byte total of those files. Example: extracted
                        // files of 1,048,576 and 524,288 bytes give 1,572,864.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        // One queue file entry is made per extracted file, each holding a single
                        // pair. The copy loop then walks these entries in the order GetFiles
                        // returned them.
                        foreach (var item in tempFileNames)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            // RestoreFilePath and the pair's Key hold the same full path, so the
                            // copy reads item.RestoreFilePath while the cleanup checks item1.Key,
                            // and both refer to the one extracted file.
                            queueDetailFiles.RestoreFilePath = item;
                            // Every entry built from this archive gets the same FileName, the
                            // archive's own name, so history can group the restored files by their
                            // source archive.
                            queueDetailFiles.FileName = latestFile.Name;
                            // Key is the extracted file's full path and Value the archive's name.
                            // A blank Key marks a placeholder for a missing archive or failed
                            // extraction, and the loop below counts such entries as not restored.
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, latestFile.Name));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);

                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        // Takes the last segment of the extraction folder path. When ExtractFile
                        // leaves tempFilePath empty, this name is empty too.
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = latestFile.Name;
                        // A failed extraction becomes one placeholder carrying
                        // restoreFileInfo.Error, so the loop counts it once in notfileCount and
                        // copies nothing.
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }


                    // Runs after either branch. When Files holds only a placeholder, the inner
                    // check adds one to notfileCount, nothing is copied and fileCount stays 0,
                    // which gives FAILED below.
                    foreach (var item in queueDetail.Files)
                    {
                        // Each entry holds exactly one pair on this path, so the inner loop runs
                        // once for every extracted file.
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            // A placeholder falls through to the else, which only raises
                            // notfileCount.
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    // A file that has gone since it was listed is counted as not
                                    // restored and skipped. The continue still passes through the
                                    // outer finally, so cleanup runs for it.
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        // The target keeps the extracted file's own name, placed
                                        // flat in destPath. File.Copy without overwrite throws
                                        // when the target exists, so any earlier file of that name
                                        // is deleted first.
                                        string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        DirectoryHelper.DeleteFile(copyFile);
                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: three extracted files that all copy leave
                                        // fileCount at 3 and notfileCount at 0, so the checks
                                        // below give SUCCESS and the method returns true.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // Rethrowing ends the loop: files after the first failure
                                        // are not attempted. The catch below rethrows again, and
                                        // the method's own catch then marks the whole job FAILED
                                        // with this message.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The extracted file is deleted whether or not its copy
                                        // succeeded, so no restored file is left in the temp
                                        // folder.
                                        File.Delete(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Stores the message as the job-level error. The method's
                                    // catch, reached through the rethrow below, writes the same
                                    // message there again.
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // A second cleanup of the same path that also runs after a
                                    // continue or a rethrow. The File.Exists check skips a file
                                    // the inner finally has already removed.
                                    if (File.Exists(item1.Key))
                                    {
                                        File.Delete(item1.Key);
                                    }
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }




                    // The two checks run in this order. Nothing copied gives FAILED, and nothing
                    // missed gives SUCCESS; when both counters are zero, the SUCCESS check runs
                    // last and wins. With some files copied and some not, neither check runs, so
                    // Status keeps its incoming value and the method returns false. Example: two
                    // files copied and one missing gives fileCount 2 and notfileCount 1, so
                    // neither branch runs.
                    if (fileCount == 0)
                    {
                        // Both counters can be 0 when extraction succeeds but produces no
                        // top-level files. This FAILED is then replaced by SUCCESS in the next
                        // check, although nothing was copied.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        restoreStatus = false;
                    }

                    if (notfileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Passed;
                        restoreStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a rethrown copy failure, ends here. The job is set to
                // FAILED, and the message becomes the job-level error that history records.
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs on every exit. When the failure happened before extraction, tempFilePath is
                // still empty at this point.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            // SendRestoreSet uses this flag to choose between the success and the failure e-mail.
            // The flag is false whenever the catch ran or the counter checks did not reach
            // SUCCESS.
            return restoreStatus;
        }

        /// <summary>
        /// Restores the newest local archive onto a network share. Finding, copying and extracting
        /// follow LocalRestoreOnLocal. The share is signed on with the destination's SharedDrive
        /// credentials only after extraction, just before the copy loop. Every top-level extracted
        /// file is copied; none is skipped by extension.
        /// </summary>
        private bool LocalRestoreOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Set to true only by the SUCCESS branch at the end, which needs at least one copy and
            // no misses.
            bool restoreStatus = false;

            // The counting matches LocalRestoreOnLocal. The differences lie in where the final
            // checks sit and how they combine, as noted at those checks.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;
            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // These are the destination's credentials, used only for the sign-on before
                // copying. The source is read without signing on.
                string IP = restoreSet.Destination.SharedDriveServer;
                string UserName = restoreSet.Destination.SharedDriveUsername;
                string Password = restoreSet.Destination.SharedDrivePassword;

                // The destination lives on the share and is created only after the sign-on below
                // succeeds, whereas LocalRestoreOnLocal creates its destination before searching
                // for the archive.
                destPath = restoreSet.Destination.DestinationPath;


                sourcePath = restoreSet.Source.SourcePath;
                FileInfo latestFile = null;



                if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // Same dated-folder rule as in LocalRestoreOnLocal: every "20" folder below
                    // SourcePath must parse, or the job fails.
                    List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                    DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                    latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }

                // A missing archive records one placeholder entry. On this path no sign-on or copy
                // is attempted.
                if (latestFile == null)
                {
                    // Status is not set in this branch. The fileCount check after the if/else
                    // finds 0 copies and marks the job FAILED.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                    bool extractStatus = false;

                    // A per-run temp folder named after the set and the current millisecond, as in
                    // LocalRestoreOnLocal.
                    tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(tempDestPath))
                    {
                        Directory.CreateDirectory(tempDestPath);
                    }

                    string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                    // The archive is copied and extracted before the sign-on, so a refused sign-on
                    // still costs a full copy and extraction in the temp folder.
                    File.Copy(fileName, tempCopyName);

                    restoreFileInfo.TotalFiles = 1;
                    FileInfo zipFile = new FileInfo(fileName);
                    restoreFileInfo.CompressedDataSize = zipFile.Length;
                    zipFile = null;

                    // tempFilePath becomes the extraction folder here and is what the finally
                    // block deletes.
                    extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // The sum is taken before the sign-on, so the byte total stays in
                        // restoreFileInfo even when the sign-on later fails and nothing reaches
                        // the share.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFilePath = item;
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, latestFile.Name));
                            queueDetailFiles.Error = string.Empty;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);

                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = latestFile.Name;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                        // This placeholder still goes through the sign-on below. After a
                        // successful sign-on it only adds one to notfileCount; after a refused one
                        // it is overwritten with the sign-on message.
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // Sign-on must succeed before destPath on the share is written. A refused
                    // sign-on goes to the else branch, and nothing is copied.
                    if (NetworkHelper.Authenticate(IP, UserName, Password))
                    {
                        // CreateDirectory also creates any missing parent folders along the share
                        // path, so only the share itself has to exist.
                        if (!Directory.Exists(destPath))
                        {
                            Directory.CreateDirectory(destPath);
                        }



                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                // A local copy of the pair. Key is used for the existence check
                                // and the cleanup, and Value for the not-found message.
                                KeyValuePair<string, string> file = item1;
                                if (!string.IsNullOrWhiteSpace(file.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(file.Key))
                                        {
                                            queueDetailFiles.FileName = file.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(file.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            // The existing target is removed first because
                                            // File.Copy does not overwrite.
                                            string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                            DirectoryHelper.DeleteFile(copyFile);
                                            File.Copy(item.RestoreFilePath, copyFile);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: two extracted files copied leave fileCount at
                                            // 2 and notfileCount at 0, and the else-if below then
                                            // sets SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            // Rethrowing stops the copy loop at the first failure.
                                            // The method's catch then marks the job FAILED.
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // This inner cleanup calls DirectoryHelper.DeleteFile,
                                            // where LocalRestoreOnLocal calls File.Delete
                                            // directly. Both target the extracted file just
                                            // handled.
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = file.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        if (File.Exists(file.Key))
                                        {
                                            File.Delete(file.Key);
                                        }
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }
                    }
                    else
                    {
                        // Walks every entry, including the placeholder from a failed extraction.
                        // Each one gets the sign-on message and adds one to notfileCount before
                        // the throw below.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                KeyValuePair<string, string> file = item1;
                                item.FileName = file.Key;
                                // Every entry gets the not-logged-in message before the throw, so
                                // the history rows show why nothing was restored.
                                item.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                item.Deleted = false;
                                File.Delete(file.Value);
                                notfileCount++;
                            }
                        }
                        // The throw hands control to the catch at the end of the method, which
                        // sets FAILED and stores this text as restoreFileInfo.Error.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                    }
                }

                // Both counters at 0 end as FAILED here, because the SUCCESS test is an else-if
                // and never runs once fileCount is 0.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                // SUCCESS needs a restored file and notfileCount to be zero.
                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Also runs after a refused sign-on, so extracted files that were never copied to
                // the share are removed together with their folder.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest local archive into a database through SqlBackupAndRestore. There is
        /// no destination folder. Each extracted file, except those whose extension ends in "CS",
        /// is handed to the database calls one by one.
        /// </summary>
        private bool LocalRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // True only from the SUCCESS branch. A failing database call resets it through the
            // method's catch.
            bool restoreStatus = false;

            // fileCount counts files that went through both database calls without a throw.
            // notfileCount counts placeholders and files that vanished.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // This method has no destination path. SqlBackupAndRestore receives the whole
                // restore set together with each extracted file's path.
                sourcePath = restoreSet.Source.SourcePath;
                FileInfo latestFile = null;
                if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // Dated folders below SourcePath that do not follow the GetDateTimePart format
                    // are skipped, as in LocalRestoreOnLocal.
                    List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                    DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                    latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }

                if (latestFile == null)
                {
                    // Status is set here because the counter checks sit inside the else, so they
                    // never run on this path.
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                    bool extractStatus = false;

                    // Per-run temp folder, unique per set name and millisecond.
                    tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(tempDestPath))
                    {
                        Directory.CreateDirectory(tempDestPath);
                    }

                    string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                    File.Copy(fileName, tempCopyName);

                    restoreFileInfo.TotalFiles = 1;
                    FileInfo zipFile = new FileInfo(fileName);
                    restoreFileInfo.CompressedDataSize = zipFile.Length;
                    zipFile = null;

                    extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {

                        // The sum is taken before the CS filter, so skipped files still count.
                        // Example: a 2,097,152-byte backup plus a 4,096-byte skipped file give
                        // 2,101,248.
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        // Files that pass the filter get entries in GetFiles order, and each one
                        // later gets its own pair of database calls.
                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Extracted files whose extension ends in upper-case "CS" are left
                            // out, so they never reach the database calls. EndsWith with a string
                            // argument is case-sensitive, so ".cs" still passes. An empty
                            // extension yields an empty string here, not null, and passes.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                // FileName is the temp copy's name, which is the same as the
                                // archive's name because the copy keeps latestFile.Name.
                                queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = latestFile.Name;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // If the filter removed every file, Files is empty, both counters stay 0, and
                    // the if/else-if below gives FAILED.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        // DeleteExistingDatabase runs before RestoreSQLBackup for
                                        // each file. If the restore then throws, nothing in this
                                        // method reverses the first call. With several extracted
                                        // files, each file repeats both calls in turn.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        // RestoreSQLBackup receives the same restore set and
                                        // extracted path as the call just before it.
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: one backup file restored gives fileCount 1 and
                                        // notfileCount 0, so the else-if below sets SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first database failure stops the loop, and the
                                        // method's catch marks the job FAILED with this message.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The extracted backup file is deleted whether the restore
                                        // succeeded or not.
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Runs on the same path after the inner finally, and also
                                    // after a continue for a file that had already vanished.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }



                    // Runs with placeholders and with runs in which every file was filtered out,
                    // and both end FAILED here.
                    if (fileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        restoreStatus = false;
                    }

                    // SUCCESS needs a restored file and notfileCount to be zero. With files
                    // restored, a single skipped or missing file leaves Status unchanged and the
                    // return value false.
                    else if (notfileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Passed;
                        restoreStatus = true;
                    }
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Picks the Access route only when DataSourceType is ACCESS; every other value goes the
        /// SQL route. This method has no try block, because both callees catch their own
        /// exceptions.
        /// </summary>
        private bool LocalRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Holds the callee's result unchanged. Files and Status stay exactly as the callee set
            // them.
            bool restoreStatus = false;
            // LocalRestore has already confirmed the BUSY destination, so this is the second level
            // of routing, based only on the data source.
            if (restoreSet.Destination.DataSourceType == Zalviria.BAR.Common.Enumerations.DataSourceType.Access)
            {
                restoreStatus = LocalRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                restoreStatus = LocalRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest local archive into the Access data folder. Files are copied into
        /// AccessDataDirectory, replacing same-named files, and extracted files whose extension
        /// ends in "CS" are skipped.
        /// </summary>
        private bool LocalRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Set to true only by the SUCCESS check, which on this path can run even when nothing
            // was copied.
            bool restoreStatus = false;

            // The counters mean the same as in LocalRestoreOnLocal, and the final checks are
            // likewise two plain ifs.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;
            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // AccessDataDirectory serves as the destination folder and is created, with
                // missing parents, before the archive is looked up.
                destPath = restoreSet.Destination.AccessDataDirectory;
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }


                sourcePath = restoreSet.Source.SourcePath;
                FileInfo latestFile = null;

                if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // Every "20" folder below the source must parse as a dated name, or the job
                    // fails.
                    List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                    DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                    latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }

                if (latestFile == null)
                {
                    // Status is set directly because the counter checks live inside the else
                    // branch and are skipped here.
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                    bool extractStatus = false;

                    tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(tempDestPath))
                    {
                        Directory.CreateDirectory(tempDestPath);
                    }

                    string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                    File.Copy(fileName, tempCopyName);

                    restoreFileInfo.TotalFiles = 1;
                    FileInfo zipFile = new FileInfo(fileName);
                    restoreFileInfo.CompressedDataSize = zipFile.Length;
                    zipFile = null;

                    extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // The sum includes files that the CS filter below leaves out, so
                        // ActualDataSize can exceed the bytes actually copied.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Same case-sensitive "CS" filter as in LocalRestoreOnSql.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = latestFile.Name;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // If the filter removed every file, both counters stay 0, and the last check,
                    // a plain if, sets SUCCESS with nothing copied. LocalRestoreOnSql, which uses
                    // else-if, gives FAILED for the same files.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {

                                        // The target is built from AccessDataDirectory again,
                                        // which is the same folder as destPath. It is removed
                                        // first because File.Copy does not overwrite.
                                        string copyFile = restoreSet.Destination.AccessDataDirectory + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        DirectoryHelper.DeleteFile(copyFile);
                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: two data files copied with none missing give
                                        // fileCount 2 and notfileCount 0, so the job ends SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first copy failure stops the loop; files after it
                                        // stay in the temp folder until the finally block removes
                                        // the folder.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Removes the extracted file with
                                        // DirectoryHelper.DeleteFile, the same call the outer
                                        // cleanup uses below.
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Targets the same path again, after the inner finally or
                                    // after a continue.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }




                    // Example: fileCount 1 and notfileCount 1 skip both branches, so restoreStatus
                    // stays false and Status keeps the value it was loaded with.
                    if (fileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        restoreStatus = false;
                    }

                    // Both counters at zero leave SUCCESS in place, because this check comes
                    // second.
                    if (notfileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Passed;
                        restoreStatus = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Local archive into the BUSY SQL route. The steps match LocalRestoreOnSql: the "CS"
        /// filter, then DeleteExistingDatabase followed by RestoreSQLBackup for each remaining
        /// file.
        /// </summary>
        private bool LocalRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files that went through both database calls. notfileCount counts
            // placeholders and files that vanished before their turn.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;
            try
            {
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                sourcePath = restoreSet.Source.SourcePath;
                FileInfo latestFile = null;

                if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    // Dated-folder candidates that do not parse are skipped, as in LocalRestoreOnLocal.
                    List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                    DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                    latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(sourcePath);

                    latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                }

                if (latestFile == null)
                {
                    // Set here because the counter checks below run only inside the else.
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                    bool extractStatus = false;

                    tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                    if (!Directory.Exists(tempDestPath))
                    {
                        Directory.CreateDirectory(tempDestPath);
                    }

                    string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                    File.Copy(fileName, tempCopyName);

                    restoreFileInfo.TotalFiles = 1;
                    FileInfo zipFile = new FileInfo(fileName);
                    restoreFileInfo.CompressedDataSize = zipFile.Length;
                    zipFile = null;

                    extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed over every top-level extracted file before the CS filter below,
                        // so skipped files add to ActualDataSize.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Files whose extension ends in upper-case "CS" are not restored.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = latestFile.Name;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // If every file was filtered out, both counters stay 0, and the second check
                    // below, a plain if, gives SUCCESS without any database call.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        // The existing database call comes first and the restore
                                        // second for every file; a throw from either stops the
                                        // loop.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Each successful pair of calls adds one, so three backup
                                        // files restored give fileCount 3.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path once more,
                                    // after the inner cleanup or after a continue.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }



                    if (fileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        restoreStatus = false;
                    }

                    // A plain if here, where LocalRestoreOnSql uses else-if, so both counters at 0
                    // give SUCCESS on this route.
                    if (notfileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Passed;
                        restoreStatus = true;
                    }

                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }

        /// <summary>
        /// Routes a share-source job by destination type. An unknown type returns false with Status
        /// unchanged.
        /// </summary>
        private bool SharedRestore(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Stays false when no case matches or when a callee lets an exception escape its own
            // catch.
            bool restoreStatus = false;
            try
            {
                // Routing uses the destination of the restore set loaded for this job, not the
                // destination byte stored on the queue entry.
                switch (restoreSet.Destination.DestinationType)
                {
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.LocalDrive:
                        restoreStatus = SharedRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SharedDrive:
                        restoreStatus = SharedRestoreeOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SqlServer:
                        restoreStatus = SharedRestoreRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.Busy:
                        restoreStatus = SharedRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only logs the exception. restoreStatus stays false, and SendRestoreSet's failure
                // branch follows.
                LogHelper.WriteLog(ex);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest archive on a source share into a local folder. The source share is
        /// signed on with the source's SharedDrive credentials before any directory is read. If
        /// sign-on fails, nothing is searched and the job is FAILED. Every top-level extracted file
        /// is copied.
        /// </summary>
        private bool SharedRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                destPath = restoreSet.Destination.DestinationPath;

                // Credentials come from the source, not the destination, because the share is
                // where the archive is read.
                string IP = restoreSet.Source.SharedDriveServer;
                string UserName = restoreSet.Source.SharedDriveUsername;
                string Password = restoreSet.Source.SharedDrivePassword;

                // SourcePath is on the share and is read only after the sign-on below succeeds.
                sourcePath = restoreSet.Source.SourcePath;

                // Sign-on gates everything below it, including creating destPath and listing
                // SourcePath.
                if (NetworkHelper.Authenticate(IP, UserName, Password))
                {
                    // The destination folder is created only after sign-on, so a refused sign-on
                    // leaves no empty folder behind.
                    if (!Directory.Exists(destPath))
                    {
                        Directory.CreateDirectory(destPath);
                    }
                    FileInfo latestFile = null;
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        // Every "20" folder on the share below SourcePath must follow the dated
                        // format, or the job fails.
                        List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                        DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                        latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }

                    if (latestFile == null)
                    {
                        // Status is set here because the counter checks sit inside the else
                        // branch.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = string.Empty;
                        queueDetailFiles.FileName = string.Empty;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }
                    else
                    {
                        string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                        bool extractStatus = false;

                        // Extraction happens in the local temp folder, so the copy loop reads
                        // local files only.
                        tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                        if (!Directory.Exists(tempDestPath))
                        {
                            Directory.CreateDirectory(tempDestPath);
                        }

                        string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                        // The archive is copied from the share into the temp folder, and
                        // extraction works on that copy. File.Copy does not overwrite.
                        File.Copy(fileName, tempCopyName);

                        restoreFileInfo.TotalFiles = 1;
                        // CompressedDataSize is read from the file on the share.
                        FileInfo zipFile = new FileInfo(fileName);
                        restoreFileInfo.CompressedDataSize = zipFile.Length;
                        zipFile = null;

                        extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                        if (extractStatus)
                        {
                            // The extraction folder is local, so listing and summing these files
                            // does not touch the share.
                            string[] tempFileNames = Directory.GetFiles(tempFilePath);
                            restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                            foreach (var item in tempFileNames)
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = latestFile.Name;
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, latestFile.Name));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);

                            }
                        }
                        else
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                            queueDetailFiles.Error = restoreFileInfo.Error;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);

                        }



                        // No second sign-on is needed here because the destination is a local
                        // folder.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(item1.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(item1.Key))
                                        {
                                            queueDetailFiles.FileName = item1.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                            // An earlier file of the same name in destPath is
                                            // deleted first, since File.Copy does not overwrite.
                                            DirectoryHelper.DeleteFile(copyFile);
                                            File.Copy(item.RestoreFilePath, copyFile);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: four files copied give fileCount 4 and
                                            // notfileCount 0, so the job ends SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            // The first failed copy stops the loop, and the
                                            // method's catch marks the job FAILED.
                                            throw ex;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = item1.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item1.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }



                        // With copies and misses both above 0, neither check runs, restoreStatus
                        // stays false and Status keeps its loaded value.
                        if (fileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Failed;
                            restoreStatus = false;
                        }

                        // SUCCESS wins when both counters are zero, because it is checked second.
                        if (notfileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Passed;
                            restoreStatus = true;
                        }


                    }
                }
                else
                {
                    // A refused source sign-on is reported with the source user name, and the
                    // catch below stores this text as the job error.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Also runs after a refused sign-on, when tempFilePath is still empty.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest archive from one share onto another. Two sign-ons are made: the
        /// source share first, with the Source credentials, before anything is read; the
        /// destination share later, with the Destination credentials, once extraction is done.
        /// Every top-level extracted file is copied.
        /// </summary>
        private bool SharedRestoreeOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // These credentials serve the first sign-on, which must succeed before SourcePath
                // is read at all.
                string IP = restoreSet.Source.SharedDriveServer;
                string UserName = restoreSet.Source.SharedDriveUsername;
                string Password = restoreSet.Source.SharedDrivePassword;
                // destPath is on the destination share and is created only after the second
                // sign-on.
                destPath = restoreSet.Destination.DestinationPath;
                sourcePath = restoreSet.Source.SourcePath;

                if (NetworkHelper.Authenticate(IP, UserName, Password))
                {
                    // The destination credentials are read now but used only after extraction.
                    string IP1 = restoreSet.Destination.SharedDriveServer;
                    string UserName1 = restoreSet.Destination.SharedDriveUsername;
                    string Password1 = restoreSet.Destination.SharedDrivePassword;


                    FileInfo latestFile = null;
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        // Dated folders on the source share that do not parse as in GetDateTimePart are skipped.
                        List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                        DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                        latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }

                    // Status is not set here. The fileCount check after the if/else finds 0 copies
                    // and marks the job FAILED.
                    if (latestFile == null)
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = string.Empty;
                        queueDetailFiles.FileName = string.Empty;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }
                    else
                    {
                        string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                        bool extractStatus = false;

                        tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                        if (!Directory.Exists(tempDestPath))
                        {
                            Directory.CreateDirectory(tempDestPath);
                        }

                        string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                        // The archive is copied from the source share into the local temp folder
                        // before extraction.
                        File.Copy(fileName, tempCopyName);

                        restoreFileInfo.TotalFiles = 1;
                        FileInfo zipFile = new FileInfo(fileName);
                        restoreFileInfo.CompressedDataSize = zipFile.Length;
                        zipFile = null;

                        extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                        if (extractStatus)
                        {
                            string[] tempFileNames = Directory.GetFiles(tempFilePath);
                            restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                            foreach (var item in tempFileNames)
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = latestFile.Name;
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, latestFile.Name));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);

                            }
                        }
                        else
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                            queueDetailFiles.Error = restoreFileInfo.Error;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);

                        }

                        // This second sign-on must succeed before writing to the destination
                        // share. If it fails, every entry is marked and the method throws to its
                        // catch.
                        if (NetworkHelper.Authenticate(IP1, UserName1, Password1))
                        {
                            if (!Directory.Exists(destPath))
                            {
                                Directory.CreateDirectory(destPath);
                            }

                            foreach (var item in queueDetail.Files)
                            {
                                foreach (var item1 in item.TempDestRestoreFiles)
                                {
                                    KeyValuePair<string, string> file = item1;
                                    if (!string.IsNullOrWhiteSpace(file.Key))
                                    {
                                        try
                                        {
                                            if (!File.Exists(file.Key))
                                            {
                                                queueDetailFiles.FileName = file.Value;
                                                queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(file.Value));
                                                queueDetailFiles.Deleted = false;
                                                notfileCount++;
                                                continue;
                                            }

                                            try
                                            {
                                                // Target on the destination share, removed first
                                                // because File.Copy does not overwrite.
                                                string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                                DirectoryHelper.DeleteFile(copyFile);
                                                File.Copy(item.RestoreFilePath, copyFile);
                                                queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                                queueDetailFiles.Error = string.Empty;
                                                queueDetailFiles.Deleted = false;
                                                // Trace: two files copied with none missed give
                                                // fileCount 2 and notfileCount 0, so the else-if
                                                // below sets SUCCESS.
                                                fileCount++;

                                            }
                                            catch (Exception ex)
                                            {
                                                notfileCount++;
                                                queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                                queueDetailFiles.Error = ex.Message;
                                                queueDetailFiles.Deleted = false; ;
                                                LogHelper.WriteLog(ex);
                                                throw ex;
                                            }
                                            finally
                                            {
                                                DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            restoreFileInfo.Error = ex.Message;
                                            queueDetailFiles.FileName = file.Key;
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Calls DirectoryHelper.DeleteFile on the same
                                            // extracted path again, after the inner cleanup or
                                            // after a continue.
                                            DirectoryHelper.DeleteFile(file.Key);
                                        }

                                    }
                                    else
                                        notfileCount++;
                                }
                            }
                        }
                        else
                        {
                            // Runs over every entry, the placeholder included. Each one gets the
                            // destination sign-on message and adds one to notfileCount before the
                            // throw below.
                            foreach (var item in queueDetail.Files)
                            {
                                foreach (var item1 in item.TempDestRestoreFiles)
                                {
                                    KeyValuePair<string, string> file = item1;
                                    item.FileName = file.Key;
                                    item.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                    item.Deleted = false;
                                    File.Delete(file.Value);
                                    notfileCount++;
                                }
                            }
                            // Reported with the destination user name, which tells it apart from a
                            // source sign-on failure further down.
                            throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                        }

                    }

                    // Runs after both branches of the archive check, so a missing archive arrives
                    // with fileCount 0 and ends FAILED. Both counters at 0 also give FAILED,
                    // because the SUCCESS test is an else-if.
                    if (fileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        restoreStatus = false;
                    }

                    // SUCCESS needs a restored file and notfileCount to be zero.
                    else if (notfileCount == 0)
                    {
                        queueDetail.Status = (byte)QueueStatus.Passed;
                        restoreStatus = true;
                    }
                }
                else
                {
                    // A refused source sign-on ends the job before anything is searched or
                    // extracted.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Also runs after either refused sign-on. tempFilePath is empty if the refusal
                // came before extraction.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest archive on a source share into a database. Sign-on uses the source
        /// credentials. Extracted files whose extension ends in "CS" are skipped, and each
        /// remaining file goes through DeleteExistingDatabase and then RestoreSQLBackup.
        /// </summary>
        private bool SharedRestoreRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files that went through both database calls. notfileCount counts
            // placeholders and files that vanished.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // Only the source share is signed on in this method. No share credentials are read
                // for the database side.
                string IP = restoreSet.Source.SharedDriveServer;
                string UserName = restoreSet.Source.SharedDriveUsername;
                string Password = restoreSet.Source.SharedDrivePassword;
                sourcePath = restoreSet.Source.SourcePath;

                // Nothing on the share is read until this sign-on succeeds.
                if (NetworkHelper.Authenticate(IP, UserName, Password))
                {
                    FileInfo latestFile = null;
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        // SearchOption.AllDirectories walks the whole tree under SourcePath on the
                        // share, on every run.
                        List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                        DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                        latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }

                    if (latestFile == null)
                    {
                        // Set here because the counter checks are inside the else branch.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = string.Empty;
                        queueDetailFiles.FileName = string.Empty;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }
                    else
                    {
                        string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                        bool extractStatus = false;

                        tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                        if (!Directory.Exists(tempDestPath))
                        {
                            Directory.CreateDirectory(tempDestPath);
                        }

                        string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                        File.Copy(fileName, tempCopyName);

                        restoreFileInfo.TotalFiles = 1;
                        FileInfo zipFile = new FileInfo(fileName);
                        restoreFileInfo.CompressedDataSize = zipFile.Length;
                        zipFile = null;

                        extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                        if (extractStatus)
                        {
                            string[] tempFileNames = Directory.GetFiles(tempFilePath);
                            // Summed before the CS filter, so skipped files count toward
                            // ActualDataSize although they never reach the database.
                            restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                            foreach (var item in tempFileNames)
                            {
                                string ext = Path.GetExtension(item);
                                // Case-sensitive "CS" filter, as in LocalRestoreOnSql.
                                if (!ext.EndsWith("CS"))
                                {
                                    queueDetailFiles = new EQueueDetailFiles();
                                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                    queueDetailFiles.RestoreFilePath = item;
                                    queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                    queueDetailFiles.Error = string.Empty;
                                    queueDetailFiles.Deleted = false;
                                    queueDetail.Files.Add(queueDetailFiles);
                                }
                            }
                        }
                        else
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                            queueDetailFiles.Error = restoreFileInfo.Error;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }

                        // If every file was filtered out, both counters stay 0, and the two plain
                        // ifs below then give SUCCESS.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(item1.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(item1.Key))
                                        {
                                            queueDetailFiles.FileName = item1.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            
                                            // For every file the existing database call runs
                                            // before the restore. A throw from either call stops
                                            // the loop and fails the job.
                                            SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                            SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: one backup file restored gives fileCount 1,
                                            // notfileCount 0, and SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            // Both calls target the same path. File.Delete does
                                            // not throw for a file that is already gone, as long
                                            // as its folder still exists.
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                            File.Delete(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = item1.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; 
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // A third removal of the same path, after the two in the
                                        // inner finally.
                                        DirectoryHelper.DeleteFile(item1.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }



                        // Two plain ifs. With fileCount 2 and notfileCount 1, neither runs, and
                        // Status keeps its incoming value.
                        if (fileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Failed;
                            restoreStatus = false;
                        }

                        if (notfileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Passed;
                            restoreStatus = true;
                        }


                    }
                }
                else
                {
                    // A refused source sign-on, reported with the source user name.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Access route only for DataSourceType ACCESS; everything else goes to the SQL route.
        /// </summary>
        private bool SharedRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Here the BUSY destination is split a second time, on DataSourceType.
            bool restoreStatus = false;
            if (restoreSet.Destination.DataSourceType == Zalviria.BAR.Common.Enumerations.DataSourceType.Access)
            {
                restoreStatus = SharedRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                restoreStatus = SharedRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest archive on a source share into the Access data folder. Sign-on uses
        /// the source credentials, and files whose extension ends in "CS" are skipped.
        /// </summary>
        private bool SharedRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                string IP = restoreSet.Source.SharedDriveServer;
                string UserName = restoreSet.Source.SharedDriveUsername;
                string Password = restoreSet.Source.SharedDrivePassword;
                // Only the source share is signed on in this method. No sign-on is made for
                // AccessDataDirectory.
                destPath = restoreSet.Destination.AccessDataDirectory;
                sourcePath = restoreSet.Source.SourcePath;

                // AccessDataDirectory is created only after sign-on succeeds.
                if (NetworkHelper.Authenticate(IP, UserName, Password))
                {
                    if (!Directory.Exists(destPath))
                    {
                        Directory.CreateDirectory(destPath);
                    }
                    FileInfo latestFile = null;
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        // Every "20" folder on the share must follow the dated format.
                        List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                        DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                        latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }

                    if (latestFile == null)
                    {
                        // Status is set directly because the counter checks are inside the else.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = string.Empty;
                        queueDetailFiles.FileName = string.Empty;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }
                    else
                    {
                        string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                        bool extractStatus = false;

                        tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                        if (!Directory.Exists(tempDestPath))
                        {
                            Directory.CreateDirectory(tempDestPath);
                        }

                        string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                        File.Copy(fileName, tempCopyName);

                        restoreFileInfo.TotalFiles = 1;
                        FileInfo zipFile = new FileInfo(fileName);
                        restoreFileInfo.CompressedDataSize = zipFile.Length;
                        zipFile = null;

                        extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                        if (extractStatus)
                        {
                            string[] tempFileNames = Directory.GetFiles(tempFilePath);
                            // The sum includes files that the CS filter below leaves out.
                            restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                            foreach (var item in tempFileNames)
                            {
                                string ext = Path.GetExtension(item);
                                // Files whose extension ends in upper-case "CS" are not copied.
                                if (!ext.EndsWith("CS"))
                                {
                                    queueDetailFiles = new EQueueDetailFiles();
                                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                    queueDetailFiles.RestoreFilePath = item;
                                    queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                    queueDetailFiles.Error = string.Empty;
                                    queueDetailFiles.Deleted = false;
                                    queueDetail.Files.Add(queueDetailFiles);
                                }
                            }
                        }
                        else
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                            queueDetailFiles.Error = restoreFileInfo.Error;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);

                        }



                        // With every file filtered out, both counters stay 0, and the plain ifs
                        // below turn that into SUCCESS.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(item1.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(item1.Key))
                                        {
                                            queueDetailFiles.FileName = item1.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            // AccessDataDirectory is the same folder as destPath.
                                            // The target is removed first because File.Copy does
                                            // not overwrite.
                                            string copyFile = restoreSet.Destination.AccessDataDirectory + "\\" + Path.GetFileName(item.RestoreFilePath);
                                            DirectoryHelper.DeleteFile(copyFile);
                                            File.Copy(item.RestoreFilePath, copyFile);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: three data files copied with none missed give
                                            // fileCount 3 and SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            // The first failed copy stops the loop and fails the
                                            // job.
                                            throw ex;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                            
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = item1.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; 
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Calls DirectoryHelper.DeleteFile on the same path once
                                        // more, after the inner cleanup.
                                        DirectoryHelper.DeleteFile(item1.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }




                        // Example: fileCount 2 and notfileCount 1 run neither branch, so
                        // restoreStatus stays false and Status keeps its loaded value.
                        if (fileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Failed;
                            restoreStatus = false;
                        }

                        if (notfileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Passed;
                            restoreStatus = true;
                        }


                    }
                }
                else
                {
                    // A refused source sign-on ends the job with this message.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }

            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs after a refused source sign-on too, with tempFilePath still empty.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest archive on a source share through the BUSY SQL route. The steps
        /// match SharedRestoreRestoreOnSql, except that the extracted file is removed only once,
        /// through DirectoryHelper.DeleteFile.
        /// </summary>
        private bool SharedRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files restored through both database calls. notfileCount counts
            // placeholders and vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string sourcePath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;

            try
            {

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;

                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // Source credentials only. The database restore does not sign on to any share.
                string IP = restoreSet.Source.SharedDriveServer;
                string UserName = restoreSet.Source.SharedDriveUsername;
                string Password = restoreSet.Source.SharedDrivePassword;
                sourcePath = restoreSet.Source.SourcePath;

                // Sign-on with the source credentials comes before any read of SourcePath.
                if (NetworkHelper.Authenticate(IP, UserName, Password))
                {
                    FileInfo latestFile = null;
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        List<DirectoryInfo> updatedFolders = directory.GetDirectories("20*", SearchOption.AllDirectories).ToList();
                        DirectoryInfo lastUpdatedFolder = GetLastUpdatedFolder(updatedFolders);

                        latestFile = lastUpdatedFolder.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }
                    else
                    {
                        DirectoryInfo directory = new DirectoryInfo(sourcePath);

                        latestFile = directory.GetFiles(restoreSet.Source.SourceFilePattern + "*." + restoreSet.Extension, SearchOption.AllDirectories).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
                    }

                    if (latestFile == null)
                    {
                        // Set here because the counter checks run only inside the else.
                        queueDetail.Status = (byte)QueueStatus.Failed;
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = string.Empty;
                        queueDetailFiles.FileName = string.Empty;
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }
                    else
                    {
                        string fileName = latestFile.DirectoryName + "\\" + latestFile.Name;
                        bool extractStatus = false;

                        tempDestPath = Path.Combine(tempDestPath, restoreSet.Name + "-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"));
                        if (!Directory.Exists(tempDestPath))
                        {
                            Directory.CreateDirectory(tempDestPath);
                        }

                        string tempCopyName = tempDestPath + "\\" + latestFile.Name;

                        File.Copy(fileName, tempCopyName);

                        restoreFileInfo.TotalFiles = 1;
                        FileInfo zipFile = new FileInfo(fileName);
                        restoreFileInfo.CompressedDataSize = zipFile.Length;
                        zipFile = null;

                        extractStatus = ZipHelper.ExtractFile(tempCopyName, out tempFilePath, restoreFileInfo);

                        if (extractStatus)
                        {
                            string[] tempFileNames = Directory.GetFiles(tempFilePath);
                            // Summed before the CS filter, so ActualDataSize also covers files
                            // that are skipped.
                            restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                            foreach (var item in tempFileNames)
                            {
                                string ext = Path.GetExtension(item);
                                // Files whose extension ends in "CS" are excluded,
                                // case-sensitively.
                                if (!ext.EndsWith("CS"))
                                {
                                    queueDetailFiles = new EQueueDetailFiles();
                                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                    queueDetailFiles.RestoreFilePath = item;
                                    queueDetailFiles.FileName = Path.GetFileName(tempCopyName);
                                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempCopyName)));
                                    queueDetailFiles.Error = string.Empty;
                                    queueDetailFiles.Deleted = false;
                                    queueDetail.Files.Add(queueDetailFiles);
                                }
                            }
                        }
                        else
                        {
                            queueDetailFiles = new EQueueDetailFiles();
                            queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                            queueDetailFiles.FileName = latestFile.Name;
                            queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", latestFile.Name));
                            queueDetailFiles.Error = restoreFileInfo.Error;
                            queueDetailFiles.Deleted = false;
                            queueDetail.Files.Add(queueDetailFiles);
                        }


                   
                        // If Files is empty after filtering, both counters stay 0, and the plain
                        // ifs below then give SUCCESS.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                if (!string.IsNullOrWhiteSpace(item1.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(item1.Key))
                                        {
                                            queueDetailFiles.FileName = item1.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            // The existing database call comes first and the
                                            // restore second. Nothing in this method undoes the
                                            // first call if the second throws.
                                            SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                            SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Each file restored through both calls adds one, so
                                            // two backup files give fileCount 2.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = item1.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Calls DirectoryHelper.DeleteFile on the same path again,
                                        // after the inner cleanup or a continue.
                                        DirectoryHelper.DeleteFile(item1.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }


                        // Two plain ifs. With fileCount 0 and notfileCount 0 the second wins and
                        // sets SUCCESS.
                        if (fileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Failed;
                            restoreStatus = false;
                        }

                        if (notfileCount == 0)
                        {
                            queueDetail.Status = (byte)QueueStatus.Passed;
                            restoreStatus = true;
                        }


                    }
                }
                else
                {
                    // A refused source sign-on ends the job before anything is read.
                    throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Source.SharedDriveUsername));
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }

        /// <summary>
        /// Routes a Google Drive job by destination type. An unknown type returns false with Status
        /// unchanged.
        /// </summary>
        private bool GoogleRestore(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            // Stays false when DestinationType matches none of the four cases.
            bool restoreStatus = false;
            try
            {
                // Routing uses the destination of the restore set loaded for this job, not the
                // destination byte on the queue entry.
                switch (restoreSet.Destination.DestinationType)
                {
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.LocalDrive:
                        restoreStatus = GoogleRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SharedDrive:
                        restoreStatus = GoogleRestoreOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SqlServer:
                        restoreStatus = GoogleRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.Busy:
                        restoreStatus = GoogleRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only logs the exception. The job goes on to SendRestoreSet's failure branch with
                // Status as it stood.
                LogHelper.WriteLog(ex);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest Google Drive archive into a local folder.
        /// GoogleHelper.GetLastUpdatedFile is given the source's GoogleDriveSecurityKey and
        /// TempFolderPath. It reports a path through tempFilePathName, and the files in that path's
        /// folder are what gets extracted. Files whose extension ends in "CS" are skipped.
        /// </summary>
        private bool GoogleRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;
            
            // fileCount counts files copied into destPath. notfileCount counts placeholders and
            // files that vanished.
            int fileCount = 0;
            int notfileCount = 0;
            // Stays empty until ExtractFile fills it, including when GetLastUpdatedFile reports
            // false.
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // DestinationPath is created before the download, so a failed download still
                // leaves this folder in place.
                destPath = restoreSet.Destination.DestinationPath;
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                // The temp root is handed to GetLastUpdatedFile as it is. This method makes no
                // per-run subfolder of its own.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                // GetLastUpdatedFile fills this with a path whose folder is then searched for the
                // archive's parts.
                string tempFilePathName=string.Empty;

                // A new helper is created for each job, so parallel jobs never share one.
                GoogleHelper helper = new GoogleHelper();

                // A false status is recorded exactly like a missing archive: a single placeholder
                // entry, with nothing extracted or copied.
                bool status = helper.GetLastUpdatedFile(restoreSet.Source.GoogleDriveSecurityKey, restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is not set here. The counter checks after the if/else see fileCount 0
                    // and mark the job FAILED.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // This method matches parts by SourceFilePattern plus "*", with no extension.
                    // Every file in that folder whose name starts with the pattern counts toward
                    // CompressedDataSize and is passed to ExtractFile. Example: pattern "Payroll"
                    // matches "Payroll_01.zip" and also "Payroll_02.zip" if both are present.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), restoreSet.Source.SourceFilePattern + "*" );
                    // Example: parts of 10,485,760, 10,485,760 and 3,145,728 bytes give a
                    // CompressedDataSize of 24,117,248.
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    // Enum.GetName gives the member name of restoreSet.Extension as text. An
                    // undefined value gives null, which concatenates as nothing.
                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // A file with exactly the reported base name and that extension must exist in
                    // the folder. An empty result throws IndexOutOfRangeException at [0], and the
                    // catch below marks the job FAILED.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // GetFiles returns full paths, so this strips the folder and the extension,
                    // leaving the title tested below.
                    string file = Path.GetFileNameWithoutExtension(fileWithExtn);

                    // A title shorter than four characters throws ArgumentOutOfRangeException
                    // here. Titles starting with "COMP" use the ExtractFile overload without the
                    // trailing true; all others pass true. Equals is ordinal and case-sensitive,
                    // so "comp" takes the second branch.
                    if (file.Substring(0, 4).Equals("COMP"))
                    {
                        // This overload receives all matched parts plus the main file, and it
                        // reports its extraction folder through tempFilePath.
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    }
                    else
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo, true);
                    }
                    if (extractStatus)
                    {
                        // Summed over every top-level extracted file before the CS filter below.
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Files whose extension ends in upper-case "CS" are not copied.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                // FileName is the reported file's name for every extracted entry.
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        // On failure both names come from tempFilePath, the folder ExtractFile
                        // reported, because this branch has no separate archive name to use.
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // A placeholder-only Files adds one to notfileCount. Files removed by the
                    // filter add nothing to either counter.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        
                                        // The target keeps the extracted file's name and is placed
                                        // flat in destPath.
                                        string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        // The existing target must be gone before File.Copy, which
                                        // does not overwrite. Here that is done with File.Exists
                                        // and File.Delete rather than DirectoryHelper.DeleteFile.
                                        if (File.Exists(copyFile))
                                        {
                                            File.Delete(copyFile);
                                        }

                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: two files copied with none missed give fileCount
                                        // 2 and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first failed copy stops the loop, and the catch at
                                        // the end marks the job FAILED.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Deletes the extracted file whether or not its copy
                                        // succeeded.
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup or a continue.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // Placed after the if/else, so a false download also reaches it, with fileCount 0.
                // Because the SUCCESS test is an else-if, both counters at 0 also end FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
               
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Removes the extraction folder reported by ExtractFile; tempFilePath is empty if
                // the failure came earlier.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest Google Drive archive onto a network share. The download and
        /// extraction steps follow GoogleRestoreOnLocal. The destination share is signed on with
        /// the Destination credentials after extraction, and DestinationPath is created only after
        /// that. Files whose extension ends in "CS" are skipped.
        /// </summary>
        private bool GoogleRestoreOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files copied to the share. notfileCount counts placeholders,
            // vanished files and entries marked after a refused sign-on.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // Destination credentials for the share. The Google side uses the source's
                // GoogleDriveSecurityKey instead.
                string IP = restoreSet.Destination.SharedDriveServer;
                string UserName = restoreSet.Destination.SharedDriveUsername;
                string Password = restoreSet.Destination.SharedDrivePassword;

                // destPath on the share is created only after sign-on, which comes after the
                // download and extraction.
                destPath = restoreSet.Destination.DestinationPath;

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                GoogleHelper helper = new GoogleHelper();

                // A false status becomes one placeholder entry, and no sign-on or copy is
                // attempted.
                bool status = helper.GetLastUpdatedFile(restoreSet.Source.GoogleDriveSecurityKey,restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the counter checks after the if/else, which find fileCount
                    // 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Parts are matched by the reported base name plus "*", so every file sharing
                    // that prefix is summed and passed to ExtractFile. Example: "Payroll_01.zip"
                    // matches "Payroll_01.zip" and "Payroll_01.z01", but also "Payroll_010.zip".
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    // Example: parts of 5,242,880 and 1,048,576 bytes give 6,291,456.
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The main file must exist with the enum name as its extension; none found
                    // throws IndexOutOfRangeException and fails the job.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // Only the first four characters of this title matter, because they choose the
                    // ExtractFile overload.
                    string fileTitle = Path.GetFileNameWithoutExtension(fileWithExtn);

                    // Titles shorter than four characters throw here. The "COMP" prefix check is
                    // case-sensitive and chooses the overload without the trailing true.
                    if (fileTitle.Substring(0, 4).Equals("COMP"))
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    }
                    else
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo, true);
                    }
                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // The sum includes files that the CS filter below drops.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // A case-sensitive filter. Files whose extension ends in "CS" are
                            // neither copied nor counted.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        // The placeholder still passes through the sign-on step below, which
                        // either counts it as not restored or marks it with the sign-on message.
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // Writing to the share waits for this sign-on. If it is refused, every entry
                    // is marked and the method throws to its catch.
                    if (NetworkHelper.Authenticate(IP, UserName, Password))
                    {

                        // The destination is created only once sign-on has succeeded.
                        if (!Directory.Exists(destPath))
                        {
                            // CreateDirectory also creates any missing parent folders on the share
                            // path.
                            Directory.CreateDirectory(destPath);
                        }

                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                // A local copy of the pair. Key drives the existence check and the
                                // cleanup, Value the not-found message.
                                KeyValuePair<string, string> file = item1;
                                if (!string.IsNullOrWhiteSpace(file.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(file.Key))
                                        {
                                            queueDetailFiles.FileName = file.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(file.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        { 
                                            // Target on the share, removed first because File.Copy
                                            // does not overwrite.
                                            string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                            DirectoryHelper.DeleteFile(copyFile);
                                            File.Copy(item.RestoreFilePath, copyFile);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: three files copied with none missed give
                                            // fileCount 3, notfileCount 0, and SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = file.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Calls DirectoryHelper.DeleteFile on the same extracted
                                        // path again.
                                        DirectoryHelper.DeleteFile(file.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }
                    }
                    else
                    {
                        // Every entry, the placeholder included, gets the destination sign-on
                        // message before the throw.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                KeyValuePair<string, string> file = item1;
                                item.FileName = file.Key;
                                item.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                item.Deleted = false;
                                File.Delete(file.Value);
                                notfileCount++;
                            }
                        }
                        // Reported with the destination user name and stored as the job error by
                        // the catch below.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                    }

                }

                // Runs after the if/else, so a false download ends FAILED through fileCount 0.
                // Both counters at 0 also end FAILED under the else-if.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Also runs after a refused sign-on, removing extracted files that never reached
                // the share.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest Google Drive archive into a database through SqlBackupAndRestore.
        /// There is no destination folder. Files whose extension ends in "CS" are skipped, and each
        /// remaining file goes through DeleteExistingDatabase and then RestoreSQLBackup.
        /// </summary>
        private bool GoogleRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;
            
            // fileCount counts files restored through both database calls. notfileCount counts
            // placeholders and vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // The temp root goes to GetLastUpdatedFile unchanged.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A new helper per job, not shared with any other job.
                GoogleHelper helper = new GoogleHelper();

                // A false status is recorded as a missing archive with one placeholder entry.
                bool status = helper.GetLastUpdatedFile(restoreSet.Source.GoogleDriveSecurityKey,restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the counter checks after the if/else, which find fileCount
                    // 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Parts sharing the reported base name as a prefix are summed into
                    // CompressedDataSize and passed to ExtractFile together.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    // The parts are summed before extraction, so CompressedDataSize is set even if
                    // extraction later fails.
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // No file with the enum-named extension throws at [0], and the job is marked
                    // FAILED.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // GetFiles returns a full path, so the folder and the extension are stripped
                    // before the prefix test.
                    string file = Path.GetFileNameWithoutExtension(fileWithExtn);

                    // A title shorter than four characters throws ArgumentOutOfRangeException. The
                    // "COMP" check picks the overload without the trailing true.
                    if (file.Substring(0, 4).Equals("COMP"))
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    }
                    else
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo, true);
                    }
                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed before the CS filter, so files that are skipped still count.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Case-sensitive "CS" filter: ".CS" is skipped, ".cs" is not.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // If every file was filtered out, Files is empty, both counters stay 0, and
                    // the if/else-if below gives FAILED.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        
                                        // For each file the existing database call runs first and
                                        // the restore second. A throw from either call stops the
                                        // loop and fails the job.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: one backup file restored gives fileCount 1,
                                        // notfileCount 0, and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // A false download, a failed extraction or an all-filtered run each reach this
                // check with fileCount 0 and end FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Access route only when DataSourceType is ACCESS; any other value takes the SQL route.
        /// </summary>
        private bool GoogleRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;
            // GoogleRestore has already confirmed the BUSY destination, so only the data source is
            // tested here.
            if (restoreSet.Destination.DataSourceType == Zalviria.BAR.Common.Enumerations.DataSourceType.Access)
            {
                restoreStatus = GoogleRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                restoreStatus = GoogleRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest Google Drive archive into the Access data folder.
        /// AccessDataDirectory is created before the download. Files whose extension ends in "CS"
        /// are skipped, and same-named files in the folder are replaced.
        /// </summary>
        private bool GoogleRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files copied into the Access folder. notfileCount counts
            // placeholders and vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // The folder is created before the download, so a failed download still leaves it
                // in place.
                destPath = restoreSet.Destination.AccessDataDirectory;
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                GoogleHelper helper = new GoogleHelper();

                // A false status becomes one placeholder entry, with nothing extracted.
                bool status = helper.GetLastUpdatedFile(restoreSet.Source.GoogleDriveSecurityKey,restoreSet, tempDestPath, out tempFilePathName);

                // A false status skips extraction, and the counter checks after the if/else mark
                // FAILED.
                if (!status)
                {
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Files sharing the reported base name as a prefix make up the archive that
                    // ExtractFile receives.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    // Example: parts of 3,145,728 and 1,048,576 bytes give a CompressedDataSize of
                    // 4,194,304.
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // The title without the folder or the extension. The first four characters
                    // choose the overload below.
                    string file = Path.GetFileNameWithoutExtension(fileWithExtn);

                    // Titles shorter than four characters throw here. "COMP" titles use the
                    // overload without the trailing true.
                    if (file.Substring(0, 4).Equals("COMP"))
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    }
                    else
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo, true);
                    }
                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // The sum covers files that the CS filter below leaves out.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // A case-sensitive filter. Skipped files are neither copied nor
                            // counted.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // Each entry holds one pair, so the inner loop runs once for every extracted
                    // file that passed the filter.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {

                                        // AccessDataDirectory is the same as destPath. The target
                                        // is removed first because File.Copy does not overwrite.
                                        string copyFile = restoreSet.Destination.AccessDataDirectory + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        DirectoryHelper.DeleteFile(copyFile);
                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: two data files copied with none missed give
                                        // fileCount 2 and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first failed copy stops the loop and fails the job.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false; 
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path once more,
                                    // after the inner cleanup.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // An else-if. With every file filtered out, both counters are 0 and the job ends
                // FAILED, whereas LocalRestoreOnBusyAccess, with its plain ifs, gives SUCCESS for
                // the same case.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest Google Drive archive through the BUSY SQL route. The steps match
        /// GoogleRestoreOnSql.
        /// </summary>
        private bool GoogleRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files restored through both database calls. notfileCount counts
            // placeholders and vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A new helper per job, so parallel jobs do not share one.
                GoogleHelper helper = new GoogleHelper();

                // A false status is handled like a missing archive.
                bool status = helper.GetLastUpdatedFile(restoreSet.Source.GoogleDriveSecurityKey,restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the counter checks after the if/else, which see fileCount
                    // 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Every file whose name starts with the reported base name is summed and
                    // passed to ExtractFile.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // The title without the folder or the extension, used only for the prefix test
                    // below.
                    string file = Path.GetFileNameWithoutExtension(fileWithExtn);

                    // A title shorter than four characters throws. The case-sensitive "COMP"
                    // prefix selects the overload without the trailing true.
                    if (file.Substring(0, 4).Equals("COMP"))
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    }
                    else
                    {
                        extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo, true);
                    }
                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed before the CS filter.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Files whose extension ends in upper-case "CS" are skipped.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // With every file filtered out, Files is empty and the else-if below ends
                    // FAILED.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {

                                        // The existing database call runs before the restore for
                                        // every file; nothing here reverses it if the restore
                                        // throws.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Each file restored through both calls adds one, so three
                                        // backup files give fileCount 3.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // A false download, a failed extraction or an all-filtered run each reach this
                // check with fileCount 0 and end FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }


        /// <summary>
        /// Routes an FTP job by destination type. An unknown type returns false with Status
        /// unchanged.
        /// </summary>
        private bool FtpRestore(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            // Returned unchanged from the chosen callee. It stays false when no case matches or an
            // exception escapes.
            bool backupStatus = false;
            try
            {
                // Routing uses the destination of the restore set loaded for this job, not the
                // byte stored on the queue entry.
                switch (restoreSet.Destination.DestinationType)
                {
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.LocalDrive:
                        backupStatus = FtpRestoreOnLocal(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SharedDrive:
                        backupStatus = FtpRestoreOnShared(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.SqlServer:
                        backupStatus = FtpRestoreOnSql(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    case Zalviria.BAR.Common.Enumerations.RestoreDestination.Busy:
                        backupStatus = FtpRestoreOnBusy(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only logs the exception. SendRestoreSet then takes its failure branch.
                LogHelper.WriteLog(ex);
            }
            return backupStatus;
        }
        /// <summary>
        /// Restores the newest FTP archive into a local folder. FtpHelper.GetLastUpdatedFile takes
        /// the restore set and TempFolderPath and reports a path through tempFilePathName. Unlike
        /// the Google methods, there is no "COMP" check: ExtractFile is always called without the
        /// trailing true. Files whose extension ends in "CS" are skipped.
        /// </summary>
        private bool FtpRestoreOnLocal(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files copied into destPath. notfileCount counts placeholders and
            // vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // DestinationPath is created before the download, so a failed download still
                // leaves this folder.
                destPath = restoreSet.Destination.DestinationPath;
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                // The temp root goes to FtpHelper unchanged. No per-run subfolder is made in this
                // method.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A false status becomes one placeholder entry, and nothing is extracted or
                // copied.
                bool status = FtpHelper.GetLastUpdatedFile( restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is not set here. The checks after the if/else find fileCount 0 and
                    // mark FAILED.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Parts sharing the reported base name as a prefix are summed and passed to
                    // ExtractFile. Example: "Payroll_01*" matches "Payroll_01.zip" and
                    // "Payroll_01.z01".
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    // Example: parts of 2,097,152 and 524,288 bytes give a CompressedDataSize of
                    // 2,621,440.
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist; an empty result throws at
                    // [0] and fails the job.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // This overload takes all matched parts and the main file, and it reports the
                    // extraction folder through tempFilePath.
                    extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);
                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed before the CS filter below, so skipped files are included.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Case-sensitive "CS" filter, as in the other database and cloud
                            // paths.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // A placeholder-only Files adds one to notfileCount. Files removed by the
                    // filter add nothing.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {

                                        // The target keeps the extracted file's name and lies flat
                                        // in destPath.
                                        string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        // The existing target is removed first because File.Copy
                                        // does not overwrite.
                                        DirectoryHelper.DeleteFile(copyFile);
                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: two files copied with none missed give fileCount
                                        // 2 and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first failed copy stops the loop, and the catch at
                                        // the end marks the job FAILED.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Deletes the extracted file whether or not its copy
                                        // succeeded.
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup or a continue.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // Placed after the if/else, so a false download arrives with fileCount 0 and ends
                // FAILED. Both counters at 0 also end FAILED under the else-if.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
               
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest FTP archive onto a network share. The Destination credentials are
        /// used after extraction, and DestinationPath is created only once sign-on succeeds.
        /// ExtractFile is always called without the trailing true.
        /// </summary>
        private bool FtpRestoreOnShared(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // Destination credentials for the share. The FTP side is reached through FtpHelper
                // with only the restore set.
                string IP = restoreSet.Destination.SharedDriveServer;
                string UserName = restoreSet.Destination.SharedDriveUsername;
                string Password = restoreSet.Destination.SharedDrivePassword;

                // destPath on the share is created only after the sign-on, which follows the
                // download and extraction.
                destPath = restoreSet.Destination.DestinationPath;

                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A false status becomes one placeholder entry, and no sign-on is attempted.
                bool status = FtpHelper.GetLastUpdatedFile( restoreSet, tempDestPath, out tempFilePathName);
                if (!status)
                {
                    // Status is left to the checks after the if/else, which find fileCount 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Every file sharing the reported base name as a prefix is summed and passed
                    // to ExtractFile.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];



                    // The same overload is used for every title. No prefix test precedes it.
                    extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // The sum includes files that the CS filter below drops.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // A case-sensitive filter. Files whose extension ends in "CS" are
                            // neither copied nor counted.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        // The placeholder still passes through the sign-on step, which either
                        // counts it as not restored or marks it with the sign-on message.
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // Writing to the share waits for this sign-on. If it is refused, every entry
                    // is marked and the method throws.
                    if (NetworkHelper.Authenticate(IP, UserName, Password))
                    {

                        // The destination is created only after a successful sign-on.
                        if (!Directory.Exists(destPath))
                        {
                            // CreateDirectory also creates any missing parent folders on the share
                            // path.
                            Directory.CreateDirectory(destPath);
                        }

                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                // A local copy of the pair. Key drives the existence check and the
                                // cleanup, Value the not-found message.
                                KeyValuePair<string, string> file = item1;
                                if (!string.IsNullOrWhiteSpace(file.Key))
                                {
                                    try
                                    {
                                        if (!File.Exists(file.Key))
                                        {
                                            queueDetailFiles.FileName = file.Value;
                                            queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(file.Value));
                                            queueDetailFiles.Deleted = false;
                                            notfileCount++;
                                            continue;
                                        }

                                        try
                                        {
                                            string copyFile = destPath + "\\" + Path.GetFileName(item.RestoreFilePath);
                                            // Target on the share, removed first because File.Copy
                                            // does not overwrite.
                                            DirectoryHelper.DeleteFile(copyFile);
                                            File.Copy(item.RestoreFilePath, copyFile);
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = string.Empty;
                                            queueDetailFiles.Deleted = false;
                                            // Trace: three files copied with none missed give
                                            // fileCount 3, notfileCount 0, and SUCCESS.
                                            fileCount++;

                                        }
                                        catch (Exception ex)
                                        {
                                            notfileCount++;
                                            queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                            queueDetailFiles.Error = ex.Message;
                                            queueDetailFiles.Deleted = false; ;
                                            LogHelper.WriteLog(ex);
                                            throw ex;
                                        }
                                        finally
                                        {
                                            DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        restoreFileInfo.Error = ex.Message;
                                        queueDetailFiles.FileName = file.Key;
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // Calls DirectoryHelper.DeleteFile on the same extracted
                                        // path again.
                                        DirectoryHelper.DeleteFile(file.Key);
                                    }

                                }
                                else
                                    notfileCount++;
                            }
                        }
                    }
                    else
                    {
                        // Every entry, the placeholder included, gets the destination sign-on
                        // message before the throw.
                        foreach (var item in queueDetail.Files)
                        {
                            foreach (var item1 in item.TempDestRestoreFiles)
                            {
                                KeyValuePair<string, string> file = item1;
                                item.FileName = file.Key;
                                item.Error = string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername);
                                item.Deleted = false;
                                File.Delete(file.Value);
                                notfileCount++;
                            }
                        }

                        // Reported with the destination user name and stored as the job error.
                        throw new Exception(string.Format("User \"{0}\" not logged in. Make sure that the user exits on server machine.", restoreSet.Destination.SharedDriveUsername));
                    }

                }

                // Runs after the if/else, so a false download ends FAILED through fileCount 0.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Also runs after a refused sign-on, removing extracted files that never reached
                // the share.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest FTP archive into a database. Files whose extension ends in "CS" are
        /// skipped, and each remaining file goes through DeleteExistingDatabase and then
        /// RestoreSQLBackup.
        /// </summary>
        private bool FtpRestoreOnSql(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;

            // fileCount counts files restored through both database calls. notfileCount counts
            // placeholders and vanished files.
            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // The temp root goes to FtpHelper unchanged.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A false status is handled like a missing archive.
                bool status = FtpHelper.GetLastUpdatedFile( restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the counter checks after the if/else, which see fileCount
                    // 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // The parts are summed before extraction, so CompressedDataSize is set even
                    // when extraction fails.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];



                    // The same overload is used for every title, with no prefix test.
                    extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed before the CS filter, so skipped files still count.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // A case-sensitive filter. Skipped files never reach the database
                            // calls.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // With every file filtered out, Files is empty and the else-if below ends
                    // FAILED.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        
                                        // For every file the existing database call runs first and
                                        // the restore second; a throw from either stops the loop.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: one backup file restored gives fileCount 1,
                                        // notfileCount 0, and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // A false download, a failed extraction or an all-filtered run each reach this
                // check with fileCount 0 and end FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Access route only for DataSourceType ACCESS; every other value takes the SQL route.
        /// </summary>
        private bool FtpRestoreOnBusy(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            bool restoreStatus = false;
            // FtpRestore has already confirmed the BUSY destination, so only the data source is
            // tested here.
            if (restoreSet.Destination.DataSourceType == Zalviria.BAR.Common.Enumerations.DataSourceType.Access)
            {
                restoreStatus = FtpRestoreOnBusyAccess(restoreSet, queueDetail, restoreFileInfo);
            }
            else
            {
                restoreStatus = FtpRestoreOnBusySql(restoreSet, queueDetail, restoreFileInfo);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest FTP archive into the Access data folder, which is created before the
        /// download. Same-named files there are replaced, and files whose extension ends in "CS"
        /// are skipped.
        /// </summary>
        private bool FtpRestoreOnBusyAccess(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            // Set to true only by the SUCCESS branch at the end.
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // AccessDataDirectory is created before the download, so a failed download still
                // leaves it.
                destPath = restoreSet.Destination.AccessDataDirectory;
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                // The temp root is passed to FtpHelper as it is.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A false status becomes one placeholder entry.
                bool status = FtpHelper.GetLastUpdatedFile(restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the counter checks after the if/else, which find fileCount
                    // 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // Every file sharing the reported base name as a prefix counts toward
                    // CompressedDataSize.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];



                    // The same overload is used for every title.
                    extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // A case-sensitive filter. Skipped files are neither copied nor
                            // counted.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);

                    }

                    // Each entry holds one pair, so the inner loop runs once for every extracted
                    // file that passed the filter.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {

                                        // AccessDataDirectory equals destPath. The target is
                                        // removed first because File.Copy does not overwrite.
                                        string copyFile = restoreSet.Destination.AccessDataDirectory + "\\" + Path.GetFileName(item.RestoreFilePath);
                                        DirectoryHelper.DeleteFile(copyFile);
                                        File.Copy(item.RestoreFilePath, copyFile);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Trace: two data files copied with none missed give
                                        // fileCount 2 and SUCCESS.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        // The first failed copy stops the loop and fails the job.
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path once more.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // An else-if after the if/else. With every file filtered out, or after a false
                // download, fileCount is 0 and the job ends FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }
        /// <summary>
        /// Restores the newest FTP archive through the BUSY SQL route. The steps match
        /// FtpRestoreOnSql.
        /// </summary>
        private bool FtpRestoreOnBusySql(ERestoreSet restoreSet, EQueueDetail queueDetail,ERestoreFileInfo restoreFileInfo)
        {
            // Set to true only by the SUCCESS branch at the end.
            bool restoreStatus = false;

            int fileCount = 0;
            int notfileCount = 0;
            string tempFilePath = string.Empty;
            string destPath = string.Empty;
            string tempDestPath;
            EQueueDetailFiles queueDetailFiles = null;


            try
            {
                queueDetail.Files = new List<EQueueDetailFiles>();
                queueDetailFiles = null;

                // The temp root is passed to FtpHelper as it is.
                tempDestPath = Zalviria.BAR.Services.BAL.Settings.Instance.Data.TempFolderPath;
                string tempFilePathName = string.Empty;

                // A false status is recorded as a missing archive.
                bool status = FtpHelper.GetLastUpdatedFile( restoreSet, tempDestPath, out tempFilePathName);

                if (!status)
                {
                    // Status is left to the checks after the if/else, which find fileCount 0.
                    queueDetailFiles = new EQueueDetailFiles();
                    queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                    queueDetailFiles.RestoreFileName = string.Empty;
                    queueDetailFiles.FileName = string.Empty;
                    queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", string.Empty));
                    queueDetailFiles.Error = string.Format("File \"{0}\" not found.", string.Empty);
                    queueDetailFiles.Deleted = false;
                    queueDetail.Files.Add(queueDetailFiles);
                }
                else
                {
                    bool extractStatus = false;

                    // The parts are summed before extraction, so CompressedDataSize is set even
                    // when extraction fails.
                    string[] files = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "*");
                    restoreFileInfo.CompressedDataSize = files.Sum(f => new FileInfo(f).Length);

                    string extn = Enum.GetName(typeof(FileExtension), restoreSet.Extension);

                    // The file with the enum-named extension must exist, or [0] throws and the job
                    // fails.
                    string fileWithExtn = Directory.GetFiles(Path.GetDirectoryName(tempFilePathName), Path.GetFileNameWithoutExtension(tempFilePathName) + "." + extn)[0];

                    // The same overload is used for every title, with no prefix test.
                    extractStatus = ZipHelper.ExtractFile(files, fileWithExtn, out tempFilePath, restoreFileInfo);

                    if (extractStatus)
                    {
                        string[] tempFileNames = Directory.GetFiles(tempFilePath);
                        // Summed before the CS filter, so skipped files are included.
                        restoreFileInfo.ActualDataSize = tempFileNames.Sum(f => new FileInfo(f).Length);

                        foreach (var item in tempFileNames)
                        {
                            string ext = Path.GetExtension(item);
                            // Files whose extension ends in upper-case "CS" are not restored.
                            if (!ext.EndsWith("CS"))
                            {
                                queueDetailFiles = new EQueueDetailFiles();
                                queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                                queueDetailFiles.RestoreFilePath = item;
                                queueDetailFiles.FileName = Path.GetFileName(tempFilePathName);
                                queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>(item, Path.GetFileName(tempFilePathName)));
                                queueDetailFiles.Error = string.Empty;
                                queueDetailFiles.Deleted = false;
                                queueDetail.Files.Add(queueDetailFiles);
                            }
                        }
                    }
                    else
                    {
                        queueDetailFiles = new EQueueDetailFiles();
                        queueDetailFiles.TempDestRestoreFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFiles.RestoreFileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.FileName = Path.GetFileName(tempFilePath);
                        queueDetailFiles.TempDestRestoreFiles.Add(new KeyValuePair<string, string>("", Path.GetFileName(tempFilePath)));
                        queueDetailFiles.Error = restoreFileInfo.Error;
                        queueDetailFiles.Deleted = false;
                        queueDetail.Files.Add(queueDetailFiles);
                    }

                    // With every file filtered out, Files is empty and the else-if below ends
                    // FAILED.
                    foreach (var item in queueDetail.Files)
                    {
                        foreach (var item1 in item.TempDestRestoreFiles)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.Key))
                            {
                                try
                                {
                                    if (!File.Exists(item1.Key))
                                    {
                                        queueDetailFiles.FileName = item1.Value;
                                        queueDetailFiles.Error = string.Format("File \"{0}\" not found.", Path.GetFileName(item1.Value));
                                        queueDetailFiles.Deleted = false;
                                        notfileCount++;
                                        continue;
                                    }

                                    try
                                    {
                                        
                                        // The existing database call runs before the restore for
                                        // each file. Nothing in this method reverses it if the
                                        // restore throws.
                                        SqlBackupAndRestore.DeleteExistingDatabase(restoreSet, item.RestoreFilePath);
                                        SqlBackupAndRestore.RestoreSQLBackup(restoreSet,item.RestoreFilePath);
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = string.Empty;
                                        queueDetailFiles.Deleted = false;
                                        // Each file restored through both calls adds one, so two
                                        // backup files give fileCount 2.
                                        fileCount++;

                                    }
                                    catch (Exception ex)
                                    {
                                        notfileCount++;
                                        queueDetailFiles.RestoreFileName = Path.GetFileName(item.RestoreFilePath);
                                        queueDetailFiles.Error = ex.Message;
                                        queueDetailFiles.Deleted = false; ;
                                        LogHelper.WriteLog(ex);
                                        throw ex;
                                    }
                                    finally
                                    {
                                        DirectoryHelper.DeleteFile(item.RestoreFilePath);
                                    }

                                }
                                catch (Exception ex)
                                {
                                    restoreFileInfo.Error = ex.Message;
                                    queueDetailFiles.FileName = item1.Key;
                                    queueDetailFiles.Error = ex.Message;
                                    queueDetailFiles.Deleted = false;
                                    notfileCount++;
                                    LogHelper.WriteLog(ex);
                                    throw ex;
                                }
                                finally
                                {
                                    // Calls DirectoryHelper.DeleteFile on the same path again,
                                    // after the inner cleanup.
                                    DirectoryHelper.DeleteFile(item1.Key);
                                }

                            }
                            else
                                notfileCount++;
                        }
                    }

                }

                // A false download, a failed extraction or an all-filtered run each reach this
                // check with fileCount 0 and end FAILED.
                if (fileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                    restoreStatus = false;
                }

                else if (notfileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                    restoreStatus = true;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                restoreStatus = false;
                restoreFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // Runs on every exit. tempFilePath is empty if the failure came before extraction.
                DirectoryHelper.DeleteDirectory(tempFilePath);
            }
            return restoreStatus;
        }


        /// <summary>
        /// Starts every queued restoration job without waiting for any of them. Each SendRestoreSet
        /// call runs on a thread-pool thread through delegate BeginInvoke, which .NET Framework
        /// supports. Jobs run in parallel with each other, and this method returns as soon as all
        /// have been started. An empty list starts nothing.
        /// </summary>
        public void SendRestoreSetFromQueueProcess()
        {
            // Stays null if ListQueueDetail throws. The catch then runs, and no job is started.
            List<EQueueDetail> processList = null;
            DSendRestoreSet restoreSetDelegate;
            // Created only in the catch, and only for logging.
            DRestoreFailed restorefailed;

            try
            {

                // Passes ActionType.Restore, so the restore entries are selected from the queue.
                using (Zalviria.BAR.Services.BAL.QueueDetail queueDetail = new Zalviria.BAR.Services.BAL.QueueDetail())
                {
                    // The using block disposes the queue BAL object once the list is read, before
                    // any job starts; each job opens its own BAL objects.
                    processList = queueDetail.ListQueueDetail(ActionType.Restore);
                }
                // Each entry becomes one independent job. A null list would throw here and land in
                // the catch below.
                foreach (var item in processList)
                {
                    // A fresh delegate per job. Every BeginInvoke must be matched by an EndInvoke
                    // to observe the result and release the call's resources; RestoreCompleting
                    // does that.
                    restoreSetDelegate = new DSendRestoreSet(SendRestoreSet);
                    // The state argument is null because RestoreCompleting recovers the delegate
                    // from the AsyncResult instead of from AsyncState.
                    restoreSetDelegate.BeginInvoke(item, new AsyncCallback(RestoreCompleting), null);
                }
            }
            catch (Exception ex)
            {
                 // Only failures while listing or starting jobs reach this catch; an exception
                 // inside a job surfaces in RestoreCompleting instead. RestoreSetFailed logs the
                 // exception and the next line logs it again, so it appears twice in the log.
                 restorefailed = new DRestoreFailed(RestoreSetFailed);
                 restorefailed(ex);
                LogHelper.WriteLog(ex);
            }

        }
        /// <summary>
        /// Runs one queued job end to end: load the restore set, dispatch on source type, send the
        /// e-mail, then move the entry to history. The finally block always moves the entry to
        /// history and deletes it from the queue, whatever happened before, so a failed job is not
        /// picked up again from the queue. Returns true only when the chosen restore method
        /// reported success.
        /// </summary>
        public bool SendRestoreSet(EQueueDetail queueDetail)
        {
            // Returned even after a caught exception. If an e-mail helper throws after a
            // successful restore, the flag stays true and the method still returns true.
            bool restoreStatus = false;
            ERestoreSet restoreSet = null;
            ERestoreFileInfo restoreFileInfo = null;
            try
            {
                // StartedOn and CompletedOn use local time. CompletedOn is set only when the
                // dispatch returns normally, so a throw from GetRestoreSet leaves it unset.
                queueDetail.StartedOn = System.DateTime.Now;
                // One ERestoreFileInfo per job. The chosen restore method fills it, and the e-mail
                // helpers and the history move read it.
                restoreFileInfo = new ERestoreFileInfo();

                // A new BAL object per job, so jobs running in parallel never share one.
                Zalviria.BAR.Services.BAL.RestoreSet restoreSetBal = new Zalviria.BAR.Services.BAL.RestoreSet();
                // The restore set is read fresh from the BAL for each job, so edits made to a set
                // before its job starts are picked up.
                restoreSet = restoreSetBal.GetRestoreSet(queueDetail.SetID);


                // SourceType is stored as a byte and compared against the RestoreSource enum values
                // cast to byte. A value with no case runs no restore, leaves restoreStatus false,
                // and still goes through the failure e-mail and the move to history.
                switch (queueDetail.SourceType)
                {
                    // local
                    case (byte)RestoreSource.Local:
                        // Every dispatcher receives the same three objects. The method it picks
                        // writes Files and Status on queueDetail, and sizes and errors on
                        // restoreFileInfo.
                        restoreStatus = LocalRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    // shared
                    case (byte)RestoreSource.Shared:
                        restoreStatus = SharedRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    // google drive
                    case (byte)RestoreSource.Google:                    
                        restoreStatus = GoogleRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                    //ftp
                    case (byte)RestoreSource.FTP:                    
                        restoreStatus = FtpRestore(restoreSet, queueDetail, restoreFileInfo);
                        break;
                }

                // The restore methods catch their own exceptions, so this line is reached after
                // FAILED jobs as well, giving them a completion time too.
                queueDetail.CompletedOn = System.DateTime.Now;

                

                // MachineName is filled in just before restoreSet is handed to the e-mail helpers.
                restoreSet.MachineName = Environment.MachineName;

                // restoreStatus is true only when the chosen method reached its SUCCESS branch.
                if (restoreStatus)
                {
                    // A success e-mail needs a recipient, a sender and SendOnSuccess. A blank or
                    // whitespace-only address skips it silently. A throw from the e-mail helper
                    // lands in the catches below after the restore has already finished, and
                    // history is still written.
                    if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To)
                       && !string.IsNullOrWhiteSpace(restoreSet.Notification.SenderAddress)
                       && restoreSet.Notification.SendOnSuccess)
                    {
                        // Receives the same restoreFileInfo that history reads, so the e-mail and
                        // the history record show the same sizes.
                        EmailHelper.SendSuccessEmail(restoreSet, queueDetail, restoreFileInfo);
                    }
                }
                else
                {
                    // The failure e-mail follows the same rule with SendOnFailure. It also covers
                    // jobs whose source type matched no case.
                    if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To)
                            && !string.IsNullOrWhiteSpace(restoreSet.Notification.SenderAddress)
                            && restoreSet.Notification.SendOnFailure)
                    {
                        // Receives restoreFileInfo with whatever error the restore method stored.
                        EmailHelper.SendFailureEmail(restoreSet, queueDetail, restoreFileInfo);
                    }
                }
            }
            catch (BusinessException ex)
            {
                // A BusinessException is only logged, exactly like any other exception, so both
                // catches lead to the same outcome.
                LogHelper.WriteLog(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            finally
            {
                // This runs after both catches as well, so every started job leaves the queue with
                // a history record. The history Error is whatever the restore method or its
                // helpers put into restoreFileInfo.Error.
                MoveRestoreSetQueueToHistory(queueDetail, restoreFileInfo);
            }
            // True only when the chosen method succeeded and no later step reset the flag.
            return restoreStatus;
        }
      
        /// <summary>
        /// Completion callback for one job, running on the thread that finished it. The cast works
        /// because delegate BeginInvoke hands its callback a
        /// System.Runtime.Remoting.Messaging.AsyncResult, whose AsyncDelegate is the delegate that
        /// was invoked. EndInvoke rethrows any exception that escaped SendRestoreSet on the pool
        /// thread, and that exception lands in the catch here.
        /// </summary>
        private void RestoreCompleting(IAsyncResult result)
        {
            bool status = false;
            try
            {
                // The cast works because this callback receives the IAsyncResult produced by the
                // BeginInvoke call in SendRestoreSetFromQueueProcess.
                System.Runtime.Remoting.Messaging.AsyncResult asyncres = (System.Runtime.Remoting.Messaging.AsyncResult)result;
                DSendRestoreSet del = (DSendRestoreSet)asyncres.AsyncDelegate;
                // Returns SendRestoreSet's bool. An exception thrown from SendRestoreSet's finally
                // block, such as a failing history save, is rethrown here.
                status = del.EndInvoke(result);
                DRestoreSucceeded restoreSucceeded = new DRestoreSucceeded(RestoresetSucceeded);
                // The name passed is empty, so the logged event reads "Data Restored successfully
                // for  ." whatever value EndInvoke returned.
                restoreSucceeded("");

            }
            catch (Exception ex)
            {
                // Logs once here and again inside RestoreSetFailed, so each escaped exception
                // appears twice in the log.
                LogHelper.WriteLog(ex);
                DRestoreFailed restoresetFailed = new DRestoreFailed(RestoreSetFailed);
                restoresetFailed(ex);
                status = false;
            }
        }
        /// <summary>
        /// Writes an Event-type log entry. For a name "Payroll" the text is "Data Restored
        /// successfully for Payroll ." with a space before the period, from the format string.
        /// </summary>
        private void RestoresetSucceeded(string restoreName)
        {
            string reportMsg = string.Format("Data Restored successfully for {0} .", restoreName);
            // The entry is written with LogType.Information.
            LogHelper.WriteLog(reportMsg, LogType.Information);
        }
        /// <summary>
        /// Only logs; nothing here changes the queue or history, which SendRestoreSet has already
        /// handled in its finally block.
        /// </summary>
        private void RestoreSetFailed(Exception ex)
        {
            // Writes the exception through LogHelper. Both callers in this class also log it
            // separately.
            LogHelper.WriteLog(ex);
        }

    }
}
