/*
 * Moves restore-set data between the RestoreSet form's controls and ERestoreSet entities, and back
 * again. When the form is shown, LoadData fills the lookup combo boxes from business-layer lists
 * and then calls SetData with either the stored set (ID > 0) or a new empty one. SetData hands
 * each part of the set (source, destination, schedule, notification) to its own Set method, which
 * picks the matching tab or radio button and fills that part's fields. For schedules, the Daily,
 * Weekly, Monthly or Yearly list is rebuilt before the matching radio button is checked. In the
 * other direction, GetRestoreScheduling reads dgvScheduler back into ESchedule rows for the
 * checked frequency, and Savedata validates, builds the entity with GetData, saves it and closes
 * the form.
 */
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Logging;
using System.Reflection;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class RestoreSet : FormBase
    {
        /// <summary>
        /// Builds the schedule list from dgvScheduler, using the frequency radio buttons to decide
        /// which rows count and which key fields are filled. Every produced ESchedule carries
        /// twelve time slots, and a null time cell becomes an empty string rather than null. Each
        /// frequency is tested in its own if block, so every branch whose radio button is checked
        /// adds its rows to the same list.
        /// </summary>
        private List<ESchedule> GetRestoreScheduling()
        {
            // Returned empty when no frequency is checked or when no grid row qualifies.
            var schedules = new List<ESchedule>();
            ESchedule ESchedulist = null;

            // Daily reads only the first grid row, with WeekDay and MonthDate left empty, so the
            // result holds at most one schedule. If the grid has no rows, nothing is added.
            if (rbtnDaily.Checked)
            {
                ESchedulist = new ESchedule();
                if (dgvScheduler.Rows.Count > 0)
                {
                    ESchedulist.WeekDay = string.Empty;
                    ESchedulist.MonthDate = string.Empty;
                    ESchedulist.Time1 = dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value.ToString();
                    ESchedulist.Time2 = dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value.ToString();
                    ESchedulist.Time3 = dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value.ToString();
                    ESchedulist.Time4 = dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value.ToString();
                    ESchedulist.Time5 = dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value.ToString();
                    ESchedulist.Time6 = dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value.ToString();
                    ESchedulist.Time7 = dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value.ToString();
                    ESchedulist.Time8 = dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value.ToString();
                    ESchedulist.Time9 = dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value.ToString();
                    ESchedulist.Time10 = dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value.ToString();
                    ESchedulist.Time11 = dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value.ToString();
                    ESchedulist.Time12 = dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(ESchedulist);
                }
            }
            // Weekly keeps only rows whose first cell holds true. A null first cell is skipped
            // before the cast, because unboxing null to bool would throw.
            if (rbtnWeekly.Checked)
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Cells[0].Value == null) continue;
                    var IsSelected = (bool)row.Cells[0].Value;
                    if (!IsSelected) continue;
                    ESchedulist = new ESchedule();
                    ESchedulist.MonthDate = string.Empty;
                    // The day cell is not null-checked, so a selected row with an empty day cell
                    // throws here.
                    ESchedulist.WeekDay = row.Cells[clmnDay.Name].Value.ToString();
                    ESchedulist.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                    ESchedulist.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                    ESchedulist.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                    ESchedulist.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                    ESchedulist.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                    ESchedulist.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                    ESchedulist.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                    ESchedulist.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                    ESchedulist.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                    ESchedulist.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                    ESchedulist.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                    ESchedulist.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(ESchedulist);
                }
            }

            // Monthly uses the same selection rule as weekly, keyed by the date cell instead. For
            // example, a checked row whose clmnMonthDate holds 15 yields MonthDate "15".
            if (rbtnMonthly.Checked)
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Cells[0].Value == null) continue;
                    var IsSelected = (bool)row.Cells[0].Value;
                    if (!IsSelected) continue;
                    ESchedulist = new ESchedule();
                    ESchedulist.WeekDay = string.Empty;
                    ESchedulist.MonthDate = row.Cells[clmnMonthDate.Name].Value.ToString();
                    ESchedulist.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                    ESchedulist.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                    ESchedulist.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                    ESchedulist.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                    ESchedulist.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                    ESchedulist.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                    ESchedulist.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                    ESchedulist.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                    ESchedulist.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                    ESchedulist.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                    ESchedulist.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                    ESchedulist.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(ESchedulist);
                }

            }
            // Yearly has no selection check: every row is read except the one at the last index.
            // For example, with 4 rows, indexes 0 to 2 become schedules.
            if (rbtnYearly.Checked)
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Index == dgvScheduler.Rows.Count - 1) continue;
                    ESchedulist = new ESchedule();
                    ESchedulist.WeekDay = string.Empty;
                    // The month and day combo cells are not null-checked, so every row read here
                    // must have both set or ToString throws.
                    ESchedulist.Month = row.Cells[comboBoxclmnMonth.Name].Value.ToString();
                    ESchedulist.MonthDate = row.Cells[comboBoxclmnDay.Name].Value.ToString();
                    ESchedulist.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                    ESchedulist.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                    ESchedulist.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                    ESchedulist.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                    ESchedulist.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                    ESchedulist.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                    ESchedulist.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                    ESchedulist.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                    ESchedulist.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                    ESchedulist.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                    ESchedulist.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                    ESchedulist.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(ESchedulist);
                }

            }
            return schedules;

        }

        /// <summary>
        /// Fills the lookup combos before SetData runs, because SetData and its helpers pick items
        /// by value or text and need the items to be present.
        /// </summary>
        private void LoadData()
        {
            // This one business object supplies the extension list, the file-structure list and,
            // when editing, the stored set.
            var bRestoreSet = new Zalviria.BAR.Console.BAL.RestoreSet();

            cmbExtensionType.DataSource = bRestoreSet.BackupExtensionType;
            cmbExtensionType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbExtensionType.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbExtensionType.DisplayMember = "Value";
            cmbExtensionType.ValueMember = "Key";
            // Setting SelectedIndex to 0 needs a non-empty list, because a ComboBox throws
            // ArgumentOutOfRangeException for index 0 when it has no items. The same holds for
            // each file-structure combo below.
            cmbExtensionType.SelectedIndex = 0;

            cmbFileStructureLocalDrive.DataSource = bRestoreSet.ListBackupFileStructureType;
            cmbFileStructureLocalDrive.DisplayMember = "Value";
            cmbFileStructureLocalDrive.ValueMember = "Key";
            cmbFileStructureLocalDrive.SelectedIndex = 0;

            cmbFileStructureSharedDrive.DataSource = bRestoreSet.ListBackupFileStructureType;
            cmbFileStructureSharedDrive.DisplayMember = "Value";
            cmbFileStructureSharedDrive.ValueMember = "Key";
            cmbFileStructureSharedDrive.SelectedIndex = 0;

            cmbFileStructureGoogleDrive.DataSource = bRestoreSet.ListBackupFileStructureType;
            cmbFileStructureGoogleDrive.DisplayMember = "Value";
            cmbFileStructureGoogleDrive.ValueMember = "Key";
            cmbFileStructureGoogleDrive.SelectedIndex = 0;

            cmbFileStructureFtpDrive.DataSource = bRestoreSet.ListBackupFileStructureType;
            cmbFileStructureFtpDrive.DisplayMember = "Value";
            cmbFileStructureFtpDrive.ValueMember = "Key";
            cmbFileStructureFtpDrive.SelectedIndex = 0;

            // The sender combo shows the SMTP configurations by their Email. No ValueMember is
            // set, so its selected value is the configuration item itself.
            var _BSmtpConfiguration = new Zalviria.BAR.Console.BAL.SmtpConfiguration();
            var SmtpConfigurationList = _BSmtpConfiguration.List();
             
            cmbEmailSender.DataSource = SmtpConfigurationList;
            cmbEmailSender.DisplayMember = "Email";

            cmbEmailSender.Refresh();

            // A positive ID means an existing set to load. Otherwise a new ERestoreSet supplies
            // the defaults shown in the form.
            if (ID > 0)
            {
                var restoreSet = bRestoreSet.Load(ID);
                SetData(restoreSet);
            }
            else
            {
                SetData(new ERestoreSet());
            }
        }

        /// <summary>
        /// Pushes every part of the entity into the form. Null parts are replaced with new empty
        /// objects on the entity itself, so the helper methods can read their properties directly.
        /// </summary>
        private void SetData(ERestoreSet restoreSet)
        {
            // Defaults are set first. The stored Enabled value overwrites the checkbox two lines
            // later.
            grpEmail.Enabled = false;
            chkEnabled.Checked = true;

            txtDescription.Text = restoreSet.Name;
            // The combo is matched by text, using the enum member name of Extension against the
            // items' display Value.
            cmbExtensionType.Text = Enum.GetName(typeof(FileExtension), restoreSet.Extension);
            chkEnabled.Checked = restoreSet.Enabled;

            if (restoreSet.Source == null) restoreSet.Source = new ERestoreSource();
            SetRestoreSource(restoreSet);

            // The FTP port is written whatever the source type is. The FTP case in
            // SetRestoreSource also writes it.
            txtFTPPortSource.Text = restoreSet.Source.FTPPort;            

            if (restoreSet.Destination == null) restoreSet.Destination = new ERestoreDestination();
            SetRestoreDestination(restoreSet);

            // A set with no schedules defaults to an automatic trigger with daily frequency. Only
            // an existing schedule list is handed to SetRestoreScheduling.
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
                         
            // The email-subject options come from the BackupSet business object and are bound
            // here, before SetRestoreNotification selects the stored SubjectFormat by key.
            var bRSet = new Zalviria.BAR.Console.BAL.BackupSet();
            cmbSubjectPart3.DataSource = bRSet.EmailSubjectType;
            cmbSubjectPart3.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSubjectPart3.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSubjectPart3.DisplayMember = "Value";
            cmbSubjectPart3.ValueMember = "Key";
            cmbSubjectPart3.SelectedIndex = 0;

            if (restoreSet.Notification == null) restoreSet.Notification = new ENotification();
            SetRestoreNotification(restoreSet);
        }

        /// <summary>
        /// Selects the source tab that matches SourceType and fills only that tab's fields. A
        /// SourceType outside the four cases leaves the tab and all fields as they were.
        /// </summary>
        private void SetRestoreSource(ERestoreSet restoreSet)
        {
            switch (restoreSet.Source.SourceType)
            {
                case RestoreSource.Local:
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Text = restoreSet.Source.SourcePath;
                    txtSourceFilePatternLocal.Text = restoreSet.Source.SourceFilePattern;
                    cmbFileStructureLocalDrive.SelectedValue = restoreSet.Source.FileStructure;
                    break;
                case RestoreSource.Shared:
                    tcSource.SelectedTab = tpSharedDrive;
                    txtSourceFilePathShared.Text = restoreSet.Source.SourcePath;
                    txtSourceFilePatternShared.Text = restoreSet.Source.SourceFilePattern;
                    txtServerSource.Text = restoreSet.Source.SharedDriveServer;
                    txtUsernameSource.Text = restoreSet.Source.SharedDriveUsername;
                    txtPasswordSource.Text = restoreSet.Source.SharedDrivePassword;
                    cmbFileStructureSharedDrive.SelectedValue = restoreSet.Source.FileStructure;
                    break;
                case RestoreSource.Google:
                    tcSource.SelectedTab = tpGoogleDrive;
                    // The key box is made writable only long enough to set its text, then locked
                    // again. The email box is locked only when editing an existing set, so a new
                    // set can still take an email address.
                    txtGoogleDriveKey.ReadOnly = false;
                    txtGoogleDriveKey.Text = restoreSet.Source.GoogleDriveSecurityKey;
                    txtGoogleDriveEmail.Text = restoreSet.Source.GoogleDriveEmailAddress;
                    txtGoogleDriveFolder.Text = restoreSet.Source.GoogleDriveFolder;
                    txtGoogleFilePattern.Text = restoreSet.Source.SourceFilePattern;
                    txtGoogleDriveKey.ReadOnly = true;
                    if (ID > 0)
                        txtGoogleDriveEmail.ReadOnly = true;
                    cmbFileStructureGoogleDrive.SelectedValue = restoreSet.Source.FileStructure;
                    break;
                case RestoreSource.FTP:
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPServerSource.Text = restoreSet.Source.FTPServer;
                    txtFTPUserNameSource.Text = restoreSet.Source.FTPUsername;
                    txtFTPPasswordSource.Text = restoreSet.Source.FTPPassword;
                    txtFTPPortSource.Text = restoreSet.Source.FTPPort;
                    txtFTPDirectorySource.Text = restoreSet.Source.FTPFolder;
                    txtFTPFilePatternSource.Text = restoreSet.Source.SourceFilePattern;
                    cmbFileStructureFtpDrive.SelectedValue = restoreSet.Source.FileStructure;
                    break;
            }
        }

        /// <summary>
        /// Selects the destination tab that matches DestinationType and fills that tab. Other
        /// destination types change nothing.
        /// </summary>
        private void SetRestoreDestination(ERestoreSet restoreSet)
        {
            switch (restoreSet.Destination.DestinationType)
            {
                case RestoreDestination.LocalDrive:
                    tcDestination.SelectedTab = tpLocalDriveDestination;
                    txtDestinationPathLocal.Text = restoreSet.Destination.DestinationPath;
                    break;
                case RestoreDestination.SharedDrive:
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtDestinationPathShared.Text = restoreSet.Destination.DestinationPath;
                    txtServerDestination.Text = restoreSet.Destination.SharedDriveServer;
                    txtUsernameDestination.Text = restoreSet.Destination.SharedDriveUsername;
                    txtPasswordDestination.Text = restoreSet.Destination.SharedDrivePassword;
                    break;

                case RestoreDestination.SqlServer:
                    // Same unlock, set, relock pattern as the Google key. Tag keeps a copy of the
                    // connection string alongside the displayed text.
                    txtDestinationSqlServer.ReadOnly = false;
                    tcDestination.SelectedTab = tpSqlServerDestination;
                    txtDestinationSqlServer.Text = restoreSet.Destination.ConnectionString;
                    txtDestinationSqlServer.Tag = restoreSet.Destination.ConnectionString;
                    txtDestinationSqlServer.ReadOnly = true;
                    break;
                case RestoreDestination.Busy:
                    tcDestination.SelectedTab = tpBusyDestination;
                    // Text and Tag both hold "DataSourceType,value": the Access data directory for
                    // Access, otherwise the connection string. For example, Access with directory
                    // C:\Data gives "Access,C:\Data".
                    if (restoreSet.Destination.DataSourceType == DataSourceType.Access)
                    {
                        txtDestinationBusy.Tag = restoreSet.Destination.DataSourceType + "," + restoreSet.Destination.AccessDataDirectory;
                        txtDestinationBusy.Text = restoreSet.Destination.DataSourceType + "," + restoreSet.Destination.AccessDataDirectory;
                    }
                    else
                    {
                        txtDestinationBusy.Tag = restoreSet.Destination.DataSourceType + "," + restoreSet.Destination.ConnectionString;
                        txtDestinationBusy.Text = restoreSet.Destination.DataSourceType + "," + restoreSet.Destination.ConnectionString;
                    }
                    break;
            }
        }

        /// <summary>
        /// Any exception while applying the schedule is shown with ShowError and not rethrown, so
        /// SetData goes on to bind the email subject and the notification.
        /// </summary>
        private void SetRestoreScheduling(ERestoreSet restoreSet)
        {
            try
            {
                // A manual trigger only checks rbtnManual. No schedule list is rebuilt and
                // ScheduleType is ignored.
                if (restoreSet.TriggerType == TriggerType.Manual)
                {
                    rbtnManual.Checked = true;
                }
                else
                {
                    switch (restoreSet.ScheduleType)
                    {
                        case ScheduleType.Daily:
                            // Unchecking first makes the later Checked = true a real change. A
                            // RadioButton raises CheckedChanged only when its value changes, and
                            // SetData or the designer may already have it checked.
                            rbtnDaily.Checked = false;
                            foreach (ESchedule item in restoreSet.Schedules)
                            {
                                Daily = new List<ESchedule>();
                                Daily.Add(new ESchedule()
                                {
                                    Time1 = item.Time1,
                                    Time2 = item.Time2,
                                    Time3 = item.Time3,
                                    Time4 = item.Time4,
                                    Time5 = item.Time5,
                                    Time6 = item.Time6,
                                    Time7 = item.Time7,
                                    Time8 = item.Time8,
                                    Time9 = item.Time9,
                                    Time10 = item.Time10,
                                    Time11 = item.Time11,
                                    Time12 = item.Time12
                                });
                            }
                            rbtnDaily.Checked = true;
                            break;

                        case ScheduleType.Weekly:
                            // Weekly, monthly and yearly each build their list first and then
                            // check their radio button.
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
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// The send checkbox is turned on only when To has non-blank text. It is never turned off
        /// here, so otherwise it keeps its earlier state.
        /// </summary>
        private void SetRestoreNotification(ERestoreSet restoreSet)
        {
            // The sender is chosen by text, so it matches against the combo's displayed Email
            // values.
            cmbEmailSender.Text = restoreSet.Notification.SenderAddress;
            if (!string.IsNullOrWhiteSpace(restoreSet.Notification.To))
            {
                chkSendNotification.Checked = true;
            }
            txtEmailTo.Text = restoreSet.Notification.To;
            txtEmailCc.Text = restoreSet.Notification.Cc;
            chkSendMailOnFailure.Checked = restoreSet.Notification.SendOnFailure;
            chkSendmailWhenSuccess.Checked = restoreSet.Notification.SendOnSuccess;
            // Selects the subject format by its Key, which relies on cmbSubjectPart3 having been
            // bound in SetData just before.
            cmbSubjectPart3.SelectedValue = restoreSet.Notification.SubjectFormat;
        }

        /// <summary>
        /// Builds seven weekly rows in DayOfWeek enum order, Sunday through Saturday, matching
        /// stored schedules by day name. For example, a stored WeekDay of "Monday" fills the Monday
        /// row. Days without a match get IsSelected false and null times, and only the first match
        /// for a day is used. A null list returns early and leaves Weekly unchanged.
        /// </summary>
        private void SetWeekDays(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            Weekly = new List<ESchedule>();
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                var schedule = schedules.Where(p => p.WeekDay == day.ToString()).FirstOrDefault();
                Weekly.Add(new ESchedule()
                {
                    IsSelected = schedule == null ? false : schedule.IsSelected,
                    Time1 = schedule == null ? null : schedule.Time1,
                    Time2 = schedule == null ? null : schedule.Time2,
                    Time3 = schedule == null ? null : schedule.Time3,
                    Time4 = schedule == null ? null : schedule.Time4,
                    Time5 = schedule == null ? null : schedule.Time5,
                    Time6 = schedule == null ? null : schedule.Time6,
                    Time7 = schedule == null ? null : schedule.Time7,
                    Time8 = schedule == null ? null : schedule.Time8,
                    Time9 = schedule == null ? null : schedule.Time9,
                    Time10 = schedule == null ? null : schedule.Time10,
                    Time11 = schedule == null ? null : schedule.Time11,
                    Time12 = schedule == null ? null : schedule.Time12,
                    WeekDay = day.ToString()
                });
            }
        }

        private void SetMonthDates(List<ESchedule> schedules)
        {

            if (schedules == null) return;
            Monthly = new List<ESchedule>();
            // The rows cover every date a month can have, 1 to 31, whatever month the dialog is
            // opened in.
            int daysCount = 31;
            for (int date = 1; date <= daysCount; date++)
            {
                // Matching is by exact string, so a stored MonthDate of "1" fills row 1, but "01"
                // would match no row and that date would show unselected.
                var schedule = schedules.Where(p => p.MonthDate == date.ToString()).FirstOrDefault();
                Monthly.Add(new ESchedule()
                {
                    IsSelected = schedule == null ? false : schedule.IsSelected,
                    Time1 = schedule == null ? null : schedule.Time1,
                    Time2 = schedule == null ? null : schedule.Time2,
                    Time3 = schedule == null ? null : schedule.Time3,
                    Time4 = schedule == null ? null : schedule.Time4,
                    Time5 = schedule == null ? null : schedule.Time5,
                    Time6 = schedule == null ? null : schedule.Time6,
                    Time7 = schedule == null ? null : schedule.Time7,
                    Time8 = schedule == null ? null : schedule.Time8,
                    Time9 = schedule == null ? null : schedule.Time9,
                    Time10 = schedule == null ? null : schedule.Time10,
                    Time11 = schedule == null ? null : schedule.Time11,
                    Time12 = schedule == null ? null : schedule.Time12,
                    MonthDate = date.ToString()
                });
            }
        }
        /// <summary>
        /// The stored list is used as is, with no per-month rows built. Yearly then refers to the
        /// same list instance as restoreSet.Schedules.
        /// </summary>
        private void SetMonthAndDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            Yearly = new List<ESchedule>();
            Yearly = schedules;
        }

        /// <summary>
        /// Returns without doing anything when ValidateData fails. The repository is disposed by
        /// the using block once Save returns.
        /// </summary>
        private void Savedata()
        {
            if (!ValidateData()) return;
            this.Cursor = Cursors.WaitCursor;
            var restoreSet = GetData();

            using (var repo = new Zalviria.BAR.Console.BAL.RestoreSet())
            {
                repo.Save(restoreSet);
            }

            // These flags are set only after Save returns. If Save throws, the exception leaves
            // this method with the flags unchanged and the form open.
            DataUpdated = true;
            IsDirty = false;
            this.Close();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// For each row whose day checkbox holds true, makes the Time1 and Time2 cells editable.
        /// Rows with a null or false checkbox are left as they are, and nothing is made read-only
        /// here.
        /// </summary>
        private void CheckReadOnlyColumn()
        {
            foreach (DataGridViewRow dr in dgvScheduler.Rows)
            {
                if (dr.Cells[clmnDayCheckBox.Index].Value == null)
                { }
                else if ((bool)dr.Cells[clmnDayCheckBox.Index].Value)
                {
                    dr.Cells[clmnTime1.Index].ReadOnly = false;
                    dr.Cells[clmnTime2.Index].ReadOnly = false;
                }
            }
        }

        /// <summary>
        /// Looks up a public field named "File" on the dialog's runtime type and, if it exists,
        /// sets it to special-folder value 18. Then shows the dialog and returns the chosen file
        /// name on OK, or an empty string otherwise.
        /// </summary>
        private static string GetNetworkFoldersFileName(OpenFileDialog openFileDialog)
        {
            Type type = openFileDialog.GetType();
            FieldInfo field = type.GetField("File");
            if (field != null)
                field.SetValue(openFileDialog, (Environment.SpecialFolder)18);
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Sets the non-public instance field "rootFolder" to special-folder value 18 before
        /// showing the dialog, and returns the selected path on OK, otherwise an empty string.
        /// There is no null check, so if the field is not found, SetValue on a null FieldInfo
        /// throws NullReferenceException.
        /// </summary>
        private static string GetNetworkFolders(FolderBrowserDialog oFolderBrowserDialog)
        {
            Type type = oFolderBrowserDialog.GetType();
            FieldInfo field = type.GetField("rootFolder", BindingFlags.NonPublic | BindingFlags.Instance);
            field.SetValue(oFolderBrowserDialog, (Environment.SpecialFolder)18);
            if (oFolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return oFolderBrowserDialog.SelectedPath;
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// Runs before the form is first shown. It sets the title and turns on KeyPreview so the
        /// form receives key events before its controls, and marks the form dirty from the start.
        /// Errors are logged and shown rather than thrown.
        /// </summary>
        private void RestoreSet_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Resources.RestoreSetTitle;
                KeyPreview = true;
                IsDirty = true;
                btnBack.Visible = false;
                txtDescription.Select();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Data is loaded on Shown, after the form is visible, with a wait cursor while LoadData
        /// runs. The inner catch logs and shows errors, and the outer finally restores the default
        /// cursor even if showing the error throws.
        /// </summary>
        private void RestoreSet_Shown(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    LoadData();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex);
                    ShowError(ex);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }
    }

}
