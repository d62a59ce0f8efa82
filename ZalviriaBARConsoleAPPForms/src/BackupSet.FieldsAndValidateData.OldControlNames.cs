/*
 * Checks the backup set editor's form input before it is saved, and declares the form's controls,
 * its ID and its schedule lists. The constructor stores the backup set ID, and EditMode is derived
 * from it. ValidateData walks the inputs in a fixed order: General tab, then Source, Destination
 * and Notification, and finally the trigger schedule. It stops at the first failing rule. On
 * failure it shows a resource warning, usually brings the tab holding the bad input to the front,
 * focuses that control and returns false. The Source and Destination checks depend on which inner
 * tab is selected, so only that kind's inputs are checked.
 */
using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        /// <summary>
        /// Designer-declared controls; the tab controls and input fields below are the ones
        /// ValidateData reads and moves focus between.
        /// </summary>
        private System.Windows.Forms.SplitContainer scBackupSet;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnBack;
        /// <summary>
        /// Image lists for the source and destination tab controls; nothing in this partial reads
        /// them.
        /// </summary>
        private System.Windows.Forms.ImageList imlSource;
        /// <summary>
        /// File and folder picker dialogs, declared here for the browse links; they are not opened
        /// in this partial.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ImageList imlDestination;
        /// <summary>
        /// Top-level tab control; ValidateData sets its SelectedTab to tpGeneral, tpSource,
        /// tpDestination or tpNotification so a warning appears on the page that holds the field.
        /// </summary>
        private Win.Core.Controls.TabControlEx tcBackupSet;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.Panel pnlType;
        private System.Windows.Forms.Label lblDays;
        private System.Windows.Forms.NumericUpDown nudDeletionPeriod;
        private System.Windows.Forms.CheckBox chkAutoDelete;
        private System.Windows.Forms.ComboBox cmbEmailSender;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cmbExtensionType;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TabPage tpSource;
        private System.Windows.Forms.TabPage tpDestination;
        private System.Windows.Forms.TabPage tpTrigger;
        private System.Windows.Forms.Panel pnlScheduling;
        private System.Windows.Forms.Panel pnlSchedulePattern;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Schedule grid whose columns follow: a day check box, day and month-date text, month and
        /// day combo boxes, and twelve time columns.
        /// </summary>
        private Win.Core.Controls.GridViewEx dgvScheduler;
        private System.Windows.Forms.GroupBox grpSchedulePattern;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rbtnDaily;
        private System.Windows.Forms.RadioButton rbtnWeekly;
        private System.Windows.Forms.RadioButton rbtnYearly;
        private System.Windows.Forms.RadioButton rbtnMonthly;
        private System.Windows.Forms.GroupBox grpTriggerType;
        private System.Windows.Forms.RadioButton rbtnManual;
        private System.Windows.Forms.RadioButton rbtnAutomatic;
        private System.Windows.Forms.TabPage tpNotification;
        private System.Windows.Forms.Panel pnlEmail;
        private System.Windows.Forms.GroupBox grpEmail;
        private System.Windows.Forms.TextBox txtEmailTo;
        private System.Windows.Forms.GroupBox grpEmailOn;
        private System.Windows.Forms.CheckBox chkSendmailWhenSuccess;
        private System.Windows.Forms.CheckBox chkSendMailOnFailure;
        private System.Windows.Forms.Label lblEmailTo;
        private System.Windows.Forms.Label lblEmailCc;
        private System.Windows.Forms.TextBox txtEmailCc;
        private System.Windows.Forms.CheckBox chkSendNotification;
        /// <summary>
        /// Columns of dgvScheduler; the check-box, month and day columns are there alongside the
        /// time slots.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmnDayCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnMonthDate;
        private System.Windows.Forms.DataGridViewComboBoxColumn comboBoxclmnMonth;
        private System.Windows.Forms.DataGridViewComboBoxColumn comboBoxclmnDay;
        /// <summary>
        /// Twelve time-slot text columns, numbered 1 through 12, in the schedule grid.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime1;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime2;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime3;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime4;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime5;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime6;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime7;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime8;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime9;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime10;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime11;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnTime12;
        /// <summary>
        /// Inner source tab control; its selected page (file, folder, SQL Server or tpBusy) alone
        /// decides which source inputs ValidateData requires.
        /// </summary>
        private Win.Core.Controls.TabControlEx tcSource;
        private System.Windows.Forms.TabPage tpFile;
        private System.Windows.Forms.TabPage tpFolder;
        private System.Windows.Forms.TabPage tpSqlServer;
        private System.Windows.Forms.TabPage tpBusy;
        /// <summary>
        /// Inner destination tab control; its selected page (local, shared, Google Drive, FTP or
        /// email) decides which destination inputs are required.
        /// </summary>
        private Win.Core.Controls.TabControlEx tcDestination;
        private System.Windows.Forms.TabPage tpLocalDrive;
        private System.Windows.Forms.TabPage tpSharedDrive;
        private System.Windows.Forms.TabPage tpGoogleDrive;
        private System.Windows.Forms.LinkLabel linkFileBrowse;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.LinkLabel linkFolderBrowse;
        private System.Windows.Forms.TextBox txtFolderPath;
        private System.Windows.Forms.LinkLabel linkSqlBrowse;
        private System.Windows.Forms.TextBox txtDatabases;
        private System.Windows.Forms.LinkLabel linkCompanyBrowse;
        private System.Windows.Forms.LinkLabel linkDestinationPathLocal;
        private System.Windows.Forms.TextBox txtDestinationPathLocal;
        private System.Windows.Forms.TextBox txtDestinationPathShared;
        private System.Windows.Forms.LinkLabel linkDestinationPathShared;
        /// <summary>
        /// Server, user and password boxes for the shared-drive destination; all three are required
        /// when that tab is selected.
        /// </summary>
        private System.Windows.Forms.GroupBox grpNetworkAuthentication;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TabPage tpEmail;
        private System.Windows.Forms.TabPage tpFtpDrive;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtFTPPort;
        private System.Windows.Forms.TextBox txtFTPDirectory;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtFTPPassword;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtFTPUserName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtFTPServer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblDestinationEmail;
        private System.Windows.Forms.TextBox txtDestinationEmail;
        private System.Windows.Forms.CheckBox chkIncremental;
        private System.Windows.Forms.LinkLabel linkGoogleKey;
        private System.Windows.Forms.TextBox txtGoogleDriveKey;
        private System.Windows.Forms.TextBox txtGoogleDriveEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblSecurityKey;
        /// <summary>
        /// Grid of rows with code and name columns; when tpBusy is the selected source it must hold
        /// at least one row.
        /// </summary>
        private Win.Core.Controls.GridViewEx dgvBusyCompanies;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnCompCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnCompName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel linkTestShared;
        private System.Windows.Forms.LinkLabel linkAddEditSenderEmail;
        private System.Windows.Forms.GroupBox grpEmailSubject;
        private System.Windows.Forms.ComboBox cmbSubjectPart3;
        /// <summary>
        /// The three subject boxes; only cmbSubjectPart3 is validated, and only when notifications
        /// are on.
        /// </summary>
        private Win.Core.Controls.TextBoxEx txtSubjectPart1;
        private Win.Core.Controls.TextBoxEx txtSubjectPart2;
        private System.Windows.Forms.GroupBox grpEmailRecipient;
        /// <summary>
        /// Designer component container; it is null until InitializeComponent assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Passes the application title resource to FormBase, builds the controls, then stores id.
        /// An id of 0 or less puts the form in create mode, and any positive id puts it in edit
        /// mode, for example BackupSet(0) versus BackupSet(12).
        /// </summary>
        public BackupSet(long id)
            : base(Resources.ApplicationTitle)
        {
            // Controls must exist before anything else touches them, so InitializeComponent runs
            // first; setting ID itself touches no control.
            InitializeComponent();
            this.ID = id;
        }
        /// <summary>
        /// Backing field and private wrapper property; neither is read in this partial.
        /// </summary>
        private bool showDiag;
        private bool ShowDiag
        {
            get { return showDiag; }
            set { showDiag = value; }
        }
        /// <summary>
        /// Backing field for ID. It is set once in the constructor, and EditMode depends on it.
        /// </summary>
        private long id;
        private long ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// True only for a positive ID. It switches off the duplicate-description check in
        /// ValidateData.
        /// </summary>
        private bool EditMode
        {
            get { return this.ID > 0; }
        }

        /// <summary>
        /// One ESchedule list per pattern, matching the daily, weekly, monthly and yearly radio
        /// buttons. They start as null until assigned.
        /// </summary>
        private List<ESchedule> daily;
        private List<ESchedule> Daily
        {
            get { return this.daily; }
            set { this.daily = value; }
        }
        private List<ESchedule> weekly;
        private List<ESchedule> Weekly
        {
            get { return this.weekly; }
            set { this.weekly = value; }
        }
        private List<ESchedule> monthly;
        private List<ESchedule> Monthly
        {
            get { return this.monthly; }
            set { this.monthly = value; }
        }
        private List<ESchedule> yearly;
        private List<ESchedule> Yearly
        {
            get { return this.yearly; }
            set { this.yearly = value; }
        }

        /// <summary>
        /// Returns true only when every applicable rule passes. The checks run top to bottom and
        /// the first failure returns false, so the user sees one warning at a time. Most failures
        /// move tcBackupSet (and tcSource or tcDestination when needed) to the page of the
        /// offending control and focus it. When the trigger is automatic, the final answer comes
        /// from ValidateSchedule.
        /// </summary>
        private Boolean ValidateData()
        {
            // Description is required; a value of only spaces counts as missing.
            if (string.IsNullOrWhiteSpace(txtDescription.Text.Trim()))
            {
                ShowWarning(Resources.ValidationDescriptionIsNotSpecified);
                tcBackupSet.SelectedTab = tpGeneral;
                txtDescription.Focus();
                return false;
            }
            // The BAL object is disposed as soon as the uniqueness lookup finishes, before any
            // later check runs.
            using (BAL.BackupSet oSPBackupSet = new BAL.BackupSet())
            {
                var description = txtDescription.Text.Trim();
                // Only in create mode is the trimmed, lowercased description checked against
                // existing sets. For example, " Daily Docs " is looked up as "daily docs", and a
                // match stops validation with the original trimmed text in the warning.
                if (!EditMode)
                {
                    if (oSPBackupSet.IsDescriptionExist(description.ToLower()))
                    {
                        this.ShowWarning(string.Format(Resources.WarningDescExist, description));
                        tcBackupSet.SelectedTab = tpGeneral;
                        txtDescription.Focus();
                        return false;
                    }
                }
            }
            // An extension type must be picked from the list. Text typed into the combo box with
            // no SelectedItem fails this check.
            if (cmbExtensionType.SelectedItem == null || string.IsNullOrWhiteSpace(cmbExtensionType.Text))
            {
                ShowWarning(Resources.ValidationExtensionIsNotSpecified);
                tcBackupSet.SelectedTab = tpGeneral;
                cmbExtensionType.Focus();
                return false;
            }
            // With notifications on, a sender must be selected from the combo box and must not be
            // blank.
            if (chkSendNotification.Checked)
            {
                if (cmbEmailSender.SelectedItem == null || string.IsNullOrWhiteSpace(cmbEmailSender.Text))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcBackupSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();
                    return false;
                }
            }
            // Whenever the sender text is non-blank, it must be a valid address, even if
            // notifications are off.
            if (!string.IsNullOrWhiteSpace(cmbEmailSender.Text.Trim()))
            {
                if (!RegexUtility.IsValidEmail(cmbEmailSender.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationEmailNotValid);
                    tcBackupSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();
                    return false;
                }
            }
            // With auto-delete on, only a period of exactly zero is rejected. This warning does
            // not switch tabs or set focus.
            if (chkAutoDelete.Checked)
            {
                if (nudDeletionPeriod.Value == 0)
                {
                    ShowWarning(Resources.ValidationBackupDeleteOldFileDays);
                    return false;
                }
            }

            // Exactly one source branch runs, based on the selected inner tab. Inputs on
            // unselected source tabs are not checked.
            if (tcSource.SelectedTab == tpFile)
            {
                if (string.IsNullOrWhiteSpace(txtFilePath.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePathisNotSpecified);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFile;
                    txtFilePath.Focus();
                    return false;
                }
                // The file must exist right now; File.Exists returns false for a directory path or
                // a path the process cannot see.
                if (!File.Exists(txtFilePath.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePathNotExist);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFile;
                    txtFilePath.Focus();
                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpFolder)
            {
                if (string.IsNullOrWhiteSpace(txtFolderPath.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFolderPathisNotSpecified);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFolder;
                    txtFolderPath.Focus();
                    return false;
                }
                if (!Directory.Exists(txtFolderPath.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFolderPathNotExist);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFolder;
                    txtFolderPath.Focus();
                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpSqlServer)
            {
                if (string.IsNullOrWhiteSpace(txtDatabases.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationSqlDatabaseIsNotSpecified);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSqlServer;
                    txtDatabases.Focus();
                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpBusy)
            {
                // tpBusy needs at least one row in the grid; the contents of the rows are not
                // inspected.
                if (dgvBusyCompanies.Rows.Count <= 0)
                {
                    ShowWarning(Resources.ValidationBusyCompanyIsNotSpecified);
                    tcBackupSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpBusy;
                    dgvBusyCompanies.Focus();
                    return false;
                }
            }
            // Destination checks also follow the selected inner tab, so at most one branch runs.
            if (tcDestination.SelectedTab == tpLocalDrive)
            {
                if (string.IsNullOrWhiteSpace(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDrive;
                    txtDestinationPathLocal.Focus();
                    return false;
                }
                if (!Directory.Exists(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathNotExist);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDrive;
                    txtDestinationPathLocal.Focus();
                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpSharedDrive)
            {
                if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtDestinationPathShared.Focus();
                    return false;
                }
                // The shared path's existence is checked before the server, user and password
                // fields. A missing folder is therefore reported first even when the credentials
                // are blank.
                if (!Directory.Exists(txtDestinationPathShared.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathNotExist);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtDestinationPathShared.Focus();
                    return false;
                }
                // Server, user and password are each required. Like the other text checks, a value
                // of only spaces counts as empty.
                if (string.IsNullOrWhiteSpace(txtServer.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtServer.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtUser.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtUser.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtPassword.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDrive;
                    txtPassword.Focus();
                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpGoogleDrive)
            {
                // The Google Drive key only needs to be non-blank; its format is not checked.
                if (string.IsNullOrWhiteSpace(txtGoogleDriveKey.Text))
                {
                    ShowWarning(Resources.ValidationGoogleDrivekeyIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveKey.Focus();
                    return false;
                }
                // The trimmed Google Drive email must be present and pass
                // RegexUtility.IsValidEmail.
                var email = txtGoogleDriveEmail.Text.Trim();
                if (string.IsNullOrWhiteSpace(email))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveEmail.Focus();
                    return false;
                }
                if (!string.IsNullOrWhiteSpace(email))
                {
                    if (!RegexUtility.IsValidEmail(txtGoogleDriveEmail.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationEmailNotValid);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveEmail.Focus();
                        return false;
                    }
                }
            }
            else if (tcDestination.SelectedTab == tpFtpDrive)
            {
                if (string.IsNullOrWhiteSpace(txtFTPServer.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFTPServer.Focus();
                    return false;
                }
                // The FTP port is required and then must parse as an int: "21" passes, "21a" fails
                // with the not-valid warning.
                if (string.IsNullOrWhiteSpace(txtFTPPort.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPortIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFTPPort.Focus();
                    return false;
                }
                // The untrimmed text is parsed; int.TryParse with default styles accepts
                // surrounding spaces, so " 21 " also passes.
                if (!string.IsNullOrWhiteSpace(txtFTPPort.Text))
                {
                    int port = 0;
                    if (!int.TryParse(txtFTPPort.Text, out port))
                    {
                        ShowWarning(Resources.ValidationPortIsNotValid);
                        tcBackupSet.SelectedTab = tpDestination;
                        tcDestination.SelectedTab = tpFtpDrive;
                        txtFTPPort.Focus();
                        return false;
                    }
                }
                if (string.IsNullOrWhiteSpace(txtFTPUserName.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFTPUserName.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtFTPPassword.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFTPPassword.Focus();
                    return false;
                }
                // The FTP directory is the last required FTP field, after server, port, user and
                // password.
                if (string.IsNullOrWhiteSpace(txtFTPDirectory.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDirectoryIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpFtpDrive;
                    txtFTPDirectory.Focus();
                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpEmail)
            {
                // The email destination takes a comma-separated list and must not be blank.
                if (string.IsNullOrWhiteSpace(txtDestinationEmail.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcBackupSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpEmail;
                    txtDestinationEmail.Focus();
                    return false;
                }
                foreach (var email in txtDestinationEmail.Text.Trim().Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(email.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(email.Trim()))
                        {
                            ShowWarning(Resources.ValidationEmailNotValid);
                            tcBackupSet.SelectedTab = tpDestination;
                            tcDestination.SelectedTab = tpEmail;
                            txtDestinationEmail.Focus();
                            return false;
                        }
                    }
                }

            }
            // Notification checks run only when sending is enabled. They apply the same
            // comma-split rule to To (required) and Cc (optional).
            if (chkSendNotification.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtEmailTo.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcBackupSet.SelectedTab = tpNotification;
                    txtEmailTo.Focus();
                    return false;
                }
                foreach (var email in txtEmailTo.Text.Trim().Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(email.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(email.Trim()))
                        {
                            ShowWarning(Resources.ValidationEmailNotValid);
                            tcBackupSet.SelectedTab = tpNotification;
                            txtEmailTo.Focus();
                            return false;
                        }
                    }
                }
                // Cc may be empty. When it has text, each non-blank comma-separated entry must be
                // valid.
                if (!string.IsNullOrWhiteSpace(txtEmailCc.Text.Trim()))
                {
                    foreach (var email in txtEmailCc.Text.Trim().Split(','))
                    {
                        if (!string.IsNullOrWhiteSpace(email.Trim()))
                        {
                            if (!RegexUtility.IsValidEmail(email.Trim()))
                            {
                                ShowWarning(Resources.ValidationEmailNotValid);
                                tcBackupSet.SelectedTab = tpNotification;
                                txtEmailCc.Focus();
                                return false;
                            }
                        }
                    }
                }
                // A subject format must be selected in cmbSubjectPart3; the other two subject
                // parts are not checked here.
                if (cmbSubjectPart3.SelectedItem == null)
                {
                    ShowWarning(Resources.ValidationEmailSubjectFormatIsNotSpecified);
                    tcBackupSet.SelectedTab = tpNotification;
                    cmbSubjectPart3.Focus();
                    return false;
                }
            }
            // The schedule is checked last and only for an automatic trigger. ValidateSchedule's
            // result becomes this method's result.
            if (rbtnAutomatic.Checked)
            {
                return this.ValidateSchedule();
            }
            // Manual trigger with all earlier checks passed means the data is valid.
            return true;
        }

    }
}
