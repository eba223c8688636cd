using System.Reflection;

[assembly: AssemblyVersion("4.1.5")]
// The version the project settings upgrade compares a project with (= Version.PhiSuiteVersion).
[assembly: AssemblyFileVersion("4.1.5.0")]

namespace ConfigSuite.Internationalization
{
    public partial class StringTable_pt_BR
    {
        public static string UserList_GetActual => ResourceManager.GetString("UserList_GetActual", Hvh4ynG8va8);

        public static string UserList_Id => ResourceManager.GetString("UserList_Id", Hvh4ynG8va8);

        public static string UserList_LocalTitle => ResourceManager.GetString("UserList_LocalTitle", Hvh4ynG8va8);

        public static string UserList_Login => ResourceManager.GetString("UserList_Login", Hvh4ynG8va8);

        public static string UserList_Name => ResourceManager.GetString("UserList_Name", Hvh4ynG8va8);

        public static string UserList_Password => ResourceManager.GetString("UserList_Password", Hvh4ynG8va8);

        public static string UserList_Title => ResourceManager.GetString("UserList_Title", Hvh4ynG8va8);

        public static string UserList_UserProfile => ResourceManager.GetString("UserList_UserProfile", Hvh4ynG8va8);

        public static string UserObjects => ResourceManager.GetString("UserObjects", Hvh4ynG8va8);

        public static string UserProfile_Error_DuplicateNameLogin => ResourceManager.GetString("UserProfile_Error_DuplicateNameLogin", Hvh4ynG8va8);

        public static string UserProfile_Error_DuplicateProfileName => ResourceManager.GetString("UserProfile_Error_DuplicateProfileName", Hvh4ynG8va8);

        public static string UserProfile_Error_EmptyNameLogin => ResourceManager.GetString("UserProfile_Error_EmptyNameLogin", Hvh4ynG8va8);

        public static string UserProfile_Error_EmptyProfileName => ResourceManager.GetString("UserProfile_Error_EmptyProfileName", Hvh4ynG8va8);

        public static string UserProfile_Error_EmptyUserProfile => ResourceManager.GetString("UserProfile_Error_EmptyUserProfile", Hvh4ynG8va8);

        public static string UserProfileEdit_TitleProfile => ResourceManager.GetString("UserProfileEdit_TitleProfile", Hvh4ynG8va8);

        public static string UserProfileEdit_TitleUser => ResourceManager.GetString("UserProfileEdit_TitleUser", Hvh4ynG8va8);

        public static string UserProfileError => ResourceManager.GetString("UserProfileError", Hvh4ynG8va8);

        public static string UsersAndProfilesWindow_Title => ResourceManager.GetString("UsersAndProfilesWindow_Title", Hvh4ynG8va8);

        public static string Validate => ResourceManager.GetString("Validate", Hvh4ynG8va8);

        public static string Validate_Error_Format => ResourceManager.GetString("Validate_Error_Format", Hvh4ynG8va8);

        public static string ValidateApp_Caption => ResourceManager.GetString("ValidateApp_Caption", Hvh4ynG8va8);

        public static string ValidateApp_Description => ResourceManager.GetString("ValidateApp_Description", Hvh4ynG8va8);

        public static string ValidatingProgressBar_Finish => ResourceManager.GetString("ValidatingProgressBar_Finish", Hvh4ynG8va8);

        public static string ValidatingProgressBar_Start => ResourceManager.GetString("ValidatingProgressBar_Start", Hvh4ynG8va8);

        public static string ValidationRules_ValidCustom => ResourceManager.GetString("ValidationRules_ValidCustom", Hvh4ynG8va8);

        public static string ValidationRules_ValidInterval => ResourceManager.GetString("ValidationRules_ValidInterval", Hvh4ynG8va8);

        public static string Validations_FieldName => ResourceManager.GetString("Validations_FieldName", Hvh4ynG8va8);

        public static string VariableInvalid => ResourceManager.GetString("VariableInvalid", Hvh4ynG8va8);

