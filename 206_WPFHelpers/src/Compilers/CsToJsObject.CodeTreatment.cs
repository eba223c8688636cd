using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers;

/// <summary>
///     Class that translate C# code to Javascript code (in many times it is still necessary to make few improvements
///     manually)
/// </summary>
public partial class CsToJsObject : IDisposable {
    #region Code treamtment before translate to Javascript

    /// <summary>
    ///     Treats the System.Net calls.
    /// </summary>
    /// <param name="codeToTreat">The code to treat.</param>
    /// <returns>code with System.Net calls removed</returns>
    public string JSCodeSystemNetTreatment(string codeToTreat) {
        string newCode = codeToTreat;
        Dictionary<string, string>.KeyCollection.Enumerator iterator = JsSystemNetReplacementList().Keys.GetEnumerator();

        while (iterator.MoveNext()) {
            string exToSearch = iterator.Current;
            // Each key is replaced wherever it occurs. A missing value removes the key from the
            // code.
            if (newCode.Contains(exToSearch)) {
                JsSystemNetReplacementList().TryGetValue(exToSearch, out string newString);
                newCode = newCode.Replace(exToSearch, newString ?? "");
            } }

        return newCode;
    }

    /// <summary>
    ///     Treats the operators.
    /// </summary>
    /// <param name="codeToTreat">The code to treat.</param>
    /// <param name="TemplateChildrenWebNames">Dictionary to translate microChart properties to webChart properties.</param>
    /// <param name="onlyTemplateTreatment"></param>
    /// <returns>code with operators adjusted</returns>
    public static string JSCodeOperatorsTreatment(string codeToTreat, Dictionary<string, string>? TemplateChildrenWebNames = null, bool onlyTemplateTreatment = false) {
        string newCode = codeToTreat;
        int tagValuesIndex = -1;

        if (!onlyTemplateTreatment) {
            // replaces basic classes that does not exist in javascript
            newCode = newCode.Replace("int.Parse(", "parseInt(");
            newCode = newCode.Replace("double.Parse(", "parseFloat(");
            newCode = newCode.Replace("float.Parse(", "parseFloat(");
            // new From project - changes made due to return of works that many times do not depend on the other parts of the code
            newCode = newCode.Replace("var ScriptTagValues[GetKey(",
                "ScriptTagValues[GetKey(");
            // Handles the tab-prefixed form as well. The plain replacement above already covers
            // this case, since it removes the same substring.
            newCode = newCode.Replace("\tvar ScriptTagValues[GetKey(",
                "\tScriptTagValues[GetKey(");
            // treats all of the basic conversion methods (that will be probably used less frequently in Xaml triggers, that's the main reason of converting Xaml to Javascript)
            newCode = newCode.Replace("System.Convert.ToDecimal(", "parseFloat(");
            newCode = newCode.Replace("System.Convert.ToDouble(", "parseFloat(");
            newCode = newCode.Replace("System.Convert.ToInt16(", "parseInt(");
            newCode = newCode.Replace("System.Convert.ToInt32(", "parseInt(");
            newCode = newCode.Replace("System.Convert.ToInt64(", "parseInt(");
            newCode = newCode.Replace("System.Convert.ToBoolean(", "ConvertToBoolean(");
            // Remove CSharp casts
            newCode = RemoveCSharpCast(newCode);
            // Removes the C# primitive datatypes
            newCode = RemoveSpecificStringFromCode("bool", newCode, "var");
            newCode = RemoveSpecificStringFromCode("string", newCode, "var");
            newCode = RemoveSpecificStringFromCode("float", newCode, "var");
            newCode = RemoveSpecificStringFromCode("double", newCode, "var");
            newCode = RemoveSpecificStringFromCode("int", newCode, "var");
            newCode = RemoveSpecificStringFromCode("bool\\[\\]", newCode, "var");
            newCode = RemoveSpecificStringFromCode("string\\[\\]", newCode, "var");
            newCode = RemoveSpecificStringFromCode("float\\[\\]", newCode, "var");
            newCode = RemoveSpecificStringFromCode("double\\[\\]", newCode, "var");
            newCode = RemoveSpecificStringFromCode("int\\[\\]", newCode, "var");
            // Search for all positions where Tag table is going to be actualized
            tagValuesIndex = newCode.IndexOf("\")]++;");
            int firstDecIndex = newCode.IndexOf("\")]--;");
            if (tagValuesIndex == -1 || (firstDecIndex >= 0 && firstDecIndex < tagValuesIndex))
                tagValuesIndex = firstDecIndex;
            // The nearest "++" or "--" update is taken each time.
            while (tagValuesIndex >= 0) {
                string tagName = "";

                // Scans backwards to the nearest double quote. If there is none, the scan stops at
                // position 0 and the tag name is everything before the match.
                for (int i = tagValuesIndex - 1; i >= 0; i--) {
                    if (newCode[i].ToString() == "\"")
                        break;
                    tagName = tagName.Insert(0, newCode[i].ToString()); }

                // Inserts after the six-character ")]++;" or ")]--;" match, so the server update
                // call follows the statement's semicolon. tagName holds the characters between the
                // previous double quote and the match, so the key passed to GetKey is the quoted
                // tag name.
                newCode = newCode.Insert(tagValuesIndex + 6, " UpdateTagsInServer(GetKey(\"" + tagName + "\"));");
                // The search starts one character after the old match, which now sits ahead of the
                // inserted text. The inserted call has no "]++;", so it is never matched again.
                int index = newCode.IndexOf("\")]++;", tagValuesIndex + 1);
                int decIndex = newCode.IndexOf("\")]--;", tagValuesIndex + 1);
                if (index < 0 || (decIndex >= 0 && decIndex < index))
                    index = decIndex;
                tagValuesIndex = index; } }

        // Templates handling (from project WebControls2)
        if (TemplateChildrenWebNames != null) {
            var regex = new Regex(@"^\w+$");
            foreach (string microGraphProperty in TemplateChildrenWebNames.Keys) {
                tagValuesIndex = newCode.IndexOf(microGraphProperty);

                while (tagValuesIndex >= 0) {
                    var jsPropertyToBeReplaced = true;
                    var operationString = "";

                    // Only a property followed by '.' is rewritten as a call. An assignment such
                    // as "x.Prop = value;" becomes "x.set_Prop(value);" and any other access gains
                    // "()" to become a getter call.
                    if (newCode.Length > tagValuesIndex + microGraphProperty.Length && newCode[tagValuesIndex + microGraphProperty.Length] == '.') {
                        string[] wordFinalSigns = new[] { "\"", "'", "(", "{", "[" };
                        var indexToAddBraces = -1;
                        var indexNeededChange = -1;
                        for (int i = tagValuesIndex + microGraphProperty.Length + 1; i < newCode.Length; i++) {
                            if (indexToAddBraces < 0)
                                if (!regex.IsMatch(newCode[i].ToString()))
                                    indexToAddBraces = i;

                            // The text collected between the member name and the next word
                            // character or opening sign is the operator. Once it is only "=" after
                            // removing whitespace, the "=" is replaced by "(" and a ")" is later
                            // added before the next ';'.
                            if (operationString != "")
                                if (regex.IsMatch(newCode[i].ToString()) || wordFinalSigns.Contains(newCode[i].ToString())) {
                                    if (operationString.Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "") == "=") {
                                        jsPropertyToBeReplaced = false;
                                        newCode = newCode.Insert(indexToAddBraces, "(");
                                        newCode = newCode.Remove(indexToAddBraces + 1, operationString.Length);
                                        // Position in the edited code just after the inserted "(",
                                        // from which the closing ";" is searched. The
                                        // -operationString.Length accounts for the removed
                                        // operator text.
                                        indexNeededChange = i + 2 - operationString.Length;
                                    } else
                                        newCode = newCode.Insert(indexToAddBraces, "()");

                                    // A getter with nothing between the name and the next word
                                    // sets operationString to a single space, so the removal and
                                    // insertion below still add the "." plus get_/set_ prefix.
                                    if (operationString == "")
                                        operationString = " ";

                                    break; }

                            if (regex.IsMatch(newCode[i].ToString()))
                                continue;

                            operationString = $"{operationString}{newCode[i]}"; }

                        if (indexNeededChange > 0) {
                            for (int i = indexNeededChange; i < newCode.Length; i++) {
                                if (newCode[i].ToString() != ";")
                                    continue;

                                newCode = newCode.Insert(i, ")");
                                break; } } }

                    // Removes part of string (microGraphProperty already in the new java variable)
                    newCode = newCode.Remove(tagValuesIndex, microGraphProperty.Length + (operationString == "" ? 0 : 1));
                    string replacement = TemplateChildrenWebNames[microGraphProperty] + (operationString == "" ? "" : "." + (jsPropertyToBeReplaced ? "get_" : "set_"));
                    newCode = newCode.Insert(tagValuesIndex, replacement);
                    // Continues past the inserted text, so it is never matched again.
                    tagValuesIndex = newCode.IndexOf(microGraphProperty, tagValuesIndex + replacement.Length);
                }
            }
        }
        
