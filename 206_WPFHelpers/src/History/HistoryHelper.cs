/*
 * Merges one tag's history samples into a table keyed by timestamp, where each row maps tag names
 * to value strings. A sample joins the first row whose key lies within tsOffset milliseconds of
 * its timestamp, as found by GetRecord; otherwise it opens a new row under its own timestamp.
 * IsRealTag picks the path: float tags are formatted through the exponential-to-double converter
 * and never replace a value already in the row, while other tags store the raw string and
 * overwrite it.
 */
using Kernel.History;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace WPFHelpers.History;

public class HistoryHelper
{
    public HistoryHelper() { }

    public static void UpdateDicHistByTs(Dictionary<DateTime, Dictionary<string, string>> dicValues, string tag,
        HistoryItem[] historics, long tsOffset)
    {
        if (historics == null)
            return;

        var converter = new Converters.ExponentialToDoubleConverter();
        if (IsRealTag(tag))
            for (int i = 0; i < historics.Length; i++)
            {
                var historic = historics[i];
                var date = historic.Timestamp;
                var dicTag = GetRecord(dicValues, date, tsOffset);
                if (dicTag != null)
                {
                    if (!dicTag.ContainsKey(tag))
                    {
                        var val = converter.Convert(historic.Value, typeof(double), null,
                                System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                        dicTag[tag] = val;
                    }
                }
                else
                {
                    // With a non-negative offset an exact key would already have matched above, so
                    // this check only matters for a negative offset, where nothing ever matches
                    // and an existing row is left as is.
                    if (!dicValues.ContainsKey(date))
                    {
                        var val = converter.Convert(historic.Value, typeof(double), null,
                                System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                        dicTag = new Dictionary<string, string>() { { tag, val } };
                        dicValues[date] = dicTag;
                    }
                }
            }
        else
            for (int i = 0; i < historics.Length; i++)
            {
                var historic = historics[i];
                var date = historic.Timestamp;
                var dicTag = GetRecord(dicValues, date, tsOffset);
                if (dicTag != null)
                    dicTag[tag] = historic.Value;
                else
                {
                    if (!dicValues.ContainsKey(date))
                    {
                        dicTag = new Dictionary<string, string>() { { tag, historic.Value } };
                        dicValues[date] = dicTag;
                    }
                }

            }

    }

    private static bool IsRealTag(string tag)
    {
        var valueIsReal = false;
        if (!ConfigSuite.RuntimeConfiguration.Program.IsViewer)
        {
            // Outside the viewer, a tag that the runtime manager does not know counts as not
            // float.
            var varr = TagManager.GetRuntimeTagFromTagName(tag) as ITag;
            if (varr != null)
                valueIsReal = varr.Type == EnumTagType.Float;
        }
        else
            valueIsReal = ViewerTagManager.GetTagType(tag) == "Float";
        return valueIsReal;
    }

    private static Dictionary<string, string> GetRecord(Dictionary<DateTime, Dictionary<string, string>> dic, DateTime date, long offset)
    {
        Dictionary<string, string> res = null;
        foreach (var item in dic)
        {
            // The bound is inclusive: with offset 500, a row at 10:00:00.000 takes a sample at
            // 10:00:00.500 but not one at 10:00:00.600.
            if (Math.Abs((item.Key - date).TotalMilliseconds) <= offset)
                //Valor de mesmo registro
                return item.Value;
        }
        return res;
    }
}
