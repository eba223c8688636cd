namespace ConfigSuite.Internationalization
{
    public partial class StringTable
    {
        /// <summary>
        /// Each getter below fetches its text anew on every read by passing its key and the culture
        /// field eD54ywBtt6v to ResourceManager.GetString. Nothing is cached here, so a change to
        /// that culture field shows up on the next read. If the key is not in any resource set
        /// searched for that culture, GetString returns null rather than throwing, so callers can
        /// get null.
        /// </summary>
        public static string DisplayName_Priority
        {
            // The key literal is the only link to the resource entry. Renaming the property leaves
            // the lookup unchanged, but changing the literal without changing the resource file
            // makes the property return null.
            get { return ResourceManager.GetString("DisplayName_Priority", eD54ywBtt6v); }
        }

        public static string DisplayName_Rbs_DatabasePrefix
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_DatabasePrefix", eD54ywBtt6v); }
        }

        public static string DisplayName_Rbs_Priority
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_Priority", eD54ywBtt6v); }
        }

        public static string DisplayName_Rbs_Trigger
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_Trigger", eD54ywBtt6v); }
        }

        public static string DisplayName_RecipeDocument
        {
            get { return ResourceManager.GetString("DisplayName_RecipeDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_RefreshTime
        {
            get { return ResourceManager.GetString("DisplayName_RefreshTime", eD54ywBtt6v); }
        }

        public static string DisplayName_Relative
        {
            get { return ResourceManager.GetString("DisplayName_Relative", eD54ywBtt6v); }
        }

        public static string DisplayName_RelativeTo
        {
            get { return ResourceManager.GetString("DisplayName_RelativeTo", eD54ywBtt6v); }
        }

        public static string DisplayName_ReportDocument
        {
            get { return ResourceManager.GetString("DisplayName_ReportDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_ResizeMode
        {
            get { return ResourceManager.GetString("DisplayName_ResizeMode", eD54ywBtt6v); }
        }

        public static string DisplayName_Retentive
        {
            get { return ResourceManager.GetString("DisplayName_Retentive", eD54ywBtt6v); }
        }

        public static string DisplayName_RetentiveParam
        {
            get { return ResourceManager.GetString("DisplayName_RetentiveParam", eD54ywBtt6v); }
        }

        public static string DisplayName_RetentiveValue
        {
            get { return ResourceManager.GetString("DisplayName_RetentiveValue", eD54ywBtt6v); }
        }

        public static string DisplayName_ReturnedUnackBrush
        {
            get { return ResourceManager.GetString("DisplayName_ReturnedUnackBrush", eD54ywBtt6v); }
        }

        public static string DisplayName_Right
        {
            get { return ResourceManager.GetString("DisplayName_Right", eD54ywBtt6v); }
        }

        /// <summary>
        /// The key starts with a lowercase "row", unlike its neighbours. ResourceManager matches
        /// keys case-sensitively unless IgnoreCase is set, so the resource entry must use this
        /// exact casing.
        /// </summary>
        public static string DisplayName_rowColor
        {
            get { return ResourceManager.GetString("DisplayName_rowColor", eD54ywBtt6v); }
        }

        public static string DisplayName_RowHeaderBgd
        {
            get { return ResourceManager.GetString("DisplayName_RowHeaderBgd", eD54ywBtt6v); }
        }

        public static string DisplayName_RowHeaderFgd
        {
            get { return ResourceManager.GetString("DisplayName_RowHeaderFgd", eD54ywBtt6v); }
        }

        public static string DisplayName_RowHeight
        {
            get { return ResourceManager.GetString("DisplayName_RowHeight", eD54ywBtt6v); }
        }

        public static string DisplayName_RowIndex
        {
            get { return ResourceManager.GetString("DisplayName_RowIndex", eD54ywBtt6v); }
        }

        public static string DisplayName_RuleBasedSystem
        {
            get { return ResourceManager.GetString("DisplayName_RuleBasedSystem", eD54ywBtt6v); }
        }

        /// <summary>
        /// This key must stay spelled exactly as it is in the resource file. Correcting the
        /// spelling only here would make the lookup miss and return null.
        /// </summary>
        public static string DisplayName_RunOnTagChangedScriptOnBeggining
        {
            get { return ResourceManager.GetString("DisplayName_RunOnTagChangedScriptOnBeggining", eD54ywBtt6v); }
        }

        public static string DisplayName_SaveType
        {
            get { return ResourceManager.GetString("DisplayName_SaveType", eD54ywBtt6v); }
        }

        public static string DisplayName_ScreenTags
        {
            get { return ResourceManager.GetString("DisplayName_ScreenTags", eD54ywBtt6v); }
        }

        public static string DisplayName_SDocument
        {
            get { return ResourceManager.GetString("DisplayName_SDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectAll
        {
            get { return ResourceManager.GetString("DisplayName_SelectAll", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedBrush
        {
            get { return ResourceManager.GetString("DisplayName_SelectedBrush", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedGridIndex
        {
            get { return ResourceManager.GetString("DisplayName_SelectedGridIndex", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedIndex
        {
            get { return ResourceManager.GetString("DisplayName_SelectedIndex", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedItem
        {
            get { return ResourceManager.GetString("DisplayName_SelectedItem", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedLine
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLine", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedLineColor
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLineColor", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedLineStyle
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLineStyle", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedMember
        {
            get { return ResourceManager.GetString("DisplayName_SelectedMember", eD54ywBtt6v); }
        }

        /// <summary>
        /// This key mixes "Selected" with a lowercase "row". It must match the resource entry
        /// character for character, including case.
        /// </summary>
        public static string DisplayName_SelectedrowColor
        {
            get { return ResourceManager.GetString("DisplayName_SelectedrowColor", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedTabHeaderBackground
        {
            get { return ResourceManager.GetString("DisplayName_SelectedTabHeaderBackground", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedText
        {
            get { return ResourceManager.GetString("DisplayName_SelectedText", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectedValue
        {
            get { return ResourceManager.GetString("DisplayName_SelectedValue", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectionBorder
        {
            get { return ResourceManager.GetString("DisplayName_SelectionBorder", eD54ywBtt6v); }
        }

        public static string DisplayName_SelectionChanged
        {
            get { return ResourceManager.GetString("DisplayName_SelectionChanged", eD54ywBtt6v); }
        }

        public static string DisplayName_SelfClose
        {
            get { return ResourceManager.GetString("DisplayName_SelfClose", eD54ywBtt6v); }
        }

        public static string DisplayName_Service
        {
            get { return ResourceManager.GetString("DisplayName_Service", eD54ywBtt6v); }
        }

        public static string DisplayName_SetPoint
        {
            get { return ResourceManager.GetString("DisplayName_SetPoint", eD54ywBtt6v); }
        }

        public static string DisplayName_SetTags
        {
            get { return ResourceManager.GetString("DisplayName_SetTags", eD54ywBtt6v); }
        }

        public static string DisplayName_ShowGridLines
        {
            get { return ResourceManager.GetString("DisplayName_ShowGridLines", eD54ywBtt6v); }
        }

        public static string DisplayName_ShowHeader
        {
            get { return ResourceManager.GetString("DisplayName_ShowHeader", eD54ywBtt6v); }
        }

        public static string DisplayName_ShowHeaderButtons
        {
            get { return ResourceManager.GetString("DisplayName_ShowHeaderButtons", eD54ywBtt6v); }
        }

        public static string DisplayName_ShowInTaskBar
        {
            get { return ResourceManager.GetString("DisplayName_ShowInTaskBar", eD54ywBtt6v); }
        }

        public static string DisplayName_Simulation
        {
            get { return ResourceManager.GetString("DisplayName_Simulation", eD54ywBtt6v); }
        }

        public static string DisplayName_SingleWindow
        {
            get { return ResourceManager.GetString("DisplayName_SingleWindow", eD54ywBtt6v); }
        }

        public static string DisplayName_Size
        {
            get { return ResourceManager.GetString("DisplayName_Size", eD54ywBtt6v); }
        }

        public static string DisplayName_SizeValue
        {
            get { return ResourceManager.GetString("DisplayName_SizeValue", eD54ywBtt6v); }
        }

        public static string DisplayName_SmartConfig
        {
            get { return ResourceManager.GetString("DisplayName_SmartConfig", eD54ywBtt6v); }
        }

        public static string DisplayName_SmartMessageConfig
        {
            get { return ResourceManager.GetString("DisplayName_SmartMessageConfig", eD54ywBtt6v); }
        }

        public static string DisplayName_SpaceBetweenCells
        {
            get { return ResourceManager.GetString("DisplayName_SpaceBetweenCells", eD54ywBtt6v); }
        }

        public static string DisplayName_Spacing
        {
            get { return ResourceManager.GetString("DisplayName_Spacing", eD54ywBtt6v); }
        }

        public static string DisplayName_SrcFile
        {
            get { return ResourceManager.GetString("DisplayName_SrcFile", eD54ywBtt6v); }
        }

        /// <summary>
        /// This key is spelled "Sreen", while the property above uses "Screen". Each key must match
        /// its own resource entry, so the two cannot be merged or respelled independently.
        /// </summary>
        public static string DisplayName_SreenTagsPicker
        {
            get { return ResourceManager.GetString("DisplayName_SreenTagsPicker", eD54ywBtt6v); }
        }

        public static string DisplayName_StartDate
        {
            get { return ResourceManager.GetString("DisplayName_StartDate", eD54ywBtt6v); }
        }

        public static string DisplayName_StartMaximized
        {
            get { return ResourceManager.GetString("DisplayName_StartMaximized", eD54ywBtt6v); }
        }

        public static string DisplayName_StepFrequency
        {
            get { return ResourceManager.GetString("DisplayName_StepFrequency", eD54ywBtt6v); }
        }

        public static string DisplayName_Stretch
        {
            get { return ResourceManager.GetString("DisplayName_Stretch", eD54ywBtt6v); }
        }

        public static string DisplayName_SymbolConfig
        {
            get { return ResourceManager.GetString("DisplayName_SymbolConfig", eD54ywBtt6v); }
        }

        public static string DisplayName_SymbolLibraryDocument
        {
            get { return ResourceManager.GetString("DisplayName_SymbolLibraryDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_TabConfig
        {
            get { return ResourceManager.GetString("DisplayName_TabConfig", eD54ywBtt6v); }
        }

        public static string DisplayName_TableAlignment
        {
            get { return ResourceManager.GetString("DisplayName_TableAlignment", eD54ywBtt6v); }
        }

        public static string DisplayName_Tag
        {
            get { return ResourceManager.GetString("DisplayName_Tag", eD54ywBtt6v); }
        }

        public static string DisplayName_TagConfig
        {
            get { return ResourceManager.GetString("DisplayName_TagConfig", eD54ywBtt6v); }
        }

        public static string DisplayName_TagName
        {
            get { return ResourceManager.GetString("DisplayName_TagName", eD54ywBtt6v); }
        }

        public static string DisplayName_TagsGroupDocument
        {
            get { return ResourceManager.GetString("DisplayName_TagsGroupDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_TDocument
        {
            get { return ResourceManager.GetString("DisplayName_TDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_TemplateScript
        {
            get { return ResourceManager.GetString("DisplayName_TemplateScript", eD54ywBtt6v); }
        }

        public static string DisplayName_Text
        {
            get { return ResourceManager.GetString("DisplayName_Text", eD54ywBtt6v); }
        }

        public static string DisplayName_TextAlign
        {
            get { return ResourceManager.GetString("DisplayName_TextAlign", eD54ywBtt6v); }
        }

        public static string DisplayName_TextWrapping
        {
            get { return ResourceManager.GetString("DisplayName_TextWrapping", eD54ywBtt6v); }
        }

        public static string DisplayName_Thickness
        {
            get { return ResourceManager.GetString("DisplayName_Thickness", eD54ywBtt6v); }
        }

        public static string DisplayName_THorizontalScroll
        {
            get { return ResourceManager.GetString("DisplayName_THorizontalScroll", eD54ywBtt6v); }
        }

        public static string DisplayName_Time
        {
            get { return ResourceManager.GetString("DisplayName_Time", eD54ywBtt6v); }
        }

        public static string DisplayName_TimePicker
        {
            get { return ResourceManager.GetString("DisplayName_TimePicker", eD54ywBtt6v); }
        }

        public static string DisplayName_TimeToLevelUp
        {
            get { return ResourceManager.GetString("DisplayName_TimeToLevelUp", eD54ywBtt6v); }
        }

        public static string DisplayName_Title
        {
            get { return ResourceManager.GetString("DisplayName_Title", eD54ywBtt6v); }
        }

        public static string DisplayName_TitleFormat
        {
            get { return ResourceManager.GetString("DisplayName_TitleFormat", eD54ywBtt6v); }
        }

        public static string DisplayName_TitleHorizontalAlignment
        {
            get { return ResourceManager.GetString("DisplayName_TitleHorizontalAlignment", eD54ywBtt6v); }
        }

        public static string DisplayName_ToggleButton
        {
            get { return ResourceManager.GetString("DisplayName_ToggleButton", eD54ywBtt6v); }
        }

        /// <summary>
        /// The "Toogle" spelling is part of the key. The resource entry has to carry the same
        /// spelling or this property returns null.
        /// </summary>
        public static string DisplayName_ToogleTag
        {
            get { return ResourceManager.GetString("DisplayName_ToogleTag", eD54ywBtt6v); }
        }

        public static string DisplayName_ToolbarBrush
        {
            get { return ResourceManager.GetString("DisplayName_ToolbarBrush", eD54ywBtt6v); }
        }

        public static string DisplayName_Tooltip
        {
            get { return ResourceManager.GetString("DisplayName_Tooltip", eD54ywBtt6v); }
        }

        public static string DisplayName_Top
        {
            get { return ResourceManager.GetString("DisplayName_Top", eD54ywBtt6v); }
        }

        public static string DisplayName_TrendDefinitions
        {
            get { return ResourceManager.GetString("DisplayName_TrendDefinitions", eD54ywBtt6v); }
        }

        public static string DisplayName_TrendShownSettings
        {
            get { return ResourceManager.GetString("DisplayName_TrendShownSettings", eD54ywBtt6v); }
        }

        public static string DisplayName_Trigger
        {
            get { return ResourceManager.GetString("DisplayName_Trigger", eD54ywBtt6v); }
        }

        public static string DisplayName_True
        {
            get { return ResourceManager.GetString("DisplayName_True", eD54ywBtt6v); }
        }

        public static string DisplayName_TunDocument
        {
            get { return ResourceManager.GetString("DisplayName_TunDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_TVerticalScroll
        {
            get { return ResourceManager.GetString("DisplayName_TVerticalScroll", eD54ywBtt6v); }
        }

        public static string DisplayName_Type
        {
            get { return ResourceManager.GetString("DisplayName_Type", eD54ywBtt6v); }
        }

        public static string DisplayName_TypeFilter
        {
            get { return ResourceManager.GetString("DisplayName_TypeFilter", eD54ywBtt6v); }
        }

        public static string DisplayName_Url
        {
            get { return ResourceManager.GetString("DisplayName_Url", eD54ywBtt6v); }
        }

        public static string DisplayName_UserObject
        {
            get { return ResourceManager.GetString("DisplayName_UserObject", eD54ywBtt6v); }
        }

        public static string DisplayName_Value
        {
            get { return ResourceManager.GetString("DisplayName_Value", eD54ywBtt6v); }
        }

        public static string DisplayName_ValueIfSelected
        {
            get { return ResourceManager.GetString("DisplayName_ValueIfSelected", eD54ywBtt6v); }
        }

        public static string DisplayName_ValueLimits
        {
            get { return ResourceManager.GetString("DisplayName_ValueLimits", eD54ywBtt6v); }
        }

        public static string DisplayName_ValueOnBadQuality
        {
            get { return ResourceManager.GetString("DisplayName_ValueOnBadQuality", eD54ywBtt6v); }
        }

        public static string DisplayName_Variables
        {
            get { return ResourceManager.GetString("DisplayName_Variables", eD54ywBtt6v); }
        }

        public static string DisplayName_Variance
        {
            get { return ResourceManager.GetString("DisplayName_Variance", eD54ywBtt6v); }
        }

        public static string DisplayName_VerticalAlignment
        {
            get { return ResourceManager.GetString("DisplayName_VerticalAlignment", eD54ywBtt6v); }
        }

        public static string DisplayName_ViewTag
        {
            get { return ResourceManager.GetString("DisplayName_ViewTag", eD54ywBtt6v); }
        }

        public static string DisplayName_VXLDocument
        {
            get { return ResourceManager.GetString("DisplayName_VXLDocument", eD54ywBtt6v); }
        }

        public static string DisplayName_WatchDog
        {
            get { return ResourceManager.GetString("DisplayName_WatchDog", eD54ywBtt6v); }
        }

        public static string DisplayName_Width
        {
            get { return ResourceManager.GetString("DisplayName_Width", eD54ywBtt6v); }
        }

        public static string DisplayName_Window
        {
            get { return ResourceManager.GetString("DisplayName_Window", eD54ywBtt6v); }
        }

        public static string DisplayName_WindowLocation
        {
            get { return ResourceManager.GetString("DisplayName_WindowLocation", eD54ywBtt6v); }
        }

        public static string DisplayName_WindowLocationSetting
        {
            get { return ResourceManager.GetString("DisplayName_WindowLocationSetting", eD54ywBtt6v); }
        }

        public static string DisplayName_WindowSize
        {
            get { return ResourceManager.GetString("DisplayName_WindowSize", eD54ywBtt6v); }
        }

        public static string DisplayName_WindowStyle
        {
            get { return ResourceManager.GetString("DisplayName_WindowStyle", eD54ywBtt6v); }
        }

        public static string DisplayName_WindowType
        {
            get { return ResourceManager.GetString("DisplayName_WindowType", eD54ywBtt6v); }
        }

        public static string DisplayName_X1
        {
            get { return ResourceManager.GetString("DisplayName_X1", eD54ywBtt6v); }
        }

        public static string DisplayName_X2
        {
            get { return ResourceManager.GetString("DisplayName_X2", eD54ywBtt6v); }
        }

        public static string DisplayName_Y1
        {
            get { return ResourceManager.GetString("DisplayName_Y1", eD54ywBtt6v); }
        }

        public static string DisplayName_Y2
        {
            get { return ResourceManager.GetString("DisplayName_Y2", eD54ywBtt6v); }
        }

        public static string DisplayName_ZIndex
        {
            get { return ResourceManager.GetString("DisplayName_ZIndex", eD54ywBtt6v); }
        }

        /// <summary>
        /// This key uses the "DisplayNome_" prefix instead of "DisplayName_". Code that builds keys
        /// from the "DisplayName_" prefix will not reach this entry.
        /// </summary>
        public static string DisplayNome_SelectedArrayIndex
        {
            get { return ResourceManager.GetString("DisplayNome_SelectedArrayIndex", eD54ywBtt6v); }
        }

        public static string DisplayTag_Angle
        {
            get { return ResourceManager.GetString("DisplayTag_Angle", eD54ywBtt6v); }
        }

        /// <summary>
        /// This is the text for a division-by-zero message. It comes from the same resource table
        /// as the property labels, so it is localized for the same culture.
        /// </summary>
        public static string DivideByZero
        {
            get { return ResourceManager.GetString("DivideByZero", eD54ywBtt6v); }
        }

        /// <summary>
        /// This is the message text used when DivRem gets values it cannot handle.
        /// </summary>
        public static string DivRem_InvalidValues
        {
            get { return ResourceManager.GetString("DivRem_InvalidValues", eD54ywBtt6v); }
        }

        /// <summary>
        /// The dlg_ prefix and lowercase start belong to the key. Keep the casing when adding
        /// sibling dialog texts.
        /// </summary>
        public static string dlg_SelectBrush_Colors
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Colors", eD54ywBtt6v); }
        }

        public static string dlg_SelectBrush_Custom
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Custom", eD54ywBtt6v); }
        }

        public static string dlg_SelectBrush_Title
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Title", eD54ywBtt6v); }
        }

        public static string dlgAboutTitle
        {
            get { return ResourceManager.GetString("dlgAboutTitle", eD54ywBtt6v); }
        }

        public static string Do_Exception
        {
            get { return ResourceManager.GetString("Do_Exception", eD54ywBtt6v); }
        }

        /// <summary>
        /// This begins the labels for docking-content and pane commands. Their keys follow the
        /// Class_Command pattern, and menus that list commands depend on each key resolving.
        /// </summary>
        public static string DockableContentCommands_DockableFloatingWindow
        {
            get { return ResourceManager.GetString("DockableContentCommands_DockableFloatingWindow", eD54ywBtt6v); }
        }

        public static string DockableContentCommands_FloatingWindow
        {
            get { return ResourceManager.GetString("DockableContentCommands_FloatingWindow", eD54ywBtt6v); }
        }

        public static string DockableContentCommands_ShowAsDocument
        {
            get { return ResourceManager.GetString("DockableContentCommands_ShowAsDocument", eD54ywBtt6v); }
        }

        public static string DockableContentCommands_ToggleAutoHide
        {
            get { return ResourceManager.GetString("DockableContentCommands_ToggleAutoHide", eD54ywBtt6v); }
        }

        public static string DockablePane_ShowOptionsMenu
        {
            get { return ResourceManager.GetString("DockablePane_ShowOptionsMenu", eD54ywBtt6v); }
        }

        public static string DockablePaneCommands_Close
        {
            get { return ResourceManager.GetString("DockablePaneCommands_Close", eD54ywBtt6v); }
        }

        public static string DockablePaneCommands_Hide
        {
            get { return ResourceManager.GetString("DockablePaneCommands_Hide", eD54ywBtt6v); }
        }

        public static string DockablePaneCommands_ToggleAutoHide
        {
            get { return ResourceManager.GetString("DockablePaneCommands_ToggleAutoHide", eD54ywBtt6v); }
        }

        /// <summary>
        /// The titles come in pairs, a plain title and one with a Dock suffix, for example Find and
        /// FindDock. Each pair member is a separate resource entry, so adding a panel needs both.
        /// </summary>
        public static string DockableTitleBuildDock
        {
            get { return ResourceManager.GetString("DockableTitleBuildDock", eD54ywBtt6v); }
        }

        public static string DockableTitleFind
        {
            get { return ResourceManager.GetString("DockableTitleFind", eD54ywBtt6v); }
        }

        public static string DockableTitleFindDock
        {
            get { return ResourceManager.GetString("DockableTitleFindDock", eD54ywBtt6v); }
        }

        public static string DockableTitleLog
        {
            get { return ResourceManager.GetString("DockableTitleLog", eD54ywBtt6v); }
        }

        public static string DockableTitleLogDock
        {
            get { return ResourceManager.GetString("DockableTitleLogDock", eD54ywBtt6v); }
        }

        public static string DockableTitleOutput
        {
            get { return ResourceManager.GetString("DockableTitleOutput", eD54ywBtt6v); }
        }

        public static string DockableTitleOutputDock
        {
            get { return ResourceManager.GetString("DockableTitleOutputDock", eD54ywBtt6v); }
        }

        public static string DockButtonSaveToFile
        {
            get { return ResourceManager.GetString("DockButtonSaveToFile", eD54ywBtt6v); }
        }

        public static string DockCheckBoxPause
        {
            get { return ResourceManager.GetString("DockCheckBoxPause", eD54ywBtt6v); }
        }

        public static string DockPaused
        {
            get { return ResourceManager.GetString("DockPaused", eD54ywBtt6v); }
        }

        /// <summary>
        /// This is the message shown when a document does not exist.
        /// </summary>
        public static string DocNotExist
        {
            get { return ResourceManager.GetString("DocNotExist", eD54ywBtt6v); }
        }

        public static string Document_InvalidName
        {
            get { return ResourceManager.GetString("Document_InvalidName", eD54ywBtt6v); }
        }

        /// <summary>
        /// This is the message about saving a document under the same name.
        /// </summary>
        public static string Document_SaveSameName
        {
            get { return ResourceManager.GetString("Document_SaveSameName", eD54ywBtt6v); }
        }

        public static string DocumentContentCommands_FloatingDocument
        {
            get { return ResourceManager.GetString("DocumentContentCommands_FloatingDocument", eD54ywBtt6v); }
        }

        public static string DocumentContentCommands_TabbedDocument
        {
            get { return ResourceManager.GetString("DocumentContentCommands_TabbedDocument", eD54ywBtt6v); }
        }

        public static string DocumentName_Name
        {
            get { return ResourceManager.GetString("DocumentName_Name", eD54ywBtt6v); }
        }

        public static string DocumentName_NameField
        {
            get { return ResourceManager.GetString("DocumentName_NameField", eD54ywBtt6v); }
        }

        public static string DocumentName_Title
        {
            get { return ResourceManager.GetString("DocumentName_Title", eD54ywBtt6v); }
        }

        public static string DocumentPaneCommands_CloseAll
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseAll", eD54ywBtt6v); }
        }

        public static string DocumentPaneCommands_CloseAllButThis
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseAllButThis", eD54ywBtt6v); }
        }

        public static string DocumentPaneCommands_CloseThis
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseThis", eD54ywBtt6v); }
        }

        public static string DocumentPaneCommands_NewHorizontalTabGroup
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_NewHorizontalTabGroup", eD54ywBtt6v); }
        }

        public static string DocumentPaneCommands_NewVerticalTabGroup
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_NewVerticalTabGroup", eD54ywBtt6v); }
        }

        public static string Documents_CloseTab
        {
            get { return ResourceManager.GetString("Documents_CloseTab", eD54ywBtt6v); }
        }

        /// <summary>
        /// This begins the texts for the .NET browser: tab captions, descriptions and labels for
        /// events, methods, properties and triggers.
        /// </summary>
        public static string DotNet_MethodsDescription
        {
            get { return ResourceManager.GetString("DotNet_MethodsDescription", eD54ywBtt6v); }
        }

        public static string DotNet_PropertiesDescription
        {
            get { return ResourceManager.GetString("DotNet_PropertiesDescription", eD54ywBtt6v); }
        }

        public static string DotNetBrowser
        {
            get { return ResourceManager.GetString("DotNetBrowser", eD54ywBtt6v); }
        }

        public static string DotNetEvent
        {
            get { return ResourceManager.GetString("DotNetEvent", eD54ywBtt6v); }
        }

        public static string DotNetEventScript
        {
            get { return ResourceManager.GetString("DotNetEventScript", eD54ywBtt6v); }
        }

        public static string DotNetEventsTab
        {
            get { return ResourceManager.GetString("DotNetEventsTab", eD54ywBtt6v); }
        }

        public static string DotNetGeneralTab
        {
            get { return ResourceManager.GetString("DotNetGeneralTab", eD54ywBtt6v); }
        }

        public static string DotNetMethods
        {
            get { return ResourceManager.GetString("DotNetMethods", eD54ywBtt6v); }
        }

        public static string DotNetMethodsTab
        {
            get { return ResourceManager.GetString("DotNetMethodsTab", eD54ywBtt6v); }
        }

        public static string DotNetPropertiesTab
        {
            get { return ResourceManager.GetString("DotNetPropertiesTab", eD54ywBtt6v); }
        }

        public static string DotNetProperty
        {
            get { return ResourceManager.GetString("DotNetProperty", eD54ywBtt6v); }
        }

        public static string DotNetReturn
        {
            get { return ResourceManager.GetString("DotNetReturn", eD54ywBtt6v); }
        }

        public static string DotNetSelected
        {
            get { return ResourceManager.GetString("DotNetSelected", eD54ywBtt6v); }
        }

        public static string DotNetTag
        {
            get { return ResourceManager.GetString("DotNetTag", eD54ywBtt6v); }
        }

        public static string DotNetTrigger
        {
            get { return ResourceManager.GetString("DotNetTrigger", eD54ywBtt6v); }
        }

        /// <summary>
        /// This begins the texts for the numeric library. They cover the description, the tooltip,
        /// dimension and size checks, and non-numeric input.
        /// </summary>
        public static string DotNumerics_Description
        {
            get { return ResourceManager.GetString("DotNumerics_Description", eD54ywBtt6v); }
        }

        public static string DotNumerics_DifferentSizes
        {
            get { return ResourceManager.GetString("DotNumerics_DifferentSizes", eD54ywBtt6v); }
        }

        /// <summary>
        /// The key is spelled "DoestExist". The resource entry must keep the same spelling.
        /// </summary>
        public static string DotNumerics_DoestExist
        {
            get { return ResourceManager.GetString("DotNumerics_DoestExist", eD54ywBtt6v); }
        }

        public static string DotNumerics_NotNumeric
        {
            get { return ResourceManager.GetString("DotNumerics_NotNumeric", eD54ywBtt6v); }
        }

        public static string DotNumerics_OneDimension
        {
            get { return ResourceManager.GetString("DotNumerics_OneDimension", eD54ywBtt6v); }
        }

        public static string DotNumerics_Tooltip
        {
            get { return ResourceManager.GetString("DotNumerics_Tooltip", eD54ywBtt6v); }
        }

        public static string DotNumerics_TwoDimensions
        {
            get { return ResourceManager.GetString("DotNumerics_TwoDimensions", eD54ywBtt6v); }
        }

        public static string DotNumerics_UseDll
        {
            get { return ResourceManager.GetString("DotNumerics_UseDll", eD54ywBtt6v); }
        }

        /// <summary>
        /// This is the message shown when a double value fails validation.
        /// </summary>
        public static string DoubleValidationRules_InvalidDouble
        {
            get { return ResourceManager.GetString("DoubleValidationRules_InvalidDouble", eD54ywBtt6v); }
        }

        /// <summary>
        /// This begins the error texts for the AB driver: connection, read, write and
        /// invalid-address messages.
        /// </summary>
        public static string Driver_AB_Error_Connection
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Connection", eD54ywBtt6v); }
        }

        public static string Driver_AB_Error_Read
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Read", eD54ywBtt6v); }
        }

        /// <summary>
        /// "Initiliazed" is part of the key, and the write counterpart below uses the same
        /// spelling. Both resource entries must match it exactly.
        /// </summary>
        public static string Driver_AB_Error_Read_NotInitiliazed
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Read_NotInitiliazed", eD54ywBtt6v); }
        }

        public static string Driver_AB_Error_Write
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Write", eD54ywBtt6v); }
        }

        public static string Driver_AB_Error_Write_NotInitiliazed
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Write_NotInitiliazed", eD54ywBtt6v); }
        }

        /// <summary>
        /// These are three separate keys: a general invalid-address message and specific ones for
        /// read and for write. Each needs its own resource entry.
        /// </summary>
        public static string Driver_AB_Invalid_Address
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address", eD54ywBtt6v); }
        }

        public static string Driver_AB_Invalid_Address_Read
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address_Read", eD54ywBtt6v); }
        }

        public static string Driver_AB_Invalid_Address_Write
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address_Write", eD54ywBtt6v); }
        }

        public static string Driver_ABLegacy_Driver
        {
            get { return ResourceManager.GetString("Driver_ABLegacy_Driver", eD54ywBtt6v); }
        }

        /// <summary>
        /// This key spells "BacNet" with a capital N, while the keys after it use "Bacnet". Key
        /// lookup is case-sensitive by default, so each casing must match its own entry.
        /// </summary>
        public static string Driver_BacNet_Id
        {
            get { return ResourceManager.GetString("Driver_BacNet_Id", eD54ywBtt6v); }
        }

        public static string Driver_Bacnet_Instance
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Instance", eD54ywBtt6v); }
        }

        /// <summary>
        /// The Label_ keys hold field captions for instance, object and property. They are separate
        /// from Driver_Bacnet_Instance above, so both entries must exist.
        /// </summary>
        public static string Driver_Bacnet_Label_Instance
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Instance", eD54ywBtt6v); }
        }

        public static string Driver_Bacnet_Label_Object
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Object", eD54ywBtt6v); }
        }

        public static string Driver_Bacnet_Label_Property
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Property", eD54ywBtt6v); }
        }
    }
}
