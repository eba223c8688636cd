using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using ITag = Kernel.Tag.ITag;

namespace AlarmsEditor.Util
{
    public partial class AlarmsUtil
    {
        /// <summary>
        /// Method to get the alarm tag record iformation.
        /// </summary>
        /// <param name="tagName">Name of the tag</param>
        /// <returns>A string list with:
        /// 1º Save Record
        /// 2º Days to Keep</returns>
        public static List<string> GetSaveHist(string tagName, bool showLog = true)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                if (showLog)
                {
                    string errorMessage = string.Format(StringTable.SVTags_SaveHist_Error_Param, "SVTags.GetSaveHist");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
                }
                return null;
            }

            ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

            // A tag without a parent, or whose root has no matching document, falls through to the
            // final null without logging.
            if (tag != null)
            {
                // Get the parent of the tag.
                TagManager tm = tag.GetParent();
                if (tm != null)
                {
                    // Get the ROOT, its name is the alarm document name.
                    while (tm.GetParent() != null)
                    {
                        tm = tm.GetParent();
                    }

                    ADocument doc = GetAlarmDocument(tm.Name);

                    if (doc != null)
                    {
                        List<string> saveEvent = new List<string>();
                        // An item is reported as saved when one is present; its field flags are
                        // not examined.
                        AlarmItem item = doc.Alarms.FirstOrDefault(a => a.Tag != null && a.Tag.ToUpper() == tagName.ToUpper());
                        if (item != null)
                        {
                            saveEvent.Add(true.ToString());
                            saveEvent.Add(item.Days.ToString());
                        }
                        else
                        {
                            saveEvent.Add(false.ToString());
                            // Days is "0" when there is no record, which is the same value used
                            // for "never delete" by SetSaveHist.
                            saveEvent.Add("0");
                        }

                        return saveEvent;
                    }
                }
            }
            else
            {
                if (showLog)
                {
                    string errorMessage = string.Format(StringTable.SVTags_SaveHist_Error_NoTag, "SVTags.GetSaveHist", tagName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Method to save the tag save record in the document.
        /// </summary>
        /// <param name="tagName">Name of tag</param>
        /// <param name="saveAlarmHist">If the the tag will be saved or not</param>
        /// <param name="daysToKeep">Number of days to save tag</param>
        /// <param name="tg">Tag instance used when the runtime tag has no parent.</param>
        /// <returns></returns>
        public static bool SetSaveHist(string tagName, bool saveAlarmHist, int daysToKeep, ITag tg)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                string errorMessage = string.Format(StringTable.SVTags_SaveHist_Error_Param, "SVTags.SetSaveHist");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);

                return false;
            }

            // Get the tag instance of the tag name.
            ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
            if (tag == null)
            {
                string errorMessage = string.Format(StringTable.SVTags_SaveHist_Error_NoTag, "SVTags.SetSaveHist", tagName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
                return false;
            }

            // Get the parent of the tag. The parent is not the ROOT.
            TagManager tm = tag.GetParent() ?? ((AbstractTag)tg).Parent;

            if (tm == null)
                return false;

            while (tm.GetParent() != null)
            {
                tm = tm.GetParent();
            }

            // Get document
            ADocument doc = GetAlarmDocument(tm.Name);
            if (doc == null)
                return false;

            var tags = new Dictionary<string, List<int>>();
            List<int> alarmTypes = new List<int>();
            AlarmFields fields = 0;

            if (saveAlarmHist)
            {
                TagNumeric tgNumeric = tag as TagNumeric;

                // Check the enabled alarms of the tag.
                if (tgNumeric != null)
                {
                    // The codes are those of UpdateTags (LoLo 0 to Enumeration 7), which the
                    // engine reads; the flags are what this method saves.
                    if (tgNumeric.IsLimitAlarmLoLoEnabled)
                    {
                        alarmTypes.Add(0);
                        fields |= AlarmFields.LoLo;
                    }

                    if (tgNumeric.IsLimitAlarmLoEnabled)
                    {
                        alarmTypes.Add(1);
                        fields |= AlarmFields.Lo;
                    }

                    if (tgNumeric.IsLimitAlarmHiHiEnabled)
                    {
                        alarmTypes.Add(3);
                        fields |= AlarmFields.HiHi;
                    }

                    if (tgNumeric.IsLimitAlarmHiEnabled)
                    {
                        alarmTypes.Add(2);
                        fields |= AlarmFields.Hi;
                    }

                    if (tgNumeric.IsDeviationAlarmEnabled)
                    {
                        alarmTypes.Add(4);
                        fields |= AlarmFields.Deviation;
                    }

                    if (tgNumeric.IsFreezeAlarmEnabled)
                    {
                        alarmTypes.Add(5);
                        fields |= AlarmFields.Freeze;
                    }

                    if (tgNumeric.IsWatchDogAlarmEnabled)
                    {
                        alarmTypes.Add(6);
                        fields |= AlarmFields.WatchDog;
                    }

                    // Enumeration appears only here and is never read back by the history info
                    // methods.
                    if (tgNumeric.IsEnumerationAlarmEnabled)
                    {
                        alarmTypes.Add(7);
                        fields |= AlarmFields.Enumeration;
                    }
                }
                else
                {
                    TagBool tgBool = tag as TagBool;

                    if (tgBool != null)
                    {
                        if (tgBool.BooleanAlarm.IsEnabled.ValueBool)
                        {
                            alarmTypes.Add(0);
                            fields |= AlarmFields.True;
                        }

                        if (tgBool.BooleanAlarmFalse.IsEnabled.ValueBool)
                        {
                            alarmTypes.Add(1);
                            fields |= AlarmFields.False;
                        }
                    }
                }
            }

            // With saving turned off the tag is still sent, but with an empty list.
            tags.Add(tagName, alarmTypes);

            // Get alarm.
            AlarmItem alarm = doc.Alarms.FirstOrDefault(a => a.Tag != null && a.Tag.ToUpper() == tagName.ToUpper());

            if (alarm != null)
            {
                // Zero days means never delete; for example 30 keeps 30 days, and 0 marks the
                // history as permanent.
                if (saveAlarmHist)
                {
                    // Existing Fields are replaced with the flags collected above.
                    alarm.NeverDeleteHistory = daysToKeep == 0;
                    alarm.Days = daysToKeep;
                    alarm.Fields = fields;
                }
                else
                {
                    // If save hist is false but the record already exists, remove the record.
                    doc.Alarms.Remove(alarm);
                }
            }
            else if (saveAlarmHist)
            {
                alarm = new AlarmItem();

                alarm.Tag = tagName;
                alarm.NeverDeleteHistory = daysToKeep == 0;
                alarm.Days = daysToKeep;
                alarm.Fields = fields;

                doc.Alarms.Add(alarm);
            }

            // The document is saved even when nothing changed, for example when history is off and
            // no record exists.
            doc.Save();

            // Send the update tag alarm event to apply the alarm configurations on the tags in the editor.
            UpdateTagsAlarm handler = UpdateTagsAlarmEvent;
            // The root tag manager's name is sent as the document name, and forceRemove is true,
            // unlike the other raisers of this event.
            if (handler != null)
                handler(tm.Name, saveAlarmHist, tags, true);

            return true;
        }
    }
}
