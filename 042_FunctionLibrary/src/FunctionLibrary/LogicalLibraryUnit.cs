/*
 * Builds parsed code by splitting the stored code into lines, passing each line through an
 * optional ParseLineEvent rewrite and then ParseInvalidsCharacter, and rejoining them; ParsedCode
 * caches the result on first read.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Kernel.Logic;

namespace FunctionLibrary
{
    [DataContract(Name = "LogicalLibraryUnit", Namespace = "FunctionLibrary")]
    public class LogicalLibraryUnit : LogicalUnit
    {
        public LogicalLibraryUnit(string name) : base(name, true)
        {

        }

        public LogicalLibraryUnit()
        {

        }

        public override string ParsedCode
        {
            get
            {
                // Parsing runs only while _parsedCode is null, so later reads return the cached
                // text.
                if (_parsedCode == null)
                    _parsedCode = Parse(_code);

                return _parsedCode;
            }
        }


        protected override string Parse(string code)
        {
            // For "a\r\nb" the split gives "a\r" and "b", and the '\r' is stripped before each
            // line is parsed.
            var sArr = code.Split('\n');
            int length = sArr.Length;
            var rst = new StringBuilder();

            for (int i = 0; i < length; i++)
            {
                rst.AppendLine(
                    ParseLine(sArr[i].Replace("\r", "").Replace("\n", ""), i, 0));
            }
            return rst.ToString();
        }

        public event ParseLineHandler ParseLineEvent;

        protected override string ParseLine(string expr, int line, int neasting = 0, bool isIndexTag = false)
        {
            // A subscriber can rewrite the line before invalid characters are filtered.
            if (ParseLineEvent != null)
                expr = ParseLineEvent(expr);

            expr = ParseInvalidsCharacter(expr);
            return expr;
        }
    }
}
