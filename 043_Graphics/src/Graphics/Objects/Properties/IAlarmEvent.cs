using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// One row in an alarm or event list; the same row can hold an alarm, a user event or both.
    /// </summary>
    public interface IAlarmEvent
    {
        /// <summary>
        /// Defines start time
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_StartTime")]
        [AttributeDescription("Description_IAlarm_StartTime")]
        ITagProperty StartTime { get; }

        /// <summary>
        /// Defines start time in DateTime format
        /// </summary>
        [Browsable(false)]
        DateTime? StartTimeDate { get; set; }

        /// <summary>
        /// Defines return time
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_ReturnTime")]
        [AttributeDescription("Description_IAlarm_ReturnTime")]
        ITagProperty ReturnTime { get; }

        /// <summary>
        /// Defines return time in DateTime format
        /// </summary>
        [Browsable(false)]
        DateTime? ReturnTimeDate { get; set; }

        /// <summary>
        /// Defines acknowledge time
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_AckTime")]
        [AttributeDescription("Description_IAlarm_AckTime")]
        ITagProperty AckTime { get; }

        /// <summary>
        /// Defines acknowledge time in DateTime format
        /// </summary>
        [Browsable(false)]
        DateTime? AckTimeDate { get; set; }

        /// <summary>
        /// Defines priority/category
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_Type")]
        [AttributeDescription("Description_IAlarm_Type")]
        string Type { get; }

        /// <summary>
        /// Defines the 'Priority'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_Priority")]
        [AttributeDescription("Description_Priority")]
        ITagProperty Priority { get; }

        /// <summary>
        /// Defines the 'Message'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_Message")]
        [AttributeDescription("Description_Message")]
        ITagProperty Message { get; }

        /// <summary>
        /// Defines the 'Group'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_Group")]
        [AttributeDescription("Description_IAlarm_Group")]
        ITagProperty Group { get; }

        /// <summary>
        /// Defines the 'Ack flag'
        /// </summary>
        [Browsable(false)]
        ITagProperty Ack { get; }

        /// <summary>
        /// Defines TagName of the 'Received Alarm'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_TagName")]
        [AttributeDescription("Description_IAlarm_TagName")]
        string TagName { get; }

        /// <summary>
        /// Defines TagValue of the 'Received Alarm'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_TagValue")]
        [AttributeDescription("Description_IAlarm_TagValue")]
        string TagValue { get; set; }

        /// <summary>
        /// Defines description of the 'Received Alarm'
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_TagDescription")]
        [AttributeDescription("Description_IAlarm_TagDescription")]
        string TagDescription { get; }

        /// <summary>
        /// Defines Event Time in DateTime format
        /// </summary>
        [Browsable(true)]
        [AttributeDisplayName("DisplayName_IUserEvent_EventTime")]
        [AttributeDescription("Description_IUserEvent_EventTime")]
        DateTime? EventTime { get; set; }

        /// <summary>
        /// Defines priority/category as an integer
        /// </summary>
        [Browsable(false)]
        int PriorityInt { get; set; }

        /// <summary>
        /// Message as a raw string
        /// </summary>
        [Browsable(false)]
        string MessageString { get; set; }

        /// <summary>
        /// Group as a raw string
        /// </summary>
        [Browsable(false)]
        string GroupString { get; set; }

        /// <summary>
        /// The ITag of the alarm/event state tag 
        /// </summary>
        [Browsable(false)]
        ITagProperty AlarmState { get; }

        /// <summary>
        /// The enum of the alarm/event state
        /// </summary>
        [Browsable(false)]
        EnumAlarmState AlarmStateEnum { get; set; }

        /// <summary>
        /// The ITag of the last alarm/event state tag 
        /// </summary>
        [Browsable(false)]
        ITagProperty LastAlarmState { get; }

        /// <summary>
        /// The enum of the last alarm/event state
        /// </summary>
        [Browsable(false)]
        EnumAlarmState LastAlarmStateEnum { get; set; }

        /// <summary>
        /// IAlarm instance related to the alarm, or null if not applicable
        /// </summary>
        [Browsable(false)]
        IAlarm Alarm { get; }

        /// <summary>
        /// IUserEvent instance related to the event, or null if not applicable
        /// </summary>
        [Browsable(false)]
        IUserEvent Event { get; }

        /// <summary>
        /// Commentary of the alarm.
        /// </summary>
        string Commentary { get; }
    }
}
