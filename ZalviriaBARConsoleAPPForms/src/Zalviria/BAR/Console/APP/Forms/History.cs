/*
 * Shows backup or restore run history for a date range in a grid, and can clear that history. The
 * constructor stores the action and the optional set, sets the default range and status choices,
 * and then Load sets the title. LoadHistory picks one of three BAL.History queries from the status
 * filter and the set ID, then rebuilds the grid and the count. Shown, Search and Clear all call it
 * under a wait cursor, and log and show any exception. Clear asks first, removes the action's
 * history, flags the data as updated and reloads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// The run history of backup or restore sets between two dates: of every set, or of the one set
    /// it was opened for, optionally narrowed to one status. Clear removes all history of the
    /// action.
    /// </summary>
    internal partial class History : FormBase
    {
        #region Fields

        /// <summary>
        /// This is a string, not a QueueStatus, so selecting it sends LoadHistory past its status
        /// branch to the set or action query.
        /// </summary>
        private const string STATUS_ALL = "All";

        /// <summary>
        /// Picks the title, the enum types used to read source and destination values, and what
        /// Clear removes.
        /// </summary>
        private readonly ActionType action;

        /// <summary>
        /// 0 lists every set.
        /// </summary>
        private readonly long setID;

        /// <summary>
        /// A null or empty name gives the bare title without the " - name" suffix.
        /// </summary>
        private readonly string setName;

        #endregion

        #region Constructors

        /// <summary>
        /// Set ID 0 and a null name list every set of the action under the plain title.
        /// </summary>
        public History(ActionType action)
            : this(action, 0, null)
        {
        }

        public History(ActionType action, long id, string name)
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();

            this.action = action;
            this.setID = id;
            this.setName = name;

            // The default range runs from one month back to today; opened on 15 March, it shows 15
            // February to 15 March.
            this.dtpFrom.Value = DateTime.Today.AddMonths(-1);
            this.dtpTo.Value = DateTime.Today;

            this.cmbStatus.Items.Add(STATUS_ALL);
            foreach (QueueStatus status in Enum.GetValues(typeof(QueueStatus)))
            {
                this.cmbStatus.Items.Add(status);
            }
            // Index 0 is STATUS_ALL, so the first load never filters by status.
            this.cmbStatus.SelectedIndex = 0;
        }

        #endregion

        #region Methods

        private void SetTitle()
        {
            // Any action other than Backup gets the restore title.
            string title = action == ActionType.Backup ? TITLE_BACKUP : TITLE_RESTORE;
            this.Text = string.IsNullOrEmpty(setName) ? title : string.Format("{0} - {1}", title, setName);
        }

        /// <summary>
        /// A chosen status lists by set (0 = every set) and status; otherwise by set when the window
        /// was opened for one, else by action alone.
        /// </summary>
        private void LoadHistory()
        {
            // A null result is replaced by an empty list below, so the grid is just emptied.
            List<EHistory> histories = null;
            // .Date drops the time of day, so both bounds are midnight of the chosen days.
            DateTime startDate = dtpFrom.Value.Date;
            DateTime endDate = dtpTo.Value.Date;

            using (BAL.History history = new BAL.History())
            {
                if (cmbStatus.SelectedItem is QueueStatus)
                {
                    // The set ID is passed even when it is 0, which means every set.
                    histories = history.ListHistory(setID, action, (QueueStatus)cmbStatus.SelectedItem, startDate, endDate);
                }
                else if (setID > 0)
                {
                    histories = history.ListHistory(setID, true, action, startDate, endDate);
                }
                else
                {
                    histories = history.ListHistory(action, startDate, endDate);
                }
            }

            // Rows are cleared first so that a reload replaces the old rows rather than adding to
            // them.
            dgvHistory.Rows.Clear();
            foreach (EHistory item in histories ?? new List<EHistory>())
            {
                int r = dgvHistory.Rows.Add();
                DataGridViewRow row = dgvHistory.Rows[r];
                row.Cells[clmnName.Index].Value = item.SetName;
                row.Cells[clmnDate.Index].Value = item.Date;
                row.Cells[clmnTrigger.Index].Value = WinUtility.ParseEnum<TriggerType>(item.TriggerType);
                // Both branches are cast to object because they are different enum types. The cell
                // holds whichever enum matches the action.
                row.Cells[clmnSource.Index].Value = action == ActionType.Backup
                    ? (object)WinUtility.ParseEnum<BackupSource>(item.SourceType)
                    : WinUtility.ParseEnum<RestoreSource>(item.SourceType);
                row.Cells[clmnSourceLocation.Index].Value = item.SourceLocation;
                row.Cells[clmnDestination.Index].Value = action == ActionType.Backup
                    ? (object)WinUtility.ParseEnum<BackupDestination>(item.DestinationType)
                    : WinUtility.ParseEnum<RestoreDestination>(item.DestinationType);
                row.Cells[clmnDestinationLocation.Index].Value = item.DestinationLocation;
                row.Cells[clmnStatus.Index].Value = WinUtility.ParseEnum<QueueStatus>(item.Status);
                row.Cells[clmnError.Index].Value = item.Error;
            }

            lblCount.Text = string.Format(COUNT_TEXT, dgvHistory.Rows.Count);
        }

        #endregion

        #region Event Handlers

        private void History_Load(object sender, EventArgs e)
        {
            SetTitle();
        }

        private void History_Shown(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the cursor whether loading succeeds or fails.
                Cursor = Cursors.WaitCursor;
                LoadHistory();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                LoadHistory();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clears the history of every set of this action, once the user agrees.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                string what = action == ActionType.Backup ? "backup" : "restore";
                // Any answer but Yes returns early. The finally block still resets the cursor,
                // which was never changed.
                if (ShowWarningAsQuestion(string.Format(CLEAR_WARNING, what)) != DialogResult.Yes)
                    return;

                Cursor = Cursors.WaitCursor;
                using (BAL.History history = new BAL.History())
                {
                    // Removes the action's history for all sets, ignoring this window's set, dates
                    // and status filter.
                    history.Clear(action);
                }
                // Set only when Clear returns without throwing.
                DataUpdated = true;
                // Reloads with the current filters, so the grid should now show what is left after
                // the clear.
                LoadHistory();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Texts

        private const string TITLE_BACKUP = "Backup History";
        private const string TITLE_RESTORE = "Restore History";
        private const string COUNT_TEXT = "Count: {0}";
        /// <summary>
        /// {0} takes "backup" or "restore" from btnClear_Click.
        /// </summary>
        private const string CLEAR_WARNING = "Do you want to clear the history of every {0} set?\r\nThis cannot be undone.";

        #endregion
    }
}
