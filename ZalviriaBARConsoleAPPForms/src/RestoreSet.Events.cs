/*
 * Event handlers for a five-tab restore wizard (general, source, destination, trigger,
 * notification). Back and Next step through the tabs, and Next on the notification tab calls
 * Savedata. A schedule grid has a check column that unlocks twelve time columns per row;
 * keystrokes in those cells are filtered, and finished entries are padded to two-digit hours and
 * minutes. Link handlers open folder, SMTP, SQL Server and company dialogs, whose DataChanged
 * callbacks write results into text boxes, using Tag to remember the raw value. Test links check
 * source and destination fields in a fixed order and stop at the first missing one. Each handler
 * logs and shows any exception itself rather than letting it escape the event.
 */
namespace Zalviria.BAR.Console.APP.Forms
{
    #region [Using NameSpaces]

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    using Zalviria.BAR.Common;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Common.Utilities;
    using Zalviria.BAR.Cloud;
    using Zalviria.BAR.Console.APP.Properties;
    using Zalviria.BAR.Console.BAL;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Utilities;
    using Zalviria.Win.Core.Controls.Forms;

    #endregion

    public partial class RestoreSet : FormBase
    {
        #region [Private Methods]

        /// <summary>
        /// Close guard. The user is asked only when IsDirty is set, and any answer other than Yes
        /// cancels the close. If asking throws, the error is logged and shown, and Cancel is left
        /// as it was on entry.
        /// </summary>
        private void RestoreSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (IsDirty)
                {
                    DialogResult result = ShowQuestion(Resources.FormExitWarning);
                    if (result == DialogResult.Yes)
                    {
                        e.Cancel = false;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Escape goes through Close, so it raises FormClosing and gets the same unsaved-changes
        /// prompt as the window's close button.
        /// </summary>
        private void RestoreSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape) Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Moves one tab back. Setting SelectedIndex raises tcRestoreSet_SelectedIndexChanged,
        /// which hides this button on the first tab, so it is not normally clicked at index 0.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                tcRestoreSet.SelectedIndex = tcRestoreSet.SelectedIndex - 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// The first four tabs each advance by one index, which in turn updates the buttons through
        /// SelectedIndexChanged. Only the notification tab saves. A tab not listed here makes the
        /// click do nothing.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcRestoreSet.SelectedTab == tpGeneral)
                {
                    tcRestoreSet.SelectedIndex = tcRestoreSet.SelectedIndex + 1;
                }
                else if (tcRestoreSet.SelectedTab == tpSource)
                {
                    tcRestoreSet.SelectedIndex = tcRestoreSet.SelectedIndex + 1;
                }
                else if (tcRestoreSet.SelectedTab == tpDestination)
                {
                    tcRestoreSet.SelectedIndex = tcRestoreSet.SelectedIndex + 1;
                }
                else if (tcRestoreSet.SelectedTab == tpTrigger)
                {
                    tcRestoreSet.SelectedIndex = tcRestoreSet.SelectedIndex + 1;
                }
                else if (tcRestoreSet.SelectedTab == tpNotification)
                {
                    // The label is set before saving, so it reads Finish even if Savedata throws
                    // and the catch below reports the error.
                    btnNext.Text = Resources.TitleFinish;
                    Savedata();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                // Runs whatever the outcome, so a wait cursor set during the save cannot be left
                // showing after an error.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keeps the buttons in step with whichever tab is showing. This runs for Back and Next,
        /// for clicks on tab headers, and for the validation code that jumps to a tab by setting
        /// SelectedTab. Back is hidden only on the general tab, and Next reads Finish only on the
        /// notification tab.
        /// </summary>
        private void tcRestoreSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tcRestoreSet.SelectedTab == tpGeneral)
                {
                    btnBack.Visible = false;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpSource)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpDestination)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpTrigger)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcRestoreSet.SelectedTab == tpNotification)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleFinish;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Everything follows chkSendNotification. Turning it on enables the e-mail group and ticks
        /// both the success and failure options; turning it off disables the group and clears both.
        /// </summary>
        private void chkEmail_CheckedChanged(object sender, EventArgs e)
        {
            grpEmail.Enabled = chkSendNotification.Checked;
            chkSendmailWhenSuccess.Checked = chkSendNotification.Checked;
            chkSendMailOnFailure.Checked = chkSendNotification.Checked;
        }

        /// <summary>
        /// KeyPress filter for the time cells. A colon is let through only when the editor is a
        /// grid text box whose text has no colon yet, so "12" then ':' gives "12:", and a second
        /// ':' is refused. Every other key is refused unless it is a digit or a control character
        /// such as Backspace.
        /// </summary>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            var txtValue = sender as DataGridViewTextBoxEditingControl;
            if (txtValue != null && e.KeyChar == ':')
            {
                e.Handled = txtValue.Text.Contains(e.KeyChar);
            }
            else
                e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }

        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored. Column index 0 is treated as the day
        /// check column by position, not by name, so reordering the grid's columns changes which
        /// column toggles.
        /// </summary>
        private void dgvScheduler_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0)
                {
                    //this to determine which column is my checkboxcolumn
                    if (e.ColumnIndex == 0)
                    {
                        //The Current Cell. In your case the checkbox column cell
                        var ChkBoxCell = dgvScheduler[e.ColumnIndex, e.RowIndex];
                        // A new or unbound row can hold null here, and the bool cast below would
                        // then throw. Seeding false means the first click turns the row on.
                        if (ChkBoxCell.Value == null)
                            ChkBoxCell.Value = false;

                        //if the current value of the cell is null then set the value to true
                        //else set the current value to the negation of the current value
                        ChkBoxCell.Value = !(bool)ChkBoxCell.Value;
                        // A value that is not a bool, such as a string, makes this cast throw. The
                        // exception is caught and shown, and the row is left as it was.
                        var status = (bool)ChkBoxCell.Value;
                        if (status)
                        {
                            // A checked row opens all twelve time columns for editing.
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
                            // An unchecked row locks the twelve time columns and then empties
                            // them, so a day that is switched off keeps no times in the bound
                            // list.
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
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Tidies a time once editing ends. For example, "9:5" becomes "09:05" and "12:30" stays as
        /// it is. Cells without a colon, or with a blank hour or minute such as "9:", are left
        /// untouched. Hours and minutes are not range-checked here, so "99:99" is kept.
        /// </summary>
        private void dgvScheduler_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == clmnTime1.Index ||
                    e.ColumnIndex == clmnTime2.Index ||
                    e.ColumnIndex == clmnTime3.Index ||
                    e.ColumnIndex == clmnTime4.Index ||
                    e.ColumnIndex == clmnTime5.Index ||
                    e.ColumnIndex == clmnTime6.Index ||
                    e.ColumnIndex == clmnTime7.Index ||
                    e.ColumnIndex == clmnTime8.Index ||
                    e.ColumnIndex == clmnTime9.Index ||
                    e.ColumnIndex == clmnTime10.Index ||
                    e.ColumnIndex == clmnTime11.Index ||
                    e.ColumnIndex == clmnTime12.Index)
                {
                    // Guards against a cleared cell, whose null Value would throw on ToString.
                    if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value != null)
                    {
                        if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value.ToString().Contains(':'))
                        {
                            var times = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':');
                            // The value contains a colon, so Split gives at least two parts and
                            // index 1 always exists. Parts after the second are ignored.
                            if (!string.IsNullOrWhiteSpace(times.GetValue(0).ToString()) &&
                                !string.IsNullOrWhiteSpace(times.GetValue(1).ToString()))
                            {
                                var hr = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[0];
                                var min = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[1];

                                // A char plus a string concatenates, so '0' + "9" gives "09". Only
                                // single-character parts are padded; longer ones are kept as
                                // typed.
                                hr = hr.Length == 1 ? '0' + hr : hr;
                                min = min.Length == 1 ? '0' + min : min;

                                // The padded text is written through the grid's current cell
                                // rather than the cell named by the event arguments.
                                dgvScheduler.CurrentCell.Value = string.Format("{0}:{1}", hr, min);
                            }
                        }
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Handling this event at all stops the grid from showing its default error dialog. Setting
        /// Cancel abandons the operation that failed.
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
                ShowError(ex);
            }
        }

        /// <summary>
        /// The grid reuses one editing control per column type, so this runs each time a cell
        /// enters edit mode.
        /// </summary>
        private void dgvScheduler_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                var cmbBox = e.Control as ComboBox;
                if (cmbBox != null)
                {
                    // Combo editors, the month and day columns in yearly mode, get a drop-down
                    // list capped at eight visible items, provided they have items.
                    if (cmbBox.Items.Count > 0)
                    {
                        cmbBox.IntegralHeight = false;
                        cmbBox.MaxDropDownItems = 8;
                    }
                }
                // Based on the current cell's column, since the event arguments carry only the
                // control.
                if (dgvScheduler.CurrentCell.ColumnIndex == clmnTime1.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime2.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime3.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime4.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime5.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime6.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime7.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime8.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime9.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime10.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime11.Index ||
                    dgvScheduler.CurrentCell.ColumnIndex == clmnTime12.Index)
                {
                    // The shared editor may already carry the handler from an earlier cell.
                    // Removing the single static delegate before adding it again keeps exactly one
                    // subscription, so each key is filtered once.
                    e.Control.KeyPress -= NumericCheckHandler;
                    e.Control.KeyPress += NumericCheckHandler;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the SMTP settings dialog modally. Changes made there reach this form through
        /// ConfigurationManager_DataChanged while the dialog is still open, and the using block
        /// disposes the dialog once ShowDialog returns.
        /// </summary>
        private void linkAddEditSenderEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (var smtpConfigurationForm = new SmtpConfigurationManager())
                {
                    smtpConfigurationForm.DataChanged += ConfigurationManager_DataChanged;
                    smtpConfigurationForm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Reloads the sender list from storage instead of using the event data, so additions,
        /// edits and deletions all show up. Each entry is shown by its Email property.
        /// </summary>
        private void ConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                using (var bal = new SmtpConfiguration())
                {
                    var lstLocations = bal.List();
                    cmbEmailSender.DataSource = lstLocations;
                    cmbEmailSender.DisplayMember = "Email";
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Uses the form's own folderBrowserDialog1, which is shared with the destination link.
        /// SelectedPath carries over between openings, so each starts at the folder picked last.
        /// </summary>
        private void linkSourcePathLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if ((folderBrowserDialog1.ShowDialog() == DialogResult.OK))
                {
                    txtSourceFilePathLocal.Text = folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// A new dialog is handed to GetNetworkFolders. A blank or whitespace result leaves the
        /// current shared source path unchanged.
        /// </summary>
        private void linkSourcePathShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var folderBrowserDialog = new FolderBrowserDialog();
                string path = string.Empty;

                path = GetNetworkFolders(folderBrowserDialog);

                if (!string.IsNullOrWhiteSpace(path))
                {
                    txtSourceFilePathShared.Text = path;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// The field checks run only when the shared-drive sub-tab is selected, in the order path,
        /// server, user name and password. Each failure shows a warning, brings the wizard to that
        /// field's tab and gives it focus. The login and directory checks that follow run either
        /// way.
        /// </summary>
        private void linkTestSharedSource_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcSource.SelectedTab == tpSharedDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtSourceFilePathShared.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationSourcePathIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtSourceFilePathShared.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtServerSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationServerIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtServerSource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtUsernameSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtUsernameSource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtPasswordSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpSharedDrive;
                        txtPasswordSource.Focus();
                        return;
                    }
                }

                // All three values are trimmed before the login, including the password, so
                // leading or trailing spaces in it are not sent.
                if (!NetworkHelper.Authenticate(txtServerSource.Text.Trim(), txtUsernameSource.Text.Trim(), txtPasswordSource.Text.Trim()))
                {
                    ShowError(Resources.ValidationUnableToLoginOnSharedNetwork);
                    return;
                }

                // The check is run on the entered path itself, so a bare \\srv\share is checked
                // as the share root.
                if (!System.IO.Directory.Exists(txtSourceFilePathShared.Text.Trim()))
                {
                    ShowError(Resources.ValidationSharedNetworkPathNotExist);
                    return;
                }

                // Reached only after both the login and the directory check succeed.
                ShowInformation(Resources.SuccessfulTestConnection);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Both remote calls finish before any box changes, so if either throws, the e-mail and key
        /// fields keep their old values. The token is locked read-only once filled in so it cannot
        /// be edited by hand.
        /// </summary>
        private void linkGoogleKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string access_token = GoogleHelper.GetRefreshToken();
                var email = GoogleHelper.GetEmailAddress(access_token);

                txtGoogleDriveEmail.Text = email;
                txtGoogleDriveKey.Text = access_token;
                txtGoogleDriveKey.ReadOnly = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Checks run only on the Google Drive sub-tab, in this order: key present, e-mail present
        /// and well formed, folder present on the drive when one is named, and file pattern
        /// present. The first failure shows a warning, jumps to the field and stops.
        /// </summary>
        private void linkTestGoogleFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcSource.SelectedTab == tpGoogleDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtGoogleDriveKey.Text))
                    {
                        ShowWarning(Resources.ValidationGoogleDriveKeyIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveKey.Focus();
                        return;
                    }

                    var emailAddress = txtGoogleDriveEmail.Text.Trim();

                    if (string.IsNullOrWhiteSpace(emailAddress))
                    {
                        ShowWarning(Resources.ValidationEmailIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveEmail.Focus();
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(emailAddress))
                    {
                        if (!RegexUtility.IsValidEmail(txtGoogleDriveEmail.Text.Trim()))
                        {
                            ShowWarning(Resources.ValidationEmailNotValid);
                            tcRestoreSet.SelectedTab = tpSource;
                            tcSource.SelectedTab = tpGoogleDrive;
                            txtGoogleDriveEmail.Focus();
                            return;
                        }
                    }

                    // A blank folder name skips the remote lookup entirely, so the success message
                    // can appear without any call to the drive.
                    if (!string.IsNullOrWhiteSpace(txtGoogleDriveFolder.Text))
                    {
                        // The key is passed as typed, without trimming.
                        if (!GoogleHelper.IsDirectoryExist(txtGoogleDriveKey.Text, txtGoogleDriveFolder.Text))
                        {
                            ShowWarning(Resources.ValidationDestinationPathNotExist);
                            tcRestoreSet.SelectedTab = tpSource;
                            tcSource.SelectedTab = tpGoogleDrive;
                            txtGoogleDriveFolder.Focus();
                            return;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(txtGoogleFilePattern.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpGoogleDrive;
                        txtGoogleFilePattern.Focus();
                        return;
                    }
                    ShowInformation(Resources.SuccessfulTestConnection);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Only the FTP sub-tab is checked, and only locally: server, port, user name, password,
        /// directory and file pattern must be filled in, and the port must parse as an int. No
        /// connection is opened here, so success means the form is complete, not that the server
        /// answered.
        /// </summary>
        private void linkTestFtpFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcSource.SelectedTab == tpFtpDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtFTPServerSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationServerIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPServerSource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtFTPPortSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationPortIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPPortSource.Focus();
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(txtFTPPortSource.Text))
                    {
                        int port = 0;
                        // int.TryParse accepts surrounding spaces, so " 21 " passes. There is no
                        // range check, so 0 or 70000 is also accepted.
                        if (int.TryParse(txtFTPPortSource.Text, out port) == false)
                        {
                            ShowWarning(Resources.ValidationPortIsNotValid);
                            tcRestoreSet.SelectedTab = tpSource;
                            tcSource.SelectedTab = tpFtpDrive;
                            txtFTPPortSource.Focus();
                            return;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(txtFTPUserNameSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPUserNameSource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtFTPPasswordSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPPasswordSource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtFTPDirectorySource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationDirectoryIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPDirectorySource.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtFTPFilePatternSource.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPFilePatternSource.Focus();
                        return;
                    }

                    ShowInformation(Resources.SuccessfulTestConnection);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same shared folderBrowserDialog1 as the local source link, so this starts from whichever
        /// local folder was chosen last on either tab.
        /// </summary>
        private void linkDestinationPathLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if ((folderBrowserDialog1.ShowDialog() == DialogResult.OK))
                {
                    txtDestinationPathLocal.Text = folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Same flow as the shared source link; a blank result keeps the current destination path.
        /// </summary>
        private void linkDestinationPathShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var folderBrowserDialog = new FolderBrowserDialog();
                string path = string.Empty;

                path = GetNetworkFolders(folderBrowserDialog);

                if (!string.IsNullOrWhiteSpace(path))
                {
                    txtDestinationPathShared.Text = path;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// One delegate instance, so that EditingControlShowing removes and re-adds the same
        /// handler each time instead of stacking new ones.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);

        /// <summary>
        /// Same order as the source test: the fields are checked only on the shared tab, then the
        /// login is tried against the destination folder, which must exist as a directory.
        /// </summary>
        private void linkTestSharedDestination_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcDestination.SelectedTab == tpSharedDriveDestination)
                {
                    if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtDestinationPathShared.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtServerDestination.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationServerIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtServerDestination.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtUsernameDestination.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtUsernameDestination.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtPasswordDestination.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                        tcRestoreSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtPasswordDestination.Focus();
                        return;
                    }
                }

                // Unlike the source test, the login call here is also given the destination path.
                // The directory check runs only after a successful logon.
                if (SharedNetworkHelper.IsUserLoggedOn(txtServerDestination.Text.Trim(), txtUsernameDestination.Text.Trim(), txtPasswordDestination.Text.Trim(), txtDestinationPathShared.Text.Trim()))
                {
                    if (System.IO.Directory.Exists(txtDestinationPathShared.Text.Trim()))
                    {
                        ShowInformation(Resources.SuccessfulTestConnection);
                    }
                    else
                    {
                        ShowError(Resources.ValidationSharedNetworkPathNotExist);
                    }
                }
                else
                {
                    ShowError(Resources.ValidationUnableToLoginOnSharedNetwork);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void linkSqlServerBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The Tag holds the last connection string chosen, so reopening the browser starts
                // from it. The result arrives through SqlServerBrowser_DataChanged.
                using (var frm = new SqlServerBrowser(FormMode.ADD, txtDestinationSqlServer.Tag == null ? string.Empty : txtDestinationSqlServer.Tag.ToString(), string.Empty))
                {
                    // The subscription lives only as long as the dialog, which the using block
                    // disposes after it closes.
                    frm.DataChanged += SqlServerBrowser_DataChanged;
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Marks the form as changed, then reads the browser's result dictionary. A missing
        /// "ConnectionString" key throws KeyNotFoundException, which is logged and shown, and the
        /// box keeps its old value.
        /// </summary>
        private void SqlServerBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataUpdated = true;
                var data = (Dictionary<string, object>)e.Data;

                // Text and Tag get the same string; Tag is read back when the link is clicked again.
                txtDestinationSqlServer.Text = data["ConnectionString"].ToString();
                txtDestinationSqlServer.Tag = data["ConnectionString"].ToString();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void linkBusyRestoreLocation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // With no earlier choice the browser starts at an Access data folder left empty.
                DataSourceType dataSource = DataSourceType.Access;
                string dataStore = string.Empty;
                if (txtDestinationBusy.Tag != null)
                {
                    // The Tag is "Type,value", the shape companyBrowser_DataChanged writes: the
                    // data folder for Access, the connection string otherwise.
                    string[] profile = ((string)txtDestinationBusy.Tag).Split(new[] { ',' }, 2);
                    // Because Split is limited to two parts, a connection string that contains
                    // commas stays whole in profile[1]. For example, "Access,C:\Data" gives Access
                    // and "C:\Data". A Tag with no comma makes profile[1] throw, which is caught
                    // and shown.
                    dataSource = WinUtility.ParseEnum<DataSourceType>(profile[0]);
                    dataStore = profile[1];
                }

                using (var frm = new CompanyBrowser(FormMode.ADD, dataSource, dataStore, string.Empty))
                {
                    frm.DataChanged += companyBrowser_DataChanged;
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Marks the form as changed and stores the chosen company as a "Type,value" string, the
        /// format the browse link parses.
        /// </summary>
        private void companyBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataUpdated = true;
                var data = (Dictionary<string, object>)e.Data;

                // Only one of the two paths is kept, depending on the type.
                var dataSource = (DataSourceType)data["DataSource"];
                string value = dataSource == DataSourceType.Access ? data["DataDirectory"].ToString() : data["ConnectionString"].ToString();
                // Tag and Text receive the same string, and the browse link reads only Tag.
                txtDestinationBusy.Tag = dataSource.ToString() + "," + value;
                txtDestinationBusy.Text = dataSource.ToString() + "," + value;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Wired to both trigger buttons: the schedule panel shows only when Manual is not checked.
        /// </summary>
        private void rbtnAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Same expression as the automatic handler. Because both buttons recompute from
        /// rbtnManual, the panel is correct whichever of the two events fires.
        /// </summary>
        private void rbtnManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Wired to the four frequency buttons. The checked one binds the grid to its own list
        /// (Daily, Weekly, Monthly or Yearly) and shows the columns that list uses, so entries
        /// survive switching between frequencies; SetRestoreScheduling fills a list before it
        /// checks the button. Weekly and monthly rows start from every day of the week or month,
        /// yearly rows are added by the user on the grid's new row.
        /// </summary>
        private void rbtnSchedule_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The button losing its check also raises this event. For it, the only work is
                // committing any cell still in edit mode into the currently bound list before the
                // grid is rebound.
                if (!((RadioButton)sender).Checked)
                {
                    dgvScheduler.EndEdit();
                    return;
                }

                // Unbinding first means the column visibility changes below apply to an empty grid
                // before the new list is attached.
                dgvScheduler.DataSource = null;
                clmnDayCheckBox.Visible = rbtnWeekly.Checked || rbtnMonthly.Checked;
                clmnDay.Visible = rbtnWeekly.Checked;
                clmnMonthDate.Visible = rbtnMonthly.Checked;
                comboBoxclmnMonth.Visible = rbtnYearly.Checked;
                comboBoxclmnDay.Visible = rbtnYearly.Checked;
                // Only yearly mode lets the user add rows; the other lists have a fixed set of
                // rows.
                dgvScheduler.AllowUserToAddRows = rbtnYearly.Checked;

                if (rbtnDaily.Checked)
                {
                    // Daily uses a single row of times, so an empty or missing list gets one blank
                    // ESchedule.
                    if (Daily == null || Daily.Count == 0) Daily = new List<ESchedule>() { new ESchedule() };
                    dgvScheduler.DataSource = Daily;
                }
                else if (rbtnWeekly.Checked)
                {
                    // A missing or empty weekly list is rebuilt through SetWeekDays before
                    // binding.
                    if (Weekly == null || Weekly.Count == 0) SetWeekDays(new List<ESchedule>());
                    dgvScheduler.DataSource = Weekly;
                    CheckReadOnlyColumn();
                }
                else if (rbtnMonthly.Checked)
                {
                    // A missing or empty monthly list is rebuilt through SetMonthDates before
                    // binding.
                    if (Monthly == null || Monthly.Count == 0) SetMonthDates(new List<ESchedule>());
                    dgvScheduler.DataSource = Monthly;
                    CheckReadOnlyColumn();
                }
                else
                {
                    // Month names as the service matches them (current culture); days 1 to 31.
                    comboBoxclmnMonth.DataSource = System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthNames.Take(12).ToList();
                    // Day choices are the strings "1" to "31" for every month, with no per-month
                    // limit.
                    comboBoxclmnDay.DataSource = Enumerable.Range(1, 31).Select(day => day.ToString()).ToList();
                    // An empty yearly list is kept as it is rather than reseeded.
                    if (Yearly == null) Yearly = new List<ESchedule>();
                    // Wrapping the list in a BindingSource lets the grid's new row create
                    // ESchedule items in Yearly, which binding the plain List directly does not
                    // allow.
                    dgvScheduler.DataSource = new BindingSource(Yearly, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #endregion
    }
}
