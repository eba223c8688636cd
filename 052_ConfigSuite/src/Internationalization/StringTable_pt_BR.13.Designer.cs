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
                return ResourceManager.GetString("RemoveTag_Confirm_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTag_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveTag_Confirm_Text", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTagErrorNotDynamic {
            get {
                return ResourceManager.GetString("RemoveTagErrorNotDynamic", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTagsFromRecipe_DebugLog {
            get {
                return ResourceManager.GetString("RemoveTagsFromRecipe_DebugLog", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTagsFromRecipe_Error_TagNotFound {
            get {
                return ResourceManager.GetString("RemoveTagsFromRecipe_Error_TagNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTriggers_Confirm_Caption1 {
            get {
                return ResourceManager.GetString("RemoveTriggers_Confirm_Caption1", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveTriggers_Confirm_Text1 {
            get {
                return ResourceManager.GetString("RemoveTriggers_Confirm_Text1", Hvh4ynG8va8);
            }
        }
        
        public static string RemoveUnselectedTagError {
            get {
                return ResourceManager.GetString("RemoveUnselectedTagError", Hvh4ynG8va8);
            }
        }
        
        public static string Rename_Error_RTRunning {
            get {
                return ResourceManager.GetString("Rename_Error_RTRunning", Hvh4ynG8va8);
            }
        }
        
        public static string Rename_Project_DirectoryExists_Description {
            get {
                return ResourceManager.GetString("Rename_Project_DirectoryExists_Description", Hvh4ynG8va8);
            }
        }
        
        public static string Rename_Project_DirectoryExistsCaption {
            get {
                return ResourceManager.GetString("Rename_Project_DirectoryExistsCaption", Hvh4ynG8va8);
            }
        }
        
        public static string RenameDocument_IsDirty {
            get {
                return ResourceManager.GetString("RenameDocument_IsDirty", Hvh4ynG8va8);
            }
        }
        
        public static string RenameDocument_WarningIsDirty {
            get {
                return ResourceManager.GetString("RenameDocument_WarningIsDirty", Hvh4ynG8va8);
            }
        }
        
        public static string RenameNode {
            get {
                return ResourceManager.GetString("RenameNode", Hvh4ynG8va8);
            }
        }
        
        public static string RepeatBehavior_ByDuration {
            get {
                return ResourceManager.GetString("RepeatBehavior_ByDuration", Hvh4ynG8va8);
            }
        }
        
        public static string RepeatBehavior_Count {
            get {
                return ResourceManager.GetString("RepeatBehavior_Count", Hvh4ynG8va8);
            }
        }
        
        public static string RepeatBehavior_Duration {
            get {
                return ResourceManager.GetString("RepeatBehavior_Duration", Hvh4ynG8va8);
            }
        }
        
        public static string RepeatBehavior_Loop {
            get {
                return ResourceManager.GetString("RepeatBehavior_Loop", Hvh4ynG8va8);
            }
        }
        
        public static string ReplacaTags_SaveDocumentsChangesCaption {
            get {
                return ResourceManager.GetString("ReplacaTags_SaveDocumentsChangesCaption", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceComm_Warning {
            get {
                return ResourceManager.GetString("ReplaceComm_Warning", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_Finishing {
            get {
                return ResourceManager.GetString("ReplaceTags_Finishing", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_MemberList1 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList1", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_MemberList2 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList2", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_MemberList3 {
            get {
                return ResourceManager.GetString("ReplaceTags_MemberList3", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_MembersList {
            get {
                return ResourceManager.GetString("ReplaceTags_MembersList", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_OpenedDocs_Warning {
            get {
                return ResourceManager.GetString("ReplaceTags_OpenedDocs_Warning", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_SaveDocumentsChangesText {
            get {
                return ResourceManager.GetString("ReplaceTags_SaveDocumentsChangesText", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_TagsList {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_TagsList1 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList1", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_TagsList2 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList2", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTags_TagsList3 {
            get {
                return ResourceManager.GetString("ReplaceTags_TagsList3", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTagsFromRecipe_DebugLog {
            get {
                return ResourceManager.GetString("ReplaceTagsFromRecipe_DebugLog", Hvh4ynG8va8);
            }
        }
        
        public static string ReplaceTagsFromRecipe_DebugLog1 {
            get {
                return ResourceManager.GetString("ReplaceTagsFromRecipe_DebugLog1", Hvh4ynG8va8);
            }
        }
        
        public static string Report_btnPrintSettingsTitle {
            get {
                return ResourceManager.GetString("Report_btnPrintSettingsTitle", Hvh4ynG8va8);
            }
        }
        
        public static string Report_Error_InvalidPaste {
            get {
                return ResourceManager.GetString("Report_Error_InvalidPaste", Hvh4ynG8va8);
            }
        }
        
        public static string Report_Error_OnGenerate {
            get {
                return ResourceManager.GetString("Report_Error_OnGenerate", Hvh4ynG8va8);
            }
        }
        
        public static string Report_OpenFile {
            get {
                return ResourceManager.GetString("Report_OpenFile", Hvh4ynG8va8);
            }
        }
        
        public static string Report_OrientationLandScape {
            get {
                return ResourceManager.GetString("Report_OrientationLandScape", Hvh4ynG8va8);
            }
        }
        
        public static string Report_OrientationPortrait {
            get {
                return ResourceManager.GetString("Report_OrientationPortrait", Hvh4ynG8va8);
            }
        }
        
        public static string Report_OutputTypeFile {
            get {
                return ResourceManager.GetString("Report_OutputTypeFile", Hvh4ynG8va8);
            }
        }
        
        public static string Report_OutputTypePrinter {
            get {
                return ResourceManager.GetString("Report_OutputTypePrinter", Hvh4ynG8va8);
            }
        }
        
        public static string Report_PageSizeA4 {
            get {
                return ResourceManager.GetString("Report_PageSizeA4", Hvh4ynG8va8);
            }
        }
        
        public static string Report_PageSizeLetter {
            get {
                return ResourceManager.GetString("Report_PageSizeLetter", Hvh4ynG8va8);
            }
        }
        
        public static string ReportDocNotFound {
            get {
                return ResourceManager.GetString("ReportDocNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string ReportEditorReference_Info {
            get {
                return ResourceManager.GetString("ReportEditorReference_Info", Hvh4ynG8va8);
            }
        }
        
        public static string ReportFileFilter {
            get {
                return ResourceManager.GetString("ReportFileFilter", Hvh4ynG8va8);
            }
        }
        
        public static string ReportInvalidTag {
            get {
                return ResourceManager.GetString("ReportInvalidTag", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_Editor {
            get {
                return ResourceManager.GetString("ReportView_Editor", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_FilePath {
            get {
                return ResourceManager.GetString("ReportView_FilePath", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_ImagePath {
            get {
                return ResourceManager.GetString("ReportView_ImagePath", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_InsertImage {
            get {
                return ResourceManager.GetString("ReportView_InsertImage", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_Orientation {
            get {
                return ResourceManager.GetString("ReportView_Orientation", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_Output {
            get {
                return ResourceManager.GetString("ReportView_Output", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_PageSize {
            get {
                return ResourceManager.GetString("ReportView_PageSize", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_Printer {
            get {
                return ResourceManager.GetString("ReportView_Printer", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_ReportSettings {
            get {
                return ResourceManager.GetString("ReportView_ReportSettings", Hvh4ynG8va8);
            }
        }
        
        public static string ReportView_Trigger {
            get {
                return ResourceManager.GetString("ReportView_Trigger", Hvh4ynG8va8);
            }
        }
        
        public static string ResetConfirmation {
            get {
                return ResourceManager.GetString("ResetConfirmation", Hvh4ynG8va8);
            }
        }
        
        public static string ResetRedundancy {
            get {
                return ResourceManager.GetString("ResetRedundancy", Hvh4ynG8va8);
            }
        }
        
        public static string ResourcesMonitor_Title {
            get {
                return ResourceManager.GetString("ResourcesMonitor_Title", Hvh4ynG8va8);
            }
        }
        
        public static string RestartedEngine {
            get {
                return ResourceManager.GetString("RestartedEngine", Hvh4ynG8va8);
            }
        }
        
        public static string RestoreLayoutError {
            get {
                return ResourceManager.GetString("RestoreLayoutError", Hvh4ynG8va8);
            }
        }
        
        public static string RetentieFileErrorToOpen {
            get {
                return ResourceManager.GetString("RetentieFileErrorToOpen", Hvh4ynG8va8);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", Hvh4ynG8va8);
            }
        }
        
        public static string RoundStack_Exception {
            get {
                return ResourceManager.GetString("RoundStack_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string rtbReport_ChartConfig {
            get {
                return ResourceManager.GetString("rtbReport_ChartConfig", Hvh4ynG8va8);
            }
        }
        
        public static string RunAndWaitQuestion {
            get {
                return ResourceManager.GetString("RunAndWaitQuestion", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Close {
            get {
                return ResourceManager.GetString("Runtime_Close", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_CompileErrors {
            get {
                return ResourceManager.GetString("Runtime_CompileErrors", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_ContextMenu_OpenViewer {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_OpenViewer", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionChanged_Msg {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionChanged_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionChanged_Title {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionChanged_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_ContextMenu_ResolutionModifier {
            get {
                return ResourceManager.GetString("Runtime_ContextMenu_ResolutionModifier", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_AlreadyRunning_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_AlreadyRunning_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_AlreadyRunning_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_AlreadyRunning_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_InsufficientPrivileges_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_InsufficientPrivileges_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_InsufficientPrivileges_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_InsufficientPrivileges_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_LicenseError_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_LicenseError_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_PortInUse {
            get {
                return ResourceManager.GetString("Runtime_Error_PortInUse", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_PortInUse_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_PortInUse_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_ProjectNotFound_Msg {
            get {
                return ResourceManager.GetString("Runtime_Error_ProjectNotFound_Msg", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Error_ProjectNotFound_Title {
            get {
                return ResourceManager.GetString("Runtime_Error_ProjectNotFound_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Exited {
            get {
                return ResourceManager.GetString("Runtime_Exited", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Exiting {
            get {
                return ResourceManager.GetString("Runtime_Exiting", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_license_error {
            get {
                return ResourceManager.GetString("Runtime_license_error", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_license_error_viewers {
            get {
                return ResourceManager.GetString("Runtime_license_error_viewers", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_OpenGraphic {
            get {
                return ResourceManager.GetString("Runtime_OpenGraphic", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Started {
            get {
                return ResourceManager.GetString("Runtime_Started", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Starting {
            get {
                return ResourceManager.GetString("Runtime_Starting", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_StartupScreen {
            get {
                return ResourceManager.GetString("Runtime_StartupScreen", Hvh4ynG8va8);
            }
        }
        
        public static string RunTime_Text {
            get {
                return ResourceManager.GetString("RunTime_Text", Hvh4ynG8va8);
            }
        }
        
        public static string RunTime_Title {
            get {
                return ResourceManager.GetString("RunTime_Title", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Tray_Label {
            get {
                return ResourceManager.GetString("Runtime_Tray_Label", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_Tray_Label_BR {
            get {
                return ResourceManager.GetString("Runtime_Tray_Label_BR", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_UserWithoutGraphicsPermission {
            get {
                return ResourceManager.GetString("Runtime_UserWithoutGraphicsPermission", Hvh4ynG8va8);
            }
        }
        
        public static string Runtime_UserWithoutGraphicsPermission_Title {
            get {
                return ResourceManager.GetString("Runtime_UserWithoutGraphicsPermission_Title", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeLogSaveWithTime {
            get {
                return ResourceManager.GetString("RuntimeLogSaveWithTime", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_CheckingLicenseTags {
            get {
                return ResourceManager.GetString("RuntimeSplash_CheckingLicenseTags", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_Finishing {
            get {
                return ResourceManager.GetString("RuntimeSplash_Finishing", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_InitializingTags {
            get {
                return ResourceManager.GetString("RuntimeSplash_InitializingTags", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_LoadingRedundancyServer {
            get {
                return ResourceManager.GetString("RuntimeSplash_LoadingRedundancyServer", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_Starting {
            get {
                return ResourceManager.GetString("RuntimeSplash_Starting", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_StartingApplication {
            get {
                return ResourceManager.GetString("RuntimeSplash_StartingApplication", Hvh4ynG8va8);
            }
        }
        
        public static string RuntimeSplash_StartingEngines {
            get {
                return ResourceManager.GetString("RuntimeSplash_StartingEngines", Hvh4ynG8va8);
            }
        }
        
        public static string SamplesException {
            get {
                return ResourceManager.GetString("SamplesException", Hvh4ynG8va8);
            }
        }
        
        public static string Save_before_HTML_question {
            get {
                return ResourceManager.GetString("Save_before_HTML_question", Hvh4ynG8va8);
            }
        }
        
        public static string SaveAll_Finished {
            get {
                return ResourceManager.GetString("SaveAll_Finished", Hvh4ynG8va8);
            }
        }
        
        public static string SaveAll_SaveDocument {
            get {
                return ResourceManager.GetString("SaveAll_SaveDocument", Hvh4ynG8va8);
            }
        }
        
        public static string SaveAll_Started {
            get {
                return ResourceManager.GetString("SaveAll_Started", Hvh4ynG8va8);
            }
        }
        
        public static string SaveChanges_Dlg {
            get {
                return ResourceManager.GetString("SaveChanges_Dlg", Hvh4ynG8va8);
            }
        }
        
        public static string SaveDumpFiles {
            get {
                return ResourceManager.GetString("SaveDumpFiles", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidDirectory {
            get {
                return ResourceManager.GetString("SaveFile_InvalidDirectory", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidDirectory_Caption {
            get {
                return ResourceManager.GetString("SaveFile_InvalidDirectory_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_CompilerReserved {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_CompilerReserved", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_GraphicName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_GraphicName", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_InvalidDigitAsInitialChar {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_InvalidDigitAsInitialChar", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_Object {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_Object", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_ReservedFileName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_ReservedFileName", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_Service {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_Service", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_ServiceName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_ServiceName", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_InvalidKeyWord_TriggerName {
            get {
                return ResourceManager.GetString("SaveFile_InvalidKeyWord_TriggerName", Hvh4ynG8va8);
            }
        }
        
        public static string SaveFile_PathTooLong {
            get {
                return ResourceManager.GetString("SaveFile_PathTooLong", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTML {
            get {
                return ResourceManager.GetString("SaveHTML", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTML_DocumentWithError {
            get {
                return ResourceManager.GetString("SaveHTML_DocumentWithError", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTML_Error {
            get {
                return ResourceManager.GetString("SaveHTML_Error", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTML_GradientWarning {
            get {
                return ResourceManager.GetString("SaveHTML_GradientWarning", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTMLAll {
            get {
                return ResourceManager.GetString("SaveHTMLAll", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTMLDoc {
            get {
                return ResourceManager.GetString("SaveHTMLDoc", Hvh4ynG8va8);
            }
        }
        
        public static string SaveHTMLFolder {
            get {
                return ResourceManager.GetString("SaveHTMLFolder", Hvh4ynG8va8);
            }
        }
        
        public static string SaveLogFiles {
            get {
                return ResourceManager.GetString("SaveLogFiles", Hvh4ynG8va8);
            }
        }
        
        public static string SaveType {
            get {
                return ResourceManager.GetString("SaveType", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenErrorCrossReference {
            get {
                return ResourceManager.GetString("ScreenErrorCrossReference", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagDlg_Title {
            get {
                return ResourceManager.GetString("ScreenTagDlg_Title", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_AlreadyExists {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_AlreadyExists", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_SameDocumentName {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_SameDocumentName", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_Header_Name {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Name", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_Header_Remove {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Remove", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_Header_Type {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_Header_Type", Hvh4ynG8va8);
            }
        }
        
        public static string ScreenTagsGrid_InvalidName {
            get {
                return ResourceManager.GetString("ScreenTagsGrid_InvalidName", Hvh4ynG8va8);
            }
        }
        
        public static string Script_Associating_CannotVerify {
            get {
                return ResourceManager.GetString("Script_Associating_CannotVerify", Hvh4ynG8va8);
            }
        }
        
        public static string Script_AssociatingCharType {
            get {
                return ResourceManager.GetString("Script_AssociatingCharType", Hvh4ynG8va8);
            }
        }
        
        public static string Script_AssociatingDifferentTypes {
            get {
                return ResourceManager.GetString("Script_AssociatingDifferentTypes", Hvh4ynG8va8);
            }
        }
        
        public static string Script_AssociatingIncorrectStringToBool {
            get {
                return ResourceManager.GetString("Script_AssociatingIncorrectStringToBool", Hvh4ynG8va8);
            }
        }
        
        public static string Script_AssociatingNumericType {
            get {
                return ResourceManager.GetString("Script_AssociatingNumericType", Hvh4ynG8va8);
            }
        }
        
        public static string Script_AssociatingStringType {
            get {
                return ResourceManager.GetString("Script_AssociatingStringType", Hvh4ynG8va8);
            }
        }
        
        public static string Script_InvalidCharacter {
            get {
                return ResourceManager.GetString("Script_InvalidCharacter", Hvh4ynG8va8);
            }
        }
        
        public static string Script_OK {
            get {
                return ResourceManager.GetString("Script_OK", Hvh4ynG8va8);
            }
        }
        
        public static string Script_ValidationResult {
            get {
                return ResourceManager.GetString("Script_ValidationResult", Hvh4ynG8va8);
            }
        }
        
        public static string Script_Wrong {
            get {
                return ResourceManager.GetString("Script_Wrong", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptBox_Line {
            get {
                return ResourceManager.GetString("ScriptBox_Line", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptEditorReference_Line {
            get {
                return ResourceManager.GetString("ScriptEditorReference_Line", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptEngine_Starting_Compile_Error {
            get {
                return ResourceManager.GetString("ScriptEngine_Starting_Compile_Error", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptEngine_Starting_Load_Error {
            get {
                return ResourceManager.GetString("ScriptEngine_Starting_Load_Error", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptTagWrapper_ErrorAssignTagToScreenTag {
            get {
                return ResourceManager.GetString("ScriptTagWrapper_ErrorAssignTagToScreenTag", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptTagWrapper_OldDllVersion {
            get {
                return ResourceManager.GetString("ScriptTagWrapper_OldDllVersion", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptVarException {
            get {
                return ResourceManager.GetString("ScriptVarException", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseDoubleClickTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseDoubleClickTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseDownTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseDownTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseRightDownTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseRightDownTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseRightUpTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseRightUpTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseUpTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseUpTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_MouseWhileTabText {
            get {
                return ResourceManager.GetString("ScriptView_MouseWhileTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_OnCloseTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnCloseTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_OnOpenTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnOpenTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_OnWhileTabText {
            get {
                return ResourceManager.GetString("ScriptView_OnWhileTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_Script {
            get {
                return ResourceManager.GetString("ScriptView_Script", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_SelectionChangedTabText {
            get {
                return ResourceManager.GetString("ScriptView_SelectionChangedTabText", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_Settings {
            get {
                return ResourceManager.GetString("ScriptView_Settings", Hvh4ynG8va8);
            }
        }
        
        public static string ScriptView_TemplateScriptTabText {
            get {
                return ResourceManager.GetString("ScriptView_TemplateScriptTabText", Hvh4ynG8va8);
            }
        }
        
        public static string SearchBox_Text {
            get {
                return ResourceManager.GetString("SearchBox_Text", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_AllProjectFiles {
            get {
                return ResourceManager.GetString("SearchTags_AllProjectFiles", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_CurrentFile {
            get {
                return ResourceManager.GetString("SearchTags_CurrentFile", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_NotFound {
            get {
                return ResourceManager.GetString("SearchTags_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_Object_FuncsOrMethods {
            get {
                return ResourceManager.GetString("SearchTags_Object_FuncsOrMethods", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_Object_Tag {
            get {
                return ResourceManager.GetString("SearchTags_Object_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_Occurences {
            get {
                return ResourceManager.GetString("SearchTags_Occurences", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTags_OpenedFiles {
            get {
                return ResourceManager.GetString("SearchTags_OpenedFiles", Hvh4ynG8va8);
            }
        }
        
        public static string SearchTagsStarts_NotFound {
            get {
                return ResourceManager.GetString("SearchTagsStarts_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string Security_Block_Message {
            get {
                return ResourceManager.GetString("Security_Block_Message", Hvh4ynG8va8);
            }
        }
        
        public static string Security_CantCloseGraphic {
            get {
                return ResourceManager.GetString("Security_CantCloseGraphic", Hvh4ynG8va8);
            }
        }
        
        public static string Security_CantOpenGraphic {
            get {
                return ResourceManager.GetString("Security_CantOpenGraphic", Hvh4ynG8va8);
            }
        }
        
        public static string Security_Logout_EsignTires {
            get {
                return ResourceManager.GetString("Security_Logout_EsignTires", Hvh4ynG8va8);
            }
        }
        
        public static string Security_Logout_InactiveTime {
            get {
                return ResourceManager.GetString("Security_Logout_InactiveTime", Hvh4ynG8va8);
            }
        }
        
        public static string Security_OffModeText {
            get {
                return ResourceManager.GetString("Security_OffModeText", Hvh4ynG8va8);
            }
        }
        
        public static string Security_OnModeText {
            get {
                return ResourceManager.GetString("Security_OnModeText", Hvh4ynG8va8);
            }
        }
        
        public static string Security_ReadOnly_Error {
            get {
                return ResourceManager.GetString("Security_ReadOnly_Error", Hvh4ynG8va8);
            }
        }
        
        public static string SecurityHandler_CantCreateDomainUsers {
            get {
                return ResourceManager.GetString("SecurityHandler_CantCreateDomainUsers", Hvh4ynG8va8);
            }
        }
        
        public static string SecurityHandler_Loginlog {
            get {
                return ResourceManager.GetString("SecurityHandler_Loginlog", Hvh4ynG8va8);
            }
        }
    }
}
