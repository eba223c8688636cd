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
                return ResourceManager.GetString("AlgorithDlg_Title", resourceCulture);
            }
        }
        
        public static string AlignBotton {
            get {
                return ResourceManager.GetString("AlignBotton", resourceCulture);
            }
        }
        
        public static string AlignCenter {
            get {
                return ResourceManager.GetString("AlignCenter", resourceCulture);
            }
        }
        
        public static string AlignLeft {
            get {
                return ResourceManager.GetString("AlignLeft", resourceCulture);
            }
        }
        
        public static string AlignRight {
            get {
                return ResourceManager.GetString("AlignRight", resourceCulture);
            }
        }
        
        public static string AlignTop {
            get {
                return ResourceManager.GetString("AlignTop", resourceCulture);
            }
        }
        
        public static string AllEditor_Name {
            get {
                return ResourceManager.GetString("AllEditor_Name", resourceCulture);
            }
        }
        
        public static string AnchorNotUnique {
            get {
                return ResourceManager.GetString("AnchorNotUnique", resourceCulture);
            }
        }
        
        public static string AngleValidationError {
            get {
                return ResourceManager.GetString("AngleValidationError", resourceCulture);
            }
        }
        
        public static string AppCommands_AccessEngineering_Title {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AccessEngineering_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AccessEngineering_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AccessEngineering_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_AddScriptRef_Title {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AddScriptRef_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AddScriptRef_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AddScriptRef_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_AlarmsConfig_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AlarmsConfig_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AlarmsConfig_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlarmsConfig_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignCenter_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignCenter_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignCenter_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignCenter_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignLeft_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignLeft_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignLeft_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignLeft_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignRight_Title {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignRight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_AlignRight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_AlignRight_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_BackupProject_Title {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_BackupProject_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_BackupProject_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_BackupProject_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_BuildWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_BuildWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_BuildWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_BuildWindow_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_CreateShortcut_Title {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_CreateShortcut_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_CreateShortcut_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_CreateShortcut_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_DataWatcher_Title {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_DataWatcher_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_DataWatcher_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DataWatcher_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_DateTime_Title {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_DateTime_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_DateTime_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DateTime_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverStructure_Title {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverStructure_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverStructure_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DriverStructure_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_Title {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_DriverTagIntegration_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_DriverTagIntegration_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_EditTunneling_Title {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_EditTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_EditTunneling_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_EditTunneling_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_EngineeringNumberOfTags_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringNumberOfTags_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_Label {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_Label", resourceCulture);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_Title {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_EngineeringSecurity_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EngineeringSecurity_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_EventFallThrough_Title {
            get {
                return ResourceManager.GetString("AppCommands_EventFallThrough_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_EventFallThrough_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EventFallThrough_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_EventsHistory_Title {
            get {
                return ResourceManager.GetString("AppCommands_EventsHistory_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_EventsHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_EventsHistory_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Export_Title {
            get {
                return ResourceManager.GetString("AppCommands_Export_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Export_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Export_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Export_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Export_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportAlarm_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportAlarmNotification_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportAlarmNotification_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportHistory_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportLanguage_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportRecipeCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipeCommand_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportTrigger_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTrigger_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTunneling_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_ExportUserFunctionCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportUserFunctionCommand_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_FactExport_Title {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_FactExport_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_FactExport_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_FactExport_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_FactImport_Title {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_FactImport_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_FactImport_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_FactImport_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Find_Title {
            get {
                return ResourceManager.GetString("AppCommands_Find_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Find_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Find_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignCenters_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignLefts_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignRights_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertAlignTops_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBarGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBitmap_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertBrowser_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBrowser_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertCheckBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertComboBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDashboard_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDateTimePicker_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDateTimePicker_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEditBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertEllipse_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupbox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertGroupScreen_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription", resourceCulture);
            }
        }
        
        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle", resourceCulture);
            }
        }
    }
}