        return newCode;
    }

    public static string JSCodeForeachTreatment(string codeToTreat) {
        string newCode = codeToTreat;
        // Treats the foreach declaring of variable (does not exist in Javascript, just need to be removed) 
        // Only doing one foreach at a time, because with multiple threats, there's the change of the code translation depending on the foreach indexes
        var foreachIndex = newCode.IndexOf("foreach");
        while (foreachIndex >= 0) {
            var parenthesesOpenCounter = 0;
            char operationString;
            var i = 0;
            bool signalExecaObrigatory = false;
            while (foreachIndex + i < newCode.Length) {
                // Removes var declaring inside foreach commands
                if (newCode.Substring(foreachIndex + i, 4) == "var ") {
                    newCode = $"{newCode.Substring(0, foreachIndex + i)}{newCode.Substring(foreachIndex + i + 4)}";
                    continue; }

                // This is just a security treatment, in case of the root code not has a Closing parenthesis ")" (but it is there), without this treatment there's the chance of loop this while doing nothing.
                if (parenthesesOpenCounter == 0 & signalExecaObrigatory)
                    break;
                // Gets the current char of foreach sentence
                operationString = newCode[foreachIndex + i];
                if (operationString.ToString() == "(") {
                    parenthesesOpenCounter++; }
                if (operationString.ToString() == ")") {
                    parenthesesOpenCounter--;
                    if (parenthesesOpenCounter == 0)
                        break; }

                signalExecaObrigatory = true;
                i++; }

            // Keeps the first three letters, so "foreach" becomes "for". Combined with the removed
            // "var", "foreach (var x in list)" becomes "for (x in list)".
            newCode = $"{newCode.Substring(0, foreachIndex + 3)}{newCode.Substring(foreachIndex + 7)}";
            foreachIndex = newCode.IndexOf("foreach"); }

        return newCode;
    }

    /// <summary>
    ///     Treats the declaring of variable.
    /// </summary>
    /// <param name="codeToTreat">The code to treat.</param>
    /// <returns>code with variables declaration adjusted</returns>
    public static string JSCodeDeclaringTreatment(string codeToTreat) =>
        codeToTreat.Replace("new int()", "0")
                   .Replace("new long()", "0")
                   .Replace("new float()", "0")
                   .Replace("new double()", "0")
                   .Replace("new decimal()", "0")
                   .Replace("new char()", "")
                   .Replace("new string()", "")
                   .Replace("new bool()", "false");

    /// <summary>
    ///     Corrects the code operators.
    /// </summary>
    /// <param name="newCode">The new code.</param>
    /// <param name="oldCode">The old code.</param>
    /// <returns></returns>
    public static string CorrectCodeOperators(string newCode, string oldCode) {
        // Both texts are normalised to '\n' lines so that each old C# line can be compared with
        // the translated lines.
        var newCodeSplited = newCode.Replace("\r\n", "\n").Trim().Trim('\n').Split('\n');
        var oldCodeSplited = oldCode.Replace("\r\n", "\n").Trim().Trim('\n').Split('\n');
        var tagValuesIndex = -1;
        const string regexCheck = @"^\w+$";
        var regex = new Regex(regexCheck);
        for (var indexOldCode = 0; indexOldCode < oldCodeSplited.Length; indexOldCode++) {
            tagValuesIndex = oldCodeSplited[indexOldCode].IndexOf("++");
            var incrementOperator = true;
            if (tagValuesIndex < 0) {
                incrementOperator = false;
                tagValuesIndex = oldCodeSplited[indexOldCode].IndexOf("--"); }

            while (tagValuesIndex >= 0) {
                var actualizedTag = "";
                // Collects the word and '.' characters directly before the "++"/"--" operator, for
                // example "Bar.Value" from "Bar.Value++".
                for (var j = tagValuesIndex - 1; j >= 0; j--) {
                    char currentChar = oldCodeSplited[indexOldCode][j];
                    if (!regex.IsMatch(currentChar.ToString()) && currentChar != '.')
                        break;
                    actualizedTag = $"{currentChar}{actualizedTag}"; }

                if (actualizedTag.Contains(".")) {
                    if (actualizedTag.EndsWith("\")]")) {
                        actualizedTag = "";
                        for (var j = tagValuesIndex - 2; j >= 0; j--) {
                            char oldCodeChar = oldCodeSplited[indexOldCode][j];
                            if (oldCodeChar.ToString() != "\"")
                                break;
                            actualizedTag = oldCodeChar + actualizedTag; } }

                    for (var indexNewCode = 0; indexNewCode < newCodeSplited.Length; indexNewCode++) {
                        // Matches the translated form of a member increment such as
                        // "this.set_Value(this.get_Value() + 1);". Only the first matching line is
                        // rewritten, replacing "this" with the object part of the original C#
                        // name.
                        if (!newCodeSplited[indexNewCode].Trim()
                                .Equals(
                                    $"this.set_{actualizedTag.Split('.').Last()}(this.get_{actualizedTag.Split('.').Last()}() {(incrementOperator ? "+" : "-")} 1);"))
                            continue;

                        newCodeSplited[indexNewCode] =
                            newCodeSplited[indexNewCode].Replace("this", actualizedTag.Split('.')[0]);
                        break; } }

                // Later operators on the same line are searched only in the ")]++;" / ")]--;" tag
                // form, not in the plain "++" form used first.
                int index = oldCodeSplited[indexOldCode].IndexOf("\")]++;", tagValuesIndex + 1);
                if (index < 0)
                    index = oldCodeSplited[indexOldCode].IndexOf("\")]--;", tagValuesIndex + 1);
                tagValuesIndex = index; } }

        newCode = "";
        // Lines are rejoined with "\r\n", so the result always ends with a line break.
        foreach (string line in newCodeSplited)
            newCode = $"{newCode}{line}\r\n";
        return newCode; }

    #endregion Code treamtment before translate to Javascript

    #region Private methods

    #region General translaltion methods

    /// <summary>
    ///     Removes the C# cast.
    /// </summary>
    /// <param name="stringToRemove">The string to remove.</param>
    /// <returns>string without C# casts</returns>
    public static string RemoveCSharpCast(string stringToRemove) {
        // Removes only these exact cast spellings. A cast written with spaces inside the
        // parentheses, or a cast to another type, stays in the code.
        stringToRemove = stringToRemove.Replace("(string)", "");
        stringToRemove = stringToRemove.Replace("(float)", "");
        stringToRemove = stringToRemove.Replace("(double)", "");
        stringToRemove = stringToRemove.Replace("(int)", "");
        stringToRemove = stringToRemove.Replace("(bool)", "");
        return stringToRemove; }

    #endregion General translaltion methods

    #endregion
}
