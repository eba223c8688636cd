namespace Kernel.Helpers
{
    /// <summary>
    /// SNMP item, addressed by Oid; Trap marks trap items.
    /// </summary>
    public interface IDriverSnmpURI : ICommURI
    {
        string Version { get; set; }
        bool Trap { get; set; }
        string Type { get; set; }
        string TypeTrap { get; set; }
        string Oid { get; set; }
    }
}
