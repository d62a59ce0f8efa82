/*
 * Refreshes the installed license by reading an encrypted license file from the Windows system
 * folder, decrypting it and posting it to an activation server. Update drives the sequence: it
 * checks that the file exists, then calls ReadLicense, which calls Read. It then activates against
 * a primary server and falls back to a backup server on a WebException. The returned XML is handed
 * to the shared LicenseManager instance.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;

using Zalviria.BAR.Common.Communication;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Enumerations;
using Zalviria.BAR.License.Exceptions;

namespace Zalviria.BAR.Services
{
    internal class LicenseService : ILicenseService
    {
        #region Constracts

        /// <summary>
        /// Builds the path from the Windows folder, choosing SysWOW64 on a 64-bit OS and System32
        /// otherwise, e.g. &lt;Windows&gt;\SysWOW64\WIN-LIC-&lt;product code&gt;.dll.
        /// </summary>
        private string LicenseFile
        {
            get
            {
                return string.Format("{0}\\{1}\\{2}",
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    Environment.Is64BitOperatingSystem? "SysWOW64" : "System32",
                    string.Format("WIN-LIC-{0}.dll", PRODUCT_CODE));
            }
        }

        #endregion

        #region Constants

        private const string PRODUCT_CODE = "4712CC60-D126-45ED-9F63-693C30FE4B6C";
        private const string LIC_ENCRYPTION_KEY = "<LICENSE_ENCRYPTION_KEY>";

        public const string LICENSE_READ_EXCEPTION_MSG = "Could not read the license file. Either license file doesn't exist or you don't have access to it.";
        public const string LICENSE_DECRYPT_EXCEPTION_MSG = "Could not decrypt the license file. Either license file is corrupt or outdated.";

        #endregion

        /// <summary>
        /// Returns the whole file as text. Any open or read error propagates to the caller, while
        /// the finally block still closes both streams.
        /// </summary>
        public string Read()
        {
            string license = string.Empty;
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(LicenseFile, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs);
                license = sr.ReadToEnd();
            }
            finally
            {
                if(sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if(fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            return license;
        }

        private string ReadLicense()
        {
            string license = string.Empty;

            // A read failure is only logged, so license stays empty and decryption below runs on
            // the empty string.
            try
            {
                license = Read();
            }
            catch
            {
                LogHelper.WriteLog(LICENSE_READ_EXCEPTION_MSG, LogType.Error);
            }

            string readLicenseString = string.Empty;

            // If decryption throws, license keeps the text exactly as it was read from the file.
            try
            {
                license = CryptoUtility.Decrypt(license, LIC_ENCRYPTION_KEY);
            }
            catch
            {
                LogHelper.WriteLog(LICENSE_DECRYPT_EXCEPTION_MSG, LogType.Error);
            }

            // For the two sync editions, the root tag is renamed, e.g. "<License " becomes
            // "<SyncTrial ". Matching includes the trailing space, so "<License" must be followed
            // by a space to be replaced.
            if(LicenseManager.Instance.Edition == Edition.SyncTrial)
            {
                readLicenseString = license.Replace("<License ", "<SyncTrial ");
            }
            else if(LicenseManager.Instance.Edition == Edition.SyncLicense)
            {
                readLicenseString = license.Replace("<License ", "<SyncLicense ");
            }
            else
            {
                readLicenseString = license;
            }

            return readLicenseString;
        }

        public void Update()
        {
            try
            {
                // With no license file there is nothing to activate, so the method returns without
                // touching LicenseManager.
                if(!File.Exists(LicenseFile)) return;

                string license = ReadLicense();

                XmlDocument licenseDoc = null;

                // Only a WebException from the primary server triggers the backup attempt. A
                // failure there propagates to the outer handlers and is logged, leaving
                // LicenseManager unchanged.
                try
                {
                    var communicator = new WebCommunicator(@"http://license.primary.example");
                    licenseDoc = communicator.Activate(license);
                }
                catch (WebException ex)
                {
                    LogHelper.WriteLog(ex);

                    var communicator = new WebCommunicator(@"http://license.backup.example");
                    licenseDoc = communicator.Activate(license);
                }
                                
                // This point is reached only after one of the two servers returned a document.
                LicenseManager licenseManager = LicenseManager.Instance;
                licenseManager.Update(licenseDoc);
            }
            catch(LicenseException ex)
            {
                LogHelper.WriteLog(ex);
            }
            catch(Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }
    }
}
