/*
 * Wraps WebBase to post requests: Activate sends a form-encoded POST to the activation handler
 * under Server, while WebRequest posts JSON with a credential.
 */
using Zalviria.Win.Core.Communication;
using System.Xml;

namespace Zalviria.Alert.Common.Communication
{
    public class WebCommunicator: WebBase
    {
        private const string ACTIVATION_URL = "{0}/Handlers/ActivationHandler.ashx";
        private string server;
        public WebCommunicator()
        {
            Server = string.Empty;
        }

        public WebCommunicator(string server)
        {
            Server = server;
        }
        
        public string Server
        {
            get { return server; }
            set { server = value; }
        }

       

        public override XmlDocument Activate(string request)
        {
            this.Url = string.Format(ACTIVATION_URL, Server);
            this.ContentType = "application/x-www-form-urlencoded";
            this.Method = "POST";
            this.Timeout = 60000;
            return base.SendReuest(request);
        }

        public string WebRequest(string request, string credential)
        {
            // Url and Timeout are not set here, so whatever an earlier call such as Activate left
            // on this instance is used.
            this.ContentType = "application/json";
            this.Method = "POST";
            return base.SendReuest(request, credential);
        }
    }
}
