using System;

namespace EventsEditor
{
    /// <summary>
    /// Display name of a value of the events enums (EnumEventType, EnumEventCalendarType,
    /// EnumEventCalendarMonthType).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TypeAttribute : Attribute
    {
        public TypeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
