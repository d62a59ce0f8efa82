/*
 * Tests TallyBase.LoadData against an HttpListener on a free loopback port, each listener
 * answering one request on a background task. One test checks that the request goes out as a POST
 * whose UTF-8 body arrives intact and that the reply comes back unchanged. The other checks that a
 * 500 status surfaces as a WebException.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Zalviria.Data.Tally.Tests
{
    public class TallyBaseTests
    {
        // Uses TallyBase the way the Tally data service does: the store URL is the connection string.
        private class TallyQuery : TallyBase
        {
            public TallyQuery(string url)
            {
                // LoadData takes the server URL from ConnectionString.
                ConnectionString = url;
            }

            public string Send(string xml)
            {
                // Gives the tests a way to call LoadData on the subclass.
                return LoadData(xml);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task LoadDataPostsTheRequestAsUtf8AndReturnsTheReply()
        {
            // HttpListener prefixes must end with a slash; the port is free when probed and is
            // then taken by the listener.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task<string> served = Task.Run(() =>
                {
                    // GetContext blocks until the single request arrives; the task returns the
                    // method and body so the test can check them after the call.
                    HttpListenerContext context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = context.Request.HttpMethod + " " + reader.ReadToEnd();
                    // Non-ASCII text in request and reply checks UTF-8 in both directions; the
                    // reply is compared as text, ü and bare & included.
                    byte[] reply = Encoding.UTF8.GetBytes("<ENVELOPE><COMPANY>Müller & Co</COMPANY></ENVELOPE>");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                    return body;
                });

                string xml;
                using (var query = new TallyQuery(url))
                    xml = query.Send("<ENVELOPE><REQUEST>Société</REQUEST></ENVELOPE>");

                // Awaited after Send returns, so the server task has finished reading the request.
                Assert.Equal("POST <ENVELOPE><REQUEST>Société</REQUEST></ENVELOPE>", await served);
                Assert.Equal("<ENVELOPE><COMPANY>Müller & Co</COMPANY></ENVELOPE>", xml);
            }
        }

        [Fact]
        public void AnErrorStatusFromTheServerIsRaised()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    // A 500 with an empty body; the listener task is not awaited, because the
                    // assertion only needs the client to throw.
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                });

                using (var query = new TallyQuery(url))
                    Assert.Throws<WebException>(() => query.Send("<ENVELOPE/>"));
            }
        }
    }
}
