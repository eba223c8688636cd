/*
 * Keeps the shared state of one alarm attached to a tag: its priority, message, group,
 * acknowledgement flag, current and previous state, and start, return and acknowledgement times,
 * each held as a TagProperty bound to the tag. initProperties or updateAlarm must create these
 * properties first. After that, a subclass's Check works out whether its condition holds and
 * passes the result to setAlarm. setAlarm moves the state and stamps the times through
 * SetAlarmPropsActive and SetAlarmPropsReturned. A change to the Ack property reaches doAck
 * through AckChanged. Clone, the parameter-line helpers and Dispose copy, save and release the
 * same set of properties.
 */
using System;
using Kernel.Tag;
using System.Runtime.Serialization;
using Kernel.Helpers;
using ProtoBuf;
using static System.Net.Mime.MediaTypeNames;
using ConfigSuite.Internationalization;
using System.Linq;

namespace Kernel.Alarm
{
    /// <summary>
    /// Only the three DataMember fields below take part in data-contract serialization; the
    /// ProtoInclude tags tie each listed subclass to a fixed protobuf field number.
    /// </summary>
    [DataContract(Namespace = "Kernel.Alarm")]
    [ProtoIncludeAttribute(1009, typeof(BooleanAlarm))]
    [ProtoIncludeAttribute(1010, typeof(LimitAlarm))]
    [ProtoIncludeAttribute(1015, typeof(DeviationAlarm))]
    [ProtoIncludeAttribute(1016, typeof(FreezeAlarm))]
    [ProtoIncludeAttribute(1017, typeof(WatchDogAlarm))]
    public abstract class AbstractAlarm : IAlarm
    {
        [DataMember(Name = "Priority", Order = 1)] protected TagProperty _priority;
        [DataMember(Name = "Message", Order = 2)] protected TagProperty _msg;
        [DataMember(Name = "Group", Order = 3)] protected TagProperty _group;
        /// <summary>
        /// Stored here and exposed through AlarmType; Clone does not copy it.
        /// </summary>
        protected AlarmFields m_alarmType;
        protected TagProperty _ack;
        protected TagProperty _alarmState;
        protected TagProperty _lastAlarmState;
        protected TagProperty _startTime;
        protected TagProperty _returnTime;
        protected TagProperty _ackTime;

        //Para no tener que leer cada vez la TS, almacenamos estos campos
        protected string m_sTagName;
        /// <summary>
        /// Text of the tag's value at the last state change or acknowledgement, set by
        /// initProperties, AckChanged and the SetAlarmProps methods.
        /// </summary>
        protected string m_sTagValue;
        protected string m_sTagDescription;

        /// <summary>
        /// Stored without checks, but the Commentary getter returns it only while the alarm is in
        /// an acknowledged state.
        /// </summary>
        protected string m_sCommentary;

        public abstract string Type { get; }
        public abstract void Check();

        public ITagProperty Priority => _priority;
        public ITagProperty Message => _msg;
        public ITagProperty Group => _group;
        /// <summary>
        /// Reads and writes the group text directly; with no group property, reads give an empty
        /// string and writes are ignored.
        /// </summary>
        public string GroupString
        {
            get
            {
                if (_group == null)
                    return string.Empty;
                else
                    return _group.ValueString;
            }
            set
            {
                if (_group == null)
                    return;
                else
                    _group.ValueString = value;
            }
        }
        public ITagProperty Ack => _ack;

        public AlarmFields AlarmType
        {
            get { return m_alarmType; }
            set { m_alarmType = value; }
        }
        public ITagProperty AlarmState => _alarmState;
        public ITagProperty LastAlarmState => _lastAlarmState;
        public ITagProperty StartTime => _startTime;
        public ITagProperty ReturnTime => _returnTime;
        public ITagProperty AckTime => _ackTime;
        public string TagName => m_sTagName;
        public string TagDescription => m_sTagDescription;
        public string TagValue
        {
            get { return m_sTagValue; }
            set { m_sTagValue = value; }
        }