        public static string VariableSameName => ResourceManager.GetString("VariableSameName", Hvh4ynG8va8);

        public static string VariablesWindow => ResourceManager.GetString("VariablesWindow", Hvh4ynG8va8);

        public static string VariableWindowDoesntExit => ResourceManager.GetString("VariableWindowDoesntExit", Hvh4ynG8va8);

        public static string VariableWithoutName => ResourceManager.GetString("VariableWithoutName", Hvh4ynG8va8);

        public static string Verify_Cancel => ResourceManager.GetString("Verify_Cancel", Hvh4ynG8va8);

        public static string Verify_Complete => ResourceManager.GetString("Verify_Complete", Hvh4ynG8va8);

        public static string Version => ResourceManager.GetString("Version", Hvh4ynG8va8);

        public static string View_Document_Status => ResourceManager.GetString("View_Document_Status", Hvh4ynG8va8);

        public static string View_Enable => ResourceManager.GetString("View_Enable", Hvh4ynG8va8);

        public static string Viewer_Connect => ResourceManager.GetString("Viewer_Connect", Hvh4ynG8va8);

        public static string Viewer_Connect_Exception => ResourceManager.GetString("Viewer_Connect_Exception", Hvh4ynG8va8);

        public static string Viewer_Connected => ResourceManager.GetString("Viewer_Connected", Hvh4ynG8va8);

        public static string Viewer_ConnectingToActiveMachine => ResourceManager.GetString("Viewer_ConnectingToActiveMachine", Hvh4ynG8va8);

        public static string Viewer_Disconnect => ResourceManager.GetString("Viewer_Disconnect", Hvh4ynG8va8);

        public static string Viewer_Disconnected => ResourceManager.GetString("Viewer_Disconnected", Hvh4ynG8va8);

        public static string Viewer_FailedConnection => ResourceManager.GetString("Viewer_FailedConnection", Hvh4ynG8va8);

        public static string Viewer_Header_Graphics => ResourceManager.GetString("Viewer_Header_Graphics", Hvh4ynG8va8);

        public static string Viewer_MainIP => ResourceManager.GetString("Viewer_MainIP", Hvh4ynG8va8);

        public static string Viewer_NotExist => ResourceManager.GetString("Viewer_NotExist", Hvh4ynG8va8);

        public static string Viewer_OpenWithoutProject => ResourceManager.GetString("Viewer_OpenWithoutProject", Hvh4ynG8va8);

        public static string Viewer_OpenWithProject => ResourceManager.GetString("Viewer_OpenWithProject", Hvh4ynG8va8);

        public static string Viewer_Port => ResourceManager.GetString("Viewer_Port", Hvh4ynG8va8);

        public static string Viewer_Resolution => ResourceManager.GetString("Viewer_Resolution", Hvh4ynG8va8);

        public static string Viewer_SaveConfiguration => ResourceManager.GetString("Viewer_SaveConfiguration", Hvh4ynG8va8);

        public static string Viewer_SecondaryIP => ResourceManager.GetString("Viewer_SecondaryIP", Hvh4ynG8va8);

        public static string Viewer_TestConnection => ResourceManager.GetString("Viewer_TestConnection", Hvh4ynG8va8);

        public static string Viewer_TestConnection_Failed => ResourceManager.GetString("Viewer_TestConnection_Failed", Hvh4ynG8va8);

        public static string Viewer_TestConnection_OK => ResourceManager.GetString("Viewer_TestConnection_OK", Hvh4ynG8va8);

        public static string Viewer_Title => ResourceManager.GetString("Viewer_Title", Hvh4ynG8va8);

        public static string Viewer_Tray_Label => ResourceManager.GetString("Viewer_Tray_Label", Hvh4ynG8va8);

        public static string Viewer_Tray_Label_BR => ResourceManager.GetString("Viewer_Tray_Label_BR", Hvh4ynG8va8);

        public static string ViewerTagManager_EngineError => ResourceManager.GetString("ViewerTagManager_EngineError", Hvh4ynG8va8);

