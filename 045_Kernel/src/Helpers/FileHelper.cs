/*
 * Reads, filters and writes CSV files, and exports trend series and alarm text to CSV. A read goes
 * from GetCsvValues through SplitCsvLine for each line, then optionally through FilterCSV, which
 * breaks a WHERE-style expression into single conditions for FilterPartCSV; that method finds the
 * named column, converts both sides to the column's declared type and hands them to
 * CompareOperator, with CompareLike handling wildcard patterns. When ViewerTagManager.IsRunning,
 * GetCsvValues and WriteCsv hand the request to FileServiceClients instead of touching the local
 * file. The read and write paths report errors through a ref string that is cleared on success,
 * while the export methods log errors and return false.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Clients;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Kernel.Helpers
{
    /// <summary>
    /// Declared abstract and holds only static methods, so it is used without an instance.
    /// </summary>
    public abstract class FileHelper
    {
        /// <summary>
        /// Splits one CSV line into fields and returns them as boxed strings, with quote characters
        /// kept inside the fields they enclose.
        /// </summary>
        public static List<object> SplitCsvLine(string line, char delimiter, char quote)
        {
            if (line == null)
            {
                // A null line yields an empty list, not a list holding one empty field.
                return new List<object>();
            }

            // check if line contains any of the 'quote' character. if not, just split the 
            // line with 'delimiter'
            if (!line.Contains(quote))
            {
                // Without quotes every delimiter splits, so "a;;b" gives three fields, the middle
                // one empty.
                return new List<object>(line.Split(delimiter));
            }

            // at that point, the 'line' must be splitted following the delimiter EXCEPT when
            // it is used in between quotes.

            List<object> toReturn = new List<object>();

            // Start of the field currently being collected; each delimiter outside quotes closes
            // the field from here up to the delimiter.
            int prevCutIndex = 0;
            for (int i = 0; i < line.Length; ++i)
            {
                if (line[i] == delimiter)
                {
                    toReturn.Add(line.Substring(prevCutIndex, i - prevCutIndex));
                    prevCutIndex = i + 1;
                }
                else if (line[i] == quote)
                {
                    // The pre-increment starts the search just after the opening quote, so the
                    // opening quote cannot be found as its own closing quote.
                    int nextQuoteIndex = line.IndexOf(quote, ++i);
                    if (nextQuoteIndex == -1)
                    {
                        // --------------------------------------------------------------------
                        // If the CSV line doesn't have a quote to close the quote scope,
                        // when the CSV value has the first quote, this algorithm will enter in
                        // the "else if (line[i] == quote)" of the for loop above and go forward
                        // waiting for the next quote char. Since it will not find another quote,
                        // it will break the "for" loop.
                        // --------------------------------------------------------------------
                        break;
                    }
                    else
                    {
                        // Setting i onto the closing quote lets the loop's ++i resume right after
                        // it, so delimiters inside the quoted span are never seen.
                        i = nextQuoteIndex;
                    }
                }
            }

            // Adds the last field, which has no delimiter after it; after an unclosed quote this
            // is everything from the last cut to the end of the line.
            toReturn.Add(line.Substring(prevCutIndex, line.Length - prevCutIndex));

            return toReturn;
        }

        /// <summary>
        /// Returns the CSV rows as lists of fields. With onlyHeaders only the first line is
        /// returned; otherwise the first line is read and skipped, and each later line is returned
        /// if it passes the filter. Error text goes to errors and is set to "" after a successful
        /// local read.
        /// </summary>
        public static List<List<object>> GetCsvValues(string path, string separator, bool onlyHeaders, ref string errors, string filter, List<string[]> typeAndDate, string[] headers, bool ignoreEmptyHeaders = false)
        {
            List<List<object>> result = new List<List<object>>();

            // Semicolons and double quotes are stripped from the filter before it is used here or
            // sent to the remote reader.
            filter = filter.Replace(";", "");
            filter = filter.Replace("\"", "");

            if (ViewerTagManager.IsRunning)
            {
                // Calling grpc if operator is running
                FileServiceClients cli = new FileServiceClients();
                // The remote reader receives the filter, headers and column types and does the
                // work itself, so none of the local checks below apply on this path.
                result = cli.ReadCsv(path, separator, ref errors, filter, headers, typeAndDate);
                cli.Close();
            }
            else
            {
                if (string.IsNullOrEmpty(path))
                {
                    errors = StringTable.DataGrid_CSV_Error_NoPath;
                }
                else if (!File.Exists(path))
                {
                    errors = StringTable.DataGrid_CSV_Error_NotExist;
                }
                else
                {
                    try
                    {
                        // Only the first character of separator is used; a null or empty separator
                        // falls back to ';'.
                        char sep = !string.IsNullOrEmpty(separator) && separator.Length > 0 ? separator[0] : ';';

                        using (TextReader tr = File.OpenText(path))
                        {
                            // This first read always takes the header line, so in the data
                            // branches below the loops start at the second line of the file.
                            string line = tr.ReadLine();

                            if (onlyHeaders)
                            {
                                // The header line may be null for an empty file; SplitCsvLine then
                                // returns an empty list and a single empty row is returned.
                                List<object> headerFiles = SplitCsvLine(line, sep, '"');

                                // Example: headers "A;;B" split to ["A", "", "B"]; index 1 is
                                // recorded and removed, leaving ["A", "B"].
                                if (ignoreEmptyHeaders)
                                {
                                    //Check to remove empty header, example: .Dn, .Dn 
                                    List<int> indexHeaderFiles = new List<int>();

                                    for (int i = 0; i < headerFiles.Count; i++)
                                    {
                                        if ((headerFiles[i] as string) != null && string.IsNullOrEmpty((headerFiles[i] as string)))
                                        {
                                            indexHeaderFiles.Add(i);
                                        }
                                    }

                                    if (indexHeaderFiles.Count > 0)
                                    {
                                        // Removal runs from the highest index down, so removing
                                        // one entry does not shift the indexes still waiting to be
                                        // removed.
                                        for (int i = indexHeaderFiles.Count - 1; i >= 0; i--)
                                        {
                                            headerFiles.RemoveAt(indexHeaderFiles[i]);
                                        }
                                    }
                                }
                                result.Add(headerFiles);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(filter))
                                {
                                    while ((line = tr.ReadLine()) != null)
                                    {
                                        result.Add(SplitCsvLine(line, sep, '"'));
                                    }
                                }
                                else
                                {
                                    while ((line = tr.ReadLine()) != null)
                                    {
                                        List<object> lineVals = SplitCsvLine(line, sep, '"');
                                        // Quotes are removed only from the copy handed to the
                                        // filter; the row added to the result keeps its quoted
                                        // fields unchanged.
                                        if (FilterCSV(lineVals.ConvertAll(obj => obj.ToString().Replace("\"", "")).ToArray(), filter.Trim(), headers, typeAndDate))
                                        {
                                            result.Add(lineVals);
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only when the file was read without an exception, so an empty
                        // errors string means success.
                        errors = "";
                    }
                    catch (Exception exc)
                    {
                        errors = exc.Message;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces one cell in a local CSV file, or asks the remote service to do it when
        /// ViewerTagManager.IsRunning. Row and column are zero-based and counted from the first
        /// data line, below the header.
        /// </summary>
        public static void WriteCsv(string path, string separator, string value, int column, int row, ref string errors)
        {
            if (ViewerTagManager.IsRunning)
            {
                // Calling grpc if operator is running
                FileServiceClients cli = new FileServiceClients();

                cli.WriteCsv(path, separator, value, column, row, ref errors);
                cli.Close();
                return;
            }

            if (string.IsNullOrEmpty(path))
            {
                errors = StringTable.DataGrid_CSV_Error_NoPath;
                return;
            }

            try
            {
                if (!File.Exists(path))
                {
                    errors = StringTable.DataGrid_CSV_Error_NotExist;
                    return;
                }

                // Same separator rule as in GetCsvValues: first character, or ';' when none is
                // given.
                char sep = !string.IsNullOrEmpty(separator) && separator.Length > 0 ? separator[0] : ';';

                string[] lines = File.ReadAllLines(path);

                // Moves past the header line, so row 0 refers to the second line of the file.
                // Example: row 0, column 2 changes the third field of lines[1].
                row++;

                // If the row is past the end of the file nothing is written, yet errors is still
                // cleared to "".
                if (lines != null && lines.Length > row)
                {
                    StringLine tmp = new StringLine(lines[row], sep);

                    // When the column is out of range the line is left as StringLine rebuilds it,
                    // but the whole file is still written back.
                    if (tmp.Count > column)
                    {
                        tmp.SetElement(column, value);
                    }
                    lines[row] = tmp.ToString();
                    File.WriteAllLines(path, lines);
                }
                errors = "";
            }
            catch (Exception exc)
            {
                errors = exc.Message;
            }
        }

        /// <summary>
        /// Checks one CSV row against a WHERE-style filter. csvConfig holds the row's values,
        /// csvEntries the column headers, and typeColumns each column's type code and date format,
        /// index-aligned with csvEntries. The filter is upper-cased, so names and text compare
        /// case-insensitively.
        /// </summary>
        public static bool FilterCSV(string[] csvConfig, string filter, string[] csvEntries, List<string[]> typeColumns)
        {
            string[] symbols = { "||", "&&", " BETWEEN ", "IN", "NOT IN", " OR ", " AND " };
            filter = filter.ToUpper();
            filter = filter.Replace("WHERE ", "");
            string[] filterTags = filter.Split(symbols, StringSplitOptions.RemoveEmptyEntries);

            if (filterTags.Length >= 2)
            {
                // Removes the first condition, leaving the connector and the rest, such as "|| QTY
                // < 3".
                filter = filter.Replace(filterTags[0], "");

                //Check Between
                if (filter.Replace(filterTags[0].Trim(), "").StartsWith(" BETWEEN ", StringComparison.Ordinal))
                {
                    // Example: "X BETWEEN 1 AND 5" is reduced to " BETWEEN 1 AND 5", and removing
                    // its nine leading characters leaves "1 AND 5". Splitting on "AND" gives the
                    // bounds "1 " and " 5".
                    filter = filter.Replace(filterTags[0].Trim(), "").Remove(0, 9);
                    string[] betweenFilter = filter.Split("AND", StringSplitOptions.RemoveEmptyEntries);

                    if (betweenFilter.Length < 2)
                    {
                        //Between filter error
                        return false;
                    }
                    else
                    {
                        // The BETWEEN check becomes two conditions, X>=1 and X<=5, and the row
                        // passes only if both hold.
                        string filter1 = filterTags[0].Replace("WHERE", "").Trim() + ">=" + betweenFilter[0];
                        string filter2 = filterTags[0].Replace("WHERE", "").Trim() + "<=" + betweenFilter[1];

                        if (FilterPartCSV(csvConfig, filter1, csvEntries, typeColumns) && FilterPartCSV(csvConfig, filter2, csvEntries, typeColumns))
                        {
                            return true;
                        }
                    }
                }

                //Check NOT IN
                if (filter.Replace(filterTags[0].Trim(), "").StartsWith("NOT IN ", StringComparison.Ordinal))
                {
                    // Dropping 7 characters removes the leading "NOT IN " marker. The row passes
                    // only when none of the listed values is equal.
                    filter = filter.Replace(filterTags[0].Trim(), "").Remove(0, 7).Replace("(", "").Replace(")", "");
                    // Example: "X NOT IN (1,2)" gives the values "1" and "2", and each is tested
                    // as X==value.
                    string[] notInFilter = filter.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string f in notInFilter)
                    {
                        if (FilterPartCSV(csvConfig, filterTags[0].Trim() + "==" + f, csvEntries, typeColumns))
                        {
                            return false;
                        }
                    }
                    return true;
                }

                //Check IN
                if (filter.Replace(filterTags[0].Trim(), "").StartsWith("IN ", StringComparison.Ordinal))
                {
                    // Removes the leading "IN " and the parentheses; each value then becomes an
                    // X==value test, and any match passes the row.
                    filter = filter.Replace(filterTags[0].Trim(), "").Remove(0, 3).Replace("(", "").Replace(")", "");
                    string[] inFilter = filter.Split(new string[] { ",", "IN" }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string f in inFilter)
                    {
                        string filterIn = filterTags[0].Trim() + "==" + f;

                        if (FilterPartCSV(csvConfig, filterIn, csvEntries, typeColumns))
                        {
                            return true;
                        }
                    }
                }


                // Result of the first condition alone, joined below with the rest of the filter by
                // whichever connector follows it.
                bool stateFilter = FilterPartCSV(csvConfig, filterTags[0], csvEntries, typeColumns);

                if (filter.StartsWith("||", StringComparison.Ordinal))
                {
                    // The rest after the connector goes to FilterPartCSV as one condition, so only
                    // the first two conditions of a longer chain are evaluated.
                    filter = filter.Remove(0, 2);
                    if (stateFilter || FilterPartCSV(csvConfig, filter, csvEntries, typeColumns))
                    {
                        return true;
                    }
                }
                else if (filter.StartsWith("&&", StringComparison.Ordinal))
                {
                    filter = filter.Remove(0, 2);

                    if (stateFilter && FilterPartCSV(csvConfig, filter, csvEntries, typeColumns))
                    {
                        return true;
                    }
                }
                else if (filter.ToUpper().StartsWith(" OR ", StringComparison.Ordinal))
                {
                    // " OR " and " AND " are four and five characters, so these removals leave
                    // just the condition text that follows.
                    filter = filter.Remove(0, 4);

                    if (stateFilter || FilterPartCSV(csvConfig, filter, csvEntries, typeColumns))
                    {
                        return true;
                    }
                }
                else if (filter.ToUpper().StartsWith(" AND ", StringComparison.Ordinal))
                {
                    filter = filter.Remove(0, 5);

                    if (stateFilter && FilterPartCSV(csvConfig, filter, csvEntries, typeColumns))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // One condition without a connector is passed straight to FilterPartCSV.
                return FilterPartCSV(csvConfig, filter, csvEntries, typeColumns);
            }

            // Reached when no branch above passed, including a failed BETWEEN or IN test and an
            // unrecognized connector.
            return false;
        }

        /// <summary>
        /// Tests one condition such as "PRICE &gt; 5" against the row and returns the result. Any
        /// exception, such as a value that will not parse or a missing tag, gives false instead of
        /// being thrown.
        /// </summary>
        public static bool FilterPartCSV(string[] csvConfig, string filter, string[] csvEntries, List<string[]> typeColumns)
        {
            bool result;
            try
            {
                // The operator is the first entry in this order that occurs in the filter, so ">="
                // is found before ">" and "A >= 3" is not read as "A >" followed by "= 3".
                string[] symbols = { ">=", "<=", "==", ">", "<", "!=", " NOT LIKE ", " ILIKE ", " LIKE ", " = " };

                for (int i = 0; i < csvEntries.Count(); i++)
                {

                    string[] filterTags = filter.Split(symbols, StringSplitOptions.RemoveEmptyEntries);
                    // typeColumns[i] is read before the header is matched, so typeColumns needs an
                    // entry for every header up to the matching one.
                    string dateFormat = typeColumns[i][1];

                    string typeCompare = "";
                    if (filterTags.Length > 1)
                    {
                        foreach (string op in symbols)
                        {
                            if (filter.Contains(op))
                            {
                                typeCompare = op;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A condition with no operator, or with nothing on one side, passes every
                        // row.
                        return true;
                    }

                    //Filter
                    if (filterTags[0].Trim().ToUpper() == csvEntries[i].ToUpper())
                    {
                        // Example: with headers ["NAME", "PRICE"], a Double type for PRICE and the
                        // row ["apple", "7.5"], the condition "PRICE > 5" matches at i = 1, and
                        // CompareOperator(7.5, 5.0, ">") returns true.
                        string stringValue = filterTags[1].Trim();

                        //Evaluate sim or point configuration
                        if (stringValue.StartsWith('@') || stringValue.StartsWith('#'))
                        {
                            //Sim exists
                            stringValue = (TagManager.GetRuntimeTagFromTagName(filterTags[1].Trim()) as ITag).Value.ValueString;
                        }

                        // typeColumns[i][0] holds the ElementType code as text; it picks how both
                        // sides are converted before they are compared.
                        int type = int.Parse(typeColumns[i][0]);

                        switch (type)
                        {
                            case (int)ElementType.Double:
                                string val = csvConfig[i];

                                // Fix Type not correctly null
                                if (val.StartsWith("\"") && val.EndsWith("\""))
                                {
                                    // Quotes around a numeric value are trimmed before parsing.
                                    // Numbers are parsed with the current culture, while dates use
                                    // the invariant culture.
                                    val = val.Trim('"');
                                }

                                result = CompareOperator(double.Parse(val), double.Parse(stringValue), typeCompare);
                                break;
                            case (int)ElementType.Int:
                                string val2 = csvConfig[i];

                                // Fix Type not correctly null
                                if (val2.StartsWith("\"") && val2.EndsWith("\""))
                                {
                                    val2 = val2.Trim('"');
                                }

                                result = CompareOperator(int.Parse(val2), int.Parse(stringValue), typeCompare);
                                break;
                            case (int)ElementType.DateTime:
                                // Both dates are parsed with the column's own format from
                                // typeColumns[i][1] and compared as UTC ticks.
                                result = CompareOperator(DateTime.ParseExact(csvConfig[i], dateFormat, CultureInfo.InvariantCulture).ToUniversalTime().Ticks, DateTime.ParseExact(stringValue, dateFormat, CultureInfo.InvariantCulture).ToUniversalTime().Ticks, typeCompare);
                                break;
                            case (int)ElementType.Bool:
                                result = CompareOperator(bool.Parse(csvConfig[i]), bool.Parse(stringValue), typeCompare);
                                break;
                            case (int)ElementType.Undefined:
                            default:
                                // Text compares in lower case on both sides; this is also where
                                // LIKE becomes case-insensitive.
                                result = CompareOperator(csvConfig[i].ToLower(), stringValue.ToLower(), typeCompare);
                                break;

                        }

                        return result;
                    }
                }

                // No header matched the condition's column name, so the row fails.
                result = false;

            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Applies the operator chosen by FilterPartCSV. Ordering uses CompareTo; LIKE and NOT LIKE
        /// compare the string forms, and an unknown operator throws, which FilterPartCSV turns into
        /// false.
        /// </summary>
        public static bool CompareOperator<T>(T val1, T val2, string operador) where T : IComparable<T>
        {
            switch (operador.ToUpper())
            {
                case "==":
                    return val1.CompareTo(val2) == 0;
                case " = ":
                    return val1.CompareTo(val2) == 0;
                case " LIKE ":
                case " ILIKE ":
                    return CompareLike(val1.ToString(), val2.ToString());
                case " NOT LIKE ":
                    return !CompareLike(val1.ToString(), val2.ToString());
                case "!=":
                    return val1.CompareTo(val2) != 0;
                case ">=":
                    return val1.CompareTo(val2) >= 0;
                case "<=":
                    return val1.CompareTo(val2) <= 0;
                case ">":
                    return val1.CompareTo(val2) > 0;
                case "<":
                    return val1.CompareTo(val2) < 0;
                default:
                    throw new ArgumentException("Invalid operator.");
            }
        }

        /// <summary>
        /// Matches val against a LIKE pattern in which % stands for any run of characters. Example:
        /// 'AB%' becomes ^AB.*$, which matches "ABC" but not "XABC".
        /// </summary>
        static bool CompareLike(object val, object val2)
        {
            // Surrounding whitespace and single quotes are removed first, so quoted and unquoted
            // patterns behave alike.
            val2 = ((string)val2).Trim().Trim('\'');
            // Escaping first makes every other character literal; '%' is not escaped, so the next
            // step can still turn it into ".*".
            val2 = Regex.Escape((string)val2);
            val2 = "^" + ((string)val2).Replace("%", ".*") + "$";
            Regex regex = new Regex((string)val2);
            return regex.IsMatch((string)val);
        }

        /// <summary>
        /// Asks the remote file service for the file's last-modified value, whether or not
        /// ViewerTagManager is running; no local file is read.
        /// </summary>
        public static long CheckCsvLastModified(string path)
        {
            long lastModified;
            // Calling grpc
            FileServiceClients cli = new FileServiceClients();
            lastModified = cli.CheckCsvLastModified(path);
            cli.Close();

            return lastModified;
        }

        /// <summary>
        /// Tries to open the file for reading with no sharing. Any IOException, including one for a
        /// missing file, returns true; other exceptions are passed to the caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            bool result = false;
            FileStream stream = null;

            try
            {
                stream = (file.Open(FileMode.Open, FileAccess.Read, FileShare.None));
                stream.Close();
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Turns each row into a CsvItem holding the string form of each field. A null input gives
        /// an empty list.
        /// </summary>
        public static List<CsvItem> ConvertToCsvItem(List<List<object>> lines)
        {
            List<CsvItem> csvItems = new List<CsvItem>();

            if (lines != null)
            {
                foreach (var line in lines)
                {
                    CsvItem tmp = new CsvItem();
                    foreach (var column in line)
                    {
                        tmp.Columns.Add(column.ToString());
                    }
                    csvItems.Add(tmp);
                }
            }

            return csvItems;
        }

        /// <summary>
        /// Turns CsvItems back into rows with double quotes removed from every cell, keeping only
        /// rows that pass FilterCSV when filter is not empty.
        /// </summary>
        public static List<List<object>> ConvertToListOfList(List<CsvItem> lines, string filter, string[] headers, List<string[]> typeAndDate)
        {
            List<List<object>> csvItems = new List<List<object>>();

            foreach (var line in lines)
            {
                List<object> tmp = new List<object>();
                foreach (var column in line.Columns)
                {
                    tmp.Add(column.ToString().Replace("\"", ""));
                }
                // Only an exact empty string skips filtering, so a filter made only of spaces is
                // still passed to FilterCSV.
                if (!(filter == ""))
                {
                    if (!FilterCSV(tmp.ConvertAll(obj => obj.ToString()).ToArray(), filter.Trim(), headers, typeAndDate))
                        continue;
                }

                csvItems.Add(tmp);
            }

            return csvItems;

        }
        /// <summary>
        /// Writes a list of series as CSV, one series per column and one line per index. Example:
        /// series [t1, t2, t3] and [1, 2] give three lines, the last with t3 and an empty cell.
        /// </summary>
        public static bool TrendExportToCsv(string path, List<List<object>> data)
        {
            if (data == null)
            {
                return false;
            }
            // A null data list returns false without logging; the path and extension checks below
            // log before returning false.
            if (string.IsNullOrEmpty(path))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, StringTable.Trend_ExportCsv_Error_Path);
                return false;
            }
            else if (!path.ToUpper().EndsWith(".CSV"))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, StringTable.Trend_ExportCsv_Error_Extension);
                return false;
            }

            try
            {
                // The separator comes from the project settings, not from a parameter.
                string separator = ProjectSettingsHandler.ExportSeparator;
                if (data.Count > 0)
                {
                    // The longest series sets the number of lines written; shorter series are
                    // padded with empty cells.
                    int maxTimeStamps = data.Max(list => list.Count);

                    using (StreamWriter writer = new StreamWriter(path))
                    {
                        for (int timeStampNumber = 0; timeStampNumber < maxTimeStamps; timeStampNumber++)
                        {
                            var timeStampValues = new List<string>();

                            foreach (var list in data)
                            {
                                if (timeStampNumber < list.Count)
                                {
                                    object value = list[timeStampNumber];
                                    if (value is DateTime)
                                    {
                                        DateTime timeStamp = (DateTime)value;
                                        // Timestamps use the project's historics format so the
                                        // export matches other dates in the project; other values
                                        // use ToString.
                                        timeStampValues.Add(timeStamp.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator));
                                    }
                                    else
                                    {
                                        timeStampValues.Add(value.ToString());
                                    }
                                }
                                else
                                {
                                    timeStampValues.Add(string.Empty);
                                }

                            }
                            writer.WriteLine(string.Join(separator, timeStampValues));
                        }
                    }
                }
                // An empty data list also returns true, but no file is created or overwritten.
                return true;
            }
            catch (Exception exception)
            {
                string errorMsg = string.Format(StringTable.Trend_ExportCsv_Error_Exception, exception.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, errorMsg);
                return false;

            }

        }
        /// <summary>
        /// Writes already-built CSV text for an alarm to filePath, replacing any existing file.
        /// Invalid paths are logged under the Graphics source and write failures under the Alarm
        /// source, with false returned in both cases.
        /// </summary>
        public static bool AlarmExportToCsv(string filePath, string Content, string alarmName)
        {
            //Log Message
            if (string.IsNullOrEmpty(filePath))
            {
                // alarmName appears in the log as "<alarmName>.ExportToCsv", naming the call that
                // failed.
                string exportListToCsvLogMessage = string.Format(StringTable.SVAlarm_ExportAlarmsToCsv_InvalidParam_Empty,
                                                                "filePath",
                                                                $"{alarmName}.ExportToCsv");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, exportListToCsvLogMessage);
                return false;

            }
            else if (!filePath.ToUpper().EndsWith(".CSV"))
            {
                string exportListToCsvLogMessage = string.Format(StringTable.SVAlarm_ExportAlarmsToCsv_InvalidParam_WrongExtension,
                                                               "filePath",
                                                               $"{alarmName}.ExportToCsv");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, exportListToCsvLogMessage);
                return false;
            }

            bool result;
            string errorMessage;
            StreamWriter sw = null;
            try
            {
                if (File.Exists(filePath))
                {
                    // The old file is deleted first, so a failed write afterwards leaves no file
                    // at that path.
                    File.Delete(filePath);
                }

                sw = File.CreateText(filePath);

                try
                {
                    sw.Write(Content);
                }
                finally
                {
                    // The writer is disposed even when Write throws, so the file handle is
                    // released before the outer catch logs the error.
                    if (sw != null)
                        sw.Dispose();
                }
                result = true;
            }
            catch (Exception e)
            {
                errorMessage = string.Format(StringTable.Alarm_ExportToCsvFile_Error, alarmName, e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
                result = false;
            }

            return result;
        }
    }

}
