namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringTable_pt_BR {
        
        public static string SecurityHandler_LogoffLog {
            get {
                return ResourceManager.GetString("SecurityHandler_LogoffLog", Hvh4ynG8va8);
            }
        }
        
        public static string SecurityHandler_Repeated {
            get {
                return ResourceManager.GetString("SecurityHandler_Repeated", Hvh4ynG8va8);
            }
        }
        
        public static string No_Permission_To_Open_Graphics {
            get {
                return ResourceManager.GetString("No_Permission_To_Open_Graphics", Hvh4ynG8va8);
            }
        }
        
        public static string SecurityHandler_UserRemoved {
            get {
                return ResourceManager.GetString("SecurityHandler_UserRemoved", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings {
            get {
                return ResourceManager.GetString("SecuritySettings", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Days {
            get {
                return ResourceManager.GetString("SecuritySettings_Days", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_DoNotRepeatPassword {
            get {
                return ResourceManager.GetString("SecuritySettings_DoNotRepeatPassword", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Enabled {
            get {
                return ResourceManager.GetString("SecuritySettings_Enabled", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_ExpirationPeriod {
            get {
                return ResourceManager.GetString("SecuritySettings_ExpirationPeriod", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_FailedAttempts {
            get {
                return ResourceManager.GetString("SecuritySettings_FailedAttempts", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_FirstLoginChangePassword {
            get {
                return ResourceManager.GetString("SecuritySettings_FirstLoginChangePassword", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_LoginBlockedFor {
            get {
                return ResourceManager.GetString("SecuritySettings_LoginBlockedFor", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_LogoffAfter {
            get {
                return ResourceManager.GetString("SecuritySettings_LogoffAfter", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_LowerCase {
            get {
                return ResourceManager.GetString("SecuritySettings_LowerCase", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_MinimunLength {
            get {
                return ResourceManager.GetString("SecuritySettings_MinimunLength", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_MinutesAfter {
            get {
                return ResourceManager.GetString("SecuritySettings_MinutesAfter", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_MinutesIdle {
            get {
                return ResourceManager.GetString("SecuritySettings_MinutesIdle", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Numbers {
            get {
                return ResourceManager.GetString("SecuritySettings_Numbers", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Password {
            get {
                return ResourceManager.GetString("SecuritySettings_Password", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_SpecialCharacters {
            get {
                return ResourceManager.GetString("SecuritySettings_SpecialCharacters", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Times {
            get {
                return ResourceManager.GetString("SecuritySettings_Times", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_UpperCase {
            get {
                return ResourceManager.GetString("SecuritySettings_UpperCase", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_Viewer {
            get {
                return ResourceManager.GetString("SecuritySettings_Viewer", Hvh4ynG8va8);
            }
        }
        
        public static string SecuritySettings_WrongEsign {
            get {
                return ResourceManager.GetString("SecuritySettings_WrongEsign", Hvh4ynG8va8);
            }
        }
        
        public static string SelectAnItem {
            get {
                return ResourceManager.GetString("SelectAnItem", Hvh4ynG8va8);
            }
        }
        
        public static string SEngine_CompileError {
            get {
                return ResourceManager.GetString("SEngine_CompileError", Hvh4ynG8va8);
            }
        }
        
        public static string SEngine_EndExecution {
            get {
                return ResourceManager.GetString("SEngine_EndExecution", Hvh4ynG8va8);
            }
        }
        
        public static string SEngine_LoadError {
            get {
                return ResourceManager.GetString("SEngine_LoadError", Hvh4ynG8va8);
            }
        }
        
        public static string SEngine_StartExecution {
            get {
                return ResourceManager.GetString("SEngine_StartExecution", Hvh4ynG8va8);
            }
        }
        
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", Hvh4ynG8va8);
            }
        }
        
        public static string Server_Exception {
            get {
                return ResourceManager.GetString("Server_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string Server_Unavailable {
            get {
                return ResourceManager.GetString("Server_Unavailable", Hvh4ynG8va8);
            }
        }
        
        public static string Service_Type {
            get {
                return ResourceManager.GetString("Service_Type", Hvh4ynG8va8);
            }
        }
        
        public static string Service_TypeCombo_Condition {
            get {
                return ResourceManager.GetString("Service_TypeCombo_Condition", Hvh4ynG8va8);
            }
        }
        
        public static string Service_TypeCombo_Trigger {
            get {
                return ResourceManager.GetString("Service_TypeCombo_Trigger", Hvh4ynG8va8);
            }
        }
        
        public static string ServicesCrossReference {
            get {
                return ResourceManager.GetString("ServicesCrossReference", Hvh4ynG8va8);
            }
        }
        
        public static string SetParams_ErrorMsg {
            get {
                return ResourceManager.GetString("SetParams_ErrorMsg", Hvh4ynG8va8);
            }
        }
        
        public static string ShortCut_Description {
            get {
                return ResourceManager.GetString("ShortCut_Description", Hvh4ynG8va8);
            }
        }
        
        public static string ShowESignWindow_Error_GraphicName {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_GraphicName", Hvh4ynG8va8);
            }
        }
        
        public static string ShowESignWindow_Error_ObjectName {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_ObjectName", Hvh4ynG8va8);
            }
        }
        
        public static string ShowESignWindow_Error_Parameters {
            get {
                return ResourceManager.GetString("ShowESignWindow_Error_Parameters", Hvh4ynG8va8);
            }
        }
        
        public static string ShowLocalTime {
            get {
                return ResourceManager.GetString("ShowLocalTime", Hvh4ynG8va8);
            }
        }
        
        public static string ShowLocalTime_Description {
            get {
                return ResourceManager.GetString("ShowLocalTime_Description", Hvh4ynG8va8);
            }
        }
        
        public static string SimulationEngine {
            get {
                return ResourceManager.GetString("SimulationEngine", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AddFirstAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddFirstAnchor", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AddItem {
            get {
                return ResourceManager.GetString("SmartRecipe_AddItem", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AddSecondAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddSecondAnchor", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AddThirdAnchor {
            get {
                return ResourceManager.GetString("SmartRecipe_AddThirdAnchor", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Anchor {
            get {
                return ResourceManager.GetString("SmartRecipe_Anchor", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AnchorAlreadyExists {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorAlreadyExists", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AnchorNotFound {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Anchors {
            get {
                return ResourceManager.GetString("SmartRecipe_Anchors", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_AnchorValue {
            get {
                return ResourceManager.GetString("SmartRecipe_AnchorValue", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_InvalidTag {
            get {
                return ResourceManager.GetString("SmartRecipe_InvalidTag", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_InvalidValue {
            get {
                return ResourceManager.GetString("SmartRecipe_InvalidValue", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_KeepIndentation {
            get {
                return ResourceManager.GetString("SmartRecipe_KeepIndentation", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Limiter {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiter", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Limiters_X {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiters_X", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Limiters_Y {
            get {
                return ResourceManager.GetString("SmartRecipe_Limiters_Y", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Line {
            get {
                return ResourceManager.GetString("SmartRecipe_Line", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Read {
            get {
                return ResourceManager.GetString("SmartRecipe_Read", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Tag {
            get {
                return ResourceManager.GetString("SmartRecipe_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Token {
            get {
                return ResourceManager.GetString("SmartRecipe_Token", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Token_Header {
            get {
                return ResourceManager.GetString("SmartRecipe_Token_Header", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Type {
            get {
                return ResourceManager.GetString("SmartRecipe_Type", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_UntilEnd {
            get {
                return ResourceManager.GetString("SmartRecipe_UntilEnd", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_ValueAnchored {
            get {
                return ResourceManager.GetString("SmartRecipe_ValueAnchored", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipe_Write {
            get {
                return ResourceManager.GetString("SmartRecipe_Write", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipeError {
            get {
                return ResourceManager.GetString("SmartRecipeError", Hvh4ynG8va8);
            }
        }
        
        public static string SmartRecipeError_ExceededDigits {
            get {
                return ResourceManager.GetString("SmartRecipeError_ExceededDigits", Hvh4ynG8va8);
            }
        }
        
        public static string SPC {
            get {
                return ResourceManager.GetString("SPC", Hvh4ynG8va8);
            }
        }
        
        public static string SPC_Average {
            get {
                return ResourceManager.GetString("SPC_Average", Hvh4ynG8va8);
            }
        }
        
        public static string SPC_Max {
            get {
                return ResourceManager.GetString("SPC_Max", Hvh4ynG8va8);
            }
        }
        
        public static string SPC_Min {
            get {
                return ResourceManager.GetString("SPC_Min", Hvh4ynG8va8);
            }
        }
        
        public static string SPC_Name {
            get {
                return ResourceManager.GetString("SPC_Name", Hvh4ynG8va8);
            }
        }
        
        public static string SPC_StandardDeviation {
            get {
                return ResourceManager.GetString("SPC_StandardDeviation", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_Loading {
            get {
                return ResourceManager.GetString("SplashDescr_Loading", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingAlarm {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingAlarm", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingDatabase {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDatabase", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingDocument {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDocument", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingDriver {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingDriver", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingEvents {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingEvents", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingFinish {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingFinish", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingGraphics {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingGraphics", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingHistory {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingHistory", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingImages {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingImages", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingLanguage {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingLanguage", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingOPC {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPC", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingOPCHDA {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPCHDA", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingOPCUA {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingOPCUA", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingPI {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingPI", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingProject {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingProject", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingRecipe {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingRecipe", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingReport {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingReport", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingServices {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingServices", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingSuite {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSuite", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingSymbolLibrary {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSymbolLibrary", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingSystemFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingSystemFunc", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingTagsEditor {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTagsEditor", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingTemplates {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTemplates", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingTunn {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingTunn", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingUserFunc {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingUserFunc", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_LoadingVXL {
            get {
                return ResourceManager.GetString("SplashDescr_LoadingVXL", Hvh4ynG8va8);
            }
        }
        
        public static string SplashDescr_RenamingProject {
            get {
                return ResourceManager.GetString("SplashDescr_RenamingProject", Hvh4ynG8va8);
            }
        }
        
        public static string StartedEngine {
            get {
                return ResourceManager.GetString("StartedEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StartedEngineError {
            get {
                return ResourceManager.GetString("StartedEngineError", Hvh4ynG8va8);
            }
        }
        
        public static string StartedGraphicsEngine {
            get {
                return ResourceManager.GetString("StartedGraphicsEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StartingEngine {
            get {
                return ResourceManager.GetString("StartingEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StartingGraphicsEngine {
            get {
                return ResourceManager.GetString("StartingGraphicsEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StartingWeb {
            get {
                return ResourceManager.GetString("StartingWeb", Hvh4ynG8va8);
            }
        }
        
        public static string StartStopTagSimulation_InvalidTag {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_InvalidTag", Hvh4ynG8va8);
            }
        }
        
        public static string StartStopTagSimulation_TagNotSimulation {
            get {
                return ResourceManager.GetString("StartStopTagSimulation_TagNotSimulation", Hvh4ynG8va8);
            }
        }
        
        public static string StartupService_CantBeDeleted {
            get {
                return ResourceManager.GetString("StartupService_CantBeDeleted", Hvh4ynG8va8);
            }
        }
        
        public static string StartupService_CantBeRenamed {
            get {
                return ResourceManager.GetString("StartupService_CantBeRenamed", Hvh4ynG8va8);
            }
        }
        
        public static string State_Exception {
            get {
                return ResourceManager.GetString("State_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string StopConfirmation {
            get {
                return ResourceManager.GetString("StopConfirmation", Hvh4ynG8va8);
            }
        }
        
        public static string StoppedEngine {
            get {
                return ResourceManager.GetString("StoppedEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StoppedGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppedGraphicsEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StoppingEngine {
            get {
                return ResourceManager.GetString("StoppingEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StoppingGraphicsEngine {
            get {
                return ResourceManager.GetString("StoppingGraphicsEngine", Hvh4ynG8va8);
            }
        }
        
        public static string StopRedundancy {
            get {
                return ResourceManager.GetString("StopRedundancy", Hvh4ynG8va8);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", Hvh4ynG8va8);
            }
        }
        
        public static string String2 {
            get {
                return ResourceManager.GetString("String2", Hvh4ynG8va8);
            }
        }
        
        public static string String3SVTags_DeleteTag_Debug {
            get {
                return ResourceManager.GetString("String3SVTags_DeleteTag_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string StringValidationRules_EmptyorNullString {
            get {
                return ResourceManager.GetString("StringValidationRules_EmptyorNullString", Hvh4ynG8va8);
            }
        }
        
        public static string StringValidationRules_InvalidString {
            get {
                return ResourceManager.GetString("StringValidationRules_InvalidString", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeNode_NodeName_InvalidChar {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidChar", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeNode_NodeName_InvalidName {
            get {
                return ResourceManager.GetString("StudioTreeNode_NodeName_InvalidName", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_CollapseAll {
            get {
                return ResourceManager.GetString("StudioTreeView_CollapseAll", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_Delete_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_Delete_Confirm_Text", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Delete {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Delete", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Open {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Open", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_DocumentMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_DocumentMenu_Rename", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_ExpandAll {
            get {
                return ResourceManager.GetString("StudioTreeView_ExpandAll", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_NewDocument {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewDocument", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_Insert_New_Driver {
            get {
                return ResourceManager.GetString("StudioTreeView_Insert_New_Driver", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_NewFolder", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenImages {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenImages", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenLanguage {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenLanguage", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_OpenSymbolLibrary {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_OpenSymbolLibrary", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_Remove {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Remove", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_FolderMenu_Rename {
            get {
                return ResourceManager.GetString("StudioTreeView_FolderMenu_Rename", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_NewFolder {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_NewFolder_Error {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Error", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_NewFolder_Fail {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_Fail", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_NewFolder_PathTooLong {
            get {
                return ResourceManager.GetString("StudioTreeView_NewFolder_PathTooLong", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Caption {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Exception {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string StudioTreeView_RemoveFolder_Confirm_Text {
            get {
                return ResourceManager.GetString("StudioTreeView_RemoveFolder_Confirm_Text", Hvh4ynG8va8);
            }
        }
        
        public static string Subscribe_ErrorMsg {
            get {
                return ResourceManager.GetString("Subscribe_ErrorMsg", Hvh4ynG8va8);
            }
        }
        
        public static string Subscription_Exception {
            get {
                return ResourceManager.GetString("Subscription_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", Hvh4ynG8va8);
            }
        }
        
        public static string Sucess {
            get {
                return ResourceManager.GetString("Sucess", Hvh4ynG8va8);
            }
        }
        
        public static string SuiteAlreadyRunning {
            get {
                return ResourceManager.GetString("SuiteAlreadyRunning", Hvh4ynG8va8);
            }
        }
        
        public static string SuiteSplash_ProductName {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductName", Hvh4ynG8va8);
            }
        }
        
        public static string SuiteSplash_ProductVersion {
            get {
                return ResourceManager.GetString("SuiteSplash_ProductVersion", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidTag {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTag", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidTagType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidTagType", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarm_UpdateTags_InvalidType {
            get {
                return ResourceManager.GetString("SVAlarm_UpdateTags_InvalidType", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_Create_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Create_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_Create_DocumentExits {
            get {
                return ResourceManager.GetString("SVAlarms_Create_DocumentExits", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_Delete_Debug {
            get {
                return ResourceManager.GetString("SVAlarms_Delete_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_DocumentNotFound {
            get {
                return ResourceManager.GetString("SVAlarms_DocumentNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_Exception {
            get {
                return ResourceManager.GetString("SVAlarms_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string SVAlarms_InvalidParameter {
            get {
                return ResourceManager.GetString("SVAlarms_InvalidParameter", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_NoDocument {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_NoDocument", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_NoTag {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_NoTag", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_AppendTagsToDatabase_TagInUse {
            get {
                return ResourceManager.GetString("SVDbConnection_AppendTagsToDatabase_TagInUse", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_CreateDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateDatabase_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_CreateDatabase_WrongAction {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateDatabase_WrongAction", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_Debug", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_EmptyParam {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_EmptyParam", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_CreateTableQuery_NoDocument {
            get {
                return ResourceManager.GetString("SVDbConnection_CreateTableQuery_NoDocument", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_EmptyDocName {
            get {
                return ResourceManager.GetString("SVDbConnection_EmptyDocName", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithInteger {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithInteger", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithReservedWord {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithReservedWord", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithScreenTagId {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithScreenTagId", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_CantCreateWithTagId {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_CantCreateWithTagId", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_NameNullOrEmpty {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_NameNullOrEmpty", Hvh4ynG8va8);
            }
        }
        
        public static string SVDBConnection_Error_InvalidName {
            get {
                return ResourceManager.GetString("SVDBConnection_Error_InvalidName", Hvh4ynG8va8);
            }
        }
        
        public static string SVDbConnection_RemoveTagsFromDatabase_Debug {
            get {
                return ResourceManager.GetString("SVDbConnection_RemoveTagsFromDatabase_Debug", Hvh4ynG8va8);
            }
        }
    }
}
