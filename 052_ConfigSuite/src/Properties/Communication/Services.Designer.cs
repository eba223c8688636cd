namespace ConfigSuite.Properties.Communication {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    internal sealed class Services : global::System.Configuration.ApplicationSettingsBase {
        
        private static Services defaultInstance = ((Services)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Services())));

        public static Services Default => defaultInstance;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8901/Message")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string messageServiceURL => ((string)(this["messageServiceURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Run")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RunServiceURL => ((string)(this["RunServiceURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/Message")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string messageServiceNamedPipeURL => ((string)(this["messageServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Run")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RunServiceNamedPipeURL => ((string)(this["RunServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/File")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string FileServiceHttpURL => ((string)(this["FileServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/File")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string FileServiceNamedPipeURL => ((string)(this["FileServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Helpers")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string helpersServiceHttpURL => ((string)(this["helpersServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Helpers")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string helpersServiceNamedPipeURL => ((string)(this["helpersServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Tags")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string tagsServiceHttpURL => ((string)(this["tagsServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Tags")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string tagsServiceNamedPipeURL => ((string)(this["tagsServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/AlarmEvent")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlarmEventServiceHttpURL => ((string)(this["AlarmEventServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/AlarmEvent")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlarmEventServiceNamedPipeURL => ((string)(this["AlarmEventServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Recipe")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RecipeServiceHttpURL => ((string)(this["RecipeServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Recipe")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RecipeServiceNamedPipeURL => ((string)(this["RecipeServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/History")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HistoryServiceHttpURL => ((string)(this["HistoryServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/History")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HistoryServiceNamedPipeURL => ((string)(this["HistoryServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Tunneling")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TunnelingServiceHttpURL => ((string)(this["TunnelingServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Tunneling")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TunnelingServiceNamedPipeURL => ((string)(this["TunnelingServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Engine")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string EngineServiceHttpURL => ((string)(this["EngineServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Engine")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string EngineServiceNamedPipeURL => ((string)(this["EngineServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Logger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LoggerServiceHttpURL => ((string)(this["LoggerServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Logger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LoggerServiceNamedPipeURL => ((string)(this["LoggerServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Trigger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TriggerServiceHttpUrl => ((string)(this["TriggerServiceHttpUrl"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Trigger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TriggerServiceNamedPipeURL => ((string)(this["TriggerServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.tcp://{0}:{1}/{2}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string NetTCPServiceNameTemplate => ((string)(this["NetTCPServiceNameTemplate"]));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Trigger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TriggerSeviceName => ((string)(this["TriggerSeviceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Message")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MessageServiceName => ((string)(this["MessageServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Engine")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string EngineServiceName => ((string)(this["EngineServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Logger")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LoggerServiceName => ((string)(this["LoggerServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Tunneling")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TunnelingServiceName => ((string)(this["TunnelingServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/History")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HistoryServiceName => ((string)(this["HistoryServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Recipe")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RecipeServiceName => ((string)(this["RecipeServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/AlarmEvent")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlarmEventServiceName => ((string)(this["AlarmEventServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Tags")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TagServiceName => ((string)(this["TagServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Helpers")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HelperServiceName => ((string)(this["HelperServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/File")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string FileServiceName => ((string)(this["FileServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Run")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RunServiceName => ((string)(this["RunServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Reports")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ReportsServiceHttpURL => ((string)(this["ReportsServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Reports")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ReportsServiceNamedPipeURL => ((string)(this["ReportsServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Reports")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ReportsServiceName => ((string)(this["ReportsServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Reports/IReportsService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ReportsServiceEndpointName => ((string)(this["ReportsServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Run/IRunService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RunServiceEndpointName => ((string)(this["RunServiceEndpointName"]));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/File/IFileService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string FileServiceEndpointName => ((string)(this["FileServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Helpers/IHelpersService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HelperServiceEndpointName => ((string)(this["HelperServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Tags/ITagService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TagServiceEndpointName => ((string)(this["TagServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/AlarmEvent/IAlarmEventService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AlarmEventServiceEndpointName => ((string)(this["AlarmEventServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Recipe/IRecipeService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RecipeServiceEndpointName => ((string)(this["RecipeServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/History/IHistoryService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string HistoryServiceEndpointName => ((string)(this["HistoryServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Tunneling/ITunnelingService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TunnelingServiceEndpointName => ((string)(this["TunnelingServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Logger/ILoggerService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string LoggerServiceEndpointName => ((string)(this["LoggerServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Engine/IEngineService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string EngineServiceEndpointName => ((string)(this["EngineServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Trigger/ITriggerService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TriggerSeviceEndpointName => ((string)(this["TriggerSeviceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8080/WPFSCADA/WebTagsService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string WebTagsServiceHttpURL => ((string)(this["WebTagsServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/PHIBROptimus")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PHIBROptimusServiceHttpURL => ((string)(this["PHIBROptimusServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/PHIBROptimus")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PHIBROptimusServiceNamedPipeURL => ((string)(this["PHIBROptimusServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/PHIBROptimus")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PHIBROptimusServiceName => ((string)(this["PHIBROptimusServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/PHIBROptimus/IPHIBROptimusService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string PHIBROptimusServiceEndpointName => ((string)(this["PHIBROptimusServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Security/ISecurityService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SecurityServiceEndpointName => ((string)(this["SecurityServiceEndpointName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8000/WPFSCADA/Security")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SecurityServiceHttpURL => ((string)(this["SecurityServiceHttpURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/Security")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SecurityServiceName => ((string)(this["SecurityServiceName"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/WPFSCADA/Security")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SecurityServiceNamedPipeURL => ((string)(this["SecurityServiceNamedPipeURL"]));
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WPFSCADA/MasterListenerService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MasterListenerServiceName => ((string)(this["MasterListenerServiceName"]));
    }
}
