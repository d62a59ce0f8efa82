/*
 * Lists contact groups in a read-only grid and filters them by a field chosen from a list the
 * business layer supplies plus a typed value. Data loads when the dialog is first shown: the field
 * list first, then the groups, with each business call made through a short-lived BAL.ContactGroup
 * in a using block. Edit and Add open the ContactGroup dialog modally and attach
 * Group_DataChanged, which reloads the grid and tries to reselect the row index stored in
 * SelctedRowIndex just before the dialog opened. Delete asks for confirmation, refuses groups
 * flagged as in use, deletes through the business layer and removes the row locally. Each event
 * handler logs and shows business and other exceptions instead of letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Dialog that lists contact groups with an optional field and value filter and opens the group
    /// form to add or edit a group.
    /// </summary>
    internal class ContactGroupManager : FormBase
    {
        /// <summary>
        /// Read-only, with single-row, full-row selection set in InitializeComponent, which is what
        /// lets Edit and Delete act on SelectedRows[0] alone.
        /// </summary>
        private GridViewEx dgvGroup;
        /// <summary>
        /// Context menu attached to the grid; its Edit, Delete and Refresh items call the same
        /// methods as a double click and the Return, Delete and F5 keys.
        /// </summary>
        private ContextMenuStrip cmnuOptions;
        private ToolStripMenuItem cmnuEdit;
        private ToolStripMenuItem cmnuDelete;
        private Button btnAdd;
        private Button btnClose;
        private SplitContainer scMain;
        private DataGridViewTextBoxColumn clmnID;
        private DataGridViewTextBoxColumn clmnName;
        private DataGridViewTextBoxColumn clmnDescription;
        private ToolStripMenuItem cmnuRefresh;
        private ToolStripSeparator toolStripMenuItem1;
        private SplitContainer scSub;
        private GroupBox grpSearch;
        private Button bntClear;
        private Label lblOpt;
        private ComboBox cmbFilterField;
        private Button btnSearch;
        private TextBox txtFilterValue;
        private Label lblFilter;
        /// <summary>
        /// Written from three places: at the end of LoadGroups, on every CellFormatting event, and
        /// in cmnuDelete_Click when the grid becomes empty.
        /// </summary>
        private Label lblCount;
        /// <summary>
        /// Designer container that owns the context menu, which is created with it; Dispose
        /// releases it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Row index of the group being edited or added, used to restore the selection once the
        /// list reloads.
        /// </summary>
        private int _SelctedRowIndex;
        /// <summary>
        /// Plain wrapper over the field. Edit and btnAdd_Click set it before their dialogs open,
        /// and Group_DataChanged reads it. It starts at 0, so a first Add on an empty grid leads to
        /// no reselection.
        /// </summary>
        private int SelctedRowIndex
        {
            get { return _SelctedRowIndex; }
            set { _SelctedRowIndex = value; }
        }

        /// <summary>
        /// Only builds the controls; no data is read until the Shown event calls LoadData.
        /// </summary>
        public ContactGroupManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Always true; the search runs without any check on its input.
        /// </summary>
        private bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// The BAL object lives only for the Fields call, and the returned dictionary is bound
        /// after it has been disposed. Binding a non-empty list as DataSource makes its first entry
        /// the selected one.
        /// </summary>
        private void LoadGroupFields()
        {
            IDictionary<string, string> dicFields = null;
            using (BAL.ContactGroup Rule = new BAL.ContactGroup())
            {
                dicFields = Rule.Fields();
            }
            // The field list is bound as key/value pairs, so SelectedValue is what LoadGroups
            // sends as the filter field name.
            cmbFilterField.DisplayMember = Resources.FieldKey;
            cmbFilterField.ValueMember = Resources.FieldValue;
            cmbFilterField.DataSource = new BindingSource(dicFields, null);
        }

        /// <summary>
        /// Reads the combo's selected value and the trimmed text box, asks BAL.ContactGroup.List
        /// for matching groups and copies ID, Name and Description into new rows. For example, a
        /// value typed as "  sales " is sent as "sales". Any exception from List reaches the
        /// calling handler before the grid is refilled, which leaves the grid empty.
        /// </summary>
        private void LoadGroups()
        {
            // Rows are cleared first and then added in list order, so row i always matches the
            // i-th group; the Tag on the ID cell keeps BeingUsed for Delete.
            dgvGroup.Rows.Clear();
            List<EContactGroup> lstGroup = null;
            using (BAL.ContactGroup Rule = new BAL.ContactGroup())
            {
                // With no field chosen an empty field name is passed, together with the trimmed
                // filter value.
                string filterField = (cmbFilterField.SelectedValue != null) ? cmbFilterField.SelectedValue.ToString() : string.Empty;
                lstGroup = Rule.List(filterField, txtFilterValue.Text.Trim(), false);
            }

            int i = 0;
            foreach (var item in lstGroup)
            {
                dgvGroup.Rows.Add();
                dgvGroup.Rows[i].Cells[clmnID.Index].Value = item.ID;
                dgvGroup.Rows[i].Cells[clmnID.Index].Tag = item.BeingUsed;
                dgvGroup.Rows[i].Cells[clmnName.Index].Value = item.Name;
                dgvGroup.Rows[i].Cells[clmnDescription.Index].Value = item.Description;
                i++;
            }

            // The count shows the number of groups returned, and reads 0 when the filter matches
            // nothing.
            lblCount.Text = string.Format(Resources.CountText, lstGroup.Count);
        }

        private void LoadData()
        {
            // The field list is bound before the groups load, so the first load already sees a
            // selected filter field.
            LoadGroupFields();
            LoadGroups();
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it opens the group dialog modally for
        /// that ID, and the using block disposes the dialog once ShowDialog returns.
        /// </summary>
        private void Edit()
        {
            if (dgvGroup.SelectedRows.Count > 0)
            {
                // The ID is read back from the cell text, so the column must keep holding an
                // integer value.
                Int64 Id = Int64.Parse(dgvGroup.SelectedRows[0].Cells[clmnID.Index].Value.ToString());
                // The row index is kept so Group_DataChanged can reselect the same row after the
                // reload.
                SelctedRowIndex = dgvGroup.SelectedRow.Index;
               
                using (ContactGroup frmGroup = new ContactGroup(Id))
                {
                    frmGroup.DataChanged += Group_DataChanged;
                    frmGroup.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The steps are: confirm using the group's name, check the selection again, refuse a group
        /// in use, and otherwise delete by ID and drop the row. Answering No leaves both the grid
        /// and the stored data untouched.
        /// </summary>
        private void Delete()
        {
            if (dgvGroup.SelectedRows.Count > 0)
            {
                DialogResult Result = MessageBox.Show(
                    string.Format(Resources.WarningToDeleteGroup, dgvGroup.SelectedRows[0].Cells[clmnName.Index].Value), Resources.ApplicationTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                if (Result == DialogResult.Yes)
                {
                    // The selection is checked again after the confirmation box, since the grid
                    // can change while the modal box is open.
                    if (dgvGroup.SelectedRows.Count > 0)
                    {
                        Int64 Id = Int64.Parse(dgvGroup.SelectedRows[0].Cells[clmnID.Index].Value.ToString());
                        // The Tag on the ID cell carries the group's BeingUsed flag, set in
                        // LoadGroups, so a group in use is refused here without another query; the
                        // cast assumes every row came from LoadGroups.
                        if ((bool)dgvGroup.SelectedRows[0].Cells[clmnID.Index].Tag)
                        {
                            ShowWarning(string.Format(Resources.GroupisBeingUsed,
                                dgvGroup.SelectedRows[0].Cells[clmnName.Index].Value));
                        }
                        else
                        {
                            using (BAL.ContactGroup Rule = new BAL.ContactGroup())
                            {
                                // If Delete throws, the exception goes to the calling handler
                                // before the message and the row removal run, so the row stays in
                                // the list.
                                Rule.Delete(Id);
                            }

                            // The message reads the name from the selected row, so it has to run
                            // before that row is removed below.
                            ShowInformation(string.Format(Resources.GroupDeletedSuccsessfully,
                                dgvGroup.SelectedRows[0].Cells[clmnName.Index].Value));

                            // The row is removed locally instead of reloading, so the current
                            // filter and the other rows stay as they are; DataUpdated tells the
                            // caller that something changed.
                            dgvGroup.Rows.Remove(dgvGroup.SelectedRows[0]);
                            DataUpdated = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the group dialog's DataChanged event, attached by Edit and btnAdd_Click. For
        /// example, editing row 3 of 5 stores 3, and after the reload row 3 is selected again as
        /// long as at least 4 rows remain.
        /// </summary>
        private void Group_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                // The whole list is reloaded after an add or edit, so the new or renamed group
                // shows up under the current filter.
                LoadGroups();

                // Index 0 is never reselected, and an index past the reloaded row count is
                // skipped, because a delete or a filter can shrink the list.
                if (SelctedRowIndex > 0 && SelctedRowIndex < dgvGroup.Rows.Count)
                {
                    dgvGroup.Rows[SelctedRowIndex].Selected = true;
                }
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// The title comes from a resource string and replaces the placeholder text set in
        /// InitializeComponent.
        /// </summary>
        private void GroupManager_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = string.Format("{0}", Resources.ContactGroupManagerTitle);
                // Focus starts in the filter value box; AcceptButton is Search, so pressing Enter
                // runs the filter.
                txtFilterValue.Select();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void GroupManager_Shown(object sender, EventArgs e)
        {
            try
            {
                // Data loads in Shown rather than Load, so the dialog is on screen before the
                // lists are filled and any error box opens over it.
                LoadData();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// With rows present, the selected row's index is stored. After the new group is saved and
        /// the list reloads, the row at that same position is reselected, not necessarily the new
        /// group.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // An ID of 0 opens the group form to create a new group.
                using (ContactGroup frmGroup = new ContactGroup(0))
                {
                    // The current row is only recorded when the grid has rows; an empty grid
                    // leaves the last index in place.
                    if (dgvGroup.Rows.Count > 0)
                        SelctedRowIndex = dgvGroup.SelectedRow.Index;

                    frmGroup.DataChanged += Group_DataChanged;
                    frmGroup.ShowDialog();
                }
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Pressing Esc also reaches this handler, because the button is the form's CancelButton.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Search reloads the whole grid with the current field and value, and no rows from the
        /// previous list are kept.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateData())
                    LoadGroups();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// After the reset, the reload uses the first field with an empty value, so the grid shows
        /// whatever List returns for an empty filter value.
        /// </summary>
        private void bntClear_Click(object sender, EventArgs e)
        {
            try
            {
                // This resets to the first field, which assumes the field list is not empty.
                cmbFilterField.SelectedIndex = 0;
                txtFilterValue.Text = string.Empty;
                LoadGroups();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// The event arguments are not read; Edit acts on the selected row rather than on the
        /// clicked cell.
        /// </summary>
        private void dgvGroup_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                Edit();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// The keys map to the same methods as the context menu: Delete runs Delete, Return runs
        /// Edit and F5 runs LoadGroups. The checks are independent, and one key event matches at
        /// most one of them.
        /// </summary>
        private void dgvGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                    Delete();

                if (e.KeyCode == Keys.Return)
                    Edit();

                if (e.KeyCode == Keys.F5)
                    LoadGroups();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Uses the grid's own row count rather than the list size, so after a local delete the
        /// label is one lower than the number LoadGroups last wrote.
        /// </summary>
        private void dgvGroup_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // The count is refreshed from the grid's row count on every cell format, so it
                // follows local row removals too.
                lblCount.Text = string.Format(Resources.CountText, dgvGroup.Rows.Count);
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void cmnuEdit_Click(object sender, EventArgs e)
        {
            try
            {
                Edit();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Delete may show its own message boxes and remove a row before control returns here.
        /// </summary>
        private void cmnuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Delete();
                // After the last row is deleted no cell formats any more, so the count is set to 0
                // here.
                if (dgvGroup.Rows.Count == 0)
                {
                    lblCount.Text = string.Format(Resources.CountText, 0);
                }
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Refresh keeps the current field and value, so it repeats the last search rather than
        /// clearing the filter.
        /// </summary>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadGroups();
            }
            catch (BusinessException oBusinessException)
            {
                LogHelper.WriteLog(oBusinessException);
                this.ShowError(oBusinessException);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Disposes the designer container, which also disposes the context menu, before the base
        /// form's own cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the filter group sits in the fixed top panel of scSub above the grid,
        /// and the Add button, count label and Close button sit in the lower panel of scMain. It
        /// also sets Search as AcceptButton and Close as CancelButton, and wires the Load, Shown
        /// and grid events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactGroupManager));
            this.cmnuOptions = new ContextMenuStrip(this.components);
            this.cmnuEdit = new ToolStripMenuItem();
            this.cmnuDelete = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.cmnuRefresh = new ToolStripMenuItem();
            this.btnSearch = new Button();
            this.btnClose = new Button();
            this.scMain = new SplitContainer();
            this.scSub = new SplitContainer();
            this.grpSearch = new GroupBox();
            this.bntClear = new Button();
            this.lblOpt = new Label();
            this.cmbFilterField = new ComboBox();
            this.txtFilterValue = new TextBox();
            this.lblFilter = new Label();
            this.dgvGroup = new GridViewEx();
            this.clmnID = new DataGridViewTextBoxColumn();
            this.clmnName = new DataGridViewTextBoxColumn();
            this.clmnDescription = new DataGridViewTextBoxColumn();
            this.lblCount = new Label();
            this.btnAdd = new Button();
            this.cmnuOptions.SuspendLayout();
            ((ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((ISupportInitialize)(this.scSub)).BeginInit();
            this.scSub.Panel1.SuspendLayout();
            this.scSub.Panel2.SuspendLayout();
            this.scSub.SuspendLayout();
            this.grpSearch.SuspendLayout();
            ((ISupportInitialize)(this.dgvGroup)).BeginInit();
            this.SuspendLayout();
            // 
            // cmnuOptions
            // 
            this.cmnuOptions.Items.AddRange(new ToolStripItem[] {
                this.cmnuEdit,
                this.cmnuDelete,
                this.toolStripMenuItem1,
                this.cmnuRefresh});
            this.cmnuOptions.Name = "cmstripGroupList";
            this.cmnuOptions.Size = new Size(114, 76);
            // 
            // cmnuEdit
            // 
            this.cmnuEdit.Name = "cmnuEdit";
            this.cmnuEdit.Size = new Size(113, 22);
            this.cmnuEdit.Text = "Edit";
            this.cmnuEdit.Click += new EventHandler(this.cmnuEdit_Click);
            // 
            // cmnuDelete
            // 
            this.cmnuDelete.Image = Resources.Delete;
            this.cmnuDelete.Name = "cmnuDelete";
            this.cmnuDelete.Size = new Size(113, 22);
            this.cmnuDelete.Text = "Delete";
            this.cmnuDelete.Click += new EventHandler(this.cmnuDelete_Click);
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
            this.cmnuRefresh.Click += new EventHandler(this.cmnuRefresh_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSearch.Location = new Point(427, 18);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "&Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(433, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = DockStyle.Fill;
            this.scMain.Location = new Point(5, 5);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = Orientation.Horizontal;
            this.scMain.Panel1.Controls.Add(this.scSub);
            this.scMain.Panel2.Controls.Add(this.lblCount);
            this.scMain.Panel2.Controls.Add(this.btnAdd);
            this.scMain.Panel2.Controls.Add(this.btnClose);
            this.scMain.Size = new Size(508, 420);
            this.scMain.SplitterDistance = 385;
            this.scMain.TabIndex = 1;
            this.scMain.TabStop = false;
            // 
            // scSub
            // 
            this.scSub.Dock = DockStyle.Fill;
            this.scSub.FixedPanel = FixedPanel.Panel1;
            this.scSub.Location = new Point(0, 0);
            this.scSub.Name = "scSub";
            this.scSub.Orientation = Orientation.Horizontal;
            this.scSub.Panel1.Controls.Add(this.grpSearch);
            this.scSub.Panel1MinSize = 75;
            this.scSub.Panel2.Controls.Add(this.dgvGroup);
            this.scSub.Panel2MinSize = 200;
            this.scSub.Size = new Size(508, 385);
            this.scSub.SplitterDistance = 81;
            this.scSub.TabIndex = 2;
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
            this.grpSearch.Size = new Size(508, 81);
            this.grpSearch.TabIndex = 0;
            this.grpSearch.TabStop = false;
            this.grpSearch.Text = "Search:";
            // 
            // bntClear
            // 
            this.bntClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bntClear.Location = new Point(427, 46);
            this.bntClear.Name = "bntClear";
            this.bntClear.Size = new Size(75, 23);
            this.bntClear.TabIndex = 5;
            this.bntClear.Text = "C&lear";
            this.bntClear.UseVisualStyleBackColor = true;
            this.bntClear.Click += new EventHandler(this.bntClear_Click);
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
            this.cmbFilterField.Size = new Size(374, 21);
            this.cmbFilterField.TabIndex = 1;
            // 
            // txtFilterValue
            // 
            this.txtFilterValue.Location = new Point(49, 48);
            this.txtFilterValue.Name = "txtFilterValue";
            this.txtFilterValue.Size = new Size(374, 20);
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
            // dgvGroup
            // 
            this.dgvGroup.AllowUserToAddRows = false;
            this.dgvGroup.AllowUserToDeleteRows = false;
            this.dgvGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGroup.Columns.AddRange(new DataGridViewColumn[] {
                this.clmnID,
                this.clmnName,
                this.clmnDescription});
            this.dgvGroup.ContextMenuStrip = this.cmnuOptions;
            this.dgvGroup.Dock = DockStyle.Fill;
            this.dgvGroup.Location = new Point(0, 0);
            this.dgvGroup.MultiSelect = false;
            this.dgvGroup.Name = "dgvGroup";
            this.dgvGroup.ReadOnly = true;
            this.dgvGroup.RowHeadersVisible = false;
            this.dgvGroup.SelectedRow = null;
            this.dgvGroup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvGroup.Size = new Size(508, 300);
            this.dgvGroup.StandardTab = true;
            this.dgvGroup.TabIndex = 0;
            this.dgvGroup.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvGroup_CellFormatting);
            this.dgvGroup.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgvGroup_CellMouseDoubleClick);
            this.dgvGroup.KeyDown += new KeyEventHandler(this.dgvGroup_KeyDown);
            // 
            // clmnID
            // 
            this.clmnID.DataPropertyName = "ID";
            this.clmnID.HeaderText = "ID";
            this.clmnID.Name = "clmnID";
            this.clmnID.ReadOnly = true;
            // 
            // clmnName
            // 
            this.clmnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.clmnName.DataPropertyName = "Name";
            this.clmnName.HeaderText = "Name";
            this.clmnName.Name = "clmnName";
            this.clmnName.ReadOnly = true;
            // 
            // clmnDescription
            // 
            this.clmnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDescription.DataPropertyName = "Description";
            this.clmnDescription.HeaderText = "Description";
            this.clmnDescription.Name = "clmnDescription";
            this.clmnDescription.ReadOnly = true;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new Point(231, 11);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new Size(47, 13);
            this.lblCount.TabIndex = 4;
            this.lblCount.Text = "Count: 0";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Location = new Point(0, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "&Add...";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // ContactGroupManager
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(518, 430);
            this.Controls.Add(this.scMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContactGroupManager";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GroupManager";
            this.Load += new EventHandler(this.GroupManager_Load);
            this.Shown += new EventHandler(this.GroupManager_Shown);
            this.cmnuOptions.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.scSub.Panel1.ResumeLayout(false);
            this.scSub.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.scSub)).EndInit();
            this.scSub.ResumeLayout(false);
            this.grpSearch.ResumeLayout(false);
            this.grpSearch.PerformLayout();
            ((ISupportInitialize)(this.dgvGroup)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
