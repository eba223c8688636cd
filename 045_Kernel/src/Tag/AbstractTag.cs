using ConfigSuite;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using Kernel.Engine;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Kernel.Properties;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace Kernel.Tag
{
    [DataContract (Name = "Tag", Namespace = "Kernel.Tag")]
    [ProtoInclude(1006, typeof(TagString))]
    [ProtoInclude(1005, typeof(TagNumeric))]
    [ProtoInclude(1004, typeof(TagDateTime))]
    [ProtoInclude(1003, typeof(TagBool))]
    public abstract class AbstractTag :
      AbstractTypeString,
        ITag,
        ITagComm
    {
        #region Constructors

        /// <summary>
        /// Creates a tag with the given name.
        /// </summary>
        /// <param name="name">Tag name</param>
        public AbstractTag(string name) : this(true)
        {
            // Inizializzazione dei campi
            this._nameProperty.ValueString = name;
        }
        public AbstractTag(bool bInit)
        {
            // _propertyKeys and _properties are parallel lists. The key at position i belongs to
            // the property at position i. Every add and remove must update both lists together.
            _propertyKeys = new List<byte>();
            _properties = new List<ITagProperty>();
            
            // Passing false leaves the property table empty. Callers that do this must call Init
            // themselves, or deserialization will.
            if (!bInit) return;
            Init(false);
        }

        #endregion

        #region Public Section

        #region Name

        /// <summary>
        /// Tag internal name
        /// </summary>
        public string NameInternal => _name;

        #endregion //Name

        #region Parent

        /// <summary>
        /// Gets the tag parent manager which contains the tag.
        /// </summary>
        public TagManager Parent => _parent;

        #endregion

        #region IsAlarmEnabled

        /// <summary>
        /// Gets or sets a value indicating if alarm managemen is enabled.
        /// </summary>
        public virtual bool IsAlarmEnabled
        {
            get => _isAlarmEnabled;
            set => _isAlarmEnabled = value;
        }

        #endregion //IsAlarmEnabled

        #region IsViewerTag

        public bool IsViewerTag
        {
            get => _isViewerTag;
            set => _isViewerTag = value;
        }

        #endregion


        /// <summary>
        /// Virtual method that implements the serialization behavior of the object
        /// </summary>
        /// <param name="context">Context of serialization</param>
        protected override void Serializing(StreamingContext context)
        {
            base.Serializing(context);
        }

      

        /// <summary>
        /// Virtual method that implements the de-serialization behavior of the object
        /// </summary>
        /// <param name="context">Context of serialization</param>
        protected override void Deserialized(StreamingContext context)
        {
            base.Deserialized(context);
            // If a stream carries no cached URI, it is rebuilt from the Comm property. An empty
            // URI is used when Comm is also missing.
            if (_commUri == null)
            {
                _commUri = new CommURI("");
                if (_comm != null)
                {
                    _commUri.Uri = _comm.ValueString;
                }
            }
            // The key and property lists are not data members, so they are always rebuilt after
            // deserialization. Init(false) then re-adds the serialized TagProperty fields under
            // their fixed keys.
            _propertyKeys = new List<byte>();
            _properties = new List<ITagProperty>();
            Init(false);
        }
        /// <summary>
        /// The init.
        /// </summary>
        /// <param name="forceInit">The forceInit<see cref="bool"/>.</param>
        protected void Init(bool forceInit = false)
        {
            // Init runs only once unless forceInit is set. A non-null _value means the table has
            // already been built. The Deserialized path clears the key lists, but the DataMember
            // fields survive, so they are re-registered here.
            if (!forceInit && _value != null) return;

            // Init builds the property table in a fixed order: keys 0 to 8, plus 116 after 5. A
            // property that already exists is reused only if its type matches the slot type.
            // Otherwise a fresh TagProperty replaces it. The lookup goes through IndexOf because
            // AddProperty returns the key, not the list position.
            this._value = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(0, this._value, this.Type))]);
            this._value.RegisterOnChanging(UpdateQuality);
            this._nameProperty = new TagNameProperty(this);
            AddProperty(1, this._nameProperty);
            this._description = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(2, this._description, EnumTagType.String))]);
            this._timestamp = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(3, this._timestamp, EnumTagType.DateTime))]);
            this._timestamp.ValueDateTime = System.DateTime.Now;
            this._quality = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(4, this._quality, EnumTagType.Integer))]);
            // A new tag starts with quality 192. UpdateQualityTimestamp also restores this value
            // whenever Value is written at runtime.
            this._quality.ValueInt = (int)EnumQuality.Good;
            this._retentiveValue = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(5, this._retentiveValue, EnumTagType.Boolean))]);
            // Key 116 sits outside the 0..8 range. GetPropertyIndex and GetPropertyName use the
            // same number, so all three places must change together.
            this._valueOnBadQuality = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(116, this._valueOnBadQuality, EnumTagType.Boolean))]);
            this._comm = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(6, this._comm, EnumTagType.String))]);
            this._initialValue = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(7, this._initialValue, this.Type))]);
            // This has to run after key 7 is added. It copies the initial value into Value, so a
            // new or deserialized tag starts at its configured initial value.
            this.Value.Value = this.InitialValue.Value;
            this._opcAccess = (TagProperty)(_properties[_propertyKeys.IndexOf((byte)AddProperty(8, this._opcAccess, EnumTagType.Integer))]);
        }

        /// <summary>
        /// The RemoveProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        protected void RemoveProperty(byte propertyKey)
        {
            if (!_propertyKeys.Contains(propertyKey)) return;
            _properties.RemoveAt(_propertyKeys.IndexOf(propertyKey));
            _propertyKeys.Remove(propertyKey);
        }

        /// <summary>
        /// The RemoveProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        /// <param name="prop">The prop<see cref="TagProperty"/>.</param>
        protected void RemoveProperty(byte propertyKey, ITagProperty prop)
        {
            if (!_propertyKeys.Contains(propertyKey)) return;
            _properties.RemoveAt(_propertyKeys.IndexOf(propertyKey));
            _propertyKeys.Remove(propertyKey);
        }

        /// <summary>
        /// The AddProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        /// <param name="prop">The prop<see cref="ITagProperty"/>.</param>
        /// <param name="type">The type<see cref="EnumTagType"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        protected int AddProperty(byte propertyKey, ITagProperty prop, EnumTagType type)
        {
            if (prop != null)
            {
                if (prop.Type == type)
                {
                    prop.Tag = this;
                    return AddProperty(propertyKey, prop);
                }
                return AddProperty(propertyKey, type);
            }
            return AddProperty(propertyKey, type);
        }

        /// <summary>
        /// The AddProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        /// <param name="type">The type<see cref="EnumTagType"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        protected int AddProperty(byte propertyKey, EnumTagType type)
        {
            TagProperty prop;
            ITagProperty old;

            // A new TagProperty is always created, even when the key exists. Any previous property
            // under the key is disposed. So this overload never keeps the old value.
            prop = new TagProperty(this);
            if (!_propertyKeys.Contains(propertyKey))
            {
                _propertyKeys.Add(propertyKey);
                _properties.Add(prop);
            }
            else
            {
                old = _properties[_propertyKeys.IndexOf(propertyKey)];
                if (old != prop)
                {
                    _properties[_propertyKeys.IndexOf(propertyKey)] = prop;
                    if (old != null)
                        old.Dispose();
                }
            }

            prop.Init(type, propertyKey);
            return propertyKey;
        }

        /// <summary>
        /// Puts an alarm's current property object back into the tag's slot propertyKey.
        /// </summary>
        protected void UpdateProperty(ITagProperty prop, int propertyKey)
        {
            AddProperty((byte)propertyKey, prop);
        }

        /// <summary>
        /// The AddProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        /// <param name="prop">The prop<see cref="ITagProperty"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        protected int AddProperty(byte propertyKey, ITagProperty prop)
        {
            // A null prop removes the key. The old property is disposed and both parallel lists
            // are shrunk. The return value is -1 whether or not the key existed.
            if (prop == null)
            {
                if (!_propertyKeys.Contains(propertyKey))
                    return -1;

                if (_properties[_propertyKeys.IndexOf(propertyKey)] != null)
                    _properties[_propertyKeys.IndexOf(propertyKey)].Dispose();
                _properties[_propertyKeys.IndexOf(propertyKey)] = null;
                _properties.RemoveAt(_propertyKeys.IndexOf(propertyKey));
                _propertyKeys.Remove(propertyKey);
                return -1;
            }

            // Exceptions during insert or replace are swallowed. The key is still returned, so
            // callers in Init will index the list with it.
            try
            {
                if (!_propertyKeys.Contains(propertyKey))
                {
                    _propertyKeys.Add(propertyKey);
                    _properties.Add(prop);
                    prop.Index = propertyKey;
                }
                else
                {
                    ITagProperty old = _properties[_propertyKeys.IndexOf(propertyKey)];
                    if (old != prop)
                    {
                        _properties[_propertyKeys.IndexOf(propertyKey)] = prop;
                        if (old != null)
                            old.Dispose();
                        prop.Index = propertyKey;
                    }
                }
            }
            catch
            {

            }

            return propertyKey;
        }

        /// <summary>
        /// The UpdateProperty.
        /// </summary>
        /// <param name="prop">The prop<see cref="ITagProperty"/>.</param>
        /// <param name="propertyKey">The propertyKey<see cref="byte"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        protected int UpdateProperty(ITagProperty prop, byte propertyKey)
        {
            // Unlike AddProperty, this overload never adds a new key. It returns -1 when the key
            // is absent. It only replaces or removes an existing slot, and it disposes the old
            // property.
            if (prop == null)
            {
                if (!_propertyKeys.Contains(propertyKey))
                    return -1;

                if (_properties[_propertyKeys.IndexOf(propertyKey)] != null)
                {
                    _properties[_propertyKeys.IndexOf(propertyKey)].Dispose();
                    _properties[_propertyKeys.IndexOf(propertyKey)] = null;
                }

                _properties.RemoveAt(_propertyKeys.IndexOf(propertyKey));
                _propertyKeys.Remove(propertyKey);
                return -1;
            }

            if (!_propertyKeys.Contains(propertyKey))
                return -1;

            if (_properties[_propertyKeys.IndexOf(propertyKey)] != null)
            {
                _properties[_propertyKeys.IndexOf(propertyKey)].Dispose();
                _properties[_propertyKeys.IndexOf(propertyKey)] = null;
            }

            _properties[_propertyKeys.IndexOf(propertyKey)] = prop;

            return propertyKey;
        }

        /// <summary>
        /// Propery count
        /// </summary>
        protected int PropCount => _properties.Count;

        

        /// <summary>
        /// Gets the property associated with the tag name.
        /// </summary>
        public ITagProperty Name => _nameProperty;

        /// <summary>
        /// Gets the property associated with the tag description.
        /// </summary>
        public ITagProperty Description => _description;

        /// <summary>
        /// Gets the property associated with the tag value.
        /// </summary>
        public ITagProperty Value => _value;

        /// <summary>
        /// Gets the property associated with the tag timestamp.
        /// </summary>
        public ITagProperty Timestamp => _timestamp;

        /// <summary>
        /// Gets the property associated with the tag quality.
        /// </summary>
        public ITagProperty Quality => _quality;

        /// <summary>
        /// Gets the property associated with the tag retentive value.
        /// </summary>
        public ITagProperty RetentiveValue => _retentiveValue;

        /// <summary>
        /// Gets the property associated with the tag value on bad quality.
        /// </summary>
        public ITagProperty ValueOnBadQuality => _valueOnBadQuality;

        /// <summary>
        /// Gets the property associated with the tag communication.
        /// </summary>
        public ITagProperty Comm => _comm;

        /// <summary>
        /// Gets the property associated with the tag initial value.
        /// </summary>
        public ITagProperty InitialValue => _initialValue;

        /// <summary>
        /// Gets the property associated with the tag OPC access.
        /// </summary>
        public ITagProperty OPCAccess => _opcAccess;

        /// <summary>
        /// Gets an object designed to contain the communication uri.
        /// </summary>
        public ICommURI CommUri
        {
            get
            {
                // On first access, the cached URI is built from Comm. In the runtime, it is
                // resynchronised whenever the Comm string differs. Outside the runtime, it is
                // resynchronised only once the Comm string has changed since it was last read, so
                // edits made on the cached URI itself are kept until Comm is written.
                if (_commUri == null)
                {
                    _commUri = new CommURI(_comm.ValueString);
                    _commUriSource = _comm.ValueString;
                    return _commUri;
                }

                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && (_comm == null || _commUriSource == _comm.ValueString))
                    return _commUri;

                if (_comm != null && _commUri.Uri != _comm.ValueString)
                    _commUri.Uri = _comm.ValueString;
                _commUriSource = _comm?.ValueString;

                return _commUri;
            }
        }
        /// <summary>
        /// The GetProperty.
        /// </summary>
        /// <param name="propertyKey">The propertyKey<see cref="int"/>.</param>
        /// <returns>The <see cref="ITagProperty"/>.</returns>
        public ITagProperty GetProperty(int propertyKey)
        {
            if (propertyKey < 0)
            {
                return null;
            }
            else
            {
                // The key is narrowed to byte, so values above 255 wrap around. For example, 256
                // looks up key 0 and returns Value.
                if (_propertyKeys.Contains((byte)propertyKey))
                {
                    return _properties[_propertyKeys.IndexOf((byte)propertyKey)];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The GetPropertyIndex.
        /// </summary>
        /// <param name="prop">The prop<see cref="string"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public virtual int GetPropertyIndex(string prop)
        {
            int index = -1;
            string s = prop.ToUpper();
            // The names are dispatched by length first, then by the first letter, to avoid
            // needless string compares. The match is case-insensitive because of ToUpper. Any
            // unknown name returns -1.
            switch (s.Length)
            {
                case 4:
                    switch (s[0])
                    {
                        case 'C':
                            if (s == "COMM")
                                index = 6; //Comm
                            break;
                        case 'N':
                            if (s == "NAME")
                                index = 1; //Name
                            break;
                    }
                    break;
                case 5:
                    if (s == "VALUE") index = 0; //Value
                    break;
                case 7:
                    if (s == "QUALITY") index = 4; //Quality
                    break;
                case 9:
                    switch (s[0])
                    {
                        case 'O':
                            if (s == "OPCACCESS") index = 8; //OPCAccess
                            break;
                        case 'T':
                            if (s == "TIMESTAMP") index = 3; //Timestamp
                            break;
                    }
                    break;
                case 11:
                    if (s == "DESCRIPTION") index = 2; //Description
                    break;
                case 12:
                    if (s == "INITIALVALUE") index = 7; //InitialValue
                    break;
                case 14:
                    if (s == "RETENTIVEVALUE") index = 5; //RetentiveValue
                    break;
                case 17:
                    if (s == "VALUEONBADQUALITY") index = 116; //ValueOnBadQuality
                    break;
            }
            return index;
        }

        /// <summary>
        /// The GetPropertyName.
        /// </summary>
        /// <param name="index">The index<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public virtual string GetPropertyName(int index)
        {
            string s = String.Empty;

            switch (index)
            {
                case 0: s = "VALUE"; break;
                case 1: s = "NAME"; break;
                case 2: s = "DESCRIPTION"; break;
                case 3: s = "TIMESTAMP"; break;
                case 4: s = "QUALITY"; break;
                case 5: s = "RETENTIVEVALUE"; break;
                case 6: s = "COMM"; break;
                case 7: s = "INITIALVALUE"; break;
                case 8: s = "OPCACCESS"; break;
                case 116: s = "VALUEONBADQUALITY"; break;
                // An unknown index gives an empty string rather than null.
                default: s = ""; break;
            }

            return s;
        }

        /// <summary>
        /// UPdate the tag properties Quality and Timestamp.
        /// </summary>
        /// <param name="propIndex">The propIndex<see cref="int"/>.</param>
        public void UpdateQualityTimestamp(int propIndex)
        {
            // This does nothing before the property table exists or outside the runtime.
            if (_propertyKeys == null || _propertyKeys.Count == 0)
                return;

            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                return;

            // A write to Value (key 0) forces quality back to 192 and stamps the time. A write to
            // Quality (key 4) only stamps the time. Any other key is ignored.
            if (propIndex == 0)
            {
                if (Quality.ValueInt != (int)EnumQuality.Good)
                    Quality.ValueInt = (int)EnumQuality.Good;

                UpdateTimestamp();
                return;
            }

            if (propIndex != 4)
                return;

            UpdateTimestamp();
        }

        /// <summary>
        /// The UpdateTimestamp.
        /// </summary>
        public void UpdateTimestamp()
        {
            Timestamp.Value = DateTime.Now;
        }

        /// <summary>
        /// The OnChanging.
        /// </summary>
        /// <param name="sender">The sender<see cref="ITagProperty"/>.</param>
        /// <param name="index">The index<see cref="int"/>.</param>
        /// <param name="newValue">The newValue<see cref="object"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        protected bool UpdateQuality(ITagProperty sender, int index, object newValue)
        {
            return true;
        }

        /// <summary>
        /// Gets the num of all parameters.
        /// </summary>
        protected virtual byte NumParams => 9;

        /// <summary>
        /// Gets the tag params using the CSV parametetes format.
        /// </summary>
        /// <param name="sl">The sl<see cref="StringLine"/>.</param>
        protected virtual void GetParams(StringLine sl)
        {
            // The field order is the CSV contract: index 0 is the type and 1..8 follow the header.
            // SetParams reads the fields back by these positions.
            sl.Add(this.StringType);//0
            sl.Add(Description.ValueString);//1
            sl.Add(RetentiveValue.ValueString);//2
            // Reading CommUri refreshes the cache from Comm once Comm has changed, so the exported
            // server, group and item come from the current Comm string.
            ICommURI c = CommUri;
            sl.Add(c.Server ?? "");//3
            sl.Add(c.Group?? "");//4
            sl.Add(c.Item?? "");//5
            sl.Add(InitialValue.ValueString);//6
            sl.Add(OPCAccess.ValueString);//7
            sl.Add(ValueOnBadQuality.ValueString);//8

        }

        /// <summary>
        /// Gets the param header.
        /// </summary>
        /// <param name="sl">The sl<see cref="StringLine"/>.</param>
        protected virtual void GetHeader(StringLine sl)
        {
            sl.Add("Type");
            sl.Add("Description");//1
            sl.Add("Retentive Value");//2
            sl.Add("Server");//3
            sl.Add("Group");//4
            sl.Add("Item");//5
            sl.Add("Initial Value");//6
            sl.Add("OPC Access");//7
            sl.Add("Value On Bad Quality");//8

        }
        
        /// <summary>
        /// Sets the tag params using the CSV parameters format.
        /// Read the parameters with the same order as in GetParams.
        /// </summary>
        /// <param name="sl">The sl<see cref="StringLine"/>.</param>
        protected virtual void SetParams(StringLine sl)
        {
            
            string tagType = sl.GetElement(0);
            // A row whose type does not match this tag's type, ignoring case, is logged and
            // skipped. No field is changed.
            if (this.IsTypeCompatible(tagType) == false)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, StringTable.SetParams_ErrorMsg);
                return;
            }

            Description.ValueString = sl.GetElement(1);
            RetentiveValue.ValueString = sl.GetElement(2);
            ICommURI cu = new CommURI("");
            // Two row layouts are accepted. If field 3 names a ServerType, the comm fields are
            // 3..5 and the rest follow up to 8. Otherwise, if field 7 names a ServerType, the comm
            // fields are 7..9 and the rest follow up to 12. If neither matches, only Description
            // and RetentiveValue are set.
            string[] sv = sl.GetElement(3).Split('\t');
            if (sv.Length > 0 && System.Enum.IsDefined(typeof(ServerType), sv[0]))
            {
                cu.Server = sl.GetElement(3);
                cu.Group = sl.GetElement(4);
                cu.Item = sl.GetElement(5);
                Comm.ValueString = cu.Uri;
                InitialValue.ValueString = sl.GetElement(6);
                OPCAccess.ValueString = sl.GetElement(7);
                ValueOnBadQuality.ValueString = sl.GetElement(8);
            }
            else if (System.Enum.IsDefined(typeof(ServerType), sl.GetElement(7)))
            {
                cu.Server = sl.GetElement(7);
                cu.Group = sl.GetElement(8);
                cu.Item = sl.GetElement(9);
                Comm.ValueString = cu.Uri;
                InitialValue.ValueString = sl.GetElement(10);
                OPCAccess.ValueString = sl.GetElement(11);
                ValueOnBadQuality.ValueString = sl.GetElement(12);
            }

            // The temporary CommURI is used only to compose the Uri string. It is disposed here on
            // every path.
            cu.Dispose();
        }
        protected virtual bool IsTypeCompatible(string s)
        {
            return String.Compare(StringType, s, true) == 0;
        }
        /// <summary>
        /// Gets or Sets the tag params using a separated value format.
        /// </summary>
        public virtual string CSVParams
        {
            get
            {
                // The 0x13 control character is the field separator for both export and import, so
                // values may contain tabs or commas.
                StringLine sl = new StringLine('\u0013');
                this.GetParams(sl);
                return sl.ToString();
            }
            set
            {
                StringLine sl = new StringLine(value, '\u0013');
                this.SetParams(sl);
            }
        }


        #region Properties


        #region CSVHEADER
        public virtual string CSVHeader
        {
            get
            {
                StringLine sl = new StringLine('\u0013');
                GetHeader(sl);
                return sl.ToString();
            }
        }

        #endregion
        #endregion

        #endregion //Public Section

        #region Internal Section

        #region Properties

        /// <summary>
        /// Tag type.
        /// </summary>
        public abstract EnumTagType Type { get; }

        /// <summary>
        /// Gets or Sets a value indicating if the tag properties are initialized.
        /// </summary>
        public bool IsPropertiesInitialized
        {
            get => _isPropertiesInitialized;

            set
            {
                if (_isPropertiesInitialized == value)
                    return;
                _isPropertiesInitialized = value;
            }
        }
        #endregion

        protected abstract void CheckValueAlarm();

        #region Methods



        /// <summary>
        /// Clones an object.
        /// </summary>
        /// <returns>The <see cref="Object"/>.</returns>
        public override object Clone()
        {
            // base.Clone gives a copy that still points at this tag's property objects. Each
            // property is therefore re-cloned with the new tag as its owner. Value, timestamp and
            // quality also have their current values copied over.
            var tag = base.Clone() as AbstractTag;

            // The clone takes the same parent and atomic name as the source tag.
            tag.SetName(_parent, AtomicName);

            tag._description = _description.Clone(tag) as TagProperty;

            tag._retentiveValue = _retentiveValue.Clone(tag) as TagProperty;

            tag._comm = _comm.Clone(tag) as TagProperty;

            tag._initialValue = _initialValue.Clone(tag) as TagProperty;

            tag._opcAccess = _opcAccess.Clone(tag) as TagProperty;

            tag._isViewerTag = this._isViewerTag;

            tag._nameProperty = this._nameProperty.Clone(tag) as TagNameProperty;

            tag._value = this._value.Clone(tag) as TagProperty;

            tag._value.Value = this._value.Value;

            tag._timestamp = _timestamp.Clone(tag) as TagProperty;

            tag._timestamp.Value = this._timestamp.Value;

            tag._quality = this._quality.Clone(tag) as TagProperty;

            tag._quality.Value = this._quality.Value;

            // The clone's _propertyKeys/_properties lists are not rebuilt here.
            tag._valueOnBadQuality = this._valueOnBadQuality.Clone(tag) as TagProperty;

            return tag;
        }

        /// <summary>
        /// This moves event subscriptions from this tag's properties onto the given tag's
        /// properties. It then pulls timestamp, value and quality from the given tag. Timestamp is
        /// copied before value.
        /// </summary>
        internal virtual void CopyPropertyEvents(AbstractTag tag)
        {
            this._retentiveValue.CopyEvents(tag._retentiveValue);

            this._description.CopyEvents(tag._description);

            this._value.CopyEvents(tag._value);

            this._quality.CopyEvents(tag._quality);

            this._comm.CopyEvents(tag._comm);

            this._initialValue.CopyEvents(tag._initialValue);

            this._valueOnBadQuality.CopyEvents(tag._valueOnBadQuality);

            this._opcAccess.CopyEvents(tag._opcAccess);

            this._nameProperty.CopyEvents(tag._nameProperty);

            this._timestamp.CopyEvents(tag._timestamp);
            this._timestamp.Value = tag._timestamp.Value;
            this._value.Value = tag._value.Value;
            this._quality.Value = tag._quality.Value;
        }

        /// <summary>
        /// The GetEditorReference.
        /// </summary>
        /// <returns>The <see cref="EditorReference"/>.</returns>
        public virtual EditorReference GetEditorReference()
        {
            return GetParent() == null ? new TagEditorReference("", AtomicName, false) : new TagEditorReference(GetParent().Name, AtomicName, false);
        }

        /// <summary>
        /// The CheckAlarm.
        /// </summary>
        public virtual void CheckAlarm(ITagProperty prop)
        {
            // Alarms are evaluated only for changes to the Value property. Changes to any other
            // property are ignored.
            if (prop != _value)
            {
                return;
            }
            CheckValueAlarm();
        }

        /// <summary>
        /// The CheckRetentive.
        /// </summary>
        public void CheckRetentive(ITagProperty prop)
        {
            // The code walks up to the root TagManager and flags it once when a value property
            // changes. Once the root flag is set, later calls return early.
            if (Parent == null)
                return;
            var p = Parent;

            while (p.Parent != null)
            {
                p = p.Parent;
            }
            if (p.RetentiveValueChanged)
                return;

            if (IsValueProperty(prop))
                p.RetentiveValueChanged = true;
        }

        private bool IsValueProperty(ITagProperty prop)
        {
            return prop == _value;
        }

        /// <summary>
        /// The IsPropParam.
        /// </summary>
        /// <param name="prop">The prop<see cref="ITagProperty"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        protected virtual bool IsPropParam(ITagProperty prop)
        {
            return false;
        }

        /// <see cref="AbstractTag"/>
        public override void feedRetentiveLists(List<ITagProperty> listValue, List<ITagProperty> listParam)
        {
            // Only Value is collected, and only for retentive tags that are not viewer tags.
            // listParam is never filled at this level.
            if (RetentiveValue.ValueBool && !IsViewerTag)
                listValue.Add(this.Value);
        }

        /// <summary>
        /// SetValue with Engine.
        /// </summary>
        /// <param name="newValue">The newValue<see cref="object"/>.</param>
        /// <param name="engineInfo">The engineInfo<see cref="EngineInfo"/>.</param>
        public void SetValueWithEngineInfo(object newValue, EngineInfo engineInfo)
        {
            // EngineInfo is attached only for the duration of the write, then cleared. A
            // communication engine writes through ValueComm, and every other writer goes through
            // Value. A null engine counts as non-communication.
            Value.EngineInfo = engineInfo;
            if (IsCommEngine(engineInfo))
            {
                Value.ValueComm = newValue;
                Value.EngineInfo = null;
            }
            else
            {
                Value.Value = newValue;
                Value.EngineInfo = null;
            }
        }

        private bool IsCommEngine(EngineInfo c)
        {
            if (c != null)
            if (c.Engine != null)
                return c.Engine.IsCommEngine();
            return false;
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/>.</param>
        public override void Dispose(bool disposing)
        {
            // Dispose runs only once. Named fields are disposed first, then every entry still in
            // the property list. The list holds the same objects, so the named fields are disposed
            // again through the list unless they were nulled first.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_description != null)
                {
                    _description.Dispose();
                    _description = null;
                }

                if (_retentiveValue != null)
                {
                    _retentiveValue.Dispose();
                    _retentiveValue = null;
                }

                if (_valueOnBadQuality != null)
                {
                    _valueOnBadQuality.Dispose();
                    _valueOnBadQuality = null;
                }

                if (_comm != null)
                {
                    _comm.Dispose();
                    _comm = null;
                }

                if (_initialValue != null)
                {
                    _initialValue.Dispose();
                    _initialValue = null;
                }

                if (_opcAccess != null)
                {
                    _opcAccess.Dispose();
                    _opcAccess = null;
                }

                if (_nameProperty != null)
                {
                    _nameProperty.Dispose();
                    _nameProperty = null;
                }

                if (_value != null)
                {
                    _value.Dispose();
                    _value = null;
                }

                if (_timestamp != null)
                {
                    _timestamp.Dispose();
                    _timestamp = null;
                }

                if (_quality != null)
                {
                    _quality.Dispose();
                    _quality = null;
                }

                if (_properties != null)
                {
                    // Null slots are skipped because UpdateProperty and AddProperty can briefly
                    // leave a slot null.
                    for (int i = 0; i < _properties.Count; i += 1)
                    {
                        ITagProperty p = _properties[i];
                        if (p != null)
                        {
                            p.Dispose();
                        }
                    }

                    _properties.Clear();
                    _properties = null;
                }

                if (_propertyKeys != null)
                {
                    _propertyKeys.Clear();
                    _propertyKeys = null;
                }
            }

            base.Dispose(disposing);

            _disposed = true;
        }

        #endregion //Methods

        #region Variables

        /// <summary>
        /// Flag for the properties initialization.
        /// </summary>
        private bool _isPropertiesInitialized;


        /// <summary>
        /// Dispose flag.
        /// </summary>
        protected bool _disposed;

        #endregion

        private List<byte> _propertyKeys;
        private List<ITagProperty> _properties;
        
        /// <summary>
        /// The DataMember Order values set the serialized layout. Value, timestamp, quality and the
        /// name property are not serialized here, so Init recreates them after deserialization.
        /// </summary>
        [DataMember(Name = "Description", Order = 2)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _description;
        [DataMember (Name = "RetentiveValue", Order = 3)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _retentiveValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "CommURI", Order = 8)]
        private TagProperty _comm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "InitialValue", Order = 9)]
        private TagProperty _initialValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "OpcAccess", Order = 10)]
        private TagProperty _opcAccess;
        [DataMember(Name = "IsAlarmEnabled", Order = 31)]
        private bool _isAlarmEnabled;
        [DataMember(Name = "IsViewerTag", Order = 32)]
        private bool _isViewerTag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagNameProperty _nameProperty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _timestamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _quality;
        [DataMember(Name = "ValueOnBadQuality", Order = 33)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagProperty _valueOnBadQuality;
        /// <summary>
        /// Contains the pieces of the cached CommURI.
        /// </summary>
        private CommURI _commUri;
        /// <summary>
        /// The Comm string the cached CommURI was last synchronised with.
        /// </summary>
        private string _commUriSource;
        #endregion //Internal Section
    }
}
