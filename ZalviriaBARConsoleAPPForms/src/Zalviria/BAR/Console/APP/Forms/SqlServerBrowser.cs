/*
 * Edits a SQL Server login in three text boxes and, in View mode, a ticked list of that server's
 * databases. The constructor fills the boxes and pre-ticks the names passed in. The
 * ConnectionString property rebuilds a string from the boxes on every read, and both List and OK
 * use it. List reads database names from sys.databases. OK packs the result into
 * DataChangedEventArgs.Data and sets DataUpdated before closing, while Cancel or Esc close without
 * setting either.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Builds a SQL Server connection string from a server and a login (Windows authentication
    /// when the user name is blank) and, in View mode, lets the user tick databases of that
    /// server. OK hands the choice back through DataChanged as a dictionary: ConnectionString and
    /// Databases (the ticked names joined by ',').
    /// </summary>
    public partial class SqlServerBrowser : FormBase
    {
        private TextBox txtServer;
        private TextBox txtUsername;
        private TextBox txtPassword;
        private Button btnList;
        /// <summary>
        /// Outside View mode this list is hidden but keeps the names ticked by the constructor, so
        /// OK still returns them.
        /// </summary>
        private CheckedListBox clbDatabases;
        private Button btnOK;
        private Button btnCancel;

        public SqlServerBrowser(FormMode mode, string connectionString, string databases)
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();

            // Only DataSource, UserID and Password are read here, and any other keyword in the
            // given string is lost, because ConnectionString builds a fresh string from the boxes.
            if (!string.IsNullOrWhiteSpace(connectionString))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                this.txtServer.Text = builder.DataSource;
                this.txtUsername.Text = builder.UserID;
                this.txtPassword.Text = builder.Password;
            }

            // Names may be split by ',' or ';', and a null value gives none; for example "Sales;
            // HR,,Ops" adds Sales, HR and Ops, all ticked.
            foreach (string database in (databases ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                this.clbDatabases.Items.Add(database.Trim(), true);
            }

            // A restore destination needs the connection only.
            this.btnList.Visible = mode == FormMode.View;
            this.clbDatabases.Visible = mode == FormMode.View;
        }

        /// <summary>
        /// A blank user name switches to Windows authentication and ignores the password box; the
        /// server and user name are trimmed, but the password is taken as typed.
        /// </summary>
        private string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.DataSource = this.txtServer.Text.Trim();
                if (string.IsNullOrWhiteSpace(this.txtUsername.Text))
                {
                    builder.IntegratedSecurity = true;
                }
                else
                {
                    builder.UserID = this.txtUsername.Text.Trim();
                    builder.Password = this.txtPassword.Text;
                }

                return builder.ConnectionString;
            }
        }

        /// <summary>
        /// Lists the databases of the server, keeping the ticks of the names chosen before.
        /// </summary>
        private void btnList_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.txtServer.Text))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);
                    this.txtServer.Focus();
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                // Ticks are copied before Clear wipes them, then restored by exact, case-sensitive
                // name match, so a ticked name that the server does not list disappears.
                List<string> ticked = this.clbDatabases.CheckedItems.Cast<string>().ToList();
                this.clbDatabases.Items.Clear();
                using (SqlConnection connection = new SqlConnection(this.ConnectionString))
                using (SqlCommand command = new SqlCommand("SELECT name FROM sys.databases ORDER BY name", connection))
                {
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string name = reader.GetString(0);
                            this.clbDatabases.Items.Add(name, ticked.Contains(name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection and query errors are logged and shown, and finally restores the
                // cursor on every path, including the early return.
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the server is required, so a user name without a password is accepted.
                if (string.IsNullOrWhiteSpace(this.txtServer.Text))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);
                    this.txtServer.Focus();
                    return;
                }

                // Databases is an empty string when nothing is ticked.
                this.DataChangedEventArgs.Data = new Dictionary<string, object>
                {
                    { "ConnectionString", this.ConnectionString },
                    { "Databases", string.Join(",", this.clbDatabases.CheckedItems.Cast<string>()) }
                };
                this.DataUpdated = true;
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                this.ShowError(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Controls are placed at fixed pixel positions; Enter triggers OK and Esc triggers Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblServer = new Label();
            Label lblUsername = new Label();
            Label lblPassword = new Label();
            this.txtServer = new TextBox();
            this.txtUsername = new TextBox();
            this.txtPassword = new TextBox();
            this.btnList = new Button();
            this.clbDatabases = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            lblServer.Text = "Server:";
            lblServer.SetBounds(12, 15, 100, 20);
            this.txtServer.SetBounds(120, 12, 250, 20);
            lblUsername.Text = "User name:";
            lblUsername.SetBounds(12, 45, 100, 20);
            this.txtUsername.SetBounds(120, 42, 250, 20);
            lblPassword.Text = "Password:";
            lblPassword.SetBounds(12, 75, 100, 20);
            this.txtPassword.SetBounds(120, 72, 250, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.btnList.Text = "List";
            this.btnList.SetBounds(380, 70, 75, 23);
            this.btnList.Click += new EventHandler(this.btnList_Click);
            this.clbDatabases.CheckOnClick = true;
            this.clbDatabases.SetBounds(12, 105, 443, 180);

            this.btnOK.Text = "OK";
            this.btnOK.SetBounds(299, 295, 75, 23);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.SetBounds(380, 295, 75, 23);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.ClientSize = new System.Drawing.Size(467, 330);
            this.Controls.AddRange(new Control[] { lblServer, this.txtServer, lblUsername, this.txtUsername, lblPassword, this.txtPassword, this.btnList, this.clbDatabases, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SQL Server Browser";
            this.ResumeLayout(false);
        }
    }
}
