/*
 * Packs a staging folder into one archive, optionally AES-encrypted and split into parts, and
 * unpacks archives into the folder that holds them, using the DotNetZip library. AddToArchive
 * builds the archive path from the folder name, calls CompressFile and then removes the staging
 * folder. The ExtractFile overloads call Extract and then delete the archives they were given, and
 * Extract checks every entry with IsInsideFolder before writing anything. Public methods log
 * errors, record the message on the passed info object where there is one, and report success as a
 * bool.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using System.Threading;
using Zalviria.BAR.Common.Utilities;

namespace Zalviria.BAR.Common.Utilities
{
    public class ZipHelper
    {
        /// <summary>
        /// Errors are logged and then rethrown, so a failed save reaches the caller.
        /// </summary>
        private static void CompressFile(string sourcePath, string zipFileName, string password, bool multiPartZip, bool useZip64, int partSize)
        {
            try
            {
                int PartSizeInMB;
                ZipFile zip = new ZipFile();
                PartSizeInMB = partSize;
                // AsNecessary uses 64-bit extensions only when sizes or entry counts exceed the
                // classic zip limits.
                if (useZip64)
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                if (!string.IsNullOrWhiteSpace(password))
                {
                    zip.Password = password;
                    // Password and encryption apply to entries added after they are set, which is
                    // why both come before AddDirectory.
                    zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                }
                // The folder's contents go to the root of the archive, so extracting into a parent
                // folder puts the files there directly, not under the source folder's name.
                zip.AddDirectory(sourcePath);
                if (multiPartZip)
                {
                    // Part size is given in megabytes and converted to bytes, for example 100
                    // gives 104,857,600; with splitting off the archive is saved as one file.
                    zip.MaxOutputSegmentSize = PartSizeInMB * 1024 * 1024;
                }
                Thread.Sleep(2000);
                zip.Save(zipFileName);
                zip.Dispose();
                Thread.Sleep(2000);
            }
            catch (Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
                throw;
            }
        }

        private static void Extract(string zipFileName, string destFolderPath, string password)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(zipFileName))
                {
                    // The same password that CompressFile set decrypts the entries.
                    if (!string.IsNullOrWhiteSpace(password))
                        zip.Password = password;
                    // Every entry is checked before ExtractAll runs, so one bad entry stops the
                    // whole archive and nothing from it is written; existing files are otherwise
                    // overwritten without prompting.
                    foreach (ZipEntry entry in zip)
                    {
                        if (!IsInsideFolder(destFolderPath, entry.FileName))
                        {
                            throw new InvalidDataException("Archive entry '" + entry.FileName + "' points outside the destination folder.");
                        }
                    }
                    zip.ExtractAll(destFolderPath, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                // Errors here, including a rejected entry, are logged and not rethrown, so callers
                // return normally after a failed extraction.
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
        }

        private static bool IsInsideFolder(string baseFolder, string entryName)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator keeps a sibling such as C:\Out2 from matching base C:\Out by
            // prefix alone; an empty base means the current directory.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static bool CreateBusyBackupFile(string source, string destination, string password)
        {
            string tempZipDestBarFile = string.Empty;
            bool result = false;
            try
            {
                string tempDir = Path.GetDirectoryName(destination);
                // Only the top level of source is scanned, first for .mdb files and then for .bds
                // files, each copied under its own name into destination.
                string[] mdbFiles = Directory.GetFiles(source, "*.mdb");
                foreach (string mdbFile in mdbFiles)
                {
                    // File.Copy does not overwrite, so a name already present in destination
                    // throws, the method logs and returns false, and files copied before it stay
                    // in place.
                    File.Copy(mdbFile, Path.Combine(destination, Path.GetFileName(mdbFile)));
                }
                mdbFiles = null;
                mdbFiles = Directory.GetFiles(source, "*.bds");
                foreach (string mdbFile in mdbFiles)
                {
                    File.Copy(mdbFile, Path.Combine(destination, Path.GetFileName(mdbFile)));
                }

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            return result;
        }

        public static bool AddToArchive(string source, string password, bool multiPartZip, int partSize, FileExtension extension, out string tempZipDestBarFile,EBackupFileInfo backupFileInfo)
        {
            tempZipDestBarFile = string.Empty;
            bool result = false;
            try
            {
                string sourceDir = Path.GetDirectoryName(source);
                string Name = Path.GetFileName(source);
                string type = Enum.GetName(typeof(FileExtension), extension);
                Name = Name + "." + type;
                // For example, source C:\B\Set1 with extension Bar gives tempDir
                // C:\B\Set1\Set1.Bar, and removing the characters from the separator up to the
                // extension leaves C:\B\Set1.Bar.
                string tempDir = source + @"\" + Name;
                // Name.Length - type.Length is the base name length plus one, covering the
                // separator and base name: for Set1.Bar that is 5 characters, \Set1.
                tempZipDestBarFile = tempDir.Remove(tempDir.IndexOf(@"\" + Name), Name.Length - type.Length);
                // Compression runs only when no folder named like the archive exists inside
                // source; either way result becomes true.
                if (!Directory.Exists(tempDir))
                {
                    CompressFile(source, tempZipDestBarFile, password, multiPartZip, useZip64: true, partSize: partSize);
                }
                result = true;
            }
            catch (Exception ex)
            {
                backupFileInfo.Error = ex.Message;
                result = false;
                Directory.Delete(source, true);
                File.Delete(tempZipDestBarFile);
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            finally
            {
                // The staging folder is removed after every run, success or failure, so source
                // must be a disposable copy.
                if (Directory.Exists(source))
                {
                    Directory.Delete(source, true);
                }
            }
            return result;
        }      

        public static bool ExtractFile(string[] zipFiles, string source, out string tempDestRestoreFile, ERestoreFileInfo restoreFileInfo, bool busy)
        {
            tempDestRestoreFile = string.Empty;
            bool result = false;

            try
            {
                string sourceDir = Path.GetDirectoryName(source);
                // Each listed archive is extracted into the folder containing source, and that
                // folder is returned through tempDestRestoreFile.
                foreach (string s in zipFiles)
                {
                    Extract(s, sourceDir, string.Empty);                 
                }                              
                tempDestRestoreFile = sourceDir;
                result = true;
            }
            catch (Exception ex)
            {
                restoreFileInfo.Error = ex.Message;
                result = false;
                Directory.Delete(source, true);
                File.Delete(tempDestRestoreFile);
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            finally
            {
                // All listed archives are deleted afterwards whether or not extraction succeeded.
                foreach (string s in zipFiles)
                {
                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }
                }
            }
            return result;
        }

        public static bool ExtractFile(string[] zipFiles, string source, out string tempDestRestoreFile, ERestoreFileInfo restoreFileInfo)
        {
            tempDestRestoreFile = string.Empty;
            bool result = false;

            try
            {
                string sourceDir = Path.GetDirectoryName(source);
                // Only source is extracted here; zipFiles is used only by the deletion in finally.
                Extract(source, sourceDir, string.Empty);                
                tempDestRestoreFile = sourceDir;
                result = true;
            }
            catch (Exception ex)
            {
                restoreFileInfo.Error = ex.Message;
                result = false;
                Directory.Delete(source, true);
                File.Delete(tempDestRestoreFile);
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            finally
            {
                foreach (string s in zipFiles)
                {
                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }
                }
            }
            return result;
        }

        public static bool ExtractFile( string source, out string tempDestRestoreFile, ERestoreFileInfo restoreFileInfo)
        {
            tempDestRestoreFile = string.Empty;
            bool result = false;

            try
            {
                string sourceDir = Path.GetDirectoryName(source);
                Extract(source, sourceDir, string.Empty);             
                tempDestRestoreFile = sourceDir;
                result = true;
            }
            catch (Exception ex)
            {
                restoreFileInfo.Error = ex.Message;
                result = false;
                Directory.Delete(source, true);
                File.Delete(tempDestRestoreFile);
                Zalviria.Logging.LogHelper.WriteLog(ex);
            }
            finally
            {
                if (File.Exists(source))
                {
                    File.Delete(source);
                }
            }
            return result;
        }
    }
}
