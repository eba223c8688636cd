namespace Kernel.Helpers
{
  /// <summary>
  /// Negative is an error; 0 is success; positive values are failure reasons.
  /// </summary>
  public enum TagIntegrationReturnEnum
  {
    UnexpectedError = -1,
    Success = 0,
    NotSupported = 1,
    NotConnected = 2,
    WrongDriverDocument = 3,
    NotViewerRunning = 4,
    TMNotExists = 5,
    NumberOfTagsExceeded = 6
  }
}
