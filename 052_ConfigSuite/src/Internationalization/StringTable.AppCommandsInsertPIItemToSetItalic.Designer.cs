namespace ConfigSuite.Internationalization
{
    public partial class StringTable
    {
        public static string AppCommands_InsertPIItem_Title => ResourceManager.GetString("AppCommands_InsertPIItem_Title", resourceCulture);

        public static string AppCommands_InsertPIItem_TooltipDescription => ResourceManager.GetString("AppCommands_InsertPIItem_TooltipDescription", resourceCulture);

        public static string AppCommands_InsertPIItem_TooltipTitle => ResourceManager.GetString("AppCommands_InsertPIItem_TooltipTitle", resourceCulture);

        public static string AppCommands_InsertTable_Title => ResourceManager.GetString("AppCommands_InsertTable_Title", resourceCulture);

        public static string AppCommands_InsertTable_TooltipDescription => ResourceManager.GetString("AppCommands_InsertTable_TooltipDescription", resourceCulture);

        public static string AppCommands_InsertTable_TooltipTitle => ResourceManager.GetString("AppCommands_InsertTable_TooltipTitle", resourceCulture);

        public static string AppCommands_InsertTag_Title => ResourceManager.GetString("AppCommands_InsertTag_Title", resourceCulture);

        public static string AppCommands_InsertTag_TooltipDescription => ResourceManager.GetString("AppCommands_InsertTag_TooltipDescription", resourceCulture);

        public static string AppCommands_InsertTag_TooltipTitle => ResourceManager.GetString("AppCommands_InsertTag_TooltipTitle", resourceCulture);

        public static string AppCommands_IsFullScreen_Title => ResourceManager.GetString("AppCommands_IsFullScreen_Title", resourceCulture);

        public static string AppCommands_IsFullScreen_TooltipDescription => ResourceManager.GetString("AppCommands_IsFullScreen_TooltipDescription", resourceCulture);

        public static string AppCommands_KeepEvents_Title => ResourceManager.GetString("AppCommands_KeepEvents_Title", resourceCulture);

        public static string AppCommands_KeepEvents_TooltipDescription => ResourceManager.GetString("AppCommands_KeepEvents_TooltipDescription", resourceCulture);

        public static string AppCommands_KioskMode_Title => ResourceManager.GetString("AppCommands_KioskMode_Title", resourceCulture);

        public static string AppCommands_KioskMode_TooltipDescription => ResourceManager.GetString("AppCommands_KioskMode_TooltipDescription", resourceCulture);

        public static string AppCommands_LogicalTree_Title => ResourceManager.GetString("AppCommands_LogicalTree_Title", resourceCulture);

        public static string AppCommands_LogicalTree_TooltipDescription => ResourceManager.GetString("AppCommands_LogicalTree_TooltipDescription", resourceCulture);

        public static string AppCommands_LogicalTree_TooltipTitle => ResourceManager.GetString("AppCommands_LogicalTree_TooltipTitle", resourceCulture);

        public static string AppCommands_LogLevel_Title => ResourceManager.GetString("AppCommands_LogLevel_Title", resourceCulture);

        public static string AppCommands_LogLevel_TooltipDescription => ResourceManager.GetString("AppCommands_LogLevel_TooltipDescription", resourceCulture);

        public static string AppCommands_LogLevel_TooltipTitle => ResourceManager.GetString("AppCommands_LogLevel_TooltipTitle", resourceCulture);

        public static string AppCommands_LogWindow_Title => ResourceManager.GetString("AppCommands_LogWindow_Title", resourceCulture);

        public static string AppCommands_LogWindow_TooltipDescription => ResourceManager.GetString("AppCommands_LogWindow_TooltipDescription", resourceCulture);

        public static string AppCommands_LogWindow_TooltipTitle => ResourceManager.GetString("AppCommands_LogWindow_TooltipTitle", resourceCulture);

        public static string AppCommands_ManageDBConn_Title => ResourceManager.GetString("AppCommands_ManageDBConn_Title", resourceCulture);

        public static string AppCommands_ManageDBConn_TooltipDescription => ResourceManager.GetString("AppCommands_ManageDBConn_TooltipDescription", resourceCulture);

        public static string AppCommands_ManageDBConn_TooltipTitle => ResourceManager.GetString("AppCommands_ManageDBConn_TooltipTitle", resourceCulture);

        public static string AppCommands_ManageEmails_Title => ResourceManager.GetString("AppCommands_ManageEmails_Title", resourceCulture);

        public static string AppCommands_ManageEmails_TooltipDescription => ResourceManager.GetString("AppCommands_ManageEmails_TooltipDescription", resourceCulture);

        public static string AppCommands_ManageEmails_TooltipTitle => ResourceManager.GetString("AppCommands_ManageEmails_TooltipTitle", resourceCulture);

        public static string AppCommands_ManageWhatsapp_Title => ResourceManager.GetString("AppCommands_ManageWhatsapp_Title", resourceCulture);

        public static string AppCommands_ManageWhatsapp_TooltipDescription => ResourceManager.GetString("AppCommands_ManageWhatsapp_TooltipDescription", resourceCulture);

        public static string AppCommands_ManageWhatsapp_TooltipTitle => ResourceManager.GetString("AppCommands_ManageWhatsapp_TooltipTitle", resourceCulture);

        public static string AppCommands_NavigationTree_Title => ResourceManager.GetString("AppCommands_NavigationTree_Title", resourceCulture);

        public static string AppCommands_NavigationTree_TooltipDescription => ResourceManager.GetString("AppCommands_NavigationTree_TooltipDescription", resourceCulture);

        public static string AppCommands_NavigationTree_TooltipTitle => ResourceManager.GetString("AppCommands_NavigationTree_TooltipTitle", resourceCulture);

        public static string AppCommands_NewAction_Title => ResourceManager.GetString("AppCommands_NewAction_Title", resourceCulture);

        public static string AppCommands_NewAction_TooltipDescription => ResourceManager.GetString("AppCommands_NewAction_TooltipDescription", resourceCulture);

        public static string AppCommands_NewAction_TooltipTitle => ResourceManager.GetString("AppCommands_NewAction_TooltipTitle", resourceCulture);

        public static string AppCommands_NewAssertion_Title => ResourceManager.GetString("AppCommands_NewAssertion_Title", resourceCulture);

        public static string AppCommands_NewAssertion_TooltipDescription => ResourceManager.GetString("AppCommands_NewAssertion_TooltipDescription", resourceCulture);

        public static string AppCommands_NewAssertion_TooltipTitle => ResourceManager.GetString("AppCommands_NewAssertion_TooltipTitle", resourceCulture);

        public static string AppCommands_NewFact_Title => ResourceManager.GetString("AppCommands_NewFact_Title", resourceCulture);

        public static string AppCommands_NewFact_TooltipDescription => ResourceManager.GetString("AppCommands_NewFact_TooltipDescription", resourceCulture);

        public static string AppCommands_NewFact_TooltipTitle => ResourceManager.GetString("AppCommands_NewFact_TooltipTitle", resourceCulture);

        public static string AppCommands_NewTunneling_Title => ResourceManager.GetString("AppCommands_NewTunneling_Title", resourceCulture);

        public static string AppCommands_NewTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_NewTunneling_TooltipDescription", resourceCulture);

        public static string AppCommands_NewTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_NewTunneling_TooltipTitle", resourceCulture);

        public static string AppCommands_Number_Title => ResourceManager.GetString("AppCommands_Number_Title", resourceCulture);

        public static string AppCommands_NumberChck_Title => ResourceManager.GetString("AppCommands_NumberChck_Title", resourceCulture);

        public static string AppCommands_NumberOfDecimals_TooltipDescription => ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipDescription", resourceCulture);

        public static string AppCommands_NumberOfDecimals_TooltipTitle => ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipTitle", resourceCulture);

        public static string AppCommands_NumberOfDecimalsChck_TooltipDescription => ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipDescription", resourceCulture);

        public static string AppCommands_NumberOfDecimalsChck_TooltipTitle => ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipTitle", resourceCulture);

        public static string AppCommands_OPCServer_Title => ResourceManager.GetString("AppCommands_OPCServer_Title", resourceCulture);

        public static string AppCommands_OPCServer_TooltipDescription => ResourceManager.GetString("AppCommands_OPCServer_TooltipDescription", resourceCulture);

        public static string AppCommands_OPCServer_TooltipTitle => ResourceManager.GetString("AppCommands_OPCServer_TooltipTitle", resourceCulture);

        public static string AppCommands_OutputWindow_Title => ResourceManager.GetString("AppCommands_OutputWindow_Title", resourceCulture);

        public static string AppCommands_OutputWindow_TooltipDescription => ResourceManager.GetString("AppCommands_OutputWindow_TooltipDescription", resourceCulture);

        public static string AppCommands_OutputWindow_TooltipTitle => ResourceManager.GetString("AppCommands_OutputWindow_TooltipTitle", resourceCulture);

        public static string AppCommands_Profile_Title => ResourceManager.GetString("AppCommands_Profile_Title", resourceCulture);

        public static string AppCommands_Profile_TooltipDescription => ResourceManager.GetString("AppCommands_Profile_TooltipDescription", resourceCulture);

        public static string AppCommands_Profile_TooltipTitle => ResourceManager.GetString("AppCommands_Profile_TooltipTitle", resourceCulture);

        public static string AppCommands_PropertyW_Title => ResourceManager.GetString("AppCommands_PropertyW_Title", resourceCulture);

        public static string AppCommands_PropertyW_TooltipDescription => ResourceManager.GetString("AppCommands_PropertyW_TooltipDescription", resourceCulture);

        public static string AppCommands_PropertyW_TooltipTitle => ResourceManager.GetString("AppCommands_PropertyW_TooltipTitle", resourceCulture);

        public static string AppCommands_PropertyWindow_Title => ResourceManager.GetString("AppCommands_PropertyWindow_Title", resourceCulture);

        public static string AppCommands_PropertyWindow_TooltipDescription => ResourceManager.GetString("AppCommands_PropertyWindow_TooltipDescription", resourceCulture);

        public static string AppCommands_PropertyWindow_TooltipTitle => ResourceManager.GetString("AppCommands_PropertyWindow_TooltipTitle", resourceCulture);

        public static string AppCommands_Redo_Title => ResourceManager.GetString("AppCommands_Redo_Title", resourceCulture);

        public static string AppCommands_Redo_TooltipDescription => ResourceManager.GetString("AppCommands_Redo_TooltipDescription", resourceCulture);

        public static string AppCommands_Redo_TooltipTitle => ResourceManager.GetString("AppCommands_Redo_TooltipTitle", resourceCulture);

        public static string AppCommands_Register_Title => ResourceManager.GetString("AppCommands_Register_Title", resourceCulture);

        public static string AppCommands_Register_TooltipDescription => ResourceManager.GetString("AppCommands_Register_TooltipDescription", resourceCulture);

        public static string AppCommands_Register_TooltipTitle => ResourceManager.GetString("AppCommands_Register_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoteTools_Title => ResourceManager.GetString("AppCommands_RemoteTools_Title", resourceCulture);

        public static string AppCommands_RemoteTools_TooltipDescription => ResourceManager.GetString("AppCommands_RemoteTools_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoteTools_TooltipTitle => ResourceManager.GetString("AppCommands_RemoteTools_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveAlarm_Title => ResourceManager.GetString("AppCommands_RemoveAlarm_Title", resourceCulture);

        public static string AppCommands_RemoveAlarm_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveAlarm_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveAllTunneling_Title => ResourceManager.GetString("AppCommands_RemoveAllTunneling_Title", resourceCulture);

        public static string AppCommands_RemoveAllTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveAllTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveChart_Title => ResourceManager.GetString("AppCommands_RemoveChart_Title", resourceCulture);

        public static string AppCommands_RemoveChart_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveChart_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveChart_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveChart_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveDataGrid_Title => ResourceManager.GetString("AppCommands_RemoveDataGrid_Title", resourceCulture);

        public static string AppCommands_RemoveDataGrid_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveDataGrid_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveDriverItem_Title => ResourceManager.GetString("AppCommands_RemoveDriverItem_Title", resourceCulture);

        public static string AppCommands_RemoveDriverItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveDriverItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveEvent_Title => ResourceManager.GetString("AppCommands_RemoveEvent_Title", resourceCulture);

        public static string AppCommands_RemoveEvent_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveEvent_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveEvent_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveEvent_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveHistory_Title => ResourceManager.GetString("AppCommands_RemoveHistory_Title", resourceCulture);

        public static string AppCommands_RemoveHistory_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveHistory_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveHistory_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveHistory_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveImage_Title => ResourceManager.GetString("AppCommands_RemoveImage_Title", resourceCulture);

        public static string AppCommands_RemoveImage_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveImage_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveImage_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveImage_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveLanguage_Title => ResourceManager.GetString("AppCommands_RemoveLanguage_Title", resourceCulture);

        public static string AppCommands_RemoveLanguage_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveLanguage_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveLanguage_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveLanguage_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveOPCItem_Title => ResourceManager.GetString("AppCommands_RemoveOPCItem_Title", resourceCulture);

        public static string AppCommands_RemoveOPCItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveOPCItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipTitle", resourceCulture);

        public static string AppCommands_RemovePIItem_Title => ResourceManager.GetString("AppCommands_RemovePIItem_Title", resourceCulture);

        public static string AppCommands_RemovePIItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemovePIItem_TooltipDescription", resourceCulture);

        public static string AppCommands_RemovePIItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemovePIItem_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveTable_Title => ResourceManager.GetString("AppCommands_RemoveTable_Title", resourceCulture);

        public static string AppCommands_RemoveTable_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTable_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveTable_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTable_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveTag_Title => ResourceManager.GetString("AppCommands_RemoveTag_Title", resourceCulture);

        public static string AppCommands_RemoveTag_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTag_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveTag_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTag_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveTags_Title => ResourceManager.GetString("AppCommands_RemoveTags_Title", resourceCulture);

        public static string AppCommands_RemoveTags_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTags_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveTags_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTags_TooltipTitle", resourceCulture);

        public static string AppCommands_RemoveTunneling_Title => ResourceManager.GetString("AppCommands_RemoveTunneling_Title", resourceCulture);

        public static string AppCommands_RemoveTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipDescription", resourceCulture);

        public static string AppCommands_RemoveTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipTitle", resourceCulture);

        public static string AppCommands_ResetLayout_Title => ResourceManager.GetString("AppCommands_ResetLayout_Title", resourceCulture);

        public static string AppCommands_ResetLayout_TooltipDescription => ResourceManager.GetString("AppCommands_ResetLayout_TooltipDescription", resourceCulture);

        public static string AppCommands_ResetLayout_TooltipTitle => ResourceManager.GetString("AppCommands_ResetLayout_TooltipTitle", resourceCulture);

        public static string AppCommands_Restart_Title => ResourceManager.GetString("AppCommands_Restart_Title", resourceCulture);

        public static string AppCommands_Restart_TooltipDescription => ResourceManager.GetString("AppCommands_Restart_TooltipDescription", resourceCulture);

        public static string AppCommands_Restart_TooltipTitle => ResourceManager.GetString("AppCommands_Restart_TooltipTitle", resourceCulture);

        public static string AppCommands_Run_Title => ResourceManager.GetString("AppCommands_Run_Title", resourceCulture);

        public static string AppCommands_Run_TooltipDescription => ResourceManager.GetString("AppCommands_Run_TooltipDescription", resourceCulture);

        public static string AppCommands_Run_TooltipTitle => ResourceManager.GetString("AppCommands_Run_TooltipTitle", resourceCulture);

        public static string AppCommands_RunAsAdmin_Label => ResourceManager.GetString("AppCommands_RunAsAdmin_Label", resourceCulture);

        public static string AppCommands_RunAsAdmin_Title => ResourceManager.GetString("AppCommands_RunAsAdmin_Title", resourceCulture);

        public static string AppCommands_RunAsAdmin_TooltipDescription => ResourceManager.GetString("AppCommands_RunAsAdmin_TooltipDescription", resourceCulture);

        public static string AppCommands_Save_Title => ResourceManager.GetString("AppCommands_Save_Title", resourceCulture);

        public static string AppCommands_Save_TooltipDescription => ResourceManager.GetString("AppCommands_Save_TooltipDescription", resourceCulture);

        public static string AppCommands_Save_TooltipTitle => ResourceManager.GetString("AppCommands_Save_TooltipTitle", resourceCulture);

        public static string AppCommands_SaveAll_TooltipDescription => ResourceManager.GetString("AppCommands_SaveAll_TooltipDescription", resourceCulture);

        public static string AppCommands_SaveAll_TooltipTitle => ResourceManager.GetString("AppCommands_SaveAll_TooltipTitle", resourceCulture);

        public static string AppCommands_SaveEvents_Title => ResourceManager.GetString("AppCommands_SaveEvents_Title", resourceCulture);

        public static string AppCommands_SaveEvents_TooltipDescription => ResourceManager.GetString("AppCommands_SaveEvents_TooltipDescription", resourceCulture);

        public static string AppCommands_SaveHTMLWithDoc_Title => ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_Title", resourceCulture);

        public static string AppCommands_SaveHTMLWithDoc_TooltipDescription => ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_TooltipDescription", resourceCulture);

        public static string AppCommands_SearchTags_Title => ResourceManager.GetString("AppCommands_SearchTags_Title", resourceCulture);

        public static string AppCommands_SearchTags_TooltipDescription => ResourceManager.GetString("AppCommands_SearchTags_TooltipDescription", resourceCulture);

        public static string AppCommands_SearchTags_TooltipTitle => ResourceManager.GetString("AppCommands_SearchTags_TooltipTitle", resourceCulture);

        public static string AppCommands_SearchWindow_Title => ResourceManager.GetString("AppCommands_SearchWindow_Title", resourceCulture);

        public static string AppCommands_SearchWindow_TooltipDescription => ResourceManager.GetString("AppCommands_SearchWindow_TooltipDescription", resourceCulture);

        public static string AppCommands_SearchWindow_TooltipTitle => ResourceManager.GetString("AppCommands_SearchWindow_TooltipTitle", resourceCulture);

        public static string AppCommands_Security_Label => ResourceManager.GetString("AppCommands_Security_Label", resourceCulture);

        public static string AppCommands_Security_Title => ResourceManager.GetString("AppCommands_Security_Title", resourceCulture);

        public static string AppCommands_Security_TooltipDescription => ResourceManager.GetString("AppCommands_Security_TooltipDescription", resourceCulture);

        public static string AppCommands_SecuritySettings_Title => ResourceManager.GetString("AppCommands_SecuritySettings_Title", resourceCulture);

        public static string AppCommands_SecuritySettings_TooltipDescription => ResourceManager.GetString("AppCommands_SecuritySettings_TooltipDescription", resourceCulture);

        public static string AppCommands_SecuritySettings_TooltipTitle => ResourceManager.GetString("AppCommands_SecuritySettings_TooltipTitle", resourceCulture);

        public static string AppCommands_SetBold_Title => ResourceManager.GetString("AppCommands_SetBold_Title", resourceCulture);

        public static string AppCommands_SetBold_TooltipDescription => ResourceManager.GetString("AppCommands_SetBold_TooltipDescription", resourceCulture);

        public static string AppCommands_SetBold_TooltipTitle => ResourceManager.GetString("AppCommands_SetBold_TooltipTitle", resourceCulture);

        public static string AppCommands_SetBullets_Title => ResourceManager.GetString("AppCommands_SetBullets_Title", resourceCulture);

        public static string AppCommands_SetBullets_TooltipDescription => ResourceManager.GetString("AppCommands_SetBullets_TooltipDescription", resourceCulture);

        public static string AppCommands_SetBullets_TooltipTitle => ResourceManager.GetString("AppCommands_SetBullets_TooltipTitle", resourceCulture);

        public static string AppCommands_SetColor_Title => ResourceManager.GetString("AppCommands_SetColor_Title", resourceCulture);

        public static string AppCommands_SetColor_TooltipDescription => ResourceManager.GetString("AppCommands_SetColor_TooltipDescription", resourceCulture);

        public static string AppCommands_SetColor_TooltipTitle => ResourceManager.GetString("AppCommands_SetColor_TooltipTitle", resourceCulture);

        public static string AppCommands_SetItalic_Title => ResourceManager.GetString("AppCommands_SetItalic_Title", resourceCulture);

        public static string AppCommands_SetItalic_TooltipDescription => ResourceManager.GetString("AppCommands_SetItalic_TooltipDescription", resourceCulture);
    }
}
