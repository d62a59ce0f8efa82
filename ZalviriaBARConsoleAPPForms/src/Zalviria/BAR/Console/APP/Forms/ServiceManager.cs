/*
 * Fills a list with one row per service taken from the cache and updates each row's Status column.
 * Start, stop, restart and diagnose all go through RunCommand, which sets the wait cursor and
 * reports errors, and then RunOnTargets. RunOnTargets picks the checked rows, or else the selected
 * one, writes a pending text, runs the ServiceUtility call by the row's Name and finally reads the
 * status again with CheckServiceStatus. Pauses and DoEvents calls between steps let each status
 * change show before the next step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Lists the back end's services (Cache.Instance.Services) and diagnoses, starts, stops and
    /// restarts them through the Windows service manager.
    /// </summary>
    internal partial class ServiceManager : FormBase
    {
        #region Members

        /// <summary>
        /// Text for the Type column of every row.
        /// </summary>
        private const string SERVICE_TYPE_DATA = "Data Service";
        /// <summary>
        /// Pending texts are shown while a command runs on a row; the three below are final
        /// results.
        /// </summary>
        private const string STATUS_CHECKING = "Checking...";
        private const string STATUS_STARTING = "Starting...";
        private const string STATUS_STOPING = "Stoping...";
        private const string STATUS_RESTARTING = "Restarting...";
        private const string STATUS_UP = "Up";
        private const string STATUS_DOWN = "Down";
        private const string STATUS_NF = "Not Found";

        #endregion

        #region Constructors

        public ServiceManager()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Up only when the service runs; a service the service manager does not know shows Not
        /// Found.
        /// </summary>
        private void CheckServiceStatus(ListViewItem item)
        {
            try
            {
                string status = ServiceUtility.ServiceStatus(item.Name);
                // The status was read before this pause, so the value shown is the one from before
                // the wait.
                System.Threading.Thread.Sleep(1000);
                // Any text other than "Started" shows Down.
                item.SubItems[2].Text = status.Equals("Started") ? STATUS_UP : STATUS_DOWN;
                Application.DoEvents();
            }
            catch
            {
                // Any exception from the status query ends here, not only one for an unknown
                // service.
                item.SubItems[2].Text = STATUS_NF;
            }
        }

        /// <summary>
        /// One row per service: Name holds the service name the handlers pass to ServiceUtility, and
        /// the sub-items are Url, Status and Type, so the status is always SubItems[2].
        /// </summary>
        private void LoadData()
        {
            // Clearing first means a refresh does not duplicate rows.
            lvServices.Items.Clear();
            string machineName = Environment.MachineName;

            foreach (var service in Cache.Instance.Services)
            {
                // Items.Add makes the key SubItems[0], so the three entries added below become
                // indices 1 to 3.
                var item = lvServices.Items.Add(service.Key);
                item.Name = service.Key;
                item.Group = lvServices.Groups["lvgWcf"];
                item.SubItems.AddRange(new string[]{
                    string.Format(service.Value, machineName),
                    string.Empty,
                    SERVICE_TYPE_DATA
                });
            }
        }

        /// <summary>
        /// Checked rows, or else the selected row; null when there is neither.
        /// </summary>
        private IList<ListViewItem> TargetItems()
        {
            IList<ListViewItem> items = new List<ListViewItem>();
            // Checked rows take precedence; the selection is ignored while any row is checked.
            if (lvServices.CheckedItems.Count > 0)
            {
                foreach (ListViewItem item in lvServices.CheckedItems) items.Add(item);
            }
            else if (lvServices.SelectedItem != null)
            {
                items.Add(lvServices.SelectedItem);
            }
            // Returns null rather than an empty list, which RunOnTargets tests to do nothing.
            return items.Count > 0 ? items : null;
        }

        /// <summary>
        /// Shows the pending text on each target row, runs the action on its service and shows the
        /// resulting status; a failing action shows Not Found and the next row is still processed.
        /// </summary>
        private void RunOnTargets(string pendingText, Action<string> action)
        {
            IList<ListViewItem> items = TargetItems();
            if (items == null) return;

            foreach (var item in items)
            {
                // Selecting each row in turn marks which one is being worked on.
                item.Selected = true;
                item.SubItems[2].Text = pendingText;
                // Lets the list repaint the pending text before the thread sleeps.
                Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
                try
                {
                    // A null action, as used by Diagnose, only reads the status.
                    if (action != null)
                    {
                        action(item.Name);
                        // Waits after the action before the status is read again.
                        System.Threading.Thread.Sleep(1000);
                    }
                    CheckServiceStatus(item);
                }
                catch
                {
                    item.SubItems[2].Text = STATUS_NF;
                }
            }
        }

        private void RunCommand(string pendingText, Action<string> action)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // RunOnTargets catches errors per row, so these handlers see only failures outside
                // that loop, such as in TargetItems.
                RunOnTargets(pendingText, action);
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
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Event Handlers

        private void ServiceManager_Shown(object sender, EventArgs e)
        {
            try
            {
                // Status cells start empty until a command or Diagnose fills them.
                LoadData();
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

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the Windows Services console.
                System.Diagnostics.Process.Start("services.msc");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void btnDiagnose_Click(object sender, EventArgs e)
        {
            // Passing no action checks the status of the target rows without changing them.
            RunCommand(STATUS_CHECKING, null);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void cmnuSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvServices.Items)
            {
                // Checking every row makes the next command act on all services.
                item.Checked = true;
            }
        }

        private void cmnuSelectToggle_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvServices.Items)
            {
                // Inverts each row, so checked rows become unchecked and the rest become checked.
                item.Checked = !item.Checked;
            }
        }

        private void cmnuStartService_Click(object sender, EventArgs e)
        {
            // The lambda receives the row's Name, which LoadData set to the service key.
            RunCommand(STATUS_STARTING, name => ServiceUtility.StartService(name, 10));
        }

        private void cmnuStopService_Click(object sender, EventArgs e)
        {
            RunCommand(STATUS_STOPING, name => ServiceUtility.StopService(name, 10));
        }

        private void cmnuRestartService_Click(object sender, EventArgs e)
        {
            RunCommand(STATUS_RESTARTING, name => ServiceUtility.RestartService(name, 10));
        }

        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Reloading also clears every Status cell back to empty.
                LoadData();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
