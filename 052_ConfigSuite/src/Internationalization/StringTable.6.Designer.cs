namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string DBQuery_Read_Timestamp {
            get {
                return ResourceManager.GetString("DBQuery_Read_Timestamp", eD54ywBtt6v);
            }
        }
        
        public static string DBQuery_Read_Value {
            get {
                return ResourceManager.GetString("DBQuery_Read_Value", eD54ywBtt6v);
            }
        }
        
        public static string DBQuery_UpdateItem {
            get {
                return ResourceManager.GetString("DBQuery_UpdateItem", eD54ywBtt6v);
            }
        }
        
        public static string DBQueryAdvanced_PoolingRate {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_PoolingRate", eD54ywBtt6v);
            }
        }
        
        public static string DBQueryAdvanced_SimultaneousUpdates {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_SimultaneousUpdates", eD54ywBtt6v);
            }
        }
        
        public static string DBQueryAdvanced_Title {
            get {
                return ResourceManager.GetString("DBQueryAdvanced_Title", eD54ywBtt6v);
            }
        }
        
        public static string DBSelectQuery {
            get {
                return ResourceManager.GetString("DBSelectQuery", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Actions {
            get {
                return ResourceManager.GetString("DBView_Actions", eD54ywBtt6v);
            }
        }
        
        public static string DBView_BrowseConnection_Exception_Alert {
            get {
                return ResourceManager.GetString("DBView_BrowseConnection_Exception_Alert", eD54ywBtt6v);
            }
        }
        
        public static string DBView_ConnectionSettings {
            get {
                return ResourceManager.GetString("DBView_ConnectionSettings", eD54ywBtt6v);
            }
        }
        
        public static string DBView_ConnectionString {
            get {
                return ResourceManager.GetString("DBView_ConnectionString", eD54ywBtt6v);
            }
        }
        
        public static string DBView_DBConnItem {
            get {
                return ResourceManager.GetString("DBView_DBConnItem", eD54ywBtt6v);
            }
        }
        
        public static string DBView_DBFilePathDlgBrowseTitle {
            get {
                return ResourceManager.GetString("DBView_DBFilePathDlgBrowseTitle", eD54ywBtt6v);
            }
        }
        
        public static string DBView_DeleteQuery_Confirm_Text {
            get {
                return ResourceManager.GetString("DBView_DeleteQuery_Confirm_Text", eD54ywBtt6v);
            }
        }
        
        public static string DBView_EnableQuery {
            get {
                return ResourceManager.GetString("DBView_EnableQuery", eD54ywBtt6v);
            }
        }
        
        public static string DBView_FreeQuery {
            get {
                return ResourceManager.GetString("DBView_FreeQuery", eD54ywBtt6v);
            }
        }
        
        public static string DBView_KeyField {
            get {
                return ResourceManager.GetString("DBView_KeyField", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Name {
            get {
                return ResourceManager.GetString("DBView_Name", eD54ywBtt6v);
            }
        }
        
        public static string DBView_OPCAddress {
            get {
                return ResourceManager.GetString("DBView_OPCAddress", eD54ywBtt6v);
            }
        }
        
        public static string DBView_QualityField {
            get {
                return ResourceManager.GetString("DBView_QualityField", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Queries {
            get {
                return ResourceManager.GetString("DBView_Queries", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Query {
            get {
                return ResourceManager.GetString("DBView_Query", eD54ywBtt6v);
            }
        }
        
        public static string DBView_QueryType {
            get {
                return ResourceManager.GetString("DBView_QueryType", eD54ywBtt6v);
            }
        }
        
        public static string DBView_RelativePath {
            get {
                return ResourceManager.GetString("DBView_RelativePath", eD54ywBtt6v);
            }
        }
        
        public static string DBView_RetryInterval {
            get {
                return ResourceManager.GetString("DBView_RetryInterval", eD54ywBtt6v);
            }
        }
        
        public static string DBView_RetryIntervalFieldName {
            get {
                return ResourceManager.GetString("DBView_RetryIntervalFieldName", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Table {
            get {
                return ResourceManager.GetString("DBView_Table", eD54ywBtt6v);
            }
        }
        
        public static string DBView_TableQuery {
            get {
                return ResourceManager.GetString("DBView_TableQuery", eD54ywBtt6v);
            }
        }
        
        public static string DBView_Tag {
            get {
                return ResourceManager.GetString("DBView_Tag", eD54ywBtt6v);
            }
        }
        
        public static string DBView_TimeOut {
            get {
                return ResourceManager.GetString("DBView_TimeOut", eD54ywBtt6v);
            }
        }
        
        public static string DBView_TimeOutFieldName {
            get {
                return ResourceManager.GetString("DBView_TimeOutFieldName", eD54ywBtt6v);
            }
        }
        
        public static string DBView_TimeStampField {
            get {
                return ResourceManager.GetString("DBView_TimeStampField", eD54ywBtt6v);
            }
        }
        
        public static string DBView_UpdateCommand {
            get {
                return ResourceManager.GetString("DBView_UpdateCommand", eD54ywBtt6v);
            }
        }
        
        public static string DBView_ValueField {
            get {
                return ResourceManager.GetString("DBView_ValueField", eD54ywBtt6v);
            }
        }
        
        public static string DdMonitor_CreateDeadLockDescription {
            get {
                return ResourceManager.GetString("DdMonitor_CreateDeadLockDescription", eD54ywBtt6v);
            }
        }
        
        public static string DdMonitor_Lock_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_Lock_Exception", eD54ywBtt6v);
            }
        }
        
        public static string DdMonitor_TryEnter_Exception {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_Exception", eD54ywBtt6v);
            }
        }
        
        public static string DdMonitor_TryEnter_ExceptionTimeout {
            get {
                return ResourceManager.GetString("DdMonitor_TryEnter_ExceptionTimeout", eD54ywBtt6v);
            }
        }
        
        public static string Deactive_TrialLicense {
            get {
                return ResourceManager.GetString("Deactive_TrialLicense", eD54ywBtt6v);
            }
        }
        
        public static string DeactiveLicense_ChooseDir {
            get {
                return ResourceManager.GetString("DeactiveLicense_ChooseDir", eD54ywBtt6v);
            }
        }
        
        public static string DeadBand {
            get {
                return ResourceManager.GetString("DeadBand", eD54ywBtt6v);
            }
        }
        
        public static string DecimalValidation_Error {
            get {
                return ResourceManager.GetString("DecimalValidation_Error", eD54ywBtt6v);
            }
        }
        
        public static string DecimalValidation_ErrorString {
            get {
                return ResourceManager.GetString("DecimalValidation_ErrorString", eD54ywBtt6v);
            }
        }
        
        public static string Delete_DLL {
            get {
                return ResourceManager.GetString("Delete_DLL", eD54ywBtt6v);
            }
        }
        
        public static string Delete_DLLWarning {
            get {
                return ResourceManager.GetString("Delete_DLLWarning", eD54ywBtt6v);
            }
        }
        
        public static string Delete_error {
            get {
                return ResourceManager.GetString("Delete_error", eD54ywBtt6v);
            }
        }
        
        public static string DeleteDTWarning {
            get {
                return ResourceManager.GetString("DeleteDTWarning", eD54ywBtt6v);
            }
        }
        
        public static string DeleteTagsGroup_Debug {
            get {
                return ResourceManager.GetString("DeleteTagsGroup_Debug", eD54ywBtt6v);
            }
        }
        
        public static string DemoDownloading {
            get {
                return ResourceManager.GetString("DemoDownloading", eD54ywBtt6v);
            }
        }
        
        public static string Description_ActionTarget {
            get {
                return ResourceManager.GetString("Description_ActionTarget", eD54ywBtt6v);
            }
        }
        
        public static string Description_ActiveAckBrush {
            get {
                return ResourceManager.GetString("Description_ActiveAckBrush", eD54ywBtt6v);
            }
        }
        
        public static string Description_ActiveUnackBrush {
            get {
                return ResourceManager.GetString("Description_ActiveUnackBrush", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmConfiguration {
            get {
                return ResourceManager.GetString("Description_AlarmConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmFalse {
            get {
                return ResourceManager.GetString("Description_AlarmFalse", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmMessage {
            get {
                return ResourceManager.GetString("Description_AlarmMessage", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmNotification {
            get {
                return ResourceManager.GetString("Description_AlarmNotification", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmPriority {
            get {
                return ResourceManager.GetString("Description_AlarmPriority", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmSettings {
            get {
                return ResourceManager.GetString("Description_AlarmSettings", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmTrue {
            get {
                return ResourceManager.GetString("Description_AlarmTrue", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlarmType {
            get {
                return ResourceManager.GetString("Description_AlarmType", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlternatedLineColor {
            get {
                return ResourceManager.GetString("Description_AlternatedLineColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_AlternatedLineStyle {
            get {
                return ResourceManager.GetString("Description_AlternatedLineStyle", eD54ywBtt6v);
            }
        }
        
        public static string Description_Angle {
            get {
                return ResourceManager.GetString("Description_Angle", eD54ywBtt6v);
            }
        }
        
        public static string Description_ApplyToAllMembers {
            get {
                return ResourceManager.GetString("Description_ApplyToAllMembers", eD54ywBtt6v);
            }
        }
        
        public static string Description_AutoScroll {
            get {
                return ResourceManager.GetString("Description_AutoScroll", eD54ywBtt6v);
            }
        }
        
        public static string Description_Background {
            get {
                return ResourceManager.GetString("Description_Background", eD54ywBtt6v);
            }
        }
        
        public static string Description_BackgroundColor {
            get {
                return ResourceManager.GetString("Description_BackgroundColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_BlockedTags {
            get {
                return ResourceManager.GetString("Description_BlockedTags", eD54ywBtt6v);
            }
        }
        
        public static string Description_BlockInDashboards {
            get {
                return ResourceManager.GetString("Description_BlockInDashboards", eD54ywBtt6v);
            }
        }
        
        public static string Description_BorderColor {
            get {
                return ResourceManager.GetString("Description_BorderColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_BorderThickness {
            get {
                return ResourceManager.GetString("Description_BorderThickness", eD54ywBtt6v);
            }
        }
        
        public static string Description_BottomThickness {
            get {
                return ResourceManager.GetString("Description_BottomThickness", eD54ywBtt6v);
            }
        }
        
        public static string Description_Browser_url {
            get {
                return ResourceManager.GetString("Description_Browser_url", eD54ywBtt6v);
            }
        }
        
        public static string Description_BtnSrcFile {
            get {
                return ResourceManager.GetString("Description_BtnSrcFile", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonAction {
            get {
                return ResourceManager.GetString("Description_ButtonAction", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonContentStyle {
            get {
                return ResourceManager.GetString("Description_ButtonContentStyle", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonCornerRadius {
            get {
                return ResourceManager.GetString("Description_ButtonCornerRadius", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonMomentaryButton {
            get {
                return ResourceManager.GetString("Description_ButtonMomentaryButton", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonToggleButton {
            get {
                return ResourceManager.GetString("Description_ButtonToggleButton", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonType {
            get {
                return ResourceManager.GetString("Description_ButtonType", eD54ywBtt6v);
            }
        }
        
        public static string Description_ButtonType1 {
            get {
                return ResourceManager.GetString("Description_ButtonType1", eD54ywBtt6v);
            }
        }
        
        public static string Description_Cache {
            get {
                return ResourceManager.GetString("Description_Cache", eD54ywBtt6v);
            }
        }
        
        public static string Description_Cache_Instances {
            get {
                return ResourceManager.GetString("Description_Cache_Instances", eD54ywBtt6v);
            }
        }
        
        public static string Description_Cache_IsEnabled {
            get {
                return ResourceManager.GetString("Description_Cache_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string Description_Cache_Options {
            get {
                return ResourceManager.GetString("Description_Cache_Options", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanCloseThisGraphic {
            get {
                return ResourceManager.GetString("Description_CanCloseThisGraphic", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanDoAction {
            get {
                return ResourceManager.GetString("Description_CanDoAction", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanDoMove {
            get {
                return ResourceManager.GetString("Description_CanDoMove", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanEdit {
            get {
                return ResourceManager.GetString("Description_CanEdit", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanEsign {
            get {
                return ResourceManager.GetString("Description_CanEsign", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanOpenThisGraphic {
            get {
                return ResourceManager.GetString("Description_CanOpenThisGraphic", eD54ywBtt6v);
            }
        }
        
        public static string Description_CanResize {
            get {
                return ResourceManager.GetString("Description_CanResize", eD54ywBtt6v);
            }
        }
        
        public static string Description_CellAutoSize {
            get {
                return ResourceManager.GetString("Description_CellAutoSize", eD54ywBtt6v);
            }
        }
        
        public static string Description_CellFont {
            get {
                return ResourceManager.GetString("Description_CellFont", eD54ywBtt6v);
            }
        }
        
        public static string Description_CellHeight {
            get {
                return ResourceManager.GetString("Description_CellHeight", eD54ywBtt6v);
            }
        }
        
        public static string Description_CellTextAlign {
            get {
                return ResourceManager.GetString("Description_CellTextAlign", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColorMode {
            get {
                return ResourceManager.GetString("Description_ColorMode", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColumnHeaderBgd {
            get {
                return ResourceManager.GetString("Description_ColumnHeaderBgd", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColumnHeaderFgd {
            get {
                return ResourceManager.GetString("Description_ColumnHeaderFgd", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColumnIndex {
            get {
                return ResourceManager.GetString("Description_ColumnIndex", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColumnName {
            get {
                return ResourceManager.GetString("Description_ColumnName", eD54ywBtt6v);
            }
        }
        
        public static string Description_ColumnWidth {
            get {
                return ResourceManager.GetString("Description_ColumnWidth", eD54ywBtt6v);
            }
        }
        
        public static string Description_Communication {
            get {
                return ResourceManager.GetString("Description_Communication", eD54ywBtt6v);
            }
        }
        
        public static string Description_CompletePath {
            get {
                return ResourceManager.GetString("Description_CompletePath", eD54ywBtt6v);
            }
        }
        
        public static string Description_ConnectionItem {
            get {
                return ResourceManager.GetString("Description_ConnectionItem", eD54ywBtt6v);
            }
        }
        
        public static string Description_ContentStyle {
            get {
                return ResourceManager.GetString("Description_ContentStyle", eD54ywBtt6v);
            }
        }
        
        public static string Description_DataGridConfig {
            get {
                return ResourceManager.GetString("Description_DataGridConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_DataSource {
            get {
                return ResourceManager.GetString("Description_DataSource", eD54ywBtt6v);
            }
        }
        
        public static string Description_DateTimePicker_SelectedValue {
            get {
                return ResourceManager.GetString("Description_DateTimePicker_SelectedValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_DeadBand {
            get {
                return ResourceManager.GetString("Description_DeadBand", eD54ywBtt6v);
            }
        }
        
        public static string Description_DepthIndex {
            get {
                return ResourceManager.GetString("Description_DepthIndex", eD54ywBtt6v);
            }
        }
        
        public static string Description_Description {
            get {
                return ResourceManager.GetString("Description_Description", eD54ywBtt6v);
            }
        }
        
        public static string Description_Deviation {
            get {
                return ResourceManager.GetString("Description_Deviation", eD54ywBtt6v);
            }
        }
        
        public static string Description_DHorizontalScroll {
            get {
                return ResourceManager.GetString("Description_DHorizontalScroll", eD54ywBtt6v);
            }
        }
        
        public static string Description_Dialog {
            get {
                return ResourceManager.GetString("Description_Dialog", eD54ywBtt6v);
            }
        }
        
        public static string Description_DisplayAngle {
            get {
                return ResourceManager.GetString("Description_DisplayAngle", eD54ywBtt6v);
            }
        }
        
        public static string Description_DocGBrushes {
            get {
                return ResourceManager.GetString("Description_DocGBrushes", eD54ywBtt6v);
            }
        }
        
        public static string Description_DocName {
            get {
                return ResourceManager.GetString("Description_DocName", eD54ywBtt6v);
            }
        }
        
        public static string Description_Draggable {
            get {
                return ResourceManager.GetString("Description_Draggable", eD54ywBtt6v);
            }
        }
        
        public static string Description_DVerticalScroll {
            get {
                return ResourceManager.GetString("Description_DVerticalScroll", eD54ywBtt6v);
            }
        }
        
        public static string Description_EnableAudio {
            get {
                return ResourceManager.GetString("Description_EnableAudio", eD54ywBtt6v);
            }
        }
        
        public static string Description_EnableCommentary {
            get {
                return ResourceManager.GetString("Description_EnableCommentary", eD54ywBtt6v);
            }
        }
        
        public static string Description_Esign {
            get {
                return ResourceManager.GetString("Description_Esign", eD54ywBtt6v);
            }
        }
        
        public static string Description_EventBrush {
            get {
                return ResourceManager.GetString("Description_EventBrush", eD54ywBtt6v);
            }
        }
        
        public static string Description_EventsFilter {
            get {
                return ResourceManager.GetString("Description_EventsFilter", eD54ywBtt6v);
            }
        }
        
        public static string Description_Expression {
            get {
                return ResourceManager.GetString("Description_Expression", eD54ywBtt6v);
            }
        }
        
        public static string Description_FillColor {
            get {
                return ResourceManager.GetString("Description_FillColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_Flip {
            get {
                return ResourceManager.GetString("Description_Flip", eD54ywBtt6v);
            }
        }
        
        public static string Description_Font {
            get {
                return ResourceManager.GetString("Description_Font", eD54ywBtt6v);
            }
        }
        
        public static string Description_Foreground {
            get {
                return ResourceManager.GetString("Description_Foreground", eD54ywBtt6v);
            }
        }
        
        public static string Description_ForegroundColor {
            get {
                return ResourceManager.GetString("Description_ForegroundColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_Format {
            get {
                return ResourceManager.GetString("Description_Format", eD54ywBtt6v);
            }
        }
        
        public static string Description_Freeze {
            get {
                return ResourceManager.GetString("Description_Freeze", eD54ywBtt6v);
            }
        }
        
        public static string Description_FullScreen {
            get {
                return ResourceManager.GetString("Description_FullScreen", eD54ywBtt6v);
            }
        }
        
        public static string Description_GAlarmGridConfig {
            get {
                return ResourceManager.GetString("Description_GAlarmGridConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_GBrushes {
            get {
                return ResourceManager.GetString("Description_GBrushes", eD54ywBtt6v);
            }
        }
        
        public static string Description_GChartConfig {
            get {
                return ResourceManager.GetString("Description_GChartConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_GifAutoPlay {
            get {
                return ResourceManager.GetString("Description_GifAutoPlay", eD54ywBtt6v);
            }
        }
        
        public static string Description_GifRepeatBehavior {
            get {
                return ResourceManager.GetString("Description_GifRepeatBehavior", eD54ywBtt6v);
            }
        }
        
        public static string Description_GMenuOrientation {
            get {
                return ResourceManager.GetString("Description_GMenuOrientation", eD54ywBtt6v);
            }
        }
        
        public static string Description_GMTVConfig {
            get {
                return ResourceManager.GetString("Description_GMTVConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_GNetConfig {
            get {
                return ResourceManager.GetString("Description_GNetConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_GroupHistAlarms {
            get {
                return ResourceManager.GetString("Description_GroupHistAlarms", eD54ywBtt6v);
            }
        }
        
        public static string Description_GTrend_Converter {
            get {
                return ResourceManager.GetString("Description_GTrend_Converter", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderBackground {
            get {
                return ResourceManager.GetString("Description_HeaderBackground", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderFont {
            get {
                return ResourceManager.GetString("Description_HeaderFont", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderForeground {
            get {
                return ResourceManager.GetString("Description_HeaderForeground", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderHeight {
            get {
                return ResourceManager.GetString("Description_HeaderHeight", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderTextAlign {
            get {
                return ResourceManager.GetString("Description_HeaderTextAlign", eD54ywBtt6v);
            }
        }
        
        public static string Description_HeaderWrapping {
            get {
                return ResourceManager.GetString("Description_HeaderWrapping", eD54ywBtt6v);
            }
        }
        
        public static string Description_Height {
            get {
                return ResourceManager.GetString("Description_Height", eD54ywBtt6v);
            }
        }
        
        public static string Description_Hi {
            get {
                return ResourceManager.GetString("Description_Hi", eD54ywBtt6v);
            }
        }
        
        public static string Description_HighlightComboBoxItem {
            get {
                return ResourceManager.GetString("Description_HighlightComboBoxItem", eD54ywBtt6v);
            }
        }
        
        public static string Description_HighlightListBoxItem {
            get {
                return ResourceManager.GetString("Description_HighlightListBoxItem", eD54ywBtt6v);
            }
        }
        
        public static string Description_HiHi {
            get {
                return ResourceManager.GetString("Description_HiHi", eD54ywBtt6v);
            }
        }
        
        public static string Description_HorizontallAlignment {
            get {
                return ResourceManager.GetString("Description_HorizontallAlignment", eD54ywBtt6v);
            }
        }
        
        public static string Description_HotKey {
            get {
                return ResourceManager.GetString("Description_HotKey", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_AckTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_AckTime", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_Group {
            get {
                return ResourceManager.GetString("Description_IAlarm_Group", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_ReturnTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_ReturnTime", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_StartTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_StartTime", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_TagDescription {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagDescription", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_TagName {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagName", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_TagValue {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_IAlarm_Type {
            get {
                return ResourceManager.GetString("Description_IAlarm_Type", eD54ywBtt6v);
            }
        }
        
        public static string Description_IncludeBackground {
            get {
                return ResourceManager.GetString("Description_IncludeBackground", eD54ywBtt6v);
            }
        }
        
        public static string Description_Index {
            get {
                return ResourceManager.GetString("Description_Index", eD54ywBtt6v);
            }
        }
        
        public static string Description_Index1 {
            get {
                return ResourceManager.GetString("Description_Index1", eD54ywBtt6v);
            }
        }
        
        public static string Description_Index2 {
            get {
                return ResourceManager.GetString("Description_Index2", eD54ywBtt6v);
            }
        }
        
        public static string Description_Index3 {
            get {
                return ResourceManager.GetString("Description_Index3", eD54ywBtt6v);
            }
        }
        
        public static string Description_InitialScreeen {
            get {
                return ResourceManager.GetString("Description_InitialScreeen", eD54ywBtt6v);
            }
        }
        
        public static string Description_InitialValue {
            get {
                return ResourceManager.GetString("Description_InitialValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_InputEnabled {
            get {
                return ResourceManager.GetString("Description_InputEnabled", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsEnabled {
            get {
                return ResourceManager.GetString("Description_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsGrouped {
            get {
                return ResourceManager.GetString("Description_IsGrouped", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsLocked {
            get {
                return ResourceManager.GetString("Description_IsLocked", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsThreeState {
            get {
                return ResourceManager.GetString("Description_IsThreeState", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsViewerTag {
            get {
                return ResourceManager.GetString("Description_IsViewerTag", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsVisible {
            get {
                return ResourceManager.GetString("Description_IsVisible", eD54ywBtt6v);
            }
        }
        
        public static string Description_IsWrapping {
            get {
                return ResourceManager.GetString("Description_IsWrapping", eD54ywBtt6v);
            }
        }
        
        public static string Description_ItemList {
            get {
                return ResourceManager.GetString("Description_ItemList", eD54ywBtt6v);
            }
        }
        
        public static string Description_IUserEvent_EventTime {
            get {
                return ResourceManager.GetString("Description_IUserEvent_EventTime", eD54ywBtt6v);
            }
        }
        
        public static string Description_Left {
            get {
                return ResourceManager.GetString("Description_Left", eD54ywBtt6v);
            }
        }
        
        public static string Description_LeftThickness {
            get {
                return ResourceManager.GetString("Description_LeftThickness", eD54ywBtt6v);
            }
        }
        
        public static string Description_LegendFormat {
            get {
                return ResourceManager.GetString("Description_LegendFormat", eD54ywBtt6v);
            }
        }
        
        public static string Description_LegendSize {
            get {
                return ResourceManager.GetString("Description_LegendSize", eD54ywBtt6v);
            }
        }
        
        public static string Description_Limit {
            get {
                return ResourceManager.GetString("Description_Limit", eD54ywBtt6v);
            }
        }
        
        public static string Description_LineColor {
            get {
                return ResourceManager.GetString("Description_LineColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_LinePosition {
            get {
                return ResourceManager.GetString("Description_LinePosition", eD54ywBtt6v);
            }
        }
        
        public static string Description_LineStyle {
            get {
                return ResourceManager.GetString("Description_LineStyle", eD54ywBtt6v);
            }
        }
        
        public static string Description_Lo {
            get {
                return ResourceManager.GetString("Description_Lo", eD54ywBtt6v);
            }
        }
        
        public static string Description_LoadDataInBackground {
            get {
                return ResourceManager.GetString("Description_LoadDataInBackground", eD54ywBtt6v);
            }
        }
        
        public static string Description_LocationValue {
            get {
                return ResourceManager.GetString("Description_LocationValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_LoLo {
            get {
                return ResourceManager.GetString("Description_LoLo", eD54ywBtt6v);
            }
        }
        
        public static string Description_Maximum {
            get {
                return ResourceManager.GetString("Description_Maximum", eD54ywBtt6v);
            }
        }
        
        public static string Description_MaxValue {
            get {
                return ResourceManager.GetString("Description_MaxValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_Member {
            get {
                return ResourceManager.GetString("Description_Member", eD54ywBtt6v);
            }
        }
        
        public static string Description_MenuConfig {
            get {
                return ResourceManager.GetString("Description_MenuConfig", eD54ywBtt6v);
            }
        }
        
        public static string Description_Message {
            get {
                return ResourceManager.GetString("Description_Message", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_AlternatedLineColor {
            get {
                return ResourceManager.GetString("Description_MG_AlternatedLineColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_Background {
            get {
                return ResourceManager.GetString("Description_MG_Background", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_ColumnWidth {
            get {
                return ResourceManager.GetString("Description_MG_ColumnWidth", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_GFont {
            get {
                return ResourceManager.GetString("Description_MG_GFont", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_InputEnable {
            get {
                return ResourceManager.GetString("Description_MG_InputEnable", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_LineColor {
            get {
                return ResourceManager.GetString("Description_MG_LineColor", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_RowHeight {
            get {
                return ResourceManager.GetString("Description_MG_RowHeight", eD54ywBtt6v);
            }
        }
        
        public static string Description_MG_ShowGridLines {
            get {
                return ResourceManager.GetString("Description_MG_ShowGridLines", eD54ywBtt6v);
            }
        }
        
        public static string Description_Minimum {
            get {
                return ResourceManager.GetString("Description_Minimum", eD54ywBtt6v);
            }
        }
        
        public static string Description_MinValue {
            get {
                return ResourceManager.GetString("Description_MinValue", eD54ywBtt6v);
            }
        }
        
        public static string Description_MomentaryButton {
            get {
                return ResourceManager.GetString("Description_MomentaryButton", eD54ywBtt6v);
            }
        }
        
        public static string Description_MouseDoubleClick {
            get {
                return ResourceManager.GetString("Description_MouseDoubleClick", eD54ywBtt6v);
            }
        }
        
        public static string Description_MouseDown {
            get {
                return ResourceManager.GetString("Description_MouseDown", eD54ywBtt6v);
            }
        }
        
        public static string Description_MouseOverBrush {
            get {
                return ResourceManager.GetString("Description_MouseOverBrush", eD54ywBtt6v);
            }
        }
    }
}
