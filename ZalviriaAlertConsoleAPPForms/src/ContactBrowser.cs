/*
 * Lets the user pick alert recipients from local contact groups and returns the choice as a
 * comma-joined string when the dialog closes. On Shown, LoadData fetches every group with its
 * contacts, and LoadContacts builds a tree: a root all-contacts node with one child per group,
 * each child's Tag holding that group's contact list. A recipient string passed in is parsed by
 * ContactToEdit, and matching contacts are pre-ticked. Clicking a checkbox cell flips IsSelected
 * on the matching contact in the selected node's Tag list, and node colour shows whether anything
 * is ticked. On close after OK, ListLocalContacts turns the ticks into group tokens or single
 * addresses, GetData wraps them, and FormClosed publishes them keyed by FieldKey, while edit
 * dialogs opened from the context menus call back into ContactBrowser_DataChanged, which rebuilds
 * the tree and restores the remembered node and row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Entites;
using Zalviria.Logging;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Browse contacts of the local contact groups.
    /// </summary>
    internal partial class ContactBrowser : FormBase
    {
        /// <summary>
        /// Recipient values (mobile numbers for SMS, emails otherwise) from the incoming string
        /// that belong to a known group. LoadContacts ticks every contact whose mobile or email
        /// appears here. The shown code only adds to this list.
        /// </summary>
        List<string> AllContacts = new List<string>();
        #region Class variables
        /// <summary>
        /// Key given by the caller and paired with the selection data in FormClosed.
        /// </summary>
        private int FieldKey { get; set; }
        /// <summary>
        /// Comma-separated recipient string from the first constructor; an item wrapped in angle
        /// brackets names a group. It stays null when the other constructors are used.
        /// </summary>
        private string Recipients { get; set; }
        /// <summary>
        /// Set true only by OK. FormClosed builds and publishes the selection only when this is
        /// true, so Escape and Cancel leave DataChangedEventArgs untouched.
        /// </summary>
        private bool SaveChanges { get; set; }
        /// <summary>
        /// Alert subtype
        /// </summary>
        private AlertSubType AlertSubtype { get; set; }
        /// <summary>
        /// Alert type, sms, email or phone
        /// </summary>
        private AlertType Alerttype { get; set; }
        /// <summary>
        /// Treeview selected group
        /// </summary>
        private TreeNode SelectedGroup { get; set; }
        /// <summary>
        /// Selected index of datagridview
        /// </summary>
        private int SelctedRowIndex { get; set; }

        IList<EAccountGroup> AccountGroup { get; set; }
        IList<EItemGroup> ItemGroup { get; set; }
        IList<EAccount> Accounts { get; set; }
        IList<EItem> Items { get; set; }
        /// <summary>
        /// All groups with their contacts, from ListGroupWithContact. LoadData reassigns it on
        /// every reload, so edits made in other dialogs appear only after a reload.
        /// </summary>
        List<EContactGroup> ContactGroups { get; set; }

        /// <summary>
        /// Output lists for email and mobile tokens. ContactToEdit clears them and adds recipients
        /// found in no group. ListLocalContacts then appends the ticked selection, so hand-entered
        /// addresses are carried into the result.
        /// </summary>
        List<string> Emails = new List<string>();
        List<string> MobNumbers = new List<string>();
        #endregion

        #region Constructors
        /// <summary>
        /// Create contact browser object with parameter
        /// </summary>
        /// <param name="type">AlertType</param>
        /// <param name="fieldKey">Field Key</param>
        /// <param name="recipients">Recepients</param>
        public ContactBrowser(AlertType type, int fieldKey, string recipients)
            : this()
        {
            // Only this constructor sets Recipients, so only this path pre-ticks contacts from an
            // existing recipient string.
            FieldKey = fieldKey;
            Recipients = recipients;
            Alerttype = type;
        }
        /// <summary>
        /// Create contact browser object with parameter
        /// </summary>
        /// <param name="type">AlertType</param>
        /// <param name="subtype">AlertSubType</param>
        /// <param name="fieldKey">Field Key</param>
        public ContactBrowser(AlertType type, AlertSubType subtype, int fieldKey)
            : this()
        {
            // No recipient string is given here, so the browser opens with nothing pre-ticked.
            FieldKey = fieldKey;
            Alerttype = type;
            AlertSubtype = subtype;
        }
        /// <summary>
        /// Create contact browser object.
        /// ContactBrowser class default constructor
        /// </summary>
        public ContactBrowser()
            : base()
        {
            // Builds the controls and wires the event handlers. Data is loaded later, in the Shown
            // handler.
            InitializeComponent();
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Show contact for edit/delete.
        /// This method will show new contact form with required contact information.
        /// </summary>
        private void EditContact()
        {
            // With no selected row there is nothing to edit. MultiSelect is off for this grid, so
            // SelectedRows holds at most one row.
            if (dgvLocal.SelectedRows.Count > 0)
            {
                // The hidden ID column holds the contact key. Its text form is parsed back to a
                // long for the Contact dialog.
                long contactid = long.Parse(dgvLocal.SelectedRows[0].Cells[clmnID.Index].Value.ToString());
                // The node and row are remembered so ContactBrowser_DataChanged can reselect them
                // after it rebuilds the tree.
                SelectedGroup = trvGroup.SelectedNode;
                if (dgvLocal.Rows.Count > 0)
                    SelctedRowIndex = dgvLocal.SelectedRow.Index;
                // The Contact dialog is modal. If it raises DataChanged,
                // ContactBrowser_DataChanged reloads the tree and grid.
                using (var contact = new Contact(contactid))
                {
                    contact.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                    contact.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Show contact group for edit/delete.
        /// This method will show contact group form with required contact group information.
        /// </summary>
        private void EditGroup()
        {
            // Nothing to edit when no node is selected. cmnuGroup_Opening also disables Edit for
            // the all-contacts root.
            if (trvGroup.SelectedNode == null)
                return;
            List<EContactGroup> grps = null;
            // The group list is fetched again here instead of being taken from ContactGroups.
            using (var group = new BAL.ContactGroup())
            {
                grps = group.List(false);
            }

            SelectedGroup = trvGroup.SelectedNode;

            // The tree stores only group names, so the group ID is found by matching the node text
            // against group names. The first group with that name is used.
            var selecteGroup = trvGroup.SelectedNode.Text;
            var grpId = grps.Where(t => t.Name == selecteGroup).Select(s => s.ID).FirstOrDefault();
            using (var cntGroup = new ContactGroup(grpId))
            {
                cntGroup.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                cntGroup.ShowDialog();
            }
        }

        /// <summary>
        /// Load contacts from current selected group
        /// This method will populate selected group contact list
        /// to datagridview
        /// </summary>
        /// <param name="contacts">Contacts</param>
        private void LoadContacts(List<EContact> contacts)
        {
            dgvLocal.DataSource = null;
            dgvLocal.DataSource = new Zalviria.Win.Core.Controls.GridViewSortableBindingList<EContact>(contacts);
            // The count is read after binding, so it equals the number of bound contacts. For
            // example, a list of five contacts fills CountText with 5.
            lblCount.Text = string.Format(Resources.CountText, dgvLocal.Rows.Count);
        }

        /// <summary>
        /// Splits the recipient string on commas and sorts each item. A &lt;Group&gt; token adds
        /// every member's mobile or email to AllContacts. A plain value found in some group also
        /// goes to AllContacts. Any other value is kept in MobNumbers or Emails. Example for SMS:
        /// "&lt;Staff&gt;,0711", with 0711 in no group, puts every Staff mobile in AllContacts and
        /// 0711 in MobNumbers.
        /// </summary>
        private void ContactToEdit(string recipients)
        {
            string[] recepients;
            // Both output lists are cleared, so each parse starts the hand-entered recipient lists
            // fresh.
            MobNumbers.Clear();
            Emails.Clear();

            if (Alerttype == AlertType.SMS)
            {
                recepients = recipients.Split(',');
                foreach (var item in recepients)
                {
                    string recipient = item;
                    if (IsGroup(recipient))
                    {
                        // Removing every angle bracket gives the group name, e.g. "<Staff>"
                        // becomes "Staff". A name matching no group adds nothing.
                        string grp = recipient.Replace("<", "").Replace(">", "");
                        var contactGrp = ContactGroups.Where(t => t.Name == grp).FirstOrDefault();
                        if (contactGrp != null)
                        {
                            AllContacts.AddRange((contactGrp.Contacts.Select(t => t.Mobile).ToList()));
                        }
                    }
                    else
                    {
                        // The value is compared exactly with every group's mobiles. If no group
                        // contains it, it is kept as a hand-entered number.
                        var contactGrp = ContactGroups.Where(g => g.Contacts.Any(c => c.Mobile.Equals(item))).FirstOrDefault();
                        if (contactGrp == null)
                        {
                            MobNumbers.Add(item);
                        }
                        else
                        {
                            AllContacts.Add(item);
                        }
                    }
                }
            }
            else
            {
                recepients = recipients.Split(',');
                foreach (var item in recepients)
                {
                    // Email items are trimmed before the group test.
                    string recipient = item.Trim();
                    if (IsGroup(recipient))
                    {
                        string grp = recipient.Replace("<", "").Replace(">", "");
                        var contactGrp = ContactGroups.Where(t => t.Name == grp).FirstOrDefault();
                        if (contactGrp != null)
                        {
                            AllContacts.AddRange((contactGrp.Contacts.Select(t => t.Email).ToList()));
                        }
                    }
                    else
                    {
                        // The value as split is compared exactly with every group's emails. If no
                        // group contains it, it is kept in Emails as entered.
                        var contactGrp = ContactGroups.Where(g => g.Contacts.Any(c => c.Email.Equals(item))).FirstOrDefault();
                        if (contactGrp == null)
                        {
                            Emails.Add(item);
                        }
                        else
                        {
                            AllContacts.Add(item);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A recipient counts as a group token only when it both starts with '&lt;' and ends with
        /// '&gt;'. "&lt;Staff" or "Staff&gt;" are treated as plain addresses, and an empty string
        /// is not a group.
        /// </summary>
        private bool IsGroup(string recipient)
        {
            return (recipient.StartsWith("<") && recipient.EndsWith(">"));

        }
        /// <summary>
        /// Loads the contacts.
        /// </summary>
        private void LoadContacts()
        {
            // The all-contacts node must be added first and becomes Nodes[0]. ListLocalContacts,
            // trvGroup_AfterSelect and the reload paths all reach the groups through
            // Nodes[0].Nodes.
            trvGroup.Nodes.Add(Resources.AllContact);
            if (SelectedGroup != null)
            {
                // After a reload, the root is reselected if it was the remembered node. The
                // comparison is by text because the remembered node belongs to the cleared tree.
                if (Resources.AllContact == SelectedGroup.Text)
                {
                    trvGroup.SelectedNode = trvGroup.Nodes[0];
                }
            }
            // A recipient string containing the all-contacts name means everything was chosen, so
            // every contact is ticked and every node is drawn blue. Contains is a substring test
            // on the whole string.
            if (Recipients != null && Recipients.Contains(Resources.AllContact))
            {
                trvGroup.Nodes[0].ForeColor = Color.Blue;
                ContactToEdit(Recipients);
                // i follows the order in which children are added, so Nodes[i] is always the node
                // just added for the current group.
                int i = 0;
                foreach (var group in ContactGroups)
                {
                    var groupContacts = group.Contacts;
                    // Select runs its assignment only because ToList forces the enumeration. The
                    // resulting list is discarded; the effect is IsSelected = true on every
                    // contact of the group.
                    groupContacts.Select(t => t.IsSelected = true).ToList();
                    trvGroup.Nodes[0].Nodes.Add(group.Name);
                    trvGroup.Nodes[0].Nodes[i].Tag = groupContacts;
                    trvGroup.Nodes[0].Nodes[i].ForeColor = Color.Blue;
                    i++;
                }
            }
            else
            {
                // A null or empty recipient string skips parsing, so nothing new is added to
                // AllContacts.
                if (!string.IsNullOrEmpty(Recipients))
                {
                    ContactToEdit(Recipients);
                }
                int i = 0;
                foreach (var group in ContactGroups)
                {
                    var groupContacts = group.Contacts;

                    trvGroup.Nodes[0].Nodes.Add(group.Name);
                    if (SelectedGroup != null)
                    {
                        // The remembered node is matched by its position among its siblings, not
                        // by its name.
                        if (i == SelectedGroup.Index)
                            trvGroup.SelectedNode = trvGroup.Nodes[0].Nodes[i];
                    }
                    if (Alerttype == AlertType.SMS)
                    {
                        // Ticks contacts whose mobile (SMS) or email (other types) appears in
                        // AllContacts. The ticks are stored on the EContact objects that become
                        // this node's Tag.
                        groupContacts.Where(c => AllContacts.Any(t => t == c.Mobile)).ToList().ForEach(s => s.IsSelected = true);
                    }
                    else
                    {
                        groupContacts.Where(c => AllContacts.Any(t => t == c.Email)).ToList().ForEach(s => s.IsSelected = true);
                    }

                    // Blue marks a group that has at least one ticked contact.
                    var sle = groupContacts.Where(t => t.IsSelected).FirstOrDefault();
                    if (sle != null)
                        trvGroup.Nodes[0].Nodes[i].ForeColor = Color.Blue;

                    // The Tag holds the group's contact list itself. Ticks made later in the grid
                    // change these objects, and ListLocalContacts reads them from here.
                    trvGroup.Nodes[0].Nodes[i].Tag = groupContacts;
                    i++;
                }
            }
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        private void LoadData()
        {
            // The BAL object is disposed right after the fetch. LoadContacts adds a new root, so
            // callers clear trvGroup.Nodes first on reloads.
            using (var contactgroup = new BAL.ContactGroup())
            {
                ContactGroups = contactgroup.ListGroupWithContact();

            }


            LoadContacts();
        }

        /// <summary>
        /// Listeds the local contacts.
        /// </summary>
        private void ListLocalContacts()
        {
            // Starts true and becomes false at the first group that holds any unticked contact.
            bool isAllContact = true;
            TreeNode allContacts;
            List<EContact> contacts;

            #region Loop through all contacts
            foreach (var node in trvGroup.Nodes[0].Nodes)
            {
                
                allContacts = (TreeNode)node;
                contacts = null;
                if (allContacts.Tag != null)
                {
                    contacts = (List<EContact>)allContacts.Tag;
                }
                // Finds the first unticked contact; any hit means not everything is chosen. A
                // group with no contacts gives null, so it does not stop the loop.
                var selectedContacts = contacts.Where(t => t.IsSelected == false).FirstOrDefault();

                if (selectedContacts != null)
                {
                    isAllContact = false;
                    break;
                }
            }
            #endregion

            #region loop through all contacts
            //if every contact is selected
            // then add the all contacts group
            if (isAllContact)
            {
                // When every group is fully ticked, the result is a single all-contacts token in
                // GroupFormat. This also happens when there are no groups, because the check loop
                // never runs.
                if (Alerttype == AlertType.SMS)
                    MobNumbers.Add(string.Format(Resources.GroupFormat, Resources.AllContact));
                else
                    Emails.Add(string.Format(Resources.GroupFormat, Resources.AllContact));

            }
            else//add separate group name
            {
                // Otherwise each group is turned into tokens on its own.
                foreach (var node in trvGroup.Nodes[0].Nodes)
                {
                    allContacts = (TreeNode)node;
                    contacts = null;
                    if (allContacts.Tag != null)
                    {
                        contacts = (List<EContact>)allContacts.Tag;
                        // Empty groups are skipped. An empty list has no unticked contact and
                        // would otherwise pass the full-group test below.
                        if (contacts.Count <= 0)
                        {
                            continue;
                        }
                    }

                    //to group if all the checkbox is on
                    var selectedContacts = contacts.Where(t => t.IsSelected == false).FirstOrDefault();
                    // A fully ticked group becomes one GroupFormat token with the node's name. A
                    // partly ticked group adds its ticked members' non-empty mobiles or emails. A
                    // group with nothing ticked adds nothing. Example: a group with 2 of 3 ticked
                    // adds those 2 addresses.
                    if (selectedContacts == null)
                    {
                        if (Alerttype == AlertType.SMS)
                            MobNumbers.Add(string.Format(Resources.GroupFormat, allContacts.Text));
                        else
                            Emails.Add(string.Format(Resources.GroupFormat, allContacts.Text));
                    }
                    else
                    {
                        if (Alerttype == AlertType.SMS)
                            MobNumbers.AddRange((from t in contacts where t.IsSelected && t.Mobile != string.Empty select t.Mobile).ToList());
                        else
                            Emails.AddRange((from t in contacts where t.IsSelected && t.Email != string.Empty select t.Email).ToList());
                    }

                }
            }

            #endregion

        }

        /// <summary>
        /// Get selected local contacts
        /// </summary>
        /// <returns>EContactLocal</returns>
        private EContactLocal GetLocalContact()
        {
            // ListLocalContacts appends to the lists, which may already hold hand-entered
            // addresses from ContactToEdit. Those addresses come first in the joined result.
            ListLocalContacts();
            EContactLocal localContact = new EContactLocal();
            // Only the list for the alert type is joined; the other property of EContactLocal is
            // not set here. For example, MobNumbers of "0711" and "0722" gives "0711,0722".
            if (Alerttype == AlertType.SMS)
                localContact.Mobile = MobNumbers != null ? string.Join(",", MobNumbers.ToArray()) : string.Empty;
            else
                localContact.Email = Emails != null ? string.Join(",", Emails.ToArray()) : string.Empty;

            return localContact;
        }

        /// <summary>
        /// Get EContactData.
        /// </summary>
        /// <returns>EContactData</returns>
        private EContactData GetData()
        {
            // ExcelContact is a new EContactExcel with nothing set; only the local selection
            // carries data.
            EContactData cdata = new EContactData()
            {
                LocalContact = GetLocalContact(),
                ExcelContact = new EContactExcel()
            };
            return cdata;
        }

        #endregion
        #region EventHandler

        /// <summary>
        /// Handles DataChanged event of group manager and contact manager.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">DataChangedEventArgs</param>
        private void ContactBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                // The tree is rebuilt from scratch: clear it, reload the groups, then expand the
                // root. LoadContacts reselects the remembered node through SelectedGroup, and that
                // raises AfterSelect.
                trvGroup.Nodes.Clear();
                LoadData();
                trvGroup.Nodes[0].Expand();
                // The selected node's list is bound again, and the first row is selected as a
                // default.
                if (trvGroup.SelectedNode != null && trvGroup.SelectedNode.Tag != null)
                {
                    List<EContact> contacts = (List<EContact>)trvGroup.SelectedNode.Tag;
                    LoadContacts(contacts);
                    if (dgvLocal.Rows.Count > 0)
                        dgvLocal.Rows[0].Selected = true;
                }
                // The remembered row replaces that default only if it is past row 0 and still
                // exists. For example, index 4 needs at least 5 rows.
                if (SelctedRowIndex > 0 && dgvLocal.Rows.Count >= (SelctedRowIndex + 1))
                {
                    dgvLocal.Rows[SelctedRowIndex].Selected = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Handles Load event of the ContactBrowser control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void ContactBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = string.Format("{0}", Resources.ContactBrowserTitle);
                // KeyPreview lets the form's KeyDown handler see Escape even while a child control
                // has focus.
                this.KeyPreview = true;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Shown event of the ContactBrowser control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void ContactBrowser_Shown(object sender, EventArgs e)
        {
            try
            {
                // Groups are loaded in Shown rather than Load, so the form is already visible
                // while the wait cursor shows.
                this.Cursor = Cursors.WaitCursor;
                ContactGroups = new List<EContactGroup>();
                LoadData();
                // Nodes[0] exists here because LoadContacts always adds the root before the
                // groups.
                trvGroup.Nodes[0].Expand();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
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
        /// Handles KeyDown event of the ContactBrowser control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">KeyEventArgs</param>
        private void ContactBrowser_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Escape closes the form without setting SaveChanges. Unless OK set it
                    // earlier, the close acts like Cancel.
                    this.Close();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles FormClosed event of the ContactBrowser control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">FormClosedEventArgs</param>
        private void ContactBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // ===============================================
                //  :NOTE : No validation for not selected contact. 
                // ===============================================
                if (SaveChanges)//Only local is used No Checking required.
                {
                    // The selection is built only at close time, from the tree node Tags. It is
                    // then paired with FieldKey.
                    EContactData cdata = GetData();
                    KeyValuePair<int, EContactData> Keys = new KeyValuePair<int, EContactData>(FieldKey, cdata);
                    // The flag and the payload are set on the base form so the caller can read the
                    // result.
                    this.DataUpdated = true;
                    this.DataChangedEventArgs.Data = Keys;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles AfterSelect event of the trvGroup control.
        /// Load all contact of selected group
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">TreeViewEventArgs</param>
        private void trvGroup_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                dgvLocal.DataSource = null;
                // Selecting the root gathers every child's contact list into one combined list. It
                // holds the same EContact objects, so ticks made on the root also change the group
                // lists. A contact in two groups appears twice.
                if (trvGroup.SelectedNode.Text == Resources.AllContact)
                {
                    List<EContact> contacts = new List<EContact>();
                    foreach (TreeNode node in trvGroup.Nodes[0].Nodes)
                    {
                        List<EContact> con = null;
                        if (node.Tag != null)
                        {
                            con = (List<EContact>)node.Tag;
                            contacts.AddRange(con);
                        }
                    }
                    if (contacts != null)
                    {
                        LoadContacts(contacts);
                        // The combined list is stored on the root's Tag so clicks and searches on
                        // the root work on it. It is rebuilt each time the root is selected.
                        trvGroup.SelectedNode.Tag = contacts;
                    }
                }
                else
                {
                    List<EContact> con = null;
                    if (trvGroup.SelectedNode.Tag != null)
                    {
                        con = (List<EContact>)trvGroup.SelectedNode.Tag;
                        LoadContacts(con);
                    }
                }
                // After every rebind, the first row is selected.
                if (dgvLocal.Rows.Count > 0)
                    dgvLocal.Rows[0].Selected = true;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the btnOk control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // SaveChanges is set before Close because the FormClosed handler reads it.
                SaveChanges = true;
                this.Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                SaveChanges = false;
                this.Close();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuGroupManager control.
        /// Show new group manager form.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuGroupManager_Click(object sender, EventArgs e)
        {
            try
            {
                using (ContactGroupManager group = new ContactGroupManager())
                {
                    // The node is remembered so it can be reselected after the manager's
                    // DataChanged rebuild.
                    SelectedGroup = trvGroup.SelectedNode;
                    group.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                    group.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuAddGroup control.
        /// Show new contact group form.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuAddGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // ID 0 opens the group dialog for a new group.
                using (ContactGroup group = new ContactGroup(0))
                {
                    SelectedGroup = trvGroup.SelectedNode;
                    group.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                    group.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuEditGroup control.
        /// Show selected group for edit.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuEditGroup_Click(object sender, EventArgs e)
        {
            try
            {
                EditGroup();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuRefresh control.
        /// Refresh group list.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloads the groups and rebuilds the tree. The SelectedGroup remembered earlier
                // is reused to pick the node.
                trvGroup.Nodes.Clear();
                LoadData();
                trvGroup.Nodes[0].Expand();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Opening event of the cmnuGroup control.
        /// Disable and Enable cmnu option according to seletced nodes
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">CancelEventArgs</param>
        private void cmnuGroup_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // Edit is disabled when no node is selected or the root is selected. The root is
                // not a stored group, and EditGroup looks groups up by name.
                if (trvGroup.SelectedNode == null || trvGroup.SelectedNode.Text == Resources.AllContact)
                {
                    cmnuEditGroup.Enabled = false;
                }
                else
                {
                    cmnuEditGroup.Enabled = true;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuContactManager control.
        /// Show contact manager form.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuContactManager_Click(object sender, EventArgs e)
        {
            try
            {
                using (ContactManager local = new ContactManager())
                {
                    SelectedGroup = trvGroup.SelectedNode;
                    // The row index is recorded only when the grid has rows.
                    if (dgvLocal.Rows.Count > 0)
                        SelctedRowIndex = dgvLocal.SelectedRow.Index;
                    local.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                    local.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuEditContact control.
        /// Show edit/deletion of contact form.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuEditContact_Click(object sender, EventArgs e)
        {
            try
            {
                EditContact();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles Click event of the cmnuAddContact control.
        /// Show new contact form.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void cmnuAddContact_Click(object sender, EventArgs e)
        {
            try
            {
                // ID 0 opens the Contact dialog for a new contact.
                using (Contact contact = new Contact(0))
                {
                    SelectedGroup = trvGroup.SelectedNode;
                    if (dgvLocal.Rows.Count > 0)
                        SelctedRowIndex = dgvLocal.SelectedRow.Index;
                    contact.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);
                    contact.ShowDialog();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles TextChanged event of the txtSearchLocal control.
        /// Load all contacts.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void txtSearchLocal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing the search box rebinds the selected node's full list. Non-empty text
                // does nothing until Enter is pressed.
                if (string.IsNullOrWhiteSpace(txtSearchLocal.Text))
                {
                    if (trvGroup.SelectedNode != null && trvGroup.SelectedNode.Tag != null)
                    {
                        List<EContact> contacts = (List<EContact>)trvGroup.SelectedNode.Tag;
                        LoadContacts(contacts);
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Handles KeyDown event of the txtSearchLocal control.
        /// Search the contact
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">KeyEventArgs</param>
        private void txtSearchLocal_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    if (trvGroup.SelectedNode != null && trvGroup.SelectedNode.Tag != null)
                    {
                        List<EContact> contacts = (List<EContact>)trvGroup.SelectedNode.Tag;
                        // Search is a case-insensitive substring match over email, name and
                        // mobile, so "ann" matches "Joanne". The filtered list holds the same
                        // contact objects, so ticks still reach the node's Tag, which is not
                        // replaced.
                        string searchString = txtSearchLocal.Text.ToLower().Trim();
                        contacts = contacts.Where(t => (t.Email.ToLower().Contains(searchString) ||
                            t.Name.ToLower().Contains(searchString)) ||
                            t.Mobile.ToLower().Contains(searchString)).ToList();
                        LoadContacts(contacts);
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Handles CellClick event of the dgvLocal control.
        /// Select if check box is true.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">DataGridViewCellEventArgs</param>
        private void dgvLocal_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            long contactID = 0;
            try
            {
                // Header clicks have RowIndex -1 and are ignored.
                if (e.RowIndex < 0)
                    return;

                // Column 0 is the checkbox column, the first one added to the grid. This handler
                // toggles the value itself and then updates the contact object.
                if (e.ColumnIndex == 0)
                {
                    DataGridViewCell chkcell = dgvLocal[e.ColumnIndex, e.RowIndex];
                    // A null cell counts as unticked, so the first click ticks it.
                    if (chkcell.Value == null) chkcell.Value = false;
                    //Update the value of cell
                    chkcell.Value = !((bool)chkcell.Value);
                    bool isChecked = (bool)chkcell.Value;
                    List<EContact> contacts = null;
                    if (trvGroup.SelectedNode.Tag != null)
                    {
                        contacts = (List<EContact>)trvGroup.SelectedNode.Tag;
                        // contactID stays 0 if the selected node has no Tag.
                        contactID = (long)dgvLocal[clmnID.Index, e.RowIndex].Value;
                    }
                    if (isChecked)
                    {
                        // The tick is written to the matching EContact in the node's list. On the
                        // root that object is shared with its group's list.
                        contacts.Where(t => t.ID == contactID).FirstOrDefault().IsSelected = true;
                        trvGroup.SelectedNode.Tag = contacts;

                        // Blue marks the node as holding at least one tick.
                        trvGroup.SelectedNode.ForeColor = Color.Blue;
                    }
                    else
                    {
                        contacts.Where(t => t.ID == contactID).FirstOrDefault().IsSelected = false;
                        trvGroup.SelectedNode.Tag = contacts;

                        // Unticking from the root turns the root black, since not everything is
                        // chosen any more.
                        EContact con = contacts.Where(t => t.IsSelected == true).FirstOrDefault();
                        if (trvGroup.SelectedNode.Text == Resources.AllContact)
                        {
                            trvGroup.Nodes[0].ForeColor = Color.Black;
                        }
                        // When no ticks remain in the list, both the node and the root return to
                        // black.
                        if (con == null)
                        {
                            trvGroup.SelectedNode.ForeColor = Color.Black;
                            trvGroup.Nodes[0].ForeColor = Color.Black;
                        }
                    }
                }

            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles CellContentClick event of the dgvLocal control.
        /// Commit cell edit
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">DataGridViewCellEventArgs</param>
        private void dgvLocal_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only a click on the checkbox column header, where RowIndex is below 0, commits
                // the pending cell edit.
                if (e.ColumnIndex == dgvLocal.Columns[this.clmnchkContact.Name].Index && e.RowIndex < 0)
                {
                    dgvLocal.EndEdit();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        /// <summary>
        /// Handles DoubleClick event of the dgvLocal control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void dgvLocal_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-clicking a row opens the same edit dialog as the Edit menu item.
                EditContact();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
               LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }
        #endregion
    }
}
