namespace Kernel
{
    /// <summary>
    /// Property names for an averaging object. Values are implicit and positional, starting at
    /// zero.
    /// </summary>
    public enum eDriverBacnetAveragingProperties
    {
        Attempted_Samples,
        Average_Value,
        Maximum_Value,
        Maximum_Value_Timestamp,
        Minimum_Value,
        Minimum_Value_Timestamp,
        Object_Identifier,
        Object_Name,
        Object_Property_Reference,
        Object_Type,
        Profile_Name,
        Valid_Samples,
        Variance_Value,
        Window_Interval,
        Window_Sample,
    }
}