        public DateTime StartTimeDate
        {
            // Reading converts the stored time through TimeZoneHelper, but the setter stores the
            // given value as it is, so a value that is read and then written back may not
            // round-trip.
            get => _startTime != null ? TimeZoneHelper.GetDateFromTimeZone(_startTime.ValueDateTime) : DateTime.MinValue;
            set { if (_startTime != null) _startTime.ValueDateTime = value; }
        }

        public DateTime? ReturnTimeDate
        {
            get => _returnTime != null ? TimeZoneHelper.GetDateFromTimeZone(_returnTime.ValueDateTime) : null;
            // A null value is ignored, so this setter cannot clear the return time;
            // SetAlarmPropsActive resets it to DateTime.MinValue instead.
            set { if ((_returnTime != null) && (value != null)) _returnTime.ValueDateTime = (DateTime)value; }
        }
        public DateTime? AckTimeDate
        {
            get => _ackTime != null ? TimeZoneHelper.GetDateFromTimeZone(_ackTime.ValueDateTime) : null;
            set { if ((_ackTime != null) && (value != null)) _ackTime.ValueDateTime = (DateTime)value; }
        }
        public int PriorityInt
        {
            // Yields 0 when no priority property exists, the same value SetParams stores for a
            // priority that is not numeric.
            get { if (_priority == null) return 0; else return _priority.ValueInt; }
            set { if (_priority != null) _priority.ValueInt = value; }
        }

        public string MessageString
        {
            get
            {
                // Placeholders are expanded only when reading; the stored text keeps them. Text
                // with '@' is expanded by TagManager at once. In text with only '#', each '#'
                // becomes "@TagName." first; for example, "#State" on tag "Pump1" becomes
                // "@Pump1.State". That result is expanded only when the program runs as runtime.
                if (_msg != null)
                {
                    String sMessage = _msg.ValueString;

                    // Convertir la etiquta variable @MyTag por el valor de la TAG
                    if (sMessage.Contains('@'))
                    {
                        sMessage = TagManager.ChangeTagsNameToValue(sMessage);
                    }
                    else if (sMessage.Contains('#'))
                    {
                        // Si contiene #, lo convertimos a un formato entendible:
                        //    @TagName.MyEstadoAlarma
                        sMessage = sMessage.Replace('#'.ToString(), @$"@{TagName}.");

                        // Convertir la etiquta variable @MyTag por el valor de la TAG
                        if (sMessage.Contains('@'))
                        {
                            // After the replacement the text always contains '@', so this runtime
                            // check alone decides whether tag values are put in; outside the
                            // runtime the caller sees the "@Pump1.State" form.
                            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                            {
                                sMessage = TagManager.ChangeTagsNameToValue(sMessage);
                            }
                        }
                    }
                    return sMessage;
                }
                else
                    return string.Empty;
            }
            set { if (_msg != null) _msg.ValueString = value; }
        }
        public EnumAlarmState AlarmStateEnum
        {
            get
            {
                // The stored integer is cast straight to the enum, so a value with no matching
                // member passes through unchecked.
                if (_alarmState != null)
                    return (EnumAlarmState)_alarmState.ValueInt;
                else
                    return EnumAlarmState.None;
            }
            set
            {
                if (_alarmState != null)
                    _alarmState.ValueInt = (int)value;
                else
                    return;
            }
        }
        public EnumAlarmState LastAlarmStateEnum
        {
            get
            {
                if (_lastAlarmState != null)
                    return (EnumAlarmState)_lastAlarmState.ValueInt;
                else
                    return EnumAlarmState.None;
            }
            set
            {
                if (_lastAlarmState != null)
                    _lastAlarmState.ValueInt = (int)value;
                else
                    return;
            }
        }

        public string Commentary
        {
            get
            {
                // Reads the state through AlarmStateEnum, so an alarm without a state property
                // always reports an empty commentary.
                if ((AlarmStateEnum == EnumAlarmState.ActiveAck) || (AlarmStateEnum == EnumAlarmState.ReturnedAck))
                    return m_sCommentary;
                else
                    return "";
            }
            set
            {
                m_sCommentary = value;
            }
        }

        /// <summary>
        /// Must agree with how many items GetParams adds and SetParams reads, and with GetHeader;
        /// subclasses that add parameters override all four together.
        /// </summary>
        internal virtual byte NumParams { get => 2; }

