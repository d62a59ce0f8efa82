namespace Zalviria.BAR.Console.APP.Properties {
    
    /// <summary>
    /// User preferences of the main window: which backup and restore sets are shown (0 all,
    /// 1 enabled, 2 disabled) and whether the lists are arranged by name.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ShowBackupSets {
            get {
                return ((int)(this["ShowBackupSets"]));
            }
            set {
                this["ShowBackupSets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ShowRestoreSets {
            get {
                return ((int)(this["ShowRestoreSets"]));
            }
            set {
                this["ShowRestoreSets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ArrangeByName {
            get {
                return ((bool)(this["ArrangeByName"]));
            }
            set {
                this["ArrangeByName"] = value;
            }
        }
    }
}
