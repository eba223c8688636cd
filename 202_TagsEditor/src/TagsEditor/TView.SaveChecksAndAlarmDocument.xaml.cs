/*
 * Decides whether this editor's tag document may be saved, and writes its alarm history settings
 * to a companion alarm document. A static, thread-safe event lets outside code veto saving a
 * file-backed document by name, while CanSaveDataType asks each tag manager whether a given data
 * type can be saved. LoadAlarmDocument loads or creates the alarm document once and caches it in
 * the alarmDocument field. UpdateAlarmHistoryDocument then rebuilds that document's alarm list
 * from the rows of AlarmView and saves it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading;
using System.Windows;
using Editors;
using WPFHelpers;
using Microsoft.Win32;
using Kernel;
using Kernel.Tag;
using TagsEditor.Controls.TagsList;

namespace TagsEditor
{
    /// <summary>
    /// Interaction logic for TView.xaml
    /// </summary>
    public partial class TView : Grid, IView, ISelectable, IDisposable
    {
        public static event CanSaveDataTypeHandler CanSaveDataTypeEvent
        {
            add
            {
                // Lock-free subscribe: read the current delegate, build the combined one, and swap
                // it in only if no other thread changed the field in between; otherwise retry with
                // the fresh value.
                CanSaveDataTypeHandler original;
                CanSaveDataTypeHandler comparand;
                do
                {
                    original = canSaveDataHandler;
                    comparand = (CanSaveDataTypeHandler)Delegate.Combine(original, value);
                }
                while (Interlocked.CompareExchange(ref canSaveDataHandler, comparand, original) != original);
            }
            remove
            {
                // Same compare-and-swap retry loop as add, using Delegate.Remove so concurrent
                // unsubscribes are not lost.
                CanSaveDataTypeHandler original;
                CanSaveDataTypeHandler comparand;
                do
                {
                    original = canSaveDataHandler;
                    comparand = (CanSaveDataTypeHandler)Delegate.Remove(original, value);
                }
                while (Interlocked.CompareExchange(ref canSaveDataHandler, comparand, original) != original);
            }
        }

        /// <summary>
        /// Documents without a file always pass. With several subscribers, invoking the multicast
        /// delegate yields only the last handler's result.
        /// </summary>
        private bool CanSaveDocument()
        {
            if (document.HasFile)
            {
                if (canSaveDataHandler != null)
                {
                    return canSaveDataHandler(document.FullNameDocument);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when there is no document, it has no unsaved changes, or the data type is
        /// this document itself; otherwise any tag manager that refuses makes the whole answer
        /// false.
        /// </summary>
        public bool CanSaveDataType(string datatype)
        {
            if (document == null)
            {
                return true;
            }

            if (!document.IsDirty || document.FullNameDocument == datatype)
            {
                return true;
            }

            for (int i = 0; i < indexTagWrappers.Count; i++)
            {
                TagWrapper tagWrapper = indexTagWrappers[i].Wrapper;
                // When a row has no wrapper yet, a temporary one is built from the tag at the same
                // index. Rows beyond the tag count are skipped.
                if (tagWrapper == null && document.Manager.Tags.Count > i)
                {
                    tagWrapper = new TagWrapper(this, document.Manager.Tags[i]);
                }
                if (tagWrapper != null)
                {
                    TagManager manager = tagWrapper.TagObject as TagManager;
                    if (manager != null)
                    {
                        if (!manager.CanSaveDataType(datatype))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Data-type-editor (IsDTE) documents have no alarm document and get null. Otherwise the
        /// result is cached, so later calls return the same instance.
        /// </summary>
        private AlarmsEditor.ADocument LoadAlarmDocument()
        {
            if (document.IsDTE)
            {
                return null;
            }

            if (alarmDocument == null)
            {
                string path = Kernel.Helpers.Paths.AlarmsPath;
                // For example, a document named Pump1 maps to Pump1.alm inside the alarms folder.
                string p = $@"{System.IO.Path.Combine(path, @Document.FullNameDocument)}.alm";
                var editor = new AlarmsEditor.AEditor();

                // With no .alm file yet, a new document is created from the folder path, named
                // after the tag document, and given a history document.
                if (!System.IO.File.Exists(p))
                {
                    alarmDocument = editor.CreateDocument(path) as AlarmsEditor.ADocument;
                    if(alarmDocument != null)
                    {
                        alarmDocument.Name = Document.FullNameDocument;
                        alarmDocument.CreateHistoryDocument();
                    }
                    alarmDocument.AlarmTypeSaved = alarmDocument.AlarmType;
                }
                else
                {
                    // An existing file is opened from its full path instead.
                    alarmDocument = editor.CreateDocument(p) as AlarmsEditor.ADocument;
                }
            }
            return alarmDocument;
        }

        /// <summary>
        /// Swaps the colours so the chosen button is filled with the highlight brush and the other
        /// shows it as text.
        /// </summary>
        private void ApplyButtonHighlight(Button selectedButton, Button otherButton)
        {
            selectedButton.Background = highlightBrush;
            selectedButton.Foreground = Brushes.White;
            otherButton.Background = Brushes.White;
            otherButton.Foreground = highlightBrush;
        }
        
        public void UpdateAlarmHistoryDocument()
        {
            var alarmDocument = LoadAlarmDocument();
            if(alarmDocument == null)
            {
                return;
            }
            // The list is rebuilt from scratch, so the lookup below only finds entries added
            // earlier in this same pass.
            alarmDocument.Alarms.Clear();
            // With history type None no alarms are added, but the emptied document is still saved
            // below.
            if (alarmDocument.AlarmType != (int)Kernel.Helpers.AlarmHistoryType.None)
            {
                foreach (TagsEditor.Controls.TagAlarmItem tagalarmconfig in this.AlarmView.Items)
                {
                    if (!tagalarmconfig.SaveAlarmHistory)
                        continue;

                    AlarmsEditor.AlarmItem alarm = alarmDocument.Alarms.FirstOrDefault(a => a.Tag == tagalarmconfig.TagName);

                    if (alarm == null)
                    {
                        alarm = new AlarmsEditor.AlarmItem();
                    }

                    alarm.Tag = tagalarmconfig.TagName;

                    // Fields is reset before the enabled limits are OR-ed in, e.g. Hi and Lo
                    // enabled gives Hi | Lo and nothing else.
                    alarm.Fields = 0;

                    if (tagalarmconfig.HiHiIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.HiHi;

                    if (tagalarmconfig.HiIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.Hi;

                    if (tagalarmconfig.LoLoIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.LoLo;

                    if (tagalarmconfig.LoIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.Lo;

                    if (tagalarmconfig.TrueIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.True;

                    if (tagalarmconfig.FalseIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.False;

                    if (tagalarmconfig.EnumerationIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.Enumeration;

                    if (tagalarmconfig.DeviationIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.Deviation;

                    if (tagalarmconfig.WatchDogIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.WatchDog;

                    if (tagalarmconfig.FreezeIsEnabled)
                        alarm.Fields |= Kernel.Alarm.AlarmFields.Freeze;

                    int days = 0;
                    // "0" means keep forever: NeverDeleteHistory is true. "30" keeps 30 days. Text
                    // that is not a number gives Days 0 with NeverDeleteHistory false.
                    if (int.TryParse(tagalarmconfig.DaysToKeep, out days))
                    {
                        alarm.NeverDeleteHistory = (days == 0);
                        alarm.Days = days;
                    }
                    else
                    {
                        alarm.NeverDeleteHistory = false;
                        alarm.Days = 0;
                    }

                    alarmDocument.Alarms.Add(alarm);
                }
            }
            alarmDocument.Save();
        }            
    }
}
