namespace Kernel.Helpers
{
    /// <summary>
    /// Type of a CSV column, as the first item of each entry a CSV filter gets for its columns.
    /// </summary>
    public enum ElementType
    {
        Undefined,
        String,
        Int,
        Double,
        Bool,
        DateTime
    }
}
