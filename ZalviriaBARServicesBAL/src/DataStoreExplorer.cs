/*
 * Lists the companies of one data store through a DAL.DataStoreExplorer that is created and
 * disposed within the call. Any failure is logged and rethrown as a BusinessException with the
 * company-listing codes.
 */
using System;
using System.Collections.Generic;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Services.Common.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Business wrapper that lists the companies of an accounting data store.
    /// </summary>
    public class DataStoreExplorer : BALBase
    {
        public DataStoreExplorer()
            : base()
        {
        }

        public IList<ECompany> ListCompanies(DataSourceType dbType, string dbStore)
        {
            try
            {
                using (DAL.DataStoreExplorer dalObject = new DAL.DataStoreExplorer())
                {
                    // The data source type and the store string are passed through unchanged; this
                    // layer does not check them.
                    return dalObject.ListCompanies(dbType, dbStore);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(ExceptionCodes.BAL_SEL_COMPANY_EXCEPTION_CODE, ExceptionCodes.BAL_SEL_COMPANY_EXCEPTION_MSG);
            }
        }
    }
}
