/*
 * Holds one GE SRTP driver row of a tags grid. The constructor parses a communication URI string
 * through DriverGESrtpURI into tag name, data format index, item and simulation type index, and
 * keeps the owning tag's name on its own. Each setter that changes a value raises PropertyChanging
 * before the write (unless InUndoRedo is set) and PropertyChanged after it. hasChangeConfig
 * compares the stored fields with a tag's current URI, and Equals compares the same three fields
 * between two rows. The register methods add no handler while
 * LogicalCompiler.ValidatingApplication is true.
 */
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.ComponentModel;

namespace Editors.Controls.Driver
{
    public class TagsGridGESrtpItem
        : IDriverItem,
          System.ComponentModel.INotifyPropertyChanged,
          INotifyPropertyChanging,
          ICloneable,
          IDisposable
    {
        protected String _tag;

        protected String _tagName;

        protected int _dataFormatIndex;

        protected int _simulationTypeIndex;

        protected String _item;

        /// <summary>
        /// Keeps the Tag value from before the first edit. It is filled only while empty, so
        /// renaming "A" to "B" and then to "C" leaves it at "A".
        /// </summary>
        private String _oldtag;

        /// <summary>
        /// While true, setters skip PropertyChanging so undo or redo replays are not raised as new
        /// edits. PropertyChanged still fires.
        /// </summary>
        protected bool _inUndoRedo;

        public TagsGridGESrtpItem()
        {
        }

        /// <summary>
        /// tagName becomes Tag, the owning tag's name. The URI's own TagName is stored separately
        /// in TagName.
        /// </summary>
        public TagsGridGESrtpItem(String commURI, String tagName)
        {
            IDriverGESrtpURI uri = new DriverGESrtpURI(commURI);

            _tag = tagName;
            _tagName = uri.TagName;
            _dataFormatIndex = uri.DataFormatIndex;
            _item = uri.Item;
            _simulationTypeIndex = uri.SimulationTypeIndex;
        }

        /// <summary>
        /// The Tag.
        /// </summary>
        public String Tag
        {
            get
            {
                return _tag ?? "";
            }
            set
            {
                // One leading "@" is stripped before comparing, so "@Motor1" is stored as
                // "Motor1".
                if (value.StartsWith("@"))
                {
                    value = value.Substring(1);
                }
                // The check runs after stripping, so setting "@A" when the tag is already "A"
                // raises no events.
                if (_tag != value)
                {
                    if (!_inUndoRedo)
                    {
                        SetChanging("Tag");
                        // Runs before the assignment below, so the value captured is the one being
                        // replaced.
                        if (String.IsNullOrEmpty(_oldtag))
                            _oldtag = _tag;
                    }
                    _tag = value;
                    SetChanged("Tag");
                }
            }
        }

        public String TagName
        {
            get
            {
                return _tagName ?? "";
            }
            set
            {
                if (_tagName != value)
                {
                    if (!_inUndoRedo)
                        SetChanging("TagName");
                    _tagName = value;
                    SetChanged("TagName");
                }
            }
        }

        public int DataFormatIndex
        {
            get
            {
                return _dataFormatIndex;
            }
            set
            {
                // Returning on an equal value keeps a no-op assignment from raising either event.
                if (_dataFormatIndex == value) return;
                if (!_inUndoRedo)
                    SetChanging("DataFormatIndex");
                _dataFormatIndex = value;
                SetChanged("DataFormatIndex");
            }
        }

        public int SimulationTypeIndex
        {
            get
            {
                return _simulationTypeIndex;
            }
            set
            {
                if (_simulationTypeIndex == value) return;
                if (!_inUndoRedo)
                    SetChanging("SimulationTypeIndex");
                _simulationTypeIndex = value;
                SetChanged("SimulationTypeIndex");
            }
        }

        public String Item
        {
            get
            {
                // Unlike Tag and TagName, this returns the raw field and can be null.
                return _item;
            }
            set
            {
                if (_item != value)
                {
                    if (!_inUndoRedo)
                        SetChanging("Item");
                    _item = value;
                    SetChanged("Item");
                }
            }
        }

        public String OldTag
        {
            get
            {
                return _oldtag;
            }
            set
            {
                // Assigned directly and raises no change events.
                _oldtag = value;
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
                _inUndoRedo = value;
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(String prop)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(prop));
        }

        public void RegisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {

            if (LogicalCompiler.ValidatingApplication) return;
            // Removing first keeps a handler from being added twice when it is registered again.
            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null) return;

            foreach (System.Delegate sub in PropertyChanging.GetInvocationList())
            {
                // Handlers are matched by method only, not by target. Any subscriber whose method
                // equals the given handler's method is removed, even if it is bound to another
                // instance.
                if (sub.Method == handler.Method)
                {
                    PropertyChanging -= (System.ComponentModel.PropertyChangingEventHandler)sub;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;
            // With no subscribers there is nothing to remove, so the handler is added at once.
            // Otherwise matching handlers are removed first, as in RegisterOnPropertyChanging.
            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
            }
            else
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null) return;

            foreach (System.Delegate sub in PropertyChanged.GetInvocationList())
            {
                if (sub.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)sub;
                }
            }
        }

        public Object Clone()
        {
            // The copy is filled through the setters of a fresh instance that has no subscribers,
            // so no events fire. Subscribers and InUndoRedo are not copied. A null Tag becomes ""
            // in the clone because the getter returns "".
            return new TagsGridGESrtpItem()
            {
                Tag = Tag,
                TagName = TagName,
                DataFormatIndex = DataFormatIndex,
                SimulationTypeIndex = SimulationTypeIndex,
                Item = Item,
                OldTag = OldTag
            };
        }

        /// <summary>
        /// Reports true when the tag name, data format or simulation type in the tag's Comm URI
        /// differs from this row. Item and Tag are not compared.
        /// </summary>
        public bool hasChangeConfig(ITag tag)
        {
            IDriverGESrtpURI uri = new DriverGESrtpURI(tag.Comm.ValueString);

            // String.Equals here is ordinal and case-sensitive, so "Pump" and "pump" count as a
            // change.
            if (!uri.TagName.Equals(TagName)) return true;

            int idx = uri.DataFormatIndex;
            if (!idx.Equals(DataFormatIndex)) return true;

            idx = uri.SimulationTypeIndex;
            if (!idx.Equals(SimulationTypeIndex)) return true;

            return false;
        }

        /// <summary>
        /// Two rows are equal when their data format, simulation type and TagName match. Tag, Item
        /// and OldTag are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            TagsGridGESrtpItem it = obj as TagsGridGESrtpItem;

            if (it == null) return false;
            if (DataFormatIndex != it.DataFormatIndex) return false;
            if (SimulationTypeIndex != it.SimulationTypeIndex) return false;
            if (!TagName.Equals(it.TagName)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// Clears _tag and _tagName. The disposed flag is set only when disposing is true, so a
        /// call with false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                _tag = null;

                _tagName = null;

                disposed = true;
            }
        }
    }
}
