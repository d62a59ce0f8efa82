using System;
using System.IO;
using System.Linq;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace ZalviriaBARServices.Tests
{
    /// <summary>
    /// Backups large enough to be split into parts, sent to FTP, by mail and to Google Drive, and
    /// brought back by restore sets with those sources.
    /// </summary>
    [Collection("bar service")]
    public class BARServiceSplitTransferTests
    {
        /// <summary>
        /// One instance shared by every test class in the "bar service" collection; xUnit passes it
        /// to the constructor, and those tests run one at a time.
        /// </summary>
        private readonly BARServiceFixture fixture;

        public BARServiceSplitTransferTests(BARServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Runs the job with the part sizes (in MB) saved, then puts the fixture's sizes back.
        /// </summary>
        private void WithPartSizes(int ftp, int email, int google, Action job)
        {
            // Every ESettings field is written on each save, with TempFolderPath and both chunk
            // sizes of 64 copied from the fixture's own save, so only the three part sizes differ
            // from the fixture's setup.
            Func<int, int, int, ESettings> sizes = (f, e, g) => new ESettings { TempFolderPath = fixture.TempPath, FtpFileSize = f, EmailFileSize = e, GoogleFileSize = g, FtpFileChunkSize = 64, GoogleFileChunkSize = 64 };
            // The new sizes are saved before the job is queued, so the sender reads them for this
            // run.
            fixture.Call(s => s.SaveSetting(sizes(ftp, email, google)));
            try
            {
                job();
            }
            finally
            {
                // In finally, so a failed assertion inside the job still puts back the 1, 1, 1
                // sizes that the other tests' part counts rely on, such as three Drive parts from
                // 2,500,000 bytes.
                fixture.Call(s => s.SaveSetting(sizes(1, 1, 1)));
            }
        }

        private EBackupDestination Ftp(string folder, FileStructure structure)
        {
            // The folder is a path as the FTP server sees it, relative to FtpRoot, which is the
            // fixture user's home.
            return new EBackupDestination { DestinationType = BackupDestination.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = folder, FileStructure = structure };
        }

        private ERestoreSource FtpSource(string folder, FileStructure structure, string pattern)
        {
            // SourceFilePattern selects the backup files to bring back; the tests pass the backup
            // set's name, or a name never backed up to get a failed restore.
            return new ERestoreSource { SourceType = RestoreSource.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = folder, FileStructure = structure, SourceFilePattern = pattern };
        }

        private string FtpFolder(string name)
        {
            // NewFolder is used only for a unique name; the matching folder is made under FtpRoot
            // and returned with a leading slash, as the server sees it.
            string folder = "/" + Path.GetFileName(fixture.NewFolder(name));
            Directory.CreateDirectory(fixture.FtpRoot + folder);
            return folder;
        }

        [Fact]
        public void FileBackupToDateWiseFtpIsSplitByFtpFileSizeAndRestoredWhole()
        {
            // 3,000,000 seeded random bytes, which do not shrink much when packed, are more than
            // one 2 MB FTP part but less than two, so two parts are expected.
            byte[] content = BARServiceFixture.RandomBytes(3000000, 11);
            string source = Path.Combine(fixture.NewFolder("ledger"), "ledger.dat");
            File.WriteAllBytes(source, content);
            string folder = FtpFolder("datewise");

            // Only the FTP size is raised to 2 here; the email and Google sizes stay at 1.
            WithPartSizes(2, 1, 1, () => Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(JobSet("Ledger", BackupSource.File, source, Ftp(folder, FileStructure.Date_Wise_Folder))).Status));

            // Date_Wise_Folder must leave exactly one subfolder in the FTP folder; Single fails on
            // none or several.
            string dateFolder = Directory.GetDirectories(fixture.FtpRoot + folder).Single();
            // The two parts are expected as the set's name with the .Bar and .z01 extensions, not
            // the source file's name.
            Assert.Equal(new[] { "Ledger.Bar", "Ledger.z01" }, Directory.GetFiles(dateFolder).Select(Path.GetFileName).OrderBy(n => n));

            string target = fixture.NewFolder("ledger-back");
            // The restore finds the parts inside the dated subfolder by the pattern "Ledger" and
            // must rebuild ledger.dat under its own name.
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("Ledger back", FtpSource(folder, FileStructure.Date_Wise_Folder, "Ledger"), target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(target, "ledger.dat")));

            // "Journal" matches no backup, so the restore must end Failed and write no file into
            // its target.
            string nothing = fixture.NewFolder("nothing-back");
            Assert.Equal((byte)QueueStatus.Failed, fixture.RunRestore(BARServiceJobTests.RestoreSet("Nothing back", FtpSource(folder, FileStructure.Date_Wise_Folder, "Journal"), nothing)).Status);
            Assert.Empty(Directory.GetFiles(nothing));
        }

        [Fact]
        public void FolderBackupToFlatFtpIsRestoredWhole()
        {
            string photos = fixture.NewFolder("photos");
            // 1,500,000 plus 1000 bytes at the fixture's 1 MB FTP size give two files named after
            // the set.
            byte[] big = BARServiceFixture.RandomBytes(1500000, 12);
            byte[] small = BARServiceFixture.RandomBytes(1000, 13);
            File.WriteAllBytes(Path.Combine(photos, "big.jpg"), big);
            File.WriteAllBytes(Path.Combine(photos, "small.jpg"), small);
            string folder = FtpFolder("flat");

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(JobSet("Photos", BackupSource.Folder, photos, Ftp(folder, FileStructure.Date_Wise_File))).Status);
            // Date_Wise_File leaves the files directly in the FTP folder, matched by the set name
            // and a dash, with no dated subfolder.
            Assert.Equal(2, Directory.GetFiles(fixture.FtpRoot + folder, "Photos-*").Length);

            string target = fixture.NewFolder("photos-back");
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("Photos back", FtpSource(folder, FileStructure.Date_Wise_File, "Photos"), target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(target, "big.jpg")));
            Assert.Equal(small, File.ReadAllBytes(Path.Combine(target, "small.jpg")));

            string nothing = fixture.NewFolder("nothing-back");
            Assert.Equal((byte)QueueStatus.Failed, fixture.RunRestore(BARServiceJobTests.RestoreSet("Nothing flat back", FtpSource(folder, FileStructure.Date_Wise_File, "Journal"), nothing)).Status);
            Assert.Empty(Directory.GetFiles(nothing));
        }

        [Fact]
        public void EachCompanyDataRunToFtpGoesToItsOwnFolderAndIsRestoredFromIt()
        {
            string dataDirectory = fixture.NewFolder("company-runs");
            Directory.CreateDirectory(Path.Combine(dataDirectory, "COMP0002"));
            byte[] database = BARServiceFixture.RandomBytes(4000, 16);
            File.WriteAllBytes(Path.Combine(dataDirectory, "COMP0002", "db.mdb"), database);
            string dated = FtpFolder("company-dated");
            string flat = FtpFolder("company-flat");
            // Busy source with Access data: the COMP0002 company folder under the data directory
            // holds db.mdb. Both sets share this source and differ only in FTP folder and file
            // structure.
            Func<string, string, FileStructure, EBackupSet> company = (name, folder, structure) => BARServiceJobTests.BackupSet(name,
                new EBackupSource { SourceType = BackupSource.Busy, DataSourceType = DataSourceType.Access, AccessDataDirectory = dataDirectory, CompanyCodes = "COMP0002", CompanyNames = "Demo" }, Ftp(folder, structure));

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(company("Company dated", dated, FileStructure.Date_Wise_Folder)).Status);
            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(company("Company flat", flat, FileStructure.Date_Wise_File)).Status);
            // 4000 bytes fit one part, so the flat run leaves a single file, named by the company
            // code rather than the set name; AllDirectories makes the search fail if a dated
            // subfolder or a second file is created.
            Assert.Equal("COMP0002.Bar", Path.GetFileName(Directory.GetFiles(fixture.FtpRoot + flat, "*", SearchOption.AllDirectories).Single()));

            string target = fixture.NewFolder("company-back");
            // The restore pattern is the company code, and db.mdb must come back into the target
            // folder unchanged.
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("Company flat back", FtpSource(flat, FileStructure.Date_Wise_File, "COMP0002"), target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(database, File.ReadAllBytes(Path.Combine(target, "db.mdb")));
        }

        [Fact]
        public void FileBackupByMailIsSplitByEmailFileSize()
        {
            // The email destination sends from this sender, so its SMTP account has to exist
            // first; it is saved only once for the whole collection.
            fixture.EnsureSmtpAccount();
            string source = Path.Combine(fixture.NewFolder("mailed"), "mailed.dat");
            File.WriteAllBytes(source, BARServiceFixture.RandomBytes(3000000, 14));
            EBackupSet backup = JobSet("MailParts", BackupSource.File, source, new EBackupDestination { DestinationType = BackupDestination.Email, EmailFrom = BARServiceFixture.Sender, EmailID = "parts@example.com" });

            EHistory history = null;
            // With EmailFileSize 2, the 3,000,000 bytes give two parts. history is assigned inside
            // the lambda because WithPartSizes takes an Action.
            WithPartSizes(1, 2, 1, () => history = fixture.RunBackup(backup));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            // Two files in the history row and two received mails: one mail is expected per part.
            Assert.Equal(2, history.Files.Count);
            // Mails returns every mail the server has kept, so only mails containing this test's
            // recipient address are counted.
            Assert.Equal(2, fixture.Mails().Count(m => m.Contains("parts@example.com")));
        }

        [Fact]
        public void SplitDriveBackupIsRestoredWhole()
        {
            // 2,500,000 bytes at the fixture's 1 MB Google size give three parts.
            byte[] content = BARServiceFixture.RandomBytes(2500000, 15);
            string source = Path.Combine(fixture.NewFolder("drive"), "drive.dat");
            File.WriteAllBytes(source, content);
            EBackupSet backup = JobSet("DriveParts", BackupSource.File, source, new EBackupDestination { DestinationType = BackupDestination.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty });

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(backup).Status);
            Assert.Equal(3, Directory.GetFiles(fixture.DrivePath, "*.meta").Select(File.ReadAllText).Count(m => m.Contains("Title=DriveParts-")));

            string target = fixture.NewFolder("drive-back");
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("DriveParts back",
                new ERestoreSource { SourceType = RestoreSource.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty, SourceFilePattern = "DriveParts" }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(target, "drive.dat")));

            string nothing = fixture.NewFolder("nothing-from-drive");
            Assert.Equal((byte)QueueStatus.Failed, fixture.RunRestore(BARServiceJobTests.RestoreSet("Nothing drive back",
                new ERestoreSource { SourceType = RestoreSource.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty, SourceFilePattern = "Journal" }, nothing)).Status);
            Assert.Empty(Directory.GetFiles(nothing));
        }

        [Fact]
        public void SplitDateWiseDriveBackupKeepsItsPartsInOneFolderAndIsRestoredWhole()
        {
            byte[] content = BARServiceFixture.RandomBytes(2500000, 17);
            string source = Path.Combine(fixture.NewFolder("dated-drive"), "dated.dat");
            File.WriteAllBytes(source, content);
            EBackupSet backup = JobSet("DatedParts", BackupSource.File, source, new EBackupDestination { DestinationType = BackupDestination.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty, FileStructure = FileStructure.Date_Wise_Folder });

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(backup).Status);
            // The first line of each .meta file is taken as its title; for every part of this set
            // the Parents= line is picked out.
            string[] parents = Directory.GetFiles(fixture.DrivePath, "*.meta").Select(File.ReadAllLines).Where(m => m[0].StartsWith("Title=DatedParts-")).Select(m => m.Single(l => l.StartsWith("Parents="))).ToArray();
            Assert.Equal(3, parents.Length);
            // All three Parents lines must be identical, so Date_Wise_Folder puts every part into
            // one folder instead of one folder per part.
            Assert.Single(parents.Distinct());

            string target = fixture.NewFolder("dated-drive-back");
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("DatedParts back",
                new ERestoreSource { SourceType = RestoreSource.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty, FileStructure = FileStructure.Date_Wise_Folder, SourceFilePattern = "DatedParts" }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(target, "dated.dat")));
        }

        private static EBackupSet JobSet(string name, BackupSource type, string path, EBackupDestination destination)
        {
            // File or folder source given by path alone, handed to BARServiceJobTests.BackupSet
            // with the destination.
            return BARServiceJobTests.BackupSet(name, new EBackupSource { SourceType = type, SourcePath = path }, destination);
        }
    }
}
