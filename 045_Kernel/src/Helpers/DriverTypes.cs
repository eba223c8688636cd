namespace Kernel.Helpers
{
    /// <summary>
    /// Driver families; Other covers the rest. The kinds after Other are the driver editor's
    /// document kinds; Comm, Tag, Server and VirtualServer are outdated ones the engine skips.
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
        LOGICDRIVER,
        // The kind whose property logic is compiled.
        MultiPath,
        Driver_Device,
        Routes,
        DB,
        OPCN4,
        Comm,
        Tag,
        Server,
        VirtualServer,
    }
}
