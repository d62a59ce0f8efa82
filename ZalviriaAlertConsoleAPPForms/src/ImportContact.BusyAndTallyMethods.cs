/*
 * Builds two account-group trees for contact import, one keyed by numeric group code and one keyed
 * by group name, and binds the accounts of a chosen group into a grid. Each tree node's Tag holds
 * a KeyValuePair of group key and account list, where a null list means that group's accounts have
 * not been fetched yet. After a fetch, the results are spread back into the descendant nodes'
 * Tags, so later selections reuse them. Selection lives in the IsSelected flags of the cached
 * EAccount objects, and SelectedAccountCodes is rebuilt from them by walking the tree. The import
 * sends that list, and SetFilterQuery turns the field grids into the two filter strings used when
 * accounts are fetched.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// UI for Import Contacts
    /// </summary>
    internal partial class ImportContact : FormBase
    {
        #region Busy Methods

        /// <summary>
        /// Recursively adds one tree node per child group, making one store call for each group
        /// visited. Each new node gets a null account list, which marks it as not yet loaded. The
        /// returned list holds only the direct children of the given code, not deeper levels.
        /// </summary>
        private IList<EAccountGroup> LoadChildGroup(string companyCode, long configurationID, long code, TreeNode rootNode)
        {
            IList<EAccountGroup> groups = null;
            using (DataStoreExplorer explorer = new DataStoreExplorer())
            {
                groups = explorer.ListAccountGroup(companyCode, configurationID, code);
            }

            if (groups != null && groups.Count > 0)
            {
                foreach (EAccountGroup group in groups)
                {
                    TreeNode chilNode = rootNode.Nodes.Add(group.Name);
                    KeyValuePair<long, List<EAccount>> account = new KeyValuePair<long, List<EAccount>>(group.Code, null);
                    chilNode.Tag = account;
                    LoadChildGroup(companyCode, configurationID, group.Code, chilNode);
                }
            }

            return groups;
        }

        /// <summary>
        /// Walks every descendant of rootNode but not rootNode itself, which the caller handles.
        /// Unloaded groups add their code to Groupcodes for a single batched query, and loaded
        /// groups add their cached accounts straight into AccountsBusy. For example, if a child is
        /// cached and a grandchild is not, only the grandchild's code is queried.
        /// </summary>
        private void GetGroupCodes(TreeNode rootNode)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                if (account.Value == null)
                {
                    Groupcodes.Add(account.Key);
                }
                else
                {
                    AccountsBusy.AddRange(account.Value);
                }
                GetGroupCodes(node);
            }
        }

        /// <summary>
        /// Gives every descendant a non-null list of the accounts whose ParentGroup equals that
        /// node's code. A node with no matches gets an empty list, so it still counts as loaded and
        /// is not fetched again. For example, accounts with ParentGroup 7 end up in the Tag of the
        /// node keyed 7.
        /// </summary>
        private void UpdateAccountIntoTags(TreeNode rootNode, IList<EAccount> accounts)
        {
            List<EAccount> relavtAccounts;
            foreach (TreeNode node in rootNode.Nodes)
            {
                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                relavtAccounts = accounts.Where(s => s.ParentGroup == account.Key).ToList();
                account = new KeyValuePair<long, List<EAccount>>(account.Key, relavtAccounts);
                node.Tag = account;

                UpdateAccountIntoTags(node, accounts);
            }

        }

        private void LoadAccountsBusy(IList<EAccount> accounts)
        {
            // Clearing the DataSource first forces the grid to rebind even when the new list has
            // the same contents.
            dgvAccountBusy.DataSource = null;
            dgvAccountBusy.DataSource = new GridViewSortableBindingList<EAccount>(accounts);
            lblCount.Text = string.Format(Resources.CountText, dgvAccountBusy.Rows.Count);

            // Rebuilds SelectedAccountCodes from the tree before the label reads its count.
            ListSelectedAccountCode();

            lblSelectedCount.Text = string.Format(Resources.TextSelectedRows, SelectedAccountCodes.Count);
        }

        /// <summary>
        /// Sets IsSelected on accounts in the node's cached list whose ParentGroup equals code,
        /// then repeats this through the subtree. The flags change on the shared EAccount objects,
        /// so the grid bound to those same objects shows the new state.
        /// </summary>
        private void SelectAccount(TreeNode rootNode, List<EAccount> accounts, long code, bool isSelected)
        {
            List<EAccount> relavtAccounts = null;

            // A null accounts argument means this is the starting call, so the starting node's own
            // cached list is handled before its children.
            if (accounts == null)
            {
                KeyValuePair<long, List<EAccount>> chidNode = (KeyValuePair<long, List<EAccount>>)rootNode.Tag;
                relavtAccounts = chidNode.Value;
                if (isSelected)
                {
                    relavtAccounts.Where(s => s.ParentGroup == code).ToList().ForEach(s => s.IsSelected = true);
                    rootNode.Tag = chidNode;

                    //select parent if child selected
                    EAccount account = relavtAccounts.Where(t => t.IsSelected).FirstOrDefault();
                    // A node turns blue once any account in its list is selected. It turns black
                    // only when none remain selected, so clearing one of two selected accounts
                    // leaves it blue.
                    if (account != null)
                        rootNode.ForeColor = Color.Blue;
                }
                else
                {
                    relavtAccounts.Where(s => s.ParentGroup == code).ToList().ForEach(s => s.IsSelected = false);
                    rootNode.Tag = chidNode;

                    //select parent if child selected
                    EAccount account = relavtAccounts.Where(t => t.IsSelected).FirstOrDefault();
                    if (account == null)
                        rootNode.ForeColor = Color.Black;
                }

                SelectAccount(rootNode, chidNode.Value, code, isSelected);
            }

            foreach (TreeNode node in rootNode.Nodes)
            {
                KeyValuePair<long, List<EAccount>> chidNode = (KeyValuePair<long, List<EAccount>>)node.Tag;
                relavtAccounts = chidNode.Value;
                if (isSelected)
                {
                    relavtAccounts.Where(s => s.ParentGroup == code).ToList().ForEach(s => s.IsSelected = true);
                    node.Tag = chidNode;

                    //select parent if child selected
                    EAccount account = relavtAccounts.Where(t => t.IsSelected).FirstOrDefault();
                    if (account != null)
                        node.ForeColor = Color.Blue;
                }
                else
                {
                    relavtAccounts.Where(s => s.ParentGroup == code).ToList().ForEach(s => s.IsSelected = false);
                    node.Tag = chidNode;

                    //select parent if child selected
                    EAccount account = relavtAccounts.Where(t => t.IsSelected).FirstOrDefault();
                    if (account == null)
                        node.ForeColor = Color.Black;
                }

                SelectAccount(node, accounts, code, isSelected);
            }

            // Recounts the selection on every recursion level, so the label ends up matching the
            // final state of the tree.
            ListSelectedAccountCode();

            lblSelectedCount.Text = string.Format(Resources.TextSelectedRows, SelectedAccountCodes.Count);

        }

        /// <summary>
        /// Builds one filter string per field grid from name, value and operator cells. Rows with a
        /// null value are skipped. Single quotes in values are doubled, which is the usual escape
        /// inside SQL string literals, before the value goes into the LikeOperator format.
        /// </summary>
        private void SetFilterQuery()
        {
            StringBuilder query = new StringBuilder();
            foreach (DataGridViewRow row in dgvField.Rows)
            {
                var name = row.Cells[clmnFieldName.Name].Value as string;
                var value = row.Cells[clmnFieldValue.Name].Value as string;

                if (value == null)
                    continue;

                // The last mandatory row gets no trailing operator, because nothing follows it.
                // Each earlier row appends its operator cell and a space to join it to the next
                // clause.
                if (row.Index == dgvField.Rows.Count - 1)
                {
                    query.Append(name);
                    query.AppendFormat(Resources.LikeOperator, value.Trim().Replace("'", "''"));
                }
                else
                {
                    var op = row.Cells[clmnFieldOperator.Name].Value as string;
                    query.Append(name.Trim());
                    query.AppendFormat(Resources.LikeOperator, value.Trim().Replace("'", "''"));
                    query.Append(op);
                    query.Append(" ");
                }
            }

            StringBuilder optquery = new StringBuilder();
            foreach (DataGridViewRow row in dgvOptionalField.Rows)
            {
                var name = row.Cells[clmnOpFieldName.Name].Value as string;
                var value = row.Cells[clmnOpFieldValue.Name].Value as string;

                if (value == null || string.IsNullOrWhiteSpace(name))
                    continue;

                // An optional row without an operator is written as a bare clause. A row with an
                // operator gets the operator and a space appended, like the mandatory rows.
                if (!string.IsNullOrWhiteSpace(row.Cells[clmnOpFieldName.Name].Value as string) && string.IsNullOrWhiteSpace(row.Cells[clmnOpFieldOperator.Name].Value as string))
                {
                    optquery.Append(name.Trim());
                    optquery.AppendFormat(Resources.LikeOperator, value.Trim().Replace("'", "''"));
                }
                else
                {
                    var op = row.Cells[clmnOpFieldOperator.Name].Value as string;
                    optquery.Append(name.Trim());
                    optquery.AppendFormat(Resources.LikeOperator, value.Trim().Replace("'", "''"));
                    optquery.Append(op);
                    optquery.Append(" ");
                }
            }

            // The grid content itself is not kept, so this must run before an account fetch for
            // the filters to apply.
            FilterQueryField = query.ToString();
            FilterQueryOptionalField = optquery.ToString();
        }

        /// <summary>
        /// Clears the flags on every cached account in the tree and recolours the nodes. Top-level
        /// nodes are always set black, but descendants are recoloured only if they hold a list.
        /// </summary>
        private void ClearSelectionBusy()
        {
            foreach (TreeNode node in trvGroupBusy.Nodes)
            {
                ClearChildNodeSelection(node);

                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                if (account.Value != null)
                {
                    account.Value.ForEach(s => s.IsSelected = false);
                    node.Tag = account;
                }

                node.ForeColor = Color.Black;
            }

            // Refresh repaints the grid, because only flags on the bound objects changed and the
            // DataSource stays the same.
            dgvAccountBusy.Refresh();

            lblSelectedCount.Text = string.Format(Resources.TextSelectedRows, 0);

            lblCount.Text = string.Format(Resources.CountText, dgvAccountBusy.Rows.Count);
        }

        private void ClearChildNodeSelection(TreeNode childNode)
        {
            List<EAccount> relavtAccounts = null;

            foreach (TreeNode node in childNode.Nodes)
            {
                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;

                relavtAccounts = account.Value;
                if (relavtAccounts != null)
                {
                    relavtAccounts.ForEach(s => s.IsSelected = false);
                    node.Tag = account;
                    node.ForeColor = Color.Black;
                }

                ClearChildNodeSelection(node);
            }
        }

        /// <summary>
        /// Starts from an empty list each time, so the result reflects only the current flags.
        /// Groups that have never been loaded add no codes.
        /// </summary>
        private void ListSelectedAccountCode()
        {
            SelectedAccountCodes = new List<long>();
            foreach (TreeNode node in trvGroupBusy.Nodes)
            {
                ListSelectedAccountCode(node);

                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                if (account.Value != null)
                    SelectedAccountCodes.AddRange(account.Value.Where(s => s.IsSelected).Select(s => s.Code));
            }
        }

        /// <summary>
        /// Depth-first walk that appends the codes of selected accounts from every loaded
        /// descendant.
        /// </summary>
        private void ListSelectedAccountCode(TreeNode childNode)
        {
            foreach (TreeNode node in childNode.Nodes)
            {
                KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                if (account.Value != null)
                    SelectedAccountCodes.AddRange(account.Value.Where(s => s.IsSelected).Select(s => s.Code));

                ListSelectedAccountCode(node);
            }
        }

        private void ClearData()
        {
            dgvField.Rows.Clear();
            dgvOptionalField.Rows.Clear();
            dgvAccountBusy.Rows.Clear();
            // AddDefaultRows runs after the clear, so the field grids come back with their default
            // rows rather than empty.
            trvGroupBusy.Nodes.Clear();

            AddDefaultRows();
        }

        private void ImportFromBusy()
        {
            long rowCount = 0;

            // The casts rely on a company, configuration and contact group being selected.
            // btnImport_Click calls this only after ValidateDataBusy passes.
            string companyCode = ((ECompany)cmbCompanyBusy.SelectedItem).Code;
            long configurationID = ((EDataConfiguration)cmbDataConfigurationBusy.SelectedItem).ID;
            long groupID = ((EContactGroup)cmbContactGroup.SelectedItem).ID;

            using (BAL.Contact contact = new BAL.Contact())
            {
                // Import returns a row count, which the message reports alongside the number of
                // codes that were sent.
                rowCount = contact.Import(companyCode, configurationID, SelectedAccountCodes, groupID);
            }

            ShowInformation(string.Format(Resources.ContactsImportedFromBusySuccessfully, rowCount, Environment.NewLine) +
                            string.Format(Resources.ContactsSelectedForImport, SelectedAccountCodes.Count, Environment.NewLine) +
                           string.Format(Resources.ContactsWitEmailOrMobile, rowCount));

            // After the summary, the user chooses whether to keep the current selection for
            // another import or clear it.
            DialogResult result = MessageBox.Show(Resources.ClearSelectedRecord, Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                ClearSelectionBusy();
            }
        }

        private void LoadDataConfigurationBusy()
        {
            List<EDataConfiguration> configurations = null;
            using (BAL.DataConfiguration configuration = new BAL.DataConfiguration())
            {
                configurations = configuration.ListconfigurationBusy();
            }

            if (configurations != null && configurations.Count > 0)
            {
                // Detaching the handler stops the DataSource and SelectedIndex assignments below
                // from firing it while the list is being bound. It is reattached once binding is
                // complete.
                cmbDataConfigurationBusy.SelectedIndexChanged -= new EventHandler(cmbDataConfigurationBusy_SelectedIndexChanged);
                // Puts a blank entry with ID 0 at the top. Because of this insert the list holds
                // at least two items here, so the combo opens with no selection.
                configurations.Insert(0, new EDataConfiguration { ID = 0, Desc = "" });
                cmbDataConfigurationBusy.DataSource = configurations;
                cmbDataConfigurationBusy.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cmbDataConfigurationBusy.AutoCompleteSource = AutoCompleteSource.ListItems;
                cmbDataConfigurationBusy.DisplayMember = "Desc";
                cmbDataConfigurationBusy.SelectedIndex = configurations.Count == 1 ? 0 : -1;
                cmbDataConfigurationBusy.SelectedIndexChanged += new EventHandler(cmbDataConfigurationBusy_SelectedIndexChanged);
            }
        }

        private void LoadContactGroups()
        {
            // One list instance feeds both contact-group combos, one used on the Busy side and one
            // on the Tally side.
            BAL.ContactGroup group = new BAL.ContactGroup();
            List<EContactGroup> groups = group.List(false);

            cmbContactGroup.DataSource = groups;
            cmbContactGroup.DisplayMember = "Name";
            cmbContactGroup.SelectedIndex = groups.Count == 1 ? 0 : -1;


            cmbContactGroup1.DataSource = groups;
            cmbContactGroup1.DisplayMember = "Name";
            cmbContactGroup1.SelectedIndex = groups.Count == 1 ? 0 : -1;
        }

        private void AddDefaultRows()
        {
            dgvField.Rows.Clear();
            dgvOptionalField.Rows.Clear();

            // The two mandatory filter fields are fixed at rows 0 and 1. SetFilterQuery treats row
            // 1 as the last row and appends no operator after it.
            dgvField.Rows.Add();
            dgvField.Rows[0].Cells[clmnFieldName.Name].Value = "Name";

            dgvField.Rows.Add();
            dgvField.Rows[1].Cells[clmnFieldName.Name].Value = "Address";

            // Ten blank rows are provided for optional filter fields. SetFilterQuery skips any of
            // them left without a name or value.
            for (int i = 0; i < 10; i++)
            {
                dgvOptionalField.Rows.Add();
            }

        }

        /// <summary>
        /// Recolours only the descendants of parentNode, not the node itself. When selecting, a
        /// node turns blue if any cached account's code is in SelectedAccountCodes. When
        /// deselecting, every descendant turns black regardless of its accounts.
        /// </summary>
        private void HilightNodeBusy(bool isSelected, TreeNode parentNode)
        {
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (isSelected)
                {
                    KeyValuePair<long, List<EAccount>> account = (KeyValuePair<long, List<EAccount>>)node.Tag;
                    if (account.Value != null)
                    {
                        var found = account.Value.Where(s => SelectedAccountCodes.Contains(s.Code)).FirstOrDefault();
                        if (found != null)
                            node.ForeColor = Color.Blue;
                    }

                }
                else
                {
                    node.ForeColor = Color.Black;
                }

                HilightNodeBusy(isSelected, node);
            }
        }
        #endregion

        #region Tally Methods

        /// <summary>
        /// Same binding sequence as the Busy configuration combo, with the handler detached during
        /// binding and a blank ID 0 entry placed first.
        /// </summary>
        private void LoadDataConfigurationTally()
        {
            List<EDataConfiguration> configurations = null;
            using (BAL.DataConfiguration configuration = new BAL.DataConfiguration())
            {
                configurations = configuration.ListconfigurationTally();
            }

            if (configurations != null && configurations.Count > 0)
            {
                cmbDataConfigurationTally.SelectedIndexChanged -= new EventHandler(cmbDataConfigurationTally_SelectedIndexChanged);
                configurations.Insert(0, new EDataConfiguration { ID = 0, Desc = "" });
                cmbDataConfigurationTally.DataSource = configurations;
                cmbDataConfigurationTally.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cmbDataConfigurationTally.AutoCompleteSource = AutoCompleteSource.ListItems;
                cmbDataConfigurationTally.DisplayMember = "Desc";
                cmbDataConfigurationTally.SelectedIndex = configurations.Count == 1 ? 0 : -1;
                cmbDataConfigurationTally.SelectedIndexChanged += new EventHandler(cmbDataConfigurationTally_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Name-keyed counterpart of the code-keyed overload. Tags here hold a string key, and the
        /// Tally methods unbox them as KeyValuePair of string. Using a Busy-style long cast on
        /// these nodes would throw an InvalidCastException.
        /// </summary>
        private IList<EAccountGroup> LoadChildGroup(string companyCode, long configurationID, string groupName, TreeNode rootNode)
        {
            IList<EAccountGroup> groups = null;
            using (DataStoreExplorer explorer = new DataStoreExplorer())
            {
                groups = explorer.ListAccountGroup(companyCode, configurationID, groupName);
            }

            if (groups != null && groups.Count > 0)
            {
                foreach (EAccountGroup group in groups)
                {
                    TreeNode chilNode = rootNode.Nodes.Add(group.Name);
                    KeyValuePair<string, List<EAccount>> account = new KeyValuePair<string, List<EAccount>>(group.Name, null);
                    chilNode.Tag = account;
                    LoadChildGroup(companyCode, configurationID, group.Name, chilNode);
                }
            }

            return groups;
        }

        /// <summary>
        /// Collects the names of unloaded descendant groups into GroupNames and adds the cached
        /// accounts of loaded ones to AccountsTally, in the same way as GetGroupCodes.
        /// </summary>
        private void GetTallyGroupNames(TreeNode rootNode)
        {
            foreach (TreeNode node in rootNode.Nodes)
            {
                KeyValuePair<string, List<EAccount>> account = (KeyValuePair<string, List<EAccount>>)node.Tag;
                if (account.Value == null)
                {
                    GroupNames.Add(account.Key);
                }
                else
                {
                    AccountsTally.AddRange(account.Value);
                }
                GetTallyGroupNames(node);
            }
        }

        /// <summary>
        /// Matches accounts to nodes by ParentGroupName rather than a numeric code. Every
        /// descendant ends up with a non-null, possibly empty, list.
        /// </summary>
        private void UpdateTallyAccountIntoTags(TreeNode rootNode, IList<EAccount> accounts)
        {
            List<EAccount> relavtAccounts;
            foreach (TreeNode node in rootNode.Nodes)
            {
                KeyValuePair<string, List<EAccount>> account = (KeyValuePair<string, List<EAccount>>)node.Tag;
                relavtAccounts = accounts.Where(s => s.ParentGroupName == account.Key).ToList();
                account = new KeyValuePair<string, List<EAccount>>(account.Key, relavtAccounts);
                node.Tag = account;

                UpdateTallyAccountIntoTags(node, accounts);
            }

        }

        /// <summary>
        /// Unlike the Busy loader, this only rebinds the grid and updates the row count. The
        /// selected-count label is left unchanged.
        /// </summary>
        private void LoadAccountsTally(IList<EAccount> accounts)
        {
            dgvAccountTally.DataSource = null;
            dgvAccountTally.DataSource = new GridViewSortableBindingList<EAccount>(accounts);
            lblCount1.Text = string.Format(Resources.CountText, dgvAccountTally.Rows.Count);
        }
        #endregion
    }
}
