using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Business-layer wrapper over the DAL SmsUsage: each method opens its own DAL object in a
    /// using block, so instances of this class carry no state between calls.
    /// </summary>
    public class SmsUsage : IDisposable
    {
        public SmsUsage()
        {

        }
        /// <summary>
        /// Nothing to release here, because each method disposes its own DAL object before
        /// returning.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Passes the configuration and date range straight to the DAL. Any failure is logged and
        /// rethrown as BusinessException 600, so the list is returned only when the load succeeds.
        /// </summary>
        public List<ESmsUsages> List(long smsConfigurationID, DateTime fromDate, DateTime toDate)
        {
            List<ESmsUsages> list = null;
            try
            {
                using (var dalSmsUsage = new Zalviria.Alert.Services.DAL.SmsUsage())
                {
                    list = dalSmsUsage.List(smsConfigurationID, fromDate, toDate);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error while loading SMS usage.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error while loading SMS usage.");
            }
            return list;
        }
        /// <summary>
        /// Records one usage for the configuration. Failures are logged and surface as
        /// BusinessException 601, the saving code, distinct from the 600 used by both loading
        /// methods.
        /// </summary>
        public void Add(long configurationID)
        {
            try
            {
                using (var dalSmsUsage = new Zalviria.Alert.Services.DAL.SmsUsage())
                {
                    dalSmsUsage.Add(configurationID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(601, "Error while saving SMS usage.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(601, "Error while saving SMS usage.");
            }
        }
        /// <summary>
        /// A null result comes only from the DAL itself; failures raise BusinessException 600
        /// instead of returning null.
        /// </summary>
        public long? GetSentSMSCount(long configurationID)
        {
            long? sentCount = null;            
            try
            {
                using (var dalSmsUsage = new Zalviria.Alert.Services.DAL.SmsUsage())
                {
                    // The count is taken as of local DateTime.Now, so results depend on the server
                    // clock and time zone.
                    sentCount = dalSmsUsage.GetSentSMSCount(configurationID, DateTime.Now);                    
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error while loading SMS usage.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error while loading SMS usage.");
            }
            return sentCount;
        }
    }
}
