namespace Kernel.Helpers
{
    /// <summary>
    /// History item; values are saved on tag change beyond the deadband, on time frequency, or on
    /// trigger.
    /// </summary>
    public interface IHistoryItem
    {
        string LastValue { get; set; }
        int LastQuality { get; set; }
        string Tag { get; set; }
        double TagChangeDeadBand { get; set; }
        bool IsOnTagChanged { get; set; }

        bool IsTimeFrequency { get; set; }
        bool IsTrigger { get; set; }
        object LastEngItem { get; set; }


        /// <summary>
        /// True when the configured trigger requires a save now.
        /// </summary>
        bool EvaluateSaveTrigger();
    }
}
