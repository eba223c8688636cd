/*
 * Holds one shared, mutable static dictionary mapping string keys to IFact values.
 */
using System.Collections.Generic;

namespace Kernel.Helpers
{
    public class AutoCompleteHelper
    {
        public static Dictionary<string, IFact> AutoCompleteFacts = new Dictionary<string, IFact>();
    }
}
