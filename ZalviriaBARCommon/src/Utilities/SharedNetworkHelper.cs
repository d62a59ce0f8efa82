/*
 * Provides Windows network logon and impersonation for reaching shared folders, plus recursive
 * clearing, copying and retrying deletion of files and directories. The three-argument
 * IsUserLoggedOn stores a logon token and an impersonation context in static fields, and Dispose,
 * though an instance method, releases those same static fields, so impersonation started by any
 * caller lasts until Dispose runs on some instance. ClearNetworkDirectory runs that logon before
 * deleting files. DeleteFile and both list-based deletion helpers log or swallow errors, while the
 * recursive ClearDirectory and CopyDirectory let IO exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;

namespace Zalviria.BAR.Common.Utilities
{
    public class SharedNetworkHelper
    {
        /// <summary>
        /// Token shared by all callers; each logon overwrites it, and only Dispose closes it.
        /// </summary>
        private static IntPtr userHandle = IntPtr.Zero;
        /// <summary>
        /// Context from the latest impersonation; Undo in Dispose returns the thread to its own
        /// identity.
        /// </summary>
        private static WindowsImpersonationContext impersonationContext = null;
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);
        [DllImport("kernel32", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The result comes only from Directory.Exists under the calling thread's current identity;
        /// a path that is not an absolute URI makes new Uri throw, which is logged and yields
        /// false.
        /// </summary>
        public static bool IsUserLoggedOn(string server, string username, string password, string path)
        {
            bool result = false;
            try
            {
                var credentials = new NetworkCredential(username, password, server);
                var myNetworkCredential = new CredentialCache();
                myNetworkCredential.Add(new Uri(path), "Basic", credentials);
                result = Directory.Exists(path);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return result;
        }

        /// <summary>
        /// NEW_CREDENTIALS keeps the local identity and uses the given account only for outbound
        /// network access; the token is then impersonated on the calling thread. An empty username
        /// skips logon and returns false, and a failed logon becomes a Win32Exception carrying the
        /// system error code, which is logged and also yields false.
        /// </summary>
        public static bool IsUserLoggedOn(string server, string username, string password)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(username))
                {
                    const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
                    const int LOGON32_PROVIDER_WINNT50 = 3;
                    result = LogonUser(username, server, password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out userHandle);
                    if (!result) throw new Win32Exception(Marshal.GetLastWin32Error());
                    impersonationContext = WindowsIdentity.Impersonate(userHandle);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return result;
        }

        public SharedNetworkHelper()
        {
        }

        public void Dispose()
        {
            try
            {
                if (userHandle != IntPtr.Zero)
                    CloseHandle(userHandle);
                if (impersonationContext != null)
                    impersonationContext.Undo();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        public static void ClearDirectory(string dirPath, bool removeChildOnly)
        {
            // When false, dirPath itself goes with everything in it. When true, files at every
            // depth are deleted but the folder tree stays: for A holding g.txt and B/f.txt, both
            // files go while A and B remain.
            if (!removeChildOnly)
            {
                Directory.Delete(dirPath, true);
                return;
            }

            string[] folderPaths = Directory.GetDirectories(dirPath);
            foreach (var folder in folderPaths)
            {
                ClearDirectory(folder, true);
            }

            var filePaths = Directory.GetFiles(dirPath);
            foreach (var filePath in filePaths)
            {
                File.Delete(filePath);
            }
        }

        public static void CopyDirectory(string Src, string Dst)
        {
            // The trailing separator lets entry names be appended directly; an empty Dst throws
            // IndexOutOfRangeException here.
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar) Dst += Path.DirectorySeparatorChar;
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            String[] Files;

            // Subfolders are copied recursively and existing destination files are overwritten.
            Files = Directory.GetFileSystemEntries(Src);
            foreach (String Element in Files)
            {
                // Sub directories

                if (Directory.Exists(Element))
                    CopyDirectory(Element, Dst + Path.GetFileName(Element));
                // Files in directory
                else
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
            }
        }

        public static void DeleteFile(string fileName)
        {
            try
            {
                var fileinfo = new FileInfo(fileName);

                // A missing file leaves the method with nothing done.
                if (fileinfo.Exists)
                {
                    int count = 0;
                    bool shouldExit = false;
                    // Each pass attempts the deletion itself through CanDelete. Count is checked
                    // only after a failed attempt, so there are up to 61 attempts with 2-second
                    // sleeps between them, about two minutes in all, before the method gives up
                    // without raising an error.
                    while (shouldExit == false)
                    {
                        GC.Collect();

                        if (CanDelete(fileinfo))
                        {
                            shouldExit = true;
                        }
                        else if (count >= 60)
                        {
                            shouldExit = true;
                        }
                        else
                        {
                            Thread.Sleep(2000);
                        }
                        count++;
                    }
                }
                fileinfo = null;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Identifies whether a file can be deleted
        /// </summary>
        /// <param name="file">The file in question</param>
        /// <returns>True if it can be deleted or false otherwise</returns>
        private static bool CanDelete(FileInfo file)
        {
            // The deletion is the probe: success both returns true and removes the file, and any
            // exception returns false.
            bool canDelete = true;
            try
            {
                //this will crash if the file is being accessed elsewhere

                file.Delete();
            }
            catch
            {
                canDelete = false;
            }
            return canDelete;
        }

        public static void ClearDirectory(string dirPath, List<EHistoryFiles> filesToDelete)
        {
            try
            {
                // Only the top level is searched. For each entry, the first path containing its
                // BARFileName is deleted. Because this is a substring match, a.bak also matches
                // data.bak if that file is listed first.
                string[] filePaths = Directory.GetFiles(dirPath, "*.*", SearchOption.TopDirectoryOnly);

                foreach (var fileToDelete in filesToDelete)
                {
                    var filePath = filePaths.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));
                    if (filePath != null)
                    {
                        try
                        {
                            var file = new FileInfo(filePath); file.Delete();
                        }
                        catch { }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        public static void ClearNetworkDirectory(string dirPath, List<EHistoryFiles> filesToDelete, string server, string username, string password)
        {
            try
            {
                // An empty username or a failed logon returns without deleting anything; after a
                // successful logon, impersonation stays active once this method returns.
                if (!SharedNetworkHelper.IsUserLoggedOn(server, username, password))
                    return;
                string[] filePaths = Directory.GetFiles(dirPath, "*.*", SearchOption.TopDirectoryOnly);

                foreach (var fileToDelete in filesToDelete)
                {
                    var filePath = filePaths.FirstOrDefault(t => t.Contains(fileToDelete.BARFileName));
                    if (filePath != null)
                    {
                        try
                        {
                            var file = new FileInfo(filePath); file.Delete();
                        }
                        catch { }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
