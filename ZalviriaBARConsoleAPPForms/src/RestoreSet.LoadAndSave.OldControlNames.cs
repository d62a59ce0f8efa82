/*
 * Loads a restore set into a tabbed wizard form and turns the scheduler grid back into schedule
 * entries for saving. When the form is shown, LoadData binds the extension and e-mail sender
 * lists, then loads the set with ID when ID is above zero (or starts from a new one), and SetData
 * fills the general, source, destination, trigger and notification controls. Schedules go into the
 * form's Daily, Weekly, Monthly or Yearly list before the matching radio button is checked, and
 * GetRestoreScheduling reads the grid rows back based on which button is checked. The Next button
 * steps through the tabs and saves on the notification tab, and ShowDiag decides whether closing
 * asks for confirmation.
 */
using System;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using System.Linq;
using System.Collections.Generic;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;

namespace Zalviria.BAR.Console.APP.Forms
{
    partial class RestoreSet : Zalviria.Win.Core.Controls.Forms.FormBase
    {
        /// <summary>
        /// Shell folder id of the network neighbourhood, used as the root of the folder browser.
        /// </summary>
        private const Environment.SpecialFolder NetworkFolderRoot = (Environment.SpecialFolder)18;

        #region Prepare Data For Save

        /// <summary>
        /// Builds the schedule list to save from the grid, reading the rows differently for the
        /// daily, weekly, monthly and yearly modes. Each of the twelve time cells becomes its text,
        /// or an empty string when the cell is null. If no mode button is checked, for example when
        /// the trigger is manual, the list comes back empty.
        /// </summary>
        private List<ESchedule> GetRestoreScheduling()
        {
            // Starts empty and is returned even when nothing is added, so callers always get a
            // list and never null.
            List<ESchedule> lstScheduleType = new List<ESchedule>();
            ESchedule scheduleType = null;

            // Daily mode reads only the first grid row, so at most one entry is produced. Both
            // WeekDay and MonthDate are blank for this entry.
            if (rbtnDaily.Checked == true)
            {
                scheduleType = new ESchedule();

                // Guards the Rows[0] access; an empty grid gives an empty list instead of an
                // out-of-range exception.
                if (dgvScheduler.Rows.Count > 0)
                {
                    scheduleType.WeekDay = string.Empty;
                    scheduleType.MonthDate = string.Empty;
                    scheduleType.Time1 = dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value.ToString();
                    scheduleType.Time2 = dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value.ToString();
                    scheduleType.Time3 = dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value.ToString();
                    scheduleType.Time4 = dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value.ToString();
                    scheduleType.Time5 = dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value.ToString();
                    scheduleType.Time6 = dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value.ToString();
                    scheduleType.Time7 = dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value.ToString();
                    scheduleType.Time8 = dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value.ToString();
                    scheduleType.Time9 = dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value.ToString();
                    scheduleType.Time10 = dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value.ToString();
                    scheduleType.Time11 = dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value.ToString();
                    scheduleType.Time12 = dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value.ToString();
                    lstScheduleType.Add(scheduleType);
                }
            }

            // Weekly mode keeps only rows whose first cell, the selection check box, holds true.
            // Rows whose check box was never set have a null value and are skipped before the bool
            // cast. For example, with Monday and Friday ticked, two entries come back.
            if (rbtnWeekly.Checked == true)
            {
                foreach (DataGridViewRow dr in dgvScheduler.Rows)
                {
                    if (dr.Cells[0].Value == null)
                    {
                        continue;
                    }
                    if ((bool)dr.Cells[0].Value == true)
                    {
                        scheduleType = new ESchedule();
                        scheduleType.MonthDate = string.Empty;
                        // A ticked row must have a day value here, because ToString on a null cell
                        // value throws.
                        scheduleType.WeekDay = dr.Cells[clmnDay.Name].Value.ToString();
                        scheduleType.Time1 = dr.Cells[clmnTime1.Name].Value == null ? string.Empty : dr.Cells[clmnTime1.Name].Value.ToString();
                        scheduleType.Time2 = dr.Cells[clmnTime2.Name].Value == null ? string.Empty : dr.Cells[clmnTime2.Name].Value.ToString();
                        scheduleType.Time3 = dr.Cells[clmnTime3.Name].Value == null ? string.Empty : dr.Cells[clmnTime3.Name].Value.ToString();
                        scheduleType.Time4 = dr.Cells[clmnTime4.Name].Value == null ? string.Empty : dr.Cells[clmnTime4.Name].Value.ToString();
                        scheduleType.Time5 = dr.Cells[clmnTime5.Name].Value == null ? string.Empty : dr.Cells[clmnTime5.Name].Value.ToString();
                        scheduleType.Time6 = dr.Cells[clmnTime6.Name].Value == null ? string.Empty : dr.Cells[clmnTime6.Name].Value.ToString();
                        scheduleType.Time7 = dr.Cells[clmnTime7.Name].Value == null ? string.Empty : dr.Cells[clmnTime7.Name].Value.ToString();
                        scheduleType.Time8 = dr.Cells[clmnTime8.Name].Value == null ? string.Empty : dr.Cells[clmnTime8.Name].Value.ToString();
                        scheduleType.Time9 = dr.Cells[clmnTime9.Name].Value == null ? string.Empty : dr.Cells[clmnTime9.Name].Value.ToString();
                        scheduleType.Time10 = dr.Cells[clmnTime10.Name].Value == null ? string.Empty : dr.Cells[clmnTime10.Name].Value.ToString();
                        scheduleType.Time11 = dr.Cells[clmnTime11.Name].Value == null ? string.Empty : dr.Cells[clmnTime11.Name].Value.ToString();
                        scheduleType.Time12 = dr.Cells[clmnTime12.Name].Value == null ? string.Empty : dr.Cells[clmnTime12.Name].Value.ToString();
                        lstScheduleType.Add(scheduleType);
                    }
                }
            }
            // Monthly mode follows the same ticked-row rule as weekly, but records the row's date
            // text in MonthDate instead of a weekday.
            if (rbtnMonthly.Checked == true)
            {
                foreach (DataGridViewRow dr in dgvScheduler.Rows)
                {
                    if (dr.Cells[0].Value == null)
                    {
                        continue;
                    }
                    if ((bool)dr.Cells[0].Value == true)
                    {
                        scheduleType = new ESchedule();
                        scheduleType.WeekDay = string.Empty;
                        scheduleType.MonthDate = dr.Cells[clmnMonthDate.Name].Value.ToString();
                        scheduleType.Time1 = dr.Cells[clmnTime1.Name].Value == null ? string.Empty : dr.Cells[clmnTime1.Name].Value.ToString();
                        scheduleType.Time2 = dr.Cells[clmnTime2.Name].Value == null ? string.Empty : dr.Cells[clmnTime2.Name].Value.ToString();
                        scheduleType.Time3 = dr.Cells[clmnTime3.Name].Value == null ? string.Empty : dr.Cells[clmnTime3.Name].Value.ToString();
                        scheduleType.Time4 = dr.Cells[clmnTime4.Name].Value == null ? string.Empty : dr.Cells[clmnTime4.Name].Value.ToString();
                        scheduleType.Time5 = dr.Cells[clmnTime5.Name].Value == null ? string.Empty : dr.Cells[clmnTime5.Name].Value.ToString();
                        scheduleType.Time6 = dr.Cells[clmnTime6.Name].Value == null ? string.Empty : dr.Cells[clmnTime6.Name].Value.ToString();
                        scheduleType.Time7 = dr.Cells[clmnTime7.Name].Value == null ? string.Empty : dr.Cells[clmnTime7.Name].Value.ToString();
                        scheduleType.Time8 = dr.Cells[clmnTime8.Name].Value == null ? string.Empty : dr.Cells[clmnTime8.Name].Value.ToString();
                        scheduleType.Time9 = dr.Cells[clmnTime9.Name].Value == null ? string.Empty : dr.Cells[clmnTime9.Name].Value.ToString();
                        scheduleType.Time10 = dr.Cells[clmnTime10.Name].Value == null ? string.Empty : dr.Cells[clmnTime10.Name].Value.ToString();
                        scheduleType.Time11 = dr.Cells[clmnTime11.Name].Value == null ? string.Empty : dr.Cells[clmnTime11.Name].Value.ToString();
                        scheduleType.Time12 = dr.Cells[clmnTime12.Name].Value == null ? string.Empty : dr.Cells[clmnTime12.Name].Value.ToString();
                        lstScheduleType.Add(scheduleType);
                    }
                }
            }
            // Yearly mode has no check box filter: every row except the last becomes an entry,
            // with Month and MonthDate taken from the two combo box columns.
            if (rbtnYearly.Checked == true)
            {
                foreach (DataGridViewRow dr in dgvScheduler.Rows)
                {
                    // Skips the grid's last row whatever it holds. When AllowUserToAddRows is on,
                    // that last row is the empty row for adding new entries.
                    if (dr.Index == dgvScheduler.Rows.Count - 1)
                    {
                        continue;
                    }
                    scheduleType = new ESchedule();
                    scheduleType.WeekDay = string.Empty;
                    // Both combo cells must have a value on every row that is kept, or ToString
                    // throws.
                    scheduleType.Month = dr.Cells[comboBoxclmnMonth.Name].Value.ToString();
                    scheduleType.MonthDate = dr.Cells[comboBoxclmnDay.Name].Value.ToString();
                    scheduleType.Time1 = dr.Cells[clmnTime1.Name].Value == null ? string.Empty : dr.Cells[clmnTime1.Name].Value.ToString();
                    scheduleType.Time2 = dr.Cells[clmnTime2.Name].Value == null ? string.Empty : dr.Cells[clmnTime2.Name].Value.ToString();
                    scheduleType.Time3 = dr.Cells[clmnTime3.Name].Value == null ? string.Empty : dr.Cells[clmnTime3.Name].Value.ToString();
                    scheduleType.Time4 = dr.Cells[clmnTime4.Name].Value == null ? string.Empty : dr.Cells[clmnTime4.Name].Value.ToString();
                    scheduleType.Time5 = dr.Cells[clmnTime5.Name].Value == null ? string.Empty : dr.Cells[clmnTime5.Name].Value.ToString();
                    scheduleType.Time6 = dr.Cells[clmnTime6.Name].Value == null ? string.Empty : dr.Cells[clmnTime6.Name].Value.ToString();
                    scheduleType.Time7 = dr.Cells[clmnTime7.Name].Value == null ? string.Empty : dr.Cells[clmnTime7.Name].Value.ToString();
                    scheduleType.Time8 = dr.Cells[clmnTime8.Name].Value == null ? string.Empty : dr.Cells[clmnTime8.Name].Value.ToString();
                    scheduleType.Time9 = dr.Cells[clmnTime9.Name].Value == null ? string.Empty : dr.Cells[clmnTime9.Name].Value.ToString();
                    scheduleType.Time10 = dr.Cells[clmnTime10.Name].Value == null ? string.Empty : dr.Cells[clmnTime10.Name].Value.ToString();
                    scheduleType.Time11 = dr.Cells[clmnTime11.Name].Value == null ? string.Empty : dr.Cells[clmnTime11.Name].Value.ToString();
                    scheduleType.Time12 = dr.Cells[clmnTime12.Name].Value == null ? string.Empty : dr.Cells[clmnTime12.Name].Value.ToString();
                    lstScheduleType.Add(scheduleType);
                }
            }

            return lstScheduleType;
        }

