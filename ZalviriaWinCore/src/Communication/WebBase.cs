using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Zalviria.Win.Core.Communication
{
    /// <summary>
    /// Sends a request body to Url over HTTP with the set method, content type and timeout, and
    /// reads the reply.
    /// </summary>
    public class WebBase
    {
        public WebBase()
        {
            Method = "POST";
            ContentType = "application/x-www-form-urlencoded";
            Timeout = 100000;
        }

        public string Url { get; set; }

        public string ContentType { get; set; }

        public string Method { get; set; }

        /// <summary>
        /// Milliseconds to wait for the reply.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Sends the activation request to Url and returns the XML reply.
        /// </summary>
        public virtual XmlDocument Activate(string request)
        {
            return SendReuest(request);
        }

        /// <summary>
        /// Sends the request and loads the reply as an XML document.
        /// </summary>
        public XmlDocument SendReuest(string request)
        {
            var document = new XmlDocument();
            document.LoadXml(Send(request, null));
            return document;
        }

        /// <summary>
        /// Sends the request with the credential as the Authorization header and returns the reply text.
        /// </summary>
        public string SendReuest(string request, string credential)
        {
            return Send(request, credential);
        }

        private string Send(string request, string credential)
        {
            var webRequest = (HttpWebRequest)WebRequest.Create(Url);
            webRequest.Method = Method;
            webRequest.ContentType = ContentType;
            webRequest.Timeout = Timeout;

            if (!string.IsNullOrEmpty(credential))
                webRequest.Headers[HttpRequestHeader.Authorization] = credential;

            byte[] body = Encoding.UTF8.GetBytes(request ?? string.Empty);
            webRequest.ContentLength = body.Length;

            using (Stream stream = webRequest.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }

            using (var response = (HttpWebResponse)webRequest.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
