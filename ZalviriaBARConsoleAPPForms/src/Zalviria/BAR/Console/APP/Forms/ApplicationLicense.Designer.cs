namespace Zalviria.BAR.Console.APP.Forms
{
    partial class ApplicationLicense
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpLicense = new System.Windows.Forms.GroupBox();
            this.lblEdition = new System.Windows.Forms.Label();
            this.lblEditionValue = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStatusValue = new System.Windows.Forms.Label();
            this.lblMachineCode = new System.Windows.Forms.Label();
            this.txtMachineCode = new System.Windows.Forms.TextBox();
            this.grpActivate = new System.Windows.Forms.GroupBox();
            this.lblLicenseServer = new System.Windows.Forms.Label();
            this.cmbLicenseServer = new System.Windows.Forms.ComboBox();
            this.rbtnTrial = new System.Windows.Forms.RadioButton();
            this.rbtnLicense = new System.Windows.Forms.RadioButton();
            this.lblCustomerCode = new System.Windows.Forms.Label();
            this.txtCustomerCode = new System.Windows.Forms.TextBox();
            this.lblActivationCode = new System.Windows.Forms.Label();
            this.txtActivationCode = new System.Windows.Forms.TextBox();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpLicense.SuspendLayout();
            this.grpActivate.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLicense
            // 
            this.grpLicense.Controls.Add(this.lblEdition);
            this.grpLicense.Controls.Add(this.lblEditionValue);
            this.grpLicense.Controls.Add(this.lblStatus);
            this.grpLicense.Controls.Add(this.lblStatusValue);
            this.grpLicense.Controls.Add(this.lblMachineCode);
            this.grpLicense.Controls.Add(this.txtMachineCode);
            this.grpLicense.Location = new System.Drawing.Point(8, 8);
            this.grpLicense.Name = "grpLicense";
            this.grpLicense.Size = new System.Drawing.Size(418, 120);
            this.grpLicense.TabIndex = 0;
            this.grpLicense.TabStop = false;
            this.grpLicense.Text = "License:";
            // 
            // lblEdition
            // 
            this.lblEdition.AutoSize = true;
            this.lblEdition.Location = new System.Drawing.Point(6, 22);
            this.lblEdition.Name = "lblEdition";
            this.lblEdition.TabIndex = 0;
            this.lblEdition.Text = "Edition:";
            // 
            // lblEditionValue
            // 
            this.lblEditionValue.AutoSize = true;
            this.lblEditionValue.Location = new System.Drawing.Point(95, 22);
            this.lblEditionValue.Name = "lblEditionValue";
            this.lblEditionValue.TabIndex = 1;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(6, 44);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Status:";
            // 
            // lblStatusValue
            // 
            this.lblStatusValue.Location = new System.Drawing.Point(95, 44);
            this.lblStatusValue.Name = "lblStatusValue";
            this.lblStatusValue.Size = new System.Drawing.Size(315, 40);
            this.lblStatusValue.TabIndex = 3;
            // 
            // lblMachineCode
            // 
            this.lblMachineCode.AutoSize = true;
            this.lblMachineCode.Location = new System.Drawing.Point(6, 92);
            this.lblMachineCode.Name = "lblMachineCode";
            this.lblMachineCode.TabIndex = 4;
            this.lblMachineCode.Text = "Machine code:";
            // 
            // txtMachineCode
            // 
            this.txtMachineCode.Location = new System.Drawing.Point(95, 89);
            this.txtMachineCode.Name = "txtMachineCode";
            this.txtMachineCode.ReadOnly = true;
            this.txtMachineCode.Size = new System.Drawing.Size(315, 20);
            this.txtMachineCode.TabIndex = 5;
            // 
            // grpActivate
            // 
            this.grpActivate.Controls.Add(this.lblLicenseServer);
            this.grpActivate.Controls.Add(this.cmbLicenseServer);
            this.grpActivate.Controls.Add(this.rbtnTrial);
            this.grpActivate.Controls.Add(this.rbtnLicense);
            this.grpActivate.Controls.Add(this.lblCustomerCode);
            this.grpActivate.Controls.Add(this.txtCustomerCode);
            this.grpActivate.Controls.Add(this.lblActivationCode);
            this.grpActivate.Controls.Add(this.txtActivationCode);
            this.grpActivate.Controls.Add(this.btnActivate);
            this.grpActivate.Location = new System.Drawing.Point(8, 134);
            this.grpActivate.Name = "grpActivate";
            this.grpActivate.Size = new System.Drawing.Size(418, 150);
            this.grpActivate.TabIndex = 1;
            this.grpActivate.TabStop = false;
            this.grpActivate.Text = "Activate:";
            // 
            // lblLicenseServer
            // 
            this.lblLicenseServer.AutoSize = true;
            this.lblLicenseServer.Location = new System.Drawing.Point(6, 25);
            this.lblLicenseServer.Name = "lblLicenseServer";
            this.lblLicenseServer.TabIndex = 0;
            this.lblLicenseServer.Text = "License server:";
            // 
            // cmbLicenseServer
            // 
            this.cmbLicenseServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLicenseServer.Location = new System.Drawing.Point(95, 22);
            this.cmbLicenseServer.Name = "cmbLicenseServer";
            this.cmbLicenseServer.Size = new System.Drawing.Size(315, 21);
            this.cmbLicenseServer.TabIndex = 1;
            // 
            // rbtnTrial
            // 
            this.rbtnTrial.AutoSize = true;
            this.rbtnTrial.Checked = true;
            this.rbtnTrial.Location = new System.Drawing.Point(95, 50);
            this.rbtnTrial.Name = "rbtnTrial";
            this.rbtnTrial.TabIndex = 2;
            this.rbtnTrial.TabStop = true;
            this.rbtnTrial.Text = "Trial";
            this.rbtnTrial.UseVisualStyleBackColor = true;
            // 
            // rbtnLicense
            // 
            this.rbtnLicense.AutoSize = true;
            this.rbtnLicense.Location = new System.Drawing.Point(170, 50);
            this.rbtnLicense.Name = "rbtnLicense";
            this.rbtnLicense.TabIndex = 3;
            this.rbtnLicense.Text = "License";
            this.rbtnLicense.UseVisualStyleBackColor = true;
            this.rbtnLicense.CheckedChanged += new System.EventHandler(this.rbtnLicense_CheckedChanged);
            // 
            // lblCustomerCode
            // 
            this.lblCustomerCode.AutoSize = true;
            this.lblCustomerCode.Location = new System.Drawing.Point(6, 78);
            this.lblCustomerCode.Name = "lblCustomerCode";
            this.lblCustomerCode.TabIndex = 4;
            this.lblCustomerCode.Text = "Customer code:";
            // 
            // txtCustomerCode
            // 
            this.txtCustomerCode.Enabled = false;
            this.txtCustomerCode.Location = new System.Drawing.Point(95, 75);
            this.txtCustomerCode.Name = "txtCustomerCode";
            this.txtCustomerCode.Size = new System.Drawing.Size(315, 20);
            this.txtCustomerCode.TabIndex = 5;
            // 
            // lblActivationCode
            // 
            this.lblActivationCode.AutoSize = true;
            this.lblActivationCode.Location = new System.Drawing.Point(6, 104);
            this.lblActivationCode.Name = "lblActivationCode";
            this.lblActivationCode.TabIndex = 6;
            this.lblActivationCode.Text = "Activation code:";
            // 
            // txtActivationCode
            // 
            this.txtActivationCode.Enabled = false;
            this.txtActivationCode.Location = new System.Drawing.Point(95, 101);
            this.txtActivationCode.Name = "txtActivationCode";
            this.txtActivationCode.Size = new System.Drawing.Size(315, 20);
            this.txtActivationCode.TabIndex = 7;
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(335, 124);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(75, 23);
            this.btnActivate.TabIndex = 8;
            this.btnActivate.Text = "&Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(351, 292);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ApplicationLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(434, 323);
            this.Controls.Add(this.grpLicense);
            this.Controls.Add(this.grpActivate);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationLicense";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License";
            this.Shown += new System.EventHandler(this.ApplicationLicense_Shown);
            this.grpLicense.ResumeLayout(false);
            this.grpLicense.PerformLayout();
            this.grpActivate.ResumeLayout(false);
            this.grpActivate.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpLicense;
        private System.Windows.Forms.Label lblEdition;
        private System.Windows.Forms.Label lblEditionValue;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblStatusValue;
        private System.Windows.Forms.Label lblMachineCode;
        private System.Windows.Forms.TextBox txtMachineCode;
        private System.Windows.Forms.GroupBox grpActivate;
        private System.Windows.Forms.Label lblLicenseServer;
        private System.Windows.Forms.ComboBox cmbLicenseServer;
        private System.Windows.Forms.RadioButton rbtnTrial;
        private System.Windows.Forms.RadioButton rbtnLicense;
        private System.Windows.Forms.Label lblCustomerCode;
        private System.Windows.Forms.TextBox txtCustomerCode;
        private System.Windows.Forms.Label lblActivationCode;
        private System.Windows.Forms.TextBox txtActivationCode;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.Button btnClose;
    }
}
