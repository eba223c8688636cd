namespace Kernel.Helpers
{
  /// <summary>
  /// Alarm time the start-date filter is applied to.
  /// </summary>
  public enum AlarmStartDateFilter
  {
    Actived,
    Acknowledged,
    Normalized
  }
}
