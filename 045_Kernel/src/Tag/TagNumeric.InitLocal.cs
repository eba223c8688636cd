/*
 * Builds the numeric tag's own properties (minimum, maximum, engineering units, set point and
 * alarm-active flag) through AddProperty and GetProperty, and keeps the fetched objects in the
 * backing fields. Minimum and maximum get type-based defaults only when their field was null
 * before the call. It then hooks change handlers onto the value, limits and alarm-active property.
 * Each alarm object that is present is bound to this tag and given its alarm type.
 */
using Kernel.Alarm;

namespace Kernel.Tag
{
  /// <summary>
  /// Abstract class creating a new Tag for props numeric
  /// </summary>
  public abstract partial class TagNumeric : AbstractTag, ITagNumeric
  {
    /// <summary>
    /// Method called internally to initialize the properties
    /// </summary>
    protected void InitLocal()
    {
      // The null test has to happen before the field is reassigned below, so the flag records
      // whether a minimum existed beforehand.
      bool flag = false;//vSuccess
      if (_minValue == null)//oPropMinValue
      {
        flag = true;//vSuccess
      }
      // The result of AddProperty is handed to GetProperty and cast to TagProperty. The field then
      // holds whatever GetProperty returns rather than the value passed in.
      _minValue = (TagProperty)GetProperty(AddProperty(9, _minValue, Type));//oPropMinValue
      // Defaults are written only when the minimum was null beforehand, so an existing minimum is
      // kept. For example, a new Float tag gets float.MinValue and a new Integer tag gets
      // Int32.MinValue. Other tag types get no default.
      if (flag)//vSuccess
      {
        if (Type == EnumTagType.Float)
        {
          _minValue.Value = float.MinValue;//oPropMinValue
        }
        else if (Type == EnumTagType.Integer)
        {
          _minValue.ValueInt = Int32.MinValue;//oPropMinValue
        }
      }

      flag = false;//vSuccess
      if (_maxValue == null)//oPropMaxValue
      {
        flag = true;//vSuccess
      }
      // Same pattern as the minimum: a new Float maximum becomes float.MaxValue, a new Integer
      // maximum becomes int.MaxValue, and an existing maximum stays unchanged.
      _maxValue = (TagProperty)GetProperty(AddProperty(10, _maxValue, Type));//oPropMaxValue
      if (flag)//vSuccess
      {
        if (Type == EnumTagType.Float)
        {
          _maxValue.Value = float.MaxValue;//oPropMaxValue
        }
        else if (Type == EnumTagType.Integer)
        {
          _maxValue.ValueInt = int.MaxValue;//oPropMaxValue
        }
      }

      flag = false;//vSuccess
      // Engineering units are registered as a String property whatever the tag type is, and
      // receive no default.
      _engUnits = (TagProperty)GetProperty(AddProperty(11,_engUnits, EnumTagType.String));//oPropEU

      // The set point is also registered with the String type.
      _setPoint = (TagProperty)GetProperty(AddProperty(115, _setPoint, EnumTagType.String));//oPropSP
      // An empty or null set point string is replaced by 0 through Value, so the set point never
      // starts blank.
      if (string.IsNullOrEmpty(_setPoint.ValueString))//oPropSP
      {
        _setPoint.Value = 0;//oPropSP
      }

      // The handlers are attached only after the minimum and maximum properties have been fetched
      // above.
      Value.RegisterOnChanging(new PropertyChangingHandler(ValueChanging));//oPropValue.OnChanging
      MaxValue.RegisterOnChanging(new PropertyChangingHandler(MinMaxValueChanging));//oPropMaxValue.OnChanging
      // Minimum and maximum share one handler, MinMaxValueChanging.
      MinValue.RegisterOnChanging(new PropertyChangingHandler(MinMaxValueChanging));//oPropMinValue.OnChanging

      // Every alarm block below follows one pattern. At runtime an enabled alarm gets
      // initProperties(this) and a disabled one only SetTag(this). Outside runtime neither call is
      // made.
      if (_limitAlarmLoLo != null)//oAlmLoLo
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_limitAlarmLoLo.IsEnabled.ValueBool)
          {
            _limitAlarmLoLo.initProperties(this);//oAlmLoLo.InitProperties
          }
          else
          {
            _limitAlarmLoLo.SetTag(this);//oAlmLoLo.SetTag
          }
        }
        // AlarmType is assigned in every mode, so a configured alarm carries its kind even when it
        // is not bound to the tag.
        _limitAlarmLoLo.AlarmType = AlarmFields.LoLo;
      }

      if (_limitAlarmLo != null)//oAlmLo
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_limitAlarmLo.IsEnabled.ValueBool)//oAlmLo.IsEnabled
          {
            _limitAlarmLo.initProperties(this);//oAlmLo.InitProperties
          }
          else
          {
            _limitAlarmLo.SetTag(this);//oAlmLo.SetTag
          }
        }
        _limitAlarmLo.AlarmType = AlarmFields.Lo;
      }

      if (_limitAlarmHi != null)//oAlmHi
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_limitAlarmHi.IsEnabled.ValueBool)//oAlmHi.IsEnabled
          {
            _limitAlarmHi.initProperties(this);//oAlmHi.InitProperties
          }
          else
          {
            _limitAlarmHi.SetTag(this);//oAlmHi.SetTag
          }
        }
        _limitAlarmHi.AlarmType = AlarmFields.Hi;
      }

      if (_limitAlarmHiHi != null)//oAlmHiHi
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_limitAlarmHiHi.IsEnabled.ValueBool)//oAlmHiHi.IsEnabled
          {
            _limitAlarmHiHi.initProperties(this);//oAlmHiHi.InitProperties
          }
          else
          {
            _limitAlarmHiHi.SetTag(this);//oAlmHiHi.SetTag
          }
        }
        _limitAlarmHiHi.AlarmType = AlarmFields.HiHi;
      }

      if (_deviationAlarm != null)//oAlmDev
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_deviationAlarm.IsEnabled.ValueBool)//oAlmDev.IsEnabled
          {
            _deviationAlarm.initProperties(this);//oAlmDev.InitProperties
          }
          else
          {
            _deviationAlarm.SetTag(this);//oAlmDev.SetTag
          }
        }
        _deviationAlarm.AlarmType = AlarmFields.Deviation;
      }

      if (_freezeAlarm != null)//oAlmFrz
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_freezeAlarm.IsEnabled.ValueBool)//oAlmFrz.IsEnabled
          {
            _freezeAlarm.initProperties(this);//oAlmFrz.InitProperties
          }
          else
          {
            _freezeAlarm.SetTag(this);//oAlmFrz.SetTag
          }
        }
        _freezeAlarm.AlarmType = AlarmFields.Freeze;
      }

      // The enabled check here reads the WatchDogAlarm property, while the calls that follow use
      // the _watchDogAlarm field.
      if (_watchDogAlarm != null)//oAlmWDog
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (WatchDogAlarm.IsEnabled.ValueBool)//oAlmWDog.IsEnabled
          {
            _watchDogAlarm.initProperties(this);//oAlmWDog.InitProperties
          }
          else
          {
            _watchDogAlarm.SetTag(this);//oAlmWDog.SetTag
          }
        }
        _watchDogAlarm.AlarmType = AlarmFields.WatchDog;
      }

      if (_enumerationAlarm != null)//oAlmEnum
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (_enumerationAlarm.IsEnabled.ValueBool)//oAlmEnum.IsEnabled
          {
            _enumerationAlarm.initProperties(this);//oAlmEnum.InitProperties
          }
          else
          {
            _enumerationAlarm.SetTag(this);//oAlmEnum.SetTag
          }
        }
        _enumerationAlarm.AlarmType = AlarmFields.Enumeration;
      }

      // The alarm-active flag is registered as a Boolean property and fetched back like the
      // properties above.
      _alarmActive = (TagProperty)GetProperty(AddProperty(114, _alarmActive, EnumTagType.Boolean));//oPropSimScale
      // AlarmActiveChanging is attached last, after every alarm present has been handled.
      _alarmActive.RegisterOnChanging(new PropertyChangingHandler(AlarmActiveChanging));//oPropSimScale.OnChanging
    }
  }
}
