namespace Kernel.Helpers
{
    /// <summary>
    /// Kinds of change that raise an engine event.
    /// </summary>
    public enum EngineEventTypes
    {
        ItemChanged,
        ValueChanged,
        TagEvenStart = ValueChanged,
        EVENT_ADDCONNECTION = ValueChanged,
        EnableChanged,
        DocumentEnabledDisabled = EnableChanged,
        EVENT_ENABLE_CHANGED = EnableChanged,
        TriggerChanged,
        ComplexDocumentCompile = TriggerChanged,
        EVENT_WRITE = TriggerChanged,
        ItemAddedRemoved,
        FrequencyChanged,
    }
}
