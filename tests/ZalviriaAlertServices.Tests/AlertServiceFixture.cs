using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Services;
using Zalviria.Alert.Services.Common.Caching;
using Zalviria.Win.Core.Services;

namespace ZalviriaAlertServices.Tests
{
    /// <summary>
    /// Sets the machine up the way the console and the installer leave it (the two registry
    /// values, the data folder holding the empty database, the program's Temp folder) and opens the
    /// data service with the host's own WCF settings. Under Mono the machine registry is the file
    /// tree named by MONO_REGISTRY_PATH, here a folder of the test's own; the tests need
    /// MONO_IOMAP=all like the service, whose paths are written with backslashes.
    /// </summary>
    public sealed class AlertServiceFixture : IDisposable
    {
        public AlertServiceFixture()
        {
            string root = Path.Combine(Path.GetTempPath(), "alert-services-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));

            this.DataPath = Path.Combine(root, "Data");
            Directory.CreateDirectory(this.DataPath);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalviria\Alert"))
            {
                key.SetValue("DatabasePath", this.DataPath);
                key.SetValue("ConnectionString", "Data Source={0}/Alert.s3db;Enlist=False");
            }

            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sys", "Alert.s3db"), Path.Combine(this.DataPath, "Alert.s3db"));
            Directory.CreateDirectory(Path.Combine(this.DataPath, "Documents"));
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, "Temp"));

            this.host = new ServiceHost(typeof(AlertDataService));
            this.host.Open();
            this.Url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
        }

        private readonly ServiceHost host;

        public string DataPath { get; private set; }

        public string Url { get; private set; }

        public T Call<T>(Func<IDataService, T> call)
        {
            T result = default(T);
            ServiceHelper<IDataService>.Call(service => result = call(service), this.Url);
            return result;
        }

        public void Call(Action<IDataService> call)
        {
            ServiceHelper<IDataService>.Call(call, this.Url);
        }

        /// <summary>
        /// Writes the RTF body of an alert where the console puts it and returns its file name.
        /// </summary>
        public string WriteDocument(string text)
        {
            string fileName = Guid.NewGuid().ToString("N") + ".rtf";
            File.WriteAllText(Path.Combine(this.DataPath, "Documents", fileName),
                @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 " + text +
                @"\par {\pict\pngblip\picw1\pich1\picwgoal15\pichgoal15 89504e470d0a1a0a0000000d4948445200000001000000010802000000907753de0000000c49444154789c63f8cfc0000003010100c9fe92ef0000000049454e44ae426082}}");
            return fileName;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
            this.host.Close();
        }
    }

    [CollectionDefinition("alert service")]
    public class AlertServiceCollection : ICollectionFixture<AlertServiceFixture>
    {
    }
}
