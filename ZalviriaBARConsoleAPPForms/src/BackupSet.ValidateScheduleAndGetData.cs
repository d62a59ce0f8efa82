/*
 * Checks the scheduler grid of the backup-set form and turns the form's controls into a new
 * EBackupSet. ValidateSchedule picks the grid rows that the checked schedule option calls for. It
 * hands each of a row's twelve time cells to ValidateScheduleTime and stops at the first failure.
 * Every failure shows a warning, switches tcBackupSet to the tab at index 3 and, in most cases,
 * points the grid at the offending row or cell. GetData reads the controls into the entity, using
 * GetBackupSource, GetBackupDestination and GetScheduleType to decide which group of controls
 * feeds the source, destination and schedule fields. GetData does no schedule checking of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;

using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Cloud;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet
        : FormBase
    {
        #region << Validation Methods >>
        /// <summary>
        /// Returns true when the grid passes and false right after the first warning. Daily looks
        /// only at row 0, weekly and monthly look at every row whose first cell is true, and yearly
        /// looks at every row but the last. With the manual trigger and no yearly option, the grid
        /// is not read at all and the method returns true.
        /// </summary>
        private bool ValidateSchedule()
        {
            // Schedule
            var matchedRecordFound = false;
            // Daily, weekly and monthly are checked only under the automatic trigger. The yearly
            // block further down sits outside this test.
            if (rbtnAutomatic.Checked)
            {
                // With automatic checked but none of these three options, this block is skipped
                // and only the yearly test below can fail.
                if (rbtnDaily.Checked || rbtnWeekly.Checked || rbtnMonthly.Checked)
                {
                    if (rbtnDaily.Checked)
                    {
                        // A cell counts as empty when its value is null, an empty string, or not a
                        // string at all, since `as string` yields null for other types. All twelve
                        // must be empty for the warning.
                        if (string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value as string)
                            && string.IsNullOrEmpty(dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value as string)
                            )
                        {
                            // This daily case also gives the grid focus. The weekly and monthly
                            // cases only switch the tab.
                            ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                            // Select Scheduler tab
                            tcBackupSet.SelectTab(3);

                            // Focus On Grid
                            dgvScheduler.Select();
                            return false;
                        }
                        else
                        {
                            // At least one time is filled in, so the cells are checked in column
                            // order. Empty cells pass ValidateScheduleTime. For example, '08:00'
                            // in column 1 and '25:00' in column 2 fail at column 2, and that cell
                            // becomes current.
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime1.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime2.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime3.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime4.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime5.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime6.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime7.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime8.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime9.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime10.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime11.Name])) return false;
                            if (!ValidateScheduleTime(dgvScheduler.Rows[0].Cells[clmnTime12.Name])) return false;
                        }
                    }
                    else
                    {
                        // Only rows whose first cell holds true are checked, and a null first cell
                        // skips the row. The non-null value is cast to bool, so that column must
                        // hold booleans.
                        matchedRecordFound = false;
                        foreach (DataGridViewRow dr in dgvScheduler.Rows)
                        {
                            if (dr.Cells[0].Value != null)
                            {
                                if ((bool)dr.Cells[0].Value)
                                {
                                    // A ticked row with no time at all is rejected at once, even
                                    // if other ticked rows are complete. The current cell is not
                                    // moved to that row here.
                                    if (string.IsNullOrEmpty(dr.Cells[clmnTime1.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime2.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime3.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime4.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime5.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime6.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime7.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime8.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime9.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime10.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime11.Name].Value as string)
                           && string.IsNullOrEmpty(dr.Cells[clmnTime12.Name].Value as string)
                           )
                                    {
                                        ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                        //Select Process tab
                                        tcBackupSet.SelectTab(3);
                                        return false;
                                    }
                                    else
                                    {
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime1.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime2.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime3.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime4.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime5.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime6.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime7.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime8.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime9.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime10.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime11.Name])) return false;
                                        if (!ValidateScheduleTime(dr.Cells[clmnTime12.Name])) return false;
                                        // Set only after all twelve cells of a ticked row pass.
                                        // One valid ticked row is therefore enough to get past the
                                        // check after the loop.
                                        matchedRecordFound = true;
                                    }
                                }
                            }
                        }
                        // Reached when no row was ticked, for example when every first cell is
                        // false or null. A ticked row that failed would already have returned.
                        if (matchedRecordFound == false)
                        {
                            ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                            //Select Process tab
                            tcBackupSet.SelectTab(3);
                            return false;
                        }
                    }
                }
            }

            // Not nested under the automatic test, so this also runs when rbtnYearly is checked
            // with the manual trigger.
            if (rbtnYearly.Checked)
            {
                // Yearly
                foreach (DataGridViewRow dr in dgvScheduler.Rows)
                {
                    // With more than one row, the last row is never checked. For 3 rows, rows 0
                    // and 1 are validated and row 2 is skipped.
                    if (dgvScheduler.Rows.Count > 1
                        && dr.Index == (dgvScheduler.Rows.Count - 1))
                        continue;

                    // A single row counts as no schedule, so the warning fires on the first pass.
                    // A grid with no rows never enters the loop, and the method returns true.
                    if (dgvScheduler.Rows.Count == 1)
                    {
                        ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        return false;
                    }

                    // Month and day must be non-blank strings, and a value of only spaces is
                    // rejected as well. A non-string value counts as blank through `as string`.
                    if (string.IsNullOrWhiteSpace(dr.Cells[comboBoxclmnMonth.Name].Value as string))
                    {
                        ShowWarning(Resources.ValidationMonthIsNotSpecified);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        //Focus On
                        dgvScheduler.CurrentCell = dr.Cells[comboBoxclmnMonth.Name];
                        return false;
                    }

                    // Checked after the month, so a row missing both reports the month first.
                    if (string.IsNullOrWhiteSpace(dr.Cells[comboBoxclmnDay.Name].Value as string))
                    {
                        ShowWarning(Resources.ValidationScheduleDayIsNotSpecified);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        //Focus On
                        dgvScheduler.CurrentCell = dr.Cells[comboBoxclmnDay.Name];
                        return false;
                    }

                    // Here the current cell is set to the row's first time column, which puts the
                    // user on the failing row.
                    if (string.IsNullOrEmpty(dr.Cells[clmnTime1.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime2.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime3.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime4.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime5.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime6.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime7.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime8.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime9.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime10.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime11.Name].Value as string)
                        && string.IsNullOrEmpty(dr.Cells[clmnTime12.Name].Value as string)
                        )
                    {
                        ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        //Focus On
                        dgvScheduler.CurrentCell = dr.Cells[clmnTime1.Name];
                        return false;
                    }
                    else
                    {
                        // Same column-order checks as the daily case. The first bad cell of the
                        // first bad row ends the loop.
                        if (!ValidateScheduleTime(dr.Cells[clmnTime1.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime2.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime3.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime4.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime5.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime6.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime7.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime8.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime9.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime10.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime11.Name])) return false;
                        if (!ValidateScheduleTime(dr.Cells[clmnTime12.Name])) return false;
                    }
                }
            }

            // Reached when no check above failed, including when no schedule option is checked at
            // all.
            return true;
        }
        /// <summary>
        /// Accepts a cell that is blank or holds hour and minute around a colon, with hour 0–23 and
        /// minute 0–59; anything else returns false after a warning. A value that is not a string
        /// counts as blank and passes. Only the first two colon-separated parts are read, so
        /// '10:30:15' passes as 10:30, and single digits such as '7:5' pass too.
        /// </summary>
        private bool ValidateScheduleTime(DataGridViewCell cell)
        {
            if (!string.IsNullOrWhiteSpace(cell.Value as string))
            {
                // A value without a colon, such as '0830', goes to the else branch and is
                // rejected.
                if (cell.Value.ToString().Contains(':'))
                {
                    string[] _timeSplitUp = cell.Value.ToString().Split(':');
                    // Catches input such as ':30' or '8:', whose split leaves an empty part.
                    // Splitting a value that contains a colon always gives at least two parts, so
                    // index 1 exists.
                    if (string.IsNullOrWhiteSpace(_timeSplitUp.GetValue(0).ToString()) || string.IsNullOrWhiteSpace(_timeSplitUp.GetValue(1).ToString()))
                    {
                        ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        //Focus On Grid
                        dgvScheduler.Select();
                        // The failing cell becomes current, so the user sees which time is wrong.
                        // All three failure branches end the same way.
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }

                    int _hour;
                    int _minutes;
                    // int.TryParse with default settings allows surrounding spaces and a sign, so
                    // ' 9: 05' gives 9 and 5. '24:00' and '12:60' fail the range test, and '9a:00'
                    // fails to parse.
                    if (!int.TryParse(cell.Value.ToString().Split(':')[0], out _hour)
                        || !int.TryParse(cell.Value.ToString().Split(':')[1], out _minutes)
                        || _hour < 0 || _hour > 23 || _minutes < 0 || _minutes > 59)
                    {
                        ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        //Select Process tab
                        tcBackupSet.SelectTab(3);
                        //Focus On Grid
                        dgvScheduler.Select();
                        dgvScheduler.CurrentCell = cell;
                        return false;
                    }
                }
                else
                {
                    ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                    //Select Process tab
                    tcBackupSet.SelectTab(3);
                    //Focus On Grid
                    dgvScheduler.Select();
                    dgvScheduler.CurrentCell = cell;
                    return false;
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Builds a new EBackupSet from the current control values on each call. Only the source
        /// and destination fields that match the selected tabs are filled. The rest keep whatever
        /// the new objects start with. CreationDate is today's date with a zero time of day.
        /// </summary>
        private EBackupSet GetData()
        {
            var _set = new EBackupSet();

            _set.ID = ID;
            _set.Name = txtDescription.Text.Trim();
            _set.CreationDate = DateTime.Now.Date;
            _set.AutoDelete = chkAutoDelete.Checked;
            _set.AutoShutdown = chkAutoShutdown.Checked;
            // NumericUpDown.Value is a decimal, and the int cast drops any fraction, so 7.9
            // becomes 7.
            _set.DeletionPeriod = (int)nudDeletionPeriod.Value;
            // The extension is parsed from the combo's displayed text. The file structures below
            // are parsed from SelectedValue instead.
            _set.Extension = WinUtility.ParseEnum<FileExtension>(cmbExtensionType.Text);
            _set.Enabled = chkEnabled.Checked;

            // Source
            _set.Source = new EBackupSource();
            // The source type comes from the selected tab of tcSource, and the switch reads only
            // that tab's controls.
            _set.Source.SourceType = GetBackupSource();

            switch (_set.Source.SourceType)
            {
                case BackupSource.Busy:
                    // Company Code
                    var _cmpCode = string.Empty;
                    foreach (DataGridViewRow dr in dgvBusyCompanies.Rows)
                    {
                        // Each code is trimmed and followed by ';'. Codes 'A01' and 'B02' give
                        // 'A01;B02;' with a trailing separator, and an empty grid gives an empty
                        // string. The cast expects each code cell to hold a string.
                        _cmpCode = _cmpCode + ((string)dr.Cells[clmnCompCode.Name].Value).Trim() + ";";
                    }
                    _set.Source.CompanyCodes = _cmpCode;

                    // Without a tag, DataSourceType and the directory or connection string keep
                    // their initial values.
                    if (dgvBusyCompanies.Tag != null)
                    {
                        var _tagValue = (string)dgvBusyCompanies.Tag;
                        // The tag is read as "type,value". It must hold at least one comma, and
                        // only the first comma splits it, so the directory or connection string
                        // keeps any commas of its own.
                        var _tagSplitup = _tagValue.Split(new[] { ',' }, 2);

                        var _dataSourceType = DataSourceType.Access;
                        // If the first part of the tag is not an enum name, TryParse sets the
                        // variable to the enum's zero value, Access, the same as the default above.
                        Enum.TryParse(_tagSplitup[0], out _dataSourceType);
                        _set.Source.DataSourceType = _dataSourceType;
                        // Access takes the second part as a data directory, and any other type
                        // takes it as a connection string. For example, the tag 'Access,C:\Data'
                        // sets AccessDataDirectory to 'C:\Data'.
                        if (_dataSourceType == DataSourceType.Access)
                        {
                            _set.Source.AccessDataDirectory = _tagSplitup[1];
                        }
                        else
                        {
                            _set.Source.ConnectionString = _tagSplitup[1];
                        }
                    }
                    // Company names are read from the browse link's Tag. A null Tag casts to null
                    // and leaves CompanyNames null.
                    _set.Source.CompanyNames = (string)linkCompanyBrowse.Tag;
                    break;
                case BackupSource.File:
                    // File and Folder both fill SourcePath, each from its own text box.
                    _set.Source.SourcePath = txtFilePath.Text.Trim();
                    break;
                case BackupSource.Folder:
                    _set.Source.SourcePath = txtFolderPath.Text.Trim();
                    break;
                case BackupSource.SqlServer:
                    _set.Source.SQLDataBases = txtDatabases.Text.Trim();
                    // The database list comes from the text box's Text and the connection string
                    // from the same box's Tag.
                    _set.Source.ConnectionString = (string)txtDatabases.Tag;
                    _set.Source.IncrementalBackup = chkIncremental.Checked;
                    break;
            }

            // Destination
            _set.Destination = new EBackupDestination();
            // Chosen from the selected tab of tcDestination. Fields of the other destination types
            // stay unset.
            _set.Destination.DestinationType = GetBackupDestination();
            switch (_set.Destination.DestinationType)
            {
                case BackupDestination.Local:
                    _set.Destination.DestinationPath = txtLocalDriveDestinationPath.Text.Trim();
                    // Each drive-type destination reads its own file-structure combo through
                    // SelectedValue. The Email case sets no file structure.
                    _set.Destination.FileStructure = WinUtility.ParseEnum<FileStructure>(cmbLocalDriveFileStructure.SelectedValue);
                    break;
                case BackupDestination.Shared:
                    _set.Destination.DestinationPath = txtSharedDriveDestinationPath.Text.Trim();
                    _set.Destination.SharedDriveServer = txtSharedServer.Text.Trim();
                    _set.Destination.SharedDriveUsername = txtSharedUsername.Text.Trim();
                    _set.Destination.SharedDrivePassword = txtSharedPassword.Text.Trim();
                    _set.Destination.FileStructure = WinUtility.ParseEnum<FileStructure>(cmbSharedDriveFileStructure.SelectedValue);
                    break;
                case BackupDestination.Google:
                    _set.Destination.GoogleDriveSecurityKey = txtGoogleDriveSecurityKey.Text.Trim();
                    _set.Destination.GoogleDriveEmailAddress = txtGoogleDriveEmail.Text.Trim();
                    _set.Destination.GoogleDriveFolder = txtGoogleDriveFolder.Text.Trim();
                    _set.Destination.FileStructure = WinUtility.ParseEnum<FileStructure>(cmbGoogleDriveFileStructure.SelectedValue);
                    break;
                case BackupDestination.FTP:
                    _set.Destination.FTPServer = txtFtpDriveServer.Text.Trim();
                    _set.Destination.FTPUsername = txtFtpDriveUsername.Text.Trim();
                    _set.Destination.FTPPassword = txtFtpDrivePassword.Text.Trim();
                    _set.Destination.FTPFolder = txtFtpDriveFolder.Text.Trim();
                    // The port is kept as the trimmed text of the box.
                    _set.Destination.FTPPort = txtFtpDrivePort.Text.Trim();
                    _set.Destination.FileStructure = WinUtility.ParseEnum<FileStructure>(cmbFtpDriveFileStructure.SelectedValue);
                    break;
                case BackupDestination.Email:
                    // The sender comes from cmbEmailSender, the same combo the notification's
                    // sender address reads below.
                    _set.Destination.EmailFrom = cmbEmailSender.Text.Trim();
                    _set.Destination.EmailID = txtEmailDestination.Text.Trim();
                    break;
            }

            // Scheduling
            _set.TriggerType = rbtnAutomatic.Checked ? TriggerType.Automatic : TriggerType.Manual;
            // Set from the radio buttons whatever the trigger type is.
            _set.ScheduleType = GetScheduleType();
            // ScheduledTimes is always a new empty list, and Schedules is filled by
            // GetBackupScheduling.
            _set.ScheduledTimes = new List<string>();
            _set.Schedules = GetBackupScheduling();

            // Notification
            _set.Notification = new ENotification();
            // A notification object is always attached. When chkSendNotification is unchecked it
            // keeps its initial values, whatever the other notification controls show.
            if (chkSendNotification.Checked)
            {
                _set.Notification.SendOnFailure = chkSendMailOnFailure.Checked;
                _set.Notification.SendOnSuccess = chkSendmailWhenSuccess.Checked;
                _set.Notification.SenderAddress = cmbEmailSender.Text.Trim();
                _set.Notification.To = txtEmailTo.Text.Trim();
                _set.Notification.Cc = txtEmailCc.Text.Trim();
                // SelectedValue is cast straight to SubjectFormat, so the combo's values must be
                // SubjectFormat members.
                _set.Notification.SubjectFormat = (SubjectFormat)cmbSubjectPart3.SelectedValue;
            }

            return _set;
        }
        /// <summary>
        /// Maps the selected tab of tcSource to the BackupSource that GetData switches on. Tabs are
        /// compared by reference, so only these tab pages are recognised.
        /// </summary>
        private BackupSource GetBackupSource()
        {
            // Falls back to File when none of the four tabs is selected.
            var _source = BackupSource.File;
            if (tcSource.SelectedTab == tpFinance)
            {
                // The finance tab maps to Busy, the case in GetData that reads the company grid
                // and its tag.
                _source = BackupSource.Busy;
            }
            else if (tcSource.SelectedTab == tpFile)
            {
                // Sets the same value as the fallback above.
                _source = BackupSource.File;
            }
            else if (tcSource.SelectedTab == tpFolder)
            {
                _source = BackupSource.Folder;
            }
            else if (tcSource.SelectedTab == tpSqlServer)
            {
                _source = BackupSource.SqlServer;
            }
            return _source;
        }
        /// <summary>
        /// Maps the selected tab of tcDestination to the BackupDestination that GetData switches
        /// on, comparing tab pages by reference.
        /// </summary>
        private BackupDestination GetBackupDestination()
        {
            // Falls back to Local when none of the known tabs is selected.
            BackupDestination _destination = BackupDestination.Local;
            if (tcDestination.SelectedTab == tpLocalDrive)
            {
                // Sets the same value as the fallback above.
                _destination = BackupDestination.Local;
            }
            else if (tcDestination.SelectedTab == tpSharedDrive)
            {
                _destination = BackupDestination.Shared;
            }
            else if (tcDestination.SelectedTab == tpGoogleDrive)
            {
                _destination = BackupDestination.Google;
            }
            else if (tcDestination.SelectedTab == tpFtpDrive)
            {
                _destination = BackupDestination.FTP;
            }
            else if (tcDestination.SelectedTab == tpEmail)
            {
                _destination = BackupDestination.Email;
            }
            return _destination;
        }
        /// <summary>
        /// Turns the schedule radio buttons into a ScheduleType. The buttons are tested in the
        /// order daily, weekly, monthly, yearly, and the first checked one decides.
        /// </summary>
        private ScheduleType GetScheduleType()
        {
            // Falls back to Daily when no option is checked.
            ScheduleType _schedule = ScheduleType.Daily;
            if (rbtnDaily.Checked)
            {
                _schedule = ScheduleType.Daily;
            }
            else if (rbtnWeekly.Checked)
            {
                _schedule = ScheduleType.Weekly;
            }
            else if (rbtnMonthly.Checked)
            {
                _schedule = ScheduleType.Monthly;
            }
            else if (rbtnYearly.Checked)
            {
                // Yearly is the one schedule type that ValidateSchedule checks whether or not the
                // trigger is automatic.
                _schedule = ScheduleType.Yearly;
            }
            return _schedule;
        }
    }
}
