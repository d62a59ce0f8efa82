/*
 * Runs the alert service end to end on loopback. Each test saves its configurations and alerts
 * through the shared fixture's data service, queues them with AlertMakerService, lets one
 * AlertSenderService pass send them, then polls until the deliveries arrive. Mail is caught by an
 * SmtpListener and SMS requests by an HttpListener that keeps each request's text query value;
 * ledger data is served by a TallyServer reading TallyData.xml from the test folder. Both tests
 * belong to the "alert service" collection, so xUnit runs them one after the other against the
 * single host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Services;
using TallyStandIn;

namespace ZalviriaAlertServices.Tests
{
    /// <summary>
    /// What the sender hands on: the filled texts of an account alert and the shape of a mail
    /// with a file attached.
    /// </summary>
    [Collection("alert service")]
    public class AlertDeliveryTests
    {
        /// <summary>
        /// One fixture instance, with its service host and data folder, is shared by every test of
        /// the collection, so rows saved by one test are still there for the next.
        /// </summary>
        private readonly AlertServiceFixture fixture;

        public AlertDeliveryTests(AlertServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Saves an active SMTP group plus one unencrypted configuration in it that points at
        /// loopback on the given port. The sender address is built from the lower-cased name, and
        /// the group ID is returned for the alert's SmtpGroupID.
        /// </summary>
        private long SmtpGroup(string name, int port)
        {
            long smtpGroupID = fixture.Call(s => s.SaveSMTPGroup(new ESmtpGroup { Name = name, DisplayName = name, Status = true }));
            fixture.Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { UseSSL = false, Email = name.ToLower() + "@example.com", Server = "127.0.0.1", Port = port, DailyOutgoingQuota = 240, GroupID = smtpGroupID }));
            return smtpGroupID;
        }

        /// <summary>
        /// The raw text of a mail with the soft line breaks of quoted-printable taken out.
        /// </summary>
        private static string Text(SmtpListener.Mail mail)
        {
            // Without joining the soft-broken lines, a long filled sentence could be split inside
            // the body and Assert.Contains would miss it.
            return mail.Data.Replace("=\r\n", string.Empty);
        }

        [Fact]
        public void LedgerAlertMailsAndTextsTheFilledValues()
        {
            // One free port for the TallyServer and one for the SMS gateway; the DatabaseStore URL
            // and the Provider template below must use these same ports.
            int tallyPort = AlertServiceFixture.FreePort();
            int httpPort = AlertServiceFixture.FreePort();
            // The gateway thread fills this list while the wait and the asserts read it; adds are
            // made under a lock on the list.
            List<string> texts = new List<string>();
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), tallyPort))
            using (SmtpListener smtp = new SmtpListener())
            using (HttpListener gateway = new HttpListener())
            {
                tally.Start();
                gateway.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", httpPort));
                gateway.Start();
                // The gateway thread answers each request with an empty response and records its
                // text parameter. It leaves the loop when GetContext throws HttpListenerException,
                // and as a background thread it never keeps the test process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            HttpListenerContext context = gateway.GetContext();
                            // QueryString decodes the value, so the recorded entry is the plain
                            // filled message that the Provider template put in text.
                            lock (texts) texts.Add(context.Request.QueryString["text"]);
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException)
                    {
                    }
                }) { IsBackground = true }.Start();

                // A file-system data configuration whose store is the TallyServer's URL; the
                // alerts below read their ledger values through it.
                long configurationID = fixture.Call(s => s.SaveDataConfiguration(new EDataConfiguration { Desc = "Party ledgers", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = string.Format("http://127.0.0.1:{0}/", tallyPort) }));
                // <Recipient> and <Message> are the placeholders in the gateway URL, and only the
                // text parameter is checked.
                long smsID = fixture.Call(s => s.SaveSMSConfiguration(new ESmsConfiguration { Provider = string.Format("http://127.0.0.1:{0}/send?to=<Recipient>&text=<Message>", httpPort), SID = "BOOKS" }));
                long smtpGroupID = SmtpGroup("Ledgers", smtp.Port);
                // There is one alert per channel with the same template, so the mail and the SMS
                // must both carry the same filled sentence.
                foreach (AlertType type in new[] { AlertType.Email, AlertType.SMS })
                {
                    // To is empty while PickDataEmail and AccountByGroup are set with the "Sundry
                    // Debtors" group, so the deliveries the asserts wait for are addressed from
                    // the picked ledger data.
                    long id = fixture.Call(s => s.Save(new EEmailAlert
                    {
                        Description = "Balances " + type, Type = type, Subtype = AlertSubType.Account_Ledger, PickDataEmail = true, AccountByGroup = true, AccountCode = "Sundry Debtors",
                        DataConfigurationID = configurationID, CompanyCode = "Demo Traders", To = string.Empty, Cc = string.Empty, Attachment = string.Empty, Subject = "Balance",
                        SMS = "Dear <$Party>, balance <$ClosingBalance>", DocumentFile = fixture.WriteDocument("Dear <$Party>, balance <$ClosingBalance>"),
                        SmtpGroupID = smtpGroupID, SmsConfigurationID = smsID, CreationDate = DateTime.Now
                    }));
                    new AlertMakerService().AddToQueueInstantly(id);
                }

                // A single pass over the queue is expected to send both queued alerts.
                new AlertSenderService().SendAlertFromQueueProcess();
                // Waits for one mail and at least two gateway requests. WaitFor gives up after 60
                // seconds without throwing, so a missing delivery shows up in the asserts below.
                AlertServiceFixture.WaitFor(() => smtp.Mails.Count > 0 && texts.Count > 1, 60);

                // Single also fails if the pass sent more than one mail; <$Party> and
                // <$ClosingBalance> must be replaced by the ledger values.
                Assert.Contains("Dear Alpha Stores, balance 2,000.00 Dr.", Text(smtp.Mails.Single()));
                Assert.Contains("Dear Alpha Stores, balance 2,000.00 Dr.", texts);
            }
        }

        [Fact]
        public void MailWithAnAttachmentKeepsItsViews()
        {
            string file = Path.Combine(fixture.DataPath, "prices.txt");
            // The attachment lives in the fixture's data folder, and its file name must reappear
            // in the part's filename parameter.
            File.WriteAllText(file, "Rice 40");
            // An active contact with the To address is saved before the alert that mails it.
            fixture.Call(s => s.SaveContact(new EContact { Name = "Buyer", Email = "buyer@example.com", Status = true }));
            using (SmtpListener smtp = new SmtpListener())
            {
                long id = fixture.Call(s => s.Save(new EEmailAlert
                {
                    Description = "Prices", To = "buyer@example.com", Cc = string.Empty, Attachment = file, Subject = "Prices",
                    DocumentFile = fixture.WriteDocument("New prices"), SmtpGroupID = SmtpGroup("Sales", smtp.Port), CreationDate = DateTime.Now
                }));
                new AlertMakerService().AddToQueueInstantly(id);

                new AlertSenderService().SendAlertFromQueueProcess();
                AlertServiceFixture.WaitFor(() => smtp.Mails.Count > 0, 60);

                string text = Text(smtp.Mails.Single());
                // Because the mail holds a file, the outer part is multipart/mixed, matched here
                // with its exact header casing.
                Assert.Contains("Content-Type: multipart/mixed", text);
                // Inside it the body keeps its alternative views, and this nested header is
                // matched whatever its case.
                Assert.Contains("content-type: multipart/alternative", text, StringComparison.OrdinalIgnoreCase);
                // The text of the RTF document must reach the body.
                Assert.Contains("New prices", text);
                Assert.Contains("filename=prices.txt", text);
            }
        }
    }
}
