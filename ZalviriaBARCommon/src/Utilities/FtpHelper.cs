/*
 * Moves backup archives to and from an FTP server through FtpWebRequest. Uploads put each archive
 * in a folder derived from its file name and, when date-wise, from a run timestamp. Restore lists
 * a source folder, picks the newest entry by the date-time stamp in its name and downloads its
 * parts. The delete helpers remove old backup folders or files named by history entries. The
 * four-argument Upload keeps its folder and target URL in static fields, so successive calls that
 * pass the same CurrentDateTime land in one folder; that state is shared by every caller in the
 * process. Failures are logged, and are then rethrown or turned into false, null or an empty
 * string, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.Logging;

namespace Zalviria.BAR.Common.Utilities
{
    /// <summary>
    /// Provides file transfer facilities through FTP repository
    /// </summary>
    public class FtpHelper
    {
        /// <summary>
        /// Read and written only by the four-argument Upload. A blank value, like a new run stamp,
        /// makes the next call run the folder-creation block. It is set only when
        /// CreateDirectoryOnFtp reports a newly made folder.
        /// </summary>
        private static string folderName = string.Empty;
        /// <summary>
        /// Name, without extension, of the archive whose folder was last set up. Upload compares
        /// its prefix with the current file's to decide whether the current part needs a new source
        /// folder.
        /// </summary>
        private static string preZipfile = string.Empty;
        /// <summary>
        /// The current run's date folder name, kept so that a later source in the same run gets its
        /// subfolder under the same date folder.
        /// </summary>
        private static string ftpDatewiseFolder = string.Empty;
        /// <summary>
        /// True only when the current run's first call created the date folder. It picks which
        /// branch rebuilds uploadUrl when the source prefix changes.
        /// </summary>
        private static bool dateWisefolder = false;
        /// <summary>
        /// Full target URL of the latest upload. Later parts of the same source reuse its directory
        /// and replace only the last path segment.
        /// </summary>
        private static string uploadUrl = string.Empty; 
        /// <summary>
        /// Run stamp of the previous call. A different CurrentDateTime marks the start of a new
        /// run.
        /// </summary>
        private static DateTime uploadDateTime = DateTime.MinValue;

        #region private functions

        /// <summary>
        /// Extracts & Returns the numeric date-time part from the string
        /// </summary>
        /// <param name="foldername"></param>
        /// <returns></returns>
        private static DateTime GetDateTimePart(string foldername)
        {
            string parsedString = string.Empty;
            // A first dash past index 4 is taken to end a name prefix, so only the text after it
            // is parsed: 'Daily-yyyy-MM-dd-HH-mm-ss' becomes 'yyyy-MM-dd-HH-mm-ss'. A bare date
            // folder name has its first dash at index 4 and is parsed whole.
            int startIndex = foldername.IndexOf('-');
            if (startIndex > 4)
            {
                parsedString = foldername.Substring(startIndex + 1, foldername.Length - (startIndex + 1));
            }
            else
            {
                // A name with no dash has no stamp. MinValue makes both callers skip it, since
                // they accept only strictly later times.
                if (startIndex == -1) return DateTime.MinValue;
                parsedString = foldername;
            }

            // Fields are read as year, month, day, hour, minute and second, and any fields beyond
            // six are ignored. Fewer than six fields, or a field that is not all digits, throws,
            // and the handler below maps that to MinValue.
            string[] dateTimeParts = parsedString.Split('-');
            try
            {
                // Only the last four characters of the first field are kept as the year, so
                // leading text in that field is dropped. A first field shorter than four
                // characters makes Remove throw ArgumentOutOfRangeException, which is handled
                // below.
                int year = Convert.ToInt32(dateTimeParts[0].Remove(0, dateTimeParts[0].Length - 4));
                int month = Convert.ToInt32(dateTimeParts[1]);
                int day = Convert.ToInt32(dateTimeParts[2]);
                int hour = Convert.ToInt32(dateTimeParts[3]);
                int minute = Convert.ToInt32(dateTimeParts[4]);
                int second = Convert.ToInt32(dateTimeParts[5]);

                // Values out of range, such as month 13, make the DateTime constructor throw
                // ArgumentOutOfRangeException, which also yields MinValue.
                DateTime parsedDateTime = new DateTime(year, month, day, hour, minute, second);

                return parsedDateTime;
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException || ex is FormatException || ex is OverflowException)
            {
                // A name not in the date form is skipped like a name with no dash.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the last updated Datewise folder from the files list
        /// </summary>
        /// <param name="updatedFolders"></param>
        /// <returns>string</returns>
        private static string GetLastUpdatedDatewiseFolder(List<string> updatedFolders)
        {
            // Returns empty for an empty list or when no name parses, because MinValue never beats
            // the starting maximum.
            string lastUpdated = string.Empty;
            DateTime maxModifiedDateTime = DateTime.MinValue;

            foreach (string folder in updatedFolders)
            {
                DateTime parsedDateTime = GetDateTimePart(folder);

                // The comparison is strict, so of two names with the same stamp the first listed
                // is kept.
                if (parsedDateTime > maxModifiedDateTime)
                {
                    maxModifiedDateTime = parsedDateTime;
                    lastUpdated = folder;
                }
            }
            return lastUpdated;
        }

        /// <summary>
        /// Gets the last updated folder from the files list
        /// </summary>
        /// <param name="updatedFolders"></param>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private static string GetLastUpdatedFolder(string[] updatedFolders, string pattern)
        {
            string lastUpdated = string.Empty;
            DateTime maxModifiedDateTime = DateTime.MinValue;

            foreach (string folder in updatedFolders)
            {
                // Same selection as GetLastUpdatedDatewiseFolder, but a name is considered only if
                // it matches the pattern, with case ignored by default.
                bool result = ComparePatternString(folder, pattern);

                if (result)
                {
                    DateTime parsedDateTime = GetDateTimePart(folder);

                    if (parsedDateTime > maxModifiedDateTime)
                    {
                        maxModifiedDateTime = parsedDateTime;
                        lastUpdated = folder;
                    }
                }
            }
            return lastUpdated;
        }

        /// <summary>
        /// Returns the size of the file on the ftp server
        /// </summary>
        /// <param name="ftpFullFileName"></param>
        /// <param name="Username"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        private static long FileSize(string ftpFullFileName, string Username, string Password)
        {
            try
            {
                var request = (FtpWebRequest)WebRequest.Create(ftpFullFileName);
                // SIZE asks the server for the byte count, which FtpWebResponse reports as
                // ContentLength.
                request.Method = "SIZE";
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(Username, Password);

                FtpWebResponse response = (FtpWebResponse)request.GetResponse();

                Stream stream = response.GetResponseStream();

                long size = response.ContentLength;

                stream.Close();
                response.Close();

                return size;
            }
            catch (Exception ex)
            {
                // Callers receive a base Exception that carries only the original message text.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// This function compares the string with pattern string
        /// </summary>
        /// <param name="mainString"></param>
        /// <param name="patternString"></param>
        /// <param name="IgnoreCase"></param>
        /// <returns></returns>
        private static bool ComparePatternString(string mainString, string patternString, bool IgnoreCase = true)
        {
            int patternIndex = 0, mainIndex = 0;

            // An empty pattern matches nothing, not even an empty name.
            if (string.IsNullOrEmpty(patternString))
                return false;

            if (mainString == null) mainString = string.Empty;

            // A lone '*' matches any non-empty name and a lone '?' matches any one-character name.
            // A '*' acts as a wildcard only when it is all that is left of the pattern, as after
            // the recursion below. Anywhere else it is compared as a literal character.
            if (string.Compare(patternString, "*") == 0 && !string.IsNullOrEmpty(mainString))
                return true;

            if (string.Compare(patternString, "?") == 0 && mainString.Length == 1)
                return true;

            // Whole-string equality, case-insensitive by default, settles patterns that have no
            // wildcards.
            if (string.Compare(mainString, patternString, IgnoreCase) == 0)
                return true;

            // The loop only steps over '?' positions, one name character each. The first literal
            // pattern character ends the loop through one of the returns inside.
            while (mainIndex != mainString.Length)
            {
                if (patternString[patternIndex] != '?')
                {
                    //If the characters at the parsing position do not match,this test fails

                    if (!IgnoreCase && mainString[mainIndex] != patternString[patternIndex])
                        return false;

                    if (IgnoreCase && char.ToLower(mainString[mainIndex]) != char.ToLower(patternString[patternIndex]))
                        return false;

                    //If this is the last character of the pattern and,because of the above comparison we came this far,
                    // return true because the pattern matched
                    if (patternIndex + 1 == patternString.Length)
                        return true;

                    //go through the other string and call this function recursively.
                    while (mainIndex != mainString.Length)
                    {
                        // Each later suffix of the name is tried against the rest of the pattern,
                        // so characters after a matched literal may be skipped. For 'Dy' against
                        // 'Daily', 'y' fails against 'aily', 'ily' and 'ly', then equals 'y', so
                        // the result is true.
                        if (ComparePatternString(mainString.Substring(mainIndex + 1), patternString.Substring(patternIndex + 1), IgnoreCase))
                            return true;
                        ++mainIndex;
                    }
                    return false;
                }
                //Go to the next index for checking
                ++patternIndex;
                ++mainIndex;
            }

            // Reached only when the name ran out while every pattern position so far was '?'. For
            // example, '???' matches 'abc' because both indexes end at 3.
            if (mainIndex == mainString.Length)
            {
                //If the parsed break out on * only or is empty,this test succeeds
                if (patternIndex == patternString.Length)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This function creates a directory on ftp sever
        /// </summary>
        /// <param name="folderToCreate"></param>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpDir"></param>
        private static bool CreateDirectoryOnFtp(string folderToCreate, string ftpServer, string ftpUsername, string ftpPassword, string ftpDir = "")
        {
            FtpWebRequest request = null;
            Stream datastream = null;
            string url = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, ftpDir, folderToCreate, "");
            bool isFolderCreated = false;

            try
            {
                request = (FtpWebRequest)WebRequest.Create(url);
                request.Method = "MKD";

                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                if (response != null)
                {
                    // Only reply 257 counts as created. A folder that already exists gets an error
                    // reply, so GetResponse throws and the empty catch leaves the result false.
                    // False therefore covers both an existing folder and any other failure.
                    if (response.StatusCode == FtpStatusCode.PathnameCreated)
                        isFolderCreated = true;
                }

                datastream = response.GetResponseStream();
                datastream.Close();
                response.Close();
            }
            catch (Exception)
            {
            }
            return isFolderCreated;
        }

        /// <summary>
        /// This functions returns list of files which exists in the ftp directory
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <returns></returns>
        private static string[] GetFiles(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir = "")
        {
            try
            {
                StringBuilder result = new StringBuilder();
                FtpWebRequest request;

                // Same rule as CreateDirectoryOnFtp: the directory must be empty or start with
                // '/'. The trailing slash makes NLST list the directory's contents.
                string url = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, "");

                request = (FtpWebRequest)WebRequest.Create(url);
                request.UseBinary = true;
                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                request.Method = "NLST";

                WebResponse response = request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());

                // Names are joined with '\n' and split again below. For an empty listing,
                // LastIndexOf on the empty builder gives -1 and Remove throws, so an empty folder
                // also comes back as null.
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append('\n');
                    line = reader.ReadLine();
                }

                // to remove the trailing '\n'
                result.Remove(result.ToString().LastIndexOf('\n'), 1);
                reader.Close();
                response.Close();
                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures are logged and reported as null rather than thrown.
                return null;
            }
        }

        /// <summary>
        /// Deletes the directory path from the ftp server
        /// </summary>
        /// <param name="url"></param>
        /// <param name="credentials"></param>
        private static void DeleteFtpDirectory(string url, NetworkCredential credentials)
        {
            // Empties a directory one level deep and then removes it. Each NLST entry is deleted
            // as a file, so a subfolder entry makes DELE fail, and the exception leaves this
            // method.
            var listRequest = (FtpWebRequest)WebRequest.Create(url);
            listRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            listRequest.Credentials = credentials;

            List<string> lines = new List<string>();

            // The whole listing is read and its response closed before any delete request starts.
            using (var listResponse = (FtpWebResponse)listRequest.GetResponse())
            using (Stream listStream = listResponse.GetResponseStream())
            using (var listReader = new StreamReader(listStream))
            {
                while (!listReader.EndOfStream)
                {
                    lines.Add(listReader.ReadLine());
                }
            }

            foreach (string name in lines)
            {
                // Each listed name is appended to the directory URL to form the file's URL.
                string fileUrl = url + "/" + name;
                var deleteRequest = (FtpWebRequest)WebRequest.Create(fileUrl);
                deleteRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                deleteRequest.Credentials = credentials;
                deleteRequest.GetResponse();
            }

            // RMD runs last, after the loop has deleted the directory's entries, because servers
            // commonly refuse to remove a directory that is not empty.
            var removeRequest = (FtpWebRequest)WebRequest.Create(url);
            removeRequest.Method = WebRequestMethods.Ftp.RemoveDirectory;
            removeRequest.Credentials = credentials;
            removeRequest.GetResponse();
        }

        /// <summary>
        /// Deletes the directory path with its files and sub-directories from the ftp server
        /// </summary>
        /// <param name="url"></param>
        /// <param name="credentials"></param>
        private static void DeleteSqlFtpDirectory(string url, NetworkCredential credentials)
        {
            var listRequest = (FtpWebRequest)WebRequest.Create(url);
            // LIST gives detailed lines instead of bare names, so folders can be told apart from
            // files.
            listRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            listRequest.Credentials = credentials;

            List<string> lines = new List<string>();

            using (var listResponse = (FtpWebResponse)listRequest.GetResponse())
            using (Stream listStream = listResponse.GetResponseStream())
            using (var listReader = new StreamReader(listStream))
            {
                while (!listReader.EndOfStream)
                {
                    lines.Add(listReader.ReadLine());
                }
            }

            foreach (string line in lines)
            {
                // The parse expects DOS-style lines of date, time, size or <DIR>, then name.
                // 'MM-dd-yy hh:mmAM <DIR> Acct' splits into four tokens with '<DIR>' at index 2,
                // and its second character 'D' marks a folder. A numeric size at index 2 marks a
                // file.
                string[] tokens = line.Split(new[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
                string name = tokens[3];
                string permissions = tokens[2];

                string fileUrl = url + "/" + name;

                if (permissions[1] == 'D')
                {
                    // Subfolders are emptied and removed by recursion first, so the final RMD
                    // finds this directory empty.
                    DeleteSqlFtpDirectory(fileUrl + "/", credentials);
                }
                else
                {
                    var deleteRequest = (FtpWebRequest)WebRequest.Create(fileUrl);
                    deleteRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                    deleteRequest.Credentials = credentials;
                    deleteRequest.GetResponse();
                }
            }

            var removeRequest = (FtpWebRequest)WebRequest.Create(url);
            removeRequest.Method = WebRequestMethods.Ftp.RemoveDirectory;
            removeRequest.Credentials = credentials;
            removeRequest.GetResponse();
        }

        #endregion

        #region public functions

        /// <summary>
        /// Fetches last modified file from the target FTP server
        /// </summary>
        /// <param name="restoreSet"></param>
        /// <param name="tempPath"></param>
        /// <param name="tempBarFilePath"></param>
        /// <returns></returns>
        public static bool GetLastUpdatedFile(ERestoreSet restoreSet, string tempPath, out string tempBarFilePath)
        {
            string response = "";
            tempBarFilePath = string.Empty;
            bool status = false;

            try
            {
                string sourceFilePattern = restoreSet.Source.SourceFilePattern;
                string sourceServer = restoreSet.Source.FTPServer;
                string sourceUsername = restoreSet.Source.FTPUsername;
                string sourcePassword = restoreSet.Source.FTPPassword;
                string sourceFolder = restoreSet.Source.FTPFolder;

                // The source folder is listed once. A null listing, from an error or an empty
                // folder, skips all work and the method returns false.
                var allFiles = GetFiles(sourceServer, sourceUsername, sourcePassword, sourceFolder);
                string lastUpFolder = string.Empty;

                string[] files = null;
                string folderPath = string.Empty;
                string tempMachinePath = string.Empty;

                if (allFiles != null)
                {
                    if (restoreSet.Source.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        List<string> folders = new List<string>();

                        foreach (string folder in allFiles)
                        {
                            // Only entries beginning with '20' are taken as date folders, matching
                            // names whose yyyy-MM-dd-HH-mm-ss stamp starts with a year in the
                            // 2000s.
                            if (folder.StartsWith("20")) folders.Add(folder);
                        }

                        string parentFolder = GetLastUpdatedDatewiseFolder(folders);
                        string tempFolder = sourceFolder + "/" + parentFolder;

                        // If this listing is null, the foreach below throws; the outer catch logs
                        // it and the method returns false.
                        var childFolders = GetFiles(sourceServer, sourceUsername, sourcePassword, tempFolder);

                        foreach (string childFolder in childFolders)
                        {
                            // A subfolder named exactly like the pattern, case-sensitive, holds
                            // the backup, and its listing becomes the set of files to fetch.
                            if (childFolder.Equals(sourceFilePattern))
                            {
                                folderPath = tempFolder + "/" + childFolder;
                                files = GetFiles(sourceServer, sourceUsername, sourcePassword, folderPath);
                                tempMachinePath = Path.Combine(tempPath, childFolder);

                                break;
                            }
                        }

                        // File and folder backups lie in the date folder itself, as <pattern>.z01 ...
                        // <pattern>.<extension>.
                        if (files == null)
                        {
                            folderPath = tempFolder;
                            // A name matches when removing its last extension leaves the pattern.
                            // For pattern 'Acct', the files 'Acct.z01', 'Acct.z02' and 'Acct.zip'
                            // are all fetched.
                            files = childFolders.Where(c => Path.GetFileNameWithoutExtension(c).Equals(sourceFilePattern)).ToArray();
                            tempMachinePath = Path.Combine(tempPath, sourceFilePattern);
                        }
                    }
                    else
                    {
                        // Picks, among the source folder's entries that match the pattern, the one
                        // with the latest parsed stamp.
                        lastUpFolder = GetLastUpdatedFolder(allFiles, sourceFilePattern);
                        // File and folder backups lie flat, as <name>-<stamp>.z01 ...
                        // <name>-<stamp>.<extension>; the others in a folder <name>-<stamp>. When
                        // nothing matches the pattern, no file is taken.
                        bool flatParts = lastUpFolder.Length == 0 || Path.HasExtension(lastUpFolder);
                        folderPath = flatParts ? sourceFolder : sourceFolder + "/" + lastUpFolder;
                        files = flatParts ? allFiles.Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileNameWithoutExtension(lastUpFolder)).ToArray() : GetFiles(sourceServer, sourceUsername, sourcePassword, folderPath);
                        // In the flat case the local folder is named after the chosen entry,
                        // extension included.
                        tempMachinePath = Path.Combine(tempPath, lastUpFolder);
                    }

                    //Create a date wise folder to store collected
                    if (!Directory.Exists(tempMachinePath))
                        Directory.CreateDirectory(tempMachinePath);

                    foreach (string file in files)
                    {
                        // FileInfo is used only to take the bare file name from the listed entry.
                        FileInfo sourceBarFile = new FileInfo(file);

                        string tempFile = sourceBarFile.Name;
                        // The out parameter ends as the path of the last file written, which for
                        // split archives is the final part in listing order.
                        tempBarFilePath = tempMachinePath + "\\" + tempFile;

                        // The listing gave names relative to folderPath, so the URL rebuilds the
                        // full remote path from the server, folder and name.
                        string tempUrl = string.Format("ftp://{0}{1}/{2}", sourceServer, folderPath, file);

                        FtpWebRequest reqFTP = (FtpWebRequest)FtpWebRequest.Create(tempUrl);
                        reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                        reqFTP.Credentials = new NetworkCredential(sourceUsername, sourcePassword);
                        reqFTP.UseBinary = true;

                        // A null Proxy sends the request straight to the server instead of through
                        // any default proxy.
                        reqFTP.Proxy = null;

                        FtpWebResponse response1 = (FtpWebResponse)reqFTP.GetResponse();
                        Stream ftpStream = response1.GetResponseStream();

                        try
                        {
                            // A separate SIZE request is used only to size the buffer. A 500-byte
                            // file gets a 500-byte buffer, 10 MB is capped at 81920 bytes, and a
                            // size of 0 or -1 becomes 1, so the array length stays positive.
                            long fileSize = FileSize(tempUrl, sourceUsername, sourcePassword);
                            byte[] buffer = new byte[(int)Math.Min(Math.Max(fileSize, 1L), 81920L)];

                            using (var fs = new FileStream(tempBarFilePath, FileMode.Create))
                            {
                                int ReadCount = ftpStream.Read(buffer, 0, buffer.Length);

                                // Read returns 0 only at the end of the data stream, so the loop
                                // copies the whole file whatever the buffer size.
                                while (ReadCount > 0)
                                {
                                    fs.Write(buffer, 0, ReadCount);
                                    ReadCount = ftpStream.Read(buffer, 0, buffer.Length);
                                }

                                response = response1.StatusDescription;
                                Thread.Sleep(1000);
                            }
                        }
                        finally
                        {
                            // Disposing closes the data stream even when the copy threw. The
                            // exception still leaves the loop and reaches the outer catch.
                            if (ftpStream != null) ftpStream.Dispose();
                        }

                        if (response1 != null)
                        {
                            // Reply 200 or 226 sets status, and nothing resets it. With several
                            // files, true means at least one passed this check, and an exception
                            // in a later file still returns that earlier true.
                            if (response1.StatusCode == FtpStatusCode.CommandOK || response1.StatusCode == FtpStatusCode.ClosingData)
                            {
                                status = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All failures, including local disk errors, are logged and reported only through
                // the return value.
                LogHelper.WriteLog(ex);
            }
            return status;
        }

        /// <summary>
        /// Checks if the direcotry exists in the FTP server or not.
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <returns></returns>
        public static bool IsDirectoryExist(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir)
        {
            bool isExist = false;
            FtpWebRequest request;
            // Unlike GetFiles, no trailing slash is added. Any NLST reply counts as existing, and
            // any failure, not only a missing path, counts as absent.
            string url = string.Format("ftp://{0}{1}", ftpServer, ftpUploadDir);
            request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = "NLST";
            request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

            try
            {
                WebResponse response = request.GetResponse();
                isExist = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return isExist;
        }

        /// <summary>
        /// Test FTP server's connection
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <returns></returns>
        public static bool TestFtpConnection(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir = "")
        {
            bool result = false;
            string url = string.Format("ftp://{0}{1}", ftpServer, ftpUploadDir);
            // Same probe as IsDirectoryExist, but failures are logged and rethrown, so the method
            // never returns false.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
            request.Method = "NLST";
            request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

            try
            {
                WebResponse response = request.GetResponse();
                result = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Uploads file onto the target FTP server
        /// </summary>
        /// <param name="backupSet"></param>
        /// <param name="zipFile"></param>
        /// <param name="setting"></param>
        /// <param name="CurrentDateTime"></param>
        /// <returns></returns>
        public static bool Upload(EBackupSet backupSet, string zipFile, ESettings setting, DateTime CurrentDateTime)
        {
            try
            {
                string folderUploadLocation = string.Empty;
                string ftpServer = backupSet.Destination.FTPServer;
                string ftpUsername = backupSet.Destination.FTPUsername;
                string ftpPassword = backupSet.Destination.FTPPassword;
                string ftpUploadLocation = backupSet.Destination.FTPFolder ?? string.Empty;

                #region create folder block
                // The first part of each run (its own CurrentDateTime) makes the run's folders.
                if (string.IsNullOrWhiteSpace(folderName) || uploadDateTime != CurrentDateTime)
                {
                    // Parts of one run must pass the same CurrentDateTime to share folders and the
                    // upload URL. Any change starts a new run and recreates them.
                    uploadDateTime = CurrentDateTime;
                    dateWisefolder = false;
                    if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                    {
                        // The date folder name holds the run's own values in yyyy-MM-dd-HH-mm-ss
                        // form and is created under the configured folder.
                        ftpDatewiseFolder = CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");

                        dateWisefolder = CreateDirectoryOnFtp(ftpDatewiseFolder, ftpServer, ftpUsername, ftpPassword, ftpUploadLocation);

                        // Only a newly created date folder gets a source subfolder and a new
                        // uploadUrl here.
                        if (dateWisefolder)
                        {
                            string backupFolderName = string.Empty;
                            string dateWiseFtpUploadLocation = string.Empty;

                            string destFilename = Path.GetFileNameWithoutExtension(zipFile);
                            if (backupSet.Source.SourceType == BackupSource.SqlServer)
                            {
                                // SqlServer archives are grouped by the name part before the first
                                // '_', and Busy archives by the part before the first '-'. Other
                                // source types leave the folder name empty.
                                backupFolderName = destFilename.Substring(0, destFilename.IndexOf('_'));
                            }
                            else if (backupSet.Source.SourceType == BackupSource.Busy)
                            {
                                backupFolderName = destFilename.Substring(0, destFilename.IndexOf('-'));
                            }


                            dateWiseFtpUploadLocation = ftpUploadLocation + "/" + ftpDatewiseFolder;
                            bool isFolderCreated1 = CreateDirectoryOnFtp(backupFolderName, ftpServer, ftpUsername, ftpPassword, dateWiseFtpUploadLocation);

                            if (isFolderCreated1) folderName = backupFolderName;

                            string zipfilenamepattern = Path.GetFileName(zipFile);
                            // The remote file name is the part before the first '-' plus the
                            // extension, so 'Acct-<stamp>.z01' is stored as 'Acct.z01'. The folder
                            // path, not the file name, carries the run.
                            zipfilenamepattern = zipfilenamepattern.Remove(zipfilenamepattern.IndexOf('-')) + Path.GetExtension(zipFile);
                            uploadUrl = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, dateWiseFtpUploadLocation, backupFolderName, zipfilenamepattern);
                        }
                    }
                    else
                    {
                        string destFilename = Path.GetFileNameWithoutExtension(zipFile);

                        // Without date folders, SqlServer and Busy names lose only the text after
                        // their last '-' to form the folder; other types use the whole name
                        // without extension. 'Acct-A-B.zip' gives folder 'Acct-A' and file
                        // 'Acct.zip'.
                        if (backupSet.Source.SourceType == BackupSource.SqlServer)
                        { destFilename = destFilename.Substring(0, destFilename.LastIndexOf('-')); }
                        if (backupSet.Source.SourceType == BackupSource.Busy)
                        { destFilename = destFilename.Substring(0, destFilename.LastIndexOf('-')); }

                        bool isFolderCreated = CreateDirectoryOnFtp(destFilename, ftpServer, ftpUsername, ftpPassword, ftpUploadLocation);

                        if (isFolderCreated) folderName = destFilename;

                        string zipfilenamepattern = Path.GetFileName(zipFile);
                        zipfilenamepattern = zipfilenamepattern.Remove(zipfilenamepattern.IndexOf('-')) + Path.GetExtension(zipFile);
                        uploadUrl = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, ftpUploadLocation, destFilename, zipfilenamepattern);
                    }
                    // Recording the name here means the block below sees the same prefix on this
                    // first call and takes the same-source branch.
                    preZipfile = Path.GetFileNameWithoutExtension(zipFile);
                }
                #endregion
                #region Uploading block
                string currentZipFileName = Path.GetFileNameWithoutExtension(zipFile);
                string prevFolderName = string.Empty;
                string crntFolderName = string.Empty;

                // Prefixes use the same rule as the folder names above. A SqlServer name without
                // '_', or a Busy name without '-', makes Substring throw; the exception is logged
                // and rethrown. For other types both prefixes stay empty and always compare equal.
                if (backupSet.Source.SourceType == BackupSource.SqlServer)
                {
                    prevFolderName = preZipfile.Substring(0, preZipfile.IndexOf('_'));
                    crntFolderName = currentZipFileName.Substring(0, currentZipFileName.IndexOf('_'));
                }
                else if (backupSet.Source.SourceType == BackupSource.Busy)
                {
                    prevFolderName = preZipfile.Substring(0, preZipfile.IndexOf('-'));
                    crntFolderName = currentZipFileName.Substring(0, currentZipFileName.IndexOf('-'));
                }

                // A new prefix within the same run gets its own folder beside the first source's
                // folder, under the date folder when one was created.
                if (!string.IsNullOrWhiteSpace(preZipfile) && !(prevFolderName).Equals(crntFolderName))
                {
                    // dateWisefolder still reflects the run's first call, so the new folder goes
                    // into the same kind of location as the first one.
                    if (dateWisefolder)
                    {
                        string destFilename = Path.GetFileNameWithoutExtension(zipFile);
                        string dateWiseFolderName = string.Empty;
                        if (backupSet.Source.SourceType == BackupSource.SqlServer)
                        {
                            dateWiseFolderName = destFilename.Substring(0, destFilename.IndexOf('_'));
                        }
                        else if (backupSet.Source.SourceType == BackupSource.Busy)
                        {
                            dateWiseFolderName = destFilename.Substring(0, destFilename.IndexOf('-'));
                        }

                        string dateWiseFtpUploadLocation = string.Empty;
                        dateWiseFtpUploadLocation = ftpUploadLocation + "/" + ftpDatewiseFolder;
                        bool isFolderCreated = CreateDirectoryOnFtp(dateWiseFolderName, ftpServer, ftpUsername, ftpPassword, dateWiseFtpUploadLocation);

                        if (isFolderCreated) folderName = dateWiseFolderName;
                        string zipfilenamepattern = Path.GetFileName(zipFile);
                        zipfilenamepattern = zipfilenamepattern.Remove(zipfilenamepattern.IndexOf('-')) + Path.GetExtension(zipFile);
                        uploadUrl = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, dateWiseFtpUploadLocation, dateWiseFolderName, zipfilenamepattern);
                    }
                    else
                    {
                        string destFilename = Path.GetFileNameWithoutExtension(zipFile);
                        if (backupSet.Source.SourceType == BackupSource.SqlServer)
                        { destFilename = destFilename.Substring(0, destFilename.LastIndexOf('-')); }
                        if (backupSet.Source.SourceType == BackupSource.Busy)
                        { destFilename = destFilename.Substring(0, destFilename.LastIndexOf('-')); }

                        bool isFolderCreated = CreateDirectoryOnFtp(destFilename, ftpServer, ftpUsername, ftpPassword, ftpUploadLocation);

                        if (isFolderCreated) folderName = destFilename;
                        string zipfilenamepattern = Path.GetFileName(zipFile);
                        zipfilenamepattern = zipfilenamepattern.Remove(zipfilenamepattern.IndexOf('-')) + Path.GetExtension(zipFile);
                        uploadUrl = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, ftpUploadLocation, destFilename, zipfilenamepattern);
                    }
                    // The new prefix becomes the reference for the parts that follow.
                    preZipfile = Path.GetFileNameWithoutExtension(zipFile);
                }
                else if (!string.IsNullOrWhiteSpace(preZipfile) && prevFolderName.Equals(crntFolderName))
                {
                    // Further parts of the same source keep uploadUrl's folder and replace only
                    // its last segment. With uploadUrl ending in '/Acct/Acct.z01',
                    // 'Acct-<stamp>.z02' is sent to '/Acct/Acct.z02'.
                    string zipfilenamepattern = Path.GetFileName(zipFile);
                    zipfilenamepattern = zipfilenamepattern.Remove(zipfilenamepattern.IndexOf('-')) + Path.GetExtension(zipFile);

                    string url = uploadUrl;
                    url = uploadUrl.Substring(0, uploadUrl.LastIndexOf('/'));
                    string uploadPath = url + "/" + zipfilenamepattern;
                    uploadUrl = uploadPath;
                }
                // The file is opened before the request is built so its length can be declared as
                // ContentLength.
                using (var fs = File.OpenRead(zipFile))
                {
                    FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(uploadUrl);

                    ftpRequest.Proxy = null;
                    ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

                    ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                    // The timeout is 90000 ms, or 90 seconds. KeepAlive lets later parts reuse the
                    // open control connection.
                    ftpRequest.Timeout = 90000;
                    ftpRequest.UseBinary = true;
                    ftpRequest.KeepAlive = true;
                    ftpRequest.ContentLength = fs.Length;

                    // FtpFileChunkSize counts 1024-byte units, so a setting of 64 gives a
                    // 65536-byte buffer.
                    byte[] buffer = new byte[1024 * setting.FtpFileChunkSize];

                    int fileLength = 0;
                    long bytes = fs.Length;
                    using (var inputStream = ftpRequest.GetRequestStream())
                    {
                        // The loop counts down the declared length. Each Read returns at most one
                        // buffer, and only the bytes actually read are written.
                        while (bytes > 0)
                        {
                            fileLength = fs.Read(buffer, 0, buffer.Length);
                            inputStream.Write(buffer, 0, fileLength);
                            bytes -= fileLength;
                        }

                        Thread.Sleep(1000);
                    }
                    // Disposing the request stream ends the transfer, and GetResponse then gives
                    // the final reply. Only 200 or 226 returns true; any other reply falls through
                    // to false.
                    using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                    {
                        if (response.StatusCode == FtpStatusCode.CommandOK || response.StatusCode == FtpStatusCode.ClosingData)
                        {
                            return true;
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The exception is logged here and then rethrown, so callers see it as well.
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Uploads file onto the target FTP server
        /// </summary>
        /// <param name="backupSet"></param>
        /// <param name="zipFile"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static bool Upload(EBackupSet backupSet, string zipFile, ESettings setting)
        {
            try
            {
                string ftpServer = backupSet.Destination.FTPServer;
                string ftpUsername = backupSet.Destination.FTPUsername;
                string ftpPassword = backupSet.Destination.FTPPassword;
                string ftpUploadLocation = backupSet.Destination.FTPFolder ?? string.Empty;

                string url = string.Empty;
                string destFolderName = string.Empty;
                if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
                {
                    // The date folder is taken from the file name itself, as the text between the
                    // first and last '-'. 'Acct-A-B-C.zip' goes to folder 'A-B' and is stored as
                    // 'Acct.zip'.
                    string destFilename = Path.GetFileNameWithoutExtension(zipFile);
                    string tempParsedDateTime = destFilename.Substring(destFilename.IndexOf('-') + 1);
                    destFolderName = tempParsedDateTime.Substring(0, tempParsedDateTime.LastIndexOf('-'));

                    // The result is ignored because an existing folder also returns false. If the
                    // folder is really absent, the upload request fails and its exception is
                    // logged and rethrown.
                    CreateDirectoryOnFtp(destFolderName, ftpServer, ftpUsername, ftpPassword, ftpUploadLocation);

                    string tempFileName = Path.GetFileName(zipFile);
                    string uploadedFilepattern = tempFileName.Substring(0, tempFileName.IndexOf('-')) + Path.GetExtension(zipFile);

                    url = string.Format("ftp://{0}{1}/{2}/{3}", ftpServer, ftpUploadLocation, destFolderName, uploadedFilepattern);
                }
                else
                {
                    // Without date folders, the archive keeps its full name and goes directly into
                    // the configured folder.
                    url = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadLocation, Path.GetFileName(zipFile));
                }

                using (var fs = File.OpenRead(zipFile))
                {
                    FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(url);

                    ftpRequest.Proxy = null;
                    ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

                    ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                    ftpRequest.Timeout = 90000;
                    ftpRequest.UseBinary = true;
                    ftpRequest.KeepAlive = true;
                    ftpRequest.ContentLength = fs.Length;

                    byte[] buffer = new byte[1024 * setting.FtpFileChunkSize];

                    int fileLength = 0;
                    long bytes = fs.Length;
                    using (var inputStream = ftpRequest.GetRequestStream())
                    {
                        while (bytes > 0)
                        {
                            fileLength = fs.Read(buffer, 0, buffer.Length);
                            inputStream.Write(buffer, 0, fileLength);
                            bytes -= fileLength;
                        }

                        Thread.Sleep(1000);
                    }

                    using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                    {
                        if (response.StatusCode == FtpStatusCode.CommandOK || response.StatusCode == FtpStatusCode.ClosingData)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// This function downloads file from the ftp repsitory
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="fileToDownload"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="tempDirPath"></param>
        /// <returns></returns>
        public static string Download(string ftpServer, string fileToDownload, string ftpUsername, string ftpPassword, string tempDirPath)
        {
            string res = "";
            string tempFile = new FileInfo(fileToDownload).Name;

            // .NET accepts '/' as a path separator in the local path. The URL inserts its own '/'
            // after the host, so fileToDownload is given without a leading slash.
            string tempBarFilePath = tempDirPath + "/" + tempFile;
            string tempUrl = string.Format("ftp://{0}/{1}", ftpServer, fileToDownload);
            FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(tempUrl);
            reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

            reqFTP.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
            reqFTP.UseBinary = true;
            reqFTP.Proxy = null;

            try
            {
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                Stream ftpStream = response.GetResponseStream();

                // A fixed 2048-byte buffer, unlike the size-based buffer in GetLastUpdatedFile.
                byte[] buffer = new byte[2048];

                var fs = new FileStream(tempBarFilePath, FileMode.Create);

                int ReadCount = ftpStream.Read(buffer, 0, buffer.Length);

                while (ReadCount > 0)
                {
                    fs.Write(buffer, 0, ReadCount);
                    ReadCount = ftpStream.Read(buffer, 0, buffer.Length);
                }

                // The status text is returned as the result. An empty string means the download
                // failed and the failure was logged.
                res = response.StatusDescription;

                fs.Close();
                ftpStream.Close();
                Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Delete the Directory if the directiroy found on the ftpserver
        /// Delete the FileName if the File found on the ftpserver
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <param name="filesToDelete"></param>
        public static void DeleteDateWiseDirectories(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir, List<EHistoryFiles> filesToDelete)
        {
            string[] files = null;

            foreach (EHistoryFiles fileToDelete in filesToDelete)
            {
                if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName))
                {
                    string dateWiseFolder = fileToDelete.BARFileName;
                    // The folder name is derived as in the three-argument Upload: for
                    // 'Acct-A-B-C', the text between the first and last '-' gives 'A-B'.
                    string dateWiseFileName = dateWiseFolder.Substring(dateWiseFolder.IndexOf('-') + 1);
                    string parsedDateWiseFolderName = dateWiseFileName.Substring(0, dateWiseFileName.LastIndexOf('-'));
                    var stringUrl = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, parsedDateWiseFolderName);
                    // The upload folder is listed again for each entry, so earlier deletions are
                    // reflected.
                    files = GetFiles(ftpServer, ftpUsername, ftpPassword, ftpUploadDir);

                    // A failed or empty listing ends the whole method, and later entries are not
                    // processed.
                    if (files == null) return;

                    // Contains accepts any listed name that holds the folder name as a substring.
                    // DeleteFtpDirectory then removes only the files directly inside the folder.
                    var fileName = files.FirstOrDefault(t => t.Contains(parsedDateWiseFolderName));
                    if (fileName != null)
                    {
                        DeleteFtpDirectory(stringUrl, new NetworkCredential(ftpUsername, ftpPassword));
                    }

                }
            }
        }

        /// <summary>
        /// Delete the Directory if the directiroy found on the ftpserver
        /// Delete the FileName if the File found on the ftpserver
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <param name="filesToDelete"></param>
        public static void DeleteSqlDateWiseDirectories(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir, List<EHistoryFiles> filesToDelete)
        {
            string[] files = null;

            foreach (EHistoryFiles fileToDelete in filesToDelete)
            {
                if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName))
                {
                    string dateWiseFolder = fileToDelete.BARFileName;
                    string dateWiseFileName = dateWiseFolder.Substring(dateWiseFolder.IndexOf('-') + 1);
                    string parsedDateWiseFolderName = dateWiseFileName.Substring(0, dateWiseFileName.LastIndexOf('-'));
                    var stringUrl = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, parsedDateWiseFolderName);
                    files = GetFiles(ftpServer, ftpUsername, ftpPassword, ftpUploadDir);

                    if (files == null) return;

                    // Here the listed name must equal the folder name exactly, and the deletion
                    // recurses into subfolders through the detailed listing.
                    var fileName = files.FirstOrDefault(t => t.Equals(parsedDateWiseFolderName));
                    if (fileName != null)
                    {
                        DeleteSqlFtpDirectory(stringUrl, new NetworkCredential(ftpUsername, ftpPassword));
                    }

                }
            }
        }

        /// <summary>
        /// Delete FTP Directories
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <param name="filesToDelete"></param>
        public static void DeleteDirectories(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir, List<EHistoryFiles> filesToDelete)
        {
            string[] files = null;

            foreach (EHistoryFiles fileToDelete in filesToDelete)
            {
                // This method has no blank check: BARFileName must be non-null and contain '-', or
                // Substring throws and the exception leaves the method.
                string barFolderName = fileToDelete.BARFileName;
                // The folder is the name up to its last '-', so 'Acct_A-B' gives 'Acct_A'.
                string parsedDateWiseFolderName = barFolderName.Substring(0, barFolderName.LastIndexOf('-'));
                var stringUrl = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, parsedDateWiseFolderName);
                files = GetFiles(ftpServer, ftpUsername, ftpPassword, ftpUploadDir);

                if (files == null) return;

                string prevFolderName = fileToDelete.BARFileName.Substring(0, fileToDelete.BARFileName.IndexOf('_'));
                var fileName = files.FirstOrDefault(t => t.Contains(parsedDateWiseFolderName));
                if (fileName != null)
                {
                    DeleteFtpDirectory(stringUrl, new NetworkCredential(ftpUsername, ftpPassword));
                }

            }
        }

        /// <summary>
        /// Delete Files
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <param name="filesToDelete"></param>
        public static void DeleteFiles(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir, List<EHistoryFiles> filesToDelete)
        {
            string[] files = null;

            foreach (var fileToDelete in filesToDelete)
            {
                if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName))
                {
                    // The file is deleted by its exact name in the upload folder, while the
                    // existence check below only needs a listed name containing it.
                    var stringUrl = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, fileToDelete.BARFileName);
                    files = GetFiles(ftpServer, ftpUsername, ftpPassword, ftpUploadDir);

                    if (files == null) return;

                    var fileName = files.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));
                    if (fileName != null)
                    {
                        var newUrl = stringUrl;
                        var request = (FtpWebRequest)WebRequest.Create(newUrl);
                        request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                        // KeepAlive false closes the control connection after each delete.
                        request.KeepAlive = false;
                        request.Method = "DELE";

                        string result = String.Empty;
                        // An error reply to DELE throws out of the method, and the remaining
                        // entries are not processed.
                        using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                        {
                            long size = response.ContentLength;
                            using (Stream datastream = response.GetResponseStream())
                            using (StreamReader sr = new StreamReader(datastream))
                            {
                                result = sr.ReadToEnd();
                            }
                        }

                        Thread.Sleep(3000);
                    }

                }
            }
        }

        /// <summary>
        /// It receives last modified date of the file from the target FTP server
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <returns></returns>
        public static DateTime GetLastModifiedDate(string serverUrl)
        {
            var request = (FtpWebRequest)WebRequest.Create(serverUrl);
            // MDTM returns the file's modification time, which FtpWebResponse reports as
            // LastModified. No credentials are set, so the request logs in anonymously, and errors
            // propagate to the caller.
            request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            var response = (FtpWebResponse)request.GetResponse();
            return response.LastModified;
        }
        #endregion
    }
}
