using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// This exception is throwen when a script contains a tag that doesnt follow the
    /// ST Language syntax classes or fields
    /// </summary>
    public class InvalidTagSyntaxException : Exception
    {
        /// <summary>
        /// Signals a script tag that breaks ST syntax for classes or fields.
        /// </summary>
        public InvalidTagSyntaxException() : base() { }
        public InvalidTagSyntaxException(string msg) : base(msg) { }
    }
}
