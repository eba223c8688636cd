namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringTable_pt_BR {

        public static string AppCommands_ExportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportLanguage_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_ExportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_ExportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_ExportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_ExportTrigger_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTrigger_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_ExportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTunneling_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Find_Title {
            get {
                return ResourceManager.GetString("AppCommands_Find_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Find_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Find_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipTitle", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertTab_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_Title", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertTab_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipDescription", Hvh4ynG8va8);
            }
        }

        public static string AppCommands_Graphics_InsertTab_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipTitle", Hvh4ynG8va8);
            }
        }
    }
}
