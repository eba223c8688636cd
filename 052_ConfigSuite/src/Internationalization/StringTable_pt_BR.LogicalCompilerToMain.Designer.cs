namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringTable_pt_BR {
        
        /// <summary>
        ///   Looks up a localized string similar to Unreachable code in this point.
        /// </summary>
        public static string LogicalCompiler_UnreachableCodeDetected {
            get {
                return ResourceManager.GetString("LogicalCompiler_UnreachableCodeDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error on Tag Sctiptings.
        /// </summary>
        public static string LogicalUnit_Error {
            get {
                return ResourceManager.GetString("LogicalUnit_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on Graphic Element {0} (tag {1}).
        /// </summary>
        public static string LogicalUnit_Error_GraphicElement {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_GraphicElement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on Screen Graphics (image {0}) (tag {1}).
        /// </summary>
        public static string LogicalUnit_Error_Graphics {
            get {
                return ResourceManager.GetString("LogicalUnit_Error_Graphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error on Screen Tags Alarm Handling (image {0}) (message {1}).
        /// </summary>
        public static string LogicalUnit_ErrorScreenTagHandler {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagHandler", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on Screen Tags Update Subscription (image {0}) (message {1}).
        /// </summary>
        public static string LogicalUnit_ErrorScreenTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorScreenTagScubscription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on Tag Update Subscription (tag {0}) (message {1}).
        /// </summary>
        public static string LogicalUnit_ErrorTagScubscription {
            get {
                return ResourceManager.GetString("LogicalUnit_ErrorTagScubscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        public static string LogicDlg_Parameters {
            get {
                return ResourceManager.GetString("LogicDlg_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Synchronized Script.
        /// </summary>
        public static string LogicDlg_Title {
            get {
                return ResourceManager.GetString("LogicDlg_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do not change it now.
        /// </summary>
        public static string Login_ExpiredPassword_Cancel {
            get {
                return ResourceManager.GetString("Login_ExpiredPassword_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The login or password is incorrect.
        /// </summary>
        public static string Login_Failed {
            get {
                return ResourceManager.GetString("Login_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain:.
        /// </summary>
        public static string LoginDialog_Domain {
            get {
                return ResourceManager.GetString("LoginDialog_Domain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login:.
        /// </summary>
        public static string LoginDialog_Login {
            get {
                return ResourceManager.GetString("LoginDialog_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string LoginDialog_Password {
            get {
                return ResourceManager.GetString("LoginDialog_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication Required.
        /// </summary>
        public static string LoginDialog_Title {
            get {
                return ResourceManager.GetString("LoginDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User:.
        /// </summary>
        public static string LoginDialog_User {
            get {
                return ResourceManager.GetString("LoginDialog_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Critical Error.
        /// </summary>
        public static string LogLevel_CriticalError {
            get {
                return ResourceManager.GetString("LogLevel_CriticalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Debug.
        /// </summary>
        public static string LogLevel_Debug {
            get {
                return ResourceManager.GetString("LogLevel_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string LogLevel_Error {
            get {
                return ResourceManager.GetString("LogLevel_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string LogLevel_Info {
            get {
                return ResourceManager.GetString("LogLevel_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string LogLevel_Warning {
            get {
                return ResourceManager.GetString("LogLevel_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        public static string LogSave {
            get {
                return ResourceManager.GetString("LogSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string LogWindow_Description {
            get {
                return ResourceManager.GetString("LogWindow_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Severity.
        /// </summary>
        public static string LogWindow_Severity {
            get {
                return ResourceManager.GetString("LogWindow_Severity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string LogWindow_Source {
            get {
                return ResourceManager.GetString("LogWindow_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This operation decreases the viewer size.&lt;Break&gt; Some elements of your project can be hidden or located out of visible displays.&lt;Break&gt; Are you sure about this?.
        /// </summary>
        public static string Lower_Dimension_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Dimension_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This operation decreases the windows size.&lt;Break&gt; Some elements of your project can be hidden or located out of visible displays.&lt;Break&gt; Are you sure about this?.
        /// </summary>
        public static string Lower_Size_Confirm_Text {
            get {
                return ResourceManager.GetString("Lower_Size_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove item.
        /// </summary>
        public static string lsbItems_RemoveItem {
            get {
                return ResourceManager.GetString("lsbItems_RemoveItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Script Ref.
        /// </summary>
        public static string Main_AddScriptRefCommand_Label {
            get {
                return ResourceManager.GetString("Main_AddScriptRefCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarms.
        /// </summary>
        public static string Main_Alarms_Label {
            get {
                return ResourceManager.GetString("Main_Alarms_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarms.
        /// </summary>
        public static string Main_AlarmsCommand_Label {
            get {
                return ResourceManager.GetString("Main_AlarmsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup program.
        /// </summary>
        public static string Main_Backup_Title {
            get {
                return ResourceManager.GetString("Main_Backup_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimus Data Report.
        /// </summary>
        public static string Main_BROptimus_Label {
            get {
                return ResourceManager.GetString("Main_BROptimus_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimus Data Report.
        /// </summary>
        public static string Main_BROptimusCommand_Label {
            get {
                return ResourceManager.GetString("Main_BROptimusCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build.
        /// </summary>
        public static string Main_Build_Label {
            get {
                return ResourceManager.GetString("Main_Build_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build.
        /// </summary>
        public static string Main_BuildCommand_Label {
            get {
                return ResourceManager.GetString("Main_BuildCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Close.
        /// </summary>
        public static string Main_Close_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to close the current project?.
        /// </summary>
        public static string Main_Close_Confirm_Text_First {
            get {
                return ResourceManager.GetString("Main_Close_Confirm_Text_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string Main_CustomSize {
            get {
                return ResourceManager.GetString("Main_CustomSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string Main_Database_Label {
            get {
                return ResourceManager.GetString("Main_Database_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string Main_DatabaseCommand_Label {
            get {
                return ResourceManager.GetString("Main_DatabaseCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Types.
        /// </summary>
        public static string Main_DataTypes_Label {
            get {
                return ResourceManager.GetString("Main_DataTypes_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Types.
        /// </summary>
        public static string Main_DataTypesCommand_Label {
            get {
                return ResourceManager.GetString("Main_DataTypesCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dear User,
        ///
        ///Your Data Watch is expiring.
        ///Please contact support so that a renewal can be created.
        ///
        ///For now, Data Watch is running in &apos;Demo Mode&apos;.
        /// </summary>
        public static string Main_DataWatcher_Alert_Text {
            get {
                return ResourceManager.GetString("Main_DataWatcher_Alert_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Main_DefaultRuntimeImage {
            get {
                return ResourceManager.GetString("Main_DefaultRuntimeImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default settings applied.
        /// </summary>
        public static string Main_DefaultSettings {
            get {
                return ResourceManager.GetString("Main_DefaultSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string Main_DefaultWebFolder {
            get {
                return ResourceManager.GetString("Main_DefaultWebFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver.
        /// </summary>
        public static string Main_Driver_Label {
            get {
                return ResourceManager.GetString("Main_Driver_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver.
        /// </summary>
        public static string Main_DriverCommand_Label {
            get {
                return ResourceManager.GetString("Main_DriverCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        public static string Main_Events_Label {
            get {
                return ResourceManager.GetString("Main_Events_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        public static string Main_EventsCommand_Label {
            get {
                return ResourceManager.GetString("Main_EventsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration program is unable to find the last project.
        ///
        ///Its path doesn&apos;t exist, or it is on a network drive not connected.
        ///
        ///Fix the error before loading the project, or open another.
        /// </summary>
        public static string Main_FailedToFindLastProject {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Main_FailedToFindLastProject_Caption {
            get {
                return ResourceManager.GetString("Main_FailedToFindLastProject_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FIND.
        /// </summary>
        public static string Main_Find_Label {
            get {
                return ResourceManager.GetString("Main_Find_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find.
        /// </summary>
        public static string Main_FindCommand_Label {
            get {
                return ResourceManager.GetString("Main_FindCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function Library.
        /// </summary>
        public static string Main_FuncLibraryCommand_Label {
            get {
                return ResourceManager.GetString("Main_FuncLibraryCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes before close.
        /// </summary>
        public static string Main_GraphicDocumentsCheckSave_Msg {
            get {
                return ResourceManager.GetString("Main_GraphicDocumentsCheckSave_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align.
        /// </summary>
        public static string Main_Graphics_Align_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Align_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events Fall Through.
        /// </summary>
        public static string Main_Graphics_EventFallThrough {
            get {
                return ResourceManager.GetString("Main_Graphics_EventFallThrough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics.
        /// </summary>
        public static string Main_Graphics_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Advanced {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Basic {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charts.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Charts {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Charts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Geometric {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Geometric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Group {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interface.
        /// </summary>
        public static string Main_Graphics_Objects_Label_Interface {
            get {
                return ResourceManager.GetString("Main_Graphics_Objects_Label_Interface", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resize.
        /// </summary>
        public static string Main_Graphics_Resize_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Resize_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Languages.
        /// </summary>
        public static string Main_Graphics_ShowLanguages {
            get {
                return ResourceManager.GetString("Main_Graphics_ShowLanguages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spacing.
        /// </summary>
        public static string Main_Graphics_Spacing_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_Spacing_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Index.
        /// </summary>
        public static string Main_Graphics_ZIndex_Label {
            get {
                return ResourceManager.GetString("Main_Graphics_ZIndex_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics.
        /// </summary>
        public static string Main_GraphicsCommand_Label {
            get {
                return ResourceManager.GetString("Main_GraphicsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to History.
        /// </summary>
        public static string Main_History_Label {
            get {
                return ResourceManager.GetString("Main_History_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to History.
        /// </summary>
        public static string Main_HistoryCommand_Label {
            get {
                return ResourceManager.GetString("Main_HistoryCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string Main_Images_Label {
            get {
                return ResourceManager.GetString("Main_Images_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Images.
        /// </summary>
        public static string Main_ImagesCommand_Label {
            get {
                return ResourceManager.GetString("Main_ImagesCommand_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Security: Off.
        /// </summary>
        public static string Main_Label_SecurityOff {
            get {
                return ResourceManager.GetString("Main_Label_SecurityOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language Setting.
        /// </summary>
        public static string Main_Language_Label {
            get {
                return ResourceManager.GetString("Main_Language_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language Setting.
        /// </summary>
        public static string Main_LanguageCommand_Label {
            get {
                return ResourceManager.GetString("Main_LanguageCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License is Inactive.
        ///Restart Config with a valid license.
        /// </summary>
        public static string Main_License_Deactive {
            get {
                return ResourceManager.GetString("Main_License_Deactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number:.
        /// </summary>
        public static string Main_License_SerialNumber {
            get {
                return ResourceManager.GetString("Main_License_SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active, Tags {0} of {1} defined..
        /// </summary>
        public static string Main_License_TagsClients {
            get {
                return ResourceManager.GetString("Main_License_TagsClients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Type:.
        /// </summary>
        public static string Main_License_Type {
            get {
                return ResourceManager.GetString("Main_License_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logical Tree.
        /// </summary>
        public static string Main_LogicalTree {
            get {
                return ResourceManager.GetString("Main_LogicalTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Database Connection.
        /// </summary>
        public static string Main_ManageDBConnCommand_Label {
            get {
                return ResourceManager.GetString("Main_ManageDBConnCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Configuration Suite programs needs to be closed, during the installation process.
        ///
        ///Do you want to close and continue installation?.
        /// </summary>
        public static string Main_Menu_Description {
            get {
                return ResourceManager.GetString("Main_Menu_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Main_Menu_Exit_Description {
            get {
                return ResourceManager.GetString("Main_Menu_Exit_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Main_Menu_Exit_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Exit_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close the program.
        /// </summary>
        public static string Main_Menu_Exit_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_Exit_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new project.
        /// </summary>
        public static string Main_Menu_New_Description {
            get {
                return ResourceManager.GetString("Main_Menu_New_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string Main_Menu_New_Title {
            get {
                return ResourceManager.GetString("Main_Menu_New_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create a new Project.
        /// </summary>
        public static string Main_Menu_New_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_New_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open a project.
        /// </summary>
        public static string Main_Menu_Open_Description {
            get {
                return ResourceManager.GetString("Main_Menu_Open_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Main_Menu_Open_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Open_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open a project.
        /// </summary>
        public static string Main_Menu_Open_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_Open_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration Suite Options.
        /// </summary>
        public static string Main_Menu_Options_Description {
            get {
                return ResourceManager.GetString("Main_Menu_Options_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Main_Menu_Options_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Options_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration options.
        /// </summary>
        public static string Main_Menu_Options_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_Options_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project path not found.
        /// </summary>
        public static string Main_Menu_ProjectPathNotFound {
            get {
                return ResourceManager.GetString("Main_Menu_ProjectPathNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent Projects.
        /// </summary>
        public static string Main_Menu_RecentProjects {
            get {
                return ResourceManager.GetString("Main_Menu_RecentProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close Redundancy Server.
        /// </summary>
        public static string Main_Menu_Redundancy_TestConnection_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Redundancy_TestConnection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save current project.
        /// </summary>
        public static string Main_Menu_Save_Description {
            get {
                return ResourceManager.GetString("Main_Menu_Save_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Main_Menu_Save_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Save_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the current Project.
        /// </summary>
        public static string Main_Menu_Save_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_Save_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save all projects and libraries.
        /// </summary>
        public static string Main_Menu_SaveAll_Description {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAll_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save All.
        /// </summary>
        public static string Main_Menu_SaveAll_Title {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAll_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save all projetct and libraries.
        /// </summary>
        public static string Main_Menu_SaveAll_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAll_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save all elements and prepare project to run in Web Client.
        /// </summary>
        public static string Main_Menu_SaveAllWeb_Description {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllWeb_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save All and Prepare For Web.
        /// </summary>
        public static string Main_Menu_SaveAllWeb_Title {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllWeb_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save all projetcts and libraries and prepare for Web Client.
        /// </summary>
        public static string Main_Menu_SaveAllWeb_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllWeb_ToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save all projetcts and libraries and prepare for Web Client.
        /// </summary>
        public static string Main_Menu_SaveAllForWeb_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllForWeb_ToolTipTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save all elements and prepare project to run in Web Client.
        /// </summary>
        public static string Main_Menu_SaveAllForWeb_Description {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllForWeb_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save All Projects and Prepare For Web.
        /// </summary>
        public static string Main_Menu_SaveAllForWeb_Title {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAllForWeb_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save current project in a new location.
        /// </summary>
        public static string Main_Menu_SaveAs_Description {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAs_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as..
        /// </summary>
        public static string Main_Menu_SaveAs_Title {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAs_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save As...
        /// </summary>
        public static string Main_Menu_SaveAs_ToolTipTitle {
            get {
                return ResourceManager.GetString("Main_Menu_SaveAs_ToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu.
        /// </summary>
        public static string Main_Menu_Title {
            get {
                return ResourceManager.GetString("Main_Menu_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu.
        /// </summary>
        public static string Main_Menu_ToolTip {
            get {
                return ResourceManager.GetString("Main_Menu_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General options.
        /// </summary>
        public static string Main_Menu_ToolTipDescription {
            get {
                return ResourceManager.GetString("Main_Menu_ToolTipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Navigation Tree.
        /// </summary>
        public static string Main_NavigationTree {
            get {
                return ResourceManager.GetString("Main_NavigationTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm New Project.
        /// </summary>
        public static string Main_NewProject_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_NewProject_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to create a new project?.
        /// </summary>
        public static string Main_NewProject_Confirm_Text {
            get {
                return ResourceManager.GetString("Main_NewProject_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object Browser.
        /// </summary>
        public static string Main_ObjectBrowser {
            get {
                return ResourceManager.GetString("Main_ObjectBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPC.
        /// </summary>
        public static string Main_OPC_Label {
            get {
                return ResourceManager.GetString("Main_OPC_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPC.
        /// </summary>
        public static string Main_OPCCommand_Label {
            get {
                return ResourceManager.GetString("Main_OPCCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPCHDA.
        /// </summary>
        public static string Main_OPCHDA_Label {
            get {
                return ResourceManager.GetString("Main_OPCHDA_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPCHDA.
        /// </summary>
        public static string Main_OPCHDACommand_Label1 {
            get {
                return ResourceManager.GetString("Main_OPCHDACommand_Label1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Open Project.
        /// </summary>
        public static string Main_OpenProject_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_OpenProject_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to open a new project, now?.
        /// </summary>
        public static string Main_OpenProject_Confirm_Text {
            get {
                return ResourceManager.GetString("Main_OpenProject_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration Project File|*config;*.xml|Entire Project File|*sc|All Files|*.*.
        /// </summary>
        public static string Main_OpenProject_Filter {
            get {
                return ResourceManager.GetString("Main_OpenProject_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PI.
        /// </summary>
        public static string Main_PI_Label {
            get {
                return ResourceManager.GetString("Main_PI_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PI.
        /// </summary>
        public static string Main_PICommand_Label {
            get {
                return ResourceManager.GetString("Main_PICommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to make a project backup?.
        /// </summary>
        public static string Main_ProjectBackup_Message {
            get {
                return ResourceManager.GetString("Main_ProjectBackup_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup not created: Argument Exception.
        /// </summary>
        public static string Main_ProjectBackup_MessageFailed {
            get {
                return ResourceManager.GetString("Main_ProjectBackup_MessageFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup.
        /// </summary>
        public static string Main_ProjectBackup_MessageFailedTitle {
            get {
                return ResourceManager.GetString("Main_ProjectBackup_MessageFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project backup.
        /// </summary>
        public static string Main_ProjectBackup_MessageTitle {
            get {
                return ResourceManager.GetString("Main_ProjectBackup_MessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project backup found.
        /// </summary>
        public static string Main_ProjectBackup_ProjectBackupFound {
            get {
                return ResourceManager.GetString("Main_ProjectBackup_ProjectBackupFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Background.
        /// </summary>
        public static string Main_ProjectSettings_Background_Background {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Background_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date/time format:.
        /// </summary>
        public static string Main_ProjectSettings_DateTimeFormat_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_DateTimeFormat_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Days to keep events:.
        /// </summary>
        public static string Main_ProjectSettings_Events_DaysToKeepEvents {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Events_DaysToKeepEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        public static string Main_ProjectSettings_Events_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Events_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never delete events history.
        /// </summary>
        public static string Main_ProjectSettings_Events_NeverDeleteEventsHistory {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Events_NeverDeleteEventsHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Events to Disk.
        /// </summary>
        public static string Main_ProjectSettings_Events_SaveEventsToDisk {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Events_SaveEventsToDisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Separator:.
        /// </summary>
        public static string Main_ProjectSettings_Export_Separator {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Export_Separator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height:.
        /// </summary>
        public static string Main_ProjectSettings_Height {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string Main_ProjectSettings_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log Level:.
        /// </summary>
        public static string Main_ProjectSettings_LogLevel_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_LogLevel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbers.
        /// </summary>
        public static string Main_ProjectSettings_Numbers_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Numbers_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Main Server:.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_DefaultMainServer {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_DefaultMainServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port:.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_Port {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redundant Project:.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_RedundantProject {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_RedundantProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server 1:.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_Server1 {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_Server1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server 2:.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_Server2 {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_Server2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redundancy.
        /// </summary>
        public static string Main_ProjectSettings_Redundancy_Title {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Redundancy_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote.
        /// </summary>
        public static string Main_ProjectSettings_Remote {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Remote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolution:.
        /// </summary>
        public static string Main_ProjectSettings_Resolution {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runtime Progressbar Background:.
        /// </summary>
        public static string Main_ProjectSettings_RuntimeProgressBarColor {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_RuntimeProgressBarColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifier:.
        /// </summary>
        public static string Main_ProjectSettings_ScalingModifier {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_ScalingModifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety.
        /// </summary>
        public static string Main_ProjectSettings_Setting_Label {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Setting_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Scaling Modifier.
        /// </summary>
        public static string Main_ProjectSettings_UseScalingModifier {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_UseScalingModifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port:.
        /// </summary>
        public static string Main_ProjectSettings_Viewer_Port {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Viewer_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Type:.
        /// </summary>
        public static string Main_ProjectSettings_Viewer_ServiceType {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Viewer_ServiceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewer.
        /// </summary>
        public static string Main_ProjectSettings_Viewer_Title {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Viewer_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
        /// </summary>
        public static string Main_ProjectSettings_Web_Title {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Web_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server:.
        /// </summary>
        public static string Main_ProjectSettings_Web_WebServer {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Web_WebServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Https:.
        /// </summary>
        public static string Main_ProjectSettings_WebServerRunInHttps {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_WebServerRunInHttps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use https to run the web server..
        /// </summary>
        public static string Main_ProjectSettings_WebServerRunInHttps_ToolTip {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_WebServerRunInHttps_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width:.
        /// </summary>
        public static string Main_ProjectSettings_Width {
            get {
                return ResourceManager.GetString("Main_ProjectSettings_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipe.
        /// </summary>
        public static string Main_Recipe_Label {
            get {
                return ResourceManager.GetString("Main_Recipe_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipe.
        /// </summary>
        public static string Main_RecipeCommand_Label {
            get {
                return ResourceManager.GetString("Main_RecipeCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another project is running on both servers!.
        /// </summary>
        public static string Main_RedundancyServerAnotherProject {
            get {
                return ResourceManager.GetString("Main_RedundancyServerAnotherProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other projects are running on the server!.
        /// </summary>
        public static string Main_RedundancyServerAnotherVersion {
            get {
                return ResourceManager.GetString("Main_RedundancyServerAnotherVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty Project!.
        /// </summary>
        public static string Main_RedundancyServerEmptyProject {
            get {
                return ResourceManager.GetString("Main_RedundancyServerEmptyProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No connection.
        /// </summary>
        public static string Main_RedundancyServerListening {
            get {
                return ResourceManager.GetString("Main_RedundancyServerListening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server Problem!.
        /// </summary>
        public static string Main_RedundancyServerOffline {
            get {
                return ResourceManager.GetString("Main_RedundancyServerOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same project is running on both servers.
        /// </summary>
        public static string Main_RedundancyServerSameProject {
            get {
                return ResourceManager.GetString("Main_RedundancyServerSameProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test.
        /// </summary>
        public static string Main_RedundancyServerTest {
            get {
                return ResourceManager.GetString("Main_RedundancyServerTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string Main_Reports_ContinueNumbering {
            get {
                return ResourceManager.GetString("Main_Reports_ContinueNumbering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports.
        /// </summary>
        public static string Main_Reports_Label {
            get {
                return ResourceManager.GetString("Main_Reports_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart.
        /// </summary>
        public static string Main_Reports_RestartNumbering {
            get {
                return ResourceManager.GetString("Main_Reports_RestartNumbering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports.
        /// </summary>
        public static string Main_ReportsCommand_Label {
            get {
                return ResourceManager.GetString("Main_ReportsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports in Text.
        /// </summary>
        public static string Main_ReportsTextCommand_Label {
            get {
                return ResourceManager.GetString("Main_ReportsTextCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolutions.
        /// </summary>
        public static string Main_Resolutions {
            get {
                return ResourceManager.GetString("Main_Resolutions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Watcher has reached the limit of periods in Demo Mode. Configuration Suite will be close!.
        /// </summary>
        public static string Main_Run_Exception {
            get {
                return ResourceManager.GetString("Main_Run_Exception", resourceCulture);
            }
        }
    }
}
