using System;
using ConfigSuite.ProjectSettings.LogLevel;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects
{
    // ReSharper disable once InconsistentNaming
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region FUNCTIONS

        /// <summary>
        /// Set spc activation on all pens.
        /// </summary>
        /// <param name="showSpcMin"> Show spc for min value on pen </param>
        /// <param name="showSpcMax"> Show spc for max value on pen </param>
        /// <param name="showSpcAvg"> Show spc for average value on pen </param>
        /// <param name="showSpcDev"> Show spc for standard deviation on pen </param>
        /// <param name="spcDevSigma"> select between one of the grades 1, 2, 3 on standard deviation </param>
        public void SetAllPensSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // Works on a copy, so the pen collection itself is not enumerated while overlays are
            // changed.
            List<Pena> pens = new List<Pena>(trendObject!.Pens!);

            ApplySpcFlags(pens, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        /// <summary>
        /// Set spc activation for a specific pen.
        /// </summary>
        /// <param name="tagName"> The tag that will be sets spc </param>
        /// <param name="showSpcMin"> Show spc for min value on pen </param>
        /// <param name="showSpcMax"> Show spc for max value on pen </param>
        /// <param name="showSpcAvg"> Show spc for average value on pen </param>
        /// <param name="showSpcDev"> Show spc for standard deviation on pen </param>
        /// <param name="spcDevSigma"> select between one of the grades 1, 2, 3 on standard deviation </param>
        public void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            List<Pena> pens;

            // A null or empty tag applies the flags to every pen.
            if (string.IsNullOrEmpty(tagName))
            {
                pens = new List<Pena>();

                foreach (Pena pen in trendObject.Pens)
                {
                    pens.Add(pen);
                }
            }
            else
            {
                pens = new List<Pena>();

                foreach (var pen in trendObject!.Pens!)
                {
                    // The tag match ignores case, and only the first matching pen is used.
                    if (pen.Tag.ToUpper().Equals(tagName.ToUpper()))
                    {
                        pens.Add(pen);
                        break;
                    }
                }
            }

            ApplySpcFlags(pens, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }


        /// <summary>
        /// Set spc activation on pens given as param.
        /// </summary>
        /// <param name="pens"> List of all pens that will get the changes </param>
        /// <param name="showSpcMin"> Show spc for min value on pen </param>
        /// <param name="showSpcMax"> Show spc for max value on pen </param>
        /// <param name="showSpcAvg"> Show spc for average value on pen </param>
        /// <param name="showSpcDev"> Show spc for standard deviation on pen </param>
        /// <param name="spcDevSigma"> select between one of the grades 1, 2, 3 on standard deviation </param>
        private void ApplySpcFlags(List<Pena> pens, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            foreach (Pena pen in pens)
            {
                // An overlay is only set or unset when its flag actually changes, so calling this
                // again with the same values does not touch the plot.
                if (pen.SPC_Min != showSpcMin)
                {
                    pen.SPC_Min = showSpcMin;

                    // The overlay name strings select which statistic line is shown or hidden.
                    trendObject.SetUnsetSpcPen(pen, showSpcMin, "Min");
                }
                if (pen.SPC_Max != showSpcMax)
                {
                    pen.SPC_Max = showSpcMax;
                    trendObject.SetUnsetSpcPen(pen, showSpcMax, "Max");
                }
                if (pen.SPC_Average != showSpcAvg)
                {
                    pen.SPC_Average = showSpcAvg;
                    trendObject.SetUnsetSpcPen(pen, showSpcAvg, "Average");
                }
                // The sigma argument is 1, 2 or 3 but is stored as a zero-based index (0, 1 or 2),
                // so sigma 2 is stored as 1. A change of sigma alone also re-applies both
                // deviation lines, even when showSpcDev did not change.
                if (pen.SPC_StandardDeviation != showSpcDev || pen.Spc_StandardDeviationSigmaIndex != spcDevSigma - 1)
                {
                    pen.SPC_StandardDeviation = showSpcDev;
                    pen.Spc_StandardDeviationSigmaIndex = spcDevSigma - 1;
                    // The standard deviation is drawn as two lines, above and below, and both
                    // follow the same flag.
                    trendObject.SetUnsetSpcPen(pen, showSpcDev, "StandardDeviationPositive");
                    trendObject.SetUnsetSpcPen(pen, showSpcDev, "StandardDeviationNegative");
                }
            }
        }

        /// <summary>
        /// Returns the data of the trend within the currently displayed time range.
        /// </summary>
        public List<List<object>> GetEntireData()
        {
            // Without a trend or pens, an empty table is returned rather than an error.
            if (trendObject == null || trendObject.Pens == null)
            {
                return new List<List<object>>();
            }

            List<Pena> pens = trendObject.Pens!.ToList();

            return BuildExportRows(pens);
        }

        /// <summary>
        /// Returns the data of the given tags within the currently displayed time range.
        /// </summary>
        public List<List<object>> GetEntireData(List<string> tags)
        {
            // A null tag list gives an empty table. Unknown tags are skipped below.
            if (tags == null)
            {
                return new List<List<object>>();
            }

            List<Pena> pens = new List<Pena>();

            foreach (var tag in tags)
            {
                // Tags without a matching pen are skipped, so the export holds only the pens that
                // were found.
                Pena pen = FindPen(tag);

                if (pen != null)
                {
                    pens.Add(pen);
                }
            }

            return BuildExportRows(pens);
        }

        /// <summary>
        /// Based on pens source arrays, makes a list of the values being shown currently.
        /// </summary>
        private List<List<object>> BuildExportRows(List<Pena> pens)
        {
            if (pens == null)
            {
                return new List<List<object>>();
            }

            //Get current values of data on the pens being shown.
            List<Dictionary<DateTime, string>> data = new List<Dictionary<DateTime, string>>();

            foreach (var pen in pens)
            {
                Dictionary<DateTime, string> row = CollectVisibleData(pen);
                data.Add(row);
            }

            //Order and autofill all empty spaces with data from the last time a certain tag had data.
            FillMissingTimestamps(data);

            //Get and list all pens tags on the trend.
            List<string> tags = new List<string>();

            foreach (var pen in pens)
            {
                tags.Add(pen.Tag);
            }

            //List data in order that columns, first being time, and the rest being the values, each one being a list.
            return DataAsList(data, tags);
        }

        /// <summary>
        /// Return current data stored of a pen, as a Dictionary<DateTime, string>
        /// </summary>
        private Dictionary<DateTime, string> CollectVisibleData(Pena pen)
        {
            Dictionary<DateTime, string> dictionary = new Dictionary<DateTime, string>();

            // A pen without source data gives an empty dictionary, and the fill step then gives it
            // the other pens' time stamps.
            if (pen == null || pen.ScottPlotSource == null || trendObject == null)
            {
                return dictionary;
            }

            // The bottom axis limits are OLE Automation dates, the same unit as xValues.
            // Non-finite limits yield an empty result.
            double xMin = trendObject.Trend.Plot.Axes.Bottom.Min;
            double xMax = trendObject.Trend.Plot.Axes.Bottom.Max;

            if (double.IsFinite(xMin) && double.IsFinite(xMax))
            {
                DateTime axisTimeMin = DateTime.FromOADate(xMin);
                DateTime axisTimeMax = DateTime.FromOADate(xMax);

                for (int i = 0; i < pen.ScottPlotSource.xValues.Length; i++)
                {
                    double x = pen.ScottPlotSource.xValues[i];

                    // A zero x marks the end of the filled part of the source arrays, so scanning
                    // stops there.
                    if (x == 0)
                    {
                        break;
                    }

                    double y = pen.ScottPlotSource.yValues[i];

                    DateTime time = DateTime.FromOADate(x);

                    if (axisTimeMin <= time)
                    {
                        // This assumes xValues are in ascending time order. The first point past
                        // the right edge of the axis ends the scan.
                        if (axisTimeMax < time)
                        {
                            break;
                        }

                        // Dictionary.Add throws if two samples of one pen share the same time.
                        dictionary.Add(time, y.ToString());
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Returns data as a list of lists that can be easily printed on csv.
        /// </summary>
        private List<List<object>> DataAsList(List<Dictionary<DateTime, string>> data, List<string> tags)
        {
            List<List<object>> list = new List<List<object>>();

            if (data == null)
            {
                return list;
            }

            List<object> timeList = null;

            int j = 0;

            foreach (var pen in data)
            {
                if (pen != null)
                {
                    // Dictionaries keep no order by time, so each pen's values are sorted by time
                    // before they are listed.
                    var sortedDictionary = pen.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);

                    List<object> row = new List<object>();

                    foreach (var value in sortedDictionary)
                    {
                        // Only the first non-null pen supplies the time column. Each value row
                        // lines up with it purely by sorted position, which depends on the fill
                        // step having given every pen the same time stamps.
                        if (j == 0)
                        {
                            if (timeList == null)
                            {
                                // The time column starts with a "TimeSpan" header cell, followed
                                // by the times.
                                timeList = (new List<object> { "TimeSpan" });
                            }

                            timeList.Add(value.Key);
                        }

                        if (row.Count == 0)
                        {
                            // Each value row starts with the pen's tag. A pen with no values gives
                            // an empty row with no tag.
                            row.Add(tags[j]);
                        }

                        row.Add(value.Value);
                    }

                    // The time column is added before the first pen's row, so the output is the
                    // time column followed by one row per pen.
                    if (timeList != null)
                    {
                        list.Add(timeList);
                        timeList = null;
                    }

                    list.Add(row);
                    // j counts only non-null dictionaries and indexes tags. Tags are built in the
                    // same order as data, one per pen.
                    j++;
                }
            }

            return list;
        }

        /// <summary>
        /// Based on a list of dictionaries, the trend will fill the spaces that have no value with the last value stored on another dictionary, if exists.
        /// </summary>
        private void FillMissingTimestamps(List<Dictionary<DateTime, string>> dictionaryList)
        {
            // Every time stamp of pen i is pushed into every other pen, with that pen's last
            // earlier value. Keys added in an early pass are used as sources when that dictionary
            // later becomes sourcePen. So after the loop every pen holds every time stamp. For
            // example, pen A at 10:00 and 10:02 and pen B at 10:01 give A 10:01 = A's 10:00 value,
            // and B 10:00 and 10:02 filled from B's earlier values.
            for (int i = 0; i < dictionaryList.Count; i++)
            {
                var sourcePen = dictionaryList[i];

                for (int j = 0; j < dictionaryList.Count; j++)
                {
                    if (i != j)
                    {
                        var targetPen = dictionaryList[j];

                        foreach (var keyValue in sourcePen)
                        {
                            // Matching is to the millisecond, not by exact key, so two times that
                            // differ only below a millisecond count as the same and no extra row
                            // is added for them.
                            if (!ContainsMatchingTime(keyValue.Key, targetPen))
                            {
                                // When the pen has no earlier time, this returns the empty string,
                                // so the gap is filled with "" rather than left out.
                                string oldValue = FindPreviousValue(keyValue.Key, targetPen);

                                if (oldValue != null)
                                {
                                    targetPen[keyValue.Key] = oldValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns if a given dictionary has data under a certain time.
        /// </summary>
        private bool ContainsMatchingTime(DateTime time, Dictionary<DateTime, string> dictionary)
        {
            foreach (var keyValue in dictionary)
            {
                if (IsSameTimestamp(time, keyValue.Key))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns if two dates have the same values in values, seconds and milliseconds.
        /// </summary>
        private bool IsSameTimestamp(DateTime time1, DateTime time2)
        {
            // Ticks below the millisecond are ignored. For example, 10:00:00.0001 and
            // 10:00:00.0004 compare equal.
            return time1.Year == time2.Year &&
                   time1.Month == time2.Month &&
                   time1.Day == time2.Day &&
                   time1.Hour == time2.Hour &&
                   time1.Minute == time2.Minute &&
                   time1.Second == time2.Second &&
                   time1.Millisecond == time2.Millisecond;
        }

        /// <summary>
        /// Returns the value before a certain point in time on a dictionary.
        /// </summary>
        private string FindPreviousValue(DateTime time, Dictionary<DateTime, string> dictionary)
        {
            if (dictionary == null)
            {
                return "";
            }

            DateTime oldTime = DateTime.MinValue;
            string oldValue = "";

            foreach (var keyValue in dictionary)
            {
                // The comparison is strict, so a value at exactly the given time is never
                // returned. Of all earlier keys, the latest one wins.
                if (keyValue.Key < time && keyValue.Key > oldTime)
                {
                    oldTime = keyValue.Key;
                    oldValue = keyValue.Value;
                }
            }

            return oldValue;
        }

        /// <summary>
        /// Export trend complete data to csv.
        /// <br></br>
        /// Returns if it were successful.
        /// </summary>
        public bool ExportToCsv(string path)
        {
            // Without a path nothing is written and the export reports failure.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            if (trendObject == null || trendObject.Pens == null)
            {
                return false;
            }

            var pens = trendObject.Pens!.ToList();

            return ExportToCsv(path, pens);
        }

        /// <summary>
        /// Export trend complete data on specific tags to csv.
        /// </summary>
        public bool ExportToCsv(string path, List<string> tags)
        {
            // A null tag list fails without writing a file.
            if (tags == null)
            {
                return false;
            }

            List<Pena> pens = new List<Pena>();

            foreach (var tag in tags)
            {
                Pena pen = FindPen(tag);

                // Unknown tags are dropped. An empty list still goes on to the export.
                if (pen != null)
                {
                    pens.Add(pen);
                }
            }

            return ExportToCsv(path, pens);
        }

        /// <summary>
        /// Export data of a list of pens to csv.
        /// </summary>
        public bool ExportToCsv(string path, List<Pena> tags)
        {
            if (string.IsNullOrEmpty(path) || tags == null)
            {
                return false;
            }

            var list = BuildExportRows(tags);

            // Success is whatever the file helper reports. An empty row list is still passed to
            // it.
            return FileHelper.TrendExportToCsv(path, list);
        }

        /// <summary>
        /// Returns on a given pen, based on a given tag, the minimum value on it.
        /// </summary>
        public double GetPenMin(string tagName, bool onlyDisplayedData)
        {
            Pena pen = FindPen(tagName);

            if (pen == null)
            {
                // A missing pen is logged and gives 0, which callers cannot tell apart from a real
                // minimum of 0.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, string.Format(ConfigSuite.Internationalization.StringTable.Trend_Function_Error_NoPen, tagName));
                return 0;
            }

            double? value;
            if (trendObject != null)
            {
                double?[] spcValues = trendObject.GetSPCValues(pen, onlyDisplayedData);

                // GetSPCValues is read positionally here: index 0 is the minimum, 1 the maximum, 2
                // the average. A shorter array gives 0.
                value = spcValues.Length > 0 ? spcValues[0] : null;
            }
            else
            {
                return 0;
            }

            return value != null ? (double)value : 0;
        }

        /// <summary>
        /// Returns on a given pen, based on a given tag, the maximum value on it.
        /// </summary>
        public double GetPenMax(string tagName, bool onlyDisplayedData)
        {
            Pena pen = FindPen(tagName);

            if (pen == null)
            {
                // A missing pen is logged and gives 0, the same as a real maximum of 0.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, string.Format(ConfigSuite.Internationalization.StringTable.Trend_Function_Error_NoPen, tagName));
                return 0;
            }

            double? value;
            if (trendObject != null)
            {
                double?[] spcValues = trendObject.GetSPCValues(pen, onlyDisplayedData);

                // Index 1 holds the maximum. A missing or null entry gives 0.
                value = spcValues.Length > 1 ? spcValues[1] : null;
            }
            else
            {
                return 0;
            }
            return value != null ? (double)value : 0;
        }

        /// <summary>
        /// Returns on a given pen, based on a given tag, the average value on it.
        /// </summary>
        public double GetPenAvg(string tagName, bool onlyDisplayedData)
        {
            Pena pen = FindPen(tagName);

            if (pen == null)
            {
                // A missing pen is logged and gives 0, the same as a real average of 0.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, string.Format(ConfigSuite.Internationalization.StringTable.Trend_Function_Error_NoPen, tagName));
                return 0;
            }

            double? value;
            if (trendObject != null)
            {
                double?[] spcValues = trendObject.GetSPCValues(pen, onlyDisplayedData);

                // Index 2 holds the average. A missing or null entry gives 0.
                value = spcValues.Length > 2 ? spcValues[2] : null;
            }
            else
            {
                return 0;
            }

            return value != null ? (double)value : 0;
        }

        #endregion
    }
}
