/*
 * Posts an activation request to a server and returns the XML reply, setting the URL, content
 * type, method and timeout on the inherited request settings before each send.
 */
using Zalviria.Win.Core.Communication;
using System.Xml;

namespace Zalviria.BAR.Common.Communication
{
    /// <summary>
    /// Posts activation requests to a licence web server through WebBase.
    /// </summary>
    public class WebCommunicator : WebBase
    {
        private const string ACTIVATION_URL = "{0}/Handlers/ActivationHandler.ashx";

        public WebCommunicator(string server)
        {
            Server = server;
        }

        public string Server { get; set; }

        public override XmlDocument Activate(string request)
        {
            this.Url = string.Format(ACTIVATION_URL, Server);
            this.ContentType = "application/x-www-form-urlencoded";
            this.Method = "POST";
            this.Timeout = 60000;
            return base.SendReuest(request);
        }
    }
}
