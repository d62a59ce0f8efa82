/*
 * Tests WebCommunicator against a throwaway HttpListener on a free loopback port. Each test starts
 * the listener and queues ServeOnce to take exactly one request and record its path, method,
 * content type, Authorization header and body. It then makes the client call, awaits the record
 * and checks it alongside the reply the client parsed. The last test aims at a port with no
 * listener and expects a WebException.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Xunit;
using Zalviria.Alert.Common.Communication;

namespace Zalviria.Alert.Common.Tests
{
    public class WebCommunicatorTests
    {
        private class Received
        {
            public string Path, Method, ContentType, Authorization, Body;
        }

        /// <summary>
        /// Binding port 0 lets the system pick an unused loopback port, which is read back and
        /// released for the test's own listener or, in the last test, left with nothing listening.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Answers one request with the given reply and reports what it received.
        private static Task<Received> ServeOnce(HttpListener listener, string reply)
        {
            // The request is served on a pool thread because the client calls under test are
            // synchronous and return only once this reply has been written and closed.
            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                var received = new Received
                {
                    Path = context.Request.Url.AbsolutePath,
                    Method = context.Request.HttpMethod,
                    ContentType = context.Request.ContentType,
                    Authorization = context.Request.Headers["Authorization"]
                };
                using (var reader = new StreamReader(context.Request.InputStream))
                    received.Body = reader.ReadToEnd();
                // No status or content type is set, so the reply goes out as 200 with just the
                // given text.
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                return received;
            });
        }

        [Fact]
        public async Task ActivatePostsTheFormToTheActivationHandlerAndReadsTheXmlReply()
        {
            string server = "http://127.0.0.1:" + FreePort();
            using (var listener = new HttpListener())
            {
                // HttpListener prefixes must end with a slash, which the base URL passed to
                // WebCommunicator lacks.
                listener.Prefixes.Add(server + "/");
                listener.Start();
                Task<Received> served = ServeOnce(listener, "<License><Edition>Trial</Edition></License>");

                XmlDocument reply = new WebCommunicator(server).Activate("key=ABC&machine=M1");

                Received request = await served;
                Assert.Equal("/Handlers/ActivationHandler.ashx", request.Path);
                Assert.Equal("POST", request.Method);
                Assert.Equal("application/x-www-form-urlencoded", request.ContentType);
                Assert.Equal("key=ABC&machine=M1", request.Body);
                Assert.Equal("Trial", reply.SelectSingleNode("/License/Edition").InnerText);
            }
        }

        [Fact]
        public async Task WebRequestSendsJsonWithTheCredentialToTheLastUrl()
        {
            string server = "http://127.0.0.1:" + FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(server + "/");
                listener.Start();
                var communicator = new WebCommunicator(server);
                // The Activate exchange runs first because, per the test name, WebRequest sends to
                // the last URL used; the reply from this first round is not checked.
                Task<Received> first = ServeOnce(listener, "<ok/>");
                communicator.Activate("a=1");
                await first;

                Task<Received> served = ServeOnce(listener, "{\"status\":1}");
                string reply = communicator.WebRequest("{\"id\":7}", "Basic dTpw");

                Received request = await served;
                Assert.Equal("/Handlers/ActivationHandler.ashx", request.Path);
                Assert.Equal("application/json", request.ContentType);
                Assert.Equal("Basic dTpw", request.Authorization);
                Assert.Equal("{\"id\":7}", request.Body);
                Assert.Equal("{\"status\":1}", reply);
            }
        }

        [Fact]
        public void AnUnreachableServerRaisesAWebException()
        {
            // The port has just been released with nothing bound to it, so the connection is
            // refused.
            var communicator = new WebCommunicator("http://127.0.0.1:" + FreePort());
            Assert.Throws<WebException>(() => communicator.Activate("a=1"));
        }
    }
}
