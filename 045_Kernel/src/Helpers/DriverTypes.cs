namespace Kernel.Helpers
{
    /// <summary>
    /// Driver families; Other covers the rest.
    /// </summary>
    public enum DriverTypes
    {
        Bacnet,
        Modbus,
        Mqtt,
        Snmp,
        Siemens,
        AB,
        GESRTP,
        Other,
    }
}
