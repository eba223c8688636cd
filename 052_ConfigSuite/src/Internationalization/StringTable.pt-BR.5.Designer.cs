namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string OpcHDA_Error_Read {
            get {
                return ResourceManager.GetString("OpcHDA_Error_Read", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_InsertReplaceOption {
            get {
                return ResourceManager.GetString("OPCHDA_InsertReplaceOption", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_Item {
            get {
                return ResourceManager.GetString("OPCHDA_Item", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_Items {
            get {
                return ResourceManager.GetString("OPCHDA_Items", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_ItemType {
            get {
                return ResourceManager.GetString("OPCHDA_ItemType", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_NumValues {
            get {
                return ResourceManager.GetString("OPCHDA_NumValues", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_ReadOption {
            get {
                return ResourceManager.GetString("OPCHDA_ReadOption", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_ResampleInterval {
            get {
                return ResourceManager.GetString("OPCHDA_ResampleInterval", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_StartTime {
            get {
                return ResourceManager.GetString("OPCHDA_StartTime", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_Sync {
            get {
                return ResourceManager.GetString("OPCHDA_Sync", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDA_Tag {
            get {
                return ResourceManager.GetString("OPCHDA_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string OpcHDACache_Exception {
            get {
                return ResourceManager.GetString("OpcHDACache_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEditor_BrowseItemError {
            get {
                return ResourceManager.GetString("OPCHDAEditor_BrowseItemError", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEditor_ItemTypeNotImplemented {
            get {
                return ResourceManager.GetString("OPCHDAEditor_ItemTypeNotImplemented", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_ConnectError {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ConnectError", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_GetItemHandles_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_GetItemHandles_Error", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCHDAEngine_InvalidDevice_Log", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_Name {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Name", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_Read_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Read_Error", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAEngine_ReadValueNull {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ReadValueNull", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAGroup_Activated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Activated", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Deactivated", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemRead", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemWritten", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCHDAGroup_WriteError", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_ProductVersion", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_StatusInfo", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_VendorInfo", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAView_Action {
            get {
                return ResourceManager.GetString("OPCHDAView_Action", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAView_RemotePC {
            get {
                return ResourceManager.GetString("OPCHDAView_RemotePC", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAView_Server {
            get {
                return ResourceManager.GetString("OPCHDAView_Server", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCHDAView_ServerSettings", Hvh4ynG8va8);
            }
        }
        
        public static string OPCHDAView_Trigger {
            get {
                return ResourceManager.GetString("OPCHDAView_Trigger", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_Anonymous", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCServer_Basic128Rsa15", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Basic256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256Sha256", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_DA {
            get {
                return ResourceManager.GetString("OPCServer_DA", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_None {
            get {
                return ResourceManager.GetString("OPCServer_None", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Password {
            get {
                return ResourceManager.GetString("OPCServer_Password", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Port {
            get {
                return ResourceManager.GetString("OPCServer_Port", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_ProcesseEventError {
            get {
                return ResourceManager.GetString("OPCServer_ProcesseEventError", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_SecurityModes {
            get {
                return ResourceManager.GetString("OPCServer_SecurityModes", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_SecurityPolicies {
            get {
                return ResourceManager.GetString("OPCServer_SecurityPolicies", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Sign {
            get {
                return ResourceManager.GetString("OPCServer_Sign", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_SignEncrypt {
            get {
                return ResourceManager.GetString("OPCServer_SignEncrypt", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA {
            get {
                return ResourceManager.GetString("OPCServer_UA", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_UA_Anonymous", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA_ConfigurationError {
            get {
                return ResourceManager.GetString("OPCServer_UA_ConfigurationError", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA_Endpoints {
            get {
                return ResourceManager.GetString("OPCServer_UA_Endpoints", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA_UserNamePassword {
            get {
                return ResourceManager.GetString("OPCServer_UA_UserNamePassword", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_UA_Users {
            get {
                return ResourceManager.GetString("OPCServer_UA_Users", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServer_Username {
            get {
                return ResourceManager.GetString("OPCServer_Username", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCServerStatus_ProductVersion", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_StatusInfo", Hvh4ynG8va8);
            }
        }
        
        public static string OPCServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_VendorInfo", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Async {
            get {
                return ResourceManager.GetString("OPCUA_Async", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCUA_Basic128Rsa15", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Basic256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256Sha256", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Browser_All_Initially {
            get {
                return ResourceManager.GetString("OPCUA_Browser_All_Initially", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Browser_Browse_Items {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Browse_Items", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Browser_Filter {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Filter", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Browser_Refresh {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Refresh", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Browser_Title {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Title", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Certificate_NotTrusted {
            get {
                return ResourceManager.GetString("OPCUA_Certificate_NotTrusted", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Editor {
            get {
                return ResourceManager.GetString("OPCUA_Editor", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Endpoint_NotFound {
            get {
                return ResourceManager.GetString("OPCUA_Endpoint_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_None {
            get {
                return ResourceManager.GetString("OPCUA_None", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Security_Mode {
            get {
                return ResourceManager.GetString("OPCUA_Security_Mode", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Security_Police {
            get {
                return ResourceManager.GetString("OPCUA_Security_Police", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Security_Settings {
            get {
                return ResourceManager.GetString("OPCUA_Security_Settings", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Server_Access {
            get {
                return ResourceManager.GetString("OPCUA_Server_Access", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Sign {
            get {
                return ResourceManager.GetString("OPCUA_Sign", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Sign_Encrypt {
            get {
                return ResourceManager.GetString("OPCUA_Sign_Encrypt", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Sync {
            get {
                return ResourceManager.GetString("OPCUA_Sync", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUA_Write {
            get {
                return ResourceManager.GetString("OPCUA_Write", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_ActiveSession", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_BadConnection {
            get {
                return ResourceManager.GetString("OpcUaClient_BadConnection", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_CreateSession", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_ActiveSession", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_BadSecurityPolicy {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_BadSecurityPolicy", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_Browse {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Browse", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_Conenct {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Conenct", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_CreateSession", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_Error_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_SecureChannel", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAClient_Port {
            get {
                return ResourceManager.GetString("OPCUAClient_Port", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAClient_Read {
            get {
                return ResourceManager.GetString("OPCUAClient_Read", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaClient_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_SecureChannel", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAClient_ServerName {
            get {
                return ResourceManager.GetString("OPCUAClient_ServerName", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAClient_Target {
            get {
                return ResourceManager.GetString("OPCUAClient_Target", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAClient_Write {
            get {
                return ResourceManager.GetString("OPCUAClient_Write", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_FailureStart {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStart", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_FailureStopped {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStopped", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_Read {
            get {
                return ResourceManager.GetString("OpcUaServer_Read", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_Read_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Read_Error_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string OPCUAServer_Started {
            get {
                return ResourceManager.GetString("OPCUAServer_Started", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_Write {
            get {
                return ResourceManager.GetString("OpcUaServer_Write", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_Write_Error_Access {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_Access", Hvh4ynG8va8);
            }
        }
        
        public static string OpcUaServer_Write_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_Action {
            get {
                return ResourceManager.GetString("OPCView_Action", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_RemotePC {
            get {
                return ResourceManager.GetString("OPCView_RemotePC", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_Server {
            get {
                return ResourceManager.GetString("OPCView_Server", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCView_ServerSettings", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_SyncWrite {
            get {
                return ResourceManager.GetString("OPCView_SyncWrite", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_TagsList {
            get {
                return ResourceManager.GetString("OPCView_TagsList", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_UpdateRate {
            get {
                return ResourceManager.GetString("OPCView_UpdateRate", Hvh4ynG8va8);
            }
        }
        
        public static string OPCView_UpdateRateFieldName {
            get {
                return ResourceManager.GetString("OPCView_UpdateRateFieldName", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocMsg", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocSuccess {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocSuccess", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocEngPasswordDlg_OpenMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_OpenMsg", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocEngPasswordDlg_SavingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_SavingDocMsg", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocEngPasswordDlg_Title {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_Title", Hvh4ynG8va8);
            }
        }
        
        public static string OpenDocument_FileDoesntExists {
            get {
                return ResourceManager.GetString("OpenDocument_FileDoesntExists", Hvh4ynG8va8);
            }
        }
        
        public static string OpenProjectError {
            get {
                return ResourceManager.GetString("OpenProjectError", Hvh4ynG8va8);
            }
        }
        
        public static string OpenProjectErrorEngineeringAccess {
            get {
                return ResourceManager.GetString("OpenProjectErrorEngineeringAccess", Hvh4ynG8va8);
            }
        }
        
        public static string OutputSave {
            get {
                return ResourceManager.GetString("OutputSave", Hvh4ynG8va8);
            }
        }
        
        public static string OutputSaveWithTime {
            get {
                return ResourceManager.GetString("OutputSaveWithTime", Hvh4ynG8va8);
            }
        }
        
        public static string overSystemTagError {
            get {
                return ResourceManager.GetString("overSystemTagError", Hvh4ynG8va8);
            }
        }
        
        public static string PaneCommands_Dock {
            get {
                return ResourceManager.GetString("PaneCommands_Dock", Hvh4ynG8va8);
            }
        }
        
        public static string ParameterShouldBePositive {
            get {
                return ResourceManager.GetString("ParameterShouldBePositive", Hvh4ynG8va8);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", Hvh4ynG8va8);
            }
        }
        
        public static string Password_Rules {
            get {
                return ResourceManager.GetString("Password_Rules", Hvh4ynG8va8);
            }
        }
        
        public static string PasswordErrorEmpty {
            get {
                return ResourceManager.GetString("PasswordErrorEmpty", Hvh4ynG8va8);
            }
        }
        
        public static string PasswordErrorMismatch {
            get {
                return ResourceManager.GetString("PasswordErrorMismatch", Hvh4ynG8va8);
            }
        }
        
        public static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", Hvh4ynG8va8);
            }
        }
        
        public static string Pen_SPC_NotConfigured {
            get {
                return ResourceManager.GetString("Pen_SPC_NotConfigured", Hvh4ynG8va8);
            }
        }
        
        public static string Pena_InvalidType {
            get {
                return ResourceManager.GetString("Pena_InvalidType", Hvh4ynG8va8);
            }
        }
        
        public static string PermissionConfigDialog_False {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_False", Hvh4ynG8va8);
            }
        }
        
        public static string PermissionConfigDialog_IsDefault {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_IsDefault", Hvh4ynG8va8);
            }
        }
        
        public static string PermissionConfigDialog_Profile {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Profile", Hvh4ynG8va8);
            }
        }
        
        public static string PermissionConfigDialog_Title {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Title", Hvh4ynG8va8);
            }
        }
        
        public static string PermissionConfigDialog_True {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_True", Hvh4ynG8va8);
            }
        }
        
        public static string PhiFunction_FolderingsName {
            get {
                return ResourceManager.GetString("PhiFunction_FolderingsName", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_Ack {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_Ack", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Delete", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_RemoveTags", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_RemoveTags1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags2", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags3", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_AppPath {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_AppPath", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_DisableSave1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_DisableSave1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_DisconnectViewer {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_DisconnectViewer", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_EnableSave1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_EnableSave1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_GetLanguage {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_GetLanguage", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Output {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Output", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_PauseEngines {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_PauseEngines", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_ProjectPath {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_ProjectPath", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RestartEngine {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RestartEngine", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Run1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Run1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Run2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Run2", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait1", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait2", Hvh4ynG8va8);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait3", Hvh4ynG8va8);
            }
        }
    }
}
