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
        /// For an error about one tag of the expression.
        /// </summary>
        public ExprException(int line, string tag, string message) : base(message) { this.Line = line; this.Tag = tag; }
        public string Tag { get; }
        /// <summary>
        /// The setter is public, so the line can be changed after construction.
        /// </summary>
        public int Line { get; set; }
    }
}
