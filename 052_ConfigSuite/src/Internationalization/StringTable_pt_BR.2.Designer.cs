namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string ButtonTypeAction {
            get {
                return ResourceManager.GetString("ButtonTypeAction", Hvh4ynG8va8);
            }
        }
        
        public static string ButtonTypeClose {
            get {
                return ResourceManager.GetString("ButtonTypeClose", Hvh4ynG8va8);
            }
        }
        
        public static string ButtonTypeCloseOpen {
            get {
                return ResourceManager.GetString("ButtonTypeCloseOpen", Hvh4ynG8va8);
            }
        }
        
        public static string ButtonTypeOpen {
            get {
                return ResourceManager.GetString("ButtonTypeOpen", Hvh4ynG8va8);
            }
        }
        
        public static string ButtonTypeScript {
            get {
                return ResourceManager.GetString("ButtonTypeScript", Hvh4ynG8va8);
            }
        }
        
        public static string Cache_Exception {
            get {
                return ResourceManager.GetString("Cache_Exception", Hvh4ynG8va8);
            }
        }
        
        public static string CancelHTMLProcess {
            get {
                return ResourceManager.GetString("CancelHTMLProcess", Hvh4ynG8va8);
            }
        }
        
        public static string CannotModifyEmptyDataRect {
            get {
                return ResourceManager.GetString("CannotModifyEmptyDataRect", Hvh4ynG8va8);
            }
        }
        
        public static string CantDeleteProfile {
            get {
                return ResourceManager.GetString("CantDeleteProfile", Hvh4ynG8va8);
            }
        }
        
        public static string CantDeleteUser {
            get {
                return ResourceManager.GetString("CantDeleteUser", Hvh4ynG8va8);
            }
        }
        
        public static string CantMove {
            get {
                return ResourceManager.GetString("CantMove", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Alarm {
            get {
                return ResourceManager.GetString("Category_Alarm", Hvh4ynG8va8);
            }
        }
        
        public static string Category_AlarmFalse {
            get {
                return ResourceManager.GetString("Category_AlarmFalse", Hvh4ynG8va8);
            }
        }
        
        public static string Category_AlarmTrue {
            get {
                return ResourceManager.GetString("Category_AlarmTrue", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Angle {
            get {
                return ResourceManager.GetString("Category_Angle", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Appearance {
            get {
                return ResourceManager.GetString("Category_Appearance", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Brushes {
            get {
                return ResourceManager.GetString("Category_Brushes", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Configuration {
            get {
                return ResourceManager.GetString("Category_Configuration", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Doc {
            get {
                return ResourceManager.GetString("Category_Doc", Hvh4ynG8va8);
            }
        }
        
        public static string Category_GraphicProperties {
            get {
                return ResourceManager.GetString("Category_GraphicProperties", Hvh4ynG8va8);
            }
        }
        
        public static string Category_HotKey {
            get {
                return ResourceManager.GetString("Category_HotKey", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Info {
            get {
                return ResourceManager.GetString("Category_Info", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Layout {
            get {
                return ResourceManager.GetString("Category_Layout", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Properties {
            get {
                return ResourceManager.GetString("Category_Properties", Hvh4ynG8va8);
            }
        }
        
        public static string Gview_Script {
            get {
                return ResourceManager.GetString("Gview_Script", Hvh4ynG8va8);
            }
        }
        
        public static string Gview_Script_ToolTip {
            get {
                return ResourceManager.GetString("Gview_Script_ToolTip", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Script {
            get {
                return ResourceManager.GetString("Category_Script", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Security {
            get {
                return ResourceManager.GetString("Category_Security", Hvh4ynG8va8);
            }
        }
        
        public static string Category_Tag {
            get {
                return ResourceManager.GetString("Category_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string ChangedImagePath {
            get {
                return ResourceManager.GetString("ChangedImagePath", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeDynamicTag_Title {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_Title", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeDynamicTag_toDynamic_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toDynamic_ConfirmText", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeDynamicTag_toFixed_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toFixed_ConfirmText", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeLanguage {
            get {
                return ResourceManager.GetString("ChangeLanguage", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_NewPassword {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_NewPassword2 {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword2", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_NewPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_NewPasswordError", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_OldPassword {
            get {
                return ResourceManager.GetString("ChangePassword_OldPassword", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_OldPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_OldPasswordError", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_RepeatPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_RepeatPasswordError", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_StrongPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_StrongPasswordError", Hvh4ynG8va8);
            }
        }
        
        public static string ChangePassword_Title {
            get {
                return ResourceManager.GetString("ChangePassword_Title", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeSkin {
            get {
                return ResourceManager.GetString("ChangeSkin", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserPassword_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserPassword_EmptyParam", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserPassword_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserPassword_Successfully", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserPassword_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserPassword_User_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserProfile_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserProfile_EmptyParam", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserProfile_Profile_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Profile_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserProfile_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Successfully", Hvh4ynG8va8);
            }
        }
        
        public static string ChangeUserProfile_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_User_NotFound", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_Add_Members {
            get {
                return ResourceManager.GetString("Chart_Add_Members", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_AxisColor {
            get {
                return ResourceManager.GetString("Chart_AxisColor", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_BackgroundColor {
            get {
                return ResourceManager.GetString("Chart_BackgroundColor", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_DecimalCount {
            get {
                return ResourceManager.GetString("Chart_DecimalCount", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_DynamicVector {
            get {
                return ResourceManager.GetString("Chart_DynamicVector", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_FloatToInt {
            get {
                return ResourceManager.GetString("Chart_FloatToInt", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_LegendColor {
            get {
                return ResourceManager.GetString("Chart_LegendColor", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_PlotAreaColor {
            get {
                return ResourceManager.GetString("Chart_PlotAreaColor", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_RoundValues {
            get {
                return ResourceManager.GetString("Chart_RoundValues", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_Series_Header {
            get {
                return ResourceManager.GetString("Chart_Series_Header", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_Series_Label {
            get {
                return ResourceManager.GetString("Chart_Series_Label", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_Series_Tag {
            get {
                return ResourceManager.GetString("Chart_Series_Tag", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_SeriesColor_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesColor_Label", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_SeriesTitle_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesTitle_Label", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_ShowGridBorder {
            get {
                return ResourceManager.GetString("Chart_ShowGridBorder", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_ShowHorizontalLines {
            get {
                return ResourceManager.GetString("Chart_ShowHorizontalLines", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_ShowMarkers {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_ShowMarkers_Tooltip {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_ShowVerticalLines {
            get {
                return ResourceManager.GetString("Chart_ShowVerticalLines", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_TitleColor {
            get {
                return ResourceManager.GetString("Chart_TitleColor", Hvh4ynG8va8);
            }
        }
        
        public static string Chart_Type_Label {
            get {
                return ResourceManager.GetString("Chart_Type_Label", Hvh4ynG8va8);
            }
        }

        public static string ChartConfig_AxisAutoScale {
            get {
                return ResourceManager.GetString("ChartConfig_AxisAutoScale", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_AxisX {
            get {
                return ResourceManager.GetString("ChartConfig_AxisX", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_AxisY {
            get {
                return ResourceManager.GetString("ChartConfig_AxisY", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Categories {
            get {
                return ResourceManager.GetString("ChartConfig_Categories", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Color {
            get {
                return ResourceManager.GetString("ChartConfig_Color", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Colors {
            get {
                return ResourceManager.GetString("ChartConfig_Colors", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_InitialPointsCount {
            get {
                return ResourceManager.GetString("ChartConfig_InitialPointsCount", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_IsDefaultColors {
            get {
                return ResourceManager.GetString("ChartConfig_IsDefaultColors", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Legend {
            get {
                return ResourceManager.GetString("ChartConfig_Legend", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Series {
            get {
                return ResourceManager.GetString("ChartConfig_Series", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_ShowLine {
            get {
                return ResourceManager.GetString("ChartConfig_ShowLine", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Type {
            get {
                return ResourceManager.GetString("ChartConfig_Type", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Value {
            get {
                return ResourceManager.GetString("ChartConfig_Value", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_ValueLabel {
            get {
                return ResourceManager.GetString("ChartConfig_ValueLabel", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfig_Values {
            get {
                return ResourceManager.GetString("ChartConfig_Values", Hvh4ynG8va8);
            }
        }
        
        public static string ChartConfigurationHeaderConfig {
            get {
                return ResourceManager.GetString("ChartConfigurationHeaderConfig", Hvh4ynG8va8);
            }
        }
        
        public static string ClearDynamicTagInvalidTag {
            get {
                return ResourceManager.GetString("ClearDynamicTagInvalidTag", Hvh4ynG8va8);
            }
        }
        
        public static string ClearEvents_TypeError {
            get {
                return ResourceManager.GetString("ClearEvents_TypeError", Hvh4ynG8va8);
            }
        }
        
        public static string ClearLog {
            get {
                return ResourceManager.GetString("ClearLog", Hvh4ynG8va8);
            }
        }
        
        public static string Clipboard_Error {
            get {
                return ResourceManager.GetString("Clipboard_Error", Hvh4ynG8va8);
            }
        }
        
        public static string ColorMode_Original {
            get {
                return ResourceManager.GetString("ColorMode_Original", Hvh4ynG8va8);
            }
        }
        
        public static string ColorMode_Shaded {
            get {
                return ResourceManager.GetString("ColorMode_Shaded", Hvh4ynG8va8);
            }
        }
        
        public static string ColorMode_Solid {
            get {
                return ResourceManager.GetString("ColorMode_Solid", Hvh4ynG8va8);
            }
        }
        
        public static string ColorPicker_GradientLinearHorizontal_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearHorizontal_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string ColorPicker_GradientLinearVertical_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearVertical_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string ColorPicker_GradientRadial_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientRadial_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string ColorPicker_SwapColors_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_SwapColors_Tooltip", Hvh4ynG8va8);
            }
        }
        
        public static string Colors_Title {
            get {
                return ResourceManager.GetString("Colors_Title", Hvh4ynG8va8);
            }
        }
        
        public static string ComboBox_FontStyle_Header {
            get {
                return ResourceManager.GetString("ComboBox_FontStyle_Header", Hvh4ynG8va8);
            }
        }
        
        public static string ComboBoxItemConfig_AddNewItem {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_AddNewItem", Hvh4ynG8va8);
            }
        }
        
        public static string ComboBoxItemConfig_Background {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_Background", Hvh4ynG8va8);
            }
        }

        public static string ComboBoxItemConfig_HeaderItems {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HeaderItems", Hvh4ynG8va8);
            }
        }

        public static string ComboBoxItemConfig_HorizontalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HorizontalAlignment", Hvh4ynG8va8);
            }
        }

        public static string ComboBoxItemConfig_VerticalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_VerticalAlignment", Hvh4ynG8va8);
            }
        }
        
        public static string CommBounds {
            get {
                return ResourceManager.GetString("CommBounds", Hvh4ynG8va8);
            }
        }
        
        public static string CommEndDate {
            get {
                return ResourceManager.GetString("CommEndDate", Hvh4ynG8va8);
            }
        }
        
        public static string CommInitialTag {
            get {
                return ResourceManager.GetString("CommInitialTag", Hvh4ynG8va8);
            }
        }
        
        public static string CommItemType {
            get {
                return ResourceManager.GetString("CommItemType", Hvh4ynG8va8);
            }
        }
        
        public static string CommNumberOfValues {
            get {
                return ResourceManager.GetString("CommNumberOfValues", Hvh4ynG8va8);
            }
        }
        
        public static string CommonParameters_Description {
            get {
                return ResourceManager.GetString("CommonParameters_Description", Hvh4ynG8va8);
            }
        }
        
        public static string CommResampleInterval {
            get {
                return ResourceManager.GetString("CommResampleInterval", Hvh4ynG8va8);
            }
        }
        
        public static string CommStartDate {
            get {
                return ResourceManager.GetString("CommStartDate", Hvh4ynG8va8);
            }
        }
        
        public static string CommSync {
            get {
                return ResourceManager.GetString("CommSync", Hvh4ynG8va8);
            }
        }
        
        public static string CommTagReplace {
            get {
                return ResourceManager.GetString("CommTagReplace", Hvh4ynG8va8);
            }
        }
        
        public static string CommTagReplaceTitle {
            get {
                return ResourceManager.GetString("CommTagReplaceTitle", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Communication {
            get {
                return ResourceManager.GetString("Communication_Communication", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Frequency {
            get {
                return ResourceManager.GetString("Communication_Frequency", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_FrequencyDescription {
            get {
                return ResourceManager.GetString("Communication_FrequencyDescription", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_FrequencyFieldName {
            get {
                return ResourceManager.GetString("Communication_FrequencyFieldName", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Group {
            get {
                return ResourceManager.GetString("Communication_Group", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Item {
            get {
                return ResourceManager.GetString("Communication_Item", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_LinearReturn {
            get {
                return ResourceManager.GetString("Communication_LinearReturn", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_None {
            get {
                return ResourceManager.GetString("Communication_None", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_NumberOfValuesError {
            get {
                return ResourceManager.GetString("Communication_NumberOfValuesError", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Period {
            get {
                return ResourceManager.GetString("Communication_Period", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_PeriodDescription {
            get {
                return ResourceManager.GetString("Communication_PeriodDescription", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Phase {
            get {
                return ResourceManager.GetString("Communication_Phase", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_PhaseFieldName {
            get {
                return ResourceManager.GetString("Communication_PhaseFieldName", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_RandomFrequency_Error {
            get {
                return ResourceManager.GetString("Communication_RandomFrequency_Error", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Ratio_InvalidMaxValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidMaxValue", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Ratio_InvalidSyntax {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidSyntax", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Ratio_InvalidValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidValue", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Ratio_PeriodSamples_Error {
            get {
                return ResourceManager.GetString("Communication_Ratio_PeriodSamples_Error", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Ratio_UndefinedValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_UndefinedValue", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Sample {
            get {
                return ResourceManager.GetString("Communication_Sample", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_SampleDescription {
            get {
                return ResourceManager.GetString("Communication_SampleDescription", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_SampleFieldName {
            get {
                return ResourceManager.GetString("Communication_SampleFieldName", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Server {
            get {
                return ResourceManager.GetString("Communication_Server", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Simulation_Random_Numbers {
            get {
                return ResourceManager.GetString("Communication_Simulation_Random_Numbers", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Simulation_Type_Linear {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Linear", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Simulation_Type_SemiSineDown {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineDown", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Simulation_Type_SemiSineUp {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineUp", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Simulation_Type_Sine {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Sine", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_SineSamples_Error {
            get {
                return ResourceManager.GetString("Communication_SineSamples_Error", Hvh4ynG8va8);
            }
        }
        
        public static string Communication_Type {
            get {
                return ResourceManager.GetString("Communication_Type", Hvh4ynG8va8);
            }
        }
        
        public static string CompileApp_Caption {
            get {
                return ResourceManager.GetString("CompileApp_Caption", Hvh4ynG8va8);
            }
        }
        
        public static string CompileApp_Description {
            get {
                return ResourceManager.GetString("CompileApp_Description", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0006 {
            get {
                return ResourceManager.GetString("CompilerE_CS0006", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0007 {
            get {
                return ResourceManager.GetString("CompilerE_CS0007", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0015 {
            get {
                return ResourceManager.GetString("CompilerE_CS0015", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0016 {
            get {
                return ResourceManager.GetString("CompilerE_CS0016", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0019 {
            get {
                return ResourceManager.GetString("CompilerE_CS0019", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0029 {
            get {
                return ResourceManager.GetString("CompilerE_CS0029", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0034 {
            get {
                return ResourceManager.GetString("CompilerE_CS0034", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0038 {
            get {
                return ResourceManager.GetString("CompilerE_CS0038", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0039 {
            get {
                return ResourceManager.GetString("CompilerE_CS0039", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0050 {
            get {
                return ResourceManager.GetString("CompilerE_CS0050", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0051 {
            get {
                return ResourceManager.GetString("CompilerE_CS0051", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0052 {
            get {
                return ResourceManager.GetString("CompilerE_CS0052", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0071 {
            get {
                return ResourceManager.GetString("CompilerE_CS0071", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0103 {
            get {
                return ResourceManager.GetString("CompilerE_CS0103", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0106 {
            get {
                return ResourceManager.GetString("CompilerE_CS0106", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0115 {
            get {
                return ResourceManager.GetString("CompilerE_CS0115", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0116 {
            get {
                return ResourceManager.GetString("CompilerE_CS0116", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0120 {
            get {
                return ResourceManager.GetString("CompilerE_CS0120", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0122 {
            get {
                return ResourceManager.GetString("CompilerE_CS0122", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0134 {
            get {
                return ResourceManager.GetString("CompilerE_CS0134", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0151 {
            get {
                return ResourceManager.GetString("CompilerE_CS0151", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0163 {
            get {
                return ResourceManager.GetString("CompilerE_CS0163", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0165 {
            get {
                return ResourceManager.GetString("CompilerE_CS0165", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0173 {
            get {
                return ResourceManager.GetString("CompilerE_CS0173", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0178 {
            get {
                return ResourceManager.GetString("CompilerE_CS0178", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0188 {
            get {
                return ResourceManager.GetString("CompilerE_CS0188", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0201 {
            get {
                return ResourceManager.GetString("CompilerE_CS0201", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0229 {
            get {
                return ResourceManager.GetString("CompilerE_CS0229", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0233 {
            get {
                return ResourceManager.GetString("CompilerE_CS0233", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0246 {
            get {
                return ResourceManager.GetString("CompilerE_CS0246", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0260 {
            get {
                return ResourceManager.GetString("CompilerE_CS0260", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0266 {
            get {
                return ResourceManager.GetString("CompilerE_CS0266", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0269 {
            get {
                return ResourceManager.GetString("CompilerE_CS0269", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0270 {
            get {
                return ResourceManager.GetString("CompilerE_CS0270", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0304 {
            get {
                return ResourceManager.GetString("CompilerE_CS0304", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0310 {
            get {
                return ResourceManager.GetString("CompilerE_CS0310", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0311 {
            get {
                return ResourceManager.GetString("CompilerE_CS0311", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0413 {
            get {
                return ResourceManager.GetString("CompilerE_CS0413", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0417 {
            get {
                return ResourceManager.GetString("CompilerE_CS0417", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0433 {
            get {
                return ResourceManager.GetString("CompilerE_CS0433", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0445 {
            get {
                return ResourceManager.GetString("CompilerE_CS0445", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0446 {
            get {
                return ResourceManager.GetString("CompilerE_CS0446", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS0504 {
            get {
                return ResourceManager.GetString("CompilerE_CS0504", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS1002 {
            get {
                return ResourceManager.GetString("CompilerE_CS1002", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS1059 {
            get {
                return ResourceManager.GetString("CompilerE_CS1059", Hvh4ynG8va8);
            }
        }
        
        public static string CompilerE_CS1513 {
            get {
                return ResourceManager.GetString("CompilerE_CS1513", Hvh4ynG8va8);
            }
        }
        
        public static string CompileValidateApp_Canceled {
            get {
                return ResourceManager.GetString("CompileValidateApp_Canceled", Hvh4ynG8va8);
            }
        }
        
        public static string CompileValidateApp_Finishing {
            get {
                return ResourceManager.GetString("CompileValidateApp_Finishing", Hvh4ynG8va8);
            }
        }
        
        public static string CompileValidateApp_LoadingDocuments {
            get {
                return ResourceManager.GetString("CompileValidateApp_LoadingDocuments", Hvh4ynG8va8);
            }
        }
        
        public static string CompileValidateApp_SaveDocumentsChangesText {
            get {
                return ResourceManager.GetString("CompileValidateApp_SaveDocumentsChangesText", Hvh4ynG8va8);
            }
        }
        
        public static string Config_Can_Be_Lost {
            get {
                return ResourceManager.GetString("Config_Can_Be_Lost", Hvh4ynG8va8);
            }
        }
        
        public static string ConfigEditor_DateTimeFormat {
            get {
                return ResourceManager.GetString("ConfigEditor_DateTimeFormat", Hvh4ynG8va8);
            }
        }
        
        public static string ConfigEditor_Environment {
            get {
                return ResourceManager.GetString("ConfigEditor_Environment", Hvh4ynG8va8);
            }
        }
    }
}
