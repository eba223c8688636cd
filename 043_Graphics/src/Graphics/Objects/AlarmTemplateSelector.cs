using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Kernel.Alarm;

namespace Graphics.Objects
{
    /// <summary>
    /// Cell template of an alarm viewer column that shows history alarms and events together
    /// (alarm types History and EventAndHistory): an event row is drawn in the event brush, an
    /// alarm row in the brush of its state (AlarmState.ValueInt: 1 active unacknowledged,
    /// 2 returned unacknowledged, 3 active acknowledged, 4 returned acknowledged).
    /// </summary>
    public class AlarmTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate alarmTemplate;
        private readonly DataTemplate eventTemplate;

        public AlarmTemplateSelector(PropertyDescriptor prop, HorizontalAlignment horizontalAlign, Brush activeUnackBrush, Brush activeAckBrush,
            Brush returnedUnackBrush, Brush returnedAckBrush, Brush eventBrush)
        {
            string path = prop?.Name ?? string.Empty;

            alarmTemplate = new DataTemplate();
            FrameworkElementFactory alarmText = CreateText(path, horizontalAlign);
            AddStateTrigger(alarmTemplate, 1, activeUnackBrush);
            AddStateTrigger(alarmTemplate, 2, returnedUnackBrush);
            AddStateTrigger(alarmTemplate, 3, activeAckBrush);
            AddStateTrigger(alarmTemplate, 4, returnedAckBrush);
            alarmTemplate.VisualTree = alarmText;

            eventTemplate = new DataTemplate(typeof(IUserEvent));
            FrameworkElementFactory eventText = CreateText(path, horizontalAlign);
            if (eventBrush != null)
                eventText.SetValue(Control.ForegroundProperty, eventBrush);
            eventTemplate.VisualTree = eventText;
        }

        private static FrameworkElementFactory CreateText(string path, HorizontalAlignment horizontalAlign)
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
            text.SetValue(FrameworkElement.HorizontalAlignmentProperty, horizontalAlign);
            return text;
        }

        private static void AddStateTrigger(DataTemplate template, int state, Brush brush)
        {
            if (brush == null)
                return;
            DataTrigger trigger = new DataTrigger
            {
                Binding = new Binding("AlarmState.ValueInt") { Mode = BindingMode.OneWay },
                Value = state
            };
            trigger.Setters.Add(new Setter(Control.ForegroundProperty, brush));
            template.Triggers.Add(trigger);
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return item is IUserEvent ? eventTemplate : alarmTemplate;
        }
    }
}
