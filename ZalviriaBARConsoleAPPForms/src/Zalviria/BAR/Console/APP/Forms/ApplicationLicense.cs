/*
 * When the dialog is shown, LoadData fills in the edition, the machine code and the licence
 * status. Activate checks the input with ValidateData, then builds an XML request with
 * PrepareRequest and sends it to the selected server through WebCommunicator. The server's reply
 * goes to LicenseManager, and LoadData then shows the new state. EditionText is static, and About
 * uses it as well.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Zalviria.BAR.Common.Communication;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Console.Common.Exceptions;
using Zalviria.BAR.License;
using Zalviria.BAR.License.Enumerations;
using Zalviria.BAR.License.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Shows this machine's licence edition and status, and activates a trial or a licence online:
    /// the request goes to the chosen licence server, and only the licence document it returns
    /// (checked by LicenseManager against this product and machine) changes the edition. The data
    /// service, which checks the licence too, is stopped while the licence file is written.
    /// </summary>
    internal partial class ApplicationLicense : FormBase
    {
        #region Fields

        /// <summary>
        /// Sent unchanged as the Product attribute of every trial and licence request.
        /// </summary>
        private const string PRODUCT_CODE = "4712CC60-D126-45ED-9F63-693C30FE4B6C";

        #endregion

        #region Constructors

        public ApplicationLicense()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();

            // A BindingSource over a dictionary lists KeyValuePair items, so the combo shows each
            // Key and its SelectedValue is the matching server address. A second Add with the same
            // key would throw.
            IDictionary<string, string> licenseServers = new Dictionary<string, string>();
            licenseServers.Add("Primary License Server", "http://license.primary.example");
            licenseServers.Add("Backup License Server", "http://license.backup.example");
            cmbLicenseServer.DisplayMember = "Key";
            cmbLicenseServer.ValueMember = "Value";
            cmbLicenseServer.DataSource = new BindingSource(licenseServers, null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The edition as the status bar words it: not licensed, a trial, or licensed.
        /// </summary>
        internal static string EditionText()
        {
            string edition = BAL.ApplicationManager.LicenseEdition;
            // "None" is matched case-insensitively. For the trial case, an edition such as
            // "XTrial" has "Trial" removed, so "X" is what gets formatted into the trial text.
            if (edition.Equals("None", StringComparison.InvariantCultureIgnoreCase))
                return Resources.LicenseTextNone;
            if (edition.EndsWith("Trial", StringComparison.InvariantCultureIgnoreCase))
                return string.Format(Resources.LicenseTextTrial, edition.Replace("Trial", ""));
            return string.Format(Resources.LicenseText, edition);
        }

        /// <summary>
        /// Runs when the dialog is shown and again after each successful activation, so the labels
        /// always show the current licence.
        /// </summary>
        private void LoadData()
        {
            lblEditionValue.Text = EditionText();
            txtMachineCode.Text = MachineInfo.Code;

            using (BAL.ApplicationManager applicationManager = new BAL.ApplicationManager())
            {
                KeyValuePair<bool, string> status = applicationManager.CheckApplicationLicense(true);
                // The pair's Key is true for a valid licence, which shows "Valid". Otherwise its
                // Value holds the text shown as the status.
                lblStatusValue.Text = status.Key ? STATUS_VALID : status.Value;
            }
        }

        /// <summary>
        /// A trial needs no input. For a licence, a customer code and then an activation code must
        /// be present; whitespace counts as empty. The first field that fails gets a warning and
        /// the focus.
        /// </summary>
        private bool ValidateData()
        {
            if (rbtnLicense.Checked && string.IsNullOrWhiteSpace(txtCustomerCode.Text))
            {
                ShowWarning(VALIDATION_CUSTOMER_CODE);
                txtCustomerCode.Focus();
                return false;
            }

            if (rbtnLicense.Checked && string.IsNullOrWhiteSpace(txtActivationCode.Text))
            {
                ShowWarning(VALIDATION_ACTIVATION_CODE);
                txtActivationCode.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// A trial asks for the trial edition of this machine; a licence adds the customer's codes.
        /// </summary>
        private string PrepareRequest()
        {
            // The UTC time is formatted with the cached date format and invariant culture, so the
            // text does not depend on the local culture.
            string date = DateTime.UtcNow.ToString(Cache.Instance.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
            // Machine data is escaped so that quotes, <, > and & cannot break the attribute
            // syntax. For example, a"b becomes a&quot;b. The product code, edition and version are
            // inserted as they are.
            string common = string.Format("Date=\"{0}\" Product=\"{1}\" Edition=\"{2}\" Version=\"{3}\" MachineKey=\"{4}\" MachineIP=\"{5}\" MachineOS=\"{6}\"",
                date, PRODUCT_CODE, rbtnTrial.Checked ? Edition.SyncTrial : Edition.SyncLicense, Application.ProductVersion,
                SecurityElement.Escape(MachineInfo.Code), SecurityElement.Escape(MachineInfo.Name), SecurityElement.Escape(MachineInfo.Windows.Desc));

            if (rbtnTrial.Checked)
                return string.Format("<ActivateTrial {0} />", common);

            // The customer codes are trimmed before escaping, so stray spaces are not sent.
            return string.Format("<ActivateLicense {0} CustomerCode=\"{1}\" ActivationCode=\"{2}\" />", common,
                SecurityElement.Escape(txtCustomerCode.Text.Trim()), SecurityElement.Escape(txtActivationCode.Text.Trim()));
        }

        private void Activate()
        {
            // The server is contacted before the service is touched. A network or server failure
            // therefore leaves the data service running and the licence file unchanged.
            WebCommunicator communicator = new WebCommunicator(cmbLicenseServer.SelectedValue.ToString());
            XmlDocument license = communicator.Activate(PrepareRequest());

            bool serviceStopped = false;
            try
            {
                serviceStopped = true;
                // The data service is stopped with a limit of 60 before the licence is updated.
                // The finally block starts it again even when Update throws.
                ServiceUtility.StopService(Cache.Instance.DataServiceName, 60);
                LicenseManager.Instance.Update(license);
            }
            finally
            {
                if (serviceStopped)
                    ServiceUtility.StartService(Cache.Instance.DataServiceName, 60);
            }
        }

        #endregion

        #region Event Handlers

        private void ApplicationLicense_Shown(object sender, EventArgs e)
        {
            try
            {
                // Errors are logged and shown over the now-visible dialog. Both catch branches
                // behave the same way.
                LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void rbtnLicense_CheckedChanged(object sender, EventArgs e)
        {
            // Only this radio button's event is wired. Unchecking it when Trial is picked raises
            // the event too, which disables the code fields again.
            txtCustomerCode.Enabled = rbtnLicense.Checked;
            txtActivationCode.Enabled = rbtnLicense.Checked;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateData())
                    return;

                Cursor = Cursors.WaitCursor;
                Activate();
                // DataUpdated is set only after Activate succeeds, so a failed attempt does not
                // mark the data as updated.
                DataUpdated = true;
                LoadData();
                // The edition is read back after the update, so the message names the newly
                // activated edition.
                ShowInformation(string.Format(ACTIVATED_TEXT, Resources.ApplicationTitle, BAL.ApplicationManager.LicenseEdition));
            }
            catch (LicenseException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (WebException ex)
            {
                LogHelper.WriteLog(ex);
                // Any WebException is reported as a connection problem rather than with its own
                // text.
                ShowError(ExceptionCodes.INTERNET_CONNECTION_EXCEPTION_MSG);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                // Other failures get a generic message chosen by the selected mode. A
                // LicenseException, by contrast, shows its own message.
                ShowError(rbtnTrial.Checked ? ExceptionCodes.ACTIVATE_TRIAL_EXCEPTION_MSG : ExceptionCodes.ACTIVATE_LICENSE_EXCEPTION_MSG);
            }
            finally
            {
                // The cursor is reset on every path, including errors.
                Cursor = Cursors.Default;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Texts

        private const string STATUS_VALID = "Valid";
        private const string ACTIVATED_TEXT = "{0} was activated: {1}.";
        private const string VALIDATION_CUSTOMER_CODE = "The customer code is not specified.";
        private const string VALIDATION_ACTIVATION_CODE = "The activation code is not specified.";

        #endregion
    }
}
