/*
 * Wraps the data-layer SMTP usage class for business callers: each public method creates a new
 * DAL.SmtpUsage inside a using block, makes one call on it and disposes it before returning.
 * History reads and the daily and hourly sent-mail counts are loads, while Add records one usage
 * for an SMTP ID. The two counts pass the current local time to the data layer at the moment of
 * the call. Any failure, database or otherwise, is logged and replaced by a BusinessException
 * carrying code 500 for loads or 501 for the save, so callers handle a single exception type. The
 * class keeps no state between calls.
 */
namespace Zalviria.Alert.Services.BAL
{

    #region Imports

    using System;
    using System.Collections.Generic;
    using Zalviria.Alert.Common.Entites;
    using Zalviria.Alert.Services.DAL;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using DAL;

    #endregion

    /// <summary>
    /// Class to manage SMTP Usages
    /// </summary>
    public class SmtpUsage : IDisposable
    {

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SmtpUsage()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// dispose function
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Function to get SMTP Usages
        /// </summary>
        /// <param name="smtpID">SMTP ID</param>
        /// <param name="fromDate">From date</param>
        /// <param name="toDate">To date</param>
        /// <returns>Returns SMTP Usage List</returns>
        public List<ESmtpUsages> List(long smtpID, DateTime fromDate, DateTime toDate)
        {
            // This value reaches the return only after the data call has completed, because both
            // catch blocks throw, so a null result comes from the data layer and never from a
            // failure.
            List<ESmtpUsages> smtpUsages = null;
            try
            {
                // A new data object per call carries nothing between calls, and the using block
                // disposes it even when List throws, before either catch handler runs.
                using (DAL.SmtpUsage obj = new DAL.SmtpUsage())
                {
                    smtpUsages = obj.List(smtpID, fromDate, toDate);
                }
            }
            catch (DatabaseException e)
            {
                // The DatabaseException handler has to stay ahead of the general one, which would
                // otherwise catch it first. Both log the original and throw code 500 without
                // attaching it as an inner exception, so its details survive only in the log.
                LogHelper.WriteLog(e);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }

            return smtpUsages;
        }

        /// <summary>
        /// Function to save SMTP usage
        /// </summary>
        /// <param name="smtpID">SMTP ID</param>
        public void Add(long smtpID)
        {
            try
            {
                using (DAL.SmtpUsage obj = new DAL.SmtpUsage())
                {
                    obj.Add(smtpID);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                // Saving uses code 501, apart from the 500 used by every load in this class, so
                // callers can tell a failed write from a failed read.
                throw new Win.Core.Exceptions.BusinessException(501, "Error while saving SMTP usage.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(501, "Error while saving SMTP usage.");
            }
        }

        /// <summary>
        /// Function to get daily sent mail count
        /// </summary>
        /// <param name="smtpID">SMTP ID</param>
        /// <returns>Returns sent mail count</returns>
        public long GetDailySentMailCount(long smtpID)
        {
            long dailySentMailCount = 0L;
            try
            {
                using (DAL.SmtpUsage obj = new DAL.SmtpUsage())
                {
                    // The clock is read here rather than by the caller, so the count is taken
                    // against the local time of the machine running this code at the moment of the
                    // call.
                    dailySentMailCount = obj.GetDailySentMailCount(smtpID, DateTime.Now);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }

            return dailySentMailCount;
        }

        /// <summary>
        /// Function to get hourly sent mail count
        /// </summary>
        /// <param name="smtpID">SMTP ID</param>
        /// <returns>Returns sent mail count</returns>
        public long GetHourlySentMailCount(long smtpID)
        {
            long hourlySentMailCount = 0L;
            try
            {
                using (DAL.SmtpUsage obj = new DAL.SmtpUsage())
                {
                    // Same flow as GetDailySentMailCount, differing only in the data-layer method
                    // that receives the current local time.
                    hourlySentMailCount = obj.GetHourlySentMailCount(smtpID, DateTime.Now);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(500, "Error while loading SMTP usage.");
            }

            return hourlySentMailCount;
        }
        #endregion
    }
}
