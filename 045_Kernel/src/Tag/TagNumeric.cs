/*
 * Defines the serializable base for numeric tags, which the ProtoBuf attributes link to the
 * integer and float subtypes. It holds range, engineering-unit and set-point properties plus the
 * limit, watchdog, freeze, deviation and enumeration alarms. Before serialization, any missing
 * alarm member is created as a default instance. After deserialization, a float range stored on an
 * integer tag is rebuilt as an integer property. Both hooks then rerun local setup, and optional
 * setup runs only when the program is in runtime mode.
 */
namespace Kernel.Tag
{
    using Kernel.Alarm;
    using System.Runtime.Serialization;

    [DataContract(Name = "TagNumeric", Namespace = "Kernel.Tag")]
    [ProtoBuf.ProtoInclude(1007, typeof(TagInteger))]
    [ProtoBuf.ProtoInclude(1008, typeof(TagFloat))]
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric
    {
        #region Private Fields

        /// <summary>
        /// Protected, unlike the other properties, and replaced in place by Deserialized when an
        /// integer tag was stored with a float range.
        /// </summary>
        [DataMember(Name = "MinValue", Order = 11)]
        protected TagProperty _minValue;

        [DataMember(Name = "MaxValue", Order = 12)]
        protected TagProperty _maxValue;

        [DataMember(Name = "EngUnits", Order = 15)]
        private TagProperty _engUnits;

        [DataMember(Name = "LimitAlarmLoLo", Order = 16)]
        private LimitAlarm _limitAlarmLoLo;

        [DataMember(Name = "LimitAlarmLo", Order = 32)]
        private LimitAlarm _limitAlarmLo;

        [DataMember(Name = "WatchdogAlarm", Order = 33)]
        private WatchDogAlarm _watchDogAlarm;

        [DataMember(Name = "FreezeAlarm", Order = 34)]
        private FreezeAlarm _freezeAlarm;

        [DataMember(Name = "DeviationAlarm", Order = 35)]
        private DeviationAlarm _deviationAlarm;

        [DataMember(Name = "LimitAlarmHi", Order = 36)]
        private LimitAlarm _limitAlarmHi;

        [DataMember(Name = "LimitAlarmHiHi", Order = 37)]
        private LimitAlarm _limitAlarmHiHi;

        /// <summary>
        /// Carries no DataMember attribute, so it is not written out; the _alarmActive accessor
        /// casts it to TagProperty.
        /// </summary>
        private ITagProperty _tagProperty;

        [DataMember(Name = "SetPoint", Order = 38)]
        private TagProperty _setPoint;

        [DataMember(Name = "EnumerationAlarm", Order = 39)]
        private EnumerationAlarm _enumerationAlarm;

        private bool _localFlag;

        #endregion Private Fields

        #region Other names of the fields

        // The names the other parts of this class give the same fields.
        private TagProperty _alarmActive { get => (TagProperty)_tagProperty; set => _tagProperty = value; }

        #endregion Other names of the fields

        #region Internal Fields

        /// <summary>
        /// A single static slot shared by every TagNumeric instance, not one per tag.
        /// </summary>
        internal static TagNumeric s_instance = null;

        #endregion Internal Fields

        #region Public Constructors

        /// <summary>
        /// InitLocal always runs, while optional setup runs only when bInit is true.
        /// </summary>
        public TagNumeric(bool bInit) : base(bInit)
        {
            InitLocal();
            if (bInit)
            {
                InitOptional(null);
            }
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Each null alarm is filled with a new default alarm bound to this tag, so the serialized
        /// output has an entry for every alarm member. The limit alarms differ by their high/low
        /// flag and AlarmFields level.
        /// </summary>
        protected override void Serializing(StreamingContext context)
        {
            if (this._limitAlarmLoLo == null) this._limitAlarmLoLo = new LimitAlarm(this, false, AlarmFields.LoLo, false);
            if (this._limitAlarmLo == null) this._limitAlarmLo = new LimitAlarm(this, false, AlarmFields.Lo, false);
            if (this._watchDogAlarm == null) this._watchDogAlarm = new WatchDogAlarm(this, false);
            if (this._freezeAlarm == null) this._freezeAlarm = new FreezeAlarm(this, false);
            if (this._deviationAlarm == null) this._deviationAlarm = new DeviationAlarm(this, false);
            if (this._limitAlarmHi == null) this._limitAlarmHi = new LimitAlarm(this, true, AlarmFields.Hi, false);
            if (this._limitAlarmHiHi == null) this._limitAlarmHiHi = new LimitAlarm(this, true, AlarmFields.HiHi, false);
            if (this._enumerationAlarm == null) this._enumerationAlarm = new EnumerationAlarm(this, false);
            // Optional setup is repeated here only in runtime mode.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                this.InitOptional(null);
            }
        }

        protected override void Deserialized(StreamingContext context)
        {
            // The base hook runs first, so its state is in place before this tag's own fields are
            // adjusted.
            base.Deserialized(context);

            // The stored minimum is read as a script value, cast to int, and then copied into a
            // freshly initialised integer property. The old property is disposed before it is
            // replaced.
            if( this.Type == EnumTagType.Integer && this._minValue.Type == EnumTagType.Float )
            {
                int minValue = (int)this._minValue.ValueScript;
                this._minValue.Dispose();
                this._minValue = null;
                this._minValue = new TagProperty(this);
                this._minValue.Init(this.Type, 0);
                this._minValue.ValueInt = minValue;
            }

            // The same conversion as for the minimum, but the new property is initialised with 1
            // instead of 0.
            if( this.Type == EnumTagType.Integer && this._maxValue.Type == EnumTagType.Float )
            {
                int maxValue = (int)this._maxValue.ValueScript;
                this._maxValue.Dispose();
                this._maxValue = null;
                this._maxValue = new TagProperty(this);
                this._maxValue.Init(this.Type, 1);
                this._maxValue.ValueInt = maxValue;
            }

            // Creates a default enumeration alarm when deserialization left this member null.
            if (this._enumerationAlarm == null) this._enumerationAlarm = new EnumerationAlarm(this, false);

            // Local setup has to be run again, because the constructor's call is not relied on
            // after deserialization.
            this.InitLocal();

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                InitOptional(null);
            }
        }

        #endregion Protected Methods
    }
}
