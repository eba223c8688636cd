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
                return ResourceManager.GetString("Rbs_StopFlowchart_Debug", eD54ywBtt6v);
            }
        }
        
        public static string RBS_Then {
            get {
                return ResourceManager.GetString("RBS_Then", eD54ywBtt6v);
            }
        }
        
        public static string Reactivate_License {
            get {
                return ResourceManager.GetString("Reactivate_License", eD54ywBtt6v);
            }
        }
        
        public static string Reactivate_License_Error {
            get {
                return ResourceManager.GetString("Reactivate_License_Error", eD54ywBtt6v);
            }
        }
        
        public static string Reactivate_License_OK {
            get {
                return ResourceManager.GetString("Reactivate_License_OK", eD54ywBtt6v);
            }
        }
        
        public static string ReactivateLicense_Validate {
            get {
                return ResourceManager.GetString("ReactivateLicense_Validate", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_Error_SameName {
            get {
                return ResourceManager.GetString("Recipe_Error_SameName", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_ImportFail {
            get {
                return ResourceManager.GetString("Recipe_ImportFail", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_Path_NoExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_NoExtension", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_Path_WrongExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_WrongExtension", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_PathFile {
            get {
                return ResourceManager.GetString("Recipe_PathFile", eD54ywBtt6v);
            }
        }
        
        public static string Recipe_Save_Error_Directory {
            get {
                return ResourceManager.GetString("Recipe_Save_Error_Directory", eD54ywBtt6v);
            }
        }
        
        public static string RecipeDocNotFound {
            get {
                return ResourceManager.GetString("RecipeDocNotFound", eD54ywBtt6v);
            }
        }
        
        public static string RecipeDocNotFound_Rezept {
            get {
                return ResourceManager.GetString("RecipeDocNotFound Rezept", eD54ywBtt6v);
            }
        }
        
        public static string RecipeDocument_ErrorFileNotFound {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorFileNotFound", eD54ywBtt6v);
            }
        }
        
        public static string RecipeDocument_ErrorLoadingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorLoadingDocument", eD54ywBtt6v);
            }
        }
        
        public static string RecipeDocument_ErrorProcessingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorProcessingDocument", eD54ywBtt6v);
            }
        }
        
        public static string RecipeEditor_Name {
            get {
                return ResourceManager.GetString("RecipeEditor_Name", eD54ywBtt6v);
            }
        }
        
        public static string RecipeInvalidTag {
            get {
                return ResourceManager.GetString("RecipeInvalidTag", eD54ywBtt6v);
            }
        }
        
        public static string RecipeLoad_FileNotFound {
            get {
                return ResourceManager.GetString("RecipeLoad_FileNotFound", eD54ywBtt6v);
            }
        }
        
        public static string RecipeRefresh {
            get {
                return ResourceManager.GetString("RecipeRefresh", eD54ywBtt6v);
            }
        }
        
        public static string RecipeType {
            get {
                return ResourceManager.GetString("RecipeType", eD54ywBtt6v);
            }
        }
        
        public static string RecipeUtil_EmptyRpfPathError {
            get {
                return ResourceManager.GetString("RecipeUtil_EmptyRpfPathError", eD54ywBtt6v);
            }
        }
        
        public static string RecipeUtil_NameArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_NameArgException", eD54ywBtt6v);
            }
        }
        
        public static string RecipeUtil_TagsArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_TagsArgException", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_BrowseTitle {
            get {
                return ResourceManager.GetString("RecipeView_BrowseTitle", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_ConfirmRemove_Text {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Text", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_ConfirmRemove_Title {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Title", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_ConfirmRemoveOne_Text {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemoveOne_Text", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_EditingItem {
            get {
                return ResourceManager.GetString("RecipeView_EditingItem", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_ItemDetails {
            get {
                return ResourceManager.GetString("RecipeView_ItemDetails", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_Items {
            get {
                return ResourceManager.GetString("RecipeView_Items", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_NewItem {
            get {
                return ResourceManager.GetString("RecipeView_NewItem", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_Path {
            get {
                return ResourceManager.GetString("RecipeView_Path", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_SaveDocException {
            get {
                return ResourceManager.GetString("RecipeView_SaveDocException", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_SaveMode {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_SaveMode_File {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_File", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_SaveMode_XML {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_XML", eD54ywBtt6v);
            }
        }
        
        public static string RecipeView_Settings {
            get {
                return ResourceManager.GetString("RecipeView_Settings", eD54ywBtt6v);
            }
        }
        
        public static string RedudancyServer_Lost_Communication {
            get {
                return ResourceManager.GetString("RedudancyServer_Lost_Communication", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchro_M_R", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchro_R_M", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_AlarmHistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_AlarmHistorySynchronized", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_Clear {
            get {
                return ResourceManager.GetString("Redundancy_Clear", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_DateTime {
            get {
                return ResourceManager.GetString("Redundancy_DateTime", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_Error_NoLocalIp {
            get {
                return ResourceManager.GetString("Redundancy_Error_NoLocalIp", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_ErrorSendProject {
            get {
                return ResourceManager.GetString("Redundancy_ErrorSendProject", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_EventHistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchro_M_R", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_EventHistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchro_R_M", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_EventHistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_EventHistorySynchronized", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_Failed {
            get {
                return ResourceManager.GetString("Redundancy_Failed", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_FinishSendProject {
            get {
                return ResourceManager.GetString("Redundancy_FinishSendProject", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_HistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_M_R", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_HistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_R_M", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_HistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchronized", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_LoggerFolder {
            get {
                return ResourceManager.GetString("Redundancy_LoggerFolder", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_Message {
            get {
                return ResourceManager.GetString("Redundancy_Message", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_not_Configurated {
            get {
                return ResourceManager.GetString("Redundancy_not_Configurated", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_Port {
            get {
                return ResourceManager.GetString("Redundancy_Port", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_ProjectFolder {
            get {
                return ResourceManager.GetString("Redundancy_ProjectFolder", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_RecipeSynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchro_M_R", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_RecipeSynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchro_R_M", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_RecipeSynchronized {
            get {
                return ResourceManager.GetString("Redundancy_RecipeSynchronized", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_ResetConfiguration {
            get {
                return ResourceManager.GetString("Redundancy_ResetConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_ServerOffline {
            get {
                return ResourceManager.GetString("Redundancy_ServerOffline", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_StartSendProject {
            get {
                return ResourceManager.GetString("Redundancy_StartSendProject", eD54ywBtt6v);
            }
        }
        
        public static string Redundancy_SwitchingOverServer2 {
            get {
                return ResourceManager.GetString("Redundancy_SwitchingOverServer2", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyLicense_Error_FailedOtherServer {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_FailedOtherServer", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyLicense_Error_Generic {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_Generic", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyLicense_Error_NumberOfClients {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_NumberOfClients", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyLicense_Error_NumberOfTags {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_NumberOfTags", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyLicense_Error_Version {
            get {
                return ResourceManager.GetString("RedundancyLicense_Error_Version", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_ActiveStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_ActiveStatus", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_btnRun {
            get {
                return ResourceManager.GetString("RedundancyServer_btnRun", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_btnStop {
            get {
                return ResourceManager.GetString("RedundancyServer_btnStop", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_DownloadApp {
            get {
                return ResourceManager.GetString("RedundancyServer_DownloadApp", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_ErrorExtractProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorExtractProject", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_ErrorSaveProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorSaveProject", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Failed {
            get {
                return ResourceManager.GetString("RedundancyServer_Failed", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_FolderNotCreated {
            get {
                return ResourceManager.GetString("RedundancyServer_FolderNotCreated", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Reset {
            get {
                return ResourceManager.GetString("RedundancyServer_Reset", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Server1 {
            get {
                return ResourceManager.GetString("RedundancyServer_Server1", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Server2 {
            get {
                return ResourceManager.GetString("RedundancyServer_Server2", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_StandBy {
            get {
                return ResourceManager.GetString("RedundancyServer_StandBy", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_StandByStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StandByStatus", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Started {
            get {
                return ResourceManager.GetString("RedundancyServer_Started", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_StartViewer {
            get {
                return ResourceManager.GetString("RedundancyServer_StartViewer", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_StatusChange {
            get {
                return ResourceManager.GetString("RedundancyServer_StatusChange", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Stopped {
            get {
                return ResourceManager.GetString("RedundancyServer_Stopped", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_StoppedStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StoppedStatus", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_VersionConflit {
            get {
                return ResourceManager.GetString("RedundancyServer_VersionConflit", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_Waiting {
            get {
                return ResourceManager.GetString("RedundancyServer_Waiting", eD54ywBtt6v);
            }
        }
        
        public static string RedundancyServer_WaitingStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_WaitingStatus", eD54ywBtt6v);
            }
        }
        
        public static string RelaceTags_Description {
            get {
                return ResourceManager.GetString("RelaceTags_Description", eD54ywBtt6v);
            }
        }
        
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", eD54ywBtt6v);
            }
        }
        
        public static string RelativeToObject {
            get {
                return ResourceManager.GetString("RelativeToObject", eD54ywBtt6v);
            }
        }
        
        public static string RelativeToWindow {
            get {
                return ResourceManager.GetString("RelativeToWindow", eD54ywBtt6v);
            }
        }
        
        public static string ReloadedEngine {
            get {
                return ResourceManager.GetString("ReloadedEngine", eD54ywBtt6v);
            }
        }
        
        public static string ReloadingEngine {
            get {
                return ResourceManager.GetString("ReloadingEngine", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTool_OpenTheSameProject {
            get {
                return ResourceManager.GetString("RemoteTool_OpenTheSameProject", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTool_PreparingToSaveHtml {
            get {
                return ResourceManager.GetString("RemoteTool_PreparingToSaveHtml", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTool_SavingHtml {
            get {
                return ResourceManager.GetString("RemoteTool_SavingHtml", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTool_SendingFilesRemote {
            get {
                return ResourceManager.GetString("RemoteTool_SendingFilesRemote", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Active {
            get {
                return ResourceManager.GetString("RemoteTools_Active", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_QuamelinValroVoVersion {
            get {
                return ResourceManager.GetString("RemoteTools_QuamelinValroVoVersion", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_Download {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Download", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_GenerateHardwareFile {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GenerateHardwareFile", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_GetFiles {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GetFiles", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_GetLogs {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_GetLogs", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_Run {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Run", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_SendFiles {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_SendFiles", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CheckVersion_Upload {
            get {
                return ResourceManager.GetString("RemoteTools_CheckVersion_Upload", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_CloseSavingHtml {
            get {
                return ResourceManager.GetString("RemoteTools_CloseSavingHtml", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Connect {
            get {
                return ResourceManager.GetString("RemoteTools_Connect", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Connect_EmptyParam {
            get {
                return ResourceManager.GetString("RemoteTools_Connect_EmptyParam", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Connected {
            get {
                return ResourceManager.GetString("RemoteTools_Connected", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Connecting {
            get {
                return ResourceManager.GetString("RemoteTools_Connecting", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ConnectionWasLost {
            get {
                return ResourceManager.GetString("RemoteTools_ConnectionWasLost", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Disconnect {
            get {
                return ResourceManager.GetString("RemoteTools_Disconnect", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Disconnected {
            get {
                return ResourceManager.GetString("RemoteTools_Disconnected", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Download {
            get {
                return ResourceManager.GetString("RemoteTools_Download", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Download_FolderAlreadyExists {
            get {
                return ResourceManager.GetString("RemoteTools_Download_FolderAlreadyExists", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_DownloadHeader {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadHeader", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_DownloadingLogs {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadingLogs", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_DownloadingProject {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadingProject", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_DownloadLog_NoLog {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadLog_NoLog", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_DownloadLog_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_DownloadLog_UnexpectedError", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_FileNotFound_Error {
            get {
                return ResourceManager.GetString("RemoteTools_FileNotFound_Error", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Files {
            get {
                return ResourceManager.GetString("RemoteTools_Files", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Get {
            get {
                return ResourceManager.GetString("RemoteTools_Get", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Host {
            get {
                return ResourceManager.GetString("RemoteTools_Host", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_HtmlSelectGraphic {
            get {
                return ResourceManager.GetString("RemoteTools_HtmlSelectGraphic", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_HtmlSelectGraphicTooltip {
            get {
                return ResourceManager.GetString("RemoteTools_HtmlSelectGraphicTooltip", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_IncludePrerequisites {
            get {
                return ResourceManager.GetString("RemoteTools_IncludePrerequisites", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Install {
            get {
                return ResourceManager.GetString("RemoteTools_Install", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Installing {
            get {
                return ResourceManager.GetString("RemoteTools_Installing", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_InstallLogs {
            get {
                return ResourceManager.GetString("RemoteTools_InstallLogs", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_License {
            get {
                return ResourceManager.GetString("RemoteTools_License", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Local {
            get {
                return ResourceManager.GetString("RemoteTools_Local", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Logs {
            get {
                return ResourceManager.GetString("RemoteTools_Logs", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_OpenDatawatcher {
            get {
                return ResourceManager.GetString("RemoteTools_OpenDatawatcher", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Password {
            get {
                return ResourceManager.GetString("RemoteTools_Password", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Path {
            get {
                return ResourceManager.GetString("RemoteTools_Path", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Platform {
            get {
                return ResourceManager.GetString("RemoteTools_Platform", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Port {
            get {
                return ResourceManager.GetString("RemoteTools_Port", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Project {
            get {
                return ResourceManager.GetString("RemoteTools_Project", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ProjectPath {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectPath", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ProjectUpload_CompressingProgress {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_CompressingProgress", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ProjectUpload_SendingProgress {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_SendingProgress", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ProjectUpload_Success {
            get {
                return ResourceManager.GetString("RemoteTools_ProjectUpload_Success", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Redundancy {
            get {
                return ResourceManager.GetString("RemoteTools_Redundancy", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Run {
            get {
                return ResourceManager.GetString("RemoteTools_Run", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Run_AnotherRuntimeRunning {
            get {
                return ResourceManager.GetString("RemoteTools_Run_AnotherRuntimeRunning", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Run_RuntimeNotFound {
            get {
                return ResourceManager.GetString("RemoteTools_Run_RuntimeNotFound", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Run_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_Run_UnexpectedError", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Run_WrongTargetPath {
            get {
                return ResourceManager.GetString("RemoteTools_Run_WrongTargetPath", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_SaveHtml {
            get {
                return ResourceManager.GetString("RemoteTools_SaveHtml", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Send {
            get {
                return ResourceManager.GetString("RemoteTools_Send", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_SendFiles_Error {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_Error", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_SendFiles_ProgressMessage {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_ProgressMessage", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_SendFiles_Success {
            get {
                return ResourceManager.GetString("RemoteTools_SendFiles_Success", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Shortcut {
            get {
                return ResourceManager.GetString("RemoteTools_Shortcut", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ShortcutCreated {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutCreated", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ShortcutError_NoProject {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_NoProject", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ShortcutError_NoSupportPlatform {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_NoSupportPlatform", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_ShortcutError_Unexpected {
            get {
                return ResourceManager.GetString("RemoteTools_ShortcutError_Unexpected", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Status {
            get {
                return ResourceManager.GetString("RemoteTools_Status", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Stop {
            get {
                return ResourceManager.GetString("RemoteTools_Stop", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Target {
            get {
                return ResourceManager.GetString("RemoteTools_Target", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_TargetFolder {
            get {
                return ResourceManager.GetString("RemoteTools_TargetFolder", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_TargetHeader {
            get {
                return ResourceManager.GetString("RemoteTools_TargetHeader", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_TargetStation {
            get {
                return ResourceManager.GetString("RemoteTools_TargetStation", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Title {
            get {
                return ResourceManager.GetString("RemoteTools_Title", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Upload {
            get {
                return ResourceManager.GetString("RemoteTools_Upload", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_UploadHeader {
            get {
                return ResourceManager.GetString("RemoteTools_UploadHeader", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_UploadingProject {
            get {
                return ResourceManager.GetString("RemoteTools_UploadingProject", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_UploadProject_FolderAlreadyExists {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_FolderAlreadyExists", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_UploadProject_RuntimeRunning {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_RuntimeRunning", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_UploadProject_UnexpectedError {
            get {
                return ResourceManager.GetString("RemoteTools_UploadProject_UnexpectedError", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_User {
            get {
                return ResourceManager.GetString("RemoteTools_User", eD54ywBtt6v);
            }
        }
        
        public static string RemoteTools_Web {
            get {
                return ResourceManager.GetString("RemoteTools_Web", eD54ywBtt6v);
            }
        }
        
        public static string RemoteViewer_Connected {
            get {
                return ResourceManager.GetString("RemoteViewer_Connected", eD54ywBtt6v);
            }
        }
        
        public static string RemoteViewer_Disconnected {
            get {
                return ResourceManager.GetString("RemoteViewer_Disconnected", eD54ywBtt6v);
            }
        }
        
        public static string RemoveAlarm_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Caption", eD54ywBtt6v);
            }
        }
        
        public static string RemoveAlarm_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string RemoveDynamicTagInvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicTagInvalidIndex", eD54ywBtt6v);
            }
        }
        
        public static string RemoveDynamicTagWithoutElements {
            get {
                return ResourceManager.GetString("RemoveDynamicTagWithoutElements", eD54ywBtt6v);
            }
        }
        
        public static string RemoveDynamicVector_InvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicVector_InvalidIndex", eD54ywBtt6v);
            }
        }
    }
}
