/*
 * Converts each CsToJsObject's C# script to JavaScript and returns the collection produced by the
 * conversion helpers. Tag accesses of the form ScriptTagValues[GetKey(...)] that a statement
 * assigns or steps are first swapped for numbered placeholders. Each placeholder is declared at
 * the top of the script with a type taken from its tag, so the shared converters see ordinary
 * typed locals. testsReplaceDic is filled per object in the first loop and maps each placeholder
 * number to the access text it hides. The second loop runs after all converters, removes the
 * declarations and puts that text back.
 */
using ConfigSuite.Security;
using DynamicExpresso;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using static Graphics.Objects.GButton;
using Window = System.Windows.Window;
using WPFHelpers.Compilers;
using WPFHelpers;
using Graphics.Objects.ScriptObjects;
using SWTB.SymbolFactory;
using System.Reflection.Emit;
using System.Dynamic;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {

        /// <summary>
        /// The result is whatever ConvertAndReplaceObjectsProperties returns at the end of the
        /// chained helpers; each object's CsCode is also rewritten in place before those calls.
        /// </summary>
        public CsToJsStructure ConvertScriptCsToJs(CsToJsStructure csToJsObjects)
        {
            //<summary>
            // Jest funkcja robiaca translacje scriptu z CSharp na JavaScript
            //</summary>
            int indIf = 0;
            int indEnd = 0;
            int indStart = 0;
            // Per script object, maps a placeholder number to the exact access text it replaced;
            // numbers run 0..Count-1 because each is taken from Count when it is added.
            Dictionary<CsToJsObject, Dictionary<int, string>> testsReplaceDic = new Dictionary<CsToJsObject, Dictionary<int, string>>();
            // If any of these operators follows a placeholder before the next semicolon, the
            // placeholder is used in arithmetic or comparison, and a typed declaration is chosen
            // instead of a bare object or bool.
            List<string> reservedWords = new List<string>() { "==", "++", "--", "+=", "-=", "*=", "/=", "%=" };
            // Placeholder prefix: the statement first gets "var toReplaceN", and the "var " is cut
            // later so only the name stays in place.
            string numToString = "var toReplace";

            // True when search does not occur at or after from, or occurs after the next ")". If
            // no ")" follows, that index is -1, so any hit counts as after it and the result is
            // true.
            bool IsMissingOrAfterBracket(string text, string search, int from)
            {
                return text.IndexOf(search, from) == -1 || text.IndexOf(search, from) > text.IndexOf(")", from);
            }

            // True when "=", "++" or "--" occurs before the next ";"; "=" also matches inside "=="
            // or "+=". With no ";" the compared index is -1, so the result is false and the access
            // stays as it is.
            bool IsChangedBeforeSemicolon(string text, int from)
            {
                return (text.IndexOf("=", from) >= 0 && text.IndexOf("=", from) < text.IndexOf(";", from))
                    || (text.IndexOf("++", from) >= 0 && text.IndexOf("++", from) < text.IndexOf(";", from))
                    || (text.IndexOf("--", from) >= 0 && text.IndexOf("--", from) < text.IndexOf(";", from));
            }

            // Each object gets its own placeholders and dictionary entry, and all of them are in
            // place before the shared converters below run.
            for (int k = 0; k < csToJsObjects.Count; k++)
            {
                CsToJsObject csToJs = csToJsObjects[k];
                // Strips the numeric wrapper calls around tag reads; both strings are removed
                // everywhere, not as a matched pair.
                string code = csToJs.CsCode.Replace("CheckNumberOfDecimals(ParseTagFloat(GetTagNumber(parseFloat(", "").Replace("))))", "");

                indStart = 0;
                if (code.Contains("ScriptTagValues[GetKey("))
                {
                    // First pass: an access is replaced only when no comparison operator comes
                    // before the next ")", the two character counts over the rest of its line
                    // agree, and an assignment or step comes before the next ";". With the counts
                    // equal, "ScriptTagValues[GetKey("#A")] = 5;" becomes "var toReplace0 = 5;".
                    while (indStart < code.Length)
                    {
                        indIf = code.IndexOf("ScriptTagValues[GetKey(", indStart);
                        if (indIf == -1)
                            break;
                        // If ")]" is missing, IndexOf returns -1 and indEnd becomes 1. No access
                        // from here on is closed then, so the scan ends.
                        indEnd = code.IndexOf(")]", indIf) + 2;
                        if (indEnd == 1)
                            break;

                        bool tmpIsEqual = IsMissingOrAfterBracket(code, "==", indEnd);
                        bool tmpBiggerB = IsMissingOrAfterBracket(code, "<", indEnd);
                        bool tmpBiggerA = IsMissingOrAfterBracket(code, ">", indEnd);
                        bool tmpIsNotEqual = IsMissingOrAfterBracket(code, "!=", indEnd);

                        // The rest of the line ends at the next carriage return, or at the end of
                        // the code when there is none.
                        int lineEnd = code.IndexOf("\r", indEnd);
                        string restOfLine = lineEnd < 0 ? code.Substring(indEnd) : code.Substring(indEnd, lineEnd - indEnd);
                        int firstCount = restOfLine.Count(IsFirstCountedChar);

                        if (restOfLine.Count(IsSecondCountedChar) == firstCount && tmpBiggerA && tmpIsNotEqual && tmpBiggerB && tmpIsEqual
                            && IsChangedBeforeSemicolon(code, indEnd))
                        {
                            if (!testsReplaceDic.ContainsKey(csToJs))
                                testsReplaceDic.Add(csToJs, new Dictionary<int, string>());
                            // The number is the current Count, so the first access in an object
                            // becomes "var toReplace0" and the next "var toReplace1".
                            string replaceName = numToString + testsReplaceDic[csToJs].Count;
                            testsReplaceDic[csToJs].Add(testsReplaceDic[csToJs].Count, code.Substring(indIf, indEnd - indIf));
                            code = code.Substring(0, indIf) + replaceName + code.Substring(indEnd);
                            // Resumes after the inserted name; searching from indIf finds the name
                            // just written there.
                            indStart = code.IndexOf(replaceName, indIf) + replaceName.Length;
                        }
                        else
                        {
                            // Moving past the end of the access leaves it unchanged and keeps it
                            // from being matched again.
                            indStart = indEnd;
                        }
                    }
                }

                indStart = 0;
                if (code.Contains("ScriptTagValues[GetKey("))
                {
                    // Second pass with the same rules except the line check: it takes accesses
                    // whose next ")" is absent or after the next "\r". Numbering continues from
                    // the first pass in the same dictionary.
                    while (indStart < code.Length)
                    {
                        indIf = code.IndexOf("ScriptTagValues[GetKey(", indStart);
                        if (indIf == -1)
                            break;
                        indEnd = code.IndexOf(")]", indIf) + 2;
                        if (indEnd == 1)
                            break;

                        bool tmpIsEqual = IsMissingOrAfterBracket(code, "==", indEnd);
                        bool tmpBiggerB = IsMissingOrAfterBracket(code, "<", indEnd);
                        bool tmpBiggerA = IsMissingOrAfterBracket(code, ">", indEnd);
                        bool tmpIsNotEqual = IsMissingOrAfterBracket(code, "!=", indEnd);

                        int bracketIndex = code.IndexOf(")", indEnd);
                        // When the code has no "\r", the compared index is -1 and any found
                        // bracket counts as outside the line.
                        bool bracketOutsideLine = bracketIndex == -1 || bracketIndex > code.IndexOf("\r", indEnd);

                        if (bracketOutsideLine && tmpBiggerA && tmpIsNotEqual && tmpBiggerB && tmpIsEqual
                            && IsChangedBeforeSemicolon(code, indEnd))
                        {
                            if (!testsReplaceDic.ContainsKey(csToJs))
                                testsReplaceDic.Add(csToJs, new Dictionary<int, string>());
                            string replaceName = numToString + testsReplaceDic[csToJs].Count;
                            testsReplaceDic[csToJs].Add(testsReplaceDic[csToJs].Count, code.Substring(indIf, indEnd - indIf));
                            code = code.Substring(0, indIf) + replaceName + code.Substring(indEnd);
                            indStart = code.IndexOf(replaceName, indIf) + replaceName.Length;
                        }
                        else
                        {
                            indStart = indEnd;
                        }
                    }
                }

                if (testsReplaceDic.ContainsKey(csToJs))
                {
                    Dictionary<int, string> currentReplaceDic = testsReplaceDic[csToJs];
                    // Runs from the highest number down. Each step prepends its declaration, so
                    // the finished header lists toReplace0 first.
                    for (int n = currentReplaceDic.Count - 1; n >= 0; n--)
                    {
                        string declaration = numToString + n + " ";
                        string declarationName = declaration.TrimEnd();
                        int declarationIndex = code.IndexOf(declarationName);
                        // Skips hits followed by a digit, so "var toReplace1" does not match "var
                        // toReplace10", which has already been prepended by the time 1 is handled.
                        while (declarationIndex >= 0 && code.Length > declarationIndex + declarationName.Length
                            && char.IsNumber(code[declarationIndex + declarationName.Length]))
                        {
                            declarationIndex = code.IndexOf(declarationName, declarationIndex + 1);
                        }
                        if (declarationIndex < 0)
                            continue;

                        int nameIndex = code.IndexOf("toReplace" + n, declarationIndex);
                        if (nameIndex < 0)
                            continue;

                        // Removes the "var " before the name, leaving for example "toReplace0 =
                        // 5;" in the statement.
                        code = code.Substring(0, declarationIndex) + code.Substring(nameIndex);

                        ITypeString typeStringObj = null;
                        string replacedText = currentReplaceDic[n];
                        // The +1 skips the opening quote after "GetKey(", and the -1 on the
                        // substring below drops the closing quote before ")]".
                        int keyStart = replacedText.IndexOf("GetKey(") + "GetKey(".Length + 1;
                        int keyEnd = replacedText.IndexOf(")]", keyStart);
                        if (replacedText.Contains("GetKey"))
                        {
                            // For GetKey("#Motor.Speed") the substring is "#Motor.Speed", curId is
                            // "Motor.Speed" and the dictionary key is "Motor".
                            string curId = replacedText.Substring(keyStart, keyEnd - keyStart - 1).Replace("#", "");
                            string dicKey = curId.Contains('.') ? curId.Substring(0, curId.IndexOf('.')) : curId;
                            // Screen tags are tried first. GetMember runs only if the enumerator
                            // for the id yields an item, and the enumerator is disposed either
                            // way.
                            if (screenTags.Dic.ContainsKey(dicKey))
                            {
                                var enumerator = new ScreenTagEnumerator("#" + curId, screenTags.Dic[dicKey], false);
                                if (enumerator.MoveNext())
                                {
                                    typeStringObj = ScreenTagEnumerator.GetMember(curId, screenTags.Dic);
                                }
                                enumerator.Dispose();
                            }
                        }

                        // Falls back to the runtime tags with the same id, this time keeping "#".
                        if (typeStringObj == null)
                        {
                            string id = replacedText.Substring(keyStart, keyEnd - keyStart - 1);
                            if (id.Contains("ToString()"))
                            {
                                // For a key built by concatenation with ToString(), the text from
                                // the character before the first "+" to the character after the
                                // second "+" becomes "0".
                                int plusStart = id.IndexOf("+");
                                int plusEnd = id.IndexOf("+", plusStart + 1);
                                id = id.Substring(0, plusStart - 1) + "0" + id.Substring(plusEnd + 2);
                            }
                            // Anything from a ";" onward is cut off the id before the lookup.
                            if (id.Contains(";"))
                            {
                                id = id.Substring(0, id.IndexOf(";"));
                            }
                            typeStringObj = TagManager.GetRuntimeTagFromTagName(id);
                        }

                        // An unknown tag still gets an untyped object declaration, so the
                        // placeholder name stays declared for the converters.
                        if (typeStringObj == null)
                        {
                            code = declaration + " = new object();\n" + code;
                            continue;
                        }

                        bool hasOperator = false;
                        // "Replace" + n is found inside the placeholder name "toReplace" + n; the
                        // operator search starts from this position.
                        int nameStart = code.IndexOf("Replace" + n);
                        // Any listed operator between the name and the next ";", or anywhere after
                        // the name when no ";" follows, sets hasOperator.
                        foreach (string word in reservedWords)
                        {
                            if (code.Contains(word))
                            {
                                int wordIndex = code.IndexOf(word, nameStart);
                                if (wordIndex >= 0)
                                {
                                    int semicolonIndex = code.IndexOf(";", nameStart);
                                    if (semicolonIndex < 0 || wordIndex < semicolonIndex)
                                    {
                                        hasOperator = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // Trimmed so the declaration reads "var toReplaceN = ...", the form
                        // matched again after conversion.
                        declaration = declaration.Trim();

                        // Without an operator, a name used alone in parentheses, as in if
                        // (toReplace0) or if (!toReplace0), is declared bool; any other use gets
                        // object.
                        if (!hasOperator)
                        {
                            if (code.Contains("(toReplace" + n + ")") || code.Contains("(!toReplace" + n + ")"))
                                code = declaration + " = new bool();\n" + code;
                            else
                                code = declaration + " = new object();\n" + code;
                        }
                        else if (typeStringObj.StringType == EnumTagType.Integer.ToString())
                        {
                            code = declaration + " = new int();\n" + code;
                        }
                        else if (typeStringObj.StringType == EnumTagType.Boolean.ToString())
                        {
                            code = declaration + " = new bool();\n" + code;
                        }
                        else if (typeStringObj.StringType == EnumTagType.Float.ToString())
                        {
                            code = declaration + " = new double();\n" + code;
                        }
                        else
                        {
                            code = declaration + " = new object();\n" + code;
                        }
                    }
                }

                // Service, graphics and screen calls are rewritten in the C# text, which then
                // becomes CsCode for the shared conversion.
                code = CheckServices(code, ServiceList);
                code = parseGraphicsFunctions(code);
                code = parseSetScreenWithTags(code);
                csToJs.CsCode = parseSetScreenFunction(code);
            }

            // These helpers take the whole collection, so every object's placeholders are already
            // in place.
            csToJsObjects = parseOperationsEqualCsToJs(csToJsObjects);
            csToJsObjects = ConvertCsToJs(csToJsObjects, "");
            csToJsObjects = ConvertAndReplaceInt(csToJsObjects);
            csToJsObjects = ConvertAndReplaceObjectsProperties(csToJsObjects);

            for (int i = 0; i < csToJsObjects.Count; i++)
            {
                CsToJsObject currentCsToJsObject = csToJsObjects[i];
                // If conversion produced no JavaScript, the C# text is used as it stands.
                if (string.IsNullOrEmpty(currentCsToJsObject.JsCode) && !string.IsNullOrEmpty(currentCsToJsObject.CsCode))
                {
                    currentCsToJsObject.JsCode = currentCsToJsObject.CsCode;
                }

                if (ServiceList.Count > 0)
                {
                    currentCsToJsObject.JsCode = ParseServiceScript(currentCsToJsObject.JsCode, ServiceList);
                }

                if (testsReplaceDic.ContainsKey(currentCsToJsObject))
                {
                    Dictionary<int, string> currentReplaceDic = testsReplaceDic[currentCsToJsObject];
                    for (int h = 0; h < currentReplaceDic.Count; h++)
                    {
                        // The converters may render a declaration in any of these forms; for each
                        // placeholder, only the first form found in this order is removed.
                        if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Object.ctor();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Object.ctor();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new object();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new object();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Int32.ctor();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Int32.ctor();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Boolean.ctor();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Boolean.ctor();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Single.ctor();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Single.ctor();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Object();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Object();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Int32();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Int32();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Boolean();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Boolean();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Single();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Single();", string.Empty);
                        }
                        else if (currentCsToJsObject.JsCode.Contains(numToString + h + " = new System.Double();"))
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(numToString + h + " = new System.Double();", string.Empty);
                        }

                        string toSearch = "toReplace" + h + " ";
                        if (!currentReplaceDic.ContainsKey(h))
                            continue;
                        // Skips placeholders that no longer appear in the JavaScript.
                        if (!currentCsToJsObject.JsCode.Contains(toSearch) && !currentCsToJsObject.JsCode.Contains(toSearch.TrimEnd()))
                            continue;

                        // The text right after the first occurrence of the name decides how the
                        // name is restored.
                        string afterName = currentCsToJsObject.JsCode.Substring(currentCsToJsObject.JsCode.IndexOf(toSearch.TrimEnd())).Substring(toSearch.TrimEnd().Length);
                        // When no operator character directly follows the name, only the listed
                        // spellings are replaced. For "toReplace0 = 5;" the '=' is at index 1, so
                        // this branch runs: "toReplace0 " is replaced together with its space,
                        // giving "...]= 5;".
                        if (afterName.IndexOfAny(new char[] { '=', '+', '-', '/', '*', '%' }) != 0)
                        {
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("toReplace" + h + " ", currentReplaceDic[h]);
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("toReplace" + h + "=", currentReplaceDic[h] + "=");
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("toReplace" + h + "<", currentReplaceDic[h] + "<");
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("toReplace" + h + ">", currentReplaceDic[h] + ">");
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("(toReplace" + h + ")", "(" + currentReplaceDic[h] + ")");
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("(!toReplace" + h + ")", "(!" + currentReplaceDic[h] + ")");
                        }
                        else
                        {
                            // An operator right after the name, as in "toReplace0+=1;", makes
                            // every occurrence of the bare name take the access text.
                            currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(toSearch.TrimEnd(), currentReplaceDic[h]);
                        }
                    }
                }

                // Removing the header declarations can leave leading line breaks, which are
                // trimmed here.
                currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.TrimStart();
                if (currentCsToJsObject.JsCode.Contains(".ToString()"))
                {
                    currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace(".ToString()", ".toString()");
                }

                // zamiana nazwy Replace na replace
                if (currentCsToJsObject.JsCode.Contains("Replace"))
                {
                    currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("Replace", "replace");
                    // Every "Replace" becomes "replace", including inside longer names;
                    // ReplaceTagsFromRecipe is the only name restored afterwards.
                    if (currentCsToJsObject.JsCode.Contains("replaceTagsFromRecipe"))
                    {
                        currentCsToJsObject.JsCode = currentCsToJsObject.JsCode.Replace("replaceTagsFromRecipe", "ReplaceTagsFromRecipe");
                    }
                }

                currentCsToJsObject.JsCode = ParseSplit(currentCsToJsObject.JsCode);
                // Objects flagged as able to assign tag values get extra update code, indented
                // with four tabs.
                if (currentCsToJsObject.CanAssingValueToTag)
                {
                    currentCsToJsObject.JsCode = InjectUpdateTagCode(currentCsToJsObject.JsCode, "\t\t\t\t");
                }
            }
            return csToJsObjects;
        }
    }
}
