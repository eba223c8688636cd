using System;
using System.Linq;
using System.Windows;
using WPFHelpers.DataVirtualization;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;

namespace LimitHiHiAlarmMementos
{
    // Klasa do przywracania poprzedniego stanu Alarmu Limit Value High High
    class LimitHiHiAlarmMemento : TagMemento
    {
        // Pole do przechowywania indeksu taga
        int _index;

        // Pole do przechowywania indeksu alarmu w View
        int _alarmIndex;

        // Pole do przechowywania œcie¿ki do taga
        object _tagPath;

        // Pole do przechowywania statusu Alarmu Limit HiHi
        bool _isEnabled;

        // Pole do przechowywania wiadomości Alarmu Limit HiHi
        object _message;

        // Pole do przechowywania priorytetu Alarmu Limit HiHi
        int _priority;

        // Pole do przechowywania wartoœci limitu na tagu
        object _limit;

        // Konstruktor przyjmuj¹cy nastêpuj¹ce parametry:
        public LimitHiHiAlarmMemento(int index, int alarmIndex, string tagPath, bool isEnabled, string message, int priority, string limit)
        {
            _index = index;
            _alarmIndex = alarmIndex;
            _tagPath = tagPath;
            _isEnabled = isEnabled;
            _message = message;
            _priority = priority;
            _limit = limit;
        }

        // Metoda Restore przyjmująca jako parametr kolekcję tagów i zwracająca IMemento<VirtualizingCollection<TagWrapper>>:
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> source)
        {

            // Position-based lookup; _index must still refer to the same row in the collection.
            var tag = source[_index].Data;
            // Dot-separated path from the tag object down to the numeric tag; a non-numeric result
            // is null and fails below.
            var newTag = tag.GetTagFromTagObject(tag.TagObject, ((string)_tagPath).Split('.').ToList()) as ITagNumeric;

            // Redo is captured first, from the tag's current high-high settings, before they are
            // overwritten.
            IMemento<VirtualizingCollection<TagWrapper>> redoTag;

            // When high-high is off, the redo holds disabled, an empty message, zero priority and
            // limit "0"; those fields are never applied while disabled.
            if (newTag.IsLimitAlarmHiHiEnabled == true)       // Jeżeli Alarm Limit HiHi na tagu był aktywny to przechwytuje jego wszystkie wartości
                redoTag = new LimitHiHiAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    newTag.LimitAlarmHiHi.IsEnabled.ValueBool,
                    newTag.LimitAlarmHiHi.Message.ValueString,
                    newTag.LimitAlarmHiHi.Priority.ValueInt,
                    newTag.LimitAlarmHiHi.Limit.ValueString);
            else
                redoTag = new LimitHiHiAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    false,     // Ustawia Alarm Limit HiHi jako nieaktywny
                    "",        // Wartoœæ pusta
                    0,         // Ustawia priorytet na 0
                    "0");    

            tag.Index = _index;
            // Disabling leaves the stored limit, message and priority untouched; only enabling
            // writes them.
            newTag.IsLimitAlarmHiHiEnabled = _isEnabled;

            if (newTag.LimitAlarmHiHi != null)
            {
                newTag.LimitAlarmHiHi.IsEnabled.Value = _isEnabled;
                if (_isEnabled == true)
                {
                    newTag.LimitAlarmHiHi.Message.Value = _message;
                    newTag.LimitAlarmHiHi.Priority.Value = _priority;
                    newTag.LimitAlarmHiHi.Limit.Value = _limit;
                }
            }

            // Screen row is updated only when _alarmIndex is inside the alarm list; otherwise only
            // the tag changes.
            if (_alarmIndex >= 0 && tag.View != null && tag.View.AlarmView != null && tag.View.AlarmView.Items.Count > _alarmIndex)
            {
                var item = tag.View.AlarmView.Items[_alarmIndex];
                item.HiHiIsEnabled = _isEnabled;
                item.HiHiLimit = (string)_limit;
                item.HiHiMessage = (string)_message;
                item.HiHiPriority = _priority.ToString();
            }

            return redoTag;
        }
    }
}
