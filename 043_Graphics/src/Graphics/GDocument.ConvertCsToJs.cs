/*
 * Converts the C# script methods of graphic objects into JavaScript and then rewrites that
 * JavaScript with text passes. ConvertCsToJs wraps every object's C# method in one module
 * template, compiles it once through a CsToJs instance kept in a field, cuts each function out of
 * the result by name, and runs it through the rewrite chain. GenerateStaticDeclarations builds
 * static field lines for objects and nested groups. AddItemBrowserLabel adds an argument to item
 * browser calls, and MakeLeftIdentation re-indents blocks of code.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using System.Text;
using System.Text.RegularExpressions;
using WPFHelpers.Compilers;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        public CsToJsStructure ConvertCsToJs(CsToJsStructure csToJsStructure, string ident = "")
        {
            // An empty structure is returned unchanged, before any compiler is created.
            if (csToJsStructure.Count == 0) return csToJsStructure;

            // The compiler is created on first use and reused by later calls.
            if (csToJsCompiler == null)
                csToJsCompiler = new CsToJs();

            StringBuilder internalClassesSourceCode = new StringBuilder();

            for (int i = 0; i < csToJsStructure.CsToJsObjects.Count; i++)
            {
                internalClassesSourceCode.AppendLine(
                    csToJsStructure.CsToJsObjects[i].GetCsMethod());
            }

            string classSourceCode = internalClassesSourceCode.ToString();
            // The template is filled in order with the using directives, the static fields and the
            // concatenated methods.
            string sourceCode = string.Format(CsToJs.csModuleTemplate,
                GetUsingDirective(), BuildStaticStringFields(), classSourceCode);

            // Extra source is added only when there are at least two entries, and only the first
            // two are appended.
            if (logicalCompiler.AdditionalSourceCode.Count > 1)
                sourceCode = string.Format("{0}\n{1}\n{2}", sourceCode,
                    logicalCompiler.AdditionalSourceCode[0], logicalCompiler.AdditionalSourceCode[1]);


            SkcResult skcResult =
                csToJsCompiler.ConvertCsToJs(sourceCode, Path.Replace(Kernel.Helpers.Paths.GraphicsPath, ""));
            var csToJsObject = csToJsStructure.CsToJsObjects;

            for (int i = 0; i < csToJsObject.Count; i++)
            {
                var js = csToJsObject[i];

                // If compilation gave no JavaScript, every object keeps its current JsCode.
                if (string.IsNullOrEmpty(skcResult.JsCode))
                {
                    continue;
                }

                js.JsCode = GetJSCode(skcResult.JsCode, js.FunctionName).Trim();

                // Matches allocations such as "new Array;" or "new Int32Array(n, m);".
                if (new Regex("(new)\\s+\\w*(Array)\\s*(\\(\\s*\\w+(,\\s*\\w+)*\\s*\\))?;").IsMatch(js.JsCode))
                {
                    js.JsCode = ParseDictionariesArraysOrLists(js.JsCode, sourceCode, EnumJSStructureTypes.Array);
                }

                // This test and the List test look at the whole module source, not at this
                // function, so one use anywhere triggers the pass for every function.
                if (sourceCode.Contains("Dictionary"))
                {
                    js.JsCode = ParseDictionariesArraysOrLists(js.JsCode, sourceCode, EnumJSStructureTypes.Dictionary);
                }

                if (sourceCode.Contains("List"))
                {
                    js.JsCode = ParseDictionariesArraysOrLists(js.JsCode, sourceCode, EnumJSStructureTypes.List);
                }

                if (js.JsCode.Contains("Cast("))
                {
                    js.JsCode = StripCastCalls(js.JsCode);
                }

                if (js.JsCode.Contains("System.IO.File."))
                {
                    js.JsCode = ParseFileFunctions(js.JsCode);
                }

                // Brace injection always runs, while the tag update code is added only for objects
                // flagged as able to assign tag values.
                js.JsCode = InjectBracesCode(js.JsCode);

                if (js.CanAssingValueToTag)
                {
                    js.JsCode = InjectUpdateTagCode(js.JsCode, ident);
                }
            }

            return csToJsStructure;
        }


        private string GenerateStaticDeclarations(IGraphicObject item)
        {
            StringBuilder fieldsBuilder = new StringBuilder();

            if (item is GGrouping gg)
            {
                foreach (IGraphicObject grouping in gg.Children)
                {
                    // A group first emits the declarations of its children, recursively, and then
                    // its own line below.
                    fieldsBuilder.AppendLine(GenerateStaticDeclarations(grouping));
                }
            }

            if (item is GNetControl control)
            {
                // Net controls are declared with their CLR type's full name, and other objects
                // with their script wrapper's name.
                fieldsBuilder.AppendLine(string.Format("static {0} {1};",
                    control.ControlType.FullName, control.Name.Text));

                return fieldsBuilder.ToString();
            }

            fieldsBuilder.AppendLine(string.Format("static {0} {1};",
                item.getScriptWrapper().Name, item.Name.Text));

            return fieldsBuilder.ToString();
        }


        private string AddItemBrowserLabel(string jSCode)
        {
            // Upper-casing both sides makes the search case-insensitive.
            int startIndex = jSCode.ToUpper().IndexOf("PHIBROPTIMUS.ITEMBROWSER");
            int openRoundBraces = 0;

            while (startIndex != -1)
            {
                int arrayIndex = -1;

                // Counting parentheses from the call name finds the paren that closes the call, so
                // "ItemBrowser(a, f(b))" gets its argument before the last ")", not inside f(b).
                foreach (Match openBraces in new Regex("[()]").Matches(jSCode, startIndex))
                {
                    if (openBraces.Value == "(")
                    {
                        openRoundBraces++;
                    }
                    else
                    {
                        openRoundBraces--;

                        if (openRoundBraces == 0)
                        {
                            arrayIndex = openBraces.Index;
                            break;
                        }
                    }
                }

                // Unbalanced parentheses end the scan and leave the rest of the code unchanged.
                if (arrayIndex == -1)
                    break;

                jSCode = jSCode.Insert(arrayIndex, ", \"itemBrowserLabel\"");
                // The search resumes from the insertion point, so a call already extended is not
                // matched again.
                startIndex = jSCode.ToUpper().IndexOf("PHIBROPTIMUS.ITEMBROWSER", arrayIndex);
            }

            return jSCode;
        }

        #region Methods

        public string MakeLeftIdentation(string code, string ident = "\t\t\t")
        {
            StringBuilder result = new StringBuilder();

            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(code))
                return code;

            string[] lines = code.Split('\n');

            int minNumOfIdents = 0;

            // Counts the blank lines at the start, which are then skipped.
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i] == "\r" || lines[i] == "")
                    minNumOfIdents++;
                else
                    break;
            }

            int realMaxLength = lines.Length - 1;

            // Walks back past trailing blank lines to find the last line to keep.
            for (int i = lines.Length - 1; i >= minNumOfIdents; i--)
            {
                if (lines[i] == "\r" || lines[i] == "")
                    realMaxLength--;
                else
                    break;
            }

            for (int i = minNumOfIdents; i <= realMaxLength; i++)
            {
                string lineTemp = lines[i].Replace("\r", "");

                // Lines made only of spaces come out as empty lines.
                if (string.IsNullOrEmpty(lineTemp) || string.IsNullOrEmpty(lineTemp.Replace(" ", "")))
                {
                    result.AppendLine("");
                    continue;
                }

                // Only leading tabs are removed and leading spaces stay, so "\t\tx = 1;\r" becomes
                // the ident followed by "x = 1;".
                while (lineTemp.StartsWith("\t"))
                    lineTemp = lineTemp.Remove(0, 1);

                result.AppendLine(ident + lineTemp);
            }

            return result.ToString();
        }

        #endregion
    }
}