        internal virtual void GetParams(StringLine sl)
        {
            // Order is message then priority, matching SetParams offsets and the GetHeader
            // columns.
            sl.Add(_msg.ValueString);
            sl.Add(_priority.ValueString);
        }
        internal virtual void SetParams(StringLine sl, int offSet)
        {
            // Element offSet holds the message and offSet + 1 the priority. For example, with
            // offset 3, element 4 = "abc" fails to parse and stores priority 0.
            if (int.TryParse(sl.GetElement(offSet + 1), out int iAux))
                _priority.ValueInt = iAux;
            else
                _priority.ValueInt = 0;
            _msg.ValueString = sl.GetElement(offSet);
        }
        #region GUI Helpers
        internal virtual void GetHeader(StringLine sl)
        {
            // Column titles come from the localized string table in the same order GetParams
            // writes the values.
            sl.Add(ConfigSuite.Internationalization.StringTable.AbstractAlarm_Header_Message);
            sl.Add(ConfigSuite.Internationalization.StringTable.AbstractAlarm_Header_Priority);
        }
        #endregion

        public AbstractAlarm()
        {
        }
        /// <summary>
        /// Creates every property at once; the parameterless constructor leaves them null for
        /// deserialization or a later initProperties or updateAlarm.
        /// </summary>
        public AbstractAlarm(ITag tag)
        {
            initProperties(tag);
        }

        /// <summary>
        /// Creates only the properties that are still null, so Priority, Message and Group restored
        /// by deserialization keep their values. The tag and its Value and Description must be
        /// non-null.
        /// </summary>
        public virtual void initProperties(ITag tag)
        {
            if (_priority == null)
            {
                _priority = new TagProperty(tag);
                _priority.Init(EnumTagType.Integer, 5);
            }
            if (_msg == null)
            {
                _msg = new TagProperty(tag);
                _msg.Init(EnumTagType.String, 4);
            }

            if (_ack == null)
            {
                _ack = new TagProperty(tag);
                _ack.Init(EnumTagType.Boolean, 8);
                // Hooks acknowledgement: any change to this property runs AckChanged, which
                // Dispose unregisters again.
                _ack.RegisterOnChanging(AckChanged);
            }
            if (_group == null)
            {
                _group = new TagProperty(tag);
                _group.Init(EnumTagType.String, 12);
            }

            if (_alarmState == null)
            {
                _alarmState = new TagProperty(tag);
                _alarmState.Init(EnumTagType.Integer, 6);
            }

            if (_lastAlarmState == null)
            {
                _lastAlarmState = new TagProperty(tag);
                _lastAlarmState.Init(EnumTagType.Integer, 7);
            }
            if (_startTime == null)
            {
                _startTime = new TagProperty(tag);
                _startTime.Init(EnumTagType.DateTime, 9);
                // Time properties start at DateTime.MinValue; the time getters still pass this
                // value through TimeZoneHelper rather than treat it as unset.
                _startTime.ValueDateTime = DateTime.MinValue;
            }
            if (_returnTime == null)
            {
                _returnTime = new TagProperty(tag);
                _returnTime.Init(EnumTagType.DateTime, 10);
                _returnTime.ValueDateTime = DateTime.MinValue;
            }
            if (_ackTime == null)
            {
                _ackTime = new TagProperty(tag);
                _ackTime.Init(EnumTagType.DateTime, 11);
                _ackTime.ValueDateTime = DateTime.MinValue;
            }

            // Caches the tag's name, value and description so reading them later needs no access
            // to the tag.
            m_sTagValue = tag.Value.Value.ToString();
            m_sTagDescription = tag.Description.Value.ToString();
            m_sTagName = tag.AtomicName;

            // Marks the tag so other code can tell its alarm properties already exist.
            tag.IsPropertiesInitialized = true;
        }

        /// <summary>
        /// Rebinds priority to the given tag every time, but binds the message only when it has no
        /// tag yet; other properties keep their current tag.
        /// </summary>
        public virtual void SetTag(ITag tag)
        {
            if (_priority != null)
                _priority.Tag = tag;
            if (_msg != null)
                if (_msg.Tag == null)
                    _msg.Tag = tag;
        }

