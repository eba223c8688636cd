/*
 * Property-grid objects that expose a boolean tag's alarm settings for its false and true states,
 * each as three editable properties: an enabled flag, a message and a priority. Each setter
 * replaces the backing wrapper held in the base class and raises SetChanged under its own property
 * name. When Alarm is not null, the setter also writes the new value through to the tag's
 * BooleanAlarm. SetValue copies a single named property from another instance of the same class.
 */
using System.Windows;

using Kernel.Tag;
using Kernel.Alarm;

using Memento;
using ConfigSuite;
using ConfigSuite.AttributeHelper;

using Editors.PropertyObjects;


namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// Presents the false-state alarm; both constructors hand all setup to TPropertyBooleanAlarm,
    /// which owns the backing fields, the tag and Alarm.
    /// </summary>
    public class TPropertyBooleanAlarmFalse : TPropertyBooleanAlarm
    {

        #region PROPERTIES

        /// <summary>
        /// SetChanged receives this property's own name, which is also the string SetValue matches
        /// on, so renaming the property means updating both.
        /// </summary>
        [AttributeDescription("Description_IsEnabled")]
        [AttributeDisplayName("DisplayName_IsEnabled")]
        public PropBool IsAlarmFalseEnabled
        {
            get { return m_bIsEnabled; }
            set
            {
                m_bIsEnabled = value;
                SetChanged("IsAlarmFalseEnabled");

                // With no Alarm the change stays in the wrapper only and the tag is left
                // untouched.
                if (Alarm != null)
                {
                    // Writes through to the tag, unwrapping the Value of the new PropBool.
                    m_oTag.BooleanAlarm.IsEnabled.ValueBool = value.Value;
                }
            }
        }

        [AttributeDescription("Description_AlarmMessage")]
        [AttributeDisplayName("DisplayName_AlarmMessage")]
        public PropEditEnabled AlarmFalseMessage
        {
            get { return m_sMessage; }
            set
            {
                m_sMessage = value;
                SetChanged("AlarmFalseMessage");

                if (Alarm != null)
                {
                    // Only the Text of the edit wrapper reaches the tag's message.
                    m_oTag.BooleanAlarm.Message.ValueString = value.Text;
                }
            }
        }

        [AttributeDescription("Description_AlarmPriority")]
        [AttributeDisplayName("DisplayName_AlarmPriority")]
        public PropEditIntEnabled AlarmFalsePriority
        {
            get { return m_nPriority; }
            set
            {
                m_nPriority = value;
                SetChanged("AlarmFalsePriority");

                if (Alarm != null)
                {
                    // The unwrapped Value of the integer wrapper becomes the tag's priority.
                    m_oTag.BooleanAlarm.Priority.ValueInt = value.Value;
                }
            }
        }

        #endregion PROPERTIES


        #region CONSTRUCTOR


        public TPropertyBooleanAlarmFalse() : base() { }
        public TPropertyBooleanAlarmFalse(ITagBool tag, AlarmFields eAlarm) : base(tag, eAlarm) { }


        #endregion CONSTRUCTOR





        #region PUBLIC


        /// <summary>
        /// Copies one named property from newValue; any other type, or a name not listed here,
        /// leaves this object unchanged.
        /// </summary>
        public override void SetValue(object newValue, string propertyName)
        {
            TPropertyBooleanAlarmFalse oValue = newValue as TPropertyBooleanAlarmFalse;

            if (oValue == null) return;

            if (propertyName == "IsAlarmFalseEnabled")
            {
                // The wrapper's own SetValue runs on the current instance rather than the property
                // setter, so SetChanged and the tag write in the setter are not triggered from
                // here.
                m_bIsEnabled.SetValue(oValue.m_bIsEnabled, "Value");
                return;
            }

            if (propertyName == "AlarmFalseMessage")
            {
                // For example, passing "AlarmFalseMessage" copies oValue's message Text into this
                // object's existing PropEditEnabled.
                AlarmFalseMessage.SetValue(oValue.AlarmFalseMessage, "Text");
                return;
            }

            if (propertyName == "AlarmFalsePriority")
            {
                AlarmFalsePriority.SetValue(oValue.AlarmFalsePriority, "Value");
                return;
            }

        }




        #endregion PUBLIC


    }




    /// <summary>
    /// Presents the true-state alarm with the same fields and the same tag target as the
    /// false-state class, differing only in property names.
    /// </summary>
    public class TPropertyBooleanAlarmTrue : TPropertyBooleanAlarm
    {

        #region PROPERTIES

        [AttributeDescription("Description_IsEnabled")]
        [AttributeDisplayName("DisplayName_IsEnabled")]
        public PropBool IsAlarmTrueEnabled
        {
            get { return m_bIsEnabled; }
            set
            {
                m_bIsEnabled = value;
                SetChanged("IsAlarmTrueEnabled");

                // As in the false-state class, the tag is written only when Alarm exists.
                if (Alarm != null)
                {
                    m_oTag.BooleanAlarm.IsEnabled.ValueBool = value.Value;
                }
            }
        }

        [AttributeDisplayName("DisplayName_AlarmMessage")]
        [AttributeDescription("Description_AlarmMessage")]
        public PropEditEnabled AlarmTrueMessage
        {
            get { return m_sMessage; }
            set
            {
                m_sMessage = value;
                SetChanged("AlarmTrueMessage");

                if (Alarm != null)
                {
                    m_oTag.BooleanAlarm.Message.ValueString = value.Text;
                }
            }
        }

       [AttributeDisplayName("DisplayName_AlarmPriority")]
        [AttributeDescription("Description_AlarmPriority")]
        public PropEditIntEnabled AlarmTruePriority
        {
            get { return m_nPriority; }
            set
            {
                m_nPriority = value;
                SetChanged("AlarmTruePriority");

                if (Alarm != null)
                {
                    m_oTag.BooleanAlarm.Priority.ValueInt = value.Value;
                }
            }
        }


		#endregion PROPERTIES


		#region CONSTRUCTOR

        public TPropertyBooleanAlarmTrue() : base() { }
        public TPropertyBooleanAlarmTrue(ITagBool tag, AlarmFields eAlarm) : base(tag, eAlarm) { }

        #endregion CONSTRUCTOR


        #region PUBLIC

        /// <summary>
        /// Same dispatch as the false-state SetValue; the order of the name checks does not matter
        /// because each match returns at once.
        /// </summary>
        public override void SetValue(object newValue, string propertyName)
        {
            TPropertyBooleanAlarmTrue oValue = newValue as TPropertyBooleanAlarmTrue;

            if (oValue == null) return;

            if (propertyName == "AlarmTrueMessage")
            {
                AlarmTrueMessage.SetValue(oValue.AlarmTrueMessage, "Text");
                return;
            }

            if (propertyName == "AlarmTruePriority")
            {
                // Copies the priority's Value into the existing wrapper rather than replacing it.
                AlarmTruePriority.SetValue(oValue.AlarmTruePriority, "Value");
                return;
            }

            if (propertyName == "IsAlarmTrueEnabled")
            {
                m_bIsEnabled.SetValue(oValue.m_bIsEnabled, "Value");
                return;
            }

        }

        #endregion PUBLIC

    }

}
