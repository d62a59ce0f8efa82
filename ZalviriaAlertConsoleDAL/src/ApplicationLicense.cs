/*
 * Holds the settings for one license activation and carries it out, either online by sending an
 * XML request to a license server or offline from XML text the caller supplies. Callers fill the
 * string properties, then call one of the four public Activate methods. Each method stops the data
 * service, runs ActivateOnline or ActivateOffline, and starts the service again in a finally
 * block. Both routes end in ActivateLicense, which hands the response XML to the LicenseManager
 * singleton. The read-only dictionary properties build fresh option lists on every access, mapping
 * display labels to values for the console's choices.
 */
namespace Zalviria.Alert.Console.DAL
{
    using Zalviria.Alert.Common.Caching;
    using Zalviria.Alert.Common.Communication;
    using Zalviria.Alert.Common.Entites;
    using Zalviria.Alert.Console.Common.Caching;
    using Zalviria.Alert.Console.Common.Entities;
    using Zalviria.Alert.License;
    using Zalviria.Alert.License.Enumerations;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;

    public class ApplicationLicense : DALBase, IDisposable
    {
        /// <summary>
        /// Backing fields for the properties below; PrepareRequest reads them through the
        /// properties, and only the offline route reads contents.
        /// </summary>
        private string licenseServer;
        private string product;
        private string edition;
        private string version;
        private string machineKey;
        private string machineIP;
        private string machineOS;
        private string customerCode;
        private string activationCode;
        /// <summary>
        /// Written into the NoOfLicenses attribute of a non-trial request; ActivationCounts offers
        /// values of the same short type.
        /// </summary>
        private short noOfLicenses;
        /// <summary>
        /// Response XML for offline activation; it must be a well-formed XML document or LoadXml
        /// throws, and the public methods turn that into a DatabaseException.
        /// </summary>
        private string contents;

        public ApplicationLicense()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Handed to WebCommunicator.Server for online activation; LicenseServers lists the
        /// addresses offered.
        /// </summary>
        public string LicenseServer
        {
            get
            {
                return this.licenseServer;
            }
            set
            {
                this.licenseServer = value;
            }
        }

        public string Product
        {
            get
            {
                return this.product;
            }
            set
            {
                this.product = value;
            }
        }

        /// <summary>
        /// Must name a value of the Edition enumeration, because PrepareRequest parses it with
        /// WinUtility.ParseEnum; the keys of Editions and TrialEditions are such names.
        /// </summary>
        public string Edition
        {
            get
            {
                return this.edition;
            }
            set
            {
                this.edition = value;
            }
        }

        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public string MachineKey
        {
            get
            {
                return this.machineKey;
            }
            set
            {
                this.machineKey = value;
            }
        }

        public string MachineIP
        {
            get
            {
                return this.machineIP;
            }
            set
            {
                this.machineIP = value;
            }
        }

        public string MachineOS
        {
            get
            {
                return this.machineOS;
            }
            set
            {
                this.machineOS = value;
            }
        }

        public string CustomerCode
        {
            get
            {
                return this.customerCode;
            }
            set
            {
                this.customerCode = value;
            }
        }

        public string ActivationCode
        {
            get
            {
                return this.activationCode;
            }
            set
            {
                this.activationCode = value;
            }
        }

        public short NoOfLicenses
        {
            get
            {
                return this.noOfLicenses;
            }
            set
            {
                this.noOfLicenses = value;
            }
        }

