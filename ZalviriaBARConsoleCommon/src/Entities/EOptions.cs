/*
 * Holds option values as plain fields behind get/set properties: a nullable startup page byte and
 * two strings named for the Google OAuth and user-info APIs.
 */
using System;

namespace Zalviria.BAR.Console.Common.Entities
{
    [Serializable]
    public class EOptions
    {
        /// <summary>
        /// Nullable, so null stands for no startup page value being set.
        /// </summary>
        private byte? _startupPage;

        private string _googleOAuthApi;

        private string _googleUserInfoApi;

        /// <summary>
        /// Constructor.
        /// </summary>
        public EOptions()
        {
        }

        public byte? StartupPage { get { return _startupPage; } set { _startupPage = value; } }

        public string GoogleOAuthApi { get { return _googleOAuthApi; } set { _googleOAuthApi = value; } }

        public string GoogleUserInfoApi { get { return _googleUserInfoApi; } set { _googleUserInfoApi = value; } }
    }
}
