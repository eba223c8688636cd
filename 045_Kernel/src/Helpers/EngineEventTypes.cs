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
        EnableChanged,
        DocumentEnabledDisabled = EnableChanged,
        TriggerChanged,
        ComplexDocumentCompile = TriggerChanged,
        ItemAddedRemoved,
        FrequencyChanged,
    }
}
