using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.License.Exceptions;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.Tests
{
    /// <summary>
    /// The console's main window and business layer against the back end double on loopback.
    /// </summary>
    public class ConsoleTests : IClassFixture<DataServiceDouble>
    {
        private readonly DataServiceDouble service;

        public ConsoleTests(DataServiceDouble service)
        {
            this.service = service;
            DataServiceDouble.PointConsoleAt(service.Url);
            service.Calls.Clear();
            service.BackupSets = new List<EBackupSet>
            {
                new EBackupSet { ID = 1, Name = "A", Enabled = true, TriggerType = TriggerType.Manual, CreationDate = new DateTime(2024, 1, 3) },
                new EBackupSet { ID = 2, Name = "C", Enabled = false, TriggerType = TriggerType.Automatic, CreationDate = new DateTime(2024, 1, 2) },
                new EBackupSet { ID = 3, Name = "B", Enabled = true, TriggerType = TriggerType.Automatic, CreationDate = new DateTime(2024, 1, 1) },
            };
            service.RestoreSets = new List<ERestoreSet> { new ERestoreSet { ID = 7, Name = "R", Enabled = true, CreationDate = new DateTime(2024, 1, 1) } };
        }

        private static readonly BlockingCollection<Action> uiWork = new BlockingCollection<Action>();

        /// <summary>
        /// Windows are made and used on one thread, as in the program. Mono's WCF client can wait
        /// forever for a reply that it posts to the window thread's synchronization context while
        /// that thread waits for the call, so the thread has none.
        /// </summary>
        static ConsoleTests()
        {
            var thread = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                foreach (Action work in uiWork.GetConsumingEnumerable()) work();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private static void OnUiThread(Action<Form> test)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                uiWork.Add(() =>
                {
                    try
                    {
                        using (var form = NewMainWindow())
                            test(form);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static Form NewMainWindow()
        {
            Type type = Type.GetType("Zalviria.BAR.Console.APP.Forms.ApplicationManager, Zalviria.BAR.Console.APP", true);
            return (Form)Activator.CreateInstance(type);
        }

        private static object Call(Form form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
        }

        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static string[] Names(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(t => t.Text).ToArray();
        }

        private static void Select(ListView list, string name)
        {
            // Selection is kept by the list's window, so the window must exist.
            list.Handle.ToInt64();
            list.Items.Cast<ListViewItem>().First(t => t.Text == name).Selected = true;
        }

        [Fact]
        public void BackupSetList_FollowsTheFilterAndTheOrder()
        {
            OnUiThread(form =>
            {
                var list = Field<ListView>(form, "lvBackupSet");

                Call(form, "tsItemEnabledBackupSets_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "A", "B" }, Names(list));
                Assert.True(Field<ToolStripMenuItem>(form, "mnuEnabledSets").Checked);

                Call(form, "tsItemByDateBackupSets_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "B", "A" }, Names(list));

                Call(form, "tsItemDisabledBackupSets_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { "C" }, Names(list));
                Assert.Equal("Automatic: 1", Field<ToolStripStatusLabel>(form, "sslbScheduledBackup").Text);
                Assert.Equal("Manual: 0", Field<ToolStripStatusLabel>(form, "sslblInstantBackup").Text);
            });
        }

        [Fact]
        public void CopyOfABackupSet_IsNamedFromTheSourceSetAndSavedAsNew()
        {
            OnUiThread(form =>
            {
                var list = Field<ListView>(form, "lvBackupSet");
                Call(form, "ListBackupSet");
                Select(list, "B");

                Call(form, "cmnuCreateCopyBackup_Click", form, EventArgs.Empty);

                Assert.Contains("GetNewBackupSetDescription 3", service.Calls);
                Assert.Equal(0, service.SavedBackupSet.ID);
                Assert.Equal("B (1)", service.SavedBackupSet.Name);
            });
        }

        [Fact]
        public void EnablingAndDisabling_SendsTheNewStatusForBothKindsOfSet()
        {
            OnUiThread(form =>
            {
                Call(form, "tsItemEnabledBackupSets_Click", form, EventArgs.Empty);
                var backupList = Field<ListView>(form, "lvBackupSet");
                Select(backupList, "A");
                Call(form, "cmnuEnabledBackup_Click", form, EventArgs.Empty);

                // While only enabled sets are listed, the disabled one leaves the list.
                Assert.Contains("UpdateBackupSetStatus 1 False", service.Calls);
                Assert.Equal(new[] { "B" }, Names(backupList));

                var restoreList = Field<ListView>(form, "lvRestoreSet");
                Call(form, "ListRestoreSet");
                Select(restoreList, "R");
                Call(form, "cmnuEnabledRestore_Click", form, EventArgs.Empty);
                Call(form, "cmnuEnabledRestore_Click", form, EventArgs.Empty);

                Assert.Equal(new[] { "UpdateRestoreSetStatus 7 False", "UpdateRestoreSetStatus 7 True" },
                    service.Calls.Where(t => t.StartsWith("UpdateRestoreSetStatus")).ToArray());
            });
        }

        [Fact]
        public void Dashboard_SplitsQueueAndHistoryByActionAndStatus()
        {
            OnUiThread(form =>
            {
                Call(form, "RefreshQueue", new List<EQueueDetail>
                {
                    new EQueueDetail { ID = 11, SetName = "A", ActionType = (byte)ActionType.Backup },
                    new EQueueDetail { ID = 12, SetName = "R", ActionType = (byte)ActionType.Restore },
                    new EQueueDetail { ID = 13, SetName = "B", ActionType = (byte)ActionType.Backup },
                });
                Call(form, "RefreshHistory", new List<EHistory>
                {
                    new EHistory { SetID = 1, SetName = "A", ActionType = (byte)ActionType.Backup, Status = (byte)QueueStatus.Failed },
                    new EHistory { SetID = 7, SetName = "R", ActionType = (byte)ActionType.Restore, Status = (byte)QueueStatus.Passed },
                }, HistoryRefresh.All);

                Assert.Equal(2, Field<DataGridView>(form, "dgvQueuedBackupSet").Rows.Count);
                Assert.Equal(1, Field<DataGridView>(form, "dgvQueuedRestoreSet").Rows.Count);
                Assert.Equal("Queued (2)", Field<TabPage>(form, "tpQueuedBackup").Text);
                Assert.Equal("Failed (1)", Field<TabPage>(form, "tpFailedBackup").Text);
                Assert.Equal("Succeeded", Field<TabPage>(form, "tpPassedBackup").Text);
                Assert.Equal("Failed", Field<TabPage>(form, "tpFailedRestore").Text);
                Assert.Equal("Succeeded (1)", Field<TabPage>(form, "tpPassedRestore").Text);
            });
        }

        [Fact]
        public void ConfigurationGuide_ShowsEachStepAndItsText()
        {
            // The guide ships in Sys beside the program; here the program is the test host.
            Cache.Instance.AddItem("ConfigurationGuide", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sys", "ConfigurationGuide.xml"));
            OnUiThread(form =>
            {
                Call(form, "LoadConfigurationGuide");

                var tree = Field<TreeView>(form, "trvConfigurationGuide");
                Assert.Equal(5, tree.Nodes.Count);
                Assert.Equal("Database setup", tree.Nodes[0].Nodes[0].Text);
                Call(form, "trvConfigurationGuide_AfterSelect", tree, new TreeViewEventArgs(tree.Nodes[1]));
                Assert.StartsWith("Tools > SMTP Configuration", Field<TextBox>(form, "txtConfigurationGuide").Text);
            });
        }

        [Fact]
        public void ExportedBackupSetFile_ImportsAsTheSameSet()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bkp");
            var set = new EBackupSet
            {
                ID = 4, Name = "Daily", TriggerType = TriggerType.Automatic, ScheduleType = ScheduleType.Weekly, Extension = FileExtension.Zip,
                Source = new EBackupSource { SourceType = BackupSource.Folder, SourcePath = "/data" },
                Destination = new EBackupDestination { DestinationType = BackupDestination.FTP, FTPServer = "localhost", FTPPort = "21", FileStructure = FileStructure.Date_Wise_Folder },
                Schedules = new List<ESchedule> { new ESchedule { WeekDay = "Monday", Time1 = "10:00", IsSelected = true } },
                Notification = new ENotification { To = "a@example.org", SubjectFormat = SubjectFormat.SetNameMachineName },
            };
            try
            {
                EBackupSet imported;
                using (var bal = new BAL.BackupSet())
                {
                    bal.ExportBackupSet(set, file);
                    imported = bal.ImportBackupSet(file);
                }

                Assert.Equal("Daily", imported.Name);
                Assert.Equal(ScheduleType.Weekly, imported.ScheduleType);
                Assert.Equal(FileExtension.Zip, imported.Extension);
                Assert.Equal("/data", imported.Source.SourcePath);
                Assert.Equal(BackupDestination.FTP, imported.Destination.DestinationType);
                Assert.Equal(FileStructure.Date_Wise_Folder, imported.Destination.FileStructure);
                Assert.Equal("10:00", imported.Schedules.Single().Time1);
                Assert.Equal(SubjectFormat.SetNameMachineName, imported.Notification.SubjectFormat);

                File.WriteAllText(file, "not a backup set");
                using (var bal = new BAL.BackupSet())
                {
                    Assert.Equal(557, Assert.Throws<BusinessException>(() => bal.ImportBackupSet(file)).Code);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ServiceErrors_AreMappedToCommunicationErrors()
        {
            using (var bal = new BAL.BackupSet())
            {
                // A fault of the service keeps its own code path; it is not reported as a service
                // that is not running.
                var fault = Assert.Throws<CommunicationException>(() => bal.TriggerBackupSet(5));
                Assert.NotEqual(105, fault.Code);

                DataServiceDouble.PointConsoleAt("http://127.0.0.1:1/Zalviria/BAR/DataService");
                var down = Assert.Throws<CommunicationException>(() => bal.ListBackupSet());
                Assert.Equal(105, down.Code);
                Assert.StartsWith("Could not connect to service.", down.Message);
            }
        }

        [Fact]
        public void UnlicensedConsole_ShowsTheLicenceAsInvalidAndRefusesToSaveARestoreSet()
        {
            using (var manager = new BAL.ApplicationManager())
            {
                KeyValuePair<bool, string> licence = manager.CheckApplicationLicense(true);
                Assert.False(licence.Key);
                Assert.Contains("not licensed", licence.Value);
            }
            Assert.Equal("None", BAL.ApplicationManager.LicenseEdition);

            using (var bal = new BAL.RestoreSet())
            {
                Assert.Equal(110, Assert.Throws<LicenseException>(() => bal.Save(new ERestoreSet { Name = "R2" })).Code);
            }
            Assert.DoesNotContain("SaveRestoreSet", service.Calls);
        }

        [Fact]
        public void Terminate_SavesTheConsoleCacheThatInitializeLoads()
        {
            // The cache file lives in the database folder (the DatabasePath registry value).
            Cache.Instance.AddItem("DatabasePath", Path.GetTempPath());
            Cache.Instance.StartupPage = 3;
            BAL.ApplicationManager.Terminate();
            Cache.Instance.StartupPage = 0;

            Cache.Instance.Load();

            Assert.Equal(3, Cache.Instance.StartupPage);
        }
    }
}
