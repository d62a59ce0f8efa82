/*
 * Data-layer work behind the business ApplicationManager. Initialize makes sure the machine-wide
 * registry value DatabasePath holds a folder, stopping the data service while the value is written
 * and starting it again afterwards, and then loads the cache; Terminate saves the cache. The
 * instance methods load the configuration guide from the path the cache supplies and ask
 * LicenseManager to validate the license. Any failure is logged and rethrown as a
 * DatabaseException with code 102 or 103.
 */
namespace Zalviria.BAR.Console.DAL
{
    using Zalviria.BAR.Console.Common.Caching;
    using Zalviria.BAR.License;
    using Zalviria.BAR.License.Enumerations;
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
        private const string REG_PATH_ZALVIRIA_BAR = @"SOFTWARE\Zalviria\BAR";
        private const string REG_KEY_DATABASE_PATH = "DatabasePath";

        // Flag: Has Dispose already been called?
        bool disposed = false;

        public ApplicationManager()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The edition's name; the unlicensed Community edition reads "None", as the status bar
        /// expects.
        /// </summary>
        public static string LicenseEdition
        {
            get
            {
                Edition edition = LicenseManager.Instance.Edition;
                // Other editions are reported by their enum member name.
                return edition == Edition.Community ? "None" : edition.ToString();
            }
        }

        private static void ConfigureRegistry()
        {
            // Set before StopService is called, so the finally block restarts the service even
            // when stopping it throws.
            bool serviceStopped = false;

            try
            {
                string registryValue;
                bool isRegistryConfigured;

                // Three cases: if the value is absent, it is written; if it is present but blank,
                // it is written; if it is present with text, the registry and service are left
                // untouched.
                isRegistryConfigured = WinUtility.CheckRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH);
                if (isRegistryConfigured)
                {
                    registryValue = WinUtility.ReadRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH);
                    // True from here on means the value is blank and must be written.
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
                    ServiceUtility.StopService(Cache.Instance.DataServiceName, 60);

                    // The data folder sits beside the versioned install folder.
                    Version version = Assembly.GetExecutingAssembly().GetName().Version;
                    // Only major and minor are used. With version 2.3 and a startup folder
                    // X:\BAR\v2.3\bin, the text before "v2.3" gives X:\BAR, and the data folder
                    // becomes X:\BAR\Data.
                    string appVersion = string.Format(@"v{0}.{1}", version.Major, version.Minor);
                    int index = Application.StartupPath.IndexOf(appVersion);
                    // When the version text is not in the path, the whole startup folder is kept
                    // and Data is created inside it.
                    index = (index < 0) ? Application.StartupPath.Length : index;

                    string appPath = Application.StartupPath.Substring(0, index).TrimEnd('\\', '/');
                    string dataPath = Path.Combine(appPath, "Data");
                    if (!Directory.Exists(dataPath))
                        Directory.CreateDirectory(dataPath);

                    // Configure application registry
                    WinUtility.WriteRegistry(Registry.LocalMachine, REG_PATH_ZALVIRIA_BAR, REG_KEY_DATABASE_PATH, dataPath, RegistryValueKind.String);
                }
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                // Every failure, the service stop included, becomes code 100. The finally block
                // still runs and restarts a stopped service.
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

        public static void Initialize()
        {
            // A registry failure throws before the cache is loaded.
            ConfigureRegistry();

            Cache.Instance.Load();
        }

        public static void Terminate()
        {
            // Writes the current singleton, including any object that Load swapped in.
            Cache.Instance.Save();
        }

        public XmlDocument LoadConfigurationGuide()
        {
            XmlDocument xd = null;
            try
            {
                xd = new XmlDocument();
                // A missing file or malformed XML surfaces as code 102.
                xd.Load(Cache.Instance.ConfigurationGuide);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(102, "Error loading configuration guide.");
            }
            return xd;
        }

        public KeyValuePair<bool, string> CheckApplicationLicense(bool silent)
        {
            KeyValuePair<bool, string> status;
            try
            {
                // silent is passed through unchanged; the meaning of the returned pair is set by
                // LicenseManager.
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
