namespace ConfigSuite.Internationalization {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente com a
    // opção /str ou recrie o projeto do VS.
    public partial class StringTable_pt_BR {
        
        /// <summary>
        /// Unable to create folder.
        /// </summary>
        public static string ErrorToCreateFolder {
            get {
                return ResourceManager.GetString("ErrorToCreateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// E-Sign.
        /// </summary>
        public static string ESign {
            get {
                return ResourceManager.GetString("ESign", resourceCulture);
            }
        }
        
        /// <summary>
        /// Invalid user Password.
        /// </summary>
        public static string ESignFailed {
            get {
                return ResourceManager.GetString("ESignFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Action.
        /// </summary>
        public static string Event_Action {
            get {
                return ResourceManager.GetString("Event_Action", resourceCulture);
            }
        }
        
        /// <summary>
        /// Action Type.
        /// </summary>
        public static string Event_Action_Type {
            get {
                return ResourceManager.GetString("Event_Action_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// April.
        /// </summary>
        public static string Event_April {
            get {
                return ResourceManager.GetString("Event_April", resourceCulture);
            }
        }
        
        /// <summary>
        /// August.
        /// </summary>
        public static string Event_August {
            get {
                return ResourceManager.GetString("Event_August", resourceCulture);
            }
        }
        
        /// <summary>
        /// Condition.
        /// </summary>
        public static string Event_Condition {
            get {
                return ResourceManager.GetString("Event_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        /// Daily.
        /// </summary>
        public static string Event_Daily {
            get {
                return ResourceManager.GetString("Event_Daily", resourceCulture);
            }
        }
        
        /// <summary>
        /// Date.
        /// </summary>
        public static string Event_Date {
            get {
                return ResourceManager.GetString("Event_Date", resourceCulture);
            }
        }
        
        /// <summary>
        /// Date and hour.
        /// </summary>
        public static string Event_DateTime {
            get {
                return ResourceManager.GetString("Event_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// days.
        /// </summary>
        public static string Event_Days {
            get {
                return ResourceManager.GetString("Event_Days", resourceCulture);
            }
        }
        
        /// <summary>
        /// Days.
        /// </summary>
        public static string Event_DaysColon {
            get {
                return ResourceManager.GetString("Event_DaysColon", resourceCulture);
            }
        }
        
        /// <summary>
        /// December.
        /// </summary>
        public static string Event_December {
            get {
                return ResourceManager.GetString("Event_December", resourceCulture);
            }
        }
        
        /// <summary>
        /// Enable.
        /// </summary>
        public static string Event_Enable {
            get {
                return ResourceManager.GetString("Event_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Expression.
        /// </summary>
        public static string Event_Expression {
            get {
                return ResourceManager.GetString("Event_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        /// February.
        /// </summary>
        public static string Event_February {
            get {
                return ResourceManager.GetString("Event_February", resourceCulture);
            }
        }
        
        /// <summary>
        /// First.
        /// </summary>
        public static string Event_First {
            get {
                return ResourceManager.GetString("Event_First", resourceCulture);
            }
        }
        
        /// <summary>
        /// Validate Script.
        /// </summary>
        public static string Validate_Script {
            get {
                return ResourceManager.GetString("Validate_Script", resourceCulture);
            }
        }
        
        /// <summary>
        /// Execute Validate Script in database.
        /// </summary>
        public static string Validate_Script_Tooltip {
            get {
                return ResourceManager.GetString("Validate_Script_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fourth.
        /// </summary>
        public static string Event_Fourth {
            get {
                return ResourceManager.GetString("Event_Fourth", resourceCulture);
            }
        }
        
        /// <summary>
        /// Friday.
        /// </summary>
        public static string Event_Friday {
            get {
                return ResourceManager.GetString("Event_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Initial Date.
        /// </summary>
        public static string Event_Initial_Date {
            get {
                return ResourceManager.GetString("Event_Initial_Date", resourceCulture);
            }
        }
        
        /// <summary>
        /// Interval.
        /// </summary>
        public static string Event_Interval {
            get {
                return ResourceManager.GetString("Event_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        /// January.
        /// </summary>
        public static string Event_January {
            get {
                return ResourceManager.GetString("Event_January", resourceCulture);
            }
        }
        
        /// <summary>
        /// July.
        /// </summary>
        public static string Event_July {
            get {
                return ResourceManager.GetString("Event_July", resourceCulture);
            }
        }
        
        /// <summary>
        /// June.
        /// </summary>
        public static string Event_June {
            get {
                return ResourceManager.GetString("Event_June", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last.
        /// </summary>
        public static string Event_Last {
            get {
                return ResourceManager.GetString("Event_Last", resourceCulture);
            }
        }
        
        /// <summary>
        /// March.
        /// </summary>
        public static string Event_March {
            get {
                return ResourceManager.GetString("Event_March", resourceCulture);
            }
        }
        
        /// <summary>
        /// May.
        /// </summary>
        public static string Event_May {
            get {
                return ResourceManager.GetString("Event_May", resourceCulture);
            }
        }
        
        /// <summary>
        /// Monday.
        /// </summary>
        public static string Event_Monday {
            get {
                return ResourceManager.GetString("Event_Monday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Monthly.
        /// </summary>
        public static string Event_Monthly {
            get {
                return ResourceManager.GetString("Event_Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        /// Months.
        /// </summary>
        public static string Event_Months {
            get {
                return ResourceManager.GetString("Event_Months", resourceCulture);
            }
        }
        
        /// <summary>
        /// No event found in the database.
        /// </summary>
        public static string Event_NoDatabaseItem {
            get {
                return ResourceManager.GetString("Event_NoDatabaseItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// November.
        /// </summary>
        public static string Event_November {
            get {
                return ResourceManager.GetString("Event_November", resourceCulture);
            }
        }
        
        /// <summary>
        /// October.
        /// </summary>
        public static string Event_October {
            get {
                return ResourceManager.GetString("Event_October", resourceCulture);
            }
        }
        
        /// <summary>
        /// On.
        /// </summary>
        public static string Event_On {
            get {
                return ResourceManager.GetString("Event_On", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recur every.
        /// </summary>
        public static string Event_RecurEvery {
            get {
                return ResourceManager.GetString("Event_RecurEvery", resourceCulture);
            }
        }
        
        /// <summary>
        /// Saturday.
        /// </summary>
        public static string Event_Saturday {
            get {
                return ResourceManager.GetString("Event_Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second.
        /// </summary>
        public static string Event_Second {
            get {
                return ResourceManager.GetString("Event_Second", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select one event from the database.
        /// </summary>
        public static string Event_SelectOne {
            get {
                return ResourceManager.GetString("Event_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        /// September.
        /// </summary>
        public static string Event_September {
            get {
                return ResourceManager.GetString("Event_September", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sunday.
        /// </summary>
        public static string Event_Sunday {
            get {
                return ResourceManager.GetString("Event_Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Third.
        /// </summary>
        public static string Event_Third {
            get {
                return ResourceManager.GetString("Event_Third", resourceCulture);
            }
        }
        
        /// <summary>
        /// Thursday.
        /// </summary>
        public static string Event_Thursday {
            get {
                return ResourceManager.GetString("Event_Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Schedule Time:.
        /// </summary>
        public static string Event_Time {
            get {
                return ResourceManager.GetString("Event_Time", resourceCulture);
            }
        }
        
        /// <summary>
        /// Trigger.
        /// </summary>
        public static string Event_Trigger {
            get {
                return ResourceManager.GetString("Event_Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        /// Dead Band.
        /// </summary>
        public static string Event_DeadBand {
            get {
                return ResourceManager.GetString("Event_DeadBand", resourceCulture);
            }
        }
        
        /// <summary>
        /// Tuesday.
        /// </summary>
        public static string Event_Tuesday {
            get {
                return ResourceManager.GetString("Event_Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Type.
        /// </summary>
        public static string Event_Type {
            get {
                return ResourceManager.GetString("Event_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// Wednesday.
        /// </summary>
        public static string Event_Wednesday {
            get {
                return ResourceManager.GetString("Event_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        /// Weekly.
        /// </summary>
        public static string Event_Weekly {
            get {
                return ResourceManager.GetString("Event_Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        /// Run on days.
        /// </summary>
        public static string Event_WeeksOn {
            get {
                return ResourceManager.GetString("Event_WeeksOn", resourceCulture);
            }
        }
        
        /// <summary>
        /// Aliases.
        /// </summary>
        public static string Events_Alias {
            get {
                return ResourceManager.GetString("Events_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error Found:.
        /// </summary>
        public static string Events_ErrorFound {
            get {
                return ResourceManager.GetString("Events_ErrorFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error loading the Event List.
        /// </summary>
        public static string Events_ErrorLoad {
            get {
                return ResourceManager.GetString("Events_ErrorLoad", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select One.
        /// </summary>
        public static string Events_SelectOne {
            get {
                return ResourceManager.GetString("Events_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        /// Compile.
        /// </summary>
        public static string EventsCompile_Title {
            get {
                return ResourceManager.GetString("EventsCompile_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Events Editor.
        /// </summary>
        public static string EventsEditor_Name {
            get {
                return ResourceManager.GetString("EventsEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Filter.
        /// </summary>
        public static string EventsFilter_Header {
            get {
                return ResourceManager.GetString("EventsFilter_Header", resourceCulture);
            }
        }
        
        /// <summary>
        /// Enable Event Database Log.
        /// </summary>
        public static string EventsManager_DebugLog_Database {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database", resourceCulture);
            }
        }
        
        /// <summary>
        /// Enable Event Debug Log.
        /// </summary>
        public static string EventsManager_DebugLog_Disk {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Disk", resourceCulture);
            }
        }
        
        /// <summary>
        /// Failed to start operation.
        /// </summary>
        public static string ExecutionFailed {
            get {
                return ResourceManager.GetString("ExecutionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Password expired! Please enter a new password.
        /// </summary>
        public static string Expired_Password {
            get {
                return ResourceManager.GetString("Expired_Password", resourceCulture);
            }
        }
        
        /// <summary>
        /// Process completed successfully.
        /// </summary>
        public static string Export_Message {
            get {
                return ResourceManager.GetString("Export_Message", resourceCulture);
            }
        }
        
        public static string ExportCalviLin_AppNotFoundCaption {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppNotFoundCaption", resourceCulture);
            }
        }
        
        public static string ExportCalviLin_AppNotFoundText {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppNotFoundText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Export Selected Documents.
        /// </summary>
        public static string ExportCalviLin_AppReplaceCaption {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppReplaceCaption", resourceCulture);
            }
        }
        
        public static string ExportCalviLin_AppReplaceText {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppReplaceText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Change the Export Path.
        /// </summary>
        public static string ExportFunctionLibrary_ChangePath {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_ChangePath", resourceCulture);
            }
        }
        
        /// <summary>
        /// Specify complete file name.
        /// </summary>
        public static string ExportFunctionLibrary_CompleteFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_CompleteFileName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Document.
        /// </summary>
        public static string ExportFunctionLibrary_DefaultDocumentName {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DefaultDocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        /// z5i file.
        /// </summary>
        public static string ExportFunctionLibrary_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DocumentExtension", resourceCulture);
            }
        }
        
        /// <summary>
        /// The file {0} already exists. Do you want to replace it?.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// Confirm Overwriting Library File.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select classes from document.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedClassesFunctions_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedClassesFunctions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Specify file name.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFileName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Export Path:.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFolder {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Process completed successfully.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// Export function library.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Export function.
        /// </summary>
        public static string ExportImportFunctionDlg_ExportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ExportFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Import function.
        /// </summary>
        public static string ExportImportFunctionDlg_ImportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ImportFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        /// There was an error when creating the data in the database.
        /// </summary>
        public static string ExportTagsByTimestamp_Exception {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// Wrong parameter quantity! Should be 4 or 3 parameters.
        /// </summary>
        public static string ExportTagsByTimestamp_WrongParameter {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_WrongParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// z5u file.
        /// </summary>
        public static string ExportUserObjects_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportUserObjects_DocumentExtension", resourceCulture);
            }
        }
        
        /// <summary>
        /// Dynamic Color.
        /// </summary>
        public static string Expression_DynColor {
            get {
                return ResourceManager.GetString("Expression_DynColor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The expression must resolve as a double or an integer.
        /// </summary>
        public static string Expression_or_double_error {
            get {
                return ResourceManager.GetString("Expression_or_double_error", resourceCulture);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer with a positive value.
        /// </summary>
        public static string ExpressionArraySizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionArraySizeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// Empty script!.
        /// </summary>
        public static string ExpressionBox_EmptyScript {
            get {
                return ResourceManager.GetString("ExpressionBox_EmptyScript", resourceCulture);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer.
        /// </summary>
        public static string ExpressionIntegerSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionIntegerSizeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer with a value between -140000 and 140000.
        /// </summary>
        public static string ExpressionSizeInvalidd {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalidd", resourceCulture);
            }
        }
        
        /// <summary>
        /// The script contains syntax errors. Please check the code.
        /// </summary>
        public static string ExpressionSyntaxError {
            get {
                return ResourceManager.GetString("ExpressionSyntaxError", resourceCulture);
            }
        }
        
        /// <summary>
        /// File Not Found.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number of Days to Keep Files.
        /// </summary>
        public static string Files_DaysToKeep {
            get {
                return ResourceManager.GetString("Files_DaysToKeep", resourceCulture);
            }
        }
        
        /// <summary>
        /// Number of Logs to Keep.
        /// </summary>
        public static string Files_NumberOfLogsToKeep {
            get {
                return ResourceManager.GetString("Files_NumberOfLogsToKeep", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error saving file.
        /// </summary>
        public static string FileSaveError {
            get {
                return ResourceManager.GetString("FileSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        /// File saved successfully.
        /// </summary>
        public static string FileSaveSuccessfully {
            get {
                return ResourceManager.GetString("FileSaveSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error! File {0} is read only!.
        /// </summary>
        public static string FileService_ErrorWrite {
            get {
                return ResourceManager.GetString("FileService_ErrorWrite", resourceCulture);
            }
        }
        
        /// <summary>
        /// Insert Filter Text.
        /// </summary>
        public static string FilterText {
            get {
                return ResourceManager.GetString("FilterText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search.
        /// </summary>
        public static string FindTags_btSearch {
            get {
                return ResourceManager.GetString("FindTags_btSearch", resourceCulture);
            }
        }
        
        /// <summary>
        /// In all Tag List of the application.
        /// </summary>
        public static string FindTags_cbAllFiles {
            get {
                return ResourceManager.GetString("FindTags_cbAllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select Folder.
        /// </summary>
        public static string FindTags_cbBrowseForFolder {
            get {
                return ResourceManager.GetString("FindTags_cbBrowseForFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// In the current document.
        /// </summary>
        public static string FindTags_cbCurrentFile {
            get {
                return ResourceManager.GetString("FindTags_cbCurrentFile", resourceCulture);
            }
        }
        
        /// <summary>
        /// Match whole words.
        /// </summary>
        public static string FindTags_chbMatchWords {
            get {
                return ResourceManager.GetString("FindTags_chbMatchWords", resourceCulture);
            }
        }
        
        /// <summary>
        /// Find Tags.
        /// </summary>
        public static string FindTags_FindTags {
            get {
                return ResourceManager.GetString("FindTags_FindTags", resourceCulture);
            }
        }
        
        /// <summary>
        /// Options.
        /// </summary>
        public static string FindTags_Options {
            get {
                return ResourceManager.GetString("FindTags_Options", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search By.
        /// </summary>
        public static string FindTags_SearchBy {
            get {
                return ResourceManager.GetString("FindTags_SearchBy", resourceCulture);
            }
        }
        
        /// <summary>
        /// Search In.
        /// </summary>
        public static string FindTags_SearchIn {
            get {
                return ResourceManager.GetString("FindTags_SearchIn", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stopped.
        /// </summary>
        public static string Flag_Stopped {
            get {
                return ResourceManager.GetString("Flag_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        /// Flip Both.
        /// </summary>
        public static string Flip_Both {
            get {
                return ResourceManager.GetString("Flip_Both", resourceCulture);
            }
        }
        
        /// <summary>
        /// Flip Horizontal.
        /// </summary>
        public static string Flip_Horizontal {
            get {
                return ResourceManager.GetString("Flip_Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        /// No Flip.
        /// </summary>
        public static string Flip_None {
            get {
                return ResourceManager.GetString("Flip_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// Flip Verical.
        /// </summary>
        public static string Flip_Vertical {
            get {
                return ResourceManager.GetString("Flip_Vertical", resourceCulture);
            }
        }
        
        /// <summary>
        /// Baseline.
        /// </summary>
        public static string FontChooser_Baseline {
            get {
                return ResourceManager.GetString("FontChooser_Baseline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Descriptive.
        /// </summary>
        public static string FontChooser_Descriptive {
            get {
                return ResourceManager.GetString("FontChooser_Descriptive", resourceCulture);
            }
        }
        
        /// <summary>
        /// Features.
        /// </summary>
        public static string FontChooser_Feature {
            get {
                return ResourceManager.GetString("FontChooser_Feature", resourceCulture);
            }
        }
        
        /// <summary>
        /// Font Description.
        /// </summary>
        public static string FontChooser_FontDescription {
            get {
                return ResourceManager.GetString("FontChooser_FontDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Font Family.
        /// </summary>
        public static string FontChooser_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        /// License.
        /// </summary>
        public static string FontChooser_License {
            get {
                return ResourceManager.GetString("FontChooser_License", resourceCulture);
            }
        }
        
        /// <summary>
        /// Overline.
        /// </summary>
        public static string FontChooser_Overline {
            get {
                return ResourceManager.GetString("FontChooser_Overline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Preview.
        /// </summary>
        public static string FontChooser_Preview {
            get {
                return ResourceManager.GetString("FontChooser_Preview", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sample:.
        /// </summary>
        public static string FontChooser_Sample {
            get {
                return ResourceManager.GetString("FontChooser_Sample", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sample {0}.
        /// </summary>
        public static string FontChooser_Sample_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_Sample_FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        /// {0:0.0} points.
        /// </summary>
        public static string FontChooser_Sample_Points {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Points", resourceCulture);
            }
        }
        
        /// <summary>
        /// {0} {1} {2}.
        /// </summary>
        public static string FontChooser_Sample_Typeface {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Typeface", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sample.
        /// </summary>
        public static string FontChooser_Samples {
            get {
                return ResourceManager.GetString("FontChooser_Samples", resourceCulture);
            }
        }
        
        /// <summary>
        /// Selection.
        /// </summary>
        public static string FontChooser_Selection {
            get {
                return ResourceManager.GetString("FontChooser_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        /// _Size:.
        /// </summary>
        public static string FontChooser_Size {
            get {
                return ResourceManager.GetString("FontChooser_Size", resourceCulture);
            }
        }
        
        /// <summary>
        /// Strikethrough.
        /// </summary>
        public static string FontChooser_Strikethrough {
            get {
                return ResourceManager.GetString("FontChooser_Strikethrough", resourceCulture);
            }
        }
        
        /// <summary>
        /// Select Font.
        /// </summary>
        public static string FontChooser_Title {
            get {
                return ResourceManager.GetString("FontChooser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Typeface:.
        /// </summary>
        public static string FontChooser_TypeFace {
            get {
                return ResourceManager.GetString("FontChooser_TypeFace", resourceCulture);
            }
        }
        
        /// <summary>
        /// Typographic.
        /// </summary>
        public static string FontChooser_Typographic {
            get {
                return ResourceManager.GetString("FontChooser_Typographic", resourceCulture);
            }
        }
        
        /// <summary>
        /// Underline.
        /// </summary>
        public static string FontChooser_Underline {
            get {
                return ResourceManager.GetString("FontChooser_Underline", resourceCulture);
            }
        }
        
        /// <summary>
        /// Dead Band.
        /// </summary>
        public static string FreezeAlarm_Header_DeadBand {
            get {
                return ResourceManager.GetString("FreezeAlarm_Header_DeadBand", resourceCulture);
            }
        }
        
        /// <summary>
        /// Enable.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Time.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Time {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Time", resourceCulture);
            }
        }
        
        /// <summary>
        /// Driver update frequency decreased to lower than 256ms, stopping driver.
        /// </summary>
        public static string FrequencyException {
            get {
                return ResourceManager.GetString("FrequencyException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Frozen.
        /// </summary>
        public static string Frozen {
            get {
                return ResourceManager.GetString("Frozen", resourceCulture);
            }
        }
        
        /// <summary>
        /// Compiler Error.
        /// </summary>
        public static string FuncLibrary_CompilerError {
            get {
                return ResourceManager.GetString("FuncLibrary_CompilerError", resourceCulture);
            }
        }
        
        /// <summary>
        /// #EndRegion expected.
        /// </summary>
        public static string FunctinLibrary_EndRegionExpected {
            get {
                return ResourceManager.GetString("FunctinLibrary_EndRegionExpected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unexpected #EndRegion found.
        /// </summary>
        public static string FunctinLibrary_EndRegionUnexpected {
            get {
                return ResourceManager.GetString("FunctinLibrary_EndRegionUnexpected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error.
        /// </summary>
        public static string FunctionLibrary_Error {
            get {
                return ResourceManager.GetString("FunctionLibrary_Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// Document is null.
        /// </summary>
        public static string FunctionLibrary_Error_NullDocument {
            get {
                return ResourceManager.GetString("FunctionLibrary_Error_NullDocument", resourceCulture);
            }
        }
        
        /// <summary>
        /// Method Error.
        /// </summary>
        public static string FunctionLibrary_MethodError {
            get {
                return ResourceManager.GetString("FunctionLibrary_MethodError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameters Error.
        /// </summary>
        public static string FunctionLibrary_ParametersError {
            get {
                return ResourceManager.GetString("FunctionLibrary_ParametersError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Function Library Editor.
        /// </summary>
        public static string FunctionLibraryEditor_Name {
            get {
                return ResourceManager.GetString("FunctionLibraryEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error adding function library.
        /// </summary>
        public static string FunctionLibraryException {
            get {
                return ResourceManager.GetString("FunctionLibraryException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mode View.
        /// </summary>
        public static string G_ModeView {
            get {
                return ResourceManager.GetString("G_ModeView", resourceCulture);
            }
        }
        
        /// <summary>
        /// Interval Axes cannot be negative.
        /// </summary>
        public static string GAbstractGraph_NegativeIntervalAxis {
            get {
                return ResourceManager.GetString("GAbstractGraph_NegativeIntervalAxis", resourceCulture);
            }
        }
        
        /// <summary>
        /// Choose Alarms of the same type!.
        /// </summary>
        public static string GAlarm_DifferentTypes {
            get {
                return ResourceManager.GetString("GAlarm_DifferentTypes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Alarm.
        /// </summary>
        public static string GAlarm_NamePrefix {
            get {
                return ResourceManager.GetString("GAlarm_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start time is greater than the end time.
        ///The end time will be updated.
        ///
        ///Action: {0}
        ///Location: Alarm Window.
        /// </summary>
        public static string GAlarm_StartGreaterThanEnd_Msg {
            get {
                return ResourceManager.GetString("GAlarm_StartGreaterThanEnd_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        /// Wrong parameter.
        /// </summary>
        public static string GAlarm_StartGreaterThanEnd_Title {
            get {
                return ResourceManager.GetString("GAlarm_StartGreaterThanEnd_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Event.
        /// </summary>
        public static string GAlarmType_OptionEvent {
            get {
                return ResourceManager.GetString("GAlarmType_OptionEvent", resourceCulture);
            }
        }
        
        /// <summary>
        /// Event &amp; History.
        /// </summary>
        public static string GAlarmType_OptionEventAndHistory {
            get {
                return ResourceManager.GetString("GAlarmType_OptionEventAndHistory", resourceCulture);
            }
        }
        
        /// <summary>
        /// History.
        /// </summary>
        public static string GAlarmType_OptionHistory {
            get {
                return ResourceManager.GetString("GAlarmType_OptionHistory", resourceCulture);
            }
        }
        
        /// <summary>
        /// Online.
        /// </summary>
        public static string GAlarmType_OptionOnline {
            get {
                return ResourceManager.GetString("GAlarmType_OptionOnline", resourceCulture);
            }
        }
        
        /// <summary>
        /// BarGraph.
        /// </summary>
        public static string GBarGraph_NamePrefix {
            get {
                return ResourceManager.GetString("GBarGraph_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Image.
        /// </summary>
        public static string GBitmap_NamePrefix {
            get {
                return ResourceManager.GetString("GBitmap_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Button.
        /// </summary>
        public static string GButton_NamePrefix {
            get {
                return ResourceManager.GetString("GButton_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// CheckBox.
        /// </summary>
        public static string GCheckBox_NamePrefix {
            get {
                return ResourceManager.GetString("GCheckBox_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Combobox.
        /// </summary>
        public static string GComboBox_NamePrefix {
            get {
                return ResourceManager.GetString("GComboBox_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// New Item.
        /// </summary>
        public static string GComboBox_NewItemContent {
            get {
                return ResourceManager.GetString("GComboBox_NewItemContent", resourceCulture);
            }
        }
        
        /// <summary>
        /// This value is not allowed: {0}.
        ///
        ///General Validation Error.
        ///Action: {1}. Do you really want to proceed?.
        /// </summary>
        public static string GCornerRadius_InvalidValue {
            get {
                return ResourceManager.GetString("GCornerRadius_InvalidValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Wrong document name specified in Template!.
        /// </summary>
        public static string GDashboard_InsertTemplate_Error_DocNotFound {
            get {
                return ResourceManager.GetString("GDashboard_InsertTemplate_Error_DocNotFound", resourceCulture);
            }
        }
        
        public static string GDashboard_InsertTemplate_Error_Exception {
            get {
                return ResourceManager.GetString("GDashboard_InsertTemplate_Error_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// MiniDashboard.
        /// </summary>
        public static string GDashboard_NamePrefix {
            get {
                return ResourceManager.GetString("GDashboard_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// DataGrid.
        /// </summary>
        public static string GDataGrid_NamePrefix {
            get {
                return ResourceManager.GetString("GDataGrid_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Can Minimize.
        /// </summary>
        public static string GDocPropResizeMode_CanMinimize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_CanMinimize", resourceCulture);
            }
        }
        
        /// <summary>
        /// Can Resize.
        /// </summary>
        public static string GDocPropResizeMode_CanResize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_CanResize", resourceCulture);
            }
        }
        
        /// <summary>
        /// No Resize.
        /// </summary>
        public static string GDocPropResizeMode_NoResize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_NoResize", resourceCulture);
            }
        }
        
        /// <summary>
        /// Center in Owner.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_CenterOwner {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_CenterOwner", resourceCulture);
            }
        }
        
        /// <summary>
        /// Center on Screen.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_CenterScreen {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_CenterScreen", resourceCulture);
            }
        }
        
        /// <summary>
        /// Manual.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_Manual {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        /// 3D Border.
        /// </summary>
        public static string GDocPropWindowsStyle_3DBorder {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_3DBorder", resourceCulture);
            }
        }
        
        /// <summary>
        /// None.
        /// </summary>
        public static string GDocPropWindowsStyle_None {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single Border.
        /// </summary>
        public static string GDocPropWindowsStyle_SingleBorder {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_SingleBorder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Tool Window.
        /// </summary>
        public static string GDocPropWindowsStyle_ToolWindow {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_ToolWindow", resourceCulture);
            }
        }
        
        /// <summary>
        /// Regular.
        /// </summary>
        public static string GDocPropWindowType_Regular {
            get {
                return ResourceManager.GetString("GDocPropWindowType_Regular", resourceCulture);
            }
        }
        
        /// <summary>
        /// With Tag.
        /// </summary>
        public static string GDocPropWindowType_WithTag {
            get {
                return ResourceManager.GetString("GDocPropWindowType_WithTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Graphics Editor.
        /// </summary>
        public static string GEditor_Name {
            get {
                return ResourceManager.GetString("GEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Ellipse.
        /// </summary>
        public static string GEllipse_NamePrefix {
            get {
                return ResourceManager.GetString("GEllipse_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error.
        /// </summary>
        public static string GeneralValidation_Error {
            get {
                return ResourceManager.GetString("GeneralValidation_Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// Finalize Document Validation.
        /// </summary>
        public static string GeneralValidation_FinalizeDocumentValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_FinalizeDocumentValidation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Finalize General Validation.
        /// </summary>
        public static string GeneralValidation_FinalizeValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_FinalizeValidation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Initialize Document Validation.
        /// </summary>
        public static string GeneralValidation_InitializeDocumentValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_InitializeDocumentValidation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Initialize General Validation.
        /// </summary>
        public static string GeneralValidation_InitializeValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_InitializeValidation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error getting directories, {0} does not exist or is not a valid path.
        /// </summary>
        public static string GetDirectoriesError {
            get {
                return ResourceManager.GetString("GetDirectoriesError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error getting tag list.
        /// </summary>
        public static string GetKeys_Exception {
            get {
                return ResourceManager.GetString("GetKeys_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GetTagProperty function was called with an empty string or a null value, check if the tag you are using exists, or does not have a wrong character like [, ]. {0}.
        /// </summary>
        public static string GetTagProperty_InvalidTag {
            get {
                return ResourceManager.GetString("GetTagProperty_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// Bold.
        /// </summary>
        public static string GFont_BoldText {
            get {
                return ResourceManager.GetString("GFont_BoldText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Click to bold text..
        /// </summary>
        public static string GFont_BoldTooltip {
            get {
                return ResourceManager.GetString("GFont_BoldTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text&#xD;&#xA;font size.
        ///Ctrl+/Ctrl-&#xD;&#xA;Ctrl+Alt+/ Ctrl+Alt-.
        /// </summary>
        public static string GFont_FontSizeTooltip {
            get {
                return ResourceManager.GetString("GFont_FontSizeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Click to italic text..
        /// </summary>
        public static string GFont_ItalicTooltip {
            get {
                return ResourceManager.GetString("GFont_ItalicTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Underline.
        /// </summary>
        public static string GFont_UnderlineText {
            get {
                return ResourceManager.GetString("GFont_UnderlineText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Click to underline text..
        /// </summary>
        public static string GFont_UnderlineTooltip {
            get {
                return ResourceManager.GetString("GFont_UnderlineTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// GroupBox.
        /// </summary>
        public static string GGroupBox_NamePrefix {
            get {
                return ResourceManager.GetString("GGroupBox_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Grouping.
        /// </summary>
        public static string GGrouping_NamePrefix {
            get {
                return ResourceManager.GetString("GGrouping_NamePrefix", resourceCulture);
            }
        }
        
        public static string GGroupScreen_Description_HorizontalScroll {
            get {
                return ResourceManager.GetString("GGroupScreen_Description_HorizontalScroll", resourceCulture);
            }
        }
        
        public static string GGroupScreen_Description_VerticalScroll {
            get {
                return ResourceManager.GetString("GGroupScreen_Description_VerticalScroll", resourceCulture);
            }
        }
    }
}
