/*
 * Handles the user events of the alert composition form, which works as a four-tab wizard:
 * compose, data, trigger and misc. Next and Back move between tabs by index, and a Regular alert
 * sub type skips the data tab. The data grid lets the user tick accounts, and the search box
 * reloads groups or accounts. The scheduler grid is rebuilt for each schedule pattern (daily,
 * weekly, monthly, yearly). Each pattern keeps its own list of ESchedule rows, and a row snapshot
 * is taken when its radio button is cleared, so switching patterns does not lose what was typed.
 * Other handlers open the SMTP and SMS configuration dialogs and save on the last tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
	/// <summary>
	/// Form for displaying the alert detail.
	/// </summary>
	internal partial class ComposeAlert : FormBase
	{
        #region member events
		
		#region [Grid Events]
		
		/// <summary>
		/// Event fires when cell content gets clicked.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void dgvData_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// Only a click on the header of the check box column has a negative row index.
				// Ending the edit commits any pending check box change in the grid before the
				// header action goes on.
				if (e.ColumnIndex == dgvData.Columns[clmnchk.Name].Index && e.RowIndex < 0)
				{
					dgvData.EndEdit();
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				// The exception is logged before the message is shown, so nothing escapes the
				// event handler to the message loop. The same pair of catches recurs in the
				// handlers below.
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		/// <summary>
		/// Event fires when cell gets clicked.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void  dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// Header clicks (row index -1) are ignored so that only data rows toggle.
				if (e.RowIndex >= 0)
				{
					// Column 0 is toggled by hand here rather than by the grid's own check box
					// editing. This way the new state is known at once and can be passed on.
					if (e.ColumnIndex == 0)
					{
						var cell = dgvData[e.ColumnIndex, e.RowIndex];
						// A cell with no value yet counts as unchecked. The first click on a fresh
						// row turns it from null to false and then to true.
						if(cell.Value == null)
							cell.Value = false;
						cell.Value = !((bool)cell.Value);

						bool isChecked = (bool)cell.Value;
						// The code column must hold a boxed long; the cast fails for any other
						// type, and the failure is caught below. The code and the new checked
						// state are handed to SelectAccount, so the selection follows each toggle.
						long code = (long)dgvData[clmnCode.Index, e.RowIndex].Value;
						SelectAccount(code, isChecked);
					}
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		#endregion

		#region [Controls]

		/// <summary>
		/// Event fires when a key is pressed.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void txtSearch_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Return is the search trigger. Typing alone does not reload the list; only
				// clearing the box does (see TextChanged).
				if (e.KeyCode == Keys.Return)
				{
					// Loading needs both a data configuration and a company. Without either, the
					// key press does nothing.
					if (cmbDataConfiguration.SelectedItem == null)
						return;

					if (cmbCompany.SelectedItem == null)
						return;

					// The group radio button chooses the source: groups when it is checked,
					// otherwise accounts or items.
					if (this.rbtnGrpAccount.Checked)
						this.LoadGroups();
					else
						this.LoadAccountOrItem();
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		/// <summary>
		/// Event fires when text in seach gets changed.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void txtSearch_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Only a blank or whitespace-only box causes a reload, which brings back the
				// unfiltered list after a search is cleared. Non-blank text waits for Return.
				// Clearing the box from code, as the tab handlers do, also lands here.
				if (String.IsNullOrWhiteSpace(txtSearch.Text))
				{
					if (cmbDataConfiguration.SelectedItem == null)
						return;

					if (cmbCompany.SelectedItem == null)
						return;

					if (this.rbtnGrpAccount.Checked)
						this.LoadGroups();
					else
						this.LoadAccountOrItem();
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

        /// <summary>
        /// Event fires when time pattern daily is selected.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments</param>
        private void rbtnDaily_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                //grd view setup
                clmnTime1.ReadOnly = false;
                clmnTime2.ReadOnly = false;
                clmnDayCheckBox.Visible = false;
                // A Daily list that already has rows is bound again as it is, so times entered
                // earlier come back when the pattern is chosen again.
                if (Daily != null && Daily.Count > 0)
                {
                    dgvScheduler.DataSource = Daily;
                }
                else
                {

                    // The daily pattern has a single row with an empty first time. The time
                    // columns were made editable above, and the day check box column is hidden
                    // because there is no day to choose.
                    Daily = new List<ESchedule>();
                    Daily.Add(new ESchedule()
                    {
                        Time1 = string.Empty
                    });
                    dgvScheduler.DataSource = Daily;

                }
                //because of panel = false so check box in new state
                dgvScheduler.Rows[0].Cells[0].Selected = false;

                // This branch runs when the Daily button is being cleared. It saves row 0's two
                // time cells into a fresh list, so they can be restored the next time Daily is
                // selected.
                if (!rbtnDaily.Checked)
                {
                    Daily = new List<ESchedule>();
                    Daily.Add(new ESchedule()
                    {
                        Time1 = (dgvScheduler.Rows[0].Cells[clmnTime1.Index].Value as string),
                        Time2 = (dgvScheduler.Rows[0].Cells[clmnTime2.Index].Value as string)
                    });
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when time pattern weekly is selected.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments</param>
        private void rbtnWeekly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The weekly layout shows the day name and its check box. Both time columns start
                // read-only; a row's time cells open only after its day is ticked in
                // dgvScheduler_CellClick.
                clmnDayCheckBox.Visible = true;
                clmnDay.Visible = true;
                clmnTime1.ReadOnly = true;
                clmnTime2.ReadOnly = true;
                // An existing non-empty Weekly list is reused. Otherwise one row per DayOfWeek
                // value is built, seven rows in enum order starting with Sunday.
                if (Weekly != null && Weekly.Count > 0)
                {
                    dgvScheduler.DataSource = Weekly;
                }
                else
                {
                    Weekly = new List<ESchedule>();
                    foreach (DayOfWeek item in Enum.GetValues(typeof(DayOfWeek)))
                    {
                        Weekly.Add(new ESchedule()
                        {
                            WeekDay = item.ToString()
                        });

                    }
                    dgvScheduler.DataSource = Weekly;

                }
                //switching from weekly
                if (!rbtnWeekly.Checked)
                {
                    // When the Weekly button is cleared, every grid row is copied back: ticked
                    // state, both times and the day name. The check box value is cast straight to
                    // bool.
                    Weekly = new List<ESchedule>();
                    foreach (DataGridViewRow item in dgvScheduler.Rows)
                    {
                        Weekly.Add(new ESchedule()
                        {
                            IsSelected = (bool)item.Cells[clmnDayCheckBox.Index].Value,
                            Time1 = item.Cells[clmnTime1.Index].Value as string,
                            Time2 = item.Cells[clmnTime2.Index].Value as string,
                            WeekDay = item.Cells[clmnDay.Index].Value as string

                        });
                    }
                    // The day column is hidden only when leaving weekly, so the next pattern does
                    // not show it.
                    clmnDay.Visible = false;

                }
                // This is called on both the select and the clear path, after the rows are bound
                // or saved.
                CheckReadOnlyColumn();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when time pattern monthly is selected.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments</param>
        private void rbtnMonthly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The monthly layout mirrors the weekly one. The day-of-month column replaces the
                // weekday column, and times stay read-only until a row is ticked.
                clmnDayCheckBox.Visible = true;
                clmnMonthDate.Visible = true;
                clmnTime1.ReadOnly = true;
                clmnTime2.ReadOnly = true;
                if (Monthly != null && Monthly.Count > 0)
                {
                    dgvScheduler.DataSource = Monthly;
                }
                else
                {
                    Monthly = new List<ESchedule>();
                    // One row is built for every possible day of a month, 1 to 31. A list built
                    // once is reused, so later months keep that count.
                    var days = 31;
                    for (int i = 1; i <= days; i++)
                    {
                        Monthly.Add(new ESchedule()
                        {
                            MonthDate = i.ToString(),
                        });

                    }
                    dgvScheduler.DataSource = Monthly;

                }
                //switching from monthly
                if (!rbtnMonthly.Checked)
                {
                    // When the Monthly button is cleared, the ticked state, times and day-of-month
                    // of each of the rows are copied into a new list. The day-of-month column is
                    // then hidden.
                    Monthly = new List<ESchedule>();
                    foreach (DataGridViewRow item in dgvScheduler.Rows)
                    {
                        Monthly.Add(new ESchedule()
                        {
                            IsSelected = (bool)item.Cells[clmnDayCheckBox.Index].Value,
                            Time1 = item.Cells[clmnTime1.Index].Value as string,
                            Time2 = item.Cells[clmnTime2.Index].Value as string,
                            MonthDate = item.Cells[clmnMonthDate.Index].Value as string

                        });
                    }
                    clmnMonthDate.Visible = false;

                }
                CheckReadOnlyColumn();
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when time pattern manual or automatic is selected.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments</param>
        private void rbtnAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The same handler serves both the automatic and the manual buttons. The schedule
                // pattern panel is hidden only while manual is checked, so automatic shows it.
                pnlSchedulePattern.Visible = !rbtnManual.Checked;
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when time pattern yearly is selected.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments</param>
        private void rbtnYearly_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Yearly works differently from the other patterns. Rows are free-form: the user
                // adds them and picks a month and a day from combo box columns for each.
                if (rbtnYearly.Checked)
                {
                    // The grid is unbound first, so the old pattern's rows go away before the
                    // columns are reconfigured.
                    dgvScheduler.DataSource = null;
                    clmnTime1.ReadOnly = false;
                    clmnTime2.ReadOnly = false;
                    comboBoxclmnMonth.Visible = true;
                    comboBoxclmnDay.Visible = true;
                    clmnDayCheckBox.Visible = false;

                    //columnMonth
                    var category = DateTimeFormatInfo.CurrentInfo.MonthNames.ToList();
                    // MonthNames has a thirteenth slot for calendars with thirteen months.
                    // Removing index 12 leaves the twelve month names in the current culture.
                    if (category.Count > 12)
                    {
                        category.RemoveAt(12);
                    }
                    comboBoxclmnMonth.DataSource = category;
                    //columnDay
                    category = new List<string>();
                    // Every date from 1 to 31 is offered for each month, whatever the month.
                    for (var i = 1; i <= 31; i++)
                    {
                        category.Add(i.ToString());
                    }
                    comboBoxclmnDay.DataSource = category;
                    // This lets the grid show its trailing new-row line, so the user can add
                    // yearly entries.
                    dgvScheduler.AllowUserToAddRows = true;
                    //bind
                    if (Yearly != null && Yearly.Count > 0)
                    {
                        // A BindingSource supports adding new items over a plain list, so the
                        // new-row line can append ESchedule items to Yearly. When Yearly is empty,
                        // the grid stays unbound and rows are typed in directly.
                        dgvScheduler.DataSource = new BindingSource(Yearly, null);
                    }
                }
                else
                {
                    // This is the clear path, taken when yearly is being left. Each filled row is
                    // rebuilt as an ESchedule; null cells become empty strings and the weekday is
                    // always empty.
                    Yearly = new List<ESchedule>();
                    foreach (DataGridViewRow item in dgvScheduler.Rows)
                    {
                        // The last row is the grid's placeholder for a new row, so it is skipped.
                        // For example, with three entered rows the grid has four, and indexes 0 to
                        // 2 are saved while index 3 is skipped.
                        if (item.Index == dgvScheduler.Rows.Count - 1)
                            continue;

                        Yearly.Add(new ESchedule()
                        {
                            WeekDay = string.Empty,
                            Month = item.Cells[comboBoxclmnMonth.Name].Value == null ? string.Empty : item.Cells[comboBoxclmnMonth.Name].Value.ToString(),
                            MonthDate = item.Cells[comboBoxclmnDay.Name].Value == null ? string.Empty : item.Cells[comboBoxclmnDay.Name].Value.ToString(),
                            Time1 = item.Cells[clmnTime1.Name].Value == null ? string.Empty : item.Cells[clmnTime1.Name].Value.ToString(),
                            Time2 = item.Cells[clmnTime2.Name].Value == null ? string.Empty : item.Cells[clmnTime2.Name].Value.ToString()
                        });
                    }

                    // The yearly-only columns are hidden again and row adding is turned off, so
                    // the other patterns keep their fixed row sets.
                    comboBoxclmnMonth.Visible = false;
                    comboBoxclmnDay.Visible = false;
                    dgvScheduler.AllowUserToAddRows = false;
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when smtp configuration button gets clicked.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments/</param>
        private void btnSmtpConfiguration_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal and disposed on close. Its DataChanged event lets this form
                // react to edits made inside it.
                using (SmtpGroupManager form = new SmtpGroupManager())
                {
                    form.DataChanged += new DataChangedEventHandler(this.SmtpGroupManager_DataChanged);
                    form.ShowDialog();
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        /// <summary>
        /// Event fires when only numbers is allowed in cell (:and num works).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void NumericCheck(object sender, KeyPressEventArgs e)
        {

            // Only the text box editing control of the time columns is expected as the sender.
            DataGridViewTextBoxEditingControl control = sender as DataGridViewTextBoxEditingControl;
            // A colon is accepted once: it is rejected when the text already holds one. For
            // example, with "12:3" typed, another ':' is blocked. Otherwise only digits and
            // control keys such as Backspace get through. A colon from any other sender falls to
            // the else branch and is rejected.
            if (control != null && e.KeyChar == ':')
            {
                e.Handled = control.Text.Contains(e.KeyChar);
            }
            else
                //allow only control chars and digits
                e.Handled = !(char.IsControl(e.KeyChar)
                    || (char.IsDigit(e.KeyChar)));
        }
		#endregion

        #region [Scheduler Grid Events]

		/// <summary>
		/// Event fires when user clicks on grid view cell.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void dgvScheduler_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// This works like the data grid's toggle: column 0 is flipped by hand, and null is
				// read as false.
				if (e.RowIndex >= 0)
				{
					if (e.ColumnIndex == 0)
					{
						var cell = dgvScheduler[e.ColumnIndex, e.RowIndex];
						if(cell.Value == null)
							cell.Value = false;
						cell.Value = !((bool)cell.Value);

						bool isChecked = (bool)cell.Value;
						// Ticking a row unlocks its two time cells, so times can be entered only
						// for chosen days or dates.
						if (isChecked)
						{
							dgvScheduler[clmnTime1.Index, e.RowIndex].ReadOnly = false;
							dgvScheduler[clmnTime2.Index, e.RowIndex].ReadOnly = false;

						}
						else
						{

							// Unticking locks the times again and clears them, so a deselected row
							// carries no time into the saved snapshot.
							dgvScheduler[clmnTime1.Index, e.RowIndex].ReadOnly = true;
							dgvScheduler[clmnTime2.Index, e.RowIndex].ReadOnly = true;
							dgvScheduler[clmnTime1.Index, e.RowIndex].Value = null;
							dgvScheduler[clmnTime2.Index, e.RowIndex].Value = null;
						}
					
					}
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		/// <summary>
		/// Event fires when user clicks on grid view cell.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void dgvScheduler_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// This applies only to the two time columns. Other cells are left as the user
				// typed them.
				if (e.ColumnIndex == clmnTime1.Index || e.ColumnIndex == clmnTime2.Index)
				{

					// Values without a colon, or with an empty hour or minute, are left unchanged.
					if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value != null)
					{

						if (dgvScheduler[e.ColumnIndex, e.RowIndex].Value.ToString().Contains(':'))
						{
							string cs = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

							var str = cs.Split(new char[1] { ':' });
							// The split uses only parts 0 and 1, so a value such as "12:30:45" is
							// rewritten as "12:30".
							if (!string.IsNullOrWhiteSpace(str.GetValue(0).ToString()) && !string.IsNullOrWhiteSpace(str.GetValue(1).ToString()))
							{

								// Both parts are taken from the cell again and padded to two
								// characters. For example, "9:5" becomes "09:05", while "10:30" is
								// written back unchanged.
								string hour = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(new char[1] { ':' })[0];
								string minitue = dgvScheduler.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().Split(new char[1] { ':' })[1];
								//hour
								hour = hour.Length == 1 ? '0' + hour : hour;
								minitue = minitue.Length == 1 ? '0' + minitue : minitue;
								// The result is written to the current cell, which is the one
								// whose edit just ended.
								dgvScheduler.CurrentCell.Value = string.Format("{0}:{1}", hour, minitue);

							}

						}
					}
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		/// <summary>
		/// Event fires when error occurs in schedule grid..
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void dgvScheduler_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Handling this event at all stops the grid from showing its default error dialog.
			// Setting Cancel marks the failed operation as cancelled.
			e.Cancel = true;
		}

		/// <summary>
		/// Event fires when user opens combobox or textbox for edit.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void dgvScheduler_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			try
			{
				// Combo box editors (month and day in yearly mode) show at most eight entries
				// before scrolling. IntegralHeight must be off for MaxDropDownItems to set the
				// height.
				ComboBox comboBox = e.Control as ComboBox;
				if (comboBox != null)
				{
					if (comboBox.Items.Count > 0)
					{
						comboBox.IntegralHeight = false;
						comboBox.MaxDropDownItems = 8;
					}
				}

				// The grid reuses its editing control between cells. Removing the handler before
				// adding it stops the key filter from being attached more than once to the same
				// control.
				if (dgvScheduler.CurrentCell.ColumnIndex == clmnTime1.Index || dgvScheduler.CurrentCell.ColumnIndex == clmnTime2.Index)
				{
					// Remove an existing event-handler
					e.Control.KeyPress -= NumericCheckHandler;
					// Add the event handler.
					e.Control.KeyPress += NumericCheckHandler;
				}

           
            }
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}
        #endregion

        #region [Tab Control Events]

		/// <summary>
		/// Event fires when time period for alert is changed.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void cmbTimePeriod_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Only index 0 of the period list allows a custom range. Any other choice turns
				// off both date pickers and their labels.
				if (cmbTimePeriod.SelectedIndex == 0)
				{
					dtpStartDate.Enabled = true;
					dtpEndDate.Enabled = true;
					lblStartDate.Enabled = true;
					lblEnddate.Enabled = true;
				}
				else
				{
					dtpStartDate.Enabled = false;
					dtpEndDate.Enabled = false;
					lblStartDate.Enabled = false;
					lblEnddate.Enabled = false;
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}
   
        /// <summary>
        /// Event fires when smtp configuration link gets clicked.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Event arguments/</param>
        private void linklblFrom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
                // An id of 0 is passed when no SMTP group has been chosen yet. Otherwise the ID
                // comes from the ESmtpGroup kept in the From box's Tag, and the browser can start
                // from that group.
                long id = 0;
                if (txtFrom.Tag != null)
                {
                    id = ((ESmtpGroup)txtFrom.Tag).ID;
                }

                // This uses the same DataChanged callback as the SMTP manager button, so either
                // dialog refreshes this form the same way.
                using (SmtpBrowser form = new SmtpBrowser(id))
				{
					form.DataChanged += new DataChangedEventHandler(this.SmtpGroupManager_DataChanged);
					form.ShowDialog();
				}
			}
			catch (Win.Core.Exceptions.BusinessException bex)
			{
				LogHelper.WriteLog(bex);
				this.ShowError(bex);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				this.ShowError(ex);
			}
		}

		/// <summary>
		/// handles scheduling tab control selection change
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tbScheduling_SelectedIndexChanged(object sender, EventArgs e)
		{
            try
            {
                // Tabs are matched by their page names. This keeps Back and Next in step when the
                // user clicks a tab header directly instead of the buttons.
                if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpCompose"])
                {
                    this.btnBack.Visible = false;
                    this.btnNext.Text = Resources.TitleNext;
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpData"])
                {
                    this.btnBack.Visible = true;
                    this.btnNext.Text = Resources.TitleNext;
                    // Clearing the search raises TextChanged, which reloads the full list when a
                    // data configuration and a company are selected.
                    txtSearch.Text = string.Empty;
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpTrigger"])
                {
                    this.btnBack.Visible = true;
                    this.btnNext.Text = Resources.TitleNext;
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpMisc"])
                {
                    this.btnBack.Visible = true;
                    // On the last tab, the button reads Finish for automatic or manual alerts and
                    // Save otherwise. btnNext_Click uses the same rule.
                    if (this.rbtnAutomatic.Checked || this.rbtnManual.Checked)
                    {
                        this.btnNext.Text = Resources.TitleFinish;
                    }
                    else
                    {
                        this.btnNext.Text = Resources.TitleSave;
                    }
                }

            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
		}

        /// <summary>
        /// Fires when configuration link of message is cliecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linklblMessageFrom_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (SmsConfigurationManager form = new SmsConfigurationManager())
                {
                    // Changes made in the SMS dialog are reported through
                    // SmsConfiguration_DataChanged, not the SMTP callback.
                    form.DataChanged += new DataChangedEventHandler(this.SmsConfiguration_DataChanged);
                    form.ShowDialog();
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

		#endregion

		#region [Button Events]

		/// <summary>
		/// Event fires when alert creation tab is save.
		/// </summary>
		/// <param name="sender">Object which raised this event</param>
		/// <param name="e">Event arguments</param>
		private void btnNext_Click(object sender, EventArgs e)
		{
            try
            {
                // Nothing can go forward without an alert sub type. The user is sent back to tab 0
                // and the combo box gets focus.
                if (cmbAlertSubType.SelectedItem == null)
                {
                    this.ShowInformation(Resources.ValidationAlertTypeNotSpecified);
                    this.tcComposeAlert.SelectTab(0);
                    this.cmbAlertSubType.Focus();
                    return;
                }

                if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpCompose"])
                {
                    // A Regular alert needs no accounts or groups, so the data tab is skipped and
                    // the trigger tab opens directly.
                    if (((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key != AlertSubType.Regular)
                    {
                        this.tcComposeAlert.SelectTab(1);
                    }
                    else
                    {
                        this.tcComposeAlert.SelectTab(2);
                    }
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpData"])
                {
                    // Navigation uses fixed indexes, 0 compose, 1 data, 2 trigger and 3 misc, so
                    // reordering the tab pages would break it. Leaving the data tab clears the
                    // search, which goes through TextChanged as well.
                    this.tcComposeAlert.SelectTab(2);
                    txtSearch.Text = string.Empty;
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpTrigger"])
                {
                    this.tcComposeAlert.SelectTab(3);
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpMisc"])
                {
                    // The caption is set again before saving, in case the misc tab was reached
                    // without the selection handler updating it.
                    if (this.rbtnAutomatic.Checked || this.rbtnManual.Checked)
                    {
                        this.btnNext.Text = Resources.TitleFinish;
                    }
                    else
                    {
                        this.btnNext.Text = Resources.TitleSave;
                    }

                    // Saving happens only from the misc tab; the earlier tabs only move forward.
                    Savedata();
                }

            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (IOException ioex)
            {
                LogHelper.WriteLog(ioex);
                // An IOException during saving is taken to mean the document file is in use. The
                // user gets a message naming DocumentFile instead of the raw exception.
                this.ShowError(string.Format(Resources.WarningDocumentIsBeingUsed, this.DocumentFile, "\n\n"));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            finally
            {
                // The cursor goes back to default on every path, including after a failed save.
                this.Cursor = Cursors.Default;
            }
		}
        #endregion

        /// <summary>
        /// Event fires when user clicks previous button.
        /// </summary>
        /// <param name="sender">Object which raised this event</param>
        /// <param name="e">Evetn arguments</param>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // Selecting tab 0 also raises the tab selection handler, which sets the buttons
                // too. The next check is a separate if, but by then the selected tab is compose,
                // so it does not match.
                if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpData"])
                {
                    this.tcComposeAlert.SelectTab(0);
                    this.btnBack.Visible = false;
                    this.btnNext.Text = Resources.TitleNext;
                }

                // The sub type cast assumes an item is selected. Reaching the trigger tab through
                // Next needs one, but clicking a tab header does not.
                if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpTrigger"])
                {
                    // Going back mirrors going forward: a Regular alert returns past the skipped
                    // data tab to the first tab.
                    if (((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key != AlertSubType.Regular)
                    {
                        this.tcComposeAlert.SelectTab(1);
                    }
                    else
                    {
                        this.tcComposeAlert.SelectTab(0);
                    }

                    this.btnNext.Text = Resources.TitleNext;
                }
                else if (this.tcComposeAlert.SelectedTab == this.tcComposeAlert.TabPages["tpMisc"])
                {
                    // From misc, Back always returns to the trigger tab, and the caption goes back
                    // to Next from Finish or Save.
                    this.tcComposeAlert.SelectTab(2);
                    this.btnNext.Text = Resources.TitleNext;
                }
            }
            catch (Win.Core.Exceptions.BusinessException bex)
            {
                LogHelper.WriteLog(bex);
                this.ShowError(bex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }

        }
        
        #endregion 

        #region [IDisposable Methods]
		
		/// <summary>
		/// Dispose the resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The designer's component container is disposed only on an explicit dispose. The base
			// class then releases the form's own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion
	}
}
