/*
 * Prepares script source for the per-line parser: ParseWithScreenTagCalls strips line and block
 * comments in a first pass, then sends each remaining line to ParseLineWithScreenTagCalls, which
 * fills the tags string and the screen-tag list. Parse and ParseExpression wrap it and drop
 * outputs they do not need. VerifyHTMLScreenTags turns collected screen-tag calls into an if
 * guard. ParseMessageBoxReturn and StripCastCalls rewrite source text directly.
 */
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.Text;

namespace Graphics
{
    public partial class GDocument : Editors.AbstractDocument, IGDocumentWrapper, ConfigSuite.Security.IGraphicSecurity, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Appends " != undefined" to each element of the caller's array in place; for ["a","b"]
        /// and ident "  " it returns "  if(a != undefined &amp;&amp; b != undefined)\n", and for an
        /// empty array it returns "".
        /// </summary>
        public string VerifyHTMLScreenTags(string[] screenTagCalls, string ident)
        {
            string text = "";
            if (screenTagCalls.Length != 0)
            {
                for (int i = 0; i < screenTagCalls.Length; i++)
                {
                    screenTagCalls[i] += " != undefined";
                }
                text = $"{ident}if({string.Join(" && ", screenTagCalls)})\n";
            }
            
            return text;
        }

        /// <summary>
        /// Always passes floatToString as true.
        /// </summary>
        public virtual string Parse(string code, out string tags, bool isTag = false, bool isMTVModel = false)
        {
            //Igual a outra função, porém ignorando a saida de screenTagCalls
            return this.ParseWithScreenTagCalls(code, out tags, out List<string> _, isTag, isMTVModel, true);
        }

        /// <summary>
        /// Yes becomes OK and every other result becomes Cancel. None is replaced before No because
        /// substring matching would otherwise turn "DialogResult.None" into "DialogResult.Cancele".
        /// After a short name is replaced, its qualified form already reads as the new value.
        /// </summary>
        public void ParseMessageBoxReturn(ref string code)
        {
            string text = "DialogResult.OK";
            ReplaceResultText(ref code, "DialogResult.Yes", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.Yes", text);
            text = "MessageBoxResult.OK";
            ReplaceResultText(ref code, "MessageBoxResult.Yes", text);
            ReplaceResultText(ref code, "System.Windows.MessageBoxResult.Yes", text);
            text = "DialogResult.Cancel";
            ReplaceResultText(ref code, "DialogResult.None", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.None", text);
            ReplaceResultText(ref code, "DialogResult.Abort", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.Abort", text);
            ReplaceResultText(ref code, "DialogResult.Retry", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.Retry", text);
            ReplaceResultText(ref code, "DialogResult.Ignore", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.Ignore", text);
            ReplaceResultText(ref code, "DialogResult.No", text);
            ReplaceResultText(ref code, "System.Windows.Forms.DialogResult.No", text);
            text = "MessageBoxResult.Cancel";
            // WPF None and No map to the WPF value MessageBoxResult.Cancel.
            ReplaceResultText(ref code, "MessageBoxResult.None", text);
            ReplaceResultText(ref code, "System.Windows.MessageBoxResult.None", text);
            ReplaceResultText(ref code, "MessageBoxResult.No", text);
            ReplaceResultText(ref code, "System.Windows.MessageBoxResult.No", text);
        }

        /// <summary>
        /// string.Replace is ordinal and replaces every occurrence, including ones inside longer
        /// identifiers.
        /// </summary>
        private void ReplaceResultText(ref string code, string oldValue, string newValue)
        {
            if (code.Contains(oldValue))
            {
                code = code.Replace(oldValue, newValue);
            }
        }

        /// <summary>
        /// Wraps the expression as a full statement, so for "x+1" the result is the parsed "var a =
        /// x+1;" line, not only the right-hand side.
        /// </summary>
        public string ParseExpression(string expression)
        {
            string tags;
            string code = $"var a = {expression};";
            code = this.Parse(code, out tags, false, false).TrimEnd(new char[]
            {
                '\n'
            });
            return code;
        }

        public virtual string ParseWithScreenTagCalls(string code, out string tags, out List<string> screenTagCalls, bool isTag = false, bool isMTVModel = false, bool floatToString = true)
        {
            // With isTag set, "foo" becomes "@foo", and text that already starts with "@" is left
            // unchanged.
            if (isTag && !code.StartsWith("@"))
            {
                code = "@" + code;
            }
            tags = "";
            screenTagCalls = new List<string>();
            StringBuilder stringBuilder = new StringBuilder();
            string commentToken = "//";
            // Null or empty code yields no lines here, but the second pass still splits "" into
            // one empty line and parses it.
            string[] lines = !string.IsNullOrEmpty(code) ? code.Split('\n') : new string[0];
            bool inBlockComment = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i];
                if (!inBlockComment)
                {
                    int commentIndex = LogicalHelper.GetCommentIndex(text, commentToken);
                    if (commentIndex != -1)
                    {
                        stringBuilder.Append(text.Substring(0, commentIndex) + "\n");
                    }
                    else if (text.Contains("/*"))
                    {
                        int open = text.IndexOf("/*");
                        int close = text.IndexOf("*/", open + 2);
                        if (close != -1)
                        {
                            stringBuilder.Append(text.Substring(0, open) + text.Substring(close + 2) + "\n");
                        }
                        else
                        {
                            stringBuilder.Append(text.Substring(0, open) + "\n");
                            inBlockComment = true;
                        }
                    }
                    else
                    {
                        stringBuilder.Append(text + "\n");
                    }
                }
                else if (text.Contains("*/"))
                {
                    stringBuilder.Append(text.Substring(text.IndexOf("*/") + 2, text.Length - text.IndexOf("*/") - 2) + "\n");
                    inBlockComment = false;
                }
            }
            code = stringBuilder.ToString();
            // The first pass ends every kept line with "\n", so the split adds a trailing empty
            // entry: "a\nb" becomes ["a","b",""].
            string[] strippedLines = code.Split('\n');
            int lineCount = strippedLines.Length;
            StringBuilder parsedCode = new StringBuilder();
            bool inComment = false;
            for (int j = 0; j < lineCount; j++)
            {
                // inComment carries comment state from one line to the next.
                string line = LogicalUnit.ProcessLineComments(strippedLines[j], ref inComment);
                parsedCode.Append(this.ParseLineWithScreenTagCalls(line, j, ref tags, ref screenTagCalls, 0, false, isMTVModel, floatToString) + "\n");
            }
            return parsedCode.ToString();
        }

        private string StripCastCalls(string code)
        {
            // Repeatedly replaces the first "Cast(" call with its first argument, taking the text
            // up to the first comma and dropping everything through the next ")": "y = Cast(a, T)
            // + 1" becomes "y = a + 1".
            string castPrefix = "Cast(";
            string result = code;
            while (result.Contains(castPrefix))
            {
                int argStart = result.IndexOf(castPrefix) + castPrefix.Length;
                int commaIndex = result.IndexOf(",", argStart);
                int callEnd = result.IndexOf(")", commaIndex) + 1;
                string argument = result.Substring(argStart, commaIndex - argStart);
                result = result.Substring(0, argStart - castPrefix.Length) + argument + result.Substring(callEnd);
            }
            return result;
        }
    }
}
