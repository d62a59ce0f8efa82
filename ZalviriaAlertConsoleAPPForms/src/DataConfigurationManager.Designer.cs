using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal class DataConfigurationManager : FormBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataConfigurationManager"/> class.
        /// </summary>
        public DataConfigurationManager()
        {
            this.InitializeComponent();
        }

        #region Properties

        private int SelctedRowIndex { get; set; }

        #endregion

        #region Methods

        private bool ValidateData()
        {
            return true;
        }

        private void LoadconfigurationFields()
        {
            IDictionary<string, string> dataSource = null;
            using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
            {
                dataSource = bal.Fields();
            }

            this.cmbFilterField.DisplayMember = Console.APP.Properties.Resources.FieldKey;
            this.cmbFilterField.ValueMember = Console.APP.Properties.Resources.FieldValue;

            this.cmbFilterField.DataSource = new BindingSource(dataSource, null);

        }

        private void LoadConfigurations()
        {
            this.dgvDataConfig.Rows.Clear();
            IList<Zalviria.Alert.Common.Entites.EDataConfiguration> eMachines = null;
            using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
            {
                string fieldKey = this.cmbFilterField.SelectedValue == null
                    ? string.Empty
                    : this.cmbFilterField.SelectedValue.ToString();

                eMachines = bal.List(fieldKey, this.txtFilterValue.Text.Trim());
            }

            int index = 0;
            foreach (Zalviria.Alert.Common.Entites.EDataConfiguration eMachine in eMachines)
            {
                this.dgvDataConfig.Rows.Add();
                this.dgvDataConfig.Rows[index].Cells[this.clmnID.Index].Value = eMachine.ID;
                this.dgvDataConfig.Rows[index].Cells[this.clmnID.Index].Tag = eMachine.Status;
                this.dgvDataConfig.Rows[index].Cells[this.clmnApplicationType.Index].Value =
                    eMachine.ApplicationType.ToString();
                this.dgvDataConfig.Rows[index].Cells[this.clmnDatabaseType.Index].Value =
                    eMachine.DatabaseType.ToString().Replace('_', ' ');
                this.dgvDataConfig.Rows[index].Cells[this.clmnDesc.Index].Value = eMachine.Desc;

                index++;
            }

            this.lblCount.Text = string.Format(Console.APP.Properties.Resources.CountText,
                                               this.dgvDataConfig.Rows.Count);

        }

        private void Edit()
        {
            if (this.dgvDataConfig.SelectedRows.Count <= 0) return;

            long id = long.Parse(this.dgvDataConfig.SelectedRows[0].Cells[this.clmnID.Index].Value.ToString());

            this.SelctedRowIndex = this.dgvDataConfig.SelectedRow.Index;

            using (DataConfiguration frm = new DataConfiguration(id))
            {
                frm.DataChanged += DataConfiguration_DataChanged;
                frm.ShowDialog();
            }
        }

        private void Delete()
        {
            if (dgvDataConfig.SelectedRows.Count <= 0) return;

            DialogResult result = MessageBox.Show(String.Format(Properties.Resources.WarningToDeleteDataConfiguration,
                                                                dgvDataConfig.SelectedRows[0]
                                                                    .Cells[clmnDesc.Index]
                                                                    .Value),
                                                  Properties.Resources.ApplicationTitle,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Exclamation);

            if (result != DialogResult.Yes) return;

            if (dgvDataConfig.SelectedRows.Count <= 0) return;

            if (((bool)(dgvDataConfig.SelectedRows[0].Cells[this.clmnID.Index].Tag)))
            {
                ShowWarning(
                    string.Format(Properties.Resources.DataConfigisBeingUsed,
                                  dgvDataConfig.SelectedRows[0].Cells[clmnDesc.Index].Value));

                return;
            }

            long id = long.Parse(dgvDataConfig.SelectedRows[0].Cells[clmnID.Index].Value.ToString());

            using (BAL.DataConfiguration bal = new BAL.DataConfiguration())
            {
                bal.Delete(id);
            }

            ShowInformation(
                string.Format(Properties.Resources.DataConfigurationDeletedSuccsessfully,
                              this.dgvDataConfig.SelectedRows[0].Cells[this.clmnDesc.Index].Value));

            this.dgvDataConfig.Rows.Remove(this.dgvDataConfig.SelectedRows[0]);

        }

        private void LoadData()
        {
            this.LoadConfigurations();
            this.LoadconfigurationFields();
        }

        #endregion

        #region Events
        private void DataConfiguration_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.DataUpdated = true;
                this.LoadConfigurations();
                if (this.SelctedRowIndex > 0)
                {
                    this.dgvDataConfig.Rows[this.SelctedRowIndex].Selected = true;
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        #endregion

        #region Event Handlers

        private void DataConfigurationManager_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = string.Format("{0}", Console.APP.Properties.Resources.DataConfigurationManagerTitle);
                this.txtFilterValue.Select();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void DataConfigurationManager_Shown(object sender, EventArgs e)
        {
            try
            {
                this.LoadData();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                using (DataConfiguration frm = new DataConfiguration(0))
                {
                    if (this.dgvDataConfig.Rows.Count > 0)
                        this.SelctedRowIndex = this.dgvDataConfig.SelectedRow.Index;

                    frm.DataChanged += DataConfiguration_DataChanged;
                    frm.ShowDialog();
                }

            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #region Filter

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ValidateData())
                    this.LoadConfigurations();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void bntClear_Click(object sender, EventArgs e)
        {
            try
            {
                this.cmbFilterField.SelectedIndex = 0;
                this.txtFilterValue.Text = string.Empty;
                this.LoadConfigurations();

            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #endregion

        #region Options

        private void dgvDataConfig_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void dgvDataConfig_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                    this.Delete();

                if (e.KeyCode == Keys.Enter)
                    this.Edit();

                if (e.KeyCode == Keys.F5)
                    this.LoadConfigurations();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void dgvDataConfig_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                this.lblCount.Text = string.Format(Console.APP.Properties.Resources.CountText,
                                                   this.dgvDataConfig.Rows.Count);
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #endregion

        #region Context Menus

        private void cmnuEdit_Click(object sender, EventArgs e)
        {
            try
            {
                this.Edit();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmnuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.Delete();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                this.LoadConfigurations();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                Logging.LogHelper.WriteLog(bex);
                ShowError(bex);

            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #endregion

        #endregion

        #region Control Box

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

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataConfigurationManager));
            this.cmnuOptions = new ContextMenuStrip(this.components);
            this.cmnuEdit = new ToolStripMenuItem();
            this.cmnuDelete = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.cmnuRefresh = new ToolStripMenuItem();
            this.btnClose = new Button();
            this.scMain = new SplitContainer();
            this.scSub = new SplitContainer();
            this.grpSearch = new GroupBox();
            this.bntClear = new Button();
            this.lblOpt = new Label();
            this.cmbFilterField = new ComboBox();
            this.btnSearch = new Button();
            this.txtFilterValue = new TextBox();
            this.lblFilter = new Label();
            this.dgvDataConfig = new GridViewEx();
            this.clmnID = new DataGridViewTextBoxColumn();
            this.clmnDesc = new DataGridViewTextBoxColumn();
            this.clmnApplicationType = new DataGridViewTextBoxColumn();
            this.clmnDatabaseType = new DataGridViewTextBoxColumn();
            this.lblCount = new Label();
            this.btnAdd = new Button();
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuOptions
            // 
            this.cmnuOptions.Items.AddRange(new ToolStripItem[] {
            this.cmnuEdit,
            this.cmnuDelete,
            this.toolStripMenuItem1,
            this.cmnuRefresh});
            this.cmnuOptions.Name = "contextMenuStrip1";
            this.cmnuOptions.Size = new Size(114, 76);
            // 
            // cmnuEdit
            // 
            this.cmnuEdit.Name = "cmnuEdit";
            this.cmnuEdit.Size = new Size(113, 22);
            this.cmnuEdit.Text = "Edit";
            this.cmnuEdit.Click += new System.EventHandler(this.cmnuEdit_Click);
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Image = Resources.Delete;
            this.cmnuDelete.Name = "cmnuDelete";
            this.cmnuDelete.Size = new Size(113, 22);
            this.cmnuDelete.Text = "Delete";
            this.cmnuDelete.Click += new System.EventHandler(this.cmnuDelete_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(110, 6);
            // 
            // cmnuRefresh
            // 
            this.cmnuRefresh.Image = Resources.Refresh;
            this.cmnuRefresh.Name = "cmnuRefresh";
            this.cmnuRefresh.Size = new Size(113, 22);
            this.cmnuRefresh.Text = "Refresh";
            this.cmnuRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(476, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = DockStyle.Fill;
            this.scMain.FixedPanel = FixedPanel.Panel2;
            this.scMain.Location = new Point(5, 5);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = Orientation.Horizontal;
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
            this.scMain.Size = new Size(551, 447);
            this.scMain.SplitterDistance = 412;
            this.scMain.TabIndex = 7;
            this.scMain.TabStop = false;
            // 
            // scSub
            // 
            this.scSub.Dock = DockStyle.Fill;
            this.scSub.FixedPanel = FixedPanel.Panel1;
            this.scSub.Location = new Point(0, 0);
            this.scSub.Name = "scSub";
            this.scSub.Orientation = Orientation.Horizontal;
            // 
            // scSub.Panel1
            // 
            this.scSub.Panel1.Controls.Add(this.grpSearch);
            this.scSub.Panel1MinSize = 75;
            // 
            // scSub.Panel2
            // 
            this.scSub.Panel2.Controls.Add(this.dgvDataConfig);
            this.scSub.Panel2MinSize = 200;
            this.scSub.Size = new Size(551, 412);
            this.scSub.SplitterDistance = 81;
            this.scSub.TabIndex = 4;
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
            this.grpSearch.Dock = DockStyle.Fill;
            this.grpSearch.Location = new Point(0, 0);
            this.grpSearch.Name = "grpSearch";
            this.grpSearch.Size = new Size(551, 81);
            this.grpSearch.TabIndex = 0;
            this.grpSearch.TabStop = false;
            this.grpSearch.Text = "Search:";
            // 
            // bntClear
            // 
            this.bntClear.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.bntClear.Location = new Point(470, 46);
            this.bntClear.Name = "bntClear";
            this.bntClear.Size = new Size(75, 23);
            this.bntClear.TabIndex = 5;
            this.bntClear.Text = "C&lear";
            this.bntClear.UseVisualStyleBackColor = true;
            this.bntClear.Click += new System.EventHandler(this.bntClear_Click);
            // 
            // lblOpt
            // 
            this.lblOpt.AutoSize = true;
            this.lblOpt.Location = new Point(6, 51);
            this.lblOpt.Name = "lblOpt";
            this.lblOpt.Size = new Size(37, 13);
            this.lblOpt.TabIndex = 2;
            this.lblOpt.Text = "Value:";
            // 
            // cmbFilterField
            // 
            this.cmbFilterField.FormattingEnabled = true;
            this.cmbFilterField.Location = new Point(49, 20);
            this.cmbFilterField.Name = "cmbFilterField";
            this.cmbFilterField.Size = new Size(415, 21);
            this.cmbFilterField.TabIndex = 1;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnSearch.Location = new Point(470, 18);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "&Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtFilterValue
            // 
            this.txtFilterValue.Location = new Point(49, 48);
            this.txtFilterValue.Name = "txtFilterValue";
            this.txtFilterValue.Size = new Size(415, 20);
            this.txtFilterValue.TabIndex = 3;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new Point(6, 23);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new Size(32, 13);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "Field:";
            // 
            // dgvDataConfig
            // 
            this.dgvDataConfig.AllowUserToAddRows = false;
            this.dgvDataConfig.AllowUserToDeleteRows = false;
            this.dgvDataConfig.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDataConfig.Columns.AddRange(new DataGridViewColumn[] {
            this.clmnID,
            this.clmnDesc,
            this.clmnApplicationType,
            this.clmnDatabaseType});
            this.dgvDataConfig.ContextMenuStrip = this.cmnuOptions;
            this.dgvDataConfig.Dock = DockStyle.Fill;
            this.dgvDataConfig.Location = new Point(0, 0);
            this.dgvDataConfig.MultiSelect = false;
            this.dgvDataConfig.Name = "dgvDataConfig";
            this.dgvDataConfig.ReadOnly = true;
            this.dgvDataConfig.RowHeadersVisible = false;
            this.dgvDataConfig.SelectedRow = null;
            this.dgvDataConfig.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataConfig.Size = new Size(551, 327);
            this.dgvDataConfig.StandardTab = true;
            this.dgvDataConfig.TabIndex = 0;
            this.dgvDataConfig.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvDataConfig_CellFormatting);
            this.dgvDataConfig.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvDataConfig_CellMouseDoubleClick);
            this.dgvDataConfig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvDataConfig_KeyDown);
            // 
            // clmnID
            // 
            this.clmnID.DataPropertyName = "ID";
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.ReadOnly = true;
            // 
            // clmnDesc
            // 
            this.clmnDesc.DataPropertyName = "Desc";
            this.clmnDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDesc.HeaderText = "Description";
            this.clmnDesc.Name = "clmnDesc";
            this.clmnDesc.ReadOnly = true;
            // 
            // clmnApplicationType
            // 
            this.clmnApplicationType.DataPropertyName = "ApplicationType";
            this.clmnApplicationType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.clmnApplicationType.HeaderText = "Application";
            this.clmnApplicationType.Name = "clmnApplicationType";
            this.clmnApplicationType.ReadOnly = true;
            // 
            // clmnDatabaseType
            // 
            this.clmnDatabaseType.DataPropertyName = "DatabaseType";
            this.clmnDatabaseType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDatabaseType.HeaderText = "Database";
            this.clmnDatabaseType.Name = "clmnDatabaseType";
            this.clmnDatabaseType.ReadOnly = true;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new Point(252, 11);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new Size(47, 13);
            this.lblCount.TabIndex = 6;
            this.lblCount.Text = "Count: 0";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnAdd.Location = new Point(0, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add...";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // DataConfigurationManager
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Padding = new Padding(5);
            this.Text = "DataConfigurationManager";
            this.ClientSize = new Size(561, 457);
            StartPosition = FormStartPosition.CenterScreen;

            this.Controls.Add(this.scMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataConfigurationManager";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DataConfigurationManager_Load);
            this.Shown += new System.EventHandler(this.DataConfigurationManager_Shown);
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataConfig)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ContextMenuStrip cmnuOptions;
        private ToolStripMenuItem cmnuEdit;
        private ToolStripMenuItem cmnuDelete;
        private Button btnAdd;
        private Button btnClose;
        private SplitContainer scMain;
        private ToolStripMenuItem cmnuRefresh;
        private GridViewEx dgvDataConfig;
        private ToolStripSeparator toolStripMenuItem1;
        private SplitContainer scSub;
        private GroupBox grpSearch;
        private Button bntClear;
        private Label lblOpt;
        private ComboBox cmbFilterField;
        private Button btnSearch;
        private TextBox txtFilterValue;
        private Label lblFilter;
        private DataGridViewTextBoxColumn clmnID;
        private DataGridViewTextBoxColumn clmnDesc;
        private DataGridViewTextBoxColumn clmnApplicationType;
        private DataGridViewTextBoxColumn clmnDatabaseType;
        private Label lblCount;
    }
}
