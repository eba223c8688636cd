namespace ConfigSuite.Internationalization;


public partial class StringTable_pt_BR {

    public static string Trend_Edit_SameName {
        get {
            return ResourceManager.GetString("Trend_Edit_SameName", resourceCulture);
        }
    }

    public static string Trend_Error_Parse_EndDate {
        get {
            return ResourceManager.GetString("Trend_Error_Parse_EndDate", resourceCulture);
        }
    }

    public static string Trend_Error_Parse_InitialDate {
        get {
            return ResourceManager.GetString("Trend_Error_Parse_InitialDate", resourceCulture);
        }
    }

    public static string Trend_InvalidParameter {
        get {
            return ResourceManager.GetString("Trend_InvalidParameter", resourceCulture);
        }
    }

    public static string Trend_InvalidParameterCreate {
        get {
            return ResourceManager.GetString("Trend_InvalidParameterCreate", resourceCulture);
        }
    }

    public static string Trend_LineStyleParameter {
        get {
            return ResourceManager.GetString("Trend_LineStyleParameter", resourceCulture);
        }
    }

    public static string Trend_MarkerParameter {
        get {
            return ResourceManager.GetString("Trend_MarkerParameter", resourceCulture);
        }
    }

    public static string Trend_Menu_AddPen {
        get {
            return ResourceManager.GetString("Trend_Menu_AddPen", resourceCulture);
        }
    }

    public static string Trend_Menu_BackgroundColor {
        get {
            return ResourceManager.GetString("Trend_Menu_BackgroundColor", resourceCulture);
        }
    }

    public static string Trend_Menu_CursorColor {
        get {
            return ResourceManager.GetString("Trend_Menu_CursorColor", resourceCulture);
        }
    }

    public static string Trend_Menu_MultipleScales {
        get {
            return ResourceManager.GetString("Trend_Menu_MultipleScales", resourceCulture);
        }
    }

    public static string Trend_Menu_Pause {
        get {
            return ResourceManager.GetString("Trend_Menu_Pause", resourceCulture);
        }
    }

    public static string Trend_Menu_Play {
        get {
            return ResourceManager.GetString("Trend_Menu_Play", resourceCulture);
        }
    }

    public static string Trend_PenColorParameter {
        get {
            return ResourceManager.GetString("Trend_PenColorParameter", resourceCulture);
        }
    }

    public static string Trend_PensGrid {
        get {
            return ResourceManager.GetString("Trend_PensGrid", resourceCulture);
        }
    }

    public static string Trend_ShowAddPen {
        get {
            return ResourceManager.GetString("Trend_ShowAddPen", resourceCulture);
        }
    }

    public static string Trend_ShowAdjustScale {
        get {
            return ResourceManager.GetString("Trend_ShowAdjustScale", resourceCulture);
        }
    }

    public static string Trend_ShowCursorColor {
        get {
            return ResourceManager.GetString("Trend_ShowCursorColor", resourceCulture);
        }
    }

    public static string Trend_ShowCursorValue {
        get {
            return ResourceManager.GetString("Trend_ShowCursorValue", resourceCulture);
        }
    }

    public static string Trend_ShowDescription {
        get {
            return ResourceManager.GetString("Trend_ShowDescription", resourceCulture);
        }
    }

    public static string Trend_ShowHide {
        get {
            return ResourceManager.GetString("Trend_ShowHide", resourceCulture);
        }
    }

    public static string Trend_ShowInterpolated {
        get {
            return ResourceManager.GetString("Trend_ShowInterpolated", resourceCulture);
        }
    }

    public static string Trend_ShowLineStyle {
        get {
            return ResourceManager.GetString("Trend_ShowLineStyle", resourceCulture);
        }
    }

    public static string Trend_ShowMarker {
        get {
            return ResourceManager.GetString("Trend_ShowMarker", resourceCulture);
        }
    }

    public static string Trend_ShowMax {
        get {
            return ResourceManager.GetString("Trend_ShowMax", resourceCulture);
        }
    }

    public static string Trend_ShowMin {
        get {
            return ResourceManager.GetString("Trend_ShowMin", resourceCulture);
        }
    }

    public static string Trend_ShowPause {
        get {
            return ResourceManager.GetString("Trend_ShowPause", resourceCulture);
        }
    }

    public static string Trend_ShowPenColor {
        get {
            return ResourceManager.GetString("Trend_ShowPenColor", resourceCulture);
        }
    }

