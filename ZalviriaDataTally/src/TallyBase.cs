/*
 * Abstract base that keeps a connection string and uses it as the address for an HTTP POST,
 * returning the response body as text. Subclasses must set ConnectionString before calling
 * LoadData, which parses it as a Uri. Dispose follows the standard disposing pattern, guarded by a
 * flag.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace Zalviria.Data.Tally
{
    public abstract class TallyBase : IDisposable
    {
        /// <summary>
        /// Starts as null, so LoadData throws when building the Uri unless a subclass assigns it
        /// first.
        /// </summary>
        private string _connectionString;
        private bool disposed = false;

        #region Constructors
        public TallyBase()
        {
        }
        #endregion
        
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes any later Dispose call do nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                }
                this.disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #region Properties

        protected string ConnectionString
        {
            get
            {
                return this._connectionString;
            }
            set
            {
                this._connectionString = value;
            }
        }
        #endregion
        protected string LoadData(string postData)
        {
            Uri targetUrl = new Uri(this.ConnectionString);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(targetUrl);
            request.Method = "POST";
            request.ContentType = "";

            // The body is sent as UTF-8 bytes, so msg.Length is the byte count, not the character
            // count.
            byte[] msg = Encoding.UTF8.GetBytes(postData);

            Stream newStream = request.GetRequestStream();
            newStream.Write(msg, 0, msg.Length);
            newStream.Close();

            // GetResponse throws a WebException for error status codes, so only successful
            // responses reach the reader below.
            WebResponse response = request.GetResponse();
            string statusDescr = ((HttpWebResponse)response).StatusDescription.ToString();
            newStream = response.GetResponseStream();
            StreamReader sr = new StreamReader(newStream);
            string html = sr.ReadToEnd().ToString();
            response.Close();
            return html;
        }
    }
}
