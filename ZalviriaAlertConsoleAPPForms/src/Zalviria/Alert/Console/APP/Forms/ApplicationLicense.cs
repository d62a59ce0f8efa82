/*
 * Shows the licence state and activates a trial or a licence. When the form is shown, LoadData
 * fills the status line, activation types, licence servers and licence counts. Changing the
 * activation type reloads the editions through LoadEditions. Activate validates the input, fills a
 * BAL.ApplicationLicense object and calls one of four activation methods, chosen by trial versus
 * licence and online versus offline, then reloads the state. Every action runs through Run, which
 * shows a wait cursor and logs and reports any exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Shows the licence state and activates a trial or a licence, online through a licence
    /// server or offline from the server's response file.
    /// </summary>
    internal class ApplicationLicense : FormBase
    {
        private Label lblStatus;
        private ComboBox cmbActivationType;
        private RadioButton rbtnOnline;
        private RadioButton rbtnOffline;
        private ComboBox cmbLicenseServer;
        private ComboBox cmbEdition;
        private TextBox txtCustomerCode;
        private TextBox txtActivationCode;
        private ComboBox cmbNoOfLicenses;
        private TextBox txtLicenseFile;
        /// <summary>
        /// Maps each count text shown in the licence-count box to the number sent on activation;
        /// LoadData fills it.
        /// </summary>
        private IDictionary<string, short> activationCounts;

        public ApplicationLicense()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.cmbActivationType = new ComboBox();
            this.rbtnOnline = new RadioButton();
            this.rbtnOffline = new RadioButton();
            this.cmbLicenseServer = new ComboBox();
            this.cmbEdition = new ComboBox();
            this.txtCustomerCode = new TextBox();
            this.txtActivationCode = new TextBox();
            this.cmbNoOfLicenses = new ComboBox();
            this.txtLicenseFile = new TextBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 450, 330);
            this.lblStatus.Location = new System.Drawing.Point(FormLayout.Left, FormLayout.Left);
            this.lblStatus.Size = new System.Drawing.Size(426, 36);
            this.Controls.Add(this.lblStatus);
            this.cmbActivationType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbActivationType.DisplayMember = "Key";
            this.cmbActivationType.ValueMember = "Value";
            this.cmbActivationType.SelectedIndexChanged += (s, e) => this.Run(this.LoadEditions);
            this.rbtnOnline.Text = "Online";
            this.rbtnOnline.Checked = true;
            this.rbtnOffline.Text = "Offline (response file)";
            this.cmbLicenseServer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLicenseServer.DisplayMember = "Key";
            this.cmbLicenseServer.ValueMember = "Value";
            this.cmbEdition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbEdition.DisplayMember = "Key";
            this.cmbEdition.ValueMember = "Key";
            int y = 56;
            y = FormLayout.AddRow(this, "Activation", this.cmbActivationType, y);
            y = FormLayout.AddRow(this, string.Empty, this.rbtnOnline, y, 80);
            this.rbtnOffline.Location = new System.Drawing.Point(this.rbtnOnline.Right + 10, this.rbtnOnline.Top);
            this.rbtnOffline.Width = 170;
            this.Controls.Add(this.rbtnOffline);
            y = FormLayout.AddRow(this, "License server", this.cmbLicenseServer, y);
            y = FormLayout.AddRow(this, "Edition", this.cmbEdition, y);
            y = FormLayout.AddRow(this, "Customer code", this.txtCustomerCode, y);
            y = FormLayout.AddRow(this, "Activation code", this.txtActivationCode, y);
            y = FormLayout.AddRow(this, "No. of licenses", this.cmbNoOfLicenses, y);
            FormLayout.AddRow(this, "Response file", this.txtLicenseFile, y, 200);
            Button btnBrowse = new Button();
            btnBrowse.Text = "...";
            btnBrowse.Size = new System.Drawing.Size(40, 22);
            btnBrowse.Location = new System.Drawing.Point(this.txtLicenseFile.Right + 6, this.txtLicenseFile.Top - 1);
            btnBrowse.Click += this.btnBrowse_Click;
            this.Controls.Add(btnBrowse);
            FormLayout.AddButton(this, "Activate", 98, 292, this.btnActivate_Click);
            FormLayout.AddButton(this, "Close", 12, 292, (s, e) => this.Close());
            this.Name = "ApplicationLicense";
            this.Text = Resources.ApplicationLicenseTitle;
            this.Shown += (s, e) => this.Run(this.LoadData);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Compares the displayed text of the activation type, so it depends on the type list
        /// having a display key of exactly "Trial".
        /// </summary>
        private bool IsTrial
        {
            get { return this.cmbActivationType.Text == "Trial"; }
        }

        private void LoadData()
        {
            using (BAL.ApplicationManager manager = new BAL.ApplicationManager())
            {
                // A true key shows the current edition; a false key shows the reason the licence
                // check gave.
                KeyValuePair<bool, string> status = manager.CheckApplicationLicense(true);
                this.lblStatus.Text = status.Key
                    ? string.Format(Resources.LicenseText, BAL.ApplicationManager.LicenseEdition)
                    : status.Value;
            }
            using (BAL.ApplicationLicense license = new BAL.ApplicationLicense())
            {
                this.cmbActivationType.DataSource = license.ActivationTypes.ToList();
                this.cmbLicenseServer.DataSource = license.LicenseServers.ToList();
                this.activationCounts = license.ActivationCounts;
            }
            // Offers the keys of activationCounts as choices; the box also accepts a typed number,
            // which ValidateData checks.
            this.cmbNoOfLicenses.Items.AddRange(this.activationCounts.Keys.ToArray());
            // With no counts, setting index 0 throws, and Run reports the error.
            this.cmbNoOfLicenses.SelectedIndex = 0;
        }

        private void LoadEditions()
        {
            using (BAL.ApplicationLicense license = new BAL.ApplicationLicense())
            {
                // The edition list depends on the activation type: trial editions for Trial,
                // licence editions otherwise.
                this.cmbEdition.DataSource = (this.IsTrial ? license.TrialEditions : license.Editions).ToList();
            }
            // Customer code, activation code and count apply only to licences, so they are
            // disabled for a trial.
            this.txtCustomerCode.Enabled = this.txtActivationCode.Enabled = this.cmbNoOfLicenses.Enabled = !this.IsTrial;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtLicenseFile.Text = dialog.FileName;
                    // Choosing a response file also switches to offline activation.
                    this.rbtnOffline.Checked = true;
                }
            }
        }

        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first problem with a warning. The
        /// server is required only online, an existing file only offline, and the licence fields
        /// only when the type is not Trial.
        /// </summary>
        private bool ValidateData()
        {
            if (this.cmbActivationType.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationActivationTypeNotSpecified);
                return false;
            }
            if (this.cmbEdition.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationEditionNotSpecified);
                return false;
            }
            if (this.rbtnOnline.Checked && this.cmbLicenseServer.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationLicenseServerNotSpecified);
                return false;
            }
            if (this.rbtnOffline.Checked)
            {
                if (string.IsNullOrWhiteSpace(this.txtLicenseFile.Text))
                {
                    this.ShowWarning(Resources.ValidationLicenseFileNotSpecified);
                    return false;
                }
                if (!File.Exists(this.txtLicenseFile.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationLicenseFileNotFound);
                    return false;
                }
            }
            if (!this.IsTrial)
            {
                short number;
                if (string.IsNullOrWhiteSpace(this.txtCustomerCode.Text))
                {
                    this.ShowWarning(Resources.ValidationCustomerCodeNotSpecified);
                    this.txtCustomerCode.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(this.txtActivationCode.Text))
                {
                    this.ShowWarning(Resources.ValidationActivationCodeNotSpecified);
                    this.txtActivationCode.Focus();
                    return false;
                }
                // A count passes if it is a listed key or parses as a short. Typed "25" becomes
                // 25, while "abc" or "40000" (above 32767) is refused.
                if (!this.activationCounts.ContainsKey(this.cmbNoOfLicenses.Text) && !short.TryParse(this.cmbNoOfLicenses.Text, out number))
                {
                    this.ShowWarning(Resources.ValidationNoOfLicensesNotSpecified);
                    this.cmbNoOfLicenses.Focus();
                    return false;
                }
            }
            return true;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (!this.ValidateData())
                return;
            this.Run(() =>
            {
                using (BAL.ApplicationLicense license = new BAL.ApplicationLicense())
                {
                    // Sends the edition's display text (Key), not its byte value, matching the
                    // edition box's ValueMember of "Key".
                    license.Edition = ((KeyValuePair<string, byte>)this.cmbEdition.SelectedItem).Key;
                    license.Version = Application.ProductVersion;
                    // Online activation needs the server address; offline activation instead reads
                    // the response file's text, with the path trimmed as in ValidateData.
                    if (this.rbtnOnline.Checked)
                        license.LicenseServer = ((KeyValuePair<string, string>)this.cmbLicenseServer.SelectedItem).Value;
                    else
                        license.Contents = File.ReadAllText(this.txtLicenseFile.Text.Trim());

                    if (this.IsTrial)
                    {
                        if (this.rbtnOnline.Checked) license.ActivateTrialOnline();
                        else license.ActivateTrialOffline();
                    }
                    else
                    {
                        short count;
                        license.CustomerCode = this.txtCustomerCode.Text.Trim();
                        license.ActivationCode = this.txtActivationCode.Text.Trim();
                        // Uses the mapped number for a listed count, otherwise parses the typed
                        // text, which ValidateData has already confirmed to be a short.
                        license.NoOfLicenses = this.activationCounts.TryGetValue(this.cmbNoOfLicenses.Text, out count) ? count : short.Parse(this.cmbNoOfLicenses.Text);
                        if (this.rbtnOnline.Checked) license.ActivateLicenseOnline();
                        else license.ActivateLicenseOffline();
                    }
                }
                // Reached only if the activation call did not throw; LoadData then refreshes the
                // status text.
                this.ShowInformation(Resources.ApplicationLicenseActivatedSuccessfully);
                this.DataUpdated = true;
                this.LoadData();
            });
        }

        /// <summary>
        /// The two catch branches do the same work; the finally block restores the cursor whether
        /// or not the action fails.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                action();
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
