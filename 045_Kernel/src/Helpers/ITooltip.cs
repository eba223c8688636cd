namespace Kernel.Helpers
{
    /// <summary>
    /// Refreshes the tooltip text.
    /// </summary>
    public interface ITooltip
    {
        void UpdateTooltip();
    }
}
