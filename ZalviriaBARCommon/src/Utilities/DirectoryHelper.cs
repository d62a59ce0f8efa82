/*
 * Static file-system helpers that delete files and folders, copy folder trees, and prune a folder
 * of entries named in EHistoryFiles lists. The pruning methods list the top level of a folder
 * once, match each list entry's BARFileName against that listing by substring, and hand matches to
 * DeleteDirectory or DeleteFile. The network variants first call NetworkHelper.Authenticate and do
 * nothing if it fails. Apart from CopyDirectory, every public method catches exceptions and logs
 * them through LogHelper instead of rethrowing.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;

namespace Zalviria.BAR.Common.Utilities {

    public class DirectoryHelper {

        public DirectoryHelper() { }

        /// <summary>
        /// Reports failure as false instead of throwing, so DeleteFile can decide whether to retry.
        /// </summary>
        static bool TryDelete(FileInfo file) {
            bool result = true;

            try {
                file.Delete();
            }
            catch {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Blocks the caller while retrying: with retry 15, a file that never deletes is tried at
        /// counter 0 through 15, which is 16 attempts and 15 sleeps of 3 seconds, about 45 seconds
        /// in all. A path that does not exist returns at once.
        /// </summary>
        public static void DeleteFile(string file) {
            try {
                FileInfo info = new FileInfo(file);

                if (info.Exists) {
                    int retry = 15;
                    int counter = 0;
                    bool noRetry = false;

                    while (!noRetry) {
                        GC.Collect();

                        if (TryDelete(info)) {
                            noRetry = true;
                        }
                        else if (counter < retry) {
                            System.Threading.Thread.Sleep(3000);
                        }
                        else {
                            noRetry = true;
                        }

                        // Incremented after the check, which is why a persistent failure gets one
                        // attempt more than the retry value.
                        counter++;
                    }
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Deletes recursively; a missing folder is a no-op, and any failure is only logged.
        /// </summary>
        public static void DeleteDirectory(string folder) {
            try {
                DirectoryInfo dir = new DirectoryInfo(folder);

                if (dir.Exists) {
                    dir.Delete(true);
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Recursively copies every file and subfolder, overwriting files that already exist at the
        /// destination. Exceptions are not caught and reach the caller, and destination must be
        /// non-empty because its last character is read first.
        /// </summary>
        public static void CopyDirectory(string source, string destination) {
            // Ensures a trailing separator so the plain string concatenations below form child
            // paths.
            if (destination[destination.Length - 1] != Path.DirectorySeparatorChar) {
                destination += Path.DirectorySeparatorChar;
            }

            if (!Directory.Exists(destination)) {
                Directory.CreateDirectory(destination);
            }

            string[] files = Directory.GetFileSystemEntries(source);

            foreach (string element in files) {
                if (Directory.Exists(element)) {
                    CopyDirectory(element, destination + Path.GetFileName(element));
                }
                else {
                    File.Copy(element, destination + Path.GetFileName(element), true);
                }
            }
        }

        /// <summary>
        /// Works on the text between the first and last '-' of each BARFileName: for
        /// "srv-part1-part2-x.zip" that is "part1-part2", and the first top-level folder whose full
        /// path contains it is deleted. At most one folder is removed per entry.
        /// </summary>
        public static void ClearDirectories(string dirPath, List<EHistoryFiles> foldersToDelete) {
            try {
                string[] hostFolders = Directory.GetDirectories(dirPath, "*", SearchOption.TopDirectoryOnly);

                foreach (EHistoryFiles fileToDelete in foldersToDelete) {
                    if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName)) {
                        string dateWiseFolder = fileToDelete.BARFileName;
                        dateWiseFolder = dateWiseFolder.Substring(dateWiseFolder.IndexOf('-') + 1);
                        // A name with no '-' makes LastIndexOf return -1, so this Substring
                        // throws; the outer catch then logs it and the remaining entries are
                        // skipped.
                        dateWiseFolder = dateWiseFolder.Substring(0, dateWiseFolder.LastIndexOf('-'));

                        // The listing was taken once before the loop, so a folder deleted for an
                        // earlier entry can still be returned here, and deleting it again is a
                        // harmless no-op.
                        string folderToDelete = hostFolders.FirstOrDefault(t => t.Contains(dateWiseFolder));

                        if (folderToDelete != null) {
                            DeleteDirectory(folderToDelete);
                        }
                    }
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Deletes the first top-level file whose full path contains BARFileName, using
        /// DeleteFile's retry loop, so each match can block for up to about 45 seconds.
        /// </summary>
        public static void ClearDirectoryFiles(string dirPath, List<EHistoryFiles> filesToDelete) {
            try {
                string[] hostedFiles = Directory.GetFiles(dirPath, "*.*", SearchOption.TopDirectoryOnly);

                foreach (EHistoryFiles fileToDelete in filesToDelete) {
                    if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName)) {
                        string fileName = hostedFiles.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));

                        if (fileName != null) {
                            DeleteFile(fileName);
                        }
                    }
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Same matching as ClearDirectories, preceded by authentication against the given server.
        /// </summary>
        public static void ClearNetworkDirectories(string dirPath, List<EHistoryFiles> foldersToDelete, string server,
                                                   string username, string password) {
            try {
                // A failed authentication returns silently, with no log entry and nothing deleted.
                if (!NetworkHelper.Authenticate(server, username, password)) {
                    return;
                }

                string[] hostFolders = Directory.GetDirectories(dirPath, "*", SearchOption.TopDirectoryOnly);

                foreach (EHistoryFiles fileToDelete in foldersToDelete) {
                    if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName)) {
                        string dateWiseFolder = fileToDelete.BARFileName;
                        dateWiseFolder = dateWiseFolder.Substring(dateWiseFolder.IndexOf('-') + 1);
                        dateWiseFolder = dateWiseFolder.Substring(0, dateWiseFolder.LastIndexOf('-'));

                        string folderToDelete = hostFolders.FirstOrDefault(t => t.Contains(dateWiseFolder));

                        if (folderToDelete != null) {
                            DeleteDirectory(folderToDelete);
                        }
                    }
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Same as ClearDirectoryFiles, but it deletes nothing unless NetworkHelper.Authenticate
        /// succeeds first.
        /// </summary>
        public static void ClearNetworkDirectoryFiles(string dirPath, List<EHistoryFiles> filesToDelete, string server,
                                                      string username, string password) {
            try {
                if (!NetworkHelper.Authenticate(server, username, password)) {
                    return;
                }

                string[] hostedFiles = Directory.GetFiles(dirPath, "*.*", SearchOption.TopDirectoryOnly);

                foreach (EHistoryFiles fileToDelete in filesToDelete) {
                    if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName)) {
                        string fileName = hostedFiles.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));

                        if (fileName != null) {
                            DeleteFile(fileName);
                        }
                    }
                }
            }
            catch (Exception ex) {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
