namespace Kernel.Helpers
{
    /// <summary>
    /// Record types with priorities.
    /// </summary>
    public enum PrioritaryTypesEnum
    {
        Alarm,
        Event,
        History,
    }
}
