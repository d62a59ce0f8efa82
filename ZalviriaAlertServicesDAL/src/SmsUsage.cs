/*
 * Keeps a count per day of SMS messages sent through each SMS configuration. Add reads today's
 * count with GetSentSMSCount, then either updates the existing row to that count plus one or
 * inserts a new row with a count of one. List returns the stored daily rows for one configuration
 * between two dates.
 */
using Zalviria.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Zalviria.Alert.Common.Entites;

namespace Zalviria.Alert.Services.DAL
{
    public class SmsUsage:DALBase
    {
        #region Constructor and Destructor

        public SmsUsage():base(){}

        public void Dispose()
        {
        }
     
        #endregion

        #region Methods
        /// <summary>
        ///Get count of sent message from an configuratoin to a date
        /// </summary>
        /// <returns>sent message</returns>
        public Int64? GetSentSMSCount(Int64 smsConfigurationID, DateTime date)
        {
            SQLiteCommand cmd = null;
            // count starts at 0 but is replaced by the scalar, and its Int64? type allows null.
            // Add treats null and 0 the same way.
            Int64? count = 0;
            try
            {
                cmd = CreateCommand(QueryHelper.GetSMSUsage());
                AddInParameter(cmd, "@SmsConfigurationID", DbType.Int64, smsConfigurationID);
                AddInParameter(cmd, "@Date", DbType.Date, date);
                count = ExecuteScalar<Int64?>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1600, "Error while loading SMS usage from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return count;
        }

        public List<ESmsUsages> List(Int64 smsConfigurationID, DateTime fromDate,DateTime toDate)
        {
            SQLiteCommand cmd = null;
            List<ESmsUsages> smsUsages=null;
            ESmsUsages smsUsage=null;
            try
            {

                smsUsages = new List<ESmsUsages>();
                // The configuration ID goes both into the query text builder and into
                // @SmsConfigurationID, and both date bounds are bound with DbType.Date.
                cmd = CreateCommand(QueryHelper.ListSMSUsage(smsConfigurationID));
                AddInParameter(cmd, "@SmsConfigurationID", DbType.Int64, smsConfigurationID);
                AddInParameter(cmd, "@fromDate", DbType.Date, fromDate);
                AddInParameter(cmd, "@toDate", DbType.Date, toDate);
                using (SQLiteDataReader dr = ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        smsUsage = new ESmsUsages();
                        smsUsage.ID = GetValue<Int64>(dr, "ID");
                        smsUsage.SmsConfigurationID = GetValue<Int64>(dr, "SmsConfigurationID");
                        // The date is taken from a column named Date1 in the list query's result.
                        smsUsage.Date = GetValue<DateTime>(dr, "Date1");
                        smsUsage.Count = GetValue<Int64>(dr, "Count");
                        smsUsage.SID = GetValue<String>(dr, "SID");
                        smsUsages.Add(smsUsage);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1600, "Error while loading SMS usage from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return smsUsages;  
        }

        public void Add(Int64 smsConfigurationID)
        {
            SQLiteCommand cmd=null;
            try
            {
                Int64? count = GetSentSMSCount(smsConfigurationID, DateTime.Now);
                if(count.HasValue && count>0)
                {
                    cmd=CreateCommand(QueryHelper.EditSMSUsage());
                }
                else
                {
                    cmd=CreateCommand(QueryHelper.AddSMSUsage());
                }
                AddInParameter(cmd,"@SmsConfigurationID",DbType.Int64,smsConfigurationID);
                AddInParameter(cmd,"@Date", DbType.Date,DateTime.Now);
                // This repeats the HasValue-and-positive test used to pick the statement, so the
                // chosen query and the bound count always agree.
                AddInParameter(cmd,"@Count",DbType.Int64,count.HasValue && count>0 ?count+1:1);
               ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1601, "Error while saving SMS usage to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        public void Delete(Int64 ID)
        {
            SQLiteCommand cmd = null;
            try
            { 
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1601, "Error while saving SMS usage to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }
        #endregion
    }
}
