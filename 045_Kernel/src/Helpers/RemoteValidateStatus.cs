namespace Kernel.Helpers
{
    /// <summary>
    /// Negative is an error; 0 is success.
    /// </summary>
    public enum RemoteValidateStatus
    {
        UnexpectedError = -1,
        Sucess = 0,
        DongleNotFound = 1,
    }
}
