/*
 * Exposes localized text as read-only static properties of StringTable, one property per resource
 * key. The keys fall into groups by prefix, such as DisplayName_, dlg_, Dockable, Document,
 * DotNet, DotNumerics_ and Driver_. Every getter follows the same path: it passes a fixed key and
 * the shared resourceCulture field to ResourceManager.GetString and returns the result unchanged.
 * The only state involved is those two static members, which this partial declaration reads but
 * never assigns. Because of that, the getters need no particular order of calls among themselves.
 */
namespace ConfigSuite.Internationalization
{
    public partial class StringTable
    {
        /// <summary>
        /// Each getter below fetches its text anew on every read by passing its key and the culture
        /// field resourceCulture to ResourceManager.GetString. Nothing is cached here, so a change to
        /// that culture field shows up on the next read. If the key is not in any resource set
        /// searched for that culture, GetString returns null rather than throwing, so callers can
        /// get null.
        /// </summary>
        public static string DisplayName_Priority
        {
            get { return ResourceManager.GetString("DisplayName_Priority", resourceCulture); }
        }

        /// <summary>
        /// The key is a string literal rather than nameof(DisplayName_Rbs_DatabasePrefix). Renaming
        /// the property therefore leaves the lookup unchanged, while editing the literal changes
        /// which entry is read. If the new literal has no entry in any searched set, the getter
        /// starts returning null.
        /// </summary>
        public static string DisplayName_Rbs_DatabasePrefix
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_DatabasePrefix", resourceCulture); }
        }

