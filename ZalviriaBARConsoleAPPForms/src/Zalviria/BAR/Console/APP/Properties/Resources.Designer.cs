namespace Zalviria.BAR.Console.APP.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalviria.BAR.Console.APP.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap Backupset {
            get {
                object obj = ResourceManager.GetObject("Backupset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DataConfiguration {
            get {
                object obj = ResourceManager.GetObject("DataConfiguration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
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
        
        internal static System.Drawing.Bitmap License {
            get {
                object obj = ResourceManager.GetObject("License", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap LicenseDetails {
            get {
                object obj = ResourceManager.GetObject("LicenseDetails", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Options {
            get {
                object obj = ResourceManager.GetObject("Options", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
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
        
        internal static System.Drawing.Bitmap Restore {
            get {
                object obj = ResourceManager.GetObject("Restore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Services {
            get {
                object obj = ResourceManager.GetObject("Services", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SmtpConfiguration {
            get {
                object obj = ResourceManager.GetObject("SmtpConfiguration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SystemTools {
            get {
                object obj = ResourceManager.GetObject("SystemTools", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Trigger {
            get {
                object obj = ResourceManager.GetObject("Trigger", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap UserGroup {
            get {
                object obj = ResourceManager.GetObject("UserGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ApplicationExitWarning {
            get {
                return ResourceManager.GetString("ApplicationExitWarning", resourceCulture);
            }
        }
        
        internal static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        internal static string ApplicationVersion {
            get {
                return ResourceManager.GetString("ApplicationVersion", resourceCulture);
            }
        }
        
        internal static string AutomaticBackupCount {
            get {
                return ResourceManager.GetString("AutomaticBackupCount", resourceCulture);
            }
        }
        
        internal static string AutomaticRestoreCount {
            get {
                return ResourceManager.GetString("AutomaticRestoreCount", resourceCulture);
            }
        }
        
        internal static string BackupSetDeleteWarning {
            get {
                return ResourceManager.GetString("BackupSetDeleteWarning", resourceCulture);
            }
        }
        
        internal static string BackupSetDeletedSuccessfully {
            get {
                return ResourceManager.GetString("BackupSetDeletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string BackupSetTitle {
            get {
                return ResourceManager.GetString("BackupSetTitle", resourceCulture);
            }
        }
        
        internal static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        internal static string FailedBackupText {
            get {
                return ResourceManager.GetString("FailedBackupText", resourceCulture);
            }
        }
        
        internal static string FailedRestoreText {
            get {
                return ResourceManager.GetString("FailedRestoreText", resourceCulture);
            }
        }
        
        internal static string FormExitWarning {
            get {
                return ResourceManager.GetString("FormExitWarning", resourceCulture);
            }
        }
        
        internal static string InformationBackupSetExportedSuccessfully {
            get {
                return ResourceManager.GetString("InformationBackupSetExportedSuccessfully", resourceCulture);
            }
        }
        
        internal static string InformationRestoreSetExportedSuccessfully {
            get {
                return ResourceManager.GetString("InformationRestoreSetExportedSuccessfully", resourceCulture);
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
        
        internal static string MachineInfo {
            get {
                return ResourceManager.GetString("MachineInfo", resourceCulture);
            }
        }
        
        internal static string ManualBackupCount {
            get {
                return ResourceManager.GetString("ManualBackupCount", resourceCulture);
            }
        }
        
        internal static string ManualRestoreCount {
            get {
                return ResourceManager.GetString("ManualRestoreCount", resourceCulture);
            }
        }
        
        internal static string PartialBackupText {
            get {
                return ResourceManager.GetString("PartialBackupText", resourceCulture);
            }
        }
        
        internal static string PartialRestoreText {
            get {
                return ResourceManager.GetString("PartialRestoreText", resourceCulture);
            }
        }
        
        internal static string ProcessingText {
            get {
                return ResourceManager.GetString("ProcessingText", resourceCulture);
            }
        }
        
        internal static string QueuedBackupText {
            get {
                return ResourceManager.GetString("QueuedBackupText", resourceCulture);
            }
        }
        
        internal static string QueuedRestoreText {
            get {
                return ResourceManager.GetString("QueuedRestoreText", resourceCulture);
            }
        }
        
        internal static string RestoreSetDeleteWarning {
            get {
                return ResourceManager.GetString("RestoreSetDeleteWarning", resourceCulture);
            }
        }
        
        internal static string RestoreSetDeletedSuccessfully {
            get {
                return ResourceManager.GetString("RestoreSetDeletedSuccessfully", resourceCulture);
            }
        }
        
        internal static string RestoreSetTitle {
            get {
                return ResourceManager.GetString("RestoreSetTitle", resourceCulture);
            }
        }
        
        internal static string SucceededBackupText {
            get {
                return ResourceManager.GetString("SucceededBackupText", resourceCulture);
            }
        }
        
        internal static string SucceededRestoreText {
            get {
                return ResourceManager.GetString("SucceededRestoreText", resourceCulture);
            }
        }
        
        internal static string SuccessfulTestConnection {
            get {
                return ResourceManager.GetString("SuccessfulTestConnection", resourceCulture);
            }
        }
        
        internal static string TitleExportBackupSet {
            get {
                return ResourceManager.GetString("TitleExportBackupSet", resourceCulture);
            }
        }
        
        internal static string TitleExportRestoreSet {
            get {
                return ResourceManager.GetString("TitleExportRestoreSet", resourceCulture);
            }
        }
        
        internal static string TitleFinish {
            get {
                return ResourceManager.GetString("TitleFinish", resourceCulture);
            }
        }
        
        internal static string TitleImportBackupSet {
            get {
                return ResourceManager.GetString("TitleImportBackupSet", resourceCulture);
            }
        }
        
        internal static string TitleImportRestoreSet {
            get {
                return ResourceManager.GetString("TitleImportRestoreSet", resourceCulture);
            }
        }
        
        internal static string TitleNext {
            get {
                return ResourceManager.GetString("TitleNext", resourceCulture);
            }
        }
        
        internal static string UserInfo {
            get {
                return ResourceManager.GetString("UserInfo", resourceCulture);
            }
        }
        
        internal static string ValidationBackupDeleteOldFileDays {
            get {
                return ResourceManager.GetString("ValidationBackupDeleteOldFileDays", resourceCulture);
            }
        }
        
        internal static string ValidationBusyCompanyIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationBusyCompanyIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationBusyDatabaseIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationBusyDatabaseIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationDescriptionIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDescriptionIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationDestinationPathIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDestinationPathIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationDestinationPathNotExist {
            get {
                return ResourceManager.GetString("ValidationDestinationPathNotExist", resourceCulture);
            }
        }
        
        internal static string ValidationDirectoryIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationDirectoryIsNotSpecified", resourceCulture);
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
        
        internal static string ValidationEmailSubjectFormatIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationEmailSubjectFormatIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationExtensionIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationExtensionIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationExtensionIsNotValid {
            get {
                return ResourceManager.GetString("ValidationExtensionIsNotValid", resourceCulture);
            }
        }
        
        internal static string ValidationFilePathIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFilePathIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationFilePathNotExist {
            get {
                return ResourceManager.GetString("ValidationFilePathNotExist", resourceCulture);
            }
        }
        
        internal static string ValidationFilePathisNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFilePathisNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationFilePatternIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFilePatternIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationFolderPathNotExist {
            get {
                return ResourceManager.GetString("ValidationFolderPathNotExist", resourceCulture);
            }
        }
        
        internal static string ValidationFolderPathisNotSpecified {
            get {
                return ResourceManager.GetString("ValidationFolderPathisNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationGoogleDriveKeyIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationGoogleDriveKeyIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationGoogleDrivekeyIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationGoogleDrivekeyIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationMonthIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationMonthIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationPasswordIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationPasswordIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationPortIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationPortIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationPortIsNotValid {
            get {
                return ResourceManager.GetString("ValidationPortIsNotValid", resourceCulture);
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
        
        internal static string ValidationServerIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationServerIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationSharedNetworkPathNotExist {
            get {
                return ResourceManager.GetString("ValidationSharedNetworkPathNotExist", resourceCulture);
            }
        }
        
        internal static string ValidationSourcePathIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSourcePathIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationSqlDatabaseIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationSqlDatabaseIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string ValidationUnableToLoginOnSharedNetwork {
            get {
                return ResourceManager.GetString("ValidationUnableToLoginOnSharedNetwork", resourceCulture);
            }
        }
        
        internal static string ValidationUsernameIsNotSpecified {
            get {
                return ResourceManager.GetString("ValidationUsernameIsNotSpecified", resourceCulture);
            }
        }
        
        internal static string WarningDescExist {
            get {
                return ResourceManager.GetString("WarningDescExist", resourceCulture);
            }
        }
        
        internal static string WarningGoogleTimeout {
            get {
                return ResourceManager.GetString("WarningGoogleTimeout", resourceCulture);
            }
        }
        
        internal static string WarningOverWriteSet {
            get {
                return ResourceManager.GetString("WarningOverWriteSet", resourceCulture);
            }
        }
        
        internal static string WarningToCancelQueue {
            get {
                return ResourceManager.GetString("WarningToCancelQueue", resourceCulture);
            }
        }
        
        internal static string WarningTriggerBackupSet {
            get {
                return ResourceManager.GetString("WarningTriggerBackupSet", resourceCulture);
            }
        }
        
        internal static string WarningTriggerRestoreSet {
            get {
                return ResourceManager.GetString("WarningTriggerRestoreSet", resourceCulture);
            }
        }
    }
}
