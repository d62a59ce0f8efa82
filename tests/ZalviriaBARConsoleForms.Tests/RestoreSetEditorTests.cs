/*
 * Drives the restore-set editor form in the same manner as the backup tests, with a temp folder
 * per test instance and each form opened and closed inside a using block. LocalSet builds a small
 * valid set with a local source folder, a *.zip pattern, a local-drive destination in the temp
 * folder and a manual trigger, and the tests change parts of it. The tests cover refusal messages,
 * Next and Finish across all pages up to the licence check, control layout, the browsers filling
 * the SQL Server and company-data destinations, and a connection string kept intact on save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Forms;

namespace Zalviria.BAR.Console.APP.Tests
{
    /// <summary>
    /// A new instance per test, so every test gets a fresh folder that Dispose deletes with its
    /// contents.
    /// </summary>
    public class RestoreSetEditorTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bar-editor-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void AnEmptyNameOrAMissingSourceFolderIsRefusedWithItsMessage()
        {
            using (Ui ui = new Ui())
            {
                RestoreSet form = ui.Open(new RestoreSet(0));
                Assert.False((bool)Ui.Call(form, "ValidateData"));
                Assert.Equal(new[] { Ui.Resource("ValidationDescriptionIsNotSpecified") }, ui.Messages);
                Ui.Close(form);

                form = ui.Open(new RestoreSet(4));
                // The missing subfolder is never created, so the source-folder check fails.
                Ui.Call(form, "SetData", this.LocalSet(Path.Combine(this.folder, "missing")));
                ui.Messages.Clear();
                Assert.False((bool)Ui.Call(form, "ValidateData"));
                Assert.Equal(new[] { Ui.Resource("ValidationFilePathNotExist") }, ui.Messages);
                // The fault is shown on the nested source tab control, on its local-drive page.
                Assert.Same(Ui.Get<TabPage>(form, "tpLocalDrive"), Ui.Get<TabControl>(form, "tcSource").SelectedTab);
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Next walks the five pages; on the last one Finish validates and saves, and the save is
        /// refused behind the licence check (no licence here), leaving the editor open.
        /// </summary>
        [Fact]
        public void FinishingAValidSetMeetsTheLicenceCheck()
        {
            using (Ui ui = new Ui())
            {
                RestoreSet form = ui.Open(new RestoreSet(4));
                Ui.Call(form, "SetData", this.LocalSet(this.folder));
                TabControl pages = Ui.Get<TabControl>(form, "tcRestoreSet");
                // Four clicks move from page 0 to page 4, and each must land on the next index, so
                // no page's checks hold up the valid set.
                for (int page = 1; page < 5; page++)
                {
                    Ui.Click(form, "btnNext_Click");
                    Assert.Equal(page, pages.SelectedIndex);
                }

                Assert.Equal(Ui.Resource("TitleFinish"), Ui.Get<Button>(form, "btnNext").Text);
                ui.Messages.Clear();
                // On the last page this click is Finish, which validates and then tries to save.
                Ui.Click(form, "btnNext_Click");

                // Exactly one message is expected, and it names the missing licence.
                Assert.Contains("is not licensed", Assert.Single(ui.Messages));
                Assert.True(form.Visible);
                // IsDirty stays true because the save was refused.
                Assert.True(Ui.Get<bool>(form, "IsDirty"));
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Back and Next (Finish on the last page) lie inside the editor, the anchored schedule
        /// inside its page.
        /// </summary>
        [Fact]
        public void TheButtonsAndPagesLieInsideTheEditor()
        {
            using (Ui ui = new Ui())
            {
                RestoreSet form = ui.Open(new RestoreSet(0));
                Ui.Get<TabControl>(form, "tcRestoreSet").SelectedIndex = 4;
                Assert.Equal(Ui.Resource("TitleFinish"), Ui.Get<Button>(form, "btnNext").Text);
                Assert.True(Ui.Inside(form, Ui.Get<Button>(form, "btnNext")));
                Assert.True(Ui.Inside(form, Ui.Get<Button>(form, "btnBack")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(form, "tpTrigger"), Ui.Get<Panel>(form, "pnlSchedulePattern")));
                Ui.Close(form);
            }
        }

        /// <summary>
        /// The SQL Server and company-data destinations are filled through their browsers, and
        /// GetData turns what they hand back into the destination's fields.
        /// </summary>
        [Fact]
        public void TheBrowsersFillTheSqlServerAndCompanyDataDestinations()
        {
            using (Ui ui = new Ui())
            {
                RestoreSet form = ui.Open(new RestoreSet(0));
                ui.Dialog = dialog =>
                {
                    // One handler serves both browsers, told apart by type; any dialog other than
                    // SqlServerBrowser gets a data-store folder.
                    if (dialog is SqlServerBrowser)
                    {
                        Ui.Get<TextBox>(dialog, "txtServer").Text = "db";
                    }
                    else
                    {
                        Ui.Get<TextBox>(dialog, "txtDataStore").Text = this.folder;
                    }

                    Ui.Click(dialog, "btnOK_Click");
                };
                TabControl destinations = Ui.Get<TabControl>(form, "tcDestination");

                // The browse link is clicked before the tab is selected, and GetData takes the
                // destination type from the selected tab.
                Ui.Click(form, "linkSqlServerBrowse_LinkClicked");
                destinations.SelectedTab = Ui.Get<TabPage>(form, "tpSqlServerDestination");
                ERestoreSet set = (ERestoreSet)Ui.Call(form, "GetData");
                Assert.Equal(RestoreDestination.SqlServer, set.Destination.DestinationType);
                // With only a server entered, the expected string uses Integrated Security instead
                // of a user and password.
                Assert.Equal("Data Source=db;Integrated Security=True", set.Destination.ConnectionString);

                Ui.Click(form, "linkBusyRestoreLocation_LinkClicked");
                destinations.SelectedTab = Ui.Get<TabPage>(form, "tpBusyDestination");
                set = (ERestoreSet)Ui.Call(form, "GetData");
                Assert.Equal(RestoreDestination.Busy, set.Destination.DestinationType);
                // A folder data store comes back as an Access source that points at that folder.
                Assert.Equal(DataSourceType.Access, set.Destination.DataSourceType);
                Assert.Equal(this.folder, set.Destination.AccessDataDirectory);
                // Neither browser nor GetData may raise a message along the way.
                Assert.Empty(ui.Messages);
                Ui.Close(form);
            }
        }

        /// <summary>
        /// A company-data destination on SQL Server keeps its whole connection string, commas and
        /// all, when the edited set is saved again.
        /// </summary>
        [Fact]
        public void ACompanyDataConnectionStringKeepsItsCommas()
        {
            ERestoreSet set = this.LocalSet(this.folder);
            // Replaces the local-drive destination with a company-data destination on SQL Server;
            // the port after the comma is what must survive.
            set.Destination = new ERestoreDestination { DestinationType = RestoreDestination.Busy, DataSourceType = DataSourceType.SqlServer, ConnectionString = "Data Source=db,1433;Integrated Security=True" };

            using (Ui ui = new Ui())
            {
                RestoreSet form = ui.Open(new RestoreSet(4));
                Ui.Call(form, "SetData", set);
                ERestoreSet saved = (ERestoreSet)Ui.Call(form, "GetData");
                Ui.Close(form);

                Assert.Equal(DataSourceType.SqlServer, saved.Destination.DataSourceType);
                Assert.Equal("Data Source=db,1433;Integrated Security=True", saved.Destination.ConnectionString);
            }
        }

        /// <summary>
        /// Returns a new set on each call, so tests can change it freely; sourceFolder may point at
        /// a folder that does not exist.
        /// </summary>
        private ERestoreSet LocalSet(string sourceFolder)
        {
            // ID 4 matches the RestoreSet(4) the tests open; a manual trigger and an empty
            // schedule list keep the trigger page valid.
            ERestoreSet set = new ERestoreSet { ID = 4, Name = "Docs back", Enabled = true, Extension = FileExtension.Zip, TriggerType = TriggerType.Manual, Schedules = new List<ESchedule>() };
            set.Source = new ERestoreSource { SourceType = RestoreSource.Local, SourcePath = sourceFolder, SourceFilePattern = "*.zip" };
            set.Destination = new ERestoreDestination { DestinationType = RestoreDestination.LocalDrive, DestinationPath = this.folder };
            return set;
        }
    }
}
