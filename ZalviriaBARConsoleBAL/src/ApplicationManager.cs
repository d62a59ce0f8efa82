/*
 * Business-layer front for application start, shutdown, the configuration guide and the license
 * check, each passed on to the data-layer ApplicationManager of the same name. Static Initialize
 * and Terminate forward directly, so their exceptions reach the caller unchanged. The instance
 * methods open a data-layer manager in a using block, log any failure and rethrow it as a
 * BusinessException with the same code the data layer uses.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.BAL
{
    public class ApplicationManager : BALBase, IDisposable
    {
        #region Fields

        private bool disposed = false;

        #endregion

        #region Constructors

        public ApplicationManager()
        { }

        #endregion

        #region Properties

        public static string LicenseEdition
        {
            get { return DAL.ApplicationManager.LicenseEdition; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Sets this class's own flag once, then always chains to BALBase, which keeps a separate
        /// flag of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }
            base.Dispose(disposing);
        } // Dispose(bool disposing)

        #endregion

        #region Member Methods

        public static void Initialize()
        {
            // Machine information is refreshed before the data layer configures the registry and
            // loads the cache.
            Zalviria.Win.Core.Utilities.MachineInfo.Refresh(false);
            DAL.ApplicationManager.Initialize();
        }

        public static void Terminate()
        {
            DAL.ApplicationManager.Terminate();
        }

        public XmlDocument LoadConfigurationGuide()
        {
            XmlDocument htmlDoc = null;
            try
            {
                using (DAL.ApplicationManager applicationManager = new DAL.ApplicationManager())
                {
                    htmlDoc = applicationManager.LoadConfigurationGuide();
                }
            }
            catch (DatabaseException dbEx)
            {
                // The data layer has already logged the cause and wrapped it in a
                // DatabaseException, so the error is written at both layers. Both catch branches
                // end in the same code, 102.
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(102, "Error loading configuration guide.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(102, "Error loading configuration guide.");
            }
            return htmlDoc;
        }

        public KeyValuePair<bool, string> CheckApplicationLicense(bool silent)
        {
            KeyValuePair<bool, string> licenseStatus;
            try
            {
                using (DAL.ApplicationManager applicationManager = new DAL.ApplicationManager())
                {
                    // The pair comes straight from LicenseManager.Validate through the data layer.
                    licenseStatus = applicationManager.CheckApplicationLicense(silent);
                }
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(103, "Error validating application license.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(103, "Error validating application license.");
            }
            return licenseStatus;
        }

        #endregion
    }
}
