/*
 * Business-layer wrapper over the data-access history class: each public method opens a fresh
 * DAL.History in a using block, forwards its arguments unchanged and returns the DAL result.
 * Failures are logged through LogHelper before anything is thrown. A CommunicationException
 * propagates as the same object. Database and all other exceptions are replaced by a code-500
 * DatabaseException in the list overloads, or by a code-501 BusinessException in Clear, so the
 * underlying detail survives only in the log. No state is kept between calls except the disposed
 * flag, so the methods can be called in any order.
 */
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;

namespace Zalviria.BAR.Console.BAL
{
    public class History : BALBase
    {
        /// <summary>
        /// Makes the body of Dispose run only once however often it is called; base.Dispose is
        /// still reached on every call.
        /// </summary>
        bool disposed = false;

        public History()
        {

        }

        /// <summary>
        /// Dispose pattern override; the class holds no resources of its own, so it only sets the
        /// flag and delegates to BALBase.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // free managed resources
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        public List<EHistory> ListHistory(long backupId, ActionType action, QueueStatus queueStatus, System.DateTime startDate, System.DateTime endDate)
        {
            // Stays null only if the DAL itself returns null, because every catch clause below
            // throws rather than falling through to the return.
            List<EHistory> histories = null;

            try
            {
                // The using block disposes the data-access object even when the query throws,
                // before control reaches the catch clauses.
                using (DAL.History dalHistory = new DAL.History())
                {
                    histories = dalHistory.ListHistory(backupId, action, queueStatus, startDate, endDate);
                }
            }
            catch (CommunicationException ex)
            {
                // Communication failures are logged and rethrown as the same exception, so callers
                // can still tell them apart from the generic code-500 data errors below.
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // The caller receives only code 500 and a fixed message; the original database
                // error text is kept solely in the log entry written just before.
                throw new DatabaseException(500, "Error  listing history.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Any other exception type raised by the DAL is mapped to the same code-500
                // DatabaseException as a database failure.
                throw new DatabaseException(500, "Error  listing history.");
            }

            return histories;

        }

        /// <summary>
        /// Date-range-only overload; LoadDataBackgroundProcess calls it with the span from now to
        /// now plus one day.
        /// </summary>
        public List<EHistory> ListHistory(System.DateTime startDate, System.DateTime endDate)
        {
            List<EHistory> histories = null;

            try
            {
                using (DAL.History dalHistory = new DAL.History())
                {
                    histories = dalHistory.ListHistory(startDate, endDate);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }

            return histories;

        }

        public List<EHistory> ListHistory(ActionType action, System.DateTime startDate, System.DateTime endDate)
        {
            List<EHistory> histories = null;

            try
            {
                using (DAL.History dalHistory = new DAL.History())
                {
                    histories = dalHistory.ListHistory(action, startDate, endDate);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }

            return histories;

        }

        /// <summary>
        /// The id and set flag are passed straight to the DAL, which decides how they narrow the
        /// query.
        /// </summary>
        public List<EHistory> ListHistory(long id, bool set, ActionType action, System.DateTime startDate, System.DateTime endDate)
        {
            List<EHistory> histories = null;

            try
            {
                using (DAL.History dalHistory = new DAL.History())
                {
                    histories = dalHistory.ListHistory(id, set, action, startDate, endDate);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new DatabaseException(500, "Error  listing history.");
            }

            return histories;

        }

        /// <summary>
        /// Unlike the list overloads, database and other failures here surface as a
        /// BusinessException with code 501, not as a DatabaseException.
        /// </summary>
        public void Clear(ActionType action)
        {
            try
            {
                using (DAL.History dalHistory = new DAL.History())
                {
                    dalHistory.Clear(action);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(501, "Error deleting history.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(501, "Error deleting history.");
            }
        }
    }
}
