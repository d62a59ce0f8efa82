using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Console.Common.Exceptions;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Enumerations;

namespace ZalviriaBARConsoleWindows.Tests
{
    /// <summary>
    /// The windows whose jobs stay on this machine: database setup (registry and Windows
    /// service), service manager, licence and About.
    /// </summary>
    [Collection("machine")]
    public class LocalWindowTests
    {
        private readonly MachineFixture machine;

        public LocalWindowTests(MachineFixture machine)
        {
            this.machine = machine;
        }

        /// <summary>
        /// The window shows the registry value; a change needs the data service stopped first, so
        /// where no Windows service manager answers (Mono) the change is refused with a message and
        /// the value is kept.
        /// </summary>
        [Fact]
        public void DatabaseSetup_ShowsTheRegistryValue_AndKeepsItWhenTheServiceCannotBeStopped()
        {
            using (Ui ui = new Ui { Answer = "Yes" })
            using (Form form = ui.Open(Ui.New("DatabaseManager")))
            {
                TextBox path = Ui.Get<TextBox>(form, "txtPath");
                Assert.Equal(machine.DataPath, path.Text);

                string other = Directory.CreateDirectory(Path.Combine(machine.Root, "Other")).FullName;
                path.Text = other;
                Ui.Click(form, "btnSave_Click");

                Assert.Equal(2, ui.Messages.Count);
                Assert.EndsWith("Please check the application log for more details.", ui.Messages[1]);
                Assert.Equal(machine.DataPath, MachineFixture.DatabasePath);
            }
        }

        /// <summary>
        /// The data service is listed with its address on this machine; a service the Windows
        /// service manager cannot find shows Not Found.
        /// </summary>
        [Fact]
        public void ServiceManager_ListsTheDataService_AndDiagnosesIt()
        {
            using (Ui ui = new Ui())
            using (Form form = ui.Open(Ui.New("ServiceManager")))
            {
                ListView services = Ui.Get<ListView>(form, "lvServices");
                ListViewItem item = Assert.Single(services.Items.Cast<ListViewItem>());
                Assert.Equal("ZalviriaBARDataService", item.Name);
                Assert.Equal(string.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName), item.SubItems[1].Text);

                item.Selected = true;
                Ui.Click(form, "btnDiagnose_Click");

                Assert.Equal("Not Found", item.SubItems[2].Text);
            }
        }

        /// <summary>
        /// An unlicensed machine (Community edition) shows as not licensed; activation goes to the placeholder
        /// licence server, which cannot be reached, so the edition stays Community.
        /// </summary>
        [Fact]
        public void License_ShowsTheEdition_AndActivationThroughThePlaceholderServerIsRefused()
        {
            using (Ui ui = new Ui())
            using (Form form = ui.Open(Ui.New("ApplicationLicense")))
            {
                Assert.Equal(Ui.Resource("LicenseTextNone"), Ui.Get<Label>(form, "lblEditionValue").Text);
                Assert.Equal(ExceptionCodes.ACTIVATE_PRODUCT_EXCEPTION_MSG, Ui.Get<Label>(form, "lblStatusValue").Text);

                Ui.Click(form, "btnActivate_Click");

                Assert.StartsWith(ExceptionCodes.INTERNET_CONNECTION_EXCEPTION_MSG, Assert.Single(ui.Messages));
                Assert.Equal(Edition.Community, LicenseManager.Instance.Edition);
                Assert.False(LicenseManager.Instance.Validate(true).Key);
            }
        }

        [Fact]
        public void About_ShowsTheTitleVersionAndEdition()
        {
            using (Ui ui = new Ui())
            using (Form form = ui.Open(Ui.New("About")))
            {
                Assert.Equal(Ui.Resource("ApplicationTitle"), Ui.Get<Label>(form, "lblTitle").Text);
                Assert.Equal(string.Format(Ui.Resource("ApplicationVersion"), form.ProductVersion), Ui.Get<Label>(form, "lblVersion").Text);
                Assert.Equal(Ui.Resource("LicenseTextNone"), Ui.Get<Label>(form, "lblEdition").Text);
            }
        }
    }
}
