namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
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
        
        public static string OpcUa_Parse_Error {
            get {
                return ResourceManager.GetString("OpcUa_Parse_Error", resourceCulture);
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
        
        public static string OpcUA_Subscription_Error {
            get {
                return ResourceManager.GetString("OpcUA_Subscription_Error", resourceCulture);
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
        
        public static string OPCUaClient_FailedToUnsubscribe {
            get {
                return ResourceManager.GetString("OPCUaClient_FailedToUnsubscribe", resourceCulture);
            }
        }
        
        public static string OPCUaClient_InvalidNodeId {
            get {
                return ResourceManager.GetString("OPCUaClient_InvalidNodeId", resourceCulture);
            }
        }
        
        public static string OPCUaClient_LostConnection {
            get {
                return ResourceManager.GetString("OPCUaClient_LostConnection", resourceCulture);
            }
        }
        
        public static string OPCUaClient_LostConnection_Tag {
            get {
                return ResourceManager.GetString("OPCUaClient_LostConnection_Tag", resourceCulture);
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
        
        public static string OPCUAClient_Read_Error {
            get {
                return ResourceManager.GetString("OPCUAClient_Read_Error", resourceCulture);
            }
        }
        
        public static string OPCUaClient_Reestablished {
            get {
                return ResourceManager.GetString("OPCUaClient_Reestablished", resourceCulture);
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
        
        public static string OPCUaClient_Subscribe_Error {
            get {
                return ResourceManager.GetString("OPCUaClient_Subscribe_Error", resourceCulture);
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
        
        public static string OPCUAClient_Write_Error {
            get {
                return ResourceManager.GetString("OPCUAClient_Write_Error", resourceCulture);
            }
        }
        
        public static string OpcUaMethod_InputArguments {
            get {
                return ResourceManager.GetString("OpcUaMethod_InputArguments", resourceCulture);
            }
        }
        
        public static string OpcUaMethod_Output_Arguments {
            get {
                return ResourceManager.GetString("OpcUaMethod_Output Arguments", resourceCulture);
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
        
        public static string OpcUaView_DiscardOldest {
            get {
                return ResourceManager.GetString("OpcUaView_DiscardOldest", resourceCulture);
            }
        }
        
        public static string OpcUaView_ForceRead {
            get {
                return ResourceManager.GetString("OpcUaView_ForceRead", resourceCulture);
            }
        }
        
        public static string OpcUaView_Interval {
            get {
                return ResourceManager.GetString("OpcUaView_Interval", resourceCulture);
            }
        }
        
        public static string OpcUaView_MaxNotificationsPerPublish {
            get {
                return ResourceManager.GetString("OpcUaView_MaxNotificationsPerPublish", resourceCulture);
            }
        }
        
        public static string OpcUaView_MonitoredItemSettings {
            get {
                return ResourceManager.GetString("OpcUaView_MonitoredItemSettings", resourceCulture);
            }
        }
        
        public static string OpcUaView_Priority {
            get {
                return ResourceManager.GetString("OpcUaView_Priority", resourceCulture);
            }
        }
        
        public static string OpcUaView_PublishingInterval {
            get {
                return ResourceManager.GetString("OpcUaView_PublishingInterval", resourceCulture);
            }
        }
        
        public static string OpcUaView_QueueSize {
            get {
                return ResourceManager.GetString("OpcUaView_QueueSize", resourceCulture);
            }
        }
        
        public static string OpcUaView_Read {
            get {
                return ResourceManager.GetString("OpcUaView_Read", resourceCulture);
            }
        }
        
        public static string OpcUaView_SamplingInterval {
            get {
                return ResourceManager.GetString("OpcUaView_SamplingInterval", resourceCulture);
            }
        }
        
        public static string OpcUaView_Subscription {
            get {
                return ResourceManager.GetString("OpcUaView_Subscription", resourceCulture);
            }
        }
        
        public static string OpcUaView_SubscritionSettings {
            get {
                return ResourceManager.GetString("OpcUaView_SubscritionSettings", resourceCulture);
            }
        }
        
        public static string OpcUaView_Type {
            get {
                return ResourceManager.GetString("OpcUaView_Type", resourceCulture);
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
        
        public static string OpenFileDlg_Title {
            get {
                return ResourceManager.GetString("OpenFileDlg_Title", resourceCulture);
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
        
        public static string OpenTagIntegration_Exception {
            get {
                return ResourceManager.GetString("OpenTagIntegration_Exception", resourceCulture);
            }
        }
        
        public static string OpenTagIntegration_ViewerOnly {
            get {
                return ResourceManager.GetString("OpenTagIntegration_ViewerOnly", resourceCulture);
            }
        }
        
        public static string OpenViewer_Crash {
            get {
                return ResourceManager.GetString("OpenViewer_Crash", resourceCulture);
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
        
        public static string PasteImage_Exception {
            get {
                return ResourceManager.GetString("PasteImage_Exception", resourceCulture);
            }
        }
        
        public static string PasteImage_Extension_Invalid {
            get {
                return ResourceManager.GetString("PasteImage_Extension_Invalid", resourceCulture);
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
        
        public static string PHIFunctionLibrary_AddTagsToGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_AddTagsToGroup", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_AddTagsToGroup1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_AddTagsToGroup1", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_CreateTagsGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_CreateTagsGroup", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_DeleteTagsGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_DeleteTagsGroup", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_GetEventProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetEventProperties", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_GetHistoryHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetHistoryHeader", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_GetHistoryTagsList {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetHistoryTagsList", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_GetRecipeHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetRecipeHeader", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_GetTagsFromGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetTagsFromGroup", resourceCulture);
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
        
        public static string PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryHeader", resourceCulture);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryTagProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryTagProperties", resourceCulture);
            }
        }
    }
}
