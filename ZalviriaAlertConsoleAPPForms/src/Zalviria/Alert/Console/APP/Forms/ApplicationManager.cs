/*
 * Builds the console's main window entirely in code and drives it from BAL classes created per
 * call and disposed at once. Load initialises the business layer and hooks the shared background
 * worker; Shown then fills the status bar, the guide, the alert folders and the insight grids, and
 * only after that starts the worker. Each worker completion redraws the insight grids and restarts
 * the worker, giving a refresh every 30 seconds. User actions go through Run, which shows a wait
 * cursor and logs and reports any exception, so a failing action leaves the window open. Closing
 * needs a Yes, then stops the worker and terminates the business layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Console.APP.Properties;
using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Console.Common.Caching;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;

namespace Zalviria.Alert.Console.APP.Forms
{
    /// <summary>
    /// The main window. On load it initialises the application (registry, cache) as
    /// BAL.ApplicationManager does and checks the licence; its pages are the product insight
    /// (queued messages and today's history, refreshed by LoadDataBackgroundProcess), the
    /// configuration guide and the gateway (the manual and automatic alerts and the drafts). The
    /// menus open every other window of the console.
    /// </summary>
    internal class ApplicationManager : FormBase
    {
        /// <summary>
        /// Milliseconds between two refreshes of the product insight page.
        /// </summary>
        private const int AUTO_REFRESH_INTERVAL = 30000;

        /// <summary>
        /// AlertManager.List filter values: trigger type manual (0), automatic (1), drafts (2).
        /// </summary>
        private const int FILTER_DRAFT = 2;

        /// <summary>
        /// Owns the three context menus, which are created with it as their container.
        /// </summary>
        private IContainer components;
        private MenuStrip mnuMain;
        private ToolStrip tsMain;
        private StatusStrip ssMain;
        private ToolStripStatusLabel sslblMachineInfo;
        private ToolStripStatusLabel sslblLicenseInfo;
        private TabControl tcApplicationManager;
        private GridViewEx dgvQueue;
        private GridViewEx dgvHistory;
        private Label lblQueue;
        private Label lblHistory;
        private TreeView trvConfigurationGuide;
        private Label lblConfigurationGuide;
        private ListBox lstAlertFolder;
        private GridViewEx dgvAlert;
        /// <summary>
        /// Stays null if Initialize throws during Load, in which case StartWorker and the close
        /// handler skip it.
        /// </summary>
        private LoadDataBackgroundProcess loadDataWorker;

        /// <summary>
        /// The title resource is passed to FormBase and also set as Text in InitializeComponent.
        /// </summary>
        public ApplicationManager()
            : base(Resources.ApplicationTitle)
        {
            this.InitializeComponent();
        }

        #region Layout

        /// <summary>
        /// Adds a drop-down entry under parent and returns it, so menus are built in one call per
        /// entry.
        /// </summary>
        private ToolStripMenuItem MenuItem(ToolStripMenuItem parent, string text, Image image, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, click);
            parent.DropDownItems.Add(item);
            return item;
        }

        /// <summary>
        /// Makes a read-only, single-row-select grid with one text column per name. Each name is
        /// both the bound property and the header, except that the property "Recepient" is shown
        /// under the header "Recipient"; AutoGenerateColumns is off, so properties not listed never
        /// appear.
        /// </summary>
        private GridViewEx Grid(string[] columns)
        {
            GridViewEx grid = new GridViewEx();
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.ReadOnly = true;
            grid.MultiSelect = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.AutoGenerateColumns = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string column in columns)
            {
                DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                textColumn.Name = "clmn" + column;
                textColumn.DataPropertyName = column;
                textColumn.HeaderText = column == "Recepient" ? "Recipient" : column;
                grid.Columns.Add(textColumn);
            }
            return grid;
        }

        /// <summary>
        /// The fill tab control is added to Controls before the strips, and each grid before its
        /// top label, so the docked strips and labels claim their edges first and the fill controls
        /// take what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.mnuMain = new MenuStrip();
            this.tsMain = new ToolStrip();
            this.ssMain = new StatusStrip();
            this.sslblMachineInfo = new ToolStripStatusLabel();
            this.sslblLicenseInfo = new ToolStripStatusLabel();
            this.tcApplicationManager = new TabControl();
            this.dgvQueue = this.Grid(new string[] { "Description", "Subject", "AlertType", "Name", "Email", "SmtpGroup" });
            this.dgvHistory = this.Grid(new string[] { "Date", "Description", "Status", "Recepient", "From", "Error" });
            this.lblQueue = new Label();
            this.lblHistory = new Label();
            this.trvConfigurationGuide = new TreeView();
            this.lblConfigurationGuide = new Label();
            this.lstAlertFolder = new ListBox();
            this.dgvAlert = this.Grid(new string[] { "ID", "Description", "Enable", "CreationDate" });
            this.SuspendLayout();

            // Menus
            ToolStripMenuItem mnuFile = new ToolStripMenuItem("&File");
            this.MenuItem(mnuFile, "&Compose alert...", Resources.Compose, (s, e) => this.OpenAlert(0, false));
            this.MenuItem(mnuFile, "&Import contacts...", Resources.Import, (s, e) => this.Open(new ImportContact()));
            mnuFile.DropDownItems.Add(new ToolStripSeparator());
            this.MenuItem(mnuFile, "E&xit", Resources.Exit, (s, e) => this.Close());
            ToolStripMenuItem mnuContacts = new ToolStripMenuItem("&Contacts");
            this.MenuItem(mnuContacts, "&Contacts...", Resources.Contact, (s, e) => this.Open(new ContactManager()));
            this.MenuItem(mnuContacts, "Contact &groups...", Resources.UserGroup, (s, e) => this.Open(new ContactGroupManager()));
            ToolStripMenuItem mnuSettings = new ToolStripMenuItem("&Settings");
            this.MenuItem(mnuSettings, "&Data configurations...", Resources.DataConfiguration, (s, e) => this.Open(new DataConfigurationManager()));
            this.MenuItem(mnuSettings, "SMTP &accounts...", Resources.SmtpConfiguration, (s, e) => this.Open(new SmtpConfigurationManager()));
            this.MenuItem(mnuSettings, "SMTP &groups...", Resources.Group, (s, e) => this.Open(new SmtpGroupManager()));
            this.MenuItem(mnuSettings, "S&MS accounts...", Resources.SMS, (s, e) => this.Open(new SmsConfigurationManager()));
            this.MenuItem(mnuSettings, "&Templates...", Resources.Template, (s, e) => this.Open(new TemplateBrowser(AlertType.Email, null)));
            mnuSettings.DropDownItems.Add(new ToolStripSeparator());
            this.MenuItem(mnuSettings, "&Options...", Resources.Options, (s, e) => this.Open(new ApplicationOptions()));
            this.MenuItem(mnuSettings, "Data&base location...", Resources.SystemTools, (s, e) => this.Open(new DatabaseManager()));
            ToolStripMenuItem mnuTools = new ToolStripMenuItem("&Tools");
            this.MenuItem(mnuTools, "&History...", Resources.History, (s, e) => this.Open(new History()));
            this.MenuItem(mnuTools, "&Usage...", Resources.Usage, (s, e) => this.Open(new Usage()));
            this.MenuItem(mnuTools, "&Service manager...", Resources.Services, (s, e) => this.Open(new ServiceManager()));
            this.MenuItem(mnuTools, "&Build security file...", Resources.Export, (s, e) => this.Open(new BuildSecurityFile()));
            ToolStripMenuItem mnuHelp = new ToolStripMenuItem("&Help");
            this.MenuItem(mnuHelp, "&License...", Resources.License, (s, e) => this.Open(new ApplicationLicense()));
            this.MenuItem(mnuHelp, "&About...", Resources.Help, (s, e) => this.Open(new About()));
            this.mnuMain.Items.AddRange(new ToolStripItem[] { mnuFile, mnuContacts, mnuSettings, mnuTools, mnuHelp });
            this.mnuMain.Name = "mnuMain";

            // Toolbar
            this.tsMain.Items.Add(new ToolStripButton("Compose", Resources.Compose, (s, e) => this.OpenAlert(0, false)));
            this.tsMain.Items.Add(new ToolStripButton("Import", Resources.Import, (s, e) => this.Open(new ImportContact())));
            this.tsMain.Items.Add(new ToolStripButton("History", Resources.History, (s, e) => this.Open(new History())));
            this.tsMain.Items.Add(new ToolStripButton("Usage", Resources.Usage, (s, e) => this.Open(new Usage())));
            this.tsMain.Items.Add(new ToolStripButton("Services", Resources.Services, (s, e) => this.Open(new ServiceManager())));
            this.tsMain.Items.Add(new ToolStripButton("Options", Resources.Options, (s, e) => this.Open(new ApplicationOptions())));
            this.tsMain.Items.Add(new ToolStripButton("License", Resources.License, (s, e) => this.Open(new ApplicationLicense())));
            this.tsMain.Items.Add(new ToolStripButton("Exit", Resources.Exit, (s, e) => this.Close()));
            this.tsMain.Name = "tsMain";

            // Product insight: queued messages over today's history
            TabPage tpProductInsight = new TabPage("Product insight");
            SplitContainer scInsight = new SplitContainer();
            scInsight.Dock = DockStyle.Fill;
            scInsight.Orientation = Orientation.Horizontal;
            this.lblQueue.Dock = DockStyle.Top;
            this.lblQueue.Height = 20;
            this.lblHistory.Dock = DockStyle.Top;
            this.lblHistory.Height = 20;
            this.dgvQueue.Dock = DockStyle.Fill;
            this.dgvHistory.Dock = DockStyle.Fill;
            ContextMenuStrip cmnuQueue = new ContextMenuStrip(this.components);
            cmnuQueue.Items.Add("Cancel", Resources.Delete, (s, e) => this.CancelQueue());
            cmnuQueue.Items.Add("Refresh", Resources.Refresh, (s, e) => this.Run(this.RefreshInsight));
            this.dgvQueue.ContextMenuStrip = cmnuQueue;
            ContextMenuStrip cmnuHistory = new ContextMenuStrip(this.components);
            cmnuHistory.Items.Add("Full history...", Resources.History, (s, e) => this.Open(new History()));
            cmnuHistory.Items.Add("Clear history", Resources.Delete, (s, e) => this.ClearHistory());
            this.dgvHistory.ContextMenuStrip = cmnuHistory;
            scInsight.Panel1.Controls.Add(this.dgvQueue);
            scInsight.Panel1.Controls.Add(this.lblQueue);
            scInsight.Panel2.Controls.Add(this.dgvHistory);
            scInsight.Panel2.Controls.Add(this.lblHistory);
            tpProductInsight.Controls.Add(scInsight);

            // Configuration guide: one node a step, its text below
            TabPage tpConfigurationGuide = new TabPage("Configuration guide");
            this.trvConfigurationGuide.Dock = DockStyle.Fill;
            this.trvConfigurationGuide.AfterSelect += (s, e) => this.lblConfigurationGuide.Text = e.Node.Tag as string;
            this.lblConfigurationGuide.Dock = DockStyle.Bottom;
            this.lblConfigurationGuide.Height = 80;
            this.lblConfigurationGuide.Padding = new Padding(6);
            tpConfigurationGuide.Controls.Add(this.trvConfigurationGuide);
            tpConfigurationGuide.Controls.Add(this.lblConfigurationGuide);

            // Gateway: the alert folders and the alerts of the chosen one
            TabPage tpGateway = new TabPage("Gateway");
            SplitContainer scGateway = new SplitContainer();
            scGateway.Dock = DockStyle.Fill;
            // Sized first: the default-sized container would cut the distance short, then widen it
            // with the page.
            scGateway.Size = new Size(972, 538);
            scGateway.SplitterDistance = 200;
            this.lstAlertFolder.Dock = DockStyle.Fill;
            this.lstAlertFolder.IntegralHeight = false;
            this.lstAlertFolder.DisplayMember = "Value";
            this.lstAlertFolder.SelectedIndexChanged += (s, e) => this.Run(this.LoadAlerts);
            this.dgvAlert.Dock = DockStyle.Fill;
            this.dgvAlert.CellDoubleClick += (s, e) => this.EditAlert();
            ContextMenuStrip cmnuAlert = new ContextMenuStrip(this.components);
            cmnuAlert.Items.Add("New...", Resources.Compose, (s, e) => this.OpenAlert(0, false));
            cmnuAlert.Items.Add("Edit...", Resources.Draft, (s, e) => this.EditAlert());
            cmnuAlert.Items.Add("Send now", Resources.Resume, (s, e) => this.SendAlert());
            cmnuAlert.Items.Add("Enable/Disable", Resources.Pause, (s, e) => this.ToggleAlert());
            cmnuAlert.Items.Add("Delete", Resources.Delete, (s, e) => this.DeleteAlert());
            cmnuAlert.Items.Add(new ToolStripSeparator());
            cmnuAlert.Items.Add("Refresh", Resources.Refresh, (s, e) => this.Run(this.LoadFolders));
            this.dgvAlert.ContextMenuStrip = cmnuAlert;
            scGateway.Panel1.Controls.Add(this.lstAlertFolder);
            scGateway.Panel2.Controls.Add(this.dgvAlert);
            tpGateway.Controls.Add(scGateway);

            // The page order follows the StartupPage values.
            this.tcApplicationManager.Dock = DockStyle.Fill;
            this.tcApplicationManager.TabPages.AddRange(new TabPage[] { tpProductInsight, tpConfigurationGuide, tpGateway });
            this.tcApplicationManager.Name = "tcApplicationManager";

            this.ssMain.Items.AddRange(new ToolStripItem[] { this.sslblMachineInfo, this.sslblLicenseInfo });
            this.ssMain.Name = "ssMain";

            this.ClientSize = new Size(980, 640);
            this.Controls.Add(this.tcApplicationManager);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.mnuMain);
            this.Controls.Add(this.ssMain);
            this.Icon = Resources.App;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "ApplicationManager";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.ApplicationTitle;
            this.Load += this.ApplicationManager_Load;
            this.Shown += this.ApplicationManager_Shown;
            this.FormClosing += this.ApplicationManager_FormClosing;
            this.FormClosed += this.ApplicationManager_FormClosed;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Start and end

        /// <summary>
        /// Inside Run, a failure in Initialize stops the rest of the block, so the worker is never
        /// hooked and the startup page is not applied.
        /// </summary>
        private void ApplicationManager_Load(object sender, EventArgs e)
        {
            this.Run(() =>
            {
                BAL.ApplicationManager.Initialize();
                this.loadDataWorker = LoadDataBackgroundProcess.Instance;
                this.loadDataWorker.RunWorkerCompleted += this.LoadData_RunWorkerCompleted;
                // The stored StartupPage is used as a tab index, capped at the last page: a value
                // of 5 with three pages selects index 2.
                this.tcApplicationManager.SelectedIndex = Math.Min((int)Cache.Instance.StartupPage, this.tcApplicationManager.TabCount - 1);
            });
        }

        /// <summary>
        /// Each loader runs in its own Run, so one failing, for example the licence check, does not
        /// keep the others from filling their pages.
        /// </summary>
        private void ApplicationManager_Shown(object sender, EventArgs e)
        {
            this.Run(this.LoadStatusBar);
            this.Run(this.LoadConfigurationGuide);
            this.Run(this.LoadFolders);
            this.Run(this.RefreshInsight);
            // Started last so that its first completion cannot overwrite data while the pages are
            // still being filled.
            this.StartWorker();
        }

        private void ApplicationManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer but Yes cancels, and this applies to the Exit menu and button too, since
            // they only call Close.
            e.Cancel = this.ShowQuestion(Resources.ApplicationExitWarning) != DialogResult.Yes;
        }

        private void ApplicationManager_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Errors here are logged only, as the window is already closing.
            try
            {
                if (this.loadDataWorker != null)
                {
                    this.loadDataWorker.Stop();
                    // The worker comes from a static Instance, so its completion handler is
                    // removed to stop it calling into this closed form.
                    this.loadDataWorker.RunWorkerCompleted -= this.LoadData_RunWorkerCompleted;
                }
                BAL.ApplicationManager.Terminate();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Called at start and again after every window opened through Open, so a licence change
        /// made there shows at once.
        /// </summary>
        private void LoadStatusBar()
        {
            this.sslblMachineInfo.Text = string.Format(Resources.MachineInfo, MachineInfo.Name, Environment.OSVersion.VersionString);
            using (BAL.ApplicationManager manager = new BAL.ApplicationManager())
            {
                // Key tells whether the licence is valid; when it is not, Value holds the reason
                // and becomes the tooltip of the red label.
                KeyValuePair<bool, string> license = manager.CheckApplicationLicense(true);
                if (!license.Key)
                {
                    this.sslblLicenseInfo.Text = Resources.LicenseTextNone;
                    this.sslblLicenseInfo.BackColor = Color.FromArgb(255, 128, 128);
                    this.sslblLicenseInfo.ToolTipText = license.Value;
                }
                else
                {
                    this.sslblLicenseInfo.Text = string.Format(Resources.LicenseText, BAL.ApplicationManager.LicenseEdition);
                    this.sslblLicenseInfo.BackColor = Color.FromArgb(128, 255, 128);
                }
            }
        }

        /// <summary>
        /// Each Step child of the guide's root becomes one node keyed by its ID and labelled "Name:
        /// Text"; its inner text goes in Tag, which the AfterSelect handler shows in the label
        /// below.
        /// </summary>
        private void LoadConfigurationGuide()
        {
            this.trvConfigurationGuide.Nodes.Clear();
            XmlDocument guide;
            using (BAL.ApplicationManager manager = new BAL.ApplicationManager())
            {
                guide = manager.LoadConfigurationGuide();
            }
            foreach (XmlElement step in guide.DocumentElement.SelectNodes("Step"))
            {
                TreeNode node = this.trvConfigurationGuide.Nodes.Add(step.GetAttribute("ID"), string.Format("{0}: {1}", step.GetAttribute("Name"), step.GetAttribute("Text")));
                node.Tag = step.InnerText;
            }
        }

        #endregion

        #region Gateway

        /// <summary>
        /// Rebuilds the three folders with their alert counts, each count costing one List call,
        /// and restores the previous selection by index; with nothing selected (-1) the first
        /// folder is chosen.
        /// </summary>
        private void LoadFolders()
        {
            int selected = Math.Max(this.lstAlertFolder.SelectedIndex, 0);
            List<KeyValuePair<int, string>> folders = new List<KeyValuePair<int, string>>();
            using (BAL.AlertManager manager = new BAL.AlertManager())
            {
                folders.Add(new KeyValuePair<int, string>((int)TriggerType.Manual, string.Format(Resources.ManualAlertCount, manager.List((int)TriggerType.Manual).Count)));
                folders.Add(new KeyValuePair<int, string>((int)TriggerType.Automatic, string.Format(Resources.AutomaticAlertCount, manager.List((int)TriggerType.Automatic).Count)));
                folders.Add(new KeyValuePair<int, string>(FILTER_DRAFT, string.Format(Resources.DraftCount, manager.List(FILTER_DRAFT).Count)));
            }
            this.lstAlertFolder.DataSource = folders;
            this.lstAlertFolder.SelectedIndex = selected;
            // Called explicitly so the grid matches the restored folder.
            this.LoadAlerts();
        }

        /// <summary>
        /// Key of the selected folder, which is the filter passed to AlertManager.List; falls back
        /// to manual when the list has no selection.
        /// </summary>
        private int Folder
        {
            get { return this.lstAlertFolder.SelectedItem == null ? (int)TriggerType.Manual : ((KeyValuePair<int, string>)this.lstAlertFolder.SelectedItem).Key; }
        }

        private void LoadAlerts()
        {
            List<EEmailAlert> alerts;
            using (BAL.AlertManager manager = new BAL.AlertManager())
            {
                alerts = manager.List(this.Folder);
            }
            // Wrapping the list in the sortable binding list lets the user sort the grid by
            // column.
            this.dgvAlert.DataSource = new GridViewSortableBindingList<EEmailAlert>(alerts);
        }

        private EEmailAlert SelectedAlert
        {
            // MultiSelect is off, so the first selected row is the only one; null when no row is
            // selected.
            get { return this.dgvAlert.SelectedRows.Count > 0 ? (EEmailAlert)this.dgvAlert.SelectedRows[0].DataBoundItem : null; }
        }

        /// <summary>
        /// An id of 0 opens an empty compose window. Any DataChanged from it reloads the folders,
        /// which updates both the counts and the alert grid.
        /// </summary>
        private void OpenAlert(long id, bool isDraft)
        {
            this.Run(() =>
            {
                using (ComposeAlert composeAlert = new ComposeAlert(id, isDraft))
                {
                    composeAlert.DataChanged += (s, e) => this.Run(this.LoadFolders);
                    composeAlert.ShowDialog(this);
                }
            });
        }

        private void EditAlert()
        {
            EEmailAlert alert = this.SelectedAlert;
            if (alert != null)
                this.OpenAlert(alert.ID, this.Folder == FILTER_DRAFT);
        }

        /// <summary>
        /// Drafts cannot be sent. After sending, the insight page is refreshed so the new queue
        /// entries appear without waiting for the worker.
        /// </summary>
        private void SendAlert()
        {
            EEmailAlert alert = this.SelectedAlert;
            if (alert == null || this.Folder == FILTER_DRAFT)
                return;
            this.Run(() =>
            {
                using (BAL.AlertManager manager = new BAL.AlertManager())
                {
                    manager.SendAlert(alert.ID);
                }
                this.ShowInformation(string.Format(Resources.MailHasSentSuccessfully, alert.Description));
                this.RefreshInsight();
            });
        }

        private void ToggleAlert()
        {
            EEmailAlert alert = this.SelectedAlert;
            if (alert == null)
                return;
            this.Run(() =>
            {
                using (BAL.AlertManager manager = new BAL.AlertManager())
                {
                    // Passes the opposite of the current Enable value; only the alert grid is
                    // reloaded, as the folder counts do not change.
                    manager.UpdateStatus(alert.ID, this.Folder == FILTER_DRAFT, !alert.Enable);
                }
                this.LoadAlerts();
            });
        }

        private void DeleteAlert()
        {
            EEmailAlert alert = this.SelectedAlert;
            if (alert == null)
                return;
            bool isDraft = this.Folder == FILTER_DRAFT;
            // The default alerts (1 and 2) are kept, as the compose window keeps their description.
            if (!isDraft && (alert.ID == 1 || alert.ID == 2))
            {
                this.ShowWarning(Resources.WarningToDeleteSysAlert);
                return;
            }
            if (this.ShowWarningAsQuestion(string.Format(Resources.WarningToDeleteData, alert.Description)) != DialogResult.Yes)
                return;
            this.Run(() =>
            {
                using (BAL.AlertManager manager = new BAL.AlertManager())
                {
                    manager.Delete(alert.ID, isDraft);
                }
                // Folders are reloaded rather than just alerts, since the count of the folder has
                // dropped by one.
                this.LoadFolders();
            });
        }

        #endregion

        #region Product insight

        private void StartWorker()
        {
            if (this.loadDataWorker == null)
                return;
            // The interval is set again on every start, including each restart after a completion.
            this.loadDataWorker.Interval = AUTO_REFRESH_INTERVAL;
            this.loadDataWorker.Start();
        }

        /// <summary>
        /// The worker stops its timer while it loads; the grids are refreshed and the timer is
        /// started again.
        /// </summary>
        private void LoadData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A completion that arrives after the form is disposed is ignored, and the worker is
            // then not restarted from here.
            if (this.IsDisposed)
                return;
            if (e.Error != null)
            {
                // Load errors are only logged so the periodic refresh never pops up a dialog; the
                // worker is restarted either way.
                LogHelper.WriteLog(e.Error);
            }
            else if (e.Result != null)
            {
                EData data = (EData)e.Result;
                this.InvokeMethod(() => this.ShowInsight(data.Queues, data.Histories));
            }
            this.InvokeMethod(this.StartWorker);
        }

        /// <summary>
        /// Loads on the calling thread, unlike the worker; history is limited to today, from
        /// midnight up to the next midnight.
        /// </summary>
        private void RefreshInsight()
        {
            List<EQueueEmailTo> queues;
            List<EHistory> histories;
            using (BAL.Queue queue = new BAL.Queue())
            {
                queues = queue.List();
            }
            using (BAL.History history = new BAL.History())
            {
                histories = history.List(DateTime.Today, DateTime.Today.AddDays(1));
            }
            this.ShowInsight(queues, histories);
        }

        private void ShowInsight(List<EQueueEmailTo> queues, List<EHistory> histories)
        {
            // Null lists from the worker are shown as empty grids with counts of 0.
            queues = queues ?? new List<EQueueEmailTo>();
            histories = histories ?? new List<EHistory>();
            this.dgvQueue.DataSource = new GridViewSortableBindingList<EQueueEmailTo>(queues);
            this.dgvHistory.DataSource = new GridViewSortableBindingList<EHistory>(histories);
            this.lblQueue.Text = string.Format(Resources.QueuedAlertText, queues.Count);
            // Only Sent and Failed entries are counted, so entries with any other status appear in
            // the grid but in neither count.
            this.lblHistory.Text = string.Format("{0}  {1}",
                string.Format(Resources.SucceededAlertText, histories.Count(t => t.Status == QueueStatus.Sent)),
                string.Format(Resources.FailedAlertText, histories.Count(t => t.Status == QueueStatus.Failed)));
        }

        private void CancelQueue()
        {
            if (this.dgvQueue.SelectedRows.Count == 0)
                return;
            EQueueEmailTo queue = (EQueueEmailTo)this.dgvQueue.SelectedRows[0].DataBoundItem;
            if (this.ShowWarningAsQuestion(string.Format(Resources.WarningToCancelQueue, queue.Description)) != DialogResult.Yes)
                return;
            this.Run(() =>
            {
                using (BAL.Queue business = new BAL.Queue())
                {
                    // Both the alert type and the queue detail ID of the row are passed to
                    // identify the entry to cancel.
                    business.Cancel(queue.AlertType, queue.QueueDetailID);
                }
                this.RefreshInsight();
            });
        }

        private void ClearHistory()
        {
            if (this.ShowWarningAsQuestion(Resources.WarningToClearHistory) != DialogResult.Yes)
                return;
            this.Run(() =>
            {
                using (BAL.History business = new BAL.History())
                {
                    business.Clear();
                }
                this.RefreshInsight();
            });
        }

        #endregion

        /// <summary>
        /// Shows a window modally over this one; a window that changed data refreshes the pages.
        /// </summary>
        private void Open(Form form)
        {
            // The using disposes the window once its dialog closes, even if ShowDialog throws.
            this.Run(() =>
            {
                using (form)
                {
                    FormBase formBase = form as FormBase;
                    // Only FormBase windows have DataChanged; other windows never trigger a folder
                    // reload.
                    if (formBase != null)
                        formBase.DataChanged += (s, e) => this.Run(this.LoadFolders);
                    form.ShowDialog(this);
                }
                this.LoadStatusBar();
            });
        }

        /// <summary>
        /// Both catch branches log the exception and show it, so no action started here can end the
        /// application; the cursor is reset in every case.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                action();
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
