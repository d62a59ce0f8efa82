/*
 * Lists the companies held in an external data store and turns each one into the application's own
 * company entity. ListCompanies sets up a data store manager from the requested source type and
 * store location, asks it for its companies, and copies each result through Parse. Any failure
 * along the way is logged and reaches the caller as one database exception with code 1250.
 */
using System;
using System.Collections.Generic;

using A = Zalviria.BAR.Common;
using A1 = Zalviria.BAR.Common.Entities;
using A2 = Zalviria.BAR.Common.Enumerations;

using D = Zalviria.Data.Store;
using D1 = Zalviria.Data.Store.Entities;

using W = Zalviria.Win.Core;
using W1 = Zalviria.Win.Core.Utilities;
using W2 = Zalviria.Win.Core.Exceptions;

using L = Zalviria.Logging;


namespace Zalviria.BAR.Services.DAL
{
    public class DataStoreExplorer : DALBase, IDisposable
    {
        #region Dispose

        /// <summary>
        /// Set on the first Dispose call so that the cleanup block runs once; later calls skip it.
        /// </summary>
        bool disposed = false;

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    //dispose any managed objects
                }
                //dispose any unmanaged objects

                this.disposed = true;
            }

            // Runs on every call, repeats included, so the base class sees each Dispose.
            base.Dispose(disposing);
        }


        #endregion

        #region Constructor

        public DataStoreExplorer()
        {

        }

        #endregion

        private A1.ECompany Parse(D1.EDSCompanyLite dataStoreObject)
        {
            A1.ECompany company = new A1.ECompany();

            company.Code = dataStoreObject.Code;
            company.Name = dataStoreObject.Name;
            company.Desc = dataStoreObject.Desc;
            company.IsValid = dataStoreObject.IsValid;

            return company;
        }

        /// <summary>
        /// Returns null when the manager gives back no list, an empty list when it reports zero
        /// companies, and otherwise one entity per company in the manager's order.
        /// </summary>
        public IList<A1.ECompany> ListCompanies(A2.DataSourceType dbType, string dbStore)
        {
            IList<A1.ECompany> companies = null;

            try
            {
                IList<D1.EDSCompanyLite> dsCompanies = null;
                D.DataStoreManager dsManager = new D.DataStoreManager()
                {
                    // A file-system store is the accounting package read over its file/HTTP
                    // export (Tally); Access and SQL Server stores are Busy data.
                    ApplicationType = dbType == A2.DataSourceType.FileSystem ? D.Enumerations.DSApplicationType.Tally : D.Enumerations.DSApplicationType.Busy,
                    DatabaseType = W1.WinUtility.ParseEnum<D.Enumerations.DSDatabaseType>(dbType),
                    DatabaseStore = dbStore
                };

                dsCompanies = dsManager.ListCompanies();

                if (dsCompanies == null)
                    return companies;

                companies = new List<A1.ECompany>();

                A1.ECompany company = null;

                foreach (D1.EDSCompanyLite dsCompany in dsCompanies)
                {
                    company = Parse(dsCompany);
                    companies.Add(company);
                }
            }
            catch (Exception ex)
            {
                L.LogHelper.WriteLog(ex);

                // The original exception is only logged; the caller gets a new exception that
                // carries just this code and message.
                throw new W2.DatabaseException(1250, "Error listing data store companies through service.");
            }
            finally
            {
            }

            return companies;
        }
    }
}