        public static string ViewPort_PortAreadyInUse => ResourceManager.GetString("ViewPort_PortAreadyInUse", Hvh4ynG8va8);

        public static string Views_ComboAction_Read => ResourceManager.GetString("Views_ComboAction_Read", Hvh4ynG8va8);

        public static string Views_ComboAction_ReadWrite => ResourceManager.GetString("Views_ComboAction_ReadWrite", Hvh4ynG8va8);

        public static string Views_ComboAction_Write => ResourceManager.GetString("Views_ComboAction_Write", Hvh4ynG8va8);

        public static string VXL_DLLNotFound => ResourceManager.GetString("VXL_DLLNotFound", Hvh4ynG8va8);

        public static string VXL_OPCDA_DB_ReadOption => ResourceManager.GetString("VXL_OPCDA_DB_ReadOption", Hvh4ynG8va8);

        public static string VXL_OPCDA_DB_ReadWriteOption => ResourceManager.GetString("VXL_OPCDA_DB_ReadWriteOption", Hvh4ynG8va8);

        public static string VXL_OPCDA_DB_WriteOption => ResourceManager.GetString("VXL_OPCDA_DB_WriteOption", Hvh4ynG8va8);

        public static string VXLEngine_AddGroupError => ResourceManager.GetString("VXLEngine_AddGroupError", Hvh4ynG8va8);

        public static string VXLEngine_AddItemError => ResourceManager.GetString("VXLEngine_AddItemError", Hvh4ynG8va8);

        public static string VXLEngine_ConnectError => ResourceManager.GetString("VXLEngine_ConnectError", Hvh4ynG8va8);

        public static string VXLEngine_DataItemError => ResourceManager.GetString("VXLEngine_DataItemError", Hvh4ynG8va8);

        public static string VXLEngine_DisconnectError => ResourceManager.GetString("VXLEngine_DisconnectError", Hvh4ynG8va8);

        public static string VXLEngine_InitializeError => ResourceManager.GetString("VXLEngine_InitializeError", Hvh4ynG8va8);

        public static string VXLEngine_InvalidAddress => ResourceManager.GetString("VXLEngine_InvalidAddress", Hvh4ynG8va8);

        public static string VXLEngine_ReadGroupError => ResourceManager.GetString("VXLEngine_ReadGroupError", Hvh4ynG8va8);

        public static string VXLEngine_RemoveItemError => ResourceManager.GetString("VXLEngine_RemoveItemError", Hvh4ynG8va8);

        public static string VXLEngine_StartupDLLError => ResourceManager.GetString("VXLEngine_StartupDLLError", Hvh4ynG8va8);

        public static string VXLEngine_WriteGroupError => ResourceManager.GetString("VXLEngine_WriteGroupError", Hvh4ynG8va8);

        public static string VXLItem_Read => ResourceManager.GetString("VXLItem_Read", Hvh4ynG8va8);

        public static string VXLItem_Write => ResourceManager.GetString("VXLItem_Write", Hvh4ynG8va8);

        public static string VXLView_ServerIP => ResourceManager.GetString("VXLView_ServerIP", Hvh4ynG8va8);

        public static string VXLView_ServerPort => ResourceManager.GetString("VXLView_ServerPort", Hvh4ynG8va8);

        public static string VXLView_ServerPortFieldName => ResourceManager.GetString("VXLView_ServerPortFieldName", Hvh4ynG8va8);

        public static string VXLView_ServerSettings => ResourceManager.GetString("VXLView_ServerSettings", Hvh4ynG8va8);

        public static string Warning => ResourceManager.GetString("Warning", Hvh4ynG8va8);

        public static string Warning_NotAuthorizedAcess => ResourceManager.GetString("Warning_NotAuthorizedAcess", Hvh4ynG8va8);

        public static string Warning_SaveAllDocuments => ResourceManager.GetString("Warning_SaveAllDocuments", Hvh4ynG8va8);

        public static string WatchDog => ResourceManager.GetString("WatchDog", Hvh4ynG8va8);

