// Stand-in: the Google OAuth2 authenticator and native-application client that ZalviriaBARCloud calls. Google
// sign-in is not rebuilt: this plain stand-in issues tokens locally (refresh token from GOOGLEDRIVE_STUB_REFRESH_TOKEN,
// see LocalDriveSettings.cs) and the local drive accepts only access tokens it issued. Not Google code.
using System;
using System.Collections.Generic;
using System.Net;
using global::DotNetOpenAuth.Messaging;
using global::DotNetOpenAuth.OAuth2;

namespace Google.Apis.Authentication
{
    /// <summary>Adds credentials to a request.</summary>
    public interface IAuthenticator
    {
        void ApplyAuthenticationToRequest(HttpWebRequest request);
    }
}

namespace Google.Apis.Authentication.OAuth2
{
    /// <summary>Gets an authorization from its provider on first use and sends its access token as a bearer token.</summary>
    public class OAuth2Authenticator<TClient> : IAuthenticator
    {
        private readonly TClient client;
        private readonly Func<TClient, IAuthorizationState> authProvider;

        public OAuth2Authenticator(TClient client, Func<TClient, IAuthorizationState> authProvider)
        {
            this.client = client;
            this.authProvider = authProvider;
        }

        /// <summary>Null until the first request.</summary>
        public IAuthorizationState State { get; private set; }

        public void ApplyAuthenticationToRequest(HttpWebRequest request)
        {
            if (State == null)
            {
                State = authProvider(client);
            }
            if (State == null || string.IsNullOrEmpty(State.AccessToken))
            {
                throw new ProtocolException("No access token was authorized.");
            }
            request.Headers[HttpRequestHeader.Authorization] = "Bearer " + State.AccessToken;
        }
    }

    public static class GoogleAuthenticationServer
    {
        /// <summary>The stand-in's sign-in page and token route on the local endpoint.</summary>
        public static AuthorizationServerDescription Description
        {
            get
            {
                string address = Google.Apis.Drive.v2.LocalDriveServer.BaseAddress;
                return new AuthorizationServerDescription
                {
                    AuthorizationEndpoint = new Uri(address + "auth"),
                    TokenEndpoint = new Uri(address + "token")
                };
            }
        }
    }

    /// <summary>Tokens and codes the sign-in stand-in has handed out in this process.</summary>
    internal static class LocalSignIn
    {
        private static readonly HashSet<string> accessTokens = new HashSet<string>();
        private static readonly HashSet<string> codes = new HashSet<string>();

        private static string Issue(HashSet<string> issued)
        {
            string value = Guid.NewGuid().ToString("N");
            lock (issued)
            {
                issued.Add(value);
            }
            return value;
        }

        public static string IssueAccessToken()
        {
            return Issue(accessTokens);
        }

        public static bool IsAccessToken(string token)
        {
            lock (accessTokens)
            {
                return token != null && accessTokens.Contains(token);
            }
        }

        public static string IssueCode()
        {
            return Issue(codes);
        }

        public static bool RedeemCode(string code)
        {
            lock (codes)
            {
                return code != null && codes.Remove(code.Trim());
            }
        }

        /// <summary>A fresh access token for the configured refresh token; anything else is refused.</summary>
        public static string Refresh(string refreshToken)
        {
            if (string.IsNullOrEmpty(refreshToken) || refreshToken != Google.Apis.Drive.v2.LocalDriveSettings.RefreshToken)
            {
                throw new ProtocolException("invalid_grant: unknown refresh token.");
            }
            return IssueAccessToken();
        }
    }
}

namespace Google.Apis.Authentication.OAuth2.DotNetOpenAuth
{
    /// <summary>The OAuth2 client of an installed application (sign-in stand-in).</summary>
    public class NativeApplicationClient : UserAgentClient
    {
        /// <summary>The redirect that shows the code to the user instead of calling back.</summary>
        public static readonly string OutOfBandCallbackUrl = "urn:ietf:wg:oauth:2.0:oob";

        public NativeApplicationClient(AuthorizationServerDescription authorizationServer)
            : base(authorizationServer)
        {
        }

        /// <summary>The sign-in page address for this client, scopes and callback.</summary>
        public Uri RequestUserAuthorization(IAuthorizationState authorization)
        {
            string query = string.Format("?response_type=code&client_id={0}&redirect_uri={1}&scope={2}",
                Uri.EscapeDataString(ClientIdentifier ?? string.Empty),
                Uri.EscapeDataString(authorization.Callback == null ? OutOfBandCallbackUrl : authorization.Callback.ToString()),
                Uri.EscapeDataString(string.Join(" ", authorization.Scope)));
            return new Uri(AuthorizationServer.AuthorizationEndpoint + query);
        }

        /// <summary>Exchanges a code shown by the sign-in page for the configured refresh token and an access token.</summary>
        public IAuthorizationState ProcessUserAuthorization(string authCode, IAuthorizationState authorization)
        {
            if (!LocalSignIn.RedeemCode(authCode))
            {
                throw new ProtocolException("invalid_grant: unknown authorization code.");
            }
            authorization.RefreshToken = Google.Apis.Drive.v2.LocalDriveSettings.RefreshToken;
            authorization.AccessToken = LocalSignIn.IssueAccessToken();
            return authorization;
        }

        /// <summary>Gets a new access token for the state's refresh token.</summary>
        public bool RefreshToken(IAuthorizationState authorization)
        {
            authorization.AccessToken = LocalSignIn.Refresh(authorization.RefreshToken);
            return true;
        }
    }
}
