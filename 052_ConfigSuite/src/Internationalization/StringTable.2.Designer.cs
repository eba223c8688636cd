namespace ConfigSuite.Internationalization {
    public partial class StringTable {
        
        public static string AppCommands_Graphics_InsertLabel_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertLabel_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertLabel_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertListBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertListBox_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertListBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertListBox_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertListBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertListBox_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMatrixGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMenu_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMenu_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMenu_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMultiTagViewer_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertNetControl_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertNetControl_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertNetControl_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjGrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjGrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjGrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjUngrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPieGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPieGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPieGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolygon_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolygon_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolygon_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolyLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolyLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertPolyLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRadioButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRadioButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRadioButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRectangle_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRectangle_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRectangle_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertScatterGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertScatterGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertScatterGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSlider_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSlider_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSlider_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSmartMessage_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSmartMessage_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSmartMessage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSmartMessage_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSmartMessage_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSmartMessage_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSymbol_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSymbol_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertSymbol_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTab_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTab_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTab_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTrend_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTrend_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertTrend_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTrend_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertUserObject_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertUserObject_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertUserObject_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertUserObject_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertVideoPlayer_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertVideoPlayer_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertVideoPlayer_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertVideoPlayer_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_InsertVideoPlayer_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertVideoPlayer_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveBackmost_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveBackmost_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveBackmost_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveBackmost_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToBack_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToBack_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToBack_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToBack_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToFront_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToFront_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveToFront_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveToFront_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveTopmost_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveTopmost_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_MoveTopmost_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_MoveTopmost_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeHeight_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeHeight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeHeight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeHeight_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidth_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidth_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidthHeight_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidthHeight_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Graphics_ResizeWidthHeight_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_ResizeWidthHeight_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_HasEngineeringAccess_Title {
            get {
                return ResourceManager.GetString("AppCommands_HasEngineeringAccess_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_HasEngineeringAccess_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_HasEngineeringAccess_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Help_Title {
            get {
                return ResourceManager.GetString("AppCommands_Help_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Help_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Help_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Help_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Help_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Import_Title {
            get {
                return ResourceManager.GetString("AppCommands_Import_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Import_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Import_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_Import_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Import_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportAlarmNotification_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportAlarmNotification_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportHistory_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportLanguage_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipe_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportRecipeCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportRecipeCommand_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportTrigger_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportTrigger_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportTunneling_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_ImportUserFunctionCommand_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ImportUserFunctionCommand_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InitialUser_Title {
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InitialUser_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InitialUser_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InitialUser_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertAlarm_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertChart_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertChart_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertChart_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertChart_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertDataGrid_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDriverItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDriverItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertDriverItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertDriverItem_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertEvent_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertEvent_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertEvent_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertEvent_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertHistory_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertHistory_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertHistory_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertHistory_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertImage_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertImage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertImage_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertImage_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertLanguage_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertLanguage_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertLanguage_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertLanguage_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertLanguage_TooltipTitle", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertOPCItem_Title {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_Title", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertOPCItem_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_TooltipDescription", eD54ywBtt6v);
            }
        }
        
        public static string AppCommands_InsertOPCItem_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_InsertOPCItem_TooltipTitle", eD54ywBtt6v);
            }
        }
    }
}
