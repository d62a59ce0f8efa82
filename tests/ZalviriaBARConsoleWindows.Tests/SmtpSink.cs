/*
 * Fakes an SMTP server on a loopback port for the mail tests. The constructor opens the listener
 * on a free port and starts a background thread that serves one client at a time. It answers every
 * command with a success code, records each RCPT TO address and throws message bodies away.
 * Recipients hands out a copy of the addresses taken under a lock, and Dispose stops the listener,
 * which ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZalviriaBARConsoleWindows.Tests
{
    /// <summary>
    /// A loopback SMTP server for the tests: accepts every message and keeps its recipients.
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port; it is read back once the listener has started.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> recipients = new List<string>();

        public SmtpSink()
        {
            this.listener.Start();
            this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
            // A background thread, so a sink left running does not keep the test process alive.
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public List<string> Recipients
        {
            // The serving thread adds addresses, so the list is copied under the same lock.
            get { lock (this.recipients) return new List<string>(this.recipients); }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Connections are served one after another; the next is accepted only when
                    // this one ends.
                    using (TcpClient client = this.listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line.ToUpperInvariant();
                            // Matched in upper case, but the address is cut from the original
                            // line: "RCPT TO:<a@b>" loses 8 characters and its brackets, giving
                            // "a@b". The line is then answered by the 250 OK below.
                            if (command.StartsWith("RCPT TO:"))
                                lock (this.recipients) this.recipients.Add(line.Substring(8).Trim(' ', '<', '>'));

                            if (command.StartsWith("DATA"))
                            {
                                writer.WriteLine("354 go on");
                                // The body is read up to the lone "." line and dropped.
                                while ((line = reader.ReadLine()) != null && line != ".") { }
                                writer.WriteLine("250 queued");
                            }
                            else if (command.StartsWith("QUIT"))
                            {
                                writer.WriteLine("221 bye");
                                // Ends this connection only; the outer loop then waits for the
                                // next client.
                                break;
                            }
                            else
                            {
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            // Stopping the listener makes the pending accept throw, and Serve catches that to end
            // its thread.
            this.listener.Stop();
        }
    }
}
