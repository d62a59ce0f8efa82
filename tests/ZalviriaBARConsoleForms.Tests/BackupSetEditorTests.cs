/*
 * Drives the backup-set editor form through its validation, data-transfer and event-handler
 * methods, which are named by string, and checks the messages and page changes that follow. Each
 * test opens a form, changes it, then closes it, all inside one using block. Round-trip tests load
 * an EBackupSet with SetData, run ValidateData and read the set back with GetData. They then
 * compare source, destination and notification as DataContract XML, so any field the form drops or
 * alters shows up as a string difference. Other tests cover schedule rules, the SQL Server
 * browser, the FTP test link and control layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Forms;

namespace Zalviria.BAR.Console.APP.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own temp folder and
    /// Dispose removes it when that test ends.
    /// </summary>
    public class BackupSetEditorTests : IDisposable
    {
        /// <summary>
        /// The GUID in N format keeps each instance's folder name distinct. The folder exists
        /// before the test body runs, so file and folder sources can point into it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bar-editor-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            // The delete is recursive, so report.txt and anything else written here go with the
            // folder.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void AnEmptyNameOrAMissingFileIsRefusedWithItsMessage()
        {
            // One using block serves both forms, so messages from the first form are still there
            // until they are cleared below.
            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(0));
                // A new set has an empty name, so the description check is the first to fail.
                Assert.False((bool)Ui.Call(form, "ValidateData"));
                Assert.Equal(new[] { Ui.Resource("ValidationDescriptionIsNotSpecified") }, ui.Messages);
                // Besides refusing, the form moves to the General page, where the empty field is.
                Assert.Same(Ui.Get<TabPage>(form, "tpGeneral"), Ui.Get<TabControl>(form, "tcBackupSet").SelectedTab);
                Ui.Close(form);

                // An edited set skips the name lookup, so the missing file is the first fault.
                form = ui.Open(new BackupSet(3));
                // The path points into the temp folder, but no file is written there, so the
                // existence check must fail.
                EBackupSet set = new EBackupSet { ID = 3, Name = "Docs", Extension = FileExtension.Zip };
                set.Source = new EBackupSource { SourceType = BackupSource.File, SourcePath = Path.Combine(this.folder, "missing.txt") };
                Ui.Call(form, "SetData", set);
                // Cleared so that only the messages from the second ValidateData call are
                // compared.
                ui.Messages.Clear();
                Assert.False((bool)Ui.Call(form, "ValidateData"));
                Assert.Equal(new[] { Ui.Resource("ValidationFilePathNotExist") }, ui.Messages);
                // The fault is on a nested tab, so the source tab control, not the outer one, must
                // switch to the File page.
                Assert.Same(Ui.Get<TabPage>(form, "tpFile"), Ui.Get<TabControl>(form, "tcSource").SelectedTab);
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Editing a set loads every page from the stored set; Finish's checks pass and GetData
        /// gives back the same source, destination, schedule and notification.
        /// </summary>
        [Theory]
        [InlineData(BackupSource.File, BackupDestination.Local)]
        [InlineData(BackupSource.Folder, BackupDestination.Shared)]
        [InlineData(BackupSource.SqlServer, BackupDestination.FTP)]
        [InlineData(BackupSource.Busy, BackupDestination.Email)]
        [InlineData(BackupSource.File, BackupDestination.Google)]
        public void AnEditedSetIsSavedAsItWasLoaded(BackupSource source, BackupDestination destination)
        {
            // The file is written so that the File source passes the existence check; the Folder
            // source uses the temp folder itself.
            string file = Path.Combine(this.folder, "report.txt");
            File.WriteAllText(file, "report");
            // An automatic weekly trigger with one selected Monday row at 09:30 lets the schedule
            // checks pass as well.
            EBackupSet set = new EBackupSet { ID = 3, Name = "Docs", Enabled = true, Extension = FileExtension.Zip, TriggerType = TriggerType.Automatic, ScheduleType = ScheduleType.Weekly };
            set.Schedules = new List<ESchedule> { new ESchedule { WeekDay = "Monday", IsSelected = true, Time1 = "09:30" } };
            // The sender address matches the single SMTP account bound to cmbEmailSender below,
            // and Cc is empty rather than null.
            set.Notification = new ENotification { SenderAddress = "sender@example.com", To = "admin@example.com", Cc = string.Empty, SendOnFailure = true, SubjectFormat = SubjectFormat.SetName };
            set.Source = new EBackupSource { SourceType = source };
            // Only the fields that each source type uses are filled, so the XML comparison covers
            // exactly what that type's page loads and saves.
            switch (source)
            {
                case BackupSource.File: set.Source.SourcePath = file; break;
                case BackupSource.Folder: set.Source.SourcePath = this.folder; break;
                case BackupSource.SqlServer: set.Source.SQLDataBases = "Sales,Stock"; set.Source.ConnectionString = "Data Source=db;Integrated Security=True"; set.Source.IncrementalBackup = true; break;
                // Two codes and two names, each list ending in a semicolon, so the pairs line up
                // as A01 with Alpha and B02 with Beta.
                case BackupSource.Busy: set.Source.CompanyCodes = "A01;B02;"; set.Source.CompanyNames = "Alpha;Beta;"; set.Source.DataSourceType = DataSourceType.Access; set.Source.AccessDataDirectory = this.folder; break;
            }

            set.Destination = new EBackupDestination { DestinationType = destination };
            // As with the source, each destination type fills only its own fields; every other
            // field keeps its default and must still be at that default after the save.
            switch (destination)
            {
                case BackupDestination.Local: set.Destination.DestinationPath = this.folder; set.Destination.FileStructure = FileStructure.Date_Wise_Folder; break;
                case BackupDestination.Shared: set.Destination.DestinationPath = this.folder; set.Destination.SharedDriveServer = "nas"; set.Destination.SharedDriveUsername = "backup"; set.Destination.SharedDrivePassword = "secret"; break;
                case BackupDestination.FTP: set.Destination.FTPServer = "127.0.0.1"; set.Destination.FTPPort = "21"; set.Destination.FTPUsername = "backup"; set.Destination.FTPPassword = "secret"; set.Destination.FTPFolder = "sets"; break;
                // Two recipients are joined with a comma and a space, and that exact text must
                // come back unchanged.
                case BackupDestination.Email: set.Destination.EmailFrom = "sender@example.com"; set.Destination.EmailID = "store@example.com, copy@example.com"; break;
                case BackupDestination.Google: set.Destination.GoogleDriveSecurityKey = "refresh-token"; set.Destination.GoogleDriveEmailAddress = "me@example.com"; set.Destination.GoogleDriveFolder = "Backups"; break;
            }

            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(3));
                // The sender list as the back end's SMTP accounts give it.
                ComboBox senders = Ui.Get<ComboBox>(form, "cmbEmailSender");
                // This list is set before SetData, so the stored sender is already among the items
                // when the notification is loaded.
                senders.DataSource = new List<ESmtpConfiguration> { new ESmtpConfiguration { Email = "sender@example.com" } };
                senders.DisplayMember = "Email";
                Ui.Call(form, "SetData", set);

                // The messages, joined with bars, become the failure text, so a refused case shows
                // which check failed.
                Assert.True((bool)Ui.Call(form, "ValidateData"), string.Join(" | ", ui.Messages));
                EBackupSet saved = (EBackupSet)Ui.Call(form, "GetData");
                Ui.Close(form);

                // XML from the DataContract serializer compares every data member at once,
                // including the ones left unset here.
                Assert.Equal(Xml(set.Source), Xml(saved.Source));
                Assert.Equal(Xml(set.Destination), Xml(saved.Destination));
                Assert.Equal(Xml(set.Notification), Xml(saved.Notification));
                Assert.Equal(TriggerType.Automatic, saved.TriggerType);
                Assert.Equal(ScheduleType.Weekly, saved.ScheduleType);
                // Assert.Single fails if the unticked weekday rows come back as schedules too.
                ESchedule monday = Assert.Single(saved.Schedules);
                Assert.Equal("Monday", monday.WeekDay);
                Assert.Equal("09:30", monday.Time1);
            }
        }

        /// <summary>
        /// A company-data source on SQL Server keeps its whole connection string, commas and all,
        /// when the edited set is saved again.
        /// </summary>
        [Fact]
        public void ACompanyDataConnectionStringKeepsItsCommas()
        {
            // A manual trigger with an empty schedule list keeps scheduling out of this test.
            EBackupSet set = new EBackupSet { ID = 3, Name = "Books", Extension = FileExtension.Zip, TriggerType = TriggerType.Manual, Schedules = new List<ESchedule>() };
            // The comma in db,1433 is the character under test; the saved string must match this
            // one exactly.
            set.Source = new EBackupSource { SourceType = BackupSource.Busy, CompanyCodes = "A01;", CompanyNames = "Alpha;", DataSourceType = DataSourceType.SqlServer, ConnectionString = "Data Source=db,1433;Integrated Security=True" };
            set.Destination = new EBackupDestination { DestinationType = BackupDestination.Local, DestinationPath = this.folder };
            set.Notification = new ENotification();

            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(3));
                Ui.Call(form, "SetData", set);
                // ValidateData is not called, so only the load-and-save path is exercised.
                EBackupSet saved = (EBackupSet)Ui.Call(form, "GetData");
                Ui.Close(form);

                Assert.Equal(DataSourceType.SqlServer, saved.Source.DataSourceType);
                Assert.Equal("Data Source=db,1433;Integrated Security=True", saved.Source.ConnectionString);
            }
        }

        /// <summary>
        /// Back and Next (Finish on the last page) lie inside the editor, the anchored schedule
        /// and company list inside their pages.
        /// </summary>
        [Fact]
        public void TheButtonsAndPagesLieInsideTheEditor()
        {
            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(0));
                // Page 4 is chosen by index, without Next, and the button caption must still read
                // Finish.
                Ui.Get<TabControl>(form, "tcBackupSet").SelectedIndex = 4;
                Assert.Equal(Ui.Resource("TitleFinish"), Ui.Get<Button>(form, "btnNext").Text);
                Assert.True(Ui.Inside(form, Ui.Get<Button>(form, "btnNext")));
                Assert.True(Ui.Inside(form, Ui.Get<Button>(form, "btnBack")));
                // The schedule panel and the company grid are checked against their own tab pages,
                // not against the form.
                Assert.True(Ui.Inside(Ui.Get<TabPage>(form, "tpTrigger"), Ui.Get<Panel>(form, "pnlSchedulePattern")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(form, "tpFinance"), Ui.Get<DataGridView>(form, "dgvBusyCompanies")));
                Ui.Close(form);
            }
        }

        [Fact]
        public void TheScheduleNeedsValidTimesOnTheCheckedFrequency()
        {
            using (Ui ui = new Ui())
            {
                // SetData is given an empty EBackupSet, so the schedule starts from that set's
                // defaults.
                BackupSet form = ui.Open(new BackupSet(0));
                Ui.Call(form, "SetData", new EBackupSet());
                DataGridView grid = Ui.Get<DataGridView>(form, "dgvScheduler");

                // A new set starts automatic and daily, with one empty row.
                Assert.False((bool)Ui.Call(form, "ValidateSchedule"));
                // 24:00 is one minute past the last valid time of day and is refused; 23:59 on the
                // next line passes.
                grid.Rows[0].Cells["clmnTime2"].Value = "24:00";
                Assert.False((bool)Ui.Call(form, "ValidateSchedule"));
                grid.Rows[0].Cells["clmnTime2"].Value = "23:59";
                Assert.True((bool)Ui.Call(form, "ValidateSchedule"));
                // Three calls give two messages, one for the empty row and one for 24:00; the
                // passing call adds none.
                Assert.Equal(new[] { Ui.Resource("ValidationScheduleIsNotSpecified"), Ui.Resource("ValidationScheduleTimeIsNotValid") }, ui.Messages);

                // Weekly: a ticked day needs a time; the daily entry survives the switch.
                ui.Messages.Clear();
                // Switching to weekly rebuilds the grid with one row per day, seven in all.
                Ui.Get<RadioButton>(form, "rbtnWeekly").Checked = true;
                Assert.Equal(7, grid.Rows.Count);
                // A click on column 0 of row 1 ticks that row's day, and without a time that row
                // fails.
                Ui.Call(form, "dgvScheduler_CellClick", grid, new DataGridViewCellEventArgs(0, 1));
                Assert.False((bool)Ui.Call(form, "ValidateSchedule"));
                grid.Rows[1].Cells["clmnTime1"].Value = "07:05";
                Assert.True((bool)Ui.Call(form, "ValidateSchedule"));
                // Only the missing-time message appears; the passing call after 07:05 adds none.
                Assert.Equal(new[] { Ui.Resource("ValidationScheduleTimeIsNotSpecified") }, ui.Messages);
                // Only the ticked row becomes a schedule, and row 1 comes back as Monday.
                ESchedule monday = Assert.Single((List<ESchedule>)Ui.Call(form, "GetBackupScheduling"));
                Assert.Equal(DayOfWeek.Monday.ToString(), monday.WeekDay);

                Ui.Get<RadioButton>(form, "rbtnDaily").Checked = true;
                // Returning to daily restores the 23:59 entered before the switch to weekly.
                Assert.Equal("23:59", grid.Rows[0].Cells["clmnTime2"].Value);

                // Yearly rows are added by the user: none yet is refused.
                ui.Messages.Clear();
                // Yearly starts with no rows, so validation fails with "not specified" and not
                // with a time message.
                Ui.Get<RadioButton>(form, "rbtnYearly").Checked = true;
                Assert.False((bool)Ui.Call(form, "ValidateSchedule"));
                Assert.Equal(new[] { Ui.Resource("ValidationScheduleIsNotSpecified") }, ui.Messages);

                // A manual trigger hides the pattern and needs no schedule.
                Ui.Get<RadioButton>(form, "rbtnManual").Checked = true;
                // The pattern panel is hidden once the trigger is manual.
                Assert.False(Ui.Get<Panel>(form, "pnlSchedulePattern").Visible);
                Ui.Close(form);
            }
        }

        [Fact]
        public void TheSqlServerBrowserFillsTheSqlSource()
        {
            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(0));
                // The handler fills the browser's server, user and password, ticks Stock, then
                // presses OK.
                ui.Dialog = dialog =>
                {
                    Ui.Get<TextBox>(dialog, "txtServer").Text = "db";
                    Ui.Get<TextBox>(dialog, "txtUsername").Text = "sa";
                    Ui.Get<TextBox>(dialog, "txtPassword").Text = "secret";
                    CheckedListBox databases = Ui.Get<CheckedListBox>(dialog, "clbDatabases");
                    databases.Items.Add("Stock", true);
                    Ui.Click(dialog, "btnOK_Click");
                };

                // The browser opens with the databases chosen before, ticked.
                Ui.Get<TextBox>(form, "txtDatabases").Text = "Sales";
                // Sales was typed before the browser opened, so it starts ticked alongside the
                // Stock item added in the handler.
                Ui.Click(form, "linkSqlServerBrowse_LinkClicked");

                // The earlier Sales and the newly ticked Stock are joined with a comma, in that
                // order.
                Assert.Equal("Sales,Stock", Ui.Get<TextBox>(form, "txtDatabases").Text);
                // The connection string is kept in the text box's Tag: server db, user sa and
                // password secret give this string.
                Assert.Equal("Data Source=db;User ID=sa;Password=secret", Ui.Get<TextBox>(form, "txtDatabases").Tag);
                Ui.Close(form);
            }
        }

        [Fact]
        public void TheFtpTestLinkChecksTheFieldsOnly()
        {
            using (Ui ui = new Ui())
            {
                BackupSet form = ui.Open(new BackupSet(0));
                Ui.Get<TextBox>(form, "txtFtpDriveServer").Text = "127.0.0.1";
                // 21a is not a number, so the first click stops at the port message.
                Ui.Get<TextBox>(form, "txtFtpDrivePort").Text = "21a";
                Ui.Click(form, "linkTestFtpFolder_LinkClicked");
                Ui.Get<TextBox>(form, "txtFtpDrivePort").Text = "21";
                Ui.Get<TextBox>(form, "txtFtpDriveUsername").Text = "backup";
                Ui.Get<TextBox>(form, "txtFtpDrivePassword").Text = "secret";
                // The second click has valid fields and reports success, so no server is contacted
                // for the test to pass.
                Ui.Click(form, "linkTestFtpFolder_LinkClicked");

                // One message from each click, in click order.
                Assert.Equal(new[] { Ui.Resource("ValidationPortIsNotValid"), Ui.Resource("SuccessfulTestConnection") }, ui.Messages);
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Serializes with the runtime type, so every data member of that type is written; both
        /// sides of each comparison go through the same writer settings.
        /// </summary>
        private static string Xml(object value)
        {
            using (StringWriter text = new StringWriter())
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(text))
            {
                new DataContractSerializer(value.GetType()).WriteObject(writer, value);
                // Flushed before the text is read, because the XmlWriter buffers its output.
                writer.Flush();
                return text.ToString();
            }
        }
    }
}
