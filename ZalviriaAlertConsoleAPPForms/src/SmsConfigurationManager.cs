/*
 * Lists SMS configurations in a read-only grid, filters them by a chosen field and value, and
 * opens a separate SmsConfiguration dialog to add or edit entries. Reads and deletes go through a
 * BAL.SmsConfiguration controller, which is created and disposed for each call. The field list and
 * the grid are filled in the Shown event, after the form is visible. Edit, add and delete are
 * reached from buttons, the context menu, a double click and grid keys. The dialog's DataChanged
 * event reloads the grid and tries to restore the selection that was saved before the dialog
 * opened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms {
    internal partial class SmsConfigurationManager : FormBase, IDisposable {
        /// <summary>
        /// Grid row index recorded before the add or edit dialog opens, so SMS_DataChanged can
        /// select that row again after the reload.
        /// </summary>
        private int _selectedRowIndex;

        private int SelctedRowIndex {
            get => _selectedRowIndex;
            set => _selectedRowIndex = value;
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <returns>True if successful or else False.</returns>
        private bool ValidateData() { return true; }

        /// <summary>
        /// Loads the SMS configurations field.
        /// </summary>
        private void LoadconfigurationFields() {
            // The controller is disposed before binding, so the combo box keeps only the returned
            // dictionary.
            IDictionary<string, string> configurationFields = null;
            using(var ctrl = new BAL.SmsConfiguration()) {
                configurationFields = ctrl.Fields();
            }
            cmbFilterField.DisplayMember = Properties.Resources.FieldKey;
            cmbFilterField.ValueMember = Properties.Resources.FieldValue;
            // The BindingSource lists the dictionary's entries; the names of the display and value
            // members come from resource strings.
            cmbFilterField.DataSource = new BindingSource(configurationFields, null);
        }

        /// <summary>
        /// Loads the Configurations.
        /// </summary>
        private void LoadConfigurations() {
            // Rows are cleared first and users cannot add rows, so the new row for each item has
            // the same index as the counter i.
            dgvSmsConfiguration.Rows.Clear();
            List<ESmsConfiguration> configurations;
            String fld;
            using(var ctrl = new BAL.SmsConfiguration()) {
                // Before the field list is bound there is no SelectedValue, so an empty field name
                // is passed. The first load from LoadData takes this path.
                fld = cmbFilterField.SelectedValue != null ? cmbFilterField.SelectedValue.ToString() : string.Empty;
                configurations = ctrl.List(fld, txtFilterValue.Text.Trim());
            }
            int i = 0;
            foreach(ESmsConfiguration item in configurations) {
                dgvSmsConfiguration.Rows.Add();
                dgvSmsConfiguration.Rows[i].Cells["clmnID"].Value = item.ID;
                dgvSmsConfiguration.Rows[i].Cells["clmnUserName"].Value = item.Username;
                dgvSmsConfiguration.Rows[i].Cells["clmnSID"].Value = item.SID;
                // The Status is kept in the SID cell's Tag, out of sight. Delete reads it back as
                // a bool that says whether the configuration is in use.
                dgvSmsConfiguration.Rows[i].Cells["clmnSID"].Tag = item.Status; 
                i++;
            }
            // The label shows the number of records returned, not the number of rows in the grid.
            lblCount.Text = string.Format(Properties.Resources.CountText, configurations.Count);
        }
        /// <summary>
        /// Opens the dialog for the first selected row's ID, parsed from the ID cell. Does nothing
        /// if no row is selected.
        /// </summary>
        private void Edit() {
            if(dgvSmsConfiguration.SelectedRows.Count>0) {
                long selectedID = long.Parse(dgvSmsConfiguration.SelectedRows[0].Cells[clmnID.Index].Value.ToString());
                SelctedRowIndex=dgvSmsConfiguration.SelectedRow.Index;
                // DataChanged is wired before ShowDialog, so any change saved in the modal dialog
                // reloads this grid before the dialog returns.
                using (var SMSConfiguration = new SmsConfiguration(selectedID)) {
                    SMSConfiguration.DataChanged += new DataChangedEventHandler(this.SMS_DataChanged);
                    SMSConfiguration.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation with the row's SID, refuses configurations whose Tag marks them in
        /// use, and otherwise deletes by ID. It then removes the row from the grid without
        /// reloading.
        /// </summary>
        private void Delete() {
            if (dgvSmsConfiguration.SelectedRows.Count > 0) {
                string message = string.Format(Properties.Resources.WarningToDeleteSMSConfiguration, dgvSmsConfiguration.SelectedRows[0].Cells[clmnSID.Index].Value);
                DialogResult result = System.Windows.Forms.MessageBox.Show(message, Properties.Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == System.Windows.Forms.DialogResult.Yes) {
                    // The selection is checked again after the modal prompt, before the row's
                    // cells are read.
                    if (dgvSmsConfiguration.SelectedRows.Count > 0) {
                        bool isInUse = (bool)dgvSmsConfiguration.SelectedRows[0].Cells[clmnSID.Index].Tag;
                        if (isInUse) {
                            ShowWarning(string.Format(Properties.Resources.SMSConfigisBeingUsed, dgvSmsConfiguration.SelectedRows[0].Cells[clmnSID.Index].Value));
                        } else {
                            long selectedID = long.Parse(dgvSmsConfiguration.SelectedRows[0].Cells[clmnID.Index].Value.ToString());
                            using (BAL.SmsConfiguration ctrl = new BAL.SmsConfiguration()) {
                                ctrl.Delete(selectedID);
                            }
                            // The success message reads the SID from the selected row, so it has
                            // to run before the row is removed on the next line.
                            ShowInformation(string.Format(Properties.Resources.SMSConfigurationDeletedSuccsessfully, dgvSmsConfiguration.SelectedRows[0].Cells[clmnSID.Index].Value));
                            dgvSmsConfiguration.Rows.Remove(dgvSmsConfiguration.SelectedRows[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        private void LoadData() {
            // Configurations load before the filter fields, so this first query runs with an empty
            // field name and the current filter text.
            LoadConfigurations();

            LoadconfigurationFields();
        }

        /// <summary>
        /// Sets the inherited DataUpdated flag, reloads, and selects the saved row again. Index 0
        /// is skipped by the &gt; 0 test; for example, a saved index of 3 selects the fourth row
        /// after the reload.
        /// </summary>
        private void SMS_DataChanged(object sender, DataChangedEventArgs e) {
            try {
                DataUpdated = true;
                LoadConfigurations();
                if(SelctedRowIndex > 0) {
                    this.dgvSmsConfiguration.Rows[SelctedRowIndex].Selected=true;
                }
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        #region Form Events
        /// <summary>
        /// Sets the title from resources and gives focus to the filter text box; data is loaded
        /// later, in Shown.
        /// </summary>
        private void SMSConfigurationManager_Load(object sender, EventArgs e) {
            try {
                this.Text = $"{Properties.Resources.SMSConfigurationManagerTitle}";
                txtFilterValue.Select();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        /// <summary>
        /// Loading here rather than in Load lets the form appear before the controller calls run.
        /// Any exception is logged and shown instead of being thrown.
        /// </summary>
        private void SMSConfigurationManager_Shown(object sender, EventArgs e) {
            try {
                LoadData();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }
        #endregion

        #region Control Events
        #region Button Events
        /// <summary>
        /// ID 0 opens the dialog for a new configuration. The current row index is saved only when
        /// the grid has rows.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            try {
                using (SmsConfiguration smscfg = new SmsConfiguration(0)) {
                    if (dgvSmsConfiguration.Rows.Count > 0)
                        SelctedRowIndex = this.dgvSmsConfiguration.SelectedRow.Index;
                    smscfg.DataChanged += new DataChangedEventHandler(this.SMS_DataChanged);
                    smscfg.ShowDialog();
                }
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        /// <summary>
        /// btnClose is also the form's CancelButton, so Escape goes through this handler as well.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            try {
                this.Close();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        /// <summary>
        /// btnSearch is the AcceptButton, so Enter runs the search. ValidateData always returns
        /// true, so the reload always happens.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) {
            try {
                if(ValidateData())
                    LoadConfigurations();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        private void bntClear_Click(object sender, EventArgs e) {
            try {
                // Resets the filter to the first field. If the field list is empty, setting index
                // 0 throws, and the handler below logs and shows the error.
                cmbFilterField.SelectedIndex = 0;
                txtFilterValue.Text = String.Empty;
                LoadConfigurations();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }
        #endregion

        #region Grid Events
        private void dgvSmsConfiguration_DoubleClick(object sender, EventArgs e) {
            try {
                Edit();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        /// <summary>
        /// Three separate checks: Delete removes the selected row, Return edits it, F5 reloads with
        /// the current filter.
        /// </summary>
        private void dgvSmsConfiguration_KeyDown(object sender, KeyEventArgs e) {
            try {
                if(e.KeyCode == Keys.Delete)
                    Delete();
                if(e.KeyCode == Keys.Return)
                    Edit();
                if (e.KeyCode == Keys.F5)
                    LoadConfigurations();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        private void dgvSmsConfiguration_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            try {
                // Runs on every cell formatting pass, so the label tracks the grid's actual row
                // count. This covers rows removed by Delete, which does not reload.
                lblCount.Text = string.Format(Properties.Resources.CountText, dgvSmsConfiguration.Rows.Count);
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }
        #endregion

        #region Context Events
        private void cmnuEdit_Click(object sender, EventArgs e) {
            try {
                Edit();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        private void cmnuDelete_Click(object sender, EventArgs e) {
            try {
                Delete();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }

        private void cmnuRefresh_Click(object sender, EventArgs e) {
            try {
                LoadConfigurations();
            } catch (BusinessException exp) {
                LogHelper.WriteLog(exp);
                ShowError(exp);
            } catch (Exception exp) { //System Exception
                LogHelper.WriteLog(exp);
                ShowError(exp);
            }
        }
        #endregion
        #endregion 
        
        #region Cleaning Up
        /// <summary>
        /// Only builds the controls; the data is loaded when the form is first shown.
        /// </summary>
        public SmsConfigurationManager() { InitializeComponent(); }

        public void Dispose() { }
        #endregion
    }
}
