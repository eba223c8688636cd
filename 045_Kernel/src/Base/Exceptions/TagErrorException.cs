/*
 * Exception that pairs its message with a tag name and an integer error code, both set only by the
 * constructor.
 */
using System;

namespace Kernel.Base.Exceptions
{
    class TagErrorException : Exception
    {
        private object tagName;

        public string TagName
        {
            get
            {
                // The field is only ever assigned a string or null, so this cast succeeds and
                // returns null for a null name.
                return (string) tagName;
            }
        }

        private int errorCode;

        public TagErrorException(int errorCode, string tagName, string message) : base(message)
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
