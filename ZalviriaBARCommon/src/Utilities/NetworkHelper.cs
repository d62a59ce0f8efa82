/*
 * Logs on to a remote server with supplied credentials through the Win32 LogonUser call and then
 * impersonates the resulting token on the current thread, so later access runs under that account;
 * errors are logged and reported as false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Logging = Zalviria.Logging;

namespace Zalviria.BAR.Common.Utilities
{
    public class NetworkHelper
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern Boolean CloseHandle(IntPtr hObject);

        public static bool Authenticate(string server, string username, string password)
        {
            bool result = false;

            try
            {
                // A null argument throws on Trim and a blank or whitespace one throws
                // ArgumentException; both land in the catch below, so the method logs and returns
                // false instead of throwing.
                if (string.IsNullOrEmpty(server.Trim())) { throw new ArgumentException("server is not specified."); }
                if (string.IsNullOrEmpty(username.Trim())) { throw new ArgumentException("Username is not specified."); }
                if (string.IsNullOrEmpty(password.Trim())) { throw new ArgumentException("Password is not specified."); }

                // A new-credentials logon keeps the local identity and uses the given account only
                // for outbound network access, and that logon type needs the WinNT50 provider;
                // server is passed as the domain.
                const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
                const int LOGON32_PROVIDER_WINNT50 = 3;

                IntPtr tokenHandle = IntPtr.Zero;

                // Call LogonUser to obtain a handle to an access token. 
                result = LogonUser(username, server, password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out tokenHandle);

                if (result == false)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    throw new Win32Exception(errorCode);
                }

                // Use the token handle returned by LogonUser. 
                WindowsIdentity.Impersonate(tokenHandle);
            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
            }

            return result;
        }
    }
}
