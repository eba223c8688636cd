using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// Additional type of errors.
    /// </summary>
    public class Errors
    {

        /// <summary>
        /// Table of Errors (Error Code vs Description of the error).
        /// KEY: Error code
        /// VALUE: Error description.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string> ()
        {
            { 1, "Error - Your message"},
            { 2, "Error - Your message"},
            { 3, "Error - Your message"}
        };
    }
}
