namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string LicenseRegister_Deactivate_License {
            get {
                return ResourceManager.GetString("LicenseRegister_Deactivate_License", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Deactivate_License_Warning {
            get {
                return ResourceManager.GetString("LicenseRegister_Deactivate_License_Warning", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Expired {
            get {
                return ResourceManager.GetString("LicenseRegister_Expired", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Expires {
            get {
                return ResourceManager.GetString("LicenseRegister_Expires", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_HardwareID {
            get {
                return ResourceManager.GetString("LicenseRegister_HardwareID", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_LicenseInformation {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseInformation", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_LicenseType {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_LicenseType_Hardkey {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType_Hardkey", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_LicenseType_Softkey {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType_Softkey", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Refresh {
            get {
                return ResourceManager.GetString("LicenseRegister_Refresh", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_SerialNumber {
            get {
                return ResourceManager.GetString("LicenseRegister_SerialNumber", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Tags {
            get {
                return ResourceManager.GetString("LicenseRegister_Tags", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Type {
            get {
                return ResourceManager.GetString("LicenseRegister_Type", eD54ywBtt6v);
            }
        }
        
        public static string LicenseRegister_Version {
            get {
                return ResourceManager.GetString("LicenseRegister_Version", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Activate {
            get {
                return ResourceManager.GetString("LicenseStatus_Activate", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Deactivated {
            get {
                return ResourceManager.GetString("LicenseStatus_Deactivated", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Dongle {
            get {
                return ResourceManager.GetString("LicenseStatus_Dongle", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Hardkey_NoLicense {
            get {
                return ResourceManager.GetString("LicenseStatus_Hardkey_NoLicense", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Inative {
            get {
                return ResourceManager.GetString("LicenseStatus_Inative", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_NoHardkey {
            get {
                return ResourceManager.GetString("LicenseStatus_NoHardkey", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Trial {
            get {
                return ResourceManager.GetString("LicenseStatus_Trial", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_TrialExpired {
            get {
                return ResourceManager.GetString("LicenseStatus_TrialExpired", eD54ywBtt6v);
            }
        }
        
        public static string LicenseStatus_Unlicensed {
            get {
                return ResourceManager.GetString("LicenseStatus_Unlicensed", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Enable", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_EnableHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHi", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_EnableHiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHiHi", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_EnableLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLo", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_EnableLoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLoLo", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_HiHiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiLimit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_HiHiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiMessage", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_HiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiLimit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_HiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiMessage", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Limit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_LoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLimit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_LoLoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoLimit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_LoLoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoMessage", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Header_LoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoMessage", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Hi {
            get {
                return ResourceManager.GetString("LimitAlarm_Hi", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_HiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_HiHi", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Limit", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_Lo {
            get {
                return ResourceManager.GetString("LimitAlarm_Lo", eD54ywBtt6v);
            }
        }
        
        public static string LimitAlarm_LoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_LoLo", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Action {
            get {
                return ResourceManager.GetString("ListEvent_Action", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Calendar {
            get {
                return ResourceManager.GetString("ListEvent_Calendar", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboCalendar {
            get {
                return ResourceManager.GetString("ListEvent_ComboCalendar", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboCondition {
            get {
                return ResourceManager.GetString("ListEvent_ComboCondition", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboExpressions {
            get {
                return ResourceManager.GetString("ListEvent_ComboExpressions", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboInterval {
            get {
                return ResourceManager.GetString("ListEvent_ComboInterval", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboServices {
            get {
                return ResourceManager.GetString("ListEvent_ComboServices", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_ComboTrigger {
            get {
                return ResourceManager.GetString("ListEvent_ComboTrigger", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Condition {
            get {
                return ResourceManager.GetString("ListEvent_Condition", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Event {
            get {
                return ResourceManager.GetString("ListEvent_Event", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Interval {
            get {
                return ResourceManager.GetString("ListEvent_Interval", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Trigger {
            get {
                return ResourceManager.GetString("ListEvent_Trigger", eD54ywBtt6v);
            }
        }
        
        public static string ListEvent_Type {
            get {
                return ResourceManager.GetString("ListEvent_Type", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_Bounds {
            get {
                return ResourceManager.GetString("ListOPC_Bounds", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_EndTime {
            get {
                return ResourceManager.GetString("ListOPC_EndTime", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_Item {
            get {
                return ResourceManager.GetString("ListOPC_Item", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_ItemType {
            get {
                return ResourceManager.GetString("ListOPC_ItemType", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_NumValues {
            get {
                return ResourceManager.GetString("ListOPC_NumValues", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_ResampleInterval {
            get {
                return ResourceManager.GetString("ListOPC_ResampleInterval", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_StartTime {
            get {
                return ResourceManager.GetString("ListOPC_StartTime", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_Sync {
            get {
                return ResourceManager.GetString("ListOPC_Sync", eD54ywBtt6v);
            }
        }
        
        public static string ListOPC_Tag {
            get {
                return ResourceManager.GetString("ListOPC_Tag", eD54ywBtt6v);
            }
        }
        
        public static string ListTagItem_Dimension {
            get {
                return ResourceManager.GetString("ListTagItem_Dimension", eD54ywBtt6v);
            }
        }
        
        public static string ListTagItem_Error {
            get {
                return ResourceManager.GetString("ListTagItem_Error", eD54ywBtt6v);
            }
        }
        
        public static string ListTagItens_Size2FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size2FieldName", eD54ywBtt6v);
            }
        }
        
        public static string ListTagItens_Size3FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size3FieldName", eD54ywBtt6v);
            }
        }
        
        public static string ListTagName_Size1FieldName {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldName", eD54ywBtt6v);
            }
        }
        
        public static string ListTagName_Size1FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldNameShow", eD54ywBtt6v);
            }
        }
        
        public static string ListTagName_Size2FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size2FieldNameShow", eD54ywBtt6v);
            }
        }
        
        public static string ListTagName_Size3FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size3FieldNameShow", eD54ywBtt6v);
            }
        }
        
        public static string ListTagName_TagFieldName {
            get {
                return ResourceManager.GetString("ListTagName_TagFieldName", eD54ywBtt6v);
            }
        }
        
        public static string Lo_IsEnabled {
            get {
                return ResourceManager.GetString("Lo_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string Lo_Limit {
            get {
                return ResourceManager.GetString("Lo_Limit", eD54ywBtt6v);
            }
        }
        
        public static string Lo_Message {
            get {
                return ResourceManager.GetString("Lo_Message", eD54ywBtt6v);
            }
        }
        
        public static string Lo_Priority {
            get {
                return ResourceManager.GetString("Lo_Priority", eD54ywBtt6v);
            }
        }
        
        public static string LoadImageError {
            get {
                return ResourceManager.GetString("LoadImageError", eD54ywBtt6v);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", eD54ywBtt6v);
            }
        }
        
        public static string LocalSecurityConfig_Display {
            get {
                return ResourceManager.GetString("LocalSecurityConfig_Display", eD54ywBtt6v);
            }
        }
        
        public static string Log_CompilationError_Graphics {
            get {
                return ResourceManager.GetString("Log_CompilationError_Graphics", eD54ywBtt6v);
            }
        }
        
        public static string Log_CompilationError_Service {
            get {
                return ResourceManager.GetString("Log_CompilationError_Service", eD54ywBtt6v);
            }
        }
        
        public static string Log_Description {
            get {
                return ResourceManager.GetString("Log_Description", eD54ywBtt6v);
            }
        }
        
        public static string Log_InvalidTokenMessage {
            get {
                return ResourceManager.GetString("Log_InvalidTokenMessage", eD54ywBtt6v);
            }
        }
        
        public static string Log_Severity {
            get {
                return ResourceManager.GetString("Log_Severity", eD54ywBtt6v);
            }
        }
        
        public static string Log_Source {
            get {
                return ResourceManager.GetString("Log_Source", eD54ywBtt6v);
            }
        }
        
        public static string LogError_Message {
            get {
                return ResourceManager.GetString("LogError_Message", eD54ywBtt6v);
            }
        }
        
        public static string Logger_Dlg_Rbs_Description {
            get {
                return ResourceManager.GetString("Logger_Dlg_Rbs_Description", eD54ywBtt6v);
            }
        }
        
        public static string Logger_Dlg_Rbs_Title {
            get {
                return ResourceManager.GetString("Logger_Dlg_Rbs_Title", eD54ywBtt6v);
            }
        }
        
        public static string Logger_Format1 {
            get {
                return ResourceManager.GetString("Logger_Format1", eD54ywBtt6v);
            }
        }
        
        public static string Logger_Format2 {
            get {
                return ResourceManager.GetString("Logger_Format2", eD54ywBtt6v);
            }
        }
        
        public static string Logger_Format3 {
            get {
                return ResourceManager.GetString("Logger_Format3", eD54ywBtt6v);
            }
        }
        
        public static string LogicalCompiler_UnreachableCodeDetected {
            get {
                return ResourceManager.GetString("LogicalCompiler_UnreachableCodeDetected", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_Error {
            get {
                return ResourceManager.GetString("LogicalUnit_Error", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_Error_GraphicElement {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_GraphicElement", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_Error_Graphics {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_Graphics", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_ErrorScreenTagHandler {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagHandler", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_ErrorScreenTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagScubscription", eD54ywBtt6v);
            }
        }
        
        public static string LogicalUnit_ErrorTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorTagScubscription", eD54ywBtt6v);
            }
        }
        
        public static string LogicDlg_Parameters {
            get {
                return ResourceManager.GetString("LogicDlg_Parameters", eD54ywBtt6v);
            }
        }
        
        public static string LogicDlg_Title {
            get {
                return ResourceManager.GetString("LogicDlg_Title", eD54ywBtt6v);
            }
        }
        
        public static string Login_ExpiredPassword_Cancel {
            get {
                return ResourceManager.GetString("Login_ExpiredPassword_Cancel", eD54ywBtt6v);
            }
        }
        
        public static string Login_Failed {
            get {
                return ResourceManager.GetString("Login_Failed", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_Comment {
            get {
                return ResourceManager.GetString("LoginDialog_Comment", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_Domain {
            get {
                return ResourceManager.GetString("LoginDialog_Domain", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_Login {
            get {
                return ResourceManager.GetString("LoginDialog_Login", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_Password {
            get {
                return ResourceManager.GetString("LoginDialog_Password", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_Title {
            get {
                return ResourceManager.GetString("LoginDialog_Title", eD54ywBtt6v);
            }
        }
        
        public static string LoginDialog_User {
            get {
                return ResourceManager.GetString("LoginDialog_User", eD54ywBtt6v);
            }
        }
        
        public static string LogLevel_CriticalError {
            get {
                return ResourceManager.GetString("LogLevel_CriticalError", eD54ywBtt6v);
            }
        }
        
        public static string LogLevel_Debug {
            get {
                return ResourceManager.GetString("LogLevel_Debug", eD54ywBtt6v);
            }
        }
        
        public static string LogLevel_Error {
            get {
                return ResourceManager.GetString("LogLevel_Error", eD54ywBtt6v);
            }
        }
        
        public static string LogLevel_Info {
            get {
                return ResourceManager.GetString("LogLevel_Info", eD54ywBtt6v);
            }
        }
        
        public static string LogLevel_Warning {
            get {
                return ResourceManager.GetString("LogLevel_Warning", eD54ywBtt6v);
            }
        }
        
        public static string LogSave {
            get {
                return ResourceManager.GetString("LogSave", eD54ywBtt6v);
            }
        }
        
        public static string LogWindow_Description {
            get {
                return ResourceManager.GetString("LogWindow_Description", eD54ywBtt6v);
            }
        }
        
        public static string LogWindow_Severity {
            get {
                return ResourceManager.GetString("LogWindow_Severity", eD54ywBtt6v);
            }
        }
        
        public static string LogWindow_Source {
            get {
                return ResourceManager.GetString("LogWindow_Source", eD54ywBtt6v);
            }
        }
        
        public static string LoLo_IsEnabled {
            get {
                return ResourceManager.GetString("LoLo_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string LoLo_Limit {
            get {
                return ResourceManager.GetString("LoLo_Limit", eD54ywBtt6v);
            }
        }
        
        public static string LoLo_Message {
            get {
                return ResourceManager.GetString("LoLo_Message", eD54ywBtt6v);
            }
        }
        
        public static string LoLo_Priority {
            get {
                return ResourceManager.GetString("LoLo_Priority", eD54ywBtt6v);
            }
        }
        
        public static string Lower_Dimension_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Dimension_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string Lower_Size_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Size_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string lsbItems_RemoveItem {
            get {
                return ResourceManager.GetString("lsbItems_RemoveItem", eD54ywBtt6v);
            }
        }
        
        public static string Main_AddScriptRefCommand_Label {
            get {
                return ResourceManager.GetString("Main_AddScriptRefCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlarmNotificationCommand_Label {
            get {
                return ResourceManager.GetString("Main_AlarmNotificationCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlarmNotitication_Label {
            get {
                return ResourceManager.GetString("Main_AlarmNotitication_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Alarms_Label {
            get {
                return ResourceManager.GetString("Main_Alarms_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlarmsCommand_Label {
            get {
                return ResourceManager.GetString("Main_AlarmsCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_CantLoadConfig {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_CantLoadConfig", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_InvalidConfig {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_InvalidConfig", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_InvalidConfigTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_InvalidConfigTitle", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_RestartPopupMessage {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_RestartPopupMessage", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_RestartPopupTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_RestartPopupTitle", eD54ywBtt6v);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_SaveErrorTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_SaveErrorTitle", eD54ywBtt6v);
            }
        }
        
        public static string Main_AutoScreenScaling {
            get {
                return ResourceManager.GetString("Main_AutoScreenScaling", eD54ywBtt6v);
            }
        }
        
        public static string Main_Backup_Title {
            get {
                return ResourceManager.GetString("Main_Backup_Title", eD54ywBtt6v);
            }
        }
        
        public static string Main_BROptimus_Label {
            get {
                return ResourceManager.GetString("Main_BROptimus_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_BROptimusCommand_Label {
            get {
                return ResourceManager.GetString("Main_BROptimusCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Build_Label {
            get {
                return ResourceManager.GetString("Main_Build_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_BuildCommand_Label {
            get {
                return ResourceManager.GetString("Main_BuildCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Close_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Caption", eD54ywBtt6v);
            }
        }
        
        public static string Main_Close_Confirm_Text_First {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Text_First", eD54ywBtt6v);
            }
        }
        
        public static string Main_CustomSize {
            get {
                return ResourceManager.GetString("Main_CustomSize", eD54ywBtt6v);
            }
        }
        
        public static string Main_Database_Label {
            get {
                return ResourceManager.GetString("Main_Database_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_DatabaseCommand_Label {
            get {
                return ResourceManager.GetString("Main_DatabaseCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_DataTypes_Label {
            get {
                return ResourceManager.GetString("Main_DataTypes_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_DataTypesCommand_Label {
            get {
                return ResourceManager.GetString("Main_DataTypesCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_DataWatcher_Alert_Text {
            get {
                return ResourceManager.GetString("Main_DataWatcher_Alert_Text", eD54ywBtt6v);
            }
        }
        
        public static string Main_DBConnectionsDlgCheckSave_Msg {
            get {
                return ResourceManager.GetString("Main_DBConnectionsDlgCheckSave_Msg", eD54ywBtt6v);
            }
        }
        
        public static string Main_DBConnectionsDlgCheckSave_Title {
            get {
                return ResourceManager.GetString("Main_DBConnectionsDlgCheckSave_Title", eD54ywBtt6v);
            }
        }
        
        public static string Main_DefaultRuntimeImage {
            get {
                return ResourceManager.GetString("Main_DefaultRuntimeImage", eD54ywBtt6v);
            }
        }
        
        public static string Main_DefaultSettings {
            get {
                return ResourceManager.GetString("Main_DefaultSettings", eD54ywBtt6v);
            }
        }
        
        public static string Main_DefaultWebFolder {
            get {
                return ResourceManager.GetString("Main_DefaultWebFolder", eD54ywBtt6v);
            }
        }
        
        public static string Main_Driver_Label {
            get {
                return ResourceManager.GetString("Main_Driver_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_DriverCommand_Label {
            get {
                return ResourceManager.GetString("Main_DriverCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Events_Label {
            get {
                return ResourceManager.GetString("Main_Events_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_EventsCommand_Label {
            get {
                return ResourceManager.GetString("Main_EventsCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_FailedToFindLastProject {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject", eD54ywBtt6v);
            }
        }
        
        public static string Main_FailedToFindLastProject_Caption {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject_Caption", eD54ywBtt6v);
            }
        }
        
        public static string Main_Find_Label {
            get {
                return ResourceManager.GetString("Main_Find_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_FindCommand_Label {
            get {
                return ResourceManager.GetString("Main_FindCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_FuncLibraryCommand_Label {
            get {
                return ResourceManager.GetString("Main_FuncLibraryCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_GraphicDocumentsCheckSave_Msg {
            get {
                return ResourceManager.GetString("Main_GraphicDocumentsCheckSave_Msg", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Align_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Align_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_EventFallThrough {
            get {
                return ResourceManager.GetString("Main_Graphics_EventFallThrough", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Advanced {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Advanced", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Basic {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Basic", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Charts {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Charts", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Geometric {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Geometric", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Group {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Group", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Interface {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Interface", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Resize_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Resize_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_ShowLanguages {
            get {
                return ResourceManager.GetString("Main_Graphics_ShowLanguages", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_Spacing_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Spacing_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Graphics_ZIndex_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_ZIndex_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_GraphicsCommand_Label {
            get {
                return ResourceManager.GetString("Main_GraphicsCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_History_Label {
            get {
                return ResourceManager.GetString("Main_History_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_HistoryCommand_Label {
            get {
                return ResourceManager.GetString("Main_HistoryCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Images_Label {
            get {
                return ResourceManager.GetString("Main_Images_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_ImagesCommand_Label {
            get {
                return ResourceManager.GetString("Main_ImagesCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_KeepAspectRatio {
            get {
                return ResourceManager.GetString("Main_KeepAspectRatio", eD54ywBtt6v);
            }
        }
        
        public static string Main_Label_SecurityOff {
            get {
                return ResourceManager.GetString("Main_Label_SecurityOff", eD54ywBtt6v);
            }
        }
        
        public static string Main_Language_Label {
            get {
                return ResourceManager.GetString("Main_Language_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_LanguageCommand_Label {
            get {
                return ResourceManager.GetString("Main_LanguageCommand_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_Layout_Title {
            get {
                return ResourceManager.GetString("Main_Layout_Title", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_Deactive {
            get {
                return ResourceManager.GetString("Main_License_Deactive", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_Id {
            get {
                return ResourceManager.GetString("Main_License_Id", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_Label {
            get {
                return ResourceManager.GetString("Main_License_Label", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_SerialNumber {
            get {
                return ResourceManager.GetString("Main_License_SerialNumber", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_Status {
            get {
                return ResourceManager.GetString("Main_License_Status", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_TagsClients {
            get {
                return ResourceManager.GetString("Main_License_TagsClients", eD54ywBtt6v);
            }
        }
        
        public static string Main_License_Type {
            get {
                return ResourceManager.GetString("Main_License_Type", eD54ywBtt6v);
            }
        }
        
        public static string Main_LicenseCommand_Label {
            get {
                return ResourceManager.GetString("Main_LicenseCommand_Label", eD54ywBtt6v);
            }
        }
        
    }
}
