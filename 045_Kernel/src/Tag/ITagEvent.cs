/*
 * An event with a settable object Tag, a parameterless Set() and a read-only TagEventType; it is
 * also disposable.
 */
using System;

namespace Kernel.Tag
{
    public interface ITagEvent : IEvent, IDisposable
    {
        object Tag
        {
            get;
            set;
        }

        void Set();

        TagEventType TagEventType
        {
            get;
        }
    }
}
