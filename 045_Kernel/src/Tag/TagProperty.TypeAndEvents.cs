using Kernel.Engine;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Kernel.Tag
{
    public partial class TagProperty : ITagProperty
    {
        /// <summary>
        /// Add and remove swap the handler list in a compare-and-swap loop instead of taking a
        /// lock, so concurrent subscribers never drop each other's handlers.
        /// </summary>
        public static event GetEngineName GetEngineNameEvent
        {
            add
            {
                GetEngineName current = currentGetNamer;
                GetEngineName original;
                do
                {
                    original = current;
                    GetEngineName combined = (GetEngineName)Delegate.Combine(original, value);
                    // If another thread replaced the field since it was read, CompareExchange
                    // returns that newer list and the loop combines again onto it.
                    current = Interlocked.CompareExchange(ref currentGetNamer, combined, original);
                }
                while (current != original);
            }
            remove
            {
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

        /// <summary>
        /// The value is reset to the default of the new type before the type field changes; an
        /// unlisted type keeps the old value but still records the new type.
        /// </summary>
        public void SetType(EnumTagType type)
        {
            lock (this)
            {
                switch (type)
                {
                    case EnumTagType.Integer:
                        J8Bv7AlwVb = 0;
                        break;
                    case EnumTagType.String:
                        J8Bv7AlwVb = "";
                        break;
                    case EnumTagType.Boolean:
                        J8Bv7AlwVb = false;
                        break;
                    case EnumTagType.Float:
                        J8Bv7AlwVb = 0d;
                        break;
                    case EnumTagType.DateTime:
                        J8Bv7AlwVb = DateTime.MinValue;
                        break;
                    default:
                        break;
                }
                kJOv01fVGS = type;
            }
        }

        /// <summary>
        /// Only the type changes here; the stored value is left as it is.
        /// </summary>
        public void ChangeTypeToString()
        {
            lock (this)
            {
                kJOv01fVGS = EnumTagType.String;
            }
        }

        public void Init(EnumTagType type, byte propIndex)
        {
            lock (this)
            {
                this.SetType(type);
                UeUvA3ROAU = propIndex;
            }
        }

        public void SendEvents()
        {
            if (Fo8vHa6JsO == null)
            {
                return;
            }
            lock (Fo8vHa6JsO)
            {
                try
                {
                    for (int i = 0; i < Fo8vHa6JsO.Count; i++)
                    {
                        if (Fo8vHa6JsO[i] == null)
                        {
                            continue;
                        }
                        // From is set only while the event fires and is cleared afterwards, so a
                        // listener sees the source only during its own Set call.
                        Fo8vHa6JsO[i].From = x4bf6dyK74;
                        Fo8vHa6JsO[i].Set();
                        Fo8vHa6JsO[i].From = null;
                    }
                }
                catch
                {
                }
            }
        }

        public void SendSystemEvents()
        {
            List<IEvent> events = Fo8vHa6JsO;
            if (events == null)
            {
                return;
            }
            lock (events)
            {
                int i;
                for (i = 0; i < Fo8vHa6JsO.Count; ++i)
                {
                    var evt = Fo8vHa6JsO[i];
                    // Only listeners whose target engine name is empty are signalled.
                    if (evt.To.EngineName.Equals(""))
                    {
                        evt.Set();
                    }
                }
            }
        }
    }
}
