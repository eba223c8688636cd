namespace Kernel.Helpers
{
    /// <summary>
    /// Kinds of change that raise an engine event.
    /// </summary>
    public enum EngineEventTypes
    {
        ItemChanged,
        ValueChanged,
        EnableChanged,
        TriggerChanged,
        ItemAddedRemoved,
        FrequencyChanged,
    }
}
