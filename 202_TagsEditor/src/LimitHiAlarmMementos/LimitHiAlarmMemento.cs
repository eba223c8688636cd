using System;
using System.Linq;
using System.Windows;
using WPFHelpers.DataVirtualization;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;

namespace LimitHiAlarmMementos
{
    // Klasa do przywracania poprzedniego stanu Alarmu Limit Value High
    class LimitHiAlarmMemento : TagMemento
    {
        // Pole do przechowywania indeksu taga
        int _index;

        // Pole do przechowywania indeksu alarmu w View
        int _alarmIndex;

        // Pole do przechowywania œcie¿ki do taga
        object _tagPath;

        // Pole do przechowywania statusu Alarmu Limit Hi
        bool _isEnabled;

        // Pole do przechowywania wiadomości Alarmu Limit Hi
        object _message;

        // Pole do przechowywania priorytetu Alarmu Limit Hi
        int _priority;

        // Pole do przechowywania wartoœci limitu na tagu
        object _limit;

        // Konstruktor przyjmuj¹cy nastêpuj¹ce parametry:
        public LimitHiAlarmMemento(int index, int alarmIndex, string tagPath, bool isEnabled, string message, int priority, string limit)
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
            // Path segments are dot-separated; a result that is not ITagNumeric makes newTag null
            // and the reads below throw.
            var newTag = tag.GetTagFromTagObject(tag.TagObject, ((string)_tagPath).Split('.').ToList()) as ITagNumeric;

            // Redo must be built before the restore writes, or it would hold the restored values.
            IMemento<VirtualizingCollection<TagWrapper>> redoTag;
            // A disabled high alarm is recorded as disabled with an empty message, zero priority
            // and limit "0"; these are not applied while disabled.
            if (newTag.IsLimitAlarmHiEnabled == true)       // Jeżeli Alarm Limit Hi na tagu był aktywny to przechwytuje jego wszystkie wartości
                redoTag = new LimitHiAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    newTag.LimitAlarmHi.IsEnabled.ValueBool,
                    newTag.LimitAlarmHi.Message.ValueString,
                    newTag.LimitAlarmHi.Priority.ValueInt,
                    newTag.LimitAlarmHi.Limit.ValueString);
            else
                redoTag = new LimitHiAlarmMemento(_index, _alarmIndex, newTag.Name.ValueString.Split('/')[1],
                    false,     // Ustawia Alarm Limit Hi jako nieaktywny
                    "",        // Wartoœæ pusta
                    0,         // Ustawia priorytet na 0
                    "0");    

            tag.Index = _index;
            // Limit, message and priority are written only when enabling, so a disabled alarm
            // keeps its last limit.
            newTag.IsLimitAlarmHiEnabled = _isEnabled;

            if (newTag.LimitAlarmHi != null)
            {
                newTag.LimitAlarmHi.IsEnabled.Value = _isEnabled;
                if (_isEnabled == true)
                {
                    newTag.LimitAlarmHi.Message.Value = _message;
                    newTag.LimitAlarmHi.Priority.Value = _priority;
                    newTag.LimitAlarmHi.Limit.Value = _limit;
                }
            }

            // A negative or out-of-range _alarmIndex skips the screen update; the tag is still
            // changed.
            if (_alarmIndex >= 0 && tag.View != null && tag.View.AlarmView != null && tag.View.AlarmView.Items.Count > _alarmIndex)
            {
                var item = tag.View.AlarmView.Items[_alarmIndex];
                item.HiIsEnabled = _isEnabled;
                // The limit is kept as text end to end, so the screen shows exactly the string
                // that was stored.
                item.HiLimit = (string)_limit;
                item.HiMessage = (string)_message;
                item.HiPriority = _priority.ToString();
            }

            return redoTag;
        }
    }
}
