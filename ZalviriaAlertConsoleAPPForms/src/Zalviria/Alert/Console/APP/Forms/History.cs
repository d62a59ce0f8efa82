/*
 * Loads BAL.History rows into a read-only grid for the range set by two date pickers, which start
 * at seven days ago and today. The grid loads on Shown and again on Show. Clear asks for
 * confirmation, empties the history and reloads the grid. Both go through Run, which shows a wait
 * cursor, logs and displays any error, and restores the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Shows the messages the service sent or failed to send between two dates, and clears the
    /// whole history.
    /// </summary>
    internal class History : FormBase
    {
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;
        private GridViewEx dgvHistory;
        private Label lblCount;

        public History()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dtpFrom = new DateTimePicker();
            this.dtpTo = new DateTimePicker();
            this.dgvHistory = new GridViewEx();
            this.lblCount = new Label();
            this.SuspendLayout();
            this.ClientSize = new Size(820, 460);
            this.StartPosition = FormStartPosition.CenterParent;
            this.dtpFrom.Location = new Point(12, 12);
            this.dtpFrom.Value = DateTime.Today.AddDays(-7);
            this.dtpTo.Location = new Point(222, 12);
            this.dtpTo.Value = DateTime.Today;
            Button btnLoad = new Button();
            btnLoad.Text = "Show";
            btnLoad.Location = new Point(432, 10);
            btnLoad.Click += (s, e) => this.Run(this.LoadHistory);
            this.dgvHistory.Location = new Point(12, 44);
            this.dgvHistory.Size = new Size(796, 364);
            this.dgvHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvHistory.AllowUserToAddRows = false;
            this.dgvHistory.ReadOnly = true;
            this.dgvHistory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvHistory.AutoGenerateColumns = false;
            this.dgvHistory.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string column in new string[] { "Date", "Description", "Status", "Recepient", "From", "Error" })
            {
                DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                textColumn.Name = "clmn" + column;
                textColumn.DataPropertyName = column;
                textColumn.HeaderText = column == "Recepient" ? "Recipient" : column;
                this.dgvHistory.Columns.Add(textColumn);
            }
            this.lblCount.Location = new Point(12, 424);
            this.lblCount.AutoSize = true;
            this.lblCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(btnLoad);
            this.Controls.Add(this.dgvHistory);
            this.Controls.Add(this.lblCount);
            FormLayout.AddButton(this, "Clear", 98, 420, (s, e) => this.Clear());
            FormLayout.AddButton(this, "Close", 12, 420, (s, e) => this.Close());
            this.Icon = Resources.App;
            this.Name = "History";
            this.Text = Resources.HistoryTitle;
            this.Shown += (s, e) => this.Run(this.LoadHistory);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void LoadHistory()
        {
            List<EHistory> histories = null;
            // Only the date parts are used: picking day 3 to day 10 requests from midnight of day
            // 3 up to midnight of day 11.
            using (BAL.History business = new BAL.History())
            {
                // The end date is taken up to the end of that day.
                histories = business.List(this.dtpFrom.Value.Date, this.dtpTo.Value.Date.AddDays(1));
            }
            this.dgvHistory.DataSource = new GridViewSortableBindingList<EHistory>(histories);
            this.lblCount.Text = string.Format(Resources.CountText, histories.Count);
        }

        private void Clear()
        {
            if (this.ShowWarningAsQuestion(Resources.WarningToClearHistory) != DialogResult.Yes)
                return;
            this.Run(() =>
            {
                using (BAL.History business = new BAL.History())
                {
                    business.Clear();
                }
                // Marks this form as having changed data; the reload then shows what is left.
                this.DataUpdated = true;
                this.LoadHistory();
            });
        }

        private void Run(Action action)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                action();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
