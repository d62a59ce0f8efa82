/*
 * Runs a minimal SMTP server on a loopback port chosen by the OS. One background thread accepts
 * connections, and each client is served on its own background thread. A session records the MAIL
 * FROM and RCPT TO addresses and reads the DATA lines up to the lone dot into the current Mail. It
 * then stores that Mail in the shared list under a lock and starts a fresh one, so several
 * messages on one connection stay apart. Every other command gets 250 OK, so a client's EHLO sees
 * no extensions. Tests read Mails, a copy taken under the same lock, and Dispose stops the
 * listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZalviriaAlertServices.Tests
{
    /// <summary>
    /// A loopback SMTP server for the tests: accepts every message and keeps its envelope and
    /// text.
    /// </summary>
    public sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// One SMTP transaction: the envelope sender, every recipient in the order given, and the
        /// message text as received.
        /// </summary>
        public sealed class Mail
        {
            public string From;
            public List<string> To = new List<string>();
            public string Data;
        }

        private readonly TcpListener listener;
        private readonly List<Mail> mails = new List<Mail>();

        public SmtpListener()
        {
            // Port 0 lets the OS pick a free port, which is read back into Port after Start.
            this.listener = new TcpListener(IPAddress.Loopback, 0);
            this.listener.Start();
            this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
            new Thread(this.Accept) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public List<Mail> Mails
        {
            // Returns a snapshot, so callers can enumerate it while sessions keep adding to the
            // list.
            get { lock (this.mails) return new List<Mail>(this.mails); }
        }

        /// <summary>
        /// Stop makes AcceptTcpClient throw SocketException or ObjectDisposedException, and either
        /// one ends the loop quietly.
        /// </summary>
        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = this.listener.AcceptTcpClient();
                    new Thread(() => this.Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                Mail mail = new Mail();
                // The server greets first, since a client waits for the 220 before sending its
                // first command.
                writer.WriteLine("220 localhost");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Only this copy is upper-cased for matching, and addresses are cut from the
                    // original line. For "MAIL FROM:<x>" the 10 prefix characters are dropped and
                    // the brackets trimmed, which leaves x with its case kept.
                    string command = line.ToUpperInvariant();
                    if (command.StartsWith("MAIL FROM:"))
                        mail.From = line.Substring(10).Trim(' ', '<', '>');
                    else if (command.StartsWith("RCPT TO:"))
                        mail.To.Add(line.Substring(8).Trim(' ', '<', '>'));

                    // This check stands apart from the MAIL and RCPT branch above, so those lines
                    // fall through to the 250 OK reply below.
                    if (command.StartsWith("DATA"))
                    {
                        writer.WriteLine("354 go on");
                        StringBuilder data = new StringBuilder();
                        // Lines are copied as they come until the single "." line that ends the
                        // message.
                        while ((line = reader.ReadLine()) != null && line != ".")
                            data.AppendLine(line);
                        mail.Data = data.ToString();
                        lock (this.mails) this.mails.Add(mail);
                        // A new Mail is started so that the next transaction on this connection
                        // doesn't add to the stored one.
                        mail = new Mail();
                        writer.WriteLine("250 queued");
                    }
                    else if (command.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 bye");
                        // Returning disposes the client and both streams, which closes the
                        // connection.
                        return;
                    }
                    else
                    {
                        writer.WriteLine("250 OK");
                    }
                }
            }
        }

        public void Dispose()
        {
            this.listener.Stop();
        }
    }
}
