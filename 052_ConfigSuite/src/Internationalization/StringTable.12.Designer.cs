namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        public static string Gview_Script {
            get {
                return ResourceManager.GetString("Gview_Script", eD54ywBtt6v);
            }
        }
        public static string Gview_Script_ToolTip {
            get {
                return ResourceManager.GetString("Gview_Script_ToolTip", eD54ywBtt6v);
            }
        }
        public static string GView_SinglePointObjectError {
            get {
                return ResourceManager.GetString("GView_SinglePointObjectError", eD54ywBtt6v);
            }
        }
        public static string Gview_Split {
            get {
                return ResourceManager.GetString("Gview_Split", eD54ywBtt6v);
            }
        }
        public static string Gview_Split_ToolTip {
            get {
                return ResourceManager.GetString("Gview_Split_ToolTip", eD54ywBtt6v);
            }
        }
        public static string GView_SwapViews {
            get {
                return ResourceManager.GetString("GView_SwapViews", eD54ywBtt6v);
            }
        }
        public static string GView_UnlockGroupChildren {
            get {
                return ResourceManager.GetString("GView_UnlockGroupChildren", eD54ywBtt6v);
            }
        }
        public static string GViewer_Close {
            get {
                return ResourceManager.GetString("GViewer_Close", eD54ywBtt6v);
            }
        }
        public static string GViewer_Open {
            get {
                return ResourceManager.GetString("GViewer_Open", eD54ywBtt6v);
            }
        }
        public static string GViewer_Open_Filter {
            get {
                return ResourceManager.GetString("GViewer_Open_Filter", eD54ywBtt6v);
            }
        }
        public static string GViewer_Title {
            get {
                return ResourceManager.GetString("GViewer_Title", eD54ywBtt6v);
            }
        }
        public static string HDA_NumValueError {
            get {
                return ResourceManager.GetString("HDA_NumValueError", eD54ywBtt6v);
            }
        }
        public static string HDA_ResampleMessage {
            get {
                return ResourceManager.GetString("HDA_ResampleMessage", eD54ywBtt6v);
            }
        }
        public static string HdaCompetitionsItemsOPCHDADoc {
            get {
                return ResourceManager.GetString("HdaCompetitionsItemsOPCHDADoc", eD54ywBtt6v);
            }
        }
        public static string HdaCompetitionsItemsTDoc {
            get {
                return ResourceManager.GetString("HdaCompetitionsItemsTDoc", eD54ywBtt6v);
            }
        }
        public static string HDADimensionError {
            get {
                return ResourceManager.GetString("HDADimensionError", eD54ywBtt6v);
            }
        }
        public static string Help_Expression_Box_Message {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Message", eD54ywBtt6v);
            }
        }
        public static string Help_Expression_Box_Title {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Title", eD54ywBtt6v);
            }
        }
        public static string Help_Expression_Box_Tooltip {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Tooltip", eD54ywBtt6v);
            }
        }
        public static string Hi_IsEnabled {
            get {
                return ResourceManager.GetString("Hi_IsEnabled", eD54ywBtt6v);
            }
        }
        public static string Hi_Limit {
            get {
                return ResourceManager.GetString("Hi_Limit", eD54ywBtt6v);
            }
        }
        public static string Hi_Message {
            get {
                return ResourceManager.GetString("Hi_Message", eD54ywBtt6v);
            }
        }
        public static string Hi_Priority {
            get {
                return ResourceManager.GetString("Hi_Priority", eD54ywBtt6v);
            }
        }
        public static string HiHi_IsEnabled {
            get {
                return ResourceManager.GetString("HiHi_IsEnabled", eD54ywBtt6v);
            }
        }
        public static string HiHi_Limit {
            get {
                return ResourceManager.GetString("HiHi_Limit", eD54ywBtt6v);
            }
        }
        public static string HiHi_Message {
            get {
                return ResourceManager.GetString("HiHi_Message", eD54ywBtt6v);
            }
        }
        public static string HiHi_Priority {
            get {
                return ResourceManager.GetString("HiHi_Priority", eD54ywBtt6v);
            }
        }
        public static string Hist_Error_PasteInvalidTagName {
            get {
                return ResourceManager.GetString("Hist_Error_PasteInvalidTagName", eD54ywBtt6v);
            }
        }
        public static string Hist_Error_SameName {
            get {
                return ResourceManager.GetString("Hist_Error_SameName", eD54ywBtt6v);
            }
        }
        public static string History_ChangeType_Question {
            get {
                return ResourceManager.GetString("History_ChangeType_Question", eD54ywBtt6v);
            }
        }
        public static string History_ChangeType_Title {
            get {
                return ResourceManager.GetString("History_ChangeType_Title", eD54ywBtt6v);
            }
        }
        public static string History_Database {
            get {
                return ResourceManager.GetString("History_Database", eD54ywBtt6v);
            }
        }
        public static string History_Debug_Query {
            get {
                return ResourceManager.GetString("History_Debug_Query", eD54ywBtt6v);
            }
        }
        public static string History_EnableExpr_Error {
            get {
                return ResourceManager.GetString("History_EnableExpr_Error", eD54ywBtt6v);
            }
        }
        public static string History_Frequency_under {
            get {
                return ResourceManager.GetString("History_Frequency_under", eD54ywBtt6v);
            }
        }
        public static string History_HistoryType {
            get {
                return ResourceManager.GetString("History_HistoryType", eD54ywBtt6v);
            }
        }
        public static string History_ImportFail {
            get {
                return ResourceManager.GetString("History_ImportFail", eD54ywBtt6v);
            }
        }
        public static string History_Items {
            get {
                return ResourceManager.GetString("History_Items", eD54ywBtt6v);
            }
        }
        public static string History_Migrate_NoConnection {
            get {
                return ResourceManager.GetString("History_Migrate_NoConnection", eD54ywBtt6v);
            }
        }
        public static string History_NoDatabaseItem {
            get {
                return ResourceManager.GetString("History_NoDatabaseItem", eD54ywBtt6v);
            }
        }
        public static string History_Owner {
            get {
                return ResourceManager.GetString("History_Owner", eD54ywBtt6v);
            }
        }
        public static string History_SelectOne {
            get {
                return ResourceManager.GetString("History_SelectOne", eD54ywBtt6v);
            }
        }
        public static string History_SingleTable_CreateTable {
            get {
                return ResourceManager.GetString("History_SingleTable_CreateTable", eD54ywBtt6v);
            }
        }
        public static string History_Type {
            get {
                return ResourceManager.GetString("History_Type", eD54ywBtt6v);
            }
        }
        public static string HistoryEditor_Name {
            get {
                return ResourceManager.GetString("HistoryEditor_Name", eD54ywBtt6v);
            }
        }
        public static string HistoryFrequencyInvalidTagValue {
            get {
                return ResourceManager.GetString("HistoryFrequencyInvalidTagValue", eD54ywBtt6v);
            }
        }
        public static string HistoryItem_TsFormatIndex_WarningDescription {
            get {
                return ResourceManager.GetString("HistoryItem_TsFormatIndex_WarningDescription", eD54ywBtt6v);
            }
        }
        public static string HistoryItem_TsFormatIndex_WarningTitle {
            get {
                return ResourceManager.GetString("HistoryItem_TsFormatIndex_WarningTitle", eD54ywBtt6v);
            }
        }
        public static string HistoryItem_TsType_None {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_None", eD54ywBtt6v);
            }
        }
        public static string HistoryItem_TsType_TsGmt0 {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_TsGmt0", eD54ywBtt6v);
            }
        }
        public static string HistoryItem_TsType_TsLocal {
            get {
                return ResourceManager.GetString("HistoryItem_TsType_TsLocal", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DataType_Not_Allowed {
            get {
                return ResourceManager.GetString("HistoryManager_DataType_Not_Allowed", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_Debug_Save_Database {
            get {
                return ResourceManager.GetString("HistoryManager_Debug_Save_Database", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DebugHistorySave_Database {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Database", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DebugHistorySave_Database_Error {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Database_Error", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DebugHistorySave_Disk {
            get {
                return ResourceManager.GetString("HistoryManager_DebugHistorySave_Disk", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DebugLog {
            get {
                return ResourceManager.GetString("HistoryManager_DebugLog", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_DocumentSkipped_SystemOverload {
            get {
                return ResourceManager.GetString("HistoryManager_DocumentSkipped_SystemOverload", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_InvalidTag {
            get {
                return ResourceManager.GetString("HistoryManager_InvalidTag", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_OverloadSkip {
            get {
                return ResourceManager.GetString("HistoryManager_OverloadSkip", eD54ywBtt6v);
            }
        }
        public static string HistoryManager_ValueSkipped_SystemOverload {
            get {
                return ResourceManager.GetString("HistoryManager_ValueSkipped_SystemOverload", eD54ywBtt6v);
            }
        }
        public static string HistoryView_ChangingHistoryType_NewStructure {
            get {
                return ResourceManager.GetString("HistoryView_ChangingHistoryType_NewStructure", eD54ywBtt6v);
            }
        }
        public static string HistoryView_CheckTablesOnStart {
            get {
                return ResourceManager.GetString("HistoryView_CheckTablesOnStart", eD54ywBtt6v);
            }
        }
        public static string HIstoryView_Data_Integrity {
            get {
                return ResourceManager.GetString("HIstoryView_Data Integrity", eD54ywBtt6v);
            }
        }
        public static string HIstoryView_Data_Integrity1 {
            get {
                return ResourceManager.GetString("HIstoryView_Data Integrity1", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DatabaseLimitation {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DatabaseLimitation1 {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation1", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DatabaseLimitation2 {
            get {
                return ResourceManager.GetString("HistoryView_DatabaseLimitation2", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DaysToKeep {
            get {
                return ResourceManager.GetString("HistoryView_DaysToKeep", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DefaultConfig {
            get {
                return ResourceManager.GetString("HistoryView_DefaultConfig", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DocumentSettings {
            get {
                return ResourceManager.GetString("HistoryView_DocumentSettings", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DuplicatedTableName {
            get {
                return ResourceManager.GetString("HistoryView_DuplicatedTableName", eD54ywBtt6v);
            }
        }
        public static string HistoryView_DuplicatedTags {
            get {
                return ResourceManager.GetString("HistoryView_DuplicatedTags", eD54ywBtt6v);
            }
        }
        public static string HistoryView_EnableSave {
            get {
                return ResourceManager.GetString("HistoryView_EnableSave", eD54ywBtt6v);
            }
        }
        public static string HistoryView_Frequency {
            get {
                return ResourceManager.GetString("HistoryView_Frequency", eD54ywBtt6v);
            }
        }
        public static string HistoryView_HistorySettings {
            get {
                return ResourceManager.GetString("HistoryView_HistorySettings", eD54ywBtt6v);
            }
        }
        public static string HistoryView_NeverDeleteHistory {
            get {
                return ResourceManager.GetString("HistoryView_NeverDeleteHistory", eD54ywBtt6v);
            }
        }
        public static string HistoryView_OneTablePerTag {
            get {
                return ResourceManager.GetString("HistoryView_OneTablePerTag", eD54ywBtt6v);
            }
        }
        public static string HistoryView_OnTagChange {
            get {
                return ResourceManager.GetString("HistoryView_OnTagChange", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SaveAs_Error {
            get {
                return ResourceManager.GetString("HistoryView_SaveAs_Error", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SaveMode {
            get {
                return ResourceManager.GetString("HistoryView_SaveMode", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SaveSettings {
            get {
                return ResourceManager.GetString("HistoryView_SaveSettings", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SaveTimestampFormatted {
            get {
                return ResourceManager.GetString("HistoryView_SaveTimestampFormatted", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SaveToDisk {
            get {
                return ResourceManager.GetString("HistoryView_SaveToDisk", eD54ywBtt6v);
            }
        }
        public static string HistoryView_SingleTable {
            get {
                return ResourceManager.GetString("HistoryView_SingleTable", eD54ywBtt6v);
            }
        }
        public static string HistoryView_StoreQuality {
            get {
                return ResourceManager.GetString("HistoryView_StoreQuality", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TableName {
            get {
                return ResourceManager.GetString("HistoryView_TableName", eD54ywBtt6v);
            }
        }
        public static string HistoryView_Tag {
            get {
                return ResourceManager.GetString("HistoryView_Tag", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TagChangeDeadBand {
            get {
                return ResourceManager.GetString("HistoryView_TagChangeDeadBand", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TagError {
            get {
                return ResourceManager.GetString("HistoryView_TagError", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TimeFrequency {
            get {
                return ResourceManager.GetString("HistoryView_TimeFrequency", eD54ywBtt6v);
            }
        }
        public static string HistoryView_Trigger {
            get {
                return ResourceManager.GetString("HistoryView_Trigger", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TsFormatComboBox_12HourFormat {
            get {
                return ResourceManager.GetString("HistoryView_TsFormatComboBox_12HourFormat", eD54ywBtt6v);
            }
        }
        public static string HistoryView_TsFormatComboBox_24HourFormat {
            get {
                return ResourceManager.GetString("HistoryView_TsFormatComboBox_24HourFormat", eD54ywBtt6v);
            }
        }
        public static string HistoryWarning {
            get {
                return ResourceManager.GetString("HistoryWarning", eD54ywBtt6v);
            }
        }
        public static string HistView_ImportExport_OkImportMessage {
            get {
                return ResourceManager.GetString("HistView_ImportExport_OkImportMessage", eD54ywBtt6v);
            }
        }
        public static string Home_AddWindowsStartup {
            get {
                return ResourceManager.GetString("Home_AddWindowsStartup", eD54ywBtt6v);
            }
        }
        public static string HotKey_Invalid {
            get {
                return ResourceManager.GetString("HotKey_Invalid", eD54ywBtt6v);
            }
        }
        public static string HotKeyConfig_HasAltMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasAltMod", eD54ywBtt6v);
            }
        }
        public static string HotKeyConfig_HasCtrlMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasCtrlMod", eD54ywBtt6v);
            }
        }
        public static string HotKeyConfig_HasShiftMod {
            get {
                return ResourceManager.GetString("HotKeyConfig_HasShiftMod", eD54ywBtt6v);
            }
        }
        public static string HotKeyConfig_Header {
            get {
                return ResourceManager.GetString("HotKeyConfig_Header", eD54ywBtt6v);
            }
        }
        public static string HotKeyConfig_Key {
            get {
                return ResourceManager.GetString("HotKeyConfig_Key", eD54ywBtt6v);
            }
        }
        public static string HotKeysConfig_False {
            get {
                return ResourceManager.GetString("HotKeysConfig_False", eD54ywBtt6v);
            }
        }
        public static string HotKeysConfig_True {
            get {
                return ResourceManager.GetString("HotKeysConfig_True", eD54ywBtt6v);
            }
        }
        public static string HTMLFileError {
            get {
                return ResourceManager.GetString("HTMLFileError", eD54ywBtt6v);
            }
        }
        public static string HTMLFileObjectError {
            get {
                return ResourceManager.GetString("HTMLFileObjectError", eD54ywBtt6v);
            }
        }
        public static string HTMLFileSaveSuccessfully {
            get {
                return ResourceManager.GetString("HTMLFileSaveSuccessfully", eD54ywBtt6v);
            }
        }
        public static string HTMLSave_ExprException {
            get {
                return ResourceManager.GetString("HTMLSave_ExprException", eD54ywBtt6v);
            }
        }
        public static string HTMLSave_ScriptSyntaxMessage {
            get {
                return ResourceManager.GetString("HTMLSave_ScriptSyntaxMessage", eD54ywBtt6v);
            }
        }
        public static string HTMLSaveAll_Finished {
            get {
                return ResourceManager.GetString("HTMLSaveAll_Finished", eD54ywBtt6v);
            }
        }
        public static string HTMLSaveAll_Started {
            get {
                return ResourceManager.GetString("HTMLSaveAll_Started", eD54ywBtt6v);
            }
        }
        public static string HtmlScriptError {
            get {
                return ResourceManager.GetString("HtmlScriptError", eD54ywBtt6v);
            }
        }
        public static string Image_Browser_Error_Int {
            get {
                return ResourceManager.GetString("Image_Browser_Error_Int", eD54ywBtt6v);
            }
        }
        public static string Image_DoesntExists {
            get {
                return ResourceManager.GetString("Image_DoesntExists", eD54ywBtt6v);
            }
        }
        public static string Image_SourceNotFound {
            get {
                return ResourceManager.GetString("Image_SourceNotFound", eD54ywBtt6v);
            }
        }
        public static string ImageDoesnotExist {
            get {
                return ResourceManager.GetString("ImageDoesnotExist", eD54ywBtt6v);
            }
        }
        public static string ImageError {
            get {
                return ResourceManager.GetString("ImageError", eD54ywBtt6v);
            }
        }
        public static string ImageExtInvalid {
            get {
                return ResourceManager.GetString("ImageExtInvalid", eD54ywBtt6v);
            }
        }
        public static string ImageFilenameChooseAnother {
            get {
                return ResourceManager.GetString("ImageFilenameChooseAnother", eD54ywBtt6v);
            }
        }
        public static string ImageFilenameError {
            get {
                return ResourceManager.GetString("ImageFilenameError", eD54ywBtt6v);
            }
        }
        public static string ImageFilenameErrorTitle {
            get {
                return ResourceManager.GetString("ImageFilenameErrorTitle", eD54ywBtt6v);
            }
        }
        public static string ImageFilter {
            get {
                return ResourceManager.GetString("ImageFilter", eD54ywBtt6v);
            }
        }
        public static string ImageFilter_NoGif {
            get {
                return ResourceManager.GetString("ImageFilter_NoGif", eD54ywBtt6v);
            }
        }
        public static string ImagePicker_DefaultImage {
            get {
                return ResourceManager.GetString("ImagePicker_DefaultImage", eD54ywBtt6v);
            }
        }
        public static string Images_Delete_Confirm_Caption {
            get {
                return ResourceManager.GetString("Images_Delete_Confirm_Caption", eD54ywBtt6v);
            }
        }
        public static string Images_Delete_Confirm_Text {
            get {
                return ResourceManager.GetString("Images_Delete_Confirm_Text", eD54ywBtt6v);
            }
        }
        public static string Images_NoImage {
            get {
                return ResourceManager.GetString("Images_NoImage", eD54ywBtt6v);
            }
        }
        public static string ImagesBrowser_Title {
            get {
                return ResourceManager.GetString("ImagesBrowser_Title", eD54ywBtt6v);
            }
        }
        public static string ImagesEditor_Name {
            get {
                return ResourceManager.GetString("ImagesEditor_Name", eD54ywBtt6v);
            }
        }
        public static string ImagesView_ImageInUse {
            get {
                return ResourceManager.GetString("ImagesView_ImageInUse", eD54ywBtt6v);
            }
        }
        public static string Import_Error_InvalidFormat {
            get {
                return ResourceManager.GetString("Import_Error_InvalidFormat", eD54ywBtt6v);
            }
        }
        public static string Import_Error_InvalidType {
            get {
                return ResourceManager.GetString("Import_Error_InvalidType", eD54ywBtt6v);
            }
        }
        public static string Import_ErrorCaption {
            get {
                return ResourceManager.GetString("Import_ErrorCaption", eD54ywBtt6v);
            }
        }
        public static string Import_ErrorMessage {
            get {
                return ResourceManager.GetString("Import_ErrorMessage", eD54ywBtt6v);
            }
        }
        public static string Import_Failed {
            get {
                return ResourceManager.GetString("Import_Failed", eD54ywBtt6v);
            }
        }
        public static string Import_FinishMessage {
            get {
                return ResourceManager.GetString("Import_FinishMessage", eD54ywBtt6v);
            }
        }
        public static string Import_LineErrorMessage {
            get {
                return ResourceManager.GetString("Import_LineErrorMessage", eD54ywBtt6v);
            }
        }
        public static string ImportBROptimus_AppFileNotFoundCaption {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppFileNotFoundCaption", eD54ywBtt6v);
            }
        }
        public static string ImportBROptimus_AppFileNotFoundText {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppFileNotFoundText", eD54ywBtt6v);
            }
        }
        public static string ImportBROptimus_AppSameNameCaption {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppSameNameCaption", eD54ywBtt6v);
            }
        }
        public static string ImportBROptimus_AppSameNameText {
            get {
                return ResourceManager.GetString("ImportBROptimus_AppSameNameText", eD54ywBtt6v);
            }
        }
        public static string ImportExport_BrowseFilter {
            get {
                return ResourceManager.GetString("ImportExport_BrowseFilter", eD54ywBtt6v);
            }
        }
        public static string ImportExport_CsvFile {
            get {
                return ResourceManager.GetString("ImportExport_CsvFile", eD54ywBtt6v);
            }
        }
        public static string ImportExport_ExportTitle {
            get {
                return ResourceManager.GetString("ImportExport_ExportTitle", eD54ywBtt6v);
            }
        }
        public static string ImportExport_FileAlertCaption {
            get {
                return ResourceManager.GetString("ImportExport_FileAlertCaption", eD54ywBtt6v);
            }
        }
        public static string ImportExport_FileAlertText {
            get {
                return ResourceManager.GetString("ImportExport_FileAlertText", eD54ywBtt6v);
            }
        }
        public static string ImportExport_GenericError {
            get {
                return ResourceManager.GetString("ImportExport_GenericError", eD54ywBtt6v);
            }
        }
        public static string ImportExport_ImportingMessage {
            get {
                return ResourceManager.GetString("ImportExport_ImportingMessage", eD54ywBtt6v);
            }
        }
        public static string ImportExport_ImportTitle {
            get {
                return ResourceManager.GetString("ImportExport_ImportTitle", eD54ywBtt6v);
            }
        }
        public static string ImportExport_OkConfirmCaption {
            get {
                return ResourceManager.GetString("ImportExport_OkConfirmCaption", eD54ywBtt6v);
            }
        }
        public static string ImportExport_OkConfirmText {
            get {
                return ResourceManager.GetString("ImportExport_OkConfirmText", eD54ywBtt6v);
            }
        }
        public static string ImportExport_OkException {
            get {
                return ResourceManager.GetString("ImportExport_OkException", eD54ywBtt6v);
            }
        }
        public static string ImportExport_OkExportMessage {
            get {
                return ResourceManager.GetString("ImportExport_OkExportMessage", eD54ywBtt6v);
            }
        }
        public static string ImportExport_OkImportMessage {
            get {
                return ResourceManager.GetString("ImportExport_OkImportMessage", eD54ywBtt6v);
            }
        }
        public static string ImportFailed_Version {
            get {
                return ResourceManager.GetString("ImportFailed_Version", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_KeepProject {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_KeepProject", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_MessageIgnore {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_MessageIgnore", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_MessageReplace {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_MessageReplace", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_ConflictClasses_Title {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_ConflictClasses_Title", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_SelectedFile_Title {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_SelectedFile_Title", eD54ywBtt6v);
            }
        }
        public static string ImportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ImportFunctionLibrary_Success_Message", eD54ywBtt6v);
            }
        }
        public static string ImportH_Error {
            get {
                return ResourceManager.GetString("ImportH_Error", eD54ywBtt6v);
            }
        }
        public static string ImportH_Error_MaxDimension {
            get {
                return ResourceManager.GetString("ImportH_Error_MaxDimension", eD54ywBtt6v);
            }
        }
        public static string ImportH_Error_OpenedBranckets {
            get {
                return ResourceManager.GetString("ImportH_Error_OpenedBranckets", eD54ywBtt6v);
            }
        }
        public static string ImportHistory_Confirm {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm", eD54ywBtt6v);
            }
        }
        public static string ImportHistory_Confirm_Caption {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm_Caption", eD54ywBtt6v);
            }
        }
        public static string ImportTag_WrongVerion {
            get {
                return ResourceManager.GetString("ImportTag_WrongVerion", eD54ywBtt6v);
            }
        }
        public static string ImportUserObjects_ReplaceImage {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceImage", eD54ywBtt6v);
            }
        }
        public static string ImportUserObjects_ReplaceObject {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceObject", eD54ywBtt6v);
            }
        }
        public static string IndexOutsideBounds {
            get {
                return ResourceManager.GetString("IndexOutsideBounds", eD54ywBtt6v);
            }
        }
        public static string InfoAlarm {
            get {
                return ResourceManager.GetString("InfoAlarm", eD54ywBtt6v);
            }
        }
        public static string Information {
            get {
                return ResourceManager.GetString("Information", eD54ywBtt6v);
            }
        }
        public static string InitialUserDeleteDlgTittle {
            get {
                return ResourceManager.GetString("InitialUserDeleteDlgTittle", eD54ywBtt6v);
            }
        }
        public static string InitialUserDeleteLabel {
            get {
                return ResourceManager.GetString("InitialUserDeleteLabel", eD54ywBtt6v);
            }
        }
        public static string InsertImage_ConfirmReplace {
            get {
                return ResourceManager.GetString("InsertImage_ConfirmReplace", eD54ywBtt6v);
            }
        }
        public static string InsertTag_NewTag {
            get {
                return ResourceManager.GetString("InsertTag_NewTag", eD54ywBtt6v);
            }
        }
        public static string InsertVideo_ConfirmReplace {
            get {
                return ResourceManager.GetString("InsertVideo_ConfirmReplace", eD54ywBtt6v);
            }
        }
        public static string IntegerValidationRules_InvalidInteger {
            get {
                return ResourceManager.GetString("IntegerValidationRules_InvalidInteger", eD54ywBtt6v);
            }
        }
        public static string Invalid_DocumentName {
            get {
                return ResourceManager.GetString("Invalid_DocumentName", eD54ywBtt6v);
            }
        }
        public static string Invalid_DocumentName_Text {
            get {
                return ResourceManager.GetString("Invalid_DocumentName_Text", eD54ywBtt6v);
            }
        }
        public static string InvalidDimension_Message {
            get {
                return ResourceManager.GetString("InvalidDimension_Message", eD54ywBtt6v);
            }
        }
        public static string InvalidFilter_DateTime {
            get {
                return ResourceManager.GetString("InvalidFilter_DateTime", eD54ywBtt6v);
            }
        }
        public static string InvalidGenericAxis {
            get {
                return ResourceManager.GetString("InvalidGenericAxis", eD54ywBtt6v);
            }
        }
        public static string InvalidGenericPlotterHorizontalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterHorizontalType", eD54ywBtt6v);
            }
        }
        public static string InvalidGenericPlotterVerticalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterVerticalType", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectHeightException_Number", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectLeftException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Maximum", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectLeftException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Minimum", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectLeftException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Number", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectMinHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinHeightException_Number", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectMinWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinWidthException_Number", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectNameException_Text {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectNameException_Text", eD54ywBtt6v);
            }
        }
        public static string InvalidGraphicObjectTopException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Maximum", eD54ywBtt6v);
            }
        }
    }
}
