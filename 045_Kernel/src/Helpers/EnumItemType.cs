namespace Kernel.Helpers
{
    /// <summary>
    /// Kind of history value requested: Raw, Interpolative, or one of the aggregates over an
    /// interval.
    /// </summary>
    public enum EnumItemType
    {
        Raw,
        Interpolative,
        Total,
        Average,
        TimeAverage,
        Count,
        StDev,
        MinimumActualTime,
        Minimum,
        MaximumActualTime,
        Maximum,
        Start,
        End,
        Delta,
        RegSlope,
        RegConst,
        RegDev,
        Variance,
        Range,
        DurationGood,
        DurationBad,
        PercentGood,
        PercentBad,
        WorstQuality,
        Annotations
    }
}
