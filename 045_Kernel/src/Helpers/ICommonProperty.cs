using System.ComponentModel;

namespace Kernel.Helpers
{
  /// <summary>
  /// Property shared across a multi-selection; IsCommonPropertyEqual tells whether all selected
  /// objects agree.
  /// </summary>
  public interface ICommonProperty
  {
    bool IsCommonPropertyEqual { get; set; }  
    /// <summary>
    /// Sets the named property to newValue.
    /// </summary>
    void SetValue(object newValue, string propertyName);
    /// <summary>
    /// Copies validation handlers to the target object.
    /// </summary>
    void CloneValidationEvents(object oTargetObject);
    void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
    void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);
    void RegisterOnPropertyChanging(PropertyChangingEventHandler handler);
    void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler);
  }
}
