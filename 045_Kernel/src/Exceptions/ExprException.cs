using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// Eccezione relativa al parser condizionale basato su ExprEvaluator
    /// </summary>
    public class ExprException : Exception
    {
        /// <summary>
        /// The line number lets callers point to where in the expression parsing failed.
        /// </summary>
        public ExprException(int line, string message) : base(message) { this.Line = line; }
        /// <summary>
        /// The setter is public, so the line can be changed after construction.
        /// </summary>
        public int Line { get; set; }
    }
}
