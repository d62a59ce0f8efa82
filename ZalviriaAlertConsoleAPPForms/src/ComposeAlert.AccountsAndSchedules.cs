/*
 * Drives the account or item picker, the attachment list and the schedule lists of the alert
 * composer. Stock status, and sales analysis with the first analysis option, work on stock items;
 * every other alert kind works on ledger accounts. LoadAccountOrItem caches the full item or
 * account list, with its IsSelected flags, in rbtnAllAccount.Tag and binds a possibly filtered
 * view of it to dgvData. SelectAccount changes those flags, and GetSeltectedMasterCode turns them
 * into the stored selection string. The schedule helpers turn saved schedules into the Weekly,
 * Monthly and Yearly lists.
 */
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.BAL;
using Zalviria.Win.Core.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Entites = Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase
    {
        #region "Methods"
        #region "Private Methods"
        /// <summary>
        /// The first call loads the list from the data store. Later calls reuse the list cached in
        /// rbtnAllAccount.Tag, so searching and reselecting touch only cached rows.
        /// cmbDataConfiguration, cmbAlertSubType and cmbCompany must all have a selection, because
        /// each SelectedItem is cast directly.
        /// </summary>
        private void LoadAccountOrItem() {
            using (DataStoreExplorer dSR = new DataStoreExplorer()) {
                string code = string.Empty;
                long currentConfig = ((Entites.EDataConfiguration)cmbDataConfiguration.SelectedItem).ID;
                ApplicationType applicationType = ((Entites.EDataConfiguration)cmbDataConfiguration.SelectedItem).ApplicationType;
                AlertSubType alertType = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;
                // The company key follows the application type, Code for Busy and Name for
                // the rest. The same rule decides which field is stored as the selected master
                // code.
                if (applicationType == ApplicationType.Busy) code = ((Entites.ECompany)cmbCompany.SelectedItem).Code;
                else code = ((Entites.ECompany)cmbCompany.SelectedItem).Name;
                // Stock status and the first analysis option of sales analysis work on stock
                // items, and every other alert kind works on ledger accounts. The same
                // test appears in GetSeltectedMasterCode and SelectAccount, so they must stay in
                // step.
                if (alertType == AlertSubType.Stock_Status ||
                    (alertType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0)) {
                    List<Entites.EItem> items = null;
                    // A non-null Tag is cast to List<EItem> as it stands. The Tag must be null
                    // when the alert kind switches between items and accounts, or this cast
                    // throws.
                    if (rbtnAllAccount.Tag == null) items = dSR.ListItems(code, currentConfig).ToList();
                    else items = (List<Entites.EItem>)rbtnAllAccount.Tag;
                    if (MasterCode != null) {
                        // A first entry of "0" is the select-all marker written by
                        // GetSeltectedMasterCode. While MasterCode is set it is applied again on
                        // every call, replacing any IsSelected changes made to the cached rows
                        // since the last call.
                        if (MasterCode[0] == "0") items.ForEach(t => t.IsSelected = true);
                        else {
                            // Busy sources match by numeric Code and other sources by Name,
                            // which is the same key that GetSeltectedMasterCode writes out.
                            if (applicationType == ApplicationType.Busy) items.ForEach(t => t.IsSelected = MasterCode.Contains(t.Code.ToString()));
                            else items.ForEach(t => t.IsSelected = MasterCode.Contains(t.Name.ToString()));
                        }
                    }
                    // The unfiltered list is cached before the search runs. The search therefore
                    // never shrinks the cache, and clearing the search box brings every row back.
                    rbtnAllAccount.Tag = items;
                    // The search is a case-insensitive substring match on Name using the trimmed
                    // text, so " cash " matches "Petty Cash".
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                        items = items.Where(t => t.Name.ToLower().Contains(txtSearch.Text.ToLower().Trim())).ToList();

                    // The grid drops its previous binding before the new list is bound.
                    dgvData.DataSource = null;
                    dgvData.DataSource = new GridViewSortableBindingList<Entites.EItem>(items);
                }
                else {
                    List<Entites.EAccount> accounts = null;
                    // Same caching rule as the item branch, with the Tag cast to List<EAccount>.
                    if (rbtnAllAccount.Tag == null) accounts = dSR.ListAccounts(code, currentConfig).ToList();
                    else accounts = (List<Entites.EAccount>)rbtnAllAccount.Tag;
                    if (MasterCode != null) {
                        if (MasterCode[0] == "0") accounts.ForEach(t => t.IsSelected = true);
                        else {
                            if (applicationType == ApplicationType.Busy) accounts.ForEach(t => t.IsSelected = MasterCode.Contains(t.Code.ToString()));
                            else accounts.ForEach(t => t.IsSelected = MasterCode.Contains(t.Name.ToString()));
                        }
                    }
                    rbtnAllAccount.Tag = accounts;
                    if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                        accounts = accounts.Where(t => t.Name.ToLower().Contains(txtSearch.Text.ToLower().Trim())).ToList();

                    dgvData.DataSource = null;
                    dgvData.DataSource = new GridViewSortableBindingList<Entites.EAccount>(accounts);
                }
            }
        }

        /// <summary>
        /// Reads the cached list behind the checked radio button and joins the Code (Busy) or Name
        /// (other sources) of each ticked row with commas. For example, if two of five cached
        /// accounts with codes 12 and 40 are ticked, the result is "12,40". If all five are ticked,
        /// the result is "0". If the active Tag is null, the result is an empty string.
        /// </summary>
        private string GetSeltectedMasterCode() {
            AlertSubType alertType = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;
            ApplicationType applicationType = ((Entites.EDataConfiguration)cmbDataConfiguration.SelectedItem).ApplicationType;
            List<string> masterCode = null;
            if (rbtnAllAccount.Checked) {
                if (rbtnAllAccount.Tag != null) {
                    if (alertType == AlertSubType.Stock_Status ||
                        (alertType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0)) {
                        if (applicationType == ApplicationType.Busy) masterCode = ((List<Entites.EItem>)rbtnAllAccount.Tag)
                            .Where(t => t.IsSelected).Select(s => s.Code.ToString()).ToList();
                        else masterCode = ((List<Entites.EItem>)rbtnAllAccount.Tag).Where(t => t.IsSelected).Select(s => s.Name).ToList();
                    }
                    else {
                        if (applicationType == ApplicationType.Busy) masterCode = ((List<Entites.EAccount>)rbtnAllAccount.Tag)
                            .Where(t => t.IsSelected).Select(s => s.Code.ToString()).ToList();
                        else masterCode = ((List<Entites.EAccount>)rbtnAllAccount.Tag).Where(t => t.IsSelected).Select(s => s.Name).ToList();
                    }
                }
            }
            else {
                // In group mode the Tag must hold an EItemGroup or EAccountGroup list that matches
                // the same item-or-account test, or the cast throws.
                if (rbtnGrpAccount.Tag != null) {
                    if (alertType == AlertSubType.Stock_Status ||
                        (alertType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0)) {
                        if (applicationType == ApplicationType.Busy) masterCode = ((List<Entites.EItemGroup>)rbtnGrpAccount.Tag)
                            .Where(t => t.IsSelected).Select(s => s.Code.ToString()).ToList();
                        else masterCode = ((List<Entites.EItemGroup>)rbtnGrpAccount.Tag).Where(t => t.IsSelected).Select(s => s.Name).ToList();

                    }
                    else {
                        if (applicationType == ApplicationType.Busy) masterCode = ((List<Entites.EAccountGroup>)rbtnGrpAccount.Tag)
                            .Where(t => t.IsSelected).Select(s => s.Code.ToString()).ToList();
                        else masterCode = ((List<Entites.EAccountGroup>)rbtnGrpAccount.Tag).Where(t => t.IsSelected).Select(s => s.Name).ToList();
                    }
                }
            }
            if (masterCode != null) {
                // "0" stands for every row being ticked, and LoadAccountOrItem reads a leading "0"
                // back as select-all. The count is compared against the full cached list, not the
                // visible grid rows, which may be a search-filtered subset.
                if (masterCode.Count == ((System.Collections.IList)(rbtnAllAccount.Checked ? rbtnAllAccount.Tag : rbtnGrpAccount.Tag)).Count) return "0";
                // Names that are joined here are split only on commas, so the order of the result
                // follows the order of the cached list.
                return string.Join(",", masterCode.ToArray());
            }
            else return string.Empty;
        }

        /// <summary>
        /// Sets IsSelected on every row of the active cached list whose Code equals code. Rows
        /// match by Code for every application type, even where GetSeltectedMasterCode writes
        /// Names. If no row matches or the Tag is null, nothing changes. If several rows share the
        /// code, all of them change.
        /// </summary>
        private void SelectAccount(long code, bool isSelected) {
            AlertSubType alertType = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;
            if (rbtnAllAccount.Checked) {
                if (rbtnAllAccount.Tag != null) {
                    if (alertType == AlertSubType.Stock_Status ||
                        (alertType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0)) {
                        List<Entites.EItem> items = (List<Entites.EItem>)rbtnAllAccount.Tag;
                        if (isSelected) items.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = true);
                        else items.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = false);
                        rbtnAllAccount.Tag = items;
                    }
                    else {
                        List<Entites.EAccount> accounts = (List<Entites.EAccount>)rbtnAllAccount.Tag;
                        if (isSelected) accounts.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = true);
                        else accounts.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = false);
                        rbtnAllAccount.Tag = accounts;
                    }
                }
            }
            else {
                if (rbtnGrpAccount.Tag != null) {
                    if (alertType == AlertSubType.Stock_Status ||
                        (alertType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 0)) {
                        List<Entites.EItemGroup> grpItems = (List<Entites.EItemGroup>)rbtnGrpAccount.Tag;
                        if (isSelected) grpItems.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = true);
                        else grpItems.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = false);
                        rbtnGrpAccount.Tag = grpItems;
                    }
                    else {
                        List<Entites.EAccountGroup> grpItems = (List<Entites.EAccountGroup>)rbtnGrpAccount.Tag;
                        if (isSelected) grpItems.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = true);
                        else grpItems.Where(t => t.Code == code).ToList().ForEach(s => s.IsSelected = false);
                        rbtnGrpAccount.Tag = grpItems;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one list-view entry for each path. The Tag keeps the full path and the Text shows
        /// only the file name.
        /// </summary>
        private void AddAttachment(string[] files) {
            System.Drawing.Image img = null;
            // imgListAttachment holds a default image at index 0 plus one image per attachment, so
            // the next image lands at Items.Count + 1. For example, with two attachments the list
            // holds three images and the new icon goes in at index 3.
            int val = lvAttachment.Items.Count + 1;
            foreach (string file in files) {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(file);
                ListViewItem lstItem = new ListViewItem();
                lstItem.Tag = fInfo.FullName;
                lstItem.Text = fInfo.Name;
                try { img = System.Drawing.Icon.ExtractAssociatedIcon(fInfo.FullName).ToBitmap(); }
                catch { img = imgListAttachment.Images[0]; }
                imgListAttachment.Images.Add(img);
                lstItem.ImageIndex = val;
                lvAttachment.Items.Add(lstItem);

                val++;
            }
        }

        /// <summary>
        /// Rebuilds Weekly as seven entries from Sunday to Saturday, following DayOfWeek order, and
        /// copies the selection and times from matching saved schedules. A null argument returns
        /// early and leaves Weekly as it was.
        /// </summary>
        private void SetWeekDays(List<Entites.ESchedule> schedules) {
            if (schedules == null)
                return;
            Weekly = new List<Entites.ESchedule>();
            Entites.ESchedule schedule;
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek))) {
                // Days match on the name string, such as "Monday", and the first match wins. A day
                // with no match gets IsSelected false and null times.
                schedule = schedules.Where(t => t.WeekDay == day.ToString()).FirstOrDefault();
                Weekly.Add(new Entites.ESchedule() {
                    IsSelected = schedule != null && schedule.IsSelected,
                    Time1 = schedule == null ? null : schedule.Time1,
                    Time2 = schedule == null ? null : schedule.Time2,
                    WeekDay = day.ToString()
                }
                );
            }
        }

        /// <summary>
        /// Rebuilds Monthly as 31 entries with MonthDate "1" to "31", copying the selection and
        /// times from matching saved schedules. A null argument leaves Monthly unchanged.
        /// </summary>
        private void SetMonthDates(List<Entites.ESchedule> schedules) {
            if (schedules == null)
                return;
            Monthly = new List<Entites.ESchedule>();
            // The list always holds dates 1 to 31, so saved dates beyond the current month's
            // length are kept. For example, date 31 is kept when the form is opened in April,
            // which has 30 days.
            int days = 31;
            Entites.ESchedule schedule;
            for (int date = 1; date <= days; date++) {
                // Convert.ToInt32 returns 0 for a null string, so such a schedule matches no date.
                // A non-numeric MonthDate throws a FormatException.
                schedule = schedules.Where(t => Convert.ToInt32(t.MonthDate) == date).FirstOrDefault();
                Monthly.Add(new Entites.ESchedule() {
                    IsSelected = schedule != null && schedule.IsSelected,
                    Time1 = schedule == null ? null : schedule.Time1,
                    Time2 = schedule == null ? null : schedule.Time2,
                    MonthDate = date.ToString(),
                }
                );
            }
        }

        /// <summary>
        /// Unlike the weekly and monthly helpers, this one does not normalise the yearly schedules.
        /// A null argument leaves Yearly unchanged.
        /// </summary>
        private void SetMonthAndDates(List<Entites.ESchedule> schedules) {
            if (schedules == null)
                return;
            Yearly = new List<Entites.ESchedule>();
            // Yearly refers to the caller's own list, so later changes made through either
            // reference show up in both.
            Yearly = schedules;
        }
        #endregion

        #endregion
    }
}
