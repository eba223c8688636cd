/*
 * Represents one BACnet driver row of a tags grid: a tag name plus the object index, instance,
 * property index and item parsed from a communication URI, together with the property list for the
 * chosen object. Setters raise PropertyChanging before a change and PropertyChanged after it, and
 * the InUndoRedo flag suppresses only the changing notification. Assigning ObjectIndex reloads the
 * property list through BacnetHelper and resets PropertyIndex to 0. Handlers are added through
 * Register/Unregister helpers that first drop any handler with the same method, and
 * hasChangeConfig compares the row against a tag's stored URI.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace Editors.Controls.Driver
{
    public class TagsGridBacnetItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        protected string _tag;
        protected int _objectIndex;
        protected string _instance;
        protected int _propertyIndex;

        /// <summary>
        /// Holds whatever BacnetHelper.getObjectProperties returned for the current object index;
        /// it is reloaded each time ObjectIndex is assigned.
        /// </summary>
        private object _propertySource;

        protected string _item;
        /// <summary>
        /// Name the tag had before its first edit; set once by the Tag setter while empty, so later
        /// renames keep the original value.
        /// </summary>
        private string tagOld;
        /// <summary>
        /// While true, setters skip PropertyChanging but still raise PropertyChanged.
        /// </summary>
        protected bool _inUndoRedo = false;

        /// <summary>
        /// Backing delegate for PropertyChanging; updated only through the compare-exchange loops
        /// in the event accessors.
        /// </summary>
        private PropertyChangingEventHandler pceHandler;
        private PropertyChangedEventHandler pcHandler;

        private bool disposed;

        #region Constructors
        /// <summary>
        /// Leaves every field at its default, so PropertySource stays null until ObjectIndex is
        /// assigned.
        /// </summary>
        public TagsGridBacnetItem()
        {

        }
        public TagsGridBacnetItem(string commURI, string tagName)
        {
            _tag = tagName;
            IDriverBacnetURI comm = new DriverBacnetURI(commURI);
            _objectIndex = comm.ObjectIndex;
            _instance = comm.Instance;
            _propertyIndex = comm.PropertyIndex;
            _item = comm.Item;

            // Passes false so the property index parsed from the URI is kept rather than reset to
            // 0.
            setPropertiesFromObject(false);
        }
        #endregion Constructors

        #region Properties
        public string Tag
        {
            get
            {
                if (_tag != null)
                    return _tag;
                else
                    return "";
            }
            set
            {
                // A leading '@' is dropped, so assigning "@Pump1" stores "Pump1", and assigning
                // "Pump1" afterwards is then no change and raises nothing.
                if (value.StartsWith('@'.ToString()))
                    value = value.Substring(1);

                if (_tag != value)
                {
                    if (!_inUndoRedo)
                    {
                        SetChanging("Tag");
                        // Only the first edit records the old name: renaming "A" to "B" and then
                        // to "C" leaves OldTag as "A".
                        if (string.IsNullOrEmpty(tagOld))
                            this.OldTag = _tag;
                    }

                    _tag = value;

                    SetChanged("Tag");
                }
            }
        }
        public int ObjectIndex
        {
            get
            {
                return _objectIndex;
            }
            // There is no equality check, so assigning the same index still raises
            // PropertyChanged, reloads PropertySource and resets PropertyIndex to 0.
            set
            {
                if (!_inUndoRedo)
                {
                    // Setting the flag first keeps the nested PropertyIndex reset from raising its
                    // own PropertyChanging, so one changing notification covers both properties.
                    _inUndoRedo = true;
                    SetChanging("ObjectIndex");
                }

                _objectIndex = value;

                SetChanged("ObjectIndex");

                setPropertiesFromObject(true);

                // The flag ends false whatever its value on entry, so a caller replaying several
                // assignments must set InUndoRedo again after this one.
                _inUndoRedo = false;
            }
        }
        public string Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                else
                    return "";
            }
            set
            {
                if (_instance != value)
                {
                    if (!_inUndoRedo)
                        SetChanging("Instance");

                    _instance = value;

                    SetChanged("Instance");
                }
            }
        }
        public int PropertyIndex
        {
            get
            {
                return _propertyIndex;
            }
            // Unlike Instance and Item, this setter does not compare with the current value, so
            // each assignment raises PropertyChanged.
            set
            {
                if (!_inUndoRedo)
                    SetChanging("PropertyIndex");

                _propertyIndex = value;

                SetChanged("PropertyIndex");
            }
        }
        public object PropertySource
        {
            get
            {
                return _propertySource;
            }
            set
            {
                // Uses reference equality on object, so only a different instance counts as a
                // change; only PropertyChanged is raised here.
                if (_propertySource == value)
                    return;

                _propertySource = value;

                SetChanged("PropertySource");
            }
        }
        public string Item
        {
            get
            {
                return _item;
            }
            set
            {
                if (_item != value)
                {
                    if (!_inUndoRedo)
                    {
                        SetChanging("Item");
                    }

                    _item = value;

                    SetChanged("Item");
                }
            }
        }
        public string OldTag
        {
            get
            {
                return tagOld;
            }
            set
            {
                if (tagOld == value)
                    return;

                tagOld = value;
            }
        }
        public bool InUndoRedo
        {
            get
            {
                return _inUndoRedo;
            }
            set
            {
                if (_inUndoRedo == value)
                    return;

                _inUndoRedo = value;
            }
        }

        /// <summary>
        /// With reset true the PropertyIndex assignment runs inside ObjectIndex's setter, where the
        /// InUndoRedo flag is already set.
        /// </summary>
        private void setPropertiesFromObject(bool reset)
        {
            PropertySource = BacnetHelper.getObjectProperties(_objectIndex);

            if (reset)
                PropertyIndex = 0;
        }

        #endregion Properties

        #region ICloneable

        public object Clone()
        {
            // ObjectIndex is assigned before PropertyIndex, because setting ObjectIndex resets
            // PropertyIndex to 0 and reloads PropertySource.
            TagsGridBacnetItem newItem = new()
            {
                Tag = Tag,
                ObjectIndex = ObjectIndex,
                Instance = Instance,
                PropertyIndex = PropertyIndex,
                PropertySource = PropertySource,
                Item = Item,
                OldTag = OldTag
            };

            return newItem;
        }

        #endregion ICloneable

        #region Events

        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                // Builds the combined delegate from a snapshot and publishes it only if the field
                // still holds that snapshot; otherwise it retries with the newer value, so
                // concurrent subscriptions are not lost.
                PropertyChangingEventHandler expected, current = pceHandler;
                do
                {
                    expected = current;
                    current = Interlocked.CompareExchange(ref pceHandler, expected + value, expected);
                } while (current != expected);
            }
            remove
            {
                PropertyChangingEventHandler expected, current = pceHandler;
                do
                {
                    expected = current;
                    current = Interlocked.CompareExchange(ref pceHandler, expected - value, expected);
                } while (current != expected);
            }
        }
        /// <summary>
        /// Raises the event synchronously on the caller's thread with the property name as given.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (pceHandler != null)
                pceHandler(this, new PropertyChangingEventArgs(prop));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While the application is being validated, no handler is attached at all.
            if (!LogicalCompiler.ValidatingApplication)
            {
                // Drops any handler sharing the new handler's method before adding it, so repeated
                // registration leaves one subscription for that method.
                if (pceHandler != null)
                    UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (pceHandler != null)
            {
                Delegate[] delegList = pceHandler.GetInvocationList();
                for (int i = 0; i < delegList.Length; i++)
                {
                    Delegate deleg = delegList[i];
                    // Compares only the target method, not the target object, so handlers bound to
                    // other instances with the same method are removed too.
                    if ((((PropertyChangingEventHandler)deleg).Method) == (handler.Method))
                        PropertyChanging -= (PropertyChangingEventHandler)deleg;
                }
            }
        }

        #endregion INotifyPropertyChanging

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler expected, current = pcHandler;
                do
                {
                    expected = current;
                    current = Interlocked.CompareExchange(ref pcHandler, expected + value, expected);
                } while (current != expected);
            }
            remove
            {
                PropertyChangedEventHandler expected, current = pcHandler;
                do
                {
                    expected = current;
                    current = Interlocked.CompareExchange(ref pcHandler, expected - value, expected);
                } while (current != expected);
            }
        }
        protected void SetChanged(string prop)
        {
            if (pcHandler != null)
                pcHandler(this, new PropertyChangedEventArgs(prop));
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (!LogicalCompiler.ValidatingApplication)
            {
                if (pcHandler != null)
                    UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (pcHandler != null)
            {
                // Works over a snapshot of the invocation list, so removing entries during the
                // loop does not disturb the iteration.
                Delegate[] delegList = pcHandler.GetInvocationList();
                for (int i = 0; i < delegList.Length; i++)
                {
                    Delegate deleg = delegList[i];
                    if ((((PropertyChangedEventHandler)deleg).Method) == (handler.Method))
                        PropertyChanged -= (PropertyChangedEventHandler)deleg;
                }
            }
        }

        #endregion INotifyPropertyChanged

        #endregion Events

        /// <summary>
        /// Returns false only when object index, instance and property index all match the tag's
        /// stored URI; Tag and Item are not compared.
        /// </summary>
        public bool hasChangeConfig(Kernel.Tag.ITag tag)
        {
            IDriverBacnetURI comm = new DriverBacnetURI(tag.Comm.ValueString);

            if (comm.ObjectIndex.Equals(ObjectIndex) &&
                comm.Instance.Equals(Instance) &&
                comm.PropertyIndex.Equals(PropertyIndex))
                return false;


            return true;
        }

        #region Object Methods

        /// <summary>
        /// Equality covers Tag, ObjectIndex, Instance and PropertyIndex; Item, PropertySource and
        /// OldTag are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            TagsGridBacnetItem comp;

            comp = obj as TagsGridBacnetItem;

            if (comp == null)
                return false;

            // Tag and Instance getters map null to an empty string, so a disposed or unset row
            // still compares without throwing.
            if (!this.Tag.Equals(comp.Tag))
                return false;

            if (!this.ObjectIndex.Equals(comp.ObjectIndex))
                return false;

            if (!this.Instance.Equals(comp.Instance))
                return false;

            if (!this.PropertyIndex.Equals(comp.PropertyIndex))
                return false;

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Object Methods

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object once cleanup has
            // happened.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls no-ops.
            if (!disposed)
            {
                if (disposing)
                {
                    // After disposal the Tag and Instance getters return empty strings, while the
                    // numeric fields and Item keep their values.
                    _tag = null;
                    _instance = null;
                }

                disposed = true;
            }
        }

        #endregion IDisposable
    }
}
