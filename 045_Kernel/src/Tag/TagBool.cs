/*
 * Implements a Boolean tag that can carry two optional alarms, one for the true state and one for
 * the false state, and exposes each alarm's fields as tag properties under fixed indices. Indices
 * 94–103 belong to the true alarm, 104–113 to the false alarm, and 114 to the AlarmActive flag;
 * InitOptional, RemoveOptional, UpdatePropertiesAlarm, GetPropertyIndex and GetPropertyName must
 * all keep that numbering consistent. Serialization hooks, internalInit and Clone rebuild alarm
 * bindings and the AlarmActive property. CheckValueAlarm checks the enabled alarms and then
 * recomputes AlarmActive from their states.
 */
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace Kernel.Tag;

[DataContract(Name = "BooleanTag", Namespace = "Kernel.Tag")]
public class TagBool : AbstractTag, ITagBool
{
    /// <summary>
    /// Serialized in Order 19; may be null when the true alarm is switched off, so every use checks
    /// for null or goes through IsBooleanAlarmTrueEnabled.
    /// </summary>
    [DataMember(Name = "BooleanAlarm", Order = 19)]
    private BooleanAlarm valueAlarm;

    /// <summary>
    /// Serialized in Order 20 and handled like valueAlarm, but bound to the false state and to
    /// indices 104–113.
    /// </summary>
    [DataMember(Name = "BooleanAlarmFalse", Order = 20)]
    private BooleanAlarm valueAlarmFalse;

    /// <summary>
    /// Property at index 114, created in internalInit; null until then and again after Dispose.
    /// </summary>
    private ITagProperty _alarmActive;

    /// <summary>
    /// Set after the first Dispose so later calls do nothing.
    /// </summary>
    private bool _disposing;

    public TagBool(bool bInit)
        : base(bInit)
    {
        // With bInit false the alarms stay unbound and AlarmActive is not created until
        // internalInit runs from Deserialized or Clone.
        if (bInit)
        {
            internalInit();
        }
    }

    public TagBool()
        : base(false)
    {
    }

