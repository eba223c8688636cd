namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringTable_pt_BR {
        
        public static string SecurityHandler_LogoffLog {
            get {
                return ResourceManager.GetString("SecurityHandler_LogoffLog", resourceCulture);
            }
        }
        
        public static string SecurityHandler_Repeated {
            get {
                return ResourceManager.GetString("SecurityHandler_Repeated", resourceCulture);
            }
        }
        
        public static string No_Permission_To_Open_Graphics {
            get {
                return ResourceManager.GetString("No_Permission_To_Open_Graphics", resourceCulture);
            }
        }
        
        public static string SecurityHandler_UserRemoved {
            get {
                return ResourceManager.GetString("SecurityHandler_UserRemoved", resourceCulture);
            }
        }
        
        public static string SecuritySettings {
            get {
                return ResourceManager.GetString("SecuritySettings", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Days {
            get {
                return ResourceManager.GetString("SecuritySettings_Days", resourceCulture);
            }
        }
        
        public static string SecuritySettings_DoNotRepeatPassword {
            get {
                return ResourceManager.GetString("SecuritySettings_DoNotRepeatPassword", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Enabled {
            get {
                return ResourceManager.GetString("SecuritySettings_Enabled", resourceCulture);
            }
        }
        
        public static string SecuritySettings_ExpirationPeriod {
            get {
                return ResourceManager.GetString("SecuritySettings_ExpirationPeriod", resourceCulture);
            }
        }
        
        public static string SecuritySettings_FailedAttempts {
            get {
                return ResourceManager.GetString("SecuritySettings_FailedAttempts", resourceCulture);
            }
        }
        
        public static string SecuritySettings_FirstLoginChangePassword {
            get {
                return ResourceManager.GetString("SecuritySettings_FirstLoginChangePassword", resourceCulture);
            }
        }
        
        public static string SecuritySettings_LoginBlockedFor {
            get {
                return ResourceManager.GetString("SecuritySettings_LoginBlockedFor", resourceCulture);
            }
        }
        
        public static string SecuritySettings_LogoffAfter {
            get {
                return ResourceManager.GetString("SecuritySettings_LogoffAfter", resourceCulture);
            }
        }
        
        public static string SecuritySettings_LowerCase {
            get {
                return ResourceManager.GetString("SecuritySettings_LowerCase", resourceCulture);
            }
        }
        
        public static string SecuritySettings_MinimunLength {
            get {
                return ResourceManager.GetString("SecuritySettings_MinimunLength", resourceCulture);
            }
        }
        
        public static string SecuritySettings_MinutesAfter {
            get {
                return ResourceManager.GetString("SecuritySettings_MinutesAfter", resourceCulture);
            }
        }
        
        public static string SecuritySettings_MinutesIdle {
            get {
                return ResourceManager.GetString("SecuritySettings_MinutesIdle", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Numbers {
            get {
                return ResourceManager.GetString("SecuritySettings_Numbers", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Password {
            get {
                return ResourceManager.GetString("SecuritySettings_Password", resourceCulture);
            }
        }
        
        public static string SecuritySettings_SpecialCharacters {
            get {
                return ResourceManager.GetString("SecuritySettings_SpecialCharacters", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Times {
            get {
                return ResourceManager.GetString("SecuritySettings_Times", resourceCulture);
            }
        }
        
        public static string SecuritySettings_UpperCase {
            get {
                return ResourceManager.GetString("SecuritySettings_UpperCase", resourceCulture);
            }
        }
        
        public static string SecuritySettings_Viewer {
            get {
                return ResourceManager.GetString("SecuritySettings_Viewer", resourceCulture);
            }
        }
        
        public static string SecuritySettings_WrongEsign {
            get {
                return ResourceManager.GetString("SecuritySettings_WrongEsign", resourceCulture);
            }
        }
        
        public static string SelectAnItem {
            get {
                return ResourceManager.GetString("SelectAnItem", resourceCulture);
            }
        }
        
        public static string SEngine_CompileError {
            get {
                return ResourceManager.GetString("SEngine_CompileError", resourceCulture);
            }
        }
        
        public static string SEngine_EndExecution {
            get {
                return ResourceManager.GetString("SEngine_EndExecution", resourceCulture);
            }
        }
        
        public static string SEngine_LoadError {
            get {
                return ResourceManager.GetString("SEngine_LoadError", resourceCulture);
            }
        }
        
        public static string SEngine_StartExecution {
            get {
                return ResourceManager.GetString("SEngine_StartExecution", resourceCulture);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        public static string Server_Exception {
            get {
                return ResourceManager.GetString("Server_Exception", resourceCulture);
            }
        }
        
        public static string Server_Unavailable {
            get {
                return ResourceManager.GetString("Server_Unavailable", resourceCulture);
            }
        }
        
        public static string Service_Type {
            get {
                return ResourceManager.GetString("Service_Type", resourceCulture);
            }
        }
        
        public static string Service_TypeCombo_Condition {
            get {
                return ResourceManager.GetString("Service_TypeCombo_Condition", resourceCulture);
            }
        }
        
        public static string Service_TypeCombo_Trigger {
            get {
                return ResourceManager.GetString("Service_TypeCombo_Trigger", resourceCulture);
            }
        }
        
        public static string ServicesCrossReference {
            get {
                return ResourceManager.GetString("ServicesCrossReference", resourceCulture);
            }
        }
        
        public static string SetParams_ErrorMsg {
            get {
                return ResourceManager.GetString("SetParams_ErrorMsg", resourceCulture);
            }
        }
        
        public static string ShortCut_Description {
            get {
                return ResourceManager.GetString("ShortCut_Description", resourceCulture);
            }
        }
        
        public static string ShowESignWindow_Error_GraphicName {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_GraphicName", resourceCulture);
            }
        }
        
        public static string ShowESignWindow_Error_ObjectName {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_ObjectName", resourceCulture);
            }
        }
        
        public static string ShowESignWindow_Error_Parameters {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_Parameters", resourceCulture);
            }
        }
        
        public static string ShowLocalTime {
            get {
                return ResourceManager.GetString("ShowLocalTime", resourceCulture);
            }
        }
        
        public static string ShowLocalTime_Description {
            get {
                return ResourceManager.GetString("ShowLocalTime_Description", resourceCulture);
            }
        }
        
        public static string SimulationEngine {
            get {
                return ResourceManager.GetString("SimulationEngine", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AddFirstAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddFirstAnchor", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AddItem {
            get {
                return ResourceManager.GetString("SmartRecipe_AddItem", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AddSecondAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddSecondAnchor", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AddThirdAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddThirdAnchor", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Anchor {
            get {
                return ResourceManager.GetString("SmartRecipe_Anchor", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AnchorAlreadyExists {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorAlreadyExists", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AnchorNotFound {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorNotFound", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Anchors {
            get {
                return ResourceManager.GetString("SmartRecipe_Anchors", resourceCulture);
            }
        }
        
        public static string SmartRecipe_AnchorValue {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorValue", resourceCulture);
            }
        }
        
        public static string SmartRecipe_InvalidTag {
            get {
                return ResourceManager.GetString("SmartRecipe_InvalidTag", resourceCulture);
            }
        }
        
        public static string SmartRecipe_InvalidValue {
            get {
                return ResourceManager.GetString("SmartRecipe_InvalidValue", resourceCulture);
            }
        }
        
        public static string SmartRecipe_KeepIndentation {
            get {
                return ResourceManager.GetString("SmartRecipe_KeepIndentation", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Limiter {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiter", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Limiters_X {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiters_X", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Limiters_Y {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiters_Y", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Line {
            get {
                return ResourceManager.GetString("SmartRecipe_Line", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Read {
            get {
                return ResourceManager.GetString("SmartRecipe_Read", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Tag {
            get {
                return ResourceManager.GetString("SmartRecipe_Tag", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Token {
            get {
                return ResourceManager.GetString("SmartRecipe_Token", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Token_Header {
            get {
                return ResourceManager.GetString("SmartRecipe_Token_Header", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Type {
            get {
                return ResourceManager.GetString("SmartRecipe_Type", resourceCulture);
            }
        }
        
        public static string SmartRecipe_UntilEnd {
            get {
                return ResourceManager.GetString("SmartRecipe_UntilEnd", resourceCulture);
            }
        }
        
        public static string SmartRecipe_ValueAnchored {
            get {
                return ResourceManager.GetString("SmartRecipe_ValueAnchored", resourceCulture);
            }
        }
        
        public static string SmartRecipe_Write {
            get {
                return ResourceManager.GetString("SmartRecipe_Write", resourceCulture);
            }
        }
        
        public static string SmartRecipeError {
            get {
                return ResourceManager.GetString("SmartRecipeError", resourceCulture);
            }
        }
        
        public static string SmartRecipeError_ExceededDigits {
            get {
                return ResourceManager.GetString("SmartRecipeError_ExceededDigits", resourceCulture);
            }
        }
        
        public static string SPC {
            get {
                return ResourceManager.GetString("SPC", resourceCulture);
            }
        }
        
        public static string SPC_Average {
            get {
                return ResourceManager.GetString("SPC_Average", resourceCulture);
            }
        }
        
        public static string SPC_Max {
            get {
                return ResourceManager.GetString("SPC_Max", resourceCulture);
            }
        }
        
        public static string SPC_Min {
            get {
                return ResourceManager.GetString("SPC_Min", resourceCulture);
            }
        }
        
        public static string SPC_Name {
            get {
                return ResourceManager.GetString("SPC_Name", resourceCulture);
            }
        }
        
        public static string SPC_StandardDeviation {
            get {
                return ResourceManager.GetString("SPC_StandardDeviation", resourceCulture);
            }
        }
        
        public static string SplashDescr_Loading {
            get {
                return ResourceManager.GetString("SplashDescr_Loading", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingAlarm {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingAlarm", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingDatabase {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDatabase", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingDocument {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDocument", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingDriver {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDriver", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingEvents {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingEvents", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingFinish {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingFinish", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingGraphics {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingGraphics", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingHistory {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingHistory", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingImages {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingImages", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingLanguage {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingLanguage", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingOPC {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPC", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingOPCHDA {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPCHDA", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingOPCUA {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPCUA", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingPI {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingPI", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingProject {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingProject", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingRecipe {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingRecipe", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingReport {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingReport", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingServices {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingServices", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingSuite {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSuite", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingSymbolLibrary {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSymbolLibrary", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingSystemFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSystemFunc", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingTagsEditor {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTagsEditor", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingTemplates {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTemplates", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingTunn {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTunn", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingUserFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingUserFunc", resourceCulture);
            }
        }
        
        public static string SplashDescr_LoadingVXL {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingVXL", resourceCulture);
            }
        }
        
        public static string SplashDescr_RenamingProject {
            get {
                return ResourceManager.GetString("SplashDescr_RenamingProject", resourceCulture);
            }
        }
        
        public static string StartedEngine {
            get {
                return ResourceManager.GetString("StartedEngine", resourceCulture);
            }
        }
        
        public static string StartedEngineError {
            get {
                return ResourceManager.GetString("StartedEngineError", resourceCulture);
            }
        }
        
        public static string StartedGraphicsEngine {
            get {
                return ResourceManager.GetString("StartedGraphicsEngine", resourceCulture);
            }
        }
        
        public static string StartingEngine {
            get {
                return ResourceManager.GetString("StartingEngine", resourceCulture);
            }
        }
        
        public static string StartingGraphicsEngine {
            get {
                return ResourceManager.GetString("StartingGraphicsEngine", resourceCulture);
            }
        }
        
        public static string StartingWeb {
            get {
                return ResourceManager.GetString("StartingWeb", resourceCulture);
            }
        }
        
        public static string StartStopTagSimulation_InvalidTag {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_InvalidTag", resourceCulture);
            }
        }
        
        public static string StartStopTagSimulation_TagNotSimulation {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_TagNotSimulation", resourceCulture);
            }
        }
        
        public static string StartupService_CantBeDeleted {
            get {
                return ResourceManager.GetString("StartupService_CantBeDeleted", resourceCulture);
            }
        }
        
        public static string StartupService_CantBeRenamed {
            get {
                return ResourceManager.GetString("StartupService_CantBeRenamed", resourceCulture);
            }
        }
        
        public static string State_Exception {
            get {
                return ResourceManager.GetString("State_Exception", resourceCulture);
            }
        }
        
        public static string StopConfirmation {
            get {
                return ResourceManager.GetString("StopConfirmation", resourceCulture);
            }
        }
        
        public static string StoppedEngine {
            get {
                return ResourceManager.GetString("StoppedEngine", resourceCulture);
            }
        }
        
        public static string StoppedGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppedGraphicsEngine", resourceCulture);
            }
        }
        
        public static string StoppingEngine {
            get {
                return ResourceManager.GetString("StoppingEngine", resourceCulture);
            }
        }
        
        public static string StoppingGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppingGraphicsEngine", resourceCulture);
            }
        }
        
        public static string StopRedundancy {
            get {
                return ResourceManager.GetString("StopRedundancy", resourceCulture);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        public static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }
        
        public static string String3SVTags_DeleteTag_Debug {
            get {
                return ResourceManager.GetString("String3SVTags_DeleteTag_Debug", resourceCulture);
            }
        }
        
        public static string StringValidationRules_EmptyorNullString {
            get {
                return ResourceManager.GetString("StringValidationRules_EmptyorNullString", resourceCulture);
            }
        }
        
        public static string StringValidationRules_InvalidString {
            get {
                return ResourceManager.GetString("StringValidationRules_InvalidString", resourceCulture);
            }
        }
        
        public static string StudioTreeNode_NodeName_InvalidChar {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidChar", resourceCulture);
            }
        }
        
        public static string StudioTreeNode_NodeName_InvalidName {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidName", resourceCulture);
            }
        }
        
        public static string StudioTreeView_CollapseAll {
            get {
                return ResourceManager.GetString("StudioTreeView_CollapseAll", resourceCulture);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Exception", resourceCulture);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Text", resourceCulture);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Delete {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Delete", resourceCulture);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Open {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Open", resourceCulture);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Rename", resourceCulture);
            }
        }
        
        public static string StudioTreeView_ExpandAll {
            get {
                return ResourceManager.GetString("StudioTreeView_ExpandAll", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_NewDocument {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewDocument", resourceCulture);
            }
        }
        
        public static string StudioTreeView_Insert_New_Driver {
            get {
                return ResourceManager.GetString("StudioTreeView_Insert_New_Driver", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewFolder", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenImages {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenImages", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenLanguage {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenLanguage", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenSymbolLibrary {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenSymbolLibrary", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_Remove {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Remove", resourceCulture);
            }
        }
        
        public static string StudioTreeView_FolderMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Rename", resourceCulture);
            }
        }
        
        public static string StudioTreeView_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder", resourceCulture);
            }
        }
        
        public static string StudioTreeView_NewFolder_Error {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Error", resourceCulture);
            }
        }
        
        public static string StudioTreeView_NewFolder_Fail {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Fail", resourceCulture);
            }
        }
        
        public static string StudioTreeView_NewFolder_PathTooLong {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_PathTooLong", resourceCulture);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Exception", resourceCulture);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Text", resourceCulture);
            }
        }
        
        public static string Subscribe_ErrorMsg {
            get {
                return ResourceManager.GetString("Subscribe_ErrorMsg", resourceCulture);
            }
        }
        
        public static string Subscription_Exception {
            get {
                return ResourceManager.GetString("Subscription_Exception", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string Sucess {
            get {
                return ResourceManager.GetString("Sucess", resourceCulture);
            }
        }
        
        public static string SuiteAlreadyRunning {
            get {
                return ResourceManager.GetString("SuiteAlreadyRunning", resourceCulture);
            }
        }
        
        public static string SuiteSplash_ProductName {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductName", resourceCulture);
            }
        }
        
        public static string SuiteSplash_ProductVersion {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductVersion", resourceCulture);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidTag {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTag", resourceCulture);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidTagType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTagType", resourceCulture);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidType", resourceCulture);
            }
        }
        
        public static string SVAlarms_Create_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Create_Debug", resourceCulture);
            }
        }
        
        public static string SVAlarms_Create_DocumentExits {
            get {
                return ResourceManager.GetString("SVAlarms_Create_DocumentExits", resourceCulture);
            }
        }
        
        public static string SVAlarms_Delete_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Delete_Debug", resourceCulture);
            }
        }
        
        public static string SVAlarms_DocumentNotFound {
            get {
                return ResourceManager.GetString("SVAlarms_DocumentNotFound", resourceCulture);
            }
        }
        
        public static string SVAlarms_Exception {
            get {
                return ResourceManager.GetString("SVAlarms_Exception", resourceCulture);
            }
        }
        
        public static string SVAlarms_InvalidParameter {
            get {
                return ResourceManager.GetString("SVAlarms_InvalidParameter", resourceCulture);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_Debug", resourceCulture);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_NoDocument {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_NoDocument", resourceCulture);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_NoTag {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_NoTag", resourceCulture);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_TagInUse {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_TagInUse", resourceCulture);
            }
        }
        
        public static string SVDbConnection_CreateDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateDatabase_Debug", resourceCulture);
            }
        }
        
        public static string SVDbConnection_CreateDatabase_WrongAction {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateDatabase_WrongAction", resourceCulture);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_Debug", resourceCulture);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_EmptyParam {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_EmptyParam", resourceCulture);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_NoDocument {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_NoDocument", resourceCulture);
            }
        }
        
        public static string SVDbConnection_EmptyDocName {
            get {
                return ResourceManager.GetString("SVDbConnection_EmptyDocName", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithInteger {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithInteger", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithReservedWord {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithReservedWord", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithScreenTagId {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithScreenTagId", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithTagId {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithTagId", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_NameNullOrEmpty {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_NameNullOrEmpty", resourceCulture);
            }
        }
        
        public static string SVDBConnection_Error_InvalidName {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_InvalidName", resourceCulture);
            }
        }
        
        public static string SVDbConnection_RemoveTagsFromDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_RemoveTagsFromDatabase_Debug", resourceCulture);
            }
        }
    }
}
