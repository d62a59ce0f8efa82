/*
 * Handles the import form's Tally account selection, its lifecycle and its control events, working
 * on tree nodes whose Tag holds a key paired with that node's account list. Selecting or clearing
 * accounts sets the IsSelected flag on the accounts in those lists, then rebuilds
 * SelectedAccountNames from the whole tree and colours nodes blue or black to show whether they
 * hold selected accounts. ImportFromTally sends that name list to BAL.Contact.Import, and
 * ClearSelectionTally resets every flag afterwards. Opening the form creates the account lists in
 * Load and fills the combo boxes in Shown, and the manager dialogs refill those boxes through
 * their DataChanged handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Extensions;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.BAL;
using System.Data.OleDb;
using Zalviria.Alert.Console.APP.Properties;
using System.Drawing;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ImportContact : FormBase
    {
        #region Process

        /// <summary>
        /// Select tally account.
        /// </summary>
        /// <param name="rootNode">Root node.</param>
        /// <param name="accounts">Accounts.</param>
        /// <param name="name">Account name filter.</param>
        /// <param name="isSelected">Is Selected?</param>
        private void SelectTallyAccount(TreeNode rootNode, List<EAccount> accounts, string name, bool isSelected)
        {
            List<EAccount> accountCollection = null;
            KeyValuePair<string, List<EAccount>> keyValuePair;
            EAccount isForeColor;

            if (accounts == null)
            {
                // The cast assumes every Tally node's Tag is a KeyValuePair<string,
                // List<EAccount>>; any other Tag type throws InvalidCastException here.
                keyValuePair = (KeyValuePair<string, List<EAccount>>)rootNode.Tag;
                accountCollection = keyValuePair.Value;

                if (isSelected)
                {
                    // ToList is needed because ForEach exists on List<T> and not on the filtered
                    // sequence. The flags change on the shared EAccount objects, so the list
                    // inside the Tag sees the change without being copied.
                    accountCollection.Where(s => s.Name.ToLower().Contains(name.ToLower())).ToList().ForEach(s => s.IsSelected = true);

                    // KeyValuePair is a struct, so this writes the same pair, still pointing to
                    // the same list, back into the Tag.
                    rootNode.Tag = keyValuePair;

                    // A node turns blue as soon as any one of its accounts is selected. Selecting
                    // never turns a node black.
                    isForeColor = accountCollection.Where(t => t.IsSelected).FirstOrDefault();
                    if (isForeColor != null) rootNode.ForeColor = Color.Blue;
                }
                else
                {
                    accountCollection.Where(s => s.Name.ToLower().Contains(name.ToLower())).ToList().ForEach(s => s.IsSelected = false);

                    rootNode.Tag = keyValuePair;

                    // A node goes back to black only when none of its accounts remain selected, so
                    // a partial deselect leaves it blue.
                    isForeColor = accountCollection.Where(t => t.IsSelected).FirstOrDefault();
                    if (isForeColor == null) rootNode.ForeColor = Color.Black;
                }

                // Recursing with the node's own list skips the root block on the next call, so
                // that call only walks this node's children.
                SelectTallyAccount(rootNode, keyValuePair.Value, name, isSelected);
            }

            foreach (TreeNode childNode in rootNode.Nodes)
            {
                // Each child is updated with the same filter and the same blue or black rule as
                // the root above.
                keyValuePair = (KeyValuePair<string, List<EAccount>>)childNode.Tag;
                accountCollection = keyValuePair.Value;

                if (isSelected)
                {
                    accountCollection.Where(s => s.Name.ToLower().Contains(name.ToLower())).ToList().ForEach(s => s.IsSelected = true);

                    childNode.Tag = keyValuePair;

                    isForeColor = accountCollection.Where(t => t.IsSelected).FirstOrDefault();
                    if (isForeColor != null) childNode.ForeColor = Color.Blue;
                }
                else
                {
                    accountCollection.Where(s => s.Name.ToLower().Contains(name.ToLower())).ToList().ForEach(s => s.IsSelected = false);

                    childNode.Tag = keyValuePair;

                    isForeColor = accountCollection.Where(t => t.IsSelected).FirstOrDefault();
                    if (isForeColor == null) childNode.ForeColor = Color.Black;
                }

                // Passing accounts down unchanged means that when the outer call received null,
                // each child is handled again as a root in its own call.
                SelectTallyAccount(childNode, accounts, name, isSelected);
            }

            // The name list is rebuilt from the tree after each change, so the label below counts
            // what is currently flagged.
            ListSelectedAccountName();

            lblSelectedCount1.Text = string.Format(Resources.TextSelectedRows, SelectedAccountNames.Count);
        }

        /// <summary>
        /// Import from tally.
        /// </summary>
        private void ImportFromTally()
        {
            // The count is the number of contacts the business layer reports as imported. It can
            // be lower than the number of selected names.
            long count = 0;

            // Tally imports pass the company Name, while the Busy load further down passes the
            // company Code.
            string companyName = ((ECompany)cmbCompanyTally.SelectedItem).Name;
            long dataConfigurationId = ((EDataConfiguration)cmbDataConfigurationTally.SelectedItem).ID;
            long contactGroupId = ((EContactGroup)cmbContactGroup1.SelectedItem).ID;

            // The using block disposes the BAL contact object even if Import throws; the exception
            // then reaches the caller's handler.
            using (BAL.Contact contact = new BAL.Contact())
            {
                count = contact.Import(companyName, dataConfigurationId, SelectedAccountNames, contactGroupId);
            }

            // The message combines three formatted resources: the imported count, the number of
            // selected names and the count again.
            ShowInformation(string.Format(Resources.ContactsImportedFromBusySuccessfully, count, Environment.NewLine) + string.Format(Resources.ContactsSelectedForImport, SelectedAccountNames.Count, Environment.NewLine) + string.Format(Resources.ContactsWitEmailOrMobile, count));

            // Selections stay in place unless the user answers Yes, so the same accounts can be
            // imported again.
            DialogResult dialogResult = MessageBox.Show(Resources.ClearSelectedRecord, Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes) { ClearSelectionTally(); }
        }

        /// <summary>
        /// Clear selection tally.
        /// </summary>
        private void ClearSelectionTally()
        {
            foreach (TreeNode parentNode in trvGroupTally.Nodes)
            {
                // Descendants are cleared first, then the root's own list. Roots with a null list
                // are skipped, but they are still turned black.
                ClearChildNodeSelectionTally(parentNode);

                KeyValuePair<string, List<EAccount>> keyValuePair;
                keyValuePair = (KeyValuePair<string, List<EAccount>>)parentNode.Tag;

                if (keyValuePair.Value != null)
                {
                    keyValuePair.Value.ForEach(s => s.IsSelected = false);
                    parentNode.Tag = keyValuePair;
                }

                parentNode.ForeColor = Color.Black;
            }

            // Repaints the account grid after the flags have changed.
            dgvAccountTally.Refresh();

            lblSelectedCount1.Text = string.Format(Resources.TextSelectedRows, 0);
            lblCount1.Text = string.Format(Resources.CountText, dgvAccountTally.Rows.Count);
        }

        /// <summary>
        /// Clear child node selection tally.
        /// </summary>
        /// <param name="childNode">Child node.</param>
        private void ClearChildNodeSelectionTally(TreeNode childNode)
        {
            List<EAccount> accounts = null;
            KeyValuePair<string, List<EAccount>> keyValuePair;
            foreach (TreeNode parentNode in childNode.Nodes)
            {
                // Each child's Tag must hold a KeyValuePair<string, List<EAccount>>, or the cast
                // throws.
                keyValuePair = (KeyValuePair<string, List<EAccount>>)parentNode.Tag;
                accounts = keyValuePair.Value;

                if (accounts != null)
                {
                    accounts.ForEach(s => s.IsSelected = false);
                    parentNode.Tag = keyValuePair;
                    parentNode.ForeColor = Color.Black;
                }

                ClearChildNodeSelection(parentNode);
            }
        }

        /// <summary>
        /// List selected account name.
        /// </summary>
        private void ListSelectedAccountName()
        {
            // A fresh list is built on each call, so names from an earlier run never carry over.
            SelectedAccountNames = new List<string>();
            foreach (TreeNode parentNode in trvGroupTally.Nodes)
            {
                ListSelectedAccountName(parentNode);

                KeyValuePair<string, List<EAccount>> keyValuePair;
                keyValuePair = (KeyValuePair<string, List<EAccount>>)parentNode.Tag;
                if (keyValuePair.Value != null)
                {
                    SelectedAccountNames.AddRange(keyValuePair.Value.Where(s => s.IsSelected).Select(s => s.Name));
                }
            }
        }

        /// <summary>
        /// List selected account name.
        /// </summary>
        /// <param name="childNode">Parent node.</param>
        private void ListSelectedAccountName(TreeNode childNode)
        {
            KeyValuePair<string, List<EAccount>> keyValuePair;
            foreach (TreeNode parentNode in childNode.Nodes)
            {
                keyValuePair = (KeyValuePair<string, List<EAccount>>)parentNode.Tag;
                if (keyValuePair.Value != null)
                {
                    SelectedAccountNames.AddRange(keyValuePair.Value.Where(s => s.IsSelected).Select(s => s.Name));
                }

                ListSelectedAccountName(parentNode);
            }
        }

        /// <summary>
        /// Hillight node tally.
        /// </summary>
        /// <param name="isSelected">Is Selected?</param>
        /// <param name="parentNode">Parent node.</param>
        private void HillightNodeTally(bool isSelected, TreeNode parentNode)
        {
            KeyValuePair<string, List<EAccount>> keyValuePair;
            EAccount isForeColor;

            foreach (TreeNode childNode in parentNode.Nodes)
            {
                if (isSelected)
                {
                    keyValuePair = (KeyValuePair<string, List<EAccount>>)childNode.Tag;
                    if (keyValuePair.Value != null)
                    {
                        // The match is by name, so an account in another node with the same name
                        // also turns this node blue.
                        isForeColor = keyValuePair.Value.Where(s => SelectedAccountNames.Contains(s.Name)).FirstOrDefault();

                        if (isForeColor != null) childNode.ForeColor = Color.Blue;
                    }
                }
                else
                {
                    childNode.ForeColor = Color.Black;
                }

                HillightNodeTally(isSelected, childNode);
            }
        }

        /// <summary>
        /// Load data.
        /// </summary>
        private void LoadData()
        {
            LoadDataConfigurationBusy();
            LoadDataConfigurationTally();
            LoadContactGroups();
            AddDefaultRows();
        }

        #endregion

        #region Events

        /// <summary>
        /// When DataConfigurationManager_DataChanged event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataChangedEventArgs.</param>
        private void DataConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            // Like every handler below, both BusinessException and any other exception are logged
            // and shown, so a failure never leaves the handler.
            try
            {
                DataUpdated = true;
                LoadDataConfigurationBusy();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When ContactGroup_DataChanged event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataChangedEventArgs.</param>
        private void ContactGroup_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                LoadContactGroups();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When DataConfigurationManager_DataChanged1 event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataChangedEventArgs.</param>
        private void DataConfigurationManager_DataChanged1(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                LoadDataConfigurationTally();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When ImportContact_Load event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void ImportContact_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = string.Format("{0}", Resources.ImortContactTitle);
                // Index 0 needs cmbRelation to have at least one item. Otherwise an exception is
                // thrown and reported by the generic handler.
                cmbRelation.SelectedIndex = 0;

                AccountsBusy = new List<EAccount>();
                AccountsTally = new List<EAccount>();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When ImportContact_Shown event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void ImportContact_Shown(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When ImportContact_FormClosing event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return FormClosingEventArgs.</param>
        private void ImportContact_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                DialogResult dialogResult = MessageBox.Show(Resources.FormExitWarning, Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                switch (dialogResult)
                {
                    case DialogResult.Yes:
                        e.Cancel = false;
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        // Excel

        /// <summary>
        /// When btnBrowse_Click event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    dgvSheets.Rows.Clear();

                    txtPath.Text = openFileDialog.FileName.ToString();

                    // The path is trimmed here. An OleDbException from reading the workbook is
                    // reported as the file-in-use warning instead of the raw error.
                    List<string> sheetsName = ListSheets(txtPath.Text.Trim());
                    int rowIndex = 0;

                    // rowIndex follows the rows added since the clear, so the nth sheet name lands
                    // in row n.
                    foreach (string sheet in sheetsName)
                    {
                        dgvSheets.Rows.Add();
                        dgvSheets.Rows[rowIndex].Cells[clmnName.Index].Value = sheet;
                        rowIndex++;
                    }
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (OleDbException ex) { LogHelper.WriteLog(ex); ShowError(string.Format(Resources.WarningFileIsBeingUsed, txtPath.Text.Trim(), Environment.NewLine)); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When linklblSample_LinkClicked event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return LinkLabelLinkClickedEventArgs.</param>
        private void linklblSample_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Application.StartupPath + "\\Sys\\Sample.xlsx");
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When cmnuRefresh_Click event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (ValidateDataExcel1())
                {
                    dgvSheets.Rows.Clear();
                    List<string> sheetsName = ListSheets(txtPath.Text);
                    int rowIndex = 0;

                    foreach (string sheet in sheetsName)
                    {
                        dgvSheets.Rows.Add();
                        dgvSheets.Rows[rowIndex].Cells[clmnName.Index].Value = sheet;
                        rowIndex++;
                    }
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When dgvSheets_CellContentClick event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataGridViewCellEventArgs.</param>
        private void dgvSheets_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A negative row index means the click was on the column header of the sheet
                // checkbox column. EndEdit commits the pending cell edit so the checkbox values
                // are up to date.
                if (e.ColumnIndex == dgvSheets.Columns[clmnchkSheet.Name].Index && e.RowIndex < 0)
                {
                    dgvSheets.EndEdit();
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        // Busy

        /// <summary>
        /// When btnLoad_Click event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // Returning here still runs the finally block, which only resets the cursor to the
                // default.
                if (!ValidateDataBusy1()) return;
                this.Cursor = Cursors.WaitCursor;

                IList<EAccountGroup> accountGroups = null;

                string companyName = ((ECompany)cmbCompanyBusy.SelectedItem).Code;
                long dataConfigurationID = ((EDataConfiguration)cmbDataConfigurationBusy.SelectedItem).ID;

                AccountsBusy.Clear();
                trvGroupBusy.Nodes.Clear();
                dgvAccountBusy.Rows.Clear();
                lblSelectedCount.Text = string.Format(Resources.TextSelectedRows, 0);
                lblCount.Text = string.Format(Resources.CountText, 0);

                // Lets the form handle pending messages so the cleared controls repaint before the
                // blocking data call.
                Application.DoEvents();

                SetFilterQuery();

                using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                {
                    accountGroups = dataStoreExplorer.ListAccountGroup(companyName, dataConfigurationID, 0);
                }

                foreach (EAccountGroup accountGroup in accountGroups)
                {
                    TreeNode parentNode = trvGroupBusy.Nodes.Add(accountGroup.Name);
                    // Busy nodes use a long key with a null account list, unlike the string keys
                    // of the Tally tree. The Tally casts above would fail on these Tags.
                    var accountCombo = new KeyValuePair<long, List<EAccount>>(accountGroup.Code, null);
                    parentNode.Tag = accountCombo;
                    LoadChildGroup(companyName, dataConfigurationID, accountGroup.Code, parentNode);

                    // Only the group whose code equals 102 is expanded on load; all others stay
                    // collapsed.
                    if (accountGroup.Code == 102)
                    {
                        parentNode.Expand();
                    }
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// When cmbDataConfigurationBusy_SelectedIndexChanged event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void cmbDataConfigurationBusy_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbDataConfigurationBusy.SelectedItem == null) return;

                long id = ((EDataConfiguration)cmbDataConfigurationBusy.SelectedItem).ID;

                if (id > 0)
                {
                    IList<ECompany> companies = null;

                    using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                    {
                        companies = dataStoreExplorer.ListCompanies(id);
                    }

                    for (int i = 0; i < companies.Count; i++)
                    {
                        // This changes the Name of the returned company objects themselves. The
                        // Busy load uses Code, so the rewritten Name does not affect it.
                        companies[i].Name = string.Format("{0} - {1}", companies[i].Code, companies[i].Name);
                    }

                    cmbCompanyBusy.DataSource = companies;
                    cmbCompanyBusy.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    cmbCompanyBusy.AutoCompleteSource = AutoCompleteSource.ListItems;
                    cmbCompanyBusy.DisplayMember = "Name";
                    // A company is picked automatically only when exactly one exists; otherwise
                    // nothing is selected (-1).
                    cmbCompanyBusy.SelectedIndex = (companies.Count == 1 ? 0 : -1);
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When cmbCompanyBusy_KeyDown event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return KeyEventArgs.</param>
        private void cmbCompanyBusy_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbCompanyBusy.DroppedDown = false;
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When cmbDataConfigurationBusy_KeyDown event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return KeyEventArgs.</param>
        private void cmbDataConfigurationBusy_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbCompanyBusy.DroppedDown = false;
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When cmbDataConfigurationBusy_TextChanged event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return EventArgs.</param>
        private void cmbDataConfigurationBusy_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(cmbDataConfigurationBusy.Text))
                {
                    cmbCompanyBusy.DataSource = null;
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When linklblGroup_LinkClicked event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return LinkLabelLinkClickedEventArgs.</param>
        private void linklblGroup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (ContactGroupManager contactGroupManager = new ContactGroupManager())
                {
                    contactGroupManager.DataChanged += new DataChangedEventHandler(ContactGroup_DataChanged);
                    contactGroupManager.ShowDialog();
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When linklblDataConfigurationBusy_LinkClicked event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return LinkLabelLinkClickedEventArgs.</param>
        private void linklblDataConfigurationBusy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (DataConfigurationManager dataConfigurationManager = new DataConfigurationManager())
                {
                    dataConfigurationManager.DataChanged += new DataChangedEventHandler(DataConfigurationManager_DataChanged);
                    dataConfigurationManager.ShowDialog();
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When linklblClearFilter_LinkClicked event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return LinkLabelLinkClickedEventArgs.</param>
        private void linklblClearFilter_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AddDefaultRows();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When linkLblClearSelection_LinkClicked event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return LinkLabelLinkClickedEventArgs.</param>
        private void linkLblClearSelection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ClearSelectionBusy();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When dgvAccountBusy_CellContentClick event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataGridViewCellEventArgs.</param>
        private void dgvAccountBusy_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (trvGroupBusy.SelectedNode == null) return;

                if (e.ColumnIndex == dgvAccountBusy.Columns[clmnchkAccount.Name].Index && e.RowIndex < 0)
                {
                    if (!(dgvAccountBusy.Rows.Count >0)) return;
                    dgvAccountBusy.EndEdit();
                    // Codes are rebuilt before the label is set, so the count matches the flags
                    // just committed.
                    ListSelectedAccountCode();
                    bool isSelected = (bool)dgvAccountBusy.Rows[0].Cells[0].Value;
                    HilightNodeBusy(isSelected, trvGroupBusy.SelectedNode);
                    lblSelectedCount.Text = string.Format(Resources.TextSelectedRows, SelectedAccountCodes.Count);
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        /// <summary>
        /// When dgvAccountBusy_CellClick event is raised.
        /// </summary>
        /// <param name="sender">Reference to the event sender.</param>
        /// <param name="e">Return DataGridViewCellEventArgs.</param>
        private void dgvAccountBusy_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            long id = 0;

            try
            {
                if (trvGroupBusy.SelectedNode == null) return;

                if (e.RowIndex >= 0)
                {
                    if (e.ColumnIndex == 0)
                    {
                        DataGridViewCell dataGridViewCell = dgvAccountBusy[e.ColumnIndex, e.RowIndex];
                        if (dataGridViewCell.Value == null) dataGridViewCell.Value = false;
                        dataGridViewCell.Value = !(bool)dataGridViewCell.Value;
                        bool isSelected = (bool)dataGridViewCell.Value;
                        SelectAccount(trvGroupBusy.SelectedNode, null, id, isSelected);
                    }
                }
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        #endregion
    }
}
