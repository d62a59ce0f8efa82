/*
 * Holds the state of an alert form and checks the first tab's input before the alert is saved. The
 * constructor records the alert id and draft flag, and EditMode derives from that id. ValidateMail
 * first checks both type selections and loads the contact groups once. It then takes one of two
 * paths. SMS alerts need ten-digit numbers or known groups plus a text body. Email alerts need
 * valid addresses or known groups in To and Cc, a subject, and a body with text or a picture. Each
 * failed check shows a warning, switches to the first tab, focuses the control at fault and
 * returns false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Utilities;
using Zalviria.Win.Core.Controls;
using Zalviria.Win.Core.Exceptions;

using Zalviria.Logging;

using Zalviria.Alert.Console.BAL;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class ComposeAlert : FormBase, IDisposable
    {

        #region variable

        private const int TO = 1;
        private const int CC = 2;
        /// <summary>
        /// Both are typed as object but start as empty strings, so code that reads them as text
        /// must cast them first.
        /// </summary>
        object OldRtfDocument = string.Empty;
        object NewRtfDocument = string.Empty;
        ETemplate template = null;
        List<string> MasterCode = null;
        #endregion variable

        #region Components
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private IContainer components = null;
        private ContextMenuStrip cmnuclipBoard;
        private ToolStripMenuItem cmnuCut;
        private ToolStripMenuItem cmnuCopy;
        private ToolStripMenuItem cmnuPaste;
        private System.Windows.Forms.SplitContainer scCompose;
        private Zalviria.Win.Core.Controls.TabControlEx tcComposeAlert;
        private TabPage tpCompose;
        private CheckBox chkPickDataemail;
        private CheckBox chkSendIndividually;
        private ComboBox cmbFontStyle;
        private ComboBox cmbFontSize;
        private TextBox txtCc;
        private Button btnAttachment;
        private Label lblAttachFile;
        private RichTextBox rtxtBody;
        private TextBox txtSubject;
        private Label lblSubject;
        private TextBox txtTo;
        private TabPage tpData;
        private Button btnBack;
        private TabPage tpTrigger;
        private Button btnNext;
        private CheckBox chkStatus;
        private ComboBox cmbCompany;
        private DataGridView dgvData;
        private RadioButton rbtnAllAccount;
        private RadioButton rbtnGrpAccount;
        private ComboBox cmbDataConfiguration;
        private Label lblCompany;
        private RadioButton rbtnAutomatic;
        private RadioButton rbtnManual;
        private RadioButton rbtnMonthly;
        private RadioButton rbtnWeekly;
        private RadioButton rbtnDaily;
        private GridViewCheckBoxColumnEx gridViewCheckBoxColumnEx1;
        private TabPage tpMisc;
        private TextBox txtDescription;
        private Label label1;
        private LinkLabel linkLCc;
        private LinkLabel linklTo;
        private SplitContainer scData;
        private Panel pnlBody;
        private Label lblMsg;
        private ComboBox cmbAlertSubType;
        private CheckBox chkStatuCopy;
        private Panel pnlAttachment;
        private ListViewEx lvAttachment;
        private ImageList imgListAttachment;
        /// <summary>
        /// Backing field for AlertID, and the only input to EditMode.
        /// </summary>
        private long alertId;
        private DateTime creationDate;
        private bool showDiag;
        
        /// <summary>
        /// Backing fields for the OldDataObject and NewdataObject properties; neither is set by the
        /// constructor, so both stay null until assigned.
        /// </summary>
        private EEmailAlert oldDataObject;
        private EEmailAlert newDataObject;
        private bool draft;
        private string description;
        private string documentFile;
        /// <summary>
        /// None of the four schedule lists is created by the constructor, so each stays null until
        /// its property is assigned, and readers must allow for null.
        /// </summary>
        private List<ESchedule> daily;
        private List<ESchedule> weekly;
        private List<ESchedule> monthly;
        private List<ESchedule> yearly;
        private ContextMenuStrip cmnuDelete;
        private ToolStripMenuItem cmnuDelAttachment;
        private TableLayoutPanel tableData;
        private Button btnInsertImage;
        private Button btnLeftAlign;
        private Button btnRightAlign;
        private Button btnCenterAlign;
        private Button btnForeColor;
        private Button btnUnderLine;
        private Button btnIttalic;
        private Button btnBold;
        private Panel pnlData;
        private GroupBox grpDataFilter;
        private GroupBox grpDataSelection;
        private GroupBox grpDataStore;
        private Label lblEnddate;
        private Label lblStartDate;
        private DateTimePicker dtpEndDate;
        private DateTimePicker dtpStartDate;
        private Label lblTimePeriod;
        private ComboBox cmbTimePeriod;
        private GridViewEx dgvScheduler;
        private GroupBox grpTriggerType;
        private GroupBox grpSchedulePattern;
        private TextBoxEx txtSearch;
        private TableLayoutPanel tableScheduleRange;
        private GroupBox grpScheduleRange;
        private Panel pnlSchedulePattern;
        private Panel panel4;
        private RadioButton rbtnYearly;
        private DataGridViewCheckBoxColumn clmnDayCheckBox;
        private DataGridViewTextBoxColumn clmnDay;
        private DataGridViewTextBoxColumn clmnMonthDate;
        private DataGridViewComboBoxColumn comboBoxclmnMonth;
        private DataGridViewComboBoxColumn comboBoxclmnDay;
        private DataGridViewTextBoxColumn clmnTime1;
        private DataGridViewTextBoxColumn clmnTime2;
        private Panel panel3;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox cmbAlertType;
        private LinkLabel linklblFrom;
        private TextBox txtFrom;
        private ComboBox cmbSmsConfiguration;
        private Panel pnlDescription;
        private Panel pnlSmsConfiguration;
        private Panel pnlSmtpConfiguration;
        private Panel pnlCC;
        private Panel pnlReplyTo;
        private Label label2;
        private TextBox txtReplyTo;
        private LinkLabel linklblConfiguration;
        private LinkLabel linklblMessageFrom;
        private Label lblDays1;
        private Label lbldays;
        private Label lblInterval;
        private TextBox txtDayInterval;
        private TableLayoutPanel tableFilter;
        private Label lblLimit;
        private TextBox txtLimit;
        private Label lblBeforeAfter;
        private TextBox txtDay;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem cmnuTemplate;
        private Button btnTemplate;
        private Button btnFields;
        private ComboBox cmbMaterialcenter;
        private TableLayoutPanel tableStock;
        private Label lblQuantity;
        private TextBox txtQuantity;
        private ComboBox cmbQuantity;
        private GridViewCheckBoxColumnEx clmnchk;
        private DataGridViewTextBoxColumn clmnName;
        private DataGridViewTextBoxColumn clmnStatus;
        private DataGridViewTextBoxColumn clmnCode;
        private Label lblMaterialCenter;
        private Label label3;
        private ComboBox cmbAnalysis;
        private Panel pnlMaterialCenter;
        private Panel pnlAnalysis;
        private TableLayoutPanel tableDateFilter;
        private Label label6;
        private TextBox txtDaysToAnalysis;
        private ComboBox cmbAnalysisRange;
        private Label label4;
        private ComboBox cmbShowAmount;
        private Label lblItemGroup;
        private ComboBox cmbItemGroup;
        private Button btnInsertHyperLink;
        private CheckBox chkSummaryOnly;
        private CheckBox chkIncludePreviousFinancialYear;
        #endregion Component

        #region Constructor

        /// <summary>
        /// Builds the controls, then stores the id and draft flag through their properties. The id
        /// decides EditMode, so passing 0 opens the form for a new alert and passing 42 opens alert
        /// 42 for editing.
        /// </summary>
        public ComposeAlert(long id, bool isDraft)
        {
            // Must run before any control field is touched, because every control field is null
            // until the designer code creates it.
            this.InitializeComponent();
            this.AlertID = id;
            this.isDraft = isDraft;
        }

        #endregion Constructor

        #region Properties

        long AlertID
        {
            get { return this.alertId; }
            set { this.alertId = value; }
        }

        /// <summary>
        /// Only a positive id counts as an existing alert: AlertID 0 or -1 gives false, AlertID 7
        /// gives true.
        /// </summary>
        bool EditMode
        {
            get
            {
                return this.AlertID > 0;
            }
        }

        DateTime CreationDate
        {
            get { return this.creationDate; }
            set { this.creationDate = value; }
        }

        bool ShowDiag
        {
            get { return this.showDiag; }
            set { this.showDiag = value; }
        }

        EEmailAlert OldDataObject
        {
            get { return this.oldDataObject; }
            set { this.oldDataObject = value; }
        }

        EEmailAlert NewdataObject
        {
            get { return this.newDataObject; }
            set { this.newDataObject = value; }
        }
        /// <summary>
        /// Lower-case property over the draft field, filled from the constructor's isDraft
        /// argument.
        /// </summary>
        bool isDraft
        {
            get { return this.draft; }
            set { this.draft = value; }
        }
        String Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
        String DocumentFile
        {
            get { return this.documentFile; }
            set { this.documentFile = value; }
        }

        List<ESchedule> Daily
        {
            get { return this.daily; }
            set { this.daily = value; }
        }

        List<ESchedule> Weekly
        {
            get { return this.weekly; }
            set { this.weekly = value; }
        }

        List<ESchedule> Monthly
        {
            get { return this.monthly; }
            set { this.monthly = value; }
        }

        List<ESchedule> Yearly
        {
            get { return this.yearly; }
            set { this.yearly = value; }
        }
        #endregion Properties

        #region Method

        #region Validate data

        /// <summary>
        /// An entry is a group when it both starts with "&lt;" and ends with "&gt;":
        /// "&lt;Sales&gt;" is a group, "Sales" and "&lt;Sales" are not, and "&lt;&gt;" is a group
        /// whose name is empty. Callers pass trimmed pieces of a Split, which are never null.
        /// </summary>
        bool IsGroup(string recipient)
        {
            return recipient.StartsWith("<") && recipient.EndsWith(">");
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure returns at once, so the user sees one
        /// warning at a time, for the earliest problem found.
        /// </summary>
        bool ValidateMail()
        {
            try
            {
                // The sub type is checked before the main type, and both use the same warning
                // text, so the focused combo box is the only thing that shows which one is
                // missing.
                if (this.cmbAlertSubType.SelectedItem == null)
                {
                    this.ShowWarning(Properties.Resources.ValidationAlertTypeNotSpecified);
                    this.tcComposeAlert.SelectTab(0);
                    this.cmbAlertSubType.Focus();
                    return false;
                }
                if (this.cmbAlertType.SelectedItem == null)
                {
                    this.ShowWarning(Properties.Resources.ValidationAlertTypeNotSpecified);
                    this.tcComposeAlert.SelectTab(0);
                    this.cmbAlertType.Focus();
                    return false;
                }

                // The group list is fetched once, before any recipient loop, and every "<name>"
                // entry in To or Cc is matched against this same list. The using block disposes
                // the BAL object as soon as the list is read.
                List<EContactGroup> contactGroups=null;
                using (BAL.ContactGroup cont = new BAL.ContactGroup())
                {
                    contactGroups = cont.List(false);
                }

                string temp = string.Empty;
                AlertSubType subtype = ((KeyValuePair<AlertSubType, string>)this.cmbAlertSubType.SelectedItem).Key;

                // Both combo boxes are expected to hold KeyValuePair items keyed by their enum.
                // Any other item type makes the cast throw, and the general catch below then logs
                // and shows the error.
                if (((KeyValuePair<AlertType, string>)this.cmbAlertType.SelectedItem).Key == AlertType.SMS)
                {

                    // The To list is not checked when the address is picked from the data. Those
                    // alerts may be saved with an empty To box.
                    if (!chkPickDataemail.Checked)
                    {

                        // mob is only the out target of TryParse; its value is never used, only
                        // the success of the parse and the length of the text.
                        long mob = 0;
                        if (string.IsNullOrWhiteSpace(this.txtTo.Text))
                        {
                            this.ShowWarning(Properties.Resources.MobileNumberIsNotSpecified);
                            this.tcComposeAlert.SelectTab(0);
                            this.txtTo.Enabled = true;
                            this.txtTo.Focus();
                            return false;
                        }
                        // Each comma-separated piece is trimmed and checked on its own. A trailing
                        // comma, as in "9876543210,", leaves an empty last piece that neither
                        // parses nor is a group, so the whole list is rejected as an invalid
                        // mobile number.
                        foreach (string item in this.txtTo.Text.Split(','))
                        {
                            temp = item.Trim();
                            // A numeric entry passes only when its trimmed text is exactly 10
                            // characters: "9876543210" passes, "98765" fails. Digit strings too
                            // large for a long fail TryParse and fall through to the group check
                            // below.
                            if (long.TryParse(temp, out mob))
                            {
                                if (temp.Length != 10)
                                {
                                    this.ShowWarning(Properties.Resources.ValidationMobileISNotValid);
                                    this.tcComposeAlert.SelectTab(0);
                                    this.txtTo.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // A piece that is not a number must be a bracketed group name, or
                                // the list is rejected.
                                if (IsGroup(temp))
                                {
                                    string groupName = temp.Replace("<", "").Replace(">", "");
                                    // The group named by the AllContact resource is accepted
                                    // without a lookup, so it need not appear in the loaded group
                                    // list.
                                    if (groupName != Zalviria.Alert.Console.APP.Properties.Resources.AllContact)
                                    {

                                        // Group names are compared with ==, so the match is exact
                                        // and case-sensitive: "<sales>" does not find a group
                                        // named "Sales".
                                        EContactGroup contactGrp= contactGroups.Where(p => p.Name == groupName).FirstOrDefault();

                                        
                                            if (contactGrp == null)
                                            {
                                                this.ShowWarning(Properties.Resources.ValidationGroupIsNotValid);
                                                this.tcComposeAlert.SelectTab(0);
                                                this.txtTo.Focus();
                                                return false;
                                            }
                                    }
                                }                                
                                else
                                {
                                    this.ShowWarning(Properties.Resources.ValidationMobileISNotValid);
                                    this.tcComposeAlert.SelectTab(0);
                                    this.txtTo.Focus();
                                    return false;
                                }
                            }
                        }
                    }


                    // SMS alerts need visible text in the body. Unlike email, a body holding only
                    // a picture fails here, and no subject is required.
                    if (string.IsNullOrWhiteSpace(this.rtxtBody.Text.Trim()))
                    {
                        this.ShowWarning(Properties.Resources.ValidationMessageIsNotSpecified);
                        this.tcComposeAlert.SelectTab(0);
                        this.rtxtBody.Focus();
                        return false;
                    }
                    return true;
                }
                else
                {
                    // Email branch. To and Cc are checked only when recipients are not picked from
                    // the data; the subject and body checks below run in both cases.
                    if (!chkPickDataemail.Checked)
                    {
                        if (string.IsNullOrWhiteSpace(this.txtTo.Text))
                        {
                            this.ShowWarning(Properties.Resources.ValidationEmailIsNotSpecified);
                            this.tcComposeAlert.SelectTab(0);
                            this.txtTo.Enabled = true;
                            this.chkPickDataemail.Checked = false;
                            this.txtTo.Focus();
                            return false;
                        }
                        this.txtTo.Enabled = true;
                        this.chkPickDataemail.Checked = false;

                        foreach (string item in this.txtTo.Text.Split(','))
                        {
                            temp = item.Trim();
                            if (!RegexUtility.IsValidEmail(temp))
                            {
                                if (IsGroup(temp))
                                 {
                                    string groupName = temp.Replace("<", "").Replace(">", "");
                                    if (groupName != Zalviria.Alert.Console.APP.Properties.Resources.AllContact)
                                    {
                                            EContactGroup contactGrp = contactGroups.Where(p => p.Name == groupName).FirstOrDefault();

                                            if (contactGrp == null)
                                            {
                                                this.ShowWarning(Properties.Resources.ValidationGroupIsNotValid);
                                                this.tcComposeAlert.SelectTab(0);
                                                this.txtTo.Focus();
                                                return false;
                                            }
                                    }
                                }
                                else
                                {
                                    this.ShowWarning(Properties.Resources.ValidationEmailNotValid);
                                    this.tcComposeAlert.SelectTab(0);
                                    this.txtTo.Focus();
                                    return false;
                                }
                            }
                        }

                        // Cc is optional and is skipped when blank. When it is filled, each entry
                        // follows the same address-or-group rules as To, but focus goes to the Cc
                        // box on failure.
                        if (!string.IsNullOrWhiteSpace(this.txtCc.Text))
                        {
                           
                            foreach (string item in this.txtCc.Text.Split(','))
                            {
                                temp = item.Trim();
                                if (!RegexUtility.IsValidEmail(temp))
                                {
                                    if (IsGroup(temp))
                                    {
                                        string groupName = temp.Replace("<", "").Replace(">", "");
                                        if (groupName != Zalviria.Alert.Console.APP.Properties.Resources.AllContact)
                                        {
                                                EContactGroup contactGrp = contactGroups.Where(p => p.Name == groupName).FirstOrDefault();

                                                if (contactGrp == null)
                                                {
                                                    this.ShowWarning(Properties.Resources.ValidationGroupIsNotValid);
                                                    this.tcComposeAlert.SelectTab(0);
                                                    this.txtCc.Focus();
                                                    return false;
                                                }
                                        }
                                    }
                                    else
                                    {
                                        this.ShowWarning(Properties.Resources.ValidationEmailNotValid);
                                        this.tcComposeAlert.SelectTab(0);
                                        this.txtCc.Focus();
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    // A subject is required for every email alert, including those whose
                    // recipients come from the data.
                    if (string.IsNullOrWhiteSpace(this.txtSubject.Text))
                    {
                        this.ShowWarning(Properties.Resources.ValidationSubjectIsNotSpecified);
                        this.tcComposeAlert.SelectTab(0);
                        this.txtSubject.Focus();
                        return false;
                    }
                    // A body whose Text is empty can still pass if its RTF contains "pict", the
                    // control word for an embedded picture, so an image-only email is accepted.
                    // The test is a plain substring search on the RTF.
                    if (string.IsNullOrWhiteSpace(this.rtxtBody.Text))
                    {
                        if (!this.rtxtBody.Rtf.Contains("pict"))
                        {
                            this.ShowWarning(Properties.Resources.ValidationMessageIsNotSpecified);
                            this.tcComposeAlert.SelectTab(0);
                            this.rtxtBody.Focus();
                            return false;
                        }
                    }
                    // Reached only when every email check above has passed.
                    return true;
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
            // Reached only after an exception was caught, so any error during validation counts as
            // a failed check.
            return false;
        }

        #endregion

        #endregion Method
    }
}
