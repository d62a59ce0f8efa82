namespace Zalviria.BAR.Console.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Common.Services;
    using Zalviria.BAR.Console.Common.Caching;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Services;
    using CommunicationException = Zalviria.Win.Core.Exceptions.CommunicationException;
    using ExceptionCode = Zalviria.Win.Core.Exceptions.ExceptionCode;

    /// <summary>
    /// Class for exploring data stores (local or remote database instance).
    /// </summary>
    public class DataStoreExplorer : DALBase, IDisposable
    {
        #region [ FIELDS ]

        /// <summary>
        /// value to confirm the object is destroyed.
        /// </summary>
        private bool disposed = false;

        #endregion

        #region [ CONSTRUCTOR ]

        /// <summary>
        /// Initializes a new instance of the <see cref="DataStoreExplorer" /> class.
        /// </summary>
        public DataStoreExplorer()
        {
        }

        #endregion

        #region [ METHODS ]

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lists the companies.
        /// </summary>
        /// <returns>List of companies.</returns>
        public IList<ECompany> ListCompanies(DataSourceType dbType, string dbStore)
        {
            // This stays null if the service call never assigns it, so callers must handle a null
            // list.
            IList<ECompany> companies = null;

            try
            {
                string url = string.Format(Cache.Instance.DataServiceUrl, Environment.MachineName);
                // dbType and dbStore go to the service unchanged, with no check made here.
                ServiceHelper<IDataServices>.Call(service => companies = service.ListDataStoreCompanies(dbType, dbStore), url);
            }
            catch (FaultException ex)
            {
                // This handler must precede the SystemException one, since FaultException derives
                // from it through System.ServiceModel.CommunicationException.
                LogHelper.WriteLog(ex);
                throw new CommunicationException(ex.Message);
            }
            catch (SystemException ex)
            {
                // Any other SystemException is reported as the service not running.
                LogHelper.WriteLog(ex);
                throw new Zalviria.Win.Core.Exceptions.CommunicationException((int)ExceptionCode.ServiceNotRunning, "Could not connect to service.\r\n\r\nPlease make sure service is running and try again.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // The name is fully qualified so that the BAR enumeration is used instead of the
                // Win.Core one bound by the ExceptionCode alias.
                throw new DatabaseException((int)Zalviria.BAR.Common.Enumerations.ExceptionCode.DataLoadFailure, "Error listing data store companies through service.");
            }
            
            return companies;
        }

        #endregion
    }
}
