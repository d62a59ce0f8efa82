/*
 * Reads and writes the database path kept in a string value under a HKEY_LOCAL_MACHINE registry
 * key, logging any failure and rethrowing it as a DatabaseException. Load returns a new EDatabase
 * whose Path is the stored string, or empty when the value is absent. Save stops the data service
 * named in the shared Cache, writes the new path, removes the cached DatabasePath entry and then
 * restarts the service in a finally block, whether or not the earlier steps succeeded. Dispose
 * only sets a flag and defers to the base class.
 */
using System;
using Microsoft.Win32;

using Zalviria.Win.Core.Services;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Alert.Console.Common.Caching;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Provide access to the database location settings stored in the registry.
    /// </summary>
    public class DatabaseManager : DALBase, IDisposable
    {
        #region REG Paths

        /// <summary>
        /// Registry subkey shared by Load and Save; changing it moves both the read and the write.
        /// </summary>
        private const string REG_PATH_ZALVIRIA_ALERT       = "SOFTWARE\\Zalviria\\Alert";
        private const string REG_KEY_DATABASE_PATH      = "DatabasePath";

        #endregion

        #region Private Members

        /// <summary> 
        /// Indicate whether the object is already disposed.
        /// </summary>
        private bool disposed = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Create data access layer for the database location settings.
        /// </summary>
        public DatabaseManager()
        {
            //NOP
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose the current object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag keeps the disposal body from running twice when Dispose is called again.
            if (!disposed)
            {
                if (disposing)
                {
                    /* NOP */
                }
                disposed = true;
            }
            // The base call sits outside the flag check, so it runs on every Dispose call,
            // repeated ones included.
            base.Dispose(disposing);
        }

        #endregion

        #region Load

        /// <summary>
        /// Load database from machine.
        /// </summary>
        /// <returns>Return the database.</returns>
        public EDatabase Load()
        {
            EDatabase database = null;

            try
            {
                database = new EDatabase();
                object path     = WinUtility.ReadRegistry(Registry.LocalMachine,
                                                          REG_PATH_ZALVIRIA_ALERT, 
                                                          REG_KEY_DATABASE_PATH);
                // A missing value comes back as null and maps to string.Empty, so callers can use
                // Path without a null check; a non-string value makes the cast throw and ends in
                // the generic catch as code 1350.
                database.Path   = path == null ? string.Empty : (string)path;
            }
            catch (FileIOException ex)
            {
                LogHelper.WriteLog(ex);
                // Both catch blocks log the original exception and replace it with the same code
                // 1350, so callers never see the original type or message.
                throw new DatabaseException(1350, "Error loading database settings through service.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1350, "Error loading database settings through service.");
            }

            return database;
        }

        #endregion

        #region Save

        /// <summary>
        /// Save database; Update. 
        /// </summary>
        /// <param name="database">Database object to save.</param>
        public void Save(EDatabase database)
        {
            // The steps run in order: stop, write, clear cache. If the stop or the write throws,
            // the later steps are skipped, but the finally block below still tries to start the
            // service.
            try
            {
                /*Stop service */
                ServiceUtility.StopService(Cache.Instance.DataServiceName, 60);

                /* Write new value to registry. */
                WinUtility.WriteRegistry(Registry.LocalMachine,
                                         REG_PATH_ZALVIRIA_ALERT,
                                         REG_KEY_DATABASE_PATH,
                                         database.Path,
                                         RegistryValueKind.String);

                /* Remove from cache. */
                Cache.Instance.RemoveItem(() => Cache.Instance.DatabasePath);
            }
            catch(FileIOException ex)
            {
                LogHelper.WriteLog(ex);
                // Save failures of every kind surface as code 1351.
                throw new DatabaseException(1351, "Error saving database settings through service.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1351, "Error saving database settings through service.");
            }
            finally
            {
                /*Start service */
                try
                {
                    // This runs after success and after failure alike, and any exception it raises
                    // is swallowed so it cannot replace the DatabaseException thrown above.
                    ServiceUtility.StartService(Cache.Instance.DataServiceName, 60);
                }
                catch{ /*NOP*/ }
            }
        }

        #endregion
    }
}
