/*
 * Exposes Top and Left positions to scripts by passing reads and writes to subscribers of two
 * events; without handlers, reads return 0 and writes are dropped.
 */
namespace Graphics.Objects.ScriptObjects
{
  #pragma warning disable CS1591 

  public class ScriptGLocation
  {
    /// <summary>
    /// Событие запроса размера/положения
    /// </summary>
    public event RequestSizeLocationValueHandler RequestLocationEvent;

    /// <summary>
    /// Событие задания размера/положения
    /// </summary>
    public event SetSizeLocationValueHandler SetLocationEvent;

    public double Top 
    { 
      // With several handlers attached, the value returned is the last handler's result.
      get { return RequestLocationEvent != null ? RequestLocationEvent(ESizeLocation.Top) : 0; }
      set { if (SetLocationEvent != null) SetLocationEvent(ESizeLocation.Top, value); }
    }

    public double Left
    {
      get { return RequestLocationEvent != null ? RequestLocationEvent(ESizeLocation.Left) : 0; }
      // Same behavior as Top's setter.
      set { SetLocationEvent?.Invoke(ESizeLocation.Left, value); }
    }

  } //ScriptGLocation

}
