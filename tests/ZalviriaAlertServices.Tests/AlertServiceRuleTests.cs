/*
 * Exercises the alert service's rules end to end: a private schedule check reached by reflection,
 * immediate queuing of saved alerts, sending of a queued detail, usage-row bookkeeping, a cache
 * trim and message formatting. Most tests first save contacts, SMTP groups, accounts and alerts
 * through the shared fixture's Call. They then push the alert into the queue with
 * AddToQueueInstantly and read the queue back by Description. Each test therefore gives its rows
 * their own description to find them among rows other tests leave. Three tests cancel their queued
 * item at the end so later tests in the collection do not meet it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Caching;
using System.Threading;
using Xunit;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Services;
using Zalviria.Alert.Services.BAL;
using Zalviria.Alert.Services.Common.Caching;
using Zalviria.Alert.Services.Common.Utilities;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core.Caching;
using DAL = Zalviria.Alert.Services.DAL;

namespace ZalviriaAlertServices.Tests
{
    /// <summary>
    /// The rules the jobs rest on: schedule matching, recipient expansion, quota rotation and
    /// message placeholders.
    /// </summary>
    [Collection("alert service")]
    public class AlertServiceRuleTests
    {
        /// <summary>
        /// Shared by every test in the "alert service" collection; xUnit runs the tests of one
        /// collection one at a time, so the shared database and queue are never used concurrently.
        /// </summary>
        private readonly AlertServiceFixture fixture;

        public AlertServiceRuleTests(AlertServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        private static bool IsTimeToExecute(EEmailAlert alert)
        {
            // The check is private, so it is found by name through reflection; after a rename
            // GetMethod returns null and the call fails, and exceptions inside it arrive wrapped
            // in TargetInvocationException.
            MethodInfo method = typeof(AlertMakerService).GetMethod("IsTimeToExecute", BindingFlags.NonPublic | BindingFlags.Instance);
            return (bool)method.Invoke(new AlertMakerService(), new object[] { alert });
        }

        private static EEmailAlert Scheduled(ScheduleType type, ESchedule schedule)
        {
            // Each built alert is automatic and carries exactly one schedule; the manual case at
            // the end of the test changes the trigger type by hand.
            return new EEmailAlert { TriggerType = TriggerType.Automatic, ScheduleType = type, Schedules = new List<ESchedule> { schedule } };
        }

        [Fact]
        public void ScheduleMatchesTheCurrentMinuteOfItsDay()
        {
            // The service reads the clock again inside the check, so the minute must not roll over
            // between the two reads; after second 55 the test waits five seconds, for example from
            // 10:14:57 to 10:15:02.
            if (DateTime.Now.Second > 55) Thread.Sleep(5000);
            DateTime now = DateTime.Now;
            string time = now.ToString("HH:mm");
            // Two minutes ahead never equals the current minute, even across midnight (23:59
            // becomes 00:01), so it serves as the non-matching time.
            string otherTime = now.AddMinutes(2).ToString("HH:mm");

            // Passes because Time2 matches although Time1 does not, so a daily schedule fires when
            // any one of its times is current.
            Assert.True(IsTimeToExecute(Scheduled(ScheduleType.Daily, new ESchedule { Time1 = otherTime, Time2 = time })));
            Assert.False(IsTimeToExecute(Scheduled(ScheduleType.Daily, new ESchedule { Time1 = otherTime })));
            Assert.True(IsTimeToExecute(Scheduled(ScheduleType.Weekly, new ESchedule { WeekDay = now.DayOfWeek.ToString(), Time1 = time })));
            Assert.False(IsTimeToExecute(Scheduled(ScheduleType.Weekly, new ESchedule { WeekDay = now.AddDays(1).DayOfWeek.ToString(), Time1 = time })));
            Assert.True(IsTimeToExecute(Scheduled(ScheduleType.Monthly, new ESchedule { MonthDate = now.Day.ToString(), Time1 = time })));
            // Month names come from the invariant culture, so they are English whatever the
            // machine's culture.
            Assert.True(IsTimeToExecute(Scheduled(ScheduleType.Yearly, new ESchedule { Month = now.ToString("MMMM", CultureInfo.InvariantCulture), MonthDate = now.Day.ToString(), Time1 = time })));
            // AddMonths(1) may clamp the day, but MonthDate still uses today's day, so only the
            // month differs from the matching case above.
            Assert.False(IsTimeToExecute(Scheduled(ScheduleType.Yearly, new ESchedule { Month = now.AddMonths(1).ToString("MMMM", CultureInfo.InvariantCulture), MonthDate = now.Day.ToString(), Time1 = time })));

            EEmailAlert manual = Scheduled(ScheduleType.Daily, new ESchedule { Time1 = time });
            // Same schedule as a matching daily one, so the false result comes from the Manual
            // trigger alone.
            manual.TriggerType = TriggerType.Manual;
            Assert.False(IsTimeToExecute(manual));
        }

        /// <summary>
        /// The reserved birthday alert (ID 1) sends "All Contacts" to the contacts born on this day
        /// only.
        /// </summary>
        [Fact]
        public void BirthdayAlertExpandsToTodaysBirthdays()
        {
            // Born today thirty years ago, so day and month match today; Eve's birthday is
            // tomorrow and must be left out.
            fixture.Call(s => s.SaveContact(new EContact { Name = "Dee", Email = "dee@example.com", Birthday = DateTime.Today.AddYears(-30).ToString(Utility.DateFormat), Status = true }));
            fixture.Call(s => s.SaveContact(new EContact { Name = "Eve", Email = "eve@example.com", Birthday = DateTime.Today.AddDays(1).AddYears(-30).ToString(Utility.DateFormat), Status = true }));
            // The reserved birthday alert is loaded, given a fresh message document and saved back
            // before it is queued.
            EEmailAlert birthday = fixture.Call(s => s.Get(1, false));
            birthday.DocumentFile = fixture.WriteDocument("Happy birthday");
            fixture.Call(s => s.Save(birthday));

            new AlertMakerService().AddToQueueInstantly(1);

            List<EQueueEmailTo> queued = fixture.Call(s => s.ListQueue()).Where(t => t.Description == "Birthday").ToList();
            // Single fails if Eve was queued too or if no one was; the address reads as name
            // followed by the address in brackets.
            Assert.Equal("Dee [dee@example.com]", queued.Single().Email);
            fixture.Call(s => s.CancelQueue(AlertType.Email, queued[0].QueueDetailID));
        }

        /// <summary>
        /// A group whose accounts have all used their hourly share (a 24th of the daily quota)
        /// sends nothing: the detail goes back to the queue.
        /// </summary>
        [Fact]
        public void ExhaustedGroupLeavesTheMailQueued()
        {
            long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Busy hour", DisplayName = "Shop", Status = true }));
            // A quota of 24 a day gives an hourly share of 24 / 24 = 1, which the single usage row
            // added next uses up; nothing listens on port 1, so the test never expects a real
            // send.
            long accountID = fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "hourly@example.com", Server = "127.0.0.1", Port = 1, DailyOutgoingQuota = 24, GroupID = smtpGroupID }));
            using (SmtpUsage usage = new SmtpUsage())
            {
                usage.Add(accountID);
            }

            long id = fixture.Call(s => s.Save(new EEmailAlert { Description = "Held", To = "held@example.com", Cc = string.Empty, Attachment = string.Empty, DocumentFile = fixture.WriteDocument("held"), SmtpGroupID = smtpGroupID, CreationDate = DateTime.Now }));
            new AlertMakerService().AddToQueueInstantly(id);

            EQueueDetail detail;
            using (QueueDetail queue = new QueueDetail())
            {
                detail = queue.List().Single(t => t.Description == "Held");
            }
            // With every account of the group at its share, the detail must stay Pending instead
            // of being sent or failed.
            new AlertSenderService().SendEmail(detail);

            using (QueueDetail queue = new QueueDetail())
            {
                Assert.Equal(QueueStatus.Pending, queue.List().Single(t => t.Description == "Held").QueueStatus);
            }
            // The held mail must also still appear in the service's own queue list.
            Assert.Contains(fixture.Call(s => s.ListQueue()), t => t.Description == "Held");
            fixture.Call(s => s.CancelQueue(AlertType.Email, detail.ID));
        }

        /// <summary>
        /// An alert whose To is blank and that does not pick addresses from the data is still
        /// queued.
        /// </summary>
        [Fact]
        public void AlertWithBlankToIsStillQueued()
        {
            long id = fixture.Call(s => s.Save(new EEmailAlert { Description = "Stock to Cc", Subtype = AlertSubType.Stock_Status, To = string.Empty, Cc = "store@example.com", Attachment = string.Empty, DocumentFile = fixture.WriteDocument("stock"), CreationDate = DateTime.Now }));
            new AlertMakerService().AddToQueueInstantly(id);

            EQueueDetail detail;
            using (QueueDetail queue = new QueueDetail())
            {
                // Single is the assertion here: it throws if the alert was not queued or was
                // queued twice.
                detail = queue.List().Single(t => t.Description == "Stock to Cc");
            }
            fixture.Call(s => s.CancelQueue(AlertType.Email, detail.ID));
        }

        /// <summary>
        /// An SMTP usage row deleted by its ID is gone.
        /// </summary>
        [Fact]
        public void DeletedSmtpUsageRowIsGone()
        {
            long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Counted", DisplayName = "Shop", Status = true }));
            long accountID = fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "counted@example.com", Server = "127.0.0.1", Port = 1, DailyOutgoingQuota = 100, GroupID = smtpGroupID }));
            // The DAL class, kept apart from the other SmtpUsage by the alias, is used because
            // List and Delete by ID are needed.
            using (DAL.SmtpUsage usage = new DAL.SmtpUsage())
            {
                usage.Add(accountID);
                // A range from today to today covers this day only; the account is new, so exactly
                // the row just added is expected.
                usage.Delete(usage.List(accountID, DateTime.Today, DateTime.Today).Single().ID);

                Assert.Empty(usage.List(accountID, DateTime.Today, DateTime.Today));
            }
        }

        /// <summary>
        /// An account whose daily quota is below 24 still sends one message an hour.
        /// </summary>
        [Fact]
        public void SmallDailyQuotaStillSends()
        {
            fixture.Call(s => s.SaveContact(new EContact { Name = "Fay", Email = "few@example.com", Status = true }));
            using (SmtpListener smtp = new SmtpListener())
            {
                long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Small quota", DisplayName = "Shop", Status = true }));
                // Ten a day is less than one an hour (10 / 24 ≈ 0.42), yet the message must still
                // go out to the local listener.
                fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "small@example.com", Server = "127.0.0.1", Port = smtp.Port, DailyOutgoingQuota = 10, GroupID = smtpGroupID }));
                long id = fixture.Call(s => s.Save(new EEmailAlert { Description = "Few", To = "few@example.com", Cc = string.Empty, Attachment = string.Empty, DocumentFile = fixture.WriteDocument("few"), SmtpGroupID = smtpGroupID, CreationDate = DateTime.Now }));
                new AlertMakerService().AddToQueueInstantly(id);

                EQueueDetail detail;
                using (QueueDetail queue = new QueueDetail())
                {
                    detail = queue.List().Single(t => t.Description == "Few");
                }
                new AlertSenderService().SendEmail(detail);

                Assert.Equal(new[] { "few@example.com" }, smtp.Mails.Single().To);
            }
        }

        /// <summary>
        /// The service's settings stay cached through a memory-pressure trim, such as Mono's
        /// monitor runs every few seconds when free memory is high.
        /// </summary>
        [Fact]
        public void SettingsOutlastATrimOfTheCache()
        {
            Assert.Equal(fixture.DataPath, Cache.Instance.DatabasePath);
            // The MemoryCache lives in CacheBase's private field cache, read by reflection so Trim
            // can be called on it directly.
            MemoryCache cache = (MemoryCache)typeof(CacheBase).GetField("cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Cache.Instance);

            // Trim(100) asks MemoryCache to evict up to 100 percent of its entries.
            cache.Trim(100);

            Assert.True(Cache.Instance.Contains(() => Cache.Instance.DatabasePath));
        }

        [Fact]
        public void PlaceholdersAreFilledInEmailAndSmsForm()
        {
            // The notes split on CRLF into two lines; with no third line NoteLine3 becomes empty,
            // which the trailing "|" pair in the expected SMS text shows.
            EDSAccountLite1 account = new EDSAccountLite1 { Name = "Acme", CompanyName = "Books Ltd", Notes = "call first\r\nno cash" };

            // 1234.5 is written with a group separator and two decimals, 1,234.50; the SMS
            // template uses raw angle-bracket placeholders.
            Assert.Equal("Acme owes 1,234.50 to Books Ltd: call first|no cash|",
                MessageFormat.AmountReceivable(AlertType.SMS, account, 1234.5, "<$Party> owes <$Amount> to <$Company>: <$NoteLine1>|<$NoteLine2>|<$NoteLine3>"));
            // The email template is HTML, so its placeholders arrive escaped as &lt; and &gt; and
            // are still replaced.
            Assert.Equal("Acme owes 1,234.50: call first",
                MessageFormat.AmountReceivable(AlertType.Email, account, 1234.5, "&lt;$Party&gt; owes &lt;$Amount&gt;: &lt;$NoteLine1&gt;"));
            Assert.Equal("Dear Bo", MessageFormat.UpdateContactName(new EQueueSms { Name = "Bo" }, "Dear <$ContactName>"));
        }
    }
}
