/*
 * Rewrites script text around tag access. A private method removes ScriptTagWrapper constructor
 * and op_Implicit call wrappers, keeping each call's argument text. InjectUpdateTagCode indents a
 * script that mentions ScriptTagValues. After each regex-matched assignment whose tag keys appear
 * before its first "=", it inserts an UpdateTagsInServer call listing those keys. Inserted lengths
 * are summed so that later match positions, found in the unmodified text, still line up.
 */
using Editors;

using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;

using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using UserControl = System.Windows.Controls.UserControl;
using Image = System.Windows.Controls.Image;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;
using ToolTipService = System.Windows.Controls.ToolTipService;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects;
using Graphics.Dialogs.Controls;
using Graphics.Dialogs;
using System.Windows.Media.Animation;
using Kernel.Properties;
using System.Windows.Shapes;
using ConfigSuite.Security;
using System.Linq.Expressions;
using DynamicExpresso;

namespace Graphics {
    public partial class GDocument : 
        AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler {

        /// <summary>
        /// Transform script safe for tags
        /// </summary>
        /// <param name="s">String to convert</param>
        /// <returns>Script without the tag wrapper constructor and conversion calls</returns>
        private string StripScriptTagWrapperCalls(string s) {
            // Each pass removes the first remaining constructor call, so the loop ends once none
            // is left or a call has no matching parenthesis. Example: "x = new
            // Kernel.Tag.ScriptTagWrapper.ctor(f(1))" becomes "x = f(1)".
            while (s.Contains("new Kernel.Tag.ScriptTagWrapper.ctor")) {
                int ctorIndex = s.IndexOf("new Kernel.Tag.ScriptTagWrapper.ctor");
                if (ctorIndex < 0)
                    break;
                // Any text between the call name and its "(" is dropped along with the name.
                int startIndex = s.IndexOf("(", ctorIndex);
                if (startIndex < 0)
                    break;
                // The ")" that closes the "(" opened after the call name, counting nested pairs.
                int endIndex = s.GetClosingCharIndex(startIndex, '(', ')');
                if (endIndex < 0)
                    break;
                // Keeps only the text between the call's "(" and its matching ")",
                // dropping the call prefix and both parentheses.
                s = s.Substring(0, ctorIndex) + s.Substring(startIndex + 1, endIndex - startIndex - 1) + s.Substring(endIndex + 1);
            }

            // Conversion calls are stripped after constructors, in the same way.
            while (s.Contains("Kernel.Tag.ScriptTagWrapper.op_Implicit")) {
                var opIndex = s.IndexOf("Kernel.Tag.ScriptTagWrapper.op_Implicit");
                if (opIndex < 0)
                    break;
                int startIndex = s.IndexOf("(", opIndex);
                if (startIndex < 0)
                    break;
                int endIndex = s.GetClosingCharIndex(startIndex, '(', ')');
                if (endIndex < 0)
                    break;
                s = s.Substring(0, opIndex) + s.Substring(startIndex + 1, endIndex - startIndex - 1) + s.Substring(endIndex + 1);
            }
            // Returns the input unchanged when neither call appears.
            return s;
        }

        /// <summary>
        /// Prepends ident to the script and to each inserted line, and puts an UpdateTagsInServer
        /// call after each tag assignment.
        /// </summary>
        public string InjectUpdateTagCode(string jsCode, string ident) {
            // Without ScriptTagValues the code is returned as given, without the ident prefix.
            if (!jsCode.Contains("ScriptTagValues"))
                return jsCode;

             var resultCode = ident + jsCode;

            var tags = new List<string>();
            string newCode = "";
            int levelModify = 0;
            // Matches are collected from resultCode as it is here, so their indexes refer to the
            // text before any insertion; levelModify adds back the length inserted so far.
            foreach (System.Text.RegularExpressions.Match assignMatch in Kernel.Helpers.RegularExpressions.ScriptTagAssignOperation.Matches(resultCode)) {
                var position = assignMatch.Index + levelModify;
                var valueString = resultCode.Substring(position, assignMatch.Length);

                //Operators "=" inside scripttag
                int operatorEquals = valueString.IndexOf("=");

                //Find all tags in script
                int idx = 0;
                // Only keys whose first occurrence in the match lies before its first "=" are
                // kept; if the match has no "=", IndexOf gives -1 and no key qualifies.
                System.Collections.Generic.List<string> tagsList = ExtractGetKeyCalls(assignMatch.Value);
                while (idx < tagsList.Count) {

                    //Position of tag
                    int opEqIndex = valueString.IndexOf(tagsList[idx]);

                    //Tag before operator "="
                    if (opEqIndex < operatorEquals) {
                        //Insert tag name on complete element
                        if (!tags.Contains(tagsList[idx]))
                            tags.Add(tagsList[idx]);
                    }
                    idx += 1;
                }

                //insert new code
                if (tags.Count > 0) {
                    // Example: with ident "  " and tags A and B the inserted text is "\n
                    // UpdateTagsInServer(A,B);", 27 characters, which are then added to
                    // levelModify.
                    newCode = "\n" + ident + "UpdateTagsInServer(" + string.Join(",", tags.ToArray()) + ");";
                    var matchPosition = resultCode.IndexOf(assignMatch.Value, position);
                    // The call goes before the next line break after the match, so it follows the
                    // rest of that line; with no later line break it is appended right after the
                    // match.
                    if (resultCode.IndexOf('\n', matchPosition) > -1)
                        resultCode = resultCode.Insert(resultCode.IndexOf('\n', matchPosition), newCode);
                    else resultCode = resultCode.Insert(matchPosition + assignMatch.Value.Length, newCode);

                    //Clear tags list
                    tags.Clear();
                    //shift value 
                    levelModify += newCode.Length;
                }
            }

            // Each inserted call names only the keys of its own match, because the list is cleared
            // after every insert.
            return resultCode;
        }
    }
}
