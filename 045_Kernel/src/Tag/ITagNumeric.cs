/*
 * Extends ITag for numeric tags with range, units and set-point properties, an AlarmActive
 * property, and eight alarm objects. The eight are four limit levels plus deviation, freeze,
 * watchdog and enumeration, each with its own settable enable flag. MIN_VALUE and MAX_VALUE expose
 * ScriptVar values alongside the ITagProperty MinValue and MaxValue and are hidden from all three
 * displays. InitOptional, UpdatePropertiesAlarm and UpdateAlarmActive repeat ITagBool's
 * signatures.
 */
using ConfigSuite.AttributeHelper;
using Kernel.Alarm;
using Kernel.Helpers;
using System.Xml.Serialization;

namespace Kernel.Tag
{
    public interface ITagNumeric:ITag
    {
        #region NumericalConfiguration

        /// <summary>
        /// MinValue, MaxValue, EngUnits and SetPoint are the only members here marked true for all
        /// three displays. Their PropArrayNames numbers are 9, 10, 11 and 115, so SetPoint sits
        /// after the boolean alarm blocks rather than next to the range.
        /// </summary>
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(true)]
        ITagProperty MinValue { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(true)]
        ITagProperty MaxValue { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(true)]
        ITagProperty EngUnits { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(true)]
        ITagProperty SetPoint { get; }

       
        #endregion
        #region AlarmActive

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(true)]
        ITagProperty AlarmActive { get; }
       
        #endregion

       #region LimitAlarm
        /// <summary>
        /// The enable flags are plain get/set bools declared apart from the alarm objects, which
        /// start at LimitAlarmLoLo. Keeping a flag in step with its alarm is left to the
        /// implementation. PropArrayNames has a matching slot for each, for example LoLo_IsEnabled
        /// = 13.
        /// </summary>
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsLimitAlarmLoLoEnabled
        {
            get;
            set;
        }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsLimitAlarmLoEnabled
        {
            get;
            set;
        }

         [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsLimitAlarmHiEnabled
        {
            get;
            set;
        }

     

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsLimitAlarmHiHiEnabled
        {
            get;
            set;
        }
       #endregion

        #region DeviationAlarm
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsDeviationAlarmEnabled
        {
            get;
            set;
        } 
        #endregion



        #region FreezeAlarm
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsFreezeAlarmEnabled
        {
            get;
            set;
        } 
        #endregion



        #region WatchDog
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsWatchDogAlarmEnabled
        {
            get;
            set;
        } 
        #endregion

         #region EnumerationAlarm
       
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        bool IsEnumerationAlarmEnabled
        {
            get;
            set;
        } 
        #endregion
        
        #region AnalogAlarm Properties
        /// <summary>
        /// The four limit levels share ILimitAlarm and differ only by property. In PropArrayNames
        /// they take consecutive 11-slot blocks in LoLo, Lo, Hi, HiHi order, starting at 12.
        /// </summary>
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ILimitAlarm LimitAlarmLoLo { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ILimitAlarm LimitAlarmLo { get; }
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ILimitAlarm LimitAlarmHi { get; }
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ILimitAlarm LimitAlarmHiHi { get; }
        /// <summary>
        /// Deviation, watchdog, freeze and enumeration each use their own alarm type instead of
        /// ILimitAlarm.
        /// </summary>
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IDeviationAlarm DeviationAlarm { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IWatchDogAlarm WatchDogAlarm { get; }
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IFreezeAlarm FreezeAlarm { get; }
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        IEnumerationAlarm EnumerationAlarm { get;  }

        #endregion
    
        /// <summary>
        /// These are ScriptVar counterparts of MaxValue and MinValue, declared in MAX-then-MIN
        /// order and hidden from every display.
        /// </summary>
        [ShowOnTagViewer(false)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ScriptVar MAX_VALUE { get; }
        [ShowOnTagViewer(false)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ScriptVar MIN_VALUE { get; }

        /// <summary>
        /// These match ITagBool's three signatures exactly, so a class implementing both interfaces
        /// can satisfy each pair with one public method.
        /// </summary>
        void InitOptional(IAlarm alarm);
        void UpdatePropertiesAlarm(IAlarm alarm);
        void UpdateAlarmActive();
    } 
}