    /// <summary>
    /// Both alarms are made non-null but disabled (third argument false) before writing, so both
    /// data members are always serialized. Outside the runtime program their properties are also
    /// registered on the tag.
    /// </summary>
    protected override void Serializing(StreamingContext context)
    {
        if (valueAlarm == null)
        {
            valueAlarm = new BooleanAlarm(this, AlarmFields.True, false);
        }
        if (valueAlarmFalse == null)
        {
            valueAlarmFalse = new BooleanAlarm(this, AlarmFields.False, false);
        }
        if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
            InitOptional(null);
        }
    }

    /// <summary>
    /// The base class is restored first, then internalInit rebinds the alarms and creates
    /// AlarmActive. Only the runtime program registers the alarm properties here, the reverse of
    /// the condition in Serializing.
    /// </summary>
    protected override void Deserialized(StreamingContext context)
    {
        base.Deserialized(context);
        internalInit();
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
            InitOptional(null);
        }
    }

    /// <summary>
    /// A null argument registers both alarms; a specific alarm registers only its own block. Each
    /// block adds ten properties, and initProperties runs only when that alarm is enabled.
    /// </summary>
    public void InitOptional(IAlarm alarm)
    {
        if ((valueAlarm != null) && ((alarm == valueAlarm) || (alarm == null)))
        {
            AddProperty(94, valueAlarm.IsEnabled);
            AddProperty(95, valueAlarm.Message);
            AddProperty(96, valueAlarm.Priority);
            AddProperty(97, valueAlarm.AlarmState);
            AddProperty(98, valueAlarm.LastAlarmState);
            AddProperty(99, valueAlarm.Ack);
            AddProperty(100, valueAlarm.StartTime);
            AddProperty(101, valueAlarm.ReturnTime);
            AddProperty(102, valueAlarm.AckTime);
            AddProperty(103, valueAlarm.Group);
            if (valueAlarm.IsEnabled.ValueBool)
            {
                valueAlarm.initProperties(this);
            }
        }
        if ((valueAlarmFalse != null) && ((valueAlarmFalse == alarm) || (alarm == null)))
        {
            AddProperty(104, valueAlarmFalse.IsEnabled);
            AddProperty(105, valueAlarmFalse.Message);
            AddProperty(106, valueAlarmFalse.Priority);
            AddProperty(107, valueAlarmFalse.AlarmState);
            AddProperty(108, valueAlarmFalse.LastAlarmState);
            AddProperty(109, valueAlarmFalse.Ack);
            AddProperty(110, valueAlarmFalse.StartTime);
            AddProperty(111, valueAlarmFalse.ReturnTime);
            AddProperty(112, valueAlarmFalse.AckTime);
            AddProperty(113, valueAlarmFalse.Group);
            if (valueAlarmFalse.IsEnabled.ValueBool)
            {
                valueAlarmFalse.initProperties(this);
            }
        }
    }

    /// <summary>
    /// Unlike InitOptional this handles one alarm per call, and a null or unknown alarm removes
    /// nothing. It must run before the alarm is disposed, as in the enable setters.
    /// </summary>
    private void RemoveOptional(IAlarm alarm)
    {
        if (alarm == valueAlarm)
        {
            RemoveProperty(94, valueAlarm.IsEnabled);
            RemoveProperty(95, valueAlarm.Message);
            RemoveProperty(96, valueAlarm.Priority);
            RemoveProperty(97, valueAlarm.AlarmState);
            RemoveProperty(98, valueAlarm.LastAlarmState);
            RemoveProperty(99, valueAlarm.Ack);
            RemoveProperty(100, valueAlarm.StartTime);
            RemoveProperty(101, valueAlarm.ReturnTime);
            RemoveProperty(102, valueAlarm.AckTime);
            RemoveProperty(103, valueAlarm.Group);
        }
        else if (alarm == valueAlarmFalse)
        {
            RemoveProperty(104, valueAlarmFalse.IsEnabled);
            RemoveProperty(105, valueAlarmFalse.Message);
            RemoveProperty(106, valueAlarmFalse.Priority);
            RemoveProperty(107, valueAlarmFalse.AlarmState);
            RemoveProperty(108, valueAlarmFalse.LastAlarmState);
            RemoveProperty(109, valueAlarmFalse.Ack);
            RemoveProperty(110, valueAlarmFalse.StartTime);
            RemoveProperty(111, valueAlarmFalse.ReturnTime);
            RemoveProperty(112, valueAlarmFalse.AckTime);
            RemoveProperty(113, valueAlarmFalse.Group);
        }
    }

    /// <summary>
    /// Pushes the current alarm values into their index slots, with null meaning both alarms.
    /// IsEnabled (94 and 104) is not refreshed here.
    /// </summary>
    public void UpdatePropertiesAlarm(IAlarm alarm)
    {
        if ((alarm == null) || (alarm == valueAlarm))
        {
            UpdateProperty(valueAlarm.Message, 95);
            UpdateProperty(valueAlarm.Priority, 96);
            UpdateProperty(valueAlarm.AlarmState, 97);
            UpdateProperty(valueAlarm.LastAlarmState, 98);
            UpdateProperty(valueAlarm.Ack, 99);
            UpdateProperty(valueAlarm.StartTime, 100);
            UpdateProperty(valueAlarm.ReturnTime, 101);
            UpdateProperty(valueAlarm.AckTime, 102);
            UpdateProperty(valueAlarm.Group, 103);
        }
        if ((alarm == null) || (alarm == valueAlarmFalse))
        {
            UpdateProperty(valueAlarmFalse.Message, 105);
            UpdateProperty(valueAlarmFalse.Priority, 106);
            UpdateProperty(valueAlarmFalse.AlarmState, 107);
            UpdateProperty(valueAlarmFalse.LastAlarmState, 108);
            UpdateProperty(valueAlarmFalse.Ack, 109);
            UpdateProperty(valueAlarmFalse.StartTime, 110);
            UpdateProperty(valueAlarmFalse.ReturnTime, 111);
            UpdateProperty(valueAlarmFalse.AckTime, 112);
            UpdateProperty(valueAlarmFalse.Group, 113);
        }
    }

    /// <summary>
    /// At runtime an enabled alarm gets its full properties and a disabled one is only linked back
    /// to this tag. AlarmType is reset in every mode so each alarm keeps its True or False role
    /// after deserializing or cloning.
    /// </summary>
    private void internalInit()
    {
        if (valueAlarm != null)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (valueAlarm.IsEnabled.ValueBool)
                {
                    valueAlarm.initProperties(this);
                }
                else
                {
                    valueAlarm.SetTag(this);
                }
            }
            valueAlarm.AlarmType = AlarmFields.True;
        }
        if (valueAlarmFalse != null)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (valueAlarmFalse.IsEnabled.ValueBool)
                {
                    valueAlarmFalse.initProperties(this);
                }
                else
                {
                    valueAlarmFalse.SetTag(this);
                }
            }
            valueAlarmFalse.AlarmType = AlarmFields.False;
        }
        // The value returned by AddProperty is resolved through GetProperty and cast to
        // TagProperty; the changing handler is registered right after.
        _alarmActive = (TagProperty)GetProperty(AddProperty(114, _alarmActive, EnumTagType.Boolean));
        _alarmActive.RegisterOnChanging(AlarmActiveChanging);
    }

    /// <summary>
    /// Returns true only when newValue parses as a bool that matches the state computed from the
    /// alarms. For example, with the true alarm ActiveAck the computed state is true, so "False"
    /// returns false, and a non-Boolean string also returns false.
    /// </summary>
    public bool AlarmActiveChanging(ITagProperty sender, int index, object newValue)
    {
        if (!bool.TryParse(newValue.ToString(), out var result))
        {
            return false;
        }
        return result == calculateAlarmActive();
    }

    public override EnumTagType Type
    {
        get
        {
            return EnumTagType.Boolean;
        }
    }

    public override bool IsAlarmEnabled
    {
        get
        {
            return base.IsAlarmEnabled;
        }
        set
        {
            // Enabling always passes through. Disabling keeps the base flag on while either alarm
            // is still enabled: with the true alarm enabled and the false one off, setting false
            // stores true.
            if (value)
            {
                base.IsAlarmEnabled = value;
            }
            else
            {
                base.IsAlarmEnabled = IsBooleanAlarmFalseEnabled | IsBooleanAlarmTrueEnabled;
            }
        }
    }

    /// <summary>
    /// Uses an empty parent name when the tag has no parent.
    /// </summary>
    public override EditorReference GetEditorReference()
    {
        if (GetParent() != null)
        {
            return new TagEditorReference(GetParent().Name, AtomicName, false);
        }
        return new TagEditorReference("", AtomicName, false);
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ITagProperty OnMsg
    {
        get
        {
            return null;
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public ITagProperty OffMsg
    {
        get
        {
            return null;
        }
    }

    public ITagProperty AlarmActive
    {
        get
        {
            return _alarmActive;
        }
    }

    public IBooleanAlarm BooleanAlarm
    {
        get
        {
            return valueAlarm;
        }
    }

    public IBooleanAlarm BooleanAlarmFalse
    {
        get
        {
            return valueAlarmFalse;
        }
    }

    /// <summary>
    /// The setter replaces the false alarm with a newly enabled one and registers indices 104–113.
    /// Clearing unregisters them, disposes the alarm and nulls the field before IsAlarmEnabled is
    /// set, so the OR there no longer counts this alarm.
    /// </summary>
    public bool IsBooleanAlarmFalseEnabled
    {
        get
        {
            if (valueAlarmFalse != null)
            {
                return valueAlarmFalse.IsEnabled.ValueBool;
            }
            return false;
        }
        set
        {
            if (value)
            {
                valueAlarmFalse = new BooleanAlarm(this, AlarmFields.False, true);
                InitOptional(valueAlarmFalse);
            }
            else
            {
                if (valueAlarmFalse != null)
                {
                    RemoveOptional(valueAlarmFalse);
                    valueAlarmFalse.Dispose();
                }
                valueAlarmFalse = null;
            }
            IsAlarmEnabled = value;
        }
    }

    /// <summary>
    /// Same pattern as IsBooleanAlarmFalseEnabled, applied to the true alarm and indices 94–103.
    /// </summary>
    public bool IsBooleanAlarmTrueEnabled
    {
        get
        {
            if (valueAlarm != null)
            {
                return valueAlarm.IsEnabled.ValueBool;
            }
            return false;
        }
        set
        {
            if (value)
            {
                valueAlarm = new BooleanAlarm(this, AlarmFields.True, true);
                InitOptional(valueAlarm);
            }
            else
            {
                if (valueAlarm != null)
                {
                    RemoveOptional(valueAlarm);
                    valueAlarm.Dispose();
                }
                valueAlarm = null;
            }
            IsAlarmEnabled = value;
        }
    }

    /// <summary>
    /// Adds the parameter counts of every non-null alarm to the base count and truncates the sum to
    /// a byte. For example, base 5 with two 10-parameter alarms gives 25.
    /// </summary>
    protected override byte NumParams
    {
        get
        {
            byte baseParams = base.NumParams;
            int trueAlarmParams;
            if (valueAlarm == null)
            {
                trueAlarmParams = 0;
            }
            else
            {
                trueAlarmParams = valueAlarm.NumParams;
            }
            int paramsWithTrueAlarm = baseParams + trueAlarmParams;
            int falseAlarmParams;
            if (valueAlarmFalse == null)
            {
                falseAlarmParams = 0;
            }
            else
            {
                falseAlarmParams = valueAlarmFalse.NumParams;
            }
            return (byte)(paramsWithTrueAlarm + falseAlarmParams);
        }
    }

    /// <summary>
    /// The base parameters come first, then the true alarm, then the false alarm. SetParams reads
    /// them in the same order.
    /// </summary>
    protected override void GetParams(StringLine sl)
    {
        base.GetParams(sl);
        if (IsBooleanAlarmTrueEnabled)
        {
            valueAlarm.GetParams(sl);
        }
        if (IsBooleanAlarmFalseEnabled)
        {
            valueAlarmFalse.GetParams(sl);
        }
    }

    /// <summary>
    /// The header columns follow the same order as GetParams.
    /// </summary>
    protected override void GetHeader(StringLine sl)
    {
        base.GetHeader(sl);
        if (IsBooleanAlarmTrueEnabled)
        {
            valueAlarm.GetHeader(sl);
        }
        if (IsBooleanAlarmFalseEnabled)
        {
            valueAlarmFalse.GetHeader(sl);
        }
    }

    /// <summary>
    /// Alarm values are read only when element 0 is type compatible. The true alarm starts at
    /// offset base.NumParams, and the false alarm follows it. For example, base 5 and a
    /// 10-parameter true alarm put the false alarm at offset 15, or at 5 when the true alarm is
    /// disabled.
    /// </summary>
    protected override void SetParams(StringLine sl)
    {
        base.SetParams(sl);
        if (IsTypeCompatible(sl.GetElement(0)))
        {
            if (IsBooleanAlarmTrueEnabled)
            {
                valueAlarm.SetParams(sl, base.NumParams);
            }
            if (IsBooleanAlarmFalseEnabled)
            {
                valueAlarmFalse.SetParams(sl, base.NumParams + (IsBooleanAlarmTrueEnabled ? valueAlarm.NumParams : 0));
            }
        }
    }

    internal override void CopyPropertyEvents(AbstractTag tag)
    {
        base.CopyPropertyEvents(tag);
    }

    /// <summary>
    /// Bare "ALARMTRUE" and "ALARMFALSE" return -1 before any splitting. Other names split at the
    /// first dot into an alarm prefix and a member, both upper-cased. For example, "True.Ack" gives
    /// 99 and "AlarmFalse.State" gives 107. An unknown member or a missing alarm gives -1, and any
    /// other prefix falls through to the base class.
    /// </summary>
    public override int GetPropertyIndex(string prop)
    {
        string upperProp = prop.ToUpper();
        if (upperProp == "ALARMTRUE")
        {
            return -1;
        }
        if (upperProp == "ALARMFALSE")
        {
            return -1;
        }
        if (upperProp == "ALARMACTIVE")
        {
            return 114;
        }
        string alarmName = prop.ToUpper().Substring(0, (prop.IndexOf('.') == -1) ? prop.Length : prop.IndexOf('.'));
        string memberName = ((prop.IndexOf('.') == -1) ? "" : prop.ToUpper().Substring(prop.IndexOf('.') + 1));
        string upperAlarmName = alarmName.ToUpper();
        if ((upperAlarmName == "ALARMTRUE") || (upperAlarmName == "TRUE"))
        {
            if (valueAlarm == null)
            {
                return -1;
            }
            switch (memberName)
            {
            case "ACK":
                return 99;
            case "ISENABLED":
                return 94;
            case "PRIORITY":
                return 96;
            case "STATE":
                return 97;
            case "LASTSTATE":
                return 98;
            case "STARTTIME":
                return 100;
            case "RETURNTIME":
                return 101;
            case "ACKTIME":
                return 102;
            case "MESSAGE":
                return 95;
            case "GROUP":
                return 103;
            default:
                return -1;
            }
        }
        if ((upperAlarmName == "ALARMFALSE") || (upperAlarmName == "FALSE"))
        {
            if (valueAlarmFalse == null)
            {
                return -1;
            }
            switch (memberName)
            {
            case "ACK":
                return 109;
            case "ISENABLED":
                return 104;
            case "PRIORITY":
                return 106;
            case "STATE":
                return 107;
            case "LASTSTATE":
                return 108;
            case "STARTTIME":
                return 110;
            case "RETURNTIME":
                return 111;
            case "ACKTIME":
                return 112;
            case "MESSAGE":
                return 105;
            case "GROUP":
                return 113;
            default:
                return -1;
            }
        }
        return base.GetPropertyIndex(prop);
    }

    /// <summary>
    /// The base class is asked first. Both alarm blocks map to the same member names, so a name
    /// alone does not tell which alarm an index belongs to.
    /// </summary>
    public override string GetPropertyName(int index)
    {
        string baseName = base.GetPropertyName(index);
        if (baseName != "")
        {
            return baseName;
        }
        switch (index)
        {
        case 94:
            return "ISENABLED";
        case 95:
            return "MESSAGE";
        case 96:
            return "PRIORITY";
        case 97:
            return "STATE";
        case 98:
            return "LASTSTATE";
        case 99:
            return "ACK";
        case 100:
            return "STARTTIME";
        case 101:
            return "RETURNTIME";
        case 102:
            return "ACKTIME";
        case 103:
            return "GROUP";
        case 104:
            return "ISENABLED";
        case 105:
            return "MESSAGE";
        case 106:
            return "PRIORITY";
        case 107:
            return "STATE";
        case 108:
            return "LASTSTATE";
        case 109:
            return "ACK";
        case 110:
            return "STARTTIME";
        case 111:
            return "RETURNTIME";
        case 112:
            return "ACKTIME";
        case 113:
            return "GROUP";
        case 114:
            return "ALARMACTIVATE";
        default:
            return "";
        }
    }

    /// <summary>
    /// Only a change to an alarm's own IsEnabled property is handled here, and then the base class
    /// is skipped. Enabling runs a check. Disabling sets AlarmState to 3 when LastAlarmState is 2,
    /// and to 2 otherwise.
    /// </summary>
    public override void CheckAlarm(ITagProperty prop)
    {
        if ((valueAlarm != null) && (prop == valueAlarm.IsEnabled))
        {
            valueAlarm.updateBooleanAlarm();
            if (valueAlarm.IsEnabled.ValueBool)
            {
                valueAlarm.Check();
            }
            else if (valueAlarm.LastAlarmState != null)
            {
                if (valueAlarm.LastAlarmState.ValueInt == 2)
                {
                    valueAlarm.AlarmState.ValueInt = 3;
                }
                else
                {
                    valueAlarm.AlarmState.ValueInt = 2;
                }
            }
            return;
        }
        if ((valueAlarmFalse != null) && (prop == valueAlarmFalse.IsEnabled))
        {
            valueAlarmFalse.updateBooleanAlarm();
            if (valueAlarmFalse.IsEnabled.ValueBool)
            {
                valueAlarmFalse.Check();
            }
            else if (valueAlarmFalse.LastAlarmState != null)
            {
                if (valueAlarmFalse.LastAlarmState.ValueInt == 2)
                {
                    valueAlarmFalse.AlarmState.ValueInt = 3;
                }
                else
                {
                    valueAlarmFalse.AlarmState.ValueInt = 2;
                }
            }
            return;
        }
        base.CheckAlarm(prop);
    }

    public override string StringType
    {
        get
        {
            return "Boolean";
        }
    }

    /// <summary>
    /// Nothing is checked while the tag-level alarm flag is off. After the enabled alarms are
    /// checked, AlarmActive is recomputed so it follows their new states.
    /// </summary>
    protected override void CheckValueAlarm()
    {
        if (IsAlarmEnabled)
        {
            if (IsBooleanAlarmTrueEnabled)
            {
                BooleanAlarm.Check();
            }
            if (IsBooleanAlarmFalseEnabled)
            {
                BooleanAlarmFalse.Check();
            }
            UpdateAlarmActive();
        }
    }

    /// <summary>
    /// True when either alarm is ActiveUnack or ActiveAck. A null alarm counts as inactive.
    /// </summary>
    private bool calculateAlarmActive()
    {
        if (PruefeAlarmAktiv(valueAlarm))
        {
            return true;
        }
        if (PruefeAlarmAktiv(valueAlarmFalse))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skips the write when AlarmActive has not been created yet or was disposed.
    /// </summary>
    public void UpdateAlarmActive()
    {
        bool value = calculateAlarmActive();
        if (_alarmActive != null)
        {
            _alarmActive.Value = value;
        }
    }

    private bool PruefeAlarmAktiv(AbstractAlarm alarm)
    {
        if (alarm == null)
        {
            return false;
        }
        if (alarm.AlarmStateEnum == EnumAlarmState.ActiveUnack)
        {
            return true;
        }
        if (alarm.AlarmStateEnum == EnumAlarmState.ActiveAck)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unregisters the changing handler before disposing AlarmActive. base.Dispose runs once, and
    /// _disposing is set only after it.
    /// </summary>
    public override void Dispose(bool disposing)
    {
        if (!_disposing)
        {
            if (disposing)
            {
                if (valueAlarm != null)
                {
                    valueAlarm.Dispose();
                }
                valueAlarm = null;
                if (valueAlarmFalse != null)
                {
                    valueAlarmFalse.Dispose();
                }
                valueAlarmFalse = null;
                if (_alarmActive != null)
                {
                    _alarmActive.UnregisterOnChanging(AlarmActiveChanging);
                    _alarmActive.Dispose();
                }
                _alarmActive = null;
            }
            base.Dispose(disposing);
            _disposing = true;
        }
    }

    /// <summary>
    /// Every public read-write property is copied by reflection onto the copy, which also runs the
    /// alarm-enable setters there. The alarm fields are then replaced with clones bound to the
    /// copy. internalInit and Init(true) rebind them and create AlarmActive.
    /// </summary>
    public override object Clone()
    {
        TagBool tagBool = (TagBool)base.Clone();
        PropertyInfo[] properties = tagBool.GetType().GetProperties();
        foreach (PropertyInfo property in properties)
        {
            if (property.CanRead && property.CanWrite)
            {
                property.SetValue(tagBool, property.GetValue(this, null), null);
            }
        }
        if (valueAlarm != null)
        {
            tagBool.valueAlarm = valueAlarm.Clone(tagBool) as BooleanAlarm;
        }
        if (valueAlarmFalse != null)
        {
            tagBool.valueAlarmFalse = valueAlarmFalse.Clone(tagBool) as BooleanAlarm;
        }
        tagBool.internalInit();
        tagBool.Init(true);
        return tagBool;
    }

    /// <summary>
    /// Only rebinds cloned alarms to ret; unlike Clone it does not call internalInit or create
    /// AlarmActive.
    /// </summary>
    public object initClone(TagBool ret)
    {
        if (valueAlarm != null)
        {
            ret.valueAlarm = valueAlarm.Clone(ret) as BooleanAlarm;
        }
        if (valueAlarmFalse != null)
        {
            ret.valueAlarmFalse = valueAlarmFalse.Clone(ret) as BooleanAlarm;
        }
        return ret;
    }
}
