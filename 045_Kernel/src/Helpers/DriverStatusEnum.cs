namespace Kernel.Helpers
{
    /// <summary>
    /// Negative values are not connected; 0 is Connected and the transitional states follow it.
    /// </summary>
    public enum DriverStatusEnum
    {
        Disabled = -2,
        Disconnected = -1,        
        Connected = 0,
        Connecting,
        Disconnecting
    }
}
