using DotNetOpenAuth.OAuth2;

namespace Zalviria.BAR.Cloud
{
    /// <summary>
    /// Represents an native authorization flow.
    /// </summary>
    interface INativeAuthorizationFlow
    {
        /// <summary>
        /// Retrieves an authorization.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="authorizationState">State of the authorization.</param>
        /// <returns>The authorization.</returns>
        string RetrieveAuthorization(UserAgentClient client, IAuthorizationState authorizationState);
    }
}
