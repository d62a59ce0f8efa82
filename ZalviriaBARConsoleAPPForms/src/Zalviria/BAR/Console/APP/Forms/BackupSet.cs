/*
 * Builds the backup-set wizard's controls in code: InitializeComponent creates the pages and
 * fields, places rows through AddRow and Create, wires events to the form's handlers and sizes the
 * form once the pages are filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Creation and layout of the backup-set wizard: General, Source, Destination, Trigger and
    /// Notification pages, in the order btnNext_Click walks them (the trigger page is index 3,
    /// which ValidateSchedule selects).
    /// </summary>
    public partial class BackupSet : FormBase
    {
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not from the finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts a caption and its field on one row of a page, with an optional link to the right.
        /// A null label gets a new one.
        /// </summary>
        private static void AddRow(Control parent, int top, Label label, string caption, Control field, Control link = null)
        {
            label = label ?? new Label();
            label.Text = caption;
            // Fixed columns: caption at x 12, field at 150, link at 460; the 3-pixel drop lines
            // caption text up with its field.
            label.SetBounds(12, top + 3, 130, 20);
            field.SetBounds(150, top, 300, 20);
            parent.Controls.Add(label);
            parent.Controls.Add(field);
            if (link != null)
            {
                link.SetBounds(460, top + 3, 110, 20);
                parent.Controls.Add(link);
            }
        }

        private static T Create<T>(string text) where T : Control, new()
        {
            T control = new T();
            control.Text = text;
            return control;
        }

        /// <summary>
        /// Suspended layout and BeginInit calls pair with the ResumeLayout and EndInit calls at the
        /// end, so the settings in between take effect in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scBackupSet = new SplitContainer();
            this.btnNext = Create<Button>("Next");
            this.btnBack = Create<Button>("Back");
            this.openFileDialog1 = new OpenFileDialog();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.tcBackupSet = new TabControlEx();
            this.tpGeneral = Create<TabPage>("General");
            this.tpSource = Create<TabPage>("Source");
            this.tpDestination = Create<TabPage>("Destination");
            this.tpTrigger = Create<TabPage>("Trigger");
            this.tpNotification = Create<TabPage>("Notification");

            // General
            this.lblName = new Label();
            this.txtDescription = new TextBox();
            this.chkEnabled = Create<CheckBox>("Enabled");
            this.label15 = new Label();
            this.cmbExtensionType = new ComboBox();
            this.chkAutoDelete = Create<CheckBox>("Delete backups older than");
            this.nudDeletionPeriod = new NumericUpDown();
            this.lblDays = Create<Label>("days");
            this.chkAutoShutdown = Create<CheckBox>("Shut down the computer when the backup is done");
            this.groupBox1 = Create<GroupBox>("E-mail sender");
            this.cmbEmailSender = new ComboBox();
            this.linkAddEditSenderEmail = Create<LinkLabel>("Add / edit...");

            // Source
            this.tcSource = new TabControlEx();
            this.tpFile = Create<TabPage>("File");
            this.tpFolder = Create<TabPage>("Folder");
            this.tpSqlServer = Create<TabPage>("SQL Server");
            this.tpFinance = Create<TabPage>("Company data");
            this.txtFilePath = new TextBox();
            this.linkFileBrowse = Create<LinkLabel>("Browse...");
            this.txtFolderPath = new TextBox();
            this.linkFolderBrowse = Create<LinkLabel>("Browse...");
            this.txtDatabases = new TextBox();
            this.linkSqlServerBrowse = Create<LinkLabel>("Browse...");
            this.chkIncremental = Create<CheckBox>("Incremental backup");
            this.linkCompanyBrowse = Create<LinkLabel>("Select companies...");
            this.dgvBusyCompanies = new GridViewEx();
            this.clmnCompCode = new DataGridViewTextBoxColumn();
            this.clmnCompName = new DataGridViewTextBoxColumn();

            // Destination
            this.tcDestination = new TabControlEx();
            this.tpLocalDrive = Create<TabPage>("Local drive");
            this.tpSharedDrive = Create<TabPage>("Shared drive");
            this.tpGoogleDrive = Create<TabPage>("Google Drive");
            this.tpFtpDrive = Create<TabPage>("FTP");
            this.tpEmail = Create<TabPage>("E-mail");
            this.txtLocalDriveDestinationPath = new TextBox();
            this.linkLocalDrive = Create<LinkLabel>("Browse...");
            this.lblLocalDriveFileStructure = new Label();
            this.cmbLocalDriveFileStructure = new ComboBox();
            this.txtSharedDriveDestinationPath = new TextBox();
            this.linkSharedDrive = Create<LinkLabel>("Browse...");
            this.lblSharedServer = new Label();
            this.txtSharedServer = new TextBox();
            this.lblSharedUsername = new Label();
            this.txtSharedUsername = new TextBox();
            this.lblSharedPassword = new Label();
            this.txtSharedPassword = new TextBox();
            this.linkTestSharedFolder = Create<LinkLabel>("Test");
            this.lblSharedDriveFileStructure = new Label();
            this.cmbSharedDriveFileStructure = new ComboBox();
            this.lblGoogleDriveSecurityKey = new Label();
            this.txtGoogleDriveSecurityKey = new TextBox();
            this.linkGoogleDrive = Create<LinkLabel>("Sign in...");
            this.lblGoogleDriveEmail = new Label();
            this.txtGoogleDriveEmail = new TextBox();
            this.lblGoogleDriveFolder = new Label();
            this.txtGoogleDriveFolder = new TextBox();
            this.linkTestGoogleFolder = Create<LinkLabel>("Test");
            this.lblGoogleDriveFileStructure = new Label();
            this.cmbGoogleDriveFileStructure = new ComboBox();
            this.lblGoogleTimeout = Create<Label>("Waiting for the Google sign-in (up to 2 minutes)...");
            this.lblFtpDriveServer = new Label();
            this.txtFtpDriveServer = new TextBox();
            this.lblFtpDrivePort = new Label();
            this.txtFtpDrivePort = new TextBox();
            this.lblFtpDriveUsername = new Label();
            this.txtFtpDriveUsername = new TextBox();
            this.lblFtpDrivePassword = new Label();
            this.txtFtpDrivePassword = new TextBox();
            this.lblFtpDriveFolder = new Label();
            this.txtFtpDriveFolder = new TextBox();
            this.linkTestFtpFolder = Create<LinkLabel>("Test");
            this.lblFtpDriveFileStructure = new Label();
            this.cmbFtpDriveFileStructure = new ComboBox();
            this.lblEmailDestination = new Label();
            this.txtEmailDestination = new TextBox();

            // Trigger
            this.rbtnAutomatic = Create<RadioButton>("Automatic");
            this.rbtnManual = Create<RadioButton>("Manual");
            this.pnlSchedulePattern = new Panel();
            this.rbtnDaily = Create<RadioButton>("Daily");
            this.rbtnWeekly = Create<RadioButton>("Weekly");
            this.rbtnMonthly = Create<RadioButton>("Monthly");
            this.rbtnYearly = Create<RadioButton>("Yearly");
            this.dgvScheduler = new GridViewEx();
            this.clmnDayCheckBox = new DataGridViewCheckBoxColumn();
            this.clmnDay = new DataGridViewTextBoxColumn();
            this.clmnMonthDate = new DataGridViewTextBoxColumn();
            this.comboBoxclmnMonth = new DataGridViewComboBoxColumn();
            this.comboBoxclmnDay = new DataGridViewComboBoxColumn();
            this.clmnTime1 = new DataGridViewTextBoxColumn();
            this.clmnTime2 = new DataGridViewTextBoxColumn();
            this.clmnTime3 = new DataGridViewTextBoxColumn();
            this.clmnTime4 = new DataGridViewTextBoxColumn();
            this.clmnTime5 = new DataGridViewTextBoxColumn();
            this.clmnTime6 = new DataGridViewTextBoxColumn();
            this.clmnTime7 = new DataGridViewTextBoxColumn();
            this.clmnTime8 = new DataGridViewTextBoxColumn();
            this.clmnTime9 = new DataGridViewTextBoxColumn();
            this.clmnTime10 = new DataGridViewTextBoxColumn();
            this.clmnTime11 = new DataGridViewTextBoxColumn();
            this.clmnTime12 = new DataGridViewTextBoxColumn();

            // Notification
            this.chkSendNotification = Create<CheckBox>("Send an e-mail notification");
            this.grpEmail = new GroupBox();
            this.lblEmailTo = new Label();
            this.txtEmailTo = new TextBox();
            this.lblEmailCc = new Label();
            this.txtEmailCc = new TextBox();
            this.chkSendMailOnFailure = Create<CheckBox>("On failure");
            this.chkSendmailWhenSuccess = Create<CheckBox>("On success");
            this.cmbSubjectPart3 = new ComboBox();

            ((System.ComponentModel.ISupportInitialize)this.nudDeletionPeriod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvBusyCompanies).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvScheduler).BeginInit();
            this.scBackupSet.SuspendLayout();
            this.tcBackupSet.SuspendLayout();
            this.SuspendLayout();

            // Anchored controls keep the distances to the edges that their parent has when they are
            // added, so the pages holding them get the wizard's page size first, and Back and Next
            // are added once the split container has its size.
            this.tpTrigger.Size = new Size(602, 394);
            this.tpFinance.Size = new Size(594, 368);

            // General page
            AddRow(this.tpGeneral, 15, this.lblName, "Name:", this.txtDescription);
            this.chkEnabled.SetBounds(150, 45, 300, 20);
            AddRow(this.tpGeneral, 75, this.label15, "Extension:", this.cmbExtensionType);
            this.cmbExtensionType.Width = 150;
            this.chkAutoDelete.SetBounds(150, 105, 175, 20);
            this.chkAutoDelete.CheckedChanged += new EventHandler(this.chkDeleteOldFiles_CheckedChanged);
            this.nudDeletionPeriod.SetBounds(330, 105, 60, 20);
            this.nudDeletionPeriod.Maximum = 3650;
            this.nudDeletionPeriod.Enabled = false;
            this.lblDays.SetBounds(395, 108, 50, 20);
            this.chkAutoShutdown.SetBounds(150, 135, 400, 20);
            this.groupBox1.SetBounds(12, 170, 560, 60);
            this.cmbEmailSender.SetBounds(138, 25, 300, 21);
            this.linkAddEditSenderEmail.SetBounds(448, 28, 100, 20);
            this.linkAddEditSenderEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkAddEditSenderEmail_LinkClicked);
            this.groupBox1.Controls.AddRange(new Control[] { this.cmbEmailSender, this.linkAddEditSenderEmail });
            this.tpGeneral.Controls.AddRange(new Control[] { this.chkEnabled, this.chkAutoDelete, this.nudDeletionPeriod, this.lblDays, this.chkAutoShutdown, this.groupBox1 });

            // Source page
            AddRow(this.tpFile, 15, null, "File:", this.txtFilePath, this.linkFileBrowse);
            this.linkFileBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkFileBrowse_LinkClicked);
            AddRow(this.tpFolder, 15, null, "Folder:", this.txtFolderPath, this.linkFolderBrowse);
            this.linkFolderBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkFolderBrowse_LinkClicked);
            AddRow(this.tpSqlServer, 15, null, "Databases:", this.txtDatabases, this.linkSqlServerBrowse);
            this.txtDatabases.ReadOnly = true;
            this.linkSqlServerBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSqlServerBrowse_LinkClicked);
            this.chkIncremental.SetBounds(150, 45, 300, 20);
            this.tpSqlServer.Controls.Add(this.chkIncremental);
            this.linkCompanyBrowse.SetBounds(12, 12, 200, 20);
            this.linkCompanyBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkCompanyBrowse_LinkClicked);
            this.clmnCompCode.Name = "clmnCompCode";
            this.clmnCompCode.HeaderText = "Code";
            this.clmnCompName.Name = "clmnCompName";
            this.clmnCompName.HeaderText = "Company";
            this.clmnCompName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvBusyCompanies.Columns.AddRange(new DataGridViewColumn[] { this.clmnCompCode, this.clmnCompName });
            this.dgvBusyCompanies.AllowUserToAddRows = false;
            this.dgvBusyCompanies.ReadOnly = true;
            this.dgvBusyCompanies.RowHeadersVisible = false;
            this.dgvBusyCompanies.SetBounds(12, 40, 555, 250);
            this.dgvBusyCompanies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tpFinance.Controls.AddRange(new Control[] { this.linkCompanyBrowse, this.dgvBusyCompanies });
            this.tcSource.Controls.AddRange(new Control[] { this.tpFile, this.tpFolder, this.tpSqlServer, this.tpFinance });
            this.tcSource.Dock = DockStyle.Fill;
            this.tpSource.Controls.Add(this.tcSource);

            // Destination page
            AddRow(this.tpLocalDrive, 15, null, "Folder:", this.txtLocalDriveDestinationPath, this.linkLocalDrive);
            this.linkLocalDrive.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLocalDrive_LinkClicked);
            AddRow(this.tpLocalDrive, 45, this.lblLocalDriveFileStructure, "File structure:", this.cmbLocalDriveFileStructure);
            AddRow(this.tpSharedDrive, 15, null, "Folder:", this.txtSharedDriveDestinationPath, this.linkSharedDrive);
            this.linkSharedDrive.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSharedDrive_LinkClicked);
            AddRow(this.tpSharedDrive, 45, this.lblSharedServer, "Server:", this.txtSharedServer);
            AddRow(this.tpSharedDrive, 75, this.lblSharedUsername, "User name:", this.txtSharedUsername);
            AddRow(this.tpSharedDrive, 105, this.lblSharedPassword, "Password:", this.txtSharedPassword, this.linkTestSharedFolder);
            this.txtSharedPassword.UseSystemPasswordChar = true;
            this.linkTestSharedFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestSharedFolder_LinkClicked);
            AddRow(this.tpSharedDrive, 135, this.lblSharedDriveFileStructure, "File structure:", this.cmbSharedDriveFileStructure);
            AddRow(this.tpGoogleDrive, 15, this.lblGoogleDriveSecurityKey, "Security key:", this.txtGoogleDriveSecurityKey, this.linkGoogleDrive);
            this.txtGoogleDriveSecurityKey.ReadOnly = true;
            this.linkGoogleDrive.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkGoogleDrive_LinkClicked);
            AddRow(this.tpGoogleDrive, 45, this.lblGoogleDriveEmail, "E-mail:", this.txtGoogleDriveEmail);
            AddRow(this.tpGoogleDrive, 75, this.lblGoogleDriveFolder, "Folder:", this.txtGoogleDriveFolder, this.linkTestGoogleFolder);
            this.linkTestGoogleFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestGoogleFolder_LinkClicked);
            AddRow(this.tpGoogleDrive, 105, this.lblGoogleDriveFileStructure, "File structure:", this.cmbGoogleDriveFileStructure);
            this.lblGoogleTimeout.SetBounds(150, 140, 400, 20);
            this.lblGoogleTimeout.Visible = false;
            this.tpGoogleDrive.Controls.Add(this.lblGoogleTimeout);
            AddRow(this.tpFtpDrive, 15, this.lblFtpDriveServer, "Server:", this.txtFtpDriveServer);
            AddRow(this.tpFtpDrive, 45, this.lblFtpDrivePort, "Port:", this.txtFtpDrivePort);
            AddRow(this.tpFtpDrive, 75, this.lblFtpDriveUsername, "User name:", this.txtFtpDriveUsername);
            AddRow(this.tpFtpDrive, 105, this.lblFtpDrivePassword, "Password:", this.txtFtpDrivePassword);
            this.txtFtpDrivePassword.UseSystemPasswordChar = true;
            AddRow(this.tpFtpDrive, 135, this.lblFtpDriveFolder, "Folder:", this.txtFtpDriveFolder, this.linkTestFtpFolder);
            this.linkTestFtpFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestFtpFolder_LinkClicked);
            AddRow(this.tpFtpDrive, 165, this.lblFtpDriveFileStructure, "File structure:", this.cmbFtpDriveFileStructure);
            AddRow(this.tpEmail, 15, this.lblEmailDestination, "Send to:", this.txtEmailDestination);
            this.cmbLocalDriveFileStructure.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSharedDriveFileStructure.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbGoogleDriveFileStructure.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFtpDriveFileStructure.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tcDestination.Controls.AddRange(new Control[] { this.tpLocalDrive, this.tpSharedDrive, this.tpGoogleDrive, this.tpFtpDrive, this.tpEmail });
            this.tcDestination.Dock = DockStyle.Fill;
            this.tpDestination.Controls.Add(this.tcDestination);

            // Trigger page
            this.rbtnAutomatic.SetBounds(12, 12, 100, 20);
            // Checked by default: SetBackupScheduling checks only Manual or a frequency, so a
            // loaded automatic set keeps this default.
            this.rbtnAutomatic.Checked = true;
            this.rbtnAutomatic.CheckedChanged += new EventHandler(this.rbtnAutomatic_CheckedChanged);
            this.rbtnManual.SetBounds(120, 12, 100, 20);
            this.rbtnManual.CheckedChanged += new EventHandler(this.rbtnManual_CheckedChanged);
            this.rbtnDaily.SetBounds(12, 5, 80, 20);
            this.rbtnWeekly.SetBounds(100, 5, 80, 20);
            this.rbtnMonthly.SetBounds(188, 5, 80, 20);
            this.rbtnYearly.SetBounds(276, 5, 80, 20);
            foreach (RadioButton frequency in new[] { this.rbtnDaily, this.rbtnWeekly, this.rbtnMonthly, this.rbtnYearly })
            {
                frequency.CheckedChanged += new EventHandler(this.rbtnSchedule_CheckedChanged);
            }

            this.clmnDayCheckBox.Name = "clmnDayCheckBox";
            this.clmnDayCheckBox.DataPropertyName = "IsSelected";
            this.clmnDayCheckBox.HeaderText = string.Empty;
            this.clmnDayCheckBox.Width = 30;
            // Toggled by dgvScheduler_CellClick alone.
            this.clmnDayCheckBox.ReadOnly = true;
            this.clmnDay.Name = "clmnDay";
            this.clmnDay.DataPropertyName = "WeekDay";
            this.clmnDay.HeaderText = "Day";
            this.clmnDay.ReadOnly = true;
            this.clmnMonthDate.Name = "clmnMonthDate";
            this.clmnMonthDate.DataPropertyName = "MonthDate";
            this.clmnMonthDate.HeaderText = "Date";
            this.clmnMonthDate.ReadOnly = true;
            this.comboBoxclmnMonth.Name = "comboBoxclmnMonth";
            this.comboBoxclmnMonth.DataPropertyName = "Month";
            this.comboBoxclmnMonth.HeaderText = "Month";
            this.comboBoxclmnDay.Name = "comboBoxclmnDay";
            this.comboBoxclmnDay.DataPropertyName = "MonthDate";
            this.comboBoxclmnDay.HeaderText = "Day";
            DataGridViewTextBoxColumn[] times = { this.clmnTime1, this.clmnTime2, this.clmnTime3, this.clmnTime4, this.clmnTime5, this.clmnTime6, this.clmnTime7, this.clmnTime8, this.clmnTime9, this.clmnTime10, this.clmnTime11, this.clmnTime12 };
            for (int i = 0; i < times.Length; i++)
            {
                times[i].Name = "clmnTime" + (i + 1);
                times[i].DataPropertyName = "Time" + (i + 1);
                times[i].HeaderText = "Time " + (i + 1);
                times[i].Width = 50;
                times[i].MaxInputLength = 5;
            }

            this.dgvScheduler.AutoGenerateColumns = false;
            this.dgvScheduler.Columns.AddRange(new DataGridViewColumn[] { this.clmnDayCheckBox, this.clmnDay, this.clmnMonthDate, this.comboBoxclmnMonth, this.comboBoxclmnDay });
            this.dgvScheduler.Columns.AddRange(times);
            this.dgvScheduler.AllowUserToAddRows = false;
            this.dgvScheduler.RowHeadersVisible = false;
            this.dgvScheduler.SetBounds(12, 35, 555, 270);
            this.dgvScheduler.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvScheduler.CellClick += new DataGridViewCellEventHandler(this.dgvScheduler_CellClick);
            this.dgvScheduler.CellEndEdit += new DataGridViewCellEventHandler(this.dgvScheduler_CellEndEdit);
            this.dgvScheduler.DataError += new DataGridViewDataErrorEventHandler(this.dgvScheduler_DataError);
            this.dgvScheduler.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvScheduler_EditingControlShowing);
            this.pnlSchedulePattern.SetBounds(0, 40, 580, 310);
            this.pnlSchedulePattern.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSchedulePattern.Controls.AddRange(new Control[] { this.rbtnDaily, this.rbtnWeekly, this.rbtnMonthly, this.rbtnYearly, this.dgvScheduler });
            this.tpTrigger.Controls.AddRange(new Control[] { this.rbtnAutomatic, this.rbtnManual, this.pnlSchedulePattern });

            // Notification page
            this.chkSendNotification.SetBounds(12, 12, 300, 20);
            this.chkSendNotification.CheckedChanged += new EventHandler(this.chkEmail_CheckedChanged);
            this.grpEmail.SetBounds(12, 40, 560, 150);
            this.grpEmail.Enabled = false;
            AddRow(this.grpEmail, 25, this.lblEmailTo, "To:", this.txtEmailTo);
            AddRow(this.grpEmail, 55, this.lblEmailCc, "Cc:", this.txtEmailCc);
            this.chkSendMailOnFailure.SetBounds(150, 85, 120, 20);
            this.chkSendmailWhenSuccess.SetBounds(280, 85, 120, 20);
            AddRow(this.grpEmail, 115, null, "Subject:", this.cmbSubjectPart3);
            this.grpEmail.Controls.AddRange(new Control[] { this.chkSendMailOnFailure, this.chkSendmailWhenSuccess });
            this.tpNotification.Controls.AddRange(new Control[] { this.chkSendNotification, this.grpEmail });

            // Wizard and buttons
            this.tcBackupSet.Controls.AddRange(new Control[] { this.tpGeneral, this.tpSource, this.tpDestination, this.tpTrigger, this.tpNotification });
            this.tcBackupSet.Dock = DockStyle.Fill;
            this.tcBackupSet.SelectedIndexChanged += new EventHandler(this.tcBackupSet_SelectedIndexChanged);
            this.btnBack.SetBounds(440, 8, 75, 25);
            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.SetBounds(525, 8, 75, 25);
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.scBackupSet.Dock = DockStyle.Fill;
            this.scBackupSet.Orientation = Orientation.Horizontal;
            this.scBackupSet.FixedPanel = FixedPanel.Panel2;
            this.scBackupSet.IsSplitterFixed = true;
            this.scBackupSet.Panel1.Controls.Add(this.tcBackupSet);

            this.ClientSize = new Size(610, 470);
            this.scBackupSet.Size = this.ClientSize;
            this.scBackupSet.SplitterDistance = 420;
            this.scBackupSet.Panel2.Controls.AddRange(new Control[] { this.btnBack, this.btnNext });
            this.Controls.Add(this.scBackupSet);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.BackupSet_Load);
            this.Shown += new EventHandler(this.BackupSet_Shown);
            this.FormClosing += new FormClosingEventHandler(this.BackupSet_FormClosing);
            this.KeyDown += new KeyEventHandler(this.BackupSet_KeyDown);

            ((System.ComponentModel.ISupportInitialize)this.nudDeletionPeriod).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvBusyCompanies).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvScheduler).EndInit();
            this.scBackupSet.ResumeLayout(false);
            this.tcBackupSet.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
