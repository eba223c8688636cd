using System.Reflection;

[assembly: AssemblyVersion("4.1.5")]
// The version the project settings upgrade compares a project with (= Version.PhiSuiteVersion).
[assembly: AssemblyFileVersion("4.1.5.0")]

namespace ConfigSuite.Internationalization
{
    public partial class StringTable_pt_BR
    {
        public static string UserList_GetActual => ResourceManager.GetString("UserList_GetActual", resourceCulture);

        public static string UserList_Id => ResourceManager.GetString("UserList_Id", resourceCulture);

        public static string UserList_LocalTitle => ResourceManager.GetString("UserList_LocalTitle", resourceCulture);

        public static string UserList_Login => ResourceManager.GetString("UserList_Login", resourceCulture);

        public static string UserList_Name => ResourceManager.GetString("UserList_Name", resourceCulture);

        public static string UserList_Password => ResourceManager.GetString("UserList_Password", resourceCulture);

        public static string UserList_Title => ResourceManager.GetString("UserList_Title", resourceCulture);

        public static string UserList_UserProfile => ResourceManager.GetString("UserList_UserProfile", resourceCulture);

        public static string UserObjects => ResourceManager.GetString("UserObjects", resourceCulture);

        public static string UserProfile_Error_DuplicateNameLogin => ResourceManager.GetString("UserProfile_Error_DuplicateNameLogin", resourceCulture);

        public static string UserProfile_Error_DuplicateProfileName => ResourceManager.GetString("UserProfile_Error_DuplicateProfileName", resourceCulture);

        public static string UserProfile_Error_EmptyNameLogin => ResourceManager.GetString("UserProfile_Error_EmptyNameLogin", resourceCulture);

        public static string UserProfile_Error_EmptyProfileName => ResourceManager.GetString("UserProfile_Error_EmptyProfileName", resourceCulture);

        public static string UserProfile_Error_EmptyUserProfile => ResourceManager.GetString("UserProfile_Error_EmptyUserProfile", resourceCulture);

        public static string UserProfileEdit_TitleProfile => ResourceManager.GetString("UserProfileEdit_TitleProfile", resourceCulture);

        public static string UserProfileEdit_TitleUser => ResourceManager.GetString("UserProfileEdit_TitleUser", resourceCulture);

        public static string UserProfileError => ResourceManager.GetString("UserProfileError", resourceCulture);

        public static string UsersAndProfilesWindow_Title => ResourceManager.GetString("UsersAndProfilesWindow_Title", resourceCulture);

        public static string Validate => ResourceManager.GetString("Validate", resourceCulture);

        public static string Validate_Error_Format => ResourceManager.GetString("Validate_Error_Format", resourceCulture);

        public static string ValidateApp_Caption => ResourceManager.GetString("ValidateApp_Caption", resourceCulture);

        public static string ValidateApp_Description => ResourceManager.GetString("ValidateApp_Description", resourceCulture);

        public static string ValidatingProgressBar_Finish => ResourceManager.GetString("ValidatingProgressBar_Finish", resourceCulture);

        public static string ValidatingProgressBar_Start => ResourceManager.GetString("ValidatingProgressBar_Start", resourceCulture);

        public static string ValidationRules_ValidCustom => ResourceManager.GetString("ValidationRules_ValidCustom", resourceCulture);

        public static string ValidationRules_ValidInterval => ResourceManager.GetString("ValidationRules_ValidInterval", resourceCulture);

        public static string Validations_FieldName => ResourceManager.GetString("Validations_FieldName", resourceCulture);

        public static string VariableInvalid => ResourceManager.GetString("VariableInvalid", resourceCulture);

        public static string VariableSameName => ResourceManager.GetString("VariableSameName", resourceCulture);

        public static string VariablesWindow => ResourceManager.GetString("VariablesWindow", resourceCulture);

        public static string VariableWindowDoesntExit => ResourceManager.GetString("VariableWindowDoesntExit", resourceCulture);

        public static string VariableWithoutName => ResourceManager.GetString("VariableWithoutName", resourceCulture);

        public static string Verify_Cancel => ResourceManager.GetString("Verify_Cancel", resourceCulture);

        public static string Verify_Complete => ResourceManager.GetString("Verify_Complete", resourceCulture);

        public static string Version => ResourceManager.GetString("Version", resourceCulture);

        public static string View_Document_Status => ResourceManager.GetString("View_Document_Status", resourceCulture);

