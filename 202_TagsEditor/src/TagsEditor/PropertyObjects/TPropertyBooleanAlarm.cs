using Editors.PropertyObjects;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// Propriétés des alarmes de bool
    /// </summary>
    public class TPropertyBooleanAlarm : INotifyPropertyChanged, IEnabledProperties, ICloneable, IComparable, ICommonTagProperty, IDisposable
    {
        #region "Attribut(e)s"

        /// <summary>
        /// bool
        /// </summary>
        protected ITagBool m_oTag;

        /// <summary>
        /// Type d'alarme
        /// </summary>
        private AlarmFields m_eAlarm;

        /// <summary>
        /// Eventhandler
        /// </summary>
        private PropertyChangedEventHandler m_oPropertyChanged;

        /// <summary>
        /// Eventhandler
        /// </summary>
        private PropertyChangingEventHandler m_oPropertyChanging;

        /// <summary>
        /// Propriétés de commune
        /// </summary>
        private bool m_bIsCommonPropertyEqual;

        /// <summary>
        /// Propriétés d'échantillon
        /// </summary>
        private bool m_bIsSampleProperty;

        /// <summary>
        /// Est desposé
        /// </summary>
        private bool m_bIsDisposed;

        /// <summary>
        /// Propriété s'il y a des modifications dans le début de valeur ou de fin de valeur.
        /// </summary>
        protected PropBool m_bIsEnabled;

        /// <summary>
        /// Message
        /// </summary>
        protected PropEditEnabled m_sMessage;

        /// <summary>
        /// Priorité
        /// </summary>
        protected PropEditIntEnabled m_nPriority;

        #endregion

        #region "Constructeur(s)"

        /// <summary>
        /// Constructeur
        /// </summary>
        public TPropertyBooleanAlarm()
        {
            m_bIsEnabled = new PropBool();

            m_bIsEnabled.RegisterOnPropertyChanged(OnPropertyChanged);
            m_bIsEnabled.RegisterOnPropertyChanging(OnPropertyChanging);
            
            m_bIsCommonPropertyEqual = true;

            InitProperty();
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public TPropertyBooleanAlarm(ITagBool tag, AlarmFields eAlarm)
        {
            // A tag is required because the Alarm getter and the enable logic both read from it.
            if (tag == null)
                throw new ArgumentException("tag");

            // Only the true and false boolean alarms are accepted. Any other kind is rejected.
            if ((eAlarm != AlarmFields.True) && (eAlarm != AlarmFields.False))
                throw new ArgumentException("eAlarm");

            m_oTag = tag;
            m_eAlarm = eAlarm;

            // The tag's flag for this alarm decides the start state. When the flag is off, the
            // Alarm getter returns null, so Alarm.IsEnabled is read only in the else branch. The
            // disabled case keeps the PropBool default.
            if (((eAlarm == AlarmFields.False) && !tag.IsBooleanAlarmFalseEnabled) ||
                 ((eAlarm == AlarmFields.True) && !tag.IsBooleanAlarmTrueEnabled))
            {
                m_bIsEnabled = new PropBool();
            }
            else
            {
                m_bIsEnabled = new PropBool();

                m_bIsEnabled.Value = Alarm.IsEnabled.ValueBool;
            }

            m_bIsEnabled.RegisterOnPropertyChanged(OnPropertyChanged);
            m_bIsEnabled.RegisterOnPropertyChanging(OnPropertyChanging);

            m_bIsCommonPropertyEqual = true;

            InitProperty();
        }

        /// <summary>
        /// Initialisation de la propriété
        /// </summary>
        private void InitProperty()
        {
            // The direction of sync depends on whether the fields already exist. On the first call
            // the editor fields are created and filled from the tag's alarm. On later calls, made
            // from OnPropertyChanged after re-enabling, the values already edited are pushed back
            // into the alarm instead.
            if (m_nPriority == null)
            {
                m_nPriority = new PropEditIntEnabled();

                if ((Alarm != null) && (Alarm.Priority != null))
                    m_nPriority.Value = Alarm.Priority.ValueInt;
            }
            else if ((Alarm != null) && (Alarm.Priority != null))
            {
                Alarm.Priority.ValueInt = m_nPriority.Value;
            }

            if (m_sMessage == null)
            {
                m_sMessage = new PropEditEnabled();
                m_sMessage.AcceptReservedWords = true;

                if ((Alarm != null) && (Alarm.Message != null))
                    m_sMessage.Text = Alarm.Message.ValueString;
            }
            else
            {
                m_sMessage.AcceptReservedWords = true;

                if ((Alarm != null) && (Alarm.Message != null))
                    Alarm.Message.ValueString = m_sMessage.Text;
            }

            m_nPriority.RegisterOnPropertyChanged(OnPropertyChanged);
            m_sMessage.RegisterOnPropertyChanged(OnPropertyChanged);
            m_nPriority.RegisterOnPropertyChanging(OnPropertyChanging);
            m_sMessage.RegisterOnPropertyChanging(OnPropertyChanging);

            // Alarm is null whenever the tag's flag for this alarm is off. In that case no tag
            // subscriptions are made, and Dispose later skips the matching unsubscriptions.
            if (Alarm != null)
            {
                Alarm.IsEnabled.RegisterOnChanging(this.OnTagPropertyChanging);
                Alarm.Priority.RegisterOnChanging(this.OnTagPropertyChanging);
                Alarm.Message.RegisterOnChanging(this.OnTagPropertyChanging);

                // This keeps the priority and message shown here in line with changes reported by
                // the alarm itself.
                Alarm.RegisterOnChanged(new PropertyChangedAlarmHandler(OnAlarmPropertyChanged));
            }

            if (m_bIsEnabled.Value)
            {
                m_nPriority.IsEnabled = true;
                m_sMessage.IsEnabled = true;
            }
            else
            {
                m_nPriority.IsEnabled = false;
                m_sMessage.IsEnabled = false;
            }

            // CanPush is cleared only for the length of the grid notifications below and set back
            // to true afterwards. Any early exit between the two would leave the alarm unable to
            // push.
            if (Alarm != null)
                Alarm.CanPush = false;

            // The default branch is reached only when m_eAlarm holds neither boolean value. The
            // second constructor rules this out, so only the parameterless constructor can lead
            // here.
            switch (m_eAlarm)
            {
                case AlarmFields.True:
                    SetChanged("AlarmTrueMessage");
                    SetChanged("AlarmTruePriority");
                    break;

                case AlarmFields.False:
                    SetChanged("AlarmFalseMessage");
                    SetChanged("AlarmFalsePriority");
                    break;

                default:
                    SetChanged("AlarmMessage");
                    SetChanged("AlarmPriority");
                    break;
            }

            if (Alarm != null)
                Alarm.CanPush = true;
        }

        /// <summary>
        /// Libération de la propriété
        /// </summary>
        private void ReleaseProperty()
        {
            // Detaches this object from the editor fields and the alarm, and greys the fields out.
            if (Alarm != null)
            {
                Alarm.Priority.UnregisterOnChanging(OnTagPropertyChanging);
                Alarm.IsEnabled.UnregisterOnChanging(OnTagPropertyChanging);
                Alarm.Message.UnregisterOnChanging(OnTagPropertyChanging);
                Alarm.UnregisterOnChanged(OnAlarmPropertyChanged);
            }

            m_nPriority.UnregisterOnPropertyChanged(OnPropertyChanged);
            m_sMessage.UnregisterOnPropertyChanged(OnPropertyChanged);
            m_nPriority.UnregisterOnPropertyChanging(OnPropertyChanging);
            m_sMessage.UnregisterOnPropertyChanging(OnPropertyChanging);

            m_nPriority.IsEnabled = false;
            m_sMessage.IsEnabled = false;

            if (Alarm != null)
                Alarm.CanPush = false;

            switch (m_eAlarm)
            {
                case AlarmFields.True:
                    SetChanged("AlarmTrueMessage");
                    SetChanged("AlarmTruePriority");
                    break;

                case AlarmFields.False:
                    SetChanged("AlarmFalseMessage");
                    SetChanged("AlarmFalsePriority");
                    break;

                default:
                    SetChanged("AlarmMessage");
                    SetChanged("AlarmPriority");
                    break;
            }

            if (Alarm != null)
                Alarm.CanPush = true;
        }

        /// <summary>
        /// Notifie un changement de valeur sur l'alarme
        /// </summary>
        /// <param name="oAlarm">Alarme</param>
        /// <param name="prop">Propriété</param>
        /// <param name="oValue">Valeur</param>
        /// <returns>Toujours true</returns>
        private bool OnAlarmPropertyChanged(AbstractAlarm oAlarm, string prop, object oValue)
        {
            // Only priority and message are mirrored. Any other property name is ignored, and the
            // method always returns true.
            switch (prop)
            {
                case "AlarmPriority":
                    m_nPriority.Value = Convert.ToInt32(oValue);
                    break;

                case "AlarmMessage":
                    m_sMessage.Text = oValue.ToString();
                    break;
            }

            return true;
        }

        /// <summary>
        /// Notifie un changement de propriété du tag
        /// </summary>
        /// <param name="oTagProperty">Propriété qui a changé</param>
        /// <param name="nIndex">Index dans le tableau des propriété</param>
        /// <param name="oValue">Nouvelle valeur</param>
        /// <returns>Toujours true</returns>
        private bool OnTagPropertyChanging(ITagProperty oTagProperty, int nIndex, object oValue)
        {
            // Compares by reference against the alarm's own property objects to tell which one
            // changed. Changes made on the tag side are mirrored into the editor fields here.
            if (oTagProperty == Alarm.Priority)
                m_nPriority.Value = Convert.ToInt32(oValue);

            else if (oTagProperty == Alarm.Message)
                m_sMessage.Text = oValue.ToString();

            else if (oTagProperty == Alarm.IsEnabled)
                m_bIsEnabled.Value = Convert.ToBoolean(oValue);

            return true;
        }

        #endregion

        #region "Proprietée(s)"

        /// <summary>
        /// Mettre l'alarme en cours depuis l'alarme d'axe du tag
        /// </summary>
        protected IBooleanAlarm Alarm
        {
            // Returns null when there is no tag, when the tag's flag for the chosen alarm is off,
            // or when m_eAlarm is neither boolean kind. Every caller must check for null first.
            get
            {
                if (m_oTag == null)
                    return null;

                switch (m_eAlarm)
                {
                    case AlarmFields.True:
                        if (m_oTag.IsBooleanAlarmTrueEnabled)
                            return m_oTag.BooleanAlarm;
                        else
                            return null;

                    case AlarmFields.False:
                        if (m_oTag.IsBooleanAlarmFalseEnabled)
                            return m_oTag.BooleanAlarmFalse;
                        else
                            return null;

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Obtient la layout value
        /// Non utilisé
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string LayoutValue
        {
            // Always null; values assigned to this property are ignored.
            get { return null; }
            set
            {
                
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // This is a lock-free add. The combined delegate is stored only if the field still
                // holds the value that was read. Otherwise the loop retries with the newer value.
                PropertyChangedEventHandler handler = this.m_oPropertyChanged;
                PropertyChangedEventHandler objA;
                do
                {
                    objA = handler;
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.m_oPropertyChanged, (PropertyChangedEventHandler)System.Delegate.Combine((System.Delegate)objA, (System.Delegate)value), handler);
                }
                while (handler != objA);
            }
            remove
            {
                // Loop until the operation succeeds or until the invocation
                //  has been removed.
                PropertyChangedEventHandler handler = this.m_oPropertyChanged;
                PropertyChangedEventHandler objA;
                do
                {
                    objA = handler;
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.m_oPropertyChanged, (PropertyChangedEventHandler)System.Delegate.Remove((System.Delegate)objA, (System.Delegate)value), handler);
                }
                while (handler != objA);
            }
        }

        /// <summary>
        /// Send message that a property has change.
        /// </summary>
        /// <param name="prop">The property name that to send.</param>
        protected void SetChanged(string prop)
        {
            if (m_oPropertyChanged != null)
                m_oPropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Register on property changed.
        /// </summary>
        /// <param name="handler">Handler to property changed.</param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Any handler with the same Method is removed first, so each method is subscribed at
            // most once. Because only Method is compared, handlers of two instances that share a
            // method count as the same.
            if (m_oPropertyChanged != null)
                UnregisterOnPropertyChanged(handler);

            PropertyChanged += handler;
        }

        /// <summary>
        /// Unregister a handler on property changed.
        /// </summary>
        /// <param name="handler">handler to.</param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (m_oPropertyChanged != null)
            {
                // Removes every entry whose Method matches, not only the first one.
                Delegate[] delegates = m_oPropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)d;
                        continue;
                    }
                }
            }
        }

        #endregion

        #region IPropertyDescriptor Members

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler = this.m_oPropertyChanging;
                PropertyChangingEventHandler objA;
                do
                {
                    objA = handler;
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.m_oPropertyChanging, (PropertyChangingEventHandler)System.Delegate.Combine((System.Delegate)objA, (System.Delegate)value), handler);
                }
                while (handler != objA);
            }
            remove
            {
                // Loop until the operation succeeds or until the invocation
                //  has been removed.
                PropertyChangingEventHandler handler = this.m_oPropertyChanging;
                PropertyChangingEventHandler objA;
                do
                {
                    objA = handler;
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.m_oPropertyChanging, (PropertyChangingEventHandler)System.Delegate.Remove((System.Delegate)objA, (System.Delegate)value), handler);
                }
                while (handler != objA);
            }
        }

        /// <summary>
        /// Send message that a property has change.
        /// </summary>
        /// <param name="prop">The property name that to send.</param>
        protected void SetChanging(string prop)
        {
            if (m_oPropertyChanging != null)
                m_oPropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Register on property changing.
        /// </summary>
        /// <param name="handler">Handler to property changing.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same rule as RegisterOnPropertyChanged: at most one subscription per method, matched
            // by Method only.
            if (m_oPropertyChanging != null)
            {
                Delegate[] delegates = m_oPropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }

            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregister a handler on property changing.
        /// </summary>
        /// <param name="handler">handler to.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (m_oPropertyChanging != null)
            {
                Delegate[] delegates = m_oPropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        /// <summary>
        /// Handler of OnPropertyChanged of descriptor object.
        /// </summary>
        /// <param name="sender">Object that send message.</param>
        /// <param name="e">Event args.</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This name is raised by this object itself in IsCommonPropertyEqual. Ignoring it
            // keeps it from being treated as a change of an alarm field.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            //Pas la peine de se faire des idées, mais l'alarme true est numeriquement inferieur a l'alarme false.

            //Est Activé
            if (sender == m_bIsEnabled)
            {
                switch (m_eAlarm)
                {
                    case AlarmFields.True:
                        SetChanged("IsAlarmTrueEnabled");
                        break;

                    case AlarmFields.False:
                        SetChanged("IsAlarmFalseEnabled");
                        break;

                    default:
                        SetChanged("IsEnabled");
                        break;
                }

                if (m_bIsEnabled.Value)
                {
                    //Alarmes de True
                    if ((m_eAlarm == AlarmFields.True) && (m_oTag != null) &&
                        (!m_oTag.IsBooleanAlarmTrueEnabled || m_bIsEnabled.ForceChanged))
                    {
                        // When the alarm is already enabled and ForceChanged is set, the flag is
                        // turned off and then on again. This makes the tag go through a real
                        // transition instead of receiving the same value twice.
                        if (m_oTag.IsBooleanAlarmTrueEnabled)
                            m_oTag.IsBooleanAlarmTrueEnabled = false;

                        m_oTag.IsBooleanAlarmTrueEnabled = true;
                        m_oTag.BooleanAlarm.IsEnabled.ValueBool = true;
                    }
                    //Alarmes de false
                    else if ((m_eAlarm == AlarmFields.False) && (m_oTag != null) &&
                             (!m_oTag.IsBooleanAlarmFalseEnabled || m_bIsEnabled.ForceChanged))
                    {
                        if (m_oTag.IsBooleanAlarmFalseEnabled)
                            m_oTag.IsBooleanAlarmFalseEnabled = false;

                        m_oTag.IsBooleanAlarmFalseEnabled = true;
                        m_oTag.BooleanAlarmFalse.IsEnabled.ValueBool = true;
                    }

                    // Runs after the tag flag is on, so Alarm is non-null. InitProperty then
                    // writes the local priority and message into the alarm and subscribes to it
                    // again.
                    InitProperty();
                }
                else
                {
                    // The tag is already disabled for this alarm, so there is nothing to release.
                    // Returning here keeps ReleaseProperty from running twice.
                    if ((m_eAlarm == AlarmFields.True) && (m_oTag != null) && !m_oTag.IsBooleanAlarmTrueEnabled)
                        return;

                    if ((m_eAlarm == AlarmFields.False) && (m_oTag != null) && !m_oTag.IsBooleanAlarmFalseEnabled)
                        return;

                    // Must run before the tag flag is cleared. Once the flag is off, Alarm returns
                    // null and the CanPush bracket in ReleaseProperty would be skipped.
                    ReleaseProperty();

                    //Alarmes de True
                    if ((m_eAlarm == AlarmFields.True) && (m_oTag != null) &&
                        m_oTag.BooleanAlarm.IsEnabled.ValueBool)
                    {
                        m_oTag.IsBooleanAlarmTrueEnabled = false;
                    }
                    //Alarmes de false
                    else if ((m_eAlarm == AlarmFields.False) && (m_oTag != null) &&
                             m_oTag.BooleanAlarmFalse.IsEnabled.ValueBool)
                    {
                        m_oTag.IsBooleanAlarmFalseEnabled = false;
                    }
                }
            }
            //Au tour de la priorité
            else if (sender == m_nPriority)
            {
                switch (m_eAlarm)
                {
                    case AlarmFields.True:
                        SetChanged("AlarmTruePriority");
                        break;

                    case AlarmFields.False:
                        SetChanged("AlarmFalsePriority");
                        break;

                    default:
                        SetChanged("Priority");
                        break;
                }

                // The priority is written back to the alarm only while it is reachable, meaning
                // the tag's flag is on.
                if (Alarm != null)
                    Alarm.Priority.ValueInt = m_nPriority.Value;
            }
            //Au tour du message
            else if (sender == m_sMessage)
            {
                switch (m_eAlarm)
                {
                    case AlarmFields.True:
                        SetChanged("AlarmTrueMessage");
                        break;

                    case AlarmFields.False:
                        SetChanged("AlarmFalseMessage");
                        break;

                    default:
                        SetChanged("Message");
                        break;
                }

                // The message is written back to the alarm only while it is reachable, meaning the
                // tag's flag is on.
                if (Alarm != null)
                    Alarm.Message.ValueString = m_sMessage.Text;
            }
        }

        /// <summary>
        /// Called when [property changing].
        /// </summary>
        /// <param name="sender">Object that send message.</param>
        /// <param name="e">Event args.</param>
        private void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            //Pas la peine de se faire des idées, mais l'alarme true est numeriquement inferieur a l'alarme false.

            //Alarmes de bool
            //Alarmes de True
            if (m_eAlarm == AlarmFields.True)
            {
                //Au tour du message
                if (sender == m_sMessage)
                {

                    SetChanging("AlarmTrueMessage");
                }
                //Au tour de la priorité
                else if (sender == m_nPriority)
                {

                    SetChanging("AlarmTruePriority");
                }
                //Est Activé
                else if (sender == m_bIsEnabled)
                {

                    SetChanging("IsAlarmTrueEnabled");
                }
            }
            //Alarmes de false
            else if (m_eAlarm == AlarmFields.False)
            {
                //Au tour du message
                if (sender == m_sMessage)
                {

                    SetChanging("AlarmFalseMessage");
                }
                //Au tour de la priorité
                else if (sender == m_nPriority)
                {

                    SetChanging("AlarmFalsePriority");
                }
                //Est Activé
                else if (sender == m_bIsEnabled)
                {

                    SetChanging("IsAlarmFalseEnabled");
                }
            }
            else
            {
                //Au tour du message
                if (sender == m_sMessage)
                {
                    SetChanging("Message");
                }
                //Au tour de la priorité
                else if (sender == m_nPriority)
                {
                    SetChanging("Priority");
                }
                //Est Activé
                else if (sender == m_bIsEnabled)
                {
                    SetChanging("IsEnabled");
                }
            }
        }


        #endregion

        #region "ICloneable"

        /// <summary>
        /// Obtient un clone du paramètre
        /// </summary>
        /// <returns>Paramètre</returns>
        public object Clone()
        {
            // Needs a public parameterless constructor on the runtime type. The clone gets no tag
            // and no alarm kind; only the three editor values are copied.
            object c = Activator.CreateInstance(GetType());

            (c as TPropertyBooleanAlarm).m_bIsEnabled = m_bIsEnabled.Clone() as PropBool;
            (c as TPropertyBooleanAlarm).m_sMessage = m_sMessage.Clone() as PropEditEnabled;
            (c as TPropertyBooleanAlarm).m_nPriority = m_nPriority.Clone() as PropEditIntEnabled;

            return c;
        }

        #endregion

        #region "IComparable"

        /// <summary>
        /// Compare l'objet actuel à un autre objet du même type.
        /// </summary>
        /// <param name="obj">Un objet à comparer avec cette instance.</param>
        /// <returns>
        /// Une valeur de 32 bits signés qui indique l'ordre relatif entre les objets comparés.
        /// </returns>
        public int CompareTo(object obj)
        {
            // Only equality is reported: 0 when all three values compare equal, otherwise -1. A
            // null or foreign object also gives -1, so the result does not define an order.
            TPropertyBooleanAlarm oProperty = obj as TPropertyBooleanAlarm;

            if (oProperty == null)
                return -1;

            if (oProperty.m_bIsEnabled.CompareTo(m_bIsEnabled) != 0)
                return -1;

            if (oProperty.m_sMessage.CompareTo(m_sMessage) != 0)
                return -1;

            if (oProperty.m_nPriority.CompareTo(m_nPriority) != 0)
                return -1;

            return 0;
		}

		#endregion

		#region "ICommonTagProperty"

        /// <summary>
        /// Méthode de fusion
        /// </summary>
        /// <param name="newValue">Nouvelle valeur</param>
        /// <param name="propertyName">Nom de propriété</param>
        public virtual void SetValue(object newValue, string propertyName)
        {
        }

        /// <summary>
        /// Obtient ou défini la propriété de commune
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return m_bIsCommonPropertyEqual;
            }

            set
            {
               m_bIsCommonPropertyEqual = value;

                SetChanged("IsCommonPropertyEqual");
            }
        }

        /// <summary>
        /// Obtient ou défini la propriété d'échantillon
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual bool IsSampleProperty
        {
            get
            {
                return m_bIsSampleProperty;
            }
            set
            {
                m_bIsSampleProperty = value;
            }
        }

        /// <summary>
        /// Obtient la liste des prorpiétés à activer (énumerable)
        /// </summary>
        /// <returns>Liste de nom de propriété</returns>
        public List<string> GetPropertiesNamesToEnabled()
        {
            // Lists the names of the public properties whose type implements IEnabledProperties.
            return GetType().GetProperties().Where(oProperty => oProperty.PropertyType.GetInterfaces().Contains(typeof(IEnabledProperties))).Select(oProperty => oProperty.Name).ToList();
        }

        /// <summary>
        /// Obtient le nom de la propriété IsEnabled
        /// </summary>
        /// <returns>Nom de la propriété IsEnabled</returns>
        public virtual string GetIsEnabledPropertyName()
        {
            // Returns a name only when exactly one public property is of type PropBool. With none,
            // or more than one, it returns an empty string.
            List<string> oPropertyList = GetType().GetProperties().Where(oProperty => oProperty.PropertyType == typeof(PropBool)).Select(oProperty => oProperty.Name).ToList();

            if (oPropertyList.Count == 1)
                return oPropertyList[0];
            else
                return "";
        }

        #endregion

        #region "IEnabledProperties"

        /// <summary>
        /// Obtient ou défini si la propriété est activé
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsEnabled
        {
            get
            {
                return m_bIsEnabled.Value;
            }

            set
            {
                // Setting the value raises OnPropertyChanged through m_bIsEnabled, which may
                // update the tag before the field states below are set.
                m_bIsEnabled.Value = value;

                if (m_bIsEnabled.Value)
                {
                    m_nPriority.IsEnabled = true;
                    m_sMessage.IsEnabled = true;
                }
                else
                {
                    m_nPriority.IsEnabled = false;
                    m_sMessage.IsEnabled = false;
                }
            }
        }

        #endregion

        #region "IDisposable"

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the objects.
        /// </summary>
        /// <param name="disposing">
        /// If true is managed and not managed ressource dispose, 
        /// if false is on not managed ressource is disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // If disposing equals true, dispose all managed 
            // and unmanaged resources.
            if (disposing)
            {
                // Alarm is null while the tag's flag is off. In that case no subscriptions remain
                // and none are removed.
                if (Alarm != null)
                {
                    //Si l'alarme est encore renseigné, supprimé les abonnements
                    Alarm.Priority.UnregisterOnChanging(OnTagPropertyChanging);
                    Alarm.IsEnabled.UnregisterOnChanging(OnTagPropertyChanging);
                    Alarm.Message.UnregisterOnChanging(OnTagPropertyChanging);

                    Alarm.UnregisterOnChanged(OnAlarmPropertyChanged);
                }
            }

            // Note disposing has been done.
            if (m_bIsDisposed == false)
            {
                if (m_nPriority != null)
                {
                    m_nPriority.UnregisterOnPropertyChanged(OnPropertyChanged);
                    m_nPriority.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_nPriority.Dispose();
                    m_nPriority = null;
                }

                if (m_sMessage != null)
                {
                    m_sMessage.UnregisterOnPropertyChanged(OnPropertyChanged);
                    m_sMessage.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_sMessage.Dispose();
                    m_sMessage = null;
                }

                if (m_bIsEnabled != null)
                {
                    m_bIsEnabled.UnregisterOnPropertyChanged(OnPropertyChanged);
                    m_bIsEnabled.UnregisterOnPropertyChanging(OnPropertyChanging);
                    m_bIsEnabled.Dispose();
                    m_bIsEnabled = null;
                }

                m_bIsDisposed = true;
            }
        }

        #endregion
    }
}
