namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        public static string TunEngItem_Event_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_Event_RightToLeft", eD54ywBtt6v);
            }
        }
        
        public static string TunEngItem_EventError_LeftToRight {
            get {
                return ResourceManager.GetString("TunEngItem_EventError_LeftToRight", eD54ywBtt6v);
            }
        }
        
        public static string TunEngItem_EventError_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_EventError_RightToLeft", eD54ywBtt6v);
            }
        }
        
        public static string TunEngItem_OnLoad_Both {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_Both", eD54ywBtt6v);
            }
        }
        
        public static string TunEngItem_OnLoad_LeftToRight {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_LeftToRight", eD54ywBtt6v);
            }
        }
        
        public static string TunEngItem_OnLoad_RightToLeft {
            get {
                return ResourceManager.GetString("TunEngItem_OnLoad_RightToLeft", eD54ywBtt6v);
            }
        }
        
        public static string TunItem_DifferentTagType {
            get {
                return ResourceManager.GetString("TunItem_DifferentTagType", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_From {
            get {
                return ResourceManager.GetString("TunItemView_From", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_NotATag {
            get {
                return ResourceManager.GetString("TunItemView_NotATag", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_NotValidLeft {
            get {
                return ResourceManager.GetString("TunItemView_NotValidLeft", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_NotValidRight {
            get {
                return ResourceManager.GetString("TunItemView_NotValidRight", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_Title {
            get {
                return ResourceManager.GetString("TunItemView_Title", eD54ywBtt6v);
            }
        }
        
        public static string TunItemView_To {
            get {
                return ResourceManager.GetString("TunItemView_To", eD54ywBtt6v);
            }
        }
        
        public static string TunnError_Empty {
            get {
                return ResourceManager.GetString("TunnError_Empty", eD54ywBtt6v);
            }
        }
        
        public static string TunnWarning {
            get {
                return ResourceManager.GetString("TunnWarning", eD54ywBtt6v);
            }
        }
        
        public static string TunUtil_NameArgException {
            get {
                return ResourceManager.GetString("TunUtil_NameArgException", eD54ywBtt6v);
            }
        }
        
        public static string TunUtil_TagsArgException {
            get {
                return ResourceManager.GetString("TunUtil_TagsArgException", eD54ywBtt6v);
            }
        }
        
        public static string TunView_ClipboardMoreThanThreeColumns {
            get {
                return ResourceManager.GetString("TunView_ClipboardMoreThanThreeColumns", eD54ywBtt6v);
            }
        }
        
        public static string TunView_Direction {
            get {
                return ResourceManager.GetString("TunView_Direction", eD54ywBtt6v);
            }
        }
        
        public static string TunView_Direction_Header {
            get {
                return ResourceManager.GetString("TunView_Direction_Header", eD54ywBtt6v);
            }
        }
        
        public static string TunView_FromItem_Header {
            get {
                return ResourceManager.GetString("TunView_FromItem_Header", eD54ywBtt6v);
            }
        }
        
        public static string TunView_Grid_Tooltip {
            get {
                return ResourceManager.GetString("TunView_Grid_Tooltip", eD54ywBtt6v);
            }
        }
        
        public static string TunView_Group {
            get {
                return ResourceManager.GetString("TunView_Group", eD54ywBtt6v);
            }
        }
        
        public static string TunView_ItemAlreadyConfigured {
            get {
                return ResourceManager.GetString("TunView_ItemAlreadyConfigured", eD54ywBtt6v);
            }
        }
        
        public static string TunView_Items {
            get {
                return ResourceManager.GetString("TunView_Items", eD54ywBtt6v);
            }
        }
        
        public static string TunView_SameRow {
            get {
                return ResourceManager.GetString("TunView_SameRow", eD54ywBtt6v);
            }
        }
        
        public static string TunView_ToItem_Header {
            get {
                return ResourceManager.GetString("TunView_ToItem_Header", eD54ywBtt6v);
            }
        }
        
        public static string TunView_TunnelerSettings {
            get {
                return ResourceManager.GetString("TunView_TunnelerSettings", eD54ywBtt6v);
            }
        }
        
        public static string TView_CanSaveDataType {
            get {
                return ResourceManager.GetString("TView_CanSaveDataType", eD54ywBtt6v);
            }
        }
        
        public static string TView_Export_Confirm_Caption {
            get {
                return ResourceManager.GetString("TView_Export_Confirm_Caption", eD54ywBtt6v);
            }
        }
        
        public static string TView_Import_Confirm_Caption {
            get {
                return ResourceManager.GetString("TView_Import_Confirm_Caption", eD54ywBtt6v);
            }
        }
        
        public static string TView_ImportDataTypeXml_Confirm_Text {
            get {
                return ResourceManager.GetString("TView_ImportDataTypeXml_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string TView_ImportExport_Confirm_Text {
            get {
                return ResourceManager.GetString("TView_ImportExport_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string TView_Reload_External {
            get {
                return ResourceManager.GetString("TView_Reload_External", eD54ywBtt6v);
            }
        }
        
        public static string Type_DecrementValue {
            get {
                return ResourceManager.GetString("Type_DecrementValue", eD54ywBtt6v);
            }
        }
        
        public static string Type_IncreaseValue {
            get {
                return ResourceManager.GetString("Type_IncreaseValue", eD54ywBtt6v);
            }
        }
        
        public static string uaPlusError {
            get {
                return ResourceManager.GetString("uaPlusError", eD54ywBtt6v);
            }
        }
        
        public static string UDTDeleteDlg_ChangeTypeIfNoMembers_Text {
            get {
                return ResourceManager.GetString("UDTDeleteDlg_ChangeTypeIfNoMembers_Text", eD54ywBtt6v);
            }
        }
        
        public static string Undo_Exception {
            get {
                return ResourceManager.GetString("Undo_Exception", eD54ywBtt6v);
            }
        }
        
        public static string UpdateItem_MoreThan1Line_Error {
            get {
                return ResourceManager.GetString("UpdateItem_MoreThan1Line_Error", eD54ywBtt6v);
            }
        }
        
        public static string UpdateItem_NoLine_Error {
            get {
                return ResourceManager.GetString("UpdateItem_NoLine_Error", eD54ywBtt6v);
            }
        }
        
        public static string UseOPCUA_Description {
            get {
                return ResourceManager.GetString("UseOPCUA_Description", eD54ywBtt6v);
            }
        }
        
        public static string UseOPCUA_Label {
            get {
                return ResourceManager.GetString("UseOPCUA_Label", eD54ywBtt6v);
            }
        }
        
        public static string UseOPCUA_Tooltip {
            get {
                return ResourceManager.GetString("UseOPCUA_Tooltip", eD54ywBtt6v);
            }
        }
        
        public static string UserError {
            get {
                return ResourceManager.GetString("UserError", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_DocError {
            get {
                return ResourceManager.GetString("UserFunction_DocError", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_Error_ExternError {
            get {
                return ResourceManager.GetString("UserFunction_Error_ExternError", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_Error_NoOpenParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_Error_NoOpenParenthesis", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_Error_OpenCloseParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_Error_OpenCloseParenthesis", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_ErrorBrackets {
            get {
                return ResourceManager.GetString("UserFunction_ErrorBrackets", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_ErrorParenthesis {
            get {
                return ResourceManager.GetString("UserFunction_ErrorParenthesis", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_Export_Error_NoFunctions_Log {
            get {
                return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Log", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_Export_Error_NoFunctions_Msg {
            get {
                return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Msg", eD54ywBtt6v);
            }
        }
        
        public static string UserFunction_FunctionAdded {
            get {
                return ResourceManager.GetString("UserFunction_FunctionAdded", eD54ywBtt6v);
            }
        }
        
        public static string UserFunctionError {
            get {
                return ResourceManager.GetString("UserFunctionError", eD54ywBtt6v);
            }
        }
        
        public static string UserFunctionError_DllImportSintaxError {
            get {
                return ResourceManager.GetString("UserFunctionError_DllImportSintaxError", eD54ywBtt6v);
            }
        }
        
        public static string UserFunctionError_InvalidStringPosition {
            get {
                return ResourceManager.GetString("UserFunctionError_InvalidStringPosition", eD54ywBtt6v);
            }
        }
        
        public static string UserList_ChangePassword {
            get {
                return ResourceManager.GetString("UserList_ChangePassword", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Delete_Caption {
            get {
                return ResourceManager.GetString("UserList_Delete_Caption", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Delete_Text {
            get {
                return ResourceManager.GetString("UserList_Delete_Text", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DisplayName {
            get {
                return ResourceManager.GetString("UserList_DisplayName", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DisplayUserProfile {
            get {
                return ResourceManager.GetString("UserList_DisplayUserProfile", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainGroup_NoUsers {
            get {
                return ResourceManager.GetString("UserList_DomainGroup_NoUsers", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainGroups_Members {
            get {
                return ResourceManager.GetString("UserList_DomainGroups_Members", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainGroups_View {
            get {
                return ResourceManager.GetString("UserList_DomainGroups_View", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainProfiles {
            get {
                return ResourceManager.GetString("UserList_DomainProfiles", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainProfiles_GroupHeader {
            get {
                return ResourceManager.GetString("UserList_DomainProfiles_GroupHeader", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_Domain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Domain", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_DomainChageAlert {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainChageAlert", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_DomainNotFound {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainNotFound", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_DomainProfileArealyLinked {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_DomainProfileArealyLinked_Title {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked_Title", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_DomainUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_DomainUsers", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_EmptyDomain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_EmptyDomain", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_GetUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_GetUsers", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_Group {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Group", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_InvalidDomain {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_InvalidDomain", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_LocalLinkedProfile {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_LocalLinkedProfile", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_Login {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Login", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_Profile {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Profile", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_Search {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_Search", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_UseDomainUsers {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_UseDomainUsers", eD54ywBtt6v);
            }
        }
        
        public static string UserList_DomainUsers_UserName {
            get {
                return ResourceManager.GetString("UserList_DomainUsers_UserName", eD54ywBtt6v);
            }
        }
        
        public static string UserList_GetActual {
            get {
                return ResourceManager.GetString("UserList_GetActual", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Id {
            get {
                return ResourceManager.GetString("UserList_Id", eD54ywBtt6v);
            }
        }
        
        public static string UserList_ImportProfiles {
            get {
                return ResourceManager.GetString("UserList_ImportProfiles", eD54ywBtt6v);
            }
        }
        
        public static string UserList_LocalTitle {
            get {
                return ResourceManager.GetString("UserList_LocalTitle", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Login {
            get {
                return ResourceManager.GetString("UserList_Login", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Name {
            get {
                return ResourceManager.GetString("UserList_Name", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Password {
            get {
                return ResourceManager.GetString("UserList_Password", eD54ywBtt6v);
            }
        }
        
        public static string UserList_Title {
            get {
                return ResourceManager.GetString("UserList_Title", eD54ywBtt6v);
            }
        }
        
        public static string UserList_UserProfile {
            get {
                return ResourceManager.GetString("UserList_UserProfile", eD54ywBtt6v);
            }
        }
        
        public static string UserObjects {
            get {
                return ResourceManager.GetString("UserObjects", eD54ywBtt6v);
            }
        }
        
        public static string UserProfile_Error_DuplicateNameLogin {
            get {
                return ResourceManager.GetString("UserProfile_Error_DuplicateNameLogin", eD54ywBtt6v);
            }
        }
        
        public static string UserProfile_Error_DuplicateProfileName {
            get {
                return ResourceManager.GetString("UserProfile_Error_DuplicateProfileName", eD54ywBtt6v);
            }
        }
        
        public static string UserProfile_Error_EmptyNameLogin {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyNameLogin", eD54ywBtt6v);
            }
        }
        
        public static string UserProfile_Error_EmptyProfileName {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyProfileName", eD54ywBtt6v);
            }
        }
        
        public static string UserProfile_Error_EmptyUserProfile {
            get {
                return ResourceManager.GetString("UserProfile_Error_EmptyUserProfile", eD54ywBtt6v);
            }
        }
        
        public static string UserProfileEdit_TitleProfile {
            get {
                return ResourceManager.GetString("UserProfileEdit_TitleProfile", eD54ywBtt6v);
            }
        }
        
        public static string UserProfileEdit_TitleUser {
            get {
                return ResourceManager.GetString("UserProfileEdit_TitleUser", eD54ywBtt6v);
            }
        }
        
        public static string UserProfileError {
            get {
                return ResourceManager.GetString("UserProfileError", eD54ywBtt6v);
            }
        }
        
        public static string UsersAndProfilesWindow_Title {
            get {
                return ResourceManager.GetString("UsersAndProfilesWindow_Title", eD54ywBtt6v);
            }
        }
        
        public static string Validate {
            get {
                return ResourceManager.GetString("Validate", eD54ywBtt6v);
            }
        }
        
        public static string Validate_Error_Format {
            get {
                return ResourceManager.GetString("Validate_Error_Format", eD54ywBtt6v);
            }
        }
        
        public static string Validate_Script {
            get {
                return ResourceManager.GetString("Validate_Script", eD54ywBtt6v);
            }
        }
        
        public static string Validate_Script_Tooltip {
            get {
                return ResourceManager.GetString("Validate_Script_Tooltip", eD54ywBtt6v);
            }
        }
        
        public static string ValidateApp_Caption {
            get {
                return ResourceManager.GetString("ValidateApp_Caption", eD54ywBtt6v);
            }
        }
        
        public static string ValidateApp_Description {
            get {
                return ResourceManager.GetString("ValidateApp_Description", eD54ywBtt6v);
            }
        }
        
        public static string ValidatingProgressBar_Finish {
            get {
                return ResourceManager.GetString("ValidatingProgressBar_Finish", eD54ywBtt6v);
            }
        }
        
        public static string ValidatingProgressBar_Start {
            get {
                return ResourceManager.GetString("ValidatingProgressBar_Start", eD54ywBtt6v);
            }
        }
        
        public static string ValidationRules_ValidCustom {
            get {
                return ResourceManager.GetString("ValidationRules_ValidCustom", eD54ywBtt6v);
            }
        }
        
        public static string ValidationRules_ValidInterval {
            get {
                return ResourceManager.GetString("ValidationRules_ValidInterval", eD54ywBtt6v);
            }
        }
        
        public static string ValidationRules_ValidSize {
            get {
                return ResourceManager.GetString("ValidationRules_ValidSize", eD54ywBtt6v);
            }
        }
        
        public static string Validations_FieldName {
            get {
                return ResourceManager.GetString("Validations_FieldName", eD54ywBtt6v);
            }
        }
        
        public static string VariableInvalid {
            get {
                return ResourceManager.GetString("VariableInvalid", eD54ywBtt6v);
            }
        }
        
        public static string VariableSameName {
            get {
                return ResourceManager.GetString("VariableSameName", eD54ywBtt6v);
            }
        }
        
        public static string VariablesWindow {
            get {
                return ResourceManager.GetString("VariablesWindow", eD54ywBtt6v);
            }
        }
        
        public static string VariableWindowDoesntExit {
            get {
                return ResourceManager.GetString("VariableWindowDoesntExit", eD54ywBtt6v);
            }
        }
        
        public static string VariableWithoutName {
            get {
                return ResourceManager.GetString("VariableWithoutName", eD54ywBtt6v);
            }
        }
        
        public static string Verify_Cancel {
            get {
                return ResourceManager.GetString("Verify_Cancel", eD54ywBtt6v);
            }
        }
        
        public static string Verify_Complete {
            get {
                return ResourceManager.GetString("Verify_Complete", eD54ywBtt6v);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", eD54ywBtt6v);
            }
        }
        
        public static string Video_RemoteDownload {
            get {
                return ResourceManager.GetString("Video_RemoteDownload", eD54ywBtt6v);
            }
        }
        
        public static string Video_RemoteDownload_Error {
            get {
                return ResourceManager.GetString("Video_RemoteDownload_Error", eD54ywBtt6v);
            }
        }
        
        public static string VideoExtInvalid {
            get {
                return ResourceManager.GetString("VideoExtInvalid", eD54ywBtt6v);
            }
        }
        
        public static string VideoFilter {
            get {
                return ResourceManager.GetString("VideoFilter", eD54ywBtt6v);
            }
        }
        
        public static string VideoProperty_Header {
            get {
                return ResourceManager.GetString("VideoProperty_Header", eD54ywBtt6v);
            }
        }
        
        public static string VideosBrowser_Title {
            get {
                return ResourceManager.GetString("VideosBrowser_Title", eD54ywBtt6v);
            }
        }
        
        public static string VideosView_VideoInUse {
            get {
                return ResourceManager.GetString("VideosView_VideoInUse", eD54ywBtt6v);
            }
        }
        
        public static string View_Document_Status {
            get {
                return ResourceManager.GetString("View_Document_Status", eD54ywBtt6v);
            }
        }
        
        public static string View_Enable {
            get {
                return ResourceManager.GetString("View_Enable", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Connect {
            get {
                return ResourceManager.GetString("Viewer_Connect", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Connect_Exception {
            get {
                return ResourceManager.GetString("Viewer_Connect_Exception", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Connected {
            get {
                return ResourceManager.GetString("Viewer_Connected", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_ConnectingToActiveMachine {
            get {
                return ResourceManager.GetString("Viewer_ConnectingToActiveMachine", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_ConnectionLost {
            get {
                return ResourceManager.GetString("Viewer_ConnectionLost", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Disconnect {
            get {
                return ResourceManager.GetString("Viewer_Disconnect", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Disconnected {
            get {
                return ResourceManager.GetString("Viewer_Disconnected", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_FailedConnection {
            get {
                return ResourceManager.GetString("Viewer_FailedConnection", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_FailedConnectionError {
            get {
                return ResourceManager.GetString("Viewer_FailedConnectionError", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_ForceDownload {
            get {
                return ResourceManager.GetString("Viewer_ForceDownload", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_ForceDownload1 {
            get {
                return ResourceManager.GetString("Viewer_ForceDownload1", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Header_Graphics {
            get {
                return ResourceManager.GetString("Viewer_Header_Graphics", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_InitParam_InvalidResolutionFormat {
            get {
                return ResourceManager.GetString("Viewer_InitParam_InvalidResolutionFormat", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_InitParam_InvalidResolutionSize {
            get {
                return ResourceManager.GetString("Viewer_InitParam_InvalidResolutionSize", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_MainIP {
            get {
                return ResourceManager.GetString("Viewer_MainIP", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_NotExist {
            get {
                return ResourceManager.GetString("Viewer_NotExist", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_OpenWithoutProject {
            get {
                return ResourceManager.GetString("Viewer_OpenWithoutProject", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_OpenWithProject {
            get {
                return ResourceManager.GetString("Viewer_OpenWithProject", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Port {
            get {
                return ResourceManager.GetString("Viewer_Port", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_ReestablishConnection {
            get {
                return ResourceManager.GetString("Viewer_ReestablishConnection", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Resolution {
            get {
                return ResourceManager.GetString("Viewer_Resolution", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_SaveConfiguration {
            get {
                return ResourceManager.GetString("Viewer_SaveConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_SecondaryIP {
            get {
                return ResourceManager.GetString("Viewer_SecondaryIP", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_Download {
            get {
                return ResourceManager.GetString("Viewer_Splash_Download", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_ErrorOnConnection {
            get {
                return ResourceManager.GetString("Viewer_Splash_ErrorOnConnection", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_InitConnection {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitConnection", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_InitGraphicsEngine {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitGraphicsEngine", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_InitPreCaching {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitPreCaching", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_InitTagManager {
            get {
                return ResourceManager.GetString("Viewer_Splash_InitTagManager", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_RuntimeConnected {
            get {
                return ResourceManager.GetString("Viewer_Splash_RuntimeConnected", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_SaveIpPort {
            get {
                return ResourceManager.GetString("Viewer_Splash_SaveIpPort", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_TryConnecting {
            get {
                return ResourceManager.GetString("Viewer_Splash_TryConnecting", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Splash_Unzip {
            get {
                return ResourceManager.GetString("Viewer_Splash_Unzip", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_TestConnection {
            get {
                return ResourceManager.GetString("Viewer_TestConnection", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_TestConnection_Failed {
            get {
                return ResourceManager.GetString("Viewer_TestConnection_Failed", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_TestConnection_OK {
            get {
                return ResourceManager.GetString("Viewer_TestConnection_OK", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Title {
            get {
                return ResourceManager.GetString("Viewer_Title", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Tray_Label {
            get {
                return ResourceManager.GetString("Viewer_Tray_Label", eD54ywBtt6v);
            }
        }
        
        public static string Viewer_Tray_Label_BR {
            get {
                return ResourceManager.GetString("Viewer_Tray_Label_BR", eD54ywBtt6v);
            }
        }
        
        public static string ViewerTagManager_EngineError {
            get {
                return ResourceManager.GetString("ViewerTagManager_EngineError", eD54ywBtt6v);
            }
        }
        
        public static string ViewPort_PortAreadyInUse {
            get {
                return ResourceManager.GetString("ViewPort_PortAreadyInUse", eD54ywBtt6v);
            }
        }
        
        public static string Views_ComboAction_Read {
            get {
                return ResourceManager.GetString("Views_ComboAction_Read", eD54ywBtt6v);
            }
        }
        
        public static string Views_ComboAction_ReadWrite {
            get {
                return ResourceManager.GetString("Views_ComboAction_ReadWrite", eD54ywBtt6v);
            }
        }
        
        public static string Views_ComboAction_Write {
            get {
                return ResourceManager.GetString("Views_ComboAction_Write", eD54ywBtt6v);
            }
        }
        
        public static string VXL_DLLNotFound {
            get {
                return ResourceManager.GetString("VXL_DLLNotFound", eD54ywBtt6v);
            }
        }
        
        public static string VXL_OPCDA_DB_ReadOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_ReadOption", eD54ywBtt6v);
            }
        }
        
        public static string VXL_OPCDA_DB_ReadWriteOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_ReadWriteOption", eD54ywBtt6v);
            }
        }
        
        public static string VXL_OPCDA_DB_WriteOption {
            get {
                return ResourceManager.GetString("VXL_OPCDA_DB_WriteOption", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_AddGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_AddGroupError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_AddItemError {
            get {
                return ResourceManager.GetString("VXLEngine_AddItemError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_ConnectError {
            get {
                return ResourceManager.GetString("VXLEngine_ConnectError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_DataItemError {
            get {
                return ResourceManager.GetString("VXLEngine_DataItemError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_DisconnectError {
            get {
                return ResourceManager.GetString("VXLEngine_DisconnectError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_InitializeError {
            get {
                return ResourceManager.GetString("VXLEngine_InitializeError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_InvalidAddress {
            get {
                return ResourceManager.GetString("VXLEngine_InvalidAddress", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_ReadGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_ReadGroupError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_RemoveItemError {
            get {
                return ResourceManager.GetString("VXLEngine_RemoveItemError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_StartupDLLError {
            get {
                return ResourceManager.GetString("VXLEngine_StartupDLLError", eD54ywBtt6v);
            }
        }
        
        public static string VXLEngine_WriteGroupError {
            get {
                return ResourceManager.GetString("VXLEngine_WriteGroupError", eD54ywBtt6v);
            }
        }
        
        public static string VXLItem_Read {
            get {
                return ResourceManager.GetString("VXLItem_Read", eD54ywBtt6v);
            }
        }
        
        public static string VXLItem_Write {
            get {
                return ResourceManager.GetString("VXLItem_Write", eD54ywBtt6v);
            }
        }
        
        public static string VXLView_ServerIP {
            get {
                return ResourceManager.GetString("VXLView_ServerIP", eD54ywBtt6v);
            }
        }
        
        public static string VXLView_ServerPort {
            get {
                return ResourceManager.GetString("VXLView_ServerPort", eD54ywBtt6v);
            }
        }
        
        public static string VXLView_ServerPortFieldName {
            get {
                return ResourceManager.GetString("VXLView_ServerPortFieldName", eD54ywBtt6v);
            }
        }
        
        public static string VXLView_ServerSettings {
            get {
                return ResourceManager.GetString("VXLView_ServerSettings", eD54ywBtt6v);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", eD54ywBtt6v);
            }
        }
    }
}
