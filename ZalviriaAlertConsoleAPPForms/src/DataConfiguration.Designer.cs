namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class DataConfiguration
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataConfiguration));
            this.btnCancel = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.grpConfig = new System.Windows.Forms.GroupBox();
            this.pnlSQL = new System.Windows.Forms.Panel();
            this.lblServerName = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.pnlAccess = new System.Windows.Forms.Panel();
            this.linkBrowser = new System.Windows.Forms.LinkLabel();
            this.txtDataPath = new System.Windows.Forms.TextBox();
            this.cmbDatabaseType = new System.Windows.Forms.ComboBox();
            this.cmbApplicationType = new System.Windows.Forms.ComboBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.lblApplication = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.linklblTestConnection = new System.Windows.Forms.LinkLabel();
            this.btnSaveAndClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.grpConfig.SuspendLayout();
            this.pnlSQL.SuspendLayout();
            this.pnlAccess.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(347, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(73, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(5, 5);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.grpConfig);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.linklblTestConnection);
            this.scMain.Panel2.Controls.Add(this.btnSaveAndClose);
            this.scMain.Panel2.Controls.Add(this.btnCancel);
            this.scMain.Panel2.Controls.Add(this.btnSave);
            this.scMain.Size = new System.Drawing.Size(422, 295);
            this.scMain.SplitterDistance = 258;
            this.scMain.TabIndex = 0;
            this.scMain.TabStop = false;
            // 
            // grpConfig
            // 
            this.grpConfig.Controls.Add(this.pnlSQL);
            this.grpConfig.Controls.Add(this.pnlAccess);
            this.grpConfig.Controls.Add(this.cmbDatabaseType);
            this.grpConfig.Controls.Add(this.cmbApplicationType);
            this.grpConfig.Controls.Add(this.lblDatabase);
            this.grpConfig.Controls.Add(this.lblApplication);
            this.grpConfig.Controls.Add(this.txtDescription);
            this.grpConfig.Controls.Add(this.lblDescription);
            this.grpConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpConfig.Location = new System.Drawing.Point(0, 0);
            this.grpConfig.Name = "grpConfig";
            this.grpConfig.Size = new System.Drawing.Size(422, 258);
            this.grpConfig.TabIndex = 0;
            this.grpConfig.TabStop = false;
            // 
            // pnlSQL
            // 
            this.pnlSQL.Controls.Add(this.lblServerName);
            this.pnlSQL.Controls.Add(this.lblUserName);
            this.pnlSQL.Controls.Add(this.txtServerName);
            this.pnlSQL.Controls.Add(this.txtUserName);
            this.pnlSQL.Controls.Add(this.lblPassword);
            this.pnlSQL.Controls.Add(this.txtPassword);
            this.pnlSQL.Location = new System.Drawing.Point(5, 148);
            this.pnlSQL.Name = "pnlSQL";
            this.pnlSQL.Size = new System.Drawing.Size(413, 106);
            this.pnlSQL.TabIndex = 7;
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new System.Drawing.Point(4, 16);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(41, 13);
            this.lblServerName.TabIndex = 0;
            this.lblServerName.Text = "Server:";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(4, 47);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(58, 13);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "Username:";
            // 
            // txtServerName
            // 
            this.txtServerName.Location = new System.Drawing.Point(86, 13);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(322, 20);
            this.txtServerName.TabIndex = 1;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(86, 44);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(322, 20);
            this.txtUserName.TabIndex = 3;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(4, 78);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(56, 13);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(86, 75);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(322, 20);
            this.txtPassword.TabIndex = 5;
            // 
            // pnlAccess
            // 
            this.pnlAccess.Controls.Add(this.linkBrowser);
            this.pnlAccess.Controls.Add(this.txtDataPath);
            this.pnlAccess.Location = new System.Drawing.Point(6, 107);
            this.pnlAccess.Name = "pnlAccess";
            this.pnlAccess.Size = new System.Drawing.Size(413, 40);
            this.pnlAccess.TabIndex = 6;
            // 
            // linkBrowser
            // 
            this.linkBrowser.AutoSize = true;
            this.linkBrowser.Location = new System.Drawing.Point(3, 14);
            this.linkBrowser.Name = "linkBrowser";
            this.linkBrowser.Size = new System.Drawing.Size(78, 13);
            this.linkBrowser.TabIndex = 1;
            this.linkBrowser.TabStop = true;
            this.linkBrowser.Text = "Database Path";
            this.linkBrowser.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBrowser_LinkClicked);
            // 
            // txtDataPath
            // 
            this.txtDataPath.Location = new System.Drawing.Point(85, 11);
            this.txtDataPath.Name = "txtDataPath";
            this.txtDataPath.Size = new System.Drawing.Size(322, 20);
            this.txtDataPath.TabIndex = 2;
            // 
            // cmbDatabaseType
            // 
            this.cmbDatabaseType.FormattingEnabled = true;
            this.cmbDatabaseType.Items.AddRange(new object[] {
            "Access",
            "SqlServer"});
            this.cmbDatabaseType.Location = new System.Drawing.Point(91, 84);
            this.cmbDatabaseType.Name = "cmbDatabaseType";
            this.cmbDatabaseType.Size = new System.Drawing.Size(322, 21);
            this.cmbDatabaseType.TabIndex = 5;
            this.cmbDatabaseType.SelectedIndexChanged += new System.EventHandler(this.cmbDatabaseType_SelectedIndexChanged);
            // 
            // cmbApplicationType
            // 
            this.cmbApplicationType.FormattingEnabled = true;
            this.cmbApplicationType.Items.AddRange(new object[] {
            "Busy",
            "Tally"});
            this.cmbApplicationType.Location = new System.Drawing.Point(91, 51);
            this.cmbApplicationType.Name = "cmbApplicationType";
            this.cmbApplicationType.Size = new System.Drawing.Size(322, 21);
            this.cmbApplicationType.TabIndex = 3;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(9, 87);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(56, 13);
            this.lblDatabase.TabIndex = 4;
            this.lblDatabase.Text = "Database:";
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new System.Drawing.Point(9, 54);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(62, 13);
            this.lblApplication.TabIndex = 2;
            this.lblApplication.Text = "Application:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(91, 20);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(322, 20);
            this.txtDescription.TabIndex = 1;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(9, 23);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Description:";
            // 
            // linklblTestConnection
            // 
            this.linklblTestConnection.AutoSize = true;
            this.linklblTestConnection.Location = new System.Drawing.Point(-3, 13);
            this.linklblTestConnection.Name = "linklblTestConnection";
            this.linklblTestConnection.Size = new System.Drawing.Size(35, 13);
            this.linklblTestConnection.TabIndex = 0;
            this.linklblTestConnection.TabStop = true;
            this.linklblTestConnection.Text = "TEST";
            this.linklblTestConnection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblTestConnection_LinkClicked);
            // 
            // btnSaveAndClose
            // 
            this.btnSaveAndClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveAndClose.Location = new System.Drawing.Point(248, 8);
            this.btnSaveAndClose.Name = "btnSaveAndClose";
            this.btnSaveAndClose.Size = new System.Drawing.Size(93, 23);
            this.btnSaveAndClose.TabIndex = 2;
            this.btnSaveAndClose.Text = "Save && Cl&ose";
            this.btnSaveAndClose.UseVisualStyleBackColor = true;
            this.btnSaveAndClose.Click += new System.EventHandler(this.btnSaveAndClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(167, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // DataConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(432, 305);
            this.Controls.Add(this.scMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataConfiguration";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DataConfiguration";
            this.Load += new System.EventHandler(this.DataConfiguration_Load);
            this.Shown += new System.EventHandler(this.DataConfiguration_Shown);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.grpConfig.ResumeLayout(false);
            this.grpConfig.PerformLayout();
            this.pnlSQL.ResumeLayout(false);
            this.pnlSQL.PerformLayout();
            this.pnlAccess.ResumeLayout(false);
            this.pnlAccess.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtServerName;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.ComboBox cmbDatabaseType;
        private System.Windows.Forms.ComboBox cmbApplicationType;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtDataPath;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.GroupBox grpConfig;
        private System.Windows.Forms.Button btnSaveAndClose;
        private System.Windows.Forms.Panel pnlSQL;
        private System.Windows.Forms.Panel pnlAccess;
        private System.Windows.Forms.LinkLabel linklblTestConnection;
        private System.Windows.Forms.LinkLabel linkBrowser;
    }
}
