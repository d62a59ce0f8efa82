/*
 * Looks up an account's email address from a stored refresh token in two HTTP steps. First, a
 * form-encoded POST trades the refresh token and the client credentials for an access token. Then
 * a GET to the user info endpoint with that token returns JSON whose email field is read.
 * GetEmailAddress is the only public entry and runs the two private calls in that order.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Zalviria.BAR.Cloud
{
    internal class AccountManager
    {
        private static String GoogleOAuthApi
        {
            get { return Utilities.GoogleOAuthApi; }
        }

        private static String GoogleUserInfoApi
        {
            get { return Utilities.GoogleUserInfoApi; }
        }

        /// <summary>
        /// The three placeholders are filled in order with client ID, client secret and refresh
        /// token.
        /// </summary>
        private static String GoogleAccessTokenQuery
        {
            get
            {
                return "client_id={0}&client_secret={1}&refresh_token={2}&grant_type=refresh_token";
            }
        }


        /// <summary>
        /// Returns the access token only on a 200 response, and an empty string for any other
        /// success status. Failing statuses come out as a WebException from GetResponse.
        /// </summary>
        private static String GetAccessToken(String refreshToken)
        {
            string query = String.Format(GoogleAccessTokenQuery,
                ClientCredentials.CLIENT_ID,
                ClientCredentials.CLIENT_SECRET,
                refreshToken);

            WebRequest webrequest = WebRequest.Create(GoogleOAuthApi);
            webrequest.Method = "POST";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(query);

            webrequest.ContentType = "application/x-www-form-urlencoded";
            webrequest.ContentLength = bytes.Length;
            using (Stream ers = webrequest.GetRequestStream())
            {
                ers.Write(bytes, 0, bytes.Length);
                // The body must be fully written and the stream closed before GetResponse, which
                // is called while still inside this using block.
                ers.Close();

                using (HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            String output = reader.ReadToEnd();
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                Token token = JsonConvert.DeserializeObject<Token>(output);
                                return token.access_token;
                            }
                        }
                    }
                }
            }

            return String.Empty;
        }

        private static String GetAccountEmail(String accessToken)
        {
            // The user info address is a format string whose {0} receives the access token, so the
            // token is carried in the URL.
            string url = String.Format(GoogleUserInfoApi, accessToken);
            var webRequest = WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        String output = reader.ReadToEnd();
                        dynamic content = Newtonsoft.Json.Linq.JObject.Parse(output);
                        // A reply without an email field yields an empty string rather than null.
                        if (content["email"] == null)
                        {
                            return String.Empty;
                        }
                        String email = (String)content["email"];
                        return email;
                    }
                }
            }
        }

        /// <summary>
        /// If either request throws, the exception's message is returned in place of the address. A
        /// caller therefore gets a string either way and cannot tell an error text from an email by
        /// type.
        /// </summary>
        public static String GetEmailAddress(String refreshToken)
        {
            String email = String.Empty;
            try
            {
                String accessToken = GetAccessToken(refreshToken);
                email = GetAccountEmail(accessToken);
            }
            catch (Exception ex)
            {
                email = ex.Message;
            }
            return email;
        }
    }
}
