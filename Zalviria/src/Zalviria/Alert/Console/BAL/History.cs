/*
 * Loads and clears alert history through the data-layer History class, opening and disposing a new
 * data-layer object on each call. Communication failures are logged and rethrown unchanged.
 * Database failures and any other failures are logged and replaced by a BusinessException with a
 * fixed message: code 501 for loading, 502 for clearing.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;

namespace Zalviria.Alert.Console.BAL
{
    /// <summary>
    /// Business wrapper over the data-layer history; errors map to codes 501 and 502.
    /// </summary>
    public class History : BALBase, IDisposable
    {
        /// <summary>
        /// Passes both dates unchanged to the data layer and returns its list as is.
        /// </summary>
        public List<EHistory> List(DateTime fromDate, DateTime toDate)
        {
            List<EHistory> result = null;
            try
            {
                // The using block disposes the data-layer object even when the call throws.
                using (var dal = new DAL.History())
                {
                    result = dal.List(fromDate, toDate);
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                // Communication errors reach the caller unchanged, not as a BusinessException.
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // The database error's detail survives only in the log; the caller sees code 501
                // and the fixed message.
                throw new Win.Core.Exceptions.BusinessException(501, "Error while loading history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(501, "Error while loading history.");
            }
            return result;
        }

        /// <summary>
        /// Clearing is delegated entirely to the data layer; the selection of what gets removed is
        /// not made here.
        /// </summary>
        public void Clear()
        {
            try
            {
                using (var dal = new DAL.History())
                {
                    dal.Clear();
                }
            }
            catch (Win.Core.Exceptions.CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // Same mapping as in List, but with code 502.
                throw new Win.Core.Exceptions.BusinessException(502, "Error while deleting history.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(502, "Error while deleting history.");
            }
        }
    }
}
