namespace Kernel.Helpers
{
    /// <summary>
    /// Rule view shown as structured text or as blocks.
    /// </summary>
    public enum RbsRuleModeView
    {
        Structed,
        Block
    }
}
