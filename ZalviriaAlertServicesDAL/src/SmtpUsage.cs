/*
 * Records and reads per-SMTP sending counts kept in SQLite, by day and by hour. Every method
 * builds its SQL through QueryHelper, binds @-named parameters, runs it through DALBase helpers
 * and drops the command in a finally block. Any failure is logged and rethrown as a
 * DatabaseException with a numeric code. Add ties the class together: it reads the current daily
 * and hourly counts, checks whether a row exists for today, then updates or inserts a row with
 * each count raised by one.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
namespace Zalviria.Alert.Services.DAL
{
    public class SmtpUsage : DALBase
    {
        public SmtpUsage()
        {
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// Returns the single scalar the daily-count query yields for this SMTP id and calendar
        /// date.
        /// </summary>
        public long GetDailySentMailCount(long smtpID, DateTime date)
        {
            SQLiteCommand cmd = null;
            long count = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetDailySentMailCount());
                AddInParameter(cmd, "@SmtpID", DbType.Int64, smtpID);
                AddInParameter(cmd, "@Date", DbType.Date, date);
                count = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The original exception reaches only the log; callers see code 1500 with a
                // generic message.
                throw new DatabaseException(1500, "Error while loading SMTP usage from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return count;
        }
        public long GetHourlySentMailCount(long smtpID, DateTime date)
        {
            SQLiteCommand cmd = null;
            long sentMailCount = 0;
            try
            {
                // The hour slot comes from the current clock, not from the date argument, and is
                // shifted by one: at 14:30 it is 15, so slots run 1 to 24.
                int hour = DateTime.Now.Hour + 1;
                cmd = CreateCommand(QueryHelper.GetHourlySentMailCount(hour));
                AddInParameter(cmd, "@SmtpID", DbType.Int64, smtpID);
                AddInParameter(cmd, "@Date", DbType.Date, date);
                sentMailCount = ExecuteScalar<long>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1500, "Error while loading SMTP usage from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return sentMailCount;
        }
        /// <summary>
        /// Any returned row counts as existing; the early return inside using still runs the
        /// finally block, so the command is dropped.
        /// </summary>
        public bool IsSmtpUsageExist(long smtpID, DateTime date)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsSMTPUsageExist());
                AddInParameter(cmd, "@SmtpID", DbType.Int64, smtpID);
                AddInParameter(cmd, "@Date", DbType.Date, date);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    if (dataReader.HasRows)
                        return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1500, "Error while loading SMTP usage from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return false;
        }
        /// <summary>
        /// Returns every usage row the query yields for the SMTP id between fromDate and toDate;
        /// with no matching rows the result is an empty list.
        /// </summary>
        public List<ESmtpUsages> List(long smtpID,DateTime fromDate,DateTime toDate)
        {
            SQLiteCommand cmd = null;
            List<ESmtpUsages> usages = null;
            ESmtpUsages usage=null;
            try
            {
                usages = new List<ESmtpUsages>();
                cmd = CreateCommand(QueryHelper.ListSmtpUsage(smtpID));
                AddInParameter(cmd, "@SmtpID", DbType.Int64, smtpID);
                AddInParameter(cmd, "@fromDate", DbType.Date, fromDate);
                AddInParameter(cmd, "@toDate", DbType.Date, toDate);
                using (SQLiteDataReader dataReader = ExecuteReader(cmd))
                {
                    while (dataReader.Read())
                    {
                        usage = new ESmtpUsages();
                        usage.ID = GetValue<long>(dataReader, "ID");
                        usage.SmtpID = GetValue<long>(dataReader, "SmtpID");
                        // The row's date is read from the column aliased "Date1".
                        usage.Date = GetValue<DateTime>(dataReader, "Date1");
                        usage.Count = GetValue<long>(dataReader, "Count");
                        usage.From = GetValue<string>(dataReader, "Email");
                        usages.Add(usage);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1500, "Error while loading SMTP usage from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
            return usages;
        }
        public void Add(long smtpID)
        {
            SQLiteCommand cmd = null;
            try
            {
                // Both counts are read before the write, so the stored values become one above
                // what was read; each helper call opens and drops its own command.
                long dailyCount = GetDailySentMailCount(smtpID, DateTime.Now);
                long hourlyCount = GetHourlySentMailCount(smtpID, DateTime.Now);
                int hour = DateTime.Now.Hour + 1;
                // An existing row for today is edited; otherwise a new row is inserted, and both
                // query builders get the same hour slot and hourly count.
                if (IsSmtpUsageExist(smtpID, DateTime.Now))
                {
                    cmd = CreateCommand(QueryHelper.EditSmtpUsage(hour, hourlyCount));
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.AddSMTPUsage(hour, hourlyCount));
                }
                AddInParameter(cmd, "@SmtpID", DbType.Int64, smtpID);
                AddInParameter(cmd, "@Date", DbType.Date, DateTime.Now);
                // A daily count of 0 is stored as 1 and a count of 5 as 6.
                AddInParameter(cmd, "@Count", DbType.Int64, dailyCount == 0 ? 1 : dailyCount + 1);
                // With 3 mails already in the current hour slot, 4 is stored.
                AddInParameter(cmd, "@HourlyCount", DbType.Int64, hourlyCount + 1);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1501, "Error while saving SMTP usage to database.");
            }
            finally
            {
                DropCommand(cmd);
            }
        }
        /// <summary>
        /// Deletes the usage row whose ID matches; a failure surfaces as DatabaseException code
        /// 1153.
        /// </summary>
        public void Delete(long ID)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.DeleteSmtpUsage());
                AddInParameter(cmd, "@ID", DbType.String, ID);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1153, "Error while deleting group from database.");
            }
            finally
            {
                DropCommand(cmd);
            }
        }
    }
}
