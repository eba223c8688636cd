/*
 * Manages a tag property's type and the events it fires. The static GetEngineNameEvent is
 * subscribed and unsubscribed without locks, through a compare-and-swap loop on currentGetNamer.
 * SetType and Init lock on the instance and reset the stored value to a default that matches the
 * new type. SendEvents and SendSystemEvents lock the events list and call Set on its entries.
 * SendEvents stamps each entry with currEngine for the duration of the call, while
 * SendSystemEvents fires only entries whose target engine name is empty.
 */
using Kernel.Engine;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Kernel.Tag
{
    public partial class TagProperty : ITagProperty
    {
        public static event GetEngineName GetEngineNameEvent
        {
            add
            {
                // Takes the current delegate and builds a new combined one. It is swapped in only
                // if no other thread replaced the field in the meantime; otherwise the loop
                // retries with the newer value.
                GetEngineName current = currentGetNamer;
                GetEngineName original;
                do
                {
                    original = current;
                    GetEngineName combined = (GetEngineName)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref currentGetNamer, combined, original);
                }
                while (current != original);
            }
            remove
            {
                // Uses the same retry loop as add, but removes the handler instead; removing a
                // handler that was never added leaves the delegate unchanged.
                GetEngineName current = currentGetNamer;
                GetEngineName original;
                do
                {
                    original = current;
                    GetEngineName reduced = (GetEngineName)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref currentGetNamer, reduced, original);
                }
                while (current != original);
            }
        }

        public void SetType(EnumTagType type)
        {
            lock (this)
            {
                switch (type)
                {
                    case EnumTagType.Integer:
                        this.value = 0;
                        break;
                    case EnumTagType.String:
                        this.value = "";
                        break;
                    case EnumTagType.Boolean:
                        this.value = false;
                        break;
                    case EnumTagType.Float:
                        this.value = 0d;
                        break;
                    case EnumTagType.DateTime:
                        this.value = DateTime.MinValue;
                        break;
                    // Unlisted types keep the old value but still get the new type below.
                    default:
                        break;
                }
                this.type = type;
            }
        }

        public void ChangeTypeToString()
        {
            lock (this)
            {
                this.type = EnumTagType.String;
            }
        }

        public void Init(EnumTagType type, byte propIndex)
        {
            lock (this)
            {
                // SetType takes the same lock again, which works because Monitor locks are
                // reentrant for the holding thread.
                this.SetType(type);
                this.propIndex = propIndex;
            }
        }

        public void SendEvents()
        {
            if (this.events == null)
            {
                return;
            }
            lock (this.events)
            {
                try
                {
                    for (int i = 0; i < this.events.Count; i++)
                    {
                        if (this.events[i] == null)
                        {
                            continue;
                        }
                        // From is set only while Set runs and is cleared afterwards. An exception
                        // ends the loop early and is swallowed by the empty catch.
                        this.events[i].From = currEngine;
                        this.events[i].Set();
                        this.events[i].From = null;
                    }
                }
                catch
                {
                }
            }
        }

        public void SendSystemEvents()
        {
            List<IEvent> events = this.events;
            if (events == null)
            {
                return;
            }
            lock (events)
            {
                int i;
                for (i = 0; i < this.events.Count; ++i)
                {
                    var evt = this.events[i];
                    if (evt.To.EngineName.Equals(""))
                    {
                        evt.Set();
                    }
                }
            }
        }
    }
}
