namespace Zalviria.Alert.Console.APP.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalviria.Alert.Console.APP.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        internal static string AddText {
            get {
                return ResourceManager.GetString("AddText", resourceCulture);
            }
        }
        internal static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        internal static string AlertTitle {
            get {
                return ResourceManager.GetString("AlertTitle", resourceCulture);
            }
        }
        internal static string AllContact {
            get {
                return ResourceManager.GetString("AllContact", resourceCulture);
            }
        }
        internal static string ZalviriaAlertTitle {
            get {
                return ResourceManager.GetString("ZalviriaAlertTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Icon App {
            get {
                object obj = ResourceManager.GetObject("App", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static string ApplicationCopyright {
            get {
                return ResourceManager.GetString("ApplicationCopyright", resourceCulture);
            }
        }
        internal static string ApplicationExitWarning {
            get {
                return ResourceManager.GetString("ApplicationExitWarning", resourceCulture);
            }
        }
        internal static string ApplicationLicenseActivatedSuccessfully {
            get {
                return ResourceManager.GetString("ApplicationLicenseActivatedSuccessfully", resourceCulture);
            }
        }
        internal static string ApplicationLicenseIsValid {
            get {
                return ResourceManager.GetString("ApplicationLicenseIsValid", resourceCulture);
            }
        }
        internal static string ApplicationLicenseTitle {
            get {
                return ResourceManager.GetString("ApplicationLicenseTitle", resourceCulture);
            }
        }
        internal static string ApplicationOptionsSavedSuccessfully {
            get {
                return ResourceManager.GetString("ApplicationOptionsSavedSuccessfully", resourceCulture);
            }
        }
        internal static string ApplicationOptionsTitle {
            get {
                return ResourceManager.GetString("ApplicationOptionsTitle", resourceCulture);
            }
        }
        internal static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        internal static string ApplicationTitleSeparator {
            get {
                return ResourceManager.GetString("ApplicationTitleSeparator", resourceCulture);
            }
        }
        internal static string ApplicationVersion {
            get {
                return ResourceManager.GetString("ApplicationVersion", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Attachment {
            get {
                object obj = ResourceManager.GetObject("Attachment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string AutomaticAlertCount {
            get {
                return ResourceManager.GetString("AutomaticAlertCount", resourceCulture);
            }
        }
        internal static string BuildSecurityFileTitle {
            get {
                return ResourceManager.GetString("BuildSecurityFileTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap CenterAlign {
            get {
                object obj = ResourceManager.GetObject("CenterAlign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ChangePasswordTitle {
            get {
                return ResourceManager.GetString("ChangePasswordTitle", resourceCulture);
            }
        }
        internal static string ClearSelectedRecord {
            get {
                return ResourceManager.GetString("ClearSelectedRecord", resourceCulture);
            }
        }
        internal static string CompanyUrl {
            get {
                return ResourceManager.GetString("CompanyUrl", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Compose {
            get {
                object obj = ResourceManager.GetObject("Compose", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ConfirmationwhileSave {
            get {
                return ResourceManager.GetString("ConfirmationwhileSave", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Contact {
            get {
                object obj = ResourceManager.GetObject("Contact", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ContactBrowserTitle {
            get {
                return ResourceManager.GetString("ContactBrowserTitle", resourceCulture);
            }
        }
        internal static string ContactDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("ContactDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string ContactGroupManagerTitle {
            get {
                return ResourceManager.GetString("ContactGroupManagerTitle", resourceCulture);
            }
        }
        internal static string ContactGroupTitle {
            get {
                return ResourceManager.GetString("ContactGroupTitle", resourceCulture);
            }
        }
        internal static string ContactManagerTitle {
            get {
                return ResourceManager.GetString("ContactManagerTitle", resourceCulture);
            }
        }
        internal static string ContactSavedSuccessfully {
            get {
                return ResourceManager.GetString("ContactSavedSuccessfully", resourceCulture);
            }
        }
        internal static string ContactsDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("ContactsDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string ContactsImportedFromBusySuccessfully {
            get {
                return ResourceManager.GetString("ContactsImportedFromBusySuccessfully", resourceCulture);
            }
        }
        internal static string ContactsImportedFromExcel {
            get {
                return ResourceManager.GetString("ContactsImportedFromExcel", resourceCulture);
            }
        }
        internal static string ContactsSelectedForImport {
            get {
                return ResourceManager.GetString("ContactsSelectedForImport", resourceCulture);
            }
        }
        internal static string ContactsWitEmailOrMobile {
            get {
                return ResourceManager.GetString("ContactsWitEmailOrMobile", resourceCulture);
            }
        }
        internal static string ContactTitle {
            get {
                return ResourceManager.GetString("ContactTitle", resourceCulture);
            }
        }
        internal static string CouldNotFindFile {
            get {
                return ResourceManager.GetString("CouldNotFindFile", resourceCulture);
            }
        }
        internal static string CountText {
            get {
                return ResourceManager.GetString("CountText", resourceCulture);
            }
        }
        internal static string DatabaseConnectionFailed {
            get {
                return ResourceManager.GetString("DatabaseConnectionFailed", resourceCulture);
            }
        }
        internal static string DatabaseConnectionSucceed {
            get {
                return ResourceManager.GetString("DatabaseConnectionSucceed", resourceCulture);
            }
        }
        internal static string DatabaseManagerTitle {
            get {
                return ResourceManager.GetString("DatabaseManagerTitle", resourceCulture);
            }
        }
        internal static string DatabaseSettingsSavedSuccessfully {
            get {
                return ResourceManager.GetString("DatabaseSettingsSavedSuccessfully", resourceCulture);
            }
        }
        internal static string DataConfigisBeingUsed {
            get {
                return ResourceManager.GetString("DataConfigisBeingUsed", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap DataConfiguration {
            get {
                object obj = ResourceManager.GetObject("DataConfiguration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string DataConfigurationDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("DataConfigurationDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string DataConfigurationManagerTitle {
            get {
                return ResourceManager.GetString("DataConfigurationManagerTitle", resourceCulture);
            }
        }
        internal static string DataConfigurationSaved {
            get {
                return ResourceManager.GetString("DataConfigurationSaved", resourceCulture);
            }
        }
        internal static string DataConfigurationTitle {
            get {
                return ResourceManager.GetString("DataConfigurationTitle", resourceCulture);
            }
        }
        internal static string DataConfigurationUpdated {
            get {
                return ResourceManager.GetString("DataConfigurationUpdated", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        internal static string DocumentFile {
            get {
                return ResourceManager.GetString("DocumentFile", resourceCulture);
            }
        }
        internal static string DocumentNotFound {
            get {
                return ResourceManager.GetString("DocumentNotFound", resourceCulture);
            }
        }
        internal static string DocumentsDirectory {
            get {
                return ResourceManager.GetString("DocumentsDirectory", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Draft {
            get {
                object obj = ResourceManager.GetObject("Draft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string DraftCount {
            get {
                return ResourceManager.GetString("DraftCount", resourceCulture);
            }
        }
        internal static string DraftName {
            get {
                return ResourceManager.GetString("DraftName", resourceCulture);
            }
        }
        internal static string DraftText {
            get {
                return ResourceManager.GetString("DraftText", resourceCulture);
            }
        }
        internal static string DraftTitle {
            get {
                return ResourceManager.GetString("DraftTitle", resourceCulture);
            }
        }
        internal static string EditText {
            get {
                return ResourceManager.GetString("EditText", resourceCulture);
            }
        }
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        internal static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap EventLog {
            get {
                object obj = ResourceManager.GetObject("EventLog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Exit {
            get {
                object obj = ResourceManager.GetObject("Exit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ExitBoxTitle {
            get {
                return ResourceManager.GetString("ExitBoxTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Export {
            get {
                object obj = ResourceManager.GetObject("Export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        internal static string FailedAlertText {
            get {
                return ResourceManager.GetString("FailedAlertText", resourceCulture);
            }
        }
        internal static string FestivalTitle {
            get {
                return ResourceManager.GetString("FestivalTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Field {
            get {
                object obj = ResourceManager.GetObject("Field", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string FieldBrowserTitle {
            get {
                return ResourceManager.GetString("FieldBrowserTitle", resourceCulture);
            }
        }
        internal static string FieldKey {
            get {
                return ResourceManager.GetString("FieldKey", resourceCulture);
            }
        }
        internal static string FieldValue {
            get {
                return ResourceManager.GetString("FieldValue", resourceCulture);
            }
        }
        internal static string FileIsBeingUsedByAnotherProcess {
            get {
                return ResourceManager.GetString("FileIsBeingUsedByAnotherProcess", resourceCulture);
            }
        }
        internal static string FormExitWarning {
            get {
                return ResourceManager.GetString("FormExitWarning", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Group {
            get {
                object obj = ResourceManager.GetObject("Group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string GroupCreatedSuccessfully {
            get {
                return ResourceManager.GetString("GroupCreatedSuccessfully", resourceCulture);
            }
        }
        internal static string GroupDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("GroupDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string GroupFormat {
            get {
                return ResourceManager.GetString("GroupFormat", resourceCulture);
            }
        }
        internal static string GroupisBeingUsed {
            get {
                return ResourceManager.GetString("GroupisBeingUsed", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Help {
            get {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap History {
            get {
                object obj = ResourceManager.GetObject("History", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string HistoryTitle {
            get {
                return ResourceManager.GetString("HistoryTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Image {
            get {
                object obj = ResourceManager.GetObject("Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ImortContactTitle {
            get {
                return ResourceManager.GetString("ImortContactTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Import {
            get {
                object obj = ResourceManager.GetObject("Import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string ImportingContacts {
            get {
                return ResourceManager.GetString("ImportingContacts", resourceCulture);
            }
        }
        internal static string InformationSecurityfileGeneratedSuccessfully {
            get {
                return ResourceManager.GetString("InformationSecurityfileGeneratedSuccessfully", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap InsertImage {
            get {
                object obj = ResourceManager.GetObject("InsertImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string InvalidUsernamePassword {
            get {
                return ResourceManager.GetString("InvalidUsernamePassword", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap LeftAlign {
            get {
                object obj = ResourceManager.GetObject("LeftAlign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap License {
            get {
                object obj = ResourceManager.GetObject("License", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string LicenseText {
            get {
                return ResourceManager.GetString("LicenseText", resourceCulture);
            }
        }
        internal static string LicenseTextNone {
            get {
                return ResourceManager.GetString("LicenseTextNone", resourceCulture);
            }
        }
        internal static string LicenseTextTrial {
            get {
                return ResourceManager.GetString("LicenseTextTrial", resourceCulture);
            }
        }
        internal static string LikeOperator {
            get {
                return ResourceManager.GetString("LikeOperator", resourceCulture);
            }
        }
        internal static string LikeOperator1 {
            get {
                return ResourceManager.GetString("LikeOperator1", resourceCulture);
            }
        }
        internal static string LoginTitle {
            get {
                return ResourceManager.GetString("LoginTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Logo {
            get {
                object obj = ResourceManager.GetObject("Logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string MachineInfo {
            get {
                return ResourceManager.GetString("MachineInfo", resourceCulture);
            }
        }
        internal static string MailHasSentSuccessfully {
            get {
                return ResourceManager.GetString("MailHasSentSuccessfully", resourceCulture);
            }
        }
        internal static string ManualAlertCount {
            get {
                return ResourceManager.GetString("ManualAlertCount", resourceCulture);
            }
        }
        internal static string MobileNumberIsNotSpecified {
            get {
                return ResourceManager.GetString("MobileNumberIsNotSpecified", resourceCulture);
            }
        }
        internal static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Options {
            get {
                object obj = ResourceManager.GetObject("Options", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string PasswordChangedSuccessfully {
            get {
                return ResourceManager.GetString("PasswordChangedSuccessfully", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Pause {
            get {
                object obj = ResourceManager.GetObject("Pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string PauseText {
            get {
                return ResourceManager.GetString("PauseText", resourceCulture);
            }
        }
        internal static string PickEmailFromdataText {
            get {
                return ResourceManager.GetString("PickEmailFromdataText", resourceCulture);
            }
        }
        internal static string PickMobileFromdataText {
            get {
                return ResourceManager.GetString("PickMobileFromdataText", resourceCulture);
            }
        }
        internal static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        internal static string ProductActivateAll {
            get {
                return ResourceManager.GetString("ProductActivateAll", resourceCulture);
            }
        }
        internal static string ProductActivated {
            get {
                return ResourceManager.GetString("ProductActivated", resourceCulture);
            }
        }
        internal static string ProductDeactivated {
            get {
                return ResourceManager.GetString("ProductDeactivated", resourceCulture);
            }
        }
        internal static string ProductLicense {
            get {
                return ResourceManager.GetString("ProductLicense", resourceCulture);
            }
        }
        internal static string ProductTrial {
            get {
                return ResourceManager.GetString("ProductTrial", resourceCulture);
            }
        }
        internal static string QueuedAlertText {
            get {
                return ResourceManager.GetString("QueuedAlertText", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap RegistryEditor {
            get {
                object obj = ResourceManager.GetObject("RegistryEditor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Resume {
            get {
                object obj = ResourceManager.GetObject("Resume", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap RightAlign {
            get {
                object obj = ResourceManager.GetObject("RightAlign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string RTFExtension {
            get {
                return ResourceManager.GetString("RTFExtension", resourceCulture);
            }
        }
        internal static string ScheduleDataDeletedSuccessfully {
            get {
                return ResourceManager.GetString("ScheduleDataDeletedSuccessfully", resourceCulture);
            }
        }
        internal static string Sent {
            get {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }
        internal static string ServiceManagerTitle {
            get {
                return ResourceManager.GetString("ServiceManagerTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Services {
            get {
                object obj = ResourceManager.GetObject("Services", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap SMS {
            get {
                object obj = ResourceManager.GetObject("SMS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string SMSConfigisBeingUsed {
            get {
                return ResourceManager.GetString("SMSConfigisBeingUsed", resourceCulture);
            }
        }
        internal static string SMSConfigurationDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("SMSConfigurationDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string SMSConfigurationManagerTitle {
            get {
                return ResourceManager.GetString("SMSConfigurationManagerTitle", resourceCulture);
            }
        }
        internal static string SMSConfigurationSaved {
            get {
                return ResourceManager.GetString("SMSConfigurationSaved", resourceCulture);
            }
        }
        internal static string SMSConfigurationTitle {
            get {
                return ResourceManager.GetString("SMSConfigurationTitle", resourceCulture);
            }
        }
        internal static string SMSHasSentSuccessfully {
            get {
                return ResourceManager.GetString("SMSHasSentSuccessfully", resourceCulture);
            }
        }
        internal static string SMTPBrowserTitle {
            get {
                return ResourceManager.GetString("SMTPBrowserTitle", resourceCulture);
            }
        }
        internal static string SMTPConfigisBeingUsed {
            get {
                return ResourceManager.GetString("SMTPConfigisBeingUsed", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap SmtpConfiguration {
            get {
                object obj = ResourceManager.GetObject("SmtpConfiguration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string SMTPConfigurationDeletedSuccsessfully {
            get {
                return ResourceManager.GetString("SMTPConfigurationDeletedSuccsessfully", resourceCulture);
            }
        }
        internal static string SMTPConfigurationManagerTitle {
            get {
                return ResourceManager.GetString("SMTPConfigurationManagerTitle", resourceCulture);
            }
        }
        internal static string SMTPConfigurationSaved {
            get {
                return ResourceManager.GetString("SMTPConfigurationSaved", resourceCulture);
            }
        }
        internal static string SMTPConfigurationTitle {
            get {
                return ResourceManager.GetString("SMTPConfigurationTitle", resourceCulture);
            }
        }
        internal static string SmtpGroupManagerTitle {
            get {
                return ResourceManager.GetString("SmtpGroupManagerTitle", resourceCulture);
            }
        }
        internal static string SmtpGroupTitle {
            get {
                return ResourceManager.GetString("SmtpGroupTitle", resourceCulture);
            }
        }
        internal static string SQLServer {
            get {
                return ResourceManager.GetString("SQLServer", resourceCulture);
            }
        }
        internal static string SucceededAlertText {
            get {
                return ResourceManager.GetString("SucceededAlertText", resourceCulture);
            }
        }
        internal static string SupportUrl {
            get {
                return ResourceManager.GetString("SupportUrl", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap SystemTools {
            get {
                object obj = ResourceManager.GetObject("SystemTools", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Template {
            get {
                object obj = ResourceManager.GetObject("Template", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string TemplateBrowser {
            get {
                return ResourceManager.GetString("TemplateBrowser", resourceCulture);
            }
        }
        internal static string TemplateIsBeingUsed {
            get {
                return ResourceManager.GetString("TemplateIsBeingUsed", resourceCulture);
            }
        }
        internal static string TemplateSavedSuccessfully {
            get {
                return ResourceManager.GetString("TemplateSavedSuccessfully", resourceCulture);
            }
        }
        internal static string TemplateTitle {
            get {
                return ResourceManager.GetString("TemplateTitle", resourceCulture);
            }
        }
        internal static string TestEmailSentSuccessfully {
            get {
                return ResourceManager.GetString("TestEmailSentSuccessfully", resourceCulture);
            }
        }
        internal static string TextAccount {
            get {
                return ResourceManager.GetString("TextAccount", resourceCulture);
            }
        }
        internal static string TextAfter {
            get {
                return ResourceManager.GetString("TextAfter", resourceCulture);
            }
        }
        internal static string TextAmount {
            get {
                return ResourceManager.GetString("TextAmount", resourceCulture);
            }
        }
        internal static string TextBefore {
            get {
                return ResourceManager.GetString("TextBefore", resourceCulture);
            }
        }
        internal static string TextDatabasePath {
            get {
                return ResourceManager.GetString("TextDatabasePath", resourceCulture);
            }
        }
        internal static string TextDueAmount {
            get {
                return ResourceManager.GetString("TextDueAmount", resourceCulture);
            }
        }
        internal static string TextItem {
            get {
                return ResourceManager.GetString("TextItem", resourceCulture);
            }
        }
        internal static string TextLedgerBalance {
            get {
                return ResourceManager.GetString("TextLedgerBalance", resourceCulture);
            }
        }
        internal static string TextQuantity {
            get {
                return ResourceManager.GetString("TextQuantity", resourceCulture);
            }
        }
        internal static string TextSecurityFile {
            get {
                return ResourceManager.GetString("TextSecurityFile", resourceCulture);
            }
        }
        internal static string TextSelectedRows {
            get {
                return ResourceManager.GetString("TextSelectedRows", resourceCulture);
            }
        }
        internal static string TitleBack {
            get {
                return ResourceManager.GetString("TitleBack", resourceCulture);
            }
        }
        internal static string TitleFinish {
            get {
                return ResourceManager.GetString("TitleFinish", resourceCulture);
            }
        }
        internal static string TitleNext {
            get {
                return ResourceManager.GetString("TitleNext", resourceCulture);
            }
        }
        internal static string TitleSave {
            get {
                return ResourceManager.GetString("TitleSave", resourceCulture);
            }
        }
        internal static string ToolTipFullHistory {
            get {
                return ResourceManager.GetString("ToolTipFullHistory", resourceCulture);
            }
        }
        internal static string ToolTipTextAttachment {
            get {
                return ResourceManager.GetString("ToolTipTextAttachment", resourceCulture);
            }
        }
        internal static string ToolTipTextBold {
            get {
                return ResourceManager.GetString("ToolTipTextBold", resourceCulture);
            }
        }
        internal static string ToolTipTextCenterAlign {
            get {
                return ResourceManager.GetString("ToolTipTextCenterAlign", resourceCulture);
            }
        }
        internal static string ToolTipTextForeColor {
            get {
                return ResourceManager.GetString("ToolTipTextForeColor", resourceCulture);
            }
        }
        internal static string ToolTipTextInsertField {
            get {
                return ResourceManager.GetString("ToolTipTextInsertField", resourceCulture);
            }
        }
        internal static string ToolTipTextInsertHyperLink {
            get {
                return ResourceManager.GetString("ToolTipTextInsertHyperLink", resourceCulture);
            }
        }
        internal static string ToolTipTextInsertImage {
            get {
                return ResourceManager.GetString("ToolTipTextInsertImage", resourceCulture);
            }
        }
        internal static string ToolTipTextItalic {
            get {
                return ResourceManager.GetString("ToolTipTextItalic", resourceCulture);
            }
        }
        internal static string ToolTipTextLeftAlign {
            get {
                return ResourceManager.GetString("ToolTipTextLeftAlign", resourceCulture);
            }
        }
        internal static string ToolTipTextRightAlign {
            get {
                return ResourceManager.GetString("ToolTipTextRightAlign", resourceCulture);
            }
        }
        internal static string ToolTipTextTemplates {
            get {
                return ResourceManager.GetString("ToolTipTextTemplates", resourceCulture);
            }
        }
        internal static string ToolTipTextUnderLine {
            get {
                return ResourceManager.GetString("ToolTipTextUnderLine", resourceCulture);
            }
        }
        internal static string TotalUsageText {
            get {
                return ResourceManager.GetString("TotalUsageText", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Trigger {
            get {
                object obj = ResourceManager.GetObject("Trigger", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string UpdatesUrl {
            get {
                return ResourceManager.GetString("UpdatesUrl", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Usage {
            get {
                object obj = ResourceManager.GetObject("Usage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string UsageTitle {
            get {
                return ResourceManager.GetString("UsageTitle", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap UserGroup {
            get {
                object obj = ResourceManager.GetObject("UserGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string UserInfo {
            get {
                return ResourceManager.GetString("UserInfo", resourceCulture);
            }
        }
        internal static string ValidatationExcelSheetIsNotSelected {
            get {
                return ResourceManager.GetString("ValidatationExcelSheetIsNotSelected", resourceCulture);
            }
        }
        internal static string ValidationAccGroupIsNotSelected {
            get {
                return ResourceManager.GetString("ValidationAccGroupIsNotSelected", resourceCulture);
            }
        }
        internal static string ValidationAccIsNotSelected {
            get {
                return ResourceManager.GetString("ValidationAccIsNotSelected", resourceCulture);
            }
        }
        internal static string ValidationActivationCodeNotSpecified {
            get {
                return ResourceManager.GetString("ValidationActivationCodeNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationActivationCodeNotValid {
            get {
                return ResourceManager.GetString("ValidationActivationCodeNotValid", resourceCulture);
            }
        }
        internal static string ValidationActivationTypeNotSpecified {
            get {
                return ResourceManager.GetString("ValidationActivationTypeNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationAlertSubTypeIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationAlertSubTypeIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationAlertTypeNotSpecified {
            get {
                return ResourceManager.GetString("ValidationAlertTypeNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationAppTypeIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationAppTypeIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationAppVersionIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationAppVersionIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationCompanyIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationCompanyIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationConfirmPasswordDoesNotMatch {
            get {
                return ResourceManager.GetString("ValidationConfirmPasswordDoesNotMatch", resourceCulture);
            }
        }
        internal static string ValidationCustomerCodeNotSpecified {
            get {
                return ResourceManager.GetString("ValidationCustomerCodeNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationCustomerCodeNotValid {
            get {
                return ResourceManager.GetString("ValidationCustomerCodeNotValid", resourceCulture);
            }
        }
        internal static string ValidationDatabasePathNotExist {
            get {
                return ResourceManager.GetString("ValidationDatabasePathNotExist", resourceCulture);
            }
        }
        internal static string ValidationDatabasePathNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDatabasePathNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDataConfigIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDataConfigIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDataPathNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDataPathNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDatatBaseTypeIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDatatBaseTypeIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDayIntervalIsNotValid {
            get {
                return ResourceManager.GetString("ValidationDayIntervalIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationDayIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDayIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDayIsNotValid {
            get {
                return ResourceManager.GetString("ValidationDayIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationDescIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDescIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationDisplayIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDisplayIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationEditionNotSpecified {
            get {
                return ResourceManager.GetString("ValidationEditionNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationEmailIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationEmailIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationEmailNotValid {
            get {
                return ResourceManager.GetString("ValidationEmailNotValid", resourceCulture);
            }
        }
        internal static string ValidationEmailOrMobileIsRequired {
            get {
                return ResourceManager.GetString("ValidationEmailOrMobileIsRequired", resourceCulture);
            }
        }
        internal static string ValidationFileNotValid {
            get {
                return ResourceManager.GetString("ValidationFileNotValid", resourceCulture);
            }
        }
        internal static string ValidationFilePathNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFilePathNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationFormatNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFormatNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationGroupIsNotSelected {
            get {
                return ResourceManager.GetString("ValidationGroupIsNotSelected", resourceCulture);
            }
        }
        internal static string ValidationGroupIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationGroupIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationGroupIsNotValid {
            get {
                return ResourceManager.GetString("ValidationGroupIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationInvalidTemplate {
            get {
                return ResourceManager.GetString("ValidationInvalidTemplate", resourceCulture);
            }
        }
        internal static string ValidationItemNotSelected {
            get {
                return ResourceManager.GetString("ValidationItemNotSelected", resourceCulture);
            }
        }
        internal static string ValidationLicenseFileNotFound {
            get {
                return ResourceManager.GetString("ValidationLicenseFileNotFound", resourceCulture);
            }
        }
        internal static string ValidationLicenseFileNotSpecified {
            get {
                return ResourceManager.GetString("ValidationLicenseFileNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationLicenseFileNotValid {
            get {
                return ResourceManager.GetString("ValidationLicenseFileNotValid", resourceCulture);
            }
        }
        internal static string ValidationLicenseServerNotSpecified {
            get {
                return ResourceManager.GetString("ValidationLicenseServerNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationLimitIsNotValid {
            get {
                return ResourceManager.GetString("ValidationLimitIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationMaterialCenterIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationMaterialCenterIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationMessageIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationMessageIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationMobileISNotValid {
            get {
                return ResourceManager.GetString("ValidationMobileISNotValid", resourceCulture);
            }
        }
        internal static string ValidationMobileNumberIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationMobileNumberIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationMonthIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationMonthIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationNameIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationNameIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationNewPasswordNotSpecified {
            get {
                return ResourceManager.GetString("ValidationNewPasswordNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationNoOfLicensesNotSpecified {
            get {
                return ResourceManager.GetString("ValidationNoOfLicensesNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationOldPasswordNotSpecified {
            get {
                return ResourceManager.GetString("ValidationOldPasswordNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationOldPasswordNotValid {
            get {
                return ResourceManager.GetString("ValidationOldPasswordNotValid", resourceCulture);
            }
        }
        internal static string ValidationOperatorIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationOperatorIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationOperatorIsNotValid {
            get {
                return ResourceManager.GetString("ValidationOperatorIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationOutGoingLimitIsnotSpecified {
            get {
                return ResourceManager.GetString("ValidationOutGoingLimitIsnotSpecified", resourceCulture);
            }
        }
        internal static string ValidationPasswordNotSpecified {
            get {
                return ResourceManager.GetString("ValidationPasswordNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationPatternTypeIsNotSelected {
            get {
                return ResourceManager.GetString("ValidationPatternTypeIsNotSelected", resourceCulture);
            }
        }
        internal static string ValidationPortIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationPortIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationPortsNotValid {
            get {
                return ResourceManager.GetString("ValidationPortsNotValid", resourceCulture);
            }
        }
        internal static string ValidationProviderIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationProviderIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationQuantityIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationQuantityIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationQuantityIsNotValid {
            get {
                return ResourceManager.GetString("ValidationQuantityIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationScheduleDayIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationScheduleDayIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationScheduleIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationScheduleIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationScheduleTimeIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationScheduleTimeIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationScheduleTimeIsNotValid {
            get {
                return ResourceManager.GetString("ValidationScheduleTimeIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationSecurityFileIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSecurityFileIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSecurityFileNotExist {
            get {
                return ResourceManager.GetString("ValidationSecurityFileNotExist", resourceCulture);
            }
        }
        internal static string ValidationSecurityFileNotValid {
            get {
                return ResourceManager.GetString("ValidationSecurityFileNotValid", resourceCulture);
            }
        }
        internal static string ValidationSenderIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSenderIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationServerIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationServerIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSheetFormatIsNotValid {
            get {
                return ResourceManager.GetString("ValidationSheetFormatIsNotValid", resourceCulture);
            }
        }
        internal static string ValidationSIDIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSIDIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSMSConfigurationIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSMSConfigurationIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSmtpConfigurationIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSmtpConfigurationIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSMTPIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSMTPIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationSubjectIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSubjectIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationUsernameNotSpecified {
            get {
                return ResourceManager.GetString("ValidationUsernameNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationValueIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationValueIsNotSpecified", resourceCulture);
            }
        }
        internal static string ValidationVersionNotSpecified {
            get {
                return ResourceManager.GetString("ValidationVersionNotSpecified", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Wallpaper {
            get {
                object obj = ResourceManager.GetObject("Wallpaper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string WarningDescExist {
            get {
                return ResourceManager.GetString("WarningDescExist", resourceCulture);
            }
        }
        internal static string WarningDocumentIsBeingUsed {
            get {
                return ResourceManager.GetString("WarningDocumentIsBeingUsed", resourceCulture);
            }
        }
        internal static string WarningEmailAlreadyExist {
            get {
                return ResourceManager.GetString("WarningEmailAlreadyExist", resourceCulture);
            }
        }
        internal static string WarningFileIsBeingUsed {
            get {
                return ResourceManager.GetString("WarningFileIsBeingUsed", resourceCulture);
            }
        }
        internal static string WarningGroupHasNoSmtpConfiguration {
            get {
                return ResourceManager.GetString("WarningGroupHasNoSmtpConfiguration", resourceCulture);
            }
        }
        internal static string WarningTemplateAlreadyExist {
            get {
                return ResourceManager.GetString("WarningTemplateAlreadyExist", resourceCulture);
            }
        }
        internal static string WarningToCancelQueue {
            get {
                return ResourceManager.GetString("WarningToCancelQueue", resourceCulture);
            }
        }
        internal static string WarningToClearHistory {
            get {
                return ResourceManager.GetString("WarningToClearHistory", resourceCulture);
            }
        }
        internal static string WarningToDeleteContact {
            get {
                return ResourceManager.GetString("WarningToDeleteContact", resourceCulture);
            }
        }
        internal static string WarningToDeleteContacts {
            get {
                return ResourceManager.GetString("WarningToDeleteContacts", resourceCulture);
            }
        }
        internal static string WarningToDeleteData {
            get {
                return ResourceManager.GetString("WarningToDeleteData", resourceCulture);
            }
        }
        internal static string WarningToDeleteDataConfiguration {
            get {
                return ResourceManager.GetString("WarningToDeleteDataConfiguration", resourceCulture);
            }
        }
        internal static string WarningToDeleteGroup {
            get {
                return ResourceManager.GetString("WarningToDeleteGroup", resourceCulture);
            }
        }
        internal static string WarningToDeleteSMSConfiguration {
            get {
                return ResourceManager.GetString("WarningToDeleteSMSConfiguration", resourceCulture);
            }
        }
        internal static string WarningToDeleteSMTPConfiguration {
            get {
                return ResourceManager.GetString("WarningToDeleteSMTPConfiguration", resourceCulture);
            }
        }
        internal static string WarningToDeleteSysAlert {
            get {
                return ResourceManager.GetString("WarningToDeleteSysAlert", resourceCulture);
            }
        }
        internal static string WarningToGroupNameExist {
            get {
                return ResourceManager.GetString("WarningToGroupNameExist", resourceCulture);
            }
        }
        internal static string WarningtoSaveChanges {
            get {
                return ResourceManager.GetString("WarningtoSaveChanges", resourceCulture);
            }
        }
    }
}
