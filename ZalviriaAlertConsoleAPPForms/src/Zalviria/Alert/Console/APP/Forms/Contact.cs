/*
 * Edits one address-book contact in a fixed dialog, and the constructor id picks the mode: 0 adds
 * a contact, a positive id loads that contact. On Shown the group list is fetched and bound; in
 * edit mode the contact's fields then fill the inputs and its group is selected by ID. Save runs
 * ValidateData, copies the trimmed inputs and the chosen group into a new EContact, and saves it
 * through BAL.Contact. It then hands the result to DataChanged listeners and closes. Each business
 * call opens and disposes its own BAL object, and errors are logged and shown while the form stays
 * open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Adds (id 0) or edits one contact of the address book and its group.
    /// </summary>
    internal class Contact : FormBase
    {
        /// <summary>
        /// Zero or less means a new contact; after a save that returns a positive id, it holds that
        /// id.
        /// </summary>
        private long id;
        private TextBox txtName;
        private TextBox txtEmail;
        private TextBox txtAlternateEmail;
        private TextBox txtMobile;
        private TextBox txtAlternateMobile;
        private TextBox txtCompany;
        private TextBox txtAddress;
        private TextBox txtBirthday;
        private TextBox txtAnniversary;
        private TextBox txtDescription;
        private ComboBox cmbGroup;
        private CheckBox chkStatus;
        private CheckBox chkDND;

        public Contact(long id)
            : base(Resources.ApplicationTitle)
        {
            this.id = id;
            this.InitializeComponent();
        }

        /// <summary>
        /// A positive id makes Shown load the contact and makes ValidateData skip the
        /// duplicate-email check.
        /// </summary>
        private bool EditMode
        {
            get { return this.id > 0; }
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.txtEmail = new TextBox();
            this.txtAlternateEmail = new TextBox();
            this.txtMobile = new TextBox();
            this.txtAlternateMobile = new TextBox();
            this.txtCompany = new TextBox();
            this.txtAddress = new TextBox();
            this.txtBirthday = new TextBox();
            this.txtAnniversary = new TextBox();
            this.txtDescription = new TextBox();
            this.cmbGroup = new ComboBox();
            this.chkStatus = new CheckBox();
            this.chkDND = new CheckBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 470);
            this.txtAddress.Multiline = true;
            this.txtAddress.Height = 46;
            this.cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.chkStatus.Text = Resources.Enabled;
            this.chkStatus.Checked = true;
            this.chkDND.Text = "Do not disturb";
            int y = FormLayout.Left;
            y = FormLayout.AddRow(this, "Name", this.txtName, y);
            y = FormLayout.AddRow(this, "Email", this.txtEmail, y);
            y = FormLayout.AddRow(this, "Alternate email", this.txtAlternateEmail, y);
            y = FormLayout.AddRow(this, "Mobile", this.txtMobile, y);
            y = FormLayout.AddRow(this, "Alternate mobile", this.txtAlternateMobile, y);
            y = FormLayout.AddRow(this, "Company", this.txtCompany, y);
            y = FormLayout.AddRow(this, "Address", this.txtAddress, y);
            y = FormLayout.AddRow(this, "Birthday", this.txtBirthday, y);
            y = FormLayout.AddRow(this, "Anniversary", this.txtAnniversary, y);
            y = FormLayout.AddRow(this, "Description", this.txtDescription, y);
            y = FormLayout.AddRow(this, Resources.ContactGroupTitle, this.cmbGroup, y);
            y = FormLayout.AddRow(this, string.Empty, this.chkStatus, y);
            FormLayout.AddRow(this, string.Empty, this.chkDND, y);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 432, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 432, (s, e) => this.Close());
            this.Name = "Contact";
            this.Text = Resources.ContactTitle;
            this.Shown += this.Contact_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Contact_Shown(object sender, EventArgs e)
        {
            try
            {
                List<EContactGroup> groups = null;
                using (BAL.ContactGroup business = new BAL.ContactGroup())
                {
                    groups = business.List(false);
                }
                // Binding a list selects its first item by default, so the index is reset to -1
                // afterwards; a new contact then starts with no group, and ValidateData insists
                // that one is chosen.
                this.cmbGroup.DataSource = groups;
                this.cmbGroup.DisplayMember = "Name";
                this.cmbGroup.SelectedIndex = -1;

                if (this.EditMode)
                {
                    EContact contact = null;
                    using (BAL.Contact business = new BAL.Contact())
                    {
                        contact = business.Get(this.id);
                    }
                    this.txtName.Text = contact.Name;
                    this.txtEmail.Text = contact.Email;
                    this.txtAlternateEmail.Text = contact.AlternateEmail;
                    this.txtMobile.Text = contact.Mobile;
                    this.txtAlternateMobile.Text = contact.AlternateMobile;
                    this.txtCompany.Text = contact.Company;
                    this.txtAddress.Text = contact.Address;
                    this.txtBirthday.Text = contact.Birthday;
                    this.txtAnniversary.Text = contact.Anniversary;
                    this.txtDescription.Text = contact.Description;
                    this.chkStatus.Checked = contact.Status;
                    this.chkDND.Checked = contact.DND;
                    // FindIndex gives -1 when no listed group has the contact's GroupID, which
                    // leaves the box empty and makes the user pick again before saving.
                    this.cmbGroup.SelectedIndex = groups.FindIndex(t => t.ID == contact.GroupID);
                }
            }
            catch (BusinessException ex)
            {
                // Load failures are logged and shown, but the dialog stays open with whatever
                // fields were filled.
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
        /// Checks the inputs in order and stops at the first failure, warning and focusing the
        /// control at fault. The business-layer duplicate check runs last, so it is reached only
        /// when every local rule holds.
        /// </summary>
        private bool ValidateData()
        {
            if (string.IsNullOrWhiteSpace(this.txtName.Text))
            {
                this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                this.txtName.Focus();
                return false;
            }
            // At least one way to reach the contact is required; either an email or a mobile alone
            // is enough.
            if (string.IsNullOrWhiteSpace(this.txtEmail.Text) && string.IsNullOrWhiteSpace(this.txtMobile.Text))
            {
                this.ShowWarning(Resources.ValidationEmailOrMobileIsRequired);
                this.txtEmail.Focus();
                return false;
            }
            foreach (TextBox mail in new TextBox[] { this.txtEmail, this.txtAlternateEmail })
            {
                // An empty address passes; a filled one must match RegexUtility's email rule after
                // trimming.
                if (!string.IsNullOrWhiteSpace(mail.Text) && !RegexUtility.IsValidEmail(mail.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationEmailNotValid);
                    mail.Focus();
                    return false;
                }
            }
            long number;
            foreach (TextBox mobile in new TextBox[] { this.txtMobile, this.txtAlternateMobile })
            {
                string text = mobile.Text.Trim();
                // A filled number must be exactly 10 characters and parse as a long: 9876543210
                // passes, while 987654321 and 98765-43210 fail on length.
                if (text.Length > 0 && (text.Length != 10 || !long.TryParse(text, out number)))
                {
                    this.ShowWarning(Resources.ValidationMobileISNotValid);
                    mobile.Focus();
                    return false;
                }
            }
            if (this.cmbGroup.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationGroupIsNotSpecified);
                this.cmbGroup.Focus();
                return false;
            }
            // Only a new contact's email is checked against the book, trimmed and lowercased; an
            // edited contact keeps its email without this check.
            if (!this.EditMode && !string.IsNullOrWhiteSpace(this.txtEmail.Text))
            {
                using (BAL.Contact business = new BAL.Contact())
                {
                    if (business.IsContactExist(this.txtEmail.Text.Trim().ToLower()))
                    {
                        this.ShowWarning(string.Format(Resources.WarningEmailAlreadyExist, this.txtEmail.Text.Trim()));
                        this.txtEmail.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.ValidateData())
                    return;

                EContact contact = new EContact();
                contact.ID = this.id;
                contact.Name = this.txtName.Text.Trim();
                contact.Email = this.txtEmail.Text.Trim();
                contact.AlternateEmail = this.txtAlternateEmail.Text.Trim();
                contact.Mobile = this.txtMobile.Text.Trim();
                contact.AlternateMobile = this.txtAlternateMobile.Text.Trim();
                contact.Company = this.txtCompany.Text.Trim();
                contact.Address = this.txtAddress.Text.Trim();
                contact.Birthday = this.txtBirthday.Text.Trim();
                contact.Anniversary = this.txtAnniversary.Text.Trim();
                contact.Description = this.txtDescription.Text.Trim();
                contact.Status = this.chkStatus.Checked;
                contact.DND = this.chkDND.Checked;
                // ValidateData has already required a selected group, so both casts have an item
                // to read; GroupName is copied because ContactManager's grid shows that column.
                contact.GroupID = ((EContactGroup)this.cmbGroup.SelectedItem).ID;
                contact.GroupName = ((EContactGroup)this.cmbGroup.SelectedItem).Name;

                using (BAL.Contact business = new BAL.Contact())
                {
                    // A positive return becomes both the contact's id and the form's id; otherwise
                    // the id set above is kept.
                    long savedId = business.Save(contact);
                    if (savedId > 0)
                        contact.ID = this.id = savedId;
                }
                this.ShowInformation(string.Format(Resources.ContactSavedSuccessfully, contact.Name));
                // The saved contact goes out with DataChanged; ContactManager listens to that
                // event and reloads its grid.
                this.DataChangedEventArgs.Data = contact;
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
