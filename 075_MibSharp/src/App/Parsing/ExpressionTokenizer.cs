using System.IO;
using Grammatica.Runtime;

namespace App.Parsing
{
    /// <summary>
    /// Splits MIB (ASN.1 / SMI) text into the tokens of <see cref="ExpressionConstants"/>.
    /// </summary>
    internal class ExpressionTokenizer : Tokenizer
    {
        public ExpressionTokenizer(TextReader input)
            : base(input, false)
        {
            CreatePatterns();
        }

        private void CreatePatterns()
        {
            AddString(ExpressionConstants.DOT, ".");
            AddString(ExpressionConstants.DOUBLE_DOT, "..");
            AddString(ExpressionConstants.COMMA, ",");
            AddString(ExpressionConstants.SEMI_COLON, ";");
            AddString(ExpressionConstants.LEFT_PAREN, "(");
            AddString(ExpressionConstants.RIGHT_PAREN, ")");
            AddString(ExpressionConstants.LEFT_BRACE, "{");
            AddString(ExpressionConstants.RIGHT_BRACE, "}");
            AddString(ExpressionConstants.LEFT_BRACKET, "[");
            AddString(ExpressionConstants.RIGHT_BRACKET, "]");
            AddString(ExpressionConstants.MINUS, "-");
            AddString(ExpressionConstants.VERTICAL_BAR, "|");
            AddString(ExpressionConstants.DEFINITION, "::=");
            for (var id = ExpressionConstants.DEFINITIONS; id <= ExpressionConstants.CREATION_REQUIRES; id++)
                AddString(id, id.ToString().Replace('_', '-'));

            AddRegExp(ExpressionConstants.BINARY_STRING, "'[0-1]*'[Bb]");
            AddRegExp(ExpressionConstants.HEXADECIMAL_STRING, "'[0-9A-Fa-f]*'[Hh]");
            AddRegExp(ExpressionConstants.QUOTED_STRING, "\"[^\"]*(\"\"[^\"]*)*\"");
            AddRegExp(ExpressionConstants.IDENTIFIER_STRING, "[a-zA-Z][a-zA-Z0-9_-]*");
            AddRegExp(ExpressionConstants.NUMBER_STRING, "[0-9]+");
            AddRegExp(ExpressionConstants.WHITESPACE, "[ \\t\\n\\r\\f\\x0b]+").Ignore = true;
            // A comment runs from "--" to the end of the line.
            AddRegExp(ExpressionConstants.COMMENT, "--[^\\n\\r]*").Ignore = true;
        }

        private void AddString(ExpressionConstants id, string image)
        {
            AddPattern(new TokenPattern((int)id, id.ToString(), TokenPattern.PatternType.STRING, image));
        }

        private TokenPattern AddRegExp(ExpressionConstants id, string regexp)
        {
            var pattern = new TokenPattern((int)id, id.ToString(), TokenPattern.PatternType.REGEXP, regexp);
            AddPattern(pattern);
            return pattern;
        }
    }
}
