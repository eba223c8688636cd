/*
 * Lets callers manage pens, the time window, the scale mode and cursor readings of a trend, mostly
 * by acting on suiteTrend.trendObject. The date and duration setters only write to the live trend
 * object after suiteTrend is loaded; before that they keep the value in this object's fields.
 * HidePen falls back to StorePenValue when no pen has the tag. Tag matching differs: FindPen and
 * RemovePen ignore case, while HidePen and GetCursorValue need an exact match.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using ICSharpCode.AvalonEdit;
using Kernel.Tag;
using Memento;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

namespace Graphics.Objects {
    public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals {

        /// <summary>
        /// Compares upper-cased tags, so "temp" finds a pen tagged "Temp". Returns the first match,
        /// or null for a null tag or when no pen matches.
        /// </summary>
        private Pena FindPen( string tag ) {
            if ( tag != null ) {
                foreach ( Pena h in suiteTrend.trendObject.Penas ) {
                    if ( h.Tag.ToUpper().Equals( tag.ToUpper() ) )
                        return h;
                }
                return null;
            }
            else
                return null;
        }

        public void HidePen( string tagName, bool isHide ) {
            if ( tagName == null )
                return;
            // This match is case-sensitive, so "TEMP" does not find a pen tagged "Temp", and the
            // request is stored instead.
            IPena pen = suiteTrend.trendObject.Penas.FirstOrDefault( h => h.Tag == tagName );
            if ( pen != null ) {
                suiteTrend.trendObject.HidePen( pen, isHide );
                return;
            }
            // With no pen for this tag yet, the hide flag is kept under the key "isHide" rather
            // than being applied.
            StorePenValue( tagName, "isHide", isHide );
        }

        public void RemovePen( string tagName ) {
            if ( tagName == null )
                return;
            // Removes every pen whose tag matches, ignoring case, not just the first one. Matches
            // are first copied to a separate list so the pen collection is not changed while it is
            // being enumerated.
            List<IPena> pensToRemove = new List<IPena>();
            foreach ( Pena pen in suiteTrend.trendObject.Penas ) {
                if ( pen.Tag.ToUpper().Equals( tagName.ToUpper() ) ) {
                    pensToRemove.Add( pen );
                }
            }
            foreach ( Pena pen in pensToRemove ) {
                suiteTrend.trendObject.RemovePen( pen );
            }
        }

        public void RemoveAllPens() {
            // Penas is copied first so that RemovePen never alters the collection being looped
            // over.
            List<IPena> pensToRemove = new List<IPena>();
            foreach ( Pena pen in suiteTrend.trendObject.Penas ) {
                pensToRemove.Add( pen );
            }
            foreach ( Pena pen in pensToRemove ) {
                suiteTrend.trendObject.RemovePen( pen );
            }
        }

        public void UpdateInitialDate( DateTime date ) {
            // Before the trend is loaded, the date is only kept in the field.
            if ( suiteTrend.IsLoaded == false ) {
                initialDate = date;
                return;
            }
            suiteTrend.trendObject.InitialDate = date;
        }

        public void UpdateEndDate( DateTime date ) {
            if ( suiteTrend.IsLoaded == false ) {
                endDate = date;
                return;
            }
            suiteTrend.trendObject.EndDate = date;
        }

        public void UpdateDuration( TimeSpan duration ) {
            if ( suiteTrend.IsLoaded == false ) {
                this.duration = duration;
                return;
            }
            suiteTrend.trendObject.Duration = duration;
        }

        public void UpdateDurationEnd( TimeSpan duration, DateTime date, string isPreparedPensTag = "", int interval = 2 ) {
            // label and interval are set before the IsLoaded check, so they are updated whether or
            // not the trend is loaded.
            label = isPreparedPensTag;
            this.interval = interval;
            if ( suiteTrend.IsLoaded == false ) {
                this.duration = duration;
                endDate = date;
                return;
            }
            suiteTrend.trendObject.Duration = duration;
            suiteTrend.trendObject.EndDate = date;
        }

        public void ShowSingleScale() {
            trendDefinitions.ShowMultipleScales = false;
            suiteTrend.trendObject.ShowMultipleScales = false;
            // Sets both the definitions and the live trend object, then refreshes the viewport's
            // axes. Unlike the date setters, this does not check IsLoaded.
            suiteTrend.trendObject.Plotter.Viewport.UpdateMultipleScales();
        }

        public void ShowMultipleScales() {
            trendDefinitions.ShowMultipleScales = true;
            suiteTrend.trendObject.ShowMultipleScales = true;
            suiteTrend.trendObject.Plotter.Viewport.UpdateMultipleScales();
        }

        public double GetCursorValue( string tagName ) {
            IPena pen;
            double? cursorValue;
            // Returns NaN for a null or empty tag, for a tag with no exact match, and for a pen
            // whose CursorValue is null. For example, "Flow" with no pen tagged "Flow" gives NaN.
            if ( string.IsNullOrEmpty( tagName ) ) {
                return double.NaN;
            }
            pen = suiteTrend.trendObject.Penas.FirstOrDefault( h => h.Tag == tagName );
            if ( pen == null ) {
                return double.NaN;
            }
            cursorValue = pen.CursorValue;
            if ( !cursorValue.HasValue )
                return double.NaN;
            return cursorValue.Value;
        }
    }
}
