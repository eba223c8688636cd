using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// The configuration of an alarm viewer, in one property of the grid: which alarms it shows
    /// (type: online, history, event, event and history), its columns, its tags, its date range
    /// (and the range it starts with), its filters, whether acknowledgements take a comment and
    /// whether history alarms are grouped. A change of a part is raised under the part's name.
    /// </summary>
    [DataContract(Name = "GAlarmPropertiesConfiguration", Namespace = "Graphics.Objects.Properties")]
    public class GAlarmPropertiesConfiguration : AbstractPropertyContainer, ICloneable, IGraphicProperty, ICommonProperty
    {
        [DataMember(Name = "AlarmType")]
        private GPropCombo alarmType;

        [DataMember(Name = "GridConfig")]
        private GAlarmPropEdit gridConfig;

        [DataMember(Name = "TagConfig")]
        private GAlarmTagEdit tagConfig;

        [DataMember(Name = "AlarmDates")]
        private GPropEditDateTime alarmDates;

        [DataMember(Name = "EventsFilter")]
        private GAlarmEventFilter eventsFilter;

        [DataMember(Name = "TypeFilter")]
        private GAlarmFilterType typeFilter;

        [DataMember(Name = "EnableCommentary")]
        private GPropBool enableCommentary;

        [DataMember(Name = "GroupHistAlarms")]
        private GPropBool groupHistAlarms;

        /// <summary>The date range as designed; the viewer goes back to it when it is reset.</summary>
        private GPropEditDateTime initialDates;

        private bool isCommonPropertyEqual = true;
        private bool disposed;

        public GAlarmPropertiesConfiguration()
        {
            CreateMissingParts();
        }

        [OnDeserialized]
        private void OnConfigurationDeserialized(StreamingContext context)
        {
            CreateMissingParts();
            initialDates = null;
        }

        private void CreateMissingParts()
        {
            alarmType ??= new GPropCombo();
            gridConfig ??= new GAlarmPropEdit();
            tagConfig ??= new GAlarmTagEdit();
            alarmDates ??= new GPropEditDateTime();
            eventsFilter ??= new GAlarmEventFilter();
            typeFilter ??= new GAlarmFilterType();
            enableCommentary ??= new GPropBool();
            groupHistAlarms ??= new GPropBool();
        }

        #region Parts

        [AttributeDisplayName("DisplayName_AlarmType")]
        [AttributeDescription("Description_AlarmType")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfiguration_Type")]
        public GPropCombo AlarmType
        {
            get => alarmType;
            set { alarmType = value; SetChanged(nameof(AlarmType)); }
        }

        [AttributeTooltip("PropertyGrid_Config_GridConfig")]
        public GAlarmPropEdit GridConfig
        {
            get => gridConfig;
            set { gridConfig = value; SetChanged(nameof(GridConfig)); }
        }

        [AttributeDisplayName("DisplayName_TagConfig")]
        [AttributeDescription("Description_TagConfig")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfig_TagConfig")]
        public GAlarmTagEdit TagConfig
        {
            get => tagConfig;
            set { tagConfig = value; SetChanged(nameof(TagConfig)); }
        }

        public GPropEditDateTime AlarmDates
        {
            get => alarmDates;
            set { alarmDates = value; initialDates = null; SetChanged(nameof(AlarmDates)); }
        }

        /// <summary>
        /// A copy of the date range taken the first time it is asked for after loading (the
        /// range the viewer starts with).
        /// </summary>
        [Browsable(false)]
        public GPropEditDateTime InitialDates => initialDates ??= alarmDates.Clone() as GPropEditDateTime;

        [AttributeDisplayName("DisplayName_EventsFilter")]
        [AttributeDescription("Description_EventsFilter")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfig_Filters")]
        public GAlarmEventFilter EventsFilter
        {
            get => eventsFilter;
            set { eventsFilter = value; SetChanged(nameof(EventsFilter)); }
        }

        [AttributeDisplayName("DisplayName_TypeFilter")]
        [AttributeDescription("Description_TypeFilter")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfig_TypeFilter")]
        public GAlarmFilterType TypeFilter
        {
            get => typeFilter;
            set { typeFilter = value; SetChanged(nameof(TypeFilter)); }
        }

        [AttributeDisplayName("DisplayName_EnableCommentary")]
        [AttributeDescription("Description_EnableCommentary")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfig_EnableCommentary")]
        public GPropBool EnableCommentary
        {
            get => enableCommentary;
            set { enableCommentary = value; SetChanged(nameof(EnableCommentary)); }
        }

        [AttributeDisplayName("DisplayName_GroupHistAlarms")]
        [AttributeDescription("Description_GroupHistAlarms")]
        public GPropBool GroupHistAlarms
        {
            get => groupHistAlarms;
            set { groupHistAlarms = value; SetChanged(nameof(GroupHistAlarms)); }
        }

        #endregion

        /// <summary>
        /// A new viewer shows online alarms: the four alarm types are listed (their texts are set
        /// when the viewer is built) and the first is chosen.
        /// </summary>
        public void setDefaults()
        {
            CreateMissingParts();
            alarmType.Options = new List<string>
            {
                StringTable.GAlarmType_OptionOnline,
                StringTable.GAlarmType_OptionHistory,
                StringTable.GAlarmType_OptionEvent,
                StringTable.GAlarmType_OptionEventAndHistory
            };
            alarmType.SelectedIndex = 0;
            enableCommentary.Value = false;
            groupHistAlarms.Value = false;
        }

        /// <summary>
        /// Takes over one part (propertyName: AlarmType, GridConfig, TagConfig, AlarmDates,
        /// EventsFilter, TypeFilter, EnableCommentary, GroupHistAlarms), as a viewer saved before
        /// the parts were grouped here hands them over, or the whole configuration when newValue
        /// is a GAlarmPropertiesConfiguration.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            if (newValue is GAlarmPropertiesConfiguration other)
            {
                AlarmType = other.alarmType.Clone() as GPropCombo;
                GridConfig = other.gridConfig.Clone() as GAlarmPropEdit;
                TagConfig = other.tagConfig.Clone() as GAlarmTagEdit;
                AlarmDates = other.alarmDates.Clone() as GPropEditDateTime;
                EventsFilter = other.eventsFilter.Clone() as GAlarmEventFilter;
                TypeFilter = other.typeFilter.Clone() as GAlarmFilterType;
                EnableCommentary = other.enableCommentary.Clone() as GPropBool;
                GroupHistAlarms = other.groupHistAlarms.Clone() as GPropBool;
                return;
            }

            switch (propertyName)
            {
                case nameof(AlarmType): AlarmType = ((ICloneable)newValue).Clone() as GPropCombo; break;
                case nameof(GridConfig): GridConfig = ((ICloneable)newValue).Clone() as GAlarmPropEdit; break;
                case nameof(TagConfig): TagConfig = ((ICloneable)newValue).Clone() as GAlarmTagEdit; break;
                case nameof(AlarmDates): AlarmDates = ((ICloneable)newValue).Clone() as GPropEditDateTime; break;
                case nameof(EventsFilter): EventsFilter = ((ICloneable)newValue).Clone() as GAlarmEventFilter; break;
                case nameof(TypeFilter): TypeFilter = ((ICloneable)newValue).Clone() as GAlarmFilterType; break;
                case nameof(EnableCommentary): EnableCommentary = ((ICloneable)newValue).Clone() as GPropBool; break;
                case nameof(GroupHistAlarms): GroupHistAlarms = ((ICloneable)newValue).Clone() as GPropBool; break;
            }
        }

        /// <summary>
        /// Passes the viewer's subscription state on to the parts that follow it.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            gridConfig.SetNotificationChanges(subscribed);
            tagConfig.SetNotificationChanges(subscribed);
            eventsFilter.SetNotificationChanges(subscribed);
        }

        public object Clone()
        {
            GAlarmPropertiesConfiguration clone = new GAlarmPropertiesConfiguration();
            clone.SetValue(this, string.Empty);
            return clone;
        }

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get => isCommonPropertyEqual;
            set
            {
                if (isCommonPropertyEqual == value)
                    return;
                isCommonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        [Browsable(false)]
        public bool HasError => alarmType.HasError || gridConfig.HasError || tagConfig.HasError || alarmDates.HasError
            || eventsFilter.HasError || typeFilter.HasError;

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// Validates every part; problems are appended to errors under the part's name.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool result = alarmType.Validate(alarmType.SelectedIndex.ToString(), ref errors, propertyName + " " + nameof(AlarmType), objectName, fileName, filePath);
            result &= gridConfig.Validate("", ref errors, propertyName + " " + nameof(GridConfig), objectName, fileName, filePath);
            result &= tagConfig.Validate("", ref errors, propertyName + " " + nameof(TagConfig), objectName, fileName, filePath);
            result &= alarmDates.Validate("", ref errors, propertyName + " " + nameof(AlarmDates), objectName, fileName, filePath);
            result &= eventsFilter.Validate("", ref errors, propertyName + " " + nameof(EventsFilter), objectName, fileName, filePath);
            result &= typeFilter.Validate("", ref errors, propertyName + " " + nameof(TypeFilter), objectName, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
            if (disposing)
            {
                tagConfig?.Dispose();
                gridConfig?.Dispose();
                eventsFilter?.Dispose();
                typeFilter?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
