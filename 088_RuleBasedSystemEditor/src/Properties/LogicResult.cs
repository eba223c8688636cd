using Kernel.Helpers;

namespace RuleBasedSystemEditor.Properties
{
    /// <summary>
    /// Result of checking a rules document, stored as its RuleStatus and shown as its status
    /// (the numbers are those of Kernel.Helpers.RbsStatus): TRUE is a rule in error (it wins over
    /// every other rule), FALSE an incomplete rule, DEFAULT a complete one.
    /// </summary>
    public enum LogicResult
    {
        WAITING = RbsStatus.RuleNotConfigured,
        TRUE = RbsStatus.RuleError,
        FALSE = RbsStatus.RuleIncomplete,
        DEFAULT = RbsStatus.RuleComplete,
        INDETERMINATE = RbsStatus.RuleDisabled,
        LOOP = RbsStatus.Flowchart,
        ERROR = RbsStatus.FlowchartDisabled,
    }
}