    public static string Trend_ShowPensDatagrid {
        get {
            return ResourceManager.GetString("Trend_ShowPensDatagrid", resourceCulture);
        }
    }

    public static string Trend_ShowPlay {
        get {
            return ResourceManager.GetString("Trend_ShowPlay", resourceCulture);
        }
    }

    public static string Trend_ShowRemove {
        get {
            return ResourceManager.GetString("Trend_ShowRemove", resourceCulture);
        }
    }

    public static string Trend_ShowReset {
        get {
            return ResourceManager.GetString("Trend_ShowReset", resourceCulture);
        }
    }

    public static string Trend_ShowSample {
        get {
            return ResourceManager.GetString("Trend_ShowSample", resourceCulture);
        }
    }

    public static string Trend_ShowShowLegend {
        get {
            return ResourceManager.GetString("Trend_ShowShowLegend", resourceCulture);
        }
    }

    public static string Trend_ShowSingleMultiScale {
        get {
            return ResourceManager.GetString("Trend_ShowSingleMultiScale", resourceCulture);
        }
    }

    public static string Trend_ShowSPC {
        get {
            return ResourceManager.GetString("Trend_ShowSPC", resourceCulture);
        }
    }

    public static string Trend_ShowTag {
        get {
            return ResourceManager.GetString("Trend_ShowTag", resourceCulture);
        }
    }

    public static string Trend_ShowTagValue {
        get {
            return ResourceManager.GetString("Trend_ShowTagValue", resourceCulture);
        }
    }

    public static string Trend_ShowThickness {
        get {
            return ResourceManager.GetString("Trend_ShowThickness", resourceCulture);
        }
    }

    public static string Trend_ShowZoomNegative {
        get {
            return ResourceManager.GetString("Trend_ShowZoomNegative", resourceCulture);
        }
    }

    public static string PropertyGrid_Config_Slider_Empty_Values {
        get {
            return ResourceManager.GetString("PropertyGrid_Config_Slider_Empty_Values", resourceCulture);
        }
    }

    public static string Trend_ShowZoomPositive {
        get {
            return ResourceManager.GetString("Trend_ShowZoomPositive", resourceCulture);
        }
    }

    public static string Trend_SpcSigmaDeviationParameter {
        get {
            return ResourceManager.GetString("Trend_SpcSigmaDeviationParameter", resourceCulture);
        }
    }

    public static string Trend_Toolbar {
        get {
            return ResourceManager.GetString("Trend_Toolbar", resourceCulture);
        }
    }

    public static string Trend_Width_Error {
        get {
            return ResourceManager.GetString("Trend_Width_Error", resourceCulture);
        }
    }

    public static string TrendConfig_AddAdditionalPen {
        get {
            return ResourceManager.GetString("TrendConfig_AddAdditionalPen", resourceCulture);
        }
    }

    public static string TrendConfig_AddNewPen {
        get {
            return ResourceManager.GetString("TrendConfig_AddNewPen", resourceCulture);
        }
    }

    public static string TrendConfig_Description {
        get {
            return ResourceManager.GetString("TrendConfig_Description", resourceCulture);
        }
    }

    public static string TrendConfig_EndDateTag {
        get {
            return ResourceManager.GetString("TrendConfig_EndDateTag", resourceCulture);
        }
    }

