/*
 * Gives the service layer access to the stored application options. Save and Load each open their
 * own DAL.Settings, and failures are logged and turned into BusinessException 601 or 600. A static
 * shared instance exposes Data, which calls Load on every read, so each access queries the
 * database and returns a new object. Load also supplies a default temp folder beside the startup
 * folder when none is stored.
 */
using System;
using System.Linq;
using Zalviria.BAR.Services.DAL;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System.IO;
using System.Windows.Forms;

namespace Zalviria.BAR.Services.BAL
{
    public class Settings : BALBase
    {
        bool disposed = false;

        /// <summary>
        /// Created when the class is first used; it caches no settings and only offers a way to
        /// reach Load.
        /// </summary>
        private static readonly Settings instance = new Settings();

        /// <summary>
        /// The shared instance the senders read the saved settings through.
        /// </summary>
        public static Settings Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The saved settings, loaded afresh on each read.
        /// </summary>
        public ESettings Data
        {
            get { return Load(); }
        }

        public Settings()
            : base()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }

            // Call the base class implementation.
            base.Dispose(disposing);
        }
            

        /// <summary>
        /// This method saves the application options to the database.
        /// </summary>
        /// <returns></returns>
        public bool Save(ESettings Setting)
        {
            bool status = false;

            try
            {
                using (DAL.Settings dalObject = new DAL.Settings())
                {
                    status = dalObject.Save(Setting);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(601, "Error saving application options settings.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(601, "Error saving application options settings.");
            }

            return status;
        }

        /// <summary>
        /// This method loads the application options from the database.
        /// </summary>
        /// <returns></returns>
        public ESettings Load()
        {
            ESettings setting = null;

            try
            {
                using (DAL.Settings dalObject = new DAL.Settings())
                {
                    setting = dalObject.Load();
                }
                // The default is set on the returned object only and Load does not write it back,
                // so it is worked out again on every call while the stored value stays blank.
                // Path.GetDirectoryName takes the parent of the startup folder, so a startup
                // folder ending in \App\bin gives a path ending in \App\Temp.
                if (string.IsNullOrWhiteSpace(setting.TempFolderPath))
                { 
                    string startupPath = Application.StartupPath;
                    setting.TempFolderPath = Path.GetDirectoryName(startupPath) + "\\Temp";
                    if (!Directory.Exists(setting.TempFolderPath))
                    {
                        // Creating the folder can fail; that error falls to the general catch and
                        // is reported as 600, the same as a database error.
                        Directory.CreateDirectory(setting.TempFolderPath);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error loading application options settings.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(600, "Error loading application options settings.");
            }

            return setting;
        }
    }
}
