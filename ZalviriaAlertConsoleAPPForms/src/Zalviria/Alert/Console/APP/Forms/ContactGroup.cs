/*
 * Adds or edits one contact group in a small fixed dialog. A positive id makes Shown load the
 * group and remember its name in oldName. Save checks the trimmed name and asks BAL.ContactGroup
 * whether another group already uses it. It then saves the group and passes it to DataChanged
 * listeners before closing.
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
    /// Adds (id 0) or edits one contact group. A group's name is what recipients write between
    /// angle brackets, so it must be unique.
    /// </summary>
    internal class ContactGroup : FormBase
    {
        private long id;
        /// <summary>
        /// Name as loaded or last saved; it stays null for a new group.
        /// </summary>
        private string oldName;
        private TextBox txtName;
        private TextBox txtDescription;
        private CheckBox chkStatus;

        public ContactGroup(long id)
            : base(Resources.ApplicationTitle)
        {
            this.id = id;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.txtDescription = new TextBox();
            this.chkStatus = new CheckBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 170);
            this.txtDescription.Multiline = true;
            this.txtDescription.Height = 46;
            this.chkStatus.Text = Resources.Enabled;
            this.chkStatus.Checked = true;
            int y = FormLayout.Left;
            y = FormLayout.AddRow(this, "Name", this.txtName, y);
            y = FormLayout.AddRow(this, "Description", this.txtDescription, y);
            FormLayout.AddRow(this, string.Empty, this.chkStatus, y);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 132, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 132, (s, e) => this.Close());
            this.Name = "ContactGroup";
            this.Text = Resources.ContactGroupTitle;
            this.Shown += this.ContactGroup_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ContactGroup_Shown(object sender, EventArgs e)
        {
            try
            {
                // Only a positive id loads a group; otherwise the inputs keep their defaults, with
                // the status box checked.
                if (this.id > 0)
                {
                    EContactGroup group = null;
                    using (BAL.ContactGroup business = new BAL.ContactGroup())
                    {
                        group = business.Get(this.id);
                    }
                    this.oldName = group.Name;
                    this.txtName.Text = group.Name;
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
                string name = this.txtName.Text.Trim();
                if (string.IsNullOrWhiteSpace(name))
                {
                    this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                    this.txtName.Focus();
                    return;
                }

                // One BAL object serves both the existence check and the save. The comparison with
                // oldName ignores case, so renaming Sales to sales skips IsGroupExist. A new
                // group, whose oldName is null, never matches and is always checked.
                using (BAL.ContactGroup business = new BAL.ContactGroup())
                {
                    // A renamed or new group must not take the name of another group.
                    if (!name.Equals(this.oldName, StringComparison.OrdinalIgnoreCase) && business.IsGroupExist(name))
                    {
                        this.ShowWarning(string.Format(Resources.WarningToGroupNameExist, name));
                        this.txtName.Focus();
                        return;
                    }

                    EContactGroup group = new EContactGroup();
                    group.ID = this.id;
                    group.Name = name;
                    group.Description = this.txtDescription.Text.Trim();
                    group.Status = this.chkStatus.Checked;
                    // A positive return replaces the id on both the group and the form, and
                    // oldName then follows the saved name.
                    long savedId = business.Save(group);
                    if (savedId > 0)
                        group.ID = this.id = savedId;
                    this.oldName = name;
                    this.DataChangedEventArgs.Data = group;
                }

                this.ShowInformation(string.Format(Resources.GroupCreatedSuccessfully, name));
                this.DataUpdated = true;
                this.Close();
            }
            catch (BusinessException ex)
            {
                // Errors are logged and shown, and the dialog stays open with the typed values.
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
