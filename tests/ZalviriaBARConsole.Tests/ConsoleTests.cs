/*
 * Drives the BAR console's main window and its BAL layer against the BAR back end of the shared
 * "machine" fixture, which runs unlicensed. Backup sets are saved through the console's
 * BAL.BackupSet and restore sets through the fixture's back-end call; queue and history rows go
 * through the services' own QueueDetail and History classes. Open builds the ApplicationManager
 * window, halts its automatic refresh and shows all sets. Each window test then works the window's
 * handlers and checks list contents, tab captions and status labels, and, once the window has
 * closed, the back end. The last tests cover saving on exit, an unreachable back end and the
 * backup set file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.Win.Core.Exceptions;
using ZalviriaBARConsoleWindows.Tests;
using ServicesHistory = Zalviria.BAR.Services.BAL.History;
using ServicesQueueDetail = Zalviria.BAR.Services.BAL.QueueDetail;

namespace Zalviria.BAR.Console.Tests
{
    /// <summary>
    /// The jobs of the console's main window, through its business and data layers, against the
    /// BAR back end on loopback (unlicensed, as on a new machine), then the rules they rest on.
    /// </summary>
    [Collection("machine")]
    public class ConsoleTests
    {
        /// <summary>
        /// The back end keeps the sets saved by earlier tests, so each test works with set names of
        /// its own.
        /// </summary>
        private readonly MachineFixture machine;

        public ConsoleTests(MachineFixture machine)
        {
            this.machine = machine;
            // As the program starts: the window thread, which calls the back end and waits, keeps
            // no synchronization context (Mono's WCF client would post the reply to it).
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        /// <summary>
        /// The main window after its start, listing every set whatever the stored preferences;
        /// the automatic refresh is left to the test that needs it.
        /// </summary>
        private static Form Open(Ui ui)
        {
            // The guide ships in Sys beside the program; here the program is the test host.
            Cache.Instance.AddItem("ConfigurationGuide", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sys", "ConfigurationGuide.xml"));
            Form form = ui.Open(Ui.New("ApplicationManager"));
            // The automatic refresh started with the window is halted so the lists change only
            // when a test acts; the history test restarts it with a short interval.
            LoadDataBackgroundProcess.Instance.Stop();
            Assert.Empty(ui.Messages);
            // Exit_SavesThePreferencesAndTheCache stores an enabled-only and a disabled-only
            // filter, so without these two steps a later window could start filtered.
            Ui.Click(form, "tsItemAllBackupSets_Click");
            Ui.Click(form, "tsItemAllRestoreSets_Click");
            return form;
        }

        /// <summary>
        /// Returns the item texts in display order, so the sort asserts compare order as well as
        /// content.
        /// </summary>
        private static string[] Names(Form form, string list)
        {
            return Ui.Get<ListView>(form, list).Items.Cast<ListViewItem>().Select(t => t.Text).ToArray();
        }

        private static void Select(Form form, string list, string name)
        {
            // Selection is kept by the list's window, which a list on a hidden tab has yet to make.
            ListView view = Ui.Get<ListView>(form, list);
            // Reading Handle makes that window exist; the value itself is thrown away.
            view.Handle.ToInt64();
            // First throws if no item has that text, which fails the test at the selection.
            view.Items.Cast<ListViewItem>().First(t => t.Text == name).Selected = true;
        }

        /// <summary>
        /// The tab captions carry the counts: "Queued (1)" with one queued run and plain "Queued"
        /// with none.
        /// </summary>
        private static string Tab(Form form, string page)
        {
            return Ui.Get<TabPage>(form, page).Text;
        }

        /// <summary>
        /// Saves the set through the console's own BAL. The set has a folder source under /data
        /// named after it, and an empty destination, notification and schedule list. Returns the
        /// new ID.
        /// </summary>
        private static long SaveBackupSet(string name, bool enabled = true, TriggerType trigger = TriggerType.Manual)
        {
            using (var bal = new BAL.BackupSet())
            {
                return bal.Save(new EBackupSet
                {
                    Name = name, Enabled = enabled, TriggerType = trigger,
                    Source = new EBackupSource { SourceType = BackupSource.Folder, SourcePath = "/data/" + name },
                    Destination = new EBackupDestination(), Notification = new ENotification(), Schedules = new List<ESchedule>()
                });
            }
        }

        /// <summary>
        /// Restore sets are saved only by a licensed console, so the back end takes them directly.
        /// </summary>
        private long SaveRestoreSet(string name, bool enabled)
        {
            return machine.Call(s => s.SaveRestoreSet(new ERestoreSet
            {
                Name = name, Enabled = enabled, Source = new ERestoreSource(), Destination = new ERestoreDestination(),
                Notification = new ENotification(), Schedules = new List<ESchedule>()
            }));
        }

        /// <summary>
        /// SingleOrDefault gives null for a name that is gone, which the delete test relies on, and
        /// throws if two sets share the name.
        /// </summary>
        private static EBackupSet BackEndSet(string name)
        {
            using (var bal = new BAL.BackupSet())
            {
                return bal.ListBackupSet().SingleOrDefault(t => t.Name == name);
            }
        }

        /// <summary>
        /// Answers the next file dialog of the window's field with the path, as a user would.
        /// </summary>
        private static void AnswerFileDialog(Ui ui, Form form, string field, string path)
        {
            FileDialog fileDialog = Ui.Get<FileDialog>(form, field);
            // Mono's dialog otherwise opens in the folder it last used, and spins if that is gone.
            fileDialog.InitialDirectory = Path.GetDirectoryName(path);
            // The handler clears itself first, so it answers only the next dialog. It then types
            // the path into the dialog's file name box and presses its open/save button, both
            // private fields of Mono's FileDialog read by reflection.
            ui.Dialog = dialog =>
            {
                ui.Dialog = null;
                Func<string, object> member = name => typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fileDialog);
                ((ComboBox)member("fileNameComboBox")).Text = path;
                ((Button)member("openSaveButton")).PerformClick();
            };
        }

        private static void PointConsoleAt(string url)
        {
            // Replaces the URL of the cached service entry keyed by DataServiceName; First throws
            // if the cache has no such entry.
            Cache.Instance.Services.First(t => t.Key == Cache.Instance.DataServiceName).Value = url;
        }

        [Fact]
        public void Sets_AreListedFilteredAndSorted()
        {
            // The list shows every set of the back end, so it starts with none.
            using (var bal = new BAL.BackupSet())
                bal.ListBackupSet().ForEach(t => bal.Delete(t.ID));
            // The sets are created in this order, so sorting by date must give Zeta, Alpha, Mid,
            // while sorting by name gives Alpha, Mid, Zeta.
            SaveBackupSet("Zeta", true, TriggerType.Automatic);
            SaveBackupSet("Alpha", true, TriggerType.Manual);
            SaveBackupSet("Mid", false, TriggerType.Automatic);
            // Back is saved disabled and Ahead enabled, so the restore filter below has one of
            // each.
            SaveRestoreSet("Back", false);
            SaveRestoreSet("Ahead", true);

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                Ui.Click(form, "tsItemByNameBackupSets_Click");
                Assert.Equal(new[] { "Alpha", "Mid", "Zeta" }, Names(form, "lvBackupSet"));
                Ui.Click(form, "tsItemByDateBackupSets_Click");
                Assert.Equal(new[] { "Zeta", "Alpha", "Mid" }, Names(form, "lvBackupSet"));

                // The enabled filter drops Mid, keeps the creation order of the rest and checks
                // its menu item.
                Ui.Click(form, "tsItemEnabledBackupSets_Click");
                Assert.Equal(new[] { "Zeta", "Alpha" }, Names(form, "lvBackupSet"));
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "mnuEnabledSets").Checked);

                // The trigger counts follow the filter.
                Ui.Click(form, "tsItemDisabledBackupSets_Click");
                Assert.Equal(new[] { "Mid" }, Names(form, "lvBackupSet"));
                // With only Mid listed, the counts are one automatic set and no manual one, even
                // though the manual Alpha exists.
                Assert.Equal("Automatic: 1", Ui.Get<ToolStripStatusLabel>(form, "sslbScheduledBackup").Text);
                Assert.Equal("Manual: 0", Ui.Get<ToolStripStatusLabel>(form, "sslblInstantBackup").Text);

                Ui.Click(form, "tsItemEnabledRestoreSets_Click");
                Assert.Contains("Ahead", Names(form, "lvRestoreSet"));
                Assert.DoesNotContain("Back", Names(form, "lvRestoreSet"));
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void RunNow_IsRefusedByTheUnlicensedBackEnd()
        {
            // The set is saved manual and enabled, so the handler asks whether to run it.
            SaveBackupSet("Run now");

            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form form = Open(ui))
            {
                Select(form, "lvBackupSet", "Run now");
                Ui.Click(form, "cmnuTriggerBackup_Click");

                // Once the question is accepted, the unlicensed back end's refusal follows as the
                // second message, and the set stays listed.
                Assert.Equal("Do you want to run the backup set \"Run now\" now?", ui.Messages[0]);
                Assert.Contains("is not licensed", ui.Messages[1]);
                Assert.Contains("Run now", Names(form, "lvBackupSet"));
            }
        }

        [Fact]
        public void CopyOfASet_IsSavedAsANewSetUnderTheNextFreeName()
        {
            SaveBackupSet("Copied");

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                Select(form, "lvBackupSet", "Copied");
                Ui.Click(form, "cmnuCreateCopyBackup_Click");

                Assert.Empty(ui.Messages);
                // "Copied (1)" is the first free name after "Copied" in this back end.
                Assert.Contains("Copied (1)", Names(form, "lvBackupSet"));
            }
            // The copy is a separate row that carries the original's source path.
            EBackupSet source = BackEndSet("Copied"), copy = BackEndSet("Copied (1)");
            Assert.NotEqual(source.ID, copy.ID);
            using (var bal = new BAL.BackupSet())
                Assert.Equal("/data/Copied", bal.Load(copy.ID).Source.SourcePath);
        }

        [Fact]
        public void EnablingAndDisabling_IsSavedAndLeavesTheFilteredList()
        {
            SaveBackupSet("Toggled");
            long restoreID = SaveRestoreSet("Toggled back", false);

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                // With the enabled filter on, disabling Toggled must also drop it from the list.
                Ui.Click(form, "tsItemEnabledBackupSets_Click");
                Select(form, "lvBackupSet", "Toggled");
                Ui.Click(form, "cmnuEnabledBackup_Click");
                Assert.DoesNotContain("Toggled", Names(form, "lvBackupSet"));

                // The restore list has no filter set, so the disabled "Toggled back" is listed and
                // can be enabled.
                Select(form, "lvRestoreSet", "Toggled back");
                Ui.Click(form, "cmnuEnabledRestore_Click");
                Assert.Empty(ui.Messages);
            }
            // Both changes are checked in the back end, not only in the window.
            Assert.False(BackEndSet("Toggled").Enabled);
            using (var bal = new BAL.RestoreSet())
                Assert.True(bal.Load(restoreID).Enabled);
        }

        [Fact]
        public void Delete_RemovesTheSetAfterTheQuestion()
        {
            SaveBackupSet("Deleted");

            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form form = Open(ui))
            {
                Select(form, "lvBackupSet", "Deleted");
                Ui.Click(form, "cmnuDeleteBackup_Click");

                Assert.DoesNotContain("Deleted", Names(form, "lvBackupSet"));
            }
            // The set is gone from the back end too, so BackEndSet returns null.
            Assert.Null(BackEndSet("Deleted"));
        }

        /// <summary>
        /// A new set is filled in the editor that the main window opens, page by page; Finish on
        /// the last page saves it to the back end, closes the editor and refreshes the list.
        /// </summary>
        [Fact]
        public void NewSet_IsFilledPageByPageInTheEditorAndSaved()
        {
            string folder = Path.Combine(machine.Root, "editor-source");
            Directory.CreateDirectory(folder);

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                // The editor opens as a separate form, which is found among the open forms by its
                // type name.
                Ui.Click(form, "cmnuAddBackup_Click");
                Form editor = Application.OpenForms.Cast<Form>().Single(t => t.GetType().Name == "BackupSet");
                Ui.Get<TextBox>(editor, "txtDescription").Text = "From the editor";
                // Choosing the folder tab makes the folder path the source, and the local drive
                // path fills in the destination.
                Ui.Get<TabControl>(editor, "tcSource").SelectedTab = Ui.Get<TabPage>(editor, "tpFolder");
                Ui.Get<TextBox>(editor, "txtFolderPath").Text = folder;
                Ui.Get<TextBox>(editor, "txtLocalDriveDestinationPath").Text = machine.Root;
                Ui.Get<RadioButton>(editor, "rbtnManual").Checked = true;

                TabControl pages = Ui.Get<TabControl>(editor, "tcBackupSet");
                // Each Next moves one page on, from index 1 up to index 4, the last page.
                for (int page = 1; page <= 4; page++)
                {
                    Ui.Click(editor, "btnNext_Click");
                    Assert.Equal(page, pages.SelectedIndex);
                }
                // Next on the last page acts as Finish: it saves, hides the editor and refreshes
                // the main list.
                Ui.Click(editor, "btnNext_Click");

                Assert.Empty(ui.Messages);
                Assert.False(editor.Visible);
                Assert.Contains("From the editor", Names(form, "lvBackupSet"));
            }
            EBackupSet saved;
            using (var bal = new BAL.BackupSet())
                saved = bal.Load(BackEndSet("From the editor").ID);
            // The saved set keeps the folder source, the local destination under the fixture root
            // and the manual trigger.
            Assert.Equal(BackupSource.Folder, saved.Source.SourceType);
            Assert.Equal(folder, saved.Source.SourcePath);
            Assert.Equal(BackupDestination.Local, saved.Destination.DestinationType);
            Assert.Equal(machine.Root, saved.Destination.DestinationPath);
            Assert.Equal(TriggerType.Manual, saved.TriggerType);
        }

        /// <summary>
        /// An exported set comes back from its file; under a name in use, No keeps both.
        /// </summary>
        [Fact]
        public void ExportedSetFile_ImportsAsACopy()
        {
            SaveBackupSet("Exported");
            string file = Path.Combine(machine.Root, "exported.bkp");

            // The No answer is for the name-in-use question on import: it keeps the existing set
            // and adds the import under the next free name.
            using (Ui ui = new Ui { Answer = "No" })
            using (Form form = Open(ui))
            {
                Select(form, "lvBackupSet", "Exported");
                // The answer is set before the click that opens the save dialog, just as it is for
                // the import's open dialog below.
                AnswerFileDialog(ui, form, "saveFileDialog1", file);
                Ui.Click(form, "cmnuExportBackup_Click");
                Assert.True(File.Exists(file));

                AnswerFileDialog(ui, form, "openFileDialog1", file);
                Ui.Click(form, "cmnuImportBackup_Click");

                // "Exported" is still in use, so the import comes in as "Exported (1)" with the
                // same source path.
                Assert.Contains("Exported (1)", Names(form, "lvBackupSet"));
            }
            using (var bal = new BAL.BackupSet())
                Assert.Equal("/data/Exported", bal.Load(BackEndSet("Exported (1)").ID).Source.SourcePath);
        }

        [Fact]
        public void QueuedRun_IsShownAndCancelled()
        {
            // The set is saved first so that the queue entry below can name its ID.
            long id = SaveBackupSet("Queued");
            // Queued as the back end's backup maker does once the licence has passed.
            using (var queue = new ServicesQueueDetail())
                queue.Save(new EQueueDetail { SetID = id, ActionType = (byte)ActionType.Backup, SourceType = (byte)BackupSource.Folder, SourceLocation = "/data/Queued", Status = (byte)QueueStatus.Pending, TriggerType = (byte)TriggerType.Manual, StartedOn = DateTime.Now });

            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form form = Open(ui))
            {
                var grid = Ui.Get<DataGridView>(form, "dgvQueuedBackupSet");
                // The caption counts the one pending entry, and the grid row names its set.
                Assert.Equal("Queued (1)", Tab(form, "tpQueuedBackup"));
                Assert.Equal("Queued", grid.Rows[0].Cells["clmnNameInProgressBackup"].Value);

                grid.Rows[0].Selected = true;
                Ui.Click(form, "cmnuQueueCancelBackupSets_Click");

                // With no entries left, the caption drops its count and the grid is emptied.
                Assert.Equal("Queued", Tab(form, "tpQueuedBackup"));
                Assert.Empty(grid.Rows);
            }
            // The entry is also gone from today's queue in the back end.
            Assert.Empty(machine.Call(s => s.ListQueueDetail(DateTime.Today, DateTime.Today)));
        }

        /// <summary>
        /// Today's runs, as the back end's senders record them, fill the history tabs; the
        /// automatic refresh shows a new run, and cleared history leaves the tabs empty.
        /// </summary>
        [Fact]
        public void HistoryTabs_ShowTodaysRuns_RefreshAndClear()
        {
            long backupID = SaveBackupSet("Logged");
            long restoreID = SaveRestoreSet("Logged back", true);
            // A set's runs are told apart by their time, in whole seconds.
            DateTime time = DateTime.Now;
            // Each call writes one history row, with no files, one second after the previous row.
            Action<long, ActionType, QueueStatus> run = (set, action, status) =>
            {
                time = time.AddSeconds(1);
                using (var history = new ServicesHistory())
                    history.Save(new EHistory { SetID = set, ActionType = (byte)action, Status = (byte)status, Date = time, Files = new List<EHistoryFiles>() });
            };
            // A failed backup and a passed restore give one entry each on the failed backup and
            // passed restore tabs, and none on the passed backup tab.
            run(backupID, ActionType.Backup, QueueStatus.Failed);
            run(restoreID, ActionType.Restore, QueueStatus.Passed);

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                Assert.Equal("Failed (1)", Tab(form, "tpFailedBackup"));
                Assert.Equal("Succeeded", Tab(form, "tpPassedBackup"));
                Assert.Equal("Succeeded (1)", Tab(form, "tpPassedRestore"));

                // A passed backup recorded after the window opened can only appear through the
                // refresh.
                run(backupID, ActionType.Backup, QueueStatus.Passed);
                // A short interval and at most 100 passes keep the test brief, and the loop stops
                // as soon as the caption changes.
                LoadDataBackgroundProcess.Instance.Interval = 50;
                LoadDataBackgroundProcess.Instance.Start();
                for (int i = 0; i < 100 && Tab(form, "tpPassedBackup") == "Succeeded"; i++)
                    Ui.Pump();
                // The refresh is stopped again so that it can't change the window during the steps
                // that follow.
                LoadDataBackgroundProcess.Instance.Stop();
                Assert.Equal("Succeeded (1)", Tab(form, "tpPassedBackup"));

                // The backup history is cleared in the back end, and the manual refresh then
                // empties both backup tabs.
                using (var history = new BAL.History())
                    history.Clear(ActionType.Backup);
                Ui.Click(form, "cmnuHistroyRefreshBackupSets_Click");

                Assert.Equal("Failed", Tab(form, "tpFailedBackup"));
                Assert.Equal("Succeeded", Tab(form, "tpPassedBackup"));
                Assert.Empty(ui.Messages);
            }
        }

        /// <summary>
        /// Unlicensed, the status bar says so in red, and a restore set is not saved.
        /// </summary>
        [Fact]
        public void UnlicensedConsole_SaysSoAndSavesNoRestoreSet()
        {
            // A restore set must exist so it can be selected and copied.
            SaveRestoreSet("Unlicensed", true);

            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                var licence = Ui.Get<ToolStripStatusLabel>(form, "sslblLicenseInfo");
                Assert.Equal("Not licensed", licence.Text);
                // Unlicensed, the status label reads "Not licensed" on a light red background.
                Assert.Equal(Color.FromArgb(255, 128, 128), licence.BackColor);

                Select(form, "lvRestoreSet", "Unlicensed");
                Ui.Click(form, "cmnuCreateCopyRestore_Click");

                // The copy is refused with exactly one message about the missing licence, and no
                // copy appears.
                Assert.Contains("not licensed", Assert.Single(ui.Messages));
                Assert.DoesNotContain("Unlicensed (1)", Names(form, "lvRestoreSet"));
            }
        }

        [Fact]
        public void ConfigurationGuide_ShowsEachStepAndItsText()
        {
            using (Ui ui = new Ui())
            using (Form form = Open(ui))
            {
                var tree = Ui.Get<TreeView>(form, "trvConfigurationGuide");
                // The guide file from Sys gives five top-level nodes, the first one holding
                // "Database setup".
                Assert.Equal(5, tree.Nodes.Count);
                Assert.Equal("Database setup", tree.Nodes[0].Nodes[0].Text);

                // The guide tab is brought forward before the second node is selected, and that
                // node's text must start with the SMTP step.
                Ui.Get<TabControl>(form, "tcApplicationManager").SelectedTab = Ui.Get<TabPage>(form, "tpConfigurationGuide");
                tree.SelectedNode = tree.Nodes[1];

                Assert.StartsWith("Tools > SMTP Configuration", Ui.Get<TextBox>(form, "txtConfigurationGuide").Text);
            }
        }

        /// <summary>
        /// Exit saves the list preferences and the console cache, which the next start loads.
        /// </summary>
        [Fact]
        public void Exit_SavesThePreferencesAndTheCache()
        {
            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form form = Open(ui))
            {
                // The enabled filter for backup sets and the disabled filter for restore sets are
                // what Exit should store.
                Ui.Click(form, "tsItemEnabledBackupSets_Click");
                Ui.Click(form, "tsItemDisabledRestoreSets_Click");
                // This page differs from the value set before reloading, so the later check proves
                // that it was saved.
                Cache.Instance.StartupPage = 3;

                // Exit asks first, and the Yes answer lets the window close and be disposed.
                Ui.Click(form, "mnuExit_Click");
                Ui.Pump();

                Assert.True(form.IsDisposed);
                Assert.Equal("Do you want to exit the application?", ui.Messages[0]);
            }

            // The console's settings class is found by its assembly-qualified name, where true
            // makes a missing type throw, and its static Default instance is read.
            var settings = (ApplicationSettingsBase)Type.GetType("Zalviria.BAR.Console.APP.Properties.Settings, Zalviria.BAR.Console.APP", true)
                .GetProperty("Default").GetValue(null);
            // Reload rereads the stored values, so the asserts see what Exit saved rather than
            // values held in memory.
            settings.Reload();
            // The enabled filter is stored as 1 and the disabled filter as 2.
            Assert.Equal(1, settings["ShowBackupSets"]);
            Assert.Equal(2, settings["ShowRestoreSets"]);

            // The page is changed in memory first, so only a real reload can bring back 3.
            Cache.Instance.StartupPage = 2;
            Cache.Instance.Load();
            // The console is pointed back at the fixture's back end, so later tests keep using it
            // whatever the loaded cache holds.
            PointConsoleAt(machine.Url);
            Assert.Equal(3, Cache.Instance.StartupPage);
        }

        [Fact]
        public void BackEndDown_IsReportedAsServiceNotRunning()
        {
            // Nothing listens on port 1 of loopback, so the call can't connect.
            PointConsoleAt("http://127.0.0.1:1/Zalviria/BAR/DataService");
            try
            {
                using (var bal = new BAL.BackupSet())
                {
                    // The failure reaches the caller as a CommunicationException carrying Code 105
                    // and a message saying the service couldn't be reached.
                    var down = Assert.Throws<CommunicationException>(() => bal.ListBackupSet());
                    Assert.Equal(105, down.Code);
                    Assert.StartsWith("Could not connect to service.", down.Message);
                }
            }
            finally
            {
                // The URL is restored in finally, so a failed assert can't leave the console
                // pointed at the dead address for later tests.
                PointConsoleAt(machine.Url);
            }
        }

        [Fact]
        public void BackupSetFile_KeepsEveryPartOfTheSet_AndABadFileIsRefused()
        {
            string file = Path.Combine(machine.Root, "daily.bkp");
            // The set has a non-default value in each part: the schedule type, the extension, an
            // FTP destination with date-wise folders, one schedule and a notification subject
            // format.
            var set = new EBackupSet
            {
                Name = "Daily", TriggerType = TriggerType.Automatic, ScheduleType = ScheduleType.Weekly, Extension = FileExtension.Zip,
                Source = new EBackupSource { SourceType = BackupSource.Folder, SourcePath = "/data" },
                Destination = new EBackupDestination { DestinationType = BackupDestination.FTP, FTPServer = "localhost", FTPPort = "21", FileStructure = FileStructure.Date_Wise_Folder },
                Schedules = new List<ESchedule> { new ESchedule { WeekDay = "Monday", Time1 = "10:00", IsSelected = true } },
                Notification = new ENotification { To = "a@example.org", SubjectFormat = SubjectFormat.SetNameMachineName },
            };
            using (var bal = new BAL.BackupSet())
            {
                // Export writes the set to the file and import reads it back, and each assert
                // checks that one part survived.
                bal.ExportBackupSet(set, file);
                EBackupSet imported = bal.ImportBackupSet(file);

                Assert.Equal(ScheduleType.Weekly, imported.ScheduleType);
                Assert.Equal(FileExtension.Zip, imported.Extension);
                Assert.Equal(BackupDestination.FTP, imported.Destination.DestinationType);
                Assert.Equal(FileStructure.Date_Wise_Folder, imported.Destination.FileStructure);
                Assert.Equal("10:00", imported.Schedules.Single().Time1);
                Assert.Equal(SubjectFormat.SetNameMachineName, imported.Notification.SubjectFormat);

                // Overwriting the same file with plain text makes the import fail with a
                // BusinessException whose Code is 557.
                File.WriteAllText(file, "not a backup set");
                Assert.Equal(557, Assert.Throws<BusinessException>(() => bal.ImportBackupSet(file)).Code);
            }
        }
    }
}
