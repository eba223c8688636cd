namespace Kernel.Base
{
    /// <summary>
    /// Base of the gRPC client helpers that keep one cached stub per server.
    /// </summary>
    public abstract class BaseClient
    {
        /// <summary>
        /// Drops the cached stub and builds a new one; false when no stub can be built.
        /// </summary>
        protected abstract bool SetNewInstance();
    }
}
