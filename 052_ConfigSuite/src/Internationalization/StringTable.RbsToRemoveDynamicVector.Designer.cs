namespace ConfigSuite.Internationalization {
    ///<summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    ///</summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    public partial class StringTable {
        
        public static string Rbs_StopFlowchart_Debug {
            get {
                return ResourceManager.GetString("Rbs_StopFlowchart_Debug", resourceCulture);
            }
        }
        
        public static string RBS_Then {
            get {
                return ResourceManager.GetString("RBS_Then", resourceCulture);
            }
        }
        
        public static string Reactivate_License {
            get {
                return ResourceManager.GetString("Reactivate_License", resourceCulture);
            }
        }
        
        public static string Reactivate_License_Error {
            get {
                return ResourceManager.GetString("Reactivate_License_Error", resourceCulture);
            }
        }
        
        public static string Reactivate_License_OK {
            get {
                return ResourceManager.GetString("Reactivate_License_OK", resourceCulture);
            }
        }
        
        public static string ReactivateLicense_Validate {
            get {
                return ResourceManager.GetString("ReactivateLicense_Validate", resourceCulture);
            }
        }
        
        public static string Recipe_Error_SameName {
            get {
                return ResourceManager.GetString("Recipe_Error_SameName", resourceCulture);
            }
        }
        
        public static string Recipe_ImportFail {
            get {
                return ResourceManager.GetString("Recipe_ImportFail", resourceCulture);
            }
        }
        
        public static string Recipe_Path_NoExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_NoExtension", resourceCulture);
            }
        }
        
        public static string Recipe_Path_WrongExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_WrongExtension", resourceCulture);
            }
        }
        
        public static string Recipe_PathFile {
            get {
                return ResourceManager.GetString("Recipe_PathFile", resourceCulture);
            }
        }
        
        public static string Recipe_Save_Error_Directory {
            get {
                return ResourceManager.GetString("Recipe_Save_Error_Directory", resourceCulture);
            }
        }
        
        public static string RecipeDocNotFound {
            get {
                return ResourceManager.GetString("RecipeDocNotFound", resourceCulture);
            }
        }
        
        public static string RecipeDocNotFound_Rezept {
            get {
                return ResourceManager.GetString("RecipeDocNotFound Rezept", resourceCulture);
            }
        }
        
        public static string RecipeDocument_ErrorFileNotFound {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorFileNotFound", resourceCulture);
            }
        }
        
        public static string RecipeDocument_ErrorLoadingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorLoadingDocument", resourceCulture);
            }
        }
        
        public static string RecipeDocument_ErrorProcessingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorProcessingDocument", resourceCulture);
            }
        }
        
        public static string RecipeEditor_Name {
            get {
                return ResourceManager.GetString("RecipeEditor_Name", resourceCulture);
            }
        }
        
        public static string RecipeInvalidTag {
            get {
                return ResourceManager.GetString("RecipeInvalidTag", resourceCulture);
            }
        }
        
        public static string RecipeLoad_FileNotFound {
            get {
                return ResourceManager.GetString("RecipeLoad_FileNotFound", resourceCulture);
            }
        }
        
        public static string RecipeRefresh {
            get {
                return ResourceManager.GetString("RecipeRefresh", resourceCulture);
            }
        }
        
        public static string RecipeType {
            get {
                return ResourceManager.GetString("RecipeType", resourceCulture);
            }
        }
        
        public static string RecipeUtil_EmptyRpfPathError {
            get {
                return ResourceManager.GetString("RecipeUtil_EmptyRpfPathError", resourceCulture);
            }
        }
        
        public static string RecipeUtil_NameArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_NameArgException", resourceCulture);
            }
        }
        
        public static string RecipeUtil_TagsArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_TagsArgException", resourceCulture);
            }
        }
        
        public static string RecipeView_BrowseTitle {
            get {
                return ResourceManager.GetString("RecipeView_BrowseTitle", resourceCulture);
            }
        }
        
        public static string RecipeView_ConfirmRemove_Text {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Text", resourceCulture);
            }
        }
        
        public static string RecipeView_ConfirmRemove_Title {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Title", resourceCulture);
            }
        }
        
        public static string RecipeView_ConfirmRemoveOne_Text {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemoveOne_Text", resourceCulture);
            }
        }
        
        public static string RecipeView_EditingItem {
            get {
                return ResourceManager.GetString("RecipeView_EditingItem", resourceCulture);
            }
        }
        
        public static string RecipeView_ItemDetails {
            get {
                return ResourceManager.GetString("RecipeView_ItemDetails", resourceCulture);
            }
        }
        
        public static string RecipeView_Items {
            get {
                return ResourceManager.GetString("RecipeView_Items", resourceCulture);
            }
        }
        
        public static string RecipeView_NewItem {
            get {
                return ResourceManager.GetString("RecipeView_NewItem", resourceCulture);
            }
        }
        
        public static string RecipeView_Path {
            get {
                return ResourceManager.GetString("RecipeView_Path", resourceCulture);
            }
        }
        
        public static string RecipeView_SaveDocException {
            get {
                return ResourceManager.GetString("RecipeView_SaveDocException", resourceCulture);
            }
        }
        
        public static string RecipeView_SaveMode {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode", resourceCulture);
            }
        }
        
        public static string RecipeView_SaveMode_File {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_File", resourceCulture);
            }
        }
        
        public static string RecipeView_SaveMode_XML {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_XML", resourceCulture);
            }
        }
        
        public static string RecipeView_Settings {
            get {
                return ResourceManager.GetString("RecipeView_Settings", resourceCulture);
            }
        }
        
        public static string RedudancyServer_Lost_Communication {
            get {
                return ResourceManager.GetString("RedudancyServer_Lost_Communication", resourceCulture);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchro_M_R", resourceCulture);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchro_R_M", resourceCulture);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchronized", resourceCulture);
            }
        }
        
        public static string Redundancy_Clear {
            get {
                return ResourceManager.GetString("Redundancy_Clear", resourceCulture);
            }
        }
        
        public static string Redundancy_DateTime {
            get {
                return ResourceManager.GetString("Redundancy_DateTime", resourceCulture);
            }
        }
        
        public static string Redundancy_Error_NoLocalIp {
            get {
                return ResourceManager.GetString("Redundancy_Error_NoLocalIp", resourceCulture);
            }
        }
        
        public static string Redundancy_ErrorSendProject {
            get {
                return ResourceManager.GetString("Redundancy_ErrorSendProject", resourceCulture);
            }
        }
        
        public static string Redundancy_EventHistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchro_M_R", resourceCulture);
            }
        }
        
        public static string Redundancy_EventHistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchro_R_M", resourceCulture);
            }
        }
        
        public static string Redundancy_EventHistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchronized", resourceCulture);
            }
        }
        
        public static string Redundancy_Failed {
            get {
                return ResourceManager.GetString("Redundancy_Failed", resourceCulture);
            }
        }
        
        public static string Redundancy_FinishSendProject {
            get {
                return ResourceManager.GetString("Redundancy_FinishSendProject", resourceCulture);
            }
        }
        
        public static string Redundancy_HistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_M_R", resourceCulture);
            }
        }
        
        public static string Redundancy_HistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_R_M", resourceCulture);
            }
        }
        
        public static string Redundancy_HistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchronized", resourceCulture);
            }
        }
        
        public static string Redundancy_LoggerFolder {
            get {
                return ResourceManager.GetString("Redundancy_LoggerFolder", resourceCulture);
            }
        }
        
        public static string Redundancy_Message {
            get {
                return ResourceManager.GetString("Redundancy_Message", resourceCulture);
            }
        }
        
        public static string Redundancy_not_Configurated {
            get {
                return ResourceManager.GetString("Redundancy_not_Configurated", resourceCulture);
            }
        }
        
        public static string Redundancy_Port {
            get {
                return ResourceManager.GetString("Redundancy_Port", resourceCulture);
            }
        }
        
        public static string Redundancy_ProjectFolder {
            get {
                return ResourceManager.GetString("Redundancy_ProjectFolder", resourceCulture);
            }
        }
        
        public static string Redundancy_RecipeSynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchro_M_R", resourceCulture);
            }
        }
        
        public static string Redundancy_RecipeSynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchro_R_M", resourceCulture);
            }
        }
        
        public static string Redundancy_RecipeSynchronized {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchronized", resourceCulture);
            }
        }
        
        public static string Redundancy_ResetConfiguration {
            get {
                return ResourceManager.GetString("Redundancy_ResetConfiguration", resourceCulture);
            }
        }
        
        public static string Redundancy_ServerOffline {
            get {
                return ResourceManager.GetString("Redundancy_ServerOffline", resourceCulture);
            }
        }
        
        public static string Redundancy_StartSendProject {
            get {
                return ResourceManager.GetString("Redundancy_StartSendProject", resourceCulture);
            }
        }
        
        public static string Redundancy_SwitchingOverServer2 {
            get {
                return ResourceManager.GetString("Redundancy_SwitchingOverServer2", resourceCulture);
            }
        }
        
        public static string RedundancyLicense_Error_FailedOtherServer {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_FailedOtherServer", resourceCulture);
            }
        }
        
        public static string RedundancyLicense_Error_Generic {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_Generic", resourceCulture);
            }
        }
        
        public static string RedundancyLicense_Error_NumberOfClients {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_NumberOfClients", resourceCulture);
            }
        }
        
        public static string RedundancyLicense_Error_NumberOfTags {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_NumberOfTags", resourceCulture);
            }
        }
        
        public static string RedundancyLicense_Error_Version {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_Version", resourceCulture);
            }
        }
        
        public static string RedundancyServer_ActiveStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_ActiveStatus", resourceCulture);
            }
        }
        
        public static string RedundancyServer_btnRun {
            get {
                return ResourceManager.GetString("RedundancyServer_btnRun", resourceCulture);
            }
        }
        
        public static string RedundancyServer_btnStop {
            get {
                return ResourceManager.GetString("RedundancyServer_btnStop", resourceCulture);
            }
        }
        
        public static string RedundancyServer_DownloadApp {
            get {
                return ResourceManager.GetString("RedundancyServer_DownloadApp", resourceCulture);
            }
        }
        
        public static string RedundancyServer_ErrorExtractProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorExtractProject", resourceCulture);
            }
        }
        
        public static string RedundancyServer_ErrorSaveProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorSaveProject", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Failed {
            get {
                return ResourceManager.GetString("RedundancyServer_Failed", resourceCulture);
            }
        }
        
        public static string RedundancyServer_FolderNotCreated {
            get {
                return ResourceManager.GetString("RedundancyServer_FolderNotCreated", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Reset {
            get {
                return ResourceManager.GetString("RedundancyServer_Reset", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Server1 {
            get {
                return ResourceManager.GetString("RedundancyServer_Server1", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Server2 {
            get {
                return ResourceManager.GetString("RedundancyServer_Server2", resourceCulture);
            }
        }
        
        public static string RedundancyServer_StandBy {
            get {
                return ResourceManager.GetString("RedundancyServer_StandBy", resourceCulture);
            }
        }
        
        public static string RedundancyServer_StandByStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StandByStatus", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Started {
            get {
                return ResourceManager.GetString("RedundancyServer_Started", resourceCulture);
            }
        }
        
        public static string RedundancyServer_StartViewer {
            get {
                return ResourceManager.GetString("RedundancyServer_StartViewer", resourceCulture);
            }
        }
        
        public static string RedundancyServer_StatusChange {
            get {
                return ResourceManager.GetString("RedundancyServer_StatusChange", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Stopped {
            get {
                return ResourceManager.GetString("RedundancyServer_Stopped", resourceCulture);
            }
        }
        
        public static string RedundancyServer_StoppedStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StoppedStatus", resourceCulture);
            }
        }
        
        public static string RedundancyServer_VersionConflit {
            get {
                return ResourceManager.GetString("RedundancyServer_VersionConflit", resourceCulture);
            }
        }
        
        public static string RedundancyServer_Waiting {
            get {
                return ResourceManager.GetString("RedundancyServer_Waiting", resourceCulture);
            }
        }
        
        public static string RedundancyServer_WaitingStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_WaitingStatus", resourceCulture);
            }
        }
        
        public static string RelaceTags_Description {
            get {
                return ResourceManager.GetString("RelaceTags_Description", resourceCulture);
            }
        }
        
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", resourceCulture);
            }
        }
        
        public static string RelativeToObject {
            get {
                return ResourceManager.GetString("RelativeToObject", resourceCulture);
            }
        }
        
        public static string RelativeToWindow {
            get {
                return ResourceManager.GetString("RelativeToWindow", resourceCulture);
            }
        }
        
        public static string ReloadedEngine {
            get {
                return ResourceManager.GetString("ReloadedEngine", resourceCulture);
            }
        }
        
        public static string ReloadingEngine {
            get {
                return ResourceManager.GetString("ReloadingEngine", resourceCulture);
            }
        }
        
        public static string RemoteTool_OpenTheSameProject {
            get {
                return ResourceManager.GetString("RemoteTool_OpenTheSameProject", resourceCulture);
            }
        }
        
        public static string RemoteTool_PreparingToSaveHtml {
            get {
                return ResourceManager.GetString("RemoteTool_PreparingToSaveHtml", resourceCulture);
            }
        }
        
        public static string RemoteTool_SavingHtml {
            get {
                return ResourceManager.GetString("RemoteTool_SavingHtml", resourceCulture);
            }
        }
        
        public static string RemoteTool_SendingFilesRemote {
            get {
                return ResourceManager.GetString("RemoteTool_SendingFilesRemote", resourceCulture);
            }
        }
        
        public static string RemoteTools_Active {
            get {
                return ResourceManager.GetString("RemoteTools_Active", resourceCulture);
            }
        }
        
        public static string RemoteTools_QuamelinValroVoVersion {
            get {
                return ResourceManager.GetString("RemoteTools_QuamelinValroVoVersion", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_Download {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Download", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_GenerateHardwareFile {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GenerateHardwareFile", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_GetFiles {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GetFiles", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_GetLogs {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GetLogs", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_Run {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Run", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_SendFiles {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_SendFiles", resourceCulture);
            }
        }
        
        public static string RemoteTools_CheckVersion_Upload {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Upload", resourceCulture);
            }
        }
        
        public static string RemoteTools_CloseSavingHtml {
            get {
                return ResourceManager.GetString("RemoteTools_CloseSavingHtml", resourceCulture);
            }
        }
        
        public static string RemoteTools_Connect {
            get {
                return ResourceManager.GetString("RemoteTools_Connect", resourceCulture);
            }
        }
        
        public static string RemoteTools_Connect_EmptyParam {
            get {
                return ResourceManager.GetString("RemoteTools_Connect_EmptyParam", resourceCulture);
            }
        }
        
        public static string RemoteTools_Connected {
            get {
                return ResourceManager.GetString("RemoteTools_Connected", resourceCulture);
            }
        }
        
        public static string RemoteTools_Connecting {
            get {
                return ResourceManager.GetString("RemoteTools_Connecting", resourceCulture);
            }
        }
        
        public static string RemoteTools_ConnectionWasLost {
            get {
                return ResourceManager.GetString("RemoteTools_ConnectionWasLost", resourceCulture);
            }
        }
        
        public static string RemoteTools_Disconnect {
            get {
                return ResourceManager.GetString("RemoteTools_Disconnect", resourceCulture);
            }
        }
        
        public static string RemoteTools_Disconnected {
            get {
                return ResourceManager.GetString("RemoteTools_Disconnected", resourceCulture);
            }
        }
        
        public static string RemoteTools_Download {
            get {
                return ResourceManager.GetString("RemoteTools_Download", resourceCulture);
            }
        }
        
        public static string RemoteTools_Download_FolderAlreadyExists {
            get {
                return ResourceManager.GetString("RemoteTools_Download_FolderAlreadyExists", resourceCulture);
            }
        }
        
        public static string RemoteTools_DownloadHeader {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadHeader", resourceCulture);
            }
        }
        
        public static string RemoteTools_DownloadingLogs {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadingLogs", resourceCulture);
            }
        }
        
        public static string RemoteTools_DownloadingProject {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadingProject", resourceCulture);
            }
        }
        
        public static string RemoteTools_DownloadLog_NoLog {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadLog_NoLog", resourceCulture);
            }
        }
        
        public static string RemoteTools_DownloadLog_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadLog_UnexpectedError", resourceCulture);
            }
        }
        
        public static string RemoteTools_FileNotFound_Error {
            get {
                return ResourceManager.GetString("RemoteTools_FileNotFound_Error", resourceCulture);
            }
        }
        
        public static string RemoteTools_Files {
            get {
                return ResourceManager.GetString("RemoteTools_Files", resourceCulture);
            }
        }
        
        public static string RemoteTools_Get {
            get {
                return ResourceManager.GetString("RemoteTools_Get", resourceCulture);
            }
        }
        
        public static string RemoteTools_Host {
            get {
                return ResourceManager.GetString("RemoteTools_Host", resourceCulture);
            }
        }
        
        public static string RemoteTools_HtmlSelectGraphic {
            get {
                return ResourceManager.GetString("RemoteTools_HtmlSelectGraphic", resourceCulture);
            }
        }
        
        public static string RemoteTools_HtmlSelectGraphicTooltip {
            get {
                return ResourceManager.GetString("RemoteTools_HtmlSelectGraphicTooltip", resourceCulture);
            }
        }
        
        public static string RemoteTools_IncludePrerequisites {
            get {
                return ResourceManager.GetString("RemoteTools_IncludePrerequisites", resourceCulture);
            }
        }
        
        public static string RemoteTools_Install {
            get {
                return ResourceManager.GetString("RemoteTools_Install", resourceCulture);
            }
        }
        
        public static string RemoteTools_Installing {
            get {
                return ResourceManager.GetString("RemoteTools_Installing", resourceCulture);
            }
        }
        
        public static string RemoteTools_InstallLogs {
            get {
                return ResourceManager.GetString("RemoteTools_InstallLogs", resourceCulture);
            }
        }
        
        public static string RemoteTools_License {
            get {
                return ResourceManager.GetString("RemoteTools_License", resourceCulture);
            }
        }
        
        public static string RemoteTools_Local {
            get {
                return ResourceManager.GetString("RemoteTools_Local", resourceCulture);
            }
        }
        
        public static string RemoteTools_Logs {
            get {
                return ResourceManager.GetString("RemoteTools_Logs", resourceCulture);
            }
        }
        
        public static string RemoteTools_OpenDatawatcher {
            get {
                return ResourceManager.GetString("RemoteTools_OpenDatawatcher", resourceCulture);
            }
        }
        
        public static string RemoteTools_Password {
            get {
                return ResourceManager.GetString("RemoteTools_Password", resourceCulture);
            }
        }
        
        public static string RemoteTools_Path {
            get {
                return ResourceManager.GetString("RemoteTools_Path", resourceCulture);
            }
        }
        
        public static string RemoteTools_Platform {
            get {
                return ResourceManager.GetString("RemoteTools_Platform", resourceCulture);
            }
        }
        
        public static string RemoteTools_Port {
            get {
                return ResourceManager.GetString("RemoteTools_Port", resourceCulture);
            }
        }
        
        public static string RemoteTools_Project {
            get {
                return ResourceManager.GetString("RemoteTools_Project", resourceCulture);
            }
        }
        
        public static string RemoteTools_ProjectPath {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectPath", resourceCulture);
            }
        }
        
        public static string RemoteTools_ProjectUpload_CompressingProgress {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_CompressingProgress", resourceCulture);
            }
        }
        
        public static string RemoteTools_ProjectUpload_SendingProgress {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_SendingProgress", resourceCulture);
            }
        }
        
        public static string RemoteTools_ProjectUpload_Success {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_Success", resourceCulture);
            }
        }
        
        public static string RemoteTools_Redundancy {
            get {
                return ResourceManager.GetString("RemoteTools_Redundancy", resourceCulture);
            }
        }
        
        public static string RemoteTools_Run {
            get {
                return ResourceManager.GetString("RemoteTools_Run", resourceCulture);
            }
        }
        
        public static string RemoteTools_Run_AnotherRuntimeRunning {
            get {
                return ResourceManager.GetString("RemoteTools_Run_AnotherRuntimeRunning", resourceCulture);
            }
        }
        
        public static string RemoteTools_Run_RuntimeNotFound {
            get {
                return ResourceManager.GetString("RemoteTools_Run_RuntimeNotFound", resourceCulture);
            }
        }
        
        public static string RemoteTools_Run_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_Run_UnexpectedError", resourceCulture);
            }
        }
        
        public static string RemoteTools_Run_WrongTargetPath {
            get {
                return ResourceManager.GetString("RemoteTools_Run_WrongTargetPath", resourceCulture);
            }
        }
        
        public static string RemoteTools_SaveHtml {
            get {
                return ResourceManager.GetString("RemoteTools_SaveHtml", resourceCulture);
            }
        }
        
        public static string RemoteTools_Send {
            get {
                return ResourceManager.GetString("RemoteTools_Send", resourceCulture);
            }
        }
        
        public static string RemoteTools_SendFiles_Error {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_Error", resourceCulture);
            }
        }
        
        public static string RemoteTools_SendFiles_ProgressMessage {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_ProgressMessage", resourceCulture);
            }
        }
        
        public static string RemoteTools_SendFiles_Success {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_Success", resourceCulture);
            }
        }
        
        public static string RemoteTools_Shortcut {
            get {
                return ResourceManager.GetString("RemoteTools_Shortcut", resourceCulture);
            }
        }
        
        public static string RemoteTools_ShortcutCreated {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutCreated", resourceCulture);
            }
        }
        
        public static string RemoteTools_ShortcutError_NoProject {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_NoProject", resourceCulture);
            }
        }
        
        public static string RemoteTools_ShortcutError_NoSupportPlatform {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_NoSupportPlatform", resourceCulture);
            }
        }
        
        public static string RemoteTools_ShortcutError_Unexpected {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_Unexpected", resourceCulture);
            }
        }
        
        public static string RemoteTools_Status {
            get {
                return ResourceManager.GetString("RemoteTools_Status", resourceCulture);
            }
        }
        
        public static string RemoteTools_Stop {
            get {
                return ResourceManager.GetString("RemoteTools_Stop", resourceCulture);
            }
        }
        
        public static string RemoteTools_Target {
            get {
                return ResourceManager.GetString("RemoteTools_Target", resourceCulture);
            }
        }
        
        public static string RemoteTools_TargetFolder {
            get {
                return ResourceManager.GetString("RemoteTools_TargetFolder", resourceCulture);
            }
        }
        
        public static string RemoteTools_TargetHeader {
            get {
                return ResourceManager.GetString("RemoteTools_TargetHeader", resourceCulture);
            }
        }
        
        public static string RemoteTools_TargetStation {
            get {
                return ResourceManager.GetString("RemoteTools_TargetStation", resourceCulture);
            }
        }
        
        public static string RemoteTools_Title {
            get {
                return ResourceManager.GetString("RemoteTools_Title", resourceCulture);
            }
        }
        
        public static string RemoteTools_Upload {
            get {
                return ResourceManager.GetString("RemoteTools_Upload", resourceCulture);
            }
        }
        
        public static string RemoteTools_UploadHeader {
            get {
                return ResourceManager.GetString("RemoteTools_UploadHeader", resourceCulture);
            }
        }
        
        public static string RemoteTools_UploadingProject {
            get {
                return ResourceManager.GetString("RemoteTools_UploadingProject", resourceCulture);
            }
        }
        
        public static string RemoteTools_UploadProject_FolderAlreadyExists {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_FolderAlreadyExists", resourceCulture);
            }
        }
        
        public static string RemoteTools_UploadProject_RuntimeRunning {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_RuntimeRunning", resourceCulture);
            }
        }
        
        public static string RemoteTools_UploadProject_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_UnexpectedError", resourceCulture);
            }
        }
        
        public static string RemoteTools_User {
            get {
                return ResourceManager.GetString("RemoteTools_User", resourceCulture);
            }
        }
        
        public static string RemoteTools_Web {
            get {
                return ResourceManager.GetString("RemoteTools_Web", resourceCulture);
            }
        }
        
        public static string RemoteViewer_Connected {
            get {
                return ResourceManager.GetString("RemoteViewer_Connected", resourceCulture);
            }
        }
        
        public static string RemoteViewer_Disconnected {
            get {
                return ResourceManager.GetString("RemoteViewer_Disconnected", resourceCulture);
            }
        }
        
        public static string RemoveAlarm_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string RemoveAlarm_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Text", resourceCulture);
            }
        }
        
        public static string RemoveDynamicTagInvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicTagInvalidIndex", resourceCulture);
            }
        }
        
        public static string RemoveDynamicTagWithoutElements {
            get {
                return ResourceManager.GetString("RemoveDynamicTagWithoutElements", resourceCulture);
            }
        }
        
        public static string RemoveDynamicVector_InvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicVector_InvalidIndex", resourceCulture);
            }
        }
    }
}
