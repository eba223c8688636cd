/*
 * Creates, updates, removes and queries events stored in trigger documents under the Events
 * folder, plus document-wide lookups by tag name. Every public method first turns a document name
 * into a file path by combining it with Paths.EventsPath and appending the editor's extension when
 * it is missing. That path must then pass IsInsideEventsFolder, except in CreateTrigger, which
 * runs CheckPathName instead. Documents are opened through Events_Editor.CreateDocument, and
 * events inside are found by matching Alias in eventsList.EventsSerialization. Failures are logged
 * through RuntimeLogger and reported as false or an empty list rather than thrown. Successful
 * saves and removals are announced through AbstractEngine.UpdateEventsEvent, and the static
 * compiler fields are shared by all callers.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using EventsEditor.EventKernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EventsEditor.Utils
{
    /// <summary>
    /// Static helpers to create, save, remove and query events in the event trigger documents.
    /// </summary>
    public class EventsUtil
    {
        #region Constructors
        /// <summary>
        /// Public parameterless constructor with an empty body; every member of the class is
        /// static, so an instance holds no state of its own.
        /// </summary>
        public EventsUtil()
        {
        }
        /// <summary>
        /// Runs once, before the first static member is used, and builds the LogicalFactory that
        /// GetTriggerStatus later asks for a compiler.
        /// </summary>
        static EventsUtil()
        {
            oLogFact = new LogicalFactory();
        }
        #endregion

        #region Save Methods
        /// <summary>
        /// Builds an event from plain values and stores it in document name. It checks name,
        /// actionValue and parameter, picks the event class from type, sets the action from
        /// actionType, then hands the finished event to SaveEvent(string, IEvent). Type 1 is a
        /// condition, 2 an interval, 3 a calendar, and any other value, 0 included, a tag trigger.
        /// Every rejected input is logged and returns false before any file is touched.
        /// </summary>
        public static bool SaveEvent(string name, string alias, int type, int actionType, string actionValue, string parameter)
        {
            // Stays null until the switch below; each switch branch either assigns it or returns,
            // so it is set by the time Alias is written.
            IEvent e = null;

            // Validation and logging
            if (!CheckPathName(name))
            {
                // The name must pass CheckPathName, which checks the length and each
                // slash-separated segment, before it is used as a document path.
                string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "name", name);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            // Only null is rejected here; an empty actionValue is accepted and stored as the
            // service or expression text unchanged.
            if (actionValue == null)
            {
                string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "actionValue", "null");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            // Check 'parameter' for null first
            if(parameter == null)
            {
                // Null is refused up front because the checks and parsers below call methods on
                // parameter; an empty string is allowed and each event kind gives it its own
                // default.
                string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "parameter", "null");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                return false;
            }

            // Check 'parameter' specifics for each type
            if (!string.IsNullOrEmpty(parameter))
            {
                // For type 0 the whole parameter must name a runtime tag that is not a dummy tag;
                // other values that fall to the default branch, such as 7, skip this lookup.
                if (type == 0)
                {
                    ITag tag = TagManager.GetRuntimeTagFromTagName(parameter) as ITag;
                    if (tag == null || TagManager.IsDummyTag(tag))
                    {
                        string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "parameter", "contains reserved words or invalid characters");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    }
                }
                else if (type == 1 && !parameter.Equals("true", StringComparison.OrdinalIgnoreCase) && !parameter.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    // Conditions other than the literals true or false, in any letter case, are
                    // scanned for @references; for example "@Level > 10 && @Pump_2" checks "Level"
                    // and "Pump_2", and the first bad name stops the save.
                    foreach (string reference in TagTrigger(parameter))
                    {
                        // TagTrigger returns references with their leading '@', so Substring(1)
                        // strips it before the name check.
                        if (!IsValidTagName(reference.Substring(1)))
                        {
                            string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "parameter", "Invalid tag reference: " + reference);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            return false;
                        }
                    }
                }
            }

            // Maps the numeric type to the event class and stores the parameter in the matching
            // trigger property, parsing it where the property is not text.
            switch (type)
            {
                // The condition text is stored as given, so it may be empty or one of the literals
                // true or false that skipped the reference scan.
                case 1:// Conditions
                    e = new EventCondition();
                    ((EventCondition)e).ConditionTrigger = parameter;
                    break;
                case 2://intervals 
                    e = new EventInterval();
                    TimeSpan ts;
                    // An empty parameter gives a zero interval; any other text goes through
                    // TimeSpan.TryParse, so "01:30:00" becomes one hour thirty minutes and
                    // "2.00:00:00" two days.
                    if (parameter == "")
                    {
                        ts = new TimeSpan(0, 0, 0);
                    }
                    else if (!TimeSpan.TryParse(parameter, out ts))
                    {
                        // Unparsable interval text is logged with the offending value and the save
                        // is abandoned before anything is written.
                        string message1 = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "parameter", parameter);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message1);
                        return false;
                    }
                    ((EventInterval)e).IntervalTrigger = ts;
                    break;
                case 3:
                    e = new EventCalendar();
                    DateTime dt;
                    // Empty or whitespace-only text gives the current local time as the calendar
                    // start.
                    if (string.IsNullOrWhiteSpace(parameter))
                    {
                        dt = DateTime.Now;
                    }
                    else
                    {
                        // Twelve accepted layouts: day-first, month-first and year-first, each
                        // with '/' or '-', and each with or without a trailing 12-hour AM/PM
                        // designator.
                        string[] formats = new string[] { "dd/MM/yyyy hh:mm:ss tt", "MM/dd/yyyy hh:mm:ss tt", "yyyy/MM/dd hh:mm:ss tt", "dd-MM-yyyy hh:mm:ss tt", "MM-dd-yyyy hh:mm:ss tt", "yyyy-MM-dd hh:mm:ss tt",
                                                        "dd/MM/yyyy hh:mm:ss", "MM/dd/yyyy hh:mm:ss", "yyyy/MM/dd hh:mm:ss", "dd-MM-yyyy hh:mm:ss", "MM-dd-yyyy hh:mm:ss", "yyyy-MM-dd hh:mm:ss"};

                        // The formats are tried in array order under the invariant culture, so
                        // text that fits both a day-first and a month-first layout is read
                        // day-first.
                        if (!DateTime.TryParseExact(parameter, formats, CultureInfo.InvariantCulture, DateTimeStyles.None,
                                  out dt))
                        {
                            string message1 = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "parameter", parameter);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message1);
                            return false;
                        }
                    }
                    ((EventCalendar)e).CalendarTrigger = dt;
                    break;
                // Type 0 and every value not handled above end up here, storing the parameter as
                // the tag trigger text.
                default:// Tag triggers
                    e = new EventTagTrigger();
                    ((EventTagTrigger)e).TagTrigger = parameter;
                    break;
            }

            // Alias is set for every event kind because the other SaveEvent overload uses it as
            // the key for replacing an existing event.
            e.Alias = alias;

            // actionType 1 stores actionValue as a service with ActionTypeIndex 1; every other
            // value stores it as an expression with ActionTypeIndex 0, which is the index
            // GetTriggerInfo reads back.
            if (actionType == 1)
            {
                // Services
                e.ActionType = EventActionTypes.Services.ToString();
                e.Service = actionValue;
                e.ActionTypeIndex = 1;
            }
            else
            {
                // Expressions
                e.ActionType = EventActionTypes.Expressions.ToString();
                e.Expression = actionValue;
                e.ActionTypeIndex = 0;
            }

            // The validated name becomes docName for the overload that resolves the path, inserts
            // or replaces the event and writes the file.
            return SaveEvent(name, e);
        }

        /// <summary>
        /// Returns the tag references (@name) contained in the text
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static List<string> TagTrigger(object c)
        {
            // Collects each '@' followed by at least one letter, digit or underscore, keeping the
            // '@'; for "@A+@ @b_1" the result is "@A" and "@b_1", and the lone '@' is skipped.
            List<string> references = new List<string>();
            int endTagIndex;
            // The loop restarts at endTagIndex, which is always at least one past the '@' just
            // found, so the scan always moves forward; when no '@' remains the loop breaks before
            // endTagIndex is read.
            for (int i = 0; i < ((string)c).Length; i = endTagIndex)
            {
                int startTagIndex = ((string)c).IndexOf('@', i);
                if (startTagIndex == -1) break;
                

                // Extends the name over letters, digits and underscores, stopping at the first
                // other character or at the end of the text.
                endTagIndex = startTagIndex + 1;
                while (endTagIndex < ((string)c).Length && (char.IsLetterOrDigit(((string)c)[endTagIndex]) || ((string)c)[endTagIndex] == '_')) endTagIndex = endTagIndex + 1;
                // A bare '@' leaves endTagIndex one past it, so no empty reference is added.
                if (endTagIndex > startTagIndex + 1)
                {
                    references.Add(((string)c).Substring(startTagIndex, endTagIndex - startTagIndex));
                }
            }

            return references;
        }

        /// <summary>
        /// Insert Events in the specified file
        /// </summary>        
        /// <param name="docName"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool SaveEvent(string docName, IEvent item)
        {
            // Resolves the document path, checks that it stays inside the Events folder, then
            // loads the document or builds a new one. It inserts or replaces the event by alias,
            // writes the file and notifies listeners. Any exception is logged and turns into
            // false.
            try
            {
                // Return if docName or Event is null
                if (string.IsNullOrEmpty(docName))
                {
                    // An empty or null docName is logged and rejected before any path is built.
                    string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                Events_Editor editor = new Events_Editor();
                EventsDocument doc;
                int index;
                int position;
                string path;

                // A null event returns false without a log entry, unlike the other rejections.
                if (item == null)
                    return false;

                // For example, docName "Plant/Alarms" becomes Paths.EventsPath combined with
                // "Plant/Alarms" plus "." and the extension, while a name already ending with the
                // extension is used as is.
                path = System.IO.Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                // Rejects names whose full path resolves outside the Events folder, for example
                // one climbing out through "..", before any document is opened.
                if (!IsInsideEventsFolder(path))
                {
                    string message = string.Format(StringTable.SVEvent_SaveEvent_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                // When CreateDocument does not yield an EventsDocument, a new empty one bound to
                // this editor and path is used, so saving into a new file still works.
                doc = editor.CreateDocument(path) as EventsDocument;                
                if (doc == null)
                {
                    doc = new EventsDocument();
                    doc.Editor = editor;
                    doc.Path = path;
                }

                // Upsert by alias: an empty alias always appends, while otherwise the first event
                // with the same alias is replaced in its slot. For example, saving B into [A, B]
                // replaces index 1 and keeps the order.
                index = string.IsNullOrEmpty(item.Alias) ? -1 : doc.eventsList.EventsSerialization.FindIndex(ev => ev.Alias == item.Alias);
                if (index >= 0)
                    doc.eventsList.EventsSerialization[index] = item;
                else
                    doc.eventsList.EventsSerialization.Add(item);

                // The index where the event ended up is passed to listeners so they can update the
                // matching entry.
                position = doc.eventsList.EventsSerialization.IndexOf(item);

                // A document without a file on disk is written with SaveAs given only the
                // file-name part of docName; an existing one is saved in place.
                if (!doc.HasFile)   
                    doc.SaveAs(Path.GetFileName(docName));
                else
                    doc.Save();

                // The delegate is read once into a local so the null check and the call use the
                // same value even if the handler is changed between them.
                AbstractEngine.UpdateEventsDelegate del = AbstractEngine.UpdateEventsEvent;
                if (del != null)
                    del(UpdateEventsEnum.Save, docName, item.Alias, position);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure while loading, saving or notifying is logged with its exception and
                // reported as false.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                return false;
            }
        }
        #endregion

        #region Remove Methods
        /// <summary>
        /// Removes the first event with the given alias from an existing document and saves it.
        /// Empty names, a path outside the Events folder, a missing file and an unknown alias are
        /// each logged and return false; exceptions are logged and also return false.
        /// </summary>
        public static bool RemoveEvent(string docName, string alias)
        {   
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    // Both docName and alias are required; an empty alias cannot identify an event
                    // to remove.
                    string message = string.Format(StringTable.SVEvent_RemoveEvent_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }
                if (string.IsNullOrEmpty(alias))
                {
                    string message = string.Format(StringTable.SVEvent_RemoveEvent_InvalidParameter, "alias", alias);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                Events_Editor editor = new Events_Editor();
                EventsDocument doc;
                int index;
                string path;

                // Same path building as in SaveEvent, so the same name always resolves to the same
                // file in every method here.
                path = Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                if (!IsInsideEventsFolder(path))
                {
                    string message = string.Format(StringTable.SVEvent_RemoveEvent_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                // Unlike saving, removal needs the file to exist already, because there is nothing
                // to remove from a new document.
                if (File.Exists(path))
                    doc = editor.CreateDocument(path) as EventsDocument;
                else
                {
                    string message = string.Format(StringTable.SVEvent_RemoveEvent_FileNotExist, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                if (doc != null)
                {
                    // Only the first event with a matching alias is found; a later event with the
                    // same alias is left in the list.
                    index = doc.eventsList.EventsSerialization.FindIndex(ev => ev.Alias == alias);

                    if (index < 0)
                    {
                        string message = string.Format(StringTable.SVEvent_RemoveEvent_InvalidParameter, "alias", alias);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                        return false;
                    }

                    // The event is dropped from the list, which is then written back with Save
                    // over the existing file.
                    doc.eventsList.EventsSerialization.RemoveAt(index);

                    doc.Save();
                }

                {
                    // Listeners get position -1 for removals. This block also runs when
                    // CreateDocument did not yield an EventsDocument; in that case nothing is
                    // removed and the method still returns true.
                    AbstractEngine.UpdateEventsDelegate del = AbstractEngine.UpdateEventsEvent;
                    if (del != null)
                        del(UpdateEventsEnum.Remove, docName, alias, -1);
                }
                return true;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, e);
                return false;
            }
        }
        #endregion

        #region Get Methods
        /// <summary>
        /// Returns the triggers header with 'enable' only
        /// </summary>
        /// <param name="docName"></param>
        /// <returns></returns>
        public static List<string> GetTriggerHeader(string docName)
        {
            // Returns a one-element list holding the document's Enable value. Every failure
            // returns an empty list, so callers can tell the two cases apart by Count.
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerHeader_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return new List<string>();
                }

                Events_Editor editor = new Events_Editor();
                EventsDocument doc;
                string path;

                path = System.IO.Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                if (!IsInsideEventsFolder(path))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerHeader_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return new List<string>();
                }

                // If the file exists but CreateDocument does not give an EventsDocument, control
                // falls to the final empty list without a log entry.
                if (File.Exists(path))
                {
                    doc = editor.CreateDocument(path) as EventsDocument;
                    if (doc != null)
                    {
                        return new List<string>() { doc.Enable };
                    }
                }
                else
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerHeader_FileNotExist, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, e);
                return new List<string>();
            }
            // Reached after a logged missing file or an unreadable document; both give an empty
            // list.
            return new List<string>();
        }

        /// <summary>
        /// Returns some event's properties
        /// </summary>
        /// <param name="docName"></param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static List<string> GetTriggerInfo(string docName, string alias)
        {
            // Returns an event's details as a flat list of strings: trigger kind label, action
            // kind label, trigger text, any calendar details, then action value and alias. Every
            // failure gives an empty list. The list is 5 entries long for conditions, intervals,
            // tag triggers and calendars without a recurrence wrapper, 7 for daily, 14 for weekly,
            // 50 for monthly by days and 31 for monthly on.
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerInfo_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return new List<string>();
                }
                if (string.IsNullOrEmpty(alias))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerInfo_InvalidParameter, "alias", alias);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return new List<string>();
                }

                Events_Editor editor = new Events_Editor();
                EventsDocument doc;
                string path;

                path = System.IO.Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                if (!IsInsideEventsFolder(path))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerInfo_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return new List<string>();
                }

                if (File.Exists(path))
                {
                    doc = editor.CreateDocument(path) as EventsDocument;
                    if (doc != null)
                    {
                        // Looks up the first event whose alias matches exactly, with the same
                        // ordinal string equality used by SaveEvent and RemoveEvent.
                        int index = doc.eventsList.EventsSerialization.FindIndex(ev => ev.Alias == alias);
                        if (index >= 0)
                        {
                            List<string> info = new List<string>();
                            IEvent item = doc.eventsList.EventsSerialization[index];

                            // Event kinds are tried in order: condition, interval, tag trigger,
                            // calendar. An event matching none of them gets only the final two
                            // entries.
                            EventCondition c = item as EventCondition;
                            if (c != null)
                            {
                                info.Add(StringTable.ListEvent_ComboCondition);
                                // ActionTypeIndex 0 becomes the expressions label, 1 the services
                                // label, and any other value an empty string.
                                info.Add(c.ActionTypeIndex == 0 ? StringTable.ListEvent_ComboExpressions : c.ActionTypeIndex == 1 ? StringTable.ListEvent_ComboServices : "");
                                info.Add(c.ConditionTrigger);
                            }
                            else
                            {
                                EventInterval i = item as EventInterval;
                                if (i != null)
                                {
                                    info.Add(StringTable.ListEvent_ComboInterval);
                                    info.Add(i.ActionTypeIndex == 0 ? StringTable.ListEvent_ComboExpressions : i.ActionTypeIndex == 1 ? StringTable.ListEvent_ComboServices : "");
                                    // TimeSpan.ToString uses the constant format, so a
                                    // one-and-a-half-hour interval reads "01:30:00", which
                                    // TimeSpan.TryParse in SaveEvent accepts again.
                                    info.Add(i.IntervalTrigger.ToString());
                                }
                                else
                                {
                                    EventTagTrigger t = item as EventTagTrigger;
                                    if (t != null)
                                    {
                                        info.Add(StringTable.ListEvent_ComboTrigger);
                                        info.Add(t.ActionTypeIndex == 0 ? StringTable.ListEvent_ComboExpressions : t.ActionTypeIndex == 1 ? StringTable.ListEvent_ComboServices : "");
                                        info.Add(t.TagTrigger);
                                    }
                                    else
                                    {                                        
                                        EventCalendar e = item as EventCalendar;
                                        if (e != null)
                                        {
                                            info.Add(StringTable.ListEvent_ComboCalendar);
                                            info.Add(e.ActionTypeIndex == 0 ? StringTable.ListEvent_ComboExpressions : e.ActionTypeIndex == 1 ? StringTable.ListEvent_ComboServices : "");
                                            // DateTime.ToString uses the current culture, so this
                                            // text can differ from the fixed layouts that
                                            // SaveEvent accepts.
                                            info.Add(e.CalendarTrigger.ToString());

                                            // The recurrence wrapper is cast to each of the three
                                            // calendar kinds, and the checks below take daily
                                            // first, then weekly, then monthly.
                                            EventDailyCalendar evDly = e.evWrapper as EventDailyCalendar;
                                            EventWeeklyCalendar evWkly = e.evWrapper as EventWeeklyCalendar;
                                            EventMonthlyCalendar evMth = e.evWrapper as EventMonthlyCalendar;

                                            if(evDly != null)
                                            {
                                                // Daily adds two entries: the label and the
                                                // every-N-days count.
                                                info.Add(StringTable.Event_Daily);
                                                info.Add(evDly.RecurEvery_Days.ToString());
                                            }
                                            else if (evWkly != null)
                                            {
                                                info.Add(StringTable.Event_Weekly);
                                                info.Add(evWkly.RecurEvery_Weeks.ToString());            
                                                // Seven flags for weekdays 1 to 7 in order; each is
                                                // "True" when the stored selection contains that
                                                // digit, and all are "False" when no selection is
                                                // stored.
                                                info.Add(evWkly.SelectedDays!= null && evWkly.SelectedDays.Contains('1') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('2') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('3') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('4') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('5') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('6') ? "True" : "False");
                                                info.Add(evWkly.SelectedDays != null && evWkly.SelectedDays.Contains('7') ? "True" : "False");
                                            }
                                            else if (evMth != null)
                                            {
                                                // Twelve month flags follow the label; months 1 to 9
                                                // are tested as single characters and 10 to 12 as
                                                // two-character substrings of the stored selection.
                                                info.Add(StringTable.Event_Monthly);
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('1') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('2') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('3') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('4') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('5') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('6') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('7') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('8') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains('9') ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains("10") ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains("11") ? "True" : "False");
                                                info.Add(evMth._selectedMonths != null && evMth._selectedMonths.Contains("12") ? "True" : "False");

                                                // Monthly recurrence has its own wrapper, either
                                                // specific days of the month or an on-rule, and at
                                                // most one of the two branches below runs.
                                                EventMonthlyDaysCalendar evMthDys = evMth.evMthWrapper as EventMonthlyDaysCalendar;
                                                EventMonthlyOnCalendar evMthOn = evMth.evMthWrapper as EventMonthlyOnCalendar;

                                                if (evMthDys != null)
                                                {
                                                    // Days adds its label and then 31 flags, one per day
                                                    // of the month, tested the same way as the months.
                                                    info.Add(StringTable.Event_DaysColon);

                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('1') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('2') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('3') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('4') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('5') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('6') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('7') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('8') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains('9') ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("10") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("11") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("12") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("13") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("14") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("15") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("16") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("17") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("18") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("19") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("20") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("21") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("22") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("23") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("24") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("25") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("26") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("27") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("28") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("29") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("30") ? "True" : "False");
                                                    info.Add(evMthDys.SelectedDays != null && evMthDys.SelectedDays.Contains("31") ? "True" : "False");
                                                }
                                                else if (evMthOn != null)
                                                {
                                                    // On adds its label, five flags for the occurrence
                                                    // choices 1 to 5 from SelectedOn, then seven weekday
                                                    // flags from SelectedWeekDays.
                                                    info.Add(StringTable.Event_On);

                                                    info.Add(evMthOn.SelectedOn != null && evMthOn.SelectedOn.Contains('1') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedOn != null && evMthOn.SelectedOn.Contains('2') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedOn != null && evMthOn.SelectedOn.Contains('3') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedOn != null && evMthOn.SelectedOn.Contains('4') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedOn != null && evMthOn.SelectedOn.Contains('5') ? "True" : "False");

                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('1') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('2') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('3') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('4') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('5') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('6') ? "True" : "False");
                                                    info.Add(evMthOn.SelectedWeekDays != null && evMthOn.SelectedWeekDays.Contains('7') ? "True" : "False");
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The last two entries are the service or expression text, chosen by
                            // the same index rule as the action label, and the alias.
                            info.Add(item.ActionTypeIndex == 0 ? item.Expression : item.ActionTypeIndex == 1 ? item.Service : "");
                            info.Add(item.Alias);
                            return info;
                        }
                        else
                        {
                            // An existing document without the alias is logged as a bad alias
                            // parameter.
                            string message = string.Format(StringTable.SVEvent_GetTriggerInfo_InvalidParameter, "alias", alias);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            return new List<string>();                                                            
                        }
                    }
                }
                else
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerInfo_FileNotExist, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, e);
                return new List<string>();
            }
            // Reached after a logged missing file or when CreateDocument does not give an
            // EventsDocument; both give an empty list.
            return new List<string>();
        }

        /// <summary>
        /// Retrieve the trigger's Status
        /// </summary>
        /// <param name="docName"></param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public static bool GetTriggerStatus(string docName, string alias)
        {
            // Finds the event by alias and compiles its LogicalExpression with a fresh compiler
            // from the shared factory, returning the result of Compile(false). Input, path and
            // lookup failures are logged and return false, as are exceptions.
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerStatus_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }
                if (string.IsNullOrEmpty(alias))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerStatus_InvalidParameter, "alias", alias);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                Events_Editor editor = new Events_Editor();
                EventsDocument doc;
                string path;

                path = System.IO.Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                if (!IsInsideEventsFolder(path))
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerStatus_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                if (File.Exists(path))
                {
                    doc = editor.CreateDocument(path) as EventsDocument;
                    if (doc != null)
                    {
                        int index = doc.eventsList.EventsSerialization.FindIndex(ev => ev.Alias == alias);
                        if (index >= 0)
                        {
                            IEvent item = doc.eventsList.EventsSerialization[index];

                            // A new compiler replaces the one in the static logComp on each call,
                            // so the field only ever holds the most recent compiler.
                            logComp = oLogFact.CreateCompiler(true);
                            logComp.GenerateDll = false;
                            // The compiler receives one unit, this event's logical expression, and
                            // is set not to generate a DLL, under the fixed name Triggers in the
                            // Events folder.
                            logComp.Units.Add(item.LogicalExpression);
                            logComp.EditorType = "Trigger";
                            logComp.Name = "Triggers";
                            logComp.Path = Paths.EventsPath;
                            // Compile's boolean is returned unchanged as the trigger status.
                            return logComp.Compile(false);
                        }
                        else
                        {
                            string message = string.Format(StringTable.SVEvent_GetTriggerStatus_InvalidParameter, "alias", alias);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                            return false;                            
                        }
                    }
                }
                else
                {
                    string message = string.Format(StringTable.SVEvent_GetTriggerStatus_FileNotExist, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                }

            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, e);
                return false;
            }
            // Reached when the file is missing or CreateDocument does not give an EventsDocument.
            return false;
        }
        #endregion

        #region Other
        /// <summary>
        /// Accepts a relative document name of up to 128 characters whose every segment passes
        /// CheckFilename. For example, "Plant/Alarms" passes, "Plant//Alarms" fails on its empty
        /// middle segment, and "../Alarms" fails on "..".
        /// </summary>
        public static bool CheckPathName(string docName)
        {
            // Some sanity first
            if (string.IsNullOrEmpty(docName))
                return false;
            if (docName.Length > 128)
                return false;

            // Check each part individually
            string[] parts = docName.Replace('/', Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            // Forward slashes were turned into the platform separator before splitting, so both
            // slash styles split into segments on platforms that use a backslash.
            for (int i = 0; i < parts.Length; i++)
            {
                if (!CheckFilename(parts[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rejects empty segments, a leading digit, "." and "..", leading or trailing whitespace,
        /// all-digit names and any character listed in Constants.InvalidFolderChars. Whatever
        /// remains must then pass the ReservedWords check.
        /// </summary>
        private static bool CheckFilename(string c)
        {
            if (string.IsNullOrEmpty(c))
                return false;
            // A segment such as "1Plant" is refused because of its first character alone.
            if (char.IsDigit(c[0]))
                return false;
            if (c == ".")
                return false;
            if (c == "..")
                return false;
            // Trimming changes " Plant" or "Plant ", so segments with surrounding whitespace are
            // refused.
            if (c.Trim() != c)
                return false;
            if (c.All(char.IsDigit))
                return false;

            if (c.Any(y => Constants.InvalidFolderChars.Contains(y)))
                return false;

            // The final say is the ReservedWords check; its second argument is true here as it is
            // in IsValidTagName.
            return new ReservedWords().IsValid(c, true);
        }

        /// <summary>
        /// Tag references in conditions are checked only against ReservedWords; none of the digit,
        /// whitespace or character rules used for file names apply.
        /// </summary>
        private static bool IsValidTagName(string c)
        {
            ReservedWords w = new ReservedWords();
            return w.IsValid(c, true);
        }

        /// <summary>
        /// Returns true only when the full path of path lies below the full path of the Events
        /// folder; an empty EventsPath means the current directory.
        /// </summary>
        private static bool IsInsideEventsFolder(string path)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(Paths.EventsPath) ? "." : Paths.EventsPath);
            // Appending one separator makes the prefix test stop at a folder boundary, so a
            // sibling folder whose name begins with the same text is not accepted, and neither is
            // the Events folder itself.
            string root = Path.TrimEndingDirectorySeparator(baseDir) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            // GetFullPath has already resolved any ".." segments, and the comparison is ordinal,
            // so letter case must match exactly.
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// Create new ready for use Event file trigger document in the 
        /// Events folder
        /// </summary>
        /// <param name="docName">The name of the new trigger document</param>
        /// <returns>True upon success</returns>
        public static bool CreateTrigger(string docName)
        {
            // Creates and saves an empty trigger document under a name that passed CheckPathName.
            // An existing file is refused rather than overwritten, and success is logged at Info
            // level.
            try
            {
                if (!CheckPathName(docName))
                {
                    string message = string.Format(StringTable.SVEvent_CreateTrigger_InvalidParameter, "docName", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                //Create document object
                Events_Editor editor = new Events_Editor();
                string path = Path.Combine(Paths.EventsPath, docName);
                if (!docName.EndsWith(editor.Extention))
                    path = path + "." + editor.Extention;

                EventsDocument doc;
                // Creation happens only when no file exists yet, so an existing document's events
                // are never replaced by an empty one.
                if (!File.Exists(path))
                    doc = editor.CreateDocument(path) as EventsDocument;
                else
                {
                    string message = string.Format(StringTable.SVEvent_CreateTrigger_FileExist, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, message);
                    return false;
                }

                if (doc != null)
                {
                    // SaveAs receives only the file-name part of docName, as SaveEvent does for
                    // new documents.
                    doc.SaveAs(Path.GetFileName(docName));

                    string message = string.Format(StringTable.SVEvent_CreateTrigger_FileCreated, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, message);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, e);
                return false;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Lists the documents known to the shared editor instance; GetTriggersInfo opens each of
        /// them by that name.
        /// </summary>
        public static IList<string> TriggersDocs
        {
            get { return oneInstance.GetAllDocuments(); }
        }

        /// <summary>
        /// Finds every event that refers to tagName and returns a flat list of pairs: document full
        /// name, then alias, with an empty string for a missing alias. A null or empty tagName
        /// returns an empty list.
        /// </summary>
        public static List<string> GetTriggersInfo(string tagName)
        {
            List<string> triggers = new List<string>();
            if (!string.IsNullOrEmpty(tagName))
            {
                foreach (string doc in TriggersDocs)
                {
                    // Each listed document is opened through the shared editor; a document that
                    // does not open as an EventsDocument, or has no event list, is skipped.
                    EventsDocument document = oneInstance.CreateDocument(doc) as EventsDocument;

                    if (document != null && document.eventsList != null)
                    {
                        foreach (IEvent item in document.eventsList.EventsSerialization)
                        {
                            // One flag per event, so an event that matches both by trigger and by
                            // expression is still listed only once.
                            bool addit = false;
                            // Gather trigger info depending on the event type.
                            EventTagTrigger trigger = item as EventTagTrigger;
                            if (trigger != null)
                            {
                                string eventTagTrigger = trigger.TagTrigger;
                                if (!string.IsNullOrEmpty(eventTagTrigger))
                                {
                                    // Tag triggers match by whole name, ignoring case and a
                                    // leading '@' on either side; "@Tank1" matches "tank1".
                                    if (eventTagTrigger.StartsWith('@')) // strip out possible leading @
                                        eventTagTrigger = eventTagTrigger.Substring(1);
                                    // tagName loses its leading '@' here for the rest of the loop,
                                    // and the Contains checks below add it back when they need it.
                                    if (tagName.StartsWith('@')) // strip out possible leading @
                                        tagName = tagName.Substring(1);
                                    if (eventTagTrigger.ToUpper() == tagName.ToUpper())
                                        addit = true;
                                }
                            }
                            else
                            {
                                EventCondition condition = item as EventCondition;
                                if (condition != null && !string.IsNullOrEmpty(condition.ConditionTrigger))
                                {
                                    // Conditions match when their text contains the name with an
                                    // '@' prefix, ignoring case.
                                    if (condition.ConditionTrigger.Contains(tagName.StartsWith('@') ? tagName : "@" + tagName, StringComparison.InvariantCultureIgnoreCase))
                                        addit = true;
                                }
                            }

                            //no matter what kind of event it is, check the expression
                            if (!string.IsNullOrEmpty(item.Expression))
                            {
                                // The expression is checked for every event kind, including tag
                                // triggers already matched, with the same '@'-prefixed,
                                // case-ignoring containment test.
                                if (item.Expression.Contains(tagName.StartsWith('@') ? tagName : "@" + tagName, StringComparison.InvariantCultureIgnoreCase))
                                    addit = true;
                            }

                            // Add this item's info to the list
                            if (addit)
                            {
                                // Document name and alias are always added together, so the list's
                                // length is even and pairs occupy indexes 0 and 1, 2 and 3, and so
                                // on.
                                triggers.Add(document.FullNameDocument);
                                triggers.Add(!string.IsNullOrEmpty(item.Alias) ? item.Alias : "");
                            }
                        }
                    }
                }
            }
            return triggers;
        }
        #endregion

        #region Variables
        /// <summary>
        /// Factory created once in the static constructor and reused by every GetTriggerStatus
        /// call.
        /// </summary>
        private static LogicalFactory oLogFact;
        /// <summary>
        /// Holds the compiler from the most recent GetTriggerStatus call; each call overwrites it.
        /// </summary>
        private static ILogicalCompiler logComp;
        /// <summary>
        /// Shared editor used by TriggersDocs and GetTriggersInfo, while the other methods create a
        /// new Events_Editor per call.
        /// </summary>
        private static readonly Events_Editor oneInstance = new Events_Editor();
        #endregion
    }
}
