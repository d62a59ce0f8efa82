/*
 * Lets the user view and change the folder that holds the back end's database. When the form is
 * first shown, the current path is read through DAL.DatabaseManager.Load. The user can type a path
 * or pick one with the browse button. Save checks the text, asks for confirmation and passes an
 * EDatabase with the trimmed path to DAL.DatabaseManager.Save. DataUpdated is set only after Save
 * returns without throwing. Any failure is logged and shown, and the form stays open so the user
 * can try again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.BAR.Console.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Shows and changes the folder of the back end's database (the DatabasePath registry value).
    /// Saving stops the data service, writes the value and starts the service again (DAL
    /// DatabaseManager); both need administrator rights.
    /// </summary>
    internal partial class DatabaseManager : FormBase
    {
        #region Constructors

        public DatabaseManager()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private bool ValidateData()
        {
            // Whitespace-only text is caught here, so the existence check below never sees an
            // empty path.
            if (string.IsNullOrWhiteSpace(txtPath.Text))
            {
                ShowWarning(Resources.ValidationFolderPathisNotSpecified);
                txtPath.Focus();
                return false;
            }

            // Uses the trimmed text, the same value that Save writes, so a path with stray spaces
            // passes if the folder exists.
            if (!Directory.Exists(txtPath.Text.Trim()))
            {
                ShowWarning(Resources.ValidationFolderPathNotExist);
                txtPath.Focus();
                return false;
            }

            return true;
        }

        private void LoadData()
        {
            // A new DAL object is disposed after each call, so no connection is held while the
            // form is open.
            using (DAL.DatabaseManager dal = new DAL.DatabaseManager())
            {
                txtPath.Text = dal.Load().Path;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Loading on Shown rather than on Load means the window is visible when an error box
        /// appears.
        /// </summary>
        private void DatabaseManager_Shown(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The dialog opens at the current folder; cancelling it leaves the text box
                // unchanged.
                dialog.SelectedPath = txtPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtPath.Text = dialog.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateData())
                    return;

                // Validation comes first, so the user is asked only about a path that exists;
                // answering No writes nothing.
                if (ShowQuestion(SERVICE_RESTART_QUESTION) != DialogResult.Yes)
                    return;

                Cursor = Cursors.WaitCursor;
                EDatabase database = new EDatabase();
                database.Path = txtPath.Text.Trim();
                using (DAL.DatabaseManager dal = new DAL.DatabaseManager())
                {
                    dal.Save(database);
                }

                // This is reached only when Save did not throw; an exception skips it and the form
                // stays open.
                DataUpdated = true;
                ShowInformation(SAVED_TEXT);
                Close();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                // The wait cursor is reset on every path, including validation returns, refusals
                // and failures.
                Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing here leaves DataUpdated untouched, so callers see no change.
            Close();
        }

        #endregion

        #region Texts

        private const string SERVICE_RESTART_QUESTION = "The data service is stopped while the database location changes, and started again.\r\n\r\nDo you want to continue?";
        private const string SAVED_TEXT = "The database location was changed.";

        #endregion
    }
}
