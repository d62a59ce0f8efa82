// Stand-in: the HTTP endpoint of the local Google Drive replacement, on 127.0.0.1 (port: GOOGLEDRIVE_STUB_PORT,
// else a free one). It serves what the callers fetch over HTTP themselves:
//   GET  download/<id>                 the file's bytes, for a bearer access token the sign-in stand-in issued
//   GET  auth?...                      the sign-in stand-in's page: shows a one-time code to type at the prompt
//   POST token (refresh_token=...)     {"access_token": ...} for the configured refresh token
//   GET  userinfo?access_token=...     {"email": GOOGLEDRIVE_STUB_EMAIL}
// Not Google code.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Google.Apis.Authentication.OAuth2;

namespace Google.Apis.Drive.v2
{
    internal static class LocalDriveServer
    {
        private static readonly object sync = new object();
        private static HttpListener listener;
        private static string baseAddress;

        /// <summary>"http://127.0.0.1:port/"; the endpoint starts on first use.</summary>
        public static string BaseAddress
        {
            get
            {
                lock (sync)
                {
                    if (listener == null)
                    {
                        int port = LocalDriveSettings.Port;
                        if (port == 0)
                        {
                            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                            probe.Start();
                            port = ((IPEndPoint)probe.LocalEndpoint).Port;
                            probe.Stop();
                        }
                        baseAddress = "http://127.0.0.1:" + port + "/";
                        listener = new HttpListener();
                        listener.Prefixes.Add(baseAddress);
                        listener.Start();
                        new Thread(Serve) { IsBackground = true, Name = "Local drive endpoint" }.Start();
                    }
                    return baseAddress;
                }
            }
        }

        private static void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath.Trim('/');
                if (path.StartsWith("download/") && context.Request.HttpMethod == "GET")
                {
                    string header = context.Request.Headers["Authorization"] ?? string.Empty;
                    if (!header.StartsWith("Bearer ") || !LocalSignIn.IsAccessToken(header.Substring(7)))
                    {
                        Send(response, 401, "text/plain", "Login Required");
                        return;
                    }
                    byte[] data;
                    try
                    {
                        data = LocalDrive.Read(path.Substring("download/".Length));
                    }
                    catch (System.IO.FileNotFoundException ex)
                    {
                        Send(response, 404, "text/plain", ex.Message);
                        return;
                    }
                    response.StatusCode = 200;
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                    response.Close();
                }
                else if (path == "auth")
                {
                    // The code appears at once, with no account choice or consent step as on
                    // Google's sign-in page.
                    Send(response, 200, "text/html", "<html><body><p>Local drive stand-in sign-in. Authorization code:</p><p><b>"
                        + LocalSignIn.IssueCode() + "</b></p></body></html>");
                }
                else if (path == "token" && context.Request.HttpMethod == "POST")
                {
                    string form;
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(context.Request.InputStream))
                    {
                        form = reader.ReadToEnd();
                    }
                    string accessToken;
                    try
                    {
                        accessToken = LocalSignIn.Refresh(HttpUtility.ParseQueryString(form)["refresh_token"]);
                    }
                    catch (global::DotNetOpenAuth.Messaging.ProtocolException)
                    {
                        Send(response, 400, "application/json", "{\"error\":\"invalid_grant\"}");
                        return;
                    }
                    // expires_in is sent as a JSON string here, whereas Google's token endpoint
                    // gives it as a number.
                    Send(response, 200, "application/json",
                        "{\"access_token\":\"" + accessToken + "\",\"token_type\":\"Bearer\",\"expires_in\":\"3600\"}");
                }
                else if (path == "userinfo" && LocalSignIn.IsAccessToken(context.Request.QueryString["access_token"]))
                {
                    // Only the e-mail is answered; Google's user-info route also returns other
                    // fields, such as the account id.
                    Send(response, 200, "application/json",
                        "{\"email\":\"" + HttpUtility.JavaScriptStringEncode(LocalDriveSettings.Email) + "\"}");
                }
                else
                {
                    Send(response, path == "userinfo" ? 401 : 404, "text/plain", "Not found");
                }
            }
            catch (Exception ex)
            {
                Send(response, 500, "text/plain", ex.Message);
            }
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, string body)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                response.StatusCode = status;
                response.ContentType = contentType + "; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception)
            {
                // The caller went away.
            }
        }
    }
}
