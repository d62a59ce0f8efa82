/*
 * Lists services in a checkable list view and lets the user diagnose, start, stop or restart them,
 * with progress shown in the Status column (SubItems[2]). LoadData builds the list from Cache,
 * keying each row by the service name in item.Name. The action handlers share one rule for picking
 * targets: the checked rows, or else the single selected row. For each target they write a
 * temporary status, pump messages, call ServiceUtility and end in CheckServiceStatus, which writes
 * Up, Down or Not Found. All work runs on the UI thread, so the window only repaints during
 * Application.DoEvents calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common;
using Zalviria.Alert.Common.Caching;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Extensions;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Form for managing services.
    /// </summary>
    internal partial class ServiceManager : FormBase
    {
        #region Members

        /// <summary>
        /// Written into the fourth sub-item, under the "Connected On" header, which the designer
        /// gives a width of zero.
        /// </summary>
        private const string SERVICE_TYPE_DATA = "Data Service";
        /// <summary>
        /// Texts shown in the Status column, sub-item index 2, which every handler updates by
        /// position.
        /// </summary>
        private const string STATUS_CHECKING = "Checking...";
        private const string STATUS_STARTING = "Starting...";
        private const string STATUS_STOPING = "Stoping...";
        private const string STATUS_RESTARTING = "Restarting...";
        private const string STATUS_UP = "Up";
        private const string STATUS_DOWN = "Down";
        private const string STATUS_NF = "Not Found";
        private const string STATUS_NA = "Not Allowed";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ServiceManager class
        /// </summary>
        public ServiceManager()
        {
            // Builds the controls and wires every event handler below, so it must run before any
            // handler can touch lvServices.
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Asks ServiceUtility for the state of the service named by item.Name and turns it into
        /// one of three texts: Up, Down or Not Found.
        /// </summary>
        private void CheckServiceStatus(ListViewItem item)
        {
            try
            {
                string status = ServiceUtility.ServiceStatus(item.Name);
                // Blocks the UI thread for a full second after the query, which adds to the
                // per-item delay in every calling loop.
                System.Threading.Thread.Sleep(1000);

                // Equals is an ordinal, case-sensitive comparison, so only the exact text
                // "Started" shows Up. A null status throws here and ends in Not Found.
                if (status.Equals("Started"))
                {
                    // If writing Up throws, the code falls back to Down. If that write also
                    // throws, the outer catch writes Not Found.
                    try
                    {
                        item.SubItems[2].Text = STATUS_UP;
                        // Lets the list view repaint the new status before the caller's loop moves
                        // on to the next item.
                        Application.DoEvents();
                    }
                    catch
                    {
                        item.SubItems[2].Text = STATUS_DOWN;
                        Application.DoEvents();
                    }
                }
                else
                {
                    item.SubItems[2].Text = STATUS_DOWN;
                    Application.DoEvents();
                }
            }
            catch
            {
                // No DoEvents follows here, so this text appears at the caller's next DoEvents or
                // when the handler returns.
                item.SubItems[2].Text = STATUS_NF;
            }
        }

        /// <summary>
        /// Rebuilds the list with exactly one row, the data service from Cache. Its Name is the key
        /// that the later service calls use.
        /// </summary>
        private void LoadData()
        {
            // Clearing first keeps Refresh from adding the same row twice. It also drops any
            // earlier status text and check marks.
            lvServices.Items.Clear();
            string machineName = Environment.MachineName;

            var item = lvServices.Items.Add(Cache.Instance.DataServiceText);
            item.Name = Cache.Instance.DataServiceName;
            // The group is looked up by the designer name "lvgWcf". If that name changes, the
            // indexer returns null and the row shows ungrouped.
            item.Group = lvServices.Groups["lvgWcf"];
            // The sub-items follow the column order: index 1 is the URL, with {0} filled by the
            // machine name (format "svc/{0}/data" on PC1 gives "svc/PC1/data"). Index 2 is the
            // status, blank until diagnosed, and index 3 is the type.
            item.SubItems.AddRange(new string[]{
                string.Format (Cache.Instance.DataServiceUrl, machineName),
                string.Empty,
                SERVICE_TYPE_DATA
            });
        }
        #endregion

        #region Event Handlers

        private void ServiceManager_Load(object sender, EventArgs e)
        {
            try
            {
                // Formatting with "{0}" only turns the resource value into the string set as the
                // window title.
                this.Text = string.Format("{0}", Zalviria.Alert.Console.APP.Properties.Resources.ServiceManagerTitle);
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

        private void ServiceManager_Shown(object sender, EventArgs e)
        {
            try
            {
                // Filling the list in Shown rather than Load means the window is already visible
                // while the list is built.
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
                // Starts the Services console through the shell. A failure to launch lands in the
                // general catch and is logged and shown.
                System.Diagnostics.Process.Start("services.msc");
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

        /// <summary>
        /// Checked rows take priority. With none checked, the single selected row is used
        /// (MultiSelect is off). With neither, the handler returns at once, and finally still
        /// resets the cursor.
        /// </summary>
        private void btnDiagnose_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                IList<ListViewItem> items = null;
                if (lvServices.CheckedItems.Count > 0) items = lvServices.CheckedItems.Cast<ListViewItem>().ToList();
                else
                {
                    if (lvServices.SelectedItem == null) return;

                    items = new List<ListViewItem>();
                    items.Add(lvServices.SelectedItem);
                }

                foreach (var item in items)
                {
                    // Selecting each row in turn moves the highlight along with the progress.
                    // HideSelection is off, so the highlight stays visible.
                    item.Selected = true;
                    item.SubItems[2].Text = STATUS_CHECKING;
                    Application.DoEvents();
                    // With this second plus the one inside CheckServiceStatus, three checked rows
                    // take at least six seconds, on top of the service queries.
                    System.Threading.Thread.Sleep(1000);
                    CheckServiceStatus(item);
                }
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
                // Runs on every exit path, including the early return when nothing is checked or
                // selected.
                Cursor = Cursors.Default;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                // btnClose is also the form's CancelButton with DialogResult Cancel, so pressing
                // Escape reaches the same close.
                Close();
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

        /// <summary>
        /// Checking every row makes the next action apply to all rows rather than to the selected
        /// one.
        /// </summary>
        private void cmnuSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in lvServices.Items)
                {
                    item.Checked = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmnuSelectToggle_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in lvServices.Items)
                {
                    // Inverts each row on its own. With the single row LoadData creates, this just
                    // flips its check mark.
                    item.Checked = !item.Checked;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Uses the same target rule as Diagnose. Each row costs at least three seconds: one here,
        /// one after the start call and one in CheckServiceStatus.
        /// </summary>
        private void cmnuStartService_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                IList<ListViewItem> items = null;
                if (lvServices.CheckedItems.Count > 0) items = lvServices.CheckedItems.Cast<ListViewItem>().ToList();
                else
                {
                    if (lvServices.SelectedItem == null) return;

                    items = new List<ListViewItem>();
                    items.Add(lvServices.SelectedItem);
                }

                foreach (var item in items)
                {
                    item.Selected = true;
                    item.SubItems[2].Text = STATUS_STARTING;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        // The service name comes from item.Name as set in LoadData. The second
                        // argument is passed through unchanged.
                        ServiceUtility.StartService(item.Name, 10);
                        System.Threading.Thread.Sleep(1000);
                        CheckServiceStatus(item);
                    }
                    catch
                    {
                        // Catching per row lets the loop go on to the remaining rows. The
                        // exception is neither logged nor shown, and the row reads Not Found.
                        item.SubItems[2].Text = STATUS_NF;
                    }
                }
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

        /// <summary>
        /// Mirrors the start handler but calls StopService and shows the stopping text while it
        /// waits.
        /// </summary>
        private void cmnuStopService_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                IList<ListViewItem> items = null;
                if (lvServices.CheckedItems.Count > 0) items = lvServices.CheckedItems.Cast<ListViewItem>().ToList();
                else
                {
                    if (lvServices.SelectedItem == null) return;

                    items = new List<ListViewItem>();
                    items.Add(lvServices.SelectedItem);
                }

                foreach (var item in items)
                {
                    item.Selected = true;
                    item.SubItems[2].Text = STATUS_STOPING;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        // The final status comes from CheckServiceStatus, so a service that is
                        // stopped as asked reads Down.
                        ServiceUtility.StopService(item.Name, 10);
                        System.Threading.Thread.Sleep(1000);
                        CheckServiceStatus(item);
                    }
                    catch
                    {
                        item.SubItems[2].Text = STATUS_NF;
                    }
                }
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

        /// <summary>
        /// Same flow as start and stop, calling RestartService. The result is checked only once,
        /// two seconds after the call returns.
        /// </summary>
        private void cmnuRestartService_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                IList<ListViewItem> items = null;
                if (lvServices.CheckedItems.Count > 0) items = lvServices.CheckedItems.Cast<ListViewItem>().ToList();
                else
                {
                    if (lvServices.SelectedItem == null) return;

                    items = new List<ListViewItem>();
                    items.Add(lvServices.SelectedItem);
                }

                foreach (var item in items)
                {
                    item.Selected = true;
                    item.SubItems[2].Text = STATUS_RESTARTING;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        ServiceUtility.RestartService(item.Name, 10);
                        System.Threading.Thread.Sleep(1000);
                        CheckServiceStatus(item);
                    }
                    catch
                    {
                        item.SubItems[2].Text = STATUS_NF;
                    }
                }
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

        /// <summary>
        /// Rebuilding through LoadData replaces the row objects, which clears check marks and
        /// status text. The status shows again only after Diagnose.
        /// </summary>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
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
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        #endregion
    }
}
