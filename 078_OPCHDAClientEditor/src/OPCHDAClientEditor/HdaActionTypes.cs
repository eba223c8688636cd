namespace OPCHDAClientEditor
{
    /// <summary>
    /// The kinds of an OPC HDA item (its ItemType): Raw reads the raw values; the others read
    /// processed values with the OPC HDA aggregate of that name (the HDA wrapper maps a name to
    /// its aggregate as "OPCHDA_" + name in upper case).
    /// </summary>
    public enum HdaActionTypes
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
