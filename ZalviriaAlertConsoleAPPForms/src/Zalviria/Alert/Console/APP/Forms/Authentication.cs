/*
 * Asks for a user name and password for a UNC path. On Windows, OK connects to the path's share
 * with WNetAddConnection2 and no local drive. Elsewhere it only checks that the directory exists.
 * Success closes the form with IsLoggedIn true; failure warns and leaves the form open.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// Logs on to the network share of a UNC data path (\\server\share\...) with a user name and
    /// password before the path is used. IsLoggedIn tells whether the share can now be read.
    /// </summary>
    internal class Authentication : FormBase
    {
        private const int RESOURCETYPE_DISK = 1;

        [StructLayout(LayoutKind.Sequential)]
        private class NETRESOURCE
        {
            public int dwScope;
            /// <summary>
            /// Only the resource type and remote name are set; the local name stays null, so no
            /// drive letter is mapped.
            /// </summary>
            public int dwType = RESOURCETYPE_DISK;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string username, int flags);

        private string path;
        private TextBox txtUsername;
        private TextBox txtPassword;

        public Authentication(string path)
            : base(Resources.ApplicationTitle)
        {
            this.path = path;
            this.InitializeComponent();
        }

        /// <summary>
        /// Stays false unless OK succeeds; Cancel closes the form with it still false.
        /// </summary>
        public bool IsLoggedIn { get; private set; }

        private void InitializeComponent()
        {
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.SuspendLayout();
            FormLayout.SetDialog(this, 430, 110);
            this.txtPassword.UseSystemPasswordChar = true;
            int y = FormLayout.AddRow(this, "User name", this.txtUsername, FormLayout.Left);
            FormLayout.AddRow(this, "Password", this.txtPassword, y);
            FormLayout.AddButton(this, "OK", 98, 74, this.btnOK_Click);
            FormLayout.AddButton(this, "Cancel", 12, 74, (s, e) => this.Close());
            this.Name = "Authentication";
            this.Text = Resources.LoginTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The share is the first two parts of the path: \\server\share\data gives \\server\share.
        /// </summary>
        private string ShareName
        {
            get
            {
                // For "\\srv\data\alerts", the leading backslashes are trimmed, the split gives
                // srv, data and alerts, and the result is "\\srv\data". A one-part path such as
                // "\\srv" is returned as it is.
                string[] parts = this.path.TrimStart('\\').Split('\\');
                return parts.Length > 1 ? string.Format(@"\\{0}\{1}", parts[0], parts[1]) : this.path;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.txtUsername.Text))
                {
                    this.ShowWarning(Resources.ValidationUsernameNotSpecified);
                    this.txtUsername.Focus();
                    return;
                }

                // Only Windows has network logons; elsewhere the path is simply checked.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    NETRESOURCE resource = new NETRESOURCE();
                    resource.lpRemoteName = this.ShareName;
                    // The user name is trimmed but the password is passed exactly as typed. The
                    // flags are 0, and the call returns 0 on success or an error code otherwise.
                    int result = WNetAddConnection2(resource, this.txtPassword.Text, this.txtUsername.Text.Trim(), 0);
                    // A non-zero result still counts as logged in when the path can be read
                    // anyway, for example when the share is already reachable.
                    this.IsLoggedIn = result == 0 || Directory.Exists(this.path);
                }
                else
                {
                    this.IsLoggedIn = Directory.Exists(this.path);
                }

                if (!this.IsLoggedIn)
                {
                    this.ShowWarning(Resources.InvalidUsernamePassword);
                    return;
                }
                // Reached only after a successful logon.
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }
    }
}
