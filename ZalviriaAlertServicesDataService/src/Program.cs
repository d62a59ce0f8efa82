/*
 * Entry point that passes a single AlertServiceHost to ServiceBase.Run, which then drives its
 * start and stop.
 */
using System.ServiceProcess;

namespace Zalviria.Alert.Services.DataServiceHost
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
            { 
                new AlertServiceHost() 
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
