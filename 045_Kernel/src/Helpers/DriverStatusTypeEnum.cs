namespace Kernel.Helpers
{
  /// <summary>
  /// Which driver status string is meant: overall, read or write.
  /// </summary>
  public enum DriverStatusTypeEnum
  {
    Status,
    StatusRead,
    StatusWrite,
  }
}
