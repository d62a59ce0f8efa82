namespace Zalviria.Alert.Console.APP.Forms
{
    partial class SmtpConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmtpConfiguration));
            this.btnCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpConfigure = new System.Windows.Forms.GroupBox();
            this.linklblGroup = new System.Windows.Forms.LinkLabel();
            this.grpSmtp = new System.Windows.Forms.GroupBox();
            this.txtOutgoingActuallimit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbllimit = new System.Windows.Forms.Label();
            this.txtOutgoinglimit = new System.Windows.Forms.TextBox();
            this.lblProvider = new System.Windows.Forms.Label();
            this.cmbProvider = new System.Windows.Forms.ComboBox();
            this.linklblTest = new System.Windows.Forms.LinkLabel();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtMail = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSaveAndClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpConfigure.SuspendLayout();
            this.grpSmtp.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(358, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(5, 5);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpConfigure);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnSave);
            this.splitContainer1.Panel2.Controls.Add(this.btnSaveAndClose);
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Size = new System.Drawing.Size(434, 332);
            this.splitContainer1.SplitterDistance = 296;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.TabStop = false;
            // 
            // grpConfigure
            // 
            this.grpConfigure.Controls.Add(this.linklblGroup);
            this.grpConfigure.Controls.Add(this.grpSmtp);
            this.grpConfigure.Controls.Add(this.txtPassword);
            this.grpConfigure.Controls.Add(this.cmbGroup);
            this.grpConfigure.Controls.Add(this.lblPassword);
            this.grpConfigure.Controls.Add(this.txtMail);
            this.grpConfigure.Controls.Add(this.lblEmail);
            this.grpConfigure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpConfigure.Location = new System.Drawing.Point(0, 0);
            this.grpConfigure.Name = "grpConfigure";
            this.grpConfigure.Size = new System.Drawing.Size(434, 296);
            this.grpConfigure.TabIndex = 0;
            this.grpConfigure.TabStop = false;
            // 
            // linklblGroup
            // 
            this.linklblGroup.AutoSize = true;
            this.linklblGroup.Location = new System.Drawing.Point(6, 268);
            this.linklblGroup.Name = "linklblGroup";
            this.linklblGroup.Size = new System.Drawing.Size(36, 13);
            this.linklblGroup.TabIndex = 5;
            this.linklblGroup.TabStop = true;
            this.linklblGroup.Text = "Group";
            this.linklblGroup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblGroup_LinkClicked);
            // 
            // grpSmtp
            // 
            this.grpSmtp.Controls.Add(this.txtOutgoingActuallimit);
            this.grpSmtp.Controls.Add(this.label1);
            this.grpSmtp.Controls.Add(this.lbllimit);
            this.grpSmtp.Controls.Add(this.txtOutgoinglimit);
            this.grpSmtp.Controls.Add(this.lblProvider);
            this.grpSmtp.Controls.Add(this.cmbProvider);
            this.grpSmtp.Controls.Add(this.linklblTest);
            this.grpSmtp.Controls.Add(this.chkSSL);
            this.grpSmtp.Controls.Add(this.txtServer);
            this.grpSmtp.Controls.Add(this.lblServer);
            this.grpSmtp.Controls.Add(this.lblPort);
            this.grpSmtp.Controls.Add(this.txtPort);
            this.grpSmtp.Location = new System.Drawing.Point(6, 95);
            this.grpSmtp.Name = "grpSmtp";
            this.grpSmtp.Size = new System.Drawing.Size(422, 149);
            this.grpSmtp.TabIndex = 4;
            this.grpSmtp.TabStop = false;
            this.grpSmtp.Text = "SMTP:";
            // 
            // txtOutgoingActuallimit
            // 
            this.txtOutgoingActuallimit.Location = new System.Drawing.Point(323, 85);
            this.txtOutgoingActuallimit.Name = "txtOutgoingActuallimit";
            this.txtOutgoingActuallimit.ReadOnly = true;
            this.txtOutgoingActuallimit.Size = new System.Drawing.Size(93, 20);
            this.txtOutgoingActuallimit.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(288, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "of:";
            // 
            // lbllimit
            // 
            this.lbllimit.AutoSize = true;
            this.lbllimit.Location = new System.Drawing.Point(6, 88);
            this.lbllimit.Name = "lbllimit";
            this.lbllimit.Size = new System.Drawing.Size(31, 13);
            this.lbllimit.TabIndex = 6;
            this.lbllimit.Text = "Limit:";
            // 
            // txtOutgoinglimit
            // 
            this.txtOutgoinglimit.Location = new System.Drawing.Point(61, 85);
            this.txtOutgoinglimit.Name = "txtOutgoinglimit";
            this.txtOutgoinglimit.Size = new System.Drawing.Size(186, 20);
            this.txtOutgoinglimit.TabIndex = 7;
            // 
            // lblProvider
            // 
            this.lblProvider.AutoSize = true;
            this.lblProvider.Location = new System.Drawing.Point(6, 26);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(49, 13);
            this.lblProvider.TabIndex = 0;
            this.lblProvider.Text = "Provider:";
            // 
            // cmbProvider
            // 
            this.cmbProvider.FormattingEnabled = true;
            this.cmbProvider.Location = new System.Drawing.Point(61, 23);
            this.cmbProvider.Name = "cmbProvider";
            this.cmbProvider.Size = new System.Drawing.Size(355, 21);
            this.cmbProvider.TabIndex = 1;
            this.cmbProvider.SelectedIndexChanged += new System.EventHandler(this.cmbProvider_SelectedIndexChanged);
            // 
            // linklblTest
            // 
            this.linklblTest.AutoSize = true;
            this.linklblTest.Location = new System.Drawing.Point(381, 122);
            this.linklblTest.Name = "linklblTest";
            this.linklblTest.Size = new System.Drawing.Size(35, 13);
            this.linklblTest.TabIndex = 11;
            this.linklblTest.TabStop = true;
            this.linklblTest.Text = "TEST";
            this.linklblTest.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblTest_LinkClicked);
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Checked = true;
            this.chkSSL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSSL.Location = new System.Drawing.Point(61, 121);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(82, 17);
            this.chkSSL.TabIndex = 10;
            this.chkSSL.Text = "Enable SSL";
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(61, 55);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(186, 20);
            this.txtServer.TabIndex = 3;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(6, 58);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(41, 13);
            this.lblServer.TabIndex = 2;
            this.lblServer.Text = "Server:";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(288, 58);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 4;
            this.lblPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(323, 55);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(93, 20);
            this.txtPort.TabIndex = 5;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.txtPassword.Location = new System.Drawing.Point(68, 51);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(354, 20);
            this.txtPassword.TabIndex = 3;
            // 
            // cmbGroup
            // 
            this.cmbGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.cmbGroup.FormattingEnabled = true;
            this.cmbGroup.Location = new System.Drawing.Point(68, 265);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(354, 21);
            this.cmbGroup.TabIndex = 6;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 54);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password:";
            // 
            // txtMail
            // 
            this.txtMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.txtMail.Location = new System.Drawing.Point(68, 20);
            this.txtMail.Name = "txtMail";
            this.txtMail.Size = new System.Drawing.Size(354, 20);
            this.txtMail.TabIndex = 1;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(6, 23);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(35, 13);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "Email:";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(178, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSaveAndClose
            // 
            this.btnSaveAndClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveAndClose.Location = new System.Drawing.Point(259, 7);
            this.btnSaveAndClose.Name = "btnSaveAndClose";
            this.btnSaveAndClose.Size = new System.Drawing.Size(93, 23);
            this.btnSaveAndClose.TabIndex = 1;
            this.btnSaveAndClose.Text = "Save && Cl&ose";
            this.btnSaveAndClose.UseVisualStyleBackColor = true;
            this.btnSaveAndClose.Click += new System.EventHandler(this.btnSaveAndClose_Click);
            // 
            // SmtpConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(444, 342);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmtpConfiguration";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMTPConfiguration";
            this.Load += new System.EventHandler(this.SMTPConfiguration_Load);
            this.Shown += new System.EventHandler(this.SMTPConfiguration_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grpConfigure.ResumeLayout(false);
            this.grpConfigure.PerformLayout();
            this.grpSmtp.ResumeLayout(false);
            this.grpSmtp.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox grpConfigure;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtMail;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSaveAndClose;
        private System.Windows.Forms.GroupBox grpSmtp;
        private System.Windows.Forms.CheckBox chkSSL;
        private System.Windows.Forms.LinkLabel linklblTest;
        private System.Windows.Forms.Label lblProvider;
        private System.Windows.Forms.ComboBox cmbProvider;
        private System.Windows.Forms.Label lbllimit;
        private System.Windows.Forms.TextBox txtOutgoinglimit;
        private System.Windows.Forms.ComboBox cmbGroup;
        private System.Windows.Forms.TextBox txtOutgoingActuallimit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linklblGroup;
    }
}
