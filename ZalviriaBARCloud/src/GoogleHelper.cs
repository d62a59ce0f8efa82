/*
 * Uploads backup zip files to Google Drive into a chosen folder layout and later deletes uploaded
 * files and folders named in history entries. Every public operation first gets a DriveService
 * from DriveManager using the stored key. Folders are found by walking the item list returned by
 * Utilities.RetrieveAllFiles and taking the first item whose title matches exactly. The two Upload
 * overloads share the instance fields FolderID, preZipfile and dateWisefolderFile, so where each
 * file lands depends on the files uploaded earlier through the same instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Common.Enumerations;
using Google.Apis.Authentication.OAuth2;
using Google.Apis.Authentication.OAuth2.DotNetOpenAuth;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Microsoft.Win32;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Util;


namespace Zalviria.BAR.Cloud
{
	/// <summary>
	/// Keeps the folder state of the current upload run in its fields, so one instance should serve
	/// one run and its files must arrive in order, grouped by source.
	/// </summary>
	public class GoogleHelper
	{
		/// <summary>
		/// Zip names starting with this prefix take their source name up to the first '_' instead
		/// of the first '-', e.g. "BusyComp01_x-3" gives "BusyComp01".
		/// </summary>
		string BusyDatabasePrefix = "BusyComp";

		// default vaues
		string FolderID = string.Empty;
		/// <summary>
		/// Name of the zip, without extension, that last opened a source subfolder; the next file's
		/// source prefix is compared against it.
		/// </summary>
		string preZipfile = string.Empty;
		/// <summary>
		/// Date-wise folder of the current run; once set, later files of the run go under it and
		/// the subfolder logic treats the run as date-wise.
		/// </summary>
		Google.Apis.Drive.v2.Data.File dateWisefolderFile = null;

		/// <summary>
		/// Matches by title only, so any item type can match and, among duplicates, whichever comes
		/// first in the returned list wins; returns null when nothing matches.
		/// </summary>
		private Google.Apis.Drive.v2.Data.File GetParentFolderInfo(Google.Apis.Drive.v2.DriveService service, string folderName)
		{
			List<Google.Apis.Drive.v2.Data.File> resultFiles = new List<Google.Apis.Drive.v2.Data.File>();
			resultFiles = Utilities.RetrieveAllFiles(service, string.Empty);

			Google.Apis.Drive.v2.Data.File resultGoogleFile = resultFiles.FirstOrDefault(t => t.Title == folderName);
			return resultGoogleFile;
		}
		/// <summary>
		/// Folder -> Date Folder in Format (yyyy-MM-dd-HH-mm-ss) -> Sub Folder -> Zip File -> Destination File for Date wise
		/// **********- DateWise Folder Creaion
		/// </summary>
		/// <param name="service"></param>
		/// <param name="folderName"></param>
		/// <param name="parentFolder"></param>
		/// <returns></returns>
		private Google.Apis.Drive.v2.Data.File CreateDateWiseDirectory(Google.Apis.Drive.v2.DriveService service, string folderName, string parentFolder)
		{

			Google.Apis.Drive.v2.Data.File newFile = new Google.Apis.Drive.v2.Data.File();
			newFile.Title = folderName;
			newFile.Description = Utilities.ApplicationTitle;
			newFile.MimeType = "application/vnd.google-apps.folder";
			Google.Apis.Drive.v2.Data.File googleFile = null;
			// A blank parent name creates the folder with no parent. A parent name that is given
			// but not found throws instead. Every call inserts a new folder; the uploads keep the
			// one made for a run and put every part of that run in it.
			if (!string.IsNullOrWhiteSpace(parentFolder))
			{
				googleFile = GetParentFolderInfo(service, parentFolder);
				if (googleFile != null)
				{
					newFile.Parents = new List<ParentReference>()
										{
											new ParentReference() {Id = googleFile.Id}
										};
				}
				else
				{
					throw new Exception("Google Directory does not exist.");
				}
			}

			// Create the directory.
			Google.Apis.Drive.v2.Data.File file = service.Files.Insert(newFile).Fetch();
			return file;
		}
		/// <summary>
		/// Folder -> Date Folder in Format (yyyy-MM-dd-HH-mm-ss) -> Sub Folder -> Zip File -> Destination File for Date wise
		/// *****************- Sub Folder Creaion
		/// Folder -> Sub Folder -> Zip File -> Destination File for Clashing files
		/// *****************- Sub Folder Creaion
		/// </summary>
		/// <param name="service"></param>
		/// <param name="folderName"></param>
		/// <param name="parentFolder"></param>
		/// <returns></returns>
		private Google.Apis.Drive.v2.Data.File CreateDirectory(Google.Apis.Drive.v2.DriveService service, string folderName, string parentFolder)
		{
			// Works exactly like CreateDateWiseDirectory; because the parent is looked up by
			// title, a parent title shared by several items resolves to the first one listed.
			Google.Apis.Drive.v2.Data.File newFile = new Google.Apis.Drive.v2.Data.File();
			newFile.Title = folderName;
			newFile.Description = Utilities.ApplicationTitle;
			newFile.MimeType = "application/vnd.google-apps.folder";
			Google.Apis.Drive.v2.Data.File googleFile = null;
			if (!string.IsNullOrWhiteSpace(parentFolder))
			{
				googleFile = GetParentFolderInfo(service, parentFolder);
				if (googleFile != null)
				{
					newFile.Parents = new List<ParentReference>()
										{
											new ParentReference() {Id = googleFile.Id}
										};
				}
				else
				{
					throw new Exception("Google Directory does not exist.");
				}
			}

			// Create the directory.
			Google.Apis.Drive.v2.Data.File file = service.Files.Insert(newFile).Fetch();
			return file;
		}

		/// <summary>
		/// Builds a request for the full Drive scope with the out-of-band callback, opens the
		/// consent page in the browser, then blocks on the console until the user pastes the code,
		/// which is traded for the token state.
		/// </summary>
		private static IAuthorizationState GetAuthorization(NativeApplicationClient arg)
		{
			// Get the auth URL:
			string permission = Google.Apis.Util.Utilities.GetStringValue(Google.Apis.Drive.v2.DriveService.Scopes.Drive);
			IAuthorizationState state = new AuthorizationState(new string[] { permission });
			state.Callback = new Uri(NativeApplicationClient.OutOfBandCallbackUrl);
			Uri authUri = arg.RequestUserAuthorization(state);

			// Request authorization from the user (by opening a browser window):
			Process.Start(authUri.ToString());
			Console.Write("  Authorization Code: ");
			string authCode = Console.ReadLine();
			Console.WriteLine();

			// Retrieve the access token by using the authorization code:
			return arg.ProcessUserAuthorization(authCode, state);
		}
		/// <summary>
		/// Reads the "Content Type" value under the extension's key in HKEY_CLASSES_ROOT, so the
		/// result depends on the local machine; an unregistered extension yields
		/// "application/unknown".
		/// </summary>
		private static string GetMimeType(string fileName)
		{
			string mimeType = string.Empty;
			string ext = string.Empty;
			mimeType = "application/unknown";
			ext = System.IO.Path.GetExtension(fileName).ToLower();
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(ext);
			if (regKey != null && regKey.GetValue("Content Type") != null)
				mimeType = regKey.GetValue("Content Type").ToString();
			return mimeType;
		}

		#region Google Setup Functions
		/// <summary>
		/// Authorizes with an empty key and reads the refresh token from the authenticator state,
		/// giving an empty string when no state exists; the cast assumes the service carries an
		/// OAuth2Authenticator for a native client.
		/// </summary>
		public static string GetRefreshToken()
		{
			Google.Apis.Drive.v2.DriveService service = DriveManager.AuthorizeAndUpload(string.Empty);
			OAuth2Authenticator<NativeApplicationClient> auth = (OAuth2Authenticator<NativeApplicationClient>)service.Authenticator;
			if (auth.State != null)
			{
				return auth.State.RefreshToken;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// A blank key returns an empty string without contacting the account service.
		/// </summary>
		public static string GetEmailAddress(string googleKey)
		{
			if (string.IsNullOrWhiteSpace(googleKey))
				return string.Empty;
			return AccountManager.GetEmailAddress(googleKey);
		}

		/// <summary>
		/// True when any listed item, folder or not, has exactly this title.
		/// </summary>
		public static bool IsDirectoryExist(string googleKey, string folderName)
		{
			// default values
			bool isExists = false;
			Google.Apis.Drive.v2.DriveService service = DriveManager.AuthorizeAndUpload(googleKey);

			List<Google.Apis.Drive.v2.Data.File> resultFiles = Utilities.RetrieveAllFiles(service, string.Empty);

			Google.Apis.Drive.v2.Data.File resultGoogleFile = resultFiles.FirstOrDefault(t => t.Title == folderName);
			if (resultGoogleFile != null)
			{
				isExists = true;
			}
			return isExists;
		}

		#endregion

		#region Upload Functionality (Files, Directories)

		#region Upload a File
		/// <summary>
		/// Uploads one zip as is; in date-wise mode it goes into a folder named after the date part
		/// of the zip name, otherwise straight into the destination folder.
		/// </summary>
		public void Upload(EBackupSet backupSet, string zipFile, ESettings setting)
		{
			string googleKey = backupSet.Destination.GoogleDriveSecurityKey;
			string DestinationFolder = backupSet.Destination.GoogleDriveFolder;

			Google.Apis.Drive.v2.DriveService service = new Google.Apis.Drive.v2.DriveService();

			#region Login for Current Session
			service = DriveManager.AuthorizeAndUpload(googleKey);

			string fileType = GetMimeType(zipFile);

			#region File Description

			Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
			body.Title = System.IO.Path.GetFileName(zipFile);
			body.MimeType = fileType;
			#endregion

			#region Upload
			#region Create Folder If Not Exist
			if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
			{
				string folderName = Path.GetFileNameWithoutExtension(zipFile);
				// Takes everything after the first '-' and then drops the last '-' segment, e.g.
				// "Sales-A-B-3" gives "A-B"; the name needs at least two '-' or the Substring
				// below throws.
				string strDate = folderName.Substring(folderName.IndexOf('-') + 1);
				string fileName = strDate.Substring(0, strDate.LastIndexOf('-'));
				// The parts of one run share its date, so they go into the folder made for the first.
				if (dateWisefolderFile == null || dateWisefolderFile.Title != fileName)
					dateWisefolderFile = CreateDateWiseDirectory(service, fileName, DestinationFolder);
				// FolderID is set here as well, so a later call to the four-argument overload on
				// this instance sees a non-blank value and skips its first-call folder creation.
				if (dateWisefolderFile != null)
				{
					FolderID = dateWisefolderFile.Id;

					#region File Description

					body.Parents = new List<ParentReference>()
										{
											new ParentReference() {Id = FolderID}
										};

					#endregion
				}
			}
			else
			{
				// When the destination folder is not found, the body keeps no parent and Drive
				// places the file in the root.
				Google.Apis.Drive.v2.Data.File googleFile = GetParentFolderInfo(service, DestinationFolder);
				if (googleFile != null)
				{

					FolderID = googleFile.Id;

					#region File Description

					body.Parents = new List<ParentReference>()
										{
										new ParentReference() {Id = FolderID}
										};

					#endregion
				}
			}
			#endregion

			#region Uploade Multipule Folders
			body.Description = Utilities.ApplicationTitle;
			using (FileStream fs = System.IO.File.OpenRead(zipFile))
			{
				FilesResource.InsertMediaUpload insert = service.Files.Insert(body, fs, fileType);
				// The setting is in kilobytes, e.g. 256 gives a chunk size of 262144 bytes.
				insert.ChunkSize = setting.GoogleFileChunkSize * 1024;
				insert.Upload();
				// Each upload ends with a one-second pause before the stream is closed.
				System.Threading.Thread.Sleep(1000);
			}
			#endregion
			#endregion
			#endregion

		}
		#endregion

		#region Create Folders and Upload Files
		/// <summary>
		/// Builds destination folder, then a folder named by CurrentDateTime when date-wise, then
		/// one subfolder per source, and uploads each zip into the current subfolder under a title
		/// stripped of its stamp.
		/// </summary>
		public void Upload(EBackupSet backupSet, string zipFile, ESettings setting, DateTime CurrentDateTime)
		{
			string googleKey = backupSet.Destination.GoogleDriveSecurityKey;
			string DestinationFolder = backupSet.Destination.GoogleDriveFolder;

			Google.Apis.Drive.v2.DriveService service = new Google.Apis.Drive.v2.DriveService();

			#region Login for Current Session
			service = DriveManager.AuthorizeAndUpload(googleKey);

			string fileType = GetMimeType(zipFile);
			#region File Description

			Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
			string fileName = Path.GetFileName(zipFile);
			// Keeps only the text before the first '-' plus the extension, e.g. "Sales-A-3.zip"
			// becomes "Sales.zip"; a name without '-' makes Remove throw.
			fileName = fileName.Remove(fileName.IndexOf('-')) + Path.GetExtension(zipFile);

			body.Title = fileName;
			body.MimeType = fileType;
			#endregion

			#region Upload For Multiple Folders
			// Blank only on the first call for this instance, unless the other overload ran first;
			// this is where the run's folders are created.
			if (string.IsNullOrWhiteSpace(FolderID))
			{
				if (backupSet.Destination.FileStructure == FileStructure.Date_Wise_Folder)
				{
					string currentDT = CurrentDateTime.ToString("yyyy-MM-dd-HH-mm-ss");
					// The stamp format "yyyy-MM-dd-HH-mm-ss" puts the run time into the folder
					// title.
					dateWisefolderFile = CreateDateWiseDirectory(service, currentDT, DestinationFolder);
					if (dateWisefolderFile != null)
					{
						string sourceFolder = string.Empty;
						string zipFolder = Path.GetFileNameWithoutExtension(zipFile);

						// Database sources cut the source name at '_' or '-' depending on the
						// prefix; file and folder sources always cut at the first '-'.
						if (backupSet.Source.SourceType != BackupSource.File && backupSet.Source.SourceType != BackupSource.Folder)
						{
							if (zipFolder.StartsWith(BusyDatabasePrefix))
							{
								sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('_'));
							}
							else
							{
								sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('-'));
							}
						}
						else if (backupSet.Source.SourceType == BackupSource.File || backupSet.Source.SourceType == BackupSource.Folder)
						{
							sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('-'));
						}

						// The parent is passed by title, so it is looked up again in the listing
						// rather than used by Id.
						Google.Apis.Drive.v2.Data.File folderFile = CreateDirectory(service, sourceFolder, dateWisefolderFile.Title);
						if (folderFile != null)
							FolderID = folderFile.Id;
					}
				}
				else
				{

					string sourceFolder = Path.GetFileNameWithoutExtension(zipFile);
					// Non-date-wise subfolders keep everything up to the last '-', e.g.
					// "Sales-A-3" gives "Sales-A".
					sourceFolder = sourceFolder.Substring(0, sourceFolder.LastIndexOf('-'));
					Google.Apis.Drive.v2.Data.File folderFile = CreateDirectory(service, sourceFolder, DestinationFolder);
					if (folderFile != null)
						FolderID = folderFile.Id;

				}
				// Recording the first zip here makes the comparison below find the same source and
				// create nothing more for this file.
				preZipfile = Path.GetFileNameWithoutExtension(zipFile);
			}

			#region Source Same As Previous File But Diff file So create new folder
			string currentFile = Path.GetFileNameWithoutExtension(zipFile);
			string preFileName = string.Empty;
			string crntFileName = string.Empty;
			// Derives the source names of the previous and current zip by the same cut rules used
			// when the folder was created.
			if (backupSet.Source.SourceType != BackupSource.File && backupSet.Source.SourceType != BackupSource.Folder)
			{
				if (preZipfile.StartsWith(BusyDatabasePrefix))
				{
					preFileName = preZipfile.Substring(0, preZipfile.IndexOf('_'));
					crntFileName = currentFile.Substring(0, currentFile.IndexOf('_'));
				}
				else
				{
					preFileName = preZipfile.Substring(0, preZipfile.IndexOf('-'));
					crntFileName = currentFile.Substring(0, currentFile.IndexOf('-'));
				}
			}
			else if (backupSet.Source.SourceType == BackupSource.File || backupSet.Source.SourceType == BackupSource.Folder)
			{
				preFileName = preZipfile.Substring(0, preZipfile.IndexOf('-'));
				crntFileName = currentFile.Substring(0, currentFile.IndexOf('-'));
			}

			// A change of source opens a new subfolder, so files of one source must be uploaded
			// consecutively; returning to an earlier source creates another folder with the same
			// title.
			if (!string.IsNullOrWhiteSpace(preZipfile) && !preFileName.Equals(crntFileName))
			{

				// A non-null date-wise folder, even one left by the other overload, selects the
				// date-wise layout.
				if (dateWisefolderFile != null)
				{
					string zipFolder = Path.GetFileNameWithoutExtension(zipFile);
					string sourceFolder = string.Empty;
					if (backupSet.Source.SourceType != BackupSource.File && backupSet.Source.SourceType != BackupSource.Folder)
					{
						if (zipFolder.StartsWith(BusyDatabasePrefix))
						{
							sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('_'));
						}
						else
						{
							sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('-'));
						}
					}
					else if (backupSet.Source.SourceType == BackupSource.File || backupSet.Source.SourceType == BackupSource.Folder)
					{
						sourceFolder = zipFolder.Substring(0, zipFolder.IndexOf('-'));
					}
					Google.Apis.Drive.v2.Data.File folderFile = CreateDirectory(service, sourceFolder, dateWisefolderFile.Title);
					if (folderFile != null)
						FolderID = folderFile.Id;
				}
				else
				{

					string sourceFolder = Path.GetFileNameWithoutExtension(zipFile);
					sourceFolder = sourceFolder.Substring(0, sourceFolder.LastIndexOf('-'));
					Google.Apis.Drive.v2.Data.File folderFile = CreateDirectory(service, sourceFolder, DestinationFolder);
					if (folderFile != null)
						FolderID = folderFile.Id;
				}
				preZipfile = Path.GetFileNameWithoutExtension(zipFile);
			}
			#endregion

			#region File Description
			// Every file goes into whichever subfolder FolderID names at this point, the last one
			// created in this run.
			body.Parents = new List<ParentReference>()
								{
									new ParentReference() {Id = FolderID}
								};
			body.Description = Utilities.ApplicationTitle;

			#endregion

			#endregion

			#region Uploade Multipule Folders
			using (FileStream fs = System.IO.File.OpenRead(zipFile))
			{
				FilesResource.InsertMediaUpload insert = service.Files.Insert(body, fs, fileType);
				insert.ChunkSize = setting.GoogleFileChunkSize * 1024;
				insert.Upload();
				System.Threading.Thread.Sleep(1000);
			}
			#endregion
			#endregion
		}
		#endregion

		#region Get Last Updated File
		/// <summary>
		/// Delegates the whole lookup and download to DriveManager and returns its result.
		/// </summary>
		public bool GetLastUpdatedFile(string googleKey, ERestoreSet restoreSet, string tempPath, out string tempBarFilePath)
		{
			bool isFileAvailable = false;
			isFileAvailable = DriveManager.AuthorizeAndDownload(googleKey, restoreSet, tempPath, out tempBarFilePath);

			return isFileAvailable;
		}
		#endregion

		#endregion
		#region Delete (DateWise Files, Folder and File)

		#region Delete Date Folders
		/// <summary>
		/// For each history entry, derives the date folder title from the BAR file name and deletes
		/// the first folder listed under that title.
		/// </summary>
		public void DeleteDateWiseDirectories(string googleKey, List<EHistoryFiles> foldersToDelete)
		{
			Google.Apis.Drive.v2.DriveService service = new Google.Apis.Drive.v2.DriveService();
			List<Google.Apis.Drive.v2.Data.File> resultFiles = new List<Google.Apis.Drive.v2.Data.File>();
			#region Login for Current Session
			service = DriveManager.AuthorizeAndUpload(googleKey);
			// The folders and uploads made here carry the application title as their description,
			// so this full-text query limits the listing to them.
			string query = string.Format("fullText contains '{0}'",
					 Utilities.ApplicationTitle);
			foreach (EHistoryFiles fileObj in foldersToDelete)
			{
				if (!string.IsNullOrWhiteSpace(fileObj.BARFileName))
				{

					string fileName = fileObj.BARFileName;
					// Same cut as in Upload, e.g. "Sales-A-B-3" gives "A-B"; a name with fewer
					// than two '-' throws.
					string strDate = fileName.Substring(fileName.IndexOf('-') + 1);
					string dateWiseFolder = strDate.Substring(0, strDate.LastIndexOf('-'));


					// The listing is fetched again for every entry, so an entry can rely on the
					// deletions made for earlier ones.
					resultFiles = Utilities.RetrieveAllFiles(service, query);
					// A null listing ends the whole method, so the remaining entries are not
					// processed.
					if (resultFiles == null) return;

					Google.Apis.Drive.v2.Data.File googleFile = resultFiles.FirstOrDefault(t => t.Title == dateWiseFolder);

					if (googleFile != null)
					{
						// Drive v2 Delete removes the item permanently, bypassing the trash.
						var r = service.Files.Delete(googleFile.Id)
							.Fetch();
					}
				}
			}
			#endregion

		}
		#endregion

		#region Delete Folders
		/// <summary>
		/// Deletes the subfolder named by each history entry, found by full title among the items
		/// the query returns.
		/// </summary>
		public void DeleteDirectories(string googleKey, List<EHistoryFiles> foldersToDelete)
		{
			Google.Apis.Drive.v2.DriveService service = new Google.Apis.Drive.v2.DriveService();
			List<Google.Apis.Drive.v2.Data.File> resultFiles = new List<Google.Apis.Drive.v2.Data.File>();
			#region Login for Current Session
			service = DriveManager.AuthorizeAndUpload(googleKey);
			string query = string.Format("fullText contains '{0}'",
					 Utilities.ApplicationTitle);
			foreach (EHistoryFiles fileObj in foldersToDelete)
			{
				if (!string.IsNullOrWhiteSpace(fileObj.BARFileName))
				{

					// Keeps everything before the last '-', e.g. "Sales-A-3" gives "Sales-A",
					// matching the non-date-wise subfolder names; a name without '-' throws.
					string googleFolderToDelete = fileObj.BARFileName.Substring(0, fileObj.BARFileName.LastIndexOf('-'));


					resultFiles = Utilities.RetrieveAllFiles(service, query);
					if (resultFiles == null) return;

					Google.Apis.Drive.v2.Data.File googleFile = resultFiles.FirstOrDefault(t => t.Title == googleFolderToDelete);

					if (googleFile != null)
					{
						var r = service.Files.Delete(googleFile.Id)
							.Fetch();
					}
				}
			}
			#endregion

		}
		#endregion

		#region Delete File
		/// <summary>
		/// Removes the uploaded files named in the history entries; the same as DeleteFiles.
		/// </summary>
		public void Delete(string googleKey, List<EHistoryFiles> filesToDelete)
		{
			DeleteFiles(googleKey, filesToDelete);
		}

		/// <summary>
		/// Deletes, for each entry with a file name, the first listed item whose title equals that
		/// name exactly; entries with no match are skipped without error.
		/// </summary>
		public void DeleteFiles(string googleKey, List<EHistoryFiles> filesToDelete)
		{
			Google.Apis.Drive.v2.DriveService service = new Google.Apis.Drive.v2.DriveService();
			List<Google.Apis.Drive.v2.Data.File> resultFiles = new List<Google.Apis.Drive.v2.Data.File>();

			#region Login for Current Session
			service = DriveManager.AuthorizeAndUpload(googleKey);
			string query = string.Format("fullText contains '{0}'",
					 Utilities.ApplicationTitle);
			foreach (EHistoryFiles fileToDelete in filesToDelete)
			{
				if (!string.IsNullOrWhiteSpace(fileToDelete.BARFileName))
				{
					// Relisted each iteration; a null result stops the loop for all remaining
					// entries.
					resultFiles = Utilities.RetrieveAllFiles(service, query);
					if (resultFiles == null) return;

					Google.Apis.Drive.v2.Data.File googleFile = resultFiles.FirstOrDefault(t => t.Title == fileToDelete.BARFileName);
					if (googleFile != null)
					{
						var r = service.Files.Delete(googleFile.Id)
						.Fetch();
					}
				}
			}
			#endregion
		}
		#endregion

		#endregion
	}
}