        public string Contents
        {
            get
            {
                return this.contents;
            }
            set
            {
                this.contents = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps these computed lists out of XML serialization of the object. Each get
        /// returns a new dictionary, so a caller that changes one result does not affect later
        /// results.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, string> LicenseServers
        {
            get
            {
                return this.ListLicenseServers();
            }
        }

        [XmlIgnore]
        public IDictionary<string, byte> ActivationTypes
        {
            get
            {
                return this.ListActivationTypes();
            }
        }

        [XmlIgnore]
        public IDictionary<string, short> ActivationCounts
        {
            get
            {
                return this.ListActivationCounts();
            }
        }

        /// <summary>
        /// Editions and TrialEditions share ListEditions and differ only in the isTrial flag.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, byte> Editions
        {
            get
            {
                return this.ListEditions(false);
            }
        }

        [XmlIgnore]
        public IDictionary<string, byte> TrialEditions
        {
            get
            {
                return this.ListEditions(true);
            }
        }

        /// <summary>
        /// Keys are the labels shown to the user; values are the server addresses.
        /// </summary>
        private IDictionary<string, string> ListLicenseServers()
        {
            IDictionary<string, string> licenseServers = new Dictionary<string, string>();
            licenseServers.Add("Primary License Server", "http://license.primary.example");
            licenseServers.Add("Secondary License Server", "http://license.secondary.example");
            return licenseServers;
        }

        private IDictionary<string, byte> ListActivationTypes()
        {
            IDictionary<string, byte> activationTypes = new Dictionary<string, byte>();
            activationTypes.Add("License", (byte)Zalviria.Alert.License.Enumerations.ActivationType.RegularLicense);
            activationTypes.Add("Trial", (byte)Zalviria.Alert.License.Enumerations.ActivationType.TrialLicense);
            return activationTypes;
        }

        private IDictionary<string, short> ListActivationCounts()
        {
            IDictionary<string, short> activationCounts = new Dictionary<string, short>();
            activationCounts.Add("Activate All", -1);
            activationCounts.Add("Deactivate All", 0);
            return activationCounts;
        }

        /// <summary>
        /// Keys are the enumeration names from ToString, which is the form PrepareRequest parses
        /// back out of Edition. For example, storing the TrialLicense key in Edition makes
        /// PrepareRequest emit ActivateTrial.
        /// </summary>
        private IDictionary<string, byte> ListEditions(bool isTrial)
        {
            IDictionary<string, byte> editions = new Dictionary<string, byte>();

            if (isTrial)
            {
                editions.Add(Zalviria.Alert.License.Enumerations.Edition.TrialLicense.ToString(), (byte)Zalviria.Alert.License.Enumerations.Edition.TrialLicense);
                editions.Add(Zalviria.Alert.License.Enumerations.Edition.TrialEngineeringLicense.ToString(), (byte)Zalviria.Alert.License.Enumerations.Edition.TrialEngineeringLicense);
            }
            else
            {
                editions.Add(Zalviria.Alert.License.Enumerations.Edition.RegularLicense.ToString(), (byte)Zalviria.Alert.License.Enumerations.Edition.RegularLicense);
                editions.Add(Zalviria.Alert.License.Enumerations.Edition.RegularEngineeringLicense.ToString(), (byte)Zalviria.Alert.License.Enumerations.Edition.RegularEngineeringLicense);
            }
            return editions;
        }

        /// <summary>
        /// Builds the single-element XML request used for online activation. The timestamp is the
        /// current UTC time in Cache.Instance.DateFormat with the invariant culture, so it does not
        /// change with the machine's regional settings.
        /// </summary>
        private string PrepareRequest()
        {
            string date = DateTime.UtcNow.ToString(Cache.Instance.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
            Zalviria.Alert.License.Enumerations.Edition edition = Zalviria.Win.Core.Utilities.WinUtility.ParseEnum<Zalviria.Alert.License.Enumerations.Edition>(this.Edition);

            string request = string.Empty;
            // Only the TrialLicense edition takes the trial form. Every other edition,
            // TrialEngineeringLicense included, produces ActivateLicense with the customer code,
            // activation code and license count attributes.
            if (edition == Zalviria.Alert.License.Enumerations.Edition.TrialLicense)
            {
                request = string.Format("<ActivateTrial Date=\"{0}\" Product=\"{1}\" Edition=\"{2}\" Version=\"{3}\" MachineKey=\"{4}\" MachineIP=\"{5}\" MachineOS=\"{6}\" />"
                    , date, Product, edition, Version, MachineKey, MachineIP, MachineOS);
            }
            else
            {
                request = string.Format("<ActivateLicense Date=\"{0}\" Product=\"{1}\" Edition=\"{2}\" Version=\"{3}\" MachineKey=\"{4}\" MachineIP=\"{5}\" MachineOS=\"{6}\" CustomerCode=\"{7}\" ActivationCode=\"{8}\" NoOfLicenses=\"{9}\" />"
                    , date, Product, edition, Version, MachineKey, MachineIP, MachineOS, CustomerCode, ActivationCode, NoOfLicenses);
            }
            return request;
        }

        /// <summary>
        /// Online route: the request text goes to the server named by LicenseServer, and the
        /// XmlDocument that WebCommunicator.Activate returns is applied as the license.
        /// </summary>
        private void ActivateOnline()
        {
            string request = this.PrepareRequest();

            WebCommunicator webCommunicator = new WebCommunicator();
            webCommunicator.Server = this.LicenseServer;
            XmlDocument xd = webCommunicator.Activate(request);

            this.ActivateLicense(xd);
        }

        /// <summary>
        /// Offline route: no network call is made; Contents is parsed and applied the same way as
        /// an online response.
        /// </summary>
        private void ActivateOffline()
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(this.Contents);

            this.ActivateLicense(xd);
        }

        /// <summary>
        /// Both routes meet here: the response updates the LicenseManager singleton first and its
        /// metadata second.
        /// </summary>
        private void ActivateLicense(XmlDocument response)
        {
            LicenseManager licenseManager = LicenseManager.Instance;
            licenseManager.Update(response);
            licenseManager.UpdateMetadata();
        }

        /// <summary>
        /// The data service is stopped before activation. The finally block starts it again whether
        /// activation succeeded or threw, including when StopService itself throws.
        /// CommunicationException passes through unchanged, WebException becomes DatabaseException
        /// 104, and any other failure becomes DatabaseException 106. The clauses are tried most
        /// specific first.
        /// </summary>
        public void ActivateTrialOnline()
        {
            try
            {
                // Stop the service
                ServiceUtility.StopService(Cache.Instance.DataServiceName);

                // Activate trial
                this.ActivateOnline();
            }
            catch (CommunicationException exp)
            {
                LogHelper.WriteLog(exp);
                throw;
            }
            catch (WebException exp)
            {
                LogHelper.WriteLog(exp);
                // The WebException itself is only logged; callers get a fixed message.
                throw new DatabaseException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(106, "Zalviria Alert trial could not be activated.");
            }
            finally
            {
                // Start the service
                ServiceUtility.StartService(Cache.Instance.DataServiceName);
            }
        }

        /// <summary>
        /// Same stop, activate and restart sequence as ActivateTrialOnline; only the fallback code
        /// differs, 107 instead of 106.
        /// </summary>
        public void ActivateLicenseOnline()
        {
            try
            {
                // Stop the service
                ServiceUtility.StopService(Cache.Instance.DataServiceName);

                // Activate license
                this.ActivateOnline();
            }
            catch (CommunicationException exp)
            {
                LogHelper.WriteLog(exp);
                throw;
            }
            catch (WebException exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(107, "Zalviria Alert could not be activated.");
            }
            finally
            {
                // Start the service
                ServiceUtility.StartService(Cache.Instance.DataServiceName);
            }
        }

        /// <summary>
        /// Uses Contents instead of the server; the error mapping matches ActivateTrialOnline, so
        /// an XmlException from parsing Contents comes back as DatabaseException 106.
        /// </summary>
        public void ActivateTrialOffline()
        {
            try
            {
                // Stop the service
                ServiceUtility.StopService(Cache.Instance.DataServiceName);

                // Activate trial
                this.ActivateOffline();
            }
            catch (CommunicationException exp)
            {
                LogHelper.WriteLog(exp);
                throw;
            }
            catch (WebException exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(106, "Zalviria Alert trial could not be activated.");
            }
            finally
            {
                // Start the service
                ServiceUtility.StartService(Cache.Instance.DataServiceName);
            }
        }

        /// <summary>
        /// Offline counterpart of ActivateLicenseOnline; a malformed Contents or a LicenseManager
        /// failure comes back as DatabaseException 107.
        /// </summary>
        public void ActivateLicenseOffline()
        {
            try
            {
                // Stop the service
                ServiceUtility.StopService(Cache.Instance.DataServiceName);

                // Activate license
                this.ActivateOffline();
            }
            catch (CommunicationException exp)
            {
                LogHelper.WriteLog(exp);
                throw;
            }
            catch (WebException exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(104, "Could not connect to internet.\r\n\r\nPlease make sure internet is running and try again.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new DatabaseException(107, "Zalviria Alert could not be activated.");
            }
            finally
            {
                // Start the service
                ServiceUtility.StartService(Cache.Instance.DataServiceName);
            }
        }
    }
}
