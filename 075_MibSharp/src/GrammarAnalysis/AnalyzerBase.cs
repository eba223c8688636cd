/*
 * Abstract base over Grammatica's Analyzer that holds one static object field.
 */
using Grammatica.Runtime;

namespace GrammarAnalysis
{
    internal abstract partial class AnalyzerBase : Analyzer
    {
        /// <summary>
        /// Static, so one value is shared by every subclass; starts null.
        /// </summary>
        private static object instance;
    }
}
