using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using AlarmsEditor;
using AlarmsEditor.Controls;

namespace Kernel.Controllers
{
    /// <summary>
    /// Converts an alarm model (an AlarmItem, or a list of them) to the view model the alarm
    /// editor shows (AlarmItemWrapper), as AlarmExpression's Alarm in the tags editor's alarm
    /// grid ({KC:ViewModelConverter}, AlarmsObject.xaml). Other values pass through unchanged.
    /// </summary>
    public class ViewModelConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AlarmItem item)
                return new AlarmItemWrapper(item, null);
            if (value is IEnumerable items && !(value is string))
            {
                List<object> models = new List<object>();
                foreach (object model in items)
                    models.Add(model is AlarmItem alarm ? new AlarmItemWrapper(alarm, null) : model);
                return models;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AlarmItemWrapper wrapper)
                return wrapper.Item;
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
