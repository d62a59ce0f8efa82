/*
 * Exercises the console windows that read and write through the back end, against the data service
 * the machine fixture hosts in this process. Backup and restore sets are saved through that
 * service, runs are written into the history as workers write them, and SMTP accounts are saved
 * through the console's business layer. Each test then opens windows with Ui, sets their controls
 * by field name and runs their handlers. It checks the grids, the message-box texts Ui recorded,
 * and what the business layer reads back. All tests of the "machine" collection share one fixture,
 * and with it one registry and data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using BalSettings = Zalviria.BAR.Console.BAL.Settings;
using BalSmtpConfiguration = Zalviria.BAR.Console.BAL.SmtpConfiguration;
using ServicesHistory = Zalviria.BAR.Services.BAL.History;

namespace ZalviriaBARConsoleWindows.Tests
{
    /// <summary>
    /// The windows whose jobs run on the BAR back end: history, SMTP accounts and options.
    /// </summary>
    [Collection("machine")]
    public class BackEndWindowTests
    {
        /// <summary>
        /// The collection fixture, created once for every test of the "machine" collection; it
        /// gives the root folder and calls to the data service.
        /// </summary>
        private readonly MachineFixture machine;

        public BackEndWindowTests(MachineFixture machine)
        {
            this.machine = machine;
        }

        /// <summary>
        /// Every row of the named grid field, as an array so the tests can count, index and query
        /// them.
        /// </summary>
        private static DataGridViewRow[] Rows(Form form, string grid)
        {
            return Ui.Get<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().ToArray();
        }

        /// <summary>
        /// The manager's row for an address, or null when none is listed; SingleOrDefault throws if
        /// two rows share it, so each test uses an address of its own.
        /// </summary>
        private static DataGridViewRow Account(Form manager, string email)
        {
            return Rows(manager, "dgvSmtpConfiguration").SingleOrDefault(r => (string)r.Cells["clmnEmail"].Value == email);
        }

        /// <summary>
        /// Time of the last run written: it starts at 01:00 today and each SaveRun adds one second.
        /// The first run is at 01:00:01 and the second at 01:00:02, so no two runs share a time.
        /// </summary>
        private static DateTime runTime = DateTime.Today.AddHours(1);

        /// <summary>
        /// Opens a new account editor and fills every field as a user would, with SSL off because
        /// SmtpSink speaks only plain SMTP; the editor is left open for the caller to save, close
        /// or dispose.
        /// </summary>
        private static Form OpenEditor(Ui ui, string email, string server, int port)
        {
            Form editor = ui.Open(Ui.New("SmtpConfigurationEditor", 0L));
            Ui.Get<ComboBox>(editor, "cmbProvider").Text = "Other";
            Ui.Get<TextBox>(editor, "txtName").Text = "Office";
            Ui.Get<TextBox>(editor, "txtMail").Text = email;
            Ui.Get<TextBox>(editor, "txtPassword").Text = "secret";
            Ui.Get<TextBox>(editor, "txtServer").Text = server;
            Ui.Get<TextBox>(editor, "txtPort").Text = port.ToString();
            Ui.Get<CheckBox>(editor, "chkSSL").Checked = false;
            return editor;
        }

        /// <summary>
        /// A backup set saved through the back end, sending its notices from the given account.
        /// </summary>
        private long SaveBackupSet(string name, string sender)
        {
            // The data service returns the new set's id; source, destination and schedules are
            // left empty, and sender may be null, as the History test passes it.
            return machine.Call(service => service.SaveBackupSet(new EBackupSet
            {
                Name = name,
                Source = new EBackupSource(),
                Destination = new EBackupDestination(),
                Notification = new ENotification { SenderAddress = sender },
                Schedules = new List<ESchedule>()
            }));
        }

        /// <summary>
        /// Writes a run of today as the back end's workers do when a job ends (a set's runs are
        /// told apart by their time).
        /// </summary>
        private static void SaveRun(long setID, ActionType action, QueueStatus status)
        {
            // Advanced before the write, so even the first call gets a fresh second.
            runTime = runTime.AddSeconds(1);
            using (ServicesHistory history = new ServicesHistory())
            {
                // Action and status are stored as bytes; the empty file list makes a run with no
                // files.
                history.Save(new EHistory { SetID = setID, ActionType = (byte)action, Date = runTime, Status = (byte)status, Files = new List<EHistoryFiles>() });
            }
        }

        /// <summary>
        /// Two backup sets and a restore set with runs of today: the window lists the runs of its
        /// action, of its one set, of one status, and Clear empties the history.
        /// </summary>
        [Fact]
        public void History_ListsByActionSetAndStatus_AndClears()
        {
            // The ids returned here are what the runs below and the set-filtered window refer to.
            long daily = SaveBackupSet("Daily", null);
            long weekly = SaveBackupSet("Weekly", null);
            long back = machine.Call(service => service.SaveRestoreSet(new ERestoreSet
            {
                Name = "Back",
                Source = new ERestoreSource(),
                Destination = new ERestoreDestination(),
                Notification = new ENotification(),
                Schedules = new List<ESchedule>()
            }));
            // Daily gets a passed and a failed backup run, Weekly a passed backup run and Back a
            // restore run: four runs, three of them backups.
            SaveRun(daily, ActionType.Backup, QueueStatus.Passed);
            SaveRun(daily, ActionType.Backup, QueueStatus.Failed);
            SaveRun(weekly, ActionType.Backup, QueueStatus.Passed);
            SaveRun(back, ActionType.Restore, QueueStatus.Passed);

            // Answer Yes makes Ui press Yes on any message box that offers it; the box's text is
            // recorded either way.
            using (Ui ui = new Ui { Answer = "Yes" })
            {
                // Opened for restores, the window lists only Back's run.
                using (Form form = ui.Open(Ui.New("History", ActionType.Restore)))
                {
                    Assert.Equal("Back", Assert.Single(Rows(form, "dgvHistory")).Cells["clmnName"].Value);
                }

                using (Form form = ui.Open(Ui.New("History", ActionType.Backup)))
                {
                    // Sorted before comparing, so the test does not depend on the grid's row
                    // order.
                    Assert.Equal(new[] { "Daily", "Daily", "Weekly" }, Rows(form, "dgvHistory").Select(r => (string)r.Cells["clmnName"].Value).OrderBy(n => n));
                }

                // Given a set id and name, the window shows only that set's runs and puts the name
                // in its title; Daily has two runs.
                using (Form form = ui.Open(Ui.New("History", ActionType.Backup, daily, "Daily")))
                {
                    Assert.Equal("Backup History - Daily", form.Text);
                    Assert.Equal(2, Rows(form, "dgvHistory").Length);

                    // The status filter takes effect on Search; with Failed chosen, only Daily's
                    // failed run is left and no message is raised.
                    Ui.Get<ComboBox>(form, "cmbStatus").SelectedItem = QueueStatus.Failed;
                    Ui.Click(form, "btnSearch_Click");
                    Assert.Empty(ui.Messages);
                    Assert.Equal(QueueStatus.Failed, Assert.Single(Rows(form, "dgvHistory")).Cells["clmnStatus"].Value);

                    // Clear runs with Yes as the answer to any message box, after which the grid
                    // is empty.
                    Ui.Click(form, "btnClear_Click");
                    Assert.Empty(Rows(form, "dgvHistory"));
                }
            }
        }

        /// <summary>
        /// An account added in the editor is listed by the manager, edited from it, and deleted.
        /// </summary>
        [Fact]
        public void SmtpAccounts_AddListEditAndDelete()
        {
            using (Ui ui = new Ui { Answer = "Yes" })
            {
                Form editor = OpenEditor(ui, "office@example.test", "127.0.0.1", 2525);
                // Save and close with no message means the editor accepted every field.
                Ui.Click(editor, "btnSaveAndClose_Click");
                Assert.Empty(ui.Messages);

                using (Form manager = ui.Open(Ui.New("SmtpConfigurationManager")))
                {
                    DataGridViewRow row = Account(manager, "office@example.test");
                    Assert.Equal("127.0.0.1", row.Cells["clmnSmtpServer"].Value);

                    // The edit command shows the editor modally, so the change has to come from
                    // Ui's timer while that modal loop runs; the handler is therefore set before
                    // the click.
                    ui.Dialog = dialog =>
                    {
                        // Any other modal window, or the editor before it shows this account, is
                        // left alone and offered again on the next tick, 50 ms later.
                        if (Ui.Get<TextBox>(dialog, "txtMail").Text != "office@example.test") return;
                        // Cleared before saving, so later ticks do not run the edit again while
                        // the editor closes.
                        ui.Dialog = null;
                        Ui.Get<TextBox>(dialog, "txtServer").Text = "localhost";
                        Ui.Click(dialog, "btnSaveAndClose_Click");
                    };
                    row.Selected = true;
                    Ui.Click(manager, "cmnuEdit_Click");
                    // The row is found again by address rather than reusing the earlier row
                    // object.
                    Assert.Equal("localhost", Account(manager, "office@example.test").Cells["clmnSmtpServer"].Value);

                    Account(manager, "office@example.test").Selected = true;
                    Ui.Click(manager, "cmnuDelete_Click");
                    Assert.Null(Account(manager, "office@example.test"));
                }

                // Checked through the business layer as well, so the account is gone from storage
                // and not only from the grid.
                using (BalSmtpConfiguration bal = new BalSmtpConfiguration())
                {
                    Assert.DoesNotContain(bal.List(), c => c.Email == "office@example.test");
                }
            }
        }

        [Fact]
        public void SmtpAccounts_DeleteIsRefusedWhileASetSendsFromTheAccount()
        {
            using (BalSmtpConfiguration bal = new BalSmtpConfiguration())
            {
                // Saved directly through the business layer, then named as the sender of a backup
                // set.
                bal.Save(new ESmtpConfiguration { Email = "sender@example.test", Password = "secret", Server = "127.0.0.1", Port = 25 });
            }
            SaveBackupSet("Mailed", "sender@example.test");

            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form manager = ui.Open(Ui.New("SmtpConfigurationManager")))
            {
                // While a set still sends from this account, delete is refused: exactly one
                // message gives the reason and the row stays listed.
                Account(manager, "sender@example.test").Selected = true;
                Ui.Click(manager, "cmnuDelete_Click");

                Assert.Contains("is used by a backup or restore set", Assert.Single(ui.Messages));
                Assert.NotNull(Account(manager, "sender@example.test"));
            }
        }

        [Fact]
        public void SmtpAccounts_TestMailGoesToTheLocalServer()
        {
            // The sink listens on a free loopback port and the editor is pointed at it; Ui keeps
            // its default answer, OK.
            using (SmtpSink sink = new SmtpSink())
            using (Ui ui = new Ui())
            using (Form editor = OpenEditor(ui, "test@example.test", "127.0.0.1", sink.Port))
            {
                // Ui.Click passes LinkLabelLinkClickedEventArgs because this handler's second
                // parameter has that type.
                Ui.Click(editor, "linklblTest_LinkClicked");

                Assert.Equal(new[] { "The test e-mail was sent." }, ui.Messages);
                // The test mail goes to the account's own address, the one recipient the sink
                // recorded.
                Assert.Equal(new[] { "test@example.test" }, sink.Recipients);
            }
        }

        [Fact]
        public void SmtpAccounts_AnEmptyAddressIsRefusedWithItsMessage()
        {
            using (Ui ui = new Ui())
            using (Form editor = OpenEditor(ui, "", "127.0.0.1", 25))
            {
                // Saving with an empty address fails validation, and the only message is the
                // console's resource string for it.
                Ui.Click(editor, "btnSave_Click");

                Assert.Equal(new[] { Ui.Resource("ValidationEmailIsNotSpecified") }, ui.Messages);
            }
        }

        /// <summary>
        /// The window saves the back end's settings and shows them when opened again.
        /// </summary>
        [Fact]
        public void Options_SaveAndLoadTheBackEndSettings()
        {
            // A folder under the fixture's root, so the saved path belongs to this run.
            string temp = Path.Combine(machine.Root, "Temp");
            using (Ui ui = new Ui())
            {
                Form form = ui.Open(Ui.New("ApplicationOptions"));
                Ui.Get<TextBox>(form, "txtTempFolder").Text = temp;
                Ui.Get<NumericUpDown>(form, "nudFtpFileSize").Value = 50;
                Ui.Get<NumericUpDown>(form, "nudFtpFileChunkSize").Value = 64;
                Ui.Get<NumericUpDown>(form, "nudGoogleFileSize").Value = 60;
                Ui.Get<NumericUpDown>(form, "nudGoogleFileChunkSize").Value = 256;
                Ui.Get<NumericUpDown>(form, "nudEmailFileSize").Value = 5;
                // Each value is set through its control and then saved; no message means the save
                // was accepted.
                Ui.Click(form, "btnSave_Click");
                Assert.Empty(ui.Messages);

                ESettings saved;
                using (BalSettings bal = new BalSettings())
                {
                    saved = bal.Load();
                }
                // The expected values are boxed ints and object arrays are compared element by
                // element, so each setting must equal its int value.
                Assert.Equal(new object[] { temp, 50, 64, 60, 256, 5 },
                    new object[] { saved.TempFolderPath, saved.FtpFileSize, saved.FtpFileChunkSize, saved.GoogleFileSize, saved.GoogleFileChunkSize, saved.EmailFileSize });

                // A second window loads the settings again and shows the saved folder and Google
                // chunk size.
                using (Form again = ui.Open(Ui.New("ApplicationOptions")))
                {
                    Assert.Equal(temp, Ui.Get<TextBox>(again, "txtTempFolder").Text);
                    Assert.Equal(256, Ui.Get<NumericUpDown>(again, "nudGoogleFileChunkSize").Value);
                }
            }
        }
    }
}
