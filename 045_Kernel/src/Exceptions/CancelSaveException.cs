using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quand l'utente effettua una modifica ad un file siulato
    /// e rifiuta il salvataggio
    /// </summary>
    public class CancelSaveException : Exception
    {
        /// <summary>
        /// Used as a signal that the user declined to save, not as a real error.
        /// </summary>
        public CancelSaveException() : base() { }
        public CancelSaveException(string message) : base(message) { }
    }
}
