// Stand-in: settings of the local Google Drive replacement (not Google code). A local folder stands for the
// drive, and a plain sign-in stand-in hands out tokens; no Google account or server is contacted.
// All settings are environment variables, read on each use:
//   GOOGLEDRIVE_STUB_ROOT           folder that stands for the drive
//                                   (default: %LOCALAPPDATA%/GoogleDriveStub)
//   GOOGLEDRIVE_STUB_REFRESH_TOKEN  the one refresh token the sign-in stand-in issues and accepts
//                                   (default: local-refresh-token)
//   GOOGLEDRIVE_STUB_EMAIL          the account e-mail its user-info route answers (default: drive.user@localhost)
//   GOOGLEDRIVE_STUB_PORT           port of its HTTP endpoint on 127.0.0.1 (downloads, sign-in page, token and
//                                   user-info routes; default: a free port chosen at start)
using System;
using System.IO;

namespace Google.Apis.Drive.v2
{
    internal static class LocalDriveSettings
    {
        private static string Read(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }

        public static string RootFolder
        {
            get
            {
                string folder = Read("GOOGLEDRIVE_STUB_ROOT", Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GoogleDriveStub"));
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string RefreshToken
        {
            get { return Read("GOOGLEDRIVE_STUB_REFRESH_TOKEN", "local-refresh-token"); }
        }

        public static string Email
        {
            get { return Read("GOOGLEDRIVE_STUB_EMAIL", "drive.user@localhost"); }
        }

        public static int Port
        {
            get
            {
                int port;
                return int.TryParse(Read("GOOGLEDRIVE_STUB_PORT", string.Empty), out port) ? port : 0;
            }
        }
    }
}
