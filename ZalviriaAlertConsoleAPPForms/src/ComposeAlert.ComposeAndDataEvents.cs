/*
 * Handles the events of the alert compose form: rich-text formatting of the body, attachments and
 * images, helper dialogs, recipient pickers, clipboard menus, and the chain of data selections
 * that feeds the data tab. The modal dialogs (templates, contacts, hyperlink input, data
 * configurations) return their results through DataChanged handlers such as Template_DataChanged
 * and ContactBrowser_DataChanged while they are open, and are disposed when they close. On the
 * data side, choosing a data configuration binds the company list. Choosing a company or an
 * analysis mode resets the account radios, limit and grid. The radios then load accounts, items or
 * groups. Every handler catches BusinessException and Exception the same way, logging the error
 * and then showing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.APP.Properties;
using System.Drawing;
using System.Diagnostics;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Alert.Common.Entities;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase
    {
        /// <summary>
        /// Toggles bold on the body selection while keeping its other style flags. The button
        /// colour shows the new state: Lavender for off, YellowGreen for on.
        /// </summary>
        private void btnBold_Click(object sender, EventArgs e)
        {
            try
            {
                // RichTextBox returns a null SelectionFont when the selection mixes several fonts,
                // so the button does nothing in that case.
                if (rtxtBody.SelectionFont == null) return;

                // The current flags are captured so that only the Bold bit changes and italic or
                // underline survive the toggle.
                FontStyle fStyle = rtxtBody.SelectionFont.Style;

                if (rtxtBody.SelectionFont.Bold)
                {
                    // Clearing just the Bold bit keeps the rest; for example, Bold|Italic becomes
                    // Italic.
                    fStyle &= ~FontStyle.Bold;
                    rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, fStyle);
                    btnBold.BackColor = Color.Lavender;
                }
                else
                {
                    // Regular is the zero flag, so both branches give the same style. For example,
                    // Italic alone combined with Bold gives Bold|Italic.
                    if (fStyle == FontStyle.Regular)
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Bold);
                        btnBold.BackColor = Color.YellowGreen;
                    }
                    else
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Bold | fStyle);
                        btnBold.BackColor = Color.YellowGreen;
                    }
                }
                // Puts keyboard focus back on the body so typing continues with the new font at
                // the caret.
                rtxtBody.Focus();
            }
            catch (BusinessException ex)
            {
                // BusinessException is caught first but handled exactly like any other exception:
                // written to the log, then shown to the user.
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
        /// Same toggle as bold, applied to the Italic flag; the button field that shows the state
        /// is btnIttalic.
        /// </summary>
        private void btnItalic_Click(object sender, EventArgs e)
        {
            try
            {
                // A mixed-font selection gives a null SelectionFont, so nothing changes.
                if (rtxtBody.SelectionFont == null) return;

                FontStyle fStyle = rtxtBody.SelectionFont.Style;

                if (rtxtBody.SelectionFont.Italic)
                {
                    // Removes only Italic; for example, Bold|Italic becomes Bold.
                    fStyle &= ~FontStyle.Italic;
                    rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, fStyle);
                    btnIttalic.BackColor = Color.Lavender;
                }
                else
                {
                    if (fStyle == FontStyle.Regular)
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Italic);
                        btnIttalic.BackColor = Color.YellowGreen;
                    }
                    else
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Italic | fStyle);
                        btnIttalic.BackColor = Color.YellowGreen;
                    }
                }
                rtxtBody.Focus();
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
        /// Same toggle pattern for underline; the result always keeps the other existing flags.
        /// </summary>
        private void btnUnderLine_Click(object sender, EventArgs e)
        {
            try
            {
                if (rtxtBody.SelectionFont == null) return;

                FontStyle fStyle = rtxtBody.SelectionFont.Style;

                // When underline is on, it is removed and the button returns to Lavender;
                // otherwise it is added and the button turns YellowGreen.
                if (rtxtBody.SelectionFont.Underline)
                {
                    fStyle &= ~FontStyle.Underline;
                    rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, fStyle);
                    btnUnderLine.BackColor = Color.Lavender;
                }
                else
                {
                    if (fStyle == FontStyle.Regular)
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Underline | fStyle);
                        btnUnderLine.BackColor = Color.YellowGreen;
                    }
                    else
                    {
                        rtxtBody.SelectionFont = new Font(rtxtBody.SelectionFont, FontStyle.Underline | fStyle);
                        btnUnderLine.BackColor = Color.YellowGreen;
                    }
                }
                rtxtBody.Focus();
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
        /// Centres the paragraphs covered by the selection, or the caret's paragraph when nothing
        /// is selected.
        /// </summary>
        private void btnCenterAlign_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.SelectionAlignment = HorizontalAlignment.Center;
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

            // Focus is restored outside the try block, so it also runs after an error has been
            // shown.
            rtxtBody.Focus();
        }

        /// <summary>
        /// Left-aligns the selected paragraphs; this follows the same pattern as the centre and
        /// right handlers.
        /// </summary>
        private void btnLeftAlign_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.SelectionAlignment = HorizontalAlignment.Left;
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

            rtxtBody.Focus();
        }

        /// <summary>
        /// Right-aligns the selected paragraphs, then returns focus to the body.
        /// </summary>
        private void btnRightAlign_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.SelectionAlignment = HorizontalAlignment.Right;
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
            rtxtBody.Focus();
        }

        /// <summary>
        /// Lets the user choose one or more files and passes every chosen path to AddAttachment in
        /// a single call. Cancelling the dialog adds nothing.
        /// </summary>
        private void btnAttachment_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Multiselect = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.AddAttachment(openFileDialog.FileNames);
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
        /// Inserts an image into the body by way of the clipboard, first shrinking it if either
        /// side exceeds 2000 wide or 2150 high.
        /// </summary>
        private void btnAddImage_Click(object sender, EventArgs e)
        {
            try
            {
                FileDialog fileDialog = new OpenFileDialog();
                fileDialog.Title = "Image Browser";
                // Only JPEG-family and PNG extensions are offered in the dialog.
                fileDialog.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png";

                DialogResult dr = fileDialog.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    // The file is loaded once here to read its size; it is the image that gets
                    // pasted when no resize is needed.
                    Bitmap bitmap = new Bitmap(fileDialog.FileName);

                    if (bitmap.Size.Width > 2000 || bitmap.Size.Height > 2150)
                    {
                        // A second load of the same file is used as the source for the resized
                        // bitmap.
                        Image img = Image.FromFile(fileDialog.FileName);
                        double ratio = Math.Min(2000.0 / bitmap.Size.Width, 2150.0 / bitmap.Size.Height);
                        // Math.Max keeps each side at least one pixel. For example, a 10000 x 1
                        // image gives a ratio of 0.2; the height would truncate to 0 but becomes
                        // 1.
                        Size maxSize = new Size(Math.Max(1, (int)(bitmap.Size.Width * ratio)), Math.Max(1, (int)(bitmap.Size.Height * ratio)));
                        // Both sides are scaled by one factor so the image fits within 2000 x 2150
                        // and keeps its aspect ratio. For example, a 4000 x 1000 image becomes
                        // 2000 x 500.
                        bitmap = new Bitmap(img, maxSize);
                    }

                    // The image is pasted through the system clipboard, so whatever the clipboard
                    // held before is replaced by this bitmap.
                    Clipboard.SetDataObject(bitmap);
                    // Pasting with the Bitmap format embeds the picture into the body's RTF at the
                    // caret.
                    DataFormats.Format df = DataFormats.GetFormat(DataFormats.Bitmap);
                    rtxtBody.Paste(df);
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
        /// Opens the template browser for the selected alert type. A chosen template comes back
        /// through Template_DataChanged while the dialog is open.
        /// </summary>
        private void btnTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                // The combo items are KeyValuePair entries. With no selection the unboxing throws,
                // and the generic catch below reports it.
                AlertType alertType = ((KeyValuePair<AlertType, string>)cmbAlertType.SelectedItem).Key;
                // The current template is passed in so the browser knows what is already applied;
                // the using block disposes the dialog after ShowDialog returns.
                using (TemplateBrowser templateBrowser = new TemplateBrowser(alertType, template))
                {
                    templateBrowser.DataChanged += new DataChangedEventHandler(Template_DataChanged);

                    templateBrowser.ShowDialog();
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
        /// Opens the field browser for the selected alert subtype and places it in the form's
        /// bottom-right corner.
        /// </summary>
        private void btnFields_Click(object sender, EventArgs e)
        {
            try
            {
                AlertSubType alertSubType = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;

                FieldBrowser fieldBrowser = new FieldBrowser(alertSubType, false);

                // Positions the browser 10 pixels inside the form's bottom edge. For example, with
                // Top 100, Height 600 and a browser height of 200, top = 100 + 600 - 200 - 10 =
                // 490.
                int top = this.Top + this.Height - fieldBrowser.Height - 10;
                // The same calculation is applied horizontally, using Left and Width.
                int left = this.Left + this.Width - fieldBrowser.Width - 10;
                fieldBrowser.Location = new Point(left, top);

                // The field browser opens as a window owned by this form, and is not disposed
                // here. This lets the user keep it open next to the body while inserting fields;
                // it inserts through its Owner, so it must be owned.
                this.ShowForm<FieldBrowser>(fieldBrowser, true);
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
        /// Asks for a hyperlink in an input box; the entered value is handled by
        /// InsertHyperlink_DataChanged.
        /// </summary>
        private void btnInsertHyperLink_Click(object sender, EventArgs e)
        {
            try
            {
                // The null is cast to ESmsConfiguration so the compiler picks that constructor
                // overload.
                using (InputBox inputBox = new InputBox((ESmsConfiguration)null, true))
                {
                    inputBox.DataChanged += new DataChangedEventHandler(InsertHyperlink_DataChanged);

                    inputBox.ShowDialog();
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
        /// Opens the contact picker for the To field, scoped to the selected alert type.
        /// </summary>
        private void linklTo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AlertType alertType = ((KeyValuePair<AlertType, string>)cmbAlertType.SelectedItem).Key;

                // The TO and CC passed to ContactBrowser tell the To and Cc pickers apart. Both
                // report back through the same ContactBrowser_DataChanged handler. The current
                // field text is passed in so existing recipients are included.
                using (ContactBrowser contactBrowser = new ContactBrowser(alertType, TO, txtTo.Text))
                {
                    contactBrowser.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);

                    contactBrowser.ShowDialog();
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
        /// Cc counterpart of the To picker. It passes CC and the current Cc text, and shares the
        /// same DataChanged handler.
        /// </summary>
        private void linkLCc_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AlertType alertType = ((KeyValuePair<AlertType, string>)cmbAlertType.SelectedItem).Key;

                using (ContactBrowser contactBrowser = new ContactBrowser(alertType, CC, txtCc.Text))
                {
                    contactBrowser.DataChanged += new DataChangedEventHandler(ContactBrowser_DataChanged);

                    contactBrowser.ShowDialog();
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
        /// Cut, copy and paste act on the body through the system clipboard. Their menu items are
        /// enabled or disabled in cmnuclipBoard_Opening.
        /// </summary>
        private void cmnuCut_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.Cut();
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

        private void cmnuCopy_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.Copy();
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

        private void cmnuPaste_Click(object sender, EventArgs e)
        {
            try
            {
                rtxtBody.Paste();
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
        /// Recomputes which context-menu items are enabled each time the menu is about to open, so
        /// their state always reflects the current selection and clipboard.
        /// </summary>
        private void cmnuclipBoard_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                #region cut & copy
                // Cut and copy are enabled when either the plain text or the RTF of the selection
                // is non-blank.
                if (string.IsNullOrWhiteSpace(rtxtBody.SelectedText) && string.IsNullOrWhiteSpace(rtxtBody.SelectedRtf))
                {
                    cmnuCut.Enabled = false;
                    cmnuCopy.Enabled = false;
                }
                else
                {
                    cmnuCut.Enabled = true;
                    cmnuCopy.Enabled = true;
                }
                #endregion

                #region paste
                // Paste is enabled only when the clipboard reports text or RTF data.
                if (Clipboard.ContainsText() || Clipboard.ContainsData(DataFormats.Rtf))
                {
                    cmnuPaste.Enabled = true;
                }
                else
                {
                    cmnuPaste.Enabled = false;
                }
                #endregion

                // The template item follows Send Individually, just as btnTemplate does in
                // chkSendIndividually_CheckedChanged.
                if (chkSendIndividually.Checked) cmnuTemplate.Enabled = true;
                else cmnuTemplate.Enabled = false;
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
        /// Removes the first selected attachment only, even when several rows are selected. The
        /// Delete key also routes here.
        /// </summary>
        private void cmnuDelAttachment_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selection this does nothing.
                if (lvAttachment.SelectedItems.Count > 0)
                {
                    lvAttachment.Items.Remove(lvAttachment.SelectedItems[0]);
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
        /// Context-menu twin of btnTemplate_Click. It opens the same template browser with the same
        /// alert type, template and result handler.
        /// </summary>
        private void cmnuTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                AlertType alertType = ((KeyValuePair<AlertType, string>)cmbAlertType.SelectedItem).Key;
                using (TemplateBrowser templateBrowser = new TemplateBrowser(alertType, template))
                {
                    templateBrowser.DataChanged += new DataChangedEventHandler(Template_DataChanged);

                    templateBrowser.ShowDialog();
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
        /// When recipients are picked from the data, the To field and its picker are locked and
        /// cleared, and Send Individually is forced on and locked.
        /// </summary>
        private void chkPickDataemail_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkPickDataemail.Checked)
                {
                    this.linklTo.Enabled = false;
                    this.txtTo.Enabled = false;
                    this.txtTo.Text = string.Empty;
                    // Setting Checked raises chkSendIndividually_CheckedChanged only if the value
                    // changes; that handler enables status copy, templates and fields.
                    this.chkSendIndividually.Checked = true;
                    this.chkSendIndividually.Enabled = false;
                }
                else
                {
                    // Unchecking unlocks To and Send Individually but leaves Send Individually
                    // checked. The cleared To text is not restored.
                    this.linklTo.Enabled = true;
                    this.txtTo.Enabled = true;
                    this.chkSendIndividually.Enabled = true;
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
        /// Send Individually controls the status-copy option and the template and field buttons.
        /// Status copy is forced on and editable when this is checked, and forced off and disabled
        /// when it is not.
        /// </summary>
        private void chkSendIndividually_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.chkSendIndividually.Checked)
                {
                    chkStatuCopy.Checked = true;
                    chkStatuCopy.Enabled = true;
                    btnTemplate.Enabled = true;
                    btnFields.Enabled = true;
                }
                else
                {
                    chkStatuCopy.Checked = false;
                    chkStatuCopy.Enabled = false;
                    btnTemplate.Enabled = false;
                    btnFields.Enabled = false;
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
        /// The Delete key reuses the context-menu delete handler; KeyEventArgs is passed where
        /// EventArgs is expected.
        /// </summary>
        private void lvAttachment_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    cmnuDelAttachment_Click(sender, e);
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
        /// Double-clicking an attachment opens its Tag string through the shell, so the file opens
        /// in whatever program is registered for it.
        /// </summary>
        private void lvAttachment_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // An empty selection ends the handler early, and so does a row whose Tag is null.
                if (lvAttachment.SelectedItems.Count <= 0) return;

                if (lvAttachment.SelectedItems[0].Tag != null)
                {
                    System.Diagnostics.Process.Start(lvAttachment.SelectedItems[0].Tag.ToString());                    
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
        /// Reloads the company list for the chosen data configuration and shows a wait cursor while
        /// it loads.
        /// </summary>
        private void cmbDataConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                IList<ECompany> companys = null;

                EDataConfiguration dataConfiguration = (EDataConfiguration)this.cmbDataConfiguration.SelectedItem;

                // An entry with an ID of zero or less clears the data selections instead of
                // loading. The finally block still restores the cursor after this return.
                if (dataConfiguration.ID <= 0)
                {
                    this.ClearData();
                    return;
                }

                // The explorer is disposed as soon as the companies are listed.
                using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                {
                    companys = dataStoreExplorer.ListCompanies(dataConfiguration.ID);
                }

                // For Tally sources, each company's display name is prefixed with its code. For
                // example, Code "01" and Name "Sales" become "01 - Sales". This changes the
                // entities' Name values.
                if (dataConfiguration.ApplicationType == ApplicationType.Tally)
                {
                    for (int i = 0; i < companys.Count; i++)
                    {
                        companys[i].Name = string.Format("{0} - {1}", companys[i].Code, companys[i].Name);
                    }
                }

                // Binding the new list can raise cmbCompany_SelectedIndexChanged, which resets the
                // account and material-centre state.
                this.cmbCompany.DataSource = companys;
                this.cmbCompany.AutoCompleteSource = AutoCompleteSource.ListItems;
                this.cmbCompany.AutoCompleteMode = AutoCompleteMode.SuggestAppend;                
                this.cmbCompany.DisplayMember = "Name";
                // A single company is selected automatically. Otherwise the index is -1, so the
                // user must choose one.
                this.cmbCompany.SelectedIndex = (companys.Count == 1) ? 0 : -1;

                txtLimit.Text = string.Empty;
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

        /// <summary>
        /// Resets everything that depends on the company: both account radios and their Tags, the
        /// limit, the grid rows and the material-centre list. Stock locations are then reloaded
        /// when the subtype needs them.
        /// </summary>
        private void cmbCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnAllAccount.Checked = false;
                rbtnGrpAccount.Checked = false;

                rbtnAllAccount.Tag = null;
                rbtnGrpAccount.Tag = null;

                txtLimit.Clear();

                dgvData.Rows.Clear();

                cmbMaterialcenter.DataSource = null;

                // Stock locations are loaded only for stock status and sales analysis alerts. For
                // other subtypes the location combo stays unbound.
                if (((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key == AlertSubType.Stock_Status
                    || ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key == AlertSubType.Sales_Analysis)
                {
                    // Binding or clearing the company list can fire this handler with no
                    // selection; the guards stop the load in that case.
                    if (this.cmbCompany.SelectedItem == null) return;
                    if (this.cmbDataConfiguration.SelectedItem == null) return;

                    string companyName = string.Empty;
                    EDataConfiguration dataconfiguration = (EDataConfiguration)this.cmbDataConfiguration.SelectedItem;
                    ApplicationType applicationType = ((EDataConfiguration)this.cmbDataConfiguration.SelectedItem).ApplicationType;
                    // Tally companies are looked up by Code and other sources by Name. This
                    // matches the Tally display prefix set in
                    // cmbDataConfiguration_SelectedIndexChanged.
                    if (applicationType == ApplicationType.Tally) companyName = ((ECompany)this.cmbCompany.SelectedItem).Code;
                    else companyName = ((ECompany)this.cmbCompany.SelectedItem).Name;

                    using (DataStoreExplorer dataStoreExplorer = new DataStoreExplorer())
                    {
                        IList<EMaterialCenter> materialCenter = dataStoreExplorer.ListMaterialCenter(companyName, dataconfiguration.ID);
                        // A synthetic "All" entry with Code 0 is put first in the list and
                        // selected by default.
                        EMaterialCenter materialCenterEntity = new EMaterialCenter() { Name = "All", Code = 0 }; 
                        materialCenter.Insert(0, materialCenterEntity);
                        this.cmbMaterialcenter.DataSource = materialCenter;
                        this.cmbMaterialcenter.AutoCompleteSource = AutoCompleteSource.ListItems;
                        this.cmbMaterialcenter.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                        this.cmbMaterialcenter.DisplayMember = "Name";
                        this.cmbMaterialcenter.SelectedIndex = 0;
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

        /// <summary>
        /// Any key closes the drop-down list, leaving typed input to the suggest-append
        /// autocomplete.
        /// </summary>
        private void cmbDataConfiguration_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbDataConfiguration.DroppedDown = false;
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
        /// Same drop-down handling as the data-configuration combo, applied to the company list.
        /// </summary>
        private void cmbCompany_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                cmbCompany.DroppedDown = false;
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
        /// With "All" quantities selected, the quantity box is cleared and made read-only. Any
        /// other choice makes it editable again.
        /// </summary>
        private void cmbQuantity_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A null selection, such as while the combo is rebinding, is ignored.
                if (cmbQuantity.SelectedItem == null) return;

                StockQuantity stockQuantity = ((KeyValuePair<StockQuantity, string>)cmbQuantity.SelectedItem).Key;
                if (stockQuantity == StockQuantity.All)
                {
                    this.txtQuantity.Text = string.Empty;
                    this.txtQuantity.ReadOnly = true;
                }
                else
                {
                    this.txtQuantity.ReadOnly = false;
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
        /// Switching the analysis mode resets the account radios, their Tags, the limit and the
        /// grid, the same way a company change does.
        /// </summary>
        private void cmbAnalysis_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                rbtnAllAccount.Checked = false;
                rbtnGrpAccount.Checked = false;

                rbtnAllAccount.Tag = null;
                rbtnGrpAccount.Tag = null;

                txtLimit.Clear();

                dgvData.Rows.Clear();

                // Index 0 is item mode: the radio reads as items, and the status column and
                // item-group picker are hidden. Any other index switches to account mode and shows
                // them.
                if (cmbAnalysis.SelectedIndex == 0) 
                { 
                    rbtnAllAccount.Text = Resources.TextItem;
                    clmnStatus.Visible = false;
                    cmbItemGroup.Visible = false;
                    lblItemGroup.Visible = false;
                }
                else 
                {
                    rbtnAllAccount.Text = Resources.TextAccount;
                    clmnStatus.Visible = true;
                    cmbItemGroup.Visible = true;
                    lblItemGroup.Visible = true;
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
        /// The days box is shown only for the Days range and is hidden for every other range value.
        /// </summary>
        private void cmbAnalysisRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                AnalysisRange analysisRng = ((KeyValuePair<AnalysisRange, string>)cmbAnalysisRange.SelectedItem).Key;

                if (analysisRng == AnalysisRange.Days) txtDaysToAnalysis.Visible = true;
                else txtDaysToAnalysis.Visible = false;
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
        /// Tab indexes are fixed: Back goes to the first tab and Next goes to the third. Reordering
        /// the tabs changes where these buttons lead.
        /// </summary>
        private void btnEBack_Click(object sender, EventArgs e)
        {
            try
            {
                tcComposeAlert.SelectTab(0);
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

        private void btnNxt_Click(object sender, EventArgs e)
        {
            try
            {
                tcComposeAlert.SelectTab(2);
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
        /// Opens the data-configuration manager modally. Changes made there come back through
        /// DataConfigurationManager_DataChanged.
        /// </summary>
        private void linklblConfiguration_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using (DataConfigurationManager datamanager = new DataConfigurationManager())
                {
                    datamanager.DataChanged += new DataChangedEventHandler(DataConfigurationManager_DataChanged);
                    datamanager.ShowDialog();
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
        /// CheckedChanged fires on both check and uncheck, so the grid and search are cleared and
        /// the item-group picker is hidden either way.
        /// </summary>
        private void rbtnAllAccount_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                dgvData.Rows.Clear();

                txtSearch.Clear();
                cmbItemGroup.Visible = false;
                lblItemGroup.Visible = false;

                // Accounts or items load only when this radio is the one checked and both a data
                // configuration and a company are selected.
                if (rbtnAllAccount.Checked)
                {
                    if (cmbDataConfiguration.SelectedItem == null) return;
                    if (cmbCompany.SelectedItem == null) return;

                    LoadAccountOrItem();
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

        /// <summary>
        /// Loads account groups when this radio becomes checked, provided a data configuration and
        /// a company are chosen. The search text is cleared on every change.
        /// </summary>
        private void rbtnGrpAccount_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                txtSearch.Clear();

                // Unlike the all-accounts handler, this one does not clear the grid before
                // loading.
                if (rbtnGrpAccount.Checked)
                {
                    if (cmbDataConfiguration.SelectedItem == null) return;
                    if (cmbCompany.SelectedItem == null) return;

                    LoadGroups();
                }

                // Item groups are shown and loaded only for sales analysis with analysis index 1.
                // This runs whether the radio was just checked or unchecked.
                AlertSubType alertSubType = ((KeyValuePair<AlertSubType, string>)cmbAlertSubType.SelectedItem).Key;
                if (alertSubType == AlertSubType.Sales_Analysis && cmbAnalysis.SelectedIndex == 1)
                {
                    cmbItemGroup.Visible = true;
                    lblItemGroup.Visible = true;

                    LoadItemGroup();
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
    }
}
