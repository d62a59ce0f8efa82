using System;
using System.Data;
using System.Data.SQLite;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.DAL
{
    /// <summary>
    /// Provides properties and methods for settings data access.
    /// </summary>
    public class Settings :DALBase, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the Settings class.
        /// </summary>
        public Settings ()
		{
		}
        #endregion
		
        #region IDisposable Members
        /// <summary>
        /// Represents whether the object has been disposed.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Implements the Dispose method of IDisposable interface.
        /// </summary>
        /// <param name="disposing">Whether to dispose managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag keeps repeated Dispose calls from being processed twice here, while the
            // base class still gets every call.
            if (!disposed)
            {
                if (disposing)
                {
                }
                disposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
		
		#region Methods
        /// <summary>
        /// Saves settings object to the database.
        /// </summary>
        /// <param name="settings">Instance of the ESettings entity containing values.</param>
        /// <returns>Returns true of operation performed successfully.</returns>
        public bool Save(ESettings settings)
        {
            SQLiteCommand cmd = null;
            SQLiteTransaction transaction = null;
            bool returnCode = false;

            try
            {
                // Saving replaces rather than updates: every stored row is removed first so the
                // table holds only the row inserted below. The delete and the insert share one
                // transaction, so if the insert fails the previous options are kept.
                cmd = CreateCommand(QueryHelper.DeleteSettings());
                transaction = cmd.Connection.BeginTransaction();
                cmd.Transaction = transaction;
                ExecuteQuery(cmd);
                cmd.CommandText = QueryHelper.InsertSettings();

                AddInParameter(cmd, "@TempFolderPath", DbType.String, settings.TempFolderPath);
                AddInParameter(cmd, "@ftpFileSize", DbType.Int32, settings.FtpFileSize);
                AddInParameter(cmd, "@googleFileSize", DbType.Int32, settings.GoogleFileSize);
                AddInParameter(cmd, "@emailFileSize", DbType.Int32, settings.EmailFileSize);
                AddInParameter(cmd, "@ftpFileChunkSize", DbType.Int32, settings.FtpFileChunkSize);
                AddInParameter(cmd, "@googleFileChunkSize", DbType.Int32, settings.GoogleFileChunkSize);

                ExecuteQuery(cmd);
                transaction.Commit();
                returnCode = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception is logged here and not passed on; callers see only the
                // DatabaseException with the SaveSettings code. A failure of the delete reaches
                // this handler too and is reported as a save error.
                throw new DatabaseException(ExceptionCodes.DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE, "Error saving application options settings to database.");
            }
            finally
            {
                // Runs on success and on failure; cmd is still null when CreateCommand threw, so
                // DropCommand is handed null in that case.
                if (transaction != null)
                {
                    transaction.Dispose();
                }
                DropCommand(cmd,true);
            }

            // Only reached after ExecuteQuery succeeded, so a returned value is always true;
            // failures surface as exceptions.
            return returnCode;
        }

        /// <summary>
        /// Deletes all settings from the database.
        /// </summary>
        /// <returns>Returns true of operation performed successfully.</returns>
        public bool Delete()
        {
            SQLiteCommand cmd = null;
            bool returnCode = false;

            try
            {
                cmd = CreateCommand(QueryHelper.DeleteSettings());

                ExecuteQuery(cmd);
                returnCode = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(ExceptionCodes.DAL_SAVE_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE, "Error saving application options settings from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return returnCode;
        }

        /// <summary>
        /// Load Settings from the database.
        /// </summary>
        /// <returns>Returns system Settings.</returns>
        public ESettings Load()
        {
            ESettings emailSettings = null;
            SQLiteCommand cmd = null;

            try
            {
                cmd = CreateCommand(QueryHelper.GetSettings());
                emailSettings = new ESettings();
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    // Every returned row overwrites the same entity, so with several rows the last
                    // one read wins. With no rows the fresh entity comes back with its default
                    // values, never null.
                    while (reader.Read())
                    {
                        emailSettings.TempFolderPath = GetValue<string>(reader, "TempFolderPath");
                        // SQLite hands back integer columns as Int64, so each value is read as
                        // Int64 and cast down to int; the cast is unchecked by default, so a
                        // stored value above Int32.MaxValue wraps instead of throwing.
                        emailSettings.FtpFileSize = (int)GetValue<Int64>(reader, "FtpFileSize");
                        emailSettings.GoogleFileSize = (int)GetValue<Int64>(reader, "GoogleFileSize");
                        emailSettings.EmailFileSize = (int)GetValue<Int64>(reader, "EmailFileSize");
                        emailSettings.FtpFileChunkSize = (int)GetValue<Int64>(reader, "FtpFileChunkSize");
                        emailSettings.GoogleFileChunkSize = (int)GetValue<Int64>(reader, "GoogleFileChunkSize");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(ExceptionCodes.DAL_LOAD_APPLICATION_OPTIONS_SETTINGS_EXCEPTION_CODE, "Error loading application options settings from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return emailSettings;
        }
        #endregion
    }
}
