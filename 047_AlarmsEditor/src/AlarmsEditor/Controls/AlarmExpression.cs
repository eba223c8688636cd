using System.Windows;
using System.Windows.Controls;

namespace AlarmsEditor.Controls
{
    /// <summary>
    /// Shows the alarm settings of one tag (the row details of the tags editor's alarm grid,
    /// TagsEditor AlarmsObject.xaml): the alarm view model is the content, read-only disables it.
    /// </summary>
    public class AlarmExpression : ContentControl
    {
        public static readonly DependencyProperty AlarmProperty = DependencyProperty.Register("Alarm", typeof(object), typeof(AlarmExpression),
            new PropertyMetadata(null, (d, e) => ((AlarmExpression)d).Content = e.NewValue));

        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(string), typeof(AlarmExpression));

        public static readonly DependencyProperty TagNameProperty = DependencyProperty.Register("TagName", typeof(string), typeof(AlarmExpression));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(AlarmExpression),
            new PropertyMetadata(false, (d, e) => ((AlarmExpression)d).IsEnabled = !(bool)e.NewValue));

        public object Alarm
        {
            get { return GetValue(AlarmProperty); }
            set { SetValue(AlarmProperty, value); }
        }

        /// <summary>
        /// Name of the row (document or group) the alarm belongs to.
        /// </summary>
        public string Owner
        {
            get { return (string)GetValue(OwnerProperty); }
            set { SetValue(OwnerProperty, value); }
        }

        public string TagName
        {
            get { return (string)GetValue(TagNameProperty); }
            set { SetValue(TagNameProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
    }
}