    public static string TrendConfig_HeaderConfig {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderConfig", resourceCulture);
        }
    }

    public static string TrendConfig_HeaderGeneral {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderGeneral", resourceCulture);
        }
    }

    public static string TrendConfig_HeaderPena {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderPena", resourceCulture);
        }
    }

    public static string TrendConfig_InitialDateTag {
        get {
            return ResourceManager.GetString("TrendConfig_InitialDateTag", resourceCulture);
        }
    }

    public static string TrendConfig_InitialDuration {
        get {
            return ResourceManager.GetString("TrendConfig_InitialDuration", resourceCulture);
        }
    }

    public static string TrendConfig_LimitAdditionalPens {
        get {
            return ResourceManager.GetString("TrendConfig_LimitAdditionalPens", resourceCulture);
        }
    }

    public static string TrendConfig_LineStyle {
        get {
            return ResourceManager.GetString("TrendConfig_LineStyle", resourceCulture);
        }
    }

    public static string TrendConfig_Marker {
        get {
            return ResourceManager.GetString("TrendConfig_Marker", resourceCulture);
        }
    }

    public static string TrendConfig_PenColor {
        get {
            return ResourceManager.GetString("TrendConfig_PenColor", resourceCulture);
        }
    }

    public static string TrendConfig_SelectedItem {
        get {
            return ResourceManager.GetString("TrendConfig_SelectedItem", resourceCulture);
        }
    }

    public static string TrendConfig_ShowLegend {
        get {
            return ResourceManager.GetString("TrendConfig_ShowLegend", resourceCulture);
        }
    }

    public static string TrendConfig_Tag {
        get {
            return ResourceManager.GetString("TrendConfig_Tag", resourceCulture);
        }
    }

    public static string TrendConfig_Thickness {
        get {
            return ResourceManager.GetString("TrendConfig_Thickness", resourceCulture);
        }
    }

    public static string TrendDefinitionHeaderConfig {
        get {
            return ResourceManager.GetString("TrendDefinitionHeaderConfig", resourceCulture);
        }
    }

    public static string TrendDlg_GridPosition {
        get {
            return ResourceManager.GetString("TrendDlg_GridPosition", resourceCulture);
        }
    }

    public static string TrendDlg_InitialDuration {
        get {
            return ResourceManager.GetString("TrendDlg_InitialDuration", resourceCulture);
        }
    }

    public static string TrendDlg_InitialPens {
        get {
            return ResourceManager.GetString("TrendDlg_InitialPens", resourceCulture);
        }
    }

    public static string TrendDlg_PenArea {
        get {
            return ResourceManager.GetString("TrendDlg_PenArea", resourceCulture);
        }
    }

    public static string TrendDlg_Preview {
        get {
            return ResourceManager.GetString("TrendDlg_Preview", resourceCulture);
        }
    }

    public static string TrendDlg_ShowMultipleScales {
        get {
            return ResourceManager.GetString("TrendDlg_ShowMultipleScales", resourceCulture);
        }
    }

    public static string TrendDlg_ShowMultipleScales_Description {
        get {
            return ResourceManager.GetString("TrendDlg_ShowMultipleScales_Description", resourceCulture);
        }
    }

    public static string TrendDlg_ShowPenArea {
        get {
            return ResourceManager.GetString("TrendDlg_ShowPenArea", resourceCulture);
        }
    }

    public static string TrendDlg_ShowTimestampArea {
        get {
            return ResourceManager.GetString("TrendDlg_ShowTimestampArea", resourceCulture);
        }
    }

    public static string TrendDlg_ShowToolbar {
        get {
            return ResourceManager.GetString("TrendDlg_ShowToolbar", resourceCulture);
        }
    }

    public static string TrendDlg_StartCursor {
        get {
            return ResourceManager.GetString("TrendDlg_StartCursor", resourceCulture);
        }
    }

    public static string TrendDlg_StartPaused {
        get {
            return ResourceManager.GetString("TrendDlg_StartPaused", resourceCulture);
        }
    }

    public static string TrendDlg_TimestampArea {
        get {
            return ResourceManager.GetString("TrendDlg_TimestampArea", resourceCulture);
        }
    }

    public static string TrendDlg_Title {
        get {
            return ResourceManager.GetString("TrendDlg_Title", resourceCulture);
        }
    }

    public static string TrendDlg_Toolbar {
        get {
            return ResourceManager.GetString("TrendDlg_Toolbar", resourceCulture);
        }
    }

    public static string TrendDlg_TrendArea {
        get {
            return ResourceManager.GetString("TrendDlg_TrendArea", resourceCulture);
        }
    }

    public static string TrendPenaDlg_Description {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Description", resourceCulture);
        }
    }

    public static string TrendPenaDlg_IsInterpol {
        get {
            return ResourceManager.GetString("TrendPenaDlg_IsInterpol", resourceCulture);
        }
    }

    public static string TrendPenaDlg_LineStyle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_LineStyle", resourceCulture);
        }
    }

    public static string TrendPenaDlg_LineThickness {
        get {
            return ResourceManager.GetString("TrendPenaDlg_LineThickness", resourceCulture);
        }
    }

    public static string TrendPenaDlg_Marker {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Marker", resourceCulture);
        }
    }

    public static string TrendPenaDlg_MarkerCircle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerCircle", resourceCulture);
        }
    }

    public static string TrendPenaDlg_MarkerDiamond {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerDiamond", resourceCulture);
        }
    }

    public static string TrendPenaDlg_MarkerNone {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerNone", resourceCulture);
        }
    }

    public static string TrendPenaDlg_MarkerTriangle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerTriangle", resourceCulture);
        }
    }

    public static string TrendPenaDlg_PenColor {
        get {
            return ResourceManager.GetString("TrendPenaDlg_PenColor", resourceCulture);
        }
    }

    public static string TrendPenaDlg_PenDetails {
        get {
            return ResourceManager.GetString("TrendPenaDlg_PenDetails", resourceCulture);
        }
    }

    public static string TrendPenaDlg_ShowLegend {
        get {
            return ResourceManager.GetString("TrendPenaDlg_ShowLegend", resourceCulture);
        }
    }

    public static string TrendPenaDlg_Tag {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Tag", resourceCulture);
        }
    }

    public static string TrendPointsMultipliers {
        get {
            return ResourceManager.GetString("TrendPointsMultipliers", resourceCulture);
        }
    }

    public static string TrendSamePosition {
        get {
            return ResourceManager.GetString("TrendSamePosition", resourceCulture);
        }
    }

    public static string TrialExpiredDate {
        get {
            return ResourceManager.GetString("TrialExpiredDate", resourceCulture);
        }
    }

    public static string Trigger_Engine_Debug {
        get {
            return ResourceManager.GetString("Trigger_Engine_Debug", resourceCulture);
        }
    }

    public static string Trigger_Reason_Calendar {
        get {
            return ResourceManager.GetString("Trigger_Reason_Calendar", resourceCulture);
        }
    }

    public static string Trigger_Reason_Condition {
        get {
            return ResourceManager.GetString("Trigger_Reason_Condition", resourceCulture);
        }
    }

    public static string Trigger_Reason_Interval {
        get {
            return ResourceManager.GetString("Trigger_Reason_Interval", resourceCulture);
        }
    }

    public static string Trigger_Reason_Trigger {
        get {
            return ResourceManager.GetString("Trigger_Reason_Trigger", resourceCulture);
        }
    }

    public static string TriggerLoad {
        get {
            return ResourceManager.GetString("TriggerLoad", resourceCulture);
        }
    }

    public static string Triggers_ImportFail {
        get {
            return ResourceManager.GetString("Triggers_ImportFail", resourceCulture);
        }
    }

    public static string Triggers_Items {
        get {
            return ResourceManager.GetString("Triggers_Items", resourceCulture);
        }
    }

    public static string TriggerSave {
        get {
            return ResourceManager.GetString("TriggerSave", resourceCulture);
        }
    }

    public static string TriggerService_NameArgException {
        get {
            return ResourceManager.GetString("TriggerService_NameArgException", resourceCulture);
        }
    }

    public static string TriggerService_TagsArgException {
        get {
            return ResourceManager.GetString("TriggerService_TagsArgException", resourceCulture);
        }
    }

    public static string TunEngine_CannotLoadTunDocument {
        get {
            return ResourceManager.GetString("TunEngine_CannotLoadTunDocument", resourceCulture);
        }
    }

    public static string TunEngine_GroupActivated {
        get {
            return ResourceManager.GetString("TunEngine_GroupActivated", resourceCulture);
        }
    }

    public static string TunEngine_GroupDeactivated {
        get {
            return ResourceManager.GetString("TunEngine_GroupDeactivated", resourceCulture);
        }
    }

    public static string TunEngItem_Event_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_Event_LeftToRight", resourceCulture);
        }
    }

    public static string TunEngItem_Event_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_Event_RightToLeft", resourceCulture);
        }
    }

    public static string TunEngItem_EventError_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_EventError_LeftToRight", resourceCulture);
        }
    }

    public static string TunEngItem_EventError_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_EventError_RightToLeft", resourceCulture);
        }
    }

    public static string TunEngItem_OnLoad_Both {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_Both", resourceCulture);
        }
    }

    public static string TunEngItem_OnLoad_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_LeftToRight", resourceCulture);
        }
    }

    public static string TunEngItem_OnLoad_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_RightToLeft", resourceCulture);
        }
    }

    public static string TunItem_DifferentTagType {
        get {
            return ResourceManager.GetString("TunItem_DifferentTagType", resourceCulture);
        }
    }

    public static string TunItemView_From {
        get {
            return ResourceManager.GetString("TunItemView_From", resourceCulture);
        }
    }

    public static string TunItemView_NotATag {
        get {
            return ResourceManager.GetString("TunItemView_NotATag", resourceCulture);
        }
    }

    public static string TunItemView_NotValidLeft {
        get {
            return ResourceManager.GetString("TunItemView_NotValidLeft", resourceCulture);
        }
    }

    public static string TunItemView_NotValidRight {
        get {
            return ResourceManager.GetString("TunItemView_NotValidRight", resourceCulture);
        }
    }

    public static string TunItemView_Title {
        get {
            return ResourceManager.GetString("TunItemView_Title", resourceCulture);
        }
    }

    public static string TunItemView_To {
        get {
            return ResourceManager.GetString("TunItemView_To", resourceCulture);
        }
    }

    public static string TunnError_Empty {
        get {
            return ResourceManager.GetString("TunnError_Empty", resourceCulture);
        }
    }

    public static string TunnWarning {
        get {
            return ResourceManager.GetString("TunnWarning", resourceCulture);
        }
    }

    public static string TunUtil_NameArgException {
        get {
            return ResourceManager.GetString("TunUtil_NameArgException", resourceCulture);
        }
    }

    public static string TunUtil_TagsArgException {
        get {
            return ResourceManager.GetString("TunUtil_TagsArgException", resourceCulture);
        }
    }

    public static string TunView_ClipboardMoreThanThreeColumns {
        get {
            return ResourceManager.GetString("TunView_ClipboardMoreThanThreeColumns", resourceCulture);
        }
    }

    public static string TunView_Direction {
        get {
            return ResourceManager.GetString("TunView_Direction", resourceCulture);
        }
    }

    public static string TunView_Direction_Header {
        get {
            return ResourceManager.GetString("TunView_Direction_Header", resourceCulture);
        }
    }

    public static string TunView_FromItem_Header {
        get {
            return ResourceManager.GetString("TunView_FromItem_Header", resourceCulture);
        }
    }

    public static string TunView_Grid_Tooltip {
        get {
            return ResourceManager.GetString("TunView_Grid_Tooltip", resourceCulture);
        }
    }

    public static string TunView_Group {
        get {
            return ResourceManager.GetString("TunView_Group", resourceCulture);
        }
    }

    public static string TunView_ItemAlreadyConfigured {
        get {
            return ResourceManager.GetString("TunView_ItemAlreadyConfigured", resourceCulture);
        }
    }

    public static string TunView_Items {
        get {
            return ResourceManager.GetString("TunView_Items", resourceCulture);
        }
    }

    public static string TunView_SameRow {
        get {
            return ResourceManager.GetString("TunView_SameRow", resourceCulture);
        }
    }

    public static string TunView_ToItem_Header {
        get {
            return ResourceManager.GetString("TunView_ToItem_Header", resourceCulture);
        }
    }

    public static string TunView_TunnelerSettings {
        get {
            return ResourceManager.GetString("TunView_TunnelerSettings", resourceCulture);
        }
    }

    public static string TView_Export_Confirm_Caption {
        get {
            return ResourceManager.GetString("TView_Export_Confirm_Caption", resourceCulture);
        }
    }

    public static string TView_Import_Confirm_Caption {
        get {
            return ResourceManager.GetString("TView_Import_Confirm_Caption", resourceCulture);
        }
    }

    public static string TView_ImportExport_Confirm_Text {
        get {
            return ResourceManager.GetString("TView_ImportExport_Confirm_Text", resourceCulture);
        }
    }

    public static string TView_Reload_External {
        get {
            return ResourceManager.GetString("TView_Reload_External", resourceCulture);
        }
    }

    public static string Type_DecrementValue {
        get {
            return ResourceManager.GetString("Type_DecrementValue", resourceCulture);
        }
    }

    public static string Type_IncreaseValue {
        get {
            return ResourceManager.GetString("Type_IncreaseValue", resourceCulture);
        }
    }

    public static string uaPlusError {
        get {
            return ResourceManager.GetString("uaPlusError", resourceCulture);
        }
    }

    public static string UDTDeleteDlg_ChangeTypeIfNoMembers_Text {
        get {
            return ResourceManager.GetString("UDTDeleteDlg_ChangeTypeIfNoMembers_Text", resourceCulture);
        }
    }

    public static string Undo_Exception {
        get {
            return ResourceManager.GetString("Undo_Exception", resourceCulture);
        }
    }

    public static string UpdateItem_MoreThan1Line_Error {
        get {
            return ResourceManager.GetString("UpdateItem_MoreThan1Line_Error", resourceCulture);
        }
    }

    public static string UpdateItem_NoLine_Error {
        get {
            return ResourceManager.GetString("UpdateItem_NoLine_Error", resourceCulture);
        }
    }

    public static string UseOPCUA_Description {
        get {
            return ResourceManager.GetString("UseOPCUA_Description", resourceCulture);
        }
    }

    public static string UseOPCUA_Label {
        get {
            return ResourceManager.GetString("UseOPCUA_Label", resourceCulture);
        }
    }

    public static string UseOPCUA_Tooltip {
        get {
            return ResourceManager.GetString("UseOPCUA_Tooltip", resourceCulture);
        }
    }

    public static string UserError {
        get {
            return ResourceManager.GetString("UserError", resourceCulture);
        }
    }

    public static string UserFunction_DocError {
        get {
            return ResourceManager.GetString("UserFunction_DocError", resourceCulture);
        }
    }

    public static string UserFunction_Error_ExternError {
        get {
            return ResourceManager.GetString("UserFunction_Error_ExternError", resourceCulture);
        }
    }

    public static string UserFunction_Error_NoOpenParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_Error_NoOpenParenthesis", resourceCulture);
        }
    }

    public static string UserFunction_Error_OpenCloseParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_Error_OpenCloseParenthesis", resourceCulture);
        }
    }

    public static string UserFunction_ErrorBrackets {
        get {
            return ResourceManager.GetString("UserFunction_ErrorBrackets", resourceCulture);
        }
    }

    public static string UserFunction_ErrorParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_ErrorParenthesis", resourceCulture);
        }
    }

    public static string UserFunction_Export_Error_NoFunctions_Log {
        get {
            return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Log", resourceCulture);
        }
    }

    public static string UserFunction_Export_Error_NoFunctions_Msg {
        get {
            return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Msg", resourceCulture);
        }
    }

    public static string UserFunction_FunctionAdded {
        get {
            return ResourceManager.GetString("UserFunction_FunctionAdded", resourceCulture);
        }
    }

    public static string UserFunctionError {
        get {
            return ResourceManager.GetString("UserFunctionError", resourceCulture);
        }
    }

    public static string UserFunctionError_DllImportSintaxError {
        get {
            return ResourceManager.GetString("UserFunctionError_DllImportSintaxError", resourceCulture);
        }
    }

    public static string UserFunctionError_InvalidStringPosition {
        get {
            return ResourceManager.GetString("UserFunctionError_InvalidStringPosition", resourceCulture);
        }
    }

    public static string UserList_ChangePassword {
        get {
            return ResourceManager.GetString("UserList_ChangePassword", resourceCulture);
        }
    }

    public static string UserList_Delete_Caption {
        get {
            return ResourceManager.GetString("UserList_Delete_Caption", resourceCulture);
        }
    }

    public static string UserList_Delete_Text {
        get {
            return ResourceManager.GetString("UserList_Delete_Text", resourceCulture);
        }
    }

    public static string UserList_DisplayName {
        get {
            return ResourceManager.GetString("UserList_DisplayName", resourceCulture);
        }
    }

    public static string UserList_DisplayUserProfile {
        get {
            return ResourceManager.GetString("UserList_DisplayUserProfile", resourceCulture);
        }
    }

    public static string UserList_DomainGroup_NoUsers {
        get {
            return ResourceManager.GetString("UserList_DomainGroup_NoUsers", resourceCulture);
        }
    }

    public static string UserList_DomainGroups_Members {
        get {
            return ResourceManager.GetString("UserList_DomainGroups_Members", resourceCulture);
        }
    }

    public static string UserList_DomainGroups_View {
        get {
            return ResourceManager.GetString("UserList_DomainGroups_View", resourceCulture);
        }
    }

    public static string UserList_DomainProfiles {
        get {
            return ResourceManager.GetString("UserList_DomainProfiles", resourceCulture);
        }
    }

    public static string UserList_DomainProfiles_GroupHeader {
        get {
            return ResourceManager.GetString("UserList_DomainProfiles_GroupHeader", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_Domain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Domain", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_DomainChageAlert {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainChageAlert", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_DomainNotFound {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainNotFound", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_DomainProfileArealyLinked {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_DomainProfileArealyLinked_Title {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked_Title", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_DomainUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainUsers", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_EmptyDomain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_EmptyDomain", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_GetUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_GetUsers", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_Group {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Group", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_InvalidDomain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_InvalidDomain", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_LocalLinkedProfile {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_LocalLinkedProfile", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_Login {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Login", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_Profile {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Profile", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_Search {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Search", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_UseDomainUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_UseDomainUsers", resourceCulture);
        }
    }

    public static string UserList_DomainUsers_UserName {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_UserName", resourceCulture);
        }
    }
}