        public static string Web_User_Without_Permission => ResourceManager.GetString("Web_User_Without_Permission", Hvh4ynG8va8);

        public static string WebClose => ResourceManager.GetString("WebClose", Hvh4ynG8va8);

        public static string WebLogError => ResourceManager.GetString("WebLogError", Hvh4ynG8va8);

        public static string WebOpen => ResourceManager.GetString("WebOpen", Hvh4ynG8va8);

        public static string WebPath_FolderView => ResourceManager.GetString("WebPath_FolderView", Hvh4ynG8va8);

        public static string WebPort_Changed => ResourceManager.GetString("WebPort_Changed", Hvh4ynG8va8);

        public static string WebPort_PortAreadyInUse => ResourceManager.GetString("WebPort_PortAreadyInUse", Hvh4ynG8va8);

        public static string WebStopping => ResourceManager.GetString("WebStopping", Hvh4ynG8va8);

        public static string XmlFilesFilter => ResourceManager.GetString("XmlFilesFilter", Hvh4ynG8va8);

        public static string Yes => ResourceManager.GetString("Yes", Hvh4ynG8va8);

        public static string ZipProjectError => ResourceManager.GetString("ZipProjectError", Hvh4ynG8va8);

        public static string ZoomControler_FitToWindow => ResourceManager.GetString("ZoomControler_FitToWindow", Hvh4ynG8va8);

        public static string ZoomIn => ResourceManager.GetString("ZoomIn", Hvh4ynG8va8);

        public static string ZoomOut => ResourceManager.GetString("ZoomOut", Hvh4ynG8va8);

        public static string ZoomSelectLevel => ResourceManager.GetString("ZoomSelectLevel", Hvh4ynG8va8);

        public static string Launcher_DataWatcher => ResourceManager.GetString("Launcher_DataWatcher", Hvh4ynG8va8);

        public static string Launcher_DataWatcher2 => ResourceManager.GetString("Launcher_DataWatcher2", Hvh4ynG8va8);

        public static string Launcher_DataWathcer_Description => ResourceManager.GetString("Launcher_DataWathcer_Description", Hvh4ynG8va8);

        public static string Launcher_DataWathcer_SubTitle => ResourceManager.GetString("Launcher_DataWathcer_SubTitle", Hvh4ynG8va8);

        public static string Launcher_Designer => ResourceManager.GetString("Launcher_Designer", Hvh4ynG8va8);

        public static string Launcher_Designer_Description => ResourceManager.GetString("Launcher_Designer_Description", Hvh4ynG8va8);

        public static string Launcher_Designer_Subtitle1 => ResourceManager.GetString("Launcher_Designer_Subtitle1", Hvh4ynG8va8);

        public static string Launcher_Designer_Subtitle2 => ResourceManager.GetString("Launcher_Designer_Subtitle2", Hvh4ynG8va8);

        public static string Launcher_Error_Message_Runtime => ResourceManager.GetString("Launcher_Error_Message_Runtime", Hvh4ynG8va8);

        public static string Launcher_Error_Message_WebPage => ResourceManager.GetString("Launcher_Error_Message_WebPage", Hvh4ynG8va8);

        public static string Launcher_Helper => ResourceManager.GetString("Launcher_Helper", Hvh4ynG8va8);

        public static string Launcher_Helper_Description1 => ResourceManager.GetString("Launcher_Helper_Description1", Hvh4ynG8va8);

        public static string Launcher_Helper_Description2 => ResourceManager.GetString("Launcher_Helper_Description2", Hvh4ynG8va8);

        public static string Launcher_Helper_Description3 => ResourceManager.GetString("Launcher_Helper_Description3", Hvh4ynG8va8);

        public static string Launcher_Helper_Description4 => ResourceManager.GetString("Launcher_Helper_Description4", Hvh4ynG8va8);

        public static string Launcher_Helper_Option1 => ResourceManager.GetString("Launcher_Helper_Option1", Hvh4ynG8va8);

        public static string Launcher_Helper_Option2 => ResourceManager.GetString("Launcher_Helper_Option2", Hvh4ynG8va8);