        public static string View_Enable => ResourceManager.GetString("View_Enable", resourceCulture);

        public static string Viewer_Connect => ResourceManager.GetString("Viewer_Connect", resourceCulture);

        public static string Viewer_Connect_Exception => ResourceManager.GetString("Viewer_Connect_Exception", resourceCulture);

        public static string Viewer_Connected => ResourceManager.GetString("Viewer_Connected", resourceCulture);

        public static string Viewer_ConnectingToActiveMachine => ResourceManager.GetString("Viewer_ConnectingToActiveMachine", resourceCulture);

        public static string Viewer_Disconnect => ResourceManager.GetString("Viewer_Disconnect", resourceCulture);

        public static string Viewer_Disconnected => ResourceManager.GetString("Viewer_Disconnected", resourceCulture);

        public static string Viewer_FailedConnection => ResourceManager.GetString("Viewer_FailedConnection", resourceCulture);

        public static string Viewer_Header_Graphics => ResourceManager.GetString("Viewer_Header_Graphics", resourceCulture);

        public static string Viewer_MainIP => ResourceManager.GetString("Viewer_MainIP", resourceCulture);

        public static string Viewer_NotExist => ResourceManager.GetString("Viewer_NotExist", resourceCulture);

        public static string Viewer_OpenWithoutProject => ResourceManager.GetString("Viewer_OpenWithoutProject", resourceCulture);

        public static string Viewer_OpenWithProject => ResourceManager.GetString("Viewer_OpenWithProject", resourceCulture);

        public static string Viewer_Port => ResourceManager.GetString("Viewer_Port", resourceCulture);

        public static string Viewer_Resolution => ResourceManager.GetString("Viewer_Resolution", resourceCulture);

        public static string Viewer_SaveConfiguration => ResourceManager.GetString("Viewer_SaveConfiguration", resourceCulture);

        public static string Viewer_SecondaryIP => ResourceManager.GetString("Viewer_SecondaryIP", resourceCulture);

        public static string Viewer_TestConnection => ResourceManager.GetString("Viewer_TestConnection", resourceCulture);

        public static string Viewer_TestConnection_Failed => ResourceManager.GetString("Viewer_TestConnection_Failed", resourceCulture);

        public static string Viewer_TestConnection_OK => ResourceManager.GetString("Viewer_TestConnection_OK", resourceCulture);

        public static string Viewer_Title => ResourceManager.GetString("Viewer_Title", resourceCulture);

        public static string Viewer_Tray_Label => ResourceManager.GetString("Viewer_Tray_Label", resourceCulture);

        public static string Viewer_Tray_Label_BR => ResourceManager.GetString("Viewer_Tray_Label_BR", resourceCulture);

        public static string ViewerTagManager_EngineError => ResourceManager.GetString("ViewerTagManager_EngineError", resourceCulture);

        public static string ViewPort_PortAreadyInUse => ResourceManager.GetString("ViewPort_PortAreadyInUse", resourceCulture);

        public static string Views_ComboAction_Read => ResourceManager.GetString("Views_ComboAction_Read", resourceCulture);

        public static string Views_ComboAction_ReadWrite => ResourceManager.GetString("Views_ComboAction_ReadWrite", resourceCulture);

        public static string Views_ComboAction_Write => ResourceManager.GetString("Views_ComboAction_Write", resourceCulture);

        public static string VXL_DLLNotFound => ResourceManager.GetString("VXL_DLLNotFound", resourceCulture);

        public static string VXL_OPCDA_DB_ReadOption => ResourceManager.GetString("VXL_OPCDA_DB_ReadOption", resourceCulture);

        public static string VXL_OPCDA_DB_ReadWriteOption => ResourceManager.GetString("VXL_OPCDA_DB_ReadWriteOption", resourceCulture);

        public static string VXL_OPCDA_DB_WriteOption => ResourceManager.GetString("VXL_OPCDA_DB_WriteOption", resourceCulture);

        public static string VXLEngine_AddGroupError => ResourceManager.GetString("VXLEngine_AddGroupError", resourceCulture);

        public static string VXLEngine_AddItemError => ResourceManager.GetString("VXLEngine_AddItemError", resourceCulture);

        public static string VXLEngine_ConnectError => ResourceManager.GetString("VXLEngine_ConnectError", resourceCulture);

        public static string VXLEngine_DataItemError => ResourceManager.GetString("VXLEngine_DataItemError", resourceCulture);

