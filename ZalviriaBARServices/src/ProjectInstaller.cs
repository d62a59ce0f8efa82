using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Zalviria.BAR.Services
{
    /// <summary>
    /// Registers the BAR back end as a service under the name the console starts and stops.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            Installers.Add(new ServiceInstaller()
            {
                Description = "Zalviria BAR Data Service",
                DisplayName = "Zalviria BAR Data Service",
                ServiceName = "ZalviriaBARDataService",
                StartType = ServiceStartMode.Automatic
            });
            Installers.Add(new ServiceProcessInstaller()
            {
                Account = ServiceAccount.LocalService
            });
        }
    }
}
