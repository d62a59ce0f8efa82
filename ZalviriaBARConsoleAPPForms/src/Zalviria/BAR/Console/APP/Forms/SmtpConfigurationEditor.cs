/*
 * Runs a dialog that creates or edits one stored sender e-mail account and can send a test mail
 * with the values typed. The window title is set on Load, and the provider list and, when editing,
 * the stored account are loaded on Shown through LoadData. Save, Save & Close and the TEST link
 * all pass through ValidateData. Saves then go through GetData to the back-end manager, which
 * inserts while the id is zero and updates afterwards. The id and the last saved address are the
 * state these steps share: each save refreshes both, so later saves update the same row and skip
 * the duplicate check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Adds (id 0) or edits one sender e-mail account of the SMTP account manager, and sends a test
    /// mail with the typed settings through the back end.
    /// </summary>
    internal partial class SmtpConfigurationEditor : FormBase
    {
        #region Fields

        /// <summary>
        /// Zero or below puts the form in add mode; SaveData replaces it with the id the back end
        /// returns for a new account.
        /// </summary>
        private long id;

        /// <summary>
        /// The address as loaded, so the duplicate check runs only when it was changed.
        /// </summary>
        private string email;

        #endregion

        #region Properties

        private long SMTPConfigID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Once a new account is saved its id is kept, so later saves update it.
        /// </summary>
        private bool EditMode
        {
            get { return (this.SMTPConfigID > 0); }
        }

        #endregion

        #region Constructor(s)

        public SmtpConfigurationEditor(long id)
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
            // Set after InitializeComponent and before Load fires, so SetTitle and LoadData
            // already see the right mode.
            this.SMTPConfigID = id;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks run in on-screen order and stop at the first failure, with focus on that field.
        /// The duplicate-address check asks the back end and runs last, and not for a test mail.
        /// </summary>
        public bool ValidateData(bool isTestEmail)
        {
            // Whitespace-only text counts as empty; the format check and the port parse use
            // trimmed text, so surrounding spaces alone never fail them.
            if (string.IsNullOrWhiteSpace(this.txtMail.Text))
            {
                this.ShowWarning(Resources.ValidationEmailIsNotSpecified);
                this.txtMail.Focus();
                return false;
            }

            if (!RegexUtility.IsValidEmail(this.txtMail.Text.Trim()))
            {
                this.ShowWarning(Resources.ValidationEmailNotValid);
                this.txtMail.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.txtPassword.Text))
            {
                this.ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                this.txtPassword.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.txtServer.Text))
            {
                this.ShowWarning(Resources.ValidationServerIsNotSpecified);
                this.txtServer.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.txtPort.Text))
            {
                this.ShowWarning(Resources.ValidationPortIsNotSpecified);
                this.txtPort.Focus();
                return false;
            }

            int port;
            // Only checks that the trimmed port parses as an int; GetData's int.Parse depends on
            // this check having passed.
            if (!int.TryParse(this.txtPort.Text.Trim(), out port))
            {
                this.ShowWarning(Resources.ValidationPortIsNotValid);
                this.txtPort.Focus();
                return false;
            }

            if (!isTestEmail && !string.Equals(this.txtMail.Text.Trim(), this.email, StringComparison.OrdinalIgnoreCase))
            {
                using (BAL.SmtpConfiguration manager = new BAL.SmtpConfiguration())
                {
                    // The back end receives the address lower-cased and trimmed.
                    if (manager.IsMailExist(this.txtMail.Text.ToLower().Trim()))
                    {
                        this.ShowWarning(string.Format(EMAIL_EXISTS_WARNING, this.txtMail.Text.Trim()));
                        this.txtMail.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        private void SetTitle()
        {
            // Example: after a new account is saved with id 7 the title becomes "Edit E-mail
            // Account - 7"; with id 0 it stays "Add E-mail Account".
            this.Text = this.EditMode
                ? string.Format("{0} - {1}", TITLE_EDIT, this.SMTPConfigID)
                : TITLE_ADD;
        }

        /// <summary>
        /// Builds the account from the form; ValidateData must have passed.
        /// </summary>
        private ESmtpConfiguration GetData()
        {
            ESmtpConfiguration entity = new ESmtpConfiguration();
            entity.Name = this.txtName.Text.Trim();
            entity.Email = this.txtMail.Text.Trim();
            entity.Password = this.txtPassword.Text.Trim();
            // The displayed provider name is stored, and SetData later selects the item by this
            // same text.
            entity.Provider = this.cmbProvider.Text;
            entity.Server = this.txtServer.Text.Trim();
            entity.Port = int.Parse(this.txtPort.Text.Trim());
            entity.UseSSL = this.chkSSL.Checked;

            // The ID is set only when editing, so the back end can tell an update from an insert.
            if (this.EditMode)
                entity.ID = this.SMTPConfigID;

            return entity;
        }

        /// <summary>
        /// The provider is set first: selecting it fills the provider's defaults, which the stored
        /// values then overwrite.
        /// </summary>
        private void SetData()
        {
            ESmtpConfiguration configuration = null;

            using (BAL.SmtpConfiguration manager = new BAL.SmtpConfiguration())
            {
                configuration = manager.Get(this.SMTPConfigID);
            }

            this.cmbProvider.Text = configuration.Provider;
            this.txtName.Text = configuration.Name;
            this.txtMail.Text = configuration.Email;
            this.txtPassword.Text = configuration.Password;
            this.txtServer.Text = configuration.Server;
            this.txtPort.Text = configuration.Port.ToString();
            this.chkSSL.Checked = configuration.UseSSL;
            // Keeps the address as loaded, for the duplicate check in ValidateData.
            this.email = configuration.Email;
        }

        private void LoadServerType()
        {
            List<ESmtpProvider> serverType = new List<ESmtpProvider>();

            ESmtpProvider type = new ESmtpProvider();
            type.Provider = "Gmail";
            type.Server = "smtp.gmail.com";
            serverType.Add(type);

            type = new ESmtpProvider();
            type.Provider = "Yahoo";
            type.Server = "smtp.mail.yahoo.com";
            serverType.Add(type);

            // "Other" has no server and no port, so the user types them.
            type = new ESmtpProvider();
            type.Provider = "Other";
            type.Port = null;
            serverType.Add(type);

            // Binding makes the first item, Gmail, the selection, which through
            // cmbProvider_SelectedIndexChanged fills its server, port and SSL as starting values
            // for a new account.
            this.cmbProvider.DataSource = serverType;
            this.cmbProvider.DisplayMember = "Provider";
        }

        private void LoadData()
        {
            // The list is bound before SetData, so that setting the combo text can find the stored
            // provider among the items.
            this.LoadServerType();

            if (this.EditMode)
            {
                this.SetData();
            }
        }

        private bool SaveData()
        {
            // Nothing reaches the back end unless every check passes; returning false keeps the
            // dialog open with the typed values.
            if (!this.ValidateData(false))
                return false;

            using (BAL.SmtpConfiguration manager = new BAL.SmtpConfiguration())
            {
                ESmtpConfiguration entity = this.GetData();

                if (this.EditMode)
                {
                    manager.Save(entity);
                }
                else
                {
                    // Save returns the new id; storing it turns EditMode on, so the next save
                    // updates this account instead of adding another.
                    this.SMTPConfigID = manager.Save(entity);
                }
            }

            // The saved address becomes the loaded one, so saving again without changing it skips
            // the duplicate check.
            this.email = this.txtMail.Text.Trim();
            // Set only once the back end has accepted the save.
            this.DataUpdated = true;
            return true;
        }

        #endregion

        #region Event(s)

        private void SmtpConfigurationEditor_Load(object sender, EventArgs e)
        {
            this.SetTitle();
        }

        private void SmtpConfigurationEditor_Shown(object sender, EventArgs e)
        {
            try
            {
                // Runs after the window appears; a back-end failure here is logged and shown while
                // the form stays open with its fields as they were.
                this.LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.SaveData())
                    return;

                this.ShowInformation(string.Format(SAVED_TEXT, this.txtMail.Text.Trim()));
                // Refreshes the title, which changes from add to edit after the first save of a
                // new account.
                this.SetTitle();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
        }

        private void btnSaveAndClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes only on success; failed validation or an exception leaves the form open
                // with the typed values.
                if (this.SaveData())
                    this.Close();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cmbProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            ESmtpProvider provider = this.cmbProvider.SelectedItem as ESmtpProvider;
            // SelectedItem is null when nothing is selected, and the server, port and SSL fields
            // are then left unchanged.
            if (provider == null)
                return;

            this.txtServer.Text = provider.Server;
            this.txtPort.Text = provider.Port.ToString();
            this.chkSSL.Checked = provider.UseSSL;
        }

        /// <summary>
        /// The back end sends the mail from the account to itself with the typed settings.
        /// </summary>
        private void linklblTest_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Passing true skips the duplicate-address check, so an address that is already
                // stored can still be tested.
                if (!this.ValidateData(true))
                    return;

                // The finally block restores the default cursor whether the test succeeds or
                // throws.
                this.Cursor = Cursors.WaitCursor;

                using (BAL.SmtpConfiguration manager = new BAL.SmtpConfiguration())
                {
                    // Tests the values currently on the form, not the stored account, so unsaved
                    // changes can be tried first.
                    manager.Test(this.GetData());
                }

                this.ShowInformation(TEST_SENT_TEXT);
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); this.ShowError(ex); }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Texts

        private const string TITLE_ADD = "Add E-mail Account";
        private const string TITLE_EDIT = "Edit E-mail Account";
        /// <summary>
        /// Both texts that mention an address receive the trimmed address as {0}.
        /// </summary>
        private const string EMAIL_EXISTS_WARNING = "The e-mail account \"{0}\" already exists.";
        private const string SAVED_TEXT = "The e-mail account \"{0}\" was saved.";
        private const string TEST_SENT_TEXT = "The test e-mail was sent.";

        #endregion
    }
}
