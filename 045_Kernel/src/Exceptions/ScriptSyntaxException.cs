using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione relativa al parser condizionale basato su ExprEvaluator
    /// </summary>
    public class ScriptSyntaxException : Exception
    {
        /// <summary>
        /// Thrown for syntax errors in scripts; the message is optional.
        /// </summary>
        public ScriptSyntaxException() : base() { }
        public ScriptSyntaxException(string message) : base(message) { }
    }
}
