/*
 * Backs up the companies listed in the set's CompanyCodes text. For each code, the folder under
 * AccessDataDirectory must hold db.mdb or db.bds. That folder goes through
 * ZipHelper.CreateBusyBackupFile into a timestamped folder under the temp path, then through
 * ZipHelper.AddToArchive. The size limit passed to AddToArchive depends on the destination type.
 * Each company adds entries to queueDetail.Files: one per archive part found on success, or a
 * single entry carrying the error on failure. Success and failure counts set queueDetail.Status,
 * and the sizes are summed into backupFileInfo. Any exception marks the run Failed and returns the
 * success count reached so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.Logging;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Backup of accounting company data kept in Access files ({AccessDataDirectory}\{code}\db.mdb
    /// or .bds): each company's files are copied to a temp folder and archived, the archive parts
    /// are added to queueDetail.Files the way SqlBackupAndRestore.BusyBackup adds them.
    /// </summary>
    public static class AccessBackupAndRestore
    {
        /// <summary>
        /// Returns how many companies were archived.
        /// </summary>
        public static int BusyBackup(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo, out DateTime CurrentDateTime)
        {
            int successFileCount = 0;
            int failFileCount = 0;
            long actualDataSize = 0;
            long compressedDataSize = 0;
            // A single timestamp is taken for the whole run. It names every company's folder and
            // is handed back through the out parameter, so the caller sees the same moment.
            CurrentDateTime = DateTime.Now;

            try
            {
                // The list is replaced, not appended to, so entries left by an earlier call on the
                // same queueDetail are dropped.
                queueDetail.Files = new List<EQueueDetailFiles>();
                EQueueDetailFiles queueDetailFile = null;
                string tempFolderPath = Settings.Instance.Data.TempFolderPath;
                if (!Directory.Exists(tempFolderPath))
                {
                    Directory.CreateDirectory(tempFolderPath);
                }

                // Codes may be separated by any of these characters, and empty entries are
                // dropped. For example, "A01,,A02;" gives A01 and A02. An empty list leaves both
                // counts at 0, so the status becomes Failed.
                var splitChars = new char[] { ',', '!', '?', ';', ':' };
                var compCodes = backupSet.Source.CompanyCodes.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                ESettings settings = new Settings().Load();

                foreach (string compCode in compCodes)
                {
                    string companyPath = Path.Combine(backupSet.Source.AccessDataDirectory, compCode);
                    // A company with neither file fails before anything is written to the temp
                    // folder. Its message is appended with a trailing semicolon to
                    // backupFileInfo.Error, which gathers the messages of every missing company.
                    if (!File.Exists(Path.Combine(companyPath, "db.mdb")) && !File.Exists(Path.Combine(companyPath, "db.bds")))
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.FileName = compCode;
                        queueDetailFile.BARFileName = string.Empty;
                        queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(compCode, string.Empty));
                        queueDetailFile.Error = string.Format("File \"{0}\" not found.", compCode);
                        backupFileInfo.Error += queueDetailFile.Error + ";";
                        queueDetail.Files.Add(queueDetailFile);
                        failFileCount++;
                        continue;
                    }

                    // The folder name is the code, a hyphen and the run's timestamp down to
                    // milliseconds, so companies of one run get distinct folders.
                    string destPath = tempFolderPath + @"\" + compCode + "-" + CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss-fff");
                    Directory.CreateDirectory(destPath);

                    var archivePath = string.Empty;
                    bool archiveStatus = ZipHelper.CreateBusyBackupFile(companyPath, destPath, string.Empty);
                    if (archiveStatus)
                    {
                        // The uncompressed size is measured over everything in destPath before
                        // archiving.
                        actualDataSize += new DirectoryInfo(destPath).EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);

                        // FTP, email and Google pass true and their own size setting from the
                        // loaded settings. Any other destination passes false and 0.
                        if (backupSet.Destination.DestinationType == BackupDestination.FTP)
                        {
                            archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.FtpFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                        }
                        else if (backupSet.Destination.DestinationType == BackupDestination.Email)
                        {
                            archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.EmailFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                        }
                        else if (backupSet.Destination.DestinationType == BackupDestination.Google)
                        {
                            archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, true, settings.GoogleFileSize, backupSet.Extension, out archivePath, backupFileInfo);
                        }
                        else
                        {
                            archiveStatus = ZipHelper.AddToArchive(destPath, string.Empty, false, 0, backupSet.Extension, out archivePath, backupFileInfo);
                        }
                    }
                    else if (Directory.Exists(destPath))
                    {
                        // After a failed CreateBusyBackupFile, archivePath is still empty and the
                        // partial folder is removed. The company then falls to the failure branch
                        // below.
                        Directory.Delete(destPath, true);
                    }

                    if (archiveStatus)
                    {
                        // Parts are found in the temp folder itself by the archive's file name
                        // without extension used as a prefix. Every file matching that prefix is
                        // added to the compressed size and gets its own entry.
                        var files = Directory.GetFiles(tempFolderPath, Path.GetFileNameWithoutExtension(archivePath) + "*");
                        compressedDataSize += files.Sum(f => new FileInfo(f).Length);
                        foreach (var file in files)
                        {
                            queueDetailFile = new EQueueDetailFiles();
                            queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                            queueDetailFile.BARFilePath = file;
                            queueDetailFile.FileName = compCode;
                            queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(compCode, file));
                            queueDetailFile.Error = string.Empty;
                            queueDetail.Files.Add(queueDetailFile);
                        }
                        // A company counts once, however many archive parts it produced.
                        successFileCount++;
                    }
                    else
                    {
                        queueDetailFile = new EQueueDetailFiles();
                        queueDetailFile.TempDestBarFiles = new List<KeyValuePair<string, string>>();
                        queueDetailFile.BARFileName = Path.GetFileName(archivePath);
                        queueDetailFile.FileName = compCode;
                        queueDetailFile.TempDestBarFiles.Add(new KeyValuePair<string, string>(compCode, string.Empty));
                        // The entry copies backupFileInfo.Error as it stands at this point, which
                        // may also hold the messages of missing companies handled earlier in the
                        // loop.
                        queueDetailFile.Error = backupFileInfo.Error;
                        queueDetail.Files.Add(queueDetailFile);
                        failFileCount++;
                    }
                }

                backupFileInfo.CompressedDataSize = compressedDataSize;
                backupFileInfo.ActualDataSize = actualDataSize;
                // No success gives Failed, some failures give Partial, and otherwise the status is
                // Passed. For example, three codes with one missing give counts of 2 and 1, so the
                // status is Partial.
                if (successFileCount == 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Failed;
                }
                else if (failFileCount > 0)
                {
                    queueDetail.Status = (byte)QueueStatus.Partial;
                }
                else
                {
                    queueDetail.Status = (byte)QueueStatus.Passed;
                }
            }
            catch (Exception ex)
            {
                queueDetail.Status = (byte)QueueStatus.Failed;
                // Replaces any messages gathered so far with the exception's message.
                backupFileInfo.Error = ex.Message;
                LogHelper.WriteLog(ex);
            }

            return successFileCount;
        }
    }
}
