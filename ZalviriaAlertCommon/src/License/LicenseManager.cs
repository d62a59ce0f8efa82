using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Zalviria.Alert.License.Enumerations;
using Zalviria.Alert.License.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Alert.License
{
    /// <summary>
    /// Holds the licence of this machine. The licence is the &lt;License&gt; element the activation
    /// server returns (attributes Product, Edition, MachineKey, CustomerCode and, for a limited
    /// licence, ExpiryDate in yyyy-MM-dd), kept encrypted in the licence file the data service's
    /// LicenseService reads. Without that file, or with one that cannot be read, the edition is
    /// Trial and Validate fails.
    /// </summary>
    public sealed class LicenseManager
    {
        private const string PRODUCT_CODE = "88F527F5-04A4-4892-99CC-E404B12FF798";
        private const string LIC_ENCRYPTION_KEY = "<LICENSE_ENCRYPTION_KEY>";
        private const string LICENSE_ELEMENT = "License";
        private const string NOT_LICENSED_MSG = "Zalviria Alert is not licensed.\r\n\r\nPlease activate the product before you start using it.";
        private const string OTHER_MACHINE_MSG = "The license of Zalviria Alert was issued for another machine or product.";
        private const string EXPIRED_MSG = "The license of Zalviria Alert has expired.";

        private static readonly LicenseManager instance = new LicenseManager();
        private readonly object sync = new object();

        private XmlElement license;
        private bool loaded;

        private LicenseManager()
        {
        }

        public static LicenseManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Licensed while a readable licence file is present, Trial otherwise.
        /// </summary>
        public Edition Edition
        {
            get { return Load() == null ? Edition.Trial : Edition.Licensed; }
        }

        public string CustomerCode
        {
            get
            {
                XmlElement element = Load();
                return element == null ? string.Empty : element.GetAttribute("CustomerCode");
            }
        }

        /// <summary>
        /// Same place as the service's LicenseService.LicenseFile.
        /// </summary>
        private static string LicenseFile
        {
            get
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                string dllPath = Environment.Is64BitOperatingSystem ? String.Format(@"{0}\SysWOW64", dir) : String.Format(@"{0}\System32", dir);
                return String.Format(@"{0}\WIN-LIC-{1}.dll", dllPath, PRODUCT_CODE);
            }
        }

        /// <summary>
        /// Checks that the licence is present, issued for this product and machine, and not
        /// expired. The key of the result tells whether the product may run and the value gives
        /// the reason when it may not.
        /// </summary>
        public KeyValuePair<bool, string> Validate(bool silent)
        {
            XmlElement element = Load();
            if (element == null)
            {
                return new KeyValuePair<bool, string>(false, NOT_LICENSED_MSG);
            }

            MachineInfo.Refresh(false);
            if (element.GetAttribute("Product") != PRODUCT_CODE || element.GetAttribute("MachineKey") != MachineInfo.Code)
            {
                return new KeyValuePair<bool, string>(false, OTHER_MACHINE_MSG);
            }

            DateTime expiryDate;
            string expiry = element.GetAttribute("ExpiryDate");
            if (!string.IsNullOrEmpty(expiry) &&
                (!DateTime.TryParseExact(expiry, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryDate) || expiryDate < DateTime.Today))
            {
                return new KeyValuePair<bool, string>(false, EXPIRED_MSG);
            }

            return new KeyValuePair<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// Stores the licence returned by the activation server. A reply whose root is not a
        /// &lt;License&gt; element carries the server's refusal, given in its Message attribute or
        /// text.
        /// </summary>
        public void Update(XmlDocument response)
        {
            XmlElement root = response == null ? null : response.DocumentElement;
            if (root == null || root.Name != LICENSE_ELEMENT)
            {
                string message = root == null ? string.Empty : (root.HasAttribute("Message") ? root.GetAttribute("Message") : root.InnerText);
                throw new LicenseException(107, string.IsNullOrWhiteSpace(message) ? NOT_LICENSED_MSG : message);
            }

            lock (this.sync)
            {
                File.WriteAllText(LicenseFile, CryptoUtility.Encrypt(root.OuterXml, LIC_ENCRYPTION_KEY));
                this.loaded = false;
            }
        }

        /// <summary>
        /// Reads the licence file again, so Edition and CustomerCode follow the licence last
        /// applied.
        /// </summary>
        public void UpdateMetadata()
        {
            lock (this.sync)
            {
                this.loaded = false;
            }

            Load();
        }

        private XmlElement Load()
        {
            lock (this.sync)
            {
                if (!this.loaded)
                {
                    this.license = Read();
                    this.loaded = true;
                }

                return this.license;
            }
        }

        private static XmlElement Read()
        {
            try
            {
                if (!File.Exists(LicenseFile))
                    return null;

                XmlDocument document = new XmlDocument();
                document.LoadXml(CryptoUtility.Decrypt(File.ReadAllText(LicenseFile), LIC_ENCRYPTION_KEY));
                return document.DocumentElement != null && document.DocumentElement.Name == LICENSE_ELEMENT ? document.DocumentElement : null;
            }
            catch (Exception)
            {
                // An unreadable or undecryptable file counts as no licence.
                return null;
            }
        }
    }
}
