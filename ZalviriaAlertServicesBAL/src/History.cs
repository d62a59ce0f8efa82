/*
 * Business-layer access to history records: it saves one entry, lists entries between two dates,
 * clears history, and fetches one entry by email and queue detail ID. Each method creates a
 * DAL.History in a using block, makes a single call and disposes it, and the class keeps no state.
 * Failures are logged through LogHelper and rethrown as BusinessException 351 for saving, 352 for
 * loading and 353 for clearing.
 */
using System;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Services.DAL;
using Zalviria.Logging;

namespace Zalviria.Alert.Services.BAL
{
    public class History : IDisposable
    {
        #region "Constructor"
        public History()
        {
        }

        public void Dispose()
        {
        }
        #endregion
        #region "Method"
        public void Save(EHistory history)
        {
            try
            {
                using (DAL.History historyDAL = new DAL.History())
                {
                    historyDAL.Save(history);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(351, "Error while saving history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(351, "Error while saving history.");
            }
        }

        /// <summary>
        /// The date range is forwarded unchanged; the DAL decides whether the bounds are inclusive
        /// and what happens when fromDate is after toDate.
        /// </summary>
        public System.Collections.Generic.List<EHistory> List(DateTime fromDate, DateTime toDate)
        {
            System.Collections.Generic.List<EHistory> histories = null;
            try
            {
                using (DAL.History historyDAL = new DAL.History())
                {
                    histories = historyDAL.List(fromDate, toDate);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(352, "Error while loading history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(352, "Error while loading history.");
            }
            return histories;
        }
        /// <summary>
        /// Takes no filter, so the DAL Clear call alone decides what is removed; failures map to
        /// code 353.
        /// </summary>
        public void Clear()
        {
            try
            {
                using (DAL.History historyDAL = new DAL.History())
                {
                    historyDAL.Clear();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(353, "Error while deleteing history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(353, "Error while deleteing history.");
            }
        }

        /// <summary>
        /// Looks up an entry by the pair of email and queue detail ID. It returns null only when
        /// the DAL returns null, since errors throw code 352, the same code List uses.
        /// </summary>
        public EHistory Get(string email, long queueDetailID)
        {
            EHistory history = null;
            try
            {
                using (DAL.History historyDAL = new DAL.History())
                {
                    history = historyDAL.Get(email, queueDetailID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(352, "Error while loading history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(352, "Error while loading history.");
            }
            return history;
        }
        #endregion
    }
}
