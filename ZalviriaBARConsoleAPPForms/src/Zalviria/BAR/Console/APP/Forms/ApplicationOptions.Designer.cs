namespace Zalviria.BAR.Console.APP.Forms
{
    partial class ApplicationOptions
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
            this.grpGeneral = new System.Windows.Forms.GroupBox();
            this.lblTempFolder = new System.Windows.Forms.Label();
            this.txtTempFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.grpSizes = new System.Windows.Forms.GroupBox();
            this.lblFtpFileSize = new System.Windows.Forms.Label();
            this.nudFtpFileSize = new System.Windows.Forms.NumericUpDown();
            this.lblFtpFileChunkSize = new System.Windows.Forms.Label();
            this.nudFtpFileChunkSize = new System.Windows.Forms.NumericUpDown();
            this.lblGoogleFileSize = new System.Windows.Forms.Label();
            this.nudGoogleFileSize = new System.Windows.Forms.NumericUpDown();
            this.lblGoogleFileChunkSize = new System.Windows.Forms.Label();
            this.nudGoogleFileChunkSize = new System.Windows.Forms.NumericUpDown();
            this.lblEmailFileSize = new System.Windows.Forms.Label();
            this.nudEmailFileSize = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpGeneral.SuspendLayout();
            this.grpSizes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFtpFileSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFtpFileChunkSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGoogleFileSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGoogleFileChunkSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEmailFileSize)).BeginInit();
            this.SuspendLayout();
            // 
            // grpGeneral
            // 
            this.grpGeneral.Controls.Add(this.lblTempFolder);
            this.grpGeneral.Controls.Add(this.txtTempFolder);
            this.grpGeneral.Controls.Add(this.btnBrowse);
            this.grpGeneral.Location = new System.Drawing.Point(8, 8);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Size = new System.Drawing.Size(368, 55);
            this.grpGeneral.TabIndex = 0;
            this.grpGeneral.TabStop = false;
            this.grpGeneral.Text = "General:";
            // 
            // lblTempFolder
            // 
            this.lblTempFolder.AutoSize = true;
            this.lblTempFolder.Location = new System.Drawing.Point(6, 25);
            this.lblTempFolder.Name = "lblTempFolder";
            this.lblTempFolder.TabIndex = 0;
            this.lblTempFolder.Text = "Temp folder:";
            // 
            // txtTempFolder
            // 
            this.txtTempFolder.Location = new System.Drawing.Point(80, 22);
            this.txtTempFolder.Name = "txtTempFolder";
            this.txtTempFolder.Size = new System.Drawing.Size(245, 20);
            this.txtTempFolder.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(331, 20);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(30, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // grpSizes
            // 
            this.grpSizes.Controls.Add(this.lblFtpFileSize);
            this.grpSizes.Controls.Add(this.nudFtpFileSize);
            this.grpSizes.Controls.Add(this.lblFtpFileChunkSize);
            this.grpSizes.Controls.Add(this.nudFtpFileChunkSize);
            this.grpSizes.Controls.Add(this.lblGoogleFileSize);
            this.grpSizes.Controls.Add(this.nudGoogleFileSize);
            this.grpSizes.Controls.Add(this.lblGoogleFileChunkSize);
            this.grpSizes.Controls.Add(this.nudGoogleFileChunkSize);
            this.grpSizes.Controls.Add(this.lblEmailFileSize);
            this.grpSizes.Controls.Add(this.nudEmailFileSize);
            this.grpSizes.Location = new System.Drawing.Point(8, 70);
            this.grpSizes.Name = "grpSizes";
            this.grpSizes.Size = new System.Drawing.Size(368, 175);
            this.grpSizes.TabIndex = 1;
            this.grpSizes.TabStop = false;
            this.grpSizes.Text = "Transfer:";
            // 
            // lblFtpFileSize
            // 
            this.lblFtpFileSize.AutoSize = true;
            this.lblFtpFileSize.Location = new System.Drawing.Point(6, 28);
            this.lblFtpFileSize.Name = "lblFtpFileSize";
            this.lblFtpFileSize.TabIndex = 0;
            this.lblFtpFileSize.Text = "FTP part size (MB):";
            // 
            // nudFtpFileSize
            // 
            this.nudFtpFileSize.Location = new System.Drawing.Point(180, 25);
            this.nudFtpFileSize.Maximum = new decimal(new int[] { 102400, 0, 0, 0 });
            this.nudFtpFileSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFtpFileSize.Name = "nudFtpFileSize";
            this.nudFtpFileSize.Size = new System.Drawing.Size(100, 20);
            this.nudFtpFileSize.TabIndex = 1;
            this.nudFtpFileSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblFtpFileChunkSize
            // 
            this.lblFtpFileChunkSize.AutoSize = true;
            this.lblFtpFileChunkSize.Location = new System.Drawing.Point(6, 58);
            this.lblFtpFileChunkSize.Name = "lblFtpFileChunkSize";
            this.lblFtpFileChunkSize.TabIndex = 2;
            this.lblFtpFileChunkSize.Text = "FTP chunk size (KB):";
            // 
            // nudFtpFileChunkSize
            // 
            this.nudFtpFileChunkSize.Location = new System.Drawing.Point(180, 55);
            this.nudFtpFileChunkSize.Maximum = new decimal(new int[] { 102400, 0, 0, 0 });
            this.nudFtpFileChunkSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFtpFileChunkSize.Name = "nudFtpFileChunkSize";
            this.nudFtpFileChunkSize.Size = new System.Drawing.Size(100, 20);
            this.nudFtpFileChunkSize.TabIndex = 3;
            this.nudFtpFileChunkSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblGoogleFileSize
            // 
            this.lblGoogleFileSize.AutoSize = true;
            this.lblGoogleFileSize.Location = new System.Drawing.Point(6, 88);
            this.lblGoogleFileSize.Name = "lblGoogleFileSize";
            this.lblGoogleFileSize.TabIndex = 4;
            this.lblGoogleFileSize.Text = "Google Drive part size (MB):";
            // 
            // nudGoogleFileSize
            // 
            this.nudGoogleFileSize.Location = new System.Drawing.Point(180, 85);
            this.nudGoogleFileSize.Maximum = new decimal(new int[] { 102400, 0, 0, 0 });
            this.nudGoogleFileSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGoogleFileSize.Name = "nudGoogleFileSize";
            this.nudGoogleFileSize.Size = new System.Drawing.Size(100, 20);
            this.nudGoogleFileSize.TabIndex = 5;
            this.nudGoogleFileSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblGoogleFileChunkSize
            // 
            this.lblGoogleFileChunkSize.AutoSize = true;
            this.lblGoogleFileChunkSize.Location = new System.Drawing.Point(6, 118);
            this.lblGoogleFileChunkSize.Name = "lblGoogleFileChunkSize";
            this.lblGoogleFileChunkSize.TabIndex = 6;
            this.lblGoogleFileChunkSize.Text = "Google Drive chunk size (KB):";
            // 
            // nudGoogleFileChunkSize
            // 
            this.nudGoogleFileChunkSize.Location = new System.Drawing.Point(180, 115);
            this.nudGoogleFileChunkSize.Maximum = new decimal(new int[] { 102400, 0, 0, 0 });
            this.nudGoogleFileChunkSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudGoogleFileChunkSize.Name = "nudGoogleFileChunkSize";
            this.nudGoogleFileChunkSize.Size = new System.Drawing.Size(100, 20);
            this.nudGoogleFileChunkSize.TabIndex = 7;
            this.nudGoogleFileChunkSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblEmailFileSize
            // 
            this.lblEmailFileSize.AutoSize = true;
            this.lblEmailFileSize.Location = new System.Drawing.Point(6, 148);
            this.lblEmailFileSize.Name = "lblEmailFileSize";
            this.lblEmailFileSize.TabIndex = 8;
            this.lblEmailFileSize.Text = "E-mail part size (MB):";
            // 
            // nudEmailFileSize
            // 
            this.nudEmailFileSize.Location = new System.Drawing.Point(180, 145);
            this.nudEmailFileSize.Maximum = new decimal(new int[] { 102400, 0, 0, 0 });
            this.nudEmailFileSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudEmailFileSize.Name = "nudEmailFileSize";
            this.nudEmailFileSize.Size = new System.Drawing.Size(100, 20);
            this.nudEmailFileSize.TabIndex = 9;
            this.nudEmailFileSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(220, 253);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(301, 253);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ApplicationOptions
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 284);
            this.Controls.Add(this.grpGeneral);
            this.Controls.Add(this.grpSizes);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApplicationOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Shown += new System.EventHandler(this.ApplicationOptions_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.nudFtpFileSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFtpFileChunkSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGoogleFileSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGoogleFileChunkSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEmailFileSize)).EndInit();
            this.grpSizes.ResumeLayout(false);
            this.grpSizes.PerformLayout();
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox grpGeneral;
        private System.Windows.Forms.Label lblTempFolder;
        private System.Windows.Forms.TextBox txtTempFolder;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox grpSizes;
        private System.Windows.Forms.Label lblFtpFileSize;
        private System.Windows.Forms.NumericUpDown nudFtpFileSize;
        private System.Windows.Forms.Label lblFtpFileChunkSize;
        private System.Windows.Forms.NumericUpDown nudFtpFileChunkSize;
        private System.Windows.Forms.Label lblGoogleFileSize;
        private System.Windows.Forms.NumericUpDown nudGoogleFileSize;
        private System.Windows.Forms.Label lblGoogleFileChunkSize;
        private System.Windows.Forms.NumericUpDown nudGoogleFileChunkSize;
        private System.Windows.Forms.Label lblEmailFileSize;
        private System.Windows.Forms.NumericUpDown nudEmailFileSize;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
