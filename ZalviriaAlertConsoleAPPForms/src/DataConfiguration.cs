/*
 * Edits a single data configuration record in a dialog: a description, an application type, a
 * database type, and connection details whose fields depend on the database type. An ID above zero
 * puts the form in edit mode. Load sets the title, and Shown fills both combo boxes from the
 * business layer and, when editing, reads the stored record back into the controls. Save, Save &
 * Close and the TEST link each run ValidateData first, then build an EDataConfiguration through
 * GetData. GetData packs SQL credentials into a semicolon-joined store string, which SetData
 * splits again. The security-file case also depends on securityFileInfo, which only the browse
 * link fills.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class DataConfiguration : FormBase
    {
        #region Fields

        /// <summary>
        /// Zero or below means a record not yet saved; after the first save in add mode it holds
        /// the ID returned by the business layer.
        /// </summary>
        private long dataConfigID;
        /// <summary>
        /// The description as loaded or last saved. ValidateData compares against it so that an
        /// unchanged description in edit mode skips the uniqueness lookup.
        /// </summary>
        private string description;
        /// <summary>
        /// Filled only by linkBrowser_LinkClicked. ValidateData rejects SqlServer_SecurityFile
        /// while it is null, and GetData reads the companies and credentials from it.
        /// </summary>
        private ESecurityFileInfo securityFileInfo = null;
        #endregion

        #region Constructors

        /// <summary>
        /// Passing an ID of zero or less opens the form for adding; a positive ID makes EditMode
        /// true and causes SetData to load that record on Shown.
        /// </summary>
        public DataConfiguration(long id)
        {
            InitializeComponent();
            this.DataConfigID = id;
        }

        #endregion

        #region Properties

        private long DataConfigID
        {
            get { return this.dataConfigID; }
            set { this.dataConfigID = value; }
        }

        /// <summary>
        /// Derived rather than stored, so it flips to true as soon as a save in add mode assigns
        /// the new ID; later saves then take the edit path.
        /// </summary>
        private bool EditMode
        {
            get { return this.DataConfigID > 0; }
        }

        private string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates form data
        /// </summary>
        private bool ValidateData()
        {
            // Checks run in screen order, and the first failure warns, focuses the offending
            // control and returns false. The user therefore sees one problem at a time.
            if (string.IsNullOrWhiteSpace(this.txtDescription.Text.Trim()))
            {
                this.ShowWarning(Resources.ValidationDescIsNotSpecified);
                this.txtDescription.Focus();
                return false;
            }

            if (this.cmbApplicationType.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationAppTypeIsNotSpecified);
                this.cmbApplicationType.Focus();
                return false;
            }

            if (this.cmbDatabaseType.SelectedItem == null)
            {
                this.ShowWarning(Resources.ValidationDatatBaseTypeIsNotSpecified);
                this.cmbDatabaseType.Focus();
                return false;
            }

            // Safe to cast here only because the null check above has already returned for an
            // empty selection.
            DatabaseType databaseType =
                ((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key;
            if (databaseType == DatabaseType.SqlServer)
            {
                if (string.IsNullOrWhiteSpace(this.txtServerName.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);
                    this.txtServerName.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(this.txtUserName.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationNameIsNotSpecified);
                    this.txtUserName.Focus();
                    return false;
                }
                if (string.IsNullOrWhiteSpace(this.txtPassword.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationPasswordNotSpecified);
                    this.txtPassword.Focus();
                    return false;
                }
            }
            else if (databaseType == DatabaseType.Access)
            {
                // For Access the path must be an existing directory, not a file; the folder dialog
                // in linkBrowser_LinkClicked supplies such a path.
                if (string.IsNullOrWhiteSpace(this.txtDataPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationDataPathNotSpecified);
                    this.txtDataPath.Focus();
                    return false;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(this.txtDataPath.Text.Trim()))
                    {
                        if (!Directory.Exists(this.txtDataPath.Text.Trim()))
                        {
                            this.ShowWarning(Resources.ValidationDatabasePathNotExist);
                            this.txtDataPath.Focus();
                            return false;
                        }
                    }
                }
            }
            else if (databaseType == DatabaseType.SqlServer_SecurityFile)
            {
                // For the security-file type the path must name an existing file, and the file
                // must also have been loaded into securityFileInfo.
                if (string.IsNullOrWhiteSpace(this.txtDataPath.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationSecurityFileIsNotSpecified);
                    this.txtDataPath.Focus();
                    return false;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(this.txtDataPath.Text.Trim()))
                    {
                        if (!File.Exists(this.txtDataPath.Text.Trim()))
                        {
                            this.ShowWarning(Resources.ValidationSecurityFileNotExist);
                            this.txtDataPath.Focus();
                            return false;
                        }
                    }
                }

                if(this.securityFileInfo == null)
                {
                    this.ShowWarning(Resources.ValidationSecurityFileNotValid);
                    this.txtDataPath.Focus();
                    return false;
                }

            }
            else
            {
                // Any remaining type, which includes FileSystem, only needs the server field;
                // GetData stores that field alone.
                if (string.IsNullOrWhiteSpace(this.txtServerName.Text.Trim()))
                {
                    this.ShowWarning(Resources.ValidationServerIsNotSpecified);
                    this.txtServerName.Focus();
                    return false;
                }
            }
            // Uniqueness is checked against the business layer only after all local checks pass,
            // so a database lookup is never made for an incomplete form.
            using (Zalviria.Alert.Console.BAL.DataConfiguration dataConfiguration = new Zalviria.Alert.Console.BAL.DataConfiguration())
            {
                if (!this.EditMode)
                {
                    if (dataConfiguration.IsDescriptionExist(this.txtDescription.Text.Trim().ToLower()))
                    {
                        this.ShowWarning(string.Format(Resources.WarningDescExist,
                            this.txtDescription.Text.Trim()));
                        this.txtDescription.Focus();
                        return false;
                    }
                }
                else
                {
                    // In edit mode the lookup happens only when the trimmed text differs
                    // case-insensitively from the loaded description. For example, loaded "Main"
                    // and typed "main " needs no lookup, while typed "Branch" does.
                    if (this.Description != null)
                    {
                        if (!this.txtDescription.Text.Trim().ToLower().Equals(this.Description.ToLower()))
                        {
                            if (dataConfiguration.IsDescriptionExist(this.txtDescription.Text.Trim().ToLower()))
                            {
                                this.ShowWarning(string.Format(Resources.WarningDescExist,
                                    this.txtDescription.Text.Trim()));
                                this.txtDescription.Focus();
                                return false;
                            }

                            this.Description = this.txtDescription.Text;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For an edit with ID 7, the title is the formatted edit title, then the separator
        /// resource, then 7. An unsaved record gets the add title with no ID.
        /// </summary>
        private void SetTitle()
        {
            if (this.EditMode)
            {
                string title = string.Format(Resources.DataConfigurationTitle,
                    Zalviria.Alert.Console.APP.Properties.Resources.EditText);
                this.Text = string.Format("{0} {1} {2}", title,
                    Zalviria.Alert.Console.APP.Properties.Resources.ApplicationTitleSeparator,
                    this.DataConfigID);
            }
            else
            {
                this.Text = string.Format(Zalviria.Alert.Console.APP.Properties.Resources.DataConfigurationTitle,
                    Zalviria.Alert.Console.APP.Properties.Resources.AddText);
            }
        }

        /// <summary>
        /// Walks every bound KeyValuePair and selects the one whose key matches. If none matches,
        /// the current selection is left as it is.
        /// </summary>
        private void SetApplicationType(ComboBox cmb, ApplicationType key)
        {
            foreach (KeyValuePair<ApplicationType, string> pair in cmb.Items)
            {
                if (pair.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(pair);
                }
            }
        }

        /// <summary>
        /// Same matching as SetApplicationType. Selecting an item here raises
        /// cmbDatabaseType_SelectedIndexChanged, which swaps panels and clears the text boxes.
        /// </summary>
        private void SetDatabasetype(ComboBox cmb, DatabaseType key)
        {
            foreach (KeyValuePair<DatabaseType, string> pair in cmb.Items)
            {
                if (pair.Key.Equals(key))
                {
                    cmb.SelectedIndex = cmb.Items.IndexOf(pair);
                }
            }
        }

        private void LoadApplicationType()
        {
            List<KeyValuePair<ApplicationType, string>> appliationTypes = null;
            // The list is read before the business object is disposed and bound afterwards.
            // DisplayMember and ValueMember then point at the pair's Value and Key.
            using (Zalviria.Alert.Console.BAL.DataConfiguration business = new Zalviria.Alert.Console.BAL.DataConfiguration())
            {
                appliationTypes = business.ApplicationTypes;
            }
            this.cmbApplicationType.DataSource = appliationTypes;
            this.cmbApplicationType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cmbApplicationType.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbApplicationType.DisplayMember = "Value";
            this.cmbApplicationType.ValueMember = "Key";
        }

        private void LoadDatabaseType()
        {
            List<KeyValuePair<DatabaseType, string>> databaseTypes = null;
            using (Zalviria.Alert.Console.BAL.DataConfiguration business = new Zalviria.Alert.Console.BAL.DataConfiguration())
            {
                databaseTypes = business.DatabaseTypes;
            }
            this.cmbDatabaseType.DataSource = databaseTypes;
            this.cmbDatabaseType.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cmbDatabaseType.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbDatabaseType.DisplayMember = "Value";
            this.cmbDatabaseType.ValueMember = "Key";
        }

        /// <summary>
        /// Builds the record from the controls and expects ValidateData to have passed, since both
        /// combo selections are cast without a null check.
        /// </summary>
        private EDataConfiguration GetData()
        {
            EDataConfiguration eDataConfig = new EDataConfiguration();
            eDataConfig.Desc = this.txtDescription.Text.Trim();
            eDataConfig.ApplicationType =
                ((KeyValuePair<ApplicationType, string>)this.cmbApplicationType.SelectedItem).Key;
            eDataConfig.DatabaseType =
                ((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key;
            if (eDataConfig.DatabaseType == DatabaseType.Access)
            {
                eDataConfig.DatabaseStore = this.txtDataPath.Text.Trim();
            }
            else if (eDataConfig.DatabaseType == DatabaseType.SqlServer)
            {
                //server;username;password
                eDataConfig.DatabaseStore = string.Format("{0};{1};{2}",
                    this.txtServerName.Text.Trim(),
                    this.txtUserName.Text.Trim(),
                    this.txtPassword.Text.Trim());
            }
            else if (eDataConfig.DatabaseType == DatabaseType.SqlServer_SecurityFile)
            {                
                // Server, username and password come from the loaded security file, not from the
                // text boxes, and are joined in the same server;username;password form as the
                // SqlServer case.
                eDataConfig.Companies = securityFileInfo.Companies;
                eDataConfig.SecurityFilePath = this.txtDataPath.Text.Trim();
                eDataConfig.DatabaseStore = string.Format("{0};{1};{2}",
                        securityFileInfo.Server,
                        securityFileInfo.Username,
                        securityFileInfo.Password);
            }
            else
            {
                // FileSystem and any other type store only the server text, such as the default
                // URL set by the selection handler.
                eDataConfig.DatabaseStore = this.txtServerName.Text.Trim();
            }
            // The ID is set only for an existing record, so in add mode Save receives an entity
            // with no ID assigned here.
            if (this.DataConfigID > 0) eDataConfig.ID = this.DataConfigID;
            return eDataConfig;
        }

        private void SetData()
        {
            EDataConfiguration eDataConfig = null;
            using (Zalviria.Alert.Console.BAL.DataConfiguration business = new Zalviria.Alert.Console.BAL.DataConfiguration())
            {
                // Runs only for a positive ID (see LoadData) and uses the returned entity without
                // a null check.
                eDataConfig = business.Get(this.DataConfigID);
            }

            // Keeps the loaded description so that ValidateData can tell whether the user changed
            // it.
            this.Description = this.txtDescription.Text = eDataConfig.Desc;
            this.SetApplicationType(this.cmbApplicationType, eDataConfig.ApplicationType);
            this.cmbApplicationType.SelectedItem = eDataConfig.DatabaseType;
            // The database type is selected before any text box is filled. The selection handler
            // it triggers clears txtServerName and txtDataPath, so filling them afterwards keeps
            // the loaded values.
            this.SetDatabasetype(this.cmbDatabaseType, eDataConfig.DatabaseType);
            if (eDataConfig.DatabaseType == DatabaseType.Access)
            {
                this.txtDataPath.Text = eDataConfig.DatabaseStore;                
            }
            else if (eDataConfig.DatabaseType == DatabaseType.FileSystem)
            {
                this.txtDataPath.Text = eDataConfig.DatabaseStore;               
            }
            else
            {
                // Every type except Access and FileSystem is read back as "server;username;password".
                // The store must hold at least three parts or the indexing below throws, and a
                // part that contains ';' moves the rest along by one.
                string[] dbStoreArray = eDataConfig.DatabaseStore.Split(';');
                //server;username;password
                this.txtServerName.Text = dbStoreArray[0];
                // A store of "srv;sa;pw" gives server "srv", username "sa" and password "pw".
                this.txtUserName.Text = dbStoreArray[1];
                this.txtPassword.Text = dbStoreArray[2];

                // Also restores the security-file path for types that keep one alongside the
                // credentials.
                this.txtDataPath.Text = eDataConfig.SecurityFilePath;
            }
            
        }

        /// <summary>
        /// The combo boxes must be bound before SetData, because SetApplicationType and
        /// SetDatabasetype search the bound items.
        /// </summary>
        private void LoadData()
        {
            this.LoadApplicationType();
            this.LoadDatabaseType();
            if (this.DataConfigID > 0)
            {
                this.SetData();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the title is set on Load; the data itself is read in Shown, after the form is on
        /// screen.
        /// </summary>
        private void DataConfiguration_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetTitle();
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        /// <summary>
        /// Any failure while reading lists or the record is logged and shown, and the form stays
        /// open.
        /// </summary>
        private void DataConfiguration_Shown(object sender, EventArgs e)
        {
            try
            {
                this.LoadData();
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            EDataConfiguration eDataConfig = null;
            try
            {
                // A failed validation has already shown its warning, so the handler just returns.
                if (!this.ValidateData()) return;
                using (Zalviria.Alert.Console.BAL.DataConfiguration business = new Zalviria.Alert.Console.BAL.DataConfiguration())
                {
                    eDataConfig = this.GetData();
                    if (this.EditMode)
                    {
                        business.Save(eDataConfig);
                    }
                    else
                    {
                        // The first save in add mode keeps the new ID and description. EditMode
                        // then becomes true, and a second click updates the same record instead of
                        // inserting another.
                        this.DataConfigID = business.Save(eDataConfig);
                        this.Description = eDataConfig.Desc;
                    }
                }
                // Flags the change through the FormBase property. The form stays open and the
                // title is refreshed to the edit form.
                this.DataUpdated = true;
                this.ShowInformation(string.Format(Resources.DataConfigurationSaved,
                    this.txtDescription.Text.Trim()));
                this.SetTitle();
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        private void btnSaveAndClose_Click(object sender, EventArgs e)
        {
            EDataConfiguration eDataConfig = null;
            try
            {
                if (!this.ValidateData()) return;
                using (Zalviria.Alert.Console.BAL.DataConfiguration business = new Zalviria.Alert.Console.BAL.DataConfiguration())
                {
                    eDataConfig = this.GetData();
                    if (this.EditMode)
                    {
                        business.Save(eDataConfig);
                    }
                    else
                    {
                        // Only the ID is kept here, because the form closes right after.
                        this.DataConfigID = business.Save(eDataConfig);
                    }
                }
                // The change is flagged before Close, so the flag is already set when the form
                // closes.
                this.DataUpdated = true;                
                this.Close();
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        private void btnBrowser_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The designer also sets this button as the form's CancelButton with a Cancel
        /// DialogResult, so Esc leads here too.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        #endregion

        /// <summary>
        /// Fires whenever the selection changes, including the initial data binding and
        /// SetDatabasetype during load. The text boxes it clears are therefore filled by SetData
        /// only after it has run.
        /// </summary>
        private void cmbDatabaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key == DatabaseType.SqlServer)
                {
                    // SqlServer shows the full credentials panel and starts with an empty server
                    // name.
                    this.pnlAccess.Visible = false;
                    this.pnlSQL.Visible = true;
                    this.txtUserName.Visible = true;
                    this.txtPassword.Visible = true;
                    this.lblUserName.Visible = true;
                    this.lblPassword.Visible = true;
                    this.txtServerName.Text = string.Empty;
                }
                else if (((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key ==
                    DatabaseType.FileSystem)
                {
                    // FileSystem reuses the SQL panel but hides the username and password rows,
                    // and pre-fills the server field with a local URL.
                    this.pnlAccess.Visible = false;
                    this.pnlSQL.Visible = true;
                    this.txtUserName.Visible = false;
                    this.txtPassword.Visible = false;
                    this.lblUserName.Visible = false;
                    this.lblPassword.Visible = false;
                    this.txtServerName.Text = "http://localhost:9000/";
                }
                else
                {
                    if (((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key ==
                        DatabaseType.Access)
                    {
                        // Access and every other remaining type share the path panel; only the
                        // link caption changes between a database folder and a security file.
                        this.linkBrowser.Text =
                       Resources.TextDatabasePath;
                    }
                    else 
                    {
                        this.linkBrowser.Text =
                          Resources.TextSecurityFile;
                    }

                    this.txtDataPath.Text = string.Empty;
                    this.pnlAccess.Visible = true;
                    this.pnlSQL.Visible = false;
                    // The path panel is moved onto the SQL panel's position, so whichever panel is
                    // visible sits in the same spot below the combo boxes.
                    this.pnlAccess.Location = new System.Drawing.Point(this.pnlSQL.Location.X, this.pnlSQL.Location.Y);
                }
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        /// <summary>
        /// Validation runs first, so a test also triggers the duplicate-description lookup and
        /// every required-field check.
        /// </summary>
        private void linklblTestConnection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool result = false;
            try
            {
                if (!this.ValidateData()) return;

                // FileSystem reports success without contacting anything.
                if (((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key ==
                    DatabaseType.FileSystem)
                {
                    this.ShowInformation(Resources.DatabaseConnectionSucceed);
                    return;
                }
                EDataConfiguration eDataConfig = this.GetData();
                if (eDataConfig.DatabaseType == DatabaseType.Access)
                {
                    // An Access store path starting with a backslash opens the Authentication
                    // dialog first. The test stops quietly if that dialog ends without a login.
                    if (eDataConfig.DatabaseStore.StartsWith(@"\"))
                    {
                        using (Authentication authForm = new Authentication(eDataConfig.DatabaseStore))
                        {
                            authForm.ShowDialog();
                            if (!authForm.IsLoggedIn) return;
                        }
                    }
                }
                using (Zalviria.Alert.Console.BAL.DataStoreExplorer business = new Zalviria.Alert.Console.BAL.DataStoreExplorer())
                {
                    // The outcome is a plain boolean; exceptions from the test are logged and
                    // shown by the catch blocks below.
                    result = business.TestDatabaseConnection(eDataConfig);
                }

                if (result)
                    this.ShowInformation(Resources.DatabaseConnectionSucceed);
                else
                    this.ShowWarning(Resources.DatabaseConnectionFailed);
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }

        /// <summary>
        /// Link clicked to selecte database path
        /// </summary>
        private void linkBrowser_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Without a selected type there is no way to choose between the folder and file
                // dialogs, so nothing happens.
                if (this.cmbDatabaseType.SelectedItem == null) return;
                if (((KeyValuePair<DatabaseType, string>)this.cmbDatabaseType.SelectedItem).Key ==
                    DatabaseType.Access)
                {
                    // Access expects a directory, which ValidateData checks with Directory.Exists.
                    using (FolderBrowserDialog fb = new FolderBrowserDialog())
                    {
                        if (fb.ShowDialog() == DialogResult.OK)
                        {
                            this.txtDataPath.Text = fb.SelectedPath;
                        }
                    }
                }
                else
                {
                    // Other types pick a single file, which ValidateData checks with File.Exists.
                    using (OpenFileDialog fb = new OpenFileDialog())
                    {
                        if (fb.ShowDialog() == DialogResult.OK)
                            this.txtDataPath.Text = fb.FileName;

                        // The file is loaded whether or not the dialog was confirmed, using
                        // whatever path the text box then holds. The result replaces
                        // securityFileInfo, which GetData later reads.
                        using (Zalviria.Alert.Console.BAL.BuildSecurityFile business = new Zalviria.Alert.Console.BAL.BuildSecurityFile())
                        {
                            this.securityFileInfo = business.Load(this.txtDataPath.Text.Trim());
                        }

                     }

                   
                }
            }
            catch (BusinessException exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                this.ShowError(exp);
            }
        }
    }
}
