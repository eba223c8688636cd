using System;
using System.Linq;
using System.Windows;
using WPFHelpers.DataVirtualization;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;

namespace WatchDogAlarmMementos
{
    // Klasa do przywracania poprzedniego stanu WatchDog Alarmu
    class WatchDogAlarmMemento : TagMemento
    {
        // Pole do przechowywania indeksu taga
        int _index;

        // Pole do przechowywania indeksu alarmu w View
        int _alarmIndex;

        // Pole do przechowywania œcie¿ki do taga
        object _tagPath;

        // Pole do przechowywania statusu WatchDog Alarmu
        bool _isEnabled;

        // Pole do przechowywania wiadomości WatchDog Alarmu
        object _message;

        // Pole do przechowywania priorytetu WatchDog Alarmu
        int _priority;

        // Pole do przechowywania czasu WatchDog Alarmu na tagu
        int _time;

        // Konstruktor przyjmuj¹cy nastêpuj¹ce parametry:
        public WatchDogAlarmMemento(int index, int alarmIndex, string tagPath, bool isEnabled, string message, int priority, int time)
        {
            _index = index;
            _alarmIndex = alarmIndex;
            _tagPath = tagPath;
            _isEnabled = isEnabled;
            _message = message;
            _priority = priority;
            _time = time;
        }

        // Metoda Restore przyjmująca jako parametr kolekcję tagów i zwracająca IMemento<VirtualizingCollection<TagWrapper>>:
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> source)
        {
            // Looks the tag up by position, so _index must still point at the same row; otherwise
            // the wrong tag is changed or an exception is thrown.
            var tag = source[_index].Data;
            var newTag = tag.GetTagFromTagObject(tag.TagObject, ((string)_tagPath).Split('.').ToList()) as ITagNumeric;

            // Captured before writing, so redo gets the watchdog settings as they were before this
            // undo.
            IMemento<VirtualizingCollection<TagWrapper>> redoTag;    
            // A disabled watchdog is recorded as disabled with an empty message and zero priority
            // and time instead of reading its fields.
            if (newTag.IsWatchDogAlarmEnabled == true)       // Je¿eli WatchDog Alarm na tagu by³ aktywny to przechwytuje jego wszystkie wartoœci
                redoTag = new WatchDogAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    newTag.WatchDogAlarm.IsEnabled.ValueBool,
                    newTag.WatchDogAlarm.Message.ValueString,
                    newTag.WatchDogAlarm.Priority.ValueInt,
                    newTag.WatchDogAlarm.Time.ValueInt);
            else
                redoTag = new WatchDogAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    false,     // Ustawia WatchDog Alarm jako nieaktywny
                    "",        // Wartoœæ pusta
                    0,         // Ustawia priorytet na 0
                    0);        // Ustawia czas na 0

            tag.Index = _index;
            // The flag is set even without a WatchDogAlarm object; the other fields are written
            // only when enabling, so turning it off keeps the previous message, priority and time.
            newTag.IsWatchDogAlarmEnabled = _isEnabled;

            if (newTag.WatchDogAlarm != null)
            {
                newTag.WatchDogAlarm.IsEnabled.Value = _isEnabled;
                if (_isEnabled == true)
                {
                    newTag.WatchDogAlarm.Message.Value = _message;
                    newTag.WatchDogAlarm.Priority.Value = _priority;
                    newTag.WatchDogAlarm.Time.Value = _time;
                }
            }

            // Screen row is refreshed only for an index inside the alarm list; a negative index
            // leaves the screen as it is.
            if (_alarmIndex >= 0 && tag.View != null && tag.View.AlarmView != null && tag.View.AlarmView.Items.Count > _alarmIndex)
            {
                var item = tag.View.AlarmView.Items[_alarmIndex];
                item.WatchDogIsEnabled = _isEnabled;
                item.Time = _time.ToString();
                item.WatchDogMessage = (string)_message;
                item.WatchDogPriority = _priority.ToString();
            }
            // Unlike the other alarm steps, this one also reselects the tag in the view after the
            // change.
            if (tag.View != null)
                tag.View.SetSelectedItem(tag, false);

            return redoTag;
        }
    }
}
