namespace Kernel.Helpers
{
    /// <summary>
    /// None is -1, so RuleSets is 0.
    /// </summary>
    public enum RbsTypes
    {
        None = -1,
        RuleSets,
        Rules,
        Fact,
        Assertions,
    }
}
