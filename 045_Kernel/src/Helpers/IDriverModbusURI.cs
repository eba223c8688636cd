namespace Kernel.Helpers
{
    /// <summary>
    /// Modbus item; Length is the number of registers or elements to read.
    /// </summary>
    public interface IDriverModbusURI : ICommURI
    {
        string Address { get; set; }
        int IOIndex { get; set; }
        int TypeIndex { get; set; }
        int Length { get; set; }
    }
}
