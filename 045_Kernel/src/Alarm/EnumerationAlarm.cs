/*
 * Raises alarms for a tag whose numeric value is looked up in an enumeration table named by a
 * string property. Check looks up the table in the project settings by that name and keeps it for
 * later calls. It then maps each item's value text to a number and uses the tag's current real
 * value to choose an item. The chosen item supplies the priority, message and type, and its state
 * decides whether the alarm is set active or returned. UpdateEnumeration, SetTag and
 * initProperties keep the name and enable properties bound to the tag, and the name property
 * exists only while the enable flag is true.
 */
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Alarm
{
    [DataContract(Namespace = "Kernel.Alarm", Name = "EnumerationAlarm")]
    public class EnumerationAlarm : AbstractAlarm, IEnumerationAlarm
    {
        /// <summary>
        /// Only the name and enable properties are data members; the looked-up table and the value
        /// map are rebuilt at run time by Check.
        /// </summary>
        [DataMember(Name = "Name", Order = 5)]
        private TagProperty m_Name;
        [DataMember(Name = "IsEnabled", Order = 6)]
        private TagProperty m_IsEnabled;

        private ITag m_Tag;
        private bool m_Initialized;
        private string m_EnumerationType;
        private AlarmEnumeration m_Enumerations;
        /// <summary>
        /// Keys are the item values parsed as numbers, so they can be compared directly with the
        /// tag's real value.
        /// </summary>
        private Dictionary<double, AlarmEnumerationConfig> m_Items;

        public EnumerationAlarm()
            : base()
        {
            m_Initialized = true;
            m_Items = new Dictionary<double, AlarmEnumerationConfig>();
        }

        public EnumerationAlarm(ITag tag, bool isEnabled)
            : base(tag)
        {
            m_Initialized = true;
            m_Items = new Dictionary<double, AlarmEnumerationConfig>();
            // The name property is created only for an enabled alarm, but the enable flag still
            // takes index NumParams + 1, leaving NumParams for the name.
            if (isEnabled) 
            { 
                m_Name = new TagProperty(tag); 
                m_Name.Init(EnumTagType.String, NumParams); 
            }
            m_IsEnabled = new TagProperty(tag);
            m_IsEnabled.Init(EnumTagType.Boolean, (byte)(NumParams + 1));
            m_IsEnabled.ValueBool = isEnabled;
            m_Tag = tag;
        }

        public bool CanPush
        {
            get { return m_Initialized; }
            set { m_Initialized = value; }
        }

        public ITagProperty Name
        {
            get { return m_Name; }
        }

        public ITagProperty IsEnabled
        {
            get { return m_IsEnabled; }
        }

        public string NameString
        {
            get { return m_Name != null ? m_Name.ValueString : ""; }
            set { if (m_Name != null) m_Name.ValueString = value; }
        }

        public string EnumerationType
        {
            get
            {
                return String.IsNullOrEmpty(m_EnumerationType)
                    ? $"{Type}({Name}"
                    : m_EnumerationType;
            }
        }

        public override string Type { get { return "Enumeration"; } }


        public void UpdateEnumeration()
        {
            // Turning the alarm on creates a missing name property at index NumParams and passes
            // the tag to updateAlarm; turning it off disposes the name and passes null.
            if (m_IsEnabled.ValueBool)
            {
                if (m_Name == null)
                {
                    m_Name = new TagProperty(m_Tag);
                    m_Name.Init(EnumTagType.String, NumParams);
                }
                updateAlarm(m_Tag, true);
            }
            else
            {
                if (m_Name != null)
                {
                    m_Name.Dispose();
                    m_Name = null;
                }
                updateAlarm(null, false);
            }
        }

        public override void initProperties(ITag tag)
        {
            base.initProperties(tag);
            m_Tag = tag;
            initTagProps(tag);
        }

        public override void SetTag(ITag tag)
        {
            // The first tag given becomes the alarm's tag; a later one binds the enable flag if it
            // has no tag yet.
            if (m_Tag == null)
                m_Tag = tag;
            else if (m_IsEnabled != null && m_IsEnabled.Tag == null)
                m_IsEnabled.Tag = tag;

            if (m_Name != null && m_Name.Tag == null)
                m_Name.Tag = tag;

            base.SetTag(tag);
        }

        private void initTagProps(ITag c)
        {
            if (m_Name != null)
            {
                if (m_Name.Tag == null)
                {
                    // Properties that are still unbound get the same indexes the constructor uses
                    // and are bound to c.
                    m_Name.Index = NumParams;
                    m_Name.Tag = c;
                }
            }
            if (m_IsEnabled != null)
            {
                if (m_IsEnabled.Tag == null)
                {
                    m_IsEnabled.Index = (byte)(NumParams + 1);
                    m_IsEnabled.Tag = c;
                }
            }
            AlarmType = AlarmFields.Enumeration;
        }

        public override void Check()
        {
            // Nothing is checked while disabled, without a tag, or before a table with the
            // configured name is found.
            if (!IsEnabled.ValueBool) return;
            if (m_Tag == null) return;
            if (m_Enumerations == null && m_Name != null)
            {
                string nm = m_Name.ValueString;
                if (String.IsNullOrEmpty(nm)) return;
                var s = ProjectSettingsHandler.AlarmEnumerationConfig;
                foreach (var m in s)
                {
                    var enumeration = AlarmEnumeration.Deserialize(m);
                    if (enumeration == null)
                        continue;
                    if (enumeration.Name == nm)
                    {
                        m_Enumerations = enumeration;
                        break;
                    }
                }
            }
            if (m_Enumerations == null)
                return;
            // The map is rebuilt only when its size differs from the table's item count; items
            // whose values parse to the same number overwrite each other.
            if (m_Enumerations.Items.Count != m_Items.Count)
            {
                m_Items.Clear();
                foreach (var m in m_Enumerations.Items)
                {
                    double number;
                    // Values are read as decimal first, so "10" gives 10; only text that fails
                    // that, such as "1A", is read as hexadecimal, giving 26.
                    if (!double.TryParse(m.Value, out number))
                    {
                        try
                        {
                            number = Convert.ToUInt32(m.Value, 16);
                        }
                        catch (Exception e)
                        {
                            // If both parses fail, the error is logged and number keeps the 0 left
                            // by TryParse, so the item is stored under key 0.
                            RuntimeLogger.Log(MessageSeverity.CriticalError, RuntimeSource.Alarm, e);
                        }
                    }
                    m_Items[number] = m;
                }
            }
            object c;
            AlarmEnumerationConfig cc;
            // A tag value that matches no item leaves priority, message and alarm state unchanged.
            if (!m_Items.TryGetValue(m_Tag.Value.ValueReal, out cc))
                return;

            // The item's state text must name an AlarmEnumeratorStates member, or the item is
            // ignored.
            if (!System.Enum.TryParse(typeof(AlarmEnumeratorStates), cc.State, out c))
                return;

            Priority.Value = cc.Priority;
            Message.Value = cc.Message;
            m_EnumerationType = cc.Type;

            // State value 0 makes the alarm active, clearing an AlarmState of 1 first; any other
            // state marks it returned unacknowledged, clearing an AlarmState of 2 first.
            if ((int)c == 0)
            {
                if (AlarmState.ValueInt == 1)
                    AlarmState.ValueInt = 0;
                SetAlarmPropsActive(m_Tag.Value.ValueString);
            }
            else
            {
                if (AlarmState.ValueInt == 2)
                    AlarmState.ValueInt = 0;
                SetAlarmPropsReturned(EnumAlarmState.ReturnedUnack, m_Tag.Value.ValueString);
            }
        }

        public override object Clone(object tag)
        {
            // The copy gets its own clones of the enable and name properties, bound to the new
            // tag, so the two alarms do not share them.
            EnumerationAlarm c = base.Clone(tag) as EnumerationAlarm;
            if (m_IsEnabled != null)
                c.m_IsEnabled = m_IsEnabled.Clone(tag) as TagProperty;
            if (m_Name != null)
                c.m_Name = m_Name.Clone(tag) as TagProperty;
            return c;
        }
    }
}
