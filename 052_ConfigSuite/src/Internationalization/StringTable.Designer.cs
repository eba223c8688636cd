namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen oppure Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    public partial class StringTable {
        
        public static string AlgorithDlg_Title {
            get {
                return ResourceManager.GetString("AlgorithDlg_Title", eD54ywBtt6v);
            }
        }
        
        public static string AlignBotton {
            get {
                return ResourceManager.GetString("AlignBotton", eD54ywBtt6v);
            }
        }
        
        public static string AlignCenter {
            get {
                return ResourceManager.GetString("AlignCenter", eD54ywBtt6v);
            }
        }
        
        public static string AlignLeft {
            get {
                return ResourceManager.GetString("AlignLeft", eD54ywBtt6v);
            }
        }
        
        public static string AlignRight {
            get {
                return ResourceManager.GetString("AlignRight", eD54ywBtt6v);
            }
        }
        
        public static string AlignTop {
            get {
                return ResourceManager.GetString("AlignTop", eD54ywBtt6v);
            }
        }
        
        public static string AllEditor_Name {
            get {
                return ResourceManager.GetString("AllEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string AnchorNotUnique {
            get {
                return ResourceManager.GetString("AnchorNotUnique", eD54ywBtt6v);
            }
        }
        
        public static string AngleValidationError {
            get {
                return ResourceManager.GetString("AngleValidationError", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AccessEngineering_Title {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AccessEngineering_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AccessEngineering_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AddScriptRef_Title {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AddScriptRef_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AddScriptRef_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlarmsConfig_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlarmsConfig_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlarmsConfig_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignCenter_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignCenter_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignCenter_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignLeft_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignLeft_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignLeft_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignRight_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignRight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_AlignRight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BackupProject_Title {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BackupProject_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BackupProject_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BuildWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BuildWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_BuildWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_CreateShortcut_Title {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_CreateShortcut_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_CreateShortcut_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DataWatcher_Title {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DataWatcher_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DataWatcher_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DateTime_Title {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DateTime_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DateTime_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverStructure_Title {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverStructure_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverStructure_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_Title {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EditTunneling_Title {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EditTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EditTunneling_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EngineeringNumberOfTags_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringNumberOfTags_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_Label {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_Label", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_Title {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EventFallThrough_Title {
            get {
                return ResourceManager.GetString("AppCommands_EventFallThrough_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EventFallThrough_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EventFallThrough_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EventsHistory_Title {
            get {
                return ResourceManager.GetString("AppCommands_EventsHistory_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_EventsHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EventsHistory_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Export_Title {
            get {
                return ResourceManager.GetString("AppCommands_Export_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Export_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Export_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Export_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Export_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportAlarm_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportAlarmNotification_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportAlarmNotification_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportHistory_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportLanguage_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportRecipeCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipeCommand_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportTrigger_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTrigger_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTunneling_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ExportUserFunctionCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportUserFunctionCommand_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactExport_Title {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactExport_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactExport_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactImport_Title {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactImport_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_FactImport_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Find_Title {
            get {
                return ResourceManager.GetString("AppCommands_Find_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Find_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Find_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
    }
}
