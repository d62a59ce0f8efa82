/*
 * Checks everything the user entered on the restore set form before it is used, and holds the
 * form's controls and state. The form is split across tabs (General, Source, Destination, Trigger,
 * Notification), with nested tab controls for the source and destination kinds. ValidateData runs
 * its checks in a fixed order: general fields, the selected source kind, the selected destination
 * kind, notification settings, then the schedule. It stops at the first failure, shows a warning,
 * switches to the tab holding the bad field, focuses that field and returns false. Whether a
 * restore set is new or being edited depends on the id given to the constructor. That id decides
 * whether the description must be unique.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Zalviria.BAR.Common;
using Zalviria.BAR.Common.Entities;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Utilities;

#endregion

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Summary description for RestoreSetForm.
    /// </summary>
    public partial class RestoreSet : Zalviria.Win.Core.Controls.Forms.FormBase
    {
        #region designer

        private System.Windows.Forms.SplitContainer scRestoreSet;
        /// <summary>
        /// Top-level tab strip. ValidateData changes its selected tab on a failure so the user sees
        /// the field that caused the warning, so a failed validation leaves the form on a different
        /// tab than before.
        /// </summary>
        private System.Windows.Forms.TabControl tcRestoreSet;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpSource;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TabPage tpDestination;
        private System.Windows.Forms.TabPage tpTrigger;
        private System.Windows.Forms.Panel pnlSource;
        private System.Windows.Forms.TabPage tpNotification;
        private System.Windows.Forms.Panel pnlType;
        private System.Windows.Forms.Panel pnlDestination;
        private System.Windows.Forms.Panel pnlEmail;
        private System.Windows.Forms.ImageList imgDestination;
        private System.Windows.Forms.GroupBox grpEmail;
        /// <summary>
        /// When checked, ValidateData requires a sender on the General tab and recipients plus a
        /// subject format on the Notification tab. When unchecked, those checks are skipped, but a
        /// sender that was typed in is still format-checked.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSendNotification;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ImageList imlSource;
        /// <summary>
        /// The destination page selected here decides which destination checks run. Only the
        /// selected page's fields are validated, and fields on the other pages are ignored.
        /// </summary>
        private Zalviria.Win.Core.Controls.TabControlEx tcDestination;
        private System.Windows.Forms.TabPage tpLocalDriveDestination;
        private System.Windows.Forms.TextBox txtDestinationPathLocal;
        private System.Windows.Forms.LinkLabel linkDestinationPathLocal;
        private System.Windows.Forms.TabPage tpSharedDriveDestination;
        private System.Windows.Forms.GroupBox grpNetworkAuthentication;
        private System.Windows.Forms.TextBox txtPasswordDestination;
        private System.Windows.Forms.TextBox txtUsernameDestination;
        private System.Windows.Forms.TextBox txtServerDestination;
        private System.Windows.Forms.Label lblPasswordDestination;
        private System.Windows.Forms.Label lblUsernameDestination;
        private System.Windows.Forms.Label lblServerDestination;
        private System.Windows.Forms.TextBox txtDestinationPathShared;
        private System.Windows.Forms.LinkLabel linkDestinationPathShared;
        private System.Windows.Forms.TabPage tpSqlServerDestination;
        private System.Windows.Forms.LinkLabel linkSqlServerBrowse;
        private System.Windows.Forms.TextBox txtDestinationSqlServer;
        private System.Windows.Forms.TabPage tpBusyDestination;
        private System.Windows.Forms.TextBox txtBusyRestoreLocation;
        /// <summary>
        /// The source page selected here decides which source checks run: local file, shared drive,
        /// Google Drive or FTP. Only the selected page's fields are validated.
        /// </summary>
        private Zalviria.Win.Core.Controls.TabControlEx tcSource;
        private System.Windows.Forms.TabPage tpLocalDrive;
        private System.Windows.Forms.TextBox txtSourceFilePathLocal;
        private System.Windows.Forms.LinkLabel linkSourcePathLocal;
        private System.Windows.Forms.TabPage tpSharedDrive;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtPasswordSource;
        private System.Windows.Forms.TextBox txtUsernameSource;
        private System.Windows.Forms.TextBox txtServerSource;
        private System.Windows.Forms.Label lblPasswordSource;
        private System.Windows.Forms.Label lblUsernameSource;
        private System.Windows.Forms.Label lblServerSource;
        private System.Windows.Forms.TextBox txtSourceFilePathShared;
        private System.Windows.Forms.LinkLabel linkSourcePathShared;
        private System.Windows.Forms.TabPage tpGoogleDrive;
        private System.Windows.Forms.TabPage tpFtpDrive;
        private System.Windows.Forms.TextBox txtFTPDirectorySource;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtFTPPasswordSource;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtFTPUserNameSource;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtFTPServerSource;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Sender address. It is required only when notifications are on, but its text is checked
        /// as an email address whenever it is not blank.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbEmailSender;
        private System.Windows.Forms.LinkLabel linkAddEditSenderEmail;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.LinkLabel linkTestSharedSource;
        private System.Windows.Forms.LinkLabel linkGoogleKey;
        private System.Windows.Forms.TextBox txtGoogleDriveKey;
        private System.Windows.Forms.TextBox txtGoogleDriveEmail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label lblSecurityKey;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// FTP port as text. ValidateData requires it to be non-blank and to parse as an Int32.
        /// </summary>
        private System.Windows.Forms.TextBox txtFTPPortSource;
        private System.Windows.Forms.LinkLabel linkTestSharedDestination;
        private System.Windows.Forms.GroupBox grpEmailRecipient;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Comma-separated list of recipient addresses. Each non-blank entry must pass
        /// RegexUtility.IsValidEmail when notifications are on.
        /// </summary>
        private System.Windows.Forms.TextBox txtEmailTo;
        /// <summary>
        /// Optional comma-separated list of copy addresses, validated by the same rules as the To
        /// list when it is not blank.
        /// </summary>
        private System.Windows.Forms.TextBox txtEmailCc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpEmailOn;
        private System.Windows.Forms.CheckBox chkSendmailWhenSuccess;
        private System.Windows.Forms.CheckBox chkSendMailOnFailure;
        private System.Windows.Forms.Panel pnlScheduling;
        private System.Windows.Forms.Panel pnlSchedulePattern;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Schedule grid with a day check box, day and month-date columns, month and day combo
        /// columns, and twelve time columns. Its contents are checked by ValidateSchedule, not by
        /// ValidateData.
        /// </summary>
        private Zalviria.Win.Core.Controls.GridViewEx dgvScheduler;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmnDayCheckBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnMonthDate;
        private System.Windows.Forms.DataGridViewComboBoxColumn comboBoxclmnMonth;
        private System.Windows.Forms.DataGridViewComboBoxColumn comboBoxclmnDay;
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
        private System.Windows.Forms.GroupBox grpSchedulePattern;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox grpTriggerType;
        private System.Windows.Forms.RadioButton rbtnManual;
        /// <summary>
        /// Selecting the automatic trigger makes ValidateData hand its final result to
        /// ValidateSchedule. With the manual trigger, the schedule is not checked.
        /// </summary>
        private System.Windows.Forms.RadioButton rbtnAutomatic;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rbtnWeekly;
        private System.Windows.Forms.RadioButton rbtnYearly;
        private System.Windows.Forms.RadioButton rbtnMonthly;
        private System.Windows.Forms.RadioButton rbtnDaily;
        private System.Windows.Forms.GroupBox grpEmailSubject;
        private Zalviria.Win.Core.Controls.TextBoxEx txtSubjectPart2;
        private Zalviria.Win.Core.Controls.TextBoxEx txtSubjectPart1;
        /// <summary>
        /// Third part of the email subject. A selected item is required when notifications are on;
        /// the two text parts are not checked here.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbSubjectPart3;
        /// <summary>
        /// Extension type picker. It needs both a selected item and non-blank text to pass
        /// validation.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbExtensionType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkBusyRestoreLocation;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for the private ShowDiag flag.
        /// </summary>
        private bool _showDiag;
        /// <summary>
        /// Backing field for RestoreSetDetails, the restore set entity the form exposes.
        /// </summary>
        private ERestoreSet _restoreSet;
        /// <summary>
        /// Backing field for ID. Its sign decides EditMode.
        /// </summary>
        private long _id;

        /// <summary>
        /// Backing fields for the per-pattern schedule lists, exposed through the private Daily,
        /// Weekly, Monthly and Yearly properties. The constructor does not assign them.
        /// </summary>
        private List<ESchedule> _daily;
        private List<ESchedule> _weekly;

        private List<ESchedule> _monthly;
        private List<ESchedule> _yearly;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RestoreSet(long id)
            : base(Properties.Resources.ApplicationTitle)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Starts with an empty entity so RestoreSetDetails is not null right after
            // construction. Callers can still replace it through the public setter.
            RestoreSetDetails = new ERestoreSet();
            // Stored id of the restore set being edited. A value of zero or less means a new one
            // is being created (see EditMode).
            ID = id;
        }

        private bool ShowDiag
        {
            get { return _showDiag; }
            set { _showDiag = value; }
        }

        /// <summary>
        /// Public so the code that opens the form can read or supply the restore set entity.
        /// </summary>
        public ERestoreSet RestoreSetDetails
        {
            get { return _restoreSet; }
            set { _restoreSet = value; }
        }

        private long ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// True only when ID is positive. For example, new RestoreSet(0) gives false, so
        /// ValidateData checks the description for uniqueness. new RestoreSet(42) gives true and
        /// skips that check, so an existing set can keep its own description.
        /// </summary>
        private bool EditMode
        {
            get { return 0 < ID; }
        }

        /// <summary>
        /// Schedule entries kept for the daily pattern. Weekly, Monthly and Yearly below work the
        /// same way for their patterns; this code only stores and returns the lists.
        /// </summary>
        private List<ESchedule> Daily
        {
            get { return _daily; }
            set { _daily = value; }
        }

        private List<ESchedule> Weekly
        {
            get { return _weekly; }
            set { _weekly = value; }
        }

        private List<ESchedule> Monthly
        {
            get { return _monthly; }
            set { _monthly = value; }
        }

        private List<ESchedule> Yearly
        {
            get { return _yearly; }
            set { _yearly = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true only when every check that applies to the current selections passes. Each
        /// check that fails shows one warning from the resources, moves the tabs and focus to the
        /// offending control and returns false at once, so the user fixes one problem per attempt.
        /// The order of the checks is the order in which problems are reported.
        /// </summary>
        private bool ValidateData()
        {
            // The description is always required. Text made only of spaces counts as empty.
            if (string.IsNullOrWhiteSpace(txtDescription.Text.Trim()))
            {
                ShowWarning(Properties.Resources.ValidationDescriptionIsNotSpecified);
                tcRestoreSet.SelectedTab = tpGeneral;
                txtDescription.Focus();
                return false;
            }
            else
            {
                // The business-layer RestoreSet is disposable. The using block releases it as soon
                // as the lookup is done.
                using (Console.BAL.RestoreSet restoreset = new Console.BAL.RestoreSet())
                {
                    string desc = txtDescription.Text.Trim();
                    // Uniqueness is checked only when creating a set. The trimmed description is
                    // lowercased before the lookup, so "Nightly " is looked up as "nightly". The
                    // warning shows the trimmed text with its original case.
                    if (!EditMode)
                    { 
                        if (restoreset.IsDescriptionExist(desc.ToLower()))
                        {
                            ShowWarning(string.Format(Properties.Resources.WarningDescExist, desc));
                            tcRestoreSet.SelectedTab = tpGeneral;
                            txtDescription.Focus();
                            return false;
                        }
                    }
                }
            }


            // A typed value that matches no item leaves SelectedItem null, so it fails here even
            // though the text is not blank.
            if (cmbExtensionType.SelectedItem == null || string.IsNullOrWhiteSpace(cmbExtensionType.Text))
            {
                ShowWarning(Properties.Resources.ValidationExtensionIsNotSpecified);
                tcRestoreSet.SelectedTab = tpGeneral;
                cmbExtensionType.Focus();
                return false;
            }
            else
            {
                using (Console.BAL.RestoreSet restoreset = new Console.BAL.RestoreSet())
                {
                    string desc = txtDescription.Text.Trim();
                    if (!EditMode)
                    {
                        if (restoreset.IsDescriptionExist(desc.ToLower()))
                        {
                            ShowWarning(string.Format(Properties.Resources.WarningDescExist, desc));
                            tcRestoreSet.SelectedTab = tpGeneral;
                            txtDescription.Focus();
                            return false;
                        }
                    }
                }
            }

            // A sender is required only when notifications are enabled. The warning takes the user
            // back to the General tab.
            if (chkSendNotification.Checked)
            {
                if (cmbEmailSender.SelectedItem == null || string.IsNullOrWhiteSpace(cmbEmailSender.Text))
                {
                    ShowWarning(Properties.Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();
                    return false;
                }
            }


            // This format check runs whether or not notifications are on. For example, "backup@"
            // in the sender box blocks saving even with notifications off, while an empty box
            // passes.
            if (!string.IsNullOrWhiteSpace(cmbEmailSender.Text.Trim()))
            {
                if (!RegexUtility.IsValidEmail(cmbEmailSender.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationEmailNotValid);
                    tcRestoreSet.SelectedTab = tpGeneral;
                    cmbEmailSender.Focus();
                    return false;
                }
            }

            //source
            if (tcSource.SelectedTab == tpLocalDrive)
            {
                // Local source: the path must be non-blank and name an existing file. File.Exists
                // returns false for a directory path or an inaccessible path, so those fail with
                // the not-exist warning.
                if (string.IsNullOrWhiteSpace(txtSourceFilePathLocal.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationFilePathisNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Focus();
                    return false;
                }
                if (!File.Exists(txtSourceFilePathLocal.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationFilePathNotExist);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpLocalDrive;
                    txtSourceFilePathLocal.Focus();
                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpSharedDrive)
            {
                // Shared source: path, server, username and password are all required and are
                // checked in that order. The path is not checked for existence here.
                if (string.IsNullOrWhiteSpace(txtSourceFilePathShared.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationFilePathisNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtSourceFilePathShared.Focus();
                    return false;
                }

                // Server, user and password are only checked for being non-blank. Any connection
                // test is not part of ValidateData.
                if (string.IsNullOrWhiteSpace(txtServerSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtServerSource.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtUsernameSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtUsernameSource.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtPasswordSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpSharedDrive;
                    txtPasswordSource.Focus();
                    return false;
                }
            }
            else if (tcSource.SelectedTab == tpGoogleDrive)
            {
                // The key is tested without Trim, but IsNullOrWhiteSpace still rejects a key made
                // only of spaces.
                if (string.IsNullOrWhiteSpace(txtGoogleDriveKey.Text))
                {
                    ShowWarning(Properties.Resources.ValidationGoogleDrivekeyIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveKey.Focus();
                    return false;
                }
                // The Google Drive account email is required and then must pass
                // RegexUtility.IsValidEmail. A blank value gets the not-specified warning rather
                // than the not-valid one.
                String email = txtGoogleDriveEmail.Text.Trim();
                if (string.IsNullOrWhiteSpace(email))
                {
                    ShowWarning(Properties.Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpGoogleDrive;
                    txtGoogleDriveEmail.Focus();
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(email))
                {
                    if (!RegexUtility.IsValidEmail(txtGoogleDriveEmail.Text.Trim()))
                    {
                        ShowWarning(Properties.Resources.ValidationEmailNotValid);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpGoogleDrive;
                        txtGoogleDriveEmail.Focus();
                        return false;
                    }
                }

            }
            else if (tcSource.SelectedTab == tpFtpDrive)
            {
                // FTP source fields are checked in this order: server, port, username, password,
                // directory. The first blank one is reported.
                if (string.IsNullOrWhiteSpace(txtFTPServerSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPServerSource.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtFTPPortSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationPortIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPPortSource.Focus();
                    return false;
                }

                // Only the ability to parse is checked. "21" passes and "21a" fails. int.TryParse
                // with default styles allows surrounding spaces, so " 21 " passes. Any Int32
                // value, such as 70000, is accepted by this check.
                if (!string.IsNullOrWhiteSpace(txtFTPPortSource.Text))
                {
                    int portValue = 0;
                    if (!int.TryParse(txtFTPPortSource.Text, out portValue))
                    {
                        ShowWarning(Properties.Resources.ValidationPortIsNotValid);
                        tcRestoreSet.SelectedTab = tpSource;
                        tcSource.SelectedTab = tpFtpDrive;
                        txtFTPPortSource.Focus();
                        return false;
                    }

                }

                if (string.IsNullOrWhiteSpace(txtFTPUserNameSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPUserNameSource.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtFTPPasswordSource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPPasswordSource.Focus();
                    return false;
                }
                // The remote directory must be non-blank. It is not checked against the server
                // here.
                if (string.IsNullOrWhiteSpace(txtFTPDirectorySource.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationDirectoryIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpSource;
                    tcSource.SelectedTab = tpFtpDrive;
                    txtFTPDirectorySource.Focus();
                    return false;
                }

            }

            //destination
            if (tcDestination.SelectedTab == tpLocalDriveDestination)
            {
                // Local destination: unlike the local source, which must be an existing file, this
                // path must be an existing directory (Directory.Exists).
                if (string.IsNullOrWhiteSpace(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationDestinationPathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDriveDestination;
                    txtDestinationPathLocal.Focus();
                    return false;
                }
                if (!Directory.Exists(txtDestinationPathLocal.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationDestinationPathNotExist);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpLocalDriveDestination;
                    txtDestinationPathLocal.Focus();
                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpSharedDriveDestination)
            {
                // Shared destination uses the same required fields and order as the shared source:
                // path, server, username, password.
                if (string.IsNullOrWhiteSpace(txtDestinationPathShared.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationDestinationPathIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtDestinationPathShared.Focus();
                    return false;
                }

                // As with the source, these credentials are only checked for being non-blank.
                if (string.IsNullOrWhiteSpace(txtServerDestination.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationServerIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtServerDestination.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtUsernameDestination.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationUsernameIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtUsernameDestination.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(txtPasswordDestination.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationPasswordIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSharedDriveDestination;
                    txtPasswordDestination.Focus();
                    return false;
                }
            }

            else if (tcDestination.SelectedTab == tpSqlServerDestination)
            {
                // The SQL Server destination needs only a non-blank entry in its text box. The
                // warning names the database as the missing item.
                if (string.IsNullOrWhiteSpace(txtDestinationSqlServer.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationSqlDatabaseIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpDestination;
                    tcDestination.SelectedTab = tpSqlServerDestination;
                    txtDestinationSqlServer.Focus();
                    return false;
                }
            }
            else if (tcDestination.SelectedTab == tpBusyDestination)
            {
               
            }


            //notification
            if (chkSendNotification.Checked)
            {
                // With notifications on, at least one To address is required. This blank check
                // runs before the addresses are split.
                if (string.IsNullOrWhiteSpace(txtEmailTo.Text.Trim()))
                {
                    ShowWarning(Properties.Resources.ValidationEmailIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpNotification;
                    txtEmailTo.Focus();
                    return false;
                }

                String[] toEmails = txtEmailTo.Text.Trim().Split(',');
                foreach (String item in toEmails)
                {
                    if (!string.IsNullOrWhiteSpace(item.Trim()))
                    {
                        if (!RegexUtility.IsValidEmail(item.Trim()))
                        {
                            ShowWarning(Properties.Resources.ValidationEmailNotValid);
                            tcRestoreSet.SelectedTab = tpNotification;
                            txtEmailTo.Focus();
                            return false;
                        }
                    }
                }

                // Cc is optional. When present, it follows the same split-and-skip rules as To,
                // and a bad entry moves focus to the Cc box instead.
                if (!string.IsNullOrWhiteSpace(txtEmailCc.Text.Trim()))
                {
                    String[] ccEmails = txtEmailCc.Text.Trim().Split(',');
                    foreach (String item in ccEmails)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Trim()))
                        {
                            if (!RegexUtility.IsValidEmail(item.Trim()))
                            {
                                ShowWarning(Properties.Resources.ValidationEmailNotValid);
                                tcRestoreSet.SelectedTab = tpNotification;
                                txtEmailCc.Focus();
                                return false;
                            }
                        }
                    }
                }

                // Only the selection of the third subject part is enforced. It is checked last
                // among the notification fields, so address errors are reported first.
                if (cmbSubjectPart3.SelectedItem == null)
                {
                    ShowWarning(Properties.Resources.ValidationEmailSubjectFormatIsNotSpecified);
                    tcRestoreSet.SelectedTab = tpNotification;
                    cmbSubjectPart3.Focus();
                    return false;
                }
            }

            //scheduler
            if (rbtnAutomatic.Checked)
            {
                //for automatic
                return ValidateSchedule();
            }

            // Reached only when the automatic trigger is not selected. All earlier checks passed,
            // so no schedule check is needed. With the automatic trigger, the result comes from
            // ValidateSchedule instead, and that runs only after all the checks above succeed.
            return true;
        }

        #endregion
    }
}
