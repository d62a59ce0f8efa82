using System;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// The back end's options: its temp folder, and the part sizes (MB) and transfer chunk sizes
    /// (KB) it uses for FTP, Google Drive and e-mail.
    /// </summary>
    internal partial class ApplicationOptions : FormBase
    {
        #region Constructors

        public ApplicationOptions()
            : base(Resources.ApplicationTitle)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private bool ValidateData()
        {
            if (string.IsNullOrWhiteSpace(txtTempFolder.Text))
            {
                ShowWarning(Resources.ValidationFolderPathisNotSpecified);
                txtTempFolder.Focus();
                return false;
            }

            return true;
        }

        private void LoadData()
        {
            ESettings settings = null;
            using (BAL.Settings bal = new BAL.Settings())
            {
                settings = bal.Load();
            }

            // When the back end returns no settings, a new ESettings fills the form with its own
            // defaults.
            SetData(settings ?? new ESettings());
        }

        private void SetData(ESettings settings)
        {
            txtTempFolder.Text = settings.TempFolderPath;
            SetValue(nudFtpFileSize, settings.FtpFileSize);
            SetValue(nudFtpFileChunkSize, settings.FtpFileChunkSize);
            SetValue(nudGoogleFileSize, settings.GoogleFileSize);
            SetValue(nudGoogleFileChunkSize, settings.GoogleFileChunkSize);
            SetValue(nudEmailFileSize, settings.EmailFileSize);
        }

        /// <summary>
        /// A stored value outside the box's range is shown at the nearest limit.
        /// </summary>
        private static void SetValue(NumericUpDown box, int value)
        {
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
            // With Maximum 100, a stored 250 shows as 100 and is written back as 100 on Save.
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private ESettings GetData()
        {
            ESettings settings = new ESettings();
            // Surrounding spaces are not stored. Whitespace-only paths never reach here because
            // ValidateData rejects them.
            settings.TempFolderPath = txtTempFolder.Text.Trim();
            // The (int) cast drops any fraction: 10.7 becomes 10.
            settings.FtpFileSize = (int)nudFtpFileSize.Value;
            settings.FtpFileChunkSize = (int)nudFtpFileChunkSize.Value;
            settings.GoogleFileSize = (int)nudGoogleFileSize.Value;
            settings.GoogleFileChunkSize = (int)nudGoogleFileChunkSize.Value;
            settings.EmailFileSize = (int)nudEmailFileSize.Value;
            return settings;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Loading on Shown lets the form appear before the back end is called. On failure the
        /// error is logged and shown, and the boxes keep their designer values.
        /// </summary>
        private void ApplicationOptions_Shown(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                LoadData();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = txtTempFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtTempFolder.Text = dialog.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateData())
                    return;

                Cursor = Cursors.WaitCursor;
                bool saved;
                using (BAL.Settings bal = new BAL.Settings())
                {
                    saved = bal.Save(GetData());
                }

                // A false result from Save is only a warning. The form stays open with the entries
                // kept.
                if (!saved)
                {
                    ShowWarning(NOT_SAVED_TEXT);
                    return;
                }

                // DataUpdated is set only after a successful save, never on Cancel.
                DataUpdated = true;
                Close();
            }
            catch (BusinessException ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            catch (Exception ex) { LogHelper.WriteLog(ex); ShowError(ex); }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Texts

        private const string NOT_SAVED_TEXT = "The options were not saved.";

        #endregion
    }
}
