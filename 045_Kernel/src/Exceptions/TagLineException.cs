using System;

namespace Kernel.Exceptions
{
    /// <summary>
    /// A tag in a script line that the compiler rejects; Line is 1-based.
    /// </summary>
    public class TagLineException : Exception
    {
        public TagLineException(int line, string tag, string message) : base(message)
        {
            Line = line;
            Tag = tag;
        }

        public int Line { get; }

        public string Tag { get; }

        public int GetLine() => Line;
    }

    public class InvalidTagException : TagLineException
    {
        public InvalidTagException(int line, string tag, string message) : base(line, tag, message) { }
    }

    public class InvalidTagIndexException : TagLineException
    {
        public InvalidTagIndexException(int line, string tag, string message) : base(line, tag, message) { }
    }

    public class InvalidTagMemberException : TagLineException
    {
        public InvalidTagMemberException(int line, string tag, string message) : base(line, tag, message) { }
    }

    public class InvalidTagPropertyException : TagLineException
    {
        public InvalidTagPropertyException(int line, string tag, string message) : base(line, tag, message) { }
    }

    /// <summary>
    /// A condition (if, while) needs a boolean expression.
    /// </summary>
    public class ConditionRequiredException : TagLineException
    {
        public ConditionRequiredException(int line, string tag, string message) : base(line, tag, message) { }
    }

    public class ExpectedTagTypeException : TagLineException
    {
        public ExpectedTagTypeException(int line, string tag, string message) : base(line, tag, message) { }
    }

    public class UnexpectedTagTypeException : TagLineException
    {
        public UnexpectedTagTypeException(int line, string tag, string message) : base(line, tag, message) { }
    }

    /// <summary>
    /// An event handler of a library unit that does not return (ErrorLine is the unit's line).
    /// </summary>
    public class EvalhangeException : Exception
    {
        public EvalhangeException(int errorLine, string message) : base(message)
        {
            ErrorLine = errorLine;
        }

        public int ErrorLine { get; }
    }
}
