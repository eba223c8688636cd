/*
 * Edits a numeric tag's deviation alarm through five editor objects: an enable flag plus variance,
 * time-to-level-up, message and priority. Values flow both ways. Editor change events reach
 * HandlePropertyChanged, which re-raises the matching property name and writes the value into the
 * alarm. The alarm's changing and changed callbacks copy incoming values back into the editors.
 * The tag's deviation flag gates all of this: GetDeviationAlarm yields null while it is off, so
 * most alarm writes are skipped. Turning the flag on reruns InitializeProperties, turning it off
 * runs DisableProperties, and Dispose detaches the callbacks registered on the alarm.
 */
using System.ComponentModel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Alarm;
using Kernel.Tag;
using Editors.PropertyObjects;


namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// An instance built with a tag stays registered on that tag's alarm until Dispose runs. The
    /// parameterless form, which Clone reaches through Activator, has no tag and leaves every
    /// editor except the flag unset.
    /// </summary>
    public class TPropertyDeviationAlarm : INotifyPropertyChanged
        , IEnabledProperties
        , ICloneable, IComparable
        , ICommonTagProperty
        , IDisposable
    {
        /// <summary>
        /// With no tag, InitializeProperties returns at once, so only the enable flag exists until
        /// the property setters assign editors.
        /// </summary>
        public TPropertyDeviationAlarm()
        {
            this._isDeviationEnabled = new PropBool();
            this.InitializeProperties();
            this._isDeviationEnabled.PropertyChanged += HandlePropertyChanged;
        }

        /// <summary>
        /// A null tag is rejected with an ArgumentException. The flag's value is loaded before
        /// HandlePropertyChanged is attached, so loading it does not trigger enable or disable
        /// handling.
        /// </summary>
        public TPropertyDeviationAlarm(ITagNumeric tag)
        {
            if (tag == null)
                throw new ArgumentException("tag");
            this._tag = tag;
            this._isDeviationEnabled = new PropBool();
            // GetDeviationAlarm returns null while the tag's deviation flag is off, so the alarm's
            // IsEnabled is read only when that flag is on; otherwise the editor keeps its PropBool
            // default.
            if (this._tag.IsDeviationAlarmEnabled)
            {
                this._isDeviationEnabled.Value = this.GetDeviationAlarm().IsEnabled.ValueBool;
            }
            InitializeProperties();
            this._isDeviationEnabled.PropertyChanged += HandlePropertyChanged;
        }

        /// <summary>
        /// Runs from the tag constructor and each time the flag is switched on. On the first run
        /// each editor is created and filled from the alarm. On later runs the editors already
        /// exist, and for time-to-level-up, priority and message the direction reverses: their
        /// values are written into the alarm. The variance editor is only created and loaded once
        /// and is never pushed from here.
        /// </summary>
        private void InitializeProperties()
        {
            if (_tag == null)
                return;

            if (_deviationVariance == null)
            {
                // The variance editor's type follows the tag type: Float tags get a double editor
                // and Integer tags an int editor. The casts elsewhere in the class rely on this
                // pairing.
                if (_tag.StringType == EnumTagType.Float.ToString())
                {
                    _deviationVariance = new PropEditDoubleEnabled();
                }
                else if (_tag.StringType == EnumTagType.Integer.ToString())
                {
                    _deviationVariance = new PropEditIntEnabled();
                }
                // Loading from the alarm happens only when the tag's deviation flag is on;
                // otherwise the new editor keeps its default value.
                if (GetDeviationAlarm() != null)
                {
                    if (_tag.StringType == EnumTagType.Float.ToString())
                    {
                        ((PropEditDoubleEnabled)_deviationVariance).Value = GetDeviationAlarm().Variance.ValueReal;
                    }
                    else if (_tag.StringType == EnumTagType.Integer.ToString())
                    {
                        ((PropEditIntEnabled)_deviationVariance).Value = GetDeviationAlarm().Variance.ValueInt;
                    }
                }
            }

            // Both the load and the write-back are skipped when the alarm has no TimeToLevelUp
            // property.
            if (_deviationTimeToLevelUp == null)
            {
                _deviationTimeToLevelUp = new PropEditIntEnabled();
                if (GetDeviationAlarm() != null && GetDeviationAlarm().TimeToLevelUp != null)
                {
                    _deviationTimeToLevelUp.Value = GetDeviationAlarm().TimeToLevelUp.ValueInt;
                }
            }
            else if (GetDeviationAlarm() != null && GetDeviationAlarm().TimeToLevelUp != null)
            {
                GetDeviationAlarm().TimeToLevelUp.ValueInt = _deviationTimeToLevelUp.Value;
            }

            if (_deviationPriority == null)
            {
                _deviationPriority = new PropEditIntEnabled();
                if (GetDeviationAlarm() != null && GetDeviationAlarm().Priority != null)
                {
                    ((PropEditInt)_deviationPriority).Value = ((IAlarm)GetDeviationAlarm()).Priority.ValueInt;
                }
            }
            else if (GetDeviationAlarm() != null && GetDeviationAlarm().Priority != null)
            {
                ((IAlarm)GetDeviationAlarm()).Priority.ValueInt = ((PropEditInt)_deviationPriority).Value;
            }

            if (_deviationMessage == null)
            {
                _deviationMessage = new PropEditEnabled() { AcceptReservedWords = true };
                if (GetDeviationAlarm() != null && GetDeviationAlarm().Message != null)
                {
                    ((PropEdit)_deviationMessage).Text = ((IAlarm)GetDeviationAlarm()).Message.ValueString;
                }
            }
            else
            {
                // AcceptReservedWords is set again because the existing editor may have been
                // replaced through the DeviationMessage setter.
                _deviationMessage.AcceptReservedWords = true;
                if (GetDeviationAlarm() != null && GetDeviationAlarm().Message != null)
                {
                    ((IAlarm)GetDeviationAlarm()).Message.ValueString = ((PropEdit)_deviationMessage).Text;
                }
            }

            ((INotifyPropertyChanged) _deviationVariance).PropertyChanged += HandlePropertyChanged;
            // Handlers are added on every run. DisableProperties removes these same four, so
            // alternating off and on keeps one subscription per editor.
            _deviationPriority.PropertyChanged += HandlePropertyChanged;
            _deviationTimeToLevelUp.PropertyChanged += HandlePropertyChanged;
            _deviationMessage.PropertyChanged += HandlePropertyChanged;

            // The alarm's changing callbacks feed HandlePropertyChangingAlarm and its changed
            // callback feeds HandlePropertyAlarmChanged. This keeps the editors in step with edits
            // made on the alarm itself.
            if (GetDeviationAlarm() != null)
            {
                GetDeviationAlarm().Variance.RegisterOnChanging(HandlePropertyChangingAlarm);
                GetDeviationAlarm().TimeToLevelUp.RegisterOnChanging(HandlePropertyChangingAlarm);
                GetDeviationAlarm().IsEnabled.RegisterOnChanging(HandlePropertyChangingAlarm);
                GetDeviationAlarm().RegisterOnChanged(HandlePropertyAlarmChanged);
            }

            // The four editors follow the flag and are enabled or disabled together.
            if (_isDeviationEnabled.Value)
            {
                _deviationMessage.IsEnabled = true;
                _deviationPriority.IsEnabled = true;
                _deviationTimeToLevelUp.IsEnabled = true;
                _deviationVariance.IsEnabled = true;
            }
            else
            {
                _deviationMessage.IsEnabled = false;
                _deviationPriority.IsEnabled = false;
                _deviationTimeToLevelUp.IsEnabled = false;
                _deviationVariance.IsEnabled = false;
            }

            // CanPush is cleared on the alarm while the four change notifications are raised and
            // set back afterwards, so listeners reacting to them run while the alarm has CanPush
            // off.
            if (GetDeviationAlarm() != null)
                GetDeviationAlarm().CanPush = false;
            SetChanged("DeviationVariance");
            SetChanged("DeviationTimeToLevelUp");
            SetChanged("DeviationMessage");
            SetChanged("DeviationPriority");
            if (GetDeviationAlarm() != null)
                GetDeviationAlarm().CanPush = true;
        }

        /// <summary>
        /// Replacing the flag object also writes its value into the alarm's IsEnabled, but only
        /// while the tag's deviation flag is on.
        /// </summary>
        [AttributeDisplayName("DisplayName_IsEnabled")]
        [AttributeDescription("Description_IsEnabled")]
        [OrderAttribute(0)]
        public PropBool IsDeviationEnabled
        {
            get => _isDeviationEnabled;
            set
            {
                _isDeviationEnabled = value;
                if (this.GetDeviationAlarm() != null)
                {
                    this.GetDeviationAlarm().IsEnabled.ValueBool = value.Value;
                }
                this.SetChanged(nameof(IsDeviationEnabled));
            }
        }

        /// <summary>
        /// The value must be an int editor for Integer tags and a double editor for Float tags,
        /// because it is cast that way. _tag is read only after GetDeviationAlarm is non-null,
        /// which implies a tag exists.
        /// </summary>
        [AttributeDisplayName("DisplayName_Variance")]
        [OrderAttribute(1)]
        [AttributeDescription("Description_Variance")]
        public IPropertyEnabled DeviationVariance
        {
            get => _deviationVariance;
            set
            {
                _deviationVariance = value;
                if (GetDeviationAlarm() != null)
                {
                    if (_tag.StringType == EnumTagType.Integer.ToString())
                    {
                        this.GetDeviationAlarm().Variance.ValueInt = ((PropEditIntEnabled)value).Value;
                    }
                    if (_tag.StringType == EnumTagType.Float.ToString())
                    {
                        // The double editor's Value is unwrapped once more to get the double
                        // stored in ValueReal.
                        this.GetDeviationAlarm().Variance.ValueReal = ((PropEditDoubleEnabled)value).Value.Value;
                    }
                }
                this.SetChanged("DeviationVariance");
            }
        }

        /// <summary>
        /// Writes the new editor's value into the alarm's TimeToLevelUp when the alarm is
        /// reachable.
        /// </summary>
        [OrderAttribute(2)]
        [AttributeDescription("Description_TimeToLevelUp")]
        [AttributeDisplayName("DisplayName_TimeToLevelUp")]
        public PropEditIntEnabled DeviationTimeToLevelUp
        {
            get => _deviationTimeToLevelUp;
            set
            {
                _deviationTimeToLevelUp = value;
                if (this.GetDeviationAlarm() != null)
                {
                    GetDeviationAlarm().TimeToLevelUp.ValueInt = value.Value;
                }
                this.SetChanged("DeviationTimeToLevelUp");
            }
        }

        /// <summary>
        /// Copies the editor's Text into the alarm's Message through the IAlarm view of the alarm.
        /// </summary>
        [AttributeDescription("Description_Message")]
        [AttributeDisplayName("DisplayName_Message")]
        public PropEditEnabled DeviationMessage
        {
            get => _deviationMessage;
            set
            {
                _deviationMessage = value;
                if (this.GetDeviationAlarm() != null)
                {
                    ((IAlarm)this.GetDeviationAlarm()).Message.ValueString = ((PropEdit)value).Text;
                }
                this.SetChanged("DeviationMessage");
            }
        }

        /// <summary>
        /// Same pattern for Priority, read through the PropEditInt view of the editor.
        /// </summary>
        [AttributeDescription("Description_Priority")]
        [AttributeDisplayName("DisplayName_Priority")]
        public PropEditIntEnabled DeviationPriority
        {
            get => _deviationPriority;
            set
            {
                _deviationPriority = value;
                if (this.GetDeviationAlarm() != null)
                {
                    ((IAlarm)this.GetDeviationAlarm()).Priority.ValueInt = ((PropEditInt)value).Value;
                }
                this.SetChanged("DeviationPriority");
            }
        }

        /// <summary>
        /// Reverses the subscription and enabling steps of InitializeProperties: the four editors
        /// stop forwarding changes and are disabled. The same CanPush-bracketed notifications are
        /// then raised. HandlePropertyChanged calls this while the tag's flag is still on, so
        /// GetDeviationAlarm still reaches the alarm here.
        /// </summary>
        private void DisableProperties()
        {
            ((INotifyPropertyChanged) _deviationVariance).PropertyChanged -= this.HandlePropertyChanged;
            _deviationTimeToLevelUp.PropertyChanged -= this.HandlePropertyChanged;
            _deviationMessage.PropertyChanged -= this.HandlePropertyChanged;
            _deviationPriority.PropertyChanged -= this.HandlePropertyChanged;
            this._deviationVariance.IsEnabled = false;
            this._deviationTimeToLevelUp.IsEnabled = false;
            this._deviationMessage.IsEnabled = false;
            _deviationPriority.IsEnabled = false;

            if (this.GetDeviationAlarm() != null)
                this.GetDeviationAlarm().CanPush = false;
            this.SetChanged("DeviationVariance");
            this.SetChanged("DeviationTimeToLevelUp");
            this.SetChanged("DeviationMessage");
            this.SetChanged("DeviationPriority");
            if (this.GetDeviationAlarm() != null)
                this.GetDeviationAlarm().CanPush = true;
        }

        /// <summary>
        /// Обработка изменения свойства
        /// <param name="sender">объект</param>
        /// <param name="e">событие</param>
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Editors may raise IsCommonPropertyEqual; that name carries nothing for the alarm and
            // is ignored.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            // The sender is matched by reference against the five editors. Each match re-raises
            // the matching property name and copies that editor's value to the alarm; any other
            // sender is ignored.
            if (!ReferenceEquals(sender, this._deviationVariance))
            {
                if (!ReferenceEquals(sender, this._deviationTimeToLevelUp))
                {
                    if (!ReferenceEquals(sender, this._deviationMessage))
                    {
                        if (!ReferenceEquals(sender, this._deviationPriority))
                        {
                            if (!ReferenceEquals(sender, this._isDeviationEnabled))
                                return;
                            this.SetChanged(nameof(IsDeviationEnabled));

                            // Turning on: the tag's flag must be set before InitializeProperties,
                            // because GetDeviationAlarm returns null while it is off and nothing
                            // would be pushed to or registered on the alarm.
                            if (this._isDeviationEnabled.Value)
                            {
                                if (this._tag != null)
                                {
                                    this._tag.IsDeviationAlarmEnabled = true;
                                    this._tag.DeviationAlarm.IsEnabled.ValueBool = true;
                                }
                                this.InitializeProperties();
                                return;
                            }

                            // Turning off when the tag is already off does nothing, so a repeated
                            // false does not disable twice.
                            if (this._tag != null && !this._tag.IsDeviationAlarmEnabled)
                                return;
                            // DisableProperties runs before the tag's flag is cleared, so it can
                            // still reach the alarm to toggle CanPush.
                            this.DisableProperties();
                            if (this._tag != null)
                            {
                                this._tag.IsDeviationAlarmEnabled = false;
                                if (this._tag.DeviationAlarm != null)
                                {
                                    this._tag.DeviationAlarm.IsEnabled.ValueBool = false;
                                }
                            }
                            return;
                        }
                        else
                        {
                            this.SetChanged("DeviationPriority");
                            if(GetDeviationAlarm() != null)
                            {
                                ((IAlarm)GetDeviationAlarm()).Priority.ValueInt = ((PropEditInt)_deviationPriority).Value;
                            }
                            return;
                        }
                    }
                    else
                    {
                        this.SetChanged("DeviationMessage");
                        if(GetDeviationAlarm() != null)
                        {
                            ((IAlarm)GetDeviationAlarm()).Message.ValueString = ((PropEdit)_deviationMessage).Text;
                        }
                        return;
                    }
                }
                else
                {
                    this.SetChanged("DeviationTimeToLevelUp");
                    if(GetDeviationAlarm() != null)
                    {
                        GetDeviationAlarm().TimeToLevelUp.ValueInt = this._deviationTimeToLevelUp.Value;
                    }
                    return;
                }
            }
            else
            {
                this.SetChanged("DeviationVariance");
                if(GetDeviationAlarm() != null)
                {
                    // Only Integer and Float tags write a variance, each casting the editor to the
                    // type InitializeProperties created for that tag type.
                    if(_tag.StringType == EnumTagType.Integer.ToString())
                    {
                        GetDeviationAlarm().Variance.ValueInt = ((PropEditIntEnabled) this._deviationVariance).Value;
                    }
                    if (_tag.StringType == EnumTagType.Float.ToString())
                    {
                        GetDeviationAlarm().Variance.ValueReal = ((PropEditDoubleEnabled) this._deviationVariance).Value.Value;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Принимает изменение свойства аларма у тега
        /// <param name="alarm">аларм</param>
        /// <param name="propertyName">название свойства</param>
        /// <param name="value">значение</param>
        /// </summary>
        private bool HandlePropertyAlarmChanged(AbstractAlarm alarm, string propertyName, object value)
        {
            // Only Message and Priority are copied into the editors; other names are ignored, and
            // true is always returned. Setting an editor raises its change event, which sends the
            // same value back to the alarm through HandlePropertyChanged.
            switch (propertyName)
            {
                case "Message":
                    this._deviationMessage.Text = value.ToString();
                    break;
                case "Priority":
                    this._deviationPriority.Value = Convert.ToInt32(value);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Проверяет значение перед изменением
        /// <param name="property">свойство</param>
        /// <param name="index">номер</param>
        /// <param name="value">значение</param>
        /// </summary>
        private bool HandlePropertyChangingAlarm(ITagProperty property, int index, object value)
        {
            // Properties are identified by reference against the alarm's own IsEnabled, Variance
            // and TimeToLevelUp. Every path returns true, so no change is refused. For example,
            // when the alarm's IsEnabled changes to false, the flag editor is set to false. If the
            // flag then raises its change event, HandlePropertyChanged disables the editors and
            // clears the tag's flag.
            if (property == this.GetDeviationAlarm().IsEnabled)
            {
                this._isDeviationEnabled.Value = Convert.ToBoolean(value);
                return true;
            }
            if (property == this.GetDeviationAlarm().Variance)
            {
                // The incoming value is converted to double for Float tags and to int for Integer
                // tags; an incoming 5, say, becomes 5.0 in the double editor.
                if (_tag.StringType == EnumTagType.Float.ToString())
                {
                    ((PropEditDoubleEnabled)this._deviationVariance).Value = Convert.ToDouble(value);
                    return true;
                }

                if (_tag.StringType == EnumTagType.Integer.ToString())
                {
                    ((PropEditIntEnabled)this._deviationVariance).Value = Convert.ToInt32(value);
                }
                return true;
            }
            if (property == this.GetDeviationAlarm().TimeToLevelUp)
            {
                this._deviationTimeToLevelUp.Value = Convert.ToInt32(value);
            }
            return true;
        }

        /// <summary>
        /// Выполняет связь с алармом тега
        /// </summary>
        private IDeviationAlarm GetDeviationAlarm()
        {
            // Returns null when there is no tag or the tag's deviation flag is off, which is why
            // callers check before touching the alarm.
            if (_tag == null)
                return null;
            if (_tag.IsDeviationAlarmEnabled == false)
                return null;
            return _tag.DeviationAlarm;
        }

        /// <summary>
        /// Hidden from browsing; writes are discarded and reads give null.
        /// </summary>
        [BrowsableAttribute(false)]
        public string LayoutValue { set { } get => null; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name; with no subscribers nothing happens.
        /// </summary>
        protected void SetChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }


        /// <summary>
        /// Событие на изменение любого свойства
        /// <param name="handler">делегат</param>
        /// </summary>
        public virtual void RegisterOnPropertyChanged(
            PropertyChangedEventHandler handler)
        {
            // Any delegate with the same method is removed first, so one method is subscribed at
            // most once through this call. Matching is by Method only, so a handler of that method
            // bound to another instance is removed too.
            if (this.PropertyChanged != null)
                this.UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Событие на изменение любого свойства
        /// <param name="handler">делегат</param>
        /// </summary>
        public virtual void UnregisterOnPropertyChanged(
            PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
                return;
            // GetInvocationList returns a snapshot array, so removing delegates inside the loop
            // does not disturb the iteration.
            foreach (var @delegate in this.PropertyChanged.GetInvocationList())
            {
                if (@delegate.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler) @delegate;
                }
            }
        }

        /// <summary>
        /// Слушание на предопубликацию события об изменении отдельного свойства тега
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// предопубликация
        /// <param name="prop">Variance/TimeToLevelUp</param>
        /// </summary>
        protected void SetChanging(string prop)
        {
            // Raises PropertyChanging for the given name; with no subscribers nothing happens.
            if (PropertyChanging == null)
                return;
            PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Событие предопубликации
        /// <param name="handler">делегат</param>
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Follows the same replace-by-method rule as RegisterOnPropertyChanged: earlier
            // delegates with the handler's method are dropped before it is added.
            if (PropertyChanging != null)
            {
                var array = PropertyChanging.GetInvocationList();
                for (int index = 0; index < array.Length; ++index)
                {
                    Delegate @delegate = array[index];
                    if (@delegate.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler) @delegate;
                    }
                }
            }
            PropertyChanging += handler;
        }

        /// <summary>
        /// Снять
        /// <param name="handler">делегат</param>
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Removes every delegate whose method equals the handler's, whatever its target
            // instance.
            if (PropertyChanging == null)
                return;
            var array = PropertyChanging.GetInvocationList();
            for (int index = 0; index < array.Length; ++index)
            {
                Delegate @delegate = array[index];
                if (@delegate.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler) @delegate;
                }
            }
        }

        /// <summary>
        /// The copy is built through the parameterless constructor, so it has no tag. The setters
        /// then store cloned editors without reaching any alarm, giving a detached set of values.
        /// </summary>
        public object Clone()
        {
            TPropertyDeviationAlarm clone = (TPropertyDeviationAlarm) Activator.CreateInstance(this.GetType());
            clone.IsDeviationEnabled = this.IsDeviationEnabled.Clone() as PropBool;
            clone.DeviationVariance = ((ICloneable)this.DeviationVariance).Clone() as IPropertyEnabled;
            clone.DeviationTimeToLevelUp = this.DeviationTimeToLevelUp.Clone() as PropEditIntEnabled;
            clone.DeviationMessage = this.DeviationMessage.Clone() as PropEditEnabled;
            clone.DeviationPriority = this.DeviationPriority.Clone() as PropEditIntEnabled;
            return clone;
        }

        /// <summary>
        /// Acts as an equality test rather than an ordering. It returns 0 only when obj is this
        /// type and all five editors compare equal, and 1 otherwise, never a negative number. A
        /// null or other-type obj also gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            var p = obj as TPropertyDeviationAlarm;

            if (p == null)
                return 1;

            if (p.IsDeviationEnabled.CompareTo(this.IsDeviationEnabled) != 0)
                return 1;

            if (p.DeviationMessage.CompareTo(this.DeviationMessage) != 0)
                return 1;

            if (p.DeviationPriority.CompareTo(this.DeviationPriority) != 0)
                return 1;

            if (((IComparable)p.DeviationVariance).CompareTo(DeviationVariance) != 0)
                return 1;

            if (p.DeviationTimeToLevelUp.CompareTo(this.DeviationTimeToLevelUp) != 0)
                return 1;

            return 0;
        }

        /// <summary>
        /// The tag whose deviation alarm is edited; null for instances made by the parameterless
        /// constructor.
        /// </summary>
        private ITagNumeric _tag;
        
        /// <summary>
        /// Установка значений свойств
        /// </summary>
        public virtual void SetValue(object newValue, string propertyName)
        {
            // Copies one named value from another instance into the matching editor. Any other
            // type of newValue, or an unknown name, is ignored. Time-to-level-up is selected by
            // the name "DeviationTime".
            if (!(newValue is TPropertyDeviationAlarm source))
                return;
            if (propertyName == "IsDeviationEnabled")
            {
                ((PropBool) this._isDeviationEnabled).SetValue((object) source._isDeviationEnabled, "Value");
            }
            else if (propertyName == "DeviationTime")
            {
                ((PropEditInt) (PropEditIntEnabled) this._deviationTimeToLevelUp).SetValue((object) source._deviationTimeToLevelUp, "Value");
            }
            else if (propertyName == "DeviationVariance")
            {
                // The variance is copied using the editor type that matches this instance's tag,
                // so _tag must be set when this name is used.
                if (_tag.StringType == EnumTagType.Integer.ToString())
                {
                    ((PropEditInt) (PropEditIntEnabled) this._deviationVariance).SetValue((object) source._deviationVariance, "Value");
                }
                if (_tag.StringType == EnumTagType.Float.ToString())
                {
                    ((PropEditDouble) (PropEditDoubleEnabled) this._deviationVariance).SetValue((object) source._deviationVariance, "Value");
                }
            }
            else if (propertyName == "DeviationMessage")
            {
                ((PropEdit) this._deviationMessage).SetValue((object) source._deviationMessage, "Text");
            }
            else
            {
                if (!(propertyName == "DeviationPriority"))
                    return;
                ((PropEditInt) (PropEditIntEnabled) this._deviationPriority).SetValue((object) source._deviationPriority, "Value");
            }
        }

        /// <summary>
        /// Отдает список названий свойств, имеющих тип PropEdit для enable
        /// </summary>
        public List<string> GetPropertiesNamesToEnabled()
        {
            // This lists the public properties whose type is IPropertyEnabled or implements it. These are
            // the properties the enabled state is applied to.
            return this.GetType().GetProperties().Where<PropertyInfo>(
                (oProperty =>
                    oProperty.PropertyType.Equals(typeof(IPropertyEnabled))
                    || oProperty.PropertyType.GetInterfaces().Contains(typeof(IPropertyEnabled)))).Select<PropertyInfo, string>(oProperty => oProperty.Name).ToList<string>();
        }

        /// <summary>
        /// Отдает название IsEnabled свойства
        /// </summary>
        public virtual string GetIsEnabledPropertyName()
        {
            // Returns the name of the single public property typed exactly PropBool, or "" when
            // there are none or several. In this class that is IsDeviationEnabled, since IsEnabled
            // is a plain bool; a derived type that adds another PropBool property gets "".
            List<string> boolPropertyNames;
            if ((boolPropertyNames = this.GetType().GetProperties().Where<PropertyInfo>(
                    (oProperty => oProperty.PropertyType == typeof(PropBool)))
                .Select<PropertyInfo, string>(oField => oField.Name).ToList<string>())
                .Count != 1)
                return "";
            return boolPropertyNames[0];
        }

        /// <summary>
        /// The enable flag; its change event drives InitializeProperties and DisableProperties
        /// through HandlePropertyChanged.
        /// </summary>
        private PropBool _isDeviationEnabled;

        /// <summary>
        /// Значимость
        /// </summary>
        private IPropertyEnabled _deviationVariance;
        
        /// <summary>
        /// Отсрочка
        /// </summary>
        private PropEditIntEnabled _deviationTimeToLevelUp;

        /// <summary>
        /// Сообщение
        /// </summary>
        private PropEditEnabled _deviationMessage;

        /// <summary>
        /// Важность
        /// </summary>
        private PropEditIntEnabled _deviationPriority;
        

        // fields for properties IsCommonPropertyEqual
        private bool _isCommonPropertyEqual = true;

        // fields for properties IsSampleProperty
        private bool _isSampleProperty;

        /// <summary>
        /// Hidden from browsing; raises IsCommonPropertyEqual only when the value actually changes.
        /// </summary>
        [BrowsableAttribute(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return this._isCommonPropertyEqual;
            }
            set
            {
                if ((this._isCommonPropertyEqual == value))
                {
                    return;
                }
                this._isCommonPropertyEqual = value;
                this.SetChanged("IsCommonPropertyEqual");
            }
        }
        
        /// <summary>
        /// A plain hidden flag that raises no change notification.
        /// </summary>
        [BrowsableAttribute(false)]
        public virtual bool IsSampleProperty
        {
            get
            {
                return this._isSampleProperty;
            }
            set
            {
                this._isSampleProperty = value;
            }
        }

        private bool _disposed;

        /// <summary>
        /// Sets the flag's value and switches all four editors together. Writing the flag's Value
        /// can also reach HandlePropertyChanged through its change event, which then enables or
        /// disables the tag's alarm as well.
        /// </summary>
        [BrowsableAttribute(false)]
        public bool IsEnabled
        {
            get { return this._isDeviationEnabled.Value; }
            set
            {
                this._isDeviationEnabled.Value = value;
                
                if (_isDeviationEnabled.Value)
                {
                    this._deviationMessage.IsEnabled = true;
                    _deviationPriority.IsEnabled = true;
                    this._deviationTimeToLevelUp.IsEnabled = true;
                    this._deviationVariance.IsEnabled = true;
                }
                else
                {
                    this._deviationMessage.IsEnabled = false;
                    _deviationPriority.IsEnabled = false;
                    this._deviationTimeToLevelUp.IsEnabled = false;
                    this._deviationVariance.IsEnabled = false;
                }
                
            }
        }

        // Для сборщика мусора
        /// <summary>
        /// Освобождает ресурсы вызовом виртуального метода Dispose
        /// </summary>
        public virtual void Dispose()
        {
            // The class declares no finalizer, so SuppressFinalize only matters for derived types
            // that add one.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождает ресурсы
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose returns here, so the editors are not disposed twice.
            if (_disposed)
                return;
            if (disposing)
            {
                // Alarm callbacks are removed only while the tag's flag is on, since
                // GetDeviationAlarm is null otherwise.
                if (GetDeviationAlarm() != null)
                {
                    GetDeviationAlarm().UnregisterOnChanged(HandlePropertyAlarmChanged);
                    GetDeviationAlarm().Variance.UnregisterOnChanging(HandlePropertyChangingAlarm);
                    GetDeviationAlarm().TimeToLevelUp.UnregisterOnChanging(HandlePropertyChangingAlarm);
                    GetDeviationAlarm().IsEnabled.UnregisterOnChanging(HandlePropertyChangingAlarm);
                }
                // Each editor is disposed and its field cleared, so the editor properties return
                // null afterwards.
                _isDeviationEnabled.Dispose();
                _isDeviationEnabled = null;
                _deviationVariance.Dispose();
                _deviationVariance = null;
                _deviationTimeToLevelUp.Dispose();
                _deviationTimeToLevelUp = null;
                _deviationMessage.Dispose();
                _deviationMessage = null;
                _deviationPriority.Dispose();
                _deviationPriority = null;
            }
            _disposed = true;
            
        }
    }
}
