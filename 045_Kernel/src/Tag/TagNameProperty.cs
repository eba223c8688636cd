using System;
using Kernel.Engine;

namespace Kernel.Tag
{
    /// <summary>
    /// ITag object property
    /// </summary>
    public partial class TagNameProperty : ITagProperty, IComparable, IDisposable, ICloneable
    {
        private byte index = 0;


        private AbstractTag mTag = null;
        private DateTime timeStamp;
        private EngineInfo engineInfo = null;
        /// <summary>
        /// On changing event handler. Called before the changing
        /// </summary>
        public event PropertyChangingHandler Changing = null;
        /// <summary>
        /// On can changing event handler. Called to check if the change can be done
        /// </summary>
        public event CanChangingHandler CanChanging = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public TagNameProperty(AbstractTag tag)
        {
            this.mTag = tag;
        }

        /// <summary>
        /// Value of the property. Set is ignored by the local property.
        /// </summary>
        public object ValueComm
        {
            set
            {

            }
        }
        /// <summary>
        /// Value of the property
        /// For the local property returns the value but does not set it
        /// </summary>
        public object Value
        {
            get
            {
                // Value always reflects the computed full name; writes are discarded by the empty
                // setter below.
                return this.ValueString;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Value of the property
        /// For the local property returns the value but does not set it
        /// </summary>
        public int ValueInt
        {
            get
            {
                // Typed getters return fixed defaults because the name is exposed only as a
                // string.
                return 0;
            }
            set
            {
                // Typed setters route through Value, whose setter ignores the value, so these
                // writes have no effect and raise no events.
                Value = value;
            }
        }
        /// <summary>
        /// Value of the property
        /// For the local property returns the value but does not set it
        /// </summary>
        public double ValueReal
        {
            get
            {
                return 0;
            }
            set
            {
                Value = value;
            }
        }
        /// <summary>
        /// Value of the property
        /// For the local property returns the value but does not set it
        /// </summary>
        public bool ValueBool
        {
            get
            {
                return false;
            }
            set{Value = value;}
        }
        /// <summary>
        /// Value of the property
        /// For the local property returns the value but does not set it
        /// </summary>
        public string ValueString
        {
            get
            {
                // The name is built from the holding TagManager, if any. A top-level manager (no
                // parent of its own) joins with "/", a nested one with ".", and an empty manager
                // name adds no prefix. Example: manager "Plant" at top level and tag "Temp" give
                // "Plant/Temp"; nested, they give "Plant.Temp". A tag whose parent is not a
                // TagManager reports just its own name.
                TagManager parent = mTag.Parent as TagManager;
                if (parent != null)
                {
                    if (parent.Parent == null)
                    {
                        if (parent.Name.Length > 0)
                            return parent.Name + "/" + mTag.NameInternal;
                        else
                            return mTag.NameInternal;
                    }
                    if (parent.Name.Length > 0)
                        return parent.Name + "." + mTag.NameInternal;
                    else 
                        return mTag.NameInternal;
                }
                else
                    return mTag.NameInternal;
            }
            //local property cannot change, never generates exception
            set { Value = value; }
        }
        /// <summary>
        /// Value of the property
        /// Only for the local property
        /// For the local property returns the value but does not set it
        /// </summary>
        public DateTime ValueDateTime
        {
            get
            {
                return DateTime.MinValue;
            }
            set { Value = value; }
        }

        /// <summary>
        /// Sets the value from the client
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="clientId">Client Id</param>
        public void SetValueFromClient(object value, string clientId)
        {

        }
        /// <summary>
        /// Sets the value from redundant server
        /// </summary>
        /// <param name="value">Value to set</param>
        public void SetValueFromRedundantServer(object value)
        {

        }

        /// <summary>
        /// ITag type
        /// </summary>
        public EnumTagType Type { get { return EnumTagType.String; } }


        /// <summary>
        /// Timestamp of the value
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        /// <summary>
        /// ITag index
        /// </summary>
        public byte Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }

        /// <summary>
        /// ITag object
        /// </summary>
        public Object Tag
        {
            get { return this.mTag; }
            // A value that is not an AbstractTag sets the tag to null, and ValueString will then
            // throw when read.
            set { this.mTag = value as AbstractTag; }
        }

        /// <summary>
        /// Engine Information
        /// </summary>
        public EngineInfo EngineInfo
        {
            get { return this.engineInfo ; }
            set { this.engineInfo = value; }
        }
        /// <summary>
        /// Subscribes the property events
        /// </summary>
        /// <param name="ev">Event to subscribe</param>
        /// <param name="activate">If true is activation of events otherwise deactivation</param>
        /// <param name="forceSendProperties">If true, even if the events were requested the first time, the properties are sent</param>
        public void Subscribe(IEvent ev, bool activate, bool forceSendProperties = false) { }

        /// <summary>
        /// Sends the events to the destination
        /// </summary>
        public void SendEvents() { }

        /// <summary>
        /// The name property keeps no events, so no event is ever subscribed to it
        /// </summary>
        public bool IsSubscribed(IEvent ev) { return false; }

        /// <summary>
        /// Check if the property has events that needs sync from the redundant server
        /// </summary>
        public bool NeedsSync { get { return false; } set { } }


