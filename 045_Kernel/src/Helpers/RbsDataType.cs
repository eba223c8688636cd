namespace Kernel.Helpers
{
    /// <summary>
    /// Data kinds in the rule-based system.
    /// </summary>
    public enum RbsDataType
    {
        Fact,
        Assertion,
    }
}
