using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.DirectoryServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Management;
using System.Security;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Xml;
using System.Xml.Serialization;
using Zalviria.Win.Core.Exceptions;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Provides utility functions.
    /// </summary>
    public static class WinUtility
    {
        /// <summary>
        /// Gets the property name.
        /// </summary>
        /// <param name="expression">The property expression.</param>
        /// <returns></returns>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            // The lambda body must be a member access, such as () => order.Total, which yields
            // "Total"; a field works the same way. Any other body, such as a method call or
            // arithmetic, makes this cast throw InvalidCastException.
            MemberExpression memberExpression = (MemberExpression)expression.Body;
            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <returns></returns>
        public static string GetServer(string server)
        {
            // A null input is treated as empty, so the method returns an empty string rather than
            // throwing.
            if (server == null)
                server = String.Empty;

            string result;

            // Only the part before the first colon is kept, so "srv01 : 3390" gives "srv01"; input
            // without a colon is returned trimmed.
            if (server.Contains(":"))
            {
                result = server.Substring(0, server.IndexOf(":"));
                result = result == null ? string.Empty : result.Trim();
            }
            else
                result = server.Trim();

            return result;
        }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <returns></returns>
        public static int GetPort(string server)
        {
            // A null input is treated as empty and falls through to the 3389 default below.
            if (server == null)
                server = String.Empty;

            int result;

            // The port is taken from everything after the first colon. "srv01:3390" gives 3390,
            // while "srv01:" and "srv01" both give 3389. Text after the colon that is not a plain
            // integer, such as "a:b:c" or "srv:x", makes Int32.Parse throw FormatException.
            if (server.Contains(":"))
            {
                string port = server.Substring(server.IndexOf(":") + 1);

                if (String.IsNullOrWhiteSpace(port))
                    result = 3389;
                else
                    result = Int32.Parse(port.Trim());
            }
            else
                result = 3389;

            return result;
        }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns></returns>
        public static string GetDomain(string username)
        {
            // A null username is treated as empty, so the result is an empty string.
            if (username == null)
                username = String.Empty;

            string result;

            // The domain is the text before the first backslash, so "CORP\alice" gives "CORP". A
            // name without a backslash has no domain, and the result is an empty string rather
            // than the machine name.
            if (username.Contains("\\"))
            {
                result = username.Substring(0, username.IndexOf("\\"));
                result = result == null ? string.Empty : result.Trim();
            }
            else
                result = String.Empty;

            return result;
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns></returns>
        public static string GetUser(string username)
        {
            // A null username is treated as empty, so the result is an empty string.
            if (username == null)
                username = String.Empty;

            string result;

            // The user is the text after the first backslash, so "CORP\alice" gives "alice". A
            // name without a backslash is returned whole, trimmed, which makes this the
            // counterpart of GetDomain.
            if (username.Contains("\\"))
            {
                result = username.Substring(username.IndexOf("\\") + 1);
                result = result == null ? string.Empty : result.Trim();
            }
            else
                result = username.Trim();

            return result;
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <param name="user">The user.</param>
        /// <returns></returns>
        public static string GetUsername(string domain, string user)
        {
            string result;

            // This inverts GetDomain and GetUser: ("CORP", "alice") gives "CORP\alice", and a
            // blank domain gives just "alice". The user argument is trimmed without a null check,
            // so a null user throws NullReferenceException.
            if (String.IsNullOrWhiteSpace(domain))
                result = user.Trim();
            else
                result = String.Format("{0}\\{1}", domain.Trim(), user.Trim());

            return result;
        }

        /// <summary>
        /// Gets the user SID.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <returns></returns>
        public static string GetUserSID(string domainName, string accountName)
        {
            // An empty account short-circuits to an empty string, so no account lookup is
            // attempted.
            if (String.IsNullOrEmpty(accountName))
                return String.Empty;

            // Translate asks Windows to map the name to a security identifier. An account that
            // cannot be mapped makes it throw IdentityNotMappedException, and nothing here catches
            // that.
            NTAccount ntAccount = new NTAccount(domainName, accountName);
            IdentityReference securityIdentifier = ntAccount.Translate(typeof(SecurityIdentifier));
            SecurityIdentifier sid = (SecurityIdentifier)securityIdentifier;

            return sid.ToString();
        }

        /// <summary>
        /// The registry key under HKLM that has one subkey per local profile, named by the SID; its
        /// ProfileImagePath value holds the profile folder.
        /// </summary>
        private const string REG_PATH_PROFILE_LIST = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
        private const string PROFILE_PATH = "ProfileImagePath";

        /// <summary>
        /// Gets the user profile folder path.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <returns></returns>
        public static string GetUserProfileFolderPath(string domainName, string accountName)
        {
            // GetUserSID runs outside the try below, so a failed account lookup still propagates
            // to the caller. Only failures while reading the registry are turned into an empty
            // string.
            string sid = GetUserSID(domainName, accountName);
            string regSubPath = String.Format(@"{0}\{1}", REG_PATH_PROFILE_LIST, sid);

            string result;

            try
            {
                // A missing SID subkey leaves ReadRegistry with a null key, so it throws; the
                // catch below turns that into an empty result.
                result = ReadRegistry(Registry.LocalMachine, regSubPath, PROFILE_PATH);
            }
            catch
            {
                result = String.Empty;
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the user profile folder.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <returns></returns>
        public static string GetUserProfileFolderName(string domainName, string accountName)
        {
            // Path.GetFileName keeps the last path segment, so "C:\Users\alice" gives "alice". An
            // empty path from a failed lookup gives an empty name.
            string path = GetUserProfileFolderPath(domainName, accountName);
            return Path.GetFileName(path);
        }

        /// <summary>
        /// Parses the specified member.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns></returns>
        public static T ParseEnum<T>(object member)
        {
            // The object is turned into text first, so an enum value of another type is matched by
            // its name, and a boxed number by its numeric text. A null member throws
            // NullReferenceException.
            return ParseEnum<T>(member.ToString());
        }

        /// <summary>
        /// Parses the specified member.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns></returns>
        public static T ParseEnum<T>(string member)
        {
            // The true argument makes the match case-insensitive, so "red" and "RED" both parse to
            // a member named Red. Numeric text such as "2" is also accepted. A T that is not an
            // enum, or a name that does not match, makes Enum.Parse throw ArgumentException.
            return (T)Enum.Parse(typeof(T), member.ToString(), true);
        }

        /// <summary>
        /// Checks the registry.
        /// </summary>
        /// <param name="rootKey">The root key.</param>
        /// <param name="subKey">The sub key.</param>
        /// <returns></returns>
        public static bool CheckRegistry(RegistryKey rootKey, string subKey)
        {
            bool result = false;
            RegistryKey regKey = null;

            try
            {
                // The key is opened read-only, and a null result means the subkey does not exist.
                // The finally block releases the handle in either case.
                regKey = rootKey.OpenSubKey(subKey);
                result = regKey != null;
            }
            finally
            {
                if (regKey != null)
                    regKey.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Checks the registry.
        /// </summary>
        /// <param name="rootKey">The root key.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns></returns>
        public static bool CheckRegistry(RegistryKey rootKey, string subKey, string keyName)
        {
            bool result = false;
            RegistryKey regKey = null;

            try
            {
                regKey = rootKey.OpenSubKey(subKey);

                // This early return still runs the finally block, but regKey is null then, so
                // there is nothing to dispose.
                if (regKey == null)
                    return result;

                // GetValue returns null when the named value is absent, so this reports whether
                // the value exists and not whether it has content.
                result = regKey.GetValue(keyName) != null;
            }
            finally
            {
                if (regKey != null)
                    regKey.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reads the registry.
        /// </summary>
        /// <param name="rootKey">The root key.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns></returns>
        public static string ReadRegistry(RegistryKey rootKey, string subKey, string keyName)
        {
            string result = String.Empty;
            RegistryKey regKey = null;

            try
            {
                // If the subkey does not exist, regKey is null and the GetValue call throws
                // NullReferenceException; callers such as GetUserProfileFolderPath catch that. A
                // missing value gives null, which Convert.ToString turns into an empty string.
                regKey = rootKey.OpenSubKey(subKey);
                result = Convert.ToString(regKey.GetValue(keyName));
            }
            finally
            {
                if (regKey != null)
                    regKey.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Writes the registry.
        /// </summary>
        /// <param name="rootKey">The root key.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="keyValue">The key value.</param>
        /// <param name="valueType">Type of the value.</param>
        public static void WriteRegistry(RegistryKey rootKey, string subKey, string keyName, object keyValue, RegistryValueKind valueType)
        {
            RegistryKey regKey = null;

            try
            {
                // CreateSubKey opens the key for writing if it exists, or creates it along with
                // any missing parent keys, so the caller does not need to check first.
                regKey = rootKey.CreateSubKey(subKey);
                // valueType sets how the value is stored, for example DWord for a 32-bit integer;
                // a keyValue that cannot be converted to that kind makes SetValue throw.
                regKey.SetValue(keyName, keyValue, valueType);
            }
            finally
            {
                if (regKey != null)
                    regKey.Dispose();
            }
        }

        /// <summary>
        /// Deletes the registry.
        /// </summary>
        /// <param name="rootKey">The root key.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="keyName">Name of the key.</param>
        public static void DeleteRegistry(RegistryKey rootKey, string subKey, string keyName)
        {
            RegistryKey regKey = null;

            try
            {
                // The true flag opens the key writable, which DeleteValue needs. A missing subkey
                // returns null, and the next line then throws.
                regKey = rootKey.OpenSubKey(subKey, true);
                // DeleteValue with this overload throws ArgumentException when the named value
                // does not exist.
                regKey.DeleteValue(keyName);
            }
            finally
            {
                if (regKey != null)
                    regKey.Dispose();
            }
        }

        /// <summary>
        /// Reads the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static string ReadStream(Stream stream)
        {
            string result = String.Empty;
            StreamReader reader = null;

            try
            {
                // Reading starts at the stream's current position. Closing the reader in the
                // finally block also closes the caller's stream, so the stream cannot be used
                // after this returns.
                reader = new StreamReader(stream, Encoding.UTF8);
                result = reader.ReadToEnd();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the memory stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static String ReadMemoryStream(MemoryStream stream)
        {
            string result = String.Empty;
            StreamReader reader = null;

            try
            {
                // Serialize and SerializeList rewind their stream before calling this, because
                // reading starts at the current position. The reader's Close also closes the
                // stream, so the caller's own later Close calls act on an already closed stream.
                reader = new StreamReader(stream, Encoding.UTF8);
                result = reader.ReadToEnd();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the memory stream.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static MemoryStream GetMemoryStream(String xml)
        {
            // The string is encoded as UTF-8 without a byte-order mark, and the stream starts at
            // position 0 so it can be read at once. The caller owns the returned stream and must
            // dispose it. A null xml throws ArgumentNullException.
            byte[] array = Encoding.UTF8.GetBytes(xml);
            MemoryStream memoryStream = new MemoryStream(array);

            return memoryStream;
        }

        /// <summary>
        /// Checks the file path and ensures the directory exists.
        /// </summary>
        /// <param name="file">The file.</param>
        public static void EnsureDirectory(string file)
        {
            // The argument is a file path, and only its parent folder is created. A bare file name
            // has no directory part, so nothing is created for it.
            string dir = Path.GetDirectoryName(file);

            // CreateDirectory also creates any missing intermediate folders, so one call covers a
            // deep path.
            if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Moves the directory.
        /// </summary>
        /// <param name="sourceDirName">Name of the source dir.</param>
        /// <param name="destDirName">Name of the dest dir.</param>
        public static void MoveDirectory(string sourceDirName, string destDirName, bool overwrite)
        {
            // The source is deleted only after the full recursive copy finishes without throwing.
            // When overwrite is false and the destination exists, the files land in a timestamped
            // sibling folder, and the source is still deleted afterwards.
            CopyDirectory(sourceDirName, destDirName, true, overwrite);
            Directory.Delete(sourceDirName, true);
        }

        /// <summary>
        /// Copies the directory.
        /// </summary>
        /// <param name="sourceDirName">Name of the source dir.</param>
        /// <param name="destDirName">Name of the dest dir.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        public static void CopyDirectory(string sourceDirName, string destDirName, bool recursive, bool overwrite)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            // The check is done before any destination folder is created, so a bad source leaves
            // no empty folder behind.
            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            if (overwrite)
            {
                if (!Directory.Exists(destDirName))
                    Directory.CreateDirectory(destDirName);
            }
            else
            {
                if (Directory.Exists(destDirName))
                {
                    // With overwrite off, an existing destination is not touched. For example,
                    // "Backup" becomes "Backup " followed by the current time in yyyy-MM-dd
                    // HH-mm-ss form, and everything is copied into that new folder.
                    destDirName = destDirName + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
                    Directory.CreateDirectory(destDirName);
                }
                else
                    Directory.CreateDirectory(destDirName);
            }

            // Only files directly in this folder are copied here; subfolders are handled by the
            // recursion below. With overwrite false, CopyTo throws IOException if a target file
            // already exists.
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                string path = Path.Combine(destDirName, file.Name);
                file.CopyTo(path, overwrite);
            }

            if (recursive)
            {
                DirectoryInfo[] childDirs = dir.GetDirectories();

                foreach (DirectoryInfo childDir in childDirs)
                {
                    string path = Path.Combine(destDirName, childDir.Name);
                    // Each child is copied into a subfolder of the destination that has already
                    // been resolved, so a timestamped top-level name carries down to every level
                    // of the tree.
                    CopyDirectory(childDir.FullName, path, recursive, overwrite);
                }
            }
        }

        /// <summary>
        /// Moves the file.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="destFileName">Name of the dest file.</param>
        public static void MoveFile(string sourceFileName, string destFileName, bool overwrite)
        {
            // The source is deleted only if the copy returned normally. When overwrite is false,
            // the copy may go to a timestamped name, but the original is still removed.
            CopyFile(sourceFileName, destFileName, overwrite);
            File.Delete(sourceFileName);
        }

        /// <summary>
        /// Copies the file.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="destFileName">Name of the dest file.</param>
        /// <param name="overwrite">if set to <c>true</c> overwrite.</param>
        public static void CopyFile(string sourceFileName, string destFileName, bool overwrite)
        {
            FileInfo file = new FileInfo(sourceFileName);

            // A missing source file is reported as DirectoryNotFoundException carrying the file
            // path, so callers that catch by type must expect that type here.
            if (!file.Exists)
                throw new DirectoryNotFoundException("Source file does not exist or could not be found: " + sourceFileName);

            if (overwrite)
            {
                // Both branches copy the file; the overwrite flag only matters when the
                // destination already exists, where passing true replaces it.
                if (File.Exists(destFileName))
                    File.Copy(sourceFileName, destFileName, overwrite);
                else
                    File.Copy(sourceFileName, destFileName);
            }
            else
            {
                if (File.Exists(destFileName))
                {
                    string path = Path.GetDirectoryName(destFileName);
                    string fileName = Path.GetFileNameWithoutExtension(destFileName);
                    string extension = Path.GetExtension(destFileName);

                    // The timestamp goes before the extension, so "report.txt" becomes "report
                    // yyyy-MM-dd HH-mm-ss.txt" in the same folder. If that name also exists, for
                    // example after two copies within one second, File.Copy throws IOException.
                    string newName = fileName + " " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + extension;

                    destFileName = Path.Combine(path, newName);

                    File.Copy(sourceFileName, destFileName);
                }
                else
                    File.Copy(sourceFileName, destFileName);
            }
        }

        /// <summary>
        /// Reads the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        public static string Read(string file)
        {
            string content = string.Empty;

            FileStream fileStream = null;
            StreamReader reader = null;

            try
            {
                // FileMode.Open throws if the file does not exist, and the catch below rethrows
                // that as FileIOException. The StreamReader detects the encoding from a byte-order
                // mark and otherwise reads UTF-8.
                fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fileStream);
                content = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                // Any I/O failure surfaces as FileIOException with the original message. The
                // finally block still closes the reader and stream.
                throw new FileIOException(ex.Message, ex.InnerException);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                // Closing the reader has already closed this stream. Closing it again has no
                // further effect.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }

            return content;
        }

        /// <summary>
        /// Writes the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        public static void Write(string file, string data)
        {
            FileStream fileStream = null;
            StreamWriter writer = null;

            try
            {
                // Missing parent folders are created first, so a new path under an absent
                // directory does not fail when the file is opened.
                EnsureDirectory(file);
                // FileMode.Create replaces an existing file's contents or creates a new file, so
                // the file ends up holding exactly this data.
                fileStream = new FileStream(file, FileMode.Create, FileAccess.Write);
                writer = new StreamWriter(fileStream);
                writer.Write(data);
            }
            catch (Exception ex)
            {
                throw new FileIOException(ex.Message, ex.InnerException);
            }
            finally
            {
                // The writer is closed before the file stream so that its buffered text is flushed
                // into a stream that is still open. Reversing this order could leave the file
                // empty or incomplete.
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes the list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string SerializeList<T>(List<T> obj)
        {
            string result = string.Empty;
            MemoryStream stream = null;
            XmlTextWriter writer = null;
            XmlSerializer serializer = null;

            try
            {
                // A null list gives an empty string rather than an XML document with no items. The
                // early return still runs the finally block, where every resource is still null.
                if (obj == null)
                    return result;

                stream = new MemoryStream();
                writer = new XmlTextWriter(stream, Encoding.UTF8);

                // The root element is named after the item type plus "s", so a List<Customer> is
                // written under <Customers>. DeserializeList builds the same root, and the two
                // must agree for a round trip to work.
                XmlRootAttribute root = new XmlRootAttribute(typeof(T).Name + "s");
                serializer = new XmlSerializer(typeof(List<T>), root);

                serializer.Serialize(writer, obj);
                // After serializing, the stream's position is at its end. It is rewound so that
                // ReadMemoryStream reads the whole document from the start.
                stream.Seek(0, SeekOrigin.Begin);
                result = ReadMemoryStream(stream);
            }
            catch (Exception ex)
            {
                // Failures, such as a type that XmlSerializer cannot handle, are rethrown as
                // SerializationException.
                throw new SerializationException(ex.Message, ex.InnerException);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Serializes the specified obj.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The obj.</param>
        public static string Serialize<T>(T obj)
        {
            string result = string.Empty;
            MemoryStream stream = null;
            XmlTextWriter writer = null;
            XmlSerializer serializer = null;

            try
            {
                // A null object gives an empty string, which Deserialize in turn maps back to
                // default(T).
                if (obj == null)
                    return result;

                stream = new MemoryStream();
                writer = new XmlTextWriter(stream, Encoding.UTF8);
                // Without a custom root, the root element comes from the type's own name or from
                // any XmlRoot attribute on it.
                serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, obj);
                stream.Seek(0, SeekOrigin.Begin);
                result = ReadMemoryStream(stream);
            }
            catch (Exception ex)
            {
                throw new SerializationException(ex.Message, ex.InnerException);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes the list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static List<T> DeserializeList<T>(string xml)
        {
            List<T> result = null;

            MemoryStream stream = null;
            XmlTextReader reader = null;
            XmlSerializer serializer = null;

            try
            {
                // The list is created before the blank check, so null, empty or whitespace XML
                // gives an empty list and never null.
                result = new List<T>();

                if (String.IsNullOrWhiteSpace(xml))
                    return result;

                stream = GetMemoryStream(xml);
                reader = new XmlTextReader(stream);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // text refers to.
                reader.XmlResolver = null;

                // The root name must match the one SerializeList writes, such as <Customers> for
                // List<Customer>. XML with any other root element fails and is rethrown as
                // DeserializationException.
                XmlRootAttribute root = new XmlRootAttribute(typeof(T).Name + "s");
                serializer = new XmlSerializer(typeof(List<T>), root);

                result = (List<T>)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                throw new DeserializationException(ex.Message, ex.InnerException);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        public static T Deserialize<T>(string xml)
        {
            T result = default(T);

            MemoryStream stream = null;
            XmlTextReader reader = null;
            XmlSerializer serializer = null;

            try
            {
                // Null, empty or whitespace XML returns default(T): null for reference types and
                // zero or empty for value types.
                if (String.IsNullOrWhiteSpace(xml))
                    return result;

                stream = GetMemoryStream(xml);
                reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                serializer = new XmlSerializer(typeof(T));
                
                // The XML must match T's serialized shape. A mismatched root element or malformed
                // text throws, and the catch below wraps it.
                result = (T)serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                throw new DeserializationException(ex.Message, ex.InnerException);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Deeps the clone.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static T DeepClone<T>(T obj)
        {
            T result = default(T);

            MemoryStream stream = null;

            try
            {
                stream = new MemoryStream();
                // The object is copied by a binary round trip through memory, so the copy shares
                // no references with the original. Every type in the object graph must be marked
                // serializable; otherwise Serialize throws, and here that exception is not
                // wrapped.
                BinaryFormatter formatter = new BinaryFormatter();

                formatter.Serialize(stream, obj);
                // The stream is rewound because Serialize leaves the position at the end, where
                // Deserialize would find no data.
                stream.Position = 0;
                result = (T)formatter.Deserialize(stream);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return result;
        }
    }
}
