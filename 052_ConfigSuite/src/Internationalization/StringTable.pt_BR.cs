/*
 * Exposes localized description texts as static, read-only string properties. Each getter asks
 * ResourceManager.GetString for the entry whose key equals the property's own name, passing the
 * culture held in resourceCulture. None of the properties stores a value, so every read performs a
 * fresh lookup, and the result reflects whatever resourceCulture and the resource data hold at
 * that moment. Callers reach a text by property name, but the lookup is driven only by the string
 * literal inside the getter. ResourceManager and resourceCulture are shared by every property, so
 * a change to either affects all of them together.
 */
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
        /// The property name and the key literal are separate things. Renaming the property changes
        /// only what callers write. Editing the literal changes which resource entry is read, so
        /// the literal must keep matching an entry name character for character. Whatever GetString
        /// yields for a key it cannot resolve is returned unchanged, with no fallback text supplied
        /// here.
        /// </summary>
        public static string Description_ButtonType => ResourceManager.GetString("Description_ButtonType", resourceCulture);
        
        /// <summary>
        /// The getter re-evaluates resourceCulture on every read instead of keeping a copy. If two
        /// reads are separated by a change to resourceCulture, they can return text for two
        /// different cultures. A caller that stores the returned string keeps the old text until it
        /// reads the property again.
        /// </summary>
        public static string Description_CanCloseThisGraphic => ResourceManager.GetString("Description_CanCloseThisGraphic", resourceCulture);
        
        public static string Description_CanDoAction => ResourceManager.GetString("Description_CanDoAction", resourceCulture);
        
        public static string Description_CanDoMove => ResourceManager.GetString("Description_CanDoMove", resourceCulture);
        
        public static string Description_CanEdit => ResourceManager.GetString("Description_CanEdit", resourceCulture);
        
        /// <summary>
        /// The key "Description_CanEsign" and the key "Description_Esign" further down are distinct
        /// literals. They therefore read two separate entries, and editing the text behind one
        /// leaves the other as it was.
        /// </summary>
        public static string Description_CanEsign => ResourceManager.GetString("Description_CanEsign", resourceCulture);
        
        public static string Description_CanOpenThisGraphic => ResourceManager.GetString("Description_CanOpenThisGraphic", resourceCulture);
        
        public static string Description_CanResize => ResourceManager.GetString("Description_CanResize", resourceCulture);
        
        public static string Description_CellAutoSize => ResourceManager.GetString("Description_CellAutoSize", resourceCulture);
        
        public static string Description_ColorMode => ResourceManager.GetString("Description_ColorMode", resourceCulture);
        
        /// <summary>
        /// This getter and the next form a header pair whose keys differ only in "Bgd" versus
        /// "Fgd". The same pattern appears with the row header keys further down. Each property
        /// reads only its own entry, so swapping the two literals would swap the texts shown to
        /// callers without any error.
        /// </summary>
        public static string Description_ColumnHeaderBgd => ResourceManager.GetString("Description_ColumnHeaderBgd", resourceCulture);
        
        public static string Description_ColumnHeaderFgd => ResourceManager.GetString("Description_ColumnHeaderFgd", resourceCulture);
        
        public static string Description_ColumnIndex => ResourceManager.GetString("Description_ColumnIndex", resourceCulture);
        
        public static string Description_ColumnName => ResourceManager.GetString("Description_ColumnName", resourceCulture);
        
        /// <summary>
        /// "Description_ColumnWidth" is a different key from "Description_MG_ColumnWidth" further
        /// down. The lookup matches whole keys rather than suffixes, so these two properties return
        /// independent texts even though their names end alike.
        /// </summary>
        public static string Description_ColumnWidth => ResourceManager.GetString("Description_ColumnWidth", resourceCulture);
        
        public static string Description_Communication => ResourceManager.GetString("Description_Communication", resourceCulture);
        
        public static string Description_CompletePath => ResourceManager.GetString("Description_CompletePath", resourceCulture);
        
        public static string Description_ContentStyle => ResourceManager.GetString("Description_ContentStyle", resourceCulture);
        
        public static string Description_DataGridConfig => ResourceManager.GetString("Description_DataGridConfig", resourceCulture);
        
        public static string Description_DataSource => ResourceManager.GetString("Description_DataSource", resourceCulture);
        
        public static string Description_DeadBand => ResourceManager.GetString("Description_DeadBand", resourceCulture);
        
        public static string Description_DepthIndex => ResourceManager.GetString("Description_DepthIndex", resourceCulture);
        
        /// <summary>
        /// Here the key repeats the word "Description" after the underscore. The lookup uses the
        /// full literal as written, so the entry it names must be called "Description_Description"
        /// exactly.
        /// </summary>
        public static string Description_Description => ResourceManager.GetString("Description_Description", resourceCulture);
        
        public static string Description_Deviation => ResourceManager.GetString("Description_Deviation", resourceCulture);
        
        /// <summary>
        /// "Description_DHorizontalScroll" and "Description_DVerticalScroll" differ from
        /// "Description_THorizontalScroll" and "Description_TVerticalScroll" further down only in
        /// the letter after the underscore. That single letter is what selects among the four
        /// entries, so it must be preserved when any of these literals is edited.
        /// </summary>
        public static string Description_DHorizontalScroll => ResourceManager.GetString("Description_DHorizontalScroll", resourceCulture);
        
        public static string Description_Dialog => ResourceManager.GetString("Description_Dialog", resourceCulture);
        
        public static string Description_DisplayAngle => ResourceManager.GetString("Description_DisplayAngle", resourceCulture);
        
        public static string Description_DocGBrushes => ResourceManager.GetString("Description_DocGBrushes", resourceCulture);
        
        public static string Description_DocName => ResourceManager.GetString("Description_DocName", resourceCulture);
        
        public static string Description_Draggable => ResourceManager.GetString("Description_Draggable", resourceCulture);
        
        public static string Description_DVerticalScroll => ResourceManager.GetString("Description_DVerticalScroll", resourceCulture);
        
        public static string Description_Esign => ResourceManager.GetString("Description_Esign", resourceCulture);
        
        public static string Description_EventBrush => ResourceManager.GetString("Description_EventBrush", resourceCulture);
        
        public static string Description_EventsFilter => ResourceManager.GetString("Description_EventsFilter", resourceCulture);
        
        public static string Description_Expression => ResourceManager.GetString("Description_Expression", resourceCulture);
        
        public static string Description_FillColor => ResourceManager.GetString("Description_FillColor", resourceCulture);
        
        public static string Description_Flip => ResourceManager.GetString("Description_Flip", resourceCulture);
        
        public static string Description_Font => ResourceManager.GetString("Description_Font", resourceCulture);
        
        /// <summary>
        /// "Description_Foreground" and "Description_ForegroundColor" on the next getter are whole,
        /// separate keys. A lookup for one never falls through to the other, so each needs its own
        /// entry to return text.
        /// </summary>
        public static string Description_Foreground => ResourceManager.GetString("Description_Foreground", resourceCulture);
        
        public static string Description_ForegroundColor => ResourceManager.GetString("Description_ForegroundColor", resourceCulture);
        
        public static string Description_Format => ResourceManager.GetString("Description_Format", resourceCulture);
        
        public static string Description_Freeze => ResourceManager.GetString("Description_Freeze", resourceCulture);
        
        public static string Description_GAlarmGridConfig => ResourceManager.GetString("Description_GAlarmGridConfig", resourceCulture);
        
        public static string Description_GBrushes => ResourceManager.GetString("Description_GBrushes", resourceCulture);
        
        public static string Description_GChartConfig => ResourceManager.GetString("Description_GChartConfig", resourceCulture);
        
        public static string Description_GifAutoPlay => ResourceManager.GetString("Description_GifAutoPlay", resourceCulture);
        
        public static string Description_GifRepeatBehavior => ResourceManager.GetString("Description_GifRepeatBehavior", resourceCulture);
        
        public static string Description_GMenuOrientation => ResourceManager.GetString("Description_GMenuOrientation", resourceCulture);
        
        public static string Description_GMTVConfig => ResourceManager.GetString("Description_GMTVConfig", resourceCulture);
        
        public static string Description_GNetConfig => ResourceManager.GetString("Description_GNetConfig", resourceCulture);
        
        public static string Description_HeaderBackground => ResourceManager.GetString("Description_HeaderBackground", resourceCulture);
        
        public static string Description_HeaderForeground => ResourceManager.GetString("Description_HeaderForeground", resourceCulture);
        
        public static string Description_Height => ResourceManager.GetString("Description_Height", resourceCulture);
        
        /// <summary>
        /// "Description_Hi" here and "Description_HiHi" a few getters below are separate keys, as
        /// are "Description_Lo" and "Description_LoLo" further down. Because each key must match in
        /// full, shortening or lengthening one of these literals points it at a different entry.
        /// </summary>
        public static string Description_Hi => ResourceManager.GetString("Description_Hi", resourceCulture);
        
        public static string Description_HighlightComboBoxItem => ResourceManager.GetString("Description_HighlightComboBoxItem", resourceCulture);
        
        public static string Description_HiHi => ResourceManager.GetString("Description_HiHi", resourceCulture);
        
        public static string Description_HotKey => ResourceManager.GetString("Description_HotKey", resourceCulture);
        
        /// <summary>
        /// From here through "Description_IAlarm_Type", the keys share the "Description_IAlarm_"
        /// prefix with an inner underscore. That underscore is part of each entry name and must
        /// appear in the resource data exactly as in the literal. The shared prefix does not group
        /// the lookups in any way; each is still a single exact-key read.
        /// </summary>
        public static string Description_IAlarm_AckTime => ResourceManager.GetString("Description_IAlarm_AckTime", resourceCulture);
        
        public static string Description_IAlarm_Group => ResourceManager.GetString("Description_IAlarm_Group", resourceCulture);
        
        public static string Description_IAlarm_ReturnTime => ResourceManager.GetString("Description_IAlarm_ReturnTime", resourceCulture);
        
        public static string Description_IAlarm_StartTime => ResourceManager.GetString("Description_IAlarm_StartTime", resourceCulture);
        
        public static string Description_IAlarm_TagDescription => ResourceManager.GetString("Description_IAlarm_TagDescription", resourceCulture);
        
        public static string Description_IAlarm_TagName => ResourceManager.GetString("Description_IAlarm_TagName", resourceCulture);
        
        public static string Description_IAlarm_TagValue => ResourceManager.GetString("Description_IAlarm_TagValue", resourceCulture);
        
        public static string Description_IAlarm_Type => ResourceManager.GetString("Description_IAlarm_Type", resourceCulture);
        
        public static string Description_IncludeBackground => ResourceManager.GetString("Description_IncludeBackground", resourceCulture);
        
        public static string Description_Index => ResourceManager.GetString("Description_Index", resourceCulture);
        
        /// <summary>
        /// "Description_Index" above and the numbered keys here and on the next two getters are
        /// four distinct entries. The trailing digit is part of the key, so for example
        /// "Description_Index2" returns only the text stored under that exact name.
        /// </summary>
        public static string Description_Index1 => ResourceManager.GetString("Description_Index1", resourceCulture);
        
        public static string Description_Index2 => ResourceManager.GetString("Description_Index2", resourceCulture);
        
        public static string Description_Index3 => ResourceManager.GetString("Description_Index3", resourceCulture);
        
        /// <summary>
        /// The key literal is spelled "Description_InitialScreeen", and the lookup uses that
        /// spelling as is. The entry it reads must carry the same letters, and changing the literal
        /// alone would point the property at a different, possibly absent, entry.
        /// </summary>
        public static string Description_InitialScreeen => ResourceManager.GetString("Description_InitialScreeen", resourceCulture);
        
        public static string Description_InitialValue => ResourceManager.GetString("Description_InitialValue", resourceCulture);
        
        /// <summary>
        /// "Description_InputEnabled" differs from "Description_MG_InputEnable" further down both
        /// in the "MG_" part and in the final letter. These are therefore two unrelated lookups,
        /// and editing either literal has no effect on the other.
        /// </summary>
        public static string Description_InputEnabled => ResourceManager.GetString("Description_InputEnabled", resourceCulture);
        
        public static string Description_IsEnabled => ResourceManager.GetString("Description_IsEnabled", resourceCulture);
        
        public static string Description_IsGrouped => ResourceManager.GetString("Description_IsGrouped", resourceCulture);
        
        public static string Description_IsLocked => ResourceManager.GetString("Description_IsLocked", resourceCulture);
        
        public static string Description_IsThreeState => ResourceManager.GetString("Description_IsThreeState", resourceCulture);
        
        public static string Description_IsVisible => ResourceManager.GetString("Description_IsVisible", resourceCulture);
        
        public static string Description_IsWrapping => ResourceManager.GetString("Description_IsWrapping", resourceCulture);
        
        public static string Description_ItemList => ResourceManager.GetString("Description_ItemList", resourceCulture);
        
        /// <summary>
        /// The key contains a second underscore between "IUserEvent" and "EventTime", and that
        /// underscore belongs to the entry name. As with every getter here, the whole literal has
        /// to match for the text to be found.
        /// </summary>
        public static string Description_IUserEvent_EventTime => ResourceManager.GetString("Description_IUserEvent_EventTime", resourceCulture);
        
        public static string Description_Left => ResourceManager.GetString("Description_Left", resourceCulture);
        
        public static string Description_LeftThickness => ResourceManager.GetString("Description_LeftThickness", resourceCulture);
        
        public static string Description_LegendFormat => ResourceManager.GetString("Description_LegendFormat", resourceCulture);
        
        public static string Description_LegendSize => ResourceManager.GetString("Description_LegendSize", resourceCulture);
        
        public static string Description_Limit => ResourceManager.GetString("Description_Limit", resourceCulture);
        
        public static string Description_LineColor => ResourceManager.GetString("Description_LineColor", resourceCulture);
        
        public static string Description_LinePosition => ResourceManager.GetString("Description_LinePosition", resourceCulture);
        
        public static string Description_LineStyle => ResourceManager.GetString("Description_LineStyle", resourceCulture);
        
        public static string Description_Lo => ResourceManager.GetString("Description_Lo", resourceCulture);
        
        public static string Description_LocationValue => ResourceManager.GetString("Description_LocationValue", resourceCulture);
        
        public static string Description_LoLo => ResourceManager.GetString("Description_LoLo", resourceCulture);
        
        public static string Description_MaxValue => ResourceManager.GetString("Description_MaxValue", resourceCulture);
        
        public static string Description_Member => ResourceManager.GetString("Description_Member", resourceCulture);
        
        public static string Description_MenuConfig => ResourceManager.GetString("Description_MenuConfig", resourceCulture);
        
        public static string Description_Message => ResourceManager.GetString("Description_Message", resourceCulture);
        
        /// <summary>
        /// The "Description_MG_" keys from here through "Description_MG_ShowGridLines" each
        /// duplicate a shorter key found elsewhere in this class. Because lookups compare whole
        /// keys, the "MG_" versions read their own entries and can hold different text from their
        /// unprefixed counterparts.
        /// </summary>
        public static string Description_MG_AlternatedLineColor => ResourceManager.GetString("Description_MG_AlternatedLineColor", resourceCulture);
        
        public static string Description_MG_Background => ResourceManager.GetString("Description_MG_Background", resourceCulture);
        
        public static string Description_MG_ColumnWidth => ResourceManager.GetString("Description_MG_ColumnWidth", resourceCulture);
        
        public static string Description_MG_GFont => ResourceManager.GetString("Description_MG_GFont", resourceCulture);
        
        /// <summary>
        /// The key ends in "InputEnable" without a final letter "d", unlike
        /// "Description_InputEnabled" above. The lookup takes the literal exactly as written, so
        /// the entry it reads must use this form.
        /// </summary>
        public static string Description_MG_InputEnable => ResourceManager.GetString("Description_MG_InputEnable", resourceCulture);
        
        public static string Description_MG_LineColor => ResourceManager.GetString("Description_MG_LineColor", resourceCulture);
        
        public static string Description_MG_RowHeight => ResourceManager.GetString("Description_MG_RowHeight", resourceCulture);
        
        /// <summary>
        /// "Description_MG_ShowGridLines" and "Description_ShowGridLines" further down are separate
        /// entries. A change to one text therefore does not carry over to the other, even though
        /// callers may show both for similar settings.
        /// </summary>
        public static string Description_MG_ShowGridLines => ResourceManager.GetString("Description_MG_ShowGridLines", resourceCulture);
        
        public static string Description_MinValue => ResourceManager.GetString("Description_MinValue", resourceCulture);
        
        public static string Description_MouseDoubleClick => ResourceManager.GetString("Description_MouseDoubleClick", resourceCulture);
        
        public static string Description_MouseDown => ResourceManager.GetString("Description_MouseDown", resourceCulture);
        
        public static string Description_MouseOverBrush => ResourceManager.GetString("Description_MouseOverBrush", resourceCulture);
        
        public static string Description_MouseRightDown => ResourceManager.GetString("Description_MouseRightDown", resourceCulture);
        
        public static string Description_MouseRightUp => ResourceManager.GetString("Description_MouseRightUp", resourceCulture);
        
        public static string Description_MouseUp => ResourceManager.GetString("Description_MouseUp", resourceCulture);
        
        /// <summary>
        /// This key starts its second part with a lowercase letter, "mouseWhile", while most keys
        /// here are capitalized. The literal is passed exactly as written, so the entry it names
        /// must carry the same casing unless the resource lookup ignores case.
        /// </summary>
        public static string Description_mouseWhile => ResourceManager.GetString("Description_mouseWhile", resourceCulture);
        
        public static string Description_Name => ResourceManager.GetString("Description_Name", resourceCulture);
        
        public static string Description_NumberOfColumns => ResourceManager.GetString("Description_NumberOfColumns", resourceCulture);
        
        public static string Description_NumberOfDecimals => ResourceManager.GetString("Description_NumberOfDecimals", resourceCulture);
        
        public static string Description_NumberOfRows => ResourceManager.GetString("Description_NumberOfRows", resourceCulture);
        
        public static string Description_ObjectTags => ResourceManager.GetString("Description_ObjectTags", resourceCulture);
        
        public static string Description_OffMsg => ResourceManager.GetString("Description_OffMsg", resourceCulture);
        
        public static string Description_OnMsg => ResourceManager.GetString("Description_OnMsg", resourceCulture);
        
        public static string Description_OpcAccess => ResourceManager.GetString("Description_OpcAccess", resourceCulture);
        
        public static string Description_Password => ResourceManager.GetString("Description_Password", resourceCulture);
        
        /// <summary>
        /// "Description_Pena" and "Description_PenaLineStyle" on the next getter are whole,
        /// distinct keys. The second is not derived from the first at lookup time; each getter
        /// issues its own GetString call.
        /// </summary>
        public static string Description_Pena => ResourceManager.GetString("Description_Pena", resourceCulture);
        
        public static string Description_PenaLineStyle => ResourceManager.GetString("Description_PenaLineStyle", resourceCulture);
        
        public static string Description_PlotAreaBrush => ResourceManager.GetString("Description_PlotAreaBrush", resourceCulture);
        
        public static string Description_PressedBorderThickness => ResourceManager.GetString("Description_PressedBorderThickness", resourceCulture);
        
        public static string Description_PressedBrush => ResourceManager.GetString("Description_PressedBrush", resourceCulture);
        
        public static string Description_Priority => ResourceManager.GetString("Description_Priority", resourceCulture);
        
        public static string Description_Relative => ResourceManager.GetString("Description_Relative", resourceCulture);
        
        public static string Description_RelativeAngle => ResourceManager.GetString("Description_RelativeAngle", resourceCulture);
        
        public static string Description_RelativeTo => ResourceManager.GetString("Description_RelativeTo", resourceCulture);
        
        public static string Description_ResizeMode => ResourceManager.GetString("Description_ResizeMode", resourceCulture);
        
        /// <summary>
        /// This getter and the next two read three separate entries that share the "Retentive"
        /// stem. The stem plays no part in the lookup, so each key, for example
        /// "Description_RetentiveParam", has to exist in full to return text.
        /// </summary>
        public static string Description_Retentive => ResourceManager.GetString("Description_Retentive", resourceCulture);
        
        public static string Description_RetentiveParam => ResourceManager.GetString("Description_RetentiveParam", resourceCulture);
        
        public static string Description_RetentiveValue => ResourceManager.GetString("Description_RetentiveValue", resourceCulture);
        
        public static string Description_ReturnedUnackBrush => ResourceManager.GetString("Description_ReturnedUnackBrush", resourceCulture);
        
        public static string Description_RightThickness => ResourceManager.GetString("Description_RightThickness", resourceCulture);
        
        public static string Description_RowHeaderBgd => ResourceManager.GetString("Description_RowHeaderBgd", resourceCulture);
        
        public static string Description_RowHeaderFgd => ResourceManager.GetString("Description_RowHeaderFgd", resourceCulture);
        
        public static string Description_RowHeight => ResourceManager.GetString("Description_RowHeight", resourceCulture);
        
        public static string Description_RowIndex => ResourceManager.GetString("Description_RowIndex", resourceCulture);
        
        /// <summary>
        /// The key is spelled "Description_RunOnTagChangedScriptOnBeggining", and the lookup uses
        /// that spelling exactly. The resource entry must match it letter for letter, which means
        /// editing only one side breaks the pairing.
        /// </summary>
        public static string Description_RunOnTagChangedScriptOnBeggining => ResourceManager.GetString("Description_RunOnTagChangedScriptOnBeggining", resourceCulture);
        
        public static string Description_ScreenTags => ResourceManager.GetString("Description_ScreenTags", resourceCulture);
        
        public static string Description_SelectAll => ResourceManager.GetString("Description_SelectAll", resourceCulture);
        
        /// <summary>
        /// The getters from here through "Description_SelectedValue" share the
        /// "Description_Selected" prefix. They perform exact lookups, not prefix searches, so
        /// adding another property with a similar name needs its own matching entry and its own
        /// literal.
        /// </summary>
        public static string Description_SelectedArrayIndex => ResourceManager.GetString("Description_SelectedArrayIndex", resourceCulture);
        
        public static string Description_SelectedBrush => ResourceManager.GetString("Description_SelectedBrush", resourceCulture);
        
        public static string Description_SelectedGridIndex => ResourceManager.GetString("Description_SelectedGridIndex", resourceCulture);
        
        public static string Description_SelectedIndex => ResourceManager.GetString("Description_SelectedIndex", resourceCulture);
        
        public static string Description_SelectedLine => ResourceManager.GetString("Description_SelectedLine", resourceCulture);
        
        public static string Description_SelectedLineColor => ResourceManager.GetString("Description_SelectedLineColor", resourceCulture);
        
        public static string Description_SelectedMember => ResourceManager.GetString("Description_SelectedMember", resourceCulture);
        
        public static string Description_SelectedText => ResourceManager.GetString("Description_SelectedText", resourceCulture);
        
        public static string Description_SelectedValue => ResourceManager.GetString("Description_SelectedValue", resourceCulture);
        
        public static string Description_SelectionBorder => ResourceManager.GetString("Description_SelectionBorder", resourceCulture);
        
        public static string Description_SelectionChanged => ResourceManager.GetString("Description_SelectionChanged", resourceCulture);
        
        public static string Description_SelfClose => ResourceManager.GetString("Description_SelfClose", resourceCulture);
        
        /// <summary>
        /// "Description_service" ends in a lowercase word, like the earlier
        /// "Description_mouseWhile". The literal is passed unchanged, so its casing must match the
        /// entry name for the lookup to find it under case-sensitive matching.
        /// </summary>
        public static string Description_service => ResourceManager.GetString("Description_service", resourceCulture);
        
        public static string Description_SetTags => ResourceManager.GetString("Description_SetTags", resourceCulture);
        
        public static string Description_ShowGridLines => ResourceManager.GetString("Description_ShowGridLines", resourceCulture);
        
        public static string Description_ShowHeader => ResourceManager.GetString("Description_ShowHeader", resourceCulture);
        
        public static string Description_ShowHeaderButtons => ResourceManager.GetString("Description_ShowHeaderButtons", resourceCulture);
        
        public static string Description_ShowInTaskBar => ResourceManager.GetString("Description_ShowInTaskBar", resourceCulture);
        
        public static string Description_SingleWindow => ResourceManager.GetString("Description_SingleWindow", resourceCulture);
        
        public static string Description_SizeValue => ResourceManager.GetString("Description_SizeValue", resourceCulture);
        
        public static string Description_SmartConfig => ResourceManager.GetString("Description_SmartConfig", resourceCulture);
        
        public static string Description_SpaceBetweenCells => ResourceManager.GetString("Description_SpaceBetweenCells", resourceCulture);
        
        public static string Description_Spacing => ResourceManager.GetString("Description_Spacing", resourceCulture);
        
        public static string Description_SrcFile => ResourceManager.GetString("Description_SrcFile", resourceCulture);
        
        public static string Description_StartDate => ResourceManager.GetString("Description_StartDate", resourceCulture);
        
        public static string Description_StartMaximized => ResourceManager.GetString("Description_StartMaximized", resourceCulture);
        
        public static string Description_Stretch => ResourceManager.GetString("Description_Stretch", resourceCulture);
        
        public static string Description_SymbolConfig => ResourceManager.GetString("Description_SymbolConfig", resourceCulture);
        
        public static string Description_TabConfig => ResourceManager.GetString("Description_TabConfig", resourceCulture);
        
        public static string Description_TableAlignment => ResourceManager.GetString("Description_TableAlignment", resourceCulture);
        
        public static string Description_TabOrientation => ResourceManager.GetString("Description_TabOrientation", resourceCulture);
        
        public static string Description_Tag => ResourceManager.GetString("Description_Tag", resourceCulture);
        
        public static string Description_TagConfig => ResourceManager.GetString("Description_TagConfig", resourceCulture);
        
        public static string Description_TagName => ResourceManager.GetString("Description_TagName", resourceCulture);
        
        public static string Description_TemplateScript => ResourceManager.GetString("Description_TemplateScript", resourceCulture);
        
        public static string Description_Text => ResourceManager.GetString("Description_Text", resourceCulture);
        
        public static string Description_TextAlign => ResourceManager.GetString("Description_TextAlign", resourceCulture);
        
        public static string Description_TextWrapping => ResourceManager.GetString("Description_TextWrapping", resourceCulture);
        
        public static string Description_Thickness => ResourceManager.GetString("Description_Thickness", resourceCulture);
        
        /// <summary>
        /// This getter and "Description_TVerticalScroll" further down mirror the two keys that
        /// begin with "D" above. Exactly one letter after the underscore tells the pairs apart, so
        /// a careless edit could make two properties read the same entry.
        /// </summary>
        public static string Description_THorizontalScroll => ResourceManager.GetString("Description_THorizontalScroll", resourceCulture);
        
        public static string Description_Time => ResourceManager.GetString("Description_Time", resourceCulture);
        
        public static string Description_TimeToLevelUp => ResourceManager.GetString("Description_TimeToLevelUp", resourceCulture);
        
        public static string Description_Title => ResourceManager.GetString("Description_Title", resourceCulture);
        
        public static string Description_TitleFormat => ResourceManager.GetString("Description_TitleFormat", resourceCulture);
        
        public static string Description_TitleHorizontalAlignment => ResourceManager.GetString("Description_TitleHorizontalAlignment", resourceCulture);
        
        /// <summary>
        /// "Description_ToggleButton" here and "Description_ToogleTag" on the next getter are
        /// spelled differently in their first word. Each literal is matched exactly as written, so
        /// each spelling must be kept as it stands for its entry to be found.
        /// </summary>
        public static string Description_ToggleButton => ResourceManager.GetString("Description_ToggleButton", resourceCulture);
        
        public static string Description_ToogleTag => ResourceManager.GetString("Description_ToogleTag", resourceCulture);
        
        public static string Description_ToolbarBrush => ResourceManager.GetString("Description_ToolbarBrush", resourceCulture);
        
        public static string Description_Tooltip => ResourceManager.GetString("Description_Tooltip", resourceCulture);
        
        public static string Description_Top => ResourceManager.GetString("Description_Top", resourceCulture);
        
        public static string Description_TopThickness => ResourceManager.GetString("Description_TopThickness", resourceCulture);
        
        public static string Description_TrendDefinitions => ResourceManager.GetString("Description_TrendDefinitions", resourceCulture);
        
        public static string Description_TrendShownSettings => ResourceManager.GetString("Description_TrendShownSettings", resourceCulture);
        
        public static string Description_Trigger => ResourceManager.GetString("Description_Trigger", resourceCulture);
        
        public static string Description_TVerticalScroll => ResourceManager.GetString("Description_TVerticalScroll", resourceCulture);
        
        public static string Description_Type => ResourceManager.GetString("Description_Type", resourceCulture);
        
        public static string Description_Url => ResourceManager.GetString("Description_Url", resourceCulture);
        
        public static string Description_ValueIfSelected => ResourceManager.GetString("Description_ValueIfSelected", resourceCulture);
        
        public static string Description_Variables => ResourceManager.GetString("Description_Variables", resourceCulture);
        
        public static string Description_Variance => ResourceManager.GetString("Description_Variance", resourceCulture);
        
        public static string Description_WatchDog => ResourceManager.GetString("Description_WatchDog", resourceCulture);
        
        public static string Description_Width => ResourceManager.GetString("Description_Width", resourceCulture);
        
        public static string Description_WindowLocation => ResourceManager.GetString("Description_WindowLocation", resourceCulture);
        
        public static string Description_WindowLocationSetting => ResourceManager.GetString("Description_WindowLocationSetting", resourceCulture);
        
        public static string Description_WindowSize => ResourceManager.GetString("Description_WindowSize", resourceCulture);
        
        public static string Description_WindowStyle => ResourceManager.GetString("Description_WindowStyle", resourceCulture);
        
        public static string Description_WindowType => ResourceManager.GetString("Description_WindowType", resourceCulture);
        
        /// <summary>
        /// This getter and the next three read four separate entries whose keys end in a letter
        /// plus a digit. The digit is part of the exact key, so for example "Description_X2" never
        /// returns the text stored under "Description_X1".
        /// </summary>
        public static string Description_X1 => ResourceManager.GetString("Description_X1", resourceCulture);
        
        public static string Description_X2 => ResourceManager.GetString("Description_X2", resourceCulture);
        
        public static string Description_Y1 => ResourceManager.GetString("Description_Y1", resourceCulture);
        
        public static string Description_Y2 => ResourceManager.GetString("Description_Y2", resourceCulture);
        
        /// <summary>
        /// To add another text, declare one more static property in the same form, with a key
        /// literal naming the new resource entry. Property order has no effect on lookups, since
        /// each getter resolves its own key through the shared ResourceManager and resourceCulture.
        /// </summary>
        public static string Description_ZIndex => ResourceManager.GetString("Description_ZIndex", resourceCulture);
    }
}
