/*
 * Builds the restore-set wizard's controls in code. InitializeComponent creates every control,
 * places rows at fixed coordinates with AddRow, wires the handlers and then sizes the form, with
 * layout suspended until all pages are filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Creation and layout of the restore-set wizard: General, Source, Destination, Trigger and
    /// Notification pages, in the order btnNext_Click walks them (the trigger page is index 3,
    /// which ValidateSchedule selects).
    /// </summary>
    public partial class RestoreSet : FormBase
    {
        protected override void Dispose(bool disposing)
        {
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
            // The new label lives only in this method, so a caller that passes null keeps no field
            // for it; it is still added to the page.
            label = label ?? new Label();
            label.Text = caption;
            // The label sits 3 pixels below the field's top so their text lines up; a row at top
            // 45 puts the label at y 48.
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

        /// <summary>
        /// The new() constraint allows any control with a parameterless constructor; only Text is
        /// set.
        /// </summary>
        private static T Create<T>(string text) where T : Control, new()
        {
            T control = new T();
            control.Text = text;
            return control;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scRestoreSet = new SplitContainer();
            this.btnNext = Create<Button>("Next");
            this.btnBack = Create<Button>("Back");
            this.openFileDialog1 = new OpenFileDialog();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.tcRestoreSet = new TabControl();
            this.tpGeneral = Create<TabPage>("General");
            this.tpSource = Create<TabPage>("Source");
            this.tpDestination = Create<TabPage>("Destination");
            this.tpTrigger = Create<TabPage>("Trigger");
            this.tpNotification = Create<TabPage>("Notification");

            // General
            this.label5 = new Label();
            this.txtDescription = new TextBox();
            this.chkEnabled = Create<CheckBox>("Enabled");
            this.label3 = new Label();
            this.cmbExtensionType = new ComboBox();
            this.groupBox3 = Create<GroupBox>("E-mail sender");
            this.cmbEmailSender = new ComboBox();
            this.linkAddEditSenderEmail = Create<LinkLabel>("Add / edit...");

            // Source
            this.tcSource = new TabControlEx();
            this.tpLocalDrive = Create<TabPage>("Local drive");
            this.tpSharedDrive = Create<TabPage>("Shared drive");
            this.tpGoogleDrive = Create<TabPage>("Google Drive");
            this.tpFtpDrive = Create<TabPage>("FTP");
            this.lblSourcePathLocal = new Label();
            this.txtSourceFilePathLocal = new TextBox();
            this.linkSourcePathLocal = Create<LinkLabel>("Browse...");
            this.txtSourceFilePatternLocal = new TextBox();
            this.lblFileStructureLocalDrive = new Label();
            this.cmbFileStructureLocalDrive = new ComboBox();
            this.label4 = new Label();
            this.txtSourceFilePathShared = new TextBox();
            this.linkSourcePathShared = Create<LinkLabel>("Browse...");
            this.txtSourceFilePatternShared = new TextBox();
            this.lblServerSource = new Label();
            this.txtServerSource = new TextBox();
            this.lblUsernameSource = new Label();
            this.txtUsernameSource = new TextBox();
            this.lblPasswordSource = new Label();
            this.txtPasswordSource = new TextBox();
            this.linkTestSharedSource = Create<LinkLabel>("Test");
            this.lblFileStructureSharedDrive = new Label();
            this.cmbFileStructureSharedDrive = new ComboBox();
            this.lblSecurityKey = new Label();
            this.txtGoogleDriveKey = new TextBox();
            this.linkGoogleKey = Create<LinkLabel>("Sign in...");
            this.lblEmail = new Label();
            this.txtGoogleDriveEmail = new TextBox();
            this.label9 = new Label();
            this.txtGoogleDriveFolder = new TextBox();
            this.linkTestGoogleFolder = Create<LinkLabel>("Test");
            this.label6 = new Label();
            this.txtGoogleFilePattern = new TextBox();
            this.lblFileStructureGoogleDrive = new Label();
            this.cmbFileStructureGoogleDrive = new ComboBox();
            this.label16 = new Label();
            this.txtFTPServerSource = new TextBox();
            this.label7 = new Label();
            this.txtFTPPortSource = new TextBox();
            this.label15 = new Label();
            this.txtFTPUserNameSource = new TextBox();
            this.label14 = new Label();
            this.txtFTPPasswordSource = new TextBox();
            this.label13 = new Label();
            this.txtFTPDirectorySource = new TextBox();
            this.linkTestFtpFolder = Create<LinkLabel>("Test");
            this.label8 = new Label();
            this.txtFTPFilePatternSource = new TextBox();
            this.lblFileStructureFtpDrive = new Label();
            this.cmbFileStructureFtpDrive = new ComboBox();

            // Destination
            this.tcDestination = new TabControlEx();
            this.tpLocalDriveDestination = Create<TabPage>("Local drive");
            this.tpSharedDriveDestination = Create<TabPage>("Shared drive");
            this.tpSqlServerDestination = Create<TabPage>("SQL Server");
            this.tpBusyDestination = Create<TabPage>("Company data");
            this.txtDestinationPathLocal = new TextBox();
            this.linkDestinationPathLocal = Create<LinkLabel>("Browse...");
            this.txtDestinationPathShared = new TextBox();
            this.linkDestinationPathShared = Create<LinkLabel>("Browse...");
            this.lblServerDestination = new Label();
            this.txtServerDestination = new TextBox();
            this.lblUsernameDestination = new Label();
            this.txtUsernameDestination = new TextBox();
            this.lblPasswordDestination = new Label();
            this.txtPasswordDestination = new TextBox();
            this.linkTestSharedDestination = Create<LinkLabel>("Test");
            this.txtDestinationSqlServer = new TextBox();
            this.linkSqlServerBrowse = Create<LinkLabel>("Browse...");
            this.txtDestinationBusy = new TextBox();
            this.linkBusyRestoreLocation = Create<LinkLabel>("Browse...");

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
            this.label1 = new Label();
            this.txtEmailTo = new TextBox();
            this.label2 = new Label();
            this.txtEmailCc = new TextBox();
            this.chkSendMailOnFailure = Create<CheckBox>("On failure");
            this.chkSendmailWhenSuccess = Create<CheckBox>("On success");
            this.cmbSubjectPart3 = new ComboBox();

            ((System.ComponentModel.ISupportInitialize)this.dgvScheduler).BeginInit();
            this.scRestoreSet.SuspendLayout();
            this.tcRestoreSet.SuspendLayout();
            this.SuspendLayout();

            // Anchored controls keep the distances to the edges that their parent has when they are
            // added, so the pages holding them get the wizard's page size first, and Back and Next
            // are added once the split container has its size.
            this.tpTrigger.Size = new Size(602, 394);

            // General page
            AddRow(this.tpGeneral, 15, this.label5, "Name:", this.txtDescription);
            this.chkEnabled.SetBounds(150, 45, 300, 20);
            AddRow(this.tpGeneral, 75, this.label3, "Extension:", this.cmbExtensionType);
            this.cmbExtensionType.Width = 150;
            this.groupBox3.SetBounds(12, 110, 560, 60);
            this.cmbEmailSender.SetBounds(138, 25, 300, 21);
            this.linkAddEditSenderEmail.SetBounds(448, 28, 100, 20);
            this.linkAddEditSenderEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkAddEditSenderEmail_LinkClicked);
            this.groupBox3.Controls.AddRange(new Control[] { this.cmbEmailSender, this.linkAddEditSenderEmail });
            this.tpGeneral.Controls.AddRange(new Control[] { this.chkEnabled, this.groupBox3 });

            // Source page
            AddRow(this.tpLocalDrive, 15, this.lblSourcePathLocal, "Folder:", this.txtSourceFilePathLocal, this.linkSourcePathLocal);
            this.linkSourcePathLocal.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSourcePathLocal_LinkClicked);
            AddRow(this.tpLocalDrive, 45, null, "File pattern:", this.txtSourceFilePatternLocal);
            AddRow(this.tpLocalDrive, 75, this.lblFileStructureLocalDrive, "File structure:", this.cmbFileStructureLocalDrive);
            AddRow(this.tpSharedDrive, 15, this.label4, "Folder:", this.txtSourceFilePathShared, this.linkSourcePathShared);
            this.linkSourcePathShared.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSourcePathShared_LinkClicked);
            AddRow(this.tpSharedDrive, 45, null, "File pattern:", this.txtSourceFilePatternShared);
            AddRow(this.tpSharedDrive, 75, this.lblServerSource, "Server:", this.txtServerSource);
            AddRow(this.tpSharedDrive, 105, this.lblUsernameSource, "User name:", this.txtUsernameSource);
            AddRow(this.tpSharedDrive, 135, this.lblPasswordSource, "Password:", this.txtPasswordSource, this.linkTestSharedSource);
            this.txtPasswordSource.UseSystemPasswordChar = true;
            this.linkTestSharedSource.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestSharedSource_LinkClicked);
            AddRow(this.tpSharedDrive, 165, this.lblFileStructureSharedDrive, "File structure:", this.cmbFileStructureSharedDrive);
            AddRow(this.tpGoogleDrive, 15, this.lblSecurityKey, "Security key:", this.txtGoogleDriveKey, this.linkGoogleKey);
            this.txtGoogleDriveKey.ReadOnly = true;
            this.linkGoogleKey.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkGoogleKey_LinkClicked);
            AddRow(this.tpGoogleDrive, 45, this.lblEmail, "E-mail:", this.txtGoogleDriveEmail);
            AddRow(this.tpGoogleDrive, 75, this.label9, "Folder:", this.txtGoogleDriveFolder, this.linkTestGoogleFolder);
            this.linkTestGoogleFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestGoogleFolder_LinkClicked);
            AddRow(this.tpGoogleDrive, 105, this.label6, "File pattern:", this.txtGoogleFilePattern);
            AddRow(this.tpGoogleDrive, 135, this.lblFileStructureGoogleDrive, "File structure:", this.cmbFileStructureGoogleDrive);
            AddRow(this.tpFtpDrive, 15, this.label16, "Server:", this.txtFTPServerSource);
            AddRow(this.tpFtpDrive, 45, this.label7, "Port:", this.txtFTPPortSource);
            AddRow(this.tpFtpDrive, 75, this.label15, "User name:", this.txtFTPUserNameSource);
            AddRow(this.tpFtpDrive, 105, this.label14, "Password:", this.txtFTPPasswordSource);
            this.txtFTPPasswordSource.UseSystemPasswordChar = true;
            AddRow(this.tpFtpDrive, 135, this.label13, "Directory:", this.txtFTPDirectorySource, this.linkTestFtpFolder);
            this.linkTestFtpFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestFtpFolder_LinkClicked);
            AddRow(this.tpFtpDrive, 165, this.label8, "File pattern:", this.txtFTPFilePatternSource);
            AddRow(this.tpFtpDrive, 195, this.lblFileStructureFtpDrive, "File structure:", this.cmbFileStructureFtpDrive);
            this.cmbFileStructureLocalDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFileStructureSharedDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFileStructureGoogleDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFileStructureFtpDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tcSource.Controls.AddRange(new Control[] { this.tpLocalDrive, this.tpSharedDrive, this.tpGoogleDrive, this.tpFtpDrive });
            this.tcSource.Dock = DockStyle.Fill;
            this.tpSource.Controls.Add(this.tcSource);

            // Destination page
            AddRow(this.tpLocalDriveDestination, 15, null, "Folder:", this.txtDestinationPathLocal, this.linkDestinationPathLocal);
            this.linkDestinationPathLocal.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDestinationPathLocal_LinkClicked);
            AddRow(this.tpSharedDriveDestination, 15, null, "Folder:", this.txtDestinationPathShared, this.linkDestinationPathShared);
            this.linkDestinationPathShared.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDestinationPathShared_LinkClicked);
            AddRow(this.tpSharedDriveDestination, 45, this.lblServerDestination, "Server:", this.txtServerDestination);
            AddRow(this.tpSharedDriveDestination, 75, this.lblUsernameDestination, "User name:", this.txtUsernameDestination);
            AddRow(this.tpSharedDriveDestination, 105, this.lblPasswordDestination, "Password:", this.txtPasswordDestination, this.linkTestSharedDestination);
            this.txtPasswordDestination.UseSystemPasswordChar = true;
            this.linkTestSharedDestination.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkTestSharedDestination_LinkClicked);
            AddRow(this.tpSqlServerDestination, 15, null, "Connection:", this.txtDestinationSqlServer, this.linkSqlServerBrowse);
            this.txtDestinationSqlServer.ReadOnly = true;
            this.linkSqlServerBrowse.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSqlServerBrowse_LinkClicked);
            AddRow(this.tpBusyDestination, 15, null, "Data store:", this.txtDestinationBusy, this.linkBusyRestoreLocation);
            this.txtDestinationBusy.ReadOnly = true;
            this.linkBusyRestoreLocation.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkBusyRestoreLocation_LinkClicked);
            this.tcDestination.Controls.AddRange(new Control[] { this.tpLocalDriveDestination, this.tpSharedDriveDestination, this.tpSqlServerDestination, this.tpBusyDestination });
            this.tcDestination.Dock = DockStyle.Fill;
            this.tpDestination.Controls.Add(this.tcDestination);

            // Trigger page
            this.rbtnAutomatic.SetBounds(12, 12, 100, 20);
            // Checked by default: SetRestoreScheduling checks only Manual or a frequency, so a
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
            AddRow(this.grpEmail, 25, this.label1, "To:", this.txtEmailTo);
            AddRow(this.grpEmail, 55, this.label2, "Cc:", this.txtEmailCc);
            this.chkSendMailOnFailure.SetBounds(150, 85, 120, 20);
            this.chkSendmailWhenSuccess.SetBounds(280, 85, 120, 20);
            AddRow(this.grpEmail, 115, null, "Subject:", this.cmbSubjectPart3);
            this.grpEmail.Controls.AddRange(new Control[] { this.chkSendMailOnFailure, this.chkSendmailWhenSuccess });
            this.tpNotification.Controls.AddRange(new Control[] { this.chkSendNotification, this.grpEmail });

            // Wizard and buttons
            this.tcRestoreSet.Controls.AddRange(new Control[] { this.tpGeneral, this.tpSource, this.tpDestination, this.tpTrigger, this.tpNotification });
            this.tcRestoreSet.Dock = DockStyle.Fill;
            this.tcRestoreSet.SelectedIndexChanged += new EventHandler(this.tcRestoreSet_SelectedIndexChanged);
            this.btnBack.SetBounds(440, 8, 75, 25);
            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.SetBounds(525, 8, 75, 25);
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.scRestoreSet.Dock = DockStyle.Fill;
            this.scRestoreSet.Orientation = Orientation.Horizontal;
            this.scRestoreSet.FixedPanel = FixedPanel.Panel2;
            this.scRestoreSet.IsSplitterFixed = true;
            this.scRestoreSet.Panel1.Controls.Add(this.tcRestoreSet);

            this.ClientSize = new Size(610, 470);
            this.scRestoreSet.Size = this.ClientSize;
            this.scRestoreSet.SplitterDistance = 420;
            this.scRestoreSet.Panel2.Controls.AddRange(new Control[] { this.btnBack, this.btnNext });
            this.Controls.Add(this.scRestoreSet);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.RestoreSet_Load);
            this.Shown += new EventHandler(this.RestoreSet_Shown);
            this.FormClosing += new FormClosingEventHandler(this.RestoreSet_FormClosing);
            this.KeyDown += new KeyEventHandler(this.RestoreSet_KeyDown);

            ((System.ComponentModel.ISupportInitialize)this.dgvScheduler).EndInit();
            this.scRestoreSet.ResumeLayout(false);
            this.tcRestoreSet.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
