/*
 * Lets the user pick the startup page. When the form is shown, it loads the page list and the
 * saved options through BAL.ApplicationOptions and selects the saved page by its value. Save
 * stores the selected page's byte value, hands the new options back through DataChangedEventArgs,
 * and closes. Errors are logged and shown, and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Chooses the page the main window opens with.
    /// </summary>
    internal class ApplicationOptions : FormBase
    {
        private ComboBox cmbStartupPage;

        public ApplicationOptions()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cmbStartupPage = new ComboBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 80);
            this.cmbStartupPage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStartupPage.DisplayMember = "Key";
            this.cmbStartupPage.ValueMember = "Value";
            FormLayout.AddRow(this, "Startup page", this.cmbStartupPage, FormLayout.Left);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 44, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 44, (s, e) => this.Close());
            this.Name = "ApplicationOptions";
            this.Text = Resources.ApplicationOptionsTitle;
            this.Shown += this.ApplicationOptions_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ApplicationOptions_Shown(object sender, EventArgs e)
        {
            try
            {
                using (BAL.ApplicationOptions business = new BAL.ApplicationOptions())
                {
                    // The data source must be set before SelectedValue so the saved value can be
                    // matched to an item.
                    this.cmbStartupPage.DataSource = business.StartupPages.ToList();
                    EOptions options = business.Load();
                    this.cmbStartupPage.SelectedValue = options.StartupPage;
                }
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
                EOptions options = new EOptions();
                // The selected item is a KeyValuePair<string, byte> whose Value is the page code
                // stored in the options.
                options.StartupPage = ((KeyValuePair<string, byte>)this.cmbStartupPage.SelectedItem).Value;
                using (BAL.ApplicationOptions business = new BAL.ApplicationOptions())
                {
                    business.Save(options);
                }
                this.ShowInformation(Resources.ApplicationOptionsSavedSuccessfully);
                // The saved options travel back to the caller in DataChangedEventArgs.Data, and
                // DataUpdated marks that something changed.
                this.DataChangedEventArgs.Data = options;
                this.DataUpdated = true;
                // Closes only after a successful save; on failure, the catch blocks below keep the
                // dialog open.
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
