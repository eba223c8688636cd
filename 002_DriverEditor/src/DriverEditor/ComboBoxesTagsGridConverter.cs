using Kernel.Helpers.Drivers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DriverEditor
{
    /// <summary>
    /// A multivalue converter that takes in:
    /// <list type="bullet">
    /// <item><description>an <see cref="IDictionary{TKey, TValue}"/> that relates a origin <see cref="IDriverItem"/> with
    ///   another dictionary that relates a Reference Name with the <see langword="List{String}"/> it relates with;</description></item>
    /// <item><description>an <see cref="IDriverItem"/> key to retrieve the dictionary of lists;</description></item>
    /// <item><description>a Reference Name key to find the list in that dictionary.</description></item>
    /// </list>
    /// </summary>
    public class ComboBoxesTagsGridConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings can hand in unset values; any slot of the wrong type falls through to
            // DoNothing instead of throwing.
            if ((values?[0] is IDictionary<IDriverItem, Dictionary<string, List<string>>> dict) &&
                (values[1] is IDriverItem driverItem) && (values[2] is string listName))
            {
                // A known item with an unknown listName also falls through to DoNothing.
                if (dict.ContainsKey(driverItem) && dict[driverItem].TryGetValue(listName, out var list))
                    return list as object;
            }
            // DoNothing leaves the combo box's current ItemsSource unchanged.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The bound lists are read-only from the grid, so a TwoWay binding reaches this throw.
            throw new NotImplementedException();
        }
    }
}
