using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Zalviria.BAR.License.Enumerations;
using Zalviria.BAR.License.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.License
{
    /// <summary>
    /// The licence of this machine. It is read once from the encrypted licence file; a missing or
    /// unreadable file leaves the Community (unlicensed) edition. Update applies a licence document
    /// returned by the licence server and writes it back to the file.
    /// </summary>
    public sealed class LicenseManager
    {
        #region Constants

        private const string PRODUCT_CODE = "4712CC60-D126-45ED-9F63-693C30FE4B6C";
        private const string LIC_ENCRYPTION_KEY = "<LICENSE_ENCRYPTION_KEY>";
        private const string DATE_FORMAT = "dd/MM/yyyy";

        private const string NOT_LICENSED_MSG = "Zalviria BAR is not licensed.\r\n\r\nPlease activate the product before you start using it.";
        private const string MACHINE_CODE_MSG = "License file is not valid for this machine.";
        private const string PRODUCT_CODE_MSG = "License file is not valid for this product.";
        private const string EXPIRED_MSG = "Zalviria BAR license has expired.\r\n\r\nPlease activate the product before you start using it.";

        #endregion

        private static readonly LicenseManager instance = new LicenseManager();

        private readonly object sync = new object();
        private string product;
        private string machineKey;
        private DateTime? expiryDate;

        private LicenseManager()
        {
            Edition = Edition.Community;

            try
            {
                if (File.Exists(LicenseFile))
                {
                    XmlDocument license = new XmlDocument();
                    license.LoadXml(CryptoUtility.Decrypt(File.ReadAllText(LicenseFile), LIC_ENCRYPTION_KEY));
                    Apply(license);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                Edition = Edition.Community;
            }
        }

        public static LicenseManager Instance
        {
            get { return instance; }
        }

        public Edition Edition { get; private set; }

        private static string LicenseFile
        {
            get
            {
                return string.Format("{0}\\{1}\\{2}",
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    Environment.Is64BitOperatingSystem ? "SysWOW64" : "System32",
                    string.Format("WIN-LIC-{0}.dll", PRODUCT_CODE));
            }
        }

        /// <summary>
        /// Checks the licence: Key is false with the reason when the product may not run here. When
        /// silent is false a failure is thrown as a LicenseException instead.
        /// </summary>
        public KeyValuePair<bool, string> Validate(bool silent)
        {
            string message = null;

            lock (sync)
            {
                if (Edition == Edition.Community)
                    message = NOT_LICENSED_MSG;
                else if (!string.Equals(product, PRODUCT_CODE, StringComparison.OrdinalIgnoreCase))
                    message = PRODUCT_CODE_MSG;
                else if (!string.Equals(machineKey, MachineInfo.Code, StringComparison.OrdinalIgnoreCase))
                    message = MACHINE_CODE_MSG;
                else if (expiryDate.HasValue && expiryDate.Value < DateTime.Today)
                    message = EXPIRED_MSG;
            }

            if (message == null)
                return new KeyValuePair<bool, string>(true, string.Empty);

            if (!silent)
                throw new LicenseException((int)LicenseValidStatus.InvalidLicense, message);

            return new KeyValuePair<bool, string>(false, message);
        }

        /// <summary>
        /// Applies the licence document returned by the licence server and stores it, encrypted, in
        /// the licence file. A document for another product or machine is refused.
        /// </summary>
        public void Update(XmlDocument license)
        {
            if (license == null || license.DocumentElement == null || license.DocumentElement.Name != "License")
                throw new LicenseException(107, "Zalviria BAR could not be activated.");

            if (!string.Equals(license.DocumentElement.GetAttribute("Product"), PRODUCT_CODE, StringComparison.OrdinalIgnoreCase))
                throw new LicenseException(109, PRODUCT_CODE_MSG);

            if (!string.Equals(license.DocumentElement.GetAttribute("MachineKey"), MachineInfo.Code, StringComparison.OrdinalIgnoreCase))
                throw new LicenseException(108, MACHINE_CODE_MSG);

            lock (sync)
            {
                Apply(license);
                File.WriteAllText(LicenseFile, CryptoUtility.Encrypt(license.OuterXml, LIC_ENCRYPTION_KEY));
            }
        }

        /// <summary>
        /// Reads the licence attributes: Product, MachineKey, Edition and, for a time-limited
        /// licence, ExpiryDate (dd/MM/yyyy).
        /// </summary>
        private void Apply(XmlDocument license)
        {
            XmlElement root = license.DocumentElement;

            string expiry = root.GetAttribute("ExpiryDate");
            DateTime? newExpiryDate = string.IsNullOrEmpty(expiry) ? (DateTime?)null : DateTime.ParseExact(expiry, DATE_FORMAT, CultureInfo.InvariantCulture);
            Edition newEdition = WinUtility.ParseEnum<Edition>(root.GetAttribute("Edition"));

            product = root.GetAttribute("Product");
            machineKey = root.GetAttribute("MachineKey");
            expiryDate = newExpiryDate;
            Edition = newEdition;
        }
    }
}
