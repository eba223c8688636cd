/*
 * Exception for a failed user-function parse that carries a wrongWord string and an isLast flag,
 * both public and writable.
 */
using System;

namespace Kernel.Exceptions
{
    public class UserFunctionParseException : Exception
    {
        public string wrongWord;
        public bool isLast;

        /// <summary>
        /// The parameterless form leaves wrongWord empty rather than null and isLast false.
        /// </summary>
        public UserFunctionParseException()
        {
            wrongWord = "";
        }

        public UserFunctionParseException(string message, string _wrongWord, bool _isLast) : base(message)
        {
            wrongWord = "";
            wrongWord = _wrongWord;
            isLast = _isLast;
        }
    }
}
