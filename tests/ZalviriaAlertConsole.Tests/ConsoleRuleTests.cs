/*
 * Drives the console's compose and import windows and its back-end classes through the Ui helper,
 * checking the rules behind alert recipients, subtypes and their placeholder fields, group
 * selection and Excel import. Each test builds a form by reflection from its type name and opens
 * it. It then sets controls found by field name, invokes private validators and handlers with
 * Ui.Call, and reads the text of every message box from ui.Messages. Data a test needs is saved
 * first through the BAL classes. Before a form is closed, ui.Answer is set, so any message box
 * raised while it closes is answered with that button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using BAL = Zalviria.Alert.Console.BAL;

namespace ZalviriaAlertConsole.Tests
{
    /// <summary>
    /// The rules the jobs rest on: recipients of an alert, the subtypes and their mail-merge
    /// fields, and the checks of an Excel import.
    /// </summary>
    [Collection("console")]
    public class ConsoleRuleTests
    {
        public ConsoleRuleTests(ConsoleFixture fixture)
        {
        }

        /// <summary>
        /// To takes addresses and known groups in angle brackets; anything else is refused with
        /// its message.
        /// </summary>
        [Fact]
        public void RecipientsMustBeAddressesOrKnownGroups()
        {
            // Saved before the compose window is built, so the check below finds a known group
            // "Retail", while "Wholesale" stays unknown.
            using (BAL.ContactGroup bal = new BAL.ContactGroup())
            {
                bal.Save(new EContactGroup { Name = "Retail", Status = true });
            }
            using (Ui ui = new Ui())
            {
                // Open pumps window messages, so the form's Load handler has run before any
                // control is read.
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                TextBox to = Ui.Get<TextBox>(compose, "txtTo");
                // Subject and body are filled first, and the first case passes with them set.
                // Since only To changes afterwards, the later failures come from To alone.
                Ui.Get<TextBox>(compose, "txtSubject").Text = "Hello";
                Ui.Get<RichTextBox>(compose, "rtxtBody").Text = "Hello";

                // Plain addresses and angle-bracketed group names may be mixed in one
                // comma-separated list; "<All Contacts>" passes although this test saves no group
                // by that name.
                to.Text = "a@example.com, <Retail>, <All Contacts>";
                Assert.True((bool)Ui.Call(compose, "ValidateMail"));

                // One malformed entry fails the whole list, even next to a valid address.
                to.Text = "a@example.com, not-an-address";
                Assert.False((bool)Ui.Call(compose, "ValidateMail"));
                // Last is used because ui.Messages keeps the text of every box shown during the
                // test, in order.
                Assert.Equal("E-mail address is not valid.", ui.Messages.Last());

                // A bracketed name is matched against saved groups; an unknown one gives its own
                // message, distinct from the message for a malformed address.
                to.Text = "<Wholesale>";
                Assert.False((bool)Ui.Call(compose, "ValidateMail"));
                Assert.Equal("Group is not valid.", ui.Messages.Last());

                // Set before Close, so a box raised while the window closes gets the No button.
                ui.Answer = "No";
                compose.Close();
            }
        }

        /// <summary>
        /// An SMS takes numbers and the all-contacts group in angle brackets, as e-mail does.
        /// </summary>
        [Fact]
        public void SmsMayGoToAllContacts()
        {
            using (Ui ui = new Ui())
            {
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                ComboBox types = Ui.Get<ComboBox>(compose, "cmbAlertType");
                // The combo items are pairs of AlertType and label, so SMS is found by key;
                // FindIndex would return -1 if it were missing, and that would clear the
                // selection.
                types.SelectedIndex = types.Items.Cast<KeyValuePair<AlertType, string>>().ToList().FindIndex(t => t.Key == AlertType.SMS);
                // No subject is set: the test expects an SMS to validate with only recipients and
                // a body.
                Ui.Get<TextBox>(compose, "txtTo").Text = "9000000001, <All Contacts>";
                Ui.Get<RichTextBox>(compose, "rtxtBody").Text = "We open at ten today.";
                Assert.True((bool)Ui.Call(compose, "ValidateMail"));

                ui.Answer = "No";
                compose.Close();
            }
        }

        /// <summary>
        /// An SMS stores ten-digit numbers and group ids; a shorter number is not stored, as it
        /// would be read back as a group id.
        /// </summary>
        [Fact]
        public void SmsStoresNoShortNumberAsAGroupId()
        {
            long staff;
            using (BAL.ContactGroup bal = new BAL.ContactGroup())
            {
                staff = bal.Save(new EContactGroup { Name = "Branch Staff", Status = true });
            }
            using (Ui ui = new Ui())
            {
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                // ListMobile turns the typed list into its stored form. "9000000001" is kept, the
                // five-digit "98765" is dropped, and "<Branch Staff>" becomes the id Save
                // returned, giving "9000000001,<id>" with no spaces.
                string stored = (string)Ui.Call(compose, "ListMobile", "9000000001, 98765, <Branch Staff>");
                Assert.Equal("9000000001," + staff, stored);
                // MobileToedit turns the stored id back into the bracketed group name, so the
                // round trip keeps the number and the group but not the short number.
                Assert.Equal("9000000001,<Branch Staff>", Ui.Call(compose, "MobileToedit", stored));

                ui.Answer = "No";
                compose.Close();
            }
        }

        /// <summary>
        /// The compose window offers the back end's subtypes, and the field browser has the
        /// placeholders of each of them.
        /// </summary>
        [Fact]
        public void EverySubtypeIsOfferedWithItsFields()
        {
            using (BAL.AlertManager bal = new BAL.AlertManager())
            {
                // Assert.Equal on sequences checks order too: the subtypes must follow the enum's
                // declaration order, and the alert types must be exactly Email, then SMS.
                Assert.Equal(Enum.GetNames(typeof(AlertSubType)), bal.AlertSubType.Select(t => t.Key.ToString()));
                Assert.Equal(new[] { "Email", "SMS" }, bal.Alertype.Select(t => t.Key.ToString()));
            }
            using (Ui ui = new Ui())
            {
                foreach (AlertSubType subtype in Enum.GetValues(typeof(AlertSubType)))
                {
                    Form fields = ui.Open(Ui.New("FieldBrowser", subtype, false));
                    // The placeholder tokens are read from the second column of lvFields.
                    List<string> tokens = Ui.Get<ListView>(fields, "lvFields").Items.Cast<ListViewItem>().Select(t => t.SubItems[1].Text).ToList();
                    Assert.NotEmpty(tokens);
                    // A token must be "<$", letters only, then ">", as in "<$PendingAmount>"; a
                    // digit, space or underscore fails the pattern.
                    Assert.All(tokens, t => Assert.Matches("^<\\$[A-Za-z]+>$", t));
                    fields.Close();
                }
            }
            // DataField holds one dictionary per subtype, whose values are the tokens; two of them
            // are spot-checked for a known field.
            Assert.Contains("<$PendingAmount>", new BAL.DataField().PaymentReminderFields.Values);
            Assert.Contains("<$MaterialCenter>", new BAL.DataField().StockStatusFields.Values);
        }

        /// <summary>
        /// Checking a loaded group of the Busy tree ticks its accounts, and their codes are the
        /// ones to import.
        /// </summary>
        [Fact]
        public void CheckedBusyGroupSelectsItsAccounts()
        {
            using (Ui ui = new Ui())
            {
                Form import = ui.Open(Ui.New("ImportContact"));
                // Both accounts sit under parent group 5 and start unselected, since IsSelected
                // keeps its default false.
                List<EAccount> accounts = new List<EAccount>
                {
                    new EAccount { Code = 11, Name = "Alpha Stores", ParentGroup = 5 },
                    new EAccount { Code = 12, Name = "Beta Mart", ParentGroup = 5 }
                };
                TreeNode debtors = Ui.Get<TreeView>(import, "trvGroupBusy").Nodes.Add("Sundry Debtors");
                // The node's Tag pairs the group code with its accounts, the shape SelectAccount
                // reads; the node is added by hand rather than loaded from a store.
                debtors.Tag = new KeyValuePair<long, List<EAccount>>(5, accounts);

                // Invoked as the check handler would be, with the node, a null second argument,
                // group code 5 and checked set to true.
                Ui.Call(import, "SelectAccount", debtors, null, 5L, true);

                Assert.True(accounts.All(t => t.IsSelected));
                // SelectedAccountCodes is the private list the import reads; it must hold 11 then
                // 12, in the order the accounts were listed.
                Assert.Equal(new long[] { 11, 12 }, Ui.Get<List<long>>(import, "SelectedAccountCodes"));

                ui.Answer = "Yes";
                import.Close();
            }
        }

        /// <summary>
        /// Choosing a Busy configuration looks up its companies once, also when Tally
        /// configurations are listed too: a store that cannot be read is reported once.
        /// </summary>
        [Fact]
        public void BusyConfigurationIsLookedUpOncePerChoice()
        {
            // The store is a fresh GUID-named temp path, so no such file exists and the company
            // lookup has nothing to read.
            EDataConfiguration busy = new EDataConfiguration { Desc = "Busy books", ApplicationType = ApplicationType.Busy, DatabaseType = DatabaseType.Access, DatabaseStore = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bds") };
            // A second configuration of another application type is saved, so that more than one
            // type is listed while the choice is made.
            EDataConfiguration tally = new EDataConfiguration { Desc = "Tally books", ApplicationType = ApplicationType.Tally, DatabaseType = DatabaseType.FileSystem, DatabaseStore = "http://127.0.0.1:9/" };
            using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
            {
                busy.ID = bal.Save(busy);
                tally.ID = bal.Save(tally);
            }
            using (Ui ui = new Ui())
            {
                Form import = ui.Open(Ui.New("ImportContact"));
                ComboBox configurations = Ui.Get<ComboBox>(import, "cmbDataConfigurationBusy");

                // Setting SelectedIndex raises the combo's selection-change handler, and Pump lets
                // that work and its message box run before the count is taken.
                configurations.SelectedIndex = configurations.Items.Cast<EDataConfiguration>().ToList().FindIndex(t => t.ID == busy.ID);
                Ui.Pump();

                // Exactly one box: a second lookup for the same choice would add a second message.
                Assert.Single(ui.Messages);

                ui.Answer = "Yes";
                import.Close();
            }
            // Both configurations are deleted, so the shared store does not keep them for later
            // tests.
            using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
            {
                bal.Delete(busy.ID);
                bal.Delete(tally.ID);
            }
        }

        /// <summary>
        /// An optional-field row with a value but no field name is left out of the filter.
        /// </summary>
        [Fact]
        public void OptionalFilterSkipsAValueWithoutAField()
        {
            using (Ui ui = new Ui())
            {
                Form import = ui.Open(Ui.New("ImportContact"));
                DataGridView optional = Ui.Get<DataGridView>(import, "dgvOptionalField");
                // Row 0 gets both a field name, Area, and a value, North; row 1 gets only the
                // value South.
                optional.Rows[0].Cells[0].Value = "Area";
                optional.Rows[0].Cells[1].Value = "North";
                optional.Rows[1].Cells[1].Value = "South";

                Ui.Call(import, "SetFilterQuery");

                // Only row 0 contributes, in the form "<field> LIKE '%<value>%' " with a trailing
                // space.
                Assert.Equal("Area LIKE '%North%' ", Ui.Get<string>(import, "FilterQueryOptionalField"));

                ui.Answer = "Yes";
                import.Close();
            }
        }

        /// <summary>
        /// ValidateDataExcel refuses first an empty path and then a path to a missing file, each
        /// with its own message.
        /// </summary>
        [Fact]
        public void ExcelImportNeedsAnExistingFile()
        {
            using (Ui ui = new Ui())
            {
                Form import = ui.Open(Ui.New("ImportContact"));
                // A GUID file name in the temp folder, so no file with that name exists.
                string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

                // txtPath is still empty at this point, which gives the "not specified" message.
                Assert.False((bool)Ui.Call(import, "ValidateDataExcel"));
                Assert.Equal("File path is not specified.", ui.Messages.Last());

                Ui.Get<TextBox>(import, "txtPath").Text = missing;
                Assert.False((bool)Ui.Call(import, "ValidateDataExcel"));
                // The message quotes the full path in double quotes.
                Assert.Equal(string.Format("Could not find the file \"{0}\".", missing), ui.Messages.Last());

                ui.Answer = "Yes";
                import.Close();
            }
        }
    }
}
