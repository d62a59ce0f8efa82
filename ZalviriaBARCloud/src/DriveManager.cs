/*
 * Authorizes against Google Drive with a stored refresh token and restores backups by downloading
 * the contents of a chosen folder, or a set of matching archive files, into a local temporary
 * folder. Each public entry point first stores the token in the static _token field and then
 * builds the static _service. The service's authenticator calls GetAuthorization when it needs a
 * token, and the download helpers later reuse _service to sign their raw HTTP requests. So _token
 * must be set and _service built before any download. AuthorizeAndDownload narrows one page of
 * Drive items by folder type, parent, the date in the title and a wildcard pattern. It then hands
 * the chosen items to DownloadAndWriteFile, which checks every target path against the temporary
 * folder before writing. Because both fields are static, overlapping calls share one token and one
 * service.
 */
using Zalviria.BAR.Common.Entities;
using Google.Apis.Authentication;
using Google.Apis.Authentication.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;

namespace Zalviria.BAR.Cloud
{
    internal class DriveManager
    {
        #region Private Variables
        /// <summary>
        /// Refresh token read by GetAuthorization. Both public methods set it just before the
        /// service is built; a blank value leads straight to a new native authorization.
        /// </summary>
        private static string _token = string.Empty;
        #endregion

        #region Private Properties
        /// <summary>
        /// Service built by the most recent public call. DownloadAndWriteFile signs its requests
        /// with this service's authenticator, so it must be assigned before any download.
        /// </summary>
        public static DriveService _service { get; private set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Authenticator
        /// </summary>
        /// <returns></returns>
        private static IAuthenticator CreateAuthenticator()
        {
            // Configures a native client with the Google authorization server and the
            // application's client credentials. It is wrapped in an OAuth2 authenticator that
            // calls GetAuthorization whenever it needs an authorization state.
            var _provider = new NativeApplicationClient(GoogleAuthenticationServer.Description);
            _provider.ClientIdentifier = ClientCredentials.CLIENT_ID;
            _provider.ClientSecret = ClientCredentials.CLIENT_SECRET;
            var _authenticator =
            new OAuth2Authenticator<NativeApplicationClient>(_provider, GetAuthorization);
            return _authenticator;
        }

        /// <summary>
        /// Tries the stored refresh token first. If the token is blank, or the refresh fails with a
        /// protocol error, it falls back to an interactive native authorization for the configured
        /// scopes. Exceptions of any other type from the refresh are not caught here.
        /// </summary>
        private static DotNetOpenAuth.OAuth2.IAuthorizationState GetAuthorization(NativeApplicationClient client)
        {
            DotNetOpenAuth.OAuth2.IAuthorizationState _state = null;

            if (!string.IsNullOrWhiteSpace(_token))
            {
                // If we already have a token saved from earlier, initialize an authorization state
                _state = new DotNetOpenAuth.OAuth2.AuthorizationState() { RefreshToken = _token };

                try
                {
                    // A successful refresh fills the state with a new access token, so the user is
                    // not asked again.
                    client.RefreshToken(_state);
                    return _state;
                }
                catch (DotNetOpenAuth.Messaging.ProtocolException ex)
                {
                    // The failure is only logged; control falls through to request a new
                    // authorization.
                    Debug.WriteLine("Using existing refresh token failed: " + ex.Message);
                }
            }

            // Initialize a new state
            _state = AuthorizationManager.RequestNativeAuthorization(client, ClientCredentials.SCOPES);
            return _state;
        }

        /// <summary>
        /// Folder Date time part
        /// </summary>
        /// <param name="foldername"></param>
        /// <returns></returns>
        private static DateTime GetDateTimePart(string foldername)
        {
            string datePart = string.Empty;
            // Only the first dash decides where the date starts. A dash after index 4 means a
            // prefix comes first: "Backup-2023-05-01-10-30-00" (dash at 6) yields
            // "2023-05-01-10-30-00". A dash at index 4 or earlier means the whole name is parsed,
            // as with "2023-05-01-10-30-00".
            int index = foldername.IndexOf('-');

            if (index > 4)
            {
                datePart = foldername.Substring((index + 1), foldername.Length - (index + 1));
            }
            else
            {
                if (index == -1)
                {
                    // A name with no dash gets the minimum date, which never wins the strict
                    // comparisons in the selecting methods.
                    return DateTime.MinValue;
                }
                datePart = foldername;
            }

            // Expects at least six dash-separated numeric parts (year, month, day, hour, minute,
            // second); fewer parts, or parts that are not numbers, give the minimum date below.
            string[] values = datePart.Split('-');

            try
            {
                // Keeps the last four characters of the first part as the year, so "x2023" gives
                // 2023. A first part shorter than four characters makes Remove throw, which the
                // handler below turns into the minimum date.
                int year = Convert.ToInt32(values[0].Remove(0, (values[0].Length - 4)));
                int month = Convert.ToInt32(values[1]);
                int date = Convert.ToInt32(values[2]);
                int hour = Convert.ToInt32(values[3]);
                int minute = Convert.ToInt32(values[4]);
                int second = Convert.ToInt32(values[5]);

                // Out-of-range parts such as month 13 are not clamped; they give the minimum date below.
                return new DateTime(year, month, date, hour, minute, second);
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException || ex is FormatException || ex is OverflowException)
            {
                // A name not in the date form is skipped like a name with no dash.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Get last uploaded folder for file structure - date wise
        /// </summary>
        /// <param name="updatedFolders">List of uploaded folders</param>
        /// <returns>Last uploaded Google Folder</returns>
        private static global::Google.Apis.Drive.v2.Data.File GetLastUploadedFolderPatternwise(List<global::Google.Apis.Drive.v2.Data.File> updatedFolders, string pattern)
        {
            // Returns the last folder in list order whose title matches the pattern; dates are not
            // looked at. With no match the result is an empty File whose Id is null, which callers
            // test before downloading.
            global::Google.Apis.Drive.v2.Data.File _lastUpdatedFOld = new global::Google.Apis.Drive.v2.Data.File();
            foreach (var folder in updatedFolders)
            {
                var result = ComparePatternString(folder.Title, pattern);
                if (result)
                {
                    _lastUpdatedFOld = folder;
                }
            }
            return _lastUpdatedFOld;
        }

        /// <summary>
        /// Get last uploaded folder for file structure - date wise
        /// </summary>
        /// <param name="updatedFolders">List of uploaded folders</param>
        /// <returns>Last uploaded Google Folder</returns>
        private static global::Google.Apis.Drive.v2.Data.File GetLastUploadedFolder(List<global::Google.Apis.Drive.v2.Data.File> updatedFolders, string pattern)
        {
            // Picks the pattern-matching folder whose title parses to the latest date. The
            // comparison is strict, so on equal dates the earlier folder in the list stays chosen,
            // and titles that parse to the minimum date are never picked. If none qualifies, an
            // empty File with a null Id comes back.
            global::Google.Apis.Drive.v2.Data.File _lastUpdatedFOld = new global::Google.Apis.Drive.v2.Data.File();

            DateTime oldfol = DateTime.MinValue;

            foreach (var folder in updatedFolders)
            {
                var result = ComparePatternString(folder.Title, pattern);
                if (result)
                {
                    DateTime filefol = GetDateTimePart(folder.Title);

                    if (filefol > oldfol)
                    {
                        oldfol = filefol;
                        _lastUpdatedFOld = folder;
                    }
                }
            }
            return _lastUpdatedFOld;
        }

        /// <summary>
        /// Get last uploaded folder for file structure - date wise
        /// </summary>
        /// <param name="updatedFolders">List of uploaded folders</param>
        /// <returns>Last uploaded Google Folder</returns>
        private static global::Google.Apis.Drive.v2.Data.File GetLastUploadedFolderDatewise(List<global::Google.Apis.Drive.v2.Data.File> updatedFolders)
        {
            // With an empty list null is returned, which the callers' null checks catch.
            global::Google.Apis.Drive.v2.Data.File _lastUpdatedFOld = null;

            // Same selection without a pattern filter. For example, "2023-01-02-00-00-00" and
            // "2023-03-01-00-00-00" give the second.
            DateTime oldfol = DateTime.MinValue;

            foreach (var folder in updatedFolders)
            {
                DateTime filefol = GetDateTimePart(folder.Title);

                if (filefol > oldfol)
                {
                    oldfol = filefol;
                    _lastUpdatedFOld = folder;
                }
            }

            return _lastUpdatedFOld;
        }

        /// <summary>
        /// Compare with pattern
        /// </summary>
        /// <param name="mainString">original string</param>
        /// <param name="patternString">pattern string</param>
        /// <returns></returns>
        private static bool ComparePatternString(string mainString, string patternString, bool IgnoreCase = true)
        {
            // Matches a string against a pattern in which '?' consumes one character and '*' is
            // resolved by recursion on the rest of the pattern. Case is ignored unless IgnoreCase
            // is false. The two counters walk the string and the pattern in step; a null string is
            // treated as empty, and an empty pattern matches nothing.
            int posPattern = 0, posStr = 0;
            if (string.IsNullOrEmpty(patternString))
                return false;
            if (mainString == null)
                mainString = string.Empty;

            // if the pattern is "*"
            if (string.Compare(patternString, "*") == 0 && !string.IsNullOrEmpty(mainString))
                return true;

            // if the pattern is "?"
            if (string.Compare(patternString, "?") == 0 && mainString.Length == 1)
                return true;

            // if the string == pattern return true
            if (string.Compare(mainString, patternString, IgnoreCase) == 0)
                return true;

            // Example: "ab" against "a?". 'a' matches, '?' skips 'b', both counters reach 2, and
            // the check after the loop returns true.
            while (posStr != mainString.Length)
            {
                switch (patternString[posPattern])
                {
                    // A trailing '*' accepts the rest of the string at once. For example,
                    // "Backup_2023" against "Backup*" matches six letters, then reaches the last
                    // pattern character '*' and returns true.
                    case '*':
                        // get the next pattern
                        if (posPattern + 1 == patternString.Length)
                            return true;

                        // traverse through the string buffer
                        while (posStr != mainString.Length)
                        {
                            // Tries the pattern after '*' against the string starting one
                            // character past posStr, moving one character further after each
                            // failure until the string runs out.
                            if (ComparePatternString(mainString.Substring(posStr + 1), patternString.Substring(posPattern + 1), IgnoreCase))
                                return true;
                            posStr++;
                        }

                        // if the control is here then it is a no match
                        return false;

                    case '?':
                        // just to skip the current char in the string we need to do nothing here
                        break;

                    default:
                        if (!IgnoreCase && mainString[posStr] != patternString[posPattern])
                            return false;
                        if (IgnoreCase && char.ToLower(mainString[posStr]) != char.ToLower(patternString[posPattern]))
                            return false;

                        // Matching the final pattern character returns true even if the string
                        // continues, so the pattern "ab" also accepts "abc".
                        if (posPattern + 1 == patternString.Length)
                            return true;

                        break;
                }
                posPattern++;
                posStr++;
            }

            // if we are here then the string is over but the string buffer is not over yet
            if (posStr == mainString.Length)
            {
                // get the posStr till which the mainString is traversed
                if (posPattern == patternString.Length || patternString[posPattern] == '*')
                    return true;
            }
            // Reached when the string is used up while literal pattern characters remain. For
            // example, "a" against "ab" stops with posPattern at 1, where 'b' is not '*'.
            return false;
        }

        /// <summary>
        /// Ensures that a path resolves to the base folder or a location below it
        /// </summary>
        /// <param name="basePath">base folder</param>
        /// <param name="path">path to check</param>
        private static void EnsurePathWithin(string basePath, string path)
        {
            // Both paths are made absolute, so relative parts and '..' segments are resolved
            // before comparing. An empty argument stands for the current directory.
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            string full = System.IO.Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            // The trailing separator keeps a sibling such as C:\temp2 from passing as a location
            // under C:\temp.
            string rootWithSeparator = root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? root : root + System.IO.Path.DirectorySeparatorChar;

            // Case is ignored, and a path equal to the root itself is accepted.
            if (!string.Equals(full, root, StringComparison.OrdinalIgnoreCase) && !full.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                // Throwing stops the caller before any directory or file is created at the
                // rejected location.
                throw new IOException("The path '" + path + "' is outside of '" + root + "'.");
            }
        }

        /// <summary>
        /// Download and write file into path
        /// </summary>
        /// <param name="filesToDownload"></param>
        /// <param name="fileUploadedFolder"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        private static bool DownloadAndWriteFile(global::Google.Apis.Drive.v2.Data.File filesToDownload, string fileUploadedFolder, string tempPath, out string tempBarFilePath)
        {
            // Downloads one Drive file into tempPath\fileUploadedFolder under its original name,
            // overwriting any existing file of that name. It returns true only when the response
            // status is OK. tempBarFilePath holds the target path once that path has passed its
            // check.
            bool downloadStatus = false;

            string finalPath = System.IO.Path.Combine(tempPath, fileUploadedFolder);
            tempBarFilePath = string.Empty;

            // Checked before CreateDirectory, so a folder name that leaves tempPath throws before
            // any directory is made.
            EnsurePathWithin(tempPath, finalPath);

            if (!System.IO.Directory.Exists(finalPath))
            {
                System.IO.Directory.CreateDirectory(finalPath);
            }

            tempBarFilePath = System.IO.Path.Combine(finalPath, filesToDownload.OriginalFilename);
            // The Drive file name is checked as well, since a name with '..' or a rooted form
            // would otherwise land outside the folder.
            EnsurePathWithin(finalPath, tempBarFilePath);

            HttpWebRequest req1 = (HttpWebRequest)HttpWebRequest.Create(new Uri(filesToDownload.DownloadUrl));
            // Adds the OAuth credentials to the raw request, which needs _service to have been
            // built by a public method.
            _service.Authenticator.ApplyAuthenticationToRequest(req1);

            HttpWebResponse webResponse = (HttpWebResponse)req1.GetResponse();

            if (webResponse.StatusCode == HttpStatusCode.OK)
            {
                using (Stream s = webResponse.GetResponseStream())
                {
                    // The response is copied to the file as it is read, so the file's size does
                    // not have to fit in memory.
                    using (FileStream file = new FileStream(tempBarFilePath, FileMode.Create, FileAccess.Write))
                    {
                        s.CopyTo(file);
                    }
                }

                downloadStatus = true;
            }

            return downloadStatus;
        }

        /// <summary>
        /// Download and write file into path
        /// </summary>
        /// <param name="filesToDownload"></param>
        /// <param name="fileUploadedFolder"></param>
        /// <param name="tempPath"></param>
        /// <returns></returns>
        private static bool DownloadAndWriteFile(List<global::Google.Apis.Drive.v2.Data.File> filesToDownload, string fileUploadedFolder, string tempPath, out string tempBarFilePath)
        {
            // Handles each item in turn, in the same way as the single-file overload, all into one
            // folder. The result is true if any response was OK, and tempBarFilePath ends as the
            // path of the last item attempted. With an empty list the folder is still created, the
            // result is false, and the path stays empty.
            bool downloadStatus = false;

            string finalPath = System.IO.Path.Combine(tempPath, fileUploadedFolder);
            tempBarFilePath = string.Empty;

            EnsurePathWithin(tempPath, finalPath);

            if (!System.IO.Directory.Exists(finalPath))
            {
                System.IO.Directory.CreateDirectory(finalPath);
            }

            foreach (var item in filesToDownload)
            {
                tempBarFilePath = System.IO.Path.Combine(finalPath, item.OriginalFilename);
                EnsurePathWithin(finalPath, tempBarFilePath);

                HttpWebRequest req1 = (HttpWebRequest)HttpWebRequest.Create(new Uri(item.DownloadUrl));
                _service.Authenticator.ApplyAuthenticationToRequest(req1);

                HttpWebResponse webResponse = (HttpWebResponse)req1.GetResponse();

                if (webResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (Stream s = webResponse.GetResponseStream())
                    {
                        using (FileStream file = new FileStream(tempBarFilePath, FileMode.Create, FileAccess.Write))
                        {
                            s.CopyTo(file);
                        }
                    }

                    downloadStatus = true;
                }
            }

            return downloadStatus;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Authorize user
        /// </summary>
        /// <param name="refreshToken">refresh token for authorization</param>
        /// <returns>DriveService object</returns>
        public static DriveService AuthorizeAndUpload(string refreshToken)
        {
            // The token must be stored before the service is built, because the authenticator
            // reads _token through GetAuthorization when the first request runs.
            _token = refreshToken;

            // Create an authenticator.
            _service = new DriveService(CreateAuthenticator());

            // Sends a list request at once, so authorization errors surface here as an exception.
            Zalviria.BAR.Cloud.Utilities.ForceAuthentication(_service);

            return _service;
        }

        /// <summary>
        /// Authorize user and download file
        /// </summary>
        /// <param name="refreshToken">refresh token for authorization</param>
        /// <param name="restoreSet">Restore set (source folder, file pattern, file structure, extension)</param>
        public static bool AuthorizeAndDownload(string refreshToken, ERestoreSet restoreSet, string tempPath, out string tempBarFilePath)
        {
            // Returns true when at least one item was written under tempPath, with tempBarFilePath
            // pointing at the last one. When no folder or file qualifies, the result stays false
            // and the path stays empty.
            bool status = false;
            tempBarFilePath = string.Empty;

            string sourceFilePattern = string.Empty;

            _token = refreshToken;

            // Create an authenticator.
            _service = new DriveService(CreateAuthenticator());

            Zalviria.BAR.Cloud.Utilities.ForceAuthentication(_service);

            // Only the first page returned by the service is fetched, and every branch below
            // searches just these items.
            var list = Zalviria.BAR.Cloud.Utilities.RetrieveLastUpdatedFile(_service, string.Empty);

            global::Google.Apis.Drive.v2.Data.File googleFolder = null;

            try
            {
                string uploadedFolder = restoreSet.Source.GoogleDriveFolder;
                sourceFilePattern = restoreSet.Source.SourceFilePattern;

                string mimeType = "application/vnd.google-apps.folder";

                // Folders are recognised by the Drive folder MIME type. list keeps files and
                // folders alike for the content lookups further down.
                var folders = list.Where(x => x.MimeType.ToLower() == mimeType.ToLower()).ToList();


                // With a configured Drive folder, the search starts at the first folder whose
                // title equals it, ignoring case. Otherwise it starts from folders whose parent is
                // the Drive root. If the configured folder is not found, nothing is downloaded.
                if (!string.IsNullOrWhiteSpace(uploadedFolder))
                {
                    googleFolder = folders.Where(t => t.Title.ToLower() == uploadedFolder.ToLower()).FirstOrDefault();

                    if (googleFolder != null)
                    {
                        // Date-wise layout: the newest dated child of the configured folder is
                        // chosen, then the last of its subfolders matching the pattern, and that
                        // subfolder's direct contents are downloaded.
                        if (restoreSet.Source.FileStructure == Zalviria.BAR.Common.Enumerations.FileStructure.Date_Wise_Folder)
                        {
                            var files = new List<global::Google.Apis.Drive.v2.Data.File>();

                            foreach (var item in folders)
                            {
                                if (item.Parents.Where(t => t.Id.Equals(googleFolder.Id)).FirstOrDefault() != null)
                                {
                                    files.Add(item);
                                }
                            }

                            var _googleLastUpdatedFolder = GetLastUploadedFolderDatewise(files);

                            if (_googleLastUpdatedFolder != null)
                            {
                                List<global::Google.Apis.Drive.v2.Data.File> folder = new List<global::Google.Apis.Drive.v2.Data.File>();

                                if (_googleLastUpdatedFolder.MimeType == mimeType)
                                {
                                    foreach (var item in folders)
                                    {
                                        foreach (var parentFolder in item.Parents)
                                        {
                                            if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                            {
                                                folder.Add(item);
                                            }
                                        }
                                    }
                                }

                                // When the dated folder has no subfolders, the else branch
                                // downloads the dated folder's own contents instead.
                                if (folder != null && folder.Count > 0)
                                {
                                    _googleLastUpdatedFolder = GetLastUploadedFolderPatternwise(folder, sourceFilePattern);

                                    List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                    // The inner break keeps an item with several parents from
                                    // being added once per parent.
                                    foreach (var item in list)
                                    {
                                        foreach (var parentFolder in item.Parents)
                                        {
                                            if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                            {
                                                items.Add(item);
                                                break;
                                            }
                                        }
                                    }

                                    // A null Id means no subfolder matched the pattern, so nothing
                                    // is downloaded and the result stays false.
                                    if (_googleLastUpdatedFolder.Id != null)
                                    {
                                        status = DownloadAndWriteFile(items, _googleLastUpdatedFolder.Title, tempPath, out tempBarFilePath);
                                    }
                                }
                                else
                                {
                                    List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                    foreach (var item in list)
                                    {
                                        foreach (var parentFolder in item.Parents)
                                        {
                                            if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                            {
                                                items.Add(item);
                                                break;
                                            }
                                        }
                                    }

                                    status = DownloadAndWriteFile(items, _googleLastUpdatedFolder.Title, tempPath, out tempBarFilePath);
                                }
                            }
                        }
                        else
                        {
                            // Flat layout: among the child folders of the configured folder, the
                            // newest one whose title matches the pattern is downloaded. With no
                            // child folders, the configured folder's own contents go into a local
                            // folder named after it.
                            List<global::Google.Apis.Drive.v2.Data.File> files = new List<global::Google.Apis.Drive.v2.Data.File>();

                            foreach (var item in folders)
                            {
                                foreach (var parentFolder in item.Parents)
                                {
                                    if (parentFolder.Id == googleFolder.Id)
                                    {
                                        files.Add(item);
                                    }
                                }
                            }

                            if (files != null && files.Count > 0)
                            {
                                // If no child matches, an empty File with a null Id is returned,
                                // and the Id check below skips the download.
                                var _googleLastUpdatedFolder = GetLastUploadedFolder(files, sourceFilePattern);

                                List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                foreach (var item in list)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                        {
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                }

                                if (_googleLastUpdatedFolder.Id != null)
                                {
                                    status = DownloadAndWriteFile(items, _googleLastUpdatedFolder.Title, tempPath, out tempBarFilePath);
                                }
                            }
                            else
                            {
                                List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                foreach (var item in list)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == googleFolder.Id)
                                        {
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                }

                                status = DownloadAndWriteFile(items, googleFolder.Title, tempPath, out tempBarFilePath);
                            }
                        }
                    }
                }
                else
                {
                    //Do file download in case file structure is yearly
                    if (restoreSet.Source.FileStructure == Zalviria.BAR.Common.Enumerations.FileStructure.Date_Wise_Folder)
                    {
                        // Dated folders are taken from the root when their title starts with "20",
                        // as in "2023-05-01-10-30-00". Its first dash sits at index 4, so
                        // GetDateTimePart parses the whole title.
                        var files = new List<global::Google.Apis.Drive.v2.Data.File>();

                        foreach (var item in folders)
                        {
                            if (item.Parents.Where(t => t.IsRoot == true).FirstOrDefault() != null)
                            {
                                if (item.Title.StartsWith("20"))
                                {
                                    files.Add(item);
                                }
                            }
                        }

                        var _googleLastUpdatedFolder = GetLastUploadedFolderDatewise(files);
                        if (_googleLastUpdatedFolder != null)
                        {
                            List<global::Google.Apis.Drive.v2.Data.File> folder = new List<global::Google.Apis.Drive.v2.Data.File>();

                            if (_googleLastUpdatedFolder.MimeType == mimeType)
                            {
                                foreach (var item in folders)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                        {
                                            folder.Add(item);
                                        }
                                    }
                                }
                            }

                            // This is evaluated even when folder is empty. In that case it is an
                            // empty File, and the else branch uses the dated folder itself.
                            global::Google.Apis.Drive.v2.Data.File foldServ = GetLastUploadedFolderPatternwise(folder, sourceFilePattern);

                            if (folder != null && folder.Count > 0)
                            {
                                List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                foreach (var item in list)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == foldServ.Id)
                                        {
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                }

                                // A null Id means no subfolder matched the pattern, so the result
                                // stays false.
                                if (foldServ.Id != null)
                                {
                                    status = DownloadAndWriteFile(items, foldServ.Title, tempPath, out tempBarFilePath);
                                }
                            }
                            else
                            {
                                List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                foreach (var item in list)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                        {
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                }

                                status = DownloadAndWriteFile(items, _googleLastUpdatedFolder.Title, tempPath, out tempBarFilePath);
                            }
                        }
                    }
                    else
                    {
                        // Flat layout without a configured folder: root-level folders matching the
                        // pattern are ranked by the date in their titles.
                        var files = new List<global::Google.Apis.Drive.v2.Data.File>();

                        foreach (var item in folders)
                        {
                            if (item.Parents.Where(t => t.IsRoot == true).FirstOrDefault() != null)
                            {
                                files.Add(item);
                            }
                        }

                        var _googleLastUpdatedFolder = GetLastUploadedFolder(files, sourceFilePattern);

                        // When no root folder qualifies, the search switches from folders to files
                        // matched by name.
                        if (_googleLastUpdatedFolder.Id != null)
                        {
                            if (files != null && files.Count > 0)
                            {
                                List<global::Google.Apis.Drive.v2.Data.File> items = new List<global::Google.Apis.Drive.v2.Data.File>();

                                foreach (var item in list)
                                {
                                    foreach (var parentFolder in item.Parents)
                                    {
                                        if (parentFolder.Id == _googleLastUpdatedFolder.Id)
                                        {
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                }

                                status = DownloadAndWriteFile(items, _googleLastUpdatedFolder.Title, tempPath, out tempBarFilePath);
                            }
                        }
                        else
                        {
                            // For example, pattern "Backup" and extension "zip" give
                            // "Backup*.zip".
                            sourceFilePattern = restoreSet.Source.SourceFilePattern + "*" + "." + restoreSet.Extension;

                            // Sorted by newest modification first, so the first match below is the
                            // most recent file.
                            var r = list.OrderByDescending(x => x.ModifiedDate).ToList();

                            foreach (var item in r)
                            {
                                var result = ComparePatternString(item.OriginalFilename, sourceFilePattern);

                                // The newest match is downloaded with the other parts of its
                                // archive (the same name with .z01, .z02 ...).
                                if (result)
                                {
                                    // The file's full name is used as the local folder name, so
                                    // the parts land in tempPath\<name>\.
                                    status = DownloadAndWriteFile(list.Where(x => Path.GetFileNameWithoutExtension(x.OriginalFilename) == Path.GetFileNameWithoutExtension(item.OriginalFilename)).ToList(), item.OriginalFilename, tempPath, out tempBarFilePath);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is thrown on, so the caller sees an exception rather than a false
                // result.
                throw ex;
            }

            return status;
        }
        #endregion
    }
}
