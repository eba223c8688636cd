/*
 * Defines an exception type that adds no message or data of its own.
 */
using Editors.Controls;
using System;

namespace Editors.Controls
{
    public class NewTagException : Exception
    {
        public NewTagException()
        {
        }
    }
}
