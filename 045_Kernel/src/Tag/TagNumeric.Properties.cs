/*
 * Maps numeric-tag property indexes to short upper-case names, and provides one on/off switch per
 * optional alarm that creates or tears down that alarm object. GetPropertyName asks the base tag
 * first and uses its own table only when the base returns an empty string. Each Is...Enabled
 * getter reads false while its alarm field is null. Setting a switch to true builds a new alarm
 * bound to this tag and passes it to InitOptional. Setting it to false runs RemoveAlarmProperties,
 * then Dispose, then clears the field, and every setter finally assigns its value to
 * IsAlarmEnabled.
 */
#region Using directives

using Kernel.Alarm;

#endregion

namespace Kernel.Tag
{
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric, ITagComm
    {
        #region Properties

        /// <summary>
        /// Returns the name for a property index, or an empty string when neither the base class
        /// nor this table knows the index. Names are shared across alarms: the limit levels and the
        /// freeze, deadband, watchdog and enumeration alarms all return "ISENABLED", "MESSAGE",
        /// "STATE" and so on. The index, not the name, tells which alarm a property belongs to. For
        /// example, LimitAlarmLoLoLimit and LimitAlarmHiHiLimit both yield "LIMIT".
        /// </summary>
        public override string GetPropertyName(int index)
        {
            // The base lookup runs first, so if an index value is also handled by the base class,
            // the base name is returned and the switch below is never reached for it.
            string name = base.GetPropertyName(index);
            // An empty string is the not-found signal for both the base call and this method,
            // which is why the test compares against "" rather than null.
            if (name != "")
                return name;

            // Each case casts a PropertiesIndex member to int, so the mapping rests on that enum's
            // numeric values; renumbering its members changes which integer yields which name.
            switch (index) {
                case (int)PropertiesIndex.MinValue:
                    return "MINVALUE";
                case (int)PropertiesIndex.MaxValue:
                    return "MAXVALUE";
                case (int)PropertiesIndex.EngUnits:
                    return "ENGUNITS";
                case (int)PropertiesIndex.AlarmActive:
                    return "ALARMACTIVE";
                case (int)PropertiesIndex.SetPoint:
                    return "SETPOINT";
                // The four limit levels LoLo, Lo, Hi and HiHi each map the same eleven fields to
                // the same eleven names, in the same order, from LIMIT through GROUP.
                case (int)PropertiesIndex.LimitAlarmLoLoLimit:
                    return "LIMIT";
                case (int)PropertiesIndex.LimitAlarmLoLoIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.LimitAlarmLoLoMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.LimitAlarmLoLoPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.LimitAlarmLoLoState:
                    return "STATE";
                case (int)PropertiesIndex.LimitAlarmLoLoLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.LimitAlarmLoLoAck:
                    return "ACK";
                case (int)PropertiesIndex.LimitAlarmLoLoStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.LimitAlarmLoLoReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.LimitAlarmLoLoAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.LimitAlarmLoLoGroup:
                    return "GROUP";
                case (int)PropertiesIndex.LimitAlarmLoLimit:
                    return "LIMIT";
                case (int)PropertiesIndex.LimitAlarmLoIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.LimitAlarmLoMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.LimitAlarmLoPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.LimitAlarmLoState:
                    return "STATE";
                case (int)PropertiesIndex.LimitAlarmLoLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.LimitAlarmLoAck:
                    return "ACK";
                case (int)PropertiesIndex.LimitAlarmLoStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.LimitAlarmLoReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.LimitAlarmLoAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.LimitAlarmLoGroup:
                    return "GROUP";
                case (int)PropertiesIndex.LimitAlarmHiLimit:
                    return "LIMIT";
                case (int)PropertiesIndex.LimitAlarmHiIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.LimitAlarmHiMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.LimitAlarmHiPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.LimitAlarmHiState:
                    return "STATE";
                case (int)PropertiesIndex.LimitAlarmHiLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.LimitAlarmHiAck:
                    return "ACK";
                case (int)PropertiesIndex.LimitAlarmHiStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.LimitAlarmHiReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.LimitAlarmHiAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.LimitAlarmHiGroup:
                    return "GROUP";
                case (int)PropertiesIndex.LimitAlarmHiHiLimit:
                    return "LIMIT";
                case (int)PropertiesIndex.LimitAlarmHiHiIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.LimitAlarmHiHiMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.LimitAlarmHiHiPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.LimitAlarmHiHiState:
                    return "STATE";
                case (int)PropertiesIndex.LimitAlarmHiHiLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.LimitAlarmHiHiAck:
                    return "ACK";
                case (int)PropertiesIndex.LimitAlarmHiHiStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.LimitAlarmHiHiReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.LimitAlarmHiHiAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.LimitAlarmHiHiGroup:
                    return "GROUP";
                // The freeze entries add VARIANCE and LASTVALIDVALUE to the common alarm names,
                // and spell the time field "TIMETOLEVELUP".
                case (int)PropertiesIndex.FreezeVariance:
                    return "VARIANCE";
                case (int)PropertiesIndex.FreezeTimeToLevelUp:
                    return "TIMETOLEVELUP";
                case (int)PropertiesIndex.FreezeIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.FreezeMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.FreezePriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.FreezeState:
                    return "STATE";
                case (int)PropertiesIndex.FreezeLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.FreezeAck:
                    return "ACK";
                case (int)PropertiesIndex.FreezeLastValidValue:
                    return "LASTVALIDVALUE";
                case (int)PropertiesIndex.FreezeStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.FreezeReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.FreezeAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.FreezeGroup:
                    return "GROUP";
                // DEADBAND names the deadband value itself; the entries after it belong to the
                // deadband alarm and reuse the common alarm names.
                case (int)PropertiesIndex.DeadBand:
                    return "DEADBAND";
                // The deadband time field is returned as "TIME", not "TIMETOLEVELUP" as for the
                // freeze alarm, so a caller matching by name must use the exact string for each
                // alarm kind.
                case (int)PropertiesIndex.DeadbandTimeToLevelUp:
                    return "TIME";
                case (int)PropertiesIndex.DeadbandIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.DeadbandMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.DeadbandPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.DeadbandState:
                    return "STATE";
                case (int)PropertiesIndex.DeadbandLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.DeadbandAck:
                    return "ACK";
                case (int)PropertiesIndex.DeadbandLastValidValue:
                    return "LASTVALIDVALUE";
                case (int)PropertiesIndex.DeadbandStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.DeadbandReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.DeadbandAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.DeadbandGroup:
                    return "GROUP";
                // The watchdog entries start at the time field, also named "TIME", and include
                // LASTVALIDVALUE as the freeze and deadband entries do.
                case (int)PropertiesIndex.WatchDogAlarmTimeToLevelUp:
                    return "TIME";
                case (int)PropertiesIndex.WatchDogAlarmIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.WatchDogAlarmMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.WatchDogAlarmPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.WatchDogAlarmState:
                    return "STATE";
                case (int)PropertiesIndex.WatchDogAlarmLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.WatchDogAlarmAck:
                    return "ACK";
                case (int)PropertiesIndex.WatchDogAlarmLastValidValue:
                    return "LASTVALIDVALUE";
                case (int)PropertiesIndex.WatchDogAlarmStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.WatchDogAlarmReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.WatchDogAlarmAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.WatchDogAlarmGroup:
                    return "GROUP";
                // The enumeration alarm entries start with "NAME" instead of a limit or time
                // field, and have no LASTVALIDVALUE entry.
                case (int)PropertiesIndex.EnumerationAlarmName:
                    return "NAME";
                case (int)PropertiesIndex.EnumerationAlarmIsEnabled:
                    return "ISENABLED";
                case (int)PropertiesIndex.EnumerationAlarmMessage:
                    return "MESSAGE";
                case (int)PropertiesIndex.EnumerationAlarmPriority:
                    return "PRIORITY";
                case (int)PropertiesIndex.EnumerationAlarmState:
                    return "STATE";
                case (int)PropertiesIndex.EnumerationAlarmLastState:
                    return "LASTSTATE";
                case (int)PropertiesIndex.EnumerationAlarmAck:
                    return "ACK";
                case (int)PropertiesIndex.EnumerationAlarmStartTime:
                    return "STARTTIME";
                case (int)PropertiesIndex.EnumerationAlarmReturnTime:
                    return "RETURNTIME";
                case (int)PropertiesIndex.EnumerationAlarmAckTime:
                    return "ACKTIME";
                case (int)PropertiesIndex.EnumerationAlarmGroup:
                    return "GROUP";
                // Any index without a case, including a PropertiesIndex member not listed here,
                // falls through to the empty string, the same not-found result the base call uses.
                default:
                    return "";

            }
        }

        #region Minimum


        /// <summary>   
        /// Retrieves the MinValue property   
        /// </summary>
        public ITagProperty MinValue { get { return _minValue; } }


        #endregion

        #region Limit

        /// <summary>
        /// Retrieves the MaxValue property
        /// </summary>
        public ITagProperty MaxValue { get { return _maxValue; } }

        #endregion

        #region NumericAliasProeprties

        /// <summary>   
        /// Retrieves the EngUnits property   
        /// </summary>
        public ITagProperty EngUnits { get { return _engUnits; } }

        /// <summary>   
        /// Retrieves the Setpoint property   
        /// </summary>
        public ITagProperty SetPoint { get { return _setPoint; } }

        #endregion Alias properties - helps access a property under another name

        #region LoLo

        /// <summary>
        /// Gets or sets the LimitAlarmHi IsEnabled property
        /// </summary>
        public bool IsLimitAlarmHiEnabled
        {
            // Reads false while no Hi alarm exists. Once one exists, the result comes from that
            // alarm's IsEnabled property, so it can be false even when the alarm object is
            // present.
            get => _limitAlarmHi == null ? false : _limitAlarmHi.IsEnabled.ValueBool;
            set
            {
                // The branch depends only on the new value, not on the current field, so setting
                // true runs the construction below each time it is assigned.
                if (value)
                {
                    // For the limit alarms, the second constructor argument is true for Hi and
                    // HiHi and false for Lo and LoLo, and the last argument is true for all four.
                    _limitAlarmHi = new LimitAlarm(this, true, AlarmFields.Hi, true);
                    // The alarm is stored in the field before InitOptional runs, so the getter
                    // already sees it during that call.
                    InitOptional(_limitAlarmHi);
                }
                else
                {
                    // When no alarm exists, setting false skips the removal and the field stays
                    // null, but the IsAlarmEnabled assignment below still runs with false.
                    if (_limitAlarmHi != null)
                    {
                        // RemoveAlarmProperties(alarm) runs before the alarm's own Dispose. The
                        // field is then set to null so the getter reads false.
                        RemoveAlarmProperties(_limitAlarmHi);
                        // Dispose comes after RemoveAlarmProperties, so the alarm object is still
                        // intact while that call works with it.
                        _limitAlarmHi.Dispose();
                        // Clearing the field is what makes the getter read false, and it leaves
                        // the field null until a later true builds a new alarm.
                        _limitAlarmHi = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the LimitAlarmHiHi IsEnabled property
        /// </summary>
        public bool IsLimitAlarmHiHiEnabled
        {
            // Same rule as the Hi getter: a null HiHi field reads false, otherwise the alarm's
            // IsEnabled value decides.
            get => _limitAlarmHiHi == null ? false : _limitAlarmHiHi.IsEnabled.ValueBool;
            set
            {
                if (value)
                {
                    // HiHi passes the same true second argument as Hi, so the two differ here only
                    // in the AlarmFields value given to the constructor.
                    _limitAlarmHiHi = new LimitAlarm(this, true, AlarmFields.HiHi, true);
                    InitOptional(_limitAlarmHiHi);
                }
                else
                {
                    if (_limitAlarmHiHi != null)
                    {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_limitAlarmHiHi);
                        // As for Hi, properties are removed before the alarm is disposed, and the
                        // field is nulled last.
                        _limitAlarmHiHi.Dispose();
                        _limitAlarmHiHi = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the LimitAlarmLo IsEnabled property
        /// </summary>
        public bool IsLimitAlarmLoEnabled
        {
            // A null Lo field reads false; otherwise the alarm's IsEnabled value decides.
            get => _limitAlarmLo == null ? false : _limitAlarmLo.IsEnabled.ValueBool;
            set
            {
                if (value)
                {
                    // Lo passes false as the second constructor argument, the same as LoLo, with
                    // AlarmFields.Lo selecting the level.
                    _limitAlarmLo = new LimitAlarm(this, false, AlarmFields.Lo, true);
                    InitOptional(_limitAlarmLo);
                }
                else
                {
                    if (_limitAlarmLo != null)
                    {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_limitAlarmLo);
                        // Removal, disposal and clearing happen only when a Lo alarm exists.
                        _limitAlarmLo.Dispose();
                        _limitAlarmLo = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the LimitAlarmLoLo IsEnabled property
        /// </summary>
        public bool IsLimitAlarmLoLoEnabled
        {
            get => _limitAlarmLoLo == null ? false : _limitAlarmLoLo.IsEnabled.ValueBool;
            set
            {
                if (value)
                {
                    // LoLo pairs false with AlarmFields.LoLo; together with Lo, these are the two
                    // limit levels built with false.
                    _limitAlarmLoLo = new LimitAlarm(this, false, AlarmFields.LoLo, true);
                    InitOptional(_limitAlarmLoLo);
                }
                else
                {
                    if (_limitAlarmLoLo != null)
                    {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_limitAlarmLoLo);
                        // The LoLo alarm is disposed only after RemoveAlarmProperties has run on
                        // it.
                        _limitAlarmLoLo.Dispose();
                        _limitAlarmLoLo = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }
        #endregion Limit Alarm

        #region Deviation

        public bool IsDeviationAlarmEnabled {
            // No XML summary is given here; the getter follows the same null-means-false rule as
            // the limit switches.
            get => _deviationAlarm == null ? false : _deviationAlarm.IsEnabled.ValueBool;
            set {
                if (value) {
                    // The deviation, freeze, watchdog and enumeration alarms take only the tag and
                    // true, with no limit direction or AlarmFields value.
                    _deviationAlarm = new DeviationAlarm(this, true);
                    InitOptional(_deviationAlarm);
                } else {
                    if (_deviationAlarm != null) {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_deviationAlarm);
                        // Tear-down order matches the other alarms: properties are removed, the
                        // alarm is disposed, and the field is cleared.
                        _deviationAlarm.Dispose();
                        _deviationAlarm = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        #endregion Deviation

        #region Freeze

        /// <summary>
        /// Gets or sets the FreezeAlarm IsEnabled property
        /// </summary>
        public bool IsFreezeAlarmEnabled
        {
            // A null freeze field reads false, so the switch reports off until a true assignment
            // creates the alarm.
            get => _freezeAlarm == null ? false : _freezeAlarm.IsEnabled.ValueBool;
            set
            {
                if (value)
                {
                    // The new FreezeAlarm replaces whatever the field held, and InitOptional then
                    // receives this new instance.
                    _freezeAlarm = new FreezeAlarm(this, true);
                    InitOptional(_freezeAlarm);
                }
                else
                {
                    if (_freezeAlarm != null)
                    {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_freezeAlarm);
                        _freezeAlarm.Dispose();
                        _freezeAlarm = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }
        #endregion Freeze
        #region WatchDog

        /// <summary>
        /// Gets or sets the WatchDogAlarm IsEnabled property
        /// </summary>
        public bool IsWatchDogAlarmEnabled
        {
            // A null watchdog field reads false; otherwise the watchdog alarm's own IsEnabled
            // value is returned.
            get => _watchDogAlarm == null ? false : _watchDogAlarm.IsEnabled.ValueBool;
            set
            {
                if (value)
                {
                    // As with the other alarms, construction is followed directly by InitOptional
                    // on the stored instance.
                    _watchDogAlarm = new WatchDogAlarm(this, true);
                    InitOptional(_watchDogAlarm);
                }
                else
                {
                    if (_watchDogAlarm != null)
                    {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_watchDogAlarm);
                        _watchDogAlarm.Dispose();
                        _watchDogAlarm = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        #endregion WatchDog

        #region Enumeration Alarm

        public bool IsEnumerationAlarmEnabled {
            // A null enumeration alarm field reads false; otherwise that alarm's IsEnabled value
            // is returned.
            get => _enumerationAlarm == null ? false : _enumerationAlarm.IsEnabled.ValueBool;
            set {
                if (value) {
                    // The enumeration alarm is the last optional alarm switch in this class and
                    // follows the same create-then-InitOptional sequence.
                    _enumerationAlarm = new EnumerationAlarm(this, true);
                    InitOptional(_enumerationAlarm);
                }
                else {
                    if (_enumerationAlarm != null) {
                        // Release order is RemoveAlarmProperties, then the alarm's Dispose, then
                        // clearing the field.
                        RemoveAlarmProperties(_enumerationAlarm);
                        // Dispose runs after RemoveAlarmProperties and before the field is set to
                        // null, as in every other switch here.
                        _enumerationAlarm.Dispose();
                        _enumerationAlarm = null;
                    }
                }
                // Updates the shared IsAlarmEnabled flag: it stays on while any alarm of the tag is enabled.
                IsAlarmEnabled = value;
            }
        }

        #endregion Enumeration

        #endregion Properties
    }
}