        public static string Launcher_Helper_Option3 => ResourceManager.GetString("Launcher_Helper_Option3", Hvh4ynG8va8);

        public static string Launcher_Helper_Subtitle1 => ResourceManager.GetString("Launcher_Helper_Subtitle1", Hvh4ynG8va8);

        public static string Launcher_Helper_Subtitle2 => ResourceManager.GetString("Launcher_Helper_Subtitle2", Hvh4ynG8va8);

        public static string Launcher_Helper_Subtitle3 => ResourceManager.GetString("Launcher_Helper_Subtitle3", Hvh4ynG8va8);

        public static string Launcher_Helper_Subtitle4 => ResourceManager.GetString("Launcher_Helper_Subtitle4", Hvh4ynG8va8);

        public static string Launcher_Home => ResourceManager.GetString("Launcher_Home", Hvh4ynG8va8);

        public static string Launcher_Home_Description => ResourceManager.GetString("Launcher_Home_Description", Hvh4ynG8va8);

        public static string Launcher_Home_Description1 => ResourceManager.GetString("Launcher_Home_Description1", Hvh4ynG8va8);

        public static string Launcher_Home_Description2 => ResourceManager.GetString("Launcher_Home_Description2", Hvh4ynG8va8);

        public static string Launcher_Home_Description3 => ResourceManager.GetString("Launcher_Home_Description3", Hvh4ynG8va8);

        public static string Launcher_Execute_Viewer => ResourceManager.GetString("Launcher_Execute_Viewer", Hvh4ynG8va8);

        public static string Home_AddWindowsStartup => ResourceManager.GetString("Home_AddWindowsStartup", Hvh4ynG8va8);

        public static string Launcher_AddOnWindowsStartup_Overwrite => ResourceManager.GetString("Launcher_AddOnWindowsStartup_Overwrite", Hvh4ynG8va8);

        public static string Launcher_Home_Title => ResourceManager.GetString("Launcher_Home_Title", Hvh4ynG8va8);

        public static string Launcher_Home_Title1 => ResourceManager.GetString("Launcher_Home_Title1", Hvh4ynG8va8);

        public static string Launcher_Home_Title2 => ResourceManager.GetString("Launcher_Home_Title2", Hvh4ynG8va8);

        public static string Launcher_Home_Title3 => ResourceManager.GetString("Launcher_Home_Title3", Hvh4ynG8va8);

        public static string Launcher_Home_WebPage => ResourceManager.GetString("Launcher_Home_WebPage", Hvh4ynG8va8);

