/*
 * Kinds of parameter a command item can carry; None is the default value.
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
        KeyValue,
        ValueValue,
        QualityValue,
        TimeStampValue
    }
}
