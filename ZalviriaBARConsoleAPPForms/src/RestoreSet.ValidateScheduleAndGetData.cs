/*
 * Checks the scheduler grid and turns the RestoreSet form's controls into an ERestoreSet.
 * ValidateSchedule picks its rules from the checked trigger and schedule radio buttons. It sends
 * each time cell to ValidateScheduleTime, which shows its own warning, opens the tab at index 3
 * and moves the grid's current cell to the bad entry. GetData reads the same controls into
 * ERestoreSet, ERestoreSource, ERestoreDestination and ENotification objects. It uses
 * GetRestoreSourceType, GetRestoreDestinationType and GetScheduleType to map the selected tab or
 * radio button to an enum. GetData does no validation of its own, so callers must run
 * ValidateSchedule first.
 */
namespace Zalviria.BAR.Console.APP.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Console.BAL;
    using Zalviria.BAR.Console.Common;
    using Zalviria.BAR.Console.APP.Properties;
    using Zalviria.Win.Core.Controls.Forms;
    using Zalviria.Win.Core.Controls;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Utilities;
    using Zalviria.Logging;

    /// <summary>
    /// Restore Set
    /// </summary>
    public partial class RestoreSet : FormBase
    {
        /// <summary>
        /// Validates the schedule.
        /// </summary>
        /// <returns>true if success, else false.</returns>
        private bool ValidateSchedule()
        {
            // Every check runs inside this try, so an exception from grid access, a cast or a
            // helper is logged and shown as an error, and the method returns false instead of
            // letting it escape.
            try
            {
                // The daily, weekly and monthly rules apply only when the trigger is Automatic;
                // the yearly block further down sits outside this branch and runs whatever the
                // trigger is.
                if (this.rbtnAutomatic.Checked)
                {
                    // Yearly is left out of this list on purpose, because its rows are checked by
                    // the separate block after this branch.
                    if (this.rbtnDaily.Checked || this.rbtnWeekly.Checked || this.rbtnMonthly.Checked)
                    {
                        // A daily schedule reads only the first grid row and ignores the tick in
                        // column 0 and any other rows.
                        if (this.rbtnDaily.Checked)
                        {
                            // A cell counts as empty when its value is null, an empty string or
                            // not a string at all, because "as string" turns a non-string value
                            // into null.
                            if (string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime1.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime2.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime3.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime4.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime5.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime6.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime7.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime8.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime9.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime10.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime11.Name].Value as string) &&
                            string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[this.clmnTime12.Name].Value as string))
                            {
                                // ShowWarning reports that no time was entered in the daily row,
                                // and the method stops here without checking the individual cells.
                                this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                // This opens the tab at index 3 of tcRestoreSet before focusing
                                // the grid, so changing the order of that control's tabs changes
                                // which page this opens.
                                this.tcRestoreSet.SelectTab(3);
                                this.dgvScheduler.Select();
                                return false;
                            }
                            
                            // The twelve cells are checked in order from clmnTime1 to clmnTime12,
                            // and the first bad one stops the run. ValidateScheduleTime has
                            // already shown its warning, so nothing more is reported here. Blank
                            // cells pass, so a row where only clmnTime3 holds "08:30" is valid.
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime1.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime2.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime3.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime4.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime5.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime6.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime7.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime8.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime9.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime10.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime11.Name]))
                            {
                                return false;
                            }
                            
                            if (!this.ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[this.clmnTime12.Name]))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // isScheduled turns true only after a ticked row passes every time
                            // check. One valid ticked row is enough, but any ticked row that fails
                            // still ends the method first.
                            bool isScheduled = false;
                            foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                            {
                                // A null value in column 0 means the row was never ticked, so the
                                // row is skipped rather than cast.
                                if (row.Cells[0].Value != null)
                                {
                                    // The column 0 value is unboxed straight to bool, so a value
                                    // of any other type throws and ends up in the general catch
                                    // below.
                                    if ((bool)row.Cells[0].Value)
                                    {
                                        if (string.IsNullOrEmpty(row.Cells[this.clmnTime1.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime2.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime3.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime4.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime5.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime6.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime7.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime8.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime9.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime10.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime11.Name].Value as string) &&
                                            string.IsNullOrEmpty(row.Cells[this.clmnTime12.Name].Value as string))
                                        {
                                            // Unlike the daily case, the grid is not given focus
                                            // here, so the user only lands on the tab.
                                            this.ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                            this.tcRestoreSet.SelectTab(3);
                                            return false;
                                        }
                                        
                                        // These are the same twelve checks as in the daily case,
                                        // run for each ticked row; the first failure ends the
                                        // whole validation, not just this row.
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime1.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime2.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime3.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime4.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime5.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime6.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime7.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime8.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime9.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime10.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime11.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime12.Name]))
                                        {
                                            return false;
                                        }
                                        
                                        // This is reached only after all twelve cells of this row
                                        // are blank or valid times.
                                        isScheduled = true;
                                    }
                                }
                            }

                            // This catches the case where no row had column 0 set to true, for
                            // example a weekly schedule with no day ticked.
                            if (!isScheduled)
                            {
                                this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                this.tcRestoreSet.SelectTab(3);
                                return false;
                            }
                        }
                    }
                }

                // Yearly rows need a month, a day and at least one time each. They are checked per
                // row in grid order, and the first missing or bad value ends the run.
                if (this.rbtnYearly.Checked)
                {
                    foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                    {
                        // When the grid has more than one row, its last row is skipped. For
                        // example, with 3 rows only rows 0 and 1 are checked, and row 2 is passed
                        // over.
                        if (this.dgvScheduler.Rows.Count > 1 && row.Index == this.dgvScheduler.Rows.Count - 1)
                        {
                            continue;
                        }

                        // With exactly one row, that row is not skipped above, so the code reaches
                        // this point and reports that no schedule was given. With zero rows the
                        // loop never runs and validation passes.
                        if (this.dgvScheduler.Rows.Count == 1)
                        {
                            this.ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                            this.tcRestoreSet.SelectTab(3);
                            return false;
                        }
                        
                        // Month and day cells use IsNullOrWhiteSpace, so a value of only spaces
                        // counts as missing, and so does a value that is not a string.
                        if (string.IsNullOrWhiteSpace(row.Cells[this.comboBoxclmnMonth.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationMonthIsNotSpecified);
                            this.tcRestoreSet.SelectTab(3);
                            // Setting CurrentCell moves the grid's selection to the missing month,
                            // so the user lands on the cell that needs fixing.
                            this.dgvScheduler.CurrentCell = row.Cells[this.comboBoxclmnMonth.Name];
                            return false;
                        }
                        
                        // The day is checked only once the month is present, so a row missing both
                        // reports only the month.
                        if (string.IsNullOrWhiteSpace(row.Cells[this.comboBoxclmnDay.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationScheduleDayIsNotSpecified);
                            this.tcRestoreSet.SelectTab(3);
                            this.dgvScheduler.CurrentCell = row.Cells[this.comboBoxclmnDay.Name];
                            return false;
                        }
                        
                        // The row must have at least one of the twelve time cells filled. This
                        // check uses IsNullOrEmpty, unlike the month and day checks above.
                        if (string.IsNullOrEmpty(row.Cells[this.clmnTime1.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime2.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime3.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime4.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime5.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime6.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime7.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime8.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime9.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime10.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime11.Name].Value as string) &&
                            string.IsNullOrEmpty(row.Cells[this.clmnTime12.Name].Value as string))
                        {
                            this.ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                            this.tcRestoreSet.SelectTab(3);
                            // The selection moves to the first time column, whichever column the
                            // user meant to fill.
                            this.dgvScheduler.CurrentCell = row.Cells[this.clmnTime1.Name];
                            return false;
                        }
                        
                        // Each filled time cell in the yearly row must be a valid HH:MM time,
                        // checked in the same order and with the same stop-on-first-failure rule
                        // as the other schedule types.
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime1.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime2.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime3.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime4.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime5.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime6.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime7.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime8.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime9.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime10.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime11.Name]))
                        {
                            return false;
                        }
                        
                        if (!this.ValidateScheduleTime(row.Cells[this.clmnTime12.Name]))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (BusinessException exception)
            {
                // BusinessException must be caught before Exception, because C# does not allow a
                // catch for a derived type after a catch for its base. Both branches log the
                // error, show it and report failure.
                LogHelper.WriteLog(exception);
                this.ShowError(exception);
                return false;
            }
            catch (Exception exception)
            {
                // Any other exception, such as a failed bool cast or a missing column, is handled
                // here the same way.
                LogHelper.WriteLog(exception);
                this.ShowError(exception);
                return false;
            }

            // True is also returned when no branch applied. For example, a Manual trigger with
            // Daily, Weekly or Monthly selected skips every check.
            return true;
        }

        /// <summary>
        /// Validates the schedule time.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>true if success, else false.</returns>
        private bool ValidateScheduleTime(DataGridViewCell cell)
        {
            // A null, blank or non-string cell counts as valid, because empty time slots are
            // optional; only filled cells must parse.
            if (!string.IsNullOrWhiteSpace(cell.Value as string))
            {
                // A colon is required, so "0830" is rejected even though it looks like a time.
                if (cell.Value.ToString().Contains(':'))
                {
                    // Both sides of the first colon must hold text, so "10:" and ":30" are
                    // rejected here before any parsing.
                    string[] timeSplit = cell.Value.ToString().Split(':');
                    if (string.IsNullOrWhiteSpace(timeSplit.GetValue(0).ToString()) ||
                        string.IsNullOrWhiteSpace(timeSplit.GetValue(1).ToString()))
                    {
                        this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        this.tcRestoreSet.SelectTab(3);
                        this.dgvScheduler.Select();
                        this.dgvScheduler.CurrentCell = cell;
                        return false;
                    }

                    int hour;
                    int minute;
                    // The hour must parse to 0–23 and the minute to 0–59. int.TryParse accepts
                    // surrounding spaces and a sign, and anything after a second colon is ignored.
                    // So "7:5" and "10:30:45" pass, while "24:00" and "10:60" fail.
                    if (!int.TryParse(cell.Value.ToString().Split(':')[0], out hour) ||
                        !int.TryParse(cell.Value.ToString().Split(':')[1], out minute) ||
                        (hour < 0 || hour > 23) || (minute < 0 || minute > 59))
                    {
                        // Every failure branch shows the same warning, opens the tab and points
                        // the grid at the bad cell, so the message never names the exact problem.
                        this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        this.tcRestoreSet.SelectTab(3);
                        this.dgvScheduler.Select();
                        this.dgvScheduler.CurrentCell = cell;
                        return false;
                    }
                }
                else
                {
                    // A filled cell with no colon at all is rejected the same way.
                    this.ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                    this.tcRestoreSet.SelectTab(3);
                    this.dgvScheduler.Select();
                    this.dgvScheduler.CurrentCell = cell;
                    return false;
                }
            }

            // Reaching here means the cell was blank or held a valid hour and minute pair.
            return true;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The restore set.</returns>
        private ERestoreSet GetData()
        {
            // A new ERestoreSet is built on every call from the current control values, so it only
            // reflects what the form shows right now.
            ERestoreSet restoreSet = new ERestoreSet();
            restoreSet.ID = this.ID;
            restoreSet.Name = this.txtDescription.Text.Trim();
            // The extension comes from the combo box's displayed text, not its SelectedValue,
            // unlike the file structure combos below.
            restoreSet.Extension = WinUtility.ParseEnum<FileExtension>(this.cmbExtensionType.Text);
            // CreationDate is set to today's local date at midnight each time this runs, whatever
            // date the set was first made.
            restoreSet.CreationDate = DateTime.Now.Date;
            restoreSet.Enabled = this.chkEnabled.Checked;
            restoreSet.Source = new ERestoreSource();
            // The source type comes from the selected tab. Only that tab's fields are copied, and
            // fields for the other source types keep their defaults on the new ERestoreSource.
            restoreSet.Source.SourceType = this.GetRestoreSourceType();
            switch (restoreSet.Source.SourceType)
            {
                case RestoreSource.Local:
                    restoreSet.Source.SourcePath = this.txtSourceFilePathLocal.Text.Trim();
                    restoreSet.Source.SourceFilePattern = this.txtSourceFilePatternLocal.Text.Trim();
                    // File structure comes from each tab's own combo, so the Local, Shared, Google
                    // and FTP tabs each need a selected value.
                    restoreSet.Source.FileStructure = WinUtility.ParseEnum<FileStructure>(this.cmbFileStructureLocalDrive.SelectedValue);
                    break;

                case RestoreSource.Shared:
                    restoreSet.Source.SourcePath = this.txtSourceFilePathShared.Text.Trim();
                    restoreSet.Source.SourceFilePattern = this.txtSourceFilePatternShared.Text.Trim();
                    restoreSet.Source.SharedDriveServer = this.txtServerSource.Text.Trim();
                    restoreSet.Source.SharedDriveUsername = this.txtUsernameSource.Text.Trim();
                    // The password is trimmed like the other fields, so leading or trailing spaces
                    // typed into it are removed.
                    restoreSet.Source.SharedDrivePassword = this.txtPasswordSource.Text.Trim();
                    restoreSet.Source.FileStructure = WinUtility.ParseEnum<FileStructure>(this.cmbFileStructureSharedDrive.SelectedValue);
                    break;
                
                case RestoreSource.Google:
                    restoreSet.Source.GoogleDriveSecurityKey = this.txtGoogleDriveKey.Text.Trim();
                    restoreSet.Source.GoogleDriveEmailAddress = this.txtGoogleDriveEmail.Text.Trim();
                    restoreSet.Source.GoogleDriveFolder = this.txtGoogleDriveFolder.Text.Trim();
                    restoreSet.Source.SourceFilePattern = this.txtGoogleFilePattern.Text.Trim();
                    restoreSet.Source.FileStructure = WinUtility.ParseEnum<FileStructure>(this.cmbFileStructureGoogleDrive.SelectedValue);
                    break;
                
                case RestoreSource.FTP:
                    restoreSet.Source.FTPServer = this.txtFTPServerSource.Text.Trim();
                    restoreSet.Source.FTPUsername = this.txtFTPUserNameSource.Text.Trim();
                    restoreSet.Source.FTPPassword = this.txtFTPPasswordSource.Text.Trim();
                    restoreSet.Source.FTPFolder = this.txtFTPDirectorySource.Text.Trim();
                    // The FTP port is stored as the trimmed text, with no check that it is a
                    // number.
                    restoreSet.Source.FTPPort = this.txtFTPPortSource.Text.Trim();
                    restoreSet.Source.SourceFilePattern = this.txtFTPFilePatternSource.Text.Trim();
                    restoreSet.Source.FileStructure = WinUtility.ParseEnum<FileStructure>(this.cmbFileStructureFtpDrive.SelectedValue);
                    break;
            }

            restoreSet.Destination = new ERestoreDestination();
            // Destination fields follow the same pattern as the source: only the selected tab's
            // controls are read.
            restoreSet.Destination.DestinationType = this.GetRestoreDestinationType();
            switch (restoreSet.Destination.DestinationType)
            {
                case RestoreDestination.LocalDrive:
                    restoreSet.Destination.DestinationPath = this.txtDestinationPathLocal.Text.Trim();
                    break;

                case RestoreDestination.SharedDrive:
                    restoreSet.Destination.DestinationPath = this.txtDestinationPathShared.Text.Trim();
                    restoreSet.Destination.SharedDriveServer = this.txtServerDestination.Text.Trim();
                    restoreSet.Destination.SharedDriveUsername = this.txtUsernameDestination.Text.Trim();
                    restoreSet.Destination.SharedDrivePassword = this.txtPasswordDestination.Text.Trim();
                    break;

                case RestoreDestination.SqlServer:
                    restoreSet.Destination.ConnectionString = this.txtDestinationSqlServer.Text.Trim();
                    break;
                
                case RestoreDestination.Busy:
                    // The Busy destination reads its settings from the text box's Tag rather than
                    // its text. When Tag is null, only DestinationType is set.
                    if (this.txtDestinationBusy.Tag != null)
                    {
                        string data = (string)this.txtDestinationBusy.Tag;
                        // The Tag string is split at the first comma only, so commas inside the
                        // remainder stay whole. For example, "Access,C:\data,x" gives "Access" and
                        // "C:\data,x".
                        string[] dataSplit = data.Split(new[] { ',' }, 2);
                        DataSourceType type;
                        // If the first part is not a valid DataSourceType name, TryParse leaves
                        // type at the enum's default value, and that value is stored.
                        Enum.TryParse<DataSourceType>(dataSplit[0], out type);
                        restoreSet.Destination.DataSourceType = type;
                        // An Access source stores the remainder as a data directory; every other
                        // type stores it as a connection string.
                        if (type == DataSourceType.Access)
                        {
                            restoreSet.Destination.AccessDataDirectory = dataSplit[1];
                        }
                        else
                        {
                            restoreSet.Destination.ConnectionString = dataSplit[1];
                        }
                    }
                    break;
            }

            // Any trigger state other than a checked Automatic button is saved as Manual.
            restoreSet.TriggerType = this.rbtnAutomatic.Checked ? TriggerType.Automatic : TriggerType.Manual;
            restoreSet.ScheduleType = this.GetScheduleType();
            // ScheduledTimes is always an empty list here, and the grid's contents reach the set
            // only through GetRestoreScheduling.
            restoreSet.ScheduledTimes = new List<string>();
            restoreSet.Schedules = this.GetRestoreScheduling();
            // Notification is never null. Its fields are filled only when sending notifications is
            // ticked; otherwise it keeps ENotification's defaults.
            restoreSet.Notification = new ENotification();
            if (this.chkSendNotification.Checked)
            {
                restoreSet.Notification.SendOnFailure = this.chkSendMailOnFailure.Checked;
                restoreSet.Notification.SendOnSuccess = this.chkSendmailWhenSuccess.Checked;
                restoreSet.Notification.SenderAddress = this.cmbEmailSender.Text.Trim();
                restoreSet.Notification.To = this.txtEmailTo.Text.Trim();
                restoreSet.Notification.Cc = this.txtEmailCc.Text.Trim();
                // The subject format is unboxed from the combo's SelectedValue, so that value must
                // be a SubjectFormat.
                restoreSet.Notification.SubjectFormat = (SubjectFormat)this.cmbSubjectPart3.SelectedValue;
            }

            return restoreSet;
        }

        /// <summary>
        /// Gets the type of the restore source.
        /// </summary>
        /// <returns>The restore source type.</returns>
        private RestoreSource GetRestoreSourceType()
        {
            // Google is the fallback when none of the four source tabs matches the selected tab.
            RestoreSource sourceType = RestoreSource.Google;
            if (this.tcSource.SelectedTab == this.tpLocalDrive)
            {
                sourceType = RestoreSource.Local;
            }
            else if (this.tcSource.SelectedTab == this.tpSharedDrive)
            {
                sourceType = RestoreSource.Shared;
            }
            else if (this.tcSource.SelectedTab == this.tpGoogleDrive)
            {
                sourceType = RestoreSource.Google;
            }
            else if (this.tcSource.SelectedTab == this.tpFtpDrive)
            {
                sourceType = RestoreSource.FTP;
            }

            return sourceType;
        }

        /// <summary>
        /// Gets the type of the restore destination.
        /// </summary>
        /// <returns>The restore destination type.</returns>
        private RestoreDestination GetRestoreDestinationType()
        {
            // LocalDrive is the fallback when none of the four destination tabs matches the
            // selected tab.
            RestoreDestination destinationType = RestoreDestination.LocalDrive;
            if (this.tcDestination.SelectedTab == this.tpLocalDriveDestination)
            {
                destinationType = RestoreDestination.LocalDrive;
            }
            else if (this.tcDestination.SelectedTab == this.tpSharedDriveDestination)
            {
                destinationType = RestoreDestination.SharedDrive;
            }
            else if (this.tcDestination.SelectedTab == this.tpSqlServerDestination)
            {
                destinationType = RestoreDestination.SqlServer;
            }
            else if (this.tcDestination.SelectedTab == this.tpBusyDestination)
            {
                destinationType = RestoreDestination.Busy;
            }

            return destinationType;
        }

        /// <summary>
        /// Gets the type of the schedule.
        /// </summary>
        /// <returns>The schedule type.</returns>
        private ScheduleType GetScheduleType()
        {
            // Daily is the fallback when no schedule radio is checked. The checks run from Daily
            // to Yearly, and the first checked button wins.
            ScheduleType scheduleType = ScheduleType.Daily;
            if (this.rbtnDaily.Checked)
            {
                scheduleType = ScheduleType.Daily;
            }
            else if (this.rbtnWeekly.Checked)
            {
                scheduleType = ScheduleType.Weekly;
            }
            else if (this.rbtnMonthly.Checked)
            {
                scheduleType = ScheduleType.Monthly;
            }
            else if (this.rbtnYearly.Checked)
            {
                scheduleType = ScheduleType.Yearly;
            }

            return scheduleType;
        }
    }
}
