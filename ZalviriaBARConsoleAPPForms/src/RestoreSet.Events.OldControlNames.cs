/*
 * Event handlers for a tabbed restore-set form, which collects a source file, a destination, a
 * schedule and notification settings. The tab handler keeps the Back and Next/Finish buttons in
 * step with the selected page. The schedule grid handlers work as a chain: the first-column click
 * unlocks or clears a row's twelve time cells, the editing hook limits keystrokes in those cells,
 * and the end-edit handler pads what was typed into hh:mm form. Other handlers open helper dialogs
 * and take results back through DataChanged callbacks, often keeping the raw value in a control's
 * Tag so it can be passed back on the next browse. Most handlers log any exception and show it
 * rather than letting it escape.
 */
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Win.Core.Utilities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Cloud;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class RestoreSet : FormBase
    {
        /// <summary>
        /// Runs on every tab change, whether from a tab click or from code that sets SelectedTab,
        /// so the buttons stay correct however the page was reached. A tab not named in the chain
        /// leaves both buttons as they were.
        /// </summary>
        private void tcRestoreSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tcRestoreSet.SelectedTab == tpGeneral)
                {
                    // The first page has nowhere to go back to, so Back is hidden only here.
                    btnBack.Visible = false;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpSource)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpDestination)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpTrigger)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpNotification)
                {
                    btnBack.Visible = true;
                    // Notification is the last page, so Next is relabelled as the finish action;
                    // moving back to any earlier page sets the label to the next text again.
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleFinish;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        private void chkEmail_CheckedChanged(object sender, EventArgs e)
        {
            // The notification checkbox drives the whole group. Both the success and failure
            // options copy its state, so ticking it turns both on by default, and clearing it
            // turns both off along with disabling the group.
            grpEmail.Enabled = chkSendNotification.Checked;
            chkSendmailWhenSuccess.Checked = chkSendNotification.Checked;
            chkSendMailOnFailure.Checked = chkSendNotification.Checked;
        }

        /// <summary>
        /// Key filter for the schedule time cells. It lets through digits, control keys such as
        /// Backspace, and at most one colon. For example, with "12:3" already typed, a second ':'
        /// is swallowed and "9" is accepted.
        /// </summary>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            DataGridViewTextBoxEditingControl tb = sender as DataGridViewTextBoxEditingControl;

            // The colon is checked against the existing text only when the sender is a grid
            // text-box editor. For any other sender a ':' falls to the else branch and is rejected
            // because it is neither a control character nor a digit.
            if (tb != null && e.KeyChar == ':')
            {
                // Setting Handled stops the character from reaching the text box, so it is true
                // only when a colon is already present.
                e.Handled = tb.Text.Contains(e.KeyChar);
            }
            else
            {
                // Only Allow Control chars and Numeric chars
                e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
            }
        }

        #region CellClick

        /// <summary>
        /// The first column acts as an on/off switch for a row. Its value is toggled by hand here,
        /// and the row's twelve time cells are then unlocked or locked and emptied to match.
        /// </summary>
        private void dgvScheduler_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks report RowIndex -1 and must be skipped, because indexing the grid
                // with -1 would throw.
                if (e.RowIndex >= 0)
                {
                    if (e.ColumnIndex == 0)
                    {
                        DataGridViewCell cel = dgvScheduler[e.ColumnIndex, e.RowIndex];

                        // A new row's checkbox cell can hold null, so it is treated as false
                        // before the flip; the first click on such a row therefore turns it on.
                        if (cel.Value == null) cel.Value = false;
                        cel.Value = !((bool)cel.Value);
                        // The new state is read back after the flip, so value is true when the row
                        // has just been switched on.
                        bool value = (bool)cel.Value;

                        if (value)
                        {
                            // Switching a row on makes all twelve time cells editable so times can
                            // be typed in.
                            dgvScheduler[clmnTime1.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime2.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime3.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime4.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime5.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime6.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime7.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime8.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime9.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime10.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime11.Index, e.RowIndex].ReadOnly = false;
                            dgvScheduler[clmnTime12.Index, e.RowIndex].ReadOnly = false;
                        }
                        else
                        {
                            // Switching a row off locks the time cells first and then clears them,
                            // so a disabled row keeps no leftover times.
                            dgvScheduler[clmnTime1.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime2.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime3.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime4.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime5.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime6.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime7.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime8.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime9.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime10.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime11.Index, e.RowIndex].ReadOnly = true;
                            dgvScheduler[clmnTime12.Index, e.RowIndex].ReadOnly = true;

                            dgvScheduler[clmnTime1.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime2.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime3.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime4.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime5.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime6.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime7.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime8.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime9.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime10.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime11.Index, e.RowIndex].Value = null;
                            dgvScheduler[clmnTime12.Index, e.RowIndex].Value = null;
                        }
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                base.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }
        #endregion

        #region editControl
        /// <summary>
        /// Normalises a typed time once editing ends. Only the twelve time columns are touched, and
        /// only values that contain a colon with text on both sides. Single-digit parts get a
        /// leading zero; for example "9:5" becomes "09:05" and "12:30" is left as is.
        /// </summary>
        private void dgvScheduler_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == clmnTime1.Index || e.ColumnIndex == clmnTime2.Index
                    || e.ColumnIndex == clmnTime3.Index || e.ColumnIndex == clmnTime4.Index
                    || e.ColumnIndex == clmnTime5.Index || e.ColumnIndex == clmnTime6.Index
                    || e.ColumnIndex == clmnTime7.Index || e.ColumnIndex == clmnTime8.Index
                    || e.ColumnIndex == clmnTime9.Index || e.ColumnIndex == clmnTime10.Index
                    || e.ColumnIndex == clmnTime11.Index || e.ColumnIndex == clmnTime12.Index)
                {
                    // An emptied cell has a null value, and skipping it avoids calling ToString on
                    // null.
                    if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value != null)
                    {
                        if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value.ToString().Contains(':'))
                        {
                            string timeString = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                            string[] times = timeString.Split(':');

                            // Both sides of the colon must be non-blank, so "9:" or ":30" is left
                            // untouched. Split on a string with a colon always yields at least two
                            // parts, so index 1 exists.
                            if (!string.IsNullOrWhiteSpace(times.GetValue(0).ToString()) && !string.IsNullOrWhiteSpace(times.GetValue(1).ToString()))
                            {
                                // Only the first two parts are used, so an input such as "1:2:3"
                                // ends up as "01:02".
                                string hour = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[0];
                                string min = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[1];

                                // Only a length of exactly one is padded; a longer part such as
                                // "123" passes through unchanged.
                                hour = hour.Length == 1 ? '0' + hour : hour;
                                min = min.Length == 1 ? '0' + min : min;

                                // The padded result is written back through CurrentCell, not
                                // through the row and column indices of the event.
                                dgvScheduler.CurrentCell.Value = string.Format("{0}:{1}", hour, min);
                            }
                        }
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                base.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Handles the grid's DataError event, so the grid does not show its default error dialog
        /// when a cell value fails to parse or convert. Setting Cancel keeps the failing operation
        /// from going ahead.
        /// </summary>
        private void dgvScheduler_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Runs each time the grid creates or reuses an editing control. It adjusts combo-box
        /// drop-downs and attaches the key filter to the time columns.
        /// </summary>
        private void dgvScheduler_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                ComboBox comboBoxControl = e.Control as ComboBox;
                if (comboBoxControl != null)
                {
                    if (comboBoxControl.Items.Count != 0)
                    {
                        // With IntegralHeight off and MaxDropDownItems set, the drop-down shows at
                        // most eight items at once and scrolls for the rest; empty combos are
                        // skipped.
                        comboBoxControl.IntegralHeight = false;
                        comboBoxControl.MaxDropDownItems = 8;
                    }
                }
                if (dgvScheduler.CurrentCell.ColumnIndex == clmnTime1.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime2.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime3.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime4.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime5.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime6.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime7.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime8.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime9.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime10.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime11.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime12.Index)
                {
                    // The grid reuses its editing control between cells, so the handler is removed
                    // before it is added. This keeps exactly one subscription no matter how often
                    // a time cell is edited.
                    e.Control.KeyPress -= NumericCheckHandler;
                    e.Control.KeyPress += NumericCheckHandler;
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                base.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }
        #endregion

        #region Email Sender

        /// <summary>
        /// Opens the SMTP configuration dialog modally. The using block disposes it once it closes,
        /// and its DataChanged event refreshes the sender list while it is open.
        /// </summary>
        private void linkAddEditSenderEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (SmtpConfigurationManager frm = new SmtpConfigurationManager())
                {
                    frm.DataChanged += new DataChangedEventHandler(ConfigurationManager_DataChanged);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Reloads the sender combo from the stored SMTP configurations each time the dialog
        /// reports a change. The outer finally restores the cursor even when loading fails and the
        /// inner catch shows the error.
        /// </summary>
        private void ConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    using (SmtpConfiguration btcc = new SmtpConfiguration())
                    {
                        List<ESmtpConfiguration> data = btcc.List();
                        // DataSource is set before DisplayMember, so each list entry is shown by
                        // its Email property.
                        cmbEmailSender.DataSource = data;
                        cmbEmailSender.DisplayMember = "Email";
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    base.ShowError(ex);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion
        #region Source Path
        /// <summary>
        /// Both source browse links share openFileDialog1, so a setting made on that dialog applies
        /// to the local and the shared source alike. A cancelled dialog leaves the existing path
        /// unchanged.
        /// </summary>
        private void linkSourcePathLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtSourceFilePathLocal.Text = openFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        private void linkSourcePathShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtSourceFilePathShared.Text = openFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Tests access to the shared source file. The required fields are checked in a fixed order
        /// (path, server, username, password); on the first blank field the form switches to that
        /// field's page and sub-tab, focuses it and stops.
        /// </summary>
        private void linkTestSharedSource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The field checks run only when the shared-drive sub-tab is selected, while the
                // connection test below runs in either case.
                if (tcSource.SelectedTab == tpSharedDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtSourceFilePathShared.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationSourcePathIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtSourceFilePathShared.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtServerSource.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationServerIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtServerSource.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtUsernameSource.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUsernameIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtUsernameSource.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtPasswordSource.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationPasswordIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtPasswordSource.Focus();
                        return;
                    }
                }

                // The logon check is given the folder part of the source path (GetDirectoryName),
                // because the source is a single file. For example, a source of
                // \\server\share\db.bak is checked as \\server\share.
                if (SharedNetworkHelper.IsUserLoggedOn(txtServerSource.Text.Trim(), txtUsernameSource.Text.Trim(), txtPasswordSource.Text.Trim(), System.IO.Path.GetDirectoryName(txtSourceFilePathShared.Text.Trim())))
                {
                    // A successful logon is not enough: the file itself must exist before success
                    // is reported; otherwise a path-not-found error is shown.
                    if (System.IO.File.Exists(txtSourceFilePathShared.Text.Trim()))
                    {
                        base.ShowInformation(Zalviria.BAR.Console.APP.Properties.Resources.SuccessfulTestConnection);
                    }
                    else
                    {
                        base.ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationSharedNetworkPathNotExist);
                    }
                }
                else
                {
                    base.ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUnableToLoginOnSharedNetwork);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        #endregion

        #region GoogleDrive
        /// <summary>
        /// Gets a refresh token through Google sign-in, looks up the account's email with it, and
        /// fills both fields. The key box is then made read-only so the stored token can only be
        /// replaced by signing in again. Any failure leaves the fields unchanged and is shown.
        /// </summary>
        private void linkGoogleKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string refreshToke = GoogleHelper.GetRefreshToken();
                string email = GoogleAccountManager.GetEmailAddress(refreshToke);
                txtGoogleDriveEmail.Text = email;
                txtGoogleDriveKey.Text = refreshToke;
                txtGoogleDriveKey.ReadOnly = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }
        #endregion

        #region Destination Path
        /// <summary>
        /// The local destination is a folder, so it uses the folder browser rather than the file
        /// dialog used for the source.
        /// </summary>
        private void linkDestinationPathLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtDestinationPathLocal.Text = folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        private void linkDestinationPathShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A new browser is created for each click and handed to GetNetworkFolders. A blank
                // result, for example from a cancelled choice, leaves the current shared path as
                // it was.
                var browser = new FolderBrowserDialog();
                string folder = string.Empty;
                folder = GetNetworkFolders(browser);
                if (!string.IsNullOrWhiteSpace(folder))
                {
                    txtDestinationPathShared.Text = folder;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Mirrors the shared-source test for the destination, with the same order of checks, the
        /// same jump to the missing field, and the checks applied only on the shared-drive sub-tab.
        /// </summary>
        private void linkTestSharedDestination_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (tcDestination.SelectedTab == tpSharedDriveDestination)
                {
                    if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationDestinationPathIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtDestinationPathShared.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtServerDestination.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationServerIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtServerDestination.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtUsernameDestination.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUsernameIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtUsernameDestination.Focus();
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtPasswordDestination.Text.Trim()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationPasswordIsNotSpecified);
                        this.tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtPasswordDestination.Focus();
                        return;
                    }
                }

                // The destination path is itself a folder, so it is passed to the logon check
                // whole and then confirmed with Directory.Exists rather than File.Exists.
                if (SharedNetworkHelper.IsUserLoggedOn(txtServerDestination.Text.Trim(), txtUsernameDestination.Text.Trim(), txtPasswordDestination.Text.Trim(), txtDestinationPathShared.Text.Trim()))
                {
                    if (System.IO.Directory.Exists(txtDestinationPathShared.Text.Trim()))
                    {
                        base.ShowInformation(Zalviria.BAR.Console.APP.Properties.Resources.SuccessfulTestConnection);
                    }
                    else
                    {
                        base.ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationSharedNetworkPathNotExist);
                    }
                }
                else
                {
                    base.ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUnableToLoginOnSharedNetwork);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the SQL Server authentication form without blocking this form. The result comes
        /// back later through DataChanged.
        /// </summary>
        private void linkSqlServerBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The Tag holds the connection string from the last browse and is passed in, so
                // the dialog can start from it; with no earlier choice it gets an empty string.
                SQLServerAuthentication frm = new SQLServerAuthentication(ActionType.ADD, txtDestinationSqlServer.Tag == null ? string.Empty : txtDestinationSqlServer.Tag.ToString());
                frm.DataChanged += new DataChangedEventHandler(sqlServerAuthentication_DataChanged);
                frm.Show(this);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Receives the chosen connection under the "CS" key and marks the form as changed. The
        /// string goes into both Text, for display, and Tag, which the browse link reads back next
        /// time. A missing key or a different Data type throws and is shown through the inner
        /// catch.
        /// </summary>
        private void sqlServerAuthentication_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    base.DataUpdated = true;
                    Dictionary<string, object> data = (Dictionary<string, object>)e.Data;
                    txtDestinationSqlServer.Text = data["CS"].ToString();
                    txtDestinationSqlServer.Tag = data["CS"].ToString();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    base.ShowError(ex);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the company browser's starting state from the Tag that
        /// companyBrowser_DataChanged writes. With no Tag it starts as LocalDB with both strings
        /// empty.
        /// </summary>
        private void linkBusyRestoreLocation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DataSourceType importDataTarget = DataSourceType.LocalDB;
                string sqlCE = string.Empty;
                string localdb = string.Empty;
                if (txtBusyRestoreLocation.Tag != null)
                {
                    string tag = (string)txtBusyRestoreLocation.Tag;
                    // The split count of two keeps any later commas inside the second part. For
                    // example, "SQLServer,Server=host,1433" gives "SQLServer" and
                    // "Server=host,1433".
                    string[] profile = tag.Split(new char[] { ',' }, 2);
                    // The first part must parse as a DataSourceType name, as written by ToString
                    // in the callback below. If the Tag has no comma, profile[1] throws and the
                    // error is shown through the catch.
                    importDataTarget = profile[0].ParseEnum<DataSourceType>();
                    if (importDataTarget == DataSourceType.LocalDB)
                    {
                        // For LocalDB the stored value is a data directory and goes into sqlCE;
                        // for any other type it goes into localdb. The browser receives both
                        // strings and only the matching one is filled.
                        sqlCE = profile[1];
                    }
                    else
                    {
                        localdb = profile[1];
                    }
                }
                CompanyBrowser frm = new CompanyBrowser(ActionType.ADD, importDataTarget, sqlCE, localdb);
                frm.DataChanged += new DataChangedEventHandler(companyBrowser_DataChanged);
                frm.Show(this);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        /// <summary>
        /// Stores the chosen company location as "Type,value" in both Tag and Text, which is the
        /// format the browse link splits. LocalDB stores its data directory and SQLServer stores
        /// its connection string. Any other data source type leaves both fields as they were.
        /// </summary>
        private void companyBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    base.DataUpdated = true;
                    Dictionary<string, object> data = (Dictionary<string, object>)e.Data;
                    // This is a direct unboxing cast, so the "DataSource" entry must hold a
                    // DataSourceType value; anything else throws and is shown through the inner
                    // catch.
                    DataSourceType dataSource = (DataSourceType)data["DataSource"];
                    string dataDirectory = data["DataDirectory"].ToString();
                    string connectionString = data["ConnectionString"].ToString();
                    if (dataSource == DataSourceType.LocalDB)
                    {
                        txtBusyRestoreLocation.Tag = dataSource.ToString() + "," + dataDirectory;
                        txtBusyRestoreLocation.Text = dataSource.ToString() + "," + dataDirectory;
                    }
                    else if (dataSource == DataSourceType.SQLServer)
                    {
                        txtBusyRestoreLocation.Tag = dataSource.ToString() + "," + connectionString;
                        txtBusyRestoreLocation.Text = dataSource.ToString() + "," + connectionString;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    base.ShowError(ex);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        #endregion

        #region When
        /// <summary>
        /// Both radio buttons use the same rule, so the schedule panel is correct whichever
        /// CheckedChanged event fires first. Switching between them raises the event on each
        /// button.
        /// </summary>
        private void rbtnAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The panel depends only on the Manual button: it is hidden for manual runs and
                // shown otherwise.
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                base.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }

        private void rbtnManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                base.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                base.ShowError(ex);
            }
        }
        #endregion
    }
}
