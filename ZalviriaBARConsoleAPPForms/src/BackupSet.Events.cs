/*
 * Event handlers for the BackupSet wizard form. Back and Next step through five tabs (General,
 * Source, Destination, Trigger, Notification), and Next on the last tab saves through SaveData.
 * Grid handlers keep the scheduler's twelve time columns editable only for ticked rows, filter
 * keystrokes and pad finished times. Link handlers open pickers and browsers and keep the previous
 * selection in control Tag values, which the next browse reads back; test links check each
 * destination type and stop at the first problem. Trigger buttons rebind the scheduler grid to the
 * Daily, Weekly, Monthly or Yearly list. Most handlers catch every exception, log it through
 * LogHelper and show it instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Task=System.Threading.Tasks.Task;
using TimeSpan=System.TimeSpan;
using Zalviria.BAR.Cloud;
using System.IO;
using Environment=System.Environment;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        /// <summary>
        /// Lets the form close only after StopWorker has run. With unsaved changes (IsDirty) the
        /// user must answer Yes to the exit warning. Any other answer cancels the close and leaves
        /// the worker running.
        /// </summary>
        private void BackupSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (IsDirty)
                {
                    var result = ShowQuestion(Resources.FormExitWarning);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            // The worker is stopped before the close is allowed.
                            StopWorker();
                            e.Cancel = false;
                            break;
                        default:
                            e.Cancel = true;
                            break;
                    }
                }
                else
                {
                    StopWorker();
                    e.Cancel = false;
                }
            }
            catch (BusinessException ex)
            {
                // If the prompt or StopWorker throws, the error is logged and shown. e.Cancel
                // keeps whatever value it held when the exception was raised.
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
        /// Escape goes through Close, so the unsaved-changes prompt in BackupSet_FormClosing still
        /// applies.
        /// </summary>
        private void BackupSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #region Buttons

        /// <summary>
        /// Steps back one tab. tcBackupSet_SelectedIndexChanged hides this button on General, the
        /// first tab, so the index normally stays at 0 or above.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                tcBackupSet.SelectedIndex = tcBackupSet.SelectedIndex - 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Each branch relies on the tab order General, Source, Destination, Trigger, Notification.
        /// The first four advance one tab. On Notification, the last step, the click saves instead
        /// of moving. A tab not listed here makes the click do nothing.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcBackupSet.SelectedTab == tpGeneral)
                {
                    tcBackupSet.SelectedIndex = tcBackupSet.SelectedIndex + 1;
                }
                else if (tcBackupSet.SelectedTab == tpSource)
                {
                    tcBackupSet.SelectedIndex = tcBackupSet.SelectedIndex + 1;
                }
                else if (tcBackupSet.SelectedTab == tpDestination)
                {
                    tcBackupSet.SelectedIndex = tcBackupSet.SelectedIndex + 1;
                }
                else if (tcBackupSet.SelectedTab == tpTrigger)
                {
                    tcBackupSet.SelectedIndex = tcBackupSet.SelectedIndex + 1;
                }
                else if (tcBackupSet.SelectedTab == tpNotification)
                {
                    btnNext.Text = Resources.TitleFinish;
                    // Saving runs only from the Notification tab, so every earlier step has been
                    // passed through Next or a tab click first.
                    SaveData();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                // Resets the cursor on every path, including after SaveData or an exception.
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Tab Events

        /// <summary>
        /// Keeps the two buttons in step with the current tab, however it was reached: by Back, by
        /// Next or by clicking the tab. Back is hidden only on General, and Next reads Finish only
        /// on Notification. Any other tab leaves both buttons as they were.
        /// </summary>
        private void tcBackupSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tcBackupSet.SelectedTab == tpGeneral)
                {
                    btnBack.Visible = false;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpSource)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpDestination)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpTrigger)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpNotification)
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
        /// Both outcome boxes follow chkSendNotification rather than the sender. Ticking it enables
        /// grpEmail and ticks mail on success and on failure. Unticking disables the group and
        /// clears both.
        /// </summary>
        private void chkEmail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                grpEmail.Enabled = chkSendNotification.Checked;
                chkSendmailWhenSuccess.Checked = chkSendNotification.Checked;
                chkSendMailOnFailure.Checked = chkSendNotification.Checked;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// The deletion period can be edited only while chkAutoDelete is ticked. Disabling the box
        /// does not reset its value.
        /// </summary>
        private void chkDeleteOldFiles_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                nudDeletionPeriod.Enabled = chkAutoDelete.Checked;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #region Scheduler Grid Events

        /// <summary>
        /// Key filter for the scheduler time cells. Digits and control keys such as Backspace pass,
        /// plus a single colon. Setting Handled to true drops a key.
        /// </summary>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            var tb = sender as DataGridViewTextBoxEditingControl;

            if (tb != null && e.KeyChar == ':')
            {
                // A colon is dropped once the editing text already holds one. Typing "08" then ':'
                // gives "08:", and a second ':' is dropped. Outside a text box editor, ':' falls
                // to the else branch and is rejected like a letter.
                e.Handled = tb.Text.Contains(e.KeyChar);
            }
            else e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
        }

        /// <summary>
        /// The click on column 0 flips that row's check value by hand, then locks or unlocks the
        /// row's twelve time cells to match.
        /// </summary>
        private void dgvScheduler_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks arrive with RowIndex -1 and are ignored.
                if (e.RowIndex < 0)
                    return;

                if (e.ColumnIndex == 0)
                {
                    var checkBox = dgvScheduler[e.ColumnIndex, e.RowIndex];

                    // A fresh row has no value yet. Treating null as false makes the first click
                    // tick it.
                    if (checkBox.Value == null)
                        checkBox.Value = false;

                    // The (bool) cast throws for a value that is not a bool; the catch below shows
                    // that error.
                    checkBox.Value = !(bool)checkBox.Value;

                    var flag = (bool)checkBox.Value;
                    
                    // A ticked row opens all twelve time cells for editing.
                    if (flag)
                    {
                        #region Enable All Schedules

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

                        #endregion
                    }
                    else
                    {
                        #region Disable All Schedules

                        // Unticking locks the time cells and also clears them, so no times stay
                        // stored for an unticked row.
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

                        #endregion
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
        /// Normalises a finished time entry in the twelve time columns to two-digit hours and
        /// minutes. "8:5" becomes "08:05", "12:3" becomes "12:03", and "12:30" stays as it is.
        /// </summary>
        private void dgvScheduler_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == clmnTime1.Index
                    || e.ColumnIndex == clmnTime2.Index
                    || e.ColumnIndex == clmnTime3.Index
                    || e.ColumnIndex == clmnTime4.Index
                    || e.ColumnIndex == clmnTime5.Index
                    || e.ColumnIndex == clmnTime6.Index
                    || e.ColumnIndex == clmnTime7.Index
                    || e.ColumnIndex == clmnTime8.Index
                    || e.ColumnIndex == clmnTime9.Index
                    || e.ColumnIndex == clmnTime10.Index
                    || e.ColumnIndex == clmnTime11.Index
                    || e.ColumnIndex == clmnTime12.Index)
                {
                    // An emptied cell (null) is left alone.
                    if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value != null)
                    {
                        // Text without a colon, such as "830", is kept as typed. So are entries
                        // with a blank side, such as "8:" or ":30".
                        if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value.ToString().Contains(':'))
                        {
                            string[] parts = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':');

                            // Containing ':' guarantees Split gives at least two parts, so indexes
                            // 0 and 1 both exist.
                            if (!string.IsNullOrWhiteSpace(parts.GetValue(0).ToString()) && !string.IsNullOrWhiteSpace(parts.GetValue(1).ToString()))
                            {
                                var hour = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[0];
                                var min = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[1];

                                // '0' + hour joins a char and a string, giving "08". Parts of two
                                // or more characters are kept unchanged, and the numbers are not
                                // range-checked here.
                                hour = (hour.Length == 1 ? '0' + hour : hour);
                                min = (min.Length == 1 ? '0' + min : min);

                                dgvScheduler.CurrentCell.Value = string.Format("{0}:{1}", hour, min);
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
        /// Handling DataError stops the grid from showing its default error dialog for bad cell
        /// data. Setting Cancel marks the failing operation as cancelled.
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
        /// Configures each editing control as it appears, since the grid hands out editors per
        /// cell.
        /// </summary>
        private void dgvScheduler_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                var dropdown = e.Control as ComboBox;

                // Combo box editors get a drop-down capped at eight visible items with scrolling.
                // With IntegralHeight off, the height no longer snaps to whole items.
                if (dropdown != null && dropdown.Items.Count > 0)
                {
                    dropdown.IntegralHeight = false;//disable auto resize
                    dropdown.MaxDropDownItems = 8;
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
                    // The grid reuses editing controls between cells. Detaching before attaching
                    // keeps a single KeyPress subscription, however many times a time cell is
                    // edited.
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

        #endregion

        #region Link Events

        /// <summary>
        /// Cancelling the picker leaves txtFilePath unchanged.
        /// </summary>
        private void linkFileBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtFilePath.Text = openFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Cancelling the picker leaves txtFolderPath unchanged.
        /// </summary>
        private void linkFolderBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtFolderPath.Text = folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Reopens the SQL Server browser in view mode with the databases currently listed. It also
        /// passes the connection string from the last pick, which is kept in txtDatabases.Tag and
        /// is empty on first use, so the earlier choice is shown again.
        /// </summary>
        private void linkSqlServerBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var databases = txtDatabases.Text;

                string connectionString;

                if (txtDatabases.Tag == null)
                {
                    connectionString = string.Empty;
                }
                else
                {
                    connectionString = txtDatabases.Tag.ToString();
                }

                using (var frm = new SqlServerBrowser(FormMode.View, connectionString, databases))
                {
                    // The result comes back through SqlServerBrowser_DataChanged while the dialog
                    // is still open, before the using block disposes it.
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
        /// Stores the SQL Server browser's result and sets DataUpdated. The payload must hold the
        /// keys "ConnectionString" and "Databases"; a missing key throws and is shown as an error.
        /// </summary>
        private void SqlServerBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                DataUpdated = true;

                // The double cast through object converts whatever static type e.Data has. A
                // runtime object that is not a Dictionary<string, object> throws
                // InvalidCastException.
                var data = (Dictionary<string,object>)(object)e.Data;

                // The Tag written here is what linkSqlServerBrowse_LinkClicked passes back on the
                // next browse.
                txtDatabases.Tag = data["ConnectionString"].ToString();
                txtDatabases.Text = data["Databases"].ToString();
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
        /// Reopens the company browser with the codes now in dgvBusyCompanies, plus the data source
        /// and connection string saved by CompanyBrowser_DataChanged.
        /// </summary>
        private void linkCompanyBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var companies = string.Empty;
                foreach (DataGridViewRow row in dgvBusyCompanies.Rows)
                {
                    // Codes are joined with a trailing separator: rows "A1" and "B2" give
                    // "A1;B2;". Blank codes, such as one on an empty new row, are skipped.
                    var code = (string)(row.Cells[clmnCompCode.Name].Value ?? string.Empty);
                    if (!string.IsNullOrWhiteSpace(code))
                    {
                        companies += code + ";";
                    }
                }

                // With no earlier selection, the browser opens with the Access data source and an
                // empty connection string.
                var dataSource = DataSourceType.Access;
                string connectionString = string.Empty;

                if (dgvBusyCompanies.Tag != null)
                {
                    var data = (string)dgvBusyCompanies.Tag;
                    // The Tag holds "source,connection". Splitting into at most two parts at the
                    // first comma keeps commas inside the connection string: "X,a,b" gives "X" and
                    // "a,b". A Tag without a comma has no second part, and parts[1] throws; the
                    // catch shows it.
                    var parts = data.Split(new[] { ',' }, 2);

                    dataSource = WinUtility.ParseEnum<DataSourceType>(parts[0]);
                    connectionString = parts[1];
                }

                using (var frm = new CompanyBrowser(FormMode.View, dataSource, connectionString, companies))
                {
                    frm.DataChanged += CompanyBrowser_DataChanged;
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
        /// Rebuilds dgvBusyCompanies from the company browser's result and sets DataUpdated. The
        /// payload must hold "DataSource", "ConnectionString", "CompanyCodes" and "CompanyNames".
        /// </summary>
        private void CompanyBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                DataUpdated = true;

                var data = (Dictionary<string, object>)(object)e.Data;

                // This is an unboxing cast, so the stored value must be a boxed DataSourceType.
                var dataSource = (DataSourceType)data["DataSource"];
                var connectionString = data["ConnectionString"].ToString();
                var companyCodes = data["CompanyCodes"].ToString();
                var companyNames = data["CompanyNames"].ToString();

                // Formatting an enum with {0} writes its member name. This yields the
                // "source,connection" text that linkCompanyBrowse_LinkClicked splits and parses
                // back.
                dgvBusyCompanies.Tag = string.Format("{0},{1}", dataSource, connectionString);
                linkCompanyBrowse.Tag = companyNames;

                // Old rows are dropped first, so the grid holds only the new selection.
                dgvBusyCompanies.Rows.Clear();
                var codes = companyCodes.Split(';');
                var names = companyNames.Split(';');

                if (codes.Length > 0 && names.Length > 0)
                {
                    var baseRow = codes.Length;
                    // A trailing ';' leaves an empty last code, which gets no row: "A1;B2;" splits
                    // into three parts and gives two rows.
                    if (string.IsNullOrWhiteSpace(codes[codes.Length - 1]))
                    {
                        baseRow -= 1;
                    }
                    // Adds that many blank rows in one call; the loop below then fills them.
                    dgvBusyCompanies.Rows.Add(baseRow);

                    dgvBusyCompanies.Update();
                    // Names are matched to codes by position. If the names list has fewer entries
                    // than rows, the index throws part-way, and the error is shown with the rows
                    // filled so far.
                    for (var i = 0; i < baseRow; i++)
                    {
                        var row = dgvBusyCompanies.Rows[i];
                        row.Cells[clmnCompCode.Name].Value = codes[i];
                        row.Cells[clmnCompName.Name].Value = names[i];
                    }
                    dgvBusyCompanies.Refresh();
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
        /// Picks the local destination folder; cancelling keeps the current path.
        /// </summary>
        private void linkLocalDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var folder = new FolderBrowserDialog();
                if (folder.ShowDialog() == DialogResult.OK)
                {
                    txtLocalDriveDestinationPath.Text = folder.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Picks the shared destination folder; linkTestSharedFolder_LinkClicked checks it later.
        /// Cancelling keeps the current path.
        /// </summary>
        private void linkSharedDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var folder = new FolderBrowserDialog();
                if (folder.ShowDialog() == DialogResult.OK)
                {
                    txtSharedDriveDestinationPath.Text = folder.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Signs in to Google Drive to get a refresh token, then fills the email and key fields
        /// from it.
        /// </summary>
        private void linkGoogleDrive_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                lblGoogleTimeout.Visible = true;

                // The token request runs on a thread-pool task. The UI thread blocks on it for up
                // to 120 seconds while lblGoogleTimeout is shown.
                var google = Task.Run(() => GoogleHelper.GetRefreshToken());

                if (google.Wait(TimeSpan.FromSeconds(120)))
                {
                    var token = google.Result;
                    // The account's address is looked up with the new token.
                    var email = GoogleHelper.GetEmailAddress(token);
                    txtGoogleDriveEmail.Text = email;
                    txtGoogleDriveSecurityKey.Text = token;
                    // The key box is locked against manual edits once a token has been filled in
                    // this way.
                    txtGoogleDriveSecurityKey.ReadOnly = true;
                }
                else
                {
                    // Running out of time raises a TimeoutException built from a resource message
                    // with a line break inserted. The general catch below shows it.
                    throw new TimeoutException(string.Format(Resources.WarningGoogleTimeout, Environment.NewLine));
                }
            }
            catch (AggregateException ex)
            {
                // A failed task surfaces from Wait wrapped in an AggregateException. The full
                // wrapper is logged, and the user sees the underlying error.
                LogHelper.WriteLog(ex);
                ShowError(ex.InnerException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                lblGoogleTimeout.Visible = false;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Tests the shared-drive destination in three stages: required fields, a network login
        /// through NetworkHelper.Authenticate, then Directory.Exists on the path. Each stage stops
        /// at its first failure. It then reopens the Destination tab on the shared-drive page and
        /// focuses the field concerned.
        /// </summary>
        private void linkTestSharedFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                #region Data Validation

                // The field checks run only while the shared-drive page is selected. From any
                // other page, the login is tried with whatever the fields hold.
                if (tcDestination.SelectedTab == tpSharedDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtSharedDriveDestinationPath.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtSharedDriveDestinationPath.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtSharedServer.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationServerIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtSharedServer.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtSharedUsername.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtSharedUsername.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtSharedPassword.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtSharedPassword.Focus();
                        return;
                    }
                }

                #endregion

                // Server, username and password are trimmed before the login.
                if (!NetworkHelper.Authenticate(txtSharedServer.Text.Trim(), txtSharedUsername.Text.Trim(), txtSharedPassword.Text.Trim()))
                {
                    ShowError(Resources.ValidationUnableToLoginOnSharedNetwork);

                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtSharedPassword.Focus();
                    return;
                }

                // The path is checked only after the login has succeeded.
                if (!Directory.Exists(txtSharedDriveDestinationPath.Text.Trim()))
                {
                    ShowError(Resources.ValidationSharedNetworkPathNotExist);

                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtSharedDriveDestinationPath.Focus();
                    return;
                }

                // Success is reported only when all three stages have passed.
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
        /// Checks the Google Drive destination fields in page order and stops at the first gap.
        /// The folder is optional; when one is entered it must exist on the drive.
        /// </summary>
        private void linkTestGoogleFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // The key is checked first because IsDirectoryExist below is called with it. It is
                // not trimmed.
                if (string.IsNullOrWhiteSpace(txtGoogleDriveSecurityKey.Text))
                {
                    ShowWarning(Resources.ValidationGoogleDriveKeyIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveSecurityKey.Focus();
                    return;
                }

                var emailAddress = txtGoogleDriveEmail.Text.Trim();

                if (string.IsNullOrWhiteSpace(emailAddress))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveEmail.Focus();
                    return;
                }

                // The email is trimmed before RegexUtility.IsValidEmail checks it. The key and
                // folder are passed untrimmed.
                if (!RegexUtility.IsValidEmail(emailAddress))
                {
                    ShowWarning(Resources.ValidationEmailNotValid);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveEmail.Focus();
                    return;
                }

                if (!string.IsNullOrWhiteSpace(txtGoogleDriveFolder.Text))
                {
                    // The folder is looked up on the drive with the stored key. A folder that is
                    // not found sends focus back to the folder box.
                    if (!GoogleHelper.IsDirectoryExist(txtGoogleDriveSecurityKey.Text, txtGoogleDriveFolder.Text))
                    {
                        ShowWarning(Resources.ValidationDestinationPathNotExist);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveFolder.Focus();
                        return;
                    }
                }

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
        /// Checks only that the FTP destination fields are filled in, as the restore-set editor
        /// does. No connection is made.
        /// </summary>
        private void linkTestFtpFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Fields are checked in page order: server, port, username, password. The first
                // blank or bad one gets the warning and the focus.
                if (string.IsNullOrWhiteSpace(txtFtpDriveServer.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDriveServer.Focus();
                    return;
                }

                int port;
                if (string.IsNullOrWhiteSpace(txtFtpDrivePort.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPortIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDrivePort.Focus();
                    return;
                }

                // With the default style, int.TryParse accepts surrounding spaces and a sign, so "
                // 21 " and "-1" both pass. The port range is not checked here.
                if (!int.TryParse(txtFtpDrivePort.Text, out port))
                {
                    ShowWarning(Resources.ValidationPortIsNotValid);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDrivePort.Focus();
                    return;
                }

                if (string.IsNullOrWhiteSpace(txtFtpDriveUsername.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDriveUsername.Focus();
                    return;
                }

                // Username and password only have to be non-blank after trimming.
                if (string.IsNullOrWhiteSpace(txtFtpDrivePassword.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDrivePassword.Focus();
                    return;
                }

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
        /// Opens the SMTP configuration manager. When it reports a change,
        /// ConfigurationManager_DataChanged reloads the sender list while the dialog is still open.
        /// </summary>
        private void linkAddEditSenderEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (SmtpConfigurationManager form = new SmtpConfigurationManager())
                {
                    form.DataChanged += new DataChangedEventHandler(ConfigurationManager_DataChanged);
                    form.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Rebinds cmbEmailSender to SmtpConfiguration.List, showing each entry's Email property.
        /// The SmtpConfiguration is disposed once the list has been read.
        /// </summary>
        private void ConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                using (SmtpConfiguration config = new SmtpConfiguration())
                {
                    cmbEmailSender.DataSource = config.List();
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
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Trigger Events

        /// <summary>
        /// Wired to both trigger buttons: the pattern panel stays hidden for manual runs.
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
        /// Same rule as rbtnAutomatic_CheckedChanged. Both read rbtnManual, so either button's
        /// event gives the same result.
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
        /// survive switching between frequencies; SetBackupScheduling fills a list before it
        /// checks the button. Weekly and monthly rows start from every day of the week or month,
        /// yearly rows are added by the user on the grid's new row.
        /// </summary>
        private void rbtnSchedule_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!((RadioButton)sender).Checked)
                {
                    // For the button losing its check, this only commits any open cell edit into
                    // the list still bound. The newly checked button's own event does the
                    // rebinding.
                    dgvScheduler.EndEdit();
                    return;
                }

                // Unbinding first takes the old list off the grid before the columns are switched
                // and the next list is bound.
                dgvScheduler.DataSource = null;
                // Weekly and Monthly show the day checkbox, Weekly the day name, Monthly the date,
                // and Yearly the month and day combos. Only Yearly lets the user add rows.
                clmnDayCheckBox.Visible = rbtnWeekly.Checked || rbtnMonthly.Checked;
                clmnDay.Visible = rbtnWeekly.Checked;
                clmnMonthDate.Visible = rbtnMonthly.Checked;
                comboBoxclmnMonth.Visible = rbtnYearly.Checked;
                comboBoxclmnDay.Visible = rbtnYearly.Checked;
                dgvScheduler.AllowUserToAddRows = rbtnYearly.Checked;

                if (rbtnDaily.Checked)
                {
                    // A missing or empty daily list gets one blank ESchedule, so the grid has a
                    // row to type times into.
                    if (Daily == null || Daily.Count == 0) Daily = new List<ESchedule>() { new ESchedule() };
                    dgvScheduler.DataSource = Daily;
                }
                else if (rbtnWeekly.Checked)
                {
                    if (Weekly == null || Weekly.Count == 0) SetWeekDays(new List<ESchedule>());
                    dgvScheduler.DataSource = Weekly;
                    // Runs after binding, so the rows of the new list are present when it runs.
                    CheckReadOnlyColumn();
                }
                else if (rbtnMonthly.Checked)
                {
                    if (Monthly == null || Monthly.Count == 0) SetMonthDates(new List<ESchedule>());
                    dgvScheduler.DataSource = Monthly;
                    CheckReadOnlyColumn();
                }
                else
                {
                    // Month names as the service matches them (current culture); days 1 to 31.
                    comboBoxclmnMonth.DataSource = System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthNames.Take(12).ToList();
                    // MonthNames has thirteen entries, the last normally empty, so Take(12) keeps
                    // the twelve months. Days are offered as the strings "1" to "31" for every
                    // month.
                    comboBoxclmnDay.DataSource = Enumerable.Range(1, 31).Select(day => day.ToString()).ToList();
                    // Unlike the other lists, an existing empty Yearly list is kept, since its
                    // rows come from the user.
                    if (Yearly == null) Yearly = new List<ESchedule>();
                    // BindingSource supplies the add-new support that a plain List<T> lacks. This
                    // lets the grid's new row append ESchedule items to Yearly.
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

        #endregion
    }
}