        public static string VXLEngine_DisconnectError => ResourceManager.GetString("VXLEngine_DisconnectError", resourceCulture);

        public static string VXLEngine_InitializeError => ResourceManager.GetString("VXLEngine_InitializeError", resourceCulture);

        public static string VXLEngine_InvalidAddress => ResourceManager.GetString("VXLEngine_InvalidAddress", resourceCulture);

        public static string VXLEngine_ReadGroupError => ResourceManager.GetString("VXLEngine_ReadGroupError", resourceCulture);

        public static string VXLEngine_RemoveItemError => ResourceManager.GetString("VXLEngine_RemoveItemError", resourceCulture);

        public static string VXLEngine_StartupDLLError => ResourceManager.GetString("VXLEngine_StartupDLLError", resourceCulture);

        public static string VXLEngine_WriteGroupError => ResourceManager.GetString("VXLEngine_WriteGroupError", resourceCulture);

        public static string VXLItem_Read => ResourceManager.GetString("VXLItem_Read", resourceCulture);

        public static string VXLItem_Write => ResourceManager.GetString("VXLItem_Write", resourceCulture);

        public static string VXLView_ServerIP => ResourceManager.GetString("VXLView_ServerIP", resourceCulture);

        public static string VXLView_ServerPort => ResourceManager.GetString("VXLView_ServerPort", resourceCulture);

        public static string VXLView_ServerPortFieldName => ResourceManager.GetString("VXLView_ServerPortFieldName", resourceCulture);

        public static string VXLView_ServerSettings => ResourceManager.GetString("VXLView_ServerSettings", resourceCulture);

        public static string Warning => ResourceManager.GetString("Warning", resourceCulture);

        public static string Warning_NotAuthorizedAcess => ResourceManager.GetString("Warning_NotAuthorizedAcess", resourceCulture);

        public static string Warning_SaveAllDocuments => ResourceManager.GetString("Warning_SaveAllDocuments", resourceCulture);

        public static string WatchDog => ResourceManager.GetString("WatchDog", resourceCulture);

        public static string Web_User_Without_Permission => ResourceManager.GetString("Web_User_Without_Permission", resourceCulture);

        public static string WebClose => ResourceManager.GetString("WebClose", resourceCulture);

        public static string WebLogError => ResourceManager.GetString("WebLogError", resourceCulture);

        public static string WebOpen => ResourceManager.GetString("WebOpen", resourceCulture);

        public static string WebPath_FolderView => ResourceManager.GetString("WebPath_FolderView", resourceCulture);

        public static string WebPort_Changed => ResourceManager.GetString("WebPort_Changed", resourceCulture);

        public static string WebPort_PortAreadyInUse => ResourceManager.GetString("WebPort_PortAreadyInUse", resourceCulture);

        public static string WebStopping => ResourceManager.GetString("WebStopping", resourceCulture);

        public static string XmlFilesFilter => ResourceManager.GetString("XmlFilesFilter", resourceCulture);

        public static string Yes => ResourceManager.GetString("Yes", resourceCulture);

        public static string ZipProjectError => ResourceManager.GetString("ZipProjectError", resourceCulture);

        public static string ZoomControler_FitToWindow => ResourceManager.GetString("ZoomControler_FitToWindow", resourceCulture);

        public static string ZoomIn => ResourceManager.GetString("ZoomIn", resourceCulture);

        public static string ZoomOut => ResourceManager.GetString("ZoomOut", resourceCulture);

        public static string ZoomSelectLevel => ResourceManager.GetString("ZoomSelectLevel", resourceCulture);

        public static string Launcher_DataWatcher => ResourceManager.GetString("Launcher_DataWatcher", resourceCulture);

        public static string Launcher_DataWatcher2 => ResourceManager.GetString("Launcher_DataWatcher2", resourceCulture);

        public static string Launcher_DataWathcer_Description => ResourceManager.GetString("Launcher_DataWathcer_Description", resourceCulture);

        public static string Launcher_DataWathcer_SubTitle => ResourceManager.GetString("Launcher_DataWathcer_SubTitle", resourceCulture);

        public static string Launcher_Designer => ResourceManager.GetString("Launcher_Designer", resourceCulture);

        public static string Launcher_Designer_Description => ResourceManager.GetString("Launcher_Designer_Description", resourceCulture);

        public static string Launcher_Designer_Subtitle1 => ResourceManager.GetString("Launcher_Designer_Subtitle1", resourceCulture);

