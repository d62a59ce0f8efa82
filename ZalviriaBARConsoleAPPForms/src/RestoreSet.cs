/*
 * Collects and checks the settings of a restore set in a tabbed Windows Forms dialog: general
 * details, one source (local folder, shared drive, Google Drive or FTP), one destination (local
 * folder, shared drive, SQL Server or Busy), email notification, and a trigger that is either
 * manual or automatic with a schedule. The constructor stores the set's ID, and a positive ID puts
 * the form in edit mode. ValidateData runs the checks in order: general, source, destination,
 * notification, then schedule. It stops at the first failure, shows a warning, brings the tab with
 * the bad field to the front and focuses that field. The business-layer RestoreSet is used only to
 * look up whether a description is already taken, and the four schedule lists are kept in fields
 * behind private properties.
 */
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    public partial class RestoreSet : FormBase
    {
        #region Controls

        private SplitContainer scRestoreSet;
        /// <summary>
        /// Outer tab control of the dialog. When a check fails, ValidateData sets its SelectedTab
        /// to the page that holds the failing field, so the user lands on the right page before the
        /// field gets focus.
        /// </summary>
        private TabControl tcRestoreSet;
        private TabPage tpGeneral;
        private TabPage tpSource;
        private Button btnNext;
        private Button btnBack;
        private TabPage tpDestination;
        private TabPage tpTrigger;
        private Panel pnlSource;
        private TabPage tpNotification;
        private Panel pnlType;
        private Panel pnlDestination;
        private Panel pnlEmail;
        private ImageList imgDestination;
        private GroupBox grpEmail;
        private CheckBox chkSendNotification;
        private FolderBrowserDialog folderBrowserDialog1;
        private ImageList imlSource;
        /// <summary>
        /// The destination page selected here is the only destination kind ValidateData checks.
        /// Values left on the other destination pages are neither read nor checked.
        /// </summary>
        private TabControlEx tcDestination;
        private TabPage tpLocalDriveDestination;
        private TextBox txtDestinationPathLocal;
        private LinkLabel linkDestinationPathLocal;
        private TabPage tpSharedDriveDestination;
        private GroupBox grpNetworkAuthentication;
        private TextBox txtPasswordDestination;
        private TextBox txtUsernameDestination;
        private TextBox txtServerDestination;
        private Label lblPasswordDestination;
        private Label lblUsernameDestination;
        private Label lblServerDestination;
        private TextBox txtDestinationPathShared;
        private LinkLabel linkDestinationPathShared;
        private TabPage tpSqlServerDestination;
        private LinkLabel linkSqlServerBrowse;
        private TextBox txtDestinationSqlServer;
        private TabPage tpBusyDestination;
        private TextBox txtDestinationBusy;
        /// <summary>
        /// The source page selected here is the only source kind ValidateData checks. If the
        /// selected page is none of the four known source pages, no source check runs at all.
        /// </summary>
        private TabControlEx tcSource;
        private TabPage tpGoogleDrive;
        private TabPage tpFtpDrive;
        private GroupBox groupBox2;
        private ComboBox cmbEmailSender;
        private LinkLabel linkAddEditSenderEmail;
        private Label label5;
        private CheckBox chkEnabled;
        private TextBox txtDescription;
        private LinkLabel linkTestSharedDestination;
        private GroupBox grpEmailRecipient;
        private Label label1;
        private TextBox txtEmailTo;
        private TextBox txtEmailCc;
        private Label label2;
        private GroupBox grpEmailOn;
        private CheckBox chkSendmailWhenSuccess;
        private CheckBox chkSendMailOnFailure;
        private Panel pnlScheduling;
        private Panel pnlSchedulePattern;
        private System.ComponentModel.IContainer components = null;
        private Panel panel4;
        private GridViewEx dgvScheduler;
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
        private GroupBox grpSchedulePattern;
        private Panel panel3;
        private GroupBox grpTriggerType;
        private RadioButton rbtnManual;
        /// <summary>
        /// ValidateData calls ValidateSchedule only while this button is checked. With any other
        /// trigger choice, the schedule grid is never checked.
        /// </summary>
        private RadioButton rbtnAutomatic;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton rbtnWeekly;
        private RadioButton rbtnYearly;
        private RadioButton rbtnMonthly;
        private RadioButton rbtnDaily;
        private GroupBox grpEmailSubject;
        private TextBoxEx txtSubjectPart2;
        private TextBoxEx txtSubjectPart1;
        /// <summary>
        /// When notifications are on, this combo must have a list item selected. Text typed into it
        /// without a selection still fails.
        /// </summary>
        private ComboBox cmbSubjectPart3;
        /// <summary>
        /// Validation needs both a selected list item and non-blank text. Typed text that matches
        /// no item leaves SelectedItem null, so it is rejected.
        /// </summary>
        private ComboBox cmbExtensionType;
        private Label label3;
        private LinkLabel linkBusyRestoreLocation;
        private OpenFileDialog openFileDialog1;
        private GroupBox groupBox3;
        private TabPage tpLocalDrive;
        private GroupBox groupBox6;
        private TabPage tpSharedDrive;
        private GroupBox groupBox5;
        private Label lblFileStructureSharedDrive;
        private ComboBox cmbFileStructureSharedDrive;
        private TextBox txtSourceFilePatternShared;
        private TextBox txtSourceFilePathShared;
        private Label label4;
        private LinkLabel linkSourcePathShared;
        private GroupBox groupBox1;
        private LinkLabel linkTestSharedSource;
        private TextBox txtPasswordSource;
        private TextBox txtUsernameSource;
        private TextBox txtServerSource;
        private Label lblPasswordSource;
        private Label lblUsernameSource;
        private Label lblServerSource;
        private GroupBox groupBox4;
        private Label lblFileStructureGoogleDrive;
        private ComboBox cmbFileStructureGoogleDrive;
        private TextBox txtGoogleFilePattern;
        private Label label6;
        private LinkLabel linkGoogleKey;
        private TextBox txtGoogleDriveKey;
        private TextBox txtGoogleDriveEmail;
        private Label lblEmail;
        private Label lblSecurityKey;
        private Label lblFileStructureFtpDrive;
        private ComboBox cmbFileStructureFtpDrive;
        private Label label8;
        private TextBox txtFTPFilePatternSource;
        private Label label7;
        private TextBox txtFTPPortSource;
        private TextBox txtFTPDirectorySource;
        private Label label13;
        private TextBox txtFTPPasswordSource;
        private Label label14;
        private TextBox txtFTPUserNameSource;
        private Label label15;
        private TextBox txtFTPServerSource;
        private Label label16;
        private Label lblFileStructureLocalDrive;
        private ComboBox cmbFileStructureLocalDrive;
        private TextBox txtSourceFilePatternLocal;
        private Label lblSourcePathLocal;
        private TextBox txtSourceFilePathLocal;
        private LinkLabel linkSourcePathLocal;
        private TextBox txtGoogleDriveFolder;
        private Label label9;
        private LinkLabel linkTestGoogleFolder;
        private LinkLabel linkTestFtpFolder;
        #endregion

        #region Fields

        /// <summary>
        /// Backing store for ID. A value above zero means an existing set is being edited, and zero
        /// or less means a new one.
        /// </summary>
        private long mBackupSetId;
        /// <summary>
        /// Starts false for every new form instance.
        /// </summary>
        private bool mIsDirty = false;
        /// <summary>
        /// These four schedule lists have no initializer and the constructor does not set them, so
        /// they stay null until assigned through the Daily, Weekly, Monthly and Yearly properties.
        /// </summary>
        private List<ESchedule> mlstDailySchedule;
        private List<ESchedule> mlstWeeklySchedule;
        private List<ESchedule> mlstMonthlySchedule;
        private List<ESchedule> mlstYearlySchedule;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the application title to FormBase, builds the controls, and then only records the
        /// ID. Nothing is loaded here for an existing set.
        /// </summary>
        public RestoreSet(long id)
            : base(Resources.ApplicationTitle)
        {
            // Creates and lays out every control declared above, so it must run before any code
            // reads those fields.
            InitializeComponent();

            this.ID = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Private wrapper over mBackupSetId. EditMode reads it to decide whether the
        /// new-description rules apply.
        /// </summary>
        private long ID
        {
            get { return this.mBackupSetId; }
            set { this.mBackupSetId = value; }
        }

        /// <summary>
        /// Any ID of zero or below counts as a new set, so the duplicate-description check in
        /// ValidateData applies to it.
        /// </summary>
        private bool EditMode
        {
            get { return this.ID > 0; }
        }

        /// <summary>
        /// Plain wrapper over mIsDirty with no side effects when set.
        /// </summary>
        private bool IsDirty
        {
            get { return this.mIsDirty; }
            set { this.mIsDirty = value; }
        }

        /// <summary>
        /// Daily, Weekly, Monthly and Yearly each wrap one schedule list field directly. A getter
        /// returns null if that list was never assigned.
        /// </summary>
        private List<ESchedule> Daily
        {
            get { return this.mlstDailySchedule; }
            set { this.mlstDailySchedule = value; }
        }

        private List<ESchedule> Weekly
        {
            get { return this.mlstWeeklySchedule; }
            set { this.mlstWeeklySchedule = value; }
        }

        private List<ESchedule> Monthly
        {
            get { return this.mlstMonthlySchedule; }
            set { this.mlstMonthlySchedule = value; }
        }

        private List<ESchedule> Yearly
        {
            get { return this.mlstYearlySchedule; }
            set { this.mlstYearlySchedule = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when every check that applies passes. Checks run top to bottom and the
        /// first failure ends the method, so at most one warning is shown per call. Source and
        /// destination checks follow whichever inner tab is selected, notification checks run only
        /// when chkSendNotification is ticked, and the result of ValidateSchedule decides the
        /// outcome when rbtnAutomatic is checked.
        /// </summary>
        private bool ValidateData()
        {
            // General

            if (string.IsNullOrWhiteSpace(txtDescription.Text.Trim()))
            {
                // Each failure follows the same three steps: warn, switch the outer tab (and the
                // inner tab for source or destination), then focus the field. The tab must change
                // first, because a control on a hidden page cannot take focus.
                ShowWarning(Resources.ValidationDescriptionIsNotSpecified);
                tcRestoreSet.SelectedTab = tpGeneral;
                txtDescription.Focus();

                return false;
            }

            // Fully qualified because the form class is also named RestoreSet, and the bare name
            // would resolve to the form. The using block disposes the business object as soon as
            // the lookup is done.
            using (Zalviria.BAR.Console.BAL.RestoreSet objRestoreSet = new Zalviria.BAR.Console.BAL.RestoreSet())
            {
                string description = txtDescription.Text.Trim();

                // if is edit mode don't exec
                if (!EditMode)
                {
                    // The trimmed description is sent lower-cased, so "Nightly Set " and "nightly
                    // set" are looked up with the same key "nightly set". In edit mode the lookup
                    // is skipped, which lets a set keep its own description.
                    if (objRestoreSet.IsDescriptionExist(description.ToLower()))
                    {
                        ShowWarning(string.Format(Resources.WarningDescExist, description));
                        tcRestoreSet.SelectedTab = tpGeneral;
                        txtDescription.Focus();

                        return false;
                    }

                }
            }

            // Both conditions are needed. SelectedItem covers a value that was typed but not
            // picked, and the text test covers a selected item whose display text is blank.
            if (cmbExtensionType.SelectedItem == null || string.IsNullOrWhiteSpace(cmbExtensionType.Text))
            {
                ShowWarning(Resources.ValidationExtensionIsNotSpecified);
                tcRestoreSet.SelectedTab = tpGeneral;
                cmbExtensionType.Focus();

                return false;
            }

            using (Zalviria.BAR.Console.BAL.RestoreSet objRestoreSet = new Zalviria.BAR.Console.BAL.RestoreSet())
            {
                string description = txtDescription.Text.Trim();

                // if is edit mode don't exec
                if (!EditMode)
                {
                    if (objRestoreSet.IsDescriptionExist(description.ToLower()))
                    {
                        ShowWarning(string.Format(Resources.WarningDescExist, description));
                        tcRestoreSet.SelectedTab = tpGeneral;
                        txtDescription.Focus();

                        return false;
                    }

                }
            }

            if (chkSendNotification.Checked)
            {
                // A sender is required only when notification is on. On failure the warning points
                // to tpGeneral, not tpNotification.
                if (cmbEmailSender.SelectedItem == null || string.IsNullOrWhiteSpace(cmbEmailSender.Text))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();

                    return false;
                }
            }

            // The format check runs whenever the sender box has text, even with notification off.
            // So a malformed sender such as "ops@" blocks saving even though no mail would be
            // sent.
            if (!string.IsNullOrWhiteSpace(cmbEmailSender.Text.Trim()))
            {
                if (!RegexUtility.IsValidEmail(cmbEmailSender.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationEmailNotValid);
                    tcRestoreSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();

                    return false;
                }
            }

            //Source
            if (tcSource.SelectedTab == tpLocalDrive)
            {
                // Local source checks run in this order: path present, path exists, then pattern
                // present.
                if (string.IsNullOrWhiteSpace(txtSourceFilePathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Focus();

                    return false;
                }

                // Existence is tested on this machine at validation time. A path that names a file
                // instead of a folder also fails, because Directory.Exists is true only for
                // directories.
                if (!Directory.Exists(txtSourceFilePathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePathNotExist);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Focus();

                    return false;
                }

                // The pattern is only tested for being non-blank, so any text, such as "*.bak" or
                // "x", passes.
                if (string.IsNullOrWhiteSpace(txtSourceFilePatternLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePatternLocal.Focus();

                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpSharedDrive)
            {
                // Shared-drive source fields are only tested for presence, in this order: path,
                // pattern, server, username, password. Nothing here tries to reach the share.
                if (string.IsNullOrWhiteSpace(txtSourceFilePathShared.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtSourceFilePathShared.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtSourceFilePatternShared.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtSourceFilePatternShared.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtServerSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtServerSource.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtUsernameSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtUsernameSource.Focus();

                    return false;
                }

                // The password is trimmed before the test, so a password made only of spaces is
                // rejected as missing.
                if (string.IsNullOrWhiteSpace(txtPasswordSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtPasswordSource.Focus();

                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpGoogleDrive)
            {
                // No Trim here, but IsNullOrWhiteSpace already treats an all-space key as empty,
                // so the outcome is the same as for the other fields.
                if (string.IsNullOrWhiteSpace(this.txtGoogleDriveKey.Text))
                {
                    ShowWarning(Resources.ValidationGoogleDriveKeyIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveKey.Focus();

                    return false;
                }

                // The trimmed email must be present and must pass RegexUtility.IsValidEmail. Both
                // failures focus the same box.
                string email = txtGoogleDriveEmail.Text.Trim();

                if (string.IsNullOrWhiteSpace(email))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveEmail.Focus();

                    return false;
                }

                if (!string.IsNullOrWhiteSpace(email))
                {
                    if (!RegexUtility.IsValidEmail(txtGoogleDriveEmail.Text.Trim()))
                    {
                        ShowWarning(Resources.ValidationEmailNotValid);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveEmail.Focus();

                        return false;
                    }
                }

                // As with the other source kinds, the Google file pattern is only tested for being
                // non-blank.
                if (string.IsNullOrWhiteSpace(txtGoogleFilePattern.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpGoogleDrive;
                    txtGoogleFilePattern.Focus();

                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpFtpDrive)
            {
                // FTP checks run in this order: server, port present, port numeric, username,
                // password, directory, pattern.
                if (string.IsNullOrWhiteSpace(txtFTPServerSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPServerSource.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtFTPPortSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPortIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPPortSource.Focus();

                    return false;
                }

                if (!string.IsNullOrWhiteSpace(txtFTPPortSource.Text))
                {
                    int intFtpPort = 0;
                    // The only test is that the untrimmed text parses as a 32-bit integer, so "21"
                    // and " 2121 " pass, while "21a" and "99999999999" (too large for Int32) fail.
                    // The parsed value is not kept or range-checked here.
                    if (!Int32.TryParse(txtFTPPortSource.Text, out intFtpPort))
                    {
                        ShowWarning(Resources.ValidationPortIsNotValid);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPPortSource.Focus();

                        return false;
                    }
                }

                if (string.IsNullOrWhiteSpace(txtFTPUserNameSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPUserNameSource.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtFTPPasswordSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPPasswordSource.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtFTPDirectorySource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDirectoryIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPDirectorySource.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtFTPFilePatternSource.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationFilePatternIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPFilePatternSource.Focus();

                    return false;
                }
            }

            //Destination
            if (tcDestination.SelectedTab == tpLocalDriveDestination)
            {
                // Local destination: the path must be non-blank and must exist as a directory on
                // this machine when validation runs.
                if (string.IsNullOrWhiteSpace(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDriveDestination;
                    txtDestinationPathLocal.Focus();

                    return false;
                }

                // Same rule as the local source path. A missing folder is reported rather than
                // created.
                if (!System.IO.Directory.Exists(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathNotExist);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDriveDestination;
                    txtDestinationPathLocal.Focus();

                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpSharedDriveDestination)
            {
                // Shared-drive destination fields are only tested for presence, in this order:
                // path, server, username, password.
                if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationDestinationPathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtDestinationPathShared.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtServerDestination.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtServerDestination.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtUsernameDestination.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtUsernameDestination.Focus();

                    return false;
                }

                if (string.IsNullOrWhiteSpace(txtPasswordDestination.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtPasswordDestination.Focus();

                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpSqlServerDestination)
            {
                // Only checks that the SQL Server destination box is not blank. Its contents are
                // not tried against a server.
                if (string.IsNullOrWhiteSpace(txtDestinationSqlServer.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationSqlDatabaseIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSqlServerDestination;
                    txtDestinationSqlServer.Focus();

                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpBusyDestination)
            {
                // Only checks that the Busy destination box is not blank.
                if (string.IsNullOrWhiteSpace(txtDestinationBusy.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationBusyDatabaseIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpBusyDestination;
                    txtDestinationBusy.Focus();

                    return false;
                }
            }

            // Send Email Notification
            if (chkSendNotification.Checked)
            {
                // At least one recipient is required. The Cc box is optional.
                if (string.IsNullOrWhiteSpace(txtEmailTo.Text.Trim()))
                {
                    ShowWarning(Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpNotification;
                    txtEmailTo.Focus();

                    return false;
                }

                string emailTo = txtEmailTo.Text.Trim();
                string[] strEmailRecipientArray = emailTo.Split(',');

                foreach (string recipient in strEmailRecipientArray)
                {
                    if (!string.IsNullOrWhiteSpace(recipient.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(recipient.Trim()))
                        {
                            ShowWarning(Resources.ValidationEmailNotValid);
                            tcRestoreSet.SelectedTab = tpNotification;
                            txtEmailTo.Focus();

                            return false;
                        }
                    }
                }

                // Cc addresses follow the same comma-split rules as the To line, but only when the
                // box has text.
                if (!string.IsNullOrWhiteSpace(txtEmailCc.Text.Trim()))
                {
                    string emailCc = txtEmailCc.Text.Trim();
                    string[] strEmailCcArray = emailCc.Split(',');

                    foreach (string email in strEmailCcArray)
                    {
                        if (!string.IsNullOrWhiteSpace(email.Trim()))
                        {
                            if (!RegexUtility.IsValidEmail(email.Trim()))
                            {
                                ShowWarning(Resources.ValidationEmailNotValid);
                                tcRestoreSet.SelectedTab = tpNotification;
                                txtEmailCc.Focus();

                                return false;
                            }
                        }
                    }
                }

                // Only the third subject part is required. The two text parts may stay empty.
                if (cmbSubjectPart3.SelectedItem == null)
                {
                    ShowWarning(Resources.ValidationEmailSubjectFormatIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpNotification;
                    cmbSubjectPart3.Focus();

                    return false;
                }
            }

            // For an automatic trigger, the schedule check decides the final result, and its
            // return value is passed straight through.
            if (rbtnAutomatic.Checked)
            {
                //Trigger if schedule
                return ValidateSchedule();
            }

            // Reached when the trigger is not automatic and every check above has passed.
            return true;
        }
        #endregion
    }
}
