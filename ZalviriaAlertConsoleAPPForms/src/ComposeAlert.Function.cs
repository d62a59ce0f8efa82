/*
 * Converts alert recipient lists between the stored form and the form shown for editing, and fills
 * the group pickers on the compose form. Stored lists hold e-mails or mobile numbers, the
 * AllContact value and contact group IDs, separated by commas; the edit form shows the AllContact
 * value and groups as "<Name>" tokens. MailToedit and MobileToedit turn IDs into tokens, and
 * ListMail and ListMobile turn tokens back into IDs; the Draft variants keep entries they cannot
 * resolve instead of dropping them. Every converter reloads the contact group list through the
 * business layer on each call. LoadItemGroup and LoadGroups read the data configuration, company,
 * alert subtype and analysis combos, so those need selections before either runs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Extensions;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Entites;


namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert
    {
        #region Function
        private string MailToedit(string recipients)
        {
            // A null, empty or blank input is returned unchanged, so a null input gives null back
            // rather than an empty string.
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

           
            List<EContactGroup> lstContactGroup = null;
            // The group list is loaded here and the business object disposed before any entry is
            // processed; every lookup below runs against this list.
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();

            var lstValues = recipients.Split(new char[] { ',' }).ToList();
            foreach (var item in lstValues)
            {
                if (RegexUtility.IsValidEmail(item))
                {
                    result.Add(item);
                }
                else
                {
                    if (item == Resources.AllContact)
                    {
                        result.Add("<" + Resources.AllContact + ">");
                    }
                    else
                    {
                        
                        // Matches on the ID's string form, so the entry must be the exact decimal
                        // text; entries are not trimmed, so " 12" does not match ID 12. With
                        // duplicate IDs the first group wins.
                        var SelectedContactGroup = lstContactGroup.Where(t => t.ID.ToString() == item).FirstOrDefault();
                        if (SelectedContactGroup != null)
                        {
                            result.Add("<" + SelectedContactGroup.Name.ToString( )+ ">");
                        }
                    }
                }

            }

            // Joining with "," and no spaces gives text that ListMail can split again; if nothing
            // was recognised the result is an empty string.
            return string.Join(",", result);
        }
        private string MailToeditDraft(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;


            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();

            var lstValues = recipients.Split(new char[] { ',' }).ToList();
            foreach (var item in lstValues)
            {
                if (RegexUtility.IsValidEmail(item))
                {
                    result.Add(item);
                }
                else
                {
                    if (item == Resources.AllContact)
                    {
                        result.Add("<" + Resources.AllContact + ">");
                    }
                    else
                    {
                        EContactGroup SelectedContactGroup = null;
                        try
                        {
                            // The catch keeps the raw entry if the lookup throws; when the lookup
                            // simply finds nothing, the entry is also kept as stored.
                            SelectedContactGroup = lstContactGroup.Where(t => t.ID.ToString() == item).FirstOrDefault();
                            if (SelectedContactGroup == null)
                                result.Add(item);
                        }
                        catch (Exception) {  result.Add(item);  }
                        // The variable is only non-null when the lookup succeeded and found a
                        // group, so each entry adds exactly one item: the raw entry or the token.
                        if (SelectedContactGroup != null)
                        {
                            result.Add("<" + SelectedContactGroup.Name.ToString() + ">");
                        }
                    }
                }

            }

            return string.Join(",", result);
        }


        private string ListMail(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            var lstValues = new List<string>();
            var item = string.Empty;
            
     
                lstValues = recipients.Split(new char[] { ',' }).ToList();
                foreach (var Mail in lstValues)
                {
                    // Trimming lets text typed as "a, b" match, unlike the forward conversion,
                    // which compares entries untrimmed.
                    item = Mail.Trim();
                    if (RegexUtility.IsValidEmail(item))
                    {
                        result.Add(item);
                    }
                    else
                    {
                        // Any entry that is not a valid e-mail should hold a "<Name>" token; an
                        // entry with no '<' is skipped.
                        if (!item.Contains("<"))
                            continue;
                        // Takes the text after the first '<', cut at the next '<' or '>':
                        // "x<Sales>y" reads as Sales, and "<Sales" with no closing bracket also
                        // reads as Sales.
                        item = item.Split(new char[] { '<' })[1].Split(new char[] { '>' })[0];
                        if (item == Resources.AllContact)
                        {
                            result.Add(Resources.AllContact);
                        }
                        else
                        {
                            // Names are compared exactly and case-sensitively; with duplicate
                            // names the first group in the loaded list supplies the ID.
                            var SelectedContactGroup = lstContactGroup.Where(t => t.Name.ToString() == item).FirstOrDefault();
                            if (SelectedContactGroup != null)
                            {
                                result.Add(SelectedContactGroup.ID.ToString());
                            }

                        }
                    }

                }


            // Skipped and unmatched entries leave no trace, so the result can be empty even for
            // non-blank input.
            return string.Join(",", result);
        }
        /// <summary>
        /// Draft form of ListMail that drops nothing: e-mails are kept, a token followed by more
        /// text is kept whole, "&lt;Name&gt;" becomes AllContact or a group ID, an unknown
        /// "&lt;Name&gt;" keeps only Name, and text without '&lt;' is kept trimmed. Example:
        /// "&lt;Sales&gt;,&lt;Bob&gt;,Joe,&lt;X&gt;y" with Sales as ID 12 gives
        /// "12,Bob,Joe,&lt;X&gt;y".
        /// </summary>
        private string ListMailDraft(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            var lstValues = new List<string>();
            var item = string.Empty;

            foreach (var Mail in recipients.Split(new char[] { ',' }))
                
            {
                item = Mail.Trim();
                if (RegexUtility.IsValidEmail(item))
                {
                    result.Add(item);
                }
                else
                {
                    string[] fg = null;
                    if (item.Contains("<"))
                    {
                        fg = item.Split(new char[] { '<' })[1].Split(new char[] { '>' });
                        // fg holds the text after the first '<' split on '>'; a non-blank second
                        // piece means something follows the closing bracket, as in "<Sales>x".
                        // "<Sales>" splits into "Sales" and an empty piece and goes on to be
                        // resolved.
                        if (fg.Count() > 1 && !string.IsNullOrWhiteSpace(fg.GetValue(1).ToString()))
                            result.Add(item);
                        else
                        {
                            if (item.Contains("<"))
                            { item = item.Split(new char[] { '<' })[1].Split(new char[] { '>' })[0]; }
                            if (item == Resources.AllContact)
                            {
                                result.Add(Resources.AllContact);
                            }
                            else
                            {
                                var SelectedContactGroup = lstContactGroup.Where(t => t.Name.ToString() == item).FirstOrDefault();
                                // An unknown name is kept without its brackets, so a later
                                // MailToeditDraft shows it as plain text rather than as a token.
                                if (SelectedContactGroup != null)
                                {
                                    result.Add(SelectedContactGroup.ID.ToString());
                                }
                                else
                                {result.Add(item);}
                            }
                        }
                    }
                    else 
                    { result.Add(item); }
                }

            }


            return string.Join(",", result);
        }

        /// <summary>
        /// Reverse conversion for mobile numbers; as in MobileToedit, only numeric entries of 10 or
        /// more characters count as numbers, since shorter ones are read back as group ids.
        /// </summary>
        private string ListMobile(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            var lstValues = new List<string>();
            var item = string.Empty;
            long test;
                lstValues = recipients.Split(new char[] { ',' }).ToList();
                foreach (var mobNo in lstValues)
                {
                    item = mobNo.Trim();
                    // A number must parse as a long and be at least 10 characters long: "98765"
                    // fails the length test and is treated as a token, 20 digits exceed the long
                    // range and fail the parse, and a leading sign counts toward the length, so
                    // "+987654321" is kept.
                    if (long.TryParse(item, out test) && item.Length >= 10)
                    {
                        result.Add(item);
                    }
                    else
                    {
                        // Same rule as the mail path: a non-numeric or short entry without '<'
                        // is skipped.
                        if (!item.Contains("<"))
                            continue;
                        // Extracts the token text the same way as ListMail, so only the part after
                        // the first '<' up to the next bracket is looked up.
                        item = item.Split(new char[] { '<' })[1].Split(new char[] { '>' })[0];
                        if (item == Resources.AllContact)
                        {
                            result.Add(Resources.AllContact);
                        }
                        else
                        {
                            // Exact, case-sensitive name match; an unmatched name is dropped.
                            var SelectedContactGroup = lstContactGroup.Where(t => t.Name.ToString() == item).FirstOrDefault();
                            if (SelectedContactGroup != null)
                            {
                                result.Add(SelectedContactGroup.ID.ToString());
                            }
                        }
                    }

                }

            return string.Join(",", result);
        }
        /// <summary>
        /// Display conversion for stored mobile recipients, mirroring MailToedit with a number test
        /// in place of the e-mail test. Example: "9876543210,12,555" with group 12 named Sales
        /// gives "9876543210,&lt;Sales&gt;", since 555 is too short for a number and matches no
        /// group ID.
        /// </summary>
        private string MobileToedit(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            long test;
            foreach (var item in recipients.Split(new char[] { ',' }))
            {
                // A short numeric entry such as "12" fails the length test and is looked up as a
                // group ID, which is how numbers and IDs share one list.
                if (long.TryParse(item, out test) && item.Length >= 10)
                {
                    result.Add(item);
                }
                else
                {
                    if (item == Resources.AllContact)
                    {
                        result.Add("<" + Resources.AllContact + ">");
                    }
                    else
                    {
                        // Untrimmed, exact match on the ID text; an entry that matches no group
                        // adds nothing.
                        var SelectedContactGroup = lstContactGroup.Where(t => t.ID.ToString() == item).FirstOrDefault();
                        if (SelectedContactGroup != null)
                        {
                            result.Add("<" + SelectedContactGroup.Name.ToString() + ">");
                        }
                    }
                }

            }

            return string.Join(",", result);
        }

        /// <summary>
        /// Draft form of ListMobile with the keep-everything rules of ListMailDraft. Example:
        /// "9876543210,&lt;Sales&gt;,555" with Sales as ID 12 gives "9876543210,12,555".
        /// </summary>
        private string ListMobileDraft(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            var lstValues = new List<string>();
            var item = string.Empty;
            long test;


            foreach (var mobNo in recipients.Split(new char[] { ',' }))
            {
                item = mobNo.Trim();
                if (long.TryParse(item, out test) && item.Length >= 10)
                {
                    result.Add(item);
                }
                else
                {
                    string[] ht = null;

                    if (item.Contains("<"))
                    {
                        ht = item.Split(new char[] { '<' })[1].Split(new char[] { '>' });
                        // Non-blank text after the closing '>' keeps the entry whole, as with
                        // "<Sales>x".
                        if (ht.Count() > 1 && !string.IsNullOrWhiteSpace(ht.GetValue(1).ToString()))
                            result.Add(item);
                        else
                        {
                            if (item.Contains("<"))
                            { item = item.Split(new char[] { '<' })[1].Split(new char[] { '>' })[0]; }
                            if (item == Resources.AllContact)
                            {
                                result.Add(Resources.AllContact);
                            }
                            else
                            {
                                var SelectedContactGroup = lstContactGroup.Where(t => t.Name.ToString() == item).FirstOrDefault();
                                // An unknown name is kept as the bare inner text.
                                if (SelectedContactGroup != null)
                                {
                                    result.Add(SelectedContactGroup.ID.ToString());
                                }
                                else
                                {result.Add(item);}
                            }
                        }
                    }
                    else
                    {
                        // An entry without '<', including a short number such as "555", is kept
                        // trimmed; MobileToeditDraft later looks "555" up as a group ID and shows
                        // "<Name>" if one matches.
                        result.Add(item);
                    }
                }

            }

            return string.Join(",", result);
        }
        /// <summary>
        /// Draft display conversion for mobiles; keeps an entry if the lookup throws or finds nothing.
        /// </summary>
        private string MobileToeditDraft(string recipients)
        {
            if (string.IsNullOrEmpty(recipients) || string.IsNullOrWhiteSpace(recipients))
                return recipients;

            List<EContactGroup> lstContactGroup = null;
            using (var bal = new Alert.Console.BAL.ContactGroup())
            {
                lstContactGroup = bal.List(false);
            }

            var result = new List<string>();
            long test;
            // Entries are not trimmed here, unlike in the List conversions, so " 12" matches no ID
            // and is kept as " 12".
            foreach (var item in recipients.Split(new char[] { ',' }).ToList())
            {
                if (long.TryParse(item, out test) && item.Length >= 10)
                {
                    result.Add(item);
                }
                else
                {
                    if (item == Resources.AllContact)
                    {
                        result.Add("<" + Resources.AllContact + ">");
                    }
                    else
                    {
                        // Each entry adds exactly one item: the raw entry on a miss or a thrown
                        // lookup, or the "<Name>" token on a match.
                        EContactGroup SelectedContactGroup = null;

                        try
                        {
                            // On a thrown lookup the raw entry is kept; an id with no matching
                            // group is also kept as stored.
                            SelectedContactGroup = lstContactGroup.Where(t => t.ID.ToString() == item).FirstOrDefault();
                            if (SelectedContactGroup == null)
                                result.Add(item);
                        }
                        catch (Exception) { result.Add(item); }
                        if (SelectedContactGroup != null)
                        {
                            result.Add("<" + SelectedContactGroup.Name.ToString() + ">");
                        }
                    }
                }

            }

            return string.Join(",", result);
        }

        /// <summary>
        /// Binds the item group combo only for the sales analysis subtype at analysis index 1; for
        /// any other selection the combo is left with no data source.
        /// </summary>
        private void LoadItemGroup()
        {
            using (var bal = new Alert.Console.BAL.DataStoreExplorer())
            {
                // Clearing first keeps a list from an earlier selection from surviving when the
                // condition below is false.
                cmbItemGroup.DataSource = null;
                string companyCode = string.Empty;
                // These casts need selections in the data configuration, alert subtype and company
                // combos; a null SelectedItem makes the access throw.
                long dataConfigurationID = ((EDataConfiguration)cmbDataConfiguration.SelectedItem).ID;
                ApplicationType appType = ((EDataConfiguration)cmbDataConfiguration.SelectedItem).ApplicationType;
                AlertSubType alertSubTypeId = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;


                // Busy data sources identify a company by Code, all others by Name; the group
                // lookups below depend on this choice.
                if (appType == ApplicationType.Busy)
                    companyCode = ((ECompany)cmbCompany.SelectedItem).Code;
                else
                    companyCode = ((ECompany)cmbCompany.SelectedItem).Name;

                // Only party-wise sales analysis (analysis index 1) filters by item group.
                if (alertSubTypeId == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 1)
                {
                    // Groups are ordered by name so the combo is alphabetical after the inserted
                    // first entry.
                    List<EItemGroup> lstItems = bal.ListItemGroups(companyCode, dataConfigurationID).ToList().OrderBy(t => t.Name).ToList();
                    // The "All" entry with Code 0 goes first, and SelectedIndex 0 makes it the
                    // default choice.
                    var ListAll = new EItemGroup() { Name = "All", Code = 0 };
                    lstItems.Insert(0, ListAll);
                    cmbItemGroup.DataSource = lstItems;
                    cmbItemGroup.DisplayMember = "Name";
                    cmbItemGroup.SelectedIndex = 0;
                }
            }
        }
        
        #endregion

        #region Group
        /// <summary>
        /// Fills the grid with item groups or account groups for the current company, marks
        /// selected rows from MasterCode and applies the search box filter. The unfiltered list is
        /// cached in rbtnGrpAccount.Tag, so later calls, such as those made while searching, reuse
        /// it without fetching again. Tag must be set to null when the company, configuration or
        /// subtype changes; otherwise a stale list is reused, and a list of the other group kind
        /// makes the cast throw.
        /// </summary>
        private void LoadGroups()
        {
            using (var bal = new Alert.Console.BAL.DataStoreExplorer())
            {
                string companyCode = string.Empty;
                long dataConfigurationID = ((EDataConfiguration)cmbDataConfiguration.SelectedItem).ID;
                ApplicationType appType = ((EDataConfiguration)cmbDataConfiguration.SelectedItem).ApplicationType;
                AlertSubType alertSubTypeId = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;

                if (appType == ApplicationType.Busy)
                    companyCode = ((ECompany)cmbCompany.SelectedItem).Code;
                else
                    companyCode = ((ECompany)cmbCompany.SelectedItem).Name;

                // Item groups are used for stock status and for sales analysis with analysis
                // index 0; every other subtype lists account groups instead.
                if (alertSubTypeId == AlertSubType.Stock_Status ||
                    (alertSubTypeId == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0))
                {
                    // The item group combo and its label are hidden on this path; the account
                    // group path leaves their visibility unchanged.
                    cmbItemGroup.Visible = false;
                    lblItemGroup.Visible = false;
                    var lstWArehouse = new List<EItemGroup>();
                    if (rbtnGrpAccount.Tag == null)
                        lstWArehouse = bal.ListItemGroups(companyCode, dataConfigurationID).ToList();
                    else
                        lstWArehouse = (List<EItemGroup>)rbtnGrpAccount.Tag;
                    // Selection is rebuilt on the cached objects on every call while MasterCode is
                    // set, replacing any IsSelected changes made since the last call: a first
                    // entry of "0" selects all, otherwise a group is selected when MasterCode
                    // holds its Code for Busy or its Name for other types. MasterCode needs at
                    // least one entry when not null.
                    if (MasterCode != null)
                    {
                        if (MasterCode[0] == "0")
                            lstWArehouse.ForEach(t => t.IsSelected = true);
                        else if (appType == ApplicationType.Busy)
                            lstWArehouse.ForEach(t => t.IsSelected = MasterCode.Contains(t.Code.ToString()));
                        else
                            lstWArehouse.ForEach(t => t.IsSelected = MasterCode.Contains(t.Name.ToString()));
                    }
                    // The full list is stored before filtering, so narrowing the search never
                    // removes groups from the cache.
                    rbtnGrpAccount.Tag = lstWArehouse;
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        // Case-insensitive substring match on the trimmed search text; for example
                        // " SAL " matches "Wholesale".
                        lstWArehouse = lstWArehouse.Where(t => t.Name.ToLower().Contains(txtSearch.Text.ToLower().Trim())).ToList();
                    }
                    dgvData.DataSource = null;
                    dgvData.DataSource = new GridViewSortableBindingList<EItemGroup>(lstWArehouse);
                }
              
                else
                {
                    // Account groups follow the same cache, selection and filter steps; this
                    // branch also runs for sales analysis at analysis index 1, the case in which
                    // LoadItemGroup fills the item group combo.
                    var lstUsers = new List<EAccountGroup>();
                    if (rbtnGrpAccount.Tag == null)
                        lstUsers = bal.ListAccountGroup(companyCode, dataConfigurationID).ToList();
                    else
                        lstUsers = (List<EAccountGroup>)rbtnGrpAccount.Tag;

                    if (MasterCode != null)
                    {
                        if (MasterCode[0] == "0")
                            lstUsers.ForEach(t => t.IsSelected = true);
                        else if (appType == ApplicationType.Busy)
                            lstUsers.ForEach(t => t.IsSelected = MasterCode.Contains(t.Code.ToString()));
                        else
                            lstUsers.ForEach(t => t.IsSelected = MasterCode.Contains(t.Name.ToString()));
                    }
                    rbtnGrpAccount.Tag = lstUsers;
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                    {
                        lstUsers = lstUsers.Where(t => t.Name.ToLower().Contains(txtSearch.Text.ToLower().Trim())).ToList();
                    }
                    dgvData.DataSource = null;
                    dgvData.DataSource = new GridViewSortableBindingList<EAccountGroup>(lstUsers);
                }
            }
        }
        #endregion
    }
}
