namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    public partial class StringTable_pt_BR {
        
        public static string RemoveTag_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveTag_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string RemoveTag_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveTag_Confirm_Text", resourceCulture);
            }
        }
        
        public static string RemoveTagErrorNotDynamic {
            get {
                return ResourceManager.GetString("RemoveTagErrorNotDynamic", resourceCulture);
            }
        }
        
        public static string RemoveTagsFromRecipe_DebugLog {
            get {
                return ResourceManager.GetString("RemoveTagsFromRecipe_DebugLog", resourceCulture);
            }
        }
        
        public static string RemoveTagsFromRecipe_Error_TagNotFound {
            get {
                return ResourceManager.GetString("RemoveTagsFromRecipe_Error_TagNotFound", resourceCulture);
            }
        }
        
        public static string RemoveTriggers_Confirm_Caption1 {
            get {
                return ResourceManager.GetString("RemoveTriggers_Confirm_Caption1", resourceCulture);
            }
        }
        
        public static string RemoveTriggers_Confirm_Text1 {
            get {
                return ResourceManager.GetString("RemoveTriggers_Confirm_Text1", resourceCulture);
            }
        }
        
        public static string RemoveUnselectedTagError {
            get {
                return ResourceManager.GetString("RemoveUnselectedTagError", resourceCulture);
            }
        }
        
        public static string Rename_Error_RTRunning {
            get {
                return ResourceManager.GetString("Rename_Error_RTRunning", resourceCulture);
            }
        }
        
        public static string Rename_Project_DirectoryExists_Description {
            get {
                return ResourceManager.GetString("Rename_Project_DirectoryExists_Description", resourceCulture);
            }
        }
        
        public static string Rename_Project_DirectoryExistsCaption {
            get {
                return ResourceManager.GetString("Rename_Project_DirectoryExistsCaption", resourceCulture);
            }
        }
        
        public static string RenameDocument_IsDirty {
            get {
                return ResourceManager.GetString("RenameDocument_IsDirty", resourceCulture);
            }
        }
        
        public static string RenameDocument_WarningIsDirty {
            get {
                return ResourceManager.GetString("RenameDocument_WarningIsDirty", resourceCulture);
            }
        }
        
        public static string RenameNode {
            get {
                return ResourceManager.GetString("RenameNode", resourceCulture);
            }
        }
        
        public static string RepeatBehavior_ByDuration {
            get {
                return ResourceManager.GetString("RepeatBehavior_ByDuration", resourceCulture);
            }
        }
        
        public static string RepeatBehavior_Count {
            get {
                return ResourceManager.GetString("RepeatBehavior_Count", resourceCulture);
            }
        }
        
        public static string RepeatBehavior_Duration {
            get {
                return ResourceManager.GetString("RepeatBehavior_Duration", resourceCulture);
            }
        }
        
        public static string RepeatBehavior_Loop {
            get {
                return ResourceManager.GetString("RepeatBehavior_Loop", resourceCulture);
            }
        }
        
        public static string ReplacaTags_SaveDocumentsChangesCaption {
            get {
                return ResourceManager.GetString("ReplacaTags_SaveDocumentsChangesCaption", resourceCulture);
            }
        }
        
        public static string ReplaceComm_Warning {
            get {
                return ResourceManager.GetString("ReplaceComm_Warning", resourceCulture);
            }
        }
        
        public static string ReplaceTags_Finishing {
            get {
                return ResourceManager.GetString("ReplaceTags_Finishing", resourceCulture);
            }
        }
        
        public static string ReplaceTags_MemberList1 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList1", resourceCulture);
            }
        }
        
        public static string ReplaceTags_MemberList2 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList2", resourceCulture);
            }
        }
        
        public static string ReplaceTags_MemberList3 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList3", resourceCulture);
            }
        }
        
        public static string ReplaceTags_MembersList {
            get {
                return ResourceManager.GetString("ReplaceTags_MembersList", resourceCulture);
            }
        }
        
        public static string ReplaceTags_OpenedDocs_Warning {
            get {
                return ResourceManager.GetString("ReplaceTags_OpenedDocs_Warning", resourceCulture);
            }
        }
        
        public static string ReplaceTags_SaveDocumentsChangesText {
            get {
                return ResourceManager.GetString("ReplaceTags_SaveDocumentsChangesText", resourceCulture);
            }
        }
        
        public static string ReplaceTags_TagsList {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList", resourceCulture);
            }
        }
        
        public static string ReplaceTags_TagsList1 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList1", resourceCulture);
            }
        }
        
        public static string ReplaceTags_TagsList2 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList2", resourceCulture);
            }
        }
        
        public static string ReplaceTags_TagsList3 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList3", resourceCulture);
            }
        }
        
        public static string ReplaceTagsFromRecipe_DebugLog {
            get {
                return ResourceManager.GetString("ReplaceTagsFromRecipe_DebugLog", resourceCulture);
            }
        }
        
        public static string ReplaceTagsFromRecipe_DebugLog1 {
            get {
                return ResourceManager.GetString("ReplaceTagsFromRecipe_DebugLog1", resourceCulture);
            }
        }
        
        public static string Report_btnPrintSettingsTitle {
            get {
                return ResourceManager.GetString("Report_btnPrintSettingsTitle", resourceCulture);
            }
        }
        
        public static string Report_Error_InvalidPaste {
            get {
                return ResourceManager.GetString("Report_Error_InvalidPaste", resourceCulture);
            }
        }
        
        public static string Report_Error_OnGenerate {
            get {
                return ResourceManager.GetString("Report_Error_OnGenerate", resourceCulture);
            }
        }
        
        public static string Report_OpenFile {
            get {
                return ResourceManager.GetString("Report_OpenFile", resourceCulture);
            }
        }
        
        public static string Report_OrientationLandScape {
            get {
                return ResourceManager.GetString("Report_OrientationLandScape", resourceCulture);
            }
        }
        
        public static string Report_OrientationPortrait {
            get {
                return ResourceManager.GetString("Report_OrientationPortrait", resourceCulture);
            }
        }
        
        public static string Report_OutputTypeFile {
            get {
                return ResourceManager.GetString("Report_OutputTypeFile", resourceCulture);
            }
        }
        
        public static string Report_OutputTypePrinter {
            get {
                return ResourceManager.GetString("Report_OutputTypePrinter", resourceCulture);
            }
        }
        
        public static string Report_PageSizeA4 {
            get {
                return ResourceManager.GetString("Report_PageSizeA4", resourceCulture);
            }
        }
        
        public static string Report_PageSizeLetter {
            get {
                return ResourceManager.GetString("Report_PageSizeLetter", resourceCulture);
            }
        }
        
        public static string ReportDocNotFound {
            get {
                return ResourceManager.GetString("ReportDocNotFound", resourceCulture);
            }
        }
        
        public static string ReportEditorReference_Info {
            get {
                return ResourceManager.GetString("ReportEditorReference_Info", resourceCulture);
            }
        }
        
        public static string ReportFileFilter {
            get {
                return ResourceManager.GetString("ReportFileFilter", resourceCulture);
            }
        }
        
        public static string ReportInvalidTag {
            get {
                return ResourceManager.GetString("ReportInvalidTag", resourceCulture);
            }
        }
        
        public static string ReportView_Editor {
            get {
                return ResourceManager.GetString("ReportView_Editor", resourceCulture);
            }
        }
        
        public static string ReportView_FilePath {
            get {
                return ResourceManager.GetString("ReportView_FilePath", resourceCulture);
            }
        }
        
        public static string ReportView_ImagePath {
            get {
                return ResourceManager.GetString("ReportView_ImagePath", resourceCulture);
            }
        }
        
        public static string ReportView_InsertImage {
            get {
                return ResourceManager.GetString("ReportView_InsertImage", resourceCulture);
            }
        }
        
        public static string ReportView_Orientation {
            get {
                return ResourceManager.GetString("ReportView_Orientation", resourceCulture);
            }
        }
        
        public static string ReportView_Output {
            get {
                return ResourceManager.GetString("ReportView_Output", resourceCulture);
            }
        }
        
        public static string ReportView_PageSize {
            get {
                return ResourceManager.GetString("ReportView_PageSize", resourceCulture);
            }
        }
        
        public static string ReportView_Printer {
            get {
                return ResourceManager.GetString("ReportView_Printer", resourceCulture);
            }
        }
        
        public static string ReportView_ReportSettings {
            get {
                return ResourceManager.GetString("ReportView_ReportSettings", resourceCulture);
            }
        }
        
        public static string ReportView_Trigger {
            get {
                return ResourceManager.GetString("ReportView_Trigger", resourceCulture);
            }
        }
        
        public static string ResetConfirmation {
            get {
                return ResourceManager.GetString("ResetConfirmation", resourceCulture);
            }
        }
        
        public static string ResetRedundancy {
            get {
                return ResourceManager.GetString("ResetRedundancy", resourceCulture);
            }
        }
        
        public static string ResourcesMonitor_Title {
            get {
                return ResourceManager.GetString("ResourcesMonitor_Title", resourceCulture);
            }
        }
        
        public static string RestartedEngine {
            get {
                return ResourceManager.GetString("RestartedEngine", resourceCulture);
            }
        }
        
        public static string RestoreLayoutError {
            get {
                return ResourceManager.GetString("RestoreLayoutError", resourceCulture);
            }
        }
        
        public static string RetentieFileErrorToOpen {
            get {
                return ResourceManager.GetString("RetentieFileErrorToOpen", resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        public static string RoundStack_Exception {
            get {
                return ResourceManager.GetString("RoundStack_Exception", resourceCulture);
            }
        }
        
        public static string rtbReport_ChartConfig {
            get {
                return ResourceManager.GetString("rtbReport_ChartConfig", resourceCulture);
            }
        }
        
        public static string RunAndWaitQuestion {
            get {
                return ResourceManager.GetString("RunAndWaitQuestion", resourceCulture);
            }
        }
        
        public static string Runtime_Close {
            get {
                return ResourceManager.GetString("Runtime_Close", resourceCulture);
            }
        }
        
        public static string Runtime_CompileErrors {
            get {
                return ResourceManager.GetString("Runtime_CompileErrors", resourceCulture);
            }
        }
        
        public static string Runtime_ContextMenu_OpenViewer {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_OpenViewer", resourceCulture);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionChanged_Msg {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionChanged_Msg", resourceCulture);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionChanged_Title {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionChanged_Title", resourceCulture);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionModifier {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionModifier", resourceCulture);
            }
        }
        
        public static string Runtime_Error_AlreadyRunning_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_AlreadyRunning_Msg", resourceCulture);
            }
        }
        
        public static string Runtime_Error_AlreadyRunning_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_AlreadyRunning_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Error_InsufficientPrivileges_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_InsufficientPrivileges_Msg", resourceCulture);
            }
        }
        
        public static string Runtime_Error_InsufficientPrivileges_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_InsufficientPrivileges_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Error_LicenseError_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_LicenseError_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Error_PortInUse {
            get {
                return ResourceManager.GetString("Runtime_Error_PortInUse", resourceCulture);
            }
        }
        
        public static string Runtime_Error_PortInUse_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_PortInUse_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Error_ProjectNotFound_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_ProjectNotFound_Msg", resourceCulture);
            }
        }
        
        public static string Runtime_Error_ProjectNotFound_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_ProjectNotFound_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Exited {
            get {
                return ResourceManager.GetString("Runtime_Exited", resourceCulture);
            }
        }
        
        public static string Runtime_Exiting {
            get {
                return ResourceManager.GetString("Runtime_Exiting", resourceCulture);
            }
        }
        
        public static string Runtime_license_error {
            get {
                return ResourceManager.GetString("Runtime_license_error", resourceCulture);
            }
        }
        
        public static string Runtime_license_error_viewers {
            get {
                return ResourceManager.GetString("Runtime_license_error_viewers", resourceCulture);
            }
        }
        
        public static string Runtime_OpenGraphic {
            get {
                return ResourceManager.GetString("Runtime_OpenGraphic", resourceCulture);
            }
        }
        
        public static string Runtime_Started {
            get {
                return ResourceManager.GetString("Runtime_Started", resourceCulture);
            }
        }
        
        public static string Runtime_Starting {
            get {
                return ResourceManager.GetString("Runtime_Starting", resourceCulture);
            }
        }
        
        public static string Runtime_StartupScreen {
            get {
                return ResourceManager.GetString("Runtime_StartupScreen", resourceCulture);
            }
        }
        
        public static string RunTime_Text {
            get {
                return ResourceManager.GetString("RunTime_Text", resourceCulture);
            }
        }
        
        public static string RunTime_Title {
            get {
                return ResourceManager.GetString("RunTime_Title", resourceCulture);
            }
        }
        
        public static string Runtime_Tray_Label {
            get {
                return ResourceManager.GetString("Runtime_Tray_Label", resourceCulture);
            }
        }
        
        public static string Runtime_Tray_Label_BR {
            get {
                return ResourceManager.GetString("Runtime_Tray_Label_BR", resourceCulture);
            }
        }
        
        public static string Runtime_UserWithoutGraphicsPermission {
            get {
                return ResourceManager.GetString("Runtime_UserWithoutGraphicsPermission", resourceCulture);
            }
        }
        
        public static string Runtime_UserWithoutGraphicsPermission_Title {
            get {
                return ResourceManager.GetString("Runtime_UserWithoutGraphicsPermission_Title", resourceCulture);
            }
        }
        
        public static string RuntimeLogSaveWithTime {
            get {
                return ResourceManager.GetString("RuntimeLogSaveWithTime", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_CheckingLicenseTags {
            get {
                return ResourceManager.GetString("RuntimeSplash_CheckingLicenseTags", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_Finishing {
            get {
                return ResourceManager.GetString("RuntimeSplash_Finishing", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_InitializingTags {
            get {
                return ResourceManager.GetString("RuntimeSplash_InitializingTags", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_LoadingRedundancyServer {
            get {
                return ResourceManager.GetString("RuntimeSplash_LoadingRedundancyServer", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_Starting {
            get {
                return ResourceManager.GetString("RuntimeSplash_Starting", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_StartingApplication {
            get {
                return ResourceManager.GetString("RuntimeSplash_StartingApplication", resourceCulture);
            }
        }
        
        public static string RuntimeSplash_StartingEngines {
            get {
                return ResourceManager.GetString("RuntimeSplash_StartingEngines", resourceCulture);
            }
        }
        
        public static string SamplesException {
            get {
                return ResourceManager.GetString("SamplesException", resourceCulture);
            }
        }
        
        public static string Save_before_HTML_question {
            get {
                return ResourceManager.GetString("Save_before_HTML_question", resourceCulture);
            }
        }
        
        public static string SaveAll_Finished {
            get {
                return ResourceManager.GetString("SaveAll_Finished", resourceCulture);
            }
        }
        
        public static string SaveAll_SaveDocument {
            get {
                return ResourceManager.GetString("SaveAll_SaveDocument", resourceCulture);
            }
        }
        
        public static string SaveAll_Started {
            get {
                return ResourceManager.GetString("SaveAll_Started", resourceCulture);
            }
        }
        
        public static string SaveChanges_Dlg {
            get {
                return ResourceManager.GetString("SaveChanges_Dlg", resourceCulture);
            }
        }
        
        public static string SaveDumpFiles {
            get {
                return ResourceManager.GetString("SaveDumpFiles", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidDirectory {
            get {
                return ResourceManager.GetString("SaveFile_InvalidDirectory", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidDirectory_Caption {
            get {
                return ResourceManager.GetString("SaveFile_InvalidDirectory_Caption", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_CompilerReserved {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_CompilerReserved", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_GraphicName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_GraphicName", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_InvalidDigitAsInitialChar {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_InvalidDigitAsInitialChar", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_Object {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_Object", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_ReservedFileName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_ReservedFileName", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_Service {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_Service", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_ServiceName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_ServiceName", resourceCulture);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_TriggerName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_TriggerName", resourceCulture);
            }
        }
        
        public static string SaveFile_PathTooLong {
            get {
                return ResourceManager.GetString("SaveFile_PathTooLong", resourceCulture);
            }
        }
        
        public static string SaveHTML {
            get {
                return ResourceManager.GetString("SaveHTML", resourceCulture);
            }
        }
        
        public static string SaveHTML_DocumentWithError {
            get {
                return ResourceManager.GetString("SaveHTML_DocumentWithError", resourceCulture);
            }
        }
        
        public static string SaveHTML_Error {
            get {
                return ResourceManager.GetString("SaveHTML_Error", resourceCulture);
            }
        }
        
        public static string SaveHTML_GradientWarning {
            get {
                return ResourceManager.GetString("SaveHTML_GradientWarning", resourceCulture);
            }
        }
        
        public static string SaveHTMLAll {
            get {
                return ResourceManager.GetString("SaveHTMLAll", resourceCulture);
            }
        }
        
        public static string SaveHTMLDoc {
            get {
                return ResourceManager.GetString("SaveHTMLDoc", resourceCulture);
            }
        }
        
        public static string SaveHTMLFolder {
            get {
                return ResourceManager.GetString("SaveHTMLFolder", resourceCulture);
            }
        }
        
        public static string SaveLogFiles {
            get {
                return ResourceManager.GetString("SaveLogFiles", resourceCulture);
            }
        }
        
        public static string SaveType {
            get {
                return ResourceManager.GetString("SaveType", resourceCulture);
            }
        }
        
        public static string ScreenErrorCrossReference {
            get {
                return ResourceManager.GetString("ScreenErrorCrossReference", resourceCulture);
            }
        }
        
        public static string ScreenTagDlg_Title {
            get {
                return ResourceManager.GetString("ScreenTagDlg_Title", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_AlreadyExists {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_AlreadyExists", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_SameDocumentName {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_SameDocumentName", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_Header_Name {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Name", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_Header_Remove {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Remove", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_Header_Type {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Type", resourceCulture);
            }
        }
        
        public static string ScreenTagsGrid_InvalidName {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_InvalidName", resourceCulture);
            }
        }
        
        public static string Script_Associating_CannotVerify {
            get {
                return ResourceManager.GetString("Script_Associating_CannotVerify", resourceCulture);
            }
        }
        
        public static string Script_AssociatingCharType {
            get {
                return ResourceManager.GetString("Script_AssociatingCharType", resourceCulture);
            }
        }
        
        public static string Script_AssociatingDifferentTypes {
            get {
                return ResourceManager.GetString("Script_AssociatingDifferentTypes", resourceCulture);
            }
        }
        
        public static string Script_AssociatingIncorrectStringToBool {
            get {
                return ResourceManager.GetString("Script_AssociatingIncorrectStringToBool", resourceCulture);
            }
        }
        
        public static string Script_AssociatingNumericType {
            get {
                return ResourceManager.GetString("Script_AssociatingNumericType", resourceCulture);
            }
        }
        
        public static string Script_AssociatingStringType {
            get {
                return ResourceManager.GetString("Script_AssociatingStringType", resourceCulture);
            }
        }
        
        public static string Script_InvalidCharacter {
            get {
                return ResourceManager.GetString("Script_InvalidCharacter", resourceCulture);
            }
        }
        
        public static string Script_OK {
            get {
                return ResourceManager.GetString("Script_OK", resourceCulture);
            }
        }
        
        public static string Script_ValidationResult {
            get {
                return ResourceManager.GetString("Script_ValidationResult", resourceCulture);
            }
        }
        
        public static string Script_Wrong {
            get {
                return ResourceManager.GetString("Script_Wrong", resourceCulture);
            }
        }
        
        public static string ScriptBox_Line {
            get {
                return ResourceManager.GetString("ScriptBox_Line", resourceCulture);
            }
        }
        
        public static string ScriptEditorReference_Line {
            get {
                return ResourceManager.GetString("ScriptEditorReference_Line", resourceCulture);
            }
        }
        
        public static string ScriptEngine_Starting_Compile_Error {
            get {
                return ResourceManager.GetString("ScriptEngine_Starting_Compile_Error", resourceCulture);
            }
        }
        
        public static string ScriptEngine_Starting_Load_Error {
            get {
                return ResourceManager.GetString("ScriptEngine_Starting_Load_Error", resourceCulture);
            }
        }
        
        public static string ScriptTagWrapper_ErrorAssignTagToScreenTag {
            get {
                return ResourceManager.GetString("ScriptTagWrapper_ErrorAssignTagToScreenTag", resourceCulture);
            }
        }
        
        public static string ScriptTagWrapper_OldDllVersion {
            get {
                return ResourceManager.GetString("ScriptTagWrapper_OldDllVersion", resourceCulture);
            }
        }
        
        public static string ScriptVarException {
            get {
                return ResourceManager.GetString("ScriptVarException", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseDoubleClickTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseDoubleClickTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseDownTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseDownTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseRightDownTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseRightDownTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseRightUpTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseRightUpTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseUpTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseUpTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_MouseWhileTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseWhileTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_OnCloseTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnCloseTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_OnOpenTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnOpenTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_OnWhileTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnWhileTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_Script {
            get {
                return ResourceManager.GetString("ScriptView_Script", resourceCulture);
            }
        }
        
        public static string ScriptView_SelectionChangedTabText {
            get {
                return ResourceManager.GetString("ScriptView_SelectionChangedTabText", resourceCulture);
            }
        }
        
        public static string ScriptView_Settings {
            get {
                return ResourceManager.GetString("ScriptView_Settings", resourceCulture);
            }
        }
        
        public static string ScriptView_TemplateScriptTabText {
            get {
                return ResourceManager.GetString("ScriptView_TemplateScriptTabText", resourceCulture);
            }
        }
        
        public static string SearchBox_Text {
            get {
                return ResourceManager.GetString("SearchBox_Text", resourceCulture);
            }
        }
        
        public static string SearchTags_AllProjectFiles {
            get {
                return ResourceManager.GetString("SearchTags_AllProjectFiles", resourceCulture);
            }
        }
        
        public static string SearchTags_CurrentFile {
            get {
                return ResourceManager.GetString("SearchTags_CurrentFile", resourceCulture);
            }
        }
        
        public static string SearchTags_NotFound {
            get {
                return ResourceManager.GetString("SearchTags_NotFound", resourceCulture);
            }
        }
        
        public static string SearchTags_Object_FuncsOrMethods {
            get {
                return ResourceManager.GetString("SearchTags_Object_FuncsOrMethods", resourceCulture);
            }
        }
        
        public static string SearchTags_Object_Tag {
            get {
                return ResourceManager.GetString("SearchTags_Object_Tag", resourceCulture);
            }
        }
        
        public static string SearchTags_Occurences {
            get {
                return ResourceManager.GetString("SearchTags_Occurences", resourceCulture);
            }
        }
        
        public static string SearchTags_OpenedFiles {
            get {
                return ResourceManager.GetString("SearchTags_OpenedFiles", resourceCulture);
            }
        }
        
        public static string SearchTagsStarts_NotFound {
            get {
                return ResourceManager.GetString("SearchTagsStarts_NotFound", resourceCulture);
            }
        }
        
        public static string Security_Block_Message {
            get {
                return ResourceManager.GetString("Security_Block_Message", resourceCulture);
            }
        }
        
        public static string Security_CantCloseGraphic {
            get {
                return ResourceManager.GetString("Security_CantCloseGraphic", resourceCulture);
            }
        }
        
        public static string Security_CantOpenGraphic {
            get {
                return ResourceManager.GetString("Security_CantOpenGraphic", resourceCulture);
            }
        }
        
        public static string Security_Logout_EsignTires {
            get {
                return ResourceManager.GetString("Security_Logout_EsignTires", resourceCulture);
            }
        }
        
        public static string Security_Logout_InactiveTime {
            get {
                return ResourceManager.GetString("Security_Logout_InactiveTime", resourceCulture);
            }
        }
        
        public static string Security_OffModeText {
            get {
                return ResourceManager.GetString("Security_OffModeText", resourceCulture);
            }
        }
        
        public static string Security_OnModeText {
            get {
                return ResourceManager.GetString("Security_OnModeText", resourceCulture);
            }
        }
        
        public static string Security_ReadOnly_Error {
            get {
                return ResourceManager.GetString("Security_ReadOnly_Error", resourceCulture);
            }
        }
        
        public static string SecurityHandler_CantCreateDomainUsers {
            get {
                return ResourceManager.GetString("SecurityHandler_CantCreateDomainUsers", resourceCulture);
            }
        }
        
        public static string SecurityHandler_Loginlog {
            get {
                return ResourceManager.GetString("SecurityHandler_Loginlog", resourceCulture);
            }
        }
    }
}
