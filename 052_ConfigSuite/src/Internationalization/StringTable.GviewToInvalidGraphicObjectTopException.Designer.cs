namespace ConfigSuite.Internationalization {
    public partial class StringTable {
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
        public static string GView_SinglePointObjectError {
            get {
                return ResourceManager.GetString("GView_SinglePointObjectError", resourceCulture);
            }
        }
        public static string Gview_Split {
            get {
                return ResourceManager.GetString("Gview_Split", resourceCulture);
            }
        }
        public static string Gview_Split_ToolTip {
            get {
                return ResourceManager.GetString("Gview_Split_ToolTip", resourceCulture);
            }
        }
        public static string GView_SwapViews {
            get {
                return ResourceManager.GetString("GView_SwapViews", resourceCulture);
            }
        }
        public static string GView_UnlockGroupChildren {
            get {
                return ResourceManager.GetString("GView_UnlockGroupChildren", resourceCulture);
            }
        }
        public static string GViewer_Close {
            get {
                return ResourceManager.GetString("GViewer_Close", resourceCulture);
            }
        }
        public static string GViewer_Open {
            get {
                return ResourceManager.GetString("GViewer_Open", resourceCulture);
            }
        }
        public static string GViewer_Open_Filter {
            get {
                return ResourceManager.GetString("GViewer_Open_Filter", resourceCulture);
            }
        }
        public static string GViewer_Title {
            get {
                return ResourceManager.GetString("GViewer_Title", resourceCulture);
            }
        }
        public static string HDA_NumValueError {
            get {
                return ResourceManager.GetString("HDA_NumValueError", resourceCulture);
            }
        }
        public static string HDA_ResampleMessage {
            get {
                return ResourceManager.GetString("HDA_ResampleMessage", resourceCulture);
            }
        }
        public static string HdaCompetitionsItemsOPCHDADoc {
            get {
                return ResourceManager.GetString("HdaCompetitionsItemsOPCHDADoc", resourceCulture);
            }
        }
        public static string HdaCompetitionsItemsTDoc {
            get {
                return ResourceManager.GetString("HdaCompetitionsItemsTDoc", resourceCulture);
            }
        }
        public static string HDADimensionError {
            get {
                return ResourceManager.GetString("HDADimensionError", resourceCulture);
            }
        }
        public static string Help_Expression_Box_Message {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Message", resourceCulture);
            }
        }
        public static string Help_Expression_Box_Title {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Title", resourceCulture);
            }
        }
        public static string Help_Expression_Box_Tooltip {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Tooltip", resourceCulture);
            }
        }
        public static string Hi_IsEnabled {
            get {
                return ResourceManager.GetString("Hi_IsEnabled", resourceCulture);
            }
        }
        public static string Hi_Limit {
            get {
                return ResourceManager.GetString("Hi_Limit", resourceCulture);
            }
        }
        public static string Hi_Message {
            get {
                return ResourceManager.GetString("Hi_Message", resourceCulture);
            }
        }
        public static string Hi_Priority {
            get {
                return ResourceManager.GetString("Hi_Priority", resourceCulture);
            }
        }
        public static string HiHi_IsEnabled {
            get {
                return ResourceManager.GetString("HiHi_IsEnabled", resourceCulture);
            }
        }
        public static string HiHi_Limit {
            get {
                return ResourceManager.GetString("HiHi_Limit", resourceCulture);
            }
        }
        public static string HiHi_Message {
            get {
                return ResourceManager.GetString("HiHi_Message", resourceCulture);
            }
        }
        public static string HiHi_Priority {
            get {
                return ResourceManager.GetString("HiHi_Priority", resourceCulture);
            }
        }
        public static string Hist_Error_PasteInvalidTagName {
            get {
                return ResourceManager.GetString("Hist_Error_PasteInvalidTagName", resourceCulture);
            }
        }
        public static string Hist_Error_SameName {
            get {
                return ResourceManager.GetString("Hist_Error_SameName", resourceCulture);
            }
        }
        public static string History_ChangeType_Question {
            get {
                return ResourceManager.GetString("History_ChangeType_Question", resourceCulture);
            }
        }
        public static string History_ChangeType_Title {
            get {
                return ResourceManager.GetString("History_ChangeType_Title", resourceCulture);
            }
        }
        public static string History_Database {
            get {
                return ResourceManager.GetString("History_Database", resourceCulture);
            }
        }
        public static string History_Debug_Query {
            get {
                return ResourceManager.GetString("History_Debug_Query", resourceCulture);
            }
        }
        public static string History_EnableExpr_Error {
            get {
                return ResourceManager.GetString("History_EnableExpr_Error", resourceCulture);
            }
        }
        public static string History_Frequency_under {
            get {
                return ResourceManager.GetString("History_Frequency_under", resourceCulture);
            }
        }
        public static string History_HistoryType {
            get {
                return ResourceManager.GetString("History_HistoryType", resourceCulture);
            }
        }
        public static string History_ImportFail {
            get {
                return ResourceManager.GetString("History_ImportFail", resourceCulture);
            }
        }
        public static string History_Items {
            get {
                return ResourceManager.GetString("History_Items", resourceCulture);
            }
        }
        public static string History_Migrate_NoConnection {
            get {
                return ResourceManager.GetString("History_Migrate_NoConnection", resourceCulture);
            }
        }
        public static string History_NoDatabaseItem {
            get {
                return ResourceManager.GetString("History_NoDatabaseItem", resourceCulture);
            }
        }
        public static string History_Owner {
            get {
                return ResourceManager.GetString("History_Owner", resourceCulture);
            }
        }
        public static string History_SelectOne {
            get {
                return ResourceManager.GetString("History_SelectOne", resourceCulture);
            }
        }
        public static string History_SingleTable_CreateTable {
            get {
                return ResourceManager.GetString("History_SingleTable_CreateTable", resourceCulture);
            }
        }
        public static string History_Type {
            get {
                return ResourceManager.GetString("History_Type", resourceCulture);
            }
        }
        public static string HistoryEditor_Name {
            get {
                return ResourceManager.GetString("HistoryEditor_Name", resourceCulture);
            }
        }
        public static string HistoryFrequencyInvalidTagValue {
            get {
                return ResourceManager.GetString("HistoryFrequencyInvalidTagValue", resourceCulture);
            }
        }
        public static string HistoryItem_TsFormatIndex_WarningDescription {
            get {
                return ResourceManager.GetString("HistoryItem_TsFormatIndex_WarningDescription", resourceCulture);
            }
        }
        public static string HistoryItem_TsFormatIndex_WarningTitle {
            get {
                return ResourceManager.GetString("HistoryItem_TsFormatIndex_WarningTitle", resourceCulture);
            }
        }
        public static string HistoryItem_TsType_None {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_None", resourceCulture);
            }
        }
        public static string HistoryItem_TsType_TsGmt0 {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_TsGmt0", resourceCulture);
            }
        }
        public static string HistoryItem_TsType_TsLocal {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_TsLocal", resourceCulture);
            }
        }
        public static string HistoryManager_DataType_Not_Allowed {
            get {
                return ResourceManager.GetString("HistoryManager_DataType_Not_Allowed", resourceCulture);
            }
        }
        public static string HistoryManager_Debug_Save_Database {
            get {
                return ResourceManager.GetString("HistoryManager_Debug_Save_Database", resourceCulture);
            }
        }
        public static string HistoryManager_DebugHistorySave_Database {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Database", resourceCulture);
            }
        }
        public static string HistoryManager_DebugHistorySave_Database_Error {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Database_Error", resourceCulture);
            }
        }
        public static string HistoryManager_DebugHistorySave_Disk {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Disk", resourceCulture);
            }
        }
        public static string HistoryManager_DebugLog {
            get {
                return ResourceManager.GetString("HistoryManager_DebugLog", resourceCulture);
            }
        }
        public static string HistoryManager_DocumentSkipped_SystemOverload {
            get {
                return ResourceManager.GetString("HistoryManager_DocumentSkipped_SystemOverload", resourceCulture);
            }
        }
        public static string HistoryManager_InvalidTag {
            get {
                return ResourceManager.GetString("HistoryManager_InvalidTag", resourceCulture);
            }
        }
        public static string HistoryManager_OverloadSkip {
            get {
                return ResourceManager.GetString("HistoryManager_OverloadSkip", resourceCulture);
            }
        }
        public static string HistoryManager_ValueSkipped_SystemOverload {
            get {
                return ResourceManager.GetString("HistoryManager_ValueSkipped_SystemOverload", resourceCulture);
            }
        }
        public static string HistoryView_ChangingHistoryType_NewStructure {
            get {
                return ResourceManager.GetString("HistoryView_ChangingHistoryType_NewStructure", resourceCulture);
            }
        }
        public static string HistoryView_CheckTablesOnStart {
            get {
                return ResourceManager.GetString("HistoryView_CheckTablesOnStart", resourceCulture);
            }
        }
        public static string HIstoryView_Data_Integrity {
            get {
                return ResourceManager.GetString("HIstoryView_Data Integrity", resourceCulture);
            }
        }
        public static string HIstoryView_Data_Integrity1 {
            get {
                return ResourceManager.GetString("HIstoryView_Data Integrity1", resourceCulture);
            }
        }
        public static string HistoryView_DatabaseLimitation {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation", resourceCulture);
            }
        }
        public static string HistoryView_DatabaseLimitation1 {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation1", resourceCulture);
            }
        }
        public static string HistoryView_DatabaseLimitation2 {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation2", resourceCulture);
            }
        }
        public static string HistoryView_DaysToKeep {
            get {
                return ResourceManager.GetString("HistoryView_DaysToKeep", resourceCulture);
            }
        }
        public static string HistoryView_DefaultConfig {
            get {
                return ResourceManager.GetString("HistoryView_DefaultConfig", resourceCulture);
            }
        }
        public static string HistoryView_DocumentSettings {
            get {
                return ResourceManager.GetString("HistoryView_DocumentSettings", resourceCulture);
            }
        }
        public static string HistoryView_DuplicatedTableName {
            get {
                return ResourceManager.GetString("HistoryView_DuplicatedTableName", resourceCulture);
            }
        }
        public static string HistoryView_DuplicatedTags {
            get {
                return ResourceManager.GetString("HistoryView_DuplicatedTags", resourceCulture);
            }
        }
        public static string HistoryView_EnableSave {
            get {
                return ResourceManager.GetString("HistoryView_EnableSave", resourceCulture);
            }
        }
        public static string HistoryView_Frequency {
            get {
                return ResourceManager.GetString("HistoryView_Frequency", resourceCulture);
            }
        }
        public static string HistoryView_HistorySettings {
            get {
                return ResourceManager.GetString("HistoryView_HistorySettings", resourceCulture);
            }
        }
        public static string HistoryView_NeverDeleteHistory {
            get {
                return ResourceManager.GetString("HistoryView_NeverDeleteHistory", resourceCulture);
            }
        }
        public static string HistoryView_OneTablePerTag {
            get {
                return ResourceManager.GetString("HistoryView_OneTablePerTag", resourceCulture);
            }
        }
        public static string HistoryView_OnTagChange {
            get {
                return ResourceManager.GetString("HistoryView_OnTagChange", resourceCulture);
            }
        }
        public static string HistoryView_SaveAs_Error {
            get {
                return ResourceManager.GetString("HistoryView_SaveAs_Error", resourceCulture);
            }
        }
        public static string HistoryView_SaveMode {
            get {
                return ResourceManager.GetString("HistoryView_SaveMode", resourceCulture);
            }
        }
        public static string HistoryView_SaveSettings {
            get {
                return ResourceManager.GetString("HistoryView_SaveSettings", resourceCulture);
            }
        }
        public static string HistoryView_SaveTimestampFormatted {
            get {
                return ResourceManager.GetString("HistoryView_SaveTimestampFormatted", resourceCulture);
            }
        }
        public static string HistoryView_SaveToDisk {
            get {
                return ResourceManager.GetString("HistoryView_SaveToDisk", resourceCulture);
            }
        }
        public static string HistoryView_SingleTable {
            get {
                return ResourceManager.GetString("HistoryView_SingleTable", resourceCulture);
            }
        }
        public static string HistoryView_StoreQuality {
            get {
                return ResourceManager.GetString("HistoryView_StoreQuality", resourceCulture);
            }
        }
        public static string HistoryView_TableName {
            get {
                return ResourceManager.GetString("HistoryView_TableName", resourceCulture);
            }
        }
        public static string HistoryView_Tag {
            get {
                return ResourceManager.GetString("HistoryView_Tag", resourceCulture);
            }
        }
        public static string HistoryView_TagChangeDeadBand {
            get {
                return ResourceManager.GetString("HistoryView_TagChangeDeadBand", resourceCulture);
            }
        }
        public static string HistoryView_TagError {
            get {
                return ResourceManager.GetString("HistoryView_TagError", resourceCulture);
            }
        }
        public static string HistoryView_TimeFrequency {
            get {
                return ResourceManager.GetString("HistoryView_TimeFrequency", resourceCulture);
            }
        }
        public static string HistoryView_Trigger {
            get {
                return ResourceManager.GetString("HistoryView_Trigger", resourceCulture);
            }
        }
        public static string HistoryView_TsFormatComboBox_12HourFormat {
            get {
                return ResourceManager.GetString("HistoryView_TsFormatComboBox_12HourFormat", resourceCulture);
            }
        }
        public static string HistoryView_TsFormatComboBox_24HourFormat {
            get {
                return ResourceManager.GetString("HistoryView_TsFormatComboBox_24HourFormat", resourceCulture);
            }
        }
        public static string HistoryWarning {
            get {
                return ResourceManager.GetString("HistoryWarning", resourceCulture);
            }
        }
        public static string HistView_ImportExport_OkImportMessage {
            get {
                return ResourceManager.GetString("HistView_ImportExport_OkImportMessage", resourceCulture);
            }
        }
        public static string Home_AddWindowsStartup {
            get {
                return ResourceManager.GetString("Home_AddWindowsStartup", resourceCulture);
            }
        }
        public static string HotKey_Invalid {
            get {
                return ResourceManager.GetString("HotKey_Invalid", resourceCulture);
            }
        }
        public static string HotKeyConfig_HasAltMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasAltMod", resourceCulture);
            }
        }
        public static string HotKeyConfig_HasCtrlMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasCtrlMod", resourceCulture);
            }
        }
        public static string HotKeyConfig_HasShiftMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasShiftMod", resourceCulture);
            }
        }
        public static string HotKeyConfig_Header {
            get {
                return ResourceManager.GetString("HotKeyConfig_Header", resourceCulture);
            }
        }
        public static string HotKeyConfig_Key {
            get {
                return ResourceManager.GetString("HotKeyConfig_Key", resourceCulture);
            }
        }
        public static string HotKeysConfig_False {
            get {
                return ResourceManager.GetString("HotKeysConfig_False", resourceCulture);
            }
        }
        public static string HotKeysConfig_True {
            get {
                return ResourceManager.GetString("HotKeysConfig_True", resourceCulture);
            }
        }
        public static string HTMLFileError {
            get {
                return ResourceManager.GetString("HTMLFileError", resourceCulture);
            }
        }
        public static string HTMLFileObjectError {
            get {
                return ResourceManager.GetString("HTMLFileObjectError", resourceCulture);
            }
        }
        public static string HTMLFileSaveSuccessfully {
            get {
                return ResourceManager.GetString("HTMLFileSaveSuccessfully", resourceCulture);
            }
        }
        public static string HTMLSave_ExprException {
            get {
                return ResourceManager.GetString("HTMLSave_ExprException", resourceCulture);
            }
        }
        public static string HTMLSave_ScriptSyntaxMessage {
            get {
                return ResourceManager.GetString("HTMLSave_ScriptSyntaxMessage", resourceCulture);
            }
        }
        public static string HTMLSaveAll_Finished {
            get {
                return ResourceManager.GetString("HTMLSaveAll_Finished", resourceCulture);
            }
        }
        public static string HTMLSaveAll_Started {
            get {
                return ResourceManager.GetString("HTMLSaveAll_Started", resourceCulture);
            }
        }
        public static string HtmlScriptError {
            get {
                return ResourceManager.GetString("HtmlScriptError", resourceCulture);
            }
        }
        public static string Image_Browser_Error_Int {
            get {
                return ResourceManager.GetString("Image_Browser_Error_Int", resourceCulture);
            }
        }
        public static string Image_DoesntExists {
            get {
                return ResourceManager.GetString("Image_DoesntExists", resourceCulture);
            }
        }
        public static string Image_SourceNotFound {
            get {
                return ResourceManager.GetString("Image_SourceNotFound", resourceCulture);
            }
        }
        public static string ImageDoesnotExist {
            get {
                return ResourceManager.GetString("ImageDoesnotExist", resourceCulture);
            }
        }
        public static string ImageError {
            get {
                return ResourceManager.GetString("ImageError", resourceCulture);
            }
        }
        public static string ImageExtInvalid {
            get {
                return ResourceManager.GetString("ImageExtInvalid", resourceCulture);
            }
        }
        public static string ImageFilenameChooseAnother {
            get {
                return ResourceManager.GetString("ImageFilenameChooseAnother", resourceCulture);
            }
        }
        public static string ImageFilenameError {
            get {
                return ResourceManager.GetString("ImageFilenameError", resourceCulture);
            }
        }
        public static string ImageFilenameErrorTitle {
            get {
                return ResourceManager.GetString("ImageFilenameErrorTitle", resourceCulture);
            }
        }
        public static string ImageFilter {
            get {
                return ResourceManager.GetString("ImageFilter", resourceCulture);
            }
        }
        public static string ImageFilter_NoGif {
            get {
                return ResourceManager.GetString("ImageFilter_NoGif", resourceCulture);
            }
        }
        public static string ImagePicker_DefaultImage {
            get {
                return ResourceManager.GetString("ImagePicker_DefaultImage", resourceCulture);
            }
        }
        public static string Images_Delete_Confirm_Caption {
            get {
                return ResourceManager.GetString("Images_Delete_Confirm_Caption", resourceCulture);
            }
        }
        public static string Images_Delete_Confirm_Text {
            get {
                return ResourceManager.GetString("Images_Delete_Confirm_Text", resourceCulture);
            }
        }
        public static string Images_NoImage {
            get {
                return ResourceManager.GetString("Images_NoImage", resourceCulture);
            }
        }
        public static string ImagesBrowser_Title {
            get {
                return ResourceManager.GetString("ImagesBrowser_Title", resourceCulture);
            }
        }
        public static string ImagesEditor_Name {
            get {
                return ResourceManager.GetString("ImagesEditor_Name", resourceCulture);
            }
        }
        public static string ImagesView_ImageInUse {
            get {
                return ResourceManager.GetString("ImagesView_ImageInUse", resourceCulture);
            }
        }
        public static string Import_Error_InvalidFormat {
            get {
                return ResourceManager.GetString("Import_Error_InvalidFormat", resourceCulture);
            }
        }
        public static string Import_Error_InvalidType {
            get {
                return ResourceManager.GetString("Import_Error_InvalidType", resourceCulture);
            }
        }
        public static string Import_ErrorCaption {
            get {
                return ResourceManager.GetString("Import_ErrorCaption", resourceCulture);
            }
        }
        public static string Import_ErrorMessage {
            get {
                return ResourceManager.GetString("Import_ErrorMessage", resourceCulture);
            }
        }
        public static string Import_Failed {
            get {
                return ResourceManager.GetString("Import_Failed", resourceCulture);
            }
        }
        public static string Import_FinishMessage {
            get {
                return ResourceManager.GetString("Import_FinishMessage", resourceCulture);
            }
        }
        public static string Import_LineErrorMessage {
            get {
                return ResourceManager.GetString("Import_LineErrorMessage", resourceCulture);
            }
        }
        public static string ImportBROptimus_AppFileNotFoundCaption {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppFileNotFoundCaption", resourceCulture);
            }
        }
        public static string ImportBROptimus_AppFileNotFoundText {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppFileNotFoundText", resourceCulture);
            }
        }
        public static string ImportBROptimus_AppSameNameCaption {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppSameNameCaption", resourceCulture);
            }
        }
        public static string ImportBROptimus_AppSameNameText {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppSameNameText", resourceCulture);
            }
        }
        public static string ImportExport_BrowseFilter {
            get {
                return ResourceManager.GetString("ImportExport_BrowseFilter", resourceCulture);
            }
        }
        public static string ImportExport_CsvFile {
            get {
                return ResourceManager.GetString("ImportExport_CsvFile", resourceCulture);
            }
        }
        public static string ImportExport_ExportTitle {
            get {
                return ResourceManager.GetString("ImportExport_ExportTitle", resourceCulture);
            }
        }
        public static string ImportExport_FileAlertCaption {
            get {
                return ResourceManager.GetString("ImportExport_FileAlertCaption", resourceCulture);
            }
        }
        public static string ImportExport_FileAlertText {
            get {
                return ResourceManager.GetString("ImportExport_FileAlertText", resourceCulture);
            }
        }
        public static string ImportExport_GenericError {
            get {
                return ResourceManager.GetString("ImportExport_GenericError", resourceCulture);
            }
        }
        public static string ImportExport_ImportingMessage {
            get {
                return ResourceManager.GetString("ImportExport_ImportingMessage", resourceCulture);
            }
        }
        public static string ImportExport_ImportTitle {
            get {
                return ResourceManager.GetString("ImportExport_ImportTitle", resourceCulture);
            }
        }
        public static string ImportExport_OkConfirmCaption {
            get {
                return ResourceManager.GetString("ImportExport_OkConfirmCaption", resourceCulture);
            }
        }
        public static string ImportExport_OkConfirmText {
            get {
                return ResourceManager.GetString("ImportExport_OkConfirmText", resourceCulture);
            }
        }
        public static string ImportExport_OkException {
            get {
                return ResourceManager.GetString("ImportExport_OkException", resourceCulture);
            }
        }
        public static string ImportExport_OkExportMessage {
            get {
                return ResourceManager.GetString("ImportExport_OkExportMessage", resourceCulture);
            }
        }
        public static string ImportExport_OkImportMessage {
            get {
                return ResourceManager.GetString("ImportExport_OkImportMessage", resourceCulture);
            }
        }
        public static string ImportFailed_Version {
            get {
                return ResourceManager.GetString("ImportFailed_Version", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_KeepProject {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_KeepProject", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_MessageIgnore {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_MessageIgnore", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_MessageReplace {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_MessageReplace", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_Title {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_Title", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_SelectedFile_Title {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_SelectedFile_Title", resourceCulture);
            }
        }
        public static string ImportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_Success_Message", resourceCulture);
            }
        }
        public static string ImportH_Error {
            get {
                return ResourceManager.GetString("ImportH_Error", resourceCulture);
            }
        }
        public static string ImportH_Error_MaxDimension {
            get {
                return ResourceManager.GetString("ImportH_Error_MaxDimension", resourceCulture);
            }
        }
        public static string ImportH_Error_OpenedBranckets {
            get {
                return ResourceManager.GetString("ImportH_Error_OpenedBranckets", resourceCulture);
            }
        }
        public static string ImportHistory_Confirm {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm", resourceCulture);
            }
        }
        public static string ImportHistory_Confirm_Caption {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm_Caption", resourceCulture);
            }
        }
        public static string ImportTag_WrongVerion {
            get {
                return ResourceManager.GetString("ImportTag_WrongVerion", resourceCulture);
            }
        }
        public static string ImportUserObjects_ReplaceImage {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceImage", resourceCulture);
            }
        }
        public static string ImportUserObjects_ReplaceObject {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceObject", resourceCulture);
            }
        }
        public static string IndexOutsideBounds {
            get {
                return ResourceManager.GetString("IndexOutsideBounds", resourceCulture);
            }
        }
        public static string InfoAlarm {
            get {
                return ResourceManager.GetString("InfoAlarm", resourceCulture);
            }
        }
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        public static string InitialUserDeleteDlgTittle {
            get {
                return ResourceManager.GetString("InitialUserDeleteDlgTittle", resourceCulture);
            }
        }
        public static string InitialUserDeleteLabel {
            get {
                return ResourceManager.GetString("InitialUserDeleteLabel", resourceCulture);
            }
        }
        public static string InsertImage_ConfirmReplace {
            get {
                return ResourceManager.GetString("InsertImage_ConfirmReplace", resourceCulture);
            }
        }
        public static string InsertTag_NewTag {
            get {
                return ResourceManager.GetString("InsertTag_NewTag", resourceCulture);
            }
        }
        public static string InsertVideo_ConfirmReplace {
            get {
                return ResourceManager.GetString("InsertVideo_ConfirmReplace", resourceCulture);
            }
        }
        public static string IntegerValidationRules_InvalidInteger {
            get {
                return ResourceManager.GetString("IntegerValidationRules_InvalidInteger", resourceCulture);
            }
        }
        public static string Invalid_DocumentName {
            get {
                return ResourceManager.GetString("Invalid_DocumentName", resourceCulture);
            }
        }
        public static string Invalid_DocumentName_Text {
            get {
                return ResourceManager.GetString("Invalid_DocumentName_Text", resourceCulture);
            }
        }
        public static string InvalidDimension_Message {
            get {
                return ResourceManager.GetString("InvalidDimension_Message", resourceCulture);
            }
        }
        public static string InvalidFilter_DateTime {
            get {
                return ResourceManager.GetString("InvalidFilter_DateTime", resourceCulture);
            }
        }
        public static string InvalidGenericAxis {
            get {
                return ResourceManager.GetString("InvalidGenericAxis", resourceCulture);
            }
        }
        public static string InvalidGenericPlotterHorizontalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterHorizontalType", resourceCulture);
            }
        }
        public static string InvalidGenericPlotterVerticalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterVerticalType", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectHeightException_Number", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectLeftException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Maximum", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectLeftException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Minimum", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectLeftException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Number", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectMinHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinHeightException_Number", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectMinWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinWidthException_Number", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectNameException_Text {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectNameException_Text", resourceCulture);
            }
        }
        public static string InvalidGraphicObjectTopException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Maximum", resourceCulture);
            }
        }
    }
}
