// Stand-in: the DotNetOpenAuth OAuth2 types that ZalviriaBARCloud names (authorization state, client base,
// server description, protocol error). Plain data holders for the sign-in stand-in; not DotNetOpenAuth code.
using System;
using System.Collections.Generic;

namespace DotNetOpenAuth.OAuth2
{
    /// <summary>Tokens and callback of one authorization.</summary>
    public interface IAuthorizationState
    {
        Uri Callback { get; set; }
        string RefreshToken { get; set; }
        string AccessToken { get; set; }
        HashSet<string> Scope { get; }
    }

    public class AuthorizationState : IAuthorizationState
    {
        public AuthorizationState()
            : this(null)
        {
        }

        public AuthorizationState(IEnumerable<string> scopes)
        {
            Scope = scopes == null ? new HashSet<string>() : new HashSet<string>(scopes);
        }

        public Uri Callback { get; set; }
        public string RefreshToken { get; set; }
        public string AccessToken { get; set; }
        public HashSet<string> Scope { get; private set; }
    }

    /// <summary>Where the sign-in page and the token endpoint are.</summary>
    public class AuthorizationServerDescription
    {
        public Uri AuthorizationEndpoint { get; set; }
        public Uri TokenEndpoint { get; set; }
    }

    /// <summary>An OAuth2 client of an installed application.</summary>
    public class UserAgentClient
    {
        public UserAgentClient(AuthorizationServerDescription authorizationServer)
        {
            AuthorizationServer = authorizationServer;
        }

        public AuthorizationServerDescription AuthorizationServer { get; private set; }
        public string ClientIdentifier { get; set; }
        public string ClientSecret { get; set; }
    }
}

namespace DotNetOpenAuth.Messaging
{
    /// <summary>The authorization server refused a request (for example an unknown refresh token).</summary>
    public class ProtocolException : Exception
    {
        public ProtocolException(string message)
            : base(message)
        {
        }
    }
}
