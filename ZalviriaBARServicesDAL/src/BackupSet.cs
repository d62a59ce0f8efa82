/*
 * Stores backup sets in a SQLite database and loads them back, including each set's source,
 * destination, email notification and schedule rows. Save checks whether the set's id already
 * exists, then either inserts or updates. Both paths write the parent row first and then every
 * child row through one transaction. Reads build an EBackupSet from the parent row and then run a
 * separate query for each child. Schedules are handled by the Schedule class and tagged with
 * ActionType.Backup. Every method logs any exception and rethrows it as a DatabaseException with
 * its own numeric code, so callers only ever catch that type.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SQLite;

using Zalviria.Win.Core.Exceptions;

using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

using Zalviria.Logging;

namespace Zalviria.BAR.Services.DAL
{
    public class BackupSet : DALBase
    {
        /// <summary>
        /// Makes the body of Dispose run once per instance. Repeat calls skip it but still reach
        /// DALBase.Dispose.
        /// </summary>
        private bool disposed = false;

        public BackupSet()
            : base()
        {

        }

        #region "Overrides..."

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Free managed resources
                if (disposing)
                {
                }

                disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds a description of the form "&lt;base&gt; (n)" from the stored name of set id,
        /// using the first n from 1 to 100 that the existence query reports as unused. Returns
        /// string.Empty when all 100 candidates are taken. Any failure, including a missing row for
        /// id, surfaces as DatabaseException 1019.
        /// </summary>
        public string GetNewDescription(long id)
        {
            SQLiteCommand dbCommand = null;
            string newDesc = string.Empty;
            string name = string.Empty;

            try
            {
                dbCommand = CreateCommand(QueryHelper.GetBackupDesc());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                // If no row matches id, the scalar is null and the Split below throws. That lands
                // in the catch and becomes DatabaseException 1019.
                string currentName = base.ExecuteScalar<string>(dbCommand);
                // Keeps only the text before the first '(' so an existing counter is dropped.
                // Example: "Daily (2)" gives "Daily ", trimmed to "Daily", which yields the
                // candidates "Daily (1)", "Daily (2)" and so on. A name with a '(' earlier in it,
                // such as "A(b) set", reduces to "A".
                string trimmedName = currentName.Split('(')[0];

                // At most 100 lookups run; the loop stops at the first free candidate.
                for (int i = 1; i <= 100; i++)
                {
                    name = string.Format("{0} ({1})", trimmedName.Trim(), i);

                    // Uses the same query and lowercased @Name parameter as
                    // IsBackupSetDescriptionExist, so both methods agree on what counts as taken.
                    // A fresh command is created on each pass.
                    dbCommand = CreateCommand(QueryHelper.IsBackupSetDescriptionExist());
                    base.AddInParameter(dbCommand, "@Name", DbType.String, name.ToLower());
                    using (SQLiteDataReader reader = base.ExecuteReader(dbCommand))
                    {
                        if (!reader.HasRows)
                        {
                            // The candidate keeps its original casing; only the lookup value was
                            // lowercased.
                            newDesc = name;
                            break;
                        }
                    }
                } //for
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1019, "Error generating backup set description to database.");
            }
            finally
            {
                // Runs for the command that is current when the method leaves, whether the loop
                // broke early or ran out.
                DropCommand(dbCommand, true);
            }
            return newDesc;
        }

        /// <summary>
        /// Returns true when the description query returns any row for the lowercased desc. A null
        /// desc throws on ToLower, which is reported as DatabaseException 1020.
        /// </summary>
        public bool IsBackupSetDescriptionExist(string desc)
        {
            bool isExist = false;
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.IsBackupSetDescriptionExist());
                base.AddInParameter(dbCommand, "@Name", DbType.String, desc.ToLower());
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    // Only whether a row exists is checked; no column is read.
                    if (reader.HasRows)
                    {
                        isExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1020, "Error while loading data description from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return isExist;
        }

        /// <summary>
        /// Entry point for persisting a set. The return value is the new id only after an insert;
        /// after an update it is 0, and the caller's object keeps its own ID.
        /// </summary>
        public long Save(EBackupSet backupSet)
        {
            long id = 0;
            // This lookup runs on its own, before and outside the transaction that the insert or
            // edit path opens.
            if (IsBackupSetExist(backupSet.ID))
            {
                EditBackupSet(backupSet);
            }
            else
            {
                // The generated id is written back into backupSet.ID as well as returned, so the
                // caller's object can later be saved again through the update path.
                id = backupSet.ID = SaveBackupSet(backupSet);
            }
            return id;
        }

        /// <summary>
        /// True when the existence query returns any row for id. Only Save calls it, to choose
        /// between insert and update.
        /// </summary>
        private bool IsBackupSetExist(long id)
        {
            bool isExist = false;
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.IsBackupSetExists());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        isExist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1021, "Error while loading backup set from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return isExist;
        }

        /// <summary>
        /// Inserts the parent row and then its schedules, source, destination and notification, all
        /// on the same transaction. Returns the id produced by the insert.
        /// </summary>
        private long SaveBackupSet(EBackupSet backupSet)
        {
            SQLiteTransaction trans = null;
            bool isSaved = false;
            SQLiteCommand savCommand = null;
            long id = 0;

            try
            {
                bool isStatus = false;

                // The transaction is passed to every command and child call below, so the parent
                // row and all child rows are written as one unit.
                trans = base.BeginTransaction();
                savCommand = CreateCommand(QueryHelper.InsertBackupSet(), trans);
                base.AddInParameter(savCommand, "@Name", DbType.String, backupSet.Name);
                base.AddInParameter(savCommand, "@Enabled", DbType.Boolean, backupSet.Enabled);
                base.AddInParameter(savCommand, "@FileExtension", DbType.Int32, (int)backupSet.Extension);
                base.AddInParameter(savCommand, "@DeletionPeriod", DbType.Int32, backupSet.DeletionPeriod);
                base.AddInParameter(savCommand, "@AutoDelete", DbType.Boolean, backupSet.AutoDelete);
                base.AddInParameter(savCommand, "@AutoShutdown", DbType.Boolean, backupSet.AutoShutdown);
                base.AddInParameter(savCommand, "@TriggerType", DbType.Int32, (int)backupSet.TriggerType);
                base.AddInParameter(savCommand, "@ScheduleType", DbType.Int32, (int)backupSet.ScheduleType);
   
                // The insert command's scalar result is taken as the new set id. The child rows
                // below need it as their key, which is why the parent row must be written first.
                id = base.ExecuteScalar<long>(savCommand);

                // Schedules go first, and only when the list is non-null. Source, destination and
                // notification follow. A failure in any child rethrows here and skips the flag
                // assignment below.
                SaveSchedules(backupSet.Schedules, id, trans);
                isStatus = SaveBackupSource(id, backupSet.Source, trans);
                isStatus = SaveBackupDestination(id, backupSet.Destination, trans);
                isStatus = SaveBackupNotification(id, backupSet.Notification, trans); 

                // if we got that far, we did it.
                isSaved = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Replaces whatever DatabaseException a child threw with code 1000. The child's
                // own code only appears in the log written by that child.
                throw new DatabaseException(1000, "Error adding backup set to database.");
            }
            finally
            {
                // Commands inside a transaction are dropped with false. The standalone read and
                // update methods pass true.
                DropCommand(savCommand, false);
                // isSaved is true only when every step in the try block finished. It tells
                // EndTransaction how the sequence ended; this call runs on both success and
                // failure.
                EndTransaction(trans, isSaved, true);
            }
            return id;
        }

        /// <summary>
        /// Inserts the source row keyed by the parent id on the caller's transaction. Returns true
        /// on success and throws DatabaseException 1001 otherwise, so callers never see false.
        /// </summary>
        private bool SaveBackupSource(long id, EBackupSource backupSource, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isSaved = false;
            try
            {
                dbCommand = CreateCommand(QueryHelper.InsertBackupSource(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                // Enum values are stored as their int value. The readers turn them back into enums
                // through a byte cast.
                base.AddInParameter(dbCommand, "@SourceType", DbType.Int32, (int)backupSource.SourceType);
                base.AddInParameter(dbCommand, "@SourcePath", DbType.String, backupSource.SourcePath);
                base.AddInParameter(dbCommand, "@SqlConnectionString", DbType.String, backupSource.ConnectionString);
                base.AddInParameter(dbCommand, "@SqlDatabase", DbType.String, backupSource.SQLDataBases);
                base.AddInParameter(dbCommand, "@DataSource", DbType.Int32, (int)backupSource.DataSourceType);
                base.AddInParameter(dbCommand, "@AccessDataDirectory", DbType.String, backupSource.AccessDataDirectory);
                base.AddInParameter(dbCommand, "@CompanyCodes", DbType.String, backupSource.CompanyCodes);
                base.AddInParameter(dbCommand, "@CompanyNames", DbType.String, backupSource.CompanyNames);
                base.AddInParameter(dbCommand, "@IncrementalBackup", DbType.Boolean, backupSource.IncrementalBackup);
                base.ExecuteQuery(dbCommand);
                isSaved = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1001, "Error adding backup set source to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isSaved;
        }

        /// <summary>
        /// Inserts the destination row keyed by the parent id on the caller's transaction. Every
        /// parameter name must match a placeholder in QueryHelper.InsertBackupDestination.
        /// </summary>
        private bool SaveBackupDestination(long id, EBackupDestination backupDestination, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isSaved = false;

            try
            {
                dbCommand = CreateCommand(QueryHelper.InsertBackupDestination(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@DestinationType", DbType.Int32, (int)backupDestination.DestinationType);
                base.AddInParameter(dbCommand, "@FileStructure", DbType.Int32, (int)backupDestination.FileStructure);
                base.AddInParameter(dbCommand, "@GoogleDriveFolder", DbType.String, backupDestination.GoogleDriveFolder);
                base.AddInParameter(dbCommand, "@DestinationPath", DbType.String, backupDestination.DestinationPath);
                base.AddInParameter(dbCommand, "@FTPUserName", DbType.String, backupDestination.FTPUsername);
                base.AddInParameter(dbCommand, "@FTPPassword", DbType.String, backupDestination.FTPPassword);
                base.AddInParameter(dbCommand, "@FTPServer", DbType.String, backupDestination.FTPServer);
                // The security key and Google Drive email are bound as @SecurityKey and
                // @googleDriveEmailID here. UpdateBackupDestination uses @GoogleDriveSecurityKey
                // and @GoogleDriveEmailID, so each name follows its own query.
                base.AddInParameter(dbCommand, "@SecurityKey", DbType.String, backupDestination.GoogleDriveSecurityKey);
                base.AddInParameter(dbCommand, "@googleDriveEmailID", DbType.String, backupDestination.GoogleDriveEmailAddress);
                base.AddInParameter(dbCommand, "@SharedServer", DbType.String, backupDestination.SharedDriveServer);
                base.AddInParameter(dbCommand, "@UserName", DbType.String, backupDestination.SharedDriveUsername);
                base.AddInParameter(dbCommand, "@Password", DbType.String, backupDestination.SharedDrivePassword);
                base.AddInParameter(dbCommand, "@FTPFolder", DbType.String, backupDestination.FTPFolder);
                // The port is bound as a string, matching the string property it comes from.
                base.AddInParameter(dbCommand, "@FTPPort", DbType.String, backupDestination.FTPPort);
                base.AddInParameter(dbCommand, "@EmailFrom", DbType.String, backupDestination.EmailFrom);
                base.AddInParameter(dbCommand, "@EmailTo", DbType.String, backupDestination.EmailID);
                 
                base.ExecuteQuery(dbCommand);
                isSaved = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1002, "Error adding backup set destination to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isSaved;
        }

        /// <summary>
        /// A null schedule list writes nothing, which leaves existing schedule rows as they are;
        /// an empty list removes them. Schedules are stored with ActionType.Backup so they are
        /// kept apart from other owners of the same id.
        /// </summary>
        private void SaveSchedules(List<ESchedule> schedules, long SetID, SQLiteTransaction trans)
        {
            try
            {
                if (schedules == null) return;
                using (Schedule db = new Schedule())
                {
                    db.SaveSchedule(schedules, SetID, (short)ActionType.Backup, trans);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1003, "Error adding schedule data to database.");
            }
        }

        /// <summary>
        /// The notification row carries ActionType.Backup, and reads and deletes filter on the
        /// same value.
        /// </summary>
        private bool SaveBackupNotification(long id, ENotification notification, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isSaved = false;

            try
            {
                dbCommand = CreateCommand(QueryHelper.InsertIntoNotification(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@EmailFrom", DbType.String, notification.SenderAddress);
                base.AddInParameter(dbCommand, "@EmailTo", DbType.String, notification.To);
                base.AddInParameter(dbCommand, "@EmailCc", DbType.String, notification.Cc);
                base.AddInParameter(dbCommand, "@SendOnFailure", DbType.Boolean, notification.SendOnFailure);
                base.AddInParameter(dbCommand, "@SendOnSuccess", DbType.Boolean, notification.SendOnSuccess);
                // SubjectFormat is passed without an explicit int cast, unlike the enums in the
                // other insert methods.
                base.AddInParameter(dbCommand, "@SubjectFormat", DbType.Int32, notification.SubjectFormat);
                base.AddInParameter(dbCommand, "@ActionType", DbType.Int32, ActionType.Backup);
                base.ExecuteQuery(dbCommand);
                isSaved = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1009, "Error updating backup set email details data to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isSaved;
        }

        /// <summary>
        /// Changes only the Enabled flag of one set. It runs as a single command without a
        /// transaction, so it does not touch child rows or schedules.
        /// </summary>
        public void UpdateStatus(long id, bool enabled)
        {
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.UpdateBackupSetStatus());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@Enabled", DbType.Boolean, enabled);
                base.ExecuteQuery(dbCommand);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1005, "Error while updating backkup set status to database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
        }

        /// <summary>
        /// Update counterpart of SaveBackupSet. It rewrites the parent row by ID and then updates
        /// schedules, source, destination and notification on one transaction. Returns true only
        /// when all steps finished; any failure throws DatabaseException 1006 instead.
        /// </summary>
        private bool EditBackupSet(EBackupSet backupSet)
        {
            SQLiteTransaction trans = null;
            bool isModified = false;
            SQLiteCommand dbCommand = null;
            bool isStatus = false;

            try
            {

                // Same transaction scheme as the insert path: every update below shares trans, and
                // EndTransaction receives a flag set only after the last step.
                trans = base.BeginTransaction();
                dbCommand = CreateCommand(QueryHelper.UpdateBackupSet(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, backupSet.ID);
                base.AddInParameter(dbCommand, "@Name", DbType.String, backupSet.Name);
                base.AddInParameter(dbCommand, "@Enabled", DbType.Boolean, backupSet.Enabled);
                base.AddInParameter(dbCommand, "@FileExtension", DbType.Int32, (int)backupSet.Extension);
                base.AddInParameter(dbCommand, "@DeletionPeriod", DbType.Int32, backupSet.DeletionPeriod);
                base.AddInParameter(dbCommand, "@AutoDelete", DbType.Boolean, backupSet.AutoDelete);
                base.AddInParameter(dbCommand, "@AutoShutdown", DbType.Boolean, backupSet.AutoShutdown);
                base.AddInParameter(dbCommand, "@TriggerType", DbType.Int32, (int)backupSet.TriggerType);
                base.AddInParameter(dbCommand, "@ScheduleType", DbType.Int32, (int)backupSet.ScheduleType);
                base.ExecuteQuery(dbCommand);

                // A null Schedules list leaves stored schedules untouched on edit, while an empty
                // list clears them (see SaveSchedules).
                SaveSchedules(backupSet.Schedules, backupSet.ID, trans);
                isStatus = UpdateBackupSource(backupSet.ID, backupSet.Source, trans);
                isStatus = UpdateBackupDestination(backupSet.ID, backupSet.Destination, trans);
                isStatus = UpdateBackupNotification(backupSet.ID, backupSet.Notification, trans);

                // if we got that far, we did it.
                isModified = true;
                // The earlier return values of the child updates are overwritten here. Reaching
                // this line already means none of them threw.
                isStatus = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1006, "Error updating backup set to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
                // isModified stays false if any step threw, so EndTransaction is told the edit did
                // not complete.
                EndTransaction(trans, isModified, true);
            }
            return isStatus;
        }

        /// <summary>
        /// Updates the source row for id on the caller's transaction, with the same fields as
        /// SaveBackupSource. Returns true on success and throws DatabaseException 1007 on failure.
        /// </summary>
        private bool UpdateBackupSource(long id, EBackupSource backupSource, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isModified = false;

            try
            {
                dbCommand = CreateCommand(QueryHelper.UpdateBackupSource(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@SourceType", DbType.Int32, (int)backupSource.SourceType);
                base.AddInParameter(dbCommand, "@SourcePath", DbType.String, backupSource.SourcePath);
                base.AddInParameter(dbCommand, "@SqlConnectionString", DbType.String, backupSource.ConnectionString);
                base.AddInParameter(dbCommand, "@SqlDatabase", DbType.String, backupSource.SQLDataBases);
                base.AddInParameter(dbCommand, "@DataSource", DbType.Int32, (int)backupSource.DataSourceType);
                base.AddInParameter(dbCommand, "@AccessDataDirectory", DbType.String, backupSource.AccessDataDirectory);
                base.AddInParameter(dbCommand, "@CompanyCodes", DbType.String, backupSource.CompanyCodes);
                base.AddInParameter(dbCommand, "@CompanyNames", DbType.String, backupSource.CompanyNames);
                base.AddInParameter(dbCommand, "@IncrementalBackup", DbType.Boolean, backupSource.IncrementalBackup);
                base.ExecuteQuery(dbCommand);
                isModified = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1007, "Error updating backup set source to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isModified;
        }

        /// <summary>
        /// Updates the destination row for id on the caller's transaction. Parameter names must
        /// match QueryHelper.UpdateBackupDestination, which differs from the insert query for the
        /// Google Drive fields.
        /// </summary>
        private bool UpdateBackupDestination(long id, EBackupDestination backupDestination, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isModified = false;

            try
            {
                dbCommand = CreateCommand(QueryHelper.UpdateBackupDestination(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@DestinationType", DbType.Int32, (int)backupDestination.DestinationType);
                base.AddInParameter(dbCommand, "@FileStructure", DbType.Int32, (int)backupDestination.FileStructure);
                base.AddInParameter(dbCommand, "@GoogleDriveFolder", DbType.String, backupDestination.GoogleDriveFolder);
                base.AddInParameter(dbCommand, "@DestinationPath", DbType.String, backupDestination.DestinationPath);
                base.AddInParameter(dbCommand, "@FTPUserName", DbType.String, backupDestination.FTPUsername);
                base.AddInParameter(dbCommand, "@FTPPassword", DbType.String, backupDestination.FTPPassword);
                base.AddInParameter(dbCommand, "@FTPServer", DbType.String, backupDestination.FTPServer);
                base.AddInParameter(dbCommand, "@GoogleDriveEmailID", DbType.String, backupDestination.GoogleDriveEmailAddress);
                base.AddInParameter(dbCommand, "@GoogleDriveSecurityKey", DbType.String, backupDestination.GoogleDriveSecurityKey);
                base.AddInParameter(dbCommand, "@SharedServer", DbType.String, backupDestination.SharedDriveServer);
                base.AddInParameter(dbCommand, "@UserName", DbType.String, backupDestination.SharedDriveUsername);
                base.AddInParameter(dbCommand, "@Password", DbType.String, backupDestination.SharedDrivePassword);
                base.AddInParameter(dbCommand, "@FTPFolder", DbType.String, backupDestination.FTPFolder);
                base.AddInParameter(dbCommand, "@FTPPort", DbType.String, backupDestination.FTPPort);
                base.AddInParameter(dbCommand, "@EmailFrom", DbType.String, backupDestination.EmailFrom);
                base.AddInParameter(dbCommand, "@EmailTo", DbType.String, backupDestination.EmailID);
                base.ExecuteQuery(dbCommand);
                isModified = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1008, "Error updating backup set destination to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isModified;
        }

        /// <summary>
        /// Updates the notification row for id, scoped by ActionType.Backup, on the caller's
        /// transaction. Like the insert, it writes only addresses, flags and subject format.
        /// </summary>
        private bool UpdateBackupNotification(long id, ENotification notification, SQLiteTransaction trans)
        {
            SQLiteCommand dbCommand = null;
            bool isSaved = false;

            try
            {
                dbCommand = CreateCommand(QueryHelper.UpdateIntoNotification(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@EmailFrom", DbType.String, notification.SenderAddress);
                base.AddInParameter(dbCommand, "@EmailTo", DbType.String, notification.To);
                base.AddInParameter(dbCommand, "@EmailCc", DbType.String, notification.Cc);
                base.AddInParameter(dbCommand, "@SendOnFailure", DbType.Boolean, notification.SendOnFailure);
                base.AddInParameter(dbCommand, "@SendOnSuccess", DbType.Boolean, notification.SendOnSuccess);
                base.AddInParameter(dbCommand, "@SubjectFormat", DbType.Int32, notification.SubjectFormat);
                base.AddInParameter(dbCommand, "@ActionType", DbType.Int32, ActionType.Backup);
                base.ExecuteQuery(dbCommand);
                isSaved = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1008, "Error updating backup set destination to database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
            }
            return isSaved;
        }

        /// <summary>
        /// Deletes a set and all of its child rows in one transaction. Returns true when every
        /// delete ran; any failure is thrown as DatabaseException 1010 instead of returning false.
        /// </summary>
        public bool DeleteBackupSet(long ID)
        {
            SQLiteTransaction trans = null;
            bool isModified = false;
            SQLiteCommand dbCommand = null;
            bool isCheck = false;

            try
            {
                trans = base.BeginTransaction();
                // The parent row is deleted first, then source, destination, notification and
                // schedules. Because they share one transaction, the order matters only for what
                // was already executed when a later delete fails.
                dbCommand = CreateCommand(QueryHelper.DeleteBackupSet(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, ID);
                base.ExecuteQuery(dbCommand);

                dbCommand = CreateCommand(QueryHelper.DeleteBackupSource(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, ID);
                base.ExecuteQuery(dbCommand);

                dbCommand = CreateCommand(QueryHelper.DeleteBackupDestination(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, ID);
                base.ExecuteQuery(dbCommand);

                // The notification delete is filtered by ActionType.Backup as well as id, so
                // notification rows of other action types with the same id are kept.
                dbCommand = CreateCommand(QueryHelper.DeleteFromNotification(), trans);
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, ID);
                base.AddInParameter(dbCommand, "@action", DbType.Int16, ActionType.Backup);
                base.ExecuteQuery(dbCommand);

                // Schedules are removed through Schedule on the same transaction and with the same
                // ActionType.Backup tag used when saving them.
                DeleteSchedule(ID, (short)ActionType.Backup, trans);

                // if we got that far, we did it.
                isModified = true;
                isCheck = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1010, "Error deleting backup set from database.");
            }
            finally
            {
                DropCommand(dbCommand, false);
                // isModified becomes true only after the schedule delete returns, so a failure
                // anywhere leaves it false for EndTransaction.
                EndTransaction(trans, isModified, true);
            }
            return isCheck;
        }

        /// <summary>
        /// Wraps Schedule.DeleteSchedule, disposing the Schedule instance after one call. Any
        /// failure becomes DatabaseException 1011.
        /// </summary>
        private void DeleteSchedule(long id, short actionType, SQLiteTransaction trans)
        {
            try
            {
                using (Schedule db = new Schedule())
                {
                    db.DeleteSchedule(id, actionType, trans);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1011, "Error deleting backup set email details from database.");
            }
        }

        /// <summary>
        /// Returns one fully loaded EBackupSet for each row of QueryHelper.ListScheduledBackupSet.
        /// Which sets appear is decided by that query. Returns an empty list when no row matches.
        /// </summary>
        public List<EBackupSet> ListScheduledBackupSet()
        {
            List<EBackupSet> backupSetDetails = new List<EBackupSet>();
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.ListScheduledBackupSet());
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The child objects are placeholders so the entity is never half-null
                        // while its fields are set. They are replaced by the child queries below.
                        EBackupSet backupSetDetail = new EBackupSet();
                        backupSetDetail.Source = new EBackupSource();
                        backupSetDetail.Destination = new EBackupDestination();
                        backupSetDetail.Notification = new ENotification();
                        backupSetDetail.Schedules = new List<ESchedule>();

                        backupSetDetail.ID = base.GetValue<long>(reader, "ID");
                        backupSetDetail.Name = base.GetValue<string>(reader, "Name");
                        // AutoShutdown is not read here. Sets from this list keep EBackupSet's
                        // default for it; only GetBackupSet loads that field.
                        backupSetDetail.Enabled = base.GetValue<bool>(reader, "Enabled");
                        // SQLite integers come back as long and are narrowed to byte before the
                        // enum cast. A stored value of 256 would become 0.
                        backupSetDetail.Extension = (FileExtension)((byte)base.GetValue<long>(reader, "FileExtension"));
                        backupSetDetail.AutoDelete = base.GetValue<bool>(reader, "AutoDelete");
                        backupSetDetail.DeletionPeriod = (int)base.GetValue<long>(reader, "DeletionPeriod");
                        backupSetDetail.TriggerType = (TriggerType)((byte)base.GetValue<long>(reader, "TriggerType"));
                        backupSetDetail.ScheduleType = (ScheduleType)((byte)base.GetValue<long>(reader, "ScheduleType"));
                        backupSetDetail.CreationDate = base.GetValue<DateTime>(reader, "CreationDate");
                        // Each row triggers three more queries plus a schedule listing while the
                        // outer reader is still open. A list of n sets therefore costs about 4n +
                        // 1 round trips.
                        backupSetDetail.Source = GetBackupSource(backupSetDetail.ID);
                        backupSetDetail.Destination = GetBackupDestination(backupSetDetail.ID);
                        backupSetDetail.Notification = GetBackupNotification(backupSetDetail.ID);
                        backupSetDetail.Schedules = ListSchedule(backupSetDetail.ID, (short)ActionType.Backup);
                        backupSetDetails.Add(backupSetDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1013, "Error listing backup set from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return backupSetDetails;
        }

        /// <summary>
        /// Same mapping as ListScheduledBackupSet but over every row that QueryHelper.ListBackupSet
        /// returns. It also omits AutoShutdown and also loads children per row.
        /// </summary>
        public List<EBackupSet> ListBackupSet()
        {
            List<EBackupSet> backupSetDetails = new List<EBackupSet>();
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.ListBackupSet());
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        EBackupSet backupSetDetail = new EBackupSet();
                        backupSetDetail.Source = new EBackupSource();
                        backupSetDetail.Destination = new EBackupDestination();
                        backupSetDetail.Notification = new ENotification();
                        backupSetDetail.Schedules = new List<ESchedule>();

                        backupSetDetail.ID = base.GetValue<long>(reader, "ID");
                        backupSetDetail.Name = base.GetValue<string>(reader, "Name");
                        backupSetDetail.Enabled = base.GetValue<bool>(reader, "Enabled");
                        backupSetDetail.Extension = (FileExtension)((byte)base.GetValue<long>(reader, "FileExtension"));
                        backupSetDetail.AutoDelete = base.GetValue<bool>(reader, "AutoDelete");
                        backupSetDetail.DeletionPeriod = (int)base.GetValue<long>(reader, "DeletionPeriod");
                        backupSetDetail.TriggerType = (TriggerType)((byte)base.GetValue<long>(reader, "TriggerType"));
                        backupSetDetail.ScheduleType = (ScheduleType)((byte)base.GetValue<long>(reader, "ScheduleType"));
                        backupSetDetail.CreationDate = base.GetValue<DateTime>(reader, "CreationDate");
                        backupSetDetail.Source = GetBackupSource(backupSetDetail.ID);
                        backupSetDetail.Destination = GetBackupDestination(backupSetDetail.ID);
                        backupSetDetail.Notification = GetBackupNotification(backupSetDetail.ID);
                        backupSetDetail.Schedules = ListSchedule(backupSetDetail.ID , (short)ActionType.Backup);
                        backupSetDetails.Add(backupSetDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1013, "Error listing backup set from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return backupSetDetails;
        }

        /// <summary>
        /// Loads one set by id. If no row matches, it returns a new EBackupSet with default fields
        /// and empty child placeholders rather than null.
        /// </summary>
        public EBackupSet GetBackupSet(long backupId)
        {
            EBackupSet backupSetDetail = new EBackupSet();
            SQLiteCommand dbCommand = null;

            try
            {
                dbCommand = CreateCommand(QueryHelper.GetBackupSet());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, backupId);

                // The placeholders are what the caller gets when the parent row is missing,
                // because the loop below never runs.
                backupSetDetail.Source = new EBackupSource();
                backupSetDetail.Destination = new EBackupDestination();
                backupSetDetail.Notification = new ENotification();
                backupSetDetail.Schedules = new List<ESchedule>();

                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    // Should the query return several rows, each overwrites the previous one, so
                    // the last row wins.
                    while (reader.Read())
                    {
                        backupSetDetail.ID = base.GetValue<long>(reader, "ID");
                        backupSetDetail.Name = base.GetValue<string>(reader, "Name");
                        backupSetDetail.Enabled = base.GetValue<bool>(reader, "Enabled");
                        backupSetDetail.Extension = (FileExtension)((byte)base.GetValue<long>(reader, "FileExtension"));
                        backupSetDetail.AutoDelete = base.GetValue<bool>(reader, "AutoDelete");
                        // The only reader in this class that fills AutoShutdown.
                        backupSetDetail.AutoShutdown = base.GetValue<bool>(reader, "AutoShutdown");
                        backupSetDetail.DeletionPeriod = (int)base.GetValue<long>(reader, "DeletionPeriod");
                        backupSetDetail.TriggerType = (TriggerType)((byte)base.GetValue<long>(reader, "TriggerType"));
                        backupSetDetail.ScheduleType = (ScheduleType)((byte)base.GetValue<long>(reader, "ScheduleType"));
                        backupSetDetail.CreationDate = base.GetValue<DateTime>(reader, "CreationDate");
                        backupSetDetail.Source = GetBackupSource(backupSetDetail.ID);
                        backupSetDetail.Destination = GetBackupDestination(backupSetDetail.ID);
                        backupSetDetail.Notification = GetBackupNotification(backupSetDetail.ID);
                        // Uses the requested backupId for schedules, while the other children use
                        // the ID read from the row. Both are equal whenever this line runs.
                        backupSetDetail.Schedules = ListSchedule(backupId, (short)ActionType.Backup);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1012, "Error fetching backup set from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return backupSetDetail;
        }
        #region
        /// <summary>
        /// Reads the source row for id into a new EBackupSource. With no row the defaults are
        /// returned; with several rows the last one wins. Failures become DatabaseException 1014.
        /// </summary>
        private EBackupSource GetBackupSource(long id)
        {
            SQLiteCommand dbCommand = null;
            EBackupSource backupSource = null;
            try
            {
                backupSource = new EBackupSource();
                dbCommand = CreateCommand(QueryHelper.GetBackupSource());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        backupSource.SourceType = (BackupSource)((byte)base.GetValue<long>(reader, "SourceType"));
                        backupSource.SourcePath = base.GetValue<string>(reader, "SourcePath");
                        backupSource.ConnectionString = base.GetValue<string>(reader, "SqlConnectionString");
                        backupSource.SQLDataBases = base.GetValue<string>(reader, "SqlDatabase");
                        // DataSource and SourceType use the same long-to-byte-to-enum narrowing as
                        // the parent fields.
                        backupSource.DataSourceType = (DataSourceType)((byte)base.GetValue<long>(reader, "DataSource"));
                        backupSource.AccessDataDirectory = base.GetValue<string>(reader, "AccessDataDirectory");
                        backupSource.CompanyCodes = base.GetValue<string>(reader, "CompanyCodes");
                        backupSource.CompanyNames = base.GetValue<string>(reader, "CompanyNames");
                        backupSource.IncrementalBackup = base.GetValue<bool>(reader, "IncrementalBackup");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1014, "Error fetching backup set source from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return backupSource;
        }
        #endregion

        #region
        /// <summary>
        /// Reads the destination row for id into a new EBackupDestination. With no row the defaults
        /// are returned. Column names here must match what QueryHelper.GetBackupDestination
        /// selects, such as GoogleDriveSecurityKey.
        /// </summary>
        private EBackupDestination GetBackupDestination(long id)
        {
            SQLiteCommand dbCommand = null;
            EBackupDestination backupDestination = null;
            try
            {
                backupDestination = new EBackupDestination();
                dbCommand = CreateCommand(QueryHelper.GetBackupDestination());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long val =base.GetValue<long>(reader, "DestinationType"); 
                        backupDestination.DestinationType = (BackupDestination)((byte)val);
                        backupDestination.DestinationPath = base.GetValue<string>(reader, "DestinationPath");
                        backupDestination.FTPUsername = base.GetValue<string>(reader, "FTPUserName");
                        backupDestination.FTPPassword = base.GetValue<string>(reader, "FTPPassword");
                        backupDestination.FTPServer = base.GetValue<string>(reader, "FTPServer");
                        backupDestination.GoogleDriveEmailAddress = base.GetValue<string>(reader, "GoogleDriveEmailID");
                        backupDestination.GoogleDriveSecurityKey = base.GetValue<string>(reader, "GoogleDriveSecurityKey");
                        // FileStructure is cast straight from long, without the byte narrowing
                        // used for DestinationType.
                        backupDestination.FileStructure = (FileStructure)base.GetValue<long>(reader, "FileStructure");
                        backupDestination.GoogleDriveFolder = base.GetValue<string>(reader, "GoogleDriveFolder");
                        backupDestination.SharedDriveServer = base.GetValue<string>(reader, "SharedServer");
                        backupDestination.SharedDriveUsername = base.GetValue<string>(reader, "UserName");
                        backupDestination.SharedDrivePassword = base.GetValue<string>(reader, "Password");
                        backupDestination.FTPFolder = base.GetValue<string>(reader, "FTPFolder");
                        backupDestination.FTPPort = base.GetValue<string>(reader, "FTPPort");
                        backupDestination.EmailFrom = base.GetValue<string>(reader, "EmailFrom");
                        backupDestination.EmailID = base.GetValue<string>(reader, "EmailTo");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1015, "Error fetching backup set destination from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return backupDestination;
        }
        #endregion

        #region
        /// <summary>
        /// Reads the notification for id, filtered by ActionType.Backup so it matches the rows
        /// written by the save and update methods. With no row a default ENotification is returned.
        /// </summary>
        private ENotification GetBackupNotification(long id)
        {
            SQLiteCommand dbCommand = null;
            ENotification notification = null;
            try
            {
                notification = new ENotification();
                dbCommand = CreateCommand(QueryHelper.GetNotification());
                base.AddInParameter(dbCommand, "@Id", DbType.Int64, id);
                base.AddInParameter(dbCommand, "@action", DbType.Int32, ActionType.Backup);
                using (SQLiteDataReader reader = dbCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        notification.SenderAddress = base.GetValue<string>(reader, "EmailFrom");
                        notification.To = base.GetValue<string>(reader, "EmailTo");
                        notification.Cc = base.GetValue<string>(reader, "EmailCc");
                        notification.SendOnFailure = base.GetValue<bool>(reader, "SendOnFailure");
                        notification.SendOnSuccess = base.GetValue<bool>(reader, "SendOnSuccess");
                        // Server, Port, Name and Password are whatever columns
                        // QueryHelper.GetNotification returns. No method in this class writes
                        // them.
                        notification.SMTPServer = base.GetValue<string>(reader, "Server");
                        // The port is read as long, unlike the string FTPPort of the destination.
                        notification.SMTPPort = base.GetValue<long>(reader, "Port");
                        notification.SenderName = base.GetValue<string>(reader, "Name");
                        notification.SenderPassword = base.GetValue<string>(reader, "Password");
                        notification.SubjectFormat = (SubjectFormat)((byte)base.GetValue<long>(reader, "SubjectFormat"));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1016, "Error fetching backup set email details data from database.");
            }
            finally
            {
                DropCommand(dbCommand, true);
            }
            return notification;
        }
        #endregion

        /// <summary>
        /// Fetches the schedules stored for id under actionType through a short-lived Schedule
        /// instance. Returns whatever Schedule.ListSchedules returns, and wraps failures as
        /// DatabaseException 1017.
        /// </summary>
        private List<ESchedule> ListSchedule(long id, short actionType)
        {
            List<ESchedule> schedules = null;
            try
            {
                using (Schedule db = new Schedule())
                {
                    schedules = db.ListSchedules(id, actionType);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1017, "Error listing schedule data from database.");
            }
            return schedules;
        }
    }
}
