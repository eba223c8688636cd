namespace ConfigSuite.Internationalization
{
    public partial class StringTable
    {
        public static string AppCommands_InsertPIItem_Title => ResourceManager.GetString("AppCommands_InsertPIItem_Title", eD54ywBtt6v);

        public static string AppCommands_InsertPIItem_TooltipDescription => ResourceManager.GetString("AppCommands_InsertPIItem_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_InsertPIItem_TooltipTitle => ResourceManager.GetString("AppCommands_InsertPIItem_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_InsertTable_Title => ResourceManager.GetString("AppCommands_InsertTable_Title", eD54ywBtt6v);

        public static string AppCommands_InsertTable_TooltipDescription => ResourceManager.GetString("AppCommands_InsertTable_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_InsertTable_TooltipTitle => ResourceManager.GetString("AppCommands_InsertTable_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_InsertTag_Title => ResourceManager.GetString("AppCommands_InsertTag_Title", eD54ywBtt6v);

        public static string AppCommands_InsertTag_TooltipDescription => ResourceManager.GetString("AppCommands_InsertTag_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_InsertTag_TooltipTitle => ResourceManager.GetString("AppCommands_InsertTag_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_IsFullScreen_Title => ResourceManager.GetString("AppCommands_IsFullScreen_Title", eD54ywBtt6v);

        public static string AppCommands_IsFullScreen_TooltipDescription => ResourceManager.GetString("AppCommands_IsFullScreen_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_KeepEvents_Title => ResourceManager.GetString("AppCommands_KeepEvents_Title", eD54ywBtt6v);

        public static string AppCommands_KeepEvents_TooltipDescription => ResourceManager.GetString("AppCommands_KeepEvents_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_KioskMode_Title => ResourceManager.GetString("AppCommands_KioskMode_Title", eD54ywBtt6v);

        public static string AppCommands_KioskMode_TooltipDescription => ResourceManager.GetString("AppCommands_KioskMode_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_LogicalTree_Title => ResourceManager.GetString("AppCommands_LogicalTree_Title", eD54ywBtt6v);

        public static string AppCommands_LogicalTree_TooltipDescription => ResourceManager.GetString("AppCommands_LogicalTree_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_LogicalTree_TooltipTitle => ResourceManager.GetString("AppCommands_LogicalTree_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_LogLevel_Title => ResourceManager.GetString("AppCommands_LogLevel_Title", eD54ywBtt6v);

        public static string AppCommands_LogLevel_TooltipDescription => ResourceManager.GetString("AppCommands_LogLevel_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_LogLevel_TooltipTitle => ResourceManager.GetString("AppCommands_LogLevel_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_LogWindow_Title => ResourceManager.GetString("AppCommands_LogWindow_Title", eD54ywBtt6v);

        public static string AppCommands_LogWindow_TooltipDescription => ResourceManager.GetString("AppCommands_LogWindow_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_LogWindow_TooltipTitle => ResourceManager.GetString("AppCommands_LogWindow_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_ManageDBConn_Title => ResourceManager.GetString("AppCommands_ManageDBConn_Title", eD54ywBtt6v);

        public static string AppCommands_ManageDBConn_TooltipDescription => ResourceManager.GetString("AppCommands_ManageDBConn_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_ManageDBConn_TooltipTitle => ResourceManager.GetString("AppCommands_ManageDBConn_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_ManageEmails_Title => ResourceManager.GetString("AppCommands_ManageEmails_Title", eD54ywBtt6v);

        public static string AppCommands_ManageEmails_TooltipDescription => ResourceManager.GetString("AppCommands_ManageEmails_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_ManageEmails_TooltipTitle => ResourceManager.GetString("AppCommands_ManageEmails_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_ManageWhatsapp_Title => ResourceManager.GetString("AppCommands_ManageWhatsapp_Title", eD54ywBtt6v);

        public static string AppCommands_ManageWhatsapp_TooltipDescription => ResourceManager.GetString("AppCommands_ManageWhatsapp_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_ManageWhatsapp_TooltipTitle => ResourceManager.GetString("AppCommands_ManageWhatsapp_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NavigationTree_Title => ResourceManager.GetString("AppCommands_NavigationTree_Title", eD54ywBtt6v);

        public static string AppCommands_NavigationTree_TooltipDescription => ResourceManager.GetString("AppCommands_NavigationTree_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NavigationTree_TooltipTitle => ResourceManager.GetString("AppCommands_NavigationTree_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NewAction_Title => ResourceManager.GetString("AppCommands_NewAction_Title", eD54ywBtt6v);

        public static string AppCommands_NewAction_TooltipDescription => ResourceManager.GetString("AppCommands_NewAction_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NewAction_TooltipTitle => ResourceManager.GetString("AppCommands_NewAction_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NewAssertion_Title => ResourceManager.GetString("AppCommands_NewAssertion_Title", eD54ywBtt6v);

        public static string AppCommands_NewAssertion_TooltipDescription => ResourceManager.GetString("AppCommands_NewAssertion_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NewAssertion_TooltipTitle => ResourceManager.GetString("AppCommands_NewAssertion_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NewFact_Title => ResourceManager.GetString("AppCommands_NewFact_Title", eD54ywBtt6v);

        public static string AppCommands_NewFact_TooltipDescription => ResourceManager.GetString("AppCommands_NewFact_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NewFact_TooltipTitle => ResourceManager.GetString("AppCommands_NewFact_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NewTunneling_Title => ResourceManager.GetString("AppCommands_NewTunneling_Title", eD54ywBtt6v);

        public static string AppCommands_NewTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_NewTunneling_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NewTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_NewTunneling_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Number_Title => ResourceManager.GetString("AppCommands_Number_Title", eD54ywBtt6v);

        public static string AppCommands_NumberChck_Title => ResourceManager.GetString("AppCommands_NumberChck_Title", eD54ywBtt6v);

        public static string AppCommands_NumberOfDecimals_TooltipDescription => ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NumberOfDecimals_TooltipTitle => ResourceManager.GetString("AppCommands_NumberOfDecimals_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_NumberOfDecimalsChck_TooltipDescription => ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_NumberOfDecimalsChck_TooltipTitle => ResourceManager.GetString("AppCommands_NumberOfDecimalsChck_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_OPCServer_Title => ResourceManager.GetString("AppCommands_OPCServer_Title", eD54ywBtt6v);

        public static string AppCommands_OPCServer_TooltipDescription => ResourceManager.GetString("AppCommands_OPCServer_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_OPCServer_TooltipTitle => ResourceManager.GetString("AppCommands_OPCServer_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_OutputWindow_Title => ResourceManager.GetString("AppCommands_OutputWindow_Title", eD54ywBtt6v);

        public static string AppCommands_OutputWindow_TooltipDescription => ResourceManager.GetString("AppCommands_OutputWindow_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_OutputWindow_TooltipTitle => ResourceManager.GetString("AppCommands_OutputWindow_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Profile_Title => ResourceManager.GetString("AppCommands_Profile_Title", eD54ywBtt6v);

        public static string AppCommands_Profile_TooltipDescription => ResourceManager.GetString("AppCommands_Profile_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Profile_TooltipTitle => ResourceManager.GetString("AppCommands_Profile_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_PropertyW_Title => ResourceManager.GetString("AppCommands_PropertyW_Title", eD54ywBtt6v);

        public static string AppCommands_PropertyW_TooltipDescription => ResourceManager.GetString("AppCommands_PropertyW_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_PropertyW_TooltipTitle => ResourceManager.GetString("AppCommands_PropertyW_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_PropertyWindow_Title => ResourceManager.GetString("AppCommands_PropertyWindow_Title", eD54ywBtt6v);

        public static string AppCommands_PropertyWindow_TooltipDescription => ResourceManager.GetString("AppCommands_PropertyWindow_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_PropertyWindow_TooltipTitle => ResourceManager.GetString("AppCommands_PropertyWindow_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Redo_Title => ResourceManager.GetString("AppCommands_Redo_Title", eD54ywBtt6v);

        public static string AppCommands_Redo_TooltipDescription => ResourceManager.GetString("AppCommands_Redo_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Redo_TooltipTitle => ResourceManager.GetString("AppCommands_Redo_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Register_Title => ResourceManager.GetString("AppCommands_Register_Title", eD54ywBtt6v);

        public static string AppCommands_Register_TooltipDescription => ResourceManager.GetString("AppCommands_Register_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Register_TooltipTitle => ResourceManager.GetString("AppCommands_Register_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoteTools_Title => ResourceManager.GetString("AppCommands_RemoteTools_Title", eD54ywBtt6v);

        public static string AppCommands_RemoteTools_TooltipDescription => ResourceManager.GetString("AppCommands_RemoteTools_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoteTools_TooltipTitle => ResourceManager.GetString("AppCommands_RemoteTools_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveAlarm_Title => ResourceManager.GetString("AppCommands_RemoveAlarm_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveAlarm_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveAlarm_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveAlarm_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveAllTunneling_Title => ResourceManager.GetString("AppCommands_RemoveAllTunneling_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveAllTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveAllTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveAllTunneling_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveChart_Title => ResourceManager.GetString("AppCommands_RemoveChart_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveChart_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveChart_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveChart_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveChart_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveDataGrid_Title => ResourceManager.GetString("AppCommands_RemoveDataGrid_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveDataGrid_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveDataGrid_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveDataGrid_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveDriverItem_Title => ResourceManager.GetString("AppCommands_RemoveDriverItem_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveDriverItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveDriverItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveDriverItem_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveEvent_Title => ResourceManager.GetString("AppCommands_RemoveEvent_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveEvent_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveEvent_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveEvent_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveEvent_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveHistory_Title => ResourceManager.GetString("AppCommands_RemoveHistory_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveHistory_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveHistory_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveHistory_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveHistory_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveImage_Title => ResourceManager.GetString("AppCommands_RemoveImage_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveImage_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveImage_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveImage_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveImage_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveLanguage_Title => ResourceManager.GetString("AppCommands_RemoveLanguage_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveLanguage_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveLanguage_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveLanguage_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveLanguage_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveOPCItem_Title => ResourceManager.GetString("AppCommands_RemoveOPCItem_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveOPCItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveOPCItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveOPCItem_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemovePIItem_Title => ResourceManager.GetString("AppCommands_RemovePIItem_Title", eD54ywBtt6v);

        public static string AppCommands_RemovePIItem_TooltipDescription => ResourceManager.GetString("AppCommands_RemovePIItem_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemovePIItem_TooltipTitle => ResourceManager.GetString("AppCommands_RemovePIItem_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveTable_Title => ResourceManager.GetString("AppCommands_RemoveTable_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveTable_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTable_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveTable_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTable_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveTag_Title => ResourceManager.GetString("AppCommands_RemoveTag_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveTag_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTag_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveTag_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTag_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveTags_Title => ResourceManager.GetString("AppCommands_RemoveTags_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveTags_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTags_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveTags_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTags_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RemoveTunneling_Title => ResourceManager.GetString("AppCommands_RemoveTunneling_Title", eD54ywBtt6v);

        public static string AppCommands_RemoveTunneling_TooltipDescription => ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_RemoveTunneling_TooltipTitle => ResourceManager.GetString("AppCommands_RemoveTunneling_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_ResetLayout_Title => ResourceManager.GetString("AppCommands_ResetLayout_Title", eD54ywBtt6v);

        public static string AppCommands_ResetLayout_TooltipDescription => ResourceManager.GetString("AppCommands_ResetLayout_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_ResetLayout_TooltipTitle => ResourceManager.GetString("AppCommands_ResetLayout_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Restart_Title => ResourceManager.GetString("AppCommands_Restart_Title", eD54ywBtt6v);

        public static string AppCommands_Restart_TooltipDescription => ResourceManager.GetString("AppCommands_Restart_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Restart_TooltipTitle => ResourceManager.GetString("AppCommands_Restart_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Run_Title => ResourceManager.GetString("AppCommands_Run_Title", eD54ywBtt6v);

        public static string AppCommands_Run_TooltipDescription => ResourceManager.GetString("AppCommands_Run_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Run_TooltipTitle => ResourceManager.GetString("AppCommands_Run_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_RunAsAdmin_Label => ResourceManager.GetString("AppCommands_RunAsAdmin_Label", eD54ywBtt6v);

        public static string AppCommands_RunAsAdmin_Title => ResourceManager.GetString("AppCommands_RunAsAdmin_Title", eD54ywBtt6v);

        public static string AppCommands_RunAsAdmin_TooltipDescription => ResourceManager.GetString("AppCommands_RunAsAdmin_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Save_Title => ResourceManager.GetString("AppCommands_Save_Title", eD54ywBtt6v);

        public static string AppCommands_Save_TooltipDescription => ResourceManager.GetString("AppCommands_Save_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_Save_TooltipTitle => ResourceManager.GetString("AppCommands_Save_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SaveAll_TooltipDescription => ResourceManager.GetString("AppCommands_SaveAll_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SaveAll_TooltipTitle => ResourceManager.GetString("AppCommands_SaveAll_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SaveEvents_Title => ResourceManager.GetString("AppCommands_SaveEvents_Title", eD54ywBtt6v);

        public static string AppCommands_SaveEvents_TooltipDescription => ResourceManager.GetString("AppCommands_SaveEvents_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SaveHTMLWithDoc_Title => ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_Title", eD54ywBtt6v);

        public static string AppCommands_SaveHTMLWithDoc_TooltipDescription => ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SearchTags_Title => ResourceManager.GetString("AppCommands_SearchTags_Title", eD54ywBtt6v);

        public static string AppCommands_SearchTags_TooltipDescription => ResourceManager.GetString("AppCommands_SearchTags_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SearchTags_TooltipTitle => ResourceManager.GetString("AppCommands_SearchTags_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SearchWindow_Title => ResourceManager.GetString("AppCommands_SearchWindow_Title", eD54ywBtt6v);

        public static string AppCommands_SearchWindow_TooltipDescription => ResourceManager.GetString("AppCommands_SearchWindow_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SearchWindow_TooltipTitle => ResourceManager.GetString("AppCommands_SearchWindow_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_Security_Label => ResourceManager.GetString("AppCommands_Security_Label", eD54ywBtt6v);

        public static string AppCommands_Security_Title => ResourceManager.GetString("AppCommands_Security_Title", eD54ywBtt6v);

        public static string AppCommands_Security_TooltipDescription => ResourceManager.GetString("AppCommands_Security_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SecuritySettings_Title => ResourceManager.GetString("AppCommands_SecuritySettings_Title", eD54ywBtt6v);

        public static string AppCommands_SecuritySettings_TooltipDescription => ResourceManager.GetString("AppCommands_SecuritySettings_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SecuritySettings_TooltipTitle => ResourceManager.GetString("AppCommands_SecuritySettings_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SetBold_Title => ResourceManager.GetString("AppCommands_SetBold_Title", eD54ywBtt6v);

        public static string AppCommands_SetBold_TooltipDescription => ResourceManager.GetString("AppCommands_SetBold_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SetBold_TooltipTitle => ResourceManager.GetString("AppCommands_SetBold_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SetBullets_Title => ResourceManager.GetString("AppCommands_SetBullets_Title", eD54ywBtt6v);

        public static string AppCommands_SetBullets_TooltipDescription => ResourceManager.GetString("AppCommands_SetBullets_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SetBullets_TooltipTitle => ResourceManager.GetString("AppCommands_SetBullets_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SetColor_Title => ResourceManager.GetString("AppCommands_SetColor_Title", eD54ywBtt6v);

        public static string AppCommands_SetColor_TooltipDescription => ResourceManager.GetString("AppCommands_SetColor_TooltipDescription", eD54ywBtt6v);

        public static string AppCommands_SetColor_TooltipTitle => ResourceManager.GetString("AppCommands_SetColor_TooltipTitle", eD54ywBtt6v);

        public static string AppCommands_SetItalic_Title => ResourceManager.GetString("AppCommands_SetItalic_Title", eD54ywBtt6v);

        public static string AppCommands_SetItalic_TooltipDescription => ResourceManager.GetString("AppCommands_SetItalic_TooltipDescription", eD54ywBtt6v);
    }
}
