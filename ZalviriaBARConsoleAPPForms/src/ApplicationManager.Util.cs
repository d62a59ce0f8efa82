/*
 * Rebuilds the backup-set and restore-set list views, deletes the selected set, fills the status
 * bar, and sequences a full data reload. Each list fetches every set from the business layer,
 * filters by GetFilterValue, sorts by name or creation date according to the tab's toolbar item,
 * and stores each entity in its item's Tag. The delete methods read the entity back from that Tag.
 */
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common.Utilities;
using Zalviria.Win.Core.Controls.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    partial class ApplicationManager
    {
        #region [- Utility Procedures -]

        /// <summary>
        /// Filter value 1 keeps enabled sets, 2 keeps disabled ones, and any other value keeps them
        /// all. The filter and order are applied in memory after the full list is fetched.
        /// </summary>
        private void ListRestoreSet()
        {
            var SelectedValue = GetFilterValue();
            var RestoreSet = new BAL.RestoreSet();
            var Entities = new List<ERestoreSet>();

            Entities = RestoreSet.ListRestoreSet();

            if (SelectedValue == 1)
            {
                Entities = Entities.Where(t => t.Enabled).ToList();
            }
            else if (SelectedValue == 2)
            {
                Entities = Entities.Where(t => !t.Enabled).ToList();
            }

            if (tsItemByNameRestoreSets.Checked)
            {
                Entities = Entities.OrderBy(t => t.Name).ToList();
            }
            else
            {
                Entities = Entities.OrderBy(t => t.CreationDate).ToList();
            }

            lvRestoreSet.Items.Clear();

            ListViewItem ListItem;

            foreach (var Entity in Entities)
            {
                ListItem = new ListViewItem();
                ListItem.Text = Entity.Name;
                ListItem.Tag = Entity;

                // Manual sets get image 1, and every other trigger type gets image 0.
                if (Entity.TriggerType == TriggerType.Manual)
                    ListItem.ImageIndex = 1;
                else
                    ListItem.ImageIndex = 0;
                lvRestoreSet.Items.Add(ListItem);
                // The second column shows the creation date in the application's date format,
                // followed by the ID, for example "<date>  |  ID :  7".
                ListItem.SubItems.Add(string.Format("{0}  |  ID :  {1}", Entity.CreationDate.ToString(Utility.DateFormat()), Entity.ID));
            }

            // Lets the rebuilt list paint before the status labels are updated.
            System.Windows.Forms.Application.DoEvents();
            // Counts come from the filtered list, so they follow the current filter; a trigger
            // type that is neither Automatic nor Manual falls in neither count.
            sslbScheduledRestore.Text = string.Format(Resources.AutomaticRestoreCount, Entities.Count(t => t.TriggerType == TriggerType.Automatic));
            sslblInstantRestore.Text = string.Format(Resources.ManualRestoreCount, Entities.Count(t => t.TriggerType == TriggerType.Manual));
        }

        /// <summary>
        /// Same pipeline as ListRestoreSet, applied to backup sets and lvBackupSet.
        /// </summary>
        private void ListBackupSet()
        {
            var SelectedValue = GetFilterValue();
            var BackupSet = new BAL.BackupSet();
            var Entities = new List<EBackupSet>();

            Entities = BackupSet.ListBackupSet();

            if (SelectedValue == 1)
            {
                Entities = Entities.Where(t => t.Enabled).ToList();
            }
            else if (SelectedValue == 2)
            {
                Entities = Entities.Where(t => !t.Enabled).ToList();
            }

            if (tsItemByNameBackupSets.Checked)
            {
                Entities = Entities.OrderBy(t => t.Name).ToList();
            }
            else
            {
                Entities = Entities.OrderBy(t => t.CreationDate).ToList();
            }

            lvBackupSet.Items.Clear();

            ListViewItem ListItem;

            foreach (var Entity in Entities)
            {
                ListItem = new ListViewItem();
                ListItem.Text = Entity.Name;
                ListItem.Tag = Entity;

                if (Entity.TriggerType == TriggerType.Manual)
                    ListItem.ImageIndex = 1;
                else
                    ListItem.ImageIndex = 0;
                lvBackupSet.Items.Add(ListItem);
                ListItem.SubItems.Add(string.Format("{0}  |  ID :  {1}", Entity.CreationDate.ToString(Utility.DateFormat()), Entity.ID));
            }

            System.Windows.Forms.Application.DoEvents();
            // These counts also come from the filtered, sorted list, so they change with the
            // current filter.
            sslbScheduledBackup.Text = string.Format(Resources.AutomaticBackupCount, Entities.Count(t => t.TriggerType == TriggerType.Automatic));
            sslblInstantBackup.Text = string.Format(Resources.ManualBackupCount, Entities.Count(t => t.TriggerType == TriggerType.Manual));
        }

        /// <summary>
        /// Returns false when nothing is selected or the user does not answer Yes. Otherwise it
        /// returns the result of the business-layer Delete. The cast relies on ListBackupSet having
        /// stored an EBackupSet in each item's Tag.
        /// </summary>
        private Boolean DeleteBackupSet()
        {
            bool deleted = false;
            if (lvBackupSet.SelectedItems.Count > 0)
            {
                string Message = string.Format(Resources.BackupSetDeleteWarning, lvBackupSet.SelectedItem.Text, Environment.NewLine);
                if (ShowQuestion(Message) != DialogResult.Yes) return false;

                BAL.BackupSet bs = new BAL.BackupSet();
                ListViewItem item = lvBackupSet.SelectedItems[0];
                EBackupSet backupSetEntity = ((EBackupSet)item.Tag);

                deleted = bs.Delete(backupSetEntity.ID);
                ShowInformation(string.Format(Resources.BackupSetDeletedSuccessfully, lvBackupSet.SelectedItem.Text));
            }
            return deleted;
        }

        /// <summary>
        /// Same flow as DeleteBackupSet, applied to restore sets and ERestoreSet tags.
        /// </summary>
        private Boolean DeleteRestoreSet()
        {
            bool deleted = false;
            if (lvRestoreSet.SelectedItems.Count > 0)
            {
                string Message = string.Format(Resources.RestoreSetDeleteWarning, lvRestoreSet.SelectedItem.Text, Environment.NewLine);
                if (ShowQuestion(Message) != DialogResult.Yes) return false;

                BAL.RestoreSet rs = new BAL.RestoreSet();
                ListViewItem item = lvRestoreSet.SelectedItems[0];
                ERestoreSet restoreSetEntity = ((ERestoreSet)item.Tag);

                deleted = rs.Delete(restoreSetEntity.ID);
                ShowInformation(string.Format(Resources.RestoreSetDeletedSuccessfully, lvRestoreSet.SelectedItem.Text));
            }
            return deleted;
        }

        private void LoadStatusBar()
        {
            sslblMachineInfo.Text = string.Format(Resources.MachineInfo, Win.Core.Utilities.MachineInfo.Name, Win.Core.Utilities.MachineInfo.Windows.Desc);
            sslblUserInfo.Text = string.Format(Resources.UserInfo, Environment.UserName);
            sslblVersionInfo.Text = string.Format(Resources.ApplicationVersion, ProductVersion);

            // An edition of "None", in any case, gets the no-license text. An edition ending in
            // "Trial" gets the trial text with "Trial" removed. Because Replace is case-sensitive,
            // "ProTrial" becomes "Pro", while "Protrial" passes the EndsWith test but stays
            // unchanged.
            if (BAL.ApplicationManager.LicenseEdition.Equals("None", StringComparison.InvariantCultureIgnoreCase))
            {
                sslblLicenseInfo.Text = Resources.LicenseTextNone;
            }
            else if (BAL.ApplicationManager.LicenseEdition.EndsWith("Trial", StringComparison.InvariantCultureIgnoreCase))
            {
                sslblLicenseInfo.Text = string.Format(Resources.LicenseTextTrial, BAL.ApplicationManager.LicenseEdition.Replace("Trial", ""));
            }
            else
            {
                sslblLicenseInfo.Text = string.Format(Resources.LicenseText, BAL.ApplicationManager.LicenseEdition);
            }
            // The label colour comes from the license check. Key true with an empty value gives
            // green, key true with text gives yellow, and anything else gives red. The manager
            // instance is disposed by using.
            using (BAL.ApplicationManager AppMgr = new BAL.ApplicationManager())
            {
                KeyValuePair<Boolean, String> lic = AppMgr.CheckApplicationLicense(true);
                if (lic.Key && string.IsNullOrWhiteSpace(lic.Value))
                    sslblLicenseInfo.BackColor = Color.FromArgb(128, 255, 128);
                else if (lic.Key && !string.IsNullOrWhiteSpace(lic.Value))
                    sslblLicenseInfo.BackColor = Color.FromArgb(255, 255, 128);
                else
                    sslblLicenseInfo.BackColor = Color.FromArgb(255, 128, 128);
            }
        }

        /// <summary>
        /// Preferences are loaded before the lists are built, so any state LoadPrefrences applies
        /// is in place when the lists read the filter and ordering. The DoEvents calls let the form
        /// repaint between these UI-thread steps.
        /// </summary>
        private void LoadData()
        {
            LoadStatusBar();
            System.Windows.Forms.Application.DoEvents();
            LoadPrefrences();
            ListBackupSet();
            ListRestoreSet();
            System.Windows.Forms.Application.DoEvents();
            RefreshQueue(null);
            RefreshHistory(null, HistoryRefresh.All);
        }
        #endregion
    }
}
