/*
 * Supplies settings read from the registry and thin wrappers over the Drive v2 API: forcing an
 * authorization round trip, creating folders and listing files. Each settings property reads the
 * local-machine registry on every access and gives an empty string when the value is missing. The
 * Drive wrappers take a service that is already built. RetrieveAllFiles follows page tokens to the
 * end, while RetrieveLastUpdatedFile reads one page; both log request errors to the console
 * instead of throwing.
 */
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using System;
using System.Collections.Generic;

namespace Zalviria.BAR.Cloud
{
    internal class Utilities
    {
        #region Constants
        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE that holds the three values read by the properties below.
        /// </summary>
        private const string REG_PATH_ZALVIRIA_BAR = @"SOFTWARE\Zalviria\BAR";
        private const string REG_KEY_PRODUCT = "Product";
        private const string REG_KEY_GOOGLE_O_AUTH_API = "GoogleOAuthApi";
        private const string REG_KEY_GOOGLE_USER_INFO_API = "GoogleUserInfoApi";
        #endregion

        #region Propeties
        public static string ApplicationTitle
        {
            get
            {
                return Win.Core.Utilities.WinUtility.ReadRegistry(Microsoft.Win32.Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_PRODUCT) ?? string.Empty;
            }
        }

        public static string GoogleOAuthApi
        {
            get
            {
                return Win.Core.Utilities.WinUtility.ReadRegistry(Microsoft.Win32.Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_GOOGLE_O_AUTH_API) ?? string.Empty;
            }
        }

        public static string GoogleUserInfoApi
        {
            get
            {
                return Win.Core.Utilities.WinUtility.ReadRegistry(Microsoft.Win32.Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_GOOGLE_USER_INFO_API) ?? string.Empty;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        ///  Just a dummy request to force authentication
        /// </summary>
        /// <param name="service">Drive Service</param>
        /// <exception cref="System.Exception">System.Exception...</exception>
        public static void ForceAuthentication(DriveService service)
        {
            // The listing is discarded; the request only makes the authenticator obtain
            // authorization. Any failure is rethrown as a plain Exception that keeps only the
            // original message.
            try
            {
                var request = service.Files.List();

                var files = request.Fetch();
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creates a new directory
        /// </summary>
        /// <param name="service">Drive API service instance.</param>
        /// <returns>
        /// File resource of created directory
        /// </returns>
        public static File CreateDirectory(DriveService service)
        {
            // Creates a folder with a fixed title and description and no parent set.
            File NewFile = new File();
            NewFile.Title = "Folder1";
            NewFile.Description = "document description";
            NewFile.MimeType = "application/vnd.google-apps.folder";

            var request = service.Files.Insert(NewFile);
            File newFile = request.Fetch();
            return newFile;
        }

        /// <summary>
        /// Creates a new directory
        /// </summary>
        /// <param name="service">Drive API service instance.</param>
        /// <returns>
        /// File resource of created directory
        /// </returns>
        public static File CreateDirectory(DriveService _service, string _title, string _description, string _parent)
        {
            File _file = null;
            File file = new File();
            file.Title = _title;
            file.Description = _description;
            file.MimeType = "application/vnd.google-apps.folder";
            // The new folder is placed under the Drive item whose Id is _parent.
            file.Parents = new List<ParentReference>()
                               {
                                   new ParentReference() {Id = _parent}
                               };

            try
            {
                var request = _service.Files.Insert(file);
                _file = request.Fetch();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }

            return _file;
        }

        /// <summary>
        /// Retrieve a list of File resources.List.
        /// NOTE: Traverses all pages
        /// </summary>
        /// <param name="service">Drive API service instance.</param>
        /// <returns>List of File resources.</returns>
        public static List<File> RetrieveAllFiles(DriveService service, string search)
        {
            List<File> result = new List<File>();
            FilesResource.ListRequest request = service.Files.List();

            // A null search lists without a query; an empty string is still assigned to Q.
            if (search != null)
            {
                request.Q = search;
            }

            do
            {
                try
                {
                    // Variable with object return from GDrive service  with list fecth.
                    FileList files = request.Fetch();

                    result.AddRange(files.Items);
                    // The loop ends when the service returns no next-page token.
                    request.PageToken = files.NextPageToken;
                }
                catch (Exception e)
                {
                    // An error ends the paging; files gathered from earlier pages are still
                    // returned.
                    Console.WriteLine("An error occurred: " + e.Message);
                    request.PageToken = null;
                }
            } while (!String.IsNullOrEmpty(request.PageToken));

            return result;
        }

        /// <summary>
        /// Retrieve last updated file
        /// </summary>
        /// <param name="service">Drive API service instance.</param>
        /// <returns>List of File resources.</returns>
        public static List<File> RetrieveLastUpdatedFile(DriveService service, string search)
        {
            List<File> result = new List<File>();
            FilesResource.ListRequest request = service.Files.List();

            if (search != null)
            {
                request.Q = search;
            }

            // Fetches a single page, in the order the service returns it; nothing is sorted by
            // modification date here.
            try
            {
                // Variable with object return from GDrive service  with list fecth.
                FileList files = request.Fetch();

                result.AddRange(files.Items);
            }
            catch (Exception e)
            {
                // On error the empty list is returned, so callers cannot tell a failure from a
                // Drive with no files.
                Console.WriteLine("An error occurred: " + e.Message);
                request.PageToken = null;
            }

            return result;
        }
        #endregion
    }
}
