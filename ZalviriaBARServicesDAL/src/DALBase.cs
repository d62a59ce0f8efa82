/*
 * Resolves the SQLite connection string when an instance is constructed. It reuses a string cached
 * on the shared Cache singleton, or else reads a format template from the local-machine registry,
 * fills in the database folder and key, and caches the result. A missing database file is copied
 * from a .s3db template under the application's Sys folder and upgraded starting from version 10.
 * Upgrades run embedded SQL scripts one step at a time until the stored version equals the
 * assembly's major and minor version.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Zalviria.Win.Core.Utilities;
using Zalviria.Data.SqlLite;
using Zalviria.BAR.Services.Common.Caching;
using System.Data.SQLite;
using Zalviria.BAR.Common.Caching;
using Cache = Zalviria.BAR.Services.Common.Caching.Cache;

namespace Zalviria.BAR.Services.DAL
{
	public class DALBase : SqlLiteBase, IDisposable
	{
		#region Constants

		private const string ENCRYPTION_KEY = @"<ENCRYPTION_KEY>";
		private const string REG_PATH_ZALVIRIA_BAR = @"SOFTWARE\Zalviria\BAR";
		private const string REG_KEY_CONNECTION_STRING = @"ConnectionString";

		#endregion

		private bool disposed = false;

		public DALBase() : base()
		{
			SetConnectionString();
		}

		protected override void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!this.disposed)
			{
				// If disposing equals true, dispose all managed and 
				// unmanaged resources.
				if (disposing)
				{
					// Dispose managed resources.
				}

				// Note disposing has been done.
				disposed = true;
			}

			// Base dispose
			base.Dispose(disposing);
		}

		private void SetConnectionString()
		{
			if (string.IsNullOrWhiteSpace(Cache.Instance.ConnectionString))
			{
				string regConnectionString = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_CONNECTION_STRING);
				// Placeholder {0} in the registry template receives the database folder and {1}
				// receives the key.
				regConnectionString = string.Format(regConnectionString, Cache.Instance.DatabasePath, ENCRYPTION_KEY);
				base.ConnectionString = regConnectionString;

				// The file path is the value of the first key=value pair, e.g. "Data
				// Source=C:\db\bar.db;Version=3" yields "C:\db\bar.db".
				string dbPath = regConnectionString.Split(';')[0].Split('=')[1];

				if (!Directory.Exists(Cache.Instance.DatabasePath))
				{
					Directory.CreateDirectory(Cache.Instance.DatabasePath);
				}

				if (File.Exists(dbPath))
				{
					#region Prepare Database

					PrepareDatabase(null);

					#endregion
				}
				else
				{
					#region Copy Database

					string dbFromPath = string.Format(@"{0}\Sys\{1}.{2}",
							Cache.Instance.ApplicationPath,
							Path.GetFileNameWithoutExtension(dbPath),
							"s3db");

					File.Copy(dbFromPath, dbPath);

					#endregion

					#region Prepare Database

					// A freshly copied template is treated as version 10 without reading its
					// Metadata table.
					PrepareDatabase(10);

					#endregion
				}

				// Caching happens only after preparation succeeds, so later instances skip the
				// registry read and the upgrades, while a failure leaves the cache empty for the
				// next instance to retry.
				Cache.Instance.ConnectionString = regConnectionString;
			}
			else
			{
				base.ConnectionString = Cache.Instance.ConnectionString;
			}
		}

		private void PrepareDatabase(int? oldVersion)
		{
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			// Major and minor are concatenated as digits: 2.1 gives 21 and 1.5 gives 15.
			string version = string.Format(@"{0}{1}", name.Version.Major, name.Version.Minor);

			PrepareDatabase(oldVersion, int.Parse(version));
		}

		private void PrepareDatabase(int? oldVersion, int newVersion)
		{
			if (!oldVersion.HasValue)
			{
				oldVersion = GetDatabaseVersion();
			}

			if (oldVersion.HasValue && oldVersion.Value == newVersion)
				return;

			// Only the listed versions have upgrade scripts; any other stored version ends
			// preparation without error.
			switch (oldVersion.GetValueOrDefault())
			{
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 21:
					RunDatabaseScript(GetDatabaseScript(oldVersion.Value));
					break;
				default:
					return;
			}

			// Clearing the version makes the recursive call re-read it from Metadata, which the
			// script just run is expected to have advanced.
			oldVersion = null;
			PrepareDatabase(oldVersion, newVersion);
		}

		private int GetDatabaseVersion()
		{
			SQLiteCommand command = null;

			try
			{
				command = CreateCommand("SELECT [VersionNumber] FROM [Metadata]");
				// SQLite returns integers as long, so the value is narrowed to int.
				return (int)ExecuteScalar<long>(command);
			}
			finally
			{
				DropCommand(command, true);
			}
		}

		private string GetDatabaseScript(int oldVersion)
		{
			string strDbScript = string.Empty;
			Assembly asm = Assembly.GetExecutingAssembly();
			string scriptFile = string.Format("DatabaseScriptForUpgrade_{0}.txt", oldVersion);
			// Embedded resource names carry a namespace prefix, so the script is matched by
			// suffix, with the bare file name as a fallback.
			string resourcePath = asm.GetManifestResourceNames().FirstOrDefault(t => t.EndsWith(scriptFile));
			using (Stream stm = asm.GetManifestResourceStream(resourcePath ?? scriptFile))
			{
				if (stm == null) throw new Exception(scriptFile + " is not found in embedded resources.");
				using (StreamReader textReader = new StreamReader(stm))
				{
					strDbScript = textReader.ReadToEnd();
				}
			}

			return strDbScript;
		}

		private void RunDatabaseScript(string dbScript)
		{
			SQLiteCommand command = null;

			try
			{
				command = CreateCommand(dbScript);
				ExecuteQuery(command);
			}
			finally
			{
				DropCommand(command, true);
			}
		}
	}
}
