/*
 * Adds pens (Pena objects) to the trend chart inside suiteTrend and changes per-pen display
 * settings by tag name. PenaSetCalcules connects a new pen to its data source, the engine and the
 * chart, reads its history, then sets its axis limits from the tag type. Each public setter looks
 * up the first pen whose OriginalTag equals the given tag name. If a pen is found, the setter
 * applies the value through suiteTrend.trendObject. If no pen is found, the setter passes the
 * value to StorePenValue under a string key.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using System;
using Kernel.Tag;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Graphics.Objects.Trend;
using ConfigSuite.Internationalization;
using DynamicExpresso;
using Microsoft.Research.DynamicDataDisplay;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// Sets up one pen on the trend; a null pen is ignored. The source is initialized with the
        /// plotter, the chart Duration and the current time before the pen is subscribed to Engine
        /// and added to the chart.
        /// </summary>
        private void PenaSetCalcules(Trend.Pena pena)
        {
            if (pena == null)
                return;

            pena.InitializeSource(suiteTrend.trendObject.Plotter, suiteTrend.trendObject.Duration, DateTime.Now);
            if (ParentDocument != null)
                pena.ScreenTags = ParentDocument.ScreenTags.Dic;
            pena.Subscribe(Engine, true);

            // AddingInicialPens is true only while this AddPena call runs.
            suiteTrend.trendObject.AddingInicialPens = true;
            suiteTrend.trendObject.AddPena(pena, true);
            suiteTrend.trendObject.AddingInicialPens = false;
            // The pen is passed by ref, so the later steps use whatever reference StartPenaThread
            // leaves in pena.
            suiteTrend.StartPenaThread(ref pena);

            // A count of 1 means this pen is the only one on the chart, so the chart dates are set
            // here. For example, with EndDate 12:00 and Duration 1 hour, the start passed in is
            // 11:00. This must happen before GetHistory, which reads InitialDate and EndDate.
            if (suiteTrend.trendObject.Penas.Count == 1)
                suiteTrend.trendObject.InitializeDates(suiteTrend.trendObject.EndDate - suiteTrend.trendObject.Duration);

            pena.GetHistory(suiteTrend.trendObject.InitialDate, suiteTrend.trendObject.EndDate, suiteTrend.trendObject.Interval, suiteTrend.trendObject.Dispatcher);
            suiteTrend.trendObject.Plotter.Viewport.UpdateMultipleScales();
            suiteTrend.AddPenWithSpc(pena);
            // The colour update receives this pen's position in Penas.
            suiteTrend.trendObject.UpdatePenColors(suiteTrend.trendObject.Penas.IndexOf(pena));

            // Axis limits depend on the tag type returned by the tag manager; for a null or
            // unlisted type the limits are left as they are.
            string type = ViewerTagManager.GetTagType(pena.OriginalTag);
            if (type != null)
            {
                switch (type)
                {
                    case "Float":
                    case "Integer":
                        {
                            double val;
                            // Min and max come from the tag's own properties as text; a value that
                            // does not parse as a double leaves that limit unchanged.
                            if (double.TryParse(ViewerTagManager.GetTagProperty(pena.OriginalTag, (int)PropArrayNames.MinValue, false).Value.ToString(), out val))
                                suiteTrend.trendObject.Min(pena, val);
                            if (double.TryParse(ViewerTagManager.GetTagProperty(pena.OriginalTag, (int)PropArrayNames.MaxValue, false).Value.ToString(), out val))
                                suiteTrend.trendObject.Max(pena, val);
                            break;
                        }
                    case "Boolean":
                        {
                            // The axis runs from -0.2 to 1.2, which widens the 0..1 span by 0.2 at
                            // each end.
                            suiteTrend.trendObject.Min(pena, -0.2);
                            suiteTrend.trendObject.Max(pena, 1.2);
                            break;
                        }
                }
            }

            // The view is moved to EndDate after all the steps above have run.
            suiteTrend.trendObject.Plotter.SetSpecificDateToView(suiteTrend.trendObject.EndDate);
        }

        /// <summary>
        /// All setters below ignore a null tag name. When several pens share a tag, only the first
        /// match in Penas is changed.
        /// </summary>
        public void SetPenaDescription(string tagName, string description)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);

            if (pena == null)
            {
                // With no matching pen, the description goes to StorePenValue under the key
                // "description", and the chart is left untouched.
                StorePenValue(tagName, "description", description);
                return;
            }

            suiteTrend.trendObject.Description(pena, description);
        }

        /// <summary>
        /// The line style is an int that goes unchanged to LineStyle, or to StorePenValue as
        /// "lineStyle".
        /// </summary>
        public void SetPenaLineStyle(string tagName, int lineStyle)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena != null)
            {
                suiteTrend.trendObject.LineStyle(pena, lineStyle);
            }
            else
            {
                StorePenValue(tagName, "lineStyle", lineStyle);
            }
        }

        /// <summary>
        /// The thickness goes to Thickness for a found pen, or otherwise to StorePenValue as
        /// "thickness".
        /// </summary>
        public void SetPenaThickness(string tagName, double thickness)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena != null)
            {
                suiteTrend.trendObject.Thickness(pena, thickness);
            }
            else
            {
                StorePenValue(tagName, "thickness", thickness);
            }
        }
        /// <summary>
        /// The colour arrives as a string; a missing pen sends it to StorePenValue as "penColor".
        /// </summary>
        public void SetPenaPenColor(string tagName, string penColor)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena == null)
            {
                StorePenValue(tagName, "penColor", penColor);
                return;
            }

            // PenColor returns false when it does not accept the string. That case is written to
            // the runtime log as an error naming the tag, and the method does not throw.
            if (!suiteTrend.trendObject.PenColor(pena, penColor))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, String.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_PenColorParameter, tagName));
            }
        }


        /// <summary>
        /// The interpolation flag goes to Interpolated, or to StorePenValue as "interpol".
        /// </summary>
        public void SetPenaInterpolated(string tagName, bool interpol)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena != null)
                suiteTrend.trendObject.Interpolated(pena, interpol);
            else
                StorePenValue(tagName, "interpol", interpol);
        }

        /// <summary>
        /// The lower axis limit goes to Min, the same call PenaSetCalcules uses for tag-based
        /// limits, so a later call overrides those values.
        /// </summary>
        public void SetPenaMin(string tagName, double min)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena == null)
            {
                StorePenValue(tagName, "min", min);
                return;
            }

            suiteTrend.trendObject.Min(pena, min);
        }

        /// <summary>
        /// The upper axis limit goes to Max and can likewise override the tag-based maximum.
        /// </summary>
        public void SetPenaMax(string tagName, double max)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena == null)
            {
                StorePenValue(tagName, "max", max);
                return;
            }

            suiteTrend.trendObject.Max(pena, max);

        }

        /// <summary>
        /// The marker is an int that goes unchanged to Marker, or to StorePenValue as "marker".
        /// </summary>
        public void SetPenaMarker(string tagName, int marker)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);


            if (pena != null)
            {
                suiteTrend.trendObject.Marker(pena, marker);
            }
            else
            {
                StorePenValue(tagName, "marker", marker);
            }
        }


        /// <summary>
        /// The legend flag goes to ShowLegend, or to StorePenValue as "showLegend".
        /// </summary>
        public void SetPenaShowLegend(string tagName, bool showLegend)
        {
            if (tagName == null)
                return;

            var pena = suiteTrend.trendObject.Penas.FirstOrDefault(p => p.OriginalTag == tagName);
            if (pena != null)
            {
                suiteTrend.trendObject.ShowLegend(pena, showLegend);
            }
            else
            {
                StorePenValue(tagName, "showLegend", showLegend);
            }
        }



    }
}
