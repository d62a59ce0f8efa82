/*
 * Fills the form's history and queue grids, shows an error state in the status strip, keeps the
 * set-view preferences in application settings, reloads two embedded browsers and builds the
 * configuration guide tree. Each grid filler first clears its grids and then appends one row per
 * matching entity. After filling, it sets the grid's tab caption from the grid's row count. Entity
 * IDs are stored in the name cell's Tag, so a selected row can be traced back to its set or queue
 * entry. The preference methods map between the stored integer settings and the paired toolbar and
 * menu check items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.Logging;

using Zalviria.Win.Core;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.APP.Forms
{
    internal partial class ApplicationManager : FormBase
    {
        #region History Methods

        /// <summary>
        /// Splits one list of backup history entries into the failed, partial and succeeded grids
        /// by Status value. An entry with any other Status appears in none of them.
        /// </summary>
        private void BackupSetsHistory(List<EHistory> histories)
        {
            // All three grids are emptied first. This is what makes the running rowIndex below
            // equal the index of the row just added; without the clears, rowIndex would point at
            // old rows and overwrite them.
            dgvSucceededBackupSet.Rows.Clear();
            dgvFailedBackupSet.Rows.Clear();
            dgvPartialBackupSet.Rows.Clear();

            // Shared row cursor, reset to 0 before each grid is filled, because each grid starts
            // empty after the clears above.
            var rowIndex = 0;

            //Failed Backup Sets
            var rowsFailed = from t in histories where t.Status == 4 select t;
            var failures = rowsFailed.ToList();

            if (failures != null && failures.Count > 0)
            {
                foreach (var row in failures)
                {
                    var historyItem = row;

                    // Rows.Add() appends an empty row, which is then addressed as Rows[rowIndex]
                    // and filled cell by cell using the designer column names as keys.
                    dgvFailedBackupSet.Rows.Add();
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnNameFailedBackup.Name].Value = historyItem.SetName;
                    // The set ID goes in the name cell's Tag so the row can be traced back to its
                    // backup set without showing the ID.
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnNameFailedBackup.Name].Tag = historyItem.SetID;
                    // The stored source type is converted with WinUtility.ParseEnum to the
                    // BackupSource enum, so the cell shows the enum value rather than the raw
                    // stored value.
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnSourceTypeFailedBackup.Name].Value = WinUtility.ParseEnum<BackupSource>(historyItem.SourceType);
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnSourceLocationFailedBackup.Name].Value = historyItem.SourceLocation;
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnDestinationTypeFailedBackup.Name].Value = WinUtility.ParseEnum<BackupDestination>(historyItem.DestinationType);
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnDestinationLocationFailedBackup.Name].Value = historyItem.DestinationLocation;
                    // Only the failed grid has an error column. Partial and succeeded rows carry
                    // no error text.
                    dgvFailedBackupSet.Rows[rowIndex].Cells[clmnErrorFailedBackup.Name].Value = historyItem.Error;

                    rowIndex++;
                }
            }

            var count = dgvFailedBackupSet.Rows.Count;
            // The caption uses the resource as a format string with the count, e.g. a text of the
            // form "Failed ({0})" with 2 rows gives "Failed (2)". With no rows, everything from
            // the first '(' onward is cut and the rest is trimmed, giving "Failed".
            tpFailedBackup.Text = count > 0 ? String.Format(Resources.FailedBackupText, count) : Resources.FailedBackupText.Split('(')[0].Trim();

            //Partial Succeeded Backup Sets
            rowIndex = 0;
            // Status 5 entries go to the partial grid, using the same row-filling pattern as the
            // failed grid but with no error column.
            var rowsAlmostPassed = from t in histories where t.Status == 5 select t;
            var partiallyPassed = rowsAlmostPassed.ToList();

            if (partiallyPassed != null && partiallyPassed.Count > 0)
            {
                foreach (var row in partiallyPassed)
                {
                    var historyItem = row;

                    dgvPartialBackupSet.Rows.Add();
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnNamePartialBackup.Name].Value = historyItem.SetName;
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnNamePartialBackup.Name].Tag = historyItem.SetID;
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnSourceTypePartialBackup.Name].Value = WinUtility.ParseEnum<BackupSource>(historyItem.SourceType);
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnSourceLocationPartialBackup.Name].Value = historyItem.SourceLocation;
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnDestinationTypePartialBackup.Name].Value = WinUtility.ParseEnum<BackupDestination>(historyItem.DestinationType);
                    dgvPartialBackupSet.Rows[rowIndex].Cells[clmnDestinationLocationPartialBackup.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var almostPassed = dgvPartialBackupSet.Rows.Count;
            // Same caption rule as the failed tab: the count in parentheses is shown only when the
            // partial grid has rows.
            tpPartialBackup.Text = almostPassed > 0 ? String.Format(Resources.PartialBackupText, almostPassed) : Resources.PartialBackupText.Split('(')[0].Trim();

            //Completed Backup Sets
            rowIndex = 0;
            // Status 3 entries fill the succeeded grid last. The three grids are independent, so
            // their fill order does not matter.
            var rowPassed = from t in histories where t.Status == 3 select t;
            var passes = rowPassed.ToList();

            if (passes != null && passes.Count > 0)
            {
                foreach (var row in passes)
                {
                    var historyItem = row;

                    dgvSucceededBackupSet.Rows.Add();
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnNameSucceededBackup.Name].Value = historyItem.SetName;
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnNameSucceededBackup.Name].Tag = historyItem.SetID;
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnSourceTypeSucceededBackup.Name].Value = WinUtility.ParseEnum<BackupSource>(historyItem.SourceType);
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnSourceLocationSucceededBackup.Name].Value = historyItem.SourceLocation;
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnDestinationTypeSucceededBackup.Name].Value = WinUtility.ParseEnum<BackupDestination>(historyItem.DestinationType);
                    dgvSucceededBackupSet.Rows[rowIndex].Cells[clmnDestinationLocationSucceededBackup.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var succeeded = dgvSucceededBackupSet.Rows.Count;
            // Same caption rule for the succeeded tab.
            tpPassedBackup.Text = succeeded > 0 ? String.Format(Resources.SucceededBackupText, succeeded) : Resources.SucceededBackupText.Split('(')[0].Trim();
        }

        /// <summary>
        /// Restore counterpart of BackupSetsHistory, with the same status split (4 failed, 5
        /// partial, 3 succeeded) and the same caption rule. It converts types with the
        /// RestoreSource and RestoreDestination enums instead of the backup ones.
        /// </summary>
        private void RestoreSetsHistory(List<EHistory> histories)
        {
            // Clearing first keeps rowIndex in step with the newly added rows, exactly as in the
            // backup version.
            dgvSucceededRestoreSet.Rows.Clear();
            dgvFailedRestoreSet.Rows.Clear();
            dgvPartialRestoreSet.Rows.Clear();

            var rowIndex = 0;

            //Failed Restore Sets
            var rowsFailed = from t in histories where t.Status == 4 select t;
            var failures = rowsFailed.ToList();

            if (failures != null && failures.Count > 0)
            {
                foreach (var row in failures)
                {
                    var historyItem = row;

                    dgvFailedRestoreSet.Rows.Add();
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnNameFailedRestore.Name].Value = historyItem.SetName;
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnNameFailedRestore.Name].Tag = historyItem.SetID;
                    // Restore entries use the restore enums. Parsing a backup type here, or the
                    // reverse, would show the wrong names.
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnSourceTypeFailedRestore.Name].Value = WinUtility.ParseEnum<RestoreSource>(historyItem.SourceType);
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnSourceLocationFailedRestore.Name].Value = historyItem.SourceLocation;
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnDestinationTypeFailedRestore.Name].Value = WinUtility.ParseEnum<RestoreDestination>(historyItem.DestinationType);
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnDestinationLocationFailedRestore.Name].Value = historyItem.DestinationLocation;
                    // As with backups, only failed restore rows record the error text.
                    dgvFailedRestoreSet.Rows[rowIndex].Cells[clmnErrorFailedRestore.Name].Value = historyItem.Error;

                    rowIndex++;
                }
            }

            var count = dgvFailedRestoreSet.Rows.Count;
            // An empty failed-restore grid drops the parenthesised count from the tab caption.
            tpFailedRestore.Text = count > 0 ? String.Format(Resources.FailedRestoreText, count) : Resources.FailedRestoreText.Split('(')[0].Trim();

            //Partial Succeeded Restore Sets
            rowIndex = 0;
            var rowsAlmostPassed = from t in histories where t.Status == 5 select t;
            var partiallyPassed = rowsAlmostPassed.ToList();

            if (partiallyPassed != null && partiallyPassed.Count > 0)
            {
                foreach (var row in partiallyPassed)
                {
                    var historyItem = row;

                    dgvPartialRestoreSet.Rows.Add();
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnNamePartialRestore.Name].Value = historyItem.SetName;
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnNamePartialRestore.Name].Tag = historyItem.SetID;
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnSourceTypePartialRestore.Name].Value = WinUtility.ParseEnum<RestoreSource>(historyItem.SourceType);
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnSourceLocationPartialRestore.Name].Value = historyItem.SourceLocation;
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnDestinationTypePartialRestore.Name].Value = WinUtility.ParseEnum<RestoreDestination>(historyItem.DestinationType);
                    dgvPartialRestoreSet.Rows[rowIndex].Cells[clmnDestinationLocationPartialRestore.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var almostPassed = dgvPartialRestoreSet.Rows.Count;
            // The partial-restore tab caption follows the same count-or-trimmed rule.
            tpPartialRestore.Text = almostPassed > 0 ? String.Format(Resources.PartialRestoreText, almostPassed) : Resources.PartialRestoreText.Split('(')[0].Trim();

            //Completed Restore Sets
            rowIndex = 0;
            var rowPassed = from t in histories where t.Status == 3 select t;
            var passes = rowPassed.ToList();

            if (passes != null && passes.Count > 0)
            {
                foreach (var row in passes)
                {
                    var historyItem = row;

                    dgvSucceededRestoreSet.Rows.Add();
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnNameSucceededRestore.Name].Value = historyItem.SetName;
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnNameSucceededRestore.Name].Tag = historyItem.SetID;
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnSourceTypeSucceededRestore.Name].Value = WinUtility.ParseEnum<RestoreSource>(historyItem.SourceType);
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnSourceLocationSucceededRestore.Name].Value = historyItem.SourceLocation;
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnDestinationTypeSucceededRestore.Name].Value = WinUtility.ParseEnum<RestoreDestination>(historyItem.DestinationType);
                    dgvSucceededRestoreSet.Rows[rowIndex].Cells[clmnDestinationLocationSucceededRestore.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var succeeded = dgvSucceededRestoreSet.Rows.Count;
            // The succeeded-restore tab caption follows the same count-or-trimmed rule.
            tpPassedRestore.Text = succeeded > 0 ? String.Format(Resources.SucceededRestoreText, succeeded) : Resources.SucceededRestoreText.Split('(')[0].Trim();
        }

        /// <summary>
        /// Rebuilds the queued backup and queued restore grids. A caller may pass an already
        /// fetched list. With no argument, the queue is read from QueueDetail.
        /// </summary>
        private void RefreshQueue(List<EQueueDetail> listQueue = null)
        {
            dgvQueuedBackupSet.Rows.Clear();
            dgvQueuedRestoreSet.Rows.Clear();

            // The database is read only when no list was supplied, so a caller holding fresh data
            // avoids a second read.
            if (listQueue == null)
            {
                // The using block disposes the QueueDetail as soon as the list is returned.
                using (QueueDetail queueDetail = new QueueDetail())
                {
                    // Asks for queue entries between now and one day ahead. DateTime.Now is read
                    // twice, so the window is about 24 hours wide.
                    listQueue = queueDetail.ListQueueDetail(DateTime.Now, DateTime.Now.AddDays(1));
                }
            }

            // The list is partitioned by ActionType compared as a byte. An entry whose ActionType
            // is neither Backup nor Restore appears in neither grid.
            var backupQueues = listQueue.Where(x => x.ActionType == (byte)ActionType.Backup).ToList();
            var restoreQueues = listQueue.Where(x => x.ActionType == (byte)ActionType.Restore).ToList();

            //Backup queue
            if (backupQueues != null && backupQueues.Count > 0)
            {
                // Each queue grid has its own cursor starting at 0, valid because both grids were
                // cleared at the top of the method.
                var rowIndex = 0;

                foreach (var row in backupQueues)
                {
                    var historyItem = row;

                    dgvQueuedBackupSet.Rows.Add();
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnNameInProgressBackup.Name].Value = historyItem.SetName;
                    // Unlike the history grids, the Tag here holds the queue entry's own ID, not a
                    // set ID.
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnNameInProgressBackup.Name].Tag = historyItem.ID;
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnSourceTypeInProgressBackup.Name].Value = WinUtility.ParseEnum<BackupSource>(historyItem.SourceType);
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnSourceLocationInProgressBackup.Name].Value = historyItem.SourceLocation;
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnDestinationTypeInProgressBackup.Name].Value = WinUtility.ParseEnum<BackupDestination>(historyItem.DestinationType);
                    dgvQueuedBackupSet.Rows[rowIndex].Cells[clmnDestinationLocationInProgressBackup.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var inProgress = dgvQueuedBackupSet.Rows.Count;
            // Tab caption rule as in the history grids: the count is shown in parentheses only
            // when the grid is non-empty.
            tpQueuedBackup.Text = inProgress > 0 ? String.Format(Resources.QueuedBackupText, inProgress) : Resources.QueuedBackupText.Split('(')[0].Trim();

            //Restore Queue
            if (restoreQueues != null && restoreQueues.Count > 0)
            {
                var rowIndex = 0;

                foreach (var row in restoreQueues)
                {
                    var historyItem = row;

                    dgvQueuedRestoreSet.Rows.Add();
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnNameInProgressRestore.Name].Value = historyItem.SetName;
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnNameInProgressRestore.Name].Tag = historyItem.ID;
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnSourceTypeInProgressRestore.Name].Value = WinUtility.ParseEnum<RestoreSource>(historyItem.SourceType);
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnSourceLocationInProgressRestore.Name].Value = historyItem.SourceLocation;
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnDestinationTypeInProgressRestore.Name].Value = WinUtility.ParseEnum<RestoreDestination>(historyItem.DestinationType);
                    dgvQueuedRestoreSet.Rows[rowIndex].Cells[clmnDestinationLocationInProgressRestore.Name].Value = historyItem.DestinationLocation;

                    rowIndex++;
                }
            }

            var queuedRestores = dgvQueuedRestoreSet.Rows.Count;
            // Same caption rule for the queued-restore tab.
            tpQueuedRestore.Text = queuedRestores > 0 ? String.Format(Resources.QueuedRestoreText, queuedRestores) : Resources.QueuedRestoreText.Split('(')[0].Trim();
        }

        #endregion 

        #region Show Error

        /// <summary>
        /// Switches the status strip into an error state: a red indicator with the error text and a
        /// visible splitter. It only stores the title, message and details in ErrorTitle,
        /// ErrorMessage and ErrorDetails; it does not open any dialog itself.
        /// </summary>
        private void ShowErrorEx(string message, string details)
        {
            sslblSplitter.Visible = true;
            sslblIndicator.ForeColor = Color.Red;
            sslblIndicator.Text = Resources.ErrorText;
            ErrorTitle = Resources.ErrorTitle;
            ErrorMessage = message;
            ErrorDetails = details;
        }

        #endregion

        #region Preferences

        /// <summary>
        /// Applies the saved backup-set filter and sort order to both the toolbar items and the
        /// matching menu items, so the two stay consistent.
        /// </summary>
        private void LoadPrefrences()
        {
            // The stored value is 0 for all, 1 for enabled and 2 for disabled. Any other value
            // matches no case and leaves every check mark unchanged.
            switch (Properties.Settings.Default.ShowBackupSets)
            {
                case 2: //Disabled
                    tsItemAllBackupSets.Checked = false;
                    tsItemDisabledBackupSets.Checked = true;
                    tsItemEnabledBackupSets.Checked = false;

                    // Each case sets all three menu checks as well as the toolbar checks, so
                    // exactly one option is checked in each group.
                    mnuDisabledSets.Checked = true;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = false;
                    break;
                case 1: //Enabled
                    tsItemAllBackupSets.Checked = false;
                    tsItemDisabledBackupSets.Checked = false;
                    tsItemEnabledBackupSets.Checked = true;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = true;
                    mnuAllSets.Checked = false;
                    break;
                case 0: //All
                    tsItemAllBackupSets.Checked = true;
                    tsItemDisabledBackupSets.Checked = false;
                    tsItemEnabledBackupSets.Checked = false;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = true;
                    break;
            }

            // ArrangeByName true checks the by-name options. Otherwise the by-date options are
            // checked, so one of the two is always shown as chosen.
            if (Properties.Settings.Default.ArrangeByName)
            {
                tsItemByNameBackupSets.Checked = true;
                tsItemByDateBackupSets.Checked = false;

                mnuArrangeByName.Checked = true;
                mnuArrangeByDate.Checked = false;
            }
            else
            {
                tsItemByNameBackupSets.Checked = false;
                tsItemByDateBackupSets.Checked = true;

                mnuArrangeByName.Checked = false;
                mnuArrangeByDate.Checked = true;
            }
        }

        /// <summary>
        /// Reverses LoadPrefrences: reads the checked toolbar items back into the integer and
        /// boolean settings, then persists them.
        /// </summary>
        private void SavePrefrences()
        {
            //For Backup Sets
            if (tsItemEnabledBackupSets.Checked)
            {
                // Enabled is tested first, then disabled, then all. If none of the three backup
                // items is checked, ShowBackupSets keeps its previous value.
                Properties.Settings.Default.ShowBackupSets = 1;
            }
            else if (tsItemDisabledBackupSets.Checked)
            {
                Properties.Settings.Default.ShowBackupSets = 2;
            }
            else if (tsItemAllBackupSets.Checked)
            {
                Properties.Settings.Default.ShowBackupSets = 0;
            }

            //For Restore Sets
            if (tsItemEnabledRestoreSets.Checked)
            {
                Properties.Settings.Default.ShowRestoreSets = 1;
            }
            else if (tsItemDisabledRestoreSets.Checked)
            {
                Properties.Settings.Default.ShowRestoreSets = 2;
            }
            else
            {
                // Unlike the backup branch, the restore setting falls back to 0 (all) whenever
                // neither enabled nor disabled is checked.
                Properties.Settings.Default.ShowRestoreSets = 0;
            }

            Properties.Settings.Default.ArrangeByName = tsItemByNameBackupSets.Checked ? true : false;
            Properties.Settings.Default.ArrangeByName = tsItemByNameRestoreSets.Checked ? true : false;

            // Save writes the changed settings to the settings store, which LoadPrefrences reads
            // on a later run.
            Properties.Settings.Default.Save();
        }

        #endregion
        #region Product Insight

        /// <summary>
        /// Reloads both embedded web browsers.
        /// </summary>
        private void LoadProductInsight()
        {
            // WebBrowserRefreshOption.Completely forces a full reload rather than reusing a cached
            // copy of the page.
            wbProductInsight.Refresh(WebBrowserRefreshOption.Completely);

            wbAdvertisementBackup.Refresh(WebBrowserRefreshOption.Completely);
        }

        #endregion

        #region Configuration Guide

        /// <summary>
        /// Rebuilds the configuration guide tree from an XML document supplied by the business
        /// layer. Each child of the root element becomes a top-level node with exactly one child
        /// node.
        /// </summary>
        private void LoadConfigurationGuide()
        {
            trvConfigurationGuide.Nodes.Clear();
            
            XmlDocument webContentDocument = null;
            // The business-layer class is written with its full name because this form class has
            // the same simple name, ApplicationManager.
            var appManager = new Zalviria.BAR.Console.BAL.ApplicationManager();
            
            webContentDocument = appManager.LoadConfigurationGuide();

            // Expects a root element named ConfigurationGuide. If the document lacks it, root is
            // null and the loop below throws.
            XmlNode root = webContentDocument.SelectSingleNode("ConfigurationGuide");

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node == null)
                {
                    continue;
                }

                // The ID attribute becomes the tree node key and the Name attribute becomes its
                // label. A child element missing ID, Name or Text has a null attribute, and
                // reading its Value throws.
                TreeNode tmpHead = trvConfigurationGuide.Nodes.Add(node.Attributes["ID"].Value.ToString(), node.Attributes["Name"].Value.ToString());
                // The element's inner text is stored on the head node. The same text is stored on
                // its child below, so selecting either node yields the same guide content.
                tmpHead.Tag = node.InnerText;
                // The Text attribute becomes the label of the single child node under each head.
                TreeNode tmpNode = tmpHead.Nodes.Add(node.Attributes["Text"].Value.ToString());
                tmpNode.Tag = node.InnerText;

            }

            // All nodes are expanded so every head's text line is visible without clicking.
            trvConfigurationGuide.ExpandAll();
            
            // The guard skips selection when the guide had no entries, because indexing Nodes[0]
            // on an empty tree would throw.
            if(trvConfigurationGuide.Nodes.Count > 0)
                trvConfigurationGuide.SelectedNode = trvConfigurationGuide.Nodes[0];
        }

        #endregion
    }
}
