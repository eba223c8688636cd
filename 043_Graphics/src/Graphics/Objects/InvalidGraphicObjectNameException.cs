/*
 * Defines the ArgumentException raised for an invalid graphic object name, with a default message
 * from the localized string table or a caller-supplied one.
 */
using System;
using System.Runtime.CompilerServices;

namespace Graphics.Objects
{
    public class InvalidGraphicObjectNameException : System.ArgumentException
    {
        public InvalidGraphicObjectNameException() : base(ConfigSuite.Internationalization.StringTable.InvalidGraphicObjectNameException_Text)
        {
        }

        public InvalidGraphicObjectNameException(string message) : base(message)
        {
        }
    }
}
