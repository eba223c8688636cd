/*
 * Validates tag-related text in the editors: a WPF validation rule checks a single tag-name input,
 * and a script checker looks for `@name` tag references in script text. Script checking first
 * strips comments with SourceComments, cleans quoted text when a double quote is present, then
 * walks the regex matches. For each match it checks the name against TagManager, offers to create
 * missing tags, and compares constant vector or matrix indices with the vector sizes. Static flags
 * isValidating and ValidateScriptTag are shared by every instance and caller. The instance field
 * oldTagName carries the last checked tag name from one ValidateScript call to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Exceptions;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Editors.Controls.Validation
{
    /// <summary>
    /// Used as a binding ValidationRule for name fields, and through the static helpers for whole
    /// scripts.
    /// </summary>
    public class TagsValidationRules : ValidationRule
    {
        /// <summary>
        /// Left null until the first Validate call, which then fills it from TagManager.ValidSintax
        /// unless a caller set SintaxRule first.
        /// </summary>
        Regex m_SintaxRule;
        string m_CustomMessage;
        bool m_CustomMessageIsFieldName;
        /// <summary>
        /// Raised while ValidateScript walks its tag matches and while ValidateTag looks a tag up,
        /// then lowered again.
        /// </summary>
        public static bool isValidating = false;
        /// <summary>
        /// Set to true when the user declines to create a missing tag; while true, a name equal to
        /// oldTagName is skipped in the script loop.
        /// </summary>
        public static bool ValidateScriptTag;
        /// <summary>
        /// Cleared at the start of each ValidateScript call and set to the last processed tag name
        /// once its loop finishes.
        /// </summary>
        public string oldTagName;

        /// <summary>
        /// By default the message is a field label that is inserted into the invalid-string format
        /// text.
        /// </summary>
        public TagsValidationRules()
        {
            m_CustomMessage = StringTable.Validations_FieldName;
            m_CustomMessageIsFieldName = true;
        }

        public Regex SintaxRule
        {
            set { m_SintaxRule = value; }
            get { return m_SintaxRule; }
        }

        public string CustomMessage
        {
            set { m_CustomMessage = value; }
            get { return m_CustomMessage; }
        }

        public bool CustomMessageIsFieldName
        {
            set { m_CustomMessageIsFieldName = value; }
            get { return m_CustomMessageIsFieldName; }
        }

        /// <summary>
        /// Null input fails at once. Non-matching, non-empty text fails with the syntax message,
        /// and anything else must then pass the reserved-words check.
        /// </summary>
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string text = value as string;

            if (m_SintaxRule == null)
                SintaxRule = TagManager.ValidSintax;

            if (text != null)
            {
                // An empty string skips the syntax failure and falls through to the reserved-words
                // check.
                if (!m_SintaxRule.IsMatch(text) && text != "") //Se não for válido
                {
                    // When the flag is false, CustomMessage is shown as the whole message rather
                    // than as a field name inside the standard text.
                    if (m_CustomMessageIsFieldName)
                        return new ValidationResult(false, string.Format(StringTable.StringValidationRules_InvalidString, m_CustomMessage));
                    else
                        return new ValidationResult(false, m_CustomMessage);

                }
                else
                {
                    if (new ReservedWords().IsValid(value.ToString()))
                        return new ValidationResult(true, null);
                    else
                    {
                        // A reserved-word hit is also logged as a warning tagged with the active
                        // view, so it shows up in the message log as well as on the control.
                        Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.Log_InvalidTokenMessage, text), WPFHelpers.WPFHelper.GetActiveView() + " - ScreenTag",
                            null, WPFHelpers.WPFHelper.GetActiveViewPath()));
                        return new ValidationResult(false, string.Format(StringTable.Log_InvalidTokenMessage, text));
                    }
                }
            }
            else
                return new ValidationResult(false, StringTable.StringValidationRules_EmptyorNullString);

        }

        /// <summary>
        /// Valida se a script tem apenas ITags
        /// </summary>
        public static bool ValScript(string script)
        {
            return ValScript(script, false);
        }

        /// <summary>
        /// Each call uses a fresh instance, so the oldTagName of the previous static call is not
        /// carried over; the static flags still are.
        /// </summary>
        public static bool ValScript(string script, bool validateSyntax, bool showMessageBox = true, bool acceptsOnlyITag = true)
        {
            TagsValidationRules v = new TagsValidationRules();

            return v.ValidateScript(script, validateSyntax, showMessageBox, acceptsOnlyITag);
        }

        /// <summary>
        /// A valid script gets the OK brush at thickness 1, and an invalid one gets the error brush
        /// at thickness 2 so it stands out. If a resource is missing, TryFindResource yields null
        /// and the border brush becomes null.
        /// </summary>
        public static void ValidateBorderScript(Border b, bool validScript)
        {
            if (validScript)
            {
                b.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptOkStyle");
                b.BorderThickness = new Thickness(1);
            }
            else
            {
                b.BorderBrush = (Brush)Application.Current.TryFindResource("ScriptErrorStyle");
                b.BorderThickness = new Thickness(2);
            }
        }

        public bool ValidateScript(string sText)
        {
            return ValidateScript(sText, false);
        }

        /// <summary>
        /// The result starts true and is cleared by any unknown or reserved tag name, any
        /// out-of-range constant index, or any exception. With showMessageBox false, missing tags
        /// fail silently, but reserved names still pop a message box.
        /// </summary>
        public bool ValidateScript(string sText, bool validateSyntax, bool showMessageBox = true, bool acceptsOnlyITag = true)
        {
            bool valid = true;

            string str = "";

            List<TextToEscape> matchList = new List<TextToEscape>();

            // Comments are removed in both branches. Quote handling only runs when a double quote
            // is present.
            if (sText.Contains('\"'))
            {
                //Get strings and store localy
                str = LogicalHelper.CleanQuotes(SourceComments.TakeCommentsOut(sText), ref matchList);
            }
            else
                str = SourceComments.TakeCommentsOut(sText);

            try
            {
                List<Capture> ScriptTagsAsList = new List<Capture>();

                // Matches of the two-at form are kept so the single-at pass below can skip the
                // second `@` of each one.
                if (str.Contains("@@"))
                {
                    System.Collections.Generic.ICollection<Match> iScriptTags = TagManager.ValidSintaxWithATAT.Matches(str);

                    foreach (Match match in iScriptTags)
                        ScriptTagsAsList.Add(match);
                }

                ICollection<Match> iiTags = TagManager.ValidSintaxWithAT.Matches(str);

                // With validateSyntax, an `@` that yields no valid match throws; the outer catch
                // turns that into false. The non-short-circuit `&` evaluates both sides.
                if (iiTags.Count == 0 & validateSyntax)
                {
                    if (str.Contains('@'))
                        throw new InvalidTagSyntaxException(StringTable.TagScriptSyntaxError);
                }

                isValidating = true;

                string tagName = "";
                oldTagName = "";

                List<string> addedTags = new List<string>();

                foreach (Match m in iiTags)
                {
                    char ch;

                    bool tagAdded = false;
                    foreach (Capture match in ScriptTagsAsList)
                    {
                        // For example, with "@@X" at index 0, the two-at match sits at 0 and the
                        // single-at match at 1, so the tag is skipped here.
                        if (m.Index == match.Index + 1)
                            tagAdded = true;
                    }

                    if (tagAdded)
                        continue;

                    if (m.Index > 0)
                    {
                        // An `@` right after a word character, such as "a@B", is not treated as a
                        // tag reference.
                        ch = str[m.Index];
                        if (ch.Equals('@'))
                        {
                            Regex rgx = new Regex(@"^\w+$");
                            ch = str[m.Index - 1];

                            if (rgx.IsMatch(ch.ToString()))
                                continue;
                        }
                    }

                    // Repeated references to the same text are checked only once per script.
                    if (addedTags.Contains(m.Value))
                    {
                        continue;
                    }

                    addedTags.Add(m.Value);

                    //Only ITags (@)
                    tagName = m.Value.Split('@')[1];

                    // oldTagName is cleared before the loop, so during this call it equals tagName
                    // only for an empty name.
                    if (ValidateScriptTag && tagName == oldTagName)
                        continue;

                    // Reserved names always show a message box, whatever showMessageBox says.
                    if (!TagManager.IsValidTagName(tagName, true))
                    {
                        WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(StringTable.TagName_InvalidTagName_ReservedWord, tagName.ToUpper()));
                        valid = false;
                        continue;
                    }

                    // Tag lookup is by upper-case name. The script stays invalid unless the user
                    // is prompted and the new-tag dialog is not cancelled.
                    if (!TagManager.TagsMap.ContainsKey(tagName.ToUpper()))
                    {
                        bool validBefore = valid;
                        valid = false;

                        // No prompt appears during application-wide validation or when messages
                        // are suppressed, so valid stays false.
                        if (!LogicalCompiler.ValidatingApplication && showMessageBox)
                        {
                            MessageBoxResult mr = WPFHelpers.MockHelper.Mock.notification.Show(Application.Current.MainWindow, string.Format(StringTable.NewTag_Question, tagName),
                                StringTable.Notification, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                            if (mr == MessageBoxResult.Yes)
                            {
                                bool? res;

                                NewTag nt = new NewTag(tagName)
                                {
                                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                                    Owner = Application.Current.MainWindow
                                };

                                res = nt.ShowDialog();

                                // Closing the new-tag dialog without confirming leaves the script
                                // invalid; any other result keeps the result of the earlier tags.
                                if (res == false)
                                    valid = false;
                                else
                                    valid = validBefore;
                            }
                            else if (mr == MessageBoxResult.No)
                            {
                                WPFHelpers.MockHelper.Mock.notification.Show(Application.Current.MainWindow, string.Format(StringTable.InvalidTagName, tagName), StringTable.Notification);
                                // Remembers the refusal so that later runs can skip the previously
                                // checked name.
                                ValidateScriptTag = true;
                                valid = false;
                            }
                        }

                        // After the dialog, the tag is not looked up again in this pass.
                        continue;
                    }

                    object t = TagManager.TagsMap[tagName.ToUpper()];

                    // Only fixed-size vectors get index checks; scalars and dynamic vectors are
                    // accepted once found.
                    if (!(t is AbstractVector))
                        continue;

                    if (t is DynamicVector)
                        continue;

                    // A name that ends the string has no index after it.
                    if (str.Length <= m.Index + tagName.Length + 1)
                        continue;

                    // The bracket must follow the name directly: for "@V[3]" at index 0, position
                    // 0+1+1=2 holds '['.
                    if (str[m.Index + tagName.Length + 1] != '[')
                        continue;

                    // The first ']' after the match closes the index; for "@V[3]" it is at 4.
                    if (str.IndexOf("]", m.Index) <= 0)
                        continue;

                    try
                    {
                        bool validBefore = valid;
                        // Cleared up front so that every `continue` below leaves the script
                        // invalid; only reaching the restore keeps the earlier result.
                        valid = false;

                        int index = -1;
                        // For "@V[3]" this takes from index 3 up to 4, giving "3".
                        string tagValue = str.Substring(m.Index + tagName.Length + 2, str.IndexOf("]", m.Index) - (m.Index + tagName.Length + 2));
                        // A one-based line number from the count of '\r'-split pieces before the
                        // match. For example, "a\r\nb\r\n" gives 3 pieces, so "3".
                        string line = str.Substring(0, m.Index).Split('\r').Length.ToString();

                        if (t is Vector1Dim)
                        {
                            // A non-numeric index, such as a variable, skips the bound check and
                            // keeps the earlier result.
                            if (int.TryParse(tagValue, out index))
                            {
                                // Indices are zero-based, so an index equal to the size is
                                // rejected; only the upper bound is compared.
                                if (index >= ((Vector1Dim)t).Size1.ValueInt)
                                {
                                    Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidVectorIndex, tagName, ((Vector1Dim)t).Size1.ValueInt),
                                        WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                    continue;
                                }
                            }
                        }

                        // Matrix indices are checked only when the text has a comma; each part is
                        // trimmed before parsing.
                        if ((t is Vector2Dim) && tagValue.Contains(","))
                        {
                            if (int.TryParse(tagValue.Split(',')[0].Trim(), out index) && index >= ((Vector2Dim)t).Size1.ValueInt)
                            {
                                Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidMatrixIndex, tagName, ((Vector2Dim)t).Size1.ValueInt, "X"),
                                    WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                continue;
                            }

                            if (int.TryParse(tagValue.Split(',')[1].Trim(), out index) && index >= ((Vector2Dim)t).Size2.ValueInt)
                            {
                                Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidMatrixIndex, tagName, ((Vector2Dim)t).Size2.ValueInt, "Y"),
                                    WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                continue;
                            }
                        }

                        if ((t is Vector3Dim) && tagValue.Contains(","))
                        {
                            if (int.TryParse(tagValue.Split(',')[0].Trim(), out index) && index >= ((Vector3Dim)t).Size1.ValueInt)
                            {
                                Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidMatrixIndex, tagName, ((Vector3Dim)t).Size1.ValueInt, "X"),
                                    WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                continue;
                            }

                            if (int.TryParse(tagValue.Split(',')[1].Trim(), out index) && index >= ((Vector3Dim)t).Size2.ValueInt)
                            {
                                Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidMatrixIndex, tagName, ((Vector3Dim)t).Size2.ValueInt, "Y"),
                                    WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                continue;
                            }

                            // With only two comma parts this indexing throws, and the catch below
                            // leaves the script invalid.
                            if (int.TryParse(tagValue.Split(',')[2].Trim(), out index) && index >= ((Vector3Dim)t).Size3.ValueInt)
                            {
                                Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(StringTable.TagException_InvalidMatrixIndex, tagName, ((Vector3Dim)t).Size3.ValueInt, "Z"),
                                    WPFHelpers.WPFHelper.GetActiveView(), line, WPFHelpers.WPFHelper.GetActiveViewPath()));
                                continue;
                            }
                        }

                        valid = validBefore;
                    }
                    catch
                    {
                        // An exception skips the restore, so valid stays false for this script.
                        continue;
                    }
                }

                oldTagName = tagName;
                isValidating = false;
            }
            catch (Exception)
            {
                // Also catches the syntax exception thrown above. isValidating is not lowered on
                // this path.
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// True only when the name resolves to a runtime tag that is not a dummy. With addressITag,
        /// the result must also be an ITag, or the `as` cast yields null.
        /// </summary>
        public static bool ValidateTag(string sText, bool addressITag = true)
        {
            bool b = false;

            ITypeString tg;
            string name;

            // Every `@` is removed, not just a leading one, and the name is upper-cased for the
            // lookup.
            name = sText.Replace('@'.ToString(), "").ToUpper();

            isValidating = true;

            if (addressITag)
                tg = TagManager.GetRuntimeTagFromTagName(name) as ITag;
            else
                tg = TagManager.GetRuntimeTagFromTagName(name);

            if (tg != null)
            {
                if (!TagManager.IsDummyTag(tg))
                    b = true;
                else
                    b = false;
            }
            else
                b = false;

            isValidating = false;

            return b;
        }
    }

    /// <summary>
    /// Strips // and /* */ comments from source text; kept apart from the WPF validation rule so that
    /// the runtime (no WPF) can call it.
    /// </summary>
    public static class SourceComments
    {
        public static string TakeCommentsOut(string text)
        {

            List<string> list = new List<string>();
            string str = string.Empty;
            bool BlockCommented = false;
            // Only '\n' is used to split, so a trailing '\r' stays on each line and the result
            // keeps its line endings.
            foreach (string line in text.Split('\n', System.StringSplitOptions.None))
            {
                str = RemoveInsideComments(line, ref BlockCommented);
                // Lines left empty after comment removal are dropped, so the output can have fewer
                // lines than the input.
                if (!string.IsNullOrEmpty(str))
                {
                    list.Add(str);
                }
            }
            return string.Join("\n", list.ToArray());
        }
        /// <summary>
        /// `a` is the line text and `c` is the in-block-comment flag, which is read and updated
        /// across calls.
        /// </summary>
        private static string RemoveInsideComments(object a, ref bool c)
        {
            int index = ((string)a).IndexOf("/*");
            int blockEnd = ((string)a).IndexOf("*/");
            int lineCommentStart = ((string)a).IndexOf("//");
            if (!c)
            {
                if ((index < 0) && (lineCommentStart < 0))
                {
                    return (string)a;
                }
                if ((index >= 0) && (lineCommentStart < 0))
                {
                    return SliceStart2(a, index, ref c);
                }
                if ((index < 0) && (lineCommentStart >= 0))
                {
                    return SliceEnd2(a, lineCommentStart);
                }
                if (index >= lineCommentStart)
                {
                    return SliceEnd2(a, lineCommentStart);
                }
                return SliceStart2(a, index, ref c);
            }
            if (blockEnd >= 0)
            {
                c = false;
                return ((string)a).Substring(blockEnd + 2);
            }
            // A line wholly inside a block comment becomes empty and is dropped by the caller.
            return "";
        }

        private static string SliceEnd2(object a, int start)
        {
            return ((string)a).Substring(0, start);
        }

        private static string SliceStart2(object a, int start, ref bool c)
        {
            int index = ((string)a).IndexOf("*/", start + 2);

            if (index < 0)
            {
                c = true;
                return ((string)a).Substring(0, start);
            }
            else
            {
                c = false;
                return ((string)a).Remove(start, (index - start) + 2);
            }
        }
    }
}
