namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string OPCHDAEngine_GetItemHandles_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_GetItemHandles_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCHDAEngine_InvalidDevice_Log", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEngine_Name {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Name", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEngine_Read_Error {
            get {
                return ResourceManager.GetString("OPCHDAEngine_Read_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAEngine_ReadValueNull {
            get {
                return ResourceManager.GetString("OPCHDAEngine_ReadValueNull", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAGroup_Activated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Activated", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCHDAGroup_Deactivated", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemRead", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCHDAGroup_ItemWritten", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCHDAGroup_WriteError", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_ProductVersion", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_StatusInfo", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCHDAServerStatus_VendorInfo", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAView_Action {
            get {
                return ResourceManager.GetString("OPCHDAView_Action", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAView_RemotePC {
            get {
                return ResourceManager.GetString("OPCHDAView_RemotePC", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAView_Server {
            get {
                return ResourceManager.GetString("OPCHDAView_Server", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCHDAView_ServerSettings", eD54ywBtt6v);
            }
        }
        
        public static string OPCHDAView_Trigger {
            get {
                return ResourceManager.GetString("OPCHDAView_Trigger", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_Anonymous", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCServer_Basic128Rsa15", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Basic256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCServer_Basic256Sha256", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_DA {
            get {
                return ResourceManager.GetString("OPCServer_DA", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_None {
            get {
                return ResourceManager.GetString("OPCServer_None", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Password {
            get {
                return ResourceManager.GetString("OPCServer_Password", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Port {
            get {
                return ResourceManager.GetString("OPCServer_Port", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_ProcesseEventError {
            get {
                return ResourceManager.GetString("OPCServer_ProcesseEventError", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_SecurityModes {
            get {
                return ResourceManager.GetString("OPCServer_SecurityModes", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_SecurityPolicies {
            get {
                return ResourceManager.GetString("OPCServer_SecurityPolicies", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Sign {
            get {
                return ResourceManager.GetString("OPCServer_Sign", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_SignEncrypt {
            get {
                return ResourceManager.GetString("OPCServer_SignEncrypt", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA {
            get {
                return ResourceManager.GetString("OPCServer_UA", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA_Anonymous {
            get {
                return ResourceManager.GetString("OPCServer_UA_Anonymous", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA_ConfigurationError {
            get {
                return ResourceManager.GetString("OPCServer_UA_ConfigurationError", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA_Endpoints {
            get {
                return ResourceManager.GetString("OPCServer_UA_Endpoints", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA_UserNamePassword {
            get {
                return ResourceManager.GetString("OPCServer_UA_UserNamePassword", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_UA_Users {
            get {
                return ResourceManager.GetString("OPCServer_UA_Users", eD54ywBtt6v);
            }
        }
        
        public static string OPCServer_Username {
            get {
                return ResourceManager.GetString("OPCServer_Username", eD54ywBtt6v);
            }
        }
        
        public static string OPCServerStatus_ProductVersion {
            get {
                return ResourceManager.GetString("OPCServerStatus_ProductVersion", eD54ywBtt6v);
            }
        }
        
        public static string OPCServerStatus_StatusInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_StatusInfo", eD54ywBtt6v);
            }
        }
        
        public static string OPCServerStatus_VendorInfo {
            get {
                return ResourceManager.GetString("OPCServerStatus_VendorInfo", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Async {
            get {
                return ResourceManager.GetString("OPCUA_Async", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Basic128Rsa15 {
            get {
                return ResourceManager.GetString("OPCUA_Basic128Rsa15", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Basic256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Basic256Sha256 {
            get {
                return ResourceManager.GetString("OPCUA_Basic256Sha256", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Browser_All_Initially {
            get {
                return ResourceManager.GetString("OPCUA_Browser_All_Initially", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Browser_Browse_Items {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Browse_Items", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Browser_Filter {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Filter", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Browser_Refresh {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Refresh", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Browser_Title {
            get {
                return ResourceManager.GetString("OPCUA_Browser_Title", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Certificate_NotTrusted {
            get {
                return ResourceManager.GetString("OPCUA_Certificate_NotTrusted", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Editor {
            get {
                return ResourceManager.GetString("OPCUA_Editor", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Endpoint_NotFound {
            get {
                return ResourceManager.GetString("OPCUA_Endpoint_NotFound", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_None {
            get {
                return ResourceManager.GetString("OPCUA_None", eD54ywBtt6v);
            }
        }
        
        public static string OpcUa_Parse_Error {
            get {
                return ResourceManager.GetString("OpcUa_Parse_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Security_Mode {
            get {
                return ResourceManager.GetString("OPCUA_Security_Mode", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Security_Police {
            get {
                return ResourceManager.GetString("OPCUA_Security_Police", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Security_Settings {
            get {
                return ResourceManager.GetString("OPCUA_Security_Settings", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Server_Access {
            get {
                return ResourceManager.GetString("OPCUA_Server_Access", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Sign {
            get {
                return ResourceManager.GetString("OPCUA_Sign", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Sign_Encrypt {
            get {
                return ResourceManager.GetString("OPCUA_Sign_Encrypt", eD54ywBtt6v);
            }
        }
        
        public static string OpcUA_Subscription_Error {
            get {
                return ResourceManager.GetString("OpcUA_Subscription_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Sync {
            get {
                return ResourceManager.GetString("OPCUA_Sync", eD54ywBtt6v);
            }
        }
        
        public static string OPCUA_Write {
            get {
                return ResourceManager.GetString("OPCUA_Write", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_ActiveSession", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_BadConnection {
            get {
                return ResourceManager.GetString("OpcUaClient_BadConnection", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_CreateSession", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_ActiveSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_ActiveSession", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_BadSecurityPolicy {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_BadSecurityPolicy", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_Browse {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Browse", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_Conenct {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_Conenct", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_CreateSession {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_CreateSession", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_Error_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_Error_SecureChannel", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_FailedToUnsubscribe {
            get {
                return ResourceManager.GetString("OPCUaClient_FailedToUnsubscribe", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_InvalidNodeId {
            get {
                return ResourceManager.GetString("OPCUaClient_InvalidNodeId", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_LostConnection {
            get {
                return ResourceManager.GetString("OPCUaClient_LostConnection", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_LostConnection_Tag {
            get {
                return ResourceManager.GetString("OPCUaClient_LostConnection_Tag", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Port {
            get {
                return ResourceManager.GetString("OPCUAClient_Port", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Read {
            get {
                return ResourceManager.GetString("OPCUAClient_Read", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Read_Error {
            get {
                return ResourceManager.GetString("OPCUAClient_Read_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_Reestablished {
            get {
                return ResourceManager.GetString("OPCUaClient_Reestablished", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaClient_SecureChannel {
            get {
                return ResourceManager.GetString("OpcUaClient_SecureChannel", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_ServerName {
            get {
                return ResourceManager.GetString("OPCUAClient_ServerName", eD54ywBtt6v);
            }
        }
        
        public static string OPCUaClient_Subscribe_Error {
            get {
                return ResourceManager.GetString("OPCUaClient_Subscribe_Error", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Target {
            get {
                return ResourceManager.GetString("OPCUAClient_Target", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Write {
            get {
                return ResourceManager.GetString("OPCUAClient_Write", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAClient_Write_Error {
            get {
                return ResourceManager.GetString("OPCUAClient_Write_Error", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaMethod_InputArguments {
            get {
                return ResourceManager.GetString("OpcUaMethod_InputArguments", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaMethod_Output_Arguments {
            get {
                return ResourceManager.GetString("OpcUaMethod_Output Arguments", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_FailureStart {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStart", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_FailureStopped {
            get {
                return ResourceManager.GetString("OpcUaServer_FailureStopped", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_Read {
            get {
                return ResourceManager.GetString("OpcUaServer_Read", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_Read_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Read_Error_NotFound", eD54ywBtt6v);
            }
        }
        
        public static string OPCUAServer_Started {
            get {
                return ResourceManager.GetString("OPCUAServer_Started", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_Write {
            get {
                return ResourceManager.GetString("OpcUaServer_Write", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_Write_Error_Access {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_Access", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaServer_Write_Error_NotFound {
            get {
                return ResourceManager.GetString("OpcUaServer_Write_Error_NotFound", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_DiscardOldest {
            get {
                return ResourceManager.GetString("OpcUaView_DiscardOldest", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_ForceRead {
            get {
                return ResourceManager.GetString("OpcUaView_ForceRead", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_Interval {
            get {
                return ResourceManager.GetString("OpcUaView_Interval", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_MaxNotificationsPerPublish {
            get {
                return ResourceManager.GetString("OpcUaView_MaxNotificationsPerPublish", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_MonitoredItemSettings {
            get {
                return ResourceManager.GetString("OpcUaView_MonitoredItemSettings", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_Priority {
            get {
                return ResourceManager.GetString("OpcUaView_Priority", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_PublishingInterval {
            get {
                return ResourceManager.GetString("OpcUaView_PublishingInterval", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_QueueSize {
            get {
                return ResourceManager.GetString("OpcUaView_QueueSize", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_Read {
            get {
                return ResourceManager.GetString("OpcUaView_Read", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_SamplingInterval {
            get {
                return ResourceManager.GetString("OpcUaView_SamplingInterval", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_Subscription {
            get {
                return ResourceManager.GetString("OpcUaView_Subscription", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_SubscritionSettings {
            get {
                return ResourceManager.GetString("OpcUaView_SubscritionSettings", eD54ywBtt6v);
            }
        }
        
        public static string OpcUaView_Type {
            get {
                return ResourceManager.GetString("OpcUaView_Type", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_Action {
            get {
                return ResourceManager.GetString("OPCView_Action", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_RemotePC {
            get {
                return ResourceManager.GetString("OPCView_RemotePC", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_Server {
            get {
                return ResourceManager.GetString("OPCView_Server", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_ServerSettings {
            get {
                return ResourceManager.GetString("OPCView_ServerSettings", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_SyncWrite {
            get {
                return ResourceManager.GetString("OPCView_SyncWrite", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_TagsList {
            get {
                return ResourceManager.GetString("OPCView_TagsList", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_UpdateRate {
            get {
                return ResourceManager.GetString("OPCView_UpdateRate", eD54ywBtt6v);
            }
        }
        
        public static string OPCView_UpdateRateFieldName {
            get {
                return ResourceManager.GetString("OPCView_UpdateRateFieldName", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocMsg", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocEngPasswordDlg_IntegratingDocSuccess {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_IntegratingDocSuccess", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocEngPasswordDlg_OpenMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_OpenMsg", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocEngPasswordDlg_SavingDocMsg {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_SavingDocMsg", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocEngPasswordDlg_Title {
            get {
                return ResourceManager.GetString("OpenDocEngPasswordDlg_Title", eD54ywBtt6v);
            }
        }
        
        public static string OpenDocument_FileDoesntExists {
            get {
                return ResourceManager.GetString("OpenDocument_FileDoesntExists", eD54ywBtt6v);
            }
        }
        
        public static string OpenFileDlg_Title {
            get {
                return ResourceManager.GetString("OpenFileDlg_Title", eD54ywBtt6v);
            }
        }
        
        public static string OpenProjectError {
            get {
                return ResourceManager.GetString("OpenProjectError", eD54ywBtt6v);
            }
        }
        
        public static string OpenProjectErrorEngineeringAccess {
            get {
                return ResourceManager.GetString("OpenProjectErrorEngineeringAccess", eD54ywBtt6v);
            }
        }
        
        public static string OpenTagIntegration_Exception {
            get {
                return ResourceManager.GetString("OpenTagIntegration_Exception", eD54ywBtt6v);
            }
        }
        
        public static string OpenTagIntegration_ViewerOnly {
            get {
                return ResourceManager.GetString("OpenTagIntegration_ViewerOnly", eD54ywBtt6v);
            }
        }
        
        public static string OpenViewer_Crash {
            get {
                return ResourceManager.GetString("OpenViewer_Crash", eD54ywBtt6v);
            }
        }
        
        public static string OutputSave {
            get {
                return ResourceManager.GetString("OutputSave", eD54ywBtt6v);
            }
        }
        
        public static string OutputSaveWithTime {
            get {
                return ResourceManager.GetString("OutputSaveWithTime", eD54ywBtt6v);
            }
        }
        
        public static string overSystemTagError {
            get {
                return ResourceManager.GetString("overSystemTagError", eD54ywBtt6v);
            }
        }
        
        public static string PaneCommands_Dock {
            get {
                return ResourceManager.GetString("PaneCommands_Dock", eD54ywBtt6v);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", eD54ywBtt6v);
            }
        }
        
        public static string Password_Rules {
            get {
                return ResourceManager.GetString("Password_Rules", eD54ywBtt6v);
            }
        }
        
        public static string PasswordErrorEmpty {
            get {
                return ResourceManager.GetString("PasswordErrorEmpty", eD54ywBtt6v);
            }
        }
        
        public static string PasswordErrorMismatch {
            get {
                return ResourceManager.GetString("PasswordErrorMismatch", eD54ywBtt6v);
            }
        }
        
        public static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", eD54ywBtt6v);
            }
        }
        
        public static string PasteImage_Exception {
            get {
                return ResourceManager.GetString("PasteImage_Exception", eD54ywBtt6v);
            }
        }
        
        public static string PasteImage_Extension_Invalid {
            get {
                return ResourceManager.GetString("PasteImage_Extension_Invalid", eD54ywBtt6v);
            }
        }
        
        public static string Pen_SPC_NotConfigured {
            get {
                return ResourceManager.GetString("Pen_SPC_NotConfigured", eD54ywBtt6v);
            }
        }
        
        public static string Pena_InvalidType {
            get {
                return ResourceManager.GetString("Pena_InvalidType", eD54ywBtt6v);
            }
        }
        
        public static string PermissionConfigDialog_False {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_False", eD54ywBtt6v);
            }
        }
        
        public static string PermissionConfigDialog_IsDefault {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_IsDefault", eD54ywBtt6v);
            }
        }
        
        public static string PermissionConfigDialog_Profile {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Profile", eD54ywBtt6v);
            }
        }
        
        public static string PermissionConfigDialog_Title {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_Title", eD54ywBtt6v);
            }
        }
        
        public static string PermissionConfigDialog_True {
            get {
                return ResourceManager.GetString("PermissionConfigDialog_True", eD54ywBtt6v);
            }
        }
        
        public static string PhiFunction_FolderingsName {
            get {
                return ResourceManager.GetString("PhiFunction_FolderingsName", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_AddTagsToGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_AddTagsToGroup", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_AddTagsToGroup1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_AddTagsToGroup1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_CreateTagsGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_CreateTagsGroup", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_DeleteTagsGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_DeleteTagsGroup", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_GetEventProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetEventProperties", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_GetHistoryHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetHistoryHeader", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_GetHistoryTagsList {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetHistoryTagsList", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_GetRecipeHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetRecipeHeader", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_GetTagsFromGroup {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_GetTagsFromGroup", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_Ack {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_Ack", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAcknowledgedTagsNumber1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAlarmedTagsNumber1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAcknowledgedTags1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllAlarmedTags1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetAllNormalizedTags1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetNormalizedTagsNumber1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsByState", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmsStatus", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarm_GetTagAlarmStatus", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Create1", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_Delete", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryHeader {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryHeader", eD54ywBtt6v);
            }
        }
        
        public static string PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryTagProperties {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIAlarms_GetAlarmHistoryTagProperties", eD54ywBtt6v);
            }
        }
    }
}
