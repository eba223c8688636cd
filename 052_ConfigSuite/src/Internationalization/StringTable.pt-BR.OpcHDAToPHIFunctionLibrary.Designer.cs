namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string OpcHDA_Error_Read {
            get {
                return ResourceManager.GetString("OpcHDA_Error_Read", resourceCulture);
            }
        }
        
        public static string OPCHDA_InsertReplaceOption {
            get {
                return ResourceManager.GetString("OPCHDA_InsertReplaceOption", resourceCulture);
            }
        }
        
        public static string OPCHDA_Item {
            get {
                return ResourceManager.GetString("OPCHDA_Item", resourceCulture);
            }
        }
        
        public static string OPCHDA_Items {
            get {
                return ResourceManager.GetString("OPCHDA_Items", resourceCulture);
            }
        }
        
        public static string OPCHDA_ItemType {
            get {
                return ResourceManager.GetString("OPCHDA_ItemType", resourceCulture);
            }
        }
        
        public static string OPCHDA_NumValues {
            get {
                return ResourceManager.GetString("OPCHDA_NumValues", resourceCulture);
            }
        }
        
        public static string OPCHDA_ReadOption {
            get {
                return ResourceManager.GetString("OPCHDA_ReadOption", resourceCulture);
            }
        }
        
        public static string OPCHDA_ResampleInterval {
            get {
                return ResourceManager.GetString("OPCHDA_ResampleInterval", resourceCulture);
            }
        }
        
        public static string OPCHDA_StartTime {
            get {
                return ResourceManager.GetString("OPCHDA_StartTime", resourceCulture);
            }
        }
        
        public static string OPCHDA_Sync {
            get {
                return ResourceManager.GetString("OPCHDA_Sync", resourceCulture);
            }
        }
        
        public static string OPCHDA_Tag {
            get {
                return ResourceManager.GetString("OPCHDA_Tag", resourceCulture);
            }
        }
        
        public static string OpcHDACache_Exception {
            get {
                return ResourceManager.GetString("OpcHDACache_Exception", resourceCulture);
            }
        }
        
        public static string OPCHDAEditor_BrowseItemError {
            get {
                return ResourceManager.GetString("OPCHDAEditor_BrowseItemError", resourceCulture);
            }
        }
        
        public static string OPCHDAEditor_ItemTypeNotImplemented {
            get {
                return ResourceManager.GetString("OPCHDAEditor_ItemTypeNotImplemented", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_ConnectError {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ConnectError", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_GetItemHandles_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_GetItemHandles_Error", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCHDAEngine_InvalidDevice_Log", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_Name {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Name", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_Read_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Read_Error", resourceCulture);
            }
        }
        
        public static string OPCHDAEngine_ReadValueNull {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ReadValueNull", resourceCulture);
            }
        }
        
        public static string OPCHDAGroup_Activated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Activated", resourceCulture);
            }
        }
        
        public static string OPCHDAGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Deactivated", resourceCulture);
            }
        }
        
        public static string OPCHDAGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemRead", resourceCulture);
            }
        }
        
        public static string OPCHDAGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemWritten", resourceCulture);
            }
        }
        
        public static string OPCHDAGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCHDAGroup_WriteError", resourceCulture);
            }
        }
        
        public static string OPCHDAServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_ProductVersion", resourceCulture);
            }
        }
        
        public static string OPCHDAServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_StatusInfo", resourceCulture);
            }
        }
        
        public static string OPCHDAServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_VendorInfo", resourceCulture);
            }
        }
        
        public static string OPCHDAView_Action {
            get {
                return ResourceManager.GetString("OPCHDAView_Action", resourceCulture);
            }
        }
        
        public static string OPCHDAView_RemotePC {
            get {
                return ResourceManager.GetString("OPCHDAView_RemotePC", resourceCulture);
            }
        }
        
        public static string OPCHDAView_Server {
            get {
                return ResourceManager.GetString("OPCHDAView_Server", resourceCulture);
            }
        }
        
        public static string OPCHDAView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCHDAView_ServerSettings", resourceCulture);
            }
        }
        
        public static string OPCHDAView_Trigger {
            get {
                return ResourceManager.GetString("OPCHDAView_Trigger", resourceCulture);
            }
        }
        
        public static string OPCServer_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_Anonymous", resourceCulture);
            }
        }
        
        public static string OPCServer_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCServer_Basic128Rsa15", resourceCulture);
            }
        }
        
        public static string OPCServer_Basic256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256", resourceCulture);
            }
        }
        
        public static string OPCServer_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256Sha256", resourceCulture);
            }
        }
        
        public static string OPCServer_DA {
            get {
                return ResourceManager.GetString("OPCServer_DA", resourceCulture);
            }
        }
        
        public static string OPCServer_None {
            get {
                return ResourceManager.GetString("OPCServer_None", resourceCulture);
            }
        }
        
        public static string OPCServer_Password {
            get {
                return ResourceManager.GetString("OPCServer_Password", resourceCulture);
            }
        }
        
        public static string OPCServer_Port {
            get {
                return ResourceManager.GetString("OPCServer_Port", resourceCulture);
            }
        }
        
        public static string OPCServer_ProcesseEventError {
            get {
                return ResourceManager.GetString("OPCServer_ProcesseEventError", resourceCulture);
            }
        }
        
        public static string OPCServer_SecurityModes {
            get {
                return ResourceManager.GetString("OPCServer_SecurityModes", resourceCulture);
            }
        }
        
        public static string OPCServer_SecurityPolicies {
            get {
                return ResourceManager.GetString("OPCServer_SecurityPolicies", resourceCulture);
            }
        }
        
        public static string OPCServer_Sign {
            get {
                return ResourceManager.GetString("OPCServer_Sign", resourceCulture);
            }
        }
        
        public static string OPCServer_SignEncrypt {
            get {
                return ResourceManager.GetString("OPCServer_SignEncrypt", resourceCulture);
            }
        }
        
        public static string OPCServer_UA {
            get {
                return ResourceManager.GetString("OPCServer_UA", resourceCulture);
            }
        }
        
        public static string OPCServer_UA_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_UA_Anonymous", resourceCulture);
            }
        }
        
        public static string OPCServer_UA_ConfigurationError {
            get {
                return ResourceManager.GetString("OPCServer_UA_ConfigurationError", resourceCulture);
            }
        }
        
        public static string OPCServer_UA_Endpoints {
            get {
                return ResourceManager.GetString("OPCServer_UA_Endpoints", resourceCulture);
            }
        }
        
        public static string OPCServer_UA_UserNamePassword {
            get {
                return ResourceManager.GetString("OPCServer_UA_UserNamePassword", resourceCulture);
            }
        }
        
        public static string OPCServer_UA_Users {
            get {
                return ResourceManager.GetString("OPCServer_UA_Users", resourceCulture);
            }
        }
        
        public static string OPCServer_Username {
            get {
                return ResourceManager.GetString("OPCServer_Username", resourceCulture);
            }
        }
        
        public static string OPCServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCServerStatus_ProductVersion", resourceCulture);
            }
        }
        
        public static string OPCServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_StatusInfo", resourceCulture);
            }
        }
        
        public static string OPCServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_VendorInfo", resourceCulture);
            }
        }
        
        public static string OPCUA_Async {
            get {
                return ResourceManager.GetString("OPCUA_Async", resourceCulture);
            }
        }
        
        public static string OPCUA_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCUA_Basic128Rsa15", resourceCulture);
            }
        }
        
        public static string OPCUA_Basic256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256", resourceCulture);
            }
        }
        
        public static string OPCUA_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256Sha256", resourceCulture);
            }
        }
        
        public static string OPCUA_Browser_All_Initially {
            get {
                return ResourceManager.GetString("OPCUA_Browser_All_Initially", resourceCulture);
            }
        }
        
        public static string OPCUA_Browser_Browse_Items {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Browse_Items", resourceCulture);
            }
        }
        
        public static string OPCUA_Browser_Filter {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Filter", resourceCulture);
            }
        }
        
        public static string OPCUA_Browser_Refresh {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Refresh", resourceCulture);
            }
        }
        
        public static string OPCUA_Browser_Title {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Title", resourceCulture);
            }
        }
        
        public static string OPCUA_Certificate_NotTrusted {
            get {
                return ResourceManager.GetString("OPCUA_Certificate_NotTrusted", resourceCulture);
            }
        }
        
        public static string OPCUA_Editor {
            get {
                return ResourceManager.GetString("OPCUA_Editor", resourceCulture);
            }
        }
        
        public static string OPCUA_Endpoint_NotFound {
            get {
                return ResourceManager.GetString("OPCUA_Endpoint_NotFound", resourceCulture);
            }
        }
        
        public static string OPCUA_None {
            get {
                return ResourceManager.GetString("OPCUA_None", resourceCulture);
            }
        }
        
        public static string OPCUA_Security_Mode {
            get {
                return ResourceManager.GetString("OPCUA_Security_Mode", resourceCulture);
            }
        }
        
        public static string OPCUA_Security_Police {
            get {
                return ResourceManager.GetString("OPCUA_Security_Police", resourceCulture);
            }
        }
        
        public static string OPCUA_Security_Settings {
            get {
                return ResourceManager.GetString("OPCUA_Security_Settings", resourceCulture);
            }
        }
        
        public static string OPCUA_Server_Access {
            get {
                return ResourceManager.GetString("OPCUA_Server_Access", resourceCulture);
            }
        }
        
        public static string OPCUA_Sign {
            get {
                return ResourceManager.GetString("OPCUA_Sign", resourceCulture);
            }
        }
        
        public static string OPCUA_Sign_Encrypt {
            get {
                return ResourceManager.GetString("OPCUA_Sign_Encrypt", resourceCulture);
            }
        }
        
        public static string OPCUA_Sync {
            get {
                return ResourceManager.GetString("OPCUA_Sync", resourceCulture);
            }
        }
        
        public static string OPCUA_Write {
            get {
                return ResourceManager.GetString("OPCUA_Write", resourceCulture);
            }
        }
        
        public static string OpcUaClient_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_ActiveSession", resourceCulture);
            }
        }
        
        public static string OpcUaClient_BadConnection {
            get {
                return ResourceManager.GetString("OpcUaClient_BadConnection", resourceCulture);
            }
        }
        
        public static string OpcUaClient_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_CreateSession", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_ActiveSession", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_BadSecurityPolicy {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_BadSecurityPolicy", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_Browse {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Browse", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_Conenct {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Conenct", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_CreateSession", resourceCulture);
            }
        }
        
        public static string OpcUaClient_Error_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_SecureChannel", resourceCulture);
            }
        }
        
        public static string OPCUAClient_Port {
            get {
                return ResourceManager.GetString("OPCUAClient_Port", resourceCulture);
            }
        }
        
        public static string OPCUAClient_Read {
            get {
                return ResourceManager.GetString("OPCUAClient_Read", resourceCulture);
            }
        }
        
        public static string OpcUaClient_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_SecureChannel", resourceCulture);
            }
        }
        
        public static string OPCUAClient_ServerName {
            get {
                return ResourceManager.GetString("OPCUAClient_ServerName", resourceCulture);
            }
        }
        
        public static string OPCUAClient_Target {
            get {
                return ResourceManager.GetString("OPCUAClient_Target", resourceCulture);
            }
        }
        
        public static string OPCUAClient_Write {
            get {
                return ResourceManager.GetString("OPCUAClient_Write", resourceCulture);
            }
        }
        
        public static string OpcUaServer_FailureStart {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStart", resourceCulture);
            }
        }
        
        public static string OpcUaServer_FailureStopped {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStopped", resourceCulture);
            }
        }
        
        public static string OpcUaServer_Read {
            get {
                return ResourceManager.GetString("OpcUaServer_Read", resourceCulture);
            }
        }
        
        public static string OpcUaServer_Read_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Read_Error_NotFound", resourceCulture);
            }
        }
        
        public static string OPCUAServer_Started {
            get {
                return ResourceManager.GetString("OPCUAServer_Started", resourceCulture);
            }
        }
        
        public static string OpcUaServer_Write {
            get {
                return ResourceManager.GetString("OpcUaServer_Write", resourceCulture);
            }
        }
        
        public static string OpcUaServer_Write_Error_Access {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_Access", resourceCulture);
            }
        }
        
        public static string OpcUaServer_Write_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_NotFound", resourceCulture);
            }
        }
        
        public static string OPCView_Action {
            get {
                return ResourceManager.GetString("OPCView_Action", resourceCulture);
            }
        }
        
        public static string OPCView_RemotePC {
            get {
                return ResourceManager.GetString("OPCView_RemotePC", resourceCulture);
            }
        }
        
        public static string OPCView_Server {
            get {
                return ResourceManager.GetString("OPCView_Server", resourceCulture);
            }
        }
        
        public static string OPCView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCView_ServerSettings", resourceCulture);
            }
        }
        
        public static string OPCView_SyncWrite {
            get {
                return ResourceManager.GetString("OPCView_SyncWrite", resourceCulture);
            }
        }
        
        public static string OPCView_TagsList {
            get {
                return ResourceManager.GetString("OPCView_TagsList", resourceCulture);
            }
        }
        
        public static string OPCView_UpdateRate {
            get {
                return ResourceManager.GetString("OPCView_UpdateRate", resourceCulture);
            }
        }
        
        public static string OPCView_UpdateRateFieldName {
            get {
                return ResourceManager.GetString("OPCView_UpdateRateFieldName", resourceCulture);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocMsg", resourceCulture);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocSuccess {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocSuccess", resourceCulture);
            }
        }
        
        public static string OpenDocEngPasswordDlg_OpenMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_OpenMsg", resourceCulture);
            }
        }
        
        public static string OpenDocEngPasswordDlg_SavingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_SavingDocMsg", resourceCulture);
            }
        }
        
        public static string OpenDocEngPasswordDlg_Title {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_Title", resourceCulture);
            }
        }
        
        public static string OpenDocument_FileDoesntExists {
            get {
                return ResourceManager.GetString("OpenDocument_FileDoesntExists", resourceCulture);
            }
        }
        
        public static string OpenProjectError {
            get {
                return ResourceManager.GetString("OpenProjectError", resourceCulture);
            }
        }
        
        public static string OpenProjectErrorEngineeringAccess {
            get {
                return ResourceManager.GetString("OpenProjectErrorEngineeringAccess", resourceCulture);
            }
        }
        
        public static string OutputSave {
            get {
                return ResourceManager.GetString("OutputSave", resourceCulture);
            }
        }
        
        public static string OutputSaveWithTime {
            get {
                return ResourceManager.GetString("OutputSaveWithTime", resourceCulture);
            }
        }
        
        public static string overSystemTagError {
            get {
                return ResourceManager.GetString("overSystemTagError", resourceCulture);
            }
        }
        
        public static string PaneCommands_Dock {
            get {
                return ResourceManager.GetString("PaneCommands_Dock", resourceCulture);
            }
        }
        
        public static string ParameterShouldBePositive {
            get {
                return ResourceManager.GetString("ParameterShouldBePositive", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Password_Rules {
            get {
                return ResourceManager.GetString("Password_Rules", resourceCulture);
            }
        }
        
        public static string PasswordErrorEmpty {
            get {
                return ResourceManager.GetString("PasswordErrorEmpty", resourceCulture);
            }
        }
        
        public static string PasswordErrorMismatch {
            get {
                return ResourceManager.GetString("PasswordErrorMismatch", resourceCulture);
            }
        }
        
        public static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", resourceCulture);
            }
        }
        
        public static string Pen_SPC_NotConfigured {
            get {
                return ResourceManager.GetString("Pen_SPC_NotConfigured", resourceCulture);
            }
        }
        
        public static string Pena_InvalidType {
            get {
                return ResourceManager.GetString("Pena_InvalidType", resourceCulture);
            }
        }
        
        public static string PermissionConfigDialog_False {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_False", resourceCulture);
            }
        }
        
        public static string PermissionConfigDialog_IsDefault {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_IsDefault", resourceCulture);
            }
        }
        
        public static string PermissionConfigDialog_Profile {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Profile", resourceCulture);
            }
        }
        
        public static string PermissionConfigDialog_Title {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Title", resourceCulture);
            }
        }
        
        public static string PermissionConfigDialog_True {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_True", resourceCulture);
            }
        }
        
        public static string PhiFunction_FolderingsName {
            get {
                return ResourceManager.GetString("PhiFunction_FolderingsName", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_Ack {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_Ack", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Delete", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_RemoveTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_RemoveTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_UpdateTags3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_UpdateTags3", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_AppPath {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_AppPath", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_DisableSave1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_DisableSave1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_DisconnectViewer {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_DisconnectViewer", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_EnableSave1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_EnableSave1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_GetLanguage {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_GetLanguage", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Output {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Output", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_PauseEngines {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_PauseEngines", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_ProjectPath {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_ProjectPath", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RestartEngine {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RestartEngine", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Run1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Run1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_Run2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_Run2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait2", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait3", resourceCulture);
            }
        }
    }
}
