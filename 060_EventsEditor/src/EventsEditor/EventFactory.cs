using System.Collections.Generic;
using Kernel;
using Kernel.Exceptions;
using Kernel.Tag;
using Kernel.Messages;
using Memento;
using ConfigSuite.Internationalization;
using ConfigSuite;
using EventsEditor.EventKernel;
using WPFHelpers;
using System.Xml.XPath;

namespace EventsEditor
{
    ///<summary>
    ///EventFactory is used to create events objects.
    ///</summary>
    public class EventFactory
    {
        /// <summary>
        /// Matching is case-insensitive against the localized combo strings, so it only works for
        /// names in the current UI language. An unknown or null name yields None.
        /// </summary>
        private EnumEventType ResolveEventTypeFromString(string type)
        {
            if (string.Compare(type, StringTable.ListEvent_ComboTrigger, true) == 0)
                return EnumEventType.Trigger;

            if (string.Compare(type, StringTable.ListEvent_ComboCondition, true) == 0)
                return EnumEventType.Condition;

            if (string.Compare(type, StringTable.ListEvent_ComboCalendar, true) == 0)
                return EnumEventType.Calendar;

            if (string.Compare(type, StringTable.ListEvent_ComboInterval, true) == 0)
                return EnumEventType.Interval;

            return EnumEventType.None;
        }

        ///<summary>
        ///Create a new event object of given type
        ///</summary>
        public IEvent Create(EnumEventType type)
        {
            // None and any unlisted value fall through to null, so callers must check the result.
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
            }

            return null;
        }

        ///<summary>
        ///Create a new event object of given type, resolving the type to an enum.
        ///</summary>
        public object Create(string type)
        {
            // An unrecognised name resolves to None and therefore returns null.
            return Create(ResolveEventTypeFromString(type));
        }

        ///<summary>
        ///Get a list of all event types
        ///</summary>
        public static IList<string> EventTypes
        {
            // A new list is built on each read, so callers may change it freely. Its order matches
            // the checks in ResolveEventTypeFromString, and each entry resolves back to its own
            // event type.
            get
            {
                var result = new List<string> {StringTable.ListEvent_ComboTrigger};

                result.Add(StringTable.ListEvent_ComboCondition);
                result.Add(StringTable.ListEvent_ComboCalendar);
                result.Add(StringTable.ListEvent_ComboInterval);

                return result;
            }
        }

        ///<summary>
        ///Get a list of all action types
        ///</summary>
        public static IList<string> ActionTypes
        {
            // A fresh list on every read; entry positions are the values stored in
            // ActionTypeIndex.
            get
            {
                var result = new List<string> { StringTable.ListEvent_ComboExpressions };

                result.Add(StringTable.ListEvent_ComboServices);

                return result;
            }
        }
    }
}
