/*
 * Adds or edits an ESmtpGroup through BAL.SmtpGroup, in the same way as the other editor windows.
 * When shown with a positive id, the window loads the group and remembers its name. Save requires
 * a name and a display name, and refuses a name another group already has unless it is unchanged
 * apart from case. It then saves the trimmed values, keeps the returned id and hands the group to
 * DataChangedEventArgs.Data. Success sets DataUpdated and closes the window; errors are logged and
 * shown.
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
    /// Adds (id 0) or edits one SMTP group, the sender an e-mail alert is sent from. The accounts
    /// of a group are chosen in the SMTP configuration window.
    /// </summary>
    internal class SmtpGroup : FormBase
    {
        /// <summary>
        /// Zero means a new group; it is replaced by a positive id returned from Save.
        /// </summary>
        private long id;
        /// <summary>
        /// Null for a new group. string.Equals with null is false, so a new name is always checked
        /// for uniqueness.
        /// </summary>
        private string oldName;
        private TextBox txtName;
        private TextBox txtDisplayName;
        private TextBox txtDescription;
        private CheckBox chkStatus;

        public SmtpGroup(long id)
            : base(Resources.ApplicationTitle)
        {
            this.id = id;
            this.InitializeComponent();
        }

        /// <summary>
        /// The 46-high description row advances by max(30, 52) = 52. The buttons are at y = 162 in
        /// a 430-wide client, so Save starts at 430 − 98 − 80 = 252 and Close at 338.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.txtDisplayName = new TextBox();
            this.txtDescription = new TextBox();
            this.chkStatus = new CheckBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 200);
            this.txtDescription.Multiline = true;
            this.txtDescription.Height = 46;
            this.chkStatus.Text = Resources.Enabled;
            this.chkStatus.Checked = true;
            int y = FormLayout.Left;
            y = FormLayout.AddRow(this, "Name", this.txtName, y);
            y = FormLayout.AddRow(this, "Display name", this.txtDisplayName, y);
            y = FormLayout.AddRow(this, "Description", this.txtDescription, y);
            FormLayout.AddRow(this, string.Empty, this.chkStatus, y);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 162, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 162, (s, e) => this.Close());
            this.Name = "SmtpGroup";
            this.Text = Resources.SmtpGroupTitle;
            this.Shown += this.SmtpGroup_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void SmtpGroup_Shown(object sender, EventArgs e)
        {
            try
            {
                // Only a positive id loads a group; otherwise the boxes stay empty and the group
                // starts enabled.
                if (this.id > 0)
                {
                    ESmtpGroup group = null;
                    using (BAL.SmtpGroup business = new BAL.SmtpGroup())
                    {
                        group = business.Get(this.id);
                    }
                    this.oldName = group.Name;
                    this.txtName.Text = group.Name;
                    this.txtDisplayName.Text = group.DisplayName;
                    this.txtDescription.Text = group.Description;
                    this.chkStatus.Checked = group.Status;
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
                // Trimmed once, so the same value is checked, compared for uniqueness and saved;
                // for example " Ops " is stored as "Ops".
                string name = this.txtName.Text.Trim();
                if (string.IsNullOrWhiteSpace(name))
                {
                    this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                    this.txtName.Focus();
                    return;
                }
                // A whitespace-only display name is rejected here; an accepted one is trimmed when
                // it is stored.
                if (string.IsNullOrWhiteSpace(this.txtDisplayName.Text))
                {
                    this.ShowWarning(Resources.ValidationDisplayIsNotSpecified);
                    this.txtDisplayName.Focus();
                    return;
                }

                using (BAL.SmtpGroup business = new BAL.SmtpGroup())
                {
                    if (!name.Equals(this.oldName, StringComparison.OrdinalIgnoreCase) && business.IsGroupExist(name))
                    {
                        this.ShowWarning(string.Format(Resources.WarningToGroupNameExist, name));
                        this.txtName.Focus();
                        return;
                    }

                    ESmtpGroup group = new ESmtpGroup();
                    group.ID = this.id;
                    group.Name = name;
                    group.DisplayName = this.txtDisplayName.Text.Trim();
                    // The description may be empty; it is not validated.
                    group.Description = this.txtDescription.Text.Trim();
                    group.Status = this.chkStatus.Checked;
                    long savedId = business.Save(group);
                    // When Save returns zero or less, the form's id and the group's ID stay as
                    // they were.
                    if (savedId > 0)
                        group.ID = this.id = savedId;
                    this.oldName = name;
                    // Set inside the using block, so it only happens after Save has returned.
                    this.DataChangedEventArgs.Data = group;
                }

                // The same message is shown after both adding and editing.
                this.ShowInformation(string.Format(Resources.GroupCreatedSuccessfully, name));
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
