/*
 * Rewrites a C# snippet that works with dates into JavaScript text through a series of string
 * passes on one working copy. The first pass expands each key of GetVariableArray() into its
 * template, then resolves the template's markers ({0}, [TDV], [P], [R], [F)], [F], [R)], [M])
 * against the surrounding code. Later passes turn typed Date declarations into var, wrap ToString
 * calls on date expressions in ReformatDate, and wrap dates assigned to indexed elements. Each
 * pass rescans the text the previous pass produced, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers
{
    /// <summary>
    /// Helper class for converting C# code to JavaScript
    /// </summary>
    public partial class CsToJsObject : IDisposable
    {
        /// <summary>
        /// Treats a Date-related segment of code, transforming it to be compilable on JavaScript
        /// </summary>
        /// <param name="codeToTreat">Code snippet to be treated</param>
        /// <returns>Compilable code on JavaScript</returns>
        public string JSCodeDateTreatment(string codeToTreat)
        {
            string auxiliar = codeToTreat; //Auxiliar string to be treated
            // Scratch variables shared by every pass; each pass resets the ones it relies on
            // before scanning.
            int startPos;
            int lastPos;
            int depth;
            int quoteCount;
            int offset;
            int matched;
            int removeLength;
            int commaCount;
            string buildVar;
            string replacement;
            string parameters;
            string replVar;
            char compChar;
            // Matches a single word character; used below to walk back over an identifier one
            // character at a time.
            Regex reg = new Regex("^\\w+$");

            foreach (string rles in GetVariableArray().Keys) //Replaces each known method by its JavaScript template
            {
                GetVariableArray().TryGetValue(rles, out replVar);
                // A template with none of the markers needs no context, so every occurrence is
                // replaced at once.
                if (!replVar.Contains("{0}") && !replVar.Contains("[R]") && !replVar.Contains("[F)]") && !replVar.Contains("[M]")
                    && !replVar.Contains("[F]") && !replVar.Contains("[P]") && !replVar.Contains("[R)]"))
                {
                    auxiliar = auxiliar.Replace(rles, replVar);
                    continue;
                }

                // Each pass rewrites only the first occurrence, so the loop ends once every
                // occurrence has been replaced.
                while (auxiliar.IndexOf(rles) >= 0) //Repeat while the method is still used
                {
                    depth = 0;
                    quoteCount = 0;
                    parameters = "";
                    startPos = auxiliar.IndexOf(rles);
                    // buildVar is taken before the key is removed, so it reflects the text around
                    // the original call.
                    buildVar = extractor(auxiliar, startPos, out replacement);
                    auxiliar = auxiliar.Remove(startPos, rles.Length);
                    auxiliar = auxiliar.Insert(startPos, replVar);
                    // This replaces every {0} in the whole text, not just the one inside the
                    // template just inserted.
                    auxiliar = auxiliar.Replace("{0}", buildVar);
                    auxiliar = auxiliar.Replace("[TDV]", DateValueTreatment(extractor(auxiliar, startPos, out replacement), startPos));
                    // From here startPos points at the first "(" at or after the inserted
                    // template; the [P] scan starts there.
                    startPos = auxiliar.IndexOf("(", startPos);

                    if (replVar.Contains("[P]")) //Collects the parameters of the call
                    {
                        // Copies characters from that "(" through its matching ")", both included.
                        // Parentheses inside unescaped double quotes are ignored, so ("a(", x) is
                        // copied whole.
                        for (offset = 0; startPos + offset < auxiliar.Length; offset++)
                        {
                            compChar = auxiliar[startPos + offset];
                            parameters += compChar;
                            if (compChar == '"' && auxiliar[startPos + offset - 1] != '\\')
                                quoteCount++;
                            else if (compChar == '(' && quoteCount % 2 == 0)
                                depth++;
                            else if (compChar == ')' && quoteCount % 2 == 0)
                                depth--;
                            if (compChar == ')' && depth == 0 && quoteCount % 2 == 0)
                                break;
                        }
                    }

                    while (auxiliar.IndexOf("[R]") >= 0) //Removes the receiver placed before the mark
                    {
                        matched = 0;
                        startPos = auxiliar.IndexOf("[R]");
                        // When a ")" sits before the marker, only the trailing characters that
                        // match the end of buildVar are stripped, comparing backwards one
                        // character at a time.
                        if (startPos >= 1 && auxiliar[startPos - 1] == ')' && buildVar != "")
                        {
                            for (offset = 1; offset <= buildVar.Length && startPos - offset >= 0 && auxiliar[startPos - offset] == buildVar[buildVar.Length - offset]; offset++)
                                matched++;
                            auxiliar = auxiliar.Remove(startPos - matched, matched);
                        }
                        else
                        {
                            // Each removal shifts the marker one place left, so startPos - offset
                            // always points at the character just before it; for example
                            // "myDate.[R]" loses "myDate.".
                            for (offset = 1; startPos - offset >= 0 && (reg.IsMatch(auxiliar[startPos - offset].ToString()) || auxiliar[startPos - offset] == '.'); offset++)
                                auxiliar = auxiliar.Remove(startPos - offset, 1);
                        }
                        // The removals moved the marker, so it is found again before its three
                        // characters are dropped.
                        startPos = auxiliar.IndexOf("[R]");
                        auxiliar = auxiliar.Remove(startPos, 3);
                    }

                    while (auxiliar.IndexOf("[F)]") >= 0) //Closes the formatter before the end of the instruction
                    {
                        startPos = auxiliar.IndexOf("[F)]");
                        for (offset = 1; startPos + offset < auxiliar.Length; offset++)
                            if (auxiliar[startPos + offset] == ';')
                            {
                                // A "#" just before the marker gets an empty format argument as
                                // well as the closing parenthesis.
                                if (auxiliar[startPos - 1] == '#')
                                    auxiliar = auxiliar.Insert(startPos + offset, ", \"\")");
                                else
                                    auxiliar = auxiliar.Insert(startPos + offset, ")");
                                break;
                            }
                        // The insertion lies after the marker, so its position is unchanged.
                        // Without a later ";" only the marker is removed.
                        auxiliar = auxiliar.Remove(startPos, 4);
                    }

                    while (auxiliar.IndexOf("[F]") >= 0) //Reformats the assigned variable after the instruction
                    {
                        startPos = auxiliar.IndexOf("[F]");
                        for (offset = 1; startPos + offset < auxiliar.Length; offset++)
                            if (auxiliar[startPos + offset] == ';')
                            {
                                // Inserts a statement after the ";" that reassigns the variable
                                // through ReformatDate. It uses replacement when extractor
                                // supplied one, otherwise buildVar.
                                auxiliar = auxiliar.Insert(startPos + offset + 1, " " + (replacement != "" ? replacement : buildVar) + " = ReformatDate(new Date(" + (replacement != "" ? replacement : buildVar) + "), \"\"); ");
                                break;
                            }
                        auxiliar = auxiliar.Remove(startPos, 3);
                    }

                    // parameters stays empty when the template has no [P].
                    auxiliar = auxiliar.Replace("[P]", parameters);

                    while (auxiliar.IndexOf("[R)]") >= 0) //Removes the rest of the call after the mark
                    {
                        depth = 0;
                        quoteCount = 0;
                        removeLength = 0;
                        startPos = auxiliar.IndexOf("[R)]");
                        // Counts the characters to drop after the marker. Scanning "(a, b(c));"
                        // returns at the ";" and removes "(a, b(c))", keeping the ";". A ")" at
                        // depth 0 ends the scan and is itself removed.
                        for (offset = 4; startPos + offset < auxiliar.Length; offset++)
                        {
                            removeLength++;
                            compChar = auxiliar[startPos + offset];
                            if (compChar == '"' && auxiliar[startPos + offset - 1] != '\\')
                                quoteCount++;
                            if (compChar == '(' && quoteCount % 2 == 0)
                                depth++;
                            else if (compChar == ')' && depth > 0 && quoteCount % 2 == 0)
                                depth--;
                            else if (compChar == ')' && depth == 0 && quoteCount % 2 == 0)
                                break;
                            else if (compChar == ';' && depth == 0 && quoteCount % 2 == 0)
                            {
                                removeLength--;
                                break;
                            }
                        }
                        auxiliar = auxiliar.Remove(startPos + 4, removeLength);
                        auxiliar = auxiliar.Remove(startPos, 4);
                    }

                    while (auxiliar.IndexOf("[M]") >= 0) //Treats the month parameter of the call
                    {
                        startPos = auxiliar.IndexOf("[M]");
                        commaCount = 0;
                        quoteCount = 0;
                        // Depth starts at 1, so the break below fires on the ")" that closes the
                        // call around the marker.
                        depth = 1;
                        for (offset = 0; startPos + offset < auxiliar.Length; offset++)
                        {
                            compChar = auxiliar[startPos + offset];
                            if (compChar == '"' && auxiliar[startPos + offset - 1] != '\\')
                                quoteCount++;
                            else if (quoteCount % 2 == 0)
                            {
                                if (compChar == '(')
                                    depth++;
                                else if (compChar == ')')
                                    depth--;
                                else if (compChar == ',')
                                {
                                    commaCount++;
                                    // The month is the text between the first and second commas.
                                    // For "[M](2020, m, 1)" the result is "(2020,(( m) - 1), 1)",
                                    // turning the month into a zero-based JavaScript month.
                                    if (commaCount == 1)
                                        auxiliar = auxiliar.Insert(startPos + offset + 1, "((");
                                    else if (commaCount == 2)
                                    {
                                        // Commas are counted at any parenthesis depth, but not
                                        // inside quotes.
                                        auxiliar = auxiliar.Insert(startPos + offset, ") - 1)");
                                        break;
                                    }
                                }
                            }
                            if (compChar == ')' && depth == 0 && quoteCount % 2 == 0)
                                break;
                        }
                        auxiliar = auxiliar.Remove(startPos, 3);
                    }
                }
            }

            //Handles typed Date declarations
            if (auxiliar.Replace(" ", "").Contains("=newDate("))
            {
                startPos = auxiliar.IndexOf("new Date(");
                // The loop runs only while a match exists past index 0.
                while (startPos > 0)
                {
                    buildVar = "";
                    // Walks back over word characters, spaces and "=", stopping at a line break, a
                    // tab or any other symbol, to rebuild the declaration text before "new Date(".
                    reg = new Regex("[\\w\\s]");
                    for (offset = 1; startPos - offset >= 0; offset++)
                    {
                        compChar = auxiliar[startPos - offset];
                        if ((!reg.IsMatch(compChar.ToString()) && compChar != '=') || compChar == '\r' || compChar == '\n' || compChar == '\t')
                            break;
                        buildVar = buildVar.Insert(0, compChar.ToString());
                    }
                    if (buildVar.Trim().StartsWith("Date "))
                    {
                        // startPos - offset is the stopping character (or -1). Adding 1 and the
                        // length of the leading spaces lands on the "D" of "Date". For "\n    Date
                        // d = new Date(", that is one past the newline plus 4.
                        startPos = startPos - offset + buildVar.Split("Date ")[0].Length + 1;
                        auxiliar = auxiliar.Remove(startPos, 4);
                        auxiliar = auxiliar.Insert(startPos, "var");
                    }
                    // Searching from startPos + 2 moves past the current match even after "Date"
                    // has been shortened to "var".
                    startPos = auxiliar.IndexOf("new Date(", startPos + 2);
                }
            }

            //Handles the method toString on date variables
            startPos = auxiliar.IndexOf(".ToString(");
            if (startPos == -1)
                startPos = auxiliar.IndexOf(".toString(");
            // lastPos records where the last ".toString(" match was seen, so an occurrence left
            // unchanged is not handled again forever.
            lastPos = startPos;
            while (startPos >= 0)
            {
                buildVar = extractor(auxiliar, startPos, out _);
                // Treats the expression as a date if it is built from new Date, Date. or
                // ReformatDate, or if it is assigned one of those anywhere in the text.
                if (auxiliar.Contains(buildVar + " = ReformatDate") || auxiliar.Contains(buildVar + " = new Date") || auxiliar.Contains(buildVar + " = Date.")
                    || buildVar.Contains("new Date") || buildVar.Contains("Date.") || buildVar.Contains("ReformatDate"))
                {
                    // ".ToString(" is 10 characters long, so startPos + 10 is just after its "(".
                    // An immediate ")" means there is no format argument, so an empty one is
                    // supplied.
                    if (auxiliar[startPos + 10] == ')')
                        auxiliar = auxiliar.Insert(startPos + 10, "ReformatDate(new Date(ThreatVarToJSDate((" + buildVar + "))), \"\"");
                    else
                        auxiliar = auxiliar.Insert(startPos + 10, "ReformatDate(new Date(ThreatVarToJSDate((" + buildVar + "))), ");
                    // Drops the expression and ".ToString(". The original closing parenthesis now
                    // closes ReformatDate, so d.ToString("dd") becomes ReformatDate(new
                    // Date(ThreatVarToJSDate((d))), "dd").
                    auxiliar = auxiliar.Remove(startPos - buildVar.Length, buildVar.Length + 10);
                }
                else
                {
                    // Other receivers only have the method name lowercased to JavaScript's
                    // toString.
                    auxiliar = auxiliar.Remove(startPos, 2);
                    auxiliar = auxiliar.Insert(startPos, ".t");
                }

                startPos = auxiliar.IndexOf(".ToString(");
                // Stops when the only ".toString(" left is the one just handled.
                if (startPos == -1 && auxiliar.IndexOf(".toString(") != lastPos)
                    startPos = auxiliar.IndexOf(".toString(");
                lastPos = startPos;
            }

            //Handles dates assigned to an indexed element
            startPos = auxiliar.IndexOf("\")] = new Date(");
            while (startPos >= 0)
            {
                quoteCount = 0;
                depth = 0;
                // Offset 14 is the "(" of "new Date(" in the 15-character match; the scan looks
                // for its matching ")".
                for (offset = 14; startPos + offset < auxiliar.Length; offset++)
                {
                    compChar = auxiliar[startPos + offset];
                    if (compChar == '"' && auxiliar[startPos + offset - 1] != '\\')
                        quoteCount++;
                    else if (compChar == '(' && quoteCount % 2 == 0)
                        depth++;
                    else if (compChar == ')' && quoteCount % 2 == 0)
                        depth--;
                    if (compChar == ')' && depth == 0 && quoteCount % 2 == 0)
                    {
                        // Only a constructor followed directly by ";" is wrapped. ReformatDate((
                        // goes 6 characters in, just before "new Date(", and the closing text goes
                        // after the ")".
                        if (auxiliar[startPos + offset + 1] == ';')
                        {
                            auxiliar = auxiliar.Insert(startPos + offset + 1, "), \"\")");
                            auxiliar = auxiliar.Insert(startPos + 6, "ReformatDate((");
                            break;
                        }
                        // A chained ".set" call continues the scan to its own closing parenthesis;
                        // anything else ends it without change.
                        if (auxiliar.Substring(startPos + offset + 1, 4) != ".set")
                            break;
                    }
                }
                // Searching from startPos + 1 moves to the next assignment even after text has
                // been inserted.
                startPos = auxiliar.IndexOf("\")] = new Date(", startPos + 1);
            }

            return auxiliar;
        }
    }
}
