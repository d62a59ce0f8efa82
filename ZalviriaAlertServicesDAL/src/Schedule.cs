/*
 * Stores and loads alert schedules in SQLite: each ESchedule row holds a week day, month, month
 * date and two time strings for one alert, kept in separate draft and non-draft sets by IsDraft.
 * Saving replaces a set by calling DeleteSchedule first and then inserting each row, while
 * ListSchedules reads a set back and marks rows that have a time as selected. Failures are logged
 * and rethrown as DatabaseException with codes 1400 for loads, 1401 for saves and 1402 for
 * deletes.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using SQLite = System.Data.SQLite;

namespace Zalviria.Alert.Services.DAL
{
    public class Schedule : DALBase
    {
        public Schedule()
        {

        }

        public void Dispose() { }

        /// <summary>
        /// Method to save data schedule to database
        /// </summary>
        /// <param name="schedules"></param>
        public void SaveSchedule(List<ESchedule> schedules)
        {
            SQLite.SQLiteCommand cmd = null;
            try
            {
                // The first item's AlertId and IsDraft decide which rows are cleared, so all items
                // are expected to share them; an empty list throws here and becomes
                // DatabaseException 1401, and a 1402 thrown by DeleteSchedule is also caught below
                // and rethrown as 1401.
                DeleteSchedule(schedules[0].AlertId, schedules[0].IsDraft);
                // This command is created without a transaction and is rebound for each schedule.
                cmd = CreateCommand(QueryHelper.SaveSchedule());
                foreach (ESchedule schedule in schedules)
                {
                    AddInParameter(cmd, "@WeekDay", System.Data.DbType.String, schedule.WeekDay);
                    AddInParameter(cmd, "@Month", System.Data.DbType.String, schedule.Month);
                    AddInParameter(cmd, "@MonthDate", System.Data.DbType.String, schedule.MonthDate);
                    AddInParameter(cmd, "@Time1", System.Data.DbType.String, schedule.Time1);
                    AddInParameter(cmd, "@Time2", System.Data.DbType.String, schedule.Time2);
                    // IsDraft is sent as 1 or 0, the same encoding ListSchedules and
                    // DeleteSchedule bind.
                    AddInParameter(cmd, "@IsDraft", System.Data.DbType.Boolean, schedule.IsDraft ? 1 : 0);
                    AddInParameter(cmd, "@AlertID", System.Data.DbType.String, schedule.AlertId);
                    ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1401, "Error while saving schedule to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Method to list schedule
        /// </summary>
        /// <returns></returns>
        public List<ESchedule> ListSchedules(long alertId, bool isDraft)
        {
            SQLite.SQLiteCommand cmd = null;
            List<ESchedule> schedules = null;
            ESchedule schedule = null;
            try
            {
                schedules = new List<ESchedule>();
                cmd = CreateCommand(QueryHelper.ListSchedule(alertId, isDraft));
                AddInParameter(cmd, "@AlertID", System.Data.DbType.Int64, alertId);
                AddInParameter(cmd, "@IsDraft", System.Data.DbType.Boolean, isDraft ? 1 : 0);
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        schedule = new ESchedule();
                        schedule.WeekDay = GetValue<string>(reader, "WeekDay");
                        schedule.Month = GetValue<string>(reader, "Month");
                        schedule.MonthDate = GetValue<string>(reader, "MonthDate");
                        schedule.Time1 = GetValue<string>(reader, "Time1");
                        schedule.Time2 = GetValue<string>(reader, "Time2");
                        schedule.IsDraft = GetValue<bool>(reader, "IsDraft");
                        schedule.AlertId = GetValue<long>(reader, "AlertId");
                        // A row counts as selected when either time is non-blank, e.g. Time1 empty
                        // and Time2 "08:30" gives true; when both are blank IsSelected keeps the
                        // ESchedule default.
                        if (!string.IsNullOrWhiteSpace(schedule.Time1) || !string.IsNullOrWhiteSpace(schedule.Time2))
                        {
                            schedule.IsSelected = true;
                        }
                        schedules.Add(schedule);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1400, "Error while loading schedule from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return schedules;
        }

        /// <summary>
        /// Method to delete schedule
        /// </summary>
        /// <param name="alertId"></param>
        /// <param name="isDraft"></param>
        public void DeleteSchedule(long alertId, bool isDraft)
        {
            SQLite.SQLiteCommand cmd = null;
            try
            {
                // SaveSchedule also calls this method before inserting, so an error here reaches
                // its callers as code 1401 rather than 1402.
                cmd = CreateCommand(QueryHelper.DeleteSchedule(alertId, isDraft));
                AddInParameter(cmd, "@AlertID", System.Data.DbType.Int64, alertId);
                AddInParameter(cmd, "@IsDraft", System.Data.DbType.Boolean, isDraft ? 1 : 0);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1402, "Error while deleting schedule from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }
    }
}
