/*
 * Checks that the controls the jobs use lie inside the windows, tabs and group boxes that contain
 * them, measured in screen coordinates by Ui.Inside. It also checks that the alert grid's column
 * headers fit their columns. It shares the "console" collection's fixture with the job tests. The
 * compose check also saves an alert to confirm the chosen schedule range reaches the database.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalviria.Alert.Common.Entites;
using DAL = Zalviria.Alert.Console.DAL;

namespace ZalviriaAlertConsole.Tests
{
    /// <summary>
    /// The controls that the jobs need lie inside their windows, as shown.
    /// </summary>
    [Collection("console")]
    public class ConsoleLayoutTests
    {
        /// <summary>
        /// The fixture is asked for only so that xUnit creates it, with its running service and
        /// cached address, before these tests run.
        /// </summary>
        public ConsoleLayoutTests(ConsoleFixture fixture)
        {
        }

        [Fact]
        public void TheAlertsOfTheGatewayShowTheirColumnsUncut()
        {
            using (Ui ui = new Ui())
            {
                Form main = ui.Open(Ui.New("ApplicationManager"));
                DataGridView alerts = Ui.Get<DataGridView>(main, "dgvAlert");
                // Each header's text is measured in the grid's font and must fit within its
                // column; a header 80 pixels wide in a 75-pixel column fails.
                Assert.All(alerts.Columns.Cast<DataGridViewColumn>(), t => Assert.InRange(TextRenderer.MeasureText(t.HeaderText, alerts.Font).Width, 0, t.Width));

                ui.Answer = "Yes";
                main.Close();
                Ui.Pump();
            }
        }

        /// <summary>
        /// Recipients and subject, the search of the data, and the range of the schedule lie
        /// inside their pages; the start and end dates chosen there are the alert's, below the
        /// Trial gate.
        /// </summary>
        [Fact]
        public void TheComposeWindowShowsRecipientsSearchAndRange()
        {
            using (Ui ui = new Ui())
            {
                Form compose = ui.Open(Ui.New("ComposeAlert", 0L, false));
                TabPage page = Ui.Get<TabPage>(compose, "tpCompose");
                Assert.True(Ui.Inside(page, Ui.Get<TextBox>(compose, "txtTo")));
                Assert.True(Ui.Inside(page, Ui.Get<TextBox>(compose, "txtSubject")));
                Assert.True(Ui.Inside(Ui.Get<GroupBox>(compose, "grpDataSelection"), Ui.Get<TextBox>(compose, "txtSearch")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(compose, "tpTrigger"), Ui.Get<GroupBox>(compose, "grpScheduleRange")));

                // Choosing the first time period makes the saved alert's TimePeriod true and gives
                // it the start and end dates set in the pickers.
                Ui.Get<ComboBox>(compose, "cmbTimePeriod").SelectedIndex = 0;
                Ui.Get<DateTimePicker>(compose, "dtpStartDate").Value = new DateTime(2027, 1, 13);
                Ui.Get<DateTimePicker>(compose, "dtpEndDate").Value = new DateTime(2027, 2, 13);
                using (DAL.AlertManager dal = new DAL.AlertManager())
                {
                    // The alert is read back and deleted before the assertions, so a failed check
                    // leaves no row behind.
                    long id = dal.Save((EEmailAlert)Ui.Call(compose, "GetData", false));
                    EEmailAlert saved = dal.Get(id, false);
                    dal.Delete(id, false);
                    Assert.True(saved.TimePeriod);
                    Assert.Equal(new DateTime(2027, 1, 13), saved.StartDate);
                    Assert.Equal(new DateTime(2027, 2, 13), saved.EndDate);
                }

                ui.Answer = "No";
                compose.Close();
            }
        }

        [Fact]
        public void TheImportWindowShowsBrowseAndLoad()
        {
            using (Ui ui = new Ui())
            {
                Form import = ui.Open(Ui.New("ImportContact"));
                // Each Load button is checked against the tab page it belongs to.
                Assert.True(Ui.Inside(Ui.Get<TabPage>(import, "tpExcel"), Ui.Get<Button>(import, "btnBrowse")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(import, "tpBusy"), Ui.Get<Button>(import, "btnLoad")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(import, "tpTally"), Ui.Get<Button>(import, "btnLoad1")));
                Assert.True(Ui.Inside(Ui.Get<TabPage>(import, "tpTally"), Ui.Get<GroupBox>(import, "groupBox5")));

                ui.Answer = "Yes";
                import.Close();
            }
        }
    }
}
