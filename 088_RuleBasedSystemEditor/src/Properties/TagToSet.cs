/*
 * Holds one serializable tag and value pair and raises PropertyChanging before and PropertyChanged
 * after each real change to Tag or Value. The register methods keep at most one subscribed
 * delegate per handler method, and they do nothing while
 * Kernel.Logic.LogicalCompiler.ValidatingApplication is true. The unregister methods do not check
 * that flag.
 */
using Kernel;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace RuleBasedSystemEditor.Properties
{
    [DataContract(Name = "TagToSet")]
    public class TagToSet : INotifyPropertyChanged, INotifyPropertyChanging
    {

        [DataMember(Name = "Tag")]
        private string tag;
        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                // Assigning the current text again raises neither event.
                if (tag != value)
                {
                    SetChanging("Tag");
                    tag = value;

                    ///  After change.
                    NotifyPropertyChanged("Tag");
                }
            }
        }

        [DataMember(Name = "Value")]
        private string tagValue;
        public string Value
        {
            get
            {
                return tagValue;
            }
            set
            {
                // The check uses the Tag at the moment of setting. For example, with Tag "X",
                // setting Value to "X" is silently ignored, but Tag can later be set to equal
                // Value.
                if (tagValue != value && value != this.Tag) // dont allow tags as value
                {
                    SetChanging("Value");
                    tagValue = value;

                    ///  After change.
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Copies through the setters with Tag first. If the source's Value equals its Tag, the
        /// Value setter rejects it and the copy keeps the empty string from the constructor.
        /// </summary>
        public TagToSet Clone()
        {
            TagToSet m = new TagToSet();
            m.Tag = Tag;
            m.Value = Value;
            return m;
        }

        /// <summary>
        /// Compares both fields with ordinal string equality. This is an overload, so object.Equals
        /// and GetHashCode keep reference semantics.
        /// </summary>
        public bool Equals(TagToSet other)
        {
            if (other == null)
                return false;
            if(Tag != other.Tag)
                return false;
            if (Value != other.Value)
                return false;
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            ///  Execute, if there is something to call..
            if (PropertyChanged != null)
            {
                ///  Send notification
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While validating, no handler is attached, so notifications are lost until a later
            // registration.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            Delegate[] aDs = null;

            if (PropertyChanged != null)
                aDs = PropertyChanged.GetInvocationList();

            // Delegates are matched on Method only, ignoring Target. Registering a handler removes
            // any existing delegate for the same method, even one bound to another instance.
            if (aDs != null)
                foreach (Delegate adHandlerToCheck in aDs)
                    if (adHandlerToCheck.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)adHandlerToCheck; // so only remove it..

            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            Delegate[] arrayOfDelegates = (PropertyChanged != null) ? PropertyChanged.GetInvocationList() : null;
            // The loop works on a snapshot of the invocation list, so removing entries during the
            // loop is safe.
            if (arrayOfDelegates != null)
                for (int i = 0; i < arrayOfDelegates.Length; i++)
                {
                    Delegate curDelegate = arrayOfDelegates[i];
                    if (curDelegate.Method == handler.Method) // if its the same..
                        PropertyChanged -= (PropertyChangedEventHandler)curDelegate; // so only remove it..
                }
        }


        public event PropertyChangingEventHandler PropertyChanging;
        protected void SetChanging(string prop)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return;

            Delegate[] arrayOfDelegates = null;
            if (PropertyChanging != null)
                arrayOfDelegates = PropertyChanging.GetInvocationList();

            // Same replacement rule as RegisterOnPropertyChanged: one delegate per method, matched
            // without regard to Target.
            if (arrayOfDelegates != null)
                foreach (Delegate curDelegate in arrayOfDelegates)
                    if (curDelegate.Method == handler.Method) // if its the same..
                        PropertyChanging -= (PropertyChangingEventHandler)curDelegate; // so only remove it..

            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            Delegate[] arrayOfDelegates = (PropertyChanging != null) ? PropertyChanging.GetInvocationList() : null;
            if (arrayOfDelegates != null)
                for (int i = 0; i < arrayOfDelegates.Length; i++)
                {
                    Delegate curDelegate = arrayOfDelegates[i];
                    if (curDelegate.Method == handler.Method) // if its the same..
                        PropertyChanging -= (PropertyChangingEventHandler)curDelegate; // so only remove it..
                }
        }

        public void Dispose(bool disposing)
        {
            // A second call does nothing. Dispose(false) marks the object disposed but leaves both
            // strings in place.
            if (!isDisposed && !isDisposing)
            {
                if (disposing)
                {
                    this.tag = null;
                    this.tagValue = null;
                }

                isDisposed = true;
                isDisposing = false;
            }
        }

        private bool isDisposed;
        private bool isDisposing;

        public TagToSet()
            : base()
        {
            // The fields are set directly, so construction raises no events.
            // DataContractSerializer skips constructors, so fields missing from the data stay
            // null.
            this.tag = "";
            this.tagValue = "";
        }
    }
}
