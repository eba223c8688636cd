/*
 * Undoes a change to a trend's settings by restoring a full snapshot of its TrendDefinitions. The
 * snapshot covers the grid positions of its areas, the visibility and start flags, the SPC line
 * settings, the initial duration, the tag dates, and the initial and additional pens. Restore
 * resolves the object by list index or by child name in a grouping, and takes the definitions from
 * a GTrend or GTrendScottPlot. It captures their current values in a new memento, then writes
 * every saved value back while InUndoRedo is raised, so the returned memento reverses this
 * restore.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Trend;
using Memento;
using System;
using System.Collections.Generic;
using WPFHelpers.Collections;

namespace App.Undo.Trend
{
    internal class TrendMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the object in the state list given to Restore.
        /// </summary>
        private int Index;

        /// <summary>
        /// Grid positions of the trend, pen area, toolbar and timestamp area at capture time.
        /// </summary>
        private int OldTrendGridIndex;
        private int OldPenAreaGridIndex;
        private int OldToolbarGridIndex;
        private int OldTimestampAreaGridIndex;
        private bool OldStartPaused;
        private bool OldStartCursor;
        private bool OldShowPenArea;
        private bool OldShowMultipleScales;
        private bool OldShowToolbar;
        private bool OldShowTimestampArea;
        private double OldSpcThickness;
        private int OldSpcIndexLineStyle;
        /// <summary>
        /// TimeSpan is a value type, so this snapshot cannot change through later edits to the
        /// definitions.
        /// </summary>
        private TimeSpan OldInitialDuration;
        /// <summary>
        /// Stored as object but only filled from string parameters, and cast back to string when
        /// restored.
        /// </summary>
        private object OldTagInitialDate;
        private object OldTagEndDate;
        /// <summary>
        /// Holds whatever collection the caller passes. Restore itself passes a Clone of the
        /// current pens rather than the live collection.
        /// </summary>
        private PHIObservableCollectionWpf<Pena> OldInitialPens;
        private bool OldLimitAdditionalPens;
        /// <summary>
        /// Restore likewise fills this from CloneAdditionalPens rather than from the live list.
        /// </summary>
        private List<string> oldAdditionalPens;

        /// <summary>
        /// Null unless the named constructor is used; a non-empty value makes Restore look up a
        /// child inside a grouping.
        /// </summary>
        private object name = null;

        /// <summary>
        /// Takes every setting in the same order as the fields, with no child name, so the memento
        /// targets the list item itself.
        /// </summary>
        public TrendMemento(int index,
            int OldTrendGridIndex, int OldPenAreaGridIndex, int OldToolbarGridIndex,
            int OldTimestampAreaGridIndex, bool OldStartPaused,
            bool OldStartCursor, bool OldShowPenArea, bool OldShowMultipleScales,
            bool OldShowToolbar, bool OldShowTimestampArea, double OldSpcThickness,
            int OldSpcIndexLineStyle, TimeSpan OldInitialDuration,
            string OldTagInitialDate, string OldTagEndDate, PHIObservableCollectionWpf<Pena> OldInitialPens,
            bool OldLimitAdditionalPens, List<string> oldAdditionalPens)
        {
            this.Index = index;

            this.OldTrendGridIndex = OldTrendGridIndex;
            this.OldPenAreaGridIndex = OldPenAreaGridIndex;
            this.OldToolbarGridIndex = OldToolbarGridIndex;
            this.OldTimestampAreaGridIndex = OldTimestampAreaGridIndex;
            this.OldStartPaused = OldStartPaused;
            this.OldStartCursor = OldStartCursor;
            this.OldShowPenArea = OldShowPenArea;
            this.OldShowMultipleScales = OldShowMultipleScales;
            this.OldShowToolbar = OldShowToolbar;
            this.OldShowTimestampArea = OldShowTimestampArea;
            this.OldSpcThickness = OldSpcThickness;
            this.OldSpcIndexLineStyle = OldSpcIndexLineStyle;
            this.OldInitialDuration = OldInitialDuration;
            this.OldTagInitialDate = OldTagInitialDate;
            this.OldTagEndDate = OldTagEndDate;
            this.OldInitialPens = OldInitialPens;
            this.OldLimitAdditionalPens = OldLimitAdditionalPens;
            this.oldAdditionalPens = oldAdditionalPens;
        }

        /// <summary>
        /// Same as the first constructor with the child name inserted after index; every other
        /// value is passed on to it.
        /// </summary>
        public TrendMemento(
            int index, string name, int OldTrendGridIndex, int OldPenAreaGridIndex, int OldToolbarGridIndex,
            int OldTimestampAreaGridIndex, bool OldStartPaused,
            bool OldStartCursor, bool OldShowPenArea, bool OldShowMultipleScales,
            bool OldShowToolbar, bool OldShowTimestampArea, double OldSpcThickness,
            int OldSpcIndexLineStyle, TimeSpan OldInitialDuration,
            string OldTagInitialDate, string OldTagEndDate, PHIObservableCollectionWpf<Pena> OldInitialPens,
            bool OldLimitAdditionalPens, List<string> oldAdditionalPens) :
            this(index, OldTrendGridIndex, OldPenAreaGridIndex, OldToolbarGridIndex,
                                OldTimestampAreaGridIndex, OldStartPaused,
                                OldStartCursor, OldShowPenArea, OldShowMultipleScales,
                                OldShowToolbar, OldShowTimestampArea, OldSpcThickness,
                                OldSpcIndexLineStyle, OldInitialDuration,
                                OldTagInitialDate, OldTagEndDate, OldInitialPens,
                                OldLimitAdditionalPens, oldAdditionalPens)
        {
            this.name = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            // The cast throws if the list entry is not an IGraphicObject.
            IGraphicObject go = (IGraphicObject)state[Index];

            if (go is GGrouping && !string.IsNullOrEmpty((string)name))
                go = ((GGrouping)go).FindChildByName((string)this.name);

            GTrendDefinitions trendDefinitions;

            // Definitions come from either trend type. Any other object gets a fresh
            // GTrendDefinitions that Restore does not attach to the object, so the writes below
            // land on that instance and the returned memento records its values.
            GTrend gTrend;
            if ((gTrend = go as GTrend) != null)
                trendDefinitions = gTrend.TrendDefinitions;
            else if (go is GTrendScottPlot gTrend2)
                trendDefinitions = gTrend2.TrendDefinitions;
            else
                trendDefinitions = new GTrendDefinitions();

            TrendMemento r;

            // The two branches differ only in whether the child name is carried over, so the
            // returned memento for a grouped trend still targets the same child.
            if (string.IsNullOrEmpty((string)name))
                r = new TrendMemento(
                    Index, trendDefinitions.TrendGridIndex, trendDefinitions.PenAreaGridIndex,
                    trendDefinitions.ToolbarGridIndex, trendDefinitions.TimestampAreaGridIndex,
                    trendDefinitions.StartPaused, trendDefinitions.StartCursor, trendDefinitions.ShowPenArea,
                    trendDefinitions.ShowMultipleScales, trendDefinitions.ShowToolbar,
                    trendDefinitions.ShowTimestampArea, trendDefinitions.SpcThickness, trendDefinitions.SpcIndexLineStyle,
                    trendDefinitions.InitialDuration, trendDefinitions.TagInitialDate, trendDefinitions.TagEndDate,
                    (PHIObservableCollectionWpf<Pena>)trendDefinitions.InitialPens.Clone(), trendDefinitions.LimitAdditionalPens,
                    trendDefinitions.CloneAdditionalPens());
            else
                r = new TrendMemento(Index, (string)name, trendDefinitions.TrendGridIndex,
                    trendDefinitions.PenAreaGridIndex, trendDefinitions.ToolbarGridIndex,
                    trendDefinitions.TimestampAreaGridIndex, trendDefinitions.StartPaused,
                    trendDefinitions.StartCursor, trendDefinitions.ShowPenArea, trendDefinitions.ShowMultipleScales,
                    trendDefinitions.ShowToolbar, trendDefinitions.ShowTimestampArea,
                    trendDefinitions.SpcThickness, trendDefinitions.SpcIndexLineStyle,
                    trendDefinitions.InitialDuration, trendDefinitions.TagInitialDate, trendDefinitions.TagEndDate,
                    (PHIObservableCollectionWpf<Pena>)trendDefinitions.InitialPens.Clone(), trendDefinitions.LimitAdditionalPens,
                    trendDefinitions.CloneAdditionalPens());

            // Every assignment runs between raising and lowering InUndoRedo. The returned memento
            // was built before this point, so it holds the pre-restore values.
            trendDefinitions.InUndoRedo = true;
            trendDefinitions.TrendGridIndex = OldTrendGridIndex;
            trendDefinitions.PenAreaGridIndex = OldPenAreaGridIndex;
            trendDefinitions.ToolbarGridIndex = OldToolbarGridIndex;
            trendDefinitions.TimestampAreaGridIndex = OldTimestampAreaGridIndex;
            trendDefinitions.StartPaused = OldStartPaused;
            trendDefinitions.StartCursor = OldStartCursor;
            trendDefinitions.ShowPenArea = OldShowPenArea;
            trendDefinitions.ShowMultipleScales = OldShowMultipleScales;
            trendDefinitions.ShowToolbar = OldShowToolbar;
            trendDefinitions.ShowTimestampArea = OldShowTimestampArea;
            trendDefinitions.SpcThickness = OldSpcThickness;
            trendDefinitions.SpcIndexLineStyle = OldSpcIndexLineStyle;
            trendDefinitions.InitialDuration = OldInitialDuration;
            trendDefinitions.TagInitialDate = (string)OldTagInitialDate;
            trendDefinitions.TagEndDate = (string)OldTagEndDate;
            trendDefinitions.LimitAdditionalPens = OldLimitAdditionalPens;
            // The pen lists are applied through setter methods rather than by property assignment,
            // additional pens first and initial pens second.
            trendDefinitions.SetAdditionalPens(this.oldAdditionalPens);
            trendDefinitions.SetInitialPens(OldInitialPens);
            trendDefinitions.InUndoRedo = false;

            // Restoring the returned memento puts back the settings that were just replaced.
            return r;
        }
    }
}
