namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string PIView_Interval_Quantity {
            get {
                return ResourceManager.GetString("PIView_Interval_Quantity", resourceCulture);
            }
        }
        
        public static string PIView_Interval_Time {
            get {
                return ResourceManager.GetString("PIView_Interval_Time", resourceCulture);
            }
        }
        
        public static string PIView_IsSync {
            get {
                return ResourceManager.GetString("PIView_IsSync", resourceCulture);
            }
        }
        
        public static string PIView_IsSync_CheckBox {
            get {
                return ResourceManager.GetString("PIView_IsSync_CheckBox", resourceCulture);
            }
        }
        
        public static string PIView_Item {
            get {
                return ResourceManager.GetString("PIView_Item", resourceCulture);
            }
        }
        
        public static string PIView_MergeType {
            get {
                return ResourceManager.GetString("PIView_MergeType", resourceCulture);
            }
        }
        
        public static string PIView_Mode {
            get {
                return ResourceManager.GetString("PIView_Mode", resourceCulture);
            }
        }
        
        public static string PIView_RemoveServer {
            get {
                return ResourceManager.GetString("PIView_RemoveServer", resourceCulture);
            }
        }
        
        public static string PIView_StartDate {
            get {
                return ResourceManager.GetString("PIView_StartDate", resourceCulture);
            }
        }
        
        public static string PIView_SummaryType {
            get {
                return ResourceManager.GetString("PIView_SummaryType", resourceCulture);
            }
        }
        
        public static string PIView_Tag {
            get {
                return ResourceManager.GetString("PIView_Tag", resourceCulture);
            }
        }
        
        public static string PIView_Type {
            get {
                return ResourceManager.GetString("PIView_Type", resourceCulture);
            }
        }
        
        public static string PLC_Integration {
            get {
                return ResourceManager.GetString("PLC_Integration", resourceCulture);
            }
        }
        
        public static string Pop_Exception {
            get {
                return ResourceManager.GetString("Pop_Exception", resourceCulture);
            }
        }
        
        public static string Position_Exception {
            get {
                return ResourceManager.GetString("Position_Exception", resourceCulture);
            }
        }
        
        public static string PreCachedGraphics {
            get {
                return ResourceManager.GetString("PreCachedGraphics", resourceCulture);
            }
        }
        
        public static string PreCaching_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Ending", resourceCulture);
            }
        }
        
        public static string PreCaching_Screen_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Screen_Ending", resourceCulture);
            }
        }
        
        public static string PreCaching_Screen_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Screen_Starting", resourceCulture);
            }
        }
        
        public static string PreCaching_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Starting", resourceCulture);
            }
        }
        
        public static string PreCaching_Tab_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Tab_Ending", resourceCulture);
            }
        }
        
        public static string PreCaching_Tab_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Tab_Starting", resourceCulture);
            }
        }
        
        public static string PressBtnCancelSaveHTMLProgress {
            get {
                return ResourceManager.GetString("PressBtnCancelSaveHTMLProgress", resourceCulture);
            }
        }
        
        public static string PrivilegesNonAdmin {
            get {
                return ResourceManager.GetString("PrivilegesNonAdmin", resourceCulture);
            }
        }
        
        public static string ProfileChange_DeleteAllRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteAllRdb", resourceCulture);
            }
        }
        
        public static string ProfileChange_DeleteUserRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteUserRdb", resourceCulture);
            }
        }
        
        public static string ProfileChange_WarningMsgLbl {
            get {
                return ResourceManager.GetString("ProfileChange_WarningMsgLbl", resourceCulture);
            }
        }
        
        public static string ProfileChangeDialog_ConfirmDelAll {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_ConfirmDelAll", resourceCulture);
            }
        }
        
        public static string ProfileChangeDialog_NewProfile {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_NewProfile", resourceCulture);
            }
        }
        
        public static string ProfileError {
            get {
                return ResourceManager.GetString("ProfileError", resourceCulture);
            }
        }
        
        public static string ProfileList_CanCloseGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanCloseGraphics", resourceCulture);
            }
        }
        
        public static string ProfileList_CanDoAction {
            get {
                return ResourceManager.GetString("ProfileList_CanDoAction", resourceCulture);
            }
        }
        
        public static string ProfileList_CanEdit {
            get {
                return ResourceManager.GetString("ProfileList_CanEdit", resourceCulture);
            }
        }
        
        public static string ProfileList_CanOpenGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenGraphics", resourceCulture);
            }
        }
        
        public static string ProfileList_CanOpenTaskManager {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenTaskManager", resourceCulture);
            }
        }
        
        public static string ProfileList_CanShutdownApp {
            get {
                return ResourceManager.GetString("ProfileList_CanShutdownApp", resourceCulture);
            }
        }
        
        public static string ProfileList_CanStartApp {
            get {
                return ResourceManager.GetString("ProfileList_CanStartApp", resourceCulture);
            }
        }
        
        public static string ProfileList_CanSwitchTask {
            get {
                return ResourceManager.GetString("ProfileList_CanSwitchTask", resourceCulture);
            }
        }
        
        public static string ProfileList_Delete_Caption {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Caption", resourceCulture);
            }
        }
        
        public static string ProfileList_Delete_Text {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Text", resourceCulture);
            }
        }
        
        public static string ProfileList_DomainName {
            get {
                return ResourceManager.GetString("ProfileList_DomainName", resourceCulture);
            }
        }
        
        public static string ProfileList_ErrorMsg_DomainNotFound {
            get {
                return ResourceManager.GetString("ProfileList_ErrorMsg_DomainNotFound", resourceCulture);
            }
        }
        
        public static string ProfileList_Esign {
            get {
                return ResourceManager.GetString("ProfileList_Esign", resourceCulture);
            }
        }
        
        public static string ProfileList_Id {
            get {
                return ResourceManager.GetString("ProfileList_Id", resourceCulture);
            }
        }
        
        public static string ProfileList_IsReadOnly {
            get {
                return ResourceManager.GetString("ProfileList_IsReadOnly", resourceCulture);
            }
        }
        
        public static string ProfileList_Name {
            get {
                return ResourceManager.GetString("ProfileList_Name", resourceCulture);
            }
        }
        
        public static string ProfileList_Profile {
            get {
                return ResourceManager.GetString("ProfileList_Profile", resourceCulture);
            }
        }
        
        public static string ProfileList_Title {
            get {
                return ResourceManager.GetString("ProfileList_Title", resourceCulture);
            }
        }
        
        public static string ProgressBar_AddingTags {
            get {
                return ResourceManager.GetString("ProgressBar_AddingTags", resourceCulture);
            }
        }
        
        public static string ProgressBar_PastingTags {
            get {
                return ResourceManager.GetString("ProgressBar_PastingTags", resourceCulture);
            }
        }
        
        public static string ProgressBar_RemovingTags {
            get {
                return ResourceManager.GetString("ProgressBar_RemovingTags", resourceCulture);
            }
        }
        
        public static string ProgressBar_SavingTags {
            get {
                return ResourceManager.GetString("ProgressBar_SavingTags", resourceCulture);
            }
        }
        
        public static string Project_Migration_Backup {
            get {
                return ResourceManager.GetString("Project_Migration_Backup", resourceCulture);
            }
        }
        
        public static string Project_Migration_Backup_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Backup_Title", resourceCulture);
            }
        }
        
        public static string Project_Migration_SimpleBackup {
            get {
                return ResourceManager.GetString("Project_Migration_SimpleBackup", resourceCulture);
            }
        }
        
        public static string Project_Migration_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Title", resourceCulture);
            }
        }
        
        public static string ProjectDeleteRunTime {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime", resourceCulture);
            }
        }
        
        public static string ProjectDeleteRunTime_Caption {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime_Caption", resourceCulture);
            }
        }
        
        public static string ProjectDriver_Error {
            get {
                return ResourceManager.GetString("ProjectDriver_Error", resourceCulture);
            }
        }
        
        public static string ProjectSettings {
            get {
                return ResourceManager.GetString("ProjectSettings", resourceCulture);
            }
        }
        
        public static string Property_Alphabetical {
            get {
                return ResourceManager.GetString("Property_Alphabetical", resourceCulture);
            }
        }
        
        public static string Property_Brushes_MouseOver {
            get {
                return ResourceManager.GetString("Property_Brushes_MouseOver", resourceCulture);
            }
        }
        
        public static string Property_Categorized {
            get {
                return ResourceManager.GetString("Property_Categorized", resourceCulture);
            }
        }
        
        public static string PropertyGrid_AlarmSettings {
            get {
                return ResourceManager.GetString("PropertyGrid_AlarmSettings", resourceCulture);
            }
        }
        
        public static string PropertyGrid_AlarmsSettings_Tooltip {
            get {
                return ResourceManager.GetString("PropertyGrid_AlarmsSettings_Tooltip", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Angle {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Angle_FixedAngle {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_FixedAngle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Angle_RelativeAngle_TAG_ {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_RelativeAngle(TAG)", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Angle_RelativeTo {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_RelativeTo", resourceCulture);
            }
        }
        
        public static string PropertyGrid_BorderThickness {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness", resourceCulture);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Bottom {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Bottom", resourceCulture);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Left {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Left", resourceCulture);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Right {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Right", resourceCulture);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Top {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Top", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmAcked {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmAcked", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmActivated {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmActivated", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmNormalized {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmNormalized", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_AlternatedLine {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlternatedLine", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Background {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Background", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_BackgroundPressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_BackgroundPressed", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_BackgroundPressed1 {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_BackgroundPressed1", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Border {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Border", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_ColumnHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_ColumnHeaderBackground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_ColumnHeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_ColumnHeaderForeground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_DynamicColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_DynamicColor", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_DynamicFill {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_DynamicFill", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Fill {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Fill", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Foreground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Foreground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_GradientColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_GradientColor", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_HeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_HeaderBackground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_HeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_HeaderForeground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Highlight {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Highlight", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Image {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Image", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Line {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Line", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_LineColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_LineColor", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_MouseOver {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_MouseOver", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_PlotArea {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_PlotArea", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_RowHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_RowHeaderBackground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_RowHeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_RowHeaderForeground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_Selected {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Selected", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedLine {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedLine", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedTabHeader {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedTabHeader", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedTabHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedTabHeaderBackground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectionBorder {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectionBorder", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Brushes_SolidColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SolidColor", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Actions {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ActionsTarget {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ActionsTarget", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ScreenTagsPicker {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ScreenTagsPicker", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Actions_SelfClose {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_SelfClose", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ToggleTag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ToggleTag", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ActionType {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ActionType", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_EnableCommentary {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_EnableCommentary", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_Filters {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_Filters", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_TagConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_TagConfig", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_TypeFilter {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_TypeFilter", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfiguration {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfiguration", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfiguration_Type {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfiguration_Type", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AlarmsNotification {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmsNotification", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_AutoScroll {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AutoScroll", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_BlockedTags {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_BlockedTags", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_BlockInDashBoards {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_BlockInDashBoards", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_NotPressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_NotPressed", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_Pressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_Pressed", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_Tag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_Tag", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonStyle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ButtonType {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonType", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CanResize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CanResize", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CellAutoSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellAutoSize", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CellsFont {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsFont", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CellsHeight {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsHeight", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CellsSpacing {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsSpacing", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CellsTextAlign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsTextAlign", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ChartConfiguration {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ChartConfiguration", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ChartTitle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ChartTitle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ColorMode {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColorMode", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ColumnIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnIndex", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ColumnName {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnName", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ColumnWidth {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnWidth", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_ContentStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ContentStyle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_CornerRadius {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CornerRadius", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_DataGridConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DataGridConfig", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_DataSource {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DataSource", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_DateTimePicker_SelectedValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DateTimePicker_SelectedValue", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_DepthIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DepthIndex", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Dialog {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Dialog", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_EnableMovement {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_EnableMovement", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Esign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Esign", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Flip {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Flip", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Font {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Font", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_FullScreen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_FullScreen", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_GIFAutoPlay {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GIFAutoPlay", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_GIFRepeat_Behavior {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GIFRepeat Behavior", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_GridConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GridConfig", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_HeaderFont {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderFont", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_HeaderHeight {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderHeight", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_HeaderTextAlign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderTextAlign", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_HeaderWrapping {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderWrapping", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_HorizontalScroll {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HorizontalScroll", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_InitialScreen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_InitialScreen", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_InputEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_InputEnabled", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_IsEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_IsEnabled", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_IsVisible {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_IsVisible", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Items {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Items", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_KeepBackgroundSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_KeepBackgroundSize", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LegendFormat {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendFormat", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize_Height {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize_Height", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize_Width {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize_Width", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LineStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LineStyle", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_LoadDataInBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LoadDataInBackground", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_Locked {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Locked", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_MenuConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MenuConfig", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_MenuOrientation {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MenuOrientation", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_MTVConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MTVConfig", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_NETBrowser {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_NETBrowser", resourceCulture);
            }
        }
        
        public static string PropertyGrid_Config_NumberOfColumns {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_NumberOfColumns", resourceCulture);
            }
        }
    }
}
