namespace Kernel.Helpers
{
    /// <summary>
    /// Driver families; Other covers the rest. The kinds after Other are the driver editor's
    /// document kinds; Comm, Tag, Server and VirtualServer are outdated ones the engine skips.
    /// </summary>
    public enum DriverTypes
    {
        Bacnet,
        BACNET = Bacnet,
        Modbus,
        MODBUS = Modbus, MODBUS_TAG_GRID = Modbus, ModbusClient = Modbus,
        Mqtt,
        MODBUS_ADVANCED = Mqtt,
        Snmp,
        SNMP = Snmp,
        Siemens,
        SIEMENS = Siemens, S7 = Siemens,
        AB,
        ABCIP = AB,
        GESRTP,
        GE = GESRTP,
        Other,
        LOGICDRIVER,
        // The kind whose property logic is compiled (validated as MultiPath, built as CALCULUSDRIVER).
        MultiPath,
        CALCULUSDRIVER = MultiPath,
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
