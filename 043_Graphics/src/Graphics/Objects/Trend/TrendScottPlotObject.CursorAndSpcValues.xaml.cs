/*
 * Turns a pen's cursor value into its display string, copies SPC statistics into limit lines and
 * pen properties, compares tags without regard to case, and runs a delayed step that sets a tag
 * property to 1. The converter is created on first float use and reused, and dataUnit is cleared
 * by the delayed step so it acts once per value.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Converters;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region CLASS METHODS

        void UpdateCursorValue(Pena pena)
        {
            double? cursorValue = pena.CursorValue;
            // With no cursor value the string is emptied rather than left showing the previous
            // reading.
            if (!cursorValue.HasValue)
            {
                pena.CursorValueString = "";
                return;
            }

            // Non-float pens use the nullable's default ToString, so no decimal count or converter
            // applies.
            if (!pena.IsFloat)
            {
                pena.CursorValueString = pena.CursorValue.ToString();
                return;
            }

            if (exponentialConverter == null)
                exponentialConverter = new ExponentialToDoubleConverter();

            // NumberOfDecimals is passed as the converter parameter along with the current thread
            // culture, and a null result becomes an empty string.
            object converted = exponentialConverter.Convert(pena.CursorValue, typeof(double), pena.NumberOfDecimals, Thread.CurrentThread.CurrentCulture);
            pena.CursorValueString = converted == null ? "" : converted.ToString();
        }

        void ApplySpcValues(Pena pena)
        {
            if (!pena.HasSpc)
                return;

            // Entries are read by position as min, max, average, deviation, positive and negative
            // deviation, then count, and a shorter array leaves the missing trailing ones null.
            var values = GetSPCValues(pena, true);

            double? min = values.Length > 0 ? values[0] : null;
            double? max = values.Length > 1 ? values[1] : null;
            double? average = values.Length > 2 ? values[2] : null;
            double? deviation = values.Length > 3 ? values[3] : null;
            double? deviationPositive = values.Length > 4 ? values[4] : null;
            double? deviationNegative = values.Length > 5 ? values[5] : null;
            double? count = values.Length > 6 ? values[6] : null;

            // Each line is keyed by the pen tag plus a suffix, and the stored pen value is
            // replaced only when the statistic is present, so a missing one keeps the earlier
            // number.
            if (pena.SPC_Min)
            {
                UpdateSpcLimitLine(pena.Tag + "_Min", pena, min);
                if (min.HasValue)
                    pena.SpcMinValue = min.Value;
            }

            if (pena.SPC_Max)
            {
                UpdateSpcLimitLine(pena.Tag + "_Max", pena, max);
                if (max.HasValue)
                    pena.SpcMaxValue = max.Value;
            }

            if (pena.SPC_Average)
            {
                UpdateSpcLimitLine(pena.Tag + "_Average", pena, average);
                if (average.HasValue)
                    pena.SpcAvgValue = average.Value;
            }

            if (pena.SPC_StandardDeviation)
            {
                UpdateSpcLimitLine(pena.Tag + "_StandardDeviationPositive", pena, deviationPositive);
                UpdateSpcLimitLine(pena.Tag + "_StandardDeviationNegative", pena, deviationNegative);

                if (deviation.HasValue)
                    pena.SpcDevValue = deviation.Value;
                if (deviationPositive.HasValue)
                    pena.SpcDevPosValue = deviationPositive.Value;
                if (deviationNegative.HasValue)
                    pena.SpcDevNegValue = deviationNegative.Value;
            }

            // The count is stored whichever SPC options are switched on.
            if (count.HasValue)
                pena.SpcCount = count.Value;
        }

        static bool MatchesTag(Pena p, string tagName)
        {
            // Both sides are upper-cased, so "tag1" matches "TAG1".
            return p.Tag.ToUpper() == tagName.ToUpper();
        }

        static bool MatchesTagName(Pena p, string tagName)
        {
            // A pen without a tag never matches.
            if (p.Tag == null)
                return false;

            return p.Tag.ToUpper() == tagName.ToUpper();
        }

        static bool MatchesHistoryTag(Kernel.History.HistoryItem h, Pena pena)
        {
            return h.TagName.ToUpper() == pena.Tag.ToUpper();
        }

        async Task ActiveCheckTag_DelayThenProcessAsyncV2()
        {
            // Pending UI messages are processed before waiting decimalPlaces milliseconds.
            WPFHelpers.WPFHelper.DoEvents();
            await Task.Delay(decimalPlaces);

            try
            {
                // Once the tag property is set to 1, dataUnit is cleared so later runs do nothing
                // until it is set again, and exceptions raised here are caught and ignored.
                if (!string.IsNullOrEmpty(dataUnit))
                {
                    var tagProperty = Kernel.Tag.ViewerTagManager.GetTagProperty(dataUnit, 0, false);
                    if (tagProperty != null)
                        tagProperty.Value = 1;
                    dataUnit = "";
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
