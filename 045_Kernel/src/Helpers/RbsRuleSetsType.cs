namespace Kernel.Helpers
{
    /// <summary>
    /// Inference direction of a rule set.
    /// </summary>
    public enum RbsRuleSetsType
    {
        ForwardChaining,
        BackwardChaining
    }
}
