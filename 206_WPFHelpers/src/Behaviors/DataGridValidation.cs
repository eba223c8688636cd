using System.Windows;

namespace WPFHelpers.Behaviors
{
    /// <summary>
    /// Marks a data grid cell whose row holds an error; a cell style shows the mark.
    /// </summary>
    public static class DataGridValidation
    {
        public static readonly DependencyProperty DCContainsErrorsProperty =
            DependencyProperty.RegisterAttached("DCContainsErrors", typeof(bool), typeof(DataGridValidation), new PropertyMetadata(false));

        public static bool GetDCContainsErrors(DependencyObject element)
        {
            return (bool)element.GetValue(DCContainsErrorsProperty);
        }

        public static void SetDCContainsErrors(DependencyObject element, bool value)
        {
            element.SetValue(DCContainsErrorsProperty, value);
        }
    }
}
