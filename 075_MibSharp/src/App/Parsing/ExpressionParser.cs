/*
 * Grammatica recursive-descent parser for expressions, built from a reader or a ready tokenizer
 * plus an analyzer; readers get an ExpressionTokenizer.
 */
using Grammatica.Runtime;
using GrammarAnalysis;
using System.IO;

namespace App.Parsing;

internal partial class ExpressionParser : RecursiveDescentParser
{
    public ExpressionParser(TextReader c, AnalyzerBase d)
        : base(c, d)
    {
    }

    public ExpressionParser(ExpressionTokenizer c, AnalyzerBase d)
        : base(c, d)
    {
    }

    public override void Prepare()
    {
        // Patterns must exist before base preparation, which works over them.
        CreatePatterns();

        base.Prepare();
    }

    protected override Tokenizer NewTokenizer(TextReader c)
    {
        return new ExpressionTokenizer(c);
    }

    private static object sharedInstance = null;
}
