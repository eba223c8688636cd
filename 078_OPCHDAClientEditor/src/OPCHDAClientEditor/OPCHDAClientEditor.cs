/*
 * Defines two types. ItemAllocator<T> wraps one object, keeping it only if it is a T, and hands it
 * back through Selected. AbstractOPCHDAItem is a data-contract base class for items that hold a
 * tag, an item name, a time range as strings, dates and indexes, and settings for item type, value
 * count, resample interval, bounds and sync mode. Its constructor fills in defaults, Clone copies
 * every contract field into a new instance of the runtime subclass, and Dispose clears the
 * reference fields once.
 */
#region Using directives

using System;
using System.Windows;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Runtime.Serialization;

using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

using Editors;
using WPFHelpers;
#endregion

namespace OPCHDAClientEditor
{
    public class ItemAllocator<T> : IItemAllocator, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
        where T : class
    {
        String Enable { get; set; }

        static OPCHDAFactory Factory = new OPCHDAFactory();

        /// <summary>
        /// Stays null unless the Object constructor received a T.
        /// </summary>
        T data;

        public ItemAllocator()
        {
        }

        public ItemAllocator(Object data)
        {
            // When the argument is null or not a T, nothing is stored and no exception is thrown,
            // so Selected later returns null.
            if (data is T)
                this.data = data as T;
        }

        public Object Selected { get { return data; } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>
    /// Only fields marked DataMember are serialized under the names given; OldTag and disposed are
    /// not. DataContractSerializer does not run constructors, so the defaults set below do not
    /// apply to deserialized instances.
    /// </summary>
    [DataContract(Name = "AbstractOPCHDAItem", Namespace="OPCHDAClientEditor")]
    public abstract class AbstractOPCHDAItem : IOPCHDAItem, Kernel.Tag.IReferencedObject, ICloneable, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never), DataMember(Name = "Tag")]
        string _Tag;
        public string Tag { get { return _Tag; } set { _Tag = value; } }

        public string OldTag { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never), DataMember(Name = "Item")]
        string _Item;
        public string Item { get { return _Item; } set { _Item = value; } }

        [DataMember(Name = "StartTime"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _StartTime;
        public string StartTime { get { return _StartTime; } set { _StartTime = value; } }

        [DataMember(Name = "EndTime"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _EndTime;
        public string EndTime { get { return _EndTime; } set { _EndTime = value; } }

        [DataMember(Name = "ItemType"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _ItemType;
        public string ItemType { get { return _ItemType; } set { _ItemType = value; } }

        [DataMember(Name = "NumValues"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _NumValues;
        public int NumValues { get { return _NumValues; } set { _NumValues = value; } }

        [DataMember(Name = "ResampleInterval"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _ResampleInterval;
        public int ResampleInterval { get { return _ResampleInterval; } set { _ResampleInterval = value; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never), DataMember(Name = "Bounds")]
        string _Bounds;
        public string Bounds { get { return _Bounds; } set { _Bounds = value; } }

        [DataMember(Name = "Sync"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _Sync;
        /// <summary>
        /// A null or empty backing value reads as the Asynchronous name, so Sync still returns
        /// "Asynchronous" after Dispose has set _Sync to null.
        /// </summary>
        public string Sync { get { return String.IsNullOrEmpty(_Sync) ? eSync.Asynchronous.ToString() : _Sync; } set { _Sync = value; } }

        [DataMember(Name = "Guid"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Guid _Guid;
        public Guid Id { get { return _Guid; } set { _Guid = value; } }

        [DataMember(Name = "StartTimeDate"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime _StartTimeDate;
        public DateTime StartTimeDate { get { return _StartTimeDate; } set { _StartTimeDate = value; } }

        [DataMember(Name = "EndTimeDate"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime _EndTimeDate;
        public DateTime EndTimeDate { get { return _EndTimeDate; } set { _EndTimeDate = value; } }

        [DataMember(Name = "StartTimeIndex"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _StartTimeIndex;
        public int StartTimeIndex { get { return _StartTimeIndex; } set { _StartTimeIndex = value; } }

        [DataMember(Name = "EndTimeIndex"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int _EndTimeIndex;
        public int EndTimeIndex { get { return _EndTimeIndex; } set { _EndTimeIndex = value; } }

        /// <summary>
        /// Set by the first Dispose call so that later calls do nothing.
        /// </summary>
        bool disposed;

        public virtual EditorReference GetEditorReference()
        {
            // Built from the literal "Tag" and the Guid. A clone therefore produces a reference
            // with the same arguments as its source.
            return new OPCHDAEditorReference("Tag", Id);
        }

        public object Clone()
        {
            // Activator.CreateInstance(Type) needs a public parameterless constructor on the
            // runtime subclass, otherwise it throws. The constructor gives the clone a fresh Guid,
            // which is then overwritten from Id.
            Object clone = Activator.CreateInstance(GetType());

            // Always non-null here, because every AbstractOPCHDAItem implements IOPCHDAItem.
            IOPCHDAItem imported = clone as IOPCHDAItem;

            imported.Tag = Tag;
            imported.Item = Item;
            imported.StartTime = StartTime;
            imported.EndTime = EndTime;
            imported.ItemType = ItemType;
            imported.NumValues = NumValues;
            ((AbstractOPCHDAItem)clone).ResampleInterval = ResampleInterval;
            imported.Bounds = Bounds;
            imported.Sync = Sync;
            // The clone shares the source's Guid. OldTag is not copied and stays null on the
            // clone.
            imported.Id = Id;
            imported.StartTimeDate = StartTimeDate;
            imported.EndTimeDate = EndTimeDate;
            imported.StartTimeIndex = StartTimeIndex;
            imported.EndTimeIndex = EndTimeIndex;

            return clone;
        }

        /// <summary>
        /// The defaults are ItemType "Raw", NumValues 1, ResampleInterval 60, Bounds as the string
        /// "False", Sync Asynchronous and a new Guid. The two dates keep default(DateTime) and both
        /// indexes stay 0.
        /// </summary>
        protected AbstractOPCHDAItem()
        {
            _Tag = "";
            _Item = "";
            _StartTime = "";
            _EndTime = "";
            _ItemType = "Raw";
            _NumValues = 1;
            _ResampleInterval = 60;
            _Bounds = "False";
            _Sync = eSync.Asynchronous.ToString();
            _Guid = Guid.NewGuid();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before anything is cleared, so a repeated call returns at once.
            if (disposed) return;
            disposed = true;

            // When called with false, nothing is cleared and only the flag changes.
            if (disposing)
            {
                _Tag = null;
                OldTag = null;
                _Item = null;
                _StartTime = null;
                _EndTime = null;
                _ItemType = null;
                _Bounds = null;
                _Sync = null;
                // After disposal, Id is Guid.Empty, so GetEditorReference then builds its
                // reference from the empty Guid.
                _Guid = Guid.Empty;
            }
        }
    }
}
