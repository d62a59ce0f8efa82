using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Services;
using ConsoleCache = Zalviria.Alert.Console.Common.Caching.Cache;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalviriaAlertConsole.Tests
{
    /// <summary>
    /// The machine as the console finds it next to a running alert back end: the registry values
    /// (under Mono the machine registry is the folder named by MONO_REGISTRY_PATH, here the
    /// test's own), the data folder with the empty database, and the data service open on a free
    /// loopback port, which the console's cached service address is pointed at. The tests need
    /// MONO_IOMAP=all, as the programs do, for their backslashed paths.
    /// </summary>
    public sealed class ConsoleFixture : IDisposable
    {
        private readonly ServiceHost host;

        public ConsoleFixture()
        {
            string root = Path.Combine(Path.GetTempPath(), "alert-console-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            this.DataPath = Path.Combine(root, "Data");
            Directory.CreateDirectory(Path.Combine(this.DataPath, "Documents"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalviria\Alert"))
            {
                key.SetValue("DatabasePath", this.DataPath);
                key.SetValue("ConnectionString", "Data Source={0}/Alert.s3db;Enlist=False");
            }
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sys", "Alert.s3db"), Path.Combine(this.DataPath, "Alert.s3db"));
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Temp"));

            string url = string.Format("http://127.0.0.1:{0}/Zalviria/Alert/DataService", FreePort());
            BasicHttpBinding binding = new BasicHttpBinding
            {
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = new XmlDictionaryReaderQuotas { MaxDepth = 128, MaxArrayLength = int.MaxValue, MaxStringContentLength = int.MaxValue, MaxBytesPerRead = int.MaxValue, MaxNameTableCharCount = int.MaxValue }
            };
            this.host = new ServiceHost(typeof(AlertDataService), new Uri(url));
            this.host.AddServiceEndpoint(typeof(IDataService), binding, string.Empty);
            this.host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            this.host.Open();

            this.Url = url;
            this.PointConsoleAtService();

            // As the console's Program does: no WinForms synchronization context on the thread
            // that calls the service (Mono's WCF client can deadlock on it).
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public string Url { get; private set; }

        /// <summary>
        /// A setting, not the code, points the console at this machine's service; a cache loaded
        /// again (the main window's start) takes it anew.
        /// </summary>
        public void PointConsoleAtService()
        {
            ConsoleCache.Instance.Services.First(t => t.Key == ConsoleCache.Instance.DataServiceName).Value = this.Url;
        }

        public string DataPath { get; private set; }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            this.host.Close();
        }
    }

    [CollectionDefinition("console")]
    public class ConsoleCollection : ICollectionFixture<ConsoleFixture>
    {
    }
}
