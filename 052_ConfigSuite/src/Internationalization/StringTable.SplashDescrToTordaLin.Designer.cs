namespace ConfigSuite.Internationalization {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    public partial class StringTable {

        /// <summary>
        /// Looks up a localized string similar to Loading services....
        /// </summary>
        public static string SplashDescr_LoadingServices {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingServices", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading suite....
        /// </summary>
        public static string SplashDescr_LoadingSuite {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSuite", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading symbol library....
        /// </summary>
        public static string SplashDescr_LoadingSymbolLibrary {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSymbolLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading system functionalities....
        /// </summary>
        public static string SplashDescr_LoadingSystemFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSystemFunc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading tags editor....
        /// </summary>
        public static string SplashDescr_LoadingTagsEditor {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTagsEditor", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading templates....
        /// </summary>
        public static string SplashDescr_LoadingTemplates {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading tunnellers....
        /// </summary>
        public static string SplashDescr_LoadingTunn {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTunn", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading user functionalities....
        /// </summary>
        public static string SplashDescr_LoadingUserFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingUserFunc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading Vectorial Graphics....
        /// </summary>
        public static string SplashDescr_LoadingVXL {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingVXL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Renaming project....
        /// </summary>
        public static string SplashDescr_RenamingProject {
            get {
                return ResourceManager.GetString("SplashDescr_RenamingProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Engine started.
        /// </summary>
        public static string StartedEngine {
            get {
                return ResourceManager.GetString("StartedEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the engine was already started.
        /// </summary>
        public static string StartedEngineError {
            get {
                return ResourceManager.GetString("StartedEngineError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to "Graphic engine started.
        /// </summary>
        public static string StartedGraphicsEngine {
            get {
                return ResourceManager.GetString("StartedGraphicsEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Starting engine....
        /// </summary>
        public static string StartingEngine {
            get {
                return ResourceManager.GetString("StartingEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to "Starting graphic engine....
        /// </summary>
        public static string StartingGraphicsEngine {
            get {
                return ResourceManager.GetString("StartingGraphicsEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error accessing driver tag list..
        /// </summary>
        public static string StartStopTagSimulation_InvalidTag {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Tag &apos;{0}&apos; is of type &apos;{1}&apos; and therefore cannot be simulated..
        /// </summary>
        public static string StartStopTagSimulation_TagNotSimulation {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_TagNotSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Start-up Service cannot be deleted..
        /// </summary>
        public static string StartupService_CantBeDeleted {
            get {
                return ResourceManager.GetString("StartupService_CantBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The Start-up Service cannot be renamed..
        /// </summary>
        public static string StartupService_CantBeRenamed {
            get {
                return ResourceManager.GetString("StartupService_CantBeRenamed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Invalid suite state..
        /// </summary>
        public static string State_Exception {
            get {
                return ResourceManager.GetString("State_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Active.
        /// </summary>
        public static string StatusOfRedundancy_Active {
            get {
                return ResourceManager.GetString("StatusOfRedundancy_Active", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to StandBy.
        /// </summary>
        public static string StatusOfRedundancy_StandBy {
            get {
                return ResourceManager.GetString("StatusOfRedundancy_StandBy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Stopped.
        /// </summary>
        public static string StatusOfRedundancy_Stopped {
            get {
                return ResourceManager.GetString("StatusOfRedundancy_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Waiting.
        /// </summary>
        public static string StatusOfRedundancy_Waiting {
            get {
                return ResourceManager.GetString("StatusOfRedundancy_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Are you sure you want to stop redundancy manager?.
        /// </summary>
        public static string StopConfirmation {
            get {
                return ResourceManager.GetString("StopConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Engine stopped.
        /// </summary>
        public static string StoppedEngine {
            get {
                return ResourceManager.GetString("StoppedEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to "Graphic engine stopped.
        /// </summary>
        public static string StoppedGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppedGraphicsEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Stopping engine....
        /// </summary>
        public static string StoppingEngine {
            get {
                return ResourceManager.GetString("StoppingEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to "Stopping graphic engine....
        /// </summary>
        public static string StoppingGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppingGraphicsEngine", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Stop Redundancy.
        /// </summary>
        public static string StopRedundancy {
            get {
                return ResourceManager.GetString("StopRedundancy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to String can not be null or empty..
        /// </summary>
        public static string StringValidationRules_EmptyorNullString {
            get {
                return ResourceManager.GetString("StringValidationRules_EmptyorNullString", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The string &apos;{0}&apos; is not supported..
        /// </summary>
        public static string StringValidationRules_InvalidString {
            get {
                return ResourceManager.GetString("StringValidationRules_InvalidString", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Can&apos;t rename the document &apos;{0}&apos;..
        /// </summary>
        public static string StudioTreeNode_NodeName_ErroOnRename {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_ErroOnRename", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Invalid character found on string &apos;{0}&apos; at position {1} (&apos;{2}&apos;)..
        /// </summary>
        public static string StudioTreeNode_NodeName_InvalidChar {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidChar", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Can not accept the name &apos;{0}&apos;. This is a reserved name..
        /// </summary>
        public static string StudioTreeNode_NodeName_InvalidName {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Collapse all.
        /// </summary>
        public static string StudioTreeView_CollapseAll {
            get {
                return ResourceManager.GetString("StudioTreeView_CollapseAll", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Delete confirmation.
        /// </summary>
        public static string StudioTreeView_Delete_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to You can&apos;t delete this document this document.\n&apos;{0}&apos; is still configured..
        /// </summary>
        public static string StudioTreeView_Delete_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Are you sure you want to delete this document?\n&apos;{0}&apos;.
        /// </summary>
        public static string StudioTreeView_Delete_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Device.
        /// </summary>
        public static string StudioTreeView_Device {
            get {
                return ResourceManager.GetString("StudioTreeView_Device", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Delete.
        /// </summary>
        public static string StudioTreeView_DocumentMenu_Delete {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Open.
        /// </summary>
        public static string StudioTreeView_DocumentMenu_Open {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Open", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Protect with password....
        /// </summary>
        public static string StudioTreeView_DocumentMenu_ProtectWithPassword_Header {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_ProtectWithPassword_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to This document will be password protected when the system start.
        /// </summary>
        public static string StudioTreeView_DocumentMenu_ProtectWithPassword_ToolTip {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_ProtectWithPassword_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Remove password....
        /// </summary>
        public static string StudioTreeView_DocumentMenu_RemovePassword_Header {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_RemovePassword_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to This document will not be password protected on the next system started.
        /// </summary>
        public static string StudioTreeView_DocumentMenu_RemovePassword_Tooltip {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_RemovePassword_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Rename.
        /// </summary>
        public static string StudioTreeView_DocumentMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Rename", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New device.
        /// </summary>
        public static string StudioTreeView_Driver_NewDevice {
            get {
                return ResourceManager.GetString("StudioTreeView_Driver_NewDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New driver.
        /// </summary>
        public static string StudioTreeView_Driver_NewDriver {
            get {
                return ResourceManager.GetString("StudioTreeView_Driver_NewDriver", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Open device.
        /// </summary>
        public static string StudioTreeView_Driver_OpenDevice {
            get {
                return ResourceManager.GetString("StudioTreeView_Driver_OpenDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Expand all.
        /// </summary>
        public static string StudioTreeView_ExpandAll {
            get {
                return ResourceManager.GetString("StudioTreeView_ExpandAll", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New document.
        /// </summary>
        public static string StudioTreeView_FolderMenu_NewDocument {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New folder.
        /// </summary>
        public static string StudioTreeView_FolderMenu_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Open images.
        /// </summary>
        public static string StudioTreeView_FolderMenu_OpenImages {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenImages", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Open language.
        /// </summary>
        public static string StudioTreeView_FolderMenu_OpenLanguage {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Open symbol library.
        /// </summary>
        public static string StudioTreeView_FolderMenu_OpenSymbolLibrary {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenSymbolLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Remove folder.
        /// </summary>
        public static string StudioTreeView_FolderMenu_Remove {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Rename.
        /// </summary>
        public static string StudioTreeView_FolderMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Rename", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New driver.
        /// </summary>
        public static string StudioTreeView_Insert_New_Driver {
            get {
                return ResourceManager.GetString("StudioTreeView_Insert_New_Driver", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to New folder.
        /// </summary>
        public static string StudioTreeView_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed to create folder.
        /// </summary>
        public static string StudioTreeView_NewFolder_Error {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Fail.
        /// </summary>
        public static string StudioTreeView_NewFolder_Fail {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The folders hierarchy is too deep. Try to insert the new folder higher into the tree..
        /// </summary>
        public static string StudioTreeView_NewFolder_PathTooLong {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_PathTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Remove folder.
        /// </summary>
        public static string StudioTreeView_RemoveFolder_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to This folder can&apos;t be removed because it is not empty: some document is using it or contains not empty directories ..
        /// </summary>
        public static string StudioTreeView_RemoveFolder_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Are you sure you that you want to remove this folder?.
        /// </summary>
        public static string StudioTreeView_RemoveFolder_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Failed to subscribe the tagID &apos;{0}&apos;..
        /// </summary>
        public static string Subscribe_ErrorMsg {
            get {
                return ResourceManager.GetString("Subscribe_ErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Subscriptions problem..
        /// </summary>
        public static string Subscription_Exception {
            get {
                return ResourceManager.GetString("Subscription_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Success.
        /// </summary>
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sucess.
        /// </summary>
        public static string Sucess {
            get {
                return ResourceManager.GetString("Sucess", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The application is already opened. Close it before attempting to start it again..
        /// </summary>
        public static string SuiteAlreadyRunning {
            get {
                return ResourceManager.GetString("SuiteAlreadyRunning", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to ConfigSuite TunnelerSV.
        /// </summary>
        public static string SuiteSplash_ProductName {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to TunnelerSV v.
        /// </summary>
        public static string SuiteSplash_ProductVersion {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tag &apos;{0}&apos; is already appended to the document &apos;{1}&apos;..
        /// </summary>
        public static string SVAlarm_AppendTags_AlreadyConfiguredAnotherDoc {
            get {
                return ResourceManager.GetString("SVAlarm_AppendTags_AlreadyConfiguredAnotherDoc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed to save alarms on CSV file. CSV file already opened. Close it and try again..
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Exception {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Acknowledging.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_AckDateTime {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_AckDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Type.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_AlarmType {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_AlarmType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Priority.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_Priority {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Returning.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_ReturnDateTime {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_ReturnDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Last Alarm.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_StartDateTime {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_StartDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to State.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_State {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_State", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Tag.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_Tag {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Value.
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_Header_TagValue {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_Header_TagValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: cannot export alarms to CSV file. Invalid parameter &apos;{0}&apos; as path to save the file..
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_InvalidParam_Empty {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_InvalidParam_Empty", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Failed: cannot export alarms to CSV file. Invalid file name &apos;{0}&apos;. Only &apos;csv&apos; file extension is accepted ..
        /// </summary>
        public static string SVAlarm_ExportAlarmsToCsv_InvalidParam_WrongExtension {
            get {
                return ResourceManager.GetString("SVAlarm_ExportAlarmsToCsv_InvalidParam_WrongExtension", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: couldn&apos;t find tag &apos;{0}&apos; in alarm &apos;{1}&apos;..
        /// </summary>
        public static string SVAlarm_UpdateTags_InvalidTag {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed to update tags on alarm &apos;{0}&apos;. Found desync on type of tag &apos;{1}&apos;..
        /// </summary>
        public static string SVAlarm_UpdateTags_InvalidTagType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTagType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: alarm &apos;{0}&apos; isn&apos;t a valid alarm..
        /// </summary>
        public static string SVAlarm_UpdateTags_InvalidType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully created new alarms document &apos;{0}&apos;. Number of variables {1}..
        /// </summary>
        public static string SVAlarms_Create_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Create_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: alarms document &apos;{0}&apos; already exists in the SVsvr database..
        /// </summary>
        public static string SVAlarms_Create_DocumentExits {
            get {
                return ResourceManager.GetString("SVAlarms_Create_DocumentExits", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully removed alarms document &apos;{0}&apos;..
        /// </summary>
        public static string SVAlarms_Delete_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Delete_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: document &apos;{0}&apos; was not found in SVsvr database..
        /// </summary>
        public static string SVAlarms_DocumentNotFound {
            get {
                return ResourceManager.GetString("SVAlarms_DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occurred when accessing database..
        /// </summary>
        public static string SVAlarms_Exception {
            get {
                return ResourceManager.GetString("SVAlarms_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occurred when accessing database. Parameter &apos;{0}&apos; not set..
        /// </summary>
        public static string SVAlarms_InvalidParameter {
            get {
                return ResourceManager.GetString("SVAlarms_InvalidParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The operator &quot;{0}&quot; stopped the application..
        /// </summary>
        public static string SVApplication_StopApp_Message {
            get {
                return ResourceManager.GetString("SVApplication_StopApp_Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to An exception occurred while trying to playing sound..
        /// </summary>
        public static string SVApplications_Beep_Exception {
            get {
                return ResourceManager.GetString("SVApplications_Beep_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Frequency out of range. Needs to be between 37 and 32,767 Hz..
        /// </summary>
        public static string SVApplications_Beep_InvalidDuration {
            get {
                return ResourceManager.GetString("SVApplications_Beep_InvalidDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sounding system beep frequency out of range. Needs to be between 37 and 32,767 Hz..
        /// </summary>
        public static string SVApplications_Beep_InvalidFrequency {
            get {
                return ResourceManager.GetString("SVApplications_Beep_InvalidFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to This platform doesn&apos;t support sounding Windows console beeper, which was itself implemented through unsupported CMOS speaker..
        /// </summary>
        public static string SVApplications_Beep_InvalidPlatform {
            get {
                return ResourceManager.GetString("SVApplications_Beep_InvalidPlatform", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the translation dictionary is still empty. Please, verify language files configured in runtime language switching block and try again..
        /// </summary>
        public static string SVApplications_GetTranslation_EmptyDictionary {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_EmptyDictionary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the source and target language document &apos;{0}&apos; and &apos;{1}&apos; was not found in your project. Check the &apos;Translation&apos; block and try again..
        /// </summary>
        public static string SVApplications_GetTranslation_LanguageDocumentNotFound {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_LanguageDocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the source or target language &apos;{0}&apos; was not found on your project. Please paste this language configured on translation block..
        /// </summary>
        public static string SVApplications_GetTranslation_LanguageNotFound {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_LanguageNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the source language is empty..
        /// </summary>
        public static string SVApplications_GetTranslation_SourceLanguageEmpty {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_SourceLanguageEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the target language is empty..
        /// </summary>
        public static string SVApplications_GetTranslation_TargetLanguageEmpty {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_TargetLanguageEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: text input is empty..
        /// </summary>
        public static string SVApplications_GetTranslation_TextInputEmpty {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_TextInputEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: translation for this string was not found on &apos;{0}&apos; document. Please, check the translations and try again..
        /// </summary>
        public static string SVApplications_GetTranslation_TranslationNotFound {
            get {
                return ResourceManager.GetString("SVApplications_GetTranslation_TranslationNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: one or more of the attachments could not be found. Check the valid paths or file names and try again..
        /// </summary>
        public static string SVApplications_SendEmail_AttachmentNotFound {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_AttachmentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the total size of all attachments exceeds the limit of 25 MB..
        /// </summary>
        public static string SVApplications_SendEmail_AttachmentsSizeLimit {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_AttachmentsSizeLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the e-mail alias has no sender address configured. Check the configuration..
        /// </summary>
        public static string SVApplications_SendEmail_InvalidFromEmail {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_InvalidFromEmail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no SMTP host is configured for the sender &apos;{0}&apos;. Check the configuration..
        /// </summary>
        public static string SVApplications_SendEmail_InvalidHost {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_InvalidHost", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: check the configuration, the email parameters may be invalid..
        /// </summary>
        public static string SVApplications_SendEmail_InvalidParam {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_InvalidParam", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the SMTP port configured for the sender &apos;{0}&apos; is not a valid number. Check the configuration..
        /// </summary>
        public static string SVApplications_SendEmail_InvalidPort {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_InvalidPort", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: there&apos;s no e-mail address configured. Check the configuration..
        /// </summary>
        public static string SVApplications_SendEmail_NoEmail {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_NoEmail", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no password is configured for the sender &apos;{0}&apos;. Check the configuration..
        /// </summary>
        public static string SVApplications_SendEmail_NoPassword {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_NoPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an unexpected error was thrown..
        /// </summary>
        public static string SVApplications_SendEmail_UnexpectedException {
            get {
                return ResourceManager.GetString("SVApplications_SendEmail_UnexpectedException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the tag &apos;{0}&apos; was already appended..
        /// </summary>
        public static string SVApplications_SendEmailAsync_InvalidTag {
            get {
                return ResourceManager.GetString("SVApplications_SendEmailAsync_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: unable to proceed with the change if the new language is not supported by the current window/panel. Please, check the XAML files..
        /// </summary>
        public static string SVApplications_SetLanguage_RuntimeError {
            get {
                return ResourceManager.GetString("SVApplications_SetLanguage_RuntimeError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Alias.
        /// </summary>
        public static string SVApplications_SendWhatsApp_Alias {
            get {
                return ResourceManager.GetString("SVApplications_SendWhatsApp_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occurred when try to send the message..
        /// </summary>
        public static string SVApplications_SendWhatsApp_Exception {
            get {
                return ResourceManager.GetString("SVApplications_SendWhatsApp_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: invalid parameter was set. Please check the phone number and text..
        /// </summary>
        public static string SVApplications_SendWhatsApp_InvalidParam {
            get {
                return ResourceManager.GetString("SVApplications_SendWhatsApp_InvalidParam", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The phone number &apos;{0}&apos; could not be found..
        /// </summary>
        public static string SVApplications_SendWhatsApp_InvalidPhoneNumber {
            get {
                return ResourceManager.GetString("SVApplications_SendWhatsApp_InvalidPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to An unknown/unexpected error has occurred..
        /// </summary>
        public static string SVApplications_UnexpectedError {
            get {
                return ResourceManager.GetString("SVApplications_UnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully appended {0} tags to document &apos;{1}&apos;..
        /// </summary>
        public static string SVDatabase_AppendTagsToDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDatabase_AppendTagsToDatabase_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no document &apos;{0}&apos; was found in the database..
        /// </summary>
        public static string SVDatabase_AppendTagsToDatabase_NoDocument {
            get {
                return ResourceManager.GetString("SVDatabase_AppendTagsToDatabase_NoDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: one or more of the tags in the array were not configured in the IOserverTables..
        /// </summary>
        public static string SVDatabase_AppendTagsToDatabase_NoTag {
            get {
                return ResourceManager.GetString("SVDatabase_AppendTagsToDatabase_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no tag were added to the document &apos;{0}&apos;..
        /// </summary>
        public static string SVDatabase_AppendTagsToDatabase_NoTagsAdded {
            get {
                return ResourceManager.GetString("SVDatabase_AppendTagsToDatabase_NoTagsAdded", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tag ID &apos;{0}&apos; already appended to document &apos;{1}&apos;..
        /// </summary>
        public static string SVDatabase_AppendTagsToDatabase_TagInUse {
            get {
                return ResourceManager.GetString("SVDatabase_AppendTagsToDatabase_TagInUse", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tags document name cannot be a integer..
        /// </summary>
        public static string SVDatabase_CreateDatabase_CantCreateWithInteger {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_CantCreateWithInteger", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Invalid input/inputs. Table&apos;s name &apos;{0}&apos; contains a reserved word. Input other name for the table..
        /// </summary>
        public static string SVDatabase_CreateDatabase_CantCreateWithReservedWord {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_CantCreateWithReservedWord", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully created new SVTable document &apos;{0}&apos;..
        /// </summary>
        public static string SVDatabase_CreateDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: Tags document name &apos;{0}&apos; is not a valid input..
        /// </summary>
        public static string SVDatabase_CreateDatabase_InvalidName {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_InvalidName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tags document name cannot be null or empty..
        /// </summary>
        public static string SVDatabase_CreateDatabase_NameNullOrEmpty {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_NameNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: the tags document from tunneler main window doesn&apos;t set as template document. Verify the configuration and try again..
        /// </summary>
        public static string SVDatabase_CreateDatabase_WrongAction {
            get {
                return ResourceManager.GetString("SVDatabase_CreateDatabase_WrongAction", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully created a new SVTable &apos;{0}&apos; in document &apos;{1}&apos;..
        /// </summary>
        public static string SVDatabase_CreateTableQuery_Debug {
            get {
                return ResourceManager.GetString("SVDatabase_CreateTableQuery_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: one or more of the input params were not set..
        /// </summary>
        public static string SVDatabase_CreateTableQuery_EmptyParam {
            get {
                return ResourceManager.GetString("SVDatabase_CreateTableQuery_EmptyParam", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Can&apos;t save Tag &apos;ID&apos; {0} in table &apos;{1}&apos; because it is not assigned to any blocks..
        /// </summary>
        public static string SVDatabase_CreateTableQuery_NoChannel {
            get {
                return ResourceManager.GetString("SVDatabase_CreateTableQuery_NoChannel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no document &apos;{0}&apos; was found in the database..
        /// </summary>
        public static string SVDatabase_CreateTableQuery_NoDocument {
            get {
                return ResourceManager.GetString("SVDatabase_CreateTableQuery_NoDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error accessing document &apos;{0}&apos;..
        /// </summary>
        public static string SVDatabase_EmptyDocName {
            get {
                return ResourceManager.GetString("SVDatabase_EmptyDocName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Can&apos;t saved SVTable &apos;{0}&apos; with Tag &apos;ID&apos;: {1} because it is already used in table &apos;{2}&apos;..
        /// </summary>
        public static string SVDatabase_Error_CantCreateWithScreenTagId {
            get {
                return ResourceManager.GetString("SVDatabase_Error_CantCreateWithScreenTagId", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Can&apos;t save Tag &apos;ID&apos; {0} in table &apos;{1}&apos;because it is already used in block &apos;{2}&apos;..
        /// </summary>
        public static string SVDatabase_Error_CantCreateWithTagId {
            get {
                return ResourceManager.GetString("SVDatabase_Error_CantCreateWithTagId", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database..
        /// </summary>
        public static string SVDatabase_Exception {
            get {
                return ResourceManager.GetString("SVDatabase_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database. Parameter &apos;{0}&apos; not set..
        /// </summary>
        public static string SVDatabase_InvalidParameter {
            get {
                return ResourceManager.GetString("SVDatabase_InvalidParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Successfully removed {0} tags from document &apos;{1}&apos;..
        /// </summary>
        public static string SVDatabase_RemoveTagsFromDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDatabase_RemoveTagsFromDatabase_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no document &apos;{0}&apos; was found in the database..
        /// </summary>
        public static string SVDatabase_RemoveTagsFromDatabase_NoDocument {
            get {
                return ResourceManager.GetString("SVDatabase_RemoveTagsFromDatabase_NoDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: One or more of the tags in the array were not configured in the tag table..
        /// </summary>
        public static string SVDatabase_RemoveTagsFromDatabase_NoTag {
            get {
                return ResourceManager.GetString("SVDatabase_RemoveTagsFromDatabase_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no tag were removed from document &apos;{0}&apos;..
        /// </summary>
        public static string SVDatabase_RemoveTagsFromDatabase_NoTagsRemoved {
            get {
                return ResourceManager.GetString("SVDatabase_RemoveTagsFromDatabase_NoTagsRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tag ID &apos;{0}&apos; isn&apos;t configured in document &apos;{1}&apos;..
        /// </summary>
        public static string SVDatabase_RemoveTagsFromDatabase_TagNotConfig {
            get {
                return ResourceManager.GetString("SVDatabase_RemoveTagsFromDatabase_TagNotConfig", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Succesfully appended {0} tags to driver &apos;{1}&apos;..
        /// </summary>
        public static string TordaLin_AppendTags_Debug {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; does not have configuration of tags.
        /// </summary>
        public static string TordaLin_AppendTags_InvalidFunctionality {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_InvalidFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no driver with the name &apos;{0}&apos; was found in the database..
        /// </summary>
        public static string TordaLin_AppendTags_NoDocument {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_NoDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tag ID &apos;{0}&apos; does not exists in IOServer&apos;s database..
        /// </summary>
        public static string TordaLin_AppendTags_NoTag {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: no tag was added to the driver &apos;{0}&apos;..
        /// </summary>
        public static string TordaLin_AppendTags_NoTagsAdded {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_NoTagsAdded", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: COM properties of driver &apos;{0}&apos; type &apos;{1}&apos; is null..
        /// </summary>
        public static string TordaLin_AppendTags_NullCommProperties {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_NullCommProperties", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: tag ID &apos;{0}&apos; already appended to driver &apos;{1}&apos;..
        /// </summary>
        public static string TordaLin_AppendTags_TagInUse {
            get {
                return ResourceManager.GetString("TordaLin_AppendTags_TagInUse", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Succesfully created driver &apos;{0}&apos; in database with {1} tags..
        /// </summary>
        public static string TordaLin_Create_Debug {
            get {
                return ResourceManager.GetString("TordaLin_Create_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; already exits in database..
        /// </summary>
        public static string TordaLin_Create_DocumentExits {
            get {
                return ResourceManager.GetString("TordaLin_Create_DocumentExits", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver name &apos;{0}&apos; is invalid or already exists on SVOpc database..
        /// </summary>
        public static string TordaLin_Create_InvalidDocumentName {
            get {
                return ResourceManager.GetString("TordaLin_Create_InvalidDocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; has config of tags..
        /// </summary>
        public static string TordaLin_Create_InvalidFunctionality {
            get {
                return ResourceManager.GetString("TordaLin_Create_InvalidFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Succesfully deleted driver &apos;{0}&apos; from configuration document..
        /// </summary>
        public static string TordaLin_Delete_Debug {
            get {
                return ResourceManager.GetString("TordaLin_Delete_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; has config of tags..
        /// </summary>
        public static string TordaLin_Delete_InvalidFunctionality {
            get {
                return ResourceManager.GetString("TordaLin_Delete_InvalidFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: Driver document &apos;{0}&apos; was not found..
        /// </summary>
        public static string TordaLin_DocumentNotFound {
            get {
                return ResourceManager.GetString("TordaLin_DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: Could not add tag ID &apos;{0}&apos; to driver &apos;{2}&apos;. It&apos;s already associated with variable &apos;{1}&apos;..
        /// </summary>
        public static string TordaLin_ErrorAppendTag {
            get {
                return ResourceManager.GetString("TordaLin_ErrorAppendTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database..
        /// </summary>
        public static string TordaLin_Exception {
            get {
                return ResourceManager.GetString("TordaLin_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Succesfully got the list o {0} tags from driver &apos;{1}&apos;..
        /// </summary>
        public static string TordaLin_GetDriverTagList_Debug {
            get {
                return ResourceManager.GetString("TordaLin_GetDriverTagList_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; does not have configuration of tags.
        /// </summary>
        public static string TordaLin_GetDriverTagList_InvalidFunctionality {
            get {
                return ResourceManager.GetString("TordaLin_GetDriverTagList_InvalidFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Succesfully got header from driver &apos;{0}&apos;..
        /// </summary>
        public static string TordaLin_GetHeader_Debug {
            get {
                return ResourceManager.GetString("TordaLin_GetHeader_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: driver &apos;{0}&apos; does not have configuration of tags.
        /// </summary>
        public static string TordaLin_GetHeader_InvalidFunctionality {
            get {
                return ResourceManager.GetString("TordaLin_GetHeader_InvalidFunctionality", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database. Parameter &apos;{0}&apos; not set..
        /// </summary>
        public static string TordaLin_InvalidParameter {
            get {
                return ResourceManager.GetString("TordaLin_InvalidParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database. Parameter &apos;{0}&apos; for data type &apos;{1}&apos; is invalid..
        /// </summary>
        public static string TordaLin_InvalidProperty {
            get {
                return ResourceManager.GetString("TordaLin_InvalidProperty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database. Parameter &apos;{0}&apos; has invalid value type associated..
        /// </summary>
        public static string TordaLin_InvalidType {
            get {
                return ResourceManager.GetString("TordaLin_InvalidType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Failed: an error occured when accessing database. Parameter &apos;{0}&apos; doesn&apos;t match it&apos;s value type..
        /// </summary>
        public static string TordaLin_MissingProperty {
            get {
                return ResourceManager.GetString("TordaLin_MissingProperty", resourceCulture);
            }
        }
    }
}
