/*
 * Event handlers for a tabbed backup-set editor form. They step the user through the General,
 * Source, Destination, Trigger and Notification tabs and call Savedata from the last tab. They
 * keep dependent controls enabled or disabled in step with checkboxes and radio buttons, and they
 * filter, pad and clear the twelve time cells in each row of the scheduler grid. Browse links open
 * dialogs or child forms, and those forms report back through DataChanged handlers. Some values
 * travel in control Tag properties: a connection string in txtDatabases.Tag and a
 * "DataSource,setting" string in dgvBusyCompanies.Tag are written by one handler and read back by
 * the browse link the next time. Most handlers log any exception and show it to the user.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Common.Entities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Utilities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.Common;
using Zalviria.BAR.Cloud;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : 
        Zalviria.Win.Core.Controls.Forms.FormBase
    {
        #region Private members

        /// <summary>
        /// One static delegate for the numeric key filter, shared by every instance of the form
        /// because NumericCheck captures no instance. dgvScheduler_EditingControlShowing detaches
        /// and then attaches this same delegate, so a reused editing control ends up with exactly
        /// one subscription.
        /// </summary>
        private static KeyPressEventHandler NumericCheckHandler = NumericCheck;

        #endregion

        #region Private member functions

        /// <summary>
        /// Advances the wizard one tab at a time. The first four tabs move to SelectedIndex + 1, so
        /// this relies on the tabs being ordered General, Source, Destination, Trigger,
        /// Notification in tcBackupSet. On the Notification tab the form saves instead of moving
        /// on. The finally block restores the default cursor even when Savedata throws.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcBackupSet.SelectedTab == tpGeneral)
                {
                    // Changing SelectedIndex raises tcBackupSet_SelectedIndexChanged, which
                    // updates the Back button and the Next caption for the new tab.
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
                    // The caption changes before Savedata runs, so it reads Finish even if saving
                    // fails and the exception is caught below.
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleFinish;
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
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keeps the navigation buttons in step with the current tab, whether the tab was reached
        /// through btnNext or by clicking its header. Back is hidden only on the General tab. Next
        /// reads Finish only on the Notification tab.
        /// </summary>
        private void tcBackupSet_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                if (tcBackupSet.SelectedTab == tpGeneral)
                {
                    btnBack.Visible = false;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpSource)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpDestination)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpTrigger)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleNext;
                }
                else if (tcBackupSet.SelectedTab == tpNotification)
                {
                    btnBack.Visible = true;
                    btnNext.Text = Zalviria.BAR.Console.APP.Properties.Resources.TitleFinish;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// The notification checkbox drives the whole email group. Checking it enables the group
        /// and ticks both the success and failure options. Unchecking it disables the group and
        /// clears both options, so no stale choice survives while the group is off.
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

        private void chkDeleteOldFiles_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The deletion period can be edited only while automatic deletion is checked.
                // Disabling the control leaves its current value in place.
                nudDeletionPeriod.Enabled = chkAutoDelete.Checked;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// KeyPress filter for the scheduler time cells; setting e.Handled to true swallows the
        /// key. In the grid's text editing control a colon is accepted only when the text has none
        /// yet, and digits and control keys such as Backspace always pass. For example, typing ':'
        /// after "12" is allowed, typing ':' after "12:3" is blocked, and 'a' is always blocked.
        /// For any other sender the colon falls through to the else branch and is blocked too.
        /// </summary>
        static void NumericCheck(object sender, KeyPressEventArgs e)
        {
            // trap the DataGridViewTextBoxEditingControl
            DataGridViewTextBoxEditingControl textbox = sender as DataGridViewTextBoxEditingControl;
            if (textbox != null && e.KeyChar == ':')
            {
                // Contains checks the whole text, not the selection, so a colon is refused even
                // when it would replace a selected colon.
                e.Handled = textbox.Text.Contains(e.KeyChar);
            }

            else
            {
                e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar);
            }
        }

        /// <summary>
        /// Column 0 is a checkbox that is toggled here by hand on each click. Clicks on the header
        /// row (RowIndex -1) are ignored. Checking a row makes its twelve time cells editable.
        /// Unchecking it makes them read-only and clears them, so an unchecked row keeps no times.
        /// </summary>
        private void dgvScheduler_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0)
                {
                    //Check Box Column
                    if (e.ColumnIndex == 0)
                    {
                        DataGridViewCell selectedGridCell = (DataGridViewCell)dgvScheduler[e.ColumnIndex, e.RowIndex];

                        // New rows start with a null value. Without this step, unboxing null to
                        // bool below would throw, so a null cell is treated as false and the first
                        // click checks it.
                        if (selectedGridCell.Value == null)
                        {
                            selectedGridCell.Value = false;
                        }

                        // The cell value must hold a bool at this point; any other type throws
                        // InvalidCastException, which the general catch below logs and shows.
                        selectedGridCell.Value = !(bool)selectedGridCell.Value;
                        bool enable = (bool)selectedGridCell.Value;

                        //Enable Or Disable time column
                        if (enable == true)
                        {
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

                            // The values are cleared after the cells are locked, so times from a
                            // row that has just been unchecked are discarded rather than kept
                            // hidden.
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
            catch (BusinessException bu)
            {
                LogHelper.WriteLog(bu);
                ShowError(bu);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// After a time cell is edited, each part of an "h:m" value is padded to two digits. For
        /// example, "9:5" becomes "09:05" and "12:30" stays the same. A value without a colon, such
        /// as "930", and a value with an empty part, such as ":30", are left as typed. The result
        /// is written through dgvScheduler.CurrentCell rather than through the event's row and
        /// column indexes.
        /// </summary>
        private void dgvScheduler_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if
                (
                       e.ColumnIndex == clmnTime1.Index || e.ColumnIndex == clmnTime2.Index
                    || e.ColumnIndex == clmnTime3.Index || e.ColumnIndex == clmnTime4.Index
                    || e.ColumnIndex == clmnTime5.Index || e.ColumnIndex == clmnTime6.Index
                    || e.ColumnIndex == clmnTime7.Index || e.ColumnIndex == clmnTime8.Index
                    || e.ColumnIndex == clmnTime9.Index || e.ColumnIndex == clmnTime10.Index
                    || e.ColumnIndex == clmnTime11.Index || e.ColumnIndex == clmnTime12.Index
                )
                {
                    if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value != null)
                    {
                        if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value.ToString().Contains(':'))
                        {
                            string[] valcell = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':');
                            // Because the value contains a colon, Split yields at least two parts,
                            // so index 1 exists. Any parts after the second are dropped when the
                            // value is rebuilt: "1:2:3" becomes "01:02".
                            if (!string.IsNullOrWhiteSpace(valcell.GetValue(0).ToString()) && !string.IsNullOrWhiteSpace(valcell.GetValue(1).ToString()))
                            {
                                string hrs = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[0];
                                string min = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(':')[1];

                                // Only one-character parts are padded; the hours and minutes are
                                // not range-checked, so "123:4" becomes "123:04" and "25:99" is
                                // kept as it is. Adding a char to a string yields a string, so '0'
                                // + "9" gives "09".
                                hrs = hrs.Length == 1 ? '0' + hrs : hrs;
                                min = min.Length == 1 ? '0' + min : min;

                                dgvScheduler.CurrentCell.Value = string.Format("{0}:{1}", hrs, min);
                            }
                        }
                    }
                }
            }
            catch (BusinessException bu)
            {
                LogHelper.WriteLog(bu);
                ShowError(bu);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Handling DataError keeps the grid from showing its default error dialog when a cell
        /// value fails to convert or commit, and setting Cancel asks the grid to cancel the
        /// operation that failed. No message reaches the user.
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
        /// Runs each time the grid shows an editing control. Combo box editors get a drop-down
        /// capped at 8 visible items with IntegralHeight turned off. Editors in the twelve time
        /// columns get the numeric key filter.
        /// </summary>
        private void dgvScheduler_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                //For better UI purpose
                ComboBox cb = e.Control as ComboBox;
                if (cb != null)
                {
                    if (cb.Items.Count > 0)
                    {
                        cb.IntegralHeight = false;
                        cb.MaxDropDownItems = 8;
                    }
                }

                if
                (
                       dgvScheduler.CurrentCell.ColumnIndex == clmnTime1.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime2.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime3.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime4.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime5.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime6.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime7.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime8.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime9.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime10.Index
                    || dgvScheduler.CurrentCell.ColumnIndex == clmnTime11.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime12.Index
                )
                {
                    // The grid can reuse one editing control across cells, so the handler is
                    // removed before it is added again. Otherwise every edit would stack another
                    // subscription and NumericCheck would run several times per key press.
                    e.Control.KeyPress -= NumericCheckHandler;
                    e.Control.KeyPress += NumericCheckHandler;
                }
            }
            catch (BusinessException bu)
            {
                LogHelper.WriteLog(bu);
                ShowError(bu);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves txtFilePath unchanged.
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
        /// Cancelling the dialog leaves txtFolderPath unchanged.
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
        /// Opens the SQL Server authentication form without blocking, passing the connection string
        /// stored in txtDatabases.Tag (or an empty string when none is stored) and the current
        /// database text. This method returns at once. Results arrive later through
        /// sqlServerAuthentication_DataChanged.
        /// </summary>
        private void linkSqlBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                SQLServerAuthentication form = new SQLServerAuthentication(
                    ActionType.Save, txtDatabases.Tag == null ? string.Empty : txtDatabases.Tag.ToString(), txtDatabases.Text);
                form.DataChanged += new DataChangedEventHandler(sqlServerAuthentication_DataChanged);

                form.Show(this);

            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Expects e.Data to be a dictionary with "DB" and "CS" keys; a missing key or a different
        /// type throws and is caught below. The database text becomes visible in the box, while the
        /// connection string goes into the Tag so that the next linkSqlBrowse_LinkClicked passes it
        /// back. DataUpdated is set before the values are read.
        /// </summary>
        private void sqlServerAuthentication_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.DataUpdated = true;

                Dictionary<string, object> databases = (Dictionary<string, object>)e.Data;

                txtDatabases.Text = databases["DB"].ToString();
                txtDatabases.Tag = databases["CS"].ToString();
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

        /// <summary>
        /// Collects the company codes currently in the grid as a string in which each code is
        /// followed by a semicolon, for example "A01;B02;". Blank codes are skipped. Then it
        /// reopens the company browser with the stored data source settings. When
        /// dgvBusyCompanies.Tag is empty, the defaults are MS_Access_2003 with an empty directory
        /// and connection string. The browser is shown modally and disposed by the using block once
        /// it closes.
        /// </summary>
        private void linkCompanyBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string compCodes = string.Empty;
                string compCode;

                foreach (DataGridViewRow row in dgvBusyCompanies.Rows)
                {
                    compCode = (string)(row.Cells[clmnCompCode.Name].Value ?? string.Empty);
                    if (!string.IsNullOrWhiteSpace(compCode))
                    {
                        compCodes += compCode + ";";
                    }
                }

                DataSourceType dbDataSource = DataSourceType.MS_Access_2003;
                string dbDataDirectory = string.Empty;
                string dbConnectionString = string.Empty;
                if (dgvBusyCompanies.Tag != null)
                {
                    // The split is limited to 2 parts, so commas inside a connection string stay
                    // in the second part. For example, "X,a=1,b=2" yields "X" and "a=1,b=2". The
                    // second part is a data directory for MS_Access_2003 and a connection string
                    // for any other source.
                    string[] databaseSettings = ((string)dgvBusyCompanies.Tag).Split(new char[] { ',' }, 2);
                    dbDataSource = WinUtility.ParseEnum<DataSourceType>(databaseSettings[0]);
                    if (dbDataSource == DataSourceType.MS_Access_2003)
                    {
                        dbDataDirectory = databaseSettings[1];
                    }
                    else
                    {
                        dbConnectionString = databaseSettings[1];
                    }
                }

                using (CompanyBrowser form = new CompanyBrowser(ActionType.Save, dbDataSource, compCodes, dbDataDirectory, dbConnectionString))
                {
                    form.DataChanged += new DataChangedEventHandler(companyBrowser_DataChanged);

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
        /// Reads the company browser's result dictionary and rebuilds the form state from it.
        /// dgvBusyCompanies.Tag receives the "DataSource,setting" string that
        /// linkCompanyBrowse_LinkClicked parses. The raw semicolon-separated names go into
        /// linkCompanyBrowse.Tag. The grid is refilled with one row per code and its matching name.
        /// </summary>
        private void companyBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.DataUpdated = true;

                Dictionary<string, object> database = (Dictionary<string, object>)e.Data;

                // An unboxing cast, so the stored value must be a DataSourceType; any other type
                // throws and is caught below.
                DataSourceType dataSource = (DataSourceType)database["DataSource"];
                string dataDirectory = database["DataDirectory"].ToString();
                string connectionString = database["ConnectionString"].ToString();
                string compNames = database["CompanyNames"].ToString();
                string compCodes = database["CompanyCodes"].ToString();

                // The setting stored after the comma depends on the source: the data directory for
                // MS_Access_2003 and the connection string for anything else, which matches the
                // way the Tag is parsed when the browser is reopened.
                if (dataSource == DataSourceType.MS_Access_2003)
                {
                    dgvBusyCompanies.Tag = dataSource.ToString() + "," + dataDirectory;
                }
                else
                {
                    dgvBusyCompanies.Tag = dataSource.ToString() + "," + connectionString;
                }

                linkCompanyBrowse.Tag = compNames;

                // Existing rows are removed first, so the grid shows only the selection that was
                // returned.
                dgvBusyCompanies.Rows.Clear();

                string[] CompCodes = compCodes.Split(';');
                string[] CompNames = compNames.Split(';');

                if (CompCodes.Length > 0 && CompNames.Length > 0)
                {
                    // A code list ending in ';' splits into a final empty entry, and that entry is
                    // dropped. For example, "A01;B02;" splits into three entries and gives a
                    // length of 2.
                    int length = CompCodes.Length;
                    if (string.IsNullOrWhiteSpace(CompCodes[length - 1]))
                    {
                        length--;
                    }

                    // Blank rows are added in one call and then filled by index. Names are matched
                    // to codes by position, so CompNames must have at least as many entries as the
                    // code count used here.
                    dgvBusyCompanies.Rows.Add(length);
                    dgvBusyCompanies.Update();

                    DataGridViewRow gridViewRow;
                    for (int i = 0; i < length; i++)
                    {
                        gridViewRow = dgvBusyCompanies.Rows[i];
                        gridViewRow.Cells[clmnCompCode.Name].Value = CompCodes[i];
                        gridViewRow.Cells[clmnCompName.Name].Value = CompNames[i];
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
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Cancelling the dialog leaves the local destination path unchanged.
        /// </summary>
        private void linkDestinationPathLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FolderBrowserDialog fldrDialog = new FolderBrowserDialog();

                if (fldrDialog.ShowDialog() == DialogResult.OK)
                {
                    txtDestinationPathLocal.Text = fldrDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Cancelling the dialog leaves the shared destination path unchanged.
        /// </summary>
        private void linkDestinationPathShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FolderBrowserDialog fldrDialog = new FolderBrowserDialog();

                if (fldrDialog.ShowDialog() == DialogResult.OK)
                {
                    txtDestinationPathShared.Text = fldrDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Obtains a Google refresh token, looks up the account's email address with it, and shows
        /// both. The key box is then made read-only. If either call throws, neither text box is
        /// changed, because both assignments come after the calls.
        /// </summary>
        private void linkGoogleKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var key = GoogleHelper.GetRefreshToken();
                var account = GoogleAccountManager.GetEmailAddress(key);

                this.txtGoogleDriveEmail.Text = account;
                this.txtGoogleDriveKey.Text = key;
                this.txtGoogleDriveKey.ReadOnly = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }

        }

        /// <summary>
        /// Tests the shared-drive destination. When the Shared Drive tab is selected, the path,
        /// server, user and password are checked in that order. The first empty field produces a
        /// warning, brings that field into view with focus, and stops the test. The logon check
        /// comes next, and the directory check runs only after a successful logon. Success is
        /// reported only when both pass.
        /// </summary>
        private void linkTestShared_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (tcDestination.SelectedTab == tpSharedDrive)
                {
                    if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                    {
                        ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationDestinationPathIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtDestinationPathShared.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtServer.Text.Trim()))
                    {
                        ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationServerIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtServer.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtUser.Text.Trim()))
                    {
                        ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUsernameIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtUser.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtPassword.Text.Trim()))
                    {
                        ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationPasswordIsNotSpecified);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpSharedDrive;
                        txtPassword.Focus();
                        return;
                    }
                }
                // Every value is trimmed before it is passed on, so a password with leading or
                // trailing spaces is sent without them. When the Shared Drive tab is not selected,
                // the required-field checks above are skipped and the current field values are
                // used as they are.
                if (!SharedNetworkHelper.IsUserLoggedOn(txtServer.Text.Trim(), txtUser.Text.Trim(), txtPassword.Text.Trim(),
                    txtDestinationPathShared.Text.Trim()))
                {
                    ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationUnableToLoginOnSharedNetwork);
                    return;
                }
                if (!Directory.Exists(txtDestinationPathShared.Text.Trim()))
                {
                    ShowError(Zalviria.BAR.Console.APP.Properties.Resources.ValidationSharedNetworkPathNotExist);
                    return;
                }

                ShowInformation(Zalviria.BAR.Console.APP.Properties.Resources.SuccessfulTestConnection);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the SMTP configuration manager modally and disposes it when it closes. Any change
        /// it reports triggers ConfigurationManager_DataChanged, which reloads the sender list.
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
        /// Reloads every SMTP configuration returned by List and binds the list to the sender combo
        /// box, which displays each entry's Email property. The SmtpConfiguration object is
        /// disposed by the using block once the list has been read.
        /// </summary>
        private void ConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                using (SmtpConfiguration config = new SmtpConfiguration())
                {
                    List<ESmtpConfiguration> smtpConfigurations = config.List();
                    cmbEmailSender.DataSource = smtpConfigurations;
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

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the selection moves between them. This
        /// handler and rbtnManual_CheckedChanged compute the same value from rbtnManual, so the
        /// result does not depend on which handler runs. The schedule pattern panel is shown only
        /// when Manual is not checked.
        /// </summary>
        private void rbtnAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (BusinessException bu)
            {
                LogHelper.WriteLog(bu);
                ShowError(bu);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Mirrors rbtnAutomatic_CheckedChanged, so the panel stays correct whichever radio button
        /// raises the event.
        /// </summary>
        private void rbtnManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (BusinessException bu)
            {
                LogHelper.WriteLog(bu);
                ShowError(bu);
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
