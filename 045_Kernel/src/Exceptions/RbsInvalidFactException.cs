using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quando l'utente prova un comando RBS
    /// a cui non corrisponde un'espressione valida
    /// </summary>
    public class RbsInvalidFactException : Exception
    {
        /// <summary>
        /// Thrown when an RBS command matches no valid expression.
        /// </summary>
        public RbsInvalidFactException() : base() { }
    }
}
