/*
 * Rewrites C#-style script text into JavaScript-ready text using string and regular-expression
 * edits. Dictionary declarations and the lines that use them are cut out and replaced by a
 * generated declaration at the top of the script. References to System.Random and System.IO.File
 * are swapped for JSRandom and PHIFile. After each SelectedArrayIndex setter call, a snippet is
 * inserted that syncs the first MultiTagViewer in Items. Each method takes the script and returns
 * a new string, and no state is kept between calls.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using System.Linq;
using System.Text.RegularExpressions;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// Removes each Dictionary declaration, together with every statement that assigns to,
        /// indexes or dereferences the declared name, and puts BuildEmptyDeclaration's text for
        /// that name at the start of the script.
        /// </summary>
        private string MoveDictionaryDeclarations(string a)
        {
            string variableJS = a;

            int index = variableJS.IndexOf("Dictionary");
            while (index > -1)
            {
                // Every "Dictionary" must be followed by a ";", or the computed length is negative
                // and Substring throws.
                string declaration = variableJS.Substring(index, variableJS.IndexOf(";", index) - index + 1);
                // For "Dictionary<string,int> d = new Dictionary<string,int>();" the text runs
                // from just after the first ">" to the "=", so typeName is "d".
                int iBegin = declaration.IndexOf(">") + 1;
                int iEnd;
                if (declaration.Contains("="))
                    iEnd = declaration.IndexOf("=");
                else
                    iEnd = declaration.IndexOf(";");
                string typeName = declaration.Substring(iBegin, iEnd - iBegin).Trim();

                // The pattern has three alternatives: a declaration initialised with new
                // Dictionary or null, a bare declaration, or a statement starting with the name
                // followed by ".", "=" or "[" up to a ";". The name goes into the pattern
                // unescaped.
                var re = new Regex(string.Format(@"Dictionary( )*<.*>( )*{0}( )*=( )*(new( )+Dictionary( )*<.*>( )*(.*)( )*|null);|Dictionary( )*<.*>( )*{0}( )*;|{0}(\.|( )*=|\[).*;", typeName));

                var matches = re.Matches(variableJS);
                // Matching is rerun after every removal because each cut shifts the positions of
                // later matches.
                while (matches.Count > 0)
                {
                    Match m = matches[0];
                    variableJS = variableJS.Remove(m.Index, m.Length);
                    matches = re.Matches(variableJS);
                }

                // Removing leading newlines keeps blank lines from piling up between the prepended
                // declaration and the remaining code.
                while (variableJS.StartsWith("\r\n") || variableJS.StartsWith("\n"))
                {
                    if (variableJS.StartsWith("\n"))
                        variableJS = variableJS.Remove(0, "\n".Length);
                    else
                        variableJS = variableJS.Remove(0, "\r\n".Length);
                }

                // Each new declaration is prepended, so the search below restarts from the
                // beginning. The loop ends only when no "Dictionary" text remains.
                variableJS = BuildEmptyDeclaration(typeName, true) + variableJS;
                index = variableJS.IndexOf("Dictionary");
            }
            return variableJS;
        }

        public string ParseRandom(string js)
        {
            string variableJS = js;

            int c = 0;
            Match m;

            // The dot in the pattern matches any character, not only a literal dot.
            var matches = new Regex("new System.Random").Matches(variableJS);

            while (matches.Count > 0)//System.Random is not available in JavaScript, so JSRandom is used instead
            {
                // A match of this pattern is never empty, so c stays 0. Each pass replaces the
                // first match and then searches again, ending once none remain.
                m = matches[c];
                if (!string.IsNullOrEmpty(m.ToString()))
                {
                    var reg = new Regex("new System.Random");
                    variableJS = variableJS.Remove(m.Index, m.ToString().Length);
                    variableJS = variableJS.Insert(m.Index, "new JSRandom");
                    //reset regex...
                    m = null;

                    new System.Random().Next();
                    matches = reg.Matches(variableJS);
                }
                else
                {
                    c++;
                }
            }
            return variableJS;
        }

        public string ParseFileFunctions(string js)
        {
            string variableJS = js;

            int c = 0;
            Match m;

            // The dots in this pattern match any character, so "System.IO.File." and similar
            // spellings are replaced the same way.
            var matches = new Regex("System.IO.File.").Matches(variableJS);

            if (matches != null)
            {
                while (matches.Count > 0)
                {
                    // As in ParseRandom, only the first match is ever replaced before rescanning,
                    // so c stays 0.
                    m = matches[c];
                    if (!string.IsNullOrEmpty(m.ToString()))
                    {
                        var reg = new Regex("System.IO.File.");
                        variableJS = variableJS.Remove(m.Index, m.ToString().Length);
                        variableJS = variableJS.Insert(m.Index, "PHIFile.");
                        //reset regex...
                        m = null;

                        matches = reg.Matches(variableJS);
                    }
                    else
                    {
                        c++;
                    }
                }
                matches = null;
            }
            return variableJS;
        }
        public string ParseSetSelectedArrayIndex(string code)
        {

            string variableJS = code;

            char[] c = { ' ', '+', '-', '*', '/', '(', ')', ';', '\r', '\n', '\t', '!' };


            // The leading dot and the greedy ".*" make each match run from the character before
            // "set_" to the last ")" on that line.
            var selectMatches = new Regex(@".set_SelectedArrayIndex\(.*\)").Matches(variableJS);
            Match selectM;

            // Walking backwards means text inserted after a later match does not move the start
            // positions of earlier matches.
            for (int d = selectMatches.Count - 1; d >= 0; d--)
            {
                selectM = selectMatches[d];
                if (!string.IsNullOrEmpty(selectM.ToString()))
                {

                    // The text before the call is cut back after the last delimiter until none is
                    // left. For example, "x = a + grid1" becomes "grid1".
                    string objectName = variableJS.Substring(0, selectM.Index);

                    bool isSplit = true;
                    while (isSplit)
                    {
                        isSplit = false;
                        for (int i = 0; i < c.Length; i++)
                        {
                            if (objectName.Contains(c[i]))
                            {
                                objectName = objectName.Substring(objectName.LastIndexOf(c[i]) + 1);
                                isSplit = true;
                                break;
                            }
                        }
                    }

                    // Only the first MultiTagViewer is used. If there is none, the script is left
                    // unchanged for this call.
                    MultiTagViewer m = Items.FirstOrDefault(di => di is MultiTagViewer) as MultiTagViewer;

                    if (m != null)
                    {
                        // The snippet goes right after the first ";" following the matched call.
                        int insertAt = variableJS.IndexOf(";", selectM.Index + selectM.ToString().Length) + 1;

                        string c1 = string.Empty;

                        // When SelectedIndex is bound to a tag expression, the parsed expression
                        // is assigned the object's selectedArrayIndex, guarded against undefined.
                        if (m.SelectedIndex.LogicalExpr != null && m.SelectedIndex.LogicalExpr.HasTagExpression)
                        {
                            string c2;
                            string si = m.ParentDocument.Parse(m.SelectedIndex.Expression, out c2, false, false);
                            si = si.TrimEnd('\n');
                            c1 = c1 + "\nif(" + si + " != undefined)\n";
                            c1 = c1 + "{\n\t\t\t" + si + " = " + objectName + ".selectedArrayIndex;\n}\n";
                        }
                        else
                        {
                            // Otherwise the generated jQuery walks the viewer's table rows. If
                            // selectedArrayIndex is outside 0 to rowCount-1, it clears the
                            // highlight. If a row's position equals selectedArrayIndex, it moves
                            // the highlight to that row.
                            c1 = c1 + "\n$('#tbl" + m.Name.Text + " > tbody').find('tr').each(function () {\n" +
                                 "\t\tvar line = $(this);\n";

                            c1 = c1 + "\tif(" + m.Name.Text + ".selectedArrayIndex < 0 || " + m.Name.Text + ".selectedArrayIndex >= " + m.Name.Text + ".rowCount) {\n" +
                              "\t\t$(\"#tbl" + m.Name.Text + " .highlight\").removeClass(\"highlight\");\n" +
                              "\t\treturn;" + "\n\t}\n";

                            c1 = c1 + "\telse if(line.index().toString() == " + m.Name.Text + ".selectedArrayIndex) {\n" +
                                 "\t\t$(\"#tbl" + m.Name.Text + " .highlight\").removeClass(\"highlight\");\n" +
                                 "\t\tline.addClass(\"highlight\");\n" +
                                 "\t\treturn;" + "\n\t}\n\n});";
                        }

                        variableJS = variableJS.Substring(0, insertAt) + c1 + variableJS.Substring(insertAt);
                    }
                }
            }
            return variableJS;

        }
    }
}
