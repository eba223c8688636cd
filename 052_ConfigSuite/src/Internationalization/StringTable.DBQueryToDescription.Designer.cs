namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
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
        
        public static string DeleteTagsGroup_Debug {
            get {
                return ResourceManager.GetString("DeleteTagsGroup_Debug", resourceCulture);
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
        
        public static string Description_AlarmNotification {
            get {
                return ResourceManager.GetString("Description_AlarmNotification", resourceCulture);
            }
        }
        
        public static string Description_AlarmPriority {
            get {
                return ResourceManager.GetString("Description_AlarmPriority", resourceCulture);
            }
        }
        
        public static string Description_AlarmSettings {
            get {
                return ResourceManager.GetString("Description_AlarmSettings", resourceCulture);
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
        
        public static string Description_AutoScroll {
            get {
                return ResourceManager.GetString("Description_AutoScroll", resourceCulture);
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
        
        public static string Description_BlockedTags {
            get {
                return ResourceManager.GetString("Description_BlockedTags", resourceCulture);
            }
        }
        
        public static string Description_BlockInDashboards {
            get {
                return ResourceManager.GetString("Description_BlockInDashboards", resourceCulture);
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
        
        public static string Description_Browser_url {
            get {
                return ResourceManager.GetString("Description_Browser_url", resourceCulture);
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
        
        public static string Description_ButtonMomentaryButton {
            get {
                return ResourceManager.GetString("Description_ButtonMomentaryButton", resourceCulture);
            }
        }
        
        public static string Description_ButtonToggleButton {
            get {
                return ResourceManager.GetString("Description_ButtonToggleButton", resourceCulture);
            }
        }
        
        public static string Description_ButtonType {
            get {
                return ResourceManager.GetString("Description_ButtonType", resourceCulture);
            }
        }
        
        public static string Description_ButtonType1 {
            get {
                return ResourceManager.GetString("Description_ButtonType1", resourceCulture);
            }
        }
        
        public static string Description_Cache {
            get {
                return ResourceManager.GetString("Description_Cache", resourceCulture);
            }
        }
        
        public static string Description_Cache_Instances {
            get {
                return ResourceManager.GetString("Description_Cache_Instances", resourceCulture);
            }
        }
        
        public static string Description_Cache_IsEnabled {
            get {
                return ResourceManager.GetString("Description_Cache_IsEnabled", resourceCulture);
            }
        }
        
        public static string Description_Cache_Options {
            get {
                return ResourceManager.GetString("Description_Cache_Options", resourceCulture);
            }
        }
        
        public static string Description_CanCloseThisGraphic {
            get {
                return ResourceManager.GetString("Description_CanCloseThisGraphic", resourceCulture);
            }
        }
        
        public static string Description_CanDoAction {
            get {
                return ResourceManager.GetString("Description_CanDoAction", resourceCulture);
            }
        }
        
        public static string Description_CanDoMove {
            get {
                return ResourceManager.GetString("Description_CanDoMove", resourceCulture);
            }
        }
        
        public static string Description_CanEdit {
            get {
                return ResourceManager.GetString("Description_CanEdit", resourceCulture);
            }
        }
        
        public static string Description_CanEsign {
            get {
                return ResourceManager.GetString("Description_CanEsign", resourceCulture);
            }
        }
        
        public static string Description_CanOpenThisGraphic {
            get {
                return ResourceManager.GetString("Description_CanOpenThisGraphic", resourceCulture);
            }
        }
        
        public static string Description_CanResize {
            get {
                return ResourceManager.GetString("Description_CanResize", resourceCulture);
            }
        }
        
        public static string Description_CellAutoSize {
            get {
                return ResourceManager.GetString("Description_CellAutoSize", resourceCulture);
            }
        }
        
        public static string Description_CellFont {
            get {
                return ResourceManager.GetString("Description_CellFont", resourceCulture);
            }
        }
        
        public static string Description_CellHeight {
            get {
                return ResourceManager.GetString("Description_CellHeight", resourceCulture);
            }
        }
        
        public static string Description_CellTextAlign {
            get {
                return ResourceManager.GetString("Description_CellTextAlign", resourceCulture);
            }
        }
        
        public static string Description_ColorMode {
            get {
                return ResourceManager.GetString("Description_ColorMode", resourceCulture);
            }
        }
        
        public static string Description_ColumnHeaderBgd {
            get {
                return ResourceManager.GetString("Description_ColumnHeaderBgd", resourceCulture);
            }
        }
        
        public static string Description_ColumnHeaderFgd {
            get {
                return ResourceManager.GetString("Description_ColumnHeaderFgd", resourceCulture);
            }
        }
        
        public static string Description_ColumnIndex {
            get {
                return ResourceManager.GetString("Description_ColumnIndex", resourceCulture);
            }
        }
        
        public static string Description_ColumnName {
            get {
                return ResourceManager.GetString("Description_ColumnName", resourceCulture);
            }
        }
        
        public static string Description_ColumnWidth {
            get {
                return ResourceManager.GetString("Description_ColumnWidth", resourceCulture);
            }
        }
        
        public static string Description_Communication {
            get {
                return ResourceManager.GetString("Description_Communication", resourceCulture);
            }
        }
        
        public static string Description_CompletePath {
            get {
                return ResourceManager.GetString("Description_CompletePath", resourceCulture);
            }
        }
        
        public static string Description_ConnectionItem {
            get {
                return ResourceManager.GetString("Description_ConnectionItem", resourceCulture);
            }
        }
        
        public static string Description_ContentStyle {
            get {
                return ResourceManager.GetString("Description_ContentStyle", resourceCulture);
            }
        }
        
        public static string Description_DataGridConfig {
            get {
                return ResourceManager.GetString("Description_DataGridConfig", resourceCulture);
            }
        }
        
        public static string Description_DataSource {
            get {
                return ResourceManager.GetString("Description_DataSource", resourceCulture);
            }
        }
        
        public static string Description_DateTimePicker_SelectedValue {
            get {
                return ResourceManager.GetString("Description_DateTimePicker_SelectedValue", resourceCulture);
            }
        }
        
        public static string Description_DeadBand {
            get {
                return ResourceManager.GetString("Description_DeadBand", resourceCulture);
            }
        }
        
        public static string Description_DepthIndex {
            get {
                return ResourceManager.GetString("Description_DepthIndex", resourceCulture);
            }
        }
        
        public static string Description_Description {
            get {
                return ResourceManager.GetString("Description_Description", resourceCulture);
            }
        }
        
        public static string Description_Deviation {
            get {
                return ResourceManager.GetString("Description_Deviation", resourceCulture);
            }
        }
        
        public static string Description_DHorizontalScroll {
            get {
                return ResourceManager.GetString("Description_DHorizontalScroll", resourceCulture);
            }
        }
        
        public static string Description_Dialog {
            get {
                return ResourceManager.GetString("Description_Dialog", resourceCulture);
            }
        }
        
        public static string Description_DisplayAngle {
            get {
                return ResourceManager.GetString("Description_DisplayAngle", resourceCulture);
            }
        }
        
        public static string Description_DocGBrushes {
            get {
                return ResourceManager.GetString("Description_DocGBrushes", resourceCulture);
            }
        }
        
        public static string Description_DocName {
            get {
                return ResourceManager.GetString("Description_DocName", resourceCulture);
            }
        }
        
        public static string Description_Draggable {
            get {
                return ResourceManager.GetString("Description_Draggable", resourceCulture);
            }
        }
        
        public static string Description_DVerticalScroll {
            get {
                return ResourceManager.GetString("Description_DVerticalScroll", resourceCulture);
            }
        }
        
        public static string Description_EnableAudio {
            get {
                return ResourceManager.GetString("Description_EnableAudio", resourceCulture);
            }
        }
        
        public static string Description_EnableCommentary {
            get {
                return ResourceManager.GetString("Description_EnableCommentary", resourceCulture);
            }
        }
        
        public static string Description_Esign {
            get {
                return ResourceManager.GetString("Description_Esign", resourceCulture);
            }
        }
        
        public static string Description_EventBrush {
            get {
                return ResourceManager.GetString("Description_EventBrush", resourceCulture);
            }
        }
        
        public static string Description_EventsFilter {
            get {
                return ResourceManager.GetString("Description_EventsFilter", resourceCulture);
            }
        }
        
        public static string Description_Expression {
            get {
                return ResourceManager.GetString("Description_Expression", resourceCulture);
            }
        }
        
        public static string Description_FillColor {
            get {
                return ResourceManager.GetString("Description_FillColor", resourceCulture);
            }
        }
        
        public static string Description_Flip {
            get {
                return ResourceManager.GetString("Description_Flip", resourceCulture);
            }
        }
        
        public static string Description_Font {
            get {
                return ResourceManager.GetString("Description_Font", resourceCulture);
            }
        }
        
        public static string Description_Foreground {
            get {
                return ResourceManager.GetString("Description_Foreground", resourceCulture);
            }
        }
        
        public static string Description_ForegroundColor {
            get {
                return ResourceManager.GetString("Description_ForegroundColor", resourceCulture);
            }
        }
        
        public static string Description_Format {
            get {
                return ResourceManager.GetString("Description_Format", resourceCulture);
            }
        }
        
        public static string Description_Freeze {
            get {
                return ResourceManager.GetString("Description_Freeze", resourceCulture);
            }
        }
        
        public static string Description_FullScreen {
            get {
                return ResourceManager.GetString("Description_FullScreen", resourceCulture);
            }
        }
        
        public static string Description_GAlarmGridConfig {
            get {
                return ResourceManager.GetString("Description_GAlarmGridConfig", resourceCulture);
            }
        }
        
        public static string Description_GBrushes {
            get {
                return ResourceManager.GetString("Description_GBrushes", resourceCulture);
            }
        }
        
        public static string Description_GChartConfig {
            get {
                return ResourceManager.GetString("Description_GChartConfig", resourceCulture);
            }
        }
        
        public static string Description_GifAutoPlay {
            get {
                return ResourceManager.GetString("Description_GifAutoPlay", resourceCulture);
            }
        }
        
        public static string Description_GifRepeatBehavior {
            get {
                return ResourceManager.GetString("Description_GifRepeatBehavior", resourceCulture);
            }
        }
        
        public static string Description_GMenuOrientation {
            get {
                return ResourceManager.GetString("Description_GMenuOrientation", resourceCulture);
            }
        }
        
        public static string Description_GMTVConfig {
            get {
                return ResourceManager.GetString("Description_GMTVConfig", resourceCulture);
            }
        }
        
        public static string Description_GNetConfig {
            get {
                return ResourceManager.GetString("Description_GNetConfig", resourceCulture);
            }
        }
        
        public static string Description_GroupHistAlarms {
            get {
                return ResourceManager.GetString("Description_GroupHistAlarms", resourceCulture);
            }
        }
        
        public static string Description_GTrend_Converter {
            get {
                return ResourceManager.GetString("Description_GTrend_Converter", resourceCulture);
            }
        }
        
        public static string Description_HeaderBackground {
            get {
                return ResourceManager.GetString("Description_HeaderBackground", resourceCulture);
            }
        }
        
        public static string Description_HeaderFont {
            get {
                return ResourceManager.GetString("Description_HeaderFont", resourceCulture);
            }
        }
        
        public static string Description_HeaderForeground {
            get {
                return ResourceManager.GetString("Description_HeaderForeground", resourceCulture);
            }
        }
        
        public static string Description_HeaderHeight {
            get {
                return ResourceManager.GetString("Description_HeaderHeight", resourceCulture);
            }
        }
        
        public static string Description_HeaderTextAlign {
            get {
                return ResourceManager.GetString("Description_HeaderTextAlign", resourceCulture);
            }
        }
        
        public static string Description_HeaderWrapping {
            get {
                return ResourceManager.GetString("Description_HeaderWrapping", resourceCulture);
            }
        }
        
        public static string Description_Height {
            get {
                return ResourceManager.GetString("Description_Height", resourceCulture);
            }
        }
        
        public static string Description_Hi {
            get {
                return ResourceManager.GetString("Description_Hi", resourceCulture);
            }
        }
        
        public static string Description_HighlightComboBoxItem {
            get {
                return ResourceManager.GetString("Description_HighlightComboBoxItem", resourceCulture);
            }
        }
        
        public static string Description_HighlightListBoxItem {
            get {
                return ResourceManager.GetString("Description_HighlightListBoxItem", resourceCulture);
            }
        }
        
        public static string Description_HiHi {
            get {
                return ResourceManager.GetString("Description_HiHi", resourceCulture);
            }
        }
        
        public static string Description_HorizontallAlignment {
            get {
                return ResourceManager.GetString("Description_HorizontallAlignment", resourceCulture);
            }
        }
        
        public static string Description_HotKey {
            get {
                return ResourceManager.GetString("Description_HotKey", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_AckTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_AckTime", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_Group {
            get {
                return ResourceManager.GetString("Description_IAlarm_Group", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_ReturnTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_ReturnTime", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_StartTime {
            get {
                return ResourceManager.GetString("Description_IAlarm_StartTime", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_TagDescription {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagDescription", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_TagName {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagName", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_TagValue {
            get {
                return ResourceManager.GetString("Description_IAlarm_TagValue", resourceCulture);
            }
        }
        
        public static string Description_IAlarm_Type {
            get {
                return ResourceManager.GetString("Description_IAlarm_Type", resourceCulture);
            }
        }
        
        public static string Description_IncludeBackground {
            get {
                return ResourceManager.GetString("Description_IncludeBackground", resourceCulture);
            }
        }
        
        public static string Description_Index {
            get {
                return ResourceManager.GetString("Description_Index", resourceCulture);
            }
        }
        
        public static string Description_Index1 {
            get {
                return ResourceManager.GetString("Description_Index1", resourceCulture);
            }
        }
        
        public static string Description_Index2 {
            get {
                return ResourceManager.GetString("Description_Index2", resourceCulture);
            }
        }
        
        public static string Description_Index3 {
            get {
                return ResourceManager.GetString("Description_Index3", resourceCulture);
            }
        }
        
        public static string Description_InitialScreeen {
            get {
                return ResourceManager.GetString("Description_InitialScreeen", resourceCulture);
            }
        }
        
        public static string Description_InitialValue {
            get {
                return ResourceManager.GetString("Description_InitialValue", resourceCulture);
            }
        }
        
        public static string Description_InputEnabled {
            get {
                return ResourceManager.GetString("Description_InputEnabled", resourceCulture);
            }
        }
        
        public static string Description_IsEnabled {
            get {
                return ResourceManager.GetString("Description_IsEnabled", resourceCulture);
            }
        }
        
        public static string Description_IsGrouped {
            get {
                return ResourceManager.GetString("Description_IsGrouped", resourceCulture);
            }
        }
        
        public static string Description_IsLocked {
            get {
                return ResourceManager.GetString("Description_IsLocked", resourceCulture);
            }
        }
        
        public static string Description_IsThreeState {
            get {
                return ResourceManager.GetString("Description_IsThreeState", resourceCulture);
            }
        }
        
        public static string Description_IsViewerTag {
            get {
                return ResourceManager.GetString("Description_IsViewerTag", resourceCulture);
            }
        }
        
        public static string Description_IsVisible {
            get {
                return ResourceManager.GetString("Description_IsVisible", resourceCulture);
            }
        }
        
        public static string Description_IsWrapping {
            get {
                return ResourceManager.GetString("Description_IsWrapping", resourceCulture);
            }
        }
        
        public static string Description_ItemList {
            get {
                return ResourceManager.GetString("Description_ItemList", resourceCulture);
            }
        }
        
        public static string Description_IUserEvent_EventTime {
            get {
                return ResourceManager.GetString("Description_IUserEvent_EventTime", resourceCulture);
            }
        }
        
        public static string Description_Left {
            get {
                return ResourceManager.GetString("Description_Left", resourceCulture);
            }
        }
        
        public static string Description_LeftThickness {
            get {
                return ResourceManager.GetString("Description_LeftThickness", resourceCulture);
            }
        }
        
        public static string Description_LegendFormat {
            get {
                return ResourceManager.GetString("Description_LegendFormat", resourceCulture);
            }
        }
        
        public static string Description_LegendSize {
            get {
                return ResourceManager.GetString("Description_LegendSize", resourceCulture);
            }
        }
        
        public static string Description_Limit {
            get {
                return ResourceManager.GetString("Description_Limit", resourceCulture);
            }
        }
        
        public static string Description_LineColor {
            get {
                return ResourceManager.GetString("Description_LineColor", resourceCulture);
            }
        }
        
        public static string Description_LinePosition {
            get {
                return ResourceManager.GetString("Description_LinePosition", resourceCulture);
            }
        }
        
        public static string Description_LineStyle {
            get {
                return ResourceManager.GetString("Description_LineStyle", resourceCulture);
            }
        }
        
        public static string Description_Lo {
            get {
                return ResourceManager.GetString("Description_Lo", resourceCulture);
            }
        }
        
        public static string Description_LoadDataInBackground {
            get {
                return ResourceManager.GetString("Description_LoadDataInBackground", resourceCulture);
            }
        }
        
        public static string Description_LocationValue {
            get {
                return ResourceManager.GetString("Description_LocationValue", resourceCulture);
            }
        }
        
        public static string Description_LoLo {
            get {
                return ResourceManager.GetString("Description_LoLo", resourceCulture);
            }
        }
        
        public static string Description_Maximum {
            get {
                return ResourceManager.GetString("Description_Maximum", resourceCulture);
            }
        }
        
        public static string Description_MaxValue {
            get {
                return ResourceManager.GetString("Description_MaxValue", resourceCulture);
            }
        }
        
        public static string Description_Member {
            get {
                return ResourceManager.GetString("Description_Member", resourceCulture);
            }
        }
        
        public static string Description_MenuConfig {
            get {
                return ResourceManager.GetString("Description_MenuConfig", resourceCulture);
            }
        }
        
        public static string Description_Message {
            get {
                return ResourceManager.GetString("Description_Message", resourceCulture);
            }
        }
        
        public static string Description_MG_AlternatedLineColor {
            get {
                return ResourceManager.GetString("Description_MG_AlternatedLineColor", resourceCulture);
            }
        }
        
        public static string Description_MG_Background {
            get {
                return ResourceManager.GetString("Description_MG_Background", resourceCulture);
            }
        }
        
        public static string Description_MG_ColumnWidth {
            get {
                return ResourceManager.GetString("Description_MG_ColumnWidth", resourceCulture);
            }
        }
        
        public static string Description_MG_GFont {
            get {
                return ResourceManager.GetString("Description_MG_GFont", resourceCulture);
            }
        }
        
        public static string Description_MG_InputEnable {
            get {
                return ResourceManager.GetString("Description_MG_InputEnable", resourceCulture);
            }
        }
        
        public static string Description_MG_LineColor {
            get {
                return ResourceManager.GetString("Description_MG_LineColor", resourceCulture);
            }
        }
        
        public static string Description_MG_RowHeight {
            get {
                return ResourceManager.GetString("Description_MG_RowHeight", resourceCulture);
            }
        }
        
        public static string Description_MG_ShowGridLines {
            get {
                return ResourceManager.GetString("Description_MG_ShowGridLines", resourceCulture);
            }
        }
        
        public static string Description_Minimum {
            get {
                return ResourceManager.GetString("Description_Minimum", resourceCulture);
            }
        }
        
        public static string Description_MinValue {
            get {
                return ResourceManager.GetString("Description_MinValue", resourceCulture);
            }
        }
        
        public static string Description_MomentaryButton {
            get {
                return ResourceManager.GetString("Description_MomentaryButton", resourceCulture);
            }
        }
        
        public static string Description_MouseDoubleClick {
            get {
                return ResourceManager.GetString("Description_MouseDoubleClick", resourceCulture);
            }
        }
        
        public static string Description_MouseDown {
            get {
                return ResourceManager.GetString("Description_MouseDown", resourceCulture);
            }
        }
        
        public static string Description_MouseOverBrush {
            get {
                return ResourceManager.GetString("Description_MouseOverBrush", resourceCulture);
            }
        }
    }
}
