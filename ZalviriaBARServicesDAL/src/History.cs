/*
 * Records backup and restore runs, with the files each run produced, in a SQLite database, and
 * reads them back. Save writes a run and its file rows inside one transaction, handing that
 * transaction to SaveHistoryFiles so that both commit or roll back together. The ListHistory
 * overloads pick a backup or restore query by action type and, for each run row, fetch its
 * undeleted files through ListHistoryFiles. Every public method logs a failure and rethrows it as
 * a DatabaseException whose code, from 1401 to 1406, identifies the operation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

using A1 = Zalviria.BAR.Common.Entities;
using A2 = Zalviria.BAR.Common.Enumerations;

using W = Zalviria.Win.Core;
using W2 = Zalviria.Win.Core.Exceptions;

using L = Zalviria.Logging;

namespace Zalviria.BAR.Services.DAL
{
    public class History : DALBase, IDisposable
    {
        #region Dispose

        /// <summary>
        /// Set on the first Dispose call so that the cleanup block runs only once.
        /// </summary>
        bool disposed = false;

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    //dispose any managed objects
                }
                //dispose any unmanaged objects

                this.disposed = true;
            }

            // Called on every Dispose, repeats included.
            base.Dispose(disposing);
        }


        #endregion

        #region Constructor

        public History()
        {
           
        }

        #endregion

        /// <summary>
        /// Inserts one run and its file rows and returns the ID that the insert yields; a run that
        /// already matches on action, set and date is not inserted again.
        /// </summary>
        public Int64 Save(A1.EHistory history)
        {
            SQLiteTransaction transaction = null;
            bool commit = false;
            SQLiteCommand command = null;
            Int64 id;

            // The duplicate check runs before any transaction is opened; an error inside it is
            // rethrown by IsHistoryExists and ends up in the catch below as code 1403.
            try
            {
                //Check if it already exists

                if (IsHistoryExists(history))
                    return history.SetID;

                // The run insert and every file insert below share this transaction.
                transaction = BeginTransaction();
                
                //Insert it now

                command = CreateCommand(QueryHelper.InsertHistory(), transaction);

                AddInParameter(command, "@setID", DbType.Int64, history.SetID);
                AddInParameter(command, "@sourceType", DbType.Int32, history.SourceType);
                AddInParameter(command, "@sourceLocation", DbType.String, history.SourceLocation);
                AddInParameter(command, "@destinationType", DbType.Int32, history.DestinationType);
                AddInParameter(command, "@destinationLocation", DbType.String, history.DestinationLocation);
                AddInParameter(command, "@date", DbType.DateTime, history.Date);
                // Status and ActionType are cast to int explicitly; the other numeric fields are
                // passed as they are, typed by the DbType given.
                AddInParameter(command, "@status", DbType.Int32, (int)history.Status);
                AddInParameter(command, "@triggerType", DbType.Int32, history.TriggerType);
                AddInParameter(command, "@error", DbType.String, history.Error);
                AddInParameter(command, "@actionType", DbType.Int32, (int)history.ActionType);

                // The scalar that the insert query yields is taken as the new run's ID and becomes
                // the run key on each file row.
                id = ExecuteScalar<Int64>(command);

                // A failure here is rethrown by SaveHistoryFiles as code 1404, caught below and
                // replaced by 1403, with commit still false.
                SaveHistoryFiles(id, history.Files, transaction);
                
                // Set only after every insert has run; the finally block hands it to
                // EndTransaction to choose between commit and rollback.
                commit = true;
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1403, "Error adding history to database.");
            }
            finally
            {
                // Every method here that runs its command inside a transaction passes false; those
                // without one pass true.
                DropCommand(command, false);
                this.EndTransaction(transaction, commit, true);
            }

            return id;
        }

        /// <summary>
        /// Removes the runs of one action type inside a transaction opened here and closed in the
        /// finally block; any error becomes code 1402.
        /// </summary>
        public void ClearHistory(A2.ActionType action)
        {
            SQLiteTransaction transaction = null;
            bool commit = false;
            SQLiteCommand command = null;

            try
            {
                transaction = BeginTransaction();

                // The action's runs, then the file rows left without a run, are deleted in one
                // transaction, so either both go or neither does.
                command = CreateCommand(QueryHelper.TruncateHistory(), transaction);
                AddInParameter(command, "@actionType", DbType.Int32, (int)action);
                // Only this first delete is bound to the action type, so runs of other actions
                // stay.
                ExecuteQuery(command);

                command = CreateCommand(QueryHelper.TruncateHistoryFiles(), transaction);
                // Must come after the first delete, because the run rows removed there are what
                // leave these file rows without a run.
                ExecuteQuery(command);

                commit = true;
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1402, "Error deleting history from database.");
            }
            finally
            {
                DropCommand(command, false);
                this.EndTransaction(transaction, commit, true);
            }
        }

        /// <summary>
        /// Inserts one row per file under the given run ID, using the caller's transaction and
        /// never ending it, so the caller decides whether the rows stay. An empty list inserts
        /// nothing; a null list fails inside the try and surfaces as code 1404.
        /// </summary>
        public bool SaveHistoryFiles(Int64 historyID, List<A1.EHistoryFiles> HistoryFiles, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;
            bool result = false;

            try
            {
                foreach (A1.EHistoryFiles item in HistoryFiles)
                {
                    // A fresh command is built for each file, so the parameters of one file do not
                    // carry into the next.
                    command = CreateCommand(QueryHelper.InsertHistoryFile(), trans);

                    AddInParameter(command, "@historyID", DbType.Int64, historyID);
                    AddInParameter(command, "@BARFileName", DbType.String, item.BARFileName);
                    AddInParameter(command, "@RestoreFileName", DbType.String, item.RestoreFileName);
                    AddInParameter(command, "@fileName", DbType.String, item.FileName);
                    AddInParameter(command, "@error", DbType.String, item.Error);
                    AddInParameter(command, "@deleted", DbType.Boolean, item.Deleted);

                    ExecuteQuery(command);
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1404, "Error adding history files to database.");
            }
            finally
            {
                DropCommand(command, false);
            }

            return result;
        }

        public bool UpdatehistoryFileStatus(List<A1.EHistoryFiles> HistoryFiles)
        {
            SQLiteCommand command = null;
            bool result = false;

            try
            {
                // One command, created without a transaction, serves every file in the list.
                command = CreateCommand(QueryHelper.UpdateHistoryFileStatus());

                foreach (A1.EHistoryFiles item in HistoryFiles)
                {
                    // The flag is always set to true; this method cannot mark a file row as
                    // undeleted.
                    AddInParameter(command, "@deleted", DbType.Boolean, true);
                    AddInParameter(command, "@fileID", DbType.Int64, item.FileID);
                    AddInParameter(command, "@historyID", DbType.Int64, item.HistoryID);

                    ExecuteQuery(command);
                }

                // Reached only when every update has run, so the method either returns true or
                // throws code 1405; an empty list returns true.
                result = true;
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1405, "Error updating history files in database.");
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }

        /// <summary>
        /// Returns the runs of one action type between two dates, each with its undeleted files
        /// attached; no matching rows give an empty list, not null.
        /// </summary>
        public List<A1.EHistory> ListHistory(A2.ActionType actionType, DateTime startDate, DateTime endDate)
        {
            List<A1.EHistory> list = null;
            SQLiteCommand command = null;

            try
            {
                // Any action type other than Backup uses the restore query.
                if (actionType == A2.ActionType.Backup)
                {
                    command = CreateCommand(QueryHelper.ListBackupHistoryByAction());
                }
                else
                {
                    command = CreateCommand(QueryHelper.ListRestoreHistoryByAction());
                }

                AddInParameter(command, "@actionType", DbType.Int32, (int)actionType);
                AddInParameter(command, "@startDate", DbType.DateTime, startDate);
                AddInParameter(command, "@endDate", DbType.DateTime, endDate);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    list = new List<A1.EHistory>();

                    while (reader.Read())
                    {
                        A1.EHistory obj = new A1.EHistory();

                        obj.ID = GetValue<Int64>(reader, "ID");
                        obj.SetID = GetValue<Int64>(reader, "SetID");
                        obj.SetName = GetValue<string>(reader, "SetName");
                        // Integer columns come back as Int64 and are narrowed to byte; in the
                        // default unchecked context a stored 256 would read as 0, so these values
                        // must stay within 0 to 255.
                        obj.ActionType = (byte)GetValue<Int64>(reader, "ActionType");
                        obj.TriggerType = (byte)GetValue<Int64>(reader, "TriggerType");
                        obj.SourceType = (byte)GetValue<Int64>(reader, "SourceType");
                        obj.SourceLocation = GetValue<string>(reader, "SourceLocation");
                        obj.DestinationType = (byte)GetValue<Int64>(reader, "DestinationType");
                        obj.DestinationLocation = GetValue<string>(reader, "DestinationLocation");
                        obj.Date = GetValue<DateTime>(reader, "Date");
                        obj.Status = (byte)GetValue<Int64>(reader, "Status");
                        obj.Error = GetValue<string>(reader, "Error");

                        // Runs one more query per run while this reader is still open, so listing
                        // N runs costs N + 1 queries.
                        obj.Files = ListHistoryFiles(obj.ID);

                        list.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1401, "Error  listing history from database.");
            }
            finally
            {
                DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Works like the previous overload but is limited to one ID; the set flag goes to the
        /// query builder, which decides how that ID is matched.
        /// </summary>
        public List<A1.EHistory> ListHistory(Int64 id, bool set, A2.ActionType actionType, DateTime startDate, DateTime endDate)
        {
            List<A1.EHistory> list = null;
            SQLiteCommand command = null;

            try
            {
                if (actionType == A2.ActionType.Backup)
                {
                    command = CreateCommand(QueryHelper.ListBackupHistoryBySetIdAndAction(set));
                }
                else
                {
                    command = CreateCommand(QueryHelper.ListRestoreHistoryBySetIdAndAction(set));
                }

                AddInParameter(command, "@id", DbType.Int64, id);
                AddInParameter(command, "@actionType", DbType.Int32, (int)actionType);
                AddInParameter(command, "@startDate", DbType.DateTime, startDate);
                AddInParameter(command, "@endDate", DbType.DateTime, endDate);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    list = new List<A1.EHistory>();

                    while (reader.Read())
                    {
                        A1.EHistory obj = new A1.EHistory();

                        obj.ID = GetValue<Int64>(reader, "ID");
                        obj.SetID = GetValue<Int64>(reader, "SetID");
                        obj.SetName = GetValue<string>(reader, "SetName");
                        obj.ActionType = (byte)GetValue<Int64>(reader, "ActionType");
                        obj.TriggerType = (byte)GetValue<Int64>(reader, "TriggerType");
                        obj.SourceType = (byte)GetValue<Int64>(reader, "SourceType");
                        obj.SourceLocation = GetValue<string>(reader, "SourceLocation");
                        obj.DestinationType = (byte)GetValue<Int64>(reader, "DestinationType");
                        obj.DestinationLocation = GetValue<string>(reader, "DestinationLocation");
                        obj.Date = GetValue<DateTime>(reader, "Date");
                        obj.Status = (byte)GetValue<Int64>(reader, "Status");
                        obj.Error = GetValue<string>(reader, "Error");

                        obj.Files = ListHistoryFiles(obj.ID);

                        list.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1401, "Error  listing history from database.");
            }
            finally
            {
                DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Narrows the listing to one set and one queue status within the date range; rows map to
        /// entities exactly as in the other overloads.
        /// </summary>
        public List<A1.EHistory> ListHistory(Int64 setID, A2.ActionType actionType, A2.QueueStatus status, DateTime startDate, DateTime endDate)
        {
            List<A1.EHistory> list = null;
            SQLiteCommand command = null;

            try
            {
                if (actionType == A2.ActionType.Backup)
                {
                    command = CreateCommand(QueryHelper.ListBackupHistoryByQueueStatus());
                }
                else
                {
                    command = CreateCommand(QueryHelper.ListRestoreHistoryByQueueStatus());
                }

                AddInParameter(command, "@setID", DbType.Int64, setID);
         
                AddInParameter(command, "@actionType", DbType.Int32, (int)actionType);
                AddInParameter(command, "@status", DbType.Int32, (int)status);
                AddInParameter(command, "@startDate", DbType.DateTime, startDate);
                AddInParameter(command, "@endDate", DbType.DateTime, endDate);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    list = new List<A1.EHistory>();

                    while (reader.Read())
                    {
                        A1.EHistory obj = new A1.EHistory();

                        obj.ID = GetValue<Int64>(reader, "ID");
                        obj.SetID = GetValue<Int64>(reader, "SetID");
                        obj.SetName = GetValue<string>(reader, "SetName");
                        obj.ActionType = (byte)GetValue<Int64>(reader, "ActionType");
                        obj.TriggerType = (byte)GetValue<Int64>(reader, "TriggerType");
                        obj.SourceType = (byte)GetValue<Int64>(reader, "SourceType");
                        obj.SourceLocation = GetValue<string>(reader, "SourceLocation");
                        obj.DestinationType = (byte)GetValue<Int64>(reader, "DestinationType");
                        obj.DestinationLocation = GetValue<string>(reader, "DestinationLocation");
                        obj.Date = GetValue<DateTime>(reader, "Date");
                        obj.Status = (byte)GetValue<Int64>(reader, "Status");
                        obj.Error = GetValue<string>(reader, "Error");

                        obj.Files = ListHistoryFiles(obj.ID);

                        list.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1401, "Error  listing history from database.");
            }
            finally
            {
                DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// Returns only the file rows whose deleted flag is false, reading FileID, Error, FileName
        /// and Deleted; HistoryID and the backup and restore file names are not read from the row.
        /// </summary>
        public List<A1.EHistoryFiles> ListHistoryFiles(Int64 historyID)
        {
            List<A1.EHistoryFiles> list = null;
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.ListHistoryFiles());
                AddInParameter(command, "@historyID", DbType.Int64, historyID);
                AddInParameter(command, "@deleted", DbType.Boolean, false);

                // The list is created before the reader opens, so a run without files gets an
                // empty list.
                list = new List<A1.EHistoryFiles>();

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        A1.EHistoryFiles obj = new A1.EHistoryFiles();
                        obj.FileID = GetValue<Int64>(reader, "FileID");
                        obj.Error = GetValue<string>(reader, "Error");
                        obj.FileName = GetValue<string>(reader, "FileName");
                        obj.Deleted = GetValue<bool>(reader, "Deleted");

                        list.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1406, "Error  listing history files from database.");
            }

            return list;
        }

        /// <summary>
        /// Returns the files of a set and action type whose run is at least deletionPeriod days
        /// old; the age check is done here in code against the current local time, not in the
        /// query.
        /// </summary>
        public List<A1.EHistoryFiles> ListHistoryFiles(Int64 setID, A2.ActionType action, int deletionPeriod)
        {
            // The list starts empty, so when no file is old enough the caller gets an empty list,
            // never null.
            List<A1.EHistoryFiles> list = new List<A1.EHistoryFiles>();
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.ListHistoryFilesBySetID());
                AddInParameter(command, "@setID", DbType.Int64, setID);
                AddInParameter(command, "@actionType", DbType.Int32, (int)action);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        A1.EHistoryFiles obj = new A1.EHistoryFiles();
                        obj.HistoryID = GetValue<Int64>(reader, "HistoryID");
                        obj.FileID = GetValue<Int64>(reader, "FileID");
                        obj.BARFileName = GetValue<string>(reader, "BARFileName");
                        obj.FileName = GetValue<string>(reader, "FileName");

                        DateTime historyDate = GetValue<DateTime>(reader, "Date");
                        // For example, with deletionPeriod 30 a run dated 45 days ago falls on or
                        // before the cutoff and is kept, while one from 10 days ago is skipped; a
                        // period of 0 keeps every run up to now.
                        DateTime deletionTime = DateTime.Now.AddDays(-1 * deletionPeriod);

                        if (historyDate <= deletionTime)
                        {
                            list.Add(obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw new W2.DatabaseException(1406, "Error  listing history files from database.");
            }
            finally
            {
                DropCommand(command, true);
            }

            return list;
        }

        /// <summary>
        /// True when at least one row matches the action, set and exact date; the row contents are
        /// never read, only whether any row came back.
        /// </summary>
        private bool IsHistoryExists(A1.EHistory history)
        {
            bool result = false;
            SQLiteCommand command = null;

            try
            {
                command = CreateCommand(QueryHelper.IsHistoryExists());
                AddInParameter(command, "@action", DbType.Int32, (int)history.ActionType);
                AddInParameter(command, "@setID", DbType.Int64, history.SetID);
                AddInParameter(command, "@date", DbType.DateTime, history.Date);

                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    // HasRows is checked without calling Read, so no column value is fetched.
                    if (reader.HasRows)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                throw ex;
            }
            finally
            {
                DropCommand(command, true);
            }

            return result;
        }
    }
}
