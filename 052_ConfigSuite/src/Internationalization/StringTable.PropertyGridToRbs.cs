/*
 * Returns localized text for fixed resource keys, each exposed as a static read-only property of
 * the partial StringTable class. Every getter does the same single step: it passes one key literal
 * and the shared resourceCulture field to ResourceManager.GetString and returns the result
 * unchanged, with no caching, formatting or checks of its own. Because resourceCulture is one
 * static field read by every accessor here, changing it switches the language of all of them at
 * once. The accessors are ordered by their keys, alphabetically and ignoring case, so a new entry
 * can be placed by that same comparison.
 */
namespace ConfigSuite.Internationalization {
    public partial class StringTable {

        /// <summary>
        /// Every accessor here passes its key to ResourceManager.GetString with resourceCulture as the
        /// culture argument. When that argument is null, the lookup uses the current UI culture, so
        /// the same property can return different text after the display language changes. Lookups
        /// fall back through parent cultures to the neutral resources. If no level has the key, the
        /// result is null rather than an exception, so callers must tolerate a null label.
        /// </summary>
        public static string PropertyGrid_Config_NumberOfDecimals {
            get {
                // Worked case: with resourceCulture left null and the UI culture set to fr-CA,
                // this read looks first in the fr-CA resources, then in fr, then in the neutral
                // set, and returns the first match it finds. A value added only to the neutral
                // resources therefore appears in every culture that has no entry of its own.
                return ResourceManager.GetString("PropertyGrid_Config_NumberOfDecimals", resourceCulture);
            }
        }

        /// <summary>
        /// The key is only a string literal, so the compiler cannot check it. A misspelled literal
        /// still builds and only shows up at run time as a missing label, so the literal and the
        /// resource entry have to be edited together.
        /// </summary>
        public static string PropertyGrid_Config_NumberOfRows {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_NumberOfRows", resourceCulture);
            }
        }

