/*
 * Stores, loads, lists and deletes alert records in SQLite through the command helpers inherited
 * from DALBase, with QueryHelper supplying the SQL text, often chosen by the alert's draft flag.
 * Each public method builds a command, binds parameters, executes it and releases the command in a
 * finally block. Private helpers bind the insert and update columns or delegate to the Schedule,
 * SmtpGroup and SmsConfiguration data classes, each opened in its own using block. Save runs an
 * existence check, then either an update or an insert, and then writes the alert's schedules under
 * the alert's id. Any failure inside a try block is logged through LogHelper and rethrown as a
 * DatabaseException carrying a DataExceptionCode.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Perform all database related operations
    /// </summary>
    public class AlertManager : DALBase, IDisposable
    {
        public AlertManager()
            : base()
        {


        }

        
        /// <summary>
        /// Has no body, so disposing an AlertManager does no work in this class; the using blocks
        /// around the other data classes here are separate.
        /// </summary>
        public void Dispose()
        {
           

        }

        /// <summary>
        /// Binds every insert column of the alert to a command already built from
        /// QueryHelper.SaveAlert, runs it, and returns the scalar the insert yields. Save stores
        /// that value as the alert's new ID before saving schedules.
        /// </summary>
        private long AddAlert(EEmailAlert alert, SQLiteCommand cmd)
        {
            long id = 0;
            try
            {

                AddInParameter(cmd, "@Description", DbType.String, alert.Description);
                AddInParameter(cmd, "@To", DbType.String, alert.To);
                AddInParameter(cmd, "@ReplyTo", DbType.String, alert.ReplyTo);
                AddInParameter(cmd, "@Cc", DbType.String, alert.Cc);
                AddInParameter(cmd, "@SMS", DbType.String, alert.SMS);
                AddInParameter(cmd, "@Subject", DbType.String, alert.Subject);
                AddInParameter(cmd, "@Attachment", DbType.String, alert.Attachment);
                AddInParameter(cmd, "@DocumentFile", DbType.String, alert.DocumentFile);
                // Flags are bound as the integers 1 or 0 under DbType.Boolean; for example,
                // SendEmailIndividually true binds 1. EditAlert binds each flag the same way, so
                // inserts and updates store flags alike.
                AddInParameter(cmd, "@SendEmailIndividually", DbType.Boolean, (alert.SendEmailIndividually) ? 1 : 0);
                AddInParameter(cmd, "@DataConfigurationID", DbType.Int64, alert.DataConfigurationID);
                AddInParameter(cmd, "@SmtpGroupID", DbType.Int64, alert.SmtpGroupID);
                AddInParameter(cmd, "@SmsConfigurationID", DbType.Int64, alert.SmsConfigurationID);
                AddInParameter(cmd, "@MaterialCenterCode", DbType.String, alert.MaterialCenterCode);
                AddInParameter(cmd, "@TemplateID", DbType.Int64, alert.TemplateID);
                AddInParameter(cmd, "@CompanyCode", DbType.String, alert.CompanyCode);
                AddInParameter(cmd, "@accCode", DbType.String, alert.AccountCode);
                AddInParameter(cmd, "@accCodeByGroup", DbType.Boolean, (alert.AccountByGroup) ? 1 : 0);
                // Enum values are narrowed to byte, so their underlying values must fit 0 to 255;
                // a larger value would be truncated in the default unchecked context.
                // AnalysisRange, further down, is the only enum here bound as Int32.
                AddInParameter(cmd, "@TriggerType", DbType.Byte, (byte)alert.TriggerType);
                AddInParameter(cmd, "@ScheduleType", DbType.Byte, (byte)alert.ScheduleType);
                AddInParameter(cmd, "@Enable", DbType.Boolean, (alert.Enable) ? 1 : 0);
                AddInParameter(cmd, "@PickDataEmail", DbType.Boolean, (alert.PickDataEmail) ? 1 : 0);
                AddInParameter(cmd, "@IsDraft", DbType.Boolean, (alert.IsDraft) ? 1 : 0);
                AddInParameter(cmd, "@ShowAmount", DbType.Boolean, (alert.ShowAmount) ? 1 : 0);
                AddInParameter(cmd, "@IncludePreviousFinancialYear", DbType.Boolean, (alert.IncludePreviousFinancialYear) ? 1 : 0);
                AddInParameter(cmd, "@SummaryOnly", DbType.Boolean, (alert.SummaryOnly) ? 1 : 0);
                AddInParameter(cmd, "@TimePeriod", DbType.Boolean, (alert.TimePeriod) ? 1 : 0);

                AddInParameter(cmd, "@SendStatusCopy", DbType.Boolean, (alert.SendStatusCopy) ? 1 : 0);
                AddInParameter(cmd, "@ItemGroupCode", DbType.Int64, alert.ItemGroupCode);
                // A Limit without a value is bound as DBNull so the column receives NULL; with a
                // value such as 12.5, the nullable itself is bound.
                if (alert.Limit.HasValue)
                {
                    AddInParameter(cmd, "@Limit", DbType.Double, alert.Limit);
                }
                else
                {
                    AddInParameter(cmd, "@Limit", DbType.Double, DBNull.Value);
                }

                AddInParameter(cmd, "@StockQuantity", DbType.Byte, (byte)alert.StockQuantity);
                AddInParameter(cmd, "@Day", DbType.Int32, alert.Day);
                AddInParameter(cmd, "@DayInterval", DbType.Int32, alert.DayInterval);
                // CreationDate is bound only on insert. EditAlert binds no @CreationDate, so an
                // update cannot pass a new creation date from the alert.
                AddInParameter(cmd, "@CreationDate", DbType.DateTime, alert.CreationDate);
                AddInParameter(cmd, "@AlertSubtype", DbType.Byte, (byte)alert.Subtype);
                AddInParameter(cmd, "@Alerttype", DbType.Byte, (byte)alert.Type);
                AddInParameter(cmd, "@StartDate", DbType.DateTime, alert.StartDate);
                AddInParameter(cmd, "@EndDate", DbType.DateTime, alert.EndDate);
                AddInParameter(cmd, "@SalesAnalysis", DbType.Byte, (byte)alert.SalesAnalysis);
                AddInParameter(cmd, "@AnalysisRange", DbType.Int32, (int)alert.AnalysisRange);
                // The first column of the insert query's result is read as a long. On the insert
                // path it becomes alert.ID and then the AlertId of every schedule.
                id = ExecuteScalar<long>(cmd);

            }
            catch (Exception exception)
            {
                // The original exception reaches only the log. The caller gets a DatabaseException
                // with the SaveAlert code and no inner exception. When called from Save, Save's
                // own catch logs it again and wraps it once more.
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.SaveAlert, "Error while saving alert to database.");
            }

            return id;
        }

        private void EditAlert(EEmailAlert alert, SQLiteCommand cmd)
        {
            try
            {
                // @ID selects the row to change; Save calls this only after IsAlertExist has found
                // a row for this id.
                AddInParameter(cmd, "@ID", DbType.Int64, alert.ID);
                AddInParameter(cmd, "@Description", DbType.String, alert.Description);
                AddInParameter(cmd, "@To", DbType.String, alert.To);
                AddInParameter(cmd, "@ReplyTo", DbType.String, alert.ReplyTo);
                AddInParameter(cmd, "@Cc", DbType.String, alert.Cc);
                AddInParameter(cmd, "@SMS", DbType.String, alert.SMS);
                AddInParameter(cmd, "@Subject", DbType.String, alert.Subject);
                AddInParameter(cmd, "@Attachment", DbType.String, alert.Attachment);
                AddInParameter(cmd, "@DocumentFile", DbType.String, alert.DocumentFile);
                AddInParameter(cmd, "@SendEmailIndividually", DbType.Boolean, (alert.SendEmailIndividually) ? 1 : 0);
                AddInParameter(cmd, "@DataConfigurationID", DbType.Int64, alert.DataConfigurationID);
                AddInParameter(cmd, "@SmtpGroupID", DbType.Int64, alert.SmtpGroupID);
                AddInParameter(cmd, "@SmsConfigurationID", DbType.Int64, alert.SmsConfigurationID);
                AddInParameter(cmd, "@TemplateID", DbType.Int64, alert.TemplateID);
                AddInParameter(cmd, "@MaterialCenterCode", DbType.String, alert.MaterialCenterCode);
                AddInParameter(cmd, "@CompanyCode", DbType.String, alert.CompanyCode);
                AddInParameter(cmd, "@accCode", DbType.String, alert.AccountCode);
                AddInParameter(cmd, "@accCodeByGroup", DbType.Boolean, (alert.AccountByGroup) ? 1 : 0);
                AddInParameter(cmd, "@TriggerType", DbType.Byte, (byte)alert.TriggerType);
                AddInParameter(cmd, "@ScheduleType", DbType.Byte, (byte)alert.ScheduleType);
                AddInParameter(cmd, "@Enable", DbType.Boolean, (alert.Enable) ? 1 : 0);
                AddInParameter(cmd, "@PickDataEmail", DbType.Boolean, (alert.PickDataEmail) ? 1 : 0);
                AddInParameter(cmd, "@IsDraft", DbType.Boolean, (alert.IsDraft) ? 1 : 0);
                AddInParameter(cmd, "@ShowAmount", DbType.Boolean, (alert.ShowAmount) ? 1 : 0);
                AddInParameter(cmd, "@IncludePreviousFinancialYear", DbType.Boolean, (alert.IncludePreviousFinancialYear) ? 1 : 0);
                AddInParameter(cmd, "@SummaryOnly", DbType.Boolean, (alert.SummaryOnly) ? 1 : 0);
                AddInParameter(cmd, "@TimePeriod", DbType.Boolean, (alert.TimePeriod) ? 1 : 0);

                AddInParameter(cmd, "@SendStatusCopy", DbType.Boolean, (alert.SendStatusCopy) ? 1 : 0);
                AddInParameter(cmd, "@ItemGroupCode", DbType.Int64, alert.ItemGroupCode);
                if (alert.Limit.HasValue)
                {
                    AddInParameter(cmd, "@Limit", DbType.Double, alert.Limit);
                }
                else
                {
                    AddInParameter(cmd, "@Limit", DbType.Double, DBNull.Value);
                }
                AddInParameter(cmd, "@StockQuantity", DbType.Byte, (byte)alert.StockQuantity);
                AddInParameter(cmd, "@Day", DbType.Int32, alert.Day);
                AddInParameter(cmd, "@DayInterval", DbType.Int32, alert.DayInterval);
                AddInParameter(cmd, "@AlertSubtype", DbType.Byte, (byte)alert.Subtype);
                AddInParameter(cmd, "@Alerttype", DbType.Byte, (byte)alert.Type);
                AddInParameter(cmd, "@StartDate", DbType.DateTime, alert.StartDate);
                AddInParameter(cmd, "@EndDate", DbType.DateTime, alert.EndDate);
                AddInParameter(cmd, "@SalesAnalysis", DbType.Byte, (byte)alert.SalesAnalysis);
                AddInParameter(cmd, "@AnalysisRange", DbType.Int32, (int)alert.AnalysisRange);
                ExecuteQuery(cmd);

            }
            catch (Exception exception)
            {
                // Logged here and then again by Save's catch, which replaces this exception with
                // one carrying the SaveAlert code.
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.EditAlert, "Error while updating alert to database.");
            }

        }

        private bool IsAlertExist(SQLiteCommand cmd, long id)
        {
            bool result = false;
            try
            {
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                // The reader is closed by the using block before the caller drops the command, so
                // the command is not released while a reader is still open on it.
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        result = true;
                    }
                }

            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }

            return result;
        }


        /// <summary>
        /// Loads one alert's schedules through a short-lived Schedule object, passing the same id
        /// and draft flag that SaveSchedules stamps onto each schedule. List() and Get() call it
        /// once for every alert row they read.
        /// </summary>
        private List<ESchedule> ListSchedule(long id, bool isDraft)
        {
            List<ESchedule> schedules = null;

            try
            {

                using (Schedule dbSchedule = new Schedule())
                {
                    schedules = dbSchedule.ListSchedules(id, isDraft);
                }


            }
            catch (Exception exception)
            {
                // A Schedule failure is logged here and again by the calling List or Get. That
                // caller wraps this DatabaseException in another one with the same code.
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }


            return schedules;
        }

        /// <summary>
        /// listSmtpConfiguration chooses between loading the group together with its SMTP
        /// configurations and loading the group alone. Get passes false.
        /// </summary>
        private ESmtpGroup GetSmtpGroup(long groupID, bool listSmtpConfiguration)
        {
            ESmtpGroup smtpGroup = null;

            try
            {
                using (SmtpGroup dbSmtpGroup = new SmtpGroup())
                {
                    if (listSmtpConfiguration)
                    {
                        smtpGroup = dbSmtpGroup.GetGroupWithSmtpConfigurations(groupID);
                    }
                    else
                    {
                        smtpGroup = dbSmtpGroup.Get(groupID);
                    }
                }


            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }


            return smtpGroup;
        }

        /// <summary>
        /// Fetches one SMS configuration by id through a SmsConfiguration object that is disposed
        /// at the end of the using block. A failure is logged and rethrown under the GetEmailAlert
        /// code.
        /// </summary>
        private ESmsConfiguration GetSmsConfiguration(long configurationID)
        {
            ESmsConfiguration smsConfiguration = null;

            try
            {
                using (SmsConfiguration dbSmsConfiguration = new SmsConfiguration())
                {
                    smsConfiguration = dbSmsConfiguration.Get(configurationID);
                }


            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }


            return smsConfiguration;
        }

        /// <summary>
        /// Must run after the alert row is written, because it copies alert.ID into each schedule.
        /// Save assigns the new id from the insert before calling it.
        /// </summary>
        private void SaveSchedules(EEmailAlert alert)
        {
            try
            {
                // Nothing is written when TriggerType is its default, zero, value or the list is
                // empty. A null Schedules list makes Count throw, which surfaces as a
                // DatabaseException.
                if (alert.TriggerType == default(TriggerType) || alert.Schedules.Count <= 0) return;

                // Each schedule is stamped with the owner's id and draft flag. For example, a new
                // draft alert given id 42 yields schedules with AlertId 42 and IsDraft true, which
                // is what ListSchedule(42, true) later asks for.
                for (int i = 0; i < alert.Schedules.Count; i++)
                {
                    alert.Schedules[i].AlertId = alert.ID;
                    alert.Schedules[i].IsDraft = alert.IsDraft;
                }

                // The whole list is passed in a single SaveSchedule call rather than one call per
                // schedule.
                using (Schedule dbSchedule = new Schedule())
                {
                    dbSchedule.SaveSchedule(alert.Schedules);
                }

            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }
        }

        /// <summary>
        /// Removes one alert's schedules, keyed by id and draft flag the same way ListSchedule
        /// reads them.
        /// </summary>
        private void DeleteSchedule(long id, bool isDraft)
        {
            try
            {
                using (Schedule dbSchedule = new Schedule())
                {
                    dbSchedule.DeleteSchedule(id, isDraft);
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }
        }

        /// <summary>
        /// Returns the new id after an insert and 0 after an update; on insert it also writes that
        /// id back into alert.ID. Example: an alert with ID 0 and no matching row takes the insert
        /// branch, and if the insert yields 57, alert.ID becomes 57 and Save returns 57. Saving it
        /// again finds row 57, updates it and returns 0.
        /// </summary>
        public long Save(EEmailAlert alert)
        {
            SQLiteCommand cmd = null;
            long result = 0;

            try
            {

                // The draft flag goes to every QueryHelper call in Save, so the check, the update
                // and the insert all use the query for the same draft state.
                cmd = CreateCommand(QueryHelper.IsAlertExist(alert.IsDraft));

                bool exists = IsAlertExist(cmd, alert.ID);
                // Dropped right after the check and set to null, so the finally block never
                // receives this already-dropped command, even if creating the next command throws.
                DropCommand(cmd, true);
                cmd = null;
                if (exists)
                {

                    // A new command is created for each step because parameters added to the
                    // previous command would otherwise carry over. The existence-check command is
                    // dropped first; the last one reaches DropCommand in finally.
                    cmd = CreateCommand(QueryHelper.EditAlert(alert.IsDraft));
                    EditAlert(alert, cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.SaveAlert(alert.IsDraft));
                    result = alert.ID = AddAlert(alert, cmd);

                }

                // Runs on both branches after alert.ID is final, so an updated alert also has its
                // schedule list written.
                SaveSchedules(alert);


            }
            catch (Exception exception)
            {
                // Helper failures arrive here already wrapped as DatabaseException. They are
                // logged a second time and replaced by a new exception with the SaveAlert code.
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.SaveAlert, "Error while saving alert to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Builds a numbered copy name from the stored description of alert id. Suffixes (1)
        /// through (100) are tried in order until the description-exists query finds no row.
        /// Example: for a stored name 'Stock alert (2)' where (1) and (2) are taken, the result is
        /// 'Stock alert (3)'.
        /// </summary>
        public string GetNewDescription(long id)
        {
            SQLiteCommand cmd = null;
            string result = string.Empty;
            string newDescription = string.Empty;

            try
            {

                cmd = CreateCommand(QueryHelper.GetDesc());
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                string desc = ExecuteScalar<string>(cmd);
                // Everything from the first '(' onward is cut, even when the name has other
                // brackets. For example, 'Sales (East) (1)' becomes 'Sales ', and the first
                // candidate is 'Sales (1)'. A null description makes Split throw, which surfaces
                // with the GetDescription code.
                string temp = desc.Split('(')[0];

                // If all 100 candidates already exist, the loop ends without a match and the
                // method returns result with its initial empty value.
                for (int i = 1; i <= 100; i++)
                {
                    newDescription = string.Format("{0} ({1})", temp.Trim(), i);

                    cmd = CreateCommand(QueryHelper.IsAlertDescriptionExist());
                    // The candidate is bound lower-cased, as IsAlertDescriptionExist also does, so
                    // both checks compare descriptions the same way.
                    AddInParameter(cmd, "@Description", DbType.String, newDescription.ToLower());


                    using (SQLiteDataReader reader = ExecuteReader(cmd))
                    {
                        if (!reader.HasRows)
                        {
                            // The returned name keeps the original casing; only the lookup used
                            // the lower-cased form.
                            result = newDescription;
                            break;
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetDescription, "Error while generating description to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Returns a short listing. Only id, description, document file, the enable and draft
        /// flags, trigger type and creation date are read, and no schedules are loaded. Other
        /// properties stay as a new EEmailAlert sets them.
        /// </summary>
        public List<EEmailAlert> List(int filterValue)
        {
            SQLiteCommand cmd = null;
            List<EEmailAlert> result = null;
            EEmailAlert alert = null;

            try
            {
                // Created before the query runs, so a query that returns no rows gives an empty
                // list, not null.
                result = new List<EEmailAlert>();
                cmd = CreateCommand(QueryHelper.ListAlerts(filterValue));
                // filterValue is used twice: it selects the query text and is bound as
                // @FilterValue.
                AddInParameter(cmd, "@FilterValue", DbType.Int32, filterValue);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        alert = new EEmailAlert();
                        alert.ID = GetValue<long>(reader, "ID");
                        alert.Description = GetValue<string>(reader, "Description");                         
                        alert.DocumentFile = GetValue<string>(reader, "DocumentFile");                        
                        alert.Enable = GetValue<bool>(reader, "Enable");
                        alert.IsDraft = GetValue<bool>(reader, "IsDraft");                        
                        alert.TriggerType = GetValue<TriggerType>(reader, "TriggerType");
                        alert.CreationDate = GetValue<DateTime>(reader, "CreationDate");

                        result.Add(alert);
                    }
                }


            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Reads every alert the ListAlerts query returns with almost all columns, then loads each
        /// alert's schedules. Unlike Get, it does not read Desc or attach the SMTP group.
        /// </summary>
        public List<EEmailAlert> List()
        {
            SQLiteCommand cmd = null;
            List<EEmailAlert> result = null;
            EEmailAlert alert = null;

            try
            {
                result = new List<EEmailAlert>();
                cmd = CreateCommand(QueryHelper.ListAlerts());
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        alert = new EEmailAlert();
                        alert.ID = GetValue<long>(reader, "ID");
                        alert.Description = GetValue<string>(reader, "Description");
                        alert.To = GetValue<string>(reader, "To");
                        alert.ReplyTo = GetValue<string>(reader, "ReplyTo");
                        alert.Cc = GetValue<string>(reader, "Cc");
                        alert.SMS = GetValue<string>(reader, "SMS");
                        alert.Subject = GetValue<string>(reader, "Subject");
                        alert.Attachment = GetValue<string>(reader, "Attachment");
                        alert.DocumentFile = GetValue<string>(reader, "DocumentFile");
                        alert.TriggerType = GetValue<TriggerType>(reader, "TriggerType");
                        alert.ScheduleType = GetValue<ScheduleType>(reader, "ScheduleType");
                        alert.SendEmailIndividually = GetValue<bool>(reader, "SendEmailIndividually");
                        alert.DataConfigurationID = GetValue<long>(reader, "DataConfigurationID");
                        alert.TemplateID = GetValue<long>(reader, "TemplateID");
                        alert.MaterialCenterCode = GetValue<string>(reader, "MaterialCenterCode");
                        alert.CompanyCode = GetValue<string>(reader, "CompanyCode");
                        alert.AccountCode = GetValue<string>(reader, "AccountCode");
                        alert.AccountByGroup = GetValue<bool>(reader, "AccountByGroup");
                        alert.ApplicationType = GetValue<ApplicationType>(reader, "ApplicationType");                        
                        alert.DatabaseStore = GetValue<string>(reader, "DatabaseStore");
                        alert.DatabaseType = GetValue<DatabaseType>(reader, "DatabaseType");
                        // Read as a nullable, so a NULL Limit, stored when the alert had none,
                        // comes back as null rather than 0.
                        alert.Limit = GetValue<double?>(reader, "Limit");
                        alert.StockQuantity = GetValue<StockQuantity>(reader, "StockQuantity");
                        alert.SalesAnalysis = GetValue<SalesAnalysis>(reader, "SalesAnalysis");
                        alert.AnalysisRange = GetValue<AnalysisRange>(reader, "AnalysisRange");

                        // Day and DayInterval are converted to text and parsed, so any numeric
                        // value whose text parses as an int is accepted. Text that does not parse
                        // makes int.Parse throw, and the whole listing fails as a
                        // DatabaseException.
                        alert.Day = int.Parse(GetValue<object>(reader, "Day").ToString());
                        alert.DayInterval = int.Parse(GetValue<object>(reader, "DayInterval").ToString());

                        alert.Enable = GetValue<bool>(reader, "Enable");
                        alert.PickDataEmail = GetValue<bool>(reader, "PickDataEmail");
                        alert.IsDraft = GetValue<bool>(reader, "IsDraft");
                        alert.TimePeriod = GetValue<bool>(reader, "TimePeriod");
                        alert.CreationDate = GetValue<DateTime>(reader, "CreationDate");
                        alert.Subtype = GetValue<AlertSubType>(reader, "AlertSubtype");
                        alert.Type = GetValue<AlertType>(reader, "Alerttype");
                        

                        alert.SendStatusCopy = GetValue<bool>(reader, "SendStatusCopy");
                        alert.StartDate = GetValue<DateTime>(reader, "StartDate");
                        alert.EndDate = GetValue<DateTime>(reader, "EndDate");

                        alert.SmtpGroupID = GetValue<long>(reader, "SmtpGroupID");
                        alert.SmsConfigurationID = GetValue<long>(reader, "SmsConfigurationID");

                        alert.ItemGroupCode = GetValue<long>(reader, "ItemGroupCode");
                        alert.ShowAmount = GetValue<bool>(reader, "ShowAmount");
                        alert.IncludePreviousFinancialYear = GetValue<bool>(reader, "IncludePreviousFinancialYear");
                        alert.SummaryOnly = GetValue<bool>(reader, "SummaryOnly");
                        // Runs while the outer reader is still open, so the schedule lookup
                        // happens between reads of alert rows. A failure there aborts the entire
                        // list.
                        alert.Schedules = ListSchedule(alert.ID, alert.IsDraft);
                        result.Add(alert);
                    }
                }


            }
            catch (Exception exception)
            {
                // Any failure in a row aborts the whole call, so no partial list is returned.
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Returns null when no row matches. If the query returns several rows, each one overwrites
        /// alert and the last is returned. Besides the columns List reads, it also fills Desc and
        /// the SMTP group.
        /// </summary>
        public EEmailAlert Get(long id, bool isDraft)
        {
            SQLiteCommand cmd = null;
            EEmailAlert alert = null;

            try
            {
                cmd = CreateCommand(QueryHelper.GetAlert(isDraft));
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        alert = new EEmailAlert();
                        alert.ID = GetValue<long>(reader, "ID");
                        alert.Description = GetValue<string>(reader, "Description");
                        alert.To = GetValue<string>(reader, "To");
                        alert.ReplyTo = GetValue<string>(reader, "ReplyTo");
                        alert.Cc = GetValue<string>(reader, "Cc");
                        alert.SMS = GetValue<string>(reader, "SMS");
                        alert.Subject = GetValue<string>(reader, "Subject");
                        alert.Attachment = GetValue<string>(reader, "Attachment");
                        alert.DocumentFile = GetValue<string>(reader, "DocumentFile");
                        alert.TriggerType = GetValue<TriggerType>(reader, "TriggerType");
                        alert.ScheduleType = GetValue<ScheduleType>(reader, "ScheduleType");
                        alert.SendEmailIndividually = GetValue<bool>(reader, "SendEmailIndividually");
                        alert.DataConfigurationID = GetValue<long>(reader, "DataConfigurationID");
                        alert.TemplateID = GetValue<long>(reader, "TemplateID");
                        alert.MaterialCenterCode = GetValue<string>(reader, "MaterialCenterCode");
                        alert.CompanyCode = GetValue<string>(reader, "CompanyCode");
                        alert.AccountCode = GetValue<string>(reader, "AccountCode");
                       alert.AccountByGroup = GetValue<bool>(reader, "AccountByGroup");
                        alert.ApplicationType = GetValue<ApplicationType>(reader, "ApplicationType");                        
                        alert.DatabaseStore = GetValue<string>(reader, "DatabaseStore");
                        alert.DatabaseType = GetValue<DatabaseType>(reader, "DatabaseType");
                        alert.Desc = GetValue<string>(reader, "Desc");
                        alert.Limit = GetValue<double?>(reader, "Limit");
                        alert.StockQuantity = GetValue<StockQuantity>(reader, "StockQuantity");
                        // Parsed through text in the same way as in List(), with the same failure
                        // on a value that is not numeric.
                        alert.Day = int.Parse(GetValue<object>(reader, "Day").ToString());
                        alert.DayInterval = int.Parse(GetValue<object>(reader, "DayInterval").ToString());
                        alert.Enable = GetValue<bool>(reader, "Enable");
                        alert.PickDataEmail = GetValue<bool>(reader, "PickDataEmail");
                        alert.IsDraft = GetValue<bool>(reader, "IsDraft");
                        alert.TimePeriod = GetValue<bool>(reader, "TimePeriod");
                        alert.CreationDate = GetValue<DateTime>(reader, "CreationDate");
                        alert.Subtype = GetValue<AlertSubType>(reader, "AlertSubtype");
                        alert.Type = GetValue<AlertType>(reader, "Alerttype");
                        alert.SalesAnalysis = GetValue<SalesAnalysis>(reader, "SalesAnalysis");
                        alert.AnalysisRange = GetValue<AnalysisRange>(reader, "AnalysisRange");

                        alert.SendStatusCopy = GetValue<bool>(reader, "SendStatusCopy");
                        alert.StartDate = GetValue<DateTime>(reader, "StartDate");
                        alert.EndDate = GetValue<DateTime>(reader, "EndDate");

                        alert.SmtpGroupID = GetValue<long>(reader, "SmtpGroupID");
                        alert.SmsConfigurationID = GetValue<long>(reader, "SmsConfigurationID");
                        alert.ItemGroupCode = GetValue<long>(reader, "ItemGroupCode");
                        alert.ShowAmount = GetValue<bool>(reader, "ShowAmount");
                        alert.IncludePreviousFinancialYear = GetValue<bool>(reader, "IncludePreviousFinancialYear");
                        alert.SummaryOnly = GetValue<bool>(reader, "SummaryOnly");
                        alert.Schedules = ListSchedule(alert.ID, alert.IsDraft);
                        // Passes false, so the group is loaded without its list of SMTP
                        // configurations.
                        alert.Group = GetSmtpGroup(alert.SmtpGroupID, false);

                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.GetEmailAlert, "Error while loading alert from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return alert;
        }

        /// <summary>
        /// Deletes the alert's schedules first and the alert row afterwards, both keyed by id and
        /// draft flag. If deleting the schedules throws, the alert row delete is never attempted.
        /// </summary>
        public void Delete(long id, bool isDraft)
        {
            SQLiteCommand cmd = null;
            try
            {
                DeleteSchedule(id, isDraft);


                cmd = CreateCommand(QueryHelper.DeleteAlert(isDraft));
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                ExecuteQuery(cmd);


            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.DeleteAlert, "Error while deleting alert from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Changes only the enable flag of one alert, chosen by id and draft flag. Unlike AddAlert
        /// and EditAlert, this binds the bool itself rather than 1 or 0.
        /// </summary>
        public void UpdateStatus(long id, bool isDraft, bool enabled)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.UpdateStatus(isDraft));
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                AddInParameter(cmd, "@Enable", DbType.Boolean, enabled);
                ExecuteQuery(cmd);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.UpdateStatus, "Error while updating status to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }


        /// <summary>
        /// Returns true when the query returns any row for the lower-cased description. A null desc
        /// throws from ToLower and is reported with the DescriptionExist code.
        /// </summary>
        public bool IsAlertDescriptionExist(string desc)
        {
            bool result = false;
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.IsAlertDescriptionExist());
                AddInParameter(cmd, "@Description", DbType.String, desc.ToLower());


                using (SQLiteDataReader reader = ExecuteReader(cmd))
                {
                    if (reader.HasRows)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.DescriptionExist, "Error while loading data description from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Writes only the document file name of one alert, using the update query chosen by the
        /// draft flag. No row count is examined here, so an id with no row raises no error.
        /// </summary>
        public void UpdateDocumentFile(long id, bool isDraft, string documentFile)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.UpdateDocumentFile(isDraft));
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                AddInParameter(cmd, "@documentFile", DbType.String, documentFile);
                ExecuteQuery(cmd);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException((int)DataExceptionCode.UpdateDocFile, "Error while updating document file to database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }


        }
    }
}
