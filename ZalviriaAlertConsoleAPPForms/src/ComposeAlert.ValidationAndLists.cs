/*
 * Validates the alert composition form, one group of tabs at a time, and fills its drop-down
 * lists. ValidateMisc, ValidateData and ValidateSchedule each check their inputs in a fixed order
 * and stop at the first problem. On a problem they show a warning, switch to the tab that holds
 * the field, focus it where they can, and return false. IsAccountMailExist is a separate check
 * that can stop a save after asking the user. The Load methods bind lists from the business layer.
 * Their key/value items are what the validators later cast SelectedItem back to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase
    {
        /// <summary>
        /// Checks the channel-specific settings first, then the description. The tab switches here
        /// point to tab index 3 for every field they move to. Returns true only when every check
        /// passes.
        /// </summary>
        private bool ValidateMisc()
        {
            // SelectedItem is the KeyValuePair bound by LoadAlerttype, so the cast reads the
            // AlertType key directly.
            if (((KeyValuePair<AlertType, string>)this.cmbAlertType.SelectedItem).Key == AlertType.Email)
            {
                if (string.IsNullOrWhiteSpace(this.txtFrom.Text))
                {
                    ShowWarning(Resources.ValidationSmtpConfigurationIsNotSpecified);
                    this.tcComposeAlert.SelectTab(3);
                    this.txtFrom.Focus();
                    return false;
                }
                // Reply-to is optional, but any non-blank value must pass the email pattern check.
                if (!string.IsNullOrWhiteSpace(this.txtReplyTo.Text))
                {
                    if (!Win.Core.Utilities.RegexUtility.IsValidEmail(this.txtReplyTo.Text))
                    {
                        ShowWarning(Resources.ValidationEmailNotValid);
                        this.tcComposeAlert.SelectTab(3);
                        this.txtReplyTo.Focus();
                        return false;
                    }
                }
            }
            else if (((KeyValuePair<AlertType, string>)this.cmbAlertType.SelectedItem).Key == AlertType.SMS)
            {
                // LoadSmsConfiguration leaves this combo without a data source when no SMS
                // configurations exist, so SelectedItem stays null and SMS alerts are blocked
                // here.
                if (this.cmbSmsConfiguration.SelectedItem == null)
                {
                    ShowWarning(Resources.ValidationSMSConfigurationIsNotSpecified);
                    this.tcComposeAlert.SelectTab(3);
                    this.cmbSmsConfiguration.Focus();
                    return false;
                }
            }
            // A description is required, whatever the alert type.
            if (string.IsNullOrWhiteSpace(this.txtDescription.Text))
            {
                ShowWarning(Resources.ValidationDescIsNotSpecified);
                this.tcComposeAlert.SelectTab(3);
                this.txtDescription.Focus();
                return false;
            }
            else
            {
                // The manager is created only for the uniqueness lookups below and is disposed as
                // soon as they finish.
                using (BAL.AlertManager alertManager = new BAL.AlertManager())
                {
                    // The trimmed text is lower-cased before each lookup, so "Daily Sales " and
                    // "daily sales" count as the same description.
                    string newDesc = this.txtDescription.Text.Trim();

                    // A new alert must use a description that no stored alert already has.
                    if (!EditMode)
                    {
                        if (alertManager.IsDescriptionExist(newDesc.ToLower()))
                        {
                            ShowWarning(string.Format(Resources.WarningDescExist, newDesc));
                            this.txtDescription.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        // In edit mode the stored Description is the value the alert was opened
                        // with. When it is null, no uniqueness check runs at all.
                        if (Description != null)
                        {
                            // For a draft, the lookup runs even when the description is unchanged.
                            if (this.isDraft)
                            {
                                if (alertManager.IsDescriptionExist(newDesc.ToLower()))
                                {
                                    ShowWarning(string.Format(Resources.WarningDescExist, newDesc));
                                    this.txtDescription.Focus();
                                    return false;
                                }
                            }

                            // The comparison ignores case and surrounding spaces. Renaming "Stock"
                            // to "STOCK " is treated as unchanged and skips the lookup.
                            if (!this.txtDescription.Text.Trim().ToLower().Equals(this.Description.ToLower()))
                            {
                                if (alertManager.IsDescriptionExist(newDesc.ToLower()))
                                {
                                    ShowWarning(string.Format(Resources.WarningDescExist, newDesc));
                                    this.txtDescription.Focus();
                                    return false;
                                }
                                // The accepted new description is stored back, so the next
                                // validation compares against it rather than the original value.
                                this.Description = this.txtDescription.Text.Trim();
                            }
                        }
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Checks the data-source tab. Every check is skipped while pnlData is disabled, and the
        /// method then returns true. Most failures move to tab 1; only the sub-type check moves to
        /// tab 0.
        /// </summary>
        private bool ValidateData()
        {
            try
            {
                // With the panel disabled, none of the data fields are required.
                if (this.pnlData.Enabled)
                {
                    // LoadDataConfiguration puts a blank entry with Desc "" at index 0 and selects
                    // it. Leaving that entry selected gives empty Text, so it is rejected here
                    // even though SelectedItem is not null.
                    if (this.cmbDataConfiguration.SelectedItem == null || string.IsNullOrEmpty(this.cmbDataConfiguration.Text))
                    {
                        ShowWarning(Resources.ValidationDataConfigIsNotSpecified);
                        this.tcComposeAlert.SelectTab(1);
                        this.cmbDataConfiguration.Focus();
                        return false;
                    }

                    // A company must be chosen before any subtype-specific checks run.
                    if (this.cmbCompany.SelectedItem == null)
                    {
                        ShowWarning(Resources.ValidationCompanyIsNotSpecified);
                        this.tcComposeAlert.SelectTab(1);
                        this.cmbCompany.Focus();
                        return false;
                    }

                    // The sub-type lives on tab 0, so this failure moves there instead of tab 1.
                    if (this.cmbAlertSubType.SelectedItem == null)
                    {
                        ShowWarning(Resources.ValidationAlertSubTypeIsNotSpecified);
                        this.tcComposeAlert.SelectTab(0);
                        this.cmbAlertSubType.Focus();
                        return false;
                    }
                    else
                    {
                        // This cast matches the KeyValuePair items bound by LoadAlertSubtype.
                        AlertSubType alertSubType = ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key;
                        // These nine sub-types all work on a chosen set of accounts or items. Only
                        // they need the All/Group choice and at least one ticked row in dgvData.
                        if (alertSubType == AlertSubType.PDC_Reminder
                            || alertSubType == AlertSubType.Payment_Reminder
                            || alertSubType == AlertSubType.Sales_Analysis
                            || alertSubType == AlertSubType.Stock_Status
                            || alertSubType == AlertSubType.Payment_Reminder_Group_Wise
                            || alertSubType == AlertSubType.PDC_Reminder_Group_Wise
                            || alertSubType == AlertSubType.Account_Ledger
                            || alertSubType == AlertSubType.Service_Reminder
                            || alertSubType == AlertSubType.Amount_Receivable)
                        {
                            // One of the two scope radio buttons must be checked. Otherwise the
                            // user gets a warning, with wording chosen as described below.
                            if (!this.rbtnAllAccount.Checked && !this.rbtnGrpAccount.Checked)
                            {
                                // Stock status, and sales analysis with the first analysis
                                // option, are item based, so the message names items instead of
                                // accounts.
                                if (alertSubType == AlertSubType.Stock_Status
                                  || (alertSubType == AlertSubType.Sales_Analysis && this.cmbAnalysis.SelectedIndex == 0))
                                {
                                    ShowWarning(Resources.ValidationItemNotSelected);
                                }
                                else
                                {
                                    ShowWarning(Resources.ValidationAccIsNotSelected);
                                }
                                this.tcComposeAlert.SelectTab(1);
                                return false;
                            }

                            // Stock status also needs a material center and, unless the quantity
                            // filter is All, a numeric quantity.
                            if (alertSubType == AlertSubType.Stock_Status)
                            {
                                if (this.cmbMaterialcenter.SelectedItem == null)
                                {
                                    ShowWarning(Resources.ValidationMaterialCenterIsNotSpecified);
                                    return false;
                                }

                                // cmbQuantity holds KeyValuePair<StockQuantity, string> items from
                                // LoadStockQuantities. Choosing All makes the quantity box
                                // irrelevant.
                                if (((KeyValuePair<StockQuantity, string>)this.cmbQuantity.SelectedItem).Key != StockQuantity.All)
                                {
                                    if (string.IsNullOrWhiteSpace(this.txtQuantity.Text))
                                    {
                                        ShowWarning(Resources.ValidationQuantityIsNotSpecified);
                                        this.tcComposeAlert.SelectTab(1);
                                        this.txtQuantity.Focus();
                                        return false;
                                    }
                                    else if (!string.IsNullOrWhiteSpace(this.txtQuantity.Text))
                                    {
                                        double num = 0;
                                        // double.TryParse uses the current culture, so whether
                                        // "1,5" is accepted depends on the machine's number
                                        // format.
                                        if (!double.TryParse(this.txtQuantity.Text, out num))
                                        {
                                            ShowWarning(Resources.ValidationQuantityIsNotValid);
                                            this.tcComposeAlert.SelectTab(1);
                                            this.txtQuantity.Focus();
                                            return false;
                                        }
                                    }
                                }
                            }

                            // Scans dgvData for the first row whose first cell is ticked. Rows
                            // whose first cell is null are skipped rather than cast.
                            bool isAccountExist = false;
                            foreach (DataGridViewRow dr in this.dgvData.Rows)
                            {
                                if (dr.Cells[0].Value != null)
                                {
                                    if ((bool)dr.Cells[0].Value)
                                    {
                                        isAccountExist = true;
                                        break;
                                    }
                                }
                            }

                            // With nothing ticked, group mode reports a missing group as a
                            // warning. The other modes report it as information, again worded for
                            // items or accounts.
                            if (!isAccountExist)
                            {
                                if (this.rbtnGrpAccount.Checked)
                                {
                                    ShowWarning(Resources.ValidationGroupIsNotSelected);
                                    this.tcComposeAlert.SelectTab(1);
                                    return false;
                                }
                                if (!isAccountExist)
                                {
                                    if (alertSubType == AlertSubType.Stock_Status
                                          || (alertSubType == AlertSubType.Sales_Analysis && this.cmbAnalysis.SelectedIndex == 0))
                                    {
                                        ShowInformation(Resources.ValidationItemNotSelected);
                                    }
                                    else
                                    {
                                        ShowInformation(Resources.ValidationAccIsNotSelected);
                                    }
                                    this.tcComposeAlert.SelectTab(1);
                                    return false;
                                }
                            }
                        }

                        // Runs for every sub-type. The limit is optional, but any text must parse
                        // as a double; "10.5" passes and "ten" fails.
                        if (!string.IsNullOrWhiteSpace(this.txtLimit.Text))
                        {
                            double num = 0;
                            if (!double.TryParse(this.txtLimit.Text, out num))
                            {
                                ShowWarning(Resources.ValidationLimitIsNotValid);
                                this.tcComposeAlert.SelectTab(1);
                                this.txtLimit.Focus();
                                return false;
                            }
                        }

                        AlertSubType alert = ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key;

                        // For both reminder types the day field is optional, but any text must be
                        // a whole number; "7" passes and "7.5" fails.
                        if (alert == AlertSubType.Payment_Reminder || alert == AlertSubType.PDC_Reminder)
                        {
                            int num = 0;
                            if (!string.IsNullOrWhiteSpace(this.txtDay.Text))
                            {
                                if (!int.TryParse(this.txtDay.Text, out num))
                                {
                                    ShowWarning(Resources.ValidationDayIsNotValid);
                                    this.tcComposeAlert.SelectTab(1);
                                    this.txtDay.Focus();
                                    return false;
                                }
                            }
                        }

                        // The day interval is checked only for payment reminders, not for PDC
                        // reminders.
                        if (alert == AlertSubType.Payment_Reminder)
                        {
                            int num = 0;
                            // For payment reminders, the day interval is required, because a blank value
                            // fails int.TryParse.
                            if (!int.TryParse(this.txtDayInterval.Text.Trim(), out num))
                            {
                                ShowWarning(Resources.ValidationDayIntervalIsNotValid);
                                this.tcComposeAlert.SelectTab(1);
                                this.txtDayInterval.Focus();
                                return false;
                            }
                        }

                        // Sales analysis needs a day count only when cmbAnalysisRange is set to
                        // Days. Other ranges skip this block.
                        if (alert == AlertSubType.Sales_Analysis)
                        {
                            AnalysisRange range = ((KeyValuePair<AnalysisRange, string>)this.cmbAnalysisRange.SelectedItem).Key;
                            if (range == AnalysisRange.Days)
                            {
                                int num = 0;
                                // The day count must be present, numeric and greater than zero.
                                // "0" and "-3" parse but are still rejected, and "" gets the 'not
                                // specified' warning instead.
                                if (!string.IsNullOrWhiteSpace(this.txtDaysToAnalysis.Text))
                                {
                                    if (!int.TryParse(this.txtDaysToAnalysis.Text, out num))
                                    {
                                        ShowWarning(Resources.ValidationDayIsNotValid);
                                        this.tcComposeAlert.SelectTab(1);
                                        this.txtDaysToAnalysis.Focus();
                                        return false;
                                    }
                                    else if (!(num > 0))
                                    {
                                        ShowWarning(Resources.ValidationDayIsNotValid);
                                        this.tcComposeAlert.SelectTab(1);
                                        this.txtDaysToAnalysis.Focus();
                                        return false;
                                    }
                                }
                                else
                                {
                                    ShowWarning(Resources.ValidationDayIsNotSpecified);
                                    this.tcComposeAlert.SelectTab(1);
                                    this.txtDaysToAnalysis.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (BusinessException be)
            {
                Logging.LogHelper.WriteLog(be);
                ShowError(be);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and shown to the user, and validation then fails.
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks one scheduler time cell written as hours and minutes. A cell that is empty or
        /// does not hold a string passes, so either of a row's two time columns may be left blank.
        /// Every failure moves to tab 2, focuses dgvScheduler and makes the bad cell current.
        /// </summary>
        private bool ValidateScheduleTime(DataGridViewCell cell)
        {
            // The 'as string' test treats a non-string value the same as an empty cell.
            if (!string.IsNullOrWhiteSpace(cell.Value as string))
            {
                // Text without a colon, such as "930", fails at once.
                if (cell.Value.ToString().Contains(':'))
                {
                    string str = cell.Value.ToString();
                    string[] split = str.Split(':');
                    // Both sides of the first colon must hold text, so "9:" and ":30" fail here.
                    if (string.IsNullOrWhiteSpace(split.GetValue(0).ToString()) || string.IsNullOrWhiteSpace(split.GetValue(1).ToString()))
                    {
                        ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        this.tcComposeAlert.SelectTab(2);
                        this.dgvScheduler.Select();
                        this.dgvScheduler.CurrentCell = cell;
                        return false;
                    }

                    // int.Parse throws on text such as "ab:cd". The exception propagates to
                    // ValidateSchedule's general catch, which logs it, shows it and returns false.
                    // Only the first two parts are read, so "9:30:15" is accepted as 9:30.
                    int hr = int.Parse(cell.Value.ToString().Split(':')[0]);
                    int min = int.Parse(cell.Value.ToString().Split(':')[1]);

                    // Hours must be 0 to 23 and minutes 0 to 59. "7:5" passes as 07:05, while
                    // "24:00" and "12:60" fail.
                    if ((hr < 0 || hr > 23) || (min < 0 || min > 59))
                    {
                        ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                        this.tcComposeAlert.SelectTab(2);
                        this.dgvScheduler.Select();
                        this.dgvScheduler.CurrentCell = cell;
                        return false;
                    }
                }
                else
                {
                    ShowWarning(Resources.ValidationScheduleTimeIsNotValid);
                    this.tcComposeAlert.SelectTab(2);
                    this.dgvScheduler.Select();
                    this.dgvScheduler.CurrentCell = cell;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the scheduler grid for the chosen recurrence. All time text goes through
        /// ValidateScheduleTime, so a schedule passes only when every filled time cell is well
        /// formed. Failures move to tab 2.
        /// </summary>
        private bool ValidateSchedule()
        {
            try
            {
                // Daily, weekly and monthly are checked only in automatic mode. The yearly block
                // below is evaluated separately.
                if (this.rbtnAutomatic.Checked)
                {
                    if (this.rbtnDaily.Checked || this.rbtnWeekly.Checked || this.rbtnMonthly.Checked)
                    {
                        if (this.rbtnDaily.Checked)
                        {
                            // A daily schedule uses only the first grid row, and at least one of
                            // its two time cells must be filled.
                            if (string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[clmnTime1.Name].Value as string) &&
                                 string.IsNullOrEmpty(this.dgvScheduler.Rows[0].Cells[clmnTime2.Name].Value as string))
                            {
                                ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                this.dgvScheduler.Select();
                                return false;
                            }

                            // Both cells are validated; the blank one of the pair passes in
                            // ValidateScheduleTime.
                            if (!ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[clmnTime1.Name]))
                                return false;

                            if (!ValidateScheduleTime(this.dgvScheduler.Rows[0].Cells[clmnTime2.Name]))
                                return false;
                        }
                        else
                        {
                            //Weekly, Monthy
                            bool hasSchedule = false;
                            // Weekly and monthly rows are active only when their first cell, the
                            // day checkbox, is ticked. Each ticked row needs at least one valid
                            // time, and unticked rows are ignored even when they hold times.
                            foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                            {
                                if (row.Cells[0].Value != null)
                                {
                                    if ((bool)row.Cells[0].Value == true)
                                    {
                                        if (string.IsNullOrEmpty(row.Cells[clmnTime1.Name].Value as string) &&
                                             string.IsNullOrEmpty(row.Cells[clmnTime2.Name].Value as string))
                                        {
                                            ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                            this.tcComposeAlert.SelectTab(2);
                                            return false;
                                        }

                                        if (!ValidateScheduleTime(row.Cells[clmnTime1.Name]))
                                            return false;

                                        if (!ValidateScheduleTime(row.Cells[clmnTime2.Name]))
                                            return false;

                                        hasSchedule = true;
                                    }
                                }
                            }

                            // Reached when no row is ticked, for example a weekly schedule with
                            // all seven day boxes clear.
                            if (!hasSchedule)
                            {
                                ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                return false;
                            }
                        }
                    }
                }

                // Yearly rows are entered freely, and the grid keeps a trailing blank row for new
                // entries.
                if (this.rbtnYearly.Checked)
                {
                    foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                    {
                        // When there is more than one row, the last one is the blank entry row and
                        // is skipped. With three rows, only rows 0 and 1 are validated.
                        if (this.dgvScheduler.Rows.Count > 1 && row.Index == this.dgvScheduler.Rows.Count - 1)
                        { //Empty row will be ignored
                        }
                        else
                        {
                            // A single row means only the blank entry row exists, so no yearly
                            // date has been entered.
                            if (this.dgvScheduler.Rows.Count == 1)
                            {
                                ShowWarning(Resources.ValidationScheduleIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                return false;
                            }
                            // Each yearly row needs a month, then a day, then at least one time.
                            // The first missing value becomes the current cell.
                            if (string.IsNullOrWhiteSpace(row.Cells[comboBoxclmnMonth.Name].Value as string))
                            {
                                ShowWarning(Resources.ValidationMonthIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                this.dgvScheduler.CurrentCell = row.Cells[comboBoxclmnMonth.Name];
                                return false;
                            }
                            if (string.IsNullOrWhiteSpace(row.Cells[comboBoxclmnDay.Name].Value as string))
                            {
                                ShowWarning(Resources.ValidationScheduleDayIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                this.dgvScheduler.CurrentCell = row.Cells[comboBoxclmnDay.Name];
                                return false;
                            }
                            if (string.IsNullOrEmpty(row.Cells[clmnTime1.Name].Value as string) &&
                                string.IsNullOrEmpty(row.Cells[clmnTime2.Name].Value as string))
                            {
                                ShowWarning(Resources.ValidationScheduleTimeIsNotSpecified);
                                this.tcComposeAlert.SelectTab(2);
                                this.dgvScheduler.CurrentCell = row.Cells[clmnTime1.Name];
                                return false;
                            }

                            // Well-formed times are enforced last, after the row is known to have
                            // a date.
                            if (!ValidateScheduleTime(row.Cells[clmnTime1.Name]))
                                return false;

                            if (!ValidateScheduleTime(row.Cells[clmnTime2.Name]))
                                return false;
                        }
                    }
                }
            }
            catch (BusinessException be)
            {
                Logging.LogHelper.WriteLog(be);
                ShowError(be);
            }
            catch (Exception ex)
            {
                Logging.LogHelper.WriteLog(ex);
                ShowError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the user declines to save after being told that the selected
        /// accounts have no mail IDs. Subtypes other than these two always return true without
        /// asking.
        /// </summary>
        private bool IsAccountMailExist()
        {
            bool allowToSave = true;
            bool hasMailIds = true;

            // The cast assumes a sub-type is selected; ValidateData checks that only while pnlData
            // is enabled.
            AlertSubType alertSubType = ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key;

            if (alertSubType == AlertSubType.Payment_Reminder
                || alertSubType == AlertSubType.PDC_Reminder)
            {
                // The data configuration item is the EDataConfiguration object itself, because
                // LoadDataConfiguration sets no ValueMember.
                string subGroupCode = GetSeltectedMasterCode();
                long dataConfigurationId = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ID;
                ApplicationType type = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ApplicationType;
                string companyCode = string.Empty;
                // Busy data identifies a company by its code, while other application types
                // identify it by its name.
                if (type == ApplicationType.Busy)
                    companyCode = ((ECompany)this.cmbCompany.SelectedItem).Code;
                else
                    companyCode = ((ECompany)this.cmbCompany.SelectedItem).Name;

                using (BAL.DataStoreExplorer dataStoreExplorer = new BAL.DataStoreExplorer())
                {
                    // The group flag and master code tell the data store whether to check the
                    // accounts under a group or the selected accounts. The result is false when
                    // they have no mail IDs.
                    hasMailIds = dataStoreExplorer.IsAccountMailExist(companyCode, dataConfigurationId, this.rbtnGrpAccount.Checked, subGroupCode);
                }
            }

            // Missing mail IDs do not block saving outright. The user confirms with Yes or cancels
            // with No.
            if (!hasMailIds)
            {
                System.Windows.Forms.DialogResult result = MessageBox.Show(Resources.ConfirmationwhileSave, Resources.ApplicationTitle,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    allowToSave = false;
                }
            }

            return allowToSave;
        }

        /// <summary>
        /// Makes a scheduler row's two time cells editable only while its day checkbox is ticked.
        /// Rows whose checkbox value is null keep their current ReadOnly state.
        /// </summary>
        private void CheckReadOnlyColumn()
        {
            foreach (DataGridViewRow _row in this.dgvScheduler.Rows)
            {
                if (_row.Cells[clmnDayCheckBox.Index].Value == null)
                {
                    continue;
                }
                // An unticked day gets read-only time cells, so times cannot be typed for a day
                // that ValidateSchedule would ignore.
                if ((bool)(_row.Cells[clmnDayCheckBox.Index].Value) == true)
                {
                    this.dgvScheduler.Rows[_row.Index].Cells[clmnTime1.Index].ReadOnly = false;
                    this.dgvScheduler.Rows[_row.Index].Cells[clmnTime2.Index].ReadOnly = false;
                }
                else
                {
                    this.dgvScheduler.Rows[_row.Index].Cells[clmnTime1.Index].ReadOnly = true;
                    this.dgvScheduler.Rows[_row.Index].Cells[clmnTime2.Index].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Resets the data-dependent inputs: the ticked rows, the company list, the item group, the
        /// material center and the limit. Inputs derived from an earlier selection do not linger
        /// after it changes.
        /// </summary>
        private void ClearData()
        {
            this.dgvData.Rows.Clear();
            this.cmbCompany.DataSource = null;
            this.cmbCompany.Text = string.Empty;
            this.cmbItemGroup.DataSource = null;
            this.cmbMaterialcenter.DataSource = null;
            this.txtLimit.Text = string.Empty;
            this.cmbMaterialcenter.DataSource = null;
        }

        /// <summary>
        /// Lists every installed font family by name and preselects Calibri and the fourth font
        /// size.
        /// </summary>
        private void LoadFont()
        {
            foreach (FontFamily font in FontFamily.Families)
            {
                this.cmbFontStyle.Items.Add(font.Name);
            }
            try
            {
                // If Calibri is not installed, IndexOf returns -1, which clears the selection
                // instead of choosing a font.
                this.cmbFontStyle.SelectedIndex = this.cmbFontStyle.Items.IndexOf(@"Calibri");
            }
            catch { }

            // The index refers to the size list set up outside this method; it must have at least
            // four entries.
            this.cmbFontSize.SelectedIndex = 3;
        }

        /// <summary>
        /// Switches the body between bold and regular, based on whether the current selection is
        /// bold.
        /// </summary>
        private void ToggleBold()
        {
            // SelectionFont is null when the selection mixes fonts, and then nothing changes.
            if (this.rtxtBody.SelectionFont != null)
            {
                Font currentFont = this.rtxtBody.SelectionFont;
                FontStyle newFontStyle;

                if (this.rtxtBody.SelectionFont.Bold)
                {
                    this.btnUnderLine.BackColor = Color.Blue;
                    newFontStyle = FontStyle.Regular;
                }
                else
                {
                    this.btnUnderLine.BackColor = Color.YellowGreen;
                    newFontStyle = FontStyle.Bold;
                }
                // The new font is applied to the whole control's Font at a fixed size of 11. It
                // keeps only the selection's family.
                this.rtxtBody.Font = new Font(currentFont.FontFamily, 11, newFontStyle);
            }
        }

        /// <summary>
        /// Binds the alert types as key/value pairs and selects the first. ValidateMisc reads the
        /// selected key to choose the channel-specific checks.
        /// </summary>
        private void LoadAlerttype()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbAlertType.DataSource = alertManager.Alertype;
                this.cmbAlertType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                this.cmbAlertType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                // Showing Value and keying on Key lets SelectedItem be cast back to
                // KeyValuePair<AlertType, string>.
                this.cmbAlertType.DisplayMember = "Value";
                this.cmbAlertType.ValueMember = "Key";
                this.cmbAlertType.SelectedIndex = 0;
            }
        }

        private void LoadAlertSubtype()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbAlertSubType.DataSource = alertManager.AlertSubType;
                this.cmbAlertSubType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                this.cmbAlertSubType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.cmbAlertSubType.DisplayMember = "Value";
                this.cmbAlertSubType.ValueMember = "Key";
                this.cmbAlertSubType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Binds the same time-period list to two combos but starts them at different entries:
        /// index 1 for the period and index 0 for the amount display.
        /// </summary>
        private void LoadTimePeriodStatus()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbTimePeriod.DataSource = alertManager.TimePeriodStatus;
                this.cmbTimePeriod.DisplayMember = "Value";
                this.cmbTimePeriod.ValueMember = "Key";
                this.cmbTimePeriod.SelectedIndex = 1;

                this.cmbShowAmount.DataSource = alertManager.TimePeriodStatus;
                this.cmbShowAmount.DisplayMember = "Value";
                this.cmbShowAmount.ValueMember = "Key";
                this.cmbShowAmount.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Starts the analysis range at index 1. ValidateData asks for a day count only while the
        /// selected key is AnalysisRange.Days.
        /// </summary>
        private void LoadAnalysisRanges()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbAnalysisRange.DataSource = alertManager.AnalysisRanges;
                this.cmbAnalysisRange.DisplayMember = "Value";
                this.cmbAnalysisRange.ValueMember = "Key";
                this.cmbAnalysisRange.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Starts the quantity filter at index 2. ValidateData requires a quantity whenever the
        /// selected key is not StockQuantity.All.
        /// </summary>
        private void LoadStockQuantities()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbQuantity.DataSource = alertManager.StockQuantities;
                this.cmbQuantity.DisplayMember = "Value";
                this.cmbQuantity.ValueMember = "Key";
                this.cmbQuantity.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// Starts at index 0. ValidateData treats that index of cmbAnalysis as an item-based sales
        /// analysis when choosing its warning text.
        /// </summary>
        private void LoadSalesAnalysis()
        {
            using (BAL.AlertManager alertManager = new BAL.AlertManager())
            {
                this.cmbAnalysis.DataSource = alertManager.SaleAnalysis;
                this.cmbAnalysis.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                this.cmbAnalysis.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.cmbAnalysis.DisplayMember = "Value";
                this.cmbAnalysis.ValueMember = "Key";
                this.cmbAnalysis.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Lists the data configurations behind a blank first entry. The blank entry is selected by
        /// default, so the user must choose a real one to pass ValidateData.
        /// </summary>
        private void LoadDataConfiguration()
        {
            BAL.DataConfiguration bll = new BAL.DataConfiguration();
            List<EDataConfiguration> eDataConfigurations = bll.List();
            // The blank entry has ID 0 and an empty Desc. Its empty display text is what
            // ValidateData detects.
            EDataConfiguration eDataConfiguration = new EDataConfiguration()
            {
                Desc = "",
                ID = 0
            };
            eDataConfigurations.Insert(0, eDataConfiguration);
            this.cmbDataConfiguration.DataSource = eDataConfigurations;
            this.cmbDataConfiguration.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbDataConfiguration.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDataConfiguration.DisplayMember = "Desc";
            this.cmbDataConfiguration.SelectedIndex = 0;
        }

        /// <summary>
        /// Binds the SMS configurations for display with their SID. An empty or null list leaves
        /// the combo unbound.
        /// </summary>
        private void LoadSmsConfiguration()
        {
            BAL.SmsConfiguration bll = new BAL.SmsConfiguration();
            List<ESmsConfiguration> eSmsConfigurations = bll.List();
            if (eSmsConfigurations != null && eSmsConfigurations.Count > 0)
            {
                // Each Username is extended in place, so "user" with SID 42 becomes "user [42]" on
                // the entity itself, not just on screen.
                for (int i = 0; i < eSmsConfigurations.Count; i++)
                {
                    eSmsConfigurations[i].Username += string.Format(" [{0}]", eSmsConfigurations[i].SID);
                }

                // The first configuration is preselected, so ValidateMisc accepts an SMS alert
                // whenever at least one configuration exists.
                this.cmbSmsConfiguration.DataSource = eSmsConfigurations;
                this.cmbSmsConfiguration.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                this.cmbSmsConfiguration.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.cmbSmsConfiguration.DisplayMember = "Username";
                this.cmbSmsConfiguration.SelectedIndex = 0;
            }
        }
    }
}