        public static string Launcher_Designer_Subtitle2 => ResourceManager.GetString("Launcher_Designer_Subtitle2", resourceCulture);

        public static string Launcher_Error_Message_Runtime => ResourceManager.GetString("Launcher_Error_Message_Runtime", resourceCulture);

        public static string Launcher_Error_Message_WebPage => ResourceManager.GetString("Launcher_Error_Message_WebPage", resourceCulture);

        public static string Launcher_Helper => ResourceManager.GetString("Launcher_Helper", resourceCulture);

        public static string Launcher_Helper_Description1 => ResourceManager.GetString("Launcher_Helper_Description1", resourceCulture);

        public static string Launcher_Helper_Description2 => ResourceManager.GetString("Launcher_Helper_Description2", resourceCulture);

        public static string Launcher_Helper_Description3 => ResourceManager.GetString("Launcher_Helper_Description3", resourceCulture);

        public static string Launcher_Helper_Description4 => ResourceManager.GetString("Launcher_Helper_Description4", resourceCulture);

        public static string Launcher_Helper_Option1 => ResourceManager.GetString("Launcher_Helper_Option1", resourceCulture);

        public static string Launcher_Helper_Option2 => ResourceManager.GetString("Launcher_Helper_Option2", resourceCulture);

        public static string Launcher_Helper_Option3 => ResourceManager.GetString("Launcher_Helper_Option3", resourceCulture);

        public static string Launcher_Helper_Subtitle1 => ResourceManager.GetString("Launcher_Helper_Subtitle1", resourceCulture);

        public static string Launcher_Helper_Subtitle2 => ResourceManager.GetString("Launcher_Helper_Subtitle2", resourceCulture);

        public static string Launcher_Helper_Subtitle3 => ResourceManager.GetString("Launcher_Helper_Subtitle3", resourceCulture);

        public static string Launcher_Helper_Subtitle4 => ResourceManager.GetString("Launcher_Helper_Subtitle4", resourceCulture);

        public static string Launcher_Home => ResourceManager.GetString("Launcher_Home", resourceCulture);

        public static string Launcher_Home_Description => ResourceManager.GetString("Launcher_Home_Description", resourceCulture);

        public static string Launcher_Home_Description1 => ResourceManager.GetString("Launcher_Home_Description1", resourceCulture);

        public static string Launcher_Home_Description2 => ResourceManager.GetString("Launcher_Home_Description2", resourceCulture);

        public static string Launcher_Home_Description3 => ResourceManager.GetString("Launcher_Home_Description3", resourceCulture);

        public static string Launcher_Execute_Viewer => ResourceManager.GetString("Launcher_Execute_Viewer", resourceCulture);

        public static string Home_AddWindowsStartup => ResourceManager.GetString("Home_AddWindowsStartup", resourceCulture);

        public static string Launcher_AddOnWindowsStartup_Overwrite => ResourceManager.GetString("Launcher_AddOnWindowsStartup_Overwrite", resourceCulture);

        public static string Launcher_Home_Title => ResourceManager.GetString("Launcher_Home_Title", resourceCulture);

        public static string Launcher_Home_Title1 => ResourceManager.GetString("Launcher_Home_Title1", resourceCulture);

        public static string Launcher_Home_Title2 => ResourceManager.GetString("Launcher_Home_Title2", resourceCulture);

        public static string Launcher_Home_Title3 => ResourceManager.GetString("Launcher_Home_Title3", resourceCulture);

        public static string Launcher_Home_WebPage => ResourceManager.GetString("Launcher_Home_WebPage", resourceCulture);

        public static string Launcher_LearnMore => ResourceManager.GetString("Launcher_LearnMore", resourceCulture);

        public static string Launcher_Button_Desc_Designer => ResourceManager.GetString("Launcher_Button_Desc_Designer", resourceCulture);

        public static string Launcher_Licensing => ResourceManager.GetString("Launcher_Licensing", resourceCulture);

        public static string Launcher_Button_Desc_Runtime => ResourceManager.GetString("Launcher_Button_Desc_Runtime", resourceCulture);

        public static string Launcher_Button_Desc_Viewer => ResourceManager.GetString("Launcher_Button_Desc_Viewer", resourceCulture);

        public static string Launcher_Button_Desc_Licensing => ResourceManager.GetString("Launcher_Button_Desc_Licensing", resourceCulture);

