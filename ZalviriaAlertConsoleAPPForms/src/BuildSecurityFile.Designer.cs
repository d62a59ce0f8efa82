using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls.Forms;
namespace Zalviria.Alert.Console.APP.Forms
{
    class BuildSecurityFile : FormBase
    {
        private GroupBox grpConfig;
        private Label lblCompanies;
        private TextBox txtCompanies;
        private Label lblServerName;
        private TextBox txtPassword;
        private Label lblUserName;
        private Label lblPassword;
        private TextBox txtServer;
        private TextBox txtUserName;
        private SplitContainer scMain;
        private Button btnCancel;
        private Button btnSave;
        private IContainer components = null;
        public BuildSecurityFile()
        {
            InitializeComponent();
        }
        private bool ValidateData()
        {
            if (txtServer.Text.Trim() == string.Empty)
            {
                ShowWarning(Properties.Resources.ValidationServerIsNotSpecified);
                txtServer.Focus();
                return false;
            }
            else if (txtUserName.Text.Trim() == string.Empty)
            {
                ShowWarning(Properties.Resources.ValidationUsernameNotSpecified);
                txtUserName.Focus();
                return false;
            }
            else if (txtPassword.Text.Trim() == string.Empty)
            {
                ShowWarning(Properties.Resources.ValidationPasswordNotSpecified);
                txtPassword.Focus();
                return false;
            }
            else if (txtCompanies.Text.Trim() == string.Empty)
            {
                ShowWarning(Properties.Resources.ValidationCompanyIsNotSpecified);
                txtCompanies.Focus();
                return false;
            }
            return true;
        }
        private Zalviria.Alert.Common.Entites.ESecurityFileInfo GetData()
        {
            Zalviria.Alert.Common.Entites.ESecurityFileInfo info = new Zalviria.Alert.Common.Entites.ESecurityFileInfo();
            info.Server = txtServer.Text.Trim();
            info.Username = txtUserName.Text.Trim();
            info.Password = txtPassword.Text.Trim();
            info.Companies = txtCompanies.Text.Trim();
            return info;
        }
        private void SecurityFile_Load(object sender, EventArgs e)
        {
            try
            {
                Text = Properties.Resources.BuildSecurityFileTitle;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            }
        }

        private void SecurityFile_Shown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            } 
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateData())
                {
                    Cursor = Cursors.WaitCursor;
                    string file = string.Empty;
                    using (Console.BAL.BuildSecurityFile bll = new Console.BAL.BuildSecurityFile())
                    {
                        Zalviria.Alert.Common.Entites.ESecurityFileInfo info = GetData();
                        using (SaveFileDialog dialog = new SaveFileDialog())
                        {
                            dialog.Filter = "Remote security file (*.rsf)|*.rsf|All files (*.*)|*.*";
                            dialog.DefaultExt = "rsf";
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                file = dialog.FileName;
                                bll.Save(info, file);
                                Close();
                            }
                        }
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);ShowError(ex);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(ex); ShowError(ex);
            } 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpConfig = new GroupBox();
            this.lblCompanies = new Label();
            this.txtCompanies = new TextBox();
            this.lblServerName = new Label();
            this.txtPassword = new TextBox();
            this.lblUserName = new Label();
            this.lblPassword = new Label();
            this.txtServer = new TextBox();
            this.txtUserName = new TextBox();
            this.scMain = new SplitContainer();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.grpConfig.SuspendLayout();
            ((ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.SuspendLayout();
            // grpConfig
            this.grpConfig.Controls.Add(this.lblCompanies);
            this.grpConfig.Controls.Add(this.txtCompanies);
            this.grpConfig.Controls.Add(this.lblServerName);
            this.grpConfig.Controls.Add(this.txtPassword);
            this.grpConfig.Controls.Add(this.lblUserName);
            this.grpConfig.Controls.Add(this.lblPassword);
            this.grpConfig.Controls.Add(this.txtServer);
            this.grpConfig.Controls.Add(this.txtUserName);
            this.grpConfig.Dock = DockStyle.Fill;
            this.grpConfig.Location = new Point(0, 0);
            this.grpConfig.Name = "grpConfig";
            this.grpConfig.Size = new Size(402, 249);
            this.grpConfig.TabIndex = 0;
            this.grpConfig.TabStop = false;
            // lblCompanies
            this.lblCompanies.AutoSize = true;
            this.lblCompanies.Location = new Point(4, 117);
            this.lblCompanies.Name = "lblCompanies";
            this.lblCompanies.Size = new Size(62, 13);
            this.lblCompanies.TabIndex = 6;
            this.lblCompanies.Text = "Companies:";
            // txtCompanies
            this.txtCompanies.Location = new Point(72, 113);
            this.txtCompanies.Multiline = true;
            this.txtCompanies.Name = "txtCompanies";
            this.txtCompanies.Size = new Size(323, 122);
            this.txtCompanies.TabIndex = 7;
            // lblServerName
            this.lblServerName.AutoSize = true;
            this.lblServerName.Location = new Point(4, 22);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new Size(41, 13);
            this.lblServerName.TabIndex = 0;
            this.lblServerName.Text = "Server:";
            // txtPassword
            this.txtPassword.Location = new Point(72, 81);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(323, 20);
            this.txtPassword.TabIndex = 5;
            // lblUserName
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(4, 53);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new Size(58, 13);
            this.lblUserName.TabIndex = 2;
            this.lblUserName.Text = "Username:";
            // lblPassword
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(4, 84);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(56, 13);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "Password:";
            // txtServer
            this.txtServer.Location = new Point(72, 19);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(323, 20);
            this.txtServer.TabIndex = 1;
            // txtUserName
            this.txtUserName.Location = new Point(72, 50);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(323, 20);
            this.txtUserName.TabIndex = 3;
            // scMain
            this.scMain.Dock = DockStyle.Fill;
            this.scMain.Location = new Point(5, 5);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = Orientation.Horizontal;
            this.scMain.Panel1.Controls.Add(this.grpConfig);
            this.scMain.Panel2.Controls.Add(this.btnCancel);
            this.scMain.Panel2.Controls.Add(this.btnSave);
            this.scMain.Size = new Size(402, 287);
            this.scMain.SplitterDistance = 249;
            this.scMain.TabIndex = 1;
            this.scMain.TabStop = false;
            // btnCancel
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(326, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // btnSave
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Location = new Point(247, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // BuildSecurityFile
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(412, 297);
            this.Controls.Add(this.scMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuildSecurityFile";
            this.Padding = new Padding(5);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BuildSecurityFile";
            this.Load += new EventHandler(this.SecurityFile_Load);
            this.Shown += new EventHandler(this.SecurityFile_Shown);
            this.grpConfig.ResumeLayout(false);
            this.grpConfig.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
