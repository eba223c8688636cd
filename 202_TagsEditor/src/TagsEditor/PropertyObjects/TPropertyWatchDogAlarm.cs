/*
 * Presents a numeric tag's watchdog alarm settings (enabled flag, time, message and priority) as
 * four editable property objects and keeps them in step with the alarm in both directions. Edits
 * made on the property objects reach PropertyChangedHandler, which raises this object's
 * PropertyChanged and writes the new value into the alarm. Changes made on the alarm come back
 * through the registered alarm and tag-property callbacks, which set the property objects. The
 * alarm is reached only through getWatchDog, which yields nothing while the tag is absent or its
 * watchdog alarm is switched off, so every write to the alarm is skipped in that state. Switching
 * the enabled flag runs AddProperty or RemoveProperty, which hook or unhook the three edits and
 * enable or disable them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Kernel.Alarm;
using System.Reflection;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;
using Editors.PropertyObjects;

namespace TagsEditor.PropertyObjects
{
	public class TPropertyWatchDogAlarm : INotifyPropertyChanged, INotifyPropertyChanging, IEnabledProperties, ICloneable, IComparable, ICommonTagProperty, IDisposable
	{
        #region Fields

        /// <summary>
        /// Source of the alarm. It is null for instances built by the parameterless constructor,
        /// including every clone, and then the property objects are never linked to an alarm.
        /// </summary>
        private Kernel.Tag.ITagNumeric tag;
        /// <summary>
        /// Its Value decides whether the three edits below are enabled. Its PropertyChanged is
        /// hooked in the constructors, while the other three are hooked in AddProperty.
        /// </summary>
        private PropBool isWatchDogEnabled;
        private PropEditIntEnabled watchDogTime;
        private PropEditEnabled watchDogMessage;
        private PropEditIntEnabled watchDogPriority;


        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Starts as true in both constructors and changes only through IsCommonPropertyEqual.
        /// </summary>
        private bool isEqual;
        private bool IsSample;
        /// <summary>
        /// Makes any second Dispose call return at once.
        /// </summary>
        private bool isDisposed;

        #endregion

        #region Properties

        [OrderAttribute(0)]
        [AttributeDescription("Description_IsEnabled")]
        [AttributeDisplayName("DisplayName_IsEnabled")]
        public PropBool IsWatchDogEnabled
        {
            get { return this.isWatchDogEnabled; }
            // Replaces the whole property object, copies its value into the alarm when getWatchDog
            // yields one, and then notifies under this property's name.
            set 
            {
                this.isWatchDogEnabled = value;

                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().IsEnabled.ValueBool = value.Value;
                }

                SetChanged("IsWatchDogEnabled");
            }
        }
	
        [AttributeDisplayName("DisplayName_Time")]
        [OrderAttribute(1)]
        [AttributeDescription("Description_Time")]
		public PropEditIntEnabled WatchDogTime
		{
		    get 
            {
                return this.watchDogTime;
            }
		    // Same pattern as IsWatchDogEnabled: the new object's Value goes into the alarm's
		    // Time.
		    set
		    {
                this.watchDogTime = value;

		        if (this.getWatchDog() != null)
		        {
		            this.getWatchDog().Time.ValueInt = value.Value;
		        }

                SetChanged("WatchDogTime");
		    }
		}

        [AttributeDisplayName("DisplayName_Message")]
        [AttributeDescription("Description_Message")]
        public PropEditEnabled WatchDogMessage
        {
            get { return this.watchDogMessage; }
            // The message is carried by Text rather than Value, both here and in the alarm write
            // below.
            set 
            {
                this.watchDogMessage = value;

                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().Message.ValueString = value.Text;
                }

                SetChanged("WatchDogMessage");
            }
        }

		[AttributeDescription("Description_Priority")]
        [AttributeDisplayName("DisplayName_Priority")]
		public PropEditIntEnabled WatchDogPriority
		{
		    get 
            {
                return this.watchDogPriority;
            }
		    // Same pattern as WatchDogTime, but the value goes into the alarm's Priority.
		    set
		    {
                this.watchDogPriority = value;

		        if (this.getWatchDog() != null)
		        {
		            this.getWatchDog().Priority.ValueInt = value.Value;
		        }

                SetChanged("WatchDogPriority");
		    }
		}

        [System.ComponentModel.Browsable(false)]
        public string LayoutValue
        {
            // Always reads as null and discards writes. The property is hidden from property
            // browsing.
            get { return null; }
            set { }
        }

        #endregion

        /// <summary>
        /// Builds a detached instance with no tag. Because getWatchDog yields null, AddProperty
        /// only creates the three edits with default values and sets their enabled state from the
        /// new PropBool's Value. Clone relies on this constructor.
        /// </summary>
        public TPropertyWatchDogAlarm()
        {
            this.isEqual = true;

            this.isWatchDogEnabled = new PropBool();

            this.AddProperty();

            this.IsWatchDogEnabled.PropertyChanged += this.PropertyChangedHandler;
        }
        
        /// <summary>
        /// Binds to a tag and throws ArgumentException when tag is null.
        /// </summary>
        public TPropertyWatchDogAlarm(Kernel.Tag.ITagNumeric tag)
        {
            this.isEqual = true;

            if (tag == null)
            {
                throw new ArgumentException("tag");
            }

            this.tag = tag;

            this.isWatchDogEnabled = new PropBool();

            // The flag is read from the alarm only while the tag reports its watchdog alarm as on.
            // Otherwise it keeps the new PropBool's default.
            if (this.tag.IsWatchDogAlarmEnabled)
            {
                this.isWatchDogEnabled.Value = this.getWatchDog().IsEnabled.ValueBool;
            }

            // Must run after the flag is set, because AddProperty loads the edits from the alarm
            // and enables or disables them according to that flag.
            this.AddProperty();

            // Hooked only after the flag was given its starting value, so that assignment cannot
            // reach PropertyChangedHandler and run AddProperty a second time.
            this.IsWatchDogEnabled.PropertyChanged += this.PropertyChangedHandler;
        }

        /// <summary>
        /// Disposing the property
        /// </summary>
        public virtual void Dispose()
        {
            this.Dispose(true);

            System.GC.SuppressFinalize(this);

        }

        /// <summary>
        /// Unhooks the three alarm callbacks while getWatchDog can still reach the alarm, then
        /// disposes and clears the four property objects. After this call, the property getters
        /// return null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().Time.UnregisterOnChanging(this.onTagPropertyChanging);
                    this.getWatchDog().UnregisterOnChanged(this.onAlarmPropertyChanged);
                    this.getWatchDog().IsEnabled.UnregisterOnChanging(this.onTagPropertyChanging);
                }

                this.isWatchDogEnabled.Dispose();
                this.isWatchDogEnabled = null;

                this.watchDogTime.Dispose();
                this.watchDogTime = null;

                this.watchDogPriority.Dispose();
                this.watchDogPriority = null;

                this.watchDogMessage.Dispose();
                this.watchDogMessage = null;
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// Creates the inner property objects if needed, synchronizes them with the watch dog alarm and subscribes to changes
        /// </summary>
        private void AddProperty()
        {
            // Each edit follows the same rule. A missing edit is created and loaded from the
            // alarm. An existing edit is written into the alarm instead. Example: a time of 30
            // kept in the edit while the alarm was off becomes the alarm's Time when the alarm is
            // switched back on.
            if (this.watchDogPriority == null)
            {
                this.watchDogPriority = new PropEditIntEnabled();

                if (this.getWatchDog() != null && this.getWatchDog().Priority != null)
                {
                    this.watchDogPriority.Value = this.getWatchDog().Priority.ValueInt;
                }
            }
            else if (this.getWatchDog() != null && this.getWatchDog().Priority != null)
            {
                this.getWatchDog().Priority.ValueInt = this.watchDogPriority.Value;
            }

            if (this.watchDogMessage == null)
            {
                // AcceptReservedWords is set on both paths, so the message edit accepts reserved
                // words whether it is new or reused.
                this.watchDogMessage = new PropEditEnabled() { AcceptReservedWords = true };

                if (this.getWatchDog() != null && this.getWatchDog().Message != null)
                {
                    this.watchDogMessage.Text = this.getWatchDog().Message.ValueString;
                }
            }
            else
            {
                this.watchDogMessage.AcceptReservedWords = true;

                if (this.getWatchDog() != null && this.getWatchDog().Message != null)
                {
                    this.getWatchDog().Message.ValueString = this.watchDogMessage.Text;
                }
            }

            if (this.watchDogTime == null)
            {
                this.watchDogTime = new PropEditIntEnabled();

                if (this.getWatchDog() != null && this.getWatchDog().Time != null)
                {
                    this.watchDogTime.Value = this.getWatchDog().Time.ValueInt;
                }
            }
            else if (this.getWatchDog() != null && this.getWatchDog().Time != null)
            {
                this.getWatchDog().Time.ValueInt = this.watchDogTime.Value;
            }

            // Hooked only after the values are loaded, so loading does not echo back into the
            // alarm through PropertyChangedHandler. RemoveProperty unhooks them again, which keeps
            // a single subscription across each on/off cycle.
            this.watchDogPriority.PropertyChanged += this.PropertyChangedHandler;
            this.watchDogTime.PropertyChanged += this.PropertyChangedHandler;
            this.watchDogMessage.PropertyChanged += this.PropertyChangedHandler;

            // Alarm-side hooks. Changes to Time and IsEnabled arrive through
            // onTagPropertyChanging. Alarm property changes arrive through onAlarmPropertyChanged.
            if (this.getWatchDog() != null)
            {
                this.getWatchDog().Time.RegisterOnChanging(this.onTagPropertyChanging);
                this.getWatchDog().RegisterOnChanged(this.onAlarmPropertyChanged);
                this.getWatchDog().IsEnabled.RegisterOnChanging(this.onTagPropertyChanging);
            }

            if (this.isWatchDogEnabled.Value)
            {
                this.watchDogMessage.IsEnabled = true;
                this.watchDogPriority.IsEnabled = true;
                this.watchDogTime.IsEnabled = true;
            }
            else
            {
                this.watchDogMessage.IsEnabled = false;
                this.watchDogPriority.IsEnabled = false;
                this.watchDogTime.IsEnabled = false;
            }

            // The alarm's CanPush flag is held false while the three notifications are raised, and
            // is set back to true once they are done.
            if (this.getWatchDog() != null)
            {
                this.getWatchDog().CanPush = false;
            }

            SetChanged("WatchDogTime");
            SetChanged("WatchDogMessage");
            SetChanged("WatchDogPriority");

            if (this.getWatchDog() != null)
            {
                this.getWatchDog().CanPush = true;
            }
        }

        /// <summary>
        /// Unsubscribes from the inner property objects and disables them
        /// </summary>
        private void RemoveProperty()
        {
            // Unhooks the edits before disabling them and leaves their values untouched, so
            // AddProperty writes those values back into the alarm when it is switched on again.
            this.watchDogPriority.PropertyChanged -= this.PropertyChangedHandler;
            this.watchDogTime.PropertyChanged -= this.PropertyChangedHandler;
            this.watchDogMessage.PropertyChanged -= this.PropertyChangedHandler;

            this.watchDogPriority.IsEnabled = false;
            this.watchDogTime.IsEnabled = false;
            this.watchDogMessage.IsEnabled = false;

            if (this.getWatchDog() != null)
            {
                this.getWatchDog().CanPush = false;
            }

            SetChanged("WatchDogTime");
            SetChanged("WatchDogMessage");
            SetChanged("WatchDogPriority");

            if (this.getWatchDog() != null)
            {
                this.getWatchDog().CanPush = true;
            }
        }

        #region Handlers

        private void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // IsCommonPropertyEqual notifications from the edits are dropped here. They neither
            // raise this object's PropertyChanged nor write into the alarm.
            if (e.PropertyName == "IsCommonPropertyEqual")
            {
                return;
            }

            // The sender is matched by reference against the current fields to tell which edit
            // changed.
            if (sender == this.watchDogTime)
            {
                SetChanged("WatchDogTime");

                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().Time.ValueInt = this.watchDogTime.Value;
                }
                
            }
            else if (sender == this.watchDogMessage)
            {
                SetChanged("WatchDogMessage");

                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().Message.ValueString = this.watchDogMessage.Text;
                }
                
            }
            else if (sender == this.watchDogPriority)
            {
                SetChanged("WatchDogPriority");

                if (this.getWatchDog() != null)
                {
                    this.getWatchDog().Priority.ValueInt = this.watchDogPriority.Value ;
                }
            }
            else if (sender == this.isWatchDogEnabled)
            {
                SetChanged("IsWatchDogEnabled");

                // Switching on: the tag's alarm is enabled first, so that getWatchDog yields it
                // inside AddProperty. AddProperty then writes the edit values into the alarm and
                // hooks everything up.
                if (this.isWatchDogEnabled.Value)
                {
                    if (this.tag != null)
                    {
                        this.tag.IsWatchDogAlarmEnabled = true;
                        this.tag.WatchDogAlarm.IsEnabled.ValueBool = true;
                    }

                    this.AddProperty();
                }
                else if (this.tag == null || this.tag.IsWatchDogAlarmEnabled)
                {
                    this.RemoveProperty();

                    if (this.tag != null)
                    {
                        if (this.getWatchDog() != null)
                        {
                            this.getWatchDog().Time.UnregisterOnChanging(this.onTagPropertyChanging);
                            this.getWatchDog().UnregisterOnChanged(this.onAlarmPropertyChanged);
                            this.getWatchDog().IsEnabled.UnregisterOnChanging(this.onTagPropertyChanging);
                        }

                        this.tag.IsWatchDogAlarmEnabled = false;

                        if (this.tag.WatchDogAlarm != null)
                        {
                            this.tag.WatchDogAlarm.IsEnabled.ValueBool = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies alarm-side changes of Message (as text) and Priority (through Convert.ToInt32, so
        /// val must convertible to an integer) into the edits. Other property names are ignored,
        /// and true is returned in every case.
        /// </summary>
        private bool onAlarmPropertyChanged(Kernel.Alarm.AbstractAlarm alarm, string propertyName, object val)
        {
            if (propertyName == "Message")
            {
                this.WatchDogMessage.Text = val.ToString();
            }
            else if (propertyName == "Priority")
            {
                this.WatchDogPriority.Value = Convert.ToInt32(val);
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Registered in AddProperty only while getWatchDog yields an alarm. The changing property
        /// is matched by reference: IsEnabled feeds the enabled flag, and Time feeds the time edit
        /// via Convert.ToInt32. Anything else is ignored, and true is returned either way.
        /// </summary>
        private bool onTagPropertyChanging(Kernel.Tag.ITagProperty property, int objID, object val)
        {
            if (property == this.getWatchDog().IsEnabled)
            {
                this.IsWatchDogEnabled.Value = Convert.ToBoolean(val);
            }
            else if (property == this.getWatchDog().Time)
            {
                 this.WatchDogTime.Value = Convert.ToInt32(val);
            }
            
            return true;
        }

        #endregion

        /// <summary>
        /// This property return watch dog alarm if enabled
        /// </summary>
        private Kernel.Alarm.IWatchDogAlarm getWatchDog()
        {
            // Example: a tag with IsWatchDogAlarmEnabled false yields null even when WatchDogAlarm
            // is set, which turns every alarm write in this class into a no-op.
            if (this.tag != null)
            {
                return this.tag.IsWatchDogAlarmEnabled ? this.tag.WatchDogAlarm : null;
            }
            
            return null;
        }

        #region INotifyProperty

        protected void SetChanged(string prop)
        {
            // With no subscribers nothing is raised.
            if (this.PropertyChanged == null)
            {
                return;
            }

            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Register event handler
        /// </summary>
        /// <param name="handler"></param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Existing subscriptions with the same method are removed first, so registering one
            // handler twice leaves a single subscription.
            if (this.PropertyChanged != null)
            {
                this.UnregisterOnPropertyChanged(handler);
            }

            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Remove registered event handler
        /// </summary>
        /// <param name="handler"></param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
            {
                return;
            }

            Delegate[] events = PropertyChanged.GetInvocationList();
            for (int i = 0; i < events.Length; i++)
            {
                Delegate d = events[i];
                // Delegates are compared by MethodInfo only, and the target is not checked. The
                // same method bound to a different instance is therefore removed as well.
                if (d.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }
        #endregion

        #region INotifyPropertyChanging

        protected void SetChanging(string prop)
        {
            if (this.PropertyChanging == null)
            {
                return;
            }

            this.PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Same de-duplication as RegisterOnPropertyChanged, done inline: delegates sharing the
        /// handler's method are removed, then the handler is added once.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging == null)
            {
                PropertyChanging += handler;

                return;
            }

            Delegate[] events = PropertyChanging.GetInvocationList();
            for (int i = 0; i < events.Length; i++)
            {
                Delegate d = events[i];
                if (d.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }

            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Removes every delegate whose method matches the handler's method, whatever its target.
        /// It returns at once when nothing is subscribed.
        /// </summary>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {

            if (this.PropertyChanging == null)
            {
                return;
            }

            Delegate[] events = PropertyChanging.GetInvocationList();

            for (int i = 0; i < events.Length; i++)
            {
                Delegate d = events[i];
                if (d.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }
        #endregion

        #region ICloneable

        public object Clone()
        {
            // Built through the parameterless constructor of the runtime type, so a derived type
            // needs one, and the copy has no tag. Only the four values are copied. The alarm link,
            // IsCommonPropertyEqual and IsSampleProperty are not carried over.
            var t = Activator.CreateInstance(this.GetType()) as TPropertyWatchDogAlarm;
            t.IsWatchDogEnabled.Value = this.IsWatchDogEnabled.Value;
            t.WatchDogTime.Value = this.WatchDogTime.Value;
            t.WatchDogMessage.Text = this.WatchDogMessage.Text;
            t.WatchDogPriority.Value = this.WatchDogPriority.Value;

            return t;

        }

        #endregion

        #region IComparable

        /// <summary>
        /// Acts as an equality test, not an ordering. It returns 0 only when time, message,
        /// priority and the enabled flag all compare as 0. In every other case, including null or
        /// another type, it returns 1, and it never returns a negative value.
        /// </summary>
        public int CompareTo(object obj)
        {
            var t = obj as TPropertyWatchDogAlarm;

            if (t == null)
            {
                return 1;
            }
            if (t.WatchDogTime.CompareTo(this.WatchDogTime) == 0)
                if (t.WatchDogMessage.CompareTo(this.WatchDogMessage) == 0)
                    if (t.WatchDogPriority.CompareTo(this.WatchDogPriority) == 0)
                        if (t.IsWatchDogEnabled.CompareTo(this.IsWatchDogEnabled) == 0)
                            return 0;

            return 1;

        }
        #endregion

        #region Settings

        /// <summary>
        /// Copies one named member from another instance through that edit's own SetValue, naming
        /// the member the edit keeps its data in: Text for the message and Value for the rest. A
        /// newValue of any other type, or an unknown name, changes nothing.
        /// </summary>
        public virtual void SetValue(Object newValue, string propertyName)
        {
            var prop = newValue as TPropertyWatchDogAlarm;

            if (prop == null)
            {
                return;
            }

            switch (propertyName)
            {
                case "IsWatchDogEnabled": this.IsWatchDogEnabled.SetValue(prop.IsWatchDogEnabled, "Value"); break;

                case "WatchDogTime": this.WatchDogTime.SetValue(prop.WatchDogTime, "Value"); break;
                case "WatchDogMessage": this.WatchDogMessage.SetValue(prop.WatchDogMessage, "Text"); break;
                case "WatchDogPriority": this.WatchDogPriority.SetValue(prop.WatchDogPriority, "Value"); break;
                default: break;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return this.isEqual; }
            set
            {
                // Notifies only on an actual change, so assigning the current value raises
                // nothing.
                if (this.isEqual == value)
                {
                    return;
                }

                this.isEqual = value;

                this.SetChanged("IsCommonPropertyEqual");
            }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool IsSampleProperty
        {
            get { return this.IsSample; }
            // Stored without any change notification.
            set 
            {
                if (this.IsSample == value)
                {
                    return;
                }

                this.IsSample = value;
            }
        }

        #region IEnabledProperty

        /// <summary>
        /// This method return list of the properties that can be enabled with property object IsEnable
        /// </summary>
        public List<string> GetPropertiesNamesToEnabled()
        {
            // Reflects over the public properties of the runtime type, so properties added by a
            // subclass count too. A property qualifies when its declared type implements
            // IEnabledProperties.
            return this.GetType().GetProperties().Where(oProperty => oProperty.PropertyType.GetInterfaces().Contains(typeof(IEnabledProperties))).Select(oProperty => oProperty.Name).ToList();
        }

        /// <summary>
        /// Return property name for IsEnabled property
        /// If none or count >1 return string empty
        /// </summary>
        public virtual string GetIsEnabledPropertyName()
        {
            // Requires an exact PropBool type match, so properties typed as a PropBool subclass
            // are not counted. Here IsWatchDogEnabled gives one match. A subclass adding a second
            // PropBool property would raise the count to 2 and make the result empty.
            var names = this.GetType().GetProperties()
                .Where(oProperty => oProperty.PropertyType == typeof(PropBool))
                .Select(oProperty => oProperty.Name)
                .ToList();

            if (names.Count == 1)
            {
                return names[0];
            }

            return string.Empty;
        }

        #endregion
        #endregion

        /// <summary>
        /// This property enables or disables all edits together with the bool member
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsEnabled
        {
            // Reading returns the flag's Value. Writing sets the flag and then enables or disables
            // the three edits directly, mirroring the branch at the end of AddProperty.
            get { return this.isWatchDogEnabled.Value; }
            set
            {
                this.isWatchDogEnabled.Value = value;

                if (this.isWatchDogEnabled.Value)
                {

                    this.watchDogMessage.IsEnabled = true;
                    this.watchDogPriority.IsEnabled = true;
                    this.watchDogTime.IsEnabled = true;
                }
                else
                {
                    this.watchDogMessage.IsEnabled = false;
                    this.watchDogPriority.IsEnabled = false;
                    this.watchDogTime.IsEnabled = false;
                }
            }
        }
        
    }
}
