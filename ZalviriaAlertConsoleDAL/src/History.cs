/*
 * Reads and clears the history records kept by the remote data service, following the same pattern
 * as DataStoreExplorer. Each method formats the cached service URL with the machine name, calls
 * IDataService through ServiceHelper, and logs failures before mapping them to
 * CommunicationException or DatabaseException. List returns records newest first; Clear returns
 * nothing, and its only effect is the service call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Services;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
using DatabaseException = Zalviria.Win.Core.Exceptions.DatabaseException;

namespace Zalviria.Alert.Console.DAL
{
    public class History : DALBase, IDisposable
    {
        /// <summary>
        /// Lists the service histories.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        public List<EHistory> List(DateTime fromDate, DateTime toDate)
        {
            List<EHistory> histories = null;

            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // The date range is forwarded unchanged; whether the bounds are inclusive is
                    // up to the service.
                    histories = service.ListHistory(fromDate, toDate);
                }, url, 10);
                // Sorts by Date in descending order so the most recent entry comes first. A null
                // list from the service makes OrderByDescending throw ArgumentNullException, which
                // is reported as code 105.
                histories = histories.OrderByDescending(t => t.Date).ToList();
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                // 1252 is for loading history; Clear uses 1253.
                throw new DatabaseException(1252, "Error while loading history through service.");
            }

            return histories;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            try
            {
                var url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                ServiceHelper<IDataService>.Call(service =>
                {
                    // No result is read back, so success is signalled only by the absence of an
                    // exception.
                    service.ClearHistory();
                }, url, 10);
            }
            catch (FaultException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(exception.Message);
            }
            catch (SystemException exception)
            {
                LogHelper.WriteLog(exception);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                throw new DatabaseException(1253, "Error while deleting history through service.");
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Empty; lets callers dispose a History instance in a using block.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion
    }
}
