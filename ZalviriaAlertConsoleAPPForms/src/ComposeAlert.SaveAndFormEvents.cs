/*
 * Implements the alert compose form's final save, the callbacks from its helper dialogs, and the
 * form and control events that shape its layout. Savedata validates the input, builds the alert
 * with GetData, saves it through AlertManager, writes the rich-text body to a document file named
 * from the saved ID, records that file name and closes the form. ComposeAlert_Shown takes a
 * snapshot of the alert and its RTF after loading, and ComposeAlert_FormClosing compares the
 * current state with that snapshot to offer saving the changes as a draft. The methods share form
 * state: isDraft, EditMode, AlertID, DocumentFile, ShowDiag and DataUpdated. Savedata clears
 * ShowDiag before it closes, so the closing handler does not prompt after a successful save.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;

#endregion

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase
    {
        #region Methods

        private void Savedata()
        {
            EEmailAlert dataObject = null;
            // The four validators run in this order, and the first one that returns false ends the
            // save. Nothing is written and the form stays open.
            if (!ValidateMail())
            {
                return;
            }
            if (!ValidateData())
            {
                return;
            }
            if (!ValidateSchedule())
            {
                return;
            }
            if (!ValidateMisc())
            {
                return;
            }
            // The check that account email exists applies only to non-regular email alerts that pick
            // addresses from data. Regular alerts and SMS skip it.
            if (((KeyValuePair<AlertSubType, string>)(cmbAlertSubType.SelectedItem)).Key != AlertSubType.Regular && ((KeyValuePair<AlertType, string>)
                (cmbAlertType.SelectedItem)).Key != AlertType.SMS)
            {
                if (chkPickDataemail.Checked)
                {
                    if (!IsAccountMailExist())
                    {
                        return;
                    }
                }
            }
            // The wait cursor is restored at the end of the method, once the records and the
            // document file are written.
            Cursor = Cursors.WaitCursor;
            // The closing prompt calls the same builder with true, and Shown calls it with
            // isDraft.
            dataObject = GetData(false);
            using (AlertManager manager = new AlertManager())
            {
                // Whatever it was loaded from, the alert saved here is stored as a non-draft.
                dataObject.IsDraft = false;
                if (isDraft)
                {
                    // When a draft is being finalised, the ID is cleared and the draft stored
                    // under AlertID is deleted. The save below then does not carry the ID of the
                    // deleted record.
                    dataObject.ID = 0;
                    manager.Delete(AlertID, true);
                }
                // AlertID must hold the ID of the stored alert, because it names the document file
                // below. New alerts and finalised drafts take the ID that Save returns.
                if (EditMode)
                {
                    if (isDraft)
                    {
                        AlertID = manager.Save(dataObject);
                    }
                    else
                    {
                        // A regular alert in edit mode keeps its existing AlertID, so the value
                        // Save returns is not needed.
                        manager.Save(dataObject);
                    }
                }
                else
                {
                    AlertID = manager.Save(dataObject);
                }
                // The file name comes from the DocumentFile resource format, filled with the Alert
                // resource and the ID. Drafts saved from the closing prompt use DraftName in place
                // of Alert.
                DocumentFile = string.Format(Resources.DocumentFile, Resources.Alert, AlertID);
                // The RTF is written to disk before the record is pointed at the file name. The
                // false flag here matches the non-draft save, and the draft paths pass true.
                SaveRtfDocument();
                manager.UpdateDocumentFile(AlertID, false, DocumentFile);
            }
            // With ShowDiag false, the FormClosing raised by Close below skips the unsaved-changes
            // prompt.
            ShowDiag = false;
            DataUpdated = true;
            Cursor = Cursors.Default;
            this.Close();
        }

        private void SmtpGroupManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                if (e.Data != null)
                {
                    // e.Data must be an ESmtpGroup. Any other type throws InvalidCastException,
                    // which the general handler below logs and shows.
                    ESmtpGroup item = (ESmtpGroup)e.Data;
                    // The group object is kept in Tag, and the text box shows only its label. For
                    // example, Name "Main" and DisplayName "Sales" display as "Main [Sales]".
                    txtFrom.Tag = item;
                    txtFrom.Text = txtFrom.Text = string.Format("{0} [{1}]", item.Name, item.DisplayName);
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void DataConfigurationManager_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                // The event data is ignored. The whole data configuration is reloaded whatever
                // changed.
                LoadDataConfiguration();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void SmsConfiguration_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                // As with the data configuration, the SMS configuration is reloaded rather than
                // patched from e.Data.
                LoadSmsConfiguration();
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Fills a recipient box from the contact browser. Key TO targets txtTo and any other key
        /// targets txtCc. The box is overwritten, not appended to. A contact without an address for
        /// the current alert type leaves it empty.
        /// </summary>
        private void ContactBrowser_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                // A null e.Data cannot be unboxed to the key/value pair and throws. That exception
                // lands in the general catch below.
                KeyValuePair<Int32, EContactData> keyValue = (KeyValuePair<Int32, EContactData>)e.Data;
                EContactData dataObject = keyValue.Value;
                // The alert type is read when the contact arrives, so the address kind follows the
                // current combo selection.
                AlertType AlertType = ((KeyValuePair<AlertType, String>)cmbAlertType.SelectedItem).Key;
                StringBuilder sb = new StringBuilder();
                // Alert types other than Email and SMS match no case, and both recipient boxes are
                // left untouched.
                switch (AlertType)
                {
                    case AlertType.Email:
                        if (dataObject.LocalContact != null && dataObject.LocalContact.Email != null)
                        {
                            sb.Append(dataObject.LocalContact.Email);
                        }
                        // The key is compared with the TO constant. Every other key, not only a CC
                        // key, goes to the CC box.
                        if (keyValue.Key == TO)
                        {
                            txtTo.Text = sb.ToString();
                        }
                        else
                        {
                            txtCc.Text = sb.ToString();
                        }
                        break;
                    case AlertType.SMS:
                        if (dataObject.LocalContact != null && dataObject.LocalContact.Mobile != null)
                        {
                            sb.Append(dataObject.LocalContact.Mobile);
                        }
                        if (keyValue.Key == TO)
                        {
                            txtTo.Text = sb.ToString();
                        }
                        else
                        {
                            txtCc.Text = sb.ToString();
                        }
                        break;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void Template_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                if (e.Data != null)
                {
                    // The template is also kept in the template field, while its Format text
                    // replaces the whole body as RTF.
                    var dataObject = template = (ETemplate)e.Data;
                    // If Format is not valid RTF, the RichTextBox throws and the general catch
                    // below reports it.
                    rtxtBody.Rtf = dataObject.Format;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void InsertHyperlink_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                if (e.Data != null)
                {
                    // The data is inserted as plain text at the caret through InsertText, and
                    // replaces any selected text.
                    InsertText(e.Data.ToString());
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void SaveRtfDocument()
        {
            // Documents live in a folder under the cached database path. LoadRtfDocument builds
            // the same path, so the two must stay in step.
            string folder = string.Format(@"{0}\{1}", Cache.Instance.DatabasePath, Resources.DocumentsDirectory);
            // CreateDirectory also creates any missing parent folders of the document folder.
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            string path = string.Format(@"{0}\{1}", folder, DocumentFile);
            // SaveFile with only a path writes rich-text format and replaces any existing file of
            // the same name.
            rtxtBody.SaveFile(path);
        }

        private void LoadRtfDocument(string documentFileName)
        {
            // DocumentFile is set even when the file is missing, so a later save writes back under
            // the same name.
            DocumentFile = documentFileName;
            string path = string.Format(@"{0}\{1}\{2}", Cache.Instance.DatabasePath, Resources.DocumentsDirectory, DocumentFile);
            // A missing file does not raise an error: the body shows the DocumentNotFound text
            // instead, and that text is what a later save would store.
            if (File.Exists(path))
                rtxtBody.LoadFile(path);
            else
                rtxtBody.Text = Resources.DocumentNotFound;
        }

        /// <summary>
        /// Puts the data panel back in its general layout before a non-Regular subtype adjusts it.
        /// The grid rows and the limit value are cleared as well.
        /// </summary>
        private void ResetControl()
        {
            txtTo.Clear();
            txtSearch.Clear();
            lblLimit.Enabled = true;
            txtLimit.Enabled = true;
            // Picking addresses from data starts checked, and subtypes that do not use it uncheck
            // it afterwards.
            chkPickDataemail.Checked = true;
            chkPickDataemail.Visible = true;
            rbtnGrpAccount.Tag = null;
            rbtnAllAccount.Tag = null;
            rbtnGrpAccount.Checked = false;
            rbtnAllAccount.Checked = false;
            pnlData.Enabled = true;
            scData.Visible = true;
            rbtnAllAccount.Enabled = true;
            chkPickDataemail.Enabled = true;
            grpDataFilter.Enabled = true;
            // The day, interval and before/after controls start hidden, and only the reminder
            // subtypes show them again.
            lblBeforeAfter.Visible = false;
            lbldays.Visible = false;
            lblDays1.Visible = false;
            txtDay.Visible = false;
            lblInterval.Visible = false;
            txtDayInterval.Visible = false;
            tableStock.Visible = false;
            tableFilter.Visible = true;
            clmnStatus.Visible = true;
            grpDataSelection.Enabled = true;
            tableDateFilter.Visible = false;
            pnlAnalysis.Visible = false;
            pnlMaterialCenter.Visible = false;
            // The texts of lblLimit and rbtnAllAccount are not reset here. Most subtype cases set
            // the text they show.
            lblLimit.Visible = true;
            txtLimit.Visible = true;
            chkIncludePreviousFinancialYear.Visible = false;
            chkSummaryOnly.Visible = false;
            dgvData.Rows.Clear();
            txtLimit.Clear();
        }

        private void SetToolTip()
        {
            // A new ToolTip component is created on each call. Shown calls this method once.
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(btnBold, Resources.ToolTipTextBold);
            toolTip.SetToolTip(btnIttalic, Resources.ToolTipTextItalic);
            toolTip.SetToolTip(btnUnderLine, Resources.ToolTipTextUnderLine);
            toolTip.SetToolTip(btnLeftAlign, Resources.ToolTipTextLeftAlign);
            toolTip.SetToolTip(btnRightAlign, Resources.ToolTipTextRightAlign);
            toolTip.SetToolTip(btnCenterAlign, Resources.ToolTipTextCenterAlign);
            toolTip.SetToolTip(btnInsertImage, Resources.ToolTipTextInsertImage);
            toolTip.SetToolTip(btnFields, Resources.ToolTipTextInsertField);
            toolTip.SetToolTip(btnTemplate, Resources.ToolTipTextTemplates);
            toolTip.SetToolTip(btnAttachment, Resources.ToolTipTextAttachment);
            toolTip.SetToolTip(btnForeColor, Resources.ToolTipTextForeColor);
            toolTip.SetToolTip(btnInsertHyperLink, Resources.ToolTipTextInsertHyperLink);
        }

        public void InsertText(string text)
        {
            // The guard matters because Clipboard.SetText throws on a null or empty string.
            if (string.IsNullOrEmpty(text))
                return;
            // The text goes through the clipboard so that Paste inserts it at the caret. The
            // user's clipboard contents are replaced as a result.
            Clipboard.SetText(text);
            rtxtBody.Paste();
        }

        #endregion

        #region Events

        private void ComposeAlert_Load(object sender, EventArgs e)
        {
            try
            {
                SetTitle();
                // KeyPreview lets the form's KeyDown see Escape before the focused control handles
                // it.
                KeyPreview = true;
                // ShowDiag stays true until Savedata succeeds, which keeps the unsaved-changes
                // prompt active for any other close.
                ShowDiag = true;
                txtLimit.Enabled = false;
                btnBack.Visible = false;
                // The data panel starts disabled and hidden. cmbAlertSubType_SelectedIndexChanged
                // enables it for subtypes that use report data.
                pnlData.Enabled = false;
                rbtnDaily.Checked = true;
                scData.Visible = false;
                chkStatuCopy.Enabled = false;
                txtTo.Text = string.Empty;
                tableStock.Visible = false;
                // Templates and fields start unavailable. In the shown handlers, only the SMS
                // alert type enables them.
                cmnuTemplate.Enabled = false;
                btnTemplate.Enabled = false;
                chkSendIndividually.Enabled = true;
                dgvData.AutoGenerateColumns = false;
                btnFields.Enabled = false;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void ComposeAlert_Shown(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                SetToolTip();
                // The snapshot is taken after LoadData, so values filled in by loading do not
                // count as user changes.
                LoadData();
                // If LoadData throws, this assignment is skipped. While OldDataObject is still
                // null, FormClosing lets the form close without a prompt.
                OldDataObject = GetData(isDraft);
                OldRtfDocument = rtxtBody.Rtf;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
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

        private void ComposeAlert_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                String sA = String.Empty;
                String sB = String.Empty;
                // Without a snapshot there is nothing to compare, so the close goes ahead.
                if (OldDataObject == null)
                    return;
                // ShowDiag is false after a successful Savedata, and the form then closes without
                // comparing.
                if (ShowDiag)
                {
                    Cursor = Cursors.WaitCursor;
                    using (AlertManager manager = new AlertManager())
                    {
                        NewdataObject = GetData(true);
                        NewRtfDocument = rtxtBody.Rtf;
                        // A new alert gets its document name only when saved, so the name is
                        // copied into the snapshot. That way it never shows up as a difference.
                        if (!EditMode)
                            OldDataObject.DocumentFile = NewdataObject.DocumentFile;
                        // Changes are detected by comparing serialized text. A change to any
                        // serialized field, or any change to the RTF, triggers the prompt.
                        sA = manager.Serialize(NewdataObject);
                        sB = manager.Serialize(OldDataObject);
                        if (!sB.Equals(sA) || !OldRtfDocument.Equals(NewRtfDocument))
                        {
                            Int64 draftId;
                            switch (MessageBox.Show(Resources.WarningtoSaveChanges, Resources.ApplicationTitle,
                                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                            {
                                case DialogResult.Yes:
                                    if (EditMode)
                                    {
                                        // An edited draft is saved again as a draft, and its
                                        // document file is named from the returned draftId with
                                        // the DraftName resource.
                                        if (isDraft)
                                        {
                                            NewdataObject.IsDraft = true;
                                            draftId = manager.Save(NewdataObject);
                                            DocumentFile = string.Format(Resources.DocumentFile, Resources.DraftName, draftId);
                                            SaveRtfDocument();
                                            manager.UpdateDocumentFile(draftId, true, DocumentFile);
                                            e.Cancel = false;
                                        }
                                        else
                                        {
                                            // Savedata runs its own validations and, when they
                                            // pass, issues its own Close. The close in progress is
                                            // cancelled, so failed validation leaves the form open
                                            // for correction.
                                            Savedata();
                                            e.Cancel = true;
                                        }
                                    }
                                    else
                                    {
                                        // A new alert saved from the prompt always becomes a draft.
                                        NewdataObject.IsDraft = true;
                                        draftId = manager.Save(NewdataObject);
                                        DocumentFile = string.Format(Resources.DocumentFile, Resources.DraftName, draftId);
                                        SaveRtfDocument();
                                        manager.UpdateDocumentFile(draftId, true, DocumentFile);
                                        e.Cancel = false;
                                    }
                                    // DataUpdated is set after either Yes path, including the one
                                    // where validation in Savedata failed.
                                    DataUpdated = true;
                                    break;
                                case DialogResult.No:
                                    // No closes the form and discards the changes.
                                    e.Cancel = false;
                                    break;
                                default:
                                    // Cancel, and any other result of the box, keeps the form
                                    // open.
                                    e.Cancel = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Nothing changed, so the form closes without asking.
                            e.Cancel = false;
                        }
                    }
                }


            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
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

        private void ComposeAlert_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // Close goes through FormClosing, so Escape gets the same unsaved-changes
                    // prompt as any other close.
                    this.Close();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        /// <summary>
        /// Rearranges the data panel for the selected alert subtype. A Regular alert uses no report
        /// data, so it disables the panel and requires typed recipients.
        /// </summary>
        private void cmbAlertSubType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With no selection there is no key to switch on, so the method returns before
                // casting.
                if (cmbAlertSubType.SelectedItem == null)
                    return;
                if (((KeyValuePair<AlertSubType, string>)(cmbAlertSubType.SelectedItem)).Key != AlertSubType.Regular)
                {
                    // Defaults are restored first, so each case below only changes what differs
                    // for its subtype.
                    ResetControl();
                    switch (((KeyValuePair<AlertSubType, string>)(cmbAlertSubType.SelectedItem)).Key)
                    {
                        // Payment reminders use "after" wording with day and interval fields and
                        // can include the previous financial year.
                        case AlertSubType.Payment_Reminder:
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblLimit.Text = Resources.TextDueAmount;
                            lblBeforeAfter.Text = Resources.TextAfter;
                            lblBeforeAfter.Visible = true;
                            lbldays.Visible = true;
                            lblDays1.Visible = true;
                            txtDay.Visible = true;
                            lblInterval.Visible = true;
                            txtDayInterval.Visible = true;
                            chkIncludePreviousFinancialYear.Visible = true;
                            break;
                        case AlertSubType.Payment_Reminder_Group_Wise:
                            // Group-wise reminders disable the all-accounts option and stop
                            // picking addresses from data. They also add the summary-only option.
                            rbtnAllAccount.Enabled = false;
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblLimit.Text = Resources.TextDueAmount;
                            lblBeforeAfter.Text = Resources.TextAfter;
                            lblBeforeAfter.Visible = true;
                            lbldays.Visible = true;
                            lblDays1.Visible = true;
                            txtDay.Visible = true;
                            lblInterval.Visible = true;
                            txtDayInterval.Visible = true;
                            chkPickDataemail.Checked = false;
                            chkIncludePreviousFinancialYear.Visible = true;
                            chkSummaryOnly.Visible = true;
                            break;
                        case AlertSubType.PDC_Reminder_Group_Wise:
                            rbtnAllAccount.Enabled = false;
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblLimit.Text = Resources.TextDueAmount;
                            // The second assignment to lblLimit.Text is the one that stays, so the
                            // label shows the TextAmount resource.
                            lblLimit.Text = Resources.TextAmount;
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblBeforeAfter.Text = Resources.TextBefore;
                            lblBeforeAfter.Visible = true;
                            txtDay.Visible = true;
                            lbldays.Visible = true;
                            // PDC reminders show a single day count with "before" wording. They
                            // have no interval field and no second days label.
                            lblDays1.Visible = false;
                            chkPickDataemail.Checked = false;
                            break;
                        case AlertSubType.PDC_Reminder:
                            lblLimit.Text = Resources.TextAmount;
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblBeforeAfter.Text = Resources.TextBefore;
                            lblBeforeAfter.Visible = true;
                            txtDay.Visible = true;
                            lbldays.Visible = true;
                            lblDays1.Visible = false;
                            break;
                        case AlertSubType.Account_Ledger:
                            rbtnAllAccount.Text = Resources.TextAccount;
                            lblLimit.Text = Resources.TextLedgerBalance;
                            chkIncludePreviousFinancialYear.Visible = true;
                            break;
                        case AlertSubType.Pending_Sale_Order:
                        case AlertSubType.Pending_Purchase_Order:
                            lblLimit.Text = Resources.TextAmount;
                            // Order subtypes take typed recipients: the To box and its link are
                            // enabled, and the data-selection group is disabled.
                            txtTo.Enabled = true;
                            linklTo.Enabled = true;
                            scData.Visible = false;
                            pnlData.Enabled = true;
                            chkPickDataemail.Checked = false;
                            grpDataSelection.Enabled = false;
                            break;
                        case AlertSubType.Stock_Status:
                            rbtnAllAccount.Text = Resources.TextItem;
                            clmnStatus.Visible = false;
                            // Stock status swaps the filter table for the stock table and shows
                            // the material-centre panel. It also hides the status column.
                            tableStock.Visible = true;
                            chkPickDataemail.Checked = false;
                            tableFilter.Visible = false;
                            pnlMaterialCenter.Visible = true;
                            break;
                        case AlertSubType.Service_Reminder:
                            // Service reminders have no limit value, so the limit label and box
                            // are hidden and the filter group is disabled.
                            grpDataFilter.Enabled = false;
                            lblLimit.Visible = false;
                            txtLimit.Visible = false;
                            rbtnAllAccount.Text = Resources.TextItem;
                            clmnStatus.Visible = false;
                            break;
                        case AlertSubType.Amount_Receivable:
                            grpDataFilter.Enabled = true;
                            rbtnAllAccount.Text = Resources.Account;
                            lblLimit.Text = Resources.TextAmount;
                            clmnStatus.Visible = true;
                            break;
                        case AlertSubType.Sales_Analysis:
                            cmbAnalysis.Visible = true;
                            tableFilter.Visible = false;
                            clmnStatus.Visible = false;
                            rbtnAllAccount.Text = Resources.TextItem;
                            chkPickDataemail.Checked = false;
                            // Sales analysis uses the date filter and the analysis and
                            // material-centre panels instead of the normal filter table.
                            tableDateFilter.Visible = true;
                            pnlMaterialCenter.Visible = true;
                            pnlAnalysis.Visible = true;
                            break;
                    }
                }
                else
                {
                    // ResetControl is not called for Regular. Only the search box is cleared, and
                    // the whole data panel is disabled and hidden.
                    pnlData.Enabled = false;
                    scData.Visible = false;
                    txtTo.Enabled = true;
                    linklTo.Enabled = true;
                    chkPickDataemail.Checked = false;
                    chkPickDataemail.Visible = false;
                    txtSearch.Clear();
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmbAlertType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Alert types other than Email and SMS match no case and leave the layout
                // unchanged.
                switch (((KeyValuePair<AlertType, string>)(cmbAlertType.SelectedItem)).Key)
                {
                    case AlertType.Email:
                        chkSendIndividually.Visible = true;
                        chkStatuCopy.Visible = true;
                        pnlSmtpConfiguration.Visible = true;
                        pnlSmsConfiguration.Visible = false;
                        btnForeColor.Enabled = true;
                        btnLeftAlign.Enabled = true;
                        btnRightAlign.Enabled = true;
                        btnCenterAlign.Enabled = true;
                        btnInsertImage.Enabled = true;
                        btnAttachment.Enabled = true;
                        pnlCC.Visible = true;
                        pnlAttachment.Visible = true;
                        pnlReplyTo.Visible = true;
                        chkPickDataemail.Text = Resources.PickEmailFromdataText;
                        // The body is placed directly below the CC panel. Its height is the
                        // distance from CC to the attachment panel minus 63, because the body's Y
                        // cancels out. For example, CC at Y 100 and attachments at Y 400 give a
                        // height of 237.
                        pnlBody.Location = new Point(pnlBody.Location.X, pnlCC.Location.Y + pnlCC.Height);
                        pnlBody.Size = new Size(pnlBody.Width, (pnlBody.Location.Y - pnlCC.Location.Y) + (pnlAttachment.Location.Y - pnlBody.Location.Y) - 63);
                        // The reply-to panel, the description panel and the status checkbox are
                        // stacked 35 pixels apart, starting from the SMTP panel.
                        pnlReplyTo.Location = new Point(pnlDescription.Location.X, pnlSmtpConfiguration.Location.Y + 35);
                        pnlDescription.Location = new Point(pnlDescription.Location.X, pnlReplyTo.Location.Y + 35);
                        chkStatus.Location = new Point(chkStatus.Location.X, pnlDescription.Location.Y + 35);
                        break;
                    case AlertType.SMS:
                        chkSendIndividually.Visible = false;
                        pnlSmtpConfiguration.Visible = false;
                        pnlSmsConfiguration.Visible = true;
                        btnForeColor.Enabled = false;
                        btnLeftAlign.Enabled = false;
                        btnRightAlign.Enabled = false;
                        btnCenterAlign.Enabled = false;
                        btnInsertImage.Enabled = false;
                        btnAttachment.Enabled = false;
                        pnlCC.Visible = false;
                        // Switching to SMS discards CC, body, subject, To and attachments.
                        // Switching back to Email does not restore them.
                        txtCc.Text = string.Empty;
                        chkStatuCopy.Visible = false;
                        pnlAttachment.Visible = false;
                        pnlReplyTo.Visible = false;
                        rtxtBody.Text = string.Empty;
                        txtSubject.Text = string.Empty;
                        txtTo.Text = string.Empty;
                        // Fields and templates are enabled only for SMS in the shown code. The
                        // Email case does not change these two buttons.
                        btnFields.Enabled = true;
                        btnTemplate.Enabled = true;
                        lvAttachment.Items.Clear();
                        chkPickDataemail.Text = Resources.PickMobileFromdataText;
                        // With CC hidden, the body moves up to CC's Y. Since that equals the
                        // body's new Y, the height formula reduces to the attachment panel's Y.
                        // For example, attachments at Y 400 give a height of 400.
                        pnlBody.Location = new Point(pnlBody.Location.X, pnlCC.Location.Y);
                        pnlBody.Size = new Size(pnlBody.Width, (pnlBody.Location.Y - (pnlBody.Location.Y + pnlCC.Location.Y)) + (pnlAttachment.Location.Y + pnlBody.Location.Y));
                        // The SMS configuration panel takes the slot of the hidden SMTP panel. The
                        // description and status checkbox follow it, 35 pixels apart.
                        pnlSmsConfiguration.Location = pnlSmtpConfiguration.Location;
                        pnlDescription.Location = new Point(pnlDescription.Location.X, pnlSmsConfiguration.Location.Y + 35);
                        chkStatus.Location = new Point(chkStatus.Location.X, pnlDescription.Location.Y + 35);
                        break;
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmbFontStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty size leaves the font unchanged. A non-numeric size makes int.Parse
                // throw FormatException, which the general catch below reports.
                if (cmbFontSize.Text != string.Empty)
                {
                    int fontSize = int.Parse(cmbFontSize.Text);
                    // The font is rebuilt from the family and size combos together, in points. For
                    // example, "Arial" with "12" gives 12-point Arial on the selection, or on text
                    // typed next at the caret.
                    rtxtBody.SelectionFont = new Font(cmbFontStyle.Text, fontSize);
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // This handler mirrors the font-style handler, so changing either combo applies
                // the same family and size pair.
                if (cmbFontSize.Text != string.Empty)
                {
                    int fontSize = int.Parse(cmbFontSize.Text);
                    rtxtBody.SelectionFont = new Font(cmbFontStyle.Text, fontSize);
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void cmbFontStyle_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Any key pressed in the font-style combo closes its open drop-down list.
                cmbFontStyle.DroppedDown = false;
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        private void btnArtPopup_Click(object sender, EventArgs e)
        {
            try
            {
                ColorDialog colorDialog = new ColorDialog();
                // Cancelling the dialog leaves the colour unchanged.
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    if (rtxtBody.SelectedText != null)
                    {
                        // The chosen colour applies to the selected text or, when nothing is
                        // selected, to the text typed next at the caret.
                        rtxtBody.SelectionColor = colorDialog.Color;
                    }
                }
            }
            catch (BusinessException ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                ShowError(ex);
            }
        }

        #endregion
    }
}
