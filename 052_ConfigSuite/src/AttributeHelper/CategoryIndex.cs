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
        Graphics_CategoryDoc
    }
}
