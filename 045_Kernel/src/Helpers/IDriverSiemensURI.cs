namespace Kernel.Helpers
{
    /// <summary>
    /// Siemens item; the Index properties select list entries.
    /// </summary>
    public interface IDriverSiemensURI : ICommURI
    {
        string Address { get; set; }

        int DataTypeIndex { get; set; }

        int SimulationTypeIndex { get; set; }        
    }
}
