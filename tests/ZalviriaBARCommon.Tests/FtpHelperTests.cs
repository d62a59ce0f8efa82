/*
 * Starts a real FTP server as a child process on a free loopback port, rooted in a temp folder of
 * its own. It checks that a date-wise FtpHelper upload lands in the expected folder layout. It
 * also checks that GetLastUpdatedFile then picks that upload over an older run and a folder with
 * no date. The constructor waits until the server accepts connections. Dispose stops the process
 * before deleting the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;

namespace Zalviria.BAR.Common.Tests
{
    /// <summary>
    /// Runs against a local FTP server (Debian package python3-pyftpdlib) that the test starts on
    /// 127.0.0.1 with its root in a temp folder.
    /// </summary>
    public class FtpHelperTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so repeated runs never share an FTP root.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "barftp-" + Guid.NewGuid().ToString("N"));
        private readonly string root;
        /// <summary>
        /// Host and port joined by a colon, the form FTPServer takes in both the backup and the
        /// restore set.
        /// </summary>
        private readonly string server;
        private readonly Process ftp;

        public FtpHelperTests()
        {
            root = Path.Combine(work, "root");
            Directory.CreateDirectory(Path.Combine(root, "backups"));

            // Binding port 0 lets the operating system choose a free port; the listener is stopped
            // again so the server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = "127.0.0.1:" + port;

            // Mono's FtpWebRequest sends SIZE without switching to binary first, so the sessions
            // start in binary mode, which the servers the program meets on Windows accept too.
            ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-c \"" + string.Join("; ",
                "from pyftpdlib.authorizers import DummyAuthorizer",
                "from pyftpdlib.handlers import FTPHandler",
                "from pyftpdlib.servers import FTPServer",
                "a = DummyAuthorizer()",
                "a.add_user('bar', 'secret', r'" + root + "', perm='elradfmw')",
                "H = type('H', (FTPHandler,), {'authorizer': a, 'on_connect': lambda self: setattr(self, '_current_type', 'i')})",
                "FTPServer(('127.0.0.1', " + port + "), H).serve_forever()") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            // Both outputs are read asynchronously, so the child's pipes keep draining and it
            // cannot stall on a full buffer.
            ftp.BeginErrorReadLine();
            ftp.BeginOutputReadLine();

            // Up to 100 attempts 100 ms apart, about ten seconds, until a connection succeeds.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A successful connect shows the server is listening; return ends the
                    // constructor.
                    using (new TcpClient("127.0.0.1", port)) { return; }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("The FTP server (python3-pyftpdlib) did not start.");
        }

        public void Dispose()
        {
            // Kill only a running process; WaitForExit then ensures it has ended before its root
            // is deleted.
            if (!ftp.HasExited) ftp.Kill();
            ftp.WaitForExit();
            Directory.Delete(work, true);
        }

        [Fact]
        public void DateWiseUploadIsFoundAgainByTheRestore()
        {
            // An older run of the same company, which the restore must pass over.
            string older = Path.Combine(root, "backups", "2023-12-31-23-00-00", "COMP0001");
            Directory.CreateDirectory(older);
            // Distinct content, so a wrong pick shows in the final assertion.
            File.WriteAllText(Path.Combine(older, "COMP0001.Bar"), "older");
            // A folder whose name is no date, which the restore must skip.
            Directory.CreateDirectory(Path.Combine(root, "backups", "2024-old"));

            // The name holds the company code, a run stamp and a trailing number; the upload
            // stores it as the company code plus .Bar.
            string zip = Path.Combine(work, "COMP0001-2024-01-02-10-20-30-123.Bar");
            File.WriteAllText(zip, "newest archive");
            var backupSet = new EBackupSet
            {
                Source = new EBackupSource { SourceType = BackupSource.Busy },
                Destination = new EBackupDestination
                {
                    DestinationType = BackupDestination.FTP,
                    FTPServer = server,
                    FTPUsername = "bar",
                    FTPPassword = "secret",
                    FTPFolder = "/backups",
                    FileStructure = FileStructure.Date_Wise_Folder
                }
            };

            // The explicit run time gives the run folder its name.
            Assert.True(FtpHelper.Upload(backupSet, zip, new ESettings(), new DateTime(2024, 1, 2, 10, 20, 30)));

            // The run gets a folder named by its time, and each company a folder inside it.
            string uploaded = Path.Combine(root, "backups", "2024-01-02-10-20-30", "COMP0001", "COMP0001.Bar");
            Assert.Equal("newest archive", File.ReadAllText(uploaded));

            var restoreSet = new ERestoreSet
            {
                Source = new ERestoreSource
                {
                    SourceType = RestoreSource.FTP,
                    FTPServer = server,
                    FTPUsername = "bar",
                    FTPPassword = "secret",
                    FTPFolder = "/backups",
                    FileStructure = FileStructure.Date_Wise_Folder,
                    SourceFilePattern = "COMP0001"
                }
            };
            string temp = Path.Combine(work, "temp");
            Directory.CreateDirectory(temp);

            string downloaded;
            // Must choose the newest date folder, skip the folder with no date and return the
            // uploaded content.
            Assert.True(FtpHelper.GetLastUpdatedFile(restoreSet, temp, out downloaded));
            Assert.Equal("newest archive", File.ReadAllText(downloaded));
        }
    }
}
