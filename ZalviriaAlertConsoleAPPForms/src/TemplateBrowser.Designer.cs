namespace Zalviria.Alert.Console.APP.Forms
{
    partial class TemplateBrowser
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateBrowser));
            this.cmnuTemplate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuAddTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEditTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDeleteTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuCreateCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scSub = new System.Windows.Forms.SplitContainer();
            this.trvTemplate = new System.Windows.Forms.TreeView();
            this.rtxtTemplate = new System.Windows.Forms.RichTextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmnuTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).BeginInit();
            this.scSub.Panel1.SuspendLayout();
            this.scSub.Panel2.SuspendLayout();
            this.scSub.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuTemplate
            // 
            this.cmnuTemplate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAddTemplate,
            this.cmnuEditTemplate,
            this.cmnuDeleteTemplate,
            this.toolStripMenuItem1,
            this.cmnuCreateCopy,
            this.toolStripMenuItem4,
            this.cmnuRefresh});
            this.cmnuTemplate.Name = "cmnuOptions";
            this.cmnuTemplate.Size = new System.Drawing.Size(149, 126);
            this.cmnuTemplate.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuTemplate_Opening);
            // 
            // cmnuAddTemplate
            // 
            this.cmnuAddTemplate.Name = "cmnuAddTemplate";
            this.cmnuAddTemplate.Size = new System.Drawing.Size(148, 22);
            this.cmnuAddTemplate.Text = "Add...";
            this.cmnuAddTemplate.Click += new System.EventHandler(this.cmnuAddTemplate_Click);
            // 
            // cmnuEditTemplate
            // 
            this.cmnuEditTemplate.Name = "cmnuEditTemplate";
            this.cmnuEditTemplate.Size = new System.Drawing.Size(148, 22);
            this.cmnuEditTemplate.Text = "Edit...";
            this.cmnuEditTemplate.Click += new System.EventHandler(this.cmnuEditTemplate_Click);
            // 
            // cmnuDeleteTemplate
            // 
            this.cmnuDeleteTemplate.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Delete;
            this.cmnuDeleteTemplate.Name = "cmnuDeleteTemplate";
            this.cmnuDeleteTemplate.Size = new System.Drawing.Size(148, 22);
            this.cmnuDeleteTemplate.Text = "Delete";
            this.cmnuDeleteTemplate.Click += new System.EventHandler(this.cmnuDeleteTemplate_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(145, 6);
            // 
            // cmnuCreateCopy
            // 
            this.cmnuCreateCopy.Name = "cmnuCreateCopy";
            this.cmnuCreateCopy.Size = new System.Drawing.Size(148, 22);
            this.cmnuCreateCopy.Text = "Create Copy...";
            this.cmnuCreateCopy.Click += new System.EventHandler(this.cmnuCreateCopy_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(145, 6);
            // 
            // cmnuRefresh
            // 
            this.cmnuRefresh.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.Refresh;
            this.cmnuRefresh.Name = "cmnuRefresh";
            this.cmnuRefresh.Size = new System.Drawing.Size(148, 22);
            this.cmnuRefresh.Text = "Refresh";
            this.cmnuRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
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
            this.scMain.Panel2.Controls.Add(this.btnOk);
            this.scMain.Panel2.Controls.Add(this.btnCancel);
            this.scMain.Size = new System.Drawing.Size(677, 533);
            this.scMain.SplitterDistance = 496;
            this.scMain.TabIndex = 3;
            this.scMain.TabStop = false;
            // 
            // scSub
            // 
            this.scSub.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSub.Location = new System.Drawing.Point(0, 0);
            this.scSub.Name = "scSub";
            // 
            // scSub.Panel1
            // 
            this.scSub.Panel1.Controls.Add(this.trvTemplate);
            this.scSub.Panel1MinSize = 100;
            // 
            // scSub.Panel2
            // 
            this.scSub.Panel2.Controls.Add(this.rtxtTemplate);
            this.scSub.Panel2MinSize = 200;
            this.scSub.Size = new System.Drawing.Size(677, 496);
            this.scSub.SplitterDistance = 228;
            this.scSub.TabIndex = 3;
            this.scSub.TabStop = false;
            // 
            // trvTemplate
            // 
            this.trvTemplate.ContextMenuStrip = this.cmnuTemplate;
            this.trvTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvTemplate.FullRowSelect = true;
            this.trvTemplate.HideSelection = false;
            this.trvTemplate.Location = new System.Drawing.Point(0, 0);
            this.trvTemplate.MinimumSize = new System.Drawing.Size(100, 200);
            this.trvTemplate.Name = "trvTemplate";
            this.trvTemplate.Size = new System.Drawing.Size(228, 496);
            this.trvTemplate.TabIndex = 1;
            this.trvTemplate.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvTemplate_AfterSelect);
            this.trvTemplate.DoubleClick += new System.EventHandler(this.trvTemplate_DoubleClick);
            // 
            // rtxtTemplate
            // 
            this.rtxtTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtTemplate.Location = new System.Drawing.Point(0, 0);
            this.rtxtTemplate.Name = "rtxtTemplate";
            this.rtxtTemplate.ReadOnly = true;
            this.rtxtTemplate.Size = new System.Drawing.Size(445, 496);
            this.rtxtTemplate.TabIndex = 0;
            this.rtxtTemplate.Text = "";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(524, 8);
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
            this.btnCancel.Location = new System.Drawing.Point(602, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TemplateBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(687, 543);
            this.Controls.Add(this.scMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateBrowser";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Template";
            this.Load += new System.EventHandler(this.TemplateBrowser_Load);
            this.Shown += new System.EventHandler(this.TemplateBrowser_Shown);
            this.cmnuTemplate.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.scSub.Panel1.ResumeLayout(false);
            this.scSub.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).EndInit();
            this.scSub.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmnuTemplate;
        private System.Windows.Forms.ToolStripMenuItem cmnuAddTemplate;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditTemplate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem cmnuRefresh;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStripMenuItem cmnuDeleteTemplate;
        private System.Windows.Forms.SplitContainer scSub;
        private System.Windows.Forms.TreeView trvTemplate;
        private System.Windows.Forms.RichTextBox rtxtTemplate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuCreateCopy;
    }
}
