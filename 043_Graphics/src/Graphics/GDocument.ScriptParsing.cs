using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Microsoft.CodeAnalysis;
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace Graphics
{
    /// <summary>
    /// Represent graphical document
    /// </summary>
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        #region Script parsing

        /// <summary>
        /// Rewrites each line that calls ValroVo.&lt;library&gt;.&lt;function&gt;(...) into
        /// ExecuteUserFunction("&lt;library&gt;", "&lt;function&gt;", [args]). Returns the script
        /// unchanged if a tag placeholder stands on a line with no '=' after its first character.
        /// </summary>
        public string ParseUserFunctionLibraryScript(string script)
        {
            // Splitting on '\n' only leaves any '\r' at the end of each line, so it is carried
            // into the rebuilt line.
            string[] lines = script.Split('\n');

            for (int i = 0; i < lines.Length; i++)
            {
                // load line from script
                string line = lines[i];

                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                string lineReconstructed = line;
                string skippedText = "";

                // Each pass either sets aside the text up to and including the first "ValroVo." or
                // swaps that call for ExecuteUserFunction, which removes one occurrence, so the
                // loop ends once none is left.
                while (lineReconstructed.Contains("ValroVo."))
                {
                    int startIndex = lineReconstructed.IndexOf("ValroVo.");
                    int endIndex = lineReconstructed.IndexOf("ValroVo.", startIndex + 1);

                    if (!lineReconstructed.Contains(")"))
                    {
                        // Without a closing bracket there is no call to rewrite, so the text
                        // up to and including this prefix is kept aside and the search goes on after it.
                        skippedText += lineReconstructed.Substring(0, startIndex + "ValroVo.".Length);
                        lineReconstructed = lineReconstructed.Substring(startIndex + "ValroVo.".Length);
                        continue;
                    }

                    // tag dictionary: tag value references replaced by placeholders while parsing
                    Dictionary<int, string> tags = new();

                    if (lineReconstructed.Contains("ScriptTagValues[GetKey("))
                    {
                        int searchIndex = 0;
                        // Only tag references before the next "ValroVo." belong to this call;
                        // with no later call, the rest of the line counts.
                        int searchEnd = endIndex < 0 ? lineReconstructed.Length : endIndex;

                        while (searchIndex < lineReconstructed.Length)
                        {
                            int tagStart = lineReconstructed.IndexOf("ScriptTagValues[GetKey(", searchIndex);
                            if (tagStart == -1 || tagStart > searchEnd)
                            {
                                break;
                            }

                            // If ")]" is missing, IndexOf gives -1 and tagEnd becomes 1, which
                            // fails the check below.
                            int tagEnd = lineReconstructed.IndexOf(")]", tagStart) + 2;
                            if (tagStart < tagEnd)
                            {
                                string paramName = "param" + tags.Count;
                                tags.Add(tags.Count, lineReconstructed.Substring(tagStart, tagEnd - tagStart));
                                // Placeholder names come from the running count, so the first
                                // reference becomes param0, the second param1 and so on; the key
                                // in tags matches the number in the name.
                                lineReconstructed = lineReconstructed.Substring(0, tagStart) + paramName + lineReconstructed.Substring(tagEnd);
                                // The search restarts after the inserted placeholder, so the
                                // placeholder text is never matched again.
                                searchIndex = lineReconstructed.IndexOf(paramName, tagStart) + paramName.Length;
                            }
                            else
                            {
                                searchIndex = tagStart + 1;
                            }

                            if (endIndex >= 0)
                            {
                                // Replacing references shifts the text, so the bound for the next
                                // call is found again.
                                endIndex = lineReconstructed.IndexOf("ValroVo.", startIndex + 1);
                                searchEnd = endIndex;
                            }
                            else
                            {
                                searchEnd = lineReconstructed.Length;
                            }
                        }
                    }

                    startIndex = lineReconstructed.IndexOf("ValroVo.");
                    int valroVoTagOpenBracket = lineReconstructed.IndexOf("(", startIndex);
                    // closing bracket of the function, handling of inner brackets
                    int valroVoTagendBracket = StringExtension.GetClosingCharIndex(lineReconstructed, valroVoTagOpenBracket, '(', ')');

                    // Covers the prefix through the matching closing bracket, inner brackets
                    // included.
                    string innerUserFunction = lineReconstructed.Substring(startIndex, valroVoTagendBracket - startIndex + 1);
                    // check if tag has the library format, by counting the dots
                    string[] valroVoTagParts = innerUserFunction.Split('.');

                    // only handle user functions which are provided by a library
                    if (valroVoTagParts.Length < 3)
                    {
                        skippedText += lineReconstructed.Substring(0, startIndex + "ValroVo.".Length);
                        lineReconstructed = lineReconstructed.Substring(startIndex + "ValroVo.".Length);
                        continue;
                    }

                    if (valroVoTagParts.Length > 3)
                    {
                        // Dots inside the arguments give more than three parts; part 2 is widened
                        // from its first occurrence to the end of the call, so the arguments stay
                        // whole. Example: "ValroVo.Lib.Fn(a.b)" splits into four parts, and part
                        // 2 becomes "Fn(a.b)".
                        valroVoTagParts[2] = innerUserFunction.Substring(innerUserFunction.IndexOf(valroVoTagParts[2]));
                    }

                    string libraryName = valroVoTagParts[1];

                    if (valroVoTagParts[2].IndexOf('(') == -1)
                    {
                        skippedText += lineReconstructed.Substring(0, startIndex + "ValroVo.".Length);
                        lineReconstructed = lineReconstructed.Substring(startIndex + "ValroVo.".Length);
                        continue;
                    }

                    string libraryFunctionName = valroVoTagParts[2].Substring(0, valroVoTagParts[2].IndexOf('('))
                        .Trim();

                    int parametersOpenBracket = valroVoTagParts[2].IndexOf("(");
                    int parametersCloseBracket = StringExtension.GetClosingCharIndex(valroVoTagParts[2], parametersOpenBracket, '(', ')');
                    string paramString = valroVoTagParts[2].Substring(parametersOpenBracket + 1, parametersCloseBracket - parametersOpenBracket - 1);

                    for (int j = 0; j < tags.Count; j++)
                    {
                        if (tags.ContainsKey(j))
                        {
                            // Tag references are put back inside the arguments, so only text
                            // outside the call keeps its placeholder.
                            paramString = paramString.Replace("param" + j, tags[j]);
                        }
                    }

                    string[] parameters = paramString.Split(',');
                    string arguments = "[";

                    if (!string.IsNullOrEmpty(paramString))
                    {
                        // Splitting on commas breaks nested calls apart; insideCall joins the
                        // pieces back until the brackets balance. Example: "f(a, b), c" gives
                        // "f(a", " b)", " c", rebuilt as "f(a,b).toString(), c".
                        bool insideCall = false;

                        for (int j = 0; j < parameters.Length; j++)
                        {
                            int closingCount = parameters[j].Count(c => c == ')');
                            int openingCount = parameters[j].Count(c => c == '(');

                            if (!insideCall)
                            {
                                if (openingCount > closingCount)
                                {
                                    arguments += (j == 0 ? "" : ", ") + parameters[j].Trim();
                                    insideCall = true;
                                }
                                else
                                {
                                    arguments += (j == 0 ? "" : ", ") + parameters[j];
                                }
                            }
                            else if (closingCount <= openingCount)
                            {
                                arguments += "," + parameters[j].Trim();
                            }
                            else
                            {
                                // The piece that closes a nested call also gets ".toString()"
                                // appended.
                                arguments += "," + parameters[j].Trim() + ".toString()";
                                insideCall = false;
                            }
                        }
                    }

                    arguments += "]";

                    // Replace also changes any identical copy of this call elsewhere in the line.
                    lineReconstructed = lineReconstructed.Replace(innerUserFunction,
                        "ExecuteUserFunction(\"" + libraryName + "\", \"" + libraryFunctionName + "\", " + arguments + ")");

                    // position of = in line, so that we can find out if a tag gets the result assigned
                    int positionOfEquals = lineReconstructed.IndexOf("=");

                    for (int j = 0; j < tags.Count; j++)
                    {
                        if (!tags.ContainsKey(j) || !lineReconstructed.Contains("param" + j))
                        {
                            continue;
                        }

                        // A placeholder left outside the call with no '=' after the first
                        // character means the line cannot be rebuilt, so the whole original script
                        // is returned at once.
                        if (positionOfEquals <= 0)
                        {
                            return script;
                        }

                        // A placeholder at or after '=' is read, not written, so no write-back is
                        // needed.
                        if (lineReconstructed.IndexOf("param" + j) >= positionOfEquals)
                        {
                            continue;
                        }

                        // A line already starting with "var " is skipped, so later placeholders on
                        // it get no write-back line.
                        if (lineReconstructed.TrimStart().StartsWith("var "))
                        {
                            continue;
                        }

                        // The placeholder on the left of '=' becomes a local variable, and the
                        // value is then written back to the tag on an added line. Example: "param0
                        // = ..." is followed by "ScriptTagValues[GetKey(k)] = param0;".
                        lineReconstructed = "var " + lineReconstructed;

                        int keyOpenBracket = tags[j].IndexOf("(");
                        int keyCloseBracket = tags[j].LastIndexOf(")");
                        string key = tags[j].Substring(keyOpenBracket + 1, keyCloseBracket - keyOpenBracket - 1);

                        lineReconstructed += "\nScriptTagValues[GetKey(" + key + ")] = param" + j + ";";
                    }
                }

                // Replace changes every identical line in the script, not only this one.
                script = script.Replace(line, skippedText + lineReconstructed);
            }

            return script;
        }

        public string ParseAddExpressionTags(string tags)
        {
            return ParseAddExpressionTagsStatic(tags);
        }

        #endregion
    }
}
