/*
 * End-to-end tests of the back end's jobs, all sharing one BARServiceFixture through the "bar
 * service" collection, so they run one at a time against the same SQLite file, FTP root, Drive
 * folder and maildir. Each test builds a set with BackupSet or RestoreSet. It then either calls
 * the data service directly or hands the set to fixture.RunBackup or RunRestore, which save it,
 * queue a pending manual row and run one sender pass before returning the newest history row.
 * Assertions then read the results straight from disk: archives in local folders, parts under
 * FtpRoot, Drive .meta files, and mails in the maildir. State left by earlier tests (history, the
 * saved SMTP account, earlier mails) stays, so mail checks compare counts or look for addresses
 * unique to the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Ionic.Zip;
using TallyStandIn;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace ZalviriaBARServices.Tests
{
    /// <summary>
    /// The jobs of the BAR back end, each through the data service on loopback or through the
    /// senders the host's adapters run, on a real SQLite file and local FTP, SMTP and Drive servers.
    /// </summary>
    [Collection("bar service")]
    public class BARServiceJobTests
    {
        /// <summary>
        /// The same fixture instance for every test in the collection; anything a test saves
        /// through it stays for the tests after it.
        /// </summary>
        private readonly BARServiceFixture fixture;

        public BARServiceJobTests(BARServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Builds a manual, unscheduled backup set with an empty notification and schedule list;
        /// tests that need mail or auto delete overwrite Notification, AutoDelete or DeletionPeriod
        /// on the returned object.
        /// </summary>
        internal static EBackupSet BackupSet(string name, EBackupSource source, EBackupDestination destination)
        {
            return new EBackupSet
            {
                Name = name,
                Extension = FileExtension.Bar,
                TriggerType = TriggerType.Manual,
                ScheduleType = ScheduleType.None,
                Source = source,
                Destination = destination,
                Notification = new ENotification(),
                Schedules = new List<ESchedule>()
            };
        }

        /// <summary>
        /// The destination is always a local-drive folder; tests restoring into a Busy or SqlServer
        /// destination pass null here and replace Destination afterwards.
        /// </summary>
        internal static ERestoreSet RestoreSet(string name, ERestoreSource source, string destinationPath)
        {
            return new ERestoreSet
            {
                Name = name,
                Extension = FileExtension.Bar,
                TriggerType = TriggerType.Manual,
                ScheduleType = ScheduleType.None,
                Source = source,
                Destination = new ERestoreDestination { DestinationType = RestoreDestination.LocalDrive, DestinationPath = destinationPath },
                Notification = new ENotification(),
                Schedules = new List<ESchedule>()
            };
        }

        /// <summary>
        /// Each call writes into a fresh folder from NewFolder, so tests can reuse a file name such
        /// as "ledger.dat" without overwriting each other's source.
        /// </summary>
        private string SourceFile(string name, byte[] content)
        {
            string path = Path.Combine(fixture.NewFolder("source"), name);
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Finds the entry by file name alone, ignoring any folder part the archive stores in the
        /// entry path; Single throws when no entry or more than one entry has that name.
        /// </summary>
        private static byte[] Unzip(string archive, string entry)
        {
            using (ZipFile zip = ZipFile.Read(archive))
            using (MemoryStream stream = new MemoryStream())
            {
                zip.Entries.Single(e => Path.GetFileName(e.FileName) == entry).Extract(stream);
                return stream.ToArray();
            }
        }

        [Fact]
        public void DataServiceKeepsSettingsSmtpAccountsAndSets()
        {
            // Reads back the settings the fixture constructor saved, so a failure here means the
            // service's settings store did not persist at all.
            Assert.Equal(fixture.TempPath, fixture.Call(s => s.LoadSetting()).TempFolderPath);

            // This account uses its own address, not the fixture's Sender, so deleting it below
            // leaves the account the mail tests rely on in place.
            long smtpID = fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { Name = "Office", Email = "office@example.com", Server = "127.0.0.1", Port = 25 }));
            Assert.Equal("office@example.com", fixture.Call(s => s.GetSMTPConfiguration(smtpID)).Email);
            Assert.True(fixture.Call(s => s.IsMailExist("office@example.com")));
            // No set refers to this account yet, so the service must report it as unused before it
            // can be deleted.
            Assert.False(fixture.Call(s => s.IsSMTPConfigurationBeingUsed(smtpID)));
            fixture.Call(s => s.DeleteSMTPConfiguration(smtpID));
            Assert.False(fixture.Call(s => s.IsMailExist("office@example.com")));

            EBackupSet backup = BackupSet("Ledger", new EBackupSource { SourceType = BackupSource.File, SourcePath = "/data/ledger.txt" },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = "/backups", FileStructure = FileStructure.Date_Wise_Folder });
            backup.AutoShutdown = false;
            // One schedule row, checked below through Time1 after the round trip through the
            // database.
            backup.Schedules.Add(new ESchedule { WeekDay = "Monday", Time1 = "09:00" });
            long backupID = fixture.Call(s => s.SaveBackupSet(backup));
            EBackupSet loaded = fixture.Call(s => s.LoadBackupSet(backupID));
            Assert.Equal("/data/ledger.txt", loaded.Source.SourcePath);
            Assert.Equal(FileStructure.Date_Wise_Folder, loaded.Destination.FileStructure);
            Assert.Equal("09:00", loaded.Schedules.Single().Time1);
            // The query uses lower case while the set is named "Ledger", so the existence check is
            // expected to ignore case.
            Assert.True(fixture.Call(s => s.IsBackupSetDescriptionExist("ledger")));
            // A copy's suggested description adds " (1)" to the saved name, for example "Ledger"
            // becomes "Ledger (1)".
            Assert.Equal("Ledger (1)", fixture.Call(s => s.GetNewBackupSetDescription(backupID)));
            // Disables the set; ListBackupSet must then return it with Enabled false rather than
            // leave it out.
            fixture.Call(s => s.UpdateBackupSetStatus(backupID, false));
            Assert.False(fixture.Call(s => s.ListBackupSet()).Single(b => b.ID == backupID).Enabled);
            Assert.True(fixture.Call(s => s.DeleteBackupSet(backupID)));
            Assert.DoesNotContain(fixture.Call(s => s.ListBackupSet()), b => b.ID == backupID);

            ERestoreSet restore = RestoreSet("Ledger back", new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = "/backups", SourceFilePattern = "Ledger", FileStructure = FileStructure.Date_Wise_Folder }, "/restored");
            long restoreID = fixture.Call(s => s.SaveRestoreSet(restore));
            ERestoreSet restored = fixture.Call(s => s.LoadRestoreSet(restoreID));
            Assert.Equal("Ledger", restored.Source.SourceFilePattern);
            Assert.Equal("/restored", restored.Destination.DestinationPath);
            Assert.Equal("Ledger back (1)", fixture.Call(s => s.GetNewRestoreSetDescription(restoreID)));
            Assert.True(fixture.Call(s => s.DeleteRestoreSet(restoreID)));

            // Both histories are cleared, so a year-long listing ending today has to come back
            // empty, whatever earlier tests recorded.
            fixture.Call(s => s.ClearHistory(ActionType.Backup));
            fixture.Call(s => s.ClearHistory(ActionType.Restore));
            Assert.Empty(fixture.Call(s => s.ListHistory(DateTime.Today.AddYears(-1), DateTime.Today)));
        }

        [Fact]
        public void TestMailReachesTheLocalSmtpServer()
        {
            // The maildir is shared with other tests, so only the rise in the count is checked.
            int before = fixture.Mails().Length;

            fixture.Call(s => s.SendTestEmail(new ESmtpConfiguration { Name = "Tester", Email = "tester@example.com", Password = "pw", Server = "127.0.0.1", Port = fixture.SmtpPort, UseSSL = true }));

            // Checked without WaitFor, so the mail is expected to be in the maildir by the time
            // SendTestEmail returns.
            Assert.Equal(before + 1, fixture.Mails().Length);
            Assert.Contains(fixture.Mails(), m => m.Contains("tester@example.com"));
        }

        [Fact]
        public void DataStoreCompaniesComeFromTheAccountingStandIn()
        {
            int port = BARServiceFixture.FreePort();
            // A local server answers on a free port with the data read from TallyData.xml in the
            // test output folder; disposing it stops it after the assertion.
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), port))
            {
                tally.Start();

                // The service reaches the server through the URL passed here, so the single
                // company must come from TallyData.xml.
                IList<ECompany> companies = fixture.Call(s => s.ListDataStoreCompanies(DataSourceType.FileSystem, "http://127.0.0.1:" + port + "/"));

                Assert.Equal("Demo Traders", companies.Single().Name);
            }
        }

        [Fact]
        public void FileBackupToALocalFolderLandsInADateFolderWithHistoryAndMail()
        {
            fixture.EnsureSmtpAccount();
            byte[] content = BARServiceFixture.RandomBytes(5000, 1);
            string destination = fixture.NewFolder("local");
            EBackupSet backup = BackupSet("Daily", new EBackupSource { SourceType = BackupSource.File, SourcePath = SourceFile("ledger.dat", content) },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = destination, FileStructure = FileStructure.Date_Wise_Folder });
            // Both success and failure mails go to this address, and a passed run is expected to
            // send the success mail.
            backup.Notification = new ENotification { SenderAddress = BARServiceFixture.Sender, To = "owner@example.com", SendOnSuccess = true, SendOnFailure = true };
            // Taken before the run so that mails from earlier tests do not count.
            int mails = fixture.Mails().Length;

            EHistory history = fixture.RunBackup(backup);

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            string runFolder = Directory.GetDirectories(destination).Single();
            // The Date_Wise_Folder structure puts each run in one folder named as six
            // dash-separated digit groups, four digits and then five groups of two.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2}-\d{2}-\d{2}-\d{2}$", Path.GetFileName(runFolder));
            string archive = Directory.GetFiles(runFolder).Single();
            // The archive takes the set's name plus the Bar extension, for example "Daily" gives
            // "Daily.Bar".
            Assert.Equal("Daily.Bar", Path.GetFileName(archive));
            Assert.Equal(content, Unzip(archive, "ledger.dat"));
            Assert.Equal("ledger.dat", history.Files.Single().FileName);
            // A finished run leaves no queue row for the set.
            Assert.DoesNotContain(fixture.Call(s => s.ListQueueDetail(DateTime.Today, DateTime.Today)), q => q.SetID == backup.ID);
            // The notification can arrive after the history row, so the test waits up to ten
            // seconds for it.
            BARServiceFixture.WaitFor(() => fixture.Mails().Length > mails, 10);
            Assert.Contains(fixture.Mails(), m => m.Contains("owner@example.com"));
        }

        [Fact]
        public void FolderBackupToFtpIsSplitByTheSizeSetting()
        {
            string folder = fixture.NewFolder("folder");
            File.WriteAllBytes(Path.Combine(folder, "a.dat"), BARServiceFixture.RandomBytes(1500000, 2));
            File.WriteAllBytes(Path.Combine(folder, "b.dat"), BARServiceFixture.RandomBytes(1000, 3));
            // The FTP user's home is FtpRoot, so a server path such as "/up-1a2b3c4d" is the same
            // folder as FtpRoot + ftpFolder on disk, created here because the upload expects it to
            // exist.
            string ftpFolder = "/" + Path.GetFileName(fixture.NewFolder("up"));
            Directory.CreateDirectory(fixture.FtpRoot + ftpFolder);
            EBackupSet backup = BackupSet("Docs", new EBackupSource { SourceType = BackupSource.Folder, SourcePath = folder },
                new EBackupDestination { DestinationType = BackupDestination.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = ftpFolder });

            EHistory history = fixture.RunBackup(backup);

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            // Searched recursively because the uploaded parts may sit in subfolders; with the
            // fixture's size settings of 1, the 1,500,000-byte file is expected to produce at
            // least two parts.
            string[] parts = Directory.GetFiles(fixture.FtpRoot + ftpFolder, "*", SearchOption.AllDirectories);
            Assert.True(parts.Length >= 2, string.Join(", ", parts));
            // The sender builds parts under TempPath, and after a passed run none may be left
            // there.
            Assert.Empty(Directory.GetFiles(fixture.TempPath));
        }

        [Fact]
        public void FileBackupByMailSendsEveryPart()
        {
            fixture.EnsureSmtpAccount();
            EBackupSet backup = BackupSet("Mailed", new EBackupSource { SourceType = BackupSource.File, SourcePath = SourceFile("big.dat", BARServiceFixture.RandomBytes(1500000, 4)) },
                new EBackupDestination { DestinationType = BackupDestination.Email, EmailFrom = BARServiceFixture.Sender, EmailID = "vault@example.com" });
            // Only mails to this address are counted, so mails from other tests do not affect the
            // total.
            int mails = fixture.Mails().Count(m => m.Contains("vault@example.com"));

            EHistory history = fixture.RunBackup(backup);

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.True(history.Files.Count >= 2);
            // One mail per history file: if the run records three parts, the count must rise by
            // exactly three.
            Assert.Equal(mails + history.Files.Count, fixture.Mails().Count(m => m.Contains("vault@example.com")));
        }

        [Fact]
        public void FileBackupGoesToGoogleDriveAndIsRestoredFromIt()
        {
            byte[] content = BARServiceFixture.RandomBytes(3000, 5);
            EBackupSet backup = BackupSet("Cloud", new EBackupSource { SourceType = BackupSource.File, SourcePath = SourceFile("cloud.dat", content) },
                new EBackupDestination { DestinationType = BackupDestination.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty });

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(backup).Status);
            // The Drive server keeps a .meta file beside each upload, and the uploaded title
            // starts with the set name and a dash.
            Assert.Contains(Directory.GetFiles(fixture.DrivePath, "*.meta").Select(File.ReadAllText), m => m.Contains("Title=Cloud-"));

            string target = fixture.NewFolder("from-drive");
            EHistory history = fixture.RunRestore(RestoreSet("Cloud back",
                new ERestoreSource { SourceType = RestoreSource.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty, SourceFilePattern = "Cloud*" }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            // The restore unpacks the archive into the target folder under the source file's own
            // name.
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(target, "cloud.dat")));
        }

        [Fact]
        public void AFolderBackupToGoogleDriveWhoseFolderIsMissingIsRecordedAsFailed()
        {
            EBackupSet backup = BackupSet("Gone folder", new EBackupSource { SourceType = BackupSource.Folder, SourcePath = Path.Combine(fixture.Root, "no-such-folder") },
                new EBackupDestination { DestinationType = BackupDestination.Google, GoogleDriveSecurityKey = BARServiceFixture.RefreshToken, GoogleDriveFolder = string.Empty });

            // A missing source folder still leaves a history row, marked Failed instead of
            // throwing out of the sender.
            Assert.Equal((byte)QueueStatus.Failed, fixture.RunBackup(backup).Status);
        }

        [Fact]
        public void CompanyDataFromAnAccessFolderGoesToFtpAndIsRestoredFromIt()
        {
            string dataDirectory = fixture.NewFolder("busy");
            // The company code names a subfolder of the data directory, and the backup is expected
            // to take that subfolder's database.
            Directory.CreateDirectory(Path.Combine(dataDirectory, "COMP0001"));
            byte[] database = BARServiceFixture.RandomBytes(4000, 6);
            File.WriteAllBytes(Path.Combine(dataDirectory, "COMP0001", "db.mdb"), database);
            string ftpFolder = "/" + Path.GetFileName(fixture.NewFolder("company"));
            Directory.CreateDirectory(fixture.FtpRoot + ftpFolder);
            EBackupSet backup = BackupSet("Company", new EBackupSource { SourceType = BackupSource.Busy, DataSourceType = DataSourceType.Access, AccessDataDirectory = dataDirectory, CompanyCodes = "COMP0001", CompanyNames = "Demo" },
                new EBackupDestination { DestinationType = BackupDestination.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = ftpFolder, FileStructure = FileStructure.Date_Wise_Folder });

            Assert.Equal((byte)QueueStatus.Passed, fixture.RunBackup(backup).Status);

            string target = fixture.NewFolder("from-ftp");
            // The restore names the same Date_Wise_Folder structure and FTP folder the backup
            // wrote to, and picks archives by the company code.
            EHistory history = fixture.RunRestore(RestoreSet("Company back",
                new ERestoreSource { SourceType = RestoreSource.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = ftpFolder, FileStructure = FileStructure.Date_Wise_Folder, SourceFilePattern = "COMP0001" }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            // Searched recursively because the restore may recreate the company subfolder under
            // the target.
            Assert.Equal(database, File.ReadAllBytes(Directory.GetFiles(target, "db.mdb", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public void ACompanyRestoreFromFtpThatFindsNoArchiveIsRecordedAsFailed()
        {
            string ftpFolder = "/" + Path.GetFileName(fixture.NewFolder("no-company"));
            Directory.CreateDirectory(fixture.FtpRoot + ftpFolder);
            // The FTP folder exists but is empty, so no archive matches "COMP0001".
            ERestoreSet restore = RestoreSet("No company back", new ERestoreSource { SourceType = RestoreSource.FTP, FTPServer = fixture.FtpServer, FTPUsername = BARServiceFixture.FtpUser, FTPPassword = BARServiceFixture.FtpPassword, FTPFolder = ftpFolder, SourceFilePattern = "COMP0001" }, null);
            // Replaces the local destination RestoreSet built with an Access company destination.
            restore.Destination = new ERestoreDestination { DestinationType = RestoreDestination.Busy, DataSourceType = DataSourceType.Access, AccessDataDirectory = fixture.NewFolder("busy-back") };

            Assert.Equal((byte)QueueStatus.Failed, fixture.RunRestore(restore).Status);
        }

        [Fact]
        public void AutoDeleteRemovesTheOlderBackupAndTheLocalRestoreTakesTheNewest()
        {
            string source = SourceFile("notes.txt", new byte[] { 1 });
            string destination = fixture.NewFolder("versions");
            EBackupSet backup = BackupSet("Notes", new EBackupSource { SourceType = BackupSource.File, SourcePath = source },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = destination });
            // With auto delete on and a period of 0, the second run is expected to remove the
            // first run's archive.
            backup.AutoDelete = true;
            backup.DeletionPeriod = 0;

            fixture.RunBackup(backup);
            // No file structure was given, so each archive lands directly in the destination
            // folder.
            string first = Directory.GetFiles(destination).Single();
            // The source changes between runs so the restore can show which archive it took: byte
            // 2 means the newest.
            File.WriteAllBytes(source, new byte[] { 2 });
            fixture.RunBackup(backup);

            Assert.False(File.Exists(first));
            Assert.Single(Directory.GetFiles(destination));

            string target = fixture.NewFolder("restored");
            EHistory history = fixture.RunRestore(RestoreSet("Notes back", new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = destination, SourceFilePattern = "Notes" }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(Path.Combine(target, "notes.txt")));
        }

        [Fact]
        public void AFailedBackupIsRecordedAndMailedAsAFailure()
        {
            fixture.EnsureSmtpAccount();
            EBackupSet backup = BackupSet("Missing", new EBackupSource { SourceType = BackupSource.File, SourcePath = Path.Combine(fixture.Root, "nothing-here.dat") },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = fixture.NewFolder("none") });
            backup.Notification = new ENotification { SenderAddress = BARServiceFixture.Sender, To = "alarm@example.com", SendOnFailure = true };

            EHistory history = fixture.RunBackup(backup);

            Assert.Equal((byte)QueueStatus.Failed, history.Status);
            // A failed run still records one file row, and its error text names the missing file.
            Assert.Contains("not found", history.Files.Single().Error);
            // Filtered by set, status and today's date, this run must appear exactly once among
            // the failures.
            Assert.Single(fixture.Call(s => s.ListHistoryByQueueStatus(backup.ID, ActionType.Backup, QueueStatus.Failed, DateTime.Today, DateTime.Today)));
            BARServiceFixture.WaitFor(() => fixture.Mails().Any(m => m.Contains("alarm@example.com")), 10);
            Assert.Contains(fixture.Mails(), m => m.Contains("alarm@example.com"));
        }

        [Fact]
        public void AFailureMailGoesToEveryAddressOfACommaSeparatedCc()
        {
            fixture.EnsureSmtpAccount();
            EBackupSet backup = BackupSet("Missing again", new EBackupSource { SourceType = BackupSource.File, SourcePath = Path.Combine(fixture.Root, "nothing-here.dat") },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = fixture.NewFolder("none") });
            // The Cc value is comma-separated with spaces; each address must become its own
            // envelope recipient.
            backup.Notification = new ENotification { SenderAddress = BARServiceFixture.Sender, To = "lead@example.com", Cc = "deputy@example.com, auditor@example.com", SendOnFailure = true };

            fixture.RunBackup(backup);

            // The local SMTP server records the envelope recipients in X-RcptTo.
            BARServiceFixture.WaitFor(() => fixture.Mails().Any(m => m.Contains("lead@example.com")), 10);
            // All three recipients, To first and then the Cc addresses in the order they were
            // given.
            Assert.Contains(fixture.Mails(), m => m.Contains("X-RcptTo: lead@example.com, deputy@example.com, auditor@example.com"));
        }

        [Fact]
        public void ALocalRestoreThatFindsNoArchiveIsRecordedAsFailed()
        {
            // The source folder is new and empty, so no archive matches "Ledger".
            EHistory history = fixture.RunRestore(RestoreSet("No archive back", new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = fixture.NewFolder("no-archives"), SourceFilePattern = "Ledger" }, fixture.NewFolder("not-restored")));

            Assert.Equal((byte)QueueStatus.Failed, history.Status);
        }

        [Fact]
        public void ADatabaseRestoreThatCannotReachTheServerIsRecordedAsFailed()
        {
            string archives = fixture.NewFolder("sql-archives");
            // A small archive holding a .bak entry whose name starts with the pattern, so the
            // restore finds it and gets as far as the database server.
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("Sales.bak", new byte[] { 1, 2, 3 });
                zip.Save(Path.Combine(archives, "Sales-2026.Bar"));
            }
            ERestoreSet restore = RestoreSet("Sales back", new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = archives, SourceFilePattern = "Sales" }, null);
            // The connection points at port 1 on loopback with a two-second timeout, so the failed
            // connection surfaces within seconds instead of holding up the wait in RunRestore.
            restore.Destination = new ERestoreDestination { DestinationType = RestoreDestination.SqlServer, ConnectionString = "Data Source=127.0.0.1,1;User ID=sa;Password=none;Connect Timeout=2" };

            Assert.Equal((byte)QueueStatus.Failed, fixture.RunRestore(restore).Status);
        }

        [Fact]
        public void RunNowIsRefusedWithoutALicence()
        {
            EBackupSet backup = BackupSet("Unlicensed", new EBackupSource { SourceType = BackupSource.File, SourcePath = "/x" },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = "/y" });
            long id = fixture.Call(s => s.SaveBackupSet(backup));

            // Without a licence, TriggerBackupSet answers with a fault whose message contains "not
            // licensed" instead of queueing the set.
            FaultException fault = Assert.ThrowsAny<FaultException>(() => fixture.Call(s => s.TriggerBackupSet(id)));
            Assert.Contains("not licensed", fault.Message);
            // The backup set's ID is passed to the restore trigger too; it must also fault.
            Assert.ThrowsAny<FaultException>(() => fixture.Call(s => s.TriggerRestoreSet(id)));
            // Neither refused trigger may leave a queue row for the set.
            Assert.DoesNotContain(fixture.Call(s => s.ListQueueDetail(DateTime.Today, DateTime.Today)), q => q.SetID == id);
        }
    }
}
