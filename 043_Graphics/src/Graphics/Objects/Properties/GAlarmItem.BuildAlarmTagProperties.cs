/*
 * Builds a table of alarm-field bindings for a numeric tag. Each alarm kind that is switched on in
 * this item and present on the tag gets one entry in alarmProperties, keyed by its own
 * power-of-two number. An entry is a list of ten GAlarmTagProperty objects, one per alarm field.
 * Each object holds the tag's property index for the path "<alarm Type>.<field>", the field name
 * and two flags. The tag first goes through InitializeNumericAlarmProperties, then the kinds are
 * checked in a fixed order from key 1 up to key 512, and a kind whose flag is off or whose alarm
 * object is null leaves no entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects.Properties
{
	public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
	{
        /// <summary>
        /// Fills alarmProperties for the numeric tag a; a null tag returns at once, with nothing
        /// initialised and nothing added. All eight lists hold the same ten fields in the same
        /// order, State first and IsEnabled last, with the same flag pairs, so a change to one
        /// list's shape makes it differ from the other seven unless they are changed alike.
        /// </summary>
        private void BuildAlarmTagProperties(ITagNumeric a)
        {
            // The guard comes before InitializeNumericAlarmProperties, so that helper never
            // receives null, and the blocks below can read the tag's alarm members without
            // checking the tag itself.
            if (a == null)
                return;

            // It is called once per call and before any alarmProperties.Add below, so whatever it
            // prepares on the item or the tag is done before the first GetPropertyIndex lookup.
            InitializeNumericAlarmProperties(a);

            // Both conditions must hold: the item's LoLo flag and a LoLo alarm object on the tag.
            // Because && short-circuits, LimitAlarmLoLo.Type is read only when that object is
            // non-null. LoLo takes key 1, the lowest bit.
            if (LoLo.Value && a.LimitAlarmLoLo != null)
            {
                // Each path is the alarm's Type turned into text by string concatenation, followed
                // by a dot and the field name, and GetPropertyIndex maps that path to the index
                // kept in the item. The two booleans follow one pattern in every list: the six
                // fields State to Ack take (false, true), Group takes (true, true), and Priority,
                // Message and IsEnabled take (true, false).
                alarmProperties.Add(1, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLoLo.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // Lo takes key 2. The blocks do not depend on one another, so a tag with LoLo and Lo
            // both enabled and present gets two entries from this call, keys 1 and 2.
            if (Lo.Value && a.LimitAlarmLo != null)
            {
                // Same ten fields as the LoLo list; the only input that changes is the Type prefix
                // of each path, here LimitAlarmLo.Type.
                alarmProperties.Add(2, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmLo.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // Hi takes key 4. The keys are distinct powers of two, so any set of kinds sums to a
            // unique number: Lo and Hi together give 2 + 4 = 6, which no other combination of keys
            // produces.
            if (Hi.Value && a.LimitAlarmHi != null)
            {
                // Built from LimitAlarmHi.Type; field names and flag pairs match the lists above
                // one for one.
                alarmProperties.Add(4, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHi.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // HiHi takes key 8, which completes the four limit kinds at bits 1, 2, 4 and 8. If all
            // four are enabled and present, their keys sum to 15.
            if (HiHi.Value && a.LimitAlarmHiHi != null)
            {
                // The paths come from LimitAlarmHiHi.Type alone. If that Type yields the same text
                // as another kind's Type, both lists look up identical paths and get the same
                // indices.
                alarmProperties.Add(8, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.LimitAlarmHiHi.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // Deviation takes key 16. Like the limit kinds, it needs both the item's flag and a
            // non-null DeviationAlarm, and the null check shields the Type read below.
            if (Deviation.Value && a.DeviationAlarm != null)
            {
                // Same ten fields and flag pairs, looked up under DeviationAlarm.Type.
                alarmProperties.Add(16, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.DeviationAlarm.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // Freeze takes key 32, the next bit after Deviation.
            if (Freeze.Value && a.FreezeAlarm != null)
            {
                // Paths come from FreezeAlarm.Type. The field names in the second argument are the
                // same constant strings as in every other list and do not depend on the Type.
                alarmProperties.Add(32, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.FreezeAlarm.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // WatchDog takes key 64, the last of the consecutive bits starting at 1. The next key
            // used in this method is 512.
            if (WatchDog.Value && a.WatchDogAlarm != null)
            {
                // Paths come from WatchDogAlarm.Type. With every kind up to this point enabled and
                // present, the keys added so far sum to 1 + 2 + 4 + 8 + 16 + 32 + 64 = 127.
                alarmProperties.Add(64, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".State"), "State", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".LastState"), "LastState", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".StartTime"), "StartTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".AckTime"), "AckTime", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".Ack"), "Ack", false, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".Group"), "Group", true, true),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".Priority"), "Priority", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".Message"), "Message", true, false),
                                                                 new GAlarmTagProperty(a.GetPropertyIndex (a.WatchDogAlarm.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }

            // Enumeration is the only flag tested with HasValue before Value, so an unset
            // Enumeration skips this block instead of reading Value. With every kind enabled and
            // present, adding this entry brings the key sum from 127 to 127 + 512 = 639.
            if (Enumeration.HasValue && Enumeration.Value && a.EnumerationAlarm != null)
            {
                // The enumeration alarm goes under key 512. The bits for 128 and 256 are not used
                // here, so a new kind can take either of them without colliding. Its paths are
                // built from EnumerationAlarm.Type like the other kinds.
                alarmProperties.Add(512, new List<GAlarmTagProperty> { new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".State"), "State", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".LastState"), "LastState", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".StartTime"), "StartTime", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".ReturnTime"), "ReturnTime", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".AckTime"), "AckTime", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".Ack"), "Ack", false, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".Group"), "Group", true, true),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".Priority"), "Priority", true, false),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".Message"), "Message", true, false),
                                                                   new GAlarmTagProperty(a.GetPropertyIndex (a.EnumerationAlarm.Type + ".IsEnabled"), "IsEnabled", true, false)});
            }
        }
    }
}
