namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {

        public static string ConfigEditor_Language {
            get {
                return ResourceManager.GetString("ConfigEditor_Language", resourceCulture);
            }
        }

        public static string ConfigEditor_montaTelaConfig_Confirm_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Caption", resourceCulture);
            }
        }

        public static string ConfigEditor_montaTelaConfig_Confirm_Text {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Text", resourceCulture);
            }
        }

        public static string ConfigEditor_NeedRestart_Alert_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Caption", resourceCulture);
            }
        }

        public static string ConfigEditor_NeedRestart_Alert_Text {
            get {
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Text", resourceCulture);
            }
        }

        public static string ConfigEditor_PropertyPanel {
            get {
                return ResourceManager.GetString("ConfigEditor_PropertyPanel", resourceCulture);
            }
        }

        public static string ConfigEditor_Skin {
            get {
                return ResourceManager.GetString("ConfigEditor_Skin", resourceCulture);
            }
        }

        public static string ConfigEditor_Title {
            get {
                return ResourceManager.GetString("ConfigEditor_Title", resourceCulture);
            }
        }

        public static string ConfigureTag_OnDocSaved {
            get {
                return ResourceManager.GetString("ConfigureTag_OnDocSaved", resourceCulture);
            }
        }

        public static string ConfirmPasswordLabel {
            get {
                return ResourceManager.GetString("ConfirmPasswordLabel", resourceCulture);
            }
        }

        public static string Connection_test {
            get {
                return ResourceManager.GetString("Connection_test", resourceCulture);
            }
        }

        public static string Constants_PIEditorName {
            get {
                return ResourceManager.GetString("Constants_PIEditorName", resourceCulture);
            }
        }

        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }

        public static string Contact_MainEmail {
            get {
                return ResourceManager.GetString("Contact_MainEmail", resourceCulture);
            }
        }

        public static string Contact_Tooltip_ClickToCopy {
            get {
                return ResourceManager.GetString("Contact_Tooltip_ClickToCopy", resourceCulture);
            }
        }

        public static string Contact_Tooltip_Copied {
            get {
                return ResourceManager.GetString("Contact_Tooltip_Copied", resourceCulture);
            }
        }

        public static string ContentStyleImageAndTextHoriziontal {
            get {
                return ResourceManager.GetString("ContentStyleImageAndTextHoriziontal", resourceCulture);
            }
        }

        public static string ContentStyleImageAndTextVertical {
            get {
                return ResourceManager.GetString("ContentStyleImageAndTextVertical", resourceCulture);
            }
        }

        public static string ContentStyleOnlyImage {
            get {
                return ResourceManager.GetString("ContentStyleOnlyImage", resourceCulture);
            }
        }

        public static string ContentStyleOnlyText {
            get {
                return ResourceManager.GetString("ContentStyleOnlyText", resourceCulture);
            }
        }

        public static string ContentStyleTextAndImageHorizontal {
            get {
                return ResourceManager.GetString("ContentStyleTextAndImageHorizontal", resourceCulture);
            }
        }

        public static string ContentStyleTextAndImageVertical {
            get {
                return ResourceManager.GetString("ContentStyleTextAndImageVertical", resourceCulture);
            }
        }

        public static string CouldNotCreateFolder {
            get {
                return ResourceManager.GetString("CouldNotCreateFolder", resourceCulture);
            }
        }

        public static string CreateRecipe_Error_EmptyDocName {
            get {
                return ResourceManager.GetString("CreateRecipe_Error_EmptyDocName", resourceCulture);
            }
        }

        public static string CurrentPasswordErrorMismatch {
            get {
                return ResourceManager.GetString("CurrentPasswordErrorMismatch", resourceCulture);
            }
        }

        public static string CurrentPasswordLabel {
            get {
                return ResourceManager.GetString("CurrentPasswordLabel", resourceCulture);
            }
        }

        public static string CustomColorDialog_AddToCustomColorsButton {
            get {
                return ResourceManager.GetString("CustomColorDialog_AddToCustomColorsButton", resourceCulture);
            }
        }

        public static string CustomColorDialog_BasicColors {
            get {
                return ResourceManager.GetString("CustomColorDialog_BasicColors", resourceCulture);
            }
        }

        public static string CustomColorDialog_Blue {
            get {
                return ResourceManager.GetString("CustomColorDialog_Blue", resourceCulture);
            }
        }

        public static string CustomColorDialog_Color {
            get {
                return ResourceManager.GetString("CustomColorDialog_Color", resourceCulture);
            }
        }

        public static string CustomColorDialog_ColorPicker {
            get {
                return ResourceManager.GetString("CustomColorDialog_ColorPicker", resourceCulture);
            }
        }

        public static string CustomColorDialog_CustomColors {
            get {
                return ResourceManager.GetString("CustomColorDialog_CustomColors", resourceCulture);
            }
        }

        public static string CustomColorDialog_DefineCustomColorsButton {
            get {
                return ResourceManager.GetString("CustomColorDialog_DefineCustomColorsButton", resourceCulture);
            }
        }

        public static string CustomColorDialog_Green {
            get {
                return ResourceManager.GetString("CustomColorDialog_Green", resourceCulture);
            }
        }

        public static string CustomColorDialog_Hue {
            get {
                return ResourceManager.GetString("CustomColorDialog_Hue", resourceCulture);
            }
        }

        public static string CustomColorDialog_Lum {
            get {
                return ResourceManager.GetString("CustomColorDialog_Lum", resourceCulture);
            }
        }

        public static string CustomColorDialog_Red {
            get {
                return ResourceManager.GetString("CustomColorDialog_Red", resourceCulture);
            }
        }

        public static string CustomColorDialog_Sat {
            get {
                return ResourceManager.GetString("CustomColorDialog_Sat", resourceCulture);
            }
        }

        public static string CustomColorDialog_Solid {
            get {
                return ResourceManager.GetString("CustomColorDialog_Solid", resourceCulture);
            }
        }

        public static string Dashboard_Edit {
            get {
                return ResourceManager.GetString("Dashboard_Edit", resourceCulture);
            }
        }

        public static string Dashboard_ExceededSize {
            get {
                return ResourceManager.GetString("Dashboard_ExceededSize", resourceCulture);
            }
        }

        public static string Dashboard_Remove {
            get {
                return ResourceManager.GetString("Dashboard_Remove", resourceCulture);
            }
        }

        public static string Dashboard_TagsTemplate {
            get {
                return ResourceManager.GetString("Dashboard_TagsTemplate", resourceCulture);
            }
        }

        public static string Database_Connection_Error {
            get {
                return ResourceManager.GetString("Database_Connection_Error", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_ConnectionProperties {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_ConnectionProperties", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_IsRelativePath {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_IsRelativePath", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_RemoveConfirmMsg {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RemoveConfirmMsg", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_RenameConnection {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameConnection", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_RenameTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameTooltip", resourceCulture);
            }
        }

        public static string DataBaseConnDlg_Type {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_Type", resourceCulture);
            }
        }

        public static string DatabaseConnection_ImportFail {
            get {
                return ResourceManager.GetString("DatabaseConnection_ImportFail", resourceCulture);
            }
        }

        public static string DatabaseError_Open {
            get {
                return ResourceManager.GetString("DatabaseError_Open", resourceCulture);
            }
        }

        public static string DataGrid_ClipboardMoreThanFiveColumns {
            get {
                return ResourceManager.GetString("DataGrid_ClipboardMoreThanFiveColumns", resourceCulture);
            }
        }

        public static string DataGrid_Config {
            get {
                return ResourceManager.GetString("DataGrid_Config", resourceCulture);
            }
        }

        public static string DataGrid_Config_Add {
            get {
                return ResourceManager.GetString("DataGrid_Config_Add", resourceCulture);
            }
        }

        public static string DataGrid_Config_CellBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellBackground", resourceCulture);
            }
        }

        public static string DataGrid_Config_CellForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellForeground", resourceCulture);
            }
        }

        public static string DataGrid_Config_ColumnName {
            get {
                return ResourceManager.GetString("DataGrid_Config_ColumnName", resourceCulture);
            }
        }

        public static string DataGrid_Config_ConnectionItem {
            get {
                return ResourceManager.GetString("DataGrid_Config_ConnectionItem", resourceCulture);
            }
        }

        public static string DataGrid_Config_Filter {
            get {
                return ResourceManager.GetString("DataGrid_Config_Filter", resourceCulture);
            }
        }

        public static string DataGrid_Config_FreeQuery {
            get {
                return ResourceManager.GetString("DataGrid_Config_FreeQuery", resourceCulture);
            }
        }

        public static string DataGrid_Config_Header {
            get {
                return ResourceManager.GetString("DataGrid_Config_Header", resourceCulture);
            }
        }

        public static string DataGrid_DateTIme_Format {
            get {
                return ResourceManager.GetString("DataGrid_DateTIme_Format", resourceCulture);
            }
        }

        public static string DataGrid_Config_HeaderBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderBackground", resourceCulture);
            }
        }

        public static string DataGrid_Config_HeaderForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderForeground", resourceCulture);
            }
        }

        public static string DataGrid_Config_IsDateTime {
            get {
                return ResourceManager.GetString("DataGrid_Config_IsDateTime", resourceCulture);
            }
        }

        public static string Datagrid_Query_Title {
            get {
                return ResourceManager.GetString("Datagrid_Query_Title", resourceCulture);
            }
        }

        public static string Script_Name {
            get {
                return ResourceManager.GetString("Script_Name", resourceCulture);
            }
        }

        public static string DataGrid_Config_Query {
            get {
                return ResourceManager.GetString("DataGrid_Config_Query", resourceCulture);
            }
        }

        public static string DataGrid_Config_Remove {
            get {
                return ResourceManager.GetString("DataGrid_Config_Remove", resourceCulture);
            }
        }

        public static string Datagrid_Filter_Title {
            get {
                return ResourceManager.GetString("Datagrid_Filter_Title", resourceCulture);
            }
        }

        public static string DataGrid_Config_OrderBy {
            get {
                return ResourceManager.GetString("DataGrid_Config_OrderBy", resourceCulture);
            }
        }

        public static string DataGrid_Config_TableName {
            get {
                return ResourceManager.GetString("DataGrid_Config_TableName", resourceCulture);
            }
        }

        public static string DataGrid_Config_Width {
            get {
                return ResourceManager.GetString("DataGrid_Config_Width", resourceCulture);
            }
        }

        public static string Datagrid_Query {
            get {
                return ResourceManager.GetString("Datagrid_Query", resourceCulture);
            }
        }

        public static string DataTypes_MoveDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_MoveDTCaption", resourceCulture);
            }
        }

        public static string DataTypes_Name {
            get {
                return ResourceManager.GetString("DataTypes_Name", resourceCulture);
            }
        }

        public static string DataTypes_RenameDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_RenameDTCaption", resourceCulture);
            }
        }

        public static string DataWatcher_AlwaysOnTop {
            get {
                return ResourceManager.GetString("DataWatcher_AlwaysOnTop", resourceCulture);
            }
        }

        public static string DataWatcher_CleanButton {
            get {
                return ResourceManager.GetString("DataWatcher_CleanButton", resourceCulture);
            }
        }

        public static string DataWatcher_Connect {
            get {
                return ResourceManager.GetString("DataWatcher_Connect", resourceCulture);
            }
        }

        public static string DataWatcher_Disconnect {
            get {
                return ResourceManager.GetString("DataWatcher_Disconnect", resourceCulture);
            }
        }

        public static string DataWatcher_DataWatcher {
            get {
                return ResourceManager.GetString("DataWatcher_DataWatcher", resourceCulture);
            }
        }

        public static string DataWatcher_InvalidIndex {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidIndex", resourceCulture);
            }
        }

        public static string DataWatcher_InvalidTag {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidTag", resourceCulture);
            }
        }

        public static string DataWatcher_IP {
            get {
                return ResourceManager.GetString("DataWatcher_IP", resourceCulture);
            }
        }

        public static string DataWatcher_LoadAll {
            get {
                return ResourceManager.GetString("DataWatcher_LoadAll", resourceCulture);
            }
        }

        public static string DataWatcher_LoadFile {
            get {
                return ResourceManager.GetString("DataWatcher_LoadFile", resourceCulture);
            }
        }

        public static string DataWatcher_LoadFileFilter {
            get {
                return ResourceManager.GetString("DataWatcher_LoadFileFilter", resourceCulture);
            }
        }

        public static string DataWatcher_Port {
            get {
                return ResourceManager.GetString("DataWatcher_Port", resourceCulture);
            }
        }

        public static string DataWatcher_Quality {
            get {
                return ResourceManager.GetString("DataWatcher_Quality", resourceCulture);
            }
        }

        public static string DataWatcher_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_SaveFile", resourceCulture);
            }
        }

        public static string DataWatcher_SaveFileFilter {
            get {
                return ResourceManager.GetString("DataWatcher_SaveFileFilter", resourceCulture);
            }
        }

        public static string DataWatcher_Status_Connected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Connected", resourceCulture);
            }
        }

        public static string DataWatcher_Status_Disconnected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Disconnected", resourceCulture);
            }
        }

        public static string DataWatcher_Status_TryConnect {
            get {
                return ResourceManager.GetString("DataWatcher_Status_TryConnect", resourceCulture);
            }
        }

        public static string DataWatcher_Status_TryConnectToolTip {
            get {
                return ResourceManager.GetString("DataWatcher_Status_TryConnectToolTip", resourceCulture);
            }
        }

        public static string DataWatcher_SystemTags {
            get {
                return ResourceManager.GetString("DataWatcher_SystemTags", resourceCulture);
            }
        }

        public static string DataWatcher_Tag {
            get {
                return ResourceManager.GetString("DataWatcher_Tag", resourceCulture);
            }
        }

        public static string DataWatcher_TagErrorMessage {
            get {
                return ResourceManager.GetString("DataWatcher_TagErrorMessage", resourceCulture);
            }
        }

        public static string DataWatcher_TagTooltip {
            get {
                return ResourceManager.GetString("DataWatcher_TagTooltip", resourceCulture);
            }
        }

        public static string DataWatcher_TimeStamp {
            get {
                return ResourceManager.GetString("DataWatcher_TimeStamp", resourceCulture);
            }
        }

        public static string DataWatcher_ToolTip_LoadFile {
            get {
                return ResourceManager.GetString("DataWatcher_ToolTip_LoadFile", resourceCulture);
            }
        }

        public static string DataWatcher_ToolTip_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_ToolTip_SaveFile", resourceCulture);
            }
        }

        public static string DataWatcher_Value {
            get {
                return ResourceManager.GetString("DataWatcher_Value", resourceCulture);
            }
        }

        public static string DateTimeConfig_ClickToSelect {
            get {
                return ResourceManager.GetString("DateTimeConfig_ClickToSelect", resourceCulture);
            }
        }

        public static string DateTimeSettings_DateFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateFormat", resourceCulture);
            }
        }

        public static string DateTimeSettings_DateSeparator {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateSeparator", resourceCulture);
            }
        }

        public static string DateTimeSettings_TimeFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_TimeFormat", resourceCulture);
            }
        }

        public static string DateTimeSettings_TitleWindow {
            get {
                return ResourceManager.GetString("DateTimeSettings_TitleWindow", resourceCulture);
            }
        }

        public static string DBAdvanced_ColumnPrefix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnPrefix", resourceCulture);
            }
        }

        public static string DBAdvanced_ColumnSuffix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnSuffix", resourceCulture);
            }
        }

        public static string DBAdvanced_SupportMiliseconds {
            get {
                return ResourceManager.GetString("DBAdvanced_SupportMiliseconds", resourceCulture);
            }
        }

        public static string DBAdvanced_Title {
            get {
                return ResourceManager.GetString("DBAdvanced_Title", resourceCulture);
            }
        }

        public static string DBAdvanced_VariableIncrement {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableIncrement", resourceCulture);
            }
        }

        public static string DBAdvanced_VariableName {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableName", resourceCulture);
            }
        }

        public static string DBItemBrowser_Key {
            get {
                return ResourceManager.GetString("DBItemBrowser_Key", resourceCulture);
            }
        }

        public static string DBItemBrowser_Query {
            get {
                return ResourceManager.GetString("DBItemBrowser_Query", resourceCulture);
            }
        }

        public static string DBItemBrowser_Title {
            get {
                return ResourceManager.GetString("DBItemBrowser_Title", resourceCulture);
            }
        }

        public static string DBQuery_Read_Exception {
            get {
                return ResourceManager.GetString("DBQuery_Read_Exception", resourceCulture);
            }
        }

        public static string DBQuery_Read_Quality {
            get {
                return ResourceManager.GetString("DBQuery_Read_Quality", resourceCulture);
            }
        }

        public static string DBQuery_Read_Timestamp {
            get {
                return ResourceManager.GetString("DBQuery_Read_Timestamp", resourceCulture);
            }
        }

        public static string DBQuery_Read_Value {
            get {
                return ResourceManager.GetString("DBQuery_Read_Value", resourceCulture);
            }
        }

        public static string DBQuery_UpdateItem {
            get {
                return ResourceManager.GetString("DBQuery_UpdateItem", resourceCulture);
            }
        }

        public static string DBQueryAdvanced_PoolingRate {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_PoolingRate", resourceCulture);
            }
        }

        public static string DBQueryAdvanced_SimultaneousUpdates {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_SimultaneousUpdates", resourceCulture);
            }
        }

        public static string DBQueryAdvanced_Title {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_Title", resourceCulture);
            }
        }

        public static string DBSelectQuery {
            get {
                return ResourceManager.GetString("DBSelectQuery", resourceCulture);
            }
        }

        public static string DBView_Actions {
            get {
                return ResourceManager.GetString("DBView_Actions", resourceCulture);
            }
        }

        public static string DBView_BrowseConnection_Exception_Alert {
            get {
                return ResourceManager.GetString("DBView_BrowseConnection_Exception_Alert", resourceCulture);
            }
        }

        public static string DBView_ConnectionSettings {
            get {
                return ResourceManager.GetString("DBView_ConnectionSettings", resourceCulture);
            }
        }

        public static string DBView_ConnectionString {
            get {
                return ResourceManager.GetString("DBView_ConnectionString", resourceCulture);
            }
        }

        public static string DBView_DBConnItem {
            get {
                return ResourceManager.GetString("DBView_DBConnItem", resourceCulture);
            }
        }

        public static string DBView_DBFilePathDlgBrowseTitle {
            get {
                return ResourceManager.GetString("DBView_DBFilePathDlgBrowseTitle", resourceCulture);
            }
        }

        public static string DBView_DeleteQuery_Confirm_Text {
            get {
                return ResourceManager.GetString("DBView_DeleteQuery_Confirm_Text", resourceCulture);
            }
        }

        public static string DBView_EnableQuery {
            get {
                return ResourceManager.GetString("DBView_EnableQuery", resourceCulture);
            }
        }

        public static string DBView_FreeQuery {
            get {
                return ResourceManager.GetString("DBView_FreeQuery", resourceCulture);
            }
        }

        public static string DBView_KeyField {
            get {
                return ResourceManager.GetString("DBView_KeyField", resourceCulture);
            }
        }

        public static string DBView_Name {
            get {
                return ResourceManager.GetString("DBView_Name", resourceCulture);
            }
        }

        public static string DBView_OPCAddress {
            get {
                return ResourceManager.GetString("DBView_OPCAddress", resourceCulture);
            }
        }

        public static string DBView_QualityField {
            get {
                return ResourceManager.GetString("DBView_QualityField", resourceCulture);
            }
        }

        public static string DBView_Queries {
            get {
                return ResourceManager.GetString("DBView_Queries", resourceCulture);
            }
        }

        public static string DBView_Query {
            get {
                return ResourceManager.GetString("DBView_Query", resourceCulture);
            }
        }

        public static string DBView_QueryType {
            get {
                return ResourceManager.GetString("DBView_QueryType", resourceCulture);
            }
        }

        public static string DBView_RelativePath {
            get {
                return ResourceManager.GetString("DBView_RelativePath", resourceCulture);
            }
        }

        public static string DBView_RetryInterval {
            get {
                return ResourceManager.GetString("DBView_RetryInterval", resourceCulture);
            }
        }

        public static string DBView_RetryIntervalFieldName {
            get {
                return ResourceManager.GetString("DBView_RetryIntervalFieldName", resourceCulture);
            }
        }

        public static string DBView_Table {
            get {
                return ResourceManager.GetString("DBView_Table", resourceCulture);
            }
        }

        public static string DBView_TableQuery {
            get {
                return ResourceManager.GetString("DBView_TableQuery", resourceCulture);
            }
        }

        public static string DBView_Tag {
            get {
                return ResourceManager.GetString("DBView_Tag", resourceCulture);
            }
        }

        public static string DBView_TimeOut {
            get {
                return ResourceManager.GetString("DBView_TimeOut", resourceCulture);
            }
        }

        public static string DBView_TimeOutFieldName {
            get {
                return ResourceManager.GetString("DBView_TimeOutFieldName", resourceCulture);
            }
        }

        public static string DBView_TimeStampField {
            get {
                return ResourceManager.GetString("DBView_TimeStampField", resourceCulture);
            }
        }

        public static string DBView_UpdateCommand {
            get {
                return ResourceManager.GetString("DBView_UpdateCommand", resourceCulture);
            }
        }

        public static string DataGridCSV_IsRelativePath {
            get {
                return ResourceManager.GetString("DataGridCSV_IsRelativePath", resourceCulture);
            }
        }

        public static string DBView_ValueField {
            get {
                return ResourceManager.GetString("DBView_ValueField", resourceCulture);
            }
        }

        public static string DdMonitor_CreateDeadLockDescription {
            get {
                return ResourceManager.GetString("DdMonitor_CreateDeadLockDescription", resourceCulture);
            }
        }

        public static string DdMonitor_Lock_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_Lock_Exception", resourceCulture);
            }
        }

        public static string DdMonitor_TryEnter_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_Exception", resourceCulture);
            }
        }

        public static string DdMonitor_TryEnter_ExceptionTimeout {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_ExceptionTimeout", resourceCulture);
            }
        }

        public static string Deactive_TrialLicense {
            get {
                return ResourceManager.GetString("Deactive_TrialLicense", resourceCulture);
            }
        }

        public static string DeactiveLicense_ChooseDir {
            get {
                return ResourceManager.GetString("DeactiveLicense_ChooseDir", resourceCulture);
            }
        }

        public static string DeadBand {
            get {
                return ResourceManager.GetString("DeadBand", resourceCulture);
            }
        }

        public static string DecimalValidation_Error {
            get {
                return ResourceManager.GetString("DecimalValidation_Error", resourceCulture);
            }
        }

        public static string DecimalValidation_ErrorString {
            get {
                return ResourceManager.GetString("DecimalValidation_ErrorString", resourceCulture);
            }
        }

        public static string Delete_DLL {
            get {
                return ResourceManager.GetString("Delete_DLL", resourceCulture);
            }
        }

        public static string Delete_DLLWarning {
            get {
                return ResourceManager.GetString("Delete_DLLWarning", resourceCulture);
            }
        }

        public static string Delete_error {
            get {
                return ResourceManager.GetString("Delete_error", resourceCulture);
            }
        }

        public static string DeleteDTWarning {
            get {
                return ResourceManager.GetString("DeleteDTWarning", resourceCulture);
            }
        }

        public static string DemoDownloading {
            get {
                return ResourceManager.GetString("DemoDownloading", resourceCulture);
            }
        }

        public static string Description_ActionTarget {
            get {
                return ResourceManager.GetString("Description_ActionTarget", resourceCulture);
            }
        }

        public static string Description_ActiveAckBrush {
            get {
                return ResourceManager.GetString("Description_ActiveAckBrush", resourceCulture);
            }
        }

        public static string Description_ActiveUnackBrush {
            get {
                return ResourceManager.GetString("Description_ActiveUnackBrush", resourceCulture);
            }
        }

        public static string Description_AlarmConfiguration {
            get {
                return ResourceManager.GetString("Description_AlarmConfiguration", resourceCulture);
            }
        }

        public static string Description_AlarmFalse {
            get {
                return ResourceManager.GetString("Description_AlarmFalse", resourceCulture);
            }
        }

        public static string Description_AlarmMessage {
            get {
                return ResourceManager.GetString("Description_AlarmMessage", resourceCulture);
            }
        }

        public static string Description_AlarmPriority {
            get {
                return ResourceManager.GetString("Description_AlarmPriority", resourceCulture);
            }
        }

        public static string Description_AlarmTrue {
            get {
                return ResourceManager.GetString("Description_AlarmTrue", resourceCulture);
            }
        }

        public static string Description_AlarmType {
            get {
                return ResourceManager.GetString("Description_AlarmType", resourceCulture);
            }
        }

        public static string Description_AlternatedLineColor {
            get {
                return ResourceManager.GetString("Description_AlternatedLineColor", resourceCulture);
            }
        }

        public static string Description_AlternatedLineStyle {
            get {
                return ResourceManager.GetString("Description_AlternatedLineStyle", resourceCulture);
            }
        }

        public static string Description_Angle {
            get {
                return ResourceManager.GetString("Description_Angle", resourceCulture);
            }
        }

        public static string Description_ApplyToAllMembers {
            get {
                return ResourceManager.GetString("Description_ApplyToAllMembers", resourceCulture);
            }
        }

        public static string Description_Background {
            get {
                return ResourceManager.GetString("Description_Background", resourceCulture);
            }
        }

        public static string Description_BackgroundColor {
            get {
                return ResourceManager.GetString("Description_BackgroundColor", resourceCulture);
            }
        }

        public static string Description_BorderColor {
            get {
                return ResourceManager.GetString("Description_BorderColor", resourceCulture);
            }
        }

        public static string Description_BorderThickness {
            get {
                return ResourceManager.GetString("Description_BorderThickness", resourceCulture);
            }
        }

        public static string Description_BottomThickness {
            get {
                return ResourceManager.GetString("Description_BottomThickness", resourceCulture);
            }
        }

        public static string Description_BtnSrcFile {
            get {
                return ResourceManager.GetString("Description_BtnSrcFile", resourceCulture);
            }
        }

        public static string Description_ButtonAction {
            get {
                return ResourceManager.GetString("Description_ButtonAction", resourceCulture);
            }
        }

        public static string Description_ButtonContentStyle {
            get {
                return ResourceManager.GetString("Description_ButtonContentStyle", resourceCulture);
            }
        }

        public static string Description_ButtonCornerRadius {
            get {
                return ResourceManager.GetString("Description_ButtonCornerRadius", resourceCulture);
            }
        }

        public static string Description_ButtonToggleButton {
            get {
                return ResourceManager.GetString("Description_ButtonToggleButton", resourceCulture);
            }
        }
    }
}
