using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione sollevata quando viene tentato l'accesso alla proprietà di un
    /// comando di espressione prima che questo sia stato sottoposto ad elaborazione
    /// </summary>
    public class ExprNotExecutedExpection : Exception
    {
        /// <summary>
        /// Thrown when a result property is read before the command has been processed.
        /// </summary>
        public ExprNotExecutedExpection() : base() { }
        public ExprNotExecutedExpection(string message) : base(message) { }

    }
}
