/*
 * Checks GoogleHelper's upload, restore, existence check and deletion against a drive kept in a
 * temp folder. The constructor points the drive replacement at that folder through process
 * environment variables and makes sure the registry holds a product title. Dispose removes that
 * title only if this instance wrote it, then deletes the whole folder. Each test makes archives of
 * seeded random bytes with MakeZip and uploads them in 1 KB chunks. It then asserts through
 * GetLastUpdatedFile, IsDirectoryExist or the delete methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zalviria.BAR.Cloud;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace ZalviriaBARCloud.Tests
{
    /// <summary>
    /// Upload, list, download and delete through GoogleHelper against the local drive replacement
    /// (stubs/GoogleDrive), each test on a fresh drive folder.
    /// </summary>
    public class GoogleHelperTests : IDisposable
    {
        private const string RefreshToken = "test-refresh-token";
        private const string RegPath = @"SOFTWARE\Zalviria\BAR";
        /// <summary>
        /// A new GUID per instance, and xUnit builds one instance per test, so each test gets its
        /// own drive folder.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "bar-cloud-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only when the constructor wrote the Product value, so Dispose never removes a value
        /// that was already there.
        /// </summary>
        private readonly bool addedProduct;
        /// <summary>
        /// A fixed seed makes the archive bytes the same on every run.
        /// </summary>
        private readonly Random random = new Random(7);

        public GoogleHelperTests()
        {
            Directory.CreateDirectory(Path.Combine(work, "drive"));
            // Environment variables are process-wide, so each new instance repoints them at its
            // own folder before any upload.
            Environment.SetEnvironmentVariable("GOOGLEDRIVE_STUB_ROOT", Path.Combine(work, "drive"));
            Environment.SetEnvironmentVariable("GOOGLEDRIVE_STUB_REFRESH_TOKEN", RefreshToken);
            // The product title (the description every upload carries) is an installed registry setting.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegPath))
            {
                if (key.GetValue("Product") == null)
                {
                    key.SetValue("Product", "BAR Test");
                    addedProduct = true;
                }
            }
        }

        public void Dispose()
        {
            if (addedProduct)
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegPath, true))
                {
                    // Passing false makes DeleteValue not throw if the value is already gone.
                    key.DeleteValue("Product", false);
                }
            }
            // A recursive delete removes the drive folder, the archives and any restore folder
            // together.
            Directory.Delete(work, true);
        }

        private string MakeZip(string name, int size, out byte[] bytes)
        {
            // Random bytes rather than a real archive, so a download can be compared byte for
            // byte.
            bytes = new byte[size];
            random.NextBytes(bytes);
            string path = Path.Combine(work, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static EBackupSet BackupSet(FileStructure structure)
        {
            return new EBackupSet
            {
                Source = new EBackupSource { SourceType = BackupSource.File },
                Destination = new EBackupDestination
                {
                    DestinationType = BackupDestination.Google,
                    FileStructure = structure,
                    GoogleDriveSecurityKey = RefreshToken,
                    GoogleDriveFolder = string.Empty
                }
            };
        }

        // 1 KB chunks, so each upload goes up in several chunks, the last one partial.
        private static ESettings Settings()
        {
            // With 1 KB chunks the 5121-byte archive goes up as five full chunks plus one of a
            // single byte, and the 2500-byte one as two full chunks plus one of 452 bytes.
            return new ESettings { GoogleFileChunkSize = 1 };
        }

        [Fact]
        public void ChunkedUploadsAreListedAndTheNewestIsDownloaded()
        {
            byte[] older, newer;
            string olderZip = MakeZip("Backup-2014-01-02-10-20-30-1.zip", 2500, out older);
            string newerZip = MakeZip("Backup-2015-03-04-05-06-07-1.zip", 5121, out newer);
            // The newer archive is uploaded first, so the restore cannot rely on upload order and
            // must choose by the stamp in the name.
            new GoogleHelper().Upload(BackupSet(FileStructure.Date_Wise_File), newerZip, Settings(), DateTime.Now);
            new GoogleHelper().Upload(BackupSet(FileStructure.Date_Wise_File), olderZip, Settings(), DateTime.Now);
            // A matching folder whose name is no date, which the restore must skip.
            byte[] other;
            new GoogleHelper().Upload(BackupSet(FileStructure.Date_Wise_File), MakeZip("Backup-old-1.zip", 100, out other), Settings(), DateTime.Now);

            ERestoreSet restoreSet = new ERestoreSet
            {
                Source = new ERestoreSource
                {
                    GoogleDriveFolder = string.Empty,
                    SourceFilePattern = "Backup*",
                    FileStructure = FileStructure.Date_Wise_File
                }
            };
            string restorePath = Path.Combine(work, "restore");
            Directory.CreateDirectory(restorePath);
            string downloaded;

            Assert.True(new GoogleHelper().GetLastUpdatedFile(RefreshToken, restoreSet, restorePath, out downloaded));
            // The file lands in a folder named by the archive name without its trailing number,
            // and is itself named by the prefix alone.
            Assert.Equal(Path.Combine(restorePath, "Backup-2015-03-04-05-06-07", "Backup.zip"), downloaded);
            // Same bytes as the newer archive, so its chunks were joined in order.
            Assert.Equal(newer, File.ReadAllBytes(downloaded));
        }

        [Fact]
        public void ADateWiseRestoreFromAFolderWithNoDateFoldersFindsNothing()
        {
            // A flat upload makes the folder "Backups" and puts only "Backups.zip" in it.
            byte[] bytes;
            new GoogleHelper().Upload(BackupSet(FileStructure.Date_Wise_File), MakeZip("Backups-1.zip", 100, out bytes), Settings(), DateTime.Now);
            ERestoreSet restoreSet = new ERestoreSet
            {
                Source = new ERestoreSource
                {
                    GoogleDriveFolder = "Backups",
                    SourceFilePattern = "Backup*",
                    FileStructure = FileStructure.Date_Wise_Folder
                }
            };
            string restorePath = Path.Combine(work, "restore");
            Directory.CreateDirectory(restorePath);
            string downloaded;

            // Backups holds no folder named by a date, so nothing is found and false is returned.
            Assert.False(new GoogleHelper().GetLastUpdatedFile(RefreshToken, restoreSet, restorePath, out downloaded));
        }

        [Fact]
        public void DateWiseUploadIsDeletedWithItsDateFolder()
        {
            byte[] bytes;
            string zip = MakeZip("Backup-2014-01-02-10-20-30-1.zip", 3000, out bytes);
            // Called without a run time; the next two assertions show that a folder named by the
            // stamp and an entry named by the full archive name both appear.
            new GoogleHelper().Upload(BackupSet(FileStructure.Date_Wise_Folder), zip, Settings());
            Assert.True(GoogleHelper.IsDirectoryExist(RefreshToken, "2014-01-02-10-20-30"));
            Assert.True(GoogleHelper.IsDirectoryExist(RefreshToken, "Backup-2014-01-02-10-20-30-1.zip"));

            // Deletion is driven by the archive name kept in the history entry.
            new GoogleHelper().DeleteDateWiseDirectories(RefreshToken,
                new List<EHistoryFiles> { new EHistoryFiles { BARFileName = "Backup-2014-01-02-10-20-30-1.zip" } });

            Assert.False(GoogleHelper.IsDirectoryExist(RefreshToken, "2014-01-02-10-20-30"));
            Assert.False(GoogleHelper.IsDirectoryExist(RefreshToken, "Backup-2014-01-02-10-20-30-1.zip"));
        }

        [Fact]
        public void DeleteFilesRemovesOnlyTheNamedUploads()
        {
            byte[] bytes;
            string first = MakeZip("Backup-2014-01-02-10-20-30-1.zip", 100, out bytes);
            string second = MakeZip("Backup-2014-01-02-10-20-30-2.zip", 100, out bytes);
            // One helper instance serves both uploads and the delete.
            GoogleHelper helper = new GoogleHelper();
            helper.Upload(BackupSet(FileStructure.Date_Wise_File), first, Settings());
            helper.Upload(BackupSet(FileStructure.Date_Wise_File), second, Settings());

            helper.DeleteFiles(RefreshToken,
                new List<EHistoryFiles> { new EHistoryFiles { BARFileName = "Backup-2014-01-02-10-20-30-1.zip" } });

            Assert.False(GoogleHelper.IsDirectoryExist(RefreshToken, "Backup-2014-01-02-10-20-30-1.zip"));
            // The second archive shares the stamp, so removal goes by full name, not by stamp.
            Assert.True(GoogleHelper.IsDirectoryExist(RefreshToken, "Backup-2014-01-02-10-20-30-2.zip"));
        }
    }
}
