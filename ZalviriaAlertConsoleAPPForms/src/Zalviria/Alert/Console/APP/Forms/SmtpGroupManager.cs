/*
 * Lists SMTP groups in a grid and lets the user search, add, edit, delete or pick one. Once the
 * window is shown, the filter combo is filled from the business layer's field list, and then the
 * groups are loaded. Search, Enter in the value box and every change made here reload the grid
 * through LoadGroups. Add and Edit open the SmtpGroup dialog, and that dialog's DataChanged event
 * reloads the list. Every user action is wrapped in Run, which shows the wait cursor and logs and
 * reports any error.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    /// Lists the SMTP groups, adds, edits and deletes them. Select hands the chosen group to the
    /// window that opened this one (as DataChanged data) and closes.
    /// </summary>
    internal class SmtpGroupManager : FormBase
    {
        /// <summary>
        /// Its SelectedValue is sent to the business layer as the name of the field to filter on.
        /// </summary>
        private ComboBox cmbFilterField;
        private TextBox txtFilterValue;
        private GridViewEx dgvGroup;
        private Label lblCount;

        public SmtpGroupManager()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The grid has AutoGenerateColumns off, so it shows only the three columns built here,
        /// bound by DataPropertyName to Name, DisplayName and Description of each row object. Data
        /// is loaded on Shown, not in the constructor, so a load error appears over a visible
        /// window.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbFilterField = new ComboBox();
            this.txtFilterValue = new TextBox();
            this.dgvGroup = new GridViewEx();
            this.lblCount = new Label();
            this.SuspendLayout();
            this.ClientSize = new Size(640, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.cmbFilterField.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFilterField.Location = new Point(12, 12);
            this.cmbFilterField.Width = 160;
            this.txtFilterValue.Location = new Point(180, 12);
            this.txtFilterValue.Width = 220;
            this.txtFilterValue.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) this.Run(this.LoadGroups); };
            Button btnSearch = new Button();
            btnSearch.Text = "Search";
            btnSearch.Location = new Point(410, 10);
            btnSearch.Click += (s, e) => this.Run(this.LoadGroups);
            this.dgvGroup.Location = new Point(12, 44);
            this.dgvGroup.Size = new Size(616, 304);
            this.dgvGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvGroup.AllowUserToAddRows = false;
            this.dgvGroup.ReadOnly = true;
            this.dgvGroup.MultiSelect = false;
            this.dgvGroup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvGroup.AutoGenerateColumns = false;
            this.dgvGroup.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string column in new string[] { "Name", "DisplayName", "Description" })
            {
                DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                textColumn.Name = "clmn" + column;
                textColumn.DataPropertyName = column;
                textColumn.HeaderText = column;
                this.dgvGroup.Columns.Add(textColumn);
            }
            this.dgvGroup.CellDoubleClick += (s, e) => this.SelectGroup();
            this.lblCount.Location = new Point(12, 366);
            this.lblCount.AutoSize = true;
            this.lblCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(this.cmbFilterField);
            this.Controls.Add(this.txtFilterValue);
            this.Controls.Add(btnSearch);
            this.Controls.Add(this.dgvGroup);
            this.Controls.Add(this.lblCount);
            FormLayout.AddButton(this, "Select", 356, 362, (s, e) => this.SelectGroup());
            FormLayout.AddButton(this, "Add...", 270, 362, (s, e) => this.Open(0));
            FormLayout.AddButton(this, "Edit...", 184, 362, (s, e) => { if (this.SelectedGroup != null) this.Open(this.SelectedGroup.ID); });
            FormLayout.AddButton(this, "Delete", 98, 362, (s, e) => this.Delete());
            FormLayout.AddButton(this, "Close", 12, 362, (s, e) => this.Close());
            this.Name = "SmtpGroupManager";
            this.Text = Resources.SmtpGroupManagerTitle;
            this.Shown += (s, e) => this.Run(this.LoadData);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ESmtpGroup SelectedGroup
        {
            // MultiSelect is off, so at most one row is selected; the cast relies on the grid
            // being bound to a list of ESmtpGroup.
            get { return this.dgvGroup.SelectedRows.Count > 0 ? (ESmtpGroup)this.dgvGroup.SelectedRows[0].DataBoundItem : null; }
        }

        private void LoadData()
        {
            IDictionary<string, string> fields = null;
            // The business object is disposed as soon as the field list has been read.
            using (BAL.SmtpGroup business = new BAL.SmtpGroup())
            {
                fields = business.Fields();
            }
            this.cmbFilterField.DisplayMember = Resources.FieldKey;
            this.cmbFilterField.ValueMember = Resources.FieldValue;
            // A BindingSource over the dictionary exposes its KeyValuePair entries; display and
            // value member names are set before DataSource so the first binding already uses them.
            this.cmbFilterField.DataSource = new BindingSource(fields, null);
            // Called after binding, so the first load filters on whichever field the combo
            // selected first.
            this.LoadGroups();
        }

        private void LoadGroups()
        {
            List<ESmtpGroup> groups = null;
            // An empty field name is sent when the combo has no selection.
            string filterField = this.cmbFilterField.SelectedValue != null ? this.cmbFilterField.SelectedValue.ToString() : string.Empty;
            using (BAL.SmtpGroup business = new BAL.SmtpGroup())
            {
                groups = business.List(filterField, this.txtFilterValue.Text.Trim(), false);
            }
            // Each load binds a new list built from the fresh result.
            this.dgvGroup.DataSource = new GridViewSortableBindingList<ESmtpGroup>(groups);
            this.lblCount.Text = string.Format(Resources.CountText, groups.Count);
        }

        /// <summary>
        /// An id of 0 opens the dialog for a new group (Add); Edit passes the selected group's ID.
        /// </summary>
        private void Open(long id)
        {
            this.Run(() =>
            {
                using (SmtpGroup group = new SmtpGroup(id))
                {
                    // Any save in the dialog marks this window as changed and refreshes the grid,
                    // so the opener also learns of it.
                    group.DataChanged += (s, e) => { this.DataUpdated = true; this.LoadGroups(); };
                    group.ShowDialog(this);
                }
            });
        }

        private void SelectGroup()
        {
            if (this.SelectedGroup == null)
                return;
            // The group goes into DataChangedEventArgs and DataUpdated is set before Close, so the
            // opener receives the selection as it closes.
            this.DataChangedEventArgs.Data = this.SelectedGroup;
            this.DataUpdated = true;
            this.Close();
        }

        private void Delete()
        {
            ESmtpGroup group = this.SelectedGroup;
            if (group == null)
                return;
            // The in-use flag comes from the list as last loaded; such a group is refused before
            // any confirmation is asked.
            if (group.BeingUsed)
            {
                this.ShowWarning(string.Format(Resources.GroupisBeingUsed, group.Name));
                return;
            }
            if (this.ShowWarningAsQuestion(string.Format(Resources.WarningToDeleteGroup, group.Name)) != DialogResult.Yes)
                return;
            // The group was captured before the prompt, so the row deleted is the one selected
            // when Delete was clicked.
            this.Run(() =>
            {
                using (BAL.SmtpGroup business = new BAL.SmtpGroup())
                {
                    business.Delete(group.ID);
                }
                this.ShowInformation(string.Format(Resources.GroupDeletedSuccsessfully, group.Name));
                this.DataUpdated = true;
                this.LoadGroups();
            });
        }

        /// <summary>
        /// The finally block restores the default cursor whether the action succeeds or throws.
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
