/*
 * Carries a tag event to a target engine and tracks whether it was queued. Set delivers it: comm
 * engines and engines with synchronous update handle it at once through OnEvent, and other engines
 * are offered it through SetEvent. An accepted asynchronous event becomes signaled, which IsSet
 * reports and Clear resets. Set and Clear share a lock on the instance. Dispose drops every
 * reference, after which Set does nothing because To is null.
 */
#pragma warning disable
using System;
using System.Collections.Generic;

using Kernel.Tag;

namespace Kernel.Engine
{
    public class SimpleTagEvent : ITagEvent
    {
        private bool signaled = false;
        private object info = null;
        private int id;
        private string auxId;
        /// <summary>
        /// Stays -1 until a server event hash code is assigned.
        /// </summary>
        private int eventHashCode = -1;
        private EngineInfo from = null;
        private IEngine to = null;
        private object tag = null;
        private IEventHandler handler = null;
        
        private TagEventType tagEventType = TagEventType.Asynchronous;
        bool disposed = false;

        private List<string> viewerIds;

        /// <summary>
        /// Asynchronous is the default, and the type cannot change afterwards because TagEventType
        /// has no setter.
        /// </summary>
        public SimpleTagEvent(IEngine engine, TagEventType tagEventType = TagEventType.Asynchronous)
        {
            this.tagEventType = tagEventType;
            to = engine;
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        public TagEventType TagEventType
        {
            get { return tagEventType; }
        }

        public void Set()
        {
            lock (this)
            {
                // With no target engine the call is ignored and the signaled flag keeps its
                // previous value.
                if (to != null)
                {
                    // Direct delivery returns before touching signaled, so IsSet stays false for
                    // these engines even though the event was handled.
                    if (to.IsCommEngine() || to.IsSyncUpdate)
                    {
                        to.OnEvent(this);
                        return;
                    }
                    if (to.SetEvent(this))
                    {
                        // A synchronous event accepted by SetEvent is not marked signaled, and a
                        // rejected event of either type leaves the flag unchanged.
                        if (TagEventType == TagEventType.Asynchronous)
                        {
                            signaled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the flag without taking the lock that Set and Clear use.
        /// </summary>
        public bool IsSet()
        {
            return signaled;
        }

        public object Info
        {
            get { return info; }
            set { info = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public EngineInfo From
        {
            get { return from; }
            set { from = value; }
        }

        public IEngine To
        {
            get { return to; }
            set { to = value; }
        }

        public string Aux
        {
            get { return auxId; }
            set { auxId = value; }
        }

        
        public int ServerEventHashCode
        {
            get { return eventHashCode; }
            set
            {
                eventHashCode = value;
            }
        }

        public List<string> ViewerIds
        {
            get { return viewerIds; }
            set { viewerIds = value; }
        }

        public void Clear()
        {
            lock (this)
            {
                signaled = false;
            }
        }

        public IEventHandler Handler
        {
            get { return handler; }
            set
            {
                handler = value;
            }
        }

        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. With disposing false nothing is
        /// cleared, but the object is still marked disposed, so a later Dispose(true) will not
        /// clear the references.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                info = null;
                this.auxId = null;
                from = null;
                this.to = null;
                tag = null;
                this.handler = null;
            }

            disposed = true;            
        }
    }
}
