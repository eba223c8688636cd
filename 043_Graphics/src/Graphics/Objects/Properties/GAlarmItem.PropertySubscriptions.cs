/*
 * Links an alarm item's tag properties to engine events through ViewerTagManager, using alarm
 * types given as single-bit flags from 1 to 512. subscribeStandardProperties and
 * subscribeAlarmPropEnable look up properties on the tag named by tagFullName and pass them to
 * subscribeProperty. subscribeProperty records each subscribed property and its event in
 * _tagActiveEvents, so later calls with activate false can unsubscribe with the same event object.
 * All lookups use the cached tagFullName, so after the tag's name changes UpdateTagFullName must
 * run before they find the new tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Kernel.Tag;
using Kernel.Helpers;
using ServiceCommonTypes.Tags;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Аварийный сигнал
    /// </summary>
    public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, ScreenTagDic
    {
        /// <summary>
        /// Matches only a single flag; combined or unknown values such as 3 fall through to false.
        /// A null nullable flag also counts as disabled.
        /// </summary>
        private bool IsPropEnabled(int prop)
        {
            switch (prop)
            {
                case 1: return LoLo == null ? false : LoLo.Value;
                case 2: return Lo == null ? false : Lo.Value;
                case 4: return Hi == null ? false : Hi.Value;
                case 8: return HiHi == null ? false : HiHi.Value;
                case 16: return Deviation == null ? false : Deviation.Value;
                case 32: return Freeze == null ? false : Freeze.Value;
                case 64: return WatchDog == null ? false : WatchDog.Value;
                case 128: return True == null ? false : True.Value;
                case 256: return False == null ? false : False.Value;
                case 512: return Enumeration == null ? false : Enumeration.Value;
            }

            return false;
        }

        public void UnsubscribeAlarmViewer(int alarmType)
        {
            // An alarm type with no registered property list is silently ignored.
            if (!alarmProperties.ContainsKey(alarmType))
                return;

            foreach (GAlarmTagProperty p in alarmProperties[alarmType])
            {
                // Each subscription is removed by a key built from the tag name and the property's
                // index.
                ViewerTagManager.RemoveSubscription(new TagKey(tagFullName, (byte)p.Index));
            }
        }

        public void subscribeAlarmPropEnable(IEventHandler handler, Kernel.Engine.IEngine eng, bool activate, int alarmIndex)
        {
            int index;
            string name;

            switch (alarmIndex)
            {
                case 2:
                    index = 24;
                    name = "Enable_Lo";
                    break;

                case 4:
                    index = 35;
                    name = "Enable_Hi";
                    break;

                case 128:
                    index = 94;
                    name = "Enable_True";
                    break;

                case 256:
                    index = 104;
                    name = "Enable_False";
                    break;

                case 64:
                    index = 83;
                    name = "Enable_WatchDog";
                    break;

                case 512:
                    index = 118;
                    name = "Enable_Enumeration";
                    break;

                // Any unlisted value, for example 3, lands here and subscribes Enable_LoLo at
                // index 13, while the raw value 3 is still passed as the event's Aux text.
                case 1:
                default:
                    index = 13;
                    name = "Enable_LoLo";
                    break;

                case 8:
                    index = 46;
                    name = "Enable_HiHi";
                    break;

                case 32:
                    index = 71;
                    name = "Enable_Freeze";
                    break;

                case 16:
                    index = 58;
                    name = "Enable_Deviation";
                    break;
            }

            ITagProperty prop = ViewerTagManager.GetTagProperty(tagFullName, index, true);
            // With alarmType -1 the event's Info becomes the array [-1, name, this], and the alarm
            // flag travels only as a string in Aux.
            subscribeProperty(handler, prop, eng, activate, -1, name, alarmIndex.ToString());
        }

        private void subscribeStandardProperties(IEventHandler handler, Kernel.Engine.IEngine eng, bool activate, int alarmType, bool isGroupProperty)
        {
            List<GAlarmTagProperty> props = alarmProperties[alarmType];
            string tagType = ViewerTagManager.GetTagType(tagFullName);
            ITagProperty descriptionProp = ViewerTagManager.GetTagProperty(tagFullName, 2, true);

            // Boolean tags keep whatever tagDescription already held; other tag types take it from
            // property index 2, or null if that property is absent.
            if (!tagType.Equals("Boolean"))
                tagDescription = descriptionProp != null ? descriptionProp.ValueString : null;

            foreach (GAlarmTagProperty p in props)
            {
                ITagProperty prop = ViewerTagManager.GetTagProperty(tagFullName, p.Index, true);

                if (prop == null)
                    continue;

                if (!p.Subscribe)
                    continue;

                // Properties marked as group properties are subscribed only when isGroupProperty
                // is true, while unmarked ones are subscribed in both cases.
                if (p.IsGroupProperty)
                {
                    if (p.IsGroupProperty != isGroupProperty)
                        continue;
                }

                subscribeProperty(handler, prop, eng, activate, alarmType, p.Name);
            }
        }

        // Подписаться на тег
        private void subscribeProperty(IEventHandler handler, ITagProperty prop, Kernel.Engine.IEngine eng, bool activate, int alarmType, string aux, string info = null)
        {
            if (prop == null) return;

            // Activating an already subscribed property does nothing. Deactivating reuses the
            // stored event and then drops the entry, so a later activation creates a fresh event.
            if (_tagActiveEvents.ContainsKey(prop))
            {
                if (activate)
                    return;

                prop.Subscribe(_tagActiveEvents[prop], activate, false);
                _tagActiveEvents.Remove(prop);
                return;
            }

            // Deactivating a property that was never subscribed has nothing to undo.
            if (!activate)
                return;

            IEvent evt = eng.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);

            // The value -2 marks a plain subscription whose Info is just the aux string. Other
            // types get [alarmType, aux, this], which lets the handler identify the alarm item and
            // the property.
            if (alarmType != -2)
            {
                object[] q = new object[3];

                q[0] = alarmType;
                q[1] = aux;
                q[2] = this;

                evt.Info = q;
            }
            else
                evt.Info = aux;

            evt.Id = alarmType;
            evt.Aux = info;
            evt.Handler = handler;
            prop.Subscribe(evt, activate, false);

            // The entry is what lets a later call with activate false find this event and
            // unsubscribe.
            _tagActiveEvents.Add(prop, evt);
        }

        public void UpdateTagFullName()
        {
            // Reads the current name from the Tag's Name property into the cached field used by
            // every lookup above.
            tagFullName = Tag.Name.ValueString;
        }
    }
}
