namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        public static string TunEngItem_Event_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_Event_RightToLeft", resourceCulture);
            }
        }
        
        public static string TunEngItem_EventError_LeftToRight {
            get {
                return ResourceManager.GetString("TunEngItem_EventError_LeftToRight", resourceCulture);
            }
        }
        
        public static string TunEngItem_EventError_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_EventError_RightToLeft", resourceCulture);
            }
        }
        
        public static string TunEngItem_OnLoad_Both {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_Both", resourceCulture);
            }
        }
        
        public static string TunEngItem_OnLoad_LeftToRight {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_LeftToRight", resourceCulture);
            }
        }
        
        public static string TunEngItem_OnLoad_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_RightToLeft", resourceCulture);
            }
        }
        
        public static string TunItem_DifferentTagType {
            get {
                return ResourceManager.GetString("TunItem_DifferentTagType", resourceCulture);
            }
        }
        
        public static string TunItemView_From {
            get {
                return ResourceManager.GetString("TunItemView_From", resourceCulture);
            }
        }
        
        public static string TunItemView_NotATag {
            get {
                return ResourceManager.GetString("TunItemView_NotATag", resourceCulture);
            }
        }
        
        public static string TunItemView_NotValidLeft {
            get {
                return ResourceManager.GetString("TunItemView_NotValidLeft", resourceCulture);
            }
        }
        
        public static string TunItemView_NotValidRight {
            get {
                return ResourceManager.GetString("TunItemView_NotValidRight", resourceCulture);
            }
        }
        
        public static string TunItemView_Title {
            get {
                return ResourceManager.GetString("TunItemView_Title", resourceCulture);
            }
        }
        
        public static string TunItemView_To {
            get {
                return ResourceManager.GetString("TunItemView_To", resourceCulture);
            }
        }
        
        public static string TunnError_Empty {
            get {
                return ResourceManager.GetString("TunnError_Empty", resourceCulture);
            }
        }
        
        public static string TunnWarning {
            get {
                return ResourceManager.GetString("TunnWarning", resourceCulture);
            }
        }
        
        public static string TunUtil_NameArgException {
            get {
                return ResourceManager.GetString("TunUtil_NameArgException", resourceCulture);
            }
        }
        
        public static string TunUtil_TagsArgException {
            get {
                return ResourceManager.GetString("TunUtil_TagsArgException", resourceCulture);
            }
        }
        
        public static string TunView_ClipboardMoreThanThreeColumns {
            get {
                return ResourceManager.GetString("TunView_ClipboardMoreThanThreeColumns", resourceCulture);
            }
        }
        
        public static string TunView_Direction {
            get {
                return ResourceManager.GetString("TunView_Direction", resourceCulture);
            }
        }
        
        public static string TunView_Direction_Header {
            get {
                return ResourceManager.GetString("TunView_Direction_Header", resourceCulture);
            }
        }
        
        public static string TunView_FromItem_Header {
            get {
                return ResourceManager.GetString("TunView_FromItem_Header", resourceCulture);
            }
        }
        
        public static string TunView_Grid_Tooltip {
            get {
                return ResourceManager.GetString("TunView_Grid_Tooltip", resourceCulture);
            }
        }
        
        public static string TunView_Group {
            get {
                return ResourceManager.GetString("TunView_Group", resourceCulture);
            }
        }
        
        public static string TunView_ItemAlreadyConfigured {
            get {
                return ResourceManager.GetString("TunView_ItemAlreadyConfigured", resourceCulture);
            }
        }
        
        public static string TunView_Items {
            get {
                return ResourceManager.GetString("TunView_Items", resourceCulture);
            }
        }
        
        public static string TunView_SameRow {
            get {
                return ResourceManager.GetString("TunView_SameRow", resourceCulture);
            }
        }
        
        public static string TunView_ToItem_Header {
            get {
                return ResourceManager.GetString("TunView_ToItem_Header", resourceCulture);
            }
        }
        
        public static string TunView_TunnelerSettings {
            get {
                return ResourceManager.GetString("TunView_TunnelerSettings", resourceCulture);
            }
        }
        
        public static string TView_CanSaveDataType {
            get {
                return ResourceManager.GetString("TView_CanSaveDataType", resourceCulture);
            }
        }
        
        public static string TView_Export_Confirm_Caption {
            get {
                return ResourceManager.GetString("TView_Export_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string TView_Import_Confirm_Caption {
            get {
                return ResourceManager.GetString("TView_Import_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string TView_ImportDataTypeXml_Confirm_Text {
            get {
                return ResourceManager.GetString("TView_ImportDataTypeXml_Confirm_Text", resourceCulture);
            }
        }
        
        public static string TView_ImportExport_Confirm_Text {
            get {
                return ResourceManager.GetString("TView_ImportExport_Confirm_Text", resourceCulture);
            }
        }
        
        public static string TView_Reload_External {
            get {
                return ResourceManager.GetString("TView_Reload_External", resourceCulture);
            }
        }
        
        public static string Type_DecrementValue {
            get {
                return ResourceManager.GetString("Type_DecrementValue", resourceCulture);
            }
        }
        
        public static string Type_IncreaseValue {
            get {
                return ResourceManager.GetString("Type_IncreaseValue", resourceCulture);
            }
        }
        
        public static string uaPlusError {
            get {
                return ResourceManager.GetString("uaPlusError", resourceCulture);
            }
        }
        
        public static string UDTDeleteDlg_ChangeTypeIfNoMembers_Text {
            get {
                return ResourceManager.GetString("UDTDeleteDlg_ChangeTypeIfNoMembers_Text", resourceCulture);
            }
        }
        
        public static string Undo_Exception {
            get {
                return ResourceManager.GetString("Undo_Exception", resourceCulture);
            }
        }
        
        public static string UpdateItem_MoreThan1Line_Error {
            get {
                return ResourceManager.GetString("UpdateItem_MoreThan1Line_Error", resourceCulture);
            }
        }
        
        public static string UpdateItem_NoLine_Error {
            get {
                return ResourceManager.GetString("UpdateItem_NoLine_Error", resourceCulture);
            }
        }
        
        public static string UseOPCUA_Description {
            get {
                return ResourceManager.GetString("UseOPCUA_Description", resourceCulture);
            }
        }
        
        public static string UseOPCUA_Label {
            get {
                return ResourceManager.GetString("UseOPCUA_Label", resourceCulture);
            }
        }
        
        public static string UseOPCUA_Tooltip {
            get {
                return ResourceManager.GetString("UseOPCUA_Tooltip", resourceCulture);
            }
        }
        
        public static string UserError {
            get {
                return ResourceManager.GetString("UserError", resourceCulture);
            }
        }
        
        public static string UserFunction_DocError {
            get {
                return ResourceManager.GetString("UserFunction_DocError", resourceCulture);
            }
        }
        
        public static string UserFunction_Error_ExternError {
            get {
                return ResourceManager.GetString("UserFunction_Error_ExternError", resourceCulture);
            }
        }
        
        public static string UserFunction_Error_NoOpenParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_Error_NoOpenParenthesis", resourceCulture);
            }
        }
        
        public static string UserFunction_Error_OpenCloseParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_Error_OpenCloseParenthesis", resourceCulture);
            }
        }
        
        public static string UserFunction_ErrorBrackets {
            get {
                return ResourceManager.GetString("UserFunction_ErrorBrackets", resourceCulture);
            }
        }
        
        public static string UserFunction_ErrorParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_ErrorParenthesis", resourceCulture);
            }
        }
        
        public static string UserFunction_Export_Error_NoFunctions_Log {
            get {
                return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Log", resourceCulture);
            }
        }
        
        public static string UserFunction_Export_Error_NoFunctions_Msg {
            get {
                return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Msg", resourceCulture);
            }
        }
        
        public static string UserFunction_FunctionAdded {
            get {
                return ResourceManager.GetString("UserFunction_FunctionAdded", resourceCulture);
            }
        }
        
        public static string UserFunctionError {
            get {
                return ResourceManager.GetString("UserFunctionError", resourceCulture);
            }
        }
        
        public static string UserFunctionError_DllImportSintaxError {
            get {
                return ResourceManager.GetString("UserFunctionError_DllImportSintaxError", resourceCulture);
            }
        }
        
        public static string UserFunctionError_InvalidStringPosition {
            get {
                return ResourceManager.GetString("UserFunctionError_InvalidStringPosition", resourceCulture);
            }
        }
        
        public static string UserList_ChangePassword {
            get {
                return ResourceManager.GetString("UserList_ChangePassword", resourceCulture);
            }
        }
        
        public static string UserList_Delete_Caption {
            get {
                return ResourceManager.GetString("UserList_Delete_Caption", resourceCulture);
            }
        }
        
        public static string UserList_Delete_Text {
            get {
                return ResourceManager.GetString("UserList_Delete_Text", resourceCulture);
            }
        }
        
        public static string UserList_DisplayName {
            get {
                return ResourceManager.GetString("UserList_DisplayName", resourceCulture);
            }
        }
        
        public static string UserList_DisplayUserProfile {
            get {
                return ResourceManager.GetString("UserList_DisplayUserProfile", resourceCulture);
            }
        }
        
        public static string UserList_DomainGroup_NoUsers {
            get {
                return ResourceManager.GetString("UserList_DomainGroup_NoUsers", resourceCulture);
            }
        }
        
        public static string UserList_DomainGroups_Members {
            get {
                return ResourceManager.GetString("UserList_DomainGroups_Members", resourceCulture);
            }
        }
        
        public static string UserList_DomainGroups_View {
            get {
                return ResourceManager.GetString("UserList_DomainGroups_View", resourceCulture);
            }
        }
        
        public static string UserList_DomainProfiles {
            get {
                return ResourceManager.GetString("UserList_DomainProfiles", resourceCulture);
            }
        }
        
        public static string UserList_DomainProfiles_GroupHeader {
            get {
                return ResourceManager.GetString("UserList_DomainProfiles_GroupHeader", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_Domain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Domain", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_DomainChageAlert {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainChageAlert", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_DomainNotFound {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainNotFound", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_DomainProfileArealyLinked {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_DomainProfileArealyLinked_Title {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked_Title", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_DomainUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainUsers", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_EmptyDomain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_EmptyDomain", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_GetUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_GetUsers", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_Group {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Group", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_InvalidDomain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_InvalidDomain", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_LocalLinkedProfile {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_LocalLinkedProfile", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_Login {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Login", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_Profile {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Profile", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_Search {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Search", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_UseDomainUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_UseDomainUsers", resourceCulture);
            }
        }
        
        public static string UserList_DomainUsers_UserName {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_UserName", resourceCulture);
            }
        }
        
        public static string UserList_GetActual {
            get {
                return ResourceManager.GetString("UserList_GetActual", resourceCulture);
            }
        }
        
        public static string UserList_Id {
            get {
                return ResourceManager.GetString("UserList_Id", resourceCulture);
            }
        }
        
        public static string UserList_ImportProfiles {
            get {
                return ResourceManager.GetString("UserList_ImportProfiles", resourceCulture);
            }
        }
        
        public static string UserList_LocalTitle {
            get {
                return ResourceManager.GetString("UserList_LocalTitle", resourceCulture);
            }
        }
        
        public static string UserList_Login {
            get {
                return ResourceManager.GetString("UserList_Login", resourceCulture);
            }
        }
        
        public static string UserList_Name {
            get {
                return ResourceManager.GetString("UserList_Name", resourceCulture);
            }
        }
        
        public static string UserList_Password {
            get {
                return ResourceManager.GetString("UserList_Password", resourceCulture);
            }
        }
        
        public static string UserList_Title {
            get {
                return ResourceManager.GetString("UserList_Title", resourceCulture);
            }
        }
        
        public static string UserList_UserProfile {
            get {
                return ResourceManager.GetString("UserList_UserProfile", resourceCulture);
            }
        }
        
        public static string UserObjects {
            get {
                return ResourceManager.GetString("UserObjects", resourceCulture);
            }
        }
        
        public static string UserProfile_Error_DuplicateNameLogin {
            get {
                return ResourceManager.GetString("UserProfile_Error_DuplicateNameLogin", resourceCulture);
            }
        }
        
        public static string UserProfile_Error_DuplicateProfileName {
            get {
                return ResourceManager.GetString("UserProfile_Error_DuplicateProfileName", resourceCulture);
            }
        }
        
        public static string UserProfile_Error_EmptyNameLogin {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyNameLogin", resourceCulture);
            }
        }
        
        public static string UserProfile_Error_EmptyProfileName {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyProfileName", resourceCulture);
            }
        }
        
        public static string UserProfile_Error_EmptyUserProfile {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyUserProfile", resourceCulture);
            }
        }
        
        public static string UserProfileEdit_TitleProfile {
            get {
                return ResourceManager.GetString("UserProfileEdit_TitleProfile", resourceCulture);
            }
        }
        
        public static string UserProfileEdit_TitleUser {
            get {
                return ResourceManager.GetString("UserProfileEdit_TitleUser", resourceCulture);
            }
        }
        
        public static string UserProfileError {
            get {
                return ResourceManager.GetString("UserProfileError", resourceCulture);
            }
        }
        
        public static string UsersAndProfilesWindow_Title {
            get {
                return ResourceManager.GetString("UsersAndProfilesWindow_Title", resourceCulture);
            }
        }
        
        public static string Validate {
            get {
                return ResourceManager.GetString("Validate", resourceCulture);
            }
        }
        
        public static string Validate_Error_Format {
            get {
                return ResourceManager.GetString("Validate_Error_Format", resourceCulture);
            }
        }
        
        public static string Validate_Script {
            get {
                return ResourceManager.GetString("Validate_Script", resourceCulture);
            }
        }
        
        public static string Validate_Script_Tooltip {
            get {
                return ResourceManager.GetString("Validate_Script_Tooltip", resourceCulture);
            }
        }
        
        public static string ValidateApp_Caption {
            get {
                return ResourceManager.GetString("ValidateApp_Caption", resourceCulture);
            }
        }
        
        public static string ValidateApp_Description {
            get {
                return ResourceManager.GetString("ValidateApp_Description", resourceCulture);
            }
        }
        
        public static string ValidatingProgressBar_Finish {
            get {
                return ResourceManager.GetString("ValidatingProgressBar_Finish", resourceCulture);
            }
        }
        
        public static string ValidatingProgressBar_Start {
            get {
                return ResourceManager.GetString("ValidatingProgressBar_Start", resourceCulture);
            }
        }
        
        public static string ValidationRules_ValidCustom {
            get {
                return ResourceManager.GetString("ValidationRules_ValidCustom", resourceCulture);
            }
        }
        
        public static string ValidationRules_ValidInterval {
            get {
                return ResourceManager.GetString("ValidationRules_ValidInterval", resourceCulture);
            }
        }
        
        public static string ValidationRules_ValidSize {
            get {
                return ResourceManager.GetString("ValidationRules_ValidSize", resourceCulture);
            }
        }
        
        public static string Validations_FieldName {
            get {
                return ResourceManager.GetString("Validations_FieldName", resourceCulture);
            }
        }
        
        public static string VariableInvalid {
            get {
                return ResourceManager.GetString("VariableInvalid", resourceCulture);
            }
        }
        
        public static string VariableSameName {
            get {
                return ResourceManager.GetString("VariableSameName", resourceCulture);
            }
        }
        
        public static string VariablesWindow {
            get {
                return ResourceManager.GetString("VariablesWindow", resourceCulture);
            }
        }
        
        public static string VariableWindowDoesntExit {
            get {
                return ResourceManager.GetString("VariableWindowDoesntExit", resourceCulture);
            }
        }
        
        public static string VariableWithoutName {
            get {
                return ResourceManager.GetString("VariableWithoutName", resourceCulture);
            }
        }
        
        public static string Verify_Cancel {
            get {
                return ResourceManager.GetString("Verify_Cancel", resourceCulture);
            }
        }
        
        public static string Verify_Complete {
            get {
                return ResourceManager.GetString("Verify_Complete", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string Video_RemoteDownload {
            get {
                return ResourceManager.GetString("Video_RemoteDownload", resourceCulture);
            }
        }
        
        public static string Video_RemoteDownload_Error {
            get {
                return ResourceManager.GetString("Video_RemoteDownload_Error", resourceCulture);
            }
        }
        
        public static string VideoExtInvalid {
            get {
                return ResourceManager.GetString("VideoExtInvalid", resourceCulture);
            }
        }
        
        public static string VideoFilter {
            get {
                return ResourceManager.GetString("VideoFilter", resourceCulture);
            }
        }
        
        public static string VideoProperty_Header {
            get {
                return ResourceManager.GetString("VideoProperty_Header", resourceCulture);
            }
        }
        
        public static string VideosBrowser_Title {
            get {
                return ResourceManager.GetString("VideosBrowser_Title", resourceCulture);
            }
        }
        
        public static string VideosView_VideoInUse {
            get {
                return ResourceManager.GetString("VideosView_VideoInUse", resourceCulture);
            }
        }
        
        public static string View_Document_Status {
            get {
                return ResourceManager.GetString("View_Document_Status", resourceCulture);
            }
        }
        
        public static string View_Enable {
            get {
                return ResourceManager.GetString("View_Enable", resourceCulture);
            }
        }
        
        public static string Viewer_Connect {
            get {
                return ResourceManager.GetString("Viewer_Connect", resourceCulture);
            }
        }
        
        public static string Viewer_Connect_Exception {
            get {
                return ResourceManager.GetString("Viewer_Connect_Exception", resourceCulture);
            }
        }
        
        public static string Viewer_Connected {
            get {
                return ResourceManager.GetString("Viewer_Connected", resourceCulture);
            }
        }
        
        public static string Viewer_ConnectingToActiveMachine {
            get {
                return ResourceManager.GetString("Viewer_ConnectingToActiveMachine", resourceCulture);
            }
        }
        
        public static string Viewer_ConnectionLost {
            get {
                return ResourceManager.GetString("Viewer_ConnectionLost", resourceCulture);
            }
        }
        
        public static string Viewer_Disconnect {
            get {
                return ResourceManager.GetString("Viewer_Disconnect", resourceCulture);
            }
        }
        
        public static string Viewer_Disconnected {
            get {
                return ResourceManager.GetString("Viewer_Disconnected", resourceCulture);
            }
        }
        
        public static string Viewer_FailedConnection {
            get {
                return ResourceManager.GetString("Viewer_FailedConnection", resourceCulture);
            }
        }
        
        public static string Viewer_FailedConnectionError {
            get {
                return ResourceManager.GetString("Viewer_FailedConnectionError", resourceCulture);
            }
        }
        
        public static string Viewer_ForceDownload {
            get {
                return ResourceManager.GetString("Viewer_ForceDownload", resourceCulture);
            }
        }
        
        public static string Viewer_ForceDownload1 {
            get {
                return ResourceManager.GetString("Viewer_ForceDownload1", resourceCulture);
            }
        }
        
        public static string Viewer_Header_Graphics {
            get {
                return ResourceManager.GetString("Viewer_Header_Graphics", resourceCulture);
            }
        }
        
        public static string Viewer_InitParam_InvalidResolutionFormat {
            get {
                return ResourceManager.GetString("Viewer_InitParam_InvalidResolutionFormat", resourceCulture);
            }
        }
        
        public static string Viewer_InitParam_InvalidResolutionSize {
            get {
                return ResourceManager.GetString("Viewer_InitParam_InvalidResolutionSize", resourceCulture);
            }
        }
        
        public static string Viewer_MainIP {
            get {
                return ResourceManager.GetString("Viewer_MainIP", resourceCulture);
            }
        }
        
        public static string Viewer_NotExist {
            get {
                return ResourceManager.GetString("Viewer_NotExist", resourceCulture);
            }
        }
        
        public static string Viewer_OpenWithoutProject {
            get {
                return ResourceManager.GetString("Viewer_OpenWithoutProject", resourceCulture);
            }
        }
        
        public static string Viewer_OpenWithProject {
            get {
                return ResourceManager.GetString("Viewer_OpenWithProject", resourceCulture);
            }
        }
        
        public static string Viewer_Port {
            get {
                return ResourceManager.GetString("Viewer_Port", resourceCulture);
            }
        }
        
        public static string Viewer_ReestablishConnection {
            get {
                return ResourceManager.GetString("Viewer_ReestablishConnection", resourceCulture);
            }
        }
        
        public static string Viewer_Resolution {
            get {
                return ResourceManager.GetString("Viewer_Resolution", resourceCulture);
            }
        }
        
        public static string Viewer_SaveConfiguration {
            get {
                return ResourceManager.GetString("Viewer_SaveConfiguration", resourceCulture);
            }
        }
        
        public static string Viewer_SecondaryIP {
            get {
                return ResourceManager.GetString("Viewer_SecondaryIP", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_Download {
            get {
                return ResourceManager.GetString("Viewer_Splash_Download", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_ErrorOnConnection {
            get {
                return ResourceManager.GetString("Viewer_Splash_ErrorOnConnection", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_InitConnection {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitConnection", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_InitGraphicsEngine {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitGraphicsEngine", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_InitPreCaching {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitPreCaching", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_InitTagManager {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitTagManager", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_RuntimeConnected {
            get {
                return ResourceManager.GetString("Viewer_Splash_RuntimeConnected", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_SaveIpPort {
            get {
                return ResourceManager.GetString("Viewer_Splash_SaveIpPort", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_TryConnecting {
            get {
                return ResourceManager.GetString("Viewer_Splash_TryConnecting", resourceCulture);
            }
        }
        
        public static string Viewer_Splash_Unzip {
            get {
                return ResourceManager.GetString("Viewer_Splash_Unzip", resourceCulture);
            }
        }
        
        public static string Viewer_TestConnection {
            get {
                return ResourceManager.GetString("Viewer_TestConnection", resourceCulture);
            }
        }
        
        public static string Viewer_TestConnection_Failed {
            get {
                return ResourceManager.GetString("Viewer_TestConnection_Failed", resourceCulture);
            }
        }
        
        public static string Viewer_TestConnection_OK {
            get {
                return ResourceManager.GetString("Viewer_TestConnection_OK", resourceCulture);
            }
        }
        
        public static string Viewer_Title {
            get {
                return ResourceManager.GetString("Viewer_Title", resourceCulture);
            }
        }
        
        public static string Viewer_Tray_Label {
            get {
                return ResourceManager.GetString("Viewer_Tray_Label", resourceCulture);
            }
        }
        
        public static string Viewer_Tray_Label_BR {
            get {
                return ResourceManager.GetString("Viewer_Tray_Label_BR", resourceCulture);
            }
        }
        
        public static string ViewerTagManager_EngineError {
            get {
                return ResourceManager.GetString("ViewerTagManager_EngineError", resourceCulture);
            }
        }
        
        public static string ViewPort_PortAreadyInUse {
            get {
                return ResourceManager.GetString("ViewPort_PortAreadyInUse", resourceCulture);
            }
        }
        
        public static string Views_ComboAction_Read {
            get {
                return ResourceManager.GetString("Views_ComboAction_Read", resourceCulture);
            }
        }
        
        public static string Views_ComboAction_ReadWrite {
            get {
                return ResourceManager.GetString("Views_ComboAction_ReadWrite", resourceCulture);
            }
        }
        
        public static string Views_ComboAction_Write {
            get {
                return ResourceManager.GetString("Views_ComboAction_Write", resourceCulture);
            }
        }
        
        public static string VXL_DLLNotFound {
            get {
                return ResourceManager.GetString("VXL_DLLNotFound", resourceCulture);
            }
        }
        
        public static string VXL_OPCDA_DB_ReadOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_ReadOption", resourceCulture);
            }
        }
        
        public static string VXL_OPCDA_DB_ReadWriteOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_ReadWriteOption", resourceCulture);
            }
        }
        
        public static string VXL_OPCDA_DB_WriteOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_WriteOption", resourceCulture);
            }
        }
        
        public static string VXLEngine_AddGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_AddGroupError", resourceCulture);
            }
        }
        
        public static string VXLEngine_AddItemError {
            get {
                return ResourceManager.GetString("VXLEngine_AddItemError", resourceCulture);
            }
        }
        
        public static string VXLEngine_ConnectError {
            get {
                return ResourceManager.GetString("VXLEngine_ConnectError", resourceCulture);
            }
        }
        
        public static string VXLEngine_DataItemError {
            get {
                return ResourceManager.GetString("VXLEngine_DataItemError", resourceCulture);
            }
        }
        
        public static string VXLEngine_DisconnectError {
            get {
                return ResourceManager.GetString("VXLEngine_DisconnectError", resourceCulture);
            }
        }
        
        public static string VXLEngine_InitializeError {
            get {
                return ResourceManager.GetString("VXLEngine_InitializeError", resourceCulture);
            }
        }
        
        public static string VXLEngine_InvalidAddress {
            get {
                return ResourceManager.GetString("VXLEngine_InvalidAddress", resourceCulture);
            }
        }
        
        public static string VXLEngine_ReadGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_ReadGroupError", resourceCulture);
            }
        }
        
        public static string VXLEngine_RemoveItemError {
            get {
                return ResourceManager.GetString("VXLEngine_RemoveItemError", resourceCulture);
            }
        }
        
        public static string VXLEngine_StartupDLLError {
            get {
                return ResourceManager.GetString("VXLEngine_StartupDLLError", resourceCulture);
            }
        }
        
        public static string VXLEngine_WriteGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_WriteGroupError", resourceCulture);
            }
        }
        
        public static string VXLItem_Read {
            get {
                return ResourceManager.GetString("VXLItem_Read", resourceCulture);
            }
        }
        
        public static string VXLItem_Write {
            get {
                return ResourceManager.GetString("VXLItem_Write", resourceCulture);
            }
        }
        
        public static string VXLView_ServerIP {
            get {
                return ResourceManager.GetString("VXLView_ServerIP", resourceCulture);
            }
        }
        
        public static string VXLView_ServerPort {
            get {
                return ResourceManager.GetString("VXLView_ServerPort", resourceCulture);
            }
        }
        
        public static string VXLView_ServerPortFieldName {
            get {
                return ResourceManager.GetString("VXLView_ServerPortFieldName", resourceCulture);
            }
        }
        
        public static string VXLView_ServerSettings {
            get {
                return ResourceManager.GetString("VXLView_ServerSettings", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
