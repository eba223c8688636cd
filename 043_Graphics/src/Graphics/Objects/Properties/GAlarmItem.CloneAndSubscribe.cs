/*
 * Handles property-changing handler registration, cloning and per-field alarm subscription for an
 * alarm list item. Subscribe with activate true walks each field key in alarmProperties,
 * subscribes that field's enable property and, if the field is enabled, its standard properties,
 * then pushes the field's current state to the owning GAlarm through update or updateBool. With
 * activate false it unsubscribes every recorded tag event. UpdateAlarm repeats the state push
 * without subscribing. Both update paths read the field's "State" property, skip states 0 and 4,
 * fetch a commentary for state 3 and pass the rest to GAlarm.updateAlarm.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Alarm list item
    /// </summary>
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
    {
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            Delegate[] invocationList;
            // While the application is being validated, the handler is not attached at all.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            // With no backing delegate there can be no duplicate, so the handler is added
            // directly.
            if (propertyChanging == null)
            {
                PropertyChanging += handler;

                return;
            }

            // The loop works on a snapshot of the invocation list, so removing entries inside it
            // does not disturb the iteration.
            invocationList = propertyChanging.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate delegate2 = invocationList[i];
                // Matching is by Method only, not Target, so a handler for the same method on
                // another instance is also removed; registering twice leaves exactly one entry.
                if (delegate2.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)delegate2;
                }
            }

            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Returns quietly when nothing is registered.
            if (propertyChanging == null)
            {
                return;
            }

            Delegate[] invocationList = propertyChanging.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate delegate2 = invocationList[i];
                // Every entry whose method matches is removed, not just the first.
                if (delegate2.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)delegate2;
                }
            }
        }

        /// <summary>
        /// Clones the instance
        /// </summary>
        /// <returns> <see langword="object"/> value</returns>
        public object Clone()
        {
            // The clone gets only these four values from this instance; subscriptions, tag events
            // and alarm properties are not copied.
            return new GAlarmItem() { TagName = TagName, IsGroup = IsGroup, TagDescription = TagDescription, Fields = Fields };
        }

        /// <summary>
        /// Creates a string representation
        /// </summary>
        /// <returns> <see cref="string"/> value</returns>
        public override string ToString()
        {
            // Shows the tag name.
            return TagName;
        }

        /// <summary>
        /// Updater
        /// </summary>
        /// <param name="alarmType"> <see langword="int"/> value</param>
        /// <param name="gAlarm"> <see cref="GAlarm"/> value</param>
        /// <param name="eFields"> <see cref="AlarmFields"/> value</param>
        public void update(int alarmType, GAlarm gAlarm, AlarmFields eFields)
        {
            try
            {
                // The alarm type value selects which field's "State" tag property is read.
                ITagProperty alarmProperty = GetAlarmProperty(alarmType, "State");
                if (alarmProperty == null)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.Alarm_PropertieNotFound, ((AlarmFields)alarmType).ToString(), TagName, gAlarm.Name.Text, gAlarm.ParentDocument.Name.ToString()));
                    return;
                }

                // State is pushed only when the configuration's alarm type selection is at index
                // 0; any other index returns without logging.
                if (gAlarm.AlarmConfiguration.AlarmType.SelectedIndex != 0)
                {
                    return;
                }

                // States 0 and 4 leave the GAlarm untouched.
                switch (alarmProperty.ValueInt)
                {
                    case 0:
                    case 4:
                        {
                            return;
                        }
                }

                if (alarmProperty.ValueInt == 3)
                {
                    // With format "g", Enum.Format gives the member name for a defined value, or
                    // the number itself if no member has that value.
                    string fieldNames = Enum.Format(typeof(AlarmFields), alarmType, "g");
                    // State 3 loads the acknowledgement commentary for this item and field before
                    // the GAlarm is updated.
                    AckCommentary = gAlarm.GetCommentary(Name, fieldNames);
                }

                gAlarm.updateAlarm(this, alarmType, eFields, true);
            }
            catch (System.Exception)
            {
                // Any exception, including one thrown inside updateAlarm, is logged with the same
                // property-not-found message.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.Alarm_PropertieNotFound, ((AlarmFields)alarmType).ToString(), TagName, gAlarm.Name.Text, gAlarm.ParentDocument.Name.ToString()));
            }
        }

        /// <summary>
        /// Same steps as update with the checks folded into one condition; Subscribe and
        /// UpdateAlarm route field values 128 and 256 here.
        /// </summary>
        public void updateBool(int alarmType, GAlarm gAlarm, AlarmFields eFields)
        {
            try
            {
                ITagProperty alarmProperty = GetAlarmProperty(alarmType, "State");
                if (alarmProperty == null)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.Alarm_PropertieNotFound, ((AlarmFields)alarmType).ToString(), TagName, gAlarm.Name.Text, gAlarm.ParentDocument.Name.ToString()));
                    return;
                }

                if (gAlarm.AlarmConfiguration.AlarmType.SelectedIndex != 0 || alarmProperty.ValueInt == 0 || alarmProperty.ValueInt == 4)
                {
                    return;
                }

                if (alarmProperty.ValueInt == 3)
                {
                    string fieldNames = Enum.Format(typeof(AlarmFields), alarmType, "g");
                    AckCommentary = gAlarm.GetCommentary(Name, fieldNames);
                }

                gAlarm.updateAlarm(this, alarmType, eFields, true);
            }
            catch (System.Exception)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.Alarm_PropertieNotFound, ((AlarmFields)alarmType).ToString(), TagName, gAlarm.Name.Text, gAlarm.ParentDocument.Name.ToString()));
            }
        }

        public void Subscribe(IEventHandler handler, IEngine eng, bool activate, bool subscribeGroupProp)
        {
            // Created lazily so the deactivation branch can always iterate it.
            if (_tagActiveEvents == null)
            {
                _tagActiveEvents = new Dictionary<ITagProperty, IEvent>();
            }

            if (activate)
            {
                foreach (int current in alarmProperties.Keys)
                {
                    // The enable property is subscribed before the enabled check, so a disabled
                    // field still has its enable property subscribed.
                    subscribeAlarmPropEnable(handler, eng, activate, current);
                    if (!this.IsPropEnabled(current))
                    {
                        continue;
                    }

                    // The handler is cast to GAlarm below, so activation expects a GAlarm handler.
                    this.subscribeStandardProperties(handler, eng, activate, current, subscribeGroupProp);
                    if (current == 128 || current == 256)
                    {
                        // For example, field 128 goes to updateBool and field 2 goes to update.
                        this.updateBool(current, (GAlarm)handler, (AlarmFields)Enum.ToObject(typeof(AlarmFields), current));
                    }
                    else
                    {
                        this.update(current, (GAlarm)handler, (AlarmFields)Enum.ToObject(typeof(AlarmFields), current));
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<ITagProperty, IEvent> subscribed in _tagActiveEvents)
                {
                    // Entries with a null property or event are skipped.
                    if (subscribed.Key != null && subscribed.Value != null)
                    {
                        // Passing false here reverses the earlier subscription for that tag
                        // property.
                        subscribed.Key.Subscribe(subscribed.Value, false, false);
                    }
                }

                // Cleared so a later activation starts from an empty record.
                _tagActiveEvents.Clear();
            }

            // isAcknowledged simply follows the activate flag, true after subscribing and false
            // after unsubscribing.
            this.isAcknowledged = activate;
        }

        public void UpdateAlarm(GAlarm alarm)
        {
            // Unlike Subscribe, this path tolerates alarmProperties being null.
            if (alarmProperties == null)
            {
                return;
            }
            foreach (int current in alarmProperties.Keys)
            {
                // Disabled fields are skipped, matching the filter in Subscribe.
                if (!IsPropEnabled(current))
                {
                    continue;
                }

                if (current == 128 || current == 256)
                {
                    updateBool(current, alarm, (AlarmFields)Enum.ToObject(typeof(AlarmFields), current));
                }
                else
                {
                    update(current, alarm, (AlarmFields)Enum.ToObject(typeof(AlarmFields), current));
                }
            }
        }
    }
}
