/*
 * Holds one editable row of MQTT driver settings for a tag. The row's item, topic, QoS and retain
 * values come from a comm URI string parsed by DriverMqttURI. Each property setter raises
 * PropertyChanging and then PropertyChanged, but while InUndoRedo is set it raises only
 * PropertyChanged. The first rename of the tag stores the previous name in OldTag. hasChangeConfig
 * checks the row against a tag's current comm string, Equals compares two rows, and Clone copies
 * one through its setters.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Editors.Controls.Driver
{
    /// @brief Clase para manejar cada elemento de configuración del driver MQTT
    public class TagsGridMqttItem : IDriverItem, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        #region MQTT Protocol Parameters
        public TagsGridMqttItem()
        { }
        
        /// <summary>
        /// The URI is parsed once and its values go straight into the backing fields, so
        /// construction raises no change events and leaves OldTag null.
        /// </summary>
        public TagsGridMqttItem(string commURI, string tagName)
        {
            var tmpCommURI = new DriverMqttURI(commURI);

            _item = tmpCommURI.Item;
            _tag = tagName;
            _topic = tmpCommURI.Topic;
            _qos = tmpCommURI.QoS;
            _retain = tmpCommURI.Retain;
        }

        #endregion
        #region Properties

        ///<summary>Property Name</summary>
        protected string _tag;
        public string Tag
        {
            get => _tag ?? "";
            set
            {
                if (value != null)
                {
                    if (value.StartsWith("@"))
                        value = value.Substring(1);
                }
                if (_tag == value)
                    return;
                if (!_inUndoRedo)
                {
                    SetChanging("Tag");
                    // OldTag is filled only while it is null or empty, so renames A to B to C
                    // leave OldTag as A. During undo/redo this capture is skipped along with
                    // PropertyChanging.
                    if (string.IsNullOrEmpty(OldTag))
                        OldTag = _tag;
                }
                _tag = value;
                SetChanged("Tag");
            }
        }

        ///<summary>Property Item</summary>
        protected string _item;
        public string Item
        {
            get => _item;
            set
            {
                if (_item == value)
                    return;
                if (!_inUndoRedo)
                    SetChanging("Item");
                _item = value;
                SetChanged("Item");
            }
        }

        private string _oldTag;
        /// <summary>
        /// This is a plain field accessor that raises no events and does no checks; Clone and
        /// Dispose both write to it.
        /// </summary>
        public string OldTag
        {
            get => _oldTag;
            set
            {
                _oldTag = value;
            }
        }

        /// <summary>Property Topic</summary>
        protected string _topic;
        /// <summary>
        /// The getter returns "" for a null topic, so Equals and hasChangeConfig never call Equals
        /// on null here.
        /// </summary>
        public string Topic
        {
            get => _topic ?? "";
            set
            {
                if (_topic == value)
                    return;
                if (!_inUndoRedo)
                    SetChanging("Topic");
                _topic = value;
                SetChanged("Topic");
            }
        }

        /// <summary>
        /// Gets or sets the QoS
        /// </summary>
        protected byte _qos;
        public byte QoS
        {
            get => _qos;
            set
            {
                if (_qos == value)
                    return;
                if (!_inUndoRedo)
                    SetChanging("QoS");
                _qos = value;
                SetChanged("QoS");
            }
        }

        /// <summary>
        /// Gets or sets the Retain
        /// </summary>
        protected bool _retain;
        public bool Retain
        {
            get => _retain;
            set
            {
                if (_retain == value)
                    return;
                if (!_inUndoRedo)
                    SetChanging("Retain");
                _retain = value;
                SetChanged("Retain");
            }
        }

        /// <summary>
        /// Gets or sets the Undo / Redo state.
        /// </summary>
        protected bool _inUndoRedo;
        /// <summary>
        /// While this is true, every setter skips PropertyChanging, and Tag also skips the OldTag
        /// capture, but PropertyChanged is still raised.
        /// </summary>
        public bool InUndoRedo
        {
            get => _inUndoRedo;
            set => _inUndoRedo = value;
        }
        #endregion
        #region Change of Values
        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string prop)
        {
            if (PropertyChanging == null)
                return;
            PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }
        ///<summary>Registers a PropertyChanging handler.</summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Registration does nothing while the application is being validated, so no handler is
            // attached in that mode.
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChanging != null)
            {
                // Any handler with the same method is removed before the add, so registering the
                // same handler twice still leaves a single subscription.
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
            else
            {
                PropertyChanging += handler;
            }
        }
        ///<summary>Unregisters a PropertyChanging handler.</summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;
            // Removal iterates a snapshot of the invocation list, so unsubscribing inside the loop
            // does not disturb the walk. Matching is by Method only, so handlers sharing that
            // method on other target objects are removed too.
            Delegate[] invocationList = PropertyChanging.GetInvocationList();
            int index = 0;
            while (true)
            {
                if (index < invocationList.Length)
                {
                    Delegate d = invocationList[index];
                    if (d.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                    ++index;
                }
                else
                    break;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string prop)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        ///<summary>Registers a PropertyChanged handler.</summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            // PropertyChanged registration follows the same rules: it is skipped during
            // validation, and an existing handler with the same method is removed first so it is
            // never added twice.
            if (PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
            else
            {
                PropertyChanged += handler;
            }
        }
        ///<summary>Unregisters a PropertyChanged handler.</summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            // This works like the PropertyChanging removal: it walks a snapshot and matches on
            // Method regardless of the target.
            Delegate[] invocationList = PropertyChanged.GetInvocationList();
            int index = 0;
            while (true)
            {
                if (index < invocationList.Length)
                {
                    Delegate d = invocationList[index];
                    if (d.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                    }
                    ++index;
                }
                else
                    break;
            }
        }
        #endregion
        #region Clone Default
        public object Clone()
        {
            // The copy goes through the public setters on a new instance that has no handlers, so
            // no events fire. The Tag setter briefly sets OldTag to null, but the OldTag
            // assignment comes last in the initializer and overwrites it with the source value.
            return new TagsGridMqttItem()
            {
                Tag = Tag,
                Topic = Topic,
                QoS = QoS,
                Retain = Retain,
                Item = Item,
                OldTag = OldTag
            };
        }
        #endregion
        /// <summary>
        /// The tag's current comm string is parsed again, and the method returns true as soon as
        /// the topic, the QoS or the retain flag differs from this row. Item and Tag are not
        /// compared. For example, the same topic and QoS with retain false against true returns
        /// true.
        /// </summary>
        public bool hasChangeConfig(ITag tag)
        {
            DriverMqttURI DriverURI = new DriverMqttURI(tag.Comm.ValueString);
            byte qos = DriverURI.QoS;
            if (!Topic.Equals(DriverURI.Topic))
                return true;
            if (!qos.Equals(QoS))
                return true;
            bool retain = DriverURI.Retain;
            if (retain.Equals(Retain))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Rows match when Tag, Topic, QoS and Retain are equal; Item and OldTag are ignored. Tag
        /// and Topic are read through their getters, so a null value and "" count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            TagsGridMqttItem tagsGridMqttItem = obj as TagsGridMqttItem;
            if (tagsGridMqttItem == null)
                return false;
            if (!Tag.Equals(tagsGridMqttItem.Tag))
                return false;
            if (!Topic.Equals(tagsGridMqttItem.Topic))
                return false;
            byte qoS1 = QoS;
            byte qoS2 = tagsGridMqttItem.QoS;
            if (!qoS1.Equals(qoS2))
                return false;
            bool retain = Retain;
            return retain.Equals(tagsGridMqttItem.Retain);
        }

        public override int GetHashCode()
        {
            // The hash comes from the base object implementation and not from the fields that
            // Equals compares.
            return base.GetHashCode();
        }
        #region IDisposable Members

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. With disposing true, the string
        /// fields are cleared, and OldTag is cleared through its setter. Event subscriptions are
        /// left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                _tag = null;
                OldTag = null;
                _topic = null;
                _item = null;
            }
            _disposed = true;
        }
        #endregion
    }
}
