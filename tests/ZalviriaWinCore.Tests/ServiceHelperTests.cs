/*
 * Runs real WCF calls through ServiceHelper<T> against a self-hosted echo service on a loopback
 * port, checking that results come back and faults pass through. It also checks that calling an
 * address with no listener fails.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;
using Zalviria.Win.Core.Services;

namespace Zalviria.Win.Core.Tests
{
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEchoService
    {
        public string Echo(string text)
        {
            // Gives the test a way to make the service raise a SOAP fault on demand.
            if (text == "fail") throw new FaultException("refused");
            return "echo:" + text;
        }
    }

    public class ServiceHelperTests
    {
        /// <summary>
        /// Port 0 lets the OS pick an unused port; the listener is stopped again so the service
        /// host can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void CallsTheServiceAndPassesFaultsOn()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/Echo";
            var host = new ServiceHost(typeof(EchoService), new Uri(url));
            // The empty relative address puts the endpoint at the base URL itself, which is the
            // URL the client calls.
            host.AddServiceEndpoint(typeof(IEchoService), new BasicHttpBinding { TransferMode = TransferMode.Streamed }, "");
            host.Open();
            try
            {
                string reply = null;
                // The lambda captures reply, since Call gives the caller no return value.
                ServiceHelper<IEchoService>.Call(service => reply = service.Echo("hi"), url);
                Assert.Equal("echo:hi", reply);

                // The service's fault must reach the caller as a FaultException rather than being
                // swallowed by ServiceHelper.
                Assert.Throws<FaultException>(() => ServiceHelper<IEchoService>.Call(service => service.Echo("fail"), url));
            }
            finally
            {
                // Closing in finally frees the port even when an assertion fails.
                host.Close();
            }
        }

        [Fact]
        public void NoServiceGivesACommunicationError()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/Echo";

            // ThrowsAny also accepts subclasses such as EndpointNotFoundException, since nothing
            // listens on this port.
            Assert.ThrowsAny<CommunicationException>(() => ServiceHelper<IEchoService>.Call(service => service.Echo("hi"), url, 1));
        }
    }
}
