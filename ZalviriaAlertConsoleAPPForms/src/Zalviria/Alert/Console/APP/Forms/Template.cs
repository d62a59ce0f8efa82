/*
 * Edits one ETemplate in place. On load the title shows the alert type and subtype, and an
 * existing RTF body is put into the editor. Fields opens a FieldBrowser for the template's
 * subtype, which inserts chosen fields through AddFields. Save checks the inputs, then saves
 * through the business layer, hands the template to the opener and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Adds (id 0) or edits one message template of an alert type and subtype. The body is kept as
    /// RTF in Format; Fields opens the field browser, which inserts the chosen placeholder through
    /// AddFields.
    /// </summary>
    internal class Template : FormBase
    {
        /// <summary>
        /// Changed in place on save, so the caller's object carries the new name, body and ID.
        /// </summary>
        private ETemplate template;
        /// <summary>
        /// Null for a new template, so any name it is given goes through the duplicate check.
        /// </summary>
        private string oldName;
        private TextBox txtName;
        private RichTextBox rtxtFormat;

        public Template(ETemplate template)
            : base(Resources.ApplicationTitle)
        {
            this.template = template;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.rtxtFormat = new RichTextBox();
            this.SuspendLayout();
            this.ClientSize = new Size(560, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            FormLayout.AddRow(this, "Name", this.txtName, FormLayout.Left, 300);
            this.rtxtFormat.Location = new Point(FormLayout.Left, 44);
            this.rtxtFormat.Size = new Size(536, 310);
            this.rtxtFormat.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(this.rtxtFormat);
            FormLayout.AddButton(this, "Fields...", 184, 364, this.btnFields_Click);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 364, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 364, (s, e) => this.Close());
            this.Name = "Template";
            this.Text = Resources.TemplateTitle;
            this.Load += this.Template_Load;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Inserts a field placeholder at the caret of the body.
        /// </summary>
        public void AddFields(string field)
        {
            // SelectedText replaces the current selection, or inserts at the caret when nothing is
            // selected.
            this.rtxtFormat.SelectedText = field;
            this.rtxtFormat.Focus();
        }

        private void Template_Load(object sender, EventArgs e)
        {
            try
            {
                // Underscores in the subtype name become spaces, so a value such as
                // Payment_Reminder shows as Payment Reminder.
                this.Text = string.Format("{0} {1} {2} - {3}", Resources.TemplateTitle, Resources.ApplicationTitleSeparator, this.template.Alerttype, this.template.AlertSubtype.ToString().Replace('_', ' '));
                this.oldName = this.template.ID > 0 ? this.template.Name : null;
                this.txtName.Text = this.template.Name;
                // A new template with no body keeps the editor empty and skips the Rtf assignment.
                if (!string.IsNullOrEmpty(this.template.Format))
                    this.rtxtFormat.Rtf = this.template.Format;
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

        private void btnFields_Click(object sender, EventArgs e)
        {
            try
            {
                this.ShowForm<FieldBrowser>(new FieldBrowser(this.template.AlertSubtype, true), true);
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

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                string name = this.txtName.Text.Trim();
                // The name was already trimmed, so an entry of only spaces counts as missing.
                if (string.IsNullOrWhiteSpace(name))
                {
                    this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                    this.txtName.Focus();
                    return;
                }
                // The check uses plain Text, so a body that has formatting but no visible text is
                // rejected.
                if (string.IsNullOrWhiteSpace(this.rtxtFormat.Text))
                {
                    this.ShowWarning(Resources.ValidationFormatNotSpecified);
                    this.rtxtFormat.Focus();
                    return;
                }

                using (BAL.Template business = new BAL.Template())
                {
                    // The lookup is skipped when the name differs from the saved one only by case,
                    // e.g. renaming Due to DUE; for a new template oldName is null, so the lookup
                    // always runs.
                    if (!name.Equals(this.oldName, StringComparison.OrdinalIgnoreCase) && business.IsTemplateExist(name))
                    {
                        this.ShowWarning(string.Format(Resources.WarningTemplateAlreadyExist, name));
                        this.txtName.Focus();
                        return;
                    }

                    this.template.Name = name;
                    // Stores the full RTF, which Template_Load reads back into the editor.
                    this.template.Format = this.rtxtFormat.Rtf;
                    long savedId = business.Save(this.template);
                    // A result of 0 or less leaves the current ID as it was.
                    if (savedId > 0)
                        this.template.ID = savedId;
                    this.oldName = name;
                }

                this.ShowInformation(string.Format(Resources.TemplateSavedSuccessfully, name));
                // Hands the saved template to the opener through DataChangedEventArgs before
                // closing.
                this.DataChangedEventArgs.Data = this.template;
                this.DataUpdated = true;
                this.Close();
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
    }
}
