namespace Kernel.Helpers
{
    /// <summary>
    /// Values are explicit: None is 2, so 0 maps to Proprietary and not to None.
    /// </summary>
    public enum AlarmHistoryType
    { 
        None = 2,
        Proprietary = 0,
        Database = 1
    }
}
