namespace Kernel.Helpers
{
    /// <summary>
    /// Which grid lines are drawn.
    /// </summary>
    public enum GridLinesVisibility
    {
        /// <summary>
        /// Rows and columns are visible.
        /// </summary>
        All,
        /// <summary>
        /// Only rows are visible.
        /// </summary>
        OnlyRows,
        /// <summary>
        /// Only columns are visible.
        /// </summary>
        OnlyColumns,
        /// <summary>
        /// No lines are shown.
        /// </summary>
        None
    }
}
