/*
 * These xUnit tests check the service's rules against the shared BARServiceFixture. Backup sets
 * are saved through fixture.Call, then read back through the BAL classes BackupSet, QueueDetail
 * and History, or run as real backup and restore jobs through the fixture. The tests share one
 * store with the rest of the "bar service" collection, which xUnit runs one test at a time. So
 * each test uses its own names or set IDs, and most delete or cancel what they create. Within the
 * queue tests the order of calls matters, because listing an entry changes its status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Enumerations;
using Zalviria.BAR.License.Exceptions;
using Zalviria.BAR.Services;
using Zalviria.BAR.Services.BAL;
using Zalviria.Win.Core.Utilities;

namespace ZalviriaBARServices.Tests
{
    /// <summary>
    /// The rules the jobs rest on: schedule matching, queue status, file names, the auto-delete
    /// selection and the licence gate.
    /// </summary>
    [Collection("bar service")]
    public class BARServiceRuleTests
    {
        /// <summary>
        /// The fixture is shared across the collection and supplies service calls, scratch folders
        /// and job runs.
        /// </summary>
        private readonly BARServiceFixture fixture;

        public BARServiceRuleTests(BARServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Builds a file-to-local set with one schedule slot, applies the trigger, schedule type
        /// and enabled flag, saves it through the service, and returns the new set's ID. The
        /// defaults (enabled, automatic) describe a set that is due whenever its slot matches.
        /// </summary>
        private long SaveScheduled(string name, ScheduleType type, ESchedule schedule, bool enabled = true, TriggerType trigger = TriggerType.Automatic)
        {
            EBackupSet set = BARServiceJobTests.BackupSet(name, new EBackupSource { SourceType = BackupSource.File, SourcePath = "/x" },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = "/y" });
            set.TriggerType = trigger;
            set.ScheduleType = type;
            set.Enabled = enabled;
            set.Schedules.Add(schedule);
            return fixture.Call(s => s.SaveBackupSet(set));
        }

        [Fact]
        public void ScheduledSetsAreListedOnlyInTheirMinuteDayAndMonth()
        {
            // Taken once, so every slot and every date field below describes the same instant.
            DateTime now = DateTime.Now;
            // Two slots, this minute and the next, so a minute turning over during the test still matches.
            Func<ESchedule> due = () => new ESchedule { Time1 = now.ToString("HH:mm"), Time2 = now.AddMinutes(1).ToString("HH:mm") };
            // The day of the month is stored unpadded, for example "7" rather than "07".
            string today = now.Day.ToString();
            // The invariant culture gives English month names such as "March", matching what Month
            // is compared with.
            string month = now.ToString("MMMM", CultureInfo.InvariantCulture);

            // WeekDay holds the DayOfWeek name, such as "Tuesday". otherDay has the same due times
            // but names tomorrow.
            ESchedule weekly = due(); weekly.WeekDay = now.DayOfWeek.ToString();
            ESchedule otherDay = due(); otherDay.WeekDay = now.AddDays(1).DayOfWeek.ToString();
            ESchedule monthly = due(); monthly.MonthDate = today;
            ESchedule yearly = due(); yearly.MonthDate = today; yearly.Month = month;
            ESchedule otherMonth = due(); otherMonth.MonthDate = today; otherMonth.Month = now.AddMonths(1).ToString("MMMM", CultureInfo.InvariantCulture);

            // One set for each schedule type, each with a slot due now, so every one of them must
            // be listed.
            long[] matching =
            {
                SaveScheduled("Every day", ScheduleType.Daily, due()),
                SaveScheduled("This weekday", ScheduleType.Weekly, weekly),
                SaveScheduled("This date", ScheduleType.Monthly, monthly),
                SaveScheduled("This day of the year", ScheduleType.Yearly, yearly)
            };
            // Each set differs from a matching one in a single respect: its time, weekday, month,
            // enabled flag or trigger. The time two hours ahead wraps past midnight (23:30 gives
            // "01:30"), which still differs from now.
            long[] other =
            {
                SaveScheduled("Later", ScheduleType.Daily, new ESchedule { Time1 = now.AddHours(2).ToString("HH:mm") }),
                SaveScheduled("Other weekday", ScheduleType.Weekly, otherDay),
                SaveScheduled("Other month", ScheduleType.Yearly, otherMonth),
                SaveScheduled("Switched off", ScheduleType.Daily, due(), enabled: false),
                SaveScheduled("Run by hand", ScheduleType.Daily, due(), trigger: TriggerType.Manual)
            };

            List<long> listed;
            using (BackupSet backupSet = new BackupSet())
            {
                listed = backupSet.ListScheduledBackupSet().Select(b => b.ID).ToList();
            }

            // Other tests' sets may also be listed, so the checks are that all matching IDs appear
            // and none of the other IDs do, rather than exact equality.
            Assert.Empty(matching.Except(listed));
            Assert.Empty(other.Intersect(listed));
            foreach (long id in matching.Concat(other))
                fixture.Call(s => s.DeleteBackupSet(id));
        }

        [Fact]
        public void RemovingEverySlotOfAScheduledSetStopsItsScheduledRuns()
        {
            DateTime now = DateTime.Now;
            // The set starts with a slot due now, so it would be listed if its slots survived the
            // resave.
            long id = SaveScheduled("No longer scheduled", ScheduleType.Daily, new ESchedule { Time1 = now.ToString("HH:mm"), Time2 = now.AddMinutes(1).ToString("HH:mm") });
            EBackupSet set = fixture.Call(s => s.LoadBackupSet(id));
            set.Schedules.Clear();
            fixture.Call(s => s.SaveBackupSet(set));

            using (BackupSet backupSet = new BackupSet())
            {
                Assert.DoesNotContain(backupSet.ListScheduledBackupSet(), b => b.ID == id);
            }
            // Shows that saving with an empty Schedules list removes the stored slots, not just
            // the listing.
            Assert.Empty(fixture.Call(s => s.LoadBackupSet(id)).Schedules);
            fixture.Call(s => s.DeleteBackupSet(id));
        }

        [Fact]
        public void ListedQueueEntriesRunUntilTheStatusIsResetAndCancelRemovesThem()
        {
            // The set is manual with an empty slot, so it is never listed as scheduled and runs
            // only through the queue.
            long setID = SaveScheduled("Queued", ScheduleType.Daily, new ESchedule(), trigger: TriggerType.Manual);
            EQueueDetail entry = new EQueueDetail { SetID = setID, ActionType = (byte)ActionType.Backup, Status = (byte)QueueStatus.Pending, StartedOn = DateTime.Now.AddMinutes(-5) };
            using (QueueDetail queue = new QueueDetail())
            {
                // The stored ID is kept on the entry, so the repeated save, the cancel and the
                // cancellation check all refer to this row.
                entry.ID = queue.Save(entry);
                // The same set, action and start time is queued once only.
                queue.Save(entry);

                // The first listing returns the entry exactly once, despite the second save. It
                // also takes the entry out of the listable state, so the next call no longer
                // returns it.
                Assert.Single(queue.ListQueueDetail(ActionType.Backup), q => q.SetID == setID);
                Assert.DoesNotContain(queue.ListQueueDetail(ActionType.Backup), q => q.SetID == setID);
                // The service's view of today's queue shows the listed entry as InProgress.
                Assert.Equal((byte)QueueStatus.InProgress, fixture.Call(s => s.ListQueueDetail(DateTime.Today, DateTime.Today)).Single(q => q.SetID == setID).Status);

                // Resetting statuses does not mark the entry cancelled. Only CancelQueue does.
                queue.UpdateQueueDetailStatus();
                Assert.False(queue.IsBackupCancelled(entry));

                fixture.Call(s => s.CancelQueue(ActionType.Backup, entry.ID));
                Assert.True(queue.IsBackupCancelled(entry));
                // After cancelling, the entry is not handed out again.
                Assert.DoesNotContain(queue.ListQueueDetail(ActionType.Backup), q => q.SetID == setID);
            }
        }

        [Fact]
        public void QueueingTheSameRunAgainReturnsTheEntryAlreadyQueued()
        {
            long setID = SaveScheduled("Queued twice", ScheduleType.Daily, new ESchedule(), trigger: TriggerType.Manual);
            // Two runs of one set, so at most one of their IDs can equal the set's.
            EQueueDetail first = new EQueueDetail { SetID = setID, ActionType = (byte)ActionType.Backup, Status = (byte)QueueStatus.Pending, StartedOn = DateTime.Now.AddMinutes(-10) };
            EQueueDetail second = new EQueueDetail { SetID = setID, ActionType = (byte)ActionType.Backup, Status = (byte)QueueStatus.Pending, StartedOn = DateTime.Now.AddMinutes(-5) };
            using (QueueDetail queue = new QueueDetail())
            {
                long firstID = queue.Save(first);
                long secondID = queue.Save(second);

                // Saving either run again returns that run's own ID. Their differing start times
                // are what tell the two apart.
                Assert.Equal(firstID, queue.Save(first));
                Assert.Equal(secondID, queue.Save(second));
                // Both entries are cancelled so that nothing from this test remains pending in the
                // shared queue.
                fixture.Call(s => s.CancelQueue(ActionType.Backup, firstID));
                fixture.Call(s => s.CancelQueue(ActionType.Backup, secondID));
            }
        }

        [Fact]
        public void FlatBackupsKeepTheSetNameAndTheStampOfTheRun()
        {
            string source = Path.Combine(fixture.NewFolder("flat-source"), "report.txt");
            File.WriteAllText(source, "report");
            string destination = fixture.NewFolder("flat");
            EBackupSet backup = BARServiceJobTests.BackupSet("Report", new EBackupSource { SourceType = BackupSource.File, SourcePath = source },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = destination, FileStructure = FileStructure.Date_Wise_File });
            backup.Extension = FileExtension.Zip;

            fixture.RunBackup(backup);

            // The name is the set name, then seven numeric fields down to milliseconds, then the
            // extension spelled as the enum name. A run at 14:05:09.042 ends "-14-05-09-042.Zip".
            Assert.Matches(new Regex(@"^Report-\d{4}-\d{2}-\d{2}-\d{2}-\d{2}-\d{2}-\d{3}\.Zip$"), Path.GetFileName(Directory.GetFiles(destination).Single()));
            // No dated subfolder is created, unlike with Date_Wise_Folder.
            Assert.Empty(Directory.GetDirectories(destination));
        }

        [Fact]
        public void ADatedLocalRestoreSkipsAFolderWhoseNameIsNoDate()
        {
            string source = Path.Combine(fixture.NewFolder("dated-source"), "stock.txt");
            File.WriteAllText(source, "stock");
            string destination = fixture.NewFolder("dated");
            fixture.RunBackup(BARServiceJobTests.BackupSet("Stock", new EBackupSource { SourceType = BackupSource.File, SourcePath = source },
                new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = destination, FileStructure = FileStructure.Date_Wise_Folder }));
            // The backup above created a dated subfolder. This extra folder's name does not parse
            // as a date, so the restore has to pass over it.
            Directory.CreateDirectory(Path.Combine(destination, "2020-old"));

            string target = fixture.NewFolder("dated-back");
            // The file pattern is the set name, which starts the backup file's name.
            EHistory history = fixture.RunRestore(BARServiceJobTests.RestoreSet("Stock back", new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = destination, SourceFilePattern = "Stock", FileStructure = FileStructure.Date_Wise_Folder }, target));

            Assert.Equal((byte)QueueStatus.Passed, history.Status);
            Assert.Equal("stock", File.ReadAllText(Path.Combine(target, "stock.txt")));
        }

        [Fact]
        public void AutoDeleteSelectsOnlyTheSetsOlderFilesStillPresent()
        {
            DateTime now = DateTime.Now;
            // Writes one passed history run holding a single file record and returns the value of
            // History.Save.
            Func<long, ActionType, DateTime, bool, string, long> save = (set, action, date, deleted, name) =>
            {
                using (History history = new History())
                {
                    EHistory run = new EHistory { SetID = set, ActionType = (byte)action, Date = date, Status = (byte)QueueStatus.Passed };
                    run.Files.Add(new EHistoryFiles { BARFileName = name, FileName = name, Deleted = deleted });
                    return history.Save(run);
                }
            };
            // Of the five runs, only "old.Bar" belongs to set 9001, is a backup, is older than the
            // limit and is not yet deleted. The others fail on deleted, age, action or set
            // respectively.
            save(9001, ActionType.Backup, now.AddDays(-10), false, "old.Bar");
            save(9001, ActionType.Backup, now.AddDays(-9), true, "gone.Bar");
            save(9001, ActionType.Backup, now.AddDays(-1), false, "new.Bar");
            save(9001, ActionType.Restore, now.AddDays(-10), false, "restore.Bar");
            save(9002, ActionType.Backup, now.AddDays(-10), false, "other.Bar");

            using (History history = new History())
            {
                // The limit 5 falls between the ten-day-old run, which is selected, and the
                // one-day-old run, which is not.
                List<EHistoryFiles> files = history.ListHistoryFiles(9001, ActionType.Backup, 5);
                Assert.Equal(new[] { "old.Bar" }, files.Select(f => f.BARFileName).ToArray());

                // Once the files are marked deleted they drop out of the selection, so a later
                // auto-delete pass does not pick them again.
                history.UpdatehistoryFileStatus(files);
                Assert.Empty(history.ListHistoryFiles(9001, ActionType.Backup, 5));
            }
        }

        [Fact]
        public void ClearingRestoreHistoryKeepsTheBackupHistory()
        {
            using (History history = new History())
            {
                foreach (ActionType action in new[] { ActionType.Backup, ActionType.Restore })
                {
                    EHistory run = new EHistory { SetID = 9003, ActionType = (byte)action, Date = DateTime.Now.AddDays(-10), Status = (byte)QueueStatus.Passed };
                    // File names come from the action name, giving "Backup.Bar" and "Restore.Bar".
                    run.Files.Add(new EHistoryFiles { BARFileName = action + ".Bar", FileName = action + ".Bar" });
                    history.Save(run);
                }

                history.ClearHistory(ActionType.Restore);

                // Only the restore history is cleared. The backup file for the same set is still
                // listed.
                Assert.Equal(new[] { "Backup.Bar" }, history.ListHistoryFiles(9003, ActionType.Backup, 5).Select(f => f.BARFileName).ToArray());
                Assert.Empty(history.ListHistoryFiles(9003, ActionType.Restore, 5));
            }
        }

        [Fact]
        public void WithoutALicenceFileTheProductIsRefused()
        {
            // With no licence applied, the edition is Community, and validation fails with a "not
            // licensed" message.
            Assert.Equal(Edition.Community, LicenseManager.Instance.Edition);
            KeyValuePair<bool, string> status = LicenseManager.Instance.Validate(true);
            Assert.False(status.Key);
            Assert.Contains("not licensed", status.Value);

            // Both job services refuse to queue work, throwing LicenseException, while unlicensed.
            Assert.Throws<LicenseException>(() => new BackupMakerService().AddToQueueProcess());
            Assert.Throws<LicenseException>(() => new RestoreMakerService().AddToQueueProcess());
        }

        [Fact]
        public void ALicenceForAnotherMachineOrProductIsNotApplied()
        {
            XmlDocument otherMachine = new XmlDocument();
            // Three refusals: a licence for the product but another machine key, one for this
            // machine but another product, and an Error reply.
            otherMachine.LoadXml("<License Product=\"4712CC60-D126-45ED-9F63-693C30FE4B6C\" Edition=\"SyncLicense\" MachineKey=\"another-machine\" />");
            XmlDocument otherProduct = new XmlDocument();
            otherProduct.LoadXml("<License Product=\"another-product\" Edition=\"SyncLicense\" MachineKey=\"" + MachineInfo.Code + "\" />");
            XmlDocument refusal = new XmlDocument();
            refusal.LoadXml("<Error Message=\"refused\" />");

            // Each refusal has its own exception code.
            Assert.Equal(108, Assert.Throws<LicenseException>(() => LicenseManager.Instance.Update(otherMachine)).Code);
            Assert.Equal(109, Assert.Throws<LicenseException>(() => LicenseManager.Instance.Update(otherProduct)).Code);
            Assert.Equal(107, Assert.Throws<LicenseException>(() => LicenseManager.Instance.Update(refusal)).Code);
            // None of the failed updates changes the edition, so no partial licence is applied.
            Assert.Equal(Edition.Community, LicenseManager.Instance.Edition);
        }
    }
}
