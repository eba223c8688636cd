/*
 * Extends ITag for boolean tags with two message properties and two boolean alarms, BooleanAlarm
 * and BooleanAlarmFalse. Each alarm has its own settable enable flag. The interface also declares
 * AlarmActive and three alarm methods, which ITagNumeric declares again with the same signatures,
 * so code holding only an ITag must cast to reach them.
 */
using ConfigSuite.AttributeHelper;
using Kernel.Alarm;
using Kernel.Helpers;
using System.Xml.Serialization;

namespace Kernel.Tag
{
    public interface ITagBool : ITag
    {
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnTagViewer(false)]
        ITagProperty OnMsg { get; }

        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnTagViewer(false)]
        ITagProperty OffMsg { get; }

        #region booleanAlarm

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IBooleanAlarm BooleanAlarm { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IBooleanAlarm BooleanAlarmFalse { get; } 

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsBooleanAlarmTrueEnabled
        {
            get;
            set;
        }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsBooleanAlarmFalseEnabled
        {
            get;
            set;
        }

        #endregion

        #region AlarmActive

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(true)]
        ITagProperty AlarmActive { get;  }

        /// <summary>
        /// InitOptional and UpdatePropertiesAlarm take the general IAlarm rather than
        /// IBooleanAlarm, matching ITagNumeric's declarations.
        /// </summary>
        void InitOptional(IAlarm alarm);
        void UpdatePropertiesAlarm(IAlarm alarm);
        void UpdateAlarmActive();

        #endregion
    } 
}
