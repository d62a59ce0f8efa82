/*
 * Validates the backup set form's scheduler grid and turns the form's controls into an EBackupSet.
 * ValidateSchedule checks the grid rows that apply to the chosen frequency and passes each of the
 * twelve time cells to ValidateScheduleTime. At the first problem it shows a warning, switches
 * tcBackupSet to its fourth tab (index 3) and returns false. GetData does no checking of its own.
 * It reads the controls directly and uses GetBackupSource, GetBackupDestination and
 * GetScheduleType to map the selected tabs and radio buttons to enum values. It then fills only
 * the source, destination and notification fields that belong to those choices.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.BAR.Cloud;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        #region Validation

        /// <summary>
        /// Returns true when the scheduler grid holds a usable schedule for the selected frequency,
        /// and false after showing a warning for the first problem found. Daily uses only the first
        /// grid row. Weekly and monthly use every row whose first cell is checked. Yearly uses
        /// every row except the last, with month, day and time columns.
        /// </summary>
        private bool ValidateSchedule()
        {
            // Daily, weekly and monthly rows are checked only for automatic triggering. With
            // manual triggering, this whole block is skipped.
            if (rbtnAutomatic.Checked)
            {
                if (rbtnDaily.Checked || rbtnWeekly.Checked || rbtnMonthly.Checked)
                {
                    if (rbtnDaily.Checked)
                    {
                        // Daily scheduling reads only row 0, so at least one of its twelve time
                        // cells must be non-empty. A cell whose value is not a string counts as
                        // empty here because of the "as string" cast.
                        if (string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime1.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime2.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime3.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime4.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime5.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime6.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime7.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime8.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime9.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime10.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime11.Name].Value as string)
                           && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime12.Name].Value as string))
                        {
                            base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleIsNotSpecified);
                            tcBackupSet.SelectTab(3);
                            dgvScheduler.Select();
                            return false;
                        }

                        // Blank cells pass ValidateScheduleTime, so these calls only reject filled
                        // cells that are not valid "hour:minute" times. The order matters: the
                        // first bad cell, scanning left to right, is the one that gets focus.
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime1.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime2.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime3.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime4.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime5.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime6.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime7.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime8.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime9.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime10.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime11.Name])) return false;
                        if (!this.ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime12.Name])) return false;
                    }
                    else
                    {
                        // Becomes true once at least one checked row has passed every time check.
                        // If it stays false, no row was selected at all.
                        bool validateScheduleTimeResult = false;

                        foreach (DataGridViewRow row in dgvScheduler.Rows)
                        {
                            // A null first cell is treated as unchecked and skipped. A non-null
                            // value is cast straight to bool, so that column must hold booleans.
                            if (row.Cells[0].Value != null)
                            {
                                if ((bool)row.Cells[0].Value)
                                {
                                    // A checked row with all twelve time cells empty fails at
                                    // once, even if other checked rows are complete.
                                    if (string.IsNullOrEmpty(row.Cells[this.clmnTime1.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime2.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime3.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime4.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime5.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime6.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime7.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime8.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime9.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime10.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime11.Name].Value as string)
                                       && string.IsNullOrEmpty(row.Cells[this.clmnTime12.Name].Value as string))
                                    {
                                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleTimeIsNotSpecified);
                                        tcBackupSet.SelectTab(3);
                                        return false;
                                    }

                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime1.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime2.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime3.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime4.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime5.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime6.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime7.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime8.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime9.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime10.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime11.Name])) return false;
                                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime12.Name])) return false;

                                    // This is set only after all twelve cells of this row pass.
                                    // Any failure has already returned false.
                                    validateScheduleTimeResult = true;
                                }
                            }
                        }

                        // Example: weekly is selected and no row has its first cell checked. The
                        // loop validates nothing, the flag stays false, and the "schedule not
                        // specified" warning is shown.
                        if (!validateScheduleTimeResult)
                        {
                            base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleIsNotSpecified);
                            tcBackupSet.SelectTab(3);
                            return false;
                        }
                    }
                }
            }

            // This check runs whenever the yearly option is selected, independent of the
            // rbtnAutomatic test above.
            if (rbtnYearly.Checked)
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    // When the grid has two or more rows, the last row is skipped. With 3 rows,
                    // rows 0 and 1 are validated and row 2 is not. With 0 rows, the loop never
                    // runs and the method returns true.
                    if (dgvScheduler.Rows.Count > 1 && row.Index == dgvScheduler.Rows.Count - 1) continue;

                    // A grid with exactly one row reaches this point on its only row, so a one-row
                    // yearly grid is always rejected as having no schedule.
                    if (dgvScheduler.Rows.Count == 1)
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleIsNotSpecified);
                        tcBackupSet.SelectTab(3);
                        return false;
                    }

                    // Month and day are checked with IsNullOrWhiteSpace, so a value made only of
                    // spaces is rejected. Time cells below use IsNullOrEmpty. Setting CurrentCell
                    // moves the grid's focus to the missing value.
                    if (string.IsNullOrWhiteSpace(row.Cells[this.comboBoxclmnMonth.Name].Value as string))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationMonthIsNotSpecified);
                        tcBackupSet.SelectTab(3);
                        dgvScheduler.CurrentCell = row.Cells[this.comboBoxclmnMonth.Name];
                        return false;
                    }

                    if (string.IsNullOrWhiteSpace(row.Cells[this.comboBoxclmnDay.Name].Value as string))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleDayIsNotSpecified);
                        tcBackupSet.SelectTab(3);
                        dgvScheduler.CurrentCell = row.Cells[this.comboBoxclmnDay.Name];
                        return false;
                    }

                    // The same all-empty time test as for daily and weekly rows. The focus goes to
                    // the first time column, because no single cell is at fault.
                    if (string.IsNullOrEmpty(row.Cells[this.clmnTime1.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime2.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime3.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime4.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime5.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime6.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime7.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime8.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime9.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime10.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime11.Name].Value as string)
                       && string.IsNullOrEmpty(row.Cells[this.clmnTime12.Name].Value as string))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleTimeIsNotSpecified);
                        tcBackupSet.SelectTab(3);
                        dgvScheduler.CurrentCell = row.Cells[this.clmnTime1.Name];
                        return false;
                    }

                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime1.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime2.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime3.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime4.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime5.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime6.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime7.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime8.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime9.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime10.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime11.Name])) return false;
                    if (!this.ValidateScheduleTime(row.Cells[this.clmnTime12.Name])) return false;
                }
            }

            // Reached when no check failed, including every case where automatic triggering is off
            // and yearly is not selected.
            return true;
        }

        /// <summary>
        /// Accepts a blank cell, or a value whose first two colon-separated parts parse as an hour
        /// from 0 to 23 and a minute from 0 to 59. On failure it shows the "time not valid"
        /// warning, switches to tab index 3, focuses the grid, makes this cell current and returns
        /// false.
        /// </summary>
        private bool ValidateScheduleTime(DataGridViewCell cell)
        {
            // Null, empty, whitespace-only and non-string values are all treated as "no time
            // entered" and fall through to return true.
            if (!string.IsNullOrWhiteSpace(cell.Value as string))
            {
                // A value with no colon at all, such as "730", is rejected in the else branch
                // below.
                if (cell.Value.ToString().Contains(':'))
                {
                    string[] result = cell.Value.ToString().Split(':');

                    // Split always yields at least two parts when a colon is present, so indexes 0
                    // and 1 exist. Example: "12:" gives "12" and "", and the empty minute part is
                    // rejected here.
                    if (string.IsNullOrWhiteSpace(result.GetValue(0).ToString()) || string.IsNullOrWhiteSpace(result.GetValue(1).ToString()))
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleTimeIsNotValid);
                        tcBackupSet.SelectTab(3);
                        dgvScheduler.Select();
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }

                    int hour;
                    int minute;

                    // int.TryParse accepts surrounding whitespace and a sign. Example: "7:30"
                    // gives hour 7 and minute 30 and passes. "24:00" fails the hour range, and
                    // "10:75" fails the minute range. Parts after the second colon are not
                    // examined, so "12:05:99" is judged only on "12" and "05".
                    if (!int.TryParse(cell.Value.ToString().Split(':')[0], out hour)
                        || !int.TryParse(cell.Value.ToString().Split(':')[1], out minute)
                        || hour < 0 || hour > 23 || minute < 0 || minute > 59)
                    {
                        base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleTimeIsNotValid);
                        tcBackupSet.SelectTab(3);
                        dgvScheduler.Select();
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }
                }
                else
                {
                    base.ShowWarning(Zalviria.BAR.Console.APP.Properties.Resources.ValidationScheduleTimeIsNotValid);
                    tcBackupSet.SelectTab(3);
                    dgvScheduler.Select();
                    dgvScheduler.CurrentCell = cell;
                    return false;
                }
            }

            // Only values that reached the range check and passed it, or blank values, get here.
            return true;
        }

        #endregion

        #region Get Backup Set

        /// <summary>
        /// Builds a new EBackupSet from the current state of the form's controls. Each source and
        /// destination branch sets only the fields for the selected type, and the other fields keep
        /// whatever the entity classes give them by default.
        /// </summary>
        private EBackupSet GetData()
        {
            EBackupSet backupSet = new EBackupSet();

            backupSet.ID = this.ID;
            backupSet.Name = this.txtDescription.Text.Trim();
            // Stores today's date with the time set to midnight, and it is set on every call,
            // including when ID refers to an existing set.
            backupSet.CreationDate = DateTime.Now.Date;
            backupSet.AutoDelete = this.chkAutoDelete.Checked;
            // The cast from the NumericUpDown's decimal Value to int drops any fractional part.
            // For example, 7.9 becomes 7.
            backupSet.DeletionPeriod = (int)this.nudDeletionPeriod.Value;
            backupSet.Extension = WinUtility.ParseEnum<FileExtension>(this.cmbExtensionType.Text);
            backupSet.Enabled = this.chkEnabled.Checked;

            backupSet.Source = new EBackupSource();
            backupSet.Source.SourceType = GetBackupSource();
            if (backupSet.Source.SourceType == BackupSource.Busy)
            {
                string companyCodes = string.Empty;

                foreach (DataGridViewRow row in dgvBusyCompanies.Rows)
                {
                    // Each code is trimmed and followed by a semicolon, so the result has a
                    // trailing separator. Codes "A01" and "B02" give "A01;B02;". Each row's code
                    // cell is expected to hold a non-null string, because Trim is called on the
                    // cast value.
                    companyCodes = companyCodes + ((string)row.Cells[clmnCompCode.Name].Value).Trim() + ";";
                }

                backupSet.Source.CompanyCodes = companyCodes;

                if (dgvBusyCompanies.Tag != null)
                {
                    // The Tag string is split at its first comma only, so commas inside the second
                    // part stay intact. Example: "Access,C:\Data" gives "Access" and "C:\Data".
                    // The Tag must contain at least one comma, or indexing paths[1] throws.
                    string[] paths = ((string)dgvBusyCompanies.Tag).Split(new char[] { ',' }, 2);
                    // The TryParse result is not checked. If the text does not name a
                    // DataSourceType member, dataSourceType keeps the default value of the enum.
                    DataSourceType dataSourceType; Enum.TryParse<DataSourceType>(paths[0], out dataSourceType);

                    backupSet.Source.DataSourceType = dataSourceType;

                    // The second part of the Tag is stored as a folder when the type is Access,
                    // and as a connection string for any other type.
                    if (dataSourceType == DataSourceType.Access)
                    {
                        backupSet.Source.AccessDataDirectory = paths[1];
                    }
                    else
                    {
                        backupSet.Source.ConnectionString = paths[1];
                    }
                }

                // The company names come from the browse link's Tag, so they reflect the last
                // browse result rather than the grid rows used for the codes.
                backupSet.Source.CompanyNames = (string)linkCompanyBrowse.Tag;
            }
            else if (backupSet.Source.SourceType == BackupSource.FileSystem)
            {
                backupSet.Source.SourcePath = this.txtFilePath.Text.Trim();
            }
            else if (backupSet.Source.SourceType == BackupSource.Folder)
            {
                backupSet.Source.SourcePath = this.txtFolderPath.Text.Trim();
            }
            else if (backupSet.Source.SourceType == BackupSource.SQLServer)
            {
                backupSet.Source.SQLDataBases = txtDatabases.Text.Trim();
                // The database list is taken from the text box's visible text, while the
                // connection string comes from its Tag.
                backupSet.Source.ConnectionString = (string)txtDatabases.Tag;
                backupSet.Source.IncrementalBackup = chkIncremental.Checked;
            }

            backupSet.Destination = new EBackupDestination();
            // Passwords and other credentials are trimmed like every other text field, so leading
            // and trailing spaces are not kept.
            backupSet.Destination.DestinationType = this.GetBackupDestination();
            if (backupSet.Destination.DestinationType == BackupDestination.LocalDrive)
            {
                backupSet.Destination.DestinationPath = txtDestinationPathLocal.Text.Trim();
            }
            else if (backupSet.Destination.DestinationType == BackupDestination.SharedDrive)
            {
                backupSet.Destination.DestinationPath = txtDestinationPathShared.Text.Trim();
                backupSet.Destination.SharedDriveServer = txtServer.Text.Trim();
                backupSet.Destination.SharedDriveUsername = txtUser.Text.Trim();
                backupSet.Destination.SharedDrivePassword = txtPassword.Text.Trim();
            }
            else if (backupSet.Destination.DestinationType == BackupDestination.FTPDrive)
            {
                backupSet.Destination.FTPServer = this.txtFTPServer.Text.Trim();
                backupSet.Destination.FTPUsername = this.txtFTPUserName.Text.Trim();
                backupSet.Destination.FTPPassword = this.txtFTPPassword.Text.Trim();
                backupSet.Destination.FTPFolder = this.txtFTPDirectory.Text.Trim();
                backupSet.Destination.FTPPort = this.txtFTPPort.Text.Trim();
            }
            else if (backupSet.Destination.DestinationType == BackupDestination.Email)
            {
                // cmbEmailSender feeds both this destination's sender and, below, the notification
                // sender address.
                backupSet.Destination.EmailFrom = cmbEmailSender.Text.Trim();
                backupSet.Destination.EmailID = txtDestinationEmail.Text.Trim();
            }
            else if (backupSet.Destination.DestinationType == BackupDestination.GoogleDrive)
            {
                backupSet.Destination.GoogleDriveSecurityKey = this.txtGoogleDriveKey.Text.Trim();
                backupSet.Destination.GoogleDriveEmailAddress = this.txtGoogleDriveEmail.Text.Trim();
            }

            // Anything other than rbtnAutomatic is stored as Manual, but the schedule type and
            // schedules are still filled in either way. ScheduledTimes is always reset to an empty
            // list.
            backupSet.TriggerType = rbtnAutomatic.Checked ? TriggerType.Automatic : TriggerType.Manual;
            backupSet.ScheduleType = this.GetScheduleType();
            backupSet.ScheduledTimes = new List<string>();
            backupSet.Schedules = this.GetBackupScheduling();

            backupSet.Notification = new ENotification();
            // A Notification object is always attached. When sending is unchecked, it keeps the
            // default values of a new ENotification.
            if (chkSendNotification.Checked)
            {
                backupSet.Notification.SendOnFailure = this.chkSendMailOnFailure.Checked;
                backupSet.Notification.SendOnSuccess = this.chkSendmailWhenSuccess.Checked;
                backupSet.Notification.SenderAddress = this.cmbEmailSender.Text.Trim();
                backupSet.Notification.To = this.txtEmailTo.Text.Trim();
                backupSet.Notification.Cc = this.txtEmailCc.Text.Trim();
                // The unboxing cast requires the combo box's SelectedValue to be a non-null value
                // of the enum type, or of its underlying integer type.
                backupSet.Notification.SubjectFormat = (SubjectFormat)this.cmbSubjectPart3.SelectedValue;
            }

            return backupSet;
        }

        /// <summary>
        /// Maps the selected source tab to a BackupSource value, one tab per value. If no listed
        /// tab is selected, the result is FileSystem.
        /// </summary>
        private BackupSource GetBackupSource()
        {
            BackupSource result = BackupSource.FileSystem;

            if (tcSource.SelectedTab == this.tpBusy)
            {
                result = BackupSource.Busy;
            }
            else if (tcSource.SelectedTab == this.tpFile)
            {
                result = BackupSource.FileSystem;
            }
            else if (tcSource.SelectedTab == this.tpFolder)
            {
                result = BackupSource.Folder;
            }
            else if (tcSource.SelectedTab == this.tpSqlServer)
            {
                result = BackupSource.SQLServer;
            }

            return result;
        }

        /// <summary>
        /// Maps the selected destination tab to a BackupDestination value. If no listed tab
        /// matches, the result is LocalDrive.
        /// </summary>
        private BackupDestination GetBackupDestination()
        {
            BackupDestination result = BackupDestination.LocalDrive;

            if (tcDestination.SelectedTab == this.tpLocalDrive)
            {
                result = BackupDestination.LocalDrive;
            }
            else if (tcDestination.SelectedTab == this.tpSharedDrive)
            {
                result = BackupDestination.SharedDrive;
            }
            else if (tcDestination.SelectedTab == this.tpGoogleDrive)
            {
                result = BackupDestination.GoogleDrive;
            }
            else if (tcDestination.SelectedTab == this.tpFtpDrive)
            {
                result = BackupDestination.FTPDrive;
            }
            else if (tcDestination.SelectedTab == this.tpEmail)
            {
                result = BackupDestination.Email;
            }

            return result;
        }

        /// <summary>
        /// Maps the checked frequency radio button to a ScheduleType. Daily is checked first and is
        /// also the result when no button is checked.
        /// </summary>
        private ScheduleType GetScheduleType()
        {
            ScheduleType result = ScheduleType.Daily;

            if (rbtnDaily.Checked)
            {
                result = ScheduleType.Daily;
            }
            else if (rbtnWeekly.Checked)
            {
                result = ScheduleType.Weekly;
            }
            else if (rbtnMonthly.Checked)
            {
                result = ScheduleType.Monthly;
            }
            else if (rbtnYearly.Checked)
            {
                result = ScheduleType.Yearly;
            }

            return result;
        }

        #endregion
    }
}
