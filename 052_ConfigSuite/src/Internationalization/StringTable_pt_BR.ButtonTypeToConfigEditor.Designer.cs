namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {
        
        public static string ButtonTypeAction {
            get {
                return ResourceManager.GetString("ButtonTypeAction", resourceCulture);
            }
        }
        
        public static string ButtonTypeClose {
            get {
                return ResourceManager.GetString("ButtonTypeClose", resourceCulture);
            }
        }
        
        public static string ButtonTypeCloseOpen {
            get {
                return ResourceManager.GetString("ButtonTypeCloseOpen", resourceCulture);
            }
        }
        
        public static string ButtonTypeOpen {
            get {
                return ResourceManager.GetString("ButtonTypeOpen", resourceCulture);
            }
        }
        
        public static string ButtonTypeScript {
            get {
                return ResourceManager.GetString("ButtonTypeScript", resourceCulture);
            }
        }
        
        public static string Cache_Exception {
            get {
                return ResourceManager.GetString("Cache_Exception", resourceCulture);
            }
        }
        
        public static string CancelHTMLProcess {
            get {
                return ResourceManager.GetString("CancelHTMLProcess", resourceCulture);
            }
        }
        
        public static string CannotModifyEmptyDataRect {
            get {
                return ResourceManager.GetString("CannotModifyEmptyDataRect", resourceCulture);
            }
        }
        
        public static string CantDeleteProfile {
            get {
                return ResourceManager.GetString("CantDeleteProfile", resourceCulture);
            }
        }
        
        public static string CantDeleteUser {
            get {
                return ResourceManager.GetString("CantDeleteUser", resourceCulture);
            }
        }
        
        public static string CantMove {
            get {
                return ResourceManager.GetString("CantMove", resourceCulture);
            }
        }
        
        public static string Category_Alarm {
            get {
                return ResourceManager.GetString("Category_Alarm", resourceCulture);
            }
        }
        
        public static string Category_AlarmFalse {
            get {
                return ResourceManager.GetString("Category_AlarmFalse", resourceCulture);
            }
        }
        
        public static string Category_AlarmTrue {
            get {
                return ResourceManager.GetString("Category_AlarmTrue", resourceCulture);
            }
        }
        
        public static string Category_Angle {
            get {
                return ResourceManager.GetString("Category_Angle", resourceCulture);
            }
        }
        
        public static string Category_Appearance {
            get {
                return ResourceManager.GetString("Category_Appearance", resourceCulture);
            }
        }
        
        public static string Category_Brushes {
            get {
                return ResourceManager.GetString("Category_Brushes", resourceCulture);
            }
        }
        
        public static string Category_Configuration {
            get {
                return ResourceManager.GetString("Category_Configuration", resourceCulture);
            }
        }
        
        public static string Category_Doc {
            get {
                return ResourceManager.GetString("Category_Doc", resourceCulture);
            }
        }
        
        public static string Category_GraphicProperties {
            get {
                return ResourceManager.GetString("Category_GraphicProperties", resourceCulture);
            }
        }
        
        public static string Category_HotKey {
            get {
                return ResourceManager.GetString("Category_HotKey", resourceCulture);
            }
        }
        
        public static string Category_Info {
            get {
                return ResourceManager.GetString("Category_Info", resourceCulture);
            }
        }
        
        public static string Category_Layout {
            get {
                return ResourceManager.GetString("Category_Layout", resourceCulture);
            }
        }
        
        public static string Category_Properties {
            get {
                return ResourceManager.GetString("Category_Properties", resourceCulture);
            }
        }
        
        public static string Gview_Script {
            get {
                return ResourceManager.GetString("Gview_Script", resourceCulture);
            }
        }
        
        public static string Gview_Script_ToolTip {
            get {
                return ResourceManager.GetString("Gview_Script_ToolTip", resourceCulture);
            }
        }
        
        public static string Category_Script {
            get {
                return ResourceManager.GetString("Category_Script", resourceCulture);
            }
        }
        
        public static string Category_Security {
            get {
                return ResourceManager.GetString("Category_Security", resourceCulture);
            }
        }
        
        public static string Category_Tag {
            get {
                return ResourceManager.GetString("Category_Tag", resourceCulture);
            }
        }
        
        public static string ChangedImagePath {
            get {
                return ResourceManager.GetString("ChangedImagePath", resourceCulture);
            }
        }
        
        public static string ChangeDynamicTag_Title {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_Title", resourceCulture);
            }
        }
        
        public static string ChangeDynamicTag_toDynamic_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toDynamic_ConfirmText", resourceCulture);
            }
        }
        
        public static string ChangeDynamicTag_toFixed_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toFixed_ConfirmText", resourceCulture);
            }
        }
        
        public static string ChangeLanguage {
            get {
                return ResourceManager.GetString("ChangeLanguage", resourceCulture);
            }
        }
        
        public static string ChangePassword_NewPassword {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword", resourceCulture);
            }
        }
        
        public static string ChangePassword_NewPassword2 {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword2", resourceCulture);
            }
        }
        
        public static string ChangePassword_NewPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_NewPasswordError", resourceCulture);
            }
        }
        
        public static string ChangePassword_OldPassword {
            get {
                return ResourceManager.GetString("ChangePassword_OldPassword", resourceCulture);
            }
        }
        
        public static string ChangePassword_OldPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_OldPasswordError", resourceCulture);
            }
        }
        
        public static string ChangePassword_RepeatPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_RepeatPasswordError", resourceCulture);
            }
        }
        
        public static string ChangePassword_StrongPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_StrongPasswordError", resourceCulture);
            }
        }
        
        public static string ChangePassword_Title {
            get {
                return ResourceManager.GetString("ChangePassword_Title", resourceCulture);
            }
        }
        
        public static string ChangeSkin {
            get {
                return ResourceManager.GetString("ChangeSkin", resourceCulture);
            }
        }
        
        public static string ChangeUserPassword_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserPassword_EmptyParam", resourceCulture);
            }
        }
        
        public static string ChangeUserPassword_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserPassword_Successfully", resourceCulture);
            }
        }
        
        public static string ChangeUserPassword_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserPassword_User_NotFound", resourceCulture);
            }
        }
        
        public static string ChangeUserProfile_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserProfile_EmptyParam", resourceCulture);
            }
        }
        
        public static string ChangeUserProfile_Profile_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Profile_NotFound", resourceCulture);
            }
        }
        
        public static string ChangeUserProfile_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Successfully", resourceCulture);
            }
        }
        
        public static string ChangeUserProfile_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_User_NotFound", resourceCulture);
            }
        }
        
        public static string Chart_Add_Members {
            get {
                return ResourceManager.GetString("Chart_Add_Members", resourceCulture);
            }
        }
        
        public static string Chart_AxisColor {
            get {
                return ResourceManager.GetString("Chart_AxisColor", resourceCulture);
            }
        }
        
        public static string Chart_BackgroundColor {
            get {
                return ResourceManager.GetString("Chart_BackgroundColor", resourceCulture);
            }
        }
        
        public static string Chart_DecimalCount {
            get {
                return ResourceManager.GetString("Chart_DecimalCount", resourceCulture);
            }
        }
        
        public static string Chart_DynamicVector {
            get {
                return ResourceManager.GetString("Chart_DynamicVector", resourceCulture);
            }
        }
        
        public static string Chart_FloatToInt {
            get {
                return ResourceManager.GetString("Chart_FloatToInt", resourceCulture);
            }
        }
        
        public static string Chart_LegendColor {
            get {
                return ResourceManager.GetString("Chart_LegendColor", resourceCulture);
            }
        }
        
        public static string Chart_PlotAreaColor {
            get {
                return ResourceManager.GetString("Chart_PlotAreaColor", resourceCulture);
            }
        }
        
        public static string Chart_RoundValues {
            get {
                return ResourceManager.GetString("Chart_RoundValues", resourceCulture);
            }
        }
        
        public static string Chart_Series_Header {
            get {
                return ResourceManager.GetString("Chart_Series_Header", resourceCulture);
            }
        }
        
        public static string Chart_Series_Label {
            get {
                return ResourceManager.GetString("Chart_Series_Label", resourceCulture);
            }
        }
        
        public static string Chart_Series_Tag {
            get {
                return ResourceManager.GetString("Chart_Series_Tag", resourceCulture);
            }
        }
        
        public static string Chart_SeriesColor_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesColor_Label", resourceCulture);
            }
        }
        
        public static string Chart_SeriesTitle_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesTitle_Label", resourceCulture);
            }
        }
        
        public static string Chart_ShowGridBorder {
            get {
                return ResourceManager.GetString("Chart_ShowGridBorder", resourceCulture);
            }
        }
        
        public static string Chart_ShowHorizontalLines {
            get {
                return ResourceManager.GetString("Chart_ShowHorizontalLines", resourceCulture);
            }
        }
        
        public static string Chart_ShowMarkers {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers", resourceCulture);
            }
        }
        
        public static string Chart_ShowMarkers_Tooltip {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers_Tooltip", resourceCulture);
            }
        }
        
        public static string Chart_ShowVerticalLines {
            get {
                return ResourceManager.GetString("Chart_ShowVerticalLines", resourceCulture);
            }
        }
        
        public static string Chart_TitleColor {
            get {
                return ResourceManager.GetString("Chart_TitleColor", resourceCulture);
            }
        }
        
        public static string Chart_Type_Label {
            get {
                return ResourceManager.GetString("Chart_Type_Label", resourceCulture);
            }
        }

        public static string ChartConfig_AxisAutoScale {
            get {
                return ResourceManager.GetString("ChartConfig_AxisAutoScale", resourceCulture);
            }
        }
        
        public static string ChartConfig_AxisX {
            get {
                return ResourceManager.GetString("ChartConfig_AxisX", resourceCulture);
            }
        }
        
        public static string ChartConfig_AxisY {
            get {
                return ResourceManager.GetString("ChartConfig_AxisY", resourceCulture);
            }
        }
        
        public static string ChartConfig_Categories {
            get {
                return ResourceManager.GetString("ChartConfig_Categories", resourceCulture);
            }
        }
        
        public static string ChartConfig_Color {
            get {
                return ResourceManager.GetString("ChartConfig_Color", resourceCulture);
            }
        }
        
        public static string ChartConfig_Colors {
            get {
                return ResourceManager.GetString("ChartConfig_Colors", resourceCulture);
            }
        }
        
        public static string ChartConfig_InitialPointsCount {
            get {
                return ResourceManager.GetString("ChartConfig_InitialPointsCount", resourceCulture);
            }
        }
        
        public static string ChartConfig_IsDefaultColors {
            get {
                return ResourceManager.GetString("ChartConfig_IsDefaultColors", resourceCulture);
            }
        }
        
        public static string ChartConfig_Legend {
            get {
                return ResourceManager.GetString("ChartConfig_Legend", resourceCulture);
            }
        }
        
        public static string ChartConfig_Series {
            get {
                return ResourceManager.GetString("ChartConfig_Series", resourceCulture);
            }
        }
        
        public static string ChartConfig_ShowLine {
            get {
                return ResourceManager.GetString("ChartConfig_ShowLine", resourceCulture);
            }
        }
        
        public static string ChartConfig_Type {
            get {
                return ResourceManager.GetString("ChartConfig_Type", resourceCulture);
            }
        }
        
        public static string ChartConfig_Value {
            get {
                return ResourceManager.GetString("ChartConfig_Value", resourceCulture);
            }
        }
        
        public static string ChartConfig_ValueLabel {
            get {
                return ResourceManager.GetString("ChartConfig_ValueLabel", resourceCulture);
            }
        }
        
        public static string ChartConfig_Values {
            get {
                return ResourceManager.GetString("ChartConfig_Values", resourceCulture);
            }
        }
        
        public static string ChartConfigurationHeaderConfig {
            get {
                return ResourceManager.GetString("ChartConfigurationHeaderConfig", resourceCulture);
            }
        }
        
        public static string ClearDynamicTagInvalidTag {
            get {
                return ResourceManager.GetString("ClearDynamicTagInvalidTag", resourceCulture);
            }
        }
        
        public static string ClearEvents_TypeError {
            get {
                return ResourceManager.GetString("ClearEvents_TypeError", resourceCulture);
            }
        }
        
        public static string ClearLog {
            get {
                return ResourceManager.GetString("ClearLog", resourceCulture);
            }
        }
        
        public static string Clipboard_Error {
            get {
                return ResourceManager.GetString("Clipboard_Error", resourceCulture);
            }
        }
        
        public static string ColorMode_Original {
            get {
                return ResourceManager.GetString("ColorMode_Original", resourceCulture);
            }
        }
        
        public static string ColorMode_Shaded {
            get {
                return ResourceManager.GetString("ColorMode_Shaded", resourceCulture);
            }
        }
        
        public static string ColorMode_Solid {
            get {
                return ResourceManager.GetString("ColorMode_Solid", resourceCulture);
            }
        }
        
        public static string ColorPicker_GradientLinearHorizontal_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearHorizontal_Tooltip", resourceCulture);
            }
        }
        
        public static string ColorPicker_GradientLinearVertical_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearVertical_Tooltip", resourceCulture);
            }
        }
        
        public static string ColorPicker_GradientRadial_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientRadial_Tooltip", resourceCulture);
            }
        }
        
        public static string ColorPicker_SwapColors_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_SwapColors_Tooltip", resourceCulture);
            }
        }
        
        public static string Colors_Title {
            get {
                return ResourceManager.GetString("Colors_Title", resourceCulture);
            }
        }
        
        public static string ComboBox_FontStyle_Header {
            get {
                return ResourceManager.GetString("ComboBox_FontStyle_Header", resourceCulture);
            }
        }
        
        public static string ComboBoxItemConfig_AddNewItem {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_AddNewItem", resourceCulture);
            }
        }
        
        public static string ComboBoxItemConfig_Background {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_Background", resourceCulture);
            }
        }

        public static string ComboBoxItemConfig_HeaderItems {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HeaderItems", resourceCulture);
            }
        }

        public static string ComboBoxItemConfig_HorizontalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HorizontalAlignment", resourceCulture);
            }
        }

        public static string ComboBoxItemConfig_VerticalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_VerticalAlignment", resourceCulture);
            }
        }
        
        public static string CommBounds {
            get {
                return ResourceManager.GetString("CommBounds", resourceCulture);
            }
        }
        
        public static string CommEndDate {
            get {
                return ResourceManager.GetString("CommEndDate", resourceCulture);
            }
        }
        
        public static string CommInitialTag {
            get {
                return ResourceManager.GetString("CommInitialTag", resourceCulture);
            }
        }
        
        public static string CommItemType {
            get {
                return ResourceManager.GetString("CommItemType", resourceCulture);
            }
        }
        
        public static string CommNumberOfValues {
            get {
                return ResourceManager.GetString("CommNumberOfValues", resourceCulture);
            }
        }
        
        public static string CommonParameters_Description {
            get {
                return ResourceManager.GetString("CommonParameters_Description", resourceCulture);
            }
        }
        
        public static string CommResampleInterval {
            get {
                return ResourceManager.GetString("CommResampleInterval", resourceCulture);
            }
        }
        
        public static string CommStartDate {
            get {
                return ResourceManager.GetString("CommStartDate", resourceCulture);
            }
        }
        
        public static string CommSync {
            get {
                return ResourceManager.GetString("CommSync", resourceCulture);
            }
        }
        
        public static string CommTagReplace {
            get {
                return ResourceManager.GetString("CommTagReplace", resourceCulture);
            }
        }
        
        public static string CommTagReplaceTitle {
            get {
                return ResourceManager.GetString("CommTagReplaceTitle", resourceCulture);
            }
        }
        
        public static string Communication_Communication {
            get {
                return ResourceManager.GetString("Communication_Communication", resourceCulture);
            }
        }
        
        public static string Communication_Frequency {
            get {
                return ResourceManager.GetString("Communication_Frequency", resourceCulture);
            }
        }
        
        public static string Communication_FrequencyDescription {
            get {
                return ResourceManager.GetString("Communication_FrequencyDescription", resourceCulture);
            }
        }
        
        public static string Communication_FrequencyFieldName {
            get {
                return ResourceManager.GetString("Communication_FrequencyFieldName", resourceCulture);
            }
        }
        
        public static string Communication_Group {
            get {
                return ResourceManager.GetString("Communication_Group", resourceCulture);
            }
        }
        
        public static string Communication_Item {
            get {
                return ResourceManager.GetString("Communication_Item", resourceCulture);
            }
        }
        
        public static string Communication_LinearReturn {
            get {
                return ResourceManager.GetString("Communication_LinearReturn", resourceCulture);
            }
        }
        
        public static string Communication_None {
            get {
                return ResourceManager.GetString("Communication_None", resourceCulture);
            }
        }
        
        public static string Communication_NumberOfValuesError {
            get {
                return ResourceManager.GetString("Communication_NumberOfValuesError", resourceCulture);
            }
        }
        
        public static string Communication_Period {
            get {
                return ResourceManager.GetString("Communication_Period", resourceCulture);
            }
        }
        
        public static string Communication_PeriodDescription {
            get {
                return ResourceManager.GetString("Communication_PeriodDescription", resourceCulture);
            }
        }
        
        public static string Communication_Phase {
            get {
                return ResourceManager.GetString("Communication_Phase", resourceCulture);
            }
        }
        
        public static string Communication_PhaseFieldName {
            get {
                return ResourceManager.GetString("Communication_PhaseFieldName", resourceCulture);
            }
        }
        
        public static string Communication_RandomFrequency_Error {
            get {
                return ResourceManager.GetString("Communication_RandomFrequency_Error", resourceCulture);
            }
        }
        
        public static string Communication_Ratio_InvalidMaxValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidMaxValue", resourceCulture);
            }
        }
        
        public static string Communication_Ratio_InvalidSyntax {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidSyntax", resourceCulture);
            }
        }
        
        public static string Communication_Ratio_InvalidValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidValue", resourceCulture);
            }
        }
        
        public static string Communication_Ratio_PeriodSamples_Error {
            get {
                return ResourceManager.GetString("Communication_Ratio_PeriodSamples_Error", resourceCulture);
            }
        }
        
        public static string Communication_Ratio_UndefinedValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_UndefinedValue", resourceCulture);
            }
        }
        
        public static string Communication_Sample {
            get {
                return ResourceManager.GetString("Communication_Sample", resourceCulture);
            }
        }
        
        public static string Communication_SampleDescription {
            get {
                return ResourceManager.GetString("Communication_SampleDescription", resourceCulture);
            }
        }
        
        public static string Communication_SampleFieldName {
            get {
                return ResourceManager.GetString("Communication_SampleFieldName", resourceCulture);
            }
        }
        
        public static string Communication_Server {
            get {
                return ResourceManager.GetString("Communication_Server", resourceCulture);
            }
        }
        
        public static string Communication_Simulation_Random_Numbers {
            get {
                return ResourceManager.GetString("Communication_Simulation_Random_Numbers", resourceCulture);
            }
        }
        
        public static string Communication_Simulation_Type_Linear {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Linear", resourceCulture);
            }
        }
        
        public static string Communication_Simulation_Type_SemiSineDown {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineDown", resourceCulture);
            }
        }
        
        public static string Communication_Simulation_Type_SemiSineUp {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineUp", resourceCulture);
            }
        }
        
        public static string Communication_Simulation_Type_Sine {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Sine", resourceCulture);
            }
        }
        
        public static string Communication_SineSamples_Error {
            get {
                return ResourceManager.GetString("Communication_SineSamples_Error", resourceCulture);
            }
        }
        
        public static string Communication_Type {
            get {
                return ResourceManager.GetString("Communication_Type", resourceCulture);
            }
        }
        
        public static string CompileApp_Caption {
            get {
                return ResourceManager.GetString("CompileApp_Caption", resourceCulture);
            }
        }
        
        public static string CompileApp_Description {
            get {
                return ResourceManager.GetString("CompileApp_Description", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0006 {
            get {
                return ResourceManager.GetString("CompilerE_CS0006", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0007 {
            get {
                return ResourceManager.GetString("CompilerE_CS0007", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0015 {
            get {
                return ResourceManager.GetString("CompilerE_CS0015", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0016 {
            get {
                return ResourceManager.GetString("CompilerE_CS0016", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0019 {
            get {
                return ResourceManager.GetString("CompilerE_CS0019", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0029 {
            get {
                return ResourceManager.GetString("CompilerE_CS0029", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0034 {
            get {
                return ResourceManager.GetString("CompilerE_CS0034", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0038 {
            get {
                return ResourceManager.GetString("CompilerE_CS0038", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0039 {
            get {
                return ResourceManager.GetString("CompilerE_CS0039", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0050 {
            get {
                return ResourceManager.GetString("CompilerE_CS0050", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0051 {
            get {
                return ResourceManager.GetString("CompilerE_CS0051", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0052 {
            get {
                return ResourceManager.GetString("CompilerE_CS0052", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0071 {
            get {
                return ResourceManager.GetString("CompilerE_CS0071", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0103 {
            get {
                return ResourceManager.GetString("CompilerE_CS0103", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0106 {
            get {
                return ResourceManager.GetString("CompilerE_CS0106", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0115 {
            get {
                return ResourceManager.GetString("CompilerE_CS0115", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0116 {
            get {
                return ResourceManager.GetString("CompilerE_CS0116", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0120 {
            get {
                return ResourceManager.GetString("CompilerE_CS0120", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0122 {
            get {
                return ResourceManager.GetString("CompilerE_CS0122", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0134 {
            get {
                return ResourceManager.GetString("CompilerE_CS0134", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0151 {
            get {
                return ResourceManager.GetString("CompilerE_CS0151", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0163 {
            get {
                return ResourceManager.GetString("CompilerE_CS0163", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0165 {
            get {
                return ResourceManager.GetString("CompilerE_CS0165", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0173 {
            get {
                return ResourceManager.GetString("CompilerE_CS0173", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0178 {
            get {
                return ResourceManager.GetString("CompilerE_CS0178", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0188 {
            get {
                return ResourceManager.GetString("CompilerE_CS0188", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0201 {
            get {
                return ResourceManager.GetString("CompilerE_CS0201", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0229 {
            get {
                return ResourceManager.GetString("CompilerE_CS0229", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0233 {
            get {
                return ResourceManager.GetString("CompilerE_CS0233", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0246 {
            get {
                return ResourceManager.GetString("CompilerE_CS0246", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0260 {
            get {
                return ResourceManager.GetString("CompilerE_CS0260", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0266 {
            get {
                return ResourceManager.GetString("CompilerE_CS0266", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0269 {
            get {
                return ResourceManager.GetString("CompilerE_CS0269", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0270 {
            get {
                return ResourceManager.GetString("CompilerE_CS0270", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0304 {
            get {
                return ResourceManager.GetString("CompilerE_CS0304", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0310 {
            get {
                return ResourceManager.GetString("CompilerE_CS0310", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0311 {
            get {
                return ResourceManager.GetString("CompilerE_CS0311", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0413 {
            get {
                return ResourceManager.GetString("CompilerE_CS0413", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0417 {
            get {
                return ResourceManager.GetString("CompilerE_CS0417", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0433 {
            get {
                return ResourceManager.GetString("CompilerE_CS0433", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0445 {
            get {
                return ResourceManager.GetString("CompilerE_CS0445", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0446 {
            get {
                return ResourceManager.GetString("CompilerE_CS0446", resourceCulture);
            }
        }
        
        public static string CompilerE_CS0504 {
            get {
                return ResourceManager.GetString("CompilerE_CS0504", resourceCulture);
            }
        }
        
        public static string CompilerE_CS1002 {
            get {
                return ResourceManager.GetString("CompilerE_CS1002", resourceCulture);
            }
        }
        
        public static string CompilerE_CS1059 {
            get {
                return ResourceManager.GetString("CompilerE_CS1059", resourceCulture);
            }
        }
        
        public static string CompilerE_CS1513 {
            get {
                return ResourceManager.GetString("CompilerE_CS1513", resourceCulture);
            }
        }
        
        public static string CompileValidateApp_Canceled {
            get {
                return ResourceManager.GetString("CompileValidateApp_Canceled", resourceCulture);
            }
        }
        
        public static string CompileValidateApp_Finishing {
            get {
                return ResourceManager.GetString("CompileValidateApp_Finishing", resourceCulture);
            }
        }
        
        public static string CompileValidateApp_LoadingDocuments {
            get {
                return ResourceManager.GetString("CompileValidateApp_LoadingDocuments", resourceCulture);
            }
        }
        
        public static string CompileValidateApp_SaveDocumentsChangesText {
            get {
                return ResourceManager.GetString("CompileValidateApp_SaveDocumentsChangesText", resourceCulture);
            }
        }
        
        public static string Config_Can_Be_Lost {
            get {
                return ResourceManager.GetString("Config_Can_Be_Lost", resourceCulture);
            }
        }
        
        public static string ConfigEditor_DateTimeFormat {
            get {
                return ResourceManager.GetString("ConfigEditor_DateTimeFormat", resourceCulture);
            }
        }
        
        public static string ConfigEditor_Environment {
            get {
                return ResourceManager.GetString("ConfigEditor_Environment", resourceCulture);
            }
        }
    }
}
