/*
 * Stores and reads the database file path in the local machine registry. Load reads the value
 * straight from the registry, without calling the data service. Save stops the data service,
 * writes the new path, removes the cached copy of the path, and restarts the service afterwards.
 * Both methods log any failure and rethrow it as a DatabaseException.
 */
namespace Zalviria.BAR.Console.DAL
{
    using System;
    using Zalviria.BAR.Common.Services;
    using Zalviria.BAR.Console.Common.Caching;
    using Zalviria.BAR.Console.Common.Entities;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Services;
    using Zalviria.Win.Core.Utilities;
    using Microsoft.Win32;
    using Logging;

    /// <summary>
    /// Data access layer (DAL), DatabaseManager class.
    /// </summary>
    public class DatabaseManager : DALBase, IDisposable
    {
        #region [ FIELDS ]

        /// <summary>
        /// Indicates whether resources are released.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// A subkey under HKEY_LOCAL_MACHINE, used by both Load and Save. Writing under HKLM
        /// normally requires administrator rights.
        /// </summary>
        private const string REG_PATH_ZALVIRIA_BAR = @"SOFTWARE\Zalviria\BAR";
        private const string REG_KEY_DATABASE_PATH = "DatabasePath";

        #endregion

        #region [ CONSTRUCTOR ]

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseManager" /> class.
        /// </summary>
        public DatabaseManager()
        {
        }

        #endregion

        #region [ METHODS ]

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag lets the empty guarded block run only once, while base.Dispose below is
            // reached on every call.
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        /// <returns>An EDatabase instance.</returns>
        public EDatabase Load()
        {
            EDatabase database = null;
            try
            {
                // Created before the registry read, so Load returns an EDatabase rather than null
                // whenever no exception is thrown.
                database = new EDatabase();
                string s3db = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH);
                // A null read becomes an empty string, so Path is never null after a successful
                // Load.
                database.Path = s3db ?? string.Empty;
            }
            catch (FileIOException ex)
            {
                // Both catches log and throw the same DataLoadFailure, so callers cannot tell a
                // file I/O error from any other failure.
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DataLoadFailure, "Error loading database settings through service.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DataLoadFailure, "Error loading database settings through service.");
            }

            return database;
        }

        /// <summary>
        /// Saves the specified database.
        /// </summary>
        /// <param name="database">The database.</param>
        public void Save(EDatabase database)
        {
            try
            {
                // Stops the data service first, passing a limit of 60 whose unit ServiceUtility
                // defines, so the service is not running while its database path changes.
                ServiceUtility.StopService(Cache.Instance.DataServiceName, 60);
                WinUtility.WriteRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH, database.Path, RegistryValueKind.String);
                // Removes the cached DatabasePath entry so the cache no longer holds the old path.
                Cache.Instance.RemoveItem(() => Cache.Instance.DatabasePath);
            }
            catch (FileIOException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DataSaveFailure, "Error saving database settings through service.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException((int)ExceptionCode.DataSaveFailure, "Error saving database settings through service.");
            }
            finally
            {
                // Runs after success or failure, so a failed save does not leave the service
                // stopped. A null database, for example, throws at database.Path, is caught above,
                // and still reaches this restart.
                ServiceUtility.StartService(Cache.Instance.DataServiceName, 60);
            }
        }

        #endregion
    }
}