        /// <summary>
        /// With isEnabled false, disposes and nulls all nine properties, after which the getters
        /// fall back to their defaults and setAlarm cannot run. With isEnabled true, it recreates
        /// whichever are missing with the same types and numbers as initProperties, then writes 0
        /// to the state.
        /// </summary>
        protected void updateAlarm(ITag parentTag, bool isEnabled)
        {
            if (!isEnabled)
            {
                if (_priority != null)
                    _priority.Dispose();
                if (_ack != null)
                    _ack.Dispose();
                if (_alarmState != null)
                    _alarmState.Dispose();
                if (_lastAlarmState != null)
                    _lastAlarmState.Dispose();
                if (_msg != null)
                    _msg.Dispose();
                if (_startTime != null)
                    _startTime.Dispose();
                if (_returnTime != null)
                    _returnTime.Dispose();
                if (_ackTime != null)
                    _ackTime.Dispose();
                if (_group != null)
                    _group.Dispose();

                // Nulling the fields after disposal makes later calls see them as absent and lets
                // the enabled branch rebuild them.
                _priority = _ack = _alarmState = _lastAlarmState = _msg = _startTime = _returnTime = _ackTime = _group = null;
                return;
            }

            if (_msg == null)
            {
                _msg = new TagProperty(parentTag);
                _msg.Init(EnumTagType.String, 4);
            }
            if (_priority == null)
            {
                _priority = new TagProperty(parentTag);
                _priority.Init(EnumTagType.Integer, 5);
            }

            if (_alarmState == null)
            {
                _alarmState = new TagProperty(parentTag);
                _alarmState.Init(EnumTagType.Integer, 6);
            }

            if (_lastAlarmState == null)
            {
                _lastAlarmState = new TagProperty(parentTag);
                _lastAlarmState.Init(EnumTagType.Integer, 7);
            }
            if (_ack == null)
            {
                _ack = new TagProperty(parentTag);
                _ack.Init(EnumTagType.Boolean, 8);
                _ack.RegisterOnChanging(AckChanged);
            }
            if (_startTime == null)
            {
                _startTime = new TagProperty(parentTag);
                _startTime.Init(EnumTagType.DateTime, 9);
                _startTime.ValueDateTime = DateTime.MinValue;
            }
            if (_returnTime == null)
            {
                _returnTime = new TagProperty(parentTag);
                _returnTime.Init(EnumTagType.DateTime, 10);
                _returnTime.ValueDateTime = DateTime.MinValue;
            }
            if (_ackTime == null)
            {
                _ackTime = new TagProperty(parentTag);
                _ackTime.Init(EnumTagType.DateTime, 11);
                _ackTime.ValueDateTime = DateTime.MinValue;
            }
            if (_group == null)
            {
                _group = new TagProperty(parentTag);
                _group.Init(EnumTagType.String, 12);
            }

            // Runs on every enable, even when all properties already existed, so the current state
            // is overwritten while the last state and times are kept.
            _alarmState.ValueInt = 0;
        }

        /// <summary>
        /// Called through the Ack property's on-changing hook; it takes the tag's current value
        /// text before acknowledging and always returns true.
        /// </summary>
        protected virtual bool AckChanged(ITagProperty sender, int index, object newValue)
        {
            ITag t = sender.Tag as ITag;
            if (t != null)
                TagValue = t.Value.ValueString;
            doAck();
            return true;
        }

        public virtual void doAck()
        {
            // Only the two unacknowledged states can be acknowledged; any other state, or a
            // missing state property, is left unchanged and no time is stamped.
            if ((AlarmState != null) && ((AlarmState.ValueInt == (int)EnumAlarmState.ActiveUnack) || (AlarmState.ValueInt == (int)EnumAlarmState.ReturnedUnack)))
            {
                // ActiveUnack becomes ActiveAck and ReturnedUnack becomes ReturnedAck, so the
                // active or returned part of the state is kept.
                AlarmState.ValueInt = (AlarmState.ValueInt == (int)EnumAlarmState.ActiveUnack) ? (int)EnumAlarmState.ActiveAck : (int)EnumAlarmState.ReturnedAck;
                // The flag is raised only around the ack time and last-state writes and lowered
                // right after, so just those updates are forced to clients.
                TagManager.ForceUpdateClient = true;
                AckTime.ValueDateTime = DateTime.Now;
                LastAlarmState.ValueInt = AlarmState.ValueInt;
                TagManager.ForceUpdateClient = false;
            }
        }