        /// <summary>
        /// True if changed value only
        /// </summary>
        public bool UpdateQuality { get { return false; } }

        /// <summary>
        /// Copies received events from a source property to the local property
        /// </summary>
        /// <param name="source">Source property</param>
        public void CopyEvents(ITagProperty source)
        {

        }

        /// <summary>
        /// Sends system events for redundancy
        /// </summary>
        public void SendSystemEvents()
        {
        }

        /// <summary>
        /// True if has events in the viewer
        /// </summary>
        public bool HasEventsSubscribedByClients()
        {
            // Always reports subscriptions present, whatever clients have registered.
            return true;
        }

        /// <summary>
        /// Remove subscribed events for a client
        /// </summary>
        /// <param name="viewerId">Id of the client</param>
        public void RemoveEvents(string viewerId)
        {
        }

        /// <summary>
        /// Compares the value to the parameter
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public int CompareTo(object obj)
        {
            // Every instance compares as equal, so sorting by this property leaves order
            // undetermined.
            return 0;
        }
        /// <summary>
        /// Property clone method
        /// </summary>
        /// <param name="tag">Parent tag</param>
        public object Clone(AbstractTag tag)
        {
            // Clone() copies only the tag reference; index, timestamp, engine info and event
            // handlers are not carried over. Here the copy is then bound to the given tag.
            TagNameProperty prop = Clone() as TagNameProperty;
            prop.mTag = tag;

            return prop;
        }

        /// <summary>
        /// ICloneable implementation
        /// </summary>
        /// <returns>Cloned property</returns>
        public object Clone()
        {
            // Only the tag is copied, so the clone starts with default index and timestamp and no
            // event subscribers.
            return new TagNameProperty(this.Tag as AbstractTag);
        }
        /// <summary>
        /// Register to the Changing event the given handler
        /// </summary>
        /// <param name="handler">The handler of the event</param>
        public void RegisterOnChanging(PropertyChangingHandler handler)
        {
            // When no handler exists yet the handler is just added. Otherwise any earlier entry
            // with the same method is removed first, so registering twice leaves a single
            // subscription.
            if (Changing == null)
                Changing += handler;
            else
            {
                // Unregistering before adding replaces an earlier registration rather than
                // stacking a second call of the same method.
                UnregisterOnChanging(handler);
                Changing += handler;
            }
        }

        /// <summary>
        /// Unregister to the Changing event the given handler
        /// Handler is compared by its method name only
        /// </summary>
        /// <param name="handler">The handler of the event</param>
        public void UnregisterOnChanging(PropertyChangingHandler handler)
        {
            if (Changing == null)
                return;
            // The invocation list is a snapshot, so removing entries from the event inside the
            // loop does not disturb the iteration.
            var list = Changing.GetInvocationList();
            for (int i = 0; i < list.Length; i++)
            {
                var del = list[i];
                // Handlers are matched by Method only, not by Target, so removing one handler also
                // removes every subscription from other instances of the same method. Since the
                // loop checks each entry, duplicate entries are all removed.
                if (del.Method == handler.Method)
                {
                    Changing -= (PropertyChangingHandler)del;
                }
            }
        }

        /// <summary>
        /// Register to the CanChanging event the given handler
        /// </summary>
        /// <param name="handler">The handler of the event</param>
        public void RegisterOnCanChanging(CanChangingHandler handler)
        {
            if (CanChanging == null)
                CanChanging += handler;
            else
            {
                // Removing before adding keeps at most one subscription per handler method.
                UnregisterOnCanChanging(handler);
                CanChanging += handler;
            }
        }

        /// <summary>
        /// Unregister to the CanChanging event the given handler
        /// Handler is compared by its method name only
        /// </summary>
        /// <param name="handler">The handler of the event</param>
        public void UnregisterOnCanChanging(CanChangingHandler handler)
        {
            if (CanChanging == null)
                return;
            var list = CanChanging.GetInvocationList();
            for (int i = 0; i < list.Length; i++)
            {
                var del = list[i];
                // Same rule as UnregisterOnChanging: matching is on Method alone, so same-method
                // handlers of other instances are dropped too.
                if (del.Method == handler.Method)
                {
                    CanChanging -= (CanChangingHandler)del;
                }
            }
        }

        /// <summary>
        /// Script value
        /// </summary>
        public ScriptVar ValueScript
        {
            get
            {
                // Script access sees the same computed full name as ValueString.
                return (ScriptVar)this.ValueString;
            }
            set
            {
                // The write goes through Value and is ignored. A null value throws here before it
                // is ignored.
                Value = value.ScriptVarValue;
            }
        }
        /// <summary>
        /// Viewer Id
        /// Only for local collection
        /// </summary>
        public string FromViewerId
        {
            get
            {
                // This property keeps no viewer id; reads always give null and writes are dropped.
                return null;
            }
            set
            {
               
            }
        }

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed = false;
        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">If true explicit dispose, otherwise implicit</param>
        public virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // Clearing the events and tag releases references held by subscribers and the
                    // tag. After disposal ValueString throws because the tag is null.
                    Changing = null;
                    CanChanging = null;
                    mTag = null;
                }
                disposed = true;
            }
        }
    }
}
