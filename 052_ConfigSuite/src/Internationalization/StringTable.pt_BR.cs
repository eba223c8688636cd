namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado para procurar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    public partial class StringTable_pt_BR {
        
        /// <summary>
        /// Each property looks up its text on every read, using a key that must match an entry in
        /// the .resx file exactly, case included. ResourceManager.GetString returns null when no
        /// entry matches, so callers can get null here.
        /// </summary>
        public static string Description_ButtonType => ResourceManager.GetString("Description_ButtonType", Hvh4ynG8va8);
        
        /// <summary>
        /// The property name and the key string are separate. Renaming the property leaves the
        /// lookup working, but editing only the key string makes this property return null.
        /// </summary>
        public static string Description_CanCloseThisGraphic => ResourceManager.GetString("Description_CanCloseThisGraphic", Hvh4ynG8va8);
        
        public static string Description_CanDoAction => ResourceManager.GetString("Description_CanDoAction", Hvh4ynG8va8);
        
        public static string Description_CanDoMove => ResourceManager.GetString("Description_CanDoMove", Hvh4ynG8va8);
        
        public static string Description_CanEdit => ResourceManager.GetString("Description_CanEdit", Hvh4ynG8va8);
        
        public static string Description_CanEsign => ResourceManager.GetString("Description_CanEsign", Hvh4ynG8va8);
        
        public static string Description_CanOpenThisGraphic => ResourceManager.GetString("Description_CanOpenThisGraphic", Hvh4ynG8va8);
        
        public static string Description_CanResize => ResourceManager.GetString("Description_CanResize", Hvh4ynG8va8);
        
        public static string Description_CellAutoSize => ResourceManager.GetString("Description_CellAutoSize", Hvh4ynG8va8);
        
        public static string Description_ColorMode => ResourceManager.GetString("Description_ColorMode", Hvh4ynG8va8);
        
        public static string Description_ColumnHeaderBgd => ResourceManager.GetString("Description_ColumnHeaderBgd", Hvh4ynG8va8);
        
        public static string Description_ColumnHeaderFgd => ResourceManager.GetString("Description_ColumnHeaderFgd", Hvh4ynG8va8);
        
        public static string Description_ColumnIndex => ResourceManager.GetString("Description_ColumnIndex", Hvh4ynG8va8);
        
        public static string Description_ColumnName => ResourceManager.GetString("Description_ColumnName", Hvh4ynG8va8);
        
        public static string Description_ColumnWidth => ResourceManager.GetString("Description_ColumnWidth", Hvh4ynG8va8);
        
        public static string Description_Communication => ResourceManager.GetString("Description_Communication", Hvh4ynG8va8);
        
        public static string Description_CompletePath => ResourceManager.GetString("Description_CompletePath", Hvh4ynG8va8);
        
        public static string Description_ContentStyle => ResourceManager.GetString("Description_ContentStyle", Hvh4ynG8va8);
        
        public static string Description_DataGridConfig => ResourceManager.GetString("Description_DataGridConfig", Hvh4ynG8va8);
        
        public static string Description_DataSource => ResourceManager.GetString("Description_DataSource", Hvh4ynG8va8);
        
        /// <summary>
        /// Keys are ordinal resource names and the property only passes them through. Any text in
        /// this description is defined in the resource file, not in this code.
        /// </summary>
        public static string Description_DeadBand => ResourceManager.GetString("Description_DeadBand", Hvh4ynG8va8);
        
        public static string Description_DepthIndex => ResourceManager.GetString("Description_DepthIndex", Hvh4ynG8va8);
        
        /// <summary>
        /// The key repeats the prefix ("Description_Description"). It must stay written this way to
        /// match its resource entry.
        /// </summary>
        public static string Description_Description => ResourceManager.GetString("Description_Description", Hvh4ynG8va8);
        
        public static string Description_Deviation => ResourceManager.GetString("Description_Deviation", Hvh4ynG8va8);
        
        public static string Description_DHorizontalScroll => ResourceManager.GetString("Description_DHorizontalScroll", Hvh4ynG8va8);
        
        public static string Description_Dialog => ResourceManager.GetString("Description_Dialog", Hvh4ynG8va8);
        
        public static string Description_DisplayAngle => ResourceManager.GetString("Description_DisplayAngle", Hvh4ynG8va8);
        
        public static string Description_DocGBrushes => ResourceManager.GetString("Description_DocGBrushes", Hvh4ynG8va8);
        
        public static string Description_DocName => ResourceManager.GetString("Description_DocName", Hvh4ynG8va8);
        
        public static string Description_Draggable => ResourceManager.GetString("Description_Draggable", Hvh4ynG8va8);
        
        public static string Description_DVerticalScroll => ResourceManager.GetString("Description_DVerticalScroll", Hvh4ynG8va8);
        
        public static string Description_Esign => ResourceManager.GetString("Description_Esign", Hvh4ynG8va8);
        
        public static string Description_EventBrush => ResourceManager.GetString("Description_EventBrush", Hvh4ynG8va8);
        
        public static string Description_EventsFilter => ResourceManager.GetString("Description_EventsFilter", Hvh4ynG8va8);
        
        public static string Description_Expression => ResourceManager.GetString("Description_Expression", Hvh4ynG8va8);
        
        public static string Description_FillColor => ResourceManager.GetString("Description_FillColor", Hvh4ynG8va8);
        
        public static string Description_Flip => ResourceManager.GetString("Description_Flip", Hvh4ynG8va8);
        
        public static string Description_Font => ResourceManager.GetString("Description_Font", Hvh4ynG8va8);
        
        public static string Description_Foreground => ResourceManager.GetString("Description_Foreground", Hvh4ynG8va8);
        
        public static string Description_ForegroundColor => ResourceManager.GetString("Description_ForegroundColor", Hvh4ynG8va8);
        
        public static string Description_Format => ResourceManager.GetString("Description_Format", Hvh4ynG8va8);
        
        public static string Description_Freeze => ResourceManager.GetString("Description_Freeze", Hvh4ynG8va8);
        
        public static string Description_GAlarmGridConfig => ResourceManager.GetString("Description_GAlarmGridConfig", Hvh4ynG8va8);
        
        public static string Description_GBrushes => ResourceManager.GetString("Description_GBrushes", Hvh4ynG8va8);
        
        public static string Description_GChartConfig => ResourceManager.GetString("Description_GChartConfig", Hvh4ynG8va8);
        
        public static string Description_GifAutoPlay => ResourceManager.GetString("Description_GifAutoPlay", Hvh4ynG8va8);
        
        public static string Description_GifRepeatBehavior => ResourceManager.GetString("Description_GifRepeatBehavior", Hvh4ynG8va8);
        
        public static string Description_GMenuOrientation => ResourceManager.GetString("Description_GMenuOrientation", Hvh4ynG8va8);
        
        public static string Description_GMTVConfig => ResourceManager.GetString("Description_GMTVConfig", Hvh4ynG8va8);
        
        public static string Description_GNetConfig => ResourceManager.GetString("Description_GNetConfig", Hvh4ynG8va8);
        
        public static string Description_HeaderBackground => ResourceManager.GetString("Description_HeaderBackground", Hvh4ynG8va8);
        
        public static string Description_HeaderForeground => ResourceManager.GetString("Description_HeaderForeground", Hvh4ynG8va8);
        
        public static string Description_Height => ResourceManager.GetString("Description_Height", Hvh4ynG8va8);
        
        /// <summary>
        /// Hi, HiHi, Lo and LoLo are four separate keys. Each one needs its own entry, and none of
        /// them falls back to another.
        /// </summary>
        public static string Description_Hi => ResourceManager.GetString("Description_Hi", Hvh4ynG8va8);
        
        public static string Description_HighlightComboBoxItem => ResourceManager.GetString("Description_HighlightComboBoxItem", Hvh4ynG8va8);
        
        public static string Description_HiHi => ResourceManager.GetString("Description_HiHi", Hvh4ynG8va8);
        
        public static string Description_HotKey => ResourceManager.GetString("Description_HotKey", Hvh4ynG8va8);
        
        /// <summary>
        /// The IAlarm_ prefix is only part of the key text. Nothing in this class ties these keys
        /// to a type.
        /// </summary>
        public static string Description_IAlarm_AckTime => ResourceManager.GetString("Description_IAlarm_AckTime", Hvh4ynG8va8);
        
        public static string Description_IAlarm_Group => ResourceManager.GetString("Description_IAlarm_Group", Hvh4ynG8va8);
        
        public static string Description_IAlarm_ReturnTime => ResourceManager.GetString("Description_IAlarm_ReturnTime", Hvh4ynG8va8);
        
        public static string Description_IAlarm_StartTime => ResourceManager.GetString("Description_IAlarm_StartTime", Hvh4ynG8va8);
        
        public static string Description_IAlarm_TagDescription => ResourceManager.GetString("Description_IAlarm_TagDescription", Hvh4ynG8va8);
        
        public static string Description_IAlarm_TagName => ResourceManager.GetString("Description_IAlarm_TagName", Hvh4ynG8va8);
        
        public static string Description_IAlarm_TagValue => ResourceManager.GetString("Description_IAlarm_TagValue", Hvh4ynG8va8);
        
        public static string Description_IAlarm_Type => ResourceManager.GetString("Description_IAlarm_Type", Hvh4ynG8va8);
        
        public static string Description_IncludeBackground => ResourceManager.GetString("Description_IncludeBackground", Hvh4ynG8va8);
        
        /// <summary>
        /// Index, Index1, Index2 and Index3 are four independent lookups. Adding an Index4 entry to
        /// the resource file needs a matching property here before callers can reach it in a typed
        /// way.
        /// </summary>
        public static string Description_Index => ResourceManager.GetString("Description_Index", Hvh4ynG8va8);
        
        public static string Description_Index1 => ResourceManager.GetString("Description_Index1", Hvh4ynG8va8);
        
        public static string Description_Index2 => ResourceManager.GetString("Description_Index2", Hvh4ynG8va8);
        
        public static string Description_Index3 => ResourceManager.GetString("Description_Index3", Hvh4ynG8va8);
        
        /// <summary>
        /// The key is spelled with three e's. The resource entry has to use the same spelling, or
        /// this property returns null.
        /// </summary>
        public static string Description_InitialScreeen => ResourceManager.GetString("Description_InitialScreeen", Hvh4ynG8va8);
        
        public static string Description_InitialValue => ResourceManager.GetString("Description_InitialValue", Hvh4ynG8va8);
        
        public static string Description_InputEnabled => ResourceManager.GetString("Description_InputEnabled", Hvh4ynG8va8);
        
        public static string Description_IsEnabled => ResourceManager.GetString("Description_IsEnabled", Hvh4ynG8va8);
        
        public static string Description_IsGrouped => ResourceManager.GetString("Description_IsGrouped", Hvh4ynG8va8);
        
        public static string Description_IsLocked => ResourceManager.GetString("Description_IsLocked", Hvh4ynG8va8);
        
        public static string Description_IsThreeState => ResourceManager.GetString("Description_IsThreeState", Hvh4ynG8va8);
        
        public static string Description_IsVisible => ResourceManager.GetString("Description_IsVisible", Hvh4ynG8va8);
        
        public static string Description_IsWrapping => ResourceManager.GetString("Description_IsWrapping", Hvh4ynG8va8);
        
        public static string Description_ItemList => ResourceManager.GetString("Description_ItemList", Hvh4ynG8va8);
        
        /// <summary>
        /// The key contains two underscores, and both are part of the name that is looked up.
        /// </summary>
        public static string Description_IUserEvent_EventTime => ResourceManager.GetString("Description_IUserEvent_EventTime", Hvh4ynG8va8);
        
        public static string Description_Left => ResourceManager.GetString("Description_Left", Hvh4ynG8va8);
        
        public static string Description_LeftThickness => ResourceManager.GetString("Description_LeftThickness", Hvh4ynG8va8);
        
        public static string Description_LegendFormat => ResourceManager.GetString("Description_LegendFormat", Hvh4ynG8va8);
        
        public static string Description_LegendSize => ResourceManager.GetString("Description_LegendSize", Hvh4ynG8va8);
        
        public static string Description_Limit => ResourceManager.GetString("Description_Limit", Hvh4ynG8va8);
        
        public static string Description_LineColor => ResourceManager.GetString("Description_LineColor", Hvh4ynG8va8);
        
        public static string Description_LinePosition => ResourceManager.GetString("Description_LinePosition", Hvh4ynG8va8);
        
        public static string Description_LineStyle => ResourceManager.GetString("Description_LineStyle", Hvh4ynG8va8);
        
        public static string Description_Lo => ResourceManager.GetString("Description_Lo", Hvh4ynG8va8);
        
        public static string Description_LocationValue => ResourceManager.GetString("Description_LocationValue", Hvh4ynG8va8);
        
        public static string Description_LoLo => ResourceManager.GetString("Description_LoLo", Hvh4ynG8va8);
        
        public static string Description_MaxValue => ResourceManager.GetString("Description_MaxValue", Hvh4ynG8va8);
        
        public static string Description_Member => ResourceManager.GetString("Description_Member", Hvh4ynG8va8);
        
        public static string Description_MenuConfig => ResourceManager.GetString("Description_MenuConfig", Hvh4ynG8va8);
        
        public static string Description_Message => ResourceManager.GetString("Description_Message", Hvh4ynG8va8);
        
        /// <summary>
        /// The MG_ keys are separate from the keys without the prefix that have similar names. For
        /// example, MG_ColumnWidth and ColumnWidth can hold different texts.
        /// </summary>
        public static string Description_MG_AlternatedLineColor => ResourceManager.GetString("Description_MG_AlternatedLineColor", Hvh4ynG8va8);
        
        public static string Description_MG_Background => ResourceManager.GetString("Description_MG_Background", Hvh4ynG8va8);
        
        public static string Description_MG_ColumnWidth => ResourceManager.GetString("Description_MG_ColumnWidth", Hvh4ynG8va8);
        
        public static string Description_MG_GFont => ResourceManager.GetString("Description_MG_GFont", Hvh4ynG8va8);
        
        public static string Description_MG_InputEnable => ResourceManager.GetString("Description_MG_InputEnable", Hvh4ynG8va8);
        
        public static string Description_MG_LineColor => ResourceManager.GetString("Description_MG_LineColor", Hvh4ynG8va8);
        
        public static string Description_MG_RowHeight => ResourceManager.GetString("Description_MG_RowHeight", Hvh4ynG8va8);
        
        public static string Description_MG_ShowGridLines => ResourceManager.GetString("Description_MG_ShowGridLines", Hvh4ynG8va8);
        
        public static string Description_MinValue => ResourceManager.GetString("Description_MinValue", Hvh4ynG8va8);
        
        public static string Description_MouseDoubleClick => ResourceManager.GetString("Description_MouseDoubleClick", Hvh4ynG8va8);
        
        public static string Description_MouseDown => ResourceManager.GetString("Description_MouseDown", Hvh4ynG8va8);
        
        public static string Description_MouseOverBrush => ResourceManager.GetString("Description_MouseOverBrush", Hvh4ynG8va8);
        
        public static string Description_MouseRightDown => ResourceManager.GetString("Description_MouseRightDown", Hvh4ynG8va8);
        
        public static string Description_MouseRightUp => ResourceManager.GetString("Description_MouseRightUp", Hvh4ynG8va8);
        
        public static string Description_MouseUp => ResourceManager.GetString("Description_MouseUp", Hvh4ynG8va8);
        
        /// <summary>
        /// This key starts with a lowercase letter. Resource lookups through ResourceManager are
        /// case sensitive by default, so the entry must be "Description_mouseWhile" exactly.
        /// </summary>
        public static string Description_mouseWhile => ResourceManager.GetString("Description_mouseWhile", Hvh4ynG8va8);
        
        public static string Description_Name => ResourceManager.GetString("Description_Name", Hvh4ynG8va8);
        
        public static string Description_NumberOfColumns => ResourceManager.GetString("Description_NumberOfColumns", Hvh4ynG8va8);
        
        public static string Description_NumberOfDecimals => ResourceManager.GetString("Description_NumberOfDecimals", Hvh4ynG8va8);
        
        public static string Description_NumberOfRows => ResourceManager.GetString("Description_NumberOfRows", Hvh4ynG8va8);
        
        public static string Description_ObjectTags => ResourceManager.GetString("Description_ObjectTags", Hvh4ynG8va8);
        
        public static string Description_OffMsg => ResourceManager.GetString("Description_OffMsg", Hvh4ynG8va8);
        
        public static string Description_OnMsg => ResourceManager.GetString("Description_OnMsg", Hvh4ynG8va8);
        
        public static string Description_OpcAccess => ResourceManager.GetString("Description_OpcAccess", Hvh4ynG8va8);
        
        public static string Description_Password => ResourceManager.GetString("Description_Password", Hvh4ynG8va8);
        
        /// <summary>
        /// Pena and PenaLineStyle are separate keys, and LineStyle is a third one.
        /// </summary>
        public static string Description_Pena => ResourceManager.GetString("Description_Pena", Hvh4ynG8va8);
        
        public static string Description_PenaLineStyle => ResourceManager.GetString("Description_PenaLineStyle", Hvh4ynG8va8);
        
        public static string Description_PlotAreaBrush => ResourceManager.GetString("Description_PlotAreaBrush", Hvh4ynG8va8);
        
        public static string Description_PressedBorderThickness => ResourceManager.GetString("Description_PressedBorderThickness", Hvh4ynG8va8);
        
        public static string Description_PressedBrush => ResourceManager.GetString("Description_PressedBrush", Hvh4ynG8va8);
        
        public static string Description_Priority => ResourceManager.GetString("Description_Priority", Hvh4ynG8va8);
        
        public static string Description_Relative => ResourceManager.GetString("Description_Relative", Hvh4ynG8va8);
        
        public static string Description_RelativeAngle => ResourceManager.GetString("Description_RelativeAngle", Hvh4ynG8va8);
        
        public static string Description_RelativeTo => ResourceManager.GetString("Description_RelativeTo", Hvh4ynG8va8);
        
        public static string Description_ResizeMode => ResourceManager.GetString("Description_ResizeMode", Hvh4ynG8va8);
        
        public static string Description_Retentive => ResourceManager.GetString("Description_Retentive", Hvh4ynG8va8);
        
        public static string Description_RetentiveParam => ResourceManager.GetString("Description_RetentiveParam", Hvh4ynG8va8);
        
        public static string Description_RetentiveValue => ResourceManager.GetString("Description_RetentiveValue", Hvh4ynG8va8);
        
        public static string Description_ReturnedUnackBrush => ResourceManager.GetString("Description_ReturnedUnackBrush", Hvh4ynG8va8);
        
        public static string Description_RightThickness => ResourceManager.GetString("Description_RightThickness", Hvh4ynG8va8);
        
        public static string Description_RowHeaderBgd => ResourceManager.GetString("Description_RowHeaderBgd", Hvh4ynG8va8);
        
        public static string Description_RowHeaderFgd => ResourceManager.GetString("Description_RowHeaderFgd", Hvh4ynG8va8);
        
        public static string Description_RowHeight => ResourceManager.GetString("Description_RowHeight", Hvh4ynG8va8);
        
        public static string Description_RowIndex => ResourceManager.GetString("Description_RowIndex", Hvh4ynG8va8);
        
        /// <summary>
        /// The key text must match the resource entry character for character, including the
        /// spelling "Beggining".
        /// </summary>
        public static string Description_RunOnTagChangedScriptOnBeggining => ResourceManager.GetString("Description_RunOnTagChangedScriptOnBeggining", Hvh4ynG8va8);
        
        public static string Description_ScreenTags => ResourceManager.GetString("Description_ScreenTags", Hvh4ynG8va8);
        
        public static string Description_SelectAll => ResourceManager.GetString("Description_SelectAll", Hvh4ynG8va8);
        
        public static string Description_SelectedArrayIndex => ResourceManager.GetString("Description_SelectedArrayIndex", Hvh4ynG8va8);
        
        public static string Description_SelectedBrush => ResourceManager.GetString("Description_SelectedBrush", Hvh4ynG8va8);
        
        public static string Description_SelectedGridIndex => ResourceManager.GetString("Description_SelectedGridIndex", Hvh4ynG8va8);
        
        public static string Description_SelectedIndex => ResourceManager.GetString("Description_SelectedIndex", Hvh4ynG8va8);
        
        public static string Description_SelectedLine => ResourceManager.GetString("Description_SelectedLine", Hvh4ynG8va8);
        
        public static string Description_SelectedLineColor => ResourceManager.GetString("Description_SelectedLineColor", Hvh4ynG8va8);
        
        public static string Description_SelectedMember => ResourceManager.GetString("Description_SelectedMember", Hvh4ynG8va8);
        
        public static string Description_SelectedText => ResourceManager.GetString("Description_SelectedText", Hvh4ynG8va8);
        
        public static string Description_SelectedValue => ResourceManager.GetString("Description_SelectedValue", Hvh4ynG8va8);
        
        public static string Description_SelectionBorder => ResourceManager.GetString("Description_SelectionBorder", Hvh4ynG8va8);
        
        public static string Description_SelectionChanged => ResourceManager.GetString("Description_SelectionChanged", Hvh4ynG8va8);
        
        public static string Description_SelfClose => ResourceManager.GetString("Description_SelfClose", Hvh4ynG8va8);
        
        /// <summary>
        /// This key also starts with a lowercase letter, and the lookup depends on that case
        /// matching the entry.
        /// </summary>
        public static string Description_service => ResourceManager.GetString("Description_service", Hvh4ynG8va8);
        
        public static string Description_SetTags => ResourceManager.GetString("Description_SetTags", Hvh4ynG8va8);
        
        /// <summary>
        /// ShowGridLines and MG_ShowGridLines are separate entries, and changing one does not
        /// change the other.
        /// </summary>
        public static string Description_ShowGridLines => ResourceManager.GetString("Description_ShowGridLines", Hvh4ynG8va8);
        
        public static string Description_ShowHeader => ResourceManager.GetString("Description_ShowHeader", Hvh4ynG8va8);
        
        public static string Description_ShowHeaderButtons => ResourceManager.GetString("Description_ShowHeaderButtons", Hvh4ynG8va8);
        
        public static string Description_ShowInTaskBar => ResourceManager.GetString("Description_ShowInTaskBar", Hvh4ynG8va8);
        
        public static string Description_SingleWindow => ResourceManager.GetString("Description_SingleWindow", Hvh4ynG8va8);
        
        public static string Description_SizeValue => ResourceManager.GetString("Description_SizeValue", Hvh4ynG8va8);
        
        public static string Description_SmartConfig => ResourceManager.GetString("Description_SmartConfig", Hvh4ynG8va8);
        
        public static string Description_SpaceBetweenCells => ResourceManager.GetString("Description_SpaceBetweenCells", Hvh4ynG8va8);
        
        public static string Description_Spacing => ResourceManager.GetString("Description_Spacing", Hvh4ynG8va8);
        
        public static string Description_SrcFile => ResourceManager.GetString("Description_SrcFile", Hvh4ynG8va8);
        
        public static string Description_StartDate => ResourceManager.GetString("Description_StartDate", Hvh4ynG8va8);
        
        public static string Description_StartMaximized => ResourceManager.GetString("Description_StartMaximized", Hvh4ynG8va8);
        
        public static string Description_Stretch => ResourceManager.GetString("Description_Stretch", Hvh4ynG8va8);
        
        public static string Description_SymbolConfig => ResourceManager.GetString("Description_SymbolConfig", Hvh4ynG8va8);
        
        public static string Description_TabConfig => ResourceManager.GetString("Description_TabConfig", Hvh4ynG8va8);
        
        public static string Description_TableAlignment => ResourceManager.GetString("Description_TableAlignment", Hvh4ynG8va8);
        
        public static string Description_TabOrientation => ResourceManager.GetString("Description_TabOrientation", Hvh4ynG8va8);
        
        public static string Description_Tag => ResourceManager.GetString("Description_Tag", Hvh4ynG8va8);
        
        public static string Description_TagConfig => ResourceManager.GetString("Description_TagConfig", Hvh4ynG8va8);
        
        public static string Description_TagName => ResourceManager.GetString("Description_TagName", Hvh4ynG8va8);
        
        public static string Description_TemplateScript => ResourceManager.GetString("Description_TemplateScript", Hvh4ynG8va8);
        
        public static string Description_Text => ResourceManager.GetString("Description_Text", Hvh4ynG8va8);
        
        public static string Description_TextAlign => ResourceManager.GetString("Description_TextAlign", Hvh4ynG8va8);
        
        public static string Description_TextWrapping => ResourceManager.GetString("Description_TextWrapping", Hvh4ynG8va8);
        
        public static string Description_Thickness => ResourceManager.GetString("Description_Thickness", Hvh4ynG8va8);
        
        public static string Description_THorizontalScroll => ResourceManager.GetString("Description_THorizontalScroll", Hvh4ynG8va8);
        
        public static string Description_Time => ResourceManager.GetString("Description_Time", Hvh4ynG8va8);
        
        public static string Description_TimeToLevelUp => ResourceManager.GetString("Description_TimeToLevelUp", Hvh4ynG8va8);
        
        public static string Description_Title => ResourceManager.GetString("Description_Title", Hvh4ynG8va8);
        
        public static string Description_TitleFormat => ResourceManager.GetString("Description_TitleFormat", Hvh4ynG8va8);
        
        public static string Description_TitleHorizontalAlignment => ResourceManager.GetString("Description_TitleHorizontalAlignment", Hvh4ynG8va8);
        
        public static string Description_ToggleButton => ResourceManager.GetString("Description_ToggleButton", Hvh4ynG8va8);
        
        /// <summary>
        /// The spelling "Toogle" is part of the key and must match the entry. Correcting only the
        /// key here would make this property return null.
        /// </summary>
        public static string Description_ToogleTag => ResourceManager.GetString("Description_ToogleTag", Hvh4ynG8va8);
        
        public static string Description_ToolbarBrush => ResourceManager.GetString("Description_ToolbarBrush", Hvh4ynG8va8);
        
        public static string Description_Tooltip => ResourceManager.GetString("Description_Tooltip", Hvh4ynG8va8);
        
        public static string Description_Top => ResourceManager.GetString("Description_Top", Hvh4ynG8va8);
        
        public static string Description_TopThickness => ResourceManager.GetString("Description_TopThickness", Hvh4ynG8va8);
        
        public static string Description_TrendDefinitions => ResourceManager.GetString("Description_TrendDefinitions", Hvh4ynG8va8);
        
        public static string Description_TrendShownSettings => ResourceManager.GetString("Description_TrendShownSettings", Hvh4ynG8va8);
        
        public static string Description_Trigger => ResourceManager.GetString("Description_Trigger", Hvh4ynG8va8);
        
        public static string Description_TVerticalScroll => ResourceManager.GetString("Description_TVerticalScroll", Hvh4ynG8va8);
        
        public static string Description_Type => ResourceManager.GetString("Description_Type", Hvh4ynG8va8);
        
        public static string Description_Url => ResourceManager.GetString("Description_Url", Hvh4ynG8va8);
        
        public static string Description_ValueIfSelected => ResourceManager.GetString("Description_ValueIfSelected", Hvh4ynG8va8);
        
        public static string Description_Variables => ResourceManager.GetString("Description_Variables", Hvh4ynG8va8);
        
        public static string Description_Variance => ResourceManager.GetString("Description_Variance", Hvh4ynG8va8);
        
        public static string Description_WatchDog => ResourceManager.GetString("Description_WatchDog", Hvh4ynG8va8);
        
        public static string Description_Width => ResourceManager.GetString("Description_Width", Hvh4ynG8va8);
        
        public static string Description_WindowLocation => ResourceManager.GetString("Description_WindowLocation", Hvh4ynG8va8);
        
        public static string Description_WindowLocationSetting => ResourceManager.GetString("Description_WindowLocationSetting", Hvh4ynG8va8);
        
        public static string Description_WindowSize => ResourceManager.GetString("Description_WindowSize", Hvh4ynG8va8);
        
        public static string Description_WindowStyle => ResourceManager.GetString("Description_WindowStyle", Hvh4ynG8va8);
        
        public static string Description_WindowType => ResourceManager.GetString("Description_WindowType", Hvh4ynG8va8);
        
        /// <summary>
        /// X1, X2, Y1 and Y2 each read their own entry. Nothing here orders them or pairs them up.
        /// </summary>
        public static string Description_X1 => ResourceManager.GetString("Description_X1", Hvh4ynG8va8);
        
        public static string Description_X2 => ResourceManager.GetString("Description_X2", Hvh4ynG8va8);
        
        public static string Description_Y1 => ResourceManager.GetString("Description_Y1", Hvh4ynG8va8);
        
        public static string Description_Y2 => ResourceManager.GetString("Description_Y2", Hvh4ynG8va8);
        
        /// <summary>
        /// Regenerating this file from the .resx rebuilds the full list of properties, so any
        /// property added by hand is lost then. Keys removed from the .resx disappear from this
        /// list in the same way.
        /// </summary>
        public static string Description_ZIndex => ResourceManager.GetString("Description_ZIndex", Hvh4ynG8va8);
    }
}
