using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.GridView;
using Zalviria.BAR.Common.Entities;
using Zalviria.Win.Core.Components;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.BAR.Common.Enumerations;
using System;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
	partial class RestoreSet
	{
        #region METHODS

        bool ValidateSchedule()
        {
            try
            {
                if (rbtnAutomatic.Checked)
                {
                    // Automatic with none of these three checked skips this validation. Yearly is
                    // handled by the separate block below.
                    if (rbtnDaily.Checked || rbtnWeekly.Checked || rbtnMonthly.Checked)
                    {
                        if (rbtnDaily.Checked)
                        {
                            // The daily schedule reads only row 0, and at least one of its twelve
                            // time cells must be non-empty. The checks that follow stop at the
                            // first invalid cell.
                            if (string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime1.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime2.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime3.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime4.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime5.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime6.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime7.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime8.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime9.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime10.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime11.Name].Value as string) &&
                                string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[this.clmnTime12.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                // Every schedule failure switches tcRestoreSet to tab index 3.
                                // Reordering the tabs changes which page the user lands on.
                                tcRestoreSet.SelectTab(3);
                                this.dgvScheduler.Select();
                                return false;
                            }

                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime1.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime2.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime3.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime4.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime5.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime6.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime7.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime8.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime9.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime10.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime11.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[this.clmnTime12.Name])) return false;
                        }
                        else
                        {
                            bool bAtLeastOne = false;

                            foreach (DataGridViewRow dr in dgvScheduler.Rows)
                            {
                                // Column 0 holds a per-row flag. A null value counts as unchecked,
                                // and a non-bool value throws at the cast and is caught below.
                                if (dr.Cells[0].Value != null)
                                {
                                    if ((bool)dr.Cells[0].Value)
                                    {
                                        if (string.IsNullOrEmpty(dr.Cells[this.clmnTime1.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime2.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime3.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime4.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime5.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime6.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime7.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime8.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime9.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime10.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime11.Name].Value as string) &&
                                            string.IsNullOrEmpty(dr.Cells[this.clmnTime12.Name].Value as string))
                                        {
                                            // Unlike the daily path, this path does not focus
                                            // dgvScheduler or move the current cell to the
                                            // offending row.
                                            this.ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                            tcRestoreSet.SelectTab(3);
                                            return false;
                                        }

                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime1.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime2.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime3.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime4.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime5.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime6.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime7.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime8.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime9.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime10.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime11.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[this.clmnTime12.Name])) return false;
                                        
                                        bAtLeastOne = true;
                                    }
                                }
                            }

                            // Weekly and monthly need at least one flagged row. Every flagged row
                            // must have at least one time, and all its times must be valid.
                            if(!bAtLeastOne)
                            {
                                this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                tcRestoreSet.SelectTab(3);
                                return false;
                            }
                        }
                    }
                }

                // This block is reached whether or not rbtnAutomatic is checked.
                if (rbtnYearly.Checked)
                {
                    foreach (DataGridViewRow dr in dgvScheduler.Rows)
                    {
                        // With more than one row the last row is always skipped. With exactly one
                        // row the check below rejects the schedule, so a yearly schedule needs at
                        // least one row besides the last.
                        if (dgvScheduler.Rows.Count > 1 && dr.Index == dgvScheduler.Rows.Count - 1)
                        {
                            continue;
                        }
                        else
                        {
                            if (dgvScheduler.Rows.Count == 1)
                            {
                                this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                tcRestoreSet.SelectTab(3);
                                return false;
                            }

                            if (string.IsNullOrWhiteSpace(dr.Cells[this.comboBoxclmnMonth.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationMonthIsNotSpecified);
                                tcRestoreSet.SelectTab(3);
                                dgvScheduler.CurrentCell = dr.Cells[this.comboBoxclmnMonth.Name];
                                return false;
                            }

                            if (string.IsNullOrWhiteSpace(dr.Cells[this.comboBoxclmnDay.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationScheduleDayIsNotSpecified);
                                tcRestoreSet.SelectTab(3);
                                dgvScheduler.CurrentCell = dr.Cells[this.comboBoxclmnDay.Name];
                                return false;
                            }

                            if (string.IsNullOrEmpty(dr.Cells[this.clmnTime1.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime2.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime3.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime4.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime5.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime6.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime7.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime8.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime9.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime10.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime11.Name].Value as string) &&
                                string.IsNullOrEmpty(dr.Cells[this.clmnTime12.Name].Value as string))
                            {
                                this.ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                tcRestoreSet.SelectTab(3);
                                dgvScheduler.CurrentCell = dr.Cells[this.clmnTime1.Name];
                                return false;
                            }

                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime1.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime2.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime3.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime4.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime5.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime6.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime7.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime8.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime9.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime10.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime11.Name])) return false;
                            if (!ValidateScheduleTime(dr.Cells[this.clmnTime12.Name])) return false;
                        }
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
                return false;
            }

            return true;
        }

        bool ValidateScheduleTime(DataGridViewCell cell)
        {
            // Empty cells, and values that are not strings, are treated as "no time" and accepted.
            // Only a non-blank string must be H:M with hour 0–23 and minute 0–59, e.g. "7:05"
            // passes and "24:00" fails.
            if (!string.IsNullOrWhiteSpace(cell.Value as string))
            {
                if (cell.Value.ToString().Contains(':'))
                {
                    string[] timeTokens = cell.Value.ToString().Split(new char[] { ':' });

                    // The Contains check above guarantees at least two tokens, so index 1 exists.
                    // Only the first two tokens are checked: "12:" or ":30" is rejected, but in
                    // "12:30:45" the trailing part is ignored and the value passes.
                    if (string.IsNullOrWhiteSpace(timeTokens.GetValue(0).ToString()) || string.IsNullOrWhiteSpace(timeTokens.GetValue(1).ToString()))
                    {
                        this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        tcRestoreSet.SelectTab(3);
                        this.dgvScheduler.Select();
                        // Each failure also selects the grid and moves the current cell to the bad
                        // value, so the user lands on it.
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }

                    int hour;
                    int minute;
                    // The single & is deliberate: both TryParse calls always run, so hour and
                    // minute are both definitely assigned before they are range-checked below.
                    // With && the compiler would reject the later use of minute.
                    bool isNumeric = int.TryParse(cell.Value.ToString().Split(new char[] { ':' })[0], out hour) &
                                     int.TryParse(cell.Value.ToString().Split(new char[] { ':' })[1], out minute);

                    if (!isNumeric || hour < 0 || hour > 23 || minute < 0 || minute > 59)
                    {
                        this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        tcRestoreSet.SelectTab(3);
                        this.dgvScheduler.Select();
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }
                }
                else
                {
                    this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                    tcRestoreSet.SelectTab(3);
                    this.dgvScheduler.Select();
                    dgvScheduler.CurrentCell = cell;
                    return false;
                }
            }

            return true;
        }

        ERestoreSet GetData()
        {
            ERestoreSet restoreSet = new ERestoreSet();
            restoreSet.ID = ID;
            restoreSet.Name = txtDescription.Text.Trim();
            // The displayed text of cmbExtensionType must be a FileExtension name, so the combo
            // text and the enum have to stay in step.
            restoreSet.Extension = WinUtility.ParseEnum<FileExtension>(cmbExtensionType.Text);
            // Set to today's local date at midnight on every call, including when ID refers to an
            // existing set.
            restoreSet.CreationDate = DateTime.Now.Date;
            restoreSet.Enabled = chkEnabled.Checked;

            restoreSet.Source = new ERestoreSource();
            restoreSet.Source.SourceType = GetRestoreSourceType();

            // Only the fields of the chosen source type are filled. All other source fields keep
            // their defaults.
            switch (restoreSet.Source.SourceType)
            {
                case RestoreSource.Local:
                    restoreSet.Source.SourcePath = txtSourceFilePathLocal.Text.Trim();
                    break;
                case RestoreSource.SharedDrive:
                    restoreSet.Source.SourcePath = txtSourceFilePathShared.Text.Trim();
                    restoreSet.Source.SharedDriveServer = txtServerSource.Text.Trim();
                    restoreSet.Source.SharedDriveUsername = txtUsernameSource.Text.Trim();
                    // Passwords are trimmed like every other field, so leading and trailing spaces
                    // are not kept.
                    restoreSet.Source.SharedDrivePassword = txtPasswordSource.Text.Trim();
                    break;
                case RestoreSource.GoogleDrive:
                    restoreSet.Source.GoogleDriveSecurityKey = txtGoogleDriveKey.Text.Trim();
                    restoreSet.Source.GoogleDriveEmailAddress = txtGoogleDriveEmail.Text.Trim();
                    break;
                case RestoreSource.FtpDrive:
                    restoreSet.Source.FTPServer = txtFTPServerSource.Text.Trim();
                    restoreSet.Source.FTPUsername = txtFTPUserNameSource.Text.Trim();
                    restoreSet.Source.FTPPassword = txtFTPPasswordSource.Text.Trim();
                    restoreSet.Source.FTPFolder = txtFTPDirectorySource.Text.Trim();
                    // The port is kept as the raw trimmed text and is not checked for a number
                    // here.
                    restoreSet.Source.FTPPort = txtFTPPortSource.Text.Trim();
                    break;
            }

            restoreSet.Destination = new ERestoreDestination();
            restoreSet.Destination.DestinationType = GetRestoreDestinationType();

            // As with the source, only the fields of the selected destination type are set.
            switch (restoreSet.Destination.DestinationType)
            {
                case RestoreDestination.Local:
                    restoreSet.Destination.DestinationPath = txtDestinationPathLocal.Text.Trim();
                    break;
                case RestoreDestination.SharedDrive:
                    restoreSet.Destination.DestinationPath = txtDestinationPathShared.Text.Trim();
                    restoreSet.Destination.SharedDriveServer = txtServerDestination.Text.Trim();
                    restoreSet.Destination.SharedDriveUsername = txtUsernameDestination.Text.Trim();
                    restoreSet.Destination.SharedDrivePassword = txtPasswordDestination.Text.Trim();
                    break;
                case RestoreDestination.SQLServer:
                    restoreSet.Destination.ConnectionString = txtDestinationSqlServer.Text.Trim();
                    break;
                case RestoreDestination.Busy:

                    // With no Tag, the Busy destination keeps only its DestinationType.
                    // DataSourceType, ConnectionString and AccessDataDirectory stay unset.
                    if (txtBusyRestoreLocation.Tag != null)
                    {
                        // Tag is expected as "<DataSourceType>,<rest>". The count of 2 keeps any
                        // commas after the first in tokens[1], so a connection string stays whole:
                        // "MsAccess,C:\Data,x" gives ["MsAccess", "C:\Data,x"]. A Tag with no
                        // comma has no tokens[1] and throws here, and GetData catches nothing.
                        string[] tokens = ((string)txtBusyRestoreLocation.Tag).Split(new char[] { ',' }, 2);
                        DataSourceType dataSourceType;
                        // The result of TryParse is ignored. An unknown name leaves dataSourceType
                        // at its default value, and the else branch then stores tokens[1] as a
                        // connection string.
                        Enum.TryParse<DataSourceType>(tokens[0], out dataSourceType);
                        restoreSet.Destination.DataSourceType = dataSourceType;
                        if (dataSourceType == DataSourceType.MsAccess)
                        {
                            restoreSet.Destination.AccessDataDirectory = tokens[1];
                        }
                        else
                        {
                            restoreSet.Destination.ConnectionString = tokens[1];
                        }
                    }

                    break;
            }

            // Any state other than rbtnAutomatic checked, including a manual choice, maps to
            // Manual.
            restoreSet.TriggerType = (rbtnAutomatic.Checked == true ? TriggerType.Automatic : TriggerType.Manual);
            restoreSet.ScheduleType = GetScheduleType();
            // Always empty here. The entered times are carried by Schedules instead.
            restoreSet.ScheduledTimes = new System.Collections.Generic.List<string>();
            restoreSet.Schedules = GetRestoreScheduling();

            restoreSet.Notification = new ENotification();
            // When notifications are off, Notification is still a new ENotification with its
            // default values, never null.
            if (chkSendNotification.Checked)
            {
                restoreSet.Notification.SendOnFailure = chkSendMailOnFailure.Checked;
                restoreSet.Notification.SendOnSuccess = chkSendmailWhenSuccess.Checked;
                restoreSet.Notification.SenderAddress = cmbEmailSender.Text.Trim();
                restoreSet.Notification.To = txtEmailTo.Text.Trim();
                restoreSet.Notification.Cc = txtEmailCc.Text.Trim();
                // SelectedValue is unboxed straight to SubjectFormat. A null or differently typed
                // value throws, and nothing here catches it.
                restoreSet.Notification.SubjectFormat = (Zalviria.BAR.Common.Enumerations.SubjectFormat)(cmbSubjectPart3.SelectedValue);
            }

            return restoreSet;
        }

        private RestoreSource GetRestoreSourceType()
        {
            // If no known tab is selected, the source falls back to GoogleDrive.
            RestoreSource restoreSource = RestoreSource.GoogleDrive;

            if (tcSource.SelectedTab == this.tpLocalDrive)
            {
                restoreSource = RestoreSource.Local;
            }
            else if (tcSource.SelectedTab == this.tpSharedDrive)
            {
                restoreSource = RestoreSource.SharedDrive;
            }
            else if (tcSource.SelectedTab == this.tpGoogleDrive)
            {
                restoreSource = RestoreSource.GoogleDrive;
            }
            else if (tcSource.SelectedTab == this.tpFtpDrive)
            {
                restoreSource = RestoreSource.FtpDrive;
            }

            return restoreSource;
        }

        private RestoreDestination GetRestoreDestinationType()
        {
            // If no known tab is selected, the destination falls back to Local.
            RestoreDestination restoreDestination = RestoreDestination.Local;

            if (tcDestination.SelectedTab == this.tpLocalDriveDestination)
            {
                restoreDestination = RestoreDestination.Local;
            }
            else if (tcDestination.SelectedTab == this.tpSharedDriveDestination)
            {
                restoreDestination = RestoreDestination.SharedDrive;
            }
            else if (tcDestination.SelectedTab == this.tpSqlServerDestination)
            {
                restoreDestination = RestoreDestination.SQLServer;
            }
            else if (tcDestination.SelectedTab == this.tpBusyDestination)
            {
                restoreDestination = RestoreDestination.Busy;
            }

            return restoreDestination;
        }

        private ScheduleType GetScheduleType()
        {
            // If no schedule button is checked, the type falls back to Daily.
            ScheduleType scheduleType = ScheduleType.Daily;
            if (rbtnDaily.Checked)
            {
                scheduleType = ScheduleType.Daily;
            }
            else if (rbtnWeekly.Checked)
            {
                scheduleType = ScheduleType.Weekly;
            }
            else if (rbtnMonthly.Checked)
            {
                scheduleType = ScheduleType.Monthly;
            }
            else if (rbtnYearly.Checked)
            {
                scheduleType = ScheduleType.Yearly;
            }

            return scheduleType;
        }

        #endregion
    }
}
