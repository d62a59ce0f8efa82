using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class SmtpConfigurationManager : FormBase
    {
        #region Constructor
        public SmtpConfigurationManager()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the selcted row index.
        /// </summary>
        /// <value>
        /// The selcted row index.
        /// </value>
        int SelctedRowIndex { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <returns></returns>
        bool ValidateData()
        {
            // This always returns true, so Search always reloads.
            return true;
        }
        /// <summary>
        /// Loads the configuration fields.
        /// </summary>
        private void LoadconfigurationFields()
        {
            IDictionary<string, string> Fields = null; ;
            // The business object is disposed right after the fields are fetched. Only the
            // returned dictionary outlives it.
            using (Zalviria.Alert.Console.BAL.SmtpConfiguration SMTPConfigurationCommon = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
            {
                Fields = SMTPConfigurationCommon.Fields();
            }
            cmbFilterField.DisplayMember = Resources.FieldKey;
            cmbFilterField.ValueMember = Resources.FieldValue;
            // DisplayMember and ValueMember are set before DataSource so the combo binds with
            // them. They name the members of each dictionary entry that are shown and that are
            // used as SelectedValue.
            cmbFilterField.DataSource = new BindingSource(Fields, null);
        }
        /// <summary>
        /// Loads the Configurations.
        /// </summary>
        private void LoadConfigurations()
        {
            dgvSmtpConfiguration.Rows.Clear();

            List<Zalviria.Alert.Common.Entites.ESmtpConfiguration> SmtpConfigurations = null;
            string filterField;
            using (Zalviria.Alert.Console.BAL.SmtpConfiguration SMTPConfigurationCommon = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
            {
                // A null SelectedValue, such as before the fields are bound, is sent as an empty
                // string.
                filterField = cmbFilterField.SelectedValue != null ? cmbFilterField.SelectedValue.ToString() : string.Empty;
                SmtpConfigurations = SMTPConfigurationCommon.List(filterField, txtFilterValue.Text.Trim());
            }
            // The grid was cleared above, so each Rows.Add appends at index r. This keeps r equal
            // to the index of the new row.
            int r = 0;
            foreach (ESmtpConfiguration Subscriber in SmtpConfigurations)
            {
                dgvSmtpConfiguration.Rows.Add();
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnID.Index].Value = Subscriber.ID;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnEmail.Index].Value = Subscriber.Email;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnSmtpServer.Index].Value = Subscriber.Server;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnGroup.Index].Value = Subscriber.Group;
                r++;
            }

            // This count comes from the fetched list. The CellFormatting handler later rewrites
            // the label from the grid's own row count, so the two agree only while every fetched
            // entry has a row.
            this.lblCount.Text = string.Format(Properties.Resources.CountText, SmtpConfigurations.Count);
        }
        /// <summary>
        /// Edits this instance.
        /// </summary>
        private void Edit()
        {
            // Edit does nothing when no row is selected. This can happen after a double click on
            // an empty grid.
            if (dgvSmtpConfiguration.SelectedRows.Count > 0)
            {
                // The ID cell holds the entry's ID written by LoadConfigurations. It is parsed
                // back from text, so the cell must keep a value that long.Parse accepts.
                long sMTPConfigurationID = long.Parse(dgvSmtpConfiguration.SelectedRows[0].Cells[this.clmnID.Index].Value.ToString());
                // This index is remembered so SMTP_DataChanged can select the same row again after
                // the list reloads.
                this.SelctedRowIndex = this.dgvSmtpConfiguration.SelectedRow.Index;
                using (SmtpConfiguration smtpConfiguration = new SmtpConfiguration(sMTPConfigurationID))
                {
                    smtpConfiguration.DataChanged += new DataChangedEventHandler(SMTP_DataChanged);
                    smtpConfiguration.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Deletes this instance.
        /// </summary>
        private void Delete()
        {
            // With MultiSelect off, at most one row is selected. Nothing happens when no row is
            // selected.
            if (dgvSmtpConfiguration.SelectedRows.Count > 0)
            {
                DialogResult dr = System.Windows.Forms.MessageBox.Show(string.Format(Resources.WarningToDeleteSMTPConfiguration, dgvSmtpConfiguration.SelectedRows[0].Cells[this.clmnEmail.Index].Value), Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    // The selection is checked again after the modal confirmation box, before its
                    // first row is read.
                    if (dgvSmtpConfiguration.SelectedRows.Count > 0)
                    {
                        long sMTPConfigurationID = long.Parse(dgvSmtpConfiguration.SelectedRows[0].Cells[this.clmnID.Index].Value.ToString());
                        using (Zalviria.Alert.Console.BAL.SmtpConfiguration sMTPConfigurationCommon = new Zalviria.Alert.Console.BAL.SmtpConfiguration())
                        {
                            sMTPConfigurationCommon.Delete(sMTPConfigurationID);
                        }
                        // The email is read from the selected row here, so this line must run
                        // before that row is removed below.
                        this.ShowInformation(string.Format(Properties.Resources.SMTPConfigurationDeletedSuccsessfully, dgvSmtpConfiguration.SelectedRows[0].Cells[this.clmnEmail.Index].Value));
                        // Only the deleted row is removed, with no reload, so the current filter
                        // results stay on screen. DataUpdated tells the owner of this form that
                        // entries changed.
                        this.dgvSmtpConfiguration.Rows.Remove(dgvSmtpConfiguration.SelectedRows[0]);
                        this.DataUpdated = true;
                    }
                }
            }
        }
        /// <summary>
        /// Loads the data.
        /// </summary>
        private void LoadData()
        {
            // The list loads before the filter fields, so on this first load the combo has no data
            // source, SelectedValue is null and the list is fetched with an empty filter field.
            LoadConfigurations();
            LoadconfigurationFields();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the DataChanged event of the SMTP control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataChangedEventArgs"/> instance containing the event data.</param>
        void SMTP_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                // This marks the form as changed before the reload, so the flag is set even if the
                // reload fails.
                this.DataUpdated = true;
                this.LoadConfigurations();
                // Only indexes above zero are selected again. If the reloaded list has fewer rows
                // than the remembered index, the Rows indexer throws and the catch below logs and
                // shows the error.
                if (this.SelctedRowIndex > 0)
                {
                    this.dgvSmtpConfiguration.Rows[this.SelctedRowIndex].Selected = true;
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }

        }
        /// <summary>
        /// Handles the Load event of the SMTPConfigurationManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SMTPConfigurationManager_Load(object sender, EventArgs e)
        {

            try
            {
                // The title comes from resources and replaces the designer text.
                this.Text = string.Format("{0}", Resources.SMTPConfigurationManagerTitle);
                // Focus goes to the filter value. AcceptButton is btnSearch, so pressing Enter in
                // the box runs a search.
                this.txtFilterValue.Select();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Shown event of the SMTPConfigurationManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SMTPConfigurationManager_Shown(object sender, EventArgs e)
        {
            try
            {
                // Loading is done in Shown rather than Load, so the window is already visible
                // while the data is fetched.
                this.LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Zero is passed where Edit passes an existing ID. The same dialog and the same
                // DataChanged handler serve both adding and editing.
                using (SmtpConfiguration smtpConfiguration = new SmtpConfiguration(0))
                {
                    // The selected index is read only when the grid has rows. With an empty grid,
                    // the previous value of SelctedRowIndex is kept.
                    if (this.dgvSmtpConfiguration.Rows.Count > 0) this.SelctedRowIndex = this.dgvSmtpConfiguration.SelectedRow.Index;
                    smtpConfiguration.DataChanged += new DataChangedEventHandler(SMTP_DataChanged);
                    smtpConfiguration.ShowDialog();
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the btnClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                // CancelButton is btnClose, so Escape also closes the form through this handler.
                this.Close();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the btnSearch control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateData())
                    LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the bntClear control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bntClear_Click(object sender, EventArgs e)
        {
            try
            {
                // This requires at least one filter field. With an empty field list, setting index
                // 0 throws, and the catch below reports it.
                cmbFilterField.SelectedIndex = 0;
                txtFilterValue.Text = string.Empty;
                LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the DoubleClick event of the dgvSmtpConfiguration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void dgvSmtpConfiguration_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the KeyDown event of the dgvSmtpConfiguration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void dgvSmtpConfiguration_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                    this.Delete();
                if (e.KeyCode == Keys.Return)
                    this.Edit();
                if (e.KeyCode == Keys.F5)
                    this.LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the CellFormatting event of the dgvSmtpConfiguration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
        private void dgvSmtpConfiguration_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // CellFormatting fires for every cell painted, so this keeps the count in step
                // with the grid after a local row removal.
                lblCount.Text = string.Format(Properties.Resources.CountText, this.dgvSmtpConfiguration.Rows.Count);
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the cmnuEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmnuEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the cmnuDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmnuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.Delete();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        /// <summary>
        /// Handles the Click event of the cmnuRefresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            
            try
            {
                // As with F5, this reloads the list.
                this.LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }
        #endregion       

    }
}
