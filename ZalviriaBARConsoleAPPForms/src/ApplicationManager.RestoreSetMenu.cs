/*
 * Part of the main window: the status-bar error indicator, the automatic refresh of the queue and
 * history grids, the tool-strip filter and arrange items, the restore-set context menu and the
 * configuration guide tree. Most handlers share one shape: set a wait cursor, call a BAL service
 * object held in a using block, rebuild a list, and log and show any exception. The tool-strip
 * items of each tab and the View menu items hold the same choice. GetFilterValue reads only the
 * View menu, so the filter handlers update both before a list is rebuilt. One
 * TimedBackgroundProcess serves both tabs, so their two auto-refresh boxes are kept equal.
 */
namespace Zalviria.BAR.Console.APP.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Controls.Forms;
    using Zalviria.Win.Core.Workers;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Console.APP.Properties;

    /// <summary>
    /// The main window's constructor, dashboard refresh, error bar, tool strip filters, the restore
    /// set menu (the counterpart of the backup set menu) and the configuration guide.
    /// </summary>
    internal partial class ApplicationManager : FormBase
    {
        /// <summary>
        /// Milliseconds between two automatic refreshes of the queue and history grids.
        /// </summary>
        private const double AUTO_REFRESH_INTERVAL = 30000;

        /// <summary>
        /// Shared by both tabs. AutoRefresh_CheckedChanged returns early while this is still null,
        /// and StartWorker sets its interval again on every start.
        /// </summary>
        private TimedBackgroundProcess loadDataWorker = null;

        /// <summary>
        /// Only the title and the designer controls are set here; loadDataWorker keeps its null
        /// value.
        /// </summary>
        public ApplicationManager()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();
        }

        #region Error Bar

        /// <summary>
        /// Title, message and details of the last error that ShowErrorEx put on the status bar.
        /// </summary>
        private string ErrorTitle { get; set; }

        private string ErrorMessage { get; set; }

        private string ErrorDetails { get; set; }

        /// <summary>
        /// Shows the error that the status bar indicates, then clears the indicator.
        /// </summary>
        private void sslblIndicator_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // With no recorded error, a double-click on the indicator does nothing.
                if (string.IsNullOrEmpty(ErrorMessage)) return;

                // The format repeats {1}, so two NewLines sit between the parts. For example,
                // message "Save failed" and details "Timeout" show as those two lines with a blank
                // line between them.
                MessageBox.Show(string.Format("{0}{1}{1}{2}", ErrorMessage, Environment.NewLine, ErrorDetails), ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Hiding the splitter, blanking the text and nulling all three properties resets
                // the bar. The next double-click then returns at the guard above until another
                // error is recorded.
                sslblSplitter.Visible = false;
                sslblIndicator.Text = string.Empty;
                ErrorTitle = ErrorMessage = ErrorDetails = null;
            }
            catch (Exception exc)
            {
                // As in every handler here, the exception is logged before it is shown, so it is
                // kept even if the user dismisses the box.
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        private void sslblLicenseInfo_DoubleClick(object sender, EventArgs e)
        {
            // The licence label starts the same activation flow as the Activate menu item, passing
            // the label on as sender.
            mnuActivate_Click(sender, e);
        }

        #endregion

        #region Dashboard Refresh

        /// <summary>
        /// Refreshes the history grids of both tabs, or of one, from the list given or, when it is
        /// null, from the history of today and tomorrow.
        /// </summary>
        private void RefreshHistory(List<EHistory> histories, HistoryRefresh refresh)
        {
            // A caller that already holds the histories passes them and avoids a second query.
            // With null, the range runs from now to the same time tomorrow: a call at 10:00 loads
            // 10:00 today to 10:00 the next day.
            if (histories == null)
            {
                // The History service is disposed by the using block before either grid is filled.
                using (var history = new BAL.History())
                {
                    histories = history.ListHistory(DateTime.Now, DateTime.Now.AddDays(1));
                }
            }

            // EHistory.ActionType holds a byte, so the enum is cast for the comparison. Each grid
            // gets only its own action type, and All splits one list between both grids.
            if (refresh == HistoryRefresh.All || refresh == HistoryRefresh.BackupSet)
                BackupSetsHistory(histories.Where(t => t.ActionType == (byte)ActionType.Backup).ToList());

            if (refresh == HistoryRefresh.All || refresh == HistoryRefresh.RestoreSet)
                RestoreSetsHistory(histories.Where(t => t.ActionType == (byte)ActionType.Restore).ToList());
        }

        /// <summary>
        /// Starts the automatic refresh while either tab asks for it.
        /// </summary>
        private void StartWorker()
        {
            // With both boxes cleared the worker is left as it is. After
            // LoadData_RunWorkerCompleted this means the timer stays stopped.
            if (!chkAutoRefreshBackup.Checked && !chkAutoRefreshRestore.Checked) return;

            // The interval is set before each start; 30000 ms gives one load every 30 seconds.
            loadDataWorker.Interval = AUTO_REFRESH_INTERVAL;
            loadDataWorker.Start();
        }

        /// <summary>
        /// The worker stops its timer while it loads; the grids are refreshed and the timer is
        /// started again.
        /// </summary>
        private void LoadData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A load can finish after the window has closed. Returning here keeps the grids of a
            // disposed form from being touched.
            if (IsDisposed) return;

            // The result goes to bwTransfer_RunWorkerCompleted with the same sender and arguments.
            bwTransfer_RunWorkerCompleted(sender, e);
            // StartWorker runs through the form's InvokeMethod. If the user cleared both boxes
            // during the load, it does not restart the timer.
            base.InvokeMethod(StartWorker);
        }

        private void chkAutoRefreshBackup_CheckedChanged(object sender, EventArgs e)
        {
            AutoRefresh_CheckedChanged(chkAutoRefreshBackup, chkAutoRefreshRestore);
        }

        private void chkAutoRefreshRestore_CheckedChanged(object sender, EventArgs e)
        {
            AutoRefresh_CheckedChanged(chkAutoRefreshRestore, chkAutoRefreshBackup);
        }

        /// <summary>
        /// Both tabs share one worker, so their check boxes are kept alike.
        /// </summary>
        private void AutoRefresh_CheckedChanged(CheckBox changed, CheckBox other)
        {
            try
            {
                // Setting other.Checked raises the other box's CheckedChanged, which sets this box
                // to the value it already has. CheckBox raises no event when the value does not
                // change, so the round trip ends after one pass.
                other.Checked = changed.Checked;
                // Until the worker has been created, only the two boxes are kept in step.
                if (loadDataWorker == null) return;

                // Starting goes through StartWorker, which checks the boxes again; stopping takes
                // effect at once.
                if (changed.Checked)
                    StartWorker();
                else
                    loadDataWorker.Stop();
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// The filter that the View menu shows, shared by both lists: 0 all, 1 enabled, 2 disabled.
        /// </summary>
        private int GetFilterValue()
        {
            // The items are tested in this order, so if both enabled and disabled were checked, 1
            // would be returned. SelectFilter leaves exactly one of the three checked.
            if (mnuEnabledSets.Checked)
                return 1;
            if (mnuDisabledSets.Checked)
                return 2;
            return 0;
        }

        private void tsItemAllBackupSets_Click(object sender, EventArgs e)
        {
            // Each tab has its own three filter items, but all six map onto the same three View
            // menu items. Choosing a filter on one tab therefore also changes what GetFilterValue
            // returns when the other tab's list is rebuilt.
            SelectFilter(tsItemAllBackupSets, tsItemEnabledBackupSets, tsItemDisabledBackupSets, mnuAllSets, ListBackupSet);
        }

        private void tsItemEnabledBackupSets_Click(object sender, EventArgs e)
        {
            SelectFilter(tsItemEnabledBackupSets, tsItemAllBackupSets, tsItemDisabledBackupSets, mnuEnabledSets, ListBackupSet);
        }

        private void tsItemDisabledBackupSets_Click(object sender, EventArgs e)
        {
            SelectFilter(tsItemDisabledBackupSets, tsItemAllBackupSets, tsItemEnabledBackupSets, mnuDisabledSets, ListBackupSet);
        }

        private void tsItemAllRestoreSets_Click(object sender, EventArgs e)
        {
            SelectFilter(tsItemAllRestoreSets, tsItemEnabledRestoreSets, tsItemDisabledRestoreSets, mnuAllSets, ListRestoreSet);
        }

        private void tsItemEnabledRestoreSets_Click(object sender, EventArgs e)
        {
            SelectFilter(tsItemEnabledRestoreSets, tsItemAllRestoreSets, tsItemDisabledRestoreSets, mnuEnabledSets, ListRestoreSet);
        }

        private void tsItemDisabledRestoreSets_Click(object sender, EventArgs e)
        {
            SelectFilter(tsItemDisabledRestoreSets, tsItemAllRestoreSets, tsItemEnabledRestoreSets, mnuDisabledSets, ListRestoreSet);
        }

        private void tsItemByNameBackupSets_Click(object sender, EventArgs e)
        {
            // The name/date pair of each tab maps onto the shared mnuArrangeByName and
            // mnuArrangeByDate pair, in the same way as the filters.
            SelectArrange(tsItemByNameBackupSets, tsItemByDateBackupSets, mnuArrangeByName, mnuArrangeByDate, ListBackupSet);
        }

        private void tsItemByDateBackupSets_Click(object sender, EventArgs e)
        {
            SelectArrange(tsItemByDateBackupSets, tsItemByNameBackupSets, mnuArrangeByDate, mnuArrangeByName, ListBackupSet);
        }

        private void tsItemByNameRestoreSets_Click(object sender, EventArgs e)
        {
            SelectArrange(tsItemByNameRestoreSets, tsItemByDateRestoreSets, mnuArrangeByName, mnuArrangeByDate, ListRestoreSet);
        }

        private void tsItemByDateRestoreSets_Click(object sender, EventArgs e)
        {
            SelectArrange(tsItemByDateRestoreSets, tsItemByNameRestoreSets, mnuArrangeByDate, mnuArrangeByName, ListRestoreSet);
        }

        /// <summary>
        /// Checks the chosen tool strip item and the View menu item alike, as the View menu
        /// handlers do, then rebuilds the list.
        /// </summary>
        private void SelectFilter(ToolStripMenuItem selected, ToolStripMenuItem other1, ToolStripMenuItem other2, ToolStripMenuItem menuItem, Action list)
        {
            try
            {
                // The finally block below puts the default cursor back even when the rebuild
                // throws.
                Cursor = Cursors.WaitCursor;

                // Only the clicked tab's tool-strip items are updated. The other tab's items keep
                // their old checks while the View menu changes.
                selected.Checked = true;
                other1.Checked = false;
                other2.Checked = false;

                // Exactly one View menu item ends up checked: the one passed as menuItem. For
                // example, tsItemDisabledRestoreSets passes mnuDisabledSets, so GetFilterValue
                // then returns 2.
                mnuAllSets.Checked = menuItem == mnuAllSets;
                mnuEnabledSets.Checked = menuItem == mnuEnabledSets;
                mnuDisabledSets.Checked = menuItem == mnuDisabledSets;

                // The list is rebuilt only after every check is set, so it sees the new choice.
                list();
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void SelectArrange(ToolStripMenuItem selected, ToolStripMenuItem other, ToolStripMenuItem menuItem, ToolStripMenuItem otherMenuItem, Action list)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                selected.Checked = true;
                other.Checked = false;
                // With only two choices, the menu pair is set directly from the arguments rather
                // than by comparison as in SelectFilter.
                menuItem.Checked = true;
                otherMenuItem.Checked = false;

                list();
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region RestoreSet

        private void cmnuTriggerRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // The row's Tag holds its ERestoreSet. With no row selected, or a row without a
                // Tag, the handler returns.
                if (this.lvRestoreSet.SelectedItems.Count <= 0 || this.lvRestoreSet.SelectedItems[0].Tag == null) return;

                var eRestoreSetSelected = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                // Any answer other than Yes, including closing the box, leaves the set
                // untriggered.
                if (this.ShowQuestion(string.Format(Resources.WarningTriggerRestoreSet, eRestoreSetSelected.Name)) != DialogResult.Yes) return;

                Cursor.Current = Cursors.WaitCursor;
                // The row shows the processing suffix while the call runs. DoEvents lets the list
                // repaint before the service call blocks the UI thread.
                this.lvRestoreSet.SelectedItems[0].Text = string.Format("{0}{1}", eRestoreSetSelected.Name, Resources.ProcessingText);
                Application.DoEvents();
                try
                {
                    using (var service = new BAL.RestoreSet())
                    {
                        service.TriggerRestoreSet(eRestoreSetSelected.ID);
                    }
                    // The UI thread then waits one second, so the processing text stays on screen
                    // at least that long.
                    System.Threading.Thread.Sleep(1000);
                }
                finally
                {
                    // Restoring the name in finally means a failed trigger does not leave the
                    // suffix on the row.
                    this.lvRestoreSet.SelectedItems[0].Text = eRestoreSetSelected.Name;
                }
            }
            catch (BusinessException exc)
            {
                // Both catch branches log and show the error in the same way; BusinessException is
                // only matched first.
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmnuRefreshRestore_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ListRestoreSet();
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves a copy of the selected set under a new ID and a free name.
        /// </summary>
        private void cmnuCreateCopyRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvRestoreSet.SelectedItems.Count <= 0 || this.lvRestoreSet.SelectedItems[0].Tag == null) return;

                Cursor.Current = Cursors.WaitCursor;
                // Only the ID is taken from the row. The set is reloaded from the service, so the
                // copy is built from the stored record and not from the Tag object.
                var iRestoreSet = ((ERestoreSet)this.lvRestoreSet.SelectedItem.Tag).ID;
                using (var service = new BAL.RestoreSet())
                {
                    var eRestoreSet = service.Load(iRestoreSet);
                    // The same three fields are reset as in the import path when a new record is
                    // wanted: ID 0, the current time as creation date, and a name from
                    // GetNewDescription keyed by the original ID.
                    eRestoreSet.ID = 0;
                    eRestoreSet.CreationDate = DateTime.Now;
                    eRestoreSet.Name = service.GetNewDescription(iRestoreSet);
                    service.Save(eRestoreSet);
                }
                // The list is rebuilt so the copy appears under the current filter and order.
                ListRestoreSet();
            }
            catch (BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Turns the selected set on or off; while the list shows only enabled or only disabled
        /// sets, the row leaves the list.
        /// </summary>
        private void cmnuEnabledRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is set before the selection check. The early return still passes
                // through finally, which restores the cursor.
                this.Cursor = Cursors.WaitCursor;
                if (this.lvRestoreSet.SelectedItems.Count <= 0 || this.lvRestoreSet.SelectedItem.Tag == null) return;

                var eRestoreSet = (ERestoreSet)this.lvRestoreSet.SelectedItem.Tag;
                using (var service = new BAL.RestoreSet())
                {
                    // The service gets the new state first. The local object and the menu check
                    // flip only after the call returns, so a failure leaves the row as it was.
                    service.UpdateStatus(eRestoreSet.ID, !eRestoreSet.Enabled);
                }
                eRestoreSet.Enabled = !eRestoreSet.Enabled;
                this.cmnuEnabledRestore.Checked = eRestoreSet.Enabled;

                // Under the Enabled or Disabled filter, a toggled row no longer matches, so it is
                // removed; under All it stays. For example, disabling a set while Enabled is shown
                // takes its row out.
                if (this.tsItemEnabledRestoreSets.Checked || this.tsItemDisabledRestoreSets.Checked)
                    this.lvRestoreSet.Items.RemoveAt(this.lvRestoreSet.SelectedItems[0].Index);
            }
            catch (BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void cmnuRestoreHistory_Click(object sender, EventArgs e)
        {
            try
            {
                // With a row selected, History opens for that set's ID and name; otherwise it
                // opens for restore actions in general.
                if (this.lvRestoreSet.SelectedItems.Count > 0)
                {
                    var eRestoreSetSelected = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                    this.ShowForm<History>(new History(ActionType.Restore, eRestoreSetSelected.ID, eRestoreSetSelected.Name), true);
                }
                else
                    this.ShowForm<History>(new History(ActionType.Restore), true);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        /// <summary>
        /// Adds the set of a restore set file. On a name clash, Yes overwrites the set with the ID
        /// of the file and No adds it under a free name.
        /// </summary>
        private void cmnuRestoreImport_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                openFileDialog1.Title = Resources.TitleImportRestoreSet;
                openFileDialog1.Filter = "Restore File (*.rst)|*.rst";
                openFileDialog1.FileName = "";
                // Cancelling the dialog or leaving the name empty returns, and the finally block
                // still resets the cursor.
                if (openFileDialog1.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(openFileDialog1.FileName)) return;

                using (var service = new BAL.RestoreSet())
                {
                    var eRestoreSet = service.ImportRestoreSet(openFileDialog1.FileName);
                    var description = eRestoreSet.Name;
                    // The existence check receives the lower-cased name, while the lookup below
                    // matches names with OrdinalIgnoreCase. A stored "DAILY" is found for an
                    // imported "Daily".
                    if (service.IsDescriptionExist(description.ToLower()))
                    {
                        // Any answer other than Yes, including closing the box, takes the copy
                        // branch.
                        if (this.ShowQuestion(string.Format(Resources.WarningDescExist, description) + "\n " + Resources.WarningOverWriteSet) != DialogResult.Yes)
                        {
                            // The free name is derived from the ID of the stored set whose name
                            // matches case-insensitively. First expects ListRestoreSet to contain
                            // that name and throws if it does not.
                            eRestoreSet.Name = service.GetNewDescription(service.ListRestoreSet().First(t => t.Name.Equals(description, StringComparison.OrdinalIgnoreCase)).ID);
                            eRestoreSet.CreationDate = DateTime.Now;
                            eRestoreSet.ID = 0;
                        }
                    }
                    else
                    {
                        // Without a clash the ID from the file is also cleared to 0; only a Yes
                        // answer to the clash question keeps it.
                        eRestoreSet.ID = 0;
                    }
                    service.Save(eRestoreSet);
                }
                // The list is rebuilt so the imported set shows under the current filter and
                // order.
                ListRestoreSet();
            }
            catch (BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void cmnuRestoreExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is exported without a selected row whose Tag holds a set.
                if (this.lvRestoreSet.SelectedItems.Count <= 0 || this.lvRestoreSet.SelectedItems[0].Tag == null) return;

                var eRestoreSet = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                saveFileDialog1.Title = Resources.TitleExportRestoreSet;
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.Filter = "Restore File (*.rst)|*.rst";
                saveFileDialog1.DefaultExt = "rst";
                // AddExtension with DefaultExt rst gives a name typed without extension the .rst
                // ending. With multi-dotted extensions off, only the part after the last dot
                // counts as the extension.
                saveFileDialog1.SupportMultiDottedExtensions = false;
                if (saveFileDialog1.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(saveFileDialog1.FileName)) return;

                // The wait cursor is set only after the dialog closes, so it is not shown while a
                // file is chosen.
                Cursor.Current = Cursors.WaitCursor;
                using (var service = new BAL.RestoreSet())
                {
                    // The object exported is the row's Tag, not a set reloaded from the service.
                    service.ExportRestoreSet(eRestoreSet, saveFileDialog1.FileName);
                }
                base.ShowInformation(string.Format(Resources.InformationRestoreSetExportedSuccessfully, eRestoreSet.Name));
            }
            catch (BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmnuQueueRefreshRestoreSets_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshQueue(null);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        private void cmnuQueueCancelRestoreSets_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The wait cursor is already set, and the finally block resets it after this early
                // return too.
                if (this.dgvQueuedRestoreSet.SelectedRows.Count <= 0) return;

                // The name cell carries the shown text in Value and the queue entry ID in Tag.
                var sStatus = (string)this.dgvQueuedRestoreSet.SelectedRows[0].Cells[this.clmnNameInProgressRestore.Name].Value;
                // Unboxing requires the Tag to hold a boxed long; a boxed int would throw
                // InvalidCastException.
                var iQueueID = (long)this.dgvQueuedRestoreSet.SelectedRows[0].Cells[this.clmnNameInProgressRestore.Name].Tag;
                var result = MessageBox.Show(string.Format(Resources.WarningToCancelQueue, sStatus), Resources.ApplicationTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    using (var service = new BAL.QueueDetail())
                    {
                        // The entry is cancelled as a Restore action by its queue ID, then the
                        // queue is reloaded.
                        service.Cancel(ActionType.Restore, iQueueID);
                    }
                    RefreshQueue(null);
                }
            }
            catch (BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmnuHistroyRefreshRestoreSets_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing null makes RefreshHistory load from now to now plus one day, and only
                // the restore grid is filled.
                RefreshHistory(null, HistoryRefresh.RestoreSet);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        private void dgvFailedRestoreSet_DoubleClick(object sender, EventArgs e)
        {
            // The failed, partial and succeeded grids share ShowRestoreHistory, each with its own
            // name column.
            ShowRestoreHistory(this.dgvFailedRestoreSet, this.clmnNameFailedRestore);
        }

        private void dgvPartialRestoreSet_DoubleClick(object sender, EventArgs e)
        {
            ShowRestoreHistory(this.dgvPartialRestoreSet, this.clmnNamePartialRestore);
        }

        private void dgvSucceededRestoreSet_DoubleClick(object sender, EventArgs e)
        {
            ShowRestoreHistory(this.dgvSucceededRestoreSet, this.clmnNameSucceededRestore);
        }

        /// <summary>
        /// Opens the history of the set of the selected row; its name cell holds the set ID in
        /// Tag, as in the backup grids.
        /// </summary>
        private void ShowRestoreHistory(Zalviria.Win.Core.Controls.GridViewEx grid, DataGridViewColumn nameColumn)
        {
            try
            {
                // A double-click with no selected row does nothing.
                if (grid.SelectedRow == null) return;
                var row = grid.SelectedRow;
                var value = row.Cells[nameColumn.Name].Value as string;
                // The Tag must hold a boxed long, as in the queue grid; any other type throws here
                // and is caught below.
                var id = (long)row.Cells[nameColumn.Name].Tag;
                this.ShowForm<History>(new History(ActionType.Restore, id, value), true);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        #endregion

        #region Configuration Guide

        private void trvConfigurationGuide_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Each node's Tag holds its guide text. With no node, or a Tag that is not a string,
            // the box ends up empty.
            txtConfigurationGuide.Text = e.Node == null ? string.Empty : e.Node.Tag as string;
        }

        /// <summary>
        /// The guide text is read only: keys other than shortcuts (copy, select all) are dropped.
        /// </summary>
        private void txtGuide_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Ctrl state is tested. Every combination that includes Ctrl reaches the box,
            // and all others, including Delete and Backspace, are suppressed, since
            // SuppressKeyPress also marks the key as handled.
            if (!e.Control)
                e.SuppressKeyPress = true;
        }

        #endregion
    }
}
