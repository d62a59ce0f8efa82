/*
 * Shows SMTP groups as checkable nodes under one root in a tree, and lists the configurations of
 * the selected or checked group in the grid beside it. LoadData builds the tree and stores each
 * group's configuration list in its node's Tag, and the tree events bind that list to the grid.
 * Add, edit and manager dialogs are opened modally with their DataChanged event wired to
 * SmtpGroupBrowser_DataChanged, which rebuilds the tree. Before opening a dialog, the handlers
 * remember the selected node and grid row so the rebuild can restore them. OK picks the checked
 * group and, on close, hands it to the opener through the inherited DataUpdated and
 * DataChangedEventArgs members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Browser Form to display the SMTP configuration and groups
    /// </summary>
    internal class SmtpBrowser : FormBase
    {
        #region Private Members
        private ContextMenuStrip cmnuSmtpConfiguration;
        private ToolStripMenuItem cmnuAddSmtpConfiguration;
        private ToolStripMenuItem cmnuEditSmtpConfiguration;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem cmnuSmtpConfigurationManager;
        private Button btnOk;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem cmnuEditSmtpGroup;
        private ToolStripMenuItem cmnuAddSmtpGroup;
        private ContextMenuStrip cmnuGroup;
        private ToolStripMenuItem cmnuSmtpGroupManager;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem cmnuGroupRefresh;
        private TreeView trvGroup;
        private SplitContainer scSub;
        private SplitContainer scMain;
        private Button btnCancel;
        private Win.Core.Controls.GridViewEx dgvConfigurations;
        private DataGridViewTextBoxColumn clmnID;
        private DataGridViewTextBoxColumn clmnEmail;
        /// <summary>
        /// Group chosen by OK. It is only handed to the opener in FormClosed, and only when
        /// SaveChanges is true.
        /// </summary>
        private ESmtpGroup smtpGroup = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set to true only by btnOk_Click, after the checked group is found to have at least one
        /// configuration. Cancel resets it to false.
        /// </summary>
        private bool SaveChanges { get; set; }
        /// <summary>
        /// ID of the group that LoadData checks when building the tree. The parameterless
        /// constructor leaves it at 0.
        /// </summary>
        private long GroupID { get; set; }
        /// <summary>
        /// Tree node remembered before a child dialog opens. LoadData compares its Index with each
        /// new child's position to reselect the same slot after a rebuild.
        /// </summary>
        private TreeNode SelectedGroup { get; set; }
        /// <summary>
        /// Grid row remembered before a configuration dialog opens, so that
        /// SmtpGroupBrowser_DataChanged can reselect it after the grid is rebound.
        /// </summary>
        private int SelctedRowIndex { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Opens the browser with the group whose ID matches groupID shown checked once the tree
        /// loads.
        /// </summary>
        public SmtpBrowser(long groupID)
        {
            this.InitializeComponent();
            this.GroupID = groupID;
        }

        public SmtpBrowser()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Public Methods
        public new void Dispose()
        {
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Edit SMTP configuration
        /// </summary>
        private void EditSmtpConfiguration()
        {
            if (this.dgvConfigurations.SelectedRows.Count <= 0)
                return;
            // Reads the ID from the hidden clmnID column of the selected row. This ID, rather than
            // the 0 used by the Add handler, is what is passed to the dialog.
            var configurationId = long.Parse(this.dgvConfigurations.SelectedRows[0].Cells[this.clmnID.Index].Value.ToString());
            // Stores the row index so the refresh after the dialog closes can reselect the same
            // row.
            if (this.dgvConfigurations.Rows.Count > 0)
                this.SelctedRowIndex = this.dgvConfigurations.SelectedRow.Index;
            this.SelectedGroup = this.trvGroup.SelectedNode;
            // The handler is attached before ShowDialog, so any DataChanged the dialog raises
            // rebuilds this form. The using block disposes the dialog once it is closed.
            using (var smtpConfiguration = new SmtpConfiguration(configurationId))
            {
                smtpConfiguration.DataChanged += this.SmtpGroupBrowser_DataChanged;
                smtpConfiguration.ShowDialog();
            }
        }

        /// <summary>
        /// Edit the SMTP Group
        /// </summary>
        private void EditSmtpGroup()
        {
            if (this.trvGroup.SelectedNode == null)
                return;

            // The node holds only the group's name, so the group list is reloaded to map the name
            // to an ID.
            List<ESmtpGroup> smtpGroups = null;
            using (var sgroup = new BAL.SmtpGroup())
            {
                // Passes false here, while LoadData and btnOk_Click pass true.
                smtpGroups = sgroup.List(false);
            }

            this.SelectedGroup = this.trvGroup.SelectedNode;
            string selecteGroup = this.trvGroup.SelectedNode.Text;
            // Matches on the node text. If no group has that name, FirstOrDefault yields 0, which
            // is the same value the Add handler passes to SmtpGroup.
            var groupID = (from s in smtpGroups where s.Name == selecteGroup select s.ID).FirstOrDefault();
            using (var smtpGroup = new SmtpGroup(groupID))
            {
                smtpGroup.DataChanged += this.SmtpGroupBrowser_DataChanged;
                smtpGroup.ShowDialog();
            }
        }

        /// <summary>
        /// Load SMTP configurations
        /// </summary>
        /// <param name="configurations">SMTP configurations</param>
        private void LoadConfiguration(List<ESmtpConfiguration> configurations)
        {
            // Clearing the source first forces the grid to rebind, even when the same list
            // instance is assigned again after a refresh.
            this.dgvConfigurations.DataSource = null;
            this.dgvConfigurations.DataSource = configurations;
        }

        /// <summary>
        /// Load configurations and groups
        /// </summary>
        private void LoadData()
        {
            List<ESmtpGroup> groups = null;
            // The root is added at index 0, and every other lookup in this form goes through
            // Nodes[0]. Callers must clear the tree first, or Nodes[0] would still be the old
            // root. The cmnuSmtpGroup_Opening handler compares against this same literal text.
            var root = this.trvGroup.Nodes.Add("SMTP Group");
            // The root gets no Tag, so the AfterCheck and AfterSelect handlers never bind a list
            // for it.
            root.HideCheckBox();
            using (var smtpGroubBal = new BAL.SmtpGroup())
            {
                groups = smtpGroubBal.List(true);
            }
            // Children are added in order, so index always equals the new node's position under
            // the root. Both the Tag assignment and the reselect check rely on that.
            var index = 0;
            foreach (ESmtpGroup group in groups)
            {
                this.trvGroup.Nodes[0].Nodes.Add(group.Name);
                // The node carries the group's configuration list, which is bound straight into
                // the grid on select or check, with no further query.
                this.trvGroup.Nodes[0].Nodes[index].Tag = group.SmtpConfigurations;
                if (this.SelectedGroup != null)
                {
                    // Reselection is by position, not by name. If groups are added or removed in
                    // between, the node at the old position may belong to a different group.
                    if (index == this.SelectedGroup.Index)
                    {
                        this.trvGroup.SelectedNode = this.trvGroup.Nodes[0].Nodes[index];
                    }
                }
                if (this.GroupID == group.ID)
                {
                    // Setting Checked raises AfterCheck. Because the node has a Tag, that handler
                    // selects it, unchecks the others and binds its configurations.
                    this.trvGroup.Nodes[0].Nodes[index].Checked = true;
                }
                index++;
            }
        }
        #endregion

        #region Windows Event
        /// <summary>
        /// Refresh the SMTP Configuration, while updated
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void SmtpGroupBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                // Clearing is needed because LoadData appends a new root and then addresses
                // Nodes[0].
                this.trvGroup.Nodes.Clear();
                this.LoadData();
                this.trvGroup.Nodes[0].Expand();
                // The selected node was chosen inside LoadData, from the remembered SelectedGroup.
                // If nothing matched, the grid keeps whatever source it had.
                if (this.trvGroup.SelectedNode != null && this.trvGroup.SelectedNode.Tag != null)
                {
                    var smtpConfigurations = (List<ESmtpConfiguration>)this.trvGroup.SelectedNode.Tag;
                    this.LoadConfiguration(smtpConfigurations);
                    if (this.dgvConfigurations.Rows.Count > 0)
                        this.dgvConfigurations.Rows[0].Selected = true;
                }

                // Row 0 is already selected just above, so only a positive remembered index needs
                // work. The row count check keeps it in range. Example: SelctedRowIndex 2 with 3
                // rows gives 3 >= 3, so row 2 is selected; with 2 rows it is skipped.
                if (this.SelctedRowIndex > 0 && this.dgvConfigurations.Rows.Count >= this.SelctedRowIndex + 1)
                {
                    this.dgvConfigurations.Rows[this.SelctedRowIndex].Selected = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Form load event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void SmtpGroupBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = string.Format("{0}", Resources.SMTPBrowserTitle);
                // Lets the form see key events before its child controls do.
                this.KeyPreview = true;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Form shows event - load data
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void SmtpGroupBrowser_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Data is loaded on Shown rather than Load, so the wait cursor is set on a visible
                // form while the group list is read.
                this.LoadData();
                this.trvGroup.Nodes[0].Expand();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Form closed event - Inform to mother form that data updated
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void SmtpGroupBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // DataUpdated and the event data are set only after a successful OK. Closing any
                // other way leaves them untouched.
                if (this.SaveChanges)
                {
                    this.DataUpdated = true;
                    this.DataChangedEventArgs.Data = this.smtpGroup;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Ok button clicked event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode groupNode = null;
                // Takes the first checked child. AfterCheck unchecks all others when one is
                // checked, so normally at most one is checked.
                foreach (TreeNode node in this.trvGroup.Nodes[0].Nodes)
                {
                    if (node.Checked)
                    {
                        groupNode = node;
                        break;
                    }
                }

                if (groupNode != null)
                {
                    using (var smtpGroupBal = new BAL.SmtpGroup())
                    {
                        // Re-reads the groups and matches on the node text to get the full group
                        // object that will be returned.
                        this.smtpGroup = (from t in smtpGroupBal.List(true) where t.Name == groupNode.Text select t).FirstOrDefault();
                    }

                    if (this.smtpGroup.SmtpConfigurations.Count <= 0)
                    {
                        // Returning here leaves the form open, so the user can pick another group
                        // or cancel.
                        this.ShowWarning(string.Format(Resources.WarningGroupHasNoSmtpConfiguration, groupNode.Text));
                        return;
                    }
                    this.SaveChanges = true;
                }
                // Reached with no checked group as well. In that case the form closes with
                // SaveChanges unchanged.
                this.Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Cancel button clicked event
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arg</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // btnCancel is also the form's CancelButton, so Esc reaches this handler too.
                this.SaveChanges = false;
                this.Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuSmtpGroupManager_Click(object sender, EventArgs e)
        {
            try
            {
                using (var smtpGroupManager = new SmtpGroupManager())
                {
                    // The node is remembered before the dialog opens, because a DataChanged raised
                    // while it is open rebuilds the tree.
                    this.SelectedGroup = this.trvGroup.SelectedNode;
                    smtpGroupManager.DataChanged += this.SmtpGroupBrowser_DataChanged;
                    smtpGroupManager.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuAddSmtpGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes 0 to open the group dialog for a new group, in contrast with
                // EditSmtpGroup, which passes a looked-up ID.
                using (var smtpGroup = new SmtpGroup(0))
                {
                    this.SelectedGroup = this.trvGroup.SelectedNode;
                    smtpGroup.DataChanged += this.SmtpGroupBrowser_DataChanged;
                    smtpGroup.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuEditSmtpGroup_Click(object sender, EventArgs e)
        {
            try
            {
                this.EditSmtpGroup();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuSmtpGroup_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // The root is recognised by its text. It must stay in step with the literal used
                // in LoadData, or Edit would be enabled on the root.
                if (this.trvGroup.SelectedNode == null || this.trvGroup.SelectedNode.Text == "SMTP Group")
                {
                    this.cmnuEditSmtpGroup.Enabled = false;
                }
                else
                {
                    this.cmnuEditSmtpGroup.Enabled = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the same rebuild as SmtpGroupBrowser_DataChanged, but does not rebind the
                // grid afterwards.
                this.trvGroup.Nodes.Clear();
                this.LoadData();
                this.trvGroup.Nodes[0].Expand();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuSmtpConfigurationManager_Click(object sender, EventArgs e)
        {
            try
            {
                using (var smtpConfigurationManager = new SmtpConfigurationManager())
                {
                    this.SelectedGroup = this.trvGroup.SelectedNode;
                    // Remembers the grid row only when rows exist, so SelectedRow is read only
                    // when there is something selected.
                    if (this.dgvConfigurations.Rows.Count > 0)
                        this.SelctedRowIndex = this.dgvConfigurations.SelectedRow.Index;
                    smtpConfigurationManager.DataChanged += this.SmtpGroupBrowser_DataChanged;
                    smtpConfigurationManager.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuEditSmtpConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                this.EditSmtpConfiguration();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuAddSmtpConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                // 0 opens the configuration dialog for a new entry, while EditSmtpConfiguration
                // passes the ID parsed from the grid.
                using (var smtpConfiguration = new SmtpConfiguration(0))
                {
                    this.SelectedGroup = this.trvGroup.SelectedNode;
                    if (this.dgvConfigurations.Rows.Count > 0)
                        this.SelctedRowIndex = this.dgvConfigurations.SelectedRow.Index;
                    smtpConfiguration.DataChanged += this.SmtpGroupBrowser_DataChanged;
                    smtpConfiguration.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void trvGroup_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Reacts only to a group node becoming checked. The unchecks made in the loop
                // below raise AfterCheck again, but those calls fail the Checked test and do
                // nothing, which keeps this from recursing.
                if (e.Node.Tag != null && e.Node.Checked)
                {
                    this.trvGroup.SelectedNode = e.Node;
                    this.dgvConfigurations.DataSource = null;
                    // Makes the checkboxes behave as a single choice: checking one group clears
                    // every other child of the root.
                    foreach (TreeNode node in this.trvGroup.Nodes[0].Nodes)
                    {
                        if (node != e.Node)
                        {
                            node.Checked = false;
                        }
                    }
                    var smtpConfigurations = (List<ESmtpConfiguration>)e.Node.Tag;
                    this.LoadConfiguration(smtpConfigurations);
                    // Selects the first row so that Edit and double-click have a row to act on.
                    if (this.dgvConfigurations.Rows.Count > 0)
                        this.dgvConfigurations.Rows[0].Selected = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void trvGroup_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The grid is cleared first, so selecting the root, which has no Tag, leaves it
                // empty.
                this.dgvConfigurations.DataSource = null;
                if (e.Node.Tag != null)
                {
                    var smtpConfigurations = (List<ESmtpConfiguration>)e.Node.Tag;
                    this.LoadConfiguration(smtpConfigurations);
                    if (this.dgvConfigurations.Rows.Count > 0)
                        this.dgvConfigurations.Rows[0].Selected = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void dgvConfigurations_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-clicking opens the same edit path as the context menu.
                // EditSmtpConfiguration returns quietly when no row is selected.
                this.EditSmtpConfiguration();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container that holds the two context menus, then lets the
            // base form dispose the rest.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer supported methdd - Don not modify
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmtpBrowser));
            this.cmnuSmtpConfiguration = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuAddSmtpConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEditSmtpConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuSmtpConfigurationManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuEditSmtpGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuAddSmtpGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuSmtpGroupManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuGroupRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCancel = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scSub = new System.Windows.Forms.SplitContainer();
            this.trvGroup = new System.Windows.Forms.TreeView();
            this.dgvConfigurations = new Win.Core.Controls.GridViewEx();
            this.clmnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnEmail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.cmnuSmtpConfiguration.SuspendLayout();
            this.cmnuGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).BeginInit();
            this.scSub.Panel1.SuspendLayout();
            this.scSub.Panel2.SuspendLayout();
            this.scSub.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfigurations)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuSmtpConfiguration
            // 
            this.cmnuSmtpConfiguration.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAddSmtpConfiguration,
            this.cmnuEditSmtpConfiguration,
            this.toolStripMenuItem6,
            this.cmnuSmtpConfigurationManager});
            this.cmnuSmtpConfiguration.Name = "cmnuOptions";
            this.cmnuSmtpConfiguration.Size = new System.Drawing.Size(131, 76);
            // 
            // cmnuAddSmtpConfiguration
            // 
            this.cmnuAddSmtpConfiguration.Name = "cmnuAddSmtpConfiguration";
            this.cmnuAddSmtpConfiguration.Size = new System.Drawing.Size(130, 22);
            this.cmnuAddSmtpConfiguration.Text = "Add...";
            this.cmnuAddSmtpConfiguration.Click += new System.EventHandler(this.cmnuAddSmtpConfiguration_Click);
            // 
            // cmnuEditSmtpConfiguration
            // 
            this.cmnuEditSmtpConfiguration.Name = "cmnuEditSmtpConfiguration";
            this.cmnuEditSmtpConfiguration.Size = new System.Drawing.Size(130, 22);
            this.cmnuEditSmtpConfiguration.Text = "Edit...";
            this.cmnuEditSmtpConfiguration.Click += new System.EventHandler(this.cmnuEditSmtpConfiguration_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(127, 6);
            // 
            // cmnuSmtpConfigurationManager
            // 
            this.cmnuSmtpConfigurationManager.Image = global::Zalviria.Alert.Console.APP.Properties.Resources.SmtpConfiguration;
            this.cmnuSmtpConfigurationManager.Name = "cmnuSmtpConfigurationManager";
            this.cmnuSmtpConfigurationManager.Size = new System.Drawing.Size(130, 22);
            this.cmnuSmtpConfigurationManager.Text = "Manager...";
            this.cmnuSmtpConfigurationManager.Click += new System.EventHandler(this.cmnuSmtpConfigurationManager_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(127, 6);
            // 
            // cmnuEditSmtpGroup
            // 
            this.cmnuEditSmtpGroup.Name = "cmnuEditSmtpGroup";
            this.cmnuEditSmtpGroup.Size = new System.Drawing.Size(130, 22);
            this.cmnuEditSmtpGroup.Text = "Edit...";
            this.cmnuEditSmtpGroup.Click += new System.EventHandler(this.cmnuEditSmtpGroup_Click);
            // 
            // cmnuAddSmtpGroup
            // 
            this.cmnuAddSmtpGroup.Name = "cmnuAddSmtpGroup";
            this.cmnuAddSmtpGroup.Size = new System.Drawing.Size(130, 22);
            this.cmnuAddSmtpGroup.Text = "Add...";
            this.cmnuAddSmtpGroup.Click += new System.EventHandler(this.cmnuAddSmtpGroup_Click);
            // 
            // cmnuGroup
            // 
            this.cmnuGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuAddSmtpGroup,
            this.cmnuEditSmtpGroup,
            this.toolStripMenuItem4,
            this.cmnuSmtpGroupManager,
            this.toolStripMenuItem5,
            this.cmnuGroupRefresh});
            this.cmnuGroup.Name = "cmnuOptions";
            this.cmnuGroup.Size = new System.Drawing.Size(131, 104);
            this.cmnuGroup.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuSmtpGroup_Opening);
            // 
            // cmnuSmtpGroupManager
            // 
            this.cmnuSmtpGroupManager.Name = "cmnuSmtpGroupManager";
            this.cmnuSmtpGroupManager.Size = new System.Drawing.Size(130, 22);
            this.cmnuSmtpGroupManager.Text = "Manager...";
            this.cmnuSmtpGroupManager.Click += new System.EventHandler(this.cmnuSmtpGroupManager_Click);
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
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(451, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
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
            this.scMain.Size = new System.Drawing.Size(527, 376);
            this.scMain.SplitterDistance = 342;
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
            this.scSub.Panel1.Controls.Add(this.trvGroup);
            // 
            // scSub.Panel2
            // 
            this.scSub.Panel2.Controls.Add(this.dgvConfigurations);
            this.scSub.Size = new System.Drawing.Size(527, 342);
            this.scSub.SplitterDistance = 188;
            this.scSub.TabIndex = 0;
            this.scSub.TabStop = false;
            // 
            // trvGroup
            // 
            this.trvGroup.CheckBoxes = true;
            this.trvGroup.ContextMenuStrip = this.cmnuGroup;
            this.trvGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvGroup.FullRowSelect = true;
            this.trvGroup.HideSelection = false;
            this.trvGroup.Location = new System.Drawing.Point(0, 0);
            this.trvGroup.MinimumSize = new System.Drawing.Size(180, 250);
            this.trvGroup.Name = "trvGroup";
            this.trvGroup.Size = new System.Drawing.Size(188, 342);
            this.trvGroup.TabIndex = 0;
            this.trvGroup.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvGroup_AfterCheck);
            this.trvGroup.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvGroup_AfterSelect);
            // 
            // dgvConfigurations
            // 
            this.dgvConfigurations.AllowUserToAddRows = false;
            this.dgvConfigurations.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConfigurations.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvConfigurations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvConfigurations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnID,
            this.clmnEmail});
            this.dgvConfigurations.ContextMenuStrip = this.cmnuSmtpConfiguration;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvConfigurations.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConfigurations.Location = new System.Drawing.Point(0, 0);
            this.dgvConfigurations.MultiSelect = false;
            this.dgvConfigurations.Name = "dgvConfigurations";
            this.dgvConfigurations.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConfigurations.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvConfigurations.RowHeadersVisible = false;
            this.dgvConfigurations.SelectedRow = null;
            this.dgvConfigurations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvConfigurations.Size = new System.Drawing.Size(335, 342);
            this.dgvConfigurations.StandardTab = true;
            this.dgvConfigurations.TabIndex = 1;
            this.dgvConfigurations.DoubleClick += new System.EventHandler(this.dgvConfigurations_DoubleClick);
            // 
            // clmnID
            // 
            this.clmnID.DataPropertyName = "ID";
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.ReadOnly = true;
            this.clmnID.Visible = false;
            // 
            // clmnEmail
            // 
            this.clmnEmail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnEmail.DataPropertyName = "Email";
            this.clmnEmail.HeaderText = "Email";
            this.clmnEmail.Name = "clmnEmail";
            this.clmnEmail.ReadOnly = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(373, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SmtpBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(537, 386);
            this.Controls.Add(this.scMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "SmtpBrowser";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMTPBrowser";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SmtpGroupBrowser_FormClosed);
            this.Load += new System.EventHandler(this.SmtpGroupBrowser_Load);
            this.Shown += new System.EventHandler(this.SmtpGroupBrowser_Shown);
            this.cmnuSmtpConfiguration.ResumeLayout(false);
            this.cmnuGroup.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.scSub.Panel1.ResumeLayout(false);
            this.scSub.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSub)).EndInit();
            this.scSub.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfigurations)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
