/*
 * Checks the inputs of a backup-set form before it is saved: the General, Source, Destination,
 * Notification and Trigger tabs. ValidateData runs its checks in tab order and stops at the first
 * failure. On a failure it shows a warning, brings the offending tab (and inner tab) forward,
 * focuses the bad field and returns false. The Source and Destination checks apply only to
 * whichever inner page of tcSource or tcDestination is selected; the other pages are ignored. The
 * constructor stores the set's ID. EditMode derives from that ID and controls whether the
 * description must be unique. An automatic trigger hands the final answer to ValidateSchedule.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls;
using Zalviria.BAR.Console.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.BAR.Console.BAL;
using System.IO;
using Zalviria.Win.Core.Workers;
using Zalviria.BAR.Common;
using ESchedule = Zalviria.BAR.Common.Entities.ESchedule;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class BackupSet : FormBase
    {
        /// <summary>
        /// These controls are created and arranged by InitializeComponent. The outer tab control
        /// tcBackupSet holds the General, Source, Destination, Trigger and Notification pages.
        /// tcSource and tcDestination each hold one page per kind of source or destination.
        /// </summary>
        private SplitContainer scBackupSet;
        private Button btnNext;
        private Button btnBack;
        private ImageList imlSource;
        private OpenFileDialog openFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        private ImageList imlDestination;
        private TabControlEx tcBackupSet;
        private TabPage tpGeneral;
        private Panel pnlType;
        private Label lblDays;
        private NumericUpDown nudDeletionPeriod;
        private CheckBox chkAutoDelete;
        private ComboBox cmbEmailSender;
        private Label label15;
        private ComboBox cmbExtensionType;
        private CheckBox chkEnabled;
        private TextBox txtDescription;
        private Label lblName;
        private TabPage tpSource;
        private TabPage tpDestination;
        private TabPage tpTrigger;
        private Panel pnlScheduling;
        private Panel pnlSchedulePattern;
        private Panel panel4;
        /// <summary>
        /// Grid used on the Trigger tab. Its columns are declared below: a day checkbox, day, month
        /// date, month and day combo columns, and twelve time columns.
        /// </summary>
        private GridViewEx dgvScheduler;
        private GroupBox grpSchedulePattern;
        private Panel panel3;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton rbtnDaily;
        private RadioButton rbtnWeekly;
        private RadioButton rbtnYearly;
        private RadioButton rbtnMonthly;
        private GroupBox grpTriggerType;
        private RadioButton rbtnManual;
        private RadioButton rbtnAutomatic;
        private TabPage tpNotification;
        private Panel pnlEmail;
        private GroupBox grpEmail;
        private TextBox txtEmailTo;
        private GroupBox grpEmailOn;
        private CheckBox chkSendmailWhenSuccess;
        private CheckBox chkSendMailOnFailure;
        private Label lblEmailTo;
        private Label lblEmailCc;
        private TextBox txtEmailCc;
        private CheckBox chkSendNotification;
        private DataGridViewCheckBoxColumn clmnDayCheckBox;
        private DataGridViewTextBoxColumn clmnDay;
        private DataGridViewTextBoxColumn clmnMonthDate;
        private DataGridViewComboBoxColumn comboBoxclmnMonth;
        private DataGridViewComboBoxColumn comboBoxclmnDay;
        private DataGridViewTextBoxColumn clmnTime1;
        private DataGridViewTextBoxColumn clmnTime2;
        private DataGridViewTextBoxColumn clmnTime3;
        private DataGridViewTextBoxColumn clmnTime4;
        private DataGridViewTextBoxColumn clmnTime5;
        private DataGridViewTextBoxColumn clmnTime6;
        private DataGridViewTextBoxColumn clmnTime7;
        private DataGridViewTextBoxColumn clmnTime8;
        private DataGridViewTextBoxColumn clmnTime9;
        private DataGridViewTextBoxColumn clmnTime10;
        private DataGridViewTextBoxColumn clmnTime11;
        private DataGridViewTextBoxColumn clmnTime12;
        private TabControlEx tcSource;
        private TabPage tpFile;
        private TabPage tpFolder;
        private TabPage tpSqlServer;
        private TabPage tpFinance;
        private TabControlEx tcDestination;
        private TabPage tpLocalDrive;
        private TabPage tpSharedDrive;
        private TabPage tpGoogleDrive;
        private LinkLabel linkFileBrowse;
        private TextBox txtFilePath;
        private LinkLabel linkFolderBrowse;
        private TextBox txtFolderPath;
        private LinkLabel linkSqlServerBrowse;
        private TextBox txtDatabases;
        private LinkLabel linkCompanyBrowse;
        private LinkLabel linkLocalDrive;
        private TextBox txtLocalDriveDestinationPath;
        private TextBox txtSharedDriveDestinationPath;
        private LinkLabel linkSharedDrive;
        private GroupBox grpSharedDriveAuthentication;
        private TextBox txtSharedPassword;
        private TextBox txtSharedUsername;
        private TextBox txtSharedServer;
        private Label lblSharedPassword;
        private Label lblSharedUsername;
        private Label lblSharedServer;
        private TabPage tpEmail;
        private TabPage tpFtpDrive;
        private Label lblFtpDrivePort;
        private TextBox txtFtpDrivePort;
        private TextBox txtFtpDriveFolder;
        private Label lblFtpDriveFolder;
        private TextBox txtFtpDrivePassword;
        private Label lblFtpDrivePassword;
        private TextBox txtFtpDriveUsername;
        private Label lblFtpDriveUsername;
        private TextBox txtFtpDriveServer;
        private Label lblFtpDriveServer;
        private Label lblEmailDestination;
        private TextBox txtEmailDestination;
        private CheckBox chkIncremental;
        private LinkLabel linkGoogleDrive;
        private TextBox txtGoogleDriveSecurityKey;
        private TextBox txtGoogleDriveEmail;
        private Label lblGoogleDriveEmail;
        private Label lblGoogleDriveSecurityKey;
        /// <summary>
        /// Holds the selected company rows for the Finance source. ValidateData requires at least
        /// one row here when that source page is selected.
        /// </summary>
        private GridViewEx dgvBusyCompanies;
        private GroupBox groupBox1;
        private LinkLabel linkTestSharedFolder;
        /// <summary>
        /// Backing field for ID. A value of zero or less means the form is creating a new set, as
        /// read by EditMode.
        /// </summary>
        private long id;
        /// <summary>
        /// Backing field for IsDirty.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Starts as null; nothing in this code assigns it.
        /// </summary>
        private TimedBackgroundProcess killPopupWorker = null;
        private LinkLabel linkAddEditSenderEmail;
        private GroupBox grpEmailSubject;
        private ComboBox cmbSubjectPart3;
        private TextBoxEx txtSubjectPart1;
        private TextBoxEx txtSubjectPart2;
        private GroupBox grpEmailRecipient;
        private TextBox txtGoogleDriveFolder;
        private Label lblGoogleDriveFolder;
        private Label lblLocalDriveFileStructure;
        private ComboBox cmbLocalDriveFileStructure;
        private Label lblSharedDriveFileStructure;
        private ComboBox cmbSharedDriveFileStructure;
        private Label lblGoogleDriveFileStructure;
        private ComboBox cmbGoogleDriveFileStructure;
        private Label lblFtpDriveFileStructure;
        private ComboBox cmbFtpDriveFileStructure;
        private LinkLabel linkTestGoogleFolder;
        private LinkLabel linkTestFtpFolder;
        private DataGridViewTextBoxColumn clmnCompCode;
        private DataGridViewTextBoxColumn clmnCompName;
        private IContainer components = null;
        private Label lblGoogleTimeout;
        private CheckBox chkAutoShutdown;
        /// <summary>
        /// Backing fields for the Daily, Weekly, Monthly and Yearly lists. They stay null until a
        /// setter assigns them, so readers must allow for null.
        /// </summary>
        private List<ESchedule> daily;
        private List<ESchedule> weekly;
        private List<ESchedule> monthly;
        private List<ESchedule> yearly;

        #region Constructor

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        public BackupSet(long id)
            : base(Resources.ApplicationTitle)
        {
            // Must run before anything else touches a control, since every control field above is
            // null until it has run.
            this.InitializeComponent();

            // Assigned after the controls exist. EditMode reads this value each time it is asked,
            // so the mode follows ID rather than being fixed at construction.
            this.ID = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the BackupSet ID.
        /// </summary>
        private long ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets whether form is in edit mode.
        /// </summary>
        private bool EditMode
        {
            // Derived on each read, never stored. For example, ID 42 gives edit mode, while ID 0
            // or -1 gives a new set and turns on the duplicate-description check in ValidateData.
            get { return this.ID > 0; }
        }

        /// <summary>
        /// Gets or sets whether form is dirty and needs to save.
        /// </summary>
        private bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        /// <summary>
        /// Gets all the Daily ESchedule's that are bound to the ESchedule.
        /// </summary>
        private List<ESchedule> Daily
        {
            get { return this.daily; }
            set { this.daily = value; }
        }

        /// <summary>
        /// Gets all the Weekly ESchedule's that are bound to the ESchedule.
        /// </summary>
        private List<ESchedule> Weekly
        {
            get { return this.weekly; }
            set { this.weekly = value; }
        }

        /// <summary>
        /// Gets all the Monthly ESchedule's that are bound to the ESchedule.
        /// </summary>
        private List<ESchedule> Monthly
        {
            get { return this.monthly; }
            set { this.monthly = value; }
        }

        /// <summary>
        /// Gets all the Yearly ESchedule's that are bound to the ESchedule.
        /// </summary>
        private List<ESchedule> Yearly
        {
            get { return this.yearly; }
            set { this.yearly = value; }
        }

        #endregion

        #region Methods

        #region Validate Data

        /// <summary>
        /// Validates all data in BackupSet prior to save.
        /// </summary>
        /// <returns>True if data is valid; otherwise, false.</returns>
        private bool ValidateData()
        {
            #region General tab

            // A description made only of spaces counts as missing. The tab is selected before
            // Focus because a control on a hidden tab page cannot take focus.
            if (string.IsNullOrWhiteSpace(this.txtDescription.Text.Trim()))
            {
                this.ShowWarning(Resources.ValidationDescriptionIsNotSpecified);

                this.tcBackupSet.SelectedTab = this.tpGeneral;
                this.txtDescription.Focus();

                return false;
            }
            else
            {
                // The data-access object is opened only when a description is present. The using
                // block disposes it on every path out, including the early return for a duplicate.
                using (BAL.BackupSet dbBackupSet = new BAL.BackupSet())
                {
                    // Trimmed so leading and trailing spaces neither make a distinct name nor
                    // reach the lookup.
                    string BackupSetDesc = txtDescription.Text.Trim();

                    // Only new sets are checked for a clashing description. In edit mode this
                    // lookup is skipped entirely.
                    if (!EditMode) // BackupSet is new
                    {
                        // The description is lower-cased before the lookup. For example, "Nightly
                        // Docs" is sent as "nightly docs". How the match is made beyond that is up
                        // to IsDescriptionExist.
                        if (dbBackupSet.IsDescriptionExist(BackupSetDesc.ToLower()))
                        {
                            // The warning text is formatted with the trimmed description as the
                            // user typed it, not with the lower-cased form.
                            ShowWarning(string.Format(Zalviria.BAR.Console.APP.Properties.Resources.WarningDescExist, BackupSetDesc));
                            this.tcBackupSet.SelectedTab = this.tpGeneral;
                            this.txtDescription.Focus();

                            return false;
                        }
                    }
                }
            }

            // Empty or blank text means no extension was given at all.
            if (string.IsNullOrWhiteSpace(this.cmbExtensionType.Text))
            {
                this.ShowWarning(Resources.ValidationExtensionIsNotSpecified);

                this.tcBackupSet.SelectedTab = this.tpGeneral;
                this.cmbExtensionType.Focus();

                return false;
            }
            else if (this.cmbExtensionType.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationExtensionIsNotValid);

                this.tcBackupSet.SelectedTab = this.tpGeneral;
                this.cmbExtensionType.Focus();

                return false;
            }

            // A sender is required only when notifications are switched on. The same two-step
            // check as the extension box follows: first empty, then not one of the list items.
            if (this.chkSendNotification.Checked)
            {
                if (string.IsNullOrWhiteSpace(this.cmbEmailSender.Text))
                {
                    this.ShowWarning(Resources.ValidationEmailIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpGeneral;
                    this.cmbEmailSender.Focus();

                    return false;
                }
                else if (this.cmbEmailSender.SelectedItem == null)
                {
                    this.ShowWarning(Resources.ValidationEmailNotValid);

                    this.tcBackupSet.SelectedTab = this.tpGeneral;
                    this.cmbEmailSender.Focus();

                    return false;
                }
            }

            // This format check runs whether or not notifications are on. A sender that is filled
            // in but not a well-formed address blocks saving even with notifications off.
            if (!string.IsNullOrWhiteSpace(this.cmbEmailSender.Text.Trim()))
            {
                if (!RegexUtility.IsValidEmail(this.cmbEmailSender.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationEmailNotValid);

                    this.tcBackupSet.SelectedTab = this.tpGeneral;
                    this.cmbEmailSender.Focus();

                    return false;
                }
            }

            // With auto-delete on, a period of 0 days is refused. Any nonzero value from the
            // control is accepted.
            if (this.chkAutoDelete.Checked)
            {
                // This check shows its warning without switching tabs or moving focus.
                if (this.nudDeletionPeriod.Value == 0)
                {
                    this.ShowWarning(Resources.ValidationBackupDeleteOldFileDays);
                    return false;
                }
            }

            #endregion

            #region Source tab

            // Only the source page currently selected in tcSource is validated. The fields on the
            // other source pages may hold anything.
            if (this.tcSource.SelectedTab == this.tpFile)
            {
                if (string.IsNullOrWhiteSpace(this.txtFilePath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationFilePathIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpFile;

                    this.txtFilePath.Focus();

                    return false;
                }

                // The path must name an existing file. File.Exists also returns false for a
                // malformed path or one the process cannot access, so those cases get the same
                // "does not exist" warning.
                if (!File.Exists(this.txtFilePath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationFilePathNotExist);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpFile;

                    this.txtFilePath.Focus();

                    return false;
                }
            }
            else if (this.tcSource.SelectedTab == this.tpFolder)
            {
                // A blank folder path is reported before the existence check, so the user gets the
                // "not specified" message rather than "does not exist".
                if (string.IsNullOrWhiteSpace(this.txtFolderPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationFolderPathisNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpFolder;

                    this.txtFolderPath.Focus();

                    return false;
                }

                // Directory.Exists is false for a file path as well as a missing folder, so
                // picking a file here is rejected.
                if (!Directory.Exists(this.txtFolderPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationFolderPathNotExist);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpFolder;

                    this.txtFolderPath.Focus();

                    return false;
                }
            }
            else if (this.tcSource.SelectedTab == this.tpSqlServer)
            {
                // The database text is only required to be non-blank. Its content is not parsed or
                // checked against a server here.
                if (string.IsNullOrWhiteSpace(this.txtDatabases.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationSqlDatabaseIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpSqlServer;
                    
                    this.txtDatabases.Focus();

                    return false;
                }
            }
            else if (this.tcSource.SelectedTab == this.tpFinance)
            {
                // At least one company row must be present. The rows themselves are not inspected.
                if (this.dgvBusyCompanies.Rows.Count <= 0)
                {
                    this.ShowWarning(Resources.ValidationBusyCompanyIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpSource;
                    this.tcSource.SelectedTab = this.tpFinance;
                    
                    this.dgvBusyCompanies.Focus();

                    return false;
                }
            }

            #endregion

            #region Destination tab

            // As with the source, only the destination page selected in tcDestination is
            // validated.
            if (this.tcDestination.SelectedTab == this.tpLocalDrive)
            {
                if (string.IsNullOrWhiteSpace(this.txtLocalDriveDestinationPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpLocalDrive;

                    this.txtLocalDriveDestinationPath.Focus();

                    return false;
                }

                // The local destination folder must already exist; nothing here creates it.
                if (!Directory.Exists(this.txtLocalDriveDestinationPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationDestinationPathNotExist);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpLocalDrive;

                    this.txtLocalDriveDestinationPath.Focus();

                    return false;
                }
            }
            else if (this.tcDestination.SelectedTab == this.tpSharedDrive)
            {
                if (string.IsNullOrWhiteSpace(this.txtSharedDriveDestinationPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpSharedDrive;
                    
                    this.txtSharedDriveDestinationPath.Focus();

                    return false;
                }

                // The shared path is checked with Directory.Exists from this machine before any
                // credentials are looked at. A share that is unreachable at this moment fails here
                // even if the server, username and password would be correct.
                if (!Directory.Exists(this.txtSharedDriveDestinationPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationDestinationPathNotExist);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpSharedDrive;
                    
                    this.txtSharedDriveDestinationPath.Focus();
                    
                    return false;
                }

                // Server, username and password are each required, in that order. Only the first
                // missing one is reported.
                if (string.IsNullOrWhiteSpace(this.txtSharedServer.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpSharedDrive;
                    
                    this.txtSharedServer.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(this.txtSharedUsername.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationUsernameIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpSharedDrive;

                    this.txtSharedUsername.Focus();

                    return false;
                }

                // A password made only of spaces counts as missing, because it is trimmed before
                // the check.
                if (string.IsNullOrWhiteSpace(this.txtSharedPassword.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationPasswordIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpSharedDrive;

                    this.txtSharedPassword.Focus();

                    return false;
                }
            }
            else if (this.tcDestination.SelectedTab == this.tpGoogleDrive)
            {
                // The key is not trimmed, but IsNullOrWhiteSpace still rejects a key made only of
                // spaces.
                if (string.IsNullOrWhiteSpace(this.txtGoogleDriveSecurityKey.Text))
                {
                    this.ShowWarning(Resources.ValidationGoogleDriveKeyIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpGoogleDrive;

                    this.txtGoogleDriveSecurityKey.Focus();

                    return false;
                }

                string emailAddress = this.txtGoogleDriveEmail.Text.Trim();

                if (string.IsNullOrWhiteSpace(emailAddress))
                {
                    this.ShowWarning(Resources.ValidationEmailIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpGoogleDrive;

                    this.txtGoogleDriveEmail.Focus();

                    return false;
                }

                // Always true at this point, because a blank address has already returned false
                // just above.
                if (!string.IsNullOrWhiteSpace(emailAddress))
                {
                    if (!RegexUtility.IsValidEmail(this.txtGoogleDriveEmail.Text.Trim()))
                    {
                        this.ShowWarning(Resources.ValidationEmailNotValid);

                        this.tcBackupSet.SelectedTab = this.tpDestination;
                        this.tcDestination.SelectedTab = this.tpGoogleDrive;
                        this.txtGoogleDriveEmail.Focus();

                        return false;
                    }
                }
            }
            else if (this.tcDestination.SelectedTab == this.tpFtpDrive)
            {
                // All values are trimmed once up front. Server, port, username and password are
                // required; the folder is read but not tested below.
                string serverName = this.txtFtpDriveServer.Text.Trim();
                string port = this.txtFtpDrivePort.Text.Trim();
                string username = this.txtFtpDriveUsername.Text.Trim();
                string password = this.txtFtpDrivePassword.Text.Trim();
                string folder = this.txtFtpDriveFolder.Text.Trim();

                if (string.IsNullOrWhiteSpace(serverName))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpFtpDrive;
                    
                    this.txtFtpDriveServer.Focus();

                    return false;
                }

                // A missing port gets its own message, separate from the "not a number" message.
                if (string.IsNullOrWhiteSpace(port))
                {
                    this.ShowWarning(Resources.ValidationPortIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpFtpDrive;

                    this.txtFtpDrivePort.Focus();

                    return false;
                }

                if (!string.IsNullOrWhiteSpace(port))
                {
                    int portNumber = 0;

                    // The port only has to parse as an int. For example, "21" passes and "21a" or
                    // "ftp" fails.
                    if (!int.TryParse(port, out portNumber))
                    {
                        this.ShowWarning(Resources.ValidationPortIsNotValid);

                        this.tcBackupSet.SelectedTab = this.tpDestination;
                        this.tcDestination.SelectedTab = this.tpFtpDrive;
                        
                        this.txtFtpDrivePort.Focus();

                        return false;
                    }
                }

                if (string.IsNullOrWhiteSpace(username))
                {
                    this.ShowWarning(Resources.ValidationUsernameIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpFtpDrive;
                    
                    this.txtFtpDriveUsername.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    this.ShowWarning(Resources.ValidationPasswordIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpFtpDrive;

                    this.txtFtpDrivePassword.Focus();

                    return false;
                }
            }
            else if (this.tcDestination.SelectedTab == this.tpEmail)
            {
                // At least one non-blank character is needed before the list is split.
                if (string.IsNullOrWhiteSpace(this.txtEmailDestination.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationEmailIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpDestination;
                    this.tcDestination.SelectedTab = this.tpEmail;

                    this.txtEmailDestination.Focus();

                    return false;
                }

                string[] destEmails = this.txtEmailDestination.Text.Trim().Split(',');

                // Entries that are blank after trimming are skipped. Text made only of commas,
                // such as ",,", therefore passes both this loop and the non-blank check above.
                foreach (string emailAddress in destEmails)
                {
                    if (!string.IsNullOrWhiteSpace(emailAddress.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(emailAddress.Trim()))
                        {
                            this.ShowWarning(Resources.ValidationEmailNotValid);

                            this.tcBackupSet.SelectedTab = this.tpDestination;
                            this.tcDestination.SelectedTab = this.tpEmail;
                        
                            this.txtEmailDestination.Focus();

                            return false;
                        }
                    }
                }
            }

            #endregion

            #region Notification tab

            // Notification fields are checked only when notifications are on. When they are off,
            // whatever is in the To, Cc and subject fields is ignored.
            if (this.chkSendNotification.Checked)
            {
                if (string.IsNullOrWhiteSpace(this.txtEmailTo.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationEmailIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpNotification;
                    this.txtEmailTo.Focus();
                    
                    return false;
                }

                // Uses the same comma-split rule as the email destination: blank entries are
                // skipped, and each other entry must be a valid address.
                string[] toEmails = this.txtEmailTo.Text.Trim().Split(',');

                foreach (string mail in toEmails)
                {
                    if (!string.IsNullOrWhiteSpace(mail.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(mail.Trim()))
                        {
                            this.ShowWarning(Resources.ValidationEmailNotValid);

                            this.tcBackupSet.SelectedTab = this.tpNotification;
                            this.txtEmailTo.Focus();
                            
                            return false;
                        }
                    }
                }

                // Cc is optional. It is checked only when something is entered, and then with the
                // same per-entry rule as To.
                if (!string.IsNullOrWhiteSpace(this.txtEmailCc.Text.Trim()))
                {
                    string[] toCCEmails = this.txtEmailCc.Text.Trim().Split(',');

                    foreach (string cc in toCCEmails)
                    {
                        if (!string.IsNullOrWhiteSpace(cc.Trim()))
                        {
                            if (!RegexUtility.IsValidEmail(cc.Trim()))
                            {
                                this.ShowWarning(Resources.ValidationEmailNotValid);

                                this.tcBackupSet.SelectedTab = this.tpNotification;
                                this.txtEmailCc.Focus();
                                return false;
                            }
                        }
                    }
                }

                // The third subject part must be chosen from its list. The two text parts of the
                // subject are not checked.
                if (this.cmbSubjectPart3.SelectedItem == null)
                {
                    this.ShowWarning(Resources.ValidationEmailSubjectFormatIsNotSpecified);

                    this.tcBackupSet.SelectedTab = this.tpNotification;
                    this.cmbSubjectPart3.Focus();

                    return false;
                }
            }

            #endregion

            #region Trigger tab

            // With an automatic trigger, the schedule check's result becomes the result of the
            // whole validation. Every earlier check has already passed by this point. A manual
            // trigger skips schedule checks altogether.
            if (this.rbtnAutomatic.Checked)
            {
                return this.ValidateSchedule();
            }

            #endregion

            // Reached only when every check for the selected pages has passed and the trigger is
            // not automatic.
            return true;
        }

        #endregion

        #endregion
    }
}
