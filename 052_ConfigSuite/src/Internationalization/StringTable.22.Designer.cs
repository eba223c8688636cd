namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string PIView_Interval_Quantity {
            get {
                return ResourceManager.GetString("PIView_Interval_Quantity", eD54ywBtt6v);
            }
        }
        
        public static string PIView_Interval_Time {
            get {
                return ResourceManager.GetString("PIView_Interval_Time", eD54ywBtt6v);
            }
        }
        
        public static string PIView_IsSync {
            get {
                return ResourceManager.GetString("PIView_IsSync", eD54ywBtt6v);
            }
        }
        
        public static string PIView_IsSync_CheckBox {
            get {
                return ResourceManager.GetString("PIView_IsSync_CheckBox", eD54ywBtt6v);
            }
        }
        
        public static string PIView_Item {
            get {
                return ResourceManager.GetString("PIView_Item", eD54ywBtt6v);
            }
        }
        
        public static string PIView_MergeType {
            get {
                return ResourceManager.GetString("PIView_MergeType", eD54ywBtt6v);
            }
        }
        
        public static string PIView_Mode {
            get {
                return ResourceManager.GetString("PIView_Mode", eD54ywBtt6v);
            }
        }
        
        public static string PIView_RemoveServer {
            get {
                return ResourceManager.GetString("PIView_RemoveServer", eD54ywBtt6v);
            }
        }
        
        public static string PIView_StartDate {
            get {
                return ResourceManager.GetString("PIView_StartDate", eD54ywBtt6v);
            }
        }
        
        public static string PIView_SummaryType {
            get {
                return ResourceManager.GetString("PIView_SummaryType", eD54ywBtt6v);
            }
        }
        
        public static string PIView_Tag {
            get {
                return ResourceManager.GetString("PIView_Tag", eD54ywBtt6v);
            }
        }
        
        public static string PIView_Type {
            get {
                return ResourceManager.GetString("PIView_Type", eD54ywBtt6v);
            }
        }
        
        public static string PLC_Integration {
            get {
                return ResourceManager.GetString("PLC_Integration", eD54ywBtt6v);
            }
        }
        
        public static string Pop_Exception {
            get {
                return ResourceManager.GetString("Pop_Exception", eD54ywBtt6v);
            }
        }
        
        public static string Position_Exception {
            get {
                return ResourceManager.GetString("Position_Exception", eD54ywBtt6v);
            }
        }
        
        public static string PreCachedGraphics {
            get {
                return ResourceManager.GetString("PreCachedGraphics", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Ending", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Screen_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Screen_Ending", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Screen_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Screen_Starting", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Starting", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Tab_Ending {
            get {
                return ResourceManager.GetString("PreCaching_Tab_Ending", eD54ywBtt6v);
            }
        }
        
        public static string PreCaching_Tab_Starting {
            get {
                return ResourceManager.GetString("PreCaching_Tab_Starting", eD54ywBtt6v);
            }
        }
        
        public static string PressBtnCancelSaveHTMLProgress {
            get {
                return ResourceManager.GetString("PressBtnCancelSaveHTMLProgress", eD54ywBtt6v);
            }
        }
        
        public static string PrivilegesNonAdmin {
            get {
                return ResourceManager.GetString("PrivilegesNonAdmin", eD54ywBtt6v);
            }
        }
        
        public static string ProfileChange_DeleteAllRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteAllRdb", eD54ywBtt6v);
            }
        }
        
        public static string ProfileChange_DeleteUserRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteUserRdb", eD54ywBtt6v);
            }
        }
        
        public static string ProfileChange_WarningMsgLbl {
            get {
                return ResourceManager.GetString("ProfileChange_WarningMsgLbl", eD54ywBtt6v);
            }
        }
        
        public static string ProfileChangeDialog_ConfirmDelAll {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_ConfirmDelAll", eD54ywBtt6v);
            }
        }
        
        public static string ProfileChangeDialog_NewProfile {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_NewProfile", eD54ywBtt6v);
            }
        }
        
        public static string ProfileError {
            get {
                return ResourceManager.GetString("ProfileError", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanCloseGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanCloseGraphics", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanDoAction {
            get {
                return ResourceManager.GetString("ProfileList_CanDoAction", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanEdit {
            get {
                return ResourceManager.GetString("ProfileList_CanEdit", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanOpenGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenGraphics", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanOpenTaskManager {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenTaskManager", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanShutdownApp {
            get {
                return ResourceManager.GetString("ProfileList_CanShutdownApp", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanStartApp {
            get {
                return ResourceManager.GetString("ProfileList_CanStartApp", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_CanSwitchTask {
            get {
                return ResourceManager.GetString("ProfileList_CanSwitchTask", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Delete_Caption {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Caption", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Delete_Text {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Text", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_DomainName {
            get {
                return ResourceManager.GetString("ProfileList_DomainName", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_ErrorMsg_DomainNotFound {
            get {
                return ResourceManager.GetString("ProfileList_ErrorMsg_DomainNotFound", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Esign {
            get {
                return ResourceManager.GetString("ProfileList_Esign", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Id {
            get {
                return ResourceManager.GetString("ProfileList_Id", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_IsReadOnly {
            get {
                return ResourceManager.GetString("ProfileList_IsReadOnly", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Name {
            get {
                return ResourceManager.GetString("ProfileList_Name", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Profile {
            get {
                return ResourceManager.GetString("ProfileList_Profile", eD54ywBtt6v);
            }
        }
        
        public static string ProfileList_Title {
            get {
                return ResourceManager.GetString("ProfileList_Title", eD54ywBtt6v);
            }
        }
        
        public static string ProgressBar_AddingTags {
            get {
                return ResourceManager.GetString("ProgressBar_AddingTags", eD54ywBtt6v);
            }
        }
        
        public static string ProgressBar_PastingTags {
            get {
                return ResourceManager.GetString("ProgressBar_PastingTags", eD54ywBtt6v);
            }
        }
        
        public static string ProgressBar_RemovingTags {
            get {
                return ResourceManager.GetString("ProgressBar_RemovingTags", eD54ywBtt6v);
            }
        }
        
        public static string ProgressBar_SavingTags {
            get {
                return ResourceManager.GetString("ProgressBar_SavingTags", eD54ywBtt6v);
            }
        }
        
        public static string Project_Migration_Backup {
            get {
                return ResourceManager.GetString("Project_Migration_Backup", eD54ywBtt6v);
            }
        }
        
        public static string Project_Migration_Backup_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Backup_Title", eD54ywBtt6v);
            }
        }
        
        public static string Project_Migration_SimpleBackup {
            get {
                return ResourceManager.GetString("Project_Migration_SimpleBackup", eD54ywBtt6v);
            }
        }
        
        public static string Project_Migration_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Title", eD54ywBtt6v);
            }
        }
        
        public static string ProjectDeleteRunTime {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime", eD54ywBtt6v);
            }
        }
        
        public static string ProjectDeleteRunTime_Caption {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime_Caption", eD54ywBtt6v);
            }
        }
        
        public static string ProjectDriver_Error {
            get {
                return ResourceManager.GetString("ProjectDriver_Error", eD54ywBtt6v);
            }
        }
        
        public static string ProjectSettings {
            get {
                return ResourceManager.GetString("ProjectSettings", eD54ywBtt6v);
            }
        }
        
        public static string Property_Alphabetical {
            get {
                return ResourceManager.GetString("Property_Alphabetical", eD54ywBtt6v);
            }
        }
        
        public static string Property_Brushes_MouseOver {
            get {
                return ResourceManager.GetString("Property_Brushes_MouseOver", eD54ywBtt6v);
            }
        }
        
        public static string Property_Categorized {
            get {
                return ResourceManager.GetString("Property_Categorized", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_AlarmSettings {
            get {
                return ResourceManager.GetString("PropertyGrid_AlarmSettings", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_AlarmsSettings_Tooltip {
            get {
                return ResourceManager.GetString("PropertyGrid_AlarmsSettings_Tooltip", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Angle {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Angle_FixedAngle {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_FixedAngle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Angle_RelativeAngle_TAG_ {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_RelativeAngle(TAG)", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Angle_RelativeTo {
            get {
                return ResourceManager.GetString("PropertyGrid_Angle_RelativeTo", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_BorderThickness {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Bottom {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Bottom", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Left {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Left", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Right {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Right", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_BorderThickness_Top {
            get {
                return ResourceManager.GetString("PropertyGrid_BorderThickness_Top", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmAcked {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmAcked", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmActivated {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmActivated", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_AlarmNormalized {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlarmNormalized", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_AlternatedLine {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_AlternatedLine", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Background {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Background", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_BackgroundPressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_BackgroundPressed", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_BackgroundPressed1 {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_BackgroundPressed1", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Border {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Border", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_ColumnHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_ColumnHeaderBackground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_ColumnHeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_ColumnHeaderForeground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_DynamicColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_DynamicColor", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_DynamicFill {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_DynamicFill", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Fill {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Fill", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Foreground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Foreground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_GradientColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_GradientColor", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_HeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_HeaderBackground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_HeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_HeaderForeground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Highlight {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Highlight", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Image {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Image", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Line {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Line", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_LineColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_LineColor", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_MouseOver {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_MouseOver", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_PlotArea {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_PlotArea", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_RowHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_RowHeaderBackground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_RowHeaderForeground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_RowHeaderForeground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_Selected {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_Selected", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedLine {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedLine", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedTabHeader {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedTabHeader", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectedTabHeaderBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectedTabHeaderBackground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_SelectionBorder {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SelectionBorder", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Brushes_SolidColor {
            get {
                return ResourceManager.GetString("PropertyGrid_Brushes_SolidColor", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Actions {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ActionsTarget {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ActionsTarget", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ScreenTagsPicker {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ScreenTagsPicker", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Actions_SelfClose {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_SelfClose", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Actions_ToggleTag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Actions_ToggleTag", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ActionType {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ActionType", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_EnableCommentary {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_EnableCommentary", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_Filters {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_Filters", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_TagConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_TagConfig", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfig_TypeFilter {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfig_TypeFilter", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfiguration {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmConfiguration_Type {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmConfiguration_Type", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AlarmsNotification {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AlarmsNotification", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_AutoScroll {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_AutoScroll", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_BlockedTags {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_BlockedTags", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_BlockInDashBoards {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_BlockInDashBoards", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_NotPressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_NotPressed", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_Pressed {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_Pressed", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonMomentary_Tag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonMomentary_Tag", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonStyle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ButtonType {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ButtonType", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CanResize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CanResize", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CellAutoSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellAutoSize", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CellsFont {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsFont", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CellsHeight {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsHeight", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CellsSpacing {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsSpacing", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CellsTextAlign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CellsTextAlign", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ChartConfiguration {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ChartConfiguration", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ChartTitle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ChartTitle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ColorMode {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColorMode", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ColumnIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnIndex", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ColumnName {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnName", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ColumnWidth {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ColumnWidth", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_ContentStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ContentStyle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_CornerRadius {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_CornerRadius", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_DataGridConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DataGridConfig", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_DataSource {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DataSource", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_DateTimePicker_SelectedValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DateTimePicker_SelectedValue", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_DepthIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_DepthIndex", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Dialog {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Dialog", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_EnableMovement {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_EnableMovement", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Esign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Esign", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Flip {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Flip", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Font {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Font", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_FullScreen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_FullScreen", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_GIFAutoPlay {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GIFAutoPlay", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_GIFRepeat_Behavior {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GIFRepeat Behavior", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_GridConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_GridConfig", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_HeaderFont {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderFont", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_HeaderHeight {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderHeight", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_HeaderTextAlign {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderTextAlign", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_HeaderWrapping {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HeaderWrapping", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_HorizontalScroll {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_HorizontalScroll", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_InitialScreen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_InitialScreen", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_InputEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_InputEnabled", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_IsEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_IsEnabled", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_IsVisible {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_IsVisible", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Items {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Items", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_KeepBackgroundSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_KeepBackgroundSize", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LegendFormat {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendFormat", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize_Height {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize_Height", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LegendSize_Width {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LegendSize_Width", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LineStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LineStyle", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_LoadDataInBackground {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_LoadDataInBackground", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_Locked {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Locked", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_MenuConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MenuConfig", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_MenuOrientation {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MenuOrientation", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_MTVConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_MTVConfig", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_NETBrowser {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_NETBrowser", eD54ywBtt6v);
            }
        }
        
        public static string PropertyGrid_Config_NumberOfColumns {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_NumberOfColumns", eD54ywBtt6v);
            }
        }
    }
}
