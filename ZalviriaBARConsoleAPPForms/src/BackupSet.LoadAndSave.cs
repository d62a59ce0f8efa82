/*
 * Moves a backup set between the form's controls and the EBackupSet entity used by the
 * BackupSetBAL layer. On Shown, LoadData fills the lookup combo boxes and either loads the stored
 * set by ID or uses a new empty one. It then passes the set to SetData, which hands source,
 * destination, scheduling and notification to their own Set methods. The scheduling Set methods
 * only rebuild the form's Daily, Weekly, Monthly and Yearly lists. GetBackupScheduling works the
 * other way and reads the scheduler grid directly into ESchedule entries. SaveData validates,
 * gathers the form through GetData, saves, marks the form updated and closes it.
 */
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Console.BAL;
using BackupSetBAL = Zalviria.BAR.Console.BAL.BackupSet;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        /// <summary>
        /// Builds the schedule entries from dgvScheduler according to which frequency radio button
        /// is checked, testing Daily, Weekly, Monthly and Yearly in that order. Every time column
        /// is read the same way: a null cell becomes an empty string, and any other value becomes
        /// its ToString text. If no frequency button is checked, the list comes back empty.
        /// </summary>
        List<ESchedule> GetBackupScheduling()
        {
            List<ESchedule> schedules = new List<ESchedule>();
            ESchedule objSch = null;

            // Daily uses only the first grid row, so at most one entry is produced. Both WeekDay
            // and MonthDate are blank because a daily run has no day key.
            if (rbtnDaily.Checked)  // Daily
            {
                objSch = new ESchedule();
                // With an empty grid the daily branch adds nothing, and the result is an empty
                // list.
                if (dgvScheduler.Rows.Count > 0)
                {
                    objSch.WeekDay = string.Empty;
                    objSch.MonthDate = string.Empty;
                    objSch.Time1 = dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value.ToString();
                    objSch.Time2 = dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value.ToString();
                    objSch.Time3 = dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime3.Name].Value.ToString();
                    objSch.Time4 = dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime4.Name].Value.ToString();
                    objSch.Time5 = dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime5.Name].Value.ToString();
                    objSch.Time6 = dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime6.Name].Value.ToString();
                    objSch.Time7 = dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime7.Name].Value.ToString();
                    objSch.Time8 = dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime8.Name].Value.ToString();
                    objSch.Time9 = dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime9.Name].Value.ToString();
                    objSch.Time10 = dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime10.Name].Value.ToString();
                    objSch.Time11 = dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime11.Name].Value.ToString();
                    objSch.Time12 = dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value == null ? string.Empty : dgvScheduler.Rows[0].Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(objSch);
                }
            }
            else if (rbtnWeekly.Checked) // Weekly
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    // Column 0 holds the row's check box. A null value means the box was never
                    // set, and the row is skipped instead of being cast to bool.
                    if (row.Cells[0].Value == null) continue;

                    // Only ticked days become entries. For example, if Monday and Friday are
                    // ticked, the method returns two entries whose WeekDay is the text of the
                    // clmnDay cell.
                    if ((bool)row.Cells[0].Value)
                    {
                        objSch = new ESchedule();
                        objSch.MonthDate = string.Empty;
                        // Unlike the time cells, the day cell is not checked for null. It is
                        // expected to hold a value on every ticked row.
                        objSch.WeekDay = row.Cells[clmnDay.Name].Value.ToString();
                        objSch.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                        objSch.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                        objSch.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                        objSch.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                        objSch.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                        objSch.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                        objSch.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                        objSch.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                        objSch.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                        objSch.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                        objSch.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                        objSch.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                        schedules.Add(objSch);
                    }
                }
            }
            else if (rbtnMonthly.Checked) // Monthly
            {
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    // The monthly branch uses the same check box rule as the weekly one, but keys
                    // each entry by the clmnMonthDate cell instead of the day name.
                    if (row.Cells[0].Value == null) continue;

                    if ((bool)row.Cells[0].Value)
                    {
                        objSch = new ESchedule();
                        objSch.WeekDay = string.Empty;
                        // WeekDay is cleared and MonthDate carries the date text. This is the
                        // field that SetMonthDates later matches against "1" to "31".
                        objSch.MonthDate = row.Cells[clmnMonthDate.Name].Value.ToString();
                        objSch.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                        objSch.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                        objSch.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                        objSch.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                        objSch.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                        objSch.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                        objSch.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                        objSch.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                        objSch.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                        objSch.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                        objSch.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                        objSch.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                        schedules.Add(objSch);
                    }
                }
            }
            else if (rbtnYearly.Checked) // Yearly
            {
                // The yearly branch has no check box test: every row except the last one in the
                // grid becomes an entry.
                foreach (DataGridViewRow row in dgvScheduler.Rows)
                {
                    // Skips the final row by position. With four rows, indexes 0 to 2 are read and
                    // index 3 is left out.
                    if (row.Index == dgvScheduler.Rows.Count - 1) continue;

                    objSch = new ESchedule();
                    objSch.WeekDay = string.Empty;
                    // Yearly is the only branch that sets Month. Both the month and day combo
                    // cells must hold values, because they are converted with ToString without a
                    // null check.
                    objSch.Month = row.Cells[comboBoxclmnMonth.Name].Value.ToString();
                    objSch.MonthDate = row.Cells[comboBoxclmnDay.Name].Value.ToString();
                    objSch.Time1 = row.Cells[clmnTime1.Name].Value == null ? string.Empty : row.Cells[clmnTime1.Name].Value.ToString();
                    objSch.Time2 = row.Cells[clmnTime2.Name].Value == null ? string.Empty : row.Cells[clmnTime2.Name].Value.ToString();
                    objSch.Time3 = row.Cells[clmnTime3.Name].Value == null ? string.Empty : row.Cells[clmnTime3.Name].Value.ToString();
                    objSch.Time4 = row.Cells[clmnTime4.Name].Value == null ? string.Empty : row.Cells[clmnTime4.Name].Value.ToString();
                    objSch.Time5 = row.Cells[clmnTime5.Name].Value == null ? string.Empty : row.Cells[clmnTime5.Name].Value.ToString();
                    objSch.Time6 = row.Cells[clmnTime6.Name].Value == null ? string.Empty : row.Cells[clmnTime6.Name].Value.ToString();
                    objSch.Time7 = row.Cells[clmnTime7.Name].Value == null ? string.Empty : row.Cells[clmnTime7.Name].Value.ToString();
                    objSch.Time8 = row.Cells[clmnTime8.Name].Value == null ? string.Empty : row.Cells[clmnTime8.Name].Value.ToString();
                    objSch.Time9 = row.Cells[clmnTime9.Name].Value == null ? string.Empty : row.Cells[clmnTime9.Name].Value.ToString();
                    objSch.Time10 = row.Cells[clmnTime10.Name].Value == null ? string.Empty : row.Cells[clmnTime10.Name].Value.ToString();
                    objSch.Time11 = row.Cells[clmnTime11.Name].Value == null ? string.Empty : row.Cells[clmnTime11.Name].Value.ToString();
                    objSch.Time12 = row.Cells[clmnTime12.Name].Value == null ? string.Empty : row.Cells[clmnTime12.Name].Value.ToString();
                    schedules.Add(objSch);
                }
            }

            return schedules;
        }

        /// <summary>
        /// Binds the extension, file structure and email sender combo boxes, then fills the form
        /// either from the stored set or from a new default one.
        /// </summary>
        void LoadData()
        {
            BackupSetBAL objBAL = new BackupSetBAL();
            // Each bound list is shown by its "Value" and selected by its "Key". This is why
            // SetBackupDestination and SetBackupNotification can later pick items through
            // SelectedValue.
            cmbExtensionType.DataSource = objBAL.BackupExtensionType;
            cmbExtensionType.DisplayMember = "Value";
            cmbExtensionType.ValueMember = "Key";
            // Setting SelectedIndex to 0 requires the bound list to hold at least one item. On an
            // empty list the combo box throws.
            cmbExtensionType.SelectedIndex = 0;
            
            cmbLocalDriveFileStructure.DataSource = objBAL.ListBackupFileStructureType;
            cmbLocalDriveFileStructure.DisplayMember = "Value";
            cmbLocalDriveFileStructure.ValueMember = "Key";
            cmbLocalDriveFileStructure.SelectedIndex = 0;

            cmbSharedDriveFileStructure.DataSource = objBAL.ListBackupFileStructureType;
            cmbSharedDriveFileStructure.DisplayMember = "Value";
            cmbSharedDriveFileStructure.ValueMember = "Key";
            cmbSharedDriveFileStructure.SelectedIndex = 0;

            cmbGoogleDriveFileStructure.DataSource = objBAL.ListBackupFileStructureType;
            cmbGoogleDriveFileStructure.DisplayMember = "Value";
            cmbGoogleDriveFileStructure.ValueMember = "Key";
            cmbGoogleDriveFileStructure.SelectedIndex = 0;

            cmbFtpDriveFileStructure.DataSource = objBAL.ListBackupFileStructureType;
            cmbFtpDriveFileStructure.DisplayMember = "Value";
            cmbFtpDriveFileStructure.ValueMember = "Key";
            cmbFtpDriveFileStructure.SelectedIndex = 0;

            // load smtp settings
            SmtpConfiguration obj = new SmtpConfiguration();
            // The SMTP configurations become the sender list, shown by their Email property. No
            // ValueMember is set, so later code selects a sender by its displayed text.
            List<ESmtpConfiguration> listSmtp = obj.List();
            cmbEmailSender.DataSource = listSmtp;
            cmbEmailSender.DisplayMember = "Email";
            cmbEmailSender.Refresh();

            // A positive ID means an existing set is loaded through the BAL. Zero or a negative ID
            // runs SetData on a fresh EBackupSet, so the controls get that entity's defaults.
            if (ID > 0)
            {
                EBackupSet backupSet = objBAL.Load(ID);
                SetData(backupSet);
            }
            else
            {
                EBackupSet backupSet = new EBackupSet();
                SetData(backupSet);
            }
        }

        /// <summary>
        /// Copies an EBackupSet into the controls. Any null section (Source, Destination,
        /// Schedules, Notification) is replaced on the entity itself with a new empty object, so
        /// the Set helpers can read it without null checks.
        /// </summary>
        void SetData(EBackupSet backupSet)
        {
            grpEmail.Enabled = false;
            chkEnabled.Checked = true;
            txtDescription.Text = backupSet.Name;
            chkEnabled.Checked = backupSet.Enabled;
            // The extension combo is chosen by its displayed text, which must equal the enum
            // member name of backupSet.Extension. If the value is not a defined FileExtension
            // member, GetName returns null.
            cmbExtensionType.Text = Enum.GetName(typeof(FileExtension), backupSet.Extension);
            chkAutoDelete.Checked = backupSet.AutoDelete;
            chkAutoShutdown.Checked = backupSet.AutoShutdown;
            // The deletion period field is enabled only when auto delete is on.
            nudDeletionPeriod.Enabled = backupSet.AutoDelete;
            // Assigning the value throws if the converted period is outside nudDeletionPeriod's
            // Minimum to Maximum range.
            nudDeletionPeriod.Value = Convert.ToDecimal(backupSet.DeletionPeriod);

            // Source
            if (backupSet.Source == null) backupSet.Source = new EBackupSource();
            SetBackupSource(backupSet);

            // Destination
            if (backupSet.Destination == null) backupSet.Destination = new EBackupDestination();
            SetBackupDestination(backupSet);
            // The FTP port text is written again here whatever the destination type is. A set with
            // another destination therefore still shows its stored port value, which may be empty.
            txtFtpDrivePort.Text = backupSet.Destination.FTPPort;


            // Scheduling
            if (backupSet.Schedules == null)
            {
                // A set with no schedules starts as automatic and daily. The empty list is stored
                // on the entity, not just used locally.
                backupSet.Schedules = new List<ESchedule>();
                rbtnAutomatic.Checked = true;
                rbtnDaily.Checked = true;
            }
            else
            {
                SetBackupScheduling(backupSet);
            }

            // Notification
            BackupSetBAL backupBAL = new BackupSetBAL();
            // The subject format combo is bound here and not in LoadData, so it is rebound on
            // every SetData call. It must be bound before SetBackupNotification selects its value.
            cmbSubjectPart3.DataSource = backupBAL.EmailSubjectType;
            cmbSubjectPart3.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cmbSubjectPart3.AutoCompleteSource = AutoCompleteSource.ListItems;
            cmbSubjectPart3.DisplayMember = "Value";
            cmbSubjectPart3.ValueMember = "Key";
            cmbSubjectPart3.SelectedIndex = 0;
            if (backupSet.Notification == null) backupSet.Notification = new ENotification();
            SetBackupNotification(backupSet);
        }

        /// <summary>
        /// Chooses the source tab that matches SourceType and fills its fields. A type not listed
        /// in the switch leaves the tabs and fields unchanged.
        /// </summary>
        void SetBackupSource(EBackupSet backupSet)
        {
            switch (backupSet.Source.SourceType)
            {
                case BackupSource.Busy:
                    tcSource.SelectedTab = tpFinance;
                    // Busy company data is only restored when both the code list and the name list
                    // are non-blank. Otherwise the grid and both tags stay untouched.
                    if (!string.IsNullOrWhiteSpace(backupSet.Source.CompanyCodes) && !string.IsNullOrWhiteSpace(backupSet.Source.CompanyNames))
                    {
                        // Assign grid
                        string[] companyCodes = backupSet.Source.CompanyCodes.Split(';');
                        string[] companyNames = backupSet.Source.CompanyNames.Split(';');

                        // Split always returns at least one element, so this test passes whenever
                        // the strings are non-blank.
                        if (companyCodes.Length > 0 && companyNames.Length > 0)
                        {
                            int rowcount = companyCodes.Length;
                            // A trailing separator produces an empty last element that is dropped.
                            // For example, "A1;B2;" splits into three parts, rowcount falls from 3
                            // to 2, and two grid rows are added.
                            if (string.IsNullOrWhiteSpace(companyCodes[rowcount - 1])) // If last entry is empty
                            {
                                rowcount -= 1;
                            }
                            // Rows are added and then filled from index 0. Codes and names are
                            // paired by position, so the i-th code goes beside the i-th name.
                            dgvBusyCompanies.Rows.Add(rowcount);
                            dgvBusyCompanies.Update();
                            for (int i = 0; i < rowcount; i++)
                            {
                                DataGridViewRow row = dgvBusyCompanies.Rows[i];
                                row.Cells[clmnCompCode.Name].Value = companyCodes[i];
                                row.Cells[clmnCompName.Name].Value = companyNames[i];
                            }
                            dgvBusyCompanies.Refresh();
                        }

                        // Assign link tag
                        linkCompanyBrowse.Tag = backupSet.Source.CompanyNames;

                        // Assign grid tag
                        if (backupSet.Source.DataSourceType == DataSourceType.Access)
                        {
                            // The grid Tag stores the data source type name and its location
                            // joined by a comma. For Access the location is the data directory,
                            // and for other types it is the connection string.
                            dgvBusyCompanies.Tag = backupSet.Source.DataSourceType.ToString() + "," + backupSet.Source.AccessDataDirectory;
                        }
                        else // database connection string
                        {
                            dgvBusyCompanies.Tag = backupSet.Source.DataSourceType.ToString() + "," + backupSet.Source.ConnectionString;
                        }
                    }
                    break;
                case BackupSource.File:
                    tcSource.SelectedTab = tpFile;
                    txtFilePath.Text = backupSet.Source.SourcePath;
                    break;
                case BackupSource.Folder:
                    tcSource.SelectedTab = tpFolder;
                    txtFolderPath.Text = backupSet.Source.SourcePath;
                    break;
                case BackupSource.SqlServer:
                    // The database text box is made editable only long enough to set its text, and
                    // is then locked again. The connection string is kept in its Tag.
                    txtDatabases.ReadOnly = false;
                    tcSource.SelectedTab = tpSqlServer;
                    txtDatabases.Text = backupSet.Source.SQLDataBases;
                    txtDatabases.Tag = backupSet.Source.ConnectionString;
                    chkIncremental.Checked = backupSet.Source.IncrementalBackup;
                    txtDatabases.ReadOnly = true;
                    break;
            }
        }

        /// <summary>
        /// Chooses the destination tab that matches DestinationType and copies that destination's
        /// fields. The File Structure combos are selected by Key through SelectedValue.
        /// </summary>
        void SetBackupDestination(EBackupSet backupSet)
        {
            switch (backupSet.Destination.DestinationType)
            {
                case BackupDestination.Local:
                    tcDestination.SelectedTab = tpLocalDrive;
                    txtLocalDriveDestinationPath.Text = backupSet.Destination.DestinationPath;
                    // SelectedValue only selects an item when FileStructure matches a Key in the
                    // bound list.
                    cmbLocalDriveFileStructure.SelectedValue = backupSet.Destination.FileStructure;
                    break;
                case BackupDestination.Shared:
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtSharedDriveDestinationPath.Text = backupSet.Destination.DestinationPath;
                    txtSharedServer.Text = backupSet.Destination.SharedDriveServer;
                    txtSharedUsername.Text = backupSet.Destination.SharedDriveUsername;
                    txtSharedPassword.Text = backupSet.Destination.SharedDrivePassword;
                    cmbSharedDriveFileStructure.SelectedValue = backupSet.Destination.FileStructure;
                    break;
                case BackupDestination.Google:
                    tcDestination.SelectedTab = tpGoogleDrive;
                    // The security key box is unlocked only to set its text, then made read-only
                    // again.
                    txtGoogleDriveSecurityKey.ReadOnly = false;
                    txtGoogleDriveSecurityKey.Text = backupSet.Destination.GoogleDriveSecurityKey;
                    txtGoogleDriveEmail.Text = backupSet.Destination.GoogleDriveEmailAddress;
                    txtGoogleDriveSecurityKey.ReadOnly = true;
                    txtGoogleDriveFolder.Text = backupSet.Destination.GoogleDriveFolder;
                    cmbGoogleDriveFileStructure.SelectedValue = backupSet.Destination.FileStructure;
                    break;
                case BackupDestination.FTP:
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFtpDriveServer.Text = backupSet.Destination.FTPServer;
                    txtFtpDriveUsername.Text = backupSet.Destination.FTPUsername;
                    txtFtpDrivePassword.Text = backupSet.Destination.FTPPassword;
                    txtFtpDrivePort.Text = backupSet.Destination.FTPPort;
                    txtFtpDriveFolder.Text = backupSet.Destination.FTPFolder;
                    cmbFtpDriveFileStructure.SelectedValue = backupSet.Destination.FileStructure;
                    break;
                case BackupDestination.Email:
                    tcDestination.SelectedTab = tpEmail;
                    // The email sender is chosen by display text, which matches against the Email
                    // members bound in LoadData.
                    cmbEmailSender.Text = backupSet.Destination.EmailFrom;
                    txtEmailDestination.Text = backupSet.Destination.EmailID;
                    break;
            }
        }

        /// <summary>
        /// Restores the trigger and frequency. A manual trigger only checks rbtnManual and does not
        /// touch any schedule list or frequency button.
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
                        // Unchecking first makes the later assignment of true a real change, so a
                        // CheckedChanged handler runs even if Daily was already checked. Setting
                        // Checked to its current value raises no event.
                        rbtnDaily.Checked = false;
                        foreach (ESchedule objSch in backupSet.Schedules)
                        {
                            // Daily is created anew on each pass. After the loop it holds one
                            // entry, copied from the last stored schedule. Only the twelve times
                            // are copied; WeekDay and MonthDate stay unset.
                            Daily = new List<ESchedule>();
                            Daily.Add(new ESchedule() { Time1 = objSch.Time1, Time2 = objSch.Time2, Time3 = objSch.Time3, Time4 = objSch.Time4, Time5 = objSch.Time5, Time6 = objSch.Time6, Time7 = objSch.Time7, Time8 = objSch.Time8, Time9 = objSch.Time9, Time10 = objSch.Time10, Time11 = objSch.Time11, Time12 = objSch.Time12 });
                        }
                        rbtnDaily.Checked = true;
                        break;
                    case ScheduleType.Weekly:
                        // Each frequency list is filled before its radio button is checked. Any
                        // handler reacting to the button therefore sees the restored list.
                        SetWeekDays(backupSet.Schedules);
                        rbtnWeekly.Checked = true;
                        break;
                    case ScheduleType.Monthly:
                        SetMonthDates(backupSet.Schedules);
                        rbtnMonthly.Checked = true;
                        break;
                    case ScheduleType.Yearly:
                        SetMonthAndDates(backupSet.Schedules);
                        rbtnYearly.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the notification settings. The send-notification box is only ticked when a To
        /// address is present and is never cleared here.
        /// </summary>
        private void SetBackupNotification(EBackupSet backupSet)
        {
            cmbEmailSender.Text = backupSet.Notification.SenderAddress;
            if (!string.IsNullOrWhiteSpace(backupSet.Notification.To))
            {
                chkSendNotification.Checked = true;
            }
            txtEmailTo.Text = backupSet.Notification.To;
            txtEmailCc.Text = backupSet.Notification.Cc;
            chkSendMailOnFailure.Checked = backupSet.Notification.SendOnFailure;
            chkSendmailWhenSuccess.Checked = backupSet.Notification.SendOnSuccess;
            // The subject format is selected by Key, so it must match a Key of EmailSubjectType.
            cmbSubjectPart3.SelectedValue = backupSet.Notification.SubjectFormat;
        }

        /// <summary>
        /// Rebuilds Weekly as exactly seven entries, one per DayOfWeek in enum order from Sunday to
        /// Saturday. Each entry takes its selection and times from the stored schedule for that
        /// day.
        /// </summary>
        void SetWeekDays(List<ESchedule> schedules)
        {
            if (schedules == null) return;

            Weekly = new List<ESchedule>();
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // Matching compares WeekDay with the English enum name, such as "Monday". If
                // several stored entries share a day, the first one wins.
                ESchedule objSch = schedules.Where(x => x.WeekDay == day.ToString()).FirstOrDefault();
                // A day with no stored schedule gets IsSelected false and null times. Each entry's
                // WeekDay is always set to the enum name.
                Weekly.Add(new ESchedule() { IsSelected = objSch == null ? false : objSch.IsSelected, Time1 = objSch == null ? null : objSch.Time1, Time2 = objSch == null ? null : objSch.Time2, Time3 = objSch == null ? null : objSch.Time3, Time4 = objSch == null ? null : objSch.Time4, Time5 = objSch == null ? null : objSch.Time5, Time6 = objSch == null ? null : objSch.Time6, Time7 = objSch == null ? null : objSch.Time7, Time8 = objSch == null ? null : objSch.Time8, Time9 = objSch == null ? null : objSch.Time9, Time10 = objSch == null ? null : objSch.Time10, Time11 = objSch == null ? null : objSch.Time11, Time12 = objSch == null ? null : objSch.Time12, WeekDay = day.ToString() });
            }
        }

        /// <summary>
        /// Builds one entry for each date from 1 to 31, so stored dates 29 to 31 keep their entry
        /// in every month.
        /// </summary>
        void SetMonthDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;

            Monthly = new List<ESchedule>();
            int noOfDays = 31;
            for (int date = 1; date <= noOfDays; date++)
            {
                // Dates are matched as plain text. A stored MonthDate of "5" matches date 5, but
                // "05" would not and would leave that date unselected.
                ESchedule objSch = schedules.Where(x => x.MonthDate == date.ToString()).FirstOrDefault();
                // Dates with no stored entry get IsSelected false and null times. MonthDate is
                // always the date number as text.
                Monthly.Add(new ESchedule() { IsSelected = objSch == null ? false : objSch.IsSelected, Time1 = objSch == null ? null : objSch.Time1, Time2 = objSch == null ? null : objSch.Time2, Time3 = objSch == null ? null : objSch.Time3, Time4 = objSch == null ? null : objSch.Time4, Time5 = objSch == null ? null : objSch.Time5, Time6 = objSch == null ? null : objSch.Time6, Time7 = objSch == null ? null : objSch.Time7, Time8 = objSch == null ? null : objSch.Time8, Time9 = objSch == null ? null : objSch.Time9, Time10 = objSch == null ? null : objSch.Time10, Time11 = objSch == null ? null : objSch.Time11, Time12 = objSch == null ? null : objSch.Time12, MonthDate = date.ToString() });
            }
        }

        /// <summary>
        /// Unlike the weekly and monthly builders, this one does not pad or reorder. Yearly ends up
        /// referring to the very list passed in.
        /// </summary>
        void SetMonthAndDates(List<ESchedule> schedules)
        {
            if (schedules == null) return;

            Yearly = new List<ESchedule>();
            Yearly = schedules;
        }

        /// <summary>
        /// Saving only happens after ValidateData succeeds. GetData gathers the whole form into an
        /// EBackupSet.
        /// </summary>
        void SaveData()
        {
            if (!ValidateData()) return;

            this.Cursor = Cursors.WaitCursor;
            EBackupSet objEBackupSet = GetData();
            // The BAL object is disposed by the using block once Save returns.
            using (BackupSetBAL objBackupSetBAL = new BackupSetBAL())
            {
                objBackupSetBAL.Save(objEBackupSet);
            }
            // The flags are set before Close so the closing code sees the set as saved and not
            // dirty. If Save throws, these lines are skipped and the form stays open with the wait
            // cursor.
            DataUpdated = true;
            IsDirty = false;
            Close();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Locks or unlocks all twelve time cells of each scheduler row to match the row's day
        /// check box. Unticked rows become read-only, and rows whose box is null are left as they
        /// are.
        /// </summary>
        void CheckReadOnlyColumn()
        {
            foreach (DataGridViewRow row in dgvScheduler.Rows)
            {
                if (row.Cells[clmnDayCheckBox.Index].Value == null) continue;

                // The lock state is the inverse of the tick. For example, a ticked row gives
                // false, which makes its times editable.
                bool value = !(bool)row.Cells[clmnDayCheckBox.Index].Value;
                row.Cells[clmnTime1.Index].ReadOnly = value;
                row.Cells[clmnTime2.Index].ReadOnly = value;
                row.Cells[clmnTime3.Index].ReadOnly = value;
                row.Cells[clmnTime4.Index].ReadOnly = value;
                row.Cells[clmnTime5.Index].ReadOnly = value;
                row.Cells[clmnTime6.Index].ReadOnly = value;
                row.Cells[clmnTime7.Index].ReadOnly = value;
                row.Cells[clmnTime8.Index].ReadOnly = value;
                row.Cells[clmnTime9.Index].ReadOnly = value;
                row.Cells[clmnTime10.Index].ReadOnly = value;
                row.Cells[clmnTime11.Index].ReadOnly = value;
                row.Cells[clmnTime12.Index].ReadOnly = value;
            }
        }

        /// <summary>
        /// Starts killPopupWorker with a 1000 ms interval. It needs the instance assigned in
        /// BackupSet_Load.
        /// </summary>
        void StartWorker()
        {
            killPopupWorker.Interval = 1000;
            killPopupWorker.Start();
        }

        /// <summary>
        /// Stops and disposes the worker.
        /// </summary>
        void StopWorker()
        {
            killPopupWorker.Stop();
            killPopupWorker.Dispose();
        }

        /// <summary>
        /// Sets the form up before it is shown: title, key preview, and the worker instance used
        /// later by StartWorker. Any exception is logged and shown instead of being thrown.
        /// </summary>
        private void BackupSet_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Resources.BackupSetTitle;
                this.KeyPreview = true;

                #region Initialization

                // The form starts marked dirty. SaveData clears this flag after a successful save.
                IsDirty = true;
                btnBack.Visible = false;
                killPopupWorker = KillPopupBackgroundProcess.Instance;
                txtDescription.Select();

                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Runs after Load, which is why killPopupWorker is already assigned when StartWorker uses
        /// it. If LoadData throws, the worker is never started. The cursor is restored in every
        /// case.
        /// </summary>
        private void BackupSet_Shown(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                LoadData();
                StartWorker();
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
    }
}
