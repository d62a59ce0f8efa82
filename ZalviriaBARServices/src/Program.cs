using System.ServiceProcess;

namespace Zalviria.BAR.Services
{
    static class Program
    {
        /// <summary>
        /// Runs the BAR back end as a Windows service (or under mono-service).
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new BARServiceHost() });
        }
    }
}
