/*
 * Lets the user view and change the database folder through a BAL.DatabaseManager business object,
 * which is created and disposed for each call. When the window is shown, it loads the current path
 * into the text box. Browse replaces the text with a folder picked in the standard dialog. Save
 * checks the path, builds an EDatabase from the text box and the two check boxes, and hands it to
 * the business object. If that succeeds, it reports success, sets DataUpdated and closes. Any
 * exception is logged and shown, and the window stays open.
 */
using System;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Changes the folder the data service keeps its database in, optionally moving the files
    /// there; the service is stopped and started again around the change.
    /// </summary>
    internal class DatabaseManager : FormBase
    {
        /// <summary>
        /// Filled when the window is shown and by Browse; its trimmed text becomes EDatabase.Path
        /// on Save.
        /// </summary>
        private TextBox txtPath;
        private CheckBox chkMove;
        /// <summary>
        /// Copied to EDatabase.Overwrite on its own; the form does not disable it when chkMove is
        /// unchecked.
        /// </summary>
        private CheckBox chkOverwrite;

        public DatabaseManager()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The path row starts at y = 12 with a 270-wide box. The browse button sits 6 pixels to
        /// its right and 1 pixel higher. Both bottom buttons are 80 wide at y = 104 in a 470-wide
        /// client, so Save starts at 470 − 98 − 80 = 292 and Close at 470 − 12 − 80 = 378.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPath = new TextBox();
            this.chkMove = new CheckBox();
            this.chkOverwrite = new CheckBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 470, 140);
            this.chkMove.Text = "Move the database files to the new folder";
            this.chkOverwrite.Text = "Overwrite files already there";
            int y = FormLayout.AddRow(this, Resources.TextDatabasePath, this.txtPath, FormLayout.Left, 270);
            Button btnBrowse = new Button();
            btnBrowse.Text = "...";
            btnBrowse.Size = new System.Drawing.Size(40, 22);
            btnBrowse.Location = new System.Drawing.Point(this.txtPath.Right + 6, this.txtPath.Top - 1);
            btnBrowse.Click += this.btnBrowse_Click;
            this.Controls.Add(btnBrowse);
            y = FormLayout.AddRow(this, string.Empty, this.chkMove, y, 300);
            FormLayout.AddRow(this, string.Empty, this.chkOverwrite, y, 300);
            FormLayout.AddButton(this, Resources.TitleSave, 98, 104, this.btnSave_Click);
            FormLayout.AddButton(this, "Close", 12, 104, (s, e) => this.Close());
            this.Name = "DatabaseManager";
            this.Text = Resources.DatabaseManagerTitle;
            this.Shown += this.DatabaseManager_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs once the window is visible. If the load fails, the box stays empty and the window
        /// stays open, so the user can still type a path and save.
        /// </summary>
        private void DatabaseManager_Shown(object sender, EventArgs e)
        {
            try
            {
                using (BAL.DatabaseManager business = new BAL.DatabaseManager())
                {
                    this.txtPath.Text = business.Load().Path;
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

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The picker opens at whatever the box holds; Cancel leaves the box unchanged.
                dialog.SelectedPath = this.txtPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.txtPath.Text = dialog.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank or whitespace-only path stops here with a warning, before the cursor
                // changes or any call is made.
                if (string.IsNullOrWhiteSpace(this.txtPath.Text))
                {
                    this.ShowWarning(Resources.ValidationDatabasePathNotSpecified);
                    this.txtPath.Focus();
                    return;
                }
                EDatabase database = new EDatabase();
                database.Path = this.txtPath.Text.Trim();
                database.Move = this.chkMove.Checked;
                database.Overwrite = this.chkOverwrite.Checked;
                // Reset in the finally block, so the cursor returns to normal whether Save
                // succeeds or throws.
                Cursor = Cursors.WaitCursor;
                using (BAL.DatabaseManager business = new BAL.DatabaseManager())
                {
                    // If Save throws, the success message, DataUpdated and Close are all skipped.
                    business.Save(database);
                }
                this.ShowInformation(Resources.DatabaseSettingsSavedSuccessfully);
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
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