        #region Alarmas
        /// <summary>
        /// Alarm state machine driven by the current condition. None (normal) and ReturnedUnack move
        /// to ActiveUnack on activation; the Active states move to Returned on clearing. From
        /// ReturnedAck, clearing goes back to None and reactivation moves to ActiveUnack too.
        /// AlarmState and LastAlarmState must exist before this is called.
        /// </summary>
        protected virtual void setAlarm(bool active, string value = null)
        {
            // AlarmState.ValueInt is read once for each branch tested, and only one branch runs
            // per call, so each Check moves the state at most one step.
            if (AlarmState.ValueInt == (int)EnumAlarmState.None)
            {
                if (active)
                    SetAlarmPropsActive(value);
            }
            else if (AlarmState.ValueInt == (int)EnumAlarmState.ActiveUnack)
            {
                if (!active)
                    SetAlarmPropsReturned(EnumAlarmState.ReturnedUnack, value);
            }
            else if (AlarmState.ValueInt == (int)EnumAlarmState.ReturnedUnack)
            {
                if (active)
                    SetAlarmPropsActive(value);
            }
            else if (AlarmState.ValueInt == (int)EnumAlarmState.ActiveAck)
            {
                if (!active)
                    SetAlarmPropsReturned(EnumAlarmState.ReturnedAck, value);
            }
            else if (AlarmState.ValueInt == (int)EnumAlarmState.ReturnedAck)
            {
                if (!active)
                    SetAlarmPropsReturned(EnumAlarmState.None, value);
                else
                    SetAlarmPropsActive(value);
            }
        }
        /// <summary>
        /// Leaves the acknowledgement time reset, so a reactivated alarm must be acknowledged
        /// again.
        /// </summary>
        protected virtual void SetAlarmPropsActive(string value = null)
        {
            StartTime.ValueDateTime = DateTime.Now;
            // A return time is cleared only when one has been set, so a fresh activation does not
            // rewrite an already cleared value.
            if (ReturnTime.ValueInt != 0)
                ReturnTime.ValueDateTime = DateTime.MinValue;
            AckTime.ValueDateTime = DateTime.MinValue;
            TagValue = value;
            // The state goes last: its change tells the engine, which reads the times set above.
            AlarmState.ValueInt = (int)EnumAlarmState.ActiveUnack;
            // LastAlarmState mirrors the state just written.
            LastAlarmState.ValueInt = AlarmState.ValueInt;
        }
        /// <summary>
        /// Unlike activation, this stamps only the return time and keeps start and ack times, so a
        /// returned alarm still shows when it started and was acknowledged.
        /// </summary>
        protected virtual void SetAlarmPropsReturned(EnumAlarmState eState, string value = null)
        {
            ReturnTime.ValueDateTime = DateTime.Now;
            AlarmState.ValueInt = (int)eState;
            // Stores whatever value the caller passed, including null when setAlarm got none.
            TagValue = value;
            LastAlarmState.ValueInt = AlarmState.ValueInt;
        }
        #endregion

        /// <summary>
        /// Deep-copies each existing property bound to the new tag; the cached name, value,
        /// description, commentary and alarm type are not carried over.
        /// </summary>
        public virtual object Clone(object tag)
        {
            // The copy starts from the parameterless Clone, which needs each concrete subclass to
            // have a public parameterless constructor.
            AbstractAlarm a = (AbstractAlarm)Clone();
            if (_priority != null)
                a._priority = _priority.Clone(tag) as TagProperty;
            if (_msg != null)
                a._msg = _msg.Clone(tag) as TagProperty;
            if (_ack != null)
                a._ack = _ack.Clone(tag) as TagProperty;
            if (_alarmState != null)
                a._alarmState = _alarmState.Clone(tag) as TagProperty;
            if (_lastAlarmState != null)
                a._lastAlarmState = _lastAlarmState.Clone(tag) as TagProperty;

            if (_startTime != null)
                a._startTime = _startTime.Clone(tag) as TagProperty;
            if (_returnTime != null)
                a._returnTime = _returnTime.Clone(tag) as TagProperty;
            if (_ackTime != null)
                a._ackTime = _ackTime.Clone(tag) as TagProperty;
            if (_group != null)
                a._group = _group.Clone(tag) as TagProperty;
            return a;
        }
        public virtual object Clone()
        {
            // Creates a blank instance of the runtime subclass through reflection, so none of this
            // alarm's properties or cached strings come along.
            return Activator.CreateInstance(GetType());
        }

