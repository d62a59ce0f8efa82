namespace Zalviria.Alert.Console.APP.Forms {
    partial class SmsConfigurationManager {
        private Zalviria.Win.Core.Controls.GridViewEx dgvSmsConfiguration;
        private System.Windows.Forms.ContextMenuStrip cmnuOptions;
        private System.Windows.Forms.ToolStripMenuItem cmnuEdit;
        private System.Windows.Forms.ToolStripMenuItem cmnuDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuRefresh;
        private System.Windows.Forms.SplitContainer scSub;
        private System.Windows.Forms.GroupBox grpSearch;
        private System.Windows.Forms.Button bntClear;
        private System.Windows.Forms.Label lblOpt;
        private System.Windows.Forms.ComboBox cmbFilterField;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtFilterValue;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnID;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSID;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnUserName;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmsConfigurationManager));
            this.cmnuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scSub = new System.Windows.Forms.SplitContainer();
            this.grpSearch = new System.Windows.Forms.GroupBox();
            this.bntClear = new System.Windows.Forms.Button();
            this.lblOpt = new System.Windows.Forms.Label();
            this.cmbFilterField = new System.Windows.Forms.ComboBox();
            this.txtFilterValue = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.dgvSmsConfiguration = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cmnuOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).BeginInit();
            this.scSub.Panel1.SuspendLayout();
            this.scSub.Panel2.SuspendLayout();
            this.scSub.SuspendLayout();
            this.grpSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSmsConfiguration)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuOptions
            // 
            this.cmnuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuEdit,
            this.cmnuDelete,
            this.toolStripMenuItem1,
            this.cmnuRefresh});
            this.cmnuOptions.Name = "contextMenuStrip1";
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
            this.cmnuDelete.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Delete;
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
            this.cmnuRefresh.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Refresh;
            this.cmnuRefresh.Name = "cmnuRefresh";
            this.cmnuRefresh.Size = new System.Drawing.Size(113, 22);
            this.cmnuRefresh.Text = "Refresh";
            this.cmnuRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Location = new System.Drawing.Point(478, 18);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "&Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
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
            this.scMain.Panel1.Controls.Add(this.scSub);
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
            // scSub
            // 
            this.scSub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSub.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scSub.Location = new System.Drawing.Point(0, 0);
            this.scSub.Name = "scSub";
            this.scSub.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scSub.Panel1
            // 
            this.scSub.Panel1.Controls.Add(this.grpSearch);
            this.scSub.Panel1MinSize = 75;
            // 
            // scSub.Panel2
            // 
            this.scSub.Panel2.Controls.Add(this.dgvSmsConfiguration);
            this.scSub.Panel2MinSize = 200;
            this.scSub.Size = new System.Drawing.Size(559, 407);
            this.scSub.SplitterDistance = 81;
            this.scSub.TabIndex = 3;
            this.scSub.TabStop = false;
            // 
            // grpSearch
            // 
            this.grpSearch.Controls.Add(this.bntClear);
            this.grpSearch.Controls.Add(this.lblOpt);
            this.grpSearch.Controls.Add(this.cmbFilterField);
            this.grpSearch.Controls.Add(this.btnSearch);
            this.grpSearch.Controls.Add(this.txtFilterValue);
            this.grpSearch.Controls.Add(this.lblFilter);
            this.grpSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSearch.Location = new System.Drawing.Point(0, 0);
            this.grpSearch.Name = "grpSearch";
            this.grpSearch.Size = new System.Drawing.Size(559, 81);
            this.grpSearch.TabIndex = 0;
            this.grpSearch.TabStop = false;
            this.grpSearch.Text = "Search:";
            // 
            // bntClear
            // 
            this.bntClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bntClear.Location = new System.Drawing.Point(478, 46);
            this.bntClear.Name = "bntClear";
            this.bntClear.Size = new System.Drawing.Size(75, 23);
            this.bntClear.TabIndex = 5;
            this.bntClear.Text = "C&lear";
            this.bntClear.UseVisualStyleBackColor = true;
            this.bntClear.Click += new System.EventHandler(this.bntClear_Click);
            // 
            // lblOpt
            // 
            this.lblOpt.AutoSize = true;
            this.lblOpt.Location = new System.Drawing.Point(6, 51);
            this.lblOpt.Name = "lblOpt";
            this.lblOpt.Size = new System.Drawing.Size(37, 13);
            this.lblOpt.TabIndex = 2;
            this.lblOpt.Text = "Value:";
            // 
            // cmbFilterField
            // 
            this.cmbFilterField.FormattingEnabled = true;
            this.cmbFilterField.Location = new System.Drawing.Point(49, 20);
            this.cmbFilterField.Name = "cmbFilterField";
            this.cmbFilterField.Size = new System.Drawing.Size(423, 21);
            this.cmbFilterField.TabIndex = 1;
            // 
            // txtFilterValue
            // 
            this.txtFilterValue.Location = new System.Drawing.Point(49, 48);
            this.txtFilterValue.Name = "txtFilterValue";
            this.txtFilterValue.Size = new System.Drawing.Size(423, 20);
            this.txtFilterValue.TabIndex = 3;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(6, 23);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(32, 13);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "Field:";
            // 
            // dgvSmsConfiguration
            // 
            this.dgvSmsConfiguration.AllowUserToAddRows = false;
            this.dgvSmsConfiguration.AllowUserToDeleteRows = false;
            this.dgvSmsConfiguration.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSmsConfiguration.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnID,
            this.clmnSID,
            this.clmnUserName});
            this.dgvSmsConfiguration.ContextMenuStrip = this.cmnuOptions;
            this.dgvSmsConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSmsConfiguration.Location = new System.Drawing.Point(0, 0);
            this.dgvSmsConfiguration.MultiSelect = false;
            this.dgvSmsConfiguration.Name = "dgvSmsConfiguration";
            this.dgvSmsConfiguration.ReadOnly = true;
            this.dgvSmsConfiguration.RowHeadersVisible = false;
            this.dgvSmsConfiguration.SelectedRow = null;
            this.dgvSmsConfiguration.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSmsConfiguration.Size = new System.Drawing.Size(559, 322);
            this.dgvSmsConfiguration.StandardTab = true;
            this.dgvSmsConfiguration.TabIndex = 0;
            this.dgvSmsConfiguration.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvSmsConfiguration_CellFormatting);
            this.dgvSmsConfiguration.DoubleClick += new System.EventHandler(this.dgvSmsConfiguration_DoubleClick);
            this.dgvSmsConfiguration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvSmsConfiguration_KeyDown);
            // 
            // clmnID
            // 
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.ReadOnly = true;
            // 
            // clmnSID
            // 
            this.clmnSID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSID.HeaderText = "SID";
            this.clmnSID.Name = "clmnSID";
            this.clmnSID.ReadOnly = true;
            // 
            // clmnUserName
            // 
            this.clmnUserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnUserName.HeaderText = "Username";
            this.clmnUserName.Name = "clmnUserName";
            this.clmnUserName.ReadOnly = true;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(254, 9);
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
            // SmsConfigurationManager
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(569, 450);
            this.Controls.Add(this.scMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmsConfigurationManager";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMSConfigurationManager";
            this.Load += new System.EventHandler(this.SMSConfigurationManager_Load);
            this.Shown += new System.EventHandler(this.SMSConfigurationManager_Shown);
            this.cmnuOptions.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.scSub.Panel1.ResumeLayout(false);
            this.scSub.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).EndInit();
            this.scSub.ResumeLayout(false);
            this.grpSearch.ResumeLayout(false);
            this.grpSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSmsConfiguration)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
