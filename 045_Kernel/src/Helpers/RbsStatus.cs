namespace Kernel.Helpers
{
    /// <summary>
    /// Status shown for a rule-based system node.
    /// </summary>
    public enum RbsStatus
    {
        RuleSets,
        Fact,
        RuleNotConfigured,
        RuleError,
        RuleIncomplete,
        RuleComplete,
        RuleDisabled,
        Assertion,
        Flowchart,
        FlowchartDisabled,
    }
}