        #region Interface
        /// <summary>
        /// Hooks for data-contract serialization that do nothing here; subclasses can override them
        /// to rebuild or prepare state.
        /// </summary>
        [OnDeserialized]
        protected virtual void Deserialized(StreamingContext context)
        {
        }
        [OnSerializing]
        protected virtual void Serializing(StreamingContext context)
        {
        }
        #endregion

        /// <summary>
        /// Prefixes the cached name with the parent; for example, "Tank" and "Level" give
        /// "Tank.Level". Each call adds another prefix.
        /// </summary>
        public void SetParentTag(string ParentName)
        {
            m_sTagName = $@"{ParentName}.{m_sTagName}";
        }

        #region INotifyPropertyChanged

        public event PropertyChangedAlarmHandler Changed;

        /// <summary>
        /// Removes any earlier delegate with the same method before adding, so one handler method
        /// is never subscribed twice.
        /// </summary>
        public void RegisterOnChanged(PropertyChangedAlarmHandler handler)
        {
            if (Changed == null)
                Changed += handler;
            else
            {
                UnregisterOnChanged(handler);
                Changed += handler;
            }
        }
        public void UnregisterOnChanged(PropertyChangedAlarmHandler handler)
        {
            if (Changed != null)
            {
                Delegate[] delegates;
                delegates = Changed.GetInvocationList();
                for (int i = 0; i < delegates.Length; ++i)
                {
                    Delegate d = delegates[i];
                    // Matches on the method alone, not the target instance, so this removes every
                    // subscribed delegate that uses this method, including ones on other objects.
                    if (d.Method == handler.Method)
                        Changed -= (PropertyChangedAlarmHandler)d;
                }
            }
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Passes true so the managed properties are released; the call with false does nothing
            // here.
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        private bool bIsDisposed = false;

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (bIsDisposed )
                return;
            // Only this branch sets the disposed flag, so after a call with false a later
            // Dispose(true) still releases everything.
            if (disposing)// No dispose si nos llama el recolector de basura
            {
                // Dropping the subscribers first means no Changed handler is left attached to a
                // half-released alarm.
                Changed = null;

                if (_priority != null)
                    _priority.Dispose();
                _priority = null;

                if (_ack != null)
                {
                    // The ack hook is removed before disposal so AckChanged is no longer called
                    // through this property.
                    _ack.UnregisterOnChanging(AckChanged);
                    _ack.Dispose();
                }
                _ack = null;

                if (_alarmState != null)
                    _alarmState.Dispose();
                _alarmState = null;

                if (_lastAlarmState != null)
                    _lastAlarmState.Dispose();
                _lastAlarmState = null;

                if (_group != null)
                    _group.Dispose();
                _group = null;

                if (_msg != null)
                    _msg.Dispose();
                _msg = null;

                if (_startTime != null)
                    _startTime.Dispose();
                _startTime = null;

                if (_returnTime != null)
                    _returnTime.Dispose();
                _returnTime = null;

                if (_ackTime != null)
                    _ackTime.Dispose();
                _ackTime = null;

                // Clearing the cached strings makes TagName, TagValue and TagDescription return
                // null after disposal.
                if ( m_sTagValue != null)  m_sTagValue  = null;
                if ( m_sTagName != null)   m_sTagName   = null;
                if ( m_sTagDescription != null) m_sTagDescription = null;
                if ( m_sCommentary != null) m_sCommentary = null;

                bIsDisposed = true;
            }
        }
        #endregion
    }
}
