using System;
using System.Linq;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Exception thrown by deserialization process when a version number different from the current one is specified
    /// </summary>
    public class ParseRecoveredException : Exception
    {
        /// <summary>
        /// Thrown by deserialization when the version differs; it carries no message.
        /// </summary>
        public ParseRecoveredException() : base() { }
    }
}
