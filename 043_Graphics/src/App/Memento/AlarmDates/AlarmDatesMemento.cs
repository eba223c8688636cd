/*
 * Saves and restores an alarm object's date range settings: absolute start and end dates, a
 * relative span, the forward, backward and absolute flags, two combo-box indices, two date tag
 * names and a forward-enabled flag. Restore locates the alarm by list index and, for a grouping,
 * by child name. It reads every current AlarmDates value into a fresh memento, writes the stored
 * values back while InUndoRedo is true, and returns the fresh memento. The returned object holds
 * the replaced values for the same target, so restoring it reverses this restore.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Memento.AlarmDates
{
    class AlarmDatesMemento : GraphicsMemento
    {
        private int documentPosition;

        /// <summary>
        /// Nullable, so a missing start or end date is written back as null rather than as a
        /// default date.
        /// </summary>
        private DateTime? oldStartDate;
        private DateTime? oldEndDate;
        /// <summary>
        /// Written back on every restore, whichever mode flag is set.
        /// </summary>
        private TimeSpan oldDateRelative;

        /// <summary>
        /// The three flags are copied one by one with no check that exactly one is true; whatever
        /// combination was captured is written back.
        /// </summary>
        private bool oldIsForward;
        private bool oldIsBackward;
        private bool oldIsAbsolut;

        /// <summary>
        /// Kept as plain ints and written back without a range check.
        /// </summary>
        private int oldIndexCBStart;
        private int oldIndexCBEnd;

        private string oldTagNameStartDate;
        private string oldTagNameEndDate;
        private bool oldForwardEnabled;

        /// <summary>
        /// Null when the first constructor is used; Restore treats null and empty alike and then
        /// uses the object at documentPosition directly.
        /// </summary>
        private string childName;

        /// <summary>
        /// Constructor for an alarm that is itself an element of the document list.
        /// </summary>
        public AlarmDatesMemento(int docPos, DateTime? oldStartDate, 
            DateTime? oldEndDate, TimeSpan oldDateRelative, bool oldIsForward,
            bool oldIsBackward, bool oldIsAbsolut, int oldIndexCBStart, 
            int oldIndexCBEnd, string oldTagNameStartDate, string oldTagNameEndDate,
            bool oldForwardEnabled)
        {
            this.documentPosition = docPos;

            this.oldStartDate = oldStartDate;
            this.oldEndDate = oldEndDate;
            this.oldDateRelative = oldDateRelative;

            this.oldIsForward = oldIsForward;
            this.oldIsBackward = oldIsBackward;
            this.oldIsAbsolut = oldIsAbsolut;
            
            this.oldIndexCBStart = oldIndexCBStart;
            this.oldIndexCBEnd = oldIndexCBEnd;
            
            this.oldTagNameStartDate = oldTagNameStartDate;
            this.oldTagNameEndDate = oldTagNameEndDate;

            this.oldForwardEnabled = oldForwardEnabled;
        }

        /// <summary>
        /// Same as the first constructor, plus the name used to find the alarm inside a grouping at
        /// docPos.
        /// </summary>
        public AlarmDatesMemento(int docPos, string childName, DateTime? oldStartDate, 
            DateTime? oldEndDate, TimeSpan oldDateRelative, bool oldIsForward,
            bool oldIsBackward, bool oldIsAbsolut, int oldIndexCBStart, 
            int oldIndexCBEnd, string oldTagNameStartDate, string oldTagNameEndDate,
            bool oldForwardEnabled)
        {
            this.documentPosition = docPos;

            this.oldStartDate = oldStartDate;
            this.oldEndDate = oldEndDate;
            this.oldDateRelative = oldDateRelative;

            this.oldIsForward = oldIsForward;
            this.oldIsBackward = oldIsBackward;
            this.oldIsAbsolut = oldIsAbsolut;
            
            this.oldIndexCBStart = oldIndexCBStart;
            this.oldIndexCBEnd = oldIndexCBEnd;
            
            this.oldTagNameStartDate = oldTagNameStartDate;
            this.oldTagNameEndDate = oldTagNameEndDate;

            this.oldForwardEnabled = oldForwardEnabled;

            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            // Throws ArgumentOutOfRangeException when documentPosition is outside the list and
            // InvalidCastException when the element is not an IGraphicObject.
            IGraphicObject gObj = (IGraphicObject)toRestore[this.documentPosition];

            if (gObj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;
            }

            // If the resolved object is not a GAlarm, or the child lookup gave no IGraphicObject,
            // the as cast yields null and this access throws NullReferenceException before
            // anything is changed.
            GPropEditDateTime dateField = (gObj as GAlarm).AlarmConfiguration.AlarmDates;
            IMemento<List<object>> obj;

            // All values are read from dateField before any write below, so the new memento
            // captures the state about to be replaced: a start date A overwritten by a stored
            // start date B yields a memento holding A.
            if (string.IsNullOrEmpty(this.childName))
                obj = new AlarmDatesMemento(this.documentPosition, dateField.StartDate,
                    dateField.EndDate, dateField.DateRelative, dateField.IsForward, dateField.IsBackward, 
                    dateField.IsAbsolut, dateField.IndexCBStart, dateField.IndexCBEnd,
                    dateField.TagNameStartDate, dateField.TagNameEndDate, dateField.ForwardEnabled);
            else
                obj = new AlarmDatesMemento(this.documentPosition, this.childName, dateField.StartDate,
                    dateField.EndDate, dateField.DateRelative, dateField.IsForward, dateField.IsBackward, 
                    dateField.IsAbsolut, dateField.IndexCBStart, dateField.IndexCBEnd,
                    dateField.TagNameStartDate, dateField.TagNameEndDate, dateField.ForwardEnabled);

            (gObj as GAlarm).AlarmConfiguration.AlarmDates.InUndoRedo = true;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.StartDate = this.oldStartDate;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.EndDate = this.oldEndDate;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.DateRelative = this.oldDateRelative;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.IsForward = this.oldIsForward;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.IsBackward = this.oldIsBackward;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.IsAbsolut = this.oldIsAbsolut;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.IndexCBStart = this.oldIndexCBStart;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.IndexCBEnd = this.oldIndexCBEnd;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.TagNameStartDate = this.oldTagNameStartDate;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.TagNameEndDate = this.oldTagNameEndDate;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.ForwardEnabled = this.oldForwardEnabled;
            (gObj as GAlarm).AlarmConfiguration.AlarmDates.InUndoRedo = false;
            // Restoring the returned memento writes back the values this call replaced, to the
            // same position and child.
            return obj;
        }
    }
}
