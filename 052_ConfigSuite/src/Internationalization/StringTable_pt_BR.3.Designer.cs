namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {

        public static string ConfigEditor_Language {
            get {
                return ResourceManager.GetString("ConfigEditor_Language", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_montaTelaConfig_Confirm_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Caption", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_montaTelaConfig_Confirm_Text {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Text", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_NeedRestart_Alert_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Caption", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_NeedRestart_Alert_Text {
            get {
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Text", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_PropertyPanel {
            get {
                return ResourceManager.GetString("ConfigEditor_PropertyPanel", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_Skin {
            get {
                return ResourceManager.GetString("ConfigEditor_Skin", Hvh4ynG8va8);
            }
        }

        public static string ConfigEditor_Title {
            get {
                return ResourceManager.GetString("ConfigEditor_Title", Hvh4ynG8va8);
            }
        }

        public static string ConfigureTag_OnDocSaved {
            get {
                return ResourceManager.GetString("ConfigureTag_OnDocSaved", Hvh4ynG8va8);
            }
        }

        public static string ConfirmPasswordLabel {
            get {
                return ResourceManager.GetString("ConfirmPasswordLabel", Hvh4ynG8va8);
            }
        }

        public static string Connection_test {
            get {
                return ResourceManager.GetString("Connection_test", Hvh4ynG8va8);
            }
        }

        public static string Constants_PIEditorName {
            get {
                return ResourceManager.GetString("Constants_PIEditorName", Hvh4ynG8va8);
            }
        }

        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", Hvh4ynG8va8);
            }
        }

        public static string Contact_MainEmail {
            get {
                return ResourceManager.GetString("Contact_MainEmail", Hvh4ynG8va8);
            }
        }

        public static string Contact_Tooltip_ClickToCopy {
            get {
                return ResourceManager.GetString("Contact_Tooltip_ClickToCopy", Hvh4ynG8va8);
            }
        }

        public static string Contact_Tooltip_Copied {
            get {
                return ResourceManager.GetString("Contact_Tooltip_Copied", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleImageAndTextHoriziontal {
            get {
                return ResourceManager.GetString("ContentStyleImageAndTextHoriziontal", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleImageAndTextVertical {
            get {
                return ResourceManager.GetString("ContentStyleImageAndTextVertical", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleOnlyImage {
            get {
                return ResourceManager.GetString("ContentStyleOnlyImage", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleOnlyText {
            get {
                return ResourceManager.GetString("ContentStyleOnlyText", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleTextAndImageHorizontal {
            get {
                return ResourceManager.GetString("ContentStyleTextAndImageHorizontal", Hvh4ynG8va8);
            }
        }

        public static string ContentStyleTextAndImageVertical {
            get {
                return ResourceManager.GetString("ContentStyleTextAndImageVertical", Hvh4ynG8va8);
            }
        }

        public static string CouldNotCreateFolder {
            get {
                return ResourceManager.GetString("CouldNotCreateFolder", Hvh4ynG8va8);
            }
        }

        public static string CreateRecipe_Error_EmptyDocName {
            get {
                return ResourceManager.GetString("CreateRecipe_Error_EmptyDocName", Hvh4ynG8va8);
            }
        }

        public static string CurrentPasswordErrorMismatch {
            get {
                return ResourceManager.GetString("CurrentPasswordErrorMismatch", Hvh4ynG8va8);
            }
        }

        public static string CurrentPasswordLabel {
            get {
                return ResourceManager.GetString("CurrentPasswordLabel", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_AddToCustomColorsButton {
            get {
                return ResourceManager.GetString("CustomColorDialog_AddToCustomColorsButton", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_BasicColors {
            get {
                return ResourceManager.GetString("CustomColorDialog_BasicColors", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Blue {
            get {
                return ResourceManager.GetString("CustomColorDialog_Blue", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Color {
            get {
                return ResourceManager.GetString("CustomColorDialog_Color", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_ColorPicker {
            get {
                return ResourceManager.GetString("CustomColorDialog_ColorPicker", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_CustomColors {
            get {
                return ResourceManager.GetString("CustomColorDialog_CustomColors", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_DefineCustomColorsButton {
            get {
                return ResourceManager.GetString("CustomColorDialog_DefineCustomColorsButton", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Green {
            get {
                return ResourceManager.GetString("CustomColorDialog_Green", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Hue {
            get {
                return ResourceManager.GetString("CustomColorDialog_Hue", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Lum {
            get {
                return ResourceManager.GetString("CustomColorDialog_Lum", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Red {
            get {
                return ResourceManager.GetString("CustomColorDialog_Red", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Sat {
            get {
                return ResourceManager.GetString("CustomColorDialog_Sat", Hvh4ynG8va8);
            }
        }

        public static string CustomColorDialog_Solid {
            get {
                return ResourceManager.GetString("CustomColorDialog_Solid", Hvh4ynG8va8);
            }
        }

        public static string Dashboard_Edit {
            get {
                return ResourceManager.GetString("Dashboard_Edit", Hvh4ynG8va8);
            }
        }

        public static string Dashboard_ExceededSize {
            get {
                return ResourceManager.GetString("Dashboard_ExceededSize", Hvh4ynG8va8);
            }
        }

        public static string Dashboard_Remove {
            get {
                return ResourceManager.GetString("Dashboard_Remove", Hvh4ynG8va8);
            }
        }

        public static string Dashboard_TagsTemplate {
            get {
                return ResourceManager.GetString("Dashboard_TagsTemplate", Hvh4ynG8va8);
            }
        }

        public static string Database_Connection_Error {
            get {
                return ResourceManager.GetString("Database_Connection_Error", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_ConnectionProperties {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_ConnectionProperties", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_IsRelativePath {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_IsRelativePath", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_RemoveConfirmMsg {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RemoveConfirmMsg", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_RenameConnection {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameConnection", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_RenameTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameTooltip", Hvh4ynG8va8);
            }
        }

        public static string DataBaseConnDlg_Type {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_Type", Hvh4ynG8va8);
            }
        }

        public static string DatabaseConnection_ImportFail {
            get {
                return ResourceManager.GetString("DatabaseConnection_ImportFail", Hvh4ynG8va8);
            }
        }

        public static string DatabaseError_Open {
            get {
                return ResourceManager.GetString("DatabaseError_Open", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_ClipboardMoreThanFiveColumns {
            get {
                return ResourceManager.GetString("DataGrid_ClipboardMoreThanFiveColumns", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config {
            get {
                return ResourceManager.GetString("DataGrid_Config", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Add {
            get {
                return ResourceManager.GetString("DataGrid_Config_Add", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_CellBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellBackground", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_CellForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellForeground", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_ColumnName {
            get {
                return ResourceManager.GetString("DataGrid_Config_ColumnName", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_ConnectionItem {
            get {
                return ResourceManager.GetString("DataGrid_Config_ConnectionItem", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Filter {
            get {
                return ResourceManager.GetString("DataGrid_Config_Filter", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_FreeQuery {
            get {
                return ResourceManager.GetString("DataGrid_Config_FreeQuery", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Header {
            get {
                return ResourceManager.GetString("DataGrid_Config_Header", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_DateTIme_Format {
            get {
                return ResourceManager.GetString("DataGrid_DateTIme_Format", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_HeaderBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderBackground", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_HeaderForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderForeground", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_IsDateTime {
            get {
                return ResourceManager.GetString("DataGrid_Config_IsDateTime", Hvh4ynG8va8);
            }
        }

        public static string Datagrid_Query_Title {
            get {
                return ResourceManager.GetString("Datagrid_Query_Title", Hvh4ynG8va8);
            }
        }

        public static string Script_Name {
            get {
                return ResourceManager.GetString("Script_Name", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Query {
            get {
                return ResourceManager.GetString("DataGrid_Config_Query", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Remove {
            get {
                return ResourceManager.GetString("DataGrid_Config_Remove", Hvh4ynG8va8);
            }
        }

        public static string Datagrid_Filter_Title {
            get {
                return ResourceManager.GetString("Datagrid_Filter_Title", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_OrderBy {
            get {
                return ResourceManager.GetString("DataGrid_Config_OrderBy", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_TableName {
            get {
                return ResourceManager.GetString("DataGrid_Config_TableName", Hvh4ynG8va8);
            }
        }

        public static string DataGrid_Config_Width {
            get {
                return ResourceManager.GetString("DataGrid_Config_Width", Hvh4ynG8va8);
            }
        }

        public static string Datagrid_Query {
            get {
                return ResourceManager.GetString("Datagrid_Query", Hvh4ynG8va8);
            }
        }

        public static string DataTypes_MoveDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_MoveDTCaption", Hvh4ynG8va8);
            }
        }

        public static string DataTypes_Name {
            get {
                return ResourceManager.GetString("DataTypes_Name", Hvh4ynG8va8);
            }
        }

        public static string DataTypes_RenameDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_RenameDTCaption", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_AlwaysOnTop {
            get {
                return ResourceManager.GetString("DataWatcher_AlwaysOnTop", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_CleanButton {
            get {
                return ResourceManager.GetString("DataWatcher_CleanButton", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Connect {
            get {
                return ResourceManager.GetString("DataWatcher_Connect", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Disconnect {
            get {
                return ResourceManager.GetString("DataWatcher_Disconnect", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_DataWatcher {
            get {
                return ResourceManager.GetString("DataWatcher_DataWatcher", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_InvalidIndex {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidIndex", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_InvalidTag {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidTag", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_IP {
            get {
                return ResourceManager.GetString("DataWatcher_IP", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_LoadAll {
            get {
                return ResourceManager.GetString("DataWatcher_LoadAll", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_LoadFile {
            get {
                return ResourceManager.GetString("DataWatcher_LoadFile", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_LoadFileFilter {
            get {
                return ResourceManager.GetString("DataWatcher_LoadFileFilter", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Port {
            get {
                return ResourceManager.GetString("DataWatcher_Port", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Quality {
            get {
                return ResourceManager.GetString("DataWatcher_Quality", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_SaveFile", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_SaveFileFilter {
            get {
                return ResourceManager.GetString("DataWatcher_SaveFileFilter", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Status_Connected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Connected", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Status_Disconnected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Disconnected", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Status_TryConnect {
            get {
                return ResourceManager.GetString("DataWatcher_Status_TryConnect", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Status_TryConnectToolTip {
            get {
                return ResourceManager.GetString("DataWatcher_Status_TryConnectToolTip", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_SystemTags {
            get {
                return ResourceManager.GetString("DataWatcher_SystemTags", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Tag {
            get {
                return ResourceManager.GetString("DataWatcher_Tag", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_TagErrorMessage {
            get {
                return ResourceManager.GetString("DataWatcher_TagErrorMessage", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_TagTooltip {
            get {
                return ResourceManager.GetString("DataWatcher_TagTooltip", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_TimeStamp {
            get {
                return ResourceManager.GetString("DataWatcher_TimeStamp", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_ToolTip_LoadFile {
            get {
                return ResourceManager.GetString("DataWatcher_ToolTip_LoadFile", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_ToolTip_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_ToolTip_SaveFile", Hvh4ynG8va8);
            }
        }

        public static string DataWatcher_Value {
            get {
                return ResourceManager.GetString("DataWatcher_Value", Hvh4ynG8va8);
            }
        }

        public static string DateTimeConfig_ClickToSelect {
            get {
                return ResourceManager.GetString("DateTimeConfig_ClickToSelect", Hvh4ynG8va8);
            }
        }

        public static string DateTimeSettings_DateFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateFormat", Hvh4ynG8va8);
            }
        }

        public static string DateTimeSettings_DateSeparator {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateSeparator", Hvh4ynG8va8);
            }
        }

        public static string DateTimeSettings_TimeFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_TimeFormat", Hvh4ynG8va8);
            }
        }

        public static string DateTimeSettings_TitleWindow {
            get {
                return ResourceManager.GetString("DateTimeSettings_TitleWindow", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_ColumnPrefix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnPrefix", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_ColumnSuffix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnSuffix", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_SupportMiliseconds {
            get {
                return ResourceManager.GetString("DBAdvanced_SupportMiliseconds", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_Title {
            get {
                return ResourceManager.GetString("DBAdvanced_Title", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_VariableIncrement {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableIncrement", Hvh4ynG8va8);
            }
        }

        public static string DBAdvanced_VariableName {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableName", Hvh4ynG8va8);
            }
        }

        public static string DBItemBrowser_Key {
            get {
                return ResourceManager.GetString("DBItemBrowser_Key", Hvh4ynG8va8);
            }
        }

        public static string DBItemBrowser_Query {
            get {
                return ResourceManager.GetString("DBItemBrowser_Query", Hvh4ynG8va8);
            }
        }

        public static string DBItemBrowser_Title {
            get {
                return ResourceManager.GetString("DBItemBrowser_Title", Hvh4ynG8va8);
            }
        }

        public static string DBQuery_Read_Exception {
            get {
                return ResourceManager.GetString("DBQuery_Read_Exception", Hvh4ynG8va8);
            }
        }

        public static string DBQuery_Read_Quality {
            get {
                return ResourceManager.GetString("DBQuery_Read_Quality", Hvh4ynG8va8);
            }
        }

        public static string DBQuery_Read_Timestamp {
            get {
                return ResourceManager.GetString("DBQuery_Read_Timestamp", Hvh4ynG8va8);
            }
        }

        public static string DBQuery_Read_Value {
            get {
                return ResourceManager.GetString("DBQuery_Read_Value", Hvh4ynG8va8);
            }
        }

        public static string DBQuery_UpdateItem {
            get {
                return ResourceManager.GetString("DBQuery_UpdateItem", Hvh4ynG8va8);
            }
        }

        public static string DBQueryAdvanced_PoolingRate {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_PoolingRate", Hvh4ynG8va8);
            }
        }

        public static string DBQueryAdvanced_SimultaneousUpdates {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_SimultaneousUpdates", Hvh4ynG8va8);
            }
        }

        public static string DBQueryAdvanced_Title {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_Title", Hvh4ynG8va8);
            }
        }

        public static string DBSelectQuery {
            get {
                return ResourceManager.GetString("DBSelectQuery", Hvh4ynG8va8);
            }
        }

        public static string DBView_Actions {
            get {
                return ResourceManager.GetString("DBView_Actions", Hvh4ynG8va8);
            }
        }

        public static string DBView_BrowseConnection_Exception_Alert {
            get {
                return ResourceManager.GetString("DBView_BrowseConnection_Exception_Alert", Hvh4ynG8va8);
            }
        }

        public static string DBView_ConnectionSettings {
            get {
                return ResourceManager.GetString("DBView_ConnectionSettings", Hvh4ynG8va8);
            }
        }

        public static string DBView_ConnectionString {
            get {
                return ResourceManager.GetString("DBView_ConnectionString", Hvh4ynG8va8);
            }
        }

        public static string DBView_DBConnItem {
            get {
                return ResourceManager.GetString("DBView_DBConnItem", Hvh4ynG8va8);
            }
        }

        public static string DBView_DBFilePathDlgBrowseTitle {
            get {
                return ResourceManager.GetString("DBView_DBFilePathDlgBrowseTitle", Hvh4ynG8va8);
            }
        }

        public static string DBView_DeleteQuery_Confirm_Text {
            get {
                return ResourceManager.GetString("DBView_DeleteQuery_Confirm_Text", Hvh4ynG8va8);
            }
        }

        public static string DBView_EnableQuery {
            get {
                return ResourceManager.GetString("DBView_EnableQuery", Hvh4ynG8va8);
            }
        }

        public static string DBView_FreeQuery {
            get {
                return ResourceManager.GetString("DBView_FreeQuery", Hvh4ynG8va8);
            }
        }

        public static string DBView_KeyField {
            get {
                return ResourceManager.GetString("DBView_KeyField", Hvh4ynG8va8);
            }
        }

        public static string DBView_Name {
            get {
                return ResourceManager.GetString("DBView_Name", Hvh4ynG8va8);
            }
        }

        public static string DBView_OPCAddress {
            get {
                return ResourceManager.GetString("DBView_OPCAddress", Hvh4ynG8va8);
            }
        }

        public static string DBView_QualityField {
            get {
                return ResourceManager.GetString("DBView_QualityField", Hvh4ynG8va8);
            }
        }

        public static string DBView_Queries {
            get {
                return ResourceManager.GetString("DBView_Queries", Hvh4ynG8va8);
            }
        }

        public static string DBView_Query {
            get {
                return ResourceManager.GetString("DBView_Query", Hvh4ynG8va8);
            }
        }

        public static string DBView_QueryType {
            get {
                return ResourceManager.GetString("DBView_QueryType", Hvh4ynG8va8);
            }
        }

        public static string DBView_RelativePath {
            get {
                return ResourceManager.GetString("DBView_RelativePath", Hvh4ynG8va8);
            }
        }

        public static string DBView_RetryInterval {
            get {
                return ResourceManager.GetString("DBView_RetryInterval", Hvh4ynG8va8);
            }
        }

        public static string DBView_RetryIntervalFieldName {
            get {
                return ResourceManager.GetString("DBView_RetryIntervalFieldName", Hvh4ynG8va8);
            }
        }

        public static string DBView_Table {
            get {
                return ResourceManager.GetString("DBView_Table", Hvh4ynG8va8);
            }
        }

        public static string DBView_TableQuery {
            get {
                return ResourceManager.GetString("DBView_TableQuery", Hvh4ynG8va8);
            }
        }

        public static string DBView_Tag {
            get {
                return ResourceManager.GetString("DBView_Tag", Hvh4ynG8va8);
            }
        }

        public static string DBView_TimeOut {
            get {
                return ResourceManager.GetString("DBView_TimeOut", Hvh4ynG8va8);
            }
        }

        public static string DBView_TimeOutFieldName {
            get {
                return ResourceManager.GetString("DBView_TimeOutFieldName", Hvh4ynG8va8);
            }
        }

        public static string DBView_TimeStampField {
            get {
                return ResourceManager.GetString("DBView_TimeStampField", Hvh4ynG8va8);
            }
        }

        public static string DBView_UpdateCommand {
            get {
                return ResourceManager.GetString("DBView_UpdateCommand", Hvh4ynG8va8);
            }
        }

        public static string DataGridCSV_IsRelativePath {
            get {
                return ResourceManager.GetString("DataGridCSV_IsRelativePath", Hvh4ynG8va8);
            }
        }

        public static string DBView_ValueField {
            get {
                return ResourceManager.GetString("DBView_ValueField", Hvh4ynG8va8);
            }
        }

        public static string DdMonitor_CreateDeadLockDescription {
            get {
                return ResourceManager.GetString("DdMonitor_CreateDeadLockDescription", Hvh4ynG8va8);
            }
        }

        public static string DdMonitor_Lock_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_Lock_Exception", Hvh4ynG8va8);
            }
        }

        public static string DdMonitor_TryEnter_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_Exception", Hvh4ynG8va8);
            }
        }

        public static string DdMonitor_TryEnter_ExceptionTimeout {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_ExceptionTimeout", Hvh4ynG8va8);
            }
        }

        public static string Deactive_TrialLicense {
            get {
                return ResourceManager.GetString("Deactive_TrialLicense", Hvh4ynG8va8);
            }
        }

        public static string DeactiveLicense_ChooseDir {
            get {
                return ResourceManager.GetString("DeactiveLicense_ChooseDir", Hvh4ynG8va8);
            }
        }

        public static string DeadBand {
            get {
                return ResourceManager.GetString("DeadBand", Hvh4ynG8va8);
            }
        }

        public static string DecimalValidation_Error {
            get {
                return ResourceManager.GetString("DecimalValidation_Error", Hvh4ynG8va8);
            }
        }

        public static string DecimalValidation_ErrorString {
            get {
                return ResourceManager.GetString("DecimalValidation_ErrorString", Hvh4ynG8va8);
            }
        }

        public static string Delete_DLL {
            get {
                return ResourceManager.GetString("Delete_DLL", Hvh4ynG8va8);
            }
        }

        public static string Delete_DLLWarning {
            get {
                return ResourceManager.GetString("Delete_DLLWarning", Hvh4ynG8va8);
            }
        }

        public static string Delete_error {
            get {
                return ResourceManager.GetString("Delete_error", Hvh4ynG8va8);
            }
        }

        public static string DeleteDTWarning {
            get {
                return ResourceManager.GetString("DeleteDTWarning", Hvh4ynG8va8);
            }
        }

        public static string DemoDownloading {
            get {
                return ResourceManager.GetString("DemoDownloading", Hvh4ynG8va8);
            }
        }

        public static string Description_ActionTarget {
            get {
                return ResourceManager.GetString("Description_ActionTarget", Hvh4ynG8va8);
            }
        }

        public static string Description_ActiveAckBrush {
            get {
                return ResourceManager.GetString("Description_ActiveAckBrush", Hvh4ynG8va8);
            }
        }

        public static string Description_ActiveUnackBrush {
            get {
                return ResourceManager.GetString("Description_ActiveUnackBrush", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmConfiguration {
            get {
                return ResourceManager.GetString("Description_AlarmConfiguration", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmFalse {
            get {
                return ResourceManager.GetString("Description_AlarmFalse", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmMessage {
            get {
                return ResourceManager.GetString("Description_AlarmMessage", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmPriority {
            get {
                return ResourceManager.GetString("Description_AlarmPriority", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmTrue {
            get {
                return ResourceManager.GetString("Description_AlarmTrue", Hvh4ynG8va8);
            }
        }

        public static string Description_AlarmType {
            get {
                return ResourceManager.GetString("Description_AlarmType", Hvh4ynG8va8);
            }
        }

        public static string Description_AlternatedLineColor {
            get {
                return ResourceManager.GetString("Description_AlternatedLineColor", Hvh4ynG8va8);
            }
        }

        public static string Description_AlternatedLineStyle {
            get {
                return ResourceManager.GetString("Description_AlternatedLineStyle", Hvh4ynG8va8);
            }
        }

        public static string Description_Angle {
            get {
                return ResourceManager.GetString("Description_Angle", Hvh4ynG8va8);
            }
        }

        public static string Description_ApplyToAllMembers {
            get {
                return ResourceManager.GetString("Description_ApplyToAllMembers", Hvh4ynG8va8);
            }
        }

        public static string Description_Background {
            get {
                return ResourceManager.GetString("Description_Background", Hvh4ynG8va8);
            }
        }

        public static string Description_BackgroundColor {
            get {
                return ResourceManager.GetString("Description_BackgroundColor", Hvh4ynG8va8);
            }
        }

        public static string Description_BorderColor {
            get {
                return ResourceManager.GetString("Description_BorderColor", Hvh4ynG8va8);
            }
        }

        public static string Description_BorderThickness {
            get {
                return ResourceManager.GetString("Description_BorderThickness", Hvh4ynG8va8);
            }
        }

        public static string Description_BottomThickness {
            get {
                return ResourceManager.GetString("Description_BottomThickness", Hvh4ynG8va8);
            }
        }

        public static string Description_BtnSrcFile {
            get {
                return ResourceManager.GetString("Description_BtnSrcFile", Hvh4ynG8va8);
            }
        }

        public static string Description_ButtonAction {
            get {
                return ResourceManager.GetString("Description_ButtonAction", Hvh4ynG8va8);
            }
        }

        public static string Description_ButtonContentStyle {
            get {
                return ResourceManager.GetString("Description_ButtonContentStyle", Hvh4ynG8va8);
            }
        }

        public static string Description_ButtonCornerRadius {
            get {
                return ResourceManager.GetString("Description_ButtonCornerRadius", Hvh4ynG8va8);
            }
        }

        public static string Description_ButtonToggleButton {
            get {
                return ResourceManager.GetString("Description_ButtonToggleButton", Hvh4ynG8va8);
            }
        }
    }
}
