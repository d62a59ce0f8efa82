/*
 * Lets a user add or edit one SMTP account record and assign it to a group. The constructor only
 * stores the record id. Load sets the window title, and Shown fills the provider list and the
 * active groups, then copies the stored record into the fields when the id is above zero. Both
 * save buttons run ValidateData, build an entity with GetData and pass it to the business-layer
 * Save. A new record keeps the id that Save returns, so EditMode follows it. The TEST link
 * validates without the group check and sends a test message, and the Group link opens the group
 * manager, whose DataChanged event reloads the group list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Console.BAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;


namespace Zalviria.Alert.Console.APP.Forms
{
    partial class SmtpConfiguration : FormBase
    {
        #region Fields

        /// <summary>
        /// Backing value for SMTPConfigID; zero or less means the form is adding a new record.
        /// </summary>
        private long id;

        /// <summary>
        /// Address as loaded by SetData or saved in add mode; ValidateData compares the typed
        /// address against it to decide whether a duplicate lookup is needed.
        /// </summary>
        private string email;

        #endregion

        #region Properties

        private long SMTPConfigID
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }

        private string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.email = value;
            }
        }

        /// <summary>
        /// Derived only from the id: a form built with 0 is in add mode, one built with 12 is in
        /// edit mode, and it flips once a first save stores a positive id.
        /// </summary>
        private bool EditMode
        {
            get
            {
                return (this.SMTPConfigID > 0);
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Only stores the id; fields are filled later by LoadData when the form is shown.
        /// </summary>
        public SmtpConfiguration(long id)
        {
            this.InitializeComponent();
            this.SMTPConfigID = id;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, showing a message,
        /// focusing that control and returning false. isTestEmail true skips only the group check.
        /// Every text check trims first, so a value of only spaces counts as empty. Passing can
        /// also update Email as a side effect (see below).
        /// </summary>
        public bool ValidateData(bool isTestEmail)
        {
            if (string.IsNullOrWhiteSpace(this.txtMail.Text.Trim()))
            {
                this.ShowWarning(Properties.Resources.ValidationEmailIsNotSpecified);
                this.txtMail.Focus();
                return false;
            }

            if (!string.IsNullOrWhiteSpace(this.txtMail.Text.Trim()))
            {
                // The format is checked by RegexUtility only once emptiness has been ruled out.
                if (!Zalviria.Win.Core.Utilities.RegexUtility.IsValidEmail(this.txtMail.Text.Trim()))
                {
                    this.ShowWarning(Properties.Resources.ValidationEmailNotValid);
                    this.txtMail.Focus();
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(this.txtPassword.Text.Trim()))
            {
                this.ShowInformation(Properties.Resources.ValidationPasswordNotSpecified);
                this.txtPassword.Focus();
                return false;
            }

            if (this.cmbProvider.SelectedItem == null)
            {
                this.ShowWarning(Properties.Resources.ValidationProviderIsNotSpecified);
                this.cmbProvider.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.txtServer.Text.Trim()))
            {
                this.ShowWarning(Properties.Resources.ValidationServerIsNotSpecified);
                this.txtServer.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.txtPort.Text.Trim()))
            {
                this.ShowWarning(Properties.Resources.ValidationPortIsNotSpecified);
                this.txtPort.Focus();
                return false;
            }

            // Any text int.TryParse accepts passes, such as "587"; "587a" or a number too large
            // for int fails. GetData later calls int.Parse on the same text, so this check keeps
            // that call from throwing.
            int number;
            if (!string.IsNullOrWhiteSpace(this.txtPort.Text))
            {
                number = 0;
                if (!int.TryParse(this.txtPort.Text, out number))
                {
                    this.ShowWarning(Properties.Resources.ValidationPortsNotValid);
                    this.txtPort.Focus();
                    return false;
                }
            }

            // The limit and the actual limit get the same two checks as the port: not empty, then
            // parseable as int.
            if (string.IsNullOrWhiteSpace(this.txtOutgoinglimit.Text.Trim()))
            {
                this.ShowWarning(Properties.Resources.ValidationOutGoingLimitIsnotSpecified);
                this.txtOutgoinglimit.Focus();
                return false;
            }
            if (!string.IsNullOrWhiteSpace(this.txtOutgoinglimit.Text.Trim()))
            {
                number = 0;
                if (!int.TryParse(this.txtOutgoinglimit.Text.Trim(), out number))
                {
                    this.ShowWarning(Properties.Resources.ValidationLimitIsNotValid);
                    this.txtOutgoinglimit.Focus();
                    return false;
                }
            }
            if (string.IsNullOrWhiteSpace(this.txtOutgoingActuallimit.Text.Trim()))
            {
                this.ShowWarning(Properties.Resources.ValidationOutGoingLimitIsnotSpecified);
                this.txtOutgoingActuallimit.Focus();
                return false;
            }
            if (!string.IsNullOrWhiteSpace(this.txtOutgoingActuallimit.Text.Trim()))
            {
                number = 0;
                if (!int.TryParse(this.txtOutgoingActuallimit.Text.Trim(), out number))
                {
                    this.ShowWarning(Properties.Resources.ValidationLimitIsNotValid);
                    this.txtOutgoingActuallimit.Focus();
                    return false;
                }
            }
            // Saving needs a group because GetData(false) casts cmbGroup.SelectedItem and reads
            // its ID, which would throw on a null selection; a test send does not use the group.
            if (!isTestEmail)
            {
                if (this.cmbGroup.SelectedItem == null)
                {
                    this.ShowWarning(Properties.Resources.ValidationGroupIsNotSpecified);
                    this.cmbGroup.Focus();
                    return false;
                }
            }
            using (Zalviria.Alert.Console.BAL.SmtpConfiguration manager = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
            {
                if (!this.EditMode)
                {
                    if (manager.IsMailExist(this.txtMail.Text.ToLower().Trim()))
                    {
                        this.ShowWarning(string.Format(Properties.Resources.WarningEmailAlreadyExist, this.txtMail.Text.Trim()));
                        this.txtMail.Focus();
                        return false;
                    }
                }
                else
                {
                    // If Email is null, as when SetData never ran, the duplicate lookup is
                    // skipped.
                    if (this.Email != null)
                    {
                        if (!this.txtMail.Text.Trim().ToLower().Equals(this.Email.ToLower()))
                        {
                            if (manager.IsMailExist(this.txtMail.Text.ToLower().Trim()))
                            {
                                this.ShowWarning(string.Format(Properties.Resources.WarningEmailAlreadyExist, this.txtMail.Text.Trim()));
                                this.txtMail.Focus();
                                return false;
                            }
                            // Email is updated during validation, before any save, so a second
                            // validation with the same text skips the lookup.
                            this.Email = this.txtMail.Text;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Edit mode appends the separator and id, e.g. id 12 gives the formatted edit title, the
        /// separator, then "12". It runs on Load and again after Save, so a record just added gets
        /// the edit title.
        /// </summary>
        private void SetTitle()
        {
            if (this.EditMode)
            {
                string mode = string.Format(Properties.Resources.SMTPConfigurationTitle, Properties.Resources.EditText);
                this.Text = string.Format("{0} {1} {2}", mode, Properties.Resources.ApplicationTitleSeparator, this.SMTPConfigID);
            }
            else
            {
                this.Text = string.Format(Properties.Resources.SMTPConfigurationTitle, Properties.Resources.AddText);
            }
        }

        /// <summary>
        /// Relies on ValidateData having passed: int.Parse and the casts on the combo selections
        /// throw on empty or invalid input. Values are trimmed; the group is read only when not
        /// testing, and ID is set only for a positive id, otherwise left at the entity default.
        /// </summary>
        private ESmtpConfiguration GetData(bool isTestEmail)
        {
            ESmtpConfiguration entity = new ESmtpConfiguration();
            entity.Email = this.txtMail.Text.Trim();
            entity.Password = this.txtPassword.Text.Trim();
            entity.Server = this.txtServer.Text.Trim();
            if (!isTestEmail)
                entity.GroupID = ((ESmtpGroup)this.cmbGroup.SelectedItem).ID;
            entity.UseSSL = this.chkSSL.Checked;
            entity.Port = int.Parse(this.txtPort.Text.Trim());
            entity.Provider = ((ESmtpProvider)this.cmbProvider.SelectedItem).Provider;
            entity.DailyOutgoingQuota = int.Parse(this.txtOutgoinglimit.Text.Trim());
            entity.OutgoingActuallimit = int.Parse(this.txtOutgoingActuallimit.Text.Trim());

            if (this.SMTPConfigID > 0)
                entity.ID = this.SMTPConfigID;

            return entity;
        }

        /// <summary>
        /// Needs the group list bound by LoadGroups. Fills the fields from the record stored under
        /// SMTPConfigID.
        /// </summary>
        private void SetData(List<ESmtpGroup> groups)
        {
            ESmtpConfiguration configuration = null;

            using (Zalviria.Alert.Console.BAL.SmtpConfiguration manager = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
            {
                configuration = manager.Get(this.SMTPConfigID);
            }

            // Setting Text can select the matching provider and raise SelectedIndexChanged, which
            // rewrites server, port, limits and SSL; setting the provider first lets the stored
            // values written below win.
            this.cmbProvider.Text = configuration.Provider;
            this.txtMail.Text = configuration.Email;
            this.txtPassword.Text = configuration.Password;
            this.txtServer.Text = configuration.Server;
            // If the stored group is not in the active list, FirstOrDefault gives null, IndexOf
            // returns -1 and no group is selected, so saving asks for one.
            this.cmbGroup.SelectedIndex = this.cmbGroup.Items.IndexOf(groups.Where(t => t.ID == configuration.GroupID).FirstOrDefault());
            this.txtPort.Text = configuration.Port.ToString();
            this.chkSSL.Checked = configuration.UseSSL;
            this.txtOutgoinglimit.Text = configuration.DailyOutgoingQuota.ToString();
            this.txtOutgoingActuallimit.Text = configuration.OutgoingActuallimit.ToString();
            // Records the loaded address for the duplicate check in ValidateData.
            this.Email = configuration.Email;
        }

        /// <summary>
        /// Providers are bound before SetData runs, so the stored provider text can match an item.
        /// The groups are also bound first, since SetData needs that list to select the stored
        /// group.
        /// </summary>
        private void LoadData()
        {
            this.LoadServerType();

            List<ESmtpGroup> SmtpGroups = this.LoadGroups();

            if (this.SMTPConfigID > 0 )
            {
                this.SetData(SmtpGroups);
            }
        }

        /// <summary>
        /// Builds three fixed choices. Gmail and Yahoo carry a server name. "Other" has no server
        /// and a null Port. Its name is compared in cmbProvider_SelectedIndexChanged to unlock the
        /// actual-limit field, so the two strings must stay equal. Binding the list can select its
        /// first entry and fill the fields through that handler.
        /// </summary>
        private void LoadServerType()
        {
            List<ESmtpProvider> serverType = new List<ESmtpProvider>();

            ESmtpProvider type = new ESmtpProvider();
            type.Provider = "Gmail";
            type.Server = "smtp.gmail.com";
            serverType.Add(type);

            type = new ESmtpProvider();
            type.Provider = "Yahoo";
            type.Server =  "smtp.mail.yahoo.com";
            serverType.Add(type);

            ESmtpProvider other = new ESmtpProvider();
            other.Provider = "Other";
            other.Port = null;

            serverType.Add(other);

            this.cmbProvider.DataSource = serverType;
            this.cmbProvider.DisplayMember = "Provider";
        }

        /// <summary>
        /// Keeps only groups whose Status is true and clears the selection, so the user must pick
        /// one before saving. The list is returned for SetData.
        /// </summary>
        private List<ESmtpGroup> LoadGroups()
        {
            List<ESmtpGroup> groups = null;

            using (Zalviria.Alert.Console.BAL.SmtpGroup manager = new Zalviria.Alert.Console.BAL.SmtpGroup())
            {
                groups = manager.List(false);
                groups = groups.Where(t => t.Status==true).ToList();
            }

            this.cmbGroup.DataSource = groups;
            this.cmbGroup.DisplayMember = "Name";
            this.cmbGroup.SelectedIndex = -1;

            return groups;
        }

        #endregion

        #region Event(s)

        /// <summary>
        /// Marks the form's data as updated and rebinds the groups after the group manager reports
        /// a change. Rebinding clears any group already chosen.
        /// </summary>
        void SmtpGroup_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.DataUpdated = true;
                this.LoadGroups();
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
        /// Only the title is set here; the data is loaded in the Shown handler.
        /// </summary>
        private void SMTPConfiguration_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetTitle();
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

        private void SMTPConfiguration_Shown(object sender, EventArgs e)
        {
            try
            {
                this.LoadData();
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
        /// Saves without closing. In add mode the returned id and the address are stored, so
        /// EditMode turns on and later saves and validations treat the record as existing. SetTitle
        /// then shows the edit title.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            ESmtpConfiguration entity = null;
            try
            {
                if (!this.ValidateData(false))
                    return;
                using (Zalviria.Alert.Console.BAL.SmtpConfiguration manager = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
                {
                    entity = this.GetData(false);

                    if (this.EditMode)
                    {
                        manager.Save(entity);
                    }
                    else
                    {
                        this.SMTPConfigID = manager.Save(entity);
                        this.Email = entity.Email;
                    }
                }
                this.DataUpdated = true;
                this.ShowInformation(string.Format(Properties.Resources.SMTPConfigurationSaved, this.txtMail.Text.Trim()));
                this.SetTitle();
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
        /// Same save path as btnSave_Click, then closes. Email is not updated in add mode, since
        /// the form is closing.
        /// </summary>
        private void btnSaveAndClose_Click(object sender, EventArgs e)
        {
            ESmtpConfiguration entity = null;
            try
            {
                if (!this.ValidateData(false))
                    return;

                using (Zalviria.Alert.Console.BAL.SmtpConfiguration manager = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
                {
                    entity = this.GetData(false);

                    if (this.EditMode)
                    {
                        manager.Save(entity);
                    }
                    else
                    {
                        this.SMTPConfigID = manager.Save(entity);
                    }
                }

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

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Only "Other" leaves the actual-limit field editable. The limit is set 50 below the
        /// provider quota, e.g. a quota of 500 gives actual 500 and limit 450, and a quota of 0
        /// gives -50. Selecting a provider overwrites server, port and SSL.
        /// </summary>
        private void cmbProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cmbProvider.SelectedItem == null)
                    return;

                ESmtpProvider provider = ((ESmtpProvider)this.cmbProvider.SelectedItem);

                this.txtOutgoingActuallimit.ReadOnly = (provider.Provider != "Other" ? true : false);
                this.txtServer.Text = provider.Server;
                this.txtOutgoingActuallimit.Text = provider.DailyOutgoingQuota.ToString();
                this.txtOutgoinglimit.Text = (provider.DailyOutgoingQuota - 50).ToString();
                this.txtPort.Text = provider.Port.ToString();
                this.chkSSL.Checked = provider.UseSSL;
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
        /// Validates without the group, shows a wait cursor and sends a test with the current
        /// fields. The finally block restores the cursor on success or failure.
        /// </summary>
        private void linklblTest_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ESmtpConfiguration entity = null;
            try
            {
                if (!this.ValidateData(true))
                    return;

                this.Cursor = Cursors.WaitCursor;

                using (Zalviria.Alert.Console.BAL.SmtpConfiguration manager = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
                {
                    entity = this.GetData(true);
                    manager.Test(entity);
                }

                this.ShowInformation(Properties.Resources.TestEmailSentSuccessfully);
            }
            catch (System.Net.WebException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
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
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the group manager modally. Its DataChanged event is wired to
        /// SmtpGroup_DataChanged, so the group list is reloaded while the dialog is open. The
        /// dialog is disposed when it closes.
        /// </summary>
        private void linklblGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (SmtpGroupManager manager = new SmtpGroupManager())
                {
                    manager.DataChanged += new DataChangedEventHandler(this.SmtpGroup_DataChanged);
                    manager.ShowDialog();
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

        #endregion
    }
}
