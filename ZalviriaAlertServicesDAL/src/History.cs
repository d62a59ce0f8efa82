/*
 * Stores and reads alert delivery history records in a SQLite database through helpers inherited
 * from DALBase. Each method builds one command from a QueryHelper SQL string, binds named
 * parameters, runs it, and releases the command with DropCommand in a finally block. Save inserts
 * one record, List reads records between two days, Get returns the first record matching a
 * recipient and queue detail, and Clear runs the truncate query. Every failure is logged and
 * rethrown as a DatabaseException with a numeric code, and the original exception is not passed
 * on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;

namespace Zalviria.Alert.Services.DAL
{
    public class History : DALBase, IDisposable
    {
        #region Constructor

        public History()
        {

        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Holds no resources; each method creates and drops its own command.
        /// </summary>
        public void Dispose()
        {
            
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Binds every EHistory field except Id. Status and Skipped are bound as Int32, the form
        /// that List later reads back into the QueueStatus and Skipped enums through GetValue.
        /// </summary>
        public void Save(EHistory history)
        {
            SQLiteCommand command = null;
            try
            {

                command = base.CreateCommand(QueryHelper.AddHistory());
                base.AddInParameter(command, "@Description", DbType.String, history.Description);
                base.AddInParameter(command, "@Date", DbType.DateTime, history.Date);
                base.AddInParameter(command, "@Status", DbType.Int32, history.Status);
                base.AddInParameter(command, "@Error", DbType.String, history.Error);
                base.AddInParameter(command, "@Recepient", DbType.String, history.Recepient);
                base.AddInParameter(command, "@From", DbType.String, history.From);
                base.AddInParameter(command, "@QueueDetailID", DbType.Int64, history.QueueDetailID);
                base.AddInParameter(command, "@Skipped", DbType.Int32, history.Skipped);
                base.ExecuteQuery(command);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1251, "Error while saving history to databse.");
            }
            finally
            {
                // Runs even when CreateCommand threw, in which case command is still null.
                base.DropCommand(command,true);
            }
        }

        /// <summary>
        /// The list is created before the query runs, so a range with no rows returns an empty
        /// list, not null.
        /// </summary>
        public List<EHistory> List(DateTime fromDate, DateTime toDate)
        {
            SQLiteCommand command = null;
            List<EHistory> histories = null;
            EHistory history = null;
            try
            {
                histories = new List<EHistory>();
                command = base.CreateCommand(QueryHelper.ListHistory());
                // Both bounds are cut to midnight with .Date, so a time of 14:30 on either bound
                // is sent as 00:00 of that day; whether rows later on the end day are included
                // depends on the comparison in the ListHistory query.
                base.AddInParameter(command, "@fromDate", DbType.DateTime, fromDate.Date);
                base.AddInParameter(command, "@toDate", DbType.DateTime, toDate.Date);
                // The using block closes the reader before the finally block drops the command.
                using (SQLiteDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {

                        history = new EHistory();
                        history.Id = base.GetValue<long>(reader, "ID");
                        history.Description = base.GetValue<string>(reader, "Description");
                        history.Date = base.GetValue<DateTime>(reader, "Date");
                        // GetValue converts the stored column to the enum type, matching the Int32
                        // written by Save.
                        history.Status = base.GetValue<QueueStatus>(reader, "Status");
                        history.Error = base.GetValue<string>(reader, "Error");
                        history.Recepient = base.GetValue<string>(reader, "Recepient");
                        history.From = base.GetValue<string>(reader, "From");
                        history.QueueDetailID = base.GetValue<long>(reader, "QueueDetailID");
                        history.Skipped = base.GetValue<Skipped>(reader, "Skipped");
                        histories.Add(history);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1252, "Error while loading history from database.");
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return histories;
        }

        public void Clear()
        {
            SQLiteCommand command = null;
            try
            {

                // Takes no parameters; Clear and Get both report failure as code 1253.
                command = base.CreateCommand(QueryHelper.TruncateHistory());
                base.ExecuteQuery(command);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1253, "Error while deleting history from database.");
            }
            finally
            {
                base.DropCommand(command, true);
            }
        }

        /// <summary>
        /// Reads every matching row but returns only the first. With no match, FirstOrDefault
        /// returns null, so callers get null rather than an empty EHistory. Only the fields from Id
        /// through From are read here; QueueDetailID and Skipped keep their default values on the
        /// result.
        /// </summary>
        public EHistory Get(string email,long queueDetailID)
        {
            SQLiteCommand command = null;
            List<EHistory> histories = null;
            EHistory history = null;
            try
            {
                histories = new List<EHistory>();
                history = new EHistory();
                command = base.CreateCommand(QueryHelper.ListHistory1());
                base.AddInParameter(command, "@Recepient", DbType.String,email);
                base.AddInParameter(command, "@queueDetailID", DbType.Int64, queueDetailID);
                using (SQLiteDataReader reader = base.ExecuteReader(command))
                {
                    while (reader.Read())
                    {

                        history = new EHistory();
                        history.Id = base.GetValue<long>(reader, "ID");
                        history.Description = base.GetValue<string>(reader, "Description");
                        history.Date = base.GetValue<DateTime>(reader, "Date");
                        history.Status = base.GetValue<QueueStatus>(reader, "Status");
                        history.Error = base.GetValue<string>(reader, "Error");
                        history.Recepient = base.GetValue<string>(reader, "Recepient");
                        history.From = base.GetValue<string>(reader, "From");
                        histories.Add(history);
                    }
                }
                history = new EHistory();
                // This assignment replaces the EHistory created on the line above, so the result
                // is either the first row read or null.
                history = histories.FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1253, "Error while deleting history from database.");
            }
            finally
            {
                base.DropCommand(command, true);
            }

            return history;
        }

        #endregion
    }
}
