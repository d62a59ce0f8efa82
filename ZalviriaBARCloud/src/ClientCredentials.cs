/*
 * Static OAuth client settings. The ID and secret are sent with each token refresh. The scopes ask
 * for Drive file access, the account email and basic profile data.
 */
namespace Zalviria.BAR.Cloud
{
    internal class ClientCredentials
    {
        public static readonly string CLIENT_ID = "YOUR_CLIENT_ID";
        public static readonly string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
        public static readonly string[] SCOPES = new[]
                                               {
                                                        "https://www.googleapis.com/auth/drive",         // file ops
                                                        "https://www.googleapis.com/auth/userinfo.email",   // email
                                                        "https://www.googleapis.com/auth/userinfo.profile" // basic profile info            
                                                    };
        public static readonly string REDIRECT_URI = "urn:ietf:wg:oauth:2.0:oob";
    }
}
