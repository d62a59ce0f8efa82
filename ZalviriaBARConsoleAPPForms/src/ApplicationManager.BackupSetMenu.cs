/*
 * Handles the menu-strip, list-view, context-menu and dashboard-grid events of ApplicationManager
 * for backup sets and restore sets. A handler reads the selected ListViewItem or grid row and
 * takes the entity or ID from its Tag. It then either opens a BackupSet, RestoreSet or History
 * form, or creates a Zalviria.BAR.Console.BAL service in a using block so the service is disposed
 * after its calls. Editor forms are shown modeless, and their DataChanged events are wired to
 * backupSet_DataChanged or restoreSet_DataChanged, which set DataUpdated and reload the matching
 * list. Errors are logged through LogHelper and shown with ShowError, and the handlers that call
 * services set a wait cursor that a finally block resets.
 */
namespace Zalviria.BAR.Console.APP.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.IO;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Controls;
    using Zalviria.Win.Core.Exceptions;
    using Zalviria.Win.Core.Controls.Forms;
    using Zalviria.BAR.Common.Entities;
    using Zalviria.BAR.Common.Enumerations;
    using Zalviria.BAR.Console.Common;
    using Zalviria.BAR.Console.BAL;
    using Zalviria.BAR.Console.APP.Properties;

    internal partial class ApplicationManager : FormBase
    {
        #region Menu Strip

        /// <summary>
        /// Opens ApplicationOptions as a modal dialog owned by this form; the using block disposes
        /// it once ShowDialog returns.
        /// </summary>
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            try
            {
                using (var formOption = new ApplicationOptions())
                {
                    formOption.ShowDialog(this);
                }
            }
            catch (BusinessException exc)
            {
                // BusinessException is caught before Exception because C# rejects a specific catch
                // placed after a general one; both branches log and show the error the same way.
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                this.ShowError(exc);
            }
        }

        /// <summary>
        /// Shows the license dialog modally, then rebuilds the status bar with LoadStatusBar; the
        /// dialog result is not checked, so the status bar is reloaded after every close.
        /// </summary>
        private void mnuActivate_Click(object sender, EventArgs e)
        {
            try
            {
                using (var formActivate = new ApplicationLicense())
                {
                    formActivate.ShowDialog(this);
                }
                // The wait cursor covers only LoadStatusBar; the finally block resets it to Arrow
                // even when the dialog or the status bar load throws.
                this.Cursor = Cursors.WaitCursor;
                this.LoadStatusBar();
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
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Shows About modally and disposes it explicitly once ShowDialog returns.
        /// </summary>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            try
            {
                var frmAbout = new About();
                frmAbout.ShowDialog(this);
                frmAbout.Dispose();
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
        }

        #endregion

        #region BackupSet

        /// <summary>
        /// Opens the selected backup set in an editor built from the ID on the Tag, not from the
        /// object itself. The editor is shown modeless with this form as owner, and its DataChanged
        /// event is wired so that a save reloads the list.
        /// </summary>
        private void lvBackupSet_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // With no selection there is nothing to open, and returning here keeps
                // SelectedItems[0] from throwing.
                if (this.lvBackupSet.SelectedItems.Count <= 0) return;
                // A Tag of another type throws InvalidCastException here, and a null Tag fails on
                // .ID; both reach the general catch.
                var backupSet = (EBackupSet)this.lvBackupSet.SelectedItems[0].Tag;
                var backupSetForm = new BackupSet(backupSet.ID);
                backupSetForm.DataChanged += backupSet_DataChanged;
                backupSetForm.Show(this);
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
        }

        /// <summary>
        /// Enter does the same as a double-click on the selected row, and Delete passes control to
        /// DeleteBackupSet; the two keys are tested in separate if statements.
        /// </summary>
        private void lvBackupSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return && this.lvBackupSet.SelectedItems.Count > 0)
                {
                    var backupSet = (EBackupSet)this.lvBackupSet.SelectedItems[0].Tag;
                    var backupSetForm = new BackupSet(backupSet.ID);
                    backupSetForm.DataChanged += backupSet_DataChanged;
                    backupSetForm.Show(this);
                }
                if (e.KeyCode == Keys.Delete)
                    DeleteBackupSet();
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
        }

        /// <summary>
        /// Runs each time the backup context menu opens, so the item states match the current
        /// selection. The six per-set items are disabled when nothing is selected and enabled
        /// otherwise; add, refresh, import and history are not touched here.
        /// </summary>
        private void cmnuBackupSet_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.lvBackupSet.SelectedItems.Count <= 0)
                {
                    this.cmnuEditBackup.Enabled = false;
                    this.cmnuDeleteBackup.Enabled = false;
                    this.cmnuTriggerBackup.Enabled = false;
                    this.cmnuCreateCopyBackup.Enabled = false;
                    this.cmnuEnabledBackup.Enabled = false;
                    this.cmnuExportBackup.Enabled = false;
                }
                else
                {
                    this.cmnuEditBackup.Enabled = true;
                    this.cmnuDeleteBackup.Enabled = true;
                    this.cmnuTriggerBackup.Enabled = true;
                    this.cmnuCreateCopyBackup.Enabled = true;
                    this.cmnuEnabledBackup.Enabled = true;
                    this.cmnuExportBackup.Enabled = true;
                    // The Enabled item's checkmark is copied from the selected EBackupSet's
                    // Enabled flag, and cmnuEnabledBackup_Click toggles from this checked state.
                    this.cmnuEnabledBackup.Checked = ((EBackupSet)this.lvBackupSet.SelectedItem.Tag).Enabled;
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
        }

        /// <summary>
        /// Opens an empty editor with ID 0, the value the new-set path passes to BackupSet; the
        /// same DataChanged wiring reloads the list after a save.
        /// </summary>
        private void cmnuAddBackup_Click(object sender, EventArgs e)
        {
            try
            {
                var backupSetForm = new BackupSet(0);
                backupSetForm.DataChanged += backupSet_DataChanged;
                backupSetForm.Show(this);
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
        }

        /// <summary>
        /// Shared handler for DataChanged from every BackupSet form opened here. It sets
        /// DataUpdated and reloads the list. Several editors can be open at once, and each one
        /// triggers its own reload. Only the general catch is present, so a BusinessException is
        /// shown like any other error.
        /// </summary>
        private void backupSet_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.DataUpdated = true;
                ListBackupSet();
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

        /// <summary>
        /// Same flow as the double-click handler, reached from the context menu.
        /// </summary>
        private void cmnuEditBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvBackupSet.SelectedItems.Count <= 0) return;
                var backupSet = (EBackupSet)this.lvBackupSet.SelectedItems[0].Tag;
                var backupSetForm = new BackupSet(backupSet.ID);
                backupSetForm.DataChanged += backupSet_DataChanged;
                backupSetForm.Show(this);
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
        }

        /// <summary>
        /// The list is reloaded only when DeleteBackupSet returns true; a false result leaves the
        /// current rows as they are.
        /// </summary>
        private void cmnuDeleteBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // Cursor.Current sets the application-wide cursor rather than this form's Cursor
                // property, and the finally block sets it back to Default.
                Cursor.Current = Cursors.WaitCursor;
                if (DeleteBackupSet())
                    ListBackupSet();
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
        /// Asks the user to confirm, marks the row with a processing suffix, then asks the BAL
        /// service to run the selected set.
        /// </summary>
        private void cmnuTriggerBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvBackupSet.SelectedItems.Count > 0)
                {
                    if (this.lvBackupSet.SelectedItems[0].Tag != null)
                    {
                        var itemSelected = this.lvBackupSet.SelectedItems[0];
                        var eBackupSetSelected = (EBackupSet)itemSelected.Tag;
                        var msgSelectedBackupSet = string.Format(Resources.WarningTriggerBackupSet, eBackupSetSelected.Name);
                        // Any answer other than Yes returns here, and the finally block still runs
                        // and sets the row text back to the set's name.
                        if (this.ShowQuestion(msgSelectedBackupSet) != DialogResult.Yes) return;
                        Cursor.Current = Cursors.WaitCursor;
                        // For example, a row named "Daily" shows "Daily" followed directly by
                        // Resources.ProcessingText while the call runs.
                        this.lvBackupSet.SelectedItems[0].Text = string.Format("{0}{1}", this.lvBackupSet.SelectedItems[0].Text, Resources.ProcessingText);
                        // DoEvents lets the list view repaint with the new text before
                        // TriggerBackupSet blocks the UI thread.
                        Application.DoEvents();
                        using (var service = new Zalviria.BAR.Console.BAL.BackupSet())
                        {
                            // The service is disposed as soon as the single TriggerBackupSet call
                            // returns.
                            service.TriggerBackupSet(eBackupSetSelected.ID);
                        }
                    }
                }
                // The one-second pause also runs on the UI thread, so the suffix stays visible at
                // least that long before the finally block restores the name.
                System.Threading.Thread.Sleep(1000);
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
                // The row text is rebuilt from the EBackupSet on the Tag, which drops the
                // processing suffix whichever path led here.
                var bSet = (EBackupSet)this.lvBackupSet.SelectedItems[0].Tag;
                this.lvBackupSet.SelectedItems[0].Text = bSet.Name;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the whole backup list through ListBackupSet under a wait cursor.
        /// </summary>
        private void cmnuRefreshBackup_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ListBackupSet();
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
        /// Duplicates the selected set through the BAL service. The source is loaded by ID rather
        /// than taken from the Tag, so the copy holds what is stored, not what the list shows.
        /// </summary>
        private void cmnuCreateCopyBackup_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvBackupSet.SelectedItems.Count <= 0) return;
                if (this.lvBackupSet.SelectedItems[0].Tag != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    var iBackupSet = ((EBackupSet)this.lvBackupSet.SelectedItem.Tag).ID;
                    using (var service = new Zalviria.BAR.Console.BAL.BackupSet())
                    {
                        var eBackupSet = service.Load(iBackupSet);
                        // Setting ID to 0, the same value the add path uses, and stamping a new
                        // CreationDate lets Save store the object as a separate set;
                        // GetNewDescription derives the copy's name from the source ID.
                        eBackupSet.ID = 0;
                        eBackupSet.CreationDate = DateTime.Now;
                        eBackupSet.Name = service.GetNewDescription(iBackupSet);
                        var iNewId = service.Save(eBackupSet);
                    }
                    // The list reload runs after the service block has closed, so it reads the
                    // state after Save has completed.
                    ListBackupSet();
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
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Toggles the Enabled checkmark, saves the new state with UpdateStatus, and copies it to
        /// the cached EBackupSet on the Tag, so the next opening of the menu shows the same state.
        /// </summary>
        private void cmnuEnabledBackup_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The checkmark is toggled before the selection check, and the toggled value is
                // what gets saved, so the stored state is the opposite of the one
                // cmnuBackupSet_Opening displayed.
                this.cmnuEnabledBackup.Checked = !this.cmnuEnabledBackup.Checked;
                if (this.lvBackupSet.SelectedItems.Count >= 1)
                    if (this.lvBackupSet.SelectedItem.Tag != null)
                        using (var service = new Zalviria.BAR.Console.BAL.BackupSet())
                        {
                            var iBackupSetID = ((EBackupSet)this.lvBackupSet.SelectedItem.Tag).ID;
                            service.UpdateStatus(iBackupSetID, this.cmnuEnabledBackup.Checked);
                            ((EBackupSet)this.lvBackupSet.SelectedItem.Tag).Enabled = this.cmnuEnabledBackup.Checked;
                            // When either tsItemEnabledBackupSets or tsItemDisabledBackupSets is
                            // checked, the row is removed in place, by the index of the first
                            // selected item, instead of reloading the list.
                            if (this.tsItemEnabledBackupSets.Checked || this.tsItemDisabledBackupSets.Checked)
                                this.lvBackupSet.Items.RemoveAt(this.lvBackupSet.SelectedItems[0].Index);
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
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// With a selection, History opens for that set's ID and name; without one, it is built
        /// only with ActionType.Backup.
        /// </summary>
        private void cmnuBackupHistory_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvBackupSet.SelectedItems.Count > 0)
                {
                    var itemSelected = this.lvBackupSet.SelectedItems[0];
                    var eBackupSetSelected = (EBackupSet)itemSelected.Tag;
                    this.ShowForm<History>(new History(ActionType.Backup, eBackupSetSelected.ID, eBackupSetSelected.Name), true);
                }
                else
                    this.ShowForm<History>(new History(ActionType.Backup), true);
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
        }

        /// <summary>
        /// Imports a backup set from a file the user picks and saves it, asking what to do when its
        /// name is already in use.
        /// </summary>
        private void cmnuImportBackup_Click(object sender, EventArgs e)
        {
            EBackupSet eBackupSet = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var filePath = string.Empty;
                openFileDialog1.Title = Resources.TitleImportBackupSet;
                // Clearing FileName keeps the previous pick from being offered again; a cancelled
                // dialog leaves filePath empty and skips the import.
                openFileDialog1.FileName = "";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    filePath = openFileDialog1.FileName;
                }
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    using (var service = new Zalviria.BAR.Console.BAL.BackupSet())
                    {
                        eBackupSet = service.ImportBackupSet(filePath);

                        var description = eBackupSet.Name;
                        // The name is passed in lowercase, and the lookup in the No branch matches
                        // with OrdinalIgnoreCase, so "Daily" and "daily" find the same existing
                        // set there.
                        if (service.IsDescriptionExist(description.ToLower()))
                        {
                            DialogResult answer = this.ShowQuestion(string.Format(Resources.WarningDescExist, description) + "\n "
                                + Resources.WarningOverWriteSet);
                            // Yes saves the object as ImportBackupSet returned it, with its ID
                            // unchanged, so what Save does with that ID decides whether a stored
                            // set is replaced.
                            if (answer == DialogResult.Yes)
                            {
                                service.Save(eBackupSet);
                            }
                            else
                            {
                                // No keeps both sets. First finds the existing set with the same
                                // name, ignoring case, and its ID feeds GetNewDescription. The
                                // reset ID and new CreationDate make the import a separate set, as
                                // in the copy handler. If no name matches, First throws
                                // InvalidOperationException into the general catch.
                                eBackupSet.Name = service.GetNewDescription(service.ListBackupSet().First(t => t.Name.Equals(description, StringComparison.OrdinalIgnoreCase)).ID);
                                eBackupSet.CreationDate = DateTime.Now;
                                eBackupSet.ID = 0;
                                var iNewId = service.Save(eBackupSet);
                            }
                        }
                        else
                        {
                            // A name not yet in use is saved with ID 0, the same value the add and
                            // copy paths use; CreationDate keeps its imported value here.
                            eBackupSet.ID = 0;
                            var iNewId = service.Save(eBackupSet);
                        }
                        // Runs after every import branch, while the service is still open.
                        ListBackupSet();
                    }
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
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes the selected set to a .bkp file through ExportBackupSet and reports success by
        /// the set's name.
        /// </summary>
        private void cmnuExportBackup_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.lvBackupSet.SelectedItems.Count > 0)
                {
                    var filePath = string.Empty;
                    if (this.lvBackupSet.SelectedItems[0].Tag != null)
                    {
                        var itemSelected = this.lvBackupSet.SelectedItems[0];
                        var eBackupSet = (EBackupSet)itemSelected.Tag;

                        saveFileDialog1.Title = Resources.TitleExportBackupSet;
                        // With AddExtension and DefaultExt set, a name typed without an extension
                        // gets ".bkp" appended, so "weekly" is saved as "weekly.bkp".
                        saveFileDialog1.AddExtension = true;
                        saveFileDialog1.Filter = "Backup File (*.bkp)|*.bkp";
                        saveFileDialog1.DefaultExt = "bkp";
                        saveFileDialog1.SupportMultiDottedExtensions = false;
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            filePath = saveFileDialog1.FileName;
                        }
                        // Cancelling the dialog leaves filePath empty, so nothing is written and
                        // no message is shown.
                        if (!string.IsNullOrWhiteSpace(filePath))
                        {
                            using (var service = new Zalviria.BAR.Console.BAL.BackupSet())
                            {
                                service.ExportBackupSet(eBackupSet, filePath);
                            }
                            // The success message appears only if ExportBackupSet returned without
                            // throwing; an exception skips it and goes to the catch blocks.
                            base.ShowInformation(string.Format(Resources.InformationBackupSetExportedSuccessfully, eBackupSet.Name));
                        }
                    }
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

        #endregion BackupSet

        #region Dashboard

        #region Queue Task Viewer

        /// <summary>
        /// Reloads the queue grid through RefreshQueue with a null argument.
        /// </summary>
        private void cmnuQueueRefreshBackupSets_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshQueue(null);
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
        }

        /// <summary>
        /// Cancels the queued backup for the selected grid row after a Yes/No warning.
        /// </summary>
        private void cmnuQueueCancelBackupSets_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.dgvQueuedBackupSet.SelectedRows.Count <= 0) return;
                // The name cell is used twice: its Value is the text shown in the warning, and its
                // Tag holds the backup set ID.
                var sStatus = (string)this.dgvQueuedBackupSet.SelectedRows[0].Cells[this.clmnNameInProgressBackup.Name].Value;
                // The Tag must hold a boxed long; a null Tag or a Tag of another type makes this
                // unboxing cast throw, and the exception lands in the general catch.
                var iBackupSetID = (long)this.dgvQueuedBackupSet.SelectedRows[0].Cells[this.clmnNameInProgressBackup.Name].Tag;
                var msgCancel = string.Format(Resources.WarningToCancelQueue, sStatus);
                // MessageBox.Show is called directly here rather than ShowQuestion, with the
                // application title and a warning icon.
                var result = MessageBox.Show(msgCancel, Resources.ApplicationTitle,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    using (var service = new Zalviria.BAR.Console.BAL.QueueDetail())
                    {
                        // Cancel receives ActionType.Backup with the ID, and the queue grid is
                        // reloaded only after a Yes answer.
                        service.Cancel(ActionType.Backup, iBackupSetID);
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

        #endregion

        #region Backup History

        /// <summary>
        /// Reloads the dashboard history grids with HistoryRefresh.BackupSet and a null first
        /// argument.
        /// </summary>
        private void cmnuHistroyRefreshBackupSets_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshHistory(null, HistoryRefresh.BackupSet);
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
        }

        /// <summary>
        /// The failed, partial and succeeded grids share one pattern: the name column's Value gives
        /// the title, its Tag gives the set ID, and History opens for that set. When no row is
        /// selected, the handler returns before any cast.
        /// </summary>
        private void dgvFailedBackupSet_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.dgvFailedBackupSet.SelectedRow == null) return;
                var row = this.dgvFailedBackupSet.SelectedRow;
                var value = row.Cells[this.clmnNameFailedBackup.Name].Value as string;
                // As in the queue grid, the Tag must be a boxed long, or the cast throws into the
                // general catch.
                var id = (long)row.Cells[clmnNameFailedBackup.Name].Tag;
                this.ShowForm<History>(new History(ActionType.Backup, id, value), true);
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
        }

        /// <summary>
        /// Same flow as the failed grid handler, reading the partial grid's name column.
        /// </summary>
        private void dgvPartialBackupSet_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.dgvPartialBackupSet.SelectedRow == null) return;
                var row = this.dgvPartialBackupSet.SelectedRow;
                var value = row.Cells[this.clmnNamePartialBackup.Name].Value as string;
                var id = (long)row.Cells[clmnNamePartialBackup.Name].Tag;
                this.ShowForm<History>(new History(ActionType.Backup, id, value), true);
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
        }

        /// <summary>
        /// Same flow as the failed grid handler, reading the succeeded grid's name column.
        /// </summary>
        private void dgvSucceededBackupSet_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.dgvSucceededBackupSet.SelectedRow == null) return;
                var row = this.dgvSucceededBackupSet.SelectedRow;
                var value = row.Cells[this.clmnNameSucceededBackup.Name].Value as string;
                var id = (long)row.Cells[clmnNameSucceededBackup.Name].Tag;
                this.ShowForm<History>(new History(ActionType.Backup, id, value), true);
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
        }

        #endregion

        #endregion

        #region RestoreSet

        /// <summary>
        /// Mirrors cmnuBackupSet_Opening for restore sets, except that no checkmark is copied to
        /// cmnuEnabledRestore.
        /// </summary>
        private void cmnuRestoreSet_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.lvRestoreSet.SelectedItems.Count <= 0)
                {
                    this.cmnuEditRestore.Enabled = false;
                    this.cmnuDeleteRestore.Enabled = false;
                    this.cmnuTriggerRestore.Enabled = false;
                    this.cmnuCreateCopyRestore.Enabled = false;
                    this.cmnuEnabledRestore.Enabled = false;
                    this.cmnuExportRestore.Enabled = false;
                }
                else
                {
                    this.cmnuEditRestore.Enabled = true;
                    this.cmnuDeleteRestore.Enabled = true;
                    this.cmnuTriggerRestore.Enabled = true;
                    this.cmnuCreateCopyRestore.Enabled = true;
                    this.cmnuEnabledRestore.Enabled = true;
                    this.cmnuExportRestore.Enabled = true;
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
        }

        /// <summary>
        /// Opens an empty RestoreSet editor with ID 0 and wires its DataChanged event to reload the
        /// restore list.
        /// </summary>
        private void cmnuAddRestore_Click(object sender, EventArgs e)
        {
            try
            {
                var restoreSetForm = new RestoreSet(0);
                restoreSetForm.DataChanged += restoreSet_DataChanged;
                restoreSetForm.Show(this);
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
        }

        /// <summary>
        /// Opens the selected ERestoreSet by ID in a modeless editor owned by this form; with no
        /// selection, it returns before touching SelectedItems[0].
        /// </summary>
        private void lvRestoreSet_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.lvRestoreSet.SelectedItems.Count <= 0) return;
                var restoreSet = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                var restoreSetForm = new RestoreSet(restoreSet.ID);
                restoreSetForm.DataChanged += restoreSet_DataChanged;
                restoreSetForm.Show(this);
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
        }

        /// <summary>
        /// Shared reload for every RestoreSet editor opened here; like backupSet_DataChanged, it
        /// sets DataUpdated and has only the general catch.
        /// </summary>
        private void restoreSet_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.DataUpdated = true;
                ListRestoreSet();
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

        /// <summary>
        /// Same flow as lvRestoreSet_DoubleClick, reached from the context menu.
        /// </summary>
        private void cmnuEditRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lvRestoreSet.SelectedItems.Count <= 0) return;
                var restoreSet = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                var restoreSetForm = new RestoreSet(restoreSet.ID);
                restoreSetForm.DataChanged += restoreSet_DataChanged;
                restoreSetForm.Show(this);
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
        }

        /// <summary>
        /// Enter opens the selected restore set as a double-click does, and Delete passes control
        /// to DeleteRestoreSet; the two keys are tested in separate if statements.
        /// </summary>
        private void lvRestoreSet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return && this.lvRestoreSet.SelectedItems.Count > 0)
                {
                    var restoreSet = (ERestoreSet)this.lvRestoreSet.SelectedItems[0].Tag;
                    var restoreSetForm = new RestoreSet(restoreSet.ID);
                    restoreSetForm.DataChanged += restoreSet_DataChanged;
                    restoreSetForm.Show(this);
                }
                if (e.KeyCode == Keys.Delete)
                    DeleteRestoreSet();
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
        }

        /// <summary>
        /// Reloads the restore list only when DeleteRestoreSet returns true; a false result leaves
        /// the rows as they are.
        /// </summary>
        private void cmnuDeleteRestore_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (DeleteRestoreSet())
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
        #endregion
    }
}
