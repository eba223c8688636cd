namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string LicenseRegister_Deactivate_License {
            get {
                return ResourceManager.GetString("LicenseRegister_Deactivate_License", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Deactivate_License_Warning {
            get {
                return ResourceManager.GetString("LicenseRegister_Deactivate_License_Warning", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Expired {
            get {
                return ResourceManager.GetString("LicenseRegister_Expired", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Expires {
            get {
                return ResourceManager.GetString("LicenseRegister_Expires", resourceCulture);
            }
        }
        
        public static string LicenseRegister_HardwareID {
            get {
                return ResourceManager.GetString("LicenseRegister_HardwareID", resourceCulture);
            }
        }
        
        public static string LicenseRegister_LicenseInformation {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseInformation", resourceCulture);
            }
        }
        
        public static string LicenseRegister_LicenseType {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType", resourceCulture);
            }
        }
        
        public static string LicenseRegister_LicenseType_Hardkey {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType_Hardkey", resourceCulture);
            }
        }
        
        public static string LicenseRegister_LicenseType_Softkey {
            get {
                return ResourceManager.GetString("LicenseRegister_LicenseType_Softkey", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Refresh {
            get {
                return ResourceManager.GetString("LicenseRegister_Refresh", resourceCulture);
            }
        }
        
        public static string LicenseRegister_SerialNumber {
            get {
                return ResourceManager.GetString("LicenseRegister_SerialNumber", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Tags {
            get {
                return ResourceManager.GetString("LicenseRegister_Tags", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Type {
            get {
                return ResourceManager.GetString("LicenseRegister_Type", resourceCulture);
            }
        }
        
        public static string LicenseRegister_Version {
            get {
                return ResourceManager.GetString("LicenseRegister_Version", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Activate {
            get {
                return ResourceManager.GetString("LicenseStatus_Activate", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Deactivated {
            get {
                return ResourceManager.GetString("LicenseStatus_Deactivated", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Dongle {
            get {
                return ResourceManager.GetString("LicenseStatus_Dongle", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Hardkey_NoLicense {
            get {
                return ResourceManager.GetString("LicenseStatus_Hardkey_NoLicense", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Inative {
            get {
                return ResourceManager.GetString("LicenseStatus_Inative", resourceCulture);
            }
        }
        
        public static string LicenseStatus_NoHardkey {
            get {
                return ResourceManager.GetString("LicenseStatus_NoHardkey", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Trial {
            get {
                return ResourceManager.GetString("LicenseStatus_Trial", resourceCulture);
            }
        }
        
        public static string LicenseStatus_TrialExpired {
            get {
                return ResourceManager.GetString("LicenseStatus_TrialExpired", resourceCulture);
            }
        }
        
        public static string LicenseStatus_Unlicensed {
            get {
                return ResourceManager.GetString("LicenseStatus_Unlicensed", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Enable", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_EnableHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHi", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_EnableHiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHiHi", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_EnableLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLo", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_EnableLoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLoLo", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_HiHiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiLimit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_HiHiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiMessage", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_HiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiLimit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_HiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiMessage", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Limit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_LoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLimit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_LoLoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoLimit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_LoLoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoMessage", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Header_LoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoMessage", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Hi {
            get {
                return ResourceManager.GetString("LimitAlarm_Hi", resourceCulture);
            }
        }
        
        public static string LimitAlarm_HiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_HiHi", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Limit", resourceCulture);
            }
        }
        
        public static string LimitAlarm_Lo {
            get {
                return ResourceManager.GetString("LimitAlarm_Lo", resourceCulture);
            }
        }
        
        public static string LimitAlarm_LoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_LoLo", resourceCulture);
            }
        }
        
        public static string ListEvent_Action {
            get {
                return ResourceManager.GetString("ListEvent_Action", resourceCulture);
            }
        }
        
        public static string ListEvent_Calendar {
            get {
                return ResourceManager.GetString("ListEvent_Calendar", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboCalendar {
            get {
                return ResourceManager.GetString("ListEvent_ComboCalendar", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboCondition {
            get {
                return ResourceManager.GetString("ListEvent_ComboCondition", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboExpressions {
            get {
                return ResourceManager.GetString("ListEvent_ComboExpressions", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboInterval {
            get {
                return ResourceManager.GetString("ListEvent_ComboInterval", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboServices {
            get {
                return ResourceManager.GetString("ListEvent_ComboServices", resourceCulture);
            }
        }
        
        public static string ListEvent_ComboTrigger {
            get {
                return ResourceManager.GetString("ListEvent_ComboTrigger", resourceCulture);
            }
        }
        
        public static string ListEvent_Condition {
            get {
                return ResourceManager.GetString("ListEvent_Condition", resourceCulture);
            }
        }
        
        public static string ListEvent_Event {
            get {
                return ResourceManager.GetString("ListEvent_Event", resourceCulture);
            }
        }
        
        public static string ListEvent_Interval {
            get {
                return ResourceManager.GetString("ListEvent_Interval", resourceCulture);
            }
        }
        
        public static string ListEvent_Trigger {
            get {
                return ResourceManager.GetString("ListEvent_Trigger", resourceCulture);
            }
        }
        
        public static string ListEvent_Type {
            get {
                return ResourceManager.GetString("ListEvent_Type", resourceCulture);
            }
        }
        
        public static string ListOPC_Bounds {
            get {
                return ResourceManager.GetString("ListOPC_Bounds", resourceCulture);
            }
        }
        
        public static string ListOPC_EndTime {
            get {
                return ResourceManager.GetString("ListOPC_EndTime", resourceCulture);
            }
        }
        
        public static string ListOPC_Item {
            get {
                return ResourceManager.GetString("ListOPC_Item", resourceCulture);
            }
        }
        
        public static string ListOPC_ItemType {
            get {
                return ResourceManager.GetString("ListOPC_ItemType", resourceCulture);
            }
        }
        
        public static string ListOPC_NumValues {
            get {
                return ResourceManager.GetString("ListOPC_NumValues", resourceCulture);
            }
        }
        
        public static string ListOPC_ResampleInterval {
            get {
                return ResourceManager.GetString("ListOPC_ResampleInterval", resourceCulture);
            }
        }
        
        public static string ListOPC_StartTime {
            get {
                return ResourceManager.GetString("ListOPC_StartTime", resourceCulture);
            }
        }
        
        public static string ListOPC_Sync {
            get {
                return ResourceManager.GetString("ListOPC_Sync", resourceCulture);
            }
        }
        
        public static string ListOPC_Tag {
            get {
                return ResourceManager.GetString("ListOPC_Tag", resourceCulture);
            }
        }
        
        public static string ListTagItem_Dimension {
            get {
                return ResourceManager.GetString("ListTagItem_Dimension", resourceCulture);
            }
        }
        
        public static string ListTagItem_Error {
            get {
                return ResourceManager.GetString("ListTagItem_Error", resourceCulture);
            }
        }
        
        public static string ListTagItens_Size2FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size2FieldName", resourceCulture);
            }
        }
        
        public static string ListTagItens_Size3FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size3FieldName", resourceCulture);
            }
        }
        
        public static string ListTagName_Size1FieldName {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldName", resourceCulture);
            }
        }
        
        public static string ListTagName_Size1FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldNameShow", resourceCulture);
            }
        }
        
        public static string ListTagName_Size2FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size2FieldNameShow", resourceCulture);
            }
        }
        
        public static string ListTagName_Size3FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size3FieldNameShow", resourceCulture);
            }
        }
        
        public static string ListTagName_TagFieldName {
            get {
                return ResourceManager.GetString("ListTagName_TagFieldName", resourceCulture);
            }
        }
        
        public static string Lo_IsEnabled {
            get {
                return ResourceManager.GetString("Lo_IsEnabled", resourceCulture);
            }
        }
        
        public static string Lo_Limit {
            get {
                return ResourceManager.GetString("Lo_Limit", resourceCulture);
            }
        }
        
        public static string Lo_Message {
            get {
                return ResourceManager.GetString("Lo_Message", resourceCulture);
            }
        }
        
        public static string Lo_Priority {
            get {
                return ResourceManager.GetString("Lo_Priority", resourceCulture);
            }
        }
        
        public static string LoadImageError {
            get {
                return ResourceManager.GetString("LoadImageError", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LocalSecurityConfig_Display {
            get {
                return ResourceManager.GetString("LocalSecurityConfig_Display", resourceCulture);
            }
        }
        
        public static string Log_CompilationError_Graphics {
            get {
                return ResourceManager.GetString("Log_CompilationError_Graphics", resourceCulture);
            }
        }
        
        public static string Log_CompilationError_Service {
            get {
                return ResourceManager.GetString("Log_CompilationError_Service", resourceCulture);
            }
        }
        
        public static string Log_Description {
            get {
                return ResourceManager.GetString("Log_Description", resourceCulture);
            }
        }
        
        public static string Log_InvalidTokenMessage {
            get {
                return ResourceManager.GetString("Log_InvalidTokenMessage", resourceCulture);
            }
        }
        
        public static string Log_Severity {
            get {
                return ResourceManager.GetString("Log_Severity", resourceCulture);
            }
        }
        
        public static string Log_Source {
            get {
                return ResourceManager.GetString("Log_Source", resourceCulture);
            }
        }
        
        public static string LogError_Message {
            get {
                return ResourceManager.GetString("LogError_Message", resourceCulture);
            }
        }
        
        public static string Logger_Dlg_Rbs_Description {
            get {
                return ResourceManager.GetString("Logger_Dlg_Rbs_Description", resourceCulture);
            }
        }
        
        public static string Logger_Dlg_Rbs_Title {
            get {
                return ResourceManager.GetString("Logger_Dlg_Rbs_Title", resourceCulture);
            }
        }
        
        public static string Logger_Format1 {
            get {
                return ResourceManager.GetString("Logger_Format1", resourceCulture);
            }
        }
        
        public static string Logger_Format2 {
            get {
                return ResourceManager.GetString("Logger_Format2", resourceCulture);
            }
        }
        
        public static string Logger_Format3 {
            get {
                return ResourceManager.GetString("Logger_Format3", resourceCulture);
            }
        }
        
        public static string LogicalCompiler_UnreachableCodeDetected {
            get {
                return ResourceManager.GetString("LogicalCompiler_UnreachableCodeDetected", resourceCulture);
            }
        }
        
        public static string LogicalUnit_Error {
            get {
                return ResourceManager.GetString("LogicalUnit_Error", resourceCulture);
            }
        }
        
        public static string LogicalUnit_Error_GraphicElement {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_GraphicElement", resourceCulture);
            }
        }
        
        public static string LogicalUnit_Error_Graphics {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_Graphics", resourceCulture);
            }
        }
        
        public static string LogicalUnit_ErrorScreenTagHandler {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagHandler", resourceCulture);
            }
        }
        
        public static string LogicalUnit_ErrorScreenTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagScubscription", resourceCulture);
            }
        }
        
        public static string LogicalUnit_ErrorTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorTagScubscription", resourceCulture);
            }
        }
        
        public static string LogicDlg_Parameters {
            get {
                return ResourceManager.GetString("LogicDlg_Parameters", resourceCulture);
            }
        }
        
        public static string LogicDlg_Title {
            get {
                return ResourceManager.GetString("LogicDlg_Title", resourceCulture);
            }
        }
        
        public static string Login_ExpiredPassword_Cancel {
            get {
                return ResourceManager.GetString("Login_ExpiredPassword_Cancel", resourceCulture);
            }
        }
        
        public static string Login_Failed {
            get {
                return ResourceManager.GetString("Login_Failed", resourceCulture);
            }
        }
        
        public static string LoginDialog_Comment {
            get {
                return ResourceManager.GetString("LoginDialog_Comment", resourceCulture);
            }
        }
        
        public static string LoginDialog_Domain {
            get {
                return ResourceManager.GetString("LoginDialog_Domain", resourceCulture);
            }
        }
        
        public static string LoginDialog_Login {
            get {
                return ResourceManager.GetString("LoginDialog_Login", resourceCulture);
            }
        }
        
        public static string LoginDialog_Password {
            get {
                return ResourceManager.GetString("LoginDialog_Password", resourceCulture);
            }
        }
        
        public static string LoginDialog_Title {
            get {
                return ResourceManager.GetString("LoginDialog_Title", resourceCulture);
            }
        }
        
        public static string LoginDialog_User {
            get {
                return ResourceManager.GetString("LoginDialog_User", resourceCulture);
            }
        }
        
        public static string LogLevel_CriticalError {
            get {
                return ResourceManager.GetString("LogLevel_CriticalError", resourceCulture);
            }
        }
        
        public static string LogLevel_Debug {
            get {
                return ResourceManager.GetString("LogLevel_Debug", resourceCulture);
            }
        }
        
        public static string LogLevel_Error {
            get {
                return ResourceManager.GetString("LogLevel_Error", resourceCulture);
            }
        }
        
        public static string LogLevel_Info {
            get {
                return ResourceManager.GetString("LogLevel_Info", resourceCulture);
            }
        }
        
        public static string LogLevel_Warning {
            get {
                return ResourceManager.GetString("LogLevel_Warning", resourceCulture);
            }
        }
        
        public static string LogSave {
            get {
                return ResourceManager.GetString("LogSave", resourceCulture);
            }
        }
        
        public static string LogWindow_Description {
            get {
                return ResourceManager.GetString("LogWindow_Description", resourceCulture);
            }
        }
        
        public static string LogWindow_Severity {
            get {
                return ResourceManager.GetString("LogWindow_Severity", resourceCulture);
            }
        }
        
        public static string LogWindow_Source {
            get {
                return ResourceManager.GetString("LogWindow_Source", resourceCulture);
            }
        }
        
        public static string LoLo_IsEnabled {
            get {
                return ResourceManager.GetString("LoLo_IsEnabled", resourceCulture);
            }
        }
        
        public static string LoLo_Limit {
            get {
                return ResourceManager.GetString("LoLo_Limit", resourceCulture);
            }
        }
        
        public static string LoLo_Message {
            get {
                return ResourceManager.GetString("LoLo_Message", resourceCulture);
            }
        }
        
        public static string LoLo_Priority {
            get {
                return ResourceManager.GetString("LoLo_Priority", resourceCulture);
            }
        }
        
        public static string Lower_Dimension_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Dimension_Confirm_Text", resourceCulture);
            }
        }
        
        public static string Lower_Size_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Size_Confirm_Text", resourceCulture);
            }
        }
        
        public static string lsbItems_RemoveItem {
            get {
                return ResourceManager.GetString("lsbItems_RemoveItem", resourceCulture);
            }
        }
        
        public static string Main_AddScriptRefCommand_Label {
            get {
                return ResourceManager.GetString("Main_AddScriptRefCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_AlarmNotificationCommand_Label {
            get {
                return ResourceManager.GetString("Main_AlarmNotificationCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_AlarmNotitication_Label {
            get {
                return ResourceManager.GetString("Main_AlarmNotitication_Label", resourceCulture);
            }
        }
        
        public static string Main_Alarms_Label {
            get {
                return ResourceManager.GetString("Main_Alarms_Label", resourceCulture);
            }
        }
        
        public static string Main_AlarmsCommand_Label {
            get {
                return ResourceManager.GetString("Main_AlarmsCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_CantLoadConfig {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_CantLoadConfig", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_InvalidConfig {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_InvalidConfig", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_InvalidConfigTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_InvalidConfigTitle", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_RestartPopupMessage {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_RestartPopupMessage", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_RestartPopupTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_RestartPopupTitle", resourceCulture);
            }
        }
        
        public static string Main_AlwaysRunAsAdmin_SaveErrorTitle {
            get {
                return ResourceManager.GetString("Main_AlwaysRunAsAdmin_SaveErrorTitle", resourceCulture);
            }
        }
        
        public static string Main_AutoScreenScaling {
            get {
                return ResourceManager.GetString("Main_AutoScreenScaling", resourceCulture);
            }
        }
        
        public static string Main_Backup_Title {
            get {
                return ResourceManager.GetString("Main_Backup_Title", resourceCulture);
            }
        }
        
        public static string Main_BROptimus_Label {
            get {
                return ResourceManager.GetString("Main_BROptimus_Label", resourceCulture);
            }
        }
        
        public static string Main_BROptimusCommand_Label {
            get {
                return ResourceManager.GetString("Main_BROptimusCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_Build_Label {
            get {
                return ResourceManager.GetString("Main_Build_Label", resourceCulture);
            }
        }
        
        public static string Main_BuildCommand_Label {
            get {
                return ResourceManager.GetString("Main_BuildCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_Close_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Caption", resourceCulture);
            }
        }
        
        public static string Main_Close_Confirm_Text_First {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Text_First", resourceCulture);
            }
        }
        
        public static string Main_CustomSize {
            get {
                return ResourceManager.GetString("Main_CustomSize", resourceCulture);
            }
        }
        
        public static string Main_Database_Label {
            get {
                return ResourceManager.GetString("Main_Database_Label", resourceCulture);
            }
        }
        
        public static string Main_DatabaseCommand_Label {
            get {
                return ResourceManager.GetString("Main_DatabaseCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_DataTypes_Label {
            get {
                return ResourceManager.GetString("Main_DataTypes_Label", resourceCulture);
            }
        }
        
        public static string Main_DataTypesCommand_Label {
            get {
                return ResourceManager.GetString("Main_DataTypesCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_DataWatcher_Alert_Text {
            get {
                return ResourceManager.GetString("Main_DataWatcher_Alert_Text", resourceCulture);
            }
        }
        
        public static string Main_DBConnectionsDlgCheckSave_Msg {
            get {
                return ResourceManager.GetString("Main_DBConnectionsDlgCheckSave_Msg", resourceCulture);
            }
        }
        
        public static string Main_DBConnectionsDlgCheckSave_Title {
            get {
                return ResourceManager.GetString("Main_DBConnectionsDlgCheckSave_Title", resourceCulture);
            }
        }
        
        public static string Main_DefaultRuntimeImage {
            get {
                return ResourceManager.GetString("Main_DefaultRuntimeImage", resourceCulture);
            }
        }
        
        public static string Main_DefaultSettings {
            get {
                return ResourceManager.GetString("Main_DefaultSettings", resourceCulture);
            }
        }
        
        public static string Main_DefaultWebFolder {
            get {
                return ResourceManager.GetString("Main_DefaultWebFolder", resourceCulture);
            }
        }
        
        public static string Main_Driver_Label {
            get {
                return ResourceManager.GetString("Main_Driver_Label", resourceCulture);
            }
        }
        
        public static string Main_DriverCommand_Label {
            get {
                return ResourceManager.GetString("Main_DriverCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_Events_Label {
            get {
                return ResourceManager.GetString("Main_Events_Label", resourceCulture);
            }
        }
        
        public static string Main_EventsCommand_Label {
            get {
                return ResourceManager.GetString("Main_EventsCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_FailedToFindLastProject {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject", resourceCulture);
            }
        }
        
        public static string Main_FailedToFindLastProject_Caption {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject_Caption", resourceCulture);
            }
        }
        
        public static string Main_Find_Label {
            get {
                return ResourceManager.GetString("Main_Find_Label", resourceCulture);
            }
        }
        
        public static string Main_FindCommand_Label {
            get {
                return ResourceManager.GetString("Main_FindCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_FuncLibraryCommand_Label {
            get {
                return ResourceManager.GetString("Main_FuncLibraryCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_GraphicDocumentsCheckSave_Msg {
            get {
                return ResourceManager.GetString("Main_GraphicDocumentsCheckSave_Msg", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Align_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Align_Label", resourceCulture);
            }
        }
        
        public static string Main_Graphics_EventFallThrough {
            get {
                return ResourceManager.GetString("Main_Graphics_EventFallThrough", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Label", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Advanced {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Advanced", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Basic {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Basic", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Charts {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Charts", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Geometric {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Geometric", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Group {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Group", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Objects_Label_Interface {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Interface", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Resize_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Resize_Label", resourceCulture);
            }
        }
        
        public static string Main_Graphics_ShowLanguages {
            get {
                return ResourceManager.GetString("Main_Graphics_ShowLanguages", resourceCulture);
            }
        }
        
        public static string Main_Graphics_Spacing_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Spacing_Label", resourceCulture);
            }
        }
        
        public static string Main_Graphics_ZIndex_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_ZIndex_Label", resourceCulture);
            }
        }
        
        public static string Main_GraphicsCommand_Label {
            get {
                return ResourceManager.GetString("Main_GraphicsCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_History_Label {
            get {
                return ResourceManager.GetString("Main_History_Label", resourceCulture);
            }
        }
        
        public static string Main_HistoryCommand_Label {
            get {
                return ResourceManager.GetString("Main_HistoryCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_Images_Label {
            get {
                return ResourceManager.GetString("Main_Images_Label", resourceCulture);
            }
        }
        
        public static string Main_ImagesCommand_Label {
            get {
                return ResourceManager.GetString("Main_ImagesCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_KeepAspectRatio {
            get {
                return ResourceManager.GetString("Main_KeepAspectRatio", resourceCulture);
            }
        }
        
        public static string Main_Label_SecurityOff {
            get {
                return ResourceManager.GetString("Main_Label_SecurityOff", resourceCulture);
            }
        }
        
        public static string Main_Language_Label {
            get {
                return ResourceManager.GetString("Main_Language_Label", resourceCulture);
            }
        }
        
        public static string Main_LanguageCommand_Label {
            get {
                return ResourceManager.GetString("Main_LanguageCommand_Label", resourceCulture);
            }
        }
        
        public static string Main_Layout_Title {
            get {
                return ResourceManager.GetString("Main_Layout_Title", resourceCulture);
            }
        }
        
        public static string Main_License_Deactive {
            get {
                return ResourceManager.GetString("Main_License_Deactive", resourceCulture);
            }
        }
        
        public static string Main_License_Id {
            get {
                return ResourceManager.GetString("Main_License_Id", resourceCulture);
            }
        }
        
        public static string Main_License_Label {
            get {
                return ResourceManager.GetString("Main_License_Label", resourceCulture);
            }
        }
        
        public static string Main_License_SerialNumber {
            get {
                return ResourceManager.GetString("Main_License_SerialNumber", resourceCulture);
            }
        }
        
        public static string Main_License_Status {
            get {
                return ResourceManager.GetString("Main_License_Status", resourceCulture);
            }
        }
        
        public static string Main_License_TagsClients {
            get {
                return ResourceManager.GetString("Main_License_TagsClients", resourceCulture);
            }
        }
        
        public static string Main_License_Type {
            get {
                return ResourceManager.GetString("Main_License_Type", resourceCulture);
            }
        }
        
        public static string Main_LicenseCommand_Label {
            get {
                return ResourceManager.GetString("Main_LicenseCommand_Label", resourceCulture);
            }
        }
        
    }
}