        public static string Launcher_Button_Desc_RemoteTools => ResourceManager.GetString("Launcher_Button_Desc_RemoteTools", resourceCulture);

        public static string Launcher_Button_Desc_Redundancy => ResourceManager.GetString("Launcher_Button_Desc_Redundancy", resourceCulture);

        public static string Launcher_Button_Desc_DataWatcher => ResourceManager.GetString("Launcher_Button_Desc_DataWatcher", resourceCulture);

        public static string Launcher_Licensing_Description => ResourceManager.GetString("Launcher_Licensing_Description", resourceCulture);

        public static string Launcher_Licensing_Description2 => ResourceManager.GetString("Launcher_Licensing_Description2", resourceCulture);

        public static string Launcher_Licensing_Description3 => ResourceManager.GetString("Launcher_Licensing_Description3", resourceCulture);

        public static string Launcher_Licensing_Subtitle1 => ResourceManager.GetString("Launcher_Licensing_Subtitle1", resourceCulture);

        public static string Launcher_Licensing_Subtitle2 => ResourceManager.GetString("Launcher_Licensing_Subtitle2", resourceCulture);

        public static string Launcher_Licensing_Subtitle3 => ResourceManager.GetString("Launcher_Licensing_Subtitle3", resourceCulture);

        public static string Launcher_Open => ResourceManager.GetString("Launcher_Open", resourceCulture);

        public static string Launcher_ProjectName => ResourceManager.GetString("Launcher_ProjectName", resourceCulture);

        public static string Launcher_Version => ResourceManager.GetString("Launcher_Version", resourceCulture);

        public static string Launcher_LastUpdate => ResourceManager.GetString("Launcher_LastUpdate", resourceCulture);

        public static string Launcher_ProjectPath => ResourceManager.GetString("Launcher_ProjectPath", resourceCulture);

        public static string Launcher_Redundancy => ResourceManager.GetString("Launcher_Redundancy", resourceCulture);

        public static string Launcher_Redundancy_Description => ResourceManager.GetString("Launcher_Redundancy_Description", resourceCulture);

        public static string Launcher_Redundancy_Description2 => ResourceManager.GetString("Launcher_Redundancy_Description2", resourceCulture);

        public static string Launcher_Redundancy_SubTitle => ResourceManager.GetString("Launcher_Redundancy_SubTitle", resourceCulture);

        public static string Launcher_Redundancy_SubTitle2 => ResourceManager.GetString("Launcher_Redundancy_SubTitle2", resourceCulture);

        public static string Launcher_RemoteTools => ResourceManager.GetString("Launcher_RemoteTools", resourceCulture);

        public static string Launcher_RemoteTools_Description1 => ResourceManager.GetString("Launcher_RemoteTools_Description1", resourceCulture);

        public static string Launcher_RemoteTools_Description2 => ResourceManager.GetString("Launcher_RemoteTools_Description2", resourceCulture);

        public static string Launcher_RemoteTools_Description3 => ResourceManager.GetString("Launcher_RemoteTools_Description3", resourceCulture);

        public static string Launcher_RemoteTools_SubTitle => ResourceManager.GetString("Launcher_RemoteTools_SubTitle", resourceCulture);

        public static string Launcher_RemoteTools2 => ResourceManager.GetString("Launcher_RemoteTools2", resourceCulture);

        public static string Launcher_Runtime => ResourceManager.GetString("Launcher_Runtime", resourceCulture);

        public static string Launcher_Runtime_Description => ResourceManager.GetString("Launcher_Runtime_Description", resourceCulture);

        public static string Launcher_Runtime_Subtitle => ResourceManager.GetString("Launcher_Runtime_Subtitle", resourceCulture);

        public static string Launcher_Start => ResourceManager.GetString("Launcher_Start", resourceCulture);

        public static string Launcher_Viewer => ResourceManager.GetString("Launcher_Viewer", resourceCulture);

        public static string Launcher_Viewer_Description => ResourceManager.GetString("Launcher_Viewer_Description", resourceCulture);

        public static string Launcher_Viewer_ImageDescription => ResourceManager.GetString("Launcher_Viewer_ImageDescription", resourceCulture);

        public static string Launcher_Viewer_SubTitle => ResourceManager.GetString("Launcher_Viewer_SubTitle", resourceCulture);

        private static StringTable_pt_BR s_instance;

        internal static bool IsInstanceMissing() => s_instance == null;

        internal static StringTable_pt_BR GetInstance() => s_instance;
    }
}
