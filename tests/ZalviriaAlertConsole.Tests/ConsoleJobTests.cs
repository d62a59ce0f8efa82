/*
 * Runs each console job end to end against the fixture's loopback data service. Windows are built
 * by type name through Ui, filled by setting their private controls, and driven by invoking their
 * handlers directly. BAL and DAL objects then read back, and often remove, what the windows
 * stored. Message boxes raised along the way are answered by the Ui timer, and their texts are
 * what many assertions compare. Tests that need an outside peer start their own on a free port: a
 * TallyServer, an SmtpListener or an HttpListener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using TallyStandIn;
using Xunit;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.License.Exceptions;
using Zalviria.Win.Core.Exceptions;
using ZalviriaAlertServices.Tests;
using BAL = Zalviria.Alert.Console.BAL;
using DAL = Zalviria.Alert.Console.DAL;

namespace ZalviriaAlertConsole.Tests
{
    /// <summary>
    /// The jobs of the alert console, each through the console's own windows, BAL and
    /// DAL against the alert back end's data service on loopback.
    /// </summary>
    [Collection("console")]
    public class ConsoleJobTests
    {
        /// <summary>
        /// xUnit passes in the single ConsoleFixture of the "console" collection, which both test
        /// classes share. Its DataPath, Url and PointConsoleAtService are used here.
        /// </summary>
        private readonly ConsoleFixture fixture;

        public ConsoleJobTests(ConsoleFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void MainWindowStartsTheApplicationAndListsTheAlerts()
        {
            using (Ui ui = new Ui())
            {
                // Starting the main window reloads the console's cache, so the service address is
                // set to the fixture's again before LoadFolders calls the service.
                Form main = ui.Open(Ui.New("ApplicationManager"));
                this.fixture.PointConsoleAtService();
                Ui.Call(main, "LoadFolders");

                // The expected count is read through the DAL, so the test does not depend on how
                // many automatic alerts earlier tests left behind.
                int automatic;
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    automatic = dal.List((int)TriggerType.Automatic).Count;
                }
                ListBox folders = Ui.Get<ListBox>(main, "lstAlertFolder");
                Assert.Equal(3, folders.Items.Count);
                // The second folder's text carries the count in parentheses; with two automatic
                // alerts it reads "Automatic alerts (2)".
                Assert.Equal(string.Format("Automatic alerts ({0})", automatic), folders.GetItemText(folders.Items[1]));
                Assert.Equal("Zalviria Alert", main.Text);

                // Closing the main window raises a confirmation box; the timer presses Yes, and
                // Pump runs the messages until the form is disposed.
                ui.Answer = "Yes";
                main.Close();
                Ui.Pump();
                Assert.True(main.IsDisposed);
            }
        }

        /// <summary>
        /// Composed in the window, an alert without description is refused with its message and
        /// one with it meets the Trial gate; below the gate the same alert is saved, switched and
        /// deleted, and sending it now is refused too.
        /// </summary>
        [Fact]
        public void ComposedAlertIsCheckedGatedSavedSwitchedAndDeleted()
        {
            // The attachment is written first so that AddAttachment is given a path that exists.
            string attachment = Path.Combine(this.fixture.DataPath, "price-list.txt");
            File.WriteAllText(attachment, "prices");
            using (Ui ui = new Ui())
            {
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                Ui.Get<TextBox>(compose, "txtTo").Text = "buyer@example.com";
                Ui.Get<TextBox>(compose, "txtSubject").Text = "Offer";
                Ui.Get<RichTextBox>(compose, "rtxtBody").Text = "Big offer";
                // The cast to object makes the string array a single argument to AddAttachment,
                // rather than being taken as Call's whole params array.
                Ui.Call(compose, "AddAttachment", (object)new[] { attachment });
                Ui.Get<RadioButton>(compose, "rbtnAutomatic").Checked = true;
                // An automatic trigger with one time in the first scheduler row is read back as a
                // Daily schedule whose Time1 is "09:30", as asserted below.
                Ui.Get<DataGridView>(compose, "dgvScheduler").Rows[0].Cells["clmnTime1"].Value = "09:30";
                TextBox from = Ui.Get<TextBox>(compose, "txtFrom");
                from.Text = "Office [Office]";
                // The From box gets both its display text and an ESmtpGroup with ID 1 in its Tag,
                // set directly instead of being chosen in the window.
                from.Tag = new ESmtpGroup { ID = 1, Name = "Office" };
                Ui.Get<TabControl>(compose, "tcComposeAlert").SelectedIndex = 3;

                // The first click stops at the empty description. The second click passes that
                // check and is refused with a licence message.
                Ui.Click(compose, "btnNext_Click");
                Assert.Equal("Description is not specified.", ui.Messages.Last());

                Ui.Get<TextBox>(compose, "txtDescription").Text = "Weekly offer";
                Ui.Click(compose, "btnNext_Click");
                Assert.Contains("not licensed", ui.Messages.Last());

                // GetData is called directly to read the alert out of the controls without going
                // through btnNext.
                EEmailAlert alert = (EEmailAlert)Ui.Call(compose, "GetData", false);
                Assert.Equal(ScheduleType.Daily, alert.ScheduleType);
                Assert.Equal("09:30", alert.Schedules.Single().Time1);
                Assert.Equal(attachment, alert.Attachment);

                long id;
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    // Save returns the new row's id. UpdateStatus is passed false and true as they
                    // stand, and the alert read back must then be enabled.
                    id = dal.Save(alert);
                    dal.UpdateStatus(id, false, true);
                    Assert.True(dal.Get(id, false).Enable);
                }
                using (BAL.AlertManager bal = new BAL.AlertManager())
                {
                    // Sending through the BAL raises a LicenseException whose Code is compared as
                    // it stands. The alert is then deleted by id.
                    Assert.Equal(108, Assert.Throws<LicenseException>(() => bal.SendAlert(id)).Code);
                    bal.Delete(id, false);
                    // List returns every automatic alert, so the deleted one is looked for by its
                    // description.
                    Assert.DoesNotContain(bal.List((int)TriggerType.Automatic), t => t.Description == "Weekly offer");
                }

                // The close prompt is answered No, and the window closes.
                ui.Answer = "No";
                compose.Close();
            }
        }

        [Fact]
        public void ContactsAndGroupsAreAddedSearchedEditedAndDeleted()
        {
            using (Ui ui = new Ui())
            {
                // The group is saved before the contact window opens, so "Buyers" is already among
                // cmbGroup's items. If it were missing, FindStringExact would return -1 and no
                // group would be selected.
                Form group = ui.Open(Ui.New("ContactGroup", 0L));
                Ui.Get<TextBox>(group, "txtName").Text = "Buyers";
                Ui.Click(group, "btnSave_Click");

                Form contact = ui.Open(Ui.New("Contact", 0L));
                Ui.Get<TextBox>(contact, "txtName").Text = "Ana";
                Ui.Get<TextBox>(contact, "txtEmail").Text = "ana@example.com";
                ComboBox groups = Ui.Get<ComboBox>(contact, "cmbGroup");
                groups.SelectedIndex = groups.FindStringExact("Buyers");
                Ui.Click(contact, "btnSave_Click");
                Assert.Equal("Contact \"Ana\" has been saved successfully.", ui.Messages.Last());

                EContact saved;
                using (BAL.Contact bal = new BAL.Contact())
                {
                    // The field name and value filter the contacts. Single fails if another
                    // contact named Ana exists, which is why this test deletes its own at the end.
                    saved = bal.List("Name", "Ana").Single();
                }
                Assert.Equal("Buyers", saved.GroupName);

                // Opening the window with the saved ID loads the existing contact, as the email
                // shown proves. A second save then stores the new mobile number on the same row.
                Form edit = ui.Open(Ui.New("Contact", saved.ID));
                Assert.Equal("ana@example.com", Ui.Get<TextBox>(edit, "txtEmail").Text);
                Ui.Get<TextBox>(edit, "txtMobile").Text = "9000000001";
                Ui.Click(edit, "btnSave_Click");

                using (BAL.Contact bal = new BAL.Contact())
                {
                    Assert.Equal("9000000001", bal.Get(saved.ID).Mobile);
                    // Delete takes a list of ids; afterwards the search by name comes back empty.
                    bal.Delete(new List<long> { saved.ID });
                    Assert.Empty(bal.List("Name", "Ana"));
                }
            }
        }

        /// <summary>
        /// A Tally store is tested by the window itself (its address is only checked); saved, the
        /// configuration lists the companies of the Tally stand-in.
        /// </summary>
        [Fact]
        public void DataConfigurationIsTestedSavedAndUsed()
        {
            // FreePort only finds a port that is free at this moment and releases it; the
            // TallyServer then binds to that port.
            int port = ConsoleFixture.FreePort();
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), port))
            using (Ui ui = new Ui())
            {
                tally.Start();
                Form form = ui.Open(Ui.New("DataConfiguration", 0L));
                Ui.Get<TextBox>(form, "txtDescription").Text = "Shop books";
                ComboBox applications = Ui.Get<ComboBox>(form, "cmbApplicationType");
                // Both combos hold KeyValuePair items of an enum and its text, so the index is
                // found by the key. A missing key gives -1, which leaves the combo unselected.
                applications.SelectedIndex = applications.Items.Cast<KeyValuePair<ApplicationType, string>>().ToList().FindIndex(t => t.Key == ApplicationType.Tally);
                ComboBox databases = Ui.Get<ComboBox>(form, "cmbDatabaseType");
                databases.SelectedIndex = databases.Items.Cast<KeyValuePair<DatabaseType, string>>().ToList().FindIndex(t => t.Key == DatabaseType.FileSystem);
                // The server box holds the store's address, here the URL of the local TallyServer.
                Ui.Get<TextBox>(form, "txtServerName").Text = string.Format("http://127.0.0.1:{0}/", port);

                // The link handler is called with a LinkLabelLinkClickedEventArgs wrapping a null
                // link, since no link was clicked.
                Ui.Call(form, "linklblTestConnection_LinkClicked", null, new LinkLabelLinkClickedEventArgs(null));
                Assert.Equal("The connection to the database succeeded.", ui.Messages.Last());
                Ui.Click(form, "btnSave_Click");
                Assert.Equal("Data configuration \"Shop books\" has been saved successfully.", ui.Messages.Last());

                using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
                using (BAL.DataStoreExplorer explorer = new BAL.DataStoreExplorer())
                {
                    // The saved configuration is found by its description. Its ID lets
                    // DataStoreExplorer ask the TallyServer for its companies, which come from
                    // TallyData.xml.
                    EDataConfiguration saved = bal.ListconfigurationTally().Single(t => t.Desc == "Shop books");
                    Assert.Equal("Demo Traders", explorer.ListCompanies(saved.ID).Single().Name);
                    bal.Delete(saved.ID);
                    Assert.False(bal.IsDescriptionExist("Shop books"));
                }
            }
        }

        [Fact]
        public void ContactsAreImportedFromTheAccountingData()
        {
            int port = ConsoleFixture.FreePort();
            using (TallyServer tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), port))
            {
                tally.Start();
                long configurationID;
                long groupID;
                using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
                {
                    // The configuration is saved through the BAL with the TallyServer URL as its
                    // DatabaseStore, and the returned ID identifies it to the explorer.
                    configurationID = bal.Save(new EDataConfiguration { Desc = "Tally", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = string.Format("http://127.0.0.1:{0}/", port) });
                }
                using (BAL.ContactGroup bal = new BAL.ContactGroup())
                {
                    groupID = bal.Save(new EContactGroup { Name = "Debtors", Status = true });
                }
                using (BAL.DataStoreExplorer explorer = new BAL.DataStoreExplorer())
                {
                    // The company, configuration ID, the "Sundry Debtors" group, an empty string
                    // and true are passed as they stand. The names are sorted before comparing,
                    // because the order they arrive in is not asserted.
                    List<string> debtors = explorer.ListAccounts("Demo Traders", configurationID, new List<string> { "Sundry Debtors" }, string.Empty, true).Select(t => t.Name).ToList();
                    Assert.Equal(new[] { "Alpha Stores", "Beta Mart" }, debtors.OrderBy(t => t));

                    using (BAL.Contact bal = new BAL.Contact())
                    {
                        // Import returns how many contacts it created, one per name here. They
                        // land in the "Debtors" group with the email taken from the accounting
                        // data.
                        Assert.Equal(2, bal.Import("Demo Traders", configurationID, debtors, groupID));
                        Assert.Equal("alpha@example.com", bal.List("GroupName", "Debtors").Single(t => t.Name == "Alpha Stores").Email);
                    }
                }
            }
        }

        [Fact]
        public void SmtpAccountOfAGroupSendsATestMail()
        {
            using (SmtpListener smtp = new SmtpListener())
            using (BAL.SmtpGroup groups = new BAL.SmtpGroup())
            using (BAL.SmtpConfiguration accounts = new BAL.SmtpConfiguration())
            {
                long groupID = groups.Save(new ESmtpGroup { Name = "Sales desk", DisplayName = "Sales", Status = true });
                // The account points at the SmtpListener's port with SSL off, and it belongs to
                // the group saved just before it.
                ESmtpConfiguration account = new ESmtpConfiguration { UseSSL = false, Email = "sales@example.com", Password = "x", Server = "127.0.0.1", Port = smtp.Port, DailyOutgoingQuota = 100, GroupID = groupID };
                accounts.Save(account);

                Assert.True(accounts.IsMailExist("sales@example.com"));
                // Listing groups by name with true returns each group with its SmtpConfigurations
                // filled in, here the one account.
                Assert.Equal("sales@example.com", groups.List("Name", "Sales desk", true).Single().SmtpConfigurations.Single().Email);
                // Test sends one mail through the account; the listener records it, and its only
                // recipient is the account's own address.
                accounts.Test(account);
                Assert.Equal("sales@example.com", smtp.Mails.Single().To.Single());
            }
        }

        /// <summary>
        /// A new account saved in the window and then given an address already in use is refused.
        /// </summary>
        [Fact]
        public void SavedSmtpAccountMayNotTakeAnAddressInUse()
        {
            using (BAL.SmtpGroup groups = new BAL.SmtpGroup())
            using (BAL.SmtpConfiguration accounts = new BAL.SmtpConfiguration())
            {
                long groupID = groups.Save(new ESmtpGroup { Name = "Billing", DisplayName = "Billing", Status = true });
                accounts.Save(new ESmtpConfiguration { Email = "billing@example.com", Password = "x", Server = "127.0.0.1", Port = 25, DailyOutgoingQuota = 100, GroupID = groupID });
            }
            using (Ui ui = new Ui())
            {
                Form form = ui.Open(Ui.New("SmtpConfiguration", 0L));
                Ui.Get<TextBox>(form, "txtMail").Text = "desk@example.com";
                Ui.Get<TextBox>(form, "txtPassword").Text = "x";
                Ui.Get<TextBox>(form, "txtServer").Text = "127.0.0.1";
                Ui.Get<TextBox>(form, "txtPort").Text = "25";
                Ui.Get<TextBox>(form, "txtOutgoinglimit").Text = "100";
                Ui.Get<TextBox>(form, "txtOutgoingActuallimit").Text = "100";
                ComboBox group = Ui.Get<ComboBox>(form, "cmbGroup");
                group.SelectedIndex = group.FindStringExact("Billing");
                Ui.Click(form, "btnSave_Click");
                Assert.Equal("SMTP configuration \"desk@example.com\" has been saved successfully.", ui.Messages.Last());

                // The same window, now holding the saved account, is given the address in use; the
                // second save is refused with the "already exists" message.
                Ui.Get<TextBox>(form, "txtMail").Text = "billing@example.com";
                Ui.Click(form, "btnSave_Click");
                Assert.Equal("\"billing@example.com\" already exists.", ui.Messages.Last());
                form.Close();
            }
        }

        /// <summary>
        /// A draft opened again shows its recipients as they were typed, an unfinished one too.
        /// </summary>
        [Fact]
        public void DraftKeepsItsRecipientsWhenOpenedAgain()
        {
            using (Ui ui = new Ui())
            {
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                // The recipients include a space after the comma and an unfinished address.
                Ui.Get<TextBox>(compose, "txtTo").Text = "buyer@example.com, sales@";
                Ui.Get<TextBox>(compose, "txtDescription").Text = "Unfinished offer";
                // GetData is passed true as it stands. IsDraft is set on the result before the DAL
                // saves it as a draft.
                EEmailAlert draft = (EEmailAlert)Ui.Call(compose, "GetData", true);
                ui.Answer = "No";
                compose.Close();

                long id;
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    draft.IsDraft = true;
                    id = dal.Save(draft);
                }
                Form reopened = ui.Open(Ui.New("ComposeAlert", id, true));
                // The reopened draft drops the space after the comma but keeps the unfinished
                // "sales@".
                Assert.Equal("buyer@example.com,sales@", Ui.Get<TextBox>(reopened, "txtTo").Text);
                reopened.Close();
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    // Delete is given true for the draft row, matching how the draft was saved.
                    dal.Delete(id, true);
                }
            }
        }

        [Fact]
        public void SmsConfigurationSendsATestSms()
        {
            int port = ConsoleFixture.FreePort();
            using (HttpListener gateway = new HttpListener())
            using (Ui ui = new Ui())
            {
                gateway.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
                gateway.Start();
                string query = null;
                // BeginGetContext is called once, so the gateway answers a single request. The
                // callback records its query string and replies "OK 1".
                gateway.BeginGetContext(result =>
                {
                    HttpListenerContext context = gateway.EndGetContext(result);
                    query = context.Request.Url.Query;
                    using (StreamWriter writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write("OK 1");
                }, null);

                // The Provider URL holds the <Recipient> and <Sender> markers. With the number
                // 9000000009 and SID "SHOP", the request query becomes "?to=9000000009&from=SHOP".
                ESmsConfiguration configuration = new ESmsConfiguration { Provider = string.Format("http://127.0.0.1:{0}/send?to=<Recipient>&from=<Sender>", port), SID = "SHOP", Username = "u", Password = "p", Status = true };
                using (BAL.SmsConfiguration bal = new BAL.SmsConfiguration())
                {
                    // The returned ID is stored on the configuration before it is handed to the
                    // InputBox window.
                    configuration.ID = bal.Save(configuration);
                    Assert.True(bal.IsConfigurationExist("SHOP"));
                }

                Form inputBox = ui.Open(Ui.New("InputBox", configuration, false));
                Ui.Get<TextBox>(inputBox, "txtValue").Text = "9000000009";
                Ui.Click(inputBox, "btnOK_Click");
                // The query is read right after the click, so the assertion holds only once the
                // gateway's callback has run for the sent request.
                Assert.Equal("?to=9000000009&from=SHOP", query);
                Assert.EndsWith("Gateway response: OK 1", ui.Messages.Last());
            }
        }

        [Fact]
        public void TemplateTakesAFieldFromTheFieldBrowserAndIsSaved()
        {
            using (Ui ui = new Ui())
            {
                Form template = ui.Open(Ui.New("Template", new ETemplate { Alerttype = AlertType.Email, AlertSubtype = AlertSubType.Payment_Reminder }));
                Ui.Get<TextBox>(template, "txtName").Text = "Reminder";
                // btnFields opens the field browser as a form owned by the template window. Pump
                // lets it show, so OwnedForms.Single finds it.
                Ui.Click(template, "btnFields_Click");
                Ui.Pump();

                Form fields = template.OwnedForms.Single();
                ListView list = Ui.Get<ListView>(fields, "lvFields");
                list.Items.Cast<ListViewItem>().Single(t => t.Text == "Pending Amount").Selected = true;
                // Double-clicking the selected "Pending Amount" puts its tag into the template,
                // and the saved Format contains "<$PendingAmount>".
                Ui.Click(fields, "lvFields_DoubleClick");
                Ui.Click(template, "btnSave_Click");
                Assert.Equal("Template \"Reminder\" has been saved successfully.", ui.Messages.Last());

                using (BAL.Template bal = new BAL.Template())
                {
                    // The saved template is found by the same type and subtype it was opened with,
                    // then by its name.
                    ETemplate saved = bal.List((byte)AlertType.Email, (byte)AlertSubType.Payment_Reminder).Single(t => t.Name == "Reminder");
                    Assert.Contains("<$PendingAmount>", saved.Format);
                }
            }
        }

        [Fact]
        public void HistoryAndUsageAreShownAndHistoryCleared()
        {
            using (Ui ui = new Ui())
            {
                Form history = ui.Open(Ui.New("History"));
                // The row count is compared with the History list from seven days back through
                // tomorrow, so the window's rows must match that range.
                int shown = Ui.Get<DataGridView>(history, "dgvHistory").Rows.Count;
                using (BAL.History bal = new BAL.History())
                {
                    Assert.Equal(bal.List(DateTime.Today.AddDays(-7), DateTime.Today.AddDays(1)).Count, shown);
                }
                // Clear asks for confirmation; the timer answers Yes, and the grid must then be
                // empty.
                ui.Answer = "Yes";
                Ui.Call(history, "Clear");
                Assert.Equal(0, Ui.Get<DataGridView>(history, "dgvHistory").Rows.Count);

                Form usage = ui.Open(Ui.New("Usage"));
                // LoadUsage is run again after the window opens. The total label reads "Total: 0"
                // when any account is listed, and is empty otherwise.
                Ui.Call(usage, "LoadUsage");
                ComboBox accounts = Ui.Get<ComboBox>(usage, "cmbAccount");
                Assert.Equal(accounts.Items.Count > 0 ? "Total: 0" : string.Empty, Ui.Get<Label>(usage, "lblTotal").Text);
            }
        }

        [Fact]
        public void SecurityFileIsBuiltEncryptedAndReadBack()
        {
            string file = Path.Combine(this.fixture.DataPath, "office.rsf");
            using (BAL.BuildSecurityFile bal = new BAL.BuildSecurityFile())
            {
                // The file is written into the fixture's data folder. The password must not appear
                // in its text, yet Load must return it unchanged.
                bal.Save(new ESecurityFileInfo { Server = "db01", Username = "sa", Password = "Secret#1", Companies = "Comp0001;Comp0002" }, file);
                Assert.DoesNotContain("Secret#1", File.ReadAllText(file));

                ESecurityFileInfo info = bal.Load(file);
                Assert.Equal("db01", info.Server);
                Assert.Equal("Secret#1", info.Password);
                Assert.Equal("Comp0001;Comp0002", info.Companies);
            }
        }

        /// <summary>
        /// Without Windows' service manager the service shows as not found; without a licence the
        /// check fails, and activation through the (placeholder) licence server is refused.
        /// </summary>
        [Fact]
        public void ServiceManagerAndLicenceActivationFollowTheirCode()
        {
            using (Ui ui = new Ui())
            {
                Form services = ui.Open(Ui.New("ServiceManager"));
                // The ServiceManager lists exactly one service, and its second column shows the
                // fixture's Url, which is the address held in the cache.
                ListViewItem service = Ui.Get<ListView>(services, "lvServices").Items.Cast<ListViewItem>().Single();
                Assert.Equal(this.fixture.Url, service.SubItems[1].Text);
                services.Close();
            }

            using (BAL.ApplicationManager manager = new BAL.ApplicationManager())
            {
                // CheckApplicationLicense returns a pair: false in Key with the "not licensed"
                // message in Value.
                KeyValuePair<bool, string> status = manager.CheckApplicationLicense(true);
                Assert.False(status.Key);
                Assert.Contains("not licensed", status.Value);
            }
            using (BAL.ApplicationLicense license = new BAL.ApplicationLicense())
            {
                // The first listed licence server and the first trial edition are chosen.
                // Activating online then throws a BusinessException.
                license.LicenseServer = license.LicenseServers.First().Value;
                license.Edition = license.TrialEditions.First().Key;
                license.Version = "1.0";
                Assert.Throws<BusinessException>(() => license.ActivateTrialOnline());
            }
            // After the refused activation, the static LicenseEdition still reads "Trial".
            Assert.Equal("Trial", BAL.ApplicationManager.LicenseEdition);
        }
    }
}
