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
      // Defaults are applied only when the property did not exist before this call, so limits
      // restored from stored data are kept and not overwritten.
      bool flag = false;//vSuccess
      if (_minValue == null)//oPropMinValue
      {
        flag = true;//vSuccess
      }
      _minValue = (TagProperty)GetProperty(AddProperty((byte)9, _minValue, Type));//oPropMinValue
      if (flag)//vSuccess
      {
        if (Type == EnumTagType.Float)
        {
          // For Float the full float range is used, so the default limits never restrict a new
          // value.
          _minValue.Value = float.MinValue;//oPropMinValue
        }
        else if (Type == EnumTagType.Integer)
        {
          // Integer tags store the limit through ValueInt; tag types other than Float and Integer
          // get no default limit.
          _minValue.ValueInt = Int32.MinValue;//oPropMinValue
        }
      }

      flag = false;//vSuccess
      if (_maxValue == null)//oPropMaxValue
      {
        flag = true;//vSuccess
      }
      _maxValue = (TagProperty)GetProperty(AddProperty((byte)10, _maxValue, Type));//oPropMaxValue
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
      fbnv4Sg5lk = (TagProperty)GetProperty(AddProperty((byte)11,fbnv4Sg5lk, EnumTagType.String));//oPropEU

      KvPvTyhAyQ = (TagProperty)GetProperty(AddProperty((byte)115, KvPvTyhAyQ, EnumTagType.String));//oPropSP
      // A setpoint that is null or empty is reset to 0, so later use of the setpoint always finds
      // a value.
      if (string.IsNullOrEmpty(KvPvTyhAyQ.ValueString))//oPropSP
      {
        KvPvTyhAyQ.Value = 0;//oPropSP
      }

      // Handlers are attached after the limit properties exist, because MaxValue and MinValue must
      // be non-null before registration.
      Value.RegisterOnChanging(new PropertyChangingHandler(ValueChanging));//oPropValue.OnChanging
      MaxValue.RegisterOnChanging(new PropertyChangingHandler(MinMaxValueChanging));//oPropMaxValue.OnChanging
      MinValue.RegisterOnChanging(new PropertyChangingHandler(MinMaxValueChanging));//oPropMinValue.OnChanging

      // Each alarm follows the same rule: outside runtime it only gets its AlarmType; at runtime
      // an enabled alarm gets full initialization, while a disabled one is only linked to this
      // tag.
      if (BFUvO3LWWU != null)//oAlmLoLo
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (BFUvO3LWWU.IsEnabled.ValueBool)
          {
            BFUvO3LWWU.initProperties(this);//oAlmLoLo.InitProperties
          }
          else
          {
            BFUvO3LWWU.SetTag(this);//oAlmLoLo.SetTag
          }
        }
        // AlarmType is set whether or not the program is at runtime, so configuration tools still
        // see the alarm kind.
        BFUvO3LWWU.AlarmType = AlarmFields.LoLo;
      }

      if (l3ZvvRCEne != null)//oAlmLo
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (l3ZvvRCEne.IsEnabled.ValueBool)//oAlmLo.IsEnabled
          {
            l3ZvvRCEne.initProperties(this);//oAlmLo.InitProperties
          }
          else
          {
            l3ZvvRCEne.SetTag(this);//oAlmLo.SetTag
          }
        }
        l3ZvvRCEne.AlarmType = AlarmFields.Lo;
      }

      if (X8PvLWcjkf != null)//oAlmHi
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (X8PvLWcjkf.IsEnabled.ValueBool)//oAlmHi.IsEnabled
          {
            X8PvLWcjkf.initProperties(this);//oAlmHi.InitProperties
          }
          else
          {
            X8PvLWcjkf.SetTag(this);//oAlmHi.SetTag
          }
        }
        X8PvLWcjkf.AlarmType = AlarmFields.Hi;
      }

      if (RKmv8BelSk != null)//oAlmHiHi
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (RKmv8BelSk.IsEnabled.ValueBool)//oAlmHiHi.IsEnabled
          {
            RKmv8BelSk.initProperties(this);//oAlmHiHi.InitProperties
          }
          else
          {
            RKmv8BelSk.SetTag(this);//oAlmHiHi.SetTag
          }
        }
        RKmv8BelSk.AlarmType = AlarmFields.HiHi;
      }

      if (YM0vSNiVbn != null)//oAlmDev
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (YM0vSNiVbn.IsEnabled.ValueBool)//oAlmDev.IsEnabled
          {
            YM0vSNiVbn.initProperties(this);//oAlmDev.InitProperties
          }
          else
          {
            YM0vSNiVbn.SetTag(this);//oAlmDev.SetTag
          }
        }
        YM0vSNiVbn.AlarmType = AlarmFields.Deviation;
      }

      if (mEsvyf9tnT != null)//oAlmFrz
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (mEsvyf9tnT.IsEnabled.ValueBool)//oAlmFrz.IsEnabled
          {
            mEsvyf9tnT.initProperties(this);//oAlmFrz.InitProperties
          }
          else
          {
            mEsvyf9tnT.SetTag(this);//oAlmFrz.SetTag
          }
        }
        mEsvyf9tnT.AlarmType = AlarmFields.Freeze;
      }

      if (FQ3vfHvoZi != null)//oAlmWDog
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          // The enabled check reads WatchDogAlarm rather than the field used in the other calls on
          // this alarm, so the two must refer to the same object.
          if (WatchDogAlarm.IsEnabled.ValueBool)//oAlmWDog.IsEnabled
          {
            FQ3vfHvoZi.initProperties(this);//oAlmWDog.InitProperties
          }
          else
          {
            FQ3vfHvoZi.SetTag(this);//oAlmWDog.SetTag
          }
        }
        FQ3vfHvoZi.AlarmType = AlarmFields.WatchDog;
      }

      if (g0ivcf2yV4 != null)//oAlmEnum
      {
        if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
        {
          if (g0ivcf2yV4.IsEnabled.ValueBool)//oAlmEnum.IsEnabled
          {
            g0ivcf2yV4.initProperties(this);//oAlmEnum.InitProperties
          }
          else
          {
            g0ivcf2yV4.SetTag(this);//oAlmEnum.SetTag
          }
        }
        g0ivcf2yV4.AlarmType = AlarmFields.Enumeration;
      }

      // The SimScale property is created last, and changes to it are routed to
      // AlarmActiveChanging.
      Jrav35Les8 = (TagProperty)GetProperty(AddProperty((byte)114, Jrav35Les8, EnumTagType.Boolean));//oPropSimScale
      Jrav35Les8.RegisterOnChanging(new PropertyChangingHandler(AlarmActiveChanging));//oPropSimScale.OnChanging
    }
  }
}
