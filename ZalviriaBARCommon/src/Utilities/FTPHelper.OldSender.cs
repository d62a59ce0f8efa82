using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;

namespace Zalviria.BAR.Common.Utilities
{
    /// <summary>
    /// This class handles our FTP processing(upload/download).
    /// </summary>
    public class FTPHelper
    {
        /// <summary>
        /// Test FTP server connection
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="ftpUploadDir"></param>
        /// <returns></returns>
        public static bool TestFtpConnection(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir = "")
        {
            // Returns true only when the server answers; any failure is logged and rethrown, so
            // callers never see a false result from this method.
            bool result = false;
            string uri = string.Format("ftp://{0}{1}", ftpServer, ftpUploadDir);
            var request = (FtpWebRequest)WebRequest.Create(uri);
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
        /// Upload the file to ftp server
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <param name="fileName"></param>
        /// <param name="ftpUsername"></param>
        /// <param name="ftpPassword"></param>
        /// <param name="setting"></param>
        /// <param name="ftpUploadDir"></param>
        /// <returns></returns>
        public static bool Upload(string ftpServer, string fileName, string ftpUsername, string ftpPassword, ESettings setting, string ftpUploadDir = "")
        {
            FileStream stream = null;
            Stream ftpRequestStream = null;
            try
            {
                var fileInfo = new FileInfo(fileName);
                // Only the file name is sent, so the remote file always lands in ftpUploadDir
                // whatever local folder it came from; an existing remote file of the same name is
                // overwritten by STOR.
                var uri = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, fileInfo.Name);
                FtpWebRequest request = (FtpWebRequest) WebRequest.Create(uri);
                request.Proxy = null;
                request.Method = "STOR";
                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                request.Timeout = 900000;
                request.UseBinary = true;
                request.KeepAlive = true;
                request.ContentLength = fileInfo.Length;
                // FtpFileChunkSize is in kilobytes, so a setting of 64 gives a 65,536 byte buffer;
                // a setting of zero gives an empty buffer.
                byte[] bytes = new byte[1024 * setting.FtpFileChunkSize];
                int bytesRead;
                // The count is kept as a long so files of 2 GB or more are sent in full.
                long remainingBytes = fileInfo.Length;
                stream = fileInfo.OpenRead();
                ftpRequestStream = request.GetRequestStream();

                // Loops on the remaining count rather than on Read returning zero, so a file that
                // shrinks while being sent makes this loop spin on zero-byte reads.
                while (remainingBytes > 0)
                {
                    bytesRead = stream.Read(bytes, 0, bytes.Length);
                    ftpRequestStream.Write(bytes, 0, bytesRead);
                    remainingBytes -= bytesRead;
                }
                ftpRequestStream.Close();
                ftpRequestStream = null;
                Thread.Sleep(1000);
                // The response is read after the request stream is closed, so the status checked
                // here reflects the completed transfer.
                using (FtpWebResponse ftpResponse = (FtpWebResponse) request.GetResponse())
                {
                    // Only these two codes count as success; any other status falls through to
                    // return false without an exception.
                    if (ftpResponse.StatusCode == FtpStatusCode.CommandOK ||
                        ftpResponse.StatusCode == FtpStatusCode.ClosingData)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                if (ftpRequestStream != null)
                {
                    ftpRequestStream.Close();
                    ftpRequestStream.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// Download file from FTP server.
        /// </summary>
        /// <param name="ftpServer">The URL of the FTP file to download</param>
        /// <param name="fileToDownload"></param>
        /// <param name="ftpUsername">The username of the FTP user who's downloading the file</param>
        /// <param name="ftpPassword">The password of the user downloading the file</param>
        /// <param name="tempDirPath"></param>
        /// <returns>A string value which indicates the status result of the method</returns>
        public static string Download(string ftpServer, string fileToDownload, string ftpUsername, string ftpPassword, string tempDirPath)
        {
            //Create some variables for use later
            var resultMessage = "";

            var filename = new FileInfo(fileToDownload).Name;

            // The temp path is joined with "/", and any file of the same name there is replaced
            // because the stream uses FileMode.Create.
            var localPath = tempDirPath + "/" + filename;

            // Unlike Upload, a "/" is inserted after the host, so fileToDownload is a path
            // relative to the FTP root.
            string uri = string.Format("ftp://{0}/{1}", ftpServer, fileToDownload);

            //Construct the FTP request
            var request = (FtpWebRequest) WebRequest.Create(uri);
            request.Method = "RETR";
            request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
            request.UseBinary = true;
            request.Proxy = null;
            try
            {
                //Instantiate a file stream to write to and open the RETR command on the FTP server
                var response = (FtpWebResponse) request.GetResponse();

                Stream ftpStream = response.GetResponseStream();
                var buffer = new byte[2048];
                var fs = new FileStream(localPath, FileMode.Create);
                int readCount = ftpStream.Read(buffer, 0, buffer.Length);

                while (readCount > 0)
                {
                    fs.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, buffer.Length);
                }

                resultMessage = response.StatusDescription;
                fs.Close();
                ftpStream.Close();
                Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so an empty string is the only sign of a
                // failed download.
                LogHelper.WriteLog(ex);
            }
            // On success this holds the server's status text from the RETR response, not a fixed
            // value.
            return resultMessage;
        }

        /// <summary>
        /// Returns the bare name listing of the directory, one entry per element, or null when
        /// listing fails.
        /// </summary>
        private static string[] GetFiles(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir = "")
        {
            try
            {
                var result = new System.Text.StringBuilder();
                // The trailing "/" makes the URI name a directory so NLST lists its contents.
                string uri = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, "");
                FtpWebRequest reqFtp;
                reqFtp = (FtpWebRequest)FtpWebRequest.Create(uri);
                reqFtp.UseBinary = true;
                reqFtp.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                reqFtp.Method = WebRequestMethods.Ftp.ListDirectory;
                WebResponse response = reqFtp.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());

                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                // Drops the final newline so Split does not produce a trailing empty entry; on an
                // empty listing LastIndexOf returns -1, Remove throws, and the method returns
                // null.
                result.Remove(result.ToString().LastIndexOf('\n'), 1);
                reader.Close();
                response.Close();
                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes each history file from the server only if a listing entry contains its name; if
        /// the listing fails nothing is deleted.
        /// </summary>
        public static void DeleteFTP(string ftpServer, string ftpUsername, string ftpPassword, string ftpUploadDir, List<EHistoryFiles> filesToDelete)
        {
            var list = GetFiles(ftpServer, ftpUsername, ftpPassword, ftpUploadDir);

            if (list == null) return;

            foreach (var fileToDelete in filesToDelete)
            {
                var uri = string.Format("ftp://{0}{1}/{2}", ftpServer, ftpUploadDir, fileToDelete.BARFileName);

                // Contains is a substring test, so a name such as "a.bak" also matches "data.bak"
                // in the listing.
                var objectToDelete = list.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));
                if (objectToDelete != null)
                {
                    FtpWebRequest reqFtp = (FtpWebRequest)FtpWebRequest.Create(uri);
                    reqFtp.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                    reqFtp.KeepAlive = false;
                    reqFtp.Method = WebRequestMethods.Ftp.DeleteFile;

                    string result = string.Empty;
                    FtpWebResponse response = (FtpWebResponse)reqFtp.GetResponse();
                    long size = response.ContentLength;
                    Stream datastream = response.GetResponseStream();
                    StreamReader sr = new StreamReader(datastream);
                    result = sr.ReadToEnd();
                    sr.Close();
                    datastream.Close();
                    response.Close();
                    // Waits three seconds after each delete, so the total time grows by three
                    // seconds per file removed.
                    Thread.Sleep(3000);
                }
            }
        }

        public static DateTime GetLastModifiedDate(string serverUrl)
        {
            //Create an instance to the FTP object
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(serverUrl);

            //Specify the command to get the date modified
            request.Method = WebRequestMethods.Ftp.GetDateTimestamp;

            //Return the date to the caller
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            return response.LastModified;

        }
    }
}
