namespace Zalviria.BAR.Console.APP.Forms
{
    partial class ApplicationManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationManager));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle89 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle90 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle91 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle92 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle93 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle94 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle95 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle96 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle97 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle98 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle99 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle100 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle101 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle102 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle103 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle104 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle105 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle106 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle107 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle108 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle109 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle110 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle111 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle112 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmnuBackupSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuEditBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEnabledBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDeleteBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuTriggerBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuCreateCopyBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuAddBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuImportBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuExportBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuRefreshBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuBackupHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.imgListBackupSet = new System.Windows.Forms.ImageList(this.components);
            this.cmnuQueueBackupSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuQueueRefreshBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuQueueCancelBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlApplicationManager = new System.Windows.Forms.Panel();
            this.tcApplicationManager = new Zalviria.Win.Core.Controls.TabControlEx();
            this.tpProductInsight = new System.Windows.Forms.TabPage();
            this.wbProductInsight = new System.Windows.Forms.WebBrowser();
            this.tpConfigurationGuide = new System.Windows.Forms.TabPage();
            this.scConfigurationGuide = new System.Windows.Forms.SplitContainer();
            this.trvConfigurationGuide = new System.Windows.Forms.TreeView();
            this.txtConfigurationGuide = new System.Windows.Forms.TextBox();
            this.tpBackupSets = new System.Windows.Forms.TabPage();
            this.scMainBackup = new System.Windows.Forms.SplitContainer();
            this.scSubBackup = new System.Windows.Forms.SplitContainer();
            this.lvBackupSet = new Zalviria.Win.Core.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.statusStripBackupSet = new System.Windows.Forms.StatusStrip();
            this.sslbScheduledBackup = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslbAlertSepratar1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblInstantBackup = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ssbtnViewBackup = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemAllBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemDisabledBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemEnabledBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.sslblBlank1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ssbtnArrangeBackup = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemByNameBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemByDateBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlAutoRefreshBackup = new System.Windows.Forms.Panel();
            this.chkAutoRefreshBackup = new System.Windows.Forms.CheckBox();
            this.tcStatusBackup = new Zalviria.Win.Core.Controls.TabControlEx();
            this.tpQueuedBackup = new System.Windows.Forms.TabPage();
            this.dgvQueuedBackupSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameInProgressBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeInProgressBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationInProgressBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeInProgressBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationInProgressBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tpFailedBackup = new System.Windows.Forms.TabPage();
            this.dgvFailedBackupSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnErrorFailedBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmnuHistoryBackupSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuHistroyRefreshBackupSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnHistoryBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.tpPartialBackup = new System.Windows.Forms.TabPage();
            this.dgvPartialBackupSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNamePartialBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypePartialBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationPartialBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypePartialBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationPartialBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tpPassedBackup = new System.Windows.Forms.TabPage();
            this.dgvSucceededBackupSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameSucceededBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeSucceededBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationSucceededBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeSucceededBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationSucceededBackup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlAdvertisementBackup = new System.Windows.Forms.Panel();
            this.wbAdvertisementBackup = new System.Windows.Forms.WebBrowser();
            this.tpRestoreSets = new System.Windows.Forms.TabPage();
            this.scMainRestore = new System.Windows.Forms.SplitContainer();
            this.scSubRestore = new System.Windows.Forms.SplitContainer();
            this.lvRestoreSet = new Zalviria.Win.Core.Controls.ListViewEx();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.cmnuRestoreSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuEditRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuEnabledRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuDeleteRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuTriggerRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuCreateCopyRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuAddRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuImportRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuExportRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuRefreshRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuRestoreHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.imgListRestoreSet = new System.Windows.Forms.ImageList(this.components);
            this.statusStripRestoreSet = new System.Windows.Forms.StatusStrip();
            this.sslbScheduledRestore = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslbRestoreSepratar1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblInstantRestore = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ssbtnViewRestore = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemAllRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemDisabledRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemEnabledRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ssbtnArrangeRestore = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemByNameRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemByDateRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlAutoRefreshRestore = new System.Windows.Forms.Panel();
            this.chkAutoRefreshRestore = new System.Windows.Forms.CheckBox();
            this.tcStatusRestore = new Zalviria.Win.Core.Controls.TabControlEx();
            this.tpQueuedRestore = new System.Windows.Forms.TabPage();
            this.dgvQueuedRestoreSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameInProgressRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeInProgressRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationInProgressRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeInProgressRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationInProgressRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmnuQueueRestoreSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuQueueRefreshRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnuQueueCancelRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.tpFailedRestore = new System.Windows.Forms.TabPage();
            this.dgvFailedRestoreSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnErrorFailedRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmnuHistoryRestoreSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuHistroyRefreshRestoreSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.cmnHistoryRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.tpPartialRestore = new System.Windows.Forms.TabPage();
            this.dgvPartialRestoreSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNamePartialRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypePartialRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationPartialRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypePartialRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationPartialRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tpPassedRestore = new System.Windows.Forms.TabPage();
            this.dgvSucceededRestoreSet = new Zalviria.Win.Core.Controls.GridViewEx();
            this.clmnNameSucceededRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceTypeSucceededRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnSourceLocationSucceededRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationTypeSucceededRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnDestinationLocationSucceededRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlAdvertisementRestore = new System.Windows.Forms.Panel();
            this.wbAdvertisementRestore = new System.Windows.Forms.WebBrowser();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.menuStripApplication = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewBackupSet = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewRestoreSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDatabaseSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEnabledSets = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDisabledSets = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAllSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuArrangeByName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuArrangeByDate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuStatusbar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuServiceManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSMTPConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSystemTool = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUserAndGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRegistryEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGroupPolicyEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuServices = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActivate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStripApplication = new System.Windows.Forms.StatusStrip();
            this.sslblMachineInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblSplitter = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblIndicator = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblSeparator1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblUserInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblSeparator2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblVersionInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblSeparator3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sslblLicenseInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.cmnuBackupSet.SuspendLayout();
            this.cmnuQueueBackupSet.SuspendLayout();
            this.pnlApplicationManager.SuspendLayout();
            this.tcApplicationManager.SuspendLayout();
            this.tpProductInsight.SuspendLayout();
            this.tpConfigurationGuide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scConfigurationGuide)).BeginInit();
            this.scConfigurationGuide.Panel1.SuspendLayout();
            this.scConfigurationGuide.Panel2.SuspendLayout();
            this.scConfigurationGuide.SuspendLayout();
            this.tpBackupSets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMainBackup)).BeginInit();
            this.scMainBackup.Panel1.SuspendLayout();
            this.scMainBackup.Panel2.SuspendLayout();
            this.scMainBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSubBackup)).BeginInit();
            this.scSubBackup.Panel1.SuspendLayout();
            this.scSubBackup.Panel2.SuspendLayout();
            this.scSubBackup.SuspendLayout();
            this.statusStripBackupSet.SuspendLayout();
            this.pnlAutoRefreshBackup.SuspendLayout();
            this.tcStatusBackup.SuspendLayout();
            this.tpQueuedBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueuedBackupSet)).BeginInit();
            this.tpFailedBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFailedBackupSet)).BeginInit();
            this.cmnuHistoryBackupSet.SuspendLayout();
            this.tpPartialBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPartialBackupSet)).BeginInit();
            this.tpPassedBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSucceededBackupSet)).BeginInit();
            this.pnlAdvertisementBackup.SuspendLayout();
            this.tpRestoreSets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMainRestore)).BeginInit();
            this.scMainRestore.Panel1.SuspendLayout();
            this.scMainRestore.Panel2.SuspendLayout();
            this.scMainRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scSubRestore)).BeginInit();
            this.scSubRestore.Panel1.SuspendLayout();
            this.scSubRestore.Panel2.SuspendLayout();
            this.scSubRestore.SuspendLayout();
            this.cmnuRestoreSet.SuspendLayout();
            this.statusStripRestoreSet.SuspendLayout();
            this.pnlAutoRefreshRestore.SuspendLayout();
            this.tcStatusRestore.SuspendLayout();
            this.tpQueuedRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueuedRestoreSet)).BeginInit();
            this.cmnuQueueRestoreSet.SuspendLayout();
            this.tpFailedRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFailedRestoreSet)).BeginInit();
            this.cmnuHistoryRestoreSet.SuspendLayout();
            this.tpPartialRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPartialRestoreSet)).BeginInit();
            this.tpPassedRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSucceededRestoreSet)).BeginInit();
            this.pnlAdvertisementRestore.SuspendLayout();
            this.menuStripApplication.SuspendLayout();
            this.statusStripApplication.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuBackupSet
            // 
            this.cmnuBackupSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuEditBackup,
            this.cmnuEnabledBackup,
            this.cmnuDeleteBackup,
            this.toolStripSeparator2,
            this.cmnuTriggerBackup,
            this.toolStripMenuItem2,
            this.cmnuCreateCopyBackup,
            this.cmnuAddBackup,
            this.toolStripMenuItem1,
            this.cmnuImportBackup,
            this.cmnuExportBackup,
            this.toolStripSeparator8,
            this.cmnuRefreshBackup,
            this.cmnuBackupHistory});
            this.cmnuBackupSet.Name = "contextMenuStrip1";
            this.cmnuBackupSet.Size = new System.Drawing.Size(140, 248);
            this.cmnuBackupSet.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuBackupSet_Opening);
            // 
            // cmnuEditBackup
            // 
            this.cmnuEditBackup.Name = "cmnuEditBackup";
            this.cmnuEditBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuEditBackup.Text = "Edit...";
            this.cmnuEditBackup.Click += new System.EventHandler(this.cmnuEditBackup_Click);
            // 
            // cmnuEnabledBackup
            // 
            this.cmnuEnabledBackup.Checked = true;
            this.cmnuEnabledBackup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cmnuEnabledBackup.Name = "cmnuEnabledBackup";
            this.cmnuEnabledBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuEnabledBackup.Text = "Enabled";
            this.cmnuEnabledBackup.Click += new System.EventHandler(this.cmnuEnabledBackup_Click);
            // 
            // cmnuDeleteBackup
            // 
            this.cmnuDeleteBackup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Delete;
            this.cmnuDeleteBackup.Name = "cmnuDeleteBackup";
            this.cmnuDeleteBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuDeleteBackup.Text = "Delete";
            this.cmnuDeleteBackup.Click += new System.EventHandler(this.cmnuDeleteBackup_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuTriggerBackup
            // 
            this.cmnuTriggerBackup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Trigger;
            this.cmnuTriggerBackup.Name = "cmnuTriggerBackup";
            this.cmnuTriggerBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuTriggerBackup.Text = "Trigger";
            this.cmnuTriggerBackup.Click += new System.EventHandler(this.cmnuTriggerBackup_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuCreateCopyBackup
            // 
            this.cmnuCreateCopyBackup.Name = "cmnuCreateCopyBackup";
            this.cmnuCreateCopyBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuCreateCopyBackup.Text = "Create Copy";
            this.cmnuCreateCopyBackup.Click += new System.EventHandler(this.cmnuCreateCopyBackup_Click);
            // 
            // cmnuAddBackup
            // 
            this.cmnuAddBackup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Backupset;
            this.cmnuAddBackup.Name = "cmnuAddBackup";
            this.cmnuAddBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuAddBackup.Text = "Create New";
            this.cmnuAddBackup.Click += new System.EventHandler(this.cmnuAddBackup_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuImportBackup
            // 
            this.cmnuImportBackup.Name = "cmnuImportBackup";
            this.cmnuImportBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuImportBackup.Text = "Import...";
            this.cmnuImportBackup.Click += new System.EventHandler(this.cmnuImportBackup_Click);
            // 
            // cmnuExportBackup
            // 
            this.cmnuExportBackup.Name = "cmnuExportBackup";
            this.cmnuExportBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuExportBackup.Text = "Export...";
            this.cmnuExportBackup.Click += new System.EventHandler(this.cmnuExportBackup_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuRefreshBackup
            // 
            this.cmnuRefreshBackup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuRefreshBackup.Name = "cmnuRefreshBackup";
            this.cmnuRefreshBackup.Size = new System.Drawing.Size(139, 22);
            this.cmnuRefreshBackup.Text = "Refresh";
            this.cmnuRefreshBackup.Click += new System.EventHandler(this.cmnuRefreshBackup_Click);
            // 
            // cmnuBackupHistory
            // 
            this.cmnuBackupHistory.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.History;
            this.cmnuBackupHistory.Name = "cmnuBackupHistory";
            this.cmnuBackupHistory.Size = new System.Drawing.Size(139, 22);
            this.cmnuBackupHistory.Text = "History";
            this.cmnuBackupHistory.Click += new System.EventHandler(this.cmnuBackupHistory_Click);
            // 
            // imgListBackupSet
            // 
            this.imgListBackupSet.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListBackupSet.ImageStream")));
            this.imgListBackupSet.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListBackupSet.Images.SetKeyName(0, "BackupSchedule.png");
            this.imgListBackupSet.Images.SetKeyName(1, "BackupInstant.png");
            // 
            // cmnuQueueBackupSet
            // 
            this.cmnuQueueBackupSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuQueueRefreshBackupSets,
            this.toolStripMenuItem19,
            this.cmnuQueueCancelBackupSets});
            this.cmnuQueueBackupSet.Name = "contextMenuStrip1";
            this.cmnuQueueBackupSet.Size = new System.Drawing.Size(114, 54);
            // 
            // cmnuQueueRefreshBackupSets
            // 
            this.cmnuQueueRefreshBackupSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuQueueRefreshBackupSets.Name = "cmnuQueueRefreshBackupSets";
            this.cmnuQueueRefreshBackupSets.Size = new System.Drawing.Size(113, 22);
            this.cmnuQueueRefreshBackupSets.Text = "Refresh";
            this.cmnuQueueRefreshBackupSets.Click += new System.EventHandler(this.cmnuQueueRefreshBackupSets_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(110, 6);
            // 
            // cmnuQueueCancelBackupSets
            // 
            this.cmnuQueueCancelBackupSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Delete;
            this.cmnuQueueCancelBackupSets.Name = "cmnuQueueCancelBackupSets";
            this.cmnuQueueCancelBackupSets.Size = new System.Drawing.Size(113, 22);
            this.cmnuQueueCancelBackupSets.Text = "Cancel";
            this.cmnuQueueCancelBackupSets.Click += new System.EventHandler(this.cmnuQueueCancelBackupSets_Click);
            // 
            // pnlApplicationManager
            // 
            this.pnlApplicationManager.Controls.Add(this.tcApplicationManager);
            this.pnlApplicationManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlApplicationManager.Location = new System.Drawing.Point(0, 24);
            this.pnlApplicationManager.Name = "pnlApplicationManager";
            this.pnlApplicationManager.Padding = new System.Windows.Forms.Padding(5);
            this.pnlApplicationManager.Size = new System.Drawing.Size(999, 575);
            this.pnlApplicationManager.TabIndex = 12;
            // 
            // tcApplicationManager
            // 
            this.tcApplicationManager.Controls.Add(this.tpProductInsight);
            this.tcApplicationManager.Controls.Add(this.tpConfigurationGuide);
            this.tcApplicationManager.Controls.Add(this.tpBackupSets);
            this.tcApplicationManager.Controls.Add(this.tpRestoreSets);
            this.tcApplicationManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcApplicationManager.Location = new System.Drawing.Point(5, 5);
            this.tcApplicationManager.Name = "tcApplicationManager";
            this.tcApplicationManager.SelectedIndex = 0;
            this.tcApplicationManager.Size = new System.Drawing.Size(989, 565);
            this.tcApplicationManager.TabIndex = 0;
            // 
            // tpProductInsight
            // 
            this.tpProductInsight.Controls.Add(this.wbProductInsight);
            this.tpProductInsight.Location = new System.Drawing.Point(4, 22);
            this.tpProductInsight.Name = "tpProductInsight";
            this.tpProductInsight.Padding = new System.Windows.Forms.Padding(3);
            this.tpProductInsight.Size = new System.Drawing.Size(981, 539);
            this.tpProductInsight.TabIndex = 2;
            this.tpProductInsight.Text = "   Product Insight   ";
            this.tpProductInsight.UseVisualStyleBackColor = true;
            // 
            // wbProductInsight
            // 
            this.wbProductInsight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbProductInsight.Location = new System.Drawing.Point(3, 3);
            this.wbProductInsight.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbProductInsight.Name = "wbProductInsight";
            this.wbProductInsight.ScriptErrorsSuppressed = true;
            this.wbProductInsight.Size = new System.Drawing.Size(975, 533);
            this.wbProductInsight.TabIndex = 1;
            this.wbProductInsight.Url = new System.Uri("http://product.vendorsite.example", System.UriKind.Absolute);
            // 
            // tpConfigurationGuide
            // 
            this.tpConfigurationGuide.Controls.Add(this.scConfigurationGuide);
            this.tpConfigurationGuide.Location = new System.Drawing.Point(4, 22);
            this.tpConfigurationGuide.Name = "tpConfigurationGuide";
            this.tpConfigurationGuide.Padding = new System.Windows.Forms.Padding(3);
            this.tpConfigurationGuide.Size = new System.Drawing.Size(981, 539);
            this.tpConfigurationGuide.TabIndex = 4;
            this.tpConfigurationGuide.Text = "Configuration Guide";
            this.tpConfigurationGuide.UseVisualStyleBackColor = true;
            // 
            // scConfigurationGuide
            // 
            this.scConfigurationGuide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scConfigurationGuide.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scConfigurationGuide.Location = new System.Drawing.Point(3, 3);
            this.scConfigurationGuide.Name = "scConfigurationGuide";
            // 
            // scConfigurationGuide.Panel1
            // 
            this.scConfigurationGuide.Panel1.Controls.Add(this.trvConfigurationGuide);
            this.scConfigurationGuide.Panel1MinSize = 300;
            // 
            // scConfigurationGuide.Panel2
            // 
            this.scConfigurationGuide.Panel2.Controls.Add(this.txtConfigurationGuide);
            this.scConfigurationGuide.Panel2MinSize = 600;
            this.scConfigurationGuide.Size = new System.Drawing.Size(975, 533);
            this.scConfigurationGuide.SplitterDistance = 300;
            this.scConfigurationGuide.TabIndex = 1;
            this.scConfigurationGuide.TabStop = false;
            // 
            // trvConfigurationGuide
            // 
            this.trvConfigurationGuide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvConfigurationGuide.HideSelection = false;
            this.trvConfigurationGuide.ItemHeight = 30;
            this.trvConfigurationGuide.Location = new System.Drawing.Point(0, 0);
            this.trvConfigurationGuide.Name = "trvConfigurationGuide";
            this.trvConfigurationGuide.Size = new System.Drawing.Size(300, 533);
            this.trvConfigurationGuide.TabIndex = 0;
            this.trvConfigurationGuide.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvConfigurationGuide_AfterSelect);
            // 
            // txtConfigurationGuide
            // 
            this.txtConfigurationGuide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtConfigurationGuide.Location = new System.Drawing.Point(0, 0);
            this.txtConfigurationGuide.Multiline = true;
            this.txtConfigurationGuide.Name = "txtConfigurationGuide";
            this.txtConfigurationGuide.Size = new System.Drawing.Size(671, 533);
            this.txtConfigurationGuide.TabIndex = 0;
            this.txtConfigurationGuide.TabStop = false;
            this.txtConfigurationGuide.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtGuide_KeyDown);
            // 
            // tpBackupSets
            // 
            this.tpBackupSets.Controls.Add(this.scMainBackup);
            this.tpBackupSets.Location = new System.Drawing.Point(4, 22);
            this.tpBackupSets.Name = "tpBackupSets";
            this.tpBackupSets.Padding = new System.Windows.Forms.Padding(3);
            this.tpBackupSets.Size = new System.Drawing.Size(981, 539);
            this.tpBackupSets.TabIndex = 1;
            this.tpBackupSets.Text = "Backup Sets";
            this.tpBackupSets.UseVisualStyleBackColor = true;
            // 
            // scMainBackup
            // 
            this.scMainBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMainBackup.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scMainBackup.Location = new System.Drawing.Point(3, 3);
            this.scMainBackup.Name = "scMainBackup";
            // 
            // scMainBackup.Panel1
            // 
            this.scMainBackup.Panel1.Controls.Add(this.scSubBackup);
            this.scMainBackup.Panel1MinSize = 800;
            // 
            // scMainBackup.Panel2
            // 
            this.scMainBackup.Panel2.Controls.Add(this.pnlAdvertisementBackup);
            this.scMainBackup.Panel2MinSize = 150;
            this.scMainBackup.Size = new System.Drawing.Size(975, 533);
            this.scMainBackup.SplitterDistance = 800;
            this.scMainBackup.TabIndex = 2;
            // 
            // scSubBackup
            // 
            this.scSubBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSubBackup.Location = new System.Drawing.Point(0, 0);
            this.scSubBackup.Margin = new System.Windows.Forms.Padding(0);
            this.scSubBackup.Name = "scSubBackup";
            this.scSubBackup.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scSubBackup.Panel1
            // 
            this.scSubBackup.Panel1.Controls.Add(this.lvBackupSet);
            this.scSubBackup.Panel1.Controls.Add(this.statusStripBackupSet);
            this.scSubBackup.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.scSubBackup.Panel1MinSize = 200;
            // 
            // scSubBackup.Panel2
            // 
            this.scSubBackup.Panel2.Controls.Add(this.pnlAutoRefreshBackup);
            this.scSubBackup.Panel2.Controls.Add(this.tcStatusBackup);
            this.scSubBackup.Panel2MinSize = 200;
            this.scSubBackup.Size = new System.Drawing.Size(800, 533);
            this.scSubBackup.SplitterDistance = 329;
            this.scSubBackup.TabIndex = 2;
            // 
            // lvBackupSet
            // 
            this.lvBackupSet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvBackupSet.ContextMenuStrip = this.cmnuBackupSet;
            this.lvBackupSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvBackupSet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvBackupSet.FullRowSelect = true;
            this.lvBackupSet.HideSelection = false;
            this.lvBackupSet.IgnoreBlankAreaClicks = false;
            this.lvBackupSet.LargeImageList = this.imgListBackupSet;
            this.lvBackupSet.Location = new System.Drawing.Point(0, 0);
            this.lvBackupSet.MultiSelect = false;
            this.lvBackupSet.Name = "lvBackupSet";
            this.lvBackupSet.SelectedItem = null;
            this.lvBackupSet.Size = new System.Drawing.Size(798, 307);
            this.lvBackupSet.TabIndex = 0;
            this.lvBackupSet.UseCompatibleStateImageBehavior = false;
            this.lvBackupSet.View = System.Windows.Forms.View.Tile;
            this.lvBackupSet.DoubleClick += new System.EventHandler(this.lvBackupSet_DoubleClick);
            this.lvBackupSet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvBackupSet_KeyDown);
            // 
            // statusStripBackupSet
            // 
            this.statusStripBackupSet.BackColor = System.Drawing.Color.Transparent;
            this.statusStripBackupSet.GripMargin = new System.Windows.Forms.Padding(0);
            this.statusStripBackupSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sslbScheduledBackup,
            this.sslbAlertSepratar1,
            this.sslblInstantBackup,
            this.toolStripStatusLabel4,
            this.ssbtnViewBackup,
            this.sslblBlank1,
            this.ssbtnArrangeBackup,
            this.toolStripStatusLabel1});
            this.statusStripBackupSet.Location = new System.Drawing.Point(0, 307);
            this.statusStripBackupSet.Name = "statusStripBackupSet";
            this.statusStripBackupSet.ShowItemToolTips = true;
            this.statusStripBackupSet.Size = new System.Drawing.Size(798, 22);
            this.statusStripBackupSet.SizingGrip = false;
            this.statusStripBackupSet.TabIndex = 2;
            this.statusStripBackupSet.Text = "statusStrip1";
            // 
            // sslbScheduledBackup
            // 
            this.sslbScheduledBackup.Name = "sslbScheduledBackup";
            this.sslbScheduledBackup.Size = new System.Drawing.Size(75, 17);
            this.sslbScheduledBackup.Text = "Automatic: 0";
            // 
            // sslbAlertSepratar1
            // 
            this.sslbAlertSepratar1.Name = "sslbAlertSepratar1";
            this.sslbAlertSepratar1.Size = new System.Drawing.Size(16, 17);
            this.sslbAlertSepratar1.Text = " | ";
            // 
            // sslblInstantBackup
            // 
            this.sslblInstantBackup.Name = "sslblInstantBackup";
            this.sslblInstantBackup.Size = new System.Drawing.Size(59, 17);
            this.sslblInstantBackup.Text = "Manual: 0";
            this.sslblInstantBackup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(459, 17);
            this.toolStripStatusLabel4.Spring = true;
            // 
            // ssbtnViewBackup
            // 
            this.ssbtnViewBackup.AutoToolTip = false;
            this.ssbtnViewBackup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ssbtnViewBackup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemAllBackupSets,
            this.tsItemDisabledBackupSets,
            this.tsItemEnabledBackupSets});
            this.ssbtnViewBackup.Image = ((System.Drawing.Image)(resources.GetObject("ssbtnViewBackup.Image")));
            this.ssbtnViewBackup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ssbtnViewBackup.Name = "ssbtnViewBackup";
            this.ssbtnViewBackup.Size = new System.Drawing.Size(45, 20);
            this.ssbtnViewBackup.Text = "View";
            // 
            // tsItemAllBackupSets
            // 
            this.tsItemAllBackupSets.Checked = true;
            this.tsItemAllBackupSets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsItemAllBackupSets.Name = "tsItemAllBackupSets";
            this.tsItemAllBackupSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemAllBackupSets.Text = "All Sets";
            this.tsItemAllBackupSets.Click += new System.EventHandler(this.tsItemAllBackupSets_Click);
            // 
            // tsItemDisabledBackupSets
            // 
            this.tsItemDisabledBackupSets.Name = "tsItemDisabledBackupSets";
            this.tsItemDisabledBackupSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemDisabledBackupSets.Text = "Disabled Sets";
            this.tsItemDisabledBackupSets.Click += new System.EventHandler(this.tsItemDisabledBackupSets_Click);
            // 
            // tsItemEnabledBackupSets
            // 
            this.tsItemEnabledBackupSets.Name = "tsItemEnabledBackupSets";
            this.tsItemEnabledBackupSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemEnabledBackupSets.Text = "Enabled Sets";
            this.tsItemEnabledBackupSets.Click += new System.EventHandler(this.tsItemEnabledBackupSets_Click);
            // 
            // sslblBlank1
            // 
            this.sslblBlank1.Name = "sslblBlank1";
            this.sslblBlank1.Size = new System.Drawing.Size(67, 17);
            this.sslblBlank1.Text = "                    ";
            // 
            // ssbtnArrangeBackup
            // 
            this.ssbtnArrangeBackup.AutoToolTip = false;
            this.ssbtnArrangeBackup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ssbtnArrangeBackup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemByNameBackupSets,
            this.tsItemByDateBackupSets});
            this.ssbtnArrangeBackup.Image = ((System.Drawing.Image)(resources.GetObject("ssbtnArrangeBackup.Image")));
            this.ssbtnArrangeBackup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ssbtnArrangeBackup.Name = "ssbtnArrangeBackup";
            this.ssbtnArrangeBackup.Size = new System.Drawing.Size(62, 20);
            this.ssbtnArrangeBackup.Text = "Arrange";
            // 
            // tsItemByNameBackupSets
            // 
            this.tsItemByNameBackupSets.Checked = true;
            this.tsItemByNameBackupSets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsItemByNameBackupSets.Name = "tsItemByNameBackupSets";
            this.tsItemByNameBackupSets.Size = new System.Drawing.Size(122, 22);
            this.tsItemByNameBackupSets.Text = "By Name";
            this.tsItemByNameBackupSets.Click += new System.EventHandler(this.tsItemByNameBackupSets_Click);
            // 
            // tsItemByDateBackupSets
            // 
            this.tsItemByDateBackupSets.Name = "tsItemByDateBackupSets";
            this.tsItemByDateBackupSets.Size = new System.Drawing.Size(122, 22);
            this.tsItemByDateBackupSets.Text = "By Date";
            this.tsItemByDateBackupSets.Click += new System.EventHandler(this.tsItemByDateBackupSets_Click);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // pnlAutoRefreshBackup
            // 
            this.pnlAutoRefreshBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAutoRefreshBackup.Controls.Add(this.chkAutoRefreshBackup);
            this.pnlAutoRefreshBackup.Location = new System.Drawing.Point(587, 182);
            this.pnlAutoRefreshBackup.Name = "pnlAutoRefreshBackup";
            this.pnlAutoRefreshBackup.Size = new System.Drawing.Size(199, 24);
            this.pnlAutoRefreshBackup.TabIndex = 1;
            // 
            // chkAutoRefreshBackup
            // 
            this.chkAutoRefreshBackup.AutoSize = true;
            this.chkAutoRefreshBackup.Checked = true;
            this.chkAutoRefreshBackup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoRefreshBackup.Location = new System.Drawing.Point(3, 2);
            this.chkAutoRefreshBackup.Name = "chkAutoRefreshBackup";
            this.chkAutoRefreshBackup.Size = new System.Drawing.Size(201, 17);
            this.chkAutoRefreshBackup.TabIndex = 0;
            this.chkAutoRefreshBackup.Text = "Automatic refresh (every 30 seconds)";
            this.chkAutoRefreshBackup.UseVisualStyleBackColor = true;
            this.chkAutoRefreshBackup.CheckedChanged += new System.EventHandler(this.chkAutoRefreshBackup_CheckedChanged);
            // 
            // tcStatusBackup
            // 
            this.tcStatusBackup.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcStatusBackup.Controls.Add(this.tpQueuedBackup);
            this.tcStatusBackup.Controls.Add(this.tpFailedBackup);
            this.tcStatusBackup.Controls.Add(this.tpPartialBackup);
            this.tcStatusBackup.Controls.Add(this.tpPassedBackup);
            this.tcStatusBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcStatusBackup.Location = new System.Drawing.Point(0, 0);
            this.tcStatusBackup.Name = "tcStatusBackup";
            this.tcStatusBackup.SelectedIndex = 0;
            this.tcStatusBackup.Size = new System.Drawing.Size(800, 200);
            this.tcStatusBackup.TabIndex = 0;
            // 
            // tpQueuedBackup
            // 
            this.tpQueuedBackup.Controls.Add(this.dgvQueuedBackupSet);
            this.tpQueuedBackup.Location = new System.Drawing.Point(4, 4);
            this.tpQueuedBackup.Name = "tpQueuedBackup";
            this.tpQueuedBackup.Padding = new System.Windows.Forms.Padding(3);
            this.tpQueuedBackup.Size = new System.Drawing.Size(792, 174);
            this.tpQueuedBackup.TabIndex = 3;
            this.tpQueuedBackup.Text = "Queued";
            this.tpQueuedBackup.UseVisualStyleBackColor = true;
            // 
            // dgvQueuedBackupSet
            // 
            this.dgvQueuedBackupSet.AllowUserToAddRows = false;
            this.dgvQueuedBackupSet.AllowUserToDeleteRows = false;
            this.dgvQueuedBackupSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle89.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle89.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle89.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle89.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle89.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle89.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle89.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueuedBackupSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle89;
            this.dgvQueuedBackupSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQueuedBackupSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameInProgressBackup,
            this.clmnSourceTypeInProgressBackup,
            this.clmnSourceLocationInProgressBackup,
            this.clmnDestinationTypeInProgressBackup,
            this.clmnDestinationLocationInProgressBackup});
            this.dgvQueuedBackupSet.ContextMenuStrip = this.cmnuQueueBackupSet;
            dataGridViewCellStyle90.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle90.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle90.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle90.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle90.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle90.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle90.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvQueuedBackupSet.DefaultCellStyle = dataGridViewCellStyle90;
            this.dgvQueuedBackupSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQueuedBackupSet.Location = new System.Drawing.Point(3, 3);
            this.dgvQueuedBackupSet.MultiSelect = false;
            this.dgvQueuedBackupSet.Name = "dgvQueuedBackupSet";
            this.dgvQueuedBackupSet.ReadOnly = true;
            dataGridViewCellStyle91.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle91.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle91.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle91.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle91.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle91.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle91.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueuedBackupSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle91;
            this.dgvQueuedBackupSet.RowHeadersVisible = false;
            this.dgvQueuedBackupSet.RowHeadersWidth = 45;
            this.dgvQueuedBackupSet.SelectedRow = null;
            this.dgvQueuedBackupSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvQueuedBackupSet.Size = new System.Drawing.Size(786, 168);
            this.dgvQueuedBackupSet.StandardTab = true;
            this.dgvQueuedBackupSet.TabIndex = 5;
            // 
            // clmnNameInProgressBackup
            // 
            this.clmnNameInProgressBackup.HeaderText = "Name";
            this.clmnNameInProgressBackup.Name = "clmnNameInProgressBackup";
            this.clmnNameInProgressBackup.ReadOnly = true;
            // 
            // clmnSourceTypeInProgressBackup
            // 
            this.clmnSourceTypeInProgressBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeInProgressBackup.HeaderText = "Source Type";
            this.clmnSourceTypeInProgressBackup.Name = "clmnSourceTypeInProgressBackup";
            this.clmnSourceTypeInProgressBackup.ReadOnly = true;
            // 
            // clmnSourceLocationInProgressBackup
            // 
            this.clmnSourceLocationInProgressBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationInProgressBackup.HeaderText = "Source Location";
            this.clmnSourceLocationInProgressBackup.Name = "clmnSourceLocationInProgressBackup";
            this.clmnSourceLocationInProgressBackup.ReadOnly = true;
            // 
            // clmnDestinationTypeInProgressBackup
            // 
            this.clmnDestinationTypeInProgressBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeInProgressBackup.HeaderText = "Destination Type";
            this.clmnDestinationTypeInProgressBackup.Name = "clmnDestinationTypeInProgressBackup";
            this.clmnDestinationTypeInProgressBackup.ReadOnly = true;
            // 
            // clmnDestinationLocationInProgressBackup
            // 
            this.clmnDestinationLocationInProgressBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationInProgressBackup.HeaderText = "Destination Location";
            this.clmnDestinationLocationInProgressBackup.Name = "clmnDestinationLocationInProgressBackup";
            this.clmnDestinationLocationInProgressBackup.ReadOnly = true;
            // 
            // tpFailedBackup
            // 
            this.tpFailedBackup.Controls.Add(this.dgvFailedBackupSet);
            this.tpFailedBackup.Location = new System.Drawing.Point(4, 4);
            this.tpFailedBackup.Name = "tpFailedBackup";
            this.tpFailedBackup.Padding = new System.Windows.Forms.Padding(3);
            this.tpFailedBackup.Size = new System.Drawing.Size(792, 174);
            this.tpFailedBackup.TabIndex = 1;
            this.tpFailedBackup.Text = "Failed";
            this.tpFailedBackup.UseVisualStyleBackColor = true;
            // 
            // dgvFailedBackupSet
            // 
            this.dgvFailedBackupSet.AllowUserToAddRows = false;
            this.dgvFailedBackupSet.AllowUserToDeleteRows = false;
            this.dgvFailedBackupSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle92.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle92.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle92.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle92.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle92.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle92.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle92.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFailedBackupSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle92;
            this.dgvFailedBackupSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFailedBackupSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameFailedBackup,
            this.clmnSourceTypeFailedBackup,
            this.clmnSourceLocationFailedBackup,
            this.clmnDestinationTypeFailedBackup,
            this.clmnDestinationLocationFailedBackup,
            this.clmnErrorFailedBackup});
            this.dgvFailedBackupSet.ContextMenuStrip = this.cmnuHistoryBackupSet;
            dataGridViewCellStyle93.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle93.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle93.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle93.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle93.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle93.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle93.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvFailedBackupSet.DefaultCellStyle = dataGridViewCellStyle93;
            this.dgvFailedBackupSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFailedBackupSet.Location = new System.Drawing.Point(3, 3);
            this.dgvFailedBackupSet.MultiSelect = false;
            this.dgvFailedBackupSet.Name = "dgvFailedBackupSet";
            this.dgvFailedBackupSet.ReadOnly = true;
            dataGridViewCellStyle94.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle94.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle94.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle94.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle94.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle94.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle94.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFailedBackupSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle94;
            this.dgvFailedBackupSet.RowHeadersVisible = false;
            this.dgvFailedBackupSet.RowHeadersWidth = 45;
            this.dgvFailedBackupSet.SelectedRow = null;
            this.dgvFailedBackupSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFailedBackupSet.Size = new System.Drawing.Size(786, 168);
            this.dgvFailedBackupSet.StandardTab = true;
            this.dgvFailedBackupSet.TabIndex = 5;
            this.dgvFailedBackupSet.DoubleClick += new System.EventHandler(this.dgvFailedBackupSet_DoubleClick);
            // 
            // clmnNameFailedBackup
            // 
            this.clmnNameFailedBackup.HeaderText = "Name";
            this.clmnNameFailedBackup.Name = "clmnNameFailedBackup";
            this.clmnNameFailedBackup.ReadOnly = true;
            // 
            // clmnSourceTypeFailedBackup
            // 
            this.clmnSourceTypeFailedBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeFailedBackup.HeaderText = "Source Type";
            this.clmnSourceTypeFailedBackup.Name = "clmnSourceTypeFailedBackup";
            this.clmnSourceTypeFailedBackup.ReadOnly = true;
            // 
            // clmnSourceLocationFailedBackup
            // 
            this.clmnSourceLocationFailedBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationFailedBackup.HeaderText = "Source Location";
            this.clmnSourceLocationFailedBackup.Name = "clmnSourceLocationFailedBackup";
            this.clmnSourceLocationFailedBackup.ReadOnly = true;
            // 
            // clmnDestinationTypeFailedBackup
            // 
            this.clmnDestinationTypeFailedBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeFailedBackup.HeaderText = "Destination Type";
            this.clmnDestinationTypeFailedBackup.Name = "clmnDestinationTypeFailedBackup";
            this.clmnDestinationTypeFailedBackup.ReadOnly = true;
            // 
            // clmnDestinationLocationFailedBackup
            // 
            this.clmnDestinationLocationFailedBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationFailedBackup.HeaderText = "Destination Location";
            this.clmnDestinationLocationFailedBackup.Name = "clmnDestinationLocationFailedBackup";
            this.clmnDestinationLocationFailedBackup.ReadOnly = true;
            // 
            // clmnErrorFailedBackup
            // 
            this.clmnErrorFailedBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnErrorFailedBackup.HeaderText = "Error";
            this.clmnErrorFailedBackup.Name = "clmnErrorFailedBackup";
            this.clmnErrorFailedBackup.ReadOnly = true;
            // 
            // cmnuHistoryBackupSet
            // 
            this.cmnuHistoryBackupSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuHistroyRefreshBackupSets,
            this.toolStripSeparator1,
            this.cmnHistoryBackup});
            this.cmnuHistoryBackupSet.Name = "contextMenuStrip1";
            this.cmnuHistoryBackupSet.Size = new System.Drawing.Size(122, 54);
            // 
            // cmnuHistroyRefreshBackupSets
            // 
            this.cmnuHistroyRefreshBackupSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuHistroyRefreshBackupSets.Name = "cmnuHistroyRefreshBackupSets";
            this.cmnuHistroyRefreshBackupSets.Size = new System.Drawing.Size(121, 22);
            this.cmnuHistroyRefreshBackupSets.Text = "Refresh";
            this.cmnuHistroyRefreshBackupSets.Click += new System.EventHandler(this.cmnuHistroyRefreshBackupSets_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(118, 6);
            // 
            // cmnHistoryBackup
            // 
            this.cmnHistoryBackup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.History;
            this.cmnHistoryBackup.Name = "cmnHistoryBackup";
            this.cmnHistoryBackup.Size = new System.Drawing.Size(121, 22);
            this.cmnHistoryBackup.Text = "History...";
            this.cmnHistoryBackup.Click += new System.EventHandler(this.mnuHistory_Click);
            // 
            // tpPartialBackup
            // 
            this.tpPartialBackup.Controls.Add(this.dgvPartialBackupSet);
            this.tpPartialBackup.Location = new System.Drawing.Point(4, 4);
            this.tpPartialBackup.Name = "tpPartialBackup";
            this.tpPartialBackup.Padding = new System.Windows.Forms.Padding(3);
            this.tpPartialBackup.Size = new System.Drawing.Size(792, 174);
            this.tpPartialBackup.TabIndex = 4;
            this.tpPartialBackup.Text = "Partial";
            this.tpPartialBackup.UseVisualStyleBackColor = true;
            // 
            // dgvPartialBackupSet
            // 
            this.dgvPartialBackupSet.AllowUserToAddRows = false;
            this.dgvPartialBackupSet.AllowUserToDeleteRows = false;
            this.dgvPartialBackupSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle95.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle95.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle95.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle95.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle95.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle95.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle95.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPartialBackupSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle95;
            this.dgvPartialBackupSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPartialBackupSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNamePartialBackup,
            this.clmnSourceTypePartialBackup,
            this.clmnSourceLocationPartialBackup,
            this.clmnDestinationTypePartialBackup,
            this.clmnDestinationLocationPartialBackup});
            this.dgvPartialBackupSet.ContextMenuStrip = this.cmnuHistoryBackupSet;
            dataGridViewCellStyle96.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle96.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle96.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle96.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle96.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle96.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle96.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPartialBackupSet.DefaultCellStyle = dataGridViewCellStyle96;
            this.dgvPartialBackupSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPartialBackupSet.Location = new System.Drawing.Point(3, 3);
            this.dgvPartialBackupSet.MultiSelect = false;
            this.dgvPartialBackupSet.Name = "dgvPartialBackupSet";
            this.dgvPartialBackupSet.ReadOnly = true;
            dataGridViewCellStyle97.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle97.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle97.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle97.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle97.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle97.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle97.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPartialBackupSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle97;
            this.dgvPartialBackupSet.RowHeadersVisible = false;
            this.dgvPartialBackupSet.RowHeadersWidth = 45;
            this.dgvPartialBackupSet.SelectedRow = null;
            this.dgvPartialBackupSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPartialBackupSet.Size = new System.Drawing.Size(786, 168);
            this.dgvPartialBackupSet.StandardTab = true;
            this.dgvPartialBackupSet.TabIndex = 5;
            this.dgvPartialBackupSet.DoubleClick += new System.EventHandler(this.dgvPartialBackupSet_DoubleClick);
            // 
            // clmnNamePartialBackup
            // 
            this.clmnNamePartialBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnNamePartialBackup.HeaderText = "Name";
            this.clmnNamePartialBackup.Name = "clmnNamePartialBackup";
            this.clmnNamePartialBackup.ReadOnly = true;
            // 
            // clmnSourceTypePartialBackup
            // 
            this.clmnSourceTypePartialBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypePartialBackup.HeaderText = "Source Type";
            this.clmnSourceTypePartialBackup.Name = "clmnSourceTypePartialBackup";
            this.clmnSourceTypePartialBackup.ReadOnly = true;
            // 
            // clmnSourceLocationPartialBackup
            // 
            this.clmnSourceLocationPartialBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationPartialBackup.HeaderText = "Source Location";
            this.clmnSourceLocationPartialBackup.Name = "clmnSourceLocationPartialBackup";
            this.clmnSourceLocationPartialBackup.ReadOnly = true;
            // 
            // clmnDestinationTypePartialBackup
            // 
            this.clmnDestinationTypePartialBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypePartialBackup.HeaderText = "Destination Type";
            this.clmnDestinationTypePartialBackup.Name = "clmnDestinationTypePartialBackup";
            this.clmnDestinationTypePartialBackup.ReadOnly = true;
            // 
            // clmnDestinationLocationPartialBackup
            // 
            this.clmnDestinationLocationPartialBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationPartialBackup.HeaderText = "Destination Location";
            this.clmnDestinationLocationPartialBackup.Name = "clmnDestinationLocationPartialBackup";
            this.clmnDestinationLocationPartialBackup.ReadOnly = true;
            // 
            // tpPassedBackup
            // 
            this.tpPassedBackup.Controls.Add(this.dgvSucceededBackupSet);
            this.tpPassedBackup.Location = new System.Drawing.Point(4, 4);
            this.tpPassedBackup.Name = "tpPassedBackup";
            this.tpPassedBackup.Padding = new System.Windows.Forms.Padding(3);
            this.tpPassedBackup.Size = new System.Drawing.Size(792, 174);
            this.tpPassedBackup.TabIndex = 5;
            this.tpPassedBackup.Text = "Succeeded";
            this.tpPassedBackup.UseVisualStyleBackColor = true;
            // 
            // dgvSucceededBackupSet
            // 
            this.dgvSucceededBackupSet.AllowUserToAddRows = false;
            this.dgvSucceededBackupSet.AllowUserToDeleteRows = false;
            this.dgvSucceededBackupSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle98.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle98.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle98.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle98.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle98.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle98.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle98.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSucceededBackupSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle98;
            this.dgvSucceededBackupSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSucceededBackupSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameSucceededBackup,
            this.clmnSourceTypeSucceededBackup,
            this.clmnSourceLocationSucceededBackup,
            this.clmnDestinationTypeSucceededBackup,
            this.clmnDestinationLocationSucceededBackup});
            this.dgvSucceededBackupSet.ContextMenuStrip = this.cmnuHistoryBackupSet;
            dataGridViewCellStyle99.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle99.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle99.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle99.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle99.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle99.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle99.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSucceededBackupSet.DefaultCellStyle = dataGridViewCellStyle99;
            this.dgvSucceededBackupSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSucceededBackupSet.Location = new System.Drawing.Point(3, 3);
            this.dgvSucceededBackupSet.MultiSelect = false;
            this.dgvSucceededBackupSet.Name = "dgvSucceededBackupSet";
            this.dgvSucceededBackupSet.ReadOnly = true;
            dataGridViewCellStyle100.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle100.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle100.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle100.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle100.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle100.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle100.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSucceededBackupSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle100;
            this.dgvSucceededBackupSet.RowHeadersVisible = false;
            this.dgvSucceededBackupSet.RowHeadersWidth = 45;
            this.dgvSucceededBackupSet.SelectedRow = null;
            this.dgvSucceededBackupSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSucceededBackupSet.Size = new System.Drawing.Size(786, 168);
            this.dgvSucceededBackupSet.StandardTab = true;
            this.dgvSucceededBackupSet.TabIndex = 4;
            this.dgvSucceededBackupSet.DoubleClick += new System.EventHandler(this.dgvSucceededBackupSet_DoubleClick);
            // 
            // clmnNameSucceededBackup
            // 
            this.clmnNameSucceededBackup.HeaderText = "Name";
            this.clmnNameSucceededBackup.Name = "clmnNameSucceededBackup";
            this.clmnNameSucceededBackup.ReadOnly = true;
            // 
            // clmnSourceTypeSucceededBackup
            // 
            this.clmnSourceTypeSucceededBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeSucceededBackup.HeaderText = "Source Type";
            this.clmnSourceTypeSucceededBackup.Name = "clmnSourceTypeSucceededBackup";
            this.clmnSourceTypeSucceededBackup.ReadOnly = true;
            // 
            // clmnSourceLocationSucceededBackup
            // 
            this.clmnSourceLocationSucceededBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationSucceededBackup.HeaderText = "Source Location";
            this.clmnSourceLocationSucceededBackup.Name = "clmnSourceLocationSucceededBackup";
            this.clmnSourceLocationSucceededBackup.ReadOnly = true;
            // 
            // clmnDestinationTypeSucceededBackup
            // 
            this.clmnDestinationTypeSucceededBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeSucceededBackup.HeaderText = "Destination Type";
            this.clmnDestinationTypeSucceededBackup.Name = "clmnDestinationTypeSucceededBackup";
            this.clmnDestinationTypeSucceededBackup.ReadOnly = true;
            // 
            // clmnDestinationLocationSucceededBackup
            // 
            this.clmnDestinationLocationSucceededBackup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationSucceededBackup.HeaderText = "Destination Location";
            this.clmnDestinationLocationSucceededBackup.Name = "clmnDestinationLocationSucceededBackup";
            this.clmnDestinationLocationSucceededBackup.ReadOnly = true;
            // 
            // pnlAdvertisementBackup
            // 
            this.pnlAdvertisementBackup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAdvertisementBackup.Controls.Add(this.wbAdvertisementBackup);
            this.pnlAdvertisementBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAdvertisementBackup.Location = new System.Drawing.Point(0, 0);
            this.pnlAdvertisementBackup.Name = "pnlAdvertisementBackup";
            this.pnlAdvertisementBackup.Size = new System.Drawing.Size(171, 533);
            this.pnlAdvertisementBackup.TabIndex = 3;
            // 
            // wbAdvertisementBackup
            // 
            this.wbAdvertisementBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbAdvertisementBackup.Location = new System.Drawing.Point(0, 0);
            this.wbAdvertisementBackup.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbAdvertisementBackup.Name = "wbAdvertisementBackup";
            this.wbAdvertisementBackup.ScriptErrorsSuppressed = true;
            this.wbAdvertisementBackup.Size = new System.Drawing.Size(169, 531);
            this.wbAdvertisementBackup.TabIndex = 2;
            this.wbAdvertisementBackup.Url = new System.Uri("http://promo.vendorsite.example", System.UriKind.Absolute);
            // 
            // tpRestoreSets
            // 
            this.tpRestoreSets.Controls.Add(this.scMainRestore);
            this.tpRestoreSets.Location = new System.Drawing.Point(4, 22);
            this.tpRestoreSets.Name = "tpRestoreSets";
            this.tpRestoreSets.Padding = new System.Windows.Forms.Padding(3);
            this.tpRestoreSets.Size = new System.Drawing.Size(981, 539);
            this.tpRestoreSets.TabIndex = 5;
            this.tpRestoreSets.Text = "Restore Sets";
            this.tpRestoreSets.UseVisualStyleBackColor = true;
            // 
            // scMainRestore
            // 
            this.scMainRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMainRestore.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scMainRestore.Location = new System.Drawing.Point(3, 3);
            this.scMainRestore.Name = "scMainRestore";
            // 
            // scMainRestore.Panel1
            // 
            this.scMainRestore.Panel1.Controls.Add(this.scSubRestore);
            this.scMainRestore.Panel1MinSize = 800;
            // 
            // scMainRestore.Panel2
            // 
            this.scMainRestore.Panel2.Controls.Add(this.pnlAdvertisementRestore);
            this.scMainRestore.Panel2MinSize = 100;
            this.scMainRestore.Size = new System.Drawing.Size(975, 533);
            this.scMainRestore.SplitterDistance = 800;
            this.scMainRestore.TabIndex = 0;
            // 
            // scSubRestore
            // 
            this.scSubRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSubRestore.Location = new System.Drawing.Point(0, 0);
            this.scSubRestore.Name = "scSubRestore";
            this.scSubRestore.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scSubRestore.Panel1
            // 
            this.scSubRestore.Panel1.Controls.Add(this.lvRestoreSet);
            this.scSubRestore.Panel1.Controls.Add(this.statusStripRestoreSet);
            this.scSubRestore.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            // 
            // scSubRestore.Panel2
            // 
            this.scSubRestore.Panel2.Controls.Add(this.pnlAutoRefreshRestore);
            this.scSubRestore.Panel2.Controls.Add(this.tcStatusRestore);
            this.scSubRestore.Size = new System.Drawing.Size(800, 533);
            this.scSubRestore.SplitterDistance = 329;
            this.scSubRestore.TabIndex = 0;
            // 
            // lvRestoreSet
            // 
            this.lvRestoreSet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvRestoreSet.ContextMenuStrip = this.cmnuRestoreSet;
            this.lvRestoreSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRestoreSet.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lvRestoreSet.FullRowSelect = true;
            this.lvRestoreSet.HideSelection = false;
            this.lvRestoreSet.IgnoreBlankAreaClicks = false;
            this.lvRestoreSet.LargeImageList = this.imgListRestoreSet;
            this.lvRestoreSet.Location = new System.Drawing.Point(0, 0);
            this.lvRestoreSet.MultiSelect = false;
            this.lvRestoreSet.Name = "lvRestoreSet";
            this.lvRestoreSet.SelectedItem = null;
            this.lvRestoreSet.Size = new System.Drawing.Size(798, 307);
            this.lvRestoreSet.TabIndex = 0;
            this.lvRestoreSet.UseCompatibleStateImageBehavior = false;
            this.lvRestoreSet.View = System.Windows.Forms.View.Tile;
            this.lvRestoreSet.DoubleClick += new System.EventHandler(this.lvRestoreSet_DoubleClick);
            this.lvRestoreSet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvRestoreSet_KeyDown);
            // 
            // cmnuRestoreSet
            // 
            this.cmnuRestoreSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuEditRestore,
            this.cmnuEnabledRestore,
            this.cmnuDeleteRestore,
            this.toolStripSeparator3,
            this.cmnuTriggerRestore,
            this.toolStripSeparator4,
            this.cmnuCreateCopyRestore,
            this.cmnuAddRestore,
            this.toolStripSeparator5,
            this.cmnuImportRestore,
            this.cmnuExportRestore,
            this.toolStripSeparator9,
            this.cmnuRefreshRestore,
            this.cmnuRestoreHistory});
            this.cmnuRestoreSet.Name = "contextMenuStrip1";
            this.cmnuRestoreSet.Size = new System.Drawing.Size(140, 248);
            this.cmnuRestoreSet.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuRestoreSet_Opening);
            // 
            // cmnuEditRestore
            // 
            this.cmnuEditRestore.Name = "cmnuEditRestore";
            this.cmnuEditRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuEditRestore.Text = "Edit...";
            this.cmnuEditRestore.Click += new System.EventHandler(this.cmnuEditRestore_Click);
            // 
            // cmnuEnabledRestore
            // 
            this.cmnuEnabledRestore.Checked = true;
            this.cmnuEnabledRestore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cmnuEnabledRestore.Name = "cmnuEnabledRestore";
            this.cmnuEnabledRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuEnabledRestore.Text = "Enabled";
            this.cmnuEnabledRestore.Click += new System.EventHandler(this.cmnuEnabledRestore_Click);
            // 
            // cmnuDeleteRestore
            // 
            this.cmnuDeleteRestore.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Delete;
            this.cmnuDeleteRestore.Name = "cmnuDeleteRestore";
            this.cmnuDeleteRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuDeleteRestore.Text = "Delete";
            this.cmnuDeleteRestore.Click += new System.EventHandler(this.cmnuDeleteRestore_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuTriggerRestore
            // 
            this.cmnuTriggerRestore.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Trigger; ;
            this.cmnuTriggerRestore.Name = "cmnuTriggerRestore";
            this.cmnuTriggerRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuTriggerRestore.Text = "Trigger";
            this.cmnuTriggerRestore.Click += new System.EventHandler(this.cmnuTriggerRestore_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuCreateCopyRestore
            // 
            this.cmnuCreateCopyRestore.Name = "cmnuCreateCopyRestore";
            this.cmnuCreateCopyRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuCreateCopyRestore.Text = "Create Copy";
            this.cmnuCreateCopyRestore.Click += new System.EventHandler(this.cmnuCreateCopyRestore_Click);
            // 
            // cmnuAddRestore
            // 
            this.cmnuAddRestore.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Restore;
            this.cmnuAddRestore.Name = "cmnuAddRestore";
            this.cmnuAddRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuAddRestore.Text = "Create New";
            this.cmnuAddRestore.Click += new System.EventHandler(this.cmnuAddRestore_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuImportRestore
            // 
            this.cmnuImportRestore.Name = "cmnuImportRestore";
            this.cmnuImportRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuImportRestore.Text = "Import...";
            this.cmnuImportRestore.Click += new System.EventHandler(this.cmnuRestoreImport_Click);
            // 
            // cmnuExportRestore
            // 
            this.cmnuExportRestore.Name = "cmnuExportRestore";
            this.cmnuExportRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuExportRestore.Text = "Export...";
            this.cmnuExportRestore.Click += new System.EventHandler(this.cmnuRestoreExport_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(136, 6);
            // 
            // cmnuRefreshRestore
            // 
            this.cmnuRefreshRestore.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuRefreshRestore.Name = "cmnuRefreshRestore";
            this.cmnuRefreshRestore.Size = new System.Drawing.Size(139, 22);
            this.cmnuRefreshRestore.Text = "Refresh";
            this.cmnuRefreshRestore.Click += new System.EventHandler(this.cmnuRefreshRestore_Click);
            // 
            // cmnuRestoreHistory
            // 
            this.cmnuRestoreHistory.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.History;
            this.cmnuRestoreHistory.Name = "cmnuRestoreHistory";
            this.cmnuRestoreHistory.Size = new System.Drawing.Size(139, 22);
            this.cmnuRestoreHistory.Text = "History";
            this.cmnuRestoreHistory.Click += new System.EventHandler(this.cmnuRestoreHistory_Click);
            // 
            // imgListRestoreSet
            // 
            this.imgListRestoreSet.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListRestoreSet.ImageStream")));
            this.imgListRestoreSet.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListRestoreSet.Images.SetKeyName(0, "RestoreSchedule.png");
            this.imgListRestoreSet.Images.SetKeyName(1, "RestoreInstant.png");
            // 
            // statusStripRestoreSet
            // 
            this.statusStripRestoreSet.BackColor = System.Drawing.Color.Transparent;
            this.statusStripRestoreSet.GripMargin = new System.Windows.Forms.Padding(0);
            this.statusStripRestoreSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sslbScheduledRestore,
            this.sslbRestoreSepratar1,
            this.sslblInstantRestore,
            this.toolStripStatusLabel2,
            this.ssbtnViewRestore,
            this.toolStripStatusLabel3,
            this.ssbtnArrangeRestore});
            this.statusStripRestoreSet.Location = new System.Drawing.Point(0, 307);
            this.statusStripRestoreSet.Name = "statusStripRestoreSet";
            this.statusStripRestoreSet.Size = new System.Drawing.Size(798, 22);
            this.statusStripRestoreSet.SizingGrip = false;
            this.statusStripRestoreSet.TabIndex = 2;
            this.statusStripRestoreSet.Text = "statusStrip1";
            // 
            // sslbScheduledRestore
            // 
            this.sslbScheduledRestore.Name = "sslbScheduledRestore";
            this.sslbScheduledRestore.Size = new System.Drawing.Size(75, 17);
            this.sslbScheduledRestore.Text = "Automatic: 0";
            // 
            // sslbRestoreSepratar1
            // 
            this.sslbRestoreSepratar1.Name = "sslbRestoreSepratar1";
            this.sslbRestoreSepratar1.Size = new System.Drawing.Size(16, 17);
            this.sslbRestoreSepratar1.Text = " | ";
            // 
            // sslblInstantRestore
            //             
            this.sslblInstantRestore.Name = "sslblInstantRestore";            
            this.sslblInstantRestore.Size = new System.Drawing.Size(59, 17);
            this.sslblInstantRestore.Text = "Manual: 0";            
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(459, 17);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // ssbtnViewRestore
            // 
            this.ssbtnViewRestore.AutoToolTip = false;
            this.ssbtnViewRestore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ssbtnViewRestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemAllRestoreSets,
            this.tsItemDisabledRestoreSets,
            this.tsItemEnabledRestoreSets});
            this.ssbtnViewRestore.Image = ((System.Drawing.Image)(resources.GetObject("ssbtnViewRestore.Image")));
            this.ssbtnViewRestore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ssbtnViewRestore.Name = "ssbtnViewRestore";
            this.ssbtnViewRestore.Size = new System.Drawing.Size(45, 20);
            this.ssbtnViewRestore.Text = "View";
            // 
            // tsItemAllRestoreSets
            // 
            this.tsItemAllRestoreSets.Checked = true;
            this.tsItemAllRestoreSets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsItemAllRestoreSets.Name = "tsItemAllRestoreSets";
            this.tsItemAllRestoreSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemAllRestoreSets.Text = "All Sets";
            this.tsItemAllRestoreSets.Click += new System.EventHandler(this.tsItemAllRestoreSets_Click);
            // 
            // tsItemDisabledRestoreSets
            // 
            this.tsItemDisabledRestoreSets.Name = "tsItemDisabledRestoreSets";
            this.tsItemDisabledRestoreSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemDisabledRestoreSets.Text = "Disabled Sets";
            this.tsItemDisabledRestoreSets.Click += new System.EventHandler(this.tsItemDisabledRestoreSets_Click);
            // 
            // tsItemEnabledRestoreSets
            // 
            this.tsItemEnabledRestoreSets.Name = "tsItemEnabledRestoreSets";
            this.tsItemEnabledRestoreSets.Size = new System.Drawing.Size(143, 22);
            this.tsItemEnabledRestoreSets.Text = "Enabled Sets";
            this.tsItemEnabledRestoreSets.Click += new System.EventHandler(this.tsItemEnabledRestoreSets_Click);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(67, 17);
            this.toolStripStatusLabel3.Text = "                    ";
            // 
            // ssbtnArrangeRestore
            // 
            this.ssbtnArrangeRestore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ssbtnArrangeRestore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemByNameRestoreSets,
            this.tsItemByDateRestoreSets});
            this.ssbtnArrangeRestore.Image = ((System.Drawing.Image)(resources.GetObject("ssbtnArrangeRestore.Image")));
            this.ssbtnArrangeRestore.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ssbtnArrangeRestore.Name = "ssbtnArrangeRestore";
            this.ssbtnArrangeRestore.Size = new System.Drawing.Size(62, 20);
            this.ssbtnArrangeRestore.Text = "Arrange";
            // 
            // tsItemByNameRestoreSets
            // 
            this.tsItemByNameRestoreSets.Checked = true;
            this.tsItemByNameRestoreSets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsItemByNameRestoreSets.Name = "tsItemByNameRestoreSets";
            this.tsItemByNameRestoreSets.Size = new System.Drawing.Size(122, 22);
            this.tsItemByNameRestoreSets.Text = "By Name";
            this.tsItemByNameRestoreSets.Click += new System.EventHandler(this.tsItemByNameRestoreSets_Click);
            // 
            // tsItemByDateRestoreSets
            // 
            this.tsItemByDateRestoreSets.Name = "tsItemByDateRestoreSets";
            this.tsItemByDateRestoreSets.Size = new System.Drawing.Size(122, 22);
            this.tsItemByDateRestoreSets.Text = "By Date";
            this.tsItemByDateRestoreSets.Click += new System.EventHandler(this.tsItemByDateRestoreSets_Click);
            // 
            // pnlAutoRefreshRestore
            // 
            this.pnlAutoRefreshRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAutoRefreshRestore.Controls.Add(this.chkAutoRefreshRestore);
            this.pnlAutoRefreshRestore.Location = new System.Drawing.Point(587, 182);
            this.pnlAutoRefreshRestore.Name = "pnlAutoRefreshRestore";
            this.pnlAutoRefreshRestore.Size = new System.Drawing.Size(199, 24);
            this.pnlAutoRefreshRestore.TabIndex = 1;
            // 
            // chkAutoRefreshRestore
            // 
            this.chkAutoRefreshRestore.AutoSize = true;
            this.chkAutoRefreshRestore.Checked = true;
            this.chkAutoRefreshRestore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoRefreshRestore.Location = new System.Drawing.Point(0, 2);
            this.chkAutoRefreshRestore.Name = "chkAutoRefreshRestore";
            this.chkAutoRefreshRestore.Size = new System.Drawing.Size(201, 17);
            this.chkAutoRefreshRestore.TabIndex = 0;
            this.chkAutoRefreshRestore.Text = "Automatic refresh (every 30 seconds)";
            this.chkAutoRefreshRestore.UseVisualStyleBackColor = true;
            this.chkAutoRefreshRestore.CheckedChanged += new System.EventHandler(this.chkAutoRefreshRestore_CheckedChanged);
            // 
            // tcStatusRestore
            // 
            this.tcStatusRestore.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcStatusRestore.Controls.Add(this.tpQueuedRestore);
            this.tcStatusRestore.Controls.Add(this.tpFailedRestore);
            this.tcStatusRestore.Controls.Add(this.tpPartialRestore);
            this.tcStatusRestore.Controls.Add(this.tpPassedRestore);
            this.tcStatusRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcStatusRestore.Location = new System.Drawing.Point(0, 0);
            this.tcStatusRestore.Name = "tcStatusRestore";
            this.tcStatusRestore.SelectedIndex = 0;
            this.tcStatusRestore.Size = new System.Drawing.Size(800, 200);
            this.tcStatusRestore.TabIndex = 0;
            // 
            // tpQueuedRestore
            // 
            this.tpQueuedRestore.Controls.Add(this.dgvQueuedRestoreSet);
            this.tpQueuedRestore.Location = new System.Drawing.Point(4, 4);
            this.tpQueuedRestore.Name = "tpQueuedRestore";
            this.tpQueuedRestore.Padding = new System.Windows.Forms.Padding(3);
            this.tpQueuedRestore.Size = new System.Drawing.Size(792, 174);
            this.tpQueuedRestore.TabIndex = 0;
            this.tpQueuedRestore.Text = "Queued";
            this.tpQueuedRestore.UseVisualStyleBackColor = true;
            // 
            // dgvQueuedRestoreSet
            // 
            this.dgvQueuedRestoreSet.AllowUserToAddRows = false;
            this.dgvQueuedRestoreSet.AllowUserToDeleteRows = false;
            this.dgvQueuedRestoreSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle101.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle101.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle101.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle101.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle101.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle101.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle101.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueuedRestoreSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle101;
            this.dgvQueuedRestoreSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQueuedRestoreSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameInProgressRestore,
            this.clmnSourceTypeInProgressRestore,
            this.clmnSourceLocationInProgressRestore,
            this.clmnDestinationTypeInProgressRestore,
            this.clmnDestinationLocationInProgressRestore});
            this.dgvQueuedRestoreSet.ContextMenuStrip = this.cmnuQueueRestoreSet;
            dataGridViewCellStyle102.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle102.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle102.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle102.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle102.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle102.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle102.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvQueuedRestoreSet.DefaultCellStyle = dataGridViewCellStyle102;
            this.dgvQueuedRestoreSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQueuedRestoreSet.Location = new System.Drawing.Point(3, 3);
            this.dgvQueuedRestoreSet.MultiSelect = false;
            this.dgvQueuedRestoreSet.Name = "dgvQueuedRestoreSet";
            this.dgvQueuedRestoreSet.ReadOnly = true;
            dataGridViewCellStyle103.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle103.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle103.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle103.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle103.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle103.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle103.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvQueuedRestoreSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle103;
            this.dgvQueuedRestoreSet.RowHeadersVisible = false;
            this.dgvQueuedRestoreSet.RowHeadersWidth = 45;
            this.dgvQueuedRestoreSet.SelectedRow = null;
            this.dgvQueuedRestoreSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvQueuedRestoreSet.Size = new System.Drawing.Size(786, 168);
            this.dgvQueuedRestoreSet.StandardTab = true;
            this.dgvQueuedRestoreSet.TabIndex = 6;
            // 
            // clmnNameInProgressRestore
            // 
            this.clmnNameInProgressRestore.HeaderText = "Name";
            this.clmnNameInProgressRestore.Name = "clmnNameInProgressRestore";
            this.clmnNameInProgressRestore.ReadOnly = true;
            // 
            // clmnSourceTypeInProgressRestore
            // 
            this.clmnSourceTypeInProgressRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeInProgressRestore.HeaderText = "Source Type";
            this.clmnSourceTypeInProgressRestore.Name = "clmnSourceTypeInProgressRestore";
            this.clmnSourceTypeInProgressRestore.ReadOnly = true;
            // 
            // clmnSourceLocationInProgressRestore
            // 
            this.clmnSourceLocationInProgressRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationInProgressRestore.HeaderText = "Source Location";
            this.clmnSourceLocationInProgressRestore.Name = "clmnSourceLocationInProgressRestore";
            this.clmnSourceLocationInProgressRestore.ReadOnly = true;
            // 
            // clmnDestinationTypeInProgressRestore
            // 
            this.clmnDestinationTypeInProgressRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeInProgressRestore.HeaderText = "Destination Type";
            this.clmnDestinationTypeInProgressRestore.Name = "clmnDestinationTypeInProgressRestore";
            this.clmnDestinationTypeInProgressRestore.ReadOnly = true;
            // 
            // clmnDestinationLocationInProgressRestore
            // 
            this.clmnDestinationLocationInProgressRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationInProgressRestore.HeaderText = "Destination Location";
            this.clmnDestinationLocationInProgressRestore.Name = "clmnDestinationLocationInProgressRestore";
            this.clmnDestinationLocationInProgressRestore.ReadOnly = true;
            // 
            // cmnuQueueRestoreSet
            // 
            this.cmnuQueueRestoreSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuQueueRefreshRestoreSets,
            this.toolStripSeparator6,
            this.cmnuQueueCancelRestoreSets});
            this.cmnuQueueRestoreSet.Name = "contextMenuStrip1";
            this.cmnuQueueRestoreSet.Size = new System.Drawing.Size(114, 54);
            // 
            // cmnuQueueRefreshRestoreSets
            // 
            this.cmnuQueueRefreshRestoreSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuQueueRefreshRestoreSets.Name = "cmnuQueueRefreshRestoreSets";
            this.cmnuQueueRefreshRestoreSets.Size = new System.Drawing.Size(113, 22);
            this.cmnuQueueRefreshRestoreSets.Text = "Refresh";
            this.cmnuQueueRefreshRestoreSets.Click += new System.EventHandler(this.cmnuQueueRefreshRestoreSets_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(110, 6);
            // 
            // cmnuQueueCancelRestoreSets
            // 
            this.cmnuQueueCancelRestoreSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Delete;
            this.cmnuQueueCancelRestoreSets.Name = "cmnuQueueCancelRestoreSets";
            this.cmnuQueueCancelRestoreSets.Size = new System.Drawing.Size(113, 22);
            this.cmnuQueueCancelRestoreSets.Text = "Cancel";
            this.cmnuQueueCancelRestoreSets.Click += new System.EventHandler(this.cmnuQueueCancelRestoreSets_Click);
            // 
            // tpFailedRestore
            // 
            this.tpFailedRestore.Controls.Add(this.dgvFailedRestoreSet);
            this.tpFailedRestore.Location = new System.Drawing.Point(4, 4);
            this.tpFailedRestore.Name = "tpFailedRestore";
            this.tpFailedRestore.Padding = new System.Windows.Forms.Padding(3);
            this.tpFailedRestore.Size = new System.Drawing.Size(792, 174);
            this.tpFailedRestore.TabIndex = 1;
            this.tpFailedRestore.Text = "Failed";
            this.tpFailedRestore.UseVisualStyleBackColor = true;
            // 
            // dgvFailedRestoreSet
            // 
            this.dgvFailedRestoreSet.AllowUserToAddRows = false;
            this.dgvFailedRestoreSet.AllowUserToDeleteRows = false;
            this.dgvFailedRestoreSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle104.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle104.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle104.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle104.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle104.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle104.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle104.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFailedRestoreSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle104;
            this.dgvFailedRestoreSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFailedRestoreSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameFailedRestore,
            this.clmnSourceTypeFailedRestore,
            this.clmnSourceLocationFailedRestore,
            this.clmnDestinationTypeFailedRestore,
            this.clmnDestinationLocationFailedRestore,
            this.clmnErrorFailedRestore});
            this.dgvFailedRestoreSet.ContextMenuStrip = this.cmnuHistoryRestoreSet;
            dataGridViewCellStyle105.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle105.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle105.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle105.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle105.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle105.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle105.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvFailedRestoreSet.DefaultCellStyle = dataGridViewCellStyle105;
            this.dgvFailedRestoreSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFailedRestoreSet.Location = new System.Drawing.Point(3, 3);
            this.dgvFailedRestoreSet.MultiSelect = false;
            this.dgvFailedRestoreSet.Name = "dgvFailedRestoreSet";
            this.dgvFailedRestoreSet.ReadOnly = true;
            dataGridViewCellStyle106.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle106.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle106.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle106.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle106.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle106.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle106.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFailedRestoreSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle106;
            this.dgvFailedRestoreSet.RowHeadersVisible = false;
            this.dgvFailedRestoreSet.RowHeadersWidth = 45;
            this.dgvFailedRestoreSet.SelectedRow = null;
            this.dgvFailedRestoreSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFailedRestoreSet.Size = new System.Drawing.Size(786, 168);
            this.dgvFailedRestoreSet.StandardTab = true;
            this.dgvFailedRestoreSet.TabIndex = 6;
            this.dgvFailedRestoreSet.DoubleClick += new System.EventHandler(this.dgvFailedRestoreSet_DoubleClick);
            // 
            // clmnNameFailedRestore
            // 
            this.clmnNameFailedRestore.HeaderText = "Name";
            this.clmnNameFailedRestore.Name = "clmnNameFailedRestore";
            this.clmnNameFailedRestore.ReadOnly = true;
            // 
            // clmnSourceTypeFailedRestore
            // 
            this.clmnSourceTypeFailedRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeFailedRestore.HeaderText = "Source Type";
            this.clmnSourceTypeFailedRestore.Name = "clmnSourceTypeFailedRestore";
            this.clmnSourceTypeFailedRestore.ReadOnly = true;
            // 
            // clmnSourceLocationFailedRestore
            // 
            this.clmnSourceLocationFailedRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationFailedRestore.HeaderText = "Source Location";
            this.clmnSourceLocationFailedRestore.Name = "clmnSourceLocationFailedRestore";
            this.clmnSourceLocationFailedRestore.ReadOnly = true;
            // 
            // clmnDestinationTypeFailedRestore
            // 
            this.clmnDestinationTypeFailedRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeFailedRestore.HeaderText = "Destination Type";
            this.clmnDestinationTypeFailedRestore.Name = "clmnDestinationTypeFailedRestore";
            this.clmnDestinationTypeFailedRestore.ReadOnly = true;
            // 
            // clmnDestinationLocationFailedRestore
            // 
            this.clmnDestinationLocationFailedRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationFailedRestore.HeaderText = "Destination Location";
            this.clmnDestinationLocationFailedRestore.Name = "clmnDestinationLocationFailedRestore";
            this.clmnDestinationLocationFailedRestore.ReadOnly = true;
            // 
            // clmnErrorFailedRestore
            // 
            this.clmnErrorFailedRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnErrorFailedRestore.HeaderText = "Error";
            this.clmnErrorFailedRestore.Name = "clmnErrorFailedRestore";
            this.clmnErrorFailedRestore.ReadOnly = true;
            // 
            // cmnuHistoryRestoreSet
            // 
            this.cmnuHistoryRestoreSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuHistroyRefreshRestoreSets,
            this.toolStripSeparator7,
            this.cmnHistoryRestore});
            this.cmnuHistoryRestoreSet.Name = "contextMenuStrip1";
            this.cmnuHistoryRestoreSet.Size = new System.Drawing.Size(122, 54);
            // 
            // cmnuHistroyRefreshRestoreSets
            // 
            this.cmnuHistroyRefreshRestoreSets.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.cmnuHistroyRefreshRestoreSets.Name = "cmnuHistroyRefreshRestoreSets";
            this.cmnuHistroyRefreshRestoreSets.Size = new System.Drawing.Size(121, 22);
            this.cmnuHistroyRefreshRestoreSets.Text = "Refresh";
            this.cmnuHistroyRefreshRestoreSets.Click += new System.EventHandler(this.cmnuHistroyRefreshRestoreSets_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(118, 6);
            // 
            // cmnHistoryRestore
            // 
            this.cmnHistoryRestore.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.History;
            this.cmnHistoryRestore.Name = "cmnHistoryRestore";
            this.cmnHistoryRestore.Size = new System.Drawing.Size(121, 22);
            this.cmnHistoryRestore.Text = "History...";            
            // 
            // tpPartialRestore
            // 
            this.tpPartialRestore.Controls.Add(this.dgvPartialRestoreSet);
            this.tpPartialRestore.Location = new System.Drawing.Point(4, 4);
            this.tpPartialRestore.Name = "tpPartialRestore";
            this.tpPartialRestore.Padding = new System.Windows.Forms.Padding(3);
            this.tpPartialRestore.Size = new System.Drawing.Size(792, 174);
            this.tpPartialRestore.TabIndex = 3;
            this.tpPartialRestore.Text = "Partial";
            this.tpPartialRestore.UseVisualStyleBackColor = true;
            // 
            // dgvPartialRestoreSet
            // 
            this.dgvPartialRestoreSet.AllowUserToAddRows = false;
            this.dgvPartialRestoreSet.AllowUserToDeleteRows = false;
            this.dgvPartialRestoreSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle107.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle107.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle107.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle107.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle107.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle107.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle107.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPartialRestoreSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle107;
            this.dgvPartialRestoreSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPartialRestoreSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNamePartialRestore,
            this.clmnSourceTypePartialRestore,
            this.clmnSourceLocationPartialRestore,
            this.clmnDestinationTypePartialRestore,
            this.clmnDestinationLocationPartialRestore});
            this.dgvPartialRestoreSet.ContextMenuStrip = this.cmnuHistoryRestoreSet;
            dataGridViewCellStyle108.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle108.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle108.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle108.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle108.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle108.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle108.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPartialRestoreSet.DefaultCellStyle = dataGridViewCellStyle108;
            this.dgvPartialRestoreSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPartialRestoreSet.Location = new System.Drawing.Point(3, 3);
            this.dgvPartialRestoreSet.MultiSelect = false;
            this.dgvPartialRestoreSet.Name = "dgvPartialRestoreSet";
            this.dgvPartialRestoreSet.ReadOnly = true;
            dataGridViewCellStyle109.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle109.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle109.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle109.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle109.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle109.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle109.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPartialRestoreSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle109;
            this.dgvPartialRestoreSet.RowHeadersVisible = false;
            this.dgvPartialRestoreSet.RowHeadersWidth = 45;
            this.dgvPartialRestoreSet.SelectedRow = null;
            this.dgvPartialRestoreSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPartialRestoreSet.Size = new System.Drawing.Size(786, 168);
            this.dgvPartialRestoreSet.StandardTab = true;
            this.dgvPartialRestoreSet.TabIndex = 6;
            this.dgvPartialRestoreSet.DoubleClick += new System.EventHandler(this.dgvPartialRestoreSet_DoubleClick);
            // 
            // clmnNamePartialRestore
            // 
            this.clmnNamePartialRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnNamePartialRestore.HeaderText = "Name";
            this.clmnNamePartialRestore.Name = "clmnNamePartialRestore";
            this.clmnNamePartialRestore.ReadOnly = true;
            // 
            // clmnSourceTypePartialRestore
            // 
            this.clmnSourceTypePartialRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypePartialRestore.HeaderText = "Source Type";
            this.clmnSourceTypePartialRestore.Name = "clmnSourceTypePartialRestore";
            this.clmnSourceTypePartialRestore.ReadOnly = true;
            // 
            // clmnSourceLocationPartialRestore
            // 
            this.clmnSourceLocationPartialRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationPartialRestore.HeaderText = "Source Location";
            this.clmnSourceLocationPartialRestore.Name = "clmnSourceLocationPartialRestore";
            this.clmnSourceLocationPartialRestore.ReadOnly = true;
            // 
            // clmnDestinationTypePartialRestore
            // 
            this.clmnDestinationTypePartialRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypePartialRestore.HeaderText = "Destination Type";
            this.clmnDestinationTypePartialRestore.Name = "clmnDestinationTypePartialRestore";
            this.clmnDestinationTypePartialRestore.ReadOnly = true;
            // 
            // clmnDestinationLocationPartialRestore
            // 
            this.clmnDestinationLocationPartialRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationPartialRestore.HeaderText = "Destination Location";
            this.clmnDestinationLocationPartialRestore.Name = "clmnDestinationLocationPartialRestore";
            this.clmnDestinationLocationPartialRestore.ReadOnly = true;
            // 
            // tpPassedRestore
            // 
            this.tpPassedRestore.Controls.Add(this.dgvSucceededRestoreSet);
            this.tpPassedRestore.Location = new System.Drawing.Point(4, 4);
            this.tpPassedRestore.Name = "tpPassedRestore";
            this.tpPassedRestore.Padding = new System.Windows.Forms.Padding(3);
            this.tpPassedRestore.Size = new System.Drawing.Size(792, 174);
            this.tpPassedRestore.TabIndex = 2;
            this.tpPassedRestore.Text = "Succeeded";
            this.tpPassedRestore.UseVisualStyleBackColor = true;
            // 
            // dgvSucceededRestoreSet
            // 
            this.dgvSucceededRestoreSet.AllowUserToAddRows = false;
            this.dgvSucceededRestoreSet.AllowUserToDeleteRows = false;
            this.dgvSucceededRestoreSet.AllowUserToResizeRows = false;
            dataGridViewCellStyle110.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle110.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle110.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle110.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle110.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle110.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle110.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSucceededRestoreSet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle110;
            this.dgvSucceededRestoreSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSucceededRestoreSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnNameSucceededRestore,
            this.clmnSourceTypeSucceededRestore,
            this.clmnSourceLocationSucceededRestore,
            this.clmnDestinationTypeSucceededRestore,
            this.clmnDestinationLocationSucceededRestore});
            this.dgvSucceededRestoreSet.ContextMenuStrip = this.cmnuHistoryRestoreSet;
            dataGridViewCellStyle111.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle111.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle111.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle111.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle111.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle111.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle111.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSucceededRestoreSet.DefaultCellStyle = dataGridViewCellStyle111;
            this.dgvSucceededRestoreSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSucceededRestoreSet.Location = new System.Drawing.Point(3, 3);
            this.dgvSucceededRestoreSet.MultiSelect = false;
            this.dgvSucceededRestoreSet.Name = "dgvSucceededRestoreSet";
            this.dgvSucceededRestoreSet.ReadOnly = true;
            dataGridViewCellStyle112.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle112.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle112.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle112.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle112.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle112.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle112.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSucceededRestoreSet.RowHeadersDefaultCellStyle = dataGridViewCellStyle112;
            this.dgvSucceededRestoreSet.RowHeadersVisible = false;
            this.dgvSucceededRestoreSet.RowHeadersWidth = 45;
            this.dgvSucceededRestoreSet.SelectedRow = null;
            this.dgvSucceededRestoreSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSucceededRestoreSet.Size = new System.Drawing.Size(786, 168);
            this.dgvSucceededRestoreSet.StandardTab = true;
            this.dgvSucceededRestoreSet.TabIndex = 5;
            this.dgvSucceededRestoreSet.DoubleClick += new System.EventHandler(this.dgvSucceededRestoreSet_DoubleClick);
            // 
            // clmnNameSucceededRestore
            // 
            this.clmnNameSucceededRestore.HeaderText = "Name";
            this.clmnNameSucceededRestore.Name = "clmnNameSucceededRestore";
            this.clmnNameSucceededRestore.ReadOnly = true;
            // 
            // clmnSourceTypeSucceededRestore
            // 
            this.clmnSourceTypeSucceededRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceTypeSucceededRestore.HeaderText = "Source Type";
            this.clmnSourceTypeSucceededRestore.Name = "clmnSourceTypeSucceededRestore";
            this.clmnSourceTypeSucceededRestore.ReadOnly = true;
            // 
            // clmnSourceLocationSucceededRestore
            // 
            this.clmnSourceLocationSucceededRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnSourceLocationSucceededRestore.HeaderText = "Source Location";
            this.clmnSourceLocationSucceededRestore.Name = "clmnSourceLocationSucceededRestore";
            this.clmnSourceLocationSucceededRestore.ReadOnly = true;
            // 
            // clmnDestinationTypeSucceededRestore
            // 
            this.clmnDestinationTypeSucceededRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationTypeSucceededRestore.HeaderText = "Destination Type";
            this.clmnDestinationTypeSucceededRestore.Name = "clmnDestinationTypeSucceededRestore";
            this.clmnDestinationTypeSucceededRestore.ReadOnly = true;
            // 
            // clmnDestinationLocationSucceededRestore
            // 
            this.clmnDestinationLocationSucceededRestore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnDestinationLocationSucceededRestore.HeaderText = "Destination Location";
            this.clmnDestinationLocationSucceededRestore.Name = "clmnDestinationLocationSucceededRestore";
            this.clmnDestinationLocationSucceededRestore.ReadOnly = true;
            // 
            // pnlAdvertisementRestore
            // 
            this.pnlAdvertisementRestore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAdvertisementRestore.Controls.Add(this.wbAdvertisementRestore);
            this.pnlAdvertisementRestore.Controls.Add(this.webBrowser1);
            this.pnlAdvertisementRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAdvertisementRestore.Location = new System.Drawing.Point(0, 0);
            this.pnlAdvertisementRestore.Name = "pnlAdvertisementRestore";
            this.pnlAdvertisementRestore.Size = new System.Drawing.Size(171, 533);
            this.pnlAdvertisementRestore.TabIndex = 0;
            // 
            // wbAdvertisementRestore
            // 
            this.wbAdvertisementRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbAdvertisementRestore.Location = new System.Drawing.Point(0, 0);
            this.wbAdvertisementRestore.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbAdvertisementRestore.Name = "wbAdvertisementRestore";
            this.wbAdvertisementRestore.ScriptErrorsSuppressed = true;
            this.wbAdvertisementRestore.Size = new System.Drawing.Size(169, 531);
            this.wbAdvertisementRestore.TabIndex = 2;
            this.wbAdvertisementRestore.Url = new System.Uri("http://promo.vendorsite.example", System.UriKind.Absolute);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(169, 531);
            this.webBrowser1.TabIndex = 1;
            // 
            // menuStripApplication
            // 
            this.menuStripApplication.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuView,
            this.mnuTools,
            this.mnuLicense,
            this.mnuHelp});
            this.menuStripApplication.Location = new System.Drawing.Point(0, 0);
            this.menuStripApplication.MinimumSize = new System.Drawing.Size(800, 0);
            this.menuStripApplication.Name = "menuStripApplication";
            this.menuStripApplication.Size = new System.Drawing.Size(999, 24);
            this.menuStripApplication.TabIndex = 10;
            this.menuStripApplication.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewBackupSet,
            this.mnuNewRestoreSet,
            this.toolStripMenuItem4,
            this.mnuDatabaseSetup,
            this.toolStripMenuItem3,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuNewBackupSet
            // 
            this.mnuNewBackupSet.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Backupset; ;
            this.mnuNewBackupSet.Name = "mnuNewBackupSet";
            this.mnuNewBackupSet.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.mnuNewBackupSet.Size = new System.Drawing.Size(209, 22);
            this.mnuNewBackupSet.Text = "&New Backup Set...";
            this.mnuNewBackupSet.Click += new System.EventHandler(this.mnuNewBackupSet_Click);
            // 
            // mnuNewRestoreSet
            //             
            this.mnuNewRestoreSet.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Restore;
            this.mnuNewRestoreSet.Name = "mnuNewRestoreSet";
            this.mnuNewRestoreSet.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.mnuNewRestoreSet.Size = new System.Drawing.Size(209, 22);
            this.mnuNewRestoreSet.Text = "&New Restore Set...";
            this.mnuNewRestoreSet.Click += new System.EventHandler(this.mnuNewRestoreSet_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(206, 6);
            // 
            // mnuDatabaseSetup
            //             
            this.mnuDatabaseSetup.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.DataConfiguration;
            this.mnuDatabaseSetup.Name = "mnuDatabaseSetup";
            this.mnuDatabaseSetup.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.mnuDatabaseSetup.Size = new System.Drawing.Size(209, 22);
            this.mnuDatabaseSetup.Text = "Database Setup...";
            this.mnuDatabaseSetup.Click += new System.EventHandler(this.mnuDatabaseSetup_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(206, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Exit;
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.mnuExit.Size = new System.Drawing.Size(209, 22);
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEnabledSets,
            this.mnuDisabledSets,
            this.mnuAllSets,
            this.toolStripMenuItem9,
            this.mnuArrangeByName,
            this.mnuArrangeByDate,
            this.toolStripMenuItem15,
            this.mnuStatusbar,
            this.toolStripMenuItem17,
            this.mnuRefresh,
            this.toolStripMenuItem18,
            this.mnuHistory});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(44, 20);
            this.mnuView.Text = "&View";
            // 
            // mnuEnabledSets
            // 
            this.mnuEnabledSets.Checked = true;
            this.mnuEnabledSets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuEnabledSets.Name = "mnuEnabledSets";
            this.mnuEnabledSets.Size = new System.Drawing.Size(167, 22);
            this.mnuEnabledSets.Text = "Enabled Sets";
            this.mnuEnabledSets.Click += new System.EventHandler(this.mnuEnabledSets_Click);
            // 
            // mnuDisabledSets
            // 
            this.mnuDisabledSets.Name = "mnuDisabledSets";
            this.mnuDisabledSets.Size = new System.Drawing.Size(167, 22);
            this.mnuDisabledSets.Text = "Disabled Sets";
            this.mnuDisabledSets.Click += new System.EventHandler(this.mnuDisabledSets_Click);
            // 
            // mnuAllSets
            // 
            this.mnuAllSets.Name = "mnuAllSets";
            this.mnuAllSets.Size = new System.Drawing.Size(167, 22);
            this.mnuAllSets.Text = "All Sets";
            this.mnuAllSets.Click += new System.EventHandler(this.mnuAllSets_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(164, 6);
            // 
            // mnuArrangeByName
            //             
            this.mnuArrangeByName.Checked = true;
            this.mnuArrangeByName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuArrangeByName.Name = "mnuArrangeByName";
            this.mnuArrangeByName.Size = new System.Drawing.Size(167, 22);
            this.mnuArrangeByName.Text = "Arrange by Name";
            this.mnuArrangeByName.Click += new System.EventHandler(this.mnuArrangeByName_Click);
            // 
            // mnuArrangeByDate
            // 
            this.mnuArrangeByDate.Name = "mnuArrangeByDate";
            this.mnuArrangeByDate.Size = new System.Drawing.Size(167, 22);
            this.mnuArrangeByDate.Text = "Arrange by Date";
            this.mnuArrangeByDate.Click += new System.EventHandler(this.mnuArrangeByDate_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(164, 6);
            // 
            // mnuStatusbar
            // 
            this.mnuStatusbar.Checked = true;
            this.mnuStatusbar.CheckOnClick = true;
            this.mnuStatusbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuStatusbar.Name = "mnuStatusbar";
            this.mnuStatusbar.ShowShortcutKeys = false;
            this.mnuStatusbar.Size = new System.Drawing.Size(167, 22);
            this.mnuStatusbar.Text = "Status Bar";
            this.mnuStatusbar.Click += new System.EventHandler(this.mnuStatusbar_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(164, 6);
            // 
            // mnuRefresh
            // 
            this.mnuRefresh.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Refresh;
            this.mnuRefresh.Name = "mnuRefresh";
            this.mnuRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuRefresh.Size = new System.Drawing.Size(167, 22);
            this.mnuRefresh.Text = "&Refresh";
            this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(164, 6);
            // 
            // mnuHistory
            //             
            this.mnuHistory.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.History;
            this.mnuHistory.Name = "mnuHistory";
            this.mnuHistory.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.mnuHistory.Size = new System.Drawing.Size(167, 22);
            this.mnuHistory.Text = "&History...";
            this.mnuHistory.Click += new System.EventHandler(this.mnuHistory_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuServiceManager,
            this.toolStripMenuItem14,
            this.mnuSMTPConfiguration,
            this.toolStripMenuItem16,
            this.mnuSystemTool,
            this.toolStripMenuItem11,
            this.mnuOptions});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(47, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuServiceManager
            //             
            this.mnuServiceManager.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Services; ;
            this.mnuServiceManager.Name = "mnuServiceManager";
            this.mnuServiceManager.Size = new System.Drawing.Size(231, 22);
            this.mnuServiceManager.Text = "Service Manager...";
            this.mnuServiceManager.Click += new System.EventHandler(this.mnuServiceManager_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(228, 6);
            // 
            // mnuSMTPConfiguration
            // 
            this.mnuSMTPConfiguration.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.SmtpConfiguration;
            this.mnuSMTPConfiguration.Name = "mnuSMTPConfiguration";
            this.mnuSMTPConfiguration.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.mnuSMTPConfiguration.Size = new System.Drawing.Size(231, 22);
            this.mnuSMTPConfiguration.Text = "SMTP Configuration...";
            this.mnuSMTPConfiguration.Click += new System.EventHandler(this.mnuSmtpConfiguration_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(228, 6);
            // 
            // mnuSystemTool
            // 
            this.mnuSystemTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuUserAndGroups,
            this.toolStripMenuItem12,
            this.mnuRegistryEditor,
            this.mnuGroupPolicyEditor,
            this.mnuEventViewer,
            this.toolStripMenuItem13,
            this.mnuServices});
            this.mnuSystemTool.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.SystemTools; 
            this.mnuSystemTool.Name = "mnuSystemTool";
            this.mnuSystemTool.Size = new System.Drawing.Size(231, 22);
            this.mnuSystemTool.Text = "System Tools";
            // 
            // mnuUserAndGroups
            // 
            this.mnuUserAndGroups.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.UserGroup;
            this.mnuUserAndGroups.Name = "mnuUserAndGroups";
            this.mnuUserAndGroups.Size = new System.Drawing.Size(176, 22);
            this.mnuUserAndGroups.Text = "User && Groups";
            this.mnuUserAndGroups.Click += new System.EventHandler(this.mnuUserAndGroups_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(173, 6);
            // 
            // mnuRegistryEditor
            // 
            this.mnuRegistryEditor.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.RegistryEditor;
            this.mnuRegistryEditor.Name = "mnuRegistryEditor";
            this.mnuRegistryEditor.Size = new System.Drawing.Size(176, 22);
            this.mnuRegistryEditor.Text = "Registry Editor";
            this.mnuRegistryEditor.Click += new System.EventHandler(this.mnuRegistryEditor_Click);
            // 
            // mnuGroupPolicyEditor
            // 
            this.mnuGroupPolicyEditor.Name = "mnuGroupPolicyEditor";
            this.mnuGroupPolicyEditor.Size = new System.Drawing.Size(176, 22);
            this.mnuGroupPolicyEditor.Text = "Group Policy Editor";
            this.mnuGroupPolicyEditor.Click += new System.EventHandler(this.mnuGroupPolicyEditor_Click);
            // 
            // mnuEventViewer
            // 
            this.mnuEventViewer.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.EventLog;
            this.mnuEventViewer.Name = "mnuEventViewer";
            this.mnuEventViewer.Size = new System.Drawing.Size(176, 22);
            this.mnuEventViewer.Text = "Event Viewer";
            this.mnuEventViewer.Click += new System.EventHandler(this.mnuEventViewer_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(173, 6);
            // 
            // mnuServices
            //             
            this.mnuServices.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Services;
            this.mnuServices.Name = "mnuServices";
            this.mnuServices.Size = new System.Drawing.Size(176, 22);
            this.mnuServices.Text = "Services";
            this.mnuServices.Click += new System.EventHandler(this.mnuServices_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(228, 6);
            // 
            // mnuOptions
            // 
            this.mnuOptions.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Options; ;
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Size = new System.Drawing.Size(231, 22);
            this.mnuOptions.Text = "&Options...";
            this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
            // 
            // mnuLicense
            // 
            this.mnuLicense.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuActivate,
            this.toolStripMenuItem6,
            this.mnuRecord});
            this.mnuLicense.Name = "mnuLicense";
            this.mnuLicense.Size = new System.Drawing.Size(58, 20);
            this.mnuLicense.Text = "&License";
            // 
            // mnuActivate
            // 
            this.mnuActivate.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.License;
            this.mnuActivate.Name = "mnuActivate";
            this.mnuActivate.Size = new System.Drawing.Size(152, 22);
            this.mnuActivate.Text = "Activate...";
            this.mnuActivate.Click += new System.EventHandler(this.mnuActivate_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(149, 6);
            // 
            // mnuRecord
            // 
            this.mnuRecord.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.LicenseDetails; 
            this.mnuRecord.Name = "mnuRecord";
            this.mnuRecord.Size = new System.Drawing.Size(152, 22);
            this.mnuRecord.Text = "Record...";
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.toolStripMenuItem8,
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Image = global::Zalviria.BAR.Console.APP.Properties.Resources.Help;            
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.viewHelpToolStripMenuItem.Text = "&View Help";            
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(170, 6);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(173, 22);
            this.mnuAbout.Text = "About...";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // statusStripApplication
            // 
            this.statusStripApplication.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sslblMachineInfo,
            this.sslblSplitter,
            this.sslblIndicator,
            this.sslblSeparator1,
            this.sslblUserInfo,
            this.sslblSeparator2,
            this.sslblVersionInfo,
            this.sslblSeparator3,
            this.sslblLicenseInfo});
            this.statusStripApplication.Location = new System.Drawing.Point(0, 599);
            this.statusStripApplication.Name = "statusStripApplication";
            this.statusStripApplication.Size = new System.Drawing.Size(999, 22);
            this.statusStripApplication.SizingGrip = false;
            this.statusStripApplication.TabIndex = 0;
            this.statusStripApplication.Text = "statusStrip1";
            // 
            // sslblMachineInfo
            // 
            this.sslblMachineInfo.Name = "sslblMachineInfo";
            this.sslblMachineInfo.Size = new System.Drawing.Size(766, 17);
            this.sslblMachineInfo.Spring = true;
            this.sslblMachineInfo.Text = "Machine Name (Operating System)";
            this.sslblMachineInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sslblSplitter
            // 
            this.sslblSplitter.Name = "sslblSplitter";
            this.sslblSplitter.Size = new System.Drawing.Size(10, 17);
            this.sslblSplitter.Text = "|";
            this.sslblSplitter.Visible = false;
            // 
            // sslblIndicator
            // 
            this.sslblIndicator.DoubleClickEnabled = true;
            this.sslblIndicator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sslblIndicator.Name = "sslblIndicator";
            this.sslblIndicator.Size = new System.Drawing.Size(49, 17);
            this.sslblIndicator.Text = "              ";
            this.sslblIndicator.DoubleClick += new System.EventHandler(this.sslblIndicator_DoubleClick);
            // 
            // sslblSeparator1
            // 
            this.sslblSeparator1.Name = "sslblSeparator1";
            this.sslblSeparator1.Size = new System.Drawing.Size(16, 17);
            this.sslblSeparator1.Text = " | ";
            // 
            // sslblUserInfo
            // 
            this.sslblUserInfo.Name = "sslblUserInfo";
            this.sslblUserInfo.Size = new System.Drawing.Size(30, 17);
            this.sslblUserInfo.Text = "User";
            // 
            // sslblSeparator2
            // 
            this.sslblSeparator2.Name = "sslblSeparator2";
            this.sslblSeparator2.Size = new System.Drawing.Size(16, 17);
            this.sslblSeparator2.Text = " | ";
            // 
            // sslblVersionInfo
            // 
            this.sslblVersionInfo.Name = "sslblVersionInfo";
            this.sslblVersionInfo.Size = new System.Drawing.Size(45, 17);
            this.sslblVersionInfo.Text = "Version";
            // 
            // sslblSeparator3
            // 
            this.sslblSeparator3.Name = "sslblSeparator3";
            this.sslblSeparator3.Size = new System.Drawing.Size(16, 17);
            this.sslblSeparator3.Text = " | ";
            // 
            // sslblLicenseInfo
            // 
            this.sslblLicenseInfo.DoubleClickEnabled = true;
            this.sslblLicenseInfo.Name = "sslblLicenseInfo";
            this.sslblLicenseInfo.Size = new System.Drawing.Size(46, 17);
            this.sslblLicenseInfo.Text = "License";
            this.sslblLicenseInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sslblLicenseInfo.DoubleClick += new System.EventHandler(this.sslblLicenseInfo_DoubleClick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // ApplicationManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(999, 621);
            this.Controls.Add(this.pnlApplicationManager);
            this.Controls.Add(this.menuStripApplication);
            this.Controls.Add(this.statusStripApplication);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "ApplicationManager";
            this.Text = "ApplicationManager";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ApplicationManager_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ApplicationManager_FormClosed);
            this.Load += new System.EventHandler(this.ApplicationManager_Load);
            this.Shown += new System.EventHandler(this.ApplicationManager_Shown);
            this.cmnuBackupSet.ResumeLayout(false);
            this.cmnuQueueBackupSet.ResumeLayout(false);
            this.pnlApplicationManager.ResumeLayout(false);
            this.tcApplicationManager.ResumeLayout(false);
            this.tpProductInsight.ResumeLayout(false);
            this.tpConfigurationGuide.ResumeLayout(false);
            this.scConfigurationGuide.Panel1.ResumeLayout(false);
            this.scConfigurationGuide.Panel2.ResumeLayout(false);
            this.scConfigurationGuide.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scConfigurationGuide)).EndInit();
            this.scConfigurationGuide.ResumeLayout(false);
            this.tpBackupSets.ResumeLayout(false);
            this.scMainBackup.Panel1.ResumeLayout(false);
            this.scMainBackup.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMainBackup)).EndInit();
            this.scMainBackup.ResumeLayout(false);
            this.scSubBackup.Panel1.ResumeLayout(false);
            this.scSubBackup.Panel1.PerformLayout();
            this.scSubBackup.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSubBackup)).EndInit();
            this.scSubBackup.ResumeLayout(false);
            this.statusStripBackupSet.ResumeLayout(false);
            this.statusStripBackupSet.PerformLayout();
            this.pnlAutoRefreshBackup.ResumeLayout(false);
            this.pnlAutoRefreshBackup.PerformLayout();
            this.tcStatusBackup.ResumeLayout(false);
            this.tpQueuedBackup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueuedBackupSet)).EndInit();
            this.tpFailedBackup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFailedBackupSet)).EndInit();
            this.cmnuHistoryBackupSet.ResumeLayout(false);
            this.tpPartialBackup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPartialBackupSet)).EndInit();
            this.tpPassedBackup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSucceededBackupSet)).EndInit();
            this.pnlAdvertisementBackup.ResumeLayout(false);
            this.tpRestoreSets.ResumeLayout(false);
            this.scMainRestore.Panel1.ResumeLayout(false);
            this.scMainRestore.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMainRestore)).EndInit();
            this.scMainRestore.ResumeLayout(false);
            this.scSubRestore.Panel1.ResumeLayout(false);
            this.scSubRestore.Panel1.PerformLayout();
            this.scSubRestore.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scSubRestore)).EndInit();
            this.scSubRestore.ResumeLayout(false);
            this.cmnuRestoreSet.ResumeLayout(false);
            this.statusStripRestoreSet.ResumeLayout(false);
            this.statusStripRestoreSet.PerformLayout();
            this.pnlAutoRefreshRestore.ResumeLayout(false);
            this.pnlAutoRefreshRestore.PerformLayout();
            this.tcStatusRestore.ResumeLayout(false);
            this.tpQueuedRestore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQueuedRestoreSet)).EndInit();
            this.cmnuQueueRestoreSet.ResumeLayout(false);
            this.tpFailedRestore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFailedRestoreSet)).EndInit();
            this.cmnuHistoryRestoreSet.ResumeLayout(false);
            this.tpPartialRestore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPartialRestoreSet)).EndInit();
            this.tpPassedRestore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSucceededRestoreSet)).EndInit();
            this.pnlAdvertisementRestore.ResumeLayout(false);
            this.menuStripApplication.ResumeLayout(false);
            this.menuStripApplication.PerformLayout();
            this.statusStripApplication.ResumeLayout(false);
            this.statusStripApplication.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmnuBackupSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuEnabledBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuDeleteBackup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem cmnuTriggerBackup;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem cmnuCreateCopyBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuAddBackup;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cmnuImportBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuExportBackup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem cmnuRefreshBackup;
        private System.Windows.Forms.ToolStripMenuItem cmnuBackupHistory;
        private System.Windows.Forms.ImageList imgListBackupSet;
        private System.Windows.Forms.ContextMenuStrip cmnuQueueBackupSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuQueueRefreshBackupSets;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem cmnuQueueCancelBackupSets;
        private System.Windows.Forms.Panel pnlApplicationManager;
        private Zalviria.Win.Core.Controls.TabControlEx tcApplicationManager;
        private System.Windows.Forms.TabPage tpProductInsight;
        private System.Windows.Forms.WebBrowser wbProductInsight;
        private System.Windows.Forms.TabPage tpConfigurationGuide;
        private System.Windows.Forms.SplitContainer scConfigurationGuide;
        private System.Windows.Forms.TreeView trvConfigurationGuide;
        private System.Windows.Forms.TextBox txtConfigurationGuide;
        private System.Windows.Forms.TabPage tpBackupSets;
        private System.Windows.Forms.SplitContainer scMainBackup;
        private System.Windows.Forms.SplitContainer scSubBackup;
        private Zalviria.Win.Core.Controls.ListViewEx lvBackupSet;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.StatusStrip statusStripBackupSet;
        private System.Windows.Forms.ToolStripStatusLabel sslbScheduledBackup;
        private System.Windows.Forms.ToolStripStatusLabel sslbAlertSepratar1;
        private System.Windows.Forms.ToolStripStatusLabel sslblInstantBackup;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripDropDownButton ssbtnViewBackup;
        private System.Windows.Forms.ToolStripMenuItem tsItemAllBackupSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemDisabledBackupSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemEnabledBackupSets;
        private System.Windows.Forms.ToolStripStatusLabel sslblBlank1;
        private System.Windows.Forms.ToolStripDropDownButton ssbtnArrangeBackup;
        private System.Windows.Forms.ToolStripMenuItem tsItemByNameBackupSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemByDateBackupSets;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel pnlAutoRefreshBackup;
        private System.Windows.Forms.CheckBox chkAutoRefreshBackup;
        private Zalviria.Win.Core.Controls.TabControlEx tcStatusBackup;
        private System.Windows.Forms.TabPage tpQueuedBackup;
        private Zalviria.Win.Core.Controls.GridViewEx dgvQueuedBackupSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameInProgressBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeInProgressBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationInProgressBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeInProgressBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationInProgressBackup;
        private System.Windows.Forms.TabPage tpFailedBackup;
        private Zalviria.Win.Core.Controls.GridViewEx dgvFailedBackupSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameFailedBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeFailedBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationFailedBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeFailedBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationFailedBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnErrorFailedBackup;
        private System.Windows.Forms.ContextMenuStrip cmnuHistoryBackupSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuHistroyRefreshBackupSets;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cmnHistoryBackup;
        private System.Windows.Forms.TabPage tpPartialBackup;
        private Zalviria.Win.Core.Controls.GridViewEx dgvPartialBackupSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNamePartialBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypePartialBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationPartialBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypePartialBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationPartialBackup;
        private System.Windows.Forms.TabPage tpPassedBackup;
        private Zalviria.Win.Core.Controls.GridViewEx dgvSucceededBackupSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameSucceededBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeSucceededBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationSucceededBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeSucceededBackup;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationSucceededBackup;
        private System.Windows.Forms.Panel pnlAdvertisementBackup;
        private System.Windows.Forms.WebBrowser wbAdvertisementBackup;
        private System.Windows.Forms.TabPage tpRestoreSets;
        private System.Windows.Forms.SplitContainer scMainRestore;
        private System.Windows.Forms.SplitContainer scSubRestore;
        private Zalviria.Win.Core.Controls.ListViewEx lvRestoreSet;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ContextMenuStrip cmnuRestoreSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuEditRestore;
        private System.Windows.Forms.ToolStripMenuItem cmnuEnabledRestore;
        private System.Windows.Forms.ToolStripMenuItem cmnuDeleteRestore;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem cmnuTriggerRestore;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem cmnuCreateCopyRestore;
        private System.Windows.Forms.ToolStripMenuItem cmnuAddRestore;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem cmnuImportRestore;
        private System.Windows.Forms.ToolStripMenuItem cmnuExportRestore;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem cmnuRefreshRestore;
        private System.Windows.Forms.ToolStripMenuItem cmnuRestoreHistory;
        private System.Windows.Forms.ImageList imgListRestoreSet;
        private System.Windows.Forms.StatusStrip statusStripRestoreSet;
        private System.Windows.Forms.ToolStripStatusLabel sslbScheduledRestore;
        private System.Windows.Forms.ToolStripStatusLabel sslbRestoreSepratar1;
        private System.Windows.Forms.ToolStripStatusLabel sslblInstantRestore;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripDropDownButton ssbtnViewRestore;
        private System.Windows.Forms.ToolStripMenuItem tsItemAllRestoreSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemDisabledRestoreSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemEnabledRestoreSets;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripDropDownButton ssbtnArrangeRestore;
        private System.Windows.Forms.ToolStripMenuItem tsItemByNameRestoreSets;
        private System.Windows.Forms.ToolStripMenuItem tsItemByDateRestoreSets;
        private System.Windows.Forms.Panel pnlAutoRefreshRestore;
        private System.Windows.Forms.CheckBox chkAutoRefreshRestore;
        private Zalviria.Win.Core.Controls.TabControlEx tcStatusRestore;
        private System.Windows.Forms.TabPage tpQueuedRestore;
        private Zalviria.Win.Core.Controls.GridViewEx dgvQueuedRestoreSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameInProgressRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeInProgressRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationInProgressRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeInProgressRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationInProgressRestore;
        private System.Windows.Forms.ContextMenuStrip cmnuQueueRestoreSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuQueueRefreshRestoreSets;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem cmnuQueueCancelRestoreSets;
        private System.Windows.Forms.TabPage tpFailedRestore;
        private Zalviria.Win.Core.Controls.GridViewEx dgvFailedRestoreSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameFailedRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeFailedRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationFailedRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeFailedRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationFailedRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnErrorFailedRestore;
        private System.Windows.Forms.ContextMenuStrip cmnuHistoryRestoreSet;
        private System.Windows.Forms.ToolStripMenuItem cmnuHistroyRefreshRestoreSets;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem cmnHistoryRestore;
        private System.Windows.Forms.TabPage tpPartialRestore;
        private Zalviria.Win.Core.Controls.GridViewEx dgvPartialRestoreSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNamePartialRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypePartialRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationPartialRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypePartialRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationPartialRestore;
        private System.Windows.Forms.TabPage tpPassedRestore;
        private Zalviria.Win.Core.Controls.GridViewEx dgvSucceededRestoreSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnNameSucceededRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceTypeSucceededRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnSourceLocationSucceededRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationTypeSucceededRestore;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnDestinationLocationSucceededRestore;
        private System.Windows.Forms.Panel pnlAdvertisementRestore;
        private System.Windows.Forms.WebBrowser wbAdvertisementRestore;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.MenuStrip menuStripApplication;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuNewBackupSet;
        private System.Windows.Forms.ToolStripMenuItem mnuNewRestoreSet;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mnuDatabaseSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuEnabledSets;
        private System.Windows.Forms.ToolStripMenuItem mnuDisabledSets;
        private System.Windows.Forms.ToolStripMenuItem mnuAllSets;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem mnuArrangeByName;
        private System.Windows.Forms.ToolStripMenuItem mnuArrangeByDate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem mnuStatusbar;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem mnuRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem mnuHistory;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuServiceManager;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem mnuSMTPConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem mnuSystemTool;
        private System.Windows.Forms.ToolStripMenuItem mnuUserAndGroups;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem mnuRegistryEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuGroupPolicyEditor;
        private System.Windows.Forms.ToolStripMenuItem mnuEventViewer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem mnuServices;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuLicense;
        private System.Windows.Forms.ToolStripMenuItem mnuActivate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuRecord;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.StatusStrip statusStripApplication;
        private System.Windows.Forms.ToolStripStatusLabel sslblMachineInfo;
        private System.Windows.Forms.ToolStripStatusLabel sslblSplitter;
        private System.Windows.Forms.ToolStripStatusLabel sslblIndicator;
        private System.Windows.Forms.ToolStripStatusLabel sslblSeparator1;
        private System.Windows.Forms.ToolStripStatusLabel sslblUserInfo;
        private System.Windows.Forms.ToolStripStatusLabel sslblSeparator2;
        private System.Windows.Forms.ToolStripStatusLabel sslblVersionInfo;
        private System.Windows.Forms.ToolStripStatusLabel sslblSeparator3;
        private System.Windows.Forms.ToolStripStatusLabel sslblLicenseInfo;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
