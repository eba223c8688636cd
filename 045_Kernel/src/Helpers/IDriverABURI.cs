namespace Kernel.Helpers
{
    /// <summary>
    /// Allen-Bradley item address; the Index properties select entries from lists.
    /// </summary>
    public interface IDriverABURI : ICommURI
    {
        string Address { get; set; }

        int TagTypeIndex { get; set; }

        int SimulationTypeIndex { get; set; }

        bool IsABLegacy { get; set; }

        string Quantity { get; set; }        
    }
}
