/*
 * Drives the ApplicationManager form's lifecycle and main-menu commands. Load sets the title,
 * picks the start tab from the cache and subscribes to the background loader's completion event.
 * Shown then fills the form and starts that worker, so Load must run first. Closing asks for
 * confirmation, and Closed saves preferences and shuts the business layer down. The filter and
 * arrange menu items keep the toolbar items and menu items checked in step for the current tab,
 * then rebuild that tab's list. Every handler catches BusinessException, then any other exception,
 * logs it and shows it, so no handler lets an exception escape.
 */
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.BAR.Console.Common.Utilities;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    partial class ApplicationManager : FormBase
    {
        /// <summary>
        /// Runs before the form is first shown, so the completion handler is attached before
        /// ApplicationManager_Shown calls StartWorker.
        /// </summary>
        private void ApplicationManager_Load(object sender, EventArgs e)
        {
            try
            {
                Text = string.Format("{0}", Resources.ApplicationTitle);
                // The numeric value of the cached StartupPage enum is used directly as the tab
                // index, so the enum's order must match the order of the tab pages.
                tcApplicationManager.SelectedIndex = (Int32)Cache.Instance.StartupPage;
                // The worker is kept in a field so that StartWorker and the completion handler
                // work on the same object.
                loadDataWorker = LoadDataBackgroundProcess.Instance;

                loadDataWorker.RunWorkerCompleted += LoadData_RunWorkerCompleted;
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Runs once the form is first displayed, so loading starts only after the window exists.
        /// The wait cursor covers all of the synchronous loading and is reset in finally even when
        /// a step fails.
        /// </summary>
        private void ApplicationManager_Shown(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                LoadProductInsight();
                LoadConfigurationGuide();
                // Lets the form repaint after the two content loads and before LoadData, which
                // runs on the UI thread and would otherwise leave the window unpainted.
                System.Windows.Forms.Application.DoEvents();
                LoadData();
                // The worker starts only after LoadData has filled the lists and status bar, so
                // its later completion callback sees a populated form.
                StartWorker();
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Any answer other than Yes, including dismissing the dialog, keeps the form open. If
        /// ShowQuestion throws, e.Cancel keeps the value it arrived with.
        /// </summary>
        private void ApplicationManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                DialogResult dlgResult = ShowQuestion(Resources.ApplicationExitWarning);
                switch (dlgResult)
                {
                    case DialogResult.Yes:
                        e.Cancel = false;
                        break;

                    default:
                        e.Cancel = true;
                        break;
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Runs only after FormClosing has let the close go ahead. Preferences are saved before the
        /// business layer is terminated. If any step throws, the later steps are skipped and the
        /// error is shown from a form that is already closed.
        /// </summary>
        private void ApplicationManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                SavePrefrences();
                BAL.ApplicationManager.Terminate();
                // Ends the message loop, so the process exits after this form closes, even if
                // other forms are open.
                System.Windows.Forms.Application.Exit();
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Routes the menu command through the context-menu handler, so the menu and the context
        /// menu add a backup set the same way.
        /// </summary>
        private void mnuNewBackupSet_Click(object sender, EventArgs e)
        {
            try
            {
                cmnuAddBackup_Click(sender, e);
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Same delegation as for backup sets, here to the restore context-menu handler.
        /// </summary>
        private void mnuNewRestoreSet_Click(object sender, EventArgs e)
        {
            try
            {
                cmnuAddRestore_Click(sender, e);
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// The dialog is modal to this form, and using disposes it once it closes.
        /// </summary>
        private void mnuDatabaseSetup_Click(object sender, EventArgs e)
        {
            try
            {
                using (var databaseManager = new DatabaseManager())
                {
                    databaseManager.ShowDialog(this);
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Close raises FormClosing, so exiting from the menu goes through the same Yes/No
        /// confirmation as the window's close button.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Only the currently selected tab is updated. If neither set page is selected, nothing
        /// changes and no list is rebuilt. In each branch, exactly one of Enabled, Disabled and All
        /// ends up checked, both in that tab's toolbar and in the shared menu. For example, on the
        /// restore tab only tsItemEnabledRestoreSets and mnuEnabledSets become checked, and the
        /// backup toolbar items keep their state.
        /// </summary>
        private void mnuEnabledSets_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // The two ifs are independent, but a tab control has one selected tab, so at most
                // one branch runs.
                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    tsItemDisabledBackupSets.Checked = false;
                    tsItemEnabledBackupSets.Checked = true;
                    tsItemAllBackupSets.Checked = false;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = true;
                    mnuAllSets.Checked = false;

                    // The list is rebuilt after the checks change, because the rebuild reads the
                    // current filter when it runs.
                    ListBackupSet();
                }
                if (tcApplicationManager.SelectedTab == tpRestoreSets)
                {
                    tsItemDisabledRestoreSets.Checked = false;
                    tsItemEnabledRestoreSets.Checked = true;
                    tsItemAllRestoreSets.Checked = false;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = true;
                    mnuAllSets.Checked = false;
                    ListRestoreSet();
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mirror of the Enabled handler: only Disabled ends up checked, in the current tab's
        /// toolbar and in the shared menu, and that tab's list is rebuilt.
        /// </summary>
        private void mnuDisabledSets_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    tsItemDisabledBackupSets.Checked = true;
                    tsItemAllBackupSets.Checked = false;
                    tsItemEnabledBackupSets.Checked = false;

                    mnuDisabledSets.Checked = true;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = false;

                    ListBackupSet();
                }
                if (tcApplicationManager.SelectedTab == tpRestoreSets)
                {
                    tsItemDisabledRestoreSets.Checked = true;
                    tsItemEnabledRestoreSets.Checked = false;
                    tsItemAllRestoreSets.Checked = false;

                    mnuDisabledSets.Checked = true;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = false;
                    ListRestoreSet();
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Mirror of the Enabled handler: only All ends up checked, for the current tab, and that
        /// tab's list is rebuilt.
        /// </summary>
        private void mnuAllSets_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    tsItemAllBackupSets.Checked = true;
                    tsItemDisabledBackupSets.Checked = false;
                    tsItemEnabledBackupSets.Checked = false;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = true;

                    ListBackupSet();
                }
                if (tcApplicationManager.SelectedTab == tpRestoreSets)
                {
                    tsItemAllRestoreSets.Checked = true;
                    tsItemDisabledRestoreSets.Checked = false;
                    tsItemEnabledRestoreSets.Checked = false;

                    mnuDisabledSets.Checked = false;
                    mnuEnabledSets.Checked = false;
                    mnuAllSets.Checked = true;

                    ListRestoreSet();
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The list builders sort by name when the tab's by-name toolbar item is checked and by
        /// creation date otherwise. Checking that item here is what changes the order, and the menu
        /// items only mirror it.
        /// </summary>
        private void mnuArrangeByName_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    tsItemByDateBackupSets.Checked = false;
                    tsItemByNameBackupSets.Checked = true;

                    mnuArrangeByDate.Checked = false;
                    mnuArrangeByName.Checked = true;

                    ListBackupSet();
                }

                if (tcApplicationManager.SelectedTab == tpRestoreSets)
                {
                    tsItemByDateRestoreSets.Checked = false;
                    tsItemByNameRestoreSets.Checked = true;

                    mnuArrangeByDate.Checked = false;
                    mnuArrangeByName.Checked = true;

                    ListRestoreSet();
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clearing the by-name toolbar item is what makes the rebuilt list fall back to
        /// creation-date order.
        /// </summary>
        private void mnuArrangeByDate_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    tsItemByDateBackupSets.Checked = true;
                    tsItemByNameBackupSets.Checked = false;

                    mnuArrangeByDate.Checked = true;
                    mnuArrangeByName.Checked = false;

                    ListBackupSet();
                }

                if (tcApplicationManager.SelectedTab == tpRestoreSets)
                {
                    tsItemByDateRestoreSets.Checked = true;
                    tsItemByNameRestoreSets.Checked = false;

                    mnuArrangeByDate.Checked = true;
                    mnuArrangeByName.Checked = false;

                    ListRestoreSet();
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The status strip is shown or hidden to match the menu item's Checked state at the moment
        /// of the click.
        /// </summary>
        private void mnuStatusbar_Click(object sender, EventArgs e)
        {
            try
            {
                statusStripApplication.Visible = mnuStatusbar.Checked;
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Uses the global Cursor.Current rather than the form's Cursor. LoadData runs
        /// synchronously, so the wait cursor stays visible until it returns, and finally restores
        /// it.
        /// </summary>
        private void mnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                // A full reload: status bar, preferences, both lists, queue and history.
                LoadData();
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Any tab other than the backup-set page, including pages that show neither set type,
        /// opens the restore history.
        /// </summary>
        private void mnuHistory_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcApplicationManager.SelectedTab == tpBackupSets)
                {
                    ShowForm(new History(ActionType.Backup), true, false);
                }
                else
                {
                    ShowForm(new History(ActionType.Restore), true, false);
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// The service manager is shown modal to this form and disposed when it closes.
        /// </summary>
        private void mnuServiceManager_Click(object sender, EventArgs e)
        {
            try
            {
                using (var serviceManager = new ServiceManager())
                {
                    serviceManager.ShowDialog(this);
                }
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Shown modal to this form, so this handler returns only after the dialog closes.
        /// </summary>
        private void mnuSmtpConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                var smtpConfigurationManager = new SmtpConfigurationManager();
                smtpConfigurationManager.ShowDialog(this);
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Starting an .msc file by name relies on the shell opening it through its file
        /// association. If the tool cannot be started, the exception is caught by the general
        /// handler below.
        /// </summary>
        private void mnuUserAndGroups_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("lusrmgr.msc");
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Opens the Windows registry editor as a separate process. This form does not wait for it
        /// to close.
        /// </summary>
        private void mnuRegistryEditor_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("regedit.exe");
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Same shell-launch pattern as the other .msc tools. The console is found only if it is
        /// installed on the machine.
        /// </summary>
        private void mnuGroupPolicyEditor_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("gpedit.msc");
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Opens the Windows Event Viewer as a separate process.
        /// </summary>
        private void mnuEventViewer_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("eventvwr.exe");
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }

        /// <summary>
        /// Opens the Windows Services console through the shell, in the same way as the other .msc
        /// tools.
        /// </summary>
        private void mnuServices_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("services.msc");
            }
            catch (BusinessException businessException)
            {
                LogHelper.WriteLog(businessException);
                ShowError(businessException);
            }
            catch (Exception exception)
            {
                LogHelper.WriteLog(exception);
                ShowError(exception);
            }
        }
    }
}
