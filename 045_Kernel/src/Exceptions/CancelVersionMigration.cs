using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quand l'utente viene avvertito che cancellerà progetti
    /// non aggiornati 
    /// e rifiuta il salvataggio
    /// </summary>
    public class CancelVersionMigration : Exception
    {
        /// <summary>
        /// Raised when the user refuses the migration after being warned; it carries no message.
        /// </summary>
        public CancelVersionMigration() : base() { }
    }
}
