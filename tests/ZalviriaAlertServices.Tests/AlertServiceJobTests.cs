/*
 * Runs the back end's jobs end to end against the fixture's open data service and its SQLite file,
 * with local listeners in the place of outside servers: SmtpListener for mail, HttpListener for
 * the SMS gateway, and TallyServer serving TallyData.xml as accounting data. Data service calls go
 * over WCF through fixture.Call, while AlertMakerService and AlertSenderService are created in the
 * test process and share the same database. A sending test saves its settings and an alert, then
 * queues the alert with AddToQueueInstantly and runs one SendAlertFromQueueProcess. It waits with
 * WaitFor until the queue holds none of the alert's rows and the listener has received something,
 * then checks history and usage. All tests share one fixture, so records build up across tests,
 * and each test filters by its own description or id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Xunit;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Services;
using TallyStandIn;

namespace ZalviriaAlertServices.Tests
{
    /// <summary>
    /// The jobs of the alert back end, each through the running data service (WCF on loopback)
    /// or the maker and sender the host starts, on a real SQLite file.
    /// </summary>
    [Collection("alert service")]
    public class AlertServiceJobTests
    {
        private readonly AlertServiceFixture fixture;

        public AlertServiceJobTests(AlertServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void DataServiceKeepsSettingsContactsAndTemplates()
        {
            // The store address is saved but not contacted in this test.
            long configurationID = fixture.Call(s => s.SaveDataConfiguration(new EDataConfiguration { Desc = "Books", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = "http://127.0.0.1:1/" }));
            // A lowercase "book" on the Description column finds "Books", so the listing matches
            // this prefix regardless of case.
            Assert.Equal("Books", fixture.Call(s => s.ListDataConfiguration("Description", "book")).Single(t => t.ID == configurationID).Desc);
            Assert.True(fixture.Call(s => s.IsDatadDescriptionExist("Books")));

            long groupID = fixture.Call(s => s.SaveContactGroup(new EContactGroup { Name = "Buyers", Status = true }));
            fixture.Call(s => s.SaveContact(new EContact { Name = "Ana", Email = "ana@example.com", Mobile = "9000000001", GroupID = groupID, Status = true }));
            // Listed with true as the third argument, the group comes back with its contacts
            // filled in, and BeingUsed is set because Ana belongs to it.
            EContactGroup group = fixture.Call(s => s.ListContactGroup("Name", "Buyers", true)).Single();
            Assert.True(group.BeingUsed);
            Assert.Equal("Ana", group.Contacts.Single().Name);
            // The "Any" column matches the partial address "ana@", and the contact carries its
            // group's name.
            Assert.Equal("Buyers", fixture.Call(s => s.ListContact("Any", "ana@")).Single().GroupName);
            Assert.True(fixture.Call(s => s.IsContactExist("ANA@example.com")));

            long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Office", DisplayName = "Office", Status = true }));
            fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "office@example.com", Server = "127.0.0.1", Port = 25, DailyOutgoingQuota = 100, GroupID = smtpGroupID }));
            // The account is saved on its own yet reads back nested in its group's
            // SmtpConfigurations.
            Assert.Equal("office@example.com", fixture.Call(s => s.ListSMTPGroup("Name", "Office", true)).Single().SmtpConfigurations.Single().Email);
            Assert.True(fixture.Call(s => s.IsMailExist("office@example.com")));

            long smsID = fixture.Call(s => s.SaveSMSConfiguration(new ESmsConfiguration { Provider = "http://127.0.0.1:1/?to=<Recipient>", SID = "SHOP", Username = "u", Password = "p" }));
            Assert.Equal("SHOP", fixture.Call(s => s.GetSMSConfiguration(smsID)).SID);

            // Templates are listed by type and subtype passed as bytes; after DeleteTemplate,
            // GetTemplate returns null rather than throwing.
            long templateID = fixture.Call(s => s.SaveTemplate(new ETemplate { Name = "Thanks", Format = "Thank you", Alerttype = AlertType.Email, AlertSubtype = AlertSubType.Regular }));
            Assert.Contains(fixture.Call(s => s.ListTemplate((byte)AlertType.Email, (byte)AlertSubType.Regular)), t => t.ID == templateID);
            fixture.Call(s => s.DeleteTemplate(templateID));
            Assert.Null(fixture.Call(s => s.GetTemplate(templateID)));
        }

        [Fact]
        public void ContactsAreImportedFromTheAccountingData()
        {
            // FreePort returns a loopback port that was free a moment earlier, for the accounting
            // server below.
            int port = AlertServiceFixture.FreePort();
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), port))
            {
                tally.Start();
                // For this configuration, the store address is the HTTP base URL of the accounting
                // server.
                long configurationID = fixture.Call(s => s.SaveDataConfiguration(new EDataConfiguration { Desc = "Tally books", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = string.Format("http://127.0.0.1:{0}/", port) }));
                // The test expects TallyData.xml to hold the single company Demo Traders.
                Assert.Equal("Demo Traders", fixture.Call(s => s.ListCompanies(configurationID)).Single().Name);

                long groupID = fixture.Call(s => s.SaveContactGroup(new EContactGroup { Name = "Debtors", Status = true }));
                // Accounts are picked by name and put into the Debtors group; the result is the
                // number imported, here 2.
                Assert.Equal(2, fixture.Call(s => s.ImportContactFromTally("Demo Traders", configurationID, new List<string> { "Alpha Stores", "Beta Mart" }, groupID)));

                List<EContact> imported = fixture.Call(s => s.ListContact("GroupName", "Debtors"));
                // Each contact's e-mail and mobile come from its party in the accounting data.
                Assert.Equal("alpha@example.com", imported.Single(t => t.Name == "Alpha Stores").Email);
                Assert.Equal("9800000002", imported.Single(t => t.Name == "Beta Mart").Mobile);
            }
        }

        [Fact]
        public void DataServiceSavesListsSwitchesAndDeletesAlerts()
        {
            // Ids 1 and 2 exist in the copied database from the start, as the Birthday and
            // Anniversary alerts.
            Assert.Equal("Birthday", fixture.Call(s => s.Get(1, false)).Description);
            Assert.Equal("Anniversary", fixture.Call(s => s.Get(2, false)).Description);

            EEmailAlert alert = new EEmailAlert
            {
                Description = "Weekly news", To = "news@example.com", Cc = string.Empty, Attachment = string.Empty, Subject = "News",
                DocumentFile = "news.rtf", TriggerType = TriggerType.Automatic, ScheduleType = ScheduleType.Weekly, CreationDate = DateTime.Now,
                Schedules = new List<ESchedule> { new ESchedule { WeekDay = "Monday", Time1 = "09:00" } }
            };
            long id = fixture.Call(s => s.Save(alert));

            // List takes the trigger type as an int; the alert appears under Automatic and not
            // under Manual.
            Assert.Contains(fixture.Call(s => s.List((int)TriggerType.Automatic)), t => t.ID == id);
            Assert.DoesNotContain(fixture.Call(s => s.List((int)TriggerType.Manual)), t => t.ID == id);
            // GetNewDescription proposes a copy's name by appending " (1)" to the description.
            Assert.Equal("Weekly news (1)", fixture.Call(s => s.GetNewDescription(id)));

            // After UpdateStatus(id, false, true), the alert reads back enabled, with its Monday
            // schedule kept.
            fixture.Call(s => s.UpdateStatus(id, false, true));
            EEmailAlert saved = fixture.Call(s => s.Get(id, false));
            Assert.True(saved.Enable);
            Assert.Equal("Monday", saved.Schedules.Single().WeekDay);

            fixture.Call(s => s.Delete(id, false));
            // A deleted alert reads back as null.
            Assert.Null(fixture.Call(s => s.Get(id, false)));
        }

        [Fact]
        public void TestMailAndTestSmsReachTheirServers()
        {
            using (SmtpListener smtp = new SmtpListener())
            using (HttpListener gateway = new HttpListener())
            {
                fixture.Call(s => s.SendTestEmail(new ESmtpConfiguration { UseSSL = false, Email = "tester@example.com", Password = "x", Server = "127.0.0.1", Port = smtp.Port }));
                Assert.Equal("tester@example.com", smtp.Mails.Single().To.Single());

                int httpPort = AlertServiceFixture.FreePort();
                gateway.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", httpPort));
                gateway.Start();
                string query = null;
                // One request is accepted; the callback records the raw query and answers with the
                // body "OK 1".
                gateway.BeginGetContext(result =>
                {
                    HttpListenerContext context = gateway.EndGetContext(result);
                    query = context.Request.Url.Query;
                    using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write("OK 1");
                }, null);

                // <Recipient> and <Sender> in the provider URL are replaced by the number and the
                // SID, and the gateway's body is returned as the result.
                string response = fixture.Call(s => s.SendTestSms(new ESmsConfiguration { Provider = string.Format("http://127.0.0.1:{0}/send?to=<Recipient>&from=<Sender>", httpPort), SID = "SHOP" }, "9000000009"));
                Assert.Equal("OK 1", response);
                Assert.Equal("?to=9000000009&from=SHOP", query);
            }
        }

        [Fact]
        public void SendNowIsRefusedWithoutLicence()
        {
            // The RTF body is written to Documents, so the alert lacks nothing but the licence.
            long id = fixture.Call(s => s.Save(new EEmailAlert { Description = "Unlicensed", To = "x@example.com", Cc = string.Empty, Attachment = string.Empty, DocumentFile = fixture.WriteDocument("x"), CreationDate = DateTime.Now }));

            // Over WCF the refusal arrives as a fault whose message contains "not licensed";
            // ThrowsAny also accepts a FaultException<T>, which derives from FaultException.
            FaultException fault = Assert.ThrowsAny<FaultException>(() => fixture.Call(s => s.SendInstantMail(id)));
            Assert.Contains("not licensed", fault.Message);
            // Called in process, the maker throws the LicenseException itself.
            Assert.Throws<Zalviria.Alert.License.Exceptions.LicenseException>(() => new AlertMakerService().AddToQueueProcess());
            // Neither refused path may leave a queue row for this alert.
            Assert.DoesNotContain(fixture.Call(s => s.ListQueue()), t => t.Description == "Unlicensed");
        }

        /// <summary>
        /// The queueing the licence check guards (AddToQueueInstantly, what SendInstantMail hands
        /// on), then one pass of the sender: the mail with its embedded picture, through the second
        /// account of the group as the first has no quota, then history and usage.
        /// </summary>
        [Fact]
        public void QueuedMailIsSentWithItsPictureThroughTheGroup()
        {
            // Created before the accounts so its port can be saved in them; it is disposed only
            // after the sender has run.
            SmtpListener smtp = new SmtpListener();
            int smtpPort = smtp.Port;
            long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Mailers", DisplayName = "Shop", Status = true }));
            fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "full@example.com", Server = "127.0.0.1", Port = smtpPort, DailyOutgoingQuota = 0, GroupID = smtpGroupID }));
            // Both accounts point at the same listener, so the From address alone shows which
            // account sent the mail.
            long freeID = fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "free@example.com", Server = "127.0.0.1", Port = smtpPort, DailyOutgoingQuota = 240, GroupID = smtpGroupID }));
            long groupID = fixture.Call(s => s.SaveContactGroup(new EContactGroup { Name = "Retail", Status = true }));
            fixture.Call(s => s.SaveContact(new EContact { Name = "Bo", Email = "bo@example.com", GroupID = groupID, Status = true }));

            // To mixes the contact group's id with a typed address, in the stored form where a
            // group appears as its id.
            long id = fixture.Call(s => s.Save(new EEmailAlert
            {
                Description = "Offer", To = groupID + ",typed@example.com", Cc = "boss@example.com", Attachment = string.Empty, Subject = "Offer",
                DocumentFile = fixture.WriteDocument("Big offer"), SmtpGroupID = smtpGroupID, CreationDate = DateTime.Now
            }));

            // Runs in the test process; the rows it writes are read back through the data service.
            new AlertMakerService().AddToQueueInstantly(id);
            List<EQueueEmailTo> queued = fixture.Call(s => s.ListQueue()).Where(t => t.Description == "Offer").ToList();
            // A group member is queued as "Name [address]" and a typed address as it is; the Cc
            // address gets no queue row of its own.
            Assert.Equal(new[] { "Bo [bo@example.com]", "typed@example.com" }, queued.Select(t => t.Email).OrderBy(t => t));

            using (smtp)
            {
                // Sending may finish after this returns, so WaitFor polls every 250 ms, for up to
                // 60 seconds.
                new AlertSenderService().SendAlertFromQueueProcess();
                AlertServiceFixture.WaitFor(() => fixture.Call(s => s.ListQueue()).All(t => t.Description != "Offer") && smtp.Mails.Count > 0, 60);

                SmtpListener.Mail mail = smtp.Mails.Single();
                Assert.Equal("free@example.com", mail.From);
                // The single mail carries all three recipients, the Cc address among them.
                Assert.Equal(new[] { "bo@example.com", "boss@example.com", "typed@example.com" }, mail.To.OrderBy(t => t));
                Assert.Contains("Big offer", mail.Data);
                // The picture from the RTF body goes out as an image/png part referenced by a cid:
                // link.
                Assert.Contains("image/png", mail.Data);
                Assert.Contains("cid:", mail.Data);
            }

            List<EHistory> history = fixture.Call(s => s.ListHistory(DateTime.Today, DateTime.Today)).Where(t => t.Description == "Offer").ToList();
            Assert.Equal(3, history.Count(t => t.Status == QueueStatus.Sent && t.From == "free@example.com"));
            // Usage counts the mail once for the account, not once per recipient.
            Assert.Equal(1, fixture.Call(s => s.ListSmtpUsage(freeID, DateTime.Today, DateTime.Today)).Single().Count);
        }

        /// <summary>
        /// An account-ledger alert whose recipients come from the accounting data (the Tally
        /// stand-in): the party with an address gets its ledger as an HTML attachment.
        /// </summary>
        [Fact]
        public void LedgerReportFromTheAccountingDataIsMailedToTheParty()
        {
            // The installed service keeps its generated reports in Temp beside the program.
            Directory.CreateDirectory(Path.Combine(System.Windows.Forms.Application.StartupPath, "Temp"));
            int tallyPort = AlertServiceFixture.FreePort();
            SmtpListener smtp = new SmtpListener();
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), tallyPort))
            using (smtp)
            {
                tally.Start();
                long configurationID = fixture.Call(s => s.SaveDataConfiguration(new EDataConfiguration { Desc = "Ledgers", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = string.Format("http://127.0.0.1:{0}/", tallyPort) }));
                long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = "Accounts", DisplayName = "Accounts", Status = true }));
                fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = "accounts@example.com", Server = "127.0.0.1", Port = smtp.Port, DailyOutgoingQuota = 240, GroupID = smtpGroupID }));
                // With PickDataEmail and AccountByGroup set, recipients come from the accounts
                // under the group named in AccountCode of company Demo Traders, so To is left
                // empty.
                long id = fixture.Call(s => s.Save(new EEmailAlert
                {
                    Description = "Ledgers", Subtype = AlertSubType.Account_Ledger, PickDataEmail = true, AccountByGroup = true, AccountCode = "Sundry Debtors",
                    DataConfigurationID = configurationID, CompanyCode = "Demo Traders", To = string.Empty, Cc = string.Empty, Attachment = string.Empty,
                    Subject = "Your ledger", DocumentFile = fixture.WriteDocument("Ledger enclosed"), SmtpGroupID = smtpGroupID, CreationDate = DateTime.Now
                }));

                new AlertMakerService().AddToQueueInstantly(id);
                // Only Alpha Stores is queued for this alert.
                Assert.Equal("Alpha Stores [alpha@example.com]", fixture.Call(s => s.ListQueue()).Single(t => t.Description == "Ledgers").Email);

                new AlertSenderService().SendAlertFromQueueProcess();
                AlertServiceFixture.WaitFor(() => fixture.Call(s => s.ListQueue()).All(t => t.Description != "Ledgers") && smtp.Mails.Count > 0, 60);

                SmtpListener.Mail mail = smtp.Mails.Single();
                Assert.Equal(new[] { "alpha@example.com" }, mail.To);
                Assert.Contains("Ledger enclosed", mail.Data);
                // The attachment's name begins with "AccountLedger_" and its part is HTML.
                Assert.Contains("AccountLedger_", mail.Data);
                Assert.Contains("text/html", mail.Data);
            }
        }

        [Fact]
        public void QueuedSmsIsSentByHttpGet()
        {
            int httpPort = AlertServiceFixture.FreePort();
            // The URL carries <Username>, <Recipient> and <Message>; nothing listens on the port
            // yet, it is only reserved.
            long smsID = fixture.Call(s => s.SaveSMSConfiguration(new ESmsConfiguration { Provider = string.Format("http://127.0.0.1:{0}/send?user=<Username>&to=<Recipient>&text=<Message>", httpPort), SID = "ALERTS", Username = "shop" }));
            // Cy is saved without a group, and the alert names him by number.
            fixture.Call(s => s.SaveContact(new EContact { Name = "Cy", Mobile = "9111111111", Status = true }));
            // The text has a merge field and characters that must be escaped in a URL: &, % and #.
            long id = fixture.Call(s => s.Save(new EEmailAlert
            {
                Description = "Sms offer", Type = AlertType.SMS, To = "9111111111", Cc = string.Empty, Attachment = string.Empty, SMS = "Hi <$ContactName> & co, 20% off at #4",
                DocumentFile = fixture.WriteDocument("sms"), SmsConfigurationID = smsID, CreationDate = DateTime.Now
            }));
            // Queued before the gateway starts; the sender calls the gateway only later.
            new AlertMakerService().AddToQueueInstantly(id);

            using (HttpListener gateway = new HttpListener())
            {
                gateway.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", httpPort));
                gateway.Start();
                string query = null;
                gateway.BeginGetContext(result =>
                {
                    HttpListenerContext context = gateway.EndGetContext(result);
                    // The query is unescaped before comparing, so the check shows that the text
                    // arrived as written.
                    query = Uri.UnescapeDataString(context.Request.Url.Query);
                    context.Response.Close();
                }, null);

                new AlertSenderService().SendAlertFromQueueProcess();
                AlertServiceFixture.WaitFor(() => fixture.Call(s => s.ListQueue()).All(t => t.Description != "Sms offer") && query != null, 30);
                // <$ContactName> is filled with Cy, and &, % and # come through intact after
                // decoding.
                Assert.Equal("?user=shop&to=9111111111&text=Hi Cy & co, 20% off at #4", query);
            }

            EHistory sent = fixture.Call(s => s.ListHistory(DateTime.Today, DateTime.Today)).Single(t => t.Description == "Sms offer");
            Assert.Equal(QueueStatus.Sent, sent.Status);
            // History names the recipient as "Name [number]".
            Assert.Equal("Cy [9111111111]", sent.Recepient);
            // Usage counts this one message once for the SMS account.
            Assert.Equal(1, fixture.Call(s => s.ListSMSUsage(smsID, DateTime.Today, DateTime.Today)).Single().Count);
        }
    }
}
