namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        public static string Category_Info {
            get {
                return ResourceManager.GetString("Category_Info", eD54ywBtt6v);
            }
        }
        public static string Category_Layout {
            get {
                return ResourceManager.GetString("Category_Layout", eD54ywBtt6v);
            }
        }
        public static string Category_Properties {
            get {
                return ResourceManager.GetString("Category_Properties", eD54ywBtt6v);
            }
        }
        public static string Category_Script {
            get {
                return ResourceManager.GetString("Category_Script", eD54ywBtt6v);
            }
        }
        public static string Category_Security {
            get {
                return ResourceManager.GetString("Category_Security", eD54ywBtt6v);
            }
        }
        public static string Category_Tag {
            get {
                return ResourceManager.GetString("Category_Tag", eD54ywBtt6v);
            }
        }
        public static string ChangedImagePath {
            get {
                return ResourceManager.GetString("ChangedImagePath", eD54ywBtt6v);
            }
        }
        public static string ChangeDynamicTag_Title {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_Title", eD54ywBtt6v);
            }
        }
        public static string ChangeDynamicTag_toDynamic_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toDynamic_ConfirmText", eD54ywBtt6v);
            }
        }
        public static string ChangeDynamicTag_toFixed_ConfirmText {
            get {
                return ResourceManager.GetString("ChangeDynamicTag_toFixed_ConfirmText", eD54ywBtt6v);
            }
        }
        public static string ChangeInitialUserProfile_User {
            get {
                return ResourceManager.GetString("ChangeInitialUserProfile_User", eD54ywBtt6v);
            }
        }
        public static string ChangeLanguage {
            get {
                return ResourceManager.GetString("ChangeLanguage", eD54ywBtt6v);
            }
        }
        public static string ChangeLanguage_LanguageNotFound1 {
            get {
                return ResourceManager.GetString("ChangeLanguage_LanguageNotFound1", eD54ywBtt6v);
            }
        }
        public static string ChangeLanguage_LanguageNotFound2 {
            get {
                return ResourceManager.GetString("ChangeLanguage_LanguageNotFound2", eD54ywBtt6v);
            }
        }
        public static string ChangeLanguage_NeedToRestartApplication1 {
            get {
                return ResourceManager.GetString("ChangeLanguage_NeedToRestartApplication1", eD54ywBtt6v);
            }
        }
        public static string ChangeLanguage_NeedToRestartApplication2 {
            get {
                return ResourceManager.GetString("ChangeLanguage_NeedToRestartApplication2", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_NewPassword {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_NewPassword2 {
            get {
                return ResourceManager.GetString("ChangePassword_NewPassword2", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_NewPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_NewPasswordError", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_OldPassword {
            get {
                return ResourceManager.GetString("ChangePassword_OldPassword", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_OldPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_OldPasswordError", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_RepeatPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_RepeatPasswordError", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_StrongPasswordError {
            get {
                return ResourceManager.GetString("ChangePassword_StrongPasswordError", eD54ywBtt6v);
            }
        }
        public static string ChangePassword_Title {
            get {
                return ResourceManager.GetString("ChangePassword_Title", eD54ywBtt6v);
            }
        }
        public static string ChangeSkin {
            get {
                return ResourceManager.GetString("ChangeSkin", eD54ywBtt6v);
            }
        }
        public static string ChangeTableType_Proprietary_Error {
            get {
                return ResourceManager.GetString("ChangeTableType_Proprietary_Error", eD54ywBtt6v);
            }
        }
        public static string ChangeUserPassword_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserPassword_EmptyParam", eD54ywBtt6v);
            }
        }
        public static string ChangeUserPassword_Error_OldPassword {
            get {
                return ResourceManager.GetString("ChangeUserPassword_Error_OldPassword", eD54ywBtt6v);
            }
        }
        public static string ChangeUserPassword_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserPassword_Successfully", eD54ywBtt6v);
            }
        }
        public static string ChangeUserPassword_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserPassword_User_NotFound", eD54ywBtt6v);
            }
        }
        public static string ChangeUserProfile_EmptyParam {
            get {
                return ResourceManager.GetString("ChangeUserProfile_EmptyParam", eD54ywBtt6v);
            }
        }
        public static string ChangeUserProfile_Profile_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Profile_NotFound", eD54ywBtt6v);
            }
        }
        public static string ChangeUserProfile_Successfully {
            get {
                return ResourceManager.GetString("ChangeUserProfile_Successfully", eD54ywBtt6v);
            }
        }
        public static string ChangeUserProfile_User_NotFound {
            get {
                return ResourceManager.GetString("ChangeUserProfile_User_NotFound", eD54ywBtt6v);
            }
        }
        public static string Channel_CannotSave_MoreThanOne {
            get {
                return ResourceManager.GetString("Channel_CannotSave_MoreThanOne", eD54ywBtt6v);
            }
        }
        public static string Chart_Add_Members {
            get {
                return ResourceManager.GetString("Chart_Add_Members", eD54ywBtt6v);
            }
        }
        public static string Chart_AxisColor {
            get {
                return ResourceManager.GetString("Chart_AxisColor", eD54ywBtt6v);
            }
        }
        public static string Chart_BackgroundColor {
            get {
                return ResourceManager.GetString("Chart_BackgroundColor", eD54ywBtt6v);
            }
        }
        public static string Chart_DecimalCount {
            get {
                return ResourceManager.GetString("Chart_DecimalCount", eD54ywBtt6v);
            }
        }
        public static string Chart_DynamicVector {
            get {
                return ResourceManager.GetString("Chart_DynamicVector", eD54ywBtt6v);
            }
        }
        public static string Chart_FloatToInt {
            get {
                return ResourceManager.GetString("Chart_FloatToInt", eD54ywBtt6v);
            }
        }
        public static string Chart_LegendColor {
            get {
                return ResourceManager.GetString("Chart_LegendColor", eD54ywBtt6v);
            }
        }
        public static string Chart_PlotArea_Image_web {
            get {
                return ResourceManager.GetString("Chart_PlotArea_Image_web", eD54ywBtt6v);
            }
        }
        public static string Chart_PlotAreaColor {
            get {
                return ResourceManager.GetString("Chart_PlotAreaColor", eD54ywBtt6v);
            }
        }
        public static string Chart_RoundValues {
            get {
                return ResourceManager.GetString("Chart_RoundValues", eD54ywBtt6v);
            }
        }
        public static string Chart_Series_Header {
            get {
                return ResourceManager.GetString("Chart_Series_Header", eD54ywBtt6v);
            }
        }
        public static string Chart_Series_Label {
            get {
                return ResourceManager.GetString("Chart_Series_Label", eD54ywBtt6v);
            }
        }
        public static string Chart_Series_Tag {
            get {
                return ResourceManager.GetString("Chart_Series_Tag", eD54ywBtt6v);
            }
        }
        public static string Chart_SeriesColor_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesColor_Label", eD54ywBtt6v);
            }
        }
        public static string Chart_SeriesTitle_Label {
            get {
                return ResourceManager.GetString("Chart_SeriesTitle_Label", eD54ywBtt6v);
            }
        }
        public static string Chart_ShowGridBorder {
            get {
                return ResourceManager.GetString("Chart_ShowGridBorder", eD54ywBtt6v);
            }
        }
        public static string Chart_ShowHorizontalLines {
            get {
                return ResourceManager.GetString("Chart_ShowHorizontalLines", eD54ywBtt6v);
            }
        }
        public static string Chart_ShowMarkers {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers", eD54ywBtt6v);
            }
        }
        public static string Chart_ShowMarkers_Tooltip {
            get {
                return ResourceManager.GetString("Chart_ShowMarkers_Tooltip", eD54ywBtt6v);
            }
        }
        public static string Chart_ShowVerticalLines {
            get {
                return ResourceManager.GetString("Chart_ShowVerticalLines", eD54ywBtt6v);
            }
        }
        public static string Chart_TitleColor {
            get {
                return ResourceManager.GetString("Chart_TitleColor", eD54ywBtt6v);
            }
        }
        public static string Chart_Type_Label {
            get {
                return ResourceManager.GetString("Chart_Type_Label", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_AxisAutoScale {
            get {
                return ResourceManager.GetString("ChartConfig_AxisAutoScale", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_AxisX {
            get {
                return ResourceManager.GetString("ChartConfig_AxisX", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_AxisY {
            get {
                return ResourceManager.GetString("ChartConfig_AxisY", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Categories {
            get {
                return ResourceManager.GetString("ChartConfig_Categories", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Color {
            get {
                return ResourceManager.GetString("ChartConfig_Color", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Colors {
            get {
                return ResourceManager.GetString("ChartConfig_Colors", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_InitialPointsCount {
            get {
                return ResourceManager.GetString("ChartConfig_InitialPointsCount", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_IsDefaultColors {
            get {
                return ResourceManager.GetString("ChartConfig_IsDefaultColors", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Legend {
            get {
                return ResourceManager.GetString("ChartConfig_Legend", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Series {
            get {
                return ResourceManager.GetString("ChartConfig_Series", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_ShowLine {
            get {
                return ResourceManager.GetString("ChartConfig_ShowLine", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Type {
            get {
                return ResourceManager.GetString("ChartConfig_Type", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Value {
            get {
                return ResourceManager.GetString("ChartConfig_Value", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_ValueLabel {
            get {
                return ResourceManager.GetString("ChartConfig_ValueLabel", eD54ywBtt6v);
            }
        }
        public static string ChartConfig_Values {
            get {
                return ResourceManager.GetString("ChartConfig_Values", eD54ywBtt6v);
            }
        }
        public static string ChartConfigurationHeaderConfig {
            get {
                return ResourceManager.GetString("ChartConfigurationHeaderConfig", eD54ywBtt6v);
            }
        }
        public static string ChartHistoricalData {
            get {
                return ResourceManager.GetString("ChartHistoricalData", eD54ywBtt6v);
            }
        }
        public static string ChartHistoricalDataEndDate {
            get {
                return ResourceManager.GetString("ChartHistoricalDataEndDate", eD54ywBtt6v);
            }
        }
        public static string ChartHistoricalDataStartDate {
            get {
                return ResourceManager.GetString("ChartHistoricalDataStartDate", eD54ywBtt6v);
            }
        }
        public static string CheckClientsConnected_Debug0 {
            get {
                return ResourceManager.GetString("CheckClientsConnected_Debug0", eD54ywBtt6v);
            }
        }
        public static string CheckClientsConnected_Debug1 {
            get {
                return ResourceManager.GetString("CheckClientsConnected_Debug1", eD54ywBtt6v);
            }
        }
        public static string CheckClientsConnected_Debug2 {
            get {
                return ResourceManager.GetString("CheckClientsConnected_Debug2", eD54ywBtt6v);
            }
        }
        public static string ClearDynamicTagInvalidTag {
            get {
                return ResourceManager.GetString("ClearDynamicTagInvalidTag", eD54ywBtt6v);
            }
        }
        public static string ClearEvents_TypeError {
            get {
                return ResourceManager.GetString("ClearEvents_TypeError", eD54ywBtt6v);
            }
        }
        public static string ClearLog {
            get {
                return ResourceManager.GetString("ClearLog", eD54ywBtt6v);
            }
        }
        public static string Clipboard_Error {
            get {
                return ResourceManager.GetString("Clipboard_Error", eD54ywBtt6v);
            }
        }
        public static string Colon {
            get {
                return ResourceManager.GetString("Colon", eD54ywBtt6v);
            }
        }
        public static string ColorMode_Original {
            get {
                return ResourceManager.GetString("ColorMode_Original", eD54ywBtt6v);
            }
        }
        public static string ColorMode_Shaded {
            get {
                return ResourceManager.GetString("ColorMode_Shaded", eD54ywBtt6v);
            }
        }
        public static string ColorMode_Solid {
            get {
                return ResourceManager.GetString("ColorMode_Solid", eD54ywBtt6v);
            }
        }
        public static string ColorPicker_GradientLinearHorizontal_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearHorizontal_Tooltip", eD54ywBtt6v);
            }
        }
        public static string ColorPicker_GradientLinearVertical_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientLinearVertical_Tooltip", eD54ywBtt6v);
            }
        }
        public static string ColorPicker_GradientRadial_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_GradientRadial_Tooltip", eD54ywBtt6v);
            }
        }
        public static string ColorPicker_SwapColors_Tooltip {
            get {
                return ResourceManager.GetString("ColorPicker_SwapColors_Tooltip", eD54ywBtt6v);
            }
        }
        public static string Colors_Title {
            get {
                return ResourceManager.GetString("Colors_Title", eD54ywBtt6v);
            }
        }
        public static string ComboBox_FontStyle_Header {
            get {
                return ResourceManager.GetString("ComboBox_FontStyle_Header", eD54ywBtt6v);
            }
        }
        public static string ComboBoxItemConfig_AddNewItem {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_AddNewItem", eD54ywBtt6v);
            }
        }
        public static string ComboBoxItemConfig_Background {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_Background", eD54ywBtt6v);
            }
        }
        public static string ComboBoxItemConfig_HeaderItems {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HeaderItems", eD54ywBtt6v);
            }
        }
        public static string ComboBoxItemConfig_HorizontalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_HorizontalAlignment", eD54ywBtt6v);
            }
        }
        public static string ComboBoxItemConfig_VerticalAlignment {
            get {
                return ResourceManager.GetString("ComboBoxItemConfig_VerticalAlignment", eD54ywBtt6v);
            }
        }
        public static string CommBounds {
            get {
                return ResourceManager.GetString("CommBounds", eD54ywBtt6v);
            }
        }
        public static string CommEndDate {
            get {
                return ResourceManager.GetString("CommEndDate", eD54ywBtt6v);
            }
        }
        public static string CommInitialTag {
            get {
                return ResourceManager.GetString("CommInitialTag", eD54ywBtt6v);
            }
        }
        public static string CommItemType {
            get {
                return ResourceManager.GetString("CommItemType", eD54ywBtt6v);
            }
        }
        public static string CommNumberOfValues {
            get {
                return ResourceManager.GetString("CommNumberOfValues", eD54ywBtt6v);
            }
        }
        public static string CommonParameters_Description {
            get {
                return ResourceManager.GetString("CommonParameters_Description", eD54ywBtt6v);
            }
        }
        public static string CommResampleInterval {
            get {
                return ResourceManager.GetString("CommResampleInterval", eD54ywBtt6v);
            }
        }
        public static string CommStartDate {
            get {
                return ResourceManager.GetString("CommStartDate", eD54ywBtt6v);
            }
        }
        public static string CommSync {
            get {
                return ResourceManager.GetString("CommSync", eD54ywBtt6v);
            }
        }
        public static string CommTagReplace {
            get {
                return ResourceManager.GetString("CommTagReplace", eD54ywBtt6v);
            }
        }
        public static string CommTagReplaceTitle {
            get {
                return ResourceManager.GetString("CommTagReplaceTitle", eD54ywBtt6v);
            }
        }
        public static string Communication_Communication {
            get {
                return ResourceManager.GetString("Communication_Communication", eD54ywBtt6v);
            }
        }
        public static string Communication_Frequency {
            get {
                return ResourceManager.GetString("Communication_Frequency", eD54ywBtt6v);
            }
        }
        public static string Communication_FrequencyDescription {
            get {
                return ResourceManager.GetString("Communication_FrequencyDescription", eD54ywBtt6v);
            }
        }
        public static string Communication_FrequencyFieldName {
            get {
                return ResourceManager.GetString("Communication_FrequencyFieldName", eD54ywBtt6v);
            }
        }
        public static string Communication_Group {
            get {
                return ResourceManager.GetString("Communication_Group", eD54ywBtt6v);
            }
        }
        public static string Communication_Item {
            get {
                return ResourceManager.GetString("Communication_Item", eD54ywBtt6v);
            }
        }
        public static string Communication_LinearReturn {
            get {
                return ResourceManager.GetString("Communication_LinearReturn", eD54ywBtt6v);
            }
        }
        public static string Communication_None {
            get {
                return ResourceManager.GetString("Communication_None", eD54ywBtt6v);
            }
        }
        public static string Communication_NumberOfValuesError {
            get {
                return ResourceManager.GetString("Communication_NumberOfValuesError", eD54ywBtt6v);
            }
        }
        public static string Communication_Period {
            get {
                return ResourceManager.GetString("Communication_Period", eD54ywBtt6v);
            }
        }
        public static string Communication_PeriodDescription {
            get {
                return ResourceManager.GetString("Communication_PeriodDescription", eD54ywBtt6v);
            }
        }
        public static string Communication_Phase {
            get {
                return ResourceManager.GetString("Communication_Phase", eD54ywBtt6v);
            }
        }
        public static string Communication_PhaseFieldName {
            get {
                return ResourceManager.GetString("Communication_PhaseFieldName", eD54ywBtt6v);
            }
        }
        public static string Communication_RandomFrequency_Error {
            get {
                return ResourceManager.GetString("Communication_RandomFrequency_Error", eD54ywBtt6v);
            }
        }
        public static string Communication_Ratio_InvalidMaxValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidMaxValue", eD54ywBtt6v);
            }
        }
        public static string Communication_Ratio_InvalidSyntax {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidSyntax", eD54ywBtt6v);
            }
        }
        public static string Communication_Ratio_InvalidValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_InvalidValue", eD54ywBtt6v);
            }
        }
        public static string Communication_Ratio_PeriodSamples_Error {
            get {
                return ResourceManager.GetString("Communication_Ratio_PeriodSamples_Error", eD54ywBtt6v);
            }
        }
        public static string Communication_Ratio_UndefinedValue {
            get {
                return ResourceManager.GetString("Communication_Ratio_UndefinedValue", eD54ywBtt6v);
            }
        }
        public static string Communication_Sample {
            get {
                return ResourceManager.GetString("Communication_Sample", eD54ywBtt6v);
            }
        }
        public static string Communication_SampleDescription {
            get {
                return ResourceManager.GetString("Communication_SampleDescription", eD54ywBtt6v);
            }
        }
        public static string Communication_SampleFieldName {
            get {
                return ResourceManager.GetString("Communication_SampleFieldName", eD54ywBtt6v);
            }
        }
        public static string Communication_Server {
            get {
                return ResourceManager.GetString("Communication_Server", eD54ywBtt6v);
            }
        }
        public static string Communication_Simulation_Random_Numbers {
            get {
                return ResourceManager.GetString("Communication_Simulation_Random_Numbers", eD54ywBtt6v);
            }
        }
        public static string Communication_Simulation_Type_Linear {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Linear", eD54ywBtt6v);
            }
        }
        public static string Communication_Simulation_Type_SemiSineDown {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineDown", eD54ywBtt6v);
            }
        }
        public static string Communication_Simulation_Type_SemiSineUp {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_SemiSineUp", eD54ywBtt6v);
            }
        }
        public static string Communication_Simulation_Type_Sine {
            get {
                return ResourceManager.GetString("Communication_Simulation_Type_Sine", eD54ywBtt6v);
            }
        }
        public static string Communication_SineSamples_Error {
            get {
                return ResourceManager.GetString("Communication_SineSamples_Error", eD54ywBtt6v);
            }
        }
        public static string Communication_Type {
            get {
                return ResourceManager.GetString("Communication_Type", eD54ywBtt6v);
            }
        }
        public static string Compile_Template_Error {
            get {
                return ResourceManager.GetString("Compile_Template_Error", eD54ywBtt6v);
            }
        }
        public static string CompileApp_Caption {
            get {
                return ResourceManager.GetString("CompileApp_Caption", eD54ywBtt6v);
            }
        }
        public static string CompileApp_Description {
            get {
                return ResourceManager.GetString("CompileApp_Description", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0006 {
            get {
                return ResourceManager.GetString("CompilerE_CS0006", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0007 {
            get {
                return ResourceManager.GetString("CompilerE_CS0007", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0015 {
            get {
                return ResourceManager.GetString("CompilerE_CS0015", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0016 {
            get {
                return ResourceManager.GetString("CompilerE_CS0016", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0019 {
            get {
                return ResourceManager.GetString("CompilerE_CS0019", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0029 {
            get {
                return ResourceManager.GetString("CompilerE_CS0029", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0034 {
            get {
                return ResourceManager.GetString("CompilerE_CS0034", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0038 {
            get {
                return ResourceManager.GetString("CompilerE_CS0038", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0039 {
            get {
                return ResourceManager.GetString("CompilerE_CS0039", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0050 {
            get {
                return ResourceManager.GetString("CompilerE_CS0050", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0051 {
            get {
                return ResourceManager.GetString("CompilerE_CS0051", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0052 {
            get {
                return ResourceManager.GetString("CompilerE_CS0052", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0071 {
            get {
                return ResourceManager.GetString("CompilerE_CS0071", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0103 {
            get {
                return ResourceManager.GetString("CompilerE_CS0103", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0106 {
            get {
                return ResourceManager.GetString("CompilerE_CS0106", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0115 {
            get {
                return ResourceManager.GetString("CompilerE_CS0115", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0116 {
            get {
                return ResourceManager.GetString("CompilerE_CS0116", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0120 {
            get {
                return ResourceManager.GetString("CompilerE_CS0120", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0122 {
            get {
                return ResourceManager.GetString("CompilerE_CS0122", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0134 {
            get {
                return ResourceManager.GetString("CompilerE_CS0134", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0151 {
            get {
                return ResourceManager.GetString("CompilerE_CS0151", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0163 {
            get {
                return ResourceManager.GetString("CompilerE_CS0163", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0165 {
            get {
                return ResourceManager.GetString("CompilerE_CS0165", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0173 {
            get {
                return ResourceManager.GetString("CompilerE_CS0173", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0178 {
            get {
                return ResourceManager.GetString("CompilerE_CS0178", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0188 {
            get {
                return ResourceManager.GetString("CompilerE_CS0188", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0201 {
            get {
                return ResourceManager.GetString("CompilerE_CS0201", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0229 {
            get {
                return ResourceManager.GetString("CompilerE_CS0229", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0233 {
            get {
                return ResourceManager.GetString("CompilerE_CS0233", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0234 {
            get {
                return ResourceManager.GetString("CompilerE_CS0234", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0246 {
            get {
                return ResourceManager.GetString("CompilerE_CS0246", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0260 {
            get {
                return ResourceManager.GetString("CompilerE_CS0260", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0266 {
            get {
                return ResourceManager.GetString("CompilerE_CS0266", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0269 {
            get {
                return ResourceManager.GetString("CompilerE_CS0269", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0270 {
            get {
                return ResourceManager.GetString("CompilerE_CS0270", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0304 {
            get {
                return ResourceManager.GetString("CompilerE_CS0304", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0310 {
            get {
                return ResourceManager.GetString("CompilerE_CS0310", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0311 {
            get {
                return ResourceManager.GetString("CompilerE_CS0311", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0413 {
            get {
                return ResourceManager.GetString("CompilerE_CS0413", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0417 {
            get {
                return ResourceManager.GetString("CompilerE_CS0417", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0433 {
            get {
                return ResourceManager.GetString("CompilerE_CS0433", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0445 {
            get {
                return ResourceManager.GetString("CompilerE_CS0445", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0446 {
            get {
                return ResourceManager.GetString("CompilerE_CS0446", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS0504 {
            get {
                return ResourceManager.GetString("CompilerE_CS0504", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS1002 {
            get {
                return ResourceManager.GetString("CompilerE_CS1002", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS1059 {
            get {
                return ResourceManager.GetString("CompilerE_CS1059", eD54ywBtt6v);
            }
        }
        public static string CompilerE_CS1513 {
            get {
                return ResourceManager.GetString("CompilerE_CS1513", eD54ywBtt6v);
            }
        }
        public static string CompileValidateApp_Canceled {
            get {
                return ResourceManager.GetString("CompileValidateApp_Canceled", eD54ywBtt6v);
            }
        }
        public static string CompileValidateApp_Finishing {
            get {
                return ResourceManager.GetString("CompileValidateApp_Finishing", eD54ywBtt6v);
            }
        }
        public static string CompileValidateApp_LoadingDocuments {
            get {
                return ResourceManager.GetString("CompileValidateApp_LoadingDocuments", eD54ywBtt6v);
            }
        }
        public static string CompileValidateApp_SaveDocumentsChangesText {
            get {
                return ResourceManager.GetString("CompileValidateApp_SaveDocumentsChangesText", eD54ywBtt6v);
            }
        }
        public static string Config_Can_Be_Lost {
            get {
                return ResourceManager.GetString("Config_Can_Be_Lost", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_DateTimeFormat {
            get {
                return ResourceManager.GetString("ConfigEditor_DateTimeFormat", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_Environment {
            get {
                return ResourceManager.GetString("ConfigEditor_Environment", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_Language {
            get {
                return ResourceManager.GetString("ConfigEditor_Language", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_montaTelaConfig_Confirm_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Caption", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_montaTelaConfig_Confirm_Text {
            get {
                return ResourceManager.GetString("ConfigEditor_montaTelaConfig_Confirm_Text", eD54ywBtt6v);
            }
        }
        public static string ConfigEditor_NeedRestart_Alert_Caption {
            get {
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Caption", eD54ywBtt6v);
            }
        }
    }
}
