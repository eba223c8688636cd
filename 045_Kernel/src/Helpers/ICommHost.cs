namespace Kernel.Helpers
{
    /// <summary>
    /// Interface que deve ser implementada pelas classes de comunicação.
    /// </summary>
    public interface ICommHost
    {
        /// <summary>
        /// Host name and port of a communication endpoint.
        /// </summary>
        string HostName { get; }

        int Port { get; }

        /// <summary>
        /// Indexed string access to parts of the host.
        /// </summary>
        string this[int index] { get; }
    }
}
