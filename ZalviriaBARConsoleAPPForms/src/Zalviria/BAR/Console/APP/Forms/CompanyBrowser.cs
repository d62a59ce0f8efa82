using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.BAR.Console.APP.Forms
{
    /// <summary>
    /// Picks an accounting data store (an Access data folder or a SQL Server connection string)
    /// and, in View mode, the companies in it that the back end lists. OK hands the choice back
    /// through DataChanged as a dictionary: DataSource (DataSourceType), ConnectionString (the
    /// data store as entered), DataDirectory (the data folder for Access, else empty), and the
    /// ticked companies as CompanyCodes and CompanyNames, each entry followed by ';'.
    /// </summary>
    public partial class CompanyBrowser : FormBase
    {
        private ComboBox cmbDataSource;
        private TextBox txtDataStore;
        private Button btnList;
        private DataGridView dgvCompanies;
        private DataGridViewCheckBoxColumn clmnSelect;
        private DataGridViewTextBoxColumn clmnCode;
        private DataGridViewTextBoxColumn clmnName;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// These are the codes passed in. They are used only to tick rows when companies are listed
        /// and are never updated afterwards.
        /// </summary>
        private readonly List<string> selectedCodes;

        public CompanyBrowser(FormMode mode, DataSourceType dataSource, string dataStore, string companyCodes)
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();

            this.cmbDataSource.Items.AddRange(new object[] { DataSourceType.Access, DataSourceType.SqlServer });
            this.cmbDataSource.SelectedItem = dataSource;
            this.txtDataStore.Text = dataStore;
            // Null gives an empty list, and RemoveEmptyEntries drops the trailing ';', so "A;B;"
            // gives A and B. Codes are not trimmed, so matching is exact and case-sensitive.
            this.selectedCodes = (companyCodes ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // A restore destination needs the data store only.
            this.btnList.Visible = mode == FormMode.View;
            this.dgvCompanies.Visible = mode == FormMode.View;
        }

        private DataSourceType DataSource
        {
            // This throws until an item is selected. That happens only if the constructor's
            // dataSource is Access or SqlServer, or once the user picks one.
            get { return (DataSourceType)this.cmbDataSource.SelectedItem; }
        }

        /// <summary>
        /// Lists the companies of the data store through the back end and ticks the ones chosen
        /// before.
        /// </summary>
        private void btnList_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.txtDataStore.Text))
                {
                    this.ShowWarning(Resources.ValidationDirectoryIsNotSpecified);
                    this.txtDataStore.Focus();
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                IList<ECompany> companies;
                using (DAL.DataStoreExplorer explorer = new DAL.DataStoreExplorer())
                {
                    companies = explorer.ListCompanies(this.DataSource, this.txtDataStore.Text.Trim());
                }

                // Clearing keeps a second List from adding rows twice. Ticks come from
                // selectedCodes each time, so ticks changed before listing again are lost.
                this.dgvCompanies.Rows.Clear();
                // A null result from the back end lists no companies.
                foreach (ECompany company in companies ?? new List<ECompany>())
                {
                    this.dgvCompanies.Rows.Add(this.selectedCodes.Contains(company.Code), company.Code, company.Name);
                }
            }
            catch (Exception ex)
            {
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
                if (string.IsNullOrWhiteSpace(this.txtDataStore.Text))
                {
                    this.ShowWarning(Resources.ValidationDirectoryIsNotSpecified);
                    this.txtDataStore.Focus();
                    return;
                }

                // Rows exist only after List. If the grid is hidden or was never listed, empty
                // codes and names are returned, not the ones passed in.
                string codes = string.Empty;
                string names = string.Empty;
                foreach (DataGridViewRow row in this.dgvCompanies.Rows)
                {
                    // A null cell value converts to false.
                    if (Convert.ToBoolean(row.Cells[this.clmnSelect.Index].Value))
                    {
                        // Each entry ends with ';', matching what the constructor parses: ticking
                        // A and B gives "A;B;".
                        codes += row.Cells[this.clmnCode.Index].Value + ";";
                        names += row.Cells[this.clmnName.Index].Value + ";";
                    }
                }

                string dataStore = this.txtDataStore.Text.Trim();
                this.DataChangedEventArgs.Data = new Dictionary<string, object>
                {
                    { "DataSource", this.DataSource },
                    { "ConnectionString", dataStore },
                    { "DataDirectory", this.DataSource == DataSourceType.Access ? dataStore : string.Empty },
                    { "CompanyCodes", codes },
                    { "CompanyNames", names }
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

        private void InitializeComponent()
        {
            Label lblDataSource = new Label();
            Label lblDataStore = new Label();
            this.cmbDataSource = new ComboBox();
            this.txtDataStore = new TextBox();
            this.btnList = new Button();
            this.dgvCompanies = new DataGridView();
            this.clmnSelect = new DataGridViewCheckBoxColumn();
            this.clmnCode = new DataGridViewTextBoxColumn();
            this.clmnName = new DataGridViewTextBoxColumn();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dgvCompanies).BeginInit();
            this.SuspendLayout();

            lblDataSource.Text = "Data source:";
            lblDataSource.SetBounds(12, 15, 100, 20);
            this.cmbDataSource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDataSource.SetBounds(120, 12, 150, 21);
            lblDataStore.Text = "Data folder or connection string:";
            lblDataStore.SetBounds(12, 45, 100, 30);
            this.txtDataStore.SetBounds(120, 45, 340, 20);
            this.btnList.Text = "List";
            this.btnList.SetBounds(470, 43, 75, 23);
            this.btnList.Click += new EventHandler(this.btnList_Click);

            this.clmnSelect.HeaderText = string.Empty;
            this.clmnSelect.Width = 30;
            this.clmnCode.HeaderText = "Code";
            this.clmnCode.ReadOnly = true;
            this.clmnName.HeaderText = "Name";
            this.clmnName.ReadOnly = true;
            this.clmnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvCompanies.Columns.AddRange(new DataGridViewColumn[] { this.clmnSelect, this.clmnCode, this.clmnName });
            this.dgvCompanies.AllowUserToAddRows = false;
            this.dgvCompanies.AllowUserToDeleteRows = false;
            this.dgvCompanies.RowHeadersVisible = false;
            this.dgvCompanies.SetBounds(12, 80, 533, 230);
            this.dgvCompanies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.btnOK.Text = "OK";
            this.btnOK.SetBounds(389, 320, 75, 23);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.SetBounds(470, 320, 75, 23);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.ClientSize = new System.Drawing.Size(557, 355);
            this.Controls.AddRange(new Control[] { lblDataSource, this.cmbDataSource, lblDataStore, this.txtDataStore, this.btnList, this.dgvCompanies, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Company Browser";
            ((System.ComponentModel.ISupportInitialize)this.dgvCompanies).EndInit();
            this.ResumeLayout(false);
        }
    }
}
