using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using Zalviria.BAR.Common.Caching;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Services;
using Zalviria.BAR.Services;
using Zalviria.BAR.Services.BAL;
using Zalviria.Win.Core.Services;

namespace ZalviriaBARServices.Tests
{
    /// <summary>
    /// Sets the machine up the way the installer and the console leave it (the two registry values,
    /// the data folder, the saved settings) and opens the data service with the host's own WCF
    /// settings. Under Mono the machine registry is the file tree named by MONO_REGISTRY_PATH, here
    /// a folder of the test's own. Local servers: FTP (Debian python3-pyftpdlib), SMTP with STARTTLS
    /// (python3-aiosmtpd, certificate made with openssl) and the Google Drive replacement
    /// (stubs/GoogleDrive). The tests need MONO_IOMAP=all like the service, whose paths are written
    /// with backslashes.
    /// </summary>
    public sealed class BARServiceFixture : IDisposable
    {
        public const string RefreshToken = "bar-test-refresh-token";
        public const string FtpUser = "bar";
        public const string FtpPassword = "secret";
        public const string Sender = "backup@example.com";

        private readonly ServiceHost host;
        private readonly List<Process> servers = new List<Process>();

        public BARServiceFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "bar-services-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));

            DataPath = Path.Combine(Root, "Data");
            Directory.CreateDirectory(DataPath);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalviria\BAR"))
            {
                key.SetValue("DatabasePath", DataPath);
                key.SetValue("ConnectionString", "Data Source={0}/BAR.s3db;Enlist=False");
                key.SetValue("Product", "BAR Test");
            }

            DrivePath = Path.Combine(Root, "drive");
            Directory.CreateDirectory(DrivePath);
            Environment.SetEnvironmentVariable("GOOGLEDRIVE_STUB_ROOT", DrivePath);
            Environment.SetEnvironmentVariable("GOOGLEDRIVE_STUB_REFRESH_TOKEN", RefreshToken);

            FtpRoot = Path.Combine(Root, "ftp");
            Directory.CreateDirectory(FtpRoot);
            FtpServer = "127.0.0.1:" + StartFtpServer();

            MailPath = Path.Combine(Root, "mail");
            SmtpPort = StartSmtpServer();
            // The service always asks the SMTP server for TLS; the local server's certificate is
            // self-made, so this test process trusts it.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, ch, e) => true;

            host = new ServiceHost(typeof(BARDataService));
            host.Open();
            Url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);