        public static string Launcher_LearnMore => ResourceManager.GetString("Launcher_LearnMore", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_Designer => ResourceManager.GetString("Launcher_Button_Desc_Designer", Hvh4ynG8va8);

        public static string Launcher_Licensing => ResourceManager.GetString("Launcher_Licensing", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_Runtime => ResourceManager.GetString("Launcher_Button_Desc_Runtime", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_Viewer => ResourceManager.GetString("Launcher_Button_Desc_Viewer", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_Licensing => ResourceManager.GetString("Launcher_Button_Desc_Licensing", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_RemoteTools => ResourceManager.GetString("Launcher_Button_Desc_RemoteTools", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_Redundancy => ResourceManager.GetString("Launcher_Button_Desc_Redundancy", Hvh4ynG8va8);

        public static string Launcher_Button_Desc_DataWatcher => ResourceManager.GetString("Launcher_Button_Desc_DataWatcher", Hvh4ynG8va8);

        public static string Launcher_Licensing_Description => ResourceManager.GetString("Launcher_Licensing_Description", Hvh4ynG8va8);

        public static string Launcher_Licensing_Description2 => ResourceManager.GetString("Launcher_Licensing_Description2", Hvh4ynG8va8);

        public static string Launcher_Licensing_Description3 => ResourceManager.GetString("Launcher_Licensing_Description3", Hvh4ynG8va8);

        public static string Launcher_Licensing_Subtitle1 => ResourceManager.GetString("Launcher_Licensing_Subtitle1", Hvh4ynG8va8);

        public static string Launcher_Licensing_Subtitle2 => ResourceManager.GetString("Launcher_Licensing_Subtitle2", Hvh4ynG8va8);

        public static string Launcher_Licensing_Subtitle3 => ResourceManager.GetString("Launcher_Licensing_Subtitle3", Hvh4ynG8va8);

        public static string Launcher_Open => ResourceManager.GetString("Launcher_Open", Hvh4ynG8va8);

        public static string Launcher_ProjectName => ResourceManager.GetString("Launcher_ProjectName", Hvh4ynG8va8);

        public static string Launcher_Version => ResourceManager.GetString("Launcher_Version", Hvh4ynG8va8);

        public static string Launcher_LastUpdate => ResourceManager.GetString("Launcher_LastUpdate", Hvh4ynG8va8);

        public static string Launcher_ProjectPath => ResourceManager.GetString("Launcher_ProjectPath", Hvh4ynG8va8);

        public static string Launcher_Redundancy => ResourceManager.GetString("Launcher_Redundancy", Hvh4ynG8va8);

        public static string Launcher_Redundancy_Description => ResourceManager.GetString("Launcher_Redundancy_Description", Hvh4ynG8va8);

        public static string Launcher_Redundancy_Description2 => ResourceManager.GetString("Launcher_Redundancy_Description2", Hvh4ynG8va8);

        public static string Launcher_Redundancy_SubTitle => ResourceManager.GetString("Launcher_Redundancy_SubTitle", Hvh4ynG8va8);

        public static string Launcher_Redundancy_SubTitle2 => ResourceManager.GetString("Launcher_Redundancy_SubTitle2", Hvh4ynG8va8);

        public static string Launcher_RemoteTools => ResourceManager.GetString("Launcher_RemoteTools", Hvh4ynG8va8);

        public static string Launcher_RemoteTools_Description1 => ResourceManager.GetString("Launcher_RemoteTools_Description1", Hvh4ynG8va8);

        public static string Launcher_RemoteTools_Description2 => ResourceManager.GetString("Launcher_RemoteTools_Description2", Hvh4ynG8va8);

        public static string Launcher_RemoteTools_Description3 => ResourceManager.GetString("Launcher_RemoteTools_Description3", Hvh4ynG8va8);

        public static string Launcher_RemoteTools_SubTitle => ResourceManager.GetString("Launcher_RemoteTools_SubTitle", Hvh4ynG8va8);

        public static string Launcher_RemoteTools2 => ResourceManager.GetString("Launcher_RemoteTools2", Hvh4ynG8va8);

        public static string Launcher_Runtime => ResourceManager.GetString("Launcher_Runtime", Hvh4ynG8va8);

        public static string Launcher_Runtime_Description => ResourceManager.GetString("Launcher_Runtime_Description", Hvh4ynG8va8);

        public static string Launcher_Runtime_Subtitle => ResourceManager.GetString("Launcher_Runtime_Subtitle", Hvh4ynG8va8);

        public static string Launcher_Start => ResourceManager.GetString("Launcher_Start", Hvh4ynG8va8);

        public static string Launcher_Viewer => ResourceManager.GetString("Launcher_Viewer", Hvh4ynG8va8);

        public static string Launcher_Viewer_Description => ResourceManager.GetString("Launcher_Viewer_Description", Hvh4ynG8va8);

        public static string Launcher_Viewer_ImageDescription => ResourceManager.GetString("Launcher_Viewer_ImageDescription", Hvh4ynG8va8);

        public static string Launcher_Viewer_SubTitle => ResourceManager.GetString("Launcher_Viewer_SubTitle", Hvh4ynG8va8);

        private static StringTable_pt_BR Sicrmd4c1a0jRDeSBCkk;

        internal static bool IsInstanceMissing() => Sicrmd4c1a0jRDeSBCkk == null;

        internal static StringTable_pt_BR GetInstance() => Sicrmd4c1a0jRDeSBCkk;
    }
}
