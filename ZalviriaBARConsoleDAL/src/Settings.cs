/*
 * Loads and saves the application option settings through the data service, following the same
 * pattern as RestoreSet: the address is formatted from the cached URL template and the local
 * machine name, one IDataServices call runs through ServiceHelper, and failures are logged and
 * rethrown as CommunicationException or DatabaseException.
 */
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Services;
using System;
using System.ServiceModel;
using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
using Zalviria.BAR.Common.Services;

namespace Zalviria.BAR.Console.DAL
{
    /// <summary>
    /// Manages the setting of application.
    /// </summary>
    public class Settings : DALBase, IDisposable
    {
        #region Variables

        /// <summary>
        /// Object disposed
        /// </summary>
        private bool disposed = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the object
        /// </summary>
        public Settings()
        {

        }

        #endregion

        #region Methods
        /// <summary>
        /// Unmanaged object disposal
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Guards the local cleanup block against repeated calls; base.Dispose below still runs
            // every time.
            if (!disposed)
            {
                if (disposing)
                {
                    //Nothing to disposed for this class.
                }
                disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Save the application option settings.
        /// </summary>
        /// <param name="settings">Option settings to be saved.</param>
        /// <returns>True on success.</returns>
        public bool Save(ESettings settings)
        {
            // Stays false unless the callback stores the service's reply.
            bool saved = false;
            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    saved = service.SaveSetting(settings);
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                // Must precede the SystemException clause, since FaultException is itself a
                // SystemException.
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                // Other system exceptions, such as connection or timeout errors, surface as code
                // 105 with a fixed message.
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 1551 marks save failures that are not system exceptions.
                throw new DatabaseException(1551, "Error saving application options settings through service.");
            }

            return saved;
        }

        /// <summary>
        /// Loads the application option settings.
        /// </summary>
        /// <returns>Returns ESettings entity class instance.</returns>
        public ESettings Load()
        {
            // Stays null unless the callback assigns, so callers must handle a null result.
            ESettings settings = null;
            try
            {
                String DataService = String.Format(Cache.Instance.DataServiceUrl, System.Environment.MachineName);
                ServiceHelper<IDataServices>.Call((service) =>
                {
                    settings = service.LoadSetting();
                }, DataService, 10);
            }
            catch (FaultException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (System.SystemException ex)
            {
                LogHelper.WriteLog(ex);
                throw new CommunicationException(105, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Code 1550 marks load failures that are not system exceptions.
                throw new DatabaseException(1550, "Error loading application options settings through service.");
            }
            return settings;
        }
    }
}
