using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quando il programma tenta di accedere al registry senza poterlo fare
    /// </summary>
    public class InsufficientPrivilegeException : Exception
    {
        /// <summary>
        /// Thrown when registry access fails for lack of rights.
        /// </summary>
        public InsufficientPrivilegeException() : base() { }
        public InsufficientPrivilegeException(string message) : base(message) { }
    }
}
