// Stand-in for the Extended WPF Toolkit (assembly WPFToolkit.Extended; outside library, not served
// by NuGet here): only the types and members this product calls, under both the old namespace
// (Microsoft.Windows.Controls) and the new one (Xceed.Wpf.Toolkit). The date picker keeps its value
// and text; it has no drop-down calendar.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class DateTimePicker : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).UpdateText()));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(
            nameof(FormatString), typeof(string), typeof(DateTimePicker), new PropertyMetadata(null, (d, e) => ((DateTimePicker)d).UpdateText()));

        public static readonly DependencyProperty CultureInfoProperty = DependencyProperty.Register(
            nameof(CultureInfo), typeof(CultureInfo), typeof(DateTimePicker), new PropertyMetadata(CultureInfo.CurrentCulture, (d, e) => ((DateTimePicker)d).UpdateText()));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        public CultureInfo CultureInfo
        {
            get { return (CultureInfo)GetValue(CultureInfoProperty); }
            set { SetValue(CultureInfoProperty, value); }
        }

        private void UpdateText()
        {
            Text = Value.HasValue ? Value.Value.ToString(string.IsNullOrEmpty(FormatString) ? "G" : FormatString, CultureInfo ?? CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}

namespace Microsoft.Windows.Controls
{
    /// <summary>The date picker under the toolkit's old namespace.</summary>
    public class DateTimePicker : Xceed.Wpf.Toolkit.DateTimePicker
    {
    }
}

namespace Microsoft.Windows.Controls.PropertyGrid.Attributes
{
    /// <summary>Marks a property whose object the property grid shows as expandable.</summary>
    public class ExpandableObjectAttribute : Attribute
    {
    }
}
