/*
 * Handles product licensing at the business level. It holds the activation values a caller sets,
 * exposes lookup lists, and runs trial or full activation online or offline through a
 * DAL.ApplicationLicense. Each lookup property and each activation method opens a fresh DAL object
 * in a using block, copies values into it, calls the matching DAL member and disposes it, so no
 * DAL state survives between calls. The four activation methods share one error mapping: a
 * CommunicationException is logged and rethrown, a WebException becomes BusinessException 104, and
 * any other failure becomes 106 for trials or 107 for full licenses. The plain properties are read
 * only at call time, so set them before calling an activation method.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Console.DAL;

namespace Zalviria.Alert.Console.BAL
{
    public class ApplicationLicense : BALBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Sent as the DAL's Product value by both online activations; it is not exposed as a
        /// property, so callers cannot change which product is activated.
        /// </summary>
        private const string PRODUCT_CODE = "88F527F5-04A4-4892-99CC-E404B12FF798";
        /// <summary>
        /// These backing fields stay null, or 0 for noOfLicenses, until set, and only the
        /// activation methods copy them into the DAL.
        /// </summary>
        private string licenseServer;
        private string edition;
        private string version;
        private string customerCode;
        private string activationCode;
        private short noOfLicenses;
        private string contents;

        #endregion

        #region Constructors

        public ApplicationLicense()
        { }

        #endregion

        #region Properties

        public string LicenseServer
        {
            get { return licenseServer; }
            set { licenseServer = value; }
        }

        public string Edition
        {
            get { return this.edition; }
            set { this.edition = value; }
        }

        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        public string CustomerCode
        {
            get { return this.customerCode; }
            set { this.customerCode = value; }
        }

        public string ActivationCode
        {
            get { return this.activationCode; }
            set { this.activationCode = value; }
        }

        public short NoOfLicenses
        {
            get { return this.noOfLicenses; }
            set { this.noOfLicenses = value; }
        }

        /// <summary>
        /// Only the offline methods read this, and they send it to the DAL as their only input; the
        /// online methods ignore it.
        /// </summary>
        public string Contents
        {
            get { return this.contents; }
            set { this.contents = value; }
        }

        /// <summary>
        /// XmlIgnore stops XmlSerializer from running this getter, so serializing a license makes
        /// no DAL call. Each read builds and disposes its own DAL.ApplicationLicense and returns
        /// its LicenseServers unchanged, so store the result rather than reading the property in a
        /// loop.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, string> LicenseServers
        {
            get
            {
                IDictionary<string, string> licenseServers = null;
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    licenseServers = applicationLicense.LicenseServers;
                }
                return licenseServers;
            }
        }

        /// <summary>
        /// Each read makes a new DAL call, as LicenseServers does, and returns whatever the DAL
        /// gives, null included.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, byte> ActivationTypes
        {
            get
            {
                IDictionary<string, byte> activationTypes = null;
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    activationTypes = applicationLicense.ActivationTypes;
                }
                return activationTypes;
            }
        }

        [XmlIgnore]
        public IDictionary<string, short> ActivationCounts
        {
            get
            {
                IDictionary<string, short> activationCounts = null;
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    activationCounts = applicationLicense.ActivationCounts;
                }
                return activationCounts;
            }
        }

        /// <summary>
        /// Editions and TrialEditions are read from separate DAL members, so the two lists need not
        /// hold the same entries.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, byte> Editions
        {
            get
            {
                IDictionary<string, byte> editions = null;
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    editions = applicationLicense.Editions;
                }
                return editions;
            }
        }

        [XmlIgnore]
        public IDictionary<string, byte> TrialEditions
        {
            get
            {
                IDictionary<string, byte> trialEditions = null;
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    trialEditions = applicationLicense.TrialEditions;
                }
                return trialEditions;
            }
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Sends the server, product code, edition, version and three machine values, with no
        /// customer or activation code, so a trial needs only LicenseServer, Edition and Version
        /// set on this object.
        /// </summary>
        public void ActivateTrialOnline()
        {
            try
            {
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    applicationLicense.LicenseServer = this.LicenseServer;
                    applicationLicense.Product = ApplicationLicense.PRODUCT_CODE;
                    applicationLicense.Edition = this.Edition;
                    applicationLicense.Version = this.Version;
                    // The MachineInfo values are those from the last MachineInfo.Refresh, which
                    // ApplicationManager.Initialize calls.
                    applicationLicense.MachineKey = MachineInfo.Code;
                    applicationLicense.MachineIP = MachineInfo.Name;
                    applicationLicense.MachineOS = MachineInfo.Windows.Desc;

                    // The DAL object is disposed when the using block ends, even if this call
                    // throws and a catch below takes over.
                    applicationLicense.ActivateTrialOnline();
                }
            }
            catch (CommunicationException comEx)
            {
                // The same exception object is rethrown, so callers get a CommunicationException
                // rather than a BusinessException.
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (System.Net.WebException webEx)
            {
                // This catch must stay above the general one, because C# rejects a catch that
                // follows a catch for a base type. Without it, connection failures would fall into
                // 106 or 107 instead of the 104 message.
                LogHelper.WriteLog(webEx);
                throw new BusinessException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(106, "Zalviria Alert trial could not be activated.");
            }
        }

        /// <summary>
        /// Sends the same values as the trial path plus CustomerCode, ActivationCode and
        /// NoOfLicenses. NoOfLicenses is a short, so it is sent as 0 when never set.
        /// </summary>
        public void ActivateLicenseOnline()
        {
            try
            {
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    applicationLicense.LicenseServer = this.LicenseServer;
                    applicationLicense.Product = ApplicationLicense.PRODUCT_CODE;
                    applicationLicense.Edition = this.Edition;
                    applicationLicense.Version = this.Version;
                    applicationLicense.MachineKey = MachineInfo.Code;
                    applicationLicense.MachineIP = MachineInfo.Name;
                    applicationLicense.MachineOS = MachineInfo.Windows.Desc;
                    applicationLicense.CustomerCode = this.CustomerCode;
                    applicationLicense.ActivationCode = this.ActivationCode;
                    applicationLicense.NoOfLicenses = this.NoOfLicenses;

                    applicationLicense.ActivateLicenseOnline();
                }
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (System.Net.WebException webEx)
            {
                LogHelper.WriteLog(webEx);
                throw new BusinessException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                // Any other failure becomes 107, the same code ActivateLicenseOffline uses, rather
                // than the trial's 106.
                LogHelper.WriteLog(exp);
                throw new BusinessException(107, "Zalviria Alert could not be activated.");
            }
        }

        /// <summary>
        /// Offline activation sends only Contents; the server, edition, version and machine values
        /// on this object are not passed. A WebException is still mapped to 104, as in the online
        /// methods.
        /// </summary>
        public void ActivateTrialOffline()
        {
            try
            {
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    applicationLicense.Contents = this.Contents;
                    applicationLicense.ActivateTrialOffline();
                }
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (System.Net.WebException webEx)
            {
                LogHelper.WriteLog(webEx);
                throw new BusinessException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(106, "Zalviria Alert trial could not be activated.");
            }
        }

        /// <summary>
        /// Works like ActivateTrialOffline but calls the full-license DAL member and uses 107 for
        /// unexpected failures.
        /// </summary>
        public void ActivateLicenseOffline()
        {
            try
            {
                using (DAL.ApplicationLicense applicationLicense = new DAL.ApplicationLicense())
                {
                    applicationLicense.Contents = this.Contents;
                    applicationLicense.ActivateLicenseOffline();
                }
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (System.Net.WebException webEx)
            {
                LogHelper.WriteLog(webEx);
                throw new BusinessException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(107, "Zalviria Alert could not be activated.");
            }
        }

        #endregion
    }
}
