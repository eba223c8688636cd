/*
 * Exception that carries the name of a tag along with its message; the constructor sets the name,
 * and it is exposed read-only.
 */
using System;

namespace Kernel.Exceptions
{
    public class TagPropertyNotFoundException : Exception
    {
        public string TagName
        {
            get
            {
                return tagName;
            }
        }

        public TagPropertyNotFoundException(string tagName, string message) : base(message)
        {
            this.tagName = tagName;
        }

        private string tagName;
    }
}
