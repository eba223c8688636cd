namespace ConfigSuite.Internationalization {
    public partial class StringTable {

        public static string InvalidGraphicObjectTopException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Minimum", eD54ywBtt6v);
            }
        }

        public static string InvalidGraphicObjectTopException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Number", eD54ywBtt6v);
            }
        }

        public static string InvalidGraphicObjectWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectWidthException_Number", eD54ywBtt6v);
            }
        }

        public static string InvalidGraphicWindowHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowHeightException_Number", eD54ywBtt6v);
            }
        }

        public static string InvalidGraphicWindowWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowWidthException_Number", eD54ywBtt6v);
            }
        }

        public static string InvalidHeightForms {
            get {
                return ResourceManager.GetString("InvalidHeightForms", eD54ywBtt6v);
            }
        }

        public static string InvalidIndex {
            get {
                return ResourceManager.GetString("InvalidIndex", eD54ywBtt6v);
            }
        }

        public static string InvalidIndex_Exception {
            get {
                return ResourceManager.GetString("InvalidIndex_Exception", eD54ywBtt6v);
            }
        }

        public static string InvalidItem {
            get {
                return ResourceManager.GetString("InvalidItem", eD54ywBtt6v);
            }
        }

        public static string InvalidLine {
            get {
                return ResourceManager.GetString("InvalidLine", eD54ywBtt6v);
            }
        }

        public static string InvalidOperator {
            get {
                return ResourceManager.GetString("InvalidOperator", eD54ywBtt6v);
            }
        }

        public static string InvalidParameter_ObjectOrProperty {
            get {
                return ResourceManager.GetString("InvalidParameter_ObjectOrProperty", eD54ywBtt6v);
            }
        }

        public static string InvalidScreenTag {
            get {
                return ResourceManager.GetString("InvalidScreenTag", eD54ywBtt6v);
            }
        }

        public static string InvalidSuffix {
            get {
                return ResourceManager.GetString("InvalidSuffix", eD54ywBtt6v);
            }
        }

        public static string InvalidSuffixName {
            get {
                return ResourceManager.GetString("InvalidSuffixName", eD54ywBtt6v);
            }
        }

        public static string InvalidTagName {
            get {
                return ResourceManager.GetString("InvalidTagName", eD54ywBtt6v);
            }
        }

        public static string InvalidTagName_Message {
            get {
                return ResourceManager.GetString("InvalidTagName_Message", eD54ywBtt6v);
            }
        }

        public static string InvalidTagRagerException_Number {
            get {
                return ResourceManager.GetString("InvalidTagRagerException_Number", eD54ywBtt6v);
            }
        }

        public static string InvalidType_Message {
            get {
                return ResourceManager.GetString("InvalidType_Message", eD54ywBtt6v);
            }
        }

        public static string InvalidUnit {
            get {
                return ResourceManager.GetString("InvalidUnit", eD54ywBtt6v);
            }
        }

        public static string InvalidWidthForms {
            get {
                return ResourceManager.GetString("InvalidWidthForms", eD54ywBtt6v);
            }
        }

        public static string IPValidationRules_InvalidIP {
            get {
                return ResourceManager.GetString("IPValidationRules_InvalidIP", eD54ywBtt6v);
            }
        }

        public static string IPValidationRules_IPNullOrEmpty {
            get {
                return ResourceManager.GetString("IPValidationRules_IPNullOrEmpty", eD54ywBtt6v);
            }
        }

        public static string IsDynamicColor {
            get {
                return ResourceManager.GetString("IsDynamicColor", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_BackgroundColor {
            get {
                return ResourceManager.GetString("ItemConfig_BackgroundColor", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_ColumnAppearance {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnAppearance", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_ColumnDetails {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnDetails", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_ColumnLogic {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnLogic", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_ColumnType {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnType", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_Header {
            get {
                return ResourceManager.GetString("ItemConfig_Header", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_Height {
            get {
                return ResourceManager.GetString("ItemConfig_Height", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_Path {
            get {
                return ResourceManager.GetString("ItemConfig_Path", eD54ywBtt6v);
            }
        }

        public static string ItemConfig_Width {
            get {
                return ResourceManager.GetString("ItemConfig_Width", eD54ywBtt6v);
            }
        }

        public static string ItemId_Exception {
            get {
                return ResourceManager.GetString("ItemId_Exception", eD54ywBtt6v);
            }
        }

        public static string ItemIds_Exception {
            get {
                return ResourceManager.GetString("ItemIds_Exception", eD54ywBtt6v);
            }
        }

        public static string ItemList_Text {
            get {
                return ResourceManager.GetString("ItemList_Text", eD54ywBtt6v);
            }
        }

        public static string ItemObject_Button {
            get {
                return ResourceManager.GetString("ItemObject_Button", eD54ywBtt6v);
            }
        }

        public static string ItemObject_CheckBox {
            get {
                return ResourceManager.GetString("ItemObject_CheckBox", eD54ywBtt6v);
            }
        }

        public static string ItemObject_Combobox {
            get {
                return ResourceManager.GetString("ItemObject_Combobox", eD54ywBtt6v);
            }
        }

        public static string ItemObject_Image {
            get {
                return ResourceManager.GetString("ItemObject_Image", eD54ywBtt6v);
            }
        }

        public static string ItemObject_Text {
            get {
                return ResourceManager.GetString("ItemObject_Text", eD54ywBtt6v);
            }
        }

        public static string Items_Exception {
            get {
                return ResourceManager.GetString("Items_Exception", eD54ywBtt6v);
            }
        }

        public static string Kernel_CantLoadFileBasicTypeName {
            get {
                return ResourceManager.GetString("Kernel_CantLoadFileBasicTypeName", eD54ywBtt6v);
            }
        }

        public static string KeyNotFound_Error {
            get {
                return ResourceManager.GetString("KeyNotFound_Error", eD54ywBtt6v);
            }
        }

        public static string Lanaguage_RemoveMainLanguage {
            get {
                return ResourceManager.GetString("Lanaguage_RemoveMainLanguage", eD54ywBtt6v);
            }
        }

        public static string Language {
            get {
                return ResourceManager.GetString("Language", eD54ywBtt6v);
            }
        }

        public static string Language_ApplicationLanguage {
            get {
                return ResourceManager.GetString("Language_ApplicationLanguage", eD54ywBtt6v);
            }
        }

        public static string Language_Description {
            get {
                return ResourceManager.GetString("Language_Description", eD54ywBtt6v);
            }
        }

        public static string Language_Enable {
            get {
                return ResourceManager.GetString("Language_Enable", eD54ywBtt6v);
            }
        }

        public static string Language_Enable_NoLanguage {
            get {
                return ResourceManager.GetString("Language_Enable_NoLanguage", eD54ywBtt6v);
            }
        }

        public static string Language_ImportIsDirty {
            get {
                return ResourceManager.GetString("Language_ImportIsDirty", eD54ywBtt6v);
            }
        }

        public static string Language_ImportOverwrite {
            get {
                return ResourceManager.GetString("Language_ImportOverwrite", eD54ywBtt6v);
            }
        }

        public static string Language_InvalidRemove {
            get {
                return ResourceManager.GetString("Language_InvalidRemove", eD54ywBtt6v);
            }
        }

        public static string Language_IsDirtMessage {
            get {
                return ResourceManager.GetString("Language_IsDirtMessage", eD54ywBtt6v);
            }
        }

        public static string Language_Key {
            get {
                return ResourceManager.GetString("Language_Key", eD54ywBtt6v);
            }
        }

        public static string Language_KeyInUse {
            get {
                return ResourceManager.GetString("Language_KeyInUse", eD54ywBtt6v);
            }
        }

        public static string Language_LanguageChanged {
            get {
                return ResourceManager.GetString("Language_LanguageChanged", eD54ywBtt6v);
            }
        }

        public static string Language_LanguageDisabled {
            get {
                return ResourceManager.GetString("Language_LanguageDisabled", eD54ywBtt6v);
            }
        }

        public static string Language_LanguageNotFound {
            get {
                return ResourceManager.GetString("Language_LanguageNotFound", eD54ywBtt6v);
            }
        }

        public static string Language_Name {
            get {
                return ResourceManager.GetString("Language_Name", eD54ywBtt6v);
            }
        }

        public static string Language_Remove {
            get {
                return ResourceManager.GetString("Language_Remove", eD54ywBtt6v);
            }
        }

        public static string Language_Remove_Header {
            get {
                return ResourceManager.GetString("Language_Remove_Header", eD54ywBtt6v);
            }
        }

        public static string LanguageEditor_Name {
            get {
                return ResourceManager.GetString("LanguageEditor_Name", eD54ywBtt6v);
            }
        }

        public static string Languages_ExportError {
            get {
                return ResourceManager.GetString("Languages_ExportError", eD54ywBtt6v);
            }
        }

        public static string Languages_ExportSuccefully {
            get {
                return ResourceManager.GetString("Languages_ExportSuccefully", eD54ywBtt6v);
            }
        }

        public static string Launcher_AddOnWindowsStartup_Overwrite {
            get {
                return ResourceManager.GetString("Launcher_AddOnWindowsStartup_Overwrite", eD54ywBtt6v);
            }
        }

        public static string Launcher_Browser {
            get {
                return ResourceManager.GetString("Launcher_Browser", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_DataWatcher {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_DataWatcher", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_Designer {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Designer", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_Licensing {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Licensing", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_Redundancy {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Redundancy", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_RemoteTools {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_RemoteTools", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Runtime", eD54ywBtt6v);
            }
        }

        public static string Launcher_Button_Desc_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Button_Desc_Viewer", eD54ywBtt6v);
            }
        }

        public static string Launcher_Create {
            get {
                return ResourceManager.GetString("Launcher_Create", eD54ywBtt6v);
            }
        }

        public static string Launcher_DataWatcher {
            get {
                return ResourceManager.GetString("Launcher_DataWatcher", eD54ywBtt6v);
            }
        }

        public static string Launcher_DataWatcher2 {
            get {
                return ResourceManager.GetString("Launcher_DataWatcher2", eD54ywBtt6v);
            }
        }

        public static string Launcher_DataWathcer_Description {
            get {
                return ResourceManager.GetString("Launcher_DataWathcer_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_DataWathcer_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_DataWathcer_SubTitle", eD54ywBtt6v);
            }
        }

        public static string Launcher_Designer {
            get {
                return ResourceManager.GetString("Launcher_Designer", eD54ywBtt6v);
            }
        }

        public static string Launcher_Designer_Description {
            get {
                return ResourceManager.GetString("Launcher_Designer_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Designer_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Designer_Subtitle1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Designer_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Designer_Subtitle2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Error_Message_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Error_Message_Runtime", eD54ywBtt6v);
            }
        }

        public static string Launcher_Error_Message_WebPage {
            get {
                return ResourceManager.GetString("Launcher_Error_Message_WebPage", eD54ywBtt6v);
            }
        }

        public static string Launcher_Execute_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Execute_Viewer", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper {
            get {
                return ResourceManager.GetString("Launcher_Helper", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Description1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Description4 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Description4", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Option1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Option2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Option3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Option3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Subtitle3 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Helper_Subtitle4 {
            get {
                return ResourceManager.GetString("Launcher_Helper_Subtitle4", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home {
            get {
                return ResourceManager.GetString("Launcher_Home", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Description {
            get {
                return ResourceManager.GetString("Launcher_Home_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Description1 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Home_Description3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Title {
            get {
                return ResourceManager.GetString("Launcher_Home_Title", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Title1 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Title2 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_Title3 {
            get {
                return ResourceManager.GetString("Launcher_Home_Title3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Home_WebPage {
            get {
                return ResourceManager.GetString("Launcher_Home_WebPage", eD54ywBtt6v);
            }
        }

        public static string Launcher_LastUpdate {
            get {
                return ResourceManager.GetString("Launcher_LastUpdate", eD54ywBtt6v);
            }
        }

        public static string Launcher_LearnMore {
            get {
                return ResourceManager.GetString("Launcher_LearnMore", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing {
            get {
                return ResourceManager.GetString("Launcher_Licensing", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Description {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Description3 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Description3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Subtitle1 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle1", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Subtitle2 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Licensing_Subtitle3 {
            get {
                return ResourceManager.GetString("Launcher_Licensing_Subtitle3", eD54ywBtt6v);
            }
        }

        public static string Launcher_Open {
            get {
                return ResourceManager.GetString("Launcher_Open", eD54ywBtt6v);
            }
        }

        public static string Launcher_ProjectName {
            get {
                return ResourceManager.GetString("Launcher_ProjectName", eD54ywBtt6v);
            }
        }

        public static string Launcher_ProjectPath {
            get {
                return ResourceManager.GetString("Launcher_ProjectPath", eD54ywBtt6v);
            }
        }

        public static string Launcher_Redundancy {
            get {
                return ResourceManager.GetString("Launcher_Redundancy", eD54ywBtt6v);
            }
        }

        public static string Launcher_Redundancy_Description {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Redundancy_Description2 {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_Description2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Redundancy_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_SubTitle", eD54ywBtt6v);
            }
        }

        public static string Launcher_Redundancy_SubTitle2 {
            get {
                return ResourceManager.GetString("Launcher_Redundancy_SubTitle2", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools_Description1 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description1", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools_Description2 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description2", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools_Description3 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_Description3", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools_SubTitle", eD54ywBtt6v);
            }
        }

        public static string Launcher_RemoteTools2 {
            get {
                return ResourceManager.GetString("Launcher_RemoteTools2", eD54ywBtt6v);
            }
        }

        public static string Launcher_Runtime {
            get {
                return ResourceManager.GetString("Launcher_Runtime", eD54ywBtt6v);
            }
        }

        public static string Launcher_Runtime_AlreadyExecuting {
            get {
                return ResourceManager.GetString("Launcher_Runtime_AlreadyExecuting", eD54ywBtt6v);
            }
        }

        public static string Launcher_Runtime_CreateShortcut {
            get {
                return ResourceManager.GetString("Launcher_Runtime_CreateShortcut", eD54ywBtt6v);
            }
        }

        public static string Launcher_Runtime_Description {
            get {
                return ResourceManager.GetString("Launcher_Runtime_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Runtime_Subtitle {
            get {
                return ResourceManager.GetString("Launcher_Runtime_Subtitle", eD54ywBtt6v);
            }
        }

        public static string Launcher_Start {
            get {
                return ResourceManager.GetString("Launcher_Start", eD54ywBtt6v);
            }
        }

        public static string Launcher_StartDemo {
            get {
                return ResourceManager.GetString("Launcher_StartDemo", eD54ywBtt6v);
            }
        }

        public static string Launcher_Version {
            get {
                return ResourceManager.GetString("Launcher_Version", eD54ywBtt6v);
            }
        }

        public static string Launcher_Viewer {
            get {
                return ResourceManager.GetString("Launcher_Viewer", eD54ywBtt6v);
            }
        }

        public static string Launcher_Viewer_Description {
            get {
                return ResourceManager.GetString("Launcher_Viewer_Description", eD54ywBtt6v);
            }
        }

        public static string Launcher_Viewer_ImageDescription {
            get {
                return ResourceManager.GetString("Launcher_Viewer_ImageDescription", eD54ywBtt6v);
            }
        }

        public static string Launcher_Viewer_SubTitle {
            get {
                return ResourceManager.GetString("Launcher_Viewer_SubTitle", eD54ywBtt6v);
            }
        }

        public static string Left {
            get {
                return ResourceManager.GetString("Left", eD54ywBtt6v);
            }
        }

        public static string LegendSize_Error {
            get {
                return ResourceManager.GetString("LegendSize_Error", eD54ywBtt6v);
            }
        }

        public static string License {
            get {
                return ResourceManager.GetString("License", eD54ywBtt6v);
            }
        }

        public static string License_AlreadyFound {
            get {
                return ResourceManager.GetString("License_AlreadyFound", eD54ywBtt6v);
            }
        }

        public static string License_AlreadyValidated {
            get {
                return ResourceManager.GetString("License_AlreadyValidated", eD54ywBtt6v);
            }
        }

        public static string License_Close {
            get {
                return ResourceManager.GetString("License_Close", eD54ywBtt6v);
            }
        }

        public static string License_Deactivate {
            get {
                return ResourceManager.GetString("License_Deactivate", eD54ywBtt6v);
            }
        }

        public static string License_Deactivate_Code {
            get {
                return ResourceManager.GetString("License_Deactivate_Code", eD54ywBtt6v);
            }
        }

        public static string License_Deactivate_Confirm {
            get {
                return ResourceManager.GetString("License_Deactivate_Confirm", eD54ywBtt6v);
            }
        }

        public static string License_Deactivate_Error {
            get {
                return ResourceManager.GetString("License_Deactivate_Error", eD54ywBtt6v);
            }
        }

        public static string License_Error {
            get {
                return ResourceManager.GetString("License_Error", eD54ywBtt6v);
            }
        }

        public static string License_error_target_smaller {
            get {
                return ResourceManager.GetString("License_error_target_smaller", eD54ywBtt6v);
            }
        }

        public static string License_FilterLicense {
            get {
                return ResourceManager.GetString("License_FilterLicense", eD54ywBtt6v);
            }
        }

        public static string License_FilterReactivation {
            get {
                return ResourceManager.GetString("License_FilterReactivation", eD54ywBtt6v);
            }
        }

        public static string License_FilterTxt {
            get {
                return ResourceManager.GetString("License_FilterTxt", eD54ywBtt6v);
            }
        }

        public static string License_GenerateHID {
            get {
                return ResourceManager.GetString("License_GenerateHID", eD54ywBtt6v);
            }
        }

        public static string License_HIDNotFound {
            get {
                return ResourceManager.GetString("License_HIDNotFound", eD54ywBtt6v);
            }
        }

        public static string License_Invalid {
            get {
                return ResourceManager.GetString("License_Invalid", eD54ywBtt6v);
            }
        }

        public static string License_Label_Blocked {
            get {
                return ResourceManager.GetString("License_Label_Blocked", eD54ywBtt6v);
            }
        }

        public static string License_Label_Inactive {
            get {
                return ResourceManager.GetString("License_Label_Inactive", eD54ywBtt6v);
            }
        }

        public static string License_Label_Trial {
            get {
                return ResourceManager.GetString("License_Label_Trial", eD54ywBtt6v);
            }
        }

        public static string License_Label_TrialExpired {
            get {
                return ResourceManager.GetString("License_Label_TrialExpired", eD54ywBtt6v);
            }
        }

        public static string License_LicensePath {
            get {
                return ResourceManager.GetString("License_LicensePath", eD54ywBtt6v);
            }
        }

        public static string License_Loading {
            get {
                return ResourceManager.GetString("License_Loading", eD54ywBtt6v);
            }
        }

        public static string License_NotValid {
            get {
                return ResourceManager.GetString("License_NotValid", eD54ywBtt6v);
            }
        }

        public static string License_NotValid_Anymore {
            get {
                return ResourceManager.GetString("License_NotValid_Anymore", eD54ywBtt6v);
            }
        }

        public static string License_OutputPath {
            get {
                return ResourceManager.GetString("License_OutputPath", eD54ywBtt6v);
            }
        }

        public static string License_JalleTixCode_Error {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Error", eD54ywBtt6v);
            }
        }

        public static string License_JalleTixCode_Success {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Success", eD54ywBtt6v);
            }
        }

        public static string License_ReactiveLicense {
            get {
                return ResourceManager.GetString("License_ReactiveLicense", eD54ywBtt6v);
            }
        }

        public static string License_Redundancy_Error {
            get {
                return ResourceManager.GetString("License_Redundancy_Error", eD54ywBtt6v);
            }
        }

        public static string License_Register {
            get {
                return ResourceManager.GetString("License_Register", eD54ywBtt6v);
            }
        }

        public static string License_Register_Invalid {
            get {
                return ResourceManager.GetString("License_Register_Invalid", eD54ywBtt6v);
            }
        }

        public static string License_RestartValroVo {
            get {
                return ResourceManager.GetString("License_RestartValroVo", eD54ywBtt6v);
            }
        }

        public static string License_SendCode {
            get {
                return ResourceManager.GetString("License_SendCode", eD54ywBtt6v);
            }
        }

        public static string License_Sucess {
            get {
                return ResourceManager.GetString("License_Sucess", eD54ywBtt6v);
            }
        }

        public static string License_Validate {
            get {
                return ResourceManager.GetString("License_Validate", eD54ywBtt6v);
            }
        }

        public static string License_Validate_Error_DongleNotFound {
            get {
                return ResourceManager.GetString("License_Validate_Error_DongleNotFound", eD54ywBtt6v);
            }
        }

        public static string License_WrongFormat {
            get {
                return ResourceManager.GetString("License_WrongFormat", eD54ywBtt6v);
            }
        }

        public static string License_WrongLicense {
            get {
                return ResourceManager.GetString("License_WrongLicense", eD54ywBtt6v);
            }
        }

        public static string LicenseApi_NoResponse_Error {
            get {
                return ResourceManager.GetString("LicenseApi_NoResponse_Error", eD54ywBtt6v);
            }
        }

        public static string LicenseApi_NoResponse_Tries {
            get {
                return ResourceManager.GetString("LicenseApi_NoResponse_Tries", eD54ywBtt6v);
            }
        }

        public static string LicenseCode_Error_NoHardkey {
            get {
                return ResourceManager.GetString("LicenseCode_Error_NoHardkey", eD54ywBtt6v);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_OneMinute {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_OneMinute", eD54ywBtt6v);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_Shutdown {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_Shutdown", eD54ywBtt6v);
            }
        }

        public static string LicenseEngineeringOrFirstTrial_Runtime_Warning {
            get {
                return ResourceManager.GetString("LicenseEngineeringOrFirstTrial_Runtime_Warning", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator {
            get {
                return ResourceManager.GetString("LicenseGenerator", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_Decrypt {
            get {
                return ResourceManager.GetString("LicenseGenerator_Decrypt", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_Error {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_Error_Empty {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Empty", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_Error_Invalid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Invalid", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_Guid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Guid", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_HardwareId {
            get {
                return ResourceManager.GetString("LicenseGenerator_HardwareId", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_IdLicense {
            get {
                return ResourceManager.GetString("LicenseGenerator_IdLicense", eD54ywBtt6v);
            }
        }

        public static string LicenseGenerator_OK {
            get {
                return ResourceManager.GetString("LicenseGenerator_OK", eD54ywBtt6v);
            }
        }

        public static string LicenseRegister_Advanced {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced", eD54ywBtt6v);
            }
        }

        public static string LicenseRegister_Advanced_Regenerate_File {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced_Regenerate_File", eD54ywBtt6v);
            }
        }

        public static string LicenseRegister_Advanced_Title {
            get {
                return ResourceManager.GetString("LicenseRegister_Advanced_Title", eD54ywBtt6v);
            }
        }

        public static string LicenseRegister_Clients {
            get {
                return ResourceManager.GetString("LicenseRegister_Clients", eD54ywBtt6v);
            }
        }
    }
}