            TempPath = Path.Combine(Root, "Temp");
            Call(s => s.SaveSetting(new ESettings
            {
                TempFolderPath = TempPath,
                FtpFileSize = 1,
                EmailFileSize = 1,
                GoogleFileSize = 1,
                FtpFileChunkSize = 64,
                GoogleFileChunkSize = 64
            }));
        }

        public string Root { get; private set; }

        public string DataPath { get; private set; }

        public string TempPath { get; private set; }

        public string DrivePath { get; private set; }

        public string FtpRoot { get; private set; }

        public string FtpServer { get; private set; }

        public string MailPath { get; private set; }

        public int SmtpPort { get; private set; }

        public string Url { get; private set; }

        public T Call<T>(Func<IDataServices, T> call)
        {
            T result = default(T);
            ServiceHelper<IDataServices>.Call(service => result = call(service), Url);
            return result;
        }

        public void Call(Action<IDataServices> call)
        {
            ServiceHelper<IDataServices>.Call(call, Url);
        }

        /// <summary>
        /// A folder of its own under the test root.
        /// </summary>
        public string NewFolder(string name)
        {
            string path = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(path);
            return path;
        }

        public static byte[] RandomBytes(int size, int seed)
        {
            byte[] bytes = new byte[size];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        /// <summary>
        /// The SMTP account the sets send with (saved once).
        /// </summary>
        public void EnsureSmtpAccount()
        {
            if (!Call(s => s.IsMailExist(Sender)))
            {
                Call(s => s.SaveSMTPConfiguration(new ESmtpConfiguration { Name = "Backups", Email = Sender, Password = "pw", Server = "127.0.0.1", Port = SmtpPort, UseSSL = true }));
            }
        }

        /// <summary>
        /// The mails the SMTP server has received so far.
        /// </summary>
        public string[] Mails()
        {
            string folder = Path.Combine(MailPath, "new");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(File.ReadAllText).ToArray() : new string[0];
        }

        /// <summary>
        /// Saves the set through the data service, queues it the way the backup maker does once the
        /// licence has passed, lets the backup sender pick the queue (one timer tick of its adapter)
        /// and returns the history row the run leaves.
        /// </summary>
        public EHistory RunBackup(EBackupSet backupSet)
        {
            if (backupSet.ID == 0)
            {
                backupSet.ID = Call(s => s.SaveBackupSet(backupSet));
            }

            int runs = BackupHistory(backupSet.ID).Count;
            using (QueueDetail queue = new QueueDetail())
            {
                queue.Save(new EQueueDetail
                {
                    SetID = backupSet.ID,
                    ActionType = (byte)ActionType.Backup,
                    SourceType = (byte)backupSet.Source.SourceType,
                    SourceLocation = backupSet.Source.SourcePath,
                    DestinationType = (byte)backupSet.Destination.DestinationType,
                    DestinationLocation = backupSet.Destination.DestinationPath,
                    Status = (byte)QueueStatus.Pending,
                    TriggerType = (byte)TriggerType.Manual,
                    StartedOn = DateTime.Now
                });
            }

            new BackupSenderService().PickBackupSetFromQueue();
            WaitFor(() => BackupHistory(backupSet.ID).Count > runs, 120);
            return BackupHistory(backupSet.ID).OrderBy(h => h.ID).Last();
        }

        /// <summary>
        /// As RunBackup, for a restore set and the restore sender.
        /// </summary>
        public EHistory RunRestore(ERestoreSet restoreSet)
        {
            restoreSet.ID = Call(s => s.SaveRestoreSet(restoreSet));
            using (QueueDetail queue = new QueueDetail())
            {
                queue.Save(new EQueueDetail
                {
                    SetID = restoreSet.ID,
                    ActionType = (byte)ActionType.Restore,
                    SourceType = (byte)restoreSet.Source.SourceType,
                    SourceLocation = restoreSet.Source.SourcePath,
                    DestinationType = (byte)restoreSet.Destination.DestinationType,
                    DestinationLocation = restoreSet.Destination.DestinationPath,
                    Status = (byte)QueueStatus.Pending,
                    TriggerType = (byte)TriggerType.Manual,
                    StartedOn = DateTime.Now
                });
            }

            new RestoreSenderService().SendRestoreSetFromQueueProcess();
            Func<List<EHistory>> history = () => Call(s => s.ListHistoryByAction(ActionType.Restore, DateTime.Today, DateTime.Today)).Where(h => h.SetID == restoreSet.ID).ToList();
            WaitFor(() => history().Count > 0, 120);
            return history().Single();
        }

        public List<EHistory> BackupHistory(long setID)
        {
            return Call(s => s.ListHistoryByAction(ActionType.Backup, DateTime.Today, DateTime.Today)).Where(h => h.SetID == setID).ToList();
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(250);
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private int StartFtpServer()
        {
            int port = FreePort();
            // Mono's FtpWebRequest sends SIZE without switching to binary first, so the sessions
            // start in binary mode.
            Start("-c \"" + string.Join("; ",
                "from pyftpdlib.authorizers import DummyAuthorizer",
                "from pyftpdlib.handlers import FTPHandler",
                "from pyftpdlib.servers import FTPServer",
                "a = DummyAuthorizer()",
                "a.add_user('" + FtpUser + "', '" + FtpPassword + "', r'" + FtpRoot + "', perm='elradfmw')",
                "H = type('H', (FTPHandler,), {'authorizer': a, 'on_connect': lambda self: setattr(self, '_current_type', 'i')})",
                "FTPServer(('127.0.0.1', " + port + "), H).serve_forever()") + "\"", port);
            return port;
        }

        private int StartSmtpServer()
        {
            int port = FreePort();
            string cert = Path.Combine(Root, "smtp.pem");
            string key = Path.Combine(Root, "smtp.key");
            using (Process openssl = Process.Start(new ProcessStartInfo("openssl",
                "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=localhost -keyout " + key + " -out " + cert)
            { UseShellExecute = false, RedirectStandardError = true }))
            {
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
            }

            // STARTTLS is required, as the service always asks for it; Mono's TLS client offers only
            // older signature algorithms, hence the lowered security level. Any login is accepted and
            // every mail is kept in a maildir.
            Start("-c \"" + string.Join("; ",
                "import ssl, time",
                "from aiosmtpd.controller import Controller",
                "from aiosmtpd.handlers import Mailbox",
                "from aiosmtpd.smtp import AuthResult",
                "ctx = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)",
                "ctx.load_cert_chain(r'" + cert + "', r'" + key + "')",
                "ctx.set_ciphers('DEFAULT:@SECLEVEL=0')",
                "Controller(Mailbox(r'" + MailPath + "'), hostname='127.0.0.1', port=" + port + ", tls_context=ctx, require_starttls=True, authenticator=lambda *a: AuthResult(success=True)).start()",
                "time.sleep(86400)") + "\"", port);
            return port;
        }

        private void Start(string arguments, int port)
        {
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            servers.Add(server);

            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) { return; }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("A local server did not start: python3 " + arguments);
        }

        public void Dispose()
        {
            host.Close();
            foreach (Process server in servers)
            {
                if (!server.HasExited) server.Kill();
                server.WaitForExit();
            }
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("bar service")]
    public class BARServiceCollection : ICollectionFixture<BARServiceFixture>
    {
    }
}
