using Kernel.Helpers;

namespace RuleBasedSystemEditor
{
    /// <summary>
    /// RBSDocument.Status as the logger filter groups the documents: a rule set (META, lowest, so it
    /// sorts first) heads the documents of its folder; facts (NONE) and assertions (METACOMPONENT)
    /// are not listed.
    /// </summary>
    public enum DriverStatusEnum
    {
        META = RbsStatus.RuleSets,
        NONE = RbsStatus.Fact,
        METACOMPONENT = RbsStatus.Assertion,
    }
}
