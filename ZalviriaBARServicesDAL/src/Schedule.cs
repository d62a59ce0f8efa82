/*
 * Keeps the schedule rows for a set and action type in SQLite, using the DALBase command helpers.
 * SaveSchedule replaces those rows inside a transaction the caller supplies: it first calls
 * DeleteSchedule with that transaction, then inserts one row per ESchedule through a single
 * command. ListSchedules reads the rows back and marks a schedule selected when any of its twelve
 * time fields holds text. Each method logs a failure and throws a DatabaseException with its own
 * code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zalviria.BAR.Common.Entities;
using System.Data.SQLite;
using Zalviria.BAR.Services.DAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.DAL
{
    /// <summary>
    /// Manages the database transactions for Schedule.
    /// </summary>
    public class Schedule : DALBase, IDisposable
    {
        #region private memeberes

        /// <summary>
        /// Set on the first Dispose call so the guarded block runs at most once; base.Dispose is
        /// still called every time.
        /// </summary>
        private Boolean disposed = false;

        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the Schedule class.
        /// This constructor will initialize the Schedule Object.
        /// </summary>
        public Schedule()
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
                if (disposing)
                {
                }

                this.disposed = true;
            }

            // Reached on every call, outside the guard, so repeat calls are left to the base
            // class.
            base.Dispose(disposing);
        }

        #endregion

        #region Schedule Methods.

        /// <summary>
        /// Saves the Schedule entities.
        /// </summary>
        /// <param name="schedules">The list of Schedule objects.</param>
        public void SaveSchedule(List<ESchedule> schedules, Int64 SetID, Int16 actionType, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;

            try
            {
                // The stored rows for this set and action type are removed in the caller's
                // transaction before any insert, so the saved list replaces them rather than
                // adding to them; an empty list simply clears them.
                DeleteSchedule(SetID, actionType, trans);

                // One command, bound to the caller's transaction, is reused for every schedule,
                // and this method neither begins nor ends that transaction, so committing or
                // rolling back is left to the caller.
                command = CreateCommand(QueryHelper.SaveSchedule(), trans);

                foreach (ESchedule schedule in schedules)
                {
                    base.AddInParameter(command, "@WeekDay", DbType.String, schedule.WeekDay);
                    base.AddInParameter(command, "@Month", DbType.String, schedule.Month);
                    base.AddInParameter(command, "@MonthDate", DbType.String, schedule.MonthDate);
                    base.AddInParameter(command, "@Time1", DbType.String, schedule.Time1);
                    base.AddInParameter(command, "@Time2", DbType.String, schedule.Time2);
                    base.AddInParameter(command, "@Time3", DbType.String, schedule.Time3);
                    base.AddInParameter(command, "@Time4", DbType.String, schedule.Time4);
                    base.AddInParameter(command, "@Time5", DbType.String, schedule.Time5);
                    base.AddInParameter(command, "@Time6", DbType.String, schedule.Time6);
                    base.AddInParameter(command, "@Time7", DbType.String, schedule.Time7);
                    base.AddInParameter(command, "@Time8", DbType.String, schedule.Time8);
                    base.AddInParameter(command, "@Time9", DbType.String, schedule.Time9);
                    base.AddInParameter(command, "@Time10", DbType.String, schedule.Time10);
                    base.AddInParameter(command, "@Time11", DbType.String, schedule.Time11);
                    base.AddInParameter(command, "@Time12", DbType.String, schedule.Time12);
                    // actionType and SetID come from the method's arguments rather than from each
                    // schedule, so every inserted row belongs to the given set and action type.
                    base.AddInParameter(command, "@actionType", DbType.Int32, actionType);
                    base.AddInParameter(command, "@setID", DbType.String, SetID);

                    base.ExecuteQuery(command);
                }
            }
            catch (Exception ex)
            {
                // A failure in the delete step arrives here as DatabaseException 1402 and is
                // replaced by 1401; rows already inserted before a later failure are left in the
                // caller's transaction for the caller to handle.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1401, "Error while saving schedule to database.");
            }
            finally
            {
                DropCommand(command, false);
            }
        }
        /// <summary>
        /// Returns the List of Schedules based on the Set ID and Action type.
        /// </summary>
        /// <param name="setId">The Set Id</param>
        /// <param name="actionType">The action time.</param>
        /// <returns>The List of Schedule.</returns>
        public List<ESchedule> ListSchedules(Int64 setId, Int16 actionType)
        {
            SQLiteCommand command = null;
            List<ESchedule> scheduleList = null;
            ESchedule schedule = null;

            try
            {
                // Created before the query runs, so a set with no schedule rows gives an empty
                // list, not null.
                scheduleList = new List<ESchedule>();
                // The set ID and action type are built into the query by QueryHelper instead of
                // being bound as parameters, and no transaction is used.
                command = CreateCommand(QueryHelper.ListSchedule(setId, actionType));
                using (SQLiteDataReader dataReader = base.ExecuteReader(command))
                {
                    while (dataReader.Read())
                    {
                        schedule = new ESchedule();
                        schedule.WeekDay = GetValue<String>(dataReader, "WeekDay");
                        schedule.Month = GetValue<String>(dataReader, "Month");
                        schedule.MonthDate = GetValue<String>(dataReader, "MonthDate");
                        schedule.Time1 = GetValue<String>(dataReader, "Time1");
                        schedule.Time2 = GetValue<String>(dataReader, "Time2");
                        schedule.Time3 = GetValue<String>(dataReader, "Time3");
                        schedule.Time4 = GetValue<String>(dataReader, "Time4");
                        schedule.Time5 = GetValue<String>(dataReader, "Time5");
                        schedule.Time6 = GetValue<String>(dataReader, "Time6");
                        schedule.Time7 = GetValue<String>(dataReader, "Time7");
                        schedule.Time8 = GetValue<String>(dataReader, "Time8");
                        schedule.Time9 = GetValue<String>(dataReader, "Time9");
                        schedule.Time10 = GetValue<String>(dataReader, "Time10");
                        schedule.Time11 = GetValue<String>(dataReader, "Time11");
                        schedule.Time12 = GetValue<String>(dataReader, "Time12");
                        schedule.SetID = GetValue<Int64>(dataReader, "SetId");
                        // A schedule counts as selected when at least one of Time1 to Time12 holds
                        // non-whitespace text. For example, Time1 blank and Time5 "08:00" gives
                        // true, while twelve null, empty or space-only values leave IsSelected
                        // unset. WeekDay, Month and MonthDate play no part in this.
                        if (!String.IsNullOrWhiteSpace(schedule.Time1)
                            || !String.IsNullOrWhiteSpace(schedule.Time2)
                            || !String.IsNullOrWhiteSpace(schedule.Time3)
                            || !String.IsNullOrWhiteSpace(schedule.Time4)
                            || !String.IsNullOrWhiteSpace(schedule.Time5)
                            || !String.IsNullOrWhiteSpace(schedule.Time6)
                            || !String.IsNullOrWhiteSpace(schedule.Time7)
                            || !String.IsNullOrWhiteSpace(schedule.Time8)
                            || !String.IsNullOrWhiteSpace(schedule.Time9)
                            || !String.IsNullOrWhiteSpace(schedule.Time10)
                            || !String.IsNullOrWhiteSpace(schedule.Time11)
                            || !String.IsNullOrWhiteSpace(schedule.Time12))
                        {
                            schedule.IsSelected = true;
                        }
                        scheduleList.Add(schedule);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and replaced by code 1400.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1400, "Error while loading schedule from database.");
            }
            finally
            {
                DropCommand(command, false);
            }
            return scheduleList;
        }

        /// <summary>
        /// Delete the schedule based on the Set Id and Action type.
        /// </summary>
        /// <param name="setId">The Set id to be deleted.</param>
        /// <param name="actionType">The Action Type to be deleted.</param>
        public void DeleteSchedule(Int64 setId, Int16 actionType, SQLiteTransaction trans)
        {
            SQLiteCommand command = null;

            try
            {
                // The command joins the transaction passed in, which is what lets SaveSchedule run
                // this delete and its inserts in one transaction; the set ID and action type are
                // built into the query by QueryHelper.
                command = CreateCommand(QueryHelper.DeleteSchedule(setId, actionType), trans);
                base.ExecuteQuery(command);
            }
            catch (Exception ex)
            {
                // Logged and replaced by 1402; when SaveSchedule is the caller, it turns this into
                // 1401.
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1402, "Error while deleting schedule from database.");
            }
            finally
            {
                DropCommand(command, false);
            }
        }

        #endregion
    }
}
