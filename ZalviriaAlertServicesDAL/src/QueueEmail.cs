/*
 * Persists and reads an SQLite-backed outgoing alert queue: email To and Cc recipient rows keyed
 * by a queue detail ID, plus removal of those rows and of whole queue entries. Each data method
 * follows the same shape from DALBase: build a command from QueryHelper SQL, bind named
 * parameters, execute or read, and release the command in finally. Writes that touch several rows
 * (adding recipients, cancelling an entry) run inside one transaction whose success flag is handed
 * to EndTransaction. Any failure is logged and rethrown as a DatabaseException with a fixed code:
 * 1450 for loads, 1451 for saves, 1452 for deletes.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Alert.Common.Enumerations;
using System.Linq;
using SQLite = System.Data.SQLite;

namespace Zalviria.Alert.Services.DAL
{
    public class QueueEmail : DALBase
    {
        public QueueEmail()
        {

        }

        public void Dispose() { }

        /// <summary>
        /// Method to add to email to queue
        /// </summary>
        /// <param name="queues"></param>
        public void AddToEmailInQueue(long queueDetailID, List<EQueueEmailTo> queues)
        {
            SQLite.SQLiteCommand cmd = null;
            SQLite.SQLiteTransaction trans = null;
            // Stays false until every recipient row has executed, so EndTransaction in finally
            // receives false whenever the loop was cut short by an exception.
            bool transactionStatus = false;
            try
            {
                trans = BeginTransaction();
                // One command serves the whole batch and is rebound for each recipient; every row
                // gets the same queueDetailID, tying all of them to one queue entry.
                cmd = CreateCommand(QueryHelper.AddToEmailInQueue(), trans);
                // An empty list inserts nothing yet still sets the success flag; a null list fails
                // here and surfaces as DatabaseException 1451.
                foreach (var entity in queues)
                {
                    AddInParameter(cmd, "@Email", System.Data.DbType.String, entity.Email);
                    AddInParameter(cmd, "@Name", System.Data.DbType.String, entity.Name);
                    AddInParameter(cmd, "@Code", System.Data.DbType.String, entity.Code);
                    AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailID);
                    ExecuteQuery(cmd);
                }
                transactionStatus = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Callers receive only the code and message; the underlying exception details are
                // available only in the log.
                throw new DatabaseException(1451, "Error while saving queue to database.");
            }
            finally
            {
                // Both cleanup calls run on success and on failure, and cmd or trans may still be
                // null if BeginTransaction or CreateCommand threw.
                DropCommand(cmd);
                EndTransaction(trans, transactionStatus);
            }
        }

        /// <summary>
        /// Method to add ccemail in cc queue
        /// </summary>
        /// <param name="queues"></param>
        public void AddCcEmailInQueue(long queueDetailID, List<EQueueEmailCc> queues)
        {
            SQLite.SQLiteCommand cmd = null;
            SQLite.SQLiteTransaction trans = null;
            bool transactionStatus = false;
            try
            {
                trans = BeginTransaction();
                // Same batch pattern as AddToEmailInQueue, but Cc rows bind no Code parameter.
                cmd = CreateCommand(QueryHelper.AddCcEmailInQueue(), trans);
                foreach (var entity in queues)
                {
                    AddInParameter(cmd, "@Email", System.Data.DbType.String, entity.Email);
                    AddInParameter(cmd, "@Name", System.Data.DbType.String, entity.Name);
                    AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailID);
                    ExecuteQuery(cmd);
                }
                // Reached only after all Cc rows executed; an empty list also reaches it.
                transactionStatus = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1451, "Error while saving queue to database.");
            }
            finally
            {
                DropCommand(cmd);
                EndTransaction(trans, transactionStatus);
            }
        }

        /// <summary>
        /// Method to list to emails
        /// </summary>
        /// <returns></returns>
        public List<EQueueEmailTo> ListQueue()
        {
            SQLite.SQLiteCommand cmd = null;
            List<EQueueEmailTo> queues = null;
            EQueueEmailTo queue = null;
            string name = string.Empty;
            try
            {
                queues = new List<EQueueEmailTo>();
                queue = new EQueueEmailTo();
                cmd = CreateCommand(QueryHelper.ListAllQueue());
                // The reader is disposed by the using block before the sort runs and before
                // DropCommand releases the command.
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // A fresh entity per row keeps each list element independent of the
                        // others.
                        queue = new EQueueEmailTo();
                        queue.ID = GetValue<long>(reader, "ID");
                        queue.Email = GetValue<string>(reader, "Email");
                        name = GetValue<string>(reader, "Name");
                        // A display name is folded into Email rather than stored in Name: Name
                        // "Support" with Email "desk" becomes "Support [desk]"; a blank or
                        // whitespace-only name leaves the bare Email, and Name itself is never
                        // filled in this method.
                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            queue.Email = string.Format("{0} [{1}]", name, queue.Email);
                        }
                        queue.Description = GetValue<string>(reader, "Description");
                        queue.Subject = GetValue<string>(reader, "Subject");
                        // The subtype and type columns are read straight into the AlertSubType and
                        // AlertType enumerations through GetValue.
                        queue.AlertSubType = GetValue<AlertSubType>(reader, "AlertSubtype");
                        queue.AlertType = GetValue<AlertType>(reader, "Alerttype");
                        queue.QueueDetailID = GetValue<long>(reader, "QueueDetailID");
                        queues.Add(queue);
                    }
                }
                // Sorting happens in memory after reading, highest QueueDetailID first, e.g. 12,
                // 9, 9, 3; OrderByDescending is stable, so rows sharing a QueueDetailID keep the
                // order the reader returned them in.
                queues = queues.OrderByDescending(t => t.QueueDetailID).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1450, "Error while loading queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return queues;
        }

        /// <summary>
        /// Method to list emailqueue to send
        /// </summary>
        /// <returns></returns>
        public List<EQueueEmailTo> ListQueueTosSend(long queueDetailID)
        {
            SQLite.SQLiteCommand cmd = null;
            List<EQueueEmailTo> queues = null;
            EQueueEmailTo queue = null;
            try
            {
                queues = new List<EQueueEmailTo>();
                queue = new EQueueEmailTo();
                // Returns the To recipients of one queue entry with Name and Code kept as separate
                // fields, unlike ListQueue which merges the name into Email.
                cmd = CreateCommand(QueryHelper.ListEmailQueueToSend());
                AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.String, queueDetailID);
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        queue = new EQueueEmailTo();
                        queue.ID = GetValue<long>(reader, "ID");
                        queue.Email = GetValue<string>(reader, "Email");
                        queue.Name = GetValue<string>(reader, "Name");
                        queue.Code = GetValue<string>(reader, "Code");
                        // Each row carries its QueueDetailID, so a caller can check it against the
                        // requested entry.
                        queue.QueueDetailID = GetValue<long>(reader, "QueueDetailID");
                        queues.Add(queue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1450, "Error while loading queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return queues;
        }

        /// <summary>
        /// Method to list cc email queue
        /// </summary>
        /// <param name="queueDetailID"></param>
        /// <returns></returns>
        public List<EQueueEmailCc> ListQueueCcToSend(long queueDetailID)
        {
            SQLite.SQLiteCommand cmd = null;
            List<EQueueEmailCc> ccQueues = null;
            EQueueEmailCc ccQueue = null;
            try
            {
                ccQueues = new List<EQueueEmailCc>();
                ccQueue = new EQueueEmailCc();
                // Cc counterpart of ListQueueTosSend; Cc rows have no Code column to read.
                cmd = CreateCommand(QueryHelper.ListQueueCcSend());
                AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailID);
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        ccQueue = new EQueueEmailCc();
                        ccQueue.ID = GetValue<long>(reader, "ID");
                        ccQueue.Email = GetValue<string>(reader, "Email");
                        ccQueue.Name = GetValue<string>(reader, "Name");
                        ccQueue.QueueDetailID = GetValue<long>(reader, "QueueDetailID");
                        ccQueues.Add(ccQueue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1450, "Error while loading queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return ccQueues;
        }

        /// <summary>
        /// Method to delete queue
        /// </summary>
        /// <param name="ids"></param>
        public void DeleteQueue(List<long> ids, bool isCc)
        {
            SQLite.SQLiteCommand cmd = null;
            try
            {
                // The SQL is built from the id list and isCc, then the loop binds one parameter
                // per element named by its index, e.g. ids [7, 9] bind @ID0 = 7 and @ID1 = 9, so
                // the generated SQL and these bindings must agree on count and order.
                cmd = CreateCommand(QueryHelper.DeleteEmailQueue(ids, isCc));
                // A null list fails either in the query builder or at ids.Count and, being inside
                // the try, becomes DatabaseException 1452.
                for (int i = 0; i < ids.Count; i++)
                    AddInParameter(cmd, "@ID" + i, System.Data.DbType.Int64, ids[i]);
                // A single statement, run without a transaction.
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1452, "Error while deleting queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Method to delete email cc from queue
        /// </summary>
        /// <param name="queueDetailId"></param>
        public void DeleteEmailCCFromQueue(long queueDetailId)
        {
            SQLite.SQLiteCommand cmd = null;
            try
            {
                // Uses the same Cc delete query that Cancel runs, but here outside any
                // transaction; the ID goes both into the query builder and into the @QueueDetailID
                // binding.
                cmd = CreateCommand(QueryHelper.DeleteEmailCcFromQueue(queueDetailId));
                AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailId);
                ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1452, "Error while deleting queue from database.");
            }
            finally
            {
                DropCommand(cmd, true);
            }
        }

        /// <summary>
        /// Method to cancel 
        /// </summary>
        /// <param name="queueDetailId"></param>
        public void Cancel(AlertType type, long queueDetailId)
        {
            SQLite.SQLiteCommand cmd = null;
            SQLite.SQLiteTransaction trans = null;
            bool transactionStatus = false;
            try
            {
                // Every delete in this method shares one transaction, so a failure at any step
                // leaves transactionStatus false when EndTransaction runs.
                trans = BeginTransaction();
                // Email entries own Cc and To recipient rows; every other AlertType value takes
                // the SMS branch, including any value added to the enumeration later.
                if (type == AlertType.Email)
                {
                    cmd = CreateCommand(QueryHelper.DeleteEmailCcFromQueue(queueDetailId), trans);
                    AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailId);
                    ExecuteQuery(cmd);
                    cmd = CreateCommand(QueryHelper.DeleteEmailToFromQueue(queueDetailId), trans);
                    AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailId);
                    ExecuteQuery(cmd);
                }
                else
                {
                    cmd = CreateCommand(QueryHelper.DeleteSMSFromQueue(queueDetailId), trans);
                    AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailId);
                    ExecuteQuery(cmd);
                }
                // The queue detail row is removed last, after the recipient rows that point to it
                // through QueueDetailID.
                cmd = CreateCommand(QueryHelper.DeleteQueueDetail(queueDetailId), trans);
                AddInParameter(cmd, "@QueueDetailID", System.Data.DbType.Int64, queueDetailId);
                ExecuteQuery(cmd);
                transactionStatus = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(1452, "Error while deleting queue from database.");
            }
            finally
            {
                DropCommand(cmd);
                EndTransaction(trans, transactionStatus);
            }
        }
    }
}
