using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using Zalviria.BAR.Common.Services;
using Microsoft.Win32;
using Xunit;
using Zalviria.BAR.Services;
using Zalviria.Win.Core.Services;
using ConsoleCache = Zalviria.BAR.Console.Common.Caching.Cache;

namespace ZalviriaBARConsoleWindows.Tests
{
    /// <summary>
    /// Sets the machine up as the installer leaves it (the DatabasePath and ConnectionString
    /// registry values, the data folder) and opens the BAR back end's data service on 127.0.0.1,
    /// on a free port the console's cache is pointed at. Under
    /// Mono the machine registry is the file tree named by MONO_REGISTRY_PATH, here a folder of
    /// the tests' own.
    /// </summary>
    public sealed class MachineFixture : IDisposable
    {
        private readonly ServiceHost host;

        public MachineFixture()
        {
            this.Root = Path.Combine(Path.GetTempPath(), "bar-console-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(this.Root, "registry"));

            this.DataPath = Path.Combine(this.Root, "Data");
            Directory.CreateDirectory(this.DataPath);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryPath))
            {
                key.SetValue("DatabasePath", this.DataPath);
                key.SetValue("ConnectionString", "Data Source={0}/BAR.s3db;Enlist=False");
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string url = string.Format("http://127.0.0.1:{0}/Zalviria/BAR/DataService", port);
            // The binding and fault behaviour of the host's App.config, on a port of the tests' own.
            this.host = new ServiceHost(typeof(BARDataService), new Uri(url));
            this.host.AddServiceEndpoint(typeof(IDataServices), new BasicHttpBinding
            {
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
            }, "");
            this.host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            this.host.Open();
            ConsoleCache.Instance.Services.First(t => t.Key == ConsoleCache.Instance.DataServiceName).Value = url;
            this.Url = url;

            // The windows call the back end in this same process and wait for it; Mono's WCF client
            // would post the reply to a Windows Forms context of the waiting thread.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public const string RegistryPath = @"SOFTWARE\Zalviria\BAR";

        public string Root { get; private set; }

        public string DataPath { get; private set; }

        public static string DatabasePath
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryPath))
                {
                    return (string)key.GetValue("DatabasePath");
                }
            }
        }

        public string Url { get; private set; }

        public T Call<T>(Func<IDataServices, T> call)
        {
            T result = default(T);
            ServiceHelper<IDataServices>.Call(service => result = call(service), this.Url);
            return result;
        }

        public void Dispose()
        {
            this.host.Close();
        }
    }

    [CollectionDefinition("machine")]
    public class MachineCollection : ICollectionFixture<MachineFixture>
    {
    }
}
