namespace Kernel.Helpers
{
  /// <summary>
  /// Interface utilizada pelo driver no playground
  /// </summary>
  public interface IDriverGESrtpURI : ICommURI
  {
    /// <summary>
    /// GE SRTP item; the Index properties select list entries.
    /// </summary>
    string TagName { get; set; }
    int DataFormatIndex { get; set; }
    int SimulationTypeIndex { get; set; }
  }
}
