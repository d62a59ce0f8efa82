/*
 * Stores and loads alert queue entries in a SQLite database: a header row plus its To and Cc email
 * lists and its SMS list. Save inserts the header through SaveQueueDetail, then passes the
 * returned ID to the private SaveQueue overloads, and each overload opens its own QueueEmail or
 * QueueSms object. List reads every header row the list query returns and fills in its SMTP group,
 * data and SMS configurations and recipient lists through short-lived helper DAL objects. Only
 * after all rows are read does it set each loaded entry's status to Sending. Failures are logged
 * and rethrown as numbered exceptions, so callers see the wrapper rather than the SQLite error.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Zalviria.Alert.Services.DAL
{
    /// <summary>
    /// Most methods build a fresh command from QueryHelper text and release it with DropCommand in
    /// a finally block, so no command is held between calls.
    /// </summary>
    public class QueueDetail : DALBase
    {
        #region Constructor and Destructor
        public QueueDetail()
            : base()
        {
        }

        public void Dispose()
        {
        }
        #endregion

        #region Header methods
        /// <summary>
        /// Inserts the header row and returns the scalar the insert statement yields, which Save
        /// then uses as the link for every child row. On failure the exception is logged and
        /// replaced by DatabaseException 1451, so a failed call never returns an id.
        /// </summary>
        public Int64 SaveQueueDetail(EQueueDetail queueDetail)
        {
            SQLiteCommand cmd = null;
            Int64 id = 0;
            try
            {
                cmd = this.CreateCommand(QueryHelper.AddQueueDetail());
                this.AddInParameter(cmd, "@AlertSubtype", DbType.Byte, queueDetail.AlertSubtype);
                this.AddInParameter(cmd, "@Alerttype", DbType.Byte, queueDetail.AlertType);
                this.AddInParameter(cmd, "@AlertID", DbType.Int64, queueDetail.AlertID);
                // Parameters are bound by name, so this spelling must match the placeholder in the
                // QueryHelper.AddQueueDetail statement exactly. Renaming only one side breaks the
                // insert.
                this.AddInParameter(cmd, "@Attachnent", DbType.String, queueDetail.Attachment);
                this.AddInParameter(cmd, "@CompanyCode", DbType.String, queueDetail.CompanyCode);
                this.AddInParameter(cmd, "@Subject", DbType.String, queueDetail.Subject);
                this.AddInParameter(cmd, "@Message", DbType.String, queueDetail.Message);
                this.AddInParameter(cmd, "@ReplyTo", DbType.String, queueDetail.ReplyTo);
                this.AddInParameter(cmd, "@SMS", DbType.String, queueDetail.SMS);
                this.AddInParameter(cmd, "@DocumentImage", DbType.String, queueDetail.DocumentImage);
                this.AddInParameter(cmd, "@Description", DbType.String, queueDetail.Description);
                this.AddInParameter(cmd, "@DataConfigurationID", DbType.Int64, queueDetail.DataConfigurationID);
                this.AddInParameter(cmd, "@SmsConfigurationID", DbType.Int64, queueDetail.SmsConfigurationID);
                this.AddInParameter(cmd, "@IsAccountGroup", DbType.Boolean, queueDetail.IsAccountGroup);
                // ShowAmount is sent as the integer 1 or 0 rather than as the bool the
                // neighbouring Boolean parameters receive; List reads it back with GetValue<bool>.
                this.AddInParameter(cmd, "@ShowAmount", DbType.Boolean, queueDetail.ShowAmount ? 1 : 0);
                this.AddInParameter(cmd, "@SmtpGroupID", DbType.Int64, queueDetail.SmtpGroupID);
                this.AddInParameter(cmd, "@MaterialCenterCode", DbType.String, queueDetail.MaterialCenterCode);
                this.AddInParameter(cmd, "@ItemGroupCode", DbType.Int64, queueDetail.ItemGroupCode);
                // A missing Limit is written as DBNull.Value so the column holds NULL, and List
                // reads the column as double? so it can carry that null.
                if (queueDetail.Limit == null)
                    this.AddInParameter(cmd, "@Limit", DbType.Double, DBNull.Value);
                else
                    this.AddInParameter(cmd, "@Limit", DbType.Double, queueDetail.Limit);
                this.AddInParameter(cmd, "@IncludePreviousFinancialYear", DbType.Boolean, queueDetail.IncludePreviousFinancialYear);
                this.AddInParameter(cmd, "@SummaryOnly", DbType.Boolean, queueDetail.SummaryOnly);
                this.AddInParameter(cmd, "@StockQuantity", DbType.Byte, queueDetail.StockQuantity);
                this.AddInParameter(cmd, "@Day", DbType.Int32, queueDetail.Day);
                this.AddInParameter(cmd, "@DayInterval", DbType.Int32, queueDetail.DayInterval);
                this.AddInParameter(cmd, "@PickDataEmail", DbType.Boolean, queueDetail.PickDataEmail);
                this.AddInParameter(cmd, "@QueueDate", DbType.DateTime, queueDetail.QueueDate);
                this.AddInParameter(cmd, "@AnalysisRange", DbType.Byte, queueDetail.AnalysisRange);
                this.AddInParameter(cmd, "@QueueStatus", DbType.Byte, queueDetail.QueueStatus);
                this.AddInParameter(cmd, "@SalesAnalysis", DbType.Byte, queueDetail.SalesAnalysis);
                this.AddInParameter(cmd, "@SendEmailIndividually", DbType.Boolean, queueDetail.SendEmailIndividually);
                this.AddInParameter(cmd, "@SendStatusCopy", DbType.Boolean, queueDetail.SendStatusCopy);

                id = this.ExecuteScalar<Int64>(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1451, "Error while saving queue to database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
            return id;
        }

        /// <summary>
        /// The overload is chosen by the list's element type. Each overload creates and disposes a
        /// separate DAL instance, so each child list is written through its own object.
        /// </summary>
        private void SaveQueue(Int64 queueDetailID,List<EQueueEmailTo> queues)
        {
            using (QueueEmail queueEmail = new QueueEmail())
            {
                queueEmail.AddToEmailInQueue(queueDetailID, queues);
            }
        }
        private void SaveQueue(Int64 queueDetailID, List<EQueueEmailCc> queues)
        {
            using (QueueEmail queueEmail = new QueueEmail())
            {
                queueEmail.AddCcEmailInQueue(queueDetailID, queues);
            }

        }
        private void SaveQueue(Int64 queueDetailID,List<EQueueSms> queues)
        {
            using (QueueSms queueSms = new QueueSms())
            {
                queueSms.AddSmsQueue(queueDetailID, queues);
            }
        }

        /// <summary>
        /// Each of these loaders and getters wraps one call on a new DAL object in a using block
        /// and returns whatever that call gives, so a null or empty result passes straight through
        /// to List.
        /// </summary>
        private List<EQueueEmailTo> ListQueueTosSend(Int64 queueDetailID)
        {
            List<EQueueEmailTo> emails = null;
            using (QueueEmail queueEmail = new QueueEmail())
            {
                emails = queueEmail.ListQueueTosSend(queueDetailID);
            }
            return emails;
        }
        private List<EQueueEmailCc> ListQueueCcToSend(Int64 queueDetailID)
        {
            List<EQueueEmailCc> emails = null;
            using (QueueEmail queueEmail = new QueueEmail())
            {
                emails = queueEmail.ListQueueCcToSend(queueDetailID);
            }
            return emails;
        }
        private List<EQueueSms> ListQueueSmsToSend(Int64 queueDetailID)
        {
            List<EQueueSms> queueSMSs = null;
            using (QueueSms queueSms = new QueueSms())
            {
                queueSMSs = queueSms.ListSmsQueueToSend(queueDetailID);
            }
            return queueSMSs;
        }
        private ESmtpGroup GetSmtpGroup(Int64 groupID)
        {
            ESmtpGroup group = null;
            using (SmtpGroup smtpGroup = new SmtpGroup())
            {
                group = smtpGroup.GetGroupWithSmtpConfigurations(groupID);
            }
            return group;
        }

        private EDataConfiguration GetDataConfiguration(Int64 dataConfigurationID)
        {
            EDataConfiguration dataConfiguration = null;
            using (DataConfiguration dConfig = new DataConfiguration())
            {
                dataConfiguration = dConfig.Get(dataConfigurationID);
            }
            return dataConfiguration;
        }

        private ESmsConfiguration GetSmsConfiguration(Int64 smsConfigurationID)
        {
            ESmsConfiguration smsConfiguration = null;
            using (SmsConfiguration smsConfig = new SmsConfiguration())
            {
                smsConfiguration = smsConfig.Get(smsConfigurationID);
            }
            return smsConfiguration;
        }

        /// <summary>
        /// Sets one entry's status, with the enum bound as DbType.Byte. List calls this once for
        /// each entry it has loaded.
        /// </summary>
        public void UpdateStatus(Int64 queueDetailID, QueueStatus status)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = this.CreateCommand(QueryHelper.UpdateQueueDetailStatus());
                this.AddInParameter(cmd, "@ID", DbType.Int64, queueDetailID);
                this.AddInParameter(cmd, "@Status", DbType.Byte, status);
                this.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1653, "Error while updating queue detail status to database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Runs QueryHelper.UpdateStatusSendingToPending with no parameters, so that statement
        /// alone decides which rows change. It shares error code 1653 with the single-row overload,
        /// so only the log shows which one failed.
        /// </summary>
        public void UpdateStatus()
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = this.CreateCommand(QueryHelper.UpdateStatusSendingToPending());
                this.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1653, "Error while updating queue detail status to database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Order matters here: the header must be inserted first, because its ID is the only link
        /// passed to the To, Cc and SMS saves. A failure in any step, including one already wrapped
        /// as 1451, is logged again and rethrown as 1651, so the earlier code is visible only in
        /// the log.
        /// </summary>
        public Int64 Save(EQueueDetail queueDetail)
        {
            try
            {
                Int64 queueDetailID = SaveQueueDetail(queueDetail);
                this.SaveQueue(queueDetailID, queueDetail.EmailsTo);
                this.SaveQueue(queueDetailID, queueDetail.EmailsCc);
                this.SaveQueue(queueDetailID, queueDetail.QueueSMS);
                return queueDetailID;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1651, "Error while saving queue detail to database.");
            }
        }

        public List<EQueueDetail> List()
        {
            SQLiteCommand cmd = null;
            List<EQueueDetail> queueDetails = null;
            EQueueDetail queueDetail = null;
            try
            {
                queueDetails = new List<EQueueDetail>();
                cmd = this.CreateCommand(QueryHelper.ListQueueDetail());
                // The related-data lookups below run on separate DAL objects while this reader is
                // still open, so each row costs six extra queries. The Sending updates wait until
                // the reader is closed.
                using (SQLiteDataReader dr = this.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        queueDetail = new EQueueDetail();
                        queueDetail.ID = this.GetValue<Int64>(dr, "ID");
                        queueDetail.SmtpGroupID = this.GetValue<Int64>(dr, "SmtpGroupID");
                        queueDetail.AlertSubtype = this.GetValue<AlertSubType>(dr, "AlertSubtype");
                        queueDetail.AlertType = this.GetValue<AlertType>(dr, "Alerttype");
                        queueDetail.Attachment = this.GetValue<string>(dr, "Attachment");
                        queueDetail.CompanyCode = this.GetValue<string>(dr, "CompanyCode");
                        queueDetail.DataConfigurationID = this.GetValue<Int64>(dr, "DataConfigurationID");
                        queueDetail.Description = this.GetValue<string>(dr, "Description");
                        queueDetail.DocumentImage = this.GetValue<string>(dr, "DocumentImage");
                        queueDetail.IsAccountGroup = this.GetValue<bool>(dr, "IsAccountGroup");
                        queueDetail.Limit = this.GetValue<double?>(dr, "Limit");
                        queueDetail.StockQuantity = this.GetValue<StockQuantity>(dr, "StockQuantity");
                        // Day is read as an object and parsed from its text, so any numeric type
                        // the provider returns becomes an Int32. For example, a stored 7 read as
                        // Int64 turns into "7" and then 7. A value outside the Int32 range throws
                        // and surfaces as DatabaseException 1650.
                        queueDetail.Day = Int32.Parse(this.GetValue<object>(dr, "Day").ToString());
                        queueDetail.DayInterval = Int32.Parse(this.GetValue<object>(dr, "DayInterval").ToString());
                        queueDetail.Subject = this.GetValue<string>(dr, "Subject");
                        queueDetail.Message = this.GetValue<string>(dr, "Message");
                        queueDetail.ReplyTo = this.GetValue<string>(dr, "ReplyTo");
                        queueDetail.SMS = this.GetValue<string>(dr, "SMS");
                        queueDetail.PickDataEmail = this.GetValue<bool>(dr, "PickDataEmail");
                        queueDetail.QueueDate = this.GetValue<DateTime>(dr, "QueueDate");
                        queueDetail.QueueStatus = this.GetValue<QueueStatus>(dr, "QueueStatus");
                        queueDetail.SalesAnalysis = this.GetValue<SalesAnalysis>(dr, "SalesAnalysis");
                        queueDetail.AnalysisRange = this.GetValue<AnalysisRange>(dr, "AnalysisRange");
                        queueDetail.SendEmailIndividually = this.GetValue<bool>(dr, "SendEmailIndividually");
                        queueDetail.SendStatusCopy = this.GetValue<bool>(dr, "SendStatusCopy");
                        queueDetail.SmtpGroupID = this.GetValue<Int64>(dr, "SmtpGroupID");
                        queueDetail.AlertID = this.GetValue<Int64>(dr, "AlertID");
                        queueDetail.MaterialCenterCode = this.GetValue<string>(dr, "MaterialCenterCode");
                        queueDetail.SmsConfigurationID = this.GetValue<Int64>(dr, "SmsConfigurationID");
                        queueDetail.ItemGroupCode = this.GetValue<Int64>(dr, "ItemGroupCode");
                        queueDetail.ShowAmount = this.GetValue<bool>(dr, "ShowAmount");
                        queueDetail.IncludePreviousFinancialYear = this.GetValue<bool>(dr, "IncludePreviousFinancialYear");
                        queueDetail.SummaryOnly = this.GetValue<bool>(dr, "SummaryOnly");
                        // These lookups use the IDs just read, so the ID fields must be assigned
                        // above this point.
                        queueDetail.SmtpGroup = this.GetSmtpGroup(queueDetail.SmtpGroupID);
                        queueDetail.DataConfiguration = this.GetDataConfiguration(queueDetail.DataConfigurationID);
                        queueDetail.SmsConfiguration = this.GetSmsConfiguration(queueDetail.SmsConfigurationID);
                        queueDetail.EmailsTo = this.ListQueueTosSend(queueDetail.ID);
                        queueDetail.EmailsCc = this.ListQueueCcToSend(queueDetail.ID);
                        queueDetail.QueueSMS = this.ListQueueSmsToSend(queueDetail.ID);
                        queueDetails.Add(queueDetail);
                    }
                }
                // Statuses change only after every row has loaded, so if any lookup throws, no
                // entry from this call is marked Sending. If one UpdateStatus call fails, the
                // entries updated before it stay Sending and the whole call rethrows its 1653 as
                // 1650.
                foreach (EQueueDetail qDetail in queueDetails)
                {
                    this.UpdateStatus(qDetail.ID, QueueStatus.Sending);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1650, "Error while loading queue detail from database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
            return queueDetails;
        }

        /// <summary>
        /// Returns true when the query yields no rows and false when it yields any. Only the
        /// presence of rows is checked, never their content.
        /// </summary>
        public Boolean IsEmailToQueueEmpty(Int64 id)
        {
            SQLiteCommand cmd = null;
            bool isExists = true;
            try
            {
                // The ID is bound as @QueueDetailID.
                cmd = this.CreateCommand(QueryHelper.IsQueueEmailToEmpty(id));
                this.AddInParameter(cmd, "@QueueDetailID", DbType.Int64, id);
                using (SQLiteDataReader dr = this.ExecuteReader(cmd))
                {
                    if (dr.HasRows)
                        isExists = false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1650, "Error while loading queue detail from database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
            return isExists;
        }

        public void Delete(Int64 id)
        {
            SQLiteCommand cmd = null;
            try
            {
                // The ID is both passed to QueryHelper.DeleteQueueDetail and bound as
                // @QueueDetailID, so that statement decides which rows are removed.
                cmd = this.CreateCommand(QueryHelper.DeleteQueueDetail(id));
                this.AddInParameter(cmd, "@QueueDetailID", DbType.Int64, id);
                this.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1652, "Error while deleting queue detail from database.");
            }
            finally
            {
                this.DropCommand(cmd, true);
            }
        }

        #endregion
        /// <summary>
        /// Check whether the queue's status report has been sent or not
        /// </summary>
        public bool IsStatusCopySent(Int64 id)
        {
            // The result starts true and turns false when the query returns any row, so an empty
            // result means true. The DatabaseException and general catch paths both end as
            // BusinessException 450, so callers of this method handle that type rather than
            // DatabaseException.
            bool isExists = true;
            SQLiteCommand cmd = null;
            try
            {
                cmd = this.CreateCommand(QueryHelper.IsStatusCopySent(id));
                this.AddInParameter(cmd, "@QueueDetailID", DbType.Int64, id);
                using (SQLiteDataReader dr = this.ExecuteReader(cmd))
                {
                    if (dr.HasRows)
                        isExists = false;
                }
            }
            catch (Win.Core.Exceptions.DatabaseException dbe)
            {
                LogHelper.WriteLog(dbe);
                throw new Win.Core.Exceptions.BusinessException(450, "Error while loading queue.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(450, "Error while loading queue.");
            }
            return isExists;
        }
    }
}
