/*
 * Reports whether the static shared parser is set, and returns it cast to ExpressionParser.
 */
namespace App.Parsing
{
    using Grammatica.Runtime;

    internal partial class ExpressionParser : RecursiveDescentParser
    {
        internal static bool IsInstanceUnset()
        {
            return sharedInstance == null;
        }

        internal static ExpressionParser GetSharedInstance()
        {
            // Returns null when unset; any value that is not an ExpressionParser makes the cast
            // throw.
            return (ExpressionParser)sharedInstance;
        }
    }
}