        /// <summary>
        /// Each read runs a new lookup rather than returning a stored value. ResourceManager keeps
        /// loaded resource sets in memory, so repeated reads do not reload the resources. A caller
        /// that keeps the returned string, however, keeps the old language after the culture
        /// changes.
        /// </summary>
        public static string PropertyGrid_Config_ObjectTags {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ObjectTags", resourceCulture);
            }
        }

        /// <summary>
        /// If no resource set can be found at all, not even the neutral one, GetString throws
        /// MissingManifestResourceException instead of returning null. A missing or misnamed
        /// embedded resource therefore fails on the first read of any accessor in this class, not
        /// just this one.
        /// </summary>
        public static string PropertyGrid_Config_Order {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Order", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Orientation {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Orientation", resourceCulture);
            }
        }

        /// <summary>
        /// The getter returns resource text for this key, which is a display string. It holds no
        /// password value, and nothing here reads or stores user input.
        /// </summary>
        public static string PropertyGrid_Config_Password {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Password", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Port {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Port", resourceCulture);
            }
        }

        /// <summary>
        /// The Rbs segment in this key uses mixed case. GetString matches names case-sensitively
        /// unless IgnoreCase is set on the manager, so the literal's casing has to match the
        /// resource name exactly, character for character.
        /// </summary>
        public static string PropertyGrid_Config_Rbs_DatabasePrefix {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_DatabasePrefix", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Rbs_Description {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_Description", resourceCulture);
            }
        }

        /// <summary>
        /// The Rbs_ entries for Frequency, IsEnabled, Priority and Trigger are each their own
        /// lookup. A culture can translate some of them and fall back to the neutral text for
        /// others, so one group of labels can show mixed languages.
        /// </summary>
        public static string PropertyGrid_Config_Rbs_Frequency {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_Frequency", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Rbs_IsEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_IsEnabled", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Rbs_Priority {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_Priority", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Rbs_Trigger {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Rbs_Trigger", resourceCulture);
            }
        }

        /// <summary>
        /// The key and the property name are the same here, but only the literal decides which
        /// resource is read. Renaming the property with a refactoring tool leaves the key
        /// untouched, and that is the intended result.
        /// </summary>
        public static string PropertyGrid_Config_RefreshTime {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_RefreshTime", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ResizeMode {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ResizeMode", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_RowHeight {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_RowHeight", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_RowIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_RowIndex", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_RunScriptsOnOpen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_RunScriptsOnOpen", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ScreenTags {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ScreenTags", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SelectAllFocus {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectAllFocus", resourceCulture);
            }
        }

        /// <summary>
        /// SelectedGridIndex and SelectedIndex are separate keys, each with its own translation.
        /// Changing one resource entry leaves the other unchanged.
        /// </summary>
        public static string PropertyGrid_Config_SelectedGridIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectedGridIndex", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SelectedIndex {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectedIndex", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SelectedScreen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectedScreen", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SelectedText {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectedText", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SelectedValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SelectedValue", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ShowGridLines {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ShowGridLines", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ShowHeader {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ShowHeader", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ShowHeaderButtons {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ShowHeaderButtons", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ShowInTaskBar {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ShowInTaskBar", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SingleWindow {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SingleWindow", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Slider_Empty_Values {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Slider_Empty_Values", resourceCulture);
            }
        }

        /// <summary>
        /// Slider_Maximum, Slider_Minimum and Slider_Value only return label text. These getters do
        /// no range check between a minimum and a maximum, and they do not read any slider state.
        /// </summary>
        public static string PropertyGrid_Config_Slider_Maximum {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Slider_Maximum", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Slider_Minimum {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Slider_Minimum", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Slider_Value {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Slider_Value", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SmartMessageConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SmartMessageConfig", resourceCulture);
            }
        }

        /// <summary>
        /// SourceFile and SymbolFile are looked up by their own keys and return text only. No file
        /// path is built, checked or opened here.
        /// </summary>
        public static string PropertyGrid_Config_SourceFile {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SourceFile", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Spacing {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Spacing", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_StartMaximized {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_StartMaximized", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_StepFrequency {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_StepFrequency", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Stretch {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Stretch", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_SymbolFile {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_SymbolFile", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TabConfig {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TabConfig", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TableAlignment {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TableAlignment", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Tag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Tag", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Text {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Text", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TextAlignment {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TextAlignment", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TextWrapping {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TextWrapping", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Thickness {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Thickness", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ThreeStates {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ThreeStates", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TimePicker {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TimePicker", resourceCulture);
            }
        }

        /// <summary>
        /// The stored string comes back exactly as the resources hold it. This getter does no
        /// formatting, so any placeholders in the stored text reach the caller unchanged, and the
        /// caller is responsible for filling them.
        /// </summary>
        public static string PropertyGrid_Config_TitleFormat {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TitleFormat", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TitleHorizontalAlignment {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TitleHorizontalAlignment", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ToggleButton {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ToggleButton", resourceCulture);
            }
        }

        /// <summary>
        /// ToggleButton_Tag is a different key from ToggleButton, from Config_Tag and from the Tag_
        /// group further down. Sharing a word in the name links nothing, and each resolves on its
        /// own.
        /// </summary>
        public static string PropertyGrid_Config_ToggleButton_Tag {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ToggleButton_Tag", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Tooltip {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Tooltip", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TrendConfiguration {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TrendConfiguration", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_TrendCustomizeArea {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_TrendCustomizeArea", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_UrlToOpen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_UrlToOpen", resourceCulture);
            }
        }

        /// <summary>
        /// UrlToOpen and URLVideoToOpen differ in casing style, and each literal keeps its own
        /// casing. With case-sensitive matching, changing the casing in one literal without
        /// renaming the resource would make that lookup miss.
        /// </summary>
        public static string PropertyGrid_Config_URLVideoToOpen {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_URLVideoToOpen", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_Value {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_Value", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_ValueLimits {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_ValueLimits", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_VerticalAlignment {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_VerticalAlignment", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_VerticalScroll {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_VerticalScroll", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_WindowLocationSetting {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_WindowLocationSetting", resourceCulture);
            }
        }

        public static string PropertyGrid_Config_WindowStyle {
            get {
                return ResourceManager.GetString("PropertyGrid_Config_WindowStyle", resourceCulture);
            }
        }

        public static string PropertyGrid_confirmApply_caption {
            get {
                return ResourceManager.GetString("PropertyGrid_confirmApply_caption", resourceCulture);
            }
        }

        /// <summary>
        /// The caption and the text are two independent lookups. A culture that translates only one
        /// of them will show a translated caption with neutral body text, or the reverse, when both
        /// are displayed together.
        /// </summary>
        public static string PropertyGrid_confirmApply_text {
            get {
                return ResourceManager.GetString("PropertyGrid_confirmApply_text", resourceCulture);
            }
        }

        /// <summary>
        /// This key is separate from PropertyGrid_Tag_InitialValue further down. The two resolve
        /// independently, so their texts can differ, and a translation fix has to be applied to
        /// each entry.
        /// </summary>
        public static string PropertyGrid_DataTypes_Tag_InitialValue {
            get {
                return ResourceManager.GetString("PropertyGrid_DataTypes_Tag_InitialValue", resourceCulture);
            }
        }

        public static string PropertyGrid_HotKey {
            get {
                return ResourceManager.GetString("PropertyGrid_HotKey", resourceCulture);
            }
        }

        /// <summary>
        /// Info_Cache is followed by Cache_Instances, Cache_IsEnabled, Cache_Options and
        /// Cache_PreCachedGraphics. This grouping exists only in the key names; no code here ties
        /// the child labels to the parent.
        /// </summary>
        public static string PropertyGrid_Info_Cache {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Cache", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Cache_Instances {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Cache_Instances", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Cache_IsEnabled {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Cache_IsEnabled", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Cache_Options {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Cache_Options", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Cache_PreCachedGraphics {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Cache_PreCachedGraphics", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_DocumentTemplate {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_DocumentTemplate", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Draggable {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Draggable", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_LinePosition {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_LinePosition", resourceCulture);
            }
        }

        /// <summary>
        /// X1, X2, Y1 and Y2 are four independent lookups that return text. Nothing here ties them
        /// to coordinate values or checks that a translation keeps the four labels consistent.
        /// </summary>
        public static string PropertyGrid_Info_LinePosition_X1 {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_LinePosition_X1", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_LinePosition_X2 {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_LinePosition_X2", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_LinePosition_Y1 {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_LinePosition_Y1", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_LinePosition_Y2 {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_LinePosition_Y2", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Location {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Location", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Location_Left {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Location_Left", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Location_Top {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Location_Top", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Name {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Name", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Size {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Size", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Size_Height {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Size_Height", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Size_Width {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Size_Width", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Title {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Title", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Type {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Type", resourceCulture);
            }
        }

        /// <summary>
        /// Differs from PropertyGrid_Info_Location_Left only by the Window_ segment, which makes it
        /// a different key. The two labels can therefore be translated differently, and editing one
        /// does not affect the other.
        /// </summary>
        public static string PropertyGrid_Info_Window_Location_Left {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Window_Location_Left", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Window_Location_Top {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Window_Location_Top", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Window_Size_Height {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Window_Size_Height", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Window_Size_Width {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_Window_Size_Width", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_WindowLocation {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_WindowLocation", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_WindowSize {
            get {
                return ResourceManager.GetString("PropertyGrid_Info_WindowSize", resourceCulture);
            }
        }

        public static string PropertyGrid_Info_Z_Index {
            get {
                // This key contains a hyphen, which a C# identifier cannot, so the property name
                // uses an underscore in its place. Searching the resources for the property name
                // will not find this entry, and any rename of the key must keep the hyphen in this
                // literal.
                return ResourceManager.GetString("PropertyGrid_Info_Z-Index", resourceCulture);
            }
        }

        public static string PropertyGrid_Object_Name {
            get {
                return ResourceManager.GetString("PropertyGrid_Object_Name", resourceCulture);
            }
        }

        public static string PropertyGrid_PressedBorderThickness {
            get {
                return ResourceManager.GetString("PropertyGrid_PressedBorderThickness", resourceCulture);
            }
        }

        /// <summary>
        /// Bottom, Left, Right and Top are looked up separately from the parent
        /// PressedBorderThickness key. A missing side entry yields a missing label for that side
        /// only, while the others still resolve.
        /// </summary>
        public static string PropertyGrid_PressedBorderThickness_Bottom {
            get {
                return ResourceManager.GetString("PropertyGrid_PressedBorderThickness_Bottom", resourceCulture);
            }
        }

        public static string PropertyGrid_PressedBorderThickness_Left {
            get {
                return ResourceManager.GetString("PropertyGrid_PressedBorderThickness_Left", resourceCulture);
            }
        }

        public static string PropertyGrid_PressedBorderThickness_Right {
            get {
                return ResourceManager.GetString("PropertyGrid_PressedBorderThickness_Right", resourceCulture);
            }
        }

        public static string PropertyGrid_PressedBorderThickness_Top {
            get {
                return ResourceManager.GetString("PropertyGrid_PressedBorderThickness_Top", resourceCulture);
            }
        }

        /// <summary>
        /// The Script_ accessors, like all the others here, only return text. They neither run nor
        /// reference any script, so changing their resource text has no effect on behaviour.
        /// </summary>
        public static string PropertyGrid_Script_MouseDoubleClick {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseDoubleClick", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_MouseDown {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseDown", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_MouseRightDown {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseRightDown", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_MouseRightUp {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseRightUp", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_MouseUp {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseUp", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_MouseWhile {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_MouseWhile", resourceCulture);
            }
        }

        public static string PropertyGrid_Script_SelectionChanged {
            get {
                return ResourceManager.GetString("PropertyGrid_Script_SelectionChanged", resourceCulture);
            }
        }

        public static string PropertyGrid_Search {
            get {
                return ResourceManager.GetString("PropertyGrid_Search", resourceCulture);
            }
        }

        public static string PropertyGrid_Security {
            get {
                return ResourceManager.GetString("PropertyGrid_Security", resourceCulture);
            }
        }

        /// <summary>
        /// These Security_ entries are labels only; the getters grant and check nothing. Permission
        /// logic must not compare against this text, because the text changes with resourceCulture
        /// and can be null.
        /// </summary>
        public static string PropertyGrid_Security_CanCloseThisGraphic {
            get {
                return ResourceManager.GetString("PropertyGrid_Security_CanCloseThisGraphic", resourceCulture);
            }
        }

        public static string PropertyGrid_Security_CanDoAction {
            get {
                return ResourceManager.GetString("PropertyGrid_Security_CanDoAction", resourceCulture);
            }
        }

        public static string PropertyGrid_Security_CanESign {
            get {
                return ResourceManager.GetString("PropertyGrid_Security_CanESign", resourceCulture);
            }
        }

        public static string PropertyGrid_Security_CanOpenThisGraphic {
            get {
                return ResourceManager.GetString("PropertyGrid_Security_CanOpenThisGraphic", resourceCulture);
            }
        }

        /// <summary>
        /// PropertyGrid_SelectedMember and PropertyGrid_Tag_SelectedMember are distinct keys.
        /// Because of the ordering rule, this one sorts before SetTags: after Se, the letter l
        /// comes before t.
        /// </summary>
        public static string PropertyGrid_SelectedMember {
            get {
                return ResourceManager.GetString("PropertyGrid_SelectedMember", resourceCulture);
            }
        }

        public static string PropertyGrid_SetTags {
            get {
                return ResourceManager.GetString("PropertyGrid_SetTags", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_AlarmConfig_ConnectionItem {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_AlarmConfig_ConnectionItem", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_AlarmConfig_SaveType {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_AlarmConfig_SaveType", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_ButtonAlarmsSettings {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_ButtonAlarmsSettings", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_ButtonTagSettings {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_ButtonTagSettings", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_Communication {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_Communication", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_Description {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_Description", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_EngUnits {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_EngUnits", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_InitialValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_InitialValue", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_MaxValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_MaxValue", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_MinValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_MinValue", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_Name {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_Name", resourceCulture);
            }
        }

        /// <summary>
        /// The OPC segment is all capitals in both the property name and the literal. Lookup
        /// compares the literal, so its casing must stay as the resource entry spells it.
        /// </summary>
        public static string PropertyGrid_Tag_OPCAccess {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_OPCAccess", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_RetentiveValue {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_RetentiveValue", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_SelectedMember {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_SelectedMember", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_SetPoint {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_SetPoint", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_ValueOnBadQuality {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_ValueOnBadQuality", resourceCulture);
            }
        }

        public static string PropertyGrid_Tag_ViewerTagScope {
            get {
                return ResourceManager.GetString("PropertyGrid_Tag_ViewerTagScope", resourceCulture);
            }
        }

        public static string PropertyGrid_TagsSettings {
            get {
                return ResourceManager.GetString("PropertyGrid_TagsSettings", resourceCulture);
            }
        }

        public static string PropertyGrid_TagsSettings_Tooltip {
            get {
                return ResourceManager.GetString("PropertyGrid_TagsSettings_Tooltip", resourceCulture);
            }
        }

        public static string PropertyGrid_ViewTag {
            get {
                return ResourceManager.GetString("PropertyGrid_ViewTag", resourceCulture);
            }
        }

        public static string PropertyGridTemplate_False {
            get {
                return ResourceManager.GetString("PropertyGridTemplate_False", resourceCulture);
            }
        }

        /// <summary>
        /// The returned text varies with the culture. Comparing displayed text against
        /// PropertyGridTemplate_True or PropertyGridTemplate_False to recover a boolean only works
        /// if both strings were read under the same culture setting.
        /// </summary>
        public static string PropertyGridTemplate_True {
            get {
                return ResourceManager.GetString("PropertyGridTemplate_True", resourceCulture);
            }
        }

        public static string PropertyWrapper_Others {
            get {
                return ResourceManager.GetString("PropertyWrapper_Others", resourceCulture);
            }
        }

        /// <summary>
        /// This key sorts after PropertyWrapper_Others because case is ignored when ordering. Both
        /// share the prefix Prope, and at the next letter r comes before v.
        /// </summary>
        public static string PropEvent_Value {
            get {
                return ResourceManager.GetString("PropEvent_Value", resourceCulture);
            }
        }

        public static string ProtectWithPassword_DocumentDirty {
            get {
                return ResourceManager.GetString("ProtectWithPassword_DocumentDirty", resourceCulture);
            }
        }

        public static string ProtectWithPassword_Success {
            get {
                return ResourceManager.GetString("ProtectWithPassword_Success", resourceCulture);
            }
        }

        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }

        /// <summary>
        /// RateAlarm_hr, RateAlarm_min and RateAlarm_s return unit text only. The getters do no
        /// time conversion, so translating these strings changes what is displayed and nothing that
        /// is computed here.
        /// </summary>
        public static string RateAlarm_hr {
            get {
                return ResourceManager.GetString("RateAlarm_hr", resourceCulture);
            }
        }

        public static string RateAlarm_min {
            get {
                return ResourceManager.GetString("RateAlarm_min", resourceCulture);
            }
        }

        public static string RateAlarm_Rate {
            get {
                return ResourceManager.GetString("RateAlarm_Rate", resourceCulture);
            }
        }

        public static string RateAlarm_RateofChange {
            get {
                return ResourceManager.GetString("RateAlarm_RateofChange", resourceCulture);
            }
        }

        public static string RateAlarm_s {
            get {
                return ResourceManager.GetString("RateAlarm_s", resourceCulture);
            }
        }

        /// <summary>
        /// rbCancel, rbChange and rbDelete start with a lowercase rb, while later keys use RBS or
        /// Rbs. Case-sensitive matching treats these as different spellings, but the ordering
        /// ignores case, which is why rbDelete sits just before RBS_Action_Assertion: rbd sorts
        /// before rbs.
        /// </summary>
        public static string rbCancel {
            get {
                return ResourceManager.GetString("rbCancel", resourceCulture);
            }
        }

        public static string rbChange {
            get {
                return ResourceManager.GetString("rbChange", resourceCulture);
            }
        }

        public static string rbDelete {
            get {
                return ResourceManager.GetString("rbDelete", resourceCulture);
            }
        }

        public static string RBS_Action_Assertion {
            get {
                return ResourceManager.GetString("RBS_Action_Assertion", resourceCulture);
            }
        }

        public static string RBS_Action_Async {
            get {
                return ResourceManager.GetString("RBS_Action_Async", resourceCulture);
            }
        }

        public static string RBS_Action_Body {
            get {
                return ResourceManager.GetString("RBS_Action_Body", resourceCulture);
            }
        }

        public static string RBS_Action_Config {
            get {
                return ResourceManager.GetString("RBS_Action_Config", resourceCulture);
            }
        }

        public static string RBS_Action_CreateEvent {
            get {
                return ResourceManager.GetString("RBS_Action_CreateEvent", resourceCulture);
            }
        }

        public static string RBS_Action_Description {
            get {
                return ResourceManager.GetString("RBS_Action_Description", resourceCulture);
            }
        }

        /// <summary>
        /// The mixed-case Rbs_ key sits among the RBS_ keys because ordering ignores case, and
        /// Email falls between Description and Event. For the lookup itself, the literal has to
        /// keep the Rbs casing to match the resource name.
        /// </summary>
        public static string Rbs_Action_Email_Error {
            get {
                return ResourceManager.GetString("Rbs_Action_Email_Error", resourceCulture);
            }
        }

        public static string Rbs_Action_Email_Error_EmailSent {
            get {
                return ResourceManager.GetString("Rbs_Action_Email_Error_EmailSent", resourceCulture);
            }
        }

        public static string RBS_Action_Event_Group {
            get {
                return ResourceManager.GetString("RBS_Action_Event_Group", resourceCulture);
            }
        }

        public static string RBS_Action_Event_Message {
            get {
                return ResourceManager.GetString("RBS_Action_Event_Message", resourceCulture);
            }
        }

        public static string RBS_Action_Event_Priority {
            get {
                return ResourceManager.GetString("RBS_Action_Event_Priority", resourceCulture);
            }
        }

        /// <summary>
        /// Event_Priority_Error is its own key, not a suffix lookup on Event_Priority. Each is
        /// resolved separately, and a missing error text does not affect the plain priority label.
        /// </summary>
        public static string RBS_Action_Event_Priority_Error {
            get {
                return ResourceManager.GetString("RBS_Action_Event_Priority_Error", resourceCulture);
            }
        }

        public static string RBS_Action_Name {
            get {
                return ResourceManager.GetString("RBS_Action_Name", resourceCulture);
            }
        }

        /// <summary>
        /// An entry stored with empty text comes back as an empty string. That is distinct from the
        /// null returned for an absent key, so callers that treat an empty label as missing have to
        /// check for both.
        /// </summary>
        public static string RBS_Action_None {
            get {
                return ResourceManager.GetString("RBS_Action_None", resourceCulture);
            }
        }

        public static string RBS_Action_RunScript {
            get {
                return ResourceManager.GetString("RBS_Action_RunScript", resourceCulture);
            }
        }

        public static string RBS_Action_SaveAction {
            get {
                return ResourceManager.GetString("RBS_Action_SaveAction", resourceCulture);
            }
        }

        /// <summary>
        /// Script_Error keeps the mixed-case Rbs prefix, while RunScript and SaveAction around it
        /// use RBS. Ignoring case, the order SaveAction, Script_Error, SendEmail follows from Sa,
        /// Sc, Se.
        /// </summary>
        public static string Rbs_Action_Script_Error {
            get {
                return ResourceManager.GetString("Rbs_Action_Script_Error", resourceCulture);
            }
        }

        public static string RBS_Action_SendEmail {
            get {
                return ResourceManager.GetString("RBS_Action_SendEmail", resourceCulture);
            }
        }

        public static string RBS_Action_SetTagValue {
            get {
                return ResourceManager.GetString("RBS_Action_SetTagValue", resourceCulture);
            }
        }

        public static string RBS_Action_Subject {
            get {
                return ResourceManager.GetString("RBS_Action_Subject", resourceCulture);
            }
        }

        /// <summary>
        /// The Tooltip_ keys for Description, Name and Type are separate from
        /// RBS_Action_Description and RBS_Action_Name. A tooltip and the label it accompanies can
        /// therefore fall back to different cultures.
        /// </summary>
        public static string RBS_Action_Tooltip_Description {
            get {
                return ResourceManager.GetString("RBS_Action_Tooltip_Description", resourceCulture);
            }
        }

        public static string RBS_Action_Tooltip_Name {
            get {
                return ResourceManager.GetString("RBS_Action_Tooltip_Name", resourceCulture);
            }
        }

        public static string RBS_Action_Tooltip_Type {
            get {
                return ResourceManager.GetString("RBS_Action_Tooltip_Type", resourceCulture);
            }
        }

        /// <summary>
        /// This is the last entry. It follows RBS_Action_Tooltip_Type because, ignoring case,
        /// Action_ sorts before ActionE: the underscore is code 95 and a lowercase e is 101. A new
        /// key should be placed by the same comparison.
        /// </summary>
        public static string Rbs_ActionEdit_Name {
            get {
                return ResourceManager.GetString("Rbs_ActionEdit_Name", resourceCulture);
            }
        }
    }
}
