/*
 * Stores, lists and deletes the recipients linked to a queue-detail ID, and skips any recipient
 * that already has a matching row. Save opens one transaction and, for each recipient, asks
 * IsRecipientExist whether such a row is present. Only when none is found does Save create an
 * insert command and hand it to Add. List and Delete each run a single command keyed by the
 * queue-detail ID.
 */
using Zalviria.Alert.Services.Common.Entites;
using Zalviria.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlTypes;

namespace Zalviria.Alert.Services.DAL
{
    public class Receipient : DALBase
    {

        #region Constructor and Destructor

        public Receipient() : base() { }

        public void Dispose()
        {
        }

        #endregion

        #region Header methods

        /// <summary>
        /// Binds one recipient's values to a command the caller has already created on the
        /// transaction, then executes it. The command is not dropped here.
        /// </summary>
        private void Add(ERecipient recipient, SQLiteCommand cmd)
        {

            try
            {
                AddInParameter(cmd, "@Name", DbType.String, recipient.Name);
                AddInParameter(cmd, "@Email", DbType.String, recipient.Email);
                AddInParameter(cmd, "@Value", DbType.Double, recipient.Value);
                AddInParameter(cmd, "@Type", DbType.Byte, recipient.Type);
                AddInParameter(cmd, "@Description", DbType.String, recipient.Description);
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, recipient.QueueDetailID);

                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1700, "Error while saving recipient to databse.");
            }
        }

        /// <summary>
        /// The cmd argument is replaced by a new command on the given transaction, so the value
        /// passed in is never used. Only name, description, email and queue-detail ID are bound for
        /// the check. Value and Type play no part, so a recipient that differs only in those fields
        /// counts as a match and is not inserted.
        /// </summary>
        private bool IsRecipientExist(SQLiteCommand cmd, SQLiteTransaction trans, ERecipient recipient)
        {
            bool isExists = false;
            try
            {
                cmd = CreateCommand(QueryHelper.IsReceipientExists(), trans);
                AddInParameter(cmd, "@Name", DbType.String, recipient.Name);
                AddInParameter(cmd, "@Description", DbType.String, recipient.Description);
                AddInParameter(cmd, "@Email", DbType.String, recipient.Email);
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, recipient.QueueDetailID);

                using (SQLiteDataReader dr = ExecuteReader(cmd))
                {
                    if (dr.HasRows)
                    {
                        isExists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Failures here are reported as code 1202 with a contact message. Save then logs
                // them again and rethrows them as 1700.
                throw new Win.Core.Exceptions.DatabaseException(1202, "Error while loading contact from database.");
            }
            return isExists;
        }
        #endregion
        #region Methods

        /// <summary>
        /// result is set only after every recipient has been checked and, where new, inserted, so
        /// any failure leaves it false for EndTransaction. An empty list ends the transaction with
        /// true after doing nothing, while a null list throws and becomes 1700.
        /// </summary>
        public void Save(List<ERecipient> recipients)
        {
            SQLiteCommand cmd = null;
            SQLiteTransaction trans = null;
            Boolean result = false;
            try
            {
                trans = BeginTransaction();
                foreach (ERecipient recipient in recipients)
                {
                    if (!IsRecipientExist(cmd, trans, recipient))
                    {
                        cmd = CreateCommand(QueryHelper.SaveRecipient(), trans);
                        Add(recipient, cmd);
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1700, "Error while saving recipient to databse.");
            }
            finally
            {
                DropCommand(cmd, false);
                EndTransaction(trans, result, true);
            }
        }

        public List<ERecipient> List(Int64 queueDetailID)
        {
            SQLiteCommand cmd = null;
            List<ERecipient> recipients = null;
            ERecipient recipient = null;
            try
            {
                recipients = new List<ERecipient>();
                cmd = CreateCommand(QueryHelper.ListRecipient());
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, queueDetailID);
                using (SQLiteDataReader dr = ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        recipient = new ERecipient();
                        recipient.Name = this.GetValue<String>(dr, "Name");
                        recipient.Email = this.GetValue<String>(dr, "Email");
                        recipient.Value = this.GetValue<Double>(dr, "Value");
                        recipient.Description = this.GetValue<String>(dr, "Description");
                        // Type is read back as AlertSubType, while Add binds it with DbType.Byte.
                        recipient.Type = this.GetValue<Zalviria.Alert.Common.Enumerations.AlertSubType>(dr, "Type");
                        recipient.QueueDetailID = this.GetValue<Int64>(dr, "QueueDetailID");
                        recipients.Add(recipient);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1701, "Error while loading recipient from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return recipients;
        }


        public void Delete(Int64 queueDetailID)
        {
            SQLiteCommand cmd = null;
            try
            {
                cmd = CreateCommand(QueryHelper.DeleteRecipient());
                // Only the queue-detail ID is bound, so the filter in QueryHelper.DeleteRecipient
                // decides which rows go.
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, queueDetailID);
                ExecuteQuery(cmd);

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1702, "Error while deleting recipient from database.");
            }
            finally
            {
                DropCommand(cmd, true);

            }
        }

        #endregion
    }
}
