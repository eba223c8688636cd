namespace Kernel.Helpers
{
    /// <summary>
    /// Values are explicit, so reordering members keeps the stored numbers.
    /// </summary>
    public enum FolderTypeEnum
    {
        None = 0,
        AdvancedRuleSet = 1,
        DriverDevice = 2,
        BasicRuleSet = 3,
    }
}
