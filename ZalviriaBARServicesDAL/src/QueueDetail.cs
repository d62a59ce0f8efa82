/*
 * Stores and reads queue entries for backup and restore work in SQLite through the DALBase
 * helpers, and each data method logs a failure and throws a DatabaseException with its own code.
 * Save first looks for an entry with the same action type, set and start time, and inserts only
 * when none is found, inside a transaction it opens and ends itself. The listing methods pick a
 * backup or restore query by action type and map each row onto an EQueueDetail. The overload
 * without dates also marks every fetched entry InProgress through the single-entry status update.
 * Cancel deletes an entry, and IsBackupCancelled reports cancellation when that entry can no
 * longer be found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using System.Data.SQLite;
using Zalviria.BAR.Services.DAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.DAL
{
    /// <summary>
    /// Manages the database transactions for Queue Detail.
    /// </summary>
    public class QueueDetail : DALBase, IDisposable
    {
        #region private memeberes

        /// <summary>
        /// Set on the first Dispose call so the guarded block runs at most once; base.Dispose is
        /// still reached on every call.
        /// </summary>
        private Boolean disposed = false;

        #endregion

        #region Constructor.
        /// <summary>
        /// Initializes a new instance of the QueueDetail class.
        /// </summary>
        public QueueDetail()
        {
        }

        #endregion
        #region IDisposable members.
        /// <summary>
        /// Dispose off all the unmanaged resources of this class.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                // The block is empty because the only field this class holds is the disposed flag
                // itself.
                if (disposing)
                {
                }

                this.disposed = true;
            }

            // Called outside the guard, so repeat calls are left to the base class to handle,
            // whatever this class's flag says.
            base.Dispose(disposing);
        }
        #endregion

        #region QueueDetail Methods.

        /// <summary>
        /// Saves the Queue Detail entity.
        /// </summary>
        /// <param name="queueDetail">The Queue Detail object.</param>
        public long Save(EQueueDetail queueDetail)
        {
            // transaction and command start null so the finally block can pass them on even when
            // the method leaves before creating them; on the early return for an existing entry
            // both are still null there.
            SQLiteTransaction transaction = null;
            // Becomes true only after the insert returns, so EndTransaction is told whether the
            // insert went through; any exception leaves it false.
            Boolean isTransactionSuccess = false;
            SQLiteCommand command = null;
            Int64 insertedId ;
            try
            {
                // When a matching entry already exists (same action, set and start time), no row
                // is written and that entry's ID is returned.
                if (IsQueueDetailExists(queueDetail, out insertedId))
                    return insertedId;

                // The duplicate check above ran outside this transaction, so the transaction
                // covers only the insert.
                transaction = base.BeginTransaction();
                command = CreateCommand(QueryHelper.InsertIntoQueueDetail(), transaction);
                base.AddInParameter(command, "@setID", DbType.Int64, queueDetail.SetID);
                base.AddInParameter(command, "@sourceType", DbType.Int32, queueDetail.SourceType);
                base.AddInParameter(command, "@sourceLocation", DbType.String, queueDetail.SourceLocation);
                base.AddInParameter(command, "@destinationType", DbType.Int32, queueDetail.DestinationType);
                base.AddInParameter(command, "@destinationLocation", DbType.String, queueDetail.DestinationLocation);
                base.AddInParameter(command, "@startedOn", DbType.DateTime, queueDetail.StartedOn);
                base.AddInParameter(command, "@completedOn", DbType.DateTime, queueDetail.CompletedOn);
                // Status and ActionType go through Convert.ToInt32 so their numeric value is what
                // gets stored.
                base.AddInParameter(command, "@status", DbType.Int32, Convert.ToInt32(queueDetail.Status));
                base.AddInParameter(command, "@triggerType", DbType.Int32, queueDetail.TriggerType);
                base.AddInParameter(command, "@error", DbType.String, queueDetail.Error);
                base.AddInParameter(command, "@actionType", DbType.Int32, Convert.ToInt32(queueDetail.ActionType));
                // The scalar returned by the insert query is taken as the new entry's ID and
                // returned once the finally block has run.
                insertedId = base.ExecuteScalar<Int64>(command);
                isTransactionSuccess = true;
            }
            catch (Exception exception)
            {
                // Any failure is logged here and replaced by code 1453, including a
                // DatabaseException 1450 from the duplicate check, so callers see only the new
                // exception and its message.
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1453, "Error adding queue detail to database.");
            }
            finally
            {
                // The command is dropped before the transaction is ended, in that order, on
                // success, on failure and on the early return alike.
                DropCommand(command, false);
                EndTransaction(transaction, isTransactionSuccess, true);
            }
            return insertedId;
        }

        /// <summary>
        /// Delete the queue detail based on the Id.
        /// </summary>
        /// <param name="id">The ID to be deleted.</param>
        public void DeleteQueue(Int64 id)
        {
            SQLiteCommand command = null;

            try
            {
                // The ID is built into the query by QueryHelper's overload and the delete runs
                // without a transaction, unlike Cancel, which binds @id and @actionType inside
                // one.
                command = CreateCommand(QueryHelper.DeleteQueueDetail(id));
                base.ExecuteQuery(command);
            }
            catch (Exception exception)
            {
                // Logged and replaced by code 1452, the same code Cancel uses.
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1452, "Error deleting queue detail from database.");
            }
            finally
            {
                DropCommand(command, true);
            }
        }

        /// <summary>
        /// Gets the list of Queue Detail.
        /// </summary>
        /// <returns>Returns the list of EQueueDetail.</returns>
        public List<EQueueDetail> ListQueueDetail(ActionType actionType, DateTime startDate, DateTime endDate)
        {
            List<EQueueDetail> queueDetailList = null;
            SQLiteCommand command = null;
            try
            {
                // Any action type other than Backup, not only Restore, falls through to the
                // restore query.
                if (actionType == ActionType.Backup)
                {
                    command = CreateCommand(QueryHelper.ListBackupQueueDetailByDate());
                }
                else
                {
                    command = CreateCommand(QueryHelper.ListRestoreQueueDetailByDate());
                }
                base.AddInParameter(command, "@actionType", DbType.Int32, Convert.ToInt32(actionType));
                // startDate is bound as @startedOn and endDate as @completedOn, the same parameter
                // names Save uses for an entry's own start and completion times.
                base.AddInParameter(command, "@startedOn", DbType.DateTime, startDate);
                base.AddInParameter(command, "@completedOn", DbType.DateTime, endDate);
                // The reader comes straight from the command rather than from base.ExecuteReader,
                // and it is disposed when the loop ends, before DropCommand runs.
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // Created only after the query has run, so on success a search with no
                    // matching rows gives an empty list, never null.
                    queueDetailList = new List<EQueueDetail>();
                    while (dataReader.Read())
                    {
                        EQueueDetail queueDetail = new EQueueDetail();
                        queueDetail.ID = GetValue<Int64>(dataReader, "ID");
                        queueDetail.SetID = GetValue<Int64>(dataReader, "SetID");
                        queueDetail.SetName = GetValue<String>(dataReader, "SetName");
                        // Integer columns come back as Int64 and are narrowed to Byte; a value
                        // above 255 does not fit, and unless the build checks arithmetic only its
                        // low eight bits are kept, e.g. 300 becomes 44.
                        queueDetail.ActionType = (Byte)GetValue<Int64>(dataReader, "ActionType");
                        queueDetail.TriggerType = (Byte)GetValue<Int64>(dataReader, "TriggerType");
                        queueDetail.SourceType = (Byte)GetValue<Int64>(dataReader, "SourceType");
                        queueDetail.SourceLocation = GetValue<String>(dataReader, "SourceLocation");
                        queueDetail.DestinationType = (Byte)GetValue<Int64>(dataReader, "DestinationType");
                        queueDetail.DestinationLocation = GetValue<String>(dataReader, "DestinationLocation");
                        queueDetail.StartedOn = GetValue<DateTime>(dataReader, "StartedOn");
                        queueDetail.CompletedOn = GetValue<DateTime>(dataReader, "CompletedOn");
                        queueDetail.Status = (Byte)GetValue<Int64>(dataReader, "Status");
                        queueDetail.Error = GetValue<String>(dataReader, "Error");
                        queueDetailList.Add(queueDetail);
                    }
                }
            }
            catch (Exception exception)
            {
                // Logged and replaced by code 1451, the same code the undated overload uses.
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1451, "Error  listing queue detail from database.");
            }
            finally
            {
                DropCommand(command, true);
            }
            return queueDetailList;
        }

        /// <summary>
        /// Gets the list of Queue Detail.
        /// </summary>
        /// <returns>Returns the list of EQueueDetail.</returns>
        public List<EQueueDetail> ListQueueDetail(ActionType actionType)
        {
            List<EQueueDetail> queueDetailList = null;
            SQLiteCommand command = null;
            try
            {
                // As in the dated overload, every action type other than Backup uses the restore
                // query.
                if (actionType == ActionType.Backup)
                {
                    command = CreateCommand(QueryHelper.ListBackupQueueDetail());
                }
                else
                {
                    command = CreateCommand(QueryHelper.ListRestoreQueueDetail());
                }
                base.AddInParameter(command, "@actionType", DbType.Int32, Convert.ToInt32(actionType));
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // Same column mapping as the dated overload; an empty result gives an empty
                    // list and triggers no status updates.
                    queueDetailList = new List<EQueueDetail>();
                    while (dataReader.Read())
                    {
                        EQueueDetail queueDetail = new EQueueDetail();
                        queueDetail.ID = GetValue<Int64>(dataReader, "ID");
                        queueDetail.SetID = GetValue<Int64>(dataReader, "SetID");
                        queueDetail.SetName = GetValue<String>(dataReader, "SetName");
                        queueDetail.ActionType = (Byte)GetValue<Int64>(dataReader, "ActionType");
                        queueDetail.TriggerType = (Byte)GetValue<Int64>(dataReader, "TriggerType");
                        queueDetail.SourceType = (Byte)GetValue<Int64>(dataReader, "SourceType");
                        queueDetail.SourceLocation = GetValue<String>(dataReader, "SourceLocation");
                        queueDetail.DestinationType = (Byte)GetValue<Int64>(dataReader, "DestinationType");
                        queueDetail.DestinationLocation = GetValue<String>(dataReader, "DestinationLocation");
                        queueDetail.StartedOn = GetValue<DateTime>(dataReader, "StartedOn");
                        queueDetail.CompletedOn = GetValue<DateTime>(dataReader, "CompletedOn");
                        queueDetail.Status = (Byte)GetValue<Int64>(dataReader, "Status");
                        queueDetail.Error = GetValue<String>(dataReader, "Error");
                        queueDetailList.Add(queueDetail);
                    }
                }
                // Each fetched entry is marked InProgress in its own transaction, after the reader
                // has been closed, while the returned objects keep the Status they were read with.
                // If one update fails, its 1454 error becomes 1451 below, and updates already made
                // for earlier entries are not undone here.
                foreach (EQueueDetail queueDetail in queueDetailList)
                {
                    UpdateQueueDetailStatus(queueDetail.ID,QueueStatus.InProgress);
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1451, "Error  listing queue detail from database.");
            }
            finally
            {
                DropCommand(command, true);
            }
            return queueDetailList;
        }

        /// <summary>
        /// Check Queue Detail exists or not
        /// </summary>
        /// <param name="queueDetail"> queueDetail</param>
        /// <returns>True or False</returns>
        private Boolean IsQueueDetailExists(EQueueDetail queueDetail, out Int64 queueDetailID)
        {
            // Starts as false with ID 0, so when nothing matches the caller's out value is 0.
            Boolean isQueueDetail = false;
            queueDetailID = 0;
            SQLiteCommand command = null;
            try
            {
                // Matches on action type, set ID and start time (@exTime); Save relies on this
                // check to avoid writing a second row with the same three values.
                command = CreateCommand(QueryHelper.IsQueueDetailExists());
                base.AddInParameter(command, "@action", DbType.Int32, Convert.ToInt32(queueDetail.ActionType));
                base.AddInParameter(command, "@setID", DbType.Int64, queueDetail.SetID);
                base.AddInParameter(command, "@exTime", DbType.DateTime, queueDetail.StartedOn);
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // The ID of the matching row is kept for the caller.
                    if (dataReader.Read())
                    {
                        isQueueDetail = true;
                        queueDetailID = GetValue<Int64>(dataReader, "ID");
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // When called from Save, this code is replaced there by 1453.
                throw new DatabaseException(1450, "Error fetching queue detail from database.");
            }
            finally
            {
                DropCommand(command, true);
            }
            return isQueueDetail;
        }

        /// <summary>
        /// Runs the QueryHelper status-reset query with no parameters and no transaction, so it
        /// affects whichever rows that query selects rather than a single entry; its errors share
        /// code 1454 with the single-entry overload.
        /// </summary>
        public void UpdateQueueDetailStatus()
        {
            SQLiteCommand command = null;
            try
            {
                command = CreateCommand(QueryHelper.UpdateStatusInProgressToPending());
                base.ExecuteQuery(command);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1454, "Error updating queue detail status in database.");
            }
            finally
            {
                DropCommand(command, false);
            }
        }

        public Boolean UpdateQueueDetailStatus(Int64 queueID,QueueStatus status)
        {
            SQLiteTransaction transaction = null;
            Boolean isTransactionSuccess = false;
            SQLiteCommand command = null;
            Boolean isTrue = true;
            try
            {
                transaction = base.BeginTransaction();
                command = CreateCommand(QueryHelper.UpdateQueueDetailStatus(), transaction);
                base.AddInParameter(command, "@status", DbType.Int32, Convert.ToInt32(status));
                base.AddInParameter(command, "@endDate", DbType.DateTime, System.DateTime.Now);
                base.AddInParameter(command, "@queueId", DbType.Int64,queueID);
                base.ExecuteQuery(command);
                // Set only after the update has run, so when ExecuteQuery throws, EndTransaction
                // receives false.
                isTransactionSuccess = true;
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1454, "Error updating queue detail status in database.");
            }
            finally
            {
                DropCommand(command, false);
                EndTransaction(transaction, isTransactionSuccess, true);
            }
            return isTrue;
        }

        /// <summary>
        /// Cancels the queued entry by deleting it.
        /// </summary>
        /// <param name="actionType">The action type of the entry.</param>
        /// <param name="queueDetailId">The ID of the entry.</param>
        public void Cancel(ActionType actionType,Int64 queueDetailId)
        {
            SQLiteCommand command = null;
            SQLiteTransaction transaction = null;
            Boolean isTransactionSuccess = false;
            try
            {
                // Cancel binds both the ID and the action type, unlike DeleteQueue, and ends its
                // own transaction in the finally block.
                transaction = base.BeginTransaction();
                command = CreateCommand(QueryHelper.DeleteQueueDetail(), transaction);
                base.AddInParameter(command, "@id", DbType.Int64, queueDetailId);
                base.AddInParameter(command, "@actionType", DbType.Int32, Convert.ToInt32(actionType));
                base.ExecuteQuery(command);
                isTransactionSuccess = true;
            }
            catch (Exception exception)
            {
                // Logged and replaced by 1452, the code DeleteQueue also uses.
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1452, "Error deleting queue detail from database.");
            }
            finally
            {
                DropCommand(command, false);
                EndTransaction(transaction, isTransactionSuccess, true);
            }
        }

        /// <summary>
        /// Check whether the queued entry was cancelled.
        /// </summary>
        /// <param name="queueDetail"> queueDetail</param>
        /// <returns>True when the entry is no longer found.</returns>
        public Boolean IsBackupCancelled(EQueueDetail queueDetail)
        {
            // Starts as false, so any row returned for this ID and action type means the entry is
            // still present.
            Boolean isTrue = false;
            SQLiteCommand command = null;
            try
            {
                command = CreateCommand(QueryHelper.IsBackupCancelled());
                base.AddInParameter(command, "@id", DbType.Int64, queueDetail.ID);
                // The action type is taken from the entity, so the check runs the same way for
                // restore entries as for backups.
                base.AddInParameter(command, "@actionType", DbType.Int32, Convert.ToInt32(queueDetail.ActionType));
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                    // Only the presence of rows is checked; no column is read.
                    if (!dataReader.HasRows)
                    {
                        isTrue = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // Failures here are reported with code 555 rather than in the 1450 to 1454 range
                // the other methods use.
                throw new DatabaseException(555, "Error checking set exixt or not from database.");
            }
            finally
            {
                DropCommand(command, true);
            }
            return isTrue;
        }



        #endregion
    }
}