        #endregion

        #region Show Data In View

        /// <summary>
        /// Puts a loaded set's trigger settings on the form. A manual trigger only checks the
        /// manual button. Otherwise the schedules are copied into the list for the set's schedule
        /// type and then that type's radio button is checked. Any exception is shown to the user
        /// and is not rethrown.
        /// </summary>
        private void SetRestoreScheduling(ERestoreSet restoreSet)
        {
            try
            {
                if (restoreSet.TriggerType == TriggerType.Manual)
                {
                    rbtnManual.Checked = true;
                }
                else
                {
                    // A schedule type outside the four handled cases leaves every scheduling
                    // button as it is.
                    switch (restoreSet.ScheduleType)
                    {
                        case ScheduleType.Daily:
                            // Unchecking first means the later check really changes the value, so
                            // CheckedChanged is raised even if the daily button was already
                            // checked.
                            rbtnDaily.Checked = false;
                            foreach (ESchedule schedule in restoreSet.Schedules)
                            {
                                // The list is created inside the loop, so when it finishes Daily
                                // holds a single entry copied from the last schedule, with only
                                // its twelve times.
                                this.Daily = new List<ESchedule>();
                                this.Daily.Add(new ESchedule() { Time1 = schedule.Time1, Time2 = schedule.Time2, Time3 = schedule.Time3, Time4 = schedule.Time4, Time5 = schedule.Time5, Time6 = schedule.Time6, Time7 = schedule.Time7, Time8 = schedule.Time8, Time9 = schedule.Time9, Time10 = schedule.Time10, Time11 = schedule.Time11, Time12 = schedule.Time12 });
                            }
                            rbtnDaily.Checked = true;
                            break;
                        case ScheduleType.Weekly:
                            // Each list is filled before its button is checked, so the list is
                            // ready when CheckedChanged is raised.
                            SetWeekDays(restoreSet.Schedules);
                            rbtnWeekly.Checked = true;
                            break;
                        case ScheduleType.Monthly:
                            SetMonthDates(restoreSet.Schedules);
                            rbtnMonthly.Checked = true;
                            break;
                        case ScheduleType.Yearly:
                            SetMonthAndDates(restoreSet.Schedules);
                            rbtnYearly.Checked = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// Builds the Weekly list with exactly seven entries, one per DayOfWeek value in enum
        /// order, Sunday first. A stored schedule matches when its WeekDay equals the day's name.
        /// With one stored schedule for "Monday", the Monday entry gets its times and selection,
        /// and the other six get null times and IsSelected false. If several schedules share a day,
        /// only the first is used. A null list leaves Weekly untouched.
        /// </summary>
        private void SetWeekDays(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            this.Weekly = new List<ESchedule>();

            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                var itemType = (from schedule in schedules where schedule.WeekDay == day.ToString() select schedule).FirstOrDefault();
                this.Weekly.Add(new ESchedule() { IsSelected = itemType != null && itemType.IsSelected, Time1 = itemType == null ? null : itemType.Time1, Time2 = itemType == null ? null : itemType.Time2, Time3 = itemType == null ? null : itemType.Time3, Time4 = itemType == null ? null : itemType.Time4, Time5 = itemType == null ? null : itemType.Time5, Time6 = itemType == null ? null : itemType.Time6, Time7 = itemType == null ? null : itemType.Time7, Time8 = itemType == null ? null : itemType.Time8, Time9 = itemType == null ? null : itemType.Time9, Time10 = itemType == null ? null : itemType.Time10, Time11 = itemType == null ? null : itemType.Time11, Time12 = itemType == null ? null : itemType.Time12, WeekDay = day.ToString() });
            }
        }

        /// <summary>
        /// Builds the Monthly list with exactly 31 entries, dates 1 to 31. Matching compares
        /// MonthDate text with the plain number, so a stored "5" fills date 5, while "05" would
        /// match no date and that entry would stay unselected with null times.
        /// </summary>
        private void SetMonthDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            this.Monthly = new List<ESchedule>();

            // Builds one row for each date a month can have, 1 to 31, whatever month the form is
            // opened in.
            var daysInMonth = 31;

            for (int date = 1; date <= daysInMonth; date++)
            {
                var itemType = (from schedule in schedules where schedule.MonthDate == date.ToString() select schedule).FirstOrDefault();
                this.Monthly.Add(new ESchedule() { IsSelected = itemType != null && itemType.IsSelected, Time1 = itemType == null ? null : itemType.Time1, Time2 = itemType == null ? null : itemType.Time2, Time3 = itemType == null ? null : itemType.Time3, Time4 = itemType == null ? null : itemType.Time4, Time5 = itemType == null ? null : itemType.Time5, Time6 = itemType == null ? null : itemType.Time6, Time7 = itemType == null ? null : itemType.Time7, Time8 = itemType == null ? null : itemType.Time8, Time9 = itemType == null ? null : itemType.Time9, Time10 = itemType == null ? null : itemType.Time10, Time11 = itemType == null ? null : itemType.Time11, Time12 = itemType == null ? null : itemType.Time12, MonthDate = date.ToString() });
            }
        }

        /// <summary>
        /// Stores the caller's list as Yearly without building new entries. Yearly and the restore
        /// set's Schedules therefore refer to the same list instance, so a change through one is
        /// visible through the other.
        /// </summary>
        private void SetMonthAndDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            this.Yearly = new List<ESchedule>();
            this.Yearly = schedules;
        }

        #endregion

        #region Control Events (e.g. button click, textchanged etc.)

        #region RadioButton Events

        #region Load Data

        /// <summary>
        /// Binds the lookup combo boxes before SetData runs, so the text and values SetData assigns
        /// can match items already in the lists.
        /// </summary>
        private void LoadData()
        {
            Zalviria.BAR.Console.BAL.RestoreSet objBackupSetBAL = new Zalviria.BAR.Console.BAL.RestoreSet();
            // Extension types are bound as key/value pairs, with the Value shown and the Key used
            // as the selected value. The first item is selected as the default for a new set.
            cmbExtensionType.DataSource = objBackupSetBAL.BackupExtensionType;
            cmbExtensionType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbExtensionType.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbExtensionType.DisplayMember = "Value";
            cmbExtensionType.ValueMember = "Key";
            cmbExtensionType.SelectedIndex = 0;

            Zalviria.BAR.Console.BAL.SmtpConfiguration smtpConfigurationBAL = new Zalviria.BAR.Console.BAL.SmtpConfiguration();

            // The sender combo shows each SMTP configuration's Email, and SetRestoreNotification
            // later sets the combo's text to the stored sender address.
            var lstSmtpConfigurations = smtpConfigurationBAL.List();
            cmbEmailSender.DataSource = lstSmtpConfigurations;
            cmbEmailSender.DisplayMember = "Email";
            cmbEmailSender.Refresh();

            // An ID above zero means an existing set is being edited and is loaded from the
            // business layer. Otherwise a new ERestoreSet fills the form with default values.
            if (ID > 0)
            {
                var restoreSet = objBackupSetBAL.Load(ID);
                SetData(restoreSet);
            }
            else
            {
                SetData(new ERestoreSet());
            }
        }

        #endregion

        /// <summary>
        /// Copies a restore set into the form's controls one tab at a time. A null Source,
        /// Destination, Schedules or Notification is replaced with a new object on the set itself
        /// before its tab is filled, so the Set* helpers can read those properties without null
        /// checks.
        /// </summary>
        private void SetData(ERestoreSet restoreSet)
        {
            this.grpEmail.Enabled = false;
            this.chkEnabled.Checked = true;
            this.txtDescription.Text = restoreSet.Name;
            // Converts the stored extension value to its FileExtension name so it matches the
            // combo's displayed text. Enum.GetName returns null for a value the enum does not
            // define.
            cmbExtensionType.Text = Enum.GetName(typeof(FileExtension), restoreSet.Extension);
            this.chkEnabled.Checked = restoreSet.Enabled;

            #region Source

            if (restoreSet.Source == null) restoreSet.Source = new ERestoreSource();
            SetRestoreSource(restoreSet);
            // The FTP port field is set from Source whatever the source type is, in addition to
            // the assignment inside the FTP case.
            txtFTPPortSource.Text = restoreSet.Source.FTPPort;

            #endregion Source

            #region Destination

            if (restoreSet.Destination == null) restoreSet.Destination = new ERestoreDestination();

            SetRestoreDestination(restoreSet);           

            #endregion Destination

            #region Trigger

            // A set with no schedules, such as a new one, defaults to an automatic daily trigger.
            // Otherwise the stored trigger is restored.
            if (restoreSet.Schedules == null)
            {
                restoreSet.Schedules = new List<ESchedule>();
                rbtnAutomatic.Checked = true;
                rbtnDaily.Checked = true;
            }
            else
            {
                SetRestoreScheduling(restoreSet);
            }

            #endregion Trigger

            #region Notification

            // The subject format list comes from the backup-set business class and is bound before
            // SetRestoreNotification, so assigning SelectedValue can find a matching Key.
            Zalviria.BAR.Console.BAL.BackupSet objBackupSetBAL = new Zalviria.BAR.Console.BAL.BackupSet();
            cmbSubjectPart3.DataSource = objBackupSetBAL.EmailSubjectType;
            cmbSubjectPart3.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSubjectPart3.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSubjectPart3.DisplayMember = "Value";
            cmbSubjectPart3.ValueMember = "Key";
            cmbSubjectPart3.SelectedIndex = 0;

            if (restoreSet.Notification == null) restoreSet.Notification = new ENotification();
            SetRestoreNotification(restoreSet);

            #endregion Notification
        }

        /// <summary>
        /// Selects the source tab that matches the stored source type and fills only that tab's
        /// fields. An unknown type leaves the tab selection and fields unchanged.
        /// </summary>
        private void SetRestoreSource(ERestoreSet restoreSet)
        {
            switch (restoreSet.Source.SourceType)
            {
                case RestoreSource.Local:
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Text = restoreSet.Source.SourcePath;
                    break;
                case RestoreSource.NetworkShare:
                    {
                        tcSource.SelectedTab = tpSharedDrive;
                        txtSourceFilePathShared.Text = restoreSet.Source.SourcePath;
                        txtServerSource.Text = restoreSet.Source.SharedDriveServer;
                        txtUsernameSource.Text = restoreSet.Source.SharedDriveUsername;
                        txtPasswordSource.Text = restoreSet.Source.SharedDrivePassword;
                        break;
                    }
                case RestoreSource.GoogleDrive:
                    {
                        tcSource.SelectedTab = tpGoogleDrive;
                        // The key box ends read-only whatever its state was before. The e-mail box
                        // is locked only when editing an existing set (ID above zero), so for a
                        // new set it stays as it was.
                        txtGoogleDriveKey.ReadOnly = false;
                        txtGoogleDriveKey.Text = restoreSet.Source.GoogleDriveSecurityKey;
                        txtGoogleDriveEmail.Text = restoreSet.Source.GoogleDriveEmailAddress;
                        txtGoogleDriveKey.ReadOnly = true;
                        if (ID > 0) txtGoogleDriveEmail.ReadOnly = true;
                        break;
                    }
                case RestoreSource.Ftp:
                    {
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPServerSource.Text = restoreSet.Source.FTPServer;
                        txtFTPUserNameSource.Text = restoreSet.Source.FTPUsername;
                        txtFTPPasswordSource.Text = restoreSet.Source.FTPPassword;
                        txtFTPPortSource.Text = restoreSet.Source.FTPPort;
                        txtFTPDirectorySource.Text = restoreSet.Source.FTPFolder;
                        break;
                    }
                default:
                    break;
            }

        }

        /// <summary>
        /// Selects the destination tab that matches the stored destination type and fills its
        /// fields. The SQL Server and Busy cases also store the displayed value in the box's Tag.
        /// </summary>
        private void SetRestoreDestination(ERestoreSet restoreSet)
        {
            switch (restoreSet.Destination.DestinationType)
            {
                case RestoreDestination.Local:
                    {
                        tcDestination.SelectedTab = tpLocalDriveDestination;
                        txtDestinationPathLocal.Text = restoreSet.Destination.DestinationPath;
                        break;
                    }
                case RestoreDestination.NetworkShare:
                    {
                        tcDestination.SelectedTab = tpSharedDriveDestination;
                        txtDestinationPathShared.Text = restoreSet.Destination.DestinationPath;
                        txtServerDestination.Text = restoreSet.Destination.SharedDriveServer;
                        txtUsernameDestination.Text = restoreSet.Destination.SharedDriveUsername;
                        txtPasswordDestination.Text = restoreSet.Destination.SharedDrivePassword;
                        break;
                    }
                case RestoreDestination.SqlServer:
                    {
                        // The connection string is both shown and kept in Tag, and the box is left
                        // read-only.
                        txtDestinationSqlServer.ReadOnly = false;
                        tcDestination.SelectedTab = tpSqlServerDestination;
                        txtDestinationSqlServer.Text = restoreSet.Destination.ConnectionString;
                        txtDestinationSqlServer.Tag = restoreSet.Destination.ConnectionString;
                        txtDestinationSqlServer.ReadOnly = true;
                        break;
                    }
                case RestoreDestination.BusyDatabase:
                    {
                        tcDestination.SelectedTab = tpBusyDestination;

                        // The Busy location is stored as the data source type name, a comma, and
                        // then a location. An Access source uses its data directory, giving
                        // "Access,<directory>". Any other type uses the connection string instead.
                        if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
                        {
                            txtBusyRestoreLocation.Tag = restoreSet.Destination.DataSourceType.ToString() + "," + restoreSet.Destination.AccessDataDirectory;
                            txtBusyRestoreLocation.Text = restoreSet.Destination.DataSourceType.ToString() + "," + restoreSet.Destination.AccessDataDirectory;
                        }
                        else
                        {
                            txtBusyRestoreLocation.Tag = restoreSet.Destination.DataSourceType.ToString() + "," + restoreSet.Destination.ConnectionString;
                            txtBusyRestoreLocation.Text = restoreSet.Destination.DataSourceType.ToString() + "," + restoreSet.Destination.ConnectionString;
                        }

                        break;
                    }
                default:
                    break;
            }

        }

        /// <summary>
        /// Fills the notification tab from a set whose Notification is not null. SetData makes sure
        /// of this before calling.
        /// </summary>
        private void SetRestoreNotification(ERestoreSet restoreSet)
        {
            cmbEmailSender.Text = restoreSet.Notification.SenderAddress;
            // A non-blank recipient turns notifications on. A blank one leaves the check box as it
            // was rather than clearing it.
            if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To))
            {
                chkSendNotification.Checked = true;
            }
            txtEmailTo.Text = restoreSet.Notification.To;
            txtEmailCc.Text = restoreSet.Notification.Cc;
            chkSendMailOnFailure.Checked = restoreSet.Notification.SendOnFailure;
            chkSendmailWhenSuccess.Checked = restoreSet.Notification.SendOnSuccess;
            // Matched against the Key of the subject-format items bound in SetData.
            cmbSubjectPart3.SelectedValue = restoreSet.Notification.SubjectFormat;
        }

