using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// Error codes the driver returns, with their texts.
    /// </summary>
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>()
        {
            { 4, "Unexpected exception on disconnect." },
            { 5, "Unexpected exception on connect." },
            { 6, "It wasn't possible to connect to the PLC or to load its symbols." }
        };
    }
}
