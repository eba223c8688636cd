/*
 * Maps event type names and enum values to new concrete event objects. Create(string) first turns
 * the text into an EnumEventType by comparing it, ignoring case, with the localized combo-box
 * labels. It then hands that value to Create(EnumEventType), which builds the matching event or
 * returns null. EventTypes and ActionTypes build fresh lists of those labels for the editor's
 * choices.
 */
using ConfigSuite.Internationalization;
using EventsEditor.EventKernel;
using System.Collections.Generic;

namespace EventsEditor;


public class EventFactory
{
    internal static EventFactory instance;

    /// <summary>
    /// For example, if the trigger label is "Trigger", the input "TRIGGER" matches and gives
    /// Trigger. Any text that matches no label, including null, gives None.
    /// </summary>
    private EnumEventType ParseEventType(string t)
    {
        if (string.Compare(t, StringTable.ListEvent_ComboTrigger, true) == 0)
            return EnumEventType.Trigger;

        if (string.Compare(t, StringTable.ListEvent_ComboCondition, true) == 0)
            return EnumEventType.Condition;

        if (string.Compare(t, StringTable.ListEvent_ComboCalendar, true) == 0)
            return EnumEventType.Calendar;

        if (string.Compare(t, StringTable.ListEvent_ComboInterval, true) == 0)
            return EnumEventType.Interval;

        return EnumEventType.None;
    }

    #region Public
    public IEvent Create(EnumEventType type)
    {
        switch (type)
        {
            case EnumEventType.Trigger:
                return new EventTagTrigger();

            case EnumEventType.Condition:
                return new EventCondition();

            case EnumEventType.Calendar:
                return new EventCalendar();

            case EnumEventType.Interval:
                return new EventInterval();

            // None and any other value fall through to return null, so callers must check the
            // result.
            default:
                break;
        }

        return null;
    }

    #region Properties
    /// <summary>
    /// Builds a new list on every read, so callers may change it freely. Its order matches the
    /// order in which ParseEventType checks the labels.
    /// </summary>
    public static IList<string> EventTypes
    {
        get
        {
            IList<string> events = new List<string>();
            events.Add(StringTable.ListEvent_ComboTrigger);
            events.Add(StringTable.ListEvent_ComboCondition);
            events.Add(StringTable.ListEvent_ComboCalendar);
            events.Add(StringTable.ListEvent_ComboInterval);

            return events;
        }
    }

    public static IList<string> ActionTypes
    {
        get
        {
            IList<string> events = new List<string>();
            events.Add(StringTable.ListEvent_ComboExpressions);
            events.Add(StringTable.ListEvent_ComboServices);

            return events;
        }
    }
    #endregion

    /// <summary>
    /// Returns object rather than IEvent, and null for unrecognised text.
    /// </summary>
    public object Create(string type) => Create(ParseEventType(type));
    #endregion

    /// <summary>
    /// Reports whether the static instance field is still null.
    /// </summary>
    internal static bool IsInstanceUnset() => instance == null;

    internal static EventFactory GetInstance() => instance;
}
