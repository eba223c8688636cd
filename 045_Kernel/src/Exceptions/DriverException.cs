using System;
using Kernel.Messages;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione lanciata dai drivers all'avvio del programma
    /// di fatto, indica che i drivers non sono compatibili tra di loro
    /// </summary>
    public class DriverException : Exception
    {
        /// <summary>
        /// Keeps the source of the incompatible driver so callers can report which one failed.
        /// </summary>
        private RuntimeSource name;

        public DriverException(RuntimeSource source, string error) : base(error)
        {
            this.name = source;
        }

        /// <summary>
        /// Exposes the runtime source given to the constructor.
        /// </summary>
        public RuntimeSource DriverName { get { return name; } }
    }
}
