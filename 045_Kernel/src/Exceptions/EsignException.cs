using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quest'ultimo non è presente sul computer dell'utente
    /// </summary>
    public class EsignException : Exception
    {
        /// <summary>
        /// Carries an optional message; both constructors pass straight to the base.
        /// </summary>
        public EsignException() : base() { }
        public EsignException(string message) : base(message) { }
    }
}
