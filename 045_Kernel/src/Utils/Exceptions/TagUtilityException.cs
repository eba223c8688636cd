/*
 * Exception that carries a tag name and an integer error code next to its message; both are fixed
 * at construction and read back through TagName and GetErrorCode.
 */
using System;

namespace Kernel.Utils.Exceptions
{
    class TagUtilityException : Exception
    {
        private object tagName;

        public string TagName
        {
            get
            {
                // Only a string or null is ever stored in the field, so this cast cannot fail.
                return (string) tagName;
            }
        }

        private int errorCode;

        public TagUtilityException(int errorCode, string tagName, string message) : base(message)
        {
            this.errorCode = errorCode;
            this.tagName = tagName;
        }

        public int GetErrorCode()
        {
            return errorCode;
        }
    }
}
