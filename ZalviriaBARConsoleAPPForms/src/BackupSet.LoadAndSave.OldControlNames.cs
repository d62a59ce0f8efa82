/*
 * Moves a backup set between the business layer and this form's controls, and handles the form's
 * load, show, close and key events. When the form is shown, LoadData binds the lookup combo boxes,
 * loads the record for ID or starts a blank one, and passes it to SetData. SetData fills the
 * general fields and then the source, destination, schedule and notification sections in that
 * order. Stored schedules are staged into the Daily, Weekly, Monthly and Yearly lists, while
 * GetBackupScheduling reads the schedule grid back into ESchedule objects for whichever frequency
 * radio button is checked. Savedata validates, saves through the business layer and clears
 * ShowDiag, so FormClosing lets the form close without asking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using BAL = Zalviria.BAR.Console.BAL;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        /// <summary>
        /// Builds the schedule list from dgvScheduler according to which frequency radio button is
        /// checked. If none of the four is checked, as with a manual trigger, the list comes back
        /// empty. Each of the twelve time cells is turned into its string form, and an empty cell
        /// is stored as an empty string, so every entry carries all twelve time fields.
        /// </summary>
        private List<ESchedule> GetBackupScheduling()
        {
            List<ESchedule> schedules = new List<ESchedule>();
            ESchedule schedule=null;

            if (rbtnDaily.Checked)
            {
                schedule = new ESchedule();
                // Daily uses only the first grid row. With no rows the result stays empty, and any
                // rows after the first are ignored.
                if (dgvScheduler.Rows.Count > 0)
                {
                    // WeekDay and MonthDate are blanked so a daily entry carries no day key.
                    schedule.WeekDay = string.Empty;
                    schedule.MonthDate = string.Empty;
                    schedule.Time1 = dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value.ToString();
                    schedule.Time2 = dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value.ToString();
                    schedule.Time3 = dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value.ToString();
                    schedule.Time4 = dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value.ToString();
                    schedule.Time5 = dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value.ToString();
                    schedule.Time6 = dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value.ToString();
                    schedule.Time7 = dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value.ToString();
                    schedule.Time8 = dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value.ToString();
                    schedule.Time9 = dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value.ToString();
                    schedule.Time10 = dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value.ToString();
                    schedule.Time11 = dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value.ToString();
                    schedule.Time12 = dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(schedule);
                }                
                
            }
            else if (rbtnWeekly.Checked)
            {
                // Weekly keeps only rows whose first cell is ticked. A null first cell counts as
                // unticked and is skipped before the bool cast, which would throw on null.
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Cells[0].Value == null) continue;
                    if ((bool)row.Cells[0].Value)
                    {
                        schedule = new ESchedule();
                        schedule.MonthDate = string.Empty;
                        // The day cell must hold a value, because ToString on a null value throws
                        // for a ticked row. SetWeekDays matches stored entries by this string
                        // against DayOfWeek names such as "Monday", so a saved entry is found
                        // again only when the text has that form.
                        schedule.WeekDay = row.Cells[clmnDay.Name].Value.ToString();
                        schedule.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                        schedule.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                        schedule.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                        schedule.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                        schedule.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                        schedule.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                        schedule.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                        schedule.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                        schedule.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                        schedule.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                        schedule.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                        schedule.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();

                        schedules.Add(schedule);
                    }
                }
            }
            else if (rbtnMonthly.Checked)
            {
                // Monthly follows the weekly rule: only ticked rows are kept, and null first cells
                // are skipped.
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Cells[0].Value == null) continue;
                    if ((bool)row.Cells[0].Value)
                    {
                        schedule = new ESchedule();
                        schedule.WeekDay = string.Empty;
                        // SetMonthDates finds schedules by comparing MonthDate to the date number
                        // as text, "1" to "31". The date cell's text therefore needs that plain
                        // form to be found on reload, and a null cell throws here.
                        schedule.MonthDate = row.Cells[clmnMonthDate.Name].Value.ToString();
                        schedule.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                        schedule.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                        schedule.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                        schedule.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                        schedule.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                        schedule.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                        schedule.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                        schedule.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                        schedule.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                        schedule.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                        schedule.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                        schedule.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();

                        schedules.Add(schedule);
                    }
                }
            }
            else if (rbtnYearly.Checked)
            {
                // Yearly rows have no tick-box filter, so every row except the last becomes a
                // schedule. The month and day cells must both be set, because ToString on a null
                // value throws.
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    if (row.Index == dgvScheduler.Rows.Count - 1) continue; //To ignore "New Data" row when inserting datarows .
                    schedule = new ESchedule();
                    schedule.WeekDay = string.Empty;
                    schedule.Month = row.Cells[comboBoxclmnMonth.Name].Value.ToString();
                    schedule.MonthDate = row.Cells[comboBoxclmnDay.Name].Value.ToString();
                    schedule.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                    schedule.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                    schedule.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                    schedule.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                    schedule.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                    schedule.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                    schedule.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                    schedule.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                    schedule.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                    schedule.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                    schedule.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                    schedule.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();

                    schedules.Add(schedule);
                }
            }

            return schedules;
        }

        /// <summary>
        /// Binds the extension and sender combo boxes before any record data is applied, because
        /// SetData selects entries in both by setting their Text. An ID above zero loads that
        /// backup set. Zero or below starts from a new, empty EBackupSet, so the same path fills
        /// the form for both editing and creating.
        /// </summary>
        private void LoadData()
        {
            BAL.BackupSet bll = new BAL.BackupSet();

            cmbExtensionType.DataSource = bll.BackupExtensionType;
            cmbExtensionType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbExtensionType.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbExtensionType.DisplayMember = "Value";
            cmbExtensionType.ValueMember = "Key";
            // Setting SelectedIndex to 0 requires at least one item in BackupExtensionType. An
            // empty list makes this assignment throw, and BackupSet_Shown then logs and shows the
            // error.
            cmbExtensionType.SelectedIndex = 0;

            BAL.SmtpConfiguration objSmtpConfig = new BAL.SmtpConfiguration();

            List<ESmtpConfiguration> smtpList = objSmtpConfig.List();
            // Only DisplayMember is set, so the list shows each configuration's Email.
            // SetBackupDestination and SetBackupNotification later pick an entry by that text.
            cmbEmailSender.DataSource = smtpList;
            cmbEmailSender.DisplayMember = "Email";
            cmbEmailSender.Refresh();
            if (this.ID > 0)
            {
                // The loaded set may have null parts; SetData replaces them with empty objects in
                // memory before reading them.
                EBackupSet backupSet = bll.Load(this.ID);
                SetData(backupSet);
            }
            else
            {
                SetData(new EBackupSet());
            }
        }

        /// <summary>
        /// Copies a backup set into the form's controls. Each optional part (Source, Destination,
        /// Schedules, Notification) is replaced with a new empty object when null, because the Set
        /// methods that follow read its members without null checks. The replacement is written
        /// back onto the passed backupSet itself.
        /// </summary>
        private void SetData(EBackupSet backupSet)
        {
            grpEmail.Enabled = false;
            chkEnabled.Checked = true;
            txtDescription.Text = backupSet.Name;
            chkEnabled.Checked = backupSet.Enabled;
            // Selects the extension by putting the enum member's name into the combo's text. A
            // value with no named member makes Enum.GetName return null.
            cmbExtensionType.Text = Enum.GetName(typeof(FileExtension), backupSet.Extension);
            chkAutoDelete.Checked = backupSet.AutoDelete;
            // The deletion period box is editable only while auto delete is on.
            nudDeletionPeriod.Enabled = backupSet.AutoDelete;
            // NumericUpDown.Value must lie between the control's Minimum and Maximum, so a stored
            // period outside that range throws here.
            nudDeletionPeriod.Value = Convert.ToDecimal(backupSet.DeletionPeriod);

            if (backupSet.Source == null) backupSet.Source = new EBackupSource();
            SetBackupSource(backupSet);

            if (backupSet.Destination == null) backupSet.Destination = new EBackupDestination();
            SetBackupDestination(backupSet);

            // The FTP port is written for every destination type, not only in the FTPDrive branch,
            // so the box always shows whatever port the Destination holds.
            this.txtFTPPort.Text = backupSet.Destination.FTPPort;

            // A set with no schedules is treated as automatic and daily. Otherwise
            // SetBackupScheduling picks the radio buttons from TriggerType and ScheduleType.
            if (backupSet.Schedules == null)
            {
                backupSet.Schedules = new List<ESchedule>();
                rbtnAutomatic.Checked = true;
                rbtnDaily.Checked = true;
            }
            else
            {
                SetBackupScheduling(backupSet);
            }

            // cmbSubjectPart3 is bound here, before SetBackupNotification, because that method
            // selects the subject format through SelectedValue. SelectedValue only matches once
            // DataSource and ValueMember are set. SelectedIndex 0 gives a default, which the
            // stored format replaces when it matches a key.
            BAL.BackupSet bll = new BAL.BackupSet();
            cmbSubjectPart3.DataSource = bll.EmailSubjectType;
            cmbSubjectPart3.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSubjectPart3.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSubjectPart3.DisplayMember = "Value";
            cmbSubjectPart3.ValueMember = "Key";
            cmbSubjectPart3.SelectedIndex = 0;

            if (backupSet.Notification == null) backupSet.Notification = new ENotification();
            SetBackupNotification(backupSet);
        }

        /// <summary>
        /// Selects the source tab that matches SourceType and fills its fields. A SourceType not
        /// covered by the cases leaves the tab selection and fields as they are.
        /// </summary>
        private void SetBackupSource(EBackupSet backupSet)
        {
            switch (backupSet.Source.SourceType)
            {
                case BackupSource.Busy:
                    tcSource.SelectedTab = this.tpBusy;
                    // Companies load only when both codes and names are non-blank. Each is a
                    // semicolon-separated list, and the two are paired by position, so code i goes
                    // with name i.
                    if (!string.IsNullOrWhiteSpace(backupSet.Source.CompanyCodes) && !string.IsNullOrWhiteSpace(backupSet.Source.CompanyNames))
                    {
                        string[] strCompanyCodes = backupSet.Source.CompanyCodes.Split(';');
                        string[] strCompanyNames = backupSet.Source.CompanyNames.Split(';');

                        if (strCompanyCodes.Length > 0 && strCompanyNames.Length > 0)
                        {
                            // A trailing separator leaves an empty last element, which is dropped
                            // from the row count. For example, codes "01;02;" split into three
                            // parts; the last is blank, so two rows are added and filled from
                            // parts 0 and 1.
                            int rowCount = strCompanyCodes.Length;
                            if (string.IsNullOrWhiteSpace(strCompanyCodes[rowCount - 1]))
                            {
                                rowCount--;
                            }

                            // Rows.Add with a count appends that many empty rows, which the loop
                            // below fills by index starting at row 0.
                            dgvBusyCompanies.Rows.Add(rowCount);
                            dgvBusyCompanies.Update();

                            for (int i = 0; i < rowCount; i++)
                            {
                                DataGridViewRow row = dgvBusyCompanies.Rows[i];
                                row.Cells[clmnCompCode.Name].Value = strCompanyCodes[i];
                                row.Cells[clmnCompName.Name].Value = strCompanyNames[i];
                            }

                            dgvBusyCompanies.Refresh();
                        }
                        // The raw names string is kept on the link's Tag. The grid's Tag holds the
                        // data source type and its location joined by a comma: the type name and
                        // the data directory for Access, otherwise the type name and the
                        // connection string.
                        linkCompanyBrowse.Tag = backupSet.Source.CompanyNames;

                        if (backupSet.Source.DataSourceType == DataSourceType.Access)
                        {
                            dgvBusyCompanies.Tag = backupSet.Source.DataSourceType.ToString() + "," + backupSet.Source.AccessDataDirectory;
                        }
                        else
                        {
                            dgvBusyCompanies.Tag = backupSet.Source.DataSourceType.ToString() + "," + backupSet.Source.ConnectionString;
                        }
                    }
                    break;
                case BackupSource.File:
                    tcSource.SelectedTab = this.tpFile;
                    this.txtFilePath.Text = backupSet.Source.SourcePath;
                    break;
                case BackupSource.Folder:
                    tcSource.SelectedTab = this.tpFolder;
                    this.txtFolderPath.Text = backupSet.Source.SourcePath;
                    break;
                case BackupSource.SQLServer:
                    // txtDatabases is made writable only while its text is set and is then left
                    // read-only, so the user cannot type into it after loading. The connection
                    // string is kept in its Tag.
                    txtDatabases.ReadOnly = false;
                    tcSource.SelectedTab = this.tpSqlServer;
                    this.txtDatabases.Text = backupSet.Source.SQLDataBases;
                    this.txtDatabases.Tag = backupSet.Source.ConnectionString;
                    this.chkIncremental.Checked = backupSet.Source.IncrementalBackup;
                    txtDatabases.ReadOnly = true;
                    break;
            }
        }

        /// <summary>
        /// Selects the destination tab that matches DestinationType and copies that type's settings
        /// into its controls. Fields belonging to the other destination types are not touched.
        /// </summary>
        private void SetBackupDestination(EBackupSet backupSet)
        {
            switch (backupSet.Destination.DestinationType)
            {
                case BackupDestination.LocalDrive:
                    tcDestination.SelectedTab = this.tpLocalDrive;
                    this.txtDestinationPathLocal.Text = backupSet.Destination.DestinationPath;
                    break;
                case BackupDestination.SharedDrive:
                    tcDestination.SelectedTab = this.tpSharedDrive;
                    this.txtDestinationPathShared.Text = backupSet.Destination.DestinationPath;
                    this.txtServer.Text = backupSet.Destination.SharedDriveServer;
                    this.txtUser.Text = backupSet.Destination.SharedDriveUsername;
                    this.txtPassword.Text = backupSet.Destination.SharedDrivePassword;
                    break;
                case BackupDestination.GoogleDrive:
                    tcDestination.SelectedTab = this.tpGoogleDrive;
                    // The key box is made writable just for the assignment and then set read-only
                    // again, so it stays read-only after loading.
                    this.txtGoogleDriveKey.ReadOnly = false;
                    this.txtGoogleDriveKey.Text = backupSet.Destination.GoogleDriveSecurityKey;
                    this.txtGoogleDriveEmail.Text = backupSet.Destination.GoogleDriveEmailAddress;
                    this.txtGoogleDriveKey.ReadOnly = true;
                    break;
                case BackupDestination.FTPDrive:
                    tcDestination.SelectedTab = this.tpFtpDrive;
                    this.txtFTPServer.Text = backupSet.Destination.FTPServer;
                    this.txtFTPUserName.Text = backupSet.Destination.FTPUsername;
                    this.txtFTPPassword.Text = backupSet.Destination.FTPPassword;
                    this.txtFTPPort.Text = backupSet.Destination.FTPPort;
                    this.txtFTPDirectory.Text = backupSet.Destination.FTPFolder;
                    break;
                case BackupDestination.EmailAddress:
                    tcDestination.SelectedTab = this.tpEmail;
                    // Setting Text picks the cmbEmailSender entry whose displayed Email matches,
                    // using the list bound in LoadData.
                    this.cmbEmailSender.Text = backupSet.Destination.EmailFrom;
                    this.txtDestinationEmail.Text = backupSet.Destination.EmailID;
                    break;
            }
        }

        /// <summary>
        /// Chooses the schedule radio button and stages the stored schedules into the list that the
        /// chosen frequency uses. A manual trigger only ticks rbtnManual and stages nothing.
        /// </summary>
        private void SetBackupScheduling(EBackupSet backupSet)
        {
            if (backupSet.TriggerType == TriggerType.Manual)
            {
                rbtnManual.Checked = true;
            }
            else
            {
                switch (backupSet.ScheduleType)
                {
                    case ScheduleType.Daily:
                        // Clearing rbtnDaily before setting it again makes Checked actually change
                        // even if it was already on. That raises CheckedChanged after Daily has
                        // been filled.
                        rbtnDaily.Checked = false;
                        foreach (ESchedule schedule in backupSet.Schedules)
                        {
                            // Daily ends up holding a single entry built from the schedule visited
                            // last, with only the twelve times copied. With an empty Schedules
                            // list, Daily keeps whatever it held before.
                            Daily = new List<ESchedule>();
                            Daily.Add(new ESchedule()
                            {
                                Time1 = schedule.Time1,
                                Time2 = schedule.Time2,
                                Time3 = schedule.Time3,
                                Time4 = schedule.Time4,
                                Time5 = schedule.Time5,
                                Time6 = schedule.Time6,
                                Time7 = schedule.Time7,
                                Time8 = schedule.Time8,
                                Time9 = schedule.Time9,
                                Time10 = schedule.Time10,
                                Time11 = schedule.Time11,
                                Time12 = schedule.Time12
                            });
                        }
                        this.rbtnDaily.Checked = true;
                        break;

                    case ScheduleType.Weekly:
                        // Each frequency stages its list before its radio button is ticked, so the
                        // list is ready when the button's Checked changes.
                        SetWeekDays(backupSet.Schedules);
                        this.rbtnWeekly.Checked = true;
                        break;

                    case ScheduleType.Monthly:
                        SetMonthDates(backupSet.Schedules);
                        this.rbtnMonthly.Checked = true;
                        break;

                    case ScheduleType.Yearly:
                        SetMonthAndDates(backupSet.Schedules);
                        this.rbtnYearly.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the notification fields. A non-blank To address ticks chkSendNotification; a blank
        /// one leaves the box as it was rather than clearing it.
        /// </summary>
        private void SetBackupNotification(EBackupSet backupSet)
        {
            cmbEmailSender.Text = backupSet.Notification.SenderAddress;
            if (!string.IsNullOrWhiteSpace(backupSet.Notification.To))
            {
                this.chkSendNotification.Checked = true;
            }
            this.txtEmailTo.Text = backupSet.Notification.To;
            this.txtEmailCc.Text = backupSet.Notification.Cc;
            this.chkSendMailOnFailure.Checked = backupSet.Notification.SendOnFailure;
            this.chkSendmailWhenSuccess.Checked = backupSet.Notification.SendOnSuccess;
            // Selects the subject format by key. This depends on cmbSubjectPart3 having been bound
            // with ValueMember "Key" in SetData just before.
            this.cmbSubjectPart3.SelectedValue = backupSet.Notification.SubjectFormat;
        }

        /// <summary>
        /// Stages one Weekly entry for each of the seven DayOfWeek values, in enum order from
        /// Sunday to Saturday, whatever the stored list holds. A stored schedule is matched when
        /// its WeekDay equals the day's name, and only the first match is used. Days with no match
        /// get IsSelected false and null times. For example, stored "Monday" and "Friday" entries
        /// give seven entries, and only those two carry times and a selection. A null list returns
        /// without touching Weekly.
        /// </summary>
        private void SetWeekDays(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            
            Weekly = new List<ESchedule>();

            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                ESchedule schedule = (from sch in schedules
                                      where sch.WeekDay == day.ToString()
                                      select sch).FirstOrDefault();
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

        /// <summary>
        /// Stages exactly 31 Monthly entries, dates "1" through "31". Each copies the first stored
        /// schedule whose MonthDate text equals the date, and dates with no match stay unselected
        /// with null times. A null list leaves Monthly untouched.
        /// </summary>
        private void SetMonthDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;

            Monthly = new List<ESchedule>();
            // The row count is a fixed 31, whatever the current month, so stored schedules on
            // dates 29 to 31 always get rows.
            int daysInMonth = 31;
            for (int date = 1; date <= daysInMonth; date++)
            {
                ESchedule schedule = (from sch in schedules
                                      where sch.MonthDate == date.ToString()
                                      select sch).FirstOrDefault();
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
        /// Yearly is set to the stored list itself, not a copy, so changes made through Yearly also
        /// change backupSet.Schedules. A null list leaves Yearly untouched.
        /// </summary>
        private void SetMonthAndDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;
            Yearly = new List<ESchedule>();
            Yearly = schedules;
        }

        /// <summary>
        /// Saves the form's backup set and closes the form. Nothing happens when ValidateData
        /// returns false. The using block disposes the BAL.BackupSet once Save returns. If Save
        /// throws, DataUpdated is not set and the form stays open.
        /// </summary>
        private void Savedata()
        {
            if (!ValidateData()) return;
            this.Cursor = Cursors.WaitCursor;
            EBackupSet backupSet = GetData();
            using (BAL.BackupSet bll = new BAL.BackupSet())
            {
                bll.Save(backupSet);
            }
            DataUpdated = true;
            // ShowDiag is cleared before Close so that BackupSet_FormClosing lets the form close
            // without the exit question.
            this.ShowDiag = false;
            this.Close();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Makes every time cell in a row read-only when the row's tick box is clear, and editable
        /// when it is ticked. A row whose tick-box value is null is skipped, so its cells keep
        /// whatever read-only state they had.
        /// </summary>
        private void CheckReadOnlyColumn()
        {
            foreach (DataGridViewRow row in dgvScheduler.Rows)
            {
                if (row.Cells[clmnDayCheckBox.Index].Value == null) continue;

                bool bIsReadOnly = !(bool)row.Cells[clmnDayCheckBox.Index].Value;
                row.Cells[clmnTime1.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime2.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime3.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime4.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime5.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime6.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime7.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime8.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime9.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime10.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime11.Index].ReadOnly = bIsReadOnly;
                row.Cells[clmnTime12.Index].ReadOnly = bIsReadOnly;
            }
        }

        /// <summary>
        /// Sets up the form before it appears. ShowDiag starts true, so any close that does not go
        /// through Savedata asks for confirmation. KeyPreview lets the form's KeyDown see Escape
        /// before the focused control does.
        /// </summary>
        private void BackupSet_Load(object sender, EventArgs e)
        {
            try
            {
                this.btnBack.Visible = false;
                this.Text = Resources.BackupSetTitle;
                this.ShowDiag = true;
                this.KeyPreview = true;
                txtDescription.Select();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Record data is loaded here, on Shown, under a wait cursor. The finally block restores
        /// the cursor whether LoadData succeeds or fails, and a failure is logged and shown while
        /// the form stays open.
        /// </summary>
        private void BackupSet_Shown(object sender, EventArgs e)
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
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// While ShowDiag is true, only a Yes answer to the exit warning lets the form close; any
        /// other answer cancels. After Savedata clears ShowDiag, closing goes ahead without asking.
        /// </summary>
        private void BackupSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (this.ShowDiag)
                {
                    System.Windows.Forms.DialogResult dr = ShowQuestion(Resources.FormExitWarning);
                    switch (dr)
                    {
                        case System.Windows.Forms.DialogResult.Yes:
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
            catch (Win.Core.Exceptions.BusinessException ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                Zalviria.Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Escape closes the form through the normal Close path, so the FormClosing question still
        /// applies.
        /// </summary>
        private void BackupSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                    this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Steps tcBackupSet back by one tab page. A failure is logged and shown to the user.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                tcBackupSet.SelectedIndex--;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
    }
}
