/*
 * Saves and loads whole files in a folder named after Utilities.ApplicationTitle under the user's
 * roaming application data directory.
 */
using System;
using System.IO;

namespace Zalviria.BAR.Cloud
{
    internal static class AppData
    {
        public static string SpecificPath
        {
            get
            {
                String roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Path.Combine(roaming, Utilities.ApplicationTitle);
            }
        }

        /// <summary>
        /// Creates the folder on first use, and every read, write and existence check goes through
        /// here, so callers never need to create it.
        /// </summary>
        public static string GetFilePath(string file)
        {
            String directory = SpecificPath;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return Path.Combine(SpecificPath, file);
        }

        public static byte[] ReadFile(string file)
        {
            String filepath = GetFilePath(file);
            // A missing file gives null instead of an exception.
            return File.Exists(filepath) ? File.ReadAllBytes(filepath) : null;
        }

        public static Boolean Exists(string file)
        {
            return File.Exists(GetFilePath(file));
        }

        public static void WriteFile(string file, byte[] contents)
        {
            string filepath = GetFilePath(file);
            // Replaces any existing file of that name.
            File.WriteAllBytes(filepath, contents);
        }
    }
}
