namespace Kernel.Helpers
{
  // WARNING! numbers are persisted and must not be changed! ;)
  public enum GetRemoteLogs
  {
    /// <summary>
    /// Negative is an error; 0 is success; positive values give the reason nothing was returned.
    /// </summary>
    UnexpectedError = -1,
    Success = 0,
    NoFolder = 1,
    NoLogs = 2
  }
}
