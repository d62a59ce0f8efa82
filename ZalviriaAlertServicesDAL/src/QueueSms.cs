/*
 * Writes, lists and deletes the SMS recipients attached to a queue entry. It also reports true
 * from IsQueuedSMSSent when that query returns no rows. AddSmsQueue inserts a whole list inside
 * one transaction, and each other method runs a single command.
 */
using Zalviria.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Zalviria.Alert.Common.Entites;

namespace Zalviria.Alert.Services.DAL
{
    public class QueueSms:DALBase
    {
        #region Constructor and Destructor

        public QueueSms() : base()
        { }

        public void Dispose()
        {
        }

        #endregion

        #region Header Methods
        /// <summary>
        /// All recipients go in under one transaction on one reused command, each tagged with the
        /// same queueDetailID. An empty list inserts nothing and still ends with result true. A
        /// null list throws inside the try and is rethrown as DatabaseException 1751.
        /// </summary>
        public void AddSmsQueue(Int64 queueDetailID, List<EQueueSms> queues)
        {
            SQLiteCommand cmd = null;
            SQLiteTransaction trans=null;
            bool result = false;
            try
            {
                trans = BeginTransaction();
                cmd = CreateCommand(QueryHelper.AddSmsQueue(),trans);
                foreach (EQueueSms queue in queues)
                {
                    AddInParameter(cmd, "@Mobile", DbType.String, queue.Mobile);
                    AddInParameter(cmd, "@Name", DbType.String, queue.Name);
                    AddInParameter(cmd, "@Code", DbType.String, queue.Code);
                    AddInParameter(cmd, "@QueueDetailID", DbType.Int64, queueDetailID);

                    ExecuteQuery(cmd);
                }
                // result becomes true only after the loop finishes, so EndTransaction receives
                // false whenever any insert throws.
                result = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1751, "Error while saving SMS queue to database.");
            }
            finally
            {
                // Inside a transaction the command is dropped with false and the transaction is
                // ended afterwards, the same pairing Receipient.Save uses.
                DropCommand(cmd, false);
                EndTransaction(trans, result, true);
            }
        }

        /// <summary>
        /// Returns an empty list rather than null when the entry has no SMS rows, and each row
        /// becomes a new EQueueSms.
        /// </summary>
        public List<EQueueSms> ListSmsQueueToSend(Int64 queueDetailID)
        {
            SQLiteCommand cmd = null;
            List<EQueueSms> queues = null;
            EQueueSms queue = null;
            try
            {
                queues = new List<EQueueSms>();
                queue = new EQueueSms();
                cmd = CreateCommand(QueryHelper.ListSMSQueueToSend());
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, queueDetailID); 
                using (SQLiteDataReader dr = ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        queue = new EQueueSms();
                        queue.ID = GetValue<Int64>(dr, "ID");
                        queue.Mobile = GetValue<String>(dr, "Mobile");
                        queue.Name = GetValue<String>(dr, "Name");
                        queue.Code = GetValue<String>(dr, "Code");
                        queue.QueueDetailID = GetValue<Int64>(dr, "QueueDetailID");
                        queues.Add(queue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1750, "Error while loading SMS queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return queues;
        }

        public void DeleteSmsQueue(Int64 id)
        {
            SQLiteCommand cmd = null;
            try
            {
                // The ID goes both into the query text builder and into the bound @ID parameter.
                cmd = CreateCommand(QueryHelper.DeleteSmsQueue(id));
                AddInParameter(cmd, "@ID", DbType.Int64, id);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.DatabaseException(1752, "Error while deleting SMS queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Check whether the queue is sent or not
        /// </summary>
        public Boolean IsQueuedSMSSent(Int64 id)
        {
            SQLiteCommand cmd = null;
            bool isExists = true;
            try
            {
                // True means the query returned no rows for this queue-detail ID. Failures reuse
                // code 1650 and the queue-detail message, so only the log tells this call apart
                // from QueueDetail's loaders.
                cmd = CreateCommand(QueryHelper.IsQueuedSMSSent(id));
                AddInParameter(cmd, "@QueueDetailID", DbType.Int64, id);
                using (SQLiteDataReader dr = ExecuteReader(cmd))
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
                DropCommand(cmd, true);
            }
            return isExists;
        }

        #endregion
    }
}
