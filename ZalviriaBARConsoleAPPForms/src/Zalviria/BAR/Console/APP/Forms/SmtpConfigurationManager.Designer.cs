namespace Zalviria.BAR.Console.APP.Forms
{
    partial class SmtpConfigurationManager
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
            this.components = new System.ComponentModel.Container();
            this.cmnuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.dgvSmtpConfiguration = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSmtpServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cmnuOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSmtpConfiguration)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuOptions
            // 
            this.cmnuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuEdit,
            this.cmnuDelete,
            this.toolStripMenuItem1,
            this.cmnuRefresh});
            this.cmnuOptions.Name = "cmnuOptions";
            this.cmnuOptions.Size = new System.Drawing.Size(114, 76);
            // 
            // cmnuEdit
            // 
            this.cmnuEdit.Name = "cmnuEdit";
            this.cmnuEdit.Size = new System.Drawing.Size(113, 22);
            this.cmnuEdit.Text = "Edit";
            this.cmnuEdit.Click += new System.EventHandler(this.cmnuEdit_Click);
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Delete;
            this.cmnuDelete.Name = "cmnuDelete";
            this.cmnuDelete.Size = new System.Drawing.Size(113, 22);
            this.cmnuDelete.Text = "Delete";
            this.cmnuDelete.Click += new System.EventHandler(this.cmnuDelete_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(110, 6);
            // 
            // cmnuRefresh
            // 
            this.cmnuRefresh.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuRefresh.Name = "cmnuRefresh";
            this.cmnuRefresh.Size = new System.Drawing.Size(113, 22);
            this.cmnuRefresh.Text = "Refresh";
            this.cmnuRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(484, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scMain.Location = new System.Drawing.Point(5, 5);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.dgvSmtpConfiguration);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.lblCount);
            this.scMain.Panel2.Controls.Add(this.btnAdd);
            this.scMain.Panel2.Controls.Add(this.btnClose);
            this.scMain.Size = new System.Drawing.Size(559, 440);
            this.scMain.SplitterDistance = 407;
            this.scMain.TabIndex = 5;
            this.scMain.TabStop = false;
            // 
            // dgvSmtpConfiguration
            // 
            this.dgvSmtpConfiguration.AllowUserToAddRows = false;
            this.dgvSmtpConfiguration.AllowUserToDeleteRows = false;
            this.dgvSmtpConfiguration.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSmtpConfiguration.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnID,
            this.clmnName,
            this.clmnEmail,
            this.clmnSmtpServer});
            this.dgvSmtpConfiguration.ContextMenuStrip = this.cmnuOptions;
            this.dgvSmtpConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSmtpConfiguration.Location = new System.Drawing.Point(0, 0);
            this.dgvSmtpConfiguration.MultiSelect = false;
            this.dgvSmtpConfiguration.Name = "dgvSmtpConfiguration";
            this.dgvSmtpConfiguration.ReadOnly = true;
            this.dgvSmtpConfiguration.RowHeadersVisible = false;
            this.dgvSmtpConfiguration.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSmtpConfiguration.Size = new System.Drawing.Size(559, 407);
            this.dgvSmtpConfiguration.StandardTab = true;
            this.dgvSmtpConfiguration.TabIndex = 0;
            this.dgvSmtpConfiguration.DoubleClick += new System.EventHandler(this.dgvSmtpConfiguration_DoubleClick);
            this.dgvSmtpConfiguration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvSmtpConfiguration_KeyDown);
            // 
            // clmnID
            // 
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.ReadOnly = true;
            this.clmnID.Width = 50;
            // 
            // clmnName
            // 
            this.clmnName.HeaderText = "Name";
            this.clmnName.Name = "clmnName";
            this.clmnName.ReadOnly = true;
            // 
            // clmnEmail
            // 
            this.clmnEmail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnEmail.HeaderText = "Email";
            this.clmnEmail.Name = "clmnEmail";
            this.clmnEmail.ReadOnly = true;
            // 
            // clmnSmtpServer
            // 
            this.clmnSmtpServer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSmtpServer.HeaderText = "Smtp Server";
            this.clmnSmtpServer.Name = "clmnSmtpServer";
            this.clmnSmtpServer.ReadOnly = true;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(256, 9);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(47, 13);
            this.lblCount.TabIndex = 5;
            this.lblCount.Text = "Count: 0";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(0, 4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add...";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // SmtpConfigurationManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(569, 450);
            this.Controls.Add(this.scMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmtpConfigurationManager";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "E-mail Accounts";
            this.Shown += new System.EventHandler(this.SMTPConfigurationManager_Shown);
            this.cmnuOptions.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSmtpConfiguration)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.SplitContainer scMain;
        private Zalviria.Win.Core.Controls.GridViewEx dgvSmtpConfiguration;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ContextMenuStrip cmnuOptions;
        private System.Windows.Forms.ToolStripMenuItem cmnuEdit;
        private System.Windows.Forms.ToolStripMenuItem cmnuDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuRefresh;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnID;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSmtpServer;
    }
}
