/*
 * Holds a serializable list of tag names to ignore and reports each change to it through
 * PropertyChanging and PropertyChanged. Edits arrive either through the IgnoredTags setter,
 * through collection events forwarded after SetNotificationChanges has wired them up, or through
 * SetValue, which copies tags from another instance into the existing collection. While InUndoRedo
 * is set, only the "changing" notification is held back; "changed" is still raised. Clone,
 * CompareTo and Dispose all work on the same collection field, which stays null once the object is
 * disposed.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Logic;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties
{
    [DataContract(Namespace = "Graphics.Objects.Properties",Name = "GDashboardTagsDocuments")]
    public class GDashboardTagsDocuments : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
    {
        /// <summary>
        /// Persisted under the name IgnoredTags; the constructor creates an empty collection so the
        /// getter does not return null before disposal.
        /// </summary>
        [DataMember(Name = "IgnoredTags")]
        PHIObservableCollectionWpf<string> _ignoredTags;
        public PHIObservableCollectionWpf<string> IgnoredTags
        {
            get
            {
                return _ignoredTags;
            }
            set
            {
                // Calls Equals on the current field, so the setter assumes it is not null; a
                // disposed instance would throw here.
                if (!_ignoredTags.Equals(value))
                {
                    if (!_inUndoRedo) SetChanging("IgnoredTags");
                    _ignoredTags = value;
                    SetChanged("IgnoredTags");
                }
            }
        }

        /// <summary>
        /// When true, suppresses SetChanging in both the setter and ProcessPropertyChanging, while
        /// SetChanged still fires.
        /// </summary>
        bool _inUndoRedo=false;
        public bool InUndoRedo
        {
            get
            {
                return _inUndoRedo;
            }
            set
            {
                _inUndoRedo = value;
            }
        }

        /// <summary>
        /// Raised by SetValue after a copy, and also when the value passed in is not this type.
        /// </summary>
        public event EventHandler UpdateItemsSource;

        /// <summary>
        /// The collection-changed handler is always registered; passing true returns before the
        /// collection's property-changing events are wired to ProcessPropertyChanging.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            IgnoredTags.RegisterOnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ProcessPropertyChanged));
            if (subscribed)
                return;
            IgnoredTags.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
        }

        public void ProcessPropertyChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ignores events from any collection other than the one currently held, for example
            // one replaced through the setter.
            if (sender != IgnoredTags)
                return;
            SetChanged("IgnoredTags");
        }

        public void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!InUndoRedo) SetChanging("IgnoredTags");
        }


        protected void SetChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Does nothing while the application is being validated; otherwise any existing
            // handler with the same method is removed first, so registering the same handler twice
            // leaves one subscription.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication == true)
                return;
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // The loop runs over a snapshot of the invocation list, so removing delegates inside
            // it does not disturb the iteration.
            Delegate[] ds= PropertyChanged.GetInvocationList();
            for(int i=0; i<ds.Length; i++)
            {
                Delegate d = ds[i];
                // Matching is by method only, so a handler of the same method bound to another
                // target is removed as well.
                if (d.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)d;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanging(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication == true)
                return;
            if (PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;
            Delegate[] ds= PropertyChanging.GetInvocationList();
            for(int i=0; i<ds.Length; i++)
            {
                Delegate d = ds[i];
                if (d.Method == handler.Method)
                    PropertyChanging -= (PropertyChangingEventHandler)d;
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public object Clone()
        {
            // Copies the tag collection through its Clone and assigns it with the setter, so the
            // copy has no subscribers of its own.
            return new GDashboardTagsDocuments() { IgnoredTags = this.IgnoredTags.Clone() as PHIObservableCollectionWpf<string>};
        }
        /// <summary>
        /// Returns 0 only when the tag collections compare equal, and 1 for null, other types or
        /// unequal lists; it never returns a negative value, so it gives no ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            GDashboardTagsDocuments item = obj as GDashboardTagsDocuments;
            if (item == null)
            {
                return 1;
            }
            if (item.IgnoredTags.Equals(this.IgnoredTags))
                return 0;
            return 1;
        }

        public void SetValue(object newValue, string propertyName)
        {
            GDashboardTagsDocuments item = newValue as GDashboardTagsDocuments;
            // When the value is not this type, nothing is copied; only UpdateItemsSource is
            // raised, if anyone listens.
            if (item == null)
            {
                if (UpdateItemsSource != null)
                {
                    UpdateItemsSource(this, new EventArgs());
                    return;
                }
            }
            else
            {
                // Refills the existing collection instead of replacing it, so handlers attached to
                // it keep working; for source tags A and B the list ends as A, B.
                this.IgnoredTags.Clear();
                foreach (var ignoredTag in item.IgnoredTags)
                {
                    IgnoredTags.Add(ignoredTag);
                }

                SetChanged("IgnoredTags");
                if (UpdateItemsSource != null)
                {
                    UpdateItemsSource(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Starts as true in the constructor; PropertyChanged is raised only when the value
        /// actually changes.
        /// </summary>
        bool _isCommonPropertyEqual;
        [BrowsableAttribute(false)]
        public bool IsCommonPropertyEqual
        {
            get { return _isCommonPropertyEqual; }
            set
            {
                if (_isCommonPropertyEqual != value)
                {
                    _isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [BrowsableAttribute(false)]
        public bool HasError
        {
            get { return false; }
        }

        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls harmless; the collection is cleared and
        /// released only on the Dispose() path, not from a finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                if (_ignoredTags != null)
                {
                    _ignoredTags.Clear();
                    _ignoredTags = null;
                }
            }
            _disposed = true;
        }

        bool _disposed;
        public GDashboardTagsDocuments()
        { 

        _ignoredTags = new PHIObservableCollectionWpf<string>(); 
_isCommonPropertyEqual = true; 
        }
    }
}
