namespace ConfigSuite.Properties.Communication {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.6.0.0")]
    public sealed class Mutex : global::System.Configuration.ApplicationSettingsBase {
        
        private static Mutex defaultInstance = ((Mutex)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Mutex())));

        public static Mutex Default => defaultInstance;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Global\\{A1F59993-3B36-4101-A170-7E1E930626BA}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string runningMutex => ((string)(this["runningMutex"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Global\\{FC2D50D3-44E9-4a94-B84A-C32AD9FD2154}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string singleInstanceMutex => ((string)(this["singleInstanceMutex"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Global\\{F0BC6D67-9B35-4348-99B5-CBEDB04D1A96}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SuiteMutex => ((string)(this["SuiteMutex"]));
    }
}
