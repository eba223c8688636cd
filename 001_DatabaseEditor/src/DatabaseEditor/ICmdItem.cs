/*
 * Describes a command piece as its text fraction plus the kind of parameter it holds.
 */
namespace DatabaseEditor
{
    public enum DBParamType
    {
        None,
        Table,
        Key,
        Value,
        Quality,
        TimeStamp,
        /// <summary>
        /// KeyValue through TimeStampValue mirror Key through TimeStamp, in the same order.
        /// </summary>
        KeyValue,
        ValueValue,
        QualityValue,
        TimeStampValue
    }

    public interface ICmdItem
    {
        string CmdFraction { get; }
        DBParamType Type { get; }
    }
}
