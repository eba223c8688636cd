namespace Kernel.Helpers
{
    /// <summary>
    /// Which driver family a driver document belongs to.
    /// </summary>
    public interface IDriverDocument
    {
        DriverTypes Type { get; }
    }
}
