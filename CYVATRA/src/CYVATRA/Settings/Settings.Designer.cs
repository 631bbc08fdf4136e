namespace CYVATRA.Settings {
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ru-RU")]
        public global::System.String langStr {
            get {
                return ((global::System.String)(this["langStr"]));
            }
            set {
                this["langStr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.UInt32 langId {
            get {
                return ((global::System.UInt32)(this["langId"]));
            }
            set {
                this["langId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Boolean IsFirstLaunch {
            get {
                return ((global::System.Boolean)(this["IsFirstLaunch"]));
            }
            set {
                this["IsFirstLaunch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String deviceList {
            get {
                return ((global::System.String)(this["deviceList"]));
            }
            set {
                this["deviceList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String knowndeviceList {
            get {
                return ((global::System.String)(this["knowndeviceList"]));
            }
            set {
                this["knowndeviceList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean logEnabled {
            get {
                return ((global::System.Boolean)(this["logEnabled"]));
            }
            set {
                this["logEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean soundEnabled {
            get {
                return ((global::System.Boolean)(this["soundEnabled"]));
            }
            set {
                this["soundEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean autoUpdate {
            get {
                return ((global::System.Boolean)(this["autoUpdate"]));
            }
            set {
                this["autoUpdate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String templateFile {
            get {
                return ((global::System.String)(this["templateFile"]));
            }
            set {
                this["templateFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String templateDstFile {
            get {
                return ((global::System.String)(this["templateDstFile"]));
            }
            set {
                this["templateDstFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".")]
        public global::System.Char valueDelimiter {
            get {
                return ((global::System.Char)(this["valueDelimiter"]));
            }
            set {
                this["valueDelimiter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean advMode {
            get {
                return ((global::System.Boolean)(this["advMode"]));
            }
            set {
                this["advMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AutoSync {
            get {
                return ((global::System.Boolean)(this["AutoSync"]));
            }
            set {
                this["AutoSync"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean portMode {
            get {
                return ((global::System.Boolean)(this["portMode"]));
            }
            set {
                this["portMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public global::System.String portList {
            get {
                return ((global::System.String)(this["portList"]));
            }
            set {
                this["portList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean leFilter {
            get {
                return ((global::System.Boolean)(this["leFilter"]));
            }
            set {
                this["leFilter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean leEnabled {
            get {
                return ((global::System.Boolean)(this["leEnabled"]));
            }
            set {
                this["leEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AppendTab {
            get {
                return ((global::System.Boolean)(this["AppendTab"]));
            }
            set {
                this["AppendTab"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AppendEnter {
            get {
                return ((global::System.Boolean)(this["AppendEnter"]));
            }
            set {
                this["AppendEnter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AppendRight {
            get {
                return ((global::System.Boolean)(this["AppendRight"]));
            }
            set {
                this["AppendRight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean AppendDown {
            get {
                return ((global::System.Boolean)(this["AppendDown"]));
            }
            set {
                this["AppendDown"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public global::System.UInt16 ReportPrecision {
            get {
                return ((global::System.UInt16)(this["ReportPrecision"]));
            }
            set {
                this["ReportPrecision"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public global::System.Boolean syncReadDataMode {
            get {
                return ((global::System.Boolean)(this["syncReadDataMode"]));
            }
            set {
                this["syncReadDataMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public global::System.UInt16 scan_interval {
            get {
                return ((global::System.UInt16)(this["scan_interval"]));
            }
            set {
                this["scan_interval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public global::System.UInt16 scan_window {
            get {
                return ((global::System.UInt16)(this["scan_window"]));
            }
            set {
                this["scan_window"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64")]
        public global::System.Int32 conn_interval_min {
            get {
                return ((global::System.Int32)(this["conn_interval_min"]));
            }
            set {
                this["conn_interval_min"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("96")]
        public global::System.Int32 conn_interval_max {
            get {
                return ((global::System.Int32)(this["conn_interval_max"]));
            }
            set {
                this["conn_interval_max"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public global::System.Int32 timeout {
            get {
                return ((global::System.Int32)(this["timeout"]));
            }
            set {
                this["timeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public global::System.Int32 latency {
            get {
                return ((global::System.Int32)(this["latency"]));
            }
            set {
                this["latency"] = value;
            }
        }
    }
}
