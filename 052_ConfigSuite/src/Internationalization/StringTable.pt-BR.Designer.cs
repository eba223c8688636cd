namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringTable_pt_BR {

        public static string AppCommands_ExportLanguage_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportLanguage_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_ExportRecipe_Title {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_Title", resourceCulture);
            }
        }

        public static string AppCommands_ExportRecipe_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_ExportRecipe_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_ExportRecipe_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_ExportTrigger_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTrigger_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_ExportTunneling_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ExportTunneling_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Find_Title {
            get {
                return ResourceManager.GetString("AppCommands_Find_Title", resourceCulture);
            }
        }

        public static string AppCommands_Find_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Find_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Find_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlarm_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlarm_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignBottoms_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignBottoms_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignCenters_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignCenters_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignLefts_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignLefts_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignMiddles_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignMiddles_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignRights_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignRights_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertAlignTops_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertAlignTops_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBarGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBarGraph_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertBitmap_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertBitmap_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertButton_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertCheckBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertCheckBox_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertComboBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertComboBox_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDashboard_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDashboard_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDataGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDataGrid_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseHorizontalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertDecreaseVerticalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEditBox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEditBox_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertEllipse_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertEllipse_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupbox_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupbox_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertGroupScreen_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertGroupScreen_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseHorizontalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertIncreaseVerticalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLabel_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLabel_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertLine_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeHorizontalSpacingEqual_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMakeVerticalSpacingEqual_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMatrixGrid_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMatrixGrid_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMenu_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMenu_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertMultiTagViewer_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertNetControl_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertNetControl_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjGrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjGrouping_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertObjUngrouping_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertObjUngrouping_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPieGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPieGraph_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolygon_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolygon_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertPolyLine_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertPolyLine_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRadioButton_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRadioButton_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRectangle_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRectangle_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveHorizontalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertRemoveVerticalSpacing_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertScatterGraph_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertScatterGraph_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSlider_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSlider_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertSymbol_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertSymbol_TooltipTitle", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertTab_Title {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_Title", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertTab_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipDescription", resourceCulture);
            }
        }

        public static string AppCommands_Graphics_InsertTab_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Graphics_InsertTab_TooltipTitle", resourceCulture);
            }
        }
    }
}
