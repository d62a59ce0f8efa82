/*
 * Fills a grid from the list a BAL.SmtpConfiguration object returns and opens
 * SmtpConfigurationEditor with an account ID taken from the selected row's ID cell. When the
 * editor raises DataChanged, the grid is rebuilt and the row selected before the editor opened is
 * selected again. A delete instead removes its single row in place and recounts. Each UI handler
 * wraps its work in the same pair of catches, which log the exception and show it, so failures
 * never leave the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Lists the sender e-mail accounts the back end keeps, and adds, edits and deletes them. An
    /// account a backup or restore set still uses cannot be deleted. DataUpdated tells the opener
    /// (a set editor refills its sender list) that accounts changed.
    /// </summary>
    internal partial class SmtpConfigurationManager : FormBase
    {
        #region Constructor

        /// <summary>
        /// The application title resource is handed to FormBase's constructor before the designer
        /// builds the controls.
        /// </summary>
        public SmtpConfigurationManager()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The row selected before an add or edit, selected again after the list reloads.
        /// </summary>
        int SelctedRowIndex { get; set; }

        #endregion

        #region Methods

        private void LoadConfigurations()
        {
            dgvSmtpConfiguration.Rows.Clear();

            List<ESmtpConfiguration> smtpConfigurations = null;
            // The business object is disposed as soon as the list is read, so nothing stays open
            // while the grid is filled.
            using (BAL.SmtpConfiguration smtpConfiguration = new BAL.SmtpConfiguration())
            {
                // A null result is treated as no accounts, which leaves the grid empty and the
                // label showing a count of 0.
                smtpConfigurations = smtpConfiguration.List() ?? new List<ESmtpConfiguration>();
            }

            // The grid was cleared above, so r is the index of the row just added.
            int r = 0;
            foreach (ESmtpConfiguration configuration in smtpConfigurations)
            {
                dgvSmtpConfiguration.Rows.Add();
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnID.Index].Value = configuration.ID;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnName.Index].Value = configuration.Name;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnEmail.Index].Value = configuration.Email;
                dgvSmtpConfiguration.Rows[r].Cells[this.clmnSmtpServer.Index].Value = configuration.Server;
                r++;
            }

            // With three accounts listed this produces "Count: 3".
            this.lblCount.Text = string.Format(COUNT_TEXT, dgvSmtpConfiguration.Rows.Count);
        }

        private void OpenEditor(long id)
        {
            // With nothing selected the index from the previous open is kept, so a later reload
            // may reselect that older position.
            if (this.dgvSmtpConfiguration.SelectedRow != null)
                this.SelctedRowIndex = this.dgvSmtpConfiguration.SelectedRow.Index;

            using (SmtpConfigurationEditor editor = new SmtpConfigurationEditor(id))
            {
                // The handler is attached before ShowDialog, so a DataChanged raised while the
                // dialog is open reloads this grid beneath it.
                editor.DataChanged += new DataChangedEventHandler(SMTP_DataChanged);
                editor.ShowDialog(this);
            }
        }

        private void Edit()
        {
            if (dgvSmtpConfiguration.SelectedRow == null) return;

            // The ID is parsed from the cell's text, so a value that is not a whole number throws
            // a FormatException, which the calling handler logs and shows.
            long id = long.Parse(dgvSmtpConfiguration.SelectedRow.Cells[this.clmnID.Index].Value.ToString());
            OpenEditor(id);
        }

        /// <summary>
        /// An account still used by a set is refused with a warning and kept; any other is deleted
        /// once the user agrees.
        /// </summary>
        private void Delete()
        {
            DataGridViewRow row = dgvSmtpConfiguration.SelectedRow;
            if (row == null) return;

            long id = long.Parse(row.Cells[this.clmnID.Index].Value.ToString());
            // The e-mail is read before the row can be removed, because it is needed for the
            // messages that follow.
            object email = row.Cells[this.clmnEmail.Index].Value;

            using (BAL.SmtpConfiguration smtpConfiguration = new BAL.SmtpConfiguration())
            {
                // The in-use check runs first, so the user is never asked to confirm a delete the
                // back end would refuse.
                if (smtpConfiguration.IsSMTPConfigurationBeingUsed(id))
                {
                    this.ShowWarning(string.Format(IN_USE_WARNING, email));
                    return;
                }

                if (this.ShowWarningAsQuestion(string.Format(DELETE_WARNING, email)) != DialogResult.Yes)
                    return;

                // If Delete throws, the steps below are skipped: the row stays, the count is
                // unchanged and DataUpdated is not set.
                smtpConfiguration.Delete(id);
            }

            this.ShowInformation(string.Format(DELETED_TEXT, email));
            // The row is removed locally rather than reloading every account, and the count is
            // then taken from the rows that remain.
            this.dgvSmtpConfiguration.Rows.Remove(row);
            this.lblCount.Text = string.Format(COUNT_TEXT, dgvSmtpConfiguration.Rows.Count);
            this.DataUpdated = true;
        }

        #endregion

        #region Event Handlers

        void SMTP_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                // DataUpdated is set before the reload, so the opener is still told of the change
                // if reloading throws.
                this.DataUpdated = true;
                this.LoadConfigurations();
                // Only indexes from 1 up to Rows.Count - 1 are reselected. For example, index 3
                // after a reload to three rows (0 to 2) is skipped, and index 0 is never set here.
                if (this.SelctedRowIndex > 0 && this.SelctedRowIndex < this.dgvSmtpConfiguration.Rows.Count)
                {
                    this.dgvSmtpConfiguration.SelectedRow = this.dgvSmtpConfiguration.Rows[this.SelctedRowIndex];
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void SMTPConfigurationManager_Shown(object sender, EventArgs e)
        {
            try
            {
                // Loading on Shown rather than in the constructor means any load error is reported
                // over a form that is already visible.
                this.LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // 0 is passed as the ID here, whereas edits pass the value of the selected row's
                // ID cell.
                this.OpenEditor(0);
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dgvSmtpConfiguration_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void dgvSmtpConfiguration_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Each key is tested separately: Delete deletes, Return edits and F5 reloads the
                // whole list.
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

        private void cmnuEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void cmnuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.Delete();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                this.LoadConfigurations();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        #endregion

        #region Texts

        /// <summary>
        /// Each {0} receives either the grid's row count or the e-mail cell value of the row being
        /// deleted.
        /// </summary>
        private const string COUNT_TEXT = "Count: {0}";
        private const string DELETE_WARNING = "Do you want to delete the e-mail account \"{0}\"?";
        private const string IN_USE_WARNING = "The e-mail account \"{0}\" is used by a backup or restore set and cannot be deleted.";
        private const string DELETED_TEXT = "The e-mail account \"{0}\" was deleted.";

        #endregion
    }
}
