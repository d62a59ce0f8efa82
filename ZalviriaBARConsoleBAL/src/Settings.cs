/*
 * Business-layer wrapper that saves and loads the application's ESettings through DAL.Settings,
 * opening one data-access object per call. Both methods log failures, pass a
 * CommunicationException up unchanged and turn database or other errors into a BusinessException
 * with code 651, carrying the same message text for load and for save.
 */
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Entities;

namespace Zalviria.BAR.Console.BAL
{
    public class Settings : BALBase
    {
        /// <summary>
        /// Makes the body of Dispose run only once; base.Dispose is still called every time.
        /// </summary>
        bool disposed = false;

        public Settings()
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // free managed resources
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the DAL's boolean as it is; a false result can only come from the DAL, because
        /// every catch clause throws.
        /// </summary>
        public bool Save(ESettings settings)
        {
            bool Saved = false;

            try
            {
                using (DAL.Settings dalSettings = new DAL.Settings())
                {
                    Saved = dalSettings.Save(settings);
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(651, "Error saving application options settings.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(651, "Error saving application options settings.");
            }

            return Saved;
        }

        /// <summary>
        /// Returns null only when the DAL returns null, since every failure path throws instead of
        /// returning.
        /// </summary>
        public ESettings Load()
        {
            ESettings settings = null;

            try
            {
                using (DAL.Settings dalSettings = new DAL.Settings())
                {
                    settings = dalSettings.Load();
                }
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(651, "Error saving application options settings.");
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(651, "Error saving application options settings.");
            }

            return settings;
        }
    }
}
