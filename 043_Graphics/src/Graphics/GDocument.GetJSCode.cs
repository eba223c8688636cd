/*
 * Turns a class's script text, whose calls carry .NET-qualified names and "$$Type" signature
 * suffixes, into the body of one JavaScript function. GetJSCode first rewrites library and Windows
 * Forms calls to bare names. It then finds the requested function by its exact "function
 * Name(args)" header and cuts out its body. Finally it maps the remaining .NET calls onto
 * JavaScript built-ins or helper names. Text containing "ValroVo." or "theService." is also passed
 * to ParseUserFunctionLibraryScript or to ParseServiceScript with ServiceList.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region JavaScript

        public string GetJSCode(string jsClass, string functionName)
        {
            if (string.IsNullOrEmpty(jsClass))
            {
                return "";
            }

            // Each pass takes the name after the first prefix, up to the next "(", and rewrites
            // every call with that name. For example,
            // "PHIFunctionLibrary.Libs.Foo$$String$$Int32(x)" becomes "Foo(x)". The loop ends once
            // no prefix remains.
            while (jsClass.Contains("PHIFunctionLibrary.Libs."))
            {
                #region basic functions

                string libName = jsClass.Substring(jsClass.IndexOf("PHIFunctionLibrary.Libs.") + "PHIFunctionLibrary.Libs.".Length);
                string sName = libName.Substring(0, libName.IndexOf("("));

                string newName = sName;
                if (sName.Contains("$$String") || sName.Contains("$$Int32") ||
                    sName.Contains("$$IGroupScreen") || sName.Contains("$$Dictionary"))
                {
                    // The name is cut at the earliest suffix present, and -1 entries (suffix
                    // absent) are skipped. For "Foo$$String$$Int32" the indexes are 3, 11, -1 and
                    // -1, so index is 3 and newName is "Foo".
                    List<int> indexes = new List<int>() { sName.IndexOf("$$String"), sName.IndexOf("$$Int32"), sName.IndexOf("$$IGroupScreen"), sName.IndexOf("$$Dictionary") };

                    int index = -1;
                    for (int i = 0; i < indexes.Count; i++)
                    {
                        if (indexes[i] != -1 &&
                            (index == -1 || indexes[i] < index))
                        {
                            index = indexes[i];
                        }
                    }
                    newName = sName.Substring(0, index);
                }

                jsClass = jsClass.Replace(string.Format("{0}{1}(", "PHIFunctionLibrary.Libs.", sName), string.Format("{0}{1}", newName, "("));

                #endregion
            }

            // This is the same rewriting for Windows Forms calls, but only a "$$String" suffix is
            // trimmed. For example, "System.Windows.Forms.MessageBox.Show$$String(" becomes
            // "MessageBox.Show(".
            while (jsClass.Contains("System.Windows.Forms."))
            {
                string forms = jsClass.Substring(jsClass.IndexOf("System.Windows.Forms.") + "System.Windows.Forms.".Length);
                string fName = forms.Substring(0, forms.IndexOf("("));
                string newName = fName;

                if (fName.Contains("$$String"))
                {
                    newName = fName.Substring(0, fName.IndexOf("$$String"));
                }

                jsClass = jsClass.Replace(string.Format("{0}{1}(", "System.Windows.Forms.", fName), string.Format("{0}{1}", newName, "("));
            }

            string code = "";

            // Without a brace there can be no function body, so code stays empty and the
            // replacements below act on an empty string.
            if (jsClass.Contains("{"))
            {
                int start = -1;
                int finish = -1;

                // Typed parameter lists are reduced to bare names to match the script header:
                // "Calc(int a, string b)" becomes "Calc(a, b)". "Calc()" stays "Calc()" because
                // its single empty segment maps to itself.
                if (functionName.Contains("(") &&
                    functionName.EndsWith(")"))
                {
                    int conStart = functionName.IndexOf("(") + 1;
                    int conFinish = functionName.IndexOf(")");
                    string[] conParser = functionName.Substring(conStart, conFinish - conStart).Split(',');

                    for (int i = 0; i < conParser.Length; i++)
                    {
                        string[] cp = conParser[i].Split(' ');
                        conParser[i] = cp[cp.Length - 1].Trim();
                    }
                    functionName = string.Format("{0}({1})", functionName.Split('(')[0], string.Join(", ", conParser));
                }

                string header;
                // A name without parentheses is looked up as a no-argument function. The header
                // must match exactly, including the CRLF breaks and the brace on its own line.
                if (functionName.EndsWith(")"))
                {
                    header = string.Format("function {0}\r\n{{\r\n", functionName);
                }
                else
                {
                    header = string.Format("function {0}()\r\n{{\r\n", functionName);
                }
                // A header that does not occur in the class gives an empty result.
                start = jsClass.IndexOf(header);
                if (start < 0)
                {
                    return "";
                }
                // start now points at the first body character, and it is always above zero
                // because the header is not empty.
                start += header.Length;

                // A "};" ends the function only when the text after it, trimmed, is empty or
                // starts with "function". Other "};", such as ones closing inner blocks, are
                // stepped over. If none qualifies, IndexOf yields -1 and the loop stops.
                finish = jsClass.IndexOf("};", start);

                while (finish > -1 && finish < jsClass.Length)
                {
                    string conBlock = jsClass.Substring(finish + 2).TrimEnd('\r', '\n', ' ').TrimStart('\r', '\n', ' ');

                    if (string.IsNullOrEmpty(conBlock) ||
                        conBlock.StartsWith("function"))
                    {
                        break;
                    }

                    finish = jsClass.IndexOf("};", finish + 1);
                }

                if (start <= finish && start > 0)
                {
                    code = jsClass.Substring(start, finish - start).TrimEnd('\r', '\n', ' ').TrimStart('\r', '\n', ' ');
                }
                else
                {
                    // This branch is reached when no terminating "};" was found, so the body runs
                    // to the end of the class text.
                    code = jsClass.Substring(start).TrimEnd('\r', '\n', ' ').TrimStart('\r', '\n', ' ');
                }
            }

            if (code.Contains("ValroVo."))
            {
                code = ParseUserFunctionLibraryScript(code);
            }
            if (code.Contains(".ToString()"))
            {
                code = code.Replace(".ToString()", ".toString()");
            }
            if (code.Contains(".ToString$$String("))
            {
                code = code.Replace(".ToString$$String(", ".toString(");
            }
            if (code.Contains("System.IO.File.Exists"))
            {
                code = code.Replace("System.IO.File.Exists", "FileExitsJS");
            }
            if (code.Contains("System.IO.File.Create"))
            {
                code = code.Replace("System.IO.File.Create", "FileCreateJS");
            }
            if (code.Contains("System.IO.File.AppendText"))
            {
                code = code.Replace("System.IO.File.AppendText", "FileAppendTextJS");
            }
            // These constructor rewrites must run before the generic ".ctor" removal, which would
            // otherwise strip the ".ctor" text they match on.
            if (code.Contains("new System.IO.DirectoryInfo.ctor("))
            {
                code = code.Replace("new System.IO.DirectoryInfo.ctor(", "new JSDirectoryInfo(");
            }
            if (code.Contains("new OpenFileDialog.ctor();"))
            {
                code = code.Replace("new OpenFileDialog.ctor()", "OpenFileDialogJS()");
            }
            if (code.Contains("new FolderBrowserDialog.ctor();"))
            {
                code = code.Replace("new FolderBrowserDialog.ctor()", "FolderBrowserDialogJS()");
            }
            if (code.Contains("System.Math.Round$$Double$$Int32("))
            {
                code = code.Replace("System.Math.Round$$Double$$Int32(", "svRoundDoubleJs(");
            }
            // Every remaining ".ctor" is removed, so "new Foo.ctor(1)" becomes "new Foo(1)".
            if (code.Contains(".ctor("))
            {
                code = code.Replace(".ctor", "");
            }
            if (code.Contains("System.Double.Parse$$String("))
            {
                code = code.Replace("System.Double.Parse$$String(", "parseFloat(");
            }
            if (code.Contains("System.Int32.Parse$$String("))
            {
                code = code.Replace("System.Int32.Parse$$String(", "parseInt(");
            }
            if (code.Contains("System.Double.IsNaN("))
            {
                code = code.Replace("System.Double.IsNaN(", "Number.isNaN(");
            }
            // The qualified form is handled first. In the reverse order, "System.Double.IsNaN("
            // would turn into "System.Number.isNaN(".
            if (code.Contains("Double.IsNaN("))
            {
                code = code.Replace("Double.IsNaN(", "Number.isNaN(");
            }
            // Service calls are rewritten last, after all other name mappings, using the
            // document's ServiceList.
            if (code.Contains("theService."))
            {
                code = ParseServiceScript(code, ServiceList);
            }

            return code;
        }
        #endregion
    }
}