        /// <summary>
        /// DisplayName_Rbs_Priority and DisplayName_Priority read two distinct entries. GetString
        /// matches the whole key, so editing the text of one entry never changes the other. A
        /// culture may also translate one and leave the other to fall back to the neutral text.
        /// </summary>
        public static string DisplayName_Rbs_Priority
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_Priority", resourceCulture); }
        }

        /// <summary>
        /// The resourceCulture field is shared by every getter, so changing it switches all of them
        /// together. A screen that read DisplayName_Rbs_Trigger before the switch and
        /// DisplayName_Trigger after it shows text from two cultures side by side until it reads
        /// both again.
        /// </summary>
        public static string DisplayName_Rbs_Trigger
        {
            get { return ResourceManager.GetString("DisplayName_Rbs_Trigger", resourceCulture); }
        }

        public static string DisplayName_RecipeDocument
        {
            get { return ResourceManager.GetString("DisplayName_RecipeDocument", resourceCulture); }
        }

        /// <summary>
        /// When resourceCulture is null, GetString uses CultureInfo.CurrentUICulture of the calling
        /// thread at the moment of the call. Two threads with different UI cultures can therefore
        /// get different text from this same getter.
        /// </summary>
        public static string DisplayName_RefreshTime
        {
            get { return ResourceManager.GetString("DisplayName_RefreshTime", resourceCulture); }
        }

        public static string DisplayName_Relative
        {
            get { return ResourceManager.GetString("DisplayName_Relative", resourceCulture); }
        }

        /// <summary>
        /// Lookup uses the exact key, not a prefix. Reading DisplayName_Relative returns only the
        /// entry named DisplayName_Relative and never the entry for DisplayName_RelativeTo, even
        /// when the shorter key is absent and the getter returns null.
        /// </summary>
        public static string DisplayName_RelativeTo
        {
            get { return ResourceManager.GetString("DisplayName_RelativeTo", resourceCulture); }
        }

        public static string DisplayName_ReportDocument
        {
            get { return ResourceManager.GetString("DisplayName_ReportDocument", resourceCulture); }
        }

        /// <summary>
        /// Worked fallback: with resourceCulture set to fr-CA, GetString looks for
        /// DisplayName_ResizeMode in the fr-CA set, then the fr set, then the neutral set, and
        /// returns the first match. A French entry therefore serves fr-CA readers when no fr-CA
        /// entry exists.
        /// </summary>
        public static string DisplayName_ResizeMode
        {
            get { return ResourceManager.GetString("DisplayName_ResizeMode", resourceCulture); }
        }

        public static string DisplayName_Retentive
        {
            get { return ResourceManager.GetString("DisplayName_Retentive", resourceCulture); }
        }

        /// <summary>
        /// An entry that exists but holds an empty string comes back as an empty string, not null.
        /// A caller that checks only for null will show blank text instead of detecting that the
        /// translation is empty.
        /// </summary>
        public static string DisplayName_RetentiveParam
        {
            get { return ResourceManager.GetString("DisplayName_RetentiveParam", resourceCulture); }
        }

        public static string DisplayName_RetentiveValue
        {
            get { return ResourceManager.GetString("DisplayName_RetentiveValue", resourceCulture); }
        }

        /// <summary>
        /// GetString returns only string entries. If the entry under this key holds a non-string
        /// object, the call throws InvalidOperationException instead of returning a value, and the
        /// exception passes straight out of this getter.
        /// </summary>
        public static string DisplayName_ReturnedUnackBrush
        {
            get { return ResourceManager.GetString("DisplayName_ReturnedUnackBrush", resourceCulture); }
        }

        public static string DisplayName_Right
        {
            get { return ResourceManager.GetString("DisplayName_Right", resourceCulture); }
        }

        /// <summary>
        /// The second segment of this key starts with a lowercase letter. Unless
        /// ResourceManager.IgnoreCase is set to true, keys compare case-sensitively, so the entry
        /// must be named DisplayName_rowColor exactly. An entry named DisplayName_RowColor would
        /// not be found, and this getter would return null.
        /// </summary>
        public static string DisplayName_rowColor
        {
            get { return ResourceManager.GetString("DisplayName_rowColor", resourceCulture); }
        }

        public static string DisplayName_RowHeaderBgd
        {
            get { return ResourceManager.GetString("DisplayName_RowHeaderBgd", resourceCulture); }
        }

        public static string DisplayName_RowHeaderFgd
        {
            get { return ResourceManager.GetString("DisplayName_RowHeaderFgd", resourceCulture); }
        }

        /// <summary>
        /// The first read of any getter under a culture not yet used makes ResourceManager locate
        /// and load that culture's resource set, which can include probing for a satellite
        /// assembly. Later reads under that culture reuse the set already loaded, so the first read
        /// costs more than the ones after it.
        /// </summary>
        public static string DisplayName_RowHeight
        {
            get { return ResourceManager.GetString("DisplayName_RowHeight", resourceCulture); }
        }

        public static string DisplayName_RowIndex
        {
            get { return ResourceManager.GetString("DisplayName_RowIndex", resourceCulture); }
        }

        /// <summary>
        /// If no resource set can be found for either the requested culture or the neutral culture,
        /// GetString throws MissingManifestResourceException instead of returning null. A missing
        /// resource file therefore shows up as an exception on the first getter read, not as blank
        /// text.
        /// </summary>
        public static string DisplayName_RuleBasedSystem
        {
            get { return ResourceManager.GetString("DisplayName_RuleBasedSystem", resourceCulture); }
        }

        public static string DisplayName_RunOnTagChangedScriptOnBeggining
        {
            get { return ResourceManager.GetString("DisplayName_RunOnTagChangedScriptOnBeggining", resourceCulture); }
        }

        /// <summary>
        /// Reading a getter twice can give two different strings if resourceCulture or the thread's
        /// UI culture changes in between. A caller that needs one stable value across several uses
        /// should read it once into a local.
        /// </summary>
        public static string DisplayName_SaveType
        {
            get { return ResourceManager.GetString("DisplayName_SaveType", resourceCulture); }
        }

        public static string DisplayName_ScreenTags
        {
            get { return ResourceManager.GetString("DisplayName_ScreenTags", resourceCulture); }
        }

        public static string DisplayName_SDocument
        {
            get { return ResourceManager.GetString("DisplayName_SDocument", resourceCulture); }
        }

        /// <summary>
        /// The getters take no parameter, so a caller cannot choose a culture per read. To get this
        /// text in another culture without touching the shared field, code inside StringTable can
        /// call ResourceManager.GetString with the key DisplayName_SelectAll and an explicit
        /// CultureInfo.
        /// </summary>
        public static string DisplayName_SelectAll
        {
            get { return ResourceManager.GetString("DisplayName_SelectAll", resourceCulture); }
        }

        public static string DisplayName_SelectedBrush
        {
            get { return ResourceManager.GetString("DisplayName_SelectedBrush", resourceCulture); }
        }

        public static string DisplayName_SelectedGridIndex
        {
            get { return ResourceManager.GetString("DisplayName_SelectedGridIndex", resourceCulture); }
        }

        /// <summary>
        /// DisplayName_SelectedIndex, DisplayName_SelectedItem and DisplayName_SelectedValue differ
        /// only in their last word. When copying a getter to add a new one, change both the
        /// property name and the literal. A copy that keeps the old literal returns the old entry's
        /// text under the new name.
        /// </summary>
        public static string DisplayName_SelectedIndex
        {
            get { return ResourceManager.GetString("DisplayName_SelectedIndex", resourceCulture); }
        }

        public static string DisplayName_SelectedItem
        {
            get { return ResourceManager.GetString("DisplayName_SelectedItem", resourceCulture); }
        }

        public static string DisplayName_SelectedLine
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLine", resourceCulture); }
        }

        public static string DisplayName_SelectedLineColor
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLineColor", resourceCulture); }
        }

        public static string DisplayName_SelectedLineStyle
        {
            get { return ResourceManager.GetString("DisplayName_SelectedLineStyle", resourceCulture); }
        }

        public static string DisplayName_SelectedMember
        {
            get { return ResourceManager.GetString("DisplayName_SelectedMember", resourceCulture); }
        }

        /// <summary>
        /// Here the lowercase letter sits in the middle of the key, after Selected. Under the
        /// default case-sensitive comparison the resource entry must use the same casing.
        /// DisplayName_SelectedrowColor is also a separate key from DisplayName_SelectedLineColor.
        /// </summary>
        public static string DisplayName_SelectedrowColor
        {
            get { return ResourceManager.GetString("DisplayName_SelectedrowColor", resourceCulture); }
        }

        public static string DisplayName_SelectedTabHeaderBackground
        {
            get { return ResourceManager.GetString("DisplayName_SelectedTabHeaderBackground", resourceCulture); }
        }

        public static string DisplayName_SelectedText
        {
            get { return ResourceManager.GetString("DisplayName_SelectedText", resourceCulture); }
        }

        public static string DisplayName_SelectedValue
        {
            get { return ResourceManager.GetString("DisplayName_SelectedValue", resourceCulture); }
        }

        /// <summary>
        /// The getters run in alphabetical order of their keys, ignoring case and sorting
        /// underscore before letters. For example, DisplayName_SelectedValue comes before
        /// DisplayName_SelectionBorder, which comes before DisplayName_SelectionChanged. The order
        /// has no effect on behavior, but keeping it makes a key's getter quick to find.
        /// </summary>
        public static string DisplayName_SelectionBorder
        {
            get { return ResourceManager.GetString("DisplayName_SelectionBorder", resourceCulture); }
        }

        public static string DisplayName_SelectionChanged
        {
            get { return ResourceManager.GetString("DisplayName_SelectionChanged", resourceCulture); }
        }

        public static string DisplayName_SelfClose
        {
            get { return ResourceManager.GetString("DisplayName_SelfClose", resourceCulture); }
        }

        public static string DisplayName_Service
        {
            get { return ResourceManager.GetString("DisplayName_Service", resourceCulture); }
        }

        public static string DisplayName_SetPoint
        {
            get { return ResourceManager.GetString("DisplayName_SetPoint", resourceCulture); }
        }

        public static string DisplayName_SetTags
        {
            get { return ResourceManager.GetString("DisplayName_SetTags", resourceCulture); }
        }

        public static string DisplayName_ShowGridLines
        {
            get { return ResourceManager.GetString("DisplayName_ShowGridLines", resourceCulture); }
        }

        public static string DisplayName_ShowHeader
        {
            get { return ResourceManager.GetString("DisplayName_ShowHeader", resourceCulture); }
        }

        public static string DisplayName_ShowHeaderButtons
        {
            get { return ResourceManager.GetString("DisplayName_ShowHeaderButtons", resourceCulture); }
        }

        public static string DisplayName_ShowInTaskBar
        {
            get { return ResourceManager.GetString("DisplayName_ShowInTaskBar", resourceCulture); }
        }

        public static string DisplayName_Simulation
        {
            get { return ResourceManager.GetString("DisplayName_Simulation", resourceCulture); }
        }

        public static string DisplayName_SingleWindow
        {
            get { return ResourceManager.GetString("DisplayName_SingleWindow", resourceCulture); }
        }

        public static string DisplayName_Size
        {
            get { return ResourceManager.GetString("DisplayName_Size", resourceCulture); }
        }

        public static string DisplayName_SizeValue
        {
            get { return ResourceManager.GetString("DisplayName_SizeValue", resourceCulture); }
        }

        public static string DisplayName_SmartConfig
        {
            get { return ResourceManager.GetString("DisplayName_SmartConfig", resourceCulture); }
        }

        public static string DisplayName_SmartMessageConfig
        {
            get { return ResourceManager.GetString("DisplayName_SmartMessageConfig", resourceCulture); }
        }

        public static string DisplayName_SpaceBetweenCells
        {
            get { return ResourceManager.GetString("DisplayName_SpaceBetweenCells", resourceCulture); }
        }

        public static string DisplayName_Spacing
        {
            get { return ResourceManager.GetString("DisplayName_Spacing", resourceCulture); }
        }

        public static string DisplayName_SrcFile
        {
            get { return ResourceManager.GetString("DisplayName_SrcFile", resourceCulture); }
        }

        public static string DisplayName_SreenTagsPicker
        {
            get { return ResourceManager.GetString("DisplayName_SreenTagsPicker", resourceCulture); }
        }

        public static string DisplayName_StartDate
        {
            get { return ResourceManager.GetString("DisplayName_StartDate", resourceCulture); }
        }

        public static string DisplayName_StartMaximized
        {
            get { return ResourceManager.GetString("DisplayName_StartMaximized", resourceCulture); }
        }

        /// <summary>
        /// Nothing here checks the result before returning it, so a null from a missing key reaches
        /// the caller as it is. String concatenation treats that null as empty, but calling a
        /// member on it, such as Length or ToUpper, throws NullReferenceException.
        /// </summary>
        public static string DisplayName_StepFrequency
        {
            get { return ResourceManager.GetString("DisplayName_StepFrequency", resourceCulture); }
        }

        public static string DisplayName_Stretch
        {
            get { return ResourceManager.GetString("DisplayName_Stretch", resourceCulture); }
        }

        public static string DisplayName_SymbolConfig
        {
            get { return ResourceManager.GetString("DisplayName_SymbolConfig", resourceCulture); }
        }

        public static string DisplayName_SymbolLibraryDocument
        {
            get { return ResourceManager.GetString("DisplayName_SymbolLibraryDocument", resourceCulture); }
        }

        public static string DisplayName_TabConfig
        {
            get { return ResourceManager.GetString("DisplayName_TabConfig", resourceCulture); }
        }

        public static string DisplayName_TableAlignment
        {
            get { return ResourceManager.GetString("DisplayName_TableAlignment", resourceCulture); }
        }

        /// <summary>
        /// The key here is just DisplayName_Tag. DisplayName_TagConfig, DisplayName_TagName and
        /// DisplayName_TagsGroupDocument are independent entries, so adding or removing any of them
        /// in a resource file does not change this getter's result.
        /// </summary>
        public static string DisplayName_Tag
        {
            get { return ResourceManager.GetString("DisplayName_Tag", resourceCulture); }
        }

        public static string DisplayName_TagConfig
        {
            get { return ResourceManager.GetString("DisplayName_TagConfig", resourceCulture); }
        }

        public static string DisplayName_TagName
        {
            get { return ResourceManager.GetString("DisplayName_TagName", resourceCulture); }
        }

        public static string DisplayName_TagsGroupDocument
        {
            get { return ResourceManager.GetString("DisplayName_TagsGroupDocument", resourceCulture); }
        }

        public static string DisplayName_TDocument
        {
            get { return ResourceManager.GetString("DisplayName_TDocument", resourceCulture); }
        }

        public static string DisplayName_TemplateScript
        {
            get { return ResourceManager.GetString("DisplayName_TemplateScript", resourceCulture); }
        }

        public static string DisplayName_Text
        {
            get { return ResourceManager.GetString("DisplayName_Text", resourceCulture); }
        }

        public static string DisplayName_TextAlign
        {
            get { return ResourceManager.GetString("DisplayName_TextAlign", resourceCulture); }
        }

        public static string DisplayName_TextWrapping
        {
            get { return ResourceManager.GetString("DisplayName_TextWrapping", resourceCulture); }
        }

        public static string DisplayName_Thickness
        {
            get { return ResourceManager.GetString("DisplayName_Thickness", resourceCulture); }
        }

        public static string DisplayName_THorizontalScroll
        {
            get { return ResourceManager.GetString("DisplayName_THorizontalScroll", resourceCulture); }
        }

        public static string DisplayName_Time
        {
            get { return ResourceManager.GetString("DisplayName_Time", resourceCulture); }
        }

        public static string DisplayName_TimePicker
        {
            get { return ResourceManager.GetString("DisplayName_TimePicker", resourceCulture); }
        }

        public static string DisplayName_TimeToLevelUp
        {
            get { return ResourceManager.GetString("DisplayName_TimeToLevelUp", resourceCulture); }
        }

        public static string DisplayName_Title
        {
            get { return ResourceManager.GetString("DisplayName_Title", resourceCulture); }
        }

        /// <summary>
        /// The text comes back exactly as stored, with no string.Format applied here. If the entry
        /// contains composite-format placeholders such as {0}, the caller must fill them, and
        /// passing too few arguments there throws FormatException.
        /// </summary>
        public static string DisplayName_TitleFormat
        {
            get { return ResourceManager.GetString("DisplayName_TitleFormat", resourceCulture); }
        }

        public static string DisplayName_TitleHorizontalAlignment
        {
            get { return ResourceManager.GetString("DisplayName_TitleHorizontalAlignment", resourceCulture); }
        }

        public static string DisplayName_ToggleButton
        {
            get { return ResourceManager.GetString("DisplayName_ToggleButton", resourceCulture); }
        }

        public static string DisplayName_ToogleTag
        {
            get { return ResourceManager.GetString("DisplayName_ToogleTag", resourceCulture); }
        }

        public static string DisplayName_ToolbarBrush
        {
            get { return ResourceManager.GetString("DisplayName_ToolbarBrush", resourceCulture); }
        }

        public static string DisplayName_Tooltip
        {
            get { return ResourceManager.GetString("DisplayName_Tooltip", resourceCulture); }
        }

        public static string DisplayName_Top
        {
            get { return ResourceManager.GetString("DisplayName_Top", resourceCulture); }
        }

        public static string DisplayName_TrendDefinitions
        {
            get { return ResourceManager.GetString("DisplayName_TrendDefinitions", resourceCulture); }
        }

        public static string DisplayName_TrendShownSettings
        {
            get { return ResourceManager.GetString("DisplayName_TrendShownSettings", resourceCulture); }
        }

        public static string DisplayName_Trigger
        {
            get { return ResourceManager.GetString("DisplayName_Trigger", resourceCulture); }
        }

        /// <summary>
        /// The text for DisplayName_True comes from the resource entry for the active culture and
        /// is not tied to bool.TrueString. It can therefore differ from the string that Boolean
        /// formatting or parsing uses.
        /// </summary>
        public static string DisplayName_True
        {
            get { return ResourceManager.GetString("DisplayName_True", resourceCulture); }
        }

        public static string DisplayName_TunDocument
        {
            get { return ResourceManager.GetString("DisplayName_TunDocument", resourceCulture); }
        }

        public static string DisplayName_TVerticalScroll
        {
            get { return ResourceManager.GetString("DisplayName_TVerticalScroll", resourceCulture); }
        }

        public static string DisplayName_Type
        {
            get { return ResourceManager.GetString("DisplayName_Type", resourceCulture); }
        }

        public static string DisplayName_TypeFilter
        {
            get { return ResourceManager.GetString("DisplayName_TypeFilter", resourceCulture); }
        }

        public static string DisplayName_Url
        {
            get { return ResourceManager.GetString("DisplayName_Url", resourceCulture); }
        }

        public static string DisplayName_UserObject
        {
            get { return ResourceManager.GetString("DisplayName_UserObject", resourceCulture); }
        }

        public static string DisplayName_Value
        {
            get { return ResourceManager.GetString("DisplayName_Value", resourceCulture); }
        }

        public static string DisplayName_ValueIfSelected
        {
            get { return ResourceManager.GetString("DisplayName_ValueIfSelected", resourceCulture); }
        }

        public static string DisplayName_ValueLimits
        {
            get { return ResourceManager.GetString("DisplayName_ValueLimits", resourceCulture); }
        }

        public static string DisplayName_ValueOnBadQuality
        {
            get { return ResourceManager.GetString("DisplayName_ValueOnBadQuality", resourceCulture); }
        }

        public static string DisplayName_Variables
        {
            get { return ResourceManager.GetString("DisplayName_Variables", resourceCulture); }
        }

        public static string DisplayName_Variance
        {
            get { return ResourceManager.GetString("DisplayName_Variance", resourceCulture); }
        }

        public static string DisplayName_VerticalAlignment
        {
            get { return ResourceManager.GetString("DisplayName_VerticalAlignment", resourceCulture); }
        }

        public static string DisplayName_ViewTag
        {
            get { return ResourceManager.GetString("DisplayName_ViewTag", resourceCulture); }
        }

        public static string DisplayName_VXLDocument
        {
            get { return ResourceManager.GetString("DisplayName_VXLDocument", resourceCulture); }
        }

        public static string DisplayName_WatchDog
        {
            get { return ResourceManager.GetString("DisplayName_WatchDog", resourceCulture); }
        }

        public static string DisplayName_Width
        {
            get { return ResourceManager.GetString("DisplayName_Width", resourceCulture); }
        }

        public static string DisplayName_Window
        {
            get { return ResourceManager.GetString("DisplayName_Window", resourceCulture); }
        }

        public static string DisplayName_WindowLocation
        {
            get { return ResourceManager.GetString("DisplayName_WindowLocation", resourceCulture); }
        }

        public static string DisplayName_WindowLocationSetting
        {
            get { return ResourceManager.GetString("DisplayName_WindowLocationSetting", resourceCulture); }
        }

        public static string DisplayName_WindowSize
        {
            get { return ResourceManager.GetString("DisplayName_WindowSize", resourceCulture); }
        }

        public static string DisplayName_WindowStyle
        {
            get { return ResourceManager.GetString("DisplayName_WindowStyle", resourceCulture); }
        }

        public static string DisplayName_WindowType
        {
            get { return ResourceManager.GetString("DisplayName_WindowType", resourceCulture); }
        }

        /// <summary>
        /// DisplayName_X1, DisplayName_X2, DisplayName_Y1 and DisplayName_Y2 are four separate
        /// entries. Each one must exist in the neutral set for every culture to get text, because a
        /// culture that lacks one falls back only through its parent cultures to the neutral set.
        /// </summary>
        public static string DisplayName_X1
        {
            get { return ResourceManager.GetString("DisplayName_X1", resourceCulture); }
        }

        public static string DisplayName_X2
        {
            get { return ResourceManager.GetString("DisplayName_X2", resourceCulture); }
        }

        public static string DisplayName_Y1
        {
            get { return ResourceManager.GetString("DisplayName_Y1", resourceCulture); }
        }

        public static string DisplayName_Y2
        {
            get { return ResourceManager.GetString("DisplayName_Y2", resourceCulture); }
        }

        public static string DisplayName_ZIndex
        {
            get { return ResourceManager.GetString("DisplayName_ZIndex", resourceCulture); }
        }

        /// <summary>
        /// Both the property and its key begin with DisplayNome_, not DisplayName_, and the literal
        /// must stay identical to the resource entry's name. Code or tooling that collects keys by
        /// the DisplayName_ prefix will not find this one.
        /// </summary>
        public static string DisplayNome_SelectedArrayIndex
        {
            get { return ResourceManager.GetString("DisplayNome_SelectedArrayIndex", resourceCulture); }
        }

        public static string DisplayTag_Angle
        {
            get { return ResourceManager.GetString("DisplayTag_Angle", resourceCulture); }
        }

        /// <summary>
        /// This getter throws nothing of its own and does no arithmetic. It returns only the text
        /// stored under the key DivideByZero, or null when that key is absent.
        /// </summary>
        public static string DivideByZero
        {
            get { return ResourceManager.GetString("DivideByZero", resourceCulture); }
        }

        public static string DivRem_InvalidValues
        {
            get { return ResourceManager.GetString("DivRem_InvalidValues", resourceCulture); }
        }

        /// <summary>
        /// The dlg_ keys and dlgAboutTitle start with a lowercase letter, and each literal keeps
        /// that casing. Property names here follow their keys rather than PascalCase, so each C#
        /// name and its key stay the same string.
        /// </summary>
        public static string dlg_SelectBrush_Colors
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Colors", resourceCulture); }
        }

        public static string dlg_SelectBrush_Custom
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Custom", resourceCulture); }
        }

        public static string dlg_SelectBrush_Title
        {
            get { return ResourceManager.GetString("dlg_SelectBrush_Title", resourceCulture); }
        }

        public static string dlgAboutTitle
        {
            get { return ResourceManager.GetString("dlgAboutTitle", resourceCulture); }
        }

        public static string Do_Exception
        {
            get { return ResourceManager.GetString("Do_Exception", resourceCulture); }
        }

        public static string DockableContentCommands_DockableFloatingWindow
        {
            get { return ResourceManager.GetString("DockableContentCommands_DockableFloatingWindow", resourceCulture); }
        }

        public static string DockableContentCommands_FloatingWindow
        {
            get { return ResourceManager.GetString("DockableContentCommands_FloatingWindow", resourceCulture); }
        }

        public static string DockableContentCommands_ShowAsDocument
        {
            get { return ResourceManager.GetString("DockableContentCommands_ShowAsDocument", resourceCulture); }
        }

        public static string DockableContentCommands_ToggleAutoHide
        {
            get { return ResourceManager.GetString("DockableContentCommands_ToggleAutoHide", resourceCulture); }
        }

        public static string DockablePane_ShowOptionsMenu
        {
            get { return ResourceManager.GetString("DockablePane_ShowOptionsMenu", resourceCulture); }
        }

        public static string DockablePaneCommands_Close
        {
            get { return ResourceManager.GetString("DockablePaneCommands_Close", resourceCulture); }
        }

        public static string DockablePaneCommands_Hide
        {
            get { return ResourceManager.GetString("DockablePaneCommands_Hide", resourceCulture); }
        }

        public static string DockablePaneCommands_ToggleAutoHide
        {
            get { return ResourceManager.GetString("DockablePaneCommands_ToggleAutoHide", resourceCulture); }
        }

        public static string DockableTitleBuildDock
        {
            get { return ResourceManager.GetString("DockableTitleBuildDock", resourceCulture); }
        }

        public static string DockableTitleFind
        {
            get { return ResourceManager.GetString("DockableTitleFind", resourceCulture); }
        }

        public static string DockableTitleFindDock
        {
            get { return ResourceManager.GetString("DockableTitleFindDock", resourceCulture); }
        }

        public static string DockableTitleLog
        {
            get { return ResourceManager.GetString("DockableTitleLog", resourceCulture); }
        }

        public static string DockableTitleLogDock
        {
            get { return ResourceManager.GetString("DockableTitleLogDock", resourceCulture); }
        }

        public static string DockableTitleOutput
        {
            get { return ResourceManager.GetString("DockableTitleOutput", resourceCulture); }
        }

        /// <summary>
        /// Each DockableTitle key has a matching key ending in Dock, for example
        /// DockableTitleOutput and DockableTitleOutputDock. The getters read these pairs
        /// independently, and nothing here derives one text from the other.
        /// </summary>
        public static string DockableTitleOutputDock
        {
            get { return ResourceManager.GetString("DockableTitleOutputDock", resourceCulture); }
        }

        public static string DockButtonSaveToFile
        {
            get { return ResourceManager.GetString("DockButtonSaveToFile", resourceCulture); }
        }

        public static string DockCheckBoxPause
        {
            get { return ResourceManager.GetString("DockCheckBoxPause", resourceCulture); }
        }

        public static string DockPaused
        {
            get { return ResourceManager.GetString("DockPaused", resourceCulture); }
        }

        public static string DocNotExist
        {
            get { return ResourceManager.GetString("DocNotExist", resourceCulture); }
        }

        public static string Document_InvalidName
        {
            get { return ResourceManager.GetString("Document_InvalidName", resourceCulture); }
        }

        public static string Document_SaveSameName
        {
            get { return ResourceManager.GetString("Document_SaveSameName", resourceCulture); }
        }

        public static string DocumentContentCommands_FloatingDocument
        {
            get { return ResourceManager.GetString("DocumentContentCommands_FloatingDocument", resourceCulture); }
        }

        public static string DocumentContentCommands_TabbedDocument
        {
            get { return ResourceManager.GetString("DocumentContentCommands_TabbedDocument", resourceCulture); }
        }

        public static string DocumentName_Name
        {
            get { return ResourceManager.GetString("DocumentName_Name", resourceCulture); }
        }

        public static string DocumentName_NameField
        {
            get { return ResourceManager.GetString("DocumentName_NameField", resourceCulture); }
        }

        public static string DocumentName_Title
        {
            get { return ResourceManager.GetString("DocumentName_Title", resourceCulture); }
        }

        public static string DocumentPaneCommands_CloseAll
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseAll", resourceCulture); }
        }

        public static string DocumentPaneCommands_CloseAllButThis
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseAllButThis", resourceCulture); }
        }

        public static string DocumentPaneCommands_CloseThis
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_CloseThis", resourceCulture); }
        }

        public static string DocumentPaneCommands_NewHorizontalTabGroup
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_NewHorizontalTabGroup", resourceCulture); }
        }

        public static string DocumentPaneCommands_NewVerticalTabGroup
        {
            get { return ResourceManager.GetString("DocumentPaneCommands_NewVerticalTabGroup", resourceCulture); }
        }

        public static string Documents_CloseTab
        {
            get { return ResourceManager.GetString("Documents_CloseTab", resourceCulture); }
        }

        /// <summary>
        /// Underscores are ordinary key characters. DotNet_MethodsDescription and DotNetMethods are
        /// unrelated entries, and so are DotNet_PropertiesDescription and DotNetPropertiesTab, even
        /// though their names overlap.
        /// </summary>
        public static string DotNet_MethodsDescription
        {
            get { return ResourceManager.GetString("DotNet_MethodsDescription", resourceCulture); }
        }

        public static string DotNet_PropertiesDescription
        {
            get { return ResourceManager.GetString("DotNet_PropertiesDescription", resourceCulture); }
        }

        public static string DotNetBrowser
        {
            get { return ResourceManager.GetString("DotNetBrowser", resourceCulture); }
        }

        public static string DotNetEvent
        {
            get { return ResourceManager.GetString("DotNetEvent", resourceCulture); }
        }

        public static string DotNetEventScript
        {
            get { return ResourceManager.GetString("DotNetEventScript", resourceCulture); }
        }

        public static string DotNetEventsTab
        {
            get { return ResourceManager.GetString("DotNetEventsTab", resourceCulture); }
        }

        public static string DotNetGeneralTab
        {
            get { return ResourceManager.GetString("DotNetGeneralTab", resourceCulture); }
        }

        public static string DotNetMethods
        {
            get { return ResourceManager.GetString("DotNetMethods", resourceCulture); }
        }

        public static string DotNetMethodsTab
        {
            get { return ResourceManager.GetString("DotNetMethodsTab", resourceCulture); }
        }

        public static string DotNetPropertiesTab
        {
            get { return ResourceManager.GetString("DotNetPropertiesTab", resourceCulture); }
        }

        public static string DotNetProperty
        {
            get { return ResourceManager.GetString("DotNetProperty", resourceCulture); }
        }

        public static string DotNetReturn
        {
            get { return ResourceManager.GetString("DotNetReturn", resourceCulture); }
        }

        public static string DotNetSelected
        {
            get { return ResourceManager.GetString("DotNetSelected", resourceCulture); }
        }

        public static string DotNetTag
        {
            get { return ResourceManager.GetString("DotNetTag", resourceCulture); }
        }

        public static string DotNetTrigger
        {
            get { return ResourceManager.GetString("DotNetTrigger", resourceCulture); }
        }

        public static string DotNumerics_Description
        {
            get { return ResourceManager.GetString("DotNumerics_Description", resourceCulture); }
        }

        /// <summary>
        /// DotNumerics_DifferentSizes, DotNumerics_OneDimension and DotNumerics_TwoDimensions are
        /// plain text lookups. These getters neither inspect arrays nor check sizes, and they
        /// return null rather than a default message when an entry is missing.
        /// </summary>
        public static string DotNumerics_DifferentSizes
        {
            get { return ResourceManager.GetString("DotNumerics_DifferentSizes", resourceCulture); }
        }

        public static string DotNumerics_DoestExist
        {
            get { return ResourceManager.GetString("DotNumerics_DoestExist", resourceCulture); }
        }

        public static string DotNumerics_NotNumeric
        {
            get { return ResourceManager.GetString("DotNumerics_NotNumeric", resourceCulture); }
        }

        public static string DotNumerics_OneDimension
        {
            get { return ResourceManager.GetString("DotNumerics_OneDimension", resourceCulture); }
        }

        public static string DotNumerics_Tooltip
        {
            get { return ResourceManager.GetString("DotNumerics_Tooltip", resourceCulture); }
        }

        public static string DotNumerics_TwoDimensions
        {
            get { return ResourceManager.GetString("DotNumerics_TwoDimensions", resourceCulture); }
        }

        public static string DotNumerics_UseDll
        {
            get { return ResourceManager.GetString("DotNumerics_UseDll", resourceCulture); }
        }

        /// <summary>
        /// This getter supplies message text only and does not validate any double. Its result is
        /// whatever the entry for the active culture holds, or null when the key is absent.
        /// </summary>
        public static string DoubleValidationRules_InvalidDouble
        {
            get { return ResourceManager.GetString("DoubleValidationRules_InvalidDouble", resourceCulture); }
        }

        /// <summary>
        /// The Driver_ keys use the same shared culture as every other getter. If one is read on a
        /// worker thread while resourceCulture is null, the text follows that worker's
        /// CurrentUICulture, which need not match the UI thread's.
        /// </summary>
        public static string Driver_AB_Error_Connection
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Connection", resourceCulture); }
        }

        public static string Driver_AB_Error_Read
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Read", resourceCulture); }
        }

        public static string Driver_AB_Error_Read_NotInitiliazed
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Read_NotInitiliazed", resourceCulture); }
        }

        public static string Driver_AB_Error_Write
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Write", resourceCulture); }
        }

        public static string Driver_AB_Error_Write_NotInitiliazed
        {
            get { return ResourceManager.GetString("Driver_AB_Error_Write_NotInitiliazed", resourceCulture); }
        }

        public static string Driver_AB_Invalid_Address
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address", resourceCulture); }
        }

        public static string Driver_AB_Invalid_Address_Read
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address_Read", resourceCulture); }
        }

        public static string Driver_AB_Invalid_Address_Write
        {
            get { return ResourceManager.GetString("Driver_AB_Invalid_Address_Write", resourceCulture); }
        }

        public static string Driver_ABLegacy_Driver
        {
            get { return ResourceManager.GetString("Driver_ABLegacy_Driver", resourceCulture); }
        }

        /// <summary>
        /// Driver_BacNet_Id writes BacNet with a capital N, while Driver_Bacnet_Instance and the
        /// Driver_Bacnet_Label_ keys use Bacnet. Under case-sensitive lookup, code that builds
        /// these keys by joining a shared prefix to a suffix would find only the ones whose casing
        /// matches that prefix.
        /// </summary>
        public static string Driver_BacNet_Id
        {
            get { return ResourceManager.GetString("Driver_BacNet_Id", resourceCulture); }
        }

        public static string Driver_Bacnet_Instance
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Instance", resourceCulture); }
        }

        public static string Driver_Bacnet_Label_Instance
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Instance", resourceCulture); }
        }

        public static string Driver_Bacnet_Label_Object
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Object", resourceCulture); }
        }

        /// <summary>
        /// This getter, like every one above it, is static and read-only with no setter. Changing
        /// its text means editing the Driver_Bacnet_Label_Property entry in the relevant culture's
        /// resource set, not this code.
        /// </summary>
        public static string Driver_Bacnet_Label_Property
        {
            get { return ResourceManager.GetString("Driver_Bacnet_Label_Property", resourceCulture); }
        }
    }
}