        /// <summary>
        /// Saves only after ValidateData succeeds. GetData then builds the set from the form and
        /// the business layer saves it.
        /// </summary>
        private void Savedata()
        {
            if (!ValidateData()) return;
            this.Cursor = Cursors.WaitCursor;

            ERestoreSet restoreSet = GetData();
            // The using block disposes the business object even when Save throws. In that case the
            // exception reaches btnNext_Click, ShowDiag stays true, and the form stays open.
            using (Zalviria.BAR.Console.BAL.RestoreSet objBackupSetBAL = new Zalviria.BAR.Console.BAL.RestoreSet())
            {
                objBackupSetBAL.Save(restoreSet);
            }
            // DataUpdated is set before closing. ShowDiag is cleared first so
            // RestoreSet_FormClosing closes without the exit question.
            this.DataUpdated = true;
            ShowDiag = false;
            this.Close();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Makes the first two time cells editable on every row whose day check box is ticked. Rows
        /// that are not ticked, or have no check box value, are left as they are.
        /// </summary>
        private void CheckReadOnlyColumn()
        {
            foreach (DataGridViewRow dr in dgvScheduler.Rows)
            {
                if (dr.Cells[clmnDayCheckBox.Index].Value == null) continue;
                else if ((bool)dr.Cells[clmnDayCheckBox.Index].Value == true)
                {
                    dr.Cells[clmnTime1.Index].ReadOnly = false;
                    dr.Cells[clmnTime2.Index].ReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Points the dialog at the network folder root by writing a field named "File" through
        /// reflection before showing it. GetField with no binding flags finds only public members,
        /// so if no such field exists fieldInfo is null and the dialog opens at its default folder.
        /// Returns an empty string when the dialog is not confirmed with OK.
        /// </summary>
        private static string GetNetworkFoldersFileName(OpenFileDialog openFileDialog)
        {
            Type type = openFileDialog.GetType();
            System.Reflection.FieldInfo fieldInfo = type.GetField("File");
            if (fieldInfo != null) fieldInfo.SetValue(openFileDialog, NetworkFolderRoot);
            DialogResult dialogResult = openFileDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Opens a folder browser rooted at the network folder by writing the dialog's non-public
        /// instance field "rootFolder" through reflection before it is shown. Returns the chosen
        /// path on OK, or an empty string otherwise.
        /// </summary>
        private static string GetNetworkFolders(FolderBrowserDialog oFolderBrowserDialog)
        {
            Type type = oFolderBrowserDialog.GetType();
            System.Reflection.FieldInfo fieldInfo = type.GetField("rootFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            fieldInfo.SetValue(oFolderBrowserDialog, NetworkFolderRoot);
            DialogResult dr = oFolderBrowserDialog.ShowDialog();
            if (dr == DialogResult.OK)
            {
                return oFolderBrowserDialog.SelectedPath;
            }
            else
            {
                return "";
            }
        }

        #region Form Events

        /// <summary>
        /// Sets up the form before it is displayed. The data itself is loaded later, in
        /// RestoreSet_Shown.
        /// </summary>
        private void RestoreSet_Load(object sender, EventArgs e)
        {
            try
            {
                btnBack.Visible = false;
                this.Text = Resources.RestoreSetTitle;
                // Makes any close from now on ask for confirmation until Savedata clears the flag.
                ShowDiag = true;
                // With KeyPreview on, the form receives key presses before the focused control,
                // which lets RestoreSet_KeyDown catch Escape from any field.
                this.KeyPreview = true;
                this.txtDescription.Select();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Loads the data once the form is on screen, with a wait cursor. The finally block
        /// restores the cursor even when loading fails and the error is shown.
        /// </summary>
        private void RestoreSet_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.LoadData();                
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
        /// While ShowDiag is true, only a Yes answer lets the form close, and any other answer
        /// cancels the close. After a successful save ShowDiag is false, so the close goes ahead
        /// without asking.
        /// </summary>
        private void RestoreSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (ShowDiag)
                {
                    DialogResult dg = ShowQuestion(Resources.FormExitWarning);
                    switch (dg)
                    {
                        case DialogResult.Yes:
                            e.Cancel = false;
                            break;
                        default:
                            e.Cancel = true;
                            break;
                    }
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void RestoreSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Close raises FormClosing, so Escape still goes through the confirmation
                // question.
                if (e.KeyCode == Keys.Escape) this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        #endregion

        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves one tab back in the wizard. The back button is hidden in RestoreSet_Load.
                this.tcRestoreSet.SelectedIndex = this.tcRestoreSet.SelectedIndex - 1;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Each of the first four tabs moves one tab forward. On the notification tab the button
        /// text changes to the finish text and the set is saved. A tab not listed here does
        /// nothing.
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
                // Restores the cursor set by Savedata even when validation stops the save early or
                // the save throws.
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #endregion
    }
}
