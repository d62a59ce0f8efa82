/*
 * Prepares the console at startup, shuts it down, and exposes license state and the configuration
 * guide. Initialize runs first: it makes sure the registry holds a data directory path, creating
 * that directory under the install folder when needed, and then loads the Cache singleton.
 * Terminate saves that cache. The other members read through LicenseManager.Instance or the cache
 * and wrap failures as DatabaseException with fixed codes.
 */
namespace Zalviria.Alert.Console.DAL
{
    using Zalviria.Alert.Common.Caching;
    using Zalviria.Alert.Common.Communication;
    using Zalviria.Alert.Console.Common.Caching;
    using Zalviria.Alert.License;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Utilities;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;

    public class ApplicationManager : DALBase, IDisposable
    {
        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE and the value name that hold the data directory
        /// path.
        /// </summary>
        private const string REG_PATH_ZALVIRIA_ALERT = @"SOFTWARE\Zalviria\Alert";
        private const string REG_KEY_DATABASE_PATH = "DatabasePath";

        // Flag: Has Dispose already been called?
        bool disposed = false;

        public ApplicationManager()
        {
        }

        /// <summary>
        /// Sets this class's own disposed flag once, separately from the flag DALBase keeps, and
        /// always calls base.Dispose afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                // Note disposing has been done.
                disposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Read from the LicenseManager singleton on each access; no value is kept here.
        /// </summary>
        public static string CustomerCode
        {
            get
            {
                return LicenseManager.Instance.CustomerCode;
            }
        }

        public static string LicenseEdition
        {
            get
            {
                return LicenseManager.Instance.Edition.ToString();
            }
        }

        /// <summary>
        /// Writes the data path only when the registry value is missing or blank. A non-blank
        /// existing value is left as it is, and the service is not touched.
        /// </summary>
        private static void ConfigureRegistry()
        {
            bool serviceStopped = false;

            try
            {
                string registryValue;
                bool isRegistryConfigured;

                isRegistryConfigured = WinUtility.CheckRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_ALERT, REG_KEY_DATABASE_PATH);
                if (isRegistryConfigured)
                {
                    registryValue = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_ALERT, REG_KEY_DATABASE_PATH);
                    // From here on, true means the value is blank and must be written.
                    isRegistryConfigured = string.IsNullOrWhiteSpace(registryValue);
                }
                else
                {
                    isRegistryConfigured = true;
                }

                if (isRegistryConfigured)
                {
                    // Stop service, void any lock on Data directory for registry switch
                    serviceStopped = true;
                    // The flag is set before the stop call, so the finally block restarts the
                    // service even if stopping throws.
                    ServiceUtility.StopService(Cache.Instance.DataServiceName, 60);

                    // Example: assembly version 3.2 gives appVersion v3.2. A startup path of
                    // C:\Apps\Alert\v3.2\bin is cut at v3.2 to C:\Apps\Alert\, the trailing
                    // backslash is dropped, and dataPath becomes C:\Apps\Alert\Data. If v3.2 is
                    // not in the path, index is the full length and Data is placed directly under
                    // the startup path.
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    string dirVersion = string.Format(@"{0}.{1}", version.Major, version.Minor);
                    string appVersion = string.Format(@"v{0}", dirVersion);
                    int index = Application.StartupPath.IndexOf(appVersion);
                    index = (index < 0) ? Application.StartupPath.Length : index;

                    string appPath = Application.StartupPath;
                    appPath = appPath.Substring(0, index);
                    if (appPath.EndsWith("\\"))
                        appPath = appPath.Substring(0, appPath.LastIndexOf('\\'));

                    string dataPath = string.Format(@"{0}\Data", appPath);
                    if (!Directory.Exists(dataPath))
                        Directory.CreateDirectory(dataPath);

                    // Configure application registry
                    WinUtility.WriteRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_ALERT, REG_KEY_DATABASE_PATH, dataPath, RegistryValueKind.String);
                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                // Any failure, including registry access or directory creation, is logged and
                // reported as code 100.
                throw new DatabaseException(100, "Error configuring application registry.");
            }
            finally
            {
                if (serviceStopped)
                {
                    // Start service after registry switch
                    ServiceUtility.StartService(Cache.Instance.DataServiceName, 60);
                }
            }
        }

        /// <summary>
        /// Registry setup runs before the cache loads; if setup throws, the cache is not loaded.
        /// </summary>
        public static void Initialize()
        {
            // Configure registry
            ConfigureRegistry();

            // load cache data
            Cache.Instance.Load();
        }

        public static void Terminate()
        {
            // Save cache data
            Cache.Instance.Save();
        }

        /// <summary>
        /// Loads the XML from the location held in Cache.Instance.ConfigurationGuide; any load or
        /// parse error becomes code 102.
        /// </summary>
        public XmlDocument LoadConfigurationGuide()
        {
            XmlDocument xd = null;
            try
            {
                xd = new XmlDocument();
                xd.Load(Cache.Instance.ConfigurationGuide);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(102, "Error loading configuration guide.");
            }
            return xd;
        }

        /// <summary>
        /// Passes silent through to LicenseManager.Validate and returns its pair unchanged; only
        /// exceptions are translated, to code 103.
        /// </summary>
        public KeyValuePair<bool, string> CheckApplicationLicense(bool silent)
        {
            KeyValuePair<bool, string> status;
            try
            {
                status = LicenseManager.Instance.Validate(silent);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(103, "Error validating application license.");
            }
            return status;
        }
    }
}
