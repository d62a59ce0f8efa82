/*
 * Prompts for one trimmed line in one of two modes chosen at construction. In link mode, any
 * non-empty text is handed back through DataChangedEventArgs and the box closes. In mobile mode,
 * the text must be a 10-character number. BAL.SmsConfiguration.Test then sends to it with the
 * given configuration, and the returned response is shown before closing.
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
    /// Asks for one line of text. With isHyperlink the text is a link address handed back as
    /// DataChanged data (the compose window inserts it); otherwise it is the mobile number a test
    /// SMS of the given configuration is sent to.
    /// </summary>
    internal class InputBox : FormBase
    {
        /// <summary>
        /// Used only in mobile mode, as the settings the test message is sent with.
        /// </summary>
        private ESmsConfiguration configuration;
        private bool isHyperlink;
        private TextBox txtValue;

        public InputBox(ESmsConfiguration configuration, bool isHyperlink)
            : base(Resources.ApplicationTitle)
        {
            this.configuration = configuration;
            this.isHyperlink = isHyperlink;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtValue = new TextBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 80);
            FormLayout.AddRow(this, this.isHyperlink ? "Link address" : "Mobile number", this.txtValue, FormLayout.Left);
            FormLayout.AddButton(this, "OK", 98, 44, this.btnOK_Click);
            FormLayout.AddButton(this, "Cancel", 12, 44, (s, e) => this.Close());
            this.Name = "InputBox";
            this.Text = this.isHyperlink ? Resources.ToolTipTextInsertHyperLink : Resources.SMSConfigurationTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string value = this.txtValue.Text.Trim();
                if (this.isHyperlink)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        this.ShowWarning(Resources.ValidationValueIsNotSpecified);
                        this.txtValue.Focus();
                        return;
                    }
                    this.DataChangedEventArgs.Data = value;
                    this.DataUpdated = true;
                    this.Close();
                    return;
                }

                long number;
                if (string.IsNullOrEmpty(value))
                {
                    this.ShowWarning(Resources.ValidationMobileNumberIsNotSpecified);
                    this.txtValue.Focus();
                    return;
                }
                // Same rule as the contact form: exactly 10 characters that parse as a long, so
                // 9876543210 passes and 987654321 fails.
                if (value.Length != 10 || !long.TryParse(value, out number))
                {
                    this.ShowWarning(Resources.ValidationMobileISNotValid);
                    this.txtValue.Focus();
                    return;
                }

                string response;
                // The wait cursor spans the send, and the finally block resets it on success, on
                // error and on the early returns alike.
                Cursor = Cursors.WaitCursor;
                using (BAL.SmsConfiguration business = new BAL.SmsConfiguration())
                {
                    response = business.Test(this.configuration, value);
                }
                // The box closes only after Test returns; on an exception it stays open with the
                // number for another try.
                this.ShowInformation(string.Format(Resources.SMSHasSentSuccessfully, response));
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
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
