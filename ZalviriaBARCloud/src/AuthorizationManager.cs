using System;
using System.Diagnostics;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;

namespace Zalviria.BAR.Cloud
{
    /// <summary>
    /// Asks the user for a new authorization when no saved refresh token works.
    /// </summary>
    internal static class AuthorizationManager
    {
        /// <summary>
        /// Opens the sign-in page for the scopes and exchanges the code that the user types at the
        /// console prompt (out-of-band redirect, as in ClientCredentials.REDIRECT_URI).
        /// </summary>
        public static IAuthorizationState RequestNativeAuthorization(NativeApplicationClient client, params string[] scopes)
        {
            IAuthorizationState state = new AuthorizationState(scopes);
            state.Callback = new Uri(NativeApplicationClient.OutOfBandCallbackUrl);
            Uri authUri = client.RequestUserAuthorization(state);

            Process.Start(authUri.ToString());
            Console.Write("  Authorization Code: ");
            string authCode = Console.ReadLine();
            Console.WriteLine();

            return client.ProcessUserAuthorization(authCode, state);
        }
    }
}
