namespace ConfigSuite.Internationalization;


public partial class StringTable_pt_BR {

    public static string Trend_Edit_SameName {
        get {
            return ResourceManager.GetString("Trend_Edit_SameName", Hvh4ynG8va8);
        }
    }

    public static string Trend_Error_Parse_EndDate {
        get {
            return ResourceManager.GetString("Trend_Error_Parse_EndDate", Hvh4ynG8va8);
        }
    }

    public static string Trend_Error_Parse_InitialDate {
        get {
            return ResourceManager.GetString("Trend_Error_Parse_InitialDate", Hvh4ynG8va8);
        }
    }

    public static string Trend_InvalidParameter {
        get {
            return ResourceManager.GetString("Trend_InvalidParameter", Hvh4ynG8va8);
        }
    }

    public static string Trend_InvalidParameterCreate {
        get {
            return ResourceManager.GetString("Trend_InvalidParameterCreate", Hvh4ynG8va8);
        }
    }

    public static string Trend_LineStyleParameter {
        get {
            return ResourceManager.GetString("Trend_LineStyleParameter", Hvh4ynG8va8);
        }
    }

    public static string Trend_MarkerParameter {
        get {
            return ResourceManager.GetString("Trend_MarkerParameter", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_AddPen {
        get {
            return ResourceManager.GetString("Trend_Menu_AddPen", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_BackgroundColor {
        get {
            return ResourceManager.GetString("Trend_Menu_BackgroundColor", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_CursorColor {
        get {
            return ResourceManager.GetString("Trend_Menu_CursorColor", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_MultipleScales {
        get {
            return ResourceManager.GetString("Trend_Menu_MultipleScales", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_Pause {
        get {
            return ResourceManager.GetString("Trend_Menu_Pause", Hvh4ynG8va8);
        }
    }

    public static string Trend_Menu_Play {
        get {
            return ResourceManager.GetString("Trend_Menu_Play", Hvh4ynG8va8);
        }
    }

    public static string Trend_PenColorParameter {
        get {
            return ResourceManager.GetString("Trend_PenColorParameter", Hvh4ynG8va8);
        }
    }

    public static string Trend_PensGrid {
        get {
            return ResourceManager.GetString("Trend_PensGrid", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowAddPen {
        get {
            return ResourceManager.GetString("Trend_ShowAddPen", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowAdjustScale {
        get {
            return ResourceManager.GetString("Trend_ShowAdjustScale", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowCursorColor {
        get {
            return ResourceManager.GetString("Trend_ShowCursorColor", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowCursorValue {
        get {
            return ResourceManager.GetString("Trend_ShowCursorValue", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowDescription {
        get {
            return ResourceManager.GetString("Trend_ShowDescription", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowHide {
        get {
            return ResourceManager.GetString("Trend_ShowHide", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowInterpolated {
        get {
            return ResourceManager.GetString("Trend_ShowInterpolated", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowLineStyle {
        get {
            return ResourceManager.GetString("Trend_ShowLineStyle", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowMarker {
        get {
            return ResourceManager.GetString("Trend_ShowMarker", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowMax {
        get {
            return ResourceManager.GetString("Trend_ShowMax", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowMin {
        get {
            return ResourceManager.GetString("Trend_ShowMin", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowPause {
        get {
            return ResourceManager.GetString("Trend_ShowPause", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowPenColor {
        get {
            return ResourceManager.GetString("Trend_ShowPenColor", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowPensDatagrid {
        get {
            return ResourceManager.GetString("Trend_ShowPensDatagrid", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowPlay {
        get {
            return ResourceManager.GetString("Trend_ShowPlay", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowRemove {
        get {
            return ResourceManager.GetString("Trend_ShowRemove", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowReset {
        get {
            return ResourceManager.GetString("Trend_ShowReset", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowSample {
        get {
            return ResourceManager.GetString("Trend_ShowSample", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowShowLegend {
        get {
            return ResourceManager.GetString("Trend_ShowShowLegend", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowSingleMultiScale {
        get {
            return ResourceManager.GetString("Trend_ShowSingleMultiScale", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowSPC {
        get {
            return ResourceManager.GetString("Trend_ShowSPC", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowTag {
        get {
            return ResourceManager.GetString("Trend_ShowTag", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowTagValue {
        get {
            return ResourceManager.GetString("Trend_ShowTagValue", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowThickness {
        get {
            return ResourceManager.GetString("Trend_ShowThickness", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowZoomNegative {
        get {
            return ResourceManager.GetString("Trend_ShowZoomNegative", Hvh4ynG8va8);
        }
    }

    public static string PropertyGrid_Config_Slider_Empty_Values {
        get {
            return ResourceManager.GetString("PropertyGrid_Config_Slider_Empty_Values", Hvh4ynG8va8);
        }
    }

    public static string Trend_ShowZoomPositive {
        get {
            return ResourceManager.GetString("Trend_ShowZoomPositive", Hvh4ynG8va8);
        }
    }

    public static string Trend_SpcSigmaDeviationParameter {
        get {
            return ResourceManager.GetString("Trend_SpcSigmaDeviationParameter", Hvh4ynG8va8);
        }
    }

    public static string Trend_Toolbar {
        get {
            return ResourceManager.GetString("Trend_Toolbar", Hvh4ynG8va8);
        }
    }

    public static string Trend_Width_Error {
        get {
            return ResourceManager.GetString("Trend_Width_Error", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_AddAdditionalPen {
        get {
            return ResourceManager.GetString("TrendConfig_AddAdditionalPen", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_AddNewPen {
        get {
            return ResourceManager.GetString("TrendConfig_AddNewPen", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_Description {
        get {
            return ResourceManager.GetString("TrendConfig_Description", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_EndDateTag {
        get {
            return ResourceManager.GetString("TrendConfig_EndDateTag", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_HeaderConfig {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderConfig", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_HeaderGeneral {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderGeneral", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_HeaderPena {
        get {
            return ResourceManager.GetString("TrendConfig_HeaderPena", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_InitialDateTag {
        get {
            return ResourceManager.GetString("TrendConfig_InitialDateTag", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_InitialDuration {
        get {
            return ResourceManager.GetString("TrendConfig_InitialDuration", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_LimitAdditionalPens {
        get {
            return ResourceManager.GetString("TrendConfig_LimitAdditionalPens", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_LineStyle {
        get {
            return ResourceManager.GetString("TrendConfig_LineStyle", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_Marker {
        get {
            return ResourceManager.GetString("TrendConfig_Marker", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_PenColor {
        get {
            return ResourceManager.GetString("TrendConfig_PenColor", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_SelectedItem {
        get {
            return ResourceManager.GetString("TrendConfig_SelectedItem", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_ShowLegend {
        get {
            return ResourceManager.GetString("TrendConfig_ShowLegend", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_Tag {
        get {
            return ResourceManager.GetString("TrendConfig_Tag", Hvh4ynG8va8);
        }
    }

    public static string TrendConfig_Thickness {
        get {
            return ResourceManager.GetString("TrendConfig_Thickness", Hvh4ynG8va8);
        }
    }

    public static string TrendDefinitionHeaderConfig {
        get {
            return ResourceManager.GetString("TrendDefinitionHeaderConfig", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_GridPosition {
        get {
            return ResourceManager.GetString("TrendDlg_GridPosition", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_InitialDuration {
        get {
            return ResourceManager.GetString("TrendDlg_InitialDuration", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_InitialPens {
        get {
            return ResourceManager.GetString("TrendDlg_InitialPens", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_PenArea {
        get {
            return ResourceManager.GetString("TrendDlg_PenArea", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_Preview {
        get {
            return ResourceManager.GetString("TrendDlg_Preview", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_ShowMultipleScales {
        get {
            return ResourceManager.GetString("TrendDlg_ShowMultipleScales", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_ShowMultipleScales_Description {
        get {
            return ResourceManager.GetString("TrendDlg_ShowMultipleScales_Description", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_ShowPenArea {
        get {
            return ResourceManager.GetString("TrendDlg_ShowPenArea", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_ShowTimestampArea {
        get {
            return ResourceManager.GetString("TrendDlg_ShowTimestampArea", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_ShowToolbar {
        get {
            return ResourceManager.GetString("TrendDlg_ShowToolbar", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_StartCursor {
        get {
            return ResourceManager.GetString("TrendDlg_StartCursor", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_StartPaused {
        get {
            return ResourceManager.GetString("TrendDlg_StartPaused", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_TimestampArea {
        get {
            return ResourceManager.GetString("TrendDlg_TimestampArea", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_Title {
        get {
            return ResourceManager.GetString("TrendDlg_Title", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_Toolbar {
        get {
            return ResourceManager.GetString("TrendDlg_Toolbar", Hvh4ynG8va8);
        }
    }

    public static string TrendDlg_TrendArea {
        get {
            return ResourceManager.GetString("TrendDlg_TrendArea", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_Description {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Description", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_IsInterpol {
        get {
            return ResourceManager.GetString("TrendPenaDlg_IsInterpol", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_LineStyle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_LineStyle", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_LineThickness {
        get {
            return ResourceManager.GetString("TrendPenaDlg_LineThickness", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_Marker {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Marker", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_MarkerCircle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerCircle", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_MarkerDiamond {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerDiamond", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_MarkerNone {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerNone", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_MarkerTriangle {
        get {
            return ResourceManager.GetString("TrendPenaDlg_MarkerTriangle", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_PenColor {
        get {
            return ResourceManager.GetString("TrendPenaDlg_PenColor", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_PenDetails {
        get {
            return ResourceManager.GetString("TrendPenaDlg_PenDetails", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_ShowLegend {
        get {
            return ResourceManager.GetString("TrendPenaDlg_ShowLegend", Hvh4ynG8va8);
        }
    }

    public static string TrendPenaDlg_Tag {
        get {
            return ResourceManager.GetString("TrendPenaDlg_Tag", Hvh4ynG8va8);
        }
    }

    public static string TrendPointsMultipliers {
        get {
            return ResourceManager.GetString("TrendPointsMultipliers", Hvh4ynG8va8);
        }
    }

    public static string TrendSamePosition {
        get {
            return ResourceManager.GetString("TrendSamePosition", Hvh4ynG8va8);
        }
    }

    public static string TrialExpiredDate {
        get {
            return ResourceManager.GetString("TrialExpiredDate", Hvh4ynG8va8);
        }
    }

    public static string Trigger_Engine_Debug {
        get {
            return ResourceManager.GetString("Trigger_Engine_Debug", Hvh4ynG8va8);
        }
    }

    public static string Trigger_Reason_Calendar {
        get {
            return ResourceManager.GetString("Trigger_Reason_Calendar", Hvh4ynG8va8);
        }
    }

    public static string Trigger_Reason_Condition {
        get {
            return ResourceManager.GetString("Trigger_Reason_Condition", Hvh4ynG8va8);
        }
    }

    public static string Trigger_Reason_Interval {
        get {
            return ResourceManager.GetString("Trigger_Reason_Interval", Hvh4ynG8va8);
        }
    }

    public static string Trigger_Reason_Trigger {
        get {
            return ResourceManager.GetString("Trigger_Reason_Trigger", Hvh4ynG8va8);
        }
    }

    public static string TriggerLoad {
        get {
            return ResourceManager.GetString("TriggerLoad", Hvh4ynG8va8);
        }
    }

    public static string Triggers_ImportFail {
        get {
            return ResourceManager.GetString("Triggers_ImportFail", Hvh4ynG8va8);
        }
    }

    public static string Triggers_Items {
        get {
            return ResourceManager.GetString("Triggers_Items", Hvh4ynG8va8);
        }
    }

    public static string TriggerSave {
        get {
            return ResourceManager.GetString("TriggerSave", Hvh4ynG8va8);
        }
    }

    public static string TriggerService_NameArgException {
        get {
            return ResourceManager.GetString("TriggerService_NameArgException", Hvh4ynG8va8);
        }
    }

    public static string TriggerService_TagsArgException {
        get {
            return ResourceManager.GetString("TriggerService_TagsArgException", Hvh4ynG8va8);
        }
    }

    public static string TunEngine_CannotLoadTunDocument {
        get {
            return ResourceManager.GetString("TunEngine_CannotLoadTunDocument", Hvh4ynG8va8);
        }
    }

    public static string TunEngine_GroupActivated {
        get {
            return ResourceManager.GetString("TunEngine_GroupActivated", Hvh4ynG8va8);
        }
    }

    public static string TunEngine_GroupDeactivated {
        get {
            return ResourceManager.GetString("TunEngine_GroupDeactivated", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_Event_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_Event_LeftToRight", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_Event_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_Event_RightToLeft", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_EventError_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_EventError_LeftToRight", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_EventError_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_EventError_RightToLeft", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_OnLoad_Both {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_Both", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_OnLoad_LeftToRight {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_LeftToRight", Hvh4ynG8va8);
        }
    }

    public static string TunEngItem_OnLoad_RightToLeft {
        get {
            return ResourceManager.GetString("TunEngItem_OnLoad_RightToLeft", Hvh4ynG8va8);
        }
    }

    public static string TunItem_DifferentTagType {
        get {
            return ResourceManager.GetString("TunItem_DifferentTagType", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_From {
        get {
            return ResourceManager.GetString("TunItemView_From", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_NotATag {
        get {
            return ResourceManager.GetString("TunItemView_NotATag", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_NotValidLeft {
        get {
            return ResourceManager.GetString("TunItemView_NotValidLeft", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_NotValidRight {
        get {
            return ResourceManager.GetString("TunItemView_NotValidRight", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_Title {
        get {
            return ResourceManager.GetString("TunItemView_Title", Hvh4ynG8va8);
        }
    }

    public static string TunItemView_To {
        get {
            return ResourceManager.GetString("TunItemView_To", Hvh4ynG8va8);
        }
    }

    public static string TunnError_Empty {
        get {
            return ResourceManager.GetString("TunnError_Empty", Hvh4ynG8va8);
        }
    }

    public static string TunnWarning {
        get {
            return ResourceManager.GetString("TunnWarning", Hvh4ynG8va8);
        }
    }

    public static string TunUtil_NameArgException {
        get {
            return ResourceManager.GetString("TunUtil_NameArgException", Hvh4ynG8va8);
        }
    }

    public static string TunUtil_TagsArgException {
        get {
            return ResourceManager.GetString("TunUtil_TagsArgException", Hvh4ynG8va8);
        }
    }

    public static string TunView_ClipboardMoreThanThreeColumns {
        get {
            return ResourceManager.GetString("TunView_ClipboardMoreThanThreeColumns", Hvh4ynG8va8);
        }
    }

    public static string TunView_Direction {
        get {
            return ResourceManager.GetString("TunView_Direction", Hvh4ynG8va8);
        }
    }

    public static string TunView_Direction_Header {
        get {
            return ResourceManager.GetString("TunView_Direction_Header", Hvh4ynG8va8);
        }
    }

    public static string TunView_FromItem_Header {
        get {
            return ResourceManager.GetString("TunView_FromItem_Header", Hvh4ynG8va8);
        }
    }

    public static string TunView_Grid_Tooltip {
        get {
            return ResourceManager.GetString("TunView_Grid_Tooltip", Hvh4ynG8va8);
        }
    }

    public static string TunView_Group {
        get {
            return ResourceManager.GetString("TunView_Group", Hvh4ynG8va8);
        }
    }

    public static string TunView_ItemAlreadyConfigured {
        get {
            return ResourceManager.GetString("TunView_ItemAlreadyConfigured", Hvh4ynG8va8);
        }
    }

    public static string TunView_Items {
        get {
            return ResourceManager.GetString("TunView_Items", Hvh4ynG8va8);
        }
    }

    public static string TunView_SameRow {
        get {
            return ResourceManager.GetString("TunView_SameRow", Hvh4ynG8va8);
        }
    }

    public static string TunView_ToItem_Header {
        get {
            return ResourceManager.GetString("TunView_ToItem_Header", Hvh4ynG8va8);
        }
    }

    public static string TunView_TunnelerSettings {
        get {
            return ResourceManager.GetString("TunView_TunnelerSettings", Hvh4ynG8va8);
        }
    }

    public static string TView_Export_Confirm_Caption {
        get {
            return ResourceManager.GetString("TView_Export_Confirm_Caption", Hvh4ynG8va8);
        }
    }

    public static string TView_Import_Confirm_Caption {
        get {
            return ResourceManager.GetString("TView_Import_Confirm_Caption", Hvh4ynG8va8);
        }
    }

    public static string TView_ImportExport_Confirm_Text {
        get {
            return ResourceManager.GetString("TView_ImportExport_Confirm_Text", Hvh4ynG8va8);
        }
    }

    public static string TView_Reload_External {
        get {
            return ResourceManager.GetString("TView_Reload_External", Hvh4ynG8va8);
        }
    }

    public static string Type_DecrementValue {
        get {
            return ResourceManager.GetString("Type_DecrementValue", Hvh4ynG8va8);
        }
    }

    public static string Type_IncreaseValue {
        get {
            return ResourceManager.GetString("Type_IncreaseValue", Hvh4ynG8va8);
        }
    }

    public static string uaPlusError {
        get {
            return ResourceManager.GetString("uaPlusError", Hvh4ynG8va8);
        }
    }

    public static string UDTDeleteDlg_ChangeTypeIfNoMembers_Text {
        get {
            return ResourceManager.GetString("UDTDeleteDlg_ChangeTypeIfNoMembers_Text", Hvh4ynG8va8);
        }
    }

    public static string Undo_Exception {
        get {
            return ResourceManager.GetString("Undo_Exception", Hvh4ynG8va8);
        }
    }

    public static string UpdateItem_MoreThan1Line_Error {
        get {
            return ResourceManager.GetString("UpdateItem_MoreThan1Line_Error", Hvh4ynG8va8);
        }
    }

    public static string UpdateItem_NoLine_Error {
        get {
            return ResourceManager.GetString("UpdateItem_NoLine_Error", Hvh4ynG8va8);
        }
    }

    public static string UseOPCUA_Description {
        get {
            return ResourceManager.GetString("UseOPCUA_Description", Hvh4ynG8va8);
        }
    }

    public static string UseOPCUA_Label {
        get {
            return ResourceManager.GetString("UseOPCUA_Label", Hvh4ynG8va8);
        }
    }

    public static string UseOPCUA_Tooltip {
        get {
            return ResourceManager.GetString("UseOPCUA_Tooltip", Hvh4ynG8va8);
        }
    }

    public static string UserError {
        get {
            return ResourceManager.GetString("UserError", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_DocError {
        get {
            return ResourceManager.GetString("UserFunction_DocError", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_Error_ExternError {
        get {
            return ResourceManager.GetString("UserFunction_Error_ExternError", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_Error_NoOpenParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_Error_NoOpenParenthesis", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_Error_OpenCloseParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_Error_OpenCloseParenthesis", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_ErrorBrackets {
        get {
            return ResourceManager.GetString("UserFunction_ErrorBrackets", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_ErrorParenthesis {
        get {
            return ResourceManager.GetString("UserFunction_ErrorParenthesis", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_Export_Error_NoFunctions_Log {
        get {
            return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Log", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_Export_Error_NoFunctions_Msg {
        get {
            return ResourceManager.GetString("UserFunction_Export_Error_NoFunctions_Msg", Hvh4ynG8va8);
        }
    }

    public static string UserFunction_FunctionAdded {
        get {
            return ResourceManager.GetString("UserFunction_FunctionAdded", Hvh4ynG8va8);
        }
    }

    public static string UserFunctionError {
        get {
            return ResourceManager.GetString("UserFunctionError", Hvh4ynG8va8);
        }
    }

    public static string UserFunctionError_DllImportSintaxError {
        get {
            return ResourceManager.GetString("UserFunctionError_DllImportSintaxError", Hvh4ynG8va8);
        }
    }

    public static string UserFunctionError_InvalidStringPosition {
        get {
            return ResourceManager.GetString("UserFunctionError_InvalidStringPosition", Hvh4ynG8va8);
        }
    }

    public static string UserList_ChangePassword {
        get {
            return ResourceManager.GetString("UserList_ChangePassword", Hvh4ynG8va8);
        }
    }

    public static string UserList_Delete_Caption {
        get {
            return ResourceManager.GetString("UserList_Delete_Caption", Hvh4ynG8va8);
        }
    }

    public static string UserList_Delete_Text {
        get {
            return ResourceManager.GetString("UserList_Delete_Text", Hvh4ynG8va8);
        }
    }

    public static string UserList_DisplayName {
        get {
            return ResourceManager.GetString("UserList_DisplayName", Hvh4ynG8va8);
        }
    }

    public static string UserList_DisplayUserProfile {
        get {
            return ResourceManager.GetString("UserList_DisplayUserProfile", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainGroup_NoUsers {
        get {
            return ResourceManager.GetString("UserList_DomainGroup_NoUsers", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainGroups_Members {
        get {
            return ResourceManager.GetString("UserList_DomainGroups_Members", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainGroups_View {
        get {
            return ResourceManager.GetString("UserList_DomainGroups_View", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainProfiles {
        get {
            return ResourceManager.GetString("UserList_DomainProfiles", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainProfiles_GroupHeader {
        get {
            return ResourceManager.GetString("UserList_DomainProfiles_GroupHeader", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_Domain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Domain", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_DomainChageAlert {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainChageAlert", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_DomainNotFound {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainNotFound", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_DomainProfileArealyLinked {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_DomainProfileArealyLinked_Title {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainProfileArealyLinked_Title", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_DomainUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_DomainUsers", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_EmptyDomain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_EmptyDomain", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_GetUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_GetUsers", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_Group {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Group", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_InvalidDomain {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_InvalidDomain", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_LocalLinkedProfile {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_LocalLinkedProfile", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_Login {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Login", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_Profile {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Profile", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_Search {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_Search", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_UseDomainUsers {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_UseDomainUsers", Hvh4ynG8va8);
        }
    }

    public static string UserList_DomainUsers_UserName {
        get {
            return ResourceManager.GetString("UserList_DomainUsers_UserName", Hvh4ynG8va8);
        }
    }
}
