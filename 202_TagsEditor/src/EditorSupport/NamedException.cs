/*
 * An exception carrying a name, kept in a private field and returned by Name, while the base
 * Exception keeps its default message.
 */
using System;

namespace EditorSupport
{
    class NamedException:Exception
    {
        public string Name
        { 
            get
            {
                return (string)message;
            }
        }

        public NamedException(string name) : base()
        {
            message = name; 
        }
        object message;
    }
}
