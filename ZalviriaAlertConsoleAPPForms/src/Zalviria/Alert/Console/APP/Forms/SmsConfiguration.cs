/*
 * Adds or edits an ESmsConfiguration through BAL.SmsConfiguration. When shown with a positive id,
 * the window loads the record and remembers its SID. ValidateData and GetData are shared by Test
 * and Save: both first require the four text boxes to be non-blank, then build the entity from the
 * controls. Test passes that unsaved entity to an InputBox dialog. Save refuses a SID that another
 * configuration already uses, stores the id the business layer returns, and hands the entity to
 * DataChangedEventArgs.Data before closing. Errors are logged and shown, and the window stays
 * open.
 */
using System;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Adds (id 0) or edits one SMS gateway account. The provider is the gateway's URL with the
    /// placeholders &lt;Username&gt;, &lt;Password&gt;, &lt;Sender&gt;, &lt;Recipient&gt; and
    /// &lt;Message&gt; that the service fills; Test sends a test SMS through the service.
    /// </summary>
    internal class SmsConfiguration : FormBase
    {
        /// <summary>
        /// Zero means a new record; it is replaced by the id returned from Save when that is
        /// positive.
        /// </summary>
        private long id;
        /// <summary>
        /// Null for a new record, so any SID is checked for uniqueness. For an edit, keeping the
        /// same SID (ignoring case) skips the check.
        /// </summary>
        private string oldSID;
        private TextBox txtProvider;
        private TextBox txtSID;
        private TextBox txtUsername;
        private TextBox txtPassword;
        /// <summary>
        /// Checked by default, so new accounts start enabled.
        /// </summary>
        private CheckBox chkStatus;

        public SmsConfiguration(long id)
            : base(Resources.ApplicationTitle)
        {
            this.id = id;
            this.InitializeComponent();
        }

        /// <summary>
        /// The 60-high provider box makes its row advance by max(30, 66) = 66, from y 12 to 78. The
        /// three buttons are 80 wide at y = 212 in a 470-wide client, so Test, Save and Close start
        /// at x 206, 292 and 378, leaving 6-pixel gaps.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtProvider = new TextBox();
            this.txtSID = new TextBox();
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.chkStatus = new CheckBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 470, 250);
            this.txtProvider.Multiline = true;
            this.txtProvider.Height = 60;
            this.txtPassword.UseSystemPasswordChar = true;
            this.chkStatus.Text = Resources.Enabled;
            this.chkStatus.Checked = true;
            int y = FormLayout.Left;
            y = FormLayout.AddRow(this, "Provider URL", this.txtProvider, y, 310);
            y = FormLayout.AddRow(this, "Sender ID", this.txtSID, y);
            y = FormLayout.AddRow(this, "User name", this.txtUsername, y);
            y = FormLayout.AddRow(this, "Password", this.txtPassword, y);
            FormLayout.AddRow(this, string.Empty, this.chkStatus, y);
            FormLayout.AddButton(this, "Test...", 184, 212, this.btnTest_Click);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 212, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 212, (s, e) => this.Close());
            this.Name = "SmsConfiguration";
            this.Text = Resources.SMSConfigurationTitle;
            this.Shown += this.SmsConfiguration_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SmsConfiguration_Shown(object sender, EventArgs e)
        {
            try
            {
                // Only a positive id loads a record; otherwise the boxes stay empty.
                if (this.id > 0)
                {
                    ESmsConfiguration configuration = null;
                    using (BAL.SmsConfiguration business = new BAL.SmsConfiguration())
                    {
                        configuration = business.Get(this.id);
                    }
                    // Kept so that Save can tell whether the SID was changed.
                    this.oldSID = configuration.SID;
                    this.txtProvider.Text = configuration.Provider;
                    this.txtSID.Text = configuration.SID;
                    this.txtUsername.Text = configuration.Username;
                    this.txtPassword.Text = configuration.Password;
                    this.chkStatus.Checked = configuration.Status;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Checks the fields in screen order and stops at the first blank one, warning and focusing
        /// it; returns true only when all four hold non-whitespace text.
        /// </summary>
        private bool ValidateData()
        {
            if (string.IsNullOrWhiteSpace(this.txtProvider.Text))
            {
                this.ShowWarning(Resources.ValidationProviderIsNotSpecified);
                this.txtProvider.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.txtSID.Text))
            {
                this.ShowWarning(Resources.ValidationSIDIsNotSpecified);
                this.txtSID.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.txtUsername.Text))
            {
                this.ShowWarning(Resources.ValidationUsernameNotSpecified);
                this.txtUsername.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.txtPassword.Text))
            {
                this.ShowWarning(Resources.ValidationPasswordNotSpecified);
                this.txtPassword.Focus();
                return false;
            }
            return true;
        }

        private ESmsConfiguration GetData()
        {
            ESmsConfiguration configuration = new ESmsConfiguration();
            // Zero for a record not yet saved.
            configuration.ID = this.id;
            configuration.Provider = this.txtProvider.Text.Trim();
            configuration.SID = this.txtSID.Text.Trim();
            configuration.Username = this.txtUsername.Text.Trim();
            // Unlike the other fields, the password is not trimmed, so leading and trailing spaces
            // stay part of it.
            configuration.Password = this.txtPassword.Text;
            configuration.Status = this.chkStatus.Checked;
            return configuration;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.ValidateData())
                    return;
                // Uses the values currently on screen, not the stored record, so unsaved edits can
                // be tried before saving.
                using (InputBox inputBox = new InputBox(this.GetData(), false))
                {
                    inputBox.ShowDialog(this);
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.ValidateData())
                    return;

                ESmsConfiguration configuration = this.GetData();
                using (BAL.SmsConfiguration business = new BAL.SmsConfiguration())
                {
                    // The sender id identifies a configuration, so a new or changed one must be free.
                    if (!configuration.SID.Equals(this.oldSID, StringComparison.OrdinalIgnoreCase) && business.IsConfigurationExist(configuration.SID))
                    {
                        this.ShowWarning(string.Format(Resources.WarningEmailAlreadyExist, configuration.SID));
                        this.txtSID.Focus();
                        return;
                    }
                    // When Save returns zero or less, both the entity's ID and the form's id keep
                    // their current values.
                    long savedId = business.Save(configuration);
                    if (savedId > 0)
                        configuration.ID = this.id = savedId;
                    // The saved SID becomes the one later uniqueness checks compare against.
                    this.oldSID = configuration.SID;
                }

                this.ShowInformation(Resources.SMSConfigurationSaved);
                // Passes the saved entity, including any new ID, on through DataChangedEventArgs.
                this.DataChangedEventArgs.Data = configuration;
                this.DataUpdated = true;
                this.Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }
    }
}
