/*
 * Reads an encrypted license file from the Windows system folder, decrypts it, renames its root
 * tag to match the current edition, and passes the result to an activation call whose reply goes
 * to LicenseManager. Update is the entry point: it returns at once when the file is absent;
 * otherwise it calls ReadLicense, which calls Read. The primary host is tried first, and the
 * fallback host only after a WebException. Update logs every failure instead of throwing.
 */
using Zalviria.Alert.Common.Communication;
using Zalviria.Alert.License;
using Zalviria.Alert.License.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;
using System;
using System.IO;
using System.Net;

namespace Zalviria.Alert.Services
{
    internal class LicenseService : ILicenseService
    {
        /// <summary>
        /// This value forms part of the license file name; see LicenseFile.
        /// </summary>
        private const string PRODUCT_CODE = "88F527F5-04A4-4892-99CC-E404B12FF798";
        /// <summary>
        /// This key is passed to CryptoUtility.Decrypt for the license text.
        /// </summary>
        private const string LIC_ENCRYPTION_KEY = "LICENSE_ENCRYPTION_KEY_PLACEHOLDER";
        public const string LICENSE_READ_EXCEPTION_MSG = "Could not read the license file. Either license file doesn't exist or you don't have access to it.";
        public const string LICENSE_DECRYPT_EXCEPTION_MSG = "Could not decrypt the license file. Either license file is corrupt or outdated.";

        #region Constructor

        public LicenseService()
        {
        }

        #endregion

        #region Working Properties

        /// <summary>
        /// The path is rebuilt on every access: SysWOW64 on a 64-bit OS, otherwise System32. For
        /// example, with Windows in C:\Windows on a 64-bit OS it gives
        /// C:\Windows\SysWOW64\WIN-LIC-&lt;PRODUCT_CODE&gt;.dll.
        /// </summary>
        private string LicenseFile
        {
            get
            {
                var dir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                var dllPath = Environment.Is64BitOperatingSystem ? String.Format(@"{0}\SysWOW64", dir) : String.Format(@"{0}\System32", dir);
                var file = String.Format("WIN-LIC-{0}.dll", PRODUCT_CODE);
                var license = String.Format(@"{0}\{1}", dllPath, file);

                return license;
            }
        }

        #endregion

        #region Working Methods
        #region Read

        /// <summary>
        /// Returns the whole file as text and lets open or read exceptions propagate; the finally
        /// block closes the reader and the stream either way.
        /// </summary>
        public string Read()
        {
            var text = String.Empty;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(LicenseFile, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs);

                text = sr.ReadToEnd();
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            return text;
        }

        /// <summary>
        /// Read and decrypt failures are each logged with their fixed message and not rethrown, so
        /// this method always returns a string.
        /// </summary>
        private string ReadLicense()
        {
            var cipher = String.Empty;

            try
            {
                cipher = Read();
            }
            catch
            {
                LogHelper.WriteLog(LICENSE_READ_EXCEPTION_MSG, LogType.Error);
            }

            var xml = String.Empty;

            try
            {
                cipher = CryptoUtility.Decrypt(cipher, LIC_ENCRYPTION_KEY);
            }
            catch
            {
                LogHelper.WriteLog(LICENSE_DECRYPT_EXCEPTION_MSG, LogType.Error);
            }

            // The edition sets the root tag name: Trial turns every "<License " into "<SyncTrial
            // ", Licensed turns it into "<SyncLicense ", and any other edition leaves the text
            // unchanged. The trailing space means the tag only matches when a space follows the
            // name.
            if (LicenseManager.Instance.Edition == License.Enumerations.Edition.Trial)
            {
                xml = cipher.Replace("<License ", "<SyncTrial ");
            }
            else if (LicenseManager.Instance.Edition == License.Enumerations.Edition.Licensed)
            {
                xml = cipher.Replace("<License ", "<SyncLicense ");
            }
            else
            {
                xml = cipher;
            }

            return xml;
        }

        #endregion

        #region Update

        public void Update()
        {
            try
            {
                // With no license file there is nothing to activate, so the method returns
                // quietly.
                if (!File.Exists(LicenseFile)) return;

                var xml = ReadLicense();

                var doc = (WebCommunicator)null;
                var ds = (System.Xml.XmlDocument)null;

                try
                {
                    // First try with the primary url.
                    doc = new WebCommunicator("http://license.primary-host.example");
                    // Activate takes the edited XML and returns the XmlDocument that is later
                    // handed to LicenseManager.
                    ds = doc.Activate(xml);
                }
                catch (WebException exc)
                {
                    // Only a WebException leads to the fallback; if the fallback also throws, the
                    // outer handlers log it and the license is not updated.
                    LogHelper.WriteLog(exc);
                    // If last attempt fails then try with the fallback url.
                    doc = new WebCommunicator("http://license.fallback-host.example");
                    ds = doc.Activate(xml);
                }

                var license = LicenseManager.Instance;
                // This line is reached only when one Activate call completed without throwing.
                license.Update(ds);
            }
            catch (LicenseException ex)
            {
                LogHelper.WriteLog(ex);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
            }
        }

        #endregion
        #endregion
    }
}
