namespace ConfigSuite.Internationalization {
    public partial class StringTable {

        public static string InvalidGraphicObjectTopException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Minimum", resourceCulture);
            }
        }

        public static string InvalidGraphicObjectTopException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Number", resourceCulture);
            }
        }

        public static string InvalidGraphicObjectWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectWidthException_Number", resourceCulture);
            }
        }

        public static string InvalidGraphicWindowHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowHeightException_Number", resourceCulture);
            }
        }

        public static string InvalidGraphicWindowWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowWidthException_Number", resourceCulture);
            }
        }

        public static string InvalidHeightForms {
            get {
                return ResourceManager.GetString("InvalidHeightForms", resourceCulture);
            }
        }

        public static string InvalidIndex {
            get {
                return ResourceManager.GetString("InvalidIndex", resourceCulture);
            }
        }

        public static string InvalidIndex_Exception {
            get {
                return ResourceManager.GetString("InvalidIndex_Exception", resourceCulture);
            }
        }

        public static string InvalidItem {
            get {
                return ResourceManager.GetString("InvalidItem", resourceCulture);
            }
        }

        public static string InvalidLine {
            get {
                return ResourceManager.GetString("InvalidLine", resourceCulture);
            }
        }

        public static string InvalidOperator {
            get {
                return ResourceManager.GetString("InvalidOperator", resourceCulture);
            }
        }

        public static string InvalidParameter_ObjectOrProperty {
            get {
                return ResourceManager.GetString("InvalidParameter_ObjectOrProperty", resourceCulture);
            }
        }

        public static string InvalidScreenTag {
            get {
                return ResourceManager.GetString("InvalidScreenTag", resourceCulture);
            }
        }

        public static string InvalidSuffix {
            get {
                return ResourceManager.GetString("InvalidSuffix", resourceCulture);
            }
        }

        public static string InvalidSuffixName {
            get {
                return ResourceManager.GetString("InvalidSuffixName", resourceCulture);
            }
        }

        public static string InvalidTagName {
            get {
                return ResourceManager.GetString("InvalidTagName", resourceCulture);
            }
        }

        public static string InvalidTagName_Message {
            get {
                return ResourceManager.GetString("InvalidTagName_Message", resourceCulture);
            }
        }

        public static string InvalidTagRagerException_Number {
            get {
                return ResourceManager.GetString("InvalidTagRagerException_Number", resourceCulture);
            }
        }

        public static string InvalidType_Message {
            get {
                return ResourceManager.GetString("InvalidType_Message", resourceCulture);
            }
        }

        public static string InvalidUnit {
            get {
                return ResourceManager.GetString("InvalidUnit", resourceCulture);
            }
        }

        public static string InvalidWidthForms {
            get {
                return ResourceManager.GetString("InvalidWidthForms", resourceCulture);
            }
        }

        public static string IPValidationRules_InvalidIP {
            get {
                return ResourceManager.GetString("IPValidationRules_InvalidIP", resourceCulture);
            }
        }

        public static string IPValidationRules_IPNullOrEmpty {
            get {
                return ResourceManager.GetString("IPValidationRules_IPNullOrEmpty", resourceCulture);
            }
        }

        public static string IsDynamicColor {
            get {
                return ResourceManager.GetString("IsDynamicColor", resourceCulture);
            }
        }

        public static string ItemConfig_BackgroundColor {
            get {
                return ResourceManager.GetString("ItemConfig_BackgroundColor", resourceCulture);
            }
        }

        public static string ItemConfig_ColumnAppearance {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnAppearance", resourceCulture);
            }
        }

        public static string ItemConfig_ColumnDetails {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnDetails", resourceCulture);
            }
        }

        public static string ItemConfig_ColumnLogic {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnLogic", resourceCulture);
            }
        }

        public static string ItemConfig_ColumnType {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnType", resourceCulture);
            }
        }

        public static string ItemConfig_Header {
            get {
                return ResourceManager.GetString("ItemConfig_Header", resourceCulture);
            }
        }

        public static string ItemConfig_Height {
            get {
                return ResourceManager.GetString("ItemConfig_Height", resourceCulture);
            }
        }

        public static string ItemConfig_Path {
            get {
                return ResourceManager.GetString("ItemConfig_Path", resourceCulture);
            }
        }

        public static string ItemConfig_Width {
            get {
                return ResourceManager.GetString("ItemConfig_Width", resourceCulture);
            }
        }

        public static string ItemId_Exception {
            get {
                return ResourceManager.GetString("ItemId_Exception", resourceCulture);
            }
        }

        public static string ItemIds_Exception {
            get {
                return ResourceManager.GetString("ItemIds_Exception", resourceCulture);
            }
        }

        public static string ItemList_Text {
            get {
                return ResourceManager.GetString("ItemList_Text", resourceCulture);
            }
        }

        public static string ItemObject_Button {
            get {
                return ResourceManager.GetString("ItemObject_Button", resourceCulture);
            }
        }

        public static string ItemObject_CheckBox {
            get {
                return ResourceManager.GetString("ItemObject_CheckBox", resourceCulture);
            }
        }

        public static string ItemObject_Combobox {
            get {
                return ResourceManager.GetString("ItemObject_Combobox", resourceCulture);
            }
        }

        public static string ItemObject_Image {
            get {
                return ResourceManager.GetString("ItemObject_Image", resourceCulture);
            }
        }

        public static string ItemObject_Text {
            get {
                return ResourceManager.GetString("ItemObject_Text", resourceCulture);
            }
        }

        public static string Items_Exception {
            get {
                return ResourceManager.GetString("Items_Exception", resourceCulture);
            }
        }

        public static string Kernel_CantLoadFileBasicTypeName {
            get {
                return ResourceManager.GetString("Kernel_CantLoadFileBasicTypeName", resourceCulture);
            }
        }

        public static string KeyNotFound_Error {
            get {
                return ResourceManager.GetString("KeyNotFound_Error", resourceCulture);
            }
        }

        public static string Lanaguage_RemoveMainLanguage {
            get {
                return ResourceManager.GetString("Lanaguage_RemoveMainLanguage", resourceCulture);
            }
        }

        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        public static string Language_ApplicationLanguage {
            get {
                return ResourceManager.GetString("Language_ApplicationLanguage", resourceCulture);
            }
        }

        public static string Language_Description {
            get {
                return ResourceManager.GetString("Language_Description", resourceCulture);
            }
        }

        public static string Language_Enable {
            get {
                return ResourceManager.GetString("Language_Enable", resourceCulture);
            }
        }

        public static string Language_Enable_NoLanguage {
            get {
                return ResourceManager.GetString("Language_Enable_NoLanguage", resourceCulture);
            }
        }

        public static string Language_ImportIsDirty {
            get {
                return ResourceManager.GetString("Language_ImportIsDirty", resourceCulture);
            }
        }

        public static string Language_ImportOverwrite {
            get {
                return ResourceManager.GetString("Language_ImportOverwrite", resourceCulture);
            }
        }

        public static string Language_InvalidRemove {
            get {
                return ResourceManager.GetString("Language_InvalidRemove", resourceCulture);
            }
        }

        public static string Language_IsDirtMessage {
            get {
                return ResourceManager.GetString("Language_IsDirtMessage", resourceCulture);
            }
        }

        public static string Language_Key {
            get {
                return ResourceManager.GetString("Language_Key", resourceCulture);
            }
        }

        public static string Language_KeyInUse {
            get {
                return ResourceManager.GetString("Language_KeyInUse", resourceCulture);
            }
        }

        public static string Language_LanguageChanged {
            get {
                return ResourceManager.GetString("Language_LanguageChanged", resourceCulture);
            }
        }

        public static string Language_LanguageDisabled {
            get {
                return ResourceManager.GetString("Language_LanguageDisabled", resourceCulture);
            }
        }

        public static string Language_LanguageNotFound {
            get {
                return ResourceManager.GetString("Language_LanguageNotFound", resourceCulture);
            }
        }

        public static string Language_Name {
            get {
                return ResourceManager.GetString("Language_Name", resourceCulture);
            }
        }

        public static string Language_Remove {
            get {
                return ResourceManager.GetString("Language_Remove", resourceCulture);
            }
        }

        public static string Language_Remove_Header {
            get {
                return ResourceManager.GetString("Language_Remove_Header", resourceCulture);
            }
        }

        public static string LanguageEditor_Name {
            get {
                return ResourceManager.GetString("LanguageEditor_Name", resourceCulture);
            }
        }

        public static string Languages_ExportError {
            get {
                return ResourceManager.GetString("Languages_ExportError", resourceCulture);
            }
        }

        public static string Languages_ExportSuccefully {
            get {
                return ResourceManager.GetString("Languages_ExportSuccefully", resourceCulture);
            }
        }

        public static string Launcher_AddOnWindowsStartup_Overwrite {
            get {
                return ResourceManager.GetString("Launcher_AddOnWindowsStartup_Overwrite", resourceCulture);
            }
        }

        public static string Launcher_Browser {
            get {
                return ResourceManager.GetString("Launcher_Browser", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_DataWatcher {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_DataWatcher", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_Designer {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Designer", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_Licensing {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Licensing", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_Redundancy {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Redundancy", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_RemoteTools {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_RemoteTools", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Runtime", resourceCulture);
            }
        }

        public static string Launcher_Button_Desc_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Viewer", resourceCulture);
            }
        }

        public static string Launcher_Create {
            get {
                return ResourceManager.GetString("Launcher_Create", resourceCulture);
            }
        }

        public static string Launcher_DataWatcher {
            get {
                return ResourceManager.GetString("Launcher_DataWatcher", resourceCulture);
            }
        }

        public static string Launcher_DataWatcher2 {
            get {
                return ResourceManager.GetString("Launcher_DataWatcher2", resourceCulture);
            }
        }

        public static string Launcher_DataWathcer_Description {
            get {
                return ResourceManager.GetString("Launcher_DataWathcer_Description", resourceCulture);
            }
        }

        public static string Launcher_DataWathcer_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_DataWathcer_SubTitle", resourceCulture);
            }
        }

        public static string Launcher_Designer {
            get {
                return ResourceManager.GetString("Launcher_Designer", resourceCulture);
            }
        }

        public static string Launcher_Designer_Description {
            get {
                return ResourceManager.GetString("Launcher_Designer_Description", resourceCulture);
            }
        }

        public static string Launcher_Designer_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Designer_Subtitle1", resourceCulture);
            }
        }

        public static string Launcher_Designer_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Designer_Subtitle2", resourceCulture);
            }
        }

        public static string Launcher_Error_Message_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Error_Message_Runtime", resourceCulture);
            }
        }

        public static string Launcher_Error_Message_WebPage {
            get {
                return ResourceManager.GetString("Launcher_Error_Message_WebPage", resourceCulture);
            }
        }

        public static string Launcher_Execute_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Execute_Viewer", resourceCulture);
            }
        }

        public static string Launcher_Helper {
            get {
                return ResourceManager.GetString("Launcher_Helper", resourceCulture);
            }
        }

        public static string Launcher_Helper_Description1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description1", resourceCulture);
            }
        }

        public static string Launcher_Helper_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description2", resourceCulture);
            }
        }

        public static string Launcher_Helper_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description3", resourceCulture);
            }
        }

        public static string Launcher_Helper_Description4 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description4", resourceCulture);
            }
        }

        public static string Launcher_Helper_Option1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option1", resourceCulture);
            }
        }

        public static string Launcher_Helper_Option2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option2", resourceCulture);
            }
        }

        public static string Launcher_Helper_Option3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option3", resourceCulture);
            }
        }

        public static string Launcher_Helper_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle1", resourceCulture);
            }
        }

        public static string Launcher_Helper_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle2", resourceCulture);
            }
        }

        public static string Launcher_Helper_Subtitle3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle3", resourceCulture);
            }
        }

        public static string Launcher_Helper_Subtitle4 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle4", resourceCulture);
            }
        }

        public static string Launcher_Home {
            get {
                return ResourceManager.GetString("Launcher_Home", resourceCulture);
            }
        }

        public static string Launcher_Home_Description {
            get {
                return ResourceManager.GetString("Launcher_Home_Description", resourceCulture);
            }
        }

        public static string Launcher_Home_Description1 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description1", resourceCulture);
            }
        }

        public static string Launcher_Home_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description2", resourceCulture);
            }
        }

        public static string Launcher_Home_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description3", resourceCulture);
            }
        }

        public static string Launcher_Home_Title {
            get {
                return ResourceManager.GetString("Launcher_Home_Title", resourceCulture);
            }
        }

        public static string Launcher_Home_Title1 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title1", resourceCulture);
            }
        }

        public static string Launcher_Home_Title2 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title2", resourceCulture);
            }
        }

        public static string Launcher_Home_Title3 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title3", resourceCulture);
            }
        }

        public static string Launcher_Home_WebPage {
            get {
                return ResourceManager.GetString("Launcher_Home_WebPage", resourceCulture);
            }
        }

        public static string Launcher_LastUpdate {
            get {
                return ResourceManager.GetString("Launcher_LastUpdate", resourceCulture);
            }
        }

        public static string Launcher_LearnMore {
            get {
                return ResourceManager.GetString("Launcher_LearnMore", resourceCulture);
            }
        }

        public static string Launcher_Licensing {
            get {
                return ResourceManager.GetString("Launcher_Licensing", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Description {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description2", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description3", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle1", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle2", resourceCulture);
            }
        }

        public static string Launcher_Licensing_Subtitle3 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle3", resourceCulture);
            }
        }

        public static string Launcher_Open {
            get {
                return ResourceManager.GetString("Launcher_Open", resourceCulture);
            }
        }

        public static string Launcher_ProjectName {
            get {
                return ResourceManager.GetString("Launcher_ProjectName", resourceCulture);
            }
        }

        public static string Launcher_ProjectPath {
            get {
                return ResourceManager.GetString("Launcher_ProjectPath", resourceCulture);
            }
        }

        public static string Launcher_Redundancy {
            get {
                return ResourceManager.GetString("Launcher_Redundancy", resourceCulture);
            }
        }

        public static string Launcher_Redundancy_Description {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_Description", resourceCulture);
            }
        }

        public static string Launcher_Redundancy_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_Description2", resourceCulture);
            }
        }

        public static string Launcher_Redundancy_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_SubTitle", resourceCulture);
            }
        }

        public static string Launcher_Redundancy_SubTitle2 {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_SubTitle2", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools_Description1 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description1", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools_Description2 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description2", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools_Description3 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description3", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_SubTitle", resourceCulture);
            }
        }

        public static string Launcher_RemoteTools2 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools2", resourceCulture);
            }
        }

        public static string Launcher_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Runtime", resourceCulture);
            }
        }

        public static string Launcher_Runtime_AlreadyExecuting {
            get {
                return ResourceManager.GetString("Launcher_Runtime_AlreadyExecuting", resourceCulture);
            }
        }

        public static string Launcher_Runtime_CreateShortcut {
            get {
                return ResourceManager.GetString("Launcher_Runtime_CreateShortcut", resourceCulture);
            }
        }

        public static string Launcher_Runtime_Description {
            get {
                return ResourceManager.GetString("Launcher_Runtime_Description", resourceCulture);
            }
        }

        public static string Launcher_Runtime_Subtitle {
            get {
                return ResourceManager.GetString("Launcher_Runtime_Subtitle", resourceCulture);
            }
        }

        public static string Launcher_Start {
            get {
                return ResourceManager.GetString("Launcher_Start", resourceCulture);
            }
        }

        public static string Launcher_StartDemo {
            get {
                return ResourceManager.GetString("Launcher_StartDemo", resourceCulture);
            }
        }

        public static string Launcher_Version {
            get {
                return ResourceManager.GetString("Launcher_Version", resourceCulture);
            }
        }

        public static string Launcher_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Viewer", resourceCulture);
            }
        }

        public static string Launcher_Viewer_Description {
            get {
                return ResourceManager.GetString("Launcher_Viewer_Description", resourceCulture);
            }
        }

        public static string Launcher_Viewer_ImageDescription {
            get {
                return ResourceManager.GetString("Launcher_Viewer_ImageDescription", resourceCulture);
            }
        }

        public static string Launcher_Viewer_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_Viewer_SubTitle", resourceCulture);
            }
        }

        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }

        public static string LegendSize_Error {
            get {
                return ResourceManager.GetString("LegendSize_Error", resourceCulture);
            }
        }

        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }

        public static string License_AlreadyFound {
            get {
                return ResourceManager.GetString("License_AlreadyFound", resourceCulture);
            }
        }

        public static string License_AlreadyValidated {
            get {
                return ResourceManager.GetString("License_AlreadyValidated", resourceCulture);
            }
        }

        public static string License_Close {
            get {
                return ResourceManager.GetString("License_Close", resourceCulture);
            }
        }

        public static string License_Deactivate {
            get {
                return ResourceManager.GetString("License_Deactivate", resourceCulture);
            }
        }

        public static string License_Deactivate_Code {
            get {
                return ResourceManager.GetString("License_Deactivate_Code", resourceCulture);
            }
        }

        public static string License_Deactivate_Confirm {
            get {
                return ResourceManager.GetString("License_Deactivate_Confirm", resourceCulture);
            }
        }

        public static string License_Deactivate_Error {
            get {
                return ResourceManager.GetString("License_Deactivate_Error", resourceCulture);
            }
        }

        public static string License_Error {
            get {
                return ResourceManager.GetString("License_Error", resourceCulture);
            }
        }

        public static string License_error_target_smaller {
            get {
                return ResourceManager.GetString("License_error_target_smaller", resourceCulture);
            }
        }

        public static string License_FilterLicense {
            get {
                return ResourceManager.GetString("License_FilterLicense", resourceCulture);
            }
        }

        public static string License_FilterReactivation {
            get {
                return ResourceManager.GetString("License_FilterReactivation", resourceCulture);
            }
        }

        public static string License_FilterTxt {
            get {
                return ResourceManager.GetString("License_FilterTxt", resourceCulture);
            }
        }

        public static string License_GenerateHID {
            get {
                return ResourceManager.GetString("License_GenerateHID", resourceCulture);
            }
        }

        public static string License_HIDNotFound {
            get {
                return ResourceManager.GetString("License_HIDNotFound", resourceCulture);
            }
        }

        public static string License_Invalid {
            get {
                return ResourceManager.GetString("License_Invalid", resourceCulture);
            }
        }

        public static string License_Label_Blocked {
            get {
                return ResourceManager.GetString("License_Label_Blocked", resourceCulture);
            }
        }

        public static string License_Label_Inactive {
            get {
                return ResourceManager.GetString("License_Label_Inactive", resourceCulture);
            }
        }

        public static string License_Label_Trial {
            get {
                return ResourceManager.GetString("License_Label_Trial", resourceCulture);
            }
        }

        public static string License_Label_TrialExpired {
            get {
                return ResourceManager.GetString("License_Label_TrialExpired", resourceCulture);
            }
        }

        public static string License_LicensePath {
            get {
                return ResourceManager.GetString("License_LicensePath", resourceCulture);
            }
        }

        public static string License_Loading {
            get {
                return ResourceManager.GetString("License_Loading", resourceCulture);
            }
        }

        public static string License_NotValid {
            get {
                return ResourceManager.GetString("License_NotValid", resourceCulture);
            }
        }

        public static string License_NotValid_Anymore {
            get {
                return ResourceManager.GetString("License_NotValid_Anymore", resourceCulture);
            }
        }

        public static string License_OutputPath {
            get {
                return ResourceManager.GetString("License_OutputPath", resourceCulture);
            }
        }

        public static string License_JalleTixCode_Error {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Error", resourceCulture);
            }
        }

        public static string License_JalleTixCode_Success {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Success", resourceCulture);
            }
        }

        public static string License_ReactiveLicense {
            get {
                return ResourceManager.GetString("License_ReactiveLicense", resourceCulture);
            }
        }

        public static string License_Redundancy_Error {
            get {
                return ResourceManager.GetString("License_Redundancy_Error", resourceCulture);
            }
        }

        public static string License_Register {
            get {
                return ResourceManager.GetString("License_Register", resourceCulture);
            }
        }

        public static string License_Register_Invalid {
            get {
                return ResourceManager.GetString("License_Register_Invalid", resourceCulture);
            }
        }

        public static string License_RestartValroVo {
            get {
                return ResourceManager.GetString("License_RestartValroVo", resourceCulture);
            }
        }

        public static string License_SendCode {
            get {
                return ResourceManager.GetString("License_SendCode", resourceCulture);
            }
        }

        public static string License_Sucess {
            get {
                return ResourceManager.GetString("License_Sucess", resourceCulture);
            }
        }

        public static string License_Validate {
            get {
                return ResourceManager.GetString("License_Validate", resourceCulture);
            }
        }

        public static string License_Validate_Error_DongleNotFound {
            get {
                return ResourceManager.GetString("License_Validate_Error_DongleNotFound", resourceCulture);
            }
        }

        public static string License_WrongFormat {
            get {
                return ResourceManager.GetString("License_WrongFormat", resourceCulture);
            }
        }

        public static string License_WrongLicense {
            get {
                return ResourceManager.GetString("License_WrongLicense", resourceCulture);
            }
        }

        public static string LicenseApi_NoResponse_Error {
            get {
                return ResourceManager.GetString("LicenseApi_NoResponse_Error", resourceCulture);
            }
        }

        public static string LicenseApi_NoResponse_Tries {
            get {
                return ResourceManager.GetString("LicenseApi_NoResponse_Tries", resourceCulture);
            }
        }

        public static string LicenseCode_Error_NoHardkey {
            get {
                return ResourceManager.GetString("LicenseCode_Error_NoHardkey", resourceCulture);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_OneMinute {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_OneMinute", resourceCulture);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_Shutdown {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_Shutdown", resourceCulture);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_Warning {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_Warning", resourceCulture);
            }
        }

        public static string LicenseGenerator {
            get {
                return ResourceManager.GetString("LicenseGenerator", resourceCulture);
            }
        }

        public static string LicenseGenerator_Decrypt {
            get {
                return ResourceManager.GetString("LicenseGenerator_Decrypt", resourceCulture);
            }
        }

        public static string LicenseGenerator_Error {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error", resourceCulture);
            }
        }

        public static string LicenseGenerator_Error_Empty {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Empty", resourceCulture);
            }
        }

        public static string LicenseGenerator_Error_Invalid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Invalid", resourceCulture);
            }
        }

        public static string LicenseGenerator_Guid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Guid", resourceCulture);
            }
        }

        public static string LicenseGenerator_HardwareId {
            get {
                return ResourceManager.GetString("LicenseGenerator_HardwareId", resourceCulture);
            }
        }

        public static string LicenseGenerator_IdLicense {
            get {
                return ResourceManager.GetString("LicenseGenerator_IdLicense", resourceCulture);
            }
        }

        public static string LicenseGenerator_OK {
            get {
                return ResourceManager.GetString("LicenseGenerator_OK", resourceCulture);
            }
        }

        public static string LicenseRegister_Advanced {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced", resourceCulture);
            }
        }

        public static string LicenseRegister_Advanced_Regenerate_File {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced_Regenerate_File", resourceCulture);
            }
        }

        public static string LicenseRegister_Advanced_Title {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced_Title", resourceCulture);
            }
        }

        public static string LicenseRegister_Clients {
            get {
                return ResourceManager.GetString("LicenseRegister_Clients", resourceCulture);
            }
        }
    }
}
