namespace Kernel.Helpers
{
  /// <summary>
  /// Linear is 0, so it is the default simulation.
  /// </summary>
  public enum SimulationType
  {
    Linear = 0,
    Sine,
    SemiSineUp,
    SemiSineDown,
    RandomNumbers    
  }

  /// <summary>
  /// Simulated item; Samples and Frequency shape the generated wave.
  /// </summary>
  public interface ISimURI : ICommURI
  {
    SimulationType SimType { get; set; }
    int Samples { get; set; }
    int Frequency { get; set; }
    bool ApplyLinearReturn { get; set; }
    bool Paused { get; set; }
  }
}
