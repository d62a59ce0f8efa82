/*
 * Moves an alert between the ComposeAlert form's controls and an EEmailAlert entity, in both
 * directions. LoadData fills the option lists first and then calls SetData only when AlertID is
 * positive, because the selection helpers can only pick items that are already loaded. SetData
 * fetches the alert and writes it into the controls. GetData reads the controls back into a new
 * EEmailAlert, using GetSchedules for the scheduler grid and GetAttachment for the attachment
 * list. The two sides share form state: AlertID, EditMode, DocumentFile, CreationDate, template
 * and the field isDraft. SetTitle builds the window caption from the same state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase
    {
        /// <summary>
        /// Builds schedules from dgvScheduler according to which schedule radio button is checked.
        /// Each branch is tested on its own, so every checked radio adds its rows to the same list.
        /// When none is checked, the result is an empty list, not null.
        /// </summary>
        private List<ESchedule> GetSchedules()
        {
            List<ESchedule> schedules = new List<ESchedule>();

            ESchedule schedule = null;

            // Daily
            if (this.rbtnDaily.Checked)
            {
                schedule = new ESchedule();

                // Daily reads only the first grid row, and an empty grid adds no schedule at all.
                // WeekDay and MonthDate are set to empty strings, not left null.
                if (this.dgvScheduler.Rows.Count > 0)
                {
                    schedule.WeekDay = string.Empty;
                    schedule.MonthDate = string.Empty;
                    // A null time cell becomes an empty string, so Time1 and Time2 are never null.
                    // The weekly, monthly and yearly branches use the same mapping.
                    schedule.Time1 = this.dgvScheduler.Rows[0].Cells[this.clmnTime1.Name].Value == null ? string.Empty : this.dgvScheduler.Rows[0].Cells[this.clmnTime1.Name].Value.ToString();
                    schedule.Time2 = this.dgvScheduler.Rows[0].Cells[this.clmnTime2.Name].Value == null ? string.Empty : this.dgvScheduler.Rows[0].Cells[this.clmnTime2.Name].Value.ToString();

                    schedules.Add(schedule);
                }
            }

            // Weekly
            if (this.rbtnWeekly.Checked)
            {
                foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                {
                    // Column 0 holds the row's selection flag, and a null value counts as not
                    // selected. The cast below expects a boolean value in that cell.
                    if (row.Cells[0].Value == null)
                    {
                        continue;
                    }

                    var selected = (bool)row.Cells[0].Value;

                    if (selected)
                    {
                        schedule = new ESchedule();
                        schedule.MonthDate = string.Empty;
                        // Weekly rows carry the day name from clmnDay and an empty MonthDate. One
                        // schedule is added per selected day.
                        schedule.WeekDay = row.Cells[this.clmnDay.Name].Value.ToString();
                        schedule.Time1 = row.Cells[this.clmnTime1.Name].Value == null ? string.Empty : row.Cells[this.clmnTime1.Name].Value.ToString();
                        schedule.Time2 = row.Cells[this.clmnTime2.Name].Value == null ? string.Empty : row.Cells[this.clmnTime2.Name].Value.ToString();

                        schedules.Add(schedule);
                    }
                }
            }

            // Works the same way as the weekly branch, but fills MonthDate from clmnMonthDate and
            // leaves WeekDay empty.
            if (this.rbtnMonthly.Checked)
            {
                foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                {
                    if (row.Cells[0].Value == null) { continue; }
                    bool selected = (bool)row.Cells[0].Value;
                    if (selected)
                    {
                        schedule = new ESchedule();
                        schedule.WeekDay = string.Empty;
                        schedule.MonthDate = row.Cells[this.clmnMonthDate.Name].Value.ToString();
                        schedule.Time1 = row.Cells[this.clmnTime1.Name].Value == null ? string.Empty : row.Cells[this.clmnTime1.Name].Value.ToString();
                        schedule.Time2 = row.Cells[this.clmnTime2.Name].Value == null ? string.Empty : row.Cells[this.clmnTime2.Name].Value.ToString();
                        schedules.Add(schedule);
                    }
                }
            }

            // yearly
            if (this.rbtnYearly.Checked)
            {
                foreach (DataGridViewRow row in this.dgvScheduler.Rows)
                {

                    // Yearly rows are not filtered by a checkbox; only the last grid row is
                    // skipped. For example, with 3 rows, indices 0 and 1 become schedules and
                    // index 2 is ignored.
                    if (row.Index == this.dgvScheduler.Rows.Count - 1)
                    {
                        continue;
                    }

                    schedule = new ESchedule();
                    schedule.WeekDay = string.Empty;
                    // Yearly entries keep both Month and MonthDate, taken from the two combo-box
                    // columns.
                    schedule.Month = row.Cells[this.comboBoxclmnMonth.Name].Value.ToString();
                    schedule.MonthDate = row.Cells[this.comboBoxclmnDay.Name].Value.ToString();
                    schedule.Time1 = row.Cells[this.clmnTime1.Name].Value == null ? string.Empty : row.Cells[this.clmnTime1.Name].Value.ToString();
                    schedule.Time2 = row.Cells[this.clmnTime2.Name].Value == null ? string.Empty : row.Cells[this.clmnTime2.Name].Value.ToString();
                    schedules.Add(schedule);

                }
            }

            return schedules;


        }

        /// <summary>
        /// Joins the Tag of each attachment item with commas, skipping items that have no Tag. For
        /// example, tags "a.pdf" and "b.xls" give "a.pdf,b.xls". An empty list gives an empty
        /// string, and SetData splits this same format on commas.
        /// </summary>
        private string GetAttachment()
        {
            List<string> results = new List<string>();

            if (this.lvAttachment.Items.Count > 0)
            {
                foreach (ListViewItem item in this.lvAttachment.Items)
                {
                    if (item.Tag != null)
                    {
                        results.Add(item.Tag.ToString());
                    }
                }
            }

            return string.Join(",", results.ToArray());
        }

        /// <summary>
        /// Selects the combo item whose key equals the given AlertType. Every item must be a
        /// KeyValuePair&lt;AlertType, string&gt;, or the foreach cast throws. If nothing matches,
        /// the current selection is left as it is. If two items share a key, the last one wins,
        /// because the loop does not stop at the first match.
        /// </summary>
        private void SetAlertType(ComboBox cmb, AlertType key)
        {
            foreach (KeyValuePair<AlertType, string> item in cmb.Items)
            {
                if (item.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetAlertType, for a combo that holds AlertSubType pairs.
        /// </summary>
        private void SetAlertSubType(ComboBox cmb, AlertSubType key)
        {
            foreach (KeyValuePair<AlertSubType, string> item in cmb.Items)
            {
                if (item.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetAlertType, for a combo that holds StockQuantity pairs.
        /// </summary>
        private void SetStockQuantity(ComboBox cmb, StockQuantity key)
        {
            foreach (KeyValuePair<StockQuantity, string> item in cmb.Items)
            {
                if (item.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetAlertType, for a combo that holds SalesAnalysis pairs.
        /// </summary>
        private void SetSalesAnalysis(ComboBox cmb, SalesAnalysis key)
        {
            foreach (KeyValuePair<SalesAnalysis, string> item in cmb.Items)
            {
                if (item.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as SetAlertType, for a combo that holds AnalysisRange pairs.
        /// </summary>
        private void SetAnalysisRange(ComboBox cmb, AnalysisRange key)
        {
            foreach (KeyValuePair<AnalysisRange, string> item in cmb.Items)
            {
                if (item.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(item);
                }
            }
        }

        /// <summary>
        /// Loads the alert for AlertID, draft or final according to the field isDraft, and copies
        /// it into the controls. The combo data sources must already be bound. Any exception stops
        /// the filling part-way, so controls after the failing step keep their earlier values. The
        /// exception is then logged and shown to the user.
        /// </summary>
        private void SetData()
        {
            EEmailAlert alert = null;

            try
            {
                using (AlertManager manager = new AlertManager())
                {
                    // The manager is disposed as soon as the alert is fetched. If Get returned
                    // null, the next line would throw, and the general catch would report it.
                    alert = manager.Get(this.AlertID, isDraft);
                }

                SetAlertType(this.cmbAlertType, alert.Type);
                SetAlertSubType(this.cmbAlertSubType, alert.Subtype);

                // Alert data.
                this.AlertID = alert.ID;
                // CreationDate is kept in form state so that GetData can write it back unchanged
                // in edit mode.
                this.CreationDate = alert.CreationDate;
                this.txtSubject.Text = alert.Subject;
                this.chkSendIndividually.Checked = alert.SendEmailIndividually;
                this.chkStatuCopy.Checked = alert.SendStatusCopy;
                this.chkPickDataemail.Checked = alert.PickDataEmail;
                this.chkStatuCopy.Checked = alert.SendStatusCopy;
                this.chkIncludePreviousFinancialYear.Checked = alert.IncludePreviousFinancialYear;
                this.chkSummaryOnly.Checked = alert.SummaryOnly;
                this.txtDescription.Text = alert.Description;

                // The attachment string is split on commas, which reverses the join done in
                // GetAttachment.
                if (alert.Attachment != string.Empty)
                {
                    this.AddAttachment(alert.Attachment.Split(new char[] { ',' }));
                }

                if (alert.Type == AlertType.SMS)
                {
                    // Recipients are converted with the draft or final variant, matching isDraft.
                    // GetData applies the opposite conversion, ListMobile or ListMobileDraft.
                    this.txtTo.Text = !isDraft ? MobileToedit(alert.To) : MobileToeditDraft(alert.To);
                    this.rtxtBody.Text = alert.SMS;
                }
                else
                {
                    if (alert.To != string.Empty) this.txtTo.Text = !isDraft ? MailToedit(alert.To) : MailToeditDraft(alert.To);
                    if (alert.Cc != string.Empty) this.txtCc.Text = !isDraft ? MailToedit(alert.Cc) : MailToeditDraft(alert.Cc);
                    // Loads the alert's RTF document into the editor. An IOException raised
                    // anywhere in this try block ends up in the first catch, which reports
                    // DocumentFile as in use.
                    LoadRtfDocument(alert.DocumentFile);
                }

                // Data-source fields are restored only for non-Regular subtypes whose
                // DataConfigurationID is positive. The same condition guards the block in GetData.
                if (alert.Subtype != AlertSubType.Regular)
                {
                    if (alert.DataConfigurationID > 0)
                    {
                        // The data configuration is chosen by setting Text to alert.Desc. This
                        // relies on that text matching an item, so that SelectedItem is not null
                        // for the cast on the next line.
                        this.cmbDataConfiguration.Text = alert.Desc;

                        var applicationType = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ApplicationType;
                        IList<ECompany> companies = null;

                        if (this.cmbCompany.DataSource != null)
                        {
                            ECompany company = null;
                            companies = (IList<ECompany>)this.cmbCompany.DataSource;

                            // Busy data sources store the company code and display "code -
                            // name"; other sources store and display the name alone, as GetData
                            // writes it.
                            if (applicationType == ApplicationType.Busy)
                            {
                                company = companies.Where(x => x.Code.Equals(alert.CompanyCode)).FirstOrDefault();
                                this.cmbCompany.Text = company != null ? string.Format("{0} - {1}", company.Code, company.Name) : string.Empty;
                            }
                            else
                            {
                                company = companies.Where(x => x.Name.Equals(alert.CompanyCode)).FirstOrDefault();
                                this.cmbCompany.Text = company != null ? company.Name : string.Empty;
                            }

                            // The item is selected by object reference after Text has been set.
                            // When no company matched, the text is cleared, so no stale entry
                            // stays visible.
                            if (company != null)
                                this.cmbCompany.SelectedIndex = this.cmbCompany.Items.IndexOf(company);
                            else
                                this.cmbCompany.Text = string.Empty;

                        }

                        // The material center is matched by Code for Busy sources and by Name for
                        // others. This mirrors what GetData stores in MaterialCenterCode. When
                        // there is no match, the current selection is kept.
                        if (this.cmbMaterialcenter.DataSource != null)
                        {
                            EMaterialCenter materialcenter = null;

                            if (applicationType == ApplicationType.Busy)
                            {
                                var materialCenters = (IList<EMaterialCenter>)this.cmbMaterialcenter.DataSource;
                                materialcenter = materialCenters.Where(x => x.Code.Equals(alert.MaterialCenterCode)).FirstOrDefault();
                            }
                            else
                            {
                                var materialCenters = (IList<EMaterialCenter>)this.cmbMaterialcenter.DataSource;
                                materialcenter = materialCenters.Where(x => x.Name.Equals(alert.MaterialCenterCode)).FirstOrDefault();
                            }

                            if (materialcenter != null)
                                this.cmbMaterialcenter.SelectedIndex = this.cmbMaterialcenter.Items.IndexOf(materialcenter);
                        }

                        // These two selections are restored only when their combos are bound.
                        // Otherwise the Set helpers would find no items to match.
                        if (this.cmbAnalysis.DataSource != null)
                            this.SetSalesAnalysis(this.cmbAnalysis, alert.SalesAnalysis);
                        if (this.cmbQuantity.DataSource != null)
                            this.SetStockQuantity(this.cmbQuantity, alert.StockQuantity);

                        // A single Limit value is shown in txtQuantity for Stock_Status alerts and
                        // in txtLimit for every other subtype, the same split GetData reads from.
                        // A null Limit shows as empty text.
                        if (alert.Subtype == AlertSubType.Stock_Status)
                        {
                            this.txtQuantity.Text = (!alert.Limit.HasValue) ? string.Empty : alert.Limit.ToString();
                        }
                        else
                        {
                            this.txtLimit.Text = (!alert.Limit.HasValue) ? string.Empty : alert.Limit.ToString();
                        }

                        this.txtDay.Text = alert.Day.ToString();
                        this.txtDayInterval.Text = alert.DayInterval.ToString();

                        // Pending sale and purchase orders carry no account codes, so the account
                        // selection is skipped for them.
                        if (alert.Subtype != AlertSubType.Pending_Sale_Order
                            && alert.Subtype != AlertSubType.Pending_Purchase_Order)
                        {
                            // MasterCode holds the saved codes only while the account radio button
                            // is being checked, and it is reset to null right afterwards. For
                            // example, "A01,A02" becomes the two entries "A01" and "A02".
                            this.MasterCode = alert.AccountCode.Split(',').ToList();

                            if (alert.AccountByGroup)
                                this.rbtnGrpAccount.Checked = true;
                            else
                                this.rbtnAllAccount.Checked = true;

                            this.MasterCode = null;
                        }
                    }
                }

                if (alert.TriggerType == TriggerType.Manual)
                {
                    this.rbtnManual.Checked = true;
                }
                else
                {
                    switch (alert.ScheduleType)
                    {
                        // rbtnDaily is cleared first, so that the later assignment to true is a
                        // real change from false to true after Daily has been filled.
                        case ScheduleType.Daily:
                            this.rbtnDaily.Checked = false;

                            foreach (ESchedule item in alert.Schedules)
                            {
                                // Daily is re-created on every loop pass, so after the loop it
                                // holds one entry copied from the last schedule. When there are no
                                // schedules, Daily is left untouched.
                                this.Daily = new List<ESchedule>();
                                this.Daily.Add(new ESchedule() { Time1 = item.Time1, Time2 = item.Time2 });
                            }

                            this.rbtnDaily.Checked = true;
                            break;

                        case ScheduleType.Weekly:
                            // The grid is filled from the saved schedules before the radio button
                            // is checked. The monthly and yearly cases follow the same order.
                            this.SetWeekDays(alert.Schedules);
                            this.rbtnWeekly.Checked = true;
                            break;

                        case ScheduleType.Monthly:
                            this.SetMonthDates(alert.Schedules);
                            this.rbtnMonthly.Checked = true;
                            break;

                        case ScheduleType.Yearly:
                            this.SetMonthAndDates(alert.Schedules);
                            this.rbtnYearly.Checked = true;
                            break;
                    }
                }

                // TimePeriod true maps to index 0 and false to index 1. GetData reverses this
                // mapping.
                this.cmbTimePeriod.SelectedIndex = alert.TimePeriod ? 0 : 1;
                this.dtpStartDate.Value = alert.StartDate;
                this.dtpEndDate.Value = alert.EndDate;

                // Disable description for default alerts.
                if ((alert.ID == 1 && !isDraft) || (alert.ID == 2 && !isDraft))
                    this.txtDescription.Enabled = false;

                // Sets the form's Description and the textbox together from the saved value.
                this.Description = this.txtDescription.Text = alert.Description;

                // The sender box shows "Name [DisplayName]", while Tag keeps the group object
                // itself. GetData reads SmtpGroupID from that Tag.
                if (alert.Group != null)
                {
                    this.txtFrom.Text = string.Format("{0} [{1}]", alert.Group.Name, alert.Group.DisplayName);
                    this.txtFrom.Tag = alert.Group;
                }

                if (alert.Type == AlertType.SMS && this.cmbSmsConfiguration.DataSource != null)
                {
                    List<ESmsConfiguration> smsConfigurations = (List<ESmsConfiguration>)this.cmbSmsConfiguration.DataSource;
                    ESmsConfiguration smsConfig = smsConfigurations.Where(x => x.ID == alert.SmsConfigurationID).FirstOrDefault();

                    // When no SMS configuration has the saved ID, the selection is cleared to -1,
                    // so no wrong configuration stays selected.
                    if (smsConfig != null)
                        this.cmbSmsConfiguration.SelectedIndex = this.cmbSmsConfiguration.Items.IndexOf(smsConfig);

                    else
                        this.cmbSmsConfiguration.SelectedIndex = -1;
                }

                this.txtReplyTo.Text = alert.ReplyTo;
                this.chkStatus.Checked = alert.Enable;
                this.btnNext.Text = Resources.TitleNext;

                using (BAL.Template templateManager = new BAL.Template())
                {
                    // The template is kept in the form's template field, and GetData copies its ID
                    // into TemplateID.
                    template = templateManager.Get(alert.TemplateID);
                }

                /*set data analysis*/
                if (alert.Subtype == AlertSubType.Sales_Analysis)
                {
                    this.SetAnalysisRange(this.cmbAnalysisRange, alert.AnalysisRange);
                    // Sales analysis alerts show the same alert.Day value that was put into txtDay
                    // above. For this subtype, GetData takes Day from txtDaysToAnalysis.
                    this.txtDaysToAnalysis.Text = alert.Day.ToString();
                    // ShowAmount true maps to index 0, the same mapping GetData uses when it
                    // saves.
                    this.cmbShowAmount.SelectedIndex = alert.ShowAmount ? 0 : 1;
                    if (this.cmbItemGroup.DataSource != null)
                    {
                        var itemGroups = (IList<EItemGroup>)this.cmbItemGroup.DataSource;
                        EItemGroup itemGroup = itemGroups.Where(x => x.Code.Equals(alert.ItemGroupCode)).FirstOrDefault();
                        if (itemGroup != null)
                            this.cmbItemGroup.SelectedIndex = this.cmbItemGroup.Items.IndexOf(itemGroup);
                    }
                }
            }
            catch (IOException ex)
            {
                LogHelper.WriteLog(ex);
                // The message is filled with DocumentFile and a blank-line break for the in-use
                // warning.
                this.ShowError(string.Format(Resources.WarningDocumentIsBeingUsed, this.DocumentFile, "\n\n"));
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
        }

        /// <summary>
        /// Creates a new alert from the current control values. Within this method, the isDraft
        /// parameter hides the form's isDraft field, so the caller decides which recipient
        /// conversion is used.
        /// </summary>
        private EEmailAlert GetData(bool isDraft)
        {
            EEmailAlert alert = new EEmailAlert();

            // ID is set only for an existing alert. Otherwise it keeps the entity's default value.
            if (AlertID > 0)
                alert.ID = AlertID;

            // The alert type comes from the combo's position, so the item order must match the
            // AlertType values. For example, index 1 becomes the value 1. With no selection, index
            // -1 casts to byte 255.
            alert.Type = (AlertType)(byte)this.cmbAlertType.SelectedIndex;
            alert.SendEmailIndividually = this.chkSendIndividually.Checked;

            if (alert.Type == AlertType.SMS)
            {
                // SMS alerts store the text body and an empty Cc. Email alerts store To and Cc
                // converted as mail lists.
                alert.To = (isDraft) ? ListMobileDraft(this.txtTo.Text) : ListMobile(this.txtTo.Text);
                alert.SMS = this.rtxtBody.Text;
                alert.Cc = string.Empty;
            }
            else
            {
                alert.To = (isDraft) ? ListMailDraft(this.txtTo.Text) : ListMail(this.txtTo.Text);
                alert.Cc = (isDraft) ? ListMailDraft(this.txtCc.Text) : ListMail(this.txtCc.Text);
            }

            alert.Subject = this.txtSubject.Text.Trim();
            alert.Attachment = this.GetAttachment();
            alert.PickDataEmail = this.chkPickDataemail.Checked;
            // With no subtype selected, the alert falls back to Regular. The same expression is
            // evaluated again further down.
            alert.Subtype = (this.cmbAlertSubType.SelectedItem != null) ? ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key : AlertSubType.Regular;
            alert.SendStatusCopy = this.chkStatuCopy.Checked;
            // DocumentFile is empty for new alerts. In edit mode, the existing file name and the
            // original creation date are carried over.
            alert.DocumentFile = string.Empty;
            alert.IncludePreviousFinancialYear = this.chkIncludePreviousFinancialYear.Checked;
            alert.SummaryOnly = this.chkSummaryOnly.Checked;

            if (this.EditMode)
            {
                alert.DocumentFile = this.DocumentFile;
                alert.CreationDate = this.CreationDate;
            }
            else
            {
                // New alerts get today's date with the time part removed.
                alert.CreationDate = DateTime.Now.Date;
            }

            // Data source configuration.
            if ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem != null)
            {
                if (((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ID > 0)
                {
                    alert.DataConfigurationID = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ID;

                    var applicationType = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ApplicationType;
                    // Busy sources store the company and material center Code, and other sources
                    // store the Name. SetData matches on the same fields. With nothing selected,
                    // the company becomes null and the material center becomes "0".
                    if (applicationType == ApplicationType.Busy)
                    {
                        alert.CompanyCode = (this.cmbCompany.SelectedItem != null) ? ((ECompany)this.cmbCompany.SelectedItem).Code : null;
                        alert.MaterialCenterCode = (this.cmbMaterialcenter.SelectedItem != null) ? ((EMaterialCenter)this.cmbMaterialcenter.SelectedItem).Code.ToString() : "0";
                    }
                    else
                    {
                        alert.CompanyCode = (this.cmbCompany.SelectedItem != null) ? ((ECompany)this.cmbCompany.SelectedItem).Name : null;

                        alert.MaterialCenterCode = (this.cmbMaterialcenter.SelectedItem != null) ? ((EMaterialCenter)this.cmbMaterialcenter.SelectedItem).Name : "0";
                    }

                    alert.Subtype = (this.cmbAlertSubType.SelectedItem != null) ? ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key : AlertSubType.Regular;
                    if (alert.Subtype == AlertSubType.Stock_Status)
                    {
                        // A blank box gives a null Limit. Text that cannot be parsed gives 0,
                        // because TryParse sets its out value to 0 on failure. For example, "abc"
                        // becomes 0 and "12.5" becomes 12.5 under the current culture.
                        if (string.IsNullOrWhiteSpace(this.txtQuantity.Text.Trim()))
                        {
                            alert.Limit = null;
                        }
                        else
                        {
                            double limit = 0.0;
                            double.TryParse(this.txtQuantity.Text.Trim(), out limit);

                            alert.Limit = limit;
                        }

                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(this.txtLimit.Text.Trim()))
                        {
                            alert.Limit = null;
                        }
                        else
                        {
                            double limit = 0.0;
                            double.TryParse(this.txtLimit.Text.Trim(), out limit);

                            alert.Limit = limit;
                        }
                    }

                    // A blank txtDay leaves Day at its default. Non-numeric text stores 0.
                    if (!string.IsNullOrWhiteSpace(this.txtDay.Text))
                    {
                        int number = 0;

                        if (int.TryParse(this.txtDay.Text, out number))
                        {
                            alert.Day = number;
                        }
                        else
                        {
                            alert.Day = 0;
                        }
                    }

                    // DayInterval follows the same rule as Day: blank leaves the default and
                    // non-numeric text stores 0.
                    if (!string.IsNullOrWhiteSpace(this.txtDayInterval.Text))
                    {
                        int number = 0;

                        if (int.TryParse(this.txtDayInterval.Text, out number))
                        {
                            alert.DayInterval = number;
                        }
                        else
                        {
                            alert.DayInterval = 0;
                        }
                    }

                    // Stock quantity and sales analysis are stored only when their combos have a
                    // selection.
                    if (this.cmbQuantity.SelectedItem != null)
                    {
                        alert.StockQuantity = ((KeyValuePair<StockQuantity, string>)this.cmbQuantity.SelectedItem).Key;
                    }

                    if (this.cmbAnalysis.SelectedItem != null)
                    {
                        alert.SalesAnalysis = ((KeyValuePair<SalesAnalysis, string>)this.cmbAnalysis.SelectedItem).Key;
                    }

                    // Account codes and the group flag are saved for every data-driven subtype
                    // except the two pending-order types.
                    if (alert.Subtype != AlertSubType.Regular
                        && alert.Subtype != AlertSubType.Pending_Sale_Order
                        && alert.Subtype != AlertSubType.Pending_Purchase_Order)
                    {
                        alert.AccountCode = this.GetSeltectedMasterCode();
                        alert.AccountByGroup = this.rbtnGrpAccount.Checked;
                    }
                }
            }

            alert.TriggerType = (rbtnManual.Checked)
                ? TriggerType.Manual : TriggerType.Automatic;

            // The schedule type is set only for automatic alerts. If several radios were checked,
            // the last if that matches would win.
            if (rbtnAutomatic.Checked)
            {
                if (rbtnDaily.Checked) { alert.ScheduleType = ScheduleType.Daily; }
                if (rbtnWeekly.Checked) { alert.ScheduleType = ScheduleType.Weekly; }
                if (rbtnMonthly.Checked) { alert.ScheduleType = ScheduleType.Monthly; }
                if (rbtnYearly.Checked) { alert.ScheduleType = ScheduleType.Yearly; }
            }

            // Schedules are collected whatever the trigger type is. GetSchedules looks only at the
            // schedule radio buttons.
            alert.Schedules = this.GetSchedules();
            // Start and end dates are stored without a time part.
            alert.StartDate = this.dtpStartDate.Value.Date;
            alert.EndDate = this.dtpEndDate.Value.Date;
            alert.TimePeriod = this.cmbTimePeriod.SelectedIndex == 0 ? true : false;
            alert.Enable = this.chkStatus.Checked;
            alert.Description = this.txtDescription.Text.Trim();
            alert.ReplyTo = this.txtReplyTo.Text.Trim();
            if (this.txtFrom.Tag != null) alert.SmtpGroupID = ((ESmtpGroup)this.txtFrom.Tag).ID;

            if (alert.Type == AlertType.SMS)
            {
                alert.Subtype = (this.cmbAlertSubType.SelectedItem != null) ? ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key : AlertSubType.Regular;
                // With no SMS configuration selected, the ID is stored as -1.
                alert.SmsConfigurationID = (this.cmbSmsConfiguration.SelectedItem != null) ? ((ESmsConfiguration)this.cmbSmsConfiguration.SelectedItem).ID : (long)-1;
            }

            // The template ID is set only when SetData loaded a template into the template field.
            if (template != null)
            {
                alert.TemplateID = template.ID;
            }

            /*create alert for data analysis*/
            if (alert.Subtype == AlertSubType.Sales_Analysis)
            {
                // The analysis range is unboxed straight from SelectedItem, so a range must be
                // selected.
                alert.AnalysisRange = ((KeyValuePair<AnalysisRange, string>)this.cmbAnalysisRange.SelectedItem).Key;
                if (!string.IsNullOrWhiteSpace(this.txtDaysToAnalysis.Text))
                {
                    // For sales analysis, this overwrites the Day taken from txtDay. Unlike that
                    // field, int.Parse throws on non-numeric text.
                    alert.Day = int.Parse(this.txtDaysToAnalysis.Text);
                }

                if (this.cmbItemGroup.SelectedItem != null)
                {
                    alert.ItemGroupCode = ((EItemGroup)this.cmbItemGroup.SelectedItem).Code;
                }
                // Index 0 of cmbShowAmount means ShowAmount is true, matching SetData.
                alert.ShowAmount = this.cmbShowAmount.SelectedIndex == 0 ? true : false;
            }

            return alert;
        }

        /// <summary>
        /// Fills every option list before SetData runs, because the selection helpers and the
        /// IndexOf lookups can only select items that already exist.
        /// </summary>
        private void LoadData()
        {
            this.LoadFont();

            this.LoadDataConfiguration();
            this.LoadSmsConfiguration();

            this.LoadAlerttype();
            this.LoadAlertSubtype();

            this.LoadStockQuantities();

            this.LoadSalesAnalysis();

            this.LoadTimePeriodStatus();

            /*load data analysis*/
            this.LoadAnalysisRanges();

            // Processes pending window messages after the lists are loaded and again after the
            // alert is applied.
            Application.DoEvents();
            if (AlertID > 0)
            {
                this.SetData();
                Application.DoEvents();
            }
        }

        private void SetTitle()
        {
            // In edit mode, the caption is the draft or alert title filled with the edit text,
            // followed by the separator and the alert ID. New alerts get the alert title filled
            // with the add text.
            if (this.EditMode)
            {
                string type = string.Format
                (
                    ((this.isDraft) ? Resources.DraftTitle : Resources.AlertTitle),
                    Resources.EditText
                );

                Text = string.Format("{0} {1} {2}", type, Resources.ApplicationTitleSeparator, AlertID);
            }
            else
            {
                Text = string.Format(Resources.AlertTitle, Resources.AddText);
            }
        }
    }
}
