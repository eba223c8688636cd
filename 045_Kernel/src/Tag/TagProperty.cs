using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;

namespace Kernel.Tag
{
    [DataContract (Name = "TagProperty", Namespace = "Kernel.Tag")]
    public partial class TagProperty : ITagProperty, IComparable, IDisposable, ICloneable
    {
        object value = null;
        [DataMember (Name = "Type", Order = 1)]
        EnumTagType type;
        string fromViwerId;

        List<IEvent> events = null;

        byte propIndex = 0;

        bool isSet = true;
        bool hasEvents = true;
        bool hasLink = true;

        PropertyChangingHandler propertyChanted;
        CanChangingHandler canChangeHandler;
        object tag;

        private static GetEngineName currentGetNamer = null;
        Kernel.Engine.EngineInfo currEngine;
        bool isPName;
        bool isPending;
        bool isValueUpdated;
        bool isDisposed;
        bool _UpdateQuality;
        bool _IgnoreEventFromClient;
        bool _NeedsSyncWithRedundantPartner;

        T? getValue<T> () where T : struct
        {
            if (value == null || !(value is T))
                return null;
            return (T?)value;
        }

        string getStringValue ()
        {
            if (value == null || !(value is string))
                return null;
            return (string)value;
        }

        void setNullableValue<T> (T? value) where T : struct
        {
            if (value.HasValue)
            {
                if (this.value == null || this.value != null && this.value.GetType() == value.Value.GetType())
                    SetValue(value.Value, true, true);
            }
        }

        [DataMember (Name = "valInt", Order = 2)]
        int? valInt
        {
            get
            {
                return getValue<int> ();
            }
            set
            {
                setNullableValue (value);
            }
        }
        [DataMember (Name = "valReal", Order = 3)]
        double? valReal
        {
            get
            {
                return getValue<double> ();
            }
            set
            {
                setNullableValue (value);
            }
        }
        [DataMember (Name = "valBool", Order = 4)]
        bool? valBool
        {
            get
            {
                return getValue<bool> ();
            }
            set
            {
                setNullableValue (value);
            }
        }
        [DataMember (Name = "valString", Order = 5)]
        string valString
        {
            get
            {
                return getStringValue ();
            }
            set
            {
                if (value != null)
                {
                    if (this.value == null || this.value != null && this.value.GetType() == value.GetType())
                        SetValue(value, true, true);
                }
            }
        }
        [DataMember (Name = "valDatetime", Order = 6)]
        DateTime? valDatetime
        {
            get
            {
                return getValue<DateTime> ();
            }
            set
            {
                setNullableValue (value);
            }
        }

        public TagProperty()
        {
            hasEvents = false;
        }
        public TagProperty (object tag)
            : this ()
        {
            this.tag = tag;
        }
        public TagProperty (object tag, EnumTagType type, byte propIndex, object value)
            : this (tag)
        {
            this.type = type;
            this.propIndex = propIndex;
            this.value = value;
        }

        public EnumTagType Type { get { return type; } }

        public bool HasEventsSubscribedByClients()
        {
            if (events != null)
            {
                try
                {
                    foreach (var ev in events)
                    {
                        if (ev.To != null && (ev.To.EngineName == "TagsEngine" || ev.To.EngineName == "WebTagsService"))
                            return true;
                    }
                }
                catch
                { }
            }
            return false;
        }

        public void RemoveEvents(string viewerId)
        {
            if (events != null)
            {
                var removeList = new List<IEvent>();
                foreach (var ev in events)
                {
                    if (ev.ViewerIds != null && ev.ViewerIds.Contains(viewerId))
                    {
                        ev.ViewerIds.Remove(viewerId);
                        if (ev.ViewerIds.Count == 0)
                            removeList.Add(ev);
                    }
                }
                foreach (var ev in removeList)
                {
                    Subscribe(ev, false);
                    TagManager.RemoveEventSubscribeEvent.Invoke(ev);
                }
            }

        }

        public void Subscribe(IEvent ev, bool subscribe, bool forceforceSendProperties = false)
        {
            if (events == null)
                events = new List<IEvent>();

            bool lockTaken = false;

            try
            {
                Monitor.Enter(events, ref lockTaken);

                if (subscribe)
                {
                    if (!IsSubscribed(ev))
                        events.Add(ev);

                    if (isSet)
                    {
                        isSet = false;
                        TagManager.AddSubscription(this, forceforceSendProperties);
                    }
                }
                else
                {
                    events.Remove(ev);

                    if (ConfigSuite.RuntimeConfiguration.Program.IsRemote && events.Count == 0)
                    {
                        if (ViewerTagManager.IsRunning)
                        {
                            if (tag is TagKey)
                                ViewerTagManager.RemoveSubscription(tag as TagKey);
                        }
                        else
                            TagManager.RemoveSubscription(this);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(events);
            }
        }
        public bool IsSubscribed(IEvent ev)
        {
            if (events != null)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(events, ref lockTaken);
                    for (int i = 0; i < events.Count; i++)
                        if (events[i] == ev)
                            return true;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(events);
                }
            }

            return false;
        }

        public string FromViewerId { get => fromViwerId; set => fromViwerId = value; }
    }
}
