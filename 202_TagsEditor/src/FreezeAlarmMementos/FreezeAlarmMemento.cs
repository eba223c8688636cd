using System;
using System.Linq;
using System.Windows;
using WPFHelpers.DataVirtualization;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;

namespace FreezeAlarmMementos
{
    // Klasa do przywracania poprzedniego stanu Freeze Alarmu
    class FreezeAlarmMemento : TagMemento
    {
        // Pole do przechowywania indeksu taga
        int _index;

        // Pole do przechowywania indeksu alarmu w View
        int _alarmIndex;

        // Pole do przechowywania ścieżki do taga
        object _tagPath;

        // Pole do przechowywania statusu Freeze Alarmu
        bool _isEnabled;

        // Pole do przechowywania wiadomości Freeze Alarmu
        object _message;

        // Pole do przechowywania priorytetu Freeze Alarmu
        int _priority;

        // Pole do przechowywania czasu Freeze Alarmu na tagu
        int _time;

        // Pole do przechowywania dead band Freeze Alarmu na tagu
        double _deadBand;

        // Konstruktor przyjmuj¹cy nastêpuj¹ce parametry:
        public FreezeAlarmMemento(int index, int alarmIndex, string tagPath, bool isEnabled, string message, int priority, int time, double deadBand)
        {
            // Stores one alarm's settings so that Restore can write them back; the redo step is
            // this same type, built from whatever the tag held just before.
            _index = index;
            _alarmIndex = alarmIndex;
            _tagPath = tagPath;
            _isEnabled = isEnabled;
            _message = message;
            _priority = priority;
            _time = time;
            _deadBand = deadBand;
        }

        // Metoda Restore przyjmująca jako parametr kolekcję tagów i zwracająca IMemento<VirtualizingCollection<TagWrapper>>:
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> source)
        {
            // Looks the tag up by position, so _index must still point at the same row; a deleted
            // or reordered row restores the wrong tag or throws.
            var tag = source[_index].Data;
            // The path is split on dots into segments that walk down from the tag object to the
            // numeric tag; if the result is not ITagNumeric, newTag is null and the next reads
            // throw.
            var newTag = tag.GetTagFromTagObject(tag.TagObject, ((string)_tagPath).Split('.').ToList()) as ITagNumeric;

            // The redo step must be captured before any setting is written below, otherwise it
            // would record the values being restored and redo would change nothing.
            IMemento<VirtualizingCollection<TagWrapper>> redoTag;
            // When the alarm is off, its fields are not read; the redo step then holds disabled
            // with empty message and zero values, which Restore never writes back because it skips
            // them while disabled.
            if (newTag.IsFreezeAlarmEnabled == true)       // Je¿eli Freeze Alarm na tagu by³ aktywny to przechwytuje jego wszystkie wartoœci

                redoTag = new FreezeAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    newTag.FreezeAlarm.IsEnabled.ValueBool,
                    newTag.FreezeAlarm.Message.ValueString,
                    newTag.FreezeAlarm.Priority.ValueInt,
                    newTag.FreezeAlarm.Time.ValueInt,
                    Convert.ToDouble(newTag.FreezeAlarm.DeadBand.Value));

            else
                redoTag = new FreezeAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    false,   // Ustawia Freeze Alarm jako nieaktywny
                    "",      // Wartoœæ pusta
                    0,       // Ustawia priorytet na 0
                    0,       // Ustawia czas na 0
                    0);      // Ustawia DeadBand na 0
            // Keeps the tag's stored position in step with the row it was restored into.
            tag.Index = _index;
            newTag.IsFreezeAlarmEnabled = _isEnabled;
            // The enabled flag on the tag is set even when no FreezeAlarm object exists; message,
            // priority, time and dead band are written only when restoring to enabled, so
            // disabling keeps the old values.
            if (newTag.FreezeAlarm != null)
            {
                newTag.FreezeAlarm.IsEnabled.Value = _isEnabled;
                if (_isEnabled == true)
                {
                    newTag.FreezeAlarm.Message.Value = _message;
                    newTag.FreezeAlarm.Priority.Value = _priority;
                    newTag.FreezeAlarm.Time.Value = _time;
                    newTag.FreezeAlarm.DeadBand.Value = _deadBand;
                }
            }

            // The on-screen alarm row is updated only when _alarmIndex is within the list; a
            // negative index skips the screen update and leaves only the tag changed.
            if (_alarmIndex >= 0 && tag.View != null && tag.View.AlarmView != null && tag.View.AlarmView.Items.Count > _alarmIndex)
            {
                var item = tag.View.AlarmView.Items[_alarmIndex];
                item.FreezeIsEnabled = _isEnabled;
                item.DeadBand = _deadBand.ToString();
                item.FreezeTime = _time.ToString();
                item.FreezeMessage = (string)_message;
                item.FreezePriority = _priority.ToString();
            }

            return redoTag;
        }
    }
}
