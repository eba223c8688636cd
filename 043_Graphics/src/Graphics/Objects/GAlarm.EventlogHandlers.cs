using ConfigSuite;
using Editors;
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Graphics.Objects
{
    [KnownType(typeof(System.Windows.Media.SolidColorBrush))]
    [KnownType(typeof(System.Windows.Media.MatrixTransform))]
    public partial class GAlarm : AbstractGObjectWithoutAction,
        ICloneable,
        IEventHandler
    {
        #region Методы-обработчики событий от объекта EventlogController
        /// <summary>
        /// Метод-обработчик события при срабатывании аварийного сигнала контроллера.
        /// </summary>
        /// <param name="state">Объект, содержащий параметры о происходящем событие.</param>
        private void ApplyEventToComponent(object state)
        {
            // A display record is always built, even when state is not an EventItem; the screen is
            // then synced with an empty event.
            AlarmDateSync alarmDateSync = new AlarmDateSync();
            alarmDateSync.Owner = this;
            alarmDateSync.Event = new EventItem();

            EventItem eventItem = state as EventItem;
            if (eventItem != null)
            {
                // передача полей события для отображения
                alarmDateSync.Event.MessageString = eventItem.MessageString;
                alarmDateSync.Event.GroupString = eventItem.GroupString;
                alarmDateSync.Event.PriorityInt = eventItem.PriorityInt;
                alarmDateSync.Event.EventTime = eventItem.OrderTime;
            }

            if (Component != null)
            {
                // Invoke blocks this thread until the screen thread has applied the record, so the
                // state below is disposed only after its fields were copied.
                Component.Dispatcher.Invoke(new Action(alarmDateSync.SyncAlarmDates));
            }

            // The handler disposes the incoming state itself, after its fields are copied and the
            // sync is done.
            if (state is IDisposable disposable)
                disposable.Dispose();
        }
        #endregion

        private ITag EventprocessSimpleSymbol(string args)
        {
            string expression = args;

            // добавление '@' для переменных окружения
            if (!expression.StartsWith("@"))
                expression = string.Concat("@", expression);

            Kernel.Tag.ITag tagResult = null;

            using (TagEnumerator tagEnumerator = new(expression, ParentDocument.ScreenTags.Dic))
            {
                // Only the first tag from the expression is used, and only when it parsed with
                // ResultOk.
                if (tagEnumerator.MoveNext() &&
                    tagEnumerator.Current.ErrorCode.Key == Kernel.Tag.EnumTagStringErrors.NoError)
                {
                    using (Kernel.Tag.GeneralTagEnumerator tagEnumeratorX =
                            new(expression, null))
                    {
                        tagResult = tagEnumeratorX.FindTag(tagEnumerator.Current) as ITag;
                    }
                }
            }

            // Only Integer tags are returned; any other type yields null, as does a
            // failed parse or lookup.
            if (tagResult != null &&
                tagResult.Type == EnumTagType.Integer)
                return tagResult;

            return null;
        }


        private IOrderedAlarmEvent FindAlarmEvent(GAlarmItem alarm, int coutner)
        {
            try
            {
                // An event matches only by both its alarm item and its alarm type index; with
                // duplicates the first queued one wins.
                return alarmEvents.OfType<VMAlarm>().FirstOrDefault(t => t.AlarmItem == alarm && t.AlarmTypeIndex == coutner);
            }
            catch { }
            return null;
        }
    }
}
