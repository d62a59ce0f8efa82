/*
 * Stores and loads restore sets in a SQLite database: one main record plus one source row, one
 * destination row, one notification row and a list of schedules, all keyed by the set's id. Save
 * checks whether the id already exists and then takes the insert path or the update path. Both
 * paths write the main statement and every child row inside one transaction, and each child helper
 * receives that same transaction object. Reads build each set from its main row and then run
 * separate lookups for the source, destination, notification and schedules. Schedule rows are
 * handled through a short-lived Schedule object each time. SQL text comes from QueryHelper, and
 * the command, parameter, reader and transaction plumbing comes from DALBase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Services.Common.Exceptions;
using Enumerations = Zalviria.BAR.Common.Enumerations;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.DAL
{
    /// <summary>
    /// Holds no data of its own except the disposal flag. Each public method creates its own
    /// commands, and the transactional ones also open and end their own transaction.
    /// </summary>
    public class RestoreSet : DALBase, IDisposable
    {
        /// <summary>
        /// Set once by Dispose(bool), so this class's own disposal block runs at most one time. The
        /// call to base.Dispose still happens on every Dispose call.
        /// </summary>
        private bool disposed = false;
        #region Constructor

        public RestoreSet() { }

        #endregion Constructor

        #region Overriden Members

        ///-------------------------------------------------------------------------------
        /// <summary>
        ///     <para>Called to release any unmanaged resources held.</para>
        /// </summary>
        /// <param name="disposing">A <see cref="T:System.Boolean"></see> indicating whether to release managed resources or not.</param>
        ///-------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            ///Checks if Resources are already disposed
            if (!this.disposed)
            {
                ///Explicit Disposal
                if (disposing)
                {

                }
                // The flag is set whether disposing is true or false, so a later call skips the
                // block above and only reaches base.Dispose.
                this.disposed = true;
            }
            ///Calls Base class Dispose
            base.Dispose(disposing);
        }

        #endregion Overriden Members

        #region Methods

        /// <summary>
        /// Builds a copy-style name from an existing set's description. It strips everything from
        /// the first '(' onward, trims the rest, and appends the smallest counter from 1 to 100
        /// that no stored description matches. For example, if the stored name is "Nightly (2)" and
        /// "nightly (1)" and "nightly (2)" already exist, the result is "Nightly (3)". If all 100
        /// candidates are taken, newName stays string.Empty and that is returned.
        /// </summary>
        public string GetNewDescription(long id)
        {
            SQLiteCommand command = null;
            string newName = string.Empty, possibleName = string.Empty;

            try
            {
                // No transaction is used here. If the scalar comes back null, Split below throws,
                // and the catch reports it as the description-generation DatabaseException.
                command = CreateCommand(QueryHelper.GetRestoreDesc());
                AddInParameter(command, "@Id", DbType.Int64, id);

                string desc = ExecuteScalar<string>(command);
                // Keeps only the text before the first bracket, so a name that already ends in a
                // counter restarts from its stem. A bracket earlier in the name also cuts it: "Db
                // (main) copy" becomes "Db ".
                string actualDesc = desc.Split('(')[0];

                // Tries at most 100 candidates, in increasing order, and each attempt builds a new
                // command and runs one query.
                for (int i = 1; i <= 100; i++)
                {
                    // The stem is trimmed before formatting, so "Nightly " with counter 1 becomes
                    // "Nightly (1)" with exactly one space before the bracket.
                    possibleName = string.Format("{0} ({1})", actualDesc.Trim(), i);

                    command = CreateCommand(QueryHelper.IsRestoreSetDescriptionExist());
                    // The candidate is lowercased for the lookup, the same way
                    // IsRestoreSetDescriptionExist lowercases its argument. The returned name
                    // keeps the original casing.
                    AddInParameter(command, "@Name", DbType.String, possibleName.ToLower());

                    using (SQLiteDataReader dr = ExecuteReader(command))
                    {
                        // Any returned row means the name is taken. The first candidate that
                        // returns no row is chosen, and the loop ends there.
                        if (!dr.HasRows)
                        {
                            newName = possibleName;
                            break;
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // The original exception is only written to the log. The caller receives a
                // DatabaseException with a fixed code and message, which is the pattern most
                // methods here follow.
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_GENERATE_BACKUP_SET_DESC_EXCEPTION_CODE,
                    "Error generating backup set description to database."
                );
            }
            finally
            {
                // Runs on both success and failure. Methods that run on their own pass true, while
                // helpers that run inside a caller's transaction pass false.
                base.DropCommand(command, true);
            }
            return newName;
        }

        /// <summary>
        /// Reports whether any stored set description matches desc after lowercasing it. Only the
        /// presence of rows is tested and no column is read. A null desc throws at ToLower and
        /// surfaces as the DAL_LOAD_DATA_DESC DatabaseException.
        /// </summary>
        public bool IsRestoreSetDescriptionExist(string desc)
        {
            bool isRestoreSetDescriptionExist = false;
            SQLiteCommand command = null;

            try
            {

                command = CreateCommand(QueryHelper.IsRestoreSetDescriptionExist());
                AddInParameter(command, "@Name", DbType.String, desc.ToLower());

                // The reader comes straight from the command here, not through the base
                // ExecuteReader helper that GetNewDescription uses.
                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        isRestoreSetDescriptionExist = true;
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_LOAD_DATA_DESC_EXCEPTION_CODE,
                    "Error while loading data description from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return isRestoreSetDescriptionExist;
        }

        /// <summary>
        /// Probes the id first and then chooses update or insert. The new id is returned only after
        /// an insert, which also writes it back into restoreSet.ID. After an update the method
        /// returns 0, so callers that need the id should read restoreSet.ID. A new set whose ID is
        /// still 0 takes the insert path unless a stored row has id 0.
        /// </summary>
        public long Save(ERestoreSet restoreSet)
        {
            long newId = 0;

            if (IsRestoreSetExist(restoreSet.ID))
                EditRestoreSet(restoreSet);
            else
                newId = restoreSet.ID = SaveRestoreSet(restoreSet);

            return newId;
        }

        /// <summary>
        /// An existence probe by id. It returns true as soon as the query yields any row, and false
        /// when there are none.
        /// </summary>
        private bool IsRestoreSetExist(long id)
        {
            bool isRestoreSetExist = false;
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.IsRestoreSetExists());
                AddInParameter(command, "@Id", DbType.Int64, id);

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        isRestoreSetExist = true;
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_LOAD_RESTORE_SET_EXCEPTION_CODE,
                    "Error while loading restore set from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return isRestoreSetExist;
        }

        /// <summary>
        /// Inserts the main row and all child rows under a transaction opened here. commit becomes
        /// true only after the last child write. If anything throws, commit is still false when
        /// EndTransaction runs in the finally.
        /// </summary>
        private long SaveRestoreSet(ERestoreSet restoreSet)
        {
            SQLiteTransaction trans = null;
            bool commit = false;
            SQLiteCommand command = null;
            long id = 0;

            try
            {
                bool success = false;
                // Every command below is created with this transaction, and each helper is given
                // it as well, so all child writes belong to the same unit of work.
                trans = BeginTransaction();

                command = CreateCommand(QueryHelper.InsertRestoreSet(), trans);
                AddInParameter(command, "@Name", DbType.String, restoreSet.Name);
                AddInParameter(command, "@Enabled", DbType.Boolean, restoreSet.Enabled);
                AddInParameter(command, "@FileExtension", DbType.Int32, (int)restoreSet.Extension);
                AddInParameter(command, "@TriggerType", DbType.Int32, (int)restoreSet.TriggerType);
                AddInParameter(command, "@ScheduleType", DbType.Int32, (int)restoreSet.ScheduleType);
                // The insert query's scalar result becomes the key for every child row. That is
                // why the main row has to be written before any child.
                id = ExecuteScalar<Int64>(command);

                // Schedules are written first. A null list writes nothing, as described on
                // SaveSchedules.
                SaveSchedules(restoreSet.Schedules, id, trans);
                // Each helper either returns true or throws. success is overwritten on each call,
                // so failure shows up only as an exception reaching the catch below.
                success = SaveRestoreSource(id, restoreSet.Source, trans);
                success = SaveRestoreDestination(id, restoreSet.Destination, trans);
                success = SaveRestoreNotification(id, restoreSet.Notification, trans);
                commit = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                // Any failure, including a DatabaseException already raised by a helper, is
                // wrapped again under the insert code, so callers see DAL_INS_RESTORE_SET.
                throw new DatabaseException(
                    ExceptionCodes.DAL_INS_RESTORE_SET_EXCEPTION_CODE,
                    "Error adding restore set to database."
                );
            }
            finally
            {
                // Only the main command is dropped here. EndTransaction receives the commit flag,
                // which is false whenever anything above threw.
                base.DropCommand(command, false);
                base.EndTransaction(trans, commit, true);
            }

            return id;
        }

        /// <summary>
        /// Writes the single source row for a set inside the caller's transaction. Enums are stored
        /// as their int values, and FTPPort is bound as a string. The method returns true or throws
        /// a DatabaseException under the source-insert code.
        /// </summary>
        private bool SaveRestoreSource(long id, ERestoreSource restoreSource, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                command = CreateCommand(QueryHelper.InsertRestoreSource(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@SourceType", DbType.Int32, (int)restoreSource.SourceType);
                AddInParameter(command, "@SourcePath", DbType.String, restoreSource.SourcePath);
                AddInParameter(command, "@FileStructure", DbType.Int32, (int)restoreSource.FileStructure);
                AddInParameter(command, "@SourceFilePattern", DbType.String, restoreSource.SourceFilePattern);
                AddInParameter(command, "@GoogleDriveFolder", DbType.String, restoreSource.GoogleDriveFolder);
                AddInParameter(command, "@FTPUserName", DbType.String, restoreSource.FTPUsername);
                AddInParameter(command, "@FTPPassword", DbType.String, restoreSource.FTPPassword);
                AddInParameter(command, "@FTPServer", DbType.String, restoreSource.FTPServer);
                AddInParameter(command, "@FTPFolder", DbType.String, restoreSource.FTPFolder);
                AddInParameter(command, "@FTPPort", DbType.String, restoreSource.FTPPort);
                // The parameter names here are @googleDriveEmailID and @SecurityKey.
                // UpdateRestoreSource binds @GoogleDriveEmailID and @GoogleDriveSecurityKey for
                // the same values, so each name has to match its own query text in QueryHelper.
                AddInParameter(command, "@googleDriveEmailID", DbType.String, restoreSource.GoogleDriveEmailAddress);
                AddInParameter(command, "@SecurityKey", DbType.String, restoreSource.GoogleDriveSecurityKey);
                AddInParameter(command, "@SharedServer", DbType.String, restoreSource.SharedDriveServer);
                AddInParameter(command, "@UserName", DbType.String, restoreSource.SharedDriveUsername);
                AddInParameter(command, "@Password", DbType.String, restoreSource.SharedDrivePassword);
                ExecuteQuery(command);
                ret = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_INS_RESTORE_SET_SOURCE_EXCEPTION_CODE,
                    "Error adding restore set source to database."
                );
            }
            finally
            {
                // Passes false, like every helper here that runs inside a transaction owned by the
                // caller.
                base.DropCommand(command, false);
            }
            return ret;
        }

        /// <summary>
        /// Writes the single destination row for a set inside the caller's transaction.
        /// DestinationType is bound as the enum value itself, while DataSourceType is cast to int.
        /// </summary>
        private bool SaveRestoreDestination(long id, ERestoreDestination restoreDestination, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool success = false;

            try
            {
                command = CreateCommand(QueryHelper.InsertRestoreDestination(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                // There is no int cast here, unlike the other enum parameters, so whatever
                // AddInParameter does with a raw enum value decides what gets stored.
                AddInParameter(command, "@DestinationType", DbType.Int32, restoreDestination.DestinationType);
                AddInParameter(command, "@DestinationPath", DbType.String, restoreDestination.DestinationPath);
                AddInParameter(command, "@SharedServer", DbType.String, restoreDestination.SharedDriveServer);
                AddInParameter(command, "@UserName", DbType.String, restoreDestination.SharedDriveUsername);
                AddInParameter(command, "@Password", DbType.String, restoreDestination.SharedDrivePassword);
                AddInParameter(command, "@DataSource", DbType.Int32, (int)restoreDestination.DataSourceType);
                AddInParameter(command, "@SqlConnectionString", DbType.String, restoreDestination.ConnectionString);
                AddInParameter(command, "@AccessDataDirectory", DbType.String, restoreDestination.AccessDataDirectory);
                ExecuteQuery(command);
                success = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_INS_RESTORE_SET_DESTINATION_EXCEPTION_CODE,
                    "Error adding restore set destination to database."
                );
            }
            finally
            {
                base.DropCommand(command, false);
            }
            return success;
        }

        /// <summary>
        /// A null list returns at once, so nothing is written to the schedule data; on an edit,
        /// this leaves the stored schedules as they were. An empty list removes them.
        /// </summary>
        private void SaveSchedules(List<ESchedule> schedules, long SetID, SQLiteTransaction trans)
        {
            try
            {
                if (null == schedules)
                    return;
                // A new Schedule object is created for each call and disposed when the block ends.
                // Rows are tagged with the Restore action type, the same value that ListSchedule
                // and DeleteSchedule pass when reading and removing schedules.
                using (Schedule schedule = new Schedule())
                {
                    schedule.SaveSchedule(schedules, SetID, (int)Enumerations.ActionType.Restore, trans);
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_INS_SCHEDULE_DATA_EXCEPTION_CODE,
                    "Error adding schedule data to database."
                );
            }
        }

        /// <summary>
        /// Inserts the notification row for a set, stamped with the Restore action type.
        /// GetRestoreNotification and DeleteRestoreSet pass that same action value when they look
        /// the row up again.
        /// </summary>
        private bool SaveRestoreNotification(long id, ENotification notification, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                command = CreateCommand(QueryHelper.InsertIntoNotification(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@EmailFrom", DbType.String, notification.SenderAddress);
                AddInParameter(command, "@EmailTo", DbType.String, notification.To);
                AddInParameter(command, "@EmailCc", DbType.String, notification.Cc);
                AddInParameter(command, "@SendOnFailure", DbType.Boolean, notification.SendOnFailure);
                AddInParameter(command, "@SendOnSuccess", DbType.Boolean, notification.SendOnSuccess);
                AddInParameter(command, "@SubjectFormat", DbType.Int32, notification.SubjectFormat);
                // ActionType is bound as the enum member with a DbType of Int32. The delete path
                // binds it as Int16 under the name @action.
                AddInParameter(command, "@ActionType", DbType.Int32, Enumerations.ActionType.Restore);
                ExecuteQuery(command);
                ret = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_UPD_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE,
                    "Error updating restore set email details data to database."
                );
            }
            finally
            {
                base.DropCommand(command, false);
            }
            return ret;
        }

        /// <summary>
        /// Changes only the Enabled value of one set. It is a single standalone statement with no
        /// transaction, and nothing else on the set is touched.
        /// </summary>
        public void UpdateStatus(long id, bool enabled)
        {
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.UpdateRestoreSetStatus());
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@Enabled", DbType.Boolean, enabled);
                ExecuteQuery(command);
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_UPD_RESTORE_SET_STATUS_EXCEPTION_CODE,
                    "Error while updating restore set status to database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
        }

        /// <summary>
        /// The update counterpart of SaveRestoreSet. It uses the same transaction pattern and child
        /// order, with update queries keyed by restoreSet.ID instead of a freshly returned id.
        /// </summary>
        private bool EditRestoreSet(ERestoreSet restoreSet)
        {
            SQLiteTransaction trans = null;
            bool commit = false;
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                trans = BeginTransaction();

                command = CreateCommand(QueryHelper.UpdateRestoreSet(), trans);
                AddInParameter(command, "@Id", DbType.Int64, restoreSet.ID);
                AddInParameter(command, "@Name", DbType.String, restoreSet.Name);
                AddInParameter(command, "@Enabled", DbType.Boolean, restoreSet.Enabled);
                AddInParameter(command, "@FileExtension", DbType.Int32, (int)restoreSet.Extension);
                AddInParameter(command, "@TriggerType", DbType.Int32, (int)restoreSet.TriggerType);
                AddInParameter(command, "@ScheduleType", DbType.Int32, (int)restoreSet.ScheduleType);
                // The main row is updated before any child, but since everything shares trans, a
                // failure in a later child leaves commit false for all of them.
                ExecuteQuery(command);
                // The same SaveSchedules call as on insert, so an empty Schedules list removes the
                // existing schedules here.
                SaveSchedules(restoreSet.Schedules, restoreSet.ID, trans);
                // Update failures from source, destination or notification all reach the catch
                // below and are reported under its single code.
                ret = UpdateRestoreSource(restoreSet.ID, restoreSet.Source, trans);
                ret = UpdateRestoreDestination(restoreSet.ID, restoreSet.Destination, trans);
                ret = UpdateRestoreNotification(restoreSet.ID, restoreSet.Notification, trans);
                commit = true;
                // ret is set to true only after commit is flagged. The values returned by the
                // children above do not decide the result.
                ret = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_UPD_BACKUP_SET_EXCEPTION_CODE,
                    "Error updating backup set to database."
                );
            }
            finally
            {
                base.DropCommand(command, false);
                base.EndTransaction(trans, commit, true);
            }
            return ret;
        }

        /// <summary>
        /// Rewrites the source row for a set inside the caller's transaction. It binds the same
        /// entity fields as SaveRestoreSource and returns true or throws a DatabaseException.
        /// </summary>
        private bool UpdateRestoreSource(long id, ERestoreSource restoreSource, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                command = CreateCommand(QueryHelper.UpdateRestoreSource(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@SourceType", DbType.Int32, (int)restoreSource.SourceType);
                AddInParameter(command, "@SourcePath", DbType.String, restoreSource.SourcePath);
                AddInParameter(command, "@FileStructure", DbType.Int32, (int)restoreSource.FileStructure);
                AddInParameter(command, "@SourceFilePattern", DbType.String, restoreSource.SourceFilePattern);
                AddInParameter(command, "@GoogleDriveFolder", DbType.String, restoreSource.GoogleDriveFolder);
                AddInParameter(command, "@FTPUserName", DbType.String, restoreSource.FTPUsername);
                AddInParameter(command, "@FTPPassword", DbType.String, restoreSource.FTPPassword);
                AddInParameter(command, "@FTPServer", DbType.String, restoreSource.FTPServer);
                AddInParameter(command, "@FTPFolder", DbType.String, restoreSource.FTPFolder);
                AddInParameter(command, "@FTPPort", DbType.String, restoreSource.FTPPort);
                AddInParameter(command, "@GoogleDriveEmailID", DbType.String, restoreSource.GoogleDriveEmailAddress);
                AddInParameter(command, "@GoogleDriveSecurityKey", DbType.String, restoreSource.GoogleDriveSecurityKey);
                AddInParameter(command, "@SharedServer", DbType.String, restoreSource.SharedDriveServer);
                AddInParameter(command, "@UserName", DbType.String, restoreSource.SharedDriveUsername);
                AddInParameter(command, "@Password", DbType.String, restoreSource.SharedDrivePassword);
                ExecuteQuery(command);
                ret = true;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_UPD_BACKUP_SET_DESTINATION_EXCEPTION_CODE,
                    "Error updating backup set destination to database."
                );
            }
            finally
            {
                base.DropCommand(command, false);
            }
            return ret;
        }

        /// <summary>
        /// Rewrites the destination row for a set inside the caller's transaction. Failures are
        /// logged and rethrown rather than wrapped, and EditRestoreSet's catch then turns them into
        /// its own DatabaseException.
        /// </summary>
        private bool UpdateRestoreDestination(long id, ERestoreDestination destination, SQLiteTransaction trans)
        {
            bool success = false;
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.UpdateRestoreDestination(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                // As on insert, DestinationType is bound as the enum itself while DataSourceType
                // is cast to int.
                AddInParameter(command, "@DestinationType", DbType.Int32, destination.DestinationType);
                AddInParameter(command, "@DestinationPath", DbType.String, destination.DestinationPath);
                AddInParameter(command, "@SharedServer", DbType.String, destination.SharedDriveServer);
                AddInParameter(command, "@UserName", DbType.String, destination.SharedDriveUsername);
                AddInParameter(command, "@Password", DbType.String, destination.SharedDrivePassword);
                AddInParameter(command, "@DataSource", DbType.Int32, (int)destination.DataSourceType);
                AddInParameter(command, "@SqlConnectionString", DbType.String, destination.ConnectionString);
                AddInParameter(command, "@AccessDataDirectory", DbType.String, destination.AccessDataDirectory);
                ExecuteQuery(command);
                success = true;
            }
            catch (SQLiteException x)
            {
                // The SQLiteException branch and the general branch do the same thing: write the
                // log and rethrow.
                LogHelper.WriteLog(x);
                throw x;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw x;
            }

            return success;
        }

        /// <summary>
        /// Rewrites the Restore-tagged notification row for a set. Like UpdateRestoreDestination,
        /// it rethrows instead of wrapping, which leaves the wrapping to EditRestoreSet.
        /// </summary>
        private bool UpdateRestoreNotification(long id, ENotification notification, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                command = CreateCommand(QueryHelper.UpdateIntoNotification(), trans);
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@EmailFrom", DbType.String, notification.SenderAddress);
                AddInParameter(command, "@EmailTo", DbType.String, notification.To);
                AddInParameter(command, "@EmailCc", DbType.String, notification.Cc);
                AddInParameter(command, "@SendOnFailure", DbType.Boolean, notification.SendOnFailure);
                AddInParameter(command, "@SendOnSuccess", DbType.Boolean, notification.SendOnSuccess);
                AddInParameter(command, "@SubjectFormat", DbType.Int32, notification.SubjectFormat);
                AddInParameter(command, "@ActionType", DbType.Int32, Enumerations.ActionType.Restore);
                ExecuteQuery(command);
                ret = true;
            }
            catch (SQLiteException x)
            {
                LogHelper.WriteLog(x);
                throw x;
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw x;
            }
            return ret;
        }

        /// <summary>
        /// Removes the main row, the source, the destination, the Restore-tagged notification and
        /// the Restore schedules for ID, all in one transaction. It returns true after all five
        /// steps, and otherwise throws the original exception, not a DatabaseException.
        /// </summary>
        public bool DeleteRestoreSet(long ID)
        {
            SQLiteTransaction trans = null;
            bool commit = false;
            SQLiteCommand command = null;
            bool ret = false;

            try
            {
                trans = BeginTransaction();

                // Each delete reuses the command variable with a new command bound to the same
                // transaction.
                command = CreateCommand(QueryHelper.DeleteRestoreSet(), trans);
                AddInParameter(command, "@Id", DbType.Int64, ID);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelper.DeleteRestoreSource(), trans);
                AddInParameter(command, "@Id", DbType.Int64, ID);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelper.DeleteRestoreDestination(), trans);
                AddInParameter(command, "@Id", DbType.Int64, ID);
                ExecuteQuery(command);

                command = CreateCommand(QueryHelper.DeleteFromNotification(), trans);
                AddInParameter(command, "@Id", DbType.Int64, ID);
                // @action carries the Restore action type, the same value written by
                // SaveRestoreNotification and read by GetRestoreNotification.
                AddInParameter(command, "@action", DbType.Int16, Enumerations.ActionType.Restore);
                ExecuteQuery(command);

                // Schedules are removed last, through Schedule, using this transaction so they end
                // with the other deletes.
                DeleteSchedule(ID, (int)Enumerations.ActionType.Restore, trans);
                commit = true;
                ret = true;
            }
            catch (SQLiteException x)
            {
                // Rolls back, writes the log and rethrows the same exception. commit is still
                // false when the finally runs EndTransaction.
                trans.Rollback();
                LogHelper.WriteLog(x);
                throw x;
            }
            catch (Exception x)
            {
                trans.Rollback();
                LogHelper.WriteLog(x);
                throw x;
            }
            finally
            {
                base.DropCommand(command, false);
                base.EndTransaction(trans, commit, true);
            }
            return ret;
        }

        /// <summary>
        /// A short-lived Schedule performs the delete inside trans. Any failure becomes a
        /// DatabaseException with the DAL_DEL_SCHEDULE_DATA code.
        /// </summary>
        private void DeleteSchedule(long id, short actionType, SQLiteTransaction trans)
        {
            try
            {
                using (Schedule schedule = new Schedule())
                {
                    schedule.DeleteSchedule(id, actionType, trans);
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_DEL_SCHEDULE_DATA_EXCEPTION_CODE,
                    "Error deleting backup set email details from database."
                );
            }
        }

        /// <summary>
        /// Loads every set that the scheduled-list query returns, each one fully populated. For
        /// every row it runs further lookups for source, destination, notification and schedules
        /// while the outer reader is still open. Cost therefore grows with the number of sets.
        /// </summary>
        public List<ERestoreSet> ListScheduledRestoreSet()
        {
            List<ERestoreSet> list = new List<ERestoreSet>();
            SQLiteCommand command = null;
            try
            {
                command = CreateCommand(QueryHelper.ListScheduledRestoreSet());

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // The child objects start as empty placeholders, and the lookups below
                        // replace them. A failing lookup ends the whole listing through the catch.
                        ERestoreSet restoreSet = new ERestoreSet();
                        restoreSet.Source = new ERestoreSource();
                        restoreSet.Destination = new ERestoreDestination();
                        restoreSet.Notification = new ENotification();
                        restoreSet.Schedules = new List<ESchedule>();

                        restoreSet.ID = base.GetValue<Int64>(dr, "ID");
                        restoreSet.Name = base.GetValue<string>(dr, "Name");
                        restoreSet.Enabled = base.GetValue<bool>(dr, "Enabled");
                        // SQLite integer columns are read as Int64 and then cast to the enum
                        // types. A stored number with no matching member passes the cast without
                        // error.
                        restoreSet.Extension = (Enumerations.FileExtension)base.GetValue<Int64>(dr, "FileExtension");
                        restoreSet.TriggerType = (Enumerations.TriggerType)base.GetValue<Int64>(dr, "TriggerType");
                        restoreSet.ScheduleType = (Enumerations.ScheduleType)base.GetValue<Int64>(dr, "ScheduleType");
                        // CreationDate is read as a DateTime through the base GetValue helper, so
                        // its conversion rules apply to however the column is stored.
                        restoreSet.CreationDate = base.GetValue<DateTime>(dr, "CreationDate");
                        restoreSet.Source = GetRestoreSource(restoreSet.ID);
                        restoreSet.Destination = GetRestoreDestination(restoreSet.ID);
                        restoreSet.Notification = GetRestoreNotification(restoreSet.ID);
                        restoreSet.Schedules = ListSchedule(restoreSet.ID, (int)Enumerations.ActionType.Restore);

                        // A set is added only after all four of its lookups have succeeded, so the
                        // returned list never holds a half-loaded set.
                        list.Add(restoreSet);
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_SEL_RESTORE_SET_EXCEPTION_CODE,
                    "Error listing restore set from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return list;
        }

        /// <summary>
        /// Uses the same mapping as ListScheduledRestoreSet, but runs the full list query instead
        /// of the scheduled one. The two stay in step only if both are edited together.
        /// </summary>
        public List<ERestoreSet> ListRestoreSet()
        {
            List<ERestoreSet> list = new List<ERestoreSet>();
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.ListRestoreSet());

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        ERestoreSet restoreSet = new ERestoreSet();
                        restoreSet.Source = new ERestoreSource();
                        restoreSet.Destination = new ERestoreDestination();
                        restoreSet.Notification = new ENotification();
                        restoreSet.Schedules = new List<ESchedule>();

                        restoreSet.ID = base.GetValue<Int64>(dr, "ID");
                        restoreSet.Name = base.GetValue<string>(dr, "Name");
                        restoreSet.Enabled = base.GetValue<bool>(dr, "Enabled");
                        restoreSet.Extension = (Enumerations.FileExtension)base.GetValue<Int64>(dr, "FileExtension");
                        restoreSet.TriggerType = (Enumerations.TriggerType)base.GetValue<Int64>(dr, "TriggerType");
                        restoreSet.ScheduleType = (Enumerations.ScheduleType)base.GetValue<Int64>(dr, "ScheduleType");
                        restoreSet.CreationDate = base.GetValue<DateTime>(dr, "CreationDate");
                        restoreSet.Source = GetRestoreSource(restoreSet.ID);
                        restoreSet.Destination = GetRestoreDestination(restoreSet.ID);
                        restoreSet.Notification = GetRestoreNotification(restoreSet.ID);
                        restoreSet.Schedules = ListSchedule(restoreSet.ID, (int)Enumerations.ActionType.Restore);

                        list.Add(restoreSet);
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_SEL_RESTORE_SET_EXCEPTION_CODE,
                    "Error listing restore set from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return list;
        }

        /// <summary>
        /// Returns an object even when no row matches. In that case the ID keeps its default and
        /// the child objects stay the empty placeholders set up before the read. If several rows
        /// came back, the values from the last one win.
        /// </summary>
        public ERestoreSet GetRestoreSet(long restoreId)
        {
            ERestoreSet restoreSet = new ERestoreSet();
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.GetRestoreSet());
                AddInParameter(command, "@Id", DbType.Int64, restoreId);
                restoreSet.Source = new ERestoreSource();
                restoreSet.Destination = new ERestoreDestination();
                restoreSet.Notification = new ENotification();
                restoreSet.Schedules = new List<ESchedule>();

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        restoreSet.ID = base.GetValue<Int64>(dr, "ID");
                        restoreSet.Name = base.GetValue<string>(dr, "Name");
                        restoreSet.Enabled = base.GetValue<bool>(dr, "Enabled");
                        restoreSet.Extension = (Enumerations.FileExtension)base.GetValue<Int64>(dr, "FileExtension");
                        restoreSet.TriggerType = (Enumerations.TriggerType)base.GetValue<Int64>(dr, "TriggerType");
                        restoreSet.ScheduleType = (Enumerations.ScheduleType)base.GetValue<Int64>(dr, "ScheduleType");
                        restoreSet.CreationDate = base.GetValue<DateTime>(dr, "CreationDate");
                        restoreSet.Source = GetRestoreSource(restoreSet.ID);
                        restoreSet.Destination = GetRestoreDestination(restoreSet.ID);
                        restoreSet.Notification = GetRestoreNotification(restoreSet.ID);
                        // Schedules are looked up by the requested restoreId, while the other
                        // children use the ID read from the row.
                        restoreSet.Schedules = ListSchedule(restoreId, (int)Enumerations.ActionType.Restore);
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_GET_RESTORE_SET_EXCEPTION_CODE,
                    "Error fetching restore set from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return restoreSet;
        }

        /// <summary>
        /// Returns a new, empty source object, never null, when the set has no source row. If there
        /// are several rows, the last one's values remain.
        /// </summary>
        private ERestoreSource GetRestoreSource(long id)
        {
            ERestoreSource restoreSource = null;
            SQLiteCommand command = null;

            try
            {
                restoreSource = new ERestoreSource();
                command = CreateCommand(QueryHelper.GetRestoreSource());
                AddInParameter(command, "@Id", DbType.Int64, id);

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        restoreSource.SourceType = (Enumerations.RestoreSource)base.GetValue<Int64>(dr, "SourceType");
                        restoreSource.SourcePath = base.GetValue<string>(dr, "SourcePath");
                        restoreSource.FileStructure = (Enumerations.FileStructure)base.GetValue<Int64>(dr, "FileStructure");
                        restoreSource.SourceFilePattern = base.GetValue<string>(dr, "SourceFilePattern");
                        restoreSource.GoogleDriveFolder = base.GetValue<string>(dr, "GoogleDriveFolder");
                        restoreSource.FTPUsername = base.GetValue<string>(dr, "FTPUserName");
                        restoreSource.FTPPassword = base.GetValue<string>(dr, "FTPPassword");
                        restoreSource.FTPServer = base.GetValue<string>(dr, "FTPServer");
                        restoreSource.FTPFolder = base.GetValue<string>(dr, "FTPFolder");
                        restoreSource.FTPPort = base.GetValue<string>(dr, "FTPPort");
                        restoreSource.GoogleDriveEmailAddress = base.GetValue<string>(dr, "GoogleDriveEmailID");
                        restoreSource.GoogleDriveSecurityKey = base.GetValue<string>(dr, "GoogleDriveSecurityKey");
                        restoreSource.SharedDriveServer = base.GetValue<string>(dr, "SharedServer");
                        restoreSource.SharedDriveUsername = base.GetValue<string>(dr, "UserName");
                        restoreSource.SharedDrivePassword = base.GetValue<string>(dr, "Password");
                    }
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_GET_RESTORE_SET_SOURCE_EXCEPTION_CODE,
                    "Error fetching restore set source from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return restoreSource;
        }

        /// <summary>
        /// Returns a new, empty destination object, never null, when no row exists. If there are
        /// several rows, the last one's values remain.
        /// </summary>
        private ERestoreDestination GetRestoreDestination(long id)
        {
            SQLiteCommand command = null;
            ERestoreDestination restoreDestination = null;

            try
            {
                restoreDestination = new ERestoreDestination();
                command = CreateCommand(QueryHelper.GetRestoreDestination());
                AddInParameter(command, "@Id", DbType.Int64, id);
                restoreDestination = new ERestoreDestination();

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // DestinationType and DataSource are read as Int64 and cast to their
                        // enums, the reverse of the binding on save.
                        restoreDestination.DestinationType = (Enumerations.RestoreDestination)base.GetValue<Int64>(dr, "DestinationType");
                        restoreDestination.DestinationPath = base.GetValue<string>(dr, "DestinationPath");
                        restoreDestination.SharedDriveServer = base.GetValue<string>(dr, "SharedServer");
                        restoreDestination.SharedDriveUsername = base.GetValue<string>(dr, "UserName");
                        restoreDestination.SharedDrivePassword = base.GetValue<string>(dr, "Password");
                        restoreDestination.DataSourceType = (Enumerations.DataSourceType)base.GetValue<Int64>(dr, "DataSource");
                        restoreDestination.ConnectionString = base.GetValue<string>(dr, "SqlConnectionString");
                        restoreDestination.AccessDataDirectory = base.GetValue<string>(dr, "AccessDataDirectory");
                    }
                }

            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_GET_RESTORE_SET_DESTINATION_EXCEPTION_CODE,
                    "Error fetching restore set destination from database."
                );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return restoreDestination;
        }

        /// <summary>
        /// Reads the Restore-tagged notification for a set, or returns an empty ENotification when
        /// there is none. Server, Port, Name and Password fill SMTP and sender fields that the save
        /// and update methods here never write, so those values come only from what the
        /// notification query returns.
        /// </summary>
        private ENotification GetRestoreNotification(long id)
        {
            SQLiteCommand command = null;
            ENotification notification = null;

            try
            {
                notification = new ENotification();
                command = CreateCommand(QueryHelper.GetNotification());
                AddInParameter(command, "@Id", DbType.Int64, id);
                AddInParameter(command, "@action", DbType.Int32, Enumerations.ActionType.Restore);

                using (SQLiteDataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        notification.SenderAddress = base.GetValue<string>(dr, "EmailFrom");
                        notification.To = base.GetValue<string>(dr, "EmailTo");
                        notification.Cc = base.GetValue<string>(dr, "EmailCc");
                        notification.SendOnFailure = base.GetValue<bool>(dr, "SendOnFailure");
                        notification.SendOnSuccess = base.GetValue<bool>(dr, "SendOnSuccess");
                        notification.SMTPServer = base.GetValue<string>(dr, "Server");
                        // Port is read as Int64, unlike the FTP port on the source, which is
                        // stored and read as a string.
                        notification.SMTPPort = base.GetValue<Int64>(dr, "Port");
                        notification.SenderName = base.GetValue<string>(dr, "Name");
                        notification.SenderPassword = base.GetValue<string>(dr, "Password");
                        notification.SubjectFormat = (Enumerations.SubjectFormat)base.GetValue<Int64>(dr, "SubjectFormat");
                    }
                }

            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_GET_RESTORE_SET_EMAIL_DETAILS_EXCEPTION_CODE,
                    "Error fetching restore set email details data from database."
                 );
            }
            finally
            {
                base.DropCommand(command, true);
            }
            return notification;
        }

        /// <summary>
        /// Delegates to a short-lived Schedule object. The list it returns is handed back
        /// unchanged, and any failure becomes the DAL_SEL_SCHEDULE_DATA DatabaseException.
        /// </summary>
        private List<ESchedule> ListSchedule(long id, short actionType)
        {
            List<ESchedule> lstSchedule = null;

            try
            {
                using (Schedule schedule = new Schedule())
                {
                    lstSchedule = schedule.ListSchedules(id, actionType);
                }
            }
            catch (Exception x)
            {
                LogHelper.WriteLog(x);
                throw new DatabaseException(
                    ExceptionCodes.DAL_SEL_SCHEDULE_DATA_EXCEPTION_CODE,
                    "Error listing schedule data from database."
                );
            }
            return lstSchedule;
        }
        #endregion Methods
    }
}
