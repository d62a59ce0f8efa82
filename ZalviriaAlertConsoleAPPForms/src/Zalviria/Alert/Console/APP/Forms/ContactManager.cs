/*
 * Lists address-book contacts filtered by one field and value. It opens the Contact dialog to add
 * or edit a contact, and deletes the selected contacts. On Shown it binds the field list from
 * BAL.Contact and loads the first list. A search, a save in the child dialog and a delete all
 * reload through LoadContacts. Each action runs inside Run, which shows a wait cursor, logs and
 * displays any exception, and restores the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Lists the contacts of the address book filtered by one field, and adds, edits and deletes
    /// them (the contact twin of ContactGroupManager).
    /// </summary>
    internal class ContactManager : FormBase
    {
        private ComboBox cmbFilterField;
        private TextBox txtFilterValue;
        private GridViewEx dgvContact;
        private Label lblCount;

        public ContactManager()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cmbFilterField = new ComboBox();
            this.txtFilterValue = new TextBox();
            this.dgvContact = new GridViewEx();
            this.lblCount = new Label();
            this.SuspendLayout();
            this.ClientSize = new Size(720, 460);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.cmbFilterField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFilterField.Location = new Point(12, 12);
            this.cmbFilterField.Width = 180;
            this.txtFilterValue.Location = new Point(200, 12);
            this.txtFilterValue.Width = 240;
            this.txtFilterValue.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) this.Search(); };
            Button btnSearch = new Button();
            btnSearch.Text = "Search";
            btnSearch.Location = new Point(450, 10);
            btnSearch.Click += (s, e) => this.Search();
            this.dgvContact.Location = new Point(12, 44);
            this.dgvContact.Size = new Size(696, 364);
            this.dgvContact.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvContact.AllowUserToAddRows = false;
            this.dgvContact.AllowUserToDeleteRows = false;
            this.dgvContact.ReadOnly = true;
            this.dgvContact.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvContact.AutoGenerateColumns = false;
            this.dgvContact.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string column in new string[] { "ID", "Name", "Email", "Mobile", "Company", "GroupName" })
            {
                DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                textColumn.Name = "clmn" + column;
                textColumn.DataPropertyName = column;
                textColumn.HeaderText = column == "GroupName" ? "Group" : column;
                textColumn.Visible = column != "ID";
                this.dgvContact.Columns.Add(textColumn);
            }
            this.dgvContact.CellDoubleClick += (s, e) => this.Edit();
            this.lblCount.Location = new Point(12, 424);
            this.lblCount.AutoSize = true;
            this.lblCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(this.cmbFilterField);
            this.Controls.Add(this.txtFilterValue);
            this.Controls.Add(btnSearch);
            this.Controls.Add(this.dgvContact);
            this.Controls.Add(this.lblCount);
            FormLayout.AddButton(this, "Add...", 270, 420, (s, e) => this.Open(0));
            FormLayout.AddButton(this, "Edit...", 184, 420, (s, e) => this.Edit());
            FormLayout.AddButton(this, "Delete", 98, 420, (s, e) => this.Delete());
            FormLayout.AddButton(this, "Close", 12, 420, (s, e) => this.Close());
            this.Name = "ContactManager";
            this.Text = Resources.ContactManagerTitle;
            this.Shown += this.ContactManager_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ContactManager_Shown(object sender, EventArgs e)
        {
            this.Run(() =>
            {
                IDictionary<string, string> fields = null;
                using (BAL.Contact business = new BAL.Contact())
                {
                    fields = business.Fields();
                }
                // The display and value members come from resources and are set before the data
                // source, so the first binding already uses them.
                this.cmbFilterField.DisplayMember = Resources.FieldKey;
                this.cmbFilterField.ValueMember = Resources.FieldValue;
                this.cmbFilterField.DataSource = new BindingSource(fields, null);
                this.LoadContacts();
            });
        }

        private void LoadContacts()
        {
            List<EContact> contacts = null;
            // With no field selected, an empty field name is sent; the value is trimmed, so a
            // blank box sends an empty filter.
            string filterField = this.cmbFilterField.SelectedValue != null ? this.cmbFilterField.SelectedValue.ToString() : string.Empty;
            using (BAL.Contact business = new BAL.Contact())
            {
                contacts = business.List(filterField, this.txtFilterValue.Text.Trim());
            }
            this.dgvContact.DataSource = new GridViewSortableBindingList<EContact>(contacts);
            // The count label shows how many contacts the business layer returned for this filter.
            this.lblCount.Text = string.Format(Resources.CountText, contacts.Count);
        }

        private void Search()
        {
            this.Run(this.LoadContacts);
        }

        /// <summary>
        /// Id 0 opens an empty Contact for adding. Any DataChanged from the child marks this form
        /// as updated and reloads the grid with the current filter.
        /// </summary>
        private void Open(long id)
        {
            this.Run(() =>
            {
                using (Contact contact = new Contact(id))
                {
                    contact.DataChanged += (s, e) => { this.DataUpdated = true; this.LoadContacts(); };
                    contact.ShowDialog(this);
                }
            });
        }

        private void Edit()
        {
            // Only the first selected row is edited; with no selection nothing happens.
            EContact contact = this.dgvContact.SelectedRows.Count > 0 ? (EContact)this.dgvContact.SelectedRows[0].DataBoundItem : null;
            if (contact != null)
                this.Open(contact.ID);
        }

        private void Delete()
        {
            // All selected rows are deleted in one call, after a confirmation that states their
            // count; declining leaves the grid unchanged.
            List<EContact> contacts = this.dgvContact.SelectedRows.Cast<DataGridViewRow>().Select(t => (EContact)t.DataBoundItem).ToList();
            if (contacts.Count == 0)
                return;
            if (this.ShowWarningAsQuestion(string.Format(Resources.WarningToDeleteContacts, contacts.Count)) != DialogResult.Yes)
                return;
            this.Run(() =>
            {
                using (BAL.Contact business = new BAL.Contact())
                {
                    business.Delete(contacts.Select(t => t.ID).ToList());
                }
                this.ShowInformation(string.Format(Resources.ContactsDeletedSuccsessfully, contacts.Count));
                this.DataUpdated = true;
                this.LoadContacts();
            });
        }

        /// <summary>
        /// The finally block resets the cursor even when the action throws.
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
