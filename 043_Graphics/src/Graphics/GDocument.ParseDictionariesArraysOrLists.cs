/*
 * Rewrites script text generated from C# so that array, List and Dictionary constructs use
 * script-side forms. For arrays, it turns each "new ...Array(...);" into a bracket literal. For
 * List and Dictionary, it first collects the variable names declared in the C# source. It then
 * finds each name's declarations, uses and PHI lines in the script and edits them in place. Every
 * loop rescans the text after each edit, because replacements shift the positions of later
 * matches.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IEventHandler, ConfigSuite.Security.IGraphicSecurity
    {
        /// <summary>
        /// Returns the rewritten js; cs is only read, to learn variable names, and the array branch
        /// does not use it.
        /// </summary>
        public string ParseDictionariesArraysOrLists(string js, string cs, EnumJSStructureTypes structureType)
        {
            #region Method without syntax tree
            if (structureType == EnumJSStructureTypes.Array)
            {
                // The trailing semicolon is part of the match, so it is consumed by the
                // replacement below.
                MatchCollection arrayMatches = new Regex(@"(new)\s+\w*(Array)\s*(\(\s*\w+(,\s*\w+)*\s*\))?;").Matches(js);
                int arrayIndex = 0;
                // Loops until no "new Array" construction remains, re-matching against the edited
                // text each time rather than walking the original collection.
                while (arrayMatches.Count > 0)
                {
                    Match arrayMatch = arrayMatches[arrayIndex];
                    if (string.IsNullOrEmpty(arrayMatch.ToString()))
                    {
                        arrayIndex++;
                        continue;
                    }

                    // Example: "new Array(a, b);" first becomes "new Array[a, b];", then the
                    // bracket regex finds "new Array[" and the next step leaves "[a, b];".
                    if (arrayMatch.ToString().Contains("(") && arrayMatch.ToString().Contains(")"))
                    {
                        Regex arrayBracketRegex = new Regex(@"(new)\s+\w*(Array\s*\[)");
                        js = js.Replace(arrayMatch.ToString(), arrayMatch.ToString().Replace("(", "[").Replace(")", "]"));
                        arrayMatch = arrayBracketRegex.Match(js);
                    }

                    // Without arguments, the whole match such as "new Array;" is replaced by "[".
                    js = js.Replace(arrayMatch.ToString(), "[");
                    arrayMatches = new Regex(@"(new)\s+\w*(Array)\s*(\(\s*\w+(,\s*\w+)*\s*\))?;").Matches(js);
                }

                return js;
            }

            // Names of C# variables of the requested type; each name drives its own rewrite pass
            // over js further down.
            List<string> refs = new List<string>();
            // Matches "List<...> name =" or "List<...> name;", with or without the
            // System.Collections.Generic prefix; the greedy "<.*>" spans nested generic arguments.
            Regex declarationRegex = new Regex("(" + structureType.ToString() + "|System.Collections.Generic." + structureType.ToString() + @")( )*<.*>\s+(\w+(\w*|\d*))\s*(=|;)");
            int startIndex = 0;
            MatchCollection declarations = declarationRegex.Matches(cs, startIndex);

            foreach (Match listMatch in declarations)
            {
                // Only List declarations are scanned for extra comma-separated variables, as in
                // "List<int> a = x, b = y;".
                if (structureType.ToString() == "List")
                {
                    // The statement runs from the match start up to, but not including, the next
                    // ';' in cs.
                    string statement = cs.Substring(listMatch.Index, cs.IndexOf(';', listMatch.Index) - listMatch.Index);
                    // Splitting is done only when the two filtered character counts are equal, so
                    // commas inside unbalanced text are not treated as separators.
                    if (statement.Contains(',') && statement.Count(DelegateCache.DelegateCache2.StatementCharFilterA) == statement.Count(DelegateCache.DelegateCache2.StatementCharFilterB))
                    {
                        string[] parts = statement.Split(',', StringSplitOptions.None);
                        // Part 0 holds the declared type and first name, which the loop below
                        // collects, so only the later parts are checked for "name =".
                        for (int partIndex = 1; partIndex < parts.Length; partIndex++)
                        {
                            if (parts[partIndex].Contains('='))
                            {
                                refs.Add(parts[partIndex].Substring(0, parts[partIndex].IndexOf('=')).Trim());
                            }
                        }
                    }
                }
            }

            // Takes the first remaining declaration each round and then re-matches after it, so
            // every declaration is visited once, in order.
            while (declarations.Count > 0)
            {
                startIndex = declarations[0].Index + declarations[0].Length;
                int pos = declarations[0].Length - 1;
                if (pos > -1)
                {
                    string declaration = declarations[0].ToString();
                    if (declaration.Count(DelegateCache.DelegateCache2.StatementCharFilterA) == declaration.Count(DelegateCache.DelegateCache2.StatementCharFilterB))
                    {
                        char c = declaration[pos];
                        // Walks back from the match end over trailing '=', ' ' and ';'; for
                        // "List<int> items = " this stops on the 's' of "items".
                        while (c.Equals('=') || c.Equals(' ') || c.Equals(';'))
                        {
                            pos--;
                            c = declaration[pos];
                        }

                        int nameEnd = pos + 1;
                        c = declaration[pos];
                        // Continues back to the space or '>' before the name, giving "items" as
                        // the text between the two positions.
                        while (!c.Equals(' ') && !c.Equals('>'))
                        {
                            pos--;
                            c = declaration[pos];
                        }

                        int nameStart = pos + 1;
                        declaration = declaration.Substring(nameStart, nameEnd - nameStart).Trim();
                        // Duplicates and names beginning with "(" are skipped.
                        if (!refs.Contains(declaration) && !declaration.StartsWith("("))
                        {
                            refs.Add(declaration);
                        }
                    }
                }

                declarations = declarationRegex.Matches(cs, startIndex);
            }

            foreach (string refName in refs)
            {
                // Alternatives cover a typed declaration with new or null, a bare declaration, any
                // use as "name.", "name =" or "name[", and PHI lines that mention the name, each
                // in short and fully qualified form.
                Regex re = new Regex(string.Format(
                                     structureType.ToString() + @"( )*<.*>( )+{0}( )*=( )*(new( )+" + structureType.ToString() + @"( )*<.*>( )*(.*)( )*|null);" +
                                     @"|" + structureType.ToString() + @"( )*<.*>( )*{0}( )*;" +
                                     @"|{0}(\.|( )*=|\[).*;?" +
                                     @"|PHI(.*){0}(.*);" +
                                     @"|System.Collections.Generic." + structureType.ToString() + @"( )*<.*>( )+{0}( )*=( )*(new( )+System.Collections.Generic." + structureType.ToString() + @"( )*<.*>( )*(.*)( )*|null);" +
                                     @"|System.Collections.Generic." + structureType.ToString() + @"( )*<.*>( )*{0}( )*;" +
                                     @"|{0}(\.|( )*=|\[).*;?" +
                                     @"|PHI(.*){0}(.*);",
                                     refName));
                // Produces "new JSList()" or "new JSDictionary()".
                string newTempVarType = "new JS" + structureType.ToString() + "()";
                MatchCollection matches = re.Matches(js);
                int matchIndex = 0;

                while (matches.Count > 0)
                {
                    Match match = matches[matchIndex];
                    if (string.IsNullOrEmpty(match.ToString()))
                    {
                        matchIndex++;
                        continue;
                    }

                    // Only the fully qualified constructor is rewritten here; shorter forms fall
                    // through to the branches below.
                    if (match.ToString().Contains("new System.Collections.Generic." + structureType.ToString()))
                    {
                        int fromScriptLine = js.IndexOf("new System.Collections.Generic." + structureType.ToString(), match.Index);
                        int endLine = js.IndexOf(";", fromScriptLine);
                        // For a List statement with several declarators, the edit stops at the
                        // first comma so later initializers stay intact.
                        if (structureType.ToString() == "List" && js.Substring(fromScriptLine, endLine - fromScriptLine).Contains(","))
                        {
                            endLine = js.IndexOf(",", fromScriptLine);
                        }

                        string oldLine = js.Substring(fromScriptLine, endLine - fromScriptLine);
                        // string.Replace swaps every identical copy of this constructor text in
                        // js, not only the one inside the current match.
                        js = js.Replace(oldLine, newTempVarType);
                        // Resumes after the inserted constructor, so the new text is not matched
                        // again.
                        matches = re.Matches(js, js.IndexOf(newTempVarType, match.Index) + newTempVarType.Length);
                    }
                    else if (!match.ToString().StartsWith("PHI"))
                    {
                        if (match.ToString().Contains(".get_Item$$TKey"))
                        {
                            int indexOfNew = js.IndexOf("$$TKey", match.Index);
                            js = js.Remove(indexOfNew, 6);
                            // The resume point moves back by the removed length, keeping it at the
                            // end of the shortened match.
                            matches = re.Matches(js, match.Index + match.Length - 6); //6 is the length of "$$TKey", removed above
                        }
                        else if (match.ToString().Contains(".set_Item$$TKey"))
                        {
                            int indexOfNew = js.IndexOf("$$TKey", match.Index);
                            js = js.Remove(indexOfNew, 6);
                            matches = re.Matches(js, match.Index + match.Length - 6);
                        }
                        else
                        {
                            matches = re.Matches(js, match.Index + match.Length);
                        }
                    }
                    else if (structureType == EnumJSStructureTypes.Dictionary)
                    {
                        // For "d" this yields "d.dicKeys, d.dicValues", which replaces the first
                        // occurrence of the name inside the PHI match.
                        string newVarName = string.Format(@"{0}{1}, {0}{2}", refName, ".dicKeys", ".dicValues");
                        js = js.Remove(match.Index + match.ToString().IndexOf(refName), refName.Length);
                        js = js.Insert(match.Index + match.ToString().IndexOf(refName), newVarName);
                        matches = re.Matches(js, js.IndexOf(newVarName, match.Index) + newVarName.Length);
                    }
                    else
                    {
                        // A PHI line for a List is left unchanged, and scanning resumes after it.
                        matches = re.Matches(js, js.IndexOf(match.ToString(), match.Index) + match.ToString().Length);
                    }

                    // Each new MatchCollection starts from the resume point, so its first element
                    // is always the next match to handle.
                    matchIndex = 0;
                }
            }

            // The array branch returns early; List and Dictionary rewrites end here.
            return js;
            #endregion Method without syntax tree
        }
    }
}
