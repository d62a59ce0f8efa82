/*
 * Event handlers of the contact-import form, covering the Busy tab, the Tally tab and the import
 * button that dispatches by tab. On both the Busy and Tally tabs, a tree of account groups is
 * shown. Each tree node's Tag caches a KeyValuePair of the group key and its account list. A null
 * list means the accounts were never fetched, so selecting that node queries DataStoreExplorer.
 * The current grid contents are held in AccountsBusy or AccountsTally, and the search box filters
 * those lists in memory. On the Tally tab, a data configuration must be chosen first, which fills
 * the company list, before Load builds the tree.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ImportContact : FormBase
    {

        /// <summary>
        /// Loads the Busy accounts for the selected group. The node's Tag is cast to
        /// KeyValuePair&lt;long, List&lt;EAccount&gt;&gt;. A missing or differently typed Tag
        /// throws, which is logged and shown by the general catch. The Busy side keys groups by a
        /// numeric code, and it passes the company Code rather than its Name to the store.
        /// </summary>
        private void trvGroup_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<EAccount> accounts = new List<EAccount>();
            string relation, companyName;
            long dataConfigId;
            try
            {
                if (!ValidateDataBusy1()) return;
                // Groupcodes is rebuilt on every selection, so codes from a previously selected
                // node never leak into this query.
                Groupcodes = new List<long>();
                AccountsBusy.Clear();

                relation = cmbRelation.Text;
                companyName = ((ECompany)cmbCompanyBusy.SelectedItem).Code;
                dataConfigId = ((EDataConfiguration)cmbDataConfigurationBusy.SelectedItem).ID;

                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)e.Node.Tag;
                // A null list means this group has not been fetched, so its code is queued for
                // ListAccounts. Otherwise, the cached list becomes AccountsBusy and no query is
                // needed for this node's own code.
                if (account.Value == null)
                    Groupcodes.Add(account.Key);
                else
                    AccountsBusy = account.Value;

                // GetGroupCodes receives the node. Whatever codes are in Groupcodes after it runs
                // decide whether the store is queried at all. With zero codes, only the cached
                // list is shown.
                GetGroupCodes(e.Node);
                if (Groupcodes.Count > 0)
                {
                    using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                    {
                        AccountsBusy.AddRange(dataStoreExplorer.ListAccounts(companyName, dataConfigId, Groupcodes, FilterQueryField, relation, FilterQueryOptionalField));

                    }
                }
                // Only accounts with a non-blank mobile number are cached back on the node, while
                // the grid and UpdateAccountIntoTags get the full AccountsBusy. For example, with
                // three fetched accounts where one has a blank mobile, the Tag stores two and the
                // grid shows three.
                accounts = AccountsBusy.Where(x => !string.IsNullOrWhiteSpace(x.Mobile)).ToList();
                // Replacing the null list with a real one marks this node as fetched, so the next
                // selection of it skips the query for its own code.
                e.Node.Tag = new KeyValuePair<long, List<EAccount>>(account.Key, accounts);
                UpdateAccountIntoTags(e.Node, AccountsBusy);
                LoadAccountsBusy(AccountsBusy);
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                // Runs on every exit, including the early return from ValidateDataBusy1, so the
                // cursor is always reset.
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Clearing the box restores the full Busy list. Typing non-empty text does nothing here,
        /// because filtering waits for the Return key.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txtSearch.Text))
                {
                    if (AccountsBusy != null && AccountsBusy.Count > 0)
                    {
                        LoadAccountsBusy(AccountsBusy);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (AccountsBusy != null && AccountsBusy.Count > 0)
                    {

                        string searchString = txtSearch.Text.ToLower().Trim();
                        // Case-insensitive substring match on either Name or Mobile. For example,
                        // a search for "RAM " becomes "ram" and matches the name "Ramesh". An
                        // account with a null Name or Mobile throws, which is logged and shown.
                        List<EAccount> accountsSearch = AccountsBusy.Where(x => x.Name.ToLower().Contains(searchString) || x.Mobile.ToLower().Contains(searchString)).ToList();
                        LoadAccountsBusy(accountsSearch);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the Tally group tree from scratch for the chosen company and data
        /// configuration. Before that, it clears the cached accounts, tree, grid and both counters.
        /// </summary>
        private void btnLoad1_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateDataTally1()) return;
                const string ROOT_NAME = "primary";

                this.Cursor = Cursors.WaitCursor;
                IList<EAccountGroup> groups = null;
                string companyName = ((ECompany)cmbCompanyTally.SelectedItem).Name;
                long dataConfigId = ((EDataConfiguration)cmbDataConfigurationTally.SelectedItem).ID;
                AccountsTally.Clear();
                trvGroupTally.Nodes.Clear();
                dgvAccountTally.Rows.Clear();
                lblSelectedCount1.Text = string.Format(Properties.Resources.TextSelectedRows, 0);
                lblCount1.Text = string.Format(Properties.Resources.CountText, 0);
                // Lets the cleared controls and the wait cursor repaint before the blocking store
                // call.
                Application.DoEvents();

                using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                {
                    // Lists the top-level groups under the root named "primary". Child groups are
                    // then added per node by LoadChildGroup.
                    groups = dataStoreExplorer.ListAccountGroup(companyName, dataConfigId, ROOT_NAME);
                }
                TreeNode treeNode;
                KeyValuePair<string, List<EAccount>> treeNodeData;
                foreach (var group in groups)
                {
                    treeNode = trvGroupTally.Nodes.Add(group.Name);
                    // Tally groups are keyed by name, not by code. The null list marks each node
                    // as not yet fetched, which trvGroupTally_AfterSelect relies on.
                    treeNodeData = new KeyValuePair<string, List<EAccount>>(group.Name, null);
                    treeNode.Tag = treeNodeData;
                    LoadChildGroup(companyName, dataConfigId, group.Name, treeNode);
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Fills the Tally company combo whenever a data configuration with a positive ID is
        /// chosen. A null selection or an ID of zero or less leaves the company list untouched.
        /// </summary>
        private void cmbDataConfigurationTally_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbDataConfigurationTally.SelectedItem == null) return;
                long dataConfigId = ((EDataConfiguration)cmbDataConfigurationTally.SelectedItem).ID;
                if (dataConfigId <= 0) return;
                IList<ECompany> companies = null;
                using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                {
                    companies = dataStoreExplorer.ListCompanies(dataConfigId);
                }
                // DisplayMember is set after DataSource, so each company is shown by its Name
                // property.
                cmbCompanyTally.DataSource = companies;
                cmbCompanyTally.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cmbCompanyTally.AutoCompleteSource = AutoCompleteSource.ListItems;
                cmbCompanyTally.DisplayMember = "Name";
                // A single company is selected automatically. Otherwise, the index is -1, so the
                // user must pick one explicitly. A null result from ListCompanies throws here and
                // is reported.
                cmbCompanyTally.SelectedIndex = companies.Count == 1 ? 0 : -1;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Any key press closes the open drop-down list, so typed text goes to the combo's
        /// autocomplete instead.
        /// </summary>
        private void cmbDataConfigurationTally_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbDataConfigurationTally.DroppedDown = false;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Same behaviour for the company combo: any key closes its drop-down.
        /// </summary>
        private void cmbCompanyTally_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbCompanyTally.DroppedDown = false;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// The DataChanged handler is attached before the modal ShowDialog, so edits made in the
        /// dialog reach DataConfigurationManager_DataChanged1 while it is open. The using block
        /// disposes the dialog once it closes.
        /// </summary>
        private void linklblDataConfigurationTally_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (DataConfigurationManager dataConfigurationManager = new DataConfigurationManager())
                {
                    dataConfigurationManager.DataChanged += new DataChangedEventHandler(DataConfigurationManager_DataChanged1);
                    dataConfigurationManager.ShowDialog();
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Opens the contact group manager modally. Changes made in it are reported to
        /// ContactGroup_DataChanged, and the dialog is disposed after closing.
        /// </summary>
        private void linklblContactGroup1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (ContactGroupManager dataConfigurationManager = new ContactGroupManager())
                {
                    dataConfigurationManager.DataChanged += new DataChangedEventHandler(ContactGroup_DataChanged);
                    dataConfigurationManager.ShowDialog();
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        private void linklblClearSelection1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ClearSelectionTally();
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles a click on the header (RowIndex below zero) of the account checkbox column.
        /// Content clicks in data rows are ignored here and handled by the CellClick handler below.
        /// </summary>
        private void dgvAccountTally_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (trvGroupTally.SelectedNode == null) return;
                if (e.ColumnIndex == dgvAccountTally.Columns[chkclmnAccount1.Name].Index && e.RowIndex < 0)
                {
                    if (dgvAccountTally.Rows.Count <= 0) return;
                    // EndEdit commits any pending checkbox edit, so ListSelectedAccountName reads
                    // the current values.
                    dgvAccountTally.EndEdit();
                    ListSelectedAccountName();
                    // The first row's first cell is taken as the selection state used to highlight
                    // the tree node. A null value there fails the cast and is reported through the
                    // catch.
                    bool isSelected = (bool)dgvAccountTally.Rows[0].Cells[0].Value;
                    HillightNodeTally(isSelected, trvGroupTally.SelectedNode);
                    lblSelectedCount1.Text = string.Format(Properties.Resources.TextSelectedRows, SelectedAccountNames.Count);


                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Toggles the checkbox in column 0 for the clicked data row. Header clicks and other
        /// columns are ignored.
        /// </summary>
        private void dgvAccountTally_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            string accountName = string.Empty;
            try
            {
                if (trvGroupTally.SelectedNode == null) return;
                if (e.RowIndex >= 0)
                {
                    if (e.ColumnIndex == 0)
                    {
                        DataGridViewCell chkSelect = dgvAccountTally[e.ColumnIndex, e.RowIndex];
                        // An unset checkbox is treated as false, so the first click turns it on.
                        if (chkSelect.Value == null) chkSelect.Value = false;
                        chkSelect.Value = !(bool)chkSelect.Value;
                        bool isSelected = (bool)chkSelect.Value;

                        // Only the node and the new state carry information here. accountName is
                        // still an empty string, and null is passed for the second argument.
                        SelectTallyAccount(trvGroupTally.SelectedNode, null, accountName, isSelected);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Tally counterpart of trvGroup_AfterSelect. Groups are keyed by name, the company is
        /// identified by its Name, and fetched accounts use the same null-means-unfetched Tag
        /// convention.
        /// </summary>
        private void trvGroupTally_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<EAccount> accounts = new List<EAccount>();
            string relation, companyName;
            long dataConfigId;
            try
            {
                if (!ValidateDataTally1()) return;
                // GroupNames is rebuilt per selection. GetTallyGroupNames receives the node, and a
                // non-empty result triggers the store query.
                GroupNames = new List<string>();
                AccountsTally.Clear();

                relation = cmbRelation.Text;
                companyName = ((ECompany)cmbCompanyTally.SelectedItem).Name;
                dataConfigId = ((EDataConfiguration)cmbDataConfigurationTally.SelectedItem).ID;

                KeyValuePair<string, List<EAccount>> account = (KeyValuePair<string, List<EAccount>>)e.Node.Tag;
                if (account.Value == null)
                    GroupNames.Add(account.Key);
                else
                    AccountsTally = account.Value;

                GetTallyGroupNames(e.Node);
                if (GroupNames.Count > 0)
                {
                    using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                    {
                        AccountsTally.AddRange(dataStoreExplorer.ListAccounts(companyName, dataConfigId, GroupNames, FilterQueryField, true));

                    }
                }
                // The node caches only accounts with a mobile number. The grid and
                // UpdateTallyAccountIntoTags receive the full AccountsTally list.
                accounts = AccountsTally.Where(x => !string.IsNullOrWhiteSpace(x.Mobile)).ToList();
                e.Node.Tag = new KeyValuePair<string, List<EAccount>>(account.Key, accounts);
                UpdateTallyAccountIntoTags(e.Node, AccountsTally);
                LoadAccountsTally(AccountsTally);
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Reads the text from the sender control. Clearing it restores the unfiltered Tally list.
        /// </summary>
        private void txtSearch1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(((Control)sender).Text))
                {
                    if (AccountsTally != null && AccountsTally.Count > 0)
                    {
                        LoadAccountsTally(AccountsTally);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        private void txtSearch1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (AccountsTally != null && AccountsTally.Count > 0)
                    {

                        // Same Name-or-Mobile, case-insensitive substring filter as the Busy
                        // search. It is applied to AccountsTally when Return is pressed.
                        string searchString = ((Control)sender).Text.ToLower().Trim();
                        List<EAccount> accountsSearch = AccountsTally.Where(x => x.Name.ToLower().Contains(searchString) || x.Mobile.ToLower().Contains(searchString)).ToList();
                        LoadAccountsTally(accountsSearch);
                    }
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        private void btnContacts_Click(object sender, EventArgs e)
        {
            try
            {
                // The contact manager is shown modeless with this form as its owner. The
                // FormClosed handler disposes it once the user closes it.
                ContactManager contactManager = new ContactManager();
                contactManager.Show(this);
                contactManager.FormClosed += (s, args) => contactManager.Dispose();
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Runs the import for the active tab. Any tab that is neither Excel nor Busy is treated as
        /// Tally. A failed validation returns early, and the finally block still restores the
        /// cursor.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (tcImportContact.SelectedTab == tpExcel)
                {
                    if (!ValidateDataExcel()) return;
                    ImportFromExcel();
                }
                else if (tcImportContact.SelectedTab == tpBusy)
                {
                    if (!ValidateDataBusy()) return;
                    ImportFromBusy();
                }
                else
                {
                    if (!ValidateDataTally()) return;
                    ImportFromTally();
                }
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Close goes through the normal form-closing path. Any exception raised there is
                // logged and shown like those in the other handlers.
                Close();
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        private void tcImportContact_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The sample link is visible only while the Excel tab is active.
                if (tcImportContact.SelectedTab == tpExcel)
                    linklblSample.Visible = true;
                else
                    linklblSample.Visible = false;
            }
            catch (BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
