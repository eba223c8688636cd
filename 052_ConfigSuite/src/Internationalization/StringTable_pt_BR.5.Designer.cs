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
                return ResourceManager.GetString("ErrorToCreateFolder", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// E-Sign.
        /// </summary>
        public static string ESign {
            get {
                return ResourceManager.GetString("ESign", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Invalid user Password.
        /// </summary>
        public static string ESignFailed {
            get {
                return ResourceManager.GetString("ESignFailed", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Action.
        /// </summary>
        public static string Event_Action {
            get {
                return ResourceManager.GetString("Event_Action", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Action Type.
        /// </summary>
        public static string Event_Action_Type {
            get {
                return ResourceManager.GetString("Event_Action_Type", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// April.
        /// </summary>
        public static string Event_April {
            get {
                return ResourceManager.GetString("Event_April", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// August.
        /// </summary>
        public static string Event_August {
            get {
                return ResourceManager.GetString("Event_August", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Condition.
        /// </summary>
        public static string Event_Condition {
            get {
                return ResourceManager.GetString("Event_Condition", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Daily.
        /// </summary>
        public static string Event_Daily {
            get {
                return ResourceManager.GetString("Event_Daily", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Date.
        /// </summary>
        public static string Event_Date {
            get {
                return ResourceManager.GetString("Event_Date", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Date and hour.
        /// </summary>
        public static string Event_DateTime {
            get {
                return ResourceManager.GetString("Event_DateTime", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// days.
        /// </summary>
        public static string Event_Days {
            get {
                return ResourceManager.GetString("Event_Days", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Days.
        /// </summary>
        public static string Event_DaysColon {
            get {
                return ResourceManager.GetString("Event_DaysColon", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// December.
        /// </summary>
        public static string Event_December {
            get {
                return ResourceManager.GetString("Event_December", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Enable.
        /// </summary>
        public static string Event_Enable {
            get {
                return ResourceManager.GetString("Event_Enable", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Expression.
        /// </summary>
        public static string Event_Expression {
            get {
                return ResourceManager.GetString("Event_Expression", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// February.
        /// </summary>
        public static string Event_February {
            get {
                return ResourceManager.GetString("Event_February", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// First.
        /// </summary>
        public static string Event_First {
            get {
                return ResourceManager.GetString("Event_First", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Validate Script.
        /// </summary>
        public static string Validate_Script {
            get {
                return ResourceManager.GetString("Validate_Script", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Execute Validate Script in database.
        /// </summary>
        public static string Validate_Script_Tooltip {
            get {
                return ResourceManager.GetString("Validate_Script_Tooltip", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Fourth.
        /// </summary>
        public static string Event_Fourth {
            get {
                return ResourceManager.GetString("Event_Fourth", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Friday.
        /// </summary>
        public static string Event_Friday {
            get {
                return ResourceManager.GetString("Event_Friday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Initial Date.
        /// </summary>
        public static string Event_Initial_Date {
            get {
                return ResourceManager.GetString("Event_Initial_Date", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Interval.
        /// </summary>
        public static string Event_Interval {
            get {
                return ResourceManager.GetString("Event_Interval", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// January.
        /// </summary>
        public static string Event_January {
            get {
                return ResourceManager.GetString("Event_January", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// July.
        /// </summary>
        public static string Event_July {
            get {
                return ResourceManager.GetString("Event_July", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// June.
        /// </summary>
        public static string Event_June {
            get {
                return ResourceManager.GetString("Event_June", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Last.
        /// </summary>
        public static string Event_Last {
            get {
                return ResourceManager.GetString("Event_Last", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// March.
        /// </summary>
        public static string Event_March {
            get {
                return ResourceManager.GetString("Event_March", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// May.
        /// </summary>
        public static string Event_May {
            get {
                return ResourceManager.GetString("Event_May", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Monday.
        /// </summary>
        public static string Event_Monday {
            get {
                return ResourceManager.GetString("Event_Monday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Monthly.
        /// </summary>
        public static string Event_Monthly {
            get {
                return ResourceManager.GetString("Event_Monthly", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Months.
        /// </summary>
        public static string Event_Months {
            get {
                return ResourceManager.GetString("Event_Months", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// No event found in the database.
        /// </summary>
        public static string Event_NoDatabaseItem {
            get {
                return ResourceManager.GetString("Event_NoDatabaseItem", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// November.
        /// </summary>
        public static string Event_November {
            get {
                return ResourceManager.GetString("Event_November", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// October.
        /// </summary>
        public static string Event_October {
            get {
                return ResourceManager.GetString("Event_October", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// On.
        /// </summary>
        public static string Event_On {
            get {
                return ResourceManager.GetString("Event_On", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Recur every.
        /// </summary>
        public static string Event_RecurEvery {
            get {
                return ResourceManager.GetString("Event_RecurEvery", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Saturday.
        /// </summary>
        public static string Event_Saturday {
            get {
                return ResourceManager.GetString("Event_Saturday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Second.
        /// </summary>
        public static string Event_Second {
            get {
                return ResourceManager.GetString("Event_Second", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Select one event from the database.
        /// </summary>
        public static string Event_SelectOne {
            get {
                return ResourceManager.GetString("Event_SelectOne", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// September.
        /// </summary>
        public static string Event_September {
            get {
                return ResourceManager.GetString("Event_September", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Sunday.
        /// </summary>
        public static string Event_Sunday {
            get {
                return ResourceManager.GetString("Event_Sunday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Third.
        /// </summary>
        public static string Event_Third {
            get {
                return ResourceManager.GetString("Event_Third", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Thursday.
        /// </summary>
        public static string Event_Thursday {
            get {
                return ResourceManager.GetString("Event_Thursday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Schedule Time:.
        /// </summary>
        public static string Event_Time {
            get {
                return ResourceManager.GetString("Event_Time", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Trigger.
        /// </summary>
        public static string Event_Trigger {
            get {
                return ResourceManager.GetString("Event_Trigger", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Dead Band.
        /// </summary>
        public static string Event_DeadBand {
            get {
                return ResourceManager.GetString("Event_DeadBand", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Tuesday.
        /// </summary>
        public static string Event_Tuesday {
            get {
                return ResourceManager.GetString("Event_Tuesday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Type.
        /// </summary>
        public static string Event_Type {
            get {
                return ResourceManager.GetString("Event_Type", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Wednesday.
        /// </summary>
        public static string Event_Wednesday {
            get {
                return ResourceManager.GetString("Event_Wednesday", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Weekly.
        /// </summary>
        public static string Event_Weekly {
            get {
                return ResourceManager.GetString("Event_Weekly", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Run on days.
        /// </summary>
        public static string Event_WeeksOn {
            get {
                return ResourceManager.GetString("Event_WeeksOn", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Aliases.
        /// </summary>
        public static string Events_Alias {
            get {
                return ResourceManager.GetString("Events_Alias", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error Found:.
        /// </summary>
        public static string Events_ErrorFound {
            get {
                return ResourceManager.GetString("Events_ErrorFound", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error loading the Event List.
        /// </summary>
        public static string Events_ErrorLoad {
            get {
                return ResourceManager.GetString("Events_ErrorLoad", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Select One.
        /// </summary>
        public static string Events_SelectOne {
            get {
                return ResourceManager.GetString("Events_SelectOne", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Compile.
        /// </summary>
        public static string EventsCompile_Title {
            get {
                return ResourceManager.GetString("EventsCompile_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Events Editor.
        /// </summary>
        public static string EventsEditor_Name {
            get {
                return ResourceManager.GetString("EventsEditor_Name", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Filter.
        /// </summary>
        public static string EventsFilter_Header {
            get {
                return ResourceManager.GetString("EventsFilter_Header", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Enable Event Database Log.
        /// </summary>
        public static string EventsManager_DebugLog_Database {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Enable Event Debug Log.
        /// </summary>
        public static string EventsManager_DebugLog_Disk {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Disk", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Failed to start operation.
        /// </summary>
        public static string ExecutionFailed {
            get {
                return ResourceManager.GetString("ExecutionFailed", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Password expired! Please enter a new password.
        /// </summary>
        public static string Expired_Password {
            get {
                return ResourceManager.GetString("Expired_Password", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Process completed successfully.
        /// </summary>
        public static string Export_Message {
            get {
                return ResourceManager.GetString("Export_Message", Hvh4ynG8va8);
            }
        }
        
        public static string ExportCalviLin_AppNotFoundCaption {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppNotFoundCaption", Hvh4ynG8va8);
            }
        }
        
        public static string ExportCalviLin_AppNotFoundText {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppNotFoundText", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Export Selected Documents.
        /// </summary>
        public static string ExportCalviLin_AppReplaceCaption {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppReplaceCaption", Hvh4ynG8va8);
            }
        }
        
        public static string ExportCalviLin_AppReplaceText {
            get {
                return ResourceManager.GetString("ExportCalviLin_AppReplaceText", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Change the Export Path.
        /// </summary>
        public static string ExportFunctionLibrary_ChangePath {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_ChangePath", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Specify complete file name.
        /// </summary>
        public static string ExportFunctionLibrary_CompleteFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_CompleteFileName_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Document.
        /// </summary>
        public static string ExportFunctionLibrary_DefaultDocumentName {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DefaultDocumentName", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// z5i file.
        /// </summary>
        public static string ExportFunctionLibrary_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DocumentExtension", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The file {0} already exists. Do you want to replace it?.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Message", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Confirm Overwriting Library File.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Select classes from document.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedClassesFunctions_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedClassesFunctions_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Specify file name.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFileName_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Export Path:.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFolder {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFolder", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Process completed successfully.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Message", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Export function library.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Export function.
        /// </summary>
        public static string ExportImportFunctionDlg_ExportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ExportFunctions", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Import function.
        /// </summary>
        public static string ExportImportFunctionDlg_ImportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ImportFunctions", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// There was an error when creating the data in the database.
        /// </summary>
        public static string ExportTagsByTimestamp_Exception {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Exception", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Wrong parameter quantity! Should be 4 or 3 parameters.
        /// </summary>
        public static string ExportTagsByTimestamp_WrongParameter {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_WrongParameter", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// z5u file.
        /// </summary>
        public static string ExportUserObjects_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportUserObjects_DocumentExtension", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Dynamic Color.
        /// </summary>
        public static string Expression_DynColor {
            get {
                return ResourceManager.GetString("Expression_DynColor", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The expression must resolve as a double or an integer.
        /// </summary>
        public static string Expression_or_double_error {
            get {
                return ResourceManager.GetString("Expression_or_double_error", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer with a positive value.
        /// </summary>
        public static string ExpressionArraySizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionArraySizeInvalid", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Empty script!.
        /// </summary>
        public static string ExpressionBox_EmptyScript {
            get {
                return ResourceManager.GetString("ExpressionBox_EmptyScript", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer.
        /// </summary>
        public static string ExpressionIntegerSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionIntegerSizeInvalid", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The expression must be resolved as an integer with a value between -140000 and 140000.
        /// </summary>
        public static string ExpressionSizeInvalidd {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalidd", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The script contains syntax errors. Please check the code.
        /// </summary>
        public static string ExpressionSyntaxError {
            get {
                return ResourceManager.GetString("ExpressionSyntaxError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// File Not Found.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Number of Days to Keep Files.
        /// </summary>
        public static string Files_DaysToKeep {
            get {
                return ResourceManager.GetString("Files_DaysToKeep", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Number of Logs to Keep.
        /// </summary>
        public static string Files_NumberOfLogsToKeep {
            get {
                return ResourceManager.GetString("Files_NumberOfLogsToKeep", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error saving file.
        /// </summary>
        public static string FileSaveError {
            get {
                return ResourceManager.GetString("FileSaveError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// File saved successfully.
        /// </summary>
        public static string FileSaveSuccessfully {
            get {
                return ResourceManager.GetString("FileSaveSuccessfully", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error! File {0} is read only!.
        /// </summary>
        public static string FileService_ErrorWrite {
            get {
                return ResourceManager.GetString("FileService_ErrorWrite", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Insert Filter Text.
        /// </summary>
        public static string FilterText {
            get {
                return ResourceManager.GetString("FilterText", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Search.
        /// </summary>
        public static string FindTags_btSearch {
            get {
                return ResourceManager.GetString("FindTags_btSearch", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// In all Tag List of the application.
        /// </summary>
        public static string FindTags_cbAllFiles {
            get {
                return ResourceManager.GetString("FindTags_cbAllFiles", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Select Folder.
        /// </summary>
        public static string FindTags_cbBrowseForFolder {
            get {
                return ResourceManager.GetString("FindTags_cbBrowseForFolder", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// In the current document.
        /// </summary>
        public static string FindTags_cbCurrentFile {
            get {
                return ResourceManager.GetString("FindTags_cbCurrentFile", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Match whole words.
        /// </summary>
        public static string FindTags_chbMatchWords {
            get {
                return ResourceManager.GetString("FindTags_chbMatchWords", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Find Tags.
        /// </summary>
        public static string FindTags_FindTags {
            get {
                return ResourceManager.GetString("FindTags_FindTags", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Options.
        /// </summary>
        public static string FindTags_Options {
            get {
                return ResourceManager.GetString("FindTags_Options", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Search By.
        /// </summary>
        public static string FindTags_SearchBy {
            get {
                return ResourceManager.GetString("FindTags_SearchBy", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Search In.
        /// </summary>
        public static string FindTags_SearchIn {
            get {
                return ResourceManager.GetString("FindTags_SearchIn", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Stopped.
        /// </summary>
        public static string Flag_Stopped {
            get {
                return ResourceManager.GetString("Flag_Stopped", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Flip Both.
        /// </summary>
        public static string Flip_Both {
            get {
                return ResourceManager.GetString("Flip_Both", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Flip Horizontal.
        /// </summary>
        public static string Flip_Horizontal {
            get {
                return ResourceManager.GetString("Flip_Horizontal", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// No Flip.
        /// </summary>
        public static string Flip_None {
            get {
                return ResourceManager.GetString("Flip_None", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Flip Verical.
        /// </summary>
        public static string Flip_Vertical {
            get {
                return ResourceManager.GetString("Flip_Vertical", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Baseline.
        /// </summary>
        public static string FontChooser_Baseline {
            get {
                return ResourceManager.GetString("FontChooser_Baseline", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Descriptive.
        /// </summary>
        public static string FontChooser_Descriptive {
            get {
                return ResourceManager.GetString("FontChooser_Descriptive", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Features.
        /// </summary>
        public static string FontChooser_Feature {
            get {
                return ResourceManager.GetString("FontChooser_Feature", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Font Description.
        /// </summary>
        public static string FontChooser_FontDescription {
            get {
                return ResourceManager.GetString("FontChooser_FontDescription", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Font Family.
        /// </summary>
        public static string FontChooser_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_FontFamily", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// License.
        /// </summary>
        public static string FontChooser_License {
            get {
                return ResourceManager.GetString("FontChooser_License", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Overline.
        /// </summary>
        public static string FontChooser_Overline {
            get {
                return ResourceManager.GetString("FontChooser_Overline", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Preview.
        /// </summary>
        public static string FontChooser_Preview {
            get {
                return ResourceManager.GetString("FontChooser_Preview", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Sample:.
        /// </summary>
        public static string FontChooser_Sample {
            get {
                return ResourceManager.GetString("FontChooser_Sample", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Sample {0}.
        /// </summary>
        public static string FontChooser_Sample_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_Sample_FontFamily", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// {0:0.0} points.
        /// </summary>
        public static string FontChooser_Sample_Points {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Points", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// {0} {1} {2}.
        /// </summary>
        public static string FontChooser_Sample_Typeface {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Typeface", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Sample.
        /// </summary>
        public static string FontChooser_Samples {
            get {
                return ResourceManager.GetString("FontChooser_Samples", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Selection.
        /// </summary>
        public static string FontChooser_Selection {
            get {
                return ResourceManager.GetString("FontChooser_Selection", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// _Size:.
        /// </summary>
        public static string FontChooser_Size {
            get {
                return ResourceManager.GetString("FontChooser_Size", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Strikethrough.
        /// </summary>
        public static string FontChooser_Strikethrough {
            get {
                return ResourceManager.GetString("FontChooser_Strikethrough", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Select Font.
        /// </summary>
        public static string FontChooser_Title {
            get {
                return ResourceManager.GetString("FontChooser_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Typeface:.
        /// </summary>
        public static string FontChooser_TypeFace {
            get {
                return ResourceManager.GetString("FontChooser_TypeFace", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Typographic.
        /// </summary>
        public static string FontChooser_Typographic {
            get {
                return ResourceManager.GetString("FontChooser_Typographic", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Underline.
        /// </summary>
        public static string FontChooser_Underline {
            get {
                return ResourceManager.GetString("FontChooser_Underline", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Dead Band.
        /// </summary>
        public static string FreezeAlarm_Header_DeadBand {
            get {
                return ResourceManager.GetString("FreezeAlarm_Header_DeadBand", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Enable.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Enable", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Time.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Time {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Time", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Driver update frequency decreased to lower than 256ms, stopping driver.
        /// </summary>
        public static string FrequencyException {
            get {
                return ResourceManager.GetString("FrequencyException", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Frozen.
        /// </summary>
        public static string Frozen {
            get {
                return ResourceManager.GetString("Frozen", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Compiler Error.
        /// </summary>
        public static string FuncLibrary_CompilerError {
            get {
                return ResourceManager.GetString("FuncLibrary_CompilerError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// #EndRegion expected.
        /// </summary>
        public static string FunctinLibrary_EndRegionExpected {
            get {
                return ResourceManager.GetString("FunctinLibrary_EndRegionExpected", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Unexpected #EndRegion found.
        /// </summary>
        public static string FunctinLibrary_EndRegionUnexpected {
            get {
                return ResourceManager.GetString("FunctinLibrary_EndRegionUnexpected", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error.
        /// </summary>
        public static string FunctionLibrary_Error {
            get {
                return ResourceManager.GetString("FunctionLibrary_Error", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Document is null.
        /// </summary>
        public static string FunctionLibrary_Error_NullDocument {
            get {
                return ResourceManager.GetString("FunctionLibrary_Error_NullDocument", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Method Error.
        /// </summary>
        public static string FunctionLibrary_MethodError {
            get {
                return ResourceManager.GetString("FunctionLibrary_MethodError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Parameters Error.
        /// </summary>
        public static string FunctionLibrary_ParametersError {
            get {
                return ResourceManager.GetString("FunctionLibrary_ParametersError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Function Library Editor.
        /// </summary>
        public static string FunctionLibraryEditor_Name {
            get {
                return ResourceManager.GetString("FunctionLibraryEditor_Name", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error adding function library.
        /// </summary>
        public static string FunctionLibraryException {
            get {
                return ResourceManager.GetString("FunctionLibraryException", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Mode View.
        /// </summary>
        public static string G_ModeView {
            get {
                return ResourceManager.GetString("G_ModeView", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Interval Axes cannot be negative.
        /// </summary>
        public static string GAbstractGraph_NegativeIntervalAxis {
            get {
                return ResourceManager.GetString("GAbstractGraph_NegativeIntervalAxis", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Choose Alarms of the same type!.
        /// </summary>
        public static string GAlarm_DifferentTypes {
            get {
                return ResourceManager.GetString("GAlarm_DifferentTypes", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Alarm.
        /// </summary>
        public static string GAlarm_NamePrefix {
            get {
                return ResourceManager.GetString("GAlarm_NamePrefix", Hvh4ynG8va8);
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
                return ResourceManager.GetString("GAlarm_StartGreaterThanEnd_Msg", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Wrong parameter.
        /// </summary>
        public static string GAlarm_StartGreaterThanEnd_Title {
            get {
                return ResourceManager.GetString("GAlarm_StartGreaterThanEnd_Title", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Event.
        /// </summary>
        public static string GAlarmType_OptionEvent {
            get {
                return ResourceManager.GetString("GAlarmType_OptionEvent", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Event &amp; History.
        /// </summary>
        public static string GAlarmType_OptionEventAndHistory {
            get {
                return ResourceManager.GetString("GAlarmType_OptionEventAndHistory", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// History.
        /// </summary>
        public static string GAlarmType_OptionHistory {
            get {
                return ResourceManager.GetString("GAlarmType_OptionHistory", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Online.
        /// </summary>
        public static string GAlarmType_OptionOnline {
            get {
                return ResourceManager.GetString("GAlarmType_OptionOnline", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// BarGraph.
        /// </summary>
        public static string GBarGraph_NamePrefix {
            get {
                return ResourceManager.GetString("GBarGraph_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Image.
        /// </summary>
        public static string GBitmap_NamePrefix {
            get {
                return ResourceManager.GetString("GBitmap_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Button.
        /// </summary>
        public static string GButton_NamePrefix {
            get {
                return ResourceManager.GetString("GButton_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// CheckBox.
        /// </summary>
        public static string GCheckBox_NamePrefix {
            get {
                return ResourceManager.GetString("GCheckBox_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Combobox.
        /// </summary>
        public static string GComboBox_NamePrefix {
            get {
                return ResourceManager.GetString("GComboBox_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// New Item.
        /// </summary>
        public static string GComboBox_NewItemContent {
            get {
                return ResourceManager.GetString("GComboBox_NewItemContent", Hvh4ynG8va8);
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
                return ResourceManager.GetString("GCornerRadius_InvalidValue", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Wrong document name specified in Template!.
        /// </summary>
        public static string GDashboard_InsertTemplate_Error_DocNotFound {
            get {
                return ResourceManager.GetString("GDashboard_InsertTemplate_Error_DocNotFound", Hvh4ynG8va8);
            }
        }
        
        public static string GDashboard_InsertTemplate_Error_Exception {
            get {
                return ResourceManager.GetString("GDashboard_InsertTemplate_Error_Exception", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// MiniDashboard.
        /// </summary>
        public static string GDashboard_NamePrefix {
            get {
                return ResourceManager.GetString("GDashboard_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// DataGrid.
        /// </summary>
        public static string GDataGrid_NamePrefix {
            get {
                return ResourceManager.GetString("GDataGrid_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Can Minimize.
        /// </summary>
        public static string GDocPropResizeMode_CanMinimize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_CanMinimize", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Can Resize.
        /// </summary>
        public static string GDocPropResizeMode_CanResize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_CanResize", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// No Resize.
        /// </summary>
        public static string GDocPropResizeMode_NoResize {
            get {
                return ResourceManager.GetString("GDocPropResizeMode_NoResize", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Center in Owner.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_CenterOwner {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_CenterOwner", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Center on Screen.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_CenterScreen {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_CenterScreen", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Manual.
        /// </summary>
        public static string GDocPropWindowsStartupLocation_Manual {
            get {
                return ResourceManager.GetString("GDocPropWindowsStartupLocation_Manual", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// 3D Border.
        /// </summary>
        public static string GDocPropWindowsStyle_3DBorder {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_3DBorder", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// None.
        /// </summary>
        public static string GDocPropWindowsStyle_None {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_None", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Single Border.
        /// </summary>
        public static string GDocPropWindowsStyle_SingleBorder {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_SingleBorder", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Tool Window.
        /// </summary>
        public static string GDocPropWindowsStyle_ToolWindow {
            get {
                return ResourceManager.GetString("GDocPropWindowsStyle_ToolWindow", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Regular.
        /// </summary>
        public static string GDocPropWindowType_Regular {
            get {
                return ResourceManager.GetString("GDocPropWindowType_Regular", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// With Tag.
        /// </summary>
        public static string GDocPropWindowType_WithTag {
            get {
                return ResourceManager.GetString("GDocPropWindowType_WithTag", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Graphics Editor.
        /// </summary>
        public static string GEditor_Name {
            get {
                return ResourceManager.GetString("GEditor_Name", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Ellipse.
        /// </summary>
        public static string GEllipse_NamePrefix {
            get {
                return ResourceManager.GetString("GEllipse_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error.
        /// </summary>
        public static string GeneralValidation_Error {
            get {
                return ResourceManager.GetString("GeneralValidation_Error", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Finalize Document Validation.
        /// </summary>
        public static string GeneralValidation_FinalizeDocumentValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_FinalizeDocumentValidation", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Finalize General Validation.
        /// </summary>
        public static string GeneralValidation_FinalizeValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_FinalizeValidation", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Initialize Document Validation.
        /// </summary>
        public static string GeneralValidation_InitializeDocumentValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_InitializeDocumentValidation", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Initialize General Validation.
        /// </summary>
        public static string GeneralValidation_InitializeValidation {
            get {
                return ResourceManager.GetString("GeneralValidation_InitializeValidation", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error getting directories, {0} does not exist or is not a valid path.
        /// </summary>
        public static string GetDirectoriesError {
            get {
                return ResourceManager.GetString("GetDirectoriesError", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Error getting tag list.
        /// </summary>
        public static string GetKeys_Exception {
            get {
                return ResourceManager.GetString("GetKeys_Exception", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// The GetTagProperty function was called with an empty string or a null value, check if the tag you are using exists, or does not have a wrong character like [, ]. {0}.
        /// </summary>
        public static string GetTagProperty_InvalidTag {
            get {
                return ResourceManager.GetString("GetTagProperty_InvalidTag", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Bold.
        /// </summary>
        public static string GFont_BoldText {
            get {
                return ResourceManager.GetString("GFont_BoldText", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Click to bold text..
        /// </summary>
        public static string GFont_BoldTooltip {
            get {
                return ResourceManager.GetString("GFont_BoldTooltip", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Text&#xD;&#xA;font size.
        ///Ctrl+/Ctrl-&#xD;&#xA;Ctrl+Alt+/ Ctrl+Alt-.
        /// </summary>
        public static string GFont_FontSizeTooltip {
            get {
                return ResourceManager.GetString("GFont_FontSizeTooltip", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Click to italic text..
        /// </summary>
        public static string GFont_ItalicTooltip {
            get {
                return ResourceManager.GetString("GFont_ItalicTooltip", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Underline.
        /// </summary>
        public static string GFont_UnderlineText {
            get {
                return ResourceManager.GetString("GFont_UnderlineText", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Click to underline text..
        /// </summary>
        public static string GFont_UnderlineTooltip {
            get {
                return ResourceManager.GetString("GFont_UnderlineTooltip", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// GroupBox.
        /// </summary>
        public static string GGroupBox_NamePrefix {
            get {
                return ResourceManager.GetString("GGroupBox_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        /// <summary>
        /// Grouping.
        /// </summary>
        public static string GGrouping_NamePrefix {
            get {
                return ResourceManager.GetString("GGrouping_NamePrefix", Hvh4ynG8va8);
            }
        }
        
        public static string GGroupScreen_Description_HorizontalScroll {
            get {
                return ResourceManager.GetString("GGroupScreen_Description_HorizontalScroll", Hvh4ynG8va8);
            }
        }
        
        public static string GGroupScreen_Description_VerticalScroll {
            get {
                return ResourceManager.GetString("GGroupScreen_Description_VerticalScroll", Hvh4ynG8va8);
            }
        }
    }
}
