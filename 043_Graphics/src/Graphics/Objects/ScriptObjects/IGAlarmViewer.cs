using System;
using  System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of an alarm viewer. Names with a type suffix, such as SetAbsolutStartDateString,
    /// repeat the overloads under distinct names so each call has a single signature.
    /// </summary>
    public interface IGAlarmViewer : IAbstractGObject
    {
        void Ack();
        /// <summary>
        /// Acknowledges the alarm and stores the commentary with it; IAlarmEvent.Commentary is
        /// where the commentary can be read back.
        /// </summary>
        void Ack(string commentary);
        void AckAll();
        void AckAll(string commentary);
        /// <summary>
        /// Index of the selected line in the list.
        /// </summary>
        int SelectedLine { get; set; }
        void DeselectLines();
        /// <summary>
        /// Applies a quick filter in the Aalrm Viewer component.
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="filter">Criteria for filter</param>
        void Filter(string type, object filter);

        /// <summary>
        /// Applies quick filters in the Aalrm Viewer component.
        /// </summary>
        /// <param name="properties">Name and critera for each filter</param>
        void Filter(Dictionary<string, object> properties);

        /// <summary>
        /// Sets the absolute start date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">Start Date</param>
        void SetAbsolutStartDate(DateTime date);

        /// <summary>
        /// Sets the absolute start date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">Start Date</param>
        void SetAbsolutStartDate(string date);

        /// <summary>
        /// Sets the absolute start date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">Start Date</param>
        void SetAbsolutStartDateDateTime(System.DateTime date);

        /// <summary>
        /// Sets the absolute start date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">Start Date</param>
        void SetAbsolutStartDateString(string date);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetAbsolutEndDate(DateTime date);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetAbsolutEndDate(string date);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetAbsolutEndDateDateTime(System.DateTime date);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetAbsolutEndDateString(string date);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDate(DateTime startDate, DateTime endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDate(string startDate, string endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDate(System.DateTime startDate, string endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDate(string startDate, System.DateTime endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDateDateTimeDateTime(System.DateTime startDate, System.DateTime endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDateStringString(string startDate, string endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDateDateTimeString(System.DateTime startDate, string endDate);

        /// <summary>
        /// Sets the absolute end date for the Alarm Viewer.
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        void SetAbsolutStartEndDateStringDateTime(string startDate, System.DateTime endDate);

        /// <summary>
        /// Sets the relative end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetRelativeDate(DateTime date);

        /// <summary>
        /// Sets the relative end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetRelativeDate(string date);

        /// <summary>
        /// Sets the relative end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetRelativeDateDateTime(System.DateTime date);

        /// <summary>
        /// Sets the relative end date for the Alarm Viewer.
        /// </summary>
        /// <param name="date">End Date</param>
        void SetRelativeDateString(string date);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriod(TimeSpan period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriod(string period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriod(double period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriod(TimeSpan period, bool isBackward, bool isForward);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriod(string period, bool isBackward, bool isForward);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriod(double period, bool isBackward, bool isForward);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriodTimeSpan(TimeSpan period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriodString(string period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        void SetRelativePeriodDouble(double period);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriodTimeSpanBoolBool(TimeSpan period, bool isBackward, bool isForward);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriodStringBoolBool(string period, bool isBackward, bool isForward);

        /// <summary>
        /// Sets the relative period for the Alarm Viewer.
        /// </summary>
        /// <param name="period">Period</param>
        /// <param name="isBackward">Flag with True to backward and False to Forward</param>
        /// <param name="isForward">Flag with True to forward and False to Backward</param>
        void SetRelativePeriodDoubleBoolBool(double period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(DateTime date, TimeSpan period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param> 
        void SetRelativeDatePeriod(DateTime date, string period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param>
        void SetRelativeDatePeriod(DateTime date, double period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param>
        void SetRelativeDatePeriod(string date, TimeSpan period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param>
        void SetRelativeDatePeriod(string date, string period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(string date, double period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(System.DateTime date, System.TimeSpan period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(System.DateTime date, string period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(System.DateTime date, double period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(string date, System.TimeSpan period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(string date, string period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriod(string date, double period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param> 
        void SetRelativeDatePeriodDateTimeTimeSpan(System.DateTime date, System.TimeSpan period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param> 
        void SetRelativeDatePeriodDateTimeString(System.DateTime date, string period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param> 
        void SetRelativeDatePeriodDateTimeDouble(System.DateTime date, double period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param>
        void SetRelativeDatePeriodStringTimeSpan(string date, TimeSpan period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="period">Timespan</param>
        /// <param name="date">DateTime End</param>
        void SetRelativeDatePeriodStringString(string date, string period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodStringDouble(string date, double period);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodDateTimeTimeSpanBoolBool(System.DateTime date, System.TimeSpan period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodDateTimeStringBoolBool(System.DateTime date, string period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodDateTimeDoubleBoolBool(System.DateTime date, double period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodStringTimeSpanBoolBool(string date, System.TimeSpan period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodStringStringBoolBool(string date, string period, bool isBackward, bool isForward);

        /// <summary>Sets the relative end date and period for the Alarm Viewer.</summary>
        /// <param name="date">DateTime End</param>
        /// <param name="period">Timespan</param>
        void SetRelativeDatePeriodStringDoubleBoolBool(string date, double period, bool isBackward, bool isForward);

        /// <summary>
        /// Filters added here are kept until they are removed one by one or cleared with
        /// CleanFilter.
        /// </summary>
        void AddFilter(string newFilter);
        void RemoveFilter(string filterToRemove);
        void CleanFilter();
        /// <summary>
        /// Clears the events the viewer currently shows.
        /// </summary>
        void ClearEvents();
        void AddTag(string tagName);
        void AddTags(System.Collections.Generic.List<string> tagsName);
        /// <summary>
        /// types limits the tag to the alarm types listed.
        /// </summary>
        void AddTag(string tagName, System.Collections.Generic.List<string> types);
        void AddGroup(string groupName);
        void RemoveTag(string tagName);
        void RemoveGroup(string groupName);
        /// <summary>
        /// Name of the tag on the selected line.
        /// </summary>
        string GetTagNameSelected();
    }
}
