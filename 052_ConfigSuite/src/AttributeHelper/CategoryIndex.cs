namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Graphics_CategoryInfo restarts at 0, so the Tag and Graphics members share values:
    /// Tag_CategoryMisc equals Graphics_CategoryInfo (0), Tag_CategoryTag equals
    /// Graphics_CategoryConfiguration (1), Tag_CategoryAlarm equals Graphics_CategoryScript (2).
    /// Comparing or switching on the numeric value cannot tell the two groups apart, and ToString
    /// on a shared value may return either name.
    /// </summary>
    public enum CategoryIndex
    {
        /// <summary>
        ///     Miscellaneous
        /// </summary>
        Tag_CategoryMisc = 0,

        /// <summary>
        ///     Tag
        /// </summary>
        Tag_CategoryTag,

        /// <summary>
        ///     Alarm
        /// </summary>
        Tag_CategoryAlarm,

        /// <summary>
        ///     Information
        /// </summary>
        Graphics_CategoryInfo = 0,

        /// <summary>
        ///     Configuration
        /// </summary>
        Graphics_CategoryConfiguration,

        /// <summary>
        ///     Script
        /// </summary>
        Graphics_CategoryScript,

        /// <summary>
        ///     Appearance
        /// </summary>
        Graphics_CategoryAppearance,

        /// <summary>
        ///     Brushes
        /// </summary>
        Graphics_CategoryBrushes,

        /// <summary>
        ///     Hotkey
        /// </summary>
        Graphics_CategoryHotKey,

        /// <summary>
        ///     Security
        /// </summary>
        Graphics_CategorySecurity,

        /// <summary>
        ///     Layout
        /// </summary>
        Graphics_CategoryLayout,

        /// <summary>
        ///     Others
        /// </summary>
        Graphics_CategoryOthers,

        /// <summary>
        ///     Documentation
        /// </summary>
        Graphics_CategoryDoc,

        // Names the editors' property objects use, joined by the category they stand in.
        Tag = Tag_CategoryTag,
        Data = Tag_CategoryTag,
        TagAlarms = Tag_CategoryAlarm,
        Alarmes = Tag_CategoryAlarm,
        Type = Tag_CategoryAlarm,
        Info = Graphics_CategoryInfo,
        Configuration = Graphics_CategoryConfiguration,
        General = Graphics_CategoryConfiguration,
        Formatting = Graphics_CategoryConfiguration,
        SelectedRow = Graphics_CategoryConfiguration,
        Adverage = Graphics_CategoryConfiguration,
        Brushes = Graphics_CategoryBrushes,
        BrushProperties = Graphics_CategoryBrushes,
        Coloring = Graphics_CategoryBrushes,
        Esign = Graphics_CategoryBrushes,
        ObjectSetup = Graphics_CategoryBrushes,

        // Ordinal names, as their numbers.
        Second = 2,
        Third = 3,
        Category_3 = 3,
        Brushes_3 = 3,
        Fourth = 4,
        _4 = 4,
        Brushes_4 = 4,
        Configuration_5 = 5,
        Configuration_6 = 6,
        Configuration_7 = 7,
        Seven = 7
    }
}
