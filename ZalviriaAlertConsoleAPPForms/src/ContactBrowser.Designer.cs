namespace Zalviria.Alert.Console.APP.Forms
{
    partial class ContactBrowser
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactBrowser));
            this.cmnuGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuAddGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEditGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuGroupManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuGroupRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuContact = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuAddContact = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEditContact = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuContactManager = new System.Windows.Forms.ToolStripMenuItem();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.tcContactBrowser = new System.Windows.Forms.TabControl();
            this.tpLocal = new System.Windows.Forms.TabPage();
            this.scSub = new System.Windows.Forms.SplitContainer();
            this.trvGroup = new System.Windows.Forms.TreeView();
            this.dgvLocal = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnchkContact = new Zalviria.Win.Core.Controls.GridViewCheckBoxColumnEx();
            this.clmnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClmnMobile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.txtSearchLocal = new Zalviria.Win.Core.Controls.TextBoxEx();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmnuGroup.SuspendLayout();
            this.cmnuContact.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.tcContactBrowser.SuspendLayout();
            this.tpLocal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).BeginInit();
            this.scSub.Panel1.SuspendLayout();
            this.scSub.Panel2.SuspendLayout();
            this.scSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLocal)).BeginInit();
            this.pnlSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuGroup
            // 
            this.cmnuGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAddGroup,
            this.cmnuEditGroup,
            this.toolStripMenuItem4,
            this.cmnuGroupManager,
            this.toolStripMenuItem5,
            this.cmnuGroupRefresh});
            this.cmnuGroup.Name = "cmnuOptions";
            this.cmnuGroup.Size = new System.Drawing.Size(131, 104);
            this.cmnuGroup.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuGroup_Opening);
            // 
            // cmnuAddGroup
            // 
            this.cmnuAddGroup.Name = "cmnuAddGroup";
            this.cmnuAddGroup.Size = new System.Drawing.Size(130, 22);
            this.cmnuAddGroup.Text = "Add...";
            this.cmnuAddGroup.Click += new System.EventHandler(this.cmnuAddGroup_Click);
            // 
            // cmnuEditGroup
            // 
            this.cmnuEditGroup.Name = "cmnuEditGroup";
            this.cmnuEditGroup.Size = new System.Drawing.Size(130, 22);
            this.cmnuEditGroup.Text = "Edit...";
            this.cmnuEditGroup.Click += new System.EventHandler(this.cmnuEditGroup_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(127, 6);
            // 
            // cmnuGroupManager
            // 
            this.cmnuGroupManager.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Group;
            this.cmnuGroupManager.Name = "cmnuGroupManager";
            this.cmnuGroupManager.Size = new System.Drawing.Size(130, 22);
            this.cmnuGroupManager.Text = "Manager...";
            this.cmnuGroupManager.Click += new System.EventHandler(this.cmnuGroupManager_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(127, 6);
            // 
            // cmnuGroupRefresh
            // 
            this.cmnuGroupRefresh.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Refresh;
            this.cmnuGroupRefresh.Name = "cmnuGroupRefresh";
            this.cmnuGroupRefresh.Size = new System.Drawing.Size(130, 22);
            this.cmnuGroupRefresh.Text = "Refresh";
            this.cmnuGroupRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
            // 
            // cmnuContact
            // 
            this.cmnuContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAddContact,
            this.cmnuEditContact,
            this.toolStripMenuItem6,
            this.cmnuContactManager});
            this.cmnuContact.Name = "cmnuOptions";
            this.cmnuContact.Size = new System.Drawing.Size(131, 76);
            // 
            // cmnuAddContact
            // 
            this.cmnuAddContact.Name = "cmnuAddContact";
            this.cmnuAddContact.Size = new System.Drawing.Size(130, 22);
            this.cmnuAddContact.Text = "Add...";
            this.cmnuAddContact.Click += new System.EventHandler(this.cmnuAddContact_Click);
            // 
            // cmnuEditContact
            // 
            this.cmnuEditContact.Name = "cmnuEditContact";
            this.cmnuEditContact.Size = new System.Drawing.Size(130, 22);
            this.cmnuEditContact.Text = "Edit...";
            this.cmnuEditContact.Click += new System.EventHandler(this.cmnuEditContact_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(127, 6);
            // 
            // cmnuContactManager
            // 
            this.cmnuContactManager.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Contact;
            this.cmnuContactManager.Name = "cmnuContactManager";
            this.cmnuContactManager.Size = new System.Drawing.Size(130, 22);
            this.cmnuContactManager.Text = "Manager...";
            this.cmnuContactManager.Click += new System.EventHandler(this.cmnuContactManager_Click);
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
            this.scMain.Panel1.Controls.Add(this.tcContactBrowser);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.lblCount);
            this.scMain.Panel2.Controls.Add(this.btnOk);
            this.scMain.Panel2.Controls.Add(this.btnCancel);
            this.scMain.Size = new System.Drawing.Size(855, 573);
            this.scMain.SplitterDistance = 536;
            this.scMain.TabIndex = 2;
            this.scMain.TabStop = false;
            // 
            // tcContactBrowser
            // 
            this.tcContactBrowser.Controls.Add(this.tpLocal);
            this.tcContactBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcContactBrowser.Location = new System.Drawing.Point(0, 0);
            this.tcContactBrowser.Name = "tcContactBrowser";
            this.tcContactBrowser.SelectedIndex = 0;
            this.tcContactBrowser.Size = new System.Drawing.Size(855, 536);
            this.tcContactBrowser.TabIndex = 0;
            // 
            // tpLocal
            // 
            this.tpLocal.Controls.Add(this.scSub);
            this.tpLocal.Location = new System.Drawing.Point(4, 22);
            this.tpLocal.Name = "tpLocal";
            this.tpLocal.Padding = new System.Windows.Forms.Padding(3);
            this.tpLocal.Size = new System.Drawing.Size(847, 510);
            this.tpLocal.TabIndex = 0;
            this.tpLocal.Text = "      Local      ";
            this.tpLocal.UseVisualStyleBackColor = true;
            // 
            // scSub
            // 
            this.scSub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSub.Location = new System.Drawing.Point(3, 3);
            this.scSub.Name = "scSub";
            // 
            // scSub.Panel1
            // 
            this.scSub.Panel1.Controls.Add(this.trvGroup);
            this.scSub.Panel1MinSize = 200;
            // 
            // scSub.Panel2
            // 
            this.scSub.Panel2.Controls.Add(this.dgvLocal);
            this.scSub.Panel2.Controls.Add(this.pnlSearch);
            this.scSub.Panel2MinSize = 450;
            this.scSub.Size = new System.Drawing.Size(841, 504);
            this.scSub.SplitterDistance = 237;
            this.scSub.TabIndex = 0;
            this.scSub.TabStop = false;
            // 
            // trvGroup
            // 
            this.trvGroup.ContextMenuStrip = this.cmnuGroup;
            this.trvGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvGroup.FullRowSelect = true;
            this.trvGroup.HideSelection = false;
            this.trvGroup.Location = new System.Drawing.Point(0, 0);
            this.trvGroup.MinimumSize = new System.Drawing.Size(150, 250);
            this.trvGroup.Name = "trvGroup";
            this.trvGroup.Size = new System.Drawing.Size(237, 504);
            this.trvGroup.TabIndex = 0;
            this.trvGroup.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvGroup_AfterSelect);
            // 
            // dgvLocal
            // 
            this.dgvLocal.AllowUserToAddRows = false;
            this.dgvLocal.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLocal.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLocal.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvLocal.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnchkContact,
            this.clmnID,
            this.clmnName,
            this.clmnEmail,
            this.ClmnMobile});
            this.dgvLocal.ContextMenuStrip = this.cmnuContact;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLocal.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLocal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLocal.Location = new System.Drawing.Point(0, 24);
            this.dgvLocal.MinimumSize = new System.Drawing.Size(250, 200);
            this.dgvLocal.MultiSelect = false;
            this.dgvLocal.Name = "dgvLocal";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLocal.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLocal.RowHeadersVisible = false;
            this.dgvLocal.SelectedRow = null;
            this.dgvLocal.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLocal.Size = new System.Drawing.Size(600, 480);
            this.dgvLocal.StandardTab = true;
            this.dgvLocal.TabIndex = 1;
            this.dgvLocal.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLocal_CellClick);
            this.dgvLocal.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLocal_CellContentClick);
            this.dgvLocal.DoubleClick += new System.EventHandler(this.dgvLocal_DoubleClick);
            // 
            // clmnchkContact
            // 
            this.clmnchkContact.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.clmnchkContact.DataPropertyName = "IsSelected";
            this.clmnchkContact.FillWeight = 33.68665F;
            this.clmnchkContact.HeaderText = "       ";
            this.clmnchkContact.MinimumWidth = 10;
            this.clmnchkContact.Name = "clmnchkContact";
            this.clmnchkContact.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.clmnchkContact.Width = 50;
            // 
            // clmnID
            // 
            this.clmnID.DataPropertyName = "ID";
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.Visible = false;
            // 
            // clmnName
            // 
            this.clmnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnName.DataPropertyName = "Name";
            this.clmnName.HeaderText = "Name";
            this.clmnName.Name = "clmnName";
            this.clmnName.ReadOnly = true;
            // 
            // clmnEmail
            // 
            this.clmnEmail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnEmail.DataPropertyName = "Email";
            this.clmnEmail.HeaderText = "Email";
            this.clmnEmail.Name = "clmnEmail";
            this.clmnEmail.ReadOnly = true;
            // 
            // ClmnMobile
            // 
            this.ClmnMobile.DataPropertyName = "Mobile";
            this.ClmnMobile.HeaderText = "Mobile";
            this.ClmnMobile.Name = "ClmnMobile";
            this.ClmnMobile.ReadOnly = true;
            this.ClmnMobile.Width = 162;
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.txtSearchLocal);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(600, 24);
            this.pnlSearch.TabIndex = 0;
            // 
            // txtSearchLocal
            // 
            this.txtSearchLocal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSearchLocal.Hint = "Search here...";
            this.txtSearchLocal.Location = new System.Drawing.Point(0, 0);
            this.txtSearchLocal.Name = "txtSearchLocal";
            this.txtSearchLocal.Size = new System.Drawing.Size(600, 20);
            this.txtSearchLocal.TabIndex = 0;
            this.txtSearchLocal.TextChanged += new System.EventHandler(this.txtSearchLocal_TextChanged);
            this.txtSearchLocal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchLocal_KeyDown);
            // 
            // lblCount
            // 
            this.lblCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(404, 12);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(47, 13);
            this.lblCount.TabIndex = 0;
            this.lblCount.Text = "Count: 0";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(698, 7);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(776, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ContactBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(865, 583);
            this.Controls.Add(this.scMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 450);
            this.Name = "ContactBrowser";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ContactBrowser";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ContactBrowser_FormClosed);
            this.Load += new System.EventHandler(this.ContactBrowser_Load);
            this.Shown += new System.EventHandler(this.ContactBrowser_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ContactBrowser_KeyDown);
            this.cmnuGroup.ResumeLayout(false);
            this.cmnuContact.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.tcContactBrowser.ResumeLayout(false);
            this.tpLocal.ResumeLayout(false);
            this.scSub.Panel1.ResumeLayout(false);
            this.scSub.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).EndInit();
            this.scSub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLocal)).EndInit();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.TreeView trvGroup;
        private System.Windows.Forms.ContextMenuStrip cmnuGroup;
        private System.Windows.Forms.ToolStripMenuItem cmnuGroupRefresh;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.SplitContainer scSub;
        private System.Windows.Forms.Panel pnlSearch;
        private Zalviria.Win.Core.Controls.TextBoxEx txtSearchLocal;
        private Zalviria.Win.Core.Controls.GridViewEx dgvLocal;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.ContextMenuStrip cmnuContact;
        private System.Windows.Forms.ToolStripMenuItem cmnuAddGroup;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditGroup;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem cmnuGroupManager;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem cmnuAddContact;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditContact;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem cmnuContactManager;
        private System.Windows.Forms.TabControl tcContactBrowser;
        private System.Windows.Forms.TabPage tpLocal;
        private Zalviria.Win.Core.Controls.GridViewCheckBoxColumnEx clmnchkContact;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnID;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnEmail;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClmnMobile;
    }
}
