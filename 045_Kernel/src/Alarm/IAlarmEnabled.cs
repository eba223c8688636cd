using ConfigSuite.AttributeHelper;


namespace Kernel.Alarm
{
    /// <summary>
    /// Disabled is 0, so a default-initialised value means the boolean alarm is off.
    /// </summary>
    public enum BooleanAlarmType
    {
        Disabled = 0,
        True,
        False,
    }

    /// <summary>
    /// None is the default; the other four combine active or returned with acked or unacked.
    /// </summary>
    public enum EnumAlarmState
    {
        None,
        ActiveUnack,
        ReturnedUnack,
        ActiveAck,
        ReturnedAck
    }

    /// <summary>
    /// Implemented by alarm kinds that can be switched on and off through a tag property.
    /// </summary>
    public interface IAlarmEnabled
    {
        Kernel.Tag.ITagProperty IsEnabled { get; }
    }
}
